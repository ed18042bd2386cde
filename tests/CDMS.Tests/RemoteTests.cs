using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class RemoteTests
    {
        /// <summary>
        /// The client's remote mode against the middleware program started as the README says:
        /// it logs in on the data source copies the host hands out (as fmLogin does) and writes
        /// through them to the database, where a local source reads the row.
        /// </summary>
        [Fact]
        public void ClientLogsInThroughHostAndCreatesProject()
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            ProcessStartInfo start = new ProcessStartInfo("mono", "CDMSServerHost/bin/Debug/net48/CDMSServerHost.exe")
            { WorkingDirectory = root, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process host = Process.Start(start);
            try
            {
                WaitForPort(8085);
                DBSource dbs = CGlobal.GetTCPRemotingDBManager("127.0.0.1").DBSourceList[0];
                Assert.True(dbs.IsRemotingDBSource);
                Assert.False(dbs.Login(TestDb.AdminName, "wrong"));
                Assert.False(dbs.IsLogin);
                Assert.True(dbs.Login(TestDb.AdminName, TestDb.AdminPassword));
                // The client's shipped settings name this host and log in to it.
                Assert.True(new MClientConfig(Path.Combine(root, "CDMSExplorer/CDMS Explore.config")).DBSourceList[0].IsLogin);
                // The README's MClientConfig example: each listed source, through the host or local; a refused password is left out.
                string settings = Path.Combine(Path.GetTempPath(), TestDb.Unique("mclient") + ".config"), admin = MELNOVO.CDMS.Server.CDMS.cryptoStr.Encrypting(TestDb.AdminPassword);
                File.WriteAllText(settings, "<CDMSServerIP><CDMS><MClient>"
                    + "<Server hostname='127.0.0.1' remote='true'><dbsource code='CDMS' userid='admin' pwd='" + admin + "'/></Server>"
                    + "<Server hostname='127.0.0.1' remote='false'><dbsource code='cdms' userid='admin' pwd='" + admin + "'/></Server>"
                    + "<Server hostname='127.0.0.1'><dbsource code='CDMS' userid='admin' pwd='" + MELNOVO.CDMS.Server.CDMS.cryptoStr.Encrypting("wrong") + "'/></Server>"
                    + "</MClient></CDMS></CDMSServerIP>");
                Assert.Equal(new[] { "CDMS admin remote", "CDMS admin local" }, CDMS.Examples.LibraryExamplesB.LogInFromClientSettings(settings));

                Assert.NotNull(dbs.RootGCustProjectList);
                Project project = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("remote"), "");
                // A new root folder reloads the cached root list (UpdateServerData(0)).
                Assert.Contains(dbs.RootGCustProjectList, p => p.O_projectno == project.O_projectno);
                Assert.Equal(project.O_projectname, TestDb.LoginAdmin().GetProjectByID(project.O_projectno).O_projectname);
            }
            finally
            {
                // Without a terminal Mono ends on SIGINT at once (Ctrl+C at a terminal raises OnServiceStop first).
                Process.Start("kill", "-INT " + host.Id).WaitForExit();
                Assert.True(host.WaitForExit(20000));
            }
        }

        private static void WaitForPort(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    if (i > 100) throw;
                    Thread.Sleep(300);
                }
            }
        }
    }
}

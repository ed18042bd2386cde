/*
 * A small FTP client (RFC 959, passive mode, binary transfers) over one control connection that is
 * opened and logged in by the constructor and ended by close. Remote paths may use '\' or '/';
 * a path without a leading separator is taken from the login folder. Failed commands throw
 * IOException with the server's reply.
 */
namespace MELNOVO.CDMS.Server
{
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;

    public class FTPFactory
    {
        // The account Storage.LocalFTP logs in with; used where only the storage or host is known.
        private const string cnUser = "FTP_USER";
        private const string cnPassword = "FTP_PASSWORD";

        private readonly string user;
        private readonly string password;
        private TcpClient client;
        private NetworkStream stream;
        private StreamReader reader;
        private string homeDir;
        private int replyCode;
        private string reply;

        public FTPFactory(string remoteHost, string user, string password)
        {
            this.user = user;
            this.password = password;
            client = new TcpClient(remoteHost, 21);
            stream = client.GetStream();
            reader = new StreamReader(stream, Encoding.UTF8);
            ReadReply(220);
            if (Command("USER " + user) == 331) Command("PASS " + password);
            if (replyCode != 230) Fail();
            Command("TYPE I", 200);
            Command("PWD", 257);
            homeDir = Regex.Match(reply, "\"(.*)\"").Groups[1].Value;
        }

        public FTPFactory(Storage storage) : this(storage.O_node, cnUser, cnPassword)
        {
        }

        /// <summary>The FTP server on serverName (a host name, this machine's meaning the loopback address).</summary>
        public FTPFactory(string serverName, DBSource dbs) : this(CDMS.GetIPAddress(serverName), cnUser, cnPassword)
        {
        }

        /// <summary>
        /// Stores a local file at remoteFile, creating its folders first.
        /// </summary>
        public void upload(string localFile, string remoteFile)
        {
            string path = RemotePath(remoteFile);
            int slash = path.LastIndexOf('/');
            if (slash > 0) mkdir(path.Substring(0, slash));
            using (FileStream input = File.OpenRead(localFile))
            using (Stream data = OpenData("STOR " + path))
            {
                input.CopyTo(data);
            }
            ReadReply(226);
        }

        /// <summary>
        /// Copies remoteFile to localFile; with resume, an existing local file is continued.
        /// </summary>
        public void download(string remoteFile, string localFile, bool resume)
        {
            long offset = resume && File.Exists(localFile) ? new FileInfo(localFile).Length : 0;
            if (offset > 0) Command("REST " + offset, 350);
            using (Stream data = OpenData("RETR " + RemotePath(remoteFile)))
            using (FileStream output = new FileStream(localFile, offset > 0 ? FileMode.Append : FileMode.Create))
            {
                data.CopyTo(output);
            }
            ReadReply(226);
        }

        /// <summary>
        /// Copies remoteFile from the FTP server on host (logged in with this connection's account)
        /// to targetFile on this server, through a temporary local file.
        /// </summary>
        public void RemoteDownLoad(string host, string remoteFile, string targetFile)
        {
            string temp = Path.GetTempFileName();
            try
            {
                FTPFactory source = new FTPFactory(host, user, password);
                try
                {
                    source.download(remoteFile, temp, false);
                }
                finally
                {
                    source.close();
                }
                upload(temp, targetFile);
            }
            finally
            {
                File.Delete(temp);
            }
        }

        /// <summary>
        /// Creates the folder and any missing parents.
        /// </summary>
        public void mkdir(string remoteDir)
        {
            string path = RemotePath(remoteDir).TrimEnd('/');
            if (path.Length == 0 || CheckDirIsExit(path)) return;
            int slash = path.LastIndexOf('/');
            if (slash > 0) mkdir(path.Substring(0, slash));
            Command("MKD " + path, 257);
        }

        public void deleteRemoteFile(string remoteFile)
        {
            Command("DELE " + RemotePath(remoteFile), 250);
        }

        public void renameRemoteFile(string oldFile, string newFile)
        {
            Command("RNFR " + RemotePath(oldFile), 350);
            Command("RNTO " + RemotePath(newFile), 250);
        }

        public bool CheckFileIsExit(string remoteFile)
        {
            return Command("SIZE " + RemotePath(remoteFile)) == 213;
        }

        public bool CheckDirIsExit(string remoteDir)
        {
            if (Command("CWD " + RemotePath(remoteDir)) != 250) return false;
            Command("CWD " + homeDir, 250);
            return true;
        }

        public void close()
        {
            if (client == null) return;
            try
            {
                Command("QUIT");
            }
            catch (IOException)
            {
            }
            client.Close();
            client = null;
        }

        private static string RemotePath(string path)
        {
            return Regex.Replace(path.Replace('\\', '/'), "/{2,}", "/");
        }

        /// <summary>
        /// Opens a passive data connection, then sends the transfer command; disposing the returned
        /// stream closes the connection.
        /// </summary>
        private Stream OpenData(string command)
        {
            Command("PASV", 227);
            Match m = Regex.Match(reply, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
            string host = string.Join(".", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value);
            TcpClient data = new TcpClient(host, int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value));
            int code = Command(command);
            if (code != 150 && code != 125)
            {
                data.Close();
                Fail();
            }
            return new NetworkStream(data.Client, true);
        }

        private int Command(string command)
        {
            byte[] line = Encoding.UTF8.GetBytes(command + "\r\n");
            stream.Write(line, 0, line.Length);
            return ReadReply();
        }

        private void Command(string command, int expected)
        {
            if (Command(command) != expected) Fail();
        }

        private void ReadReply(int expected)
        {
            if (ReadReply() != expected) Fail();
        }

        /// <summary>
        /// Reads one reply, skipping the inner lines of a multi-line one ("nnn-" ... "nnn ").
        /// </summary>
        private int ReadReply()
        {
            string line = reader.ReadLine();
            if (line == null || line.Length < 3) throw new IOException("FTP connection closed");
            while (line.Length > 3 && line[3] == '-')
            {
                string next = reader.ReadLine();
                if (next == null) throw new IOException("FTP connection closed");
                if (next.StartsWith(line.Substring(0, 3) + " ")) line = next;
            }
            reply = line;
            replyCode = int.Parse(line.Substring(0, 3));
            return replyCode;
        }

        private void Fail()
        {
            throw new IOException("FTP: " + reply);
        }
    }
}

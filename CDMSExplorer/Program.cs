// The client's start: the client settings, a DBManager, fmLogin, and on a passed login frmCDMSMain.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;

[assembly: InternalsVisibleTo("CDMS.Tests")]

namespace CDMS_Explorer
{
    static class Program
    {
        /// <summary>
        /// The client settings fmLogin and MiniClient read from the working directory:
        /// /CDMSServerIP/Server (the middleware's address) and /CDMSServerIP/Remoting (TRUE: use it).
        /// </summary>
        internal const string SettingsFile = "CDMS Explore.config";

        /// <summary>The main window the program runs, where an opened folder is listed.</summary>
        static frmCDMSMain mainWindow;

        [STAThread]
        static void Main()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            fmLogin login = Login(GetDBManager(SettingsFile));
            login.ShowDialog();
            Form main = MainWindow(login);
            if (main != null)
                Application.Run(main);
        }

        /// <summary>The middleware's DBManager when the settings ask for remoting, else a local one.</summary>
        internal static DBManager GetDBManager(string settingsFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(settingsFile);
            XmlNode server = doc.SelectSingleNode("/CDMSServerIP/Server");
            XmlNode remoting = doc.SelectSingleNode("/CDMSServerIP/Remoting");
            if (server != null && remoting != null && remoting.InnerText.Trim().ToUpper() == "TRUE")
                return CGlobal.GetTCPRemotingDBManager(server.InnerText.Trim());
            return new DBManager();
        }

        internal static fmLogin Login(DBManager dbManager)
        {
            return new fmLogin(dbManager.DBSourceList, enLoginRole.USER);
        }

        /// <summary>The main window for the logged-in source; null when the login did not pass.</summary>
        internal static frmCDMSMain MainWindow(fmLogin login)
        {
            ExMenu.callTheApp = CallTheApp;
            return mainWindow = login.PassLoginVerify ? new frmCDMSMain(login.Source) : null;
        }

        /// <summary>
        /// What the forms ask of the program (ExMenu.callTheApp): a document opens from its file
        /// downloaded into the user's working folder, DocManageWF opens its workflow form, a
        /// folder's documents and subfolders are listed in the main window, a refresh runs the main
        /// window's last search again, and a document's or folder's menu is shown at docMenuPos,
        /// its items asking these requests. Other requests are not handled.
        /// </summary>
        internal static void CallTheApp(CallBackParam param, out CallBackResult result)
        {
            result = new CallBackResult();
            switch (param.callType)
            {
                case enCallBackType.DocOpen:
                case enCallBackType.DocSimpleOpen:
                case enCallBackType.DocOpenWith:
                    foreach (Doc doc in param.dList)
                        if (doc.DownLoadFile())
                            try { Process.Start(doc.WorkingFileName); }
                            catch (Win32Exception) { } // no program opens its type here: the file stays in the working folder
                    break;
                case enCallBackType.DocManageWF:
                    WorkFlowEvent.OpenANewWorkFlowForm(param.dList[0].WorkFlow);
                    break;
                case enCallBackType.ProjectOpen:
                    mainWindow.ShowProject(param.pList[0]);
                    break;
                case enCallBackType.ShowDocMenu:
                case enCallBackType.ShowProjectMenu:
                    ContextMenuStrip menu = new ContextMenuStrip();
                    foreach (enCallBackType type in param.callType == enCallBackType.ShowDocMenu ? new[] { enCallBackType.DocOpen, enCallBackType.DocManageWF } : new[] { enCallBackType.ProjectOpen })
                        menu.Items.Add(type == enCallBackType.DocManageWF ? "工作流" : "打开", null, delegate { CallBackResult r; CallTheApp(new CallBackParam { callType = type, dbs = param.dbs, dList = param.dList, pList = param.pList }, out r); });
                    menu.Show(param.docMenuPos);
                    break;
                case enCallBackType.UpdateDBSource:
                case enCallBackType.UpdatePartial:
                    ExplorerManager.RefleshExplorerDBSource(param.dbs);
                    break;
            }
        }
    }
}

/*
 * Static helpers for the CDMS client. Three methods connect to the remote DBManager over .NET
 * Remoting, via TCP or HTTP, and each also attaches a local DBManager. Other methods install a
 * process-wide unhandled-exception logger and build display paths for Project and Doc objects by
 * walking their parent projects. The rest strip the delete marker from codes, test objects against
 * a definition expression, read a project's search SQL and upload a local file into a Doc. Most
 * methods catch their own exceptions and fall back to null, "", or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Microsoft.VisualBasic;

using DevComponents.DotNetBar;
using System.Text;
using MELNOVO.CDMS.Server;

using Microsoft.Office.Interop.Word;

namespace MELNOVO.CDMS.Common
{
    public class CGlobal:CDMSOffice
    {
        /// <summary>
        ///  采用tcp远程访问
        /// </summary>
        /// <param name="serverIP"></param>
        /// <returns></returns>
        public static DBManager GetTCPRemotingDBManager(string serverIP)
        {
            DBManager dbManager = null;
            if (string.IsNullOrEmpty(serverIP))
                return dbManager;
            // Any failure in channel setup or proxy creation is logged and the method returns
            // null, so callers must check the result.
            try
            {
                //构建TCP通讯通道
                System.Runtime.Remoting.Channels.Tcp.TcpChannel tcpChannel = null;
                System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider serverProvider = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider clientProvider = new System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                // Low filter level keeps binary deserialization of incoming callback data to the
                // restricted type set.
                serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                System.Collections.IDictionary dict = new System.Collections.Hashtable();
                // Port 0 lets the system pick any free port for the client-side channel rather
                // than a fixed one.
                dict["port"] = 0;
                // A second call in the same process builds another channel with the default name,
                // which ChannelServices refuses by throwing, so that call is logged and returns
                // null.
                tcpChannel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(dict, clientProvider, serverProvider);
                //注册通道
                System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(tcpChannel, false);
                //initialize data
                dbManager = (DBManager)System.Activator.GetObject(typeof(DBManager), "tcp://" + serverIP + ":8085/RDBManager", System.Runtime.Remoting.WellKnownObjectMode.SingleCall);
                // Activator.GetObject only builds a proxy without contacting the server, so a bad
                // address or stopped server shows up on the first remote call, not here.
                dbManager.localDBManager = new DBManager();
            }
            catch (System.Exception expT)
            {
                MELNOVO.CDMS.Server.CDMS.Write("Class: GetTCPRemotingDBManager" + expT.Message);
            }
            return dbManager;
        }
        /// <summary>
        /// 不区分服务器客户端方式采用tcp通讯
        /// </summary>
        /// <param name="serverIP"></param>
        /// <returns></returns>
        public static DBManager GetTCPRemotingDBManagerEx(string serverIP)
        {
            DBManager dbManager = null;
            if (string.IsNullOrEmpty(serverIP))
                return dbManager;
            try
            {
                // Channel setup and proxy creation are delegated to the server library's own
                // helper; only the local DBManager is added here.
                dbManager = MELNOVO.CDMS.Server.CDMS.GetTCPRemotingDBManager(serverIP);
                if (dbManager != null)
                {
                    dbManager.localDBManager = new DBManager();//本地也创建Server
                }
            }
            catch (System.Exception expT)
            {
                MELNOVO.CDMS.Server.CDMS.Write("Class: GetTCPRemotingDBManager" + expT.Message);
            }
            return dbManager;
        }
        /// <summary>
        /// Same flow as the TCP version but over an HTTP channel on port 8086 with binary
        /// formatters; failures are logged and give null.
        /// </summary>
        public static DBManager GetHTTPRemotingDBManager(string serverIP)
        {
            DBManager dbManager = null;
            if (string.IsNullOrEmpty(serverIP))
                return dbManager;
            try
            {
                //构建HTTP通讯通道
                System.Runtime.Remoting.Channels.Http.HttpChannel httpChannel = null;
                System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider serverProvider = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider clientProvider = new System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                System.Collections.IDictionary dict = new System.Collections.Hashtable();
                dict["port"] = 0;
                httpChannel = new System.Runtime.Remoting.Channels.Http.HttpChannel(dict, clientProvider, serverProvider);
                //注册通道
                System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(httpChannel, false);
                //initialize data
                dbManager = (DBManager)System.Activator.GetObject(typeof(DBManager), "http://" + serverIP + ":8086/RDBManager", System.Runtime.Remoting.WellKnownObjectMode.SingleCall);
                dbManager.localDBManager = new DBManager();
            }
            catch (System.Exception expT)
            {
                MELNOVO.CDMS.Server.CDMS.Write("Class:GetHTTPRemotingDBManager" + expT.Message);
            }
            return dbManager;
        }
        public static System.Type GetDBManagerClassType()
        {
            return typeof(DBManager);
        }
        public static void SetGlobalExceptionManager()
        {
            try
            {
                 // Subscribing is additive, so calling this twice makes every unhandled exception
                 // be written twice.
                 AppDomain.CurrentDomain.UnhandledException +=new UnhandledExceptionEventHandler(GlobalExceptionManager);                
            }
            catch
            { 
            }
        }
        public static void GlobalExceptionManager(Object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The file is opened in append mode, so entries accumulate across runs; UTF-8 text
                // is written.
                using (FileStream fs = new FileStream("c:testme.log", FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                    {
                        //使用StreamWriter类的方法向流中写入数据
                           sw.WriteLine(e.ExceptionObject);//会调用ToString
                        
                    }
                }
            }
            catch (System.Exception)
            { 
              
            }
        }

        #region 路径问题
        /// <summary>
        /// Convenience overload that keeps the delete marker in codes; it returns "" on any
        /// failure.
        /// </summary>
        public static string GetObjectPath(Object projectOrDoc)
        {
            string projectsPath = "";
            try
            {
                projectsPath = GetObjectPath(projectOrDoc, true);

            }
            catch (Exception)
            {
                projectsPath = "";
            }
            return projectsPath;
        }
        /// <summary>
        /// Builds "Source:\Parent\...\Code_Description". For example, doc "D1" with description
        /// "Spec" under "P2" (no description) under "P1" ("Main"), whose parent has O_projectno 0,
        /// in source "S" gives "S:\P1_Main\P2\D1_Spec".
        /// </summary>
        public static string GetObjectPath(Object projectOrDoc, bool bContainDeleteCode)
        {

            string projectsPath = "";
            try
            {
                if (projectOrDoc == null) return "";
                projectsPath = "";

                if (projectOrDoc is Project)
                {
                    Project prjT = projectOrDoc as Project;

                    // The delete marker is kept or stripped only when bContainDeleteCode says so;
                    // the "_Description" suffix is added only when a description is present.
                    projectsPath = bContainDeleteCode ? prjT.Code : CGlobal.GetObjectCodeWithoutDeleteCode(prjT);
                    projectsPath += string.IsNullOrEmpty(prjT.Description) ? "" : "_" + prjT.Description;

                    Project parentProject = prjT.ParentProject;
                    // The walk stops at a null parent or one whose O_projectno is not positive, so
                    // such a top project never appears in the path.
                    while (parentProject != null && parentProject.O_projectno > 0)
                    {
                        // By ternary precedence, the "_Description" suffix belongs only to the
                        // stripped-code branch; the true branch uses the parent's ToString on its
                        // own. Each ancestor is prepended, so the root ends up first.
                        projectsPath = (bContainDeleteCode ? parentProject.ToString : GetObjectCodeWithoutDeleteCode(parentProject) + (string.IsNullOrEmpty(parentProject.Description) ? "" : "_" + parentProject.Description)) + "\\" + projectsPath;
                        parentProject = parentProject.ParentProject;
                    }

                    // The data source code comes first as a drive-like prefix followed by ":\".
                    projectsPath = prjT.dBSource.DBSourceCode + ":\\" + projectsPath;

                }
                else if (projectOrDoc is Doc)
                {
                    // Doc paths follow the same scheme, starting from the document's owning
                    // Project.
                    Doc docT = projectOrDoc as Doc;
                    projectsPath = bContainDeleteCode ? docT.Code : CGlobal.GetObjectCodeWithoutDeleteCode(docT);
                    projectsPath += string.IsNullOrEmpty(docT.Description) ? "" : "_" + docT.Description;

                    Project parentProject = docT.Project;
                    while (parentProject != null && parentProject.O_projectno > 0)
                    {
                        projectsPath = (bContainDeleteCode ? parentProject.ToString : GetObjectCodeWithoutDeleteCode(parentProject) + (string.IsNullOrEmpty(parentProject.Description) ? "" : "_" + parentProject.Description)) + "\\" + projectsPath;
                        parentProject = parentProject.ParentProject;
                    }

                    projectsPath = docT.dBSource.DBSourceCode + ":\\" + projectsPath;

                }
            }
            catch (Exception)
            {
                // Any exception, for example a missing dBSource, yields "" rather than a partial
                // path.
                projectsPath = "";
            }
            return projectsPath;
        }
        #endregion 路径问题
        /// <summary>
        /// 获取Project 或Doc删除代码
        /// </summary>
        /// <param name="projectOrDoc"></param>
        /// <returns></returns>
        public static string GetObjectCodeWithoutDeleteCode(Object projectOrDoc)
        {
            try
            {

                if (projectOrDoc == null)
                {
                    return "";
                }
                string pattern, code;
                System.Text.RegularExpressions.Regex reg;
                System.Text.RegularExpressions.Match matchResult;

                // The greedy (.+) captures everything before the last "(" followed by a non-digit
                // and "ELETE)" plus at least one further character. For example, "A01(DELETE)3"
                // gives "A01".
                pattern = @"(.+)\(\DELETE\).+";
                code = "";
                reg = new System.Text.RegularExpressions.Regex(pattern);
                matchResult = null;
                // Objects that are neither Project nor Doc keep code as "" and so return "".
                if (projectOrDoc is Project)
                {
                    code = (projectOrDoc as Project).Code;
                }
                else if (projectOrDoc is Doc)
                {
                    code = (projectOrDoc as Doc).Code;

                }
                matchResult = reg.Match(code);
                if (matchResult != null && matchResult.Groups != null && matchResult.Groups.Count > 1)
                {
                    code = matchResult.Groups[1].Value;
                }
                return code;

            }
            catch (System.Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Returns true only if the evaluated expression comes out as TRUE. A null object gives
        /// false, an empty expression gives true, and any exception gives false.
        /// </summary>
        public static bool IsObjectMathCondition(Object projectOrDoc, string express)
        {
            try
            {
                if (projectOrDoc == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(express))
                {
                    return true;
                }
                Project projectEntity = null;
                Doc docEntity=null;
                if (projectOrDoc is Project)
                {
                    projectEntity = (Project)projectOrDoc;
                }
                else if (projectOrDoc is Doc)
                {
                    docEntity = (Doc)projectOrDoc;
                }
                string[] tFlag = null;
                string[] tValue = null;
                //编译表达式(需要按公式定义语言形式)
                if (null != projectEntity)
                {
                    // The entity first translates the definition expression into evaluable text;
                    // only element 0 of the result is used below.
                    tFlag = projectEntity.ExcuteDefnExpression(express);
                    tValue = projectEntity.ExcuteDefnExpression(express);
                }
                else if (null != docEntity)
                {
                    tFlag = docEntity.ExcuteDefnExpression(express);
                    tValue = docEntity.ExcuteDefnExpression(express);

                }

                // A blank or missing first element counts as no condition. Otherwise the
                // evaluator's output must equal "TRUE" ignoring case.
                if (tFlag != null && tFlag.Length > 0 && !string.IsNullOrEmpty(tFlag[0].Trim()))
                {
                    if (MELNOVO.CDMS.Server.CDMS.EnvalExpression(tFlag[0]).ToUpper() != "TRUE")
                    {
                        return false;

                    }
                }
                if (tValue != null && tValue.Length > 0 && !string.IsNullOrEmpty(tValue[0].Trim()))
                {
                    if (MELNOVO.CDMS.Server.CDMS.EnvalExpression(tValue[0]).ToUpper() != "TRUE")
                    {
                        return false;

                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            // Objects that are neither Project nor Doc leave both arrays null and so reach true.
            return true;
        }

        public static string GetProjectSearchSQL(Project project)
        {
            try
            {
                // Only projects that contain documents or child projects have a search query; any
                // other type, or null, gives "".
                if (project == null || (project.O_type != enProjectType.ProjectContainsDocuments && project.O_type != enProjectType.ProjectContainsChildProjects))
                    return "";
               return project.SearchSQL;
            }
            catch (System.Exception eT)
            {
                // Exceptions are logged with the full trace and the method falls through to "".
                MELNOVO.CDMS.Server.CDMS.Write(eT.ToString());
            }
            return "";
        }

        /// <summary>
        ///  向表X_Doc上传文件 bFixFileName 是否修改FileName为上传用的文件名
        /// </summary>
        /// <param name="localFile"></param>
        /// <param name="bFixFileName"></param>
        public static bool UploadFileToDoc(Doc doc,string localFile, bool bFixFileName)
        {
            try
            {
                // A null doc, an empty path or a missing file gives false without touching the
                // doc.
                if (doc == null || string.IsNullOrEmpty(localFile) || !File.Exists(localFile))
                    return false;

                FileInfo tempFileInfo = new FileInfo(localFile);
                // The stored name is the file name without its directory, for example
                // "C:\tmp\a.dwg" gives "a.dwg". An empty O_filename is always filled this way,
                // even when bFixFileName is false.
                if (bFixFileName||string.IsNullOrEmpty(doc.O_filename))
                    doc.O_filename = tempFileInfo.Name;


                // The upload runs before Modify saves the record. If the upload throws, Modify is
                // skipped, but an O_filename change made above stays on the in-memory doc.
                MELNOVO.CDMS.Server.CDMS.CDMSUpload(doc, null, localFile);
                doc.Modify();
             
            }
            catch (System.Exception expT)
            {
                MELNOVO.CDMS.Server.CDMS.Write(expT.ToString());
                return false;
            }
            return true;

        }
    }
}

/*
 * Console test harness. It asks how to connect and for a server, obtains a DBManager proxy over
 * .NET Remoting TCP, and in local mode rebuilds a DBManager from the remote source list. It then
 * logs in to the first data source and loops: reading project or document ids, fetching those
 * objects and passing them to TestProject or TestDoc. The TCP channel is held in a static field
 * and registered once for all later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using System.Collections;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.Test
{
    class CDMSTest
    {
        /// <summary>
        /// Shared by every GetDBManager call, so the channel is created and registered only on the
        /// first call.
        /// </summary>
        public static TcpChannel tcpChannel = null;

        /// <summary>
        /// Returns null for an empty server string or when setting up the proxy throws, and prints
        /// the error in the second case. Activator.GetObject does not contact the server, so an
        /// unreachable host only fails on first use, for example the DBSourceList read in TestMain.
        /// </summary>
        public static DBManager GetDBManager(string serverIP)
        {
            DBManager dBManagerTemp = null;
            if (string.IsNullOrEmpty(serverIP)) return dBManagerTemp;

            try
            {
                if (tcpChannel == null)
                {
                    BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
                    BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();
                    // Low is the restricted filter level, which limits the types the server-side
                    // binary formatter will deserialize.
                    serverProv.TypeFilterLevel = TypeFilterLevel.Low;

                    IDictionary props = new Hashtable();
                    // Port 0 lets the channel pick any free local port.
                    props["port"] = 0;

                    tcpChannel = new TcpChannel(props, clientProv, serverProv);
                    ChannelServices.RegisterChannel(tcpChannel);
                }

                // The given IP or name is placed between the tcp scheme and a fixed port and
                // object URI.
                dBManagerTemp = (DBManager)Activator.GetObject(typeof(DBManager), "tcp://" + serverIP + ":8085/RDBManager",
                    WellKnownObjectMode.SingleCall);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message + "\r\n");
            }

            return dBManagerTemp;
        }

        /// <summary>
        /// Returns null for empty input, a null source, an exception, or when no project is found,
        /// never an empty list. Duplicate ids or equal projects are kept once, in the order of the
        /// ids. For example, ids [3, 3, 9] with 9 unknown give one project.
        /// </summary>
        public static List<Project> GetProjectsByID(List<int> idArray, DBSource dbs)
        {
            List<Project> prjList = new List<Project>();
            try
            {
                if (idArray == null || idArray.Count <= 0 || dbs==null) return null;
                Project project = null;
                foreach (int idTemp in idArray)
                {
                    project = dbs.GetProjectByID(idTemp);
                    if (project != null && !prjList.Contains(project)) prjList.Add(project);
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message + "\r\n");
                return null;
            }

            if (prjList.Count > 0) return prjList;
            return null;
        }

        /// <summary>
        /// Like GetProjectsByID, but each document is looked up within the project prjID.
        /// </summary>
        public static List<Doc> GetDocsByID(List<int> idArray, DBSource dbs, int prjID)
        {
            List<Doc> docList = new List<Doc>();
            try
            {
                if (idArray == null || idArray.Count <= 0 || dbs == null) return null;
                Doc doc = null;
                foreach (int idTemp in idArray)
                {
                    doc = dbs.GetDocByID(prjID, idTemp);
                    if (doc != null && !docList.Contains(doc)) docList.Add(doc);
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message + "\r\n");
                return null;
            }

            if (docList.Count > 0) return docList;
            return null;
        }

        /// <summary>
        /// 测试
        /// </summary>
        public static void TestMain()
        {
            try
            {
                DBManager dbm = null;
                DBSource dbs = null;

                //Project
                List<Project> projectList = null;
                //Doc
                List<Doc> docList = null;

                // Only "1" selects remote mode, and any other answer behaves like local.
                bool bRemote = false;

                //连接服务器
                Console.Write("请选择连接服务器方式: 1 为远程, 2 为本地 ,3 为默认(本地)\r\n");
                string stringRead = Console.ReadLine();
                switch (stringRead)
                {
                    case "1":
                        bRemote = true;
                        break;
                    case "2":
                        bRemote = false;
                        break;
                    case "3":
                        bRemote = false;
                        break;
                    default :
                        break;
                }

                string serverIP = "";
                Console.Write("请输入服务器IP或名称!\r\n");
                serverIP = Console.ReadLine();

                dbm =  GetDBManager(serverIP);
                if (dbm == null || dbm.DBSourceList == null || dbm.DBSourceList.Count <= 0) return;

                // Local mode still needs the remote manager first, because its DBSourceList is
                // used to build the new DBManager.
                if (!bRemote)
                {
                    //为本地 
                    dbm = new DBManager(dbm.DBSourceList);
                }

                if (dbm == null || dbm.DBSourceList == null || dbm.DBSourceList.Count <= 0) return;

                dbs = dbm.DBSourceList[0];
                // The test only uses the first data source, and a failed login ends it.
                if (dbs == null || !(dbs.Login("admin", "admin"))) return;

                //选择类型并提取数据
                while (true)
                {
                    string stringRead1 = "";
                    string stringRead2 = "";
                    List<int> projectIdArray = new List<int>();
                    List<int> docIdArray = new List<int>();
                    // The project id is read as text and parsed only after the document ids have
                    // been read.
                    string prjID = "0";

                    char[] splitChar1 = new char[] { ' ' };
                    Console.Write("请选择需要的数据类型: 1 为Project  ; 2 为Doc\r\n");
                    stringRead1 = Console.ReadLine();
                    switch (stringRead1)
                    {
                        case "1":
                            Console.Write("请输入一个或多个ProjectID,以空格隔开,按回车完成.\r\n");
                            stringRead2 = Console.ReadLine();
                            if (string.IsNullOrEmpty(stringRead2))
                            {
                                continue;
                            }
                            // Splitting on single spaces makes empty entries from repeated spaces,
                            // and these are skipped below.
                            string[] sArray1 = stringRead2.Split(splitChar1);
                            if (sArray1 == null || sArray1.Length <= 0)
                            {
                                continue;
                            }

                            foreach (string stringTemp in sArray1)
                            {
                                if (stringTemp.Trim().Length == 0) continue;
                                int idTemp;
                                if (!int.TryParse(stringTemp.Trim(), out idTemp)) idTemp = -1;
                                // A negative or non-numeric id clears the list and stops parsing,
                                // so nothing is fetched for that input. For example, "4 x 7" keeps
                                // 4, then "x" clears it.
                                if (idTemp < 0)
                                {
                                    Console.Write("存在不合理参数!请重新输入!");
                                    projectIdArray.Clear();
                                    break;
                                }
                                if (!projectIdArray.Contains(idTemp)) projectIdArray.Add(idTemp);
                            }

                            //获取数据
                            projectList = GetProjectsByID(projectIdArray, dbs);

                            //测试
                            TestProject(projectList, dbs);

                            break;
                        case "2":
                            Console.Write("请输入从中选择Doc的Project的ID,按回车完成.\r\n");
                            prjID = Console.ReadLine();

                            Console.Write("请输入一个或多个DocID,以空格隔开,按回车完成.\r\n");
                            stringRead2 = Console.ReadLine();

                            if (string.IsNullOrEmpty(stringRead2))
                            {
                                continue;
                            }
                            string[] sArray2 = stringRead2.Split(splitChar1);
                            if (sArray2 == null || sArray2.Length <= 0)
                            {
                                continue;
                            }

                            foreach (string stringTemp in sArray2)
                            {
                                if (stringTemp.Trim().Length == 0) continue;
                                int idTemp;
                                if (!int.TryParse(stringTemp.Trim(), out idTemp)) idTemp = -1;
                                if (idTemp < 0)
                                {
                                    Console.Write("存在不合理参数!请重新输入!");
                                    docIdArray.Clear();
                                    break;
                                }
                                if (!docIdArray.Contains(idTemp)) docIdArray.Add(idTemp);
                            }

                            //获取数据
                            int prjIdValue;
                            // An invalid project id restarts the loop after both prompts have
                            // already been answered.
                            if (!int.TryParse(prjID, out prjIdValue))
                            {
                                Console.Write("存在不合理参数!请重新输入!");
                                continue;
                            }
                            docList = GetDocsByID(docIdArray, dbs, prjIdValue);

                            //测试
                            TestDoc(docList, dbs);
                            break;
                        default :
                            // ReadLine returns null at end of input, which ends the test. Any
                            // other answer asks again.
                            if (stringRead1 == null) return;
                            continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere, including the first remote call, prints its message and
                // stack trace and ends the test.
                Console.Write(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        public static void TestProject(List<Project> projectList, DBSource dbs)
        {
            // Returns at once for a null or empty list or a null source.
            if (projectList == null || projectList.Count <= 0 || dbs == null) return;

            try
            {
            }
            catch (Exception)
            {
            }
        }

        public static void TestDoc(List<Doc> docList, DBSource dbs)
        {
            // Returns at once for a null or empty list or a null source.
            if (docList == null || docList.Count <= 0 || dbs == null) return;

            try
            {
            }
            catch (Exception)
            {
            }
        }

    }
}

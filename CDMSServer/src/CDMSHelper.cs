/*
 * Static helpers shared by the server classes and the clients: the program log, string cutting and
 * dividing, serialization reads, address lookups, the remoting proxy for a middleware host, upload
 * of a document's file, and the round-trip encryption of values the program writes itself.
 */
namespace MELNOVO.CDMS.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class CDMS
    {
        /// <summary>
        /// Divides the code from the description in one attribute value ("code_desc", as
        /// DBSource.ToStrings writes it and AttrData.SetCodeDesc's message shows it).
        /// </summary>
        public const string cnCodeDescDivide = "_";
        /// <summary>
        /// Most values a multi-value attribute takes from a default expression.
        /// </summary>
        public const int cnAttrDataMaxNumber = 100;
        /// <summary>
        /// A positive value forces the next document number once (Project.GetProjectDocNumber resets it to 0).
        /// </summary>
        public static int SetDocNumber;
        /// <summary>
        /// The document number used last.
        /// </summary>
        public static int LastDocNumber;

        private static readonly object logLock = new object();
        private static readonly object channelLock = new object();

        /// <summary>
        /// Appends a time-stamped line to CDMS.log beside the program. A log failure is ignored.
        /// </summary>
        public static void Write(string message)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CDMS.log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first maxLength characters of value; null stays null.
        /// </summary>
        public static string SubString(string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength) return value;
            return value.Substring(0, maxLength);
        }

        /// <summary>
        /// Reads an integer written by GetObjectData; a null (an empty int?) reads as 0.
        /// </summary>
        public static int InfoGetInt(SerializationInfo info, string name)
        {
            object value = info.GetValue(name, typeof(object));
            return value == null ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// Splits value at every divider; null gives an empty array.
        /// </summary>
        public static string[] DivideStr(string value, string divider)
        {
            if (value == null) return new string[0];
            return value.Split(new string[] { divider }, StringSplitOptions.None);
        }

        /// <summary>
        /// "c1_d1, c2_d2" gives the pairs (c1,d1) and (c2,d2); a value without a divider has an
        /// empty description.
        /// </summary>
        public static List<CodeDesc> DividStrToCodeDescList(string value)
        {
            List<CodeDesc> list = new List<CodeDesc>();
            foreach (string item in DivideStr(value, ","))
            {
                string[] pair = DivideStr(item.Trim(), cnCodeDescDivide);
                list.Add(new CodeDesc { Code = pair[0], Desc = pair.Length > 1 ? pair[1] : "" });
            }
            return list;
        }

        /// <summary>
        /// Cuts value to the length limit (the enum value is the length).
        /// </summary>
        public static string GetMaxLength(string value, enStringMaxLen maxLen)
        {
            return SubString(value, (int)maxLen);
        }

        /// <summary>
        /// True when the expression is a SELECT of exactly two fields, whose result alternates code
        /// and description.
        /// </summary>
        public static bool IsToField(string expression)
        {
            if (string.IsNullOrEmpty(expression)) return false;
            Match m = Regex.Match(expression, @"\bselect\s+(.+?)\s+from\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) return false;
            int depth = 0, fields = 1;
            foreach (char c in m.Groups[1].Value)
            {
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0) fields++;
            }
            return fields == 2;
        }

        public static string ListToString(IEnumerable<string> list, string divider = ",")
        {
            return list == null ? "" : string.Join(divider, list);
        }

        /// <summary>
        /// True for a saved search whose SQL selects from CDMS_Project.
        /// </summary>
        public static bool IsSelectProjectSQL(string sql)
        {
            return IsSelectFrom(sql, "CDMS_Project");
        }

        /// <summary>
        /// True for a saved search whose SQL selects from CDMS_Doc.
        /// </summary>
        public static bool IsSelectDocSQL(string sql)
        {
            return IsSelectFrom(sql, "CDMS_Doc");
        }

        private static bool IsSelectFrom(string sql, string table)
        {
            return sql != null && Regex.IsMatch(sql, @"^\s*select\s.+?\sfrom\s+(dbo\.)?" + table + @"\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static bool ContainsUser(List<User> userList, User user)
        {
            return userList != null && user != null && userList.Exists(u => u != null && u.O_userno == user.O_userno);
        }

        /// <summary>
        /// The IPv4 address of a host name (the first address when it has no IPv4 one). This
        /// machine's own name gives 127.0.0.1, the address its services listen on here (Mono
        /// would give an interface address).
        /// </summary>
        public static string GetIPAddress(string hostName)
        {
            if (string.Equals(hostName, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase)) return IPAddress.Loopback.ToString();
            IPAddress[] addresses = Dns.GetHostAddresses(hostName);
            IPAddress ip = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (ip ?? addresses[0]).ToString();
        }

        /// <summary>
        /// True for a dotted IPv4 address such as 127.0.0.1.
        /// </summary>
        public static bool IsCorrenctIP(string ip)
        {
            IPAddress address;
            return ip != null && Regex.IsMatch(ip, @"^\d{1,3}(\.\d{1,3}){3}$") && IPAddress.TryParse(ip, out address);
        }

        /// <summary>
        /// Ends a non-empty folder path with a backslash.
        /// </summary>
        public static string AddPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/")) return path;
            return path + "\\";
        }

        /// <summary>
        /// Evaluates an expression whose keywords are already replaced, in DataColumn expression
        /// syntax ('A'='A', 3>2, 1+2 AND ...). Text that does not evaluate is returned as it is.
        /// </summary>
        public static string EnvalExpression(string expression)
        {
            try
            {
                return Convert.ToString(new System.Data.DataTable().Compute(expression, ""));
            }
            catch
            {
                return expression;
            }
        }

        /// <summary>
        /// Whether a workflow template is offered for the selected objects. Templates carry no
        /// condition in this model, so every template is offered.
        /// </summary>
        public static bool IsDefnWorkFlowNeedShow(DefWorkFlow defWorkFlow, List<object> objectList)
        {
            return defWorkFlow != null;
        }

        /// <summary>
        /// Uploads localFile to the document's file in its storage, through ftp or, when ftp is
        /// null, the storage's own FTP connection; sets the document's size and (re)indexes the stored file for full-text search.
        /// </summary>
        public static void CDMSUpload(Doc doc, FTPFactory ftp, string localFile)
        {
            Upload(doc, ftp, localFile, doc.FullPathFile);
            doc.O_size = (int)new FileInfo(localFile).Length;
            doc.Storage.FullSearchUpDateFile(doc, doc.FullPathFile);
        }

        /// <summary>
        /// Uploads localFile as remoteName (e.g. "AuditRtf\x.rtf") under the document's project
        /// folder.
        /// </summary>
        public static void CDMSUpload(Doc doc, FTPFactory ftp, string localFile, string remoteName)
        {
            Upload(doc, ftp, localFile, doc.Project.FullPath + remoteName);
        }

        private static void Upload(Doc doc, FTPFactory ftp, string localFile, string remoteFile)
        {
            FTPFactory client = ftp ?? doc.Storage.LocalFTP;
            try
            {
                client.upload(localFile, remoteFile);
            }
            finally
            {
                if (ftp == null) client.close();
            }
        }

        /// <summary>
        /// Downloads a file from the FTP server on the host of dbs's manager (the middleware's, for a
        /// remote source). Failures are logged.
        /// </summary>
        public static void DownloadServerhostFile(DBSource dbs, string remoteFile, string localFile)
        {
            FTPFactory ftp = null;
            try
            {
                ftp = new FTPFactory(GetIPAddress((dbs.RemoteDBSource ?? dbs).dBManager.GetServerName()), dbs);
                ftp.download(remoteFile, localFile, false);
            }
            catch (Exception ex)
            {
                Write(ex.ToString());
            }
            finally
            {
                if (ftp != null) ftp.close();
            }
        }

        /// <summary>
        /// A remoting proxy for the DBManager that the middleware at ip publishes as RDBManager on
        /// tcp port 8085. The client channel is registered once per process, unsecured (Mono's
        /// tcp channel cannot be secured).
        /// </summary>
        public static DBManager GetTCPRemotingDBManager(string ip)
        {
            if (string.IsNullOrEmpty(ip)) return null;
            try
            {
                lock (channelLock)
                {
                    if (ChannelServices.GetChannel("tcp") == null)
                    {
                        BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                        serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
                        IDictionary props = new Hashtable();
                        props["port"] = 0;
                        ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), serverProvider), false);
                    }
                }
                return (DBManager)Activator.GetObject(typeof(DBManager), "tcp://" + ip + ":8085/RDBManager");
            }
            catch (Exception ex)
            {
                Write("Class: GetTCPRemotingDBManager" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Round-trip encryption (AES, random IV, Base64) of values this program writes and reads
        /// back itself, such as stored passwords and drag data.
        /// </summary>
        public static class cryptoStr
        {
            private const string cnKey = "CDMS.cryptoStr";

            public static string Encrypting(string source)
            {
                return Encrypting(source, cnKey);
            }

            public static string Encrypting(string source, string key)
            {
                using (Aes aes = CreateAes(key))
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] data = Encoding.UTF8.GetBytes(source);
                    byte[] cipher = enc.TransformFinalBlock(data, 0, data.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }

            public static string Decrypting(string source)
            {
                byte[] all = Convert.FromBase64String(source);
                using (Aes aes = CreateAes(cnKey))
                {
                    aes.IV = all.Take(16).ToArray();
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(dec.TransformFinalBlock(all, 16, all.Length - 16));
                    }
                }
            }

            private static Aes CreateAes(string key)
            {
                Aes aes = Aes.Create();
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                }
                return aes;
            }
        }
    }
}

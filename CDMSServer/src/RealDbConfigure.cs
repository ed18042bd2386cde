/*
 * The settings of one data source as DBManager reads them from CDMSServer.dbsources.xml beside
 * the program: code, PostgreSQL host, port, database, user and password (written by
 * CDMS.cryptoStr.Encrypting), the data source GUID and the debug flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public class RealDbConfigure
    {
        public const string FileName = "CDMSServer.dbsources.xml";

        public string Code = "";
        public string Host = "127.0.0.1";
        public int Port = 5432;
        public string DataBase = "";
        public string User = "";
        public string Password = "";
        public string GUID = "";
        public bool IsDebug;

        /// <summary>
        /// Npgsql connection string of this source; schema dbo comes first, so the table names in
        /// the given SQL find the mapped tables.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return string.Format("Host={0};Port={1};Database={2};Username={3};Password={4};Search Path=dbo,public",
                    Host, Port, DataBase, User, CDMS.cryptoStr.Decrypting(Password));
            }
        }

        /// <summary>
        /// Reads every DBSource element of the settings file; a missing file gives an empty list.
        /// </summary>
        public static List<RealDbConfigure> Read(string file)
        {
            List<RealDbConfigure> list = new List<RealDbConfigure>();
            if (!File.Exists(file)) return list;
            XmlDocument xml = new XmlDocument();
            xml.Load(file);
            foreach (XmlElement e in xml.SelectNodes("/DBSources/DBSource"))
            {
                RealDbConfigure c = new RealDbConfigure();
                c.Code = e.GetAttribute("code");
                c.Host = e.GetAttribute("host");
                c.Port = int.Parse(e.GetAttribute("port"));
                c.DataBase = e.GetAttribute("database");
                c.User = e.GetAttribute("user");
                c.Password = e.GetAttribute("password");
                c.GUID = e.GetAttribute("guid");
                c.IsDebug = e.GetAttribute("debug") == "true";
                list.Add(c);
            }
            return list;
        }

        public static string DefaultFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName); }
        }
    }
}

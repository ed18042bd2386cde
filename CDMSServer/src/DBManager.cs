/*
 * Holds the data sources of this program, read from the settings file beside it, and serves the
 * full-text index of a storage folder. Published by the middleware host as "RDBManager".
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace MELNOVO.CDMS.Server
{
    public class DBManager : MarshalByRefObject
    {
        private List<DBSource> mDBSourceList;

        /// <summary>
        /// The local manager a client keeps beside a remote one.
        /// </summary>
        public DBManager localDBManager { get; set; }

        public DBManager()
        {
            mDBSourceList = new List<DBSource>();
            foreach (RealDbConfigure config in RealDbConfigure.Read(RealDbConfigure.DefaultFile))
                mDBSourceList.Add(new DBSource(config, this));
        }

        /// <summary>
        /// A local manager over sources taken from another manager.
        /// </summary>
        public DBManager(List<DBSource> dbSourceList)
        {
            mDBSourceList = new List<DBSource>();
            if (dbSourceList == null) return;
            foreach (DBSource source in dbSourceList)
            {
                source.dBManager = this;
                mDBSourceList.Add(source);
            }
        }

        public List<DBSource> DBSourceList
        {
            get { return mDBSourceList; }
        }

        /// <summary>
        /// The middleware hands its sources out with a reference to this manager, which clients
        /// call for as long as they run: it is kept for the life of the host, not a lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string GetServerName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Per-user data that the workflow form marks with a keyword while a user works on it,
        /// kept for the life of the program.
        /// </summary>
        private static readonly List<string> userDataList = new List<string>();

        public bool IsExistUserData(string keyWord)
        {
            lock (userDataList)
            {
                if (userDataList.Contains(keyWord)) return true;
                userDataList.Add(keyWord);
                return false;
            }
        }

        public void DeleteUserData(string keyWord)
        {
            lock (userDataList) userDataList.Remove(keyWord);
        }

        public bool FullSearchAddFile(string dataRootDirectory, string indexDirectory, string fileName, string keyWord)
        {
            new IndexFile(dataRootDirectory, indexDirectory).AddFile(fileName, keyWord);
            return true;
        }

        public bool FullSearchUpDateFile(string dataRootDirectory, string indexDirectory, string fileName, string keyWord)
        {
            new IndexFile(dataRootDirectory, indexDirectory).UpdateFile(fileName, keyWord);
            return true;
        }

        public bool FullSearchDeleteFile(string dataRootDirectory, string indexDirectory, string keyWord)
        {
            new IndexFile(dataRootDirectory, indexDirectory).DeleteFile(keyWord);
            return true;
        }

        /// <summary>
        /// Searches the index and returns the numbers at the end of the keywords found
        /// (a document keyword is the source code, a letter and the number).
        /// </summary>
        public List<int> SearchFileByKeyWord(string keyWord, string indexDirectory)
        {
            SearchFile searchFile = new SearchFile(indexDirectory);
            searchFile.SearchWord = keyWord;
            SearchResultInfo[] results = searchFile.Search();
            if (results == null) return null;
            List<int> idList = new List<int>();
            foreach (SearchResultInfo info in results)
            {
                string key = info.KeyWord ?? "";
                int start = key.Length;
                while (start > 0 && char.IsDigit(key[start - 1])) start--;
                int id;
                if (int.TryParse(key.Substring(start), out id) && !idList.Contains(id))
                    idList.Add(id);
            }
            return idList;
        }
    }
}

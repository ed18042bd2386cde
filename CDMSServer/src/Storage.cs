/*
 * Maps one row of the CDMS_Storage table to an object that LINQ to SQL tracks through change
 * notifications, that copies its six fields for remoting, and that saves itself with audit
 * entries. Write, Delete and Modify work on the shared data context of dBSource, and Write and
 * Delete hold its console mutex while they do; Write hands already stored records to Modify. The
 * getters normalise the folder path and fall back from protocol to node. Full-text index calls
 * compare the storage host's resolved IP with this machine's: a match uses a local index object,
 * and anything else goes to a manager reached over TCP remoting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Runtime.CompilerServices;


namespace MELNOVO.CDMS.Server
{
	[Serializable()]
    [Table(Name="dbo.CDMS_Storage")]
    public class Storage: Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// These backing fields are named in the Column attributes' Storage setting, so LINQ to SQL
        /// fills them directly when it loads rows, without going through the setters or their
        /// events.
        /// </summary>
        private int _O_storno;
        private string _O_storname;
        private string _O_stordesc;
        private string _O_node;
        private string _O_path;
        private string _O_protocol;

        /// <summary>
        /// Each field is written under its property's name, and the deserialising constructor reads
        /// the same names back, so a rename must change both. Values are read through the getters,
        /// so O_path goes out with a trailing backslash and an empty O_protocol goes out as O_node.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            info.AddValue("O_storno", O_storno);
            info.AddValue("O_storname", O_storname);
            info.AddValue("O_stordesc", O_stordesc);
            info.AddValue("O_node", O_node);
            info.AddValue("O_path", O_path);
            info.AddValue("O_protocol", O_protocol);
        }
        // This constructor is used when deserializing.
        public Storage(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            // Assigning through the setters raises the change events, so a freshly deserialised
            // object already has StatusModify set for every value that differs from its default.
            // The path setter also appends its separator here.
            this.O_storno = CDMS.InfoGetInt(info, "O_storno");
            this.O_storname = info.GetString("O_storname");
            this.O_stordesc = info.GetString("O_stordesc");
            this.O_node = (info.GetString("O_node"));
            this.O_path = info.GetString("O_path");
            this.O_protocol = info.GetString("O_protocol");
        }

        /// <summary>
        /// One shared instance with an empty name serves every PropertyChanging call, so listeners
        /// are not told which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public Storage(){

        }

        ~Storage()
        { }

        /// <summary>
        /// The key comes from the database identity. AutoSync.OnInsert copies the generated value
        /// back into this object once the insert is submitted, and Write relies on that when it
        /// audits the new O_storno.
        /// </summary>
        [Column(Name = "o_storno",
         Storage = "_O_storno",
         AutoSync = AutoSync.OnInsert,
         DbType = "Int NOT NULL IDENTITY",
         IsPrimaryKey = true,
         IsDbGenerated = true)]
        public int O_storno
        {
            get
            {
                return _O_storno;
            }
            set
            {
                // Only a real change raises the events: PropertyChanging before the assignment, so
                // LINQ to SQL can snapshot the row, and PropertyChanged after it.
                if ((_O_storno != value))
                {
                    SendPropertyChanging();
                    _O_storno = value;
                    SendPropertyChanged("O_storno");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this column out of optimistic concurrency checks, so an update
        /// overwrites whatever the database holds. The other text columns below do the same.
        /// </summary>
        [Column(Name = "o_storname",
         Storage = "_O_storname",
         DbType = "NVarChar(100) NOT NULL",
        CanBeNull = false,
         UpdateCheck = UpdateCheck.Never)]
        public string O_storname
        {
            get
            {
                return _O_storname;
            }
            set
            {
                if ((_O_storname != value))
                {
                    SendPropertyChanging();
                    _O_storname = value;
                    SendPropertyChanged("O_storname");
                }
            }
        }

        [Column(Name = "o_stordesc",
         Storage = "_O_stordesc",
        DbType = "NVarChar(150)",
        UpdateCheck = UpdateCheck.Never)]
        public string O_stordesc
        {
            get
            {
                return _O_stordesc;
            }
            set
            {
                if ((_O_stordesc != value))
                {
                    SendPropertyChanging();
                    _O_stordesc = value;
                    SendPropertyChanged("O_stordesc");
                }
            }
        }

        [Column(Name = "o_node",
         Storage = "_O_node",
         DbType = "NVarChar(100) NOT NULL",
        CanBeNull = false,
         UpdateCheck = UpdateCheck.Never)]
        public string O_node
        {
            get
            {
                return (_O_node);
            }
            set
            {
                if (_O_node != value)
                {

                    SendPropertyChanging();
                    _O_node = (value);
                    SendPropertyChanged("O_node");
                }
            }
        }

        [Column(Name = "o_path",
         Storage = "_O_path",
         DbType = "NVarChar(200) NOT NULL",
        CanBeNull = false,
         UpdateCheck = UpdateCheck.Never)]
        public string O_path
        {
            get
            {
                // Reading the path rewrites the stored field. A missing trailing separator gets a
                // backslash, and then every forward slash becomes a backslash. For example,
                // D:/cdms/store becomes D:/cdms/store\ and then D:\cdms\store\. The field must
                // already hold a value, because EndsWith is called on it.
                if (!_O_path.EndsWith("\\") && !_O_path.EndsWith("/"))
                    _O_path += "\\";
                if (_O_path.Contains("/"))
                    _O_path = _O_path.Replace("/", "\\");
                return _O_path;
            }
            set
            {
                if ((_O_path != value))
                {
                    SendPropertyChanging();
                    // The setter only appends a backslash and leaves forward slashes for the
                    // getter to convert. The comparison runs before the append, so D:\a and D:\a\
                    // count as different values.
                    if (!value.EndsWith("\\") && !value.EndsWith("/"))
                        value += "\\";
                    _O_path = value;
                    SendPropertyChanged("O_path");
                }
            }
        }

        [Column(Name = "o_protocol",
         Storage = "_O_protocol",
         DbType = "NVarChar(200) NOT NULL",
        CanBeNull = false,
         UpdateCheck = UpdateCheck.Never)]
        public string O_protocol
        {
            get
            {
                // A null or empty protocol falls back to O_node, so callers get a value even for
                // rows that never set one.
                if (_O_protocol == null || _O_protocol.Length == 0)
                    return _O_node;
                return _O_protocol;
            }
            set
            {
                if ((_O_protocol != value))
                {

                    SendPropertyChanging();
                    _O_protocol = value;
                    SendPropertyChanged("O_protocol");
                }
            }
        }


        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // Every effective setter change sets StatusModify, even when no listener is attached.
            this.StatusModify = true;
        }

        public override bool Write()
        {
            // The console mutex of dBSource serialises this method with Delete. The finally block
            // releases it on every path, including the early false return when database writing is
            // switched off.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                // A new record is queued and submitted, and only after the submit is O_storno
                // known for the audit entry. A record that was only changed goes to Modify, still
                // under the mutex, and Write returns Modify's result.
                if (WriteDataBase)
                {
                    dBSource.DContext.Storage.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.StorageCreate, O_storno);
                    StatusWriteToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    return this.Modify();
                }
            }
            catch (Exception ex)
            {
                // The catch reverses the queued insert on the context with DeleteOnSubmit. The log
                // carries the full exception text only in debug mode.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.Storage.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                        CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        public override bool Delete()
        {
            // The record is deleted and submitted under the mutex, then audited with its name and
            // description from ToString, a label and the computer name. On failure the entity is
            // queued for insert again to reverse the pending delete, and false is returned.
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.Storage.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();   
                dBSource.NewAudit(enActionType.StorageDelete, O_storno, this.ToString + " 操作计算机:" + dBSource.ComputerName);
            }
            catch (Exception ex)
            {
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.Storage.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Submits, audits the change and sets StatusModifyToDB only when ModifyDataBase is true;
        /// otherwise nothing happens and the result is true. It takes no mutex of its own, so its
        /// lock depends on the caller, as in Write.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.StorageModify, O_storno);
                    this.StatusModifyToDB = true;
                }

            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                  CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Built from the source code, the letter S and the storage number. For example, source
        /// code A1 and O_storno 7 give A1S7.
        /// </summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "S" + O_storno; } }
        /// <summary>
        /// 返回存储区包括CODE,名称
        /// </summary>
        public string ToString { get { return dBSource.ToStrings(O_storname, O_stordesc); } }
        /// <summary>
        /// Code and Description both turn null into an empty string.
        /// </summary>
        public string Code
        {
            get
            {
                if (O_storname != null)
                    return O_storname;
                return "";
            }
        }
        public string Description
        {
            get
            {
                if (O_stordesc != null)
                    return O_stordesc;
                return "";
            }
        }
        public int ID { get { return O_storno; } }

        FTPFactory mFTP = null;
        /// <summary>
        /// Each read builds a new FTPFactory for O_node, so a caller that needs one connection
        /// should keep the instance it gets.
        /// </summary>
        public FTPFactory FTP
        {
            get
            {
                return LocalFTP;
            }
        }

        FTPFactory mLocalFTP = null;
        public FTPFactory LocalFTP
        {
            get
            {
                return new FTPFactory(this.O_node, "FTP_USER", "FTP_PASSWORD");
            }
        }

        /// <summary>
        /// Resolved once and then cached. O_node is used as it is when CDMS.IsCorrenctIP accepts
        /// it; otherwise it is looked up by name. Changing O_node later does not reset the cached
        /// value.
        /// </summary>
        string mStorageIP = null;
        private string StorageIP
        {
            get
            {
                if (mStorageIP == null)
                {
                    if (CDMS.IsCorrenctIP(O_node))
                        mStorageIP = O_node;
                    else
                        mStorageIP = CDMS.GetIPAddress(O_node);
                }
                return mStorageIP;
            }
        }


        string mLocalIP = null;
        /// <summary>
        /// This machine's address, resolved from its host name on first read and cached.
        /// IsLocalHost compares it with StorageIP as strings.
        /// </summary>
        private string LocalIP
        {
           
            get
            {
              
                if (mLocalIP == null)
                {
                    mLocalIP = CDMS.GetIPAddress(System.Net.Dns.GetHostName());
                }              
                return mLocalIP;
            }
        }

        /// <summary>
        /// One manager is chosen on first use and then reused by the search call and the remote
        /// index calls.
        /// </summary>
        DBManager mDBManager = null;

        /// <summary>
        /// 搜索路径下的WORD XML TXT HTML PDF EXCEL建立的索引
        /// </summary>
        /// <param name="keyword">例如:(FileName:英* AND FileType:txt) OR Context:archestrA OR PDMSKeyWord:52S8</param>
        /// <returns></returns>
        public List<int> SearchFileByKeyWord(string keyword)
        {
            try
            {
                // On the storage host, the local manager of dBSource is preferred, then dBSource's
                // own manager. On any other host, or when dBSource has no manager, a remoting
                // proxy for StorageIP is used. The nested ifs pair each else with the nearest if.
                if (mDBManager == null)
                {
                    if (this.IsLocalHost() && dBSource.dBManager != null)   
                        if (dBSource.dBManager.localDBManager != null)
                            mDBManager = dBSource.dBManager.localDBManager;
                        else
                            mDBManager = dBSource.dBManager;
                    else
                        mDBManager = CDMS.GetTCPRemotingDBManager(this.StorageIP);
                }
                // The index folder is Full Search Index under O_path, which already ends in a
                // backslash. A missing manager, like any caught exception, gives null, so callers
                // must handle null.
                if (mDBManager != null)
                    return mDBManager.SearchFileByKeyWord(keyword, O_path + "Full Search Index");
                return null;           
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, ex.Message);
            }
            return null;
        }


        public bool FullSearchAddFile(Doc doc, string FileName)
        {
            // On the storage host the file is added through indexFile. Elsewhere the request goes
            // to the cached manager, or to a proxy created from O_node when none is cached. Any
            // exception propagates, and true is always returned.
            if (this.IsLocalHost())
            {
                this.indexFile.AddFile(FileName, doc.KeyWord);
            }
            else
            {
                if (mDBManager == null)
                    this.mDBManager = CDMS.GetTCPRemotingDBManager(this.O_node);
                this.mDBManager.FullSearchAddFile(O_path, O_path + "Full Search Index", FileName, doc.KeyWord);
            }
            return true;
        }

        public bool FullSearchUpDateFile(Doc doc, string FileName)
        {
            if (this.IsLocalHost())
            {
                // The entry is replaced using doc.FullPathFile and the document's KeyWord, either
                // locally or through the same manager as for adding.
                this.indexFile.UpdateFile(doc.FullPathFile, doc.KeyWord);
            }
            else
            {
                if (mDBManager == null)
                    this.mDBManager = CDMS.GetTCPRemotingDBManager(this.O_node);
                this.mDBManager.FullSearchUpDateFile(O_path, O_path + "Full Search Index", doc.FullPathFile, doc.KeyWord);

            }
            return true;
        }

        public bool FullSearchDeleteFile(Doc doc)
        {
            if (this.IsLocalHost())
            {
                // Entries are removed by the document's KeyWord alone, the same key they were
                // added under.
                this.indexFile.DeleteFile(doc.KeyWord);
            }
            else
            {
                if (mDBManager == null)
                    this.mDBManager = CDMS.GetTCPRemotingDBManager(this.O_node);
                this.mDBManager.FullSearchDeleteFile(O_path, O_path + "Full Search Index", doc.KeyWord);
            }
            return true;
        }

        IndexFile mindexFile = null;
        /// <summary>
        /// Created on first use over O_path and its index folder, then shared by all local add,
        /// update and delete calls.
        /// </summary>
        public IndexFile indexFile
        {
            get
            {
                if (mindexFile == null)
                    mindexFile = new IndexFile(this.O_path, this.O_path + "Full Search Index");
                return mindexFile;
            }

        }

        /// <summary>
        /// True when the storage node resolves to the same address string as this machine's host
        /// name. Both sides are resolved only once per object.
        /// </summary>
        public bool IsLocalHost()
        {
            if (this.StorageIP == this.LocalIP)
                return true;
            return false;
        }

    }
}

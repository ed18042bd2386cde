/*
 * Keeps one export rule per row of a LINQ to SQL table and copies a matching document to the
 * folder the rule describes. Property setters raise change events and set StatusModify. Write,
 * Delete and Modify submit through the shared dBSource context and add an audit entry. Write and
 * Delete hold the muxConsole mutex while they do so. ExportFile checks the rule's condition
 * against a document, builds a target folder and file name, creates the folder over FTP and
 * transfers the file there. It then publishes the resulting full name as the OUTFULLFILENAME key
 * word.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MELNOVO.CDMS.Server;
using CDMSServer;
using CDMSServer.Properties;

namespace MELNOVO.CDMS.Server
{
    [Table(Name = "dbo.CDMS_DefOutFile")]
    [Serializable()]
    public class DefOutFile : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        #region GetObjectData
        /// <summary>
        /// Stores the eleven column values under their property names. The constructor below reads
        /// back exactly these names, so a rename must be made in both places.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new System.ArgumentNullException("info");
            info.AddValue("O_No", O_No);
            info.AddValue("O_Code", O_Code);
            info.AddValue("O_Description", O_Description);
            info.AddValue("O_node", O_node);
            info.AddValue("O_OutPathType", O_OutPathType);
            info.AddValue("O_OutFileType", O_OutFileType);
            info.AddValue("O_OutPutFileName", O_OutPutFileName);
            info.AddValue("O_FixSavePath", O_FixSavePath);
            info.AddValue("O_ActSavePath", O_ActSavePath);
            info.AddValue("O_ObjectType", O_ObjectType);
            info.AddValue("O_Condition", O_Condition);
        }
        /// <summary>
        /// Assigns through the public setters, so restored values go through the same rules: O_Code
        /// is upper-cased, O_node and O_Condition are cut by CDMS.SubString, and each assignment
        /// raises change events and sets StatusModify. O_ObjectType is read as an int, while the
        /// other two enums are read as boxed Enum values.
        /// </summary>
        public DefOutFile(SerializationInfo info, StreamingContext context)
        {

            if (info == null) throw new System.ArgumentNullException("info");
            this.O_No = CDMS.InfoGetInt(info, "O_No");
            this.O_Code = info.GetString("O_Code");
            this.O_Description = info.GetString("O_Description");
            this.O_node = info.GetString("O_node");
            this.O_OutPathType = (enOutPathType)info.GetValue("O_OutPathType", typeof(Enum));
            this.O_OutFileType = (enOutFileType)info.GetValue("O_OutFileType", typeof(Enum));
            this.O_OutPutFileName = info.GetString("O_OutPutFileName");
            this.O_FixSavePath = info.GetString("O_FixSavePath");
            this.O_ActSavePath = info.GetString("O_ActSavePath");
            this.O_ObjectType = (enObjectType)CDMS.InfoGetInt(info, "O_ObjectType");
            this.O_Condition = info.GetString("O_Condition");
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Parameterless constructor, used when LINQ to SQL materializes rows and when a new rule
        /// is created in code.
        /// </summary>
        public DefOutFile() { }
        #endregion
        #region property
        private int _O_No;
        /// <summary>
        /// Identity primary key. AutoSync.OnInsert copies the generated number back after the
        /// insert, so until Write succeeds this stays 0 and KeyWord ends in "DOF0".
        /// </summary>
        [Column(Storage = "_O_No", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, Name = "o_No")]
        public int O_No { get { return this._O_No; } set { if ((this._O_No != value)) { this.SendPropertyChanging(); this._O_No = value; this.SendPropertyChanged("O_No"); } } }
        private string _O_Code;
        /// <summary>
        /// The setter compares the incoming value with the stored upper-cased one and calls
        /// ToUpper, so it needs a non-null value. With "ABC" stored, setting "abc" again still
        /// counts as a change and raises both events.
        /// </summary>
        [Column(Storage = "_O_Code", DbType = "NVarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "o_Code")]
        public string O_Code { get { return this._O_Code; } set { if ((this._O_Code != value)) { this.SendPropertyChanging(); this._O_Code = value.ToUpper(); this.SendPropertyChanged("O_Code"); } } }
        private string _O_Description;
        /// <summary>
        /// Like every non-key column, this one has UpdateCheck.Never, so LINQ to SQL leaves it out
        /// of its optimistic concurrency check on update.
        /// </summary>
        [Column(Storage = "_O_Description", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never, Name = "o_Description")]
        public string O_Description { get { return this._O_Description; } set { if ((this._O_Description != value)) { this.SendPropertyChanging(); this._O_Description = value; this.SendPropertyChanged("O_Description"); } } }
        private string _O_node;
        /// <summary>
        /// Cut to 100 characters to fit the column. ExportFile uses it both to build the FTP client
        /// and as the first argument of RemoteDownLoad.
        /// </summary>
        [Column(Storage = "_O_node", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never, Name = "o_node")]
        public string O_node { get { return this._O_node; } set { if ((this._O_node != value)) { this.SendPropertyChanging(); this._O_node = CDMS.SubString(value, 100); this.SendPropertyChanged("O_node"); } } }
        private enOutPathType _O_OutPathType;
        /// <summary>
        /// Chooses how ExportFile extends the fixed save path: by an expression, by the project
        /// tree, or not at all.
        /// </summary>
        [Column(Storage = "_O_OutPathType", DbType = "Int", UpdateCheck = UpdateCheck.Never, Name = "o_OutPathType")]
        public enOutPathType O_OutPathType { get { return this._O_OutPathType; } set { if ((this._O_OutPathType != value)) { this.SendPropertyChanging(); this._O_OutPathType = value; this.SendPropertyChanged("O_OutPathType"); } } }
        private enOutFileType _O_OutFileType;
        /// <summary>
        /// CreateDirByVersion and NewVersion pick a fresh version folder or version-suffixed name.
        /// Any other value writes under the document's own file name.
        /// </summary>
        [Column(Storage = "_O_OutFileType", DbType = "Int", UpdateCheck = UpdateCheck.Never, Name = "o_OutFileType")]
        public enOutFileType O_OutFileType { get { return this._O_OutFileType; } set { if ((this._O_OutFileType != value)) { this.SendPropertyChanging(); this._O_OutFileType = value; this.SendPropertyChanged("O_OutFileType"); } } }
        private string _O_OutPutFileName;
        [Column(Storage = "_O_OutPutFileName", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never, Name = "o_OutPutFileName")]
        public string O_OutPutFileName { get { return this._O_OutPutFileName; } set { if ((this._O_OutPutFileName != value)) { this.SendPropertyChanging(); this._O_OutPutFileName = value; this.SendPropertyChanged("O_OutPutFileName"); } } }
        private string _O_FixSavePath;
        /// <summary>
        /// Base folder for every export. ExportFile trims it before passing it to CDMS.AddPath.
        /// </summary>
        [Column(Storage = "_O_FixSavePath", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never, Name = "o_FixSavePath")]
        public string O_FixSavePath { get { return this._O_FixSavePath; } set { if ((this._O_FixSavePath != value)) { this.SendPropertyChanging(); this._O_FixSavePath = value; this.SendPropertyChanged("O_FixSavePath"); } } }
        private string _O_ActSavePath;
        /// <summary>
        /// Expression evaluated against the document for FixPlusActPath. Only the first element of
        /// its result is used.
        /// </summary>
        [Column(Storage = "_O_ActSavePath", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never, Name = "o_ActSavePath")]
        public string O_ActSavePath { get { return this._O_ActSavePath; } set { if ((this._O_ActSavePath != value)) { this.SendPropertyChanging(); this._O_ActSavePath = value; this.SendPropertyChanged("O_ActSavePath"); } } }
        private enObjectType _O_ObjectType;
        [Column(Storage = "_O_ObjectType", DbType = "Int NOT NULL", UpdateCheck = UpdateCheck.Never, Name = "o_ObjectType")]
        public enObjectType O_ObjectType { get { return this._O_ObjectType; } set { if ((this._O_ObjectType != value)) { this.SendPropertyChanging(); this._O_ObjectType = value; this.SendPropertyChanged("O_ObjectType"); } } }
        private string _O_Condition;
        /// <summary>
        /// Checked through CanRunActive before any export. It is cut to 500 characters to match the
        /// column.
        /// </summary>
        [Column(Storage = "_O_Condition", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never, Name = "o_Condition")]
        public string O_Condition { get { return this._O_Condition; } set { if ((this._O_Condition != value)) { this.SendPropertyChanging(); this._O_Condition = CDMS.SubString(value, 500); this.SendPropertyChanged("O_Condition"); } } }

        #endregion
        //通知属性变动 
        //用于属性改动提示事件声明        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        //定义属性改动事件
        private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
        //属性改动事件注册
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add { this.propertyChangingHandler = ((System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Combine(this.propertyChangingHandler, value))); }[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove { this.propertyChangingHandler = ((System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Remove(this.propertyChangingHandler, value))); } }
        //定义属性变动事件 
        private PropertyChangedEventHandler propertyChangedHandler;
        /// <summary>
        /// 记录表数据属性变动
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized accessors make adding and removing handlers atomic for each instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(this.propertyChangedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(this.propertyChangedHandler, value); }
        }

        //属性发生改变提示处理 
        protected virtual void SendPropertyChanging()
        {
            // Sends an empty property name, so handlers learn only that some property is about to
            // change.
            if ((this.propertyChangingHandler != null))
            {
                this.propertyChangingHandler(this, emptyChangingEventArgs);
            }
        }
        //属性发生变化事件提示处理
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.propertyChangedHandler != null))
            {
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
            // Set even when there are no subscribers. Setters call this only after their
            // inequality test passes, so re-assigning an equal value leaves the flag alone.
            StatusModify = true;
        }
        //写数据操作 
        public override bool Write()
        {
            // Blocks until the shared mutex is free, so inserts from different callers never
            // interleave on the shared context.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When writing to the database is turned off, nothing is queued and false is
                // returned.
                if (!dBSource.IsWriteToDataBase) return false;
                // WriteDataBase marks a new record: it is inserted, submitted and audited.
                // Otherwise ModifyDataBase routes to Modify, which then runs under this same lock.
                // If neither flag is set, true is returned without any database work.
                if (WriteDataBase)
                {
                    dBSource.DContext.DefOutFile.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.DefOutFileCreate, dBSource.LoginUser.O_userno);
                    StatusWriteToDB = true;
                }
                else
                    if (ModifyDataBase)
                    {
                        Modify();
                    }

                return true;

            }
            catch (Exception er)
            {
                // Withdraws the queued insert, so a failed row is not submitted again by a later
                // submit on the shared context.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.DefOutFile.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, Resources.RsInsertSQLErr, er.Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the early return, so the mutex is always released.
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        //删除 数据操作 
        public override bool Delete()
        {
            // Same locking as Write: delete, submit, then audit with the rule's code and
            // description, output file name and computer name.
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.DefOutFile.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                dBSource.NewAudit(enActionType.DefOutFileDelete, dBSource.LoginUser.O_userno, ToString + " 输出文件:" + O_OutPutFileName + " 操作计算机:" + dBSource.ComputerName);
                StatusDeleteToDB = true;
                return true;
            }
            catch (Exception er)
            {
                // Re-queues the entity after a failure, undoing the pending delete in the shared
                // context.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.DefOutFile.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, Resources.RsDeleteSQLErr, er.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        //修改 数据操作 
        public override bool Modify()
        {
            // Takes no lock of its own. When called from Write, it runs inside Write's lock.
            try
            {
                if (ModifyDataBase)
                {
                    // Submits with RefreshMode.KeepChanges, then audits. When ModifyDataBase is
                    // false, true is returned and nothing is written.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefOutFileModify, dBSource.LoginUser.O_userno);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception er)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, Resources.RsUpDateSQLErr, er.Message);
                return false;
            }
        }

        /// <summary>
        /// Source code, "DOF" and the row number; for example a source code "A1" with O_No 7 gives
        /// "A1DOF7".
        /// </summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "DOF" + O_No; } }
        /// <summary>
        /// A property rather than an override of object.ToString; Delete uses it for the audit
        /// text.
        /// </summary>
        public string ToString { get { return dBSource.ToStrings(O_Code, O_Description); } }
        private FTPFactory mFTPClient;
        /// <summary>
        /// Built on first access from O_node and two fixed strings, then reused for every later
        /// export by this instance.
        /// </summary>
        public FTPFactory FTPClient
        {
            get
            {
                if (mFTPClient == null)
                    mFTPClient = new FTPFactory(O_node, "FTP_USER_PLACEHOLDER", "FTP_PASSWORD_PLACEHOLDER");

                return mFTPClient;
            }
        }
        /// <summary>
        /// Returns the full target name, or an empty string when the condition rejects the document
        /// or any step throws. Failures are logged, not rethrown.
        /// </summary>
        public string ExportFile(Doc doc)
        {
            string FullFileName = "";

            try
            {
                if (dBSource.CanRunActive(doc, O_Condition))
                {
                    // Every path type starts from the trimmed fixed path.
                    string currentSavePath = CDMS.AddPath(_O_FixSavePath.Trim());
                    switch (_O_OutPathType)
                    {
                        case enOutPathType.FixPlusActPath:
                            // Appends the first expression result; for example, if the expression
                            // yields "P01", the folder becomes the fixed path followed by "P01".
                            currentSavePath = CDMS.AddPath(currentSavePath + doc.ExcuteDefnExpression(_O_ActSavePath)[0]);
                            break;
                        case enOutPathType.CreatePathByCDMS:
                            Project proTemp = doc.Project;
                            // Walks from the document's project up to the root and prepends each
                            // ancestor's name, each capped at the Windows path limit. A document
                            // in C under B under A gives "A\B\C".
                            String ProPath = CDMS.GetMaxLength(proTemp.ToString, enStringMaxLen.WindowsPath);
                            while (proTemp.ParentProject != null)
                            {
                                proTemp = proTemp.ParentProject;
                                ProPath = CDMS.GetMaxLength(proTemp.ToString, enStringMaxLen.WindowsPath) + "\\" + ProPath;
                            }
                            currentSavePath = CDMS.AddPath(currentSavePath + ProPath);
                            break;
                        // Uses the fixed path alone.
                        case enOutPathType.NoChildPath:
                            break;
                    }
                    if (O_OutFileType == enOutFileType.CreateDirByVersion)
                    {
                        // Probes V1, V2 and so on with System.IO.FileInfo, which checks the file
                        // system of the machine running this code, not the FTP target. The first
                        // Vn folder that lacks the document's file name is used; if V1 and V2 both
                        // hold it, V3 is chosen.
                        int i = 1;
                        while (true)
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(currentSavePath + "V" + i.ToString() + "\\" + doc.O_filename);
                            if (!fi.Exists)
                                break;
                            i++;
                        }
                        currentSavePath = CDMS.AddPath(currentSavePath + "V" + i.ToString() + "\\");
                    }
                    String currentFileName;
                    if (O_OutFileType == enOutFileType.NewVersion)
                    {
                        // Splits at the first dot, so "a.b.dwg" gives the name "a" and the
                        // extension "b.dwg". A name with no dot, or one that starts with a dot, is
                        // treated as having no extension.
                        int nP = doc.O_filename.IndexOf(".");
                        string EX;
                        if (nP > 0)
                        {
                            EX = doc.O_filename.Substring(nP + 1);
                            currentFileName = doc.O_filename.Substring(0, nP);
                        }
                        else
                        {
                            EX = "";
                            currentFileName = doc.O_filename;
                        }
                        // The first probe is "(V2)". If that and the plain name are both free, the
                        // plain name is kept; otherwise the first free "(Vn)" is used. With x(V2).dwg and x(V3).dwg
                        // present, i ends at 4 and the result is x(V4).dwg.
                        int i = 2;
                        while (true)
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(currentSavePath + currentFileName + "(V" + i.ToString() + ")" + (EX.Length == 0 ? "" : ".") + EX);
                            if (!fi.Exists)
                                break;
                            i++;
                        }
                        if (i == 2 && !new System.IO.FileInfo(currentSavePath + currentFileName + (EX.Length == 0 ? "" : ".") + EX).Exists)
                            currentFileName = currentFileName + (EX.Length == 0 ? "" : ".") + EX;
                        else
                            currentFileName = currentFileName + "(V" + i.ToString() + ")" + (EX.Length == 0 ? "" : ".") + EX;
                    }
                    else
                        currentFileName = doc.O_filename;

                    // The folder is created before the transfer so that the target path exists
                    // when RemoteDownLoad writes to it.
                    FTPClient.mkdir(currentSavePath);
                    FTPClient.RemoteDownLoad(O_node, doc.FullPathFile, currentSavePath + currentFileName);

                    // Publishes the target as OUTFULLFILENAME for later expressions. FullFileName
                    // is set only after the transfer returns, so an exception leaves it empty.
                    dBSource.AddKeyWordValue("OUTFULLFILENAME", currentSavePath + currentFileName);
                    FullFileName = currentSavePath + currentFileName;
                }
            }
            catch (System.Exception err)
            {
                // In debug mode the whole exception, stack included, is logged; otherwise only its
                // message.
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, "输出文件", dBSource.IsDebug ? err.ToString() : err.Message);
            }
            return FullFileName;
        }

    }

}

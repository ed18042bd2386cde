/*
 * Maps one row of dbo.CDMS_Doc: a document (file) inside a project folder, with its storage,
 * template definition, creator and workflow. Columns and Write/Delete/Modify follow Storage.cs;
 * Delete() marks the row deleted (O_dmsstatus), Delete(true) removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Each property change raises the notification events and sets StatusModify. The lazily built
    /// lists (attributes, rights, workflows, shortcuts, versions) are cached until Refresh clears
    /// them. File operations go through the storage's LocalFTP connection, which is opened for each
    /// call and closed in a finally block.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_Doc")]
    public class Doc : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// A single shared instance is enough because the changing event always carries an empty
        /// property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_itemno;
        private int _O_projectno;
        private string _O_itemname;
        private string _O_itemdesc;
        private string _O_filename;
        private enFileType _O_filetype;
        private enDocStatus _O_dmsstatus;
        private string _O_version;
        /// <summary>
        /// True on exactly the row that MainDoc treats as the current version. CheckInNewVersion
        /// clears it on the old row and sets it on the new one.
        /// </summary>
        private bool _O_cuversion;
        /// <summary>
        /// All versions of one document share this value, and DocVersionList groups rows by it.
        /// When it is empty, the document has no other versions.
        /// </summary>
        private string _O_docguid;
        private int? _O_size;
        private DateTime _O_credatetime;
        private DateTime? _O_updatetime;
        private int _O_creatorno;
        private int? _O_updaterno;
        private int _O_storno;
        private int? _O_DefnID;
        private int? _O_WorkFlowno;
        private int? _O_applno;
        private int? _O_iuser1;
        private string _O_refCode;
        private int? _O_refID;
        /// <summary>
        /// When above zero, this row is a shortcut to the document with that number (see
        /// ShortCutDoc and ShortDocList).
        /// </summary>
        private int? _O_shortDocID;

        /// <summary>
        /// The database assigns this identity value. With AutoSync.OnInsert, LINQ to SQL reads it
        /// back after the insert is submitted, so Write can audit with the new number. It stays 0
        /// until then, which Delete treats as a row that was never stored.
        /// </summary>
        [Column(Name="o_itemno", Storage="_O_itemno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_itemno { get { return _O_itemno; } set { if (_O_itemno != value) { SendPropertyChanging(); _O_itemno = value; SendPropertyChanged("O_itemno"); } } }

        /// <summary>
        /// Every non-key column uses UpdateCheck.Never, so LINQ to SQL matches an update on the key
        /// alone. Later writes then overwrite concurrent changes to these columns.
        /// </summary>
        [Column(Name="o_projectno", Storage="_O_projectno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_projectno { get { return _O_projectno; } set { if (_O_projectno != value) { SendPropertyChanging(); _O_projectno = value; SendPropertyChanged("O_projectno"); } } }

        [Column(Name="o_itemname", Storage="_O_itemname", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string O_itemname { get { return _O_itemname; } set { if (_O_itemname != value) { SendPropertyChanging(); _O_itemname = value; SendPropertyChanged("O_itemname"); } } }

        [Column(Name="o_itemdesc", Storage="_O_itemdesc", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_itemdesc { get { return _O_itemdesc; } set { if (_O_itemdesc != value) { SendPropertyChanging(); _O_itemdesc = value; SendPropertyChanged("O_itemdesc"); } } }

        [Column(Name="o_filename", Storage="_O_filename", DbType="NVarChar(260)", UpdateCheck=UpdateCheck.Never)]
        public string O_filename { get { return _O_filename; } set { if (_O_filename != value) { SendPropertyChanging(); _O_filename = value; SendPropertyChanged("O_filename"); } } }

        /// <summary>
        /// The file type and status enums are stored as plain Int columns. Any int can be read
        /// back, even one with no named member.
        /// </summary>
        [Column(Name="o_filetype", Storage="_O_filetype", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enFileType O_filetype { get { return _O_filetype; } set { if (_O_filetype != value) { SendPropertyChanging(); _O_filetype = value; SendPropertyChanged("O_filetype"); } } }

        [Column(Name="o_dmsstatus", Storage="_O_dmsstatus", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enDocStatus O_dmsstatus { get { return _O_dmsstatus; } set { if (_O_dmsstatus != value) { SendPropertyChanging(); _O_dmsstatus = value; SendPropertyChanged("O_dmsstatus"); } } }

        [Column(Name="o_version", Storage="_O_version", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_version { get { return _O_version; } set { if (_O_version != value) { SendPropertyChanging(); _O_version = value; SendPropertyChanged("O_version"); } } }

        [Column(Name="o_cuversion", Storage="_O_cuversion", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool O_cuversion { get { return _O_cuversion; } set { if (_O_cuversion != value) { SendPropertyChanging(); _O_cuversion = value; SendPropertyChanged("O_cuversion"); } } }

        [Column(Name="o_docguid", Storage="_O_docguid", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_docguid { get { return _O_docguid; } set { if (_O_docguid != value) { SendPropertyChanging(); _O_docguid = value; SendPropertyChanged("O_docguid"); } } }

        [Column(Name="o_size", Storage="_O_size", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_size { get { return _O_size; } set { if (_O_size != value) { SendPropertyChanging(); _O_size = value; SendPropertyChanged("O_size"); } } }

        [Column(Name="o_credatetime", Storage="_O_credatetime", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public DateTime O_credatetime { get { return _O_credatetime; } set { if (_O_credatetime != value) { SendPropertyChanging(); _O_credatetime = value; SendPropertyChanged("O_credatetime"); } } }

        [Column(Name="o_updatetime", Storage="_O_updatetime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_updatetime { get { return _O_updatetime; } set { if (_O_updatetime != value) { SendPropertyChanging(); _O_updatetime = value; SendPropertyChanged("O_updatetime"); } } }

        [Column(Name="o_creatorno", Storage="_O_creatorno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_creatorno { get { return _O_creatorno; } set { if (_O_creatorno != value) { SendPropertyChanging(); _O_creatorno = value; SendPropertyChanged("O_creatorno"); } } }

        [Column(Name="o_updaterno", Storage="_O_updaterno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_updaterno { get { return _O_updaterno; } set { if (_O_updaterno != value) { SendPropertyChanging(); _O_updaterno = value; SendPropertyChanged("O_updaterno"); } } }

        [Column(Name="o_storno", Storage="_O_storno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_storno { get { return _O_storno; } set { if (_O_storno != value) { SendPropertyChanging(); _O_storno = value; SendPropertyChanged("O_storno"); } } }

        [Column(Name="o_defnid", Storage="_O_DefnID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_DefnID { get { return _O_DefnID; } set { if (_O_DefnID != value) { SendPropertyChanging(); _O_DefnID = value; SendPropertyChanged("O_DefnID"); } } }

        [Column(Name="o_workflowno", Storage="_O_WorkFlowno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_WorkFlowno { get { return _O_WorkFlowno; } set { if (_O_WorkFlowno != value) { SendPropertyChanging(); _O_WorkFlowno = value; SendPropertyChanged("O_WorkFlowno"); } } }

        [Column(Name="o_applno", Storage="_O_applno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_applno { get { return _O_applno; } set { if (_O_applno != value) { SendPropertyChanging(); _O_applno = value; SendPropertyChanged("O_applno"); } } }

        [Column(Name="o_iuser1", Storage="_O_iuser1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_iuser1 { get { return _O_iuser1; } set { if (_O_iuser1 != value) { SendPropertyChanging(); _O_iuser1 = value; SendPropertyChanged("O_iuser1"); } } }

        [Column(Name="o_refcode", Storage="_O_refCode", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string O_refCode { get { return _O_refCode; } set { if (_O_refCode != value) { SendPropertyChanging(); _O_refCode = value; SendPropertyChanged("O_refCode"); } } }

        [Column(Name="o_refid", Storage="_O_refID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_refID { get { return _O_refID; } set { if (_O_refID != value) { SendPropertyChanging(); _O_refID = value; SendPropertyChanged("O_refID"); } } }

        [Column(Name="o_shortdocid", Storage="_O_shortDocID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_shortDocID { get { return _O_shortDocID; } set { if (_O_shortDocID != value) { SendPropertyChanging(); _O_shortDocID = value; SendPropertyChanged("O_shortDocID"); } } }

        /// <summary>
        /// Each reference starts as default(EntityRef&lt;T&gt;), whose HasLoadedOrAssignedValue is
        /// false. SetRef depends on that flag to tell "not yet set" from "set to null".
        /// </summary>
        private EntityRef<Project> _Project;
        private EntityRef<Storage> _Storage;
        private EntityRef<TempDefn> _TempDefn;
        private EntityRef<User> _Creater;
        private EntityRef<WorkFlow> _WorkFlow;

        public Doc()
        {
            _Project = default(EntityRef<Project>);
            _Storage = default(EntityRef<Storage>);
            _TempDefn = default(EntityRef<TempDefn>);
            _Creater = default(EntityRef<User>);
            _WorkFlow = default(EntityRef<WorkFlow>);
        }

        [Association(Name="FK_Doc_Project", Storage="_Project", ThisKey="O_projectno", OtherKey="O_projectno", IsForeignKey=true)]
        public Project Project
        {
            get { return Own(_Project.Entity); }
            // The key field is written directly rather than through O_projectno. That way only the
            // "Project" change event fires, not a second one for the key. Assigning null sets the
            // key to 0.
            set { if (SetRef(ref _Project, value, "Project")) _O_projectno = value != null ? value.O_projectno : 0; }
        }

        [Association(Name="FK_Doc_Storage", Storage="_Storage", ThisKey="O_storno", OtherKey="O_storno", IsForeignKey=true)]
        public Storage Storage
        {
            get { return Own(_Storage.Entity); }
            set { if (SetRef(ref _Storage, value, "Storage")) _O_storno = value != null ? value.O_storno : 0; }
        }

        [Association(Name="FK_Doc_TempDefn", Storage="_TempDefn", ThisKey="O_DefnID", OtherKey="DefnID", IsForeignKey=true)]
        public TempDefn TempDefn
        {
            get { return Own(_TempDefn.Entity); }
            set
            {
                if (SetRef(ref _TempDefn, value, "TempDefn"))
                {
                    // Dropping the cached attribute list makes the next read of AttrDataList
                    // rebuild it for the new template.
                    _O_DefnID = value != null ? (int?)value.DefnID : null;
                    mAttrDataList = null;
                }
            }
        }

        [Association(Name="FK_Doc_Creater", Storage="_Creater", ThisKey="O_creatorno", OtherKey="O_userno", IsForeignKey=true)]
        public User Creater
        {
            get { return Own(_Creater.Entity); }
            set { if (SetRef(ref _Creater, value, "Creater")) _O_creatorno = value != null ? value.O_userno : 0; }
        }

        /// <summary>
        /// The workflow this document is bound to; a deleted workflow reads as none, as for Project.
        /// </summary>
        [Association(Name="FK_Doc_WorkFlow", Storage="_WorkFlow", ThisKey="O_WorkFlowno", OtherKey="O_WorkFlowno", IsForeignKey=true)]
        public WorkFlow WorkFlow
        {
            get
            {
                WorkFlow wf = _WorkFlow.Entity;
                // A workflow in the Delete status is hidden here. WorkFlowList and
                // OperateDocStatus therefore never see it as the document's own workflow.
                if (wf != null && wf.O_WorkFlowStatus == enWorkFlowStatus.Delete)
                    return null;
                return Own(wf);
            }
            // Unlike the NOT NULL keys above, the workflow key is nullable, so a null workflow
            // stores null rather than 0.
            set { if (SetRef(ref _WorkFlow, value, "WorkFlow")) _O_WorkFlowno = value != null ? (int?)value.O_WorkFlowno : null; }
        }

        /// <summary>
        /// Returns false and raises no events when the same instance is already loaded or assigned.
        /// It returns true after replacing the reference, and callers then copy the key. Comparison
        /// is by reference, so an equal but distinct object counts as a change.
        /// </summary>
        private bool SetRef<T>(ref EntityRef<T> reference, T value, string name) where T : class
        {
            if (reference.Entity == value && reference.HasLoadedOrAssignedValue)
                return false;
            SendPropertyChanging();
            reference.Entity = value;
            SendPropertyChanged(name);
            return true;
        }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Every change goes through here, so any property set, including by Delete and Refresh,
        /// marks the object modified.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        public override bool Write()
        {
            // The shared mutex serializes use of the DataContext. It is released in the finally
            // block even on the early returns.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When database writing is switched off, nothing is submitted and the call reports
                // failure.
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.Doc.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The audit comes after the submit because O_itemno holds the generated number
                    // only once the insert has gone through.
                    dBSource.NewAudit(enActionType.DocCreate, O_itemno);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify takes no lock of its own. Here it runs inside the mutex already held.
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // Removing the failed insert from the change set keeps the next DataBaseSubmit
                // from retrying it.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.Doc.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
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
            return Delete(false);
        }

        /// <summary>
        /// Without DeleteMark the document is only marked deleted (it then shows in the recycle
        /// bin): its code and stored file take the marker "(DELETE)" and a yyMMddHHmmss stamp,
        /// which the recycle bin strips on restore. With DeleteMark the row, the stored file and
        /// its full-text entry are removed.
        /// </summary>
        public bool Delete(bool DeleteMark)
        {
            // A document with no number was never inserted, so there is nothing to mark or remove.
            if (O_itemno == 0)
                return true;
            if (!DeleteMark)
            {
                // Example: a document coded DWG-01 becomes DWG-01(DELETE) followed by twelve
                // digits of server time. Its stored file name gets the same suffix, so a later
                // document may reuse the name.
                string mark = "(DELETE)" + dBSource.GetServerDateTime().ToString("yyMMddHHmmss");
                // The stored file is renamed before the row changes. A failed rename returns
                // before the status is touched, though O_filename already holds the new name in
                // memory.
                if (!string.IsNullOrEmpty(O_filename) && !RenameFile(O_filename + mark))
                    return false;
                O_itemname = O_itemname + mark;
                O_dmsstatus = enDocStatus.Delete;
                O_updatetime = dBSource.GetServerDateTime();
                if (!Modify())
                    return false;
                dBSource.NewAudit(enActionType.DocDelete, O_itemno);
                if (Project != null)
                    Project.DocList.Remove(this);
                return true;
            }
            // The path is taken before the row is deleted, while Storage and Project still
            // resolve.
            string file = string.IsNullOrEmpty(O_filename) ? null : FullPathFile;
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.Doc.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                dBSource.NewAudit(enActionType.DocDelete, O_itemno, this.ToString + " 操作计算机:" + dBSource.ComputerName);
                if (Project != null)
                    Project.DocList.Remove(this);
            }
            catch (Exception ex)
            {
                // Putting the object back as an insert cancels the pending delete, so the failure
                // does not carry over to the next submit.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.Doc.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            // As DeleteProject removes its files: the stored file and its full-text entry go too.
            try
            {
                // From here on, the row is already gone. A false result means only the stored file
                // or its full-text entry could not be removed.
                if (file != null)
                {
                    FTPFactory ftp = Storage.LocalFTP;
                    try
                    {
                        // A missing stored file is not an error; the row is deleted anyway.
                        if (ftp.CheckFileIsExit(file))
                            ftp.deleteRemoteFile(file);
                    }
                    finally
                    {
                        ftp.close();
                    }
                    Storage.FullSearchDeleteFile(this);
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }
            return true;
        }

        public override bool Modify()
        {
            try
            {
                // When ModifyDataBase is false, nothing is submitted, no audit is written, and the
                // call still returns true.
                if (ModifyDataBase)
                {
                    // KeepChanges resolves concurrency conflicts in favour of the values held in
                    // memory.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DocModify, O_itemno);
                    StatusModifyToDB = true;
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
                return false;
            }
            return true;
        }

        public bool Refresh()
        {
            return Refresh(true);
        }

        /// <summary>
        /// Reloads the row and drops the cached lists.
        /// </summary>
        public bool Refresh(bool RefreshRow)
        {
            try
            {
                // OverwriteCurrentValues replaces all in-memory values with the database row, so
                // unsaved edits are lost.
                if (RefreshRow)
                    dBSource.DContextRefresh(RefreshMode.OverwriteCurrentValues, this);
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            // The caches are cleared even when the row is not reloaded. They are kept only when
            // the reload throws.
            mAttrDataList = null;
            mWorkFlowList = null;
            mShortDocList = null;
            mDocVersionList = null;
            macceData = null;
            return true;
        }

        public int ID { get { return O_itemno; } }
        /// <summary>Source code, the letter D and the document number, e.g. A1D15.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "D" + O_itemno; } }
        /// <summary>
        /// The new property hides object.ToString. Without parentheses, doc.ToString gives code and
        /// description, while doc.ToString() still calls the inherited method.
        /// </summary>
        public new string ToString { get { return dBSource.ToStrings(Code, Description); } }
        /// <summary>
        /// Null code and description read as empty strings, so string concatenation and comparisons
        /// need no null checks.
        /// </summary>
        public string Code { get { return O_itemname != null ? O_itemname : ""; } }
        public string Description { get { return O_itemdesc != null ? O_itemdesc : ""; } }

        /// <summary>The file in its storage: storage path, project code, file name.</summary>
        public string FullPathFile
        {
            get
            {
                // Without both storage and folder there is no location. Callers treat null as "no
                // stored file": RenameFile only renames, Delete skips removal, UpLoadFile and
                // DownLoadFile refuse.
                if (Storage == null || Project == null)
                    return null;
                // O_path is joined without a separator, so it must end with one. Example: O_path
                // D:\Store\, project P01 and file a.dwg give D:\Store\P01\a.dwg.
                return Storage.O_path + Project.O_projectcode + "\\" + O_filename;
            }
        }

        /// <summary>The local copy of the file in the login user's working folder.</summary>
        public string WorkingFileName { get { return dBSource.LoginUser.WorkingPath + O_filename; } }

        private AttrDataList mAttrDataList = null;
        /// <summary>
        /// The list is null when the document has no template. The setter replaces the cache until
        /// the next Refresh or template change.
        /// </summary>
        public AttrDataList AttrDataList
        {
            get
            {
                if (mAttrDataList == null && TempDefn != null)
                    mAttrDataList = new AttrDataList(this, TempDefn);
                return mAttrDataList;
            }
            set { mAttrDataList = value; }
        }

        /// <summary>
        /// Looks the keyword up among this document's attributes, then along its project's.
        /// </summary>
        public AttrData GetAttrDataByKeyWord(string keyWord)
        {
            // The keyword is compared in upper case, so template keywords must be stored upper
            // case to match. A null keyword throws here.
            keyWord = keyWord.ToUpper();
            if (AttrDataList != null)
            {
                foreach (AttrData ad in AttrDataList)
                {
                    if (ad.TempDefn.KeyWord == keyWord)
                        return ad;
                }
            }
            // Falling back to the folder lets expressions on a document use attributes defined
            // only on its project.
            return Project != null ? Project.GetAttrDataByKeyWord(keyWord) : null;
        }

        public string[] ExcuteDefnExpression(string expression, Hashtable keywordValueList)
        {
            return dBSource.ExcuteDefnExpression(Project, this, expression, keywordValueList);
        }

        public string[] ExcuteDefnExpression(string expression)
        {
            return dBSource.ExcuteDefnExpression(Project, this, expression, null);
        }

        public Group GetGroupByKeyWord(string keyword)
        {
            return dBSource.GetGroupByKeyWord(keyword, this);
        }

        /// <summary>The rights the document inherits: its folder's own, else those the folder inherits.</summary>
        public AcceData ParentAcceData { get { return Project == null ? null : Project.acceData.Count > 0 ? Project.acceData : Project.ParentAcceData; } }

        private AcceData macceData = null;
        /// <summary>The document's own access rows (type Doc, O_objno its folder, O_objno2 the document).</summary>
        public AcceData acceData
        {
            get
            {
                // The document's rows are filtered from the folder's ChildDocAcceList rather than
                // queried. When that list is null, the AcceData is built with no source rows.
                if (macceData == null && Project != null)
                    macceData = new AcceData(dBSource, enObjectType.Doc, O_projectno, O_itemno, Project.ChildDocAcceList == null ? null : Project.ChildDocAcceList.Where(a => a.O_objno2 == O_itemno));
                return macceData;
            }
        }
        /// <summary>
        /// A new single-item list is built on each read. Its item is null when acceData is null.
        /// </summary>
        public List<AcceData> acceDataList { get { return new List<AcceData> { acceData }; } }

        private List<WorkFlow> mWorkFlowList = null;
        /// <summary>
        /// The document's own workflow and every workflow it is attached to (Attach rows of type
        /// WorkFlow: O_itemno the workflow, O_inote the document); deleted workflows are left out.
        /// </summary>
        public List<WorkFlow> WorkFlowList
        {
            get
            {
                if (mWorkFlowList == null)
                {
                    // The SelectMany over Attach, together with the key test in Where, acts as an
                    // inner join. One workflow appears once per matching Attach row.
                    mWorkFlowList = dBSource.Bind(dBSource.DContext.WorkFlow.SelectMany(WF => dBSource.DContext.Attach, (WF, AT) => new { WF, AT })
                        .Where(h => h.AT.O_typeno == enAttachFileType.WorkFlow && h.AT.O_itemno == h.WF.O_WorkFlowno && h.AT.O_inote == O_itemno && h.WF.O_WorkFlowStatus != enWorkFlowStatus.Delete)
                        .OrderBy(h => h.WF.O_WorkFlowno).Select(h => h.WF));
                    // The document's own workflow is added last unless an Attach row already
                    // listed it. The WorkFlow getter has already hidden a deleted one.
                    if (WorkFlow != null && !mWorkFlowList.Contains(WorkFlow))
                        mWorkFlowList.Add(WorkFlow);
                }
                return mWorkFlowList;
            }
        }

        /// <summary>The document this one is a shortcut of (O_shortDocID), or null.</summary>
        public Doc ShortCutDoc
        {
            get
            {
                // Zero, negative or null numbers mean the row is not a shortcut. The target is
                // queried on each read, not cached, and is not filtered by status.
                if (O_shortDocID == null || O_shortDocID <= 0)
                    return null;
                // The value is copied to a plain int so the query captures a constant rather than
                // the nullable property.
                int no = O_shortDocID.Value;
                return dBSource.Bind(dBSource.DContext.Doc.Where(d => d.O_itemno == no)).FirstOrDefault();
            }
        }

        private List<Doc> mShortDocList = null;
        /// <summary>The shortcuts made of this document.</summary>
        public List<Doc> ShortDocList
        {
            get
            {
                // Shortcuts that are marked deleted are left out.
                if (mShortDocList == null)
                    mShortDocList = dBSource.Bind(dBSource.DContext.Doc.Where(d => d.O_shortDocID == O_itemno && d.O_dmsstatus != enDocStatus.Delete));
                return mShortDocList;
            }
        }

        private List<Doc> mDocVersionList = null;
        /// <summary>The other versions of the document (the rows sharing O_docguid, this one left out), oldest first.</summary>
        public List<Doc> DocVersionList
        {
            get
            {
                if (mDocVersionList == null)
                    mDocVersionList = string.IsNullOrEmpty(O_docguid) ? new List<Doc>()
                        : dBSource.Bind(dBSource.DContext.Doc.Where(d => d.O_docguid == O_docguid && d.O_itemno != O_itemno && d.O_dmsstatus != enDocStatus.Delete).OrderBy(d => d.O_itemno));
                return mDocVersionList;
            }
        }

        /// <summary>The current version of this document.</summary>
        public Doc MainDoc { get { return O_cuversion ? this : DocVersionList.FirstOrDefault(d => d.O_cuversion) ?? this; } }

        /// <summary>References between documents are not stored by this data model: none.</summary>
        public List<Doc> RefDocList { get { return new List<Doc>(); } }

        /// <summary>The attached files of the document (AttachDoc rows of its folder with O_itemno1 the document).</summary>
        public List<Attach> AttachList
        {
            // The rows are queried on each read, not cached. O_itemno here holds the folder
            // number, not the document number.
            get { return dBSource.Bind(dBSource.DContext.Attach.Where(a => a.O_itemno == O_projectno && a.O_itemno1 == O_itemno && a.O_typeno == enAttachFileType.AttachDoc)); }
        }

        /// <summary>The next version: trailing digits count up ("A09" gives "A10"), a last letter steps ("B" gives "C"); none gives "1".</summary>
        public string GetNewVersion()
        {
            string v = O_version ?? "";
            Match m = Regex.Match(v, @"^(.*?)(\d+)$");
            if (m.Success)
                return m.Groups[1].Value + (long.Parse(m.Groups[2].Value) + 1).ToString("D" + m.Groups[2].Length);
            char last = v.Length > 0 ? char.ToUpper(v[v.Length - 1]) : ' ';
            // Case is kept: b becomes c, because the original character is incremented.
            if (last >= 'A' && last < 'Z')
                return v.Substring(0, v.Length - 1) + (char)(v[v.Length - 1] + 1);
            // A final Z gives ZA. Anything else, an empty version included, gets 1 appended, as in
            // V1.0 to V1.01.
            return v + (last == 'Z' ? "A" : "1");
        }

        /// <summary>Where the document is shown: its folder's address, then the document.</summary>
        public string GetCDMSObjectAddress()
        {
            // Builds the path recursively through the folder's own address. A document without a
            // folder shows only its own text.
            return (Project != null ? Project.GetCDMSObjectAddress() + "\\" : "") + ToString;
        }

        /// <summary>
        /// Setting the status runs the operation: OutReturn checks the file out (only from Init or
        /// OFFICE; it is downloaded to WorkingFileName); OFFICE on a document checked out by the
        /// login user checks the working file in as a new version; LOCK and the final states are
        /// refused while the file is out. A refused change leaves the status as it was.
        /// </summary>
        public enDocStatus OperateDocStatus
        {
            get { return O_dmsstatus; }
            set
            {
                if (value == O_dmsstatus)
                    return;
                // The status as it stands before this change decides which path applies.
                bool isOut = O_dmsstatus == enDocStatus.OutReturn;
                if (value == enDocStatus.OutReturn)
                {
                    // Checkout is allowed only from Init or OFFICE, and only after the download
                    // succeeds. On failure the status stays as it was.
                    if ((O_dmsstatus != enDocStatus.Init && O_dmsstatus != enDocStatus.OFFICE) || !DownLoadFile())
                        return;
                    // The updater number records who holds the checkout, and check-in tests it.
                    O_updaterno = dBSource.LoginUser.O_userno;
                }
                else if (isOut && value == enDocStatus.OFFICE)
                {
                    // Only the user recorded at checkout can check in, and only when the working
                    // copy exists. A refused check-in leaves the document checked out.
                    if (O_updaterno != dBSource.LoginUser.O_userno || !System.IO.File.Exists(WorkingFileName))
                        return;
                    CheckInNewVersion();
                    // Returns without the common tail below, because CheckInNewVersion saves both
                    // rows itself.
                    return;
                }
                else if (isOut && value != enDocStatus.Init)
                {
                    // While checked out, only Init (undo checkout) or OFFICE (check in) is
                    // allowed.
                    return;
                }
                // This is reached for checkout and for any change on a document that is not
                // checked out. The result of Modify is not passed back to the caller.
                O_dmsstatus = value;
                O_updatetime = dBSource.GetServerDateTime();
                Modify();
            }
        }

        /// <summary>
        /// Check in: this row keeps the old version (its stored file renamed to carry the version,
        /// its full-text entry removed), a new current row of the next version takes the working
        /// file, its full-text entry and the attribute values.
        /// </summary>
        private bool CheckInNewVersion()
        {
            // The new row copies name, file name and guid, so it joins DocVersionList and takes
            // over the stored file name.
            Doc doc = new Doc();
            doc.dBSource = dBSource;
            doc.O_itemname = O_itemname;
            doc.O_itemdesc = O_itemdesc;
            doc.O_filename = O_filename;
            doc.O_filetype = O_filetype;
            doc.O_version = GetNewVersion();
            doc.O_docguid = O_docguid;
            doc.O_cuversion = true;
            doc.O_dmsstatus = enDocStatus.OFFICE;
            doc.O_credatetime = dBSource.GetServerDateTime();
            doc.Project = Project;
            doc.Storage = Storage;
            doc.TempDefn = TempDefn;
            doc.Creater = dBSource.LoginUser;
            // StatusNew marks the object as a new row for the Write below.
            doc.StatusNew = true;
            string ext = System.IO.Path.GetExtension(O_filename);
            // The old stored file must move aside before the new one is uploaded under the same
            // name. Example: a.dwg at version A becomes a(VA).dwg; with no version it becomes
            // a(V0).dwg.
            if (!RenameFile(System.IO.Path.GetFileNameWithoutExtension(O_filename) + "(V" + (string.IsNullOrEmpty(O_version) ? "0" : O_version) + ")" + ext))
                return false;
            O_cuversion = false;
            O_dmsstatus = enDocStatus.OFFICE;
            O_updatetime = doc.O_credatetime;
            // The old row is saved before the new one is inserted. If either fails, the old stored
            // file keeps its versioned name.
            if (!Modify() || !doc.Write())
                return false;
            // Only the current version's file is kept in the full-text index, so the old entry
            // goes.
            Storage.FullSearchDeleteFile(this);
            if (AttrDataList != null)
            {
                foreach (AttrData ad in AttrDataList)
                {
                    // Both lists come from the same template, so each keyword has a counterpart in
                    // the new list.
                    AttrData nad = doc.AttrDataList.GetAttrDataByKeyWord(ad.TempDefn.KeyWord);
                    nad.Code = ad.Code;
                    nad.Description = ad.Description;
                }
                // Values are copied by keyword because the new row's attribute rows are separate
                // objects.
                doc.AttrDataList.SaveData(false);
            }
            // Both caches are cleared so that this row's version list and the folder's document
            // list pick up the new row.
            mDocVersionList = null;
            if (Project != null)
                Project.DocList = null;
            // The working file becomes the new row's stored file. The upload also sets its size,
            // updater and update time.
            return doc.UpLoadFile();
        }

        /// <summary>
        /// Gives the document the file name fileName, renaming its stored file (when there is one);
        /// the row is not saved here.
        /// </summary>
        private bool RenameFile(string fileName)
        {
            string oldPath = FullPathFile;
            // The name is set before the path is read again, so FullPathFile below gives the new
            // location. On failure the new name stays in memory, unsaved.
            O_filename = fileName;
            if (oldPath == null)
                return true;
            try
            {
                FTPFactory ftp = Storage.LocalFTP;
                try
                {
                    // The rename happens only when the old file exists. A missing stored file
                    // still counts as success.
                    if (ftp.CheckFileIsExit(oldPath))
                        ftp.renameRemoteFile(oldPath, FullPathFile);
                }
                finally
                {
                    ftp.close();
                }
                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }
        }

        /// <summary>Stores the working file (WorkingFileName) as the document's file in its storage and indexes it.</summary>
        public bool UpLoadFile()
        {
            // Nothing is uploaded without a storage location or a local working copy.
            if (FullPathFile == null || !System.IO.File.Exists(WorkingFileName))
                return false;
            try
            {
                FTPFactory ftp = Storage.LocalFTP;
                try
                {
                    ftp.upload(WorkingFileName, FullPathFile);
                }
                finally
                {
                    ftp.close();
                }
                // The index is updated only after the upload succeeds. Both failures are logged
                // and return false before any field changes.
                Storage.FullSearchUpDateFile(this, FullPathFile);
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }
            // Size, time and updater come from the local copy just uploaded, and are saved through
            // Modify.
            O_size = (int)new System.IO.FileInfo(WorkingFileName).Length;
            O_updatetime = dBSource.GetServerDateTime();
            O_updaterno = dBSource.LoginUser.O_userno;
            return Modify();
        }

        /// <summary>
        /// Copies the document's stored file to WorkingFileName; refused when the login user's
        /// rights on the document (its own, else its folder's) lack the file read right.
        /// </summary>
        public bool DownLoadFile()
        {
            // The document's own rights apply when it has any rows; otherwise the folder's apply.
            // With no rights object at all, the download is not refused.
            AcceData acce = acceData != null && acceData.Count > 0 ? acceData : ParentAcceData;
            if (FullPathFile == null || (acce != null && acce.Right != null && !acce.Right.DFRead))
                return false;
            try
            {
                // The working folder is created first so the download has a target.
                // CreateDirectory does nothing when it already exists.
                System.IO.Directory.CreateDirectory(dBSource.LoginUser.WorkingPath);
                FTPFactory ftp = Storage.LocalFTP;
                try
                {
                    ftp.download(FullPathFile, WorkingFileName, false);
                }
                finally
                {
                    ftp.close();
                }
                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }
        }
    }
}

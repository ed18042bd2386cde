/*
 * The table part of Project (dbo.CDMS_Project), in the LINQ to SQL designer's form: the columns,
 * the associations and event fields that Project.cs uses, the caches the other parts read, and
 * the small members (keywords, related users, document lists, new children) their callers use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    [Table(Name="dbo.CDMS_Project")]
    public partial class Project
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        private PropertyChangingEventHandler propertyChangingHandler;
        private PropertyChangedEventHandler propertyChangedHandler;

        private int _O_projectno;
        private string _O_projectname;
        private string _O_projectdesc;
        private string _O_projectcode;
        private enProjectType _O_type;
        private enProjectStatue _O_status;
        private int _O_parentno;
        private int? _O_shortno;
        private int? _O_refID;
        private string _O_refCode;
        private int? _O_iuser1;
        private DateTime _O_credatetime;
        private DateTime? _O_updatetime;
        private string _O_projguid;
        private int _O_projectmgr;
        private string _O_version;
        private int _O_version_seq;
        private int _O_defaultstor;
        private int _O_creatorno;
        private int? _O_updaterno;
        private string _O_subprojects;
        private int? _O_WorkFlowno;
        private int? _O_DefnID;
        private int? _O_ipno;
        private int? _O_archiveno;

        private EntityRef<Storage> _Storage;
        private EntityRef<TempDefn> _TempDefn;
        private EntityRef<User> _O_updaternoUser;
        private EntityRef<WorkFlow> _WorkFlow;
        private EntityRef<User> _Creater;
        private EntityRef<User> _Manager;
        private EntityRef<User> _Archiver;
        private EntityRef<IPInfo> _IPInfo;

        [Column(Name="o_projectno", Storage="_O_projectno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_projectno { get { return _O_projectno; } set { if (_O_projectno != value) { SendPropertyChanging(); _O_projectno = value; SendPropertyChanged("O_projectno"); } } }

        [Column(Name="o_projectname", Storage="_O_projectname", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string O_projectname { get { return _O_projectname; } set { if (_O_projectname != value) { SendPropertyChanging(); _O_projectname = value; SendPropertyChanged("O_projectname"); } } }

        [Column(Name="o_projectdesc", Storage="_O_projectdesc", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_projectdesc { get { return _O_projectdesc; } set { if (_O_projectdesc != value) { SendPropertyChanging(); _O_projectdesc = value; SendPropertyChanged("O_projectdesc"); } } }

        [Column(Name="o_projectcode", Storage="_O_projectcode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_projectcode { get { return _O_projectcode; } set { if (_O_projectcode != value) { SendPropertyChanging(); _O_projectcode = value; SendPropertyChanged("O_projectcode"); } } }

        [Column(Name="o_type", Storage="_O_type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enProjectType O_type { get { return _O_type; } set { if (_O_type != value) { SendPropertyChanging(); _O_type = value; SendPropertyChanged("O_type"); } } }

        [Column(Name="o_status", Storage="_O_status", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enProjectStatue O_status { get { return _O_status; } set { if (_O_status != value) { SendPropertyChanging(); _O_status = value; SendPropertyChanged("O_status"); } } }

        [Column(Name="o_parentno", Storage="_O_parentno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_parentno { get { return _O_parentno; } set { if (_O_parentno != value) { SendPropertyChanging(); _O_parentno = value; SendPropertyChanged("O_parentno"); } } }

        [Column(Name="o_shortno", Storage="_O_shortno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_shortno { get { return _O_shortno; } set { if (_O_shortno != value) { SendPropertyChanging(); _O_shortno = value; SendPropertyChanged("O_shortno"); } } }

        [Column(Name="o_refid", Storage="_O_refID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_refID { get { return _O_refID; } set { if (_O_refID != value) { SendPropertyChanging(); _O_refID = value; SendPropertyChanged("O_refID"); } } }

        [Column(Name="o_refcode", Storage="_O_refCode", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string O_refCode { get { return _O_refCode; } set { if (_O_refCode != value) { SendPropertyChanging(); _O_refCode = value; SendPropertyChanged("O_refCode"); } } }

        [Column(Name="o_iuser1", Storage="_O_iuser1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_iuser1 { get { return _O_iuser1; } set { if (_O_iuser1 != value) { SendPropertyChanging(); _O_iuser1 = value; SendPropertyChanged("O_iuser1"); } } }

        [Column(Name="o_credatetime", Storage="_O_credatetime", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public DateTime O_credatetime { get { return _O_credatetime; } set { if (_O_credatetime != value) { SendPropertyChanging(); _O_credatetime = value; SendPropertyChanged("O_credatetime"); } } }

        [Column(Name="o_updatetime", Storage="_O_updatetime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_updatetime { get { return _O_updatetime; } set { if (_O_updatetime != value) { SendPropertyChanging(); _O_updatetime = value; SendPropertyChanged("O_updatetime"); } } }

        [Column(Name="o_projguid", Storage="_O_projguid", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_projguid { get { return _O_projguid; } set { if (_O_projguid != value) { SendPropertyChanging(); _O_projguid = value; SendPropertyChanged("O_projguid"); } } }

        [Column(Name="o_projectmgr", Storage="_O_projectmgr", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_projectmgr { get { return _O_projectmgr; } set { if (_O_projectmgr != value) { SendPropertyChanging(); _O_projectmgr = value; SendPropertyChanged("O_projectmgr"); } } }

        [Column(Name="o_version", Storage="_O_version", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string O_version { get { return _O_version; } set { if (_O_version != value) { SendPropertyChanging(); _O_version = value; SendPropertyChanged("O_version"); } } }

        [Column(Name="o_version_seq", Storage="_O_version_seq", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_version_seq { get { return _O_version_seq; } set { if (_O_version_seq != value) { SendPropertyChanging(); _O_version_seq = value; SendPropertyChanged("O_version_seq"); } } }

        [Column(Name="o_defaultstor", Storage="_O_defaultstor", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_defaultstor { get { return _O_defaultstor; } set { if (_O_defaultstor != value) { SendPropertyChanging(); _O_defaultstor = value; SendPropertyChanged("O_defaultstor"); } } }

        [Column(Name="o_creatorno", Storage="_O_creatorno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_creatorno { get { return _O_creatorno; } set { if (_O_creatorno != value) { SendPropertyChanging(); _O_creatorno = value; SendPropertyChanged("O_creatorno"); } } }

        [Column(Name="o_updaterno", Storage="_O_updaterno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_updaterno { get { return _O_updaterno; } set { if (_O_updaterno != value) { SendPropertyChanging(); _O_updaterno = value; SendPropertyChanged("O_updaterno"); } } }

        [Column(Name="o_subprojects", Storage="_O_subprojects", DbType="NVarChar(1)", UpdateCheck=UpdateCheck.Never)]
        public string O_subprojects { get { return _O_subprojects; } set { if (_O_subprojects != value) { SendPropertyChanging(); _O_subprojects = value; SendPropertyChanged("O_subprojects"); } } }

        [Column(Name="o_workflowno", Storage="_O_WorkFlowno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_WorkFlowno { get { return _O_WorkFlowno; } set { if (_O_WorkFlowno != value) { SendPropertyChanging(); _O_WorkFlowno = value; SendPropertyChanged("O_WorkFlowno"); } } }

        [Column(Name="o_defnid", Storage="_O_DefnID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_DefnID { get { return _O_DefnID; } set { if (_O_DefnID != value) { SendPropertyChanging(); _O_DefnID = value; SendPropertyChanged("O_DefnID"); } } }

        [Column(Name="o_ipno", Storage="_O_ipno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_ipno { get { return _O_ipno; } set { if (_O_ipno != value) { SendPropertyChanging(); _O_ipno = value; SendPropertyChanged("O_ipno"); } } }

        [Column(Name="o_archiveno", Storage="_O_archiveno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_archiveno { get { return _O_archiveno; } set { if (_O_archiveno != value) { SendPropertyChanging(); _O_archiveno = value; SendPropertyChanged("O_archiveno"); } } }

        [Association(Name="FK_Project_Creater", Storage="_Creater", ThisKey="O_creatorno", OtherKey="O_userno", IsForeignKey=true)]
        public User Creater
        {
            get { return Own(_Creater.Entity); }
            set { if (SetRef(ref _Creater, value, "Creater")) _O_creatorno = value != null ? value.O_userno : 0; }
        }

        /// <summary>The owner of the folder; user folders are shown to this user only.</summary>
        [Association(Name="FK_Project_Manager", Storage="_Manager", ThisKey="O_projectmgr", OtherKey="O_userno", IsForeignKey=true)]
        public User Manager
        {
            get { return Own(_Manager.Entity); }
            set { if (SetRef(ref _Manager, value, "Manager")) _O_projectmgr = value != null ? value.O_userno : 0; }
        }

        [Association(Name="FK_Project_Archiver", Storage="_Archiver", ThisKey="O_archiveno", OtherKey="O_userno", IsForeignKey=true)]
        public User Archiver { get { return Own(_Archiver.Entity); } }

        /// <summary>The link to another data source of a shortcut into it.</summary>
        [Association(Name="FK_Project_IPInfo", Storage="_IPInfo", ThisKey="O_ipno", OtherKey="O_ipno", IsForeignKey=true)]
        public IPInfo IPInfo
        {
            get { return Own(_IPInfo.Entity); }
            set { if (SetRef(ref _IPInfo, value, "IPInfo")) _O_ipno = value != null ? (int?)value.O_ipno : null; }
        }

        public Storage Storage { get { return storage; } set { storage = value; } }

        /// <summary>Runs a query under the console mutex and gives its rows this dBSource; empty when it fails.</summary>
        private List<T> Query<T>(Func<IEnumerable<T>> query) where T : Table
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                List<T> list = query().ToList();
                foreach (T t in list)
                    t.dBSource = dBSource;
                return list;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                return new List<T>();
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        private bool SetRef<T>(ref EntityRef<T> reference, T value, string name) where T : class
        {
            if (reference.Entity == value && reference.HasLoadedOrAssignedValue)
                return false;
            SendPropertyChanging();
            reference.Entity = value;
            SendPropertyChanged(name);
            return true;
        }

        // Caches of the other parts; -1 means not counted yet.
        private LocalPath mLocalPath;
        private bool ReadLocalPath;
        private Project mParentProject;
        private List<Project> mChildProjectList;
        private Hashtable mChildProjectDocCount;
        private int mChildProjectCount = -1;
        private int mDocCount = -1;
        private List<Doc> mDocList;
        private List<Doc> mMinDocList;
        private List<Doc> mpageDocList;
        private List<string> mDocKeyWordList;
        private Doc mProjectExcelDoc;
        private string mSearchSQL;
        private List<Attach> mAttachList;
        private List<Attach> mDocAttachList;
        private List<WorkFlow> mWorkFlowList;
        private List<int> mWorkFlowProjectIDList;
        private List<int> WorkFlowDocIDList;
        private List<Doc> DocVersionList;
        private List<Acce> mChildProjectAcceList;
        private List<Acce> mChildDocAcceList;
        private List<Acce> mAcceList;
        private AcceData macceData;
        private List<AcceData> macceDataList;
        private AcceData mParentAcceData;
        private AttrDataList mAttrDataList;
        private Hashtable mProjectAttrDataList = new Hashtable();
        private Hashtable mDocAttrDataList = new Hashtable();
        private Hashtable defaultCodeList = new Hashtable();
        private Hashtable defaultDescList = new Hashtable();
        private Project mShortProject;
        private List<Project> mOtherProjectList;
        private enProjectType mthisProjectType;
        private DateTime mRefreshProjectTime = DateTime.MinValue;
        private string mICON;

        // Number counters of GetProjectDocNumber: text before and after the digits, last value, width.
        private string NextDocNumber1, NextDocNumber2, NextProjectNumber1, NextProjectNumber2;
        private int NextDocNumber, NextDocNumberLength, NextProjectNumber, NextProjectNumberLength;

        /// <summary>Modify keeps the update time and updater as they are (and writes no audit).</summary>
        public bool SetUpdatetime { get; set; }
        /// <summary>Modify also refreshes the server data of the parent (the folder was moved).</summary>
        public bool ChangeParentProjectno { get; set; }
        /// <summary>The folder a shortcut target is shown under (set through ShortProject).</summary>
        public Project ShortParentProject { get; set; }

        public int ID { get { return O_projectno; } }
        /// <summary>Source code, the letter P and the folder number, e.g. A1P15.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "P" + O_projectno; } }
        public new string ToString { get { return dBSource.ToStrings(Code, Description); } }
        public string Code { get { return O_projectname != null ? O_projectname : ""; } }
        public string Description { get { return O_projectdesc != null ? O_projectdesc : ""; } }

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

        /// <summary>The access rows of this folder itself.</summary>
        public AcceData acceData
        {
            get
            {
                if (macceData == null)
                {
                    List<Acce> rows = AcceList;
                    macceData = new AcceData(dBSource, enObjectType.Project, O_projectno, 0, rows == null ? null : rows.Where(a => a.O_objno == O_projectno).ToList());
                }
                return macceData;
            }
        }

        public List<AcceData> acceDataList
        {
            get { return macceDataList ?? (macceDataList = new List<AcceData> { acceData }); }
        }

        /// <summary>
        /// The current, non-deleted documents of the folder (a search folder: those its SQL
        /// selects), and those of the folders in OtherProjectList.
        /// </summary>
        public List<Doc> DocList
        {
            get
            {
                if (mDocList == null)
                {
                    if (O_type == enProjectType.GlobSearch || O_type == enProjectType.UserSearch)
                    {
                        mDocList = CDMS.IsSelectDocSQL(SearchSQL) ? dBSource.SelectDoc(SearchSQL) : new List<Doc>();
                    }
                    else
                    {
                        mDocList = Query(() => dBSource.DContext.Doc.Where(d => d.O_dmsstatus != enDocStatus.Delete && d.O_filetype != enFileType.ProjectModifyExcel
                            && d.O_projectno == O_projectno && d.O_cuversion == true).OrderBy(d => d.O_itemname));
                    }
                    foreach (Project project in OtherProjectList)
                        mDocList.AddRange(project.DocList);
                    foreach (Doc doc in mDocList)
                    {
                        if (!dBSource.saveDocList.ContainsKey(doc.O_itemno))
                            dBSource.saveDocList.Add(doc.O_itemno, doc);
                    }
                }
                return mDocList;
            }
            set { mDocList = value; }
        }

        /// <summary>
        /// Attachment rows of the folder and of its documents (O_itemno1 the document): the file
        /// names (AttachDoc) and the search SQL (AttachSQL).
        /// </summary>
        private List<Attach> DocAttachList
        {
            get
            {
                if (mDocAttachList == null)
                    mDocAttachList = Query(() => dBSource.DContext.Attach.Where(a => a.O_itemno == O_projectno
                        && (a.O_typeno == enAttachFileType.AttachDoc || a.O_typeno == enAttachFileType.AttachSQL)));
                return mDocAttachList;
            }
            set { mDocAttachList = value; }
        }

        /// <summary>Numbers of the child folders that have workflows attached to them.</summary>
        public List<int> WorkFlowProjectIDList
        {
            get
            {
                if (mWorkFlowProjectIDList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mWorkFlowProjectIDList = (from at in dBSource.DContext.Attach
                                                  from p in dBSource.DContext.Project
                                                  where at.O_typeno == enAttachFileType.AttachWorkFlowDoc && at.O_inote == 0 && at.O_inote1 == p.O_projectno && p.O_parentno == O_projectno
                                                  select p.O_projectno).Distinct().ToList();
                    }
                    catch { mWorkFlowProjectIDList = new List<int>(); }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                }
                return mWorkFlowProjectIDList;
            }
            set { mWorkFlowProjectIDList = value; }
        }

        // Folders shown together with this one, and the one they belong to: none are kept yet.
        public List<Project> OtherProjectList
        {
            get { return mOtherProjectList ?? (mOtherProjectList = new List<Project>()); }
            set { mOtherProjectList = value; }
        }

        public Project MainProject { get { return null; } }

        /// <summary>Where the folder is shown: the source code, then the folders from the root, e.g. A1:\\Plant\\Area.</summary>
        public string GetCDMSObjectAddress()
        {
            string path = "";
            for (Project p = this; p != null && p.O_projectno > 0; p = p.ParentProject)
                path = p.ToString + (path.Length > 0 ? "\\" : "") + path;
            return dBSource.DBSourceCode + ":\\" + path;
        }

        /// <summary>Adds the folder to the loaded child list (ParentProject's setter).</summary>
        public void AddChildProject(Project project)
        {
            if (mChildProjectList != null && !mChildProjectList.Contains(project))
                mChildProjectList.Add(project);
        }

        public Project NewProject(string code, string desc)
        {
            return NewProject(code, desc, null, null);
        }

        public Project NewProject(string code, string desc, User user)
        {
            return NewProject(code, desc, user, null);
        }

        /// <summary>
        /// The child folder named code, owned by user (the login user when null): the existing one,
        /// or a new one of this folder's type and storage, written to the database. An empty code
        /// takes the next folder number of the template.
        /// </summary>
        public Project NewProject(string code, string desc, User user, TempDefn tempDefn)
        {
            if (string.IsNullOrEmpty(code))
                code = GetProjectDocNumber(tempDefn, false);
            int mgr = user != null ? user.O_userno : (dBSource.LoginUser != null ? dBSource.LoginUser.O_userno : 0);
            Project project = Query(() => dBSource.DContext.Project.Where(p => p.O_parentno == O_projectno && p.O_type == O_type
                && p.O_projectname == code && p.O_shortno == null && (O_type != enProjectType.UserCustom || p.O_projectmgr == mgr))).FirstOrDefault();
            if (project != null)
                return project;
            project = dBSource.NewProject(O_type);
            project.O_projectname = code;
            project.O_projectdesc = desc;
            project.TempDefn = tempDefn;
            return WriteChild(project, mgr) ? project : null;
        }

        public Project NewProject(Project project)
        {
            return NewProject(project, null);
        }

        /// <summary>A shortcut (SHORTCUT folder) to project inside this folder; an existing one is reused.</summary>
        public Project NewProject(Project project, User user)
        {
            if (project == null)
                return null;
            Project link = Query(() => dBSource.DContext.Project.Where(p => p.O_parentno == O_projectno && p.O_shortno == project.O_projectno
                && p.O_type != enProjectType.Delete)).FirstOrDefault();
            if (link != null)
                return link;
            link = dBSource.NewProject(enProjectType.SHORTCUT);
            link.O_projectname = project.Code;
            link.O_projectdesc = project.Description;
            link.ShortProject = project;
            return WriteChild(link, user != null ? user.O_userno : (dBSource.LoginUser != null ? dBSource.LoginUser.O_userno : 0)) ? link : null;
        }

        private bool WriteChild(Project project, int mgr)
        {
            project.storage = storage;
            project.Creater = dBSource.LoginUser;
            project.O_projectmgr = mgr;
            project.O_credatetime = dBSource.GetServerDateTime();
            project.O_projguid = Guid.NewGuid().ToString();
            project.ParentProject = O_projectno > 0 ? this : null;
            project.StatusNew = true;
            return project.Write();
        }

        public Doc NewDoc(string fileName, string code, string desc)
        {
            return NewDoc(fileName, code, desc, null);
        }

        /// <summary>
        /// The document of this folder with that code: the existing current one (not a shortcut),
        /// or a new one written to the database. A blank code takes the next document number of the template.
        /// </summary>
        public Doc NewDoc(string fileName, string code, string desc, TempDefn tempDefn)
        {
            if (string.IsNullOrWhiteSpace(code))
                code = GetProjectDocNumber(tempDefn, true);
            Doc doc = Query(() => dBSource.DContext.Doc.Where(d => d.O_projectno == O_projectno && d.O_itemname == code
                && d.O_cuversion == true && d.O_shortDocID == null && d.O_dmsstatus != enDocStatus.Delete)).FirstOrDefault();
            if (doc != null)
                return doc;
            doc = new Doc();
            doc.dBSource = dBSource;
            doc.O_itemname = code;
            doc.O_itemdesc = desc;
            doc.O_filename = fileName;
            doc.TempDefn = tempDefn;
            return WriteDoc(doc, null) ? doc : null;
        }

        public Doc NewDoc(Doc doc)
        {
            return NewDoc(doc, null);
        }

        /// <summary>A shortcut document (O_shortDocID) to doc inside this folder, created by user.</summary>
        public Doc NewDoc(Doc doc, User user)
        {
            if (doc == null)
                return null;
            Doc link = new Doc();
            link.dBSource = dBSource;
            link.O_itemname = doc.O_itemname;
            link.O_itemdesc = doc.O_itemdesc;
            link.O_filename = doc.O_filename;
            link.O_version = doc.O_version;
            link.O_shortDocID = doc.O_itemno;
            link.TempDefn = doc.TempDefn;
            return WriteDoc(link, user) ? link : null;
        }

        private bool WriteDoc(Doc doc, User user)
        {
            doc.Project = this;
            doc.Storage = Storage;
            doc.Creater = user ?? dBSource.LoginUser;
            doc.O_cuversion = true;
            doc.O_dmsstatus = enDocStatus.Init;
            doc.O_credatetime = dBSource.GetServerDateTime();
            doc.O_docguid = Guid.NewGuid().ToString();
            doc.StatusNew = true;
            if (!doc.Write() || (doc.AttrDataList != null && !doc.AttrDataList.SaveData()))
                return false;
            if (mDocList != null)
                mDocList.Add(doc);
            mMinDocList = null;
            mDocCount = -1;
            return true;
        }
    }
}

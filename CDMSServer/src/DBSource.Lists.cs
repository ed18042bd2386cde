/*
 * DBSource: look-ups, cached lists, searches and the factories that make entities bound to this
 * source. Lists load once through DContext under the mutex; UpDate drops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELNOVO.CDMS.Common;

namespace MELNOVO.CDMS.Server
{
    public partial class DBSource
    {
        #region Loading
        /// <summary>
        /// Runs the query under the mutex and binds every row to this source.
        /// </summary>
        internal List<T> Bind<T>(IEnumerable<T> rows) where T : Table
        {
            // Every load in this file goes through Bind, so this mutex serialises all of this
            // source's queries made here. The finally block releases it on both the normal and the
            // failing path, so a thrown query cannot leave it held.
            muxConsole.WaitOne();
            try
            {
                // ToList makes a deferred query run at this point, inside the mutex, rather than
                // later when the caller enumerates it.
                List<T> list = rows.ToList();
                // Each returned row gets this source as its dBSource, the same link the factories
                // below set by hand on new objects.
                foreach (T row in list) row.dBSource = this;
                return list;
            }
            catch (Exception ex)
            {
                // A failing query is logged, with the full exception text in debug mode and only
                // the message otherwise. The caller gets an empty list, so Bind never returns null
                // and callers cannot tell a failure from no rows.
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:Bind<" + typeof(T).Name + ">", IsDebug ? ex.ToString() : ex.Message);
                return new List<T>();
            }
            finally
            {
                muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gives the first bound row, or null when nothing matches or the query failed inside Bind.
        /// </summary>
        private T BindOne<T>(IEnumerable<T> rows) where T : Table
        {
            return Bind(rows).FirstOrDefault();
        }

        /// <summary>
        /// Loads the rows whose key is in the first column of the given SQL, which runs as written.
        /// </summary>
        private List<int> SelectID(string sql, string keyColumn)
        {
            // The caller's SQL becomes a derived table. For example, sql "select * from
            // CDMS_Project where o_type=1" with keyColumn "o_projectno" runs "select o_projectno
            // from (select * from CDMS_Project where o_type=1) as cdms_select". Each returned
            // value must parse as an int, or int.Parse throws.
            List<int> idList = new List<int>();
            foreach (string id in DBExecuteSQL("select " + keyColumn + " from (" + sql + ") as cdms_select"))
                idList.Add(int.Parse(id));
            return idList;
        }

        /// <summary>
        /// Wraps the SQL the same way as SelectID and parses the first returned value as the count.
        /// No rows in the result makes the [0] index throw.
        /// </summary>
        private int SelectCount(string sql)
        {
            return int.Parse(DBExecuteSQL("select count(*) from (" + sql + ") as cdms_select")[0]);
        }

        /// <summary>
        /// Goes through the property setters; a null list reloads on its next read.
        /// </summary>
        private void ClearRootLists()
        {
            RootLocalProjectList = RootGCustProjectList = RootGSchProjectList = RootUCustProjectList = RootUSchProjectList = null;
        }

        /// <summary>
        /// Drops every cached list and the virtual root folder. Each lazy getter below then queries
        /// again on its next read, so later reads see fresh database rows.
        /// </summary>
        private void ClearLists()
        {
            ClearRootLists();
            mAllUserList = null; mAllGroupList = null; mAllTempDefnList = null; mAllDefWorkFlowList = null;
            mAllDefExcuteSQLList = null; mAllADOConList = null; mAllStorageList = null; mAllApplList = null;
            mVirtualProject = null;
        }
        #endregion

        #region Look-ups
        /// <summary>
        /// The look-ups below query the database on each call and do not use the cached lists. A
        /// missing key gives null.
        /// </summary>
        public User GetUserByID(int userNo) { return BindOne(DContext.User.Where(u => u.O_userno == userNo)); }
        public User GetUserByCode(string code) { return BindOne(DContext.User.Where(u => u.O_username == code)); }
        public Group GetGroupByID(int groupNo) { return BindOne(DContext.Group.Where(g => g.O_groupno == groupNo)); }
        /// <summary>
        /// Temporary groups are skipped, so only stored groups match a name. NewGroup(name, ...)
        /// relies on this when it decides whether a group exists.
        /// </summary>
        public Group GetGroupByName(string name) { return BindOne(DContext.Group.Where(g => g.O_groupname == name && g.O_grouptype != enGroupType.TempGroup)); }
        public Project GetProjectByID(int projectNo) { return BindOne(DContext.Project.Where(p => p.O_projectno == projectNo)); }
        public Doc GetDocByID(int itemNo) { return BindOne(DContext.Doc.Where(d => d.O_itemno == itemNo)); }
        public Doc GetDocByID(int projectNo, int itemNo) { return BindOne(DContext.Doc.Where(d => d.O_projectno == projectNo && d.O_itemno == itemNo)); }
        public Message GetMessageByID(int id) { return BindOne(DContext.Message.Where(m => m.ID == id)); }
        public WorkFlow GetWorkFlowByID(int id) { return BindOne(DContext.WorkFlow.Where(w => w.O_WorkFlowno == id)); }
        public Storage GetStorageByID(int storNo) { return BindOne(DContext.Storage.Where(s => s.O_storno == storNo)); }
        /// <summary>
        /// Unlike the look-ups above, this one searches the cached workflow list, so it does not
        /// see rows added since the cache was loaded.
        /// </summary>
        public DefWorkFlow GetDefWorkFlowByCode(string code) { return AllDefWorkFlowList.FirstOrDefault(d => d.O_Code == code); }
        public List<TempDefn> GetTempDefnByCode(string code) { return Bind(DContext.TempDefn.Where(t => t.Code == code)); }
        /// <summary>
        /// Only the argument is upper-cased, so this matches KeyWord values that are stored in
        /// upper case.
        /// </summary>
        public List<TempDefn> GetTempDefnByKeyWord(string keyWord) { return Bind(DContext.TempDefn.Where(t => t.KeyWord == keyWord.ToUpper())); }
        /// <summary>
        /// With no logged-in user the user filter is dropped, and the paths of every user on that
        /// computer are returned.
        /// </summary>
        public List<LocalPath> GetLocalPathList(string computerName) { return Bind(DContext.LocalPath.Where(l => l.ComputerName == computerName && (LoginUser == null || l.UserID == LoginUser.O_userno))); }
        public IEnumerable<Project> GetDeleteProjectList() { return Bind(DContext.Project.Where(p => p.O_type == enProjectType.Delete)); }
        public IEnumerable<Doc> GetDeleteDocList() { return Bind(DContext.Doc.Where(d => d.O_dmsstatus == enDocStatus.Delete)); }
        public IEnumerable<WorkFlow> GetDeleteWorkflowList() { return Bind(DContext.WorkFlow.Where(w => w.O_WorkFlowStatus == enWorkFlowStatus.Delete)); }

        /// <summary>
        /// A Hashtable indexer gives null for a missing key, and the as cast then returns null
        /// rather than throwing.
        /// </summary>
        public ADOCon GetADOConByID(int id) { return AllADOConList[id] as ADOCon; }
        /// <summary>
        /// A linear scan of the cached connections, returning the first whose Code matches, or
        /// null.
        /// </summary>
        public ADOCon GetADOConByName(string code) { return AllADOConList.Values.Cast<ADOCon>().FirstOrDefault(a => a.Code == code); }

        /// <summary>
        /// The first folder, not deleted, named by the code; the given folder's own tree is
        /// searched first.
        /// </summary>
        public Project GetMinProject(Project project, string code)
        {
            // All candidates are loaded first; the loop below only chooses among them in memory.
            List<Project> found = Bind(DContext.Project.Where(p => p.O_projectname == code && p.O_type != enProjectType.Delete));
            // Only direct children are checked: first those of the given folder, then those of
            // each ancestor. For example, with matches under parents 7 and 12 and a chain 9 → 7 →
            // root, p=9 finds none and p=7 returns the match under 7.
            for (Project p = project; p != null; p = p.ParentProject)
            {
                Project child = found.FirstOrDefault(f => f.O_parentno == p.O_projectno);
                if (child != null) return child;
            }
            // When no folder in the chain has a matching child, the first match anywhere is used.
            // This is null when nothing has that name.
            return found.FirstOrDefault();
        }

        /// <summary>
        /// The group holding a role: the group made for the first template group that lists the
        /// role, searching from the folder up through its parents.
        /// </summary>
        public Group GetGroupByKeyWord(string keyWord, Project project)
        {
            // Walks from the folder up to the root. A folder with no template or no template
            // groups is skipped, not treated as the end of the search.
            for (Project p = project; p != null; p = p.ParentProject)
            {
                if (p.TempDefn == null || p.TempDefn.ProjectGroupList == null) continue;
                // The first template group that contains the role wins. Its code is evaluated
                // against the folder where it was found, and the first result of that expression
                // is looked up as a stored group name.
                foreach (TempProjectGroup gp in p.TempDefn.ProjectGroupList)
                    if (gp.Contains(keyWord))
                        return GetGroupByName(p.ExcuteDefnExpression(gp.Code)[0]);
            }
            return null;
        }

        /// <summary>
        /// A null document gives null. Otherwise the search starts at the document's folder.
        /// </summary>
        public Group GetGroupByKeyWord(string keyWord, Doc doc)
        {
            return doc == null ? null : GetGroupByKeyWord(keyWord, doc.Project);
        }

        /// <summary>
        /// Only a folder already held in saveProjectList is refreshed; any other number is ignored.
        /// OverwriteCurrentValues replaces its in-memory values with the database values,
        /// discarding unsaved changes.
        /// </summary>
        public void RefreshProject(int projectNo)
        {
            Project project;
            if (saveProjectList.TryGetValue(projectNo, out project))
                DContextRefresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, project);
        }

        /// <summary>
        /// Every user as XML: &lt;Data&gt;&lt;AllUserData id="userno" text="display text"/&gt;...&lt;/Data&gt;.
        /// </summary>
        public string GetUserListXml()
        {
            // Built from the cached user list, so users added after it loaded are missing until
            // the lists are cleared.
            StringBuilder xml = new StringBuilder("<Data>");
            // Users flagged deleted are left out. Escape turns quotes, ampersands and angle
            // brackets into entities, so the display text cannot break the attribute.
            foreach (User u in AllUserList)
                if (u.O_flags != enUserFlage.deleted)
                    xml.AppendFormat("<AllUserData id=\"{0}\" text=\"{1}\"/>", u.O_userno, System.Security.SecurityElement.Escape(u.ToString));
            return xml.Append("</Data>").ToString();
        }

        /// <summary>
        /// Site options read by the workflow forms; none are configured, so every value is empty.
        /// </summary>
        public string GetCDMSUserConfig(string key)
        {
            return "";
        }
        #endregion

        #region Searches
        /// <summary>
        /// Same as SelectProject(sql, false).
        /// </summary>
        public List<Project> SelectProject(string sql)
        {
            return SelectProject(sql, false);
        }

        /// <summary>
        /// The folders the SQL selects; the flag is passed as false by every caller.
        /// </summary>
        public List<Project> SelectProject(string sql, bool flag)
        {
            // Two steps: the caller's SQL picks the numbers, then the folders are loaded through
            // the data context and bound. A number with no folder row is simply absent from the
            // result.
            List<int> idList = SelectID(sql, "o_projectno");
            // The result follows the context's order, not the order the numbers came in.
            return Bind(DContext.Project.Where(p => idList.Contains(p.O_projectno)));
        }

        /// <summary>
        /// Same two-step pattern as folders, keyed on o_itemno.
        /// </summary>
        public List<Doc> SelectDoc(string sql)
        {
            List<int> idList = SelectID(sql, "o_itemno");
            return Bind(DContext.Doc.Where(d => idList.Contains(d.O_itemno)));
        }

        public List<Message> SelectMessage(string sql)
        {
            // Same pattern keyed on the id column, so the caller's SQL must expose a column named
            // id.
            List<int> idList = SelectID(sql, "id");
            return Bind(DContext.Message.Where(m => idList.Contains(m.ID)));
        }

        /// <summary>
        /// Both counts run the same wrapped count(*). The name only tells the caller which kind of
        /// SQL is expected.
        /// </summary>
        public int SelectProjectCount(string sql) { return SelectCount(sql); }
        public int SelectDocCount(string sql) { return SelectCount(sql); }

        public int MaxProjectID
        {
            get
            {
                // Queried fresh on each read, not cached.
                string[] max = DBExecuteSQL("select max(o_projectno) from CDMS_Project");
                // Gives 0 when the query returns no value or a null one, as max does on an empty
                // table.
                return max.Length > 0 && max[0] != null ? int.Parse(max[0]) : 0;
            }
        }
        #endregion

        #region Cached lists
        /// <summary>
        /// Lazy caches, filled on first read and dropped by ClearLists. Marked NonSerialized, so if
        /// this source is serialized they start null in the copy and load again on first use.
        /// </summary>
        [NonSerialized] private List<User> mAllUserList;
        [NonSerialized] private List<Group> mAllGroupList;
        [NonSerialized] private List<TempDefn> mAllTempDefnList;
        [NonSerialized] private List<DefWorkFlow> mAllDefWorkFlowList;
        [NonSerialized] private List<DefExcuteSQL> mAllDefExcuteSQLList;
        /// <summary>
        /// A Hashtable keyed by connection number, unlike the other caches, which are lists.
        /// </summary>
        [NonSerialized] private Hashtable mAllADOConList;
        [NonSerialized] private List<Storage> mAllStorageList;
        [NonSerialized] private List<Appl> mAllApplList;
        [NonSerialized] private Project mVirtualProject;

        /// <summary>
        /// The ?? loads the list only while the field is null. If Bind failed, the empty list it
        /// returned is cached and stays until the lists are cleared.
        /// </summary>
        public List<User> AllUserList { get { return mAllUserList ?? (mAllUserList = Bind(DContext.User.OrderBy(u => u.O_username))); } }
        /// <summary>
        /// Temporary groups never enter the cache, matching GetGroupByName.
        /// </summary>
        public List<Group> AllGroupList { get { return mAllGroupList ?? (mAllGroupList = Bind(DContext.Group.Where(g => g.O_grouptype != enGroupType.TempGroup).OrderBy(g => g.O_groupname))); } }
        /// <summary>Top-level templates.</summary>
        public List<TempDefn> AllTempDefnList { get { return mAllTempDefnList ?? (mAllTempDefnList = Bind(DContext.TempDefn.Where(t => t.ParentDefnID == 0))); } }
        /// <summary>
        /// GetDefWorkFlowByCode searches this list.
        /// </summary>
        public List<DefWorkFlow> AllDefWorkFlowList { get { return mAllDefWorkFlowList ?? (mAllDefWorkFlowList = Bind(DContext.DefWorkFlow.OrderBy(d => d.O_Code))); } }
        public List<DefExcuteSQL> AllDefExcuteSQLList { get { return mAllDefExcuteSQLList ?? (mAllDefExcuteSQLList = Bind(DContext.DefExcuteSQL)); } }
        public List<Storage> AllStorageList { get { return mAllStorageList ?? (mAllStorageList = Bind(DContext.Storage)); } }
        public List<Appl> AllApplList { get { return mAllApplList ?? (mAllApplList = Bind(DContext.Appl)); } }

        /// <summary>External connections keyed by their number.</summary>
        public Hashtable AllADOConList
        {
            get
            {
                // Built once. A failed load leaves an empty table that stays cached until
                // ClearLists.
                if (mAllADOConList == null)
                {
                    mAllADOConList = new Hashtable();
                    // Keyed by O_No. A repeated number keeps the last connection read.
                    foreach (ADOCon a in Bind(DContext.ADOCon)) mAllADOConList[a.O_No] = a;
                }
                return mAllADOConList;
            }
        }

        /// <summary>The unsaved root folder of this source.</summary>
        public Project VirtualProject { get { return mVirtualProject ?? (mVirtualProject = NewProject()); } }

        /// <summary>
        /// Per-type root folder caches behind the properties below.
        /// </summary>
        [NonSerialized] private List<Project> mRootLocalProjectList, mRootGCustProjectList, mRootGSchProjectList, mRootUCustProjectList, mRootUSchProjectList;

        /// <summary>
        /// Loads root folders of one type, sorted by name. With ownOnly set, only folders managed
        /// by the logged-in user are loaded.
        /// </summary>
        private List<Project> RootProjects(enProjectType type, bool ownOnly)
        {
            // With no logged-in user the number is 0, so owned-only lists match only folders whose
            // manager is 0.
            int userNo = LoginUser != null ? LoginUser.O_userno : 0;
            // A root folder is one whose O_parentno is 0; NewProject(type) sets the same value on
            // the folders it makes.
            return Bind(DContext.Project.Where(p => p.O_parentno == 0 && p.O_type == type && (!ownOnly || p.O_projectmgr == userNo)).OrderBy(p => p.O_projectname));
        }

        /// <summary>Root folders by type; setting null makes the next read load again.</summary>
        public List<Project> RootLocalProjectList { get { return mRootLocalProjectList ?? (mRootLocalProjectList = RootProjects(enProjectType.Local, false)); } set { mRootLocalProjectList = value; } }
        /// <summary>
        /// Global lists load every root of their type.
        /// </summary>
        public List<Project> RootGCustProjectList { get { return mRootGCustProjectList ?? (mRootGCustProjectList = RootProjects(enProjectType.GlobCustom, false)); } set { mRootGCustProjectList = value; } }
        public List<Project> RootGSchProjectList { get { return mRootGSchProjectList ?? (mRootGSchProjectList = RootProjects(enProjectType.GlobSearch, false)); } set { mRootGSchProjectList = value; } }
        /// <summary>
        /// User custom and search lists load only the caller's own roots, and stay cached even if
        /// the login changes.
        /// </summary>
        public List<Project> RootUCustProjectList { get { return mRootUCustProjectList ?? (mRootUCustProjectList = RootProjects(enProjectType.UserCustom, true)); } set { mRootUCustProjectList = value; } }
        public List<Project> RootUSchProjectList { get { return mRootUSchProjectList ?? (mRootUSchProjectList = RootProjects(enProjectType.UserSearch, true)); } set { mRootUSchProjectList = value; } }

        /// <summary>Root folder numbers whose access rows are reloaded.</summary>
        public List<int> RootProjectIDSList { get; } = new List<int>();

        /// <summary>Objects loaded or made through this source in this session.</summary>
        [NonSerialized] private Dictionary<int, Project> mSaveProjectList;
        [NonSerialized] private Dictionary<int, Doc> mSaveDocList;
        /// <summary>
        /// Created empty on first read. RefreshProject only finds folders that were put here.
        /// </summary>
        public Dictionary<int, Project> saveProjectList { get { return mSaveProjectList ?? (mSaveProjectList = new Dictionary<int, Project>()); } }
        public Dictionary<int, Doc> saveDocList { get { return mSaveDocList ?? (mSaveDocList = new Dictionary<int, Doc>()); } }
        public List<Project> NewProjectList { get; } = new List<Project>();
        public List<Project> DeletedProjectList { get; } = new List<Project>();
        public List<string> DocNumberList { get; } = new List<string>();
        public List<Doc> LocalPathDocList { get; set; }
        /// <summary>Default version expression of new documents.</summary>
        public string DocDefaultVersion { get; set; } = "";

        /// <summary>
        /// Gives access rows their users and groups from the cached lists in one pass; a member
        /// not found there is left for the row to load itself.
        /// </summary>
        public void SetAcceUserGroup(IEnumerable<Acce> acceList)
        {
            // A null list is ignored.
            if (acceList == null) return;
            // ToDictionary throws if two cached users share a number, and likewise for groups
            // below.
            Dictionary<int, User> users = AllUserList.ToDictionary(u => u.O_userno);
            Dictionary<int, Group> groups = AllGroupList.ToDictionary(g => g.O_groupno);
            User user;
            Group group;
            // Each row is bound to this source even when its member is not found in the caches.
            foreach (Acce acce in acceList)
            {
                acce.dBSource = this;
                // The member type decides which map is searched. A member number missing from its
                // map leaves user or group unset.
                if (acce.O_memtype == enUserGroupMeberType.User && users.TryGetValue(acce.O_memberno, out user)) acce.user = user;
                if (acce.O_memtype == enUserGroupMeberType.UserGroup && groups.TryGetValue(acce.O_memberno, out group)) acce.group = group;
            }
        }
        #endregion

        #region Factories
        /// <summary>
        /// Not written to the database. StatusNew marks it as not yet stored.
        /// </summary>
        public Project NewProject()
        {
            Project project = new Project();
            project.dBSource = this;
            project.StatusNew = true;
            return project;
        }

        /// <summary>An unsaved root folder of the given type.</summary>
        public Project NewProject(enProjectType projectType)
        {
            // Setting O_parentno to 0 makes the folder a root under the same rule RootProjects
            // uses.
            Project project = NewProject();
            project.O_type = projectType;
            project.O_parentno = 0;
            project.StatusNew = true;
            return project;
        }

        /// <summary>
        /// A user with this name: the existing one, or a new one written to the database.
        /// </summary>
        public User NewUser(enUserFlage flags, enUserType userType, string domain, string name, string description, string password, string email, Group group)
        {
            // Looked up by name first. An existing user is returned as stored, and the other
            // arguments are ignored for it.
            User user = GetUserByCode(name);
            if (user == null)
            {
                user = new User();
                user.dBSource = this;
                user.O_flags = flags;
                user.O_usertype = userType;
                user.O_domain = domain;
                user.O_username = name;
                user.O_userdesc = description;
                user.O_password = password;
                user.O_email = email;
                user.StatusNew = true;
                // A failed write returns null, and the group is not changed.
                if (!user.Write()) return null;
            }
            // Both a found user and a new one are added to the group when one is given.
            if (group != null) group.AddUser(user);
            return user;
        }

        /// <summary>A temporary group, kept in memory only.</summary>
        public Group NewGroup()
        {
            // Type TempGroup, which the stored group look-ups and AllGroupList skip.
            Group group = new Group(enGroupType.TempGroup);
            group.dBSource = this;
            group.StatusNew = true;
            return group;
        }

        /// <summary>
        /// The user is added at once to the new temporary group.
        /// </summary>
        public Group NewGroup(User user)
        {
            Group group = NewGroup();
            group.AddUser(user);
            return group;
        }

        public Group NewGroup(List<User> userList)
        {
            Group group = NewGroup();
            // A null list gives an empty temporary group.
            if (userList != null) foreach (User user in userList) group.AddUser(user);
            return group;
        }

        /// <summary>
        /// A group with this name: the existing one, or a new one written to the database.
        /// </summary>
        public Group NewGroup(string name, string description, enGroupType groupType, string secProvider)
        {
            // Returns the stored group if one has this name, ignoring the description, type and
            // provider given; temporary groups do not count.
            Group group = GetGroupByName(name);
            if (group != null) return group;
            group = new Group(groupType);
            group.dBSource = this;
            group.O_groupname = name;
            group.O_groupdesc = description;
            group.O_secprovider = secProvider;
            group.StatusNew = true;
            // Null when the write fails.
            return group.Write() ? group : null;
        }

        /// <summary>
        /// Writes a message from the logged-in user with its receivers, copies and attachments.
        /// </summary>
        public Message NewMessage(List<User> receivers, List<User> ccUsers, string title, string content, List<Project> projects, List<Doc> docs)
        {
            return SendMessage(LoginUser, receivers, ccUsers, title, content, projects, docs, null, null, null);
        }

        /// <summary>
        /// Sends a message from the given user; the note, workflow and tasks are recorded on it.
        /// </summary>
        public Message SendMessage(User sender, List<User> receivers, List<User> ccUsers, string title, string content, List<Project> projects, List<Doc> docs, string note, WorkFlow workFlow, List<Task> taskList)
        {
            // The message row is written before any receivers, copies, folders or documents are
            // added. If the write fails, null is returned and none of them are added.
            Message message = new Message();
            message.dBSource = this;
            // A null sender is stored as user number 0.
            message.SenderID = sender != null ? sender.O_userno : 0;
            message.SendDate = GetServerDateTime();
            message.Title = title;
            message.Messages = content;
            message.Note = note;
            if (workFlow != null) message.WorkFlowID = workFlow.O_WorkFlowno;
            // Only the first task's number is kept on the message; any others in the list are not
            // recorded.
            if (taskList != null && taskList.Count > 0) message.TaskID = taskList[0].O_No;
            message.StatusNew = true;
            if (!message.Write()) return null;
            // Receivers are added before copies, then folders, then documents, each only when its
            // list is not null.
            if (receivers != null) foreach (User u in receivers) message.AddUser(u, enMsgUserType.Receiver);
            if (ccUsers != null) foreach (User u in ccUsers) message.AddUser(u, enMsgUserType.CC);
            if (projects != null) foreach (Project p in projects) message.AddProject(p);
            if (docs != null) foreach (Doc d in docs) message.AddDoc(d);
            return message;
        }

        /// <summary>
        /// The author is the logged-in user, or 0 when none. The time comes from GetServerDateTime.
        /// </summary>
        public Attach NewAttach(int itemNo, int itemNo1, enAttachFileType typeNo, string content, string note, int inote, int inote1)
        {
            Attach attach = new Attach();
            attach.dBSource = this;
            attach.O_itemno = itemNo;
            attach.O_itemno1 = itemNo1;
            attach.O_typeno = typeNo;
            attach.O_content = content;
            attach.O_note = note;
            attach.O_inote = inote;
            attach.O_inote1 = inote1;
            // Same rule as the message sender: no login gives 0.
            attach.O_userno = LoginUser != null ? LoginUser.O_userno : 0;
            attach.O_createtime = GetServerDateTime();
            attach.StatusNew = true;
            return attach.Write() ? attach : null;
        }

        /// <summary>
        /// The address record of another data source: the existing one or a new written one.
        /// </summary>
        public IPInfo NewIPInfo(DBSource refSource)
        {
            // Copied to a local before the query is built.
            string code = refSource.DBSourceCode;
            // One record per source code. If one exists, its stored address and server are kept,
            // not updated from refSource.
            IPInfo info = BindOne(DContext.IPInfo.Where(i => i.O_source == code));
            if (info == null)
            {
                info = new IPInfo();
                info.dBSource = this;
                info.O_source = code;
                info.O_ipaddr = refSource.DBAppServerIP;
                info.O_server = refSource.DBAppServerName;
                info.O_admin = "";
                info.StatusNew = true;
                // A failed write returns null without setting RefDBSource.
                if (!info.Write()) return null;
            }
            // Set on both the found record and the new one.
            info.RefDBSource = refSource;
            return info;
        }

        /// <summary>
        /// Fields are stored as given. A failed write returns null.
        /// </summary>
        public DefPlugin NewDefPlugin(string code, string description, bool startRun, string dll, string http, string note)
        {
            DefPlugin plugin = new DefPlugin();
            plugin.dBSource = this;
            plugin.O_Code = code;
            plugin.O_Description = description;
            plugin.O_StartRun = startRun;
            plugin.O_DLL = dll;
            plugin.O_Http = http;
            plugin.O_Note = note;
            plugin.StatusNew = true;
            return plugin.Write() ? plugin : null;
        }

        /// <summary>
        /// A task for one assignee, written to the database. CDMS_Task has no columns for the
        /// folders, documents, related and copied users, so those are not kept.
        /// </summary>
        public Task NewTask(Task parentTask, enTaskLevel level, enTaskStatus status, string taskType, string topics, string content, User user, User director,
            DateTime planStart, DateTime planFinish, int planTime, string note, WorkState workState, List<Project> projects, List<Doc> docs, List<User> relateUsers, List<User> ccUsers)
        {
            // One task row for one assignee, written at once.
            Task task = new Task();
            task.dBSource = this;
            // A missing parent, director or work state is stored as null. A missing assignee is
            // stored as 0, not null.
            task.O_ParentNo = parentTask != null ? parentTask.O_No : (int?)null;
            task.O_Level = level;
            task.O_Status = status;
            task.O_TaskType = taskType;
            task.O_Topics = topics;
            task.O_Content = content;
            task.O_UserID = user != null ? user.O_userno : 0;
            task.O_DirectorID = director != null ? director.O_userno : (int?)null;
            task.O_PlanStartDate = planStart;
            task.O_PlanFinishDate = planFinish;
            task.O_PlanTime = planTime;
            task.O_WorkStateNo = workState != null ? workState.O_stateno : (int?)null;
            task.O_Note = note;
            task.StatusNew = true;
            return task.Write() ? task : null;
        }

        /// <summary>
        /// Every plan, user and date field is kept as given text, unparsed. A failed write returns
        /// null.
        /// </summary>
        public TaskTemp NewTaskTemp(string code, string description, enTaskLevel level, string taskType, string topics, string content, string user, string director,
            string relateUser, string ccUser, string planStartDate, string planFinishDate, string planTime, string note)
        {
            TaskTemp taskTemp = new TaskTemp();
            taskTemp.dBSource = this;
            taskTemp.O_Code = code;
            taskTemp.O_Description = description;
            taskTemp.O_Level = level;
            taskTemp.O_TaskType = taskType;
            taskTemp.O_Topics = topics;
            taskTemp.O_Content = content;
            taskTemp.O_User = user;
            taskTemp.O_Director = director;
            taskTemp.O_RelateUser = relateUser;
            taskTemp.O_CCUser = ccUser;
            taskTemp.O_PlanStartDate = planStartDate;
            taskTemp.O_PlanFinishDate = planFinishDate;
            taskTemp.O_PlanTime = planTime;
            taskTemp.O_Note = note;
            taskTemp.StatusNew = true;
            return taskTemp.Write() ? taskTemp : null;
        }
        #endregion
    }
}

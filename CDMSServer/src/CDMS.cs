/*
 * Defines a LINQ to SQL entity for task templates in dbo.CDMS_TaskTemp, plus a small serializable
 * group record with a role list. TaskTemp keeps template expressions as strings. Its property
 * setters cut each value to its column size and raise change events that also flag the entity as
 * modified. Write, Delete and Modify persist the entity through dBSource while the shared
 * muxConsole mutex is held, and they add an audit entry after each successful submit. All
 * CreateTask overloads lead to one four-argument method, which resolves the assignee group,
 * evaluates the template's expressions against a workflow state, document or project, and creates
 * one task per assignee.
 */
namespace MELNOVO.CDMS.Server
{
    using Lucene.Net.Analysis;
    using Lucene.Net.Analysis.Cn;
    using Lucene.Net.Documents;
    using Lucene.Net.Index;
    using Lucene.Net.QueryParsers;
    using Lucene.Net.Search;
    using Lucene.Net.Store;
    using log4net;
    using log4net.Config;
    using log4net.Repository;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Management;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.Data;
    using System.Data.Linq;

    /// <summary>
    /// Plain group record holding a code, description, mask and role list. It is serializable and
    /// derives from Table, and its only logic is the role lookup in Contains.
    /// </summary>
    [Serializable]
    public class TempProjectGroup : Table
    {
        private string mCode;          //组代码
        private string mDescription;   //组名称
        private int mMask;            //保护
        /// <summary>
        /// May be null; Contains treats a null list as matching nothing.
        /// </summary>
        private List<string> mRoleList; //角色

        public TempProjectGroup()
        {
        }

        //组代码
        public string Code
        {
            get { return mCode; }
            set { mCode = value; }
        }

        //组名称
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        //保护
        public int Mask
        {
            get { return mMask; }
            set { mMask = value; }
        }

        //角色
        public List<string> RoleList
        {
            get { return mRoleList; }
            set { mRoleList = value; }
        }

        /// <summary>
        /// Matches without regard to letter case by upper-casing both sides. An entry "ALL" in any
        /// case matches every non-null keyword. Example with RoleList {"all", "Dev"}: Contains("x")
        /// returns true at the first entry. With {"Dev"}, Contains("DEV") is true and
        /// Contains("QA") is false.
        /// </summary>
        public bool Contains(string keyWord)
        {
            // A null keyword returns false even when the list holds ALL, because this check runs
            // before any entry is examined.
            if (keyWord == null || RoleList == null) return false;

            keyWord = keyWord.ToUpper();
            foreach (string keyvalue in RoleList)
            {
                // Entries must be non-null, since each one is upper-cased before the comparison.
                string item = keyvalue.ToUpper();
                if (item == "ALL")
                {
                    return true;
                }
                if (item == keyWord)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Task template entity. Its text columns hold expressions and user keywords, not final values,
    /// and CreateTask evaluates them for a concrete document, project or workflow state.
    /// Serialization is custom through ISerializable.
    /// </summary>
    [Serializable, Table(Name="dbo.CDMS_TaskTemp")]
    public class TaskTemp : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// Identity key, filled in by the database after insert; it is 0 before then.
        /// </summary>
        private int _O_No;
        private string _O_Code;
        private string _O_Description;
        private string _O_User;
        private string _O_Director;
        private enTaskLevel _O_Level;
        private string _O_TaskType;
        private string _O_Topics;
        private string _O_Content;
        /// <summary>
        /// The plan start, plan finish and plan time fields hold expression text, and only the
        /// evaluated result is parsed into numbers or dates.
        /// </summary>
        private string _O_PlanStartDate;
        private string _O_PlanFinishDate;
        private string _O_PlanTime;
        /// <summary>
        /// Keywords naming the related and copied user groups, resolved in CreateTask.
        /// </summary>
        private string _O_RelateUser;
        private string _O_CCUser;
        private string _O_Note;

        /// <summary>
        /// Writes every column under its property name. The level is stored as an int, so the enum
        /// travels as its number. The names must stay in step with the deserialization constructor
        /// below, which reads them back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("O_No", this.O_No);
            info.AddValue("O_Code", this.O_Code);
            info.AddValue("O_Description", this.O_Description);
            info.AddValue("O_User", this.O_User);
            info.AddValue("O_Director", this.O_Director);
            info.AddValue("O_Level", (int)this.O_Level);
            info.AddValue("O_TaskType", this.O_TaskType);
            info.AddValue("O_Topics", this.O_Topics);
            info.AddValue("O_Content", this.O_Content);
            info.AddValue("O_PlanStartDate", this.O_PlanStartDate);
            info.AddValue("O_PlanFinishDate", this.O_PlanFinishDate);
            info.AddValue("O_PlanTime", this.O_PlanTime);
            info.AddValue("O_RelateUser", this.O_RelateUser);
            info.AddValue("O_CCUser", this.O_CCUser);
            info.AddValue("O_Note", this.O_Note);
        }

        /// <summary>
        /// Reads back the names written by GetObjectData, and a missing name throws a
        /// SerializationException. Assigning through the property setters applies the same
        /// upper-casing and length limits. It also raises change notifications, so StatusModify is
        /// set whenever a value differs from the field's default.
        /// </summary>
        public TaskTemp(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.O_No = CDMS.InfoGetInt(info, "O_No");
            this.O_Code = info.GetString("O_Code");
            this.O_Description = info.GetString("O_Description");
            this.O_User = info.GetString("O_User");
            this.O_Director = info.GetString("O_Director");
            // The level was stored as an int, and the formatter converts it to Int16 before the
            // cast back to the enum.
            this.O_Level = (enTaskLevel)info.GetInt16("O_Level");
            this.O_TaskType = info.GetString("O_TaskType");
            this.O_Topics = info.GetString("O_Topics");
            this.O_Content = info.GetString("O_Content");
            this.O_PlanStartDate = info.GetString("O_PlanStartDate");
            this.O_PlanFinishDate = info.GetString("O_PlanFinishDate");
            this.O_PlanTime = info.GetString("O_PlanTime");
            this.O_RelateUser = info.GetString("O_RelateUser");
            this.O_CCUser = info.GetString("O_CCUser");
            this.O_Note = info.GetString("O_Note");
        }

        public TaskTemp()
        {
            this.Initialize();
        }

        /// <summary>
        /// One shared args instance with an empty property name, so PropertyChanging subscribers
        /// are never told which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        /// <summary>
        /// Backing delegates for the custom event accessors further down.
        /// </summary>
        private PropertyChangingEventHandler PropertyChangingEvent;
        private PropertyChangedEventHandler PropertyChangedEvent;

        private void Initialize()
        {
        }

        /// <summary>
        /// AutoSync.OnInsert writes the generated identity back into this property after an insert
        /// is submitted. Write relies on this to audit with the real number, and KeyWord and ID
        /// only carry a database value after insertion.
        /// </summary>
        [Column(Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No
        {
            get
            {
                return this._O_No;
            }
            set
            {
                // Each setter raises its events only when the value really differs, so assigning
                // the same value again neither notifies nor marks the entity modified.
                if (this._O_No != value)
                {
                    this.SendPropertyChanging();
                    this._O_No = value;
                    this.SendPropertyChanged("O_No");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never leaves this column out of LINQ to SQL's optimistic concurrency check
        /// on update. The code is always stored upper-case.
        /// </summary>
        [Column(Storage="_O_Code", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string O_Code
        {
            get
            {
                return this._O_Code;
            }
            set
            {
                if (this._O_Code != value)
                {
                    this.SendPropertyChanging();
                    // Upper-casing happens before the length cut, and the limit of 50 matches
                    // NVarChar(50). For example, assigning "ab-1" stores "AB-1". Assigning null
                    // while the field is non-null throws here at ToUpper.
                    this._O_Code = CDMS.SubString(value.ToUpper(), 50);
                    this.SendPropertyChanged("O_Code");
                }
            }
        }
        /// <summary>
        /// Also excluded from the concurrency check. The limit of 50 matches the column size.
        /// </summary>
        [Column(Storage = "_O_Description", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string O_Description
        {
            get
            {
                return this._O_Description;
            }
            set
            {
                if (this._O_Description != value)
                {
                    this.SendPropertyChanging();
                    this._O_Description = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("O_Description");
                }
            }
        }

        /// <summary>
        /// Keyword naming the assignee group. CreateTask uses it when no explicit user list is
        /// given.
        /// </summary>
        [Column(Storage = "_O_User", DbType = "NVarChar(50)")]
        public string O_User
        {
            get
            {
                return this._O_User;
            }
            set
            {
                if (this._O_User != value)
                {
                    this.SendPropertyChanging();
                    this._O_User = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("O_User");
                }
            }
        }

        /// <summary>
        /// Keyword for the director group. Only the first user of the resolved group becomes a
        /// task's director.
        /// </summary>
        [Column(Storage = "_O_Director", DbType = "NVarChar(50)")]
        public string O_Director
        {
            get
            {
                return this._O_Director;
            }
            set
            {
                if (this._O_Director != value)
                {
                    this.SendPropertyChanging();
                    this._O_Director = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("O_Director");
                }
            }
        }

        /// <summary>
        /// Copied unchanged into every task created from this template.
        /// </summary>
        [Column(Storage = "_O_Level", DbType = "Int")]
        public enTaskLevel O_Level
        {
            get
            {
                return this._O_Level;
            }
            set
            {
                if (this._O_Level != value)
                {
                    this.SendPropertyChanging();
                    this._O_Level = value;
                    this.SendPropertyChanged("O_Level");
                }
            }
        }

        /// <summary>
        /// Expression whose first evaluated result becomes the task type. The limit of 20 matches
        /// NVarChar(20).
        /// </summary>
        [Column(Storage = "_O_TaskType", DbType = "NVarChar(20)")]
        public string O_TaskType
        {
            get
            {
                return this._O_TaskType;
            }
            set
            {
                if (this._O_TaskType != value)
                {
                    this.SendPropertyChanging();
                    this._O_TaskType = CDMS.SubString(value, 20);
                    this.SendPropertyChanged("O_TaskType");
                }
            }
        }

        [Column(Storage = "_O_Topics", DbType = "NVarChar(100)")]
        public string O_Topics
        {
            get
            {
                return this._O_Topics;
            }
            set
            {
                if (this._O_Topics != value)
                {
                    this.SendPropertyChanging();
                    this._O_Topics = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_Topics");
                }
            }
        }

        [Column(Storage = "_O_Content", DbType = "NVarChar(2000)")]
        public string O_Content
        {
            get
            {
                return this._O_Content;
            }
            set
            {
                if (this._O_Content != value)
                {
                    this.SendPropertyChanging();
                    this._O_Content = CDMS.SubString(value, 2000);
                    this.SendPropertyChanged("O_Content");
                }
            }
        }

        /// <summary>
        /// Expression whose first result must parse as a DateTime. If parsing fails, CreateTask
        /// uses the server's current time instead.
        /// </summary>
        [Column(Storage = "_O_PlanStartDate", DbType = "NVarChar(500)")]
        public string O_PlanStartDate
        {
            get
            {
                return this._O_PlanStartDate;
            }
            set
            {
                if (this._O_PlanStartDate != value)
                {
                    this.SendPropertyChanging();
                    this._O_PlanStartDate = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_PlanStartDate");
                }
            }
        }

        /// <summary>
        /// Despite the name, the evaluated result must parse as an integer, which CreateTask turns
        /// into a number of days after the start.
        /// </summary>
        [Column(Storage = "_O_PlanFinishDate", DbType = "NVarChar(500)")]
        public string O_PlanFinishDate
        {
            get
            {
                return this._O_PlanFinishDate;
            }
            set
            {
                if (this._O_PlanFinishDate != value)
                {
                    this.SendPropertyChanging();
                    this._O_PlanFinishDate =CDMS.SubString( value,500);
                    this.SendPropertyChanged("O_PlanFinishDate");
                }
            }
        }

        /// <summary>
        /// Expression for the planned effort. The first result must parse as an integer, otherwise
        /// the effort is 0.
        /// </summary>
        [Column(Storage = "_O_PlanTime", DbType = "NVarChar(500)")]
        public string O_PlanTime
        {
            get
            {
                return this._O_PlanTime;
            }
            set
            {
                if (this._O_PlanTime != value)
                {
                    this.SendPropertyChanging();
                    this._O_PlanTime =CDMS.SubString( value,500);
                    this.SendPropertyChanged("O_PlanTime");
                }
            }
        }

        /// <summary>
        /// Keyword for related users. The whole resolved user list is passed to each new task.
        /// </summary>
        [Column(Storage="_O_RelateUser", DbType="NVarChar(500)")]
        public string O_RelateUser
        {
            get
            {
                return this._O_RelateUser;
            }
            set
            {
                if (this._O_RelateUser != value)
                {
                    this.SendPropertyChanging();
                    this._O_RelateUser = CDMS.SubString(value,500);
                    this.SendPropertyChanged("O_RelateUser");
                }
            }
        }

        /// <summary>
        /// Keyword for copied users. Like the related users, the whole list goes to every task.
        /// </summary>
        [Column(Storage="_O_CCUser", DbType="NVarChar(500)")]
        public string O_CCUser
        {
            get
            {
                return this._O_CCUser;
            }
            set
            {
                if (this._O_CCUser != value)
                {
                    this.SendPropertyChanging();
                    this._O_CCUser = CDMS.SubString(value,500);
                    this.SendPropertyChanged("O_CCUser");
                }
            }
        }

        [Column(Storage="_O_Note", DbType="NVarChar(50)")]
        public string O_Note
        {
            get
            {
                return this._O_Note;
            }
            set
            {
                if (this._O_Note != value)
                {
                    this.SendPropertyChanging();
                    this._O_Note =CDMS.SubString( value,50);
                    this.SendPropertyChanged("O_Note");
                }
            }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized locks on this instance, so concurrent subscribe and
        /// unsubscribe calls cannot lose a handler.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                PropertyChangingEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                PropertyChangingEvent -= value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { PropertyChangedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { PropertyChangedEvent -= value; }
        }

        /// <summary>
        /// Raised before the field changes, always with the shared args instance that has an empty
        /// property name.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (PropertyChangingEvent != null)
            {
                PropertyChangingEvent(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Sets StatusModify after notifying, and does so even when nobody is subscribed, so every
        /// effective property change flags the entity.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
            StatusModify=(true);
        }

        /// <summary>
        /// Holds muxConsole for the whole insert or update, so no other holder of that mutex
        /// submits at the same time. WriteDataBase is checked before ModifyDataBase. If neither
        /// flag is set, nothing is written and the method still returns true.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (WriteDataBase)
                {
                    // The insert is queued and submitted first, so AutoSync has filled O_No before
                    // the audit records it. Auditing before the submit would record 0.
                    dBSource.DContext.TaskTemp.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.TaskTempCreate, O_No);
                    // Set only after both the submit and the audit succeed.
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify takes no lock itself, so on this path it runs under the mutex Write
                    // already holds.
                    Modify();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Reverses a queued insert that was not yet submitted with DeleteOnSubmit, so the
                // failed entity is not left pending in the shared context. The exception is logged
                // and swallowed, and the caller only sees false.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.TaskTemp.DeleteOnSubmit(this);

                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name
                    , CDMSServer.Properties.Resources.RsInsertSQLErr
                    , ex.Message);

                return false;
            }
            finally { dBSource.muxConsole.ReleaseMutex(); }
        }

        /// <summary>
        /// Queues the removal, submits it, and then audits using the display text and the computer
        /// name. The text is taken from the object in memory because the row is gone once the
        /// submit succeeds.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.TaskTemp.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                dBSource.NewAudit(enActionType.TaskTempDelete, O_No, this.ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            catch (Exception ex)
            {
                // Reverses the queued delete by re-queuing an insert, then logs and returns false.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.TaskTemp.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name
                    , CDMSServer.Properties.Resources.RsDeleteSQLErr
                    , ex.Message);
                return false;
            }
            finally { dBSource.muxConsole.ReleaseMutex(); }
        }

        /// <summary>
        /// Submits pending changes only when ModifyDataBase is set; otherwise it returns true
        /// without doing anything. StatusModifyToDB is set only after both the submit and the audit
        /// succeed.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.TaskTempModify, O_No);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name
                    , CDMSServer.Properties.Resources.RsUpDateSQLErr
                    , ex.Message);
                return false;
            }
        }

        public string Code { get { return O_Code; } }
        public string Description { get { return O_Description; } }
        /// <summary>
        /// Built from the source code, "TKT" and the identity. For example, O_No 12 gives
        /// DBSourceCode followed by "TKT12".
        /// </summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "TKT" + O_No.ToString(); } }
        /// <summary>
        /// This property hides object.ToString. It is the display text used in the delete audit,
        /// built from code and description by dBSource.ToStrings.
        /// </summary>
        public string ToString
        {
            get { return dBSource.ToStrings(O_Code, O_Description); }
        }

        public int ID
        {
            get
            {
                return O_No;
            }
        }

        /// <summary>
        /// The short overloads wrap a single document or project in a list and pass null for the
        /// missing arguments. They then forward to the four-argument method at the end.
        /// </summary>
        public List<Task> CreateTask(Doc doc)
        {
            return CreateTask(new List<Doc>() { doc }, null, null, null);
        }

        public List<Task> CreateTask(Project project)
        {
            List<Project> pList = new List<Project>();
            pList.Add(project);
            return CreateTask(null, pList, null, null);
        }

        public List<Task> CreateTask(List<Doc> docList)
        {
            return CreateTask(docList, null, null, null);
        }

        public List<Task> CreateTask(Doc doc, WorkState workstate)
        {
            return CreateTask(new List<Doc>() { doc }, null, workstate, null);
        }

        public List<Task> CreateTask(Project project, WorkState workstate)
        {
            List<Project> pList = new List<Project>();
            pList.Add(project);
            return CreateTask(null, pList, workstate, null);
        }


        public List<Task> CreateTask(List<Doc> docList, WorkState workstate)
        {
            return CreateTask(docList, null, workstate, null);
        }

        public List<Task> CreateTask(List<Doc> docList, List<Project> projectList, WorkState workstate)
        {
            return CreateTask(docList, projectList, workstate, null);
        }

        /// <summary>
        /// With null in the middle position, the call binds to the overload that takes a WorkState
        /// and a user list, so it runs with no workstate.
        /// </summary>
        public List<Task> CreateTask(Doc doc, List<User> userList)
        {
            return CreateTask(new List<Doc>() { doc }, null, userList);
        }

        public List<Task> CreateTask(Project project, List<User> userList)
        {
            List<Project> pList = new List<Project>();
            pList.Add(project);
            return CreateTask(null, pList, null, userList);
        }

        public List<Task> CreateTask(List<Doc> docList, List<User> userList)
        {
            return CreateTask(docList, null, null, userList);
        }

        public List<Task> CreateTask(Doc doc, WorkState workstate, List<User> userList)
        {
            return CreateTask(new List<Doc>() { doc }, null, workstate, userList);
        }

        public List<Task> CreateTask(Project project, WorkState workstate, List<User> userList)
        {
            List<Project> pList = new List<Project>();
            pList.Add(project);
            return CreateTask(null, pList, workstate, userList);
        }


        public List<Task> CreateTask(List<Doc> docList, WorkState workstate, List<User> userList)
        {
            return CreateTask(docList, null, workstate, userList);
        }

        /// <summary>
        /// Only the first document and the first project are used to resolve groups and evaluate
        /// expressions, but the full lists are attached to every task. It returns null when neither
        /// is given or when any step throws. It returns an empty list when no assignees are found.
        /// </summary>
        public List<Task> CreateTask(List<Doc> docList, List<Project> projectList, WorkState workstate, List<User> userList)
        {
            try
            {
                Project project = null;
                Doc doc = null;
                if (docList != null && docList.Count > 0)
                {
                    doc = docList[0];
                }
                if (projectList != null && projectList.Count > 0)
                {
                    project = projectList[0];
                }
                // Both lists being null or empty is the only early exit before any group lookup.
                if (doc == null && project == null) return null;

                List<Task> ret = new List<Task>();
                Group pGroup = null;
                // The assignee source is chosen in this order: an explicit user list, then the
                // O_User group of the workflow, then the O_User group of the document or, with no
                // document, the project.
                if (userList!=null && userList.Count() > 0)
                {
                    // The temporary group exists only in memory. It gets this template's dBSource
                    // before users are added to it.
                    pGroup = new Group();
                    pGroup.dBSource = this.dBSource;
                    foreach (User user in userList)
                    {
                        pGroup.AddUserInternal(user);
                    }
                }
                else if (workstate != null)
                {
                    pGroup = workstate.WorkFlow.GetAllGroupByKeyWord(O_User);
                }
                else
                {
                    // A document takes precedence over a project when both are given.
                    pGroup =doc==null? project.GetGroupByKeyWord(O_User):doc.GetGroupByKeyWord(O_User);
                }
                // With no assignees, no task is created and the empty list is returned.
                if (pGroup != null && pGroup.AllUserList != null && pGroup.AllUserList.Count() > 0)
                {
                    // On the workflow path, every keyword and expression is resolved through
                    // workstate.WorkFlow instead of the document or project.
                    if (workstate != null)
                    {
                        Group relateGroup = workstate.WorkFlow.GetAllGroupByKeyWord(O_RelateUser);
                        Group ccGroup = workstate.WorkFlow.GetAllGroupByKeyWord(O_CCUser);
                        Group directorGroup = workstate.WorkFlow.GetAllGroupByKeyWord(O_Director);
                        // The first element of each evaluation result is used. These three lines
                        // sit outside the inner try blocks, so a failure here ends the whole call
                        // through the outer catch, which returns null.
                        string taskType = workstate.WorkFlow.ExcuteDefnExpression(O_TaskType)[0];
                        string topics = workstate.WorkFlow.ExcuteDefnExpression(O_Topics)[0];
                        string content = workstate.WorkFlow.ExcuteDefnExpression(O_Content)[0];
                        // The server's current time is the fallback when the start expression does
                        // not parse as a date.
                        DateTime planStart = dBSource.GetServerDateTime();
                        try
                        {
                            planStart = DateTime.Parse(workstate.WorkFlow.ExcuteDefnExpression(O_PlanStartDate)[0]);
                        }
                        catch { }
                        // The finish fallback is the server time taken here, not planStart. So a
                        // parsed start with an unparsable finish value can leave the finish
                        // earlier than the start.
                        DateTime planFinish = dBSource.GetServerDateTime();
                        try
                        {
                            int planTime = int.Parse(workstate.WorkFlow.ExcuteDefnExpression(O_PlanFinishDate)[0]);
                            // Values up to 8, including negative ones, finish at the start moment.
                            // Above 8, integer division by 8 gives whole days: 9 gives 1 day, 17
                            // gives 2 and 20 gives 2.
                            if (planTime <= 8)
                            {
                                planFinish = planStart;
                            }
                            else
                            {
                                planTime = planTime / 8;
                                planFinish = planStart.AddDays(planTime);
                            }
                        }
                        catch { }
                        // The effort stays 0 when its expression does not parse as an integer.
                        int planspendtime = 0;
                        try
                        {
                            planspendtime = int.Parse(workstate.WorkFlow.ExcuteDefnExpression(O_PlanTime)[0]);
                        }
                        catch { }

                        // One task is created per assignee. All of them share the same director,
                        // related users, copied users, dates and effort.
                        foreach (User u in pGroup.AllUserList)
                        {
                            // Each task starts with status Runing and an empty string argument.
                            // The director is the first user of the director group, or null when
                            // that group is missing or empty.
                            Task t = dBSource.NewTask(null, O_Level, enTaskStatus.Runing, taskType, topics, content, u
                                , directorGroup != null && directorGroup.AllUserList != null && directorGroup.AllUserList.Count > 0 ?
                                directorGroup.AllUserList[0] : null
                                , planStart, planFinish, planspendtime, "", workstate, projectList, docList
                                , relateGroup != null ? relateGroup.AllUserList : null
                                , ccGroup != null ? ccGroup.AllUserList : null);
                            if (t != null)
                            {
                                // Records which template produced the task and calls Modify to
                                // save that link. When NewTask returns null, that user is skipped
                                // and nothing is added.
                                t.O_TaskTemp = O_No;
                                t.Modify();
                                ret.Add(t);
                            }
                        }
                    }
                    else
                    {
                        // These are the same steps as the workflow path, but keywords and
                        // expressions are resolved on the document when there is one, otherwise on
                        // the project.
                        Group relateGroup = doc == null ? project.GetGroupByKeyWord(O_RelateUser) : doc.GetGroupByKeyWord(O_RelateUser);
                        Group ccGroup = doc == null ? project.GetGroupByKeyWord(O_CCUser) : doc.GetGroupByKeyWord(O_CCUser);
                        Group directorGroup = doc == null ? project.GetGroupByKeyWord(O_Director) : doc.GetGroupByKeyWord(O_Director);
                        string taskType = doc == null ? project.ExcuteDefnExpression(O_TaskType)[0] : doc.ExcuteDefnExpression(O_TaskType)[0];
                        string topics = doc == null ? project.ExcuteDefnExpression(O_Topics)[0] : doc.ExcuteDefnExpression(O_Topics)[0];
                        string content = doc == null ? project.ExcuteDefnExpression(O_Content)[0] : doc.ExcuteDefnExpression(O_Content)[0];
                        DateTime planStart = dBSource.GetServerDateTime();
                        try
                        {
                            planStart = DateTime.Parse(doc == null ? project.ExcuteDefnExpression(O_PlanStartDate)[0] : doc.ExcuteDefnExpression(O_PlanStartDate)[0]);
                        }
                        catch { }
                        DateTime planFinish = dBSource.GetServerDateTime();
                        try
                        {
                            // Uses the same rule of 8 as the workflow path: up to 8 finishes at
                            // the start, above that each full 8 adds a day.
                            int planTime = int.Parse(doc == null ? project.ExcuteDefnExpression(O_PlanFinishDate)[0] : doc.ExcuteDefnExpression(O_PlanFinishDate)[0]);
                            if (planTime <= 8)
                            {
                                planFinish = planStart;
                            }
                            else
                            {
                                planTime = planTime / 8;
                                planFinish = planStart.AddDays(planTime);
                            }
                        }
                        catch { }
                        int planspendtime = 0;
                        try
                        {
                            planspendtime = int.Parse(doc == null ? project.ExcuteDefnExpression(O_PlanTime)[0] : doc.ExcuteDefnExpression(O_PlanTime)[0]);
                        }
                        catch { }

                        // As above, one task per assignee, each linked to this template and saved
                        // through Modify.
                        foreach (User u in pGroup.AllUserList)
                        {
                            Task t = dBSource.NewTask(null, O_Level, enTaskStatus.Runing, taskType, topics, content, u
                                , directorGroup != null && directorGroup.AllUserList != null && directorGroup.AllUserList.Count > 0 ?
                                directorGroup.AllUserList[0] : null
                                , planStart, planFinish, planspendtime, "", workstate, projectList, docList
                                , relateGroup != null ? relateGroup.AllUserList : null
                                , ccGroup != null ? ccGroup.AllUserList : null);
                            if (t != null)
                            {
                                t.O_TaskTemp = O_No;
                                t.Modify();
                                ret.Add(t);
                            }
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, ex.Message, "");
                return null;
            }
        }
    }
}

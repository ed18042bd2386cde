/*
 * Maps a group row to LINQ to SQL, serializes it field by field, and manages the group's
 * memberships through Groupm rows that name either a user or another group as the member.
 * Membership lists and their transitive closures are loaded lazily from the shared DataContext
 * while holding dBSource.muxConsole, and stay cached in fields until AddUser, AddGroup, Clear or
 * Refresh drop them. Additions and removals are queued in NewGroupm and DelGroupm and persisted
 * when Write or Modify runs PressGroupMember; adding the same user again instead raises a per-row
 * count that is saved at once. Write, Modify and Delete submit the context, record audits and save
 * the linked template attributes. Adding members can refresh the server data of every project
 * reachable from the access rows of the affected groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using MELNOVO.CDMS.Common;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 数据实体类型Group。
    /// </summary>
    [Serializable()]
    [Table(Name = "dbo.CDMS_Group")]
    public class Group : Table, INotifyPropertyChanging, INotifyPropertyChanged, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// 实现 ISerializable 接口。
        /// </summary>
        /// <param name="info">指定序列化对象。</param>
        /// <param name="context">指定序列化上下文。</param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // A null SerializationInfo is rejected before any value is written.
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Writes the sixteen column values under their property names; the serialization
            // constructor below reads the same keys, so a key renamed here must be renamed there
            // as well. Cached lists, pending membership queues and the template link are not
            // written, so a deserialized group starts without any of them.
            info.AddValue("O_groupno", this.O_groupno);
            info.AddValue("O_parentno", this.O_parentno);
            info.AddValue("O_grouptype", this.O_grouptype);
            info.AddValue("O_secprovider", this.O_secprovider);
            info.AddValue("O_groupname", this.O_groupname);
            info.AddValue("O_groupdesc", this._O_groupdesc);
            info.AddValue("O_suser1", this.O_suser1);
            info.AddValue("O_suser2", this.O_suser2);
            info.AddValue("O_suser3", this.O_suser3);
            info.AddValue("O_suser4", this.O_suser4);
            info.AddValue("O_suser5", this.O_suser5);
            info.AddValue("O_iuser1", this.O_iuser1);
            info.AddValue("O_iuser2", this.O_iuser2);
            info.AddValue("O_iuser3", this.O_iuser3);
            info.AddValue("O_iuser4", this.O_iuser4);
            info.AddValue("O_iuser5", this.O_iuser5);
        }

        /// <summary>
        /// Identity key assigned by the database on insert; AutoSync.OnInsert copies the new value
        /// back after the submit, which is why Write reads ID for the link attribute only after
        /// DataBaseSubmit. It stays 0 on an unsaved group, and many members below treat 0 as not
        /// stored.
        /// </summary>
        private int _O_groupno;

        /// <summary>
        /// Parent in the tree of groups, kept in step with ParentGroup; 0 means no parent, and the
        /// ParentGroup getter queries only when it is above 0. This tree is separate from the
        /// nested membership held in Groupm rows.
        /// </summary>
        private int _O_parentno;

        private enGroupType _O_grouptype;

        private string _O_secprovider;

        private string _O_groupname = "";

        private string _O_groupdesc = "";

        private string _O_suser1;

        private string _O_suser2;

        private string _O_suser3;

        private string _O_suser4;

        private string _O_suser5;

        private Nullable<int> _O_iuser1;

        private Nullable<int> _O_iuser2;

        private Nullable<int> _O_iuser3;

        private Nullable<int> _O_iuser4;

        private Nullable<int> _O_iuser5;

        private bool ReadLinkAttr;

        /// <summary>
        /// One shared instance serves every PropertyChanging event, since the event is raised
        /// before the change and carries no property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// “O_groupno”属性用于获取或设置数据实体Group的组ID，内部唯一标识。
        /// </summary>
        [Column(Name = "o_groupno", Storage = "_O_groupno", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int O_groupno
        {
            get
            {
                return this._O_groupno;
            }
            set
            {
                // Setters raise events and mark the entity modified only when the value really
                // differs, so assigning the same number again leaves StatusModify untouched.
                if (this._O_groupno != value)
                {
                    this.SendPropertyChanging();
                    this._O_groupno = value;
                    this.SendPropertyChanged("O_groupno");
                }
            }
        }

        /// <summary>
        /// “O_parentno”属性用于获取或设置数据实体Group的父组ID。
        /// </summary>
        [Column(Name = "o_parentno", Storage = "_O_parentno", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public int O_parentno
        {
            get
            {
                return this._O_parentno;
            }
            set
            {
                if ((this._O_parentno != value))
                {
                    this.SendPropertyChanging();
                    this._O_parentno = value;
                    this.SendPropertyChanged("O_parentno");
                }
            }
        }

        /// <summary>
        /// “O_grouptype”属性用于获取或设置数据实体Group的组类型。
        /// </summary>
        [Column(Name = "o_grouptype", Storage = "_O_grouptype", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public enGroupType O_grouptype
        {
            get
            {
                return this._O_grouptype;
            }
            set
            {
                if ((this._O_grouptype != value))
                {
                    this.SendPropertyChanging();
                    this._O_grouptype = value;
                    this.SendPropertyChanged("O_grouptype");
                }
            }
        }

        /// <summary>
        /// “O_secprovider”属性用于获取或设置数据实体Group的组权限提供者。
        /// </summary>
        [Column(Name = "o_secprovider", Storage = "_O_secprovider", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string O_secprovider
        {
            get
            {
                return this._O_secprovider;
            }
            set
            {
                if ((this._O_secprovider != value))
                {
                    this.SendPropertyChanging();
                    // The string is passed to CDMS.SubString with 100, the width of the
                    // NVarChar(100) column; the inequality test above compares the value as given,
                    // before that call.
                    this._O_secprovider = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_secprovider");
                }
            }
        }

        /// <summary>
        /// “O_groupname”属性用于获取或设置数据实体Group的组编码。
        /// </summary>
        [Column(Name = "o_groupname", Storage = "_O_groupname", DbType = "NVarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_groupname
        {
            get
            {
                return this._O_groupname;
            }
            set
            {
                if ((this._O_groupname != value))
                {
                    this.SendPropertyChanging();
                    this._O_groupname = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_groupname");
                }
            }
        }

        /// <summary>
        /// “O_groupdesc”属性用于获取或设置数据实体Group的描述。
        /// </summary>
        [Column(Name = "o_groupdesc", Storage = "_O_groupdesc", DbType = "NVarChar(150)", UpdateCheck = UpdateCheck.Never)]
        public string O_groupdesc
        {
            get
            {
                return this._O_groupdesc;
            }
            set
            {
                if ((this._O_groupdesc != value))
                {
                    this.SendPropertyChanging();
                    this._O_groupdesc = CDMS.SubString(value, 150);
                    this.SendPropertyChanged("O_groupdesc");
                }
            }
        }

        /// <summary>
        /// “O_suser1”属性用于获取或设置数据实体Group的自定义属性1。
        /// </summary>
        [Column(Name = "O_suser1", Storage = "_O_suser1", DbType = "NVarChar(100)")]
        public string O_suser1
        {
            get
            {
                return this._O_suser1;
            }
            set
            {
                if ((this._O_suser1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser1 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser1");
                }
            }
        }

        /// <summary>
        /// “O_suser2”属性用于获取或设置数据实体Group的自定义属性2。
        /// </summary>
        [Column(Name = "O_suser2", Storage = "_O_suser2", DbType = "NVarChar(100)")]
        public string O_suser2
        {
            get
            {
                return this._O_suser2;
            }
            set
            {
                if ((this._O_suser2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser2 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser2");
                }
            }
        }

        /// <summary>
        /// “O_suser3”属性用于获取或设置数据实体Group的自定义属性3。
        /// </summary>
        [Column(Name = "O_suser3", Storage = "_O_suser3", DbType = "NVarChar(100)")]
        public string O_suser3
        {
            get
            {
                return this._O_suser3;
            }
            set
            {
                if ((this._O_suser3 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser3 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser3");
                }
            }
        }

        /// <summary>
        /// “O_suser4”属性用于获取或设置数据实体Group的自定义属性4。
        /// </summary>
        [Column(Name = "O_suser4", Storage = "_O_suser4", DbType = "NVarChar(100)")]
        public string O_suser4
        {
            get
            {
                return this._O_suser4;
            }
            set
            {
                if ((this._O_suser4 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser4 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser4");
                }
            }
        }

        /// <summary>
        /// “O_suser5”属性用于获取或设置数据实体Group的自定义属性5。
        /// </summary>
        [Column(Name = "O_suser5", Storage = "_O_suser5", DbType = "NVarChar(100)")]
        public string O_suser5
        {
            get
            {
                return this._O_suser5;
            }
            set
            {
                if ((this._O_suser5 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser5 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser5");
                }
            }
        }

        /// <summary>
        /// “O_iuser1”属性用于获取或设置数据实体Group的自定义数值1。
        /// </summary>
        [Column(Name = "O_iuser1", Storage = "_O_iuser1", DbType = "Int")]
        public Nullable<int> O_iuser1
        {
            get
            {
                return this._O_iuser1;
            }
            set
            {
                // Nullable comparison: null against 5 differs, null against null does not, so
                // clearing an already empty value raises no events.
                if ((this._O_iuser1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser1 = value;
                    this.SendPropertyChanged("O_iuser1");
                }
            }
        }

        /// <summary>
        /// “O_iuser2”属性用于获取或设置数据实体Group的自定义数值2。
        /// </summary>
        [Column(Name = "O_iuser2", Storage = "_O_iuser2", DbType = "Int")]
        public Nullable<int> O_iuser2
        {
            get
            {
                return this._O_iuser2;
            }
            set
            {
                if ((this._O_iuser2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser2 = value;
                    this.SendPropertyChanged("O_iuser2");
                }
            }
        }

        /// <summary>
        /// “O_iuser3”属性用于获取或设置数据实体Group的自定义数值3。
        /// </summary>
        [Column(Name = "O_iuser3", Storage = "_O_iuser3", DbType = "Int")]
        public Nullable<int> O_iuser3
        {
            get
            {
                return this._O_iuser3;
            }
            set
            {
                if ((this._O_iuser3 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser3 = value;
                    this.SendPropertyChanged("O_iuser3");
                }
            }
        }

        /// <summary>
        /// “O_iuser4”属性用于获取或设置数据实体Group的自定义数值4。
        /// </summary>
        [Column(Name = "O_iuser4", Storage = "_O_iuser4", DbType = "Int")]
        public Nullable<int> O_iuser4
        {
            get
            {
                return this._O_iuser4;
            }
            set
            {
                if ((this._O_iuser4 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser4 = value;
                    this.SendPropertyChanged("O_iuser4");
                }
            }
        }

        /// <summary>
        /// “O_iuser5”属性用于获取或设置数据实体Group的自定义数值5。
        /// </summary>
        [Column(Name = "O_iuser5", Storage = "_O_iuser5", DbType = "Int")]
        public Nullable<int> O_iuser5
        {
            get
            {
                return this._O_iuser5;
            }
            set
            {
                if ((this._O_iuser5 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser5 = value;
                    this.SendPropertyChanged("O_iuser5");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanging with the shared empty-name argument; LINQ to SQL change tracking
        /// listens to this event to take its snapshot of the entity before the first change.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, Group.emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the changed property's name, then flags the entity as
        /// modified.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // Every real change sets the base class's StatusModify, even with no listeners
            // attached; the deserialization constructor and Group(enGroupType) go through the
            // setters and so can set this flag too.
            this.StatusModify = true;
        }

        //构造函数
        public Group(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Reads back the keys written by GetObjectData. Assignments go through the property
            // setters, so strings pass through CDMS.SubString again and each value that differs
            // from the field's initial value raises change events.
            O_groupno = CDMS.InfoGetInt(info, "O_groupno");
            O_parentno = CDMS.InfoGetInt(info, "O_parentno");
            // The stored value is read as an Enum and cast back to enGroupType.
            O_grouptype = (enGroupType)info.GetValue("O_grouptype", typeof(Enum));
            O_secprovider = info.GetString("O_secprovider");
            O_groupname = info.GetString("O_groupname");
            O_groupdesc = info.GetString("O_groupdesc");
            O_suser1 = info.GetString("O_suser1");
            O_suser2 = info.GetString("O_suser2");
            O_suser3 = info.GetString("O_suser3");
            O_suser4 = info.GetString("O_suser4");
            O_suser5 = info.GetString("O_suser5");
            // Each custom number is wrapped in a new Nullable<int> built from an int, so after
            // deserialization all five always hold a value and are never null.
            O_iuser1 = new Nullable<int>(CDMS.InfoGetInt(info, "O_iuser1"));
            O_iuser2 = new Nullable<int>(CDMS.InfoGetInt(info, "O_iuser2"));
            O_iuser3 = new Nullable<int>(CDMS.InfoGetInt(info, "O_iuser3"));
            O_iuser4 = new Nullable<int>(CDMS.InfoGetInt(info, "O_iuser4"));
            O_iuser5 = new Nullable<int>(CDMS.InfoGetInt(info, "O_iuser5"));
        }

        /// <summary>
        /// Parameterless constructor used when LINQ to SQL materializes rows; all fields keep their
        /// initializers, so name and description start as empty strings.
        /// </summary>
        public Group()
        {
        }
        public Group(enGroupType gt)
        {
            // Goes through the setter, so a type other than the enum's default value also marks
            // the new group modified. TempGroup matters later: Write and Modify never persist a
            // temporary group, and ChildGroupList never queries for one.
            this.O_grouptype = gt;
        }

        /// <summary>
        /// Cached result of the ParentGroup lookup; null means either not yet loaded or not found,
        /// and the getter queries again in both cases.
        /// </summary>
        private Group mParentGroup;
        /// <summary>
        /// Membership rows queued by AddUser and AddGroup, written by PressGroupMember during Write
        /// or Modify.
        /// </summary>
        private List<Groupm> NewGroupm = new List<Groupm>();
        /// <summary>
        /// Membership rows queued for removal by DeleteUser and DeleteGroup; PressGroupMember
        /// deletes only those whose O_number is 0.
        /// </summary>
        private List<Groupm> DelGroupm = new List<Groupm>();
        /// <summary>
        /// Collects the groups above this one: the O_parentno parent first, then every group that
        /// holds this group as a member, followed breadth-first through Groupm rows upward. The
        /// list is rebuilt on every read. Example: if B has this group C as a member and A has B as
        /// a member, the result is C's parent if any, then B, then A.
        /// </summary>
        private List<Group> ParentGroupList
        {
            get
            {
                List<Group> GroupList = new List<Group>();
                if (ParentGroup != null)
                {
                    GroupList.Add(ParentGroup);
                }
                // pgs is the work queue; each group taken from its front is looked up as a member,
                // and every container found is both returned and queued so that its own containers
                // are found next.
                List<Group> pgs = new List<Group>() { this };
                while (pgs.Count() > 0)
                {
                    Group gp = pgs[0];
                    pgs.RemoveAt(0);
                    // The guard tests this group's dBSource and id, not gp's, so an unsaved group
                    // (id 0) returns at most its parent. The mutex is taken per queue item, and a
                    // failed query silently ends that branch. The walk has no visited set and
                    // relies on memberships having no cycles, which AddGroup checks through
                    // ContainGroup.
                    if (dBSource != null && O_groupno > 0)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            var query = from g in dBSource.DContext.Group
                                        from gm in dBSource.DContext.Groupm
                                        where gm.O_memtype == enUserGroupMeberType.UserGroup
                                          && gm.O_memberno == gp.O_groupno
                                          && g.O_groupno == gm.O_groupno
                                          && gm.O_groupno > 0
                                          && g.O_groupno > 0
                                        select g;
                            List<Group> gs = query.ToList();
                            foreach (Group g in gs)
                            {
                                // Loaded entities do not carry dBSource, so it is copied onto each
                                // one; their own lazy lists and saves depend on it.
                                g.dBSource = this.dBSource;
                                GroupList.Add(g);
                                pgs.Add(g);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                }
                return GroupList;
            }
        }

        /// <summary>
        /// “ParentGroup”属性用于获取或设置数据实体Group的父组。
        /// </summary>
        /// <remarks>
        /// 与“O_parentno”属性保持联动，修改后请调用Modify方法保存操作。
        /// </remarks>
        public Group ParentGroup
        {
            get
            {
                // Loads the parent once; Single throws when no row or more than one row matches,
                // the empty catch swallows that, and the property then returns null and queries
                // again on the next read.
                if (mParentGroup == null)
                {
                    if (dBSource != null && O_parentno > 0)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            var query = from g in dBSource.DContext.Group
                                        where g.O_groupno == O_parentno
                                        select g;
                            mParentGroup = query.Single();
                            if (mParentGroup != null)
                            {
                                mParentGroup.dBSource = dBSource;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                }
                return mParentGroup;
            }
            // Setting keeps O_parentno in step: null stores 0, otherwise the parent's id, which is
            // itself 0 when that parent is not yet saved. Nothing reaches the database until
            // Modify or Write.
            set
            {
                mParentGroup = value;
                O_parentno = (mParentGroup == null) ? 0 : mParentGroup.O_groupno;
            }
        }

        private List<Group> mChildGroupList;
        /// <summary>
        /// “ChildGroupList”属性用于获取或设置数据实体Group的子组列表。
        /// </summary>
        /// <remarks>
        /// 与“ParentGroup”保持联动，修改后请调用Modify方法保存操作。
        /// </remarks>
        public List<Group> ChildGroupList
        {
            get
            {
                // Children are groups whose O_parentno equals this id, not member groups in
                // Groupm, which GroupList returns. Temporary, detached or unsaved groups get an
                // empty list cached, so such a group does not query later even after it is saved,
                // until the setter replaces the list.
                if (mChildGroupList == null)
                {
                    if (O_grouptype == enGroupType.TempGroup || dBSource == null || O_groupno == 0)
                    {
                        mChildGroupList = new List<Group>();
                    }
                    else
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            var query = from g in dBSource.DContext.Group
                                        where g.O_parentno == _O_groupno
                                        select g;
                            mChildGroupList = query.ToList();
                            foreach (Group g in mChildGroupList)
                            {
                                g.dBSource = this.dBSource;
                            }
                        }
                        catch
                        {
                            // A failed query caches an empty list instead of leaving null.
                            mChildGroupList = new List<Group>();
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                }
                return mChildGroupList;
            }
            // The value must not be null, since it is iterated. Each child gets this group's id
            // and this group as ParentGroup, whose setter stores the same id again; the children
            // change only in memory until they are saved.
            set
            {
                mChildGroupList = value;
                foreach (Group g in mChildGroupList)
                {
                    g.O_parentno = O_groupno;
                    g.ParentGroup = this;
                }
            }
        }

        /// <summary>
        /// Persists the queued membership changes: deletes queued rows whose count reached 0 and
        /// drops them from the queue, then writes every new row. A row that fails, or any
        /// exception, which is logged, turns the result into false.
        /// </summary>
        private Boolean PressGroupMember()
        {
            try
            {
                Boolean result = true;
                if (DelGroupm != null)
                {
                    foreach (Groupm gm in DelGroupm.ToList())
                    {
                        if (gm.O_number == 0)
                        {
                            if (gm.Delete())
                            {
                                DelGroupm.Remove(gm);
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                }
                if (NewGroupm != null)
                {
                    foreach (Groupm gm in NewGroupm)
                    {
                        gm.O_groupno = O_groupno;
                        if (!gm.Write())
                        {
                            result = false;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 将该对象模型状态中的增加、修改、删除三种状态保存到数据库中。
        /// </summary>
        /// <returns>true：成功；false：失败。</returns>
        public override bool Write()
        {
            // A detached group cannot be saved and returns false without touching the context.
            if (dBSource == null)
            {
                return false;
            }
            // The console mutex is held for the whole save, including the nested Modify call; a
            // Mutex can be taken again by the thread that already owns it, so nested WaitOne calls
            // on this thread, such as those in lazy property loads, do not block.
            dBSource.muxConsole.WaitOne();
            Boolean insertPending = false;
            try
            {
                // A group with no code, or a temporary group, is never stored: StatusWriteToDB is
                // still set and the call reports false.
                if (String.IsNullOrEmpty(Code) || _O_grouptype == enGroupType.TempGroup)
                {
                    this.StatusWriteToDB = true;
                    return false;
                }
                //进行新增操作处理
                if (WriteDataBase)
                {
                    // New entity: the insert is queued, and an exception from InsertOnSubmit is
                    // ignored so the save continues. The GroupCreate audit is recorded after
                    // DataBaseSubmit, once O_groupno holds the new id.
                    try
                    {
                        dBSource.DContext.Group.InsertOnSubmit(this);
                    }
                    catch
                    {
                    }
                    insertPending = true;
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Existing entity with changes: Modify processes queued members, submits with
                    // KeepChanges, records a GroupModify audit and saves attributes, all while
                    // this method's lock is held.
                    Modify();
                }
                // After the submit the identity key is present in O_groupno through AutoSync,
                // which the audit, the queued membership rows and the link attribute below need.
                dBSource.DataBaseSubmit();
                if (insertPending)
                {
                    insertPending = false;
                    dBSource.NewAudit(enActionType.GroupCreate, O_groupno);
                }
                Boolean memberResult = PressGroupMember();
                if (linkattr != null)
                {
                    // A link created by the TempDefn setter before the group was saved carries
                    // item number 0, since ID was 0 then; it gets the now known id here. Example:
                    // a new group saved as 42 changes O_ItemNo from 0 to 42 before the link is
                    // written.
                    if (mLinkAttr.O_ItemNo < 1)
                    {
                        mLinkAttr.O_ItemNo = this.ID;
                    }
                    if (mLinkAttr.StatusNew)
                    {
                        mLinkAttr.Write();
                    }
                    else
                    {
                        mLinkAttr.Modify();
                    }
                }
                // Custom attribute values are saved only when a template applies; the TempDefn
                // getter falls back to the template registered under "GroupAttach", and
                // AttrDataList never returns null.
                if (TempDefn != null && AttrDataList != null)
                {
                    AttrDataList.SaveData();
                }
                return memberResult;
            }
            //捕获更改数据库失败异常。
            catch (Exception ex)
            {
                // On failure a group whose insert is still pending is handed to DeleteOnSubmit,
                // reversing the InsertOnSubmit above for the context's next submit; the full
                // exception text is logged only in debug mode, otherwise only its message.
                if (insertPending)
                {
                    dBSource.DContext.Group.DeleteOnSubmit(this);
                }
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// 将该对象模型状态中的删除状态保存到数据库中。
        /// </summary>
        /// <returns>true：成功；false：失败。</returns>
        public override bool Delete()
        {
            if (dBSource == null) 
            { 
                return false; 
            }
            // Outer lock for the whole delete; the inner WaitOne below takes the same mutex on the
            // same thread, so it nests without blocking and is released by its own finally.
            dBSource.muxConsole.WaitOne();
            Boolean deleteQueued = false;
            try
            {
                // A description containing the marker text tested here is logged as an error entry
                // before deletion continues; the delete itself goes ahead. ToString here is this
                // class's property, not object.ToString.
                if (O_groupdesc != null && O_groupdesc.ToUpper().Contains("ALLGOURP"))
                {
                    dBSource.CDMSLog(enLogLevel.Error, "删除全体用户组:" + ToString);
                }
                dBSource.muxConsole.WaitOne();
                try
                {
                    // Queues removal of every membership row in which this group is the container,
                    // together with the group row itself; rows naming this group as a member of
                    // other groups are outside this query.
                    var query = from gm in dBSource.DContext.Groupm
                                where gm.O_groupno == O_groupno
                                select gm;
                    dBSource.DContext.Groupm.DeleteAllOnSubmit(query);
                    dBSource.DContext.Group.DeleteOnSubmit(this);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    dBSource.muxConsole.ReleaseMutex();
                }
                // From here the group is pending deletion in the context, so the catch block can
                // put it back with InsertOnSubmit if the submit or a later step fails.
                deleteQueued = true;
                dBSource.DataBaseSubmit();
                // Template link and attribute values are removed only after the group row is
                // submitted; the audit text carries the group's code and description as ToString
                // formats them, plus the computer name.
                if (linkattr != null)
                {
                    linkattr.Delete();
                }
                if (AttrDataList != null)
                {
                    AttrDataList.Delete();
                }
                dBSource.NewAudit(enActionType.GroupDelete, O_groupno, ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            //捕获删除数据库失败异常
            catch (Exception ex)
            {
                // deleteQueued becomes true only once the deletions were queued, so the undo runs only
                // when there is a queued delete, not yet submitted, to reverse.
                if (deleteQueued && dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                {
                    dBSource.DContext.Group.InsertOnSubmit(this);
                }
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// 将该对象模型状态中修改状态保存到数据库中。
        /// </summary>
        /// <returns>true：成功；false：失败。</returns>
        public override bool Modify()
        {
            // Unlike Write, Modify takes no lock itself; when Write calls it, Write's lock is
            // already held.
            if (dBSource == null)
            {
                return false;
            }
            try
            {
                // Same refusal as Write: no code or a temporary group sets StatusModifyToDB and
                // returns false without processing queued members.
                if (String.IsNullOrEmpty(Code) || _O_grouptype == enGroupType.TempGroup)
                {
                    this.StatusModifyToDB = true;
                    return false;
                }
                // Queued membership changes are processed even when the group's own columns have
                // not changed.
                Boolean memberResult = PressGroupMember();
                //进行修改操作处理
                if (ModifyDataBase)
                {
                    // RefreshMode.KeepChanges is the LINQ to SQL mode that keeps this object's
                    // changed values and takes the others from the database on a conflict. Most
                    // columns are mapped with UpdateCheck.Never, so they take no part in
                    // optimistic concurrency checks.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.GroupModify, O_groupno);
                    StatusModifyToDB = true;
                }
                if (TempDefn != null && AttrDataList != null)
                {
                    AttrDataList.SaveData();
                }

                return memberResult;
            }
            //捕获更改数据库失败异常。
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Direct user members; null means not yet loaded.
        /// </summary>
        private List<User> mUserList = null;
        /// <summary>
        /// “UserList”属性用于获取或设置数据实体Group的用户成员列表。
        /// </summary>
        /// <remarks>
        /// 设置用户列表时，请自行确保用户组的逻辑关系。避免死循环导致程序结果错误
        /// </remarks>
        public List<User> UserList
        {
            get
            {
                // Loads the enabled users linked by Groupm rows of type User, ordered by user
                // name. An unsaved or detached group, or a failed query, ends with an empty list
                // cached.
                if (mUserList == null)
                {
                    if (O_groupno > 0 & dBSource != null)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            var query = from u in dBSource.DContext.User
                                        from gm in dBSource.DContext.Groupm
                                        where gm.O_memtype == enUserGroupMeberType.User
                                        && gm.O_groupno == O_groupno
                                        && u.O_userno == gm.O_memberno
                                        && gm.O_groupno > 0
                                        && u.O_userno > 0
                                        && u.O_flags != enUserFlage.Disabled
                                        orderby u.O_username
                                        select u;
                            mUserList = query.ToList();
                            foreach (User u in mUserList)
                            {
                                u.dBSource = this.dBSource;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                    if (mUserList == null)
                    {
                        mUserList = new List<User>();
                    }
                }
                return mUserList;
            }
            // The setter drops disabled users from the given list; null clears the cache so the
            // next read loads from the database. No Groupm rows are changed, so this affects only
            // the in-memory view.
            set
            {
                if (value != null)
                {
                    var query = from u in value
                                where u.O_flags != Common.enUserFlage.Disabled
                                select u;
                    value = query.ToList();
                }
                mUserList = value;
            }
        }

        /// <summary>
        /// Direct member groups from Groupm rows of type UserGroup, distinct from ChildGroupList,
        /// which follows O_parentno.
        /// </summary>
        private List<Group> mGroupList = null;
        /// <summary>
        /// “GroupList”属性用于获取或设置数据实体Group的子组列表。
        /// </summary>
        /// <remarks>
        /// 设置子组列表时，请自行确保用户组的逻辑关系。避免死循环导致程序结果错误
        /// </remarks>
        public List<Group> GroupList
        {
            get
            {
                if (mGroupList == null)
                {
                    // Loads the groups named as members of this group; unsaved or detached groups
                    // and failed queries cache an empty list. AddGroup reads GroupList before
                    // appending to this field, so the field is non-null there.
                    if (O_groupno > 0 & dBSource != null)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            var query = from g in dBSource.DContext.Group
                                        from gm in dBSource.DContext.Groupm
                                        where gm.O_memtype == enUserGroupMeberType.UserGroup
                                          && gm.O_groupno == O_groupno
                                          && g.O_groupno == gm.O_memberno
                                          && gm.O_groupno > 0
                                          && g.O_groupno > 0
                                        select g;
                            mGroupList = query.ToList();
                            foreach (Group g in mGroupList)
                            {
                                g.dBSource = this.dBSource;
                            }
                        }
                        catch
                        {
                            mGroupList = new List<Group>();
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                    else
                    {
                        mGroupList = new List<Group>();
                    }
                }
                return mGroupList;
            }
            // Setting replaces only the cache, with no Groupm changes; a null value makes the next
            // read query again.
            set
            {
                mGroupList = value;
            }
        }

        /// <summary>
        /// Every enabled user reachable through nested membership; AddUser, AddGroup, Clear and
        /// Refresh set it back to null so the next read recomputes it.
        /// </summary>
        private List<User> mAllUserList;
        /// <summary>
        /// “AllUserList”属性用于获取或者设置数据实体Group的所有用户成员列表。
        /// </summary>
        /// <remarks>
        /// 为了有效的防止用户组成员的循环嵌套，所以无法直接设置该组的所有成员用户列表。如果需要设置。请调用UserList属性进行设置。
        /// </remarks>
        public List<User> AllUserList
        {
            get
            {
                //如果缓存对象值为空，重新加载数据
                if (mAllUserList == null)
                {
                    // First tries the CDMS_GroupAllUserList table function with the id as its
                    // argument; the id is an int, so the query text holds only its digits.
                    // Disabled users are filtered in memory after the call.
                    if (O_groupno > 0 & dBSource != null)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            mAllUserList = dBSource.DContext.ExecuteQuery<User>("select * from CDMS_GroupAllUserList(" + O_groupno.ToString() + ")").Where(u => u.O_flags != Common.enUserFlage.Disabled).ToList();
                            foreach (User u in mAllUserList)
                            {
                                u.dBSource = this.dBSource;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                    // Fallback when the function call failed or the group is detached or unsaved:
                    // a level-by-level walk over UserList and GroupList starting with this group.
                    // Example: A has user u1 and member group B, B has user u2; level one yields
                    // u1 and queues B, level two yields u2, and the empty third level ends the
                    // loop.
                    if (mAllUserList == null)
                    {
                        mAllUserList = new List<User>();
                        List<Group> cg = new List<Group>();
                        cg.Add(this);
                        while (cg.Count > 0)
                        {
                            List<Group> cgs = new List<Group>();
                            foreach (Group g in cg)
                            {
                                foreach (User u in g.UserList)
                                {
                                    try
                                    {
                                        if (!mAllUserList.Contains(u))
                                        {
                                            mAllUserList.Add(u);
                                        }
                                    }
                                    catch
                                    { }
                                }
                                // cgs removes duplicates only within one level; a group met again
                                // at a later level is walked again, and the loop ends only when a
                                // level finds no further member groups.
                                foreach (Group gt in g.GroupList)
                                {
                                    try
                                    {
                                        if (!cgs.Contains(gt))
                                        {
                                            cgs.Add(gt);
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                            cg = cgs;
                        }
                    }
                    if (mAllUserList == null)
                    {
                        mAllUserList = new List<User>();
                    }
                }
                return mAllUserList;
            }
        }



        /// <summary>
        /// Transitive member groups; AddGroup and Clear set it back to null.
        /// </summary>
        private List<Group> mAllGroupList;
        /// <summary>
        /// “AllGroupList”属性用于获取或者设置数据实体Group的所有组成员列表。
        /// </summary>
        /// <remarks>
        /// 为了有效的防止用户组成员的循环嵌套，所以无法直接设置该组的所有成员组列表。如果需要设置。请调用GroupList属性进行设置。
        /// </remarks>
        public List<Group> AllGroupList
        {
            get
            {
                //如果缓存对象值为空，重新加载数据
                if (mAllGroupList == null)
                {
                    try
                    {
                        // Starts from this group plus its O_parentno children, then follows
                        // GroupList level by level. Only groups found as members enter the result,
                        // so this group and its children appear only if some visited group holds
                        // them as members. Example: A with member B, and B with member C, gives B
                        // then C.
                        mAllGroupList = new List<Group>();
                        List<Group> cg = new List<Group>();
                        cg.Add(this);
                        foreach (Group g in ChildGroupList)
                        {
                            cg.Add(g);
                        }
                        while (cg.Count > 0)
                        {
                            List<Group> cgs = new List<Group>();
                            foreach (Group g in cg)
                            {
                                foreach (Group gt in g.GroupList)
                                {
                                    try
                                    {
                                        // mAllGroupList doubles as the visited set: a group is
                                        // queued only the first time it is found, so the walk ends
                                        // even when the stored memberships are circular. An
                                        // exception leaves whatever was collected so far cached.
                                        if (!mAllGroupList.Contains(gt))
                                        {
                                            mAllGroupList.Add(gt);
                                            cgs.Add(gt);
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                            cg = cgs;
                        }
                    }
                    catch
                    {
                    }
                }
                return mAllGroupList;
            }
        }

        /// <summary>
        /// 在判断用户组新增成员之前判断成员权限及有效性
        /// </summary>
        internal Boolean AddUserInternal(User user)
        {
            // Same checks as AddUser, but UpdateProject is skipped.
            return AddUser(user, false);
        }

        /// <summary>
        /// 在该用户组下添加一个用户，如果该用户属性无效或者已经存在，则添加不成功。
        /// </summary>
        /// <param name="user">指定用户实例。</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果是无效用户，添加将失败。如果该用户已经存在于该用户组下，则添加也不成功。
        /// </remarks>
        public Boolean AddUser(User user)
        {
            // Public entry point; every successful addition also refreshes project server data
            // through UpdateProject.
            return AddUser(user, true);
        }

        /// <summary>
        /// 在该用户组下添加一个用户，如果该用户属性无效或者已经存在，则添加不成功。
        /// </summary>
        /// <param name="user">指定用户实例。</param>
        /// <param name="IsUpdateProject">指定添加用户时是否更新关联的项目。加速效率</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果是无效用户，添加将失败。如果该用户已经存在于该用户组下，则添加也不成功。
        /// </remarks>
        private Boolean AddUser(User user, Boolean IsUpdateProject)
        {
            try
            {
                // Null and disabled users are refused before UserList is read.
                if (user == null)
                {
                    return false;
                }
                if (user.O_flags == Common.enUserFlage.Disabled)
                {
                    return false;
                }
                // Reading UserList here also makes mUserList non-null for the Add below. A user
                // already present is not added again: the existing row's O_number is raised by one
                // and saved at once through Groupm.Modify, and the call returns false. Example: a
                // second AddUser turns count 1 into 2, and one DeleteUser later brings it back to
                // 1 with the user still a member.
                foreach (User u in UserList)
                {
                    if (u.O_userno == user.O_userno)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            if (dBSource != null)
                            {
                                var query = from gpm in dBSource.DContext.Groupm
                                             where gpm.O_groupno == O_groupno
                                             && gpm.O_memtype == enUserGroupMeberType.User
                                             && gpm.O_memberno == u.O_userno
                                             select gpm;
                                // Single throws unless exactly one row matches; the empty catch
                                // then skips the count update, and the method still returns false.
                                Groupm gm = query.Single();
                                if (gm != null)
                                {
                                    gm.dBSource = dBSource;
                                    gm.O_number = gm.O_number + 1;
                                    gm.Modify();
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }
                        return false;
                    }
                }
                // Invalidates the transitive user cache; mAllGroupList is kept because no group
                // was added.
                mUserList.Add(user);
                mAllUserList = null;
                // The new row starts with count 1 and is only queued; it reaches the database when
                // Write or Modify calls PressGroupMember, which sets O_groupno to the saved group's
                // id.
                Groupm sgm = new Groupm();
                sgm.dBSource = this.dBSource;
                sgm.O_groupno = O_groupno;
                sgm.O_memtype = enUserGroupMeberType.User;
                sgm.O_memberno = user.O_userno;
                sgm.O_number = 1;
                sgm.StatusNew = true;
                // The project refresh reads access rows of this group and its containers, so it
                // does not depend on the membership row, which is still only queued.
                if (IsUpdateProject)
                {
                    UpdateProject();
                }
                // The user's own cached group list gains this group as well, so both sides agree
                // in memory.
                if (user != null && user.GroupList != null)
                {
                    user.GroupList.Add(this);
                }
                try
                {
                    NewGroupm.Add(sgm);
                    return true;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, "", dBSource.IsDebug ? ex.ToString() : ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Refreshes server data for every project reachable from access rows granted to this group
        /// or to any group above it. Errors at every stage are swallowed, and the method returns
        /// nothing.
        /// </summary>
        private void UpdateProject()
        {
            if (dBSource == null)
            {
                return;
            }
            try
            {
                List<Group> gl = new List<Group>() { this };
                // gl starts with this group and collects ancestors without duplicates. For each
                // ancestor its own ParentGroupList is read again, which repeats database queries
                // but adds only groups not yet present.
                List<Group> pgl = ParentGroupList;
                if (pgl != null)
                {
                    while (pgl.Count() > 0)
                    {
                        if (!gl.Contains(pgl[0]))
                        {
                            gl.Add(pgl[0]);
                        }
                        if (pgl[0].ParentGroupList != null)
                        {
                            foreach (Group g in pgl[0].ParentGroupList)
                            {
                                if (!gl.Contains(g))
                                {
                                    gl.Add(g);
                                }
                            }
                        }
                        pgl.RemoveAt(0);
                    }
                }

                dBSource.muxConsole.WaitOne();
                try
                {
                    //修改时修改过权限，需要对引用变更到权限的根节点项目重建索引。
                    foreach (Group g in gl)
                    {
                        // Unsaved groups have id 0 and are skipped. Each access row of type
                        // UserGroup on a Project leads to that project and then up through
                        // ParentProject to the root, calling UpdateServerData at every level.
                        // Example: a row on P3, whose parent is P2 under root P1, refreshes P3, P2
                        // and P1 in that order; a project reached from several rows is refreshed
                        // each time.
                        if (g.O_groupno > 0)
                        {
                            var query = from ac in dBSource.DContext.Acce
                                        where ac.O_memtype == enUserGroupMeberType.UserGroup
                                        && ac.O_memberno == g.O_groupno
                                        && ac.O_objtype == enObjectType.Project
                                        select ac;
                            List<Acce> acs = query.ToList();
                            foreach (Acce ac in acs)
                            {
                                Project pj = dBSource.GetProjectByID(ac.O_objno);
                                while (pj != null)
                                {
                                    dBSource.UpdateServerData(pj.O_projectno);
                                    pj = pj.ParentProject;
                                }
                            }
                        }
                    }
                }
                catch
                { }
                finally
                {
                    dBSource.muxConsole.ReleaseMutex();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Same checks as AddGroup, but UpdateProject is skipped.
        /// </summary>
        internal Boolean AddGroupInternal(Group group)
        {
            return AddGroup(group, false);
        }
        /// <summary>
        /// 在该用户组下添加一个子组，如果该组属性无效或者已经存在，则添加不成功。
        /// </summary>
        /// <param name="group">指定用户组实例。</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果是无效组，添加将失败。如果该组已经存在于该级组下，则添加也不成功。
        /// </remarks>
        public Boolean AddGroup(Group group)
        {
            return AddGroup(group, true);
        }
        /// <summary>
        /// 在该用户组下添加一个子组，如果该组属性无效或者已经存在，则添加不成功。
        /// </summary>
        /// <param name="group">指定用户组实例。</param>
        /// <param name="IsUpdateProject">指定添加用户时是否更新关联的项目。加速效率</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果是无效组，添加将失败。如果该组已经存在于该级组下，则添加也不成功。
        /// </remarks>
        private Boolean AddGroup(Group group, Boolean IsUpdateProject)
        {
            try
            {
                // A null group is refused.
                if (group == null)
                {
                    return false;
                }
                // Adding a saved group to itself reports success and changes nothing.
                if (group.O_groupno == O_groupno & group.O_groupno > 0)
                {
                    return true;
                }
                // A group already among the direct members is refused; the duplicate test applies
                // only to saved groups with an id above 0.
                foreach (Group g in GroupList)
                {
                    if (g.O_groupno == group.O_groupno & group.O_groupno > 0)
                    {
                        return false;
                    }
                }
                // Cycle check: if the candidate already contains this group at any depth, adding
                // it would make membership circular, which the walks in AllUserList and
                // ParentGroupList rely on being absent. Example: A has member B; B.AddGroup(A)
                // finds B in A's AllGroupList and returns false.
                if (group.ContainGroup(this))
                {
                    return false;
                }
                // GroupList was read above, so the cache is non-null. Both transitive caches are
                // reset, since the new member can bring further users and groups.
                mGroupList.Add(group);
                mAllUserList = null;
                mAllGroupList = null;
                // Queued row with count 1, written on the next Write or Modify; unlike AddUser,
                // the member group's own lists are not updated.
                Groupm sgm = new Groupm();
                sgm.dBSource = this.dBSource;
                sgm.O_groupno = O_groupno;
                sgm.O_memtype = enUserGroupMeberType.UserGroup;
                sgm.O_memberno = group.O_groupno;
                sgm.O_number = 1;
                sgm.StatusNew = true;
                if (IsUpdateProject)
                {
                    UpdateProject();
                }
                try
                {
                    NewGroupm.Add(sgm);
                    return true;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, "", dBSource.IsDebug ? ex.ToString() : ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 在该用户组下删除一个用户。
        /// </summary>
        /// <param name="user">指定用户实例。</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果该用户不存在于该组下，则返回失败。紧紧在当前对象下执行删除操作，并未写入数据库。如果要保存删除结果，请调用Write方法。
        /// </remarks>
        public Boolean DeleteUser(User user)
        {
            // A detached or unsaved group has no stored rows to remove, so the call reports
            // success without any change.
            if (dBSource == null | O_groupno == 0)
            {
                return true;
            }
            dBSource.muxConsole.WaitOne();
            try
            {
                var query = from mg in dBSource.DContext.Groupm
                            where mg.O_groupno == O_groupno
                            && mg.O_memtype == enUserGroupMeberType.User
                            && mg.O_memberno == user.O_userno
                            select mg;
                // Single throws unless exactly one row matches, so a user who is not a member ends
                // in the empty catch and the call returns false. A count above 1 is lowered and
                // saved at once, keeping the membership; at 1 the count is set to 0 and the row
                // queued, which is the state PressGroupMember deletes on the next Write.
                Groupm gm = query.Single();
                if (gm != null)
                {
                    gm.dBSource = this.dBSource;
                    if (gm.O_number > 1)
                    {
                        gm.O_number--;
                        gm.Modify();
                    }
                    else
                    {
                        gm.O_number = 0;
                        DelGroupm.Add(gm);
                        // The cached UserList loses the user only when the row is queued for
                        // deletion; Contains and Remove use User's equality, so the given instance
                        // must match a cached one. The transitive user cache is reset, as in
                        // AddUser.
                        if (this.UserList != null && this.UserList.Contains(user))
                        {
                            this.UserList.Remove(user);
                        }
                        mAllUserList = null;
                    }
                }
                return true;
            }
            catch
            {
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return false;
        }

        /// <summary>
        /// 在该用户组下删除一个用户组，并不删除该组成员组下的具体成员。
        /// </summary>
        /// <param name="group">指定用户组实例。</param>
        /// <returns>true：成功；false：失败。</returns>
        /// <remarks>
        /// 如果该用户组不存在于该组下，则返回失败。紧紧在当前对象下执行删除操作，并未写入数据库。如果要保存删除结果，请调用Write方法。
        /// </remarks>
        public Boolean DeleteGroup(Group group)
        {
            // Same guard as DeleteUser: nothing stored, so success is reported.
            if (dBSource == null | O_groupno == 0)
            {
                return true;
            }
            dBSource.muxConsole.WaitOne();
            try
            {
                var query = from mg in dBSource.DContext.Groupm
                            where mg.O_groupno == O_groupno
                            && mg.O_memtype == enUserGroupMeberType.UserGroup
                            && mg.O_memberno == @group.O_groupno
                            select mg;
                // No count handling here: a matching row gets count 0 and is queued for deletion,
                // and the group leaves the cached GroupList; both transitive caches are reset, as
                // in AddGroup. A missing row makes Single throw and the call return false.
                Groupm gm = query.Single();
                if (gm != null)
                {
                    gm.dBSource = this.dBSource;
                    gm.O_number = 0;
                    DelGroupm.Add(gm);
                    if (this.GroupList != null && this.GroupList.Contains(group))
                    {
                        this.GroupList.Remove(group);
                    }
                    mAllUserList = null;
                    mAllGroupList = null;
                }
                return true;
            }
            catch
            {
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }

            return false;
        }

        /// <summary>
        /// 清除该用户组下的所有成员。
        /// </summary>
        /// <remarks>
        /// 成员包含用户和和用户组。
        /// </remarks>
        public void Clear()
        {
            // Unlike DeleteUser and DeleteGroup, Clear deletes every membership row of this group
            // at once through Groupm.Delete, without waiting for Write. The NewGroupm and
            // DelGroupm queues are not touched.
            if (dBSource == null)
            {
                return;
            }
            dBSource.muxConsole.WaitOne();
            try
            {
                var query = from gm in dBSource.DContext.Groupm
                            where gm.O_groupno == O_groupno
                            select gm;
                foreach (Groupm gm in query)
                {
                    gm.dBSource = this.dBSource;
                    gm.Delete();
                }
            }
            catch
            {
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            // The caches are dropped whether or not the deletions succeeded, so the next reads
            // load from the database.
            this.mUserList = null;
            this.mGroupList = null;
            this.mAllGroupList = null;
            this.mAllUserList = null;
        }

        /// <summary>
        /// 获取该实例的关键码，该属性用于CDMS系统内部。
        /// </summary>
        public string KeyWord
        {
            get
            {
                // Key text made of the data source code, the letter G and the id. Example: source
                // code "S1" and id 12 give "S1G12"; a detached group gives "G12".
                return  (dBSource == null ? "" : dBSource.DBSourceCode) + "G" + this._O_groupno;
            }
        }

        /// <summary>
        /// 获取对用户组的描述符号，该描述符有两部分组成，包括用户组编码和用户组的描述。
        /// </summary>
        public String ToString
        {
            get
            {
                // A property named ToString, hiding object.ToString for callers that use property
                // syntax, as Delete does. When attached, formatting is left to dBSource.ToStrings;
                // when detached, name and description are joined by an underscore, so "ENG" and
                // "Engineering" give "ENG_Engineering".
                if (dBSource != null)
                {
                    return dBSource.ToStrings(this.O_groupname, this.O_groupdesc);
                }
                return this.O_groupname + "_" + this.O_groupdesc;
            }
        }

        /// <summary>
        /// 返回该组的编码。
        /// </summary>
        public String Code
        {
            get
            {
                // Never null; Write and Modify refuse to save when this is empty.
                if (this.O_groupname == null)
                {
                    return "";
                }
                else
                {
                    return this.O_groupname;
                }
            }
        }

        /// <summary>
        /// 返回该组的描述。
        /// </summary>
        public String Description
        {
            get
            {
                if (this.O_groupdesc == null)
                {
                    return "";
                }
                else
                {
                    return this.O_groupdesc;
                }
            }
        }

        /// <summary>
        /// 返回该组的唯一标识ID，与数据实体的“O_groupno”相等。
        /// </summary>
        public int ID
        {
            get
            {
                // Same value as O_groupno, 0 until the group is saved.
                return this.O_groupno;
            }
        }

        /// <summary>
        /// 测定指定用户是否属于该组。
        /// </summary>
        /// <param name="user">指定用户实例。</param>
        /// <returns>true：成功；false：失败。</returns>
        public Boolean ContainUser(User user)
        {
            // Membership at any depth, compared by user number rather than by instance; the first
            // call computes AllUserList. The user must not be null.
            foreach (User u in AllUserList)
            {
                if (u.O_userno == user.O_userno)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 测定指定用户组是否为该组的子组，包括嵌套子组。
        /// </summary>
        /// <param name="group">指定用户组实例。</param>
        /// <returns>true：是；false：否。</returns>
        public Boolean ContainGroup(Group group)
        {
            // Compares ids against AllGroupList, which also holds members of the O_parentno
            // children, so a group counts as contained when it is a member of a child as well as
            // of this group.
            foreach (Group g in AllGroupList)
            {
                if (g.O_groupno == group.O_groupno)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 用以本组下所有用户的标识信息字符串。
        /// </summary>
        public String UserListToString
        {
            get
            {
                String nstr = "";
                // Joins the users' ToString values with commas and no spaces; users "a", "b" and
                // "c" give "a,b,c", and a group with no users gives an empty string.
                foreach (User u in this.AllUserList)
                {
                    nstr = nstr + (nstr.Length > 0 ? "," : "") + u.ToString;
                }
                return nstr;
            }
        }

        /// <summary>
        /// 本组下所有用户的标识编码字符串。
        /// </summary>
        public String UserListCodeToString
        {
            get
            {
                String nstr = "";
                // Same joining, using each user's Code.
                foreach (User u in this.AllUserList)
                {
                    nstr = nstr + (nstr.Length > 0 ? "," : "") + u.Code;
                }
                return nstr;
            }
        }

        /// <summary>
        /// 本组下所有用户的标识描述字符串。
        /// </summary>
        public String UserListDescToString
        {
            get
            {
                String nstr = "";
                // Same joining, using each user's Description.
                foreach (User u in this.AllUserList)
                {
                    nstr = nstr + (nstr.Length > 0 ? "," : "") + u.Description;
                }
                return nstr;
            }
        }

        AttrDataList mAttrDataList;
        /// <summary>
        /// Created once with the template in effect at first access; a later TempDefn change does
        /// not rebuild it. The getter never returns null, so the null tests on it in Write, Delete
        /// and Modify always pass.
        /// </summary>
        public AttrDataList AttrDataList
        {
            get
            {
                if (mAttrDataList == null)
                {
                    mAttrDataList = new AttrDataList(this, TempDefn);
                }
                return mAttrDataList;
            }
        }

        private LinkAttr mLinkAttr;
        /// <summary>
        /// Only the TempDefn setter assigns the link in this class; until then it is null and the
        /// template comes from the "GroupAttach" lookup.
        /// </summary>
        private LinkAttr linkattr
        {
            get
            {
                return mLinkAttr;
            }
            set
            {
                mLinkAttr = value;
            }
        }
        /// <summary>
        /// 获取或设置该原型的模板。
        /// </summary>
        public TempDefn TempDefn
        {
            get
            {
                // Without a link, the first template registered under the "GroupAttach" key word
                // is used; this path needs dBSource and returns null when no template is found.
                if (linkattr != null)
                {
                    return linkattr.TempDefn;
                }
                else
                {
                    List<TempDefn> ttl = dBSource.GetTempDefnByKeyWord("GroupAttach");
                    if (ttl != null && ttl.Count() > 0)
                    {
                        return ttl[0];
                    }
                }
                return null;
            }
            set
            {
                // Clearing the template deletes the link record at once but keeps the object in
                // mLinkAttr.
                if (value == null && linkattr == null)
                {
                    return;
                }
                if (value == null && linkattr != null)
                {
                    linkattr.Delete();
                    return;
                }
                // A new link is created on demand and marked new, so its first save inserts it.
                if (linkattr == null)
                {
                    mLinkAttr = new LinkAttr();
                    mLinkAttr.dBSource = this.dBSource;
                    mLinkAttr.StatusNew = true;
                }
                // The link is saved only when the template number changes; it stores the fixed
                // project number -5, this group's id as item and the template's DefnID, and is
                // written immediately. For an unsaved group the item is 0, and Write fills in the
                // real id later.
                if (value.DefnID != mLinkAttr.O_TempDefnNo)
                {
                    mLinkAttr.O_ProjectNo = -5;
                    mLinkAttr.O_ItemNo = ID;
                    mLinkAttr.O_TempDefnNo = value.DefnID;
                    if (mLinkAttr.StatusNew)
                    {
                        mLinkAttr.Write();
                    }
                    else
                    {
                        mLinkAttr.Modify();
                    }
                }

            }
        }

        /// <summary>
        /// 刷新对象，当存在并发情况下刷新当前对象，修改当前对象中数据库中的数据一致。
        /// </summary>
        /// <returns>true：成功；false：失败。</returns>
        public Boolean Refresh()
        {
            try
            {
                // Drops the user caches, refreshes each cached member group recursively before
                // dropping that cache too, then reloads this entity's columns with
                // OverwriteCurrentValues, so unsaved edits to the columns are replaced by database
                // values. ParentGroup, ChildGroupList and AllGroupList caches are left as they
                // are; the result of DContextRefresh is returned, and a thrown exception is logged
                // and gives false.
                mUserList = null;
                mAllUserList = null;
                if (mGroupList != null)
                {
                    foreach (Group g in mGroupList)
                    {
                        g.Refresh();
                    }
                }
                mGroupList = null;

                return dBSource.DContextRefresh(RefreshMode.OverwriteCurrentValues, this);
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
        }
    }

}

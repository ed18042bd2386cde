/*
 * The LINQ to SQL data context of the server data model, in the designer's form: one Table<T>
 * per mapped entity class, over the connection that DBSource opens.
 */
#pragma warning disable 1591
namespace MELNOVO.CDMS.Server
{
    using System.Data;
    using System.Data.Linq;

    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name = "cdms")]
    public partial class CDMSDataContext : System.Data.Linq.DataContext
    {
        /// <summary>
        /// The context runs every query and change through the connection it is given; LINQ to SQL
        /// opens a closed connection for each operation and closes it again afterwards, but leaves
        /// an already open one open.
        /// </summary>
        public CDMSDataContext(IDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Each property calls GetTable, which the context caches per entity type, so repeated
        /// reads return the same Table&lt;T&gt;. A query built on it runs only when it is
        /// enumerated, which is what DBSource.Bind does.
        /// </summary>
        public Table<Acce> Acce { get { return this.GetTable<Acce>(); } }
        public Table<Appl> Appl { get { return this.GetTable<Appl>(); } }
        public Table<Applaction> Applaction { get { return this.GetTable<Applaction>(); } }
        public Table<Attach> Attach { get { return this.GetTable<Attach>(); } }
        /// <summary>
        /// AttrDataList filters this table by (NodeID, DocID) and then matches each row to an
        /// attribute template by DefnID.
        /// </summary>
        public Table<AttrData> AttrData { get { return this.GetTable<AttrData>(); } }
        public Table<Audit> Audit { get { return this.GetTable<Audit>(); } }
        public Table<CDMSObject> CDMSObject { get { return this.GetTable<CDMSObject>(); } }
        public Table<Cache> Cache { get { return this.GetTable<Cache>(); } }
        public Table<CacheDoc> CacheDoc { get { return this.GetTable<CacheDoc>(); } }
        public Table<DefExcuteSQL> DefExcuteSQL { get { return this.GetTable<DefExcuteSQL>(); } }
        public Table<DefLogicProject> DefLogicProject { get { return this.GetTable<DefLogicProject>(); } }
        public Table<DefOutFile> DefOutFile { get { return this.GetTable<DefOutFile>(); } }
        /// <summary>
        /// DBSource.GetObjectByKeyWord reads this table directly for the kind "DSB", looking up the
        /// row number in O_No.
        /// </summary>
        public Table<DefStateBranch> DefStateBranch { get { return this.GetTable<DefStateBranch>(); } }
        public Table<DefUserMessage> DefUserMessage { get { return this.GetTable<DefUserMessage>(); } }
        public Table<DictData> DictData { get { return this.GetTable<DictData>(); } }
        /// <summary>
        /// DBSource.DocValue reads a Doc's key fields O_projectno and O_itemno; these are also the
        /// (NodeID, DocID) of its attribute rows.
        /// </summary>
        public Table<Doc> Doc { get { return this.GetTable<Doc>(); } }
        public Table<Group> Group { get { return this.GetTable<Group>(); } }
        public Table<Groupm> Groupm { get { return this.GetTable<Groupm>(); } }
        public Table<IDLast> IDLast { get { return this.GetTable<IDLast>(); } }
        public Table<IPInfo> IPInfo { get { return this.GetTable<IPInfo>(); } }
        public Table<LinkAttr> LinkAttr { get { return this.GetTable<LinkAttr>(); } }
        public Table<LocalPath> LocalPath { get { return this.GetTable<LocalPath>(); } }
        public Table<Message> Message { get { return this.GetTable<Message>(); } }
        public Table<MsgFile> MsgFile { get { return this.GetTable<MsgFile>(); } }
        public Table<MsgUser> MsgUser { get { return this.GetTable<MsgUser>(); } }
        public Table<Project> Project { get { return this.GetTable<Project>(); } }
        public Table<Schedule> Schedule { get { return this.GetTable<Schedule>(); } }
        public Table<Storage> Storage { get { return this.GetTable<Storage>(); } }
        public Table<Task> Task { get { return this.GetTable<Task>(); } }
        public Table<TaskTemp> TaskTemp { get { return this.GetTable<TaskTemp>(); } }
        /// <summary>
        /// The kind "TD" in an entity keyword is looked up here by DefnID.
        /// </summary>
        public Table<TempDefn> TempDefn { get { return this.GetTable<TempDefn>(); } }
        public Table<User> User { get { return this.GetTable<User>(); } }
        public Table<WorkAudit> WorkAudit { get { return this.GetTable<WorkAudit>(); } }
        public Table<WorkFlow> WorkFlow { get { return this.GetTable<WorkFlow>(); } }
        /// <summary>
        /// The kind "WS" in an entity keyword is looked up here by O_stateno.
        /// </summary>
        public Table<WorkState> WorkState { get { return this.GetTable<WorkState>(); } }
        /// <summary>
        /// The kind "WSB" in an entity keyword is looked up here by O_No, through BindOne like the
        /// other direct lookups.
        /// </summary>
        public Table<WorkStateBranch> WorkStateBranch { get { return this.GetTable<WorkStateBranch>(); } }
        public Table<WorkUser> WorkUser { get { return this.GetTable<WorkUser>(); } }
        public Table<DefWorkFlow> DefWorkFlow { get { return this.GetTable<DefWorkFlow>(); } }
        public Table<DefWorkState> DefWorkState { get { return this.GetTable<DefWorkState>(); } }
        public Table<DefPlugin> DefPlugin { get { return this.GetTable<DefPlugin>(); } }
        public Table<ADOCon> ADOCon { get { return this.GetTable<ADOCon>(); } }
    }
}
#pragma warning restore 1591

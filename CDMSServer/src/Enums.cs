// Enums of the data model. Members that name the same thing under two spellings share a value.
// Values fixed by given SQL: enDocStatus.Delete (O_dmsstatus <> 10), enProjectType.Delete
// (O_type <> 12), enObjectType.Project (o_objtype = 1), enAppActiveType (O_actiontype 1/2/3).

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Values start at 1, so 0 is not a named member and a default enUserFlage matches none of
    /// them.
    /// </summary>
    public enum enUserFlage
    {
        Disabled = 1,
        deleted = 2,
        域用户 = 3
    }
}

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Warnning repeats Warn's value and Error continues from it: Debug is 0, Warn and Warnning are
    /// 1, and Error is 2.
    /// </summary>
    public enum enLogLevel
    {
        Debug,
        Warn,
        Warnning = Warn,
        Error
    }

    /// <summary>
    /// Doc is 2 and 0 has no member.
    /// </summary>
    public enum enObjectType
    {
        Project = 1,
        Doc = 2
    }

    public enum enUserGroupMeberType
    {
        User,
        UserGroup
    }

    public enum enUserType
    {
        Default,
        个人
    }

    /// <summary>
    /// An alias does not shift the members after it: project and Project are both 3, and admin
    /// continues at 4, 域组 at 5 and TempGroup at 6.
    /// </summary>
    public enum enGroupType
    {
        Default,
        ordinary,
        constitution,
        project,
        Project = project,
        admin,
        域组,
        TempGroup
    }

    public enum enMsgUserType
    {
        Receiver,
        CC
    }

    /// <summary>
    /// Sync direction of a LocalPath. Each alias names the value that LocalPathManager's list and
    /// LocalPathForm's radio buttons label alike: enFSynFileToServer "S2C", enFSynFileToClient
    /// "C2S", and the RelatedFile values (the form's *Child buttons) "(s)".
    /// </summary>
    public enum enFileSynchr
    {
        /// <summary>
        /// Values run from 0 to 5 in pairs. Each direction has an even value (ToClient 0, ToServer
        /// 2, TwoWay 4), and its RelatedFile variant is that value plus one.
        /// </summary>
        enFSynFileToClient,
        Client2Server = enFSynFileToClient,
        enFSynFileToClientRelatedFile,
        Client2Server_Simple = enFSynFileToClientRelatedFile,
        enFSynFileToServer,
        Server2Client = enFSynFileToServer,
        enFSynFileToServerRelatedFile,
        Server2Client_Simple = enFSynFileToServerRelatedFile,
        enFSynFileTwoWay,
        BothWay = enFSynFileTwoWay,
        enFSynFileTwoWayRelatedFile,
        BothWay_Simple = enFSynFileTwoWayRelatedFile
    }

    /// <summary>Template kind; LIST_PROJECT/LIST_DOCUMENT select the Project/Doc templates.</summary>
    public enum enAttrType
    {
        /// <summary>
        /// Project and its aliases are 0 and Doc and its aliases are 1; Common through
        /// ProjectPageDefn follow from 2 to 8.
        /// </summary>
        Project,
        enAttrType_Project = Project,
        LIST_PROJECT = Project,
        Doc,
        enAttrType_Doc = Doc,
        LIST_DOCUMENT = Doc,
        Common,
        User,
        UserOrGroup,
        SPECIFIC,
        ProjectMenuDefn,
        ProjectPageDefn
    }

    /// <summary>
    /// String is 0, Integer 1, Double 2, Date 3, Bool 4 and List 5; each alias takes the value of
    /// the member just before it.
    /// </summary>
    public enum enDateType
    {
        String,
        Integer,
        Interger = Integer,
        Double,
        Float = Double,
        Date,
        DateTime = Date,
        enDateType_DATE = Date,
        Bool,
        List
    }

    /// <summary>
    /// A document's status. A new (or restored) document is checked in: Init is OFFICE, the
    /// "检入" that the workflow form accepts and that the search form asks for as sysCheckedIn.
    /// </summary>
    public enum enDocStatus
    {
        /// <summary>
        /// Init is 0, LOCK 1, FINAL and its aliases 2, WFFinal 3, OutReturn 4, Hide 5 and Delete
        /// 10; no member has a value from 6 to 9.
        /// </summary>
        Init,
        OFFICE = Init,
        LOCK,
        FINAL,
        Final = FINAL,
        FINALLY = FINAL,
        IN_FINAL = FINAL,
        WFFinal,
        OutReturn,
        Hide,
        Delete = 10
    }

    public enum enProjectType
    {
        /// <summary>
        /// Counting from Local at 0 puts DeleteTreeNode at 11, so Delete's explicit 12 is also its
        /// place in the order. Adding a member before DeleteTreeNode would give DeleteTreeNode the
        /// value 12 as well.
        /// </summary>
        Local,
        Document,
        Query,
        GlobCustom,
        GlobSearch,
        GSearch = GlobSearch,
        UserCustom,
        UserSearch,
        USearch = UserSearch,
        CustomLogical,
        FileLogic,
        SHORTCUT,
        Memory,
        DeleteTreeNode,
        Delete = 12,
        /// <summary>
        /// Members after Delete count on from 12: ShortCutDelete is 13, and so on up to enDevelop
        /// at 20.
        /// </summary>
        ShortCutDelete,
        RemotingDelete,
        RemotingNotConnect,
        ProjectContainsDocuments,
        ProjectContainsChildProjects,
        sysSearchFolder,
        sysSqlFolder,
        enDevelop
    }

    public enum enProjectStatue
    {
        sysNormal,
        sysOutput
    }

    /// <summary>
    /// Values run in declaration order from sysCheckedIn at 0 to sysStatus at 8.
    /// </summary>
    public enum enState
    {
        sysCheckedIn,
        sysCheckedOut,
        sysIsObjBrowse,
        sysLinkedOut,
        sysCheckingIn,
        sysCheckingOut,
        sysCopying,
        sysMoving,
        sysStatus
    }

    /// <summary>
    /// Values run from AttachDoc at 0 to ScheduleRelation at 5.
    /// </summary>
    public enum enAttachFileType
    {
        AttachDoc,
        AttachSQL,
        AttachWorkFlowDoc,
        WorkFlow,
        WorkFlowAttachCDMSObject,
        ScheduleRelation
    }

    public enum enActionType
    {
        /// <summary>
        /// Later members count up from 1 in order, so DefWorkFlowModify is 67, DefWorkStateCreate
        /// 68, DefWorkStateModify 69 and DefWorkStateDelete 70. Inserting a member anywhere shifts
        /// every number after it.
        /// </summary>
        ProjectCreate = 1,
        ProjectModify,
        ProjectDelete,
        ProjectDeleted,
        GroupCreate,
        GroupModify,
        GroupDelete,
        AcceCreate,
        AcceDelete,
        AppCreate,
        AppModify,
        AppDelete,
        CacheCreate,
        CacheModify,
        CacheDelete,
        CacheDocCreate,
        CacheDocModify,
        CacheDocDelete,
        DefExcuteSQLCreate,
        DefExcuteSQLModify,
        DefExcuteSQLDelete,
        DefLogicProjectCreate,
        DefLogicProjectModify,
        DefLogicProjectDelete,
        DefOutFileCreate,
        DefOutFileModify,
        DefOutFileDelete,
        DefStateBranchCreate,
        DefStateBranchModify,
        DefStateBranchDelete,
        DefUserMessageCreate,
        DefUserMessageModify,
        DefUserMessageDelete,
        IPICreate,
        IPIModify,
        IPIDelete,
        ScheduleCreate,
        ScheduleModify,
        ScheduleDelete,
        StorageCreate,
        StorageModify,
        StorageDelete,
        SynchrFileCreate,
        SynchrFileDelete,
        TaskTempCreate,
        TaskTempModify,
        TaskTempDelete,
        TempDefnCreate,
        TempDefnModify,
        TempDefnDelete,
        WorkAuditCreate,
        WorkAuditModify,
        WorkAuditDelete,
        WorkFlowReBack,
        WFRebackWorkFlowCreateProject,
        WFRebackWorkFlowCreateMessage,
        WFRebackWorkFlowCreateTask,
        DocCreate,
        DocModify,
        DocDelete,
        UserCreate,
        UserModify,
        UserDelete,
        WorkFlowCreate,
        WorkFlowModify,
        WorkFlowDelete,
        DefWorkFlowModify,
        DefWorkStateCreate,
        DefWorkStateModify,
        DefWorkStateDelete,
        DefPluginCreate,
        DefPluginModify,
        DefPluginDelete,
        TaskCreate,
        TaskModify,
        TaskDelete
    }

    /// <summary>Audit action type of a workflow start (compared with Audit.O_actiontype).</summary>
    public enum enDBAction
    {
        /// <summary>
        /// The only member, with value 0.
        /// </summary>
        WORKFLOWSTART_ACTION
    }

    /// <summary>Applaction.O_actiontype.</summary>
    public enum enAppActiveType
    {
        Open = 1,
        View = 2,
        RedLine = 3
    }

    public enum enWorkFlowStatus
    {
        /// <summary>
        /// END and Finish are 1 and Delete is 2; 0 has no member.
        /// </summary>
        END = 1,
        Finish = END,
        Delete
    }

    /// <summary>What the logged-in user may do in the current workflow state.</summary>
    public enum enWKUserStatus
    {
        /// <summary>
        /// NoActive is 0, CHECK and its aliases 1, MODIFY and its aliases 2, and VIEW and its
        /// aliases 3.
        /// </summary>
        NoActive,
        CHECK,
        AUDIT = CHECK,
        enDesignAudit = CHECK,
        MODIFY,
        MODIFYDESIGN = MODIFY,
        enDesignModify = MODIFY,
        VIEW,
        WATCH = VIEW,
        enBrowse = VIEW
    }

    public enum enTaskLevel
    {
        TaskLevel_Imp,
        TaskLevel_Nomal,
        TaskLevel_Unused
    }

    public enum enTaskStatus
    {
        /// <summary>
        /// The only member, with value 1; 0 has no member.
        /// </summary>
        Runing = 1
    }

    public enum enLogicType
    {
        GlobalLogic,
        ProjectLogic,
        UserDesktop,
        UserSearch
    }

    public enum enOutPathType
    {
        CreatePathByCDMS,
        FixPlusActPath,
        NoChildPath
    }

    public enum enOutFileType
    {
        NewVersion,
        CreateDirByVersion
    }

    public enum enDataBaseType
    {
        SQLSERVER,
        ORACLE,
        OLEDB,
        Access
    }

    /// <summary>Project.O_iuser1 marks of folders kept from old local projects (0: none).</summary>
    public enum enOldLocalProjectType
    {
        LocalFile = 1,
        LocalProject = 2
    }

    public enum enFileType
    {
        ProjectModifyExcel = 1
    }

    /// <summary>Length limits; the value is the length.</summary>
    public enum enStringMaxLen
    {
        /// <summary>
        /// Cast it to int to use it as a number: (int)enStringMaxLen.WindowsPath is 260.
        /// </summary>
        WindowsPath = 260
    }

    /// <summary>Keys of User.UserCFGList.</summary>
    public enum enUserConfig
    {
        InitTVPosition = 2
    }

    /// <summary>
    /// With no members, a value of this type can still be cast from any int, and its default is 0.
    /// </summary>
    public enum enCDMSObjectStatus
    {
    }

    public enum enProjectManageType
    {
    }

    public enum enDownLoadType
    {
    }
}

/*
 * Holds process-wide state as static fields of Global and a few small holder classes: login
 * connections and data sources, caches of loaded objects, native UI pointers, clipboard and drag
 * lists, Excel interop handles, image-list indices and fixed tree and menu identifiers. The only
 * field with logic of its own is the plug-in folder property, which fills in a default the first
 * time it is read. Every other field keeps its initializer until other code assigns it. Because
 * all of it is static, every reader sees the last write, so the order in which callers assign
 * these values matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Common.ClientModule;
using CDMS_Explorer;

unsafe class Global
{
    /// <summary>
    /// A raw native pointer: the garbage collector neither tracks nor frees what it points to, so
    /// its lifetime is up to whoever assigns it.
    /// </summary>
    public static CFile* logFile;
    public static bool bIsUseRemoting = false;

    public static bool m_bPreviewPluginOK = false;
    /// <summary>
    /// Uses the default string comparer, so keyword keys are case-sensitive, unlike the upper-cased
    /// keys in FilterCondition.gAllCondition.
    /// </summary>
    public static Dictionary<string, int> g_dicKeyWord2Mask = new Dictionary<string, int>();
    public static Dictionary<string, Storage> g_dicMainToCacheStorage = new Dictionary<string, Storage>();

    /// <summary>
    /// Relative registry path with an escaped backslash separator; the key names that follow are
    /// plain names with no separators.
    /// </summary>
    public static string ydRegKey = "SoftWare\\Belneza\\CDMS";
    public static string temDefnKey = "TempDefn";
    public static string ydOutDocKey = "Out Doc";
    public static string ydRegCfgKey = "Config";
    public static string ydRegLastUser = "Last_Login_User";
    public static string ydRegLastDBSource = "Last_Login_DBSource";

    public static List<MELNOVO.CDMS.Server.Project> ProjectList = new List<MELNOVO.CDMS.Server.Project>();

    public static bool DragInExplroer = false;
    public static List<object> DragObjectlist = new List<object>();
    public static bool g_bLastApplyAll = false;
    public static int g_iLastDragSelection = -1;

    public static Hashtable FixParamsList = new Hashtable();
    public static List<string> FixKeys = new List<string>();
    public static List<string> g_lstCurPrjFilename = new List<string>();
    public static List<string> lstOpenedDocID = new List<string>();
    public static List<string> lstDownLoadDoc = new List<string>();
    public static CWnd* g_pMainWnd = null;
    public static List<MELNOVO.CDMS.Server.MsgUser> oldUserMsgList = new List<MELNOVO.CDMS.Server.MsgUser>();
    public static Dictionary<string, int> g_dicUser2NoReadNumber = new Dictionary<string, int>();

    //小助手辅助参数
    public static Dictionary<string, DBSource> g_dicKW2Dbs4MsgDetector = new Dictionary<string, DBSource>();
    public static string mstrPlugInsFolder = "";
    /// <summary>
    /// Resolves the plug-in folder lazily: the first read while the backing field is null or empty
    /// fills it with a plug_ins subfolder of the application startup directory, ending in a
    /// backslash so a file name can be appended directly. Setting null or an empty string brings
    /// that default back on the next read.
    /// </summary>
    public static string strPlugInsFolder
    {
        get
        {
            if (string.IsNullOrEmpty(mstrPlugInsFolder) == true)
                mstrPlugInsFolder = System.Windows.Forms.Application.StartupPath + "\\plug_ins\\";
            return mstrPlugInsFolder;
        }
        set { mstrPlugInsFolder = value; }
    }

    /// <summary>
    /// Lower-case, namespace-qualified names of the server types; a comparison against a real type
    /// name has to lower-case that name first or it will not match.
    /// </summary>
    public static string typeDBSourceStr = "melnovo.cdms.server.dbsource";
    public static string typeProjectStr = "melnovo.cdms.server.project";
    public static string typeDocStr = "melnovo.cdms.server.doc";
    public static string typeMessageStr = "melnovo.cdms.server.message";
    public static string typeMsgUserStr = "melnovo.cdms.server.msguser";
    public static string typeTaskStr = "melnovo.cdms.server.task";
    public static string typeUserCfgStr = "melnovo.cdms.server.usercfg";
    public static string typeUserStr = "melnovo.cdms.server.user";
    public static string typeGroupStr = "melnovo.cdms.server.group";

    public static bool g_bDevComExists = false;
    public static bool g_bFromStartupApp = false;
        
    //文件上传信息
    public static string serverIP = "192.168.1.100";
    /// <summary>
    /// Stays null until a remoting TCP channel is assigned, so code using it must check first.
    /// </summary>
    public static System.Runtime.Remoting.Channels.Tcp.TcpChannel chan = null;
    /// <summary>
    /// Running totals for an upload batch; the size is held in 64 bits so it can exceed the int
    /// limit of 2,147,483,647.
    /// </summary>
    public static int g_iUploadTotalCount=0;
    public static Int64 g_iUploadTotalSize=0;
    public static string firstServerIP = "";

    public static DBManager remoteDBManager = null;
    public static DBManager dbManager = null;
    public static List<DBManager> dbManagerList = new List<DBManager>();
    public static List<DBSource> dbSourceList = new List<DBSource>();
    public static List<string> dbSourceListString = new List<string>();

    /// <summary>
    /// Untyped Hashtables: keys and values are object, so every reader must cast to the type the
    /// writer stored, and a wrong cast only fails at run time.
    /// </summary>
    public static Hashtable treeHashTable = new Hashtable();
    public static Hashtable treeShortCutHashtable = new Hashtable();
    public static Hashtable listHashTable = new Hashtable();
    public static Hashtable listShortCutHashtable = new Hashtable();
    public static Hashtable treeCFTempDefn = new Hashtable();
    public static Hashtable comboCFStorage = new Hashtable();
    public static Hashtable comboDPApplList = new Hashtable();
    public static Hashtable treeCFChangeParent = new Hashtable();
    public static Hashtable listAttrData = new Hashtable();
    public static Hashtable shortCutHashtable = new Hashtable();

    public static List<Doc> openedDocList = new List<Doc>();
    public static Hashtable openedDocs = new Hashtable();

    public static DBSource LocationAfterLoginDBS = null;

    //UI
    public static CYDListView* ydListView=null;
    public static CYDTreeView* ydTreeView=null;
    public static CMainFrame* ydMainFrame=null;

    public static bool g_bFromTreeViewOnTvnSelchanged = false;

    public static bool g_bRemoteModeSetListViewBaseColumn = false;

    //clipboard
    public static MELNOVO.CDMS.Server.Doc copyDoc = null;
    public static MELNOVO.CDMS.Server.Project destinationPrj = null;
    public static List<object> clipboardObjectList = new List<object>();
    /// <summary>
    /// Per-object data caches keyed by project number, document string and data-source instance;
    /// the DBSource key relies on that class's Equals and GetHashCode, which means reference
    /// identity unless the class overrides them.
    /// </summary>
    public static Dictionary<int, CDMSProjectData> Projectx = new Dictionary<int, CDMSProjectData>();
    public static Dictionary<string, CDMSDocData> Docx = new Dictionary<string, CDMSDocData>();
    public static Dictionary<MELNOVO.CDMS.Server.DBSource, CDMSDBSData> DBSourcex = new Dictionary<MELNOVO.CDMS.Server.DBSource, CDMSDBSData>();

    public static Dictionary<string, string> m_dicRefDocDownloadPath = new Dictionary<string, string>();

    //export
    public static List<object> toExportObjectList = new List<object>();
    //save version
    public static User listViewuser = null;

    //excel
    //与Excel相关的全局变量
    public static Microsoft.Office.Interop.Excel.Application appExcel = null;
    /// <summary>
    /// Excel interop handles start null and are shared across the whole process, so one workbook or
    /// sheet reference is visible to every caller at once.
    /// </summary>
    public static Microsoft.Office.Interop.Excel.Workbooks workBooks = null;
    public static Microsoft.Office.Interop.Excel.Workbook workBook = null;
    public static Microsoft.Office.Interop.Excel.Worksheets workSheets = null;
    public static Microsoft.Office.Interop.Excel.Worksheet workSheet = null;
    public static Microsoft.Office.Interop.Excel.Range range = null;

    public static OfficeControl gOfficeCtrl = null;

    public static DBSource exitToExcelDB = null;
    public static string localTempPath = "C:\\localtemp\\";
    //project modify by excel
    //excel工程修改存储(避免重复修改)
    public static Hashtable modifyProjectExcelHash = new Hashtable();

    //global query parameters
    public static string lastProjectCode = null;
    /// <summary>
    /// These start as 0 and null, so readers must treat those values as meaning no previous query
    /// data.
    /// </summary>
    public static int lastProjectNo = 0;
    public static string lastObjectKeyWord = null;
    public static string lastObjectKeyWordChain = null;
    
    //for checkout with other Version Comment
    public static CExMenu pExMenu;
    //全局查询时对文档做出的过滤列表
    public static List<MELNOVO.CDMS.Server.Doc> findedDocs = new List<MELNOVO.CDMS.Server.Doc>();
    //全局查询
    public static MELNOVO.CDMS.Server.Project cParentProject = null;//global search 那边赋值为从根目录往下搜除的，此Project 类型为RootProject;
    public static MELNOVO.CDMS.Server.TempDefn cTempDefn = null; 
    //多次登录
    public static List<LogInDBSource> loginDBSourceList = new List<LogInDBSource>();
    public static UserMessagesForm userMsgForm = null;
    public static PackConfig packConfig = null;
    public static PackConfigManager packConfigMrg = null;
    public static Hashtable pathHashtable = new Hashtable();
    //20130819 前进后退
    public static Stack<Project> g_stLastVisit = new Stack<Project>();
    public static bool g_bFromPrevious = false;

    public static Hashtable timeHashtable = new Hashtable();
    

    public static CGDialog* gDialog = null;

    public static CImageList* gImageList = null;
    public static bool g_bPluginsRunning = false;
    public static bool g_bOnExMenuCmd = false;

    /// <summary>
    /// Image-list indices all start at 0, so until they are assigned every icon resolves to index
    /// 0; fields with no initializer, such as g_iTaskImg_finish, also default to 0 as static ints.
    /// </summary>
    public static int g_iMsgImg = 0;
    public static int g_iMsgImg_unread = 0;
    public static int g_iMsgImg_read = 0;
    public static int g_iMsgImg_sent = 0;
    public static int g_iMsgImg_draft = 0;

    public static int g_iTaskImg = 0;
    public static int g_iTaskImg_draft = 0;
    public static int g_iTaskImg_run = 0;
    public static int g_iTaskImg_finish;
    public static int g_iTaskImg_stop;
    public static int g_iTaskReportImg;

    public static int g_iPrjImg = 0;
    public static int g_iPrjImg_Opened = 0;
    public static int g_iPrjImg_Hide = 0;
    public static int g_iPrjImg_Hide_UnFold = 0;
    public static int g_iPrjImg_Hide_ShortCut = 0;
    public static int g_iPrjImg_Hide_Search = 0;
    public static int g_iPrjImg_Fold_ReadOnly = 0;
    public static int g_iPrjImg_UnFold_ReadOnly = 0;
    public static int g_iPrjImg_Fold_Can_Write = 0;
    public static int g_iPrjImg_UnFold_Can_Write = 0;

    /// <summary>
    /// One index per version letter A to Z plus g_iVersion_Custom, 27 fields in all, each starting
    /// at 0.
    /// </summary>
    public static int g_iVersion_A = 0;
    public static int g_iVersion_B = 0;
    public static int g_iVersion_C = 0;
    public static int g_iVersion_D = 0;
    public static int g_iVersion_E = 0;
    public static int g_iVersion_F = 0;
    public static int g_iVersion_G = 0;
    public static int g_iVersion_H = 0;
    public static int g_iVersion_I = 0;
    public static int g_iVersion_J = 0;
    public static int g_iVersion_K = 0;
    public static int g_iVersion_L = 0;
    public static int g_iVersion_M = 0;
    public static int g_iVersion_N = 0;
    public static int g_iVersion_O = 0;
    public static int g_iVersion_P = 0;
    public static int g_iVersion_Q = 0;
    public static int g_iVersion_R = 0;
    public static int g_iVersion_S = 0;
    public static int g_iVersion_T = 0;
    public static int g_iVersion_U = 0;
    public static int g_iVersion_V = 0;
    public static int g_iVersion_W = 0;
    public static int g_iVersion_X = 0;
    public static int g_iVersion_Y = 0;
    public static int g_iVersion_Z = 0;
    public static int g_iVersion_Custom = 0;

    public static int g_iDocImg = 0;
    public static int g_iUserImg = 0;
    public static int g_iGroupImg = 0;
    public static int g_iPlugImg = 0;
    public static int g_iReduceImg = 0;

    public static int g_iAttachFileMaskImg = 0;
    public static int g_iXrefFileMaskImg = 0;
    public static int g_iXrefFileMaskImgLast = 0;
    public static int g_iRefDocImg = 0;

    public static int g_iAttachFileImg = 0;
    public static int g_iVersionDocImg = 0;

    public static int g_iSumItemImg = 0;

    /// <summary>
    /// Fixed, distinct upper-case identifiers that can serve as unique keys; editing one means
    /// every stored or compared copy must change as well.
    /// </summary>
    public static string tv_srMsg = "CDMS_MSG";
    public static string tv_srMsg_unread= "CDMS_MSG_UNREAD";
    public static string tv_srMsg_read= "CDMS_MSG_READ";
    public static string tv_srMsg_sent= "CDMS_MSG_SENT";
    public static string tv_srMsg_draft= "CDMS_MSG_DRAFT";

    public static string tv_srTask= "CDMS_TASK";
    public static string tv_srTask_draft= "CDMS_TASK_DRAFT";
    public static string tv_srTask_run= "CDMS_TASK_RUN";
    public static string tv_srTask_finish = "CDMS_TASK_FINISH";
    public static string tv_srTask_stop= "CDMS_TASK_STOP";
    public static string tv_srTask_person= "CDMS_TASK_PERSON";
    public static string tv_srTask_manage= "CDMS_TASK_MANAGE";
    public static string tv_srTask_reffer= "CDMS_TASK_REFFER";

    public static string tv_srDocument= "CDMS_DOCUMENT";
    public static string tv_srLogic= "CDMS_LOGIC";
    public static string tv_srDesktop= "CDMS_DESKTOP";
    public static string tv_srQuery= "CDMS_QUERY";
    public static string tv_srGlobalQuery= "CDMS_GLOBALQUERY";
    public static string tv_srPrivateQuery= "CDMS_PRIVATEQUERY";

    /// <summary>
    /// Menu indices in use: Doc 1, Multi 3, Project_Local 4, Msg 8, Task 9, Task_Reffer 10; values
    /// 0, 2 and 5 to 7 are not taken by these fields.
    /// </summary>
    public static int g_iMenuMsg = 8;
    public static int g_iMenuTask = 9;
    public static int g_iMenuTask_Reffer = 10;
    public static int g_iMenuProject_Local = 4;
    public static int g_iMenuDoc = 1;
    public static int g_iMenuMulti = 3;

    /// <summary>
    /// Column layout strings: each bracketed item is a name, optionally followed by a number in
    /// parentheses, and items are joined by colons; the message layout has 7 items and the task
    /// layout 21.
    /// </summary>
    public static string g_strAttrMsg = "[标题(400)]:[§(30)]:[！(30)]:[发件人(200)]:[发送时间]:[状态]:[接收方(200)]";
    public static string g_strAttrTask = "[标题(196)]:[内容]:[类型]:[状态]:[项目代码]:[任务负责人]:[任务级别]:[任务完成级别]:[任务分类描述]:[模板]:[主管]:[备注]:[创建时间]:[实际开始时间]:[实际完成时间]:[计划开始时间]:[计划完成时间]:[计划工日]:[实耗工日]:[进度]:[流程状态]";
    public static uint ID_GOTO_SOURCE_OBJECT = 40000;

    public static string gAutoVue_OutTextPath = "";

    public static string g_sLastPropertyKeyword = "";

    public static DBSource isoTempDBSource=null;
    public static DBSource initListViewDBSource=null;
    public static DBSource ShowDocCountDBSource = null;
    public static DBSource ShowShowDocPathAndSizeDBSource = null;

    public static ImageManager ImageManager = null;

    /// <summary>
    /// Matches one or more consecutive characters outside 0x00 to 0xFF, so any character above
    /// Latin-1, such as a CJK ideograph, is caught; in "ab中文c" the single match is the
    /// two-character run.
    /// </summary>
    public static Regex SBCRegex = new Regex(@"[^\x00-\xff]+");


    //Custom PrintView
    public static Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler gEvent_BeforeExcelWorkBookClose = null;
    public static Microsoft.Office.Interop.Excel.AppEvents_SheetSelectionChangeEventHandler gEvent_SheetSelectionChange = null;
    public static Hashtable PPCRightHashTable = new Hashtable();

    public static string CDMSPipeName = "";
    public static string strACADPipeName = "";
    /// <summary>
    /// -1 marks that no document id has been recorded yet.
    /// </summary>
    public static int UpdateParicalLastDocId = -1;

    public static bool g_bFromLoadingDocList = false;
}



/// <summary>
/// Each Param_ class carries one DBSource in a static slot, so a value is handed over by storing it
/// before the reading code runs; a second store overwrites the first.
/// </summary>
class Param_DoSomethingAfterDBSourceLogin
{
    public static DBSource dbs = null;
}
class Param_DBSourceForPinyin
{
    public static DBSource dbs = null;
}
class Param_DBSourceForTestConnection
{
    public static DBSource dbs = null;
}
class Param_DBSourceForUploading
{
    public static DBSource dbs = null;
}

/// <summary>
/// A button that remembers its header column; -1 and a null pointer mean it is not yet bound to any
/// header.
/// </summary>
unsafe class CSButton : System.Windows.Forms.Button
{
    public int iHeaderCol = -1;
    public CHeaderCtrlEx* pHeaderCtrl=null;
}

/// <summary>
/// The static list and previous column are shared by all instances, and iPreSortCol at -1 means no
/// column has been sorted yet.
/// </summary>
class YDListViewSortData
{
    public static List<YDListViewSortData> gSortDataList = new List<YDListViewSortData>();
    public static int iPreSortCol = -1;

    public string colName = "";
    public string sortType = "";
}

/*
 * Central table of constants shared across the program: window titles, category labels, integer
 * codes for tree node kinds and icon indexes, display-mode flags, user and group type labels, and
 * string arrays that map attribute keywords to Chinese descriptions by position. The class holds
 * no instance state. The arrays are public static fields that are not read-only, so every reader
 * sees the same arrays and any write to them is visible process-wide.
 */
namespace MELNOVO.CDMS.Common
{
    public class GlobalVariable
    {
        //选择关键字的名称
        public const string FormTitle_ProjectKey = "关键字选择（目录关键字）";
        public const string FormTitle_UserKey = "关键字选择（用户关键字）";
        public const string FormTitle_AllKey = "关键字选择(所有关键字)";

        public const string FormTitle_TempDefnSelAll = "模板选择（全部）";
        public const string FormTitle_TempDefnSelPro = "模板选择（目录）";
        public const string FormTitle_TempDefnSelDoc = "模板选择（文档）";

        public const string SelTempDefnKey = "模板关键字";   
        public const string SelProjectAttrKey = "目录属性关键字";
        public const string SelDocAttrKey = "文档属性关键字";
        public const string SelCommonAttrKey = "通用属性关键字";
        public const string SelWorkFlowKey = "流程属性关键字";  

        /// <summary>
        /// FormTitle and MELNOVOTitle hold the same text but are separate fields, so changing one
        /// leaves the other as it is.
        /// </summary>
        public static string FormTitle = "CDMS网络协同工作系统";

        /// <summary>
        /// ProjectAttr_Keyword and ProjectAttr_Desc form a pair: the entry at index i of one is
        /// described by the entry at index i of the other, so index 0 pairs PROJECTNO with its
        /// description and index 39 pairs REFCODE with its. The size 40 is written out, so each
        /// initializer must hold exactly 40 items or the code will not compile. Adding a keyword
        /// means raising both sizes and inserting its description at the same position.
        /// </summary>
        public static string[] ProjectAttr_Keyword = new string[40] { "PROJECTNO", "PROJECTCODE", "PROJECTDESC", "VERSION", "VERSIONSEQ", "PROJECTMGRNO", "PROJECTMGRCODE", "PROJECTMGRDESC", "DEFAULTSTORNO", "DEFAULTSTORCODE", "DEFAULTSTORDESC", "CREATORNO", "CREATORCODE", "CREATORDESC", "CREDATETIME", "UPDATERNO", "UPDATERCODE", "UPDATERDESC", "UPDATETIME", "WorkFlowNO", "WorkFlowCODE", "WorkFlowDESC", "STATENO", "STATECODE", "STATEDESC", "TYPE", "ARCHIVENO", "ARCHIVECODE", "ARCHIVEDESC", "IPNO", "IPCODE", "IPDESC", "SHORTNO", "SHORTCODE", "SHORTDESC", "DEFNNO", "DEFNCODE", "DEFNDESC", "REFID","REFCODE" };
        public static string[] ProjectAttr_Desc = new string[40] { "目录ID", "目录代码", "目录描述", "版本", "版本顺序号", "目录管理员编号", "目录管理员代码", "目录管理员描述", "默认存储空间编号", "默认存储空间代码", "默认存储空间描述", "创建者编号", "创建者代码", "创建者描述", "创建时间", "更新者编号", "更新者代码", "更新者描述", "更新时间", "工作流编号", "工作流代码", "工作流描述", "状态编号", "状态代码", "状态描述", "目录类型", "归档者编号", "归档者代码", "归档者描述", "远程服务器编号", "远程服务器代码", "远程服务器描述", "快捷目录编号", "快捷目录代码", "快捷目录描述", "模板编号", "模板代码", "模板描述", "关联信息ID", "关联信息代码" };

        /// <summary>
        /// DocAttr_Keyword and DocAttr_Desc are paired by position over 59 entries. Keywords such
        /// as PROJECTNO, VERSION and REFCODE also appear in the project list but at other indexes,
        /// for example PROJECTNO is 0 there and 1 here, so an index from one list does not fit the
        /// other.
        /// </summary>
        public static string[] DocAttr_Keyword = new string[59] { "FILENAME", "PROJECTNO", "DOCNO", "DOCCODE", "DOCDESC", "VERSION", "VERSIONSEQ", "MANAGERNO", "MANAGERCODE", "MANAGERDESC", "CREATORNO", "CREATORCODE", "CREATORDESC","CREDATETIME", "UPDATERNO", "UPDATERCODE", "UPDATERDESC", "UPDATETIME","WorkFlowNO", "WorkFlowCODE", "WorkFlowDESC",  "STATENO", "STATECODE", "STATEDESC",  "DMSSTATUS", "DMSUSERNO", "DMSUSERCODE", "DMSUSERDESC", "DMSDATE", "FUPDATETIME", "FUPDATERNO", "FUPDATERCODE", "FUPDATERDESC", "FLOCKERNO", "FLOCKERCODE", "FLOCKERDESC","FLOCKTIME", "SIZE", "FILETYPE", "ITEMTYPE", "ITEMFLAGS", "CONODE", "APPLNO", "APPLCODE", "APPLDESC", "STORNO", "STORCODE", "STORDESC", "IPNO", "IPCODE", "IPDESC", "SHORTNO", "SHORTCODE", "SHORTDESC", "DEFNNO", "DEFNCODE", "DEFNDESC", "REFID", "REFCODE" };
        public static string[] DocAttr_Desc = new string[59] { "文档名称", "目录ID", "文档编号", "文档代码", "文档描述", "版本", "版本顺序号", "管理者编号", "管理者代码", "管理者描述", "创建者编号", "创建者代码", "创建者描述", "创建时间", "更新者编号", "更新者代码", "更新者描述", "更新时间", "工作流编号", "工作流代码", "工作流描述", "状态编号", "状态代码", "状态描述", "文件编辑状态", "文件编辑编号", "文件编辑代码", "文件编辑描述", "文件编辑时间", "文件更新时间", "文件更新者编号", "文件更新者代码", "文件更新者描述", "文件锁定者编号", "文件锁定者代码", "文件锁定者描述", "文件锁定时间", "文件大小", "文件类型", "条目类型", "条目标志", "上传文件机器", "应用程序编号", "应用程序代码", "应用程序描述", "存储空间编号", "存储空间代码", "存储空间描述", "远程服务器编号", "远程服务器代码", "远程服务器描述", "快捷目录编号", "快捷目录代码", "快捷目录描述", "模板编号", "模板代码", "模板描述", "关联信息ID", "关联信息代码" };

        /// <summary>
        /// Fifteen entries paired by index with CommonAttr_Desc. Going by those descriptions, YY is
        /// the year and MM the minute, while MONTH holds the month.
        /// </summary>
        public static string[] CommonAttr_KeyWord = new string[15] { "YY", "MONTH", "DAY", "HH", "MM", "SS", "CURRENTDATE", "YYYYMMDD", "USER_CODE", "USER_DESC", "DBSOURCECODE", "DBSOURCEDESC", "DBCONNECTIONSTRING", "DBAPPSERVERIP", "DBAPPSERVERNAME" };
        public static string[] CommonAttr_Desc = new string[15] { "年", "月", "日", "时", "分", "秒", "当前日期", "年月日", "用户代码", "用户描述", "数据源代码", "数据源描述", "数据源连接字符串", "服务器IP", "服务器名称" };

        /// <summary>
        /// Twenty-four entries paired by index with WorkFlowAttr_Desc. The last five,
        /// WORKSTATEROLE1 to WORKSTATEROLE5, cover reviewers of the first five states only.
        /// </summary>
        public static string[] WorkFlowAttr_KeyWord = new string[24] { "DEFWORKFLOW_CODE", "DEFWORKFLOW_DESC", "WORKFLOW_CODE", "WORKFLOW_DESC", "DefPrevWorkState_CODE", "DefPrevWorkState_DESC", "PrevWorkState_CODE", "PrevWorkState_DESC", "PrevWorkStateRole", "DefCuWorkState_CODE", "DefCuWorkState_DESC", "CuWorkState_CODE", "CuWorkState_DESC", "CuWorkStateRole", "DefNextWorkState_CODE", "DefNextWorkState_DESC", "NextWorkState_CODE", "NextWorkState_DESC", "NextWorkStateRole", "WORKSTATEROLE1", "WORKSTATEROLE2", "WORKSTATEROLE3", "WORKSTATEROLE4", "WORKSTATEROLE5"  };
        public static string[] WorkFlowAttr_Desc = new string[24] { "定义工作流代码", "定义工作流描述", "工作流代码", "工作流描述", "定义上一个工作状态代码", "定义上一个工作状态描述", "上一个工作状态代码", "上一个工作状态描述", "上一个工作状态角色", "定义当前工作状态代码", "定义当前工作状态描述", "当前工作状态代码", "当前工作状态描述", "当前工作状态角色", "定义下一个工作状态代码", "定义下一个工作状态描述", "下一个工作状态代码", "下一个工作状态描述", "下一个工作状态角色", "第一个状态的校审人", "第二个状态的校审人", "第三个状态的校审人", "第四个状态的校审人", "第五个状态的校审人"  };

        /// <summary>
        /// Root node codes run from 0 to 4 and reuse the values 1 to 4 held by the TempDefn key
        /// codes below, so a bare number does not tell which set it came from.
        /// </summary>
        public const int NOKey_TempDefnRoot = 0;

        public const int NOKey_ProjectAttrRoot = 1;
        public const int NOKey_DocAttrRoot = 2;
        public const int NOKey_CommonAttrRoot = 3;
        public const int NOKey_WorkFlowRoot = 4;

        public const int TempDefnProjectKey = 1;
        public const int TempDefnDocKey = 2;
        public const int TempDefnCommonKey = 3;
        public const int TempDefnUserKey = 4;

        /// <summary>
        /// Attribute key codes run from 5 to 8, after the template key codes, so the two sets do
        /// not share values.
        /// </summary>
        public const int ProjectAttrKey = 5;
        public const int DocAttrKey = 6;
        public const int CommonAttrKey = 7;
        public const int WorkFlowAttrKey = 8;

        public const int NOIcon = 0;

        /// <summary>
        /// Each attribute icon shares its number with the matching template icon: ProjectAttrIcon
        /// and TempDefnProjectIcon are both 1. WorkFlowIcon is 5, since 4 is taken by
        /// TempDefnUserIcon.
        /// </summary>
        public const int TempDefnProjectIcon = 1;
        public const int TempDefnDocIcon = 2;
        public const int TempDefnCommonIcon = 3;
        public const int TempDefnUserIcon = 4;

        public const int ProjectAttrIcon = 1;
        public const int DocAttrIcon = 2;
        public const int CommonAttrIcon = 3;
        public const int WorkFlowIcon = 5;

        //默认情况,既显示代码也显示描述
        public const int NeitherCodeOrDesc = 0;
        //只显示代码
        public const int OnlyCode = 1;
        //只显示描述
        public const int OnlyDesc = 2;

        //用户选择窗口标题名称
        public const string SelUser = "用户选择";
        //用户组选择窗口标题名称
        public const string SelGroup = "用户组选择";
        public const string SelUserOrGroup = "用户或用户组选择";
        //用户类型
        public const string User = "用户";
        //用户组类型
        public const string OrgGroup = "组织机构用户组";
        public const string ProGroup = "项目组用户组";
        public const string OrdGroup = "普通用户组";
        public const string AssoGroup = "关联用户组";
        public const string AdminGroup = "系统管理员组";

        /// <summary>
        /// Nine lowercase entries that mix .NET type names with SQL column types. C# string
        /// equality is case-sensitive by default, so a type name must be lowercased before it can
        /// match.
        /// </summary>
        public static string[] NeedYin_DataType = new string[9] { "system.string", "char", "nchar", "ntext", "nvarchar", "text", "system.datetime", "datetime", "smalldatetime" };

        public static string MELNOVOTitle = "CDMS网络协同工作系统";

    }
}

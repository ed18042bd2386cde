using System;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 登陆时的角色
    /// </summary>
    public enum enLoginRole
    {
        /// <summary>
        /// 管理员
        /// </summary>
        ADMIN, USER
    }

    /// <summary>
    /// 激活类型
    /// </summary>
    public enum ActivateType
    {
        /// <summary>
        /// Numbered from zero, so a default-initialised field reads as Default.
        /// </summary>
        Default = 0,
        Search = 1
    }

    /// <summary>
    /// 验证类型
    /// </summary>
    public enum AuthenticateType
    {
        /// <summary>
        /// Numbered from 1, so a zero value, such as a field never set, matches no member.
        /// </summary>
        ADO = 1,
        Path = 2,
        SQL = 3,
        Computer = 4,
        Keyword = 5,
        Expression = 6
    }

    /// <summary>
    /// SQL语句的类型
    /// </summary>
    internal enum SQLType
    {
        /// <summary>
        /// Fixed numbers so stored or passed values keep meaning if members are reordered.
        /// </summary>
        Select = 1,
        Insert = 2,
        Update = 3,
        Delete = 4
    }

    /// <summary>
    /// 回调方法类型
    /// </summary>
    public enum enCallBackType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 在数据库中增加一个对象
        /// </summary>
        InserNewObject,
        /// <summary>
        /// 更新一个对象
        /// </summary>
        UpdateObject,
        /// <summary>
        /// 从数据库中删除一个对象
        /// </summary>
        DeleteObject,
        /// <summary>
        /// 重新连接数据库
        /// </summary>
        UpdateDBSource,
        /// <summary>
        /// 为页面添加项目目录
        /// </summary>
        NormalQuery,
        /// <summary>
        /// 打开项目
        /// </summary>
        ProjectOpen,
        /// <summary>
        /// 打开文档
        /// </summary>
        DocOpen,
        /// <summary>
        /// 从文档历史版本中打开
        /// </summary>
        DocOpenWith,
        /// <summary>
        /// 打开文档红线
        /// </summary>
        DocRedLine,
        /// <summary>
        /// 创建工作流
        /// </summary>
        DocCreateWF,
        /// <summary>
        /// -管理工作流
        /// </summary>
        DocManageWF,
        /// <summary>
        /// 选中文档
        /// </summary>
        DocSelect,
        /// <summary>
        /// 文档检出
        /// </summary>
        DocCheckOut,
        /// <summary>
        /// 文档检入
        /// </summary>
        DocCheckIn,
        /// <summary>
        /// 简单打开文档
        /// </summary>
        DocSimpleOpen,
        /// <summary>
        /// 简单从文档历史版本中打开
        /// </summary>
        DocSimpleOpenWith,
        /// <summary>
        /// 简单打开文档-只读
        /// </summary>
        DocSimpleOpenReadOnly,
        /// <summary>
        /// 简单从文档历史版本中打开-只读
        /// </summary>
        DocSimpleOpenWithReadOnly,
        /// <summary>
        /// 选中文档
        /// </summary>
        DocSelectD,
        /// <summary>
        /// 组件级使用的右键菜单回调
        /// </summary>
        ShowDocMenu,
        /// <summary>
        /// 组件级使用的右键菜单回调
        /// </summary>
        ShowProjectMenu,
        /// <summary>
        /// 获取当前项目对整个系统的影响
        /// </summary>
        GetCurProject,
        /// <summary>
        /// 传递当前文档对象
        /// </summary>
        GetCurDoc,
        /// <summary>
        /// 更新文档一个或者多个字段的值
        /// </summary>
        UpdatePartial
    }

    /// <summary>
    /// 对象过滤查询的类型
    /// </summary>
    public enum enSelectType
    {
        /// <summary>
        /// 用户选词
        /// </summary>
        UserKeyWord = 1,
        /// <summary>
        /// 工程选词
        /// </summary>
        ProjectKeyWord = 2,
        /// <summary>
        /// 所有关键词
        /// </summary>
        AllKeyWord = 3,
        /// <summary>
        /// 项目自定义模版
        /// </summary>
        ProjectTempDefn = 1024 * 2,
        /// <summary>
        /// 文档自定义模版
        /// </summary>
        DocTempDefn = 1024 * 4,
        /// <summary>
        /// 所有自定义
        /// </summary>
        AllTempDefn = ProjectTempDefn | DocTempDefn
    }

    /// <summary>
    /// 调用类型
    /// </summary>
    public enum enCallerName
    {
        /// <summary>
        /// UserAndGroup is User | Group, so it can be tested bitwise against either flag.
        /// </summary>
        User = 1, Group = 2,UserAndGroup = 3
    }

    /// <summary>
    /// 菜单的作用的位置
    /// </summary>
    public enum enMenuPosition
    {
        /// <summary>
        /// 树形项目结构
        /// </summary>
        TVProject,
        /// <summary>
        /// 大图标项目结构
        /// </summary>
        LVProject,
        /// <summary>
        /// 大图标文档结构
        /// </summary>
        LVDoc,
        /// <summary>
        /// 大图标文档与项目结构枚举
        /// </summary>
        LVMultiSelected
    }

    /// <summary>
    /// 下载线程的状态
    /// </summary>
    public enum enMClientStatus
    {
        /// <summary>
        /// 客户端正常工作
        /// </summary>
        Normal,
        /// <summary>
        /// 客户端正在运行
        /// </summary>
        Run,
        /// <summary>
        /// 客户端已暂停
        /// </summary>
        Pause,
        /// <summary>
        /// 客户端已停止
        /// </summary>
        Stop
    }

    /// <summary>
    /// 菜单的状态
    /// </summary>
    public enum enMenuState
    {
        /// <summary>
        /// 可用状态
        /// </summary>
        Enabled,
        /// <summary>
        /// 禁用状态
        /// </summary>
        Disabled,
        /// <summary>
        /// 隐藏状态
        /// </summary>
        Hide
    }

    /// <summary>
    /// 菜单的类型
    /// </summary>
    public enum enMenuType
    {
        /// <summary>
        /// 单菜单
        /// </summary>
        Single,
        /// <summary>
        /// 一级菜单
        /// </summary>
        PopUp,
        /// <summary>
        /// 分割线
        /// </summary>
        Separator
    }
    /// <summary>
    /// 树形目录右键注册位置选项
    /// </summary>
    public enum enTVMenuPosition
    {
        /// <summary>
        /// Default is listed last but has the value 0, so an unset field reads as Default, the
        /// unknown position.
        /// </summary>
        TVDocument = 1,
        TVLogicProject = 2,
        TVUserWorkSpace = 3,
        TVGlobalSearch = 4,
        /// <summary>
        /// Members are numbered explicitly, so new positions must take unused numbers rather than
        /// rely on order.
        /// </summary>
        TVUserSearch=5,
        /// <summary>
        /// Default=0,该位置为被使用未知项目位置
        /// </summary>
        Default = 0
    }
}

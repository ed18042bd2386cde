using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common;
namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 事件定义
    /// </summary>
    public class ServerEvent
    {
        /// <summary>
        /// 子工程列表排序
        /// </summary>
        public delegate List<Project> Server_ChildProjectListCustomOrder(List<Project> lstProjectList);
        /// <summary>
        /// 子工程列表排序事件
        /// </summary>
        public static Server_ChildProjectListCustomOrder ChildProjectListCustomOrder;
    }
}

using System.Collections.Generic;
using System.Drawing;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// What a form or menu asks the main program to do through ExMenu.callTheApp.
    /// </summary>
    public class CallBackParam
    {
        public object Caller;
        public enCallBackType callType = enCallBackType.None;
        public DBSource dbs;
        public List<Doc> dList;
        public List<Project> pList;
        /// <summary>
        /// 0x1: projects, 0x2: documents.
        /// </summary>
        public int mask;
        /// <summary>
        /// Screen position of the context menu (ShowDocMenu, ShowProjectMenu).
        /// </summary>
        public Point docMenuPos;
    }

    /// <summary>
    /// The main program's answer to a CallBackParam.
    /// </summary>
    public class CallBackResult
    {
    }

    /// <summary>
    /// Result of an extension menu command (ExMenu.OnExMenuCmd).
    /// </summary>
    public class MenuCmdResult
    {
    }
}

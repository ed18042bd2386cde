/*
 * Declares the explorer's hook points: one delegate type per event and a public static field of
 * that type to hold the attached handlers. It also declares two payload classes: EMessage for a
 * window message, and MeasureDBSourceArg for a login to be resolved against another system. Every
 * field starts as null, so code raising an event must check for a handler first. Delegates that
 * return bool, or that take ref or out parameters, hand a result back to the raising code.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public class ExploreEvent
    {
        public delegate void AfterDBSourceLogined(DBSource dbs);

        public delegate void BeforeDBSourceLogout(DBSource dbs);

        public delegate void TVSelectedProject(Project project);

        public delegate void DispathExplorerMessages(EMessage msg);
        public delegate void Explorer_GetOtherSystemLoginUser(object obj, MeasureDBSourceArg e);
        public delegate void Explorer_AfterCreateNewObject(object obj);
        public delegate void Explorer_BeforeOpenDoc(Doc doc,  string localFilePath);
        /// <summary>
        /// The ref parameters let a handler replace the application path and parameters held by the
        /// raising code.
        /// </summary>
        public delegate void Explorer_BeforeOpenDocEx(Doc doc, ref string ApplicationPath, ref string ApplicationParameters,bool bOpenWith);
        public delegate void Explorer_AfterDocClosed(Doc doc,  string localFilePath);

        public delegate void Explorer_AfterListViewLoaded();
        /// <summary>
        /// A handler must assign DefWF before it returns, as C# requires of out parameters.
        /// </summary>
        public delegate bool Explorer_BeforeRunWorkFlow(List<Project> ProjectList, List<Doc> DocList, out DefWorkFlow DefWF);
        public delegate bool Explorer_BeforeDragFileToWindows(List<object> ObjectList);
        public delegate bool Explorer_BeforeDoubleClickDoc(Doc doc);
        public delegate bool Explorer_BeforeDeleteDocList(List<Doc> doc);
        public delegate bool Explorer_Startup(List<DBSource> lstdbs);
        /// <summary>
        /// These are plain fields, not events, so any code can assign or replace them. Handlers can
        /// be combined with +=, and for the bool-returning delegates a multicast call returns only
        /// the last handler's result.
        /// </summary>
        public static AfterDBSourceLogined OnDBSourceLogined = null;
        public static BeforeDBSourceLogout OnDBSourceLogout = null;
        public static TVSelectedProject OnTVSelectProject = null;
        public static DispathExplorerMessages OnDispathExplorerMessages = null;
        public static Explorer_GetOtherSystemLoginUser OnMeasureDBLogInUser = null;
        public static Explorer_AfterCreateNewObject OnAfterCreateNewObject = null;
        public static Explorer_BeforeOpenDoc BeforeOpenDoc = null;
        public static Explorer_BeforeOpenDocEx BeforeOpenDocEx = null;
        public static Explorer_AfterDocClosed AfterClosedDoc = null;
        public static Explorer_AfterListViewLoaded AfterListViewLoaded = null;
        public static Explorer_BeforeRunWorkFlow BeforeRunWorkFlow = null;
        public static Explorer_BeforeDragFileToWindows BeforeDragFileToWindows = null;
        public static Explorer_BeforeDoubleClickDoc BeforeDoubleClickDoc = null;
        public static Explorer_BeforeDeleteDocList BeforeDeleteDocList = null;
        public static Explorer_Startup Startup = null;
        
    }

    /// <summary>
    /// Carries the fields of a Win32 window message: the window handle, the message id and its two
    /// parameters.
    /// </summary>
    public class EMessage
    {
        public IntPtr hwnd;
        public IntPtr lParam;
        public int message;
        public IntPtr wParam;
        /// <summary>
        /// 额外添加的一个结果参数
        /// </summary>
        public IntPtr result;
    }
    /// <summary>
    /// Passed to OnMeasureDBLogInUser handlers together with a sender object. The user code and the
    /// password default to empty strings, not null.
    /// </summary>
    public class MeasureDBSourceArg : EventArgs
    {
        private DBSource dbs = null;

        private string inputUserCode = "";

        private string inputPwd = "";

        private System.Collections.Hashtable userHash = new System.Collections.Hashtable();

        public DBSource DBSource
        {
            get
            {
                return this.dbs;
            }
            set
            {
                this.dbs = value;
            }

        }
        /// <summary>
        /// 输入的用户名
        /// </summary>
        public string InputUserCode
        {
            get
            {
                return this.inputUserCode;
            }
            set
            {
                this.inputUserCode = value;
            }
        }

        /// <summary>
        /// 输入用户对应的密码
        /// </summary>
        public string InputUserPwd
        {
            get
            {
                return this.inputPwd;
            }
            set
            {
                this.inputPwd = value;
            }
        }
        /// <summary>
        /// 对应的其它系统的用户值对集合
        /// </summary>
        public System.Collections.Hashtable UserHash
        {
            // There is no setter, but handlers can fill the table itself. It is created with the
            // object and the private field is never reassigned, so it is never null.
            get { return userHash; }
        }


    }
}

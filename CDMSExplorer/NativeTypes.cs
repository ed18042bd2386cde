// Opaque stand-ins for the native (MFC / program) types that the managed files of CDMSExplorer name only
// through pointers; their layouts and code are in the native part, which is not built (README).
#pragma warning disable CS0626
public struct CWnd { }
public struct CFile { }
public struct CImageList { }
public struct CMainFrame { }
public struct CYDListView { }
public struct CYDTreeView { }
public struct CYDMenu { }
public struct CGDialog { }
public struct CHeaderCtrlEx { }
public struct CCreateProjectSheet { }
public struct _ExMenuDllInfo { }

/// <summary>The form Global.userMsgForm names; no file declares it and nothing built uses it.</summary>
class UserMessagesForm : System.Windows.Forms.Form { }

/// <summary>
/// Native functions of Module1 that the managed files call and that exist nowhere (bodies not shipped).
/// </summary>
internal static unsafe class Module1
{
    internal static extern void mac(_ExMenuDllInfo* p, uint flags);
    internal static extern void ozy(ATL.bm* target, ATL.bm* source);
    internal static extern void paw(ATL.bm* target);
    internal static extern void qho(CPPHtmlDrawer._STRUCT_TAGPROP* target, CPPHtmlDrawer._STRUCT_TAGPROP* source);
    internal static extern void qhn(CPPHtmlDrawer._STRUCT_TAGPROP* target);
    internal static extern void ljk(CDMSClient._bstr_t* b, CDMSClient._bstr_t* c);
    internal static extern void ljy(CDMSClient._bstr_t* b);
}

namespace CDMS_Explorer
{
    partial class ImageManager
    {
        /// <summary>Fills the native image lists (native part, not shipped).</summary>
        private extern int LoadImages();
    }
}

namespace MELNOVO.DigitalFactory.CDMS
{
    partial class CDoc
    {
        /// <summary>The full overload the two-argument DownLoad calls (native part, not shipped).</summary>
        public extern bool DownLoad(string localFilePath, MELNOVO.CDMS.Server.enDownLoadType downloadType, int flag);
    }
}

namespace MELNOVO.DigitalFactory.Model { }
#pragma warning restore CS0626

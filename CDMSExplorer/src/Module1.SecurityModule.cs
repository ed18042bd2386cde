/*
 * Provides the startup and shutdown steps of a mixed managed and native module, together with the
 * MFC-side handlers of its security dialogs and an access-rights merge. Initialize increments cm
 * inside a constrained region. DomainUnload and Cleanup decrement it and run the app-domain exit
 * callbacks, and only the call that reaches zero goes on to the process-wide step. The
 * fixed-address statics hold the progress flags and the exit-table pointers, which are stored
 * encoded. GlobalLock and GlobalUnlock guard work with a monitor, and AtExitRefCount counts its
 * users. The remaining methods reach MFC objects through fixed byte offsets, bind dialog controls,
 * send window messages and reconcile AcceData lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Each static below carries FixedAddressValueType, so the runtime keeps it at one address for
	/// its whole lifetime and native code may hold a pointer to it. Uninitialized changes from 0 to
	/// 1 in DomainUnload through Interlocked.Exchange, and only ResetUninitialized sets it back to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int Uninitialized;

	/// <summary>
	/// In the methods here this is only ever written by ResetVtablesState, which sets it to
	/// NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State VtablesState;

	/// <summary>
	/// In the methods here this is only written by ResetIsDefaultDomain, which sets it to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool IsDefaultDomain;

	/// <summary>
	/// In the methods here this is only written by ResetNativeState, which sets it to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State NativeState;

	/// <summary>
	/// DomainUnload does nothing while this is 0, so unload teardown depends on it having been set
	/// to a non-zero value. ResetInitialized puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int Initialized;

	/// <summary>
	/// Reset to NotStarted by ResetPerProcessState, independently of PerAppDomainState.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State PerProcessState;

	/// <summary>
	/// Reset to NotStarted by ResetPerAppDomainState, independently of PerProcessState.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State PerAppDomainState;

	/// <summary>
	/// Capacity of the app-domain exit table, counted in 4-byte slots. _initatexit_app_domain sets
	/// it to 32 when it allocates the 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit table. The stored value is the output of _encode_pointer, so it
	/// must pass through _decode_pointer before anything dereferences it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// End of the used part of the same table, also encoded. _initatexit_app_domain sets it equal
	/// to the start, which marks the table as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Holds the raw value of a GCHandle, not an object address. GetLockHandle turns it back into a
	/// GCHandle, and null means no handle is stored. AddLockRef sets it to null before it creates a
	/// new lock object.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* AtExitLock;

	/// <summary>
	/// Counts calls to AllocGlobalLock that DeallocGlobalLock has not yet matched. AddLockRef
	/// resets it to 0 whenever it creates a new lock object, and DeallocGlobalLock calls mw() when
	/// the count falls to exactly 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int AtExitRefCount;

	/// <summary>
	/// Carries MethodImplOptions.Unmanaged and no DllImport attribute, so its body is unmanaged
	/// code in this module. PostDllMainConstruct calls it with 1 as the second argument and
	/// PostDllMainDestruct with 0; both pass a null third argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int InternalDllMain(HINSTANCE__* arg0, uint arg1, void* arg2);

	/// <summary>
	/// Its result becomes the first int of a PostDllMain token. A non-zero value there is what
	/// makes the construct and destruct methods forward to InternalDllMain.
	/// </summary>
	[DllImport("api-ms-win-core-libraryloader-l1-2-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AfxIsModuleDll();

	/// <summary>
	/// The handle this returns is stored at offset 4 of the PostDllMain token, so the later detach
	/// call reuses it.
	/// </summary>
	[DllImport("api-ms-win-core-libraryloader-l1-2-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* AfxGetInstanceHandleHelper();

	/// <summary>
	/// Called with a null handle: with 1 as the second argument by PostRawDllMainConstruct and
	/// InitializeRawDllMain, and with 0 by UninitializeRawDllMain.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int RawDllMain(HINSTANCE__* arg0, uint arg1, void* arg2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("api-ms-win-crt-runtime-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int arg0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	/// <summary>
	/// ProgressBarFormOnTimer calls this with 200, which blocks the calling thread for that many
	/// milliseconds before the dialog ends.
	/// </summary>
	[DllImport("api-ms-win-core-synch-l1-2-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint arg0);

	/// <summary>
	/// Initialize reports load failures through this two-argument overload. It passes the message
	/// currently held in the GC root, together with the caught exception or null.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string arg0, Exception arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void InitializeModuleUninitializer();

	/// <summary>
	/// Cleanup calls this when teardown after a failed load throws in turn. The original load
	/// exception goes first, and the cleanup exception, or null, goes second.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowNestedModuleLoadException(Exception arg0, Exception arg1);

	/// <summary>
	/// InitializeUninitializer passes a delegate for DomainUnload here.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterModuleUninitializer(EventHandler arg0);

	/// <summary>
	/// UninitializeDefaultDomain calls this only when cp is set, and then resets the native startup
	/// state.
	/// </summary>
	[DllImport("api-ms-win-crt-runtime-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("api-ms-win-crt-runtime-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain store the start of each exit table only in the form
	/// this returns.
	/// </summary>
	[DllImport("api-ms-win-crt-utility-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encode_pointer(void* arg0);

	/// <summary>
	/// Counterpart of _encode_pointer. Any code that walks an exit table has to decode its start
	/// and end pointers with this first.
	/// </summary>
	[DllImport("api-ms-win-crt-utility-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _decode_pointer(void* arg0);

	[DllImport("api-ms-win-crt-utility-l1-1-0.dll", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* arg0);

	/// <summary>
	/// Each ThisCall import in this list takes the native object as its first argument, which is
	/// passed as the this pointer, followed by the other arguments in declaration order. StdCall
	/// imports take no object, and Cdecl imports use the C convention. The declared convention must
	/// match the native function, or the stack is left unbalanced.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* PageOnWizardFinishEx(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnWizardFinish(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnWizardNext(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnWizardBack(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnQueryCancel(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnApply(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnKillActive(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PageOnReset(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnSetActive(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogPreInitDialog(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PageOnCancel(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PageOnOK(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogOnSetFont(CDialog* arg0, CFont* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogDoModal(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogCreateIndirect(CDialog* arg0, DLGTEMPLATE* arg1, CWnd* arg2, void* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogCreateIndirect(CDialog* arg0, void* arg1, CWnd* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogCreate(CDialog* arg0, char* arg1, CWnd* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _AFX_OCC_DIALOG_INFO* DialogGetOccDialogInfo(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogSetOccDialogInfo(CDialog* arg0, _AFX_OCC_DIALOG_INFO* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogContinueModal(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PagePreTranslateMessage(CPropertyPage* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PageOnNotify(CPropertyPage* arg0, uint arg1, int arg2, int* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogOnCmdMsg(CDialog* arg0, uint arg1, int arg2, void* arg3, AFX_CMDHANDLERINFO* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.h* StringConstruct(ATL.h* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.ac* SimpleStringConstruct(ATL.ac* arg0, ATL.IAtlStringMgr* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SimpleStringDestroy(ATL.ac* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StringDestroy(ATL.h* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* SimpleStringGetString(ATL.ac* arg0);

	/// <summary>
	/// The shorter TreeInsertItem overloads forward here. They fill the second argument with a mask
	/// and pass zero for the three arguments between the selected image and the parent handle.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _TREEITEM* TreeInsertItem(CTreeCtrl* arg0, uint arg1, char* arg2, int arg3, int arg4, uint arg5, uint arg6, int arg7, _TREEITEM* arg8, _TREEITEM* arg9);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CImageList* ImageListFromHandle(_IMAGELIST* arg0);

	/// <summary>
	/// Every small wrapper below calls this with the window handle read from offset 32 of an MFC
	/// object. wParam is declared uint and lParam int, so pointers are passed as 32-bit integers,
	/// and the int result is cast back to a handle or pointer by the caller.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SendMessageW(HWND__* arg0, uint arg1, uint arg2, int arg3);

	/// <summary>
	/// WndGetParent passes the result of GetParent straight into this to obtain a CWnd wrapper for
	/// the parent window.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CWnd* WndFromHandle(HWND__* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HWND__* GetParent(HWND__* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogOnInitDialog(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* DialogGetThisMessageMap();

	/// <summary>
	/// Each DoDataExchange method calls this with a dialog item ID and the address of a control
	/// object embedded in the page or form.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DDX_Control(CDataExchange* arg0, int arg1, CWnd* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CWnd* WndGetOwner(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndFinalize(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* TreeGetRuntimeClass(CTreeCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void TreeDestroy(CTreeCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetOnCmdMsg(CCmdTarget* arg0, uint arg1, int arg2, void* arg3, AFX_CMDHANDLERINFO* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndOnFinalRelease(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetIsInvokeAllowed(CCmdTarget* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetGetDispatchIID(CCmdTarget* arg0, _GUID* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint CmdTargetGetTypeInfoCount(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CTypeLibCache* CmdTargetGetTypeLibCache(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetGetTypeLib(CCmdTarget* arg0, uint arg1, ITypeLib** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* TreeGetMessageMap(CTreeCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_OLECMDMAP* CmdTargetGetCommandMap(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_DISPMAP* CmdTargetGetDispatchMap(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_CONNECTIONMAP* CmdTargetGetConnectionMap(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_INTERFACEMAP* WndGetInterfaceMap(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_EVENTSINKMAP* CmdTargetGetEventSinkMap(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetOnCreateAggregates(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern IUnknown* CmdTargetGetInterfaceHook(CCmdTarget* arg0, void* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CmdTargetGetExtraConnectionPoints(CCmdTarget* arg0, CPtrArray* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern IConnectionPoint* CmdTargetGetConnectionHook(CCmdTarget* arg0, _GUID* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndPreSubclassWindow(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreate(CWnd* arg0, char* arg1, char* arg2, uint arg3, tagRECT* arg4, CWnd* arg5, uint arg6, CCreateContext* arg7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreateEx(CWnd* arg0, uint arg1, char* arg2, char* arg3, uint arg4, tagRECT* arg5, CWnd* arg6, uint arg7, void* arg8);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreateEx(CWnd* arg0, uint arg1, char* arg2, char* arg3, uint arg4, int arg5, int arg6, int arg7, int arg8, HWND__* arg9, HMENU__* arg10, void* arg11);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndDestroyWindow(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndPreCreateWindow(CWnd* arg0, tagCREATESTRUCTW* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndCalcWindowRect(CWnd* arg0, tagRECT* arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CMenu* WndGetMenu(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndSetMenu(CWnd* arg0, CMenu* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnToolHitTest(CWnd* arg0, CPoint arg1, tagTOOLINFOW* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CScrollBar* WndGetScrollBarCtrl(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndWinHelp(CWnd* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndHtmlHelp(CWnd* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndWinHelpInternal(CWnd* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndContinueModal(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndEndModalLoop(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndEnsureStdObj(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleParent(CWnd* arg0, IDispatch** arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleChildCount(CWnd* arg0, int* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleChild(CWnd* arg0, tagVARIANT arg1, IDispatch** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleName(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleValue(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleDescription(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleRole(CWnd* arg0, tagVARIANT arg1, tagVARIANT* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleState(CWnd* arg0, tagVARIANT arg1, tagVARIANT* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleHelp(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleHelpTopic(CWnd* arg0, char** arg1, tagVARIANT arg2, int* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleKeyboardShortcut(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleFocus(CWnd* arg0, tagVARIANT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleSelection(CWnd* arg0, tagVARIANT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndGetAccessibleDefaultAction(CWnd* arg0, tagVARIANT arg1, char** arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndAccessibleSelect(CWnd* arg0, int arg1, tagVARIANT arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndAccessibleLocation(CWnd* arg0, int* arg1, int* arg2, int* arg3, int* arg4, tagVARIANT arg5);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndAccessibleNavigate(CWnd* arg0, int arg1, tagVARIANT arg2, tagVARIANT* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndAccessibleHitTest(CWnd* arg0, int arg1, int arg2, tagVARIANT* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndAccDoDefaultAction(CWnd* arg0, tagVARIANT arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndPutAccName(CWnd* arg0, tagVARIANT arg1, char* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndPutAccValue(CWnd* arg0, tagVARIANT arg1, char* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndSetProxy(CWnd* arg0, IAccessibleProxy* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreateAccessibleProxy(CWnd* arg0, uint arg1, int arg2, int* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnCommand(CWnd* arg0, uint arg1, int arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnNotify(CWnd* arg0, uint arg1, int arg2, int* arg3);

	/// <summary>
	/// WndBeginModalState calls this with 0 and WndEndModalState with 1, both on the window handle
	/// at offset 32.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int EnableWindow(HWND__* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndPreTranslateMessage(CWnd* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnAmbientProperty(CWnd* arg0, COleControlSite* arg1, int arg2, tagVARIANT* arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndWindowProc(CWnd* arg0, uint arg1, uint arg2, int arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnWndMsg(CWnd* arg0, uint arg1, uint arg2, int arg3, int* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndDefWindowProc(CWnd* arg0, uint arg1, uint arg2, int arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void WndPostNcDestroy(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndOnChildNotify(CWnd* arg0, uint arg1, uint arg2, int arg3, int* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCheckAutoCenter(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndIsFrameWnd(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreateControlContainer(CWnd* arg0, COleControlContainer** arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndCreateControlSite(CWnd* arg0, COleControlContainer* arg1, COleControlSite** arg2, uint arg3, _GUID* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndSetOccDialogInfo(CWnd* arg0, _AFX_OCC_DIALOG_INFO* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _AFX_OCC_DIALOG_INFO* WndGetOccDialogInfo(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PageDestroy(CPropertyPage* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CPropertyPage* PageConstruct(CPropertyPage* arg0, uint arg1, uint arg2, uint arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* PropertyPageGetThisClass();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* LocalFree(void* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DeleteArray(void* arg0);

	/// <summary>
	/// ObjectDelete forwards to this with the pointer unchanged.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SheetDestroy(CPropertySheet* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetDoModal(CPropertySheet* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetOnInitDialog(CPropertySheet* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetCreate(CPropertySheet* arg0, CWnd* arg1, uint arg2, uint arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetPreTranslateMessage(CPropertySheet* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetOnCommand(CPropertySheet* arg0, uint arg1, int arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetContinueModal(CPropertySheet* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SheetOnCmdMsg(CPropertySheet* arg0, uint arg1, int arg2, void* arg3, AFX_CMDHANDLERINFO* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* SheetGetThisMessageMap();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CPropertySheet* SheetConstruct(CPropertySheet* arg0, char* arg1, CWnd* arg2, uint arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern eActCtxResult AfxActivateActCtxWrapper(void* arg0, uint* arg1);

	/// <summary>
	/// DllIsolationWrapperGetModuleHandle tries this first and falls back to LoadLibraryW only when
	/// it returns null.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* GetModuleHandleW(char* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* LoadLibraryW(char* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* SimpleStringToPointer(ATL.ac* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowInvalidArgException();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetLastError();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AfxDeactivateActCtx(uint arg0, uint arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetLastError(uint arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MODULE_STATE* AfxGetModuleState();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HICON__* LoadIconW(HINSTANCE__* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* AfxFindResourceHandle(char* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ImageListCreate(CImageList* arg0, int arg1, int arg2, uint arg3, int arg4, int arg5);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CImageList* ImageListConstruct(CImageList* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SheetAddPage(CPropertySheet* arg0, CPropertyPage* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SheetCommonConstruct(CPropertySheet* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* PropertySheetGetThisClass();

	/// <summary>
	/// Written with @ because new is a C# keyword. ObjectNew forwards its size argument here
	/// unchanged.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(uint arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogOnOK(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogOnCancel(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DialogPreTranslateMessage(CDialog* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndDefault(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogEndDialog(CDialog* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* WndGetThisMessageMap();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* StaticGetRuntimeClass(CStatic* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StaticDestroy(CStatic* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StaticOnChildNotify(CStatic* arg0, uint arg1, uint arg2, int arg3, int* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StaticCreate(CStatic* arg0, char* arg1, uint arg2, tagRECT* arg3, CWnd* arg4, uint arg5);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StaticDrawItem(CStatic* arg0, tagDRAWITEMSTRUCT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* ProgressGetRuntimeClass(CProgressCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ProgressDestroy(CProgressCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* WndGetMessageMap(CWnd* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ProgressCreate(CProgressCtrl* arg0, uint arg1, tagRECT* arg2, CWnd* arg3, uint arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ProgressCreateEx(CProgressCtrl* arg0, uint arg1, uint arg2, tagRECT* arg3, CWnd* arg4, uint arg5);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DialogDestroy(CDialog* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CDialog* DialogConstruct(CDialog* arg0, uint arg1, CWnd* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* DialogGetThisClass();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int TreeSetItem(CTreeCtrl* arg0, _TREEITEM* arg1, uint arg2, char* arg3, int arg4, int arg5, uint arg6, uint arg7, int arg8);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* PageGetThisMessageMap();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* WinAppGetThisClass();

	/// <summary>
	/// Like InternalDllMain, this has an unmanaged body in this module, since no DllImport
	/// attribute names a library for it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MODULE_STATE* AfxGetStaticModuleState();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MAINTAIN_STATE2* MaintainStateConstruct(AFX_MAINTAIN_STATE2* arg0, AFX_MODULE_STATE* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AfxMessageBox(char* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _TREEITEM* TreeHitTest(CTreeCtrl* arg0, CPoint arg1, uint* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ScreenToClient(HWND__* arg0, tagPOINT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetCursorPos(tagPOINT* arg0);

	/// <summary>
	/// The page handlers call this with 1 to copy control states into their int fields, and with 0
	/// to write the fields back to the controls.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndUpdateData(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ListSetColumnWidth(CListCtrl* arg0, int arg1, int arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ListDeleteColumn(CListCtrl* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ListInsertItem(CListCtrl* arg0, uint arg1, int arg2, char* arg3, uint arg4, uint arg5, int arg6, int arg7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.h* StringConstruct(ATL.h* arg0, ATL.h* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.h* StringConstruct(ATL.h* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ListInsertColumn(CListCtrl* arg0, int arg1, char* arg2, int arg3, int arg4, int arg5);

	/// <summary>
	/// Every check handler on the security pages calls this with 1 after it changes a field.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PageSetModified(CPropertyPage* arg0, int arg1);

	/// <summary>
	/// Exchanges a checkbox state with an int field. The page DoDataExchange methods pass the
	/// address of a field at a fixed offset in the page.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DDX_Check(CDataExchange* arg0, int arg1, int* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ImageListCreate(CImageList* arg0, uint arg1, int arg2, int arg3, uint arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ImageListDestroy(CImageList* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* ListGetRuntimeClass(CListCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ListDestroy(CListCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* ListGetMessageMap(CListCtrl* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ListOnChildNotify(CListCtrl* arg0, uint arg1, uint arg2, int arg3, int* arg4);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ListDrawItem(CListCtrl* arg0, tagDRAWITEMSTRUCT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CMenu* MenuFromHandle(HMENU__* arg0);

	/// <summary>
	/// MenuGetSubMenu passes the HMENU read from offset 4 of a CMenu to this and wraps the result
	/// with MenuFromHandle.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HMENU__* GetSubMenu(HMENU__* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int MenuTrackPopupMenu(CMenu* arg0, uint arg1, int arg2, int arg3, CWnd* arg4, tagRECT* arg5);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ClientToScreen(HWND__* arg0, tagPOINT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int MenuAttach(CMenu* arg0, HMENU__* arg1);

	/// <summary>
	/// MenuLoadMenu loads the menu with the module handle returned by AfxFindResourceHandle and
	/// attaches the result to a CMenu.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HMENU__* LoadMenuW(HINSTANCE__* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* MenuGetRuntimeClass(CMenu* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int MenuDestroyMenu(CMenu* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MenuDrawItem(CMenu* arg0, tagDRAWITEMSTRUCT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MenuMeasureItem(CMenu* arg0, tagMEASUREITEMSTRUCT* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndShowWindow(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CWnd* WndGetDlgItem(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WndEnableWindow(CWnd* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppExitInstance(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* AppLoadAppLangResourceDll(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppWinHelp(CWinApp* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppHtmlHelp(CWinApp* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppWinHelpInternal(CWinApp* arg0, uint arg1, uint arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppRegisterWithRestartManager(CWinApp* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppDoWaitCursor(CWinApp* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppDoMessageBox(CWinApp* arg0, char* arg1, uint arg2, uint arg3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppSaveAllModified(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppSupportsRestartManager(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppAddToRecentFileList(CWinApp* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CDocument* AppOpenDocumentFile(CWinApp* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppRun(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppInitApplication(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppOnHelp(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ThreadDelete(CWinThread* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CWnd* ThreadGetMainWnd(CWinThread* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ThreadProcessMessageFilter(CWinThread* arg0, int arg1, tagMSG* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppProcessWndProcException(CWinApp* arg0, CException* arg1, tagMSG* arg2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppRestartInstance(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ThreadPreTranslateMessage(CWinThread* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppOnIdle(CWinApp* arg0, int arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ThreadPumpMessage(CWinThread* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ThreadIsIdleMessage(CWinThread* arg0, tagMSG* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppGetApplicationRestartFlags(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_INTERFACEMAP* CmdTargetGetInterfaceMap(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void CmdTargetOnFinalRelease(CCmdTarget* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CRuntimeClass* AppGetRuntimeClass(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AppInitInstance(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void AppDestroy(CWinApp* arg0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern CWinApp* AppConstruct(CWinApp* arg0, char* arg1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern AFX_MSGMAP* AppGetThisMessageMap();

	/// <summary>
	/// Fills a PostDllMain token with two ints: the result of AfxIsModuleDll at offset 0 and the
	/// instance handle at offset 4. The initial write of 0 is replaced at once by the
	/// AfxIsModuleDll result.
	/// </summary>
	internal unsafe static PostDllMain* PostDllMainConstruct(PostDllMain* unloadToken)
	{
		*(int*)unloadToken = 0;
		*(int*)unloadToken = AfxIsModuleDll();
		// The handle is stored as an int at offset 4, which works only when a handle fits in 4
		// bytes, as in a 32-bit process.
		HINSTANCE__* intPtr = AfxGetInstanceHandleHelper();
		*(int*)((byte*)unloadToken + 4) = (int)intPtr;
		// DllMain is forwarded only when the module is a DLL; for an executable this constructor
		// does nothing beyond recording the two values.
		if (*(int*)unloadToken != 0)
		{
			// Forwards with 1 as the reason and no reserved pointer; PostDllMainDestruct later
			// makes the matching call with 0.
			InternalDllMain(intPtr, 1u, null);
		}
		// Returns the same pointer it was given, the way a native constructor does.
		return unloadToken;
	}

	internal unsafe static void PostDllMainDestruct(PostDllMain* unloadToken)
	{
		// The detach uses the handle saved at construction, not a fresh lookup, so the attach and
		// detach calls always pass the same instance.
		if (*(int*)unloadToken != 0)
		{
			InternalDllMain((HINSTANCE__*)(*(int*)((byte*)unloadToken + 4)), 0u, null);
		}
	}

	/// <summary>
	/// Unlike PostDllMainConstruct, this neither checks AfxIsModuleDll nor writes to the token.
	/// RawDllMain is always called, with a null handle.
	/// </summary>
	internal unsafe static PostRawDllMain* PostRawDllMainConstruct(PostRawDllMain* unloadToken)
	{
		RawDllMain(null, 1u, null);
		return unloadToken;
	}

	/// <summary>
	/// The call with 1 completes before UninitializeRawDllMain is handed to _atexit_m, so the
	/// handler holding the matching call with 0 is passed on only after the first call has
	/// returned.
	/// </summary>
	internal unsafe static void InitializeRawDllMain()
	{
		RawDllMain(null, 1u, null);
		_atexit_m(&UninitializeRawDllMain);
	}

	internal unsafe static void UninitializeRawDllMain()
	{
		RawDllMain(null, 0u, null);
	}

	/// <summary>
	/// Returns false only while __native_dllmain_reason holds 1 or 0, the values passed to
	/// InternalDllMain on construct and destruct, and __native_vcclrit_reason is uint.MaxValue.
	/// Examples: a dllmain reason of 1 with a vcclrit reason of MaxValue gives false; a dllmain
	/// reason of 2 gives true; a dllmain reason of MaxValue gives true without the other field
	/// being read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Ignores the cookie and always returns 0. It has the same void-pointer-to-int shape as
	/// UninitializeDefaultDomain.
	/// </summary>
	internal unsafe static int DoNothing(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		// Initialization is needed when one path has not finished initializing, or when the other
		// path has not run and native startup has not begun.
		return (lo() && !cj) || (lp() && !cl && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	/// <summary>
	/// Each Reset method below writes one static back to its starting value (0, false or
	/// NotStarted) and touches nothing else. None of them takes the global lock.
	/// </summary>
	internal static void ResetInitialized()
	{
		Initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		Uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		IsDefaultDomain = false;
	}

	internal static void ResetPerProcessState()
	{
		PerProcessState = b.Progress.State.NotStarted;
	}

	internal static void ResetNativeState()
	{
		NativeState = b.Progress.State.NotStarted;
	}

	internal static void ResetPerAppDomainState()
	{
		PerAppDomainState = b.Progress.State.NotStarted;
	}

	internal static void ResetVtablesState()
	{
		VtablesState = b.Progress.State.NotStarted;
	}

	/// <summary>
	/// The message is stored before the next call. If that call throws and the exception reaches
	/// Initialize, the load failure is reported with this stage's text.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(b.LanguageSupport* i)
	{
		GcRootAssign((c*)i, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		lr();
	}

	/// <summary>
	/// Registers DomainUnload as the unload handler. The message assigned first is the one reported
	/// if the registration throws and the exception reaches Initialize.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(b.LanguageSupport* i)
	{
		GcRootAssign((c*)i, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	/// <summary>
	/// Runs the app-domain exit callbacks. Cleanup calls this after it decrements cm, the same
	/// order DomainUnload uses.
	/// </summary>
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	internal unsafe static int UninitializeDefaultDomain(void* cookie)
	{
		// The process-exit callbacks run before the flags are cleared. The runtime exit runs and
		// the native startup state resets only if this module started the runtime (cp).
		_exit_callback();
		// cj is cleared right after the callbacks, whether or not cp is set.
		cj = false;
		if (cp)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			cp = false;
		}
		// cl is cleared on every call, whether or not the cp branch ran. The cookie is never read,
		// and the result is always 0.
		cl = false;
		return 0;
	}

	/// <summary>
	/// The reliability contract declares that the method will not corrupt state, and
	/// PrePrepareMethod marks it for preparation ahead of use in a constrained execution region.
	/// This lets it run as an unload handler without first being prepared at that moment.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// The Exchange makes unload run at most once per domain, even if the event is raised more
		// than once. Nothing is done unless initialization completed.
		if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
		{
			// The count is decremented before the app-domain exit callbacks run. Only the domain
			// that brings it to zero runs the process-wide teardown, after its own callbacks have
			// finished.
			bool num = Interlocked.Decrement(ref cm) == 0;
			_app_exit_callback();
			if (num)
			{
				mi();
			}
		}
	}

	/// <summary>
	/// Undoes one successful increment of cm after a failed load. It follows the same order as
	/// DomainUnload but neither checks nor sets Initialized and Uninitialized. Initialize calls it
	/// only when its flag shows that the increment happened.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Cleanup(b.LanguageSupport* i, Exception innerException)
	{
		try
		{
			bool num = Interlocked.Decrement(ref cm) == 0;
			UninitializeAppDomain();
			if (num)
			{
				mi();
			}
		}
		catch (Exception ex)
		{
			// An exception thrown during cleanup is reported together with the original load
			// exception, so neither one is lost.
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			// The untyped catch handles thrown objects that are not Exception. There is no cleanup
			// exception object to pass, so null takes its place.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Runs the whole load under one try, so that any failure, typed or untyped, ends in
	/// ThrowModuleLoadException after any Cleanup that is needed. On success it returns with cm
	/// raised by one and the GC root holding the last message assigned during loading.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void Initialize(b.LanguageSupport* i)
	{
		// The flag records whether the count was incremented. If loading then fails, Cleanup
		// undoes the increment only in that case, so a failure before the increment never
		// decrements the count.
		bool flag = false;
		// PrepareConstrainedRegions marks the try that follows as a constrained execution region,
		// so the runtime prepares its catch and finally handlers ahead of time.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The message in the GC root is what ThrowModuleLoadException reports if a later step
			// fails. Each stage stores its own message first.
			GcRootAssign((c*)i, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and the flag are set inside a finally block of a constrained region,
			// so a thread abort cannot land between them and leave the count and the flag out of
			// step.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref cm);
				flag = true;
			}
			// Everything from here on runs after the increment. If it throws, the catch below sees
			// flag set to true and calls Cleanup.
			mf(i);
		}
		catch (Exception ex)
		{
			// Cleanup runs before the load exception is thrown, so a partial load releases its
			// count and its exit callbacks.
			if (flag)
			{
				Cleanup(i, ex);
			}
			// Reports the message most recently stored by GcRootAssign, so the text names the last
			// stage that set a message before the failure.
			ThrowModuleLoadException(GcRootGetValue((c*)i), ex);
		}
		catch
		{
			if (flag)
			{
				Cleanup(i, null);
			}
			// The cast to Exception selects the two-argument overload with a null inner exception
			// rather than the one-argument overload.
			ThrowModuleLoadException(GcRootGetValue((c*)i), (Exception)null);
		}
	}

	/// <summary>
	/// The LanguageSupport object is used directly as the GC root, so its first 4 bytes hold the
	/// handle. Construct and destruct must be paired, or the handle is never freed.
	/// </summary>
	internal unsafe static b.LanguageSupport* LanguageSupportConstruct(b.LanguageSupport* i)
	{
		GcRootConstruct((c*)i);
		return i;
	}

	internal unsafe static void LanguageSupportDestruct(b.LanguageSupport* i)
	{
		GcRootDestruct((c*)i);
	}

	/// <summary>
	/// GCHandle.Alloc(null) creates a normal handle with no target, and its IntPtr value is
	/// truncated to int and stored in the first 4 bytes. Later GcRootAssign calls only change the
	/// target, so this one handle lives until GcRootDestruct frees it.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static c* GcRootConstruct(c* i)
	{
		*(int*)i = (int)(IntPtr)GCHandle.Alloc(null);
		return i;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot. Converting a zero IntPtr to GCHandle throws
	/// InvalidOperationException, so GcRootAssign and GcRootGetValue must not be called on this
	/// root afterwards.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void GcRootDestruct(c* i)
	{
		IntPtr value = new IntPtr(*(int*)i);
		((GCHandle)value).Free();
		*(int*)i = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static c* GcRootAssign(c* i, string m)
	{
		// The handle stored in the first int of the root is reused; Assign allocates no new
		// handle.
		IntPtr value = new IntPtr(*(int*)i);
		GCHandle handle = (GCHandle)value;
		// Setting Target replaces the previous string, so the earlier message can no longer be
		// reached through the root.
		handle.Target = m;
		return i;
	}

	/// <summary>
	/// Returns the last string stored by GcRootAssign, or null if none has been stored since
	/// GcRootConstruct allocated the handle with a null target.
	/// </summary>
	internal unsafe static string GcRootGetValue(c* i)
	{
		IntPtr value = new IntPtr(*(int*)i);
		return (string)((GCHandle)value).Target;
	}

	/// <summary>
	/// The GCHandle is boxed as ValueType so that the method can return null. Callers must unbox it
	/// before they use Target or Free.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		// A null lock pointer yields null, not an empty handle, so callers can tell whether a lock
		// exists.
		if (AtExitLock != null)
		{
			// FromIntPtr rebuilds a handle from the stored value without allocating a new one.
			IntPtr value = new IntPtr(AtExitLock);
			return GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// GlobalLock, GlobalUnlock and AllocGlobalLock all decide through this test, so when mv()
	/// returns null, GlobalLock and GlobalUnlock do nothing and return false.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		return mv() != null;
	}

	/// <summary>
	/// On a call where IsLockInitialized is false, a new object is created, AtExitLock is cleared,
	/// the object is passed to mu, and the count restarts at 0; the final increment then makes it
	/// 1. Later calls only increment, so a second AllocGlobalLock gives 2. The increment is a plain
	/// ++, not an Interlocked operation.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			object value = new object();
			AtExitLock = null;
			mu(value);
			AtExitRefCount = 0;
		}
		AtExitRefCount++;
	}

	/// <summary>
	/// Returns true only when it actually entered the monitor. A caller that gets true must call
	/// GlobalUnlock on the same thread, because Monitor.Exit throws SynchronizationLockException
	/// when the thread does not hold the monitor.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GlobalLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			// Monitor.Enter blocks until the monitor is free and is re-entrant, so nested
			// GlobalLock calls on one thread succeed and each one needs its own GlobalUnlock.
			Monitor.Enter(mv());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Exits the object that mv() returns at the moment of this call, so the lock object must not
	/// be replaced between a GlobalLock and its GlobalUnlock.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GlobalUnlock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			Monitor.Exit(mv());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a reference first and then reports whether a lock now exists. The count goes up even
	/// when no lock is available afterwards.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocGlobalLock()
	{
		AddLockRef();
		return IsLockInitialized();
	}

	/// <summary>
	/// Example: with the count at 2, a call leaves 1 and does nothing else; the next call reaches 0
	/// and calls mw(). Extra calls take the count below 0, and mw() is not called again, because
	/// the test is for exactly 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static void DeallocGlobalLock()
	{
		AtExitRefCount--;
		if (AtExitRefCount == 0)
		{
			mw();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int num = 0;
		// flag is always true, so the comparison is just a test of the bool. When no lock is
		// available, the method returns 0 and leaves the exit table as it was.
		if (AllocGlobalLock() == flag)
		{
			// The exit table starts with 128 bytes, which is 32 slots of 4-byte pointers, so the
			// capacity is set to 32. Begin and end are equal, meaning the table is empty. The
			// pointer is stored encoded and must be decoded before use.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			// Marshal.AllocHGlobal throws OutOfMemoryException instead of returning null, so no
			// null check follows the allocation.
			cu = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			cv = cu;
			ct = 32u;
			num = 1;
		}
		return num;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		// Each call that gets the lock allocates a fresh 128-byte block and overwrites both
		// pointers and the capacity, so a second call replaces the first table's pointers.
		if (AllocGlobalLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			// The end pointer is copied from the already-encoded start, so both fields hold the
			// same encoded value rather than one raw value and one encoded value.
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// Unlike _initatexit_m, this returns 1 even when the lock could not be allocated and no
		// table was created.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle ThisModuleHandle()
	{
		// Returns the handle of the module that defines b.ThisModule. ResolveMethod resolves
		// tokens against this module, so only tokens from this module are valid there.
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
	{
		// The function-pointer value is used as a metadata token inside this module and resolved
		// to the method's entry point.
		RuntimeMethodHandle methodHandle = ThisModuleHandle().ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// Returns CPropertyPage's runtime class as the base, so MFC's runtime-class walk treats the
	/// group page as derived from it.
	/// </summary>
	internal unsafe static CRuntimeClass* GroupPageGetBaseClass()
	{
		return PropertyPageGetThisClass();
	}

	/// <summary>
	/// Binds dialog item 1203 to the tree control embedded at offset 136. GroupPageOnInitDialog
	/// uses the same offset, so the two must change together.
	/// </summary>
	internal unsafe static void GroupPageDoDataExchange(CGroupPage* i, CDataExchange* pDX)
	{
		CGroupPage* ptr = (CGroupPage*)((byte*)i + 136);
		DDX_Control(pDX, 1203, (CWnd*)ptr);
	}

	/// <summary>
	/// Sets the shared image list on the tree, if the parent sheet has one, and inserts every group
	/// from the shared group list. Any exception is swallowed, so the page still opens, possibly
	/// with a partial tree, and the method always returns 1.
	/// </summary>
	internal unsafe static int GroupPageOnInitDialog(CGroupPage* i)
	{
		// Declared outside the try only to hold the current group while the loop runs; nothing
		// reads it after the loop.
		MELNOVO.CDMS.Server.Group group = null;
		// The base OnInitDialog must run first, so that data exchange has attached the tree
		// control at offset 136 before it is used.
		DialogOnInitDialog((CDialog*)i);
		try
		{
			// The parent window is cast to CMemberSheet without a type check, so this page must
			// only be placed inside a member sheet.
			CMemberSheet* ptr = (CMemberSheet*)WndGetParent((CWnd*)i);
			if (ptr != null)
			{
				CMemberSheet* ptr2 = (CMemberSheet*)((byte*)ptr + 392);
				// The image list pointer at offset 392 of the sheet may be zero; in that case the
				// tree is left without images.
				if (*(int*)ptr2 != 0)
				{
					CGroupPage* ptr3 = (CGroupPage*)((byte*)i + 136);
					TreeSetImageList((CTreeCtrl*)ptr3, (CImageList*)(*(int*)ptr2), 0);
				}
			}
			// A null or empty groupList leaves the tree empty without any error. Each group is
			// passed to GroupPage_InsertGroup with the tree, 0 as the third argument, and the
			// shared groupTreeHashtable.
			if (MemberSheetData.groupList != null && MemberSheetData.groupList.Count > 0)
			{
				using (List<MELNOVO.CDMS.Server.Group>.Enumerator enumerator = MemberSheetData.groupList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						group = enumerator.Current;
						GroupPage_InsertGroup(group, (CTreeCtrl*)((byte*)i + 136), 0, MemberSheetData.groupTreeHashtable);
					}
				}
			}
		}
		catch (Exception)
		{
		}
		// Returning 1 lets the dialog manager set the default focus, as the return value of an MFC
		// OnInitDialog does.
		return 1;
	}

	/// <summary>
	/// Example: template ID 1203 becomes the pointer value 1203. An ID above 65535 loses its high
	/// bits, so 65537 becomes 1.
	/// </summary>
	internal unsafe static int DialogCreate(CDialog* i, uint nIDTemplate, CWnd* pParentWnd)
	{
		// A numeric template ID is passed as a pointer whose value is the ID in its low 16 bits,
		// the resource-ID form, not as a string.
		return DialogCreate(i, (char*)(ushort)nIDTemplate, pParentWnd);
	}

	/// <summary>
	/// Sends message 4354 to the tree's window, with nCode as wParam and the item handle cast to
	/// int as lParam, and returns the raw result.
	/// </summary>
	internal unsafe static int TreeExpand(CTreeCtrl* i, _TREEITEM* hItem, uint nCode)
	{
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4354u, nCode, (int)hItem);
	}

	/// <summary>
	/// Forwards with mask 35 and the given image indexes, and passes zero for the three arguments
	/// between the selected image and the parent handle.
	/// </summary>
	internal unsafe static _TREEITEM* TreeInsertItem(CTreeCtrl* i, char* lpszItem, int nImage, int nSelectedImage, _TREEITEM* hParent, _TREEITEM* hInsertAfter)
	{
		return TreeInsertItem(i, 35u, lpszItem, nImage, nSelectedImage, 0u, 0u, 0, hParent, hInsertAfter);
	}

	/// <summary>
	/// Forwards with mask 1, zero for both image indexes and zero for the next three arguments.
	/// </summary>
	internal unsafe static _TREEITEM* TreeInsertItem(CTreeCtrl* i, char* lpszItem, _TREEITEM* hParent, _TREEITEM* hInsertAfter)
	{
		return TreeInsertItem(i, 1u, lpszItem, 0, 0, 0u, 0u, 0, hParent, hInsertAfter);
	}

	/// <summary>
	/// Works like ListSetImageList, but sends message 4361 to the tree's window.
	/// </summary>
	internal unsafe static CImageList* TreeSetImageList(CTreeCtrl* i, CImageList* pImageList, int nImageList)
	{
		_IMAGELIST* hImageList;
		if (pImageList == null)
		{
			hImageList = null;
		}
		else
		{
			// A null CImageList maps to a null handle, which removes the image list from the
			// control. Otherwise the handle is read from offset 4 of the wrapper.
			hImageList = *(_IMAGELIST**)((byte*)pImageList + 4);
		}
		// nImageList goes in wParam and the image list handle in lParam.
		int imageList = SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4361u, (uint)nImageList, (int)hImageList);
		// The return value wraps the image list that was set before this call, which may be null.
		return ImageListFromHandle((_IMAGELIST*)imageList);
	}

	/// <summary>
	/// Reads the window handle at offset 32, asks Windows for its parent, and returns MFC's wrapper
	/// for that handle. GroupPageOnInitDialog checks the result for null before it uses it.
	/// </summary>
	internal unsafe static CWnd* WndGetParent(CWnd* i)
	{
		return WndFromHandle(GetParent((HWND__*)(*(int*)((byte*)i + 32))));
	}

	internal unsafe static void ObjectDelete(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// These four methods have empty bodies, so serialization, validity checks, dumps and data
	/// exchange do nothing for objects routed to them.
	/// </summary>
	internal unsafe static void ObjectSerialize(CObject* i, CArchive* ar)
	{
	}

	internal unsafe static void ObjectAssertValid(CObject* i)
	{
	}

	internal unsafe static void ObjectDump(CObject* i, CDumpContext* dc)
	{
	}

	internal unsafe static void WndDoDataExchange(CWnd* i, CDataExchange* pDX)
	{
	}

	/// <summary>
	/// Disables the window whose handle is at offset 32. WndEndModalState enables it again, so the
	/// two must be called in pairs, or the window stays disabled.
	/// </summary>
	internal unsafe static void WndBeginModalState(CWnd* i)
	{
		EnableWindow((HWND__*)(*(int*)((byte*)i + 32)), 0);
	}

	internal unsafe static void WndEndModalState(CWnd* i)
	{
		EnableWindow((HWND__*)(*(int*)((byte*)i + 32)), 1);
	}

	internal unsafe static CRuntimeClass* MemberSheetGetBaseClass()
	{
		return PropertySheetGetThisClass();
	}

	/// <summary>
	/// The wrapper caches the module handle at offset 4, records in byte 8 whether it loaded the
	/// module, and holds the module name as a string object at offset 12. On the first call, a
	/// module already in the process is found by GetModuleHandleW and byte 8 is left untouched. A
	/// module not yet loaded goes through LoadLibraryW, and byte 8 becomes 1. If both fail, the
	/// cache stays 0 and the next call tries again.
	/// </summary>
	internal unsafe static HINSTANCE__* DllIsolationWrapperGetModuleHandle(CDllIsolationWrapperBase* i)
	{
		if (*(int*)((byte*)i + 4) == 0)
		{
			CDllIsolationWrapperBase* ptr = (CDllIsolationWrapperBase*)((byte*)i + 12);
			HINSTANCE__* intPtr = GetModuleHandleW(SimpleStringToPointer((ATL.ac*)ptr));
			*(int*)((byte*)i + 4) = (int)intPtr;
			if (intPtr == null)
			{
				intPtr = LoadLibraryW(SimpleStringToPointer((ATL.ac*)ptr));
				*(int*)((byte*)i + 4) = (int)intPtr;
				int num;
				// The flag at offset 8 is set only on the LoadLibrary path, so it is 1 only when
				// this wrapper loaded the module.
				if ((nint)(void*)intPtr == 0)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
				int num2 = num;
				*((byte*)i + 8) = (byte)num2;
			}
		}
		return (HINSTANCE__*)(*(int*)((byte*)i + 4));
	}

	/// <summary>
	/// Allocates through the native operator new; ObjectDelete is the matching release.
	/// </summary>
	internal unsafe static void* ObjectNew(uint nSize)
	{
		return @new(nSize);
	}

	/// <summary>
	/// Reports CDialog's runtime class as the base of the progress form.
	/// </summary>
	internal unsafe static CRuntimeClass* ProgressBarFormGetBaseClass()
	{
		return DialogGetThisClass();
	}

	/// <summary>
	/// Binds item 8024 to the control at offset 116 and item 8025 to the control at offset 204.
	/// OnTimer reads the window handle at offset 148, which is 116 + 32, the handle slot of the
	/// control bound to 8024.
	/// </summary>
	internal unsafe static void ProgressBarFormDoDataExchange(ProgressBarForm* i, CDataExchange* pDX)
	{
		ProgressBarForm* ptr = (ProgressBarForm*)((byte*)i + 116);
		DDX_Control(pDX, 8024, (CWnd*)ptr);
		ProgressBarForm* ptr2 = (ProgressBarForm*)((byte*)i + 204);
		DDX_Control(pDX, 8025, (CWnd*)ptr2);
	}

	/// <summary>
	/// Each tick of timer 100 advances the control at offset 116 by 5. Example: a returned value of
	/// 95 is sent back as 100; a returned value of 100 is replaced by -5, so 0 is sent and the bar
	/// starts over. With 500 ms ticks, a pass from 0 to 100 takes 20 ticks, or 10 seconds, and the
	/// passes repeat until the flag at offset 200 becomes non-zero.
	/// </summary>
	internal unsafe static void ProgressBarFormOnTimer(ProgressBarForm* i, uint nIDEvent)
	{
		if (nIDEvent == 100)
		{
			// A non-zero flag at offset 200 means the work is done. The bar is shown full for 200
			// ms so the user can see it, and then the dialog closes with result 1.
			if (*(int*)((byte*)i + 200) == 0)
			{
				HWND__* num = (HWND__*)(*(int*)((byte*)i + 148));
				int num2 = SendMessageW(num, 1032u, 0u, 0);
				if (num2 >= 100)
				{
					num2 = -5;
				}
				num = (HWND__*)(*(int*)((byte*)i + 148));
				SendMessageW(num, 1026u, (uint)(5 + num2), 0);
			}
			else
			{
				HWND__* num = (HWND__*)(*(int*)((byte*)i + 148));
				SendMessageW(num, 1026u, 100u, 0);
				// Sleep blocks the UI thread for those 200 ms, so the full bar is painted but no
				// input is handled until the dialog ends.
				Sleep(200u);
				DialogEndDialog((CDialog*)i, 1);
			}
		}
		// WndDefault is always called, including after EndDialog and for timer IDs other than 100,
		// so default processing still takes place.
		WndDefault((CWnd*)i);
	}

	internal unsafe static int ProgressBarFormOnInitDialog(ProgressBarForm* i)
	{
		DialogOnInitDialog((CDialog*)i);
		HWND__* num = (HWND__*)(*(int*)((byte*)i + 32));
		// The dialog's window handle at offset 32 must already exist, which is why the timer is
		// started after the base OnInitDialog. The 500 ms period sets the pace of the animation in
		// OnTimer.
		SetTimer(num, 100u, 500u, null);
		// Returns 1 so that the default focus handling still applies.
		return 1;
	}

	internal unsafe static int ProgressBarFormPreTranslateMessage(ProgressBarForm* i, tagMSG* pMsg)
	{
		// Key-down messages for Escape (27) and Enter (13) are swallowed so that neither key can
		// close the progress dialog. Only the timer path ends it.
		if (*(int*)((byte*)pMsg + 4) == 256)
		{
			// The MSG layout puts the message at offset 4 and wParam at offset 8, which matches
			// 4-byte handles. Every other message or key goes on to the base dialog.
			uint num = (uint)(*(int*)((byte*)pMsg + 8));
			if (num == 27 || num == 13)
			{
				return 1;
			}
		}
		return DialogPreTranslateMessage((CDialog*)i, pMsg);
	}

	/// <summary>
	/// Reports CWinApp's runtime class as the base of the application object.
	/// </summary>
	internal unsafe static CRuntimeClass* SecurityModuleAppGetBaseClass()
	{
		return WinAppGetThisClass();
	}

	/// <summary>
	/// Empty body: this call saves nothing from the page.
	/// </summary>
	internal unsafe static void SaveSecPageData(CSECPropertyPage* page)
	{
	}

	/// <summary>
	/// Reconciles oldAcceData with newAcceData. Entries whose user or group no longer appears in
	/// the new data are deleted, matching entries gain the new bits, and unmatched new entries are
	/// added. It returns true on every path that does not throw out of the outer try. Example: old
	/// {A: DRead, B: DRead} and new {A: DWrite, C: PRead}, with the same user objects, give {A:
	/// DRead and DWrite, C: PRead}, and B is deleted.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Apply2AcceData(MELNOVO.CDMS.Server.AcceData oldAcceData, MELNOVO.CDMS.Server.AcceData newAcceData)
	{
		try
		{
			// Only an existing, non-empty old entry list is reconciled. If it is null or has no
			// entries, the new rights are not added at all.
			if ((object)oldAcceData != null && ((List<MELNOVO.CDMS.Server.Acce>)oldAcceData).Count > 0)
			{
				// Removal candidates are collected first and removed in a second pass, because
				// removing from a List<T> while enumerating it with foreach throws
				// InvalidOperationException.
				List<MELNOVO.CDMS.Server.Acce> acceList = new List<MELNOVO.CDMS.Server.Acce>();
				// An entry that has a user is judged by its user alone; the group test is reached
				// only when user is null.
				foreach (MELNOVO.CDMS.Server.Acce acce in (List<MELNOVO.CDMS.Server.Acce>)oldAcceData)
				{
					// A user entry is marked for removal only when newAcceData holds no entry for the
					// same user object, so kept entries are merged below.
					if ((object)acce.user != null)
					{
						// The discard has no effect; only the Add below matters.
						_ = acce.user;
						// With a null newAcceData every user entry is marked, since nothing can
						// match. Otherwise an entry survives when any new entry holds the same
						// user object.
						if ((object)newAcceData == null || !((List<MELNOVO.CDMS.Server.Acce>)newAcceData).Exists(a => (object)a.user == (object)acce.user))
						{
							acceList.Add(acce);
						}
					}
					else if ((object)acce.group != null && !IsGroupInAcceData(newAcceData, acce.group))
					{
						acceList.Add(acce);
					}
				}
				// Deletion finishes before the merge below, so the merge loop searches only
				// entries that were kept.
				using (List<MELNOVO.CDMS.Server.Acce>.Enumerator enumerator3 = acceList.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						MELNOVO.CDMS.Server.Acce acce2 = enumerator3.Current;
						// DelAcce is followed by an explicit List removal if the entry is still
						// present. This keeps the in-memory list free of the entry whether or not
						// DelAcce itself took it out of the list.
						oldAcceData.DelAcce(acce2);
						if (((List<MELNOVO.CDMS.Server.Acce>)oldAcceData).Contains(acce2))
						{
							((List<MELNOVO.CDMS.Server.Acce>)oldAcceData).Remove(acce2);
						}
					}
				}
				// With a null or empty newAcceData, the removals above are not followed by a Save
				// in this method.
				if ((object)newAcceData != null && ((List<MELNOVO.CDMS.Server.Acce>)newAcceData).Count > 0)
				{
					// This inner try covers only the merge. A failure here is logged and does not
					// make the method return false.
					try
					{
						// When oldAcceData already has an entry for a user, two new entries for
						// that user both merge into it, and each one only adds bits.
						foreach (MELNOVO.CDMS.Server.Acce acce3 in (List<MELNOVO.CDMS.Server.Acce>)newAcceData)
						{
							MELNOVO.CDMS.Server.Acce acce4 = null;
							// The incoming mask is wrapped in a Right so that each permission flag
							// can be tested by name.
							MELNOVO.CDMS.Server.Right right = new MELNOVO.CDMS.Server.Right(acce3.O_mask);
							// The lookup compares user and group by reference, not by value. An
							// entry from newAcceData matches only when it holds the very same user
							// or group object as an old entry; an equal but distinct object is
							// treated as new and added.
							foreach (MELNOVO.CDMS.Server.Acce acce5 in (List<MELNOVO.CDMS.Server.Acce>)oldAcceData)
							{
								// The null check comes first because two entries with a null user
								// would otherwise compare equal by reference.
								if ((object)acce5.user != null && (object)acce5.user == (object)acce3.user)
								{
									acce4 = acce5;
									break;
								}
								if ((object)acce5.group != null && (object)acce5.group == (object)acce3.group)
								{
									acce4 = acce5;
									break;
								}
							}
							// Merging never clears a bit. Each flag set in the new mask is turned
							// on in the old mask, and flags already set stay set. Example: old
							// {DRead} merged with new {DWrite} gives {DRead, DWrite}.
							if ((object)acce4 != null)
							{
								// right2 starts from the old mask, so any bit that the new entry
								// does not set keeps its old value.
								MELNOVO.CDMS.Server.Right right2 = new MELNOVO.CDMS.Server.Right(acce4.O_mask);
								if (right.DCntrl)
								{
									right2.DCntrl = true;
								}
								if (right.DCreate)
								{
									right2.DCreate = true;
								}
								if (right.DDelete)
								{
									right2.DDelete = true;
								}
								if (right.DFRead)
								{
									right2.DFRead = true;
								}
								if (right.DFWrite)
								{
									right2.DFWrite = true;
								}
								if (right.DRead)
								{
									right2.DRead = true;
								}
								if (right.DWrite)
								{
									right2.DWrite = true;
								}
								if (right.PCntrl)
								{
									right2.PCntrl = true;
								}
								if (right.PCreate)
								{
									right2.PCreate = true;
								}
								if (right.PDelete)
								{
									right2.PDelete = true;
								}
								if (right.PRead)
								{
									right2.PRead = true;
								}
								if (right.PWrite)
								{
									right2.PWrite = true;
								}
								// The merged mask is written back before Modify is called, so
								// Modify sees the combined rights.
								acce4.O_mask = right2.mask;
								// Modify runs once per matched entry, after its mask has been
								// updated, and continue then skips the add branch.
								acce4.Modify();
								continue;
							}
							// When no existing entry matches, a new one is added with the incoming
							// mask unchanged. A user takes precedence if the entry has both a user
							// and a group.
							if ((object)acce3.user != null)
							{
								// The new entry object itself is not inserted; AddAcce receives
								// its user and its mask.
								oldAcceData.AddAcce(acce3.user, acce3.O_mask);
								continue;
							}
							// An entry with neither a user nor a group is skipped silently.
							if ((object)acce3.group != null)
							{
								oldAcceData.AddAcce(acce3.group, acce3.O_mask);
							}
						}
						oldAcceData.Save();
					}
					catch (Exception ex)
					{
						// An exception during the merge is only logged. The Save after the catch
						// still runs, so whatever entries were already merged get persisted.
						MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
					}
					oldAcceData.Save();
					return true;
				}
				// Reached when newAcceData is null or empty: the deletions above stand, and the
				// method still returns true.
				return true;
			}
			// Reached when oldAcceData is null or empty: nothing is changed, and the method
			// returns true.
			return true;
		}
		catch (Exception ex2)
		{
			// Exceptions from the removal phase, or from the Save after the inner catch, end up
			// here. They are logged, and the method returns false.
			MELNOVO.CDMS.Server.CDMS.Write(ex2.ToString());
		}
		return false;
	}

	/// <summary>
	/// Walks up from the parent of the given project and returns the acceData of the nearest
	/// ancestor that has at least one entry; the project's own acceData is never considered.
	/// Example: for P under Q under R, with Q's list empty and R's list holding two entries, the
	/// result is R's acceData.
	/// </summary>
	internal static MELNOVO.CDMS.Server.AcceData GetExistPreAcceData(MELNOVO.CDMS.Server.Project project)
	{
		MELNOVO.CDMS.Server.AcceData result = null;
		try
		{
			// A null project yields null. Null is also returned when no ancestor has rights, or
			// when the walk throws.
			if ((object)project == null)
			{
				return result;
			}
			project = project.ParentProject;
			while ((object)project != null)
			{
				// Ancestors whose acceData is null or empty are passed over, so the walk continues
				// past them toward the root.
				if ((object)project.acceData != null && ((List<MELNOVO.CDMS.Server.Acce>)project.acceData).Count > 0)
				{
					result = project.acceData;
					break;
				}
				project = project.ParentProject;
			}
		}
		catch (Exception)
		{
		}
		// result is assigned only just before the break, so an exception partway up the chain
		// leaves it null, and null is returned.
		return result;
	}

	/// <summary>
	/// Always returns 0 and does nothing else.
	/// </summary>
	internal static int _AfxInitManaged()
	{
		return 0;
	}

	/// <summary>
	/// Binds controls 8020, 8021 and 8022 at offsets 140, 224 and 308, which are 84 bytes apart,
	/// and control 8023 at 480. Checkbox 8011 maps to the int at 564, 8012 to 568, 8013 to 476 and
	/// 8014 to 572. The check handlers below read and clear these same offsets.
	/// </summary>
	internal unsafe static void SecPageMDoDataExchange(CSECPageM* i, CDataExchange* pDX)
	{
		CSECPageM* ptr = (CSECPageM*)((byte*)i + 140);
		DDX_Control(pDX, 8020, (CWnd*)ptr);
		CSECPageM* ptr2 = (CSECPageM*)((byte*)i + 224);
		DDX_Control(pDX, 8021, (CWnd*)ptr2);
		CSECPageM* ptr3 = (CSECPageM*)((byte*)i + 308);
		DDX_Control(pDX, 8022, (CWnd*)ptr3);
		DDX_Check(pDX, 8011, (int*)((byte*)i + 564));
		DDX_Check(pDX, 8012, (int*)((byte*)i + 568));
		DDX_Check(pDX, 8013, (int*)((byte*)i + 476));
		CSECPageM* ptr4 = (CSECPageM*)((byte*)i + 480);
		DDX_Control(pDX, 8023, (CWnd*)ptr4);
		DDX_Check(pDX, 8014, (int*)((byte*)i + 572));
	}

	internal unsafe static AFX_MSGMAP* SecPageMGetMessageMap(CSECPageM* i)
	{
		return pr();
	}

	/// <summary>
	/// Only sets the notification result to 0; the notification itself is never read.
	/// </summary>
	internal unsafe static void SecPageMOnListNotify(CSECPageM* i, tagNMHDR* pNMHDR, int* pResult)
	{
		*pResult = 0;
	}

	/// <summary>
	/// Hands OK processing entirely to the base dialog.
	/// </summary>
	internal unsafe static void SecPageMOnOK(CSECPageM* i)
	{
		DialogOnOK((CDialog*)i);
	}

	/// <summary>
	/// Keeps checkboxes 8011 and 8012 from both staying on. UpdateData(1) reads both, and if the
	/// field at 568 (8012) is set, it is cleared and written back. Example: with both fields at 1
	/// after the read, the field at 568 becomes 0 and only 8011 stays checked. The byte at 136 is
	/// then set to 1, and the page is marked modified.
	/// </summary>
	internal unsafe static void SecPageMOnFirstCheck(CSECPageM* i)
	{
		WndUpdateData((CWnd*)i, 1);
		if (*(int*)((byte*)i + 568) != 0)
		{
			*(int*)((byte*)i + 568) = 0;
			WndUpdateData((CWnd*)i, 0);
		}
		WndUpdateData((CWnd*)i, 0);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// Mirror of SecPageMOnFirstCheck: here the field at 564 (8011) is cleared when set, so this
	/// handler never leaves 8011 and 8012 both on.
	/// </summary>
	internal unsafe static void SecPageMOnSecondCheck(CSECPageM* i)
	{
		WndUpdateData((CWnd*)i, 1);
		if (*(int*)((byte*)i + 564) != 0)
		{
			*(int*)((byte*)i + 564) = 0;
			WndUpdateData((CWnd*)i, 0);
		}
		WndUpdateData((CWnd*)i, 0);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// Only reads the controls and marks the page modified; the field at 476 (8013) has no tie to
	/// any other checkbox here.
	/// </summary>
	internal unsafe static void SecPageMOnThirdCheck(CSECPageM* i)
	{
		WndUpdateData((CWnd*)i, 1);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// Same as SecPageMOnThirdCheck; the field at 572 (8014) has no exclusivity rule in this
	/// handler.
	/// </summary>
	internal unsafe static void SecPageMOnFourthCheck(CSECPageM* i)
	{
		WndUpdateData((CWnd*)i, 1);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// Sends message 4402 with the insert structure's address in lParam and returns the result,
	/// cast from int, as the new item handle.
	/// </summary>
	internal unsafe static _TREEITEM* TreeInsertItem(CTreeCtrl* i, tagTVINSERTSTRUCTW* lpInsertStruct)
	{
		return (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4402u, 0u, (int)lpInsertStruct);
	}

	/// <summary>
	/// Sends message 11 with bRedraw as wParam and 0 as lParam; the result is discarded.
	/// </summary>
	internal unsafe static void WndSetRedraw(CWnd* i, int bRedraw)
	{
		SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 11u, (uint)bRedraw, 0);
	}

	/// <summary>
	/// This and the list wrappers that follow each send one message to the window handle at offset
	/// 32 and return the raw result, cast to uint where the return type requires it.
	/// </summary>
	internal unsafe static int ListDeleteItem(CListCtrl* i, int nItem)
	{
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4104u, (uint)nItem, 0);
	}

	internal unsafe static uint ListGetSelectedCount(CListCtrl* i)
	{
		return (uint)SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4146u, 0u, 0);
	}

	/// <summary>
	/// The position holds the item index plus one, and 0 means no further items. Example: a
	/// position of 3 returns index 2; if the next search from 2 finds 5, the position becomes 6,
	/// and if it finds nothing, -1 plus 1 leaves 0 and the loop ends. Called with a position of 0,
	/// the index becomes uint.MaxValue and -1 is returned.
	/// </summary>
	internal unsafe static int ListGetNextSelectedItem(CListCtrl* i, __POSITION** pos)
	{
		uint num = (uint)(*(int*)pos - 1);
		HWND__* num2 = (HWND__*)(*(int*)((byte*)i + 32));
		*(int*)pos = SendMessageW(num2, 4108u, num, 2) + 1;
		return (int)num;
	}

	internal unsafe static __POSITION* ListGetFirstSelectedItemPosition(CListCtrl* i)
	{
		// Starting the search from uint.MaxValue, which is -1, finds the first selected item.
		// Adding one keeps the rule that 0 means none and any other value is the index plus one.
		return (__POSITION*)(SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4108u, uint.MaxValue, 2) + 1);
	}

	internal unsafe static int ListGetItem(CListCtrl* i, tagLVITEMW* pItem)
	{
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4171u, 0u, (int)pItem);
	}

	internal unsafe static int TreeDeleteAllItems(CTreeCtrl* i)
	{
		// Passes -65536, the int with the bit pattern 0xFFFF0000, as lParam and 0 as wParam.
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4353u, 0u, -65536);
	}

	internal unsafe static int ListDeleteAllItems(CListCtrl* i)
	{
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4105u, 0u, 0);
	}

	internal unsafe static int ListGetItemCount(CListCtrl* i)
	{
		return SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4100u, 0u, 0);
	}

	/// <summary>
	/// A null CImageList sends a null handle; otherwise the handle at offset 4 of the wrapper is
	/// sent with nImageList as wParam. The returned handle is wrapped by ImageListFromHandle.
	/// </summary>
	internal unsafe static CImageList* ListSetImageList(CListCtrl* i, CImageList* pImageList, int nImageList)
	{
		_IMAGELIST* hImageList;
		if (pImageList == null)
		{
			hImageList = null;
		}
		else
		{
			hImageList = *(_IMAGELIST**)((byte*)pImageList + 4);
		}
		int imageList = SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4099u, (uint)nImageList, (int)hImageList);
		return ImageListFromHandle((_IMAGELIST*)imageList);
	}

	internal unsafe static uint ListGetExtendedStyle(CListCtrl* i)
	{
		return (uint)SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4151u, 0u, 0);
	}

	/// <summary>
	/// The style goes in lParam after a cast to int that keeps its bits, and wParam is 0. Example:
	/// 0x80000000 is sent as int.MinValue, and the result is cast back to uint.
	/// </summary>
	internal unsafe static uint ListSetExtendedStyle(CListCtrl* i, uint dwNewStyle)
	{
		int num = (int)dwNewStyle;
		return (uint)SendMessageW((HWND__*)(*(int*)((byte*)i + 32)), 4150u, 0u, num);
	}

	/// <summary>
	/// Binds controls 8017 and 8018 at offsets 140 and 224, and control 8020 at 408. Checkboxes
	/// 8014, 8015 and 8016 map to the ints at 396, 400 and 404, and 8011 and 8021 map to the ints
	/// at 492 and 496. IDs 8011 and 8014 also appear on SecPageM, but there they bind different
	/// fields.
	/// </summary>
	internal unsafe static void SecPageSDoDataExchange(CSECPageS* i, CDataExchange* pDX)
	{
		CSECPageS* ptr = (CSECPageS*)((byte*)i + 140);
		DDX_Control(pDX, 8017, (CWnd*)ptr);
		CSECPageS* ptr2 = (CSECPageS*)((byte*)i + 224);
		DDX_Control(pDX, 8018, (CWnd*)ptr2);
		DDX_Check(pDX, 8014, (int*)((byte*)i + 396));
		DDX_Check(pDX, 8015, (int*)((byte*)i + 400));
		DDX_Check(pDX, 8016, (int*)((byte*)i + 404));
		CSECPageS* ptr3 = (CSECPageS*)((byte*)i + 408);
		DDX_Control(pDX, 8020, (CWnd*)ptr3);
		DDX_Check(pDX, 8011, (int*)((byte*)i + 492));
		DDX_Check(pDX, 8021, (int*)((byte*)i + 496));
	}

	internal unsafe static AFX_MSGMAP* SecPageSGetMessageMap(CSECPageS* i)
	{
		return rc();
	}

	/// <summary>
	/// Sets the result to 0 and never reads the notification.
	/// </summary>
	internal unsafe static void SecPageSOnListNotify(CSECPageS* i, tagNMHDR* pNMHDR, int* pResult)
	{
		*pResult = 0;
	}

	/// <summary>
	/// Both button handlers have empty bodies, so calling them does nothing.
	/// </summary>
	internal unsafe static void SecPageSOnFirstButton(CSECPageS* i)
	{
	}

	internal unsafe static void SecPageSOnSecondButton(CSECPageS* i)
	{
	}

	/// <summary>
	/// Reads the controls, clears the field at 400 (8015) if it is set and writes it back, then
	/// marks the page modified. It then sends message 241 with wParam 0 to item 8011 and zeroes the
	/// field at 492, which DoDataExchange binds to the same ID. The item pointer is dereferenced
	/// without a check, so item 8011 must exist on the page.
	/// </summary>
	internal unsafe static void SecPageSOnFirstCheck(CSECPageS* i)
	{
		WndUpdateData((CWnd*)i, 1);
		if (*(int*)((byte*)i + 400) != 0)
		{
			*(int*)((byte*)i + 400) = 0;
			WndUpdateData((CWnd*)i, 0);
		}
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
		CWnd* num2 = WndGetDlgItem((CWnd*)i, 8011);
		SendMessageW((HWND__*)(*(int*)((byte*)num2 + 32)), 241u, 0u, 0);
		*(int*)((byte*)i + 492) = 0;
	}

	internal unsafe static void SecPageSOnSecondCheck(CSECPageS* i)
	{
		WndUpdateData((CWnd*)i, 1);
		// This check clears both the option at offset 396 and the one at offset 492, then writes
		// them back in a single UpdateData.
		if (*(int*)((byte*)i + 396) != 0)
		{
			*(int*)((byte*)i + 396) = 0;
		}
		if (*(int*)((byte*)i + 492) != 0)
		{
			*(int*)((byte*)i + 492) = 0;
		}
		WndUpdateData((CWnd*)i, 0);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	internal unsafe static void SecPageSOnListItemChanged(CSECPageS* i, tagNMHDR* pNMHDR, int* pResult)
	{
	}

	/// <summary>
	/// Copies the int at offset 60 of the notification block into the page's field at 320 and
	/// reports 0; each click overwrites the previous value.
	/// </summary>
	internal unsafe static void SecPageSOnListClick(CSECPageS* i, tagNMHDR* pNMHDR, int* pResult)
	{
		*(int*)((byte*)i + 320) = *(int*)((byte*)pNMHDR + 60);
		*pResult = 0;
	}

	/// <summary>
	/// Reads the controls into the fields and marks the page modified; nothing is cleared.
	/// </summary>
	internal unsafe static void SecPageSOnThirdCheck(CSECPageS* i)
	{
		WndUpdateData((CWnd*)i, 1);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// Same pattern as SecPageSOnFirstCheck, except that message 241 goes to item 8014 and the
	/// field zeroed is the one at 396, which DoDataExchange binds to 8014. The field at 400 (8015)
	/// is cleared first if it is set.
	/// </summary>
	internal unsafe static void SecPageSOnFourthCheck(CSECPageS* i)
	{
		WndUpdateData((CWnd*)i, 1);
		if (*(int*)((byte*)i + 400) != 0)
		{
			*(int*)((byte*)i + 400) = 0;
			WndUpdateData((CWnd*)i, 0);
		}
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
		CWnd* num2 = WndGetDlgItem((CWnd*)i, 8014);
		SendMessageW((HWND__*)(*(int*)((byte*)num2 + 32)), 241u, 0u, 0);
		*(int*)((byte*)i + 396) = 0;
	}

	internal unsafe static void SecPageSOnListKeyDown(CSECPageS* i, tagNMHDR* pNMHDR, int* pResult)
	{
		*pResult = 0;
	}

	/// <summary>
	/// Passes the page to ru, then reports 0 as the notification result.
	/// </summary>
	internal unsafe static void SecPageSOnListDoubleClick(CSECPageS* i, tagNMHDR* pNMHDR, int* pResult)
	{
		ru(i);
		*pResult = 0;
	}

	/// <summary>
	/// Same as SecPageSOnThirdCheck: it reads the controls and marks the page modified.
	/// </summary>
	internal unsafe static void SecPageSOnFifthCheck(CSECPageS* i)
	{
		WndUpdateData((CWnd*)i, 1);
		*((byte*)i + 136) = 1;
		PageSetModified((CPropertyPage*)i, 1);
	}

	/// <summary>
	/// A CMenu keeps its HMENU at offset 4. GetSubMenu returns a null handle when no pop-up menu
	/// sits at nPos, and that handle is still passed to MenuFromHandle.
	/// </summary>
	internal unsafe static CMenu* MenuGetSubMenu(CMenu* i, int nPos)
	{
		return MenuFromHandle(GetSubMenu((HMENU__*)(*(int*)((byte*)i + 4)), nPos));
	}

	/// <summary>
	/// Converts the point in place from client coordinates of the window at offset 32 to screen
	/// coordinates; the result is discarded.
	/// </summary>
	internal unsafe static void WndClientToScreen(CWnd* i, tagPOINT* lpPoint)
	{
		ClientToScreen((HWND__*)(*(int*)((byte*)i + 32)), lpPoint);
	}

	/// <summary>
	/// The ID is cut to 16 bits and passed as a pointer value, the resource-ID form, and the same
	/// value names the menu for LoadMenuW. Example: 130 becomes the pointer 130. The method returns
	/// the result of MenuAttach.
	/// </summary>
	internal unsafe static int MenuLoadMenu(CMenu* i, uint nIDResource)
	{
		ushort num = (ushort)nIDResource;
		// The menu is loaded from whichever resource module holds this ID, which is not
		// necessarily this DLL.
		HINSTANCE__* intPtr = AfxFindResourceHandle((char*)num, (char*)4);
		return MenuAttach(i, LoadMenuW(intPtr, (char*)num));
	}

	/// <summary>
	/// Reports CPropertyPage's runtime class as the base of the security page.
	/// </summary>
	internal unsafe static CRuntimeClass* SecPropertyPageGetBaseClass()
	{
		return PropertyPageGetThisClass();
	}

	/// <summary>
	/// Empty body, so this page binds no controls.
	/// </summary>
	internal unsafe static void SecPropertyPageDoDataExchange(CSECPropertyPage* i, CDataExchange* pDX)
	{
	}

	/// <summary>
	/// Always returns 0, whatever the page holds.
	/// </summary>
	internal unsafe static int SecPropertyPageIsValid(CSECPropertyPage* i)
	{
		return 0;
	}

	/// <summary>
	/// Runs the base dialog initialization and returns 1 without looking at the base result.
	/// </summary>
	internal unsafe static int SecPropertyPageOnInitDialog(CSECPropertyPage* i)
	{
		DialogOnInitDialog((CDialog*)i);
		return 1;
	}

	/// <summary>
	/// Only the base CWinApp destruction runs.
	/// </summary>
	internal unsafe static void SecurityModuleAppDestroy(CSecurityModuleApp* i)
	{
		AppDestroy((CWinApp*)i);
	}

	/// <summary>
	/// The base result is ignored and 1 is always returned, so startup goes on even if the base
	/// InitInstance returns 0.
	/// </summary>
	internal unsafe static int SecurityModuleAppInitInstance(CSecurityModuleApp* i)
	{
		AppInitInstance((CWinApp*)i);
		return 1;
	}
}

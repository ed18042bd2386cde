/*
 * Static helpers that work on native MFC-style objects through raw pointers and fixed byte
 * offsets. They cover rectangle and size arithmetic, GCHandle bookkeeping for hosted WinForms
 * controls, and thin wrappers that pass the window handle read from offset 32 of a CWnd to a Win32
 * call. Alongside these sit message-map and runtime-class accessors, dialog data-exchange
 * routines, scroll and notification handlers for list views, and a routine that resizes a
 * character buffer. The window wrappers need an object that is already attached to a window,
 * because they read the handle straight from offset 32. Handlers that delegate to a base step call
 * it first and then add their own work, and many notification handlers finish by setting *pResult
 * to 0.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Runs pjo on the object, then frees it with delete only when bit 0 of flags is set; the same
    /// pointer is returned whatever the flags.
    /// </summary>
    internal static unsafe void* kvp(COleControlSiteOrWnd* self, uint flags)
    {
        pjo(self);
        // Only bit 0 is tested, so flags 3 deletes the object while flags 2 does not.
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Stores the width at byte offset 0 and the height at offset 4 and returns the same pointer,
    /// so a call can fill a size and hand it on, as kvr does.
    /// </summary>
    internal static unsafe CSize* kvq(CSize* self, int initCX, int initCY)
    {
        *(int*)self = initCX;
        *(int*)((nint)self + 4) = initCY;
        return self;
    }

    /// <summary>
    /// Writes this rectangle's size into the caller's CSize: width is right (offset 8) minus left
    /// (offset 0), height is bottom (offset 12) minus top (offset 4). For a rect 10,20,110,70 the
    /// result is 100 by 50; an inverted rect gives negative values.
    /// </summary>
    internal static unsafe CSize* kvr(CRect* self, CSize* size)
    {
        kvq(size, *(int*)((nint)self + 8) - *(int*)self, *(int*)((nint)self + 12) - *(int*)((nint)self + 4));
        CSize* result = size;
        return result;
    }

    /// <summary>
    /// The top-left point is the first thing in the rect, so the rect pointer is reinterpreted as a
    /// point pointer and nothing is copied.
    /// </summary>
    internal static unsafe CPoint* kvs(CRect* self)
    {
        CPoint* topLeft = (CPoint*)self;
        return topLeft;
    }

    /// <summary>
    /// This overload writes nothing, so the size keeps whatever values its memory already held.
    /// </summary>
    internal static unsafe CSize* kvq(CSize* self)
    {
        return self;
    }

    /// <summary>
    /// Copies srcRect into this rect through CopyRect and returns this rect so the call can be
    /// chained.
    /// </summary>
    internal static unsafe CRect* ksz(CRect* self, tagRECT* srcRect)
    {
        CopyRect((tagRECT*)self, srcRect);
        return self;
    }

    /// <summary>
    /// Sets the target of the GCHandle whose value is kept as an int at offset 4, then records the
    /// handle kind at offset 0. The handle must already exist, so this belongs between kvv, which
    /// allocates it, and kvu, which frees it and zeroes the slot.
    /// </summary>
    internal static unsafe void kvt(Microsoft.VisualC.MFC.CControlCreationInfoEx* self, object p, CControlCreationInfo.HandleKind hk)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(System.IntPtr)(*(int*)((nint)self + 4));
        handle.Target = p;
        *(int*)self = (int)hk;
    }

    /// <summary>
    /// Releases the handle allocated by kvv and clears offset 4; it pairs one-to-one with kvv.
    /// </summary>
    internal static unsafe void kvu(Microsoft.VisualC.MFC.CControlCreationInfoEx* self)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(System.IntPtr)(*(int*)((nint)self + 4));
        handle.Free();
        *(int*)((nint)self + 4) = 0;
    }

    /// <summary>
    /// Initialises the base part through pjn, then allocates a GCHandle with no target and keeps
    /// its value at offset 4; kvt later sets the target and kvu frees it.
    /// </summary>
    internal static unsafe Microsoft.VisualC.MFC.CControlCreationInfoEx* kvv(Microsoft.VisualC.MFC.CControlCreationInfoEx* self)
    {
        pjn((CControlCreationInfo*)self);
        // Allocating with a null target reserves the handle now, so kvt only has to assign Target.
        nint handle = (nint)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)((nint)self + 4) = (int)(System.IntPtr)handle;
        return self;
    }

    /// <summary>
    /// Returns the control-site pointer stored at offset 80 of the window; a zero field gives null,
    /// which kxa checks before use.
    /// </summary>
    internal static unsafe COleControlSite* kvw(CWnd* self)
    {
        COleControlSite* site = (COleControlSite*)*(int*)((nint)self + 80);
        return site;
    }

    /// <summary>
    /// The rect layout matches tagRECT, so this is only a pointer reinterpretation.
    /// </summary>
    internal static unsafe tagRECT* kvx(CRect* self)
    {
        tagRECT* rect = (tagRECT*)self;
        return rect;
    }

    /// <summary>
    /// Fills lpRect with the screen rectangle of the window whose handle sits at offset 32.
    /// </summary>
    internal static unsafe void kvy(CWnd* self, tagRECT* lpRect)
    {
        GetWindowRect(*(int*)((nint)self + 32), lpRect);
    }

    /// <summary>
    /// Turns the int stored at holder back into a GCHandle and returns its target as a
    /// CWinFormsEventsHelper; the cast throws if the target is another type and gives null if the
    /// target is null.
    /// </summary>
    internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper kvz(fa* holder)
    {
        Microsoft.VisualC.MFC.CWinFormsEventsHelper helper;
        System.IntPtr pointer = new System.IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        helper = (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        return helper;
    }

    /// <summary>
    /// Same steps as kvz; kwb calls both on the same holder.
    /// </summary>
    internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper kwa(fa* holder)
    {
        Microsoft.VisualC.MFC.CWinFormsEventsHelper helper;
        System.IntPtr pointer = new System.IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        helper = (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        return helper;
    }

    /// <summary>
    /// Gets the hosted WinForms control from the helper held at offset 240 of the site. The Control
    /// property is read first, and afterwards both the helper and the control must be non-null, so
    /// a caller gets back either a control or an exception.
    /// </summary>
    internal static unsafe System.Windows.Forms.Control kwb(Microsoft.VisualC.MFC.CWinFormsControlSite* site)
    {
        System.Windows.Forms.Control control = null;
        control = kvz((fa*)((nint)site + 240)).Control;
        int valid;
        if (kwa((fa*)((nint)site + 240)) != null && control != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }

        System.Windows.Forms.Control result;
        int isValid = valid;
        if (isValid == 0)
        {
            // Reached when the helper or its control is null; the MFC call throws instead of
            // returning.
            AfxThrowInvalidArgException();
        }

        result = control;
        return result;
    }

    internal static unsafe void kwc(CWnd* self, CWnd* pNewWnd)
    {
        pht(self);
    }

    internal static unsafe CRuntimeClass* kwf()
    {
        CRuntimeClass* runtimeClass = pkb();
        return runtimeClass;
    }

    internal static unsafe void kwj(Microsoft.VisualC.MFC.fb* self)
    {
        pdd((CWnd*)self);
    }

    /// <summary>
    /// Message-map accessor: self is not used and the map comes from kwm.
    /// </summary>
    internal static unsafe AFX_MSGMAP* kwl(CHeaderCtrlEx* self)
    {
        AFX_MSGMAP* messageMap = kwm();
        return messageMap;
    }

    /// <summary>
    /// This and the next two mouse handlers pass the window to their base handlers (kxk, kxj, kxi),
    /// and those call pht with only the window pointer.
    /// </summary>
    internal static unsafe void kwn(CHeaderCtrlEx* self, int x, int y)
    {
        kxk((CWnd*)self, x, y);
    }

    internal static unsafe void kwo(CHeaderCtrlEx* self, uint nFlags, CPoint point)
    {
        kxj((CWnd*)self, nFlags, point);
    }

    internal static unsafe void kwp(CHeaderCtrlEx* self)
    {
        kxi((CWnd*)self);
    }

    /// <summary>
    /// Notification handler that reports 0 and does nothing else; kwt below also sets only the
    /// result and never reads its cast header.
    /// </summary>
    internal static unsafe void kws(CHeaderCtrlEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }

    internal static unsafe void kwt(CHeaderCtrlEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMHEADERW* header = (tagNMHEADERW*)pNMHDR;
        *pResult = 0;
    }

    /// <summary>
    /// After the base size handling, pju is called with 0 on the handle at offset 84, but only when
    /// that handle is non-zero.
    /// </summary>
    internal static unsafe void kwu(CHeaderCtrlEx* self, uint nType, int cx, int cy)
    {
        kxc((CWnd*)self, nType, cx, cy);
        if (*(int*)((nint)self + 84) != 0)
        {
            pju(*(int*)((nint)self + 84), 0);
        }
    }

    /// <summary>
    /// kww and kwx both return the CSButton from kxa, which is null when the window has no control
    /// site.
    /// </summary>
    internal static unsafe CSButton kww(Microsoft.VisualC.MFC.fb* self)
    {
        CSButton button = kxa(self);
        return button;
    }

    internal static unsafe CSButton kwx(Microsoft.VisualC.MFC.fb* self)
    {
        CSButton button = kxa(self);
        return button;
    }

    /// <summary>
    /// Creates the hosted control by giving typeof(CSButton) to the other kwy overload and returns
    /// its int result.
    /// </summary>
    internal static unsafe int kwy(Microsoft.VisualC.MFC.fb* self, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        int created = kwy(self, typeof(CSButton), dwStyle, rect, pParentWnd, nID);
        return created;
    }

    /// <summary>
    /// Reads the control site at offset 80, the same field kvw reads. With no site the result is
    /// null; otherwise the control from kwb is cast to CSButton, which throws if the control is of
    /// another type.
    /// </summary>
    internal static unsafe CSButton kxa(Microsoft.VisualC.MFC.fb* self)
    {
        CSButton button = null;
        Microsoft.VisualC.MFC.CWinFormsControlSite* site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)self + 80);
        button = null;
        if (site != null)
        {
            button = (CSButton)kwb(site);
        }

        CSButton result = button;
        return result;
    }

    /// <summary>
    /// Base handlers like this one call pht with the window alone; their other arguments are not
    /// passed on.
    /// </summary>
    internal static unsafe void kxc(CWnd* self, uint nType, int cx, int cy)
    {
        pht(self);
    }

    internal static unsafe void kxd(CWnd* self, uint nFlags, CPoint point)
    {
        pht(self);
    }

    /// <summary>
    /// Turns the rect into position plus size: x is left, y is top, width is right minus left,
    /// height is bottom minus top. For 5,10,105,60 it calls the other overload with 5,10,100,50.
    /// </summary>
    internal static unsafe void kxe(CWnd* self, tagRECT* lpRect, int bRepaint)
    {
        kxe(self, *(int*)lpRect, *(int*)((nint)lpRect + 4), *(int*)((nint)lpRect + 8) - *(int*)lpRect, *(int*)((nint)lpRect + 12) - *(int*)((nint)lpRect + 4), bRepaint);
    }

    /// <summary>
    /// Sends the item index in wParam and lpRect in lParam to the header window and returns
    /// SendMessage's int result.
    /// </summary>
    internal static unsafe int kxf(CHeaderCtrl* self, int nIndex, tagRECT* lpRect)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4615u, (uint)nIndex, lpRect);
        return result;
    }

    /// <summary>
    /// Sends the hit-test structure in lParam with wParam 0; the answer comes back through the
    /// structure and the return value.
    /// </summary>
    internal static unsafe int kxg(CHeaderCtrl* self, _HD_HITTESTINFO* pHeaderHitTestInfo)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4614u, 0u, pHeaderHitTestInfo);
        return result;
    }

    internal static unsafe int kxh(CWnd* self)
    {
        int visible = IsWindowVisible(*(int*)((nint)self + 32));
        return visible;
    }

    internal static unsafe void kxi(CWnd* self)
    {
        pht(self);
    }

    internal static unsafe void kxj(CWnd* self, uint nFlags, CPoint point)
    {
        pht(self);
    }

    internal static unsafe void kxk(CWnd* self, int x, int y)
    {
        pht(self);
    }

    /// <summary>
    /// Reads the instance handle from offset 8 of the module state that AfxGetModuleState returns.
    /// </summary>
    internal static unsafe HINSTANCE__* AfxGetInstanceHandle()
    {
        HINSTANCE__* instance = (HINSTANCE__*)*(int*)((nint)AfxGetModuleState() + 8);
        return instance;
    }

    /// <summary>
    /// The timeout is ignored and the call goes to the one-argument kxu overload.
    /// </summary>
    internal static unsafe int kxu(CCriticalSection* self, uint dwTimeout)
    {
        int locked = kxu(self);
        return locked;
    }

    /// <summary>
    /// Always reports success with 1 and leaves count and previousCount untouched.
    /// </summary>
    internal static unsafe int kxv(CSyncObject* self, int count, int* previousCount)
    {
        int result = 1;
        return result;
    }

    /// <summary>
    /// Leaves the critical section embedded at offset 8 and always returns 1; by the Win32 rule it
    /// must follow an enter on the same thread.
    /// </summary>
    internal static unsafe int kxw(CCriticalSection* self)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)self + 8));
        int result = 1;
        return result;
    }

    internal static unsafe CRuntimeClass* kyb()
    {
        CRuntimeClass* runtimeClass = pkj();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* kyg(CListCtrlFix* self)
    {
        AFX_MSGMAP* messageMap = kyh();
        return messageMap;
    }

    internal static unsafe void kyi(CListCtrlFix* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        pki((CWnd*)self, nSBCode, nPos, pScrollBar);
    }

    /// <summary>
    /// Calls pkg with 1 before and after the base key handling in ktz, and calls lac on the object
    /// at offset 92 only when the value changed. For example, before 10 and after 13 leads to
    /// lac(..., 5, 13, 0), while an unchanged value sends nothing.
    /// </summary>
    internal static unsafe void kyl(CListCtrlFix* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        int after;
        int before = pkg((CWnd*)self, 1);
        ktz((CWnd*)self, nChar, nRepCnt, nFlags);
        after = pkg((CWnd*)self, 1);
        if (before != after)
        {
            lac(*(int*)((nint)self + 92), 5u, (uint)after, 0);
        }
    }

    /// <summary>
    /// Reads the notification's ints at offsets 12, 20 and 24 and calls pcl twice on the list that
    /// ktw returns for the object at offset 92. If offset 20 holds 6 and offset 24 holds 3, the two
    /// calls pass (6,6) and then (6&amp;3=2, 3).
    /// </summary>
    internal static unsafe void kyn(CListCtrlFix* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMLISTVIEW* listView = (tagNMLISTVIEW*)pNMHDR;
        pcl(ktw(*(int*)((nint)self + 92)), *(int*)((nint)listView + 12), (uint)(*(int*)((nint)listView + 20)), (uint)(*(int*)((nint)listView + 20)));
        pcl(ktw(*(int*)((nint)self + 92)), *(int*)((nint)listView + 12), (uint)(*(int*)((nint)listView + 20) & *(int*)((nint)listView + 24)), (uint)(*(int*)((nint)listView + 24)));
        *pResult = 0;
    }

    /// <summary>
    /// Forwards the notification to mnl together with the shared Global.ydListView, then sets
    /// *pResult to 0 whatever mnl wrote.
    /// </summary>
    internal static unsafe void kyo(CListCtrlFix* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMITEMACTIVATE* activate = (tagNMITEMACTIVATE*)pNMHDR;
        mnl(Global.ydListView, pNMHDR, pResult);
        *pResult = 0;
    }

    /// <summary>
    /// Same pattern as kyo, but it forwards to mqk.
    /// </summary>
    internal static unsafe void kyq(CListCtrlFix* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMITEMACTIVATE* activate = (tagNMITEMACTIVATE*)pNMHDR;
        mqk(Global.ydListView, pNMHDR, pResult);
        *pResult = 0;
    }

    internal static unsafe void kyr(CListCtrlFix* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMHEADERW* header = (tagNMHEADERW*)pNMHDR;
        *pResult = 0;
    }

    /// <summary>
    /// A rect pointer of 0 invalidates the whole client area; bErase is passed through.
    /// </summary>
    internal static unsafe void kyt(CWnd* self, int bErase)
    {
        InvalidateRect(*(int*)((nint)self + 32), 0, bErase);
    }

    internal static unsafe void kyv(CWnd* self, int bCalcValidRects, tagNCCALCSIZE_PARAMS* lpncsp)
    {
        pht(self);
    }

    internal static unsafe int kyw(CWnd* self, HRGN__* hRgn, int bRedraw)
    {
        int result = SetWindowRgn(*(int*)((nint)self + 32), hRgn, bRedraw);
        return result;
    }

    internal static unsafe CRuntimeClass* kza()
    {
        CRuntimeClass* runtimeClass = pmf();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* kzg(CListViewEx* self)
    {
        AFX_MSGMAP* messageMap = kzh();
        return messageMap;
    }

    /// <summary>
    /// After the base step in plu, reads the style of the list at offset 428 through ksw, ORs in a
    /// fixed set of flags, writes it back with ksx, and then calls pkp with 2 and 3. Because it
    /// uses OR, flags already set stay set, and a second call leaves the same style.
    /// </summary>
    internal static unsafe void kzj(CListViewEx* self)
    {
        plu((CView*)self);
        uint style = ksw(*(int*)((nint)self + 428)) | 16384u | 32u | 16u | 2u | 65536u;
        ksx(*(int*)((nint)self + 428), style);
        pkp(*(int*)((nint)self + 428), 2, 3);
    }

    internal static unsafe void kzl(CListViewEx* self, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        pki((CWnd*)self, nSBCode, nPos, pScrollBar);
    }

    /// <summary>
    /// Calls laz with 1 on the list at offset 428 and then on this view, and finally invalidates
    /// this view with erase on.
    /// </summary>
    internal static unsafe void kzo(CListViewEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMLVSCROLL* scroll = (tagNMLVSCROLL*)pNMHDR;
        laz((CWnd*)*(int*)((nint)self + 428), 1);
        laz((CWnd*)self, 1);
        kyt((CWnd*)self, 1);
        *pResult = 0;
    }

    /// <summary>
    /// Sets *pResult to 0 only when the int at offset 12 of the header notification is zero or
    /// more; for a negative value *pResult keeps whatever the caller put there.
    /// </summary>
    internal static unsafe void kzp(CListViewEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMHEADERW* header = (tagNMHEADERW*)pNMHDR;
        if (*(int*)((nint)header + 12) < 0)
        {
        }
        else
        {
            *pResult = 0;
        }
    }

    /// <summary>
    /// Calls ksv on the list at offset 428 only when kom returns more than 0; *pResult is 0 either
    /// way.
    /// </summary>
    internal static unsafe void kzx(CListViewEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMLISTVIEW* listView = (tagNMLISTVIEW*)pNMHDR;
        if (kom(*(int*)((nint)self + 428)) > 0)
        {
            ksv(*(int*)((nint)self + 428));
        }

        *pResult = 0;
    }

    internal static unsafe int kzy(CListViewEx* self, uint nScrollCode, uint nPos, int bDoScroll)
    {
        int scrolled = pll((CView*)self, nScrollCode, nPos, bDoScroll);
        return scrolled;
    }

    internal static unsafe int laa(CListViewEx* self, tagMSG* pMsg)
    {
        int handled = pfk((CWnd*)self, pMsg);
        return handled;
    }

    /// <summary>
    /// Sends a scroll request to this view through lac when pView is non-null, or to the list at
    /// offset 428 through kyk otherwise. Code 5 becomes three calls, while any other code is
    /// forwarded once with its own Pos and pSB. For example, code 5 with Pos 40 sends (5,40), then
    /// (4,40), then (8,0).
    /// </summary>
    internal static unsafe void lab(CListViewEx* self, int SBCode, int Pos, CScrollBar* pSB, CListView* pView)
    {
        if (pView != null)
        {
            if (SBCode == 5)
            {
                lac(self, 5u, (uint)Pos, 0);
                lac(self, 4u, (uint)Pos, 0);
                lac(self, 8u, 0u, 0);
            }
            else
            {
                lac(self, (uint)SBCode, (uint)Pos, pSB);
            }
        }
        else if (SBCode == 5)
        {
            kyk(*(int*)((nint)self + 428), 5u, (uint)Pos, 0);
            kyk(*(int*)((nint)self + 428), 4u, (uint)Pos, 0);
            kyk(*(int*)((nint)self + 428), 8u, 0u, 0);
        }
        else
        {
            kyk(*(int*)((nint)self + 428), (uint)SBCode, (uint)Pos, pSB);
        }
    }

    /// <summary>
    /// Scroll-end handler. It turns redraw back on (value 1)
    /// for the list at offset 428 and for this view, in the same order that kzo turned it off.
    /// </summary>
    internal static unsafe void lae(CListViewEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMLVSCROLL* scroll = (tagNMLVSCROLL*)pNMHDR;
        laz((CWnd*)*(int*)((nint)self + 428), 1);
        laz((CWnd*)self, 1);
        *pResult = 0;
    }

    internal static unsafe void laf(CListViewEx* self, tagNMHDR* pNMHDR, int* pResult)
    {
        tagLVKEYDOWN* keyDown = (tagLVKEYDOWN*)pNMHDR;
        *pResult = 0;
    }

    /// <summary>
    /// Stores the item at offset 512 and the subitem at offset 516 of the view.
    /// </summary>
    internal static unsafe void lam(CListViewEx* self, int item, int subitem)
    {
        *(int*)((nint)self + 512) = item;
        *(int*)((nint)self + 516) = subitem;
    }

    /// <summary>
    /// Maps the column through pnOrder: pnOrder[column] is stored at offset 500 and passed with
    /// line to muq on the object at offset 488. With pnOrder {2,0,1} and column 0, offset 500
    /// becomes 2. pnOrder must hold at least column+1 entries.
    /// </summary>
    internal static unsafe void lan(CListViewEx* self, int line, int column, int* pnOrder)
    {
        int orderedColumn = *(int*)((nint)pnOrder + column * 4);
        *(int*)((nint)self + 500) = orderedColumn;
        muq(*(int*)((nint)self + 488), line, orderedColumn);
    }

    internal static unsafe void lao(CListViewEx* self, int iItem, int iSubItem, int nArea, CRect* @ref, int* pnOrder)
    {
        int orderedColumn = *(int*)((nint)pnOrder + iSubItem * 4);
        pkf(ktw((CListView*)self), iItem, orderedColumn, 0, @ref);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool kur(ATL.bm* str1, ATL.bm* str2)
    {
        int equal;
        if (piu(str1, pap((ATL.bt*)str2)) == 0)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }

        bool result = equal != 0;
        return result;
    }

    internal static unsafe int kon(CListCtrl* self, tagLVITEMW* pItem)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4173u, 0u, pItem);
        return result;
    }

    /// <summary>
    /// Passes nItem in wParam and nMask in lParam and returns the int result reinterpreted as
    /// unsigned.
    /// </summary>
    internal static unsafe uint lap(CListCtrl* self, int nItem, uint nMask)
    {
        uint state = (uint)SendMessage(*(int*)((nint)self + 32), 4140u, (uint)nItem, (int)nMask);
        return state;
    }

    internal static unsafe int laq(CWnd* self, uint nFlags, short zDelta, CPoint pt)
    {
        int result = pht(self);
        return result;
    }

    /// <summary>
    /// lar sends the message synchronously to the handle at offset 32, and las below only forwards
    /// to lar.
    /// </summary>
    internal static unsafe int lar(CWnd* self, uint message, uint wParam, int lParam)
    {
        int result = SendMessage(*(int*)((nint)self + 32), message, wParam, lParam);
        return result;
    }

    internal static unsafe int las(CWnd* self, uint message, uint wParam, int lParam)
    {
        int result = lar(self, message, wParam, lParam);
        return result;
    }

    /// <summary>
    /// Returns the width only, right minus left; edges 10 and 110 give 100.
    /// </summary>
    internal static unsafe int lat(CRect* self)
    {
        int width = *(int*)((nint)self + 8) - *(int*)self;
        return width;
    }

    internal static unsafe int lau(CHeaderCtrl* self, int nPos, _HD_ITEMW* pHeaderItem)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4620u, (uint)nPos, pHeaderItem);
        return result;
    }

    internal static unsafe int lav(CHeaderCtrl* self, int nPos, _HD_ITEMW* pHeaderItem)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4619u, (uint)nPos, pHeaderItem);
        return result;
    }

    internal static unsafe int law(CListCtrl* self, int nCol)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4124u, (uint)nCol, 0);
        return result;
    }

    /// <summary>
    /// Checked element access: an index below 0, or not below the count stored at offset 8, raises
    /// AfxThrowInvalidArgException. Otherwise it returns the address of slot nIndex in the
    /// 4-byte-per-entry array whose base is at offset 4. With a count of 3, indexes 0 to 2 pass and
    /// 3 throws.
    /// </summary>
    internal static unsafe ATL.bm* lax(CStringArray* self, int nIndex)
    {
        if (nIndex < 0 || nIndex >= *(int*)((nint)self + 8))
        {
            AfxThrowInvalidArgException();
        }

        ATL.bm* element = (ATL.bm*)(*(int*)((nint)self + 4) + nIndex * 4);
        return element;
    }

    internal static unsafe int lay(CStringArray* self)
    {
        int count = *(int*)((nint)self + 8);
        return count;
    }

    /// <summary>
    /// Sends a fixed message with bRedraw as wParam; kzo and lae both call it with 1, first for the
    /// list and then for the view.
    /// </summary>
    internal static unsafe void laz(CWnd* self, int bRedraw)
    {
        SendMessage(*(int*)((nint)self + 32), 11u, (uint)bRedraw, 0);
    }

    internal static unsafe void lba(CWnd* self)
    {
        UpdateWindow(*(int*)((nint)self + 32));
    }

    internal static unsafe int lbb(CListCtrl* self, int nCol)
    {
        int result = SendMessage(*(int*)((nint)self + 32), 4125u, (uint)nCol, 0);
        return result;
    }

    /// <summary>
    /// Writes the edges in left, top, right, bottom order at offsets 0, 4, 8 and 12, the layout
    /// that kvr, lat and kxe read.
    /// </summary>
    internal static unsafe CRect* ksz(CRect* self, int l, int t, int r, int b)
    {
        *(int*)self = l;
        *(int*)((nint)self + 4) = t;
        *(int*)((nint)self + 8) = r;
        *(int*)((nint)self + 12) = b;
        return self;
    }

    /// <summary>
    /// Sends the image list's handle from kok with the list type in wParam, and wraps the handle
    /// that comes back through pcc.
    /// </summary>
    internal static unsafe CImageList* lbc(CHeaderCtrl* self, CImageList* pImageList, int nImageList)
    {
        CImageList* previous = pcc(SendMessage(*(int*)((nint)self + 32), 4616u, (uint)nImageList, kok(pImageList)));
        return previous;
    }

    internal static unsafe void lbd(CListView* self)
    {
        plc((CCtrlView*)self);
    }

    internal static unsafe CRuntimeClass* lbg()
    {
        CRuntimeClass* runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// Runs the base exchange in kpj first, then binds control 1037 to the member at offset 148 and
    /// moves the text of control 1026 to or from the string at offset 232, in the direction pDX
    /// gives.
    /// </summary>
    internal static unsafe void lbl(CLocalAppListPage* self, CDataExchange* pDX)
    {
        kpj((CWnd*)self, pDX);
        DDX_Control(pDX, 1037, (CWnd*)((nint)self + 148));
        DDX_Text(pDX, 1026, (ATL.bm*)((nint)self + 232));
    }

    internal static unsafe AFX_MSGMAP* lbm(CLocalAppListPage* self)
    {
        AFX_MSGMAP* messageMap = lbn();
        return messageMap;
    }

    internal static unsafe CImageList* lbp(CListCtrl* self, int nImageList)
    {
        CImageList* imageList = pcc(SendMessage(*(int*)((nint)self + 32), 4098u, (uint)nImageList, 0));
        return imageList;
    }

    internal static unsafe CRuntimeClass* lbu()
    {
        CRuntimeClass* runtimeClass = pgt();
        return runtimeClass;
    }

    /// <summary>
    /// Control 1220 is exchanged twice: once as text into the string at offset 116, and once as the
    /// control object at offset 120.
    /// </summary>
    internal static unsafe void lbz(CMsgDialog* self, CDataExchange* pDX)
    {
        kpj((CWnd*)self, pDX);
        DDX_Text(pDX, 1220, (ATL.bm*)((nint)self + 116));
        DDX_Control(pDX, 1220, (CWnd*)((nint)self + 120));
        DDX_Control(pDX, 1221, (CWnd*)((nint)self + 204));
    }

    internal static unsafe AFX_MSGMAP* lca(CMsgDialog* self)
    {
        AFX_MSGMAP* messageMap = lcb();
        return messageMap;
    }

    /// <summary>
    /// Returns -1 when the base create handler returns -1, and 0 for any other value; lfp below
    /// follows the same rule.
    /// </summary>
    internal static unsafe int lcd(CMsgDialog* self, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result;
        if (lcp((CWnd*)self, lpCreateStruct) == -1)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Animates the window over 200 milliseconds with a fixed flag set, then calls lcn.
    /// </summary>
    internal static unsafe void lce(CMsgDialog* self)
    {
        lco((CWnd*)self, 200u, 589840u);
        lcn((CWnd*)self);
    }

    /// <summary>
    /// After the base show handling, keeps the result of lcl(self, 1, 10000, 0) at offset 288 and
    /// then animates the window over 1000 milliseconds.
    /// </summary>
    internal static unsafe void lcf(CMsgDialog* self, int bShow, uint nStatus)
    {
        lcm((CWnd*)self, bShow, nStatus);
        *(int*)((nint)self + 288) = (int)lcl((CWnd*)self, 1u, 10000u, 0);
        lco((CWnd*)self, 1000u, 524304u);
    }

    /// <summary>
    /// For event id 1 it kills that timer before lce runs, so the event does not repeat; the base
    /// handler lcj runs for every id, 1 included.
    /// </summary>
    internal static unsafe void lci(CMsgDialog* self, uint nIDEvent)
    {
        if (nIDEvent == 1u)
        {
            lck((CWnd*)self, nIDEvent);
            lce(self);
        }

        lcj((CWnd*)self, nIDEvent);
    }

    internal static unsafe void lcj(CWnd* self, uint nIDEvent)
    {
        pht(self);
    }

    internal static unsafe int lck(CWnd* self, uint nIDEvent)
    {
        int result = KillTimer(*(int*)((nint)self + 32), nIDEvent);
        return result;
    }

    internal static unsafe void lcm(CWnd* self, int bShow, uint nStatus)
    {
        pht(self);
    }

    internal static unsafe void lcn(CWnd* self)
    {
        pht(self);
    }

    internal static unsafe int lco(CWnd* self, uint dwTime, uint dwFlags)
    {
        int result = AnimateWindow(*(int*)((nint)self + 32), dwTime, dwFlags);
        return result;
    }

    internal static unsafe int lcp(CWnd* self, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result = pht(self);
        return result;
    }

    /// <summary>
    /// Sends hIcon with bBigIcon as wParam and returns the handle that SendMessage gives back.
    /// </summary>
    internal static unsafe HICON__* lcq(CWnd* self, HICON__* hIcon, int bBigIcon)
    {
        HICON__* previous = (HICON__*)SendMessage(*(int*)((nint)self + 32), 128u, (uint)bBigIcon, hIcon);
        return previous;
    }

    internal static unsafe CRuntimeClass* lct()
    {
        CRuntimeClass* runtimeClass = pnp();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* lcy(NoReadMsgButton* self)
    {
        AFX_MSGMAP* messageMap = lcz();
        return messageMap;
    }

    /// <summary>
    /// Draws through ldc with the two values kept at offsets 84 and 88, the pair that ldb updates;
    /// drawItem is not read.
    /// </summary>
    internal static unsafe void  lda(NoReadMsgButton* self, tagDRAWITEMSTRUCT* drawItem)
    {
        ldc(self, *(int*)((nint)self + 84), *(int*)((nint)self + 88));
    }

    /// <summary>
    /// Stores the new pair at offsets 84 and 88 and invalidates the button only when at least one
    /// value changed. With (1,3) stored, ldb(1,4) stores and repaints, and a second ldb(1,4) does
    /// nothing. Any exception raised inside is caught and dropped.
    /// </summary>
    internal static unsafe void ldb(NoReadMsgButton* self, int IsShowBitmap, int Count)
    {
        try
        {
            if (*(int*)((nint)self + 84) != IsShowBitmap || *(int*)((nint)self + 88) != Count)
            {
                *(int*)((nint)self + 84) = IsShowBitmap;
                *(int*)((nint)self + 88) = Count;
                kyt((CWnd*)self, 1);
            }
        }
        catch (System.Exception)
        {
        }
    }

    internal static unsafe CRuntimeClass* ldd()
    {
        CRuntimeClass* runtimeClass = pnp();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* ldf(PMSButton* self)
    {
        AFX_MSGMAP* messageMap = ldg();
        return messageMap;
    }

    /// <summary>
    /// Copies from the source DC's handle into this DC's handle at offset 4; lea turns a null
    /// source CDC into a 0 handle, and ldj below does the same for a transparent copy.
    /// </summary>
    internal static unsafe int ldi(CDC* self, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, uint dwRop)
    {
        int result = BitBlt(*(int*)((nint)self + 4), x, y, nWidth, nHeight, lea(pSrcDC), xSrc, ySrc, dwRop);
        return result;
    }

    internal static unsafe int ldj(CDC* self, int xDest, int yDest, int nDestWidth, int nDestHeight, CDC* pSrcDC, int xSrc, int ySrc, int nSrcWidth, int nSrcHeight, uint clrTransparent)
    {
        int result = TransparentBlt(*(int*)((nint)self + 4), xDest, yDest, nDestWidth, nDestHeight, lea(pSrcDC), xSrc, ySrc, nSrcWidth, nSrcHeight, clrTransparent);
        return result;
    }

    /// <summary>
    /// Creates a font from the LOGFONT and attaches the new handle to this object through pnc,
    /// returning pnc's result.
    /// </summary>
    internal static unsafe int ldl(CFont* self, tagLOGFONTW* lpLogFont)
    {
        int result = pnc((CGdiObject*)self, (void*)CreateFontIndirectW(lpLogFont));
        return result;
    }

    internal static unsafe int GetObject(void* h, int size, void* pv)
    {
        int result = GetObjectW(h, size, pv);
        return result;
    }

    /// <summary>
    /// Reads the font's LOGFONTW into pLogFont through GetObject with a size of 92 bytes, using the
    /// handle at offset 4.
    /// </summary>
    internal static unsafe int ldp(CFont* self, tagLOGFONTW* pLogFont)
    {
        int result = GetObject((void*)*(int*)((nint)self + 4), 92, (void*)pLogFont);
        return result;
    }

    internal static unsafe CFont* ldq(HFONT__* hFont)
    {
        CFont* font = (CFont*)pne((void*)hFont);
        return font;
    }

    /// <summary>
    /// Asks the window for its font and wraps the returned handle through ldq.
    /// </summary>
    internal static unsafe CFont* ldr(CWnd* self)
    {
        CFont* font = ldq((HFONT__*)SendMessage(*(int*)((nint)self + 32), 49u, 0u, 0));
        return font;
    }

    /// <summary>
    /// Null-tolerant handle getter: a null object gives 0, otherwise the handle stored at offset 4.
    /// </summary>
    internal static unsafe void* lds(CGdiObject* self)
    {
        int handle;
        if (self == null)
        {
            handle = 0;
        }
        else
        {
            handle = *(int*)((nint)self + 4);
        }

        void* result = (void*)handle;
        return result;
    }

    /// <summary>
    /// Same rule for a DC; ldi, ldj and leb rely on it to accept a null CDC.
    /// </summary>
    internal static unsafe HDC__* lea(CDC* self)
    {
        int handle;
        if (self == null)
        {
            handle = 0;
        }
        else
        {
            handle = *(int*)((nint)self + 4);
        }

        HDC__* result = (HDC__*)handle;
        return result;
    }

    /// <summary>
    /// Creates a memory DC compatible with pDC, or with the screen when pDC is null because lea
    /// then gives 0, and attaches it through pni.
    /// </summary>
    internal static unsafe int leb(CDC* self, CDC* pDC)
    {
        int result = pni(self, CreateCompatibleDC(lea(pDC)));
        return result;
    }

    internal static unsafe CRuntimeClass* lee()
    {
        CRuntimeClass* runtimeClass = pgt();
        return runtimeClass;
    }

    /// <summary>
    /// Runs the base exchange, then three text fields (1264, 1265, 1148) into the strings at
    /// offsets 116, 120 and 124, and four controls into members 84 bytes apart starting at offset
    /// 128.
    /// </summary>
    internal static unsafe void lej(CNormalRenameDlg* self, CDataExchange* pDX)
    {
        kpj((CWnd*)self, pDX);
        DDX_Text(pDX, 1264, (ATL.bm*)((nint)self + 116));
        DDX_Text(pDX, 1265, (ATL.bm*)((nint)self + 120));
        DDX_Text(pDX, 1148, (ATL.bm*)((nint)self + 124));
        DDX_Control(pDX, 1, (CWnd*)((nint)self + 128));
        DDX_Control(pDX, 2, (CWnd*)((nint)self + 212));
        DDX_Control(pDX, 1266, (CWnd*)((nint)self + 296));
        DDX_Control(pDX, 1267, (CWnd*)((nint)self + 380));
    }

    internal static unsafe AFX_MSGMAP* lek(CNormalRenameDlg* self)
    {
        AFX_MSGMAP* messageMap = lel();
        return messageMap;
    }

    internal static unsafe int lem(CNormalRenameDlg* self)
    {
        int result = pam((CDialog*)self);
        return result;
    }

    /// <summary>
    /// Each of these three handlers calls pbs with 1 and then passes its own code to pnb: 5 here,
    /// then 3, then 1.
    /// </summary>
    internal static unsafe void len(CNormalRenameDlg* self)
    {
        pbs((CWnd*)self, 1);
        pnb((CDialog*)self, 5);
    }

    internal static unsafe void leo(CNormalRenameDlg* self)
    {
        pbs((CWnd*)self, 1);
        pnb((CDialog*)self, 3);
    }

    internal static unsafe void lep(CNormalRenameDlg* self)
    {
        pbs((CWnd*)self, 1);
        pnb((CDialog*)self, 1);
    }

    /// <summary>
    /// Runs pce, sets the byte flag at offset 464 to 1 and returns 1.
    /// </summary>
    internal static unsafe int les(CNormalRenameDlg* self)
    {
        pce((CDialog*)self);
        *(sbyte*)((nint)self + 464) = 1;
        int result = 1;
        return result;
    }

    internal static unsafe CRuntimeClass* lfa()
    {
        CRuntimeClass* runtimeClass = pgt();
        return runtimeClass;
    }

    internal static unsafe void lff(RelationEditDialog* self, CDataExchange* pDX)
    {
        kpj((CWnd*)self, pDX);
    }

    internal static unsafe AFX_MSGMAP* lfg(RelationEditDialog* self)
    {
        AFX_MSGMAP* messageMap = lfh();
        return messageMap;
    }

    /// <summary>
    /// Runs ozy on the string embedded at offset 12 and returns the same pointer.
    /// </summary>
    internal static unsafe GDialogItemData* lfj(GDialogItemData* self)
    {
        ozy((ATL.bm*)((nint)self + 12));
        return self;
    }

    internal static unsafe void lfk(RelationEditDialog* self)
    {
        pcg((CDialog*)self);
    }

    internal static unsafe void lfm(RelationEditDialog* self)
    {
        pcf((CDialog*)self);
    }

    internal static unsafe int lfp(RelationEditDialog* self, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result;
        if (lcp((CWnd*)self, lpCreateStruct) == -1)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe CRuntimeClass* lfx()
    {
        CRuntimeClass* runtimeClass = pgt();
        return runtimeClass;
    }

    internal static unsafe void lgc(CSplashDlg* self, CDataExchange* pDX)
    {
        kpj((CWnd*)self, pDX);
        DDX_Control(pDX, 1286, (CWnd*)((nint)self + 116));
    }

    internal static unsafe AFX_MSGMAP* lgd(CSplashDlg* self)
    {
        AFX_MSGMAP* messageMap = lge();
        return messageMap;
    }

    /// <summary>
    /// Returns the bitmap handle at offset 4; lgi tests the same field for zero.
    /// </summary>
    internal static unsafe HBITMAP__* lgg(ATL.CImage* self)
    {
        HBITMAP__* bitmap = (HBITMAP__*)*(int*)((nint)self + 4);
        return bitmap;
    }

    internal static unsafe HBITMAP__* lgh(CStatic* self, HBITMAP__* hBitmap)
    {
        HBITMAP__* previous = (HBITMAP__*)SendMessage(*(int*)((nint)self + 32), 370u, 0u, hBitmap);
        return previous;
    }

    /// <summary>
    /// True only when the handle at offset 4 is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool lgi(ATL.CImage* self)
    {
        int isNull;
        if (*(int*)((nint)self + 4) == 0)
        {
            isNull = 1;
        }
        else
        {
            isNull = 0;
        }

        bool result = isNull != 0;
        return result;
    }

    internal static unsafe char* lgn(ATL.gr* self)
    {
        char* buffer = (char*)*(int*)self;
        return buffer;
    }

    /// <summary>
    /// Resizes a 2-byte-per-char buffer that lives either in a fixed caller buffer or on the heap.
    /// ppBuff, a non-negative nLength and pszFixedBuffer are checked in that order, and each
    /// failure is passed to lhm with an error code. The code then picks one of four cases by where
    /// *ppBuff points and whether nLength exceeds nFixedBufferLength.
    /// </summary>
    internal static unsafe void lgo(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
    {
        int bufferOk;
        if (ppBuff != null)
        {
            bufferOk = 1;
        }
        else
        {
            bufferOk = 0;
        }

        char* newBuffer;
        int fixedValid, lengthValid;
        int bufferValid = bufferOk;
        if (bufferValid == 0)
        {
            lhm(-2147024809);
        }

        int lengthOk;
        if (nLength >= 0)
        {
            lengthOk = 1;
        }
        else
        {
            lengthOk = 0;
        }

        lengthValid = lengthOk;
        if (lengthValid == 0)
        {
            lhm(-2147024809);
        }

        int fixedOk;
        if (pszFixedBuffer != null)
        {
            fixedOk = 1;
        }
        else
        {
            fixedOk = 0;
        }

        fixedValid = fixedOk;
        if (fixedValid == 0)
        {
            lhm(-2147024809);
        }

        // The case depends on whether *ppBuff is on the heap. With a fixed length of 128, a heap
        // buffer asked for 300 chars is reallocated, and one asked for 100 is freed and pointed
        // back at the fixed buffer.
        if (!(*(int*)ppBuff == (nint)pszFixedBuffer))
        {
            if (nLength > nFixedBufferLength)
            {
                // _recalloc keeps the existing contents and zero-fills any added space; 300 chars
                // asks for 600 bytes.
                newBuffer = (char*)_recalloc((void*)*(int*)ppBuff, (uint)nLength, 2u);
                if (newBuffer == null)
                {
                    lhm(-2147024882);
                }

                *(int*)ppBuff = (int)newBuffer;
            }
            else
            {
                // Moving back into the fixed buffer discards the heap contents, because nothing is
                // copied across.
                free((void*)*(int*)ppBuff);
                *(int*)ppBuff = (int)pszFixedBuffer;
            }
        }
        else if (nLength > nFixedBufferLength)
        {
            *(int*)ppBuff = (int)calloc((uint)nLength, 2u);
        }
        else
        {
            *(int*)ppBuff = (int)pszFixedBuffer;
        }

        // A final null check catches a failed calloc in the fixed-to-heap case and sends it to
        // lhm.
        if (*(int*)ppBuff == 0)
        {
            lhm(-2147024882);
        }
    }
}

/*
 * Static helpers that act on native window objects passed as raw pointers: the main frame, login
 * dialog, dialog bars, the outlook bar and several common controls. LocationAfterLogin picks the
 * keyword to show after login, falls back to the first root project, and moves the tree to that
 * object. mdi switches the list view's mode and the matching radio check in the log menu.
 * KBMouseMonitor1 polls a shared flag and calls mga after a quiet period. Most other methods
 * forward to Win32 calls or other helpers, often only when a field such as splash or cadDoc is
 * nonzero.
 */
using System;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;


internal partial class Module1
{
    /// <summary>
    /// Reads the keyword stored in the login user's config entry for enUserConfig value 2 and
    /// checks that it resolves to an object. If not, it uses the first root project's keyword
    /// instead, then moves the tree view to the tree item passed in lParam. It always returns 0. If
    /// the config entry is missing or null and no root project exists, str stays empty and is still
    /// passed on.
    /// </summary>
    internal static unsafe uint LocationAfterLogin(void* lParam)
    {
        string str = null;
        DBSource dbs = null;
        str = "";
        dbs = Global.LocationAfterLoginDBS;
        MELNOVO.CDMS.Server.User user = dbs.LoginUser;
        // The list is keyed by the enum's string form, so Contains and the indexer must use the
        // same ToString text.
        if (user.UserCFGList.Contains(((enUserConfig)2).ToString()))
        {
            UserCfg uCfg = (UserCfg)user.UserCFGList[((enUserConfig)2).ToString()];
            if (uCfg != null )
            {
                // A null SValue1 becomes empty so the later ToUpper call cannot throw on null.
                str = uCfg.SValue1 ?? "";
            }
        }
        try
        {
            // The lookup runs before the empty check, so an empty keyword is also looked up; an
            // exception from the lookup is treated as an unresolved keyword.
            object ucobj = null;
            try
            {
                // The keyword is upper-cased before lookup, so a mixed-case stored value such as
                // "Proj1" is looked up as "PROJ1".
                ucobj = dbs.GetObjectByKeyWord(str.ToUpper());
            }
            catch (System.Exception)
            {
            }
            if (string.IsNullOrEmpty(str) || ucobj == null )
            {
                // Both the null check and the Count check are needed before indexing. An empty
                // list leaves str unchanged rather than throwing.
                if (dbs.RootUCustProjectList != null && dbs.RootUCustProjectList.Count > 0)
                {
                    str = dbs.RootUCustProjectList[0].KeyWord;
                }
            }
        }
        catch (System.Exception)
        {
        }
        // lParam is reinterpreted as a tree item pointer, so callers must pass a _TREEITEM* or
        // null through it.
        GoToObjectInDBSource(Global.ydTreeView, (_TREEITEM*)lParam, str);
        return 0;
    }
    internal static unsafe void mcd(CLogInDlg* b)
    {
        pcf((CDialog*)b);
    }
    internal static unsafe void mce(CLogInDlg* b)
    {
        mca(b);
    }
    /// <summary>
    /// Brings the dialog to the foreground before handling the mouse event. nFlags and point are
    /// passed on but mci ignores them.
    /// </summary>
    internal static unsafe void mcf(CLogInDlg* b, uint nFlags, CPoint point)
    {
        mcj((CWnd*)b);
        mci((CWnd*)b, nFlags, point);
    }
    internal static unsafe void mcg(CLogInDlg* b)
    {
        mcj((CWnd*)b);
    }
    internal static unsafe void mch(CLogInDlg* b)
    {
        mcj((CWnd*)b);
    }
    internal static unsafe void mci(CWnd* b, uint nFlags, CPoint point)
    {
        pht(b);
    }
    internal static unsafe int mcj(CWnd* b)
    {
        int result = SetForegroundWindow(b->m_hWnd);
        return result;
    }
    /// <summary>
    /// Forwards the item, its two image indexes and a fixed mask value 34 to nmu. All other fields
    /// are passed as zero.
    /// </summary>
    internal static unsafe int mck(CTreeCtrl* b, _TREEITEM* hItem, int nImage, int nSelectedImage)
    {
        int result = nmu(b, hItem, 34U, 0, nImage, nSelectedImage, 0U, 0U, 0);
        return result;
    }
    /// <summary>
    /// Same nmu call as mck but with mask 1 and only the text pointer set.
    /// </summary>
    internal static unsafe int mcl(CTreeCtrl* b, _TREEITEM* hItem, char* lpszItem)
    {
        int result = nmu(b, hItem, 1U, lpszItem, 0, 0, 0U, 0U, 0);
        return result;
    }
    /// <summary>
    /// Counts characters until a terminator, scanning at most cchMax of them. If no terminator is
    /// found within cchMax, it returns a negative HRESULT and reports length 0. Example: "abc\0"
    /// with cchMax 10 stops after 3 chars, leaves cchMax at 7, and reports 10 - 7 = 3. A 3-char
    /// string with no terminator and cchMax 3 fails.
    /// </summary>
    internal static unsafe int mco(char* psz, uint cchMax, uint* pcchLength)
    {
        int hr = 0;
        int result;
        uint cchOriginalMax = cchMax;
        while (cchMax != 0 && *psz != '\0')
        {
            psz++;
            cchMax = cchMax - 1;
        }
        // cchMax reaching zero means no terminator was seen in range. A string that exactly fills
        // the buffer with no room for its terminator is therefore rejected.
        if (cchMax == 0)
        {
            hr = unchecked((int)0x80070057);
        }
        if (pcchLength != null)
        {
            // HRESULT convention: any value >= 0 is success, so only then is a real length
            // written.
            if (hr >= 0)
                *pcchLength = cchOriginalMax - cchMax;
            else
                *pcchLength = 0;
        }
        result = hr;
        return result;
    }
    /// <summary>
    /// First checks that the buffer size is in 1..cchMax, then measures the string with mco. When
    /// pcchDestLength is null the string is not scanned, so the result only reflects the size
    /// check.
    /// </summary>
    internal static unsafe int mcp(char* pszDest, uint cchDest, uint* pcchDestLength, uint cchMax)
    {
        int hr = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            hr = unchecked((int)0x80070057);
        }
        if (pcchDestLength != null)
        {
            if (hr >= 0)
                hr = mco(pszDest, cchDest, pcchDestLength);
            else
                *pcchDestLength = 0;
        }
        int result = hr;
        return result;
    }
    /// <summary>
    /// Formats into a buffer of cchDest chars, holding back one slot for the terminator. Example
    /// with cchDest 8 (cchMax 7): output "hello" gives iRet 5 and length 5. "1234567" fills all 7
    /// slots and gets a terminator written at index 7. "123456789" makes the formatter report
    /// truncation, so the buffer is cut to 7 chars, terminated, and a failure HRESULT is returned.
    /// </summary>
    internal static unsafe int mcq(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszFormat, sbyte* argList)
    {
        uint cchMax;
        int iRet;
        uint cchNewDestLength = 0;
        int result = 0;

        cchMax = cchDest - 1;
        iRet = _vsnwprintf(pszDest, cchMax, pszFormat, argList);
        // A negative return or one above the limit means the output did not fit. The buffer is
        // force-terminated at its last slot so callers never see an unterminated string.
        if (iRet < 0 || (uint)iRet > cchMax)
        {
            pszDest += cchMax;
            *pszDest = '\0';
            cchNewDestLength = cchMax;
            result = unchecked((int)0x8007007A);
        }
        else if (iRet == (int)cchMax)
        {
            pszDest += cchMax;
            *pszDest = '\0';
            cchNewDestLength = cchMax;
        }
        else
        {
            cchNewDestLength = (uint)iRet;
        }
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = cchNewDestLength;
        }
        return result;
    }
    internal static unsafe CRuntimeClass* mcs()
    {
        CRuntimeClass* result = pvs();
        return result;
    }
    internal static unsafe AFX_MSGMAP* mcv(CMainFrame* b)
    {
        AFX_MSGMAP* result = mcw();
        return result;
    }
    internal static unsafe void mcz(CReBar* b)
    {
        pvn((CControlBar*)b);
    }
    /// <summary>
    /// Fills the outlook bar with nCount entries from the parallel ids, icons, names and tooltips
    /// arrays, then calls mgi on the frame.
    /// </summary>
    internal static unsafe void mdd(CMainFrame* b, uint* ids, uint* hIcons, ATL.bm* names, ATL.bm* tooltips, int nCount)
    {
        mlq(&b->m_cOutlookBar, ids, hIcons, names, tooltips, (uint)nCount);
        mgi(b);
    }
    internal static unsafe void mde(CMainFrame* b)
    {
        mde(b, 0);
    }
    /// <summary>
    /// Lets the base frame adjust the create parameters first. Only if that succeeds is style bit
    /// 0x8000 cleared. A base failure returns 0 and leaves the style untouched.
    /// </summary>
    internal static unsafe int mdf(CMainFrame* b, tagCREATESTRUCTW* cs)
    {
        int result;
        if (pvg((CFrameWnd*)b, cs) == 0)
        {
            result = 0;
        }
        else
        {
            cs->style = cs->style & ~0x8000;
            result = 1;
        }
        return result;
    }
    /// <summary>
    /// Takes the splitter pane at row 0, column 0 and downcasts it to the runtime class that mmz
    /// returns. The result is null when that pane is missing or of another class, and callers must
    /// check for that.
    /// </summary>
    internal static unsafe CYDListView* mdg(CMainFrame* b)
    {
        CYDListView* result;
        CYDListView* pActiveView = null;
        CWnd* pWnd = pqm(&b->m_wndSplitter, 0, 0);
        pActiveView = (CYDListView*)AfxDynamicDownCast(mmz(), (CObject*)pWnd);
        result = pActiveView;
        return result;
    }
    /// <summary>
    /// Maps five consecutive command IDs starting at 59408 onto view modes. Example: nCommandID
    /// 59410 gives index 2, mode 3, a pju call with 0, and a radio check on 33086 within
    /// 33084..33087. Because the subtraction is unsigned, an ID below 59408 wraps to a huge index
    /// and matches no case.
    /// </summary>
    internal static unsafe void mdi(CMainFrame* b, uint nCommandID)
    {
        CYDListView* pLView = mdg(b);
        if (pLView != null)
        {
            uint mode = uint.MaxValue;
            uint index = nCommandID;
            // Index 4 only sends a message to the list control, and every other index leaves mode
            // at uint.MaxValue. In both cases the final pkq call is skipped.
            index = index - 59408;
            switch (index)
            {
                case 0:
                    mode = 2;

                    pju(pLView->m_CurDS, 0);

                    // The menu update runs only when ydMenu exists and its log submenu is
                    // attached. The first item of that submenu receives the radio check.
                    if (ydMenu != null && mad(&ydMenu->m_mainLogManageSubMenu) != null)
                        mhe(knv(&ydMenu->m_mainLogManageSubMenu, 0), 33084U, 33087U, 33085U, 0U);
                    break;
                case 1:
                    mode = 0;

                    pju(pLView->m_CurDS, 0);

                    if (ydMenu != null && mad(&ydMenu->m_mainLogManageSubMenu) != null)
                        mhe(knv(&ydMenu->m_mainLogManageSubMenu, 0), 33084U, 33087U, 33084U, 0U);
                    break;
                case 2:
                    mode = 3;

                    pju(pLView->m_CurDS, 0);

                    if (ydMenu != null && mad(&ydMenu->m_mainLogManageSubMenu) != null)
                        mhe(knv(&ydMenu->m_mainLogManageSubMenu, 0), 33084U, 33087U, 33086U, 0U);
                    break;

                case 3:
                    mode = 1;
                    // In this mode pju is called only when a grid search result is selected (index
                    // >= 0). The mode change and menu check still happen otherwise.
                    if (pLView->m_GridSearchResultItem >= 0)
                        pju(pLView->m_CurDS, 5);
                    if (ydMenu != null && mad(&ydMenu->m_mainLogManageSubMenu) != null)
                        mhe(knv(&ydMenu->m_mainLogManageSubMenu, 0), 33084U, 33087U, 33087U, 0U);

                    break;

                case 4:

                    CListCtrl* pLC = ktw((CListView*)pLView);
                    mhf(pLC, 5U);
                    break;

            }
            // uint.MaxValue marks "no mode chosen", so the view is only told to change mode for
            // indexes 0 to 3.
            if (mode != uint.MaxValue)
            {
                pkq((CWnd*)pLView, 3U, mode, 0U);
            }
        }
    }
    internal static unsafe void mdk(CMainFrame* b)
    {
        if (ydMenu != null)
        {
            lmg(ydMenu);
        }
    }
    internal static unsafe void mdl(CMainFrame* b)
    {

        // Each splash forwarder in this group does nothing while splash is zero and otherwise
        // passes the value to its matching function.
        if (b->splash != 0)
        {
            njs(b->splash);
        }
    }
    internal static unsafe void mdm(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njr(b->splash);
        }
    }
    internal static unsafe void mdn(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njq(b->splash);
        }
    }
    internal static unsafe void mdo(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            nkb(b->splash);
        }
    }
    internal static unsafe void mdp(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njm(b->splash);
        }
    }
    internal static unsafe void mdq(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njn(b->splash);
        }
    }
    internal static unsafe void mdr(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            nka(b->splash);
        }
    }
    internal static unsafe void mds(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njp(b->splash);
        }
    }
    internal static unsafe void mdt(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njv(b->splash);
        }
    }
    internal static unsafe void mdu(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            nju(b->splash);
        }
    }
    internal static unsafe void mdv(CMainFrame* b)
    {
        if (ydMenu != null)
        {
            lmi(ydMenu);
        }
    }
    internal static unsafe void meh(CMainFrame* b, CCmdUI* pCmdUI)
    {
    }
    internal static unsafe void mew(CMainFrame* b)
    {
    }
    internal static unsafe void mfv(CMainFrame* b)
    {
    }
    internal static unsafe void mfw(CMainFrame* b)
    {
        // Sends message 16 to the frame's own window with zero parameters.
        las((CWnd*)b, 16U, 0U, 0);
    }
    internal static unsafe void mgb(CMainFrame* b)
    {
        // The call is skipped while cadDoc is zero.
        if (b->cadDoc != 0)
        {
            mqc(b->cadDoc);
        }
    }
    internal static unsafe void mge(CMainFrame* b)
    {

        if (b->splash != 0)
        {
            njy(b->splash);
        }
    }
    /// <summary>
    /// Runs up to ten rounds. Each round clears g_KBMouseFlag, then sleeps in one-second steps for
    /// up to ten seconds, stopping early once the flag turns nonzero. If a full round passes with
    /// the flag still zero, mga is called on the frame passed in lParam and 1 is returned. If every
    /// round sees the flag set, it returns 0 without calling mga. Example: flag set at second 3 of
    /// each round keeps the loop going.
    /// </summary>
    internal static unsafe uint KBMouseMonitor1(void* lParam)
    {
        int j = 0;
        for (j = 0; j <= 9; j++)
        {
            // The flag is cleared at the start of each round, so only a change during the current
            // round counts.
            g_KBMouseFlag = 0;
            int i = 0;
            for (i = 0; i <= 9; i++)
            {
                Sleep(1000);
                if (g_KBMouseFlag != 0)
                    break;
            }
            if (g_KBMouseFlag == 0)
            {
                // lParam must be the CMainFrame pointer; it is only cast when the quiet period is
                // reached.
                CMainFrame* gb = (CMainFrame*)lParam;
                mga(gb);
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Message handler that calls mga directly and reports 0.
    /// </summary>
    internal static unsafe int mgj(CMainFrame* b, uint wParam, int lParam)
    {
        mga(b);
        int result = 0;
        return result;
    }
    internal static unsafe void mgm(CMainFrame* b, uint nItemID, uint nFlags, HMENU__* hSysMenu)
    {
        pvd((CFrameWnd*)b, nItemID, nFlags, hSysMenu);
    }
    /// <summary>
    /// Orders ExMenu entries by SeparatorPos, smallest first, as a comparison for sorting. Equal
    /// positions compare as 0, so their relative order is up to the sort used.
    /// </summary>
    internal static int ExMenuOrderFunc(ExMenu x, ExMenu y)
    {
        int result;
        result = x.SeparatorPos.CompareTo(y.SeparatorPos);
        return result;
    }
    /// <summary>
    /// Handler that only reports 1 and has no other effect.
    /// </summary>
    internal static unsafe int mgs(CMainFrame* b, uint wParam, int lParam)
    {
        int result = 1;
        return result;
    }
    internal static unsafe int mgt(bu* b)
    {
        int result = b->m_nCount;
        return result;
    }
    internal static unsafe uint mgu(CToolBarCtrl* b, uint nID)
    {
        uint result = (uint)SendMessage(b->m_hWnd, 1049U, nID, 0);
        return result;
    }
    internal static unsafe int mgv(CToolBarCtrl* b, int nIndex, tagRECT* lpRect)
    {
        int result = SendMessage(b->m_hWnd, 1053U, (uint)nIndex, lpRect);
        return result;
    }
    internal static unsafe CToolTipCtrl* mgw(CToolBarCtrl* b)
    {
        CToolTipCtrl* result = (CToolTipCtrl*)pqq(SendMessage(b->m_hWnd, 1059U, 0U, 0));
        return result;
    }
    internal static unsafe int mgx(CToolBarCtrl* b, int nID, int bEnable)
    {
        // Only the low 16 bits of the flag are sent as the message parameter; 1 stays 1 and
        // 0x10000 becomes 0.
        int result = SendMessage(b->m_hWnd, 1025U, (uint)nID, (ushort)(bEnable & 0xFFFF));
        return result;
    }
    internal static unsafe int mgy(CToolBarCtrl* b, int nID, int bIndeterminate)
    {
        int result = SendMessage(b->m_hWnd, 1029U, (uint)nID, (ushort)(bIndeterminate & 0xFFFF));
        return result;
    }
    internal static unsafe int mgz(CToolBarCtrl* b)
    {
        int result = SendMessage(b->m_hWnd, 1048U, 0U, 0);
        return result;
    }
    internal static unsafe int mha(CToolBarCtrl* b, int nIndex, _TBBUTTON* lpButton)
    {
        int result = SendMessage(b->m_hWnd, 1045U, (uint)nIndex, lpButton);
        return result;
    }
    /// <summary>
    /// Reinterprets the same pointer and makes no call, so it relies on both types sharing their
    /// window layout.
    /// </summary>
    internal static unsafe CToolBarCtrl* mhb(CToolBar* b)
    {
        CToolBarCtrl* result = (CToolBarCtrl*)b;
        return result;
    }
    internal static unsafe void mhc(CWnd* b)
    {
        BringWindowToTop(b->m_hWnd);
    }
    /// <summary>
    /// Returns a null handle for a null window instead of reading through the pointer.
    /// </summary>
    internal static unsafe HWND__* mhd(CWnd* b)
    {
        HWND__* result = (b == null) ? null : b->m_hWnd;
        return result;
    }
    internal static unsafe int mhe(CMenu* b, uint nIDFirst, uint nIDLast, uint nIDItem, uint nFlags)
    {
        int result = CheckMenuRadioItem(b->m_hMenu, nIDFirst, nIDLast, nIDItem, nFlags);
        return result;
    }
    internal static unsafe int mhf(CListCtrl* b, uint nCode)
    {
        int result = SendMessage(b->m_hWnd, 4118U, nCode, 0);
        return result;
    }
    internal static unsafe CWnd* mhg(CWnd* b, CWnd* pWndNewParent)
    {
        CWnd* result = pqq(SetParent(b->m_hWnd, lkl(pWndNewParent)));
        return result;
    }
    /// <summary>
    /// Only stores the owner's handle in the field; a null owner clears it.
    /// </summary>
    internal static unsafe void mhh(CWnd* b, CWnd* pOwnerWnd)
    {
        b->m_hWndOwner = (pOwnerWnd != null) ? pOwnerWnd->m_hWnd : null;
    }
    internal static unsafe uint mhi(CControlBar* b)
    {
        uint result = (uint)b->m_nStyle;
        return result;
    }
    /// <summary>
    /// Narrows the resource ID to 16 bits and calls the ushort overload, so IDs above 65535 lose
    /// their high bits.
    /// </summary>
    internal static unsafe int mhj(CToolBar* b, uint nIDResource)
    {
        int result = mhj(b, (ushort)nIDResource);
        return result;
    }
    internal static unsafe CRuntimeClass* mho()
    {
        CRuntimeClass* result = pgt();
        return result;
    }
    /// <summary>
    /// Runs the base exchange first, then binds the dialog fields to control IDs 1178 to 1183. IDs
    /// 1178 and 1179 are bound both as text values and as control objects.
    /// </summary>
    internal static unsafe void mht(CMultiDocCreateDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Text(pDX, 1178, &b->m_strProject);
        DDX_Text(pDX, 1179, &b->m_strDB);
        DDX_Control(pDX, 1180, (CWnd*)&b->m_cDBType);
        DDX_Text(pDX, 1181, &b->m_strLocation);
        DDX_Text(pDX, 1182, &b->m_nPageSize);
        DDX_Control(pDX, 1178, (CWnd*)&b->m_ctlProjName);
        DDX_Control(pDX, 1179, (CWnd*)&b->m_ctlDBName);
        DDX_Control(pDX, 1183, (CWnd*)&b->m_cPageSize);
    }
    internal static unsafe AFX_MSGMAP* mhu(CMultiDocCreateDlg* b)
    {
        AFX_MSGMAP* result = mhv();
        return result;
    }
    /// <summary>
    /// Passes the combo box's current selection from kut, together with m_strDBType as the
    /// destination, to pse.
    /// </summary>
    internal static unsafe void mhx(CMultiDocCreateDlg* b)
    {
        pse(&b->m_cDBType, kut(&b->m_cDBType), &b->m_strDBType);
    }
    /// <summary>
    /// Stores in m_nPageSizeSel the value kus returns for the page-size combo's current selection.
    /// </summary>
    internal static unsafe void mhy(CMultiDocCreateDlg* b)
    {
        b->m_nPageSizeSel = (int)kus(&b->m_cPageSize, kut(&b->m_cPageSize));
    }
    internal static unsafe int mib(CComboBox* b)
    {
        int result = SendMessage(b->m_hWnd, 343U, 0U, 0);
        return result;
    }
    internal static unsafe CRuntimeClass* mie()
    {
        CRuntimeClass* result = pwf();
        return result;
    }
    internal static unsafe void mij(CMyDialogBar* b)
    {
        pdf((CWnd*)b);
    }
    internal static unsafe void mik(CMyDialogBar* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1284, (CWnd*)&b->m_infoTab);
        DDX_Control(pDX, 1140, (CWnd*)&b->m_wndTitleToolbarCombox);
        DDX_Control(pDX, 1289, (CWnd*)&b->m_wndSearchToolbarCombox);
    }
    internal static unsafe AFX_MSGMAP* mil(CMyDialogBar* b)
    {
        AFX_MSGMAP* result = mim();
        return result;
    }
    internal static unsafe void mis(CMyDialogBar* b)
    {
    }
    internal static unsafe void miu(CMyDialogBar* b)
    {
        mix(b);
    }
    /// <summary>
    /// bDisableIfNoHandler is overwritten with 0 before the base call, so the caller's value never
    /// has any effect.
    /// </summary>
    internal static unsafe void miv(CMyDialogBar* b, CFrameWnd* pTarget, int bDisableIfNoHandler)
    {
        bDisableIfNoHandler = 0;
        pvx((CDialogBar*)b, pTarget, bDisableIfNoHandler);
    }
    /// <summary>
    /// The Enter key (character 13) triggers mix, the same action as miu. Every other key goes to
    /// ktz.
    /// </summary>
    internal static unsafe void miw(CMyDialogBar* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        if (nChar == 13)
        {
            mix(b);
        }
        else
        {
            ktz((CWnd*)b, nChar, nRepCnt, nFlags);
        }
    }
    /// <summary>
    /// Does nothing unless a main DB source exists and is logged in. Any existing OpenObjectsForm
    /// is closed and replaced, so gForm refers to at most one open form, built from
    /// Global.pathHashtable.
    /// </summary>
    internal static unsafe void miz(CMyDialogBar* b)
    {
        DBSource dbs = ExplorerManager.GetCurMainDBSource();
        if (dbs == null || !dbs.IsLogin)
        {
            return;
        }
        if (YDProject.OpenObjectsForm.gForm != null)
        {
            YDProject.OpenObjectsForm.gForm.Close();
            YDProject.OpenObjectsForm.gForm = null;
        }
        YDProject.OpenObjectsForm.gForm = new YDProject.OpenObjectsForm(Global.pathHashtable);
        YDProject.OpenObjectsForm.gForm.Show();
    }
    internal static unsafe void mja(CMyDialogBar* b)
    {
        ktp((CComboBoxEx2*)&b->m_wndSearchToolbarCombox);
    }
    internal static unsafe int mjd(CComboBox* b, int nMaxChars)
    {
        int result = SendMessage(b->m_hWnd, 321U, (uint)nMaxChars, 0);
        return result;
    }
    internal static unsafe void mje(CComboBox* b, uint nExtent)
    {
        SendMessage(b->m_hWnd, 350U, nExtent, 0);
    }
    internal static unsafe int mjf(CComboBox* b, uint nWidth)
    {
        int result = SendMessage(b->m_hWnd, 352U, nWidth, 0);
        return result;
    }
    internal static unsafe void mji(CWnd* b, uint nFlags, CPoint point)
    {
        pht(b);
    }
    internal static unsafe CRuntimeClass* mjl()
    {
        CRuntimeClass* result = pgt();
        return result;
    }
    internal static unsafe void mjq(CSelDataListDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1173, (CWnd*)&b->m_wndFoundList);
        DDX_Control(pDX, 1174, (CWnd*)&b->m_wndSelList);
        DDX_Control(pDX, 1172, (CWnd*)&b->m_wndTabCtrl);
        DDX_Text(pDX, 1026, &b->m_szFilter);
    }
    internal static unsafe AFX_MSGMAP* mjr(CSelDataListDlg* b)
    {
        AFX_MSGMAP* result = mjs();
        return result;
    }
    /// <summary>
    /// Both notification handlers run their action and set *pResult to 0, so the control gets a
    /// zero result.
    /// </summary>
    internal static unsafe void mjx(CSelDataListDlg* b, tagNMHDR* pNMHDR, int* pResult)
    {
        mjv(b);
        *pResult = 0;
    }
    internal static unsafe void mjy(CSelDataListDlg* b, tagNMHDR* pNMHDR, int* pResult)
    {
        mju(b);
        *pResult = 0;
    }
    internal static unsafe int mkf(ATL.CComCriticalSection* b)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)b);
        int result = 0;
        return result;
    }
    /// <summary>
    /// True when no string is held, so a freshly cleared wrapper reports empty.
    /// </summary>
    internal static unsafe bool mkg(ATL.CComBSTR* b)
    {
        bool result = b->m_str == null;
        return result;
    }
    internal static unsafe void mkh(ATL.CComBSTR* b)
    {
        SysFreeString(b->m_str);
    }
    internal static unsafe ATL.CAtlReleaseManagedClassFactories* mkj(ATL.CAtlReleaseManagedClassFactories* b)
    {
        return b;
    }
    /// <summary>
    /// Returns the held key handle and clears m_hKey and m_samWOW64, so the wrapper no longer
    /// refers to that key.
    /// </summary>
    internal static unsafe HKEY__* mkn(ATL.CRegKey* b)
    {
        HKEY__* result;
        HKEY__* hKeyTemp = b->m_hKey;
        b->m_hKey = null;
        b->m_samWOW64 = 0;
        result = hKeyTemp;
        return result;
    }
    /// <summary>
    /// Stores the given handle directly and resets m_samWOW64. Any handle held before is
    /// overwritten without being closed here.
    /// </summary>
    internal static unsafe void mko(ATL.CRegKey* b, HKEY__* hKey)
    {
        b->m_hKey = hKey;
        b->m_samWOW64 = 0;
    }
    /// <summary>
    /// Item height is the icon size plus 8 pixels; for a 32-pixel icon it is 40. mlm reports this
    /// as the measured height of every item.
    /// </summary>
    internal static unsafe int mkr(CXTOutlookBar* b)
    {
        int result = b->m_sizeIcon + 8;
        return result;
    }
    /// <summary>
    /// Removes elements until mlu reports the collection empty, destroying each item's icon before
    /// mkt releases the item.
    /// </summary>
    internal static unsafe void mks(CXTOutlookBar* b)
    {
        while (mlu(&b->m_arElements) == 0)
        {
            XT_CONTENT_ITEM* pItem = mlv(&b->m_arElements);
            if (pItem->hIcon != null)
            {
                DestroyIcon(pItem->hIcon);
            }
            if (pItem != null)
            {
                mkt(pItem, 1U);
            }
        }
    }
    /// <summary>
    /// Calls mku on the item first, then frees the memory only when bit 1 of c is set; mks passes
    /// 1.
    /// </summary>
    internal static unsafe void* mkt(XT_CONTENT_ITEM* b, uint c)
    {
        mku(b);
        if ((c & 1U) != 0U)
        {
            delete((void*)b);
        }
        void* result = (void*)b;
        return result;
    }
    internal static unsafe CRuntimeClass* mla()
    {
        CRuntimeClass* result = pxe();
        return result;
    }
    internal static unsafe AFX_MSGMAP* mlc(CXTOutlookBar* b)
    {
        AFX_MSGMAP* result = mld();
        return result;
    }
    /// <summary>
    /// Marks mouse tracking active and passes the index from lzi to mmu. The event reaches mci only
    /// when at least one element exists.
    /// </summary>
    internal static unsafe void mlf(CXTOutlookBar* b, uint nFlags, CPoint point)
    {
        b->m_trackMouse = true;
        mmu((CListBox*)b, lzi((CListBox*)b));
        if (mgt(&b->m_arElements) > 0)
        {
            mci((CWnd*)b, nFlags, point);
        }
    }
    internal static unsafe void mlg(CXTOutlookBar* b, uint nFlags, CPoint point)
    {
        if (mgt(&b->m_arElements) > 0)
        {
            mji((CWnd*)b, nFlags, point);
        }
    }
    /// <summary>
    /// Ends mouse tracking and resolves the index from lzi to its element. When one exists, its
    /// nID, the index and the value from pxd are sent through las to the owner window from mmt,
    /// falling back to lke.
    /// </summary>
    internal static unsafe void mlh(CXTOutlookBar* b, uint nFlags, CPoint point)
    {
        b->m_trackMouse = false;
        int selectIndex = lzi((CListBox*)b);
        mmu((CListBox*)b, selectIndex);
        XT_CONTENT_ITEM* pNewItem;
        CWnd* pWnd = mmt((CWnd*)b);
        // An index outside the list gives a null position from mly, and mls then returns null.
        pNewItem = mls(b, selectIndex);
        if (pNewItem != null)
        {
            las(pWnd, (uint)pNewItem->nID, (uint)selectIndex, pxd((CWnd*)b));
        }
        mms((CWnd*)b, nFlags, point);
    }
    internal static unsafe void mlm(CXTOutlookBar* b, tagMEASUREITEMSTRUCT* lpMeasureItemStruct)
    {
        lpMeasureItemStruct->itemHeight = mkr(b);
    }
    /// <summary>
    /// Handles the position change through mml, then invalidates the whole client area with erase,
    /// so items are redrawn at the new size.
    /// </summary>
    internal static unsafe void mln(CXTOutlookBar* b, tagWINDOWPOS* lpwndpos)
    {
        mml((CWnd*)b, lpwndpos);
        mmk((CWnd*)b, null, 1);
    }
    /// <summary>
    /// Adds style bits 288 before creating the underlying list box. After creation succeeds it
    /// applies stock font 17 with redraw. A failed create returns 0 and sets no font.
    /// </summary>
    internal static unsafe int mlo(CXTOutlookBar* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID)
    {
        dwStyle = dwStyle | 288U;
        int result;
        if (prn((CListBox*)b, dwStyle, rect, pParentWnd, nID) == 0)
        {
            result = 0;
        }
        else
        {
            lqe((CWnd*)b, ldq((HFONT__*)GetStockObject(17)), 1);
            result = 1;
        }
        return result;
    }
    /// <summary>
    /// Returns 0 without drawing anything with the given DC.
    /// </summary>
    internal static unsafe int mlr(CXTOutlookBar* b, CDC* pDC)
    {
        int result = 0;
        return result;
    }
    /// <summary>
    /// Looks up the element at iItem. It returns null for any index outside 0..count-1 instead of
    /// reading a node.
    /// </summary>
    internal static unsafe XT_CONTENT_ITEM* mls(CXTOutlookBar* b, int iItem)
    {
        XT_CONTENT_ITEM* result;
        __POSITION* pos = mly(&b->m_arElements, iItem);
        XT_CONTENT_ITEM* pNewItem = null;
        if (pos != null)
            pNewItem = *mlx(&b->m_arElements, pos);
        result = pNewItem;
        return result;
    }
    internal static unsafe int mlu(bu* b)
    {
        int result = (b->m_nCount == 0) ? 1 : 0;
        return result;
    }
    /// <summary>
    /// The position value is the node pointer itself. The result is the address of that node's data
    /// field, so writing through it changes the stored element.
    /// </summary>
    internal static unsafe XT_CONTENT_ITEM** mlx(bu* b, __POSITION* position)
    {
        XT_CONTENT_ITEM** result;
        bu.CNode* pNode = (bu.CNode*)position;
        result = &pNode->data;
        return result;
    }
    /// <summary>
    /// Walks nIndex steps along pNext from m_pHead, so the cost grows with the index. Example:
    /// index 2 in a count of 5 follows two pNext links; index 5 or -1 returns null without walking.
    /// </summary>
    internal static unsafe __POSITION* mly(bu* b, int nIndex)
    {
        __POSITION* result;
        if (nIndex >= b->m_nCount || nIndex < 0)
        {
            result = null;
        }
        else
        {
            bu.CNode* pNode = b->m_pHead;
            while (nIndex-- != 0)
            {
                pNode = pNode->pNext;
            }
            result = (__POSITION*)pNode;
        }
        return result;
    }
    /// <summary>
    /// Clears the head, tail, free pointers and count, then releases the memory blocks through pwt.
    /// Nodes are not released one by one here.
    /// </summary>
    internal static unsafe void mmc(bu* b)
    {
        bu.CNode* pNode = b->m_pHead;
        for (; pNode != null; pNode = pNode->pNext)
        {
        }
        b->m_nCount = 0;
        b->m_pNodeFree = null;
        b->m_pNodeTail = null;
        b->m_pHead = null;
        pwt(b->m_pBlocks);
        b->m_pBlocks = null;
    }
    /// <summary>
    /// Pushes the node onto the free chain and lowers the count. When the count reaches zero, mmc
    /// resets all pointers and releases the blocks.
    /// </summary>
    internal static unsafe void mme(bu* b, bu.CNode* pNode)
    {
        pNode->pNext = b->m_pNodeFree;
        b->m_pNodeFree = pNode;
        b->m_nCount = b->m_nCount - 1;
        if (b->m_nCount == 0)
        {
            mmc(b);
        }
    }
    /// <summary>
    /// Writes or reads nCount element pointers through the archive. A null array is only accepted
    /// with a count of 0. Elements are moved in chunks of at most 536870911, so each chunk's byte
    /// count (elements times 4) stays below 2^31; 536870911 * 4 = 2147483644.
    /// </summary>
    internal static unsafe void mmf(CArchive* ar, XT_CONTENT_ITEM** pElements, int nCount)
    {
        uint nChunk;
        uint nWritten;
        uint nElementSize;
        bool bValid;
        if (nCount != 0 && pElements == null)
        {
            bValid = false;
        }
        else
        {
            bValid = true;
        }
        if (!bValid)
        {
            AfxThrowInvalidArgException();
        }
        // mmi reports nonzero when mode bit 1 is clear. That branch writes through pwr; otherwise
        // the data is read through mmg.
        if (mmi(ar) != 0)
        {
            nWritten = (uint)nCount;
            XT_CONTENT_ITEM** pData = pElements;
            while (nWritten > 0)
            {
                nChunk = (nWritten < 536870911U) ? nWritten : 536870911U;
                pwr(ar, (void*)pData, nChunk * 4U);
                nWritten -= nChunk;
                pData = (XT_CONTENT_ITEM**)((byte*)pData + (int)(nChunk * 4U));
            }
        }
        else
        {
            nElementSize = (uint)nCount;
            XT_CONTENT_ITEM** pData = pElements;
            while (nElementSize > 0)
            {
                nChunk = (nElementSize < 536870911U) ? nElementSize : 536870911U;
                mmg(ar, (void*)pData, nChunk * 4U);
                nElementSize -= nChunk;
                pData = (XT_CONTENT_ITEM**)((byte*)pData + (int)(nChunk * 4U));
            }
        }
    }
    /// <summary>
    /// Any short read throws an archive exception with code 3 instead of returning partial data.
    /// </summary>
    internal static unsafe void mmg(CArchive* b, void* lpBuf, uint nCount)
    {
        uint nRead = pwq(b, lpBuf, nCount);
        if (nRead != nCount)
        {
            AfxThrowArchiveException(3, null);
        }
    }
    /// <summary>
    /// The data area starts right after the CPlex header, at the next CPlex-sized offset from b.
    /// </summary>
    internal static unsafe void* mmh(CPlex* b)
    {
        void* result = (void*)(b + 1);
        return result;
    }
    /// <summary>
    /// Returns 1 when bit 1 of m_nMode is clear and 0 when it is set.
    /// </summary>
    internal static unsafe int mmi(CArchive* b)
    {
        int result = ((b->m_nMode & 1) == 0) ? 1 : 0;
        return result;
    }
    internal static unsafe void mmj(CListBox* b)
    {
        SendMessage(b->m_hWnd, 388U, 0U, 0);
    }
    internal static unsafe void mmk(CWnd* b, tagRECT* lpRect, int bErase)
    {
        InvalidateRect(b->m_hWnd, lpRect, bErase);
    }
    internal static unsafe void mml(CWnd* b, tagWINDOWPOS* lpwndpos)
    {
        pht(b);
    }
    /// <summary>
    /// Selects the bitmap's handle into the DC. It returns the previously selected object, cast to
    /// CBitmap*.
    /// </summary>
    internal static unsafe CBitmap* ldt(CDC* b, CBitmap* pBitmap)
    {
        CBitmap* result = (CBitmap*)pwx(b->m_hDC, ktt((CGdiObject*)pBitmap));
        return result;
    }
    /// <summary>
    /// Creates a bitmap compatible with pDC at the given size and attaches its handle to b through
    /// pnc.
    /// </summary>
    internal static unsafe int mmm(CBitmap* b, CDC* pDC, int nWidth, int nHeight)
    {
        int result = pnc((CGdiObject*)b, (void*)CreateCompatibleBitmap(pDC->m_hDC, nWidth, nHeight));
        return result;
    }
    /// <summary>
    /// The mode is read from the attribute DC handle, not from m_hDC.
    /// </summary>
    internal static unsafe int mmn(CDC* b)
    {
        int result = GetMapMode(b->m_hAttribDC);
        return result;
    }
    internal static unsafe int mmp(CDC* b, ATL.bm* str, tagRECT* lpRect, uint nFormat)
    {
        int result = mmo(b, str, lpRect, nFormat);
        return result;
    }
    internal static unsafe int mmq(CDC* b, tagRECT* lpRect, uint nEdge, uint nFlags)
    {
        int result = DrawEdge(b->m_hDC, lpRect, nEdge, nFlags);
        return result;
    }
    /// <summary>
    /// Shrinks the rectangle by separate insets on each side. Example: left 10, right 100 with l =
    /// r = 2 gives left 12, right 98. Insets larger than the size produce an inverted rectangle.
    /// </summary>
    internal static unsafe void mmr(CRect* c, int l, int t, int r, int b)
    {
        c->left = c->left + l;
        c->top = c->top + t;
        c->right = c->right - r;
        c->bottom = c->bottom - b;
    }
    internal static unsafe void mms(CWnd* b, uint nFlags, CPoint point)
    {
        pht(b);
    }
    /// <summary>
    /// Uses the stored owner handle when one is set; otherwise it falls back to lke on the window
    /// itself.
    /// </summary>
    internal static unsafe CWnd* mmt(CWnd* b)
    {
        CWnd* result;
        result = (b->m_hWndOwner != null) ? pqq(b->m_hWndOwner) : lke(b);
        return result;
    }
}

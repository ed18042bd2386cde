internal unsafe partial class Module1
{
    /// <summary>
    /// GetLocaleInfoW writes the value for LCType 14 into the first 5 wide characters of buffer. It
    /// returns the number of characters written, counting the terminator, or 0 if the call fails,
    /// for example when 5 characters are too few. The buffer must also leave room for the value
    /// that GetLocaleNegativeSign writes after these 5 characters.
    /// </summary>
    internal static unsafe int GetLocaleDecimalSeparator(pe* buffer, uint Locale)
    {
        var length = GetLocaleInfoW(Locale, 14u, (char*)buffer, 5);
        return length;
    }

    /// <summary>
    /// The byte offset of 10 equals 5 wide characters of 2 bytes each, so this value of up to 6
    /// characters starts just after the slot that GetLocaleDecimalSeparator fills. The shared
    /// buffer must span at least 10 + 6 × 2 = 22 bytes, and the two writes do not overlap.
    /// </summary>
    internal static unsafe int GetLocaleNegativeSign(pe* buffer, uint Locale)
    {
        var length = GetLocaleInfoW(Locale, 81u, (char*)((nint)buffer + 10), 6);
        return length;
    }

    /// <summary>
    /// pDC is never read; the result comes only from pht on the window.
    /// </summary>
    internal static unsafe int WndOnEraseBackground(CWnd* wnd, CDC* pDC)
    {
        var result = pht(wnd);
        return result;
    }

    internal static unsafe CRuntimeClass* MMComboBoxGetBaseClass()
    {
        var runtimeClass = phy();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* MMComboBoxGetMessageMap(CMMComboBox* comboBox)
    {
        var messageMap = oah();
        return messageMap;
    }

    internal static unsafe CRuntimeClass* MMEditGetBaseClass()
    {
        var runtimeClass = pjj();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* MMEditGetMessageMap(CMMEdit* edit)
    {
        var messageMap = oar();
        return messageMap;
    }

    /// <summary>
    /// Every property page in this file gets its base class from pdb, the three sheets from pgh and
    /// the three dialogs from pgt.
    /// </summary>
    internal static unsafe CRuntimeClass* MultiModifyPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// kpj runs before any binding. The text members at 136, 140 and 144 sit 4 bytes apart, and the
    /// control member at 148 fills the 84 bytes up to the text member at 232. Moving any of these
    /// fields means changing these offsets together.
    /// </summary>
    internal static unsafe void MultiModifyPageDoDataExchange(CMultiModifyPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Text(pDX, 1142, (ATL.bm*)((nint)page + 136));
        DDX_Text(pDX, 1143, (ATL.bm*)((nint)page + 140));
        DDX_Text(pDX, 1144, (ATL.bm*)((nint)page + 144));
        DDX_Control(pDX, 1145, (CWnd*)((nint)page + 148));
        DDX_Text(pDX, 1146, (ATL.bm*)((nint)page + 232));
    }

    internal static unsafe AFX_MSGMAP* MultiModifyPageGetMessageMap(CMultiModifyPage* page)
    {
        var messageMap = obc();
        return messageMap;
    }

    internal static unsafe int MultiModifyPageOnApply(CMultiModifyPage* page)
    {
        // lke finds the owning sheet; if it returns null, the method returns 0 and applies
        // nothing.
        var sheet = (CMultiModifySheet *)lke((CWnd*)page);
        int result;
        if (sheet == null){
            result = 0;
        }
        else
        {
            // The changes go through the page embedded at sheet offset 172, not through the page
            // passed in. The page at sheet offset 412 is then given to occ, both before psd(page,
            // 0), and the method returns pbf's result.
            MultiModifyPageApplyChanges((CMultiModifyPage *)((nint)sheet + 172));
            occ((CMultiModifyTDPage *)((nint)sheet + 412));
            psd((CPropertyPage*)page, 0);
            result = pbf((CPropertyPage*)page);
        }

        return result;
    }

    internal static unsafe int MultiModifyPageApplyChanges(CMultiModifyPage* page)
    {
        int result = 0;
        return result;
    }

    internal static unsafe CRuntimeClass* MultiModifySheetGetBaseClass()
    {
        var runtimeClass = pgh();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* MultiModifySheetGetMessageMap(CMultiModifySheet* sheet)
    {
        var messageMap = obr();
        return messageMap;
    }

    internal static unsafe CRuntimeClass* MultiModifyTDPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void MultiModifyTDPageDoDataExchange(CMultiModifyTDPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1171, (CWnd*)((nint)page + 136));
    }

    internal static unsafe AFX_MSGMAP* MultiModifyTDPageGetMessageMap(CMultiModifyTDPage* page)
    {
        var messageMap = ocb();
        return messageMap;
    }

    /// <summary>
    /// Sends message 4114 with the caller's hit-test structure as the last argument. The int at
    /// offset 32 of the control is the target window handle, and SendMessage's return value is
    /// passed back unchanged.
    /// </summary>
    internal static unsafe int ListCtrlHitTest(CListCtrl* listCtrl, tagLVHITTESTINFO* pHitTestInfo)
    {
        var result = SendMessage(*(int*)((nint)listCtrl + 32), 4114u, 0u, pHitTestInfo);
        return result;
    }

    internal static unsafe CRuntimeClass* CreateProjectPage1GetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void CreateProjectPage1DoDataExchange(CCreateProjectPage1* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
    }

    internal static unsafe AFX_MSGMAP* CreateProjectPage1GetMessageMap(CCreateProjectPage1* page)
    {
        var messageMap = ocp();
        return messageMap;
    }

    /// <summary>
    /// Cancel does work only when lke finds the owning sheet. It then clears the shared
    /// CreateProjectSheetData.pSheet and the globals cParentProject and cTempDefn before calling
    /// pbh. Pages 2, 3 and 5 run the same steps, so a cancel on any page resets the state the whole
    /// wizard shares. With a null sheet, pbh is skipped as well.
    /// </summary>
    internal static unsafe void CreateProjectPage1OnCancel(CCreateProjectPage1* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null){
        }
        else
        {
            if (CreateProjectSheetData.pSheet != null) {
                CreateProjectSheetData.pSheet = 0;
            }
            
            if (Global.cParentProject is not null) {
                Global.cParentProject = default!;
            }
            
            if (Global.cTempDefn is not null) {
                Global.cTempDefn = default!;
            }
            
            pbh((CPropertyPage*)page);
        }
    }

    internal static unsafe int CreateProjectPage1OnSetActive(CCreateProjectPage1* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        // Whenever the sheet is found, this page passes 18 to nqp; the later pages pass 17 or 19
        // instead.
        if (sheet != null) {
            nqp((CPropertySheet*)sheet, 18u);
        }
        
        var result = pbd((CPropertyPage*)page);
        return result;
    }

    internal static unsafe CRuntimeClass* CreateProjectPage2GetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// The two control members at 136 and 220 sit 84 bytes apart. After them come the text members
    /// at 304 and 312 and the int at 316, which holds the radio group that starts at control 1224.
    /// The other handlers on this page read 304 and 316 directly, so these offsets must stay in
    /// step with them.
    /// </summary>
    internal static unsafe void CreateProjectPage2DoDataExchange(CCreateProjectPage2* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1195, (CWnd*)((nint)page + 136));
        DDX_Control(pDX, 1196, (CWnd*)((nint)page + 220));
        DDX_Text(pDX, 1197, (ATL.bm*)((nint)page + 304));
        DDX_Text(pDX, 1201, (ATL.bm*)((nint)page + 312));
        DDX_Radio(pDX, 1224, (int *)((nint)page + 316));
    }

    internal static unsafe AFX_MSGMAP* CreateProjectPage2GetMessageMap(CCreateProjectPage2* page)
    {
        var messageMap = odb();
        return messageMap;
    }

    internal static unsafe int CreateProjectPage2OnApply(CCreateProjectPage2* page)
    {
        var result = pbf((CPropertyPage*)page);
        return result;
    }

    internal static unsafe int CreateProjectPage2OnSetActive(CCreateProjectPage2* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        int index;
        if (sheet != null)
        {
            *(int *)((nint)page + 316) = 0;
            pbs((CWnd*)page, 0);
            if (qdv((CWnd*)((nint)page + 136)) == 0) {
                pck((CWnd*)((nint)page + 136), 1);
            }
            
            if (qdv((CWnd*)((nint)page + 220)) == 0) {
                pck((CWnd*)((nint)page + 220), 1);
            }
            
            pck(pcj((CWnd*)page, 1197), 1);
            pck(pcj((CWnd*)page, 1201), 1);
            // psg looks up the page embedded at sheet offset 1008. Only an index above 0 goes on
            // to psf. For example, index 3 calls psf(sheet, 3), while index 0 or -1 calls nothing.
            index = psg((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
            if (index > 0) {
                psf((CPropertySheet*)sheet, index);
            }
            
            // The sheet gets 17 when pas is true for the string at 304 and 19 otherwise.
            // OnChangeName and both radio handlers repeat this test, so the value follows later
            // edits.
            if (pas((ATL.bt *)((nint)page + 304))) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }

        var result = pbd((CPropertyPage*)page);
        return result;
    }

    internal static unsafe int CreateProjectPage2OnWizardNext(CCreateProjectPage2* page)
    {
        var result = pba((CPropertyPage*)page);
        return result;
    }

    internal static unsafe int CreateProjectPage2OnWizardBack(CCreateProjectPage2* page)
    {
        var result = paz((CPropertyPage*)page);
        return result;
    }

    /// <summary>
    /// pbs(page, 1) runs before the sheet lookup and before the test of the string at 304, so that
    /// test reads whatever pbs left in the member.
    /// </summary>
    internal static unsafe void CreateProjectPage2OnChangeName(CCreateProjectPage2* page)
    {
        pbs((CWnd*)page, 1);
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else if (pas((ATL.bt *)((nint)page + 304)))
        {
            nqp((CPropertySheet*)sheet, 17u);
        }
        else {
            nqp((CPropertySheet*)sheet, 19u);
        }
    }

    /// <summary>
    /// After pbs(page, 1), the radio int at 316 picks the branch. A value of 0 repeats the
    /// activation setup, 1 undoes it, and any other value does nothing more. A null sheet also ends
    /// the method right after pbs.
    /// </summary>
    internal static unsafe void CreateProjectPage2OnFirstRadioClicked(CCreateProjectPage2* page)
    {
        pbs((CWnd*)page, 1);
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else if (*(int *)((nint)page + 316) == 0)
        {
            if (qdv((CWnd*)((nint)page + 136)) == 0) {
                pck((CWnd*)((nint)page + 136), 1);
            }
            
            if (qdv((CWnd*)((nint)page + 220)) == 0) {
                pck((CWnd*)((nint)page + 220), 1);
            }
            
            pck(pcj((CWnd*)page, 1197), 1);
            pck(pcj((CWnd*)page, 1201), 1);
            var index = psg((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
            if (index > 0) {
                psf((CPropertySheet*)sheet, index);
            }
            
            if (pas((ATL.bt *)((nint)page + 304))) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }
        else if (*(int *)((nint)page + 316) == 1)
        {
            // In this branch the member controls get pck(…, 0) only when qdv reports nonzero, the
            // reverse of the first branch's test.
            if (qdv((CWnd*)((nint)page + 136)) != 0) {
                pck((CWnd*)((nint)page + 136), 0);
            }
            
            if (qdv((CWnd*)((nint)page + 220)) != 0) {
                pck((CWnd*)((nint)page + 220), 0);
            }
            
            pck(pcj((CWnd*)page, 1197), 0);
            pck(pcj((CWnd*)page, 1201), 0);
            // Here only a negative psg result for the page at 1008 triggers the three sheet calls,
            // in this order: psf on the page at 772, then pgf on 1008, then pgf on 772. A result
            // of 0 or more skips them, the opposite guard from the index > 0 test above. The sheet
            // then gets 19 regardless of the string at 304.
            var pageIndex = psg((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
            if (pageIndex < 0)
            {
                psf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 772));
                pgf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
                pgf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 772));
            }
            
            nqp((CPropertySheet*)sheet, 19u);
        }
    }

    /// <summary>
    /// The steps match CreateProjectPage2OnFirstRadioClicked, except that pbs(page, 1) is called
    /// twice before the sheet lookup. A change to one of these handlers needs the same change in
    /// the other.
    /// </summary>
    internal static unsafe void CreateProjectPage2OnSecondRadioClicked(CCreateProjectPage2* page)
    {
        pbs((CWnd*)page, 1);
        pbs((CWnd*)page, 1);
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else if (*(int *)((nint)page + 316) == 0)
        {
            if (qdv((CWnd*)((nint)page + 136)) == 0) {
                pck((CWnd*)((nint)page + 136), 1);
            }
            
            if (qdv((CWnd*)((nint)page + 220)) == 0) {
                pck((CWnd*)((nint)page + 220), 1);
            }
            
            pck(pcj((CWnd*)page, 1197), 1);
            pck(pcj((CWnd*)page, 1201), 1);
            var index = psg((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
            if (index > 0) {
                psf((CPropertySheet*)sheet, index);
            }
            
            if (pas((ATL.bt *)((nint)page + 304))) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }
        else if (*(int *)((nint)page + 316) == 1)
        {
            if (qdv((CWnd*)((nint)page + 136)) != 0) {
                pck((CWnd*)((nint)page + 136), 0);
            }
            
            if (qdv((CWnd*)((nint)page + 220)) != 0) {
                pck((CWnd*)((nint)page + 220), 0);
            }
            
            pck(pcj((CWnd*)page, 1197), 0);
            pck(pcj((CWnd*)page, 1201), 0);
            var pageIndex = psg((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
            if (pageIndex < 0)
            {
                psf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 772));
                pgf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 1008));
                pgf((CPropertySheet*)sheet, (CPropertyPage *)((nint)sheet + 772));
            }
            
            nqp((CPropertySheet*)sheet, 19u);
        }
    }

    internal static unsafe void CreateProjectPage2OnCancel(CCreateProjectPage2* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else
        {
            if (CreateProjectSheetData.pSheet != null) {
                CreateProjectSheetData.pSheet = 0;
            }
            
            if (Global.cParentProject is not null) {
                Global.cParentProject = default!;
            }
            
            if (Global.cTempDefn is not null) {
                Global.cTempDefn = default!;
            }
            
            pbh((CPropertyPage*)page);
        }
    }

    internal static unsafe CRuntimeClass* CreateProjectPage3GetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// Binds the radio group that starts at control 1120 to the int at 136, and control 1198 to the
    /// text member at 140. The other handlers on this page read these two offsets directly.
    /// </summary>
    internal static unsafe void CreateProjectPage3DoDataExchange(CCreateProjectPage3* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Radio(pDX, 1120, (int *)((nint)page + 136));
        DDX_Text(pDX, 1198, (ATL.bm*)((nint)page + 140));
    }

    internal static unsafe AFX_MSGMAP* CreateProjectPage3GetMessageMap(CCreateProjectPage3* page)
    {
        var messageMap = odw();
        return messageMap;
    }

    internal static unsafe int CreateProjectPage3OnSetActive(CCreateProjectPage3* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet != null)
        {
            // 19 is sent first, so the sheet already has a value when the sheet int at 624 is not
            // 1. pbs is then called with 1 on the window embedded at sheet offset 308.
            nqp((CPropertySheet*)sheet, 19u);
            pbs((CWnd*)((nint)sheet + 308), 1);
            // When the sheet int at 624 is 1, the page forces its radio int to 1. It passes 0 to
            // pck for control 1120 and 1 for controls 1198 and 1199. It then replaces the 19 with
            // 17 if the path check below fails.
            if (*(int *)((nint)sheet + 624) == 1)
            {
                *(int *)((nint)page + 136) = 1;
                pck(pcj((CWnd*)page, 1120), 0);
                pck(pcj((CWnd*)page, 1198), 1);
                pck(pcj((CWnd*)page, 1199), 1);
                // The check fails, giving 17, when pas is true for the path at 140 or
                // PathFileExistsW returns 0 for it. Only a path for which pas is false and which
                // exists on disk keeps 19. Because || short-circuits, PathFileExistsW is not
                // called when pas is true.
                if (pas((ATL.bt *)((nint)page + 140)) || PathFileExistsW(pap((ATL.bt *)((nint)page + 140))) == 0) {
                    nqp((CPropertySheet*)sheet, 17u);
                }
                else {
                    nqp((CPropertySheet*)sheet, 19u);
                }
            }
        }

        // pbs(page, 0) runs after the radio int may have been set to 1, and it runs even when no
        // sheet was found.
        pbs((CWnd*)page, 0);
        var result = pbd((CPropertyPage*)page);
        return result;
    }

    /// <summary>
    /// pbs(page, 1) runs before the radio int at 136 is read. A value of 0 passes 0 to pck for
    /// controls 1198 and 1199; a value of 1 passes 1 and reruns the path check. Both tests read the
    /// same field with no write in between, so at most one block runs. A null sheet ends only the
    /// value-1 block, after the controls are already updated.
    /// </summary>
    internal static unsafe void CreateProjectPage3OnFirstRadioClicked(CCreateProjectPage3* page)
    {
        pbs((CWnd*)page, 1);
        if (*(int *)((nint)page + 136) == 0)
        {
            pck(pcj((CWnd*)page, 1198), 0);
            pck(pcj((CWnd*)page, 1199), 0);
        }

        if (*(int *)((nint)page + 136) == 1)
        {
            pck(pcj((CWnd*)page, 1198), 1);
            pck(pcj((CWnd*)page, 1199), 1);
            var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
            if (sheet == null) {
                return;
            }

            if (pas((ATL.bt *)((nint)page + 140)) || PathFileExistsW(pap((ATL.bt *)((nint)page + 140))) == 0) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }
    }

    /// <summary>
    /// This handler is identical to CreateProjectPage3OnFirstRadioClicked, and the two must be kept
    /// in step.
    /// </summary>
    internal static unsafe void CreateProjectPage3OnSecondRadioClicked(CCreateProjectPage3* page)
    {
        pbs((CWnd*)page, 1);
        if (*(int *)((nint)page + 136) == 0)
        {
            pck(pcj((CWnd*)page, 1198), 0);
            pck(pcj((CWnd*)page, 1199), 0);
        }

        if (*(int *)((nint)page + 136) == 1)
        {
            pck(pcj((CWnd*)page, 1198), 1);
            pck(pcj((CWnd*)page, 1199), 1);
            var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
            if (sheet == null) {
                return;
            }

            if (pas((ATL.bt *)((nint)page + 140)) || PathFileExistsW(pap((ATL.bt *)((nint)page + 140))) == 0) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }
    }

    /// <summary>
    /// pbs is called with 1 and then with 0 before the path is checked. The sheet value changes
    /// only while the radio int at 136 is 1; with 0, the path text is ignored and the sheet keeps
    /// its value.
    /// </summary>
    internal static unsafe void CreateProjectPage3OnChangePath(CCreateProjectPage3* page)
    {
        pbs((CWnd*)page, 1);
        pbs((CWnd*)page, 0);
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else if (*(int *)((nint)page + 136) == 1)
        {
            if (pas((ATL.bt *)((nint)page + 140)) || PathFileExistsW(pap((ATL.bt *)((nint)page + 140))) == 0) {
                nqp((CPropertySheet*)sheet, 17u);
            }
            else {
                nqp((CPropertySheet*)sheet, 19u);
            }
        }
    }

    internal static unsafe void CreateProjectPage3OnCancel(CCreateProjectPage3* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else
        {
            if (CreateProjectSheetData.pSheet != null) {
                CreateProjectSheetData.pSheet = 0;
            }
            
            if (Global.cParentProject is not null) {
                Global.cParentProject = default!;
            }
            
            if (Global.cTempDefn is not null) {
                Global.cTempDefn = default!;
            }
            
            pbh((CPropertyPage*)page);
        }
    }

    internal static unsafe CRuntimeClass* CreateProjectPage4GetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// The text member at 136 and the control member at 144 sit 8 bytes apart.
    /// </summary>
    internal static unsafe void CreateProjectPage4DoDataExchange(CCreateProjectPage4* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Text(pDX, 1200, (ATL.bm*)((nint)page + 136));
        DDX_Control(pDX, 1202, (CWnd*)((nint)page + 144));
    }

    internal static unsafe AFX_MSGMAP* CreateProjectPage4GetMessageMap(CCreateProjectPage4* page)
    {
        var messageMap = oeo();
        return messageMap;
    }

    /// <summary>
    /// nPos goes in as the unsigned wParam, so a negative position is passed as its
    /// two's-complement value; for example, -1 becomes 4294967295.
    /// </summary>
    internal static unsafe int ProgressCtrlSetPos(CProgressCtrl* progress, int nPos)
    {
        var result = SendMessage(*(int *)((nint)progress + 32), 1026u, (uint)nPos, 0);
        return result;
    }

    /// <summary>
    /// The argument order is swapped relative to the parameters: nChars goes in wParam and nLines
    /// in lParam.
    /// </summary>
    internal static unsafe void EditLineScroll(CEdit* edit, int nLines, int nChars)
    {
        SendMessage(*(int *)((nint)edit + 32), 182u, (uint)nChars, nLines);
    }

    /// <summary>
    /// Sends message 186 with both parameters at zero and returns SendMessage's result unchanged.
    /// </summary>
    internal static unsafe int EditGetLineCount(CEdit* edit)
    {
        var result = SendMessage(*(int *)((nint)edit + 32), 186u, 0u, 0);
        return result;
    }

    /// <summary>
    /// The text pointer goes in lParam, and SendMessage's return value is dropped.
    /// </summary>
    internal static unsafe void PropertySheetSetFinishText(CPropertySheet* sheet, char* lpszText)
    {
        SendMessage(*(int *)((nint)sheet + 32), 1145u, 0u, lpszText);
    }

    /// <summary>
    /// Both bounds are packed into one lParam: nLower is masked into the low 16 bits and nUpper is
    /// shifted into the high 16 bits. For example, nLower 0 with nUpper 100 gives 100 &lt;&lt; 16 =
    /// 6553600. nLower -1 masks to 65535, so the low word holds 65535 rather than -1.
    /// </summary>
    internal static unsafe void ProgressCtrlSetRange(CProgressCtrl* progress, short nLower, short nUpper)
    {
        SendMessage(*(int *)((nint)progress + 32), 1025u, 0u, (ushort)(nLower & 65535) | (ushort)(nUpper & 65535) << 16);
    }

    internal static unsafe CRuntimeClass* CreateProjectPage5GetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// The two control members sit at 136 and 220, again 84 bytes apart.
    /// </summary>
    internal static unsafe void CreateProjectPage5DoDataExchange(CCreateProjectPage5* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1226, (CWnd*)((nint)page + 136));
        DDX_Control(pDX, 1227, (CWnd*)((nint)page + 220));
    }

    internal static unsafe AFX_MSGMAP* CreateProjectPage5GetMessageMap(CCreateProjectPage5* page)
    {
        var messageMap = ofm();
        return messageMap;
    }

    internal static unsafe void CreateProjectPage5OnUpdate(CCreateProjectPage5* page)
    {
    }

    internal static unsafe void CreateProjectPage5OnCancel(CCreateProjectPage5* page)
    {
        var sheet = (CCreateProjectSheet *)lke((CWnd*)page);
        if (sheet == null) {
        }
        else
        {
            if (CreateProjectSheetData.pSheet != null) {
                CreateProjectSheetData.pSheet = 0;
            }
            
            if (Global.cParentProject is not null) {
                Global.cParentProject = default!;
            }
            
            if (Global.cTempDefn is not null) {
                Global.cTempDefn = default!;
            }
            
            pbh((CPropertyPage*)page);
        }
    }

    internal static unsafe CRuntimeClass* CreateProjectSheetGetBaseClass()
    {
        var runtimeClass = pgh();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* CreateProjectSheetGetMessageMap(CCreateProjectSheet* sheet)
    {
        var messageMap = ofz();
        return messageMap;
    }

    internal static unsafe CRuntimeClass* AutoVueGetBaseClass()
    {
        var runtimeClass = pgt();
        return runtimeClass;
    }

    /// <summary>
    /// Both release methods just pass the control, cast to CWnd, to pdd.
    /// </summary>
    internal static unsafe void AutovueCtrlRelease(CAutovuexctrl1* ctrl)
    {
        pdd((CWnd*)ctrl);
    }

    internal static unsafe void MarkupCtrlRelease(CAvmarkupxctrl1* ctrl)
    {
        pdd((CWnd*)ctrl);
    }

    /// <summary>
    /// Of the six control members, 352 and 436 sit 84 bytes apart, then a 96-byte gap leads to 532,
    /// followed by 616, 700 and 784 in 84-byte steps. The member at 436, bound to control 1214, is
    /// the one that OnModeChanged and RefreshMarkup use.
    /// </summary>
    internal static unsafe void AutoVueDoDataExchange(CCDMSAutoVue* dialog, CDataExchange* pDX)
    {
        kpj((CWnd*)dialog, pDX);
        DDX_Control(pDX, 1213, (CWnd*)((nint)dialog + 352));
        DDX_Control(pDX, 1214, (CWnd*)((nint)dialog + 436));
        DDX_Control(pDX, 1211, (CWnd*)((nint)dialog + 532));
        DDX_Control(pDX, 1212, (CWnd*)((nint)dialog + 616));
        DDX_Control(pDX, 1215, (CWnd*)((nint)dialog + 700));
        DDX_Control(pDX, 1216, (CWnd*)((nint)dialog + 784));
    }

    internal static unsafe AFX_MSGMAP* AutoVueGetMessageMap(CCDMSAutoVue* dialog)
    {
        var messageMap = ogn();
        return messageMap;
    }

    /// <summary>
    /// Both mode values are ignored. The method acts only when lkl returns non-null for the member
    /// at 436, and then calls kyt with 1 followed by lba on that member.
    /// </summary>
    internal static unsafe void AutoVueOnModeChanged(CCDMSAutoVue* dialog, short nOldMode, short nNewMode)
    {
        if (lkl((CWnd*)((nint)dialog + 436)) == null) {
        }
        else
        {
            kyt((CWnd*)((nint)dialog + 436), 1);
            lba((CWnd*)((nint)dialog + 436));
        }
    }

    internal static unsafe void AutoVueOnFileOpening(CCDMSAutoVue* dialog, char* szFileName)
    {
    }

    /// <summary>
    /// The notification header is read as an item-activate record, and the int at its byte offset
    /// 12 is compared with the dialog's int at 956. On a match nothing happens and *pResult is left
    /// as the caller set it. Otherwise ogz receives that value and *pResult is set to 0.
    /// </summary>
    internal static unsafe void AutoVueOnItemActivate(CCDMSAutoVue* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        var pItem = (tagNMITEMACTIVATE *)pNMHDR;
        if (*(int *)((nint)pItem + 12) == *(int *)((nint)dialog + 956)) {
        }
        else
        {
            ogz(dialog, *(int *)((nint)pItem + 12));
            *pResult = 0;
        }
    }

    /// <summary>
    /// qez is queried on the member at 436. Only a non-null result goes on: qff's value for it is
    /// passed straight back into qfi.
    /// </summary>
    internal static unsafe void AutoVueRefreshMarkup(CCDMSAutoVue* dialog)
    {
        var markup = qez((CAutovuexctrl1 *)((nint)dialog + 436));
        if (markup != null)
        {
            qfi(markup, qff(markup));
        }
    }

    internal static unsafe void AutoVueOnFileOpened(CCDMSAutoVue* dialog, char* szFileName)
    {
    }

    internal static unsafe void AutoVueOnMouseDown(CCDMSAutoVue* dialog, double xPos, double yPos)
    {
    }

    internal static unsafe void AutoVueOnMouseUp(CCDMSAutoVue* dialog, double xPos, double yPos)
    {
    }

    internal static unsafe void AutoVueOnMouseMove(CCDMSAutoVue* dialog, double xPos, double yPos)
    {
    }

    internal static unsafe void AutoVueOnDoubleClick(CCDMSAutoVue* dialog, double xPos, double yPos)
    {
    }

    internal static unsafe void AutoVueOnExtentsChanged(CCDMSAutoVue* dialog, double ExtMinX, double ExtMinY, double ExtMaxX, double ExtMaxY)
    {
    }

    internal static unsafe void AutoVueOnEvent(CCDMSAutoVue* dialog, short nEventType)
    {
    }

    internal static unsafe void AutoVueOnFlipChanged(CCDMSAutoVue* dialog, short nNewFlip)
    {
    }

    internal static unsafe void AutoVueOnStatusChanged(CCDMSAutoVue* dialog, short nNewStatus)
    {
    }

    /// <summary>
    /// Returns pam's result unchanged.
    /// </summary>
    internal static unsafe int AutoVueOnInitDialog(CCDMSAutoVue* dialog)
    {
        var result = pam((CDialog*)dialog);
        return result;
    }

    internal static unsafe CRuntimeClass* BasicPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void BasicPageDoDataExchange(CGBasicPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1028, (CWnd*)((nint)page + 136));
    }

    internal static unsafe AFX_MSGMAP* BasicPageGetMessageMap(CGBasicPage* page)
    {
        var messageMap = ohv();
        return messageMap;
    }

    /// <summary>
    /// Returns 1 for every page without reading it, and BasicPageRefresh drops that value.
    /// </summary>
    internal static unsafe int BasicPageUpdate(CGBasicPage* page)
    {
        int result = 1;
        return result;
    }

    internal static unsafe void BasicPageRefresh(CGBasicPage* page)
    {
        BasicPageUpdate(page);
    }

    /// <summary>
    /// pca is sent to the shared Global.gDialog only while it is non-null. GDialogOnOK and
    /// GDialogOnCancel zero it, so after either one this call does nothing.
    /// </summary>
    internal static unsafe void BasicPageNotifyDialog(CGBasicPage* page)
    {
        if (Global.gDialog != null) {
            pca((CWnd*)Global.gDialog);
        }
    }

    /// <summary>
    /// pbd runs first, and its result is what the method returns. After that, pca goes to the
    /// dialog, the int flag at 228 is set to 1 and the page is refreshed. The right,
    /// temp-definition and user-field pages follow the same order.
    /// </summary>
    internal static unsafe int BasicPageOnSetActive(CGBasicPage* page)
    {
        int result = default;
        var active = pbd((CPropertyPage*)page);
        if (Global.gDialog != null) {
            pca((CWnd*)Global.gDialog);
        }

        *(int *)((nint)page + 228) = 1;
        BasicPageRefresh(page);
        result = active;
        return result;
    }

    /// <summary>
    /// nIndex goes in as wParam, and SendMessage's result is returned.
    /// </summary>
    internal static unsafe int ComboBoxDeleteString(CComboBox* comboBox, uint nIndex)
    {
        var result = SendMessage(*(int *)((nint)comboBox + 32), 324u, nIndex, 0);
        return result;
    }

    internal static unsafe CRuntimeClass* GDialogGetBaseClass()
    {
        var runtimeClass = pgt();
        return runtimeClass;
    }

    internal static unsafe void GDialogDoDataExchange(CGDialog* dialog, CDataExchange* pDX)
    {
        kpj((CWnd*)dialog, pDX);
    }

    internal static unsafe AFX_MSGMAP* GDialogGetMessageMap(CGDialog* dialog)
    {
        var messageMap = oil();
        return messageMap;
    }

    /// <summary>
    /// The kom result for the list view at offset 120 is dropped. The int at 116 is treated as a
    /// pointer to the property sheet, and 0 skips the page refresh.
    /// </summary>
    internal static unsafe void GDialogRefresh(CGDialog* dialog)
    {
        kom(ktw((CListView *)((nint)dialog + 120)));
        if (*(int *)((nint)dialog + 116) != 0) {
            GPropertySheetRefreshPages((CGPropertySheet *)*(int *)((nint)dialog + 116));
        }
    }

    /// <summary>
    /// Global.gDialog is cleared before pcg, so the pages' null checks stop sending pca to this
    /// dialog once it closes.
    /// </summary>
    internal static unsafe void GDialogOnOK(CGDialog* dialog)
    {
        if (Global.gDialog != null) {
            Global.gDialog = 0;
        }
        
        pcg((CDialog*)dialog);
    }

    /// <summary>
    /// Global.gDialog is cleared before pcf, for the same reason as in GDialogOnOK.
    /// </summary>
    internal static unsafe void GDialogOnCancel(CGDialog* dialog)
    {
        if (Global.gDialog != null) {
            Global.gDialog = 0;
        }
        
        pcf((CDialog*)dialog);
    }

    /// <summary>
    /// ksv runs only when kom returns more than 0 for the list view at 120; a result of 0 or less
    /// skips it.
    /// </summary>
    internal static unsafe void GDialogOnListChanged(CGDialog* dialog)
    {
        if (kom(ktw((CListView *)((nint)dialog + 120))) > 0) {
            ksv(ktw((CListView *)((nint)dialog + 120)));
        }
    }

    /// <summary>
    /// Any lcp result other than -1 becomes 0. For example, 5 gives 0 and -1 gives -1.
    /// </summary>
    internal static unsafe int GDialogOnCreate(CGDialog* dialog, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result = default;
        if (lcp((CWnd*)dialog, lpCreateStruct) == -1) {
            result = -1;
        }
        else {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// The cast result is never used; the handler only sets *pResult to 0.
    /// </summary>
    internal static unsafe void GDialogOnItemChanged(CGDialog* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        var pNMLV = (tagNMLISTVIEW *)pNMHDR;
        *pResult = 0;
    }

    internal static unsafe CRuntimeClass* GPropertySheetGetBaseClass()
    {
        var runtimeClass = pgh();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* GPropertySheetGetMessageMap(CGPropertySheet* sheet)
    {
        var messageMap = ojf();
        return messageMap;
    }

    /// <summary>
    /// The pages refresh in this order: basic (484), temp-definition (172), right (716), then the
    /// user-field page at 1104 through olc. Every exception is swallowed, so a throw in one page
    /// skips the pages after it and never reaches the caller.
    /// </summary>
    internal static unsafe void GPropertySheetRefreshPages(CGPropertySheet* sheet)
    {
        try
        {
            BasicPageRefresh((CGBasicPage *)((nint)sheet + 484));
            GTempDefnPageRefresh((CGTempDefnPage *)((nint)sheet + 172));
            GRightPageRefresh((CGRightPage *)((nint)sheet + 716));
            olc((GUserFieldPage *)((nint)sheet + 1104));
        }
        catch (System.Exception)
        {
        }
    }

    internal static unsafe CRuntimeClass* GRightPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// Binds control 8020 to the member at 136 and control 8017 to the member at 220.
    /// </summary>
    internal static unsafe void GRightPageDoDataExchange(CGRightPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 8020, (CWnd*)((nint)page + 136));
        DDX_Control(pDX, 8017, (CWnd*)((nint)page + 220));
    }

    internal static unsafe AFX_MSGMAP* GRightPageGetMessageMap(CGRightPage* page)
    {
        var messageMap = ojq();
        return messageMap;
    }

    internal static unsafe void GRightPageRefresh(CGRightPage* page)
    {
    }

    internal static unsafe int GRightPageOnSetActive(CGRightPage* page)
    {
        int result = default;
        var active = pbd((CPropertyPage*)page);
        if (Global.gDialog != null) {
            pca((CWnd*)Global.gDialog);
        }

        result = active;
        return result;
    }

    /// <summary>
    /// Calls krs with 1u as the first flag, then the text pointer, then 0, 0, 0u, 0u and 0 for the
    /// five fields that follow, then the parent and insert-after handles. Only the text and the two
    /// handles vary between calls, and krs's item is returned.
    /// </summary>
    internal static unsafe _TREEITEM* TreeCtrlInsertItem(CTreeCtrl* tree, char* lpszItem, _TREEITEM* hParent, _TREEITEM* hInsertAfter)
    {
        var item = krs(tree, 1u, lpszItem, 0, 0, 0u, 0u, 0, hParent, hInsertAfter);
        return item;
    }

    /// <summary>
    /// The handle at offset 32 of wnd goes to SetActiveWindow. The previous handle it returns is
    /// converted by pqq, so the result need not be wnd.
    /// </summary>
    internal static unsafe CWnd* WndSetActiveWindow(CWnd* wnd)
    {
        var previous = pqq(SetActiveWindow(*(int *)((nint)wnd + 32)));
        return previous;
    }

    internal static unsafe CRuntimeClass* GTempDefnPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void GTempDefnPageDoDataExchange(CGTempDefnPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1073, (CWnd*)((nint)page + 136));
        DDX_Control(pDX, 1235, (CWnd*)((nint)page + 224));
    }

    internal static unsafe AFX_MSGMAP* GTempDefnPageGetMessageMap(CGTempDefnPage* page)
    {
        var messageMap = okj();
        return messageMap;
    }

    internal static unsafe void GTempDefnPageOnItemChanged(CGTempDefnPage* page, tagNMHDR* pNMHDR, int* pResult)
    {
        var pNMLV = (tagNMLISTVIEW *)pNMHDR;
        *pResult = 0;
    }

    /// <summary>
    /// The method acts only when the message field at offset 4 of pMsg equals 515 and the page's
    /// handle at 308 is nonzero. lls maps that handle to an edit. If the edit exists and its handle
    /// at 32 matches the target handle at offset 0 of pMsg, omz receives the page's handle. Every
    /// message is then passed to pbp, whose result is returned.
    /// </summary>
    internal static unsafe int GTempDefnPagePreTranslateMessage(CGTempDefnPage* page, tagMSG* pMsg)
    {
        CEdit* pWnd = default;
        if (*(int *)((nint)pMsg + 4) == 515 && *(int *)((nint)page + 308) != 0)
        {
            pWnd = lls(*(int *)((nint)page + 308));
            if (pWnd != null && *(int *)pMsg == *(int *)((nint)pWnd + 32)) {
                omz(*(int *)((nint)page + 308));
            }
        }

        var result = pbp((CPropertyPage*)page, pMsg);
        return result;
    }

    internal static unsafe void GTempDefnPageRefresh(CGTempDefnPage* page)
    {
    }

    internal static unsafe int GTempDefnPageOnSetActive(CGTempDefnPage* page)
    {
        int result = default;
        var active = pbd((CPropertyPage*)page);
        if (Global.gDialog != null) {
            pca((CWnd*)Global.gDialog);
        }

        result = active;
        return result;
    }

    internal static unsafe CRuntimeClass* GUserFieldPageGetBaseClass()
    {
        var runtimeClass = pdb();
        return runtimeClass;
    }

    /// <summary>
    /// Ten text members sit 4 bytes apart, from 136 to 172, for ids 1268–1273, 1045–1047 and 1274.
    /// The byte flag that OnSetActive sets at 176 follows them directly.
    /// </summary>
    internal static unsafe void GUserFieldPageDoDataExchange(GUserFieldPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Text(pDX, 1268, (ATL.bm*)((nint)page + 136));
        DDX_Text(pDX, 1269, (ATL.bm*)((nint)page + 140));
        DDX_Text(pDX, 1270, (ATL.bm*)((nint)page + 144));
        DDX_Text(pDX, 1271, (ATL.bm*)((nint)page + 148));
        DDX_Text(pDX, 1272, (ATL.bm*)((nint)page + 152));
        DDX_Text(pDX, 1273, (ATL.bm*)((nint)page + 156));
        DDX_Text(pDX, 1045, (ATL.bm*)((nint)page + 160));
        DDX_Text(pDX, 1046, (ATL.bm*)((nint)page + 164));
        DDX_Text(pDX, 1047, (ATL.bm*)((nint)page + 168));
        DDX_Text(pDX, 1274, (ATL.bm*)((nint)page + 172));
    }

    internal static unsafe AFX_MSGMAP* GUserFieldPageGetMessageMap(GUserFieldPage* page)
    {
        var messageMap = olb();
        return messageMap;
    }

    /// <summary>
    /// Follows the same order as BasicPageOnSetActive, but it sets the byte flag at 176 and
    /// refreshes through olc. GPropertySheetRefreshPages makes the same olc call for the page at
    /// sheet offset 1104.
    /// </summary>
    internal static unsafe int GUserFieldPageOnSetActive(GUserFieldPage* page)
    {
        int result = default;
        var active = pbd((CPropertyPage*)page);
        if (Global.gDialog != null) {
            pca((CWnd*)Global.gDialog);
        }

        *(sbyte *)((nint)page + 176) = 1;
        olc(page);
        result = active;
        return result;
    }

    internal static unsafe CRuntimeClass* RelDocDialogGetBaseClass()
    {
        var runtimeClass = pgt();
        return runtimeClass;
    }

    internal static unsafe void RelDocDialogDoDataExchange(RelDocDialog* dialog, CDataExchange* pDX)
    {
        kpj((CWnd*)dialog, pDX);
    }

    internal static unsafe AFX_MSGMAP* RelDocDialogGetMessageMap(RelDocDialog* dialog)
    {
        var messageMap = olo();
        return messageMap;
    }

    /// <summary>
    /// Unlike GDialogOnOK, this leaves Global.gDialog as it is.
    /// </summary>
    internal static unsafe void RelDocDialogOnOK(RelDocDialog* dialog)
    {
        pcg((CDialog*)dialog);
    }

    /// <summary>
    /// Unlike GDialogOnCancel, this leaves Global.gDialog as it is.
    /// </summary>
    internal static unsafe void RelDocDialogOnCancel(RelDocDialog* dialog)
    {
        pcf((CDialog*)dialog);
    }

    /// <summary>
    /// Same test as GDialogOnListChanged, but here the list view sits at offset 116.
    /// </summary>
    internal static unsafe void RelDocDialogOnListChanged(RelDocDialog* dialog)
    {
        if (kom(ktw((CListView *)((nint)dialog + 116))) > 0) {
            ksv(ktw((CListView *)((nint)dialog + 116)));
        }
    }
}

/*
 * Provides the static bodies behind a family of MFC property sheets, property pages and dialogs.
 * These include base-class and message-map lookups, DoDataExchange routines that bind members to
 * dialog control IDs, list-view notification handlers, and thin wrappers that send Win32 messages
 * to combo boxes, list boxes, tab controls and tree controls. Pages that host Windows Forms
 * content controls create those controls during their first data exchange and reach the managed
 * object through the control site. The workflow page reads shared static state in WorkFlowPageData
 * and shows the workflow only once per page instance. An integer-exponent power routine and the
 * lifetime helpers for a menu DLL info record complete the set.
 */
using System;
using ATL;


using Microsoft.VisualC.MFC;
using System.Windows.Forms;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;

internal unsafe partial class Module1
{
    /// <summary>
    /// Stores the reply the OLE message filter gives to incoming calls while the application is
    /// busy. It writes the field directly and performs no validation.
    /// </summary>
    internal static unsafe void SetBusyReply(COleMessageFilter* b, tagSERVERCALL nBusyReply)
    {
        b->m_nBusyReply = nBusyReply;
    }

    internal static unsafe COleMessageFilter* AfxOleGetMessageFilter()
    {
        // Takes the filter from the current thread object, so each thread reports its own filter.
        COleMessageFilter* result = AfxGetThread()->m_pMessageFilter;
        return result;
    }

    internal static unsafe void EnableBusyDialog(COleMessageFilter* b, int bEnableBusy)
    {
        b->m_bEnableBusy = bEnableBusy;
    }

    /// <summary>
    /// Sends 326 (CB_GETCOUNT) and returns the item count, or CB_ERR when the combo box reports an
    /// error.
    /// </summary>
    internal static unsafe int GetComboCount(CComboBox* b)
    {
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 326U, 0U, 0);
        return nResult;
    }

    internal static unsafe CRuntimeClass* DocPropertySheetBaseClass()
    {
        // Each document, YD, project and out-doc sheet below returns pgh() as its base class, and
        // every page returns pdb(). The plain dialogs return pgt() instead.
        CRuntimeClass* result = pgh();
        return result;
    }

    /// <summary>
    /// Like every message-map accessor here, it ignores the instance pointer and returns the same
    /// static map for all objects.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DocPropertySheetMessageMap(CDocPropertySheet* b)
    {
        AFX_MSGMAP* pResult = lpu();
        return pResult;
    }

    internal static unsafe void SetWindowFont(CWnd* b, CFont* pFont, int bRedraw)
    {
        // Sends 48 (WM_SETFONT) with the font's handle. A nonzero bRedraw asks the window to
        // repaint at once.
        SendMessage(b->m_hWnd, 48U, ktt((CGdiObject*)pFont), bRedraw);
    }

    internal static unsafe void SetRectCoords(CRect* b, int x1, int y1, int x2, int y2)
    {
        SetRect((tagRECT*)b, x1, y1, x2, y2);
    }

    /// <summary>
    /// Does nothing, so a command routed here has no effect. The same holds for the next handler.
    /// </summary>
    internal static unsafe void CDMSPropertyPageOnCommand(CDMSPropertyPage* b)
    {
    }

    internal static unsafe void CDMSPropertyPageOnCommand2(CDMSPropertyPage* b)
    {
    }

    internal static unsafe CRuntimeClass* PropertyPage1BaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void PropertyPage1DataExchange(CPropertyPage1* b, CDataExchange* pDX)
    {
        // kpj runs before the control bindings, so it acts on the page before the list control
        // with ID 1037 is attached. Pages 2 to 4 follow the same pattern.
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listRelationColset);
    }

    internal static unsafe AFX_MSGMAP* PropertyPage1MessageMap(CPropertyPage1* b)
    {
        AFX_MSGMAP* pResult = lqr();
        return pResult;
    }

    internal static unsafe CRuntimeClass* PropertyPage2BaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void PropertyPage2DataExchange(CPropertyPage2* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listRelationColset);
    }

    internal static unsafe AFX_MSGMAP* PropertyPage2MessageMap(CPropertyPage2* b)
    {
        AFX_MSGMAP* pResult = lra();
        return pResult;
    }

    internal static unsafe CRuntimeClass* YDPropertySheetBaseClass()
    {
        CRuntimeClass* result = pgh();
        return result;
    }

    internal static unsafe AFX_MSGMAP* YDPropertySheetMessageMap(CYDPropertySheet* b)
    {
        AFX_MSGMAP* pResult = lrh();
        return pResult;
    }

    internal static unsafe int YDPropertySheetOnInitDialog(CYDPropertySheet* b)
    {
        int lResult = pfx((CPropertySheet*)b);
        return lResult;
    }

    internal static unsafe CRuntimeClass* PropertyPage3BaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void PropertyPage3DataExchange(CPropertyPage3* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listRelationColset);
    }

    internal static unsafe AFX_MSGMAP* PropertyPage3MessageMap(CPropertyPage3* b)
    {
        AFX_MSGMAP* pResult = lrw();
        return pResult;
    }

    /// <summary>
    /// Ignores the activation and only reports 0 as the notification result.
    /// </summary>
    internal static unsafe void PropertyPage3OnItemActivate(CPropertyPage3* b, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }

    internal static unsafe void PropertyPage2OnItemActivate(CPropertyPage2* b, tagNMHDR* pNMHDR, int* pResult)
    {
        // The cast is valid because the notification header is the first member of the
        // item-activate structure. The code then reads the activated row and column.
        tagNMITEMACTIVATE* pNMListView = (tagNMITEMACTIVATE*)pNMHDR;
        // Hands the row and column to lsi. For example, a click on row 3, column 2 passes (3, 2).
        lsi(b, pNMListView->iItem, pNMListView->iSubItem);
        *pResult = 0;
    }

    internal static unsafe void PropertyPage2OnKeyDown(CPropertyPage2* b, tagNMHDR* pNMHDR, int* pResult)
    {
        tagLVKEYDOWN* pLVKeyDow = (tagLVKEYDOWN*)pNMHDR;
        // IsEditing is nonzero only while an in-place editor exists. In that case the editor gets
        // the keystroke instead of the list.
        if (b->IsEditing != 0)
        {
            pca(b->IsEditing);
            // 256 is WM_KEYDOWN, and the list-view's virtual key is passed as wParam, which
            // forwards the key to the editor.
            las(b->IsEditing, 256U, pLVKeyDow->wVKey, 0);
        }

        *pResult = 0;
    }

    internal static unsafe void PropertyPage2OnHeaderNotify(CPropertyPage2* b, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }

    internal static unsafe CRuntimeClass* PropertyPage4BaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void PropertyPage4DataExchange(CPropertyPage4* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listRelationColset);
    }

    internal static unsafe AFX_MSGMAP* PropertyPage4MessageMap(CPropertyPage4* b)
    {
        AFX_MSGMAP* pResult = lss();
        return pResult;
    }

    /// <summary>
    /// Handles activation the same way as page 2, but routes the row and column to lsz.
    /// </summary>
    internal static unsafe void PropertyPage4OnItemActivate(CPropertyPage4* b, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMITEMACTIVATE* pNMListView = (tagNMITEMACTIVATE*)pNMHDR;
        lsz(b, pNMListView->iItem, pNMListView->iSubItem);
        *pResult = 0;
    }

    /// <summary>
    /// Forwards keys to an active in-place editor in the same way as page 2.
    /// </summary>
    internal static unsafe void PropertyPage4OnKeyDown(CPropertyPage4* b, tagNMHDR* pNMHDR, int* pResult)
    {
        tagLVKEYDOWN* pLVKeyDow = (tagLVKEYDOWN*)pNMHDR;
        if (b->IsEditing != 0)
        {
            pca(b->IsEditing);
            las(b->IsEditing, 256U, pLVKeyDow->wVKey, 0);
        }

        *pResult = 0;
    }

    internal static unsafe void PropertyPage4OnHeaderNotify(CPropertyPage4* b, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }

    internal static unsafe CTabCtrl* GetSheetTabControl(CPropertySheet* b)
    {
        // Sends 1140 (PSM_GETTABCONTROL) to get the sheet's tab control handle, which pqq then
        // maps to a CTabCtrl pointer.
        CTabCtrl* pResult = (CTabCtrl*)pqq(SendMessage(((CWnd*)b)->m_hWnd, 1140U, 0U, 0));
        return pResult;
    }

    internal static unsafe int GetTabItem(CTabCtrl* b, int nItem, tagTCITEMW* pTabCtrlItem)
    {
        // Sends 4924 (TCM_GETITEMW). The caller sets the mask in pTabCtrlItem before the call, and
        // the result is nonzero on success.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 4924U, (uint)nItem, (int)pTabCtrlItem);
        return nResult;
    }

    internal static unsafe void* GetPointerAt(CPtrArray* b, int nIndex)
    {
        void* pResult = lte(b, nIndex);
        return pResult;
    }

    internal static unsafe CPropertyPage* GetSheetPage(CPropertySheet* b, int nPage)
    {
        // The sheet's m_pages array holds its pages in order, so nPage is a zero-based index.
        CPropertyPage* pPage = (CPropertyPage*)GetPointerAt(&b->m_pages, nPage);
        // A null entry counts as a bad argument and throws through MFC, so callers never receive a
        // null page.
        if (pPage == null)
        {
            AfxThrowInvalidArgException();
        }

        return pPage;
    }

    internal static unsafe void SetAutoDelete(CWnd* b)
    {
        // After this flag is set, the wrapper deletes itself when its window is destroyed. Call it
        // only on heap-allocated wrappers.
        b->m_bAutoDelete = 1;
    }

    internal static unsafe CRuntimeClass* MessagePageBaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void MsgControlDefaultHandler(Microsoft.VisualC.MFC.hv* b)
    {
        // This handler and the two workflow handlers below only delegate to pdd for the hosting
        // window.
        pdd((CWnd*)b);
    }

    internal static unsafe void MessagePageDataExchange(CMessagePage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        // Control IDs 1239 and 1027 bind text to the content and project strings. Control 1276
        // hosts the managed message control, which is created on demand.
        DDX_Text(pDX, 1239, &b->m_CMsgContent);
        DDX_Text(pDX, 1027, &b->m_CProject);
        DDX_Control(pDX, 1244, (CWnd*)&b->m_comboCMsgSender);
        DdxMsgControl(pDX, 1276, &b->m_MsgCtrl);
    }

    internal static unsafe AFX_MSGMAP* MessagePageMessageMap(CMessagePage* b)
    {
        AFX_MSGMAP* pResult = lts();
        return pResult;
    }

    internal static unsafe void MessagePageOpenWorkFlow(CMessagePage* b)
    {
        // Both the current message and its workflow must be present, otherwise the method returns
        // silently without opening a form.
        if (MessagePageData.curMsg != null && MessagePageData.curMsg.workFlow != null)
        {
            WorkFlowEvent.OpenANewWorkFlowForm((WorkFlow)MessagePageData.curMsg.workFlow);
        }
    }

    internal static unsafe MsgContentCtrl GetMsgContentControl(Microsoft.VisualC.MFC.hv* b)
    {
        MsgContentCtrl ctr = FindMsgContentControl(b);
        return ctr;
    }

    /// <summary>
    /// Runs on every exchange but acts only the first time. Once the wrapper has a window handle,
    /// or pjs finds an existing one, the method does nothing.
    /// </summary>
    internal static unsafe void DdxMsgControl(CDataExchange* pDX, int nIDC, Microsoft.VisualC.MFC.hv* control)
    {
        if (((CWnd*)control)->m_hWnd == null && pjs((CWnd*)control) == null)
        {
            // Creates the hosted control in place of the dialog item nIDC, using style 0 and the
            // dialog window as parent. A zero result throws NotSupportedException and aborts the
            // exchange.
            if (lud(control, 0U, nIDC, pDX->m_pDlgWnd) == 0)
            {
                AfxThrowNotSupportedException();
            }
        }
    }

    internal static unsafe MsgContentCtrl FindMsgContentControl(Microsoft.VisualC.MFC.hv* b)
    {
        MsgContentCtrl ctr = null;
        CWinFormsControlSite* site = b->m_pControlSite;
        // The site exists only after the hosted control has been created. Before that, this method
        // returns null.
        if (site != null)
        {
            ctr = (MsgContentCtrl)kwb(site);
        }

        return ctr;
    }

    internal static unsafe HWND__* GetMsgControlHandle(Microsoft.VisualC.MFC.hv* b)
    {
        // Assumes the control has already been created. A missing site leaves nothing to cast, so
        // the handle cannot be read.
        HWND__* result = (HWND__*)((Control)FindMsgContentControl(b)).Handle.ToPointer();
        return result;
    }

    internal static unsafe int CreateMsgControl(Microsoft.VisualC.MFC.hv* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        // Passes typeof(MsgContentCtrl) so that lud builds this managed control type inside the
        // MFC window.
        int result = lud(b, typeof(MsgContentCtrl), dwStyle, rect, pParentWnd, nID);
        return result;
    }

    internal static unsafe _IMAGELIST* GetImageListHandle(CImageList* b)
    {
        _IMAGELIST* result = b->m_hImageList;
        return result;
    }

    internal static unsafe CRuntimeClass* ProjectPropertyPageBaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void ProjectPropertyPageDataExchange(CProjectPropertyPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        // Controls 1019 and 1020 are bound twice: once for their text and once as edit-control
        // members. The combo box at 1023 is bound only as a control.
        DDX_Text(pDX, 1019, &b->m_Key);
        DDX_Text(pDX, 1020, &b->m_DisKey);
        DDX_Text(pDX, 1066, &b->m_sNumo);
        DDX_Text(pDX, 1027, &b->m_Name);
        DDX_Text(pDX, 1069, &b->m_Owner);
        DDX_Control(pDX, 1023, (CWnd*)&b->m_comboFunc);
        DDX_Text(pDX, 1042, &b->m_sCreateDate);
        DDX_Control(pDX, 1019, (CWnd*)&b->m_editKey);
        DDX_Control(pDX, 1020, (CWnd*)&b->m_editDisKey);
        // Checkbox bindings 1121 and 1122 map to integer flags, where 0 means unchecked and 1
        // means checked.
        DDX_Check(pDX, 1121, &b->m_bSameDrawNo);
        DDX_Check(pDX, 1122, &b->m_bPriProjDocForeign);
    }

    internal static unsafe AFX_MSGMAP* ProjectPropertyPageMessageMap(CProjectPropertyPage* b)
    {
        AFX_MSGMAP* pResult = luq();
        return pResult;
    }

    internal static unsafe int ProjectPropertyPageOnInitDialog(CProjectPropertyPage* b)
    {
        // pce runs before lus, so lus operates on a page whose dialog setup has already happened.
        pce((CDialog*)b);
        lus(b);
        // Returning 1 (TRUE) from OnInitDialog lets Windows give focus to the first control.
        return 1;
    }

    /// <summary>
    /// Seven identical change handlers mark the page dirty. m_IsModified records the change for
    /// this code, and psd receives 1 for the page itself.
    /// </summary>
    internal static unsafe void OnProjectFieldChanged1(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged2(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged3(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged4(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged5(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged6(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe void OnProjectFieldChanged7(CProjectPropertyPage* b)
    {
        b->m_IsModified = 1;
        psd((CPropertyPage*)b, 1);
    }

    internal static unsafe CRuntimeClass* ProjectPropertySheetBaseClass()
    {
        CRuntimeClass* result = pgh();
        return result;
    }

    internal static unsafe AFX_MSGMAP* ProjectPropertySheetMessageMap(CProjectPropertySheet* b)
    {
        AFX_MSGMAP* pResult = lvl();
        return pResult;
    }

    internal static unsafe int ProjectPropertySheetOnInitDialog(CProjectPropertySheet* b)
    {
        int lResult = pfx((CPropertySheet*)b);
        return lResult;
    }

    internal static unsafe int ProjectPropertySheetPreCreateWindow(CProjectPropertySheet* b, tagCREATESTRUCTW* cs)
    {
        // Delegates window creation settings to pdy unchanged and returns its result.
        int result = pdy((CWnd*)b, cs);
        return result;
    }

    internal static unsafe CRuntimeClass* WorkFlowPageBaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void WorkFlowControlDefaultHandler(Microsoft.VisualC.MFC.ic* b)
    {
        pdd((CWnd*)b);
    }

    internal static unsafe void SAWorkFlowControlDefaultHandler(Microsoft.VisualC.MFC.ie* b)
    {
        pdd((CWnd*)b);
    }

    internal static unsafe void WorkFlowPageDataExchange(CWorkFlowPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        // Creates both workflow controls on first exchange: the standard one at ID 1277 and the SA
        // variant at 1278.
        DdxWorkFlowControl(pDX, 1277, &b->m_TaskProcessList);
        DdxSAWorkFlowControl(pDX, 1278, &b->m_TaskProcessListSA);
    }

    internal static unsafe AFX_MSGMAP* WorkFlowPageMessageMap(CWorkFlowPage* b)
    {
        AFX_MSGMAP* pResult = lwa();
        return pResult;
    }

    internal static unsafe int WorkFlowPageOnSetActive(CWorkFlowPage* b)
    {
        // InitWorkFlowPage's result is ignored, and the page's activation result comes only from
        // pbd. A page whose workflow is missing still activates, showing no workflow.
        InitWorkFlowPage(b);
        int nResult = pbd((CPropertyPage*)b);
        return nResult;
    }

    /// <summary>
    /// Loads and shows the workflow once per page. It returns 1 when already initialized or when
    /// the workflow was shown, and 0 when nothing was found or an error occurred. When the result
    /// is 0, IsInitialized stays 0, so the next activation tries again.
    /// </summary>
    internal static unsafe int InitWorkFlowPage(CWorkFlowPage* b)
    {
        WorkFlow wf = null;
        // Keeps the shared document so it can be restored if showing the workflow throws, because
        // the document field is cleared partway through.
        var savedDoc = WorkFlowPageData.doc;
        try
        {
            if (b->IsInitialized != 0)
            {
                return 1;
            }

            wf = null;
            // An explicitly supplied workflow takes priority. Otherwise the workflow is looked up
            // by WorkFlowPageData.nWFID through the document's data source. With neither present,
            // wf stays null.
            if (WorkFlowPageData.curWorkFlow != null)
            {
                wf = WorkFlowPageData.curWorkFlow;
            }
            else if (WorkFlowPageData.doc != null)
            {
                wf = WorkFlowPageData.doc.dBSource.GetWorkFlowByID(
                         WorkFlowPageData.nWFID);
            }

            if (wf != null)
            {
                if (WorkFlowPageData.doc != null)
                {
                    // Records the owning document's ID on the control. The value -1 marks a
                    // workflow shown without a document.
                    GetWorkFlowControl(&b->m_TaskProcessList).MainDocID =
                            WorkFlowPageData.doc.ID;
                }
                else
                {
                    GetWorkFlowControl(&b->m_TaskProcessList).MainDocID = -1;
                }

                // Clears the shared document once it has been used, so later readers of
                // WorkFlowPageData.doc see null.
                WorkFlowPageData.doc = null;

                GetWorkFlowControl(&b->m_TaskProcessList).ShowWorkFlow(
                    wf,
                Global.bIsUseRemoting);

                ((Control)GetSAWorkFlowControl(&b->m_TaskProcessListSA)).Visible =
                        false;
                ((Control)GetWorkFlowControl(&b->m_TaskProcessList)).Visible =
                        true;
                b->IsInitialized = 1;
                return 1;
            }
            else
            {
                return 0;
            }
        }
        catch (Exception ex)
        {
            // Restores the shared document, reports the error message in a message box, and falls
            // through to return 0.
            WorkFlowPageData.doc = savedDoc;
            MessageBox.Show(ex.Message);
        }

        return 0;
    }

    internal static unsafe WorkFlowContentCtrl GetWorkFlowControl(Microsoft.VisualC.MFC.ic* b)
    {
        WorkFlowContentCtrl ctr = FindWorkFlowControl(b);
        return ctr;
    }

    internal static unsafe SAWorkFlowContentCtrl GetSAWorkFlowControl(Microsoft.VisualC.MFC.ie* b)
    {
        SAWorkFlowContentCtrl ctr = FindSAWorkFlowControl(b);
        return ctr;
    }

    internal static unsafe void DdxWorkFlowControl(CDataExchange* pDX, int nIDC, Microsoft.VisualC.MFC.ic* control)
    {
        if (((CWnd*)control)->m_hWnd == null && pjs((CWnd*)control) == null)
        {
            // Follows the same create-on-first-exchange rule as the message control, using lwm for
            // the workflow control type.
            if (lwm(control, 0U, nIDC, pDX->m_pDlgWnd) == 0)
            {
                AfxThrowNotSupportedException();
            }
        }
    }

    internal static unsafe void DdxSAWorkFlowControl(CDataExchange* pDX, int nIDC, Microsoft.VisualC.MFC.ie* control)
    {
        if (((CWnd*)control)->m_hWnd == null && pjs((CWnd*)control) == null)
        {
            // Uses the same rule with lwo for the SA workflow control.
            if (lwo(control, 0U, nIDC, pDX->m_pDlgWnd) == 0)
            {
                AfxThrowNotSupportedException();
            }
        }
    }

    /// <summary>
    /// Returns null until the control site exists. The SA lookup below behaves the same way.
    /// </summary>
    internal static unsafe WorkFlowContentCtrl FindWorkFlowControl(Microsoft.VisualC.MFC.ic* b)
    {
        WorkFlowContentCtrl ctr = null;
        CWinFormsControlSite* site = b->m_pControlSite;
        if (site != null)
        {
            ctr = (WorkFlowContentCtrl)kwb(site);
        }

        return ctr;
    }

    internal static unsafe SAWorkFlowContentCtrl FindSAWorkFlowControl(Microsoft.VisualC.MFC.ie* b)
    {
        SAWorkFlowContentCtrl ctr = null;
        CWinFormsControlSite* site = b->m_pControlSite;
        if (site != null)
        {
            ctr = (SAWorkFlowContentCtrl)kwb(site);
        }

        return ctr;
    }

    internal static unsafe HWND__* GetWorkFlowControlHandle(Microsoft.VisualC.MFC.ic* b)
    {
        // Like the message control, this needs the control to exist first, because the handle
        // comes from the managed Control.
        HWND__* result = (HWND__*)((Control)FindWorkFlowControl(b)).Handle.ToPointer();
        return result;
    }

    internal static unsafe int CreateWorkFlowControl(Microsoft.VisualC.MFC.ic* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        int result = lwm(b, typeof(WorkFlowContentCtrl), dwStyle, rect, pParentWnd, nID);
        return result;
    }

    internal static unsafe HWND__* GetSAWorkFlowControlHandle(Microsoft.VisualC.MFC.ie* b)
    {
        HWND__* result = (HWND__*)((Control)FindSAWorkFlowControl(b)).Handle.ToPointer();
        return result;
    }

    internal static unsafe int CreateSAWorkFlowControl(Microsoft.VisualC.MFC.ie* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, int nID)
    {
        int result = lwo(b, typeof(SAWorkFlowContentCtrl), dwStyle, rect, pParentWnd, nID);
        return result;
    }

    internal static unsafe _TREEITEM* GetNextSiblingTreeItem(CTreeCtrl* b, _TREEITEM* hItem)
    {
        // Sends 4362 (TVM_GETNEXTITEM) with flag 1 (TVGN_NEXT). The result is the next sibling, or
        // null after the last one.
        _TREEITEM* pResult = (_TREEITEM*)SendMessage(((CWnd*)b)->m_hWnd, 4362U, 1U, (int)hItem);
        return pResult;
    }

    internal static unsafe _TREEITEM* GetChildTreeItem(CTreeCtrl* b, _TREEITEM* hItem)
    {
        // Uses the same message with flag 4 (TVGN_CHILD), which returns the first child, or null
        // for a leaf.
        _TREEITEM* pResult = (_TREEITEM*)SendMessage(((CWnd*)b)->m_hWnd, 4362U, 4U, (int)hItem);
        return pResult;
    }

    internal static unsafe int DeleteAllTreeItems(CTreeCtrl* b)
    {
        // Sends 4353 (TVM_DELETEITEM) with -65536, which is TVI_ROOT (0xFFFF0000 as a signed int),
        // so every item in the tree is deleted.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 4353U, 0U, -65536);
        return nResult;
    }

    internal static unsafe CRuntimeClass* DealWithOutDocPageBaseClass()
    {
        CRuntimeClass* result = pdb();
        return result;
    }

    internal static unsafe void DealWithOutDocPageDataExchange(CDealWithOutDocPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        // Controls 1141 and 1147 are bound as controls. The remaining IDs, 1148 to 1154, bind text
        // fields.
        DDX_Control(pDX, 1141, (CWnd*)&b->m_OperationType);
        DDX_Control(pDX, 1147, (CWnd*)&b->m_spposspecialtype);
        DDX_Text(pDX, 1148, &b->m_Specialtype);
        DDX_Text(pDX, 1149, &b->m_blocktype);
        DDX_Text(pDX, 1150, &b->m_filestatus);
        DDX_Text(pDX, 1152, &b->m_sStoragePath);
        DDX_Text(pDX, 1153, &b->m_sCodingSeries);
        DDX_Text(pDX, 1154, &b->m_sPostProcCodings);
    }

    internal static unsafe AFX_MSGMAP* DealWithOutDocPageMessageMap(CDealWithOutDocPage* b)
    {
        AFX_MSGMAP* pResult = lxh();
        return pResult;
    }

    internal static unsafe int SetTreeItemState(CTreeCtrl* b, _TREEITEM* hItem, uint nState, uint nStateMask)
    {
        int nResult = nmu(b, hItem, 8U, 0, 0, 0, nState, nStateMask, 0);
        return nResult;
    }

    internal static unsafe _TREEITEM* InsertTreeItem(CTreeCtrl* b, char* lpszItem, int nImage, int nSelectedImage, _TREEITEM* hParent, _TREEITEM* hInsertAfter)
    {
        _TREEITEM* pResult = krs(b, 35U, lpszItem, nImage, nSelectedImage, 0U, 0U, 0, hParent, hInsertAfter);
        return pResult;
    }

    internal static unsafe int PostWindowMessage(CWnd* b, uint message, uint wParam, int lParam)
    {
        // Posts the message and returns without waiting for it to be handled. The result is
        // nonzero if the message was queued.
        int nResult = PostMessageW(b->m_hWnd, message, wParam, lParam);
        return nResult;
    }

    internal static unsafe CRuntimeClass* DealWithOutDocSheetBaseClass()
    {
        CRuntimeClass* result = pgh();
        return result;
    }

    internal static unsafe AFX_MSGMAP* DealWithOutDocSheetMessageMap(CDealWithOutDocSheet* b)
    {
        AFX_MSGMAP* pResult = lya();
        return pResult;
    }

    /// <summary>
    /// Raises _X to an integer power by repeated squaring, which takes about log2(|_Y|)
    /// multiplications. For example, PowInt(2, -3): the exponent becomes 3, bit 1 multiplies
    /// product to 2, _X squares to 4, the next bit gives 8, the exponent reaches 0, and the result
    /// is 1/8 = 0.125.
    /// </summary>
    internal static double PowInt(double _X, int _Y)
    {
        uint exponent;
        if (_Y >= 0)
        {
            exponent = (uint)_Y;
        }
        else
        {
            // Negating in unsigned arithmetic keeps int.MinValue in range: 0U - (uint)int.MinValue
            // is 2147483648, which fits in a uint.
            exponent = 0U - (uint)_Y;
        }

        double product = 1;
        while (true)
        {
            if ((exponent & 1) != 0)
            {
                product = product * _X;
            }

            exponent = exponent >> 1;
            // Testing before squaring skips one extra multiplication and avoids needless overflow
            // to infinity for large _X. With _Y = 0 the loop ends at once and the product stays 1.
            if (exponent == 0)
            {
                break;
            }

            _X = _X * _X;
        }

        if (_Y < 0)
        {
            // A negative power takes the reciprocal. With _X = 0 this yields positive infinity
            // from the IEEE division.
            return 1 / product;
        }

        return product;
    }

    /// <summary>
    /// Overload entry point that gives pow an int exponent and forwards to PowInt unchanged.
    /// </summary>
    internal static double pow(double _X, int _Y)
    {
        double result = PowInt(_X, _Y);
        return result;
    }

    internal static unsafe CRuntimeClass* DocVersionMgBaseClass()
    {
        CRuntimeClass* result = pgt();
        return result;
    }

    internal static unsafe void DocVersionMgDataExchange(CDocVersionMg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Text(pDX, 1026, &b->m_sCurrentStatus);
        DDX_Text(pDX, 1027, &b->m_Name);
        DDX_Text(pDX, 1040, &b->m_sModifyLog);
        DDX_Text(pDX, 1041, &b->m_Revision);
        DDX_Text(pDX, 1042, &b->m_sCheckOutDate);
        DDX_Text(pDX, 1043, &b->m_CheckInDate);
        DDX_Text(pDX, 1044, &b->m_sCompletionDate);
        DDX_Text(pDX, 1045, &b->m_sCheckOutPerson);
        // The three checkbox IDs 1121, 1122 and 1123 are the same controls that UpdateCopyOptions
        // adjusts.
        DDX_Check(pDX, 1121, &b->m_bAttachCopy);
        DDX_Check(pDX, 1122, &b->m_bRelativeDocCopy);
        DDX_Check(pDX, 1123, &b->m_bDocDepCopy);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listRelationCopy);
    }

    internal static unsafe AFX_MSGMAP* DocVersionMgMessageMap(CDocVersionMg* b)
    {
        AFX_MSGMAP* pResult = lyp();
        return pResult;
    }

    /// <summary>
    /// Drives the three copy-option controls from the document. 1121 follows whether any
    /// attachments exist and 1122 whether any referenced documents exist. 1123 starts at 0 and
    /// becomes 1 only when some referenced document's KeyWord differs from its main document's
    /// KeyWord.
    /// </summary>
    internal static unsafe void UpdateCopyOptions(CDocVersionMg* b, Doc doc)
    {
        if (doc.AttachList.Count == 0)
        {
            pck(pcj((CWnd*)b, 1121), 0);
        }
        else
        {
            pck(pcj((CWnd*)b, 1121), 1);
        }

        // Resetting 1123 first ensures it ends at 0 when there are no references or when every
        // reference shares its main document's keyword.
        pck(pcj((CWnd*)b, 1123), 0);

        if (doc.RefDocList.Count == 0)
        {
            pck(pcj((CWnd*)b, 1122), 0);
        }
        else
        {
            pck(pcj((CWnd*)b, 1122), 1);

            foreach (Doc subDoc in doc.RefDocList)
            {
                // Stops at the first mismatch. For references with keywords A (main A) then B
                // (main A), the second one sets 1123 to 1 and ends the loop.
                if (subDoc.KeyWord != subDoc.MainDoc.KeyWord)
                {
                    pck(pcj((CWnd*)b, 1123), 1);
                    break;
                }
            }
        }
    }

    internal static unsafe void DocVersionMgDismiss(CDocVersionMg* b)
    {
        pcf((CDialog*)b);
    }

    internal static unsafe int DocVersionMgDefaultResult(CDocVersionMg* b)
    {
        // Always reports 0, whatever state the dialog is in.
        return 0;
    }

    internal static unsafe void DocVersionMgUpdateCompletionCheck(CDocVersionMg* b)
    {
        // pbs with argument 1 runs before m_sCompletionDate is read, so the test sees the value
        // bound to control 1044 at that point.
        pbs((CWnd*)b, 1);
        // Sets control 1187 to 0 when pas reports true for the completion date string, and to 1
        // otherwise.
        if (pas((ATL.bt*)&b->m_sCompletionDate))
        {
            pck(pcj((CWnd*)b, 1187), 0);
        }
        else
        {
            pck(pcj((CWnd*)b, 1187), 1);
        }
    }

    internal static unsafe void DocVersionMgForward(CDocVersionMg* b)
    {
        lyz(b);
    }

    internal static unsafe void DocVersionMgDismissAlt(CDocVersionMg* b)
    {
        pcf((CDialog*)b);
    }

    internal static unsafe int SelectListBoxString(CListBox* b, int nStartAfter, char* lpszItem)
    {
        // Sends 396 (LB_SELECTSTRING). It searches after index nStartAfter for an item starting
        // with the text, selects it and returns its index, or LB_ERR when no item matches. A value
        // of -1 searches from the top.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 396U, (uint)nStartAfter, (int)lpszItem);
        return nResult;
    }

    internal static unsafe int InsertListBoxString(CListBox* b, int nIndex, char* lpszItem)
    {
        // Sends 385 (LB_INSERTSTRING). nIndex = -1 appends, and unlike adding a string, this never
        // sorts.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 385U, (uint)nIndex, (int)lpszItem);
        return nResult;
    }

    internal static unsafe int DeleteListBoxString(CListBox* b, uint nIndex)
    {
        // Sends 386 (LB_DELETESTRING) and returns the remaining count, or LB_ERR for a bad index.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 386U, nIndex, 0);
        return nResult;
    }

    internal static unsafe int FindListBoxString(CListBox* b, int nStartAfter, char* lpszItem)
    {
        // Sends 399 (LB_FINDSTRING), a prefix search that does not change the selection.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 399U, (uint)nStartAfter, (int)lpszItem);
        return nResult;
    }

    internal static unsafe int GetListBoxCount(CListBox* b)
    {
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 395U, 0U, 0);
        return nResult;
    }

    internal static unsafe int GetListBoxCurSel(CListBox* b)
    {
        // Returns LB_ERR when nothing is selected or when the box allows multiple selection.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 392U, 0U, 0);
        return nResult;
    }

    internal static unsafe int AddListBoxString(CListBox* b, char* lpszItem)
    {
        // Sends 384 (LB_ADDSTRING). In a sorted box the returned index reflects the sorted
        // position.
        int nResult = SendMessage(((CWnd*)b)->m_hWnd, 384U, 0U, (int)lpszItem);
        return nResult;
    }

    internal static unsafe CRuntimeClass* ErrorDlgBaseClass()
    {
        CRuntimeClass* result = pgt();
        return result;
    }

    internal static unsafe void ErrorDlgDataExchange(CErrorDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_listErrorInfo);
        // IDs 1 and 2 are bound as edit controls here and are stored into the message members in
        // that order.
        DDX_Control(pDX, 1, (CWnd*)&b->m_editMessage2);
        DDX_Control(pDX, 2, (CWnd*)&b->m_editMessage1);
    }

    internal static unsafe AFX_MSGMAP* ErrorDlgMessageMap(CErrorDlg* b)
    {
        AFX_MSGMAP* pResult = lzt();
        return pResult;
    }

    internal static unsafe int InsertListItem(CListCtrl* b, int nItem, char* lpszItem)
    {
        int nResult = kon(b, 1U, nItem, lpszItem, 0U, 0U, 0, 0);
        return nResult;
    }

    internal static unsafe _ExMenuDllInfo* ConstructExMenuDllInfo(_ExMenuDllInfo* b)
    {
        // The ATL member starts 4 bytes into the record, and constructing the record means
        // constructing that member in place.
        ozy((ATL.bm*)((nint)b + 4));
        return b;
    }

    internal static unsafe void DestructExMenuDllInfo(_ExMenuDllInfo* b)
    {
        paw((ATL.bm*)((nint)b + 4));
    }

    /// <summary>
    /// Destroys the member first, then frees the memory only when bit 0 of c is set. With c = 0 the
    /// object is destroyed but its storage is kept.
    /// </summary>
    internal static unsafe void* DeleteExMenuDllInfo(_ExMenuDllInfo* b, uint c)
    {
        DestructExMenuDllInfo(b);
        if ((c & 1) != 0)
        {
            delete((void*)b);
        }

        void* pResult = (void*)b;
        return pResult;
    }

    internal static unsafe HMENU__* GetMenuHandle(CMenu* b)
    {
        // Returns null for a null menu pointer instead of dereferencing it.
        HMENU__* hmResult = null;
        if (b != null)
        {
            hmResult = b->m_hMenu;
        }

        return hmResult;
    }

    internal static unsafe CRuntimeClass* ListViewColSetDlgBaseClass()
    {
        CRuntimeClass* result = pgt();
        return result;
    }

    internal static unsafe void ListViewColSetDlgDataExchange(CListViewColSetDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1037, (CWnd*)&b->m_MetaDataTree);
        DDX_Text(pDX, 1291, &b->m_columnWidth);
        // Must follow its DDX_Text call directly. On save, a width outside 0 to 600 inclusive
        // fails validation and stops the exchange.
        DDV_MinMaxInt(pDX, b->m_columnWidth, 0, 600);
    }

    internal static unsafe AFX_MSGMAP* ListViewColSetDlgMessageMap(CListViewColSetDlg* b)
    {
        AFX_MSGMAP* pResult = map();
        return pResult;
    }

    internal static unsafe void CheckAllColumns(CListViewColSetDlg* b)
    {
        // The item count is read again on every pass, so the loop follows the list's current size.
        // An empty list leaves nothing to change.
        for (int i = 0; i < kom((CListCtrl*)&b->m_MetaDataTree); ++i)
        {
            // Passes 1 for every row. UncheckAllColumns below does the same with 0.
            phk((CListCtrl*)&b->m_MetaDataTree, i, 1);
        }
    }

    internal static unsafe void UncheckAllColumns(CListViewColSetDlg* b)
    {
        for (int i = 0; i < kom((CListCtrl*)&b->m_MetaDataTree); ++i)
        {
            phk((CListCtrl*)&b->m_MetaDataTree, i, 0);
        }
    }

    internal static unsafe CRuntimeClass* LockDocDlgBaseClass()
    {
        CRuntimeClass* result = pgt();
        return result;
    }

    internal static unsafe void LockDocDlgDataExchange(CLockDocDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Control(pDX, 1177, (CWnd*)&b->m_listInfo);
    }

    internal static unsafe AFX_MSGMAP* LockDocDlgMessageMap(CLockDocDlg* b)
    {
        AFX_MSGMAP* pResult = mbl();
        return pResult;
    }

    internal static unsafe CRuntimeClass* LogInDlgBaseClass()
    {
        CRuntimeClass* result = pgt();
        return result;
    }

    internal static unsafe void LogInDlgDataExchange(CLogInDlg* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b, pDX);
        DDX_Text(pDX, 1015, &b->m_strPassword);
        DDX_Text(pDX, 1016, &b->m_UserName);
        // Control 1014 is bound twice: as the combo box member and as its edit text, so
        // m_strServer holds the typed or selected server name.
        DDX_Control(pDX, 1014, (CWnd*)&b->m_comboServer);
        DDX_CBString(pDX, 1014, &b->m_strServer);
        // 1204 maps the registration option to 0 or 1.
        DDX_Check(pDX, 1204, &b->m_bIsRegisterServer);
    }

    internal static unsafe AFX_MSGMAP* LogInDlgMessageMap(CLogInDlg* b)
    {
        AFX_MSGMAP* pResult = mby();
        return pResult;
    }
}

/*
 * Helpers for in-place cell editors (combo box, date control, edit box) and for the export wizard
 * pages, the option sheet and the status bar, plus thin wrappers over COM smart pointers, variants
 * and tree, combo, edit and button window messages. Each method takes its object as the pointer b
 * and reads or writes fields at fixed byte offsets; the window handle used for SendMessage is
 * always read at offset 32. The editors share state in pairs: key-down handlers set a flag and key
 * code that key-up handlers clear, and a pending flag is cleared when focus is lost and nzf, noc
 * or npr returns nonzero. Ctrl+Up/Down in the combo editor also copies its two position values
 * into the globals fay and fax before ListCtrlGlobalKeyDown runs.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Follows the assign-if-different pattern for a node smart pointer: it compares the stored
    /// pointer with lp and returns either what nmo returns or the pointer already held.
    /// </summary>
    internal static unsafe xml.IXMLDOMNode* nly(ATL.mu* b, xml.IXMLDOMNode* lp)
    {
        xml.IXMLDOMNode* c;
        // nmi is the negation of nmn, which compares the first int of b with lp, so nmo is reached
        // only when the pointers differ; assigning the same node again skips it.
        if(nmi((ATL.nc*)b,lp))
        {
            c=(xml.IXMLDOMNode*)nmo((IUnknown**)b,(IUnknown*)lp);
        }
        else
        {
            // With equal pointers nothing is changed, and the current stored pointer is returned
            // as is.
            c=nma((ATL.nc*)b);
        }
        return c;
    }
    /// <summary>
    /// Reads the first int of the wrapper as the raw node pointer; no reference count is touched.
    /// </summary>
    internal static unsafe xml.IXMLDOMNode* nma(ATL.nc* b)
    {
        xml.IXMLDOMNode* c=(xml.IXMLDOMNode*)(*((int*)b));
        return c;
    }
    /// <summary>
    /// Same raw read as nma, typed as an nd pointer.
    /// </summary>
    internal static unsafe ATL.nd* nmb(ATL.nc* b)
    {
        ATL.nd* c=(ATL.nd*)(*((int*)b));
        return c;
    }
    /// <summary>
    /// Returns true only when the stored pointer is zero, so an empty wrapper tests as null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nmc(ATL.nc* b)
    {
        bool c= *((int*)b)==0;
        return c;
    }
    /// <summary>
    /// Construction helper: zeroes the first int through nmj and returns the same address so calls
    /// can be chained.
    /// </summary>
    internal static unsafe ATL.mv* nmd(ATL.mv* b)
    {
        nmj((ATL.my*)b);
        return b;
    }
    /// <summary>
    /// Zeroes the stored node-list pointer through nmk and returns b.
    /// </summary>
    internal static unsafe ATL.mw* nme(ATL.mw* b)
    {
        nmk((ATL.na*)b);
        return b;
    }
    /// <summary>
    /// Raw read of the stored node-list pointer.
    /// </summary>
    internal static unsafe xml.IXMLDOMNodeList* nmf(ATL.na* b)
    {
        xml.IXMLDOMNodeList* c=(xml.IXMLDOMNodeList*)(*((int*)b));
        return c;
    }
    /// <summary>
    /// True when the stored list pointer differs from pT; the inverse of nml.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nmg(ATL.na* b, xml.IXMLDOMNodeList* pT)
    {
        bool c=!nml(b,pT);
        return c;
    }
    /// <summary>
    /// Zeroes the wrapper through nmm and returns b.
    /// </summary>
    internal static unsafe ATL.mx* nmh(ATL.mx* b)
    {
        nmm((ATL.nc*)b);
        return b;
    }
    /// <summary>
    /// True when the stored node pointer differs from pT; used by nly to decide whether to
    /// reassign.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nmi(ATL.nc* b, xml.IXMLDOMNode* pT)
    {
        bool c=!nmn(b,pT);
        return c;
    }
    /// <summary>
    /// Writes 0 into the first int, leaving an empty pointer.
    /// </summary>
    internal static unsafe ATL.my* nmj(ATL.my* b)
    {
        *((int*)b)=0;
        return b;
    }
    internal static unsafe ATL.na* nmk(ATL.na* b)
    {
        *((int*)b)=0;
        return b;
    }
    /// <summary>
    /// Compares by address only: an int compare of the stored value with pT.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nml(ATL.na* b, xml.IXMLDOMNodeList* pT)
    {
        bool c= *((int*)b)==(int)pT;
        return c;
    }
    /// <summary>
    /// Clears the wrapper so later nmc checks report it empty.
    /// </summary>
    internal static unsafe ATL.nc* nmm(ATL.nc* b)
    {
        *((int*)b)=0;
        return b;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool nmn(ATL.nc* b, xml.IXMLDOMNode* pT)
    {
        bool c= *((int*)b)==(int)pT;
        return c;
    }
    /// <summary>
    /// Sends TVM_GETNEXTITEM (4362) with the caller's relation code in nCode and returns the item
    /// handle the tree answers with; a zero result means no such item.
    /// </summary>
    internal static unsafe _TREEITEM* nmp(CTreeCtrl* b, _TREEITEM* hItem, uint nCode)
    {
        _TREEITEM* c=(_TREEITEM*)SendMessage( *((int*)((byte*)b+32)),4362,nCode,(int)hItem);
        return c;
    }
    /// <summary>
    /// TVM_GETNEXTITEM with code 6, TVGN_NEXTVISIBLE: the next item below hItem that is visible on
    /// screen.
    /// </summary>
    internal static unsafe _TREEITEM* nmq(CTreeCtrl* b, _TREEITEM* hItem)
    {
        _TREEITEM* c=(_TREEITEM*)SendMessage( *((int*)((byte*)b+32)),4362,6,(int)hItem);
        return c;
    }
    /// <summary>
    /// TVM_GETVISIBLECOUNT (4368): how many items fit in the client area, not how many the tree
    /// holds.
    /// </summary>
    internal static unsafe uint nmr(CTreeCtrl* b)
    {
        uint c=(uint)SendMessage( *((int*)((byte*)b+32)),4368,0,0);
        return c;
    }
    /// <summary>
    /// TVM_GETNEXTITEM with code 5, TVGN_FIRSTVISIBLE; hItem is unused, so 0 is sent.
    /// </summary>
    internal static unsafe _TREEITEM* nms(CTreeCtrl* b)
    {
        _TREEITEM* c=(_TREEITEM*)SendMessage( *((int*)((byte*)b+32)),4362,5,0);
        return c;
    }
    /// <summary>
    /// Activation handler that ignores all of its arguments and only calls pht on the window.
    /// </summary>
    internal static unsafe void nmt(CWnd* b, uint nState, CWnd* pWndOther, int bMinimized)
    {
        pht(b);
    }
    /// <summary>
    /// TVM_SETITEMW (4415): the tree reads the fields that pItem's mask selects; the call returns
    /// the control's result.
    /// </summary>
    internal static unsafe int nmu(CTreeCtrl* b, tagTVITEMW* pItem)
    {
        int c=SendMessage( *((int*)((byte*)b+32)),4415,0,(int)pItem);
        return c;
    }
    /// <summary>
    /// TVM_SELECTITEM (4363); nCode chooses between caret selection, drop target and first-visible
    /// scrolling.
    /// </summary>
    internal static unsafe int nmv(CTreeCtrl* b, _TREEITEM* hItem, uint nCode)
    {
        int c=SendMessage( *((int*)((byte*)b+32)),4363,nCode,(int)hItem);
        return c;
    }
    /// <summary>
    /// Stores pInterface as the raw pointer, then calls nmy only when fAddRef is set, so a caller
    /// handing over an owned reference passes false.
    /// </summary>
    internal static unsafe jy* nmz(jy* b, xml.IXMLDOMNodeList* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *((int*)b)=(int)pInterface;
        if(fAddRef)
        {
            nmy(b);
        }
        return b;
    }
    /// <summary>
    /// Release step: delegates to nna.
    /// </summary>
    internal static unsafe void nnb(jy* b)
    {
        nna(b);
    }
    /// <summary>
    /// Returns the wide-character text of a _bstr_t, or null when its internal pointer is 0.
    /// </summary>
    internal static unsafe char* nnd(_bstr_t* b)
    {
        // For a non-empty wrapper, lka is called with the stored pointer and the first int of the
        // block it returns is used as the character pointer.
        char* c=( *((int*)b))!=0?(char*)( *((int*)lka( *((int*)b)))):null;
        return c;
    }
    /// <summary>
    /// Node variant of nmz: stores pInterface, then calls nne only when fAddRef is true.
    /// </summary>
    internal static unsafe jx* nnf(jx* b, xml.IXMLDOMNode* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
    {
        *((int*)b)=(int)pInterface;
        if(fAddRef)
        {
            nne(b);
        }
        return b;
    }
    /// <summary>
    /// Release step: delegates to nng.
    /// </summary>
    internal static unsafe void nnh(jx* b)
    {
        nng(b);
    }
    /// <summary>
    /// VariantClear frees whatever the variant owns (for example a BSTR) and resets its type.
    /// </summary>
    internal static unsafe void nnk(_variant_t* b)
    {
        VariantClear((tagVARIANT*)b);
    }
    /// <summary>
    /// Builds a string variant: type tag 8 (VT_BSTR) goes in the first short and the BSTR in the
    /// int at offset 8.
    /// </summary>
    internal static unsafe _variant_t* nnl(_variant_t* b, char* pSrc)
    {
        *((short*)b)=(short)8;
        *((int*)((byte*)b+8))=SysAllocString(pSrc);
        // A zero BSTR from a non-null source means allocation failed; a null source legally gives
        // a null BSTR and raises nothing.
        if(( *((int*)((byte*)b+8)))==0 && (int)pSrc != 0)
        {
            // -2147024882 is E_OUTOFMEMORY; _com_issue_error raises it, so the variant is not
            // returned on failure.
            _com_issue_error(-2147024882);
        }
        return b;
    }
    /// <summary>
    /// Forwards to plc as the control-view base.
    /// </summary>
    internal static unsafe void nnm(CTreeView* b)
    {
        plc((CCtrlView*)b);
    }
    internal static unsafe CRuntimeClass* nnr()
    {
        CRuntimeClass* b=qbv();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nnx(CListCtrlMDComboBox* b)
    {
        AFX_MSGMAP* c=nny();
        return c;
    }
    /// <summary>
    /// Create handler for the combo editor: keeps the parent pointer before creating the window.
    /// </summary>
    internal static unsafe int nnz(CListCtrlMDComboBox* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID)
    {
        // The parent is stored at offset 84 only when poi confirms it is of the class pkj returns;
        // any other parent leaves the field unchanged.
        if(pParentWnd != null && poi((CObject*)pParentWnd,pkj()) != 0)
        {
            *((int*)((byte*)b+84))=(int)pParentWnd;
        }
        // The window is created through qbt whether or not the parent was recorded.
        int c=qbt((CComboBoxEx*)b,dwStyle,rect,pParentWnd,nID);
        return c;
    }
    /// <summary>
    /// Empty handler; the call has no effect.
    /// </summary>
    internal static unsafe void noa(CListCtrlMDComboBox* b)
    {
    }
    /// <summary>
    /// CreateEx form of nnz: the same parent check and store at 84.
    /// </summary>
    internal static unsafe int nod(CListCtrlMDComboBox* b, uint dwExStyle, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID)
    {
        if(pParentWnd != null && poi((CObject*)pParentWnd,pkj()) != 0)
        {
            *((int*)((byte*)b+84))=(int)pParentWnd;
        }
        // Bits 25 are forced on whatever style the caller passes; a caller value of 2 becomes 27.
        dwExStyle=dwExStyle | 25;
        int c=qbu((CComboBoxEx*)b,dwExStyle,dwStyle,rect,pParentWnd,nID);
        return c;
    }
    internal static unsafe void noe(CListCtrlMDComboBox* b)
    {
    }
    /// <summary>
    /// Kill-focus handler: runs the base through kwc first, then commits a pending value.
    /// </summary>
    internal static unsafe void nof(CListCtrlMDComboBox* b, CWnd* pNewWnd)
    {
        kwc((CWnd*)b,pNewWnd);
        // The pending flag at 108 is cleared only when noc returns nonzero, so a failed commit
        // leaves it set for the next try.
        if( *((int*)((byte*)b+108))!=0 && noc(b) != 0)
        {
            *((int*)((byte*)b+108))=0;
        }
    }
    /// <summary>
    /// Same commit-and-clear rule as nof, without the base focus call.
    /// </summary>
    internal static unsafe void nog(CListCtrlMDComboBox* b)
    {
        if( *((int*)((byte*)b+108))!=0 && noc(b) != 0)
        {
            *((int*)((byte*)b+108))=0;
        }
    }
    /// <summary>
    /// Passes key-down straight to the base handler ktz.
    /// </summary>
    internal static unsafe void noh(CListCtrlMDComboBox* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        ktz((CWnd*)b,nChar,nRepCnt,nFlags);
    }
    /// <summary>
    /// Message pre-filter for the combo editor: arrow keys move the edit position in the owning
    /// page, and a return of 1 marks the key as handled.
    /// </summary>
    internal static unsafe int noi(CListCtrlMDComboBox* b, tagMSG* pMsg)
    {
        CYDAttrDataPage* d;
        CPropertyPage2* c;
        // In remoting mode all messages go straight to the base filter pfk.
        if(Global.bIsUseRemoting)
        {
            return pfk((CWnd*)b,pMsg);
        }
        // Only WM_KEYDOWN (256) is inspected; the key code is the int at offset 8 of the message.
        if( *((int*)((byte*)pMsg+4))==256)
        {
            d=null;
            c=null;
            // The owner pointer at offset 112 is tested against two runtime classes: d is set for
            // the lle class, otherwise c for the lqt class; when neither matches, both stay null.
            if( *((int*)((byte*)b+112))!=0)
            {
                if(poi((CObject*)( *((int*)((byte*)b+112))),lle()) != 0)
                {
                    d=(CYDAttrDataPage*)( *((int*)((byte*)b+112)));
                }
                else
                {
                    if(poi((CObject*)( *((int*)((byte*)b+112))),lqt()) != 0)
                    {
                        c=(CPropertyPage2*)( *((int*)((byte*)b+112)));
                    }
                }
            }
            // 40 and 38 are VK_DOWN and VK_UP.
            if( *((int*)((byte*)pMsg+8))==40 ||  *((int*)((byte*)pMsg+8)) ==38)
            {
                // 162 and 163 are VK_LCONTROL and VK_RCONTROL; a negative GetKeyState means the
                // key is down.
                if(GetKeyState(162) < 0 || GetKeyState(163) < 0)
                {
                    // The values at offsets 88 and 92 are copied into the globals before
                    // ListCtrlGlobalKeyDown, so that call sees the editor's current position.
                    fay= *((int*)((byte*)b+88));
                    fax= *((int*)((byte*)b+92));
                    ListCtrlGlobalKeyDown((uint)  *((int*)((byte*)pMsg+8)));
                    // The owning page is then sent the unchanged position stored in the globals,
                    // and 0 is returned, so the control also gets the key.
                    switch( *((uint*)((byte*)pMsg+8)))
                    {
                        case 38:
                        case 40:
                            if((int)d != 0)
                            {
                                llr(d,fay,fax);
                            }
                            else
                            {
                                lsi(c,fay,fax);
                            }
                            return 0;
                        default:
                            return pfk((CWnd*)b,pMsg);
                    }
                }
            }
            // Without Ctrl, arrows are mapped by key code minus 37: 0 Left, 1 Up, 2 Right, 3 Down.
            if((int)d != 0 || (int)c != 0)
            {
                switch( *((uint*)((byte*)pMsg+8))-37)
                {
                    // Left moves only a c-type owner, by 2 in the value at 92: at 5 the call gets
                    // 3. A d-type owner falls through to pfk.
                    case 0:
                        if((int)c != 0)
                        {
                            lsi(c, *((int*)((byte*)b+88)), *((int*)((byte*)b+92))-2);
                            return 1;
                        }
                        break;
                    // Up lowers the value at 88 by one for either owner type: 5 becomes 4.
                    case 1:
                        if((int)d != 0)
                        {
                            llr(d, *((int*)((byte*)b+88))-1, *((int*)((byte*)b+92)));
                        }
                        else
                        {
                            lsi(c, *((int*)((byte*)b+88))-1, *((int*)((byte*)b+92)));
                        }
                        return 1;
                    // Right mirrors Left: a c-type owner gets the value at 92 plus 2, and a d-type
                    // owner leaves the key to pfk.
                    case 2:
                        if((int)c != 0)
                        {
                            lsi(c, *((int*)((byte*)b+88)), *((int*)((byte*)b+92))+2);
                            return 1;
                        }
                        break;
                    // Down raises the value at 88 by one for either owner type.
                    case 3:
                        if((int)d != 0)
                        {
                            llr(d, *((int*)((byte*)b+88))+1, *((int*)((byte*)b+92)));
                        }
                        else
                        {
                            lsi(c, *((int*)((byte*)b+88))+1, *((int*)((byte*)b+92)));
                        }
                        return 1;
                }
            }
        }
        // Non-arrow keys, other messages and unmatched owners reach the base filter.
        return pfk((CWnd*)b,pMsg);
    }
    /// <summary>
    /// CB_FINDSTRINGEXACT (344): searches after nIndexStart for an item equal to lpszFind and
    /// returns its index, or CB_ERR when none matches.
    /// </summary>
    internal static unsafe int non(CComboBox* b, int nIndexStart, char* lpszFind)
    {
        int c=SendMessage( *((int*)((byte*)b+32)),344,(uint)nIndexStart,(char*)lpszFind);
        return c;
    }
    /// <summary>
    /// CBEM_GETCOMBOCONTROL (1030) returns the inner combo handle, which pqq turns into a CComboBox
    /// pointer.
    /// </summary>
    internal static unsafe CComboBox* noo(CComboBoxEx* b)
    {
        CComboBox* c=(CComboBox*)pqq(SendMessage( *((int*)((byte*)b+32)),1030,0,0));
        return c;
    }
    internal static unsafe CRuntimeClass* nor()
    {
        CRuntimeClass* b=qcb();
        return b;
    }
    internal static unsafe AFX_MSGMAP* noy(CListCtrlMDDateCtrl* b)
    {
        AFX_MSGMAP* c=noz();
        return c;
    }
    /// <summary>
    /// Date editor create: same parent check as nnz, storing at 84, then qca creates the control.
    /// </summary>
    internal static unsafe int npa(CListCtrlMDDateCtrl* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID)
    {
        if(pParentWnd != null && poi((CObject*)pParentWnd,pkj()) != 0)
        {
            *((int*)((byte*)b+84))=(int)pParentWnd;
        }
        int c=qca((CDateTimeCtrl*)b,dwStyle,rect,pParentWnd,nID);
        return c;
    }
    internal static unsafe CRuntimeClass* nph()
    {
        CRuntimeClass* b=pjj();
        return b;
    }
    internal static unsafe AFX_MSGMAP* npn(CListCtrlMDEdit* b)
    {
        AFX_MSGMAP* c=npo();
        return c;
    }
    /// <summary>
    /// Edit editor create: the parent is stored at offset 108 here, not 84, and pxm creates the
    /// control.
    /// </summary>
    internal static unsafe int npp(CListCtrlMDEdit* b, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID)
    {
        if(pParentWnd != null && poi((CObject*)pParentWnd,pkj()) != 0)
        {
            *((int*)((byte*)b+108))=(int)pParentWnd;
        }
        int c=pxm((CEdit*)b,dwStyle,rect,pParentWnd,nID);
        return c;
    }
    /// <summary>
    /// Sets the pending flag at 136 only when both fields at 128 and 132 are nonzero; otherwise it
    /// does nothing.
    /// </summary>
    internal static unsafe void npq(CListCtrlMDEdit* b)
    {
        if( *((int*)((byte*)b+128))==0 ||  *((int*)((byte*)b+132))==0)
        {
        }
        else
        {
            *((int*)((byte*)b+136))=1;
        }
    }
    /// <summary>
    /// Key-up: the base runs first, then npt sees the updated text.
    /// </summary>
    internal static unsafe void npv(CListCtrlMDEdit* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        mwx((CWnd*)b,nChar,nRepCnt,nFlags);
        npt(b);
    }
    /// <summary>
    /// Mouse: npt runs before the base handler, the opposite order to npv.
    /// </summary>
    internal static unsafe void npw(CListCtrlMDEdit* b, uint nFlags, CPoint point)
    {
        npt(b);
        mms((CWnd*)b,nFlags,point);
    }
    /// <summary>
    /// Kill focus: the pending flag at 136 is cleared only when npr returns nonzero.
    /// </summary>
    internal static unsafe void npy(CListCtrlMDEdit* b, CWnd* pNewWnd)
    {
        kwc((CWnd*)b,pNewWnd);
        if( *((int*)((byte*)b+136))!=0 && npr(b) != 0)
        {
            *((int*)((byte*)b+136))=0;
        }
    }
    /// <summary>
    /// EM_REPLACESEL (194): replaces the current selection with lpszNewText, and bCanUndo decides
    /// whether the change can be undone.
    /// </summary>
    internal static unsafe void npz(CEdit* b, char* lpszNewText, int bCanUndo)
    {
        SendMessage( *((int*)((byte*)b+32)),194,(uint)bCanUndo,lpszNewText);
    }
    /// <summary>
    /// EM_GETSEL (176) writes the selection's start and end positions into the two ints.
    /// </summary>
    internal static unsafe void nqa(CEdit* b, int* nStartChar, int* nEndChar)
    {
        SendMessage( *((int*)((byte*)b+32)),176,nStartChar,nEndChar);
    }
    internal static unsafe CRuntimeClass* nqf()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    /// <summary>
    /// Data exchange: the radio group that starts at control 1119 maps to the int at offset 136.
    /// </summary>
    internal static unsafe void nqk(CProjectExportPage1* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Radio(pDX,1119,(int*)((byte*)b+136));
    }
    internal static unsafe AFX_MSGMAP* nql(CProjectExportPage1* b)
    {
        AFX_MSGMAP* c=nqm();
        return c;
    }
    /// <summary>
    /// Activation of the first export page: shows a wizard button and presets the radio from the
    /// sheet's mode.
    /// </summary>
    internal static unsafe int nqn(CProjectExportPage1* b)
    {
        // lke returns the parent window, used here as the export sheet.
        CProjectExportSheet* c=(CProjectExportSheet*)lke((CWnd*)b);
        if((int)c != 0)
        {
            // Posts PSM_SETWIZBUTTONS (1136) with 2, PSWIZB_NEXT, so only Next is offered on this
            // page.
            nqp((CPropertySheet*)c,2);
        }
        // Mode 0 at sheet offset 768 selects radio 0; mode 2 selects radio 2 and passes 0 to pck
        // for controls 1119 and 1190; other modes leave the radio as it was.
        if( *((int*)((byte*)c+768))==0)
        {
            *((int*)((byte*)b+136))=0;
        }
        else
        {
            if( *((int*)((byte*)c+768))==2)
            {
                *((int*)((byte*)b+136))=2;
                pck(pcj((CWnd*)b,1119),0);
                pck(pcj((CWnd*)b,1190),0);
            }
        }
        // pbs is called with 0 after the radio value is set, then the base activation result is
        // returned.
        pbs((CWnd*)b,0);
        int d=pbd((CPropertyPage*)b);
        return d;
    }
    /// <summary>
    /// Wizard step of page 1: pbs with 1 before the base paz.
    /// </summary>
    internal static unsafe int nqo(CProjectExportPage1* b)
    {
        pbs((CWnd*)b,1);
        int c=paz((CPropertyPage*)b);
        return c;
    }
    /// <summary>
    /// Posted, not sent, so the button change runs later in the sheet's own message handling.
    /// </summary>
    internal static unsafe void nqp(CPropertySheet* b, uint dwFlags)
    {
        PostMessageW( *((int*)((byte*)b+32)),1136,0,(int)dwFlags);
    }
    internal static unsafe CRuntimeClass* nqu()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    /// <summary>
    /// Exchanges the text field at 136, six check boxes at 140 to 160 and the radio group from 1119
    /// at 164.
    /// </summary>
    internal static unsafe void nqz(CProjectExportPage2* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Text(pDX,1128,(ATL.bm*)((byte*)b+136));
        DDX_Check(pDX,1121,(int*)((byte*)b+140));
        DDX_Check(pDX,1122,(int*)((byte*)b+144));
        DDX_Check(pDX,1123,(int*)((byte*)b+148));
        DDX_Check(pDX,1124,(int*)((byte*)b+152));
        DDX_Check(pDX,1125,(int*)((byte*)b+156));
        DDX_Check(pDX,1125,(int*)((byte*)b+160));
        DDX_Radio(pDX,1119,(int*)((byte*)b+164));
    }
    internal static unsafe AFX_MSGMAP* nra(CProjectExportPage2* b)
    {
        AFX_MSGMAP* c=nrb();
        return c;
    }
    /// <summary>
    /// pbs with 1 runs before the base pba so the page fields are up to date when it runs.
    /// </summary>
    internal static unsafe int nrd(CProjectExportPage2* b)
    {
        pbs((CWnd*)b,1);
        int c=pba((CPropertyPage*)b);
        return c;
    }
    /// <summary>
    /// Same pattern with the base paz.
    /// </summary>
    internal static unsafe int nre(CProjectExportPage2* b)
    {
        pbs((CWnd*)b,1);
        int c=paz((CPropertyPage*)b);
        return c;
    }
    internal static unsafe CRuntimeClass* nrl()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    internal static unsafe void nrq(CProjectExportPage3* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Text(pDX,1126,(ATL.bm*)((byte*)b+136));
    }
    internal static unsafe AFX_MSGMAP* nrr(CProjectExportPage3* b)
    {
        AFX_MSGMAP* c=nrs();
        return c;
    }
    /// <summary>
    /// Wide-character forwarder to DispatchMessageW.
    /// </summary>
    internal static unsafe int DispatchMessage(tagMSG* lpMsg)
    {
        int b=DispatchMessageW(lpMsg);
        return b;
    }
    /// <summary>
    /// Wide-character forwarder to CreateDirectoryW; the result is nonzero on success.
    /// </summary>
    internal static unsafe int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
    {
        int b=CreateDirectoryW(lpPathName, lpSecurityAttributes);
        return b;
    }
    internal static unsafe CRuntimeClass* nry()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    internal static unsafe void nsd(CProjectExportPage4* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Text(pDX,1127,(ATL.bm*)((byte*)b+136));
    }
    internal static unsafe AFX_MSGMAP* nse(CProjectExportPage4* b)
    {
        AFX_MSGMAP* c=nsf();
        return c;
    }
    /// <summary>
    /// Activation of the last export page: posts 4 (PSWIZB_FINISH) to the sheet, then passes the
    /// page string at 136 and the sheet string at 620 to pao.
    /// </summary>
    internal static unsafe int nsg(CProjectExportPage4* b)
    {
        CProjectExportSheet* c=(CProjectExportSheet*)lke((CWnd*)b);
        nqp((CPropertySheet*)c,4);
        pao((ATL.bm*)((byte*)b+136),(ATL.bm*)((byte*)c+620));
        pbs((CWnd*)b,0);
        int d=pbd((CPropertyPage*)b);
        return d;
    }
    internal static unsafe CRuntimeClass* nsj()
    {
        CRuntimeClass* b=pgh();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nso(CProjectExportSheet* b)
    {
        AFX_MSGMAP* c=nsp();
        return c;
    }
    internal static unsafe CRuntimeClass* nsu()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    internal static unsafe void nsz(CDocExportPage3* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Text(pDX,1113,(ATL.bm*)((byte*)b+136));
    }
    internal static unsafe AFX_MSGMAP* nta(CDocExportPage3* b)
    {
        AFX_MSGMAP* c=ntb();
        return c;
    }
    internal static unsafe CRuntimeClass* nth()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    /// <summary>
    /// Ten text fields from offset 136 to 176 are exchanged; offset 160 is skipped because it holds
    /// the one-byte changed flag.
    /// </summary>
    internal static unsafe void ntm(COptionGeneralPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Text(pDX,1159,(ATL.bm*)((byte*)b+136));
        DDX_Text(pDX,1160,(ATL.bm*)((byte*)b+140));
        DDX_Text(pDX,1161,(ATL.bm*)((byte*)b+144));
        DDX_Text(pDX,1162,(ATL.bm*)((byte*)b+148));
        DDX_Text(pDX,1163,(ATL.bm*)((byte*)b+152));
        DDX_Text(pDX,1164,(ATL.bm*)((byte*)b+156));
        DDX_Text(pDX,1165,(ATL.bm*)((byte*)b+164));
        DDX_Text(pDX,1026,(ATL.bm*)((byte*)b+168));
        DDX_Text(pDX,1027,(ATL.bm*)((byte*)b+172));
        DDX_Text(pDX,1040,(ATL.bm*)((byte*)b+176));
    }
    internal static unsafe AFX_MSGMAP* ntn(COptionGeneralPage* b)
    {
        AFX_MSGMAP* c=nto();
        return c;
    }
    /// <summary>
    /// Change handler: psd with 1 marks the page modified and byte 160 records that a field
    /// changed; ntr to ntx all do the same.
    /// </summary>
    internal static unsafe void ntr(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe void nts(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe void ntt(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe void ntv(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe void ntw(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe void ntx(COptionGeneralPage* b)
    {
        psd((CPropertyPage*)b,1);
        *((sbyte*)((byte*)b+160))=1;
    }
    internal static unsafe CRuntimeClass* nua()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    /// <summary>
    /// Binds control 1279 to the tree object at offset 172 and check box 1280 to the int at 256.
    /// </summary>
    internal static unsafe void nuf(COptionMenuPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Control(pDX,1279,((CWnd*)((byte*)b+172)));
        DDX_Check(pDX,1280,(int*)((byte*)b+256));
    }
    internal static unsafe AFX_MSGMAP* nug(COptionMenuPage* b)
    {
        AFX_MSGMAP* c=nuh();
        return c;
    }
    /// <summary>
    /// Dialog init: the base pce, then krt with the image list at 136 and 0 on the tree, then nuj;
    /// returns 1.
    /// </summary>
    internal static unsafe int nul(COptionMenuPage* b)
    {
        pce((CDialog*)b);
        krt((CTreeCtrl*)((byte*)b+172),((CImageList*)((byte*)b+136)),0);
        nuj(b);
        int c=1;
        return c;
    }
    /// <summary>
    /// Returns CDMS_IsNumInArray's answer for menuID among the first iCount entries of pArray.
    /// </summary>
    internal static unsafe int nuo(COptionMenuPage* b, int menuID, int* pArray, int iCount)
    {
        return CDMS_IsNumInArray(menuID,pArray,iCount);
    }
    /// <summary>
    /// Check handler: pbs with 1 reads the control into offset 256 before it is tested.
    /// </summary>
    internal static unsafe void nuq(COptionMenuPage* b)
    {
        pbs((CWnd*)b,1);
        // Only a set check marks the page modified and sets its flag at 168; clearing the box
        // changes neither.
        if( *((int*)((byte*)b+256))!=0)
        {
            psd((CPropertyPage*)b,1);
            *((int*)((byte*)b+168))=1;
        }
    }
    internal static unsafe CRuntimeClass* nut()
    {
        CRuntimeClass* b=pdb();
        return b;
    }
    /// <summary>
    /// Control 1166 is bound at offset 136, check 1281 at 300, and control 1026 as an int at 304.
    /// </summary>
    internal static unsafe void nuy(COptionSetPage* b, CDataExchange* pDX)
    {
        kpj((CWnd*)b,pDX);
        DDX_Control(pDX,1166,((CWnd*)((byte*)b+136)));
        DDX_Check(pDX,1281,(int*)((byte*)b+300));
        DDX_Text(pDX,1026,(int*)((byte*)b+304));
    }
    internal static unsafe AFX_MSGMAP* nuz(COptionSetPage* b)
    {
        AFX_MSGMAP* c=nva();
        return c;
    }
    /// <summary>
    /// Same read-then-test pattern as nuq, with the check at 300 and the flag at 296.
    /// </summary>
    internal static unsafe void nvg(COptionSetPage* b)
    {
        pbs((CWnd*)b,1);
        if( *((int*)((byte*)b+300))!=0)
        {
            psd((CPropertyPage*)b,1);
            *((int*)((byte*)b+296))=1;
        }
    }
    /// <summary>
    /// Unlike nvg, marks the page modified and sets the flag at 296 without any test.
    /// </summary>
    internal static unsafe void nvh(COptionSetPage* b)
    {
        pbs((CWnd*)b,1);
        psd((CPropertyPage*)b,1);
        *((int*)((byte*)b+296))=1;
    }
    internal static unsafe CRuntimeClass* nvk()
    {
        CRuntimeClass* b=pgh();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nvp(COptionSheet* b)
    {
        AFX_MSGMAP* c=nvq();
        return c;
    }
    /// <summary>
    /// Forwards to the base pal.
    /// </summary>
    internal static unsafe int nvr(COptionSheet* b)
    {
        int c=pal((CPropertySheet*)b);
        return c;
    }
    /// <summary>
    /// Returns 1 only when all three embedded pages report success: general at 172, settings at
    /// 352, menu at 660.
    /// </summary>
    internal static unsafe int nvs(COptionSheet* b)
    {
        // && stops at the first page that returns 0, so if ntu fails, nvb and nui are not called.
        int c=(ntu((COptionGeneralPage*)((byte*)b+172))!=0 && nvb((COptionSetPage*)((byte*)b+352)) != 0 && nui((COptionMenuPage*)((byte*)b+660)) != 0)?1:0;
        return c;
    }
    internal static unsafe CRuntimeClass* nvv()
    {
        CRuntimeClass* b=qec();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nwa(CYDStatusBar* b)
    {
        AFX_MSGMAP* c=nwb();
        return c;
    }
    /// <summary>
    /// Deleting destructor: nwi runs the destructor body, and bit 0 of c decides whether memory is
    /// freed; c 1 frees, c 0 does not.
    /// </summary>
    internal static unsafe void* nwh(CDMSMsgParam* b, uint c)
    {
        nwi(b);
        if((c & 1) != 0)
        {
            delete((void*)b);
        }
        return (void*)b;
    }
    internal static unsafe void nwj(CYDStatusBar* b)
    {
    }
    internal static unsafe void nwo(CYDStatusBar* b, uint nFlags, CPoint point)
    {
        kxj((CWnd*)b,nFlags,point);
    }
    /// <summary>
    /// WM_MOUSEMOVE (512) is also given to the tooltip at offset 168 before the normal control-bar
    /// filter; the filter's result is returned.
    /// </summary>
    internal static unsafe int nwq(CYDStatusBar* b, tagMSG* pMsg)
    {
        if( *((int*)((byte*)pMsg+4))==512)
        {
            oux((CPPToolTip*)((byte*)b+168),pMsg);
        }
        int c=pio((CControlBar*)b,pMsg);
        return c;
    }
    /// <summary>
    /// Finds the module that holds the cursor with resource type 12, RT_GROUP_CURSOR, and loads it
    /// from there.
    /// </summary>
    internal static unsafe HICON__* nwt(CWinApp* b, uint nIDResource)
    {
        HICON__* c=LoadCursorW(AfxFindResourceHandle((ushort)nIDResource,12),(ushort)nIDResource);
        return c;
    }
    /// <summary>
    /// BM_SETSTATE (243): a nonzero bHighlight shows the button pushed.
    /// </summary>
    internal static unsafe void nwu(CButton* b, int bHighlight)
    {
        SendMessage( *((int*)((byte*)b+32)),243,(uint)bHighlight,0);
    }
    internal static unsafe CRuntimeClass* nwx()
    {
        CRuntimeClass* b=phy();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nxd(CAttrModifyCombox* b)
    {
        AFX_MSGMAP* c=nxe();
        return c;
    }
    /// <summary>
    /// Key-down records that a key is held (byte 128) and which one (int 132) before the base runs;
    /// nxn clears both.
    /// </summary>
    internal static unsafe void nxm(CAttrModifyCombox* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        *((sbyte*)((byte*)b+128))=1;
        *((int*)((byte*)b+132))=(int)nChar;
        ktz((CWnd*)b,nChar,nRepCnt,nFlags);
    }
    /// <summary>
    /// Key-up clears both fields before the base handler.
    /// </summary>
    internal static unsafe void nxn(CAttrModifyCombox* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        *((sbyte*)((byte*)b+128))=0;
        *((int*)((byte*)b+132))=0;
        mwx((CWnd*)b,nChar,nRepCnt,nFlags);
    }
    internal static unsafe void nxq(CAttrModifyCombox* b, CWnd* pNewWnd)
    {
        kwc((CWnd*)b,pNewWnd);
    }
    internal static unsafe void nxs(CAttrModifyCombox* b)
    {
    }
    internal static unsafe int nxt(CAttrModifyCombox* b, tagMSG* pMsg)
    {
        int c;
        // On an arrow key-down, WM_KEYDOWN (256) is re-posted to the window handle stored at offset
        // 92, so the owning grid moves the cell. Returning 0 also lets the combo process the key
        // normally.
        if( *((int*)((byte*)pMsg+4))==256 && ( *((int*)((byte*)pMsg+8))==38 ||  *((int*)((byte*)pMsg+8))==37 ||  *((int*)((byte*)pMsg+8))==39 ||  *((int*)((byte*)pMsg+8))==40))
        {
            las( *((int*)((byte*)b+92)),256,(uint) *((int*)((byte*)pMsg+8)),0);
            c=0;
        }
        else
        {
            c=pfk((CWnd*)b,pMsg);
        }
        return c;
    }
    /// <summary>
    /// Builds the region from lpRect and attaches the new handle through pnc, returning its result.
    /// </summary>
    internal static unsafe int nxw(CRgn* b, tagRECT* lpRect)
    {
        int c=pnc((CGdiObject*)b,(void*)CreateRectRgnIndirect(lpRect));
        return c;
    }
    /// <summary>
    /// GetDC on the window at offset 32, wrapped into a CDC by pxc.
    /// </summary>
    internal static unsafe CDC* nya(CWnd* b)
    {
        CDC* c=pxc(GetDC( *((int*)((byte*)b+32))));
        return c;
    }
    internal static unsafe int nyb(CComboBox* b, char* lpszText)
    {
        // CB_SELECTSTRING (333) searches from the start, because 0 is passed as the start index.
        int c=SendMessage( *((int*)((byte*)b+32)),333,0,lpszText);
        return c;
    }
    internal static unsafe CRuntimeClass* nye()
    {
        CRuntimeClass* b=qcb();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nyk(CAttrModifyDateCtrl* b)
    {
        AFX_MSGMAP* c=nyl();
        return c;
    }
    /// <summary>
    /// Key-down for the date editor: records the key like nxm, but arrow keys do not reach the
    /// control.
    /// </summary>
    internal static unsafe void nyq(CAttrModifyDateCtrl* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        *((sbyte*)((byte*)b+128))=1;
        *((int*)((byte*)b+132))=(int)nChar;
        // 37 to 40 are the four arrow virtual keys.
        switch(nChar)
        {
            case 37:
            case 38:
            case 39:
            case 40:
                // The arrow is re-posted as WM_KEYDOWN to the window whose handle is at offset 92,
                // so the grid moves the cell instead of the date field.
                las( *((int*)((byte*)b+92)),256,nChar,0);
                break;
            default:
                ktz((CWnd*)b,nChar,nRepCnt,nFlags);
                break;
        }
    }
    /// <summary>
    /// Key-up clears the held-key byte and code set by nyq.
    /// </summary>
    internal static unsafe void nyr(CAttrModifyDateCtrl* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        *((sbyte*)((byte*)b+128))=0;
        *((int*)((byte*)b+132))=0;
        mwx((CWnd*)b,nChar,nRepCnt,nFlags);
    }
    internal static unsafe CRuntimeClass* nyw()
    {
        CRuntimeClass* b=pjj();
        return b;
    }
    internal static unsafe AFX_MSGMAP* nzc(CAttrModifyEdit* b)
    {
        AFX_MSGMAP* c=nzd();
        return c;
    }
    /// <summary>
    /// Commits at once when both fields at 176 and 180 are nonzero; the flag at 184 is 1 only
    /// during the nzf call.
    /// </summary>
    internal static unsafe void nze(CAttrModifyEdit* b)
    {
        if( *((int*)((byte*)b+176))==0 ||  *((int*)((byte*)b+180))==0)
        {
        }
        else
        {
            *((int*)((byte*)b+184))=1;
            // During this call nzf and any handler it triggers see the flag as set.
            nzf(b);
            *((int*)((byte*)b+184))=0;
        }
    }
    /// <summary>
    /// Key-up clears the held-key byte at 152 and the code at 156.
    /// </summary>
    internal static unsafe void nzl(CAttrModifyEdit* b, uint nChar, uint nRepCnt, uint nFlags)
    {
        *((sbyte*)((byte*)b+152))=0;
        *((int*)((byte*)b+156))=0;
        mwx((CWnd*)b,nChar,nRepCnt,nFlags);
    }
    /// <summary>
    /// Forwards to nzw with the same device context.
    /// </summary>
    internal static unsafe int nzo(CAttrModifyEdit* b, CDC* pDC)
    {
        int c=nzw((CWnd*)b,pDC);
        return c;
    }
    /// <summary>
    /// Kill focus: the base runs, then the pending flag at 184 is cleared only when nzf returns
    /// nonzero.
    /// </summary>
    internal static unsafe void nzq(CAttrModifyEdit* b, CWnd* pNewWnd)
    {
        kwc((CWnd*)b,pNewWnd);
        if( *((int*)((byte*)b+184))!=0 && nzf(b) != 0)
        {
            *((int*)((byte*)b+184))=0;
        }
    }
    /// <summary>
    /// Same commit-and-clear rule as nzq, without the base focus call.
    /// </summary>
    internal static unsafe void nzr(CAttrModifyEdit* b)
    {
        if( *((int*)((byte*)b+184))!=0 && nzf(b) != 0)
        {
            *((int*)((byte*)b+184))=0;
        }
    }
    /// <summary>
    /// Setup helper: calls nzu and then nzv, each with 1024, and returns b.
    /// </summary>
    internal static unsafe pe* nzs(pe* b)
    {
        nzu(b,1024);
        nzv(b,1024);
        return b;
    }
}

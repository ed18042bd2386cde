/*
 * Thin bridges from a list view window, its application object and ATL/COM module helpers to the
 * underlying Win32, MFC and ATL calls. Most list control, header, list box and menu helpers read
 * the native handle from a fixed offset in the wrapper object and return the raw result of
 * SendMessage or a menu API. Windows use offset 32 and menus use offset 4. List view handlers
 * either forward to base view code, send a command id to one of two dispatchers (mtr or mts), or
 * change the view mode through the handle at offset 1960 and then update the menu. Back navigation
 * uses the shared Global.g_stLastVisit stack and the Global.g_bFromPrevious flag. The COM part
 * walks the module's object-map pointer range to register or revoke class objects, and the small
 * pointer wrappers keep one pointer in their first slot, which init sets to zero.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{

	internal static unsafe int ListBoxSetCurSel(CListBox* pThis, int nSelect)
	{
		// nSelect is cast to uint, so the bit pattern is unchanged: -1 arrives as 0xFFFFFFFF. The
		// handle comes from offset 32 of the wrapper.
		int result = SendMessage(*(int*)((nint)pThis + 32), 390u, (uint)nSelect, 0);
		return result;
	}

	internal static unsafe CRuntimeClass* GetListViewRuntimeClass()
	{
		// Returns the static runtime-class record from kzb; the view itself is not read.
		CRuntimeClass* runtimeClass = kzb();
		return runtimeClass;
	}

	internal static unsafe AFX_MSGMAP* GetListViewMessageMap(CYDListView* pThis)
	{
		// pThis is not used; the message map is static and comes from mne.
		AFX_MSGMAP* mSGMAP = mne();
		return mSGMAP;
	}

	internal static unsafe int ListViewPreCreateWindow(CYDListView* pThis, tagCREATESTRUCTW* cs)
	{
		int result;
		// Reads the current style of the window found through ktw. The value is kept in num and is
		// not used further on.
		uint num = (uint)GetWindowLongA(*(int*)((nint)ktw((CListView*)pThis) + 32), -16);
		*(int*)((nint)cs + 32) |= 1342177289;
		// The fixed mask was ORed into the field at offset 32 of cs, so the caller's bits stay and
		// the mask bits are added before plf runs the base pre-create.
		result = plf((CListView*)pThis, cs);
		return result;
	}

	internal static unsafe void ListViewOnStyleChanged(CYDListView* pThis, int nStyleType, tagSTYLESTRUCT* lpStyleStruct)
	{
		// Forwards to the plain window handler, which passes only the window on.
		WndOnStyleChanged((CWnd*)pThis, nStyleType, lpStyleStruct);
	}

	internal static unsafe ExeDocParam* ExeDocParamRelease(ExeDocParam* pThis)
	{
		// Runs ozy on the member at offset 4 and returns the same pointer, so the caller can keep
		// chaining on the object.
		ozy((ATL.bm*)((nint)pThis + 4));
		return pThis;
	}

	internal static unsafe void ListViewOnItemChanged(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		// Nothing from the notify struct is used; the handler only writes 0 to the result slot.
		tagNMLISTVIEW* ptr = (tagNMLISTVIEW*)pNMHDR;
		*pResult = 0;
	}

	internal static unsafe DFParam* DFParamRelease(DFParam* pThis)
	{
		// Same pattern as ExeDocParamRelease, but the member is at offset 20.
		ozy((ATL.bm*)((nint)pThis + 20));
		return pThis;
	}

	internal static unsafe void ListViewGoBack(CYDListView* pThis)
	{
		// The top of the stack is the current entry, so going back needs at least two entries.
		// Example: stack [A, B, C] with C on top: C is dropped, B is popped and opened, and [A] is
		// left. With one entry, it is dropped and nothing opens.
		if (Global.g_stLastVisit.Count > 0)
		{
			Global.g_stLastVisit.Pop();
			if (Global.g_stLastVisit.Count > 0)
			{
				// The flag is set before ProjectOpen so that the open can tell it came from back
				// navigation.
				Global.g_bFromPrevious = true;
				ProjectOpen(Global.g_stLastVisit.Pop());
			}
		}
	}

	internal static unsafe void ListViewOnUpdate(CYDListView* pThis)
	{
	}

	internal static unsafe void ListViewRefreshOwner(CYDListView* pThis)
	{
		// The owner value at offset 1940 is handed to njn. Both the view-refresh and the
		// edit-refresh handler go through here.
		njn(*(int*)((nint)pThis + 1940));
	}

	internal static unsafe void ListViewOnViewRefresh(CYDListView* pThis)
	{
		ListViewRefreshOwner(pThis);
	}

	internal static unsafe void ListViewOnEditRefresh(CYDListView* pThis)
	{
		ListViewRefreshOwner(pThis);
	}

	internal static unsafe void ListViewOnShowMenu(CYDListView* pThis)
	{
		// Without a ydMenu these show and hide handlers do nothing.
		if (ydMenu != null)
		{
			lmg(ydMenu);
		}
	}

	internal static unsafe void ListViewOnHideMenu(CYDListView* pThis)
	{
		if (ydMenu != null)
		{
			lmi(ydMenu);
		}
	}

	internal static unsafe void ListViewOnViewLargeIcon(CYDListView* pThis)
	{
		// A zero owner handle at offset 1960 means neither the command is sent nor the menu is
		// updated.
		if (*(int*)((nint)pThis + 1960) == 0)
		{
			return;
		}
		// Sends message 273 with the mode id 59409 to the owner. The four view handlers differ
		// only in this id and in the menu id given to mhe.
		las(*(int*)((nint)pThis + 1960), 273u, 59409u, 0);
		// If there is no menu, or mad finds no menu at offset 84, the command has already gone out
		// and only the menu update is skipped.
		if (ydMenu == null || mad((CMenu*)((nint)ydMenu + 84)) == null)
		{
			return;
		}
		// Passes the range 33084–33087 and the chosen id to mhe for submenu 0. Large icon uses
		// 33084, small icon 33085, list 33086 and details 33087.
		mhe(knv((CMenu*)((nint)ydMenu + 84), 0), 33084u, 33087u, 33084u, 0u);
	}

	internal static unsafe void ListViewOnViewSmallIcon(CYDListView* pThis)
	{
		if (*(int*)((nint)pThis + 1960) == 0)
		{
			return;
		}
		las(*(int*)((nint)pThis + 1960), 273u, 59408u, 0);
		if (ydMenu == null || mad((CMenu*)((nint)ydMenu + 84)) == null)
		{
			return;
		}
		mhe(knv((CMenu*)((nint)ydMenu + 84), 0), 33084u, 33087u, 33085u, 0u);
	}

	internal static unsafe void ListViewOnViewList(CYDListView* pThis)
	{
		if (*(int*)((nint)pThis + 1960) == 0)
		{
			return;
		}
		las(*(int*)((nint)pThis + 1960), 273u, 59410u, 0);
		if (ydMenu == null || mad((CMenu*)((nint)ydMenu + 84)) == null)
		{
			return;
		}
		mhe(knv((CMenu*)((nint)ydMenu + 84), 0), 33084u, 33087u, 33086u, 0u);
	}

	internal static unsafe void ListViewOnViewDetails(CYDListView* pThis)
	{
		if (*(int*)((nint)pThis + 1960) == 0)
		{
			return;
		}
		las(*(int*)((nint)pThis + 1960), 273u, 59411u, 0);
		if (ydMenu == null || mad((CMenu*)((nint)ydMenu + 84)) == null)
		{
			return;
		}
		mhe(knv((CMenu*)((nint)ydMenu + 84), 0), 33084u, 33087u, 33087u, 0u);
	}

	internal static unsafe void ListViewOnForwardCommand(CYDListView* pThis)
	{
		// Forwards the whole view to mqc; no command id is passed here.
		mqc(pThis);
	}

	internal static unsafe void ListViewOnReserved1(CYDListView* pThis)
	{
	}

	internal static unsafe void ListViewOnReserved2(CYDListView* pThis)
	{
	}

	internal static unsafe void ListViewOnReserved3(CYDListView* pThis)
	{
	}

	internal static unsafe void ListViewOnKeyDown(CYDListView* pThis, uint nChar, uint nRepCnt, uint nFlags)
	{
		*(sbyte*)((nint)pThis + 2304) = 0;
		*(int*)((nint)pThis + 2336) = 0;
		WndOnKeyDown((CWnd*)pThis, nChar, nRepCnt, nFlags);
	}

	internal static unsafe void ListViewOnColumnClick(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		tagNMLISTVIEW* ptr = (tagNMLISTVIEW*)pNMHDR;
		*pResult = 0;
	}

	internal static unsafe void ListViewOnItemActivate(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		tagNMITEMACTIVATE* ptr = (tagNMITEMACTIVATE*)pNMHDR;
		// The item and subitem are read from offsets 12 and 16 of the activate struct, but the
		// handler only writes 0 to the result.
		int item = *(int*)((nint)ptr + 12);
		int subItem = *(int*)((nint)ptr + 16);
		*pResult = 0;
	}

	internal static unsafe void ListViewOnDraw(CYDListView* pThis, CDC* c)
	{
	}

	internal static unsafe void ListViewOnVScroll(CYDListView* pThis, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
	{
		// mrs runs before the scroll is applied here, whereas OnSize calls it after the resize.
		mrs(pThis);
		kzl((CListViewEx*)pThis, nSBCode, nPos, pScrollBar);
	}

	internal static unsafe void ListViewOnHScroll(CYDListView* pThis, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
	{
		mrs(pThis);
		kzk((CListViewEx*)pThis, nSBCode, nPos, pScrollBar);
	}

	internal static unsafe void ListViewOnSize(CYDListView* pThis, uint nType, int cx, int cy)
	{
		kzm((CListViewEx*)pThis, nType, cx, cy);
		mrs(pThis);
	}

	internal static unsafe void* AddLVObjParamDelete(AddLVObjParam* pThis, uint deletingBehavior)
	{
		// msi always runs. The memory is freed only when bit 0 of deletingBehavior is set, for
		// example 1 or 3 but not 0 or 2. The same pointer is returned either way.
		msi(pThis);
		if ((deletingBehavior & 1u) != 0u)
		{
			delete((void*)pThis);
		}
		return (void*)pThis;
	}

	internal static unsafe void ListViewOnCommand33395(CYDListView* pThis)
	{
		// Commands 33389–33395 go to mtr, and commands from 33396 onward go to mts. Each handler
		// only adds its own id.
		mtr(pThis, 33395u);
	}

	internal static unsafe void ListViewOnCommand33394(CYDListView* pThis)
	{
		mtr(pThis, 33394u);
	}

	internal static unsafe void ListViewOnCommand33393(CYDListView* pThis)
	{
		mtr(pThis, 33393u);
	}

	internal static unsafe void ListViewOnCommand33392(CYDListView* pThis)
	{
		mtr(pThis, 33392u);
	}

	internal static unsafe void ListViewOnCommand33391(CYDListView* pThis)
	{
		mtr(pThis, 33391u);
	}

	internal static unsafe void ListViewOnCommand33390(CYDListView* pThis)
	{
		mtr(pThis, 33390u);
	}

	internal static unsafe void ListViewOnCommand33389(CYDListView* pThis)
	{
		mtr(pThis, 33389u);
	}

	internal static unsafe void ListViewOnCommand33396(CYDListView* pThis)
	{
		mts(pThis, 33396u);
	}

	internal static unsafe void ListViewOnCommand33397(CYDListView* pThis)
	{
		mts(pThis, 33397u);
	}

	internal static unsafe void ListViewOnCommand33398(CYDListView* pThis)
	{
		mts(pThis, 33398u);
	}

	internal static unsafe void ListViewOnCommand33399(CYDListView* pThis)
	{
		mts(pThis, 33399u);
	}

	internal static unsafe void ListViewOnCommand33400(CYDListView* pThis)
	{
		mts(pThis, 33400u);
	}

	internal static unsafe void ListViewOnCommand33406(CYDListView* pThis)
	{
		mts(pThis, 33406u);
	}

	internal static unsafe void ListViewOnCommand33402(CYDListView* pThis)
	{
		mts(pThis, 33402u);
	}

	internal static unsafe void ListViewOnCommand33403(CYDListView* pThis)
	{
		mts(pThis, 33403u);
	}

	internal static unsafe void ListViewOnCommand33405(CYDListView* pThis)
	{
		mts(pThis, 33405u);
	}

	internal static unsafe void ListViewOnCommand33401(CYDListView* pThis)
	{
		mts(pThis, 33401u);
	}

	internal static unsafe void ListViewOnCommand33407(CYDListView* pThis)
	{
		mts(pThis, 33407u);
	}

	internal static unsafe void ListViewOnCommand33408(CYDListView* pThis)
	{
		mts(pThis, 33408u);
	}

	internal static unsafe void ListViewOnCommand33409(CYDListView* pThis)
	{
		mts(pThis, 33409u);
	}

	internal static unsafe void ListViewOnCommand33410(CYDListView* pThis)
	{
		mts(pThis, 33410u);
	}

	internal static unsafe void ListViewOnCommand33411(CYDListView* pThis)
	{
		mts(pThis, 33411u);
	}

	internal static unsafe void ListViewOnCommand33412(CYDListView* pThis)
	{
		mts(pThis, 33412u);
	}

	internal static unsafe void ListViewOnCommand33413(CYDListView* pThis)
	{
		mts(pThis, 33413u);
	}

	internal static unsafe void ListViewOnCommand33414(CYDListView* pThis)
	{
		mts(pThis, 33414u);
	}

	internal static unsafe void ListViewOnCommand33415(CYDListView* pThis)
	{
		mts(pThis, 33415u);
	}

	internal static unsafe void ListViewOnCommand33416(CYDListView* pThis)
	{
		mts(pThis, 33416u);
	}

	internal static unsafe int ListViewExpandAll(CYDListView* pThis, int bExpand)
	{
		int num = 0;
		// The count from kom is read again on every pass, and each item is expanded or collapsed
		// through mtv with its index. The result is always 0, even when there are no items.
		while (num < kom(ktw((CListView*)pThis)))
		{
			mtv(pThis, num, bExpand, true);
			num++;
		}
		return 0;
	}

	internal static unsafe void ListViewOnBeginDrag(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		tagNMLISTVIEW* ptr = (tagNMLISTVIEW*)pNMHDR;
		*pResult = 0;
	}

	internal static unsafe int ListViewPreTranslateMessage(CYDListView* pThis, tagMSG* pMsg)
	{
		// The message id is the int at offset 4 of the MSG. Only id 512 is first passed to the
		// tool tip embedded at offset 520; every message then goes to laa, whose result is
		// returned.
		if (*(int*)((nint)pMsg + 4) == 512)
		{
			oux((CPPToolTip*)((nint)pThis + 520), pMsg);
		}
		return laa((CListViewEx*)pThis, pMsg);
	}

	internal static unsafe uint ListViewOnDragEnter(CYDListView* pThis, COleDataObject* pDataObject, uint dwKeyState, CPoint point)
	{
		// Every drag entering the view gets the constant 1, whatever the data, keys or point.
		return 1u;
	}

	internal static unsafe int ListViewCreate(CYDListView* pThis, char* lpszClassName, char* lpszWindowName, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID, CCreateContext* pContext)
	{
		int result = pdv((CWnd*)pThis, lpszClassName, lpszWindowName, dwStyle, rect, pParentWnd, nID, pContext);
		return result;
	}

	internal static unsafe int ListViewOnCreate(CYDListView* pThis, tagCREATESTRUCTW* lpCreateStruct)
	{
		// If the base create through kzi fails with -1, the failure is returned right away and the
		// drop target is not registered.
		if (kzi((CListViewEx*)pThis, lpCreateStruct) == -1)
		{
			return -1;
		}
		// The drop target embedded at offset 1976 is tied to this window by pxp. Returning 0 lets
		// creation go on.
		pxp((COleDropTarget*)((nint)pThis + 1976), (CWnd*)pThis);
		return 0;
	}

	internal static unsafe void ListViewOnHeaderEndTrack(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		tagNMHEADERW* ptr = (tagNMHEADERW*)pNMHDR;
		// After a column resize ends, ktu is called with 0, 0 and 261 on the view.
		ktu((CWnd*)pThis, 0, 0, 261u);
		*pResult = 0;
	}

	internal static unsafe void ListViewOnDestroy(CYDListView* pThis)
	{
		pdu((CWnd*)pThis);
	}

	internal static unsafe void ListViewOnHeaderItemClick(CYDListView* pThis, tagNMHDR* pNMHDR, int* pResult)
	{
		tagNMHEADERW* ptr = (tagNMHEADERW*)pNMHDR;
		*pResult = 0;
	}

	internal static unsafe int GetVersionImageIndex(CYDListView* pThis, string StrVersion)
	{
		int num = -1;
		// Matching is done on the upper-case form, so "b" selects iVersion_B. A null StrVersion
		// throws at ToUpper before the switch is reached.
		StrVersion = StrVersion.ToUpper();
		switch (StrVersion)
		{
		case "A":
			num = Global.ImageManager.iVersion_A;
			break;
		case "B":
			num = Global.ImageManager.iVersion_B;
			break;
		case "C":
			num = Global.ImageManager.iVersion_C;
			break;
		case "D":
			num = Global.ImageManager.iVersion_D;
			break;
		case "E":
			num = Global.ImageManager.iVersion_E;
			break;
		case "F":
			num = Global.ImageManager.iVersion_F;
			break;
		case "G":
			num = Global.ImageManager.iVersion_G;
			break;
		case "H":
			num = Global.ImageManager.iVersion_H;
			break;
		case "I":
			num = Global.ImageManager.iVersion_I;
			break;
		case "J":
			num = Global.ImageManager.iVersion_J;
			break;
		case "K":
			num = Global.ImageManager.iVersion_K;
			break;
		case "L":
			num = Global.ImageManager.iVersion_L;
			break;
		case "M":
			num = Global.ImageManager.iVersion_M;
			break;
		case "N":
			num = Global.ImageManager.iVersion_N;
			break;
		case "O":
			num = Global.ImageManager.iVersion_O;
			break;
		case "P":
			num = Global.ImageManager.iVersion_P;
			break;
		case "Q":
			num = Global.ImageManager.iVersion_Q;
			break;
		case "R":
			num = Global.ImageManager.iVersion_R;
			break;
		case "S":
			num = Global.ImageManager.iVersion_S;
			break;
		case "T":
			num = Global.ImageManager.iVersion_T;
			break;
		case "U":
			num = Global.ImageManager.iVersion_U;
			break;
		case "V":
			num = Global.ImageManager.iVersion_V;
			break;
		case "W":
			num = Global.ImageManager.iVersion_W;
			break;
		case "X":
			num = Global.ImageManager.iVersion_X;
			break;
		case "Y":
			num = Global.ImageManager.iVersion_Y;
			break;
		case "Z":
			num = Global.ImageManager.iVersion_Z;
			break;
		default:
			// Anything that is not a single letter A–Z, such as "AA", "1" or "", gets the custom
			// image index. The value -1 set at the start is always replaced.
			num = Global.ImageManager.iVersion_Custom;
			break;
		}
		return num;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CStringEquals(char* psz1, ATL.bm* str2)
	{
		// True only when piu returns 0 for the string and the character buffer.
		return piu(str2, psz1) == 0;
	}

	internal static unsafe int ObArrayIsEmpty(CObArray* pThis)
	{
		// The element count is the int at offset 8. This returns 1 when it is zero and 0
		// otherwise.
		if (*(int*)((nint)pThis + 8) == 0)
		{
			return 1;
		}
		return 0;
	}

	internal static unsafe int ObArrayGetSize(CObArray* pThis)
	{
		return *(int*)((nint)pThis + 8);
	}

	internal static unsafe int ObArrayAdd(CObArray* pThis, CObject* newElement)
	{
		int num = *(int*)((nint)pThis + 8);
		// The new element goes in at the index equal to the current size, which is also returned.
		// Example: size 3 gives the new element index 3.
		pxh(pThis, num, newElement);
		return num;
	}

	internal static unsafe int WndMessageBox(CWnd* pThis, char* lpszText, char* lpszCaption, uint nType)
	{
		int result = pxk(pThis, lpszText, lpszCaption, nType);
		return result;
	}

	internal static unsafe int HeaderOrderToIndex(CHeaderCtrl* pThis, int nOrder)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4623u, (uint)nOrder, 0);
		return result;
	}

	internal static unsafe int ListCtrlUpdate(CListCtrl* pThis, int nItem)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4138u, (uint)nItem, 0);
		return result;
	}

	internal static unsafe int StringArrayAdd(CStringArray* pThis, ATL.bm* newElement)
	{
		int num = *(int*)((nint)pThis + 8);
		// Same append pattern as ObArrayAdd: the old size becomes the new element's index.
		pxn(pThis, num, newElement);
		return num;
	}

	internal static unsafe void StringArrayRemoveAll(CStringArray* pThis)
	{
		// Calls pxo with start 0 and count -1.
		pxo(pThis, 0, -1);
	}

	internal static unsafe int StringArrayIsEmpty(CStringArray* pThis)
	{
		if (*(int*)((nint)pThis + 8) == 0)
		{
			return 1;
		}
		return 0;
	}

	internal static unsafe int ListCtrlGetGroupInfoByIndex(CListCtrl* pThis, int iIndex, tagLVGROUP* pGroup)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4249u, (uint)iIndex, pGroup);
		return result;
	}

	internal static unsafe uint MenuGetMenuState(CMenu* pThis, uint nID, uint nFlags)
	{
		uint result = GetMenuState(*(int*)((nint)pThis + 4), nID, nFlags);
		return result;
	}

	internal static unsafe int ListCtrlGetColumn(CListCtrl* pThis, int nCol, tagLVCOLUMNW* pColumn)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4191u, (uint)nCol, pColumn);
		return result;
	}

	internal static unsafe int ListCtrlEnableGroupView(CListCtrl* pThis, int fEnable)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4253u, (uint)fEnable, 0);
		return result;
	}

	internal static unsafe int ListCtrlIsGroupViewEnabled(CListCtrl* pThis)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4271u, 0u, 0);
		return result;
	}

	internal static unsafe int ListCtrlInsertGroup(CListCtrl* pThis, int index, tagLVGROUP* pgrp)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4241u, (uint)index, pgrp);
		return result;
	}

	internal static unsafe void WndOnKeyDown(CWnd* pThis, uint nChar, uint nRepCnt, uint nFlags)
	{
		// Only the window is passed to pht; the key code, repeat count and flags are dropped.
		pht(pThis);
	}

	internal static unsafe int ListCtrlRedrawItems(CListCtrl* pThis, int nFirst, int nLast)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4117u, (uint)nFirst, nLast);
		return result;
	}

	internal static unsafe int TreeCtrlSelectDropTarget(CTreeCtrl* pThis, _TREEITEM* hItem)
	{
		// The fixed wParam 8 is sent along with the item handle.
		int result = SendMessage(*(int*)((nint)pThis + 32), 4363u, 8u, hItem);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDragShowNolockMissing(CComCtlWrapper.ImageList_DragShowNolock_Type* pThis)
	{
		bool result;
		// The check is true when the first int of the function holder is zero. The other
		// Is…Missing checks below use the same test.
		if (*(int*)pThis == 0)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static int ImageListDragShowNolock(int bShow)
	{
		int result = AfxImageList_DragShowNolock(bShow);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDragMoveMissing(CComCtlWrapper.ImageList_DragMove_Type* pThis)
	{
		bool result;
		if (*(int*)pThis == 0)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static unsafe CWnd* WndFromPoint(tagPOINT point)
	{
		// The raw handle from WindowFromPoint is turned into a window object by pqq.
		CWnd* result = pqq(WindowFromPoint(point));
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEndDragMissing(CComCtlWrapper.ImageList_EndDrag_Type* pThis)
	{
		bool result;
		if (*(int*)pThis == 0)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static void ImageListEndDrag()
	{
		AfxImageList_EndDrag();
	}

	internal static unsafe CWnd* GetDesktopWnd()
	{
		CWnd* result = pqq(GetDesktopWindow());
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDragLeaveMissing(CComCtlWrapper.ImageList_DragLeave_Type* pThis)
	{
		bool result;
		if (*(int*)pThis == 0)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static unsafe int ImageListDragLeave(CWnd* pWndLock)
	{
		// The window is turned into a handle by lkl before the image-list call.
		int result = AfxImageList_DragLeave(lkl(pWndLock));
		return result;
	}

	internal static unsafe int ListCtrlEnsureVisible(CListCtrl* pThis, int nItem, int bPartialOK)
	{
		// Only the low 16 bits of bPartialOK are sent.
		int result = SendMessage(*(int*)((nint)pThis + 32), 4115u, (uint)nItem, (ushort)(bPartialOK & 65535));
		return result;
	}

	internal static unsafe int ListCtrlIsItemVisible(CListCtrl* pThis, int index)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4278u, (uint)index, 0);
		return result;
	}

	internal static unsafe int ListCtrlSubItemHitTest(CListCtrl* pThis, tagLVHITTESTINFO* pInfo)
	{
		int result = SendMessage(*(int*)((nint)pThis + 32), 4153u, 0u, pInfo);
		return result;
	}

	internal static unsafe int ListCtrlSetColumnWidth(CListCtrl* pThis, int nCol, int cx)
	{
		// The width is cut to 16 bits. For example, cx = 70000 is sent as 4464.
		int result = SendMessage(*(int*)((nint)pThis + 32), 4126u, (uint)nCol, (ushort)(cx & 65535));
		return result;
	}

	internal static unsafe uint MenuCheckMenuItem(CMenu* pThis, uint nIDCheckItem, uint nCheck)
	{
		// Uses the menu handle at offset 4 of the CMenu wrapper, like MenuGetMenuState.
		uint result = CheckMenuItem(*(int*)((nint)pThis + 4), nIDCheckItem, nCheck);
		return result;
	}

	internal static unsafe void PropertySheetSetWizardMode(CPropertySheet* pThis)
	{
		*(int*)((nint)pThis + 88) |= 32;
	}

	internal static unsafe void WndOnStyleChanged(CWnd* pThis, int nStyleType, tagSTYLESTRUCT* lpStyleStruct)
	{
		pht(pThis);
	}

	internal static unsafe void WndDragAcceptFiles(CWnd* pThis, int bAccept)
	{
		// The handle at offset 32 and the accept flag go straight to DragAcceptFiles.
		DragAcceptFiles(*(int*)((nint)pThis + 32), bAccept);
	}

	internal static unsafe void ProjectModuleDestruct(CYDProjectModule* pThis)
	{
		// Teardown runs down the chain: project module, then ATL/MFC module, then module base,
		// then nbu.
		AtlMfcModuleDestruct((ATL.CAtlMfcModule*)pThis);
	}

	internal static unsafe void AtlMfcModuleDestruct(ATL.CAtlMfcModule* pThis)
	{
		AtlModuleBaseDestruct((ATL.kj*)pThis);
	}

	internal static unsafe void AtlModuleBaseDestruct(ATL.kj* pThis)
	{
		nbu((ATL.CAtlModule*)pThis);
	}

	internal static unsafe AFX_MSGMAP* GetProjectAppMessageMap(CYDProjectApp* pThis)
	{
		AFX_MSGMAP* mSGMAP = myy();
		return mSGMAP;
	}

	internal static unsafe void ProjectAppDestruct(CYDProjectApp* pThis)
	{
		pze((CWinApp*)pThis);
	}

	internal static unsafe void AboutDlgDestruct(CAboutDlg* pThis)
	{
		pgr((CDialog*)pThis);
	}

	internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* pThis, CDataExchange* pDX)
	{
		kpj((CWnd*)pThis, pDX);
	}

	internal static unsafe AFX_MSGMAP* GetAboutDlgMessageMap(CAboutDlg* pThis)
	{
		AFX_MSGMAP* mSGMAP = mzk();
		return mSGMAP;
	}

	internal static unsafe int ProjectAppPreTranslateMessage(CYDProjectApp* pThis, tagMSG* pMsg)
	{
		int result;
		// The menu dispatcher gets the message first. A nonzero result counts as handled and
		// returns 1 without base translation through ppc.
		if (DispatchMenuMessage(pMsg) != 0)
		{
			result = 1;
		}
		else
		{
			result = ppc((CWinThread*)pThis, pMsg);
		}
		return result;
	}

	internal static unsafe void ProjectAppReleaseCommandTarget(CYDProjectApp* pThis)
	{
		poe((CCmdTarget*)pThis);
	}

	internal static void ModuleNoOp()
	{
	}

	internal static unsafe int AtlMfcModuleGetLockCount(ATL.CAtlMfcModule* pThis)
	{
		// The lock count is the int at offset 52 of the module state. Lock and Unlock read it
		// after changing it, so they return the new count.
		int result = *(int*)((nint)AfxGetModuleState() + 52);
		return result;
	}

	internal static unsafe int AtlMfcModuleUnlock(ATL.CAtlMfcModule* pThis)
	{
		AfxOleUnlockApp();
		int result = *(int*)((nint)AfxGetModuleState() + 52);
		return result;
	}

	internal static unsafe int AtlMfcModuleLock(ATL.CAtlMfcModule* pThis)
	{
		AfxOleLockApp();
		int result = *(int*)((nint)AfxGetModuleState() + 52);
		return result;
	}

	internal static unsafe int AtlComModuleRegisterServer(ATL.CAtlComModule* pThis, int bRegTypeLib, _GUID* pCLSID)
	{
		int result = naa((ATL._ATL_COM_MODULE70*)pThis, bRegTypeLib, pCLSID);
		return result;
	}

	internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		// Compares 16 bytes in order and stops at the first byte that differs, like a memcmp. Only
		// equality matters for the result: 1 when all 16 match, 0 otherwise.
		uint num = 16u;
		int num2 = 0;
		byte* ptr = (byte*)rguid2;
		byte* ptr3 = (byte*)rguid1;
		while (num != 0)
		{
			byte b = *ptr3;
			byte b2 = *ptr;
			if ((uint)b < (uint)b2)
			{
				num2 = -1;
				break;
			}
			if ((uint)b > (uint)b2)
			{
				num2 = 1;
				break;
			}
			num -= 1;
			ptr3++;
			ptr++;
		}
		int num3;
		if (num2 == 0)
		{
			num3 = 1;
		}
		else
		{
			num3 = 0;
		}
		return num3;
	}

	internal static unsafe ATL.kf* CatRegisterPtrBaseInit(ATL.kf* pThis)
	{
		*(int*)pThis = 0;
		return pThis;
	}

	internal static unsafe ATL.jv* CatRegisterPtrInit(ATL.jv* pThis)
	{
		CatRegisterPtrBaseInit((ATL.kf*)pThis);
		return pThis;
	}

	internal static unsafe void CatRegisterPtrRelease(ATL.jv* pThis)
	{
		// nae is called on the base part.
		nae((ATL.kf*)pThis);
	}

	internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int result;
		// Same test as IsEqualGUID, done as four 32-bit compares over bytes 0–15.
		if (*(int*)rguid1 == *(int*)rguid2 && *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4) && *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8) && *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe ICatRegister** CatRegisterPtrAddress(ATL.kf* pThis)
	{
		// The slot itself is returned, so a call that fills an out parameter writes straight into
		// the wrapper.
		ICatRegister** result = (ICatRegister**)pThis;
		return result;
	}

	internal static unsafe ATL.kg* CatRegisterPtrDeref(ATL.kf* pThis)
	{
		// Returns the stored pointer without a null check.
		ATL.kg* result = *(ATL.kg**)pThis;
		return result;
	}

	internal static unsafe char* OLE2T_EX(char* lp, uint nLength)
	{
		// The input pointer is returned unchanged, and nLength is not used.
		char* result = lp;
		return result;
	}

	internal static unsafe ATL.CRegKey* RegKeyInit(ATL.CRegKey* pThis, HKEY__* hKey)
	{
		*(HKEY__**)pThis = hKey;
		*(int*)((nint)pThis + 4) = 0;
		return pThis;
	}

	internal static unsafe void WcsCatChecked(char* _Dst, uint _SizeInChars, char* _Src)
	{
		// The result code of the bounded concatenation is passed to AfxCrtErrorCheck, as in the
		// copy helpers below.
		AfxCrtErrorCheck(wcscat_s(_Dst, _SizeInChars, _Src));
	}

	internal static unsafe ATL.kh* TypeLibPtrBaseInit(ATL.kh* pThis)
	{
		*(int*)pThis = 0;
		return pThis;
	}

	internal static unsafe ATL.jw* TypeLibPtrInit(ATL.jw* pThis)
	{
		TypeLibPtrBaseInit((ATL.kh*)pThis);
		return pThis;
	}

	internal static unsafe void TypeLibPtrRelease(ATL.jw* pThis)
	{
		nan((ATL.kh*)pThis);
	}

	internal static unsafe char* FindExtension(char* psz)
	{
		// A null path gives null. Any other input returns a pointer into the same buffer.
		if (psz == null)
		{
			return null;
		}
		char* ptr = null;
		while (*(ushort*)psz != 0)
		{
			switch (*(ushort*)psz)
			{
			// Each '.' records a possible extension start, and each '\' clears it, so dots in
			// folder names are ignored. Steps go through CharNextW.
			case 46:
				ptr = psz;
				break;
			case 92:
				ptr = null;
				break;
			}
			psz = CharNextW(psz);
		}
		char* ptr2;
		if (ptr == null)
		{
			// If there is no dot after the last backslash, the pointer to the terminating zero is
			// returned, which is an empty extension. Examples: "a\x.tar.gz" gives ".gz", and
			// "a.b\file" gives "".
			ptr2 = psz;
		}
		else
		{
			ptr2 = ptr;
		}
		return ptr2;
	}

	internal static unsafe void WcsCpyChecked(char* _S1, uint _S1max, char* _S2)
	{
		AfxCrtErrorCheck(wcscpy_s(_S1, _S1max, _S2));
	}

	internal static unsafe ITypeLib** TypeLibPtrAddress(ATL.kh* pThis)
	{
		ITypeLib** result = (ITypeLib**)pThis;
		return result;
	}

	internal static unsafe ATL.CComBSTR* ComBstrInit(ATL.CComBSTR* pThis)
	{
		*(int*)pThis = 0;
		return pThis;
	}

	internal static unsafe ATL.ki* TypeLibPtrArrow(ATL.kh* pThis)
	{
		ATL.ki* result = *(ATL.ki**)pThis;
		return result;
	}

	internal static unsafe char** ComBstrAddress(ATL.CComBSTR* pThis)
	{
		char** result = (char**)pThis;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ComBstrIsValid(ATL.CComBSTR* pThis, int nNull)
	{
		// Both validity helpers rely only on mkg; the nNull argument is not passed on.
		bool result = mkg(pThis);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ComBstrIsInvalid(ATL.CComBSTR* pThis, int nNull)
	{
		bool result;
		if (!ComBstrIsValid(pThis, nNull))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static unsafe int WcsNCpyChecked(char* _Dest, uint _SizeInChars, char* _Source, uint _Count)
	{
		int result = AfxCrtErrorCheck(wcsncpy_s(_Dest, _SizeInChars, _Source, _Count));
		return result;
	}

	internal static unsafe uint ComBstrLength(ATL.CComBSTR* pThis)
	{
		// Returns the length of the stored string as reported by SysStringLen.
		return SysStringLen(*(char**)pThis);
	}

	internal static unsafe uint GetFileNameOffset(char* lpszPathName)
	{
		if (lpszPathName == null)
		{
			// A null path gives offset 0, which is the same as a path with no separator.
			return 0u;
		}
		char* ptr = lpszPathName;
		char* ptr2 = lpszPathName;
		while (*(ushort*)ptr2 != 0)
		{
			char* ptr3 = CharNextW(ptr2);
			// The checks are for '\', '/' or ':', and the start of the name moves to the character
			// just after each one found.
			if (*(ushort*)ptr2 == 92 || *(ushort*)ptr2 == 47 || *(ushort*)ptr2 == 58)
			{
				ptr = ptr3;
			}
			ptr2 = ptr3;
		}
		// Subtracting the pointers gives bytes, and >>1 turns that into UTF-16 characters.
		// Example: "C:\dir\f.txt" has its last separator at index 6, so 7 is returned.
		return (uint)(int)(((nint)ptr - (nint)lpszPathName) >> 1);
	}

	internal static unsafe char* ComBstrGetPointer(ATL.CComBSTR* pThis)
	{
		char* result = *(char**)pThis;
		return result;
	}

	internal static unsafe ITypeLib* TypeLibPtrGet(ATL.kh* pThis)
	{
		ITypeLib* result = *(ITypeLib**)pThis;
		return result;
	}

	internal static unsafe int AtlComModuleUnregisterServer(ATL.CAtlComModule* pThis, int bRegTypeLib, _GUID* pCLSID)
	{
		int result = nbe((ATL._ATL_COM_MODULE70*)pThis, bRegTypeLib, pCLSID);
		return result;
	}

	internal static unsafe ATL._ATL_MODULE70* AtlModuleInit(ATL._ATL_MODULE70* pThis)
	{
		// The critical section embedded at offset 12 is set up by nbg. AtlModuleTerm later hands
		// the same member to CriticalSectionTerm.
		nbg((ATL.CComCriticalSection*)((nint)pThis + 12));
		return pThis;
	}

	internal static unsafe int RevokeClassObject(ATL._ATL_OBJMAP_ENTRY30* pEntry)
	{
		int result;
		// The int at offset 20 of the entry is handed to CoRevokeClassObject. Zero means there is
		// nothing to revoke, which counts as success (0).
		if (*(int*)((nint)pEntry + 20) == 0)
		{
			result = 0;
		}
		else
		{
			result = CoRevokeClassObject((uint)(*(int*)((nint)pEntry + 20)));
		}
		return result;
	}

	internal static unsafe int RevokeClassObjects(ATL._ATL_COM_MODULE70* pComModule)
	{
		int result;
		if (pComModule == null)
		{
			// A null module returns the fixed negative code -2147024809 without touching any
			// entry.
			result = -2147024809;
		}
		else
		{
			int num = 0;
			ATL._ATL_OBJMAP_ENTRY30** ptr = *(ATL._ATL_OBJMAP_ENTRY30***)((nint)pComModule + 8);
			// Walks the entry pointers from the start at offset 8 to the end at offset 12,
			// skipping null slots. It stops at the first nonzero result, and an empty map returns
			// 0.
			while (ptr < *(ATL._ATL_OBJMAP_ENTRY30***)((nint)pComModule + 12) && num == 0)
			{
				if (*ptr != null)
				{
					num = RevokeClassObject(*ptr);
				}
				ptr++;
			}
			result = num;
		}
		return result;
	}

	internal static unsafe CRect* RectCopy(CRect* pThis, tagRECT* lpSrcRect)
	{
		// The rectangle is copied into this object by CopyRect, and the same pointer is returned
		// for chaining.
		CopyRect((tagRECT*)pThis, lpSrcRect);
		return pThis;
	}

	internal static unsafe int RegisterClassObjects(ATL._ATL_COM_MODULE70* pComModule, uint dwClsContext, uint dwFlags)
	{
		int result;
		if (pComModule == null)
		{
			result = -2147024809;
		}
		else
		{
			// Starting at 1 means an empty map, or one with only null slots, returns 1.
			int num = 1;
			ATL._ATL_OBJMAP_ENTRY30** ptr = *(ATL._ATL_OBJMAP_ENTRY30***)((nint)pComModule + 8);
			// The loop goes on while results are non-negative. The first failing registration from
			// nbn stops it, and that code is returned.
			while (ptr < *(ATL._ATL_OBJMAP_ENTRY30***)((nint)pComModule + 12) && num >= 0)
			{
				if (*ptr != null)
				{
					num = nbn(*ptr, dwClsContext, dwFlags);
				}
				ptr++;
			}
			result = num;
		}
		return result;
	}

	internal static unsafe void CriticalSectionTerm(ATL.CComCriticalSection* pThis)
	{
	}

	internal static unsafe void AtlModuleTerm(ATL._ATL_MODULE70* pThis)
	{
		CriticalSectionTerm((ATL.CComCriticalSection*)((nint)pThis + 12));
	}

	internal static unsafe IUnknown* UnknownPassThrough(IUnknown* pThis)
	{
		// Returns its argument unchanged. RegistrarBaseInit relies on it only as a pass-through.
		return pThis;
	}

	internal static unsafe IRegistrarBase* RegistrarBaseInit(IRegistrarBase* pThis)
	{
		UnknownPassThrough((IUnknown*)pThis);
		return pThis;
	}
}

/*
 * Static helpers that connect native MFC-style window objects, reached through raw pointers and
 * fixed byte offsets, with managed CDMS server objects such as projects, documents, users, groups
 * and workflows. In the task property sheet, the sheet embeds a property page at offset 176 and a
 * report page at offset 952. DoDataExchange moves control values into page fields, and the change
 * handlers mark the page modified only while the byte at offset 773 is nonzero. OnApply then saves
 * either the whole sheet or the single page. Other helpers share the global list view, the tree
 * hash table and MenuData.dbs, and forward to Win32 and CRT calls.
 */
using System;

internal partial class Module1
{
    internal static unsafe int RelDocDialog_OnCreate(RelDocDialog* dialog, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result;
        // Only -1 from lcp is passed on as failure; every other return value from lcp becomes 0.
        if (lcp((CWnd*)dialog, lpCreateStruct) == -1)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe CRuntimeClass* SelObjectsListCtrl_GetBaseClass()
    {
        CRuntimeClass* runtimeClass = pmf();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* SelObjectsListCtrl_GetMessageMap(CSelObjectsListCtrl* listCtrl)
    {
        AFX_MSGMAP* messageMap = omf();
        return messageMap;
    }

    /// <summary>
    /// Returns 1 on the first item whose data matches both ids and 0 otherwise, including for an
    /// empty list. Items with null item data are skipped, never matched.
    /// </summary>
    internal static unsafe int SelObjectsListCtrl_ContainsItem(CSelObjectsListCtrl* listCtrl, int iProjectID, int iDocID)
    {
        if (kom(ktw((CListView*)listCtrl)) > 0)
        {
            for (int index = 0; index < kom(ktw((CListView*)listCtrl)); index++)
            {
                GDialogItemData* itemData = (GDialogItemData*)phj(ktw((CListView*)listCtrl), index);
                // The int at offset 4 of the item data is compared with the project id and the int
                // at offset 8 with the doc id; both must match.
                if (itemData != null && *(int*)((nint)itemData + 4) == iProjectID && *(int*)((nint)itemData + 8) == iDocID)
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    internal static unsafe uint SelObjectsListCtrl_OnDragOver(CSelObjectsListCtrl* listCtrl, COleDataObject* pDataObject, uint dwKeyState, CPoint point)
    {
        uint dropEffect = pln((CView*)listCtrl, pDataObject, dwKeyState, point);
        return dropEffect;
    }

    internal static unsafe int SelObjectsListCtrl_OnCreate(CSelObjectsListCtrl* listCtrl, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result;
        // The drop target is set up only after base creation succeeds, so a failed create returns
        // -1 without touching it.
        if (pkw((CView*)listCtrl, lpCreateStruct) == -1)
        {
            result = -1;
        }
        else
        {
            // The COleDropTarget embedded at offset 108 of the control is passed to pxp together
            // with the control window itself.
            pxp((COleDropTarget*)((nint)listCtrl + 108), (CWnd*)listCtrl);
            result = 0;
        }
        return result;
    }

    internal static unsafe int SelObjectsListCtrl_PreCreateWindow(CSelObjectsListCtrl* listCtrl, tagCREATESTRUCTW* cs)
    {
        int result;
        int style = GetWindowLongA((void*)*(int*)((nint)ktw((CListView*)listCtrl) + 32), -16);
        *(int*)((nint)cs + 32) = *(int*)((nint)cs + 32) | 1342177289;
        result = plf((CListView*)listCtrl, cs);
        return result;
    }

    internal static unsafe void SelObjectsListCtrl_OnDragLeave(CSelObjectsListCtrl* listCtrl)
    {
        plu((CView*)listCtrl);
    }

    internal static unsafe CRuntimeClass* TempValueComboBox_GetBaseClass()
    {
        CRuntimeClass* runtimeClass = qbv();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* TempValueComboBox_GetMessageMap(CTempValueComboBox* comboBox)
    {
        AFX_MSGMAP* messageMap = omw();
        return messageMap;
    }

    internal static int ModifyRelationDesc(object @object, string sKeyword, string sDesc, int bExamRelationDescList)
    {
        // Forwards to AddRelation unchanged, so the return value and effects are exactly those of
        // AddRelation with the same four arguments.
        int result = AddRelation(@object, sKeyword, sDesc, bExamRelationDescList);
        return result;
    }

    internal static unsafe AddObjFinishedParam* AddObjFinishedParam_Construct(AddObjFinishedParam* param)
    {
        // ozy runs on the member at offset 12, not on the start of the struct; the same pointer is
        // returned so construction can be chained.
        ozy((ATL.bm*)((nint)param + 12));
        return param;
    }

    /// <summary>
    /// Moves the selection of the global list view by one row. The int at offset 1952 of that view
    /// holds the current index, and both directions are clamped to the valid range.
    /// </summary>
    internal static unsafe void ListCtrlGlobalKeyDown(uint nChar)
    {
        switch (nChar)
        {
            // Key code 38 steps back one row but is ignored at index 0, so the index never goes
            // below 0.
            case 38:
                if (*(int*)((nint)Global.ydListView + 1952) > 0)
                {
                    CYDListView* listView = Global.ydListView;
                    mql(listView, *(int*)((nint)listView + 1952) - 1, 1);
                }

                break;
            case 40:
                // Key code 40 steps forward only while index < count - 1; with 5 rows, index 4
                // stays at 4.
                if (*(int*)((nint)Global.ydListView + 1952) < kom(ktw((CListView*)Global.ydListView)) - 1)
                {
                    CYDListView* listView = Global.ydListView;
                    mql(listView, *(int*)((nint)listView + 1952) + 1, 1);
                }

                break;
        }
    }

    internal static void CloseCDMSPipe()
    {
    }

    internal static unsafe long GetTime64(long* _Time)
    {
        // _time64 returns the current time as seconds since the epoch and also writes it through
        // _Time when that pointer is non-null.
        long time = _time64(_Time);
        return time;
    }

    internal static unsafe int TabCtrl_SetItem(CTabCtrl* tabCtrl, int nItem, tagTCITEMW* pTabCtrlItem)
    {
        // The window handle is read as an int from offset 32 of the tab control object. nItem is
        // cast to uint, so a negative index arrives as a large unsigned value.
        int result = SendMessage((HWND__*)*(int*)((nint)tabCtrl + 32), 4925u, (uint)nItem, pTabCtrlItem);
        return result;
    }

    internal static unsafe int DeleteFile(char* lpFileName)
    {
        // Returns the Win32 BOOL from DeleteFileW, nonzero on success and zero on failure.
        int result = DeleteFileW(lpFileName);
        return result;
    }

    internal static string GetProjectShowPath(MELNOVO.CDMS.Server.Project project, int bRelate, int bForDoc)
    {
        // The returned address comes only from GetCDMSObjectAddress; bRelate and bForDoc do not
        // change it.
        string path = project.GetCDMSObjectAddress();
        return path;
    }

    internal static unsafe string GetDocShowPath(MELNOVO.CDMS.Server.Doc doc, int bRelate, int bForShow)
    {
        // As with projects, the path is the object address alone, whatever the two flags hold.
        string path = doc.GetCDMSObjectAddress();
        return path;
    }

    internal static uint IsDocReadOnly(MELNOVO.CDMS.Server.Doc doc)
    {
        // Delegates to the two-argument overload and returns its result unchanged.
        uint result = IsDocReadOnly(doc, "");
        return result;
    }

    internal static unsafe void Exception_Destruct(CException* exception)
    {
        kny((CObject*)exception);
    }

    internal static unsafe TRANSFERDATA* TransferData_Construct(TRANSFERDATA* data)
    {
        ozy((ATL.bm*)data);
        return data;
    }

    internal static int ShowSendUserMessageForm(System.Collections.Generic.List<MELNOVO.CDMS.Server.Project> pList, System.Collections.Generic.List<MELNOVO.CDMS.Server.Doc> dList, MELNOVO.CDMS.Server.DBSource dbs)
    {
        MELNOVO.CDMS.Server.Message message = null;
        // The form gets a null message and the default enum value, along with the project and doc
        // lists to attach.
        MELNOVO.CDMS.Common.UserMessageForm2 form = new MELNOVO.CDMS.Common.UserMessageForm2(dbs, message, default(MELNOVO.CDMS.Common.UserMessageForm2.enMessageFormType), pList, dList);
        // Show is modeless, so the method returns 1 at once without waiting for the form to close.
        form.Show();
        form.BringToFront();
        return 1;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringLessOrEqual(ATL.bm* str1, char* psz2)
    {
        // Only the sign of piu is used: zero or negative gives true.
        return piu(str1, psz2) <= 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringGreaterOrEqual(ATL.bm* str1, char* psz2)
    {
        // Zero or positive from piu gives true; an equal comparison satisfies both this and
        // StringLessOrEqual.
        return piu(str1, psz2) >= 0;
    }

    internal static MELNOVO.CDMS.Server.DBSource Delegate_GetCurDBSource()
    {
        MELNOVO.CDMS.Server.DBSource dbs = null;
        try
        {
            // Any exception from CDMS_GetCurrentDBSource is swallowed, so callers must treat null
            // as the only failure signal.
            dbs = CDMS_GetCurrentDBSource();
        }
        catch (System.Exception)
        {
        }

        return dbs;
    }

    internal static unsafe _EXCEL_GET_PARAM* ExcelGetParam_Construct(_EXCEL_GET_PARAM* param)
    {
        // Same construction pattern as TransferData_Construct: ozy runs on the start of the struct
        // and the pointer is returned.
        ozy((ATL.bm*)param);
        return param;
    }

    internal static unsafe void Delegate_AfterListViewLoaded()
    {
        mus(Global.ydListView);
    }

    /// <summary>
    /// Runs only from the root reffer-task menu. It lets the user pick users or groups and adds
    /// each pick not already related to the login user's reffer-task relations.
    /// </summary>
    internal static void OnTask_AddReffer()
    {
        System.Collections.Generic.List<MELNOVO.CDMS.Server.User> userList = null;
        System.Collections.Generic.List<MELNOVO.CDMS.Server.Group> groupList = null;
        System.Collections.Generic.List<object> selectedList = null;
        if (!MenuData.IsRoot_RefferTaskMenu())
        {
            return;
        }

        MELNOVO.CDMS.Common.fmSelUserOrGroup selForm = new MELNOVO.CDMS.Common.fmSelUserOrGroup(MenuData.dbs, MELNOVO.CDMS.Common.enCallerName.RefferTask, true, true, selectedList);
        // The plugin flag is true only while the modal selection dialog is open and is reset as
        // soon as ShowDialog returns.
        Global.g_bPluginsRunning = true;
        selForm.ShowDialog();
        Global.g_bPluginsRunning = false;
        if (selForm.ListObject != null && selForm.ListObject.Count > 0)
        {
            // When RelationTaskGroup is null both lists stay null, so every selected user and
            // group is added without a duplicate check.
            if (MenuData.dbs.LoginUser.RelationTaskGroup != null)
            {
                groupList = MenuData.dbs.LoginUser.RelationTaskGroup.GroupList;
                userList = MenuData.dbs.LoginUser.RelationTaskGroup.UserList;
            }

            foreach (object selObject in selForm.ListObject)
            {
                // The kind of each selected object is decided by its ToString text, compared
                // case-insensitively with the global user and group type strings. Objects matching
                // neither are ignored.
                if (selObject.ToString().ToLower() == Global.typeUserStr.ToLower())
                {
                    // The cast to User happens only after the type-string match; a matched object
                    // of another class would throw InvalidCastException here.
                    if (userList != null && userList.Contains((MELNOVO.CDMS.Server.User)selObject))
                    {
                        continue;
                    }

                    MenuData.dbs.LoginUser.AddRelationTaskUser((MELNOVO.CDMS.Server.User)selObject);
                }
                else if (selObject.ToString().ToLower() == Global.typeGroupStr.ToLower())
                {
                    if (groupList != null && groupList.Contains((MELNOVO.CDMS.Server.Group)selObject))
                    {
                        continue;
                    }

                    MenuData.dbs.LoginUser.AddRelationTaskGroup((MELNOVO.CDMS.Server.Group)selObject);
                }
            }
        }
    }

    /// <summary>
    /// Thread entry point. A null argument returns at once, and any other type than
    /// WorkFlowThreadParam throws InvalidCastException on the cast.
    /// </summary>
    internal static void WorkFlowThread(object obj)
    {
        if (obj == null)
        {
            return;
        }

        MELNOVO.CDMS.Server.WorkStateBranch branch = ((MELNOVO.CDMS.Common.WorkFlowThreadParam)obj).WorkStateBranch;
        // Cleanup runs only when moving to the next state and selecting users returns false; a
        // null branch does nothing.
        if (branch != null && !MELNOVO.CDMS.Common.WorkFlowEvent.GotoNextStateAndSelectUser(branch))
        {
            // The doc list is captured before the workflow is deleted so those documents can still
            // be refreshed afterwards.
            System.Collections.Generic.List<MELNOVO.CDMS.Server.Doc> docList = branch.workState.WorkFlow.DocList;
            branch.workState.WorkFlow.Delete();
            branch.workState.WorkFlow.Delete();
            // ProgramRun is cleared before the documents refresh.
            branch.dBSource.ProgramRun = false;
            foreach (MELNOVO.CDMS.Server.Doc doc in docList)
            {
                doc.Refresh();
            }
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool SelProfessionOnWorkFlowStart(MELNOVO.CDMS.Server.WorkFlow workFlow)
    {
        try
        {
            // A missing workflow, definition or empty state definition list counts as failure, not
            // as nothing to do.
            if (workFlow == null || workFlow.DefWorkFlow == null || workFlow.DefWorkFlow.DefWorkStateList == null || workFlow.DefWorkFlow.DefWorkStateList.Count <= 0)
            {
                return false;
            }

            foreach (MELNOVO.CDMS.Server.DefWorkState defWorkState in workFlow.DefWorkFlow.DefWorkStateList)
            {
                if (defWorkState.StartSelectUser)
                {
                    bool found = false;
                    MELNOVO.CDMS.Server.WorkState workState = null;
                    if (workFlow.WorkStateList != null && workFlow.WorkStateList.Count > 0)
                    {
                        foreach (MELNOVO.CDMS.Server.WorkState existingState in workFlow.WorkStateList)
                        {
                            // An existing work state is reused when its definition has the same
                            // O_No; otherwise a new one is created from the definition.
                            if (existingState.DefWorkState != null && existingState.DefWorkState.O_No == defWorkState.O_No)
                            {
                                found = true;
                                workState = existingState;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        workState = workFlow.NewWorkState(defWorkState);
                    }

                    // A state that cannot be created or has no definition is skipped, not treated
                    // as failure.
                    if (workState == null || workState.DefWorkState == null)
                    {
                        continue;
                    }

                    // Interactive selection comes first; if it yields null, the state's CheckGroup
                    // is the fallback, and with neither the whole call fails.
                    MELNOVO.CDMS.Server.Group group = MELNOVO.CDMS.Common.SelUserForNextState.SelectUser(workFlow, workState);
                    if (group == null)
                    {
                        group = workState.CheckGroup;
                    }

                    if (group != null)
                    {
                        if (!workState.SaveSelectUser(group))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.Message);
        }

        return false;
    }

    internal static unsafe ATL.CTime* CTime_Construct(ATL.CTime* time, long value)
    {
        *(long*)time = value;
        return time;
    }

    internal static unsafe ATL.CTime* CTime_ConstructCurrent(ATL.CTime* time)
    {
        // _time64(null) gives the current time, which is stored through the value overload.
        CTime_Construct(time, _time64(null));
        return time;
    }

    internal static unsafe int Menu_ModifyMenu(CMenu* menu, uint nPosition, uint nFlags, uint nIDNewItem, char* lpszNewItem)
    {
        // The menu handle is read as an int from offset 4 of the CMenu object.
        int result = ModifyMenuW((HMENU__*)*(int*)((nint)menu + 4), nPosition, nFlags, nIDNewItem, lpszNewItem);
        return result;
    }

    internal static string CreateDocNewVersionString(MELNOVO.CDMS.Server.Doc doc)
    {
        string version = doc.GetNewVersion();
        return version;
    }

    internal static int IsNameUsedBySubProject(MELNOVO.CDMS.Server.Project project, string subName)
    {
        try
        {
            if (project == null || string.IsNullOrEmpty(subName))
            {
                return 0;
            }

            int used = 0;
            // A development-type project with project number 0 is checked against the db source's
            // root local projects, not its own children.
            if (project.O_projectno == 0 && project.O_type == MELNOVO.CDMS.Server.enProjectType.enDevelop)
            {
                if (project.dBSource != null && project.dBSource.RootLocalProjectList != null && project.dBSource.RootLocalProjectList.Count > 0)
                {
                    foreach (MELNOVO.CDMS.Server.Project rootProject in project.dBSource.RootLocalProjectList)
                    {
                        if (rootProject.O_projectname.ToUpper() == subName.ToUpper())
                        {
                            used = 1;
                            break;
                        }
                    }
                }
            }
            else
            {
                // The child list must be non-null and ChildProjectCount positive; otherwise no
                // name is in use.
                if (project.ChildProjectList == null || project.ChildProjectCount <= 0)
                {
                    return 0;
                }

                foreach (MELNOVO.CDMS.Server.Project childProject in project.ChildProjectList)
                {
                    if (childProject.O_projectname.ToUpper() == subName.ToUpper())
                    {
                        used = 1;
                        break;
                    }
                }
            }

            return used;
        }
        catch (System.Exception)
        {
        }

        return 0;
    }

    internal static int TreeView_IsVirtualKeyWord(string keyWord)
    {
        int result;
        // Null or empty yields 0. Otherwise the upper-cased keyword must equal one of 19 global
        // tree keyword strings exactly, so a constant containing lower-case letters could never
        // match.
        if (string.IsNullOrEmpty(keyWord))
        {
            result = 0;
        }
        else if (keyWord.ToUpper() == Global.tv_srDesktop || keyWord.ToUpper() == Global.tv_srDocument || keyWord.ToUpper() == Global.tv_srGlobalQuery || keyWord.ToUpper() == Global.tv_srLogic || keyWord.ToUpper() == Global.tv_srMsg || keyWord.ToUpper() == Global.tv_srMsg_read || keyWord.ToUpper() == Global.tv_srMsg_draft || keyWord.ToUpper() == Global.tv_srMsg_sent || keyWord.ToUpper() == Global.tv_srMsg_unread || keyWord.ToUpper() == Global.tv_srPrivateQuery || keyWord.ToUpper() == Global.tv_srQuery || keyWord.ToUpper() == Global.tv_srTask || keyWord.ToUpper() == Global.tv_srTask_draft || keyWord.ToUpper() == Global.tv_srTask_finish || keyWord.ToUpper() == Global.tv_srTask_manage || keyWord.ToUpper() == Global.tv_srTask_person || keyWord.ToUpper() == Global.tv_srTask_reffer || keyWord.ToUpper() == Global.tv_srTask_run || keyWord.ToUpper() == Global.tv_srTask_stop)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Looks up the tree item handle in the global hash table, keyed by the handle's pointer value.
    /// It returns the stored object only when it is a DBSource, and null for a null handle, missing
    /// table, absent key or other type.
    /// </summary>
    internal static unsafe MELNOVO.CDMS.Server.DBSource GetDBSourceOfItem(_TREEITEM* hDBItem)
    {
        if (hDBItem == null || Global.treeHashTable == null)
        {
            return null;
        }

        nint itemKey = (nint)hDBItem;
        if (!Global.treeHashTable.Contains((object)itemKey))
        {
            return null;
        }

        object item = Global.treeHashTable[(object)itemKey];
        System.Type itemType = item.GetType();
        // The stored object's full type name, lower-cased, must equal Global.typeDBSourceStr
        // before the cast is made.
        if (itemType.FullName.ToLower() != Global.typeDBSourceStr)
        {
            return null;
        }

        return (MELNOVO.CDMS.Server.DBSource)item;
    }

    internal static unsafe int CDMS_IsNumInArray(int num, int* pArray, int iCount)
    {
        // A null array or a non-positive count gives 0 without reading memory.
        if (pArray == null || iCount <= 0)
        {
            return 0;
        }

        for (int index = 0; index < iCount; index++)
        {
            // Zero never counts as found, even when the array contains 0; so for {0, 3} and num 0
            // the result is 0.
            if (num == pArray[index] && num != 0)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Counts weekdays from dt1's date up to but not including dt2's date; times of day are
    /// dropped. Friday to Monday gives days = 3, and only Friday is counted, so the result is 1. If
    /// dt2 is not after dt1 the loop never runs and the result is 0.
    /// </summary>
    internal static int DifferDate(System.DateTime dt1, System.DateTime dt2)
    {
        int workDays = 0;
        System.DateTime startDate = dt1.Date;
        System.TimeSpan span = dt2.Date - startDate;
        int days = span.Days;
        for (int index = 0; index < days; index++)
        {
            System.DateTime day = dt1.Date.AddDays((double)index);
            if (day.DayOfWeek != System.DayOfWeek.Sunday && day.DayOfWeek != System.DayOfWeek.Saturday)
            {
                workDays = workDays + 1;
            }
        }

        return workDays;
    }

    internal static string CDMS_CreateDragXMLData(System.Collections.Generic.List<object> objList, MELNOVO.CDMS.Server.DBSource dbs)
    {
        // The XML text comes from the DragData built over the object list and db source; the
        // object is not kept afterwards.
        MELNOVO.CDMS.Common.DragData dragData = new MELNOVO.CDMS.Common.DragData(objList, dbs);
        string xmlData = dragData.XmlData;
        return xmlData;
    }

    internal static unsafe void* SFINLISTParam_Destroy(SFINLISTParam* param, uint flags)
    {
        // oqa runs in every case; the memory itself is freed only when bit 1 of flags is set, and
        // the pointer is returned either way.
        oqa(param);
        if ((flags & 1u) != 0u)
        {
            delete((void*)param);
        }

        return (void*)param;
    }

    internal static unsafe int CopyFile(char* lpExistingFileName, char* lpNewFileName, int bFailIfExists)
    {
        // A nonzero bFailIfExists makes CopyFileW fail when the destination already exists; the
        // return is the Win32 BOOL.
        int result = CopyFileW(lpExistingFileName, lpNewFileName, bFailIfExists);
        return result;
    }

    internal static unsafe void Window_SetHandle(ATL.CWindow* window, HWND__* hWndNew)
    {
        *(int*)window = (int)hWndNew;
    }

    internal static unsafe ATL.CWindow* Window_Construct(ATL.CWindow* window, HWND__* hWnd)
    {
        *(int*)window = (int)hWnd;
        return window;
    }

    internal static unsafe ATL.bm* StringList_GetHead(CStringList* list)
    {
        // Reads the head node address from offset 4 of the list and returns the address 8 bytes
        // into that node. This is a pointer into the node, not a copy, so it is valid only while
        // the node exists.
        ATL.bm* head = (ATL.bm*)(*(int*)((nint)list + 4) + 8);
        return head;
    }

    internal static unsafe CRuntimeClass* TaskPage_GetBaseClass()
    {
        // TaskPage, TaskPropertyPage and TaskReportPage all return pdb, so the three pages share
        // one base class descriptor.
        CRuntimeClass* runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void TaskPage_DoDataExchange(CTaskPage* page, CDataExchange* pDX)
    {
        // Base exchange runs first, then control id 1247 is bound to the control member at offset
        // 172.
        kpj((CWnd*)page, pDX);
        DDX_Control(pDX, 1247, (CWnd*)((nint)page + 172));
    }

    internal static unsafe AFX_MSGMAP* TaskPage_GetMessageMap(CTaskPage* page)
    {
        AFX_MSGMAP* messageMap = oqo();
        return messageMap;
    }

    internal static unsafe CRuntimeClass* TaskPropertyPage_GetBaseClass()
    {
        CRuntimeClass* runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void TaskPropertyPage_DoDataExchange(CTaskPropertyPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Text(pDX, 1026, (ATL.bm*)((nint)page + 140));
        DDV_MaxChars(pDX, (ATL.bm*)((nint)page + 140), 256);
        DDX_Control(pDX, 1028, (CWnd*)((nint)page + 144));
        DDX_Control(pDX, 1248, (CWnd*)((nint)page + 228));
        DDX_Text(pDX, 1041, (ATL.bm*)((nint)page + 312));
        DDV_MaxChars(pDX, (ATL.bm*)((nint)page + 312), 3000);
        DDX_Text(pDX, 1042, (ATL.bm*)((nint)page + 316));
        DDX_Text(pDX, 1043, (ATL.bm*)((nint)page + 324));
        DDX_Text(pDX, 1044, (ATL.bm*)((nint)page + 332));
        DDX_Text(pDX, 1249, (ATL.bm*)((nint)page + 336));
        DDX_Control(pDX, 1250, (CWnd*)((nint)page + 340));
        DDX_Control(pDX, 1251, (CWnd*)((nint)page + 424));
        DDX_Control(pDX, 1252, (CWnd*)((nint)page + 508));
        DDX_Text(pDX, 1253, (int*)((nint)page + 592));
        // The int field at offset 592 is read from control 1253 and then checked against the range
        // 0 to 3650.
        DDV_MinMaxInt(pDX, *(int*)((nint)page + 592), 0, 3650);
        DDX_Control(pDX, 1037, (CWnd*)((nint)page + 596));
        DDX_Text(pDX, 1254, (ATL.bm*)((nint)page + 680));
        DDX_Text(pDX, 1255, (ATL.bm*)((nint)page + 684));
        DDV_MaxChars(pDX, (ATL.bm*)((nint)page + 684), 3000);
        DDX_Control(pDX, 1023, (CWnd*)((nint)page + 688));
    }

    internal static unsafe AFX_MSGMAP* TaskPropertyPage_GetMessageMap(CTaskPropertyPage* page)
    {
        AFX_MSGMAP* messageMap = ora();
        return messageMap;
    }

    /// <summary>
    /// If the parent window passes the poi runtime-class test against osl, the whole sheet is
    /// saved. Otherwise only this page is saved through ore.
    /// </summary>
    internal static unsafe int TaskPropertyPage_OnApply(CTaskPropertyPage* page)
    {
        bool saved;
        CWnd* parent = lke((CWnd*)page);
        int result;
        if (parent != null && poi((CObject*)parent, osl()) != 0)
        {
            CTaskPropertySheet* sheet = (CTaskPropertySheet*)parent;
            saved = TaskPropertySheet_SaveAll(sheet);
        }
        else
        {
            saved = ore(page);
        }

        // A failed save returns 0 without calling pbf; only a successful save reaches pbf, whose
        // result is returned.
        if (!saved)
        {
            result = 0;
        }
        else
        {
            result = pbf((CPropertyPage*)page);
        }

        return result;
    }

    /// <summary>
    /// Every change handler below follows the same rule: while the byte at offset 773 is zero the
    /// notification is dropped; otherwise the page is marked modified.
    /// </summary>
    internal static unsafe void TaskPropertyPage_OnFieldChange1(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange2(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange3(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange4(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange5(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange6(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange7(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange8(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange9(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange10(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnRefreshChange(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        // Calls pbs with 1 and then with 0 before marking the page modified.
        pbs((CWnd*)page, 1);
        pbs((CWnd*)page, 0);
        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnListItemChanged1(CTaskPropertyPage* page, tagNMHDR* pNMHDR, int* pResult)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        // pResult is set to 0 only after the gate passes; when the byte at 773 is zero, pResult is
        // left untouched.
        TaskPropertyPage_SetModified(page);
        *pResult = 0;
    }

    internal static unsafe void TaskPropertyPage_OnListItemChanged2(CTaskPropertyPage* page, tagNMHDR* pNMHDR, int* pResult)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
        *pResult = 0;
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange11(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    internal static unsafe void TaskPropertyPage_OnFieldChange12(CTaskPropertyPage* page)
    {
        if (*(byte*)((nint)page + 773) == 0)
        {
            return;
        }

        TaskPropertyPage_SetModified(page);
    }

    /// <summary>
    /// Sets the byte at offset 772 to 1 and then calls psd with 1; every gated change handler ends
    /// here.
    /// </summary>
    internal static unsafe void TaskPropertyPage_SetModified(CTaskPropertyPage* page)
    {
        *(sbyte*)((nint)page + 772) = 1;
        psd((CPropertyPage*)page, 1);
    }

    internal static unsafe void TaskPropertyPage_OnIgnoredEvent1(CTaskPropertyPage* page)
    {
    }

    internal static unsafe void TaskPropertyPage_OnIgnoredEvent2(CTaskPropertyPage* page)
    {
    }

    /// <summary>
    /// The two embedded controls at offsets 508 and 424 follow bEnabled directly. The four edits
    /// get the inverse value through lpe: 0 when enabled, 1 when disabled. Controls reached by id
    /// through pcj also follow bEnabled. It always returns 1.
    /// </summary>
    internal static unsafe int TaskPropertyPage_EnableControls(CTaskPropertyPage* page, int bEnabled)
    {
        pck((CWnd*)((nint)page + 508), bEnabled);
        pck((CWnd*)((nint)page + 424), bEnabled);
        if (bEnabled != 0)
        {
            lpe((CEdit*)pcj((CWnd*)page, 1026), 0);
            lpe((CEdit*)pcj((CWnd*)page, 1253), 0);
            lpe((CEdit*)pcj((CWnd*)page, 1041), 0);
            lpe((CEdit*)pcj((CWnd*)page, 1255), 0);
            pck(pcj((CWnd*)page, 1028), 1);
            pck(pcj((CWnd*)page, 1023), 1);
            pck(pcj((CWnd*)page, 1248), 1);
            pck(pcj((CWnd*)page, 1250), 1);
            pck(pcj((CWnd*)page, 1029), 1);
            pck(pcj((CWnd*)page, 1030), 1);
            pck(pcj((CWnd*)page, 1031), 1);
            pck(pcj((CWnd*)page, 1032), 1);
            pck(pcj((CWnd*)page, 1033), 1);
        }
        else
        {
            lpe((CEdit*)pcj((CWnd*)page, 1026), 1);
            lpe((CEdit*)pcj((CWnd*)page, 1253), 1);
            lpe((CEdit*)pcj((CWnd*)page, 1041), 1);
            lpe((CEdit*)pcj((CWnd*)page, 1255), 1);
            pck(pcj((CWnd*)page, 1028), 0);
            pck(pcj((CWnd*)page, 1023), 0);
            pck(pcj((CWnd*)page, 1248), 0);
            pck(pcj((CWnd*)page, 1250), 0);
            pck(pcj((CWnd*)page, 1029), 0);
            pck(pcj((CWnd*)page, 1030), 0);
            pck(pcj((CWnd*)page, 1031), 0);
            pck(pcj((CWnd*)page, 1032), 0);
            pck(pcj((CWnd*)page, 1033), 0);
        }

        return 1;
    }

    internal static unsafe ATL.CTime* CTime_Construct(ATL.CTime* time)
    {
        *(long*)time = 0L;
        return time;
    }

    internal static unsafe int ComboBox_InsertString(CComboBox* comboBox, int nIndex, char* lpszString)
    {
        // As in TabCtrl_SetItem, the handle comes from offset 32 and the index is cast to uint, so
        // -1 is sent as 0xFFFFFFFF.
        int result = SendMessage((HWND__*)*(int*)((nint)comboBox + 32), 330u, (uint)nIndex, lpszString);
        return result;
    }

    internal static unsafe CRuntimeClass* TaskPropertySheet_GetBaseClass()
    {
        CRuntimeClass* runtimeClass = pgh();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* TaskPropertySheet_GetMessageMap(CTaskPropertySheet* sheet)
    {
        AFX_MSGMAP* messageMap = osr();
        return messageMap;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskPropertySheet_SaveAll(CTaskPropertySheet* sheet)
    {
        bool saved = ore((CTaskPropertyPage*)((nint)sheet + 176));
        TaskReportPage_Save((CTaskReportPage*)((nint)sheet + 952));
        return saved;
    }

    internal static unsafe int TaskPropertySheet_OnInitDialog(CTaskPropertySheet* sheet)
    {
        int result = pfx((CPropertySheet*)sheet);
        // The int at offset 172 selects which embedded page goes to psf. 0 selects the page at 952
        // and 1 selects the page at 176; any other value selects neither.
        if (*(int*)((nint)sheet + 172) == 0)
        {
            psf((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 952));
        }
        else if (*(int*)((nint)sheet + 172) == 1)
        {
            psf((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 176));
        }

        return result;
    }

    internal static unsafe CRuntimeClass* TaskReportPage_GetBaseClass()
    {
        CRuntimeClass* runtimeClass = pdb();
        return runtimeClass;
    }

    internal static unsafe void TaskReportPage_DoDataExchange(CTaskReportPage* page, CDataExchange* pDX)
    {
        kpj((CWnd*)page, pDX);
        DDX_Text(pDX, 1026, (ATL.bm*)((nint)page + 136));
        DDX_Text(pDX, 1027, (ATL.bm*)((nint)page + 140));
        DDX_Text(pDX, 1249, (ATL.bm*)((nint)page + 144));
        DDX_Text(pDX, 1043, (ATL.bm*)((nint)page + 148));
        DDX_Text(pDX, 1044, (ATL.bm*)((nint)page + 152));
        DDX_Text(pDX, 1253, (int*)((nint)page + 156));
        DDX_Text(pDX, 1254, (int*)((nint)page + 160));
        DDX_Text(pDX, 1042, (ATL.bm*)((nint)page + 164));
        DDX_Text(pDX, 1255, (ATL.bm*)((nint)page + 168));
        DDX_Text(pDX, 1040, (ATL.bm*)((nint)page + 172));
        DDX_Text(pDX, 1256, (ATL.bm*)((nint)page + 176));
        DDX_Control(pDX, 1037, (CWnd*)((nint)page + 180));
    }

    internal static unsafe AFX_MSGMAP* TaskReportPage_GetMessageMap(CTaskReportPage* page)
    {
        AFX_MSGMAP* messageMap = otd();
        return messageMap;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TaskReportPage_Save(CTaskReportPage* page)
    {
        // Returns false without touching the page; TaskPropertySheet_SaveAll calls it and ignores
        // the result.
        return false;
    }
}

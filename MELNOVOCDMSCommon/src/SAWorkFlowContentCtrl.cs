/*
 * Shows a document workflow step and lets the current user record a review opinion and move the
 * flow along one of the current state's branches. ShowWorkFlow is the entry point: it stores the
 * workflow, fills the default-opinion dropdown and the problem-type combo, sets the control title,
 * and builds one button per branch. Typing in the opinion box creates a WorkAudit on the first
 * non-empty text, keeps it in txtAudit.Tag, and saves later edits or type changes to that same
 * object. A branch button saves the opinion, may ask for next-state users, advances the flow,
 * marks the host's message read, and then reloads the workflow so every part of the display is
 * rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;


namespace MELNOVO.CDMS.Common
{
    public partial class SAWorkFlowContentCtrl : UserControl
    {
        /// <summary>
        /// Read by the designer-side Dispose override. Nothing here assigns it, so it stays null
        /// and Dispose skips it.
        /// </summary>
        IContainer components=null;

        #region 控件行为方法、属性
        /// <summary>
        /// Set only by ShowWorkFlow. Every handler checks it for null because events can fire
        /// before a workflow has been shown.
        /// </summary>
        WorkFlow workFlow = null;
        /// <summary>
        /// The control's Text as it was before the first ShowWorkFlow call. Later calls build the
        /// status suffix onto this value, so suffixes never pile up.
        /// </summary>
        string baseText = null;
        /// <summary>
        /// Buttons created by SetWorkFlowCheckButton. Membership in this list is how
        /// OnBranchButtonClick accepts a sender, and the list is how the old buttons are found and
        /// disposed on the next rebuild.
        /// </summary>
        List<Button> branchButtons = new List<Button>();
        /// <summary>
        /// Message supplied by the host. After a successful branch transition its entry for the
        /// logged-in user is stamped as read; while it is null that step is skipped.
        /// </summary>
        MELNOVO.CDMS.Server.Message curMsg = null;
        public MELNOVO.CDMS.Server.Message CurMsg
        {
            get { return curMsg; }
            set { curMsg = value; }
        }
        public SAWorkFlowContentCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Safe to call again on the same control: it clears the dropdown items, the combo items
        /// and the branch buttons before refilling them. The workflow's CuWorkState is used outside
        /// the try block, so it must not be null.
        /// </summary>
        public void ShowWorkFlow(WorkFlow wf)
        {
            if (wf == null) return;
            // Cleared before the workflow is stored, so every later call made through this
            // workflow's data source runs with ThisThread unset.
            wf.dBSource.ThisThread = null;
            workFlow = wf;
            //构建“添加默认意见”
            try
            {
                // The default-opinion toolstrip is offered only to a user in AUDIT status whose
                // current state definition has a non-empty DefualtAuditList. Any exception while
                // building it is swallowed, and the rest of the display still runs.
                if (workFlow.UserStatus == enWKUserStatus.AUDIT && workFlow.CuWorkState != null &&
                    workFlow.CuWorkState.DefWorkState != null &&
                    (!string.IsNullOrEmpty(workFlow.CuWorkState.DefWorkState.DefualtAuditList)))
                {
                    tsAddDefaultAudit.Visible = false;
                    char[] chars = new char[] { ';' };
                    // RemoveEmptyEntries drops empty pieces: "A;;B;" gives two items, and ";;"
                    // gives none, which leaves the toolstrip hidden.
                    string[] listStr = workFlow.CuWorkState.DefWorkState.DefualtAuditList.Split(chars, StringSplitOptions.RemoveEmptyEntries);
                    if (listStr != null && listStr.Length > 0)
                    {
                        tsAddDefaultAudit.Visible = true;
                        ts_btAddAudit.DropDownItems.Clear();
                        foreach (string item in listStr)
                        {
                            ts_btAddAudit.DropDownItems.Add(item);
                        }
                    }
                }
                else
                {
                    tsAddDefaultAudit.Visible = false;
                }
            }
            catch (Exception)
            {
            }
            // Captured only once, on the first call.
            if (baseText == null) baseText = this.Text;
            string workState = workFlow.CuWorkState.ToString;
            // A state whose definition code is "END" in any letter case is shown as the flow
            // having ended, in place of the state's own text.
            if (workFlow.CuWorkState.DefWorkState != null && workFlow.CuWorkState.DefWorkState.O_Code.ToUpper()=="END")
            {
                workState = "流程结束";
            }
            // Statuses other than these three leave the title exactly as it was before this call.
            switch (workFlow.UserStatus)
            {
                case enWKUserStatus.AUDIT:
                    this.Text = baseText + "(当前状态 : " + workState + " 当前用户状态: 填写校审意见)";
                    break;

                case enWKUserStatus.MODIFYDESIGN:
                    this.Text = baseText + "(当前流程状态 : " + workState + " 当前用户状态: 设计修改)";
                    break;
                case enWKUserStatus.WATCH:
                    this.Text = baseText + "(当前流程状态 : " + workState + " 当前用户状态: 浏览)";
                    break;
            }
            //显示问题类型
            cbAuditType.DisplayMember = "O_Code";
            // The combo holds the DictData objects themselves, not their text. That is why the
            // handlers can cast SelectedItem straight back to DictData and read O_ID.
            cbAuditType.Items.Clear();
            if (workFlow.ProblomTypeList != null && workFlow.ProblomTypeList.Count > 0)
            {
                foreach (DictData d in workFlow.ProblomTypeList)
                {
                    cbAuditType.Items.Add(d);
                }
            }
            // Runs last, after workFlow has been replaced, so the buttons reflect the newly shown
            // state's branches.
            SetWorkFlowCheckButton();
        }

        /// <summary>
        /// The detail form is opened modeless, so Show returns at once. The button rebuild that
        /// follows therefore happens immediately, not after that form closes. Errors are swallowed
        /// without a message.
        /// </summary>
        private void btWorkFlowDetail_Click(object sender, EventArgs e)
        {
            try
            {
                if (workFlow != null)
                {
                    WorkFlowCtrlForm wcf = new WorkFlowCtrlForm(workFlow);
                    wcf.Show();
                    wcf.BringToFront();
                    SetWorkFlowCheckButton();
                }
            }
            catch (Exception )
            {  
            }
 
        }
        #region S_W_O 1.批准
        private void btPass_Click(object sender, EventArgs e)
        {
            try
            {
               
            }
            catch (Exception )
            {  
            }
        }
        #endregion

        #region S_W_O 2.回退
        private void btBack_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        private void btQuit_Click(object sender, EventArgs e)
        {

        }
        private void OnSAWorkFlowCtrlFormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes this control's workflow from the static open-workflow table kept by
            // SAWorkFlowCtrlForm. The Contains check makes it a no-op when the workflow was never
            // registered.
            if (SAWorkFlowCtrlForm.openWorkFlowHash.Contains(workFlow)) SAWorkFlowCtrlForm.openWorkFlowHash.Remove(workFlow);
        }
        /// <summary>
        /// Rebuilds the branch buttons from scratch. The old ones are removed from Controls and
        /// disposed before any new ones are made, so repeated calls never leave stale or duplicate
        /// buttons behind.
        /// </summary>
        private void SetWorkFlowCheckButton()
        {
            #region  创建所有条件分支
            if (branchButtons.Count > 0)
            {
                foreach (Button btb in branchButtons)
                {
                    if (this.Controls.Contains(btb))
                    {
                        this.Controls.Remove(btb);
                    }
                    btb.Dispose();
                }
                branchButtons.Clear();
            }
            // The cleanup above has already run before this early return, so a state with no
            // branches ends up with no branch buttons at all.
            if (workFlow == null || workFlow.CuWorkState == null || workFlow.CuWorkState.workStateBranchList == null || workFlow.CuWorkState.workStateBranchList.Count <= 0) return;
            // Layout starts at the hidden Quit button's slot, at (9, 215), so the first branch
            // button takes its place on the left.
            Point ctrlPoint = new System.Drawing.Point(btQuit.Location.X, btQuit.Location.Y);
            Size ctrlSize = new System.Drawing.Size(68, 30);
            foreach (WorkStateBranch branch in workFlow.CuWorkState.workStateBranchList)
            {
                Button btSelectBranch = new Button();
                btSelectBranch.Tag = branch;
                btSelectBranch.Location = ctrlPoint;
                btSelectBranch.Size = ctrlSize;
                // Each button is 68 px wide and followed by a 1 px gap: the first sits at x = 9,
                // the second at 78, the third at 147. Point is a struct, so changing ctrlPoint
                // after assigning Location does not move buttons already placed.
                ctrlPoint.X = ctrlPoint.X + 68 + 1;
                // The caption comes from the branch definition's description. The Tag set above
                // carries the branch object to the click handler.
                btSelectBranch.Text = branch.defStateBrach.O_Description;
                btSelectBranch.Click += new EventHandler(OnBranchButtonClick);
                this.Controls.Add(btSelectBranch);
                branchButtons.Add(btSelectBranch);
            }
            #endregion
        }
        /// <summary>
        /// Clicks are acted on only when the sender is one of the current branch buttons and its
        /// Tag is a WorkStateBranch. A branch with no NextWorkState gets an error message and does
        /// nothing else. Exceptions escaping the steps below are shown in a message box.
        /// </summary>
        public void OnBranchButtonClick(object sender, EventArgs e)
        {
            try
            {
                WorkAudit audit = null;
                if (sender is Button && workFlow != null && workFlow.CuWorkState != null && workFlow.CuWorkState.DefWorkState != null)
                {
                    Button btn = (Button)sender;
                    if (branchButtons.Contains(btn) && btn.Tag != null && btn.Tag is WorkStateBranch)
                    {
                        WorkStateBranch branch = (WorkStateBranch)btn.Tag;
                        if (branch != null && branch.NextWorkState != null)
                        {
                            //意见校验
                            if (txtAudit.Tag != null && txtAudit.Tag is WorkAudit)
                            {
                                #region S_W_O 新建意见分支
                                // Flushes the opinion box into the existing audit before the
                                // transition, in case the latest typing or type choice has not
                                // been saved yet. The audit and the current work user are saved
                                // even when neither value changed.
                                WorkAudit curPassAudit = (WorkAudit)txtAudit.Tag;
                                DictData problemType = (DictData)cbAuditType.SelectedItem;
                                if (curPassAudit.O_Problom != txtAudit.Text)
                                {
                                    curPassAudit.O_Problom = txtAudit.Text;
                                }
                                if (problemType != null && problemType.O_ID != curPassAudit.O_ProblomType)
                                {
                                    curPassAudit.O_ProblomType = problemType.O_ID;
                                }
                                curPassAudit.Modify();
                                workFlow.CuWorkState.CuWorkUser.Modify();
                                #endregion
                            }
                            else//意见为空时 【取消】按钮生效
                            {
                                // Without an existing audit, one is created only when the box
                                // holds text. With an empty box the flow advances with no opinion
                                // recorded. A missing problem type is passed as 0.
                                if (!string.IsNullOrEmpty(txtAudit.Text))
                                {
                                    DictData problemType = (DictData)cbAuditType.SelectedItem;
                                    audit = workFlow.NewAudit(txtAudit.Text, problemType == null ? 0 : problemType.O_ID);
                                    if (audit != null)
                                    {
                                        // Kept in the Tag so that later edits and later clicks
                                        // update this same audit and never create a second one.
                                        txtAudit.Tag = audit;
                                        if (!workFlow.AllWorkAuditList.Contains(audit))
                                        {
                                            workFlow.AllWorkAuditList.Add(audit);
                                        }
                                    }
                                }
                            }
                            #region S_W_O 是否需要选人
                            // A user-selection step runs only when the current state's definition
                            // description contains "(ES)", in any letter case. It is skipped for a
                            // user who has already passed this state once.
                            if (workFlow.CuWorkState.DefWorkState.O_Description.ToUpper().Contains("(ES)") == true)
                            {
                                if (WorkFlowEvent.IsUserOncePassWorkState(workFlow.CuWorkState, workFlow.dBSource.LoginUser) == true)
                                {
                                }
                                else
                                {
                                    Group selUserGroup = SelUserForNextState.SelectUser(workFlow, branch.NextWorkState);
                                    if (selUserGroup != null)
                                    {
                                        // The chosen group is attached to the branch before
                                        // GotoNextStateAndSelectUser runs, so the transition can
                                        // use it. If the user picks no one, the branch keeps
                                        // whatever group it already had.
                                        branch.NextStateAddGroup(selUserGroup);
                                    }
                                }
                            }
                            #endregion
                            WorkFlowEvent.GotoNextStateAndSelectUser(branch);
                            #region S_W_O 消息已读处理
                            // Stamps the read date only on the first recipient entry whose UserID
                            // matches the logged-in user's number, then saves it. Other recipients
                            // are left unchanged.
                            if (curMsg != null && curMsg.UserList != null && curMsg.dBSource != null && curMsg.dBSource.LoginUser != null)
                            {
                                foreach (MsgUser mu in curMsg.UserList)
                                {
                                    if (mu.UserID == curMsg.dBSource.LoginUser.O_userno)
                                    {
                                        mu.ReadDate = DateTime.Now;
                                        mu.Modify();
                                        break;
                                    }
                                }
                            }
                            #endregion
                            #region S_W_O  刷新流程状态
                            try
                            {
                                // Reloads the workflow by ID through a fresh data source, so the
                                // display shows the state after the transition. ShowWorkFlow
                                // disposes the button that was just clicked while rebuilding the
                                // buttons. txtAudit.Tag is not reset, so the box keeps pointing at
                                // the audit already saved. A failed reload is ignored, and the old
                                // display stays.
                                DBSource db = workFlow.dBSource.NewDBSource();
                                WorkFlow wfn = db.GetWorkFlowByID(workFlow.ID);
                                if (wfn != null)
                                {
                                    ShowWorkFlow(wfn);
                                }
                            }
                            catch (Exception )
                            {

                            }
                            #endregion
                        }
                        else
                        {
                            // Reached when the clicked branch has no NextWorkState.
                            MessageBox.Show(string.Format("跳转失败,不存在下一状态!"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region 获取意见类型
        /// <summary>
        /// Finds the entry in the workflow's problem-type list whose O_ID equals the audit's
        /// O_ProblomType. It returns null when there is no workflow, the list is empty, there is no
        /// audit or type, or no entry matches. Errors are reported in a message box and also give
        /// null.
        /// </summary>
        private DictData GetProblemType(WorkAudit audit)
        {
            try
            {
                if (workFlow == null || workFlow.ProblomTypeList == null || workFlow.ProblomTypeList.Count <= 0) return null;
                if (audit == null || audit.O_ProblomType == null) return null;
                foreach (DictData dd in workFlow.ProblomTypeList)
                {
                    if (dd.O_ID == audit.O_ProblomType) return dd;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            return null;
        }
        #endregion
        /// <summary>
        /// Runs on every change to the opinion box, including text set by a default-opinion click.
        /// The first change that leaves non-empty text creates the audit. Each later change writes
        /// the new text and saves both the audit and the current work user, so every keystroke is
        /// persisted.
        /// </summary>
        private void OnAuditChanged(object sender, EventArgs e)
        {
            try
            {
                //意见校验
                if (txtAudit.Tag != null && txtAudit.Tag is WorkAudit)
                {
                    #region S_W_O 新建意见分支
                    WorkAudit curPassAudit = (WorkAudit)txtAudit.Tag;
                    DictData problemType = (DictData)cbAuditType.SelectedItem;
                    // Clearing the box after an audit exists does not delete the audit. It saves
                    // the audit with empty text.
                    if (curPassAudit.O_Problom != txtAudit.Text)
                    {
                        curPassAudit.O_Problom = txtAudit.Text;
                    }
                    if (problemType != null && problemType.O_ID != curPassAudit.O_ProblomType)
                    {
                        curPassAudit.O_ProblomType = problemType.O_ID;
                    }
                    curPassAudit.Modify();
                    workFlow.CuWorkState.CuWorkUser.Modify();
                    #endregion
                }
                else//意见为空时 【取消】按钮生效
                {
                    if (!string.IsNullOrEmpty(txtAudit.Text))
                    {
                       DictData problemType= (DictData)cbAuditType.SelectedItem;
                        // The problem type is read at creation time, so a type chosen before the
                        // first keystroke is stored with the new audit.
                        WorkAudit audit = workFlow.NewAudit(txtAudit.Text,problemType==null?0:problemType.O_ID);
                        if (audit != null)
                        {
                            txtAudit.Tag = audit;
                            if (!workFlow.AllWorkAuditList.Contains(audit))
                            {
                                workFlow.AllWorkAuditList.Add(audit);
                            }
                            cbAuditType.SelectedItem=problemType;
                        }
                    }
                }
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Acts only once an audit exists. A type picked before any text is typed is applied later,
        /// when OnAuditChanged creates the audit.
        /// </summary>
        private void OnAuditTypeChanged(object sender, EventArgs e)
        {
            try
            {
                //意见校验
                if (txtAudit.Tag != null && txtAudit.Tag is WorkAudit)
                {
                    #region S_W_O 新建意见分支
                    WorkAudit curPassAudit = (WorkAudit)txtAudit.Tag;
                    DictData problemType = (DictData)cbAuditType.SelectedItem;
                    if (problemType != null && problemType.O_ID != curPassAudit.O_ProblomType)
                    {
                        curPassAudit.O_ProblomType = problemType.O_ID;
                    }
                    curPassAudit.Modify();
                    workFlow.CuWorkState.CuWorkUser.Modify();
                    #endregion

                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds a group of user groups for the given next state from the state's O_Role, which
        /// has the form "rule:keyword". It is split at the last colon, so "A:B:C" gives rule "A:B"
        /// and keyword "C". A role with no colon, a missing or "END" state, or a workflow with no
        /// documents yields null. Any exception also gives null.
        /// </summary>
        private Group ChooseUsersForWorkState(DefWorkState defWorkState)
        {
            if (workFlow == null || workFlow.DocList == null || workFlow.DocList.Count <= 0) return null;
            if (defWorkState == null || defWorkState.O_Code.ToUpper() == "END") return null;
            try
            {
                Group retGroup = workFlow.dBSource.NewGroup();
                if (!string.IsNullOrEmpty(defWorkState.O_Role) && defWorkState.O_Role.Contains(":"))
                {
                    // Both parts come from the same LastIndexOf result: rule is everything before
                    // the last colon, group is everything after it.
                    string rule = defWorkState.O_Role.Remove(defWorkState.O_Role.LastIndexOf(":"));
                    string group = defWorkState.O_Role.Substring(defWorkState.O_Role.LastIndexOf(":") + 1);
                    if (rule.ToUpper() != "SELECT")
                    {
                        //寻找满足条件的父工程
                        Project parentProject = null;
                        // Walks up from the first document's project to the nearest ancestor whose
                        // template keyword equals the rule, ignoring letter case. The walk stops
                        // at a null project or one whose ToString is empty.
                        Project pt = workFlow.DocList[0].Project;//父工程
                        while (pt != null && !string.IsNullOrEmpty(pt.ToString))
                        {
                            if (pt.TempDefn != null && pt.TempDefn.KeyWord.ToUpper() == rule.ToUpper())
                            {
                                parentProject = pt;
                                break;
                            }
                            pt = pt.ParentProject;
                        }
                        //寻找与父工程处于同一层的工程
                        List<Project> selProjList = null;
                        List<Project> retProjList = new List<Project>();
                        if (parentProject != null && parentProject.ParentProject != null && !string.IsNullOrEmpty(parentProject.ParentProject.ToString) && parentProject.ParentProject.ChildProjectList != null && parentProject.ParentProject.ChildProjectList.Count > 0)
                        {
                            foreach (Project p in parentProject.ParentProject.ChildProjectList)
                            {
                                // Candidates are the matched project's siblings with the same
                                // template keyword. The matched project itself is left out.
                                if (p == parentProject || p.TempDefn == null || p.TempDefn.KeyWord.ToUpper() != rule.ToUpper()) continue;
                                if (selProjList == null) selProjList = new List<Project>();
                                selProjList.Add(p);
                            }
                        }
                        if (selProjList!=null && selProjList.Count>0 )
                        {
                            List<string> seToString = new List<string>();
                            Hashtable ht = new Hashtable();
                            foreach (Project p in selProjList)
                            {
                                seToString.Add(p.ToString);
                                // Projects are keyed by their ToString so that the picked names
                                // can be mapped back to projects. Two candidates with the same
                                // text make Hashtable.Add throw, and the method then returns null
                                // through the outer catch.
                                ht.Add(p.ToString, p);
                            }
                            fmSelString fms = new fmSelString(seToString, null, true);
                            fms.ShowDialog();
                            if (fms.SelStrings != null && fms.SelStrings.Count > 0)
                            {
                                foreach (string s in fms.SelStrings)
                                {
                                    if (ht.Contains(s))
                                    {
                                        if (!retProjList.Contains((Project)ht[s])) retProjList.Add((Project)ht[s]);
                                    }
                                }
                            }
                        }
                        bool IsFromData = true;//工程自定义属性取数据是否成功
                        if (retProjList.Count > 0)
                        {
                            foreach (Project p in retProjList)
                            {
                                // Reads the keyword attribute on each picked project. A project
                                // whose attribute holds users adds one subgroup. A project without
                                // such users, or picking no project at all, clears IsFromData and
                                // triggers the manual user dialog below.
                                AttrData atBG = p.GetAttrDataByKeyWord(group);
                                if (atBG != null && atBG.group != null && atBG.group.UserList != null && atBG.group.UserList.Count > 0)
                                {
                                    Group pGroup = p.dBSource.NewGroup(atBG.group.UserList);
                                    if (pGroup.UserList != null && pGroup.UserList.Count > 0)
                                    {
                                        retGroup.GroupList.Add(pGroup);
                                    }
                                }
                                else IsFromData = false;
                            }
                        }
                        else
                        {
                            IsFromData = false;
                        }
                        //没有相关父工程或保存工程组结果为空
                        if (IsFromData == false)
                        {
                            List<Object> defUserList = new List<object>();
                            if (retGroup.GroupList != null && retGroup.GroupList.Count > 0)
                            {
                                foreach (Group g1 in retGroup.GroupList)
                                {
                                    if (g1.UserList != null && g1.UserList.Count > 0)
                                    {
                                        foreach (User u1 in g1.UserList)
                                        {
                                            defUserList.Add(u1);
                                        }
                                    }
                                }
                            }
                            // The fallback dialog is prefilled with users already collected from
                            // the projects. Each user picked there who is not already in one of
                            // the subgroups gets a subgroup of their own.
                            fmSelUserOrGroup fuog = new fmSelUserOrGroup(workFlow.dBSource, enCallerName.User,  true, false, defUserList, null);
                            fuog.Text = "选择 " + defWorkState.ToString + " 人员";
                            fuog.ShowDialog();
                            if (fuog.ListObject != null && fuog.ListObject.Count > 0)
                            {
                                foreach (object o in fuog.ListObject)
                                {
                                    if (o is User)
                                    {
                                        if (retGroup == null) retGroup = workFlow.dBSource.NewGroup();
                                        bool isInGroup = false;
                                        if (retGroup.GroupList != null && retGroup.GroupList.Count > 0)
                                        {
                                            foreach (Group g1 in retGroup.GroupList)
                                            {
                                                if (g1.UserList != null && g1.UserList.Contains((User)o)) isInGroup = true;
                                            }
                                        }
                                        if (!isInGroup)
                                        {
                                            Group g = workFlow.dBSource.NewGroup((User)o);
                                            retGroup.GroupList.Add(g);
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else if (rule.ToUpper() == "SELECT")
                    {
                        // For the SELECT rule the keyword names a group on the first document. A
                        // pick list is shown only when that group has more than one user. With
                        // zero or one user, or no group, the general user dialog opens instead.
                        Group g = workFlow.DocList[0].GetGroupByKeyWord(group);
                        if (g != null && g.UserList != null && g.UserList.Count > 1)
                        {
                            List<string> toSTringList = new List<string>();
                            foreach (User u in g.UserList)
                            {
                                toSTringList.Add(u.ToString);
                            }
                            fmSelString fms = new fmSelString(toSTringList, null, true);
                            fms.Text = "选择 " + defWorkState.ToString + " 人员";
                            // Cancelling or picking nothing returns null. Picked names are matched
                            // back to users ignoring letter case, and each match becomes a
                            // one-user subgroup.
                            if (fms.ShowDialog() == DialogResult.OK && fms.SelStrings != null && fms.SelStrings.Count > 0)
                            {
                                foreach (string se in fms.SelStrings)
                                {
                                    foreach (User u in g.UserList)
                                    {
                                        if (u.ToString.ToUpper() == se.ToUpper())
                                        {
                                            if (retGroup == null) retGroup = u.dBSource.NewGroup();
                                            Group pGroup = u.dBSource.NewGroup(u);
                                            retGroup.GroupList.Add(pGroup);
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                return null;
                            }

                        }
                        else
                        {
                            fmSelUserOrGroup fuog = new fmSelUserOrGroup(workFlow.dBSource, enCallerName.User,  true, false, null, null);
                            fuog.Text = "选择 " + defWorkState.ToString + " 人员";
                            fuog.ShowDialog();
                            if (fuog.ListObject != null && fuog.ListObject.Count > 0)
                            {
                                foreach (object o in fuog.ListObject)
                                {
                                    if (o is User)
                                    {
                                        if (retGroup == null) retGroup = workFlow.dBSource.NewGroup();
                                        Group pGroup = workFlow.dBSource.NewGroup((User)o);
                                        retGroup.GroupList.Add(pGroup);
                                    }

                                }
                            }
                            else
                            {
                                // Picking no one in the general dialog also returns null.
                                return null;
                            }
                        }

                    }
                }
                // && binds tighter than ||, so null is returned when retGroup is null, or when it
                // has neither subgroups nor users of its own.
                if (retGroup == null || (retGroup.GroupList == null || retGroup.GroupList.Count <= 0) && (retGroup.UserList == null || retGroup.UserList.Count <= 0)) return null;
                return retGroup;
            }
            catch (Exception ) { }
            return null;
        }

        /// <summary>
        /// Replaces the whole opinion text with the chosen default item, not appending to it. The
        /// assignment raises TextChanged, so OnAuditChanged creates or saves the audit with that
        /// text.
        /// </summary>
        private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                txtAudit.Text = e.ClickedItem.Text;
            }
            catch (Exception)
            {

            }
            finally
            { 
            }
        }
        #endregion
    }
}

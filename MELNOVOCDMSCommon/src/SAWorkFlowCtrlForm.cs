/*
 * Shows a fixed-size dialog for one workflow, where the current user writes a review opinion and
 * moves the flow along one of the current state's branches. The constructor fills the title, the
 * problem-type combo and an optional preset-opinion menu from the WorkFlow. It registers the form
 * in a static table keyed by the workflow and creates one button per branch of the current state.
 * Typing in the opinion box creates a WorkAudit on the first non-empty text and saves later edits
 * to it. Clicking a branch button saves the opinion again, may ask for next-state users, advances
 * the flow and closes the form, which removes the form's table entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;
using System.Collections;


namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Instances share openWorkFlowHash, a static Hashtable that maps each WorkFlow being shown to
    /// the form showing it. A second form for the same workflow closes itself on load and brings
    /// the first one forward instead. The per-instance branchButtons list holds the buttons created
    /// at run time, so they can be removed before they are rebuilt.
    /// </summary>
    public class SAWorkFlowCtrlForm : Form
    {
        /// <summary>
        /// 所有打开的浏览流程
        /// </summary>
        public static Hashtable openWorkFlowHash = new Hashtable();

        /// <summary>
        /// Container for designer components; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base Form
        /// release its handle and child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and lays out the designer controls and wires their events. Text edits go to
        /// OnAuditChanged, combo changes to OnAuditTypeChanged, preset menu picks to
        /// DropDownItemClicked and form closing to OnSAWorkFlowCtrlFormClosed. The quit button is
        /// created hidden at (13, 225), and SetWorkFlowCheckButton places the first branch button
        /// at that same spot.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SAWorkFlowCtrlForm));
            this.txtAudit = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tsAddDefaultAudit = new System.Windows.Forms.ToolStrip();
            this.ts_btAddAudit = new System.Windows.Forms.ToolStripDropDownButton();
            this.label1 = new System.Windows.Forms.Label();
            this.cbAuditType = new System.Windows.Forms.ComboBox();
            this.btQuit = new System.Windows.Forms.Button();
            this.btWorkFlowDetail = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.tsAddDefaultAudit.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtAudit
            // 
            this.txtAudit.AcceptsReturn = true;
            this.txtAudit.Location = new System.Drawing.Point(6, 46);
            this.txtAudit.Multiline = true;
            this.txtAudit.Name = "txtAudit";
            this.txtAudit.Size = new System.Drawing.Size(461, 161);
            this.txtAudit.TabIndex = 1;
            this.txtAudit.TextChanged += new System.EventHandler(this.OnAuditChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tsAddDefaultAudit);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbAuditType);
            this.groupBox1.Controls.Add(this.txtAudit);
            this.groupBox1.Location = new System.Drawing.Point(7, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(475, 214);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "校审意见:";
            // 
            // tsAddDefaultAudit
            // 
            this.tsAddDefaultAudit.Dock = System.Windows.Forms.DockStyle.None;
            this.tsAddDefaultAudit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAddDefaultAudit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_btAddAudit});
            this.tsAddDefaultAudit.Location = new System.Drawing.Point(382, 15);
            this.tsAddDefaultAudit.Name = "tsAddDefaultAudit";
            this.tsAddDefaultAudit.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsAddDefaultAudit.Size = new System.Drawing.Size(87, 25);
            this.tsAddDefaultAudit.TabIndex = 11;
            this.tsAddDefaultAudit.Text = "toolStrip1";
            // 
            // ts_btAddAudit
            // 
            this.ts_btAddAudit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ts_btAddAudit.Image = ((System.Drawing.Image)(resources.GetObject("ts_btAddAudit.Image")));
            this.ts_btAddAudit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ts_btAddAudit.Name = "ts_btAddAudit";
            this.ts_btAddAudit.Size = new System.Drawing.Size(84, 22);
            this.ts_btAddAudit.Text = "添加意见...";
            this.ts_btAddAudit.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DropDownItemClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "意见类型";
            // 
            // cbAuditType
            // 
            this.cbAuditType.FormattingEnabled = true;
            this.cbAuditType.Location = new System.Drawing.Point(85, 20);
            this.cbAuditType.Name = "cbAuditType";
            this.cbAuditType.Size = new System.Drawing.Size(132, 20);
            this.cbAuditType.TabIndex = 2;
            this.cbAuditType.SelectedIndexChanged += new System.EventHandler(this.OnAuditTypeChanged);
            // 
            // btQuit
            // 
            this.btQuit.Location = new System.Drawing.Point(13, 225);
            this.btQuit.Name = "btQuit";
            this.btQuit.Size = new System.Drawing.Size(68, 30);
            this.btQuit.TabIndex = 5;
            this.btQuit.Text = "退出";
            this.btQuit.UseVisualStyleBackColor = true;
            this.btQuit.Visible = false;
            this.btQuit.Click += new System.EventHandler(this.btQuit_Click);
            // 
            // btWorkFlowDetail
            // 
            this.btWorkFlowDetail.Location = new System.Drawing.Point(406, 225);
            this.btWorkFlowDetail.Name = "btWorkFlowDetail";
            this.btWorkFlowDetail.Size = new System.Drawing.Size(68, 30);
            this.btWorkFlowDetail.TabIndex = 6;
            this.btWorkFlowDetail.Text = "详细信息";
            this.btWorkFlowDetail.UseVisualStyleBackColor = true;
            this.btWorkFlowDetail.Click += new System.EventHandler(this.btWorkFlowDetail_Click);
            // 
            // SAWorkFlowCtrlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 259);
            this.Controls.Add(this.btWorkFlowDetail);
            this.Controls.Add(this.btQuit);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SAWorkFlowCtrlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "流程";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnSAWorkFlowCtrlFormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tsAddDefaultAudit.ResumeLayout(false);
            this.tsAddDefaultAudit.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer controls; once an audit has been created, txtAudit also carries that WorkAudit
        /// in its Tag.
        /// </summary>
        private TextBox txtAudit;
        private GroupBox groupBox1;
        private Button btQuit;
        private Button btWorkFlowDetail;
        private Label label1;
        private ComboBox cbAuditType;
        private ToolStrip tsAddDefaultAudit;
        private ToolStripDropDownButton ts_btAddAudit;
        
        /// <summary>
        /// Workflow this form edits; it stays null with the parameterless constructor, and then no
        /// branch buttons are ever created.
        /// </summary>
        private WorkFlow workFlow = null;
        /// <summary>
        /// 按钮 数组
        /// </summary>
        List<Button> branchButtons = new List<Button>();

        /// <summary>
        /// Designer-only constructor: no workflow, so no title suffix, no problem types and no
        /// branch buttons.
        /// </summary>
        public SAWorkFlowCtrlForm()
        {
            InitializeComponent();
        }

        public SAWorkFlowCtrlForm(WorkFlow wf)
        {
            InitializeComponent();

            // A null workflow closes the form at once and skips all setup, so workFlow stays null.
            if (wf == null) { Close(); return; }
            workFlow = wf;

            //初始化常用意见菜单
            try
            {
                // The preset-opinion menu is offered only while the user is writing a review
                // (enDesignAudit) and the current state's definition has a non-empty
                // DefualtAuditList; in every other case the toolbar is hidden.
                if (workFlow.UserStatus == enWKUserStatus.enDesignAudit &&
                    workFlow.CuWorkState != null && workFlow.CuWorkState.DefWorkState != null &&
                    !string.IsNullOrEmpty(workFlow.CuWorkState.DefWorkState.DefualtAuditList))
                {
                    tsAddDefaultAudit.Visible = false;

                    char[] chs = new char[] { ';' };
                    // Entries are separated by ';' and empty ones are dropped: "a;;b;" gives the
                    // two items "a" and "b", while ";;" gives none and leaves the toolbar hidden.
                    string[] sArray = workFlow.CuWorkState.DefWorkState.DefualtAuditList.Split(chs, StringSplitOptions.RemoveEmptyEntries);
                    if (sArray != null && sArray.Length > 0)
                    {
                        tsAddDefaultAudit.Visible = true;
                        // Clears the designer items so the menu holds only the configured entries.
                        ts_btAddAudit.DropDownItems.Clear();
                        foreach (string s in sArray)
                        {
                            ts_btAddAudit.DropDownItems.Add(s);
                        }
                    }
                }
                else
                    tsAddDefaultAudit.Visible = false;
            }
            catch (Exception)
            { }                        

            // Any exception in the menu setup is swallowed, leaving the toolbar with whatever
            // visibility it had reached. The state name falls back to an empty string when there
            // is no current state.
            string sCuStateName = workFlow.CuWorkState == null ? "" : workFlow.CuWorkState.ToString;
            // A state whose definition code is "END", compared case-insensitively, is shown as the
            // end of the flow instead of by its name.
            if (workFlow.CuWorkState != null && workFlow.CuWorkState.DefWorkState != null && workFlow.CuWorkState.DefWorkState.O_Code.ToUpper() == "END")
            {
                sCuStateName = "流程结束";
            }
            // Appends the state and the user's role to the title; any other user status leaves the
            // title unchanged.
            switch (workFlow.UserStatus)
            {
                case enWKUserStatus.enDesignAudit:
                    this.Text += "(当前状态 : " + sCuStateName + " 当前用户状态: 填写校审意见)";
                    break;
                case enWKUserStatus.enDesignModify:
                    this.Text += "(当前流程状态 : " + sCuStateName + " 当前用户状态: 设计修改)";
                    break;
                case enWKUserStatus.enBrowse:
                    this.Text += "(当前流程状态 : " + sCuStateName + " 当前用户状态: 浏览)";
                    break;
            }

            //常用意见初始化
            cbAuditType.DisplayMember = "O_Code";
            // The items are the DictData objects themselves, shown by their O_Code member, so the
            // handlers can cast SelectedItem back to DictData.
            if (workFlow.ProblomTypeList != null && workFlow.ProblomTypeList.Count > 0)
            {
                foreach (DictData dd in workFlow.ProblomTypeList)
                {
                    cbAuditType.Items.Add(dd);
                }
            }

            // The first form for this workflow registers itself; a later one leaves the existing
            // entry in place.
            if (!openWorkFlowHash.Contains(wf))
                openWorkFlowHash.Add(wf, this);
            else
            {
                // The close is deferred to Load, so the duplicate form closes as soon as it is
                // shown. Its own Closed handler leaves the original entry alone, because that
                // entry does not point to it.
                this.Load += delegate { Close(); };
                // The type check guards against a table value that is not a form of this class.
                if (openWorkFlowHash[wf] is SAWorkFlowCtrlForm)
                {
                    SAWorkFlowCtrlForm form = (SAWorkFlowCtrlForm)openWorkFlowHash[wf];
                    form.BringToFront();
                }
            }

            // Builds branch buttons even for a duplicate form that is about to close on load.
            SetWorkFlowCheckButton();
        }

        /// <summary>
        /// Opens the detailed workflow form for the same workflow, then closes this one, which also
        /// frees its slot in openWorkFlowHash. Any exception is shown in a message box.
        /// </summary>
        private void btWorkFlowDetail_Click(object sender, EventArgs e)
        {
            try
            { 
                if(workFlow!=null)
                { 
                    WorkFlowCtrlForm flowCtrlForm = new WorkFlowCtrlForm(workFlow);
                    flowCtrlForm.Show();
                    flowCtrlForm.BringToFront();
                    SetWorkFlowCheckButton();
                    Close();
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
        private void btPass_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            { 
            
            }
        }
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

        /// <summary>
        /// Reachable only if btQuit is made visible, since the designer hides it.
        /// </summary>
        private void btQuit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Removes the table entry only when it points to this form, so closing a duplicate does
        /// not unregister the form that is still open.
        /// </summary>
        private void OnSAWorkFlowCtrlFormClosed(object sender, FormClosedEventArgs e)
        {
            if(openWorkFlowHash.Contains(workFlow) && openWorkFlowHash[workFlow] == this)
                openWorkFlowHash.Remove(workFlow);
        }

        /// <summary>
        /// Rebuilds one button per branch of the current state. With no workflow, no current state
        /// or no branches, it returns before touching the existing buttons. Otherwise the previous
        /// buttons in branchButtons are taken off the form and the list is cleared, so repeated
        /// calls do not pile up buttons.
        /// </summary>
        private void SetWorkFlowCheckButton()
        {
            //删除按钮
            if(workFlow==null || workFlow.CuWorkState==null || workFlow.CuWorkState.workStateBranchList==null || workFlow.CuWorkState.workStateBranchList.Count<=0)
                return;
            if(branchButtons.Count>0)
            {
                foreach(Button btTemp in branchButtons)
                {
                    if(this.Controls.Contains(btTemp))
                    {
                        this.Controls.Remove(btTemp);
                    }
                }
                branchButtons.Clear();
            }

            //添加分支按钮
            Point pLocation = new Point(btQuit.Location .X,btQuit.Location.Y);
            // Buttons are 68×30 and start at the hidden quit button's position, moving right by 69
            // pixels each. With btQuit at (13, 225), three branches get X = 13, 82 and 151.
            Size sizeLocation = new Size(68,30);
            foreach(WorkStateBranch wBranch in workFlow.CuWorkState.workStateBranchList)
            {
                Button btTemp = new Button();
                // The branch is kept in Tag so OnBranchButtonClick can tell which branch was
                // clicked.
                btTemp.Tag = wBranch;
                btTemp.Location = pLocation;
                btTemp.Size = sizeLocation;
                pLocation.X = pLocation.X + 68 + 1;
                
                // The caption is the branch definition's description.
                btTemp.Text  = wBranch.defStateBrach.O_Description;
                btTemp.Click += new EventHandler(OnBranchButtonClick);
                this.Controls.Add(btTemp);
                branchButtons.Add(btTemp);
            }
        }

        /// <summary>
        /// Handles a click on any generated branch button. It first saves the opinion text and
        /// type. For states marked for user selection it then lets the user pick the next state's
        /// people. It advances the workflow through WorkFlowEvent and closes the form. Any
        /// exception is shown in a message box and leaves the form open.
        /// </summary>
        public void OnBranchButtonClick(object sender,EventArgs e)
        {
            try
            { 
                //分支关系
                if(sender is Button && workFlow!=null&&
                    workFlow.CuWorkState !=null && workFlow.CuWorkState .DefWorkState !=null)
                {
                    Button btTemp = (Button)sender;
                    // Acts only on buttons that SetWorkFlowCheckButton created for this form and
                    // tagged with a branch.
                    if(branchButtons.Contains(btTemp) && btTemp.Tag!=null && btTemp.Tag is WorkStateBranch)
                    {
                        WorkStateBranch wBranch = (WorkStateBranch)btTemp.Tag;
                        // A branch with no next state stops here with a message, before the
                        // opinion is saved.
                        if(wBranch ==null || wBranch.NextWorkState ==null)
                        {
                            MessageBox.Show(string.Format("跳转失败,不存在下一状态!"));
                            return;
                        }

                        // This repeats the save done in OnAuditChanged, so the text and type
                        // currently in the controls are written right before the state changes.
                        if(txtAudit.Tag!=null && txtAudit.Tag is WorkAudit)
                        {
                            WorkAudit wAudit = (WorkAudit) txtAudit.Tag;
                            DictData ddType = (DictData) cbAuditType.SelectedItem;
                            if(wAudit.O_Problom!=txtAudit.Text)
                            {
                                wAudit.O_Problom = txtAudit.Text;
                            }

                            if (ddType != null && ddType.O_ID != wAudit.O_ProblomType)
                            {
                                wAudit.O_ProblomType = ddType.O_ID;
                            }

                            // Persists the audit first, then the current work user record.
                            wAudit.Modify();
                            workFlow.CuWorkState.CuWorkUser.Modify();
                        }
                        else if(!string.IsNullOrEmpty(txtAudit.Text))
                        {
                            // With no audit yet but some text, a new audit is created. It gets
                            // type 0 when nothing is selected, is remembered in the Tag and is
                            // added to the workflow's audit list once. An empty box with no audit
                            // saves nothing.
                            DictData ddType = (DictData)cbAuditType.SelectedItem;
                            
                            WorkAudit wAudit = workFlow.NewAudit(txtAudit.Text, ddType == null ? 0 : ddType.O_ID);
                            if(wAudit!=null)
                            {
                                txtAudit.Tag = wAudit;
                                if(! workFlow.AllWorkAuditList.Contains(wAudit))
                                {
                                    workFlow.AllWorkAuditList.Add(wAudit);
                                }
                            }                            
                        }

                        //当本状态需要选人跳转时选人
                        if (workFlow.CuWorkState.DefWorkState.O_Description.ToUpper().Contains("(ES)") &&
                            !WorkFlowEvent.IsUserOncePassWorkState(workFlow.CuWorkState, workFlow.dBSource.LoginUser))
                        {
                            // People for the next state are chosen only when two things hold. The
                            // current state's description must contain "(ES)", in any letter case,
                            // and the logged-in user must not have already passed this state once.
                            // A non-null choice is attached to the branch before moving on.
                            MELNOVO.CDMS.Server.Group group = SelUserForNextState.SelectUser(workFlow, wBranch.NextWorkState);
                            if (group != null)
                            {
                                wBranch.NextStateAddGroup(group);
                            }
                        }

                        // Moves the workflow along the chosen branch; the form closes only if this
                        // returns without throwing.
                        WorkFlowEvent.GotoNextStateAndSelectUser(wBranch);

                        Close ();
                    }
                                          
                }                
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 得到问题类型
        /// </summary>
        /// <param name="audit"></param>
        /// <returns></returns>
        private DictData GetProblemType(WorkAudit audit)
        {
            // Finds, by linear search, the problem-type entry whose O_ID equals the audit's
            // O_ProblomType. It returns null when there is no workflow or type list, when the
            // audit is null or has no type, or when no entry matches. Exceptions are shown and
            // also give null.
            try
            {
                if (workFlow == null || workFlow.ProblomTypeList == null || workFlow.ProblomTypeList.Count <= 0)
                    return null;

                if (audit != null && audit.O_ProblomType.HasValue)
                {
                    foreach (DictData temp in workFlow.ProblomTypeList)
                    {
                        if (temp.O_ID == audit.O_ProblomType)
                            return temp;                        
                    }
                } 
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Runs on every change of txtAudit's text, so each keystroke saves. Until an audit exists,
        /// the first non-empty text creates one through workFlow.NewAudit and stores it in
        /// txtAudit.Tag. From then on the same audit object is updated, and Modify is called on it
        /// and on the current work user. Exceptions are ignored, so a failed save leaves the text
        /// in the box unsaved.
        /// </summary>
        private void OnAuditChanged(object sender, EventArgs e)
        {
            try
            {       
                if(txtAudit.Tag!=null && txtAudit.Tag is WorkAudit)
                {
                    WorkAudit wAudit = (WorkAudit) txtAudit.Tag;
                    DictData ddType = (DictData) cbAuditType.SelectedItem;
                    if(wAudit.O_Problom!=txtAudit.Text)
                    {
                        wAudit.O_Problom = txtAudit.Text;
                    }

                    // The type is overwritten only when an item is selected and differs, so an
                    // empty selection keeps the stored type.
                    if (ddType != null && ddType.O_ID != wAudit.O_ProblomType)
                    {
                        wAudit.O_ProblomType = ddType.O_ID;
                    }

                    // Saves even when neither field changed.
                    wAudit.Modify();
                    workFlow.CuWorkState.CuWorkUser.Modify();
                }
                else if(! string.IsNullOrEmpty(txtAudit.Text))
                {
                    DictData ddType = (DictData) cbAuditType.SelectedItem;
                    
                    // With nothing selected, the new audit gets type 0.
                    WorkAudit wAudit = workFlow.NewAudit(txtAudit.Text, ddType == null ? 0 : ddType.O_ID);
                    if(wAudit!=null)
                    {
                        txtAudit.Tag = wAudit;
                        if(! workFlow.AllWorkAuditList.Contains(wAudit))
                        {
                            workFlow.AllWorkAuditList.Add(wAudit);
                        }
                        // Re-applies the selection that was read before the audit was created.
                        cbAuditType.SelectedItem = ddType;
                    }
                }
            }
            catch(Exception )
            {}
        }

        /// <summary>
        /// Saves a new problem type onto the existing audit. Before any audit exists, a type change
        /// stays only in the combo and is used when the audit is first created.
        /// </summary>
        private void OnAuditTypeChanged(object sender, EventArgs e)
        {
            try
            {
                if(txtAudit.Tag!=null && txtAudit.Tag is WorkAudit)
                {
                    WorkAudit wAudit = (WorkAudit) txtAudit.Tag;
                    DictData ddType = (DictData) cbAuditType.SelectedItem;

                    if (ddType != null && ddType.O_ID != wAudit.O_ProblomType)
                    {
                        wAudit.O_ProblomType = ddType.O_ID;
                    }

                    // Saves even when the type did not change.
                    wAudit.Modify();
                    workFlow.CuWorkState.CuWorkUser.Modify();
                }
            }
            catch(Exception )
            {}
        }

        /// <summary>
        /// Works out the group of people for a defined state from its O_Role text, asking the user
        /// through dialogs where needed. O_Role is split at its last colon: "ABC:XYZ" gives prefix
        /// "ABC" and keyword "XYZ", and "A:B:C" gives "A:B" and "C". A prefix other than SELECT
        /// draws on projects related to the first document's project; SELECT reads a keyword group
        /// of the first document. It returns null with no documents, for an END state, when a
        /// dialog is cancelled, on an exception, or when nothing was collected.
        /// </summary>
        private MELNOVO.CDMS.Server.Group ChooseUsersForWorkState(MELNOVO.CDMS.Server.DefWorkState defWorkState)
        {
            try
            {
                if (workFlow == null || workFlow.DocList == null || workFlow.DocList.Count <= 0)
                { return null; }

                if (defWorkState == null || defWorkState.O_Code.ToUpper() == "END")
                {
                    return null;
                }

                MELNOVO.CDMS.Server.Group finalGroup = workFlow.dBSource.NewGroup();

                // Without a colon in O_Role nothing is added, and the final check below decides
                // the result.
                if (!string.IsNullOrEmpty(defWorkState.O_Role) && defWorkState.O_Role.Contains(":"))
                {
                    string sTempDefn = defWorkState.O_Role.Remove(defWorkState.O_Role.LastIndexOf(":"));
                    string sKeyWord = defWorkState.O_Role.Substring(defWorkState.O_Role.LastIndexOf(":") + 1);

                    //按keyword所代表设计组选人
                    if (sTempDefn.ToUpper() != "SELECT")
                    {
                        //得到当前文件tempDefn对应Prj
                        Project prj = null;

                        // Climbs from the first document's project through ParentProject to the
                        // nearest project whose template keyword matches the prefix,
                        // case-insensitively. The walk stops at null or at a project with an empty
                        // display name.
                        Project pTemp = workFlow.DocList[0].Project;

                        //向上寻找到所属TempDefn的Project
                        while (pTemp != null && !string.IsNullOrEmpty(pTemp.ToString))
                        {
                            if (pTemp.TempDefn != null && pTemp.TempDefn.KeyWord.ToUpper() == sTempDefn.ToUpper())
                            {
                                prj = pTemp;
                                break;
                            }
                            pTemp = pTemp.ParentProject;
                        }

                        List<Project> prjList = null;
                        List<Project> prjListResult = new List<Project>();
                        if (prj != null)
                        {
                            //若prj有父项目，对父项目下的子项目进行选择；
                            if (prj.ParentProject != null && !string.IsNullOrEmpty(prj.ParentProject.ToString) &&
                                prj.ParentProject.ChildProjectList != null && prj.ParentProject.ChildProjectList.Count>0)
                            {
                                // Candidates are the matched project's siblings with the same
                                // template keyword, excluding the matched project itself. With no
                                // parent or no siblings the list stays null.
                                foreach (Project pTemp2 in prj.ParentProject.ChildProjectList)
                                {
                                    if (pTemp2 == prj)
                                        continue;

                                    if (pTemp2.TempDefn == null || pTemp2.TempDefn.KeyWord.ToUpper() !=  sTempDefn.ToUpper())
                                        continue;

                                    if (prjList == null)
                                        prjList = new List<Project>();
                                    prjList.Add(pTemp2);
                                }
                            }
                        }

                        if (prjList !=null && prjList .Count>0)
                        {
                            // Projects are offered by display name and mapped back through the
                            // hashtable, so names must differ. A repeated name makes Hashtable.Add
                            // throw, and the outer catch returns null.
                            List <string> strList = new List <string> ();
                            Hashtable hTable =new Hashtable();
                            foreach(Project pTemp2 in prjList)
                            {
                                strList.Add ( pTemp2.ToString);
                                hTable.Add(pTemp2.ToString, pTemp2);
                            }
                            fmSelString fmSelData = new fmSelString(strList, null, true);
                            fmSelData.ShowDialog();

                            if (fmSelData.SelStrings != null && fmSelData.SelStrings .Count >0)
                            {
                                foreach (string str in fmSelData.SelStrings)
                                {
                                    if(hTable.Contains (str ))
                                    {
                                        // Repeated picks are added only once.
                                        if(!prjListResult .Contains ((Project)hTable [str]))
                                        {
                                            prjListResult.Add((Project)hTable[str]);
                                        }
                                    }
                                }
                            }
                        }

                        //获取设计组信息 
                        bool bChooseGroup = true;

                        //若没有选中的项目，直接选人
                        if (prjListResult.Count > 0)
                        {
                            // Each chosen project's group for the keyword becomes a new subgroup
                            // built from its users. If any chosen project lacks such a group, or
                            // no project was chosen, the user picker is opened as well.
                            foreach (Project pTemp2 in prjListResult)
                            {
                                AttrData ad = pTemp2.GetAttrDataByKeyWord(sKeyWord);
                                if (ad != null && ad.group != null && ad.group.UserList != null && ad.group.UserList.Count > 0)
                                {
                                    MELNOVO.CDMS.Server.Group gTemp = pTemp2.dBSource.NewGroup(ad.group.UserList);
                                    if (gTemp.UserList != null && gTemp.UserList.Count > 0)
                                    {
                                        finalGroup.GroupList.Add(gTemp);
                                    }
                                }
                                else
                                    bChooseGroup = false;
                            }
                        }
                        else
                        {
                            bChooseGroup = false;
                        }

                        if (!bChooseGroup)
                        {
                            //选人
                            List<object> selList = new List<object>();
                            // The users gathered so far are passed to the picker as its initial
                            // list.
                            if (finalGroup.GroupList != null && finalGroup.GroupList.Count > 0)
                            {
                                foreach (MELNOVO.CDMS.Server.Group gTemp in finalGroup.GroupList)
                                {
                                    if (gTemp.UserList != null && gTemp.UserList.Count > 0)
                                    {
                                        foreach (User uTemp in gTemp.UserList)
                                        {
                                            selList.Add(uTemp);
                                        }
                                    }
                                }
                            }

                            fmSelUserOrGroup fmSel = new fmSelUserOrGroup(workFlow.dBSource, enCallerName.User, true, false, selList, null);
                            fmSel.Text = "选择 " + defWorkState.ToString + " 人员";
                            fmSel.ShowDialog();
                            if (fmSel.ListObject != null && fmSel.ListObject.Count > 0)
                            {
                                foreach (object obj in fmSel.ListObject)
                                {
                                    if(obj is User )
                                    {
                                        if(finalGroup ==null)
                                            finalGroup = workFlow.dBSource.NewGroup();

                                        // A picked user already in any collected subgroup is
                                        // skipped; each other user is added as a one-user
                                        // subgroup.
                                        bool bExist = false;
                                        if(finalGroup.GroupList !=null && finalGroup .GroupList .Count >0)
                                        {
                                            foreach(MELNOVO.CDMS.Server.Group gTemp in finalGroup.GroupList)
                                            {
                                                if(gTemp.UserList !=null && gTemp.UserList .Contains((User)obj))
                                                bExist = true;
                                            }
                                        }

                                        if(!bExist)
                                        {
                                            MELNOVO.CDMS.Server.Group gTemp = workFlow.dBSource.NewGroup((User)obj);
                                            finalGroup.GroupList.Add(gTemp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //从当前组中选择一个人
                    else if (sTempDefn.ToUpper() == "SELECT")
                    {
                        // SELECT mode starts from the first document's group for the keyword.
                        MELNOVO.CDMS.Server.Group gTemp = workFlow.DocList[0].GetGroupByKeyWord(sKeyWord);

                        // With more than one user, the picker lists their display names;
                        // cancelling or picking nothing returns null.
                        if (gTemp != null && gTemp.UserList != null && gTemp.UserList.Count > 1)
                        {
                            List<string> strList = new List<string>();

                            foreach (User us in gTemp.UserList)
                            {
                                strList.Add(us.ToString);
                            }

                            fmSelString fmSelData = new fmSelString(strList, null, true);
                            fmSelData.Text = "选择 " + defWorkState.ToString + " 人员";
                            if (fmSelData.ShowDialog() == DialogResult.OK && fmSelData.SelStrings != null && fmSelData.SelStrings.Count > 0)
                            {
                                foreach (string s in fmSelData.SelStrings)
                                {
                                    foreach (User us in gTemp.UserList)
                                    {
                                        // Picks are matched back to users by case-insensitive
                                        // display name, taking the first match for each pick.
                                        if (us.ToString.ToUpper() == s.ToUpper())
                                        {
                                            if(finalGroup ==null)
                                                finalGroup = workFlow.dBSource.NewGroup();

                                            MELNOVO.CDMS.Server.Group g = us.dBSource.NewGroup(us);
                                            finalGroup.GroupList.Add(g);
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
                        else //选人
                        {
                            // With one user, none, or no group, any user can be chosen from the
                            // full user picker; choosing nothing returns null.
                            fmSelUserOrGroup fmSel = new fmSelUserOrGroup(workFlow.dBSource, enCallerName.User, true, false, null, null);
                            fmSel.Text = "选择 " + defWorkState.ToString + " 人员";
                            fmSel.ShowDialog();
                            if (fmSel.ListObject != null && fmSel.ListObject.Count > 0)
                            {
                                foreach (object obj in fmSel.ListObject)
                                {
                                    if (obj is User)
                                    {
                                        if (finalGroup == null)
                                            finalGroup = workFlow.dBSource.NewGroup();

                                        MELNOVO.CDMS.Server.Group g = workFlow.dBSource.NewGroup((User)obj);
                                        finalGroup.GroupList.Add(g);
                                    }
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }

                // The result is kept only if it holds at least one subgroup or user.
                if(finalGroup ==null || ((finalGroup.GroupList == null || finalGroup.GroupList .Count <=0) && (finalGroup.UserList == null || finalGroup .UserList.Count<=0)))
                {
                    return null;
                }

                return finalGroup;                
            }
            catch(Exception)
            { 
            
            }

            return null;
        }

        /// <summary>
        /// Copies the chosen preset into the opinion box, replacing any typed text. When the text
        /// changes, OnAuditChanged runs and creates or saves the audit.
        /// </summary>
        private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                txtAudit.Text = e.ClickedItem.Text;
            }
            catch (Exception)
            { }
            finally
            { 
                
            }
        }
    }
}

/*
 * Shows and edits one workflow definition object at a time: a state branch, a work state or a
 * template definition. ShowObjectInfo checks the object's runtime type, records it in one of the
 * cur fields, clears the controls, and then fills in the tab pages for that kind of object. A
 * template gets only the action list. The modify buttons copy the text boxes back onto the
 * recorded object and call its Modify method, then report the result in a message box. The keyword
 * and role buttons open fmSelKeyWord against the object's data source, and SetEditEnable turns the
 * editing controls and buttons on or off as a group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// stanbranch的信息控制;
    /// </summary>
    public partial class ucDWFInfo : UserControl
    {
        #region 控件
        /// <summary>
        /// Its pages are removed and re-added for each shown object: a branch gets tpBranchCommon
        /// and tpBranchAct, a work state gets tpWFState and tpWFSCondition, a template gets
        /// tpBranchAct only, and any other object leaves it with no pages.
        /// </summary>
        private TabControl tbWFCtrl;
        private TabPage tpBranchCommon;
        private TabPage tpBranchAct;
        private TextBox txtBranchDesc;
        private Label label2;
        private TextBox txtBranchCode;
        private Label label1;
        private Button btnInsertKeyWord;
        private TextBox txtConditionExp;
        private Label label8;
        private TabPage tpWFState;
        private TextBox txtWorkTime;
        private Label lblWorkTime;
        private CheckBox chkAutoJump;
        private TextBox txtIndex;
        private Label lblIndex;
        private Button btnReplaceRole;
        private TextBox txtReplaceRole;
        private Label lblReplaceRole;
        private Button btnRole;
        private Label label9;
        private CheckBox chkUnionRole;
        private TextBox txtRole;
        private Label label10;
        private TextBox txtDesc;
        private Label lblDesc;
        private TextBox txtCode;
        private Label lblCode;
        private TabPage tpWFSCondition;
        private Button btnAddCondition;
        private Button btnDelCondition;
        /// <summary>
        /// Each row's Tag holds the stStateCondition it shows, and btnDelCondition_Click casts that
        /// Tag back to remove the condition from the work state's list.
        /// </summary>
        private ListView lsvCondition;
        private ColumnHeader colKeyword;
        private ColumnHeader colValue;
        private ColumnHeader colCode;
        private ColumnHeader colDesc;
        private ColumnHeader colIndex;
        private Button btnDSBModify;
        private Button btnDWSModify;
        /// <summary>
        /// Rows are filled by AddActionToListView; each row holds an action's code and description,
        /// its Tag is the action object itself, and its image index marks the action's kind.
        /// </summary>
        public ListView lsvObjectList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TabControl tbActionCtrl;
        private TabPage tpUserMessage;
        private TabPage tpOutFile;
        private TabPage tpSQL;
        private TabPage tpLogicProject;
        private TextBox txtAutoRunCond;
        private Label label11;
        private TextBox txtUserMessageCode;
        private Label label12;
        private Button btnCCUser;
        private Button btnSentUser;
        private Button btnUserMessageBody;
        private Button btnUserMessageTitle;
        private Button btnUserMessageCancel;
        private Button btnUserMessageDel;
        private Button btnUserMessageModify;
        public Button btnUserMessageNew;
        private CheckBox chkUserMessageAttach;
        private TextBox txtUserMessageBody;
        private Label label13;
        private TextBox txtUserMessageTitle;
        private Label label14;
        private TextBox txtUserMessageCCUser;
        private Label lblCC;
        private TextBox txtUserMessageSentUser;
        private Label label15;
        private TextBox txtUserMessageDesc;
        private Label label16;
        private TextBox txtAutoRunCond2;
        private Label label17;
        private TextBox txtOutFileCode;
        private Label label18;
        private Button btnOutputComputer;
        private TextBox txtOutputToAimComputer;
        private Label label19;
        private Button btnOutFileName;
        private TextBox txtOutFileName;
        private Label label20;
        private Button btnOutFileCancel;
        private Button btnOutFileDelete;
        private Button btnOutFileModify;
        public Button btnOutFileNew;
        private ComboBox cmbOutFilePahType;
        private Label lblProjectType;
        private ComboBox cmbOutFileFileType;
        private Label label21;
        private Button btnOutFileFixPath;
        private TextBox txtOutFileFixPath;
        private Label label22;
        private Button btnOutFileActPath;
        private TextBox txtOutFileActPath;
        private Label label23;
        private TextBox txtOutFileDesc;
        private Label label24;
        private TextBox txtAutoRunCond3;
        private Label label25;
        private TextBox txtDefExecuteSQLCode;
        private Label label26;
        private TextBox txtSQLDesc;
        private TextBox txtSQLADOConStr;
        private Label label28;
        private Button btnSQLDelete;
        private Label label27;
        private Button btnSQLSelect;
        private Button btnSQLInsert;
        private Label label29;
        private TextBox txtSQL;
        private Button btnSQLUpdate;
        private Button btnSQLCancel;
        private Button btnSQLDel;
        private Button btnSQLModify;
        public Button btnSQLNew;
        private Button btnSelUserDesktop;
        private TextBox txtUserDesktop;
        private Label label30;
        private TextBox txtAutoRunCond4;
        private Label label31;
        private TextBox txtLogicProjectCode;
        private Label label32;
        private ComboBox cmbLogicProjectType;
        private Label label33;
        private Button btnLoginProjectPK;
        private TextBox txtLoginProjectKeyword;
        private Label label34;
        private Button btnLoginProjecExp;
        private Button btnCancelDefLogicProject;
        private Button btnDelDefLogicProject;
        private Button btnSaveLogicProject;
        public Button btnNewLogicProject;
        private TextBox txtLoginProjectDescExp;
        private TextBox txtLoginProjectCodeExp;
        private TextBox txtLoginProjectDesc;
        private Label label35;
        private Label label36;
        private Label label37;
        private ImageList imageList1;
        private Label label3;
        private CheckBox cbIsNewNextState;
        private TextBox txtNextWorkState;
        private Label label5;
        private TextBox txtCurWorkState;
        private CheckBox ckSelUsersOnStart;
        private Label label6;
        private Label label4;
        private TextBox txtDefaulAudit;
        private TextBox txtICON;
        private TabPage tpWorkPlugIns;
        private TabPage tpTask;
        private Button btCancelWorkPlugIn;
        private Button btSaveWorkPlugIn;
        private Button btDelWorkPlug;
        private Button btCancelTask;
        private Button btSaveTask;
        private Button btDelTask;
        private Button btNewTask;
        private Button btNewWorkPlugIn;
        private Label label7;
        private TextBox txtDesc_PlugIn;
        private Label label38;
        private TextBox txtCode_Task;
        private Label label39;
        private TextBox txtDesc_Task;
        private Label label40;
        private TextBox txtHTTP_PlugIn;
        private TextBox txtDLL_PlugIn;
        private Label label42;
        private Label label41;
        private TextBox txtContent_Task;
        private Label label48;
        private Label label47;
        private Label label46;
        private TextBox txtUser_Task;
        private Label label45;
        private TextBox txtDirector_Task;
        private Label label44;
        private Label label43;
        private TextBox txtPlanTime_Task;
        private TextBox txtPlanFinishDate_Task;
        private TextBox txtPlanStartDate_Task;
        private Label label51;
        private ComboBox cbLevel_Task;
        private Label label50;
        private TextBox txtTopics_Task;
        private Label label49;
        private TextBox txtCode_PlugIn;
        private Label label52;
        private TextBox txtNote_PlugIn;
        private TextBox txtTaskType_Task;
        private TextBox txtNote_Task;
        private Label label53;
        private TextBox txtCCUser_Task;
        private TextBox txtRelateUser_Task;
        private Label label55;
        private Label label54;
        private CheckBox ckStartRun_PlugIn;
        private Button btTaskDirector;
        private Button btTaskCCUser;
        private Button btTaskRelateUser;
        private Button btTaskUser;
        private TextBox txtDefaultAudit;
        private Label label56;
        #endregion

        #region 变量
        /// <summary>
        /// ShowObjectInfo sets all three of these fields to null and then sets at most one of them;
        /// the click handlers test curDefStateBranch or curDefWorkState for null to decide whether
        /// there is anything to edit.
        /// </summary>
        private DefStateBranch curDefStateBranch = null;
        private DefWorkState curDefWorkState = null;
        private TempDefn curTempDefn = null;
        /// <summary>
        /// Created once with the control and reused for every work state shown;
        /// ShowDefWorkStateInfo adds it to tpWFState the first time and then only updates its Mask.
        /// </summary>
        private ucRight m_ucright = new ucRight();
        private object curActionObject = null;
        private DefUserMessage curDefUserMessage = null;
        private DefOutFile curDefOutFile = null;
        private DefExcuteSQL curDefExcuteSQL = null;
        private DefLogicProject curDefLogicProjecct = null;
        private DefPlugin curDefPlugIn = null;
        private TaskTemp curTaskTemp = null;
        /// <summary>
        /// Copied from the dBSource of whichever branch, state or template was last recorded; it is
        /// not reset when an object of another type is passed, so it keeps its previous value.
        /// </summary>
        private DBSource curDBSource = null;
        private ADOCon m_adoCon = null;
        private IContainer components = null;
        #endregion

        #region 构造函数;
        public ucDWFInfo()
        {
            // The priority items are added after InitializeComponent because cbLevel_Task only
            // exists once the designer code has run.
            InitializeComponent();
            this.cbLevel_Task.Items.Add("Emergency");
            this.cbLevel_Task.Items.Add("Important");
            this.cbLevel_Task.Items.Add("Common");
        }
        public ucDWFInfo(object objDWF)
            : this()
        {

            // Only records the object and its data source; the controls stay empty until
            // ShowObjectInfo or one of the Show...Info methods is called.
            curDefStateBranch = null;
            curDefWorkState = null;
            curTempDefn = null;

            // DefStateBranch is tested first, so an object that passes more than one of these type
            // tests is treated as a branch.
            if (objDWF is DefStateBranch)
            {
                curDefStateBranch = objDWF as DefStateBranch;
                this.curDBSource = this.curDefStateBranch.dBSource;
            }
            else if (objDWF is DefWorkState)
            {
                curDefWorkState = objDWF as DefWorkState;
                this.curDBSource = this.curDefWorkState.dBSource;
            }
            else if (objDWF is TempDefn)
            {
                curTempDefn = objDWF as TempDefn;
                this.curDBSource = this.curTempDefn.dBSource;
            }
        }
        #endregion

        #region 控件接口;
        /// <summary>
        /// 显示课控件对象;
        /// </summary>
        /// <param name="objDWF"></param>
        public void ShowObjectInfo(object objDWF)
        {
            // The fields are reset first so an object from an earlier call cannot stay recorded
            // when the new one is of another type or null.
            curDefStateBranch = null;
            curDefWorkState = null;
            curTempDefn = null;

            if (objDWF is DefStateBranch)
            {
                curDefStateBranch = objDWF as DefStateBranch;
                this.curDBSource = this.curDefStateBranch.dBSource;
            }
            else if (objDWF is DefWorkState)
            {
                curDefWorkState = objDWF as DefWorkState;
                this.curDBSource = this.curDefWorkState.dBSource;
            }
            else if (objDWF is TempDefn)
            {
                curTempDefn = objDWF as TempDefn;
                this.curDBSource = this.curTempDefn.dBSource;
            }

            // Clearing runs before any page is filled, so text from the previous object never
            // shows under the new one, including when the new object is unrecognised and every
            // page is removed.
            ClearCtrl0();

            if (curDefStateBranch != null)
            {
                ShowDefStateBranchInfo(curDefStateBranch);
            }
            else if (curDefWorkState != null)
            {
                ShowDefWorkStateInfo(curDefWorkState);
            }
            else if (curTempDefn != null)
            {
                ShowTempDefnInfo(curTempDefn);
            }
            else tbWFCtrl.TabPages.Clear();
        }
        /// <summary>
        /// Shows only the action tab for a template; lsvObjectList has already been emptied by
        /// ClearCtrl0 in ShowObjectInfo, which is the only caller shown.
        /// </summary>
        private void ShowTempDefnInfo(TempDefn tempDefn)
        {
            tbWFCtrl.TabPages.Clear();
            tbWFCtrl.TabPages.Add(this.tpBranchAct);
            if (tempDefn != null)
            {
                AddActionToListView(tempDefn);
            }
        }
        /// <summary>
        /// 设置是否可被编辑
        /// </summary>
        /// <param name="bEnabled"></param>
        public void SetEditEnable(bool bEnabled)
        {
            // Any exception thrown while the controls are toggled is caught and dropped, so this
            // method never throws to its caller.
            try
            {
                if (bEnabled)
                {
                    SetCtrlEnable1();
                    SetCtrlEnable2();
                    SetCtrlEnable3();
                    SetCtrlEnable4();
                    this.btnDSBModify.Enabled = true;
                    this.btnDWSModify.Enabled = true;
                    this.btnAddCondition.Enabled = true;
                    this.btnDelCondition.Enabled = true;
                }
                else
                {
                    SetCtrlDisable1();
                    SetCtrlDisable2();
                    SetCtrlDisable3();
                    SetCtrlDisable4();
                    this.btnDSBModify.Enabled = false;
                    this.btnDWSModify.Enabled = false;
                    this.btnAddCondition.Enabled = false;
                    this.btnDelCondition.Enabled = false;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 内部函数;
        //清空所有信息
        private void ClearCtrl0()
        {
            // Clears both the branch fields and the work state fields, whichever kind is about to
            // be shown.
            ClearCtrlDSB();
            ClearCtrlDWS();
        }
        //清除日常分支的界面信息;
        private void ClearCtrlDSB()
        {
            this.txtBranchCode.Text = "";
            this.txtBranchDesc.Text = "";
            this.txtConditionExp.Text = "";
            this.txtCurWorkState.Text = "";
            this.txtNextWorkState.Text = "";
            this.cbIsNewNextState.Checked = false;
            this.txtDefaultAudit.Text = "";
            // Emptying the action list here matters because AddActionToListView only appends rows
            // and never clears them.
            this.lsvObjectList.Items.Clear();
        }
        //清除工作状态的界面信息;
        private void ClearCtrlDWS()
        {
            this.txtCode.Text = "";
            this.txtReplaceRole.Text = "";
            this.txtRole.Text = "";
            this.chkAutoJump.Checked = false;
            this.chkUnionRole.Checked = false;
            this.txtDesc.Text = "";
            this.txtIndex.Text = "";
            this.txtWorkTime.Text = "";
            this.lsvCondition.Items.Clear();
        }
        //显示一日常分支的界面信息;
        public void ShowDefStateBranchInfo(DefStateBranch defStateBranch)
        {
            // Only the branch and state fields are reset here; curTempDefn is left as it was.
            curDefStateBranch = null;
            curDefWorkState = null;

            ClearCtrl0();

            curDefStateBranch = defStateBranch;
            if (curDefStateBranch != null) this.curDBSource = curDefStateBranch.dBSource;

            // Mono fails to remove a tab page that holds the focused control (a save button just
            // clicked): the focus goes to the tab control first.
            tbWFCtrl.Focus();
            this.tbWFCtrl.TabPages.Clear();
            tbWFCtrl.TabPages.Add(tpBranchCommon);
            tbWFCtrl.TabPages.Add(tpBranchAct);

            txtBranchCode.Text = defStateBranch.O_Code;
            txtBranchDesc.Text = defStateBranch.O_Description;
            // ToString is used as a property here, as the branch's state type defines it; a
            // missing current or next state shows as an empty box.
            txtCurWorkState.Text = defStateBranch.defWorkState != null ? defStateBranch.defWorkState.ToString : "";
            txtNextWorkState.Text = defStateBranch.NextDefWorkState != null ? defStateBranch.NextDefWorkState.ToString : "";
            cbIsNewNextState.Checked = defStateBranch.O_NextIsNewState;
            // The default audit list is stored in the branch's O_Users1 and written back from the
            // same box by btnDSBModify_Click.
            this.txtDefaultAudit.Text = defStateBranch.O_Users1;

            txtConditionExp.Text = defStateBranch.O_Condition;

            if (defStateBranch != null) AddActionToListView(defStateBranch);
        }
        /// <summary>
        /// Appends one row per recognised action taken from a branch's or template's ActiveList;
        /// any other argument leaves the list empty and the method returns without adding rows.
        /// </summary>
        private void AddActionToListView(object objects)
        {
            List<object> listDefActive = new List<object>();
            if (objects is DefStateBranch)
            {
                listDefActive = (objects as DefStateBranch).ActiveList;
            }
            else if (objects is TempDefn)
            {
                listDefActive = (objects as TempDefn).ActiveList;
            }
            if (listDefActive == null) return;
            string strCode = "", strDesc = "";
            int iImageIndex = 0;
            // Image indexes: out-file 0, SQL 1, logic project 2, user message 3, plug-in 4, task
            // 5; an object of any other type keeps an empty code and is skipped.
            foreach (object obj in listDefActive)
            {
                strCode = "";
                strDesc = "";
                iImageIndex = 0;
                //DefExcuteSQL;
                if (obj is DefExcuteSQL)
                {
                    strCode = (obj as DefExcuteSQL).O_Code;
                    strDesc = (obj as DefExcuteSQL).O_Description;
                    iImageIndex = 1;
                }
                //DefLogicProject;
                else if (obj is DefLogicProject)
                {
                    strCode = (obj as DefLogicProject).O_Code;
                    strDesc = (obj as DefLogicProject).O_Description;
                    iImageIndex = 2;
                }
                //DefOutFile;
                else if (obj is DefOutFile)
                {
                    strCode = (obj as DefOutFile).O_Code;
                    strDesc = (obj as DefOutFile).O_Description;
                    iImageIndex = 0;
                }
                //DefUserMessage;
                else if (obj is DefUserMessage)
                {
                    strCode = (obj as DefUserMessage).O_Code;
                    strDesc = (obj as DefUserMessage).O_Description;
                    iImageIndex = 3;
                }
                //DefPlugIn
                else if (obj is DefPlugin)
                {
                    strCode = (obj as DefPlugin).O_Code;
                    strDesc = (obj as DefPlugin).O_Description;
                    iImageIndex = 4;
                }
                else if (obj is TaskTemp)
                {
                    strCode = (obj as TaskTemp).O_Code;
                    strDesc = (obj as TaskTemp).O_Description;
                    iImageIndex = 5;
                }
                // Actions whose code is null or empty get no row, so an SQL action with code "" is
                // left out even though its type is known.
                if (!string.IsNullOrEmpty(strCode))
                {
                    ListViewItem item = new ListViewItem(new string[] { strCode, strDesc });
                    item.Tag = obj;
                    item.ImageIndex = iImageIndex;
                    this.lsvObjectList.Items.Add(item);
                }
            }
        }
        //显示一工作状态的界面信息;
        public void ShowDefWorkStateInfo(DefWorkState defWorkState)
        {
            // Follows the same steps as ShowDefStateBranchInfo: reset, clear, record, move focus,
            // then swap in the state and condition tabs.
            curDefStateBranch = null;
            curDefWorkState = null;
            ClearCtrl0();
            curDefWorkState = defWorkState;
            if (curDefWorkState != null) this.curDBSource = curDefWorkState.dBSource;
            tbWFCtrl.Focus(); // as for branches
            this.tbWFCtrl.TabPages.Clear();
            tbWFCtrl.TabPages.Add(tpWFState);
            tbWFCtrl.TabPages.Add(tpWFSCondition);
            txtCode.Text = defWorkState.O_Code;
            txtDesc.Text = defWorkState.O_Description;
            // Index and working time are shown as their numeric text, and btnDWSModify_Click
            // parses them back with IsNumeric and int.TryParse.
            txtIndex.Text = defWorkState.O_Index.ToString();
            txtReplaceRole.Text = defWorkState.O_ReplaceRole;
            txtRole.Text = defWorkState.O_Role;
            txtWorkTime.Text = defWorkState.O_WorkingTime.ToString();
            chkAutoJump.Checked = defWorkState.O_AutoJump;//是否自动跳转;
            chkUnionRole.Checked = (bool)defWorkState.O_Union;
            this.ckSelUsersOnStart.Checked = defWorkState.StartSelectUser;
            this.txtDefaulAudit.Text = defWorkState.DefualtAuditList;
            this.txtICON.Text = defWorkState.ICON;
            // The rights mask is set before the control is placed, so on the first display it
            // already shows this state's mask once it is added.
            m_ucright.Mask = defWorkState.O_mask;
            // The Contains check keeps the one shared rights control from being added to the page
            // again on every later display.
            if (!tpWFState.Controls.Contains(m_ucright))
            {
                m_ucright.Location = new Point(86, 77);
                tpWFState.Controls.Add(m_ucright);
            }

            // A null ConditionList leaves lsvCondition as ClearCtrlDWS emptied it, with no rows.
            if (defWorkState.ConditionList != null)
            {
                lsvCondition.Items.Clear();
                foreach (stStateCondition conditon in defWorkState.ConditionList)
                {
                    // The five columns are keyword, value, state code, state description and
                    // index, the same order btnAddCondition_Click uses for new rows.
                    ListViewItem item = new ListViewItem(conditon.KeyWord);
                    item.SubItems.Add(conditon.Value);
                    item.SubItems.Add(conditon.StateCode);
                    item.SubItems.Add(conditon.StateDesc);
                    item.SubItems.Add(conditon.Index.ToString());
                    item.Tag = conditon;
                    lsvCondition.Items.Add(item);
                }
            }
        }
        //插入日常分支的判定条件关键字;
        private void btnInsertKeyWord_Click(object sender, EventArgs e)
        {
            if (curDefStateBranch != null)
            {
                // The dialog opens with the current expression trimmed and lists every keyword
                // type; only an OK result replaces the text box, so Cancel keeps the expression
                // unchanged.
                fmSelKeyWord selWord = new fmSelKeyWord(curDefStateBranch.dBSource);
                selWord.KeyWord = txtConditionExp.Text.Trim();
                selWord.KeyWordType = enSelectType.AllKeyWord;
                selWord.ShowDialog();
                if (DialogResult.OK == selWord.DialogResult)
                {
                    txtConditionExp.Text = selWord.KeyWord;
                }
                selWord.Dispose();
            }
        }
        //插入拥有此工作状态的角色关键字
        private void btnRole_Click(object sender, EventArgs e)
        {
            if (curDefWorkState != null)
            {
                // Role boxes offer only user keywords; the chosen keyword replaces the whole
                // trimmed text on OK.
                fmSelKeyWord selWord = new fmSelKeyWord(curDefWorkState.dBSource);
                selWord.KeyWord = txtRole.Text.Trim();
                selWord.KeyWordType = enSelectType.UserKeyWord;
                selWord.ShowDialog();
                if (selWord.DialogResult == DialogResult.OK)
                {
                    txtRole.Text = selWord.KeyWord;
                }
                selWord.Dispose();
            }
        }
        //插入替代角色的关键字
        private void btnReplaceRole_Click(object sender, EventArgs e)
        {
            if (curDefWorkState != null)
            {
                // Works the same way as btnRole_Click, but writes to the replacement-role box.
                fmSelKeyWord selWord = new fmSelKeyWord(curDefWorkState.dBSource);
                selWord.KeyWord = txtReplaceRole.Text.Trim();
                selWord.KeyWordType = enSelectType.UserKeyWord;
                selWord.ShowDialog();
                if (selWord.DialogResult == DialogResult.OK)
                {
                    txtReplaceRole.Text = selWord.KeyWord;
                }
                selWord.Dispose();
            }
        }
        //增加工作状态的条件表达式
        private void btnAddCondition_Click(object sender, EventArgs e)
        {
            if (curDefWorkState != null)
            {
                // The null third argument asks the dialog for a new condition; after it closes, an
                // Index of 0 is taken to mean nothing was entered, and no row is added.
                fmStateCondition fmStateCond = new fmStateCondition(curDefWorkState.dBSource, curDefWorkState, null);
                fmStateCond.ShowDialog();
                if (fmStateCond.StateCondtion.Index != 0)
                {
                    // All four string parts must be non-null before a row is added; otherwise a
                    // warning is shown and nothing changes.
                    if (fmStateCond.StateCondtion.KeyWord != null && fmStateCond.StateCondtion.StateCode != null &&
                        fmStateCond.StateCondtion.StateDesc != null && fmStateCond.StateCondtion.Value != null)
                    {
                        // This handler changes only lsvCondition; the row's Tag keeps the returned
                        // condition in the same column order as ShowDefWorkStateInfo.
                        ListViewItem item = new ListViewItem();
                        item.Text = fmStateCond.StateCondtion.KeyWord;
                        item.SubItems.Add(fmStateCond.StateCondtion.Value);
                        item.SubItems.Add(fmStateCond.StateCondtion.StateCode);
                        item.SubItems.Add(fmStateCond.StateCondtion.StateDesc);
                        item.SubItems.Add(fmStateCond.StateCondtion.Index.ToString());
                        item.Tag = fmStateCond.StateCondtion;
                        lsvCondition.Items.Add(item);
                    }
                    else
                        MessageBox.Show("关键字、代码、描述、值、索引值不能为空!", "提示", MessageBoxButtons.OK);
                }
                fmStateCond.Dispose();
            }
            else
                MessageBox.Show("当前的工作状态为空！", "提示", MessageBoxButtons.OK);

        }
        //删除工作状态的条件表达式
        private void btnDelCondition_Click(object sender, EventArgs e)
        {
            // Acts only on the first selected row, and only when a work state with a condition
            // list is shown and the user confirms.
            if (lsvCondition.SelectedItems.Count > 0 && curDefWorkState != null && curDefWorkState.ConditionList != null)
            {
                if (MessageBox.Show("是否删除选中的条件表达式?", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // The condition list is taken, has the selected condition removed by value, is
                    // assigned back and then saved with Modify; the row leaves the list view only
                    // after Modify returns true.
                    List<stStateCondition> listTemp = curDefWorkState.ConditionList;
                    listTemp.Remove((stStateCondition)lsvCondition.SelectedItems[0].Tag);
                    curDefWorkState.ConditionList = listTemp;
                    if (!curDefWorkState.Modify())
                    {
                        MessageBox.Show("删除失败!", "提示", MessageBoxButtons.OK);
                    }
                    else
                    {
                        lsvCondition.SelectedItems[0].Remove();
                    }
                }
            }
        }
        //修改日常分支;
        private void btnDSBModify_Click(object sender, EventArgs e)
        {
            if (curDefStateBranch != null)
            {
                // Code, condition and description are trimmed before they are stored, but the
                // default audit text is stored as typed; the current and next work state boxes are
                // not written back.
                curDefStateBranch.O_Code = txtBranchCode.Text.Trim();
                curDefStateBranch.O_Condition = txtConditionExp.Text.Trim();
                curDefStateBranch.O_Description = txtBranchDesc.Text.Trim();
                curDefStateBranch.O_NextIsNewState = this.cbIsNewNextState.Checked;
                curDefStateBranch.O_Users1 = this.txtDefaultAudit.Text;
                if (!curDefStateBranch.Modify())
                {
                    MessageBox.Show("修改失败!", "提示");
                }
                else MessageBox.Show("修改成功", "提示", MessageBoxButtons.OK);
            }
        }
        //修改工作状态;
        private void btnDWSModify_Click(object sender, EventArgs e)
        {
            if (curDefWorkState != null)
            {
                curDefWorkState.O_Code = txtCode.Text.Trim();
                curDefWorkState.O_Description = txtDesc.Text.Trim();

                int iIndex;
                // The index changes only when the trimmed text is non-empty, passes IsNumeric and
                // parses as an int; for example "12" stores 12, while "", "-3" or " 1 2" keep the
                // previous index.
                if (txtIndex.Text.Trim().Length > 0 && IsNumeric(txtIndex.Text.Trim()) && int.TryParse(txtIndex.Text.Trim(), out iIndex))
                {
                    curDefWorkState.O_Index = iIndex;
                }
                // The rights mask is read back from the shared ucRight control that
                // ShowDefWorkStateInfo loaded.
                curDefWorkState.O_mask = m_ucright.Mask;
                curDefWorkState.O_ReplaceRole = txtReplaceRole.Text.Trim();
                curDefWorkState.O_Role = txtRole.Text.Trim();
                curDefWorkState.O_Union = chkUnionRole.Checked;
                curDefWorkState.StartSelectUser = this.ckSelUsersOnStart.Checked;
                // The icon and default audit list are stored untrimmed, unlike the code,
                // description and role fields above.
                curDefWorkState.ICON = txtICON.Text;
                curDefWorkState.DefualtAuditList = txtDefaulAudit.Text;
                int iWorkTime;
                if (txtWorkTime.Text.Trim().Length > 0 && IsNumeric(txtWorkTime.Text.Trim()) && int.TryParse(txtWorkTime.Text.Trim(), out iWorkTime))
                {
                    // IsNumeric does not limit the length, so digit strings outside the int range,
                    // such as "99999999999", fail TryParse and are ignored.
                    curDefWorkState.O_WorkingTime = iWorkTime;
                }
                // Every field above is assigned before Modify, so a failed save still leaves the
                // in-memory object holding the edited values.
                if (!curDefWorkState.Modify())
                {
                    MessageBox.Show("修改失败!", "提示");
                }
                else MessageBox.Show("修改成功", "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Returns true only for a non-empty string in which every character is numeric as
        /// Char.IsNumber defines it, so a minus sign, a space or a decimal point gives false.
        /// </summary>
        public static bool IsNumeric(string str)
        {
            if (str == null || str.Length == 0)
                return false;
            foreach (char c in str)
            {
                // Char.IsNumber also accepts characters such as superscript two, so callers pair
                // this check with int.TryParse, which rejects those.
                if (!Char.IsNumber(c))
                {
                    return false;
                }
            }
            return true;
        }
        #region 消息时间函数
        //字段添加UserMgsSetInfo控件内容并前面修改界面属性
        private void ShowDefUserMessageInfo(DefUserMessage defusermsg)
        {
            try
            {
                if (defusermsg != null)
                {
                    // Every control is enabled first, and then Cancel and the code box are turned
                    // off, so an existing message's code cannot be changed here.
                    SetCtrlEnable1();
                    this.btnUserMessageCancel.Enabled = false;
                    txtUserMessageBody.Text = defusermsg.O_Message;
                    txtUserMessageCCUser.Text = defusermsg.O_ccUser;
                    txtUserMessageCode.Text = defusermsg.O_Code;
                    txtUserMessageDesc.Text = defusermsg.O_Description;
                    txtUserMessageSentUser.Text = defusermsg.O_sentUser;
                    // The message title box shows the O_Project property of the message.
                    txtUserMessageTitle.Text = defusermsg.O_Project;
                    chkUserMessageAttach.Checked = (bool)defusermsg.O_attachFile;
                    txtAutoRunCond.Text = defusermsg.O_Condition;
                    txtUserMessageCode.Enabled = false;
                }
                else
                {
                    // With no message, everything is disabled except New, so the only action left
                    // is to start a new message.
                    SetCtrlDisable1();
                    this.btnUserMessageNew.Enabled = true;
                    ClearCtrl1();
                }
                // Runs in both branches, so the New button's caption goes back to its default
                // after any display.
                btnUserMessageNew.Text = "新建";
            }
            catch (Exception e)
            {
                // Any error while the fields are filled is shown to the user as a stack trace
                // instead of being thrown to the caller.
                MessageBox.Show(e.StackTrace, "提示", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// 所有可修改的
        /// </summary>
        public void SetCtrlEnable1()
        {
            // Enables every input and button on the user message tab, including New, Modify,
            // Delete and Cancel; callers that need some of them off, as ShowDefUserMessageInfo
            // does, must disable those afterwards.
            txtUserMessageCode.Enabled = true;
            txtUserMessageBody.Enabled = true;
            txtUserMessageCCUser.Enabled = true;
            txtUserMessageDesc.Enabled = true;
            txtUserMessageSentUser.Enabled = true;
            txtUserMessageTitle.Enabled = true;
            txtAutoRunCond.Enabled = true;
            chkUserMessageAttach.Enabled = true;
            btnCCUser.Enabled = true;
            btnSentUser.Enabled = true;
            btnUserMessageBody.Enabled = true;
            btnUserMessageCancel.Enabled = true;
            btnUserMessageDel.Enabled = true;
            btnUserMessageModify.Enabled = true;
            btnUserMessageNew.Enabled = true;
            btnUserMessageTitle.Enabled = true;
        }
        #endregion
        #endregion
    }
}

namespace MELNOVO.CDMS.Common
{
    partial class ucDWFInfo
    {
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDWFInfo));
            this.txtTaskType_Task = new System.Windows.Forms.TextBox();
            this.txtCode_PlugIn = new System.Windows.Forms.TextBox();
            this.btNewWorkPlugIn = new System.Windows.Forms.Button();
            this.tbWFCtrl = new System.Windows.Forms.TabControl();
            this.tpBranchCommon = new System.Windows.Forms.TabPage();
            this.txtDefaultAudit = new System.Windows.Forms.TextBox();
            this.label56 = new System.Windows.Forms.Label();
            this.cbIsNewNextState = new System.Windows.Forms.CheckBox();
            this.txtNextWorkState = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCurWorkState = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnDSBModify = new System.Windows.Forms.Button();
            this.btnInsertKeyWord = new System.Windows.Forms.Button();
            this.txtConditionExp = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBranchDesc = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBranchCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpBranchAct = new System.Windows.Forms.TabPage();
            this.tbActionCtrl = new System.Windows.Forms.TabControl();
            this.tpUserMessage = new System.Windows.Forms.TabPage();
            this.txtAutoRunCond = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtUserMessageCode = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btnCCUser = new System.Windows.Forms.Button();
            this.btnSentUser = new System.Windows.Forms.Button();
            this.btnUserMessageBody = new System.Windows.Forms.Button();
            this.btnUserMessageTitle = new System.Windows.Forms.Button();
            this.btnUserMessageCancel = new System.Windows.Forms.Button();
            this.btnUserMessageDel = new System.Windows.Forms.Button();
            this.btnUserMessageModify = new System.Windows.Forms.Button();
            this.btnUserMessageNew = new System.Windows.Forms.Button();
            this.chkUserMessageAttach = new System.Windows.Forms.CheckBox();
            this.txtUserMessageBody = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtUserMessageTitle = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtUserMessageCCUser = new System.Windows.Forms.TextBox();
            this.lblCC = new System.Windows.Forms.Label();
            this.txtUserMessageSentUser = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtUserMessageDesc = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tpOutFile = new System.Windows.Forms.TabPage();
            this.txtAutoRunCond2 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtOutFileCode = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.btnOutputComputer = new System.Windows.Forms.Button();
            this.txtOutputToAimComputer = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.btnOutFileName = new System.Windows.Forms.Button();
            this.txtOutFileName = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.btnOutFileCancel = new System.Windows.Forms.Button();
            this.btnOutFileDelete = new System.Windows.Forms.Button();
            this.btnOutFileModify = new System.Windows.Forms.Button();
            this.btnOutFileNew = new System.Windows.Forms.Button();
            this.cmbOutFilePahType = new System.Windows.Forms.ComboBox();
            this.lblProjectType = new System.Windows.Forms.Label();
            this.cmbOutFileFileType = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.btnOutFileFixPath = new System.Windows.Forms.Button();
            this.txtOutFileFixPath = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btnOutFileActPath = new System.Windows.Forms.Button();
            this.txtOutFileActPath = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtOutFileDesc = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tpSQL = new System.Windows.Forms.TabPage();
            this.txtAutoRunCond3 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtDefExecuteSQLCode = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtSQLDesc = new System.Windows.Forms.TextBox();
            this.txtSQLADOConStr = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.btnSQLDelete = new System.Windows.Forms.Button();
            this.label27 = new System.Windows.Forms.Label();
            this.btnSQLSelect = new System.Windows.Forms.Button();
            this.btnSQLInsert = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.btnSQLUpdate = new System.Windows.Forms.Button();
            this.btnSQLCancel = new System.Windows.Forms.Button();
            this.btnSQLDel = new System.Windows.Forms.Button();
            this.btnSQLModify = new System.Windows.Forms.Button();
            this.btnSQLNew = new System.Windows.Forms.Button();
            this.tpLogicProject = new System.Windows.Forms.TabPage();
            this.btnSelUserDesktop = new System.Windows.Forms.Button();
            this.txtUserDesktop = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtAutoRunCond4 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.txtLogicProjectCode = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.cmbLogicProjectType = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.btnLoginProjectPK = new System.Windows.Forms.Button();
            this.txtLoginProjectKeyword = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.btnLoginProjecExp = new System.Windows.Forms.Button();
            this.btnCancelDefLogicProject = new System.Windows.Forms.Button();
            this.btnDelDefLogicProject = new System.Windows.Forms.Button();
            this.btnSaveLogicProject = new System.Windows.Forms.Button();
            this.btnNewLogicProject = new System.Windows.Forms.Button();
            this.txtLoginProjectDescExp = new System.Windows.Forms.TextBox();
            this.txtLoginProjectCodeExp = new System.Windows.Forms.TextBox();
            this.txtLoginProjectDesc = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.tpWorkPlugIns = new System.Windows.Forms.TabPage();
            this.ckStartRun_PlugIn = new System.Windows.Forms.CheckBox();
            this.label52 = new System.Windows.Forms.Label();
            this.txtNote_PlugIn = new System.Windows.Forms.TextBox();
            this.txtHTTP_PlugIn = new System.Windows.Forms.TextBox();
            this.txtDLL_PlugIn = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDesc_PlugIn = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.btCancelWorkPlugIn = new System.Windows.Forms.Button();
            this.btSaveWorkPlugIn = new System.Windows.Forms.Button();
            this.btDelWorkPlug = new System.Windows.Forms.Button();
            this.tpTask = new System.Windows.Forms.TabPage();
            this.btTaskCCUser = new System.Windows.Forms.Button();
            this.btTaskRelateUser = new System.Windows.Forms.Button();
            this.btTaskUser = new System.Windows.Forms.Button();
            this.btTaskDirector = new System.Windows.Forms.Button();
            this.txtCCUser_Task = new System.Windows.Forms.TextBox();
            this.txtRelateUser_Task = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.txtNote_Task = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.cbLevel_Task = new System.Windows.Forms.ComboBox();
            this.label50 = new System.Windows.Forms.Label();
            this.txtTopics_Task = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.txtPlanTime_Task = new System.Windows.Forms.TextBox();
            this.txtPlanFinishDate_Task = new System.Windows.Forms.TextBox();
            this.txtPlanStartDate_Task = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.txtUser_Task = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.txtDirector_Task = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.txtContent_Task = new System.Windows.Forms.TextBox();
            this.txtCode_Task = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.txtDesc_Task = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.btCancelTask = new System.Windows.Forms.Button();
            this.btSaveTask = new System.Windows.Forms.Button();
            this.btDelTask = new System.Windows.Forms.Button();
            this.btNewTask = new System.Windows.Forms.Button();
            this.lsvObjectList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tpWFState = new System.Windows.Forms.TabPage();
            this.txtDefaulAudit = new System.Windows.Forms.TextBox();
            this.txtICON = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ckSelUsersOnStart = new System.Windows.Forms.CheckBox();
            this.btnDWSModify = new System.Windows.Forms.Button();
            this.txtWorkTime = new System.Windows.Forms.TextBox();
            this.lblWorkTime = new System.Windows.Forms.Label();
            this.chkAutoJump = new System.Windows.Forms.CheckBox();
            this.txtIndex = new System.Windows.Forms.TextBox();
            this.lblIndex = new System.Windows.Forms.Label();
            this.btnReplaceRole = new System.Windows.Forms.Button();
            this.txtReplaceRole = new System.Windows.Forms.TextBox();
            this.lblReplaceRole = new System.Windows.Forms.Label();
            this.btnRole = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.chkUnionRole = new System.Windows.Forms.CheckBox();
            this.txtRole = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtDesc = new System.Windows.Forms.TextBox();
            this.lblDesc = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.tpWFSCondition = new System.Windows.Forms.TabPage();
            this.btnAddCondition = new System.Windows.Forms.Button();
            this.btnDelCondition = new System.Windows.Forms.Button();
            this.lsvCondition = new System.Windows.Forms.ListView();
            this.colKeyword = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colDesc = new System.Windows.Forms.ColumnHeader();
            this.colIndex = new System.Windows.Forms.ColumnHeader();
            this.tbWFCtrl.SuspendLayout();
            this.tpBranchCommon.SuspendLayout();
            this.tpBranchAct.SuspendLayout();
            this.tbActionCtrl.SuspendLayout();
            this.tpUserMessage.SuspendLayout();
            this.tpOutFile.SuspendLayout();
            this.tpSQL.SuspendLayout();
            this.tpLogicProject.SuspendLayout();
            this.tpWorkPlugIns.SuspendLayout();
            this.tpTask.SuspendLayout();
            this.tpWFState.SuspendLayout();
            this.tpWFSCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTaskType_Task
            // 
            this.txtTaskType_Task.Location = new System.Drawing.Point(431, 127);
            this.txtTaskType_Task.Name = "txtTaskType_Task";
            this.txtTaskType_Task.Size = new System.Drawing.Size(235, 21);
            this.txtTaskType_Task.TabIndex = 75;
            // 
            // txtCode_PlugIn
            // 
            this.txtCode_PlugIn.Location = new System.Drawing.Point(91, 12);
            this.txtCode_PlugIn.Name = "txtCode_PlugIn";
            this.txtCode_PlugIn.Size = new System.Drawing.Size(578, 21);
            this.txtCode_PlugIn.TabIndex = 54;
            // 
            // btNewWorkPlugIn
            // 
            this.btNewWorkPlugIn.Location = new System.Drawing.Point(13, 248);
            this.btNewWorkPlugIn.Name = "btNewWorkPlugIn";
            this.btNewWorkPlugIn.Size = new System.Drawing.Size(75, 23);
            this.btNewWorkPlugIn.TabIndex = 0;
            this.btNewWorkPlugIn.Text = "新建";
            this.btNewWorkPlugIn.UseVisualStyleBackColor = true;
            this.btNewWorkPlugIn.Click += new System.EventHandler(this.OnClickButtonNewWorkPlugIn);
            // 
            // tbWFCtrl
            // 
            this.tbWFCtrl.Controls.Add(this.tpBranchCommon);
            this.tbWFCtrl.Controls.Add(this.tpBranchAct);
            this.tbWFCtrl.Controls.Add(this.tpWFState);
            this.tbWFCtrl.Controls.Add(this.tpWFSCondition);
            this.tbWFCtrl.Location = new System.Drawing.Point(0, 0);
            this.tbWFCtrl.Name = "tbWFCtrl";
            this.tbWFCtrl.SelectedIndex = 0;
            this.tbWFCtrl.Size = new System.Drawing.Size(750, 553);
            this.tbWFCtrl.TabIndex = 0;
            // 
            // tpBranchCommon
            // 
            this.tpBranchCommon.Controls.Add(this.txtDefaultAudit);
            this.tpBranchCommon.Controls.Add(this.label56);
            this.tpBranchCommon.Controls.Add(this.cbIsNewNextState);
            this.tpBranchCommon.Controls.Add(this.txtNextWorkState);
            this.tpBranchCommon.Controls.Add(this.label5);
            this.tpBranchCommon.Controls.Add(this.txtCurWorkState);
            this.tpBranchCommon.Controls.Add(this.label3);
            this.tpBranchCommon.Controls.Add(this.btnDSBModify);
            this.tpBranchCommon.Controls.Add(this.btnInsertKeyWord);
            this.tpBranchCommon.Controls.Add(this.txtConditionExp);
            this.tpBranchCommon.Controls.Add(this.label8);
            this.tpBranchCommon.Controls.Add(this.txtBranchDesc);
            this.tpBranchCommon.Controls.Add(this.label2);
            this.tpBranchCommon.Controls.Add(this.txtBranchCode);
            this.tpBranchCommon.Controls.Add(this.label1);
            this.tpBranchCommon.Location = new System.Drawing.Point(4, 22);
            this.tpBranchCommon.Name = "tpBranchCommon";
            this.tpBranchCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tpBranchCommon.Size = new System.Drawing.Size(742, 527);
            this.tpBranchCommon.TabIndex = 0;
            this.tpBranchCommon.Text = "分支";
            this.tpBranchCommon.UseVisualStyleBackColor = true;
            // 
            // txtDefaultAudit
            // 
            this.txtDefaultAudit.Location = new System.Drawing.Point(83, 213);
            this.txtDefaultAudit.Multiline = true;
            this.txtDefaultAudit.Name = "txtDefaultAudit";
            this.txtDefaultAudit.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDefaultAudit.Size = new System.Drawing.Size(600, 50);
            this.txtDefaultAudit.TabIndex = 30;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(3, 198);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(83, 12);
            this.label56.TabIndex = 29;
            this.label56.Text = "默认校审意见:";
            // 
            // cbIsNewNextState
            // 
            this.cbIsNewNextState.AutoSize = true;
            this.cbIsNewNextState.Location = new System.Drawing.Point(83, 95);
            this.cbIsNewNextState.Name = "cbIsNewNextState";
            this.cbIsNewNextState.Size = new System.Drawing.Size(120, 16);
            this.cbIsNewNextState.TabIndex = 28;
            this.cbIsNewNextState.Text = "是否新建下一状态";
            this.cbIsNewNextState.UseVisualStyleBackColor = true;
            // 
            // txtNextWorkState
            // 
            this.txtNextWorkState.Enabled = false;
            this.txtNextWorkState.Location = new System.Drawing.Point(414, 57);
            this.txtNextWorkState.Name = "txtNextWorkState";
            this.txtNextWorkState.Size = new System.Drawing.Size(270, 21);
            this.txtNextWorkState.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(348, 61);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 26;
            this.label5.Text = "下一状态:";
            // 
            // txtCurWorkState
            // 
            this.txtCurWorkState.Enabled = false;
            this.txtCurWorkState.Location = new System.Drawing.Point(83, 58);
            this.txtCurWorkState.Name = "txtCurWorkState";
            this.txtCurWorkState.Size = new System.Drawing.Size(246, 21);
            this.txtCurWorkState.TabIndex = 25;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 24;
            this.label3.Text = "当前状态:";
            // 
            // btnDSBModify
            // 
            this.btnDSBModify.Location = new System.Drawing.Point(6, 284);
            this.btnDSBModify.Name = "btnDSBModify";
            this.btnDSBModify.Size = new System.Drawing.Size(75, 23);
            this.btnDSBModify.TabIndex = 20;
            this.btnDSBModify.Text = "保存修改";
            this.btnDSBModify.UseVisualStyleBackColor = true;
            this.btnDSBModify.Click += new System.EventHandler(this.btnDSBModify_Click);
            // 
            // btnInsertKeyWord
            // 
            this.btnInsertKeyWord.Location = new System.Drawing.Point(608, 109);
            this.btnInsertKeyWord.Name = "btnInsertKeyWord";
            this.btnInsertKeyWord.Size = new System.Drawing.Size(75, 23);
            this.btnInsertKeyWord.TabIndex = 18;
            this.btnInsertKeyWord.Text = "插入关键字";
            this.btnInsertKeyWord.UseVisualStyleBackColor = true;
            this.btnInsertKeyWord.Click += new System.EventHandler(this.btnInsertKeyWord_Click);
            // 
            // txtConditionExp
            // 
            this.txtConditionExp.Location = new System.Drawing.Point(83, 138);
            this.txtConditionExp.Multiline = true;
            this.txtConditionExp.Name = "txtConditionExp";
            this.txtConditionExp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtConditionExp.Size = new System.Drawing.Size(600, 48);
            this.txtConditionExp.TabIndex = 17;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 120);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 12);
            this.label8.TabIndex = 16;
            this.label8.Text = "条件表达式:";
            // 
            // txtBranchDesc
            // 
            this.txtBranchDesc.Location = new System.Drawing.Point(413, 13);
            this.txtBranchDesc.Name = "txtBranchDesc";
            this.txtBranchDesc.Size = new System.Drawing.Size(270, 21);
            this.txtBranchDesc.TabIndex = 3;
            this.txtBranchDesc.Text = " ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(372, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "描述:";
            // 
            // txtBranchCode
            // 
            this.txtBranchCode.Location = new System.Drawing.Point(83, 16);
            this.txtBranchCode.Name = "txtBranchCode";
            this.txtBranchCode.Size = new System.Drawing.Size(246, 21);
            this.txtBranchCode.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(42, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "代码:";
            // 
            // tpBranchAct
            // 
            this.tpBranchAct.Controls.Add(this.tbActionCtrl);
            this.tpBranchAct.Controls.Add(this.lsvObjectList);
            this.tpBranchAct.Location = new System.Drawing.Point(4, 22);
            this.tpBranchAct.Name = "tpBranchAct";
            this.tpBranchAct.Padding = new System.Windows.Forms.Padding(3);
            this.tpBranchAct.Size = new System.Drawing.Size(742, 527);
            this.tpBranchAct.TabIndex = 1;
            this.tpBranchAct.Text = "动作";
            this.tpBranchAct.UseVisualStyleBackColor = true;
            // 
            // tbActionCtrl
            // 
            this.tbActionCtrl.Controls.Add(this.tpUserMessage);
            this.tbActionCtrl.Controls.Add(this.tpOutFile);
            this.tbActionCtrl.Controls.Add(this.tpSQL);
            this.tbActionCtrl.Controls.Add(this.tpLogicProject);
            this.tbActionCtrl.Controls.Add(this.tpWorkPlugIns);
            this.tbActionCtrl.Controls.Add(this.tpTask);
            this.tbActionCtrl.Location = new System.Drawing.Point(3, 92);
            this.tbActionCtrl.Name = "tbActionCtrl";
            this.tbActionCtrl.SelectedIndex = 0;
            this.tbActionCtrl.Size = new System.Drawing.Size(743, 364);
            this.tbActionCtrl.TabIndex = 2;
            // 
            // tpUserMessage
            // 
            this.tpUserMessage.Controls.Add(this.txtAutoRunCond);
            this.tpUserMessage.Controls.Add(this.label11);
            this.tpUserMessage.Controls.Add(this.txtUserMessageCode);
            this.tpUserMessage.Controls.Add(this.label12);
            this.tpUserMessage.Controls.Add(this.btnCCUser);
            this.tpUserMessage.Controls.Add(this.btnSentUser);
            this.tpUserMessage.Controls.Add(this.btnUserMessageBody);
            this.tpUserMessage.Controls.Add(this.btnUserMessageTitle);
            this.tpUserMessage.Controls.Add(this.btnUserMessageCancel);
            this.tpUserMessage.Controls.Add(this.btnUserMessageDel);
            this.tpUserMessage.Controls.Add(this.btnUserMessageModify);
            this.tpUserMessage.Controls.Add(this.btnUserMessageNew);
            this.tpUserMessage.Controls.Add(this.chkUserMessageAttach);
            this.tpUserMessage.Controls.Add(this.txtUserMessageBody);
            this.tpUserMessage.Controls.Add(this.label13);
            this.tpUserMessage.Controls.Add(this.txtUserMessageTitle);
            this.tpUserMessage.Controls.Add(this.label14);
            this.tpUserMessage.Controls.Add(this.txtUserMessageCCUser);
            this.tpUserMessage.Controls.Add(this.lblCC);
            this.tpUserMessage.Controls.Add(this.txtUserMessageSentUser);
            this.tpUserMessage.Controls.Add(this.label15);
            this.tpUserMessage.Controls.Add(this.txtUserMessageDesc);
            this.tpUserMessage.Controls.Add(this.label16);
            this.tpUserMessage.Location = new System.Drawing.Point(4, 22);
            this.tpUserMessage.Name = "tpUserMessage";
            this.tpUserMessage.Padding = new System.Windows.Forms.Padding(3);
            this.tpUserMessage.Size = new System.Drawing.Size(735, 338);
            this.tpUserMessage.TabIndex = 0;
            this.tpUserMessage.Text = "定义用户消息";
            this.tpUserMessage.UseVisualStyleBackColor = true;
            // 
            // txtAutoRunCond
            // 
            this.txtAutoRunCond.Location = new System.Drawing.Point(88, 187);
            this.txtAutoRunCond.Multiline = true;
            this.txtAutoRunCond.Name = "txtAutoRunCond";
            this.txtAutoRunCond.Size = new System.Drawing.Size(578, 42);
            this.txtAutoRunCond.TabIndex = 54;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 190);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(83, 12);
            this.label11.TabIndex = 55;
            this.label11.Text = "自动执行条件:";
            // 
            // txtUserMessageCode
            // 
            this.txtUserMessageCode.Location = new System.Drawing.Point(88, 10);
            this.txtUserMessageCode.Name = "txtUserMessageCode";
            this.txtUserMessageCode.Size = new System.Drawing.Size(578, 21);
            this.txtUserMessageCode.TabIndex = 33;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(7, 19);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 53;
            this.label12.Text = "*代码:";
            // 
            // btnCCUser
            // 
            this.btnCCUser.Location = new System.Drawing.Point(624, 62);
            this.btnCCUser.Name = "btnCCUser";
            this.btnCCUser.Size = new System.Drawing.Size(42, 23);
            this.btnCCUser.TabIndex = 41;
            this.btnCCUser.Text = "添加";
            this.btnCCUser.UseVisualStyleBackColor = true;
            this.btnCCUser.Click += new System.EventHandler(this.btnCCUser_Click);
            // 
            // btnSentUser
            // 
            this.btnSentUser.Location = new System.Drawing.Point(325, 62);
            this.btnSentUser.Name = "btnSentUser";
            this.btnSentUser.Size = new System.Drawing.Size(42, 23);
            this.btnSentUser.TabIndex = 38;
            this.btnSentUser.Text = "添加";
            this.btnSentUser.UseVisualStyleBackColor = true;
            this.btnSentUser.Click += new System.EventHandler(this.btnSentUser_Click);
            // 
            // btnUserMessageBody
            // 
            this.btnUserMessageBody.Location = new System.Drawing.Point(625, 120);
            this.btnUserMessageBody.Name = "btnUserMessageBody";
            this.btnUserMessageBody.Size = new System.Drawing.Size(42, 23);
            this.btnUserMessageBody.TabIndex = 45;
            this.btnUserMessageBody.Text = "...";
            this.btnUserMessageBody.UseVisualStyleBackColor = true;
            this.btnUserMessageBody.Click += new System.EventHandler(this.btnUserMessageBody_Click);
            // 
            // btnUserMessageTitle
            // 
            this.btnUserMessageTitle.Location = new System.Drawing.Point(625, 91);
            this.btnUserMessageTitle.Name = "btnUserMessageTitle";
            this.btnUserMessageTitle.Size = new System.Drawing.Size(42, 23);
            this.btnUserMessageTitle.TabIndex = 43;
            this.btnUserMessageTitle.Text = "...";
            this.btnUserMessageTitle.UseVisualStyleBackColor = true;
            this.btnUserMessageTitle.Click += new System.EventHandler(this.btnUserMessageTitle_Click);
            // 
            // btnUserMessageCancel
            // 
            this.btnUserMessageCancel.Location = new System.Drawing.Point(250, 245);
            this.btnUserMessageCancel.Name = "btnUserMessageCancel";
            this.btnUserMessageCancel.Size = new System.Drawing.Size(75, 23);
            this.btnUserMessageCancel.TabIndex = 52;
            this.btnUserMessageCancel.Text = "取消";
            this.btnUserMessageCancel.UseVisualStyleBackColor = true;
            this.btnUserMessageCancel.Click += new System.EventHandler(this.btnUserMessageCancel_Click);
            // 
            // btnUserMessageDel
            // 
            this.btnUserMessageDel.Location = new System.Drawing.Point(88, 245);
            this.btnUserMessageDel.Name = "btnUserMessageDel";
            this.btnUserMessageDel.Size = new System.Drawing.Size(75, 23);
            this.btnUserMessageDel.TabIndex = 49;
            this.btnUserMessageDel.Text = "删除";
            this.btnUserMessageDel.UseVisualStyleBackColor = true;
            this.btnUserMessageDel.Click += new System.EventHandler(this.btnUserMessageDel_Click);
            // 
            // btnUserMessageModify
            // 
            this.btnUserMessageModify.Location = new System.Drawing.Point(169, 245);
            this.btnUserMessageModify.Name = "btnUserMessageModify";
            this.btnUserMessageModify.Size = new System.Drawing.Size(75, 23);
            this.btnUserMessageModify.TabIndex = 51;
            this.btnUserMessageModify.Text = "保存";
            this.btnUserMessageModify.UseVisualStyleBackColor = true;
            this.btnUserMessageModify.Click += new System.EventHandler(this.btnUserMessageModify_Click);
            // 
            // btnUserMessageNew
            // 
            this.btnUserMessageNew.Location = new System.Drawing.Point(7, 245);
            this.btnUserMessageNew.Name = "btnUserMessageNew";
            this.btnUserMessageNew.Size = new System.Drawing.Size(75, 23);
            this.btnUserMessageNew.TabIndex = 48;
            this.btnUserMessageNew.Text = "新建";
            this.btnUserMessageNew.UseVisualStyleBackColor = true;
            this.btnUserMessageNew.Click += new System.EventHandler(this.btnUserMessageNew_Click);
            // 
            // chkUserMessageAttach
            // 
            this.chkUserMessageAttach.AutoSize = true;
            this.chkUserMessageAttach.Location = new System.Drawing.Point(9, 159);
            this.chkUserMessageAttach.Name = "chkUserMessageAttach";
            this.chkUserMessageAttach.Size = new System.Drawing.Size(48, 16);
            this.chkUserMessageAttach.TabIndex = 50;
            this.chkUserMessageAttach.Text = "附件";
            this.chkUserMessageAttach.UseVisualStyleBackColor = true;
            // 
            // txtUserMessageBody
            // 
            this.txtUserMessageBody.Location = new System.Drawing.Point(88, 118);
            this.txtUserMessageBody.Multiline = true;
            this.txtUserMessageBody.Name = "txtUserMessageBody";
            this.txtUserMessageBody.Size = new System.Drawing.Size(531, 60);
            this.txtUserMessageBody.TabIndex = 46;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(7, 131);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 12);
            this.label13.TabIndex = 47;
            this.label13.Text = "邮件内容:";
            // 
            // txtUserMessageTitle
            // 
            this.txtUserMessageTitle.Location = new System.Drawing.Point(89, 91);
            this.txtUserMessageTitle.Name = "txtUserMessageTitle";
            this.txtUserMessageTitle.Size = new System.Drawing.Size(530, 21);
            this.txtUserMessageTitle.TabIndex = 37;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(7, 102);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 12);
            this.label14.TabIndex = 44;
            this.label14.Text = "*邮件主题:";
            // 
            // txtUserMessageCCUser
            // 
            this.txtUserMessageCCUser.Location = new System.Drawing.Point(413, 64);
            this.txtUserMessageCCUser.Name = "txtUserMessageCCUser";
            this.txtUserMessageCCUser.Size = new System.Drawing.Size(205, 21);
            this.txtUserMessageCCUser.TabIndex = 40;
            // 
            // lblCC
            // 
            this.lblCC.AutoSize = true;
            this.lblCC.Location = new System.Drawing.Point(373, 73);
            this.lblCC.Name = "lblCC";
            this.lblCC.Size = new System.Drawing.Size(35, 12);
            this.lblCC.TabIndex = 42;
            this.lblCC.Text = "抄送:";
            // 
            // txtUserMessageSentUser
            // 
            this.txtUserMessageSentUser.Location = new System.Drawing.Point(88, 64);
            this.txtUserMessageSentUser.Name = "txtUserMessageSentUser";
            this.txtUserMessageSentUser.Size = new System.Drawing.Size(231, 21);
            this.txtUserMessageSentUser.TabIndex = 35;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(7, 73);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 39;
            this.label15.Text = "*收件人:";
            // 
            // txtUserMessageDesc
            // 
            this.txtUserMessageDesc.Location = new System.Drawing.Point(88, 37);
            this.txtUserMessageDesc.Name = "txtUserMessageDesc";
            this.txtUserMessageDesc.Size = new System.Drawing.Size(578, 21);
            this.txtUserMessageDesc.TabIndex = 34;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(7, 46);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 12);
            this.label16.TabIndex = 36;
            this.label16.Text = "*描述:";
            // 
            // tpOutFile
            // 
            this.tpOutFile.Controls.Add(this.txtAutoRunCond2);
            this.tpOutFile.Controls.Add(this.label17);
            this.tpOutFile.Controls.Add(this.txtOutFileCode);
            this.tpOutFile.Controls.Add(this.label18);
            this.tpOutFile.Controls.Add(this.btnOutputComputer);
            this.tpOutFile.Controls.Add(this.txtOutputToAimComputer);
            this.tpOutFile.Controls.Add(this.label19);
            this.tpOutFile.Controls.Add(this.btnOutFileName);
            this.tpOutFile.Controls.Add(this.txtOutFileName);
            this.tpOutFile.Controls.Add(this.label20);
            this.tpOutFile.Controls.Add(this.btnOutFileCancel);
            this.tpOutFile.Controls.Add(this.btnOutFileDelete);
            this.tpOutFile.Controls.Add(this.btnOutFileModify);
            this.tpOutFile.Controls.Add(this.btnOutFileNew);
            this.tpOutFile.Controls.Add(this.cmbOutFilePahType);
            this.tpOutFile.Controls.Add(this.lblProjectType);
            this.tpOutFile.Controls.Add(this.cmbOutFileFileType);
            this.tpOutFile.Controls.Add(this.label21);
            this.tpOutFile.Controls.Add(this.btnOutFileFixPath);
            this.tpOutFile.Controls.Add(this.txtOutFileFixPath);
            this.tpOutFile.Controls.Add(this.label22);
            this.tpOutFile.Controls.Add(this.btnOutFileActPath);
            this.tpOutFile.Controls.Add(this.txtOutFileActPath);
            this.tpOutFile.Controls.Add(this.label23);
            this.tpOutFile.Controls.Add(this.txtOutFileDesc);
            this.tpOutFile.Controls.Add(this.label24);
            this.tpOutFile.Location = new System.Drawing.Point(4, 22);
            this.tpOutFile.Name = "tpOutFile";
            this.tpOutFile.Padding = new System.Windows.Forms.Padding(3);
            this.tpOutFile.Size = new System.Drawing.Size(735, 338);
            this.tpOutFile.TabIndex = 1;
            this.tpOutFile.Text = "定义输出文件";
            this.tpOutFile.UseVisualStyleBackColor = true;
            // 
            // txtAutoRunCond2
            // 
            this.txtAutoRunCond2.Location = new System.Drawing.Point(88, 197);
            this.txtAutoRunCond2.Multiline = true;
            this.txtAutoRunCond2.Name = "txtAutoRunCond2";
            this.txtAutoRunCond2.Size = new System.Drawing.Size(578, 42);
            this.txtAutoRunCond2.TabIndex = 53;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(7, 203);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(83, 12);
            this.label17.TabIndex = 54;
            this.label17.Text = "自动执行条件:";
            // 
            // txtOutFileCode
            // 
            this.txtOutFileCode.Location = new System.Drawing.Point(88, 9);
            this.txtOutFileCode.Name = "txtOutFileCode";
            this.txtOutFileCode.Size = new System.Drawing.Size(578, 21);
            this.txtOutFileCode.TabIndex = 29;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(7, 18);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(41, 12);
            this.label18.TabIndex = 52;
            this.label18.Text = "*代码:";
            // 
            // btnOutputComputer
            // 
            this.btnOutputComputer.Location = new System.Drawing.Point(634, 63);
            this.btnOutputComputer.Name = "btnOutputComputer";
            this.btnOutputComputer.Size = new System.Drawing.Size(32, 23);
            this.btnOutputComputer.TabIndex = 40;
            this.btnOutputComputer.Text = "...";
            this.btnOutputComputer.UseVisualStyleBackColor = true;
            this.btnOutputComputer.Click += new System.EventHandler(this.btnOutputComputer_Click);
            // 
            // txtOutputToAimComputer
            // 
            this.txtOutputToAimComputer.Location = new System.Drawing.Point(88, 63);
            this.txtOutputToAimComputer.Name = "txtOutputToAimComputer";
            this.txtOutputToAimComputer.Size = new System.Drawing.Size(540, 21);
            this.txtOutputToAimComputer.TabIndex = 31;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(7, 72);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(77, 12);
            this.label19.TabIndex = 51;
            this.label19.Text = "*输出到电脑:";
            // 
            // btnOutFileName
            // 
            this.btnOutFileName.Location = new System.Drawing.Point(634, 168);
            this.btnOutFileName.Name = "btnOutFileName";
            this.btnOutFileName.Size = new System.Drawing.Size(32, 23);
            this.btnOutFileName.TabIndex = 44;
            this.btnOutFileName.Text = "...";
            this.btnOutFileName.UseVisualStyleBackColor = true;
            this.btnOutFileName.Click += new System.EventHandler(this.btnOutFileName_Click);
            // 
            // txtOutFileName
            // 
            this.txtOutFileName.Location = new System.Drawing.Point(88, 170);
            this.txtOutFileName.Name = "txtOutFileName";
            this.txtOutFileName.Size = new System.Drawing.Size(540, 21);
            this.txtOutFileName.TabIndex = 37;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(7, 179);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(71, 12);
            this.label20.TabIndex = 50;
            this.label20.Text = "输出文件名:";
            // 
            // btnOutFileCancel
            // 
            this.btnOutFileCancel.Location = new System.Drawing.Point(250, 245);
            this.btnOutFileCancel.Name = "btnOutFileCancel";
            this.btnOutFileCancel.Size = new System.Drawing.Size(75, 23);
            this.btnOutFileCancel.TabIndex = 49;
            this.btnOutFileCancel.Text = "取消";
            this.btnOutFileCancel.UseVisualStyleBackColor = true;
            this.btnOutFileCancel.Click += new System.EventHandler(this.btnOutFileCancel_Click);
            // 
            // btnOutFileDelete
            // 
            this.btnOutFileDelete.Location = new System.Drawing.Point(88, 245);
            this.btnOutFileDelete.Name = "btnOutFileDelete";
            this.btnOutFileDelete.Size = new System.Drawing.Size(75, 23);
            this.btnOutFileDelete.TabIndex = 47;
            this.btnOutFileDelete.Text = "删除";
            this.btnOutFileDelete.UseVisualStyleBackColor = true;
            this.btnOutFileDelete.Click += new System.EventHandler(this.btnOutFileDelete_Click);
            // 
            // btnOutFileModify
            // 
            this.btnOutFileModify.Location = new System.Drawing.Point(169, 245);
            this.btnOutFileModify.Name = "btnOutFileModify";
            this.btnOutFileModify.Size = new System.Drawing.Size(75, 23);
            this.btnOutFileModify.TabIndex = 48;
            this.btnOutFileModify.Text = "保存";
            this.btnOutFileModify.UseVisualStyleBackColor = true;
            this.btnOutFileModify.Click += new System.EventHandler(this.btnOutFileModify_Click);
            // 
            // btnOutFileNew
            // 
            this.btnOutFileNew.Location = new System.Drawing.Point(7, 245);
            this.btnOutFileNew.Name = "btnOutFileNew";
            this.btnOutFileNew.Size = new System.Drawing.Size(75, 23);
            this.btnOutFileNew.TabIndex = 45;
            this.btnOutFileNew.Text = "新建";
            this.btnOutFileNew.UseVisualStyleBackColor = true;
            this.btnOutFileNew.Click += new System.EventHandler(this.btnOutFileNew_Click);
            // 
            // cmbOutFilePahType
            // 
            this.cmbOutFilePahType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutFilePahType.FormattingEnabled = true;
            this.cmbOutFilePahType.Location = new System.Drawing.Point(393, 143);
            this.cmbOutFilePahType.Name = "cmbOutFilePahType";
            this.cmbOutFilePahType.Size = new System.Drawing.Size(235, 20);
            this.cmbOutFilePahType.TabIndex = 39;
            // 
            // lblProjectType
            // 
            this.lblProjectType.AutoSize = true;
            this.lblProjectType.Location = new System.Drawing.Point(322, 151);
            this.lblProjectType.Name = "lblProjectType";
            this.lblProjectType.Size = new System.Drawing.Size(65, 12);
            this.lblProjectType.TabIndex = 46;
            this.lblProjectType.Text = "*目录类型:";
            // 
            // cmbOutFileFileType
            // 
            this.cmbOutFileFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutFileFileType.FormattingEnabled = true;
            this.cmbOutFileFileType.Location = new System.Drawing.Point(88, 143);
            this.cmbOutFileFileType.Name = "cmbOutFileFileType";
            this.cmbOutFileFileType.Size = new System.Drawing.Size(223, 20);
            this.cmbOutFileFileType.TabIndex = 36;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(7, 151);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(65, 12);
            this.label21.TabIndex = 42;
            this.label21.Text = "*文件类型:";
            // 
            // btnOutFileFixPath
            // 
            this.btnOutFileFixPath.Location = new System.Drawing.Point(634, 86);
            this.btnOutFileFixPath.Name = "btnOutFileFixPath";
            this.btnOutFileFixPath.Size = new System.Drawing.Size(32, 23);
            this.btnOutFileFixPath.TabIndex = 43;
            this.btnOutFileFixPath.Text = "...";
            this.btnOutFileFixPath.UseVisualStyleBackColor = true;
            this.btnOutFileFixPath.Click += new System.EventHandler(this.btnOutFileFixPath_Click);
            // 
            // txtOutFileFixPath
            // 
            this.txtOutFileFixPath.Location = new System.Drawing.Point(88, 89);
            this.txtOutFileFixPath.Name = "txtOutFileFixPath";
            this.txtOutFileFixPath.Size = new System.Drawing.Size(540, 21);
            this.txtOutFileFixPath.TabIndex = 33;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(7, 124);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(59, 12);
            this.label22.TabIndex = 38;
            this.label22.Text = "活动目录:";
            // 
            // btnOutFileActPath
            // 
            this.btnOutFileActPath.Location = new System.Drawing.Point(634, 113);
            this.btnOutFileActPath.Name = "btnOutFileActPath";
            this.btnOutFileActPath.Size = new System.Drawing.Size(32, 23);
            this.btnOutFileActPath.TabIndex = 41;
            this.btnOutFileActPath.Text = "...";
            this.btnOutFileActPath.UseVisualStyleBackColor = true;
            this.btnOutFileActPath.Click += new System.EventHandler(this.btnOutFileActPath_Click);
            // 
            // txtOutFileActPath
            // 
            this.txtOutFileActPath.Location = new System.Drawing.Point(88, 116);
            this.txtOutFileActPath.Name = "txtOutFileActPath";
            this.txtOutFileActPath.Size = new System.Drawing.Size(540, 21);
            this.txtOutFileActPath.TabIndex = 35;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(7, 97);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(65, 12);
            this.label23.TabIndex = 34;
            this.label23.Text = "*固定目录:";
            // 
            // txtOutFileDesc
            // 
            this.txtOutFileDesc.Location = new System.Drawing.Point(88, 36);
            this.txtOutFileDesc.Name = "txtOutFileDesc";
            this.txtOutFileDesc.Size = new System.Drawing.Size(578, 21);
            this.txtOutFileDesc.TabIndex = 30;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(7, 45);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(41, 12);
            this.label24.TabIndex = 32;
            this.label24.Text = "*描述:";
            // 
            // tpSQL
            // 
            this.tpSQL.Controls.Add(this.txtAutoRunCond3);
            this.tpSQL.Controls.Add(this.label25);
            this.tpSQL.Controls.Add(this.txtDefExecuteSQLCode);
            this.tpSQL.Controls.Add(this.label26);
            this.tpSQL.Controls.Add(this.txtSQLDesc);
            this.tpSQL.Controls.Add(this.txtSQLADOConStr);
            this.tpSQL.Controls.Add(this.label28);
            this.tpSQL.Controls.Add(this.btnSQLDelete);
            this.tpSQL.Controls.Add(this.label27);
            this.tpSQL.Controls.Add(this.btnSQLSelect);
            this.tpSQL.Controls.Add(this.btnSQLInsert);
            this.tpSQL.Controls.Add(this.label29);
            this.tpSQL.Controls.Add(this.txtSQL);
            this.tpSQL.Controls.Add(this.btnSQLUpdate);
            this.tpSQL.Controls.Add(this.btnSQLCancel);
            this.tpSQL.Controls.Add(this.btnSQLDel);
            this.tpSQL.Controls.Add(this.btnSQLModify);
            this.tpSQL.Controls.Add(this.btnSQLNew);
            this.tpSQL.Location = new System.Drawing.Point(4, 22);
            this.tpSQL.Name = "tpSQL";
            this.tpSQL.Padding = new System.Windows.Forms.Padding(3);
            this.tpSQL.Size = new System.Drawing.Size(735, 338);
            this.tpSQL.TabIndex = 2;
            this.tpSQL.Text = "定义SQL";
            this.tpSQL.UseVisualStyleBackColor = true;
            // 
            // txtAutoRunCond3
            // 
            this.txtAutoRunCond3.Location = new System.Drawing.Point(84, 186);
            this.txtAutoRunCond3.Multiline = true;
            this.txtAutoRunCond3.Name = "txtAutoRunCond3";
            this.txtAutoRunCond3.Size = new System.Drawing.Size(579, 42);
            this.txtAutoRunCond3.TabIndex = 47;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(3, 192);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(83, 12);
            this.label25.TabIndex = 48;
            this.label25.Text = "自动执行条件:";
            // 
            // txtDefExecuteSQLCode
            // 
            this.txtDefExecuteSQLCode.Location = new System.Drawing.Point(85, 7);
            this.txtDefExecuteSQLCode.Name = "txtDefExecuteSQLCode";
            this.txtDefExecuteSQLCode.Size = new System.Drawing.Size(578, 21);
            this.txtDefExecuteSQLCode.TabIndex = 31;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(4, 16);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(41, 12);
            this.label26.TabIndex = 46;
            this.label26.Text = "*代码:";
            // 
            // txtSQLDesc
            // 
            this.txtSQLDesc.Location = new System.Drawing.Point(85, 34);
            this.txtSQLDesc.Name = "txtSQLDesc";
            this.txtSQLDesc.Size = new System.Drawing.Size(578, 21);
            this.txtSQLDesc.TabIndex = 32;
            // 
            // txtSQLADOConStr
            // 
            this.txtSQLADOConStr.Enabled = false;
            this.txtSQLADOConStr.Location = new System.Drawing.Point(85, 61);
            this.txtSQLADOConStr.Name = "txtSQLADOConStr";
            this.txtSQLADOConStr.Size = new System.Drawing.Size(578, 21);
            this.txtSQLADOConStr.TabIndex = 34;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(4, 70);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(77, 12);
            this.label28.TabIndex = 43;
            this.label28.Text = "*链接字符串:";
            // 
            // btnSQLDelete
            // 
            this.btnSQLDelete.Location = new System.Drawing.Point(247, 88);
            this.btnSQLDelete.Name = "btnSQLDelete";
            this.btnSQLDelete.Size = new System.Drawing.Size(75, 23);
            this.btnSQLDelete.TabIndex = 38;
            this.btnSQLDelete.Text = "Delete";
            this.btnSQLDelete.UseVisualStyleBackColor = true;
            this.btnSQLDelete.Click += new System.EventHandler(this.btnSQLDelete_Click);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(4, 43);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(41, 12);
            this.label27.TabIndex = 33;
            this.label27.Text = "*描述:";
            // 
            // btnSQLSelect
            // 
            this.btnSQLSelect.Location = new System.Drawing.Point(84, 88);
            this.btnSQLSelect.Name = "btnSQLSelect";
            this.btnSQLSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSQLSelect.TabIndex = 36;
            this.btnSQLSelect.Text = "Select";
            this.btnSQLSelect.UseVisualStyleBackColor = true;
            this.btnSQLSelect.Click += new System.EventHandler(this.btnSQLSelect_Click);
            // 
            // btnSQLInsert
            // 
            this.btnSQLInsert.Location = new System.Drawing.Point(165, 88);
            this.btnSQLInsert.Name = "btnSQLInsert";
            this.btnSQLInsert.Size = new System.Drawing.Size(75, 23);
            this.btnSQLInsert.TabIndex = 37;
            this.btnSQLInsert.Text = "Insert";
            this.btnSQLInsert.UseVisualStyleBackColor = true;
            this.btnSQLInsert.Click += new System.EventHandler(this.btnSQLInsert_Click);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(4, 95);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(59, 12);
            this.label29.TabIndex = 35;
            this.label29.Text = "*SQL语句:";
            // 
            // txtSQL
            // 
            this.txtSQL.Location = new System.Drawing.Point(84, 117);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.Size = new System.Drawing.Size(579, 63);
            this.txtSQL.TabIndex = 40;
            // 
            // btnSQLUpdate
            // 
            this.btnSQLUpdate.Location = new System.Drawing.Point(328, 88);
            this.btnSQLUpdate.Name = "btnSQLUpdate";
            this.btnSQLUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnSQLUpdate.TabIndex = 39;
            this.btnSQLUpdate.Text = "Update";
            this.btnSQLUpdate.UseVisualStyleBackColor = true;
            this.btnSQLUpdate.Click += new System.EventHandler(this.btnSQLUpdate_Click);
            // 
            // btnSQLCancel
            // 
            this.btnSQLCancel.Location = new System.Drawing.Point(250, 245);
            this.btnSQLCancel.Name = "btnSQLCancel";
            this.btnSQLCancel.Size = new System.Drawing.Size(75, 23);
            this.btnSQLCancel.TabIndex = 45;
            this.btnSQLCancel.Text = "取消";
            this.btnSQLCancel.UseVisualStyleBackColor = true;
            this.btnSQLCancel.Click += new System.EventHandler(this.btnSQLCancel_Click);
            // 
            // btnSQLDel
            // 
            this.btnSQLDel.Location = new System.Drawing.Point(88, 245);
            this.btnSQLDel.Name = "btnSQLDel";
            this.btnSQLDel.Size = new System.Drawing.Size(75, 23);
            this.btnSQLDel.TabIndex = 42;
            this.btnSQLDel.Text = "删除";
            this.btnSQLDel.UseVisualStyleBackColor = true;
            this.btnSQLDel.Click += new System.EventHandler(this.btnSQLDel_Click);
            // 
            // btnSQLModify
            // 
            this.btnSQLModify.Location = new System.Drawing.Point(169, 245);
            this.btnSQLModify.Name = "btnSQLModify";
            this.btnSQLModify.Size = new System.Drawing.Size(75, 23);
            this.btnSQLModify.TabIndex = 44;
            this.btnSQLModify.Text = "保存";
            this.btnSQLModify.UseVisualStyleBackColor = true;
            this.btnSQLModify.Click += new System.EventHandler(this.btnSQLModify_Click);
            // 
            // btnSQLNew
            // 
            this.btnSQLNew.Location = new System.Drawing.Point(7, 245);
            this.btnSQLNew.Name = "btnSQLNew";
            this.btnSQLNew.Size = new System.Drawing.Size(75, 23);
            this.btnSQLNew.TabIndex = 41;
            this.btnSQLNew.Text = "新建";
            this.btnSQLNew.UseVisualStyleBackColor = true;
            this.btnSQLNew.Click += new System.EventHandler(this.btnSQLNew_Click);
            // 
            // tpLogicProject
            // 
            this.tpLogicProject.Controls.Add(this.btnSelUserDesktop);
            this.tpLogicProject.Controls.Add(this.txtUserDesktop);
            this.tpLogicProject.Controls.Add(this.label30);
            this.tpLogicProject.Controls.Add(this.txtAutoRunCond4);
            this.tpLogicProject.Controls.Add(this.label31);
            this.tpLogicProject.Controls.Add(this.txtLogicProjectCode);
            this.tpLogicProject.Controls.Add(this.label32);
            this.tpLogicProject.Controls.Add(this.cmbLogicProjectType);
            this.tpLogicProject.Controls.Add(this.label33);
            this.tpLogicProject.Controls.Add(this.btnLoginProjectPK);
            this.tpLogicProject.Controls.Add(this.txtLoginProjectKeyword);
            this.tpLogicProject.Controls.Add(this.label34);
            this.tpLogicProject.Controls.Add(this.btnLoginProjecExp);
            this.tpLogicProject.Controls.Add(this.btnCancelDefLogicProject);
            this.tpLogicProject.Controls.Add(this.btnDelDefLogicProject);
            this.tpLogicProject.Controls.Add(this.btnSaveLogicProject);
            this.tpLogicProject.Controls.Add(this.btnNewLogicProject);
            this.tpLogicProject.Controls.Add(this.txtLoginProjectDescExp);
            this.tpLogicProject.Controls.Add(this.txtLoginProjectCodeExp);
            this.tpLogicProject.Controls.Add(this.txtLoginProjectDesc);
            this.tpLogicProject.Controls.Add(this.label35);
            this.tpLogicProject.Controls.Add(this.label36);
            this.tpLogicProject.Controls.Add(this.label37);
            this.tpLogicProject.Location = new System.Drawing.Point(4, 22);
            this.tpLogicProject.Name = "tpLogicProject";
            this.tpLogicProject.Padding = new System.Windows.Forms.Padding(3);
            this.tpLogicProject.Size = new System.Drawing.Size(735, 338);
            this.tpLogicProject.TabIndex = 3;
            this.tpLogicProject.Text = "定义逻辑目录";
            this.tpLogicProject.UseVisualStyleBackColor = true;
            // 
            // btnSelUserDesktop
            // 
            this.btnSelUserDesktop.Enabled = false;
            this.btnSelUserDesktop.Location = new System.Drawing.Point(642, 61);
            this.btnSelUserDesktop.Name = "btnSelUserDesktop";
            this.btnSelUserDesktop.Size = new System.Drawing.Size(29, 23);
            this.btnSelUserDesktop.TabIndex = 52;
            this.btnSelUserDesktop.Text = "...";
            this.btnSelUserDesktop.UseVisualStyleBackColor = true;
            this.btnSelUserDesktop.Click += new System.EventHandler(this.btnSelUserDesktop_Click);
            // 
            // txtUserDesktop
            // 
            this.txtUserDesktop.Enabled = false;
            this.txtUserDesktop.Location = new System.Drawing.Point(448, 61);
            this.txtUserDesktop.Name = "txtUserDesktop";
            this.txtUserDesktop.Size = new System.Drawing.Size(188, 21);
            this.txtUserDesktop.TabIndex = 51;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(311, 69);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(131, 12);
            this.label30.TabIndex = 50;
            this.label30.Text = "创建个人工作台的角色:";
            // 
            // txtAutoRunCond4
            // 
            this.txtAutoRunCond4.Location = new System.Drawing.Point(94, 168);
            this.txtAutoRunCond4.Multiline = true;
            this.txtAutoRunCond4.Name = "txtAutoRunCond4";
            this.txtAutoRunCond4.Size = new System.Drawing.Size(488, 63);
            this.txtAutoRunCond4.TabIndex = 48;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(13, 171);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(83, 12);
            this.label31.TabIndex = 49;
            this.label31.Text = "自动执行条件:";
            // 
            // txtLogicProjectCode
            // 
            this.txtLogicProjectCode.Location = new System.Drawing.Point(94, 7);
            this.txtLogicProjectCode.Name = "txtLogicProjectCode";
            this.txtLogicProjectCode.Size = new System.Drawing.Size(578, 21);
            this.txtLogicProjectCode.TabIndex = 30;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(13, 16);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(41, 12);
            this.label32.TabIndex = 47;
            this.label32.Text = "*代码:";
            // 
            // cmbLogicProjectType
            // 
            this.cmbLogicProjectType.FormattingEnabled = true;
            this.cmbLogicProjectType.Location = new System.Drawing.Point(94, 61);
            this.cmbLogicProjectType.Name = "cmbLogicProjectType";
            this.cmbLogicProjectType.Size = new System.Drawing.Size(211, 20);
            this.cmbLogicProjectType.TabIndex = 32;
            this.cmbLogicProjectType.SelectedIndexChanged += new System.EventHandler(this.cmbLogicProjectType_SelectedIndexChanged);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(13, 70);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(83, 12);
            this.label33.TabIndex = 46;
            this.label33.Text = "逻辑目录类型:";
            // 
            // btnLoginProjectPK
            // 
            this.btnLoginProjectPK.Location = new System.Drawing.Point(601, 140);
            this.btnLoginProjectPK.Name = "btnLoginProjectPK";
            this.btnLoginProjectPK.Size = new System.Drawing.Size(73, 23);
            this.btnLoginProjectPK.TabIndex = 40;
            this.btnLoginProjectPK.Text = "选择模板";
            this.btnLoginProjectPK.UseVisualStyleBackColor = true;
            this.btnLoginProjectPK.Click += new System.EventHandler(this.btnLoginProjectPK_Click);
            // 
            // txtLoginProjectKeyword
            // 
            this.txtLoginProjectKeyword.Location = new System.Drawing.Point(94, 141);
            this.txtLoginProjectKeyword.Name = "txtLoginProjectKeyword";
            this.txtLoginProjectKeyword.Size = new System.Drawing.Size(488, 21);
            this.txtLoginProjectKeyword.TabIndex = 38;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(13, 149);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(59, 12);
            this.label34.TabIndex = 45;
            this.label34.Text = "父关键字:";
            // 
            // btnLoginProjecExp
            // 
            this.btnLoginProjecExp.Location = new System.Drawing.Point(600, 111);
            this.btnLoginProjecExp.Name = "btnLoginProjecExp";
            this.btnLoginProjecExp.Size = new System.Drawing.Size(73, 23);
            this.btnLoginProjecExp.TabIndex = 39;
            this.btnLoginProjecExp.Text = "创建向导";
            this.btnLoginProjecExp.UseVisualStyleBackColor = true;
            this.btnLoginProjecExp.Click += new System.EventHandler(this.btnLoginProjecExp_Click);
            // 
            // btnCancelDefLogicProject
            // 
            this.btnCancelDefLogicProject.Location = new System.Drawing.Point(250, 245);
            this.btnCancelDefLogicProject.Name = "btnCancelDefLogicProject";
            this.btnCancelDefLogicProject.Size = new System.Drawing.Size(75, 23);
            this.btnCancelDefLogicProject.TabIndex = 44;
            this.btnCancelDefLogicProject.Text = "取消";
            this.btnCancelDefLogicProject.UseVisualStyleBackColor = true;
            this.btnCancelDefLogicProject.Click += new System.EventHandler(this.btnCancelDefLogicProject_Click);
            // 
            // btnDelDefLogicProject
            // 
            this.btnDelDefLogicProject.Location = new System.Drawing.Point(88, 245);
            this.btnDelDefLogicProject.Name = "btnDelDefLogicProject";
            this.btnDelDefLogicProject.Size = new System.Drawing.Size(75, 23);
            this.btnDelDefLogicProject.TabIndex = 42;
            this.btnDelDefLogicProject.Text = "删除";
            this.btnDelDefLogicProject.UseVisualStyleBackColor = true;
            this.btnDelDefLogicProject.Click += new System.EventHandler(this.btnDelDefLogicProject_Click);
            // 
            // btnSaveLogicProject
            // 
            this.btnSaveLogicProject.Location = new System.Drawing.Point(169, 245);
            this.btnSaveLogicProject.Name = "btnSaveLogicProject";
            this.btnSaveLogicProject.Size = new System.Drawing.Size(75, 23);
            this.btnSaveLogicProject.TabIndex = 43;
            this.btnSaveLogicProject.Text = "保存";
            this.btnSaveLogicProject.UseVisualStyleBackColor = true;
            this.btnSaveLogicProject.Click += new System.EventHandler(this.btnSaveLogicProject_Click);
            // 
            // btnNewLogicProject
            // 
            this.btnNewLogicProject.Location = new System.Drawing.Point(7, 245);
            this.btnNewLogicProject.Name = "btnNewLogicProject";
            this.btnNewLogicProject.Size = new System.Drawing.Size(75, 23);
            this.btnNewLogicProject.TabIndex = 41;
            this.btnNewLogicProject.Text = "新建";
            this.btnNewLogicProject.UseVisualStyleBackColor = true;
            this.btnNewLogicProject.Click += new System.EventHandler(this.btnNewLogicProject_Click);
            // 
            // txtLoginProjectDescExp
            // 
            this.txtLoginProjectDescExp.Location = new System.Drawing.Point(94, 114);
            this.txtLoginProjectDescExp.Name = "txtLoginProjectDescExp";
            this.txtLoginProjectDescExp.Size = new System.Drawing.Size(488, 21);
            this.txtLoginProjectDescExp.TabIndex = 36;
            // 
            // txtLoginProjectCodeExp
            // 
            this.txtLoginProjectCodeExp.Location = new System.Drawing.Point(94, 87);
            this.txtLoginProjectCodeExp.Name = "txtLoginProjectCodeExp";
            this.txtLoginProjectCodeExp.Size = new System.Drawing.Size(577, 21);
            this.txtLoginProjectCodeExp.TabIndex = 35;
            // 
            // txtLoginProjectDesc
            // 
            this.txtLoginProjectDesc.Location = new System.Drawing.Point(94, 34);
            this.txtLoginProjectDesc.Name = "txtLoginProjectDesc";
            this.txtLoginProjectDesc.Size = new System.Drawing.Size(578, 21);
            this.txtLoginProjectDesc.TabIndex = 31;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(13, 122);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(71, 12);
            this.label35.TabIndex = 37;
            this.label35.Text = "描述表达式:";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(13, 95);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(71, 12);
            this.label36.TabIndex = 34;
            this.label36.Text = "代码表达式:";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(13, 43);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(41, 12);
            this.label37.TabIndex = 33;
            this.label37.Text = "*描述:";
            // 
            // tpWorkPlugIns
            // 
            this.tpWorkPlugIns.Controls.Add(this.ckStartRun_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.label52);
            this.tpWorkPlugIns.Controls.Add(this.txtNote_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.txtHTTP_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.txtDLL_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.label42);
            this.tpWorkPlugIns.Controls.Add(this.label41);
            this.tpWorkPlugIns.Controls.Add(this.txtCode_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.label7);
            this.tpWorkPlugIns.Controls.Add(this.txtDesc_PlugIn);
            this.tpWorkPlugIns.Controls.Add(this.label38);
            this.tpWorkPlugIns.Controls.Add(this.btCancelWorkPlugIn);
            this.tpWorkPlugIns.Controls.Add(this.btSaveWorkPlugIn);
            this.tpWorkPlugIns.Controls.Add(this.btDelWorkPlug);
            this.tpWorkPlugIns.Controls.Add(this.btNewWorkPlugIn);
            this.tpWorkPlugIns.Location = new System.Drawing.Point(4, 22);
            this.tpWorkPlugIns.Name = "tpWorkPlugIns";
            this.tpWorkPlugIns.Size = new System.Drawing.Size(735, 338);
            this.tpWorkPlugIns.TabIndex = 4;
            this.tpWorkPlugIns.Text = "定义插件";
            this.tpWorkPlugIns.UseVisualStyleBackColor = true;
            // 
            // ckStartRun_PlugIn
            // 
            this.ckStartRun_PlugIn.AutoSize = true;
            this.ckStartRun_PlugIn.Location = new System.Drawing.Point(91, 212);
            this.ckStartRun_PlugIn.Name = "ckStartRun_PlugIn";
            this.ckStartRun_PlugIn.Size = new System.Drawing.Size(84, 16);
            this.ckStartRun_PlugIn.TabIndex = 64;
            this.ckStartRun_PlugIn.Text = "跳转前执行";
            this.ckStartRun_PlugIn.UseVisualStyleBackColor = true;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(11, 175);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(35, 12);
            this.label52.TabIndex = 63;
            this.label52.Text = "备注:";
            // 
            // txtNote_PlugIn
            // 
            this.txtNote_PlugIn.Location = new System.Drawing.Point(91, 172);
            this.txtNote_PlugIn.Name = "txtNote_PlugIn";
            this.txtNote_PlugIn.Size = new System.Drawing.Size(577, 21);
            this.txtNote_PlugIn.TabIndex = 62;
            // 
            // txtHTTP_PlugIn
            // 
            this.txtHTTP_PlugIn.Location = new System.Drawing.Point(91, 132);
            this.txtHTTP_PlugIn.Name = "txtHTTP_PlugIn";
            this.txtHTTP_PlugIn.Size = new System.Drawing.Size(579, 21);
            this.txtHTTP_PlugIn.TabIndex = 61;
            // 
            // txtDLL_PlugIn
            // 
            this.txtDLL_PlugIn.Location = new System.Drawing.Point(91, 92);
            this.txtDLL_PlugIn.Name = "txtDLL_PlugIn";
            this.txtDLL_PlugIn.Size = new System.Drawing.Size(579, 21);
            this.txtDLL_PlugIn.TabIndex = 60;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(9, 135);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(59, 12);
            this.label42.TabIndex = 59;
            this.label42.Text = "Http插件:";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(9, 95);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(53, 12);
            this.label41.TabIndex = 58;
            this.label41.Text = "DLL插件:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 57;
            this.label7.Text = "*代码:";
            // 
            // txtDesc_PlugIn
            // 
            this.txtDesc_PlugIn.Location = new System.Drawing.Point(91, 52);
            this.txtDesc_PlugIn.Name = "txtDesc_PlugIn";
            this.txtDesc_PlugIn.Size = new System.Drawing.Size(578, 21);
            this.txtDesc_PlugIn.TabIndex = 55;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(9, 55);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(41, 12);
            this.label38.TabIndex = 56;
            this.label38.Text = "*描述:";
            // 
            // btCancelWorkPlugIn
            // 
            this.btCancelWorkPlugIn.Location = new System.Drawing.Point(318, 248);
            this.btCancelWorkPlugIn.Name = "btCancelWorkPlugIn";
            this.btCancelWorkPlugIn.Size = new System.Drawing.Size(75, 23);
            this.btCancelWorkPlugIn.TabIndex = 3;
            this.btCancelWorkPlugIn.Text = "取消";
            this.btCancelWorkPlugIn.UseVisualStyleBackColor = true;
            this.btCancelWorkPlugIn.Click += new System.EventHandler(this.OnButtonClickCancelWorkPlugIn);
            // 
            // btSaveWorkPlugIn
            // 
            this.btSaveWorkPlugIn.Location = new System.Drawing.Point(222, 248);
            this.btSaveWorkPlugIn.Name = "btSaveWorkPlugIn";
            this.btSaveWorkPlugIn.Size = new System.Drawing.Size(75, 23);
            this.btSaveWorkPlugIn.TabIndex = 2;
            this.btSaveWorkPlugIn.Text = "保存";
            this.btSaveWorkPlugIn.UseVisualStyleBackColor = true;
            this.btSaveWorkPlugIn.Click += new System.EventHandler(this.OnButtonClickSaveWorkPlugIn);
            // 
            // btDelWorkPlug
            // 
            this.btDelWorkPlug.Location = new System.Drawing.Point(116, 248);
            this.btDelWorkPlug.Name = "btDelWorkPlug";
            this.btDelWorkPlug.Size = new System.Drawing.Size(75, 23);
            this.btDelWorkPlug.TabIndex = 1;
            this.btDelWorkPlug.Text = "删除";
            this.btDelWorkPlug.UseVisualStyleBackColor = true;
            this.btDelWorkPlug.Click += new System.EventHandler(this.OnButtionClickDelWorkPlugIn);
            // 
            // tpTask
            // 
            this.tpTask.Controls.Add(this.btTaskCCUser);
            this.tpTask.Controls.Add(this.btTaskRelateUser);
            this.tpTask.Controls.Add(this.btTaskUser);
            this.tpTask.Controls.Add(this.btTaskDirector);
            this.tpTask.Controls.Add(this.txtCCUser_Task);
            this.tpTask.Controls.Add(this.txtRelateUser_Task);
            this.tpTask.Controls.Add(this.label55);
            this.tpTask.Controls.Add(this.label54);
            this.tpTask.Controls.Add(this.txtNote_Task);
            this.tpTask.Controls.Add(this.label53);
            this.tpTask.Controls.Add(this.txtTaskType_Task);
            this.tpTask.Controls.Add(this.label51);
            this.tpTask.Controls.Add(this.cbLevel_Task);
            this.tpTask.Controls.Add(this.label50);
            this.tpTask.Controls.Add(this.txtTopics_Task);
            this.tpTask.Controls.Add(this.label49);
            this.tpTask.Controls.Add(this.txtPlanTime_Task);
            this.tpTask.Controls.Add(this.txtPlanFinishDate_Task);
            this.tpTask.Controls.Add(this.txtPlanStartDate_Task);
            this.tpTask.Controls.Add(this.label48);
            this.tpTask.Controls.Add(this.label47);
            this.tpTask.Controls.Add(this.label46);
            this.tpTask.Controls.Add(this.txtUser_Task);
            this.tpTask.Controls.Add(this.label45);
            this.tpTask.Controls.Add(this.txtDirector_Task);
            this.tpTask.Controls.Add(this.label44);
            this.tpTask.Controls.Add(this.label43);
            this.tpTask.Controls.Add(this.txtContent_Task);
            this.tpTask.Controls.Add(this.txtCode_Task);
            this.tpTask.Controls.Add(this.label39);
            this.tpTask.Controls.Add(this.txtDesc_Task);
            this.tpTask.Controls.Add(this.label40);
            this.tpTask.Controls.Add(this.btCancelTask);
            this.tpTask.Controls.Add(this.btSaveTask);
            this.tpTask.Controls.Add(this.btDelTask);
            this.tpTask.Controls.Add(this.btNewTask);
            this.tpTask.Location = new System.Drawing.Point(4, 22);
            this.tpTask.Name = "tpTask";
            this.tpTask.Size = new System.Drawing.Size(735, 338);
            this.tpTask.TabIndex = 5;
            this.tpTask.Text = "定义任务";
            this.tpTask.UseVisualStyleBackColor = true;
            // 
            // btTaskCCUser
            // 
            this.btTaskCCUser.Location = new System.Drawing.Point(626, 182);
            this.btTaskCCUser.Name = "btTaskCCUser";
            this.btTaskCCUser.Size = new System.Drawing.Size(40, 23);
            this.btTaskCCUser.TabIndex = 85;
            this.btTaskCCUser.Text = "...";
            this.btTaskCCUser.UseVisualStyleBackColor = true;
            this.btTaskCCUser.Click += new System.EventHandler(this.OnButtonClickSelectTaskRole);
            // 
            // btTaskRelateUser
            // 
            this.btTaskRelateUser.Location = new System.Drawing.Point(288, 187);
            this.btTaskRelateUser.Name = "btTaskRelateUser";
            this.btTaskRelateUser.Size = new System.Drawing.Size(40, 23);
            this.btTaskRelateUser.TabIndex = 84;
            this.btTaskRelateUser.Text = "...";
            this.btTaskRelateUser.UseVisualStyleBackColor = true;
            this.btTaskRelateUser.Click += new System.EventHandler(this.OnButtonClickSelectTaskRole);
            // 
            // btTaskUser
            // 
            this.btTaskUser.Location = new System.Drawing.Point(628, 154);
            this.btTaskUser.Name = "btTaskUser";
            this.btTaskUser.Size = new System.Drawing.Size(40, 23);
            this.btTaskUser.TabIndex = 83;
            this.btTaskUser.Text = "...";
            this.btTaskUser.UseVisualStyleBackColor = true;
            this.btTaskUser.Click += new System.EventHandler(this.OnButtonClickSelectTaskRole);
            // 
            // btTaskDirector
            // 
            this.btTaskDirector.Location = new System.Drawing.Point(288, 155);
            this.btTaskDirector.Name = "btTaskDirector";
            this.btTaskDirector.Size = new System.Drawing.Size(40, 23);
            this.btTaskDirector.TabIndex = 82;
            this.btTaskDirector.Text = "...";
            this.btTaskDirector.UseVisualStyleBackColor = true;
            this.btTaskDirector.Click += new System.EventHandler(this.OnButtonClickSelectTaskRole);
            // 
            // txtCCUser_Task
            // 
            this.txtCCUser_Task.Location = new System.Drawing.Point(431, 184);
            this.txtCCUser_Task.Name = "txtCCUser_Task";
            this.txtCCUser_Task.Size = new System.Drawing.Size(191, 21);
            this.txtCCUser_Task.TabIndex = 81;
            // 
            // txtRelateUser_Task
            // 
            this.txtRelateUser_Task.Location = new System.Drawing.Point(88, 188);
            this.txtRelateUser_Task.Name = "txtRelateUser_Task";
            this.txtRelateUser_Task.Size = new System.Drawing.Size(194, 21);
            this.txtRelateUser_Task.TabIndex = 80;
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(346, 191);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(59, 12);
            this.label55.TabIndex = 79;
            this.label55.Text = "抄送角色:";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(14, 191);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(59, 12);
            this.label54.TabIndex = 78;
            this.label54.Text = "代办角色:";
            // 
            // txtNote_Task
            // 
            this.txtNote_Task.Location = new System.Drawing.Point(433, 245);
            this.txtNote_Task.Name = "txtNote_Task";
            this.txtNote_Task.Size = new System.Drawing.Size(235, 21);
            this.txtNote_Task.TabIndex = 77;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(348, 251);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(35, 12);
            this.label53.TabIndex = 76;
            this.label53.Text = "备注:";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(346, 130);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(59, 12);
            this.label51.TabIndex = 74;
            this.label51.Text = "任务分类:";
            // 
            // cbLevel_Task
            // 
            this.cbLevel_Task.FormattingEnabled = true;
            this.cbLevel_Task.Location = new System.Drawing.Point(88, 127);
            this.cbLevel_Task.Name = "cbLevel_Task";
            this.cbLevel_Task.Size = new System.Drawing.Size(240, 20);
            this.cbLevel_Task.TabIndex = 73;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(14, 130);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(59, 12);
            this.label50.TabIndex = 72;
            this.label50.Text = "任务级别:";
            // 
            // txtTopics_Task
            // 
            this.txtTopics_Task.Location = new System.Drawing.Point(88, 96);
            this.txtTopics_Task.Name = "txtTopics_Task";
            this.txtTopics_Task.Size = new System.Drawing.Size(578, 21);
            this.txtTopics_Task.TabIndex = 71;
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(14, 99);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(35, 12);
            this.label49.TabIndex = 70;
            this.label49.Text = "主题:";
            // 
            // txtPlanTime_Task
            // 
            this.txtPlanTime_Task.Location = new System.Drawing.Point(88, 247);
            this.txtPlanTime_Task.Name = "txtPlanTime_Task";
            this.txtPlanTime_Task.Size = new System.Drawing.Size(242, 21);
            this.txtPlanTime_Task.TabIndex = 69;
            // 
            // txtPlanFinishDate_Task
            // 
            this.txtPlanFinishDate_Task.Location = new System.Drawing.Point(433, 215);
            this.txtPlanFinishDate_Task.Name = "txtPlanFinishDate_Task";
            this.txtPlanFinishDate_Task.Size = new System.Drawing.Size(235, 21);
            this.txtPlanFinishDate_Task.TabIndex = 68;
            // 
            // txtPlanStartDate_Task
            // 
            this.txtPlanStartDate_Task.Location = new System.Drawing.Point(88, 216);
            this.txtPlanStartDate_Task.Name = "txtPlanStartDate_Task";
            this.txtPlanStartDate_Task.Size = new System.Drawing.Size(242, 21);
            this.txtPlanStartDate_Task.TabIndex = 67;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(16, 251);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(59, 12);
            this.label48.TabIndex = 66;
            this.label48.Text = "计划时间:";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(348, 220);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(59, 12);
            this.label47.TabIndex = 65;
            this.label47.Text = "结束时间:";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(16, 220);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(59, 12);
            this.label46.TabIndex = 64;
            this.label46.Text = "开始时间:";
            // 
            // txtUser_Task
            // 
            this.txtUser_Task.Location = new System.Drawing.Point(431, 157);
            this.txtUser_Task.Name = "txtUser_Task";
            this.txtUser_Task.Size = new System.Drawing.Size(191, 21);
            this.txtUser_Task.TabIndex = 63;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(346, 161);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(59, 12);
            this.label45.TabIndex = 62;
            this.label45.Text = "任务角色:";
            // 
            // txtDirector_Task
            // 
            this.txtDirector_Task.Location = new System.Drawing.Point(88, 157);
            this.txtDirector_Task.Name = "txtDirector_Task";
            this.txtDirector_Task.Size = new System.Drawing.Size(194, 21);
            this.txtDirector_Task.TabIndex = 61;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(14, 161);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(59, 12);
            this.label44.TabIndex = 60;
            this.label44.Text = "任务领导:";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(14, 68);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(35, 12);
            this.label43.TabIndex = 59;
            this.label43.Text = "内容:";
            // 
            // txtContent_Task
            // 
            this.txtContent_Task.Location = new System.Drawing.Point(88, 65);
            this.txtContent_Task.Name = "txtContent_Task";
            this.txtContent_Task.Size = new System.Drawing.Size(578, 21);
            this.txtContent_Task.TabIndex = 58;
            // 
            // txtCode_Task
            // 
            this.txtCode_Task.Location = new System.Drawing.Point(88, 3);
            this.txtCode_Task.Name = "txtCode_Task";
            this.txtCode_Task.Size = new System.Drawing.Size(578, 21);
            this.txtCode_Task.TabIndex = 54;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(14, 6);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(41, 12);
            this.label39.TabIndex = 57;
            this.label39.Text = "*代码:";
            // 
            // txtDesc_Task
            // 
            this.txtDesc_Task.Location = new System.Drawing.Point(88, 34);
            this.txtDesc_Task.Name = "txtDesc_Task";
            this.txtDesc_Task.Size = new System.Drawing.Size(578, 21);
            this.txtDesc_Task.TabIndex = 55;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(14, 37);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(41, 12);
            this.label40.TabIndex = 56;
            this.label40.Text = "*描述:";
            // 
            // btCancelTask
            // 
            this.btCancelTask.Location = new System.Drawing.Point(321, 283);
            this.btCancelTask.Name = "btCancelTask";
            this.btCancelTask.Size = new System.Drawing.Size(75, 23);
            this.btCancelTask.TabIndex = 7;
            this.btCancelTask.Text = "取消";
            this.btCancelTask.UseVisualStyleBackColor = true;
            this.btCancelTask.Click += new System.EventHandler(this.OnButtonClickCancelTaskTemp);
            // 
            // btSaveTask
            // 
            this.btSaveTask.Location = new System.Drawing.Point(225, 283);
            this.btSaveTask.Name = "btSaveTask";
            this.btSaveTask.Size = new System.Drawing.Size(75, 23);
            this.btSaveTask.TabIndex = 6;
            this.btSaveTask.Text = "保存";
            this.btSaveTask.UseVisualStyleBackColor = true;
            this.btSaveTask.Click += new System.EventHandler(this.OnButtonClickSaveTaskTemp);
            // 
            // btDelTask
            // 
            this.btDelTask.Location = new System.Drawing.Point(119, 283);
            this.btDelTask.Name = "btDelTask";
            this.btDelTask.Size = new System.Drawing.Size(75, 23);
            this.btDelTask.TabIndex = 5;
            this.btDelTask.Text = "删除";
            this.btDelTask.UseVisualStyleBackColor = true;
            this.btDelTask.Click += new System.EventHandler(this.OnButtionClickDelTaskTemp);
            // 
            // btNewTask
            // 
            this.btNewTask.Location = new System.Drawing.Point(16, 283);
            this.btNewTask.Name = "btNewTask";
            this.btNewTask.Size = new System.Drawing.Size(75, 23);
            this.btNewTask.TabIndex = 4;
            this.btNewTask.Text = "新建";
            this.btNewTask.UseVisualStyleBackColor = true;
            this.btNewTask.Click += new System.EventHandler(this.OnClickButtonNewTaskTemp);
            // 
            // lsvObjectList
            // 
            this.lsvObjectList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lsvObjectList.FullRowSelect = true;
            this.lsvObjectList.HideSelection = false;
            this.lsvObjectList.Location = new System.Drawing.Point(2, 2);
            this.lsvObjectList.Name = "lsvObjectList";
            this.lsvObjectList.Size = new System.Drawing.Size(740, 89);
            this.lsvObjectList.SmallImageList = this.imageList1;
            this.lsvObjectList.TabIndex = 1;
            this.lsvObjectList.UseCompatibleStateImageBehavior = false;
            this.lsvObjectList.View = System.Windows.Forms.View.Details;
            this.lsvObjectList.SelectedIndexChanged += new System.EventHandler(this.lsvObjectList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "代码";
            this.columnHeader1.Width = 310;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "描述";
            this.columnHeader2.Width = 300;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "自定义文件输出.ico");
            this.imageList1.Images.SetKeyName(1, "定义SQL.ico");
            this.imageList1.Images.SetKeyName(2, "定义逻辑目录.ico");
            this.imageList1.Images.SetKeyName(3, "定义用户消息.ico");
            this.imageList1.Images.SetKeyName(4, "WorkFlowPlug.ico");
            this.imageList1.Images.SetKeyName(5, "WorkTask.ico");
            // 
            // tpWFState
            // 
            this.tpWFState.Controls.Add(this.txtDefaulAudit);
            this.tpWFState.Controls.Add(this.txtICON);
            this.tpWFState.Controls.Add(this.label6);
            this.tpWFState.Controls.Add(this.label4);
            this.tpWFState.Controls.Add(this.ckSelUsersOnStart);
            this.tpWFState.Controls.Add(this.btnDWSModify);
            this.tpWFState.Controls.Add(this.txtWorkTime);
            this.tpWFState.Controls.Add(this.lblWorkTime);
            this.tpWFState.Controls.Add(this.chkAutoJump);
            this.tpWFState.Controls.Add(this.txtIndex);
            this.tpWFState.Controls.Add(this.lblIndex);
            this.tpWFState.Controls.Add(this.btnReplaceRole);
            this.tpWFState.Controls.Add(this.txtReplaceRole);
            this.tpWFState.Controls.Add(this.lblReplaceRole);
            this.tpWFState.Controls.Add(this.btnRole);
            this.tpWFState.Controls.Add(this.label9);
            this.tpWFState.Controls.Add(this.chkUnionRole);
            this.tpWFState.Controls.Add(this.txtRole);
            this.tpWFState.Controls.Add(this.label10);
            this.tpWFState.Controls.Add(this.txtDesc);
            this.tpWFState.Controls.Add(this.lblDesc);
            this.tpWFState.Controls.Add(this.txtCode);
            this.tpWFState.Controls.Add(this.lblCode);
            this.tpWFState.Location = new System.Drawing.Point(4, 22);
            this.tpWFState.Name = "tpWFState";
            this.tpWFState.Padding = new System.Windows.Forms.Padding(3);
            this.tpWFState.Size = new System.Drawing.Size(742, 527);
            this.tpWFState.TabIndex = 2;
            this.tpWFState.Text = "流程状态";
            this.tpWFState.UseVisualStyleBackColor = true;
            // 
            // txtDefaulAudit
            // 
            this.txtDefaulAudit.Location = new System.Drawing.Point(133, 220);
            this.txtDefaulAudit.Multiline = true;
            this.txtDefaulAudit.Name = "txtDefaulAudit";
            this.txtDefaulAudit.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDefaulAudit.Size = new System.Drawing.Size(573, 73);
            this.txtDefaulAudit.TabIndex = 103;
            // 
            // txtICON
            // 
            this.txtICON.Location = new System.Drawing.Point(133, 185);
            this.txtICON.Name = "txtICON";
            this.txtICON.Size = new System.Drawing.Size(216, 21);
            this.txtICON.TabIndex = 102;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 223);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 12);
            this.label6.TabIndex = 101;
            this.label6.Text = "校审意见(用\":\"隔开):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 190);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 12);
            this.label4.TabIndex = 100;
            this.label4.Text = "状态图标名称(ICON):";
            // 
            // ckSelUsersOnStart
            // 
            this.ckSelUsersOnStart.AutoSize = true;
            this.ckSelUsersOnStart.Location = new System.Drawing.Point(6, 308);
            this.ckSelUsersOnStart.Name = "ckSelUsersOnStart";
            this.ckSelUsersOnStart.Size = new System.Drawing.Size(132, 16);
            this.ckSelUsersOnStart.TabIndex = 99;
            this.ckSelUsersOnStart.Text = "启动流程时分配人员";
            this.ckSelUsersOnStart.UseVisualStyleBackColor = true;
            // 
            // btnDWSModify
            // 
            this.btnDWSModify.Location = new System.Drawing.Point(3, 346);
            this.btnDWSModify.Name = "btnDWSModify";
            this.btnDWSModify.Size = new System.Drawing.Size(75, 23);
            this.btnDWSModify.TabIndex = 98;
            this.btnDWSModify.Text = "保存修改";
            this.btnDWSModify.UseVisualStyleBackColor = true;
            this.btnDWSModify.Click += new System.EventHandler(this.btnDWSModify_Click);
            // 
            // txtWorkTime
            // 
            this.txtWorkTime.Location = new System.Drawing.Point(601, 184);
            this.txtWorkTime.Name = "txtWorkTime";
            this.txtWorkTime.Size = new System.Drawing.Size(103, 21);
            this.txtWorkTime.TabIndex = 96;
            // 
            // lblWorkTime
            // 
            this.lblWorkTime.AutoSize = true;
            this.lblWorkTime.Location = new System.Drawing.Point(527, 188);
            this.lblWorkTime.Name = "lblWorkTime";
            this.lblWorkTime.Size = new System.Drawing.Size(65, 12);
            this.lblWorkTime.TabIndex = 97;
            this.lblWorkTime.Text = "*工作周期:";
            // 
            // chkAutoJump
            // 
            this.chkAutoJump.AutoSize = true;
            this.chkAutoJump.Location = new System.Drawing.Point(307, 309);
            this.chkAutoJump.Name = "chkAutoJump";
            this.chkAutoJump.Size = new System.Drawing.Size(72, 16);
            this.chkAutoJump.TabIndex = 95;
            this.chkAutoJump.Text = "自动跳转";
            this.chkAutoJump.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkAutoJump.UseVisualStyleBackColor = true;
            // 
            // txtIndex
            // 
            this.txtIndex.Location = new System.Drawing.Point(415, 184);
            this.txtIndex.Name = "txtIndex";
            this.txtIndex.Size = new System.Drawing.Size(106, 21);
            this.txtIndex.TabIndex = 93;
            // 
            // lblIndex
            // 
            this.lblIndex.AutoSize = true;
            this.lblIndex.Location = new System.Drawing.Point(366, 190);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(47, 12);
            this.lblIndex.TabIndex = 94;
            this.lblIndex.Text = "顺序号:";
            // 
            // btnReplaceRole
            // 
            this.btnReplaceRole.Location = new System.Drawing.Point(706, 41);
            this.btnReplaceRole.Name = "btnReplaceRole";
            this.btnReplaceRole.Size = new System.Drawing.Size(32, 23);
            this.btnReplaceRole.TabIndex = 86;
            this.btnReplaceRole.Text = "...";
            this.btnReplaceRole.UseVisualStyleBackColor = true;
            this.btnReplaceRole.Click += new System.EventHandler(this.btnReplaceRole_Click);
            // 
            // txtReplaceRole
            // 
            this.txtReplaceRole.Location = new System.Drawing.Point(478, 43);
            this.txtReplaceRole.Name = "txtReplaceRole";
            this.txtReplaceRole.Size = new System.Drawing.Size(222, 21);
            this.txtReplaceRole.TabIndex = 85;
            // 
            // lblReplaceRole
            // 
            this.lblReplaceRole.AutoSize = true;
            this.lblReplaceRole.Location = new System.Drawing.Point(413, 46);
            this.lblReplaceRole.Name = "lblReplaceRole";
            this.lblReplaceRole.Size = new System.Drawing.Size(59, 12);
            this.lblReplaceRole.TabIndex = 92;
            this.lblReplaceRole.Text = "代办角色:";
            // 
            // btnRole
            // 
            this.btnRole.Location = new System.Drawing.Point(355, 41);
            this.btnRole.Name = "btnRole";
            this.btnRole.Size = new System.Drawing.Size(32, 23);
            this.btnRole.TabIndex = 84;
            this.btnRole.Text = "...";
            this.btnRole.UseVisualStyleBackColor = true;
            this.btnRole.Click += new System.EventHandler(this.btnRole_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 77);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 91;
            this.label9.Text = "校审人员:";
            // 
            // chkUnionRole
            // 
            this.chkUnionRole.AutoSize = true;
            this.chkUnionRole.Location = new System.Drawing.Point(166, 308);
            this.chkUnionRole.Name = "chkUnionRole";
            this.chkUnionRole.Size = new System.Drawing.Size(120, 16);
            this.chkUnionRole.TabIndex = 87;
            this.chkUnionRole.Text = "多人同时校审通过";
            this.chkUnionRole.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.chkUnionRole.UseVisualStyleBackColor = true;
            // 
            // txtRole
            // 
            this.txtRole.Location = new System.Drawing.Point(90, 43);
            this.txtRole.Name = "txtRole";
            this.txtRole.Size = new System.Drawing.Size(259, 21);
            this.txtRole.TabIndex = 83;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 46);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 90;
            this.label10.Text = "*角色:";
            // 
            // txtDesc
            // 
            this.txtDesc.Location = new System.Drawing.Point(478, 14);
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.Size = new System.Drawing.Size(260, 21);
            this.txtDesc.TabIndex = 82;
            // 
            // lblDesc
            // 
            this.lblDesc.AutoSize = true;
            this.lblDesc.Location = new System.Drawing.Point(413, 17);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(41, 12);
            this.lblDesc.TabIndex = 89;
            this.lblDesc.Text = "*描述:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(90, 14);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(297, 21);
            this.txtCode.TabIndex = 81;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(7, 17);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(41, 12);
            this.lblCode.TabIndex = 88;
            this.lblCode.Text = "*代码:";
            // 
            // tpWFSCondition
            // 
            this.tpWFSCondition.Controls.Add(this.btnAddCondition);
            this.tpWFSCondition.Controls.Add(this.btnDelCondition);
            this.tpWFSCondition.Controls.Add(this.lsvCondition);
            this.tpWFSCondition.Location = new System.Drawing.Point(4, 22);
            this.tpWFSCondition.Name = "tpWFSCondition";
            this.tpWFSCondition.Padding = new System.Windows.Forms.Padding(3);
            this.tpWFSCondition.Size = new System.Drawing.Size(742, 527);
            this.tpWFSCondition.TabIndex = 3;
            this.tpWFSCondition.Text = "条件列表";
            this.tpWFSCondition.UseVisualStyleBackColor = true;
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.Location = new System.Drawing.Point(6, 198);
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(75, 23);
            this.btnAddCondition.TabIndex = 3;
            this.btnAddCondition.Text = "增加";
            this.btnAddCondition.UseVisualStyleBackColor = true;
            this.btnAddCondition.Click += new System.EventHandler(this.btnAddCondition_Click);
            // 
            // btnDelCondition
            // 
            this.btnDelCondition.Location = new System.Drawing.Point(87, 198);
            this.btnDelCondition.Name = "btnDelCondition";
            this.btnDelCondition.Size = new System.Drawing.Size(75, 23);
            this.btnDelCondition.TabIndex = 4;
            this.btnDelCondition.Text = "删除";
            this.btnDelCondition.UseVisualStyleBackColor = true;
            this.btnDelCondition.Click += new System.EventHandler(this.btnDelCondition_Click);
            // 
            // lsvCondition
            // 
            this.lsvCondition.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colKeyword,
            this.colValue,
            this.colCode,
            this.colDesc,
            this.colIndex});
            this.lsvCondition.FullRowSelect = true;
            this.lsvCondition.Location = new System.Drawing.Point(6, 3);
            this.lsvCondition.Name = "lsvCondition";
            this.lsvCondition.Size = new System.Drawing.Size(733, 189);
            this.lsvCondition.TabIndex = 1;
            this.lsvCondition.UseCompatibleStateImageBehavior = false;
            this.lsvCondition.View = System.Windows.Forms.View.Details;
            // 
            // colKeyword
            // 
            this.colKeyword.Text = "关键字";
            this.colKeyword.Width = 120;
            // 
            // colValue
            // 
            this.colValue.Text = "值";
            this.colValue.Width = 140;
            // 
            // colCode
            // 
            this.colCode.Text = "代码";
            this.colCode.Width = 120;
            // 
            // colDesc
            // 
            this.colDesc.Text = "描述";
            this.colDesc.Width = 130;
            // 
            // colIndex
            // 
            this.colIndex.Text = "索引值";
            this.colIndex.Width = 100;
            // 
            // ucDWFInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tbWFCtrl);
            this.Name = "ucDWFInfo";
            this.Size = new System.Drawing.Size(755, 557);
            this.tbWFCtrl.ResumeLayout(false);
            this.tpBranchCommon.ResumeLayout(false);
            this.tpBranchCommon.PerformLayout();
            this.tpBranchAct.ResumeLayout(false);
            this.tbActionCtrl.ResumeLayout(false);
            this.tpUserMessage.ResumeLayout(false);
            this.tpUserMessage.PerformLayout();
            this.tpOutFile.ResumeLayout(false);
            this.tpOutFile.PerformLayout();
            this.tpSQL.ResumeLayout(false);
            this.tpSQL.PerformLayout();
            this.tpLogicProject.ResumeLayout(false);
            this.tpLogicProject.PerformLayout();
            this.tpWorkPlugIns.ResumeLayout(false);
            this.tpWorkPlugIns.PerformLayout();
            this.tpTask.ResumeLayout(false);
            this.tpTask.PerformLayout();
            this.tpWFState.ResumeLayout(false);
            this.tpWFState.PerformLayout();
            this.tpWFSCondition.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

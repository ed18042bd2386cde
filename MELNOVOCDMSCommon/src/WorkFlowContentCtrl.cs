namespace MELNOVO.CDMS.Common
{
#region Using Directives
// The following using directives are required.
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Xml;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Threading;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow;
using System.Collections.Generic;
using MELNOVO.CDMS.Common.Forms;
#endregion Using Directives
    /// <summary>
    /// 该类整合了流程管理、信息传递的功能，是最上层的界面，定义流程类时用而已。2012.01.06
    /// </summary>
    public partial class WorkFlowContentCtrl : UserControl
    {
        /// <summary>
        /// Win32 calls that OnBranchButtonClick uses to gray the parent form's close command during
        /// a submit and restore it in its finally block.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hwnd, bool bRevert);

        [DllImport("user32.dll")]
        static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);


        /// <summary>
        /// Standard Win32 values. SC_CLOSE is the system-menu close command. MF_GRAYED |
        /// MF_DISABLED grays it out, and MF_BYCOMMAND alone (zero) enables it again.
        /// </summary>
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_DISABLED = 0x00000002;


        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components=new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkFlowContentCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1=new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2=new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3=new System.Windows.Forms.DataGridViewCellStyle();
            this.wfImageList=new System.Windows.Forms.ImageList(this.components);
            this.wfStateMenu=new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addWorkUser=new System.Windows.Forms.ToolStripMenuItem();
            this.delWorkUser=new System.Windows.Forms.ToolStripMenuItem();
            this.SetCurrentWorkState=new System.Windows.Forms.ToolStripMenuItem();
            this.SendMsgMenu=new System.Windows.Forms.ToolStripMenuItem();
            this.SendAllUserMsgMenu=new System.Windows.Forms.ToolStripMenuItem();
            this.SendWorkUserMsgMenu=new System.Windows.Forms.ToolStripMenuItem();
            this.workFlowHistoryPage=new System.Windows.Forms.TabPage();
            this.groupBox5=new System.Windows.Forms.GroupBox();
            this.wfHistoryListView=new System.Windows.Forms.ListView();
            this.用户=new System.Windows.Forms.ColumnHeader();
            this.操作=new System.Windows.Forms.ColumnHeader();
            this.时间=new System.Windows.Forms.ColumnHeader();
            this.workFlowPage=new System.Windows.Forms.TabPage();
            this.wfSplitContainer=new System.Windows.Forms.SplitContainer();
            this.wfTree=new System.Windows.Forms.TreeView();
            this.wfUserTabCtrl=new System.Windows.Forms.TabControl();
            this.wfUserAudit=new System.Windows.Forms.TabPage();
            this.groupBox7=new System.Windows.Forms.GroupBox();
            this.wfUserAuditContent=new System.Windows.Forms.TextBox();
            this.groupBox3=new System.Windows.Forms.GroupBox();
            this.wfUserAuditListView=new System.Windows.Forms.ListView();
            this.columnHeader2=new System.Windows.Forms.ColumnHeader();
            this.columnHeader3=new System.Windows.Forms.ColumnHeader();
            this.columnHeader1=new System.Windows.Forms.ColumnHeader();
            this.workFlowPropertyPage=new System.Windows.Forms.TabPage();
            this.groupBox2=new System.Windows.Forms.GroupBox();
            this.btCheckT=new System.Windows.Forms.Button();
            this.btRemoveWFDoc=new System.Windows.Forms.Button();
            this.btAddWFDoc=new System.Windows.Forms.Button();
            this.wfDocListView=new System.Windows.Forms.ListView();
            this.代码=new System.Windows.Forms.ColumnHeader();
            this.描述=new System.Windows.Forms.ColumnHeader();
            this.文件名=new System.Windows.Forms.ColumnHeader();
            this.大小=new System.Windows.Forms.ColumnHeader();
            this.创建时间=new System.Windows.Forms.ColumnHeader();
            this.更新时间=new System.Windows.Forms.ColumnHeader();
            this.状态=new System.Windows.Forms.ColumnHeader();
            this.groupBox1=new System.Windows.Forms.GroupBox();
            this.wfBDesc=new System.Windows.Forms.TextBox();
            this.label2=new System.Windows.Forms.Label();
            this.wfBCode=new System.Windows.Forms.TextBox();
            this.label1=new System.Windows.Forms.Label();
            this.workFlowAuditPage=new System.Windows.Forms.TabPage();
            this.tsAddDefaultAudit=new System.Windows.Forms.ToolStrip();
            this.ts_btAddAudit=new System.Windows.Forms.ToolStripDropDownButton();
            this.btReBack=new System.Windows.Forms.Button();
            this.groupBox4=new System.Windows.Forms.GroupBox();
            this.wfExcelAuditBt=new System.Windows.Forms.Button();
            this.wfImportAuditBt=new System.Windows.Forms.Button();
            this.wfDataGridView=new System.Windows.Forms.DataGridView();
            this.wfDelAuditBt=new System.Windows.Forms.Button();
            this.wfAuditTypeCB=new System.Windows.Forms.ComboBox();
            this.label7=new System.Windows.Forms.Label();
            this.tabControl1=new System.Windows.Forms.TabControl();
            this.tpHistoryWorkflow=new System.Windows.Forms.TabPage();
            this.lvHistoryWorkflow=new System.Windows.Forms.ListView();
            this.columnHeader4=new System.Windows.Forms.ColumnHeader();
            this.columnHeader5=new System.Windows.Forms.ColumnHeader();
            this.columnHeader6=new System.Windows.Forms.ColumnHeader();
            this.txtCaculate=new System.Windows.Forms.TextBox();
            this.wfStateMenu.SuspendLayout();
            this.workFlowHistoryPage.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.workFlowPage.SuspendLayout();
            this.wfSplitContainer.Panel1.SuspendLayout();
            this.wfSplitContainer.Panel2.SuspendLayout();
            this.wfSplitContainer.SuspendLayout();
            this.wfUserTabCtrl.SuspendLayout();
            this.wfUserAudit.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.workFlowPropertyPage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.workFlowAuditPage.SuspendLayout();
            this.tsAddDefaultAudit.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wfDataGridView)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tpHistoryWorkflow.SuspendLayout();
            this.SuspendLayout();
            // 
            // wfImageList
            // 
            this.wfImageList.ImageStream=((System.Windows.Forms.ImageListStreamer)(resources.GetObject("wfImageList.ImageStream")));
            this.wfImageList.TransparentColor=System.Drawing.Color.Transparent;
            this.wfImageList.Images.SetKeyName(0,"file1.ico");
            this.wfImageList.Images.SetKeyName(1,"dmawin_162.ico");
            this.wfImageList.Images.SetKeyName(2,"dmawin_198.ico");
            this.wfImageList.Images.SetKeyName(3,"dmawin_255.ico");
            this.wfImageList.Images.SetKeyName(4,"pwproject.ico");
            // 
            // wfStateMenu
            // 
            this.wfStateMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addWorkUser,
            this.delWorkUser,
            this.SetCurrentWorkState,
            this.SendMsgMenu,
            this.SendWorkUserMsgMenu,
            this.SendAllUserMsgMenu});
            this.wfStateMenu.Name="wfStateMenu";
            this.wfStateMenu.Size=new System.Drawing.Size(233,158);
            // 
            // addWorkUser
            // 
            this.addWorkUser.Name="addWorkUser";
            this.addWorkUser.Size=new System.Drawing.Size(232,22);
            this.addWorkUser.Text="添加人员";
            this.addWorkUser.Click+=new System.EventHandler(this.addWorkUser_Click);
            // 
            // delWorkUser
            // 
            this.delWorkUser.Name="delWorkUser";
            this.delWorkUser.Size=new System.Drawing.Size(232,22);
            this.delWorkUser.Text="删除人员";
            this.delWorkUser.Click+=new System.EventHandler(this.delWorkUser_Click);
            // 
            // SetCurrentWorkState
            // 
            this.SetCurrentWorkState.Name="SetCurrentWorkState";
            this.SetCurrentWorkState.Size=new System.Drawing.Size(232,22);
            this.SetCurrentWorkState.Text="设置为当前流程状态";
            this.SetCurrentWorkState.Click+=new System.EventHandler(this.SetCurrentWorkState_Click);
            // 
            // SendMsgMenu
            // 
            this.SendMsgMenu.Name="SendMsgMenu";
            this.SendMsgMenu.Size=new System.Drawing.Size(232,22);
            this.SendMsgMenu.Text="发送消息给该用户...";
            this.SendMsgMenu.Click+=new System.EventHandler(this.SendMsgMenu_Click);
            // 
            // SendAllUserMsgMenu
            // 
            this.SendAllUserMsgMenu.Name="SendAllUserMsgMenu";
            this.SendAllUserMsgMenu.Size=new System.Drawing.Size(232,22);
            this.SendAllUserMsgMenu.Text="发送消息给该流程所有用户...";
            this.SendAllUserMsgMenu.Click+=new System.EventHandler(this.SendAllUserMsgMenu_Click);
            // 
            // SendWorkUserMsgMenu
            // 
            this.SendWorkUserMsgMenu.Name="SendWorkUserMsgMenu";
            this.SendWorkUserMsgMenu.Size=new System.Drawing.Size(232,22);
            this.SendWorkUserMsgMenu.Text="发送消息给该状态所有用户...";
            this.SendWorkUserMsgMenu.Click+=new System.EventHandler(this.SendWorkUserMsgMenu_Click);
            // 
            // workFlowHistoryPage
            // 
            this.workFlowHistoryPage.Controls.Add(this.groupBox5);
            this.workFlowHistoryPage.Location=new System.Drawing.Point(4,21);
            this.workFlowHistoryPage.Name="workFlowHistoryPage";
            this.workFlowHistoryPage.Size=new System.Drawing.Size(804,310);
            this.workFlowHistoryPage.TabIndex=2;
            this.workFlowHistoryPage.Text="历史";
            this.workFlowHistoryPage.UseVisualStyleBackColor=true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.wfHistoryListView);
            this.groupBox5.Location=new System.Drawing.Point(8,8);
            this.groupBox5.Name="groupBox5";
            this.groupBox5.Size=new System.Drawing.Size(796,299);
            this.groupBox5.TabIndex=0;
            this.groupBox5.TabStop=false;
            this.groupBox5.Text="历史记录";
            // 
            // wfHistoryListView
            // 
            this.wfHistoryListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.用户,
            this.操作,
            this.时间});
            this.wfHistoryListView.FullRowSelect=true;
            this.wfHistoryListView.GridLines=true;
            this.wfHistoryListView.HideSelection=false;
            this.wfHistoryListView.Location=new System.Drawing.Point(14,18);
            this.wfHistoryListView.Name="wfHistoryListView";
            this.wfHistoryListView.Size=new System.Drawing.Size(779,266);
            this.wfHistoryListView.TabIndex=0;
            this.wfHistoryListView.UseCompatibleStateImageBehavior=false;
            this.wfHistoryListView.View=System.Windows.Forms.View.Details;
            // 
            // 用户
            // 
            this.用户.Text="用户";
            this.用户.Width=150;
            // 
            // 操作
            // 
            this.操作.Text="操作";
            this.操作.Width=500;
            // 
            // 时间
            // 
            this.时间.Text="时间";
            this.时间.Width=120;
            // 
            // workFlowPage
            // 
            this.workFlowPage.Controls.Add(this.wfSplitContainer);
            this.workFlowPage.Location=new System.Drawing.Point(4,21);
            this.workFlowPage.Name="workFlowPage";
            this.workFlowPage.Size=new System.Drawing.Size(804,310);
            this.workFlowPage.TabIndex=3;
            this.workFlowPage.Text="流程";
            this.workFlowPage.UseVisualStyleBackColor=true;
            // 
            // wfSplitContainer
            // 
            this.wfSplitContainer.Dock=System.Windows.Forms.DockStyle.Fill;
            this.wfSplitContainer.Location=new System.Drawing.Point(0,0);
            this.wfSplitContainer.Name="wfSplitContainer";
            // 
            // wfSplitContainer.Panel1
            // 
            this.wfSplitContainer.Panel1.Controls.Add(this.wfTree);
            // 
            // wfSplitContainer.Panel2
            // 
            this.wfSplitContainer.Panel2.Controls.Add(this.wfUserTabCtrl);
            this.wfSplitContainer.Size=new System.Drawing.Size(804,310);
            this.wfSplitContainer.SplitterDistance=245;
            this.wfSplitContainer.TabIndex=0;
            // 
            // wfTree
            // 
            this.wfTree.Dock=System.Windows.Forms.DockStyle.Fill;
            this.wfTree.FullRowSelect=true;
            this.wfTree.HideSelection=false;
            this.wfTree.ImageIndex=0;
            this.wfTree.ImageList=this.wfImageList;
            this.wfTree.Location=new System.Drawing.Point(0,0);
            this.wfTree.Name="wfTree";
            this.wfTree.SelectedImageIndex=0;
            this.wfTree.Size=new System.Drawing.Size(245,310);
            this.wfTree.TabIndex=0;
            this.wfTree.MouseClick+=new System.Windows.Forms.MouseEventHandler(this.OnWorkFlowTreeClick);
            this.wfTree.AfterSelect+=new System.Windows.Forms.TreeViewEventHandler(this.OnWFTreeSelectedChanged);
            // 
            // wfUserTabCtrl
            // 
            this.wfUserTabCtrl.Controls.Add(this.wfUserAudit);
            this.wfUserTabCtrl.Dock=System.Windows.Forms.DockStyle.Fill;
            this.wfUserTabCtrl.Location=new System.Drawing.Point(0,0);
            this.wfUserTabCtrl.Name="wfUserTabCtrl";
            this.wfUserTabCtrl.SelectedIndex=0;
            this.wfUserTabCtrl.Size=new System.Drawing.Size(555,310);
            this.wfUserTabCtrl.TabIndex=0;
            this.wfUserTabCtrl.Visible=false;
            // 
            // wfUserAudit
            // 
            this.wfUserAudit.Controls.Add(this.groupBox7);
            this.wfUserAudit.Controls.Add(this.groupBox3);
            this.wfUserAudit.Location=new System.Drawing.Point(4,21);
            this.wfUserAudit.Name="wfUserAudit";
            this.wfUserAudit.Size=new System.Drawing.Size(547,285);
            this.wfUserAudit.TabIndex=1;
            this.wfUserAudit.Text="个人审批意见";
            this.wfUserAudit.UseVisualStyleBackColor=true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.wfUserAuditContent);
            this.groupBox7.Location=new System.Drawing.Point(8,204);
            this.groupBox7.Name="groupBox7";
            this.groupBox7.Size=new System.Drawing.Size(536,78);
            this.groupBox7.TabIndex=1;
            this.groupBox7.TabStop=false;
            this.groupBox7.Text="详细内容";
            // 
            // wfUserAuditContent
            // 
            this.wfUserAuditContent.Location=new System.Drawing.Point(8,17);
            this.wfUserAuditContent.Multiline=true;
            this.wfUserAuditContent.Name="wfUserAuditContent";
            this.wfUserAuditContent.Size=new System.Drawing.Size(518,55);
            this.wfUserAuditContent.TabIndex=0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.wfUserAuditListView);
            this.groupBox3.Location=new System.Drawing.Point(8,8);
            this.groupBox3.Name="groupBox3";
            this.groupBox3.Size=new System.Drawing.Size(536,190);
            this.groupBox3.TabIndex=0;
            this.groupBox3.TabStop=false;
            this.groupBox3.Text="意见列表";
            // 
            // wfUserAuditListView
            // 
            this.wfUserAuditListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3});
            this.wfUserAuditListView.FullRowSelect=true;
            this.wfUserAuditListView.HideSelection=false;
            this.wfUserAuditListView.Location=new System.Drawing.Point(10,18);
            this.wfUserAuditListView.MultiSelect=false;
            this.wfUserAuditListView.Name="wfUserAuditListView";
            this.wfUserAuditListView.Size=new System.Drawing.Size(516,166);
            this.wfUserAuditListView.TabIndex=0;
            this.wfUserAuditListView.UseCompatibleStateImageBehavior=false;
            this.wfUserAuditListView.View=System.Windows.Forms.View.Details;
            this.wfUserAuditListView.SelectedIndexChanged+=new System.EventHandler(this.OnSelUserAuditChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text="校审时间";
            this.columnHeader2.Width=120;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text="内容";
            this.columnHeader3.Width=420;
            // 
            // workFlowPropertyPage
            // 
            this.workFlowPropertyPage.Controls.Add(this.groupBox2);
            this.workFlowPropertyPage.Controls.Add(this.groupBox1);
            this.workFlowPropertyPage.Location=new System.Drawing.Point(4,21);
            this.workFlowPropertyPage.Name="workFlowPropertyPage";
            this.workFlowPropertyPage.Padding=new System.Windows.Forms.Padding(3);
            this.workFlowPropertyPage.Size=new System.Drawing.Size(804,310);
            this.workFlowPropertyPage.TabIndex=0;
            this.workFlowPropertyPage.Text="属性";
            this.workFlowPropertyPage.UseVisualStyleBackColor=true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btCheckT);
            this.groupBox2.Controls.Add(this.btRemoveWFDoc);
            this.groupBox2.Controls.Add(this.btAddWFDoc);
            this.groupBox2.Controls.Add(this.wfDocListView);
            this.groupBox2.Location=new System.Drawing.Point(9,69);
            this.groupBox2.Name="groupBox2";
            this.groupBox2.Size=new System.Drawing.Size(795,238);
            this.groupBox2.TabIndex=1;
            this.groupBox2.TabStop=false;
            this.groupBox2.Text="处于流程下的文档列表";
            // 
            // btCheckT
            // 
            this.btCheckT.Enabled=false;
            this.btCheckT.Location=new System.Drawing.Point(550,212);
            this.btCheckT.Name="btCheckT";
            this.btCheckT.Size=new System.Drawing.Size(75,23);
            this.btCheckT.TabIndex=3;
            this.btCheckT.Text="智能校审";
            this.btCheckT.UseVisualStyleBackColor=true;
            // 
            // btRemoveWFDoc
            // 
            this.btRemoveWFDoc.Enabled=false;
            this.btRemoveWFDoc.Location=new System.Drawing.Point(720,212);
            this.btRemoveWFDoc.Name="btRemoveWFDoc";
            this.btRemoveWFDoc.Size=new System.Drawing.Size(75,23);
            this.btRemoveWFDoc.TabIndex=2;
            this.btRemoveWFDoc.Text="删除文档";
            this.btRemoveWFDoc.UseVisualStyleBackColor=true;
            this.btRemoveWFDoc.Visible=false;
            this.btRemoveWFDoc.Click+=new System.EventHandler(this.btRemoveWFDoc_Click);
            // 
            // btAddWFDoc
            // 
            this.btAddWFDoc.Enabled=false;
            this.btAddWFDoc.Location=new System.Drawing.Point(635,212);
            this.btAddWFDoc.Name="btAddWFDoc";
            this.btAddWFDoc.Size=new System.Drawing.Size(75,23);
            this.btAddWFDoc.TabIndex=1;
            this.btAddWFDoc.Text="添加文档";
            this.btAddWFDoc.UseVisualStyleBackColor=true;
            this.btAddWFDoc.Visible=false;
            this.btAddWFDoc.Click+=new System.EventHandler(this.btAddWFDoc_Click);
            // 
            // wfDocListView
            // 
            this.wfDocListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.代码,
            this.描述,
            this.文件名,
            this.大小,
            this.创建时间,
            this.更新时间,
            this.状态});
            this.wfDocListView.FullRowSelect=true;
            this.wfDocListView.HideSelection=false;
            this.wfDocListView.Location=new System.Drawing.Point(8,17);
            this.wfDocListView.Name="wfDocListView";
            this.wfDocListView.Size=new System.Drawing.Size(784,190);
            this.wfDocListView.SmallImageList=this.wfImageList;
            this.wfDocListView.TabIndex=0;
            this.wfDocListView.UseCompatibleStateImageBehavior=false;
            this.wfDocListView.View=System.Windows.Forms.View.Details;
            this.wfDocListView.MouseDoubleClick+=new System.Windows.Forms.MouseEventHandler(this.OnWfDocListViewLDBClick);
            this.wfDocListView.MouseClick+=new System.Windows.Forms.MouseEventHandler(this.OnWfDocListViewRClick);
            this.wfDocListView.ItemSelectionChanged+=new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnWorkFlowDocListSelectionChanged);
            // 
            // 代码
            // 
            this.代码.Text="代码";
            this.代码.Width=120;
            // 
            // 描述
            // 
            this.描述.Text="描述";
            this.描述.Width=120;
            // 
            // 文件名
            // 
            this.文件名.Text="文件名";
            this.文件名.Width=120;
            // 
            // 大小
            // 
            this.大小.Text="大小";
            // 
            // 创建时间
            // 
            this.创建时间.Text="创建时间";
            this.创建时间.Width=120;
            // 
            // 更新时间
            // 
            this.更新时间.Text="更新时间";
            this.更新时间.Width=120;
            // 
            // 状态
            // 
            this.状态.Text="状态";
            this.状态.Width=120;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.wfBDesc);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.wfBCode);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location=new System.Drawing.Point(11,7);
            this.groupBox1.Name="groupBox1";
            this.groupBox1.Size=new System.Drawing.Size(790,56);
            this.groupBox1.TabIndex=0;
            this.groupBox1.TabStop=false;
            this.groupBox1.Text="流程基本信息";
            // 
            // wfBDesc
            // 
            this.wfBDesc.Location=new System.Drawing.Point(486,20);
            this.wfBDesc.Name="wfBDesc";
            this.wfBDesc.Size=new System.Drawing.Size(298,21);
            this.wfBDesc.TabIndex=3;
            // 
            // label2
            // 
            this.label2.AutoSize=true;
            this.label2.Location=new System.Drawing.Point(431,23);
            this.label2.Name="label2";
            this.label2.Size=new System.Drawing.Size(35,12);
            this.label2.TabIndex=2;
            this.label2.Text="描述:";
            // 
            // wfBCode
            // 
            this.wfBCode.Location=new System.Drawing.Point(55,20);
            this.wfBCode.Name="wfBCode";
            this.wfBCode.Size=new System.Drawing.Size(313,21);
            this.wfBCode.TabIndex=1;
            // 
            // label1
            // 
            this.label1.AutoSize=true;
            this.label1.Location=new System.Drawing.Point(14,23);
            this.label1.Name="label1";
            this.label1.Size=new System.Drawing.Size(35,12);
            this.label1.TabIndex=0;
            this.label1.Text="代码:";
            // 
            // workFlowAuditPage
            // 
            this.workFlowAuditPage.Controls.Add(this.tsAddDefaultAudit);
            this.workFlowAuditPage.Controls.Add(this.btReBack);
            this.workFlowAuditPage.Controls.Add(this.groupBox4);
            this.workFlowAuditPage.Location=new System.Drawing.Point(4,21);
            this.workFlowAuditPage.Name="workFlowAuditPage";
            this.workFlowAuditPage.Padding=new System.Windows.Forms.Padding(3);
            this.workFlowAuditPage.Size=new System.Drawing.Size(804,310);
            this.workFlowAuditPage.TabIndex=1;
            this.workFlowAuditPage.Text="校审意见";
            this.workFlowAuditPage.UseVisualStyleBackColor=true;
            // 
            // tsAddDefaultAudit
            // 
            this.tsAddDefaultAudit.Dock=System.Windows.Forms.DockStyle.None;
            this.tsAddDefaultAudit.GripStyle=System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAddDefaultAudit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_btAddAudit});
            this.tsAddDefaultAudit.Location=new System.Drawing.Point(606,7);
            this.tsAddDefaultAudit.Name="tsAddDefaultAudit";
            this.tsAddDefaultAudit.RenderMode=System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsAddDefaultAudit.Size=new System.Drawing.Size(87,25);
            this.tsAddDefaultAudit.TabIndex=9;
            this.tsAddDefaultAudit.Text="toolStrip1";
            this.tsAddDefaultAudit.Visible=false;
            // 
            // ts_btAddAudit
            // 
            this.ts_btAddAudit.DisplayStyle=System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ts_btAddAudit.Image=((System.Drawing.Image)(resources.GetObject("ts_btAddAudit.Image")));
            this.ts_btAddAudit.ImageTransparentColor=System.Drawing.Color.Magenta;
            this.ts_btAddAudit.Name="ts_btAddAudit";
            this.ts_btAddAudit.Size=new System.Drawing.Size(84,22);
            this.ts_btAddAudit.Text="添加意见...";
            this.ts_btAddAudit.DropDownItemClicked+=new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DropDownItemClicked);
            // 
            // btReBack
            // 
            this.btReBack.Location=new System.Drawing.Point(705,8);
            this.btReBack.Name="btReBack";
            this.btReBack.Size=new System.Drawing.Size(90,24);
            this.btReBack.TabIndex=7;
            this.btReBack.Text="撤销提交";
            this.btReBack.UseVisualStyleBackColor=true;
            this.btReBack.Visible=false;
            this.btReBack.Click+=new System.EventHandler(this.btClick_ReBack);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.wfExcelAuditBt);
            this.groupBox4.Controls.Add(this.wfImportAuditBt);
            this.groupBox4.Controls.Add(this.wfDataGridView);
            this.groupBox4.Controls.Add(this.wfDelAuditBt);
            this.groupBox4.Controls.Add(this.wfAuditTypeCB);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Location=new System.Drawing.Point(9,38);
            this.groupBox4.Name="groupBox4";
            this.groupBox4.Size=new System.Drawing.Size(785,261);
            this.groupBox4.TabIndex=1;
            this.groupBox4.TabStop=false;
            this.groupBox4.Text="校审意见:";
            // 
            // wfExcelAuditBt
            // 
            this.wfExcelAuditBt.Location=new System.Drawing.Point(518,232);
            this.wfExcelAuditBt.Name="wfExcelAuditBt";
            this.wfExcelAuditBt.Size=new System.Drawing.Size(157,24);
            this.wfExcelAuditBt.TabIndex=9;
            this.wfExcelAuditBt.Text="打开Excel填写意见并导入";
            this.wfExcelAuditBt.UseVisualStyleBackColor=true;
            this.wfExcelAuditBt.Click+=new System.EventHandler(this.wfExcelAuditBt_Click);
            // 
            // wfImportAuditBt
            // 
            this.wfImportAuditBt.Location=new System.Drawing.Point(680,232);
            this.wfImportAuditBt.Name="wfImportAuditBt";
            this.wfImportAuditBt.Size=new System.Drawing.Size(97,24);
            this.wfImportAuditBt.TabIndex=8;
            this.wfImportAuditBt.Text="导入校审意见";
            this.wfImportAuditBt.UseVisualStyleBackColor=true;
            this.wfImportAuditBt.Click+=new System.EventHandler(this.wfImportAuditBt_Click);
            // 
            // wfDataGridView
            // 
            this.wfDataGridView.AllowUserToDeleteRows=false;
            dataGridViewCellStyle1.Alignment=System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.WrapMode=System.Windows.Forms.DataGridViewTriState.True;
            this.wfDataGridView.AlternatingRowsDefaultCellStyle=dataGridViewCellStyle1;
            this.wfDataGridView.ColumnHeadersHeightSizeMode=System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor=System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font=new System.Drawing.Font("宋体",9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
            dataGridViewCellStyle2.ForeColor=System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor=System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor=System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode=System.Windows.Forms.DataGridViewTriState.True;
            this.wfDataGridView.DefaultCellStyle=dataGridViewCellStyle2;
            this.wfDataGridView.ImeMode=System.Windows.Forms.ImeMode.NoControl;
            this.wfDataGridView.Location=new System.Drawing.Point(9,16);
            this.wfDataGridView.Name="wfDataGridView";
            this.wfDataGridView.RowHeadersWidth=24;
            dataGridViewCellStyle3.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.WrapMode=System.Windows.Forms.DataGridViewTriState.True;
            this.wfDataGridView.RowsDefaultCellStyle=dataGridViewCellStyle3;
            this.wfDataGridView.RowTemplate.DefaultCellStyle.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.wfDataGridView.RowTemplate.DefaultCellStyle.WrapMode=System.Windows.Forms.DataGridViewTriState.True;
            this.wfDataGridView.RowTemplate.Height=23;
            this.wfDataGridView.RowTemplate.Resizable=System.Windows.Forms.DataGridViewTriState.True;
            this.wfDataGridView.Size=new System.Drawing.Size(768,211);
            this.wfDataGridView.TabIndex=7;
            this.wfDataGridView.CellValueChanged+=new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridViewCellValueChanged);
            this.wfDataGridView.CellDoubleClick+=new System.Windows.Forms.DataGridViewCellEventHandler(this.wfDataGridView_CellDoubleClick);
            this.wfDataGridView.CellMouseEnter+=new System.Windows.Forms.DataGridViewCellEventHandler(this.wfDataGridView_CellMouseEnter);
            this.wfDataGridView.RowHeaderMouseClick+=new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnGridViewSelectRow);
            this.wfDataGridView.CellContentClick+=new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridViewCellContentClick);
            // 
            // wfDelAuditBt
            // 
            this.wfDelAuditBt.Enabled=false;
            this.wfDelAuditBt.Location=new System.Drawing.Point(268,231);
            this.wfDelAuditBt.Name="wfDelAuditBt";
            this.wfDelAuditBt.Size=new System.Drawing.Size(111,24);
            this.wfDelAuditBt.TabIndex=4;
            this.wfDelAuditBt.Text="删除选中行意见";
            this.wfDelAuditBt.UseVisualStyleBackColor=true;
            this.wfDelAuditBt.Visible=false;
            this.wfDelAuditBt.Click+=new System.EventHandler(this.wfDelAuditBt_Click);
            // 
            // wfAuditTypeCB
            // 
            this.wfAuditTypeCB.FormattingEnabled=true;
            this.wfAuditTypeCB.Location=new System.Drawing.Point(73,234);
            this.wfAuditTypeCB.Name="wfAuditTypeCB";
            this.wfAuditTypeCB.Size=new System.Drawing.Size(189,20);
            this.wfAuditTypeCB.TabIndex=2;
            this.wfAuditTypeCB.SelectedIndexChanged+=new System.EventHandler(this.OnAuditTypeCBSelectChanged);
            // 
            // label7
            // 
            this.label7.AutoSize=true;
            this.label7.Location=new System.Drawing.Point(8,238);
            this.label7.Name="label7";
            this.label7.Size=new System.Drawing.Size(59,12);
            this.label7.TabIndex=1;
            this.label7.Text="意见类型:";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.workFlowAuditPage);
            this.tabControl1.Controls.Add(this.workFlowPropertyPage);
            this.tabControl1.Controls.Add(this.workFlowPage);
            this.tabControl1.Controls.Add(this.workFlowHistoryPage);
            this.tabControl1.Controls.Add(this.tpHistoryWorkflow);
            this.tabControl1.Cursor=System.Windows.Forms.Cursors.Default;
            this.tabControl1.Location=new System.Drawing.Point(0,0);
            this.tabControl1.Name="tabControl1";
            this.tabControl1.SelectedIndex=0;
            this.tabControl1.Size=new System.Drawing.Size(812,335);
            this.tabControl1.TabIndex=1;
            // 
            // tpHistoryWorkflow
            // 
            this.tpHistoryWorkflow.Controls.Add(this.lvHistoryWorkflow);
            this.tpHistoryWorkflow.Location=new System.Drawing.Point(4,21);
            this.tpHistoryWorkflow.Name="tpHistoryWorkflow";
            this.tpHistoryWorkflow.Size=new System.Drawing.Size(804,310);
            this.tpHistoryWorkflow.TabIndex=4;
            this.tpHistoryWorkflow.Text="其它流程";
            this.tpHistoryWorkflow.UseVisualStyleBackColor=true;
            // 
            // lvHistoryWorkflow
            // 
            this.lvHistoryWorkflow.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lvHistoryWorkflow.Dock=System.Windows.Forms.DockStyle.Fill;
            this.lvHistoryWorkflow.Location=new System.Drawing.Point(0,0);
            this.lvHistoryWorkflow.Name="lvHistoryWorkflow";
            this.lvHistoryWorkflow.Size=new System.Drawing.Size(804,310);
            this.lvHistoryWorkflow.StateImageList=this.wfImageList;
            this.lvHistoryWorkflow.TabIndex=0;
            this.lvHistoryWorkflow.UseCompatibleStateImageBehavior=false;
            this.lvHistoryWorkflow.View=System.Windows.Forms.View.Details;
            this.lvHistoryWorkflow.MouseDoubleClick+=new System.Windows.Forms.MouseEventHandler(this.MouseClick_LVHistoryWorkFlow);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text="流程名称";
            this.columnHeader4.Width=350;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text="状态";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text="发起日期";
            this.columnHeader6.Width=130;
            // 
            // txtCaculate
            // 
            this.txtCaculate.AcceptsReturn=true;
            this.txtCaculate.BorderStyle=System.Windows.Forms.BorderStyle.None;
            this.txtCaculate.Location=new System.Drawing.Point(3,341);
            this.txtCaculate.Multiline=true;
            this.txtCaculate.Name="txtCaculate";
            this.txtCaculate.ReadOnly=true;
            this.txtCaculate.Size=new System.Drawing.Size(809,41);
            this.txtCaculate.TabIndex=8;
            // 
            // WorkFlowContentCtrl
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(6F,12F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtCaculate);
            this.Controls.Add(this.tabControl1);
            this.Name="WorkFlowContentCtrl";
            this.Size=new System.Drawing.Size(819,390);
            this.wfStateMenu.ResumeLayout(false);
            this.workFlowHistoryPage.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.workFlowPage.ResumeLayout(false);
            this.wfSplitContainer.Panel1.ResumeLayout(false);
            this.wfSplitContainer.Panel2.ResumeLayout(false);
            this.wfSplitContainer.ResumeLayout(false);
            this.wfUserTabCtrl.ResumeLayout(false);
            this.wfUserAudit.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.workFlowPropertyPage.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.workFlowAuditPage.ResumeLayout(false);
            this.workFlowAuditPage.PerformLayout();
            this.tsAddDefaultAudit.ResumeLayout(false);
            this.tsAddDefaultAudit.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wfDataGridView)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tpHistoryWorkflow.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList wfImageList;
        private System.Windows.Forms.ContextMenuStrip wfStateMenu;
        private System.Windows.Forms.ToolStripMenuItem addWorkUser;
        private System.Windows.Forms.ToolStripMenuItem delWorkUser;
        private System.Windows.Forms.TabPage workFlowHistoryPage;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListView wfHistoryListView;
        private System.Windows.Forms.ColumnHeader 用户;
        private System.Windows.Forms.ColumnHeader 操作;
        private System.Windows.Forms.ColumnHeader 时间;
        private System.Windows.Forms.TabPage workFlowPage;
        private System.Windows.Forms.SplitContainer wfSplitContainer;
        private System.Windows.Forms.TreeView wfTree;
        private System.Windows.Forms.TabControl wfUserTabCtrl;
        private System.Windows.Forms.TabPage wfUserAudit;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox wfUserAuditContent;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView wfUserAuditListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.TabPage workFlowPropertyPage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btRemoveWFDoc;
        private System.Windows.Forms.Button btAddWFDoc;
        private System.Windows.Forms.ListView wfDocListView;
        private System.Windows.Forms.ColumnHeader 代码;
        private System.Windows.Forms.ColumnHeader 描述;
        private System.Windows.Forms.ColumnHeader 文件名;
        private System.Windows.Forms.ColumnHeader 大小;
        private System.Windows.Forms.ColumnHeader 创建时间;
        private System.Windows.Forms.ColumnHeader 更新时间;
        private System.Windows.Forms.ColumnHeader 状态;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox wfBDesc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox wfBCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage workFlowAuditPage;
        private System.Windows.Forms.Button btReBack;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtCaculate;
        private System.Windows.Forms.DataGridView wfDataGridView;
        private System.Windows.Forms.Button wfDelAuditBt;
        private System.Windows.Forms.ComboBox wfAuditTypeCB;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ToolStrip tsAddDefaultAudit;
        private System.Windows.Forms.ToolStripDropDownButton ts_btAddAudit;
        private System.Windows.Forms.Button btCheckT;
        private System.Windows.Forms.TabPage tpHistoryWorkflow;
        private System.Windows.Forms.ListView lvHistoryWorkflow;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ToolStripMenuItem SetCurrentWorkState;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ToolStripMenuItem SendMsgMenu;
        private System.Windows.Forms.Button wfImportAuditBt;
        private System.Windows.Forms.Button wfExcelAuditBt;
        private System.Windows.Forms.ToolStripMenuItem SendAllUserMsgMenu;
        private System.Windows.Forms.ToolStripMenuItem SendWorkUserMsgMenu;

        /// <summary>
        /// Message that opened this panel, if any. After a successful step, the login user's
        /// recipient entry on it gets ReadDate set to now in WorkFlowThread.
        /// </summary>
        public MELNOVO.CDMS.Server.Message CurMsg
        {
            get { return curMsg; }
            set { curMsg = value; }
        }

        #region Private Fields
        /// <summary>
        /// Local RTF file written by ShowDetail. It is consumed by the next cell commit in
        /// OnDataGridViewCellValueChanged, which uploads it and resets it to "" whether the upload
        /// succeeds or throws.
        /// </summary>
        private string m_sSaveRtfPath = "";
        private WorkFlow workFlow = null;
        private MELNOVO.CDMS.Server.Message curMsg = null;
        /// <summary>
        /// Passed to HistoryWorkflowList when the other-workflows tab is filled. It stays -1 unless
        /// the host sets it.
        /// </summary>
        public int MainDocID = -1;
        /// <summary>
        /// Both definition viewers are created up front but added to wfSplitContainer.Panel2 only
        /// when a tree node first needs them.
        /// </summary>
        private DefWorkFlowCtrl defWorkFlowCtrl = new DefWorkFlowCtrl(null);
        private ucDWFInfo defWorkFlowAttrCtrl = new ucDWFInfo();
        private Microsoft.Office.Interop.Excel.ApplicationClass m_ExcelApp = null;

        /// <summary>
        /// Backs wfAuditTypeCB. Each entry's Tag selects the filter in OnAuditTypeCBSelectChanged:
        /// null for all audits, a WorkState, or a WorkUser.
        /// </summary>
        List<AuditTypeComboObject> objList = new List<AuditTypeComboObject>();
        /// <summary>
        /// Submit buttons generated for each branch of the current state. SetWorkFlowCheckButton
        /// removes and rebuilds them, and clearing the panel hides them.
        /// </summary>
        List<Button> branchButtons = new List<Button>();

        /// <summary>
        /// 删除流程事件
        /// </summary>
        public AfterDeleteWorkflow_Event AfterDeleteWorkflow = null;
        /// <summary>
        /// Raised in OnBranchButtonClick after WorkFlowThread returns. AfterDeleteWorkflow is
        /// raised after the delete in btClick_ReBack.
        /// </summary>
        public AfterPassWorkflow_Event AfterPassWorkflow = null;
        #endregion Private Fields
        //流程管理打开集合
        public static Hashtable openWorkFlowHash = new Hashtable();

        /// <summary>
        /// False while the code itself fills the grid or the filter combo.
        /// OnDataGridViewCellValueChanged and OnAuditTypeCBSelectChanged return at once while it is
        /// false, so programmatic fills never create or save audits.
        /// </summary>
        private bool bSetData = false;
        /// <summary>
        /// Set to false after a workflow is shown, so the first tab switch loads the remaining
        /// pages once through SetWorkFlowPagesData. Later switches do nothing until the next
        /// ShowWorkFlow. Clearing the panel sets it to true, so an empty panel never loads.
        /// </summary>
        private bool bOtherPageLoaded = false;
        /// <summary>
        /// Chooses the data path for the whole panel: true reads XML built by the server, false
        /// reads the object model directly.
        /// </summary>
        private bool m_bIsUseRemoting = false;
        private string sLocal = null;
        #region Constructors

        public WorkFlowContentCtrl()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// 显示一个流程状态管理界面。
        /// </summary>
        /// <param name="wf">流程类对象</param>
        public void ShowWorkFlow(WorkFlow wf)
        {
            // wf must not be null here, because its data source decides the mode. To clear the
            // panel, call the two-argument overload with null.
            ShowWorkFlow(wf, wf.dBSource.IsRemotingDBSource);
        }

        /// <summary>
        /// 显示一个流程状态管理界面。
        /// </summary>
        /// <param name="wf">流程类对象</param>
        public void ShowWorkFlow(WorkFlow wf,bool bIsUseRemoting)
        {
            try
            {
                CDMS.Write("ShowWorkFlow：11");
                this.m_bIsUseRemoting = bIsUseRemoting;
                //复位各控件数据
                if (wf == null)
                {
                    // 清空卡片控件上文本框的值

                    wfDataGridView.Columns.Clear();
                    lvHistoryWorkflow.Items.Clear();
                    wfDocListView.Items.Clear();
                    wfHistoryListView.Items.Clear();
                    wfUserAuditListView.Items.Clear();

                    // 按钮控件
                    branchButtons.ForEach(btn => btn.Visible = false);

                    txtCaculate.Text = "";
                    
                    this.wfBCode.Text = "";
                    this.wfBDesc.Text = "";
                    
                    this.wfTree.Nodes.Clear();
                    this.btReBack.Visible = false;
                    this.btAddWFDoc.Visible = false;
                    this.btCheckT.Visible = false;

                    this.wfAuditTypeCB.DataSource = null;

                    if (this.defWorkFlowCtrl != null && this.defWorkFlowCtrl.Visible)
                        this.defWorkFlowCtrl.Visible = false;

                    // Marks the other pages as loaded, so a tab switch on the cleared panel does
                    // not try to fetch data.
                    bOtherPageLoaded = true;
                    
                    return;
                }

                bOtherPageLoaded = false;
                if (this.defWorkFlowCtrl != null) this.defWorkFlowCtrl.SetEditEnable(false);
                // Removing the handler before adding it keeps exactly one subscription, however
                // often ShowWorkFlow runs on the same control.
                this.tabControl1.SelectedIndexChanged -= new EventHandler(tabControl1_SelectedIndexChanged);
                this.tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

                if (wf != null)
                {
                    // The workflow is refreshed before it is stored and before any page reads from
                    // it.
                    wf.Refresh();
                    this.workFlow = wf;
                }
                this.btCheckT.Visible = false;
                
                CDMS.Write("ShowWorkFlow：22GetWorkFlowXML前");
                #region SetPage1
                //调用服务端方法获取返回的XML并转换为各组件赋值。
                string strXML = null;
                if (bIsUseRemoting)
                {
                    strXML = wf.GetWorkFlowXML();
                    XmlDocument xmlRoot = new XmlDocument();
                    XmlNode xmlData = null;
                    if (!string.IsNullOrEmpty(strXML))
                    {
                        // The remote //Data element carries the title, the bottom status text, the
                        // user status (View, Check or Modify), the withdraw button flags and the
                        // default audit list. SetPage1Data parses the same string again.
                        xmlRoot.LoadXml(strXML);
                        xmlData = xmlRoot.SelectSingleNode("//Data");
                        this.Text = xmlData.Attributes["Title"].Value;
                        this.txtCaculate.Text = xmlData.Attributes["UserString"].Value;
                    }
                    CDMS.Write("ShowWorkFlow：33GetWorkFlowXML后");
                }
                else
                {
                    if (this.workFlow != null && workFlow.CuWorkState != null)
                    {
                        string stateName = workFlow.CuWorkState.ToString;
                        // The state name is replaced by the end-of-workflow label when the state's
                        // code is END in any letter case, or when the workflow status is END.
                        if (workFlow.CuWorkState.DefWorkState != null && (workFlow.CuWorkState.DefWorkState.O_Code.ToUpper() == "END" || workFlow.O_WorkFlowStatus == enWorkFlowStatus.END))
                            stateName = "流程结束";

                        // Only CHECK, MODIFY and VIEW add a suffix to the title, which is built anew
                        // on each show, as the remote path's is. Any other user status leaves it empty.
                        this.Text = "";
                        switch (workFlow.UserStatus)
                        {
                            case enWKUserStatus.CHECK:
                                this.Text += "(当前状态 : " + stateName + " 当前用户状态: 填写校审意见)";
                                break;
                            case enWKUserStatus.MODIFY:
                                this.Text += "(当前流程状态 : " + stateName + " 当前用户状态: 设计修改)";
                                break;
                            case enWKUserStatus.VIEW:
                                this.Text += "(当前流程状态 : " + stateName + " 当前用户状态: 浏览)";
                                break;
                        }
                        // The local path builds the bottom status text itself. The remote path
                        // takes it from the UserString attribute.
                        SetTextCaculateStr();
                    }
                }
                CDMS.Write("ShowWorkFlow：44");
                // bSetData stays false while page 1 is built. This keeps grid filling and the
                // combo's first selection from running the edit and filter handlers.
                bSetData = false;
                SetPage1Data(strXML);
                bSetData = true;
                CDMS.Write("ShowWorkFlow：55");
                #endregion
            }
            catch (Exception e)
            {
                // A failure here is only logged, and the panel may be left partly filled.
                CDMS.Write(e.ToString());
            }
        }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs once per shown workflow. The first tab change after ShowWorkFlow loads
            // properties, tree, history and other workflows, then sets the flag so later changes
            // return here.
            if (bOtherPageLoaded) return;

            this.bSetData = false;
            SetWorkFlowPagesData();
            this.bSetData = true;

            this.bOtherPageLoaded = true;
        }
        /// <summary>
        /// 设置页面1的所有数据
        /// </summary>
        private void SetPage1Data(string strXML)//Page1
        {
            // Builds the audit tab in this order: grid columns, branch buttons, the
            // withdraw/delete button, default audits, the filter combo, grid rows, and finally
            // whether the other-workflows tab stays.
            XmlDocument xmlRoot = new XmlDocument();
            XmlNode xmlData = null;
            if (m_bIsUseRemoting)
            {
                if (!string.IsNullOrEmpty(strXML))
                {
                    xmlRoot.LoadXml(strXML);
                    xmlData = xmlRoot.SelectSingleNode("//Data");
                }
            }
            //数据表格意见属性
            AuditGridColumn userColumn = new AuditGridColumn();
            AuditGridColumn timeColumn = new AuditGridColumn();
            AuditGridColumn commentsColumn = new AuditGridColumn();
            AuditGridColumn modifyColumn = new AuditGridColumn();
            AuditGridColumn stateColum = new AuditGridColumn();
            userColumn.HeaderText = "处理人";
            timeColumn.HeaderText = "处理时间";
            commentsColumn.HeaderText = "意见";
            modifyColumn.HeaderText = "修改意见";
            stateColum.HeaderText = "工作状态";
                    stateColum.ReadOnly = true;
            userColumn.Width = 100;
            timeColumn.Width = 120;
            commentsColumn.Width = 215;
            modifyColumn.Width = 215;
            stateColum.Width = 90;
                    
            commentsColumn.ToolTipText = "双击该单元格可编辑/查看更多内容";
            modifyColumn.ToolTipText = "双击该单元格可编辑/查看更多内容";

            // Column order is relied on by index elsewhere: 0 handler, 1 time, 2 comment, 3
            // designer reply, 4 state. The edit, double-click, tooltip and delete code test these
            // indices.
            this.wfDataGridView.Columns.Clear();
            this.wfDataGridView.Columns.Add(userColumn);
            this.wfDataGridView.Columns.Add(timeColumn);
            this.wfDataGridView.Columns.Add(commentsColumn);
            this.wfDataGridView.Columns.Add(modifyColumn);
            this.wfDataGridView.Columns.Add(stateColum);

            //只读属性除意见内容和修改意见内容之处，其余均为ReadOnly属性 MS版本6
            userColumn.ReadOnly = true;
            timeColumn.ReadOnly = true;
            stateColum.ReadOnly = true;
            if (m_bIsUseRemoting)
            {
                if (xmlData != null && xmlData.Attributes["UserStatus"].Value == "View")
                {
                    commentsColumn.ReadOnly = true;
                    modifyColumn.ReadOnly = true;
                }
            }
            else
            {
                // Locally, the comment and reply columns are read-only when there is no current
                // state or current work user, or when the user only views.
                if (this.workFlow == null || this.workFlow.CuWorkState == null || this.workFlow.CuWorkState.CuWorkUser == null || this.workFlow.UserStatus == enWKUserStatus.VIEW)
                {
                    commentsColumn.ReadOnly = true;
                    modifyColumn.ReadOnly = true;
                }
            }
            SetWorkFlowCheckButton(strXML);

            #region 校审意见筛选按钮
            try
            {
                if (m_bIsUseRemoting)
                {
                    // Remote flags count as set only when the text is exactly "true". A missing
                    // //Data node or attribute throws into the empty catch below and leaves the
                    // button unchanged.
                    btReBack.Visible = xmlData.Attributes["RebackVisible"].Value == "true";
                    btReBack.Enabled = xmlData.Attributes["RebackEnabled"].Value == "true";
                    btReBack.Text = xmlData.Attributes["RebackText"].Value;
                }
                else
                {
                    
                    // Locally, the button is shown only when WorkFlowEvent allows a withdraw. The
                    // text set below also decides what btClick_ReBack does, so both labels must
                    // stay identical to the strings tested there.
                    if (WorkFlowEvent.CanWorkFlowWithDraw(workFlow))
                        btReBack.Visible = btReBack.Enabled = true;
                    // Delete replaces withdraw when the user is modifying, or when the current
                    // state follows a state coded start (any case) and has O_Index 1.
                    if (this.workFlow.UserStatus == enWKUserStatus.MODIFY || (this.workFlow.CuWorkState != null && this.workFlow.CuWorkState.PreWorkState != null && this.workFlow.CuWorkState.PreWorkState.Code.ToLower() == "start" && this.workFlow.CuWorkState.O_Index == 1))
                    {
                        btReBack.Text = "删除流程";
                        string strDontShow = this.workFlow.dBSource.GetCDMSUserConfig("DONOTShowDeleteWF");
                        if (strDontShow == "1")
                            btReBack.Enabled = false; // 当系统设置了设置了该项的时候，撤消提交的按钮处于不可响应的状态
                    }
                    else
                    {
                        btReBack.Text = "撤销提交";
                        string strDontShow = this.workFlow.dBSource.GetCDMSUserConfig("DONOTShowRebackWF");
                        if (strDontShow == "1")
                            btReBack.Enabled = false; // 当系统设置了设置了该项的时候，撤消提交的按钮处于不可响应的状态
                    }

                    // With AdminShowReback set to "1", the administrator override applies only to
                    // the login whose code is exactly "admin". Otherwise it applies to every
                    // administrator.
                    if (this.workFlow.dBSource.LoginUser.IsAdmin == true) // 如果是是管理员的话，可以多出来删除流程的按钮
                    {
                        bool bSuccess = false;
                        string admincontrolstr = this.workFlow.dBSource.GetCDMSUserConfig("AdminShowReback");
                        if (admincontrolstr == "1")
                            bSuccess = (this.workFlow.dBSource.LoginUser.Code == "admin");
                        else bSuccess = true;
                        if (bSuccess)
                        {
                            btReBack.Enabled = true;
                            btReBack.Visible = true;
                            btReBack.Text = "删除流程";
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            #region 流程状态的默认校审意见
            try
            {
                this.tsAddDefaultAudit.Visible = false;
                // Default audits are offered only while the user is checking. The list is
                // separated by semicolons with empty entries dropped, so "A;;B;" gives the two
                // items A and B.
                string strMATS = null;
                if (m_bIsUseRemoting)
                {
                    if (xmlData != null && xmlData.Attributes["UserStatus"].Value == "Check")
                        strMATS = xmlData.Attributes["DefaultAuditList"].Value;
                }
                else
                {
                    if (workFlow.UserStatus == enWKUserStatus.CHECK)
                        strMATS = this.workFlow.CurrentWSDefaultAuditList;
                }
                if (!string.IsNullOrEmpty(strMATS))
                {
                    char[] seps = new char[] { ';' };
                    string[] defAuditStrs = strMATS.Split(seps, StringSplitOptions.RemoveEmptyEntries);
                    if (defAuditStrs != null && defAuditStrs.Length > 0)
                    {
                        tsAddDefaultAudit.Visible = true;
                        ts_btAddAudit.DropDownItems.Clear();
                        foreach (string str in defAuditStrs)
                        {
                           // Each entry becomes a dropdown item, and DropDownItemClicked turns its
                           // text into a new audit.
                           ts_btAddAudit.DropDownItems.Add(str);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            #region 校审意见类型选择
            try
            {
                if (m_bIsUseRemoting)
                {
                    // The filter combo is hidden in remote mode because its entries need local
                    // WorkState and WorkUser objects.
                    wfAuditTypeCB.Visible = false;
                    label7.Visible = false;
                }
                else
                {
                    // Entry order: all audits first (null tag), then one entry per state, then one
                    // per user of every state, labelled as user (state).
                    objList.Add(new AuditTypeComboObject("全部意见", null));
                    if (workFlow.WorkStateList != null && workFlow.WorkStateList.Count > 0)
                    {
                        foreach (WorkState state in workFlow.WorkStateList)
                        {
                            objList.Add(new AuditTypeComboObject(state.ToString, state));
                        }
                        foreach (WorkState state in workFlow.WorkStateList)
                        {
                            if (state.WorkUserList != null && state.WorkUserList.Count > 0)
                            {
                                foreach (WorkUser wkUser in state.WorkUserList)
                                    objList.Add(new AuditTypeComboObject(wkUser.User.ToString + " (" + state.DefWorkState.ToString + ")", wkUser));
                            }
                        }
                    }
                    wfAuditTypeCB.DataSource = objList;
                    wfAuditTypeCB.DisplayMember = "Name";
                    // Selecting index 0 while bSetData is false keeps OnAuditTypeCBSelectChanged
                    // from loading rows here. UpdateDataGridView fills the grid just below.
                    wfAuditTypeCB.SelectedIndex = 0;
                }

                this.UpdateDataGridView(strXML);//更新修订意见
            }
            catch (Exception e)
            {
                CDMS.Write(e.ToString());
            }
            #endregion

            #region 其它流程选项卡
            if (m_bIsUseRemoting)
            {
                // The other-workflows tab is removed when there are none. SetWorkFlowPagesData
                // adds it back if HistoryWorkflowList later returns workflows.
                if (xmlData.Attributes["HasOtherWorkflow"].Value == "false")//其它流程选项卡
                {
                    tabControl1.TabPages.Remove(this.tpHistoryWorkflow);
                }
            }
            else
            {
                if (workFlow.OtherWorkflowsList.Count <= 0)//其它流程选项卡
                {
                    tabControl1.TabPages.Remove(this.tpHistoryWorkflow);
                }
            }
            #endregion
        }
        /// <summary>
        /// 设置各个流程相关页面的数据
        /// </summary>
        public void SetWorkFlowPagesData()
        {
            try
            {
                // Fills the properties, tree, history and other-workflows pages. Without a
                // workflow or its definition, nothing changes.
                if (workFlow == null || workFlow.DefWorkFlow == null) return;

                if (m_bIsUseRemoting)
                {
                    string strXML = workFlow.GetWorkFlowOtherPageXML();
                    if (string.IsNullOrEmpty(strXML)) return;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strXML);
                    XmlNode xmlNode = xmlDoc.SelectSingleNode("/Data//Code");
                    this.wfBCode.Text = xmlNode.InnerText;
                    xmlNode = xmlDoc.SelectSingleNode("/Data//Desc");
                    this.wfBDesc.Text = xmlNode.InnerText;
                    XmlNodeList attachNodes = xmlDoc.SelectNodes("//Attach");
                    try
                    {
                        // Control.Invoke throws InvalidOperationException when the control has no
                        // window handle yet. Each update then falls back to running directly on
                        // the calling thread. The same pattern repeats below for every list and
                        // tree change.
                        this.Invoke((MethodInvoker)(() => { this.wfDocListView.Items.Clear(); }));
                    }
                    catch (InvalidOperationException)
                    {
                        this.wfDocListView.Items.Clear();
                    }
                    foreach (XmlNode attachNode in attachNodes)
                    {
                        // Remote attachment rows use image 0 for type doc and 4 otherwise. Their
                        // Tag stays null, so the open and context-menu handlers ignore them, and
                        // removing one only drops the row from the list.
                        ListViewItem lv = new ListViewItem(attachNode.Attributes["code"].Value, attachNode.Attributes["type"].Value == "doc" ? 0 : 4);
                        lv.SubItems.Add(attachNode.Attributes["desc"].Value);
                        lv.SubItems.Add(attachNode.Attributes["name"].Value);
                        lv.SubItems.Add(attachNode.Attributes["size"].Value);
                        lv.SubItems.Add(attachNode.Attributes["create"].Value);
                        lv.SubItems.Add(attachNode.Attributes["update"].Value);
                        lv.SubItems.Add(attachNode.Attributes["status"].Value);
                        lv.Tag = null;
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfDocListView.Items.Add(lv);}));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfDocListView.Items.Add(lv);
                        }
                    }
                    //添加文档权限
                    xmlNode = xmlDoc.SelectSingleNode("/Data//CanAddDoc");
                    // In remote mode the add button is always hidden and disabled.
                    this.btAddWFDoc.Enabled = false;
                    this.btAddWFDoc.Visible = false;
                    XmlNodeList xmlNodes = xmlDoc.SelectNodes("//item");
                    try
                    {
                        this.Invoke((MethodInvoker)(() => { this.wfHistoryListView.Items.Clear(); }));
                    }
                    catch (InvalidOperationException)
                    {
                        this.wfHistoryListView.Items.Clear();
                    }
                    foreach (XmlNode xmlNode2 in xmlNodes)
                    {
                        ListViewItem lvi = new ListViewItem(xmlNode2.Attributes["user"].Value);
                        lvi.SubItems.Add(xmlNode2.Attributes["oper"].Value);
                        lvi.SubItems.Add(xmlNode2.Attributes["time"].Value);
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfHistoryListView.Items.Add(lvi);}));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfHistoryListView.Items.Add(lvi);
                        }
                    }
                    try
                    {
                        this.Invoke((MethodInvoker)(() => { this.wfTree.Nodes.Clear(); }));
                    }
                    catch (InvalidOperationException)
                    {
                        this.wfTree.Nodes.Clear();
                    }
                    // Image indices follow wfImageList: 3 for the workflow root, 2 for states, 1
                    // for users. Remote tree nodes get no Tag, so OnWFTreeSelectedChanged and the
                    // context menu ignore them.
                    xmlNode = xmlDoc.SelectSingleNode("/Data//Desc");
                    System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(xmlNode.InnerText);
                    node.ImageIndex = 3;
                    node.SelectedImageIndex = 3;
                    try
                    {
                        this.Invoke((MethodInvoker)(() => { this.wfTree.Nodes.Add(node);}));
                    }
                    catch (InvalidOperationException)
                    {
                        this.wfTree.Nodes.Add(node);
                    }

                    xmlNodes = xmlDoc.SelectNodes("//state");
                    foreach (XmlNode xmlNode2 in xmlNodes)
                    {
                        System.Windows.Forms.TreeNode stateNode = new System.Windows.Forms.TreeNode(xmlNode2.Attributes["text"].Value);
                        stateNode.ImageIndex = 2;
                        stateNode.SelectedImageIndex = 2;
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { node.Nodes.Add(stateNode); }));
                        }
                        catch (InvalidOperationException)
                        {
                            node.Nodes.Add(stateNode);
                        }

                        XmlNodeList users = xmlNode2.ChildNodes;
                        foreach (XmlNode xmlNode3 in users)
                        {
                            System.Windows.Forms.TreeNode userNode = new System.Windows.Forms.TreeNode(xmlNode3.Attributes["text"].Value);
                            userNode.ImageIndex = 1;
                            userNode.SelectedImageIndex = 1;
                            try
                            {
                                this.Invoke((MethodInvoker)(() => { stateNode.Nodes.Add(userNode);}));
                            }
                            catch (InvalidOperationException)
                            {
                                stateNode.Nodes.Add(userNode);
                            }
                        }
                    }
                    node.ExpandAll();

                    // Only the exact text "False" skips the other-workflows section. Any other
                    // value falls through to it.
                    xmlNode = xmlDoc.SelectSingleNode("/Data//HasOtherWorkflow");
                    if (xmlNode.InnerText == "False")
                        return;
                }
                else
                {
                    #region Page2
                    try
                    {
                        this.wfBCode.Text = workFlow.DefWorkFlow != null ? workFlow.DefWorkFlow.O_Code : "";
                        this.wfBDesc.Text = workFlow.DefWorkFlow != null ? workFlow.DefWorkFlow.O_Description : "";

                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfDocListView.Items.Clear(); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfDocListView.Items.Clear();
                        }
                        // With no documents, the workflow's project is listed instead, tagged with
                        // the Project so btRemoveWFDoc_Click can unlink it.
                        if (workFlow.DocList != null && workFlow.DocList.Count > 0)
                        {
                            foreach (Doc doc in workFlow.DocList)
                            {
                                ListViewItem lv = new ListViewItem(doc.Code, 0);
                                lv.SubItems.Add(doc.Description);
                                lv.SubItems.Add(doc.O_filename);
                                lv.SubItems.Add(doc.O_size.ToString());
                                lv.SubItems.Add(doc.O_credatetime.ToString());
                                lv.SubItems.Add(doc.O_updatetime != null ? (doc.O_updatetime.Value.ToString()) : "");
                                lv.SubItems.Add((doc.O_dmsstatus).ToString());
                                lv.Tag = doc;
                                try
                                {
                                    this.Invoke((MethodInvoker)(() => { this.wfDocListView.Items.Add(lv); }));
                                }
                                catch (InvalidOperationException)
                                {
                                    this.wfDocListView.Items.Add(lv);
                                }
                            }
                        }
                        else if (workFlow.Project != null)
                        {
                            ListViewItem lvi = new ListViewItem(workFlow.Project.Code, 4);
                            lvi.SubItems.Add(workFlow.Project.Description);
                            lvi.SubItems.Add("");
                            lvi.SubItems.Add("");
                            lvi.SubItems.Add(workFlow.Project.O_credatetime.ToString());
                            lvi.SubItems.Add(workFlow.Project.O_updatetime != null ? (workFlow.Project.O_updatetime.Value.ToString()) : "");
                            lvi.SubItems.Add((workFlow.Project.O_status).ToString());
                            lvi.Tag = workFlow.Project;
                            try
                            {
                                this.Invoke((MethodInvoker)(() => { this.wfDocListView.Items.Add(lvi); }));
                            }
                            catch (InvalidOperationException)
                            {
                                this.wfDocListView.Items.Add(lvi);
                            }
                        }

                        // Adding attachments is allowed only while checking or modifying.
                        if (workFlow.UserStatus == enWKUserStatus.CHECK || workFlow.UserStatus == enWKUserStatus.MODIFY)
                        {
                            this.btAddWFDoc.Enabled = true;
                            this.btAddWFDoc.Visible = true;
                        }
                        else
                        {
                            this.btAddWFDoc.Enabled = false;
                            this.btAddWFDoc.Visible = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                    #region Page3
                    try
                    {
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfTree.Nodes.Clear(); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfTree.Nodes.Clear();
                        }
                        System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(workFlow.DefWorkFlow.O_Description);
                        node.Tag = workFlow;
                        node.ImageIndex = 3;
                        node.SelectedImageIndex = 3;
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfTree.Nodes.Add(node); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfTree.Nodes.Add(node);
                        }
                        if (workFlow.WorkStateList != null && workFlow.WorkStateList.Count > 0)
                        {
                            foreach (WorkState state in workFlow.WorkStateList)
                            {
                                // States without users get no tree node.
                                if (state.WorkUserList == null || state.WorkUserList.Count <= 0)
                                {
                                    continue;
                                }
                                System.Windows.Forms.TreeNode stateNode = new System.Windows.Forms.TreeNode(state.ToString);
                                stateNode.Tag = state;
                                // 状态在树中的图标设定
                                stateNode.ImageIndex = 2;
                                stateNode.SelectedImageIndex = 2;
                                // 为了在树中标明状态
                                if (workFlow.CuWorkState == state && !state.ToString.EndsWith("(流程结束)"))
                                    stateNode.Text += " [←当前状态]";
                                else if (state.IsRuning)
                                    stateNode.Text += " [运行]";

                                // The current-state and running suffixes added just above are read
                                // back later. OnWorkFlowTreeClick tests the first to label the
                                // menu, and SetCurrentWorkState_Click cuts off the second. Change
                                // all three places together.
                                try
                                {
                                    this.Invoke((MethodInvoker)(() => { node.Nodes.Add(stateNode); }));
                                }
                                catch (InvalidOperationException)
                                {
                                    node.Nodes.Add(stateNode);
                                }

                                if (state.WorkUserList != null && state.WorkUserList.Count > 0)
                                {
                                    foreach (WorkUser user in state.WorkUserList)
                                    {
                                        string strParentBranch = "";
                                        // User label example: O_indx 2, a branch described B with
                                        // history, and a passed user give "2." + user name + "[B]"
                                        // + the passed marker. The index prefix is left out when
                                        // O_indx is 0 or less, and a null User gives an empty
                                        // label.
                                        if (user.workStateBranch != null && user.GetHistoryList() != null && user.GetHistoryList().Count > 0)
                                            strParentBranch = "[" + user.workStateBranch.defStateBrach.O_Description + "]";
                                        if (user.O_pass == true)
                                            strParentBranch += "[通过]";
                                        System.Windows.Forms.TreeNode userNode = new System.Windows.Forms.TreeNode(
                                             user.User != null ? ((user.O_indx > 0 ? (user.O_indx.ToString() + ".") : "") + user.User.ToString + strParentBranch) : "");
                                        userNode.Tag = user;
                                        userNode.ImageIndex = 1;
                                        userNode.SelectedImageIndex = 1;
                                        try
                                        {
                                            this.Invoke((MethodInvoker)(() => { stateNode.Nodes.Add(userNode); }));
                                        }
                                        catch (InvalidOperationException)
                                        {
                                            stateNode.Nodes.Add(userNode);
                                        }
                                    }
                                }
                            }

                        }
                        node.ExpandAll();
                    }
                    catch (Exception ex)
                    {
                        CDMS.Write(ex.ToString());
                    }

                    #endregion
                    #region 从流程开始到当前这个阶段，所有操作(操作的记录)
                    try
                    {
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.wfHistoryListView.Items.Clear(); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.wfHistoryListView.Items.Clear();
                        }
                        // The first history row is a start entry for the first user of the first
                        // state, dated at the workflow's creation. It is added only when that user
                        // exists.
                        if ((workFlow.WorkStateList.Count > 0) && (workFlow.WorkStateList[0] != null) && (workFlow.WorkStateList[0].WorkUserList.Count > 0)
                            && (workFlow.WorkStateList[0].WorkUserList[0].User != null))
                            try
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    ListViewItem lviStart = new ListViewItem(workFlow.WorkStateList[0].WorkUserList[0].User.ToString);
                                    lviStart.SubItems.Add("发起流程");
                                    lviStart.SubItems.Add(workFlow.O_CreateDate.ToString());
                                    this.wfHistoryListView.Items.Add(lviStart);
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                ListViewItem lviStart = new ListViewItem(workFlow.WorkStateList[0].WorkUserList[0].User.ToString);
                                lviStart.SubItems.Add("发起流程");
                                lviStart.SubItems.Add(workFlow.O_CreateDate.ToString());
                                this.wfHistoryListView.Items.Add(lviStart);
                            }
                        // Every audit in AllAuditList then follows in list order.
                        if (workFlow.AllAuditList != null && workFlow.AllAuditList.Count > 0)
                        {
                            foreach (Audit audit in workFlow.AllAuditList)
                            {
                                try
                                {
                                    this.Invoke((MethodInvoker)(() =>
                                    {
                                        ListViewItem lvi = new ListViewItem(audit.user != null ? audit.user.ToString : "");
                                        lvi.SubItems.Add(audit.O_comments);
                                        lvi.SubItems.Add(audit.O_acttime.ToString());
                                        this.wfHistoryListView.Items.Add(lvi);


                                    }));
                                }
                                catch (InvalidOperationException)
                                {
                                    ListViewItem lvi = new ListViewItem(audit.user != null ? audit.user.ToString : "");
                                    lvi.SubItems.Add(audit.O_comments);
                                    lvi.SubItems.Add(audit.O_acttime.ToString());
                                    this.wfHistoryListView.Items.Add(lvi);
                                }
                            }


                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                }
                #region MATS只有独立校审意见
                try
                {
                    #region Page5其它流程
                    // This section runs in both modes, unless the remote XML returned early above.
                    List<WorkFlow> otherWFList = workFlow.HistoryWorkflowList(this.MainDocID);
                    try
                    {
                        this.Invoke((MethodInvoker)(() => { this.lvHistoryWorkflow.Items.Clear(); }));
                    }
                    catch (InvalidOperationException)
                    {
                        this.lvHistoryWorkflow.Items.Clear();
                    }
                    if (otherWFList.Count > 0)
                    {
                        if (!tabControl1.TabPages.Contains(tpHistoryWorkflow))
                            tabControl1.TabPages.Add(tpHistoryWorkflow);
                       
                        foreach (WorkFlow wf in otherWFList)
                        {
                            User initiator = null;
                            if (wf.AllAuditList != null && wf.AllAuditList.Count > 0)
                            {
                                foreach (Audit audit in wf.AllAuditList)
                                {
                                    // The initiator is the user of the first audit that is a start
                                    // action, or whose comment matches the start text pattern. The
                                    // first match wins.
                                    if (audit.O_actiontype == (int)enDBAction.WORKFLOWSTART_ACTION || (audit.O_comments.StartsWith("流程:") && audit.O_comments.EndsWith("启动")))
                                    {
                                        initiator = audit.user;//发起人
                                        break;
                                    }
                                }
                            }
                            // Label example: definition D started by U gives "D(U_" + creation
                            // time + ")". With no initiator found, the label is just D.
                            string wfLabel = "";
                            string wfStatus = "";
                            //流程名字
                            wfLabel = wf.DefWorkFlow.ToString + (initiator != null ? ("(" + initiator.ToString + (wf.O_CreateDate != null ? ("_" + wf.O_CreateDate.Value.ToString() + ")") : ")")) : "");

                            // Status column: the end label for ended workflows, otherwise the
                            // current state's name, otherwise empty.
                            if (wf.O_WorkFlowStatus == enWorkFlowStatus.END)
                                wfStatus = "结束";
                            else if (wf.CuWorkState != null)
                                wfStatus = wf.CuWorkState.ToString;
                            ListViewItem lvitem = new ListViewItem(wfLabel);
                            lvitem.SubItems.Add(wfStatus);
                            lvitem.SubItems.Add(wf.O_CreateDate.Value.ToString());
                            lvitem.Tag = wf;
                            lvitem.ImageIndex = 3;
                            this.lvHistoryWorkflow.Items.Add(lvitem);
                        }
                    }
                    else
                    {
                        tabControl1.TabPages.Remove(tpHistoryWorkflow);
                    }
                    #endregion
                }
                catch (Exception)
                {
                }
                #endregion
            }
            catch (Exception ee)
            {
                // Any failure outside the inner catches is shown with its stack trace.
                MessageBox.Show(ee.Message + "\r\n" + ee.StackTrace);
            }
        }
        /// <summary>
        /// 更新明细列表。
        /// </summary>
        private void UpdateDataGridView(string strXML)//更新明细列表。
        {
            // Rebuilds all rows from the full audit list, whatever the filter combo shows.
            if (wfDataGridView.Rows.Count > 0)
                wfDataGridView.Rows.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            XmlNodeList xmlNodes = null;
            if (m_bIsUseRemoting)
            {
                // An empty string fetches the XML again. wfDataGridView_CellDoubleClick relies on
                // this by passing "".
                if(string.IsNullOrEmpty(strXML))
                    strXML = workFlow.GetWorkFlowXML();
                xmlDoc.LoadXml(strXML);
                // Each WA node is one audit: U handler, C time, P comment, D reply, W state, K
                // index.
                xmlNodes = xmlDoc.SelectNodes("/Data//WA");
            }
            if (m_bIsUseRemoting)
            {
                if (xmlNodes.Count <= 0)
                    return;
                // Rows.Add(n) adds n empty rows at once, which are then filled by index.
                wfDataGridView.Rows.Add(xmlNodes.Count);
                for (int i = 0; i < xmlNodes.Count; i++)
                {
                    XmlNode xmlNode = xmlNodes[i];
                    wfDataGridView[0, i].Value = xmlNode.Attributes["U"].Value;
                    wfDataGridView[1, i].Value = xmlNode.Attributes["C"].Value;
                    string strP = xmlNode.Attributes["P"].Value;
                    wfDataGridView[2, i].Value = strP;
                    if (xmlDoc.SelectSingleNode("//Data").Attributes["UserStatus"].Value != "Check")
                        wfDataGridView[2, i].ReadOnly = true;
                    #region 计算行高
                    SizeF textSize = this.CreateGraphics().MeasureString(strP, new Font("宋体", 9f ));
                    int fieldWidth = wfDataGridView[2, i].Size.Width;
                    // Worked example: a comment measuring 500 px in a 215 px column gives 500 /
                    // 215 = 2 (truncated) + 1 = 3 lines. Each of the first two line breaks adds
                    // one more line, and the result is capped at 3 before the height is chosen.
                    int lines = (int)(textSize.Width / fieldWidth) + 1;
                    int indexN = strP.IndexOf('\n');
                    if (indexN != -1)
                    {
                        lines++;
                        indexN = strP.IndexOf('\n', indexN + 1);
                        if (indexN != -1)
                            lines++;
                    }
                    if (lines > 3)
                        lines = 3;
                    switch (lines)
                    {
                        case 1:
                            wfDataGridView.Rows[i].Height = 21;
                            break;
                        case 2:
                            wfDataGridView.Rows[i].Height = 37;
                            break;
                        case 3:
                            wfDataGridView.Rows[i].Height = 38;
                            break;
                        default: break;
                    }
                    #endregion
                    wfDataGridView[3, i].Value = xmlNode.Attributes["D"].Value;
                    if (xmlDoc.SelectSingleNode("//Data").Attributes["UserStatus"].Value != "Modify")
                        wfDataGridView[3, i].ReadOnly = true;
                    wfDataGridView[4, i].Value = xmlNode.Attributes["W"].Value;
                    wfDataGridView[4, i].ReadOnly = true;
                    // K is stored as an int row Tag when it parses. Otherwise Tag stays null, and
                    // a later edit of that row is handled as a new audit.
                    string strK = xmlNode.Attributes["K"].Value;
                    int nIndex = 0;
                    if (Int32.TryParse(strK, out nIndex))
                        wfDataGridView.Rows[i].Tag = nIndex;
                }
                // Only a checking user gets the empty new row at the bottom, which is where new
                // audits are typed.
                wfDataGridView.AllowUserToAddRows = xmlDoc.SelectSingleNode("//Data").Attributes["UserStatus"].Value == "Check";
            }
            else
            {
                if (this.workFlow.AllWorkAuditList != null && workFlow.AllWorkAuditList.Count > 0)
                {
                    this.wfDataGridView.Rows.Add(workFlow.AllWorkAuditList.Count);
                    for (int i = 0; i < workFlow.AllWorkAuditList.Count; i++)
                    {
                        WorkAudit wkAudit = workFlow.AllWorkAuditList[i];
                        if (wkAudit == null)
                        {
                            //不可能运行到此
                        }
                        else
                        {
                            // The handler name falls back in order: the work user's user, then the
                            // user looked up by checker ID, then the raw checker ID.
                            User user = wkAudit.dBSource != null ? wkAudit.dBSource.GetUserByID(wkAudit.O_CheckerID) : null;
                            wfDataGridView[0, i].Value = (wkAudit.workUser != null && wkAudit.workUser.User != null) ? wkAudit.workUser.User.ToString : (user != null ? user.ToString : wkAudit.O_CheckerID.ToString());
                            wfDataGridView[1, i].Value = wkAudit.O_CheckDate.ToString();
                            wfDataGridView[2, i].Value = wkAudit.O_Problom;
                            // The comment cell is editable only on the current work user's own
                            // audit while checking.
                            if (this.workFlow.CuWorkState.CuWorkUser == null || this.workFlow.CuWorkState.CuWorkUser != wkAudit.workUser || workFlow.UserStatus != enWKUserStatus.CHECK)
                                this.wfDataGridView[2, i].ReadOnly = true;
                            #region 计算行高
                            SizeF textSize = this.CreateGraphics().MeasureString(wkAudit.O_Problom, new Font("宋体", 9f));
                            int fieldWidth = this.wfDataGridView[2, i].Size.Width;
                            int lines = (int)(textSize.Width / fieldWidth) + 1;
                            int indexN = wkAudit.O_Problom.IndexOf('\n');
                            if (indexN != -1)
                            {
                                lines++;
                                indexN = wkAudit.O_Problom.IndexOf('\n', indexN + 1);
                                if (indexN != -1)
                                    lines++;
                            }
                            if (lines > 3)
                                lines = 3;
                            switch (lines)
                            {
                                case 1:
                                    wfDataGridView.Rows[i].Height = 21;
                                    break;
                                case 2:
                                    wfDataGridView.Rows[i].Height = 37;
                                    break;
                                case 3:
                                    wfDataGridView.Rows[i].Height = 38;
                                    break;
                                default: break;
                            }
                            #endregion
                            wfDataGridView[3, i].Value = wkAudit.O_DesignerCom;
                            if (this.workFlow.CuWorkState.CuWorkUser == null || this.workFlow.CuWorkState.CuWorkUser == null || workFlow.UserStatus != enWKUserStatus.MODIFY)
                                this.wfDataGridView[3, i].ReadOnly = true;



                            // Column 4 shows the description of the state whose ID equals the
                            // audit's state number. With no match, it stays empty.
                            foreach (WorkState workState in workFlow.WorkStateList)
                            {
                                if (workState.ID == wkAudit.O_WorkStateNo)
                                {
                                    wfDataGridView[4, i].Value = workState.Description;
                                    break;
                                }
                            }
                            wfDataGridView[4, i].ReadOnly = true;
                            // Rows carry their WorkAudit in Tag, and the edit, delete and
                            // double-click handlers read it back.
                            wfDataGridView.Rows[i].Tag = wkAudit;
                        }


                    }
                }
                if (workFlow.UserStatus != enWKUserStatus.CHECK)  // 只有校审状态的时候，才允许添加意见
                    this.wfDataGridView.AllowUserToAddRows = false;
                else
                    this.wfDataGridView.AllowUserToAddRows = true;
            }
        }
        private void OnAuditTypeCBSelectChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while bSetData is false, which covers the first selection made in
                // SetPage1Data.
                if (this.wfAuditTypeCB.SelectedItem == null || !bSetData) return;

                AuditTypeComboObject selObj = (AuditTypeComboObject)this.wfAuditTypeCB.SelectedItem;
                if (selObj == null) return;

                // Cleared so the row rebuild does not reach OnDataGridViewCellValueChanged. It is
                // restored after the try block, even when the rebuild throws.
                bSetData = false;
                if (wfDataGridView.Rows != null && wfDataGridView.Rows.Count > 0)
                {
                    wfDataGridView.Rows.Clear();
                }
                if (selObj.Tag == null) //全部意见
                {
                    if (workFlow != null && workFlow.AllWorkAuditList != null && workFlow.AllWorkAuditList.Count > 0)
                    {
                        this.wfDataGridView.Rows.Add(workFlow.AllWorkAuditList.Count);
                        for (int i = 0; i < workFlow.AllWorkAuditList.Count; i++)
                        {
                            WorkAudit wkAudit = workFlow.AllWorkAuditList[i];
                            if (wkAudit == null)
                            {
                                //不可能运行到此
                            }
                            else
                            {
                                User user = wkAudit.dBSource != null ? wkAudit.dBSource.GetUserByID(wkAudit.O_CheckerID) : null;
                                wfDataGridView[0, i].Value = (wkAudit.workUser != null && wkAudit.workUser.User != null) ? wkAudit.workUser.User.ToString : (user != null ? user.ToString : wkAudit.O_CheckerID.ToString());
                                wfDataGridView[1, i].Value = wkAudit.O_CheckDate.ToString();
                                wfDataGridView[2, i].Value = wkAudit.O_Problom;
                                if (this.workFlow.CuWorkState.CuWorkUser == null || this.workFlow.CuWorkState.CuWorkUser != wkAudit.workUser || workFlow.UserStatus != enWKUserStatus.CHECK)
                                    this.wfDataGridView[2, i].ReadOnly = true;
                                wfDataGridView[3, i].Value = wkAudit.O_DesignerCom;
                                wfDataGridView[4, i].Value = this.workFlow.CuWorkState.Description;
                                wfDataGridView.Rows[i].Tag = wkAudit;
                            }
                        }
                    }
                }
                else if (selObj.Tag is WorkState) //状态
                {
                    // State and user views show only that object's WorkAuditList. They set no
                    // per-cell ReadOnly and no row heights, and put the current state's
                    // description in column 4 of every row.
                    WorkState state = (WorkState)selObj.Tag;
                    if (state != null && state.WorkAuditList != null && state.WorkAuditList.Count > 0)
                    {
                        this.wfDataGridView.Rows.Add(state.WorkAuditList.Count);
                        for (int i = 0; i < state.WorkAuditList.Count; i++)
                        {
                            WorkAudit wkAudit = state.WorkAuditList[i];
                            if (wkAudit == null)
                            {
                                //不可能运行到此
                            }
                            else
                            {
                                wfDataGridView[0, i].Value = (wkAudit.workUser != null && wkAudit.workUser.User != null) ? wkAudit.workUser.User.ToString : wkAudit.O_CheckerID.ToString();
                                wfDataGridView[1, i].Value = wkAudit.O_CheckDate.ToString();
                                wfDataGridView[2, i].Value = wkAudit.O_Problom;
                                wfDataGridView[3, i].Value = wkAudit.O_DesignerCom;
                                wfDataGridView[4, i].Value = this.workFlow.CuWorkState.Description;
                                wfDataGridView.Rows[i].Tag = wkAudit;
                            }
                        }
                    }
                }
                else if (selObj.Tag is WorkUser) //状态人
                {
                    WorkUser wkUser = (WorkUser)selObj.Tag;
                    if (wkUser != null && wkUser.WorkAuditList != null && wkUser.WorkAuditList.Count > 0)
                    {
                        this.wfDataGridView.Rows.Add(wkUser.WorkAuditList.Count);
                        for (int i = 0; i < wkUser.WorkAuditList.Count; i++)
                        {
                            WorkAudit wkAudit = wkUser.WorkAuditList[i];
                            if (wkAudit == null)
                            {
                                //不可能运行到此
                            }
                            else
                            {
                                wfDataGridView[0, i].Value = (wkAudit.workUser != null && wkAudit.workUser.User != null) ? wkAudit.workUser.User.ToString : wkAudit.O_CheckerID.ToString();
                                wfDataGridView[1, i].Value = wkAudit.O_CheckDate.ToString();
                                wfDataGridView[2, i].Value = wkAudit.O_Problom;
                                wfDataGridView[3, i].Value = wkAudit.O_DesignerCom;
                                wfDataGridView[4, i].Value = this.workFlow.CuWorkState.Description;
                                wfDataGridView.Rows[i].Tag = wkAudit;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            bSetData = true;
        }
        private void wfAddAuditBt_Click(object sender, EventArgs e)
        {
            try
            {
                if (workFlow == null || (workFlow.UserStatus != enWKUserStatus.CHECK && workFlow.UserStatus != enWKUserStatus.MODIFY))
                    return;
            }
            catch (Exception)
            {
            }
        }

        private void wfMDAuditBt_Click(object sender, EventArgs e)
        {
            try
            {
                if (workFlow == null || (workFlow.UserStatus != enWKUserStatus.CHECK && workFlow.UserStatus != enWKUserStatus.MODIFY))
                    return;
            }
            catch (Exception)
            {
            }
        }
        private void wfDelAuditBt_Click(object sender, EventArgs e)
        {
            try
            {
                if (wfDataGridView.SelectedRows.Count <= 0)
                    return;
                bSetData = false;
                // The count is taken first because each successful delete removes the row and
                // shrinks SelectedRows, so every pass works on SelectedRows[0]. A row whose Delete
                // fails stays selected and is met again on the next pass. The loop ends after the
                // original count.
                int count = this.wfDataGridView.SelectedRows.Count;
                for (int i = 0; i < count; i++)
                {
                    if (wfDataGridView.SelectedRows.Count <= 0)
                    {
                        break;
                    }
                    WorkAudit wkAudit = this.wfDataGridView.SelectedRows[0].Tag as WorkAudit;
                    if (wkAudit == null)
                    {
                        //远程方式下行以序号标记
                        int indexW = (int)(this.wfDataGridView.SelectedRows[0].Tag);
                        wkAudit = workFlow.AllWorkAuditList[indexW];
                    }
                    if (wkAudit == null)
                    {
                        //不可能运行到此
                    }
                    else if (wkAudit.Delete())
                        wfDataGridView.Rows.Remove(wfDataGridView.SelectedRows[0]);
                }
                bSetData = true;
            }
            catch (Exception)
            {
            }
        }
        private void OnWFTreeSelectedChanged(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Only local nodes carry a Tag, so remote nodes return here.
                if (sender != wfTree || e.Node == null || e.Node.Tag == null)
                    return;
                if (e.Node.Tag is WorkFlow)
                {
                    if (this.wfUserTabCtrl.Visible) this.wfUserTabCtrl.Visible = false;
                    if (this.defWorkFlowAttrCtrl.Visible) this.defWorkFlowAttrCtrl.Visible = false;

                    // The definition viewer is used only in local mode. In remote mode a root
                    // selection just hides the other panels.
                    if (!m_bIsUseRemoting)
                    {
                        if (!this.wfSplitContainer.Panel2.Controls.Contains(defWorkFlowCtrl))
                            this.wfSplitContainer.Panel2.Controls.Add(defWorkFlowCtrl);
                        this.defWorkFlowCtrl.SetNewDefWorkFlow(((WorkFlow)(e.Node.Tag)).DefWorkFlow);
                        this.defWorkFlowCtrl.Visible = true;
                        this.defWorkFlowCtrl.Dock = DockStyle.Fill;
                        this.defWorkFlowCtrl.SetEditEnable(false);
                    }
                }
                else if (e.Node.Tag is WorkState)
                {
                    if (this.wfUserTabCtrl.Visible) this.wfUserTabCtrl.Visible = false;
                    if (this.defWorkFlowCtrl != null && this.defWorkFlowCtrl.Visible) this.defWorkFlowCtrl.Visible = false;
                    this.defWorkFlowAttrCtrl.Visible = true;
                    this.defWorkFlowAttrCtrl.ShowDefWorkStateInfo(((WorkState)(e.Node.Tag)).DefWorkState);
                    if (!this.wfSplitContainer.Panel2.Controls.Contains(defWorkFlowAttrCtrl))
                        this.wfSplitContainer.Panel2.Controls.Add(defWorkFlowAttrCtrl);
                    this.defWorkFlowAttrCtrl.Dock = DockStyle.Fill;
                    this.defWorkFlowAttrCtrl.SetEditEnable(false);
                }
                else if (e.Node.Tag is WorkUser)
                {
                    if (!this.wfUserTabCtrl.Visible) this.wfUserTabCtrl.Visible = true;
                    if (this.defWorkFlowAttrCtrl.Visible) this.defWorkFlowAttrCtrl.Visible = false;
                    if (this.defWorkFlowCtrl != null && this.defWorkFlowCtrl.Visible) this.defWorkFlowCtrl.Visible = false;
                    if (this.wfUserAuditListView.Items.Count > 0)
                        this.wfUserAuditListView.Items.Clear();
                    this.wfUserAuditContent.Text = "";
                    WorkUser wkUser = (WorkUser)(e.Node.Tag);
                    WorkState wState = null;
                    // A user's audits are limited to its parent state when the parent carries a
                    // WorkState. The audit's state number is matched to O_stateno and its checker
                    // ID to O_userno.
                    if (e.Node.Parent != null && e.Node.Parent.Tag != null && e.Node.Parent.Tag is WorkState)
                    {
                        wState = e.Node.Parent.Tag as WorkState;
                    }
                    if (workFlow.AllWorkAuditList != null && workFlow.AllWorkAuditList.Count > 0)
                    {
                        foreach (WorkAudit wkAudit in workFlow.AllWorkAuditList)
                        {
                            if (wState != null && wkAudit.O_WorkStateNo != wState.O_stateno)
                                continue;
                            if (wkAudit.O_CheckerID == wkUser.O_userno)
                            {
                                ListViewItem lvi = new ListViewItem(wkAudit.O_CheckDate.ToString());
                                lvi.SubItems.Add(wkAudit.O_Problom);
                                lvi.Tag = wkAudit;
                                this.wfUserAuditListView.Items.Add(lvi);
                            }
                        }
                    }
                }
                else
                {
                    if (this.wfUserTabCtrl.Visible) this.wfUserTabCtrl.Visible = false;
                }
            }
            catch (Exception)
            {
            }
        }
        private void OnSelUserAuditChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.wfUserAuditListView.SelectedItems == null || this.wfUserAuditListView.SelectedItems.Count <= 0)
                    return;
                if (!(this.wfUserAuditListView.SelectedItems[0].Tag is WorkAudit))
                    return;
                WorkAudit wkAudit = (WorkAudit)this.wfUserAuditListView.SelectedItems[0].Tag;
                // The detail box is filled only while a workflow with a current state is shown.
                if (wkAudit == null || this.workFlow == null || this.workFlow.CuWorkState == null)
                    return;
                this.wfUserAuditContent.Text = wkAudit.O_Problom;
            }
            catch (Exception)
            {
            }
        }
        private void OnSelAuditChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 校审意见表格内容被编辑后，新建或保存校审意见
        /// </summary>
        private void OnDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only real user edits get through here: bSetData must be true, and the cell must
                // be visible and in edit mode. wfDataGridView_CellDoubleClick opens edit mode on
                // purpose before it writes the dialog text, so that path passes this check.
                if (!bSetData)
                    return;
                if (this.wfDataGridView == null || this.wfDataGridView.Rows.Count <= e.RowIndex
                    || !this.wfDataGridView[e.ColumnIndex, e.RowIndex].IsInEditMode
                    || !this.wfDataGridView[e.ColumnIndex, e.RowIndex].Visible)
                    return;
                // Only the comment (2) and reply (3) columns are saved.
                if (e.ColumnIndex != 2 && e.ColumnIndex != 3)
                    return;
                if (this.workFlow == null)
                    return;
                string strValue = this.wfDataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
                Doc doc = this.workFlow.doc;
                // FTP client used only to replace an existing remote RTF file. The storage's
                // LocalFTP is preferred over creating a new one.
                FTPFactory ftp = doc.Storage.LocalFTP ?? new FTPFactory(doc.Storage);
                object rowTag = this.wfDataGridView.Rows[e.RowIndex].Tag;
                // A row with neither a WorkAudit nor an int tag is the new row, and text typed
                // into its comment column creates an audit. An empty value, or a reply typed
                // there, is ignored.
                if (rowTag == null || (!(rowTag is WorkAudit) && !(rowTag is int)))
                {
                    // 新增的意见
                    if (string.IsNullOrEmpty(strValue) || e.ColumnIndex == 3)
                        return;
                    WorkAudit newAudit = this.workFlow.NewAudit(strValue, 0);
                    try
                    {
                        if (!string.IsNullOrEmpty(m_sSaveRtfPath))
                        {
                            CDMS.CDMSUpload(doc, null, m_sSaveRtfPath, string.Format("AuditRtf\\{0}-{1}-I.rtf", newAudit.O_WorkStateNo, newAudit.O_CheckDate.ToString("yyyyMMdd-HHmmss")));
                            m_sSaveRtfPath = "";
                        }
                    }
                    catch
                    {
                        m_sSaveRtfPath = "";
                    }
                    if (newAudit == null)
                        return;
                    // The new audit is added to AllWorkAuditList only if it is not already there,
                    // so the list holds it once.
                    if (!this.workFlow.AllWorkAuditList.Contains(newAudit))
                    {
                        this.workFlow.AllWorkAuditList.Add(newAudit);
                    }
                    User user = newAudit.dBSource != null ? newAudit.dBSource.GetUserByID(newAudit.O_CheckerID) : null;
                    this.wfDataGridView[0, e.RowIndex].Value = (newAudit.workUser != null && newAudit.workUser.User != null) ? newAudit.workUser.User.ToString : (user != null ? user.ToString : newAudit.O_CheckerID.ToString());
                    this.wfDataGridView[1, e.RowIndex].Value = newAudit.O_CheckDate.ToString();
                    if (this.workFlow.CuWorkState.CuWorkUser == null || workFlow.UserStatus != enWKUserStatus.MODIFY)
                        this.wfDataGridView[3, e.RowIndex].ReadOnly = true;
                    this.wfDataGridView[4, e.RowIndex].Value = this.workFlow.CuWorkState.Description;
                    // Tagging the row sends later edits of it down the modify path below.
                    this.wfDataGridView.Rows[e.RowIndex].Tag = newAudit;
                    return;
                }

                // 修改已有的意见
                WorkAudit wkAudit = rowTag as WorkAudit;
                if (wkAudit == null)
                {
                    int index = (int)rowTag;
                    wkAudit = this.workFlow.AllWorkAuditList[index];
                }
                // Column 2 writes the comment. Column 3 writes the designer reply and stamps
                // O_ModifyDate with the current time.
                if (e.ColumnIndex == 2)
                {
                    wkAudit.O_Problom = strValue;
                }
                else
                {
                    wkAudit.O_DesignerCom = strValue;
                    wkAudit.O_ModifyDate = DateTime.Now;
                }
                string rtfName = string.Format("AuditRtf\\{0}-{1}-{2}.rtf", wkAudit.O_WorkStateNo, wkAudit.O_CheckDate.ToString("yyyyMMdd-HHmmss"), e.ColumnIndex == 2 ? "I" : "II");
                // An existing remote RTF at the project path is deleted before the new file is
                // uploaded under the same name.
                string remotePath = doc.Project.FullPath + "\\" + rtfName;
                try
                {
                    if (ftp != null && !string.IsNullOrEmpty(m_sSaveRtfPath))
                    {
                        if (ftp.CheckFileIsExit(remotePath))
                            ftp.deleteRemoteFile(remotePath);
                        CDMS.CDMSUpload(doc, null, m_sSaveRtfPath, rtfName);
                        m_sSaveRtfPath = "";
                    }
                }
                catch
                {
                    m_sSaveRtfPath = "";
                }
                // The audit is saved even when there was no RTF or its upload failed, so the text
                // change is still stored.
                wkAudit.Modify();
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
        }
        private void OnGridViewSelectRow(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // The delete button is hidden first, so every row-header click decides afresh. It
                // comes back only for a selected row that passes the rule below.
                this.wfDelAuditBt.Enabled = false;
                this.wfDelAuditBt.Visible = false;
                if (this.workFlow == null || this.workFlow.CuWorkState == null)
                    return;
                if (this.wfDataGridView.SelectedRows == null || this.wfDataGridView.SelectedRows.Count <= 0
                    || !this.wfDataGridView.SelectedRows.Contains(this.wfDataGridView.Rows[e.RowIndex]))
                    return;
                if (this.wfDataGridView.Rows[e.RowIndex].Tag != null)
                {
                    WorkAudit wkAudit = this.wfDataGridView.Rows[e.RowIndex].Tag as WorkAudit;
                    if (wkAudit == null)
                    {
                        int index = (int)this.wfDataGridView.Rows[e.RowIndex].Tag;
                        wkAudit = this.workFlow.AllWorkAuditList[index];
                    }
                    if (wkAudit == null)
                        return;
                    // 只有本人填写且设计人员还未回复的意见才能删除
                    if (wkAudit.O_CheckerID == this.workFlow.dBSource.LoginUser.O_userno
                        && string.IsNullOrEmpty(wkAudit.O_DesignerCom)
                        && this.workFlow.UserStatus == enWKUserStatus.CHECK)
                    {
                        this.wfDelAuditBt.Enabled = true;
                        this.wfDelAuditBt.Visible = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void OnFormClose(object sender, FormClosingEventArgs e)
        {
            bSetData = false;
            e.Cancel = false;
        }
        /// <summary>
        /// 判断当前用户是否可以撤回流程
        /// </summary>
        private bool CanWorkFlowWithDraw(WorkFlow workFlow)
        {
            try
            {
                // Withdraw rules. Errors are logged and count as no.
                if (workFlow == null)
                    return false;
                // For an ended workflow, any user of the final state may withdraw.
                if (workFlow.O_WorkFlowStatus == enWorkFlowStatus.END)
                {
                    if (workFlow.CuWorkState != null && workFlow.CuWorkState.WorkUserList != null && workFlow.CuWorkState.WorkUserList.Count > 0)
                    {
                        foreach (WorkUser wkUser in workFlow.CuWorkState.WorkUserList)
                        {
                            if (wkUser.User != null && wkUser.User == workFlow.dBSource.LoginUser)
                                return true;
                        }
                    }
                }
                else
                {
                    if (workFlow.CuWorkState != null && workFlow.CuWorkState.PreWorkState != null)
                    {
                        // For a running workflow, withdraw is refused once anyone in the current
                        // state has passed, or any audit exists in it.
                        foreach (WorkUser wkUser in workFlow.CuWorkState.WorkUserList)
                        {
                            if (wkUser.O_pass == true)
                                return false;
                        }
                        if (workFlow.CuWorkState.WorkAuditList != null && workFlow.CuWorkState.WorkAuditList.Count > 0)
                            return false;
                        // Otherwise withdraw is allowed for a previous-state user whose pass
                        // result is recorded, true or false. It is also allowed for the initiator
                        // (first user of the first state) when the previous state is START, and
                        // while the workflow is still in its first state.
                        foreach (WorkUser wkUser in workFlow.CuWorkState.PreWorkState.WorkUserList)
                        {
                            if (wkUser.O_pass.HasValue && wkUser.User.ID == workFlow.dBSource.LoginUser.ID)
                                return true;
                        }
                        if (workFlow.CuWorkState.PreWorkState.Code == "START" && workFlow.WorkStateList[0].WorkUserList[0].User.ID == workFlow.dBSource.LoginUser.ID)
                            return true;
                        if (workFlow.WorkStateList[0].WorkUserList[0].User.ID == workFlow.dBSource.LoginUser.ID && workFlow.CuWorkState.Code == workFlow.WorkStateList[0].Code)
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// 在界面底部显示各流程状态及其人员
        /// </summary>
        private void SetTextCaculateStr()
        {
            try
            {
                if (this.workFlow == null)
                    return;
                if (this.workFlow.WorkStateList != null && this.workFlow.WorkStateList.Count > 0)
                {
                    string strText = "";
                    // Numbering counts only states with users. Example: states A (users X, Y), B
                    // (none) and C (Z) give "1 A:X,Y 2 C:Z".
                    int index = 0;
                    foreach (WorkState state in this.workFlow.WorkStateList)
                    {
                        if (state.WorkUserList == null || state.WorkUserList.Count <= 0)
                            continue;
                        index++;
                        string strState = index.ToString() + " " + state.Description;
                        string strUsers = "";
                        foreach (WorkUser wkUser in state.WorkUserList)
                        {
                            string userName = wkUser.User != null ? wkUser.User.ToString : "";
                            if (string.IsNullOrEmpty(strUsers))
                                strUsers = userName;
                            else
                                strUsers = strUsers + "," + userName;
                        }
                        if (!string.IsNullOrEmpty(strUsers))
                            strState = strState + ":" + strUsers;
                        if (string.IsNullOrEmpty(strText))
                            strText = strState;
                        else
                            strText = strText + " " + strState;
                    }
                    this.txtCaculate.Text = strText;
                }
                else
                    this.txtCaculate.Text = "异常.....";
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
        }
        /// <summary>
        /// 根据当前流程状态的分支生成提交按钮
        /// </summary>
        private void SetWorkFlowCheckButton(string strXML)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNodeList branchNodes = null;
                if (m_bIsUseRemoting && !string.IsNullOrEmpty(strXML))
                {
                    xmlDoc.LoadXml(strXML);
                    branchNodes = xmlDoc.SelectNodes("/Data//WSB");
                }
                if (m_bIsUseRemoting)
                {
                    // With no branches, the method returns before the old buttons are removed.
                    if (branchNodes.Count <= 0)
                        return;
                }
                else
                {
                    if (this.workFlow == null || this.workFlow.CuWorkState == null || this.workFlow.CuWorkState.workStateBranchList == null || this.workFlow.CuWorkState.workStateBranchList.Count <= 0)
                        return;
                }

                if (branchButtons.Count > 0)
                {
                    foreach (Button btn in branchButtons)
                    {
                        if (this.workFlowAuditPage.Controls.Contains(btn))
                            this.workFlowAuditPage.Controls.Remove(btn);
                    }
                    branchButtons.Clear();
                }
                // Buttons start at the left edge of groupBox4, on the same row as btReBack, and
                // run to the right.
                Point location = new Point(this.groupBox4.Location.X, this.btReBack.Location.Y);
                if (m_bIsUseRemoting)
                {
                    foreach (XmlNode branchNode in branchNodes)
                    {
                        Button btBranch = new Button();
                        // In remote mode the Tag is the K string, not a WorkStateBranch.
                        // OnBranchButtonClick then finds the branch by matching the button text to
                        // a branch description.
                        btBranch.Tag = branchNode.Attributes["K"].Value;
                        // Buttons are created disabled unless the user is checking or modifying.
                        if (this.workFlow.UserStatus != enWKUserStatus.CHECK && this.workFlow.UserStatus != enWKUserStatus.MODIFY)
                            btBranch.Enabled = false;
                        btBranch.Location = location;
                        SizeF textSize = this.CreateGraphics().MeasureString(branchNode.Attributes["D"].Value, new Font("宋体", 9f));
                        // Width is the text width plus 37 px, with 1 px between buttons. Example:
                        // text measuring 48.5 px gives width 85 and moves the next button 86 px
                        // right.
                        btBranch.Size = new Size((int)textSize.Width + 37, 24);
                        location.X = location.X + btBranch.Width + 1;
                        btBranch.Text = branchNode.Attributes["D"].Value;
                        btBranch.Click += new EventHandler(OnBranchButtonClick);
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.workFlowAuditPage.Controls.Add(btBranch); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.workFlowAuditPage.Controls.Add(btBranch);
                        }
                        branchButtons.Add(btBranch);
                    }
                }
                else
                {
                    foreach (WorkStateBranch branch in this.workFlow.CuWorkState.workStateBranchList)
                    {
                        Button btBranch = new Button();
                        btBranch.Tag = branch;
                        if (this.workFlow.UserStatus != enWKUserStatus.CHECK && this.workFlow.UserStatus != enWKUserStatus.MODIFY)
                            btBranch.Enabled = false;
                        btBranch.Location = location;
                        SizeF textSize = this.CreateGraphics().MeasureString(branch.defStateBrach.O_Description, new Font("宋体", 9f));
                        btBranch.Size = new Size((int)textSize.Width + 37, 24);
                        location.X = location.X + btBranch.Width + 1;
                        btBranch.Text = branch.defStateBrach.O_Description;
                        btBranch.Click += new EventHandler(OnBranchButtonClick);
                        btBranch.MouseEnter += new EventHandler(bt_MouseEnter);
                        try
                        {
                            this.Invoke((MethodInvoker)(() => { this.workFlowAuditPage.Controls.Add(btBranch); }));
                        }
                        catch (InvalidOperationException)
                        {
                            this.workFlowAuditPage.Controls.Add(btBranch);
                        }
                        branchButtons.Add(btBranch);
                    }
                }
                if (!m_bIsUseRemoting && branchButtons.Count > 0)
                {
                    // 分支按钮的背景色
                    string strColor = this.workFlow.dBSource.GetCDMSUserConfig("BranchButtonBGColor");
                    if (!string.IsNullOrEmpty(strColor))
                    {
                        // Color.FromName gives alpha 0 for names it does not know, so only
                        // recognised colors are applied, and only for checking or modifying users.
                        Color bgColor = Color.FromName(strColor);
                        foreach (Button btn in branchButtons)
                        {
                            if ((this.workFlow.UserStatus == enWKUserStatus.CHECK || this.workFlow.UserStatus == enWKUserStatus.MODIFY) && bgColor.A == 255)
                                btn.BackColor = bgColor;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void bt_MouseEnter(object sender, EventArgs e)
        {
            // Lists each document whose status is not FINAL, FINALLY, LOCK or OFFICE. An empty
            // tooltip means no document blocks the submit.
            string str = string.Empty;
            if (this.workFlow != null && this.workFlow.DocList != null && this.workFlow.DocList.Count > 0)
            {
                foreach (Doc doc in this.workFlow.DocList)
                {
                    if (doc != null && doc.O_dmsstatus != enDocStatus.FINAL && doc.O_dmsstatus != enDocStatus.FINALLY && doc.O_dmsstatus != enDocStatus.LOCK && doc.O_dmsstatus != enDocStatus.OFFICE)
                    {
                        str = str + doc.ToString + "不是检入状态、最终状态或锁定状态,不能提交流程分支\r\n";
                    }
                }
            }
            else
            {
                str = "";
            }
            Button btn = (Button)sender;
            ToolTip ttip = new ToolTip() { ShowAlways = true };
            ttip.SetToolTip(btn, str);
        }
        private void OnWfDocListViewLDBClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Left)
                    return;
                ListViewHitTestInfo hit = this.wfDocListView.HitTest(e.Location);
                // Only Doc rows open. Opening is handed to the host through ExMenu.callTheApp, and
                // nothing happens when no host callback is set.
                if (hit == null || hit.Item == null || hit.Item.Tag == null || !(hit.Item.Tag is Doc))
                    return;
                Doc doc = (Doc)hit.Item.Tag;
                if (ExMenu.callTheApp != null)
                {
                    CallBackParam cbp = new CallBackParam();
                    cbp.callType = enCallBackType.DocSimpleOpen;
                    cbp.mask = 2;
                    cbp.dList = new List<Doc>();
                    cbp.dList.Add(doc);
                    cbp.dbs = doc.dBSource;
                    CallBackResult cbr;
                    ExMenu.callTheApp(cbp, out cbr);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 打开一个新的流程管理窗口
        /// </summary>
        public static void OpenANewWorkFlowForm(WorkFlow wf)
        {
            // Each call opens a separate non-modal WorkFlowCtrlForm. A workflow without a
            // definition is ignored.
            try
            {
                if (wf == null || wf.DefWorkFlow == null)
                    return;
                WorkFlowCtrlForm wfform = new WorkFlowCtrlForm(wf);
                wfform.Show();
                wfform.BringToFront();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\nDetail:\r\n" + e.StackTrace);
            }
        }
        private void OnWfDocListViewRClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Any button other than left shows the host's document menu at the clicked point,
                // in screen coordinates.
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    return;
                ListViewHitTestInfo hit = this.wfDocListView.HitTest(e.Location);
                if (hit != null && hit.Item != null && hit.Item.Tag != null && hit.Item.Tag is Doc && ExMenu.callTheApp != null)
                {
                    Doc doc = (Doc)hit.Item.Tag;
                    Point p = this.wfDocListView.PointToScreen(e.Location);
                    CallBackParam cbp = new CallBackParam();
                    cbp.callType = enCallBackType.ShowDocMenu;
                    cbp.mask = 50;
                    cbp.dList = new List<Doc>();
                    cbp.dList.Add(doc);
                    cbp.docMenuPos = p;
                    cbp.dbs = doc.dBSource;
                    CallBackResult cbr;
                    ExMenu.callTheApp(cbp, out cbr);
                }
            }
            catch
            {
            }
        }
        private void OnWorkFlowTreeClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Right)
                    return;
                TreeViewHitTestInfo hit = wfTree.HitTest(e.Location);
                if (hit == null || hit.Node == null || hit.Node.Tag == null)
                    return;
                // The clicked node is selected first because every menu handler acts on
                // wfTree.SelectedNode.
                this.wfTree.SelectedNode = hit.Node;
                // All items are reset to disabled or hidden, then switched on by node type below.
                this.addWorkUser.Enabled = false;
                this.delWorkUser.Enabled = false;
                this.SetCurrentWorkState.Enabled = false;
                this.SendMsgMenu.Visible = false;
                this.SendWorkUserMsgMenu.Visible = false;
                this.SendAllUserMsgMenu.Visible = false;
                if (hit.Node.Tag is WorkState)
                {

                    if (workFlow != null && workFlow.dBSource != null && workFlow.dBSource.LoginUser != null)
                    {
                        // Adding users needs an administrator, or the DCntrl right on the first
                        // document or its parent.
                        if (workFlow.dBSource.LoginUser.IsAdmin || (workFlow.DocList != null && workFlow.DocList.Count > 0 && ((workFlow.DocList[0].acceData.Right.DCntrl || (workFlow.DocList[0].ParentAcceData != null && workFlow.DocList[0].ParentAcceData.Right.DCntrl)))))
                        {
                            this.addWorkUser.Enabled = true;
                        }
                        else
                        {
                            this.addWorkUser.Enabled = false;
                        }
                    }
                    // Changing the current state is for administrators only. The label follows the
                    // current-state suffix set in SetWorkFlowPagesData.
                    if (workFlow != null && workFlow.dBSource != null 
                        && workFlow.dBSource.LoginUser != null
                        && workFlow.dBSource.LoginUser.IsAdmin
                        && wfTree.SelectedNode.Tag.GetType().ToString().ToLower() == "melnovo.cdms.server.workstate")
                    {
                        if (wfTree.SelectedNode.Text.Contains(" [←当前状态]"))
                        {
                            this.SetCurrentWorkState.Text = "取消当前流程状态";
                        }
                        else
                        {
                            this.SetCurrentWorkState.Text = "设置为当前流程状态";
                        }
                        this.SetCurrentWorkState.Enabled = true;
                    }
                    SendWorkUserMsgMenu.Visible = true;
                }
                else if (hit.Node.Tag is WorkUser)
                {
                    if (workFlow != null && workFlow.dBSource != null && workFlow.dBSource.LoginUser != null)
                    {
                        if (workFlow.dBSource.LoginUser.IsAdmin || (workFlow.DocList != null && workFlow.DocList.Count > 0 && ((workFlow.DocList[0].acceData.Right.DCntrl || (workFlow.DocList[0].ParentAcceData != null && workFlow.DocList[0].ParentAcceData.Right.DCntrl)))))
                        {
                            this.delWorkUser.Enabled = true;
                        }
                        else
                        {
                            this.delWorkUser.Enabled = false;
                        }
                    }
                    this.SendMsgMenu.Visible = true;
                }
                else if (hit.Node.Tag is WorkFlow)
                {
                    SendAllUserMsgMenu.Visible = true;
                }
                Point p = wfTree.PointToScreen(e.Location);
                wfStateMenu.Show(p);
            }
            catch (Exception)
            {	
            }
        }

        // 各分支按钮的点击事件。
        public void OnBranchButtonClick(object sender, EventArgs e)
        {
            WorkState workState;
            DBManager dbmanager;
            string strKeyword;

            try
            {
                CDMS.Write("");
                CDMS.Write("开始提交流程");

                if (sender is Button)
                {
                    // The branch comes from the button's Tag in local mode. In remote mode it is
                    // found by matching the button text to a branch description of the current
                    // state. No match ends the submit.
                    workState = this.workFlow.CuWorkState;

                    // 获取按钮的tag中存储的stateBranch。
                    Button btn_branch = (Button)sender;

                    WorkStateBranch wsb = btn_branch.Tag as WorkStateBranch;
                    if (wsb == null)
                        wsb = workState.workStateBranchList.Find(delegate(WorkStateBranch tempWsb) { return tempWsb.defStateBrach.O_Description == btn_branch.Text; });
                    if (wsb == null)
                        return;
                    // In local mode the user-data check uses the remote data source's manager,
                    // after the workflow has been reloaded.
                    if (this.m_bIsUseRemoting)
                        dbmanager = this.workFlow.dBSource.dBManager;
                    else
                    {
                        //判断当前用户是否真的是本流程的操作用户，如果入口方式不正确，有可能是其他用户在操作本流程，导致上次程序非正常退出，数据库存有本流程的用户操作锁
                        dbmanager = this.workFlow.dBSource.RemoteDBSource.dBManager;
                        this.workFlow.Refresh();

                        // Waits 0 to 499 ms, seeded from the current millisecond, before the
                        // user-data check below.
                        Random rd = new Random(DateTime.Now.Millisecond);
                        int delay = rd.Next(500);
                        Thread.Sleep(delay);
                    }
                    strKeyword = wsb.KeyWord;
                    // User data keyed by the branch keyword marks the step as taken by another
                    // session, and a viewing user is treated the same way. Declining asks the host
                    // to refresh its data source and stops. Confirming deletes that data and
                    // continues.
                    if (dbmanager.IsExistUserData(strKeyword) || workFlow.UserStatus == enWKUserStatus.VIEW)
                    {
                        if (System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show("当前流程已被其他用户操作，您是否仍然继续提交流程？", "操作警告", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning))
                        {
                            if(ExMenu.callTheApp!=null)
                            {
                                CallBackParam cbp = new CallBackParam();
                                cbp.callType = enCallBackType.UpdateDBSource;
                                cbp.dbs = this.workFlow.dBSource;
                                CallBackResult cbr;
                                ExMenu.callTheApp(cbp, out cbr);
                            }
                            return;
                        }
                        dbmanager.DeleteUserData(strKeyword);
                    }

                    #region 最终状态检测
                    // Every attached document must be FINAL, FINALLY, LOCK or OFFICE. Otherwise
                    // the names that fail are shown and nothing is submitted.
                    string str = string.Empty;
                    List<Doc> faList = this.workFlow.DocList;
                    if (faList != null && faList.Count > 0)
                    {
                        foreach (Doc doc in faList)
                        {
                            enDocStatus status = doc.OperateDocStatus;
                            if (doc != null && status != enDocStatus.FINAL && status != enDocStatus.FINALLY && status != enDocStatus.LOCK && status != enDocStatus.OFFICE)
                            {
                                str = str + doc.ToString + "不是检入状态、最终状态或锁定状态,不能提交流程分支\r\n";
                            }
                        }
                    }
                    else
                    {
                        str = "";
                    }
                    ToolTip ttip = new ToolTip() { ShowAlways = true };
                    ttip.SetToolTip(btn_branch, str);
                    if (!string.IsNullOrEmpty(str))
                    {
                        MessageBox.Show(str);
                        return;
                    } 
                    #endregion

                    //判断当前流程下的本人的校审意见是否有填写。
                    if (wsb.defStateBrach.DefualtAudit.Contains("必须填写意见"))
                        if (workState.CuWorkUser != null && workState.CuWorkUser.WorkAuditList != null && (from d in workState.CuWorkUser.WorkAuditList select d).Count() == 0)
                        {
                            // Reached when the branch's default audit text contains the must-fill
                            // marker and the current work user has no audits. The submit stops
                            // before any button is disabled.
                            MessageBox.Show("用户没有填写校审意见!");
                            return;
                        }
                    #region 先将流程状态下的所有提交按钮禁用
                    //判断是否能够流程分支。同时，暂时禁用提交按钮，这样防止用户重复操作。
                    if (this.branchButtons != null && this.branchButtons.Count > 0)
                        foreach (Button btn in this.branchButtons)
                            btn.Enabled = false;
                    #endregion

                    // 找到当前流程分支指定的下一个状态
                    // All branch buttons were disabled just above. They come back enabled only
                    // when ShowWorkFlow rebuilds them after a successful step.
                    if (wsb.NextWorkState == null)
                    {
                        MessageBox.Show("跳转失败,不存在下一状态!");
                        return;
                    }
                    // The parent form's close command is grayed for the submit. The finally block
                    // enables it again on every path, including early returns and exceptions.
                    if (this.ParentForm != null)
                    {
                        // 灰掉流程管理界面的关闭按钮
                        IntPtr ParenthMenu = GetSystemMenu(this.ParentForm.Handle, false);
                        if (ParenthMenu != IntPtr.Zero)
                            EnableMenuItem(ParenthMenu, SC_CLOSE, MF_GRAYED | MF_DISABLED);
                    }

                    // 这里是主要的执行
                    WorkFlowThreadParam wfThreadParam = new WorkFlowThreadParam();
                    wfThreadParam.WorkFlow = workFlow;
                    wfThreadParam.WorkStateBranch = wsb;

                    CDMS.Write("cc");

                    // Runs synchronously on the UI thread despite its name, so the lines below run
                    // only after the step finishes or fails. WorkFlowThread returns no result, so
                    // the user data is cleared and AfterPassWorkflow is raised in both cases.
                    this.WorkFlowThread(wfThreadParam);
                    CDMS.Write("dd");


                    dbmanager.DeleteUserData(strKeyword);
                    if (this.AfterPassWorkflow != null)
                        AfterPassWorkflow();
                }

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            finally
            {
                // 让流程管理界面的关闭按钮再次可以响应。
                if (this.ParentForm != null)
                {
                    IntPtr ParenthMenu = GetSystemMenu(this.ParentForm.Handle, false);
                    if (ParenthMenu != IntPtr.Zero)
                    {
                        EnableMenuItem(ParenthMenu, SC_CLOSE, MF_BYCOMMAND);
                    }
                }
            }
        }
        private void OnGridViewCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// 判断当前人员是否经过当前流程状态，无论人员是否是通过或者未通过本身状态。
        /// </summary>
        /// <returns></returns>
        public static bool IsUserOncePassWorkState(WorkState workState, User user)
        {
            try
            {
                // True when the user appears as CheckUser in any history entry of the state,
                // whatever the outcome. A null state or user, or an empty history, gives false.
                if (workState == null || workState.HistoryList == null || workState.HistoryList.Count <= 0 || user == null)
                    return false;
                foreach (WorkStateHistory history in workState.HistoryList)
                {
                    if (history.CheckUser == user)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e1)
            {
                // Errors are shown in a message box and give false.
                MessageBox.Show(e1.Message);
            }
            return false;
        }
        /// <summary>
        /// 添加流程附件
        /// </summary>
        private void btAddWFDoc_Click(object sender, EventArgs e)
        {
            try
            {
                workFlow.dBSource.ProgramRun = true;

                if (workFlow == null || workFlow.dBSource == null || workFlow.DocList == null || workFlow.DocList.Count <= 0)
                    return;

                List<DBSource> dbList = new List<DBSource>();
                dbList.Add(workFlow.dBSource);
                // New uploads go into the project of the first attached document. A workflow
                // without documents returns above.
                Doc doc = workFlow.DocList[0];
                MiniClient miniclient = new MiniClient(dbList, MiniClient.enMiniClientFormType.SelectDocs, MiniClient.enMiniClientSelType.Multi);
                // OK adds documents chosen in MiniClient. Abort switches to uploading local files
                // as new documents.
                DialogResult dr = miniclient.ShowDialog();
                List<Doc> fileList = new List<Doc>();
                if (dr == DialogResult.OK)
                {
                    if (miniclient.SelDocs != null && miniclient.SelDocs.Count > 0)
                    {
                        foreach (Doc selDoc in miniclient.SelDocs)
                        {
                            if (!fileList.Contains(selDoc))
                                fileList.Add(selDoc);
                        }
                    }
                }
                else if (dr == DialogResult.Abort)// 上传附件
                {
                    if (doc != null && doc.Project != null)
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;
                        if (openFileDialog.ShowDialog() != DialogResult.OK)
                            return;
                        if (openFileDialog.FileNames == null || openFileDialog.FileNames.Length <= 0)
                            return;
                        foreach (string str in openFileDialog.FileNames)
                        {
                            Doc fileDoc = null;
                            if (!File.Exists(str))
                                continue;
                            try
                            {
                                FileInfo fileInfo = new FileInfo(str);
                                // Each uploaded file becomes a document with its file name as code
                                // and description. The file is sent only when the storage has a
                                // LocalFTP. A failure on one file stops the remaining ones.
                                fileDoc = doc.Project.NewDoc(fileInfo.Name, fileInfo.Name, "附件"); //上传附件，编码为文件名称
                                if (fileDoc != null)
                                {
                                    if (!fileList.Contains(fileDoc))
                                        fileList.Add(fileDoc);
                                    if (fileDoc.Storage != null && fileDoc.Storage.LocalFTP != null)
                                    {
                                        CDMS.CDMSUpload(fileDoc, null, str);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("上传附件: " + str + " 失败!" + "\r\n" + "错误信息: " + doc.dBSource.LastError);
                                }
                            }
                            catch (Exception eee)
                            {
                                MessageBox.Show("上传附件: " + str + " 失败!" + "\r\n" + "错误信息: " + eee.ToString());
                                CDMS.Write(eee.ToString());
                                return;
                            }
                        }
                    }
                }
                if (fileList.Count > 0)
                {
                    foreach (Doc addDoc in fileList)
                    {
                        if (workFlow.DocList.Contains(addDoc))
                            continue;
                        // A document already linked to another workflow is refused.
                        if (addDoc.WorkFlow != null)
                        {
                            MessageBox.Show("文档: " + addDoc.ToString + " 已经关联了其它流程" + ",不允许添加到当前流程中!", GlobalVariable.FormTitle);
                        }
                        else
                        {
                            addDoc.WorkFlow = workFlow;
                            workFlow.DocList.Add(addDoc);
                            if (!addDoc.Modify())
                            {
                                MessageBox.Show("文档: " + addDoc.ToString + " 添加失败!", GlobalVariable.FormTitle);
                            }
                            else
                            {
                                // When the attach record cannot be created, the document's
                                // workflow link is undone and saved again.
                                if (addDoc.dBSource.NewAttach(workFlow.O_WorkFlowno, addDoc.O_projectno, enAttachFileType.WorkFlow, "", "", addDoc.O_itemno, 0) == null)
                                {
                                    MessageBox.Show("文档: " + addDoc.ToString + " 添加失败!", GlobalVariable.FormTitle);
                                    addDoc.WorkFlow = null;
                                    addDoc.Modify();
                                }

                                else
                                {
                                    // The document is also attached to every other workflow of the
                                    // first document.
                                    if (doc.WorkFlowList != null && doc.WorkFlowList.Count > 0)
                                    {
                                        foreach (WorkFlow wf in doc.WorkFlowList)
                                        {
                                            if (wf == workFlow)
                                                continue;
                                            addDoc.dBSource.NewAttach(wf.O_WorkFlowno, addDoc.O_projectno, enAttachFileType.WorkFlow, "", "", addDoc.O_itemno, 0);
                                        }
                                    }
                                    ListViewItem lv = new ListViewItem(addDoc.ToString);
                                    lv.Tag = addDoc;
                                    lv.ImageIndex = 0;
                                    this.wfDocListView.Items.Add(lv);
                                }
                            }
                        }


                    }
                }

                workFlow.dBSource.ProgramRun = false;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, GlobalVariable.FormTitle);
                workFlow.dBSource.ProgramRun = false;
            }
        }
        /// <summary>
        /// 移除流程附件
        /// </summary>
        private void btRemoveWFDoc_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.wfDocListView.SelectedItems.Count <= 0)
                    return;
                if (System.Windows.Forms.MessageBox.Show("是否把选定附件从流程中去除?", "提示", System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    return;
                // Removing an item from the list also removes it from SelectedItems, which ends
                // this loop. Rows with neither a Project nor a Doc tag are only removed from the
                // view.
                while (this.wfDocListView.SelectedItems.Count > 0)
                {
                    ListViewItem lv = this.wfDocListView.SelectedItems[0];
                    if (lv.Tag != null && lv.Tag is Project)
                    {
                        Project project = lv.Tag as Project;
                        project.WorkFlow = null;
                        project.Modify();
                        if (this.workFlow != null && this.workFlow.Project != null)
                            this.workFlow.Project = null;
                    }
                    else if (lv.Tag != null && lv.Tag is Doc)
                    {
                        Doc doc = lv.Tag as Doc;
                        doc.WorkFlow = null;
                        doc.Modify();
                        if (this.workFlow != null)
                            this.workFlow.DeleteDoc(doc);
                        if (this.workFlow != null && this.workFlow.DocList != null && this.workFlow.DocList.Contains(doc))
                            this.workFlow.DocList.Remove(doc);
                    }
                    this.wfDocListView.Items.Remove(lv);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, GlobalVariable.FormTitle);
            }
        }
        private void OnWorkFlowDocListSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Both buttons are reset on every selection change and come back only for a selected
            // Doc row. Removal also needs a checking or modifying user.
            this.btRemoveWFDoc.Enabled = false;
            this.btRemoveWFDoc.Visible = false;
            this.btCheckT.Enabled = false;
            if (e.IsSelected && e.Item.Tag != null && e.Item.Tag is Doc)
            {
                Right right = null;
                if (this.workFlow != null && this.workFlow.CuWorkState != null && this.workFlow.CuWorkState.DefWorkState != null)
                {
                    right = new Right(this.workFlow.CuWorkState.DefWorkState.O_mask);
                }
                if (this.workFlow.UserStatus == enWKUserStatus.CHECK || this.workFlow.UserStatus == enWKUserStatus.MODIFY)
                {
                    this.btRemoveWFDoc.Enabled = true;
                    this.btRemoveWFDoc.Visible = true;
                }
                this.btCheckT.Enabled = true;
            }
        }
        /// <summary>
        /// 撤消事件，撤消时加入另存功能
        /// </summary>
        private void btClick_ReBack(object sender, EventArgs e)
        {
            if (sender == this.btReBack) // 点击的是撤销提交
            {
                // The button text picks the action, as set in SetPage1Data: withdraw a submit or
                // delete the workflow.
                if (this.btReBack.Text == "撤销提交")
                {
                    if (DialogResult.Yes == MessageBox.Show("是否撤销提交?", "确认", MessageBoxButtons.YesNo))
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // 撤销提交
                        if (!WorkFlowEvent.WorkFlowReback(workFlow))
                            MessageBox.Show("撤销提交失败!");
                        else
                            MessageBox.Show("已成功撤回提交的操作!");

                        this.Cursor = Cursors.Default;
                    }
                    // The host refresh runs even when the user answers No.
                    if (ExMenu.callTheApp != null)
                    {
                        CallBackParam cbp = new CallBackParam();
                        cbp.callType = enCallBackType.UpdateDBSource;
                        cbp.dbs = this.workFlow.dBSource;
                        CallBackResult cbr;
                        ExMenu.callTheApp(cbp, out cbr);
                    }
                }
                else if (this.btReBack.Text == "删除流程")
                {
                    if (DialogResult.Yes == MessageBox.Show("是否删除流程?", "确认", MessageBoxButtons.YesNo))
                    {
                        // When the definition sets files final, FINAL documents are set back to
                        // OFFICE before the workflow is deleted.
                        if (this.workFlow.DefWorkFlow.SetFileFinal)
                        {
                            foreach (Doc doc in this.workFlow.DocList)
                            {
                                if (doc.O_dmsstatus == enDocStatus.FINAL)
                                {
                                    doc.OperateDocStatus = enDocStatus.OFFICE;
                                }
                            }
                        }
                        this.workFlow.Delete();
                        this.workFlow.Delete(); //执行两次删除，剔除个别情况下不能立即删除.
                        if (ExMenu.callTheApp != null)
                        {
                            CallBackParam cbp = new CallBackParam();
                            cbp.callType = enCallBackType.UpdateDBSource;
                            cbp.dbs = this.workFlow.dBSource;
                            CallBackResult cbr;
                            ExMenu.callTheApp(cbp, out cbr);
                        }
                        if (this.AfterDeleteWorkflow != null)
                            AfterDeleteWorkflow();
                    }
                }
            }
        }

        private void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Default audits can be added only while checking.
                if (this.workFlow == null || this.workFlow.UserStatus != enWKUserStatus.CHECK)
                    return;
                WorkAudit wkAudit = this.workFlow.NewAudit(e.ClickedItem.Text, 0);
                if (wkAudit == null)
                {
                    MessageBox.Show("新建校审意见失败!");
                    return;
                }
                if (!this.workFlow.AllWorkAuditList.Contains(wkAudit))
                {
                    this.workFlow.AllWorkAuditList.Add(wkAudit);
                }
                User user = wkAudit.dBSource != null ? wkAudit.dBSource.GetUserByID(wkAudit.O_CheckerID) : null;
                int rowindex = 0;
                if (this.wfDataGridView.Rows.Count <= 0)
                {
                    this.wfDataGridView.Rows.Add(2);
                    rowindex = 0;
                }
                else
                {
                    foreach (DataGridViewRow wkRow in this.wfDataGridView.Rows)
                    {
                        // The target row index is the number of rows already tagged with an audit
                        // or an int. This holds only while tagged rows come first in the grid.
                        if (wkRow.Tag != null && (wkRow.Tag is WorkAudit || wkRow.Tag is Int32))
                        {
                            rowindex++;
                        }
                    }
                }
                // When the target is the last row, which is the new-row placeholder, one row is
                // inserted before it. Example: three audit rows plus the placeholder make 4 rows
                // and rowindex 3, so a row is inserted at 3 and the placeholder moves to 4.
                if (rowindex == this.wfDataGridView.Rows.Count - 1)
                {
                    this.wfDataGridView.Rows.Insert(this.wfDataGridView.Rows.Count - 1, 1);
                }

                // Filling these cells must not reach OnDataGridViewCellValueChanged, which would
                // create a second audit for the same text. The finally block restores the flag.
                bSetData = false;
                this.wfDataGridView[0, rowindex].Value = (wkAudit.workUser != null && wkAudit.workUser.User != null) ? wkAudit.workUser.User.ToString : (user != null ? user.ToString : wkAudit.O_CheckerID.ToString());
                this.wfDataGridView[1, rowindex].Value = wkAudit.O_CheckDate.ToString();
                this.wfDataGridView[2, rowindex].Value = wkAudit.O_Problom;
                if (this.workFlow.CuWorkState.CuWorkUser == null || this.workFlow.CuWorkState.CuWorkUser == null || workFlow.UserStatus != enWKUserStatus.MODIFY)
                    this.wfDataGridView[3, rowindex].ReadOnly = true;
                wfDataGridView[4, rowindex].Value = this.workFlow.CuWorkState.Description;
                this.wfDataGridView.Rows[rowindex].Tag = wkAudit;
            }
            catch (Exception)
            {
            }
            finally
            {
                bSetData = true;
            }
        }
        private void MouseClick_LVHistoryWorkFlow(object sender, MouseEventArgs e)
        {
            try
            {
                // Double-clicking an other-workflow row opens it in its own WorkFlowCtrlForm.
                ListViewHitTestInfo htinfo = this.lvHistoryWorkflow.HitTest(e.Location);
                if (htinfo == null || htinfo.Item == null || htinfo.Item.Tag == null)
                    return;
                WorkFlow wf = htinfo.Item.Tag as WorkFlow;
                WorkFlowCtrlForm wfform = new WorkFlowCtrlForm(wf);
                wfform.Show();
                wfform.BringToFront();
            }
            catch (Exception)
            {
            }
        }

        private void delWorkUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.workFlow != null)
                {
                    // Checking users and administrators may remove users. The user is deleted from
                    // its state before the tree node is removed.
                    if (this.workFlow.UserStatus == enWKUserStatus.CHECK || this.workFlow.dBSource.LoginUser.IsAdmin)
                    {
                        if (this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag.GetType().ToString().ToLower() == "melnovo.cdms.server.workuser")
                        {
                            WorkUser wkUser = (WorkUser)(wfTree.SelectedNode.Tag);
                            wkUser.workState.DeleteUser(wkUser.User);
                            this.wfTree.SelectedNode.Remove();
                        }
                    }
                    else
                    {
                        MessageBox.Show("当前用户没有权限删除人员");
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }

        private void addWorkUser_Click(object sender, EventArgs e)
        {
            if (this.workFlow != null)
            {
                if (this.workFlow.dBSource.LoginUser.IsAdmin || this.workFlow.UserStatus == enWKUserStatus.CHECK)
                {
                    if (this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag.GetType().ToString().ToLower() == "melnovo.cdms.server.workstate")
                    {
                        WorkState ws = (WorkState)(wfTree.SelectedNode.Tag);
                        fmSelUserOrGroup fsug = new fmSelUserOrGroup(workFlow.dBSource, enCallerName.User, true);
                        if (fsug.ShowDialog() == DialogResult.OK)
                        {
                            foreach (object o in fsug.ListObject)
                            {
                                User ur = (MELNOVO.CDMS.Server.User)o;
                                bool isexist = false;
                                // Users already in the state are reported and skipped. Each new
                                // user is added through AfterAddUser and gets a tree node tagged
                                // with the WorkUser created for it.
                                foreach (WorkUser toincheck in ws.WorkUserList)
                                {
                                    if (toincheck.User == ur)
                                    {
                                        isexist = true;
                                        break;
                                    }
                                }
                                if (!isexist)
                                {
                                    ws.AfterAddUser(ur);
                                    TreeNode tn = this.wfTree.SelectedNode.Nodes.Add(ur.ToString);
                                    foreach (WorkUser disply in ws.WorkUserList)
                                    {
                                        if (disply.User == ur)
                                        {
                                            tn.Tag = disply;
                                            break;
                                        }
                                    }
                                    tn.ImageIndex = 1;
                                    tn.SelectedImageIndex = 1;
                                }
                                else
                                {
                                    MessageBox.Show("已存在" + ur.ToString + ",添加人员失败");
                                }
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("当前用户没有权限添加人员");
                }
            }
        }

        /// <summary>
        /// 流程执行代码。
        /// </summary>
        /// <param name="Params">参数</param>
        private void WorkFlowThread(Object Params)
        {
            try
            {
                CDMS.Write("WorkFlowThread：开始");
                // Params must be a WorkFlowThreadParam with a branch; otherwise nothing happens.
                WorkFlowThreadParam threadParam = Params as WorkFlowThreadParam;
                if (threadParam == null) return;
                WorkStateBranch brach = threadParam.WorkStateBranch;
                if (brach == null) return;

                if (!this.m_bIsUseRemoting)
                {
                    // Locally, when the current state's description contains "(ES)" in any letter
                    // case and the login user has never passed that state, the user picks a group
                    // for the next state. That group is added to the branch first.
                    if (this.workFlow.CuWorkState.DefWorkState.O_Description.ToUpper().Contains("(ES)") && !IsUserOncePassWorkState(workFlow.CuWorkState, this.workFlow.dBSource.LoginUser))
                    {
                        Group g = SelUserForNextState.SelectUser(workFlow, brach.NextWorkState);
                        if (g != null)
                            brach.NextStateAddGroup(g);
                    }

                }

                CDMS.Write("WorkFlowThread：44真正通过流程前");
                // A failed step returns here without marking the message read or redrawing the
                // panel.
                if (!WorkFlowEvent.GotoNextStateAndSelectUser(brach))
                    return;
                CDMS.Write("WorkFlowThread：55真正通过流程后");

                if (!this.m_bIsUseRemoting)
                {

                    // After a successful step, the login user's entry on CurMsg is marked read.
                    if (this.curMsg != null && this.curMsg.UserList != null && this.curMsg.dBSource != null && this.curMsg.dBSource.LoginUser != null)
                    {
                        foreach (MsgUser msgUser in this.curMsg.UserList)
                        {
                            if (msgUser.UserID == this.curMsg.dBSource.LoginUser.O_userno)
                            {
                                msgUser.ReadDate = DateTime.Now;
                                msgUser.Modify();
                                break;
                            }
                        }
                    }
                }
                try
                {
                    CDMS.Write("WorkFlowThread：66刷新面板");
                    // Redrawing the panel rebuilds the branch buttons for the new state.
                    ShowWorkFlow(workFlow, this.m_bIsUseRemoting);
                    CDMS.Write("WorkFlowThread：结束");
                }
                catch (Exception )
                {
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        #region Excel填写意见并导入方式按钮事件
        /// <summary>
        /// 使用Excel方式导入校审
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wfImportAuditBt_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Title = "请选择包含要导入的校审意见的Excel文件";
            ofd.Filter = "Excel文件|*.xls;*.xlsx";
            if (ofd.ShowDialog() == DialogResult.Cancel)
                return;
            if (System.Windows.Forms.DialogResult.Cancel == MessageBox.Show("是否确定导入该校审意见？", "操作确认", MessageBoxButtons.OKCancel))
            {
                return;
            }
            // A checking user's lines become new audits, 100 ms apart; a modifying user's replies
            // go by position to the previous state's audits, as in BeforeWorkBookClose. The panel
            // is redrawn afterwards.
            List<string> auditlist = GEDIImportAudit(ofd.FileNames[0]);
            if (workFlow.UserStatus == enWKUserStatus.MODIFY)
            {
                int indexn = 0;
                foreach (WorkAudit wkaudit in workFlow.CuWorkState.PreWorkState.WorkAuditList)
                {
                    if (indexn < auditlist.Count)
                    {
                        wkaudit.O_DesignerCom = auditlist[indexn++];
                        wkaudit.Modify();
                    }
                }
            }
            else
            {
                foreach (string audit in auditlist)
                {
                    workFlow.NewAudit(audit, 0);
                    Thread.Sleep(100);
                }
            }
            MessageBox.Show("导入成功！");
            ShowWorkFlow(workFlow);


        }
        /// <summary>
        /// 打开Excel填写意见: the chosen comment sheet is copied to the user's working folder and
        /// opened in Excel; closing it there imports the comments (BeforeWorkBookClose).
        /// </summary>
        private void wfExcelAuditBt_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "请选择填写校审意见的Excel文件";
            ofd.Filter = "Excel文件|*.xls;*.xlsx";
            if (ofd.ShowDialog() == DialogResult.Cancel)
                return;
            sLocal = Path.Combine(workFlow.dBSource.LoginUser.WorkingPath, Path.GetFileName(ofd.FileName));
            File.Copy(ofd.FileName, sLocal, true);
            object missing = System.Reflection.Missing.Value;
            m_ExcelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            m_ExcelApp.WorkbookBeforeClose += new Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler(BeforeWorkBookClose);
            m_ExcelApp.Workbooks.Open(sLocal, missing, missing, missing, missing, missing, missing, missing,
                                      missing, missing, missing, missing, missing, missing, missing);
            m_ExcelApp.Visible = true;
        }
        /// <summary>
        /// 根据GEDI规则获取Excel中的校审
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private List<string> GEDIImportAudit(string filePath)
        {
            Microsoft.Office.Interop.Excel.ApplicationClass oExcel = new Microsoft.Office.Interop.Excel.ApplicationClass();
            List<string> auditlist = new List<string>();
            Microsoft.Office.Interop.Excel.Workbook m_bookGEDIToCDMS = null;
            object missing = System.Reflection.Missing.Value;
            try
            {
                m_bookGEDIToCDMS = oExcel.Workbooks.Open(filePath, missing, missing, missing, missing,
                                                              missing, missing, missing, missing, missing, missing, missing,
                                                              missing, missing, missing);
            }
            catch (Exception eee)
            {
                CDMS.Write("Excel文件打开时发生异常:" + eee.Message + "\r\n" + eee.StackTrace);
                // If the workbook cannot be opened, the failure is logged and an empty list is
                // returned.
                return auditlist;
            }

            if (m_bookGEDIToCDMS == null)
            {
                CDMS.Write("Excel文件打开失败。");
                return auditlist;
            }
            //第二个工作表的对象
            Microsoft.Office.Interop.Excel.Worksheet oWorksheet = (Microsoft.Office.Interop.Excel.Worksheet)m_bookGEDIToCDMS.Worksheets[2];
            int iNumRows = oWorksheet.UsedRange.Cells.Rows.Count;
            if (workFlow.UserStatus == enWKUserStatus.CHECK)
            {
               // Data starts at row 6. Row and column indices are relative to UsedRange's top-left
               // cell, so they match sheet cells only when the used range starts at A1.
               for (int i = 6; i <= iNumRows; i++)
                {
                    Microsoft.Office.Interop.Excel.Range oRange1 = ((Microsoft.Office.Interop.Excel.Range)oWorksheet.UsedRange.Cells[i, 2]);
                    string comment = ((object)(oRange1.Text)).ToString();
                    // Reading stops at the first empty comment cell in column 2.
                    if (string.IsNullOrEmpty(comment))
                        break;
                    else
                        auditlist.Add(comment);
                }
               
            }
            else if (workFlow.UserStatus == enWKUserStatus.MODIFY)
            {
                // For a modifying user, column 3 replies are returned, one per non-empty column 2
                // comment. An empty reply is kept as an empty string, so positions stay aligned
                // with the comments.
                for (int i = 6; i <= iNumRows; i++)
                {
                    Microsoft.Office.Interop.Excel.Range oRange1 = ((Microsoft.Office.Interop.Excel.Range)oWorksheet.UsedRange.Cells[i, 2]);
                    if (string.IsNullOrEmpty(((object)(oRange1.Text)).ToString()))
                        break;
                    Microsoft.Office.Interop.Excel.Range oRange2 = ((Microsoft.Office.Interop.Excel.Range)oWorksheet.UsedRange.Cells[i, 3]);
                    string reply = ((object)(oRange2.Text)).ToString();
                    auditlist.Add(reply);
                }
            }
            ((Microsoft.Office.Interop.Excel._Application)oExcel.Application).Workbooks.Close();
            oExcel.Quit();
            return auditlist;
        }
        /// <summary>
        /// 保存文件后执行的操作
        /// </summary>
        /// <param name="mWorkbook"></param>
        /// <param name="bSuccess"></param>
        private void BeforeWorkBookClose(Microsoft.Office.Interop.Excel.Workbook mWorkbook, ref bool bSuccess)
        {
            // The workbook is saved before it is read back from sLocal.
            mWorkbook.Save();
            mWorkbook.Saved = true;
            if (workFlow.UserStatus == enWKUserStatus.MODIFY)
            {
                // A modifying user may decline the import. Excel is then closed and nothing is
                // changed.
                if (System.Windows.Forms.DialogResult.No == MessageBox.Show("是否将所填写的修改意见，录入到CDMS系统中？\n如果选择否，文件自动保存于个人工作目录（默认C:\\Temp）下。", "操作确认", MessageBoxButtons.YesNo))
                {
                    if (m_ExcelApp != null)
                    {
                        m_ExcelApp.Quit();
                        m_ExcelApp = null;
                    }
                    return;
                }

            }

            List<string> auditlist = GEDIImportAudit(sLocal);
            if (workFlow.UserStatus == enWKUserStatus.CHECK)
            {
                foreach (string audit in auditlist)
                {
                    workFlow.NewAudit(audit, 0);
                    Thread.Sleep(100);
                }
            }
            else if (workFlow.UserStatus == enWKUserStatus.MODIFY)
            {
                WorkState prestate = workFlow.CuWorkState.PreWorkState;
                int indexn = 0;
                // Replies are matched by position: the i-th row goes to the i-th audit of the
                // previous state. Example: 3 audits and 2 rows update the first two and leave the
                // third unchanged.
                foreach (WorkAudit wkaudit in prestate.WorkAuditList)
                {
                    if (indexn < auditlist.Count)
                    {
                        wkaudit.O_DesignerCom = auditlist[indexn++];
                        wkaudit.Modify();
                    }
                }
            }

            ShowWorkFlow(workFlow);
            if (m_ExcelApp != null)
            {
                m_ExcelApp.Quit();
                m_ExcelApp = null;
            }
            
        }
        #endregion
        /// <summary>
        /// 删除流程事件
        /// </summary>
        public delegate void AfterDeleteWorkflow_Event(); 
        /// <summary>
        /// 2016.02.18 通过流程
        /// </summary>
        public delegate void AfterPassWorkflow_Event();
        #region 校审意见表格事件
        private void wfDataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Reply and state cells show their full value as a tooltip.
                if (e.ColumnIndex == 3 || e.ColumnIndex == 4)
                {
                    if (((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                        ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                }
            }
        }
        private void wfDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex == 2 || e.ColumnIndex == 3)
                {
                    DataGridViewCell cell = wfDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    string oldValue = cell.Value == null ? string.Empty : cell.Value.ToString();
                    string toDesigner = e.ColumnIndex == 2 ? null : Convert.ToString(wfDataGridView.Rows[e.RowIndex].Cells[2].Value);
                    WorkAudit wkaudit = wfDataGridView.Rows[e.RowIndex].Tag as WorkAudit;
                    if (wkaudit == null)
                    {
                        //不可能运行到此
                        object tempW = wfDataGridView.Rows[e.RowIndex].Tag;
                        if (tempW != null)
                        {
                            int indexDisplay = (int)tempW;
                            wkaudit = workFlow.AllWorkAuditList[indexDisplay];
                        }
                    }

                    ShowDetail showdetail = null;
                    // Without an audit on the row, the dialog opens for the workflow itself. The
                    // second argument is true for the reply column.
                    if (wkaudit != null)
                        showdetail = new ShowDetail(wkaudit, e.ColumnIndex == 3);
                    else
                        showdetail = new ShowDetail(workFlow, e.ColumnIndex == 3);

                    showdetail.StartPosition = FormStartPosition.CenterScreen;

                    showdetail.sSaveRtfPath = workFlow.dBSource.LoginUser.WorkingPath;
                    if (System.Windows.Forms.DialogResult.OK == showdetail.ShowDialog())
                    {
                        // Order matters here. The RTF path is stored before the edit. Edit mode is
                        // opened before the value is set, so OnDataGridViewCellValueChanged
                        // accepts the change. The grid is then reloaded with "", which in remote
                        // mode fetches fresh XML.
                        wfDataGridView.CurrentCell = cell;
                        m_sSaveRtfPath = showdetail.sSaveRtfPath;
                        wfDataGridView.BeginEdit(false);
                        cell.Value = showdetail.Comments;
                        wfDataGridView.EndEdit();
                        UpdateDataGridView("");
                    }
                }
            }
        }
        #endregion
        #region 更改流程状态
        private void SetCurrentWorkState_Click(object sender, EventArgs e)
        {
            WorkState ws = (WorkState)(wfTree.SelectedNode.Tag);
            
            if (((ToolStripMenuItem)sender).Text == "取消当前流程状态")
            {
            }
            else
            {
                if (wfTree.SelectedNode.Text.Contains(" [运行]"))
                {
                    // Any running suffix is cut off before the current marker is added, so the
                    // node shows a single marker.
                    wfTree.SelectedNode.Text = wfTree.SelectedNode.Text.Substring(0, wfTree.SelectedNode.Text.IndexOf(" [运行]"));
                }
                wfTree.SelectedNode.Text += " [←当前状态]";
                DateTime dt = DateTime.Now;
                // Cutoff time is the state's finish date, otherwise its send date, otherwise (a state
                // never reached) now. Shortcuts and messages created after it are removed below.
                if (ws.O_FinishDate != null)
                {
                    dt = ws.O_FinishDate.Value;
                }
                else
                {
                    dt = ws.O_SendDate ?? dt;
                }
                WorkFlow wf = ws.WorkFlow;
                
                
                foreach (WorkState state in wf.WorkStateList)
                {
                    if (wf.DocList != null && wf.DocList.Count() > 0)
                    {
                        foreach (Doc doc in wf.DocList)
                        {
                            List<Doc> lstdoc = doc.ShortDocList;
                            if (lstdoc != null && lstdoc.Count() > 0)
                            {
                                foreach (Doc s_doc in lstdoc)
                                {
                                    if (s_doc.O_credatetime > dt)
                                    {
                                        // A shortcut document is removed when its project is a
                                        // shortcut and O_iuser1 is unset or equals the state being
                                        // scanned. Its shortcut project is removed with it, and
                                        // failures are only logged.
                                        if (s_doc.Project.O_type == enProjectType.SHORTCUT && (!s_doc.O_iuser1.HasValue || s_doc.O_iuser1 == state.ID))
                                        {
                                            if (!s_doc.Delete())
                                            {
                                                CDMS.Write("删除文档:" + s_doc.O_itemno + "快捷方式出错");
                                            }
                                            if (s_doc.Project != null)
                                            {
                                                if (!s_doc.Project.DeleteLogicProject())
                                                {
                                                    CDMS.Write("删除目录:" + s_doc.Project.O_projectno + "快捷方式出错");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (wf.Project != null)
                    {
                        List<Project> lstProg = wf.Project.ShortProjectList;
                        if (lstProg != null && lstProg.Count() > 0)
                        {
                            foreach (Project prj in lstProg)
                            {
                                // For a project-based workflow, matching shortcut projects created
                                // after the cutoff are removed.
                                if (prj.O_type == enProjectType.SHORTCUT && (!prj.O_iuser1.HasValue || prj.O_iuser1 == state.ID))
                                {
                                    if (prj.O_credatetime > dt)
                                        prj.DeleteLogicProject();
                                }
                            }
                        }
                    }
                    // Message deletion runs under the data source's MuxConsole mutex. The finally
                    // block releases it even if the query throws.
                    wf.dBSource.MuxConsole.WaitOne();
                    try
                    {
                        #region del message  //消息监控，设计文档是从数据库中取关联的工作流是否与当前的流程状态相同的消息监控
                        try
                        {
                            // Messages tied to a state carry its KeyWord in Note. Those sent after
                            // the cutoff are deleted.
                            List<MELNOVO.CDMS.Server.Message> MsgList = wf.dBSource.DContext.Message
                                       .Where(m => m.Note == state.KeyWord)
                                       .ToList();
                            if (MsgList != null && MsgList.Count() > 0)
                            {
                                foreach (MELNOVO.CDMS.Server.Message m in MsgList)
                                {
                                    m.dBSource = wf.dBSource;
                                    if (m.SendDate != null && m.SendDate > dt)
                                        m.Delete();//存在的当前状态的工作流发送时间已经大于当前所要设置的时间，则剔除掉
                                } 
                            }
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                    finally
                    {
                        wf.dBSource.MuxConsole.ReleaseMutex();
                    }
                }
                // The workflow moves to the chosen state only after cleanup has run for every
                // state.
                wf.MoveToState(ws);
            }
        }
        #endregion
        private void SendMsgMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.workFlow != null)
                {
                    if (this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag != null || this.wfTree.SelectedNode.Tag.GetType().ToString().ToLower() == "melnovo.cdms.server.workuser")
                    {
                        WorkUser wkUser = (WorkUser)(wfTree.SelectedNode.Tag);
                        // The recipient is prefilled from the selected user, with a text naming
                        // the sender, and the form opens non-modal.
                        UserMessageForm2 userMessage = new UserMessageForm2(workFlow.dBSource,null,UserMessageForm2.enMessageFormType.NewMessage,null,workFlow.DocList);
                        if (!userMessage.initUserList.Contains(wkUser.User))
                            userMessage.initUserList.Add(wkUser.User);
                        userMessage.initContext = "来自发件人的消息: 请联系" + workFlow.dBSource.LoginUser.ToString;
                        userMessage.Show();
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }
        private void SendWorkUserMsgMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.workFlow != null)
                {
                    WorkState ws = (WorkState)(wfTree.SelectedNode.Tag);
                    UserMessageForm2 userMessage = new UserMessageForm2(workFlow.dBSource, null, UserMessageForm2.enMessageFormType.NewMessage, null, workFlow.DocList);
                    // Each user of the state is added once.
                    if (ws.WorkUserList.Count > 0)
                        foreach (WorkUser wkUser in ws.WorkUserList)
                            if (!userMessage.initUserList.Contains(wkUser.User))
                                userMessage.initUserList.Add(wkUser.User);
                    userMessage.Show();
                }
                
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }

        private void SendAllUserMsgMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.workFlow != null)
                {
                    if (this.workFlow.WorkStateList.Count > 0)
                    {
                        UserMessageForm2 userMessage = new UserMessageForm2(workFlow.dBSource, null, UserMessageForm2.enMessageFormType.NewMessage, null, workFlow.DocList);

                        // Users from all states are added without duplicates.
                        foreach (WorkState ws in workFlow.WorkStateList)
                            if (ws.WorkUserList.Count > 0)
                                foreach (WorkUser wkUser in ws.WorkUserList)
                                    if (!userMessage.initUserList.Contains(wkUser.User))
                                        userMessage.initUserList.Add(wkUser.User);
                        userMessage.Show();
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Entry of the audit filter combo. Name is shown through DisplayMember, and Tag is null for
    /// all audits, or the WorkState or WorkUser to filter by.
    /// </summary>
    public class AuditTypeComboObject
    {
        public AuditTypeComboObject(string name, object tag)
        {
            m_Name = name;
            m_Tag = tag;
        }
        public string Name
        {
            get { return m_Name; }
        }

        private string m_Name;

        public object Tag
        {
            get { return m_Tag; }
        }

        private object m_Tag;
    }
}

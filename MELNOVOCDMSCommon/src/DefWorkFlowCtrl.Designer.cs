using System.Collections.Generic;

namespace MELNOVO.CDMS.Common
{
    partial class DefWorkFlowCtrl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        MELNOVO.CDMS.Server.DefWorkFlow defWorkFlow = null;

        bool bMouseDowned = false;
        bool bDrawingLine = false;
        CDefWFBase curWFObject = null;
        CLine curNewLine = null;
        public List<CDefWFBase> cwfObjectList = new List<CDefWFBase>();
        public List<CStateBranch> cBranchList = new List<CStateBranch>();
        List<CLine> cNewLineList = new List<CLine>();
        object curSelObject = null;
        ucDWFInfo defWorkFlowAttrCtrl = new ucDWFInfo();

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefWorkFlowCtrl));
            this.wfSplitContainer = new System.Windows.Forms.SplitContainer();
            this.wfSplitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBoxTool = new System.Windows.Forms.GroupBox();
            this.btDeleteObject = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPointer = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLine = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCircle = new System.Windows.Forms.ToolStripButton();
            this.defWorkFlowCtrlMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.wfSplitContainer.Panel1.SuspendLayout();
            this.wfSplitContainer.Panel2.SuspendLayout();
            this.wfSplitContainer.SuspendLayout();
            this.wfSplitContainer2.SuspendLayout();
            this.groupBoxTool.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.defWorkFlowCtrlMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // wfSplitContainer
            // 
            this.wfSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wfSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.wfSplitContainer.IsSplitterFixed = true;
            this.wfSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.wfSplitContainer.Name = "wfSplitContainer";
            // 
            // wfSplitContainer.Panel1
            // 
            this.wfSplitContainer.Panel1.AutoScroll = true;
            this.wfSplitContainer.Panel1.BackColor = System.Drawing.Color.White;
            this.wfSplitContainer.Panel1.Controls.Add(this.wfSplitContainer2);
            // 
            // wfSplitContainer.Panel2
            // 
            this.wfSplitContainer.Panel2.Controls.Add(this.groupBoxTool);
            this.wfSplitContainer.Size = new System.Drawing.Size(900, 615);
            this.wfSplitContainer.SplitterDistance = 780;
            this.wfSplitContainer.TabIndex = 0;
            // 
            // wfSplitContainer2
            // 
            this.wfSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wfSplitContainer2.Location = new System.Drawing.Point(0, 0);
            this.wfSplitContainer2.Name = "wfSplitContainer2";
            this.wfSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // wfSplitContainer2.Panel1
            // 
            this.wfSplitContainer2.Panel1.AllowDrop = true;
            this.wfSplitContainer2.Panel1.AutoScroll = true;
            this.wfSplitContainer2.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.wfSplitContainer2_Panel1_Paint);
            this.wfSplitContainer2.Panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMoveInDrawingPanel);
            this.wfSplitContainer2.Panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.wfSplitContainer2.Panel1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollMove);
            this.wfSplitContainer2.Panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClickDrawingPanel);
            this.wfSplitContainer2.Panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownDrawingPanel);
            this.wfSplitContainer2.Panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUpInDrawingPanel);
            this.wfSplitContainer2.Panel1.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // wfSplitContainer2.Panel2
            // 
            this.wfSplitContainer2.Panel2.AutoScroll = true;
            this.wfSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.wfSplitContainer2.Size = new System.Drawing.Size(780, 615);
            this.wfSplitContainer2.SplitterDistance = 200;
            this.wfSplitContainer2.TabIndex = 0;
            // 
            // groupBoxTool
            // 
            this.groupBoxTool.Controls.Add(this.btDeleteObject);
            this.groupBoxTool.Controls.Add(this.toolStrip1);
            this.groupBoxTool.Controls.Add(this.toolStrip2);
            this.groupBoxTool.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTool.Location = new System.Drawing.Point(0, 0);
            this.groupBoxTool.Name = "groupBoxTool";
            this.groupBoxTool.Size = new System.Drawing.Size(116, 615);
            this.groupBoxTool.TabIndex = 3;
            this.groupBoxTool.TabStop = false;
            this.groupBoxTool.Text = "工具栏";
            // 
            // btDeleteObject
            // 
            this.btDeleteObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btDeleteObject.Location = new System.Drawing.Point(13, 124);
            this.btDeleteObject.Name = "btDeleteObject";
            this.btDeleteObject.Size = new System.Drawing.Size(99, 23);
            this.btDeleteObject.TabIndex = 2;
            this.btDeleteObject.Text = "删除选定对象";
            this.btDeleteObject.UseVisualStyleBackColor = true;
            this.btDeleteObject.Click += new System.EventHandler(this.OnClickDeleteButton);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPointer,
            this.toolStripButtonLine});
            this.toolStrip1.Location = new System.Drawing.Point(13, 17);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(119, 45);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonPointer
            // 
            this.toolStripButtonPointer.AutoSize = false;
            this.toolStripButtonPointer.AutoToolTip = false;
            this.toolStripButtonPointer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonPointer.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPointer.Image")));
            this.toolStripButtonPointer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPointer.Name = "toolStripButtonPointer";
            this.toolStripButtonPointer.Size = new System.Drawing.Size(0, 40);
            this.toolStripButtonPointer.Text = "Pointer";
            this.toolStripButtonPointer.Click += new System.EventHandler(this.OnClickWFToolButton);
            // 
            // toolStripButtonLine
            // 
            this.toolStripButtonLine.AutoSize = false;
            this.toolStripButtonLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLine.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLine.Image")));
            this.toolStripButtonLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLine.Name = "toolStripButtonLine";
            this.toolStripButtonLine.Size = new System.Drawing.Size(50, 40);
            this.toolStripButtonLine.Text = "分支";
            this.toolStripButtonLine.Click += new System.EventHandler(this.OnClickWFToolButton);
            // 
            // toolStrip2
            // 
            this.toolStrip2.AutoSize = false;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRect,
            this.toolStripButtonCircle});
            this.toolStrip2.Location = new System.Drawing.Point(13, 62);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(119, 45);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButtonRect
            // 
            this.toolStripButtonRect.AutoSize = false;
            this.toolStripButtonRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRect.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRect.Image")));
            this.toolStripButtonRect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRect.Name = "toolStripButtonRect";
            this.toolStripButtonRect.Size = new System.Drawing.Size(50, 40);
            this.toolStripButtonRect.Text = "状态";
            this.toolStripButtonRect.Click += new System.EventHandler(this.OnClickWFToolButton);
            // 
            // toolStripButtonCircle
            // 
            this.toolStripButtonCircle.AutoSize = false;
            this.toolStripButtonCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonCircle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCircle.Image")));
            this.toolStripButtonCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCircle.Name = "toolStripButtonCircle";
            this.toolStripButtonCircle.Size = new System.Drawing.Size(0, 40);
            this.toolStripButtonCircle.Text = "流程";
            this.toolStripButtonCircle.Visible = false;
            this.toolStripButtonCircle.Click += new System.EventHandler(this.OnClickWFToolButton);
            // 
            // defWorkFlowCtrlMenu
            // 
            this.defWorkFlowCtrlMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDelete});
            this.defWorkFlowCtrlMenu.Name = "defWorkFlowCtrlMenu";
            this.defWorkFlowCtrlMenu.ShowImageMargin = false;
            this.defWorkFlowCtrlMenu.Size = new System.Drawing.Size(74, 26);
            this.defWorkFlowCtrlMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnMenuItemCmd);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Name = "menuItemDelete";
            this.menuItemDelete.Size = new System.Drawing.Size(73, 22);
            this.menuItemDelete.Text = "删除";
            // 
            // DefWorkFlowCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wfSplitContainer);
            this.Name = "DefWorkFlowCtrl";
            this.Size = new System.Drawing.Size(900, 615);
            this.wfSplitContainer.Panel1.ResumeLayout(false);
            this.wfSplitContainer.Panel2.ResumeLayout(false);
            this.wfSplitContainer.ResumeLayout(false);
            this.wfSplitContainer2.ResumeLayout(false);
            this.groupBoxTool.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.defWorkFlowCtrlMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer wfSplitContainer;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRect;
        private System.Windows.Forms.ToolStripButton toolStripButtonCircle;
        private System.Windows.Forms.ToolStripButton toolStripButtonPointer;
        private System.Windows.Forms.ToolStripButton toolStripButtonLine;
        private System.Windows.Forms.GroupBox groupBoxTool;
        private System.Windows.Forms.ContextMenuStrip defWorkFlowCtrlMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItemDelete;
        private System.Windows.Forms.Button btDeleteObject;
        private System.Windows.Forms.SplitContainer wfSplitContainer2;

        public System.Windows.Forms.SplitterPanel WorkFlowdiagramPanel
        {
            get
            {
                return wfSplitContainer2.Panel1;
            }
        }

        public System.Windows.Forms.SplitterPanel WorkFlowPropertyPanel
        {
            get
            {
                return wfSplitContainer2.Panel2;
            }
        }

        public System.Windows.Forms.SplitContainer WorkFlowSplitContainer
        {
            get
            {
                return wfSplitContainer2;
            }
        }
    }
}

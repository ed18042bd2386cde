namespace MELNOVO.CDMS.Common
{
    partial class RecycleForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecycleForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRecycle = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowDetail = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tscmbFilterType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tscmbFilterTime = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.tscmbFilterDeleter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvDeleteObjects = new DoubleBufferListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUser = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "文件夹.ico");
            this.imageList1.Images.SetKeyName(1, "文档.ico");
            this.imageList1.Images.SetKeyName(2, "流程定义.ico");
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRecycle,
            this.toolStripButtonDelete,
            this.toolStripButtonClear,
            this.toolStripSeparator1,
            this.toolStripButtonRefresh,
            this.toolStripButtonShowDetail,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.tscmbFilterType,
            this.toolStripLabel2,
            this.tscmbFilterTime,
            this.toolStripLabel3,
            this.tscmbFilterDeleter,
            this.toolStripSeparator3,
            this.toolStripProgressBar1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1162, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonRecycle
            // 
            this.toolStripButtonRecycle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRecycle.Image")));
            this.toolStripButtonRecycle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRecycle.Name = "toolStripButtonRecycle";
            this.toolStripButtonRecycle.Size = new System.Drawing.Size(52, 22);
            this.toolStripButtonRecycle.Text = "还原";
            this.toolStripButtonRecycle.Click += new System.EventHandler(this.OnRecycle);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(52, 22);
            this.toolStripButtonDelete.Text = "删除";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.Click_Delete);
            // 
            // toolStripButtonClear
            // 
            this.toolStripButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClear.Image")));
            this.toolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClear.Name = "toolStripButtonClear";
            this.toolStripButtonClear.Size = new System.Drawing.Size(88, 22);
            this.toolStripButtonClear.Text = "清空回收站";
            this.toolStripButtonClear.Click += new System.EventHandler(this.Click_Clear);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(52, 22);
            this.toolStripButtonRefresh.Text = "刷新";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripButtonShowDetail
            // 
            this.toolStripButtonShowDetail.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowDetail.Image")));
            this.toolStripButtonShowDetail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowDetail.Name = "toolStripButtonShowDetail";
            this.toolStripButtonShowDetail.Size = new System.Drawing.Size(100, 22);
            this.toolStripButtonShowDetail.Text = "查看详细信息";
            this.toolStripButtonShowDetail.Visible = false;
            this.toolStripButtonShowDetail.Click += new System.EventHandler(this.toolStripButtonShowDetail_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel1.Text = " 类型";
            // 
            // tscmbFilterType
            // 
            this.tscmbFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbFilterType.Items.AddRange(new object[] {
            "全部",
            "目录",
            "文档",
            "流程"});
            this.tscmbFilterType.Name = "tscmbFilterType";
            this.tscmbFilterType.Size = new System.Drawing.Size(75, 25);
            this.tscmbFilterType.SelectedIndexChanged += new System.EventHandler(this.tscmbFilterType_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel2.Text = " 时间";
            // 
            // tscmbFilterTime
            // 
            this.tscmbFilterTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbFilterTime.Items.AddRange(new object[] {
            "全部",
            "一天内",
            "一周内",
            "一个月内",
            "一年内",
            "选择时间..."});
            this.tscmbFilterTime.Name = "tscmbFilterTime";
            this.tscmbFilterTime.Size = new System.Drawing.Size(80, 25);
            this.tscmbFilterTime.SelectedIndexChanged += new System.EventHandler(this.tscmbFilterType_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(48, 22);
            this.toolStripLabel3.Text = " 删除者";
            // 
            // tscmbFilterDeleter
            // 
            this.tscmbFilterDeleter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbFilterDeleter.Name = "tscmbFilterDeleter";
            this.tscmbFilterDeleter.Size = new System.Drawing.Size(121, 25);
            this.tscmbFilterDeleter.SelectedIndexChanged += new System.EventHandler(this.tscmbFilterType_SelectedIndexChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(350, 22);
            this.toolStripProgressBar1.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvDeleteObjects);
            this.splitContainer1.Size = new System.Drawing.Size(1162, 597);
            this.splitContainer1.SplitterDistance = 26;
            this.splitContainer1.TabIndex = 2;
            // 
            // lvDeleteObjects
            // 
            this.lvDeleteObjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderPath,
            this.columnHeaderDate,
            this.columnHeaderSize,
            this.columnHeaderType,
            this.columnHeaderUser});
            this.lvDeleteObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDeleteObjects.FullRowSelect = true;
            this.lvDeleteObjects.HideSelection = false;
            this.lvDeleteObjects.Location = new System.Drawing.Point(0, 0);
            this.lvDeleteObjects.Name = "lvDeleteObjects";
            this.lvDeleteObjects.ShowItemToolTips = true;
            this.lvDeleteObjects.Size = new System.Drawing.Size(1162, 567);
            this.lvDeleteObjects.SmallImageList = this.imageList1;
            this.lvDeleteObjects.TabIndex = 0;
            this.lvDeleteObjects.UseCompatibleStateImageBehavior = false;
            this.lvDeleteObjects.View = System.Windows.Forms.View.Details;
            this.lvDeleteObjects.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ColumnClick_ListView);
            this.lvDeleteObjects.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ItemSelectionChanged_ListView);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "名称";
            this.columnHeaderName.Width = 410;
            // 
            // columnHeaderPath
            // 
            this.columnHeaderPath.Text = "原位置";
            this.columnHeaderPath.Width = 276;
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Text = "删除日期";
            this.columnHeaderDate.Width = 124;
            // 
            // columnHeaderSize
            // 
            this.columnHeaderSize.Text = "大小";
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "类型";
            // 
            // columnHeaderUser
            // 
            this.columnHeaderUser.Text = "删除者";
            this.columnHeaderUser.Width = 149;
            // 
            // RecycleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1162, 597);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RecycleForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "回收站";
            this.Load += new System.EventHandler(this.RecycleForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DoubleBufferListView lvDeleteObjects;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderPath;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;
        private System.Windows.Forms.ColumnHeader columnHeaderSize;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRecycle;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonClear;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowDetail;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ColumnHeader columnHeaderUser;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tscmbFilterType;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox tscmbFilterTime;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripComboBox tscmbFilterDeleter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}

namespace MELNOVO.CDMS.Common
{
    partial class LocalPathManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalPathManager));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvLocalPath = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1010, 387);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvLocalPath);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1002, 362);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "对象列表";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lvLocalPath
            // 
            this.lvLocalPath.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvLocalPath.ContextMenuStrip = this.contextMenuStripListView;
            this.lvLocalPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLocalPath.FullRowSelect = true;
            this.lvLocalPath.Location = new System.Drawing.Point(3, 3);
            this.lvLocalPath.Name = "lvLocalPath";
            this.lvLocalPath.Size = new System.Drawing.Size(996, 356);
            this.lvLocalPath.SmallImageList = this.imageList1;
            this.lvLocalPath.TabIndex = 0;
            this.lvLocalPath.UseCompatibleStateImageBehavior = false;
            this.lvLocalPath.View = System.Windows.Forms.View.Details;
            this.lvLocalPath.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MouseDoubleClick_ListView);
            this.lvLocalPath.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ColumnClick_ListView);
            this.lvLocalPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_ListView);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "服务器路径";
            this.columnHeader1.Width = 445;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "本地路径";
            this.columnHeader2.Width = 460;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "状态";
            // 
            // contextMenuStripListView
            // 
            this.contextMenuStripListView.Name = "contextMenuStripListView";
            this.contextMenuStripListView.Size = new System.Drawing.Size(61, 4);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "2.ico");
            this.imageList1.Images.SetKeyName(1, "文档.ico");
            // 
            // LocalPathManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1010, 387);
            this.Controls.Add(this.tabControl1);
            this.Name = "LocalPathManager";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "同步对象";
            this.Load += new System.EventHandler(this.LocalPathManager_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ListView lvLocalPath;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripListView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
    }
}

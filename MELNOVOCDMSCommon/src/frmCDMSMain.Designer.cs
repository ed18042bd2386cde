namespace MELNOVO.CDMS.Common
{
    partial class frmCDMSMain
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
            this.sideBar = new DevComponents.DotNetBar.SideBar();
            this.lvContent = new MELNOVO.CDMS.Common.DoubleBufferListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sideBar
            // 
            this.sideBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.sideBar.Name = "sideBar";
            this.sideBar.Size = new System.Drawing.Size(160, 500);
            this.sideBar.TabIndex = 0;
            // 
            // lvContent
            // 
            this.lvContent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName });
            this.lvContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvContent.FullRowSelect = true;
            this.lvContent.HideSelection = false;
            this.lvContent.Name = "lvContent";
            this.lvContent.TabIndex = 1;
            this.lvContent.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "名称";
            this.colName.Width = 500;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLabel });
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.TabIndex = 2;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Text = "就绪";
            // 
            // frmCDMSMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.lvContent);
            this.Controls.Add(this.sideBar);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmCDMSMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CDMS";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCDMSMain_FormClosed);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevComponents.DotNetBar.SideBar sideBar;
        private MELNOVO.CDMS.Common.DoubleBufferListView lvContent;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    }
}

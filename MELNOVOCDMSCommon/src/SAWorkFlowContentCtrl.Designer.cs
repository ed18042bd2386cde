namespace MELNOVO.CDMS.Common
{
    public partial class SAWorkFlowContentCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Button btWorkFlowDetail;
        private System.Windows.Forms.Button btQuit;
        private System.Windows.Forms.ComboBox cbAuditType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.TextBox txtAudit;

        private System.Windows.Forms.ToolStrip tsAddDefaultAudit;
        private System.Windows.Forms.ToolStripDropDownButton ts_btAddAudit;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SAWorkFlowContentCtrl));
            this.btWorkFlowDetail = new System.Windows.Forms.Button();
            this.btQuit = new System.Windows.Forms.Button();
            this.cbAuditType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tsAddDefaultAudit = new System.Windows.Forms.ToolStrip();
            this.ts_btAddAudit = new System.Windows.Forms.ToolStripDropDownButton();
            this.txtAudit = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.tsAddDefaultAudit.SuspendLayout();
            this.SuspendLayout();
            // 
            // btWorkFlowDetail
            // 
            this.btWorkFlowDetail.Location = new System.Drawing.Point(401, 215);
            this.btWorkFlowDetail.Name = "btWorkFlowDetail";
            this.btWorkFlowDetail.Size = new System.Drawing.Size(68, 30);
            this.btWorkFlowDetail.TabIndex = 9;
            this.btWorkFlowDetail.Text = "详细信息";
            this.btWorkFlowDetail.UseVisualStyleBackColor = true;
            this.btWorkFlowDetail.Click += new System.EventHandler(this.btWorkFlowDetail_Click);
            // 
            // btQuit
            // 
            this.btQuit.Location = new System.Drawing.Point(9, 215);
            this.btQuit.Name = "btQuit";
            this.btQuit.Size = new System.Drawing.Size(68, 30);
            this.btQuit.TabIndex = 8;
            this.btQuit.Text = "退出";
            this.btQuit.UseVisualStyleBackColor = true;
            this.btQuit.Visible = false;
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
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "意见类型";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tsAddDefaultAudit);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbAuditType);
            this.groupBox1.Controls.Add(this.txtAudit);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(475, 206);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "校审意见:";
            // 
            // tsAddDefaultAudit
            // 
            this.tsAddDefaultAudit.Dock = System.Windows.Forms.DockStyle.None;
            this.tsAddDefaultAudit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsAddDefaultAudit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ts_btAddAudit});
            this.tsAddDefaultAudit.Location = new System.Drawing.Point(379, 15);
            this.tsAddDefaultAudit.Name = "tsAddDefaultAudit";
            this.tsAddDefaultAudit.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsAddDefaultAudit.Size = new System.Drawing.Size(87, 25);
            this.tsAddDefaultAudit.TabIndex = 10;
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
            // txtAudit
            // 
            this.txtAudit.AcceptsReturn = true;
            this.txtAudit.Location = new System.Drawing.Point(6, 46);
            this.txtAudit.Multiline = true;
            this.txtAudit.Name = "txtAudit";
            this.txtAudit.Size = new System.Drawing.Size(461, 148);
            this.txtAudit.TabIndex = 1;
            this.txtAudit.TextChanged += new System.EventHandler(this.OnAuditChanged);
            // 
            // SAWorkFlowContentCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btWorkFlowDetail);
            this.Controls.Add(this.btQuit);
            this.Controls.Add(this.groupBox1);
            this.Name = "SAWorkFlowContentCtrl";
            this.Size = new System.Drawing.Size(489, 255);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tsAddDefaultAudit.ResumeLayout(false);
            this.tsAddDefaultAudit.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

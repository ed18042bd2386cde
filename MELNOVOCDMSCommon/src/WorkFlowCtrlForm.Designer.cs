namespace MELNOVO.CDMS.Common
{
    partial class WorkFlowCtrlForm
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
            this.wfContentCtrl = new MELNOVO.CDMS.Common.WorkFlowContentCtrl();
            this.SuspendLayout();
            // 
            // wfContentCtrl
            // 
            this.wfContentCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wfContentCtrl.Name = "wfContentCtrl";
            this.wfContentCtrl.TabIndex = 0;
            // 
            // WorkFlowCtrlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.wfContentCtrl);
            this.Name = "WorkFlowCtrlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "流程管理";
            this.Load += new System.EventHandler(this.WorkFlowCtrlForm_Load);
            this.ResumeLayout(false);
        }

        private MELNOVO.CDMS.Common.WorkFlowContentCtrl wfContentCtrl;
    }
}

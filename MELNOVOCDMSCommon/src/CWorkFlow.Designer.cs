namespace MELNOVO.CDMS.Common
{
    partial class CWorkFlow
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
            this.txtDefWorkFlowName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtDefWorkFlowName
            // 
            this.txtDefWorkFlowName.Location = new System.Drawing.Point(3, 21);
            this.txtDefWorkFlowName.Name = "txtDefWorkFlowName";
            this.txtDefWorkFlowName.Size = new System.Drawing.Size(144, 21);
            this.txtDefWorkFlowName.TabIndex = 0;
            // 
            // CWorkFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.txtDefWorkFlowName);
            this.Name = "CWorkFlow";
            this.Size = new System.Drawing.Size(148, 58);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtDefWorkFlowName;
    }
}

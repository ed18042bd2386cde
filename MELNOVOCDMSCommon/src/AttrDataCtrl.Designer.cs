namespace MELNOVO.CDMS.Common
{
    partial class AttrDataCtrl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.txtAttr = new System.Windows.Forms.TextBox();
            this.cmbAttr = new System.Windows.Forms.ComboBox();
            this.dtAttr = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // txtAttr
            // 
            this.txtAttr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAttr.Location = new System.Drawing.Point(0, 0);
            this.txtAttr.Multiline = true;
            this.txtAttr.Name = "txtAttr";
            this.txtAttr.ReadOnly = true;
            this.txtAttr.Size = new System.Drawing.Size(150, 26);
            this.txtAttr.TabIndex = 0;
            this.txtAttr.Visible = false;
            this.txtAttr.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.txtAttr.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            // 
            // cmbAttr
            // 
            this.cmbAttr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbAttr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAttr.FormattingEnabled = true;
            this.cmbAttr.Location = new System.Drawing.Point(0, 0);
            this.cmbAttr.Name = "cmbAttr";
            this.cmbAttr.Size = new System.Drawing.Size(150, 20);
            this.cmbAttr.TabIndex = 1;
            this.cmbAttr.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.cmbAttr.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // dtAttr
            // 
            this.dtAttr.CustomFormat = "yyyy-MM-dd";
            this.dtAttr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtAttr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtAttr.Location = new System.Drawing.Point(0, 0);
            this.dtAttr.Name = "dtAttr";
            this.dtAttr.Size = new System.Drawing.Size(150, 21);
            this.dtAttr.TabIndex = 2;
            this.dtAttr.ValueChanged += new System.EventHandler(this.OnDateTimeChanged);
            // 
            // AttrDataCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtAttr);
            this.Controls.Add(this.cmbAttr);
            this.Controls.Add(this.txtAttr);
            this.Name = "AttrDataCtrl";
            this.Size = new System.Drawing.Size(150, 26);
            this.SizeChanged += new System.EventHandler(this.OnSize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtAttr;
        private System.Windows.Forms.ComboBox cmbAttr;
        private System.Windows.Forms.DateTimePicker dtAttr;

    }
}

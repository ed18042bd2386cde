namespace MELNOVO.CDMS.Common
{
    partial class UserControlField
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
            this.dgvField = new System.Windows.Forms.DataGridView();
            this.colFieldChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFieldValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValueTemp = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvField)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvField
            // 
            this.dgvField.AllowUserToAddRows = false;
            this.dgvField.AllowUserToDeleteRows = false;
            this.dgvField.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.dgvField.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvField.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFieldChecked,
            this.colFieldName,
            this.colFieldValue,
            this.colValueTemp});
            this.dgvField.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvField.Location = new System.Drawing.Point(0, 0);
            this.dgvField.Name = "dgvField";
            this.dgvField.RowHeadersWidth = 15;
            this.dgvField.RowTemplate.Height = 23;
            this.dgvField.Size = new System.Drawing.Size(491, 200);
            this.dgvField.TabIndex = 0;
            this.dgvField.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvField_CurrentCellDirtyStateChanged);
            this.dgvField.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvField_CellContentClick);
            // 
            // colFieldChecked
            // 
            this.colFieldChecked.HeaderText = "选择";
            this.colFieldChecked.Name = "colFieldChecked";
            this.colFieldChecked.Width = 55;
            // 
            // colFieldName
            // 
            this.colFieldName.HeaderText = "字段名";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.ReadOnly = true;
            this.colFieldName.Width = 120;
            // 
            // colFieldValue
            // 
            this.colFieldValue.HeaderText = "字段值";
            this.colFieldValue.Name = "colFieldValue";
            this.colFieldValue.Width = 190;
            // 
            // colValueTemp
            // 
            this.colValueTemp.HeaderText = "值模板";
            this.colValueTemp.Name = "colValueTemp";
            this.colValueTemp.Text = "创建值";
            this.colValueTemp.UseColumnTextForButtonValue = true;
            this.colValueTemp.Width = 60;
            // 
            // UserControlField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvField);
            this.Name = "UserControlField";
            this.Size = new System.Drawing.Size(550, 203);
            ((System.ComponentModel.ISupportInitialize)(this.dgvField)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvField;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colFieldChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldValue;
        private System.Windows.Forms.DataGridViewButtonColumn colValueTemp;
    }
}

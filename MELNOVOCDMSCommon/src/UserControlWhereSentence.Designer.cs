namespace MELNOVO.CDMS.Common
{
    partial class UserControlWhereSentence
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvSelect = new System.Windows.Forms.DataGridView();
            this.colFieldChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperator = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colFieldValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValueTemp = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colLogical = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvSelect
            // 
            this.dgvSelect.AllowUserToAddRows = false;
            this.dgvSelect.AllowUserToDeleteRows = false;
            this.dgvSelect.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSelect.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSelect.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFieldChecked,
            this.colFieldName,
            this.colOperator,
            this.colFieldValue,
            this.colValueTemp,
            this.colLogical});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSelect.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSelect.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvSelect.Location = new System.Drawing.Point(0, 0);
            this.dgvSelect.Name = "dgvSelect";
            this.dgvSelect.RowHeadersWidth = 15;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dgvSelect.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSelect.RowTemplate.Height = 23;
            this.dgvSelect.ShowCellToolTips = false;
            this.dgvSelect.ShowEditingIcon = false;
            this.dgvSelect.Size = new System.Drawing.Size(491, 200);
            this.dgvSelect.TabIndex = 0;
            this.dgvSelect.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvSelect_CurrentCellDirtyStateChanged);
            this.dgvSelect.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSelect_CellContentClick);
            // 
            // colFieldChecked
            // 
            this.colFieldChecked.HeaderText = "选择";
            this.colFieldChecked.Name = "colFieldChecked";
            this.colFieldChecked.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colFieldChecked.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colFieldChecked.Width = 55;
            // 
            // colFieldName
            // 
            this.colFieldName.HeaderText = "字段名";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.Width = 90;
            // 
            // colOperator
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colOperator.DefaultCellStyle = dataGridViewCellStyle4;
            this.colOperator.HeaderText = "运算符";
            this.colOperator.Items.AddRange(new object[] {
            "=",
            ">",
            "<",
            ">=",
            "<=",
            "like"});
            this.colOperator.Name = "colOperator";
            this.colOperator.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colOperator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colOperator.Width = 70;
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
            // colLogical
            // 
            this.colLogical.HeaderText = "连接符";
            this.colLogical.Items.AddRange(new object[] {
            "And",
            "Or"});
            this.colLogical.Name = "colLogical";
            this.colLogical.Width = 50;
            // 
            // UserControlWhereSentence
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvSelect);
            this.Name = "UserControlWhereSentence";
            this.Size = new System.Drawing.Size(550, 203);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelect)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvSelect;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colFieldChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldName;
        private System.Windows.Forms.DataGridViewComboBoxColumn colOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldValue;
        private System.Windows.Forms.DataGridViewButtonColumn colValueTemp;
        private System.Windows.Forms.DataGridViewComboBoxColumn colLogical;
    }
}

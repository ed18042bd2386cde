namespace MELNOVO.CDMS.Common
{
    partial class fmDefExcuteSQL_Select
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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtPreview = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbADODS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gpbDefineWhere = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSelect = new System.Windows.Forms.CheckedListBox();
            this.cmbTable = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(636, 565);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(730, 565);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtPreview);
            this.groupBox2.Location = new System.Drawing.Point(20, 451);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(800, 107);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "预览";
            // 
            // txtPreview
            // 
            this.txtPreview.Location = new System.Drawing.Point(17, 20);
            this.txtPreview.Multiline = true;
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.Size = new System.Drawing.Size(768, 80);
            this.txtPreview.TabIndex = 0;
            this.txtPreview.TextChanged += new System.EventHandler(this.txtPreview_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbADODS);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.gpbDefineWhere);
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Controls.Add(this.cmbTable);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Location = new System.Drawing.Point(20, 10);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(800, 435);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "定制";
            // 
            // cmbADODS
            // 
            this.cmbADODS.FormattingEnabled = true;
            this.cmbADODS.Location = new System.Drawing.Point(90, 20);
            this.cmbADODS.Name = "cmbADODS";
            this.cmbADODS.Size = new System.Drawing.Size(681, 20);
            this.cmbADODS.TabIndex = 12;
            this.cmbADODS.SelectedIndexChanged += new System.EventHandler(this.cmbADODS_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "ADO数据源";
            // 
            // gpbDefineWhere
            // 
            this.gpbDefineWhere.Location = new System.Drawing.Point(18, 215);
            this.gpbDefineWhere.Name = "gpbDefineWhere";
            this.gpbDefineWhere.Size = new System.Drawing.Size(768, 206);
            this.gpbDefineWhere.TabIndex = 10;
            this.gpbDefineWhere.TabStop = false;
            this.gpbDefineWhere.Text = "Where定制";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSelect);
            this.groupBox1.Location = new System.Drawing.Point(17, 46);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(768, 128);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "select定制";
            // 
            // chkSelect
            // 
            this.chkSelect.CheckOnClick = true;
            this.chkSelect.ColumnWidth = 150;
            this.chkSelect.FormattingEnabled = true;
            this.chkSelect.Location = new System.Drawing.Point(16, 19);
            this.chkSelect.MultiColumn = true;
            this.chkSelect.Name = "chkSelect";
            this.chkSelect.Size = new System.Drawing.Size(738, 100);
            this.chkSelect.TabIndex = 8;
            this.chkSelect.SelectedIndexChanged += new System.EventHandler(this.chkSelect_SelectedIndexChanged);
            // 
            // cmbTable
            // 
            this.cmbTable.FormattingEnabled = true;
            this.cmbTable.Location = new System.Drawing.Point(46, 186);
            this.cmbTable.Name = "cmbTable";
            this.cmbTable.Size = new System.Drawing.Size(725, 20);
            this.cmbTable.TabIndex = 1;
            this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.cmbTable_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 191);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "from";
            // 
            // fmDefExcuteSQL_Select
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 600);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "fmDefExcuteSQL_Select";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "定制SQL语句-Select定制";
            this.Load += new System.EventHandler(this.fmDefExcuteSQL_Select_Load);
            this.Shown += new System.EventHandler(this.fmDefExcuteSQL_Select_Shown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtPreview;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckedListBox chkSelect;
        private System.Windows.Forms.ComboBox cmbTable;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gpbDefineWhere;
        private System.Windows.Forms.ComboBox cmbADODS;
        private System.Windows.Forms.Label label1;
    }
}

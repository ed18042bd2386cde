using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class ucRight : UserControl
    {
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.CheckBox chbDWrite;
        private System.Windows.Forms.CheckBox chbDDelete;
        private System.Windows.Forms.CheckBox chbDRead;
        private System.Windows.Forms.CheckBox chbDFWrite;
        private System.Windows.Forms.CheckBox chbDCreate;
        private System.Windows.Forms.CheckBox chbDNone;
        private System.Windows.Forms.CheckBox chbDFRead;
        private System.Windows.Forms.CheckBox chbDCntrl;
        private System.Windows.Forms.CheckBox chbDFull;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.CheckBox chbPNone;
        private System.Windows.Forms.CheckBox chbPCreate;
        private System.Windows.Forms.CheckBox chbPDelete;
        private System.Windows.Forms.CheckBox chbPRead;
        private System.Windows.Forms.CheckBox chbPWrite;
        private System.Windows.Forms.CheckBox chbPCntrl;
        private System.Windows.Forms.CheckBox chbPFull;

        private MELNOVO.CDMS.Server.Right m_right=new MELNOVO.CDMS.Server.Right(0);

        private System.ComponentModel.IContainer components = null;

        public ucRight()
        {
            InitializeComponent();
            RegisterEventHandler();
            m_right.mask = 0;
            this.CheckControlState();
        }
        public ucRight(int mask)
        {
            InitializeComponent();
            RegisterEventHandler();
            m_right.mask = mask;
            this.CheckControlState();
        }
        void RegisterEventHandler()
        {
            this.chbDWrite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDDelete.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDRead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDFWrite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDCreate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDNone.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDFRead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDCntrl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbDFull.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPNone.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPCreate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPDelete.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPRead.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPWrite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPCntrl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
            this.chbPFull.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBoxMouseClick);
        }
        private void CheckControlState()
        {
            Check_CheckBoxValue();
        }
        private void Check_CheckBoxValue()
        {
            this.chbPCntrl.Checked = m_right.PCntrl;
            this.chbPCreate.Checked = m_right.PCreate;
            this.chbPDelete.Checked = m_right.PDelete;
            this.chbPFull.Checked = m_right.PFull;
            this.chbPNone.Checked = m_right.PNone;
            this.chbPRead.Checked = m_right.PRead;
            this.chbPWrite.Checked = m_right.PWrite;

            this.chbDCntrl.Checked = m_right.DCntrl;
            this.chbDCreate.Checked = m_right.DCreate;
            this.chbDDelete.Checked = m_right.DDelete;
            this.chbDFRead.Checked = m_right.DFRead;
            this.chbDFull.Checked = m_right.DFull;
            this.chbDFWrite.Checked = m_right.DFWrite;
            this.chbDNone.Checked = m_right.DNone;
            this.chbDRead.Checked = m_right.DRead;
            this.chbDWrite.Checked = m_right.DWrite;
        }
        public int Mask
        {

            get
            {
                return m_right.mask;
            }
            set
            {
                m_right.mask = value;
                CheckControlState();
            }
        }
        private void CheckBoxMouseClick(object sender, MouseEventArgs e)
        {
            if (!(sender is CheckBox)) return;
            CheckBox checkBox = sender as CheckBox;
            checkBox.Checked = !checkBox.Checked;
            string propertyName = checkBox.Name.Substring(3);//如chbPCreate     对应属性名PCreate
            System.Reflection.PropertyInfo pi = typeof(MELNOVO.CDMS.Server.Right).GetProperty(propertyName);
            if (pi == null) return;
            pi.SetValue(this.m_right, checkBox.Checked, null);
            CheckControlState();
        }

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
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.chbDWrite = new System.Windows.Forms.CheckBox();
            this.chbDDelete = new System.Windows.Forms.CheckBox();
            this.chbDRead = new System.Windows.Forms.CheckBox();
            this.chbDFWrite = new System.Windows.Forms.CheckBox();
            this.chbDCreate = new System.Windows.Forms.CheckBox();
            this.chbDNone = new System.Windows.Forms.CheckBox();
            this.chbDFRead = new System.Windows.Forms.CheckBox();
            this.chbDCntrl = new System.Windows.Forms.CheckBox();
            this.chbDFull = new System.Windows.Forms.CheckBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.chbPNone = new System.Windows.Forms.CheckBox();
            this.chbPCreate = new System.Windows.Forms.CheckBox();
            this.chbPDelete = new System.Windows.Forms.CheckBox();
            this.chbPRead = new System.Windows.Forms.CheckBox();
            this.chbPWrite = new System.Windows.Forms.CheckBox();
            this.chbPCntrl = new System.Windows.Forms.CheckBox();
            this.chbPFull = new System.Windows.Forms.CheckBox();
            this.groupBox15.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.SuspendLayout();

            this.groupBox15.Controls.Add(this.chbDWrite);
            this.groupBox15.Controls.Add(this.chbDDelete);
            this.groupBox15.Controls.Add(this.chbDRead);
            this.groupBox15.Controls.Add(this.chbDFWrite);
            this.groupBox15.Controls.Add(this.chbDCreate);
            this.groupBox15.Controls.Add(this.chbDNone);
            this.groupBox15.Controls.Add(this.chbDFRead);
            this.groupBox15.Controls.Add(this.chbDCntrl);
            this.groupBox15.Controls.Add(this.chbDFull);
            this.groupBox15.Location = new System.Drawing.Point(328, 2);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(304, 94);
            this.groupBox15.TabIndex = 3;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "文档权限";

            this.chbDWrite.AutoCheck = false;
            this.chbDWrite.AutoSize = true;
            this.chbDWrite.Location = new System.Drawing.Point(225, 42);
            this.chbDWrite.Name = "chbDWrite";
            this.chbDWrite.Size = new System.Drawing.Size(60, 16);
            this.chbDWrite.TabIndex = 15;
            this.chbDWrite.Text = "写属性";
            this.chbDWrite.UseVisualStyleBackColor = true;

            this.chbDDelete.AutoCheck = false;
            this.chbDDelete.AutoSize = true;
            this.chbDDelete.Location = new System.Drawing.Point(120, 64);
            this.chbDDelete.Name = "chbDDelete";
            this.chbDDelete.Size = new System.Drawing.Size(72, 16);
            this.chbDDelete.TabIndex = 13;
            this.chbDDelete.Text = "删除文件";
            this.chbDDelete.UseVisualStyleBackColor = true;

            this.chbDRead.AutoCheck = false;
            this.chbDRead.AutoSize = true;
            this.chbDRead.Location = new System.Drawing.Point(225, 20);
            this.chbDRead.Name = "chbDRead";
            this.chbDRead.Size = new System.Drawing.Size(60, 16);
            this.chbDRead.TabIndex = 12;
            this.chbDRead.Text = "读属性";
            this.chbDRead.UseVisualStyleBackColor = true;

            this.chbDFWrite.AutoCheck = false;
            this.chbDFWrite.AutoSize = true;
            this.chbDFWrite.Location = new System.Drawing.Point(18, 64);
            this.chbDFWrite.Name = "chbDFWrite";
            this.chbDFWrite.Size = new System.Drawing.Size(60, 16);
            this.chbDFWrite.TabIndex = 11;
            this.chbDFWrite.Text = "写文件";
            this.chbDFWrite.UseVisualStyleBackColor = true;

            this.chbDCreate.AutoCheck = false;
            this.chbDCreate.AutoSize = true;
            this.chbDCreate.Location = new System.Drawing.Point(120, 42);
            this.chbDCreate.Name = "chbDCreate";
            this.chbDCreate.Size = new System.Drawing.Size(72, 16);
            this.chbDCreate.TabIndex = 14;
            this.chbDCreate.Text = "创建文件";
            this.chbDCreate.UseVisualStyleBackColor = true;

            this.chbDNone.AutoCheck = false;
            this.chbDNone.AutoSize = true;
            this.chbDNone.Location = new System.Drawing.Point(225, 64);
            this.chbDNone.Name = "chbDNone";
            this.chbDNone.Size = new System.Drawing.Size(72, 16);
            this.chbDNone.TabIndex = 10;
            this.chbDNone.Text = "没有权限";
            this.chbDNone.UseVisualStyleBackColor = true;

            this.chbDFRead.AutoCheck = false;
            this.chbDFRead.AutoSize = true;
            this.chbDFRead.Location = new System.Drawing.Point(18, 42);
            this.chbDFRead.Name = "chbDFRead";
            this.chbDFRead.Size = new System.Drawing.Size(60, 16);
            this.chbDFRead.TabIndex = 9;
            this.chbDFRead.Text = "读文件";
            this.chbDFRead.UseVisualStyleBackColor = true;

            this.chbDCntrl.AutoCheck = false;
            this.chbDCntrl.AutoSize = true;
            this.chbDCntrl.Location = new System.Drawing.Point(120, 20);
            this.chbDCntrl.Name = "chbDCntrl";
            this.chbDCntrl.Size = new System.Drawing.Size(72, 16);
            this.chbDCntrl.TabIndex = 8;
            this.chbDCntrl.Text = "修改权限";
            this.chbDCntrl.UseVisualStyleBackColor = true;

            this.chbDFull.AutoCheck = false;
            this.chbDFull.AutoSize = true;
            this.chbDFull.Location = new System.Drawing.Point(18, 20);
            this.chbDFull.Name = "chbDFull";
            this.chbDFull.Size = new System.Drawing.Size(72, 16);
            this.chbDFull.TabIndex = 6;
            this.chbDFull.Text = "完全控制";
            this.chbDFull.UseVisualStyleBackColor = true;

            this.groupBox16.Controls.Add(this.chbPNone);
            this.groupBox16.Controls.Add(this.chbPCreate);
            this.groupBox16.Controls.Add(this.chbPDelete);
            this.groupBox16.Controls.Add(this.chbPRead);
            this.groupBox16.Controls.Add(this.chbPWrite);
            this.groupBox16.Controls.Add(this.chbPCntrl);
            this.groupBox16.Controls.Add(this.chbPFull);
            this.groupBox16.Location = new System.Drawing.Point(1, 2);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(321, 94);
            this.groupBox16.TabIndex = 2;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "目录权限";

            this.chbPNone.AutoCheck = false;
            this.chbPNone.AutoSize = true;
            this.chbPNone.Location = new System.Drawing.Point(230, 20);
            this.chbPNone.Name = "chbPNone";
            this.chbPNone.Size = new System.Drawing.Size(72, 16);
            this.chbPNone.TabIndex = 7;
            this.chbPNone.Text = "没有权限";
            this.chbPNone.UseVisualStyleBackColor = true;

            this.chbPCreate.AutoCheck = false;
            this.chbPCreate.AutoSize = true;
            this.chbPCreate.Location = new System.Drawing.Point(124, 42);
            this.chbPCreate.Name = "chbPCreate";
            this.chbPCreate.Size = new System.Drawing.Size(72, 16);
            this.chbPCreate.TabIndex = 5;
            this.chbPCreate.Text = "创建目录";
            this.chbPCreate.UseVisualStyleBackColor = true;

            this.chbPDelete.AutoCheck = false;
            this.chbPDelete.AutoSize = true;
            this.chbPDelete.Location = new System.Drawing.Point(124, 64);
            this.chbPDelete.Name = "chbPDelete";
            this.chbPDelete.Size = new System.Drawing.Size(72, 16);
            this.chbPDelete.TabIndex = 4;
            this.chbPDelete.Text = "删除目录";
            this.chbPDelete.UseVisualStyleBackColor = true;

            this.chbPRead.AutoCheck = false;
            this.chbPRead.AutoSize = true;
            this.chbPRead.Location = new System.Drawing.Point(18, 42);
            this.chbPRead.Name = "chbPRead";
            this.chbPRead.Size = new System.Drawing.Size(60, 16);
            this.chbPRead.TabIndex = 3;
            this.chbPRead.Text = "读目录";
            this.chbPRead.UseVisualStyleBackColor = true;

            this.chbPWrite.AutoCheck = false;
            this.chbPWrite.AutoSize = true;
            this.chbPWrite.Location = new System.Drawing.Point(18, 64);
            this.chbPWrite.Name = "chbPWrite";
            this.chbPWrite.Size = new System.Drawing.Size(60, 16);
            this.chbPWrite.TabIndex = 2;
            this.chbPWrite.Text = "写目录";
            this.chbPWrite.UseVisualStyleBackColor = true;

            this.chbPCntrl.AutoCheck = false;
            this.chbPCntrl.AutoSize = true;
            this.chbPCntrl.Location = new System.Drawing.Point(124, 20);
            this.chbPCntrl.Name = "chbPCntrl";
            this.chbPCntrl.Size = new System.Drawing.Size(72, 16);
            this.chbPCntrl.TabIndex = 1;
            this.chbPCntrl.Text = "修改权限";
            this.chbPCntrl.UseVisualStyleBackColor = true;

            this.chbPFull.AutoCheck = false;
            this.chbPFull.AutoSize = true;
            this.chbPFull.Location = new System.Drawing.Point(18, 20);
            this.chbPFull.Name = "chbPFull";
            this.chbPFull.Size = new System.Drawing.Size(72, 16);
            this.chbPFull.TabIndex = 0;
            this.chbPFull.Text = "完全控制";
            this.chbPFull.UseVisualStyleBackColor = true;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox15);
            this.Controls.Add(this.groupBox16);
            this.Name = "ucRight";
            this.Size = new System.Drawing.Size(632, 99);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

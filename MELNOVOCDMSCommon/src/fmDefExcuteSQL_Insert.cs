using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    //defExcuteSql的Insert定制窗口
    public class fmDefExcuteSQL_Insert : Form, IObserver
    {
        private DBSource m_source;
        private ADOCon m_adocon;
        private DataBaseTable m_table;
        private string m_sql;//定制后的sql
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmbTable;
        private System.Windows.Forms.Label label1;
        private GroupBox groupBox2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gpbInsert;
        private TextBox txtPreview;
        private Label label2;
        private ComboBox cmbADODS;
        private UserControlField m_sentence = new UserControlField();
        private System.ComponentModel.IContainer components = null;

        private fmDefExcuteSQL_Insert()
        {
            InitializeComponent();
        }
        public fmDefExcuteSQL_Insert(DBSource source)
            : this()
        {
            m_source = source;
            m_sentence.Source = m_source;
            m_sentence.AddObserver(this);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbADODS = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gpbInsert = new System.Windows.Forms.GroupBox();
            this.cmbTable = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtPreview = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbADODS);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.gpbInsert);
            this.groupBox1.Controls.Add(this.cmbTable);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(25, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(800, 392);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "定制";
            // 
            // cmbADODS
            // 
            this.cmbADODS.FormattingEnabled = true;
            this.cmbADODS.Location = new System.Drawing.Point(97, 20);
            this.cmbADODS.Name = "cmbADODS";
            this.cmbADODS.Size = new System.Drawing.Size(689, 20);
            this.cmbADODS.TabIndex = 14;
            this.cmbADODS.SelectedIndexChanged += new System.EventHandler(this.cmbADODS_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "ADO数据源";
            // 
            // gpbInsert
            // 
            this.gpbInsert.Location = new System.Drawing.Point(18, 80);
            this.gpbInsert.Name = "gpbInsert";
            this.gpbInsert.Size = new System.Drawing.Size(768, 299);
            this.gpbInsert.TabIndex = 3;
            this.gpbInsert.TabStop = false;
            this.gpbInsert.Text = "字段名/字段值定制";
            // 
            // cmbTable
            // 
            this.cmbTable.FormattingEnabled = true;
            this.cmbTable.Location = new System.Drawing.Point(97, 52);
            this.cmbTable.Name = "cmbTable";
            this.cmbTable.Size = new System.Drawing.Size(689, 20);
            this.cmbTable.TabIndex = 1;
            this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.cmbTable_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "insert into";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtPreview);
            this.groupBox2.Location = new System.Drawing.Point(25, 408);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(800, 130);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "预览";
            // 
            // txtPreview
            // 
            this.txtPreview.Location = new System.Drawing.Point(18, 17);
            this.txtPreview.Multiline = true;
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.Size = new System.Drawing.Size(768, 99);
            this.txtPreview.TabIndex = 0;
            this.txtPreview.TextChanged += new System.EventHandler(this.txtPreview_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(609, 548);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(736, 546);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // fmDefExcuteSQL_Insert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 580);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "fmDefExcuteSQL_Insert";
            this.Text = "定制SQL语句-Insert定制";
            this.Load += new System.EventHandler(this.fmDefExcuteSQL_Insert_Load);
            this.Shown += new System.EventHandler(this.fmDefExcuteSQL_Insert_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem can be null while the combo only holds typed text; the exception is
                // swallowed and the grid is cleared.
                m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(), m_adocon);

                m_sentence.Table = m_table;
                m_sentence.AddRows();
                // Switching tables throws away the old statement; OK stays disabled until the grid
                // produces new SQL.
                txtPreview.Text = "";
            }
            catch
            {
                m_table = null;
                m_sentence.Table = m_table;
                m_sentence.AddRows();
                txtPreview.Text = "";
                return;
            }
        }

        //窗口装载事件
        private void fmDefExcuteSQL_Insert_Load(object sender, EventArgs e)
        {
            // Order matters: the data source must be loaded first so the connection exists, then
            // the table list, then the field grid built from the chosen table.
            AssistFun.LoadItemsForADOCombox(m_source, cmbADODS, null);
            m_adocon = AssistFun.GetADOConFromConnectString(m_source, cmbADODS.Text.Trim());

            AssistFun.InitializeComboOfTable(cmbTable, m_adocon);

            System.Drawing.Size size = new System.Drawing.Size(748, 265);
            m_sentence.Size = size;
            m_sentence.DGVSize = size;
            m_sentence.RowHeaderWidth = 18;
            m_sentence.ColumnFieldCheckedWidth = 70;
            m_sentence.ColumnFieldNameWidth = 280;
            m_sentence.ColumnFieldValueWidth = 290;
            m_sentence.CloumnFieldTempWidth = 70;
            gpbInsert.Controls.Add(m_sentence);
            m_sentence.Location = new System.Drawing.Point(10, 20);//add control

            // The grid is built only after it has been sized and added to gpbInsert. If GetTable
            // throws here, nothing catches it, unlike in the change handlers.
            m_table = AssistFun.GetTable(cmbTable.Text.Trim(), m_adocon);
            m_sentence.Table = m_table;
            m_sentence.AddRows();

            // The preview is still empty at this point, so OK normally starts off disabled until
            // RefreshSQL or Shown fills in the text.
            if (txtPreview.Text.Trim().Length > 0)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// Called back through IObserver when the field grid changes. For example, table T with
        /// column part "(a) values ('1')" gives "insert into T (a) values ('1')".
        /// </summary>
        public void RefreshSQL()
        {
            string columnContent = m_sentence.MakeInsertSQL();
            string insertStr = "insert into " + cmbTable.Text.Trim() + " " + columnContent;

            txtPreview.Text = insertStr;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_sql = "";
            // The text is taken from the preview, so manual edits in the preview are what gets
            // returned, not the regenerated SQL.
            m_sql = txtPreview.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_sql = "";
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public string GetInsertSql()//返回当前窗口创建的SQL语句
        {
            return m_sql; //定制后的sql
        }

        public ADOCon GetADOCon()
        {
            return m_adocon;
        }

        private void cmbADODS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_adocon = AssistFun.GetADOConFromConnectString(m_source, cmbADODS.Text.Trim());

                AssistFun.InitializeComboOfTable(cmbTable, m_adocon);

                // With no tables the grid is cleared by passing a null table instead of reading
                // SelectedItem.
                if (cmbTable.Items.Count > 0)
                {
                    m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(), m_adocon);
                }
                else
                {
                    m_table = null;
                }

                m_sentence.Table = m_table;
                m_sentence.AddRows();
                txtPreview.Text = "";
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// OK is enabled only while the preview holds non-blank text, so an empty statement cannot
        /// be returned.
        /// </summary>
        private void txtPreview_TextChanged(object sender, EventArgs e)
        {
            if (txtPreview.Text.Trim().Length > 0)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        //属性
        public String InsertSQL
        {
            get { return m_sql; }
            set { m_sql = value; }
        }

        /// <summary>
        /// Runs after Load, so the combo boxes are already filled before the saved SQL in m_sql is
        /// mapped back onto them. If the SQL cannot be parsed, or any step throws, the raw SQL is
        /// shown in the preview so it can still be edited.
        /// </summary>
        private void fmDefExcuteSQL_Insert_Shown(object sender, EventArgs e)
        {
            try
            {
                SQLParser parser = new SQLParser();
                if (!parser.Parse(m_sql))
                {
                    txtPreview.Text = m_sql;
                    return;
                }
                //库
                string adoDS = parser.ADOCode;
                // Data source items are matched by prefix: an item is chosen when it starts with
                // the parsed code, ignoring case. j is declared outside the loop so the check
                // below can tell whether any item matched.
                int j = 0; for (j = 0; j < cmbADODS.Items.Count; j++)
                {
                    if ((cmbADODS.Items[j] as string).ToLower().IndexOf(adoDS.ToLower()) == 0)
                    {
                        // Setting SelectedIndex raises cmbADODS_SelectedIndexChanged, which
                        // reloads the table list and clears the preview before the table is
                        // matched below.
                        cmbADODS.SelectedIndex = j;
                        break;
                    }
                }
                // No item matched, so the parsed code is shown as free text in the combo box.
                if (j >= cmbADODS.Items.Count)
                {
                    cmbADODS.Text = adoDS;
                }

                //表

                string sTable = parser.TableName;
                // The loop stops at the first match, so j equals Items.Count afterwards only when
                // no item matched; the check below then writes sTable into the combo text.
                for (j = 0; j < cmbTable.Items.Count; j++)
                {
                    if ((cmbTable.Items[j] as string).ToLower().Trim() == sTable.ToLower().Trim())
                    {
                        cmbTable.SelectedIndex = j;
                        break;
                    }
                }
                if (j >= cmbTable.Items.Count)
                {
                    cmbTable.Text = sTable;
                }
                // The preview starts at the first case-insensitive match of the parsed statement
                // type, so any text before it in the saved SQL is dropped; if the type is not
                // found, Substring throws and the catch shows the whole saved SQL instead.
                txtPreview.Text = m_sql.Substring(m_sql.IndexOf(parser.SQLType, System.StringComparison.OrdinalIgnoreCase));

                m_sentence.SetDataGridView(parser);
            }
            catch
            {
                txtPreview.Text = m_sql;
            }

        }
        
       
    }

    public class fmSelString : Form
    {
        private List<string> selStrings = null;
        private System.Windows.Forms.ListView lvStrings;
        private System.Windows.Forms.ListView lvSelStrings;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btAddSel;
        private System.Windows.Forms.Button btDelSel;
        public System.Windows.Forms.Button BTN_DataSource;
        private System.ComponentModel.IContainer components = null;

        private bool bCanSelMul = true;//是否多选

        public fmSelString()
        {
            InitializeComponent();
        }
        /// <summary>
        /// bCanSelMul is stored, but the list views are not limited by it here.
        /// </summary>
        public fmSelString(List<string> allStringList, List<string> selStringList, bool bCanSelMul)
            : this()
        {
            this.bCanSelMul = bCanSelMul;
            SetThisFormData(allStringList, selStringList, bCanSelMul);
        }



        private void InitializeComponent()
        {
            this.lvStrings = new System.Windows.Forms.ListView();
            this.lvSelStrings = new System.Windows.Forms.ListView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btAddSel = new System.Windows.Forms.Button();
            this.btDelSel = new System.Windows.Forms.Button();
            this.BTN_DataSource = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvStrings
            // 
            this.lvStrings.HideSelection = false;
            this.lvStrings.Location = new System.Drawing.Point(6, 20);
            this.lvStrings.Name = "lvStrings";
            this.lvStrings.Size = new System.Drawing.Size(313, 339);
            this.lvStrings.TabIndex = 0;
            this.lvStrings.UseCompatibleStateImageBehavior = false;
            this.lvStrings.View = System.Windows.Forms.View.List;
            this.lvStrings.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDBClickAllStringsLV);
            // 
            // lvSelStrings
            // 
            this.lvSelStrings.HideSelection = false;
            this.lvSelStrings.Location = new System.Drawing.Point(15, 20);
            this.lvSelStrings.Name = "lvSelStrings";
            this.lvSelStrings.Size = new System.Drawing.Size(305, 339);
            this.lvSelStrings.TabIndex = 1;
            this.lvSelStrings.UseCompatibleStateImageBehavior = false;
            this.lvSelStrings.View = System.Windows.Forms.View.List;
            this.lvSelStrings.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDBClickSelStringsLV);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(619, 385);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnClose);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(498, 385);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OnOk);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvSelStrings);
            this.groupBox1.Location = new System.Drawing.Point(374, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(326, 365);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "已选数据";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lvStrings);
            this.groupBox2.Location = new System.Drawing.Point(4, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(329, 365);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "可选数据";
            // 
            // btAddSel
            // 
            this.btAddSel.Location = new System.Drawing.Point(331, 115);
            this.btAddSel.Name = "btAddSel";
            this.btAddSel.Size = new System.Drawing.Size(44, 47);
            this.btAddSel.TabIndex = 6;
            this.btAddSel.Text = ">>";
            this.btAddSel.UseVisualStyleBackColor = true;
            this.btAddSel.Click += new System.EventHandler(this.btAddSel_Click);
            // 
            // btDelSel
            // 
            this.btDelSel.Location = new System.Drawing.Point(331, 204);
            this.btDelSel.Name = "btDelSel";
            this.btDelSel.Size = new System.Drawing.Size(43, 48);
            this.btDelSel.TabIndex = 7;
            this.btDelSel.Text = "<<";
            this.btDelSel.UseVisualStyleBackColor = true;
            this.btDelSel.Click += new System.EventHandler(this.btDelSel_Click);
            // 
            // BTN_DataSource
            // 
            this.BTN_DataSource.Location = new System.Drawing.Point(93, 381);
            this.BTN_DataSource.Name = "BTN_DataSource";
            this.BTN_DataSource.Size = new System.Drawing.Size(98, 26);
            this.BTN_DataSource.TabIndex = 8;
            this.BTN_DataSource.Text = "数据来源";
            this.BTN_DataSource.UseVisualStyleBackColor = true;
            this.BTN_DataSource.Visible = false;
            // 
            // fmSelString
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(709, 417);
            this.Controls.Add(this.BTN_DataSource);
            this.Controls.Add(this.btDelSel);
            this.Controls.Add(this.btAddSel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "fmSelString";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择数据";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>选择的项 </summary>
        public List<string> SelStrings
        {
            get
            {
                // An empty selection is reported as null, so callers only have to test for null,
                // whether the user cancelled or chose nothing.
                if (selStrings == null || selStrings.Count <= 0) { return null; }
                else return selStrings;
            }
        }
        /// <summary>
        /// Unlike the other branches, the selected list here is not checked for duplicates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void SetThisFormData(List<string> allStringList, List<string> selStringList, bool bCanSelMul)
        {
            try
            {
                if (allStringList != null && allStringList.Count > 0)
                {
                    foreach (string str in allStringList)
                    {
                        // Items already in the selected list are left out of the available list,
                        // so one text appears on one side only. The check uses the trimmed text
                        // against the selected entries as given.
                        if (selStringList != null && selStringList.Contains(str.Trim())) continue;

                        ListViewItem item = new ListViewItem(str.Trim());
                        this.lvStrings.Items.Add(item);
                    }
                }

                if (selStringList != null && selStringList.Count > 0)
                {
                    foreach (string str in selStringList)
                    {
                        ListViewItem item = new ListViewItem(str.Trim());
                        this.lvSelStrings.Items.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnMouseDBClickAllStringsLV(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Left) { return; }//左
                ListViewHitTestInfo info = this.lvStrings.HitTest(e.Location);
                if (info == null || info.Item == null) return;

                string itemStr = info.Item.Text;
                if (IsStringSelected(itemStr)) { return; }

                ListViewItem item = new ListViewItem(itemStr);
                lvSelStrings.Items.Add(item);
                this.lvStrings.Items.Remove(info.Item);

            }
            catch (Exception)
            {

            }
        }

        private void OnMouseDBClickSelStringsLV(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Left) { return; }
                ListViewHitTestInfo info = this.lvSelStrings.HitTest(e.Location);
                if (info == null || info.Item == null) return;
                // The same ListViewItem instance is moved back rather than copied, so it must be
                // removed from this list before it can be added to the other one.
                this.lvSelStrings.Items.Remove(info.Item);
                // The check runs after the removal, so it compares only against the available
                // list.
                if (!IsStringInAllStringList(info.Item.Text.Trim()))
                    this.lvStrings.Items.Add(info.Item);


            }
            catch (Exception)
            {

            }
        }

        /// <summary>是否已选择此字符串</summary>
        private bool IsStringSelected(string str)
        {
            try
            {
                bool bHave = false;
                if (lvSelStrings.Items.Count > 0)
                {
                    foreach (ListViewItem singItem in this.lvSelStrings.Items)
                    {
                        if (singItem.Text.Trim() == str.Trim())
                        {
                            bHave = true; break;
                        }
                    }
                }
                return bHave;

            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool IsStringInAllStringList(string str)
        {
            try
            {
                bool bHave = false;
                if (this.lvStrings.Items.Count > 0)
                {
                    foreach (ListViewItem singItem in this.lvStrings.Items)
                    {
                        if (singItem.Text.Trim() == str.Trim())
                        {
                            bHave = true; break;
                        }
                    }
                }
                return bHave;

            }
            catch
            {

                return false;
            }
        }

        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                if (lvSelStrings.Items.Count > 0)
                {
                    foreach (ListViewItem singItem in lvSelStrings.Items)
                    {
                        // Created lazily; if nothing is selected it stays null and SelStrings
                        // returns null. Trimmed duplicates are stored only once.
                        if (selStrings == null) selStrings = new List<string>();
                        if (!selStrings.Contains(singItem.Text.Trim()))
                        {
                            selStrings.Add(singItem.Text.Trim());
                        }
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Cancel clears any earlier result, so SelStrings then returns null.
            selStrings = null;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btAddSel_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvStrings.SelectedItems != null && lvStrings.SelectedItems.Count > 0)
                {
                    int ItemCount = lvStrings.SelectedItems.Count;
                    for (int i = 0; i < ItemCount; i++)
                    {
                        if (lvStrings.SelectedItems == null ||
                            lvStrings.SelectedItems.Count <= 0) continue;

                        ListViewItem itemC = lvStrings.SelectedItems[0];

                        // A text that is already in the selected list is only removed from the
                        // available side, so the selected list never holds it twice.
                        if (IsStringSelected(itemC.Text.Trim()))
                            lvStrings.Items.Remove(itemC);
                        else
                        {
                            ListViewItem item = new ListViewItem(itemC.Text);
                            lvSelStrings.Items.Add(item);
                            lvStrings.Items.Remove(itemC);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        private void btDelSel_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvSelStrings.SelectedItems != null && lvSelStrings.SelectedItems.Count > 0)
                {
                    int ItemCount = lvSelStrings.SelectedItems.Count;
                    for (int i = 0; i < ItemCount; i++)
                    {
                        if (lvSelStrings.SelectedItems == null ||
                            lvSelStrings.SelectedItems.Count <= 0) continue;
                        ListViewItem itemC = lvSelStrings.SelectedItems[0];

                        // Mirror of adding: if the text is already available, it is only dropped
                        // from the selected side.
                        if (IsStringInAllStringList(itemC.Text.Trim()))
                            lvSelStrings.Items.Remove(itemC);
                        else
                        {
                            ListViewItem item = new ListViewItem(itemC.Text);
                            this.lvStrings.Items.Add(item);
                            lvSelStrings.Items.Remove(itemC);
                        }
                    }
                }
            }
            catch
            {
            }
        }


    }


}

/*
 * Dialog that builds a "delete from <table> <where>" statement. The user picks an ADO data source,
 * a table from it and where-conditions in an embedded UserControlWhereSentence, and the statement
 * appears in an editable preview. The form registers as observer of the where control, and
 * RefreshSQL rebuilds the preview from the table box and the control's where text. Load fills the
 * combos and grid; Shown then parses any statement preset through DeleteSQL back into those
 * controls, so DeleteSQL must be set before the dialog is shown. OK keeps the trimmed preview for
 * GetDeleteSql; Cancel clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public class fmDefExcuteSQL_Delete : Form, IObserver
    {
        private System.Windows.Forms.GroupBox gpbDefine;
        private System.Windows.Forms.GroupBox gpbPreview;
        private System.Windows.Forms.TextBox txtPreview;
        private System.Windows.Forms.ComboBox cmbTable;
        private System.Windows.Forms.Label lbDelete;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Built with the form but placed inside gpbDefineWhere only during Load; the constructor
        /// has already given it the data source and observer.
        /// </summary>
        private UserControlWhereSentence m_wheresentence = new UserControlWhereSentence();



        private MELNOVO.CDMS.Server.DBSource m_source;
        private MELNOVO.CDMS.Server.ADOCon m_adocon;
        private MELNOVO.CDMS.Server.DataBaseTable m_table;
        /// <summary>
        /// Holds the preset statement until Shown parses it, then the result: the preview text
        /// after OK, or empty after Cancel.
        /// </summary>
        private string m_sql;
        private GroupBox gpbDefineWhere;
        private ComboBox cmbADODS;
        private Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gpbDefine = new System.Windows.Forms.GroupBox();
            this.cmbADODS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbTable = new System.Windows.Forms.ComboBox();
            this.lbDelete = new System.Windows.Forms.Label();
            this.gpbDefineWhere = new System.Windows.Forms.GroupBox();
            this.gpbPreview = new System.Windows.Forms.GroupBox();
            this.txtPreview = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gpbDefine.SuspendLayout();
            this.gpbPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbDefine
            // 
            this.gpbDefine.Controls.Add(this.cmbADODS);
            this.gpbDefine.Controls.Add(this.label1);
            this.gpbDefine.Controls.Add(this.cmbTable);
            this.gpbDefine.Controls.Add(this.lbDelete);
            this.gpbDefine.Controls.Add(this.gpbDefineWhere);
            this.gpbDefine.Location = new System.Drawing.Point(25, 10);
            this.gpbDefine.Name = "gpbDefine";
            this.gpbDefine.Size = new System.Drawing.Size(800, 392);
            this.gpbDefine.TabIndex = 0;
            this.gpbDefine.TabStop = false;
            this.gpbDefine.Text = "定制";
            // 
            // cmbADODS
            // 
            this.cmbADODS.FormattingEnabled = true;
            this.cmbADODS.Location = new System.Drawing.Point(95, 21);
            this.cmbADODS.Name = "cmbADODS";
            this.cmbADODS.Size = new System.Drawing.Size(690, 20);
            this.cmbADODS.TabIndex = 8;
            this.cmbADODS.SelectedIndexChanged += new System.EventHandler(this.cmbADODS_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "ADO数据源";
            // 
            // cmbTable
            // 
            this.cmbTable.FormattingEnabled = true;
            this.cmbTable.Location = new System.Drawing.Point(95, 49);
            this.cmbTable.Name = "cmbTable";
            this.cmbTable.Size = new System.Drawing.Size(690, 20);
            this.cmbTable.TabIndex = 1;
            this.cmbTable.SelectedIndexChanged += new System.EventHandler(this.cmbTable_SelectedIndexChanged);
            // 
            // lbDelete
            // 
            this.lbDelete.AutoSize = true;
            this.lbDelete.Location = new System.Drawing.Point(18, 53);
            this.lbDelete.Name = "lbDelete";
            this.lbDelete.Size = new System.Drawing.Size(71, 12);
            this.lbDelete.TabIndex = 0;
            this.lbDelete.Text = "delete from";
            // 
            // gpbDefineWhere
            // 
            this.gpbDefineWhere.Location = new System.Drawing.Point(17, 77);
            this.gpbDefineWhere.Name = "gpbDefineWhere";
            this.gpbDefineWhere.Size = new System.Drawing.Size(768, 299);
            this.gpbDefineWhere.TabIndex = 6;
            this.gpbDefineWhere.TabStop = false;
            this.gpbDefineWhere.Text = "Where定制";
            // 
            // gpbPreview
            // 
            this.gpbPreview.Controls.Add(this.txtPreview);
            this.gpbPreview.Location = new System.Drawing.Point(25, 408);
            this.gpbPreview.Name = "gpbPreview";
            this.gpbPreview.Size = new System.Drawing.Size(800, 130);
            this.gpbPreview.TabIndex = 1;
            this.gpbPreview.TabStop = false;
            this.gpbPreview.Text = "预览";
            // 
            // txtPreview
            // 
            this.txtPreview.Location = new System.Drawing.Point(22, 20);
            this.txtPreview.Multiline = true;
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.Size = new System.Drawing.Size(763, 100);
            this.txtPreview.TabIndex = 0;
            this.txtPreview.TextChanged += new System.EventHandler(this.txtPreview_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(735, 545);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 20);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(634, 547);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 20);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // fmDefExcuteSQL_Delete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 580);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gpbPreview);
            this.Controls.Add(this.gpbDefine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "fmDefExcuteSQL_Delete";
            this.Text = "定制SQL语句-Delete定制";
            this.Load += new System.EventHandler(this.fmDefExcuteSQL_Delete_Load);
            this.Shown += new System.EventHandler(this.fmDefExcuteSQL_Delete_Shown);
            this.gpbDefine.ResumeLayout(false);
            this.gpbDefine.PerformLayout();
            this.gpbPreview.ResumeLayout(false);
            this.gpbPreview.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// The public constructor chains here so the designer controls exist before the where
        /// control is wired.
        /// </summary>
        private fmDefExcuteSQL_Delete()
        {
            InitializeComponent();
        }
        private System.ComponentModel.IContainer components = null;
        public fmDefExcuteSQL_Delete(MELNOVO.CDMS.Server.DBSource source)
            : this()
        {
            m_source = source;
            m_wheresentence.Source = m_source;
            m_wheresentence.AddObserver(this);
        }
        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                // When nothing is selected the previous table and preview are left in place.
                if (cmbTable.SelectedItem == null)
                    return;
                // The table is looked up on the current connection and the where grid is rebuilt
                // for it. Clearing the preview also disables OK through txtPreview_TextChanged.
                m_table = MELNOVO.CDMS.Common.AssistFun.GetTable(cmbTable.SelectedItem.ToString(), m_adocon);
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                ShowTableError(ex);
            }
        }

        private void fmDefExcuteSQL_Delete_Load(object sender, EventArgs e)
        {
            #region fiil个组合框
            // The connection comes from whatever text the ADO combo shows after filling, and the
            // table combo is filled from that connection.
            AssistFun.LoadItemsForADOCombox(m_source, cmbADODS, null);
            m_adocon = AssistFun.GetADOConFromConnectString(m_source, cmbADODS.Text.Trim());
            AssistFun.InitializeComboOfTable(cmbTable, m_adocon);
       

            #endregion

            #region 创建data表格
            // The control and its grid are 748x265, which fits inside gpbDefineWhere (768x299) at
            // offset (10,20): 758 < 768 and 285 < 299.
            Size descrsize = new Size(748, 265);
            m_wheresentence.Size = descrsize;
            m_wheresentence.DGVSize = descrsize;
            m_wheresentence.RowHeaderWidth = 18;
            m_wheresentence.ColumnFieldCheckedWidth = 70;
            m_wheresentence.ColumnFieldLogicalWidth = 70;
            m_wheresentence.ColumnFieldNameWidth = 210;
            m_wheresentence.ColumnFieldOperatorWidth = 70;
            m_wheresentence.ColumnFieldValueWidth = 220;
            m_wheresentence.CloumnFieldTempWidth = 70;
            gpbDefineWhere.Controls.Add(m_wheresentence);
            m_wheresentence.Location = new System.Drawing.Point(10, 20);
            #endregion

            m_table = MELNOVO.CDMS.Common.AssistFun.GetTable(cmbTable.Text.Trim(), m_adocon);
            m_wheresentence.Table = m_table;
            m_wheresentence.AddRows();


            // The preview is normally still empty here, so OK starts disabled until text appears.
            if (txtPreview.Text.Trim().Length > 0)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }
        public void RefreshSQL()
        {
            string strWhere = m_wheresentence.MakeWhereSQL();
            // Uses the combo text, not m_table, so a typed table name goes straight into the
            // statement. Table "T" with an empty where string gives "delete from T ", and the
            // trailing space is trimmed on OK.
            string sql = "delete from " + cmbTable.Text.Trim() + " " + strWhere;
            txtPreview.Text = sql;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_sql = "";
            // The preview is editable, so manual edits are what GetDeleteSql returns.
            m_sql = txtPreview.Text.Trim();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // A statement preset through DeleteSQL is not returned after Cancel.
            m_sql = "";
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        public string GetDeleteSql()
        {
            return m_sql;
        }
        /// <summary>
        /// Returns the last chosen connection, including one selected while Shown restored a preset
        /// statement.
        /// </summary>
        public MELNOVO.CDMS.Server.ADOCon GetADOCon()
        {
            return m_adocon;
        }

        /// <summary>
        /// A table that could not be read leaves the grids empty and the preview cleared, and the
        /// error is shown.
        /// </summary>
        private void ShowTableError(Exception ex)
        {
            m_table = null;
            m_wheresentence.Table = m_table;
            m_wheresentence.AddRows();
            txtPreview.Text = "";
            MessageBox.Show(ex.Message);
        }

        private void cmbADODS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A new source reconnects and refills the tables, then loads the selected table.
                // No tables leaves m_table null and the grid empty. Errors go to ShowTableError.
                m_adocon = AssistFun.GetADOConFromConnectString(m_source, cmbADODS.Text.Trim());
                AssistFun.InitializeComboOfTable(cmbTable, m_adocon);
                if (cmbTable.Items.Count > 0)
                {
                    m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(), m_adocon);
                }
                else
                {
                    m_table = null;
                }
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                ShowTableError(ex);
            }
        }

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
        /// <summary>
        /// Set before ShowDialog so that Shown loads the statement into the controls.
        /// </summary>
        public string DeleteSQL
        {
            get
            {
                return m_sql;
            }

            set
            {
                m_sql = value;
            }
        }
        private void fmDefExcuteSQL_Delete_Shown(object sender, EventArgs e)
        {
            try
            {
                #region 解析sql语句
                SQLParser sqlparse = new SQLParser();
                // Text that does not parse is shown raw, and the controls keep the choices made in
                // Load.
                if (!sqlparse.Parse(m_sql))
                {
                    txtPreview.Text = m_sql;
                    return;
                }
                //选择特定of adocon
                string adocode = sqlparse.ADOCode;
                int i = 0;
                for (; i < cmbADODS.Items.Count; i++)
                {
                    // The first ADO entry that starts with the parsed code, ignoring case, wins.
                    // Selecting it runs cmbADODS_SelectedIndexChanged, which refills the table
                    // combo before the table search below. With no match the code is only typed
                    // into the box, without reconnecting.
                    if ((cmbADODS.Items[i] as string).ToLower().IndexOf(adocode.ToLower()) == 0)
                    {
                        cmbADODS.SelectedIndex = i;
                        break;
                    }
                }
                if (i >= cmbADODS.Items.Count)
                    cmbADODS.Text = adocode;
                //选择table
                string tableName = sqlparse.TableName;
                int j = 0;
                // The loop stops at the first match, so j equals the item count afterwards only
                // when no item matched; the table text is then set to the parsed name.
                for (; j < cmbTable.Items.Count; j++)
                {
                    if ((cmbTable.Items[j] as string).ToLower().Trim() == tableName.ToLower().Trim())
                    {
                        cmbTable.SelectedIndex = j;
                        break;
                    }
                }
                if (j >= cmbTable.Items.Count)
                    cmbTable.Text = tableName;
                m_wheresentence.SetDataGridView(sqlparse);
                // Text before the first occurrence of the parsed SQL type, ignoring case, is
                // dropped. If it does not occur, IndexOf gives -1, Substring throws, and the catch
                // shows the raw statement.
                txtPreview.Text = m_sql.Substring(m_sql.IndexOf(sqlparse.SQLType, StringComparison.OrdinalIgnoreCase));
                #endregion

            }
            catch
            {
                // Any failure while restoring leaves the raw statement in the preview, so it can
                // still be edited and accepted.
                txtPreview.Text = m_sql;
            }
        }
    }
}

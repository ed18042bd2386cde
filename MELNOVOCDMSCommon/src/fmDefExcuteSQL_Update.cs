/*
 * Dialog that builds an UPDATE statement from an ADO data source, a table, a SET grid and a WHERE
 * grid, with a preview. The constructor hands the data source to both embedded grid controls and
 * registers the form as their observer, so each edit in either grid calls RefreshSQL, which
 * rebuilds the preview from the table name and the two clauses. Load fills the combos and places
 * the grids; Shown then tries to parse any statement placed in UpdateSQL before the form was shown
 * and restores source, table and grid state from it. OK copies the trimmed preview into m_sql,
 * which GetUpdateSql and UpdateSQL expose; Cancel empties it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class fmDefExcuteSQL_Update : Form,IObserver
    {
        /// <summary>
        /// Private, so the form is only built through the DBSource overload, which wires up the
        /// grids.
        /// </summary>
        private fmDefExcuteSQL_Update()
        {
            InitializeComponent();
        }
        public fmDefExcuteSQL_Update(MELNOVO.CDMS.Server.DBSource source)
            : this()
        {
            // Registering as observer here, before any rows exist, means every later grid change
            // reaches RefreshSQL.
            m_source = source;
            m_wheresentence.Source = m_source;
            m_setsentence.Source = m_source;
            m_setsentence.AddObserver(this);
            m_wheresentence.AddObserver(this);
        }

        #region 窗体事件

        /// <summary>
        /// 根据ado数据源来初始化数据表格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Choosing a table rebuilds both grids, which drops all ticks and values, and
                // clears the preview. With nothing selected the grids are left in place.
                if (cmbTable.SelectedItem == null)
                    return;
                // Table details come from m_adocon, so the connection must already match the
                // chosen data source.
                m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(), m_adocon);
                m_setsentence.Table = m_table;
                m_setsentence.AddRows();
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                ShowTableError(ex);
            }
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fmDefExcuteSQL_Update_Load(object sender, EventArgs e)
        {
            // Order matters: the source combo is filled first, its text picks the connection, and
            // only then can the table combo be filled from that connection.
            AssistFun.LoadItemsForADOCombox(m_source, cmbADODS, null);
            m_adocon = AssistFun.GetADOConFromConnectString(m_source, cmbADODS.Text.Trim());
            AssistFun.InitializeComboOfTable(cmbTable, m_adocon);
            Size DGVsetsentence = new Size(748, 150);
            m_setsentence.Size = DGVsetsentence;
            m_setsentence.DGVSize = DGVsetsentence;
            m_setsentence.RowHeaderWidth = 18;
            m_setsentence.ColumnFieldCheckedWidth = 70;
            m_setsentence.ColumnFieldNameWidth = 280;
            m_setsentence.ColumnFieldValueWidth = 290;
            m_setsentence.CloumnFieldTempWidth = 70;
            gpbSet.Controls.Add(m_setsentence);
            m_setsentence.Location = new System.Drawing.Point(10, 20);
            // The WHERE widths fit inside the grid: 18 + 70 + 210 + 70 + 220 + 70 + 70 = 728 of
            // 748.
            Size DGVwheresentence = new Size(748, 200);
            m_wheresentence.Size = DGVwheresentence;
            m_wheresentence.DGVSize = DGVwheresentence;
            m_wheresentence.RowHeaderWidth = 18;
            m_wheresentence.ColumnFieldCheckedWidth = 70;
            m_wheresentence.ColumnFieldLogicalWidth = 70;
            m_wheresentence.ColumnFieldNameWidth = 210;
            m_wheresentence.ColumnFieldOperatorWidth = 70;
            m_wheresentence.ColumnFieldValueWidth = 220;
            m_wheresentence.CloumnFieldTempWidth = 70;
            gpbWhere.Controls.Add(m_wheresentence);
            m_wheresentence.Location = new System.Drawing.Point(10, 20);
            // Uses cmbTable.Text rather than SelectedItem, so the table comes from whatever the
            // combo shows after it was filled.
            m_table = AssistFun.GetTable(cmbTable.Text.Trim(), m_adocon);
            m_setsentence.Table = m_table;
            m_setsentence.AddRows();
            m_wheresentence.Table = m_table;
            m_wheresentence.AddRows();
            // The preview was just blanked, so the check below always disables OK here; it turns
            // on once a grid change fills the preview.
            txtPreview.Text = "";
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
            string FinalSQL;            //最终生成的SQL语句
            // Both clauses are rebuilt from the grids on each call. Example: table T with clause
            // texts S and W gives "update T S W"; the single spaces are added here, so an empty
            // clause leaves a double or trailing space.
            string tempSet = m_setsentence.MakeSetSQL();
            string tempWhere = m_wheresentence.MakeWhereSQL();
            FinalSQL = "update " + cmbTable.Text.Trim();
            FinalSQL += " " + tempSet + " " + tempWhere;
            txtPreview.Text = FinalSQL;
        }

        /// <summary>
        /// 确定按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_sql = "";
            // The trimmed preview, including anything the user typed into it by hand, becomes the
            // result.
            m_sql = txtPreview.Text.Trim();
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 取消按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel empties m_sql, so a statement passed in through UpdateSQL is not kept.
            m_sql = "";
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public string GetUpdateSql()
        {
            return m_sql;
        }

        public MELNOVO.CDMS.Server.ADOCon GetADOCon()
        {
            // Returns the connection for the source chosen last, for use after the dialog closes.
            return m_adocon;
        }
        /// <summary>
        /// A table that could not be read leaves the grids empty and the preview cleared, and the
        /// error is shown.
        /// </summary>
        private void ShowTableError(Exception ex)
        {
            m_table = null;
            m_setsentence.Table = m_table;
            m_setsentence.AddRows();
            m_wheresentence.Table = m_table;
            m_wheresentence.AddRows();
            txtPreview.Text = "";
            MessageBox.Show(ex.Message);
        }

        private void cmbADODS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching the source refills the table combo and reloads both grids from its
                // selected table; an empty table list clears them.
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
                m_setsentence.Table = m_table;
                m_setsentence.AddRows();
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                ShowTableError(ex);
            }
        }

        /// <summary>
        /// 检查生成sql语句，空则返回false
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPreview_TextChanged(object sender, EventArgs e)
        {
            // Runs on every preview change, from RefreshSQL, Shown or the user's typing, so OK is
            // enabled exactly when the trimmed preview is not blank.
            if (txtPreview.Text.Trim().Length > 0)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }
        #endregion

        #region 变量

        /// <summary>
        /// Both controls are created with the form and placed into the group boxes during Load.
        /// </summary>
        UserControlWhereSentence m_wheresentence = new UserControlWhereSentence();//where 子句
        UserControlField m_setsentence = new UserControlField();//set 子句

        /// <summary>
        /// Input and output of the dialog: set it before showing to edit an existing statement,
        /// read it after OK.
        /// </summary>
        string m_sql;//用来储存，与外界交流
        public string UpdateSQL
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
        MELNOVO.CDMS.Server.DBSource m_source; //ADO数据源
        /// <summary>
        /// Follows the source combo; replaced in Load and whenever the source changes.
        /// </summary>
        MELNOVO.CDMS.Server.ADOCon m_adocon;   //ADO连接
        MELNOVO.CDMS.Server.DataBaseTable m_table;//数据表格

        #endregion

        private void fmDefExcuteSQL_Update_Shown(object sender, EventArgs e)
        {
            try
            {
                // If parsing fails the text is shown as it is, and the combos keep the values Load
                // gave them.
                SQLParser parser = new SQLParser();
                if (!parser.Parse(m_sql))
                {
                    txtPreview.Text = m_sql;
                    return;
                }
                string ADOCode = parser.ADOCode;
                int i = 0;
                for (i = 0; i < cmbADODS.Items.Count; i++)
                {
                    // A source matches when its item text starts with the parsed ADOCode, ignoring
                    // case, and the first match wins; code ab picks AbC over a later abd. With no
                    // match the loop ends with i equal to Items.Count.
                    if ((cmbADODS.Items[i] as string).ToLower().IndexOf(ADOCode.ToLower()) == 0)
                    {
                        cmbADODS.SelectedIndex = i;
                        break;
                    }
                }
                if (i >= cmbADODS.Items.Count) cmbADODS.Text = ADOCode;
                string tableName=parser.TableName;
                for (i = 0; i < cmbTable.Items.Count; i++)
                {
                    if ((cmbTable.Items[i] as string).Trim().ToLower() == tableName.ToLower().Trim())
                    {
                        cmbTable.SelectedIndex = i;
                        break;
                    }
                }
                // With no match the table name is typed into the combo as plain text.
                if (i >= cmbTable.Items.Count) cmbTable.Text = tableName;
                // Any index change above has already rebuilt the grids through the change
                // handlers, so the parsed values written now are not wiped.
                m_setsentence.SetDataGridView(parser);
                m_wheresentence.SetDataGridView(parser);
                // The preview starts at the first occurrence of the statement type word; for "xyz
                // update T set a=1" with type update it becomes "update T set a=1". Setting it
                // also enables OK through TextChanged.
                txtPreview.Text = m_sql.Substring(m_sql.IndexOf(parser.SQLType,StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                // Any failure shows the raw statement instead.
                txtPreview.Text = m_sql;
            }
        }

    }
}

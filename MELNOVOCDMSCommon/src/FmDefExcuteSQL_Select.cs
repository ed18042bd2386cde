/*
 * A dialog for composing a select statement from checked fields, a table and a where clause built
 * in an embedded UserControlWhereSentence. Load fills the ADO data source combo and derives the
 * connection from it. It then fills the table combo for that connection, embeds and sizes the
 * where control, and loads the table's fields into the checklist. Changing the data source or the
 * table reloads the table and resets the where rows, the field list and the preview. RefreshSQL
 * joins the select list, table name and where text into the preview, and non-blank preview text
 * enables OK. A statement set through SelectSQL before showing is parsed on Shown to restore the
 * selections; OK stores the preview text for GetSelectSql.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class fmDefExcuteSQL_Select : Form,IObserver
    {
        /// <summary>
        /// Private, so callers must use the constructor taking a DBSource, which chains here to
        /// create the controls first.
        /// </summary>
        private fmDefExcuteSQL_Select()
        {
            InitializeComponent();
        }

        private void LoadField()
        {
            
        }

        /// <summary>
        /// The controls exist once this() has run; then the where control is bound to the source
        /// and given this form as an observer.
        /// </summary>
        public fmDefExcuteSQL_Select(DBSource source)
            : this() 
        {
            m_source = source;
            m_wheresentence.Source = m_source;
            m_wheresentence.AddObserver(this);
        }

        /// <summary>
        /// "*" is always item 0, followed by the table's field names, or nothing else when there is
        /// no table. Setting SelectedIndex raises SelectedIndexChanged, which calls RefreshSQL;
        /// that is why the callers clear the preview after calling this.
        /// </summary>
        private void AddItemsForCheckListBox() 
        {
            chkSelect.Items.Clear();
            chkSelect.Items.Add("*");
            if (m_table != null)
            {
                foreach (string item in m_table.FieldNameList)
                {
                    chkSelect.Items.Add(item);
                }
            }
            chkSelect.SelectedIndex = 0;
        }

        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Any failure here, including GetTable throwing, goes to the catch, which resets
                // to no table so the form does not keep the previous table's fields.
                m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(),m_adocon);
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                AddItemsForCheckListBox();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                m_table = null;
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                AddItemsForCheckListBox();
                txtPreview.Text = "";
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Order matters: the connection comes from the chosen data source, the tables from that
        /// connection, and the fields from the table in the combo.
        /// </summary>
        private void fmDefExcuteSQL_Select_Load(object sender, EventArgs e)
        {
            //初始化ADODS
            AssistFun.LoadItemsForADOCombox(m_source, cmbADODS, null);
            m_adocon = AssistFun.GetADOConFromConnectString(m_source,cmbADODS.Text.Trim());
            //初始化Table
            AssistFun.InitializeComboOfTable(cmbTable, m_adocon);
            //初始化wheresentence视图
            Size s = new Size(748, 170);
            // The 748x170 control sits at (10,20) inside the 768x206 group box; the widths set
            // below add up to 18+70+70+210+70+220+70 = 728, which fits within 748.
            m_wheresentence.Size = s;
            m_wheresentence.DGVSize = s;
            m_wheresentence.RowHeaderWidth = 18;
            m_wheresentence.ColumnFieldCheckedWidth = 70;
            m_wheresentence.ColumnFieldLogicalWidth = 70;
            m_wheresentence.ColumnFieldNameWidth = 210;
            m_wheresentence.ColumnFieldOperatorWidth = 70;
            m_wheresentence.ColumnFieldValueWidth = 220;
            m_wheresentence.CloumnFieldTempWidth = 70;
            gpbDefineWhere.Controls.Add(m_wheresentence);
            m_wheresentence.Location = new Point(10,20);
            m_table = AssistFun.GetTable(cmbTable.Text.Trim(),m_adocon);
            m_wheresentence.Table = m_table;
            m_wheresentence.AddRows();
            //初始化字段选择checkbox
            AddItemsForCheckListBox();

            // Clears text that the checklist selection may have produced, so OK starts disabled;
            // Shown may refill it afterwards.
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

        //生成select
        private string  MakeSelectSentence()
        {
            // Returns "" when nothing is checked, so RefreshSQL then yields text starting with "
            // from".
            String str = "";
            if (chkSelect.CheckedItems.Count > 0) 
            {
                str = "select ";
                for (int i = 0; i < chkSelect.CheckedItems.Count; i++)
                {
                    // A checked "*" replaces the list, so checked {"*", "id"} gives "select *",
                    // while checked id and name give "select id,name".
                    if (chkSelect.CheckedItems[i].ToString() == "*")
                    {
                        str = "select *";
                        break;
                    }
                    str += chkSelect.CheckedItems[i].ToString();
                    if (i < chkSelect.CheckedItems.Count - 1)
                    {
                        str += ",";
                    }
                }
            }
            return str;
        }

        //刷新sql语句
        public void RefreshSQL() 
        {
            // The where text follows the table name after one space; its content comes from the
            // where control.
            string strWhere = m_wheresentence.MakeWhereSQL();
            string strSelect = MakeSelectSentence();
            //select
            string str = strSelect + " from " + cmbTable.Text.Trim() + " " + strWhere;
            txtPreview.Text = str;
        }

        /// <summary>
        /// Stores the trimmed preview text, including any manual edits, as the result.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_sql = "";
            m_sql = txtPreview.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private String m_sql;

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel clears m_sql, so GetSelectSql and SelectSQL return "" afterwards even if the
            // caller had set SelectSQL.
            m_sql = "";
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        //获取Select定制sql语句
        public string GetSelectSql() 
        {
            return m_sql;
        }


        public ADOCon GetADOCon() 
        { 
            return m_adocon;
        }

        private DBSource m_source;
        private ADOCon m_adocon;
        private DataBaseTable m_table;
        private UserControlWhereSentence m_wheresentence = new UserControlWhereSentence();

        private void chkSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the preview from the items checked at that moment whenever the selection
            // changes.
            RefreshSQL();
        }

        /// <summary>
        /// Reloads the tables for the new connection; on failure it only shows the message, and the
        /// previous table and fields stay in place.
        /// </summary>
        private void cmbADODS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_adocon = AssistFun.GetADOConFromConnectString(m_source,cmbADODS.Text.Trim());
                //初始化这个数据源下的Table
                AssistFun.InitializeComboOfTable(cmbTable, m_adocon);
                // With no tables, the where rows and field list are reset to empty instead of
                // keeping the old source's values.
                if (cmbTable.Items.Count > 0)
                {
                    m_table = AssistFun.GetTable(cmbTable.SelectedItem.ToString(),m_adocon);
                }
                else
                {
                    m_table = null;
                }
                m_wheresentence.Table = m_table;
                m_wheresentence.AddRows();
                AddItemsForCheckListBox();
                txtPreview.Text = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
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

        public string SelectSQL 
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

        /// <summary>
        /// Runs after Load has filled the combos, so the parsed statement can be matched against
        /// them; text the parser rejects is shown as it is.
        /// </summary>
        private void fmDefExcuteSQL_Select_Shown(object sender, EventArgs e)
        {
            try
            {
                SQLParser pSQLPer = new SQLParser();
                if (!pSQLPer.Parse(m_sql))
                {
                    txtPreview.Text = m_sql;
                    return;
                }
                //ADO数据源
                string strAdoCon = pSQLPer.ADOCode;
                int i = 0;
                for (i = 0; i < cmbADODS.Items.Count; i++)
                {
                    // Picks the first data source entry that starts with the parsed ADO code,
                    // ignoring case; if none matches, the code is put into the combo text instead.
                    if ((cmbADODS.Items[i] as string).ToLower().IndexOf(strAdoCon.ToLower())==0)
                    {
                        cmbADODS.SelectedIndex = i;
                        break;
                    }
                }
                if (i >= cmbADODS.Items.Count) cmbADODS.Text = strAdoCon;
                //表
                string strTableName = pSQLPer.TableName;
                for (i = 0; i < cmbTable.Items.Count; i++)
                {
                    if ((cmbTable.Items[i] as string).ToLower().Trim() == strTableName.ToLower().Trim())
                    {
                        // Changing the index raises the table handler, which reloads the where
                        // rows and checklist before the fields below are checked.
                        cmbTable.SelectedIndex = i;
                    }
                }
                if (i >= cmbTable.Items.Count) cmbTable.Text = strTableName;
                //字段
                for (i = 0; i < pSQLPer.SelectField.Count; i++)
                {
                    for(int j =0;j<chkSelect.Items.Count;j++)
                    {
                        // Field names must equal the checklist item text exactly, including case.
                        if (chkSelect.Items[j] as string == (string)pSQLPer.SelectField[i])
                        {
                            chkSelect.SetItemChecked(j, true);
                        }
                    }
                }
                //预览
                txtPreview.Text = m_sql.Substring(m_sql.IndexOf(pSQLPer.SQLType, StringComparison.OrdinalIgnoreCase));
                m_wheresentence.SetDataGridView(pSQLPer);
            }
            catch
            {
                // Any failure while restoring leaves the raw statement in the preview.
                txtPreview.Text = m_sql;
            }
        }
    }
}

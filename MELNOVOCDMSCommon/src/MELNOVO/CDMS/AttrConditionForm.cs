/*
 * Presents a dialog grid where the user picks extra-attribute search conditions and turns the
 * ticked rows into a readable condition string and a SQL filter fragment. The DBSource constructor
 * fills one row per attribute template definition, which the recursive GetAllAttrTempDefn
 * overloads gather from the source's template tree, and stores each definition in its row's Tag.
 * Typing a value ticks the row. OK rebuilds Condition from the ticked rows and gets SQLCondition
 * from GetSQLString, which groups ticked rows by table and emits one pair of IN subqueries per
 * table. Callers read both properties after the dialog closes with DialogResult.OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
namespace MELNOVO.CDMS
{
    ///<summary>
    ///附加属性查询条件FORM
    ///</summary>
    public class AttrConditionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source of the template tree; it stays null with the parameterless constructor, and
        /// SetFormData then leaves the grid empty.
        /// </summary>
        private DBSource dbs = null;
        //附加属性查询字符串
        private string strCondition = "";
        //SQL语句
        private string strSQL = "";

        /// <summary>
        /// Cells are addressed by index everywhere: 0 tick box, 1 AND/OR connector, 2 attribute
        /// name, 3 operator, 4 search value. Reordering the columns in InitializeComponent would
        /// break every method here that reads cells.
        /// </summary>
        private DataGridView conditionAttrDataGrid;
        private Button btOK;
        private Button btCancel;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private Button btClear;

        //先定义基础数据字段
        private string strProjectNo = "projectno";
        private string strDocNo = "itemno";
        /// <summary>
        /// Fallback table for definitions with no table name of their own or on their parent.
        /// GetSQLString compares it case-insensitively, and a match switches to the
        /// DefnID/Code/Description query form.
        /// </summary>
        private string strDefaultTable = "CDMS_AttrData";

        //默认选择字段
        private string strNodeID = "NodeID";
        private string strDocID = "DocID";
        
        //编码及描述
        private string strCode = "Code";
        private string strDescription = "Description";

        private System.ComponentModel.IContainer components = null;


        ///<summary>
        ///查询条件
        ///</summary>
        public string Condition { get { return strCondition; } }

        ///<summary>
        ///SQL语句
        ///</summary>
        public string SQLCondition { get { return strSQL; } }

        /// <summary>
        /// With this constructor dbs stays null and the grid gets no rows.
        /// </summary>
        public AttrConditionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor loads rows, and dbs must be set before SetFormData, which returns
        /// early while dbs is null.
        /// </summary>
        public AttrConditionForm(DBSource db)
        {
            InitializeComponent();

            dbs = db;
            SetFormData();
            
        }

        /// <summary>
        /// Rebuilds the grid from scratch: old rows are cleared first, so calling it again never
        /// duplicates rows.
        /// </summary>
        private void SetFormData()
        {
            if (conditionAttrDataGrid.Rows != null && conditionAttrDataGrid.Rows.Count > 0)
                conditionAttrDataGrid.Rows.Clear();

            // Without a logged-in source the grid stays empty, so OK yields an empty Condition and
            // SQLCondition.
            if (dbs == null || !dbs.IsLogin) return;
            try
            {
                List<TempDefn> attrTempDefnList = GetAllAttrTempDefn();
                if (attrTempDefnList != null && attrTempDefnList.Count > 0)
                {
                    // All rows are added in one call so the loop can address cells by the running
                    // index i.
                    conditionAttrDataGrid.Rows.Add(attrTempDefnList.Count);
                    int i = 0;
                    foreach (TempDefn temp in attrTempDefnList)
                    {
                        // Every row starts with an explicit false, so the (bool) casts in OnOK and
                        // GetSQLString always find a value.
                        conditionAttrDataGrid[0, i].Value = false;
                        ((DataGridViewComboBoxCell)conditionAttrDataGrid[1, i]).Value = "AND";
                        conditionAttrDataGrid[2, i].Value = temp.Attr_Name;
                        conditionAttrDataGrid[3, i].Value = "LIKE";
                        conditionAttrDataGrid[4, i].Value = "";
                        // The Tag carries the definition to GetSQLString, which needs its table,
                        // DefnID and field names. Rows without a TempDefn tag are skipped there.
                        conditionAttrDataGrid.Rows[i].Tag = temp;
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is shown with its stack trace; rows added before it stay in the grid.
                MessageBox.Show(ex.Message + "\r\nDetail: \r\n     " + ex.StackTrace);
            }

        }


        ///<summary>
        ///得到所有属性模版定义
        ///</summary>
        private List<TempDefn> GetAllAttrTempDefn()
        {
            // Same walk as the static DBSource overload, run on this form's source: each top-level
            // definition is expanded recursively, and results are merged without duplicates in
            // first-seen order.
            if (dbs == null) return null;
            if (dbs.AllTempDefnList == null || dbs.AllTempDefnList.Count <= 0) return null;
            List<TempDefn> tempList = new List<TempDefn>();
            try
            {
                List<TempDefn> subTempList;
                foreach (TempDefn temp in dbs.AllTempDefnList)
                {
                    subTempList = GetAllAttrTempDefn(temp);
                    if (subTempList == null || subTempList.Count <= 0) continue;
                    foreach (TempDefn subTemp in subTempList)
                    {
                        if (!tempList.Contains(subTemp))
                            tempList.Add(subTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
            // An empty result becomes null, so callers test for null rather than for an empty
            // list. An exception mid-walk is swallowed, and whatever was gathered so far is
            // returned.
            if (tempList.Count <= 0) return null;
            return tempList;
        }

        ///<summary>
        ///得到指定数据源的所有属性模版定义
        ///</summary>
        public static List<TempDefn> GetAllAttrTempDefn(DBSource dbSource)
        {
            // Returns null for a null source, a source with no definitions, or a tree that holds
            // no attribute templates.
            if (dbSource == null) return null;
            if (dbSource.AllTempDefnList == null || dbSource.AllTempDefnList.Count <= 0) return null;
            List<TempDefn> tempList = new List<TempDefn>();
            try
            {
                List<TempDefn> subTempList;
                foreach (TempDefn temp in dbSource.AllTempDefnList)
                {
                    subTempList = GetAllAttrTempDefn(temp);
                    if (subTempList == null || subTempList.Count <= 0) continue;
                    foreach (TempDefn subTemp in subTempList)
                    {
                        if (!tempList.Contains(subTemp))
                            tempList.Add(subTemp);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            if (tempList.Count <= 0) return null;
            return tempList;
        }

        ///<summary>
        ///得到指定数据源下属性类型为指定类型的模版定义
        ///</summary>
        public static List<TempDefn> GetAllAttrTempDefn(DBSource dbSource, enAttrType type)
        {
            // The type filter is applied inside the per-node overload. Here the results from every
            // top-level definition are merged without duplicates.
            if (dbSource == null) return null;
            if (dbSource.AllTempDefnList == null || dbSource.AllTempDefnList.Count <= 0) return null;
            List<TempDefn> tempList = new List<TempDefn>();
            try
            {
                List<TempDefn> subTempList;
                foreach (TempDefn temp in dbSource.AllTempDefnList)
                {
                    subTempList = GetAllAttrTempDefn(temp, type);
                    if (subTempList == null || subTempList.Count <= 0) continue;
                    foreach (TempDefn subTemp in subTempList)
                    {
                        if (!tempList.Contains(subTemp))
                            tempList.Add(subTemp);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            if (tempList.Count <= 0) return null;
            return tempList;
        }

        //递归函数，得到指定模版下面所有属性模版
        public static List<TempDefn> GetAllAttrTempDefn(TempDefn tempDefn)
        {
            // Depth-first: attribute templates of descendants are collected before this node's own
            // AttrTempDefnList. For a node with child A holding a1 and its own attribute r1, the
            // result is a1, r1. Contains stops a template that is already listed from being added
            // again when several branches share it.
            if (tempDefn == null) return null;
            List<TempDefn> tempList = new List<TempDefn>();
            try
            {
                if (tempDefn.ChildTempDefnList != null && tempDefn.ChildTempDefnList.Count > 0)
                {
                    List<TempDefn> childTempList;
                    foreach (TempDefn childTemp in tempDefn.ChildTempDefnList)
                    {
                        childTempList = GetAllAttrTempDefn(childTemp);
                        // A child with nothing beneath it returns null, not an empty list, hence
                        // the skip.
                        if (childTempList == null) continue;
                            foreach (TempDefn temp in childTempList)
                            {
                                if (!tempList.Contains(temp))
                                    tempList.Add(temp);
                            }
                    }
                }
                if (tempDefn.AttrTempDefnList != null && tempDefn.AttrTempDefnList.Count > 0)
                {
                    foreach (TempDefn attrTemp in tempDefn.AttrTempDefnList)
                    {
                        if (!tempList.Contains(attrTemp))
                            tempList.Add(attrTemp);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // Returns null for a node with no attribute templates anywhere below it, which is the
            // convention every caller checks.
            if (tempList.Count > 0)
                return tempList;
            return null;
        }

        //递归函数，得到指定模版下面指定属性类型的所有属性模版
        private static List<TempDefn> GetAllAttrTempDefn(TempDefn tempDefn, enAttrType type)
        {
            // The type is checked only one level down. A child of another type is skipped with its
            // whole subtree. A matching child is expanded by the unfiltered overload, so its
            // descendants are not checked again.
            if (tempDefn == null) return null;
            List<TempDefn> tempList = new List<TempDefn>();
            try
            {
                if (tempDefn.ChildTempDefnList != null && tempDefn.ChildTempDefnList.Count > 0)
                {
                    List<TempDefn> childTempList;
                    foreach (TempDefn childTemp in tempDefn.ChildTempDefnList)
                    {
                        if (childTemp.Attr_type != type) continue;
                        childTempList = GetAllAttrTempDefn(childTemp);
                        if (childTempList == null) continue;
                        foreach (TempDefn temp in childTempList)
                        {
                            if (!tempList.Contains(temp))
                                tempList.Add(temp);
                        }
                    }
                }
                // This node's own attribute templates count only when the node itself has the
                // requested type.
                if (tempDefn.AttrTempDefnList != null && tempDefn.AttrTempDefnList.Count > 0 && tempDefn.Attr_type == type)
                {
                    foreach (TempDefn attrTemp in tempDefn.AttrTempDefnList)
                    {
                        if (!tempList.Contains(attrTemp))
                            tempList.Add(attrTemp);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            if (tempList.Count > 0)
                return tempList;
            return null;
        }

        //转义查询值中的单引号
        private static string EscapeSqlValue(string value)
        {
            // Null and empty pass through unchanged. Otherwise each single quote is doubled, so
            // O'Brien becomes O''Brien inside the quoted LIKE pattern.
            if (string.IsNullOrEmpty(value)) return value;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// DialogResult is set to OK first and turns into Cancel only if building either string
        /// throws. Both strings are reset before they are rebuilt.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            strCondition = "";
            strSQL = "";
            if (conditionAttrDataGrid.Rows.Count > 0)
            {
                try
                {
                    foreach (DataGridViewRow row in conditionAttrDataGrid.Rows)
                    {
                        // Only ticked rows contribute, and each adds its connector, even the
                        // first. Ticking Color = red (AND) and then Size = L (OR) gives "AND Color
                        // LIKE '%red%' OR Size LIKE '%L%'".
                        if (!(bool)(row.Cells[0].Value)) continue;
                        if (string.IsNullOrEmpty(strCondition))
                            strCondition = row.Cells[1].Value + " " + row.Cells[2].Value + " "
                                + row.Cells[3].Value + " '%" + EscapeSqlValue(Convert.ToString(row.Cells[4].Value)) + "%'";
                        else
                            strCondition = strCondition + " " + row.Cells[1].Value + " "
                                + row.Cells[2].Value + " " + row.Cells[3].Value + " '%" + EscapeSqlValue(Convert.ToString(row.Cells[4].Value)) + "%'";
                    }
                    // Built from the same ticked rows, but grouped by table.
                    strSQL = GetSQLString();
                }
                catch (Exception ex)
                {
                    // After a failure the message is shown and the result becomes Cancel, but the
                    // dialog still closes below.
                    MessageBox.Show(ex.Message + "\r\nDetail"+ex.StackTrace);
                    DialogResult = DialogResult.Cancel;
                }
            }
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Groups ticked, tagged rows by trimmed, lower-cased table name in a Hashtable, then adds
        /// two subquery filters per table. Tables are visited in Hashtable enumeration order, which
        /// need not match the order of rows in the grid.
        /// </summary>
        private string GetSQLString()
        {
            string sqlString = "";
            if (conditionAttrDataGrid.Rows.Count > 0)
            {
                Hashtable ht = new Hashtable();
                TempDefn tmpTempDefn;
                string tempTable;

                foreach (DataGridViewRow row in conditionAttrDataGrid.Rows)
                {
                    if (!(bool)(row.Cells[0].Value)) continue;
                    if (row.Tag == null || !(row.Tag is TempDefn)) continue;
                    tmpTempDefn = row.Tag as TempDefn;

                    // The table comes from the definition, else from its parent, else from the
                    // default attribute-data table.
                    tempTable = !string.IsNullOrEmpty(tmpTempDefn.TableName) ? tmpTempDefn.TableName : tmpTempDefn.ParentTempDefn.TableName;
                    if (string.IsNullOrEmpty(tempTable))
                        tempTable = strDefaultTable;

                    // Keys are normalised, so "Doc_Attr" and " doc_attr " share one row list and
                    // one subquery pair.
                    if (ht.Contains(tempTable.Trim().ToLower()))
                    {
                        (ht[tempTable.Trim().ToLower()] as List<DataGridViewRow>).Add(row);
                    }
                    else
                    {
                        List<DataGridViewRow> tmpList = new List<DataGridViewRow>();
                        ht.Add(tempTable.Trim().ToLower(), tmpList);
                        tmpList.Add(row);
                    }
                }
                // When no ticked row has a definition tag, the empty string is returned.
                if (ht.Count <= 0)
                {
                    return sqlString;
                }
                // Each table adds " and o_projectno in (...) and o_itemno in (...) ". The result
                // therefore begins with "and", and several tables simply concatenate, each one
                // narrowing the match further.
                string baseSqlString = " and o_projectno in ({0}) and o_itemno in ({1}) ";

                string projectNoSqlString;
                string docNoSqlString;
                string tmpTempSQLString;

                string tegString, typeString, connector, operateString, searchValue;
                string subTempDefnString = " ( DefnID = {0} AND (Code {1} '%{2}%' OR Description {1} '%{2}%') ) ";//用于默认查询的语句

                foreach (DictionaryEntry entry in ht)
                {
                    tempTable = entry.Key as string;
                    baseSqlString = " and o_projectno in ({0}) and o_itemno in ({1}) ";
                    List<DataGridViewRow> rowList = entry.Value as List<DataGridViewRow>;
                    if (rowList.Count > 0)
                    {
                        //得到指定数据表的SQL语句
                        if (tempTable.ToLower() == strDefaultTable.ToLower())
                        {
                            // The default table is read through its NodeID and DocID columns;
                            // other tables through ProjectNo and ItemNo. The table name is put
                            // into the query text as the lower-cased key.
                            projectNoSqlString = "select NodeID from CDMS_AttrData where {0}";
                            docNoSqlString = "select DocID from CDMS_AttrData where {0}";
                        }
                        else
                        {
                            projectNoSqlString = "select ProjectNo from " + tempTable + "  where {0}";
                            docNoSqlString = "select ItemNo from " + tempTable + " where {0}";
                        }

                        // Row filters for one table are joined by each row's own connector, and
                        // the first row's connector is dropped. Rows X (AND) and then Y (OR) give
                        // X OR Y.
                        tmpTempSQLString = "";
                        foreach (DataGridViewRow row in rowList)
                        {
                            if (row.Tag == null || !(row.Tag is TempDefn)) continue;
                            connector = row.Cells[1].Value as string;
                            operateString = row.Cells[3].Value as string;
                            // A null value stays null after escaping, and string.Format renders it
                            // as empty, so the pattern becomes '%%' and matches any non-null text.
                            searchValue = EscapeSqlValue(row.Cells[4].Value as string);
                            tmpTempDefn = row.Tag as TempDefn;
                            //如果是默认查询表格或者子模版的代码列和描述列都为空，则取默认的子模版方式查询
                            if (tempTable.ToLower() == strDefaultTable.ToLower()
                                || string.IsNullOrEmpty(tmpTempDefn.FieldNameCODE) && string.IsNullOrEmpty(tmpTempDefn.FieldNameDESC))
                            {
                                // For DefnID 7 and value ab this yields " ( DefnID = 7 AND (Code
                                // LIKE '%ab%' OR Description LIKE '%ab%') ) ".
                                if (string.IsNullOrEmpty(tmpTempSQLString))
                                {
                                    tmpTempSQLString = string.Format(subTempDefnString, tmpTempDefn.DefnID, operateString, searchValue);
                                }
                                else
                                {
                                    tmpTempSQLString += connector + " " + string.Format(subTempDefnString, tmpTempDefn.DefnID, operateString, searchValue);
                                }

                            }
                            else
                            {
                                //如果子模版不为空
                                string defaultString = " ( {0} {1} '%{2}%' {3}) ";
                                // With field names CODE and DESC, the nested format yields " (
                                // CODE LIKE '%ab%'  OR  ( DESC LIKE '%ab%' ) ) ". Without a DESC
                                // field only the CODE test remains.
                                if (string.IsNullOrEmpty(tmpTempSQLString))
                                {
                                    tmpTempSQLString = string.Format(defaultString, tmpTempDefn.FieldNameCODE, operateString, searchValue
                                        , string.IsNullOrEmpty(tmpTempDefn.FieldNameDESC) ? "" : " OR " + string.Format(defaultString, tmpTempDefn.FieldNameDESC, operateString, searchValue, ""));
                                }
                                else
                                {
                                    tmpTempSQLString += connector + " "
                                        + string.Format(defaultString, tmpTempDefn.FieldNameCODE, operateString, searchValue
                                        , string.IsNullOrEmpty(tmpTempDefn.FieldNameDESC) ? "" : " OR " + string.Format(defaultString, tmpTempDefn.FieldNameDESC, operateString, searchValue, ""));
                                }
                            }
                        }
                        // The same row filter feeds both subqueries. A table whose rows produced
                        // no filter adds nothing.
                        if (!string.IsNullOrEmpty(tmpTempSQLString))
                        {
                            if (string.IsNullOrEmpty(sqlString))
                            {
                                sqlString = string.Format(baseSqlString, string.Format(projectNoSqlString, tmpTempSQLString),
                                    string.Format(docNoSqlString, tmpTempSQLString));
                            }
                            else
                            {
                                sqlString += string.Format(baseSqlString, string.Format(projectNoSqlString, tmpTempSQLString),
                                    string.Format(docNoSqlString, tmpTempSQLString));
                            }
                        }
                    }
                }
            }
            return sqlString;
        }

        /// <summary>
        /// Ticks a row as soon as its value cell in column 4 gets non-empty text. Clearing the text
        /// does not untick it.
        /// </summary>
        private void OnValueChange(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4 && e.RowIndex >= 0)
            {
                if (!string.IsNullOrEmpty((string)conditionAttrDataGrid[e.ColumnIndex, e.RowIndex].Value))
                {
                    conditionAttrDataGrid[0, e.RowIndex].Value = true;
                }
            }
        }

        /// <summary>
        /// Unticks every row and blanks its value. Blanking fires OnValueChange, but the empty
        /// value does not re-tick the row.
        /// </summary>
        private void OnClearCondition(object sender, EventArgs e)
        {
            if (conditionAttrDataGrid.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in conditionAttrDataGrid.Rows)
                {
                    row.Cells[0].Value = false;
                    row.Cells[4].Value = "";
                }
            }
        }
        ///<summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose. The base call then
            // disposes the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        ///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttrConditionForm));
            this.conditionAttrDataGrid = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.conditionAttrDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // conditionAttrDataGrid
            // 
            this.conditionAttrDataGrid.AllowUserToAddRows = false;
            this.conditionAttrDataGrid.AllowUserToDeleteRows = false;
            this.conditionAttrDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.conditionAttrDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewComboBoxColumn1,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewComboBoxColumn2,
            this.dataGridViewTextBoxColumn2});
            this.conditionAttrDataGrid.Location = new System.Drawing.Point(12, 12);
            this.conditionAttrDataGrid.Name = "conditionAttrDataGrid";
            this.conditionAttrDataGrid.RowHeadersWidth = 4;
            this.conditionAttrDataGrid.RowTemplate.Height = 23;
            this.conditionAttrDataGrid.Size = new System.Drawing.Size(527, 308);
            this.conditionAttrDataGrid.TabIndex = 1;
            this.conditionAttrDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnValueChange);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.FillWeight = 25F;
            this.dataGridViewCheckBoxColumn1.HeaderText = "选择";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewCheckBoxColumn1.Width = 40;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.HeaderText = "连接符";
            this.dataGridViewComboBoxColumn1.Items.AddRange(new object[] {
            "AND",
            "OR"});
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Width = 60;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "属性名";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 170;
            // 
            // dataGridViewComboBoxColumn2
            // 
            this.dataGridViewComboBoxColumn2.HeaderText = "运算符";
            this.dataGridViewComboBoxColumn2.Items.AddRange(new object[] {
            "LIKE"});
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            this.dataGridViewComboBoxColumn2.Width = 60;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "值";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 174;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(387, 326);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(64, 30);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "确定";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.OnOK);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(474, 326);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(64, 30);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // btClear
            // 
            this.btClear.Location = new System.Drawing.Point(12, 326);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(64, 30);
            this.btClear.TabIndex = 3;
            this.btClear.Text = "清空条件";
            this.btClear.UseVisualStyleBackColor = true;
            this.btClear.Click += new System.EventHandler(this.OnClearCondition);
            // 
            // AttrConditionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 358);
            this.Controls.Add(this.btClear);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.conditionAttrDataGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AttrConditionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择附加属性查询条件";
            ((System.ComponentModel.ISupportInitialize)(this.conditionAttrDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

}

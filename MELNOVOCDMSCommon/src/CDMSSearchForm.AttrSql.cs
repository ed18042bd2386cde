/*
 * Fills two attribute grids, one for project attributes and one for document attributes, from the
 * template definitions of the current database source, and turns the ticked rows into SQL filter
 * fragments. Each grid row shows one attribute name and keeps in its Tag the list of every
 * definition sharing that name, so one row can point at several tables. The Ex builders OR
 * together one subquery per table or field inside each row, while the other builders bucket rows
 * by table and emit one IN clause per table. The builders read only the Tags and cell values set
 * by the fill methods and by the user, so a grid yields SQL only after it has been filled.
 */
using System; 
using System.Collections.Generic; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Collections; 
using System.Globalization;
using System.Text.RegularExpressions;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common; 

namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : Form
    {
        /// <summary>
        /// Rebuilds the project grid. The columns are a tick box (0), the boolean joiner AND/OR
        /// (1), the read-only attribute name (2), the comparison operator (3) and the value (4).
        /// Definitions that share an Attr_Name are merged into one row whose Tag lists all of them,
        /// so the grid can end with trailing rows that were added but never filled.
        /// </summary>
        private void SetProjectAttrData()
        {
            // Clearing first means a reload never keeps rows or Tags from an earlier source, even
            // when the method returns early below.
            if (projectAttrDataGrid.Rows != null && projectAttrDataGrid.Rows.Count > 0)
                projectAttrDataGrid.Rows.Clear();
            // Without a logged-in source the grid stays empty, and both project builders then
            // return an empty string.
            if (curDBSource == null || curDBSource.IsLogin == false)
                return;

            // A remoting source gets an empty, disabled grid instead of loaded rows; nothing in
            // this method enables it again.
            if (curDBSource.IsRemotingDBSource == true)
            {
                projectAttrDataGrid.Enabled = false;
                return;
            }

            try
            {
                // Definitions of the project attribute list; a null or empty result leaves the
                // grid with no rows.
                List<TempDefn> allTempDefn = AttrConditionForm.GetAllAttrTempDefn(curDBSource, enAttrType.LIST_PROJECT);
                if (allTempDefn != null && allTempDefn.Count > 0)
                {
                    // One row is pre-added per definition before any merging: with names A, B, A
                    // the grid gets three rows, rows 0 and 1 are filled, and row 2 stays blank
                    // because the second A merges into row 0. Blank rows keep a null tick value,
                    // so every builder skips them.
                    projectAttrDataGrid.Rows.Add(allTempDefn.Count);
                    // Index of the next unfilled pre-added row; it advances only when a name gets
                    // a row of its own.
                    int i = 0;
                    DataGridViewRow rowTemp = null;
                    List<TempDefn> listDefnTemp;
                    List<TempDefn> listDefn;
                    foreach (TempDefn tempDefn in allTempDefn)
                    {
                        rowTemp = null;
                        try
                        {
                            // Linear scan over every row, blank ones included, for a row already
                            // showing this name; blank rows have a null name cell and never match.
                            // With n definitions the load does on the order of n squared cell
                            // reads.
                            foreach (DataGridViewRow rowItem in projectAttrDataGrid.Rows)
                            {
                                if (rowItem.Cells[2] != null &&
                                    rowItem.Cells[2].Value != null &&
                                    rowItem.Cells[2].Value.ToString() == tempDefn.Attr_Name)
                                {
                                    rowTemp = rowItem;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // A fresh single-item list is built for every definition, but it becomes a
                        // Tag only for a new row or for a matched row whose Tag is still null.
                        listDefnTemp = new List<TempDefn>();
                        listDefnTemp.Add(tempDefn);
                        if (rowTemp == null)
                        {
                            // Rows start unticked, so a freshly loaded row adds nothing to the SQL
                            // until it is ticked by hand or by typing a value (see
                            // OnProjectAttrGridCellChanged).
                            projectAttrDataGrid[0, i].Value = false;
                            ((DataGridViewComboBoxCell)projectAttrDataGrid[1, i]).Value = "AND";
                            // The name cell is the key that the duplicate scan above compares
                            // against; making it read-only keeps that key fixed after load.
                            projectAttrDataGrid[2, i].Value = tempDefn.Attr_Name;
                            projectAttrDataGrid[2, i].ReadOnly = true;
                            // LIKE is the starting operator, and it is the only operator for which
                            // the builders wrap the value in % wildcards.
                            projectAttrDataGrid[3, i].Value = "LIKE";
                            projectAttrDataGrid[4, i].Value = "";
                            // The Tag list is what the SQL builders iterate; a row whose Tag is
                            // not a List<TempDefn> is skipped by all of them.
                            projectAttrDataGrid.Rows[i].Tag = listDefnTemp;
                            i++;
                        }
                        else
                        {
                            // When the matched row has no Tag yet, the single-item list becomes
                            // its Tag; otherwise the definition is appended to the existing list,
                            // so A, B, A leaves row 0 with a two-item Tag.
                            if (rowTemp.Tag == null)
                                rowTemp.Tag = listDefnTemp;
                            else
                            {
                                listDefn = rowTemp.Tag as List<TempDefn>;
                                listDefn.Add(tempDefn);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure during the load is shown with its message and stack trace; rows filled
                // before the failure remain in the grid.
                MessageBox.Show(exp.Message + "\r\nDetail: \r\n     " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Same loading as SetProjectAttrData, applied to docAttrDataGrid with the document
        /// attribute list: same columns, same merging by Attr_Name, same trailing blank rows.
        /// </summary>
        private void SetDocAttrData()
        {
            if (docAttrDataGrid.Rows != null && docAttrDataGrid.Rows.Count > 0)
                docAttrDataGrid.Rows.Clear();
            // Not logged in: the document grid stays empty and both document builders return "".
            if (curDBSource == null || curDBSource.IsLogin == false)
                return;

            // Remoting sources get an empty, disabled document grid.
            if (curDBSource.IsRemotingDBSource == true)
            {
                docAttrDataGrid.Enabled = false;
                return;
            }

            try
            {
                // Only this list source differs from the project load; the rest of the method
                // mirrors SetProjectAttrData.
                List<TempDefn> allTempDefn = AttrConditionForm.GetAllAttrTempDefn(curDBSource, enAttrType.LIST_DOCUMENT);
                if (allTempDefn != null && allTempDefn.Count > 0)
                {
                    // Pre-adds one row per definition; rows left unfilled after merging keep null
                    // cells and are ignored by the document builders.
                    docAttrDataGrid.Rows.Add(allTempDefn.Count);
                    int i = 0;
                    DataGridViewRow rowTemp = null;
                    List<TempDefn> listDefnTemp;
                    List<TempDefn> listDefn;
                    foreach (TempDefn tempDefn in allTempDefn)
                    {
                        rowTemp = null;
                        try
                        {
                            // Same name lookup as in the project grid, scanning pre-added blank
                            // rows too.
                            foreach (DataGridViewRow rowItem in docAttrDataGrid.Rows)
                            {
                                if (rowItem.Cells[2] != null &&
                                    rowItem.Cells[2].Value != null &&
                                    rowItem.Cells[2].Value.ToString() == tempDefn.Attr_Name)
                                {
                                    rowTemp = rowItem;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // Single-item list that is used only if this definition opens a new row or
                        // fills a null Tag.
                        listDefnTemp = new List<TempDefn>();
                        listDefnTemp.Add(tempDefn);
                        if (rowTemp == null)
                        {
                            // New rows start unticked with AND as joiner, the attribute name
                            // locked, LIKE as operator and an empty value.
                            docAttrDataGrid[0, i].Value = false;
                            ((DataGridViewComboBoxCell)docAttrDataGrid[1, i]).Value = "AND";
                            docAttrDataGrid[2, i].Value = tempDefn.Attr_Name;
                            docAttrDataGrid[2, i].ReadOnly = true;
                            docAttrDataGrid[3, i].Value = "LIKE";
                            docAttrDataGrid[4, i].Value = "";
                            // This Tag is the definition list that GetDocAttrSQLString and
                            // GetDocAttrSQLStringEx read.
                            docAttrDataGrid.Rows[i].Tag = listDefnTemp;
                            i++;
                        }
                        else
                        {
                            // A repeated name is merged into the row that already shows it, as in
                            // the project grid.
                            if (rowTemp.Tag == null)
                                rowTemp.Tag = listDefnTemp;
                            else
                            {
                                listDefn = rowTemp.Tag as List<TempDefn>;
                                listDefn.Add(tempDefn);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            { 
                // Load failures are reported in a message box with message and stack trace and are
                // not rethrown.
                MessageBox.Show(exp.Message + "\r\nDetail: \r\n     " + exp.StackTrace);
            }
           
        }

        /// <summary>
        /// Turns the text typed for a BETWEEN comparison into two SQL bounds. The trimmed text is
        /// split on AND surrounded by whitespace, in any letter case, so "10 and 20" gives 10 AND
        /// 20 and "'a' AND 'b'" stays as two quoted bounds. If the split does not give exactly two
        /// parts ("5", or "1 AND 2 AND 3"), the whole untrimmed value is passed through
        /// EscapeSqlValue and quoted as one literal. Null stays null.
        /// </summary>
        private static string FormatBetweenValue(string value)
        {
            if (value == null)
                return null;
            // Whitespace is required on both sides of AND, so "10AND20" is not split; it yields
            // one part and becomes a quoted literal.
            string[] bounds = Regex.Split(value.Trim(), @"\s+AND\s+", RegexOptions.IgnoreCase);
            if (bounds.Length != 2)
                return "'" + EscapeSqlValue(value) + "'";
            // Each side is formatted on its own, so "5 AND 'x'" keeps 5 bare and 'x' as typed.
            return FormatBetweenBound(bounds[0]) + " AND " + FormatBetweenBound(bounds[1]);
        }

        /// <summary>
        /// Decides whether one BETWEEN bound can go into the SQL as typed or must be quoted.
        /// </summary>
        private static string FormatBetweenBound(string bound)
        {
            decimal number;
            string text = bound.Trim();
            // Only an optional sign, digits and a decimal point are accepted, in invariant
            // culture: "-1.5" and "+5" come back bare, while "1,000" and "1e3" fail and fall
            // through to the checks below.
            if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                return text;
            // Text already in single quotes is kept if its inner part, after removing doubled
            // quotes, has no lone quote: "'O''Brien'" is kept as typed, "'a'b'" is not. A lone "'"
            // fails the length check.
            if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'") &&
                text.Substring(1, text.Length - 2).Replace("''", "").IndexOf('\'') < 0)
                return text;
            // Everything else, such as plain abc, is passed through EscapeSqlValue and wrapped in
            // single quotes.
            return "'" + EscapeSqlValue(text) + "'";
        }

        /// <summary>
        /// Builds the project filter as one "AND (...)" clause in which each contributing ticked
        /// row adds a group of IN subqueries on o_projectno. Inside a row, each distinct table or
        /// field gives one subquery and these are ORed; rows are then chained with the joiner of
        /// each row after the first. Any exception, or no contributing row, yields "".
        /// </summary>
        private string GetProjectAttrSQLStringEx()
        {
            string reValue = "";
            string strSQLTemplet = "AND ({0})";
            string strConditionSQL = "";
            try
            {
                // An empty grid skips to the end and returns "".
                if (this.projectAttrDataGrid.Rows.Count > 0)
                {
                    // Keys of the form table::field in lower case, already used in the current
                    // row; a second definition mapping to the same key in one row adds no further
                    // subquery.
                    List<string> listTableFields = new List<string>();
                    List<TempDefn> listTempDefn;
                    string strFirstBoolean;
                    string strRuleContent;
                    string strCompare; 
                    string strSourceSQL = ""; 
                    string strTempDefnTableName;
                    string strTempDefnFieldCode;

                    foreach (DataGridViewRow row in this.projectAttrDataGrid.Rows)
                    {
                        // Rows that are unticked, never filled (null tick value) or without a
                        // List<TempDefn> Tag are skipped.
                        if (row.Cells[0] == null ||
                            row.Cells[0].Value == null ||
                            (bool)row.Cells[0].Value == false ||
                            row.Tag == null ||
                            (row.Tag is List<TempDefn>) == false)
                        {
                            continue;
                        }
                        listTempDefn = row.Tag as List<TempDefn>;
                        if (listTempDefn == null || listTempDefn.Count <= 0)
                            continue;

                        // The joiner of the first contributing row is never used, because the
                        // first group is taken as it is.
                        strFirstBoolean = row.Cells[1].Value as string;
                        strCompare = row.Cells[3].Value as string;
                        // The value goes through EscapeSqlValue before it is inserted, while the
                        // operator from column 3 is inserted verbatim.
                        strRuleContent = EscapeSqlValue(row.Cells[4].Value as string);

                        // Reset per row so subqueries and keys from one row do not carry into the
                        // next.
                        strSourceSQL = "";
                        listTableFields.Clear();
                        {
                            foreach (TempDefn tempDefn in listTempDefn)
                            {
                                #region 获取TempDefn表名和FieldCode
                                // Per definition: link column ProjectNo, table taken from the
                                // definition or else from its parent.
                                strTempDefnTableName = "";
                                strTempDefnFieldCode = "ProjectNo";
                                if (string.IsNullOrEmpty(tempDefn.TableName))
                                    strTempDefnTableName = tempDefn.ParentTempDefn.TableName;
                                else
                                    strTempDefnTableName = tempDefn.TableName;

                                // With no table on the definition or its parent, strDefaultTable
                                // is queried through NodeID, matching DefnID against the
                                // definition's ID and the value against both Code and Description.
                                if (string.IsNullOrEmpty(strTempDefnTableName))
                                {
                                    strTempDefnTableName = strDefaultTable;
                                    strTempDefnFieldCode = "NodeID";

                                    // Every definition in this branch produces the same key, so
                                    // only the first default-table definition of a row yields a
                                    // subquery.
                                    if (listTableFields.Contains(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower()))
                                    {
                                        continue;
                                    }

                                    listTableFields.Add(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower());

                                    if (string.IsNullOrEmpty(strSourceSQL))
                                    {
                                        // Example with ID 7, LIKE and value abc: (o_projectno in
                                        // (select NodeID from <default table> where (DefnID = 7
                                        // AND (Code LIKE '%abc%' OR Description LIKE '%abc%')))).
                                        // Other operators drop the % signs. @Value is replaced
                                        // last, so placeholder-like text inside the user's value
                                        // is not rewritten by the other replacements.
                                        strSourceSQL =
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '%@Value%' OR " +
                                        "Description @Compare '%@Value%'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '@Value' OR " +
                                        "Description @Compare '@Value'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                    else
                                    {
                                        // Later subqueries of the same row are appended with " or
                                        // ", so the row matches when any of its tables matches.
                                        strSourceSQL +=
                                        " or " +
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '%@Value%' OR " +
                                        "Description @Compare '%@Value%'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '@Value' OR " +
                                        "Description @Compare '@Value'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                }
                                else
                                {
                                    // Here the key is table::projectno, so two definitions on the
                                    // same table in one row give a single subquery that uses the
                                    // first definition's FieldNameCODE.
                                    if (listTableFields.Contains(strTempDefnTableName.ToLower() +
                                      "::" + strTempDefnFieldCode.ToLower()))
                                    {
                                        continue;
                                    }

                                    listTableFields.Add(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower());

                                    if (string.IsNullOrEmpty(strSourceSQL))
                                    {
                                        // Example with table T, FieldNameCODE F, operator = and
                                        // value x: (o_projectno in (select ProjectNo from T where
                                        // F = 'x')). Only FieldNameCODE is searched in this
                                        // branch.
                                        strSourceSQL =
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '%@Value%'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '@Value'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                    else
                                    {
                                        // Further tables of the same row are ORed on in the same
                                        // form.
                                        strSourceSQL +=
                                        " or " +
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '%@Value%'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_projectno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '@Value'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                }
                                #endregion
                            }

                            // This continue moves to the next row, so a row that produced no
                            // subquery adds nothing.
                            if (string.IsNullOrEmpty(strSourceSQL)) continue;

                            // With row R1 giving S1 and row R2 (joiner OR) giving S2, the result
                            // is "S1 OR (S2)"; the joiner of R1 is ignored.
                            if (string.IsNullOrEmpty(strConditionSQL))
                            {
                                strConditionSQL = strSourceSQL;
                            }
                            else
                            {
                                strConditionSQL += (" " + strFirstBoolean + " (" + strSourceSQL + ")");
                            }
                        }
                    }
                }
                
                // Wrapped as "AND (S1 OR (S2))"; the leading AND lets the clause follow an
                // existing condition.
                if (!string.IsNullOrEmpty(strConditionSQL))
                {
                    reValue = string.Format(strSQLTemplet, strConditionSQL);
                }
            }
            catch (Exception exp)
            {
                // Any exception discards everything built so far and the caller receives "".
                return "";
            }
            return reValue;
        }

        /// <summary>
        /// Builds the project filter grouped by table: each table with ticked rows adds " and
        /// o_projectno in (subquery)", and the clauses are concatenated, so conditions on different
        /// tables must all hold. Rows are first bucketed by the lower-case, trimmed table of each
        /// of their definitions, so a row whose definitions span two tables appears in both
        /// buckets.
        /// </summary>
        private string GetProjectAttrSQLString()
        {
            string reValue = "";
            // An empty grid returns "".
            if (this.projectAttrDataGrid.Rows.Count > 0)
            {
                // Keys are lower-case table names and values are the ticked rows with at least one
                // definition in that table, each row listed once per table.
                Hashtable listTableTemp = new Hashtable();
                string strTableName;
                foreach (DataGridViewRow row in projectAttrDataGrid.Rows)
                {
                    // Same skip rule as the Ex builder: unticked, unfilled or untagged rows are
                    // ignored.
                    if (row.Cells[0] == null ||
                        row.Cells[0].Value == null ||
                        (bool)row.Cells[0].Value == false ||
                        row.Tag == null ||
                        (row.Tag is List<TempDefn>) == false)
                    {
                        continue;
                    }
                    List<TempDefn> listTempDefn = row.Tag as List<TempDefn>;
                    if (listTempDefn == null || listTempDefn.Count <= 0)
                        continue;
                    foreach (TempDefn tempDefn in listTempDefn)
                    {
                        // Table resolution matches the Ex builder: the definition's table, else
                        // its parent's, else strDefaultTable.
                        strTableName = string.IsNullOrEmpty(tempDefn.TableName) ?
                                tempDefn.ParentTempDefn.TableName : tempDefn.TableName;

                        if (string.IsNullOrEmpty(strTableName))
                            strTableName = strDefaultTable;

                        // The Contains check stops a row from being listed twice when several of
                        // its definitions share a table.
                        if (listTableTemp.Contains(strTableName.Trim().ToLower()))
                        {
                            if (!(listTableTemp[strTableName.Trim().ToLower()] as List<DataGridViewRow>).Contains(row))
                                (listTableTemp[strTableName.Trim().ToLower()] as List<DataGridViewRow>).Add(row);
                        }
                        else
                        {
                            List<DataGridViewRow> listDataGridViewRow = new List<DataGridViewRow>();
                            listTableTemp.Add(strTableName.Trim().ToLower(), listDataGridViewRow);
                            listDataGridViewRow.Add(row);
                        }
                    }

                }
                // No ticked row with definitions gives "".
                if (listTableTemp.Count <= 0)
                    return reValue;
                // Each table's condition becomes one clause of this form; concatenating the
                // clauses combines them with AND.
                string strSQLTemp = " and o_projectno in ({0}) ";
                List<DataGridViewRow> listRow;
                // Hashtable enumeration order is not defined, so the order of the table clauses
                // may vary; because they are ANDed the meaning stays the same.
                foreach (DictionaryEntry childItem in listTableTemp)
                {
                    strTableName = childItem.Key as string;
                    listRow = childItem.Value as List<DataGridViewRow>;
                    if (listRow.Count > 0)
                    {
                        string strSubQueryTemplet;
                        // The key is already lower case, so both sides are lowered. For the
                        // default table the subquery reads CDMS_AttrData by NodeID; for others,
                        // the table's ProjectNo column.
                        if (strTableName.ToLower() == strDefaultTable.ToLower())
                        {
                            strSubQueryTemplet = "select NodeID from CDMS_AttrData where {0}";
                        }
                        else
                        {
                            strSubQueryTemplet = "select ProjectNo from " + strTableName + "  where {0}";
                        }

                        string strConditionSQL = "";
                        // DefnID templates for attribute-table definitions: the first is used for
                        // LIKE with % wildcards, the second for any other operator.
                        string strSQLExpress = " ( DefnID = {0} AND (Code {1} '%{2}%' OR Description {1} '%{2}%') ) ";
                        string strSQLExpress1 = " ( DefnID = {0} AND (Code {1} '{2}' OR Description {1} '{2}') ) ";

                        // Rows are visited in the order they entered this table's list, which
                        // follows grid order.
                        foreach (DataGridViewRow row in listRow)
                        {
                            if (row.Tag == null || (row.Tag is List<TempDefn>) == false)
                                continue;
                            string strFirstBoolean = row.Cells[1].Value as string;
                            string strCompare = row.Cells[3].Value as string;
                            // Two forms of the value: strRuleContent for BETWEEN (bounds from
                            // FormatBetweenValue, inserted unquoted) and strRuleValue for every
                            // other operator (quoted by the templates).
                            string strRuleContent = FormatBetweenValue(row.Cells[4].Value as string);
                            string strRuleValue = EscapeSqlValue(row.Cells[4].Value as string);

                            string strRuleItemTemp = ""; 

                            foreach (TempDefn tempDefn in row.Tag as List<TempDefn>)
                            {
                                string strTableName1 = string.IsNullOrEmpty(tempDefn.TableName) ?
                                    tempDefn.ParentTempDefn.TableName : tempDefn.TableName;

                                if (string.IsNullOrEmpty(strTableName1))
                                    strTableName1 = strDefaultTable;

                                // Definitions of this row that belong to another table are left
                                // for that table's pass; the comparison ignores case.
                                if (strTableName1.ToUpper() != strTableName.ToUpper())
                                    continue;

                                // The DefnID form is used for the default table or when a
                                // definition names neither a code nor a description field. It uses
                                // tempDefn.DefnID, whereas the Ex builder uses tempDefn.ID.
                                if (strTableName.ToLower() == strDefaultTable.ToLower() ||
                                    (string.IsNullOrEmpty(tempDefn.FieldNameCODE) && string.IsNullOrEmpty(tempDefn.FieldNameDESC)))
                                {
                                    if (string.IsNullOrEmpty(strRuleItemTemp))
                                    {
                                        // Example with DefnID 3, LIKE and abc: " ( DefnID = 3 AND
                                        // (Code LIKE '%abc%' OR Description LIKE '%abc%') ) ".
                                        strRuleItemTemp = string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress : strSQLExpress1,
                                            tempDefn.DefnID, strCompare, strRuleValue);
                                    }
                                    else
                                    {
                                        // Further definitions in this form are joined with the
                                        // row's own joiner, not with OR.
                                        strRuleItemTemp += strFirstBoolean + " " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress : strSQLExpress1,
                                            tempDefn.DefnID, strCompare, strRuleValue);
                                    }
                                }
                                else
                                {
                                    // Field templates: {0} column, {1} operator, {2} value, {3} an
                                    // optional trailing " OR (...)" on the description column.
                                    string strSQLExpress2 = " ( {0} {1} '%{2}%' {3}) ";
                                    string strSQLExpress3 = " ( {0} {1} {2} {3}) ";
                                    string strSQLExpress4 = " ( {0} {1} '{2}' {3}) ";
                                    // BETWEEN and NOT BETWEEN use the unquoted template with
                                    // formatted bounds: FieldNameCODE C, FieldNameDESC D and value
                                    // "1 and 5" give, spacing aside, ( C BETWEEN 1 AND 5 OR ( D
                                    // BETWEEN 1 AND 5 ) ). Without D the OR part is left out.
                                    if (strCompare.ToUpper() == "BETWEEN" || strCompare.ToUpper() == "NOT BETWEEN")
                                    {
                                        if (string.IsNullOrEmpty(strRuleItemTemp))
                                        {
                                            strRuleItemTemp = string.Format(strSQLExpress3,
                                                tempDefn.FieldNameCODE, strCompare, strRuleContent,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strSQLExpress3, tempDefn.FieldNameDESC, strCompare, strRuleContent, "")));
                                        }
                                        else
                                        {
                                            // Further field definitions of this row in this table
                                            // are ORed on.
                                            strRuleItemTemp += "OR " + string.Format(strSQLExpress3,
                                                tempDefn.FieldNameCODE, strCompare, strRuleContent,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strSQLExpress3, tempDefn.FieldNameDESC, strCompare, strRuleContent, "")));
                                        }
                                    }
                                    else
                                    {
                                        // Other operators: LIKE gets '%value%' and anything else
                                        // gets 'value'; with C, LIKE and abc this gives ( C LIKE
                                        // '%abc%' ).
                                        if (string.IsNullOrEmpty(strRuleItemTemp))
                                        {
                                            strRuleItemTemp = string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4,
                                                tempDefn.FieldNameCODE, strCompare, strRuleValue,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4, tempDefn.FieldNameDESC, strCompare, strRuleValue, "")));
                                        }
                                        else
                                        {
                                            strRuleItemTemp += "OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4,
                                                tempDefn.FieldNameCODE, strCompare, strRuleValue,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4, tempDefn.FieldNameDESC, strCompare, strRuleValue, "")));
                                        }
                                    }
                                }
                            }

                            // A row with no definition in this table adds nothing to this table's
                            // clause.
                            if (string.IsNullOrEmpty(strRuleItemTemp))
                                continue;

                            // Rows are chained with the joiner of each later row; rows R1 and R2
                            // (AND) give (R1)AND(R2), with no space around the joiner.
                            if (string.IsNullOrEmpty(strConditionSQL))
                            {
                                strConditionSQL = "(" + strRuleItemTemp + ")";
                            }
                            else
                            {
                                strConditionSQL += strFirstBoolean + "(" + strRuleItemTemp + ")";
                            }

                        }

                        // A table whose rows yielded nothing adds no clause.
                        if (!string.IsNullOrEmpty(strConditionSQL))
                        {
                            if (string.IsNullOrEmpty(reValue))
                            {
                                // For table T and condition X the clause is " and o_projectno in
                                // (select ProjectNo from T  where X) ".
                                reValue = string.Format(
                                    strSQLTemp, string.Format(strSubQueryTemplet, strConditionSQL));
                            }
                            else
                            {
                                reValue += string.Format(
                                    strSQLTemp, string.Format(strSubQueryTemplet, strConditionSQL));
                            }
                        }
                    }
                }
            }
            
            return reValue;
        }

        /// <summary>
        /// Document counterpart of GetProjectAttrSQLStringEx, with the same per-row OR of
        /// subqueries and the same row chaining. The subqueries filter o_itemno and select ItemNo
        /// from attribute tables or DocID from the default table. Any exception returns "".
        /// </summary>
        private string GetDocAttrSQLStringEx()
        {
            string reValue = "";
            string strSQLTemplet = "AND ({0})";
            string strConditionSQL = "";
            try
            {
                // An empty grid returns "".
                if (this.docAttrDataGrid.Rows.Count > 0)
                {
                    // Per-row keys table::field in lower case; a repeated key within one row adds
                    // no further subquery.
                    List<string> listTableFields = new List<string>();
                    List<TempDefn> listTempDefn;
                    string strFirstBoolean;
                    string strRuleContent;
                    string strCompare;
                    string strSourceSQL = "";
                    string strTempDefnTableName;
                    string strTempDefnFieldCode;

                    foreach (DataGridViewRow row in this.docAttrDataGrid.Rows)
                    {
                        // Unticked, unfilled or untagged rows are skipped.
                        if (row.Cells[0] == null ||
                            row.Cells[0].Value == null ||
                            (bool)row.Cells[0].Value == false ||
                            row.Tag == null ||
                            (row.Tag is List<TempDefn>) == false)
                        {
                            continue;
                        }
                        listTempDefn = row.Tag as List<TempDefn>;
                        if (listTempDefn == null || listTempDefn.Count <= 0)
                            continue;

                        // The joiner of the first contributing row is never used.
                        strFirstBoolean = row.Cells[1].Value as string;
                        strCompare = row.Cells[3].Value as string;
                        strRuleContent = EscapeSqlValue(row.Cells[4].Value as string);

                        // Reset per row so subqueries and keys from one row do not carry into the
                        // next.
                        strSourceSQL = "";
                        listTableFields.Clear();
                        {
                            foreach (TempDefn tempDefn in listTempDefn)
                            {
                                #region 获取TempDefn表名和FieldCode
                                strTempDefnTableName = "";
                                // Per definition: link column ItemNo, table from the definition or
                                // else its parent.
                                strTempDefnFieldCode = "ItemNo";
                                if (string.IsNullOrEmpty(tempDefn.TableName))
                                    strTempDefnTableName = tempDefn.ParentTempDefn.TableName;
                                else
                                    strTempDefnTableName = tempDefn.TableName;

                                // With no table, strDefaultTable is queried through DocID,
                                // matching DefnID against the definition's ID and the value
                                // against Code and Description.
                                if (string.IsNullOrEmpty(strTempDefnTableName))
                                {
                                    strTempDefnTableName = strDefaultTable;
                                    strTempDefnFieldCode = "DocID";

                                    // Only the first default-table definition of a row yields a
                                    // subquery, since they all share one key.
                                    if (listTableFields.Contains(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower()))
                                    {
                                        continue;
                                    }

                                    listTableFields.Add(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower());

                                    if (string.IsNullOrEmpty(strSourceSQL))
                                    {
                                        // Example with ID 7, LIKE and abc: (o_itemno in (select
                                        // DocID from <default table> where (DefnID = 7 AND (Code
                                        // LIKE '%abc%' OR Description LIKE '%abc%')))).
                                        strSourceSQL =
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '%@Value%' OR " +
                                        "Description @Compare '%@Value%'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '@Value' OR " +
                                        "Description @Compare '@Value'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                    else
                                    {
                                        strSourceSQL +=
                                        " or " +
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '%@Value%' OR " +
                                        "Description @Compare '%@Value%'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "(DefnID = @DefnID AND (Code @Compare '@Value' OR " +
                                        "Description @Compare '@Value'))))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@DefnID", tempDefn.ID.ToString()).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                }
                                else
                                {
                                    // The key is table::itemno, so only the first definition per
                                    // table in a row is used.
                                    if (listTableFields.Contains(strTempDefnTableName.ToLower() +
                                      "::" + strTempDefnFieldCode.ToLower()))
                                    {
                                        continue;
                                    }

                                    listTableFields.Add(strTempDefnTableName.ToLower() +
                                        "::" + strTempDefnFieldCode.ToLower());

                                    if (string.IsNullOrEmpty(strSourceSQL))
                                    {
                                        // Example with table T, FieldNameCODE F, = and x:
                                        // (o_itemno in (select ItemNo from T where F = 'x')).
                                        strSourceSQL =
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '%@Value%'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '@Value'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                    else
                                    {
                                        strSourceSQL +=
                                        " or " +
                                                (strCompare.ToLower() == "like" ?
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '%@Value%'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                        :
                                        ("(o_itemno in (select @strFieldCode from @strTableName where " +
                                        "@FieldNameCode @Compare '@Value'))").Replace("@strFieldCode", strTempDefnFieldCode).
                                                Replace("@strTableName", strTempDefnTableName).Replace("@FieldNameCode", tempDefn.FieldNameCODE).
                                               Replace("@Compare", strCompare).Replace("@Value", strRuleContent)
                                                );
                                    }
                                }
                                #endregion
                            }

                            // Moves to the next row when this row produced no subquery.
                            if (string.IsNullOrEmpty(strSourceSQL)) continue;

                            if (string.IsNullOrEmpty(strConditionSQL))
                            {
                                strConditionSQL = strSourceSQL;
                            }
                            else
                            {
                                // Later rows are added as " <joiner> (subqueries)".
                                strConditionSQL += (" " + strFirstBoolean + " (" + strSourceSQL + ")");
                            }
                        }
                    }
                }

                // Wrapped as "AND (...)" when at least one row contributed.
                if (!string.IsNullOrEmpty(strConditionSQL))
                {
                    reValue = string.Format(strSQLTemplet, strConditionSQL);
                }
            }
            catch (Exception exp)
            {
                // Any exception discards the partial result and returns "".
                return "";
            }
            return reValue;
        }

        /// <summary>
        /// Document counterpart of GetProjectAttrSQLString. Bucketing by table and building each
        /// table's condition work the same way, but each table clause restricts both o_projectno
        /// and o_itemno with the same condition. In the DefnID form, further definitions are joined
        /// with "or " rather than the row's joiner.
        /// </summary>
        private string GetDocAttrSQLString()
        {
            string reValue = "";
            // An empty grid returns "".
            if (this.docAttrDataGrid.Rows.Count > 0)
            {
                Hashtable listTableTemp = new Hashtable();
                string strTableName;
                foreach (DataGridViewRow row in docAttrDataGrid.Rows)
                {
                    if (row.Cells[0] == null ||
                        row.Cells[0].Value == null ||
                        (bool)row.Cells[0].Value == false ||
                        row.Tag == null ||
                        (row.Tag is List<TempDefn>) == false)
                    {
                        continue;
                    }
                    List<TempDefn> listTempDefn = row.Tag as List<TempDefn>;
                    if (listTempDefn == null || listTempDefn.Count <= 0)
                        continue;
                    foreach (TempDefn tempDefn in listTempDefn)
                    {
                        strTableName = string.IsNullOrEmpty(tempDefn.TableName) ?
                                tempDefn.ParentTempDefn.TableName : tempDefn.TableName;

                        if (string.IsNullOrEmpty(strTableName))
                            strTableName = strDefaultTable;

                        // The Contains check keeps a row from being listed twice under one table.
                        if (listTableTemp.Contains(strTableName.Trim().ToLower()))
                        {
                            if (!(listTableTemp[strTableName.Trim().ToLower()] as List<DataGridViewRow>).Contains(row))
                                (listTableTemp[strTableName.Trim().ToLower()] as List<DataGridViewRow>).Add(row);
                        }
                        else
                        {
                            List<DataGridViewRow> listDataGridViewRow = new List<DataGridViewRow>();
                            listTableTemp.Add(strTableName.Trim().ToLower(), listDataGridViewRow);
                            listDataGridViewRow.Add(row);
                        }
                    }

                }
                // No ticked row with definitions gives "".
                if (listTableTemp.Count <= 0)
                    return reValue;
                // Each table adds " and o_projectno in (A) and o_itemno in (B)", where A and B
                // apply the same condition but select different columns.
                string strSQLTemp = " and o_projectno in ({0}) and o_itemno in ({1})";
                List<DataGridViewRow> listRow;
                // Hashtable order is not defined, so table clauses may appear in any order; they
                // are ANDed either way.
                foreach (DictionaryEntry childItem in listTableTemp)
                {
                    strTableName = childItem.Key as string;
                    listRow = childItem.Value as List<DataGridViewRow>;
                    if (listRow.Count > 0)
                    {
                        string strSubQueryTemplet;
                        string strSubQueryTemplet1;
                        // Default table: CDMS_AttrData read by NodeID for the project part and by
                        // DocID for the item part; other tables by ProjectNo and ItemNo.
                        if (strTableName.ToLower() == strDefaultTable.ToLower())
                        {
                            strSubQueryTemplet = "select NodeID from CDMS_AttrData where {0}";
                            strSubQueryTemplet1 = "select DocID from CDMS_AttrData where {0}";
                        }
                        else
                        {
                            strSubQueryTemplet = "select ProjectNo from " + strTableName + "  where {0}";
                            strSubQueryTemplet1 = "select ItemNo from " + strTableName + " where {0}";
                        }
                        string strConditionSQL = "";
                        string strSQLExpress = " ( DefnID = {0} AND (Code {1} '%{2}%' OR Description {1} '%{2}%') ) ";
                        string strSQLExpress1 = " ( DefnID = {0} AND (Code {1} '{2}' OR Description {1} '{2}') ) ";

                        foreach (DataGridViewRow row in listRow)
                        {
                            if (row.Tag == null || (row.Tag is List<TempDefn>) == false)
                                continue;
                            string strFirstBoolean = row.Cells[1].Value as string;
                            string strCompare = row.Cells[3].Value as string;
                            // strRuleContent is used for BETWEEN and strRuleValue for every other
                            // operator, as in the project builder.
                            string strRuleContent = FormatBetweenValue(row.Cells[4].Value as string);
                            string strRuleValue = EscapeSqlValue(row.Cells[4].Value as string);

                            string strRuleItemTemp = "";

                            foreach (TempDefn tempDefn in row.Tag as List<TempDefn>)
                            {
                                string strTableName1 = string.IsNullOrEmpty(tempDefn.TableName) ?
                                    tempDefn.ParentTempDefn.TableName : tempDefn.TableName;

                                if (string.IsNullOrEmpty(strTableName1))
                                    strTableName1 = strDefaultTable;

                                // Definitions of another table are left for that table's pass; the
                                // comparison ignores case.
                                if (strTableName1.ToUpper() != strTableName.ToUpper())
                                    continue;

                                // The DefnID form is used for the default table or when the
                                // definition names no code or description field.
                                if (strTableName.ToLower() == strDefaultTable.ToLower() ||
                                    (string.IsNullOrEmpty(tempDefn.FieldNameCODE) && string.IsNullOrEmpty(tempDefn.FieldNameDESC)))
                                {
                                    if (string.IsNullOrEmpty(strRuleItemTemp))
                                    {
                                        strRuleItemTemp = string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress : strSQLExpress1, tempDefn.DefnID, strCompare, strRuleValue);
                                    }
                                    else
                                    {
                                        // Unlike the project builder, further DefnID conditions in
                                        // one row are joined with "or ".
                                        strRuleItemTemp += "or " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress : strSQLExpress1, tempDefn.DefnID, strCompare, strRuleValue);
                                    }
                                }
                                else
                                {
                                    string strSQLExpress2 = " ( {0} {1} '%{2}%' {3}) ";
                                    string strSQLExpress3 = " ( {0} {1} {2} {3}) ";
                                    string strSQLExpress4 = " ( {0} {1} '{2}' {3}) ";
                                    // BETWEEN and NOT BETWEEN use the unquoted bounds, for example
                                    // ( C BETWEEN 1 AND 5 ) with an optional OR on the description
                                    // column.
                                    if (strCompare.ToUpper() == "BETWEEN" || strCompare.ToUpper() == "NOT BETWEEN")
                                    {
                                        if (string.IsNullOrEmpty(strRuleItemTemp))
                                        {
                                            strRuleItemTemp = string.Format(strSQLExpress3,
                                                tempDefn.FieldNameCODE, strCompare, strRuleContent,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strSQLExpress3, tempDefn.FieldNameDESC, strCompare, strRuleContent, "")));
                                        }
                                        else
                                        {
                                            strRuleItemTemp += "OR " + string.Format(strSQLExpress3,
                                                tempDefn.FieldNameCODE, strCompare, strRuleContent,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strSQLExpress3, tempDefn.FieldNameDESC, strCompare, strRuleContent, "")));
                                        }
                                    }
                                    else
                                    {
                                        // Other operators use '%value%' for LIKE and 'value'
                                        // otherwise.
                                        if (string.IsNullOrEmpty(strRuleItemTemp))
                                        {
                                            strRuleItemTemp = string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4,
                                                tempDefn.FieldNameCODE, strCompare, strRuleValue,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4, tempDefn.FieldNameDESC, strCompare, strRuleValue, "")));
                                        }
                                        else
                                        {
                                            strRuleItemTemp += "OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4,
                                                tempDefn.FieldNameCODE, strCompare, strRuleValue,
                                                (string.IsNullOrEmpty(tempDefn.FieldNameDESC) ? "" :
                                                " OR " + string.Format(strCompare.ToUpper() == "LIKE" ? strSQLExpress2 : strSQLExpress4, tempDefn.FieldNameDESC, strCompare, strRuleValue, "")));
                                        }
                                    }
                                }
                            }

                            // A row with nothing for this table is skipped.
                            if (string.IsNullOrEmpty(strRuleItemTemp))
                                continue;

                            if (string.IsNullOrEmpty(strConditionSQL))
                            {
                                strConditionSQL = "(" + strRuleItemTemp + ")";
                            }
                            else
                            {
                                // Rows are chained with each later row's joiner and no space, as
                                // in (R1)OR(R2).
                                strConditionSQL += strFirstBoolean + "(" + strRuleItemTemp + ")";
                            }

                        }

                        if (!string.IsNullOrEmpty(strConditionSQL))
                        {
                            if (string.IsNullOrEmpty(reValue))
                            {
                                // Example with table T and condition X: " and o_projectno in
                                // (select ProjectNo from T  where X) and o_itemno in (select
                                // ItemNo from T where X)".
                                reValue = string.Format(
                                    strSQLTemp, string.Format(strSubQueryTemplet, strConditionSQL), string.Format(strSubQueryTemplet1, strConditionSQL));
                            }
                            else
                            {
                                reValue += string.Format(
                                    strSQLTemp, string.Format(strSubQueryTemplet, strConditionSQL), string.Format(strSubQueryTemplet1, strConditionSQL));
                            }
                        }
                    }
                }
            }

            return reValue;
        }

        /// <summary>
        /// When a non-empty value is written into column 4 of a project row, that row is ticked so
        /// it joins the search; clearing the value does not untick it. Header events (row index -1)
        /// are ignored.
        /// </summary>
        private void OnProjectAttrGridCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4 && e.RowIndex >= 0)
            {
                // The cast expects the value cell to hold a string or null.
                if (!string.IsNullOrEmpty((string)this.projectAttrDataGrid[e.ColumnIndex, e.RowIndex].Value))
                {
                    this.projectAttrDataGrid[0, e.RowIndex].Value = true;
                }
            }
        }

    }
}

/*
 * Builds the SQL query for searching the CDMS_Doc table from the search form's controls. Free-text
 * fields are paired with an operator combo box. Lookup combo boxes carry a Hashtable in their Tag
 * that maps display text to an int id. A project scope, an extended attribute fragment and an
 * attribute condition held in docAttrData.Tag can narrow the search further. Each clause is
 * prefixed with AND unless it is the first one, which is detected by comparing the string length
 * with the bare prefix. Any error is shown in a message box and yields null, and a search with no
 * clauses returns an unfiltered query.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : Form
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null passes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the combo box text only if it matches one of the box's items, ignoring case, so
        /// only listed operators reach the SQL. It returns the text as typed rather than the item's
        /// own casing. An unlisted operator or an empty item list throws ArgumentException, which
        /// GetSearchDocSQLString catches and reports.
        /// </summary>
        private static string Condition(ComboBox conditionCB)
        {
            foreach (object item in conditionCB.Items)
            {
                // Null items are skipped, so they can never match the typed text.
                if (item != null && string.Equals(item.ToString(), conditionCB.Text, StringComparison.OrdinalIgnoreCase))
                    return conditionCB.Text;
            }
            throw new ArgumentException("Unknown search condition: " + conditionCB.Text);
        }

        /// <summary>
        /// Trims the value and, if it is already wrapped in one pair of single quotes, strips them
        /// and undoes doubled quotes inside. It then re-escapes and wraps the result, so quoted and
        /// unquoted input give the same literal: " '10' " and "10" both become '10'.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            value = value.Trim();
            // The length check keeps a lone quote from counting as both opening and closing quote:
            // "'" is escaped to ''''. Input "''" gives the empty literal ''.
            if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            return "'" + EscapeSql(value) + "'";
        }

        /// <summary>
        /// Splits a BETWEEN operand at the first " AND ", matched case-insensitively, and quotes
        /// each side. For example, "10 and 20" becomes '10' AND '20'. The + 5 skips the five
        /// characters of " AND ". Input without the separator throws ArgumentException.
        /// </summary>
        private static string BetweenRange(string value)
        {
            int pos = value.IndexOf(" AND ", StringComparison.OrdinalIgnoreCase);
            if (pos < 0)
                throw new ArgumentException("Invalid range: " + value);
            return QuoteLiteral(value.Substring(0, pos)) + " AND " + QuoteLiteral(value.Substring(pos + 5));
        }

        /// <summary>
        /// Each control contributes at most one parenthesised clause, in a fixed order. Values
        /// typed into text fields go through EscapeSql or QuoteLiteral, and lookup values are the
        /// int ids from the Tag tables.
        /// </summary>
        private string GetSearchDocSQLString()
        {
            string strSQL = "Select * FROM CDMS_Doc Where ";
            // Holds the length of the bare prefix ending in "Where ". While strSQL still has this
            // length no clause has been added, so the next clause is written without a leading
            // AND. The final check below relies on it too.
            int lentgh = strSQL.Length;
            try
            {
                Hashtable ht;
                int id;

                // Empty text means no filter for this column. When the operator is LIKE, the value
                // is wrapped in % for a substring match; any other listed operator compares
                // against the plain quoted value.
                if (docName.Text.Length > 0)
                {
                    // Upper-casing means "like" typed in lower case also takes the wildcard
                    // branch; Condition still checks it against the list.
                    if (docNameConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_itemname " + Condition(docNameConditionCB) + " '%" + EscapeSql(docName.Text) + "%') ";
                        else
                            strSQL += "AND (o_itemname " + Condition(docNameConditionCB) + " '%" + EscapeSql(docName.Text) + "%') ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_itemname " + Condition(docNameConditionCB) + " '" + EscapeSql(docName.Text) + "') ";
                        else
                            strSQL += "AND (o_itemname " + Condition(docNameConditionCB) + " '" + EscapeSql(docName.Text) + "') ";
                    }
                }

                // The description clause has the same shape as the name clause; the double space
                // before the literal does not change the SQL.
                if (docDesc.Text.Length > 0)
                {
                    if (docDescConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_itemdesc " + Condition(docDescConditionCB) + "  '%" + EscapeSql(docDesc.Text) + "%') ";
                        else
                            strSQL += "AND (o_itemdesc " + Condition(docDescConditionCB) + "  '%" + EscapeSql(docDesc.Text) + "%') ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_itemdesc " + Condition(docDescConditionCB) + "  '" + EscapeSql(docDesc.Text) + "') ";
                        else
                            strSQL += "AND (o_itemdesc " + Condition(docDescConditionCB) + "  '" + EscapeSql(docDesc.Text) + "') ";
                    }
                }

                // The version is compared as a quoted string, like the other text fields.
                if (docVersion.Text.Length > 0)
                {
                    if (docVersionConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_version " + Condition(docVersionConditionCB) + " '%" + EscapeSql(docVersion.Text) + "%') ";
                        else
                            strSQL += "AND (o_version " + Condition(docVersionConditionCB) + " '%" + EscapeSql(docVersion.Text) + "%') ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_version " + Condition(docVersionConditionCB) + " '" + EscapeSql(docVersion.Text) + "') ";
                        else
                            strSQL += "AND (o_version " + Condition(docVersionConditionCB) + " '" + EscapeSql(docVersion.Text) + "') ";
                    }
                }

                // A lookup filter applies only when the combo text is a key of the Tag table. The
                // cast to int throws if the stored value is not a boxed int, and the catch below
                // reports that.
                ht = (Hashtable)docWorkFlowCB.Tag;
                if (ht != null && ht.Contains(docWorkFlowCB.Text))
                {
                    id = (int)ht[docWorkFlowCB.Text];

                    // Selects documents whose workflow instance comes from the chosen workflow
                    // definition. LIKE against an id string that has no wildcards behaves as
                    // equality.
                    if (lentgh == strSQL.Length)
                        strSQL += "(o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_DefWorkFlowNo like '" + id.ToString() + "'))";
                    else
                        strSQL += "AND (o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_DefWorkFlowNo like '" + id.ToString() + "'))";
                }

                // Filters on the chosen application id.
                ht = (Hashtable)docApplComboBox.Tag;
                if (ht != null && ht.Contains(docApplComboBox.Text))
                {
                    id = (int)ht[docApplComboBox.Text];

                    if (strSQL.Length == lentgh)
                        strSQL += "(o_applno = '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_applno = '" + id.ToString() + "') ";
                }

                // Two nested subqueries: the definition id selects work states, those select
                // workflow instances, and those select documents.
                ht = (Hashtable)docWorkStateCB.Tag;
                if (ht != null && ht.Contains(docWorkStateCB.Text))
                {
                    id = (int)ht[docWorkStateCB.Text];

                    if (lentgh == strSQL.Length)
                        strSQL += "(o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_StateNo IN (select O_stateno from CDMS_WorkState where o_DefStateNo like  '" + id.ToString() + "')))";
                    else
                        strSQL += "AND (o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_StateNo IN (select O_stateno from CDMS_WorkState where o_DefStateNo like  '" + id.ToString() + "')))";
                }

                // Filters on the chosen document status id.
                ht = (Hashtable)docStateCB.Tag;
                if (ht != null && ht.Contains(docStateCB.Text))
                {
                    id = (int)ht[docStateCB.Text];
                    if (strSQL.Length == lentgh)
                        strSQL += "(o_dmsstatus = '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_dmsstatus = '" + id.ToString() + "') ";
                }

                // Filters on the id of the document's creator.
                ht = (Hashtable)docCreatorCB.Tag;
                if (ht != null && ht.Contains(docCreatorCB.Text))
                {
                    id = (int)ht[docCreatorCB.Text];
                    if (strSQL.Length == lentgh)
                        strSQL += "(o_creatorno = '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_creatorno = '" + id.ToString() + "') ";
                }

                // Time fields accept three forms: LIKE with wildcards, BETWEEN or NOT BETWEEN with
                // an "x AND y" range, or any other listed operator with a single literal.
                if (docCreateTime.Text.Length > 0)
                {
                    if (docCreateTimeConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_credatetime " + Condition(docCreateTimeConditionCB) + " '%" + EscapeSql(docCreateTime.Text) + "%') ";
                        else
                            strSQL += "AND (o_credatetime " + Condition(docCreateTimeConditionCB) + " '%" + EscapeSql(docCreateTime.Text) + "%') ";
                    }
                    else if (docCreateTimeConditionCB.Text.ToUpper() == "BETWEEN"
                     || docCreateTimeConditionCB.Text.ToUpper() == "NOT BETWEEN")
                    {
                        // BetweenRange already quotes both ends, so no quotes are added here. The
                        // extra space before ")" in the AND branch does not change the SQL.
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_credatetime " + Condition(docCreateTimeConditionCB) + " " + BetweenRange(docCreateTime.Text) + ") ";
                        else
                            strSQL += "AND (o_credatetime " + Condition(docCreateTimeConditionCB) + " " + BetweenRange(docCreateTime.Text) + " ) ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_credatetime " + Condition(docCreateTimeConditionCB) + " '" + EscapeSql(docCreateTime.Text) + "') ";
                        else
                            strSQL += "AND (o_credatetime " + Condition(docCreateTimeConditionCB) + " '" + EscapeSql(docCreateTime.Text) + "') ";
                    }
                }

                // Filters on the chosen updater id.
                ht = (Hashtable)docUpdaterCB.Tag;
                if (ht != null && ht.Contains(docUpdaterCB.Text))
                {
                    id = (int)ht[docUpdaterCB.Text];

                    if (lentgh == strSQL.Length)
                        strSQL += "(o_updaterno = '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_updaterno = '" + id.ToString() + "') ";
                }

                // Uses the same three forms as the creation time field, applied to o_updatetime.
                if (docUpdateTime.Text.Length > 0)
                {
                    if (docUpdateTimeConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_updatetime " + Condition(docUpdateTimeConditionCB) + " '%" + EscapeSql(docUpdateTime.Text) + "%') ";
                        else
                            strSQL += "AND (o_updatetime " + Condition(docUpdateTimeConditionCB) + " '%" + EscapeSql(docUpdateTime.Text) + "%') ";
                    }
                    else if (docUpdateTimeConditionCB.Text.ToUpper() == "BETWEEN"
                     || docUpdateTimeConditionCB.Text.ToUpper() == "NOT BETWEEN")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_updatetime " + Condition(docUpdateTimeConditionCB) + " " + BetweenRange(docUpdateTime.Text) + ") ";
                        else
                            strSQL += "AND (o_updatetime " + Condition(docUpdateTimeConditionCB) + " " + BetweenRange(docUpdateTime.Text) + " ) ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_updatetime " + Condition(docUpdateTimeConditionCB) + " '" + EscapeSql(docUpdateTime.Text) + "') ";
                        else
                            strSQL += "AND (o_updatetime " + Condition(docUpdateTimeConditionCB) + " '" + EscapeSql(docUpdateTime.Text) + "') ";
                    }
                }

                // Filters on the file name, using the same LIKE or plain-operator forms as the
                // other text fields.
                if (docFName.Text.Length > 0)
                {
                    if (docFNameConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (lentgh == strSQL.Length)
                            strSQL += "(o_filename " + Condition(docFNameConditionCB) + " '%" + EscapeSql(docFName.Text) + "%') ";
                        else
                            strSQL += "AND (o_filename " + Condition(docFNameConditionCB) + " '%" + EscapeSql(docFName.Text) + "%') ";
                    }
                    else
                    {
                        if (lentgh == strSQL.Length)
                            strSQL += "(o_filename " + Condition(docFNameConditionCB) + " '" + EscapeSql(docFName.Text) + "') ";
                        else
                            strSQL += "AND (o_filename " + Condition(docFNameConditionCB) + " '" + EscapeSql(docFName.Text) + "') ";
                    }
                }

                // The size is compared as a quoted literal, so LIKE matches digits within the
                // stored value.
                if (docFSize.Text.Length > 0)
                {
                    if (docFSizeConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_size " + Condition(docFSizeConditionCB) + " '%" + EscapeSql(docFSize.Text) + "%') ";
                        else
                            strSQL += "AND (o_size " + Condition(docFSizeConditionCB) + " '%" + EscapeSql(docFSize.Text) + "%') ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_size " + Condition(docFSizeConditionCB) + " '" + EscapeSql(docFSize.Text) + "') ";
                        else
                            strSQL += "AND (o_size " + Condition(docFSizeConditionCB) + " '" + EscapeSql(docFSize.Text) + "') ";
                    }
                }

                // Filters on the chosen storage id.
                ht = (Hashtable)docStorageCB.Tag;
                if (ht != null && ht.Contains(docStorageCB.Text))
                {
                    id = (int)ht[docStorageCB.Text];
                    if (strSQL.Length == lentgh)
                        strSQL += "(o_storno LIKE '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_storno LIKE '" + id.ToString() + "') ";
                }

                // This also filters on o_updaterno. If both updater boxes are set, both clauses
                // are ANDed on that same column.
                ht = (Hashtable)docFUpdaterCB.Tag;
                if (ht != null && ht.Contains(docFUpdaterCB.Text))
                {
                    id = (int)ht[docFUpdaterCB.Text];

                    if (strSQL.Length == lentgh)
                        strSQL += "(o_updaterno LIKE '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_updaterno LIKE '" + id.ToString() + "') ";
                }

                // Filters on o_fupdatetime, using the same three forms as the other time fields.
                if (docFUpdateTime.Text.Length > 0)
                {
                    if (docFUpdateTimeConditionCB.Text.ToUpper() == "LIKE")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " '%" + EscapeSql(docFUpdateTime.Text) + "%') ";
                        else
                            strSQL += "AND (o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " '%" + EscapeSql(docFUpdateTime.Text) + "%') ";
                    }
                    else if (docFUpdateTimeConditionCB.Text.ToUpper() == "BETWEEN"
                     || docFUpdateTimeConditionCB.Text.ToUpper() == "NOT BETWEEN")
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " " + BetweenRange(docFUpdateTime.Text) + ") ";
                        else
                            strSQL += "AND (o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " " + BetweenRange(docFUpdateTime.Text) + " ) ";
                    }
                    else
                    {
                        if (strSQL.Length == lentgh)
                            strSQL += "(o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " '" + EscapeSql(docFUpdateTime.Text) + "') ";
                        else
                            strSQL += "AND (o_fupdatetime " + Condition(docFUpdateTimeConditionCB) + " '" + EscapeSql(docFUpdateTime.Text) + "') ";
                    }
                }

                // Filters on the chosen document template definition id.
                ht = (Hashtable)cbDocTempDefns.Tag;
                if (ht != null && ht.Contains(cbDocTempDefns.Text))
                {
                    id = (int)ht[cbDocTempDefns.Text];
                    if (strSQL.Length == lentgh)
                        strSQL += "(o_defnid LIKE '" + id.ToString() + "') ";
                    else
                        strSQL += "AND (o_defnid LIKE '" + id.ToString() + "') ";
                }

                // When findInProject is set, results are limited to project ids returned by
                // CDMS_FindSubDoc for its project number. When it is null, no project filter is
                // added.
                if (findInProject != null)
                {
                    if (strSQL.Length == lentgh)
                        strSQL += "(o_projectno IN (select [ID] from CDMS_FindSubDoc('" + findInProject.O_projectno.ToString() + "'))) ";
                    else
                        strSQL += "AND (o_projectno IN (select [ID] from CDMS_FindSubDoc('" + findInProject.O_projectno.ToString() + "'))) ";
                }

                // The extended attribute fragment is appended as it is when other clauses already
                // exist.
                string strEx = GetDocAttrSQLStringEx();
                if (!string.IsNullOrEmpty(strEx))
                {
                    if (strSQL.Length == lentgh)
                    {
                        // When the fragment is the first clause, the leading "and" has to go. If
                        // the first "and" starts at index 5 or earlier, only the text after it is
                        // kept. For example, " AND (x)" has "and" at index 1, so Substring(4)
                        // leaves " (x)".
                        if (!(strEx.ToLower().IndexOf("and") > 5))
                            strEx = strEx.Substring(strEx.ToLower().IndexOf("and") + 3);
                        strSQL += strEx;
                    }
                    else
                        strSQL += strEx;
                }

                // The condition of 属性条件 "..." (AttrConditionForm.SQLCondition) also starts
                // with its own AND.
                string strCondition = docAttrData.Tag as string;
                // As the first clause, the condition is trimmed and its first three characters,
                // the leading AND, are dropped. A trimmed condition shorter than three characters
                // makes Substring throw, and the catch below reports it.
                if (!string.IsNullOrEmpty(strCondition))
                    strSQL += strSQL.Length == lentgh ? strCondition.Trim().Substring(3) : strCondition;
            }
            catch (Exception ex)
            {
                // Covers an unlisted operator, a range without AND and a bad cast. Each is shown
                // to the user, and null tells the caller no query was built.
                MessageBox.Show(ex.Message);
                return null;
            }
            // If no clause was added, the dangling "Where" would be invalid SQL, so the query
            // falls back to selecting every document.
            if (lentgh == strSQL.Length)
            {
                strSQL = "Select * FROM CDMS_Doc";
            }

            return strSQL;
        }
    }
}

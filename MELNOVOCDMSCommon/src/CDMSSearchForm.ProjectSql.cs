/*
 * Turns the search form's controls into query strings and handles the form's search-related
 * events. GetSearchProjectSQLString goes through the project tab's fields in a fixed order and
 * adds one parenthesised condition for each filled field to a CDMS_Project select.
 * GetCurSqlString, saveSearchAs_Click and saveSearch_Click choose a builder by the selected tab
 * index: 0 documents, 1 projects, 2 full text, 3 typed SQL. Several combo boxes hold a Hashtable
 * in their Tag that maps the shown text to an int number; OnSelDefWorkFlowChanged refills the
 * work-state tables, and the SQL builder reads them. The other handlers open condition dialogs
 * that write an operator and a value back into the controls, reset a tab's controls, and store a
 * built query on searchProject.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : Form
    {
        #region privateFuntions
        /// <summary>
        /// Doubles every single quote so the text can sit between single quotes in a SQL literal
        /// without ending it early; for example, it's becomes it''s. Null comes back unchanged as
        /// null, and an empty string stays empty.
        /// </summary>
        private static string EscapeSqlValue(string text)
        {
            return text == null ? text : text.Replace("'", "''");
        }
        /// <summary>
        /// Builds the SELECT for the project tab. Each filled text box or recognised combo
        /// selection adds one condition, joined with AND, in the order of the regions below.
        /// Operators are copied straight from the operator combo box text, so they must already be
        /// valid SQL such as = or LIKE. Example: the name abc with LIKE and a creator that maps to
        /// 7 gives Select * FROM CDMS_Project Where (o_projectname LIKE '%abc%') AND (o_creatorno
        /// LIKE '7') .
        /// </summary>
        private string GetSearchProjectSQLString()
        {
            string value = "Select * FROM CDMS_Project Where ";
            // oldLen marks the length of the bare prefix. Each later comparison of value.Length
            // with it tells whether any condition has been added yet, so only the first condition
            // is written without a leading AND.
            int oldLen = value.Length;
            // An exception anywhere in this block is shown in a message box, and the conditions
            // appended before it are still returned.
            try
            {
                #region ////名称
                // An empty name box adds nothing; the operator combo is only read when there is a
                // value.
                if (projectName.Text.Length > 0)
                {
                    #region
                    // The operator is compared upper-cased, so like and Like also take this
                    // branch. The value is wrapped in % on both sides so it matches anywhere in
                    // the column, e.g. abc becomes '%abc%', while the operator itself is written
                    // exactly as typed.
                    if (projectNameCB.Text.ToUpper() == "LIKE")
                    {
                        if (oldLen == value.Length )
                            value += "(o_projectname " + projectNameCB.Text + " '%" + EscapeSqlValue(projectName.Text) + "%') ";
                        else
                            value += "AND (o_projectname " + projectNameCB.Text + " '%" + EscapeSqlValue(projectName.Text) + "%') ";
                        
                    }
                    else
                    {
                        // Any other operator compares against the whole quoted value, with no
                        // wildcards added.
                        if (oldLen == value.Length)
                            value += "(o_projectname "+ projectNameCB.Text +" '" + EscapeSqlValue(projectName.Text) + "') ";
                        else
                            value += "AND (o_projectname " + projectNameCB.Text + " '" + EscapeSqlValue(projectName.Text) + "') ";
                    }
                    #endregion
                }
               #endregion
                
                #region ////描述
                // Same three-way pattern as the name, applied to o_projectdesc.
                if (projectDesc.Text.Length > 0)
                {
                    #region
                    if (projectDescCB.Text.ToUpper() == "LIKE")
                    {
                        if (oldLen == value.Length)
                            value += "(o_projectdesc " + projectDescCB.Text + " '%" + EscapeSqlValue(projectDesc.Text) + "%') ";
                        else
                            value += "AND (o_projectdesc " + projectDescCB.Text + " '%" + EscapeSqlValue(projectDesc.Text) + "%') ";
                    }
                    else
                    {
                        if (oldLen == value.Length)
                            value += "(o_projectdesc " + projectDescCB.Text + " '" + EscapeSqlValue(projectDesc.Text) + "') ";
                        else
                            value += "AND (o_projectdesc " + projectDescCB.Text + " '" + EscapeSqlValue(projectDesc.Text) + "') ";
                       
                    }
                    #endregion
                }
               #endregion
                #region ////版本
              
                // Same pattern again for o_version; the version is compared as quoted text, not as
                // a number.
                if (projectVersion.Text.Length > 0)
                {
                    #region
                    if (projectVersionCB.Text.ToUpper() == "LIKE")
                    {
                        if (oldLen == value.Length)
                            value += "(o_version " + projectVersionCB.Text + " '%" + EscapeSqlValue(projectVersion.Text) + "%') ";
                        else
                            value += "AND (o_version " + projectVersionCB.Text + " '%" + EscapeSqlValue(projectVersion.Text) + "%') ";

                    }
                    else
                    {
                        if (oldLen == value.Length)
                            value += "(o_version " + projectVersionCB.Text + " '" + EscapeSqlValue(projectVersion.Text) + "') ";
                        else
                            value += "AND (o_version " + projectVersionCB.Text + " '" + EscapeSqlValue(projectVersion.Text) + "') ";
                    }
                    #endregion
                }
                #endregion
                #region  ////工作流程
                // The Tag is expected to hold a Hashtable from display text to an int number. A
                // Tag of another type makes this cast throw, which ends building early through the
                // catch below. Text that is not a key, such as a blank selection, adds no
                // condition.
                Hashtable wfHt = (Hashtable)projectWorkFlowCB.Tag;
                if (wfHt != null && wfHt.Contains(projectWorkFlowCB.Text))
                {
                    // The stored value is unboxed straight to int, so it must have been stored as
                    // a boxed int, as OnSelDefWorkFlowChanged does with O_No for the work-state
                    // tables.
                    int no = (int)wfHt[projectWorkFlowCB.Text];
                    // Keeps projects whose o_workflowno appears among CDMS_WorkFlow rows with the
                    // chosen o_DefWorkFlowNo. LIKE without wildcards compares against the number's
                    // text, e.g. '12'.
                    if (value.Length == oldLen)
                        value += "(o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_DefWorkFlowNo like '" + no + "'))";
                    else
                        value += "AND " +
                            "(o_workflowno IN (select o_WorkFlowno from CDMS_WorkFlow where o_DefWorkFlowNo like '" + no + "'))";
                }
                #endregion
                
                #region ////工作阶段
                // Work states are two steps away from the project. The state number selects
                // CDMS_WorkState rows, their O_stateno values select CDMS_WorkFlow rows, and those
                // workflow numbers filter the projects. This table is rebuilt whenever the
                // workflow selection changes.
                Hashtable wsHt = (Hashtable)projectWorkStateCB.Tag;
                if (wsHt != null && wsHt.Contains(projectWorkStateCB.Text))
                {
                    int no = (int)wsHt[projectWorkStateCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_workflowno IN " +
                            "(select o_WorkFlowno from CDMS_WorkFlow where o_StateNo IN " +
                            "(select O_stateno from CDMS_WorkState where o_DefStateNo like  '" + no + "')))";
                    else
                        value += "AND " +
                            "(o_workflowno IN " +
                            "(select o_WorkFlowno from CDMS_WorkFlow where o_StateNo IN " +
                            "(select O_stateno from CDMS_WorkState where o_DefStateNo like  '" + no + "')))";
                }
                #endregion
               #region
                // Status, creator, updater, archiver, storage and template all use the same
                // lookup: the mapped int is written as a quoted LIKE pattern against one column of
                // the project row.
                Hashtable stHT = (Hashtable)projectStatusCB.Tag;
                if (stHT != null && stHT.Contains(projectStatusCB.Text))
                {
                    int no = (int)stHT[projectStatusCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_status LIKE '" + no + "') ";
                    else
                        value += "AND (o_status LIKE '" + no + "') ";
                }
               #endregion

                #region ////创建者
                // For example, a creator entry that the table maps to 7 adds (o_creatorno LIKE
                // '7').
                Hashtable hts = (Hashtable)projectCreatorCB.Tag;
                if (hts != null && hts.Contains(projectCreatorCB.Text))
                {
                    int no = (int)hts[projectCreatorCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_creatorno LIKE '" + no + "') ";
                    else
                        value += "AND (o_creatorno LIKE '" + no + "') ";
                }
                #endregion

                #region ////创建时间
                #region
                // Creation date supports three shapes: LIKE wraps the text in %, BETWEEN and NOT
                // BETWEEN insert it without quotes, and any other operator quotes it.
                if (projectCreDate.Text.Length > 0)
                {
                    if (projectCreDateCB.Text.ToUpper() == "LIKE")
                    {
                        if (oldLen == value.Length)
                            value += "(o_credatetime " + projectCreDateCB.Text + " '%" + EscapeSqlValue(projectCreDate.Text) + "%') ";
                        else
                            value += "AND (o_credatetime " + projectCreDateCB.Text + " '%" + EscapeSqlValue(projectCreDate.Text) + "%') ";

                    }
                    else if (projectCreDateCB.Text.ToUpper() == "BETWEEN" || projectCreDateCB.Text.ToUpper() == "NOT BETWEEN")
                    {
                        // For BETWEEN the text is written as is, so it must itself hold both
                        // bounds with their quotes and the AND between them; for example, 'a' AND
                        // 'b' gives (o_credatetime BETWEEN 'a' AND 'b').
                        if (oldLen == value.Length)
                            value += "(o_credatetime " + projectCreDateCB.Text + " " + projectCreDate.Text + ") ";
                        else
                            value += "AND (o_credatetime " + projectCreDateCB.Text + " " + projectCreDate.Text + ") ";
                    }
                    else
                    {
                        if (oldLen == value.Length)
                            value += "(o_credatetime " + projectCreDateCB.Text + " '" + EscapeSqlValue(projectCreDate.Text) + "') ";
                        else
                            value += "AND (o_credatetime " + projectCreDateCB.Text + " '" + EscapeSqlValue(projectCreDate.Text) + "') ";
                    }
                }
                #endregion
                #endregion

                #region ////修改者
                // hts is reused for each of the following lookups and is reassigned from the next
                // combo box's Tag before it is tested.
                hts = (Hashtable)projectUpdaterCB.Tag;
                if (hts != null && hts.Contains(projectUpdaterCB.Text))
                {
                    int no = (int)hts[projectUpdaterCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_updaterno LIKE '" + no + "') ";
                    else
                        value += "AND (o_updaterno LIKE '" + no + "') ";
                }
                #endregion

                #region////修改时间
                // Update time follows the same three branches as creation date, against
                // o_updatetime.
                if (projectUpdateTime.Text.Length > 0)
                {
                    if (projectUpdateTimeCB.Text.ToUpper() == "LIKE")
                    {
                        if (oldLen == value.Length)
                            value += "(o_updatetime " + projectUpdateTimeCB.Text + " '%" + EscapeSqlValue(projectUpdateTime.Text) + "%') ";
                        else
                            value += "AND (o_updatetime " + projectUpdateTimeCB.Text + " '%" + EscapeSqlValue(projectUpdateTime.Text) + "%') ";
                    }
                    else if (projectUpdateTimeCB.Text.ToUpper() == "BETWEEN" || projectUpdateTimeCB.Text.ToUpper() == "NOT BETWEEN")
                    {
                        if (oldLen == value.Length)
                            value += "(o_updatetime " + projectUpdateTimeCB.Text + " '" + projectUpdateTime.Text + "') ";
                        else
                            value += "AND (o_updatetime " + projectUpdateTimeCB.Text + " '" + projectUpdateTime.Text + "') ";
                    }
                    else
                    {
                        if (oldLen == value.Length)
                            value += "(o_updatetime " + projectUpdateTimeCB.Text + " '" + EscapeSqlValue(projectUpdateTime.Text) + "') ";
                        else
                            value += "AND (o_updatetime " + projectUpdateTimeCB.Text + " '" + EscapeSqlValue(projectUpdateTime.Text) + "') ";
                    }
                }
                #endregion

                #region  ////归档者
                hts = (Hashtable)projectAchiverCB.Tag;
                if (hts != null && hts.Contains(projectAchiverCB.Text))
                {
                    int no = (int)hts[projectAchiverCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_archiveno LIKE '" + no + "') ";
                    else
                        value += "AND (o_archiveno LIKE '" + no + "') ";
                }
                #endregion

                #region////归档时间
                if (projectArchiveDate.Text.Length > 0)
                {
                }
                #endregion

                #region////缺省存储区
                hts = (Hashtable)projectStorageCB.Tag;
                if (hts != null && hts.Contains(projectStorageCB.Text))
                {
                    int no = (int)hts[projectStorageCB.Text];
                    if (value.Length == oldLen)
                        value += "(o_defaultstor LIKE '" + no + "') ";
                    else
                        value += "AND (o_defaultstor LIKE '" + no + "') ";
                }
                #endregion
                #region  ////所属模板
                // o_defnid is filtered by the template chosen in cbProjectTempDefns, using the
                // same text-to-int table lookup.
                hts = (Hashtable)cbProjectTempDefns.Tag;
                if (hts != null && hts.Contains(cbProjectTempDefns.Text))
                {
                    int no = (int)hts[cbProjectTempDefns.Text];
                    if (value.Length == oldLen)
                        value += "(o_defnid LIKE '" + no + "') ";
                    else
                        value += "AND (o_defnid LIKE '" + no + "') ";
                }
                #endregion
              #region
                // When the search is limited to a folder, only projects whose number is among the
                // [ID] values that the CDMS_FindSubDoc table function returns for that folder's
                // number are kept.
                if (findInProject != null)
                {
                    if (value.Length == oldLen)
                        value += "(o_projectno IN (select [ID] from CDMS_FindSubDoc('" + findInProject.O_projectno + "'))) ";
                    else
                        value += "AND (o_projectno IN ( select [ID] from CDMS_FindSubDoc('" + findInProject.O_projectno + "'))) ";
                }
                 #endregion
                #region
                // The attribute conditions from the grid come back as one fragment, which is
                // appended unchanged after earlier conditions.
                string strSQlNet = GetProjectAttrSQLStringEx();
                if (!string.IsNullOrEmpty(strSQlNet))
                {
                    if (value.Length == oldLen)
                    {
                        // When it is the first condition, a leading and found within the first six
                        // characters is cut off together with everything before it, so WHERE is
                        // not followed by AND. For example, ' AND (x)' has and at index 1 and
                        // becomes ' (x)'.
                        if (strSQlNet.ToLower().IndexOf("and") <= 5)
                            strSQlNet = strSQlNet.Substring(strSQlNet.ToLower().IndexOf("and") + 3);
                        value += strSQlNet;
                    }
                    else
                        value += strSQlNet;
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // The error is only reported; execution continues to the tail below with whatever
                // was built so far.
                MessageBox.Show(ex.Message);
            }
            // If no field added a condition, the dangling Where is dropped and every project is
            // selected.
            if (value.Length == oldLen)
            {
                value = "Select * FROM CDMS_Project";
            }
            return value;
        }
        /// <summary>
        /// Produces a marker string rather than SQL: [FullSearchText]:keyword:text. The keyword is
        /// that of findInProject, or empty when the search is not limited to a folder; e.g. the
        /// text report with no folder gives [FullSearchText]::report.
        /// </summary>
        private string GetFullSearchSQLString()
        {
            string sqlString = "";
            string formatString = "[FullSearchText]:{0}:{1}";
            string projNoString = "";
            try
            {
                projNoString = this.findInProject != null ? this.findInProject.KeyWord : "";
                sqlString = string.Format(formatString, projNoString, this.fullText.Text);
            }
            catch (System.Exception ex)
            {
                // On failure the message is shown and the empty string set above is returned.
                MessageBox.Show(ex.Message);
            }
            return sqlString;
        }
        /// <summary>
        /// Returns findDocList, or null when it is unset. Callers receive the same list object, so
        /// changes they make show up here too.
        /// </summary>
        public List<MELNOVO.CDMS.Server.Doc> GetFindedDocList()
        {
            if (this.findDocList != null)
                return this.findDocList;
            else return null;
        }
        /// <summary>
        /// Same as GetFindedDocList, for findProjectList.
        /// </summary>
        public List<MELNOVO.CDMS.Server.Project> GetFindedProjectList()
        {
            if (this.findProjectList != null)
                return this.findProjectList;
            else return null;
        }

        /// <summary>
        /// Returns the query for the tab shown: 0 document SQL, 1 project SQL, 2 the full-text
        /// marker, 3 and 4 the text in sqlSearchText. Any other index, including -1 when no tab is
        /// selected, gives an empty string.
        /// </summary>
        public string GetCurSqlString()
        {
            if (this.tabControl.SelectedIndex == 0)
                return GetSearchDocSQLString();
            else if (this.tabControl.SelectedIndex == 1)
                return GetSearchProjectSQLString();
            else if (this.tabControl.SelectedIndex == 2)
                return GetFullSearchSQLString();
            else if (this.tabControl.SelectedIndex == 3)
                return sqlSearchText.Text;
            else if (this.tabControl.SelectedIndex == 4)
                return sqlSearchText.Text;
            else
                return "";
        }
        #endregion
        #region Event
        /// <summary>
        /// Mouse handler for the set-condition buttons beside the project fields; the sender
        /// decides which field is edited. Each branch opens a new ConditionForm preloaded with the
        /// field's label, current operator and current value. It copies the dialog's operator and
        /// value back only when the dialog closes with OK, so Cancel leaves the controls untouched.
        /// Mode 0 is used for the three text fields and mode 1 for the three time fields.
        /// </summary>
        private void OnSetSearchProjectCondition(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == btSetProjectName)
                {
                    ConditionForm cf = new ConditionForm(0);
                    cf.SetSearchFiledAndValue("文件夹名字", this.projectNameCB.Text, this.projectName.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out keyValue, out key);
                        string value;
                        cf.GetValue(out value, out key);
                        this.projectNameCB.Text = keyValue;
                        this.projectName.Text = value;
                    }
                }
                if (sender == btSetProjectDesc)
                {
                    ConditionForm cf = new ConditionForm(0);
                    cf.SetSearchFiledAndValue("文件夹描述", this.projectDescCB.Text, this.projectDesc.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out keyValue, out key);
                        string value;
                        cf.GetValue(out value, out key);
                        this.projectDescCB.Text = keyValue;
                        this.projectDesc.Text = value;
                    }
                }
                if (sender == btSetProjectVersion)
                {
                    ConditionForm cf = new ConditionForm(0);
                    cf.SetSearchFiledAndValue("文件夹版本", this.projectVersionCB.Text, this.projectVersion.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out keyValue, out key);
                        string value;
                        cf.GetValue(out value, out key);
                        this.projectVersionCB.Text = keyValue;
                        this.projectVersion.Text = value;
                    }
                }
                if (sender == btSetProjectCreDate)
                {
                    ConditionForm cf = new ConditionForm(1);
                    cf.SetSearchFiledAndValue("创建时间", this.projectCreDateCB.Text, this.projectCreDate.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out key, out keyValue);
                        string value;
                        cf.GetValue(out key, out value);
                        this.projectCreDateCB.Text = keyValue;
                        this.projectCreDate.Text = value;
                    }
                }
                if (sender == btSetProjectUpdateTime)
                {
                    ConditionForm cf = new ConditionForm(1);
                    cf.SetSearchFiledAndValue("更新时间", this.projectUpdateTimeCB.Text, this.projectUpdateTime.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out key, out keyValue);
                        string value;
                        cf.GetValue(out key, out value);
                        this.projectUpdateTimeCB.Text = keyValue;
                        this.projectUpdateTime.Text = value;
                    }
                }
                if (sender == btSetProjectArchiveDate)
                {
                    ConditionForm cf = new ConditionForm(1);
                    cf.SetSearchFiledAndValue("归档时间", this.projectArchiveDateCB.Text, this.projectArchiveDate.Text);
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        string key, keyValue;
                        cf.GetKeyWord(out key, out keyValue);
                        string value;
                        cf.GetValue(out key, out value);
                        this.projectArchiveDateCB.Text = keyValue;
                        this.projectArchiveDate.Text = value;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception from a dialog is shown, and the remaining branches are skipped.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Puts every listed combo box on both tabs on its first item. Each box must already hold
        /// at least one item, or setting SelectedIndex to 0 throws ArgumentOutOfRangeException.
        /// With no catch here, that exception reaches the caller and leaves the later boxes
        /// unchanged.
        /// </summary>
        private void AllComboxSelect0()
        {
            this.projectStorageCB.SelectedIndex = 0;
            this.docFolderDescConditionCB.SelectedIndex = 0;
            this.docFolderNameConditionCB.SelectedIndex = 0;
            this.docFUpdateTimeConditionCB.SelectedIndex = 0;
            this.docFSizeConditionCB.SelectedIndex = 0;
            this.docFNameConditionCB.SelectedIndex = 0;
            this.docStorageCB.SelectedIndex = 0;
            this.docFUpdaterCB.SelectedIndex = 0;
            this.docUpdateTimeConditionCB.SelectedIndex = 0;
            this.docCreateTimeConditionCB.SelectedIndex = 0;
            this.docVersionConditionCB.SelectedIndex = 0;
            this.docDescConditionCB.SelectedIndex = 0;
            this.docNameConditionCB.SelectedIndex = 0;
            this.docWorkStateCB.SelectedIndex = 0;
            this.docWorkFlowCB.SelectedIndex = 0;
            this.docUpdaterCB.SelectedIndex = 0;
            this.docCreatorCB.SelectedIndex = 0;
            this.docStateCB.SelectedIndex = 0;
            this.docApplComboBox.SelectedIndex = 0;
            this.projectArchiveDateCB.SelectedIndex = 0;
            this.projectUpdateTimeCB.SelectedIndex = 0;
            this.projectCreDateCB.SelectedIndex = 0;
            this.projectVersionCB.SelectedIndex = 0;
            this.projectDescCB.SelectedIndex = 0;
            this.projectNameCB.SelectedIndex = 0;
            this.projectAchiverCB.SelectedIndex = 0;
            this.projectUpdaterCB.SelectedIndex = 0;
            this.projectCreatorCB.SelectedIndex = 0;
            this.projectWorkStateCB.SelectedIndex = 0;
            this.projectWorkFlowCB.SelectedIndex = 0;
            this.projectStatusCB.SelectedIndex = 0;
            this.cbDocTempDefns.SelectedIndex = 0;
            this.cbProjectTempDefns.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds a backslash-separated path from the root down by walking ParentProject until it
        /// is null and prepending each ancestor's ToString; a project C inside B inside A gives
        /// A\B\C. Null yields an empty string. An exception is shown, and the path built so far is
        /// returned.
        /// </summary>
        private string GetProjectPath(MELNOVO.CDMS.Server.Project project)
        {
            string path = "";
            try
            {
                if (project != null)
                {
                    path = project.ToString;
                    MELNOVO.CDMS.Server.Project parent = project.ParentProject;
                    while (parent != null)
                    {
                        path = parent.ToString + "\\" + path;
                        parent = parent.ParentProject;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return path;
        }
        /// <summary>
        /// Resets the document tab: text boxes are emptied and combo boxes go back to their first
        /// item. Each control is touched only when it shows text. Any exception is swallowed
        /// silently, which also skips the resets after the failing one.
        /// </summary>
        private void ClearDocSearchCodition()
        {
            try
            {
                #region
                if (docName.Text.Length > 0)
                {
                    docName.Text = "";
                }
                if (docDesc.Text.Length > 0)
                {
                    docDesc.Text = "";
                }
                if (docVersion.Text.Length > 0)
                {
                    docVersion.Text = "";
                }
                if (docWorkFlowCB.Text.Length > 0)
                {
                    // Resetting by index makes the combo box's first item the shown value; with an
                    // empty Items list this throws and ends the method through the catch.
                    docWorkFlowCB.SelectedIndex = 0;
                }
                if (docApplComboBox.Text.Length > 0)
                {
                    docApplComboBox.SelectedIndex = 0;
                }
                if (docWorkStateCB.Text.Length > 0)
                {
                    docWorkStateCB.SelectedIndex = 0;
                }
                if (docStateCB.Text.Length > 0)
                {
                    docStateCB.SelectedIndex = 0;
                }
                if (docCreatorCB.Text.Length > 0)
                {
                    docCreatorCB.SelectedIndex = 0;
                }
                if (docCreateTime.Text.Length > 0)
                {
                    docCreateTime.Text = "";
                }
                if (docUpdaterCB.Text.Length > 0)
                {
                    docUpdaterCB.SelectedIndex = 0;
                }
                if (docUpdateTime.Text.Length > 0)
                {
                    docUpdateTime.Text = "";
                }
                if (docFName.Text.Length > 0)
                {
                    docFName.Text = "";
                }
                if (docFSize.Text.Length > 0)
                {
                    docFSize.Text = "";
                }
                if (docStorageCB.Text.Length > 0)
                {
                    docStorageCB.SelectedIndex = 0;
                }
                if (docFUpdaterCB.Text.Length > 0)
                {
                    docFUpdaterCB.SelectedIndex = 0;
                }
                if (docFUpdateTime.Text.Length > 0)
                {
                    docFUpdateTime.Text = "";
                }
                // The Tag holds the SQL condition stored by OnSelectAttrDataCondition, so it is
                // cleared together with the readable text.
                if (!string.IsNullOrEmpty(docAttrData.Text))
                {
                    docAttrData.Text = "";
                    docAttrData.Tag = null;
                }
                if (!string.IsNullOrEmpty(cbDocTempDefns.Text))
                {
                    cbDocTempDefns.SelectedIndex = 0;
                }
                #endregion
            }
            catch (System.Exception)
            {
              
            }
        }
        /// <summary>
        /// Resets the project tab in the same way as ClearDocSearchCodition, skipping untouched
        /// controls and swallowing exceptions, and also clears the attribute grids.
        /// </summary>
        private void ClearProjectSearchCodition()
        {
            try
            {
                #region
                if (projectName.Text.Length > 0)
                {
                    projectName.Text = "";
                }
                if (projectDesc.Text.Length > 0)
                {
                    projectDesc.Text = "";
                }
                if (projectVersion.Text.Length > 0)
                {
                    projectVersion.Text = "";
                }
                if (projectWorkFlowCB.Text.Length > 0)
                {
                    projectWorkFlowCB.SelectedIndex = 0;
                }
                if (projectWorkStateCB.Text.Length > 0)
                {
                    projectWorkStateCB.SelectedIndex = 0;
                }
                if (projectStatusCB.Text.Length > 0)
                {
                    projectStatusCB.SelectedIndex = 0;
                }
                if (projectCreatorCB.Text.Length > 0)
                {
                    projectCreatorCB.SelectedIndex = 0;
                }
                if (projectCreDate.Text.Length > 0)
                {
                    projectCreDate.Text = "";
                }
                if (projectUpdaterCB.Text.Length > 0)
                {
                    projectUpdaterCB.SelectedIndex = 0;
                }
                if (projectUpdateTime.Text.Length > 0)
                {
                    projectUpdateTime.Text = "";
                }
                if (projectAchiverCB.Text.Length > 0)
                {
                    projectAchiverCB.SelectedIndex = 0;
                }
                if (projectArchiveDate.Text.Length > 0)
                {
                    projectArchiveDate.Text = "";
                }
                if (projectStorageCB.Text.Length > 0)
                {
                    projectStorageCB.SelectedIndex = 0;
                }

                #region////清除属性栏
                // Unchecks cell 0 and empties cell 4 of every row in both the project grid and the
                // document grid. Clearing the project tab therefore also clears the document tab's
                // attribute rows, and both grids need at least five columns.
                if (this.projectAttrDataGrid.Rows.Count > 0)
                {
                    foreach (DataGridViewRow row in this.projectAttrDataGrid.Rows)
                    {
                        row.Cells[0].Value = false;
                        row.Cells[4].Value = "";
                    }
                }
                if (this.docAttrDataGrid.Rows.Count > 0)
                {
                    foreach (DataGridViewRow row in this.docAttrDataGrid.Rows)
                    {
                        row.Cells[0].Value = false;
                        row.Cells[4].Value = "";
                    }
                }
                #endregion
                #region
                if (!string.IsNullOrEmpty(cbProjectTempDefns.Text))
                {
                    cbProjectTempDefns.SelectedIndex = 0;
                }
                #endregion
                #endregion
            }
            catch (System.Exception)
            {
            }

        }
        /// <summary>
        /// Clears only the selected tab's conditions. The full-text tab has nothing to clear, tab 4
        /// is not handled, and exceptions are ignored.
        /// </summary>
        private void OnClearSearchCodition(object sender, EventArgs e)
        {

            try
            {
                if (tabControl.SelectedIndex == 0)
                {
                    ClearDocSearchCodition();
                }
                if (tabControl.SelectedIndex == 1)
                {
                    ClearProjectSearchCodition();
                }
                if (tabControl.SelectedIndex == 2)
                {
                }
                if (tabControl.SelectedIndex == 3)
                {
                    sqlSearchText.Text = "";
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the query for the current tab as GetCurSqlString does, except that tab 4 and any
        /// other index leave an empty string. It then passes the query and curDBSource to a modal
        /// SaveAsForm, and no emptiness check is made before the dialog opens.
        /// </summary>
        private void saveSearchAs_Click(object sender, EventArgs e)
        {
          
            string strSQL = "";
            if (this.tabControl.SelectedIndex == 0)
                strSQL =GetSearchDocSQLString();
            else if (this.tabControl.SelectedIndex == 1)
                strSQL =GetSearchProjectSQLString();
            else if (this.tabControl.SelectedIndex == 2)
                strSQL = GetFullSearchSQLString();
            else if (this.tabControl.SelectedIndex == 3)
                strSQL = this.sqlSearchText.Text;

            SaveAsForm saveAFrm = new SaveAsForm(curDBSource,strSQL);

            saveAFrm.ShowDialog();

        }
        /// <summary>
        /// Overwrites searchProject's SearchSQL with the current tab's query and calls Modify on
        /// it, but only when that project is of type Document or Query. A query that is empty after
        /// Trim is not written, and the stored text is the trimmed form.
        /// </summary>
        private void saveSearch_Click(object sender, EventArgs e)
        {
            if (this.searchProject != null && (searchProject.O_type == (MELNOVO.CDMS.Server.enProjectType.Document ) || searchProject.O_type == (MELNOVO.CDMS.Server.enProjectType.Query)))
            {
                string strSQL = "";
                if (this.tabControl.SelectedIndex == 0)
                    strSQL = GetSearchDocSQLString();
                else if (this.tabControl.SelectedIndex == 1)
                    strSQL = GetSearchProjectSQLString() ;
                else if (this.tabControl.SelectedIndex == 2)
                    strSQL = GetFullSearchSQLString();
                else if (this.tabControl.SelectedIndex == 3)
                    strSQL = this.sqlSearchText.Text;
                if (strSQL.Trim().Length > 0)
                {
                        searchProject.SearchSQL = strSQL.Trim();
                        searchProject.Modify();
                }
            }
        }
        /// <summary>
        /// Shows and enables saveSearch under exactly the type check that saveSearch_Click applies,
        /// so the command appears only when clicking it would store something.
        /// </summary>
        private void OnAdvanceDropDown(object sender, EventArgs e)
        {
            if (this.searchProject != null && (searchProject.O_type == (MELNOVO.CDMS.Server.enProjectType.Document) || searchProject.O_type == (MELNOVO.CDMS.Server.enProjectType.Query)))
            {
                this.saveSearch.Enabled = true;
                this.saveSearch.Visible = true;
            }
            else
            {
                this.saveSearch.Enabled = false;
                this.saveSearch.Visible = false;
            }
        }
        

        /// <summary>
        /// Keeps the work-state choices in step with the selected workflow definition on the tab in
        /// use. The selected text is matched against the ToString of each definition in
        /// curDBSource.AllDefWorkFlowList, and the first match wins. The work-state combo box and
        /// its Hashtable are then rebuilt from that definition's DefWorkStateList, mapping each
        /// state's display text to its O_No.
        /// </summary>
        private void OnSelDefWorkFlowChanged(object sender, System.EventArgs e)
        {
            // Without a data source there is nothing to look up, so both combo boxes keep their
            // current items.
            if (this.curDBSource == null) return;
            try
            {
                MELNOVO.CDMS.Server.DefWorkFlow defWorkFlow = null;
                MELNOVO.CDMS.Server.DefWorkState defWorkState = null;
                // The sender must also belong to the tab in use; a change event from the other
                // tab's combo box does nothing.
                if (tabControl.SelectedIndex == 0)//doc
                {
                    if (sender == docWorkFlowCB)
                    {
                        string wfName = docWorkFlowCB.Text;
                        if (this.curDBSource.AllDefWorkFlowList == null || this.curDBSource.AllDefWorkFlowList.Count <= 0) return;
                        foreach (MELNOVO.CDMS.Server.DefWorkFlow df in this.curDBSource.AllDefWorkFlowList)
                        {
                            if (df.ToString == wfName)
                            {
                                defWorkFlow = df;
                                break;
                            }
                        }
                        // An unknown workflow name, such as a blank selection, returns here and
                        // keeps the previous work-state items and table.
                        if (defWorkFlow == null) return;
                        // When the Tag already holds a Hashtable, that same object is cleared and
                        // refilled, so GetSearchProjectSQLString and the document builder read the
                        // new states through the Tag.
                        Hashtable htWorkStateAll = docWorkStateCB.Tag != null && docWorkStateCB.Tag is Hashtable ? (Hashtable)(docWorkStateCB.Tag) : new Hashtable();
                        htWorkStateAll.Clear();
                        docWorkStateCB.Items.Clear();
                        if (defWorkFlow.DefWorkStateList != null && defWorkFlow.DefWorkStateList.Count > 0)
                        {
                            foreach (MELNOVO.CDMS.Server.DefWorkState entry in defWorkFlow.DefWorkStateList)
                            {
                                defWorkState = entry as MELNOVO.CDMS.Server.DefWorkState;
                                // States with the same display text keep only the first O_No in
                                // the table, while each one is still added to the combo list.
                                if (!htWorkStateAll.Contains(defWorkState.ToString))
                                    htWorkStateAll.Add(defWorkState.ToString, defWorkState.O_No);
                                docWorkStateCB.Items.Add(defWorkState.ToString);
                            }
                        }
                        // None is shown afterwards. Unless a state carries that name it is not a
                        // key, so no work-state condition is added until the user picks a state.
                        docWorkStateCB.Text = "None";
                    }
                }
                else if (tabControl.SelectedIndex == 1)//project
                {
                    if (sender == projectWorkFlowCB)
                    {
                        string wfName = projectWorkFlowCB.Text;
                        if (this.curDBSource.AllDefWorkFlowList == null || this.curDBSource.AllDefWorkFlowList.Count <= 0) return;
                        foreach (MELNOVO.CDMS.Server.DefWorkFlow df in this.curDBSource.AllDefWorkFlowList)
                        {
                            if (df.ToString == wfName)
                            {
                                defWorkFlow = df;
                                break;
                            }
                        }
                        if (defWorkFlow == null) return;
                        // Same rebuild for the project tab's work-state combo box and its Tag
                        // table.
                        Hashtable htWorkStateAll = projectWorkStateCB.Tag != null && projectWorkStateCB.Tag is Hashtable ? (Hashtable)(projectWorkStateCB.Tag) : new Hashtable();
                        htWorkStateAll.Clear();
                        projectWorkStateCB.Items.Clear();
                        if (defWorkFlow.DefWorkStateList != null && defWorkFlow.DefWorkStateList.Count > 0)
                        {
                            foreach (MELNOVO.CDMS.Server.DefWorkState entry in defWorkFlow.DefWorkStateList)
                            {
                                defWorkState = entry as MELNOVO.CDMS.Server.DefWorkState;
                                if (!htWorkStateAll.Contains(defWorkState.ToString))
                                    htWorkStateAll.Add(defWorkState.ToString, defWorkState.O_No);
                                projectWorkStateCB.Items.Add(defWorkState.ToString);
                            }
                        }
                        // As on the document tab, None is normally not a key, so the project SQL
                        // skips the work-state clause until a state is chosen.
                        projectWorkStateCB.Text = "None";
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the attribute condition dialog, which is created on first use and then kept, so
        /// its entries remain between openings. On OK, the readable Condition goes into
        /// docAttrData's text and the SQLCondition into its Tag.
        /// </summary>
        private void OnSelectAttrDataCondition(object sender, System.EventArgs e)
        {
            if (selAttrDataForm == null)
                selAttrDataForm = new AttrConditionForm(this.curDBSource);

            if (selAttrDataForm.ShowDialog() == DialogResult.OK)
            {
                this.docAttrData.Text = selAttrDataForm.Condition;
                this.docAttrData.Tag = selAttrDataForm.SQLCondition;
            }
        }
       
        #endregion



    }
}

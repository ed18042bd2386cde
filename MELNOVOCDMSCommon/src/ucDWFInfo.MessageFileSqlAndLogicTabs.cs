/*
 * Edits a definition's user-message, output-file, SQL and logic-folder actions. Actions belong to
 * ActionOwner, are listed in lsvObjectList with the action object in each row's Tag, and the cur*
 * fields hold the action shown on each tab. Each tab's "新建" button works in two clicks: the first
 * clears and enables the tab and proposes a code, and the button text becomes "确定"; the second
 * fills a new object from the controls and AddAction writes it. The Show*Info methods fill or
 * reset a tab and always put the button text back to "新建", ending any pending creation. Modify
 * buttons copy the controls into the current action and save it, and delete buttons remove it from
 * the database, the owner and the list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 动作页的用户消息(1)、输出文件(2)、SQL(3)、逻辑目录(4)：显示、启用/禁用、清空，
    /// 以及新建/保存/删除/取消和各选择按钮。
    /// </summary>
    public partial class ucDWFInfo : UserControl
    {
        #region 启用、禁用、清空
        /// <summary>
        /// Only the tab's direct children change; labels stay enabled, and a disabled container
        /// also disables the controls it holds.
        /// </summary>
        private static void SetTabEnabled(TabPage tp, bool enabled)
        {
            foreach (Control c in tp.Controls)
                if (!(c is Label)) c.Enabled = enabled;
        }

        /// <summary>
        /// Only direct children that are text boxes, check boxes or combo boxes are reset; controls
        /// inside containers keep their values.
        /// </summary>
        private static void ClearTab(TabPage tp)
        {
            foreach (Control c in tp.Controls)
            {
                if (c is TextBox) c.Text = "";
                else if (c is CheckBox) ((CheckBox)c).Checked = false;
                else if (c is ComboBox) ((ComboBox)c).SelectedIndex = -1;
            }
        }

        private static void FillCombo(ComboBox cb, params string[] items)
        {
            // Items are added only to an empty combo, so repeated enabling neither duplicates them
            // nor loses the selection.
            if (cb.Items.Count == 0) cb.Items.AddRange(items);
        }

        public void SetCtrlDisable1() { SetTabEnabled(tpUserMessage, false); }
        public void SetCtrlDisable2() { SetTabEnabled(tpOutFile, false); }
        public void SetCtrlDisable3() { SetTabEnabled(tpSQL, false); }
        public void SetCtrlDisable4() { SetTabEnabled(tpLogicProject, false); }

        /// <summary>
        /// The combos are filled before ShowDefOutFileInfo sets their SelectedIndex from the stored
        /// enum values.
        /// </summary>
        public void SetCtrlEnable2()
        {
            // Items follow the enum order, so an item's index is the enum value.
            FillCombo(cmbOutFilePahType, "由CDMS创建目录", "固定目录+活动目录", "无子目录");
            // A stored O_OutFileType of 1 selects "按版本建目录".
            FillCombo(cmbOutFileFileType, "新版本", "按版本建目录");
            SetTabEnabled(tpOutFile, true);
        }

        public void SetCtrlEnable3() { SetTabEnabled(tpSQL, true); }

        public void SetCtrlEnable4()
        {
            // SetLogicProjectType and ShowDefLogicProjectInfo cast between index and enLogicType,
            // so this order must match the enum.
            FillCombo(cmbLogicProjectType, "全局逻辑目录", "工程逻辑目录", "个人工作台", "用户查询");
            SetTabEnabled(tpLogicProject, true);
            // SetTabEnabled has just enabled the role box and button; running the handler disables
            // them again unless the personal-desktop type is selected.
            cmbLogicProjectType_SelectedIndexChanged(null, null);
        }

        public void ClearCtrl1() { ClearTab(tpUserMessage); }
        public void ClearCtrl2() { ClearTab(tpOutFile); }
        public void ClearCtrl3() { ClearTab(tpSQL); }
        public void ClearCtrl4() { ClearTab(tpLogicProject); }
        #endregion

        #region 显示
        private void ShowDefOutFileInfo(DefOutFile defOutFile)
        {
            if (defOutFile != null)
            {
                SetCtrlEnable2();
                // Cancel is only for abandoning a new action, so it is off while a saved one is
                // shown.
                btnOutFileCancel.Enabled = false;
                txtOutFileCode.Text = defOutFile.O_Code;
                txtOutFileDesc.Text = defOutFile.O_Description;
                txtOutputToAimComputer.Text = defOutFile.O_node;
                txtOutFileName.Text = defOutFile.O_OutPutFileName;
                // The stored enum values must fall within the combo items (0 to 2 and 0 to 1), or
                // setting SelectedIndex throws.
                cmbOutFilePahType.SelectedIndex = (int)defOutFile.O_OutPathType;
                cmbOutFileFileType.SelectedIndex = (int)defOutFile.O_OutFileType;
                txtOutFileFixPath.Text = defOutFile.O_FixSavePath;
                txtOutFileActPath.Text = defOutFile.O_ActSavePath;
                txtAutoRunCond2.Text = defOutFile.O_Condition;
                // The code identifies the action and cannot be edited once saved.
                txtOutFileCode.Enabled = false;
            }
            else
            {
                // With no action the tab is disabled, but the New button stays usable so an action
                // can be created.
                SetCtrlDisable2();
                btnOutFileNew.Enabled = true;
                ClearCtrl2();
            }
            btnOutFileNew.Text = "新建";
        }

        private void ShowDefExecuteSQLInfo(DefExcuteSQL defExcuteSQL)
        {
            if (defExcuteSQL != null)
            {
                SetCtrlEnable3();
                btnSQLCancel.Enabled = false;
                txtDefExecuteSQLCode.Text = defExcuteSQL.O_Code;
                txtSQLDesc.Text = defExcuteSQL.O_Description;
                // The shown action's connection becomes m_adoCon, so saving keeps it unless a SQL
                // dialog supplies another; with none, the connection text is empty.
                m_adoCon = defExcuteSQL.ADOCon;
                txtSQLADOConStr.Text = m_adoCon != null ? m_adoCon.ADOConnectString : "";
                txtSQL.Text = defExcuteSQL.O_UpDateSQL;
                txtAutoRunCond3.Text = defExcuteSQL.O_Condition;
                txtDefExecuteSQLCode.Enabled = false;
            }
            else
            {
                SetCtrlDisable3();
                btnSQLNew.Enabled = true;
                ClearCtrl3();
            }
            btnSQLNew.Text = "新建";
        }

        private void ShowDefLogicProjectInfo(DefLogicProject defLogicProject)
        {
            if (defLogicProject != null)
            {
                SetCtrlEnable4();
                btnCancelDefLogicProject.Enabled = false;
                txtLogicProjectCode.Text = defLogicProject.O_Code;
                txtLoginProjectDesc.Text = defLogicProject.O_Description;
                // The stored type must be 0 to 3 to match the four combo items.
                cmbLogicProjectType.SelectedIndex = (int)defLogicProject.O_logicType;
                txtLoginProjectKeyword.Text = defLogicProject.O_ParentKeyWord;
                txtLoginProjectCodeExp.Text = defLogicProject.O_NodeCodeExpression;
                txtLoginProjectDescExp.Text = defLogicProject.O_NodeDescExpression;
                txtUserDesktop.Text = defLogicProject.O_Role;
                txtAutoRunCond4.Text = defLogicProject.O_Condition;
                txtLogicProjectCode.Enabled = false;
            }
            else
            {
                SetCtrlDisable4();
                btnNewLogicProject.Enabled = true;
                ClearCtrl4();
            }
            btnNewLogicProject.Text = "新建";
        }

        private void SetLogicProjectType(DefLogicProject defLogicProject)
        {
            // With nothing selected, the index -1 becomes 0, the first type, "全局逻辑目录".
            defLogicProject.O_logicType = (enLogicType)Math.Max(0, cmbLogicProjectType.SelectedIndex);
        }

        private bool PassValidate4(DefLogicProject defLogicProject)
        {
            // Only the description is required; an empty or all-space text fails.
            if (txtLoginProjectDesc.Text.Trim().Length > 0) return true;
            MessageBox.Show("描述不能为空!", "提示", MessageBoxButtons.OK);
            return false;
        }

        /// <summary>
        /// Called with null arguments from SetCtrlEnable4 as well as on selection; when the combo
        /// itself is disabled, the role controls are disabled too.
        /// </summary>
        private void cmbLogicProjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a personal desktop is created for a role.
            txtUserDesktop.Enabled = btnSelUserDesktop.Enabled = cmbLogicProjectType.Enabled && cmbLogicProjectType.SelectedIndex == (int)enLogicType.UserDesktop;
        }
        #endregion

        #region 新建、保存、删除的公共部分
        /// <summary>The branch or template whose actions are shown.</summary>
        private DefActive ActionOwner
        {
            // A selected branch takes precedence over the template; with neither, this is null and
            // CanAddAction refuses.
            get { return curDefStateBranch != null ? (DefActive)curDefStateBranch : curTempDefn; }
        }

        private bool CanAddAction()
        {
            // Creation needs both an owner and a data source, since AddAction uses both.
            if (ActionOwner != null && curDBSource != null) return true;
            MessageBox.Show("数据源为空,创建失败!", "提示", MessageBoxButtons.OK);
            return false;
        }

        /// <summary>
        /// Code of a new action: the owner's action prefix (as in its plug-in codes), the kind and
        /// the first number no listed action uses, e.g. "WF_S1_B2_SQL_1".
        /// </summary>
        private string NewActionCode(string kind)
        {
            // The plug-in code must contain "PLUGIN_", or Substring gets -1 and throws. If it
            // returns "WF_S1_B2_PLUGIN_1", the prefix for kind "SQL" becomes "WF_S1_B2_SQL_".
            string prefix = ActionOwner.GetDefPluginCode();
            prefix = prefix.Substring(0, prefix.LastIndexOf("PLUGIN_")) + kind + "_";
            int n = 1;
            while (lsvObjectList.Items.Cast<ListViewItem>().Any(i => i.Text == prefix + n)) n++;
            return prefix + n;
        }

        /// <summary>Writes a new action; it joins the owner's actions and the list, selected.</summary>
        private bool AddAction(MELNOVO.CDMS.Server.Table action, string code, string desc, int imageIndex)
        {
            // The action gets the data source and is marked new before Write stores it.
            action.dBSource = curDBSource;
            action.StatusNew = true;
            if (!action.Write())
            {
                MessageBox.Show("新建失败!", "提示", MessageBoxButtons.OK);
                return false;
            }
            // The owner's list and the list view change only after Write succeeds, so a failed
            // write leaves both as they were.
            ActionOwner.ActiveList.Add(action);
            ListViewItem item = new ListViewItem(new string[] { code, desc });
            item.Tag = action;
            item.ImageIndex = imageIndex;
            lsvObjectList.Items.Add(item);
            // The new row becomes the selected row, which ActionSaved later updates.
            item.Selected = true;
            MessageBox.Show("新建" + code + "成功!", "提示", MessageBoxButtons.OK);
            return true;
        }

        private void ActionSaved(bool saved, string desc)
        {
            if (!saved)
            {
                MessageBox.Show("保存失败!", "提示", MessageBoxButtons.OK);
                return;
            }
            // The description goes into the second column of the first selected row.
            if (lsvObjectList.SelectedItems.Count > 0)
                lsvObjectList.SelectedItems[0].SubItems[1].Text = desc;
            MessageBox.Show("保存成功!", "提示", MessageBoxButtons.OK);
        }

        /// <summary>Deletes the action after asking; it leaves the owner's actions and the list.</summary>
        private bool DeleteAction(MELNOVO.CDMS.Server.Table action)
        {
            // A null action or a declined prompt returns false and changes nothing.
            if (action == null || MessageBox.Show("是否删除选中项?", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return false;
            if (!action.Delete())
            {
                MessageBox.Show("删除失败!", "提示", MessageBoxButtons.OK);
                return false;
            }
            // The row is found by reference to its Tag, and only the first match is removed.
            if (ActionOwner != null) ActionOwner.ActiveList.Remove(action);
            foreach (ListViewItem item in lsvObjectList.Items)
            {
                if (item.Tag == action)
                {
                    item.Remove();
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// The box's current text seeds the dialog, and OK replaces it; the form is disposed by
        /// hand because a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void PickKeyWord(TextBox txt, enSelectType type, bool multiSelect)
        {
            fmSelKeyWord fm = new fmSelKeyWord(curDBSource);
            fm.KeyWordType = type;
            fm.MultiSelect = multiSelect;
            fm.KeyWord = txt.Text.Trim();
            if (fm.ShowDialog() == DialogResult.OK) txt.Text = fm.KeyWord;
            fm.Dispose();
        }
        #endregion

        #region 用户消息
        /// <summary>
        /// New and Modify both use this so they store the same fields; the body is kept untrimmed,
        /// and the title box is stored in O_Project.
        /// </summary>
        private void FillDefUserMessage(DefUserMessage msg)
        {
            msg.O_Description = txtUserMessageDesc.Text.Trim();
            msg.O_sentUser = txtUserMessageSentUser.Text.Trim();
            msg.O_ccUser = txtUserMessageCCUser.Text.Trim();
            msg.O_Project = txtUserMessageTitle.Text.Trim();
            msg.O_Message = txtUserMessageBody.Text;
            msg.O_attachFile = chkUserMessageAttach.Checked;
            msg.O_Condition = txtAutoRunCond.Text.Trim();
        }

        private void btnUserMessageNew_Click(object sender, EventArgs e)
        {
            if (!CanAddAction()) return;
            // The button text selects the step: "新建" prepares the tab, anything else creates the
            // action.
            if (btnUserMessageNew.Text == "新建")
            {
                SetCtrlEnable1();
                // Delete and Modify stay off while a new action is being entered.
                btnUserMessageDel.Enabled = btnUserMessageModify.Enabled = false;
                ClearCtrl1();
                txtUserMessageCode.Text = NewActionCode("MSG");
                txtUserMessageCode.Enabled = false;
                btnUserMessageNew.Text = "确定";
                return;
            }
            // The second click builds a fresh object; its code comes from the locked box filled in
            // the first step.
            DefUserMessage msg = new DefUserMessage();
            msg.O_Code = txtUserMessageCode.Text;
            FillDefUserMessage(msg);
            // Image 3 marks a message in the list; if writing fails, the button stays "确定" so the
            // user can try again.
            if (AddAction(msg, msg.O_Code, msg.O_Description, 3)) btnUserMessageNew.Text = "新建";
        }

        private void btnUserMessageModify_Click(object sender, EventArgs e)
        {
            // With no current action, nothing is saved.
            if (curDefUserMessage == null) return;
            FillDefUserMessage(curDefUserMessage);
            ActionSaved(curDefUserMessage.Modify(), curDefUserMessage.O_Description);
        }

        private void btnUserMessageDel_Click(object sender, EventArgs e)
        {
            // After a deletion the current action is cleared and the tab reset.
            if (DeleteAction(curDefUserMessage))
            {
                curDefUserMessage = null;
                ShowDefUserMessageInfo(null);
            }
        }

        private void btnUserMessageCancel_Click(object sender, EventArgs e)
        {
            // Cancel only resets the tab; curDefUserMessage is left as it was.
            ShowDefUserMessageInfo(null);
        }

        /// <summary>
        /// Recipients allow several user keywords; title and body accept any keyword.
        /// </summary>
        private void btnSentUser_Click(object sender, EventArgs e) { PickKeyWord(txtUserMessageSentUser, enSelectType.UserKeyWord, true); }
        private void btnCCUser_Click(object sender, EventArgs e) { PickKeyWord(txtUserMessageCCUser, enSelectType.UserKeyWord, true); }
        private void btnUserMessageTitle_Click(object sender, EventArgs e) { PickKeyWord(txtUserMessageTitle, enSelectType.AllKeyWord, true); }
        private void btnUserMessageBody_Click(object sender, EventArgs e) { PickKeyWord(txtUserMessageBody, enSelectType.AllKeyWord, true); }
        #endregion

        #region 输出文件
        private void FillDefOutFile(DefOutFile outFile)
        {
            outFile.O_Description = txtOutFileDesc.Text.Trim();
            outFile.O_node = txtOutputToAimComputer.Text.Trim();
            outFile.O_OutPutFileName = txtOutFileName.Text.Trim();
            // As for the logic type, no selection maps to the first enum value.
            outFile.O_OutPathType = (enOutPathType)Math.Max(0, cmbOutFilePahType.SelectedIndex);
            outFile.O_OutFileType = (enOutFileType)Math.Max(0, cmbOutFileFileType.SelectedIndex);
            outFile.O_FixSavePath = txtOutFileFixPath.Text.Trim();
            outFile.O_ActSavePath = txtOutFileActPath.Text.Trim();
            outFile.O_Condition = txtAutoRunCond2.Text.Trim();
        }

        private void btnOutFileNew_Click(object sender, EventArgs e)
        {
            if (!CanAddAction()) return;
            if (btnOutFileNew.Text == "新建")
            {
                SetCtrlEnable2();
                btnOutFileDelete.Enabled = btnOutFileModify.Enabled = false;
                ClearCtrl2();
                // The output-file prefix gives codes such as "..._OUTFILE_1".
                txtOutFileCode.Text = NewActionCode("OUTFILE");
                txtOutFileCode.Enabled = false;
                btnOutFileNew.Text = "确定";
                return;
            }
            DefOutFile outFile = new DefOutFile();
            outFile.O_Code = txtOutFileCode.Text;
            FillDefOutFile(outFile);
            // Image 0 marks an output file.
            if (AddAction(outFile, outFile.O_Code, outFile.O_Description, 0)) btnOutFileNew.Text = "新建";
        }

        private void btnOutFileModify_Click(object sender, EventArgs e)
        {
            if (curDefOutFile == null) return;
            FillDefOutFile(curDefOutFile);
            ActionSaved(curDefOutFile.Modify(), curDefOutFile.O_Description);
        }

        private void btnOutFileDelete_Click(object sender, EventArgs e)
        {
            if (DeleteAction(curDefOutFile))
            {
                curDefOutFile = null;
                ShowDefOutFileInfo(null);
            }
        }

        private void btnOutFileCancel_Click(object sender, EventArgs e)
        {
            ShowDefOutFileInfo(null);
        }

        private void btnOutputComputer_Click(object sender, EventArgs e)
        {
            // The static result is cleared first so a cancelled or failing dialog does not reuse
            // an earlier computer.
            fmComputer.g_sComputer = null;
            try
            {
                using (fmComputer fm = new fmComputer()) fm.ShowDialog();
            }
            catch (Exception ex)
            {
                // An error while showing the dialog is reported, and the result is still checked
                // afterwards.
                MessageBox.Show(ex.Message, "提示");
            }
            // An empty result leaves the target computer unchanged.
            if (!string.IsNullOrEmpty(fmComputer.g_sComputer)) txtOutputToAimComputer.Text = fmComputer.g_sComputer;
        }

        private void btnOutFileName_Click(object sender, EventArgs e) { PickKeyWord(txtOutFileName, enSelectType.AllKeyWord, true); }
        private void btnOutFileActPath_Click(object sender, EventArgs e) { PickKeyWord(txtOutFileActPath, enSelectType.AllKeyWord, true); }

        private void btnOutFileFixPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The current path seeds the folder dialog, and OK replaces it.
            dlg.SelectedPath = txtOutFileFixPath.Text;
            if (dlg.ShowDialog() == DialogResult.OK) txtOutFileFixPath.Text = dlg.SelectedPath;
        }
        #endregion

        #region SQL
        private void FillDefExcuteSQL(DefExcuteSQL sql)
        {
            sql.O_Description = txtSQLDesc.Text.Trim();
            // Without a connection, O_ADOConNo is stored as null.
            sql.O_ADOConNo = m_adoCon != null ? m_adoCon.O_No : (int?)null;
            sql.O_UpDateSQL = txtSQL.Text.Trim();
            sql.O_Condition = txtAutoRunCond3.Text.Trim();
        }

        private void btnSQLNew_Click(object sender, EventArgs e)
        {
            if (!CanAddAction()) return;
            if (btnSQLNew.Text == "新建")
            {
                SetCtrlEnable3();
                btnSQLDel.Enabled = btnSQLModify.Enabled = false;
                ClearCtrl3();
                // ClearCtrl3 clears only the text boxes, so the field is reset here; otherwise the
                // new action would take the last shown action's connection.
                m_adoCon = null;
                txtDefExecuteSQLCode.Text = NewActionCode("SQL");
                txtDefExecuteSQLCode.Enabled = false;
                btnSQLNew.Text = "确定";
                return;
            }
            DefExcuteSQL sql = new DefExcuteSQL();
            sql.O_Code = txtDefExecuteSQLCode.Text;
            FillDefExcuteSQL(sql);
            // Image 1 marks a SQL action.
            if (AddAction(sql, sql.O_Code, sql.O_Description, 1)) btnSQLNew.Text = "新建";
        }

        private void btnSQLModify_Click(object sender, EventArgs e)
        {
            if (curDefExcuteSQL == null) return;
            FillDefExcuteSQL(curDefExcuteSQL);
            ActionSaved(curDefExcuteSQL.Modify(), curDefExcuteSQL.O_Description);
        }

        private void btnSQLDel_Click(object sender, EventArgs e)
        {
            if (DeleteAction(curDefExcuteSQL))
            {
                curDefExcuteSQL = null;
                ShowDefExecuteSQLInfo(null);
            }
        }

        private void btnSQLCancel_Click(object sender, EventArgs e)
        {
            ShowDefExecuteSQLInfo(null);
        }

        /// <summary>Takes the statement a SQL dialog made, and its connection when it gives one.</summary>
        private void SetSQL(string sql, ADOCon adoCon)
        {
            txtSQL.Text = sql;
            // When the dialog gives no connection, the earlier one is kept and only the statement
            // changes.
            if (adoCon == null) return;
            m_adoCon = adoCon;
            txtSQLADOConStr.Text = adoCon.ADOConnectString;
        }

        /// <summary>
        /// The four SQL buttons work alike: the current text seeds a builder dialog, and OK passes
        /// its statement and connection to SetSQL.
        /// </summary>
        private void btnSQLSelect_Click(object sender, EventArgs e)
        {
            fmDefExcuteSQL_Select fm = new fmDefExcuteSQL_Select(curDBSource);
            fm.SelectSQL = txtSQL.Text;
            if (fm.ShowDialog() == DialogResult.OK) SetSQL(fm.GetSelectSql(), fm.GetADOCon());
        }

        private void btnSQLInsert_Click(object sender, EventArgs e)
        {
            fmDefExcuteSQL_Insert fm = new fmDefExcuteSQL_Insert(curDBSource);
            fm.InsertSQL = txtSQL.Text;
            if (fm.ShowDialog() == DialogResult.OK) SetSQL(fm.GetInsertSql(), fm.GetADOCon());
        }

        private void btnSQLUpdate_Click(object sender, EventArgs e)
        {
            fmDefExcuteSQL_Update fm = new fmDefExcuteSQL_Update(curDBSource);
            fm.UpdateSQL = txtSQL.Text;
            if (fm.ShowDialog() == DialogResult.OK) SetSQL(fm.GetUpdateSql(), fm.GetADOCon());
        }

        private void btnSQLDelete_Click(object sender, EventArgs e)
        {
            fmDefExcuteSQL_Delete fm = new fmDefExcuteSQL_Delete(curDBSource);
            fm.DeleteSQL = txtSQL.Text;
            if (fm.ShowDialog() == DialogResult.OK) SetSQL(fm.GetDeleteSql(), fm.GetADOCon());
        }
        #endregion

        #region 逻辑目录
        private void btnNewLogicProject_Click(object sender, EventArgs e)
        {
            if (!CanAddAction()) return;
            if (btnNewLogicProject.Text == "新建")
            {
                SetCtrlEnable4();
                btnDelDefLogicProject.Enabled = btnSaveLogicProject.Enabled = false;
                ClearCtrl4();
                txtLogicProjectCode.Text = NewActionCode("LOGIC");
                txtLogicProjectCode.Enabled = false;
                btnNewLogicProject.Text = "确定";
                return;
            }
            DefLogicProject lp = new DefLogicProject();
            // Validation runs before any field is copied; a missing description keeps the tab in
            // the "确定" step.
            if (!PassValidate4(lp)) return;
            lp.O_Code = txtLogicProjectCode.Text;
            lp.O_Description = txtLoginProjectDesc.Text.Trim();
            lp.O_NodeCodeExpression = txtLoginProjectCodeExp.Text.Trim();
            lp.O_NodeDescExpression = txtLoginProjectDescExp.Text.Trim();
            lp.O_ParentKeyWord = txtLoginProjectKeyword.Text.Trim();
            lp.O_Condition = txtAutoRunCond4.Text.Trim();
            // The role is stored whatever the type, even while its box is disabled.
            lp.O_Role = txtUserDesktop.Text.Trim();
            SetLogicProjectType(lp);
            // Image 2 marks a logic folder.
            if (AddAction(lp, lp.O_Code, lp.O_Description, 2)) btnNewLogicProject.Text = "新建";
        }

        private void btnDelDefLogicProject_Click(object sender, EventArgs e)
        {
            if (DeleteAction(curDefLogicProjecct))
            {
                curDefLogicProjecct = null;
                ShowDefLogicProjectInfo(null);
            }
        }

        private void btnSelUserDesktop_Click(object sender, EventArgs e) { PickKeyWord(txtUserDesktop, enSelectType.UserKeyWord, true); }
        /// <summary>
        /// The parent keyword is a single choice among template definitions; the code expression
        /// allows several keywords.
        /// </summary>
        private void btnLoginProjectPK_Click(object sender, EventArgs e) { PickKeyWord(txtLoginProjectKeyword, enSelectType.AllTempDefn, false); }
        private void btnLoginProjecExp_Click(object sender, EventArgs e) { PickKeyWord(txtLoginProjectCodeExp, enSelectType.AllKeyWord, true); }
        #endregion
    }
}

/*
 * Drives the editing panes of a user control for items in a workflow definition: logic projects,
 * plug-ins and task templates, plus the shared object list that switches between them. Selecting a
 * row in lsvObjectList reads its Tag, stores it in the matching cur* field, brings up that type's
 * tab and fills the pane; the new, save, delete and cancel buttons then act on that field. New
 * plug-ins and task templates are built through curDBSource and attached to the ActiveList of
 * curDefStateBranch when it is set, otherwise of curTempDefn. Each "new" button works in two
 * steps: the caption "新建" starts an entry with a generated code and "确定" commits it, so the
 * caption is the mode state and every exit path resets it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class ucDWFInfo : UserControl
    {
        //逻辑工程
        private void btnSaveLogicProject_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a selected logic project there is nothing to write to, so the click does
                // nothing.
                if (curDefLogicProjecct == null) return;
                // PassValidate4 gates the save; when it rejects, no field is copied and the object
                // stays as it was.
                if (this.PassValidate4(curDefLogicProjecct))
                {
                    // Every pane field is trimmed and copied onto the object before it is
                    // persisted, the code included.
                    curDefLogicProjecct.O_Code = this.txtLogicProjectCode.Text.Trim();
                    curDefLogicProjecct.O_Description = this.txtLoginProjectDesc.Text.Trim();
                    curDefLogicProjecct.O_NodeCodeExpression = this.txtLoginProjectCodeExp.Text.Trim();
                    curDefLogicProjecct.O_NodeDescExpression = this.txtLoginProjectDescExp.Text.Trim();
                    curDefLogicProjecct.O_ParentKeyWord = this.txtLoginProjectKeyword.Text.Trim();
                    curDefLogicProjecct.O_Condition = this.txtAutoRunCond4.Text.Trim();
                    curDefLogicProjecct.O_Role = this.txtUserDesktop.Text.Trim();
                    // SetLogicProjectType runs before Modify, so whatever it puts on the object is
                    // part of the persisted state.
                    SetLogicProjectType(curDefLogicProjecct);
                    // If Modify reports failure, the method returns without a message, the edited
                    // values stay on the in-memory object and the pane is left unchanged.
                    if (!curDefLogicProjecct.Modify())
                    {
                        return;
                    }
                    // After a successful save the pane stays editable, except the code, which is
                    // locked, and cancel, since there is no pending new entry to abandon.
                    SetCtrlEnable4();
                    this.txtLogicProjectCode.Enabled = false;
                    this.btnCancelDefLogicProject.Enabled = false;
                    // Column 1 of each list row holds the description (rows are built as code,
                    // description), so the selected row is refreshed to match the saved text.
                    if (this.lsvObjectList.SelectedItems.Count > 0)
                    {
                        this.lsvObjectList.SelectedItems[0].SubItems[1].Text = this.txtLoginProjectDesc.Text.Trim();
                    }
                    MessageBox.Show("保存成功!", "提示",MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // An exception from validation, the type setter or Modify is shown as its message,
                // and the object keeps whatever fields were copied before the failure.
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }

        private void btnCancelDefLogicProject_Click(object sender, EventArgs e)
        {
            // Cancel locks the whole pane, re-enables only the new button and resets its caption
            // so the next click starts a fresh entry; clearing comes last and empties the fields.
            SetCtrlDisable4();
            this.btnNewLogicProject.Enabled = true;
            this.btnNewLogicProject.Text = "新建";
            ClearCtrl4();
        }
        //插件

        private void ShowDefPlugInInfo(DefPlugin defPlugIn)
        {
            try
            {
                // A non-null plug-in fills the pane for editing; null locks and empties it,
                // leaving only the new button usable.
                if (defPlugIn != null)
                {
                    SetCtrlEnable5();
                    // Cancel is switched off right after SetCtrlEnable5 switches it on, because
                    // viewing an existing plug-in leaves no new entry to cancel.
                    btCancelWorkPlugIn.Enabled = false;
                    this.txtCode_PlugIn.Text = defPlugIn.O_Code;
                    this.txtDesc_PlugIn.Text = defPlugIn.O_Description;
                    this.txtDLL_PlugIn.Text = defPlugIn.O_DLL;
                    this.txtHTTP_PlugIn.Text = defPlugIn.O_Http;
                    this.ckStartRun_PlugIn.Checked = defPlugIn.O_StartRun;
                    this.txtNote_PlugIn.Text = defPlugIn.O_Note;
                    // The code is locked once shown; the save handler does not write it back, so
                    // it stays as set at creation.
                    txtCode_PlugIn.Enabled = false;
                }
                else
                {
                    SetCtrlDisable5();
                    btNewWorkPlugIn.Enabled = true;
                    ClearCtrl5();
                }
                // Whichever branch ran, the new button's caption returns to "新建", which abandons
                // any half-made entry when the selection moves.
                btNewWorkPlugIn.Text = "新建";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace, "提示", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Enables every plug-in edit control and all four buttons; callers then switch individual
        /// ones back off, so those adjustments must follow this call. The note box is not touched
        /// by this method or SetCtrlDisable5.
        /// </summary>
        public void SetCtrlEnable5()
        {
            this.txtCode_PlugIn.Enabled = true;
            this.txtDesc_PlugIn.Enabled = true;
            this.txtDLL_PlugIn.Enabled = true;
            this.txtHTTP_PlugIn.Enabled = true;
            this.ckStartRun_PlugIn.Enabled = true;
            btNewWorkPlugIn.Enabled = true;
            this.btDelWorkPlug.Enabled = true;
            this.btSaveWorkPlugIn.Enabled = true;
            btCancelWorkPlugIn.Enabled = true;
        }
        /// <summary>
        /// Disables the same set of controls SetCtrlEnable5 enables; the note box keeps whatever
        /// enabled state it had.
        /// </summary>
        public void SetCtrlDisable5()
        {
            this.txtCode_PlugIn.Enabled = false;
            this.txtDesc_PlugIn.Enabled = false;
            this.txtDLL_PlugIn.Enabled = false;
            this.txtHTTP_PlugIn.Enabled = false;
            this.ckStartRun_PlugIn.Enabled = false;
            this.btNewWorkPlugIn.Enabled = false;
            this.btDelWorkPlug.Enabled = false;
            this.btSaveWorkPlugIn.Enabled = false;
            this.btCancelWorkPlugIn.Enabled = false;
        }
        /// <summary>
        /// Empties the text fields, the note included, and unchecks start-run; enabled states are
        /// not changed here.
        /// </summary>
        public void ClearCtrl5()
        {
            this.txtCode_PlugIn.Text = "";
            this.txtDesc_PlugIn.Text = "";
            this.txtDLL_PlugIn.Text = "";
            this.txtHTTP_PlugIn.Text = "";
            this.txtNote_PlugIn.Text = "";
            this.ckStartRun_PlugIn.Checked = false;
        }
        /// <summary>
        /// Returns true for any argument, including the null passed on create, so the create and
        /// save paths always get past this check.
        /// </summary>
        private bool PassValidate5(DefPlugin defPlugIn)
        {
            return true;
        }
        private void OnClickButtonNewWorkPlugIn(object sender, EventArgs e)
        {
            try
            {
                // Creating needs an owner for the new plug-in (a state branch or a template
                // definition) and a data source to build it; if either is missing, the click stops
                // with a message before the caption changes.
                if ((curDefStateBranch == null && curTempDefn == null) || curDBSource == null)
                {
                    MessageBox.Show("数据源为空,创建失败!", "提示", MessageBoxButtons.OK);
                    return;
                }
                // First step of creating: the caption "新建" means no entry is in progress.
                if (btNewWorkPlugIn.Text == "新建")
                {
                    SetCtrlEnable5();
                    // Delete and save act on curDefPlugIn, not on the entry being made, so they
                    // stay off until it is committed.
                    btDelWorkPlug.Enabled = false;
                    btSaveWorkPlugIn.Enabled = false;
                    this.btNewWorkPlugIn.Text = "确定";
                    this.ClearCtrl5();

                    // The state branch wins when both owners are set; the generated code comes
                    // from the same owner the plug-in will later be attached to.
                    if (curDefStateBranch != null)
                    {
                        this.txtCode_PlugIn.Text = curDefStateBranch.GetDefPluginCode();
                    }
                    else
                    {
                        this.txtCode_PlugIn.Text = curTempDefn.GetDefPluginCode();
                    }
                    // The generated code is locked so it cannot be changed before commit, and
                    // focus moves to the description as the first editable field.
                    txtCode_PlugIn.Enabled = false;
                    this.txtDesc_PlugIn.Focus();
                    return;
                }
                // Second step: "确定" commits what is currently in the pane.
                if (this.btNewWorkPlugIn.Text == "确定")
                {
                    if (PassValidate5(null))
                    {
                        bool starRun=this.ckStartRun_PlugIn.Checked;

                        // The data source builds the plug-in from the trimmed fields.
                        DefPlugin newPlugIn = curDBSource.NewDefPlugin(this.txtCode_PlugIn.Text.Trim(),
                               this.txtDesc_PlugIn.Text.Trim(), starRun,
                                 this.txtDLL_PlugIn.Text.Trim(), this.txtHTTP_PlugIn.Text.Trim(), this.txtNote_PlugIn.Text.Trim());


                        // A null result ends the click silently and leaves the caption at "确定", so
                        // the user can press it again.
                        if (newPlugIn == null) return;

                        // The Contains check keeps the owner's ActiveList free of a duplicate if
                        // the data source hands back an object that is already listed.
                        if (curDefStateBranch != null)
                        {
                                if(!curDefStateBranch.ActiveList.Contains(newPlugIn))
                                curDefStateBranch.ActiveList.Add(newPlugIn);
                        }
                        else 
                        {
                                if(!curTempDefn.ActiveList.Contains(newPlugIn))
                                    curTempDefn.ActiveList.Add(newPlugIn);
                        }

                        // The pane returns to the state used for an existing plug-in: code locked,
                        // cancel off.
                        SetCtrlEnable5();
                        this.txtCode_PlugIn.Enabled = false;
                        this.btCancelWorkPlugIn.Enabled = false;

                        // The row's two columns are code and description, which matches how the
                        // save handler updates column 1; Tag carries the object so that selecting
                        // and deleting can find it.
                        ListViewItem item = new ListViewItem(new String[] { 
                            newPlugIn.O_Code,
                            newPlugIn.O_Description 
                        });
                        item.Tag = newPlugIn;
                        // Plug-in rows use image 4 of the list's image list, and task template
                        // rows use 5.
                        item.ImageIndex = 4;

                        this.lsvObjectList.Items.Add(item);
                        // Selecting the new row makes it the list's selected item, which a later
                        // save relies on when it updates the description column.
                        item.Selected = true;

                        // Resetting the caption ends create mode.
                        this.btNewWorkPlugIn.Text = "新建";
                        MessageBox.Show("新建" + newPlugIn.ToString + "成功!", "提示", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }

        private void OnButtionClickDelWorkPlugIn(object sender, EventArgs e)
        {
            try
            {
                // Only the currently selected plug-in can be deleted; with none selected the click
                // does nothing.
                if (curDefPlugIn == null) return;
                if (MessageBox.Show("是否删除选中项?", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // The pane is cleared and locked before Delete is tried, so even when deletion
                    // fails the pane ends up empty with only the new button enabled.
                    ClearCtrl5();
                    SetCtrlDisable5();
                    txtCode_PlugIn.Enabled = false;
                    this.btNewWorkPlugIn.Enabled = true;
                    // Delete runs first; the owner list and the list view change only when it
                    // succeeds, so a failed delete leaves both as they were.
                    if (curDefPlugIn.Delete())
                    {
                        // Removal uses the same owner creation would, the branch first; the guard
                        // also requires curDBSource, although removal does not use it.
                        if ((curDefStateBranch != null || curTempDefn != null) && curDBSource != null)
                        {
                            if (curDefStateBranch != null)
                            {
                                if (curDefStateBranch.ActiveList.Contains(curDefPlugIn))
                                    curDefStateBranch.ActiveList.Remove(curDefPlugIn);
                            }
                            else 
                            {
                                if (curTempDefn.ActiveList.Contains(curDefPlugIn))
                                    curTempDefn.ActiveList.Remove(curDefPlugIn);
                            }
                        }
                        // Rows are matched by reference on Tag. The loop stops at the first match,
                        // since the collection must not change while it is still being enumerated.
                        foreach (ListViewItem it in this.lsvObjectList.Items)
                        {
                            if (it.Tag == curDefPlugIn) { it.Remove(); break; }
                        }
                        // Clearing the field keeps save and delete from acting on the removed
                        // object.
                        curDefPlugIn = null;
                    }
                    else
                    {
                        MessageBox.Show("删除失败!", "提示", MessageBoxButtons.OKCancel);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
        private void OnButtonClickSaveWorkPlugIn(object sender, EventArgs e)
        {
            try
            {
                // With no plug-in selected there is nothing to save.
                if (this.curDefPlugIn == null) return;
                if (PassValidate5(curDefPlugIn))
                {
                    // The code is not copied because it is fixed at creation; every other field is
                    // trimmed and written.
                    curDefPlugIn.O_Description = this.txtDesc_PlugIn.Text.Trim();
                    curDefPlugIn.O_DLL = this.txtDLL_PlugIn.Text.Trim();
                    curDefPlugIn.O_Http = this.txtHTTP_PlugIn.Text.Trim();
                    curDefPlugIn.O_Note = this.txtNote_PlugIn.Text.Trim();
                    curDefPlugIn.O_StartRun = this.ckStartRun_PlugIn.Checked;
                    // A failed Modify returns without a message and leaves the edited values on
                    // the in-memory object.
                    if (!curDefPlugIn.Modify())
                    {
                        return;
                    }
                    SetCtrlEnable5();
                    this.txtCode_PlugIn.Enabled = false;
                    this.btCancelWorkPlugIn.Enabled = false;
                    if (this.lsvObjectList.SelectedItems.Count > 0)
                    {
                        // The row gets the untrimmed text, while the object got the trimmed value.
                        this.lsvObjectList.SelectedItems[0].SubItems[1].Text = this.txtDesc_PlugIn.Text;
                    }
                    MessageBox.Show("保存成功!", "提示", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
        private void OnButtonClickCancelWorkPlugIn(object sender, EventArgs e)
        {
            try
            {
                // Cancel locks the controls, re-enables the new button and resets its caption;
                // values already saved are not reverted, and curDefPlugIn still points at the
                // selected plug-in.
                SetCtrlDisable5();
                this.txtCode_PlugIn.Enabled = false;
                btNewWorkPlugIn.Enabled = true;
                ClearCtrl5();

                btNewWorkPlugIn.Text = "新建";

            }
            catch (Exception)
            {

            }
        }

        //任务模板
        private void ShowTaskTempInInfo(TaskTemp taskTemp)
        {
            try
            {
                // A non-null template fills the pane and null locks and empties it, in the same
                // way as the plug-in pane.
                if (taskTemp != null)
                {
                    SetCtrlEnable6();
                    btCancelTask.Enabled = false;
                    this.txtCode_Task.Text = taskTemp.O_Code;
                    this.txtDesc_Task.Text = taskTemp.O_Description;
                    this.txtContent_Task.Text = taskTemp.O_Content;
                    this.txtTopics_Task.Text = taskTemp.O_Topics;

                    // Maps the stored level onto combo index 0, 1 or 2; a level outside these
                    // three cases leaves the combo on its previous selection.
                    switch (taskTemp.O_Level)
                    {
                        case enTaskLevel.TaskLevel_Imp:
                            this.cbLevel_Task.SelectedIndex = 0;
                            break;
                        case enTaskLevel.TaskLevel_Nomal:
                            this.cbLevel_Task.SelectedIndex = 1;
                            break;
                        case enTaskLevel.TaskLevel_Unused:
                            this.cbLevel_Task.SelectedIndex = 2;
                            break;
                    }
                    this.txtTaskType_Task.Text = taskTemp.O_TaskType;
                    this.txtDirector_Task.Text = taskTemp.O_Director;
                    this.txtUser_Task.Text = taskTemp.O_User;
                    this.txtPlanStartDate_Task.Text = taskTemp.O_PlanStartDate;
                    this.txtPlanFinishDate_Task.Text = taskTemp.O_PlanFinishDate;
                    this.txtPlanTime_Task.Text = taskTemp.O_PlanTime;
                    this.txtContent_Task.Text = taskTemp.O_Content;
                    this.txtRelateUser_Task.Text = taskTemp.O_RelateUser;
                    this.txtCCUser_Task.Text = taskTemp.O_CCUser;
                    this.txtNote_Task.Text = taskTemp.O_Note;
                    // The code is locked because the save handler never writes it back.
                    this.txtCode_Task.Enabled = false;
                }
                else
                {
                    SetCtrlDisable6();
                    btNewTask.Enabled = true;
                    ClearCtrl6();
                }
                // Resetting the caption here abandons any task entry in progress when the
                // selection moves.
                this.btNewTask.Text = "新建";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace, "提示", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Only the code and description boxes and the four buttons are toggled; content, users,
        /// dates and the other task fields are not enabled or disabled by this method or
        /// SetCtrlDisable6.
        /// </summary>
        public void SetCtrlEnable6()
        {
            this.txtCode_Task.Enabled = true;
            this.txtDesc_Task.Enabled = true;
            this.btNewTask.Enabled = true;
            this.btDelTask.Enabled = true;
            this.btSaveTask.Enabled = true;
            this.btCancelTask.Enabled = true;
        }
        /// <summary>
        /// Disables the same controls SetCtrlEnable6 enables, leaving the other task fields as they
        /// were.
        /// </summary>
        public void SetCtrlDisable6()
        {
            this.txtCode_Task.Enabled = false;
            this.txtDesc_Task.Enabled = false;
            this.btNewTask.Enabled = false;
            this.btDelTask.Enabled = false;
            this.btSaveTask.Enabled = false;
            this.btCancelTask.Enabled = false;
        }
        /// <summary>
        /// Resets every task field and sets the level combo to -1, meaning no selection, which the
        /// create path turns into TaskLevel_Unused.
        /// </summary>
        public void ClearCtrl6()
        {
            this.txtCode_Task.Text = "";
            this.txtDesc_Task.Text = "";
            this.txtCode_Task.Text = "";
            this.txtDesc_Task.Text = "";
            this.txtContent_Task.Text = "";
            this.txtTopics_Task.Text = "";
            this.cbLevel_Task.SelectedIndex = -1;
            this.txtNote_Task.Text = "";
            this.txtTaskType_Task.Text = "";
            this.txtDirector_Task.Text = "";
            this.txtUser_Task.Text = "";
            this.txtPlanStartDate_Task.Text = "";
            this.txtPlanFinishDate_Task.Text = "";
            this.txtPlanTime_Task.Text = "";
            this.txtContent_Task.Text = "";
            this.txtCCUser_Task.Text = "";
            this.txtRelateUser_Task.Text = "";
        }
        /// <summary>
        /// Returns true for any argument, so creating and saving task templates always get past
        /// this check.
        /// </summary>
        private bool PassValidate6(TaskTemp taskTemp)
        {
            return true;
        }
        private void OnClickButtonNewTaskTemp(object sender, EventArgs e)
        {
            try
            {
                // A task template needs an owner (branch or template definition) and a data
                // source, as plug-ins do.
                if ((curDefStateBranch == null && curTempDefn == null) || curDBSource == null)
                {
                    MessageBox.Show("数据源为空,创建失败!", "提示", MessageBoxButtons.OK);
                    return;
                }
                // First step: the caption "新建" means no task entry is in progress, so the pane is
                // prepared with a generated code.
                if (btNewTask.Text == "新建")
                {
                    SetCtrlEnable6();
                    btDelTask.Enabled = false;
                    btSaveTask.Enabled = false;
                    this.btNewTask.Text = "确定";
                    this.ClearCtrl6();

                    // The state branch wins when both owners are set, matching the owner the
                    // template is attached to on commit.
                    if (curDefStateBranch != null)
                    {
                        this.txtCode_Task.Text = curDefStateBranch.GetTaskTempCode();
                    }
                    else
                    {
                        this.txtCode_Task.Text = curTempDefn.GetTaskTempCode();
                    }
                    txtCode_Task.Enabled = false;
                    this.txtDesc_Task.Focus();
                    return;
                }
                // Second step: "确定" commits what is currently in the pane.
                if (this.btNewTask.Text == "确定")
                {
                    if (PassValidate6(null))
                    {
                        // Worked example: combo index 1 gives TaskLevel_Nomal; an empty selection
                        // (-1) matches no case and keeps the TaskLevel_Unused default.
                        enTaskLevel taskLevel=enTaskLevel.TaskLevel_Unused;

                        switch(cbLevel_Task.SelectedIndex)
                        {
                            case  0:
                                taskLevel=enTaskLevel.TaskLevel_Imp;
                                break;
                            case 1:
                                taskLevel=enTaskLevel.TaskLevel_Nomal;
                            break;
                            case 2:
                                taskLevel=enTaskLevel.TaskLevel_Unused;
                                break;

                        }

                        // Plan start, finish and time go through as trimmed text; nothing here
                        // parses or checks them.
                        TaskTemp newTaskTemp = curDBSource.NewTaskTemp(this.txtCode_Task.Text.Trim(),
                               this.txtDesc_Task.Text.Trim(), taskLevel,
                                 this.txtTaskType_Task.Text.Trim(), this.txtTopics_Task.Text.Trim(),
                                   this.txtContent_Task.Text.Trim(), this.txtUser_Task.Text.Trim(), this.txtDirector_Task.Text.Trim(),
                                     this.txtRelateUser_Task.Text.Trim(), this.txtCCUser_Task.Text.Trim(), this.txtPlanStartDate_Task.Text.Trim(),
                                       this.txtPlanFinishDate_Task.Text.Trim(), this.txtPlanTime_Task.Text.Trim(), this.txtNote_Task.Text.Trim());


                        // A null result ends the click silently with the caption still at "确定".
                        if (newTaskTemp == null) return;

                        if (curDefStateBranch != null)
                        {
                            // The Contains check keeps the owner's ActiveList free of duplicates.
                            if (!curDefStateBranch.ActiveList.Contains(newTaskTemp))
                                curDefStateBranch.ActiveList.Add(newTaskTemp);
                        }
                        else
                        {
                            if (!curTempDefn.ActiveList.Contains(newTaskTemp))
                            {
                                curTempDefn.ActiveList.Add(newTaskTemp);
                            }
                        }
                        
                        SetCtrlEnable6();
                        this.txtCode_Task.Enabled = false;
                        this.btCancelTask.Enabled = false;

                        ListViewItem item = new ListViewItem(new String[] { 
                            newTaskTemp.O_Code,
                            newTaskTemp.O_Description 
                        });
                        item.Tag = newTaskTemp;
                        // Task template rows use image 5, set apart from the 4 used for plug-ins.
                        item.ImageIndex = 5;

                        this.lsvObjectList.Items.Add(item);
                        item.Selected = true;

                        // Resetting the caption ends create mode for task templates.
                        this.btNewTask.Text = "新建";
                        MessageBox.Show("新建" + newTaskTemp.ToString + "成功!", "提示", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }

        private void OnButtionClickDelTaskTemp(object sender, EventArgs e)
        {
            try
            {
                // Only the currently selected task template can be deleted.
                if (curTaskTemp == null) return;
                if (MessageBox.Show("是否删除选中项?", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    ClearCtrl6();
                    SetCtrlDisable6();
                    txtCode_Task.Enabled = false;
                    this.btNewTask.Enabled = true;
                    // The owner list and list row are removed only after Delete succeeds; on
                    // failure the pane has already been cleared and locked.
                    if (curTaskTemp.Delete())
                    {
                        if ((curDefStateBranch != null || curTempDefn != null) && curDBSource != null)
                        {
                            if (curDefStateBranch != null)
                            {
                                if (curDefStateBranch.ActiveList.Contains(curTaskTemp))
                                    curDefStateBranch.ActiveList.Remove(curTaskTemp);
                            }
                            else 
                            {
                                if (curTempDefn.ActiveList.Contains(curTaskTemp))
                                    curTempDefn.ActiveList.Remove(curTaskTemp);
                            }
                        }
                        foreach (ListViewItem it in this.lsvObjectList.Items)
                        {
                            // Rows are matched by reference on Tag, and enumeration stops right
                            // after the removal.
                            if (it.Tag == curTaskTemp) { it.Remove(); break; }
                        }
                        // Clearing the field keeps save and delete from acting on the removed
                        // template.
                        curTaskTemp = null;
                    }
                    else
                    {
                        MessageBox.Show("删除失败!", "提示", MessageBoxButtons.OKCancel);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
        private void OnButtonClickSaveTaskTemp(object sender, EventArgs e)
        {
            try
            {
                // With no task template selected there is nothing to save.
                if (this.curTaskTemp == null) return;
                if (PassValidate6(curTaskTemp))
                {
                    // The code is not copied; it stays as generated at creation.
                    curTaskTemp.O_Description = this.txtDesc_Task.Text.Trim();
                    curTaskTemp.O_Content = this.txtContent_Task.Text.Trim();
                    curTaskTemp.O_Director = this.txtDirector_Task.Text.Trim();

                    // Unlike create, an empty combo (-1) matches no case here and keeps the
                    // template's existing level instead of forcing TaskLevel_Unused.
                    switch (cbLevel_Task.SelectedIndex)
                    {
                        case 0:
                            curTaskTemp.O_Level = enTaskLevel.TaskLevel_Imp;
                            break;
                        case 1:
                            curTaskTemp.O_Level = enTaskLevel.TaskLevel_Nomal;
                            break;
                        case 2:
                            curTaskTemp.O_Level = enTaskLevel.TaskLevel_Unused;
                            break;

                    }


                    curTaskTemp.O_Note = this.txtNote_Task.Text.Trim();
                    curTaskTemp.O_PlanFinishDate = this.txtPlanFinishDate_Task.Text.Trim();
                    curTaskTemp.O_PlanStartDate = this.txtPlanStartDate_Task.Text.Trim();
                    curTaskTemp.O_PlanTime = this.txtPlanTime_Task.Text.Trim();
                    curTaskTemp.O_RelateUser = this.txtRelateUser_Task.Text.Trim();
                    curTaskTemp.O_TaskType = this.txtTaskType_Task.Text.Trim();
                    curTaskTemp.O_Topics = this.txtTopics_Task.Text.Trim();
                    curTaskTemp.O_User = this.txtUser_Task.Text.Trim();
                    curTaskTemp.O_CCUser = this.txtCCUser_Task.Text.Trim();
                    // A failed Modify returns without a message, leaving the edited values on the
                    // in-memory object.
                    if (!curTaskTemp.Modify())
                    {
                        return;
                    }
                    SetCtrlEnable6();
                    this.txtCode_Task.Enabled = false;
                    this.btCancelTask.Enabled = false;
                    if (this.lsvObjectList.SelectedItems.Count > 0)
                    {
                        // The row gets the untrimmed description text.
                        this.lsvObjectList.SelectedItems[0].SubItems[1].Text = this.txtDesc_Task.Text;
                    }
                    MessageBox.Show("保存成功!", "提示", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
        private void OnButtonClickCancelTaskTemp(object sender, EventArgs e)
        {
            try
            {
                // Cancel locks the pane, re-enables only the new button, empties the fields and
                // resets the caption; curTaskTemp is left as it was.
                SetCtrlDisable6();
                this.txtCode_Task.Enabled = false;
                btNewTask.Enabled = true;
                ClearCtrl6();
                btNewTask.Text = "新建";
            }
            catch (Exception)
            {
            }
        }

        private void lsvObjectList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The nested checks avoid indexing SelectedItems when nothing is selected, such as
            // between deselecting one row and selecting another, and skip rows without a Tag.
            if (this.lsvObjectList.Items.Count > 0)
                if(this.lsvObjectList.SelectedItems.Count>0)
                    if (this.lsvObjectList.SelectedItems[0].Tag != null)
                    {
                        // curActionObject keeps the raw Tag, and only the typed field of the first
                        // matching type test is set; the other typed fields keep their earlier
                        // values.
                        curActionObject = this.lsvObjectList.SelectedItems[0].Tag;
                        //执行 SQL 项
                        if (curActionObject is DefExcuteSQL)
                        {

                            // Each branch switches tbActionCtrl to that type's tab before filling
                            // it, so the visible pane matches the object being edited.
                            this.tbActionCtrl.SelectedTab = this.tpSQL;
                            curDefExcuteSQL = curActionObject as DefExcuteSQL;
                            ShowDefExecuteSQLInfo(curDefExcuteSQL);
                           
                        }

                        //进入逻辑工程
                        else if (curActionObject is DefLogicProject)
                        {

                            this.tbActionCtrl.SelectedTab = this.tpLogicProject;
                            curDefLogicProjecct = curActionObject as DefLogicProject;
                            ShowDefLogicProjectInfo(curDefLogicProjecct);
                           
                        }

                        //进入输出文件
                        else if (curActionObject is DefOutFile)
                        {

                            this.tbActionCtrl.SelectedTab = this.tpOutFile;
                            this.curDefOutFile = curActionObject as DefOutFile;
                            ShowDefOutFileInfo(curDefOutFile);
                        }

                        //进入用户消息
                        else if (curActionObject is DefUserMessage)
                        {
                            this.tbActionCtrl.SelectedTab = this.tpUserMessage;
                            this.curDefUserMessage = curActionObject as DefUserMessage;
                            ShowDefUserMessageInfo(curDefUserMessage);
                        }

                        //插件
                        else if (curActionObject is DefPlugin)
                        {
                            // ShowDefPlugInInfo also resets the plug-in new button's caption, so
                            // moving to a plug-in row abandons a plug-in entry in progress.
                            tbActionCtrl.SelectedTab = tpWorkPlugIns;
                            curDefPlugIn = curActionObject as DefPlugin;
                            ShowDefPlugInInfo(curDefPlugIn);
                        }
                        //任务模板
                        else if (curActionObject is TaskTemp)
                        {
                            // ShowTaskTempInInfo likewise resets the task new button's caption.
                            tbActionCtrl.SelectedTab = tpTask;
                            curTaskTemp = curActionObject as TaskTemp;
                            ShowTaskTempInInfo(curTaskTemp);
                        }
                    }
        }

        private void OnButtonClickSelectTaskRole(object sender, EventArgs e)
        {
            try
            {
                // One handler serves four user-picker buttons, and the sender's identity picks
                // which task text box seeds the picker and receives its result; without a data
                // source no picker opens.
                if (this.curDBSource == null) return;
                fmSelKeyWord selKeyWord = new fmSelKeyWord(this.curDBSource);
                selKeyWord.KeyWordType = enSelectType.UserKeyWord;
                // The dialog starts from the box's current text; a sender other than the four
                // buttons leaves KeyWord unset.
                if (sender == this.btTaskCCUser)
                {
                    selKeyWord.KeyWord = this.txtCCUser_Task.Text.Trim();
                }
                else if (sender == this.btTaskDirector)
                {
                    selKeyWord.KeyWord = this.txtDirector_Task.Text.Trim();
                }
                else if (sender == this.btTaskRelateUser)
                {
                    selKeyWord.KeyWord = this.txtRelateUser_Task.Text.Trim();
                }
                else if (sender == this.btTaskUser)
                {
                    selKeyWord.KeyWord = this.txtUser_Task.Text.Trim();
                }
                // ShowDialog blocks until the picker closes; only OK writes back, so cancelling
                // keeps the box's text.
                selKeyWord.ShowDialog();
                if (selKeyWord.DialogResult == DialogResult.OK)
                {
                    if (sender == this.btTaskCCUser)
                    {
                        this.txtCCUser_Task.Text = selKeyWord.KeyWord;
                    }
                    else if (sender == this.btTaskDirector)
                    {
                        this.txtDirector_Task.Text = selKeyWord.KeyWord;
                    }
                    else if (sender == this.btTaskRelateUser)
                    {
                        this.txtRelateUser_Task.Text = selKeyWord.KeyWord;
                    }
                    else if (sender == this.btTaskUser)
                    {
                        this.txtUser_Task.Text = selKeyWord.KeyWord;
                    }
                }
                // The form is disposed here because a form shown with ShowDialog is hidden, not
                // disposed, when it closes.
                selKeyWord.Dispose();
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components owned by the container are disposed only on explicit disposal, not from a
            // finalizer; the base class then releases the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Sets up and drives one part of the search form: it fills its pick lists from the current data
 * source and handles the form's buttons. InitSearchForm gives each combo box a Hashtable on its
 * Tag that maps the text shown to the number used in a search. The button handlers hand
 * curDBSource to Search and raise OnSearchFinished when it succeeds. The condition buttons open a
 * ConditionForm whose result is written back into the matching condition box and value box. A
 * folder picked through OnChangeSearchFolder is kept in findInProject, which InitSearchForm reads
 * to show that folder again.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fills every pick list, and each combo box's Tag gets a new Hashtable mapping the shown
        /// text to the id used in the search. The tables are rebuilt on every call, so entries
        /// never carry over between calls. Every exception is caught and its message shown, so a failure part way
        /// leaves the lists filled only up to that point and the attribute setup at the end
        /// skipped.
        /// </summary>
        void InitSearchForm()
        {
            try
            {
                // ClearFormData runs before the null check, so it happens even when there is no
                // data source and the method returns straight after.
                ClearFormData();

                // With no data source nothing below runs: no combo box gets a new Tag table, and
                // the findInProject preselection at the end is skipped.
                if (curDBSource == null) return;

                // A saved SQL or search folder reopens with its stored query text and the form
                // switched to tab index 3. Any other project type, or no project, leaves the tab
                // unchanged here.
                if ((searchProject != null) && ((searchProject.O_type == MELNOVO.CDMS.Server.enProjectType.sysSqlFolder) || (searchProject.O_type == MELNOVO.CDMS.Server.enProjectType.sysSearchFolder)))
                {
                    sqlSearchText.Text = searchProject.SearchSQL;
                    tabControl.SelectedIndex = 3;
                }

                // The table is created on Tag, and the local is a second reference to that same
                // object, so adds through the local land on the combo box. For a remoting source
                // the list stays empty, but Tag still holds an empty table, so a later cast of Tag
                // does not meet null.
                docApplComboBox.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable docApplConditionKeyVlaueTable =(System.Collections.Hashtable )docApplComboBox.Tag ;
                if(!curDBSource.IsRemotingDBSource && (curDBSource.AllApplList != null) && (curDBSource.AllApplList.Count > 0))
                {
                    foreach(MELNOVO.CDMS.Server.Appl curAppl in curDBSource.AllApplList)
                    {
                        // ToString is read without parentheses, so it is a member of Appl itself
                        // and not object.ToString(). The same holds for the other server types
                        // below.
                        docApplComboBox.Items.Add(curAppl.ToString);
                        // First text wins. If two applications both show "A" with O_applno 3 and
                        // 7, the box lists "A" twice, but the table keeps only "A"→3, so picking
                        // either entry searches for 3.
                        if(!docApplConditionKeyVlaueTable.Contains(curAppl.ToString))
                             docApplConditionKeyVlaueTable.Add(curAppl.ToString , curAppl.O_applno );
                    }
                }

                docWorkFlowCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable docWorkFlowKeyVlaueTable =(System.Collections.Hashtable )docWorkFlowCB.Tag ;
                projectWorkFlowCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable projectWorkFlowKeyVlaueTable =(System.Collections.Hashtable )projectWorkFlowCB.Tag ;
                if(!curDBSource.IsRemotingDBSource && ( curDBSource.AllDefWorkFlowList != null) && (curDBSource.AllDefWorkFlowList.Count > 0))
                {
                    // One pass fills both the document and the project workflow boxes. Each box
                    // has its own table, keyed by the same text and mapped to O_No.
                    foreach(MELNOVO.CDMS.Server.DefWorkFlow curWorkFlow in curDBSource.AllDefWorkFlowList)
                    {
                        docWorkFlowCB.Items.Add(curWorkFlow.ToString);
                        if(!docWorkFlowKeyVlaueTable.Contains(curWorkFlow.ToString))
                            docWorkFlowKeyVlaueTable.Add(curWorkFlow.ToString , curWorkFlow.O_No);

                        projectWorkFlowCB.Items.Add(curWorkFlow.ToString);
                        if(!projectWorkFlowKeyVlaueTable.Contains(curWorkFlow.ToString))
                            projectWorkFlowKeyVlaueTable.Add(curWorkFlow.ToString , curWorkFlow.O_No);
                    }
                }

                // The two workflow locals are pointed at the new state tables. The workflow tables
                // stay reachable through their own combo's Tag, and nothing is added to the state
                // boxes here.
                docWorkStateCB.Tag = new System.Collections.Hashtable() ;
                docWorkFlowKeyVlaueTable =(System.Collections.Hashtable )docWorkStateCB.Tag ;
                projectWorkStateCB.Tag = new System.Collections.Hashtable() ;
                projectWorkFlowKeyVlaueTable =(System.Collections.Hashtable )projectWorkStateCB.Tag ;

                docStateCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable docStateConditionKeyVlaueTable =(System.Collections.Hashtable )docStateCB.Tag ;
                
                // Each fixed label maps to its enState member cast to int, so the table holds
                // boxed ints, not enum values. Hashtable.Add throws on a repeated key, so a label
                // added twice would jump to the catch and skip everything after it.
                docStateCB.Items.Add("检入");
                docStateConditionKeyVlaueTable.Add("检入" ,(int) MELNOVO.CDMS.Server.enState.sysCheckedIn);
                docStateCB.Items.Add("检出");
                docStateConditionKeyVlaueTable.Add("检出" ,(int) MELNOVO.CDMS.Server.enState.sysCheckedOut);
                docStateCB.Items.Add("检出到本机");
                docStateConditionKeyVlaueTable.Add("检出到本机" ,(int) MELNOVO.CDMS.Server.enState.sysIsObjBrowse);
                docStateCB.Items.Add("检出到公文包");
                docStateConditionKeyVlaueTable.Add("检出到公文包" ,(int) MELNOVO.CDMS.Server.enState.sysLinkedOut);
                docStateCB.Items.Add("正在检入");
                docStateConditionKeyVlaueTable.Add("正在检入" ,(int) MELNOVO.CDMS.Server.enState.sysCheckingIn);	
                docStateCB.Items.Add("正在检出");
                docStateConditionKeyVlaueTable.Add("正在检出" ,(int) MELNOVO.CDMS.Server.enState.sysCheckingOut);	
                docStateCB.Items.Add("正在拷贝");
                docStateConditionKeyVlaueTable.Add("正在拷贝" ,(int) MELNOVO.CDMS.Server.enState.sysCopying);	
                docStateCB.Items.Add("正在移动");
                docStateConditionKeyVlaueTable.Add("正在移动" ,(int) MELNOVO.CDMS.Server.enState.sysMoving);	
                docStateCB.Items.Add("最终状态");
                docStateConditionKeyVlaueTable.Add("最终状态" ,(int) MELNOVO.CDMS.Server.enState.sysStatus);	

	            // The project workflow local is reused once more, now for the status table. Its
	            // two fixed labels map to enProjectStatue members as ints.
	            projectStatusCB.Tag = new System.Collections.Hashtable() ;
                projectWorkFlowKeyVlaueTable =(System.Collections.Hashtable )projectStatusCB.Tag ;
                projectStatusCB.Items.Add("正常") ;
                projectWorkFlowKeyVlaueTable.Add("正常" , (int)MELNOVO.CDMS.Server.enProjectStatue.sysNormal );
                projectStatusCB.Items.Add("输出") ;
                projectWorkFlowKeyVlaueTable.Add("输出" , (int)MELNOVO.CDMS.Server.enProjectStatue.sysOutput );
	            
                docStorageCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable docStorageConditionKeyVlaueTable =(System.Collections.Hashtable )docStorageCB.Tag ;

                projectStorageCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable projectStorageConditionKeyVlaueTable =(System.Collections.Hashtable )projectStorageCB.Tag ;

                // Storage text maps to O_storno, and the same pass fills the document and project
                // storage boxes with separate tables.
                if(!curDBSource.IsRemotingDBSource && (curDBSource.AllStorageList != null) &&  (curDBSource.AllStorageList.Count > 0))
                {
                    foreach(MELNOVO.CDMS.Server.Storage curStorage in  curDBSource.AllStorageList)
                    {
                        docStorageCB.Items.Add (curStorage.ToString);
                        if(!docStorageConditionKeyVlaueTable.Contains(curStorage.ToString))
                            docStorageConditionKeyVlaueTable.Add(curStorage.ToString, curStorage.O_storno);

                        projectStorageCB.Items.Add(curStorage.ToString);
                        if(!projectStorageConditionKeyVlaueTable.Contains(curStorage.ToString))
                            projectStorageConditionKeyVlaueTable.Add(curStorage.ToString, curStorage.O_storno);
                    }
                }

                docCreatorCB.Tag = new System.Collections.Hashtable() ;
                docUpdaterCB.Tag = new System.Collections.Hashtable() ;
                docFUpdaterCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable docCreateUserKeyVlaueTable =(System.Collections.Hashtable )docCreatorCB.Tag ;
                System.Collections.Hashtable docUpdateUserKeyVlaueTable =(System.Collections.Hashtable )docUpdaterCB.Tag ;
                System.Collections.Hashtable docFUpdateUserKeyVlaueTable =(System.Collections.Hashtable )docFUpdaterCB.Tag ;

                projectCreatorCB.Tag = new System.Collections.Hashtable() ;
                projectUpdaterCB.Tag = new System.Collections.Hashtable() ;
                projectAchiverCB.Tag = new System.Collections.Hashtable() ;
                System.Collections.Hashtable prjctCreateUserKeyVlaueTable =(System.Collections.Hashtable )projectCreatorCB.Tag ;
                System.Collections.Hashtable prjctUpdateUserKeyVlaueTable =(System.Collections.Hashtable )projectUpdaterCB.Tag ;
                System.Collections.Hashtable prjctAchiveUserKeyVlaueTable =(System.Collections.Hashtable )projectAchiverCB.Tag ;

                // For a remoting source the user pickers are disabled, not just left empty. Their
                // Tag tables were still created above, so they hold empty tables.
                if (curDBSource.IsRemotingDBSource)
                {
                    docCreatorCB.Enabled = false;
                    docUpdaterCB.Enabled = false;
                    docFUpdaterCB.Enabled = false;

                    projectCreatorCB.Enabled = false;
                    projectUpdaterCB.Enabled = false;
                    projectAchiverCB.Enabled = false;
                }
                else
                {
                    if ((curDBSource.AllUserList != null) && (curDBSource.AllUserList.Count > 0))
                    {
                        // Each user goes into six boxes, three for documents and three for
                        // projects. Each box gets its own table with the same text→O_userno pairs,
                        // and the first entry wins on repeated text.
                        foreach (MELNOVO.CDMS.Server.User curUser in curDBSource.AllUserList)
                        {
                            docCreatorCB.Items.Add(curUser.ToString);
                            if (!docCreateUserKeyVlaueTable.Contains(curUser.ToString))
                                docCreateUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);

                            docUpdaterCB.Items.Add(curUser.ToString);
                            if (!docUpdateUserKeyVlaueTable.Contains(curUser.ToString))
                                docUpdateUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);

                            docFUpdaterCB.Items.Add(curUser.ToString);
                            if (!docFUpdateUserKeyVlaueTable.Contains(curUser.ToString))
                                docFUpdateUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);

                            projectCreatorCB.Items.Add(curUser.ToString);
                            if (!prjctCreateUserKeyVlaueTable.Contains(curUser.ToString))
                                prjctCreateUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);

                            projectUpdaterCB.Items.Add(curUser.ToString);
                            if (!prjctUpdateUserKeyVlaueTable.Contains(curUser.ToString))
                                prjctUpdateUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);

                            projectAchiverCB.Items.Add(curUser.ToString);
                            if (!prjctAchiveUserKeyVlaueTable.Contains(curUser.ToString))
                                prjctAchiveUserKeyVlaueTable.Add(curUser.ToString, curUser.O_userno);
                        }
                    }
                }
                
                // findInProject, which OnChangeSearchFolder also sets, is shown in the document
                // and full-text path boxes, with the project object kept on Tag. prjSearchFolder
                // is not set here, unlike in OnChangeSearchFolder.
                if (findInProject != null)
                {
                    docSearchFolder.Text = GetProjectPath(findInProject);
                    docSearchFolder.Tag = findInProject;

                    fullTextSearchFrom.Text = GetProjectPath(findInProject);
                    fullTextSearchFrom.Tag = findInProject;
                }

                // These run only after every list above has been filled.
                SetProjectAttrData();
                SetDocAttrData();
                SetAllTempDefnListData();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the search against the current source and raises OnSearchFinished only when Search
        /// returns true. The form stays open, unlike with OnOk, and with no source nothing happens.
        /// </summary>
        private void OnSearchButton(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (curDBSource != null)
            {
                if (Search(curDBSource))
					OnSearchFinished(this) ;
            }
        }
        /// <summary>
        /// Hides the form rather than closing it, so the instance and the conditions typed into it
        /// remain for the next time it is shown.
        /// </summary>
        private void OnCancleButton(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Visible = false ;
        }

        /// <summary>
        /// OnSearchFinished is raised before the form is hidden. The form is hidden whether or not
        /// Search succeeded.
        /// </summary>
        private void OnOk(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Search(curDBSource))
			{
					OnSearchFinished(this);
			}
			Visible = false ;
        }
        /// <summary>
        /// One handler serves every condition button of the document tab. Each branch opens a
        /// ConditionForm seeded with a field label and the current condition text and value, and on
        /// OK writes the chosen display text and value back into the pair of controls.
        /// </summary>
        private void OnButtonSetDocSearchData(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.Button thisBt = (System.Windows.Forms.Button)sender;

            ConditionForm docConditionForm;
            string condKey;
            string condValue;
            string condDisplay;

            // The ifs are not chained with else, but the sender can equal only one button
            // reference, so at most one dialog opens per click.
            if (sender == btSetDocName)
            {
                // Mode 0 is the text-field kind, as the inline note marks. When the dialog does
                // not return OK, the condition box and value box keep their old text.
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文档名字", docNameConditionCB.Text, docName.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docNameConditionCB.Text = condDisplay;
                    docName.Text = condValue;
                }
            }
            if (sender == btSetDocDesc)
            {
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文档描述", docDescConditionCB.Text, docDesc.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docDescConditionCB.Text = condDisplay;
                    docDesc.Text = condValue;
                }
            }
            if (sender == btSetDocVersion)
            {
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文档版本", docVersionConditionCB.Text, docVersion.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docVersionConditionCB.Text = condDisplay;
                    docVersion.Text = condValue;
                }
            }
            if (sender == btSetDocCreateTime)
            {
                // Date branches use mode 1 and read the display text and value from the second out
                // parameter of GetKeyWord and GetValue, while text branches read the first. A new
                // field must copy the order of its own kind of branch.
                docConditionForm = new ConditionForm(1 /*日期型参数*/);
                docConditionForm.SetSearchFiledAndValue("文档创建时间", docCreateTimeConditionCB.Text, docCreateTime.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condKey, out condDisplay);
                    docConditionForm.GetValue(out condKey, out condValue);
                    docCreateTimeConditionCB.Text = condDisplay;
                    docCreateTime.Text = condValue;
                }
            }
            if (sender == btSetDocUpdateTime)
            {
                docConditionForm = new ConditionForm(1 /*日期型参数*/);
                docConditionForm.SetSearchFiledAndValue("文档更新时间", docUpdateTimeConditionCB.Text, docUpdateTime.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condKey, out condDisplay);
                    docConditionForm.GetValue(out condKey, out condValue);
                    docUpdateTimeConditionCB.Text = condDisplay;
                    docUpdateTime.Text = condValue;
                }
            }

            if (sender == btSetDocFName)
            {
                // The file name field follows the text pattern: mode 0, and display text and value
                // taken from the first out parameter.
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文件名", docFNameConditionCB.Text, docFName.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docFNameConditionCB.Text = condDisplay;
                    docFName.Text = condValue;
                }
            }
            if (sender == btSetDocFUpdateTime)
            {
                // The file update time follows the date pattern, with the second out parameters.
                docConditionForm = new ConditionForm(1 /*日期型参数*/);
                docConditionForm.SetSearchFiledAndValue("文件更新时间", docFUpdateTimeConditionCB.Text, docFUpdateTime.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condKey, out condDisplay);
                    docConditionForm.GetValue(out condKey, out condValue);
                    docFUpdateTimeConditionCB.Text = condDisplay;
                    docFUpdateTime.Text = condValue;
                }
            }
            if (sender == btSetDocFolderName)
            {
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文件夹名字", docFolderNameConditionCB.Text, docFolderName.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docFolderNameConditionCB.Text = condDisplay;
                    docFolderName.Text = condValue;
                }
            }
            if (sender == btSetDocFolderDesc)
            {
                docConditionForm = new ConditionForm(0 /*字符型参数*/);
                docConditionForm.SetSearchFiledAndValue("文件夹描述", docFolderDescConditionCB.Text, docFolderDesc.Text);
                if (docConditionForm.ShowDialog() == DialogResult.OK)
                {
                    docConditionForm.GetKeyWord(out condDisplay, out condKey);
                    docConditionForm.GetValue(out condValue, out condKey);
                    docFolderDescConditionCB.Text = condDisplay;
                    docFolderDesc.Text = condValue;
                }
            }
        }

        private void OnChangeSearchFolder(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SelectProjectFromCDMS selPrjForm;

            // The picker is handed the current data source. On OK the chosen project's path goes
            // into the document, full-text and project path boxes, with the project object kept on
            // each Tag; on cancel nothing changes.
            selPrjForm = new SelectProjectFromCDMS(curDBSource);
            if (selPrjForm.ShowDialog() == DialogResult.OK)
            {
                MELNOVO.CDMS.Server.Project selProject = selPrjForm.GetSelProject();
                docSearchFolder.Text = selPrjForm.GetProjectPath(selProject);
                docSearchFolder.Tag = selProject;

                fullTextSearchFrom.Text = selPrjForm.GetProjectPath(selProject);
                fullTextSearchFrom.Tag = selProject;

                prjSearchFolder.Text = selPrjForm.GetProjectPath(selProject);
                prjSearchFolder.Tag = selProject;

                // Storing the choice in findInProject lets a later InitSearchForm call show it
                // again in the document and full-text boxes.
                findInProject = selProject;
            }
        }

    }
}

/*
 * Shows the deleted folders (Project), documents (Doc) and workflows held by a DBSource in a list,
 * and lets the user restore them, purge selected ones or purge every listed row. Assigning
 * CurDBSource shows the form, resets the three toolbar filters and calls ResetFormData.
 * ResetFormData reads the three deleted lists, applies the time, deleter and type filters, hides
 * other users' items from non-admins, and fills lvDeleteObjects, storing each object in its row's
 * Tag. The toolbar handlers act on those Tags: RecycleObject restores names, status and stored
 * files, and the delete paths call Delete(true). Loading pumps messages through
 * Application.DoEvents, so the static mActiveForm and the m_bMustStopNow flag are how a closed
 * form or a newer reload ends a running load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Collections;
namespace MELNOVO.CDMS.Common
{
    using MELNOVO.CDMS.Server;

    public partial class RecycleForm : Form
    {
        /// <summary>
        /// Holds the most recently constructed instance. It is cleared in OnFormClosing, and
        /// ResetFormData checks it after each Application.DoEvents so that a load returns false
        /// once the form has been closed.
        /// </summary>
        private static RecycleForm mActiveForm = null;
        public static RecycleForm ActiveForm
        {
            get { return mActiveForm; }
        }
        /// <summary>
        /// Workflow viewer placed over the list in the lower panel. It stays null until the first
        /// "查看详细信息" click creates it, and that instance is reused afterwards.
        /// </summary>
        private WorkFlowContentCtrl WorkflowCtrl = null;
        /// <summary>
        /// 构造方法
        /// </summary>
        public RecycleForm()
        {
            InitializeComponent();
            // The last form constructed wins: opening a second RecycleForm makes ActiveForm point
            // to it, and closing either one sets it back to null.
            mActiveForm = this;
        }

        public RecycleForm(DBSource dbs)
            : this()
        {
            // Goes through the property setter, which shows the form and performs the first load.
            // With the parameterless constructor, nothing is loaded until CurDBSource is assigned.
            CurDBSource = dbs;
        }

        #region 成员变量
        private DBSource curDBSource = null;
        /// <summary>
        /// Set by the refresh and filter handlers after their own ResetFormData call returns; a
        /// load that was paused in Application.DoEvents sees it and stops adding rows.
        /// ResetFormData clears it when it starts.
        /// </summary>
        private bool m_bMustStopNow = false;
        /// <summary>
        /// While true, ResetFormData returns at once. The CurDBSource setter uses it so that the
        /// SelectedIndexChanged events raised by its own combo box changes do not start reloads.
        /// </summary>
        private bool m_bFromManualSetIndex = false;
        private bool m_bStillLoading = false;
        /// <summary>
        /// Time window for the O_updatetime filter. ResetFormData recomputes it for the preset time
        /// choices; for "选择时间..." it keeps the values chosen in the date picker.
        /// </summary>
        private DateTime m_StartDate = DateTime.Now;
        private DateTime m_EndDate = DateTime.Now;
        /// <summary>
        /// Deleter name compared with each object's creator text when the deleter filter is not
        /// "全部". It is filled from the user picker.
        /// </summary>
        private string m_sSelectedUser = "";
        private int iSortCol = 0;
        #endregion

        /// <summary>
        /// 数据源
        /// </summary>
        public DBSource CurDBSource
        {
            get
            {
                return curDBSource;
            }
            set
            {
                try
                {
                    curDBSource = value;
                    // The form is shown before the load, so the rows and progress bar are visible
                    // while ResetFormData fills the list.
                    this.Show();
                    // Order matters here. Each SelectedIndex change below raises
                    // tscmbFilterType_SelectedIndexChanged, which calls ResetFormData; with the
                    // flag raised those calls return at once, and the single explicit
                    // ResetFormData after the flag is cleared does the real load.
                    m_bFromManualSetIndex = true;
                    tscmbFilterType.SelectedIndex = 0;
                    tscmbFilterTime.SelectedIndex = 0;
                    // The deleter list is rebuilt with only two fixed entries: index 0 means no
                    // deleter filter, and index 1 opens the user picker.
                    tscmbFilterDeleter.Items.Clear();
                    tscmbFilterDeleter.Items.Add("全部");
                    tscmbFilterDeleter.Items.Add("选择人员...");
                    tscmbFilterDeleter.SelectedIndex = 0;
                    m_bFromManualSetIndex = false;
                    // Any exception from showing or loading is swallowed here. ResetFormData logs
                    // its own errors and returns false, but the setter ignores that result.
                    ResetFormData();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// 调用完构造方法之后设置数据源，才会触发该方法
        /// </summary>
        private void RecycleForm_Load(object sender, EventArgs e)
        {
            
            
        }

        /// <summary>
        /// 加载回收站
        /// </summary>
        public bool ResetFormData()
        {
            // Returns true without touching the list while the setter is resetting the filters.
            if (m_bFromManualSetIndex) return true;
            // Cleared here so that a stop request left from an earlier reload does not end this
            // load at its first row. When a handler calls this method during the
            // Application.DoEvents of a running load, the inner call runs to its end first. The
            // handler then sets m_bMustStopNow, and the outer load returns at its next check.
            m_bMustStopNow = false;
            m_bStillLoading = true;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    toolStripProgressBar1.Visible = true;
                }
                catch { }
                // Rows are cleared before the null check, so a form with no data source shows an
                // empty list and returns false. The finally block still restores the cursor and
                // hides the bar.
                if (lvDeleteObjects.Items.Count > 0)
                    lvDeleteObjects.Items.Clear();

                if (curDBSource == null)
                    return false;

                // The three lists are read fresh on every call. The filters are built on them with
                // LINQ Where, so each Count() and foreach below evaluates the predicates again.
                IEnumerable<Project> project_list = curDBSource.GetDeleteProjectList();
                IEnumerable<Doc> doc_list = curDBSource.GetDeleteDocList();
                IEnumerable<WorkFlow> workflow_list = curDBSource.GetDeleteWorkflowList();
                DateTime dtNow = DateTime.Now;

                #region 过滤器
                // Index mapping: 0 is all time, 1 one day, 2 seven days, 3 thirty days and 4 365
                // days, each ending now. For example, at 10:00 with index 2 the window runs from
                // 10:00 seven days earlier up to now. Index 5 keeps the dates picked in the
                // handler.
                if (tscmbFilterTime.SelectedIndex == 0)
                {
                    m_StartDate = DateTime.MinValue;
                    m_EndDate = dtNow;
                }
                else if (tscmbFilterTime.SelectedIndex == 1)
                {
                    m_StartDate = dtNow.Subtract(new TimeSpan(1, 0, 0, 0));
                    m_EndDate = dtNow;
                }
                else if (tscmbFilterTime.SelectedIndex == 2)
                {
                    m_StartDate = dtNow.Subtract(new TimeSpan(7, 0, 0, 0));
                    m_EndDate = dtNow;
                }
                else if (tscmbFilterTime.SelectedIndex == 3)
                {
                    m_StartDate = dtNow.Subtract(new TimeSpan(30, 0, 0, 0));
                    m_EndDate = dtNow;
                }
                else if (tscmbFilterTime.SelectedIndex == 4)
                {
                    m_StartDate = dtNow.Subtract(new TimeSpan(365, 0, 0, 0));
                    m_EndDate = dtNow;
                }
                else if (tscmbFilterTime.SelectedIndex == 5)
                {
                    //m_StartDate 和 m_EndDate设置在事件响应函数里
                }
                // A project or document keeps its row when O_updatetime lies inside the window,
                // bounds included. An object with no O_updatetime is kept only under "全部".
                // Workflows are not filtered by time.
                project_list = project_list
                    .Where(p => p.O_updatetime.HasValue ? (p.O_updatetime.Value >= m_StartDate && p.O_updatetime.Value <= m_EndDate) : tscmbFilterTime.SelectedIndex == 0);
                doc_list = doc_list
                    .Where(p => p.O_updatetime.HasValue ? (p.O_updatetime.Value >= m_StartDate && p.O_updatetime.Value <= m_EndDate) : tscmbFilterTime.SelectedIndex == 0);
                // Deleter filter: index 0 keeps everything. Otherwise, projects and documents are
                // matched by their Creater text, and workflows by the user looked up from
                // O_iuser4; a workflow whose lookup returns null is dropped.
                if (tscmbFilterDeleter.SelectedIndex == 0)
                {
                    //不设置删除者
                }
                else
                {
                    // The picker entry is not itself a user name, so in that case m_sSelectedUser
                    // keeps the name chosen in the picker.
                    if (tscmbFilterDeleter.Text != "选择人员...")
                        m_sSelectedUser = tscmbFilterDeleter.Text;
                    project_list = project_list.Where(p => p.Creater.ToString == m_sSelectedUser);
                    doc_list = doc_list.Where(p => p.Creater.ToString == m_sSelectedUser);
                    workflow_list = workflow_list.Where(wf => wf.dBSource.GetUserByID(wf.O_iuser4.Value) != null ? wf.dBSource.GetUserByID(wf.O_iuser4.Value).ToString == m_sSelectedUser : false);
                }

                #endregion

                // Group 1 of this pattern is the text in front of the (DELETE)-style marker that
                // deleted codes carry, and it is what the rows show as the name. RecycleObject
                // uses the same pattern to restore names.
                string reg = @"(.+)\(\DELETE\).+";
                string strTemp = "";
                Regex reTemp = new Regex(reg);
                Match mTemp = null;

                //设置总显示条目数量
                if (tscmbFilterType.SelectedIndex == 0)
                    toolStripProgressBar1.Maximum = project_list.Count() + doc_list.Count() + workflow_list.Count();
                else if (tscmbFilterType.SelectedIndex == 1)
                    toolStripProgressBar1.Maximum = project_list.Count();
                else if (tscmbFilterType.SelectedIndex == 2)
                    toolStripProgressBar1.Maximum = doc_list.Count();
                else
                    toolStripProgressBar1.Maximum = workflow_list.Count();
                // Progress advances one step per added row. Rows skipped by the ownership checks
                // below do not advance it.
                toolStripProgressBar1.Value = 0;

                //添加目录
                if (tscmbFilterType.SelectedIndex == 0 || tscmbFilterType.SelectedIndex == 1)
                {
                    // Type filter index 1 ("目录") lists only projects, 2 ("文档") only documents, 3
                    // ("流程") only workflows, and 0 all three in that order.
                    if (project_list != null && project_list.Count() > 0)
                    {
                        foreach (Project project in project_list)
                        {
                            // Non-admins see only objects whose Creater equals the logged-in user;
                            // admins see every deleted object.
                            if (!curDBSource.LoginUser.IsAdmin && project.Creater != curDBSource.LoginUser)
                            {//如果当前账户不是admin的话，就过滤掉非当前账户删除的东西
                                continue;
                            }

                            mTemp = null;
                            strTemp = "";
                            mTemp = reTemp.Match(project.Code);
                            strTemp = project.Code;
                            if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                                strTemp = mTemp.Groups[1].Value;
                            // The row text is the group 1 name, followed by "__" and the
                            // description when there is one. For example, the name A1 with the
                            // description Pump gives "A1__Pump".
                            ListViewItem item = new ListViewItem(strTemp + (string.IsNullOrEmpty(project.Description) ? "" : "__" + project.Description));
                            // Subitems follow the designer's column order: original path, deletion
                            // date (O_updatetime), size, type and deleter. Folders get an empty
                            // size cell.
                            item.SubItems.Add(CGlobal.GetObjectPath(project, false));
                            item.SubItems.Add(project.O_updatetime.HasValue ? project.O_updatetime.Value.ToString() : "");
                            item.SubItems.Add("");
                            item.SubItems.Add("文件夹");
                            // The deleter cell is added only when a creator is known, so such rows
                            // have one subitem fewer; the comparer treats the missing cell as
                            // empty text.
                            if (project.Creater != null)
                                item.SubItems.Add(project.Creater.ToString);
                            item.ImageIndex = 0;
                            // The Tag holds the object itself; restore, delete and the detail view
                            // all work from it.
                            item.Tag = project;
                            lvDeleteObjects.Items.Add(item);

                            toolStripProgressBar1.Value += 1;

                            // Lets the UI repaint and handle clicks between rows. Afterwards the
                            // form may have been closed, or a newer reload may have run; the two
                            // checks below detect both cases.
                            Application.DoEvents();
                            if (mActiveForm == null)
                                return false;
                            // A newer reload finished during DoEvents and has already refilled the
                            // list, so this older load stops without adding more rows.
                            if (m_bMustStopNow)
                                return true;
                        }
                    }
                }

                //增加文档
                if (tscmbFilterType.SelectedIndex == 0 || tscmbFilterType.SelectedIndex == 2)
                {
                    if (doc_list != null && doc_list.Count() > 0)
                    {
                        foreach (Doc doc in doc_list)
                        {
                            if (!curDBSource.LoginUser.IsAdmin && doc.Creater != curDBSource.LoginUser)
                            {//如果当前账户不是admin的话，就过滤掉非当前账户删除的东西
                                continue;
                            }

                            mTemp = null;
                            strTemp = "";
                            mTemp = reTemp.Match(doc.Code);
                            strTemp = doc.Code;
                            if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                                strTemp = mTemp.Groups[1].Value;
                            ListViewItem item = new ListViewItem(strTemp + (string.IsNullOrEmpty(doc.Description) ? "" : "__" + doc.Description));
                            item.SubItems.Add(CGlobal.GetObjectPath(doc, false));
                            item.SubItems.Add(doc.O_updatetime.HasValue ? doc.O_updatetime.Value.ToString() : "");
                            string sSize = "";
                            // O_size is shown according to its sign. A negative value is taken as
                            // megabytes and shown by its magnitude, so -3 gives "3 MB". Otherwise,
                            // 1024 bytes or more become whole kilobytes rounded down (5000 gives
                            // "4 KB"), and smaller values stay in bytes (800 gives "800 Byte").
                            if (doc.O_size != null)
                            {
                                if (doc.O_size.Value < 0)
                                {
                                    sSize = (-doc.O_size.Value) + " MB";
                                }
                                else
                                {
                                    long x = doc.O_size.Value / 1024;
                                    if (x >= 1)
                                        sSize = x + " KB";
                                    else
                                        sSize = doc.O_size.Value + " Byte";
                                }
                            }
                            else
                                sSize = "";
                            item.SubItems.Add(sSize);
                            item.SubItems.Add("文档");
                            if (doc.Creater != null)
                                item.SubItems.Add(doc.Creater.ToString);
                            // Image indexes match the designer's imageList1 keys: 0 folder, 1
                            // document, 2 workflow.
                            item.ImageIndex = 1;
                            item.Tag = doc;
                            lvDeleteObjects.Items.Add(item);

                            toolStripProgressBar1.Value += 1;

                            Application.DoEvents();
                            if (mActiveForm == null)
                                return false;
                            if (m_bMustStopNow)
                                return true;
                        }
                    }
                }

                //增加流程
                if (tscmbFilterType.SelectedIndex == 0 || tscmbFilterType.SelectedIndex == 3)
                {
                    if (workflow_list != null && workflow_list.Count() > 0)
                    {
                        foreach (WorkFlow workflow in workflow_list)
                        {
                            // Workflows use the user number in O_iuser4 as the deleter. Non-admins
                            // see only those whose O_iuser4 equals their own O_userno.
                            if (workflow.O_iuser4 == curDBSource.LoginUser.O_userno || curDBSource.LoginUser.IsAdmin)
                            {
                            }
                            else
                            {
                                continue;
                            }

                            object obj = null;
                            // The row is named after the object the workflow belongs to: its doc,
                            // else the first entry of DocList, else its Project. A workflow with
                            // none of these gets no row.
                            if (workflow.doc != null)
                                obj = workflow.doc;
                            else if (workflow.DocList != null && workflow.DocList.Count > 0)
                                obj = workflow.DocList[0];
                            else if (workflow.Project != null)
                                obj = workflow.Project;
                            else
                                continue;
                            // At this point obj is either a Doc or a Project, so the cast in the
                            // else arm holds.
                            string code = obj is Doc ? ((Doc)obj).Code : ((Project)obj).Code;
                            string desc = obj is Doc ? ((Doc)obj).Description : ((Project)obj).Description;
                            // The name is the code, "_", the description and the "(流程)" tag, for
                            // example "A1_Pump(流程)". The date and size cells stay empty.
                            ListViewItem item = new ListViewItem(code + "_" + desc + "(流程)");
                            item.SubItems.Add(CGlobal.GetObjectPath(obj, false));
                            item.SubItems.Add("");
                            item.SubItems.Add("");
                            item.SubItems.Add("流程");
                            // The deleter name comes from a user lookup by O_iuser4; when there is
                            // no match the row gets no deleter cell.
                            User user = workflow.dBSource.GetUserByID(workflow.O_iuser4.Value);
                            if (user != null)
                                item.SubItems.Add(user.ToString);
                            item.ImageIndex = 2;
                            item.Tag = workflow;
                            lvDeleteObjects.Items.Add(item);

                            toolStripProgressBar1.Value += 1;

                            Application.DoEvents();
                            if (mActiveForm == null)
                                return false;
                            if (m_bMustStopNow)
                                return true;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Any error during the load is logged and reported as false. Rows already added
                // stay in the list.
                CDMS.Write(ee.ToString() + ee.StackTrace);
                return false;
            }
            finally
            {
                // Runs on every exit path, including the early returns for a closed form or a stop
                // request, so the cursor and progress bar are reset on each of them.
                this.Cursor = Cursors.Default;
                m_bStillLoading = false;
                try
                {
                    // Wrapped in its own try because the form may already be closed when a load
                    // returns after DoEvents.
                    if (toolStripProgressBar1 != null)
                        toolStripProgressBar1.Visible = false;
                }
                catch { }
            }
            return true;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the static instance both makes ActiveForm null and tells a still-running
            // load to stop at its next check.
            mActiveForm = null;
        }

        /// <summary>
        /// 还原项目文件
        /// </summary>
        private void OnRecycle(object sender, EventArgs e)
        {
            try
            {
                if (lvDeleteObjects.SelectedItems.Count <= 0)
                    return;

                // The count is fixed before the loop. Each pass takes SelectedItems[0], because
                // removing a restored row also removes it from the selection. For example, with
                // three rows selected, each of the three passes handles whichever row is currently
                // first in the selection.
                int iCount = lvDeleteObjects.SelectedItems.Count;

                for (int i = 0; i < iCount; i++)
                {
                    if (lvDeleteObjects.SelectedItems.Count <= 0)
                        break;
                    ListViewItem item = lvDeleteObjects.SelectedItems[0];
                    // Rows without a Tag are simply removed and do not count as a failure.
                    if (item.Tag == null)
                    {
                        lvDeleteObjects.Items.Remove(item);
                        continue;
                    }
                    // The loop stops at the first failure. Earlier rows stay restored and removed;
                    // the failing row and later ones stay listed. The success message and explorer
                    // refresh are skipped, and RecycleObject has already shown its own error.
                    if (!RecycleObject(item.Tag))
                    {
                        return;
                    }
                    lvDeleteObjects.Items.Remove(item);
                }

                MessageBox.Show("还原成功!");
                // Tells the explorer views of the same data source to reload, so the restored
                // items show up there.
                ExplorerManager.RefleshExplorerDBSource(curDBSource);
            }
            catch (Exception ee)
            {
                CDMS.Write(ee.ToString());
            } 
        }

        /// <summary>
        /// 彻底删除项目文件
        /// </summary>
        private void Click_Delete(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as restore: each pass purges the first selected row and removes it,
                // which moves the next selected row to index 0.
                int iCount = lvDeleteObjects.SelectedItems.Count;
                if (iCount <= 0)
                    return;

                for (int i = 0; i < iCount; i++)
                {
                    ListViewItem item = lvDeleteObjects.SelectedItems[0];
                    // Each of the three object kinds is purged through its own Delete(true).
                    if (item.Tag != null && item.Tag is Project)
                    {
                        Project project = item.Tag as Project;
                        project.Delete(true);
                    }
                    else if (item.Tag != null && item.Tag is Doc)
                    {
                        Doc doc = item.Tag as Doc;
                        doc.Delete(true);
                    }
                    else if (item.Tag != null && item.Tag is WorkFlow)
                    {
                        WorkFlow workflow = item.Tag as WorkFlow;
                        workflow.Delete(true);
                        workflow.Delete(true);
                    }
                    else
                    {
                        // Rows whose Tag is none of the three types are only removed from the
                        // list.
                        lvDeleteObjects.Items.Remove(item);
                        continue;
                    }

                    lvDeleteObjects.Items.Remove(item);
                }
            }
            catch (Exception ee)
            {
                // An exception ends the loop. Rows purged before it are already gone from the
                // list; the rest stay listed.
                CDMS.Write(ee.ToString());
            }
        }

        /// <summary>
        /// 清空回收站
        /// </summary>
        private void Click_Clear(object sender, EventArgs e)
        {
            try
            {
                // Asks for confirmation first; Cancel leaves everything unchanged.
                if (DialogResult.Cancel == MessageBox.Show(
                    "您是否确认清空回收站？清空后数据将无法找回。", "操作确认",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                    return;

                // Works on the rows currently listed, that is, only what the active filters and
                // ownership checks show, not on objects hidden by them.
                int iCount = lvDeleteObjects.Items.Count;
                if (iCount <= 0)
                    return;

                toolStripProgressBar1.Visible = true;
                //设置进度条显示项数和当前进度
                toolStripProgressBar1.Maximum = iCount;
                toolStripProgressBar1.Value = 0;

                for (int i = 0; i < iCount; i++)
                {
                    // Purged rows are not removed one at a time here; the whole list is cleared
                    // after the loop.
                    ListViewItem item = lvDeleteObjects.Items[i];
                    if (item.Tag != null && item.Tag is Project)
                    {
                        Project project = item.Tag as Project;
                        project.Delete(true);
                    }
                    else if (item.Tag != null && item.Tag is Doc)
                    {
                        Doc doc = item.Tag as Doc;
                        doc.Delete(true);
                    }
                    else if (item.Tag != null && item.Tag is WorkFlow)
                    {
                        WorkFlow workflow = item.Tag as WorkFlow;
                        workflow.Delete(true);
                        workflow.Delete(true);
                    }
                    else
                    {
                        lvDeleteObjects.Items.Remove(item);
                        continue;
                    }

                    //进度条更新
                    toolStripProgressBar1.Value = i;

                    // DoEvents keeps the window responsive and lets the progress bar repaint
                    // during a long purge.
                    Application.DoEvents();
                }

                // Reached only when no purge threw. After an exception, the rows stay listed even
                // though some of their objects have already been purged.
                lvDeleteObjects.Items.Clear();
            }
            catch (Exception ee)
            {
                CDMS.Write(ee.ToString());
            }
            finally
            {
                // The bar is hidden whether the purge completed or failed.
                toolStripProgressBar1.Visible = false;
            }
        }

        /// <summary>
        /// 还原被删除的对象
        /// </summary>
        private bool RecycleObject(object obj)
        {
            try
            {
                Project parentproj = null, orgproj = null;
                Doc orgdoc = null;
                WorkFlow orgwf = null;
                string reg = @"(.+)\(\DELETE\).+";
                string strTemp = "";
                Regex reTemp = new Regex(reg);
                Match mTemp = null;
                // Accepts a Project, Doc or WorkFlow. Null returns false, and any other type
                // returns true without changing anything.
                if (obj == null) return false;
                if (obj is Project)
                {
                    orgproj = obj as Project;
                    // For a folder the ancestor walk starts at its parent, and for a document at
                    // the folder that holds it. Workflows have no ancestor walk.
                    parentproj = orgproj.ParentProject;
                }
                else if (obj is Doc)
                {
                    orgdoc = obj as Doc;
                    parentproj = orgdoc.Project;
                }
                else if (obj is WorkFlow)
                {
                    orgwf = obj as WorkFlow;
                }

                //只恢复被删除的数据，包括节点，以及恢复后自己的节点类型也应改为正常，若恢复后代码发生变化，就需要改变

                while (parentproj != null)
                {
                    // Only ancestors still marked DeleteTreeNode are restored, and the walk stops
                    // at the first live ancestor. Restoring an item deep in a deleted tree
                    // therefore also revives the deleted folders above it, but not their other
                    // children.
                    if (parentproj.O_type != enProjectType.DeleteTreeNode)
                        break;
                     
                    // Each revived ancestor becomes a Memory project and gets its marker-free name
                    // back.
                    parentproj.O_type = enProjectType.Memory;
                    mTemp = reTemp.Match(parentproj.Code);
                    strTemp = parentproj.Code;
                    if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                        strTemp = mTemp.Groups[1].Value;
                    // Suffix numbers start at 2, and siblings are compared case-insensitively,
                    // excluding the project itself. For example, if group 1 gives "Design" and a
                    // sibling "design" exists, the name becomes "Design(2)", or "Design(3)" if
                    // that is also taken.
                    int n = 2;
                    // With no parent or no siblings, the name is used as it is.
                    if (parentproj.ParentProject != null && parentproj.ParentProject.ChildProjectList != null && parentproj.ParentProject.ChildProjectList.Count > 0)
                    {
                        string s = strTemp;
                        while (true)
                        {
                            bool bCodeRepeat = false;
                            foreach (Project p in parentproj.ParentProject.ChildProjectList)
                            {
                                if (p.Code.ToLower() == s.ToLower() && p != parentproj)
                                {
                                    bCodeRepeat = true;
                                    break;
                                }
                            }
                            if (!bCodeRepeat)
                                break;
                            s = String.Format("{0}({1})", strTemp, n++);
                        }

                        strTemp = s;
                    }
                    // The de-duplicated name goes into O_projectname, and Modify saves it before
                    // the walk moves up one level.
                    parentproj.O_projectname = strTemp;

                    parentproj.Modify();
                    parentproj = parentproj.ParentProject;
                }
                // The restored folder itself gets the same treatment as its ancestors: type
                // Memory, marker stripped, and a name made unique among its siblings. Its parent
                // is then updated.
                if (orgproj != null)
                {
                    orgproj.O_type = enProjectType.Memory;             
                    mTemp = reTemp.Match(orgproj.Code);
                    strTemp = orgproj.Code;
                    if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                        strTemp = mTemp.Groups[1].Value;
                    int n = 2;
                    if (orgproj.ParentProject != null && orgproj.ParentProject.ChildProjectList != null && orgproj.ParentProject.ChildProjectList.Count > 0)
                    {
                        string s = strTemp;
                        while (true)
                        {
                            bool bCodeRepeat = false;
                            foreach (Project p in orgproj.ParentProject.ChildProjectList)
                            {
                                if (p.Code.ToLower() == s.ToLower() && p != orgproj)
                                {
                                    bCodeRepeat = true;
                                    break;
                                }
                            }
                            if (!bCodeRepeat)
                                break;
                            s = String.Format("{0}({1})", strTemp, n++);
                        }

                        strTemp = s;
                    }
                    orgproj.O_projectname = strTemp;

                    orgproj.Modify();
                    // The parent lists the restored folder again on its next read.
                    if (orgproj.ParentProject != null)
                        orgproj.ParentProject.UpDate();
                }
                if (orgdoc != null)
                {
                    // A restored document returns to status Init. Its name is made unique among
                    // the other documents of its folder in the same way, then written to
                    // O_itemname.
                    orgdoc.O_dmsstatus = enDocStatus.Init; 
                    mTemp = reTemp.Match(orgdoc.Code);
                    strTemp = orgdoc.Code;
                    if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                        strTemp = mTemp.Groups[1].Value;
                    int n = 2;
                    if (orgdoc.Project != null && orgdoc.Project.DocList != null && orgdoc.Project.DocList.Count > 0)
                    {
                        string s = strTemp;
                        while (true)
                        {
                            bool bCodeRepeat = false;
                            foreach (Doc d in orgdoc.Project.DocList)
                            {
                                if (d.Code.ToLower() == s.ToLower() && d != orgdoc)
                                {
                                    bCodeRepeat = true;
                                    break;
                                }
                            }
                            if (!bCodeRepeat)
                                break;
                            s = String.Format("{0}({1})", strTemp, n++);
                        }

                        strTemp = s;
                    }
                    orgdoc.O_itemname = strTemp;

                    // The stored file name carries the marker too. When stripping it changes the
                    // name, the file on the FTP store is renamed to match.
                    if (!string.IsNullOrEmpty(orgdoc.O_filename))
                    {
                        string filename = orgdoc.O_filename;
                        mTemp = null;
                        mTemp = reTemp.Match(filename);
                        if (mTemp != null && mTemp.Groups != null && mTemp.Groups.Count > 1)
                            filename = mTemp.Groups[1].Value;

                        // orgFilename is read before O_filename is reassigned, so it is the path
                        // of the file as currently stored and the source of the rename.
                        string orgFilename = orgdoc.FullPathFile;
                        if (filename.ToLower() != orgdoc.O_filename.ToLower())
                        {
                            orgdoc.O_filename = filename;
                            // Uses the storage's existing LocalFTP connection when there is one,
                            // and otherwise a new FTPFactory for that storage.
                            FTPFactory ftp = orgdoc.Storage.LocalFTP == null ? new FTPFactory(orgdoc.Storage) : orgdoc.Storage.LocalFTP;
                            // If no file exists at the old path, only O_filename changes and
                            // nothing is renamed.
                            if (ftp.CheckFileIsExit(orgFilename))
                            {
                                // Another file already holds the restored name, so a number is
                                // inserted before the extension until a free path is found. For
                                // example, "plan.dwg" becomes "plan(2).dwg", then "plan(3).dwg"; a
                                // name without a dot gets the number at the end.
                                if (ftp.CheckFileIsExit(orgdoc.FullPathFile))
                                {
                                    string Suffix = filename.Contains('.') ? filename.Substring(filename.LastIndexOf(".")) : "";
                                    string FileNameTemp = filename.Contains('.') ? filename.Substring(0, filename.LastIndexOf(".")) : filename;
                                    n = 2;
                                    while (true)
                                    {
                                        orgdoc.O_filename = FileNameTemp + string.Format("({0})", n++) + Suffix;
                                        if (!ftp.CheckFileIsExit(orgdoc.FullPathFile))
                                            break;
                                    }
                                    ftp.renameRemoteFile(orgFilename, orgdoc.FullPathFile);
                                }
                                else
                                    ftp.renameRemoteFile(orgFilename, orgdoc.FullPathFile);
                            }
                        }
                    }

                    // Saves the new status, name and file name after the file has been renamed.
                    orgdoc.Modify();
                    // The folder lists the restored document again on its next read.
                    if (orgdoc.Project != null)
                        orgdoc.Project.UpDate();
                }
                // A workflow is restored only by clearing its DeleteWorkflow flag and saving; its
                // name and files are not touched.
                if (orgwf != null)
                {
                    orgwf.DeleteWorkflow = false;
                    orgwf.Modify();
                }
            }
            catch (Exception ee)
            {
                // The failure is logged and shown to the user, and returning false makes OnRecycle
                // stop. Changes saved before the exception, such as revived ancestors, remain.
                CDMS.Write(ee.ToString());
                MessageBox.Show("还原失败!" + ee.ToString());
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// listview列排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnClick_ListView(object sender, ColumnClickEventArgs e)
        {
            ListView lv = null;

            lv = lvDeleteObjects;

            if (lv == null)
                return;
            // Sorting cycles None → Ascending → Descending → Ascending and is shared by all
            // columns. Clicking a different column therefore sorts it in the direction opposite to
            // the previous click.
            iSortCol = e.Column;

            if (lv.Sorting == SortOrder.None)
            {
                lv.Sorting = SortOrder.Ascending;
            }
            else if (lv.Sorting == SortOrder.Ascending)
            {
                lv.Sorting = SortOrder.Descending;
            }
            else if (lv.Sorting == SortOrder.Descending)
            {
                lv.Sorting = SortOrder.Ascending;
            }

            // Assigning a new comparer makes the ListView sort by the clicked column right away.
            if (lv.Sorting == SortOrder.Ascending)
                lv.ListViewItemSorter = new RecycleListViewItemComparer(e.Column, true);
            else
                lv.ListViewItemSorter = new RecycleListViewItemComparer(e.Column, false);
        }

        private void ItemSelectionChanged_ListView(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Restore and delete are enabled only while a row is selected. The detail button
            // appears only when the first selected row is a workflow.
            if (lvDeleteObjects.SelectedItems.Count > 0)
            {
                toolStripButtonDelete.Enabled = true;
                toolStripButtonRecycle.Enabled = true;
                ListViewItem item = lvDeleteObjects.SelectedItems[0];
                if (item.Tag != null && item.Tag is WorkFlow)
                {
                    toolStripButtonShowDetail.Visible = true;
                }
                else
                {
                    toolStripButtonShowDetail.Visible = false;
                }
            }
            else
            {
                // With nothing selected, any open workflow view is hidden, the list is shown
                // again, and the detail button text is reset for the next use.
                toolStripButtonDelete.Enabled = false;
                toolStripButtonRecycle.Enabled = false;
                toolStripButtonShowDetail.Visible = false;
                toolStripButtonShowDetail.Text = "查看详细信息";
                lvDeleteObjects.Visible = true;
                if (WorkflowCtrl != null)
                {
                    WorkflowCtrl.Visible = false;
                }
            }
        }

        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // The reload runs against the new DBSource returned by NewDBSource instead of the
                // current instance.
                if (curDBSource != null)
                    curDBSource = curDBSource.NewDBSource();
                ResetFormData();
                // Set after the reload returns. If this click arrived during the DoEvents of a
                // running load, that older load stops at its next check instead of adding rows to
                // the fresh list.
                m_bMustStopNow = true;
            }
            catch (Exception)
            {
            }
        }

        private void toolStripButtonShowDetail_Click(object sender, EventArgs e)
        {
            try
            {
                // The button text doubles as the view state: "查看详细信息" switches to the workflow
                // view, and "返回" switches back to the list.
                if (((ToolStripButton)sender).Text == "查看详细信息")
                {
                    ((ToolStripButton)sender).Text = "返回";
                    lvDeleteObjects.Visible = false;
                    if (WorkflowCtrl == null)
                    {
                        // Created once and sized to the lower panel at that moment; later clicks
                        // reuse it.
                        WorkflowCtrl = new WorkFlowContentCtrl();
                        WorkflowCtrl.Location = new Point(0, 0);
                        WorkflowCtrl.Size = new Size(splitContainer1.Panel2.Width, splitContainer1.Panel2.Height);
                        splitContainer1.Panel2.Controls.Add(WorkflowCtrl);
                    }
                    // Shows the workflow of the first selected row. The button is visible only
                    // when that row's Tag is a WorkFlow.
                    WorkflowCtrl.ShowWorkFlow((WorkFlow)lvDeleteObjects.SelectedItems[0].Tag);
                    WorkflowCtrl.Visible = true;
                }
                else
                {
                    ((ToolStripButton)sender).Text = "查看详细信息";
                    lvDeleteObjects.Visible = true;
                }
            }
            catch(Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }

        private void tscmbFilterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by all three filter combo boxes, which are told apart by control Name.
            ToolStripComboBox tscmb = sender as ToolStripComboBox;
            if (tscmb == null) return;
            if (tscmb.Name == "tscmbFilterTime" && tscmb.Text == "选择时间...")
            {
                // The custom time range comes from the picker. On Cancel the method returns
                // without reloading, and the combo box still shows "选择时间...".
                StartEndDatePicker fm = new StartEndDatePicker();
                if (fm.ShowDialog() == DialogResult.OK)
                {
                    m_StartDate = fm.StartDate;
                    m_EndDate = fm.EndDate;
                }
                else return;
            }
            if (tscmb.Name == "tscmbFilterDeleter" && tscmb.Text == "选择人员...")
            {
                // The chosen user's text becomes the deleter filter. Cancelling, or confirming
                // with nobody selected, returns without reloading.
                m_sSelectedUser = "";
                fmSelUserOrGroup f = new fmSelUserOrGroup(curDBSource, enCallerName.User, false, false, null);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ShowDialog();
                f.BringToFront();
                if (DialogResult.OK == f.DialogResult)
                {
                    if (f.ListObject != null && f.ListObject.Count > 0)
                        m_sSelectedUser = (f.ListObject[0] as User).ToString;
                    else
                        return;
                }
                else
                    return;
            }
            // Reloads with the new filters, then stops any older load that was paused in DoEvents
            // when this event fired.
            ResetFormData();
            m_bMustStopNow = true;
        }
    }

    /// <summary>
    /// Orders ListView rows by one column, ascending or descending. RecycleForm installs a new
    /// instance as ListViewItemSorter on each column click.
    /// </summary>
    public class RecycleListViewItemComparer : IComparer
    {
        private int iSortCol = 0;
        private bool bAscendingFlag = true;

        public RecycleListViewItemComparer(int iSortCol, bool bAscendingFlag)
            : base()
        {
            this.iSortCol = iSortCol;
            this.bAscendingFlag = bAscendingFlag;
        }

        #region IComparer 成员

        public int Compare(object x, object y)
        {
            ListViewItem o1 = (ListViewItem)x;
            ListViewItem o2 = (ListViewItem)y;

            // Cells are compared as text, including dates and sizes. A row that lacks the column
            // index (for example, no deleter cell) is compared as empty text.
            string s1 = iSortCol < o1.SubItems.Count ? o1.SubItems[iSortCol].Text : "";
            string s2 = iSortCol < o2.SubItems.Count ? o2.SubItems[iSortCol].Text : "";
            // string.Compare uses the current culture. Descending order just flips the sign of the
            // result.
            int iItemCompare = string.Compare(s1, s2);

            if (bAscendingFlag == true)
                return iItemCompare;
            else
                return -iItemCompare;
        }

        #endregion

        #region IComparer 成员


        /// <summary>
        /// Explicit interface member that forwards to the public Compare, so sorting through
        /// IComparer and direct calls give the same order.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            return Compare(x, y);
        }

        #endregion
    }
}

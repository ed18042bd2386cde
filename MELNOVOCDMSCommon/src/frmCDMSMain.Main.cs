/*
 * Runs the client's main window, built in code as an accordion side bar whose buttons call
 * handlers here or open dialogs inline. Search results, browsed items, folder contents and the
 * inbox all go through ShowObjects into lvContent, and each row keeps its object in Tag.
 * OpenSelected, DeleteSelected and the workflow buttons read the selected rows' Tag objects back.
 * The constructor registers with ExplorerManager's status-bar callback and DBSourceChanged event,
 * and FormClosed removes both. When curDBSource is refreshed, the shared search form's search runs
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow;
using MELNOVO.CDMS.Common.同步对象处理;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 主窗口：左侧按钮组打开各功能窗口，右侧列出查找结果或消息，状态栏显示
    /// ExplorerManager 的消息。
    /// </summary>
    public partial class frmCDMSMain : Form
    {
        public delegate void ButtonClickEvent(object sender, EventArgs e);

        /// <summary>
        /// The data source given to the constructor; every dialog, save and workflow call uses it,
        /// and OnDBSourceChanged compares against it by reference.
        /// </summary>
        private DBSource curDBSource;

        public frmCDMSMain(DBSource dbs)
        {
            InitializeComponent();
            curDBSource = dbs;
            Text += " - " + dbs.DBName + " [" + dbs.LoginUser.ToString + "]";
            AccordionItem docItem = new AccordionItem("docItem", "文档", null);
            docItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                new MenuButton("btSearch", "查找", null, OnSearch),
                new MenuButton("btBrowse", "浏览", null, OnBrowse),
                new MenuButton("btSave", "保存文件", null, OnSave),
                new MenuButton("btDelete", "删除", null, delegate { DeleteSelected(); }),
                new MenuButton("btRecycle", "回收站", null, delegate { new RecycleForm(curDBSource); }) });
            AccordionItem msgItem = new AccordionItem("msgItem", "消息", null);
            msgItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                new MenuButton("btInbox", "收件箱", null, OnInbox),
                new MenuButton("btNewMsg", "新消息", null, delegate { new UserMessageForm2(curDBSource, null, UserMessageForm2.enMessageFormType.NewMessage, null, null).ShowDialog(); }),
                new MenuButton("btMsgSearch", "查找消息", null, delegate { new MsgSearch(lvContent, curDBSource.LoginUser).ShowDialog(); }) });
            AccordionItem wfItem = new AccordionItem("wfItem", "流程", null);
            wfItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                new MenuButton("btStartWF", "启动流程", null, OnStartWorkFlow),
                new MenuButton("btCurWF", "当前流程", null, OnCurrentWorkFlow),
                new MenuButton("btDefWF", "流程定义", null, OnDefWorkFlow) });
            AccordionItem localItem = new AccordionItem("localItem", "本地", null);
            localItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                new MenuButton("btLocalPath", "本地目录", null, delegate { new LocalPathManager(curDBSource).ShowDialog(); }),
                new MenuButton("btNewLocalPath", "新建本地目录", null, delegate { new NewLocalPathForm().ShowDialog(); }),
                new MenuButton("btEquipAttr", "设备属性", null, delegate { new CDMSCommon.FrmEquipAttrSet().ShowDialog(); }) });
            sideBar.Panels.AddRange(new DevComponents.DotNetBar.BaseItem[] { docItem, msgItem, wfItem, localItem });
            // This is an assignment, not +=, so only the form registered last gets status
            // messages; FormClosed sets it back to null.
            ExplorerManager.SetStatusBarMessage = SetStatusBarMessage;
            ExplorerManager.DBSourceChanged += OnDBSourceChanged;
            lvContent.DoubleClick += delegate { OpenSelected(); };
            lvContent.KeyDown += OnListKeyDown;
        }

        private void frmCDMSMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Both are static registrations; without removing them, ExplorerManager would keep
            // calling into the closed form's disposed controls.
            ExplorerManager.SetStatusBarMessage = null;
            ExplorerManager.DBSourceChanged -= OnDBSourceChanged;
        }

        private void SetStatusBarMessage(string message)
        {
            // Messages may arrive from a non-UI thread; BeginInvoke re-enters this method on the
            // form's thread without blocking the caller.
            if (InvokeRequired)
                BeginInvoke(new Action<string>(SetStatusBarMessage), message);
            else
                statusLabel.Text = message;
        }

        /// <summary>Shows the objects in the list: documents, folders or received messages.</summary>
        private void ShowObjects(IEnumerable<object> objects)
        {
            lvContent.Items.Clear();
            foreach (object obj in objects)
            {
                // Documents and folders use their ToString member; a MsgUser shows its message
                // title; anything else, including a MsgUser with no message, falls back to
                // ToString().
                string text = obj is Doc ? ((Doc)obj).ToString : obj is Project ? ((Project)obj).ToString
                    : obj is MsgUser && ((MsgUser)obj).message != null ? ((MsgUser)obj).message.Title : obj.ToString();
                ListViewItem item = lvContent.Items.Add(new ListViewItem(text) { Tag = obj });
                // A received message with no ReadDate is unread and is shown in bold.
                if (obj is MsgUser && ((MsgUser)obj).ReadDate == null) item.Font = new System.Drawing.Font(lvContent.Font, System.Drawing.FontStyle.Bold);
            }
            SetStatusBarMessage("共 " + lvContent.Items.Count + " 项");
        }

        private void OnSearch(object sender, EventArgs e)
        {
            // One search form is shared through the static activeSearchForm; OnSearchFinished is
            // subscribed only when a new form is made, so reopening the live form does not add a
            // second handler.
            if (CDMSSearchForm.activeSearchForm == null || CDMSSearchForm.activeSearchForm.IsDisposed)
                new CDMSSearchForm(curDBSource).OnSearchFinished += OnSearchFinished;
            CDMSSearchForm.activeSearchForm.Show(this);
            CDMSSearchForm.activeSearchForm.BringToFront();
        }

        /// <summary>The documents and folders chosen in MiniClient are listed.</summary>
        private void OnBrowse(object sender, EventArgs e)
        {
            MiniClient mc = new MiniClient(new List<DBSource> { curDBSource }, MiniClient.enMiniClientFormType.SelectDocs, MiniClient.enMiniClientSelType.Multi);
            if (mc.ShowDialog() == DialogResult.OK)
                ShowObjects((mc.SelDocs ?? new List<Doc>()).Cast<object>().Concat((mc.SelProjects ?? new List<Project>()).Cast<object>()));
        }

        /// <summary>The local file, then the folder picked in MiniClient: a new document of that folder stores the file.</summary>
        private void OnSave(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Cancelling either dialog returns without creating anything.
            if (ofd.ShowDialog() != DialogResult.OK) return;
            MiniClient mc = new MiniClient(new List<DBSource> { curDBSource }, MiniClient.enMiniClientFormType.Save, MiniClient.enMiniClientSelType.Single);
            if (mc.ShowDialog() != DialogResult.OK || mc.SelProject == null) return;
            string name = Path.GetFileName(ofd.FileName);
            // The file name is passed as both of the first two arguments.
            Doc doc = mc.SelProject.NewDoc(name, name, "");
            // The upload runs only when NewDoc returned a document; on failure the data source's
            // LastError is shown.
            if (doc != null && CGlobal.UploadFileToDoc(doc, ofd.FileName, false))
                ShowObjects(new object[] { doc });
            else
                MessageBox.Show("保存文件失败!\r\n" + curDBSource.LastError, "提示");
        }

        private void OnSearchFinished(CDMSSearchForm shForm)
        {
            // Documents win: when the document list is non-null, the folder list is ignored; a
            // null folder list gives an empty list.
            ShowObjects(shForm.GetFindedDocList() != null ? shForm.GetFindedDocList().Cast<object>() : (shForm.GetFindedProjectList() ?? new List<Project>()).Cast<object>());
        }

        /// <summary>A refresh of this source runs the last search again.</summary>
        private void OnDBSourceChanged(DBSource dbs)
        {
            // Refreshes of other data sources are ignored.
            if (dbs != curDBSource) return;
            CDMSSearchForm form = CDMSSearchForm.activeSearchForm;
            // The list is refreshed only when the search form still exists and Search returns
            // true.
            if (form != null && !form.IsDisposed && form.Search(curDBSource))
                OnSearchFinished(form);
        }

        private void OnInbox(object sender, EventArgs e)
        {
            User user = curDBSource.LoginUser;
            // Unread messages come first, then read ones.
            ShowObjects(user.NoReadMessageList.Concat(user.ReadedMessageList).Cast<object>());
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) OpenSelected();
            if (e.KeyCode == Keys.Delete) DeleteSelected();
        }

        /// <summary>A folder's documents and subfolders are listed (the program's ProjectOpen).</summary>
        public void ShowProject(Project project)
        {
            ShowObjects(project.DocList.Cast<object>().Concat(project.ChildProjectList.Cast<object>()));
        }

        /// <summary>
        /// A document or folder is asked of the program as the forms' lists ask it (DocSimpleOpen,
        /// ProjectOpen); a received message opens in UserMessageForm2 and is marked read.
        /// </summary>
        private void OpenSelected()
        {
            // Only the first selected row is opened.
            object tag = lvContent.SelectedItems.Count > 0 ? lvContent.SelectedItems[0].Tag : null;
            CallBackResult cr;
            // With no callTheApp callback, documents and folders do not open; the result cr is not
            // used.
            if ((tag is Doc || tag is Project) && ExMenu.callTheApp != null)
                ExMenu.callTheApp(new CallBackParam { callType = tag is Doc ? enCallBackType.DocSimpleOpen : enCallBackType.ProjectOpen, mask = tag is Doc ? 2 : 1, dbs = curDBSource,
                    dList = tag is Doc ? new List<Doc> { (Doc)tag } : null, pList = tag is Project ? new List<Project> { (Project)tag } : null }, out cr);
            // A document or folder tag is not a MsgUser, so the method ends here for it.
            MsgUser mu = tag as MsgUser;
            if (mu == null || mu.message == null) return;
            // The first opening stamps ReadDate, saves it through Modify and reloads the inbox so
            // the row is no longer bold.
            if (mu.ReadDate == null)
            {
                mu.ReadDate = DateTime.Now;
                mu.Modify();
                OnInbox(null, null);
            }
            // The message opens non-modally, so several can be open at once.
            new UserMessageForm2(curDBSource, mu.message, UserMessageForm2.enMessageFormType.ViewMessage, null, null).Show();
        }

        /// <summary>The selected documents and folders go to the recycle bin, after a confirmation.</summary>
        private void DeleteSelected()
        {
            // Message rows are skipped; if no documents or folders are selected, no confirmation
            // is shown.
            List<ListViewItem> items = lvContent.SelectedItems.Cast<ListViewItem>().Where(i => i.Tag is Doc || i.Tag is Project).ToList();
            if (items.Count == 0 || MessageBox.Show("是否删除选中的 " + items.Count + " 项?", "确认", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            foreach (ListViewItem item in items)
                if (item.Tag is Doc ? ((Doc)item.Tag).Delete() : ((Project)item.Tag).Delete())
                    lvContent.Items.Remove(item);
            SetStatusBarMessage("共 " + lvContent.Items.Count + " 项");
        }

        private List<Doc> SelectedDocs()
        {
            // Rows whose Tag is not a Doc are dropped.
            return lvContent.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag as Doc).Where(d => d != null).ToList();
        }

        private void OnStartWorkFlow(object sender, EventArgs e)
        {
            List<Doc> docs = SelectedDocs();
            if (docs.Count == 0)
            {
                MessageBox.Show("请先查找并选择文档!", "提示");
                return;
            }
            fmSelDefWorkFlow fm = new fmSelDefWorkFlow(curDBSource, docs.Cast<object>().ToList());
            // The dialog may already hold a definition after construction; it is shown only when
            // none is set, and cancelling or picking nothing returns.
            if (fm.selDefWorkFlow == null && (fm.ShowDialog() != DialogResult.OK || fm.selDefWorkFlow == null)) return;
            // The new workflow's folder is the first selected document's Project, and all selected
            // documents join it.
            WorkFlow wf = curDBSource.NewWorkFlow(fm.selDefWorkFlow, docs[0].Project, docs);
            if (wf != null) WorkFlowEvent.OpenANewWorkFlowForm(wf);
        }

        private void OnCurrentWorkFlow(object sender, EventArgs e)
        {
            // Only the first selected document that is in a workflow is opened; the others are
            // ignored.
            Doc doc = SelectedDocs().FirstOrDefault(d => d.WorkFlow != null);
            if (doc == null)
                MessageBox.Show("请选择一个在流程中的文档!", "提示");
            else
                WorkFlowEvent.OpenANewWorkFlowForm(doc.WorkFlow);
        }

        private void OnDefWorkFlow(object sender, EventArgs e)
        {
            fmSelDefWorkFlow fm = new fmSelDefWorkFlow(curDBSource);
            if (fm.selDefWorkFlow == null && (fm.ShowDialog() != DialogResult.OK || fm.selDefWorkFlow == null)) return;
            // The definition editor is hosted in a form built here, shown non-modally and owned by
            // the main window.
            Form form = new Form { Text = "流程定义 - " + fm.selDefWorkFlow.ToString, Width = 900, Height = 600 };
            form.Controls.Add(new DefWorkFlowCtrl(fm.selDefWorkFlow) { Dock = DockStyle.Fill });
            form.Show(this);
        }
    }
}

/*
 * Drives the CDMS main window through its sidebar buttons, content list and key handlers against a
 * logged-in test database, then checks what each action stored, listed or opened. Any modal dialog
 * an action opens is handled by a call to Answer made before the blocking click. Answer polls from
 * a WinForms timer, so the handler runs inside the dialog's own modal loop. Calling Answer after
 * the click would leave the dialog open and the test blocked. Tests that need the program's own
 * callback run inside InProgram, which logs in through the login form and clears ExMenu.callTheApp
 * when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CDMS_Explorer;
using DevComponents.DotNetBar;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;
using static CDMS.Tests.FormsTests;
using Message = MELNOVO.CDMS.Server.Message;

namespace CDMS.Tests
{
    /// <summary>
    /// The main window's jobs, its sidebar buttons clicked and its list used as a user does;
    /// the dialogs they open are answered from inside their modal loop.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Searches the sub-items of every sidebar panel for the one with this name and raises its
        /// click. Single throws when no item or several items have the name, so a renamed button
        /// fails the test at once.
        /// </summary>
        static void Click(frmCDMSMain main, string button)
        {
            F<SideBar>(main, "sideBar").Panels.SelectMany(p => p.SubItems).Single(b => b.Name == button).RaiseClick();
        }

        /// <summary>
        /// Every action shows its results in this list.
        /// </summary>
        static ListView List(frmCDMSMain main) { return F<ListView>(main, "lvContent"); }

        /// <summary>Answers, from inside its modal loop, the next visible form that matches.</summary>
        static void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            // A WinForms timer ticks through the message loop, so it keeps firing while a dialog's
            // modal loop runs. Polling every 50 ms waits until the dialog is visible.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                // No visible matching form yet: polling continues on the next tick.
                if (dialog == null) return;
                // Stopping the timer before answering makes the handler run only once, even if the
                // answer pumps messages or opens another matching form.
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>Mono's file dialog: types the file name (null: Cancel) and clicks its button.</summary>
        static void AnswerFile(string file)
        {
            // Mono's dialog opens in the last folder it used; when that folder is gone, in the desktop
            // folder, and where that is missing too it shows a message box first.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            // Mono's dialog form is matched by its type name. The FileDialog it serves is read
            // from its owner field to reach the name box and the buttons.
            Answer(f => f.GetType().Name == "DialogForm", f =>
            {
                FileDialog dialog = F<FileDialog>(f, "owner");
                F<ComboBox>(dialog, "fileNameComboBox").Text = file;
                // A null file picks Cancel; otherwise the open/save button accepts the typed name.
                F<Button>(dialog, file == null ? "cancelButton" : "openSaveButton").PerformClick();
            });
        }

        static void AnswerYes()
        {
            // DeclaringType matches any form nested in MessageBox, which is how Mono's message box
            // form is found. YesClick is invoked directly, standing for a press of Yes.
            Answer(f => f.GetType().DeclaringType == typeof(MessageBox),
                f => Call(f, "YesClick", null, EventArgs.Empty));
        }

        /// <summary>MiniClient closed with OK after the given items (documents, or tree nodes of folders) were picked.</summary>
        static void AnswerMiniClient(params object[] picked)
        {
            // Replaces whatever MiniClient listed with one selected item per picked object, in the
            // given order, then runs OnOpen. The caller therefore receives exactly these objects.
            Answer(f => f is MiniClient, mc =>
            {
                ListView lv = F<ListView>(mc, "lvClient");
                lv.Items.Clear();
                foreach (object o in picked)
                    lv.Items.Add(new ListViewItem { Tag = o }).Selected = true;
                Call(mc, "OnOpen", null, EventArgs.Empty);
            });
        }

        /// <summary>A root folder in the seeded storage.</summary>
        static Project Folder(DBSource dbs)
        {
            // Storage number 1 is the seeded storage. Write must succeed, so a failed write stops
            // the test here.
            Project p = dbs.NewProject(enProjectType.Local);
            p.O_projectname = TestDb.Unique("mw");
            p.Storage = dbs.AllStorageList.First(s => s.O_storno == 1);
            p.Creater = dbs.LoginUser;
            Assert.True(p.Write());
            return p;
        }

        /// <summary>
        /// Saves a temp file three times through btSave: first cancelled in MiniClient, then twice
        /// into the seeded DOCUMENTS folder. The second store must replace the one document's
        /// content, size and index entry rather than add a second document.
        /// </summary>
        [Fact]
        public void SaveStoresIntoTheSeededFolderAndTheSameNameAgainReplacesTheDocumentsFile()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project seeded = dbs.RootLocalProjectList.Single(p => p.Code == "DOCUMENTS");
            // Unique words let the full-text checks tell the old content from the new, even though
            // every test shares the index.
            string name = TestDb.Unique("save") + ".txt", oldWord = TestDb.Unique("w"), newWord = TestDb.Unique("w");
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(file, oldWord);
            frmCDMSMain main = new frmCDMSMain(dbs);
            main.Show();

            // Cancel in MiniClient stores nothing.
            AnswerFile(file);
            // Closing MiniClient without OnOpen is the cancel path, so Save gets no target.
            Answer(f => f is MiniClient, mc => mc.Close());
            Click(main, "btSave");
            // A fresh login reads the folder from the database rather than from the cached objects
            // of dbs.
            Assert.DoesNotContain(TestDb.LoginAdmin().GetProjectByID(seeded.O_projectno).DocList, d => d.O_filename == name);

            // The seeded folder picked in MiniClient's tree takes the file, then the changed file of the same name.
            foreach (string text in new[] { oldWord, newWord })
            {
                File.WriteAllText(file, text);
                AnswerFile(file);
                Answer(f => f is MiniClient, mc =>
                {
                    TreeView tv = F<TreeView>(mc, "tvClient");
                    // Adds a tree node tagged with the seeded folder and selects it, so OnOpen
                    // hands that folder back as the target.
                    tv.SelectedNode = tv.Nodes[tv.Nodes.Add(new TreeNode { Tag = seeded })];
                    Call(mc, "OnOpen", null, EventArgs.Empty);
                });
                Click(main, "btSave");
            }
            // Single proves the second save replaced the document of that file name rather than
            // adding another.
            Doc doc = TestDb.LoginAdmin().GetProjectByID(seeded.O_projectno).DocList.Single(d => d.O_filename == name);
            Assert.Equal(new FileInfo(file).Length, (long)doc.O_size);
            // With the working copy deleted, DownLoadFile must fetch the stored file, so the
            // content check reads the stored copy.
            File.Delete(doc.WorkingFileName);
            Assert.True(doc.DownLoadFile());
            Assert.Equal(newWord, File.ReadAllText(doc.WorkingFileName));
            // The index lists the document only under the new word: the old entry was replaced,
            // not kept beside it.
            Assert.Equal(new[] { doc.O_itemno }, doc.Storage.SearchFileByKeyWord(newWord));
            Assert.Empty(doc.Storage.SearchFileByKeyWord(oldWord));
            // Afterwards the main list holds just the stored document.
            Assert.Equal(doc.O_itemno, ((Doc)List(main).Items.Cast<ListViewItem>().Single().Tag).O_itemno);
            main.Close();
        }

        [Fact]
        public void BrowseListsTheChosenDocumentsAndFolders()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project folder = Folder(dbs);
            Doc a = folder.NewDoc("a.txt", TestDb.Unique("d"), "");
            Doc b = folder.NewDoc("b.txt", TestDb.Unique("d"), "");
            frmCDMSMain main = new frmCDMSMain(dbs);
            main.Show();
            // Documents are passed as they are; the folder is wrapped in a tree node tagged with
            // it, the form in which MiniClient hands folders back.
            AnswerMiniClient(a, b, new TreeNode { Tag = folder });
            Click(main, "btBrowse");
            // Listed in picked order, with the folder unwrapped from its node into the item's tag.
            Assert.Equal(new object[] { a, b, folder }, List(main).Items.Cast<ListViewItem>().Select(i => i.Tag));
            main.Close();
        }

        /// <summary>
        /// Deletes a document and a subfolder from the list after answering Yes and checks that
        /// both are marked deleted in the database. Then it restores them from a RecycleForm on the
        /// same data source.
        /// </summary>
        [Fact]
        public void DeleteMovesTheSelectedDocumentsAndFoldersToTheRecycleBinAndRestoreListsThemAgain()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project folder = Folder(dbs);
            Project child = folder.NewProject(TestDb.Unique("c"), "");
            Doc doc = folder.NewDoc("a.txt", TestDb.Unique("d"), "");
            frmCDMSMain main = new frmCDMSMain(dbs);
            main.Show();
            Assert.Contains(doc, folder.DocList);
            Assert.Contains(child, folder.ChildProjectList);
            // ShowObjects fills the list directly, without a search.
            Call(main, "ShowObjects", new List<object> { doc, child });
            foreach (ListViewItem item in List(main).Items) item.Selected = true;
            // Registered before the click, because btDelete blocks on its confirmation box.
            AnswerYes();
            Click(main, "btDelete");

            Assert.Empty(List(main).Items);
            Assert.DoesNotContain(doc, folder.DocList);
            Assert.DoesNotContain(child, folder.ChildProjectList);
            DBSource fresh = TestDb.LoginAdmin();
            Doc deleted = fresh.GetDocByID(doc.O_itemno);
            // A fresh login shows that deletion sets a status and marks the name; the row stays.
            Assert.Equal(enDocStatus.Delete, deleted.O_dmsstatus);
            Assert.Contains("(DELETE)", deleted.O_itemname);
            Project gone = fresh.GetProjectByID(child.O_projectno);
            Assert.Equal(enProjectType.Delete, gone.O_type);
            Assert.Contains("(DELETE)", gone.O_projectname);

            // 还原 in the recycle bin lists both in the folder again, in the same session.
            RecycleForm bin = new RecycleForm(dbs);
            // Selects only the two objects just deleted. Other tests' deleted objects may also be
            // listed, and they stay unselected.
            foreach (ListViewItem item in F<ListView>(bin, "lvDeleteObjects").Items)
                item.Selected = item.Tag == doc || item.Tag == child;
            // Closes the message box that OnRecycle shows, which would otherwise block the call.
            Answer(f => f.GetType().DeclaringType == typeof(MessageBox), f => f.Close());
            Call(bin, "OnRecycle", null, EventArgs.Empty);
            // Checked on the same folder object of dbs: the restore updates this session's
            // in-memory lists.
            Assert.Contains(doc, folder.DocList);
            Assert.Contains(child, folder.ChildProjectList);
            bin.Close();
            main.Close();
        }

        /// <summary>
        /// Clicking btRecycle must return with a visible RecycleForm. A modal show would block
        /// here, with nothing registered to answer it.
        /// </summary>
        [Fact]
        public void RecycleBinOpensWithoutAModalSecondShow()
        {
            frmCDMSMain main = new frmCDMSMain(TestDb.LoginAdmin());
            main.Show();
            Click(main, "btRecycle");
            RecycleForm form = Application.OpenForms.OfType<RecycleForm>().Single(f => f.Visible);
            form.Close();
            main.Close();
        }

        [Fact]
        public void ASingleWorkflowDefinitionIsUsedWithoutShowingThePickerAgain()
        {
            DBSource dbs = TestDb.LoginAdmin();
            DefWorkFlow def = new DefWorkFlow { O_Code = TestDb.Unique("WF"), O_Description = TestDb.Unique("wf") };
            def.dBSource = dbs;
            def.StatusNew = true;
            Assert.True(def.SaveData());
            // A start state and an end state are added before the second save.
            def.NewDefWorkState("START", "start", "", "", "", 0, false);
            def.NewDefWorkState("END", "end", "", "", "", 0, false);
            Assert.True(def.SaveData());
            // With only this definition left in the cached list, it is the single choice, so the
            // buttons below use it without showing the picker.
            dbs.AllDefWorkFlowList.RemoveAll(d => d != def);
            Doc doc = Folder(dbs).NewDoc("a.txt", TestDb.Unique("d"), "");
            frmCDMSMain main = new frmCDMSMain(dbs);
            main.Show();

            Click(main, "btDefWF");
            // The form opened by btDefWF is the open form that hosts a DefWorkFlowCtrl. Its title
            // must name the definition's code.
            Form shown = Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<DefWorkFlowCtrl>().Any());
            Assert.Contains(def.O_Code, shown.Text);
            shown.Close();

            Call(main, "ShowObjects", new List<object> { doc });
            List(main).Items[0].Selected = true;
            Click(main, "btStartWF");
            // A fresh login confirms that the workflow started on the document uses this
            // definition.
            Assert.Equal(def.O_No, TestDb.LoginAdmin().GetDocByID(doc.O_itemno).WorkFlow.DefWorkFlow.O_No);
            // ToList copies the matches first, because closing forms changes Application.OpenForms
            // during enumeration.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is WorkFlowCtrlForm).ToList()) f.Close();
            main.Close();
        }

        [Fact]
        public void InboxListsANewMessageAndEnterOpensItAndMarksItRead()
        {
            DBSource dbs = TestDb.LoginAdmin();
            frmCDMSMain main = new frmCDMSMain(dbs);
            main.Show();
            Click(main, "btInbox");
            // A message sent from another login is listed on the next click.
            DBSource sender = TestDb.LoginAdmin();
            string title = TestDb.Unique("msg");
            // Sent to the administrator as the only receiver, with no copies or attachments. The
            // unique title finds the message in the list.
            Message msg = sender.NewMessage(new List<User> { sender.LoginUser }, new List<User>(), title, "c", new List<Project>(), new List<Doc>());
            Click(main, "btInbox");
            List(main).Items.Cast<ListViewItem>().Single(i => i.Text == title).Selected = true;
            // The list's key handler is called directly with Enter, standing for a key press in
            // the list.
            Call(main, "OnListKeyDown", null, new KeyEventArgs(Keys.Enter));

            UserMessageForm2 form = Application.OpenForms.OfType<UserMessageForm2>().Single(f => f.Visible);
            Assert.Equal(title, F<TextBox>(form, "txtTitle").Text);
            // Read state is checked in a fresh login and in this session's unread list.
            Assert.Contains(TestDb.LoginAdmin().LoginUser.ReadedMessageList, m => m.MsgID == msg.ID);
            Assert.DoesNotContain(dbs.LoginUser.NoReadMessageList, m => m.MsgID == msg.ID);
            form.Close();
            main.Close();
        }

        [Fact]
        public void ReplyQuotesTheOriginalReceivers()
        {
            DBSource dbs = TestDb.LoginAdmin();
            UserMessageForm2 form = Received(dbs, new List<Project>(), new List<Doc>());
            Call(form, "OnReplyMessage", null, EventArgs.Empty);
            // The reply text quotes the original receiver, here the reader's own user.
            Assert.Contains("接收者:" + dbs.LoginUser.ToString, F<TextBox>(form, "txtContent").Text);
            form.Close();
        }

        /// <summary>Runs the test in the program's main window after the administrator's login
        /// (ExMenu.callTheApp is the program's), then closes the window and clears callTheApp.</summary>
        static void InProgram(Action<frmCDMSMain, DBSource> test)
        {
            // Logs in with the program's settings file, through the login form's own fields and OK
            // handler. Program.MainWindow then builds the window from that login.
            fmLogin login = Program.Login(Program.GetDBManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program.SettingsFile)));
            login.Show();
            // The first data source of the settings file.
            F<ComboBox>(login, "cbDBSource").SelectedIndex = 0;
            F<Control>(login, "cmbUserName").Text = TestDb.AdminName;
            F<Control>(login, "tbPwd").Text = TestDb.AdminPassword;
            Call(login, "btnSure_Click", null, EventArgs.Empty);
            frmCDMSMain main = Program.MainWindow(login);
            main.Show();
            try
            {
                test(main, login.Source);
            }
            finally
            {
                // Runs even when the test fails, so the window closes and no later test calls the
                // callback of a closed window.
                main.Close();
                ExMenu.callTheApp = null;
            }
        }

        /// <summary>A new document of the folder storing the text, its file not in the working folder.</summary>
        static Doc Stored(Project folder, string text)
        {
            // With no working copy, a later open must download the stored file, so reading the
            // file proves the download.
            Doc doc = SearchIndexTests.Upload(folder, text);
            File.Delete(doc.WorkingFileName);
            return doc;
        }

        /// <summary>A received message with the attachments, shown as its reader sees it.</summary>
        static UserMessageForm2 Received(DBSource dbs, List<Project> folders, List<Doc> docs)
        {
            // The reader sends the message to itself, so one login both sends and reads.
            Message msg = dbs.NewMessage(new List<User> { dbs.LoginUser }, new List<User>(), "t", "c", folders, docs);
            UserMessageForm2 form = new UserMessageForm2(dbs, msg, UserMessageForm2.enMessageFormType.ViewMessage, null, null);
            form.Show();
            return form;
        }

        /// <summary>A mouse event with the button on the middle of the list's first item.</summary>
        static MouseEventArgs OnFirstItem(ListView lv, MouseButtons button, int clicks)
        {
            System.Drawing.Rectangle r = lv.Items[0].Bounds;
            // The centre of the first item's bounds, so the list's hit test finds that item.
            return new MouseEventArgs(button, clicks, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
        }

        [Fact]
        public void ProgramOpensAttachmentsFromItsWorkingFolderAndRefreshesTheLastSearch()
        {
            InProgram((main, dbs) =>
            {
                Project folder = Folder(dbs);
                Doc doc = Stored(folder, "attachment");

                // 打开 on an attachment of a received message downloads it into the working folder.
                UserMessageForm2 form = Received(dbs, new List<Project>(), new List<Doc> { doc });
                F<ListView>(form, "lvAddFiles").Items[0].Selected = true;
                Call(form, "OnDocOpenMenuItem", null, EventArgs.Empty);
                Assert.Equal("attachment", File.ReadAllText(doc.WorkingFileName));
                form.Close();

                // A refresh asked by a form runs the last search again.
                Click(main, "btSearch");
                // The search form opened by btSearch is reached through its static active
                // instance.
                CDMSSearchForm search = CDMSSearchForm.activeSearchForm;
                // Tab index 3 holds the SQL search text set on the next line.
                F<TabControl>(search, "tabControl").SelectedIndex = 3;
                F<TextBox>(search, "sqlSearchText").Text = "select o_itemno from CDMS_Doc where o_projectno = " + folder.O_projectno;
                CallBackResult result;
                // The query selects the folder's documents, and the folder holds only doc, so
                // after the callback the list must contain exactly that one item.
                ExMenu.callTheApp(new CallBackParam { callType = enCallBackType.UpdateDBSource, dbs = dbs }, out result);
                Assert.Equal(new object[] { doc }, List(main).Items.Cast<ListViewItem>().Select(i => i.Tag));
                search.Close();
            });
        }

        [Fact]
        public void RightClickOnAnAttachmentShowsTheProgramsMenuWhoseOpenItemOpensIt()
        {
            InProgram((main, dbs) =>
            {
                Doc doc = Stored(Folder(dbs), "from the menu");
                UserMessageForm2 form = Received(dbs, new List<Project>(), new List<Doc> { doc });
                ListView lv = F<ListView>(form, "lvAddFiles");
                Call(form, "OnLVAddFilesMouseClick", lv, OnFirstItem(lv, MouseButtons.Right, 1));
                // The shown context menu is found through ToolStripManager's private static list
                // of weak references to tool strips, as the single visible ContextMenuStrip.
                ContextMenuStrip menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                    .Select(w => w.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
                Assert.Equal(new[] { "打开", "工作流" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // Clicking the first item, the open item, downloads the attachment into the
                // working folder.
                menu.Items[0].PerformClick();
                menu.Close();
                Assert.Equal("from the menu", File.ReadAllText(doc.WorkingFileName));
                form.Close();
            });
        }

        [Fact]
        public void AFolderAttachmentOpensInTheMainList()
        {
            InProgram((main, dbs) =>
            {
                Project folder = Folder(dbs);
                Project child = folder.NewProject(TestDb.Unique("c"), "");
                Doc doc = folder.NewDoc("a.txt", TestDb.Unique("d"), "");
                UserMessageForm2 form = Received(dbs, new List<Project> { folder }, new List<Doc>());
                ListView lv = F<ListView>(form, "lvAddFiles");
                // A double click on the folder attachment lists the folder in the main window: the
                // document, then the subfolder, compared by display text.
                Call(form, "OnLVAddFilesMouseDBClick", lv, OnFirstItem(lv, MouseButtons.Left, 2));
                Assert.Equal(new[] { doc.ToString, child.ToString }, List(main).Items.Cast<ListViewItem>().Select(i => i.Text));
                form.Close();
            });
        }

        [Fact]
        public void EnterOnAListedDocumentOpensItAndOnAFolderListsIt()
        {
            InProgram((main, dbs) =>
            {
                Project folder = Folder(dbs);
                Doc doc = Stored(folder, "from the list");
                // The list holds the document first and the folder second; Enter acts on whichever
                // item is selected.
                Call(main, "ShowObjects", new List<object> { doc, folder });
                List(main).Items[0].Selected = true;
                Call(main, "OnListKeyDown", null, new KeyEventArgs(Keys.Enter));
                Assert.Equal("from the list", File.ReadAllText(doc.WorkingFileName));

                List(main).Items[1].Selected = true;
                // Only the folder stays selected when Enter is handled.
                List(main).Items[0].Selected = false;
                Call(main, "OnListKeyDown", null, new KeyEventArgs(Keys.Enter));
                // Entering the folder replaces the list with its content, here the one document.
                Assert.Equal(new object[] { doc }, List(main).Items.Cast<ListViewItem>().Select(i => i.Tag));
            });
        }
    }
}

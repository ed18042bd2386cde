/*
 * Exercises the document search form, MiniClient's folder listing, purging and local-path display
 * against the logged-in test database. Documents are stored with Upload, which uses the same
 * upload as the main window's Save, so their text reaches the full-text index. Found runs the
 * form's search and returns the matched item numbers sorted, so assertions compare ordered arrays.
 * Folder scope and attribute conditions are set through their dialogs, which are answered by
 * handlers registered before the call that opens them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;
using static CDMS.Tests.FormsTests;

namespace CDMS.Tests
{
    /// <summary>
    /// The search form (full text, attribute condition, folder scope), MiniClient's list, purge and
    /// local-path labels. The full-text index is shared with every other test: each uses its own words.
    /// </summary>
    public class SearchIndexTests
    {
        /// <summary>A root folder over the seeded storage on the local FTP server.</summary>
        static Project NewFolder(DBSource dbs)
        {
            Project p = dbs.NewProject(enProjectType.Local);
            p.O_projectname = TestDb.Unique("p");
            // Storage 1 is the seeded storage.
            p.Storage = dbs.GetStorageByID(1);
            p.Creater = dbs.LoginUser;
            Assert.True(p.Write());
            return p;
        }

        /// <summary>A new document of p holding text, stored as the main window's Save stores it.</summary>
        internal static Doc Upload(Project p, string text)
        {
            // The temp file takes the document's file name, so the stored document keeps that
            // name.
            Doc doc = p.NewDoc(TestDb.Unique("f") + ".txt", TestDb.Unique("d"), "");
            string file = Path.Combine(Path.GetTempPath(), doc.O_filename);
            File.WriteAllText(file, text);
            // The upload must succeed, or the test stops here rather than at a later search.
            Assert.True(CGlobal.UploadFileToDoc(doc, file, false));
            return doc;
        }

        /// <summary>Picks folder in the 查找范围 "..." dialog.</summary>
        static void PickFolder(CDMSSearchForm form, string button, Project folder)
        {
            // Registered before OnChangeSearchFolder opens the dialog modally. It selects the root
            // node whose folder number matches and presses OK.
            Answer<SelectProjectFromCDMS>(dialog =>
            {
                TreeView tree = F<TreeView>(dialog, "tvProject");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((Project)n.Tag).O_projectno == folder.O_projectno);
                F<Button>(dialog, "btnOK").PerformClick();
            });
            // The scope button is passed as the sender, as a click on it would pass it.
            Call(form, "OnChangeSearchFolder", F<Button>(form, button), null);
        }

        static int[] Found(CDMSSearchForm form, DBSource dbs)
        {
            // Sorting the item numbers makes the index's result order irrelevant.
            Assert.True(form.Search(dbs));
            return form.GetFindedDocList().Select(d => d.O_itemno).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void FullTextFindsStoredWordsUntilChangedOrDeletedWithinTheScope()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project root = NewFolder(dbs);
            string w1 = TestDb.Unique("w"), w2 = TestDb.Unique("w"), both = TestDb.Unique("w");
            // inSub sits in a subfolder of root and other in a separate root folder. Both contain
            // the word both.
            Doc inSub = Upload(root.NewProject(TestDb.Unique("p"), ""), w1 + " " + both);
            Doc other = Upload(NewFolder(dbs), w2 + " " + both);

            CDMSSearchForm form = new CDMSSearchForm(dbs);
            // Tab 2 is the full-text tab, whose fullText box holds the searched word.
            F<TabControl>(form, "tabControl").SelectedIndex = 2;
            TextBox text = F<TextBox>(form, "fullText");
            text.Text = w2;
            Assert.Equal(new[] { other.O_itemno }, Found(form, dbs));
            text.Text = both;
            Assert.Equal(new[] { inSub.O_itemno, other.O_itemno }.OrderBy(n => n), Found(form, dbs));

            // 查找范围 keeps to the folder and its sub folders.
            PickFolder(form, "btFullTextSearchFrom", root);
            // Scoped to root, only the subfolder's document remains, which shows that subfolders
            // are included.
            Assert.Equal(new[] { inSub.O_itemno }, Found(form, dbs));

            // Storing a changed file replaces the entry; deleting to the recycle bin hides it.
            string file = Path.Combine(Path.GetTempPath(), inSub.O_filename);
            File.WriteAllText(file, w2);
            Assert.True(CGlobal.UploadFileToDoc(inSub, file, false));
            text.Text = w1;
            // After the re-upload, the old word no longer finds the document.
            Assert.Empty(Found(form, dbs));
            text.Text = w2;
            Assert.Equal(new[] { inSub.O_itemno }, Found(form, dbs));
            // Delete without an argument moves the document to the recycle bin, and the search no
            // longer lists it.
            Assert.True(inSub.Delete());
            Assert.Empty(Found(form, dbs));
        }

        [Fact]
        public void AttributeConditionAndFolderScopeNarrowTheDocumentSearch()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn part;
            TempDefn defn = NewDocTemplate(dbs, out part);
            Project folder = NewFolder(dbs), otherFolder = NewFolder(dbs);
            string name = TestDb.Unique("d");
            Doc marked = folder.NewDoc("a.txt", name + "a", "", defn);
            Doc plain = folder.NewDoc("b.txt", name + "b", "", defn);
            Doc elsewhere = otherFolder.NewDoc("c.txt", name + "c", "", defn);
            string value = TestDb.Unique("v");
            // Only marked gets a value for PART. Saving its attribute list makes that value
            // searchable.
            marked.GetAttrDataByKeyWord("PART").Code = value;
            Assert.True(marked.AttrDataList.SaveData(false));

            CDMSSearchForm form = new CDMSSearchForm(dbs);
            F<TextBox>(form, "docName").Text = name;
            // The shared name prefix matches all three documents before any narrowing.
            Assert.Equal(3, Found(form, dbs).Length);

            // 查找范围 "...": only the picked folder's documents.
            PickFolder(form, "btDocSearchFolder", folder);
            Assert.Equal(new[] { marked.O_itemno, plain.O_itemno }.OrderBy(n => n), Found(form, dbs));

            // 属性条件 "...": the attribute's row ticked with a value leaves the document that has it.
            Answer<AttrConditionForm>(dialog =>
            {
                // The attribute's row is found by its name in column 2; column 4 takes the value.
                DataGridViewRow row = F<DataGridView>(dialog, "conditionAttrDataGrid").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == part.Attr_Name);
                row.Cells[4].Value = value;
                F<Button>(dialog, "btOK").PerformClick();
            });
            Call(form, "OnSelectAttrDataCondition", null, null);
            // Folder scope and attribute condition together leave only marked.
            Assert.Equal(new[] { marked.O_itemno }, Found(form, dbs));
        }

        [Fact]
        public void MiniClientListsADocumentOnce()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project folder = NewFolder(dbs);
            Doc doc = folder.NewDoc("a.txt", TestDb.Unique("d"), "");
            MiniClient mini = new MiniClient(new System.Collections.Generic.List<DBSource> { dbs }, MiniClient.enMiniClientFormType.SelectDocs, MiniClient.enMiniClientSelType.Multi);
            // Calls the tree's selection handler for a node tagged with the folder. OfType keeps
            // only documents, and exactly one entry proves the document is not listed twice.
            Call(mini, "TVSelectChanged", null, new TreeViewEventArgs(new TreeNode { Tag = folder }));
            Assert.Equal(new object[] { doc }, F<ListView>(mini, "lvClient").Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Doc>());
        }

        [Fact]
        public void PurgeRemovesTheStoredFileAndItsIndexEntry()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string word = TestDb.Unique("w");
            Project folder = NewFolder(dbs);
            Doc doc = Upload(folder, word);
            Upload(folder, TestDb.Unique("w"));  // the index keeps an entry: an empty one is not searched
            // This first delete moves the document to the recycle bin and leaves the stored file
            // on the FTP server.
            Assert.True(doc.Delete());
            string file = doc.FullPathFile;
            Storage storage = doc.Storage;
            FTPFactory ftp = storage.LocalFTP;
            Assert.True(ftp.CheckFileIsExit(file));

            // Delete(true) purges: the stored file goes from the FTP server and the word goes from
            // the index.
            Assert.True(doc.Delete(true));
            Assert.False(ftp.CheckFileIsExit(file));
            ftp.close();
            Assert.Empty(storage.SearchFileByKeyWord(word));
        }

        [Fact]
        public void LocalPathShowsOneDirectionInListAndForm()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string local = Path.Combine(Path.GetTempPath(), TestDb.Unique("lp"));
            LocalPath lp = NewFolder(dbs).NewLocalPath(local, enFileSynchr.enFSynFileToServer, System.Net.Dns.GetHostName());
            Assert.NotNull(lp);

            LocalPathManager manager = new LocalPathManager(dbs);
            // SetFormData fills the manager's list without the form being shown.
            Call(manager, "SetFormData");
            ListViewItem item = F<ListView>(manager, "lvLocalPath").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == local);
            LocalPathForm form = new LocalPathForm(lp, "");
            RadioButton chosen = form.Controls.OfType<RadioButton>().Single(r => r.Checked);
            // The list's direction column and the form's checked radio button must show the same
            // label.
            Assert.Equal("S2C", item.SubItems[2].Text);
            Assert.Equal(item.SubItems[2].Text, chosen.Text);

            // Only the Delete key deletes the selected paths: an arrow key leaves them stored.
            manager.Show();
            F<ListView>(manager, "lvLocalPath").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == local).Selected = true;
            // A Down key goes through the same key handler and must leave the path stored.
            Call(manager, "KeyDown_ListView", null, new KeyEventArgs(Keys.Down));
            Assert.Contains(dbs.GetLocalPathList(System.Net.Dns.GetHostName()), l => l.PathFileName == local);
            manager.Close();
        }
    }
}

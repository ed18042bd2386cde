using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    /// <summary>
    /// The forms driven as a user does: controls set, handlers called; dialogs that the code
    /// shows modally are answered from inside their loop (Answer).
    /// </summary>
    public class FormsTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>A field of o, declared by its class or a base class.</summary>
        internal static T F<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, Any) == null) t = t.BaseType;
            return (T)t.GetField(name, Any).GetValue(o);
        }

        /// <summary>Answers, from inside its modal loop, the next dialog of type T that the code shows.</summary>
        internal static void Answer<T>(Action<T> answer) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
        }

        internal static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

        /// <summary>A new document template with one attribute, PART, under a name of its own.</summary>
        internal static TempDefn NewDocTemplate(DBSource dbs, out TempDefn part)
        {
            TempDefn defn = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, KeyWord = TestDb.Unique("DOC"), StatusNew = true };
            Assert.True(defn.Write());
            part = defn.NewChildTempDefn(enAttrType.Common, "PART");
            part.Attr_Name = TestDb.Unique("part");
            Assert.True(part.Write());
            return defn;
        }

        [Fact]
        public void SearchFormFindsDocumentByAttributeNameAndDateConditions()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn part;
            TempDefn defn = NewDocTemplate(dbs, out part);
            Project folder = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "");
            string name = TestDb.Unique("d");
            Doc doc = folder.NewDoc("a.dwg", name + "a", "", defn);
            folder.NewDoc("b.dwg", name + "b", "", defn);
            doc.GetAttrDataByKeyWord("PART").Code = "P1";
            Assert.True(doc.AttrDataList.SaveData(false));

            CDMSSearchForm form = new CDMSSearchForm(dbs);
            // The document template's attribute is a condition for documents, not for folders.
            Assert.DoesNotContain(F<DataGridView>(form, "projectAttrDataGrid").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[2].Value == part.Attr_Name);
            // 文档名字: the "..." button opens ConditionForm; the user picks LIKE and the name both documents share.
            Answer<ConditionForm>(cf =>
            {
                F<ComboBox>(cf, "cbKey").Text = "LIKE";
                F<TextBox>(cf, "txtValue").Text = name;
                F<Button>(cf, "btnOK").PerformClick();
            });
            Call(form, "OnButtonSetDocSearchData", F<Button>(form, "btSetDocName"), null);
            // The attribute's row: a typed value ticks it; "=" P1 leaves only the first document.
            DataGridViewRow row = F<DataGridView>(form, "docAttrDataGrid").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == part.Attr_Name);
            row.Cells[3].Value = "=";
            row.Cells[4].Value = "P1";
            // 创建时间: picking BETWEEN opens DateTimeForm for the range.
            ComboBox createTimeKey = F<ComboBox>(form, "docCreateTimeConditionCB");
            Action<int> pickDates = days =>
            {
                Answer<DateTimeForm>(df =>
                {
                    F<DateTimePicker>(df, "dtpStart").Value = DateTime.Today.AddDays(-3);
                    F<DateTimePicker>(df, "dtpEnd").Value = DateTime.Today.AddDays(days);
                    F<Button>(df, "btnOK").PerformClick();
                });
                createTimeKey.SelectedIndex = 0;
                createTimeKey.Text = "BETWEEN";
            };
            pickDates(0);
            Call(form, "OnSearchButton", null, null);
            Assert.Equal(new[] { doc.O_itemno }, form.GetFindedDocList().Select(d => d.O_itemno));

            // A range that ends before the document was made finds nothing.
            pickDates(-1);
            Call(form, "OnSearchButton", null, null);
            Assert.Empty(form.GetFindedDocList());
        }

        /// <summary>
        /// A search saved at 全局查询, then a second one after a click on the first and a move of the
        /// selection to 个人查询 without a click: the second goes where the selection is.
        /// </summary>
        [Fact]
        public void SearchIsSavedWhereTheTreeSelectionIs()
        {
            string first = TestDb.Unique("s"), second = TestDb.Unique("s");
            foreach (string name in new[] { first, second })
            {
                SaveAsForm form = new SaveAsForm(TestDb.LoginAdmin(), "select 1");
                form.Show();
                TreeView tree = F<TreeView>(form, "searchProjectTree");
                Action<TreeNode> click = n => { n.EnsureVisible(); tree.SelectedNode = n; Call(form, "OnClickTreeView", tree, new MouseEventArgs(MouseButtons.Left, 1, n.Bounds.X + 1, n.Bounds.Y + 1, 0)); };
                click(tree.Nodes[3]);
                if (name == second)
                {
                    click(tree.Nodes[3].Nodes.Cast<TreeNode>().Single(n => n.Text == first));
                    F<CheckBox>(form, "checkBoxAddChild").Checked = true;
                    tree.SelectedNode = tree.Nodes[4];
                }
                F<TextBox>(form, "newSearchChildName").Text = name;
                Call(form, "BTOK_Click", null, EventArgs.Empty);
                form.Close();
            }
            Assert.Contains(TestDb.LoginAdmin().RootUSchProjectList, p => p.O_projectname == second);
        }

        [Fact]
        public void RecycleFormListsOnlyItemsDeletedBetweenPickedDates()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project folder = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "");
            Doc old = folder.NewDoc("a.dwg", TestDb.Unique("d"), "");
            Doc recent = folder.NewDoc("b.dwg", TestDb.Unique("d"), "");
            Assert.True(old.Delete(false) && recent.Delete(false));
            DateTime day = new DateTime(2001, 1, 1).AddDays(new Random().Next(5000));
            old.O_updatetime = day.AddHours(12);
            Assert.True(old.Modify());
            recent.O_updatetime = null;
            Assert.True(recent.Modify());

            RecycleForm form = new RecycleForm(dbs);
            // With no time filter, an item whose update time is missing is listed too.
            Assert.Contains(recent.O_itemno, F<ListView>(form, "lvDeleteObjects").Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Doc>().Select(d => d.O_itemno));
            // "选择时间..." opens StartEndDatePicker; OK reloads the list for the picked days.
            Answer<StartEndDatePicker>(picker =>
            {
                F<DateTimePicker>(picker, "dtpStart").Value = day;
                F<DateTimePicker>(picker, "dtpEnd").Value = day;
                F<Button>(picker, "btnOK").PerformClick();
            });
            F<ToolStripComboBox>(form, "tscmbFilterTime").SelectedIndex = 5;

            var docs = F<ListView>(form, "lvDeleteObjects").Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Doc>().ToList();
            Assert.Contains(old.O_itemno, docs.Select(d => d.O_itemno));
            Assert.DoesNotContain(recent.O_itemno, docs.Select(d => d.O_itemno));
            Assert.All(docs, d => Assert.Equal(day, d.O_updatetime.Value.Date));
            form.Close();
        }

        [Fact]
        public void InsertFormBuildsInsertFromCheckedFields()
        {
            DBSource dbs = TestDb.LoginAdmin();
            ADOCon pg = new ADOCon { Code = "pg", ADOConnectString = "Host=127.0.0.1;Database=cdms;Username=cdms;Password=cdms" };
            dbs.AllADOConList[-1] = pg;
            fmDefExcuteSQL_Insert form = new fmDefExcuteSQL_Insert(dbs);
            form.Show();
            F<ComboBox>(form, "cmbADODS").SelectedItem = "pg:" + pg.ADOConnectString;
            F<ComboBox>(form, "cmbTable").SelectedItem = "cdms_adocon";
            UserControlField fields = F<UserControlField>(form, "m_sentence");
            DataGridView grid = F<DataGridView>(fields, "dgvField");
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "o_databasetype");
            row.Cells[0].Value = true;
            row.Cells[2].Value = "2";
            DataGridViewRow code = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "o_code");
            code.Cells[0].Value = true;
            code.Cells[2].Value = "it's";
            Call(fields, "dgvField_CurrentCellDirtyStateChanged", null, EventArgs.Empty);
            Call(form, "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal("insert into cdms_adocon (o_databasetype,o_code) values (2,'it''s')", form.GetInsertSql());
        }

        [Fact]
        public void StateConditionFromDialogIsKeptAfterSaveAndReload()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string code = TestDb.Unique("WF");
            DefWorkFlow def = new DefWorkFlow { O_Code = code, O_Description = "wf" };
            def.dBSource = dbs;
            def.StatusNew = true;
            Assert.True(def.SaveData());
            DefWorkState draft = def.NewDefWorkState("DRAFT", "draft", "", "", "", 0, false);
            def.NewDefWorkState("END", "end", "", "", "", 0, false);
            Assert.True(def.SaveData());

            // The add button opens fmStateCondition on the shown state; OK saves the condition.
            ucDWFInfo uc = new ucDWFInfo(draft);
            Answer<fmStateCondition>(fm =>
            {
                F<TextBox>(fm, "txtKeyWord").Text = "$(PROJECTCODE)";
                F<TextBox>(fm, "txtValue").Text = "P1";
                F<ComboBox>(fm, "cmbState").SelectedIndex = 1;
                F<Button>(fm, "btnOK").PerformClick();
            });
            Call(uc, "btnAddCondition_Click", null, EventArgs.Empty);
            Assert.Single(F<ListView>(uc, "lsvCondition").Items);

            DefWorkState back = TestDb.LoginAdmin().GetDefWorkFlowByCode(code).DefWorkStateList.Single(s => s.O_Code == "DRAFT");
            uc.ShowDefWorkStateInfo(back);
            ListViewItem item = F<ListView>(uc, "lsvCondition").Items.Cast<ListViewItem>().Single();
            Assert.Equal(new[] { "$(PROJECTCODE)", "P1", "END", "end", "1" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow;
using MELNOVO.CDMS.Server;
using Xunit;
using static CDMS.Tests.FormsTests;

namespace CDMS.Tests
{
    /// <summary>
    /// The workflow form (WorkFlowContentCtrl), the definition form's action page (ucDWFInfo) and
    /// the branch actions, under Mono, in local and remote mode.
    /// </summary>
    public class WorkflowFormTests
    {
        /// <summary>
        /// A workflow on a new stored document (checked in) of a new folder over the seeded storage,
        /// passed from START through DRAFT into CHECK, which the administrator holds (checking);
        /// CHECK's branch "pass" leads to END. The workflow is read anew, as the form reads it.
        /// </summary>
        static WorkFlow InCheck(DBSource dbs, out DefStateBranch pass)
        {
            DefWorkFlow def = new DefWorkFlow { O_Code = TestDb.Unique("WF"), O_Description = "wf", dBSource = dbs, StatusNew = true };
            Assert.True(def.SaveData());
            DefWorkState start = def.NewDefWorkState("START", "", "", "", "", 0, false);
            DefWorkState draft = def.NewDefWorkState("DRAFT", "draft", "", "", "", 0, false);
            DefWorkState check = def.NewDefWorkState("CHECK", "check", "", "", "", 0, false);
            DefWorkState end = def.NewDefWorkState("END", "", "", "", "", 0, false);
            start.NewDefStateBranch("B1", "start", "", draft, false);
            draft.NewDefStateBranch("B2", "submit", "", check, false);
            pass = check.NewDefStateBranch("B3", "pass", "", end, false);
            Assert.True(def.SaveData());
            Project folder = dbs.NewProject(enProjectType.Local);
            folder.O_projectname = TestDb.Unique("p");
            folder.Storage = dbs.GetStorageByID(1);
            folder.Creater = dbs.LoginUser;
            Assert.True(folder.Write());
            Doc doc = folder.NewDoc(TestDb.Unique("f") + ".txt", TestDb.Unique("d"), "");
            Directory.CreateDirectory(dbs.LoginUser.WorkingPath);
            File.WriteAllText(doc.WorkingFileName, "drawing");
            Assert.True(doc.UpLoadFile());
            WorkFlow wf = dbs.NewWorkFlow(def, folder, new List<Doc> { doc });
            for (int i = 0; i < 2; i++)
            {
                wf = TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno);
                WorkStateBranch b = wf.CuWorkState.workStateBranchList.Single();
                b.NextStateAddGroup(wf.dBSource.NewGroup(new List<User> { wf.dBSource.LoginUser }));
                b.SetCurrentUserPass();
                if (i == 0) b.SetCurrent(); else wf.CuWorkState.SetCuWorkStatePass();
            }
            return TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno);
        }

        static WorkFlowContentCtrl Show(WorkFlow wf, bool remote)
        {
            WorkFlowContentCtrl ctl = new WorkFlowContentCtrl { Dock = DockStyle.Fill };
            new Form { Width = 1000, Height = 600, Controls = { ctl } }.Show();
            ctl.ShowWorkFlow(wf, remote);
            return ctl;
        }

        [Fact]
        public void BranchButtonPassesTheWorkflow()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            WorkFlowContentCtrl ctl = Show(wf, false);
            // A message box the click shows (it reports any exception) is closed, so the test ends.
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            closer.Start();
            ctl.OnBranchButtonClick(F<List<Button>>(ctl, "branchButtons").Single(b => b.Text == "pass"), EventArgs.Empty);
            closer.Stop();
            Assert.Equal("END", TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno).CuWorkState.Code);
        }

        [Fact]
        public void AuditTypedIntoTheNewRowIsStored()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            DataGridView grid = F<DataGridView>(Show(wf, false), "wfDataGridView");
            grid.CurrentCell = grid[2, grid.NewRowIndex];
            Assert.True(grid.BeginEdit(true));
            Assert.IsType<AuditTextBox>(grid.EditingControl).Text = "title block is wrong";
            Assert.True(grid.EndEdit());
            Assert.Equal("title block is wrong", TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno).AllWorkAuditList.Single().O_Problom);

            // In remote mode the rows carry the audits' indexes, and an edited comment is stored too.
            grid = F<DataGridView>(Show(TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno), true), "wfDataGridView");
            grid.CurrentCell = grid[2, 0];
            Assert.True(grid.BeginEdit(true));
            Assert.IsType<AuditTextBox>(grid.EditingControl).Text = "title block is right";
            Assert.True(grid.EndEdit());
            Assert.Equal("title block is right", TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno).AllWorkAuditList.Single().O_Problom);
        }

        [Fact]
        public void WorkflowIsSetToAStateItHasNotReached()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            wf.CuWorkState.workStateBranchList.Single().NextStateAddGroup(wf.dBSource.NewGroup(new List<User> { wf.dBSource.LoginUser }));
            WorkFlowContentCtrl ctl = Show(TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno), false);
            ctl.SetWorkFlowPagesData();
            TreeView tree = F<TreeView>(ctl, "wfTree");
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag is WorkState && ((WorkState)n.Tag).Code == "END");
            Call(ctl, "SetCurrentWorkState_Click", new ToolStripMenuItem("设为当前状态"), EventArgs.Empty);
            Assert.Equal("END", TestDb.LoginAdmin().GetWorkFlowByID(wf.O_WorkFlowno).CuWorkState.Code);
        }

        [Fact]
        public void UpdateStatementKeepsTheConnectionItsDialogChose()
        {
            DBSource dbs = TestDb.LoginAdmin();
            DefStateBranch pass;
            InCheck(dbs, out pass);
            ADOCon pg = new ADOCon { Code = "pg", ADOConnectString = "Host=127.0.0.1;Database=cdms;Username=cdms;Password=cdms" };
            dbs.AllADOConList[-1] = pg;
            ucDWFInfo uc = new ucDWFInfo(pass);
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                fmDefExcuteSQL_Update fm = Application.OpenForms.OfType<fmDefExcuteSQL_Update>().FirstOrDefault(f => f.Visible);
                if (fm == null) return;
                answer.Stop();
                F<ComboBox>(fm, "cmbADODS").SelectedItem = "pg:" + pg.ADOConnectString;
                fm.DialogResult = DialogResult.OK;
            };
            answer.Start();
            uc.GetType().GetMethod("btnSQLUpdate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uc, new object[] { null, EventArgs.Empty });
            Assert.Same(pg, F<ADOCon>(uc, "m_adoCon"));
        }

        [Fact]
        public void OutputFileActionWritesTheFileThroughItsAccount()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            string folder = "/home/FTP_USER_PLACEHOLDER/" + TestDb.Unique("out") + "/";
            DefOutFile outFile = new DefOutFile { dBSource = wf.dBSource, O_node = "127.0.0.1", O_FixSavePath = folder, O_OutPathType = enOutPathType.NoChildPath, O_Condition = "" };
            Assert.Equal(folder + wf.doc.O_filename, outFile.ExportFile(wf.doc));
            Assert.Equal("drawing", File.ReadAllText(folder + wf.doc.O_filename));
        }

        [Fact]
        public void LogicProjectActionMakesAFolderInTheDocumentsFolder()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            DefLogicProject logic = new DefLogicProject { dBSource = wf.dBSource, StatusNew = true, O_Code = (wf.DefWorkFlow.O_Code + "_CHECK_B3_LOGIC_1").ToUpper(),
                O_Description = "archive", O_logicType = enLogicType.ProjectLogic, O_NodeCodeExpression = "APPROVED", O_NodeDescExpression = "", O_ParentKeyWord = "", O_Condition = "" };
            Assert.True(logic.Write());
            WorkStateBranch b = wf.CuWorkState.workStateBranchList.Single();
            b.SetCurrentUserPass();
            wf.CuWorkState.SetCuWorkStatePass();
            Assert.Contains(TestDb.LoginAdmin().GetProjectByID(wf.O_ProjectNo).ChildProjectList, p => p.Code == "APPROVED");
        }

        /// <summary>Grid rows, branch buttons, status line and the other pages, as shown.</summary>
        static string[] Shown(WorkFlowContentCtrl ctl)
        {
            ctl.SetWorkFlowPagesData();
            DataGridView grid = F<DataGridView>(ctl, "wfDataGridView");
            Func<TreeNodeCollection, IEnumerable<string>> tree = null;
            tree = nodes => nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(tree(n.Nodes)));
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).SelectMany(r => r.Cells.Cast<DataGridViewCell>().Select(c => "" + c.Value))
                .Concat(F<List<Button>>(ctl, "branchButtons").Select(b => b.Text + b.Enabled))
                .Concat(new[] { "txtCaculate", "wfBCode", "wfBDesc", "btReBack" }.Select(n => F<Control>(ctl, n).Text + F<Control>(ctl, n).Visible))
                .Concat(new[] { "wfDocListView", "wfHistoryListView" }.SelectMany(n => F<ListView>(ctl, n).Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))))
                .Concat(tree(F<TreeView>(ctl, "wfTree").Nodes)).ToArray();
        }

        [Fact]
        public void RemoteModeShowsWhatLocalModeShows()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            Assert.NotNull(wf.NewAudit("please fix", 0));
            string[] local = Shown(Show(wf, false));
            Assert.Contains("please fix", local);
            Assert.Equal(local, Shown(Show(wf, true)));
        }

        [Fact]
        public void WorkflowFormTitleSaysWhereTheWorkflowStandsAfterEachPass()
        {
            DefStateBranch pass;
            WorkFlow wf = InCheck(TestDb.LoginAdmin(), out pass);
            WorkFlowCtrlForm form = new WorkFlowCtrlForm(wf);
            form.Show();
            Assert.Equal("流程管理 - " + wf.ToString + "(当前状态 : " + wf.CuWorkState.ToString + " 当前用户状态: 填写校审意见)", form.Text);
            WorkFlowContentCtrl ctl = F<WorkFlowContentCtrl>(form, "wfContentCtrl");
            ctl.OnBranchButtonClick(F<List<Button>>(ctl, "branchButtons").Single(b => b.Text == "pass"), EventArgs.Empty);
            Assert.Equal("流程管理 - " + wf.ToString + "(当前流程状态 : 流程结束 当前用户状态: 浏览)", form.Text);
            form.Close();
        }

        [Fact]
        public void NewDefinitionReopensWithStartAndEndWhereTheyWereDrawn()
        {
            DefWorkFlow def = new DefWorkFlow { O_Code = TestDb.Unique("WF"), O_Description = "wf", dBSource = TestDb.LoginAdmin(), StatusNew = true };
            Assert.True(def.SaveData());
            Func<DefWorkFlow, string[]> drawn = d => new DefWorkFlowCtrl(d).cwfObjectList.Cast<CWorkState>().Select(s => s.DefWorkStateCode + s.Location).OrderBy(s => s).ToArray();
            string[] first = drawn(def);
            Assert.Equal(first, drawn(TestDb.LoginAdmin().GetDefWorkFlowByCode(def.O_Code)));
        }

        [Fact]
        public void SchemaSeedsADefinition()
        {
            Assert.Contains(TestDb.LoginAdmin().AllDefWorkFlowList, d => d.O_Code == "WORKFLOW");
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class WorkflowTests
    {
        /// <summary>
        /// START -> DRAFT (two users, all must pass) -> CHECK -> END, CHECK rejecting back to DRAFT,
        /// built as the designer builds it; the DRAFT pass branch messages CHECK's users.
        /// </summary>
        static DefWorkFlow Define(DBSource dbs, string code)
        {
            DefWorkFlow def = new DefWorkFlow { O_Code = code, O_Description = "wf" };
            def.dBSource = dbs;
            def.StatusNew = true;
            Assert.True(def.SaveData());
            DefWorkState start = def.NewDefWorkState("START", "", "", "", "", 0, false);
            DefWorkState draft = def.NewDefWorkState("DRAFT", "draft", "", "", "", 0, true);
            DefWorkState check = def.NewDefWorkState("CHECK", "check", "", "", "", 0, false);
            DefWorkState end = def.NewDefWorkState("END", "", "", "", "", 0, false);
            draft.O_Index = 1;
            check.O_Index = 2;
            end.O_Index = 99;
            start.NewDefStateBranch("B1", "start", "", draft, false);
            draft.NewDefStateBranch("B2", "pass", "", check, false);
            check.NewDefStateBranch("B3", "reject", "", draft, false);
            check.NewDefStateBranch("B4", "pass", "", end, false);
            Assert.True(def.SaveData());
            DefUserMessage msg = new DefUserMessage { O_Code = (code + "_DRAFT_B2_MSG_1").ToUpper(), O_sentUser = "CHECK", O_Project = "review", O_Message = "please check", O_Condition = "" };
            msg.dBSource = dbs;
            msg.StatusNew = true;
            Assert.True(msg.Write());
            return def;
        }

        [Fact]
        public void DefinitionIsSavedAndReadBack()
        {
            string code = TestDb.Unique("WF");
            Define(TestDb.LoginAdmin(), code);

            DefWorkFlow back = TestDb.LoginAdmin().GetDefWorkFlowByCode(code);
            Assert.Equal(new[] { "START", "DRAFT", "CHECK", "END" }, back.DefWorkStateList.Select(s => s.O_Code).ToArray());
            Assert.True(back.DefWorkStateList[1].O_Union);
            DefWorkState check = back.DefWorkStateList[2];
            Assert.Equal(new[] { "DRAFT", "END" }, check.DefStateBranchList.OrderBy(b => b.O_Code).Select(b => b.NextDefWorkState.O_Code).ToArray());
            Assert.IsType<DefUserMessage>(back.DefWorkStateList[1].DefStateBranchList.Single().ActiveList.Single());
        }

        /// <summary>
        /// The message form works on a copy of the source (NewDBSource): a workflow started in the
        /// main source on the copy's documents lists them, though the main source loaded them first.
        /// </summary>
        [Fact]
        public void WorkflowOnAnotherSourcesDocumentsListsThem()
        {
            DBSource dbs = TestDb.LoginAdmin();
            DefWorkFlow def = Define(dbs, TestDb.Unique("WF"));
            Project root = dbs.NewProject(enProjectType.Local);
            root.O_projectname = TestDb.Unique("p");
            Assert.True(root.Write());
            Doc[] docs = { root.NewDoc("a.txt", TestDb.Unique("d"), ""), root.NewDoc("b.txt", TestDb.Unique("d"), "") };
            DBSource form = dbs.NewDBSource();

            WorkFlow wf = dbs.NewWorkFlow(def, root, docs.Select(d => form.GetDocByID(d.O_itemno)).ToList());
            Assert.Equal(docs.Select(d => d.O_itemno), wf.DocList.Select(d => d.O_itemno));
        }

        /// <summary>
        /// The user passes the current state by the branch described so, in the order of
        /// WorkFlowEvent.GotoNextStateAndSelectUser: users for the next state, the user's pass, then
        /// START takes the branch itself and other states decide in SetCuWorkStatePass.
        /// </summary>
        static WorkFlow Pass(string user, int wfNo, string branch, params User[] next)
        {
            DBSource dbs = TestDb.Fresh();
            Assert.True(dbs.Login(user, user == TestDb.AdminName ? TestDb.AdminPassword : "pw"));
            WorkFlow wf = dbs.GetWorkFlowByID(wfNo);
            WorkStateBranch b = wf.CuWorkState.workStateBranchList.Single(x => x.defStateBrach.O_Description == branch);
            b.NextStateAddGroup(next.Length > 0 ? dbs.NewGroup(next.Select(u => dbs.GetUserByID(u.O_userno)).ToList()) : b.NextWorkState.CheckGroup);
            b.SetCurrentUserPass();
            if (wf.CuWorkState.Code == "START")
                b.SetCurrent();
            else
                wf.CuWorkState.SetCuWorkStatePass();
            return TestDb.LoginAdmin().GetWorkFlowByID(wfNo);
        }

        [Fact]
        public void WorkflowRunsPassesRejectsAndMessagesTheNextState()
        {
            DBSource dbs = TestDb.LoginAdmin();
            DefWorkFlow def = Define(dbs, TestDb.Unique("WF"));
            User[] users = Enumerable.Range(0, 3).Select(i => dbs.NewUser(0, enUserType.Default, "", TestDb.Unique("u"), "", "pw", "", null)).ToArray();
            Project root = dbs.NewProject(enProjectType.Local);
            root.O_projectname = TestDb.Unique("p");
            Assert.True(root.Write());
            Doc doc = root.NewDoc("a.txt", TestDb.Unique("d"), "");

            WorkFlow wf = dbs.NewWorkFlow(def, null, new List<Doc> { doc });
            Assert.Equal("START", wf.CuWorkState.Code);
            wf = Pass(TestDb.AdminName, wf.O_WorkFlowno, "start", users[0], users[1]);
            WorkState draft = wf.CuWorkState;
            Assert.Equal("DRAFT", draft.Code);
            Assert.Equal(new[] { users[0].O_userno, users[1].O_userno }, draft.WorkUserList.Select(u => u.O_userno).ToArray());
            Assert.Equal(doc.O_itemno, wf.doc.O_itemno);

            // One of the two passing leaves DRAFT current; the second moves it on.
            wf = Pass(users[0].O_username, wf.O_WorkFlowno, "pass", users[2]);
            Assert.Equal("DRAFT", wf.CuWorkState.Code);
            wf = Pass(users[1].O_username, wf.O_WorkFlowno, "pass");
            WorkState check = wf.CuWorkState;
            Assert.Equal("CHECK", check.Code);
            Message msg = wf.dBSource.DContext.Message.Single(m => m.Note == check.KeyWord);
            msg.dBSource = wf.dBSource;
            Assert.Equal(users[2].O_userno, msg.UserList.Single().UserID);

            // Rejecting returns to the same DRAFT state, whose users must pass again.
            wf = Pass(users[2].O_username, wf.O_WorkFlowno, "reject");
            Assert.Equal(draft.O_stateno, wf.CuWorkState.O_stateno);
            Assert.All(wf.CuWorkState.WorkUserList, u => Assert.False(u.O_pass == true));
        }
    }
}

using System.Linq;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class DBSourceTests
    {
        [Fact]
        public void LoginChecksPasswordAndDisabledUser()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Assert.Equal(TestDb.AdminName, dbs.LoginUser.O_username);
            Assert.False(TestDb.Fresh().Login(TestDb.AdminName, "wrong"));

            string name = TestDb.Unique("off");
            Assert.NotNull(dbs.NewUser(enUserFlage.Disabled, enUserType.个人, "", name, "", "pw", "", null));
            Assert.False(TestDb.Fresh().Login(name, "pw"));
        }

        [Fact]
        public void ProjectUnderRootIsReadBackAndDeleted()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project root = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("root"), "");
            Project child = root.NewProject(TestDb.Unique("child"), "desc");
            Assert.NotNull(child);

            DBSource other = TestDb.LoginAdmin();
            Project back = other.GetProjectByID(child.O_projectno);
            Assert.Equal(child.O_projectname, back.O_projectname);
            Assert.Equal(root.O_projectno, back.ParentProject.O_projectno);
            // The search form's SQL Server spelling: [ID] and LIKE on a number column.
            Assert.Equal(new[] { root.O_projectno, child.O_projectno }, other.SelectProject("Select * FROM CDMS_Project Where (o_creatorno LIKE '"
                + dbs.LoginUser.O_userno + "') AND (o_projectno IN (select [ID] from CDMS_FindSubDoc('" + root.O_projectno + "'))) ").Select(p => p.O_projectno).OrderBy(n => n).ToArray());

            // Runs the given "delete CDMS_acce where ..." and "delete CDMS_Audit where ...".
            Assert.True(back.Delete());
            Assert.Null(TestDb.LoginAdmin().GetProjectByID(child.O_projectno));
            Assert.True(root.Delete());
        }

        [Fact]
        public void UserFoldersAreListedForTheirManager()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string name = TestDb.Unique("mgr");
            User user = dbs.NewUser(0, enUserType.个人, "", name, "", "pw", "", null);
            Project folder = dbs.NewProject(enProjectType.UserCustom).NewProject(TestDb.Unique("mine"), "", user);

            DBSource asUser = TestDb.Fresh();
            Assert.True(asUser.Login(name, "pw"));
            Assert.Contains(asUser.RootUCustProjectList, p => p.O_projectno == folder.O_projectno);
            Assert.DoesNotContain(TestDb.LoginAdmin().RootUCustProjectList, p => p.O_projectno == folder.O_projectno);
            Assert.True(folder.Delete());
        }

        [Fact]
        public void GroupListsUsersOfNestedGroups()
        {
            DBSource dbs = TestDb.LoginAdmin();
            User user = dbs.NewUser(0, enUserType.个人, "", TestDb.Unique("u"), "", "pw", "", null);
            Group outer = dbs.NewGroup(TestDb.Unique("g"), "", enGroupType.ordinary, "");
            Group inner = dbs.NewGroup(TestDb.Unique("g"), "", enGroupType.ordinary, "");
            Assert.True(inner.AddUser(user) && inner.Modify());
            Assert.True(outer.AddGroup(inner) && outer.Modify());

            // AllUserList runs "select * from CDMS_GroupAllUserList(n)"; with the member caches
            // emptied, its in-memory fallback would find no one.
            Group back = TestDb.LoginAdmin().GetGroupByID(outer.O_groupno);
            back.UserList = new System.Collections.Generic.List<User>();
            back.GroupList = new System.Collections.Generic.List<Group>();
            Assert.Equal(new[] { user.O_userno }, back.AllUserList.Select(u => u.O_userno).ToArray());
        }

        [Fact]
        public void MembersOfANewGroupAreStoredAndARemovedMemberGroupIsGone()
        {
            DBSource dbs = TestDb.LoginAdmin();
            User user = dbs.NewUser(0, enUserType.个人, "", TestDb.Unique("u"), "", "pw", "", null);
            Group inner = dbs.NewGroup(TestDb.Unique("g"), "", enGroupType.ordinary, "");
            Group group = new Group(enGroupType.ordinary) { dBSource = dbs, O_groupname = TestDb.Unique("g"), StatusNew = true };
            Assert.True(group.AddUser(user) && group.AddGroup(inner) && group.Write());

            Group back = TestDb.LoginAdmin().GetGroupByID(group.O_groupno);
            Assert.Equal(new[] { user.O_userno }, back.UserList.Select(u => u.O_userno).ToArray());
            Assert.True(back.ContainUser(user) && back.ContainGroup(inner));
            Assert.True(back.DeleteGroup(back.GroupList.Single(g => g.O_groupno == inner.O_groupno)) && back.DeleteUser(user) && back.Write());
            Assert.Empty(TestDb.LoginAdmin().GetGroupByID(group.O_groupno).GroupList);
            Assert.False(back.ContainUser(user) || back.ContainGroup(inner));
        }
    }
}

using System.Linq;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void StorageRowIsWrittenQueriedUpdatedAndDeleted()
        {
            string prefix = TestDb.Unique("st");
            DBSource dbs = TestDb.LoginAdmin();
            foreach (string name in new[] { prefix + "b", prefix + "a" })
            {
                Storage s = new Storage { O_storname = name, O_node = "127.0.0.1", O_path = "/home/FTP_USER/", O_protocol = "" };
                s.dBSource = dbs;
                s.StatusNew = true;
                Assert.True(s.Write());
                Assert.True(s.O_storno > 0);
            }

            DBSource other = TestDb.LoginAdmin();
            var rows = other.DContext.Storage.Where(x => x.O_storname.StartsWith(prefix)).OrderBy(x => x.O_storname).ToList();
            Assert.Equal(new[] { prefix + "a", prefix + "b" }, rows.Select(x => x.O_storname).ToArray());

            Storage first = rows[0];
            first.dBSource = other;
            first.O_stordesc = "changed";
            Assert.True(first.Modify());
            Assert.Equal("changed", TestDb.LoginAdmin().DContext.Storage.Single(x => x.O_storno == first.O_storno).O_stordesc);

            foreach (Storage s in rows) { s.dBSource = other; Assert.True(s.Delete()); }
            Assert.False(TestDb.LoginAdmin().DContext.Storage.Any(x => x.O_storname.StartsWith(prefix)));
        }

        /// <summary>An SQL action with no connection chosen is deleted, and a later submit on its source leaves it deleted.</summary>
        [Fact]
        public void SqlActionWithoutConnectionStaysDeleted()
        {
            string code = TestDb.Unique("sql");
            DBSource dbs = TestDb.LoginAdmin();
            DefExcuteSQL sql = new DefExcuteSQL { dBSource = dbs, StatusNew = true, O_Code = code, O_Description = "", O_UpDateSQL = "", O_Condition = "" };
            Assert.True(sql.Write());
            Assert.True(sql.Delete());
            dbs.DataBaseSubmit();
            Assert.False(TestDb.LoginAdmin().DContext.DefExcuteSQL.Any(x => x.O_Code == code));
        }

        /// <summary>
        /// Every form's copy of a source (and every client of the middleware) is a source of its own:
        /// more of them than the server takes connections (100) all work, as none holds one.
        /// </summary>
        [Fact]
        public void SourcesHoldNoConnectionBetweenOperations()
        {
            DBSource dbs = TestDb.LoginAdmin();
            var copies = Enumerable.Range(0, 120).Select(i => dbs.NewDBSource()).ToList();
            Assert.All(copies, c => Assert.Equal(dbs.LoginUser.O_userno, c.LoginUser.O_userno));
            Assert.All(copies, c => Assert.NotEmpty(c.DBExecuteSQL("select 1")));
        }
    }
}

/*
 * Tests documents from end to end: folders over a storage on a local FTP server, document files
 * uploaded from the login user's working path, numbering and default values from templates,
 * template deletion, check-out and check-in versions, the recycle bin, and access rights. Three
 * helpers build the shared fixtures. NewProject writes a storage and then a Local project over it,
 * NewUploadedDoc writes text into a document's working file and uploads it, and
 * NewNumberedTemplate saves a template with a numbering NO attribute. Results are read through a
 * newly logged-in admin source, so they come from the database and storage.
 */
using System.IO;
using System.Linq;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class DocumentTests
    {
        /// <summary>A root folder over a storage on the local FTP server.</summary>
        static Project NewProject(DBSource dbs)
        {
            // The storage row is written before the project refers to it.
            Storage st = new Storage { O_storname = TestDb.Unique("st"), O_node = "127.0.0.1", O_path = "/home/FTP_USER/", O_protocol = "" };
            st.dBSource = dbs;
            st.StatusNew = true;
            Assert.True(st.Write());
            // Storage and Creater are set before Write, so the project row is stored with both of
            // them.
            Project p = dbs.NewProject(enProjectType.Local);
            p.O_projectname = TestDb.Unique("p");
            p.Storage = st;
            p.Creater = dbs.LoginUser;
            Assert.True(p.Write());
            return p;
        }

        /// <summary>A new document of p whose file (with the given text) is uploaded to storage.</summary>
        static Doc NewUploadedDoc(Project p, string text)
        {
            Doc doc = p.NewDoc(TestDb.Unique("f") + ".txt", TestDb.Unique("d"), "", null);
            // CreateDirectory does nothing when the folder already exists, and the working path
            // has to exist before the file is written and uploaded.
            Directory.CreateDirectory(p.dBSource.LoginUser.WorkingPath);
            File.WriteAllText(doc.WorkingFileName, text);
            Assert.True(doc.UpLoadFile());
            return doc;
        }

        /// <summary>A saved document template whose NO attribute numbers its documents prefix-001, prefix-002...</summary>
        static TempDefn NewNumberedTemplate(DBSource dbs, string prefix, string descExpression)
        {
            // The template is saved first, so the NO child made next has a stored parent to be
            // written under.
            TempDefn t = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, HLevel = 1, KeyWord = prefix, Code = prefix, StatusNew = true };
            Assert.True(t.Write());
            TempDefn no = t.NewChildTempDefn(enAttrType.Common, prefix + "NO");
            no.Code = "NO";
            no.Box_order = 998;
            // Tests below expect prefix-001 and then prefix-002 from this expression, so NUMBER3
            // gives a three-digit running number.
            no.Code_Expression = prefix + "-NUMBER3";
            // descExpression is null in one test and "Drawing" in another, and numbering has to
            // work in both cases.
            no.Desc_Expression = descExpression;
            Assert.True(no.Write());
            return t;
        }

        [Fact]
        public void NewDocTakesTemplateNumberAndAttributeValues()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string prefix = TestDb.Unique("T");
            TempDefn t = NewNumberedTemplate(dbs, prefix, null);
            TempDefn owner = t.NewChildTempDefn(enAttrType.Common, prefix + "OWNER");
            owner.Code = "OWNER";
            // The assertion expects the admin's name in OWNER, so $(USER_CODE) resolves to the
            // user who creates the document.
            owner.DefaultCode = "$(USER_CODE)";
            Assert.True(owner.Write());

            Project p = NewProject(dbs);
            // Two documents come from the same template in the same project, so they must receive
            // consecutive numbers.
            Doc doc = p.NewDoc("a.txt", "", "", t);
            Doc next = p.NewDoc("b.txt", "", "", t);

            // Reading the first document through a new source shows that its number was stored and
            // not only held in memory.
            Doc stored = TestDb.LoginAdmin().GetDocByID(doc.O_itemno);
            Assert.Equal(prefix + "-001", stored.Code);
            Assert.Equal(prefix + "-002", next.Code);
            Assert.Equal(TestDb.AdminName, stored.AttrDataList.GetAttrDataByKeyWord(prefix + "OWNER").Code);
        }

        [Fact]
        public void TemplateNumberWithADescriptionCountsOnFromTheStoredDocuments()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string prefix = TestDb.Unique("T");
            TempDefn t = NewNumberedTemplate(dbs, prefix, "Drawing");
            Project p = NewProject(dbs);
            // The first document is numbered through dbs only.
            p.NewDoc("a.txt", "", "", t);

            DBSource other = TestDb.LoginAdmin();
            // Project and template are loaded afresh through another source, so prefix-002 can
            // only come from counting the stored document, not from a counter held by dbs.
            Doc next = other.GetProjectByID(p.O_projectno).NewDoc("b.txt", "", "", other.GetTempDefnByKeyWord(prefix)[0]);
            Assert.Equal(prefix + "-002", next.Code);
        }

        [Fact]
        public void AttributeAddedToAnUnsavedTemplateIsStoredUnderIt()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string prefix = TestDb.Unique("T");
            TempDefn t = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, HLevel = 1, KeyWord = prefix, Code = prefix, StatusNew = true };
            // The child is made while t is still unsaved, and the next assert shows that it is not
            // added to t's ChildTempDefnList.
            TempDefn part = t.NewChildTempDefn(enAttrType.Common, prefix + "PART");
            Assert.Empty(t.ChildTempDefnList);
            // Writing t before part gives part a stored parent to hang under.
            Assert.True(t.Write() && part.Write());

            TempDefn back = TestDb.LoginAdmin().GetTempDefnByKeyWord(prefix)[0];
            // The keyword comes back upper-cased, so the expected value is upper-cased as well.
            Assert.Equal(new[] { (prefix + "PART").ToUpper() }, back.AttrTempDefnList.Select(a => a.KeyWord).ToArray());
        }

        [Fact]
        public void DeletedTemplateLeavesTheTemplateItsChildrenReferToByCode()
        {
            DBSource dbs = TestDb.LoginAdmin();
            string prefix = TestDb.Unique("T");
            TempDefn other = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, HLevel = 1, KeyWord = prefix + "O", Code = prefix + "O", StatusNew = true };
            // other is a separate template with a single attribute OA, which the children of t
            // below refer to by code.
            Assert.True(other.Write() && other.NewChildTempDefn(enAttrType.Common, prefix + "OA").Write());
            TempDefn t = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, HLevel = 1, KeyWord = prefix, Code = prefix, StatusNew = true };
            Assert.True(t.Write());
            // Both Doc children carry other's code, one prefixed with ### and one with @##.
            TempDefn copy = t.NewChildTempDefn(enAttrType.Doc, prefix + "R");
            copy.Code = "###" + other.Code;
            TempDefn shared = t.NewChildTempDefn(enAttrType.Doc, prefix + "S");
            shared.Code = "@##" + other.Code;
            Assert.True(copy.Write() && shared.Write());

            // The template is deleted through a fresh source; its child R has to go, while other
            // and its single attribute have to survive.
            Assert.True(TestDb.LoginAdmin().GetTempDefnByKeyWord(prefix)[0].Delete());
            DBSource after = TestDb.LoginAdmin();
            Assert.Empty(after.GetTempDefnByKeyWord(prefix + "R"));
            Assert.Single(after.GetTempDefnByKeyWord(prefix + "O").Single().AttrTempDefnList);
        }

        [Fact]
        public void CheckOutAndCheckInKeepsTheFileOfEachVersion()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Doc doc = NewUploadedDoc(NewProject(dbs), "one");
            // Setting OperateDocStatus performs the status change itself, and OutReturn reads back
            // at once.
            doc.OperateDocStatus = enDocStatus.OutReturn;
            Assert.Equal(enDocStatus.OutReturn, doc.O_dmsstatus);
            File.WriteAllText(doc.WorkingFileName, "two");
            // Setting OFFICE after the working file has changed checks it in; the read-back then
            // shows two versions, the first no longer current and version "1" holding "two".
            doc.OperateDocStatus = enDocStatus.OFFICE;

            DBSource other = TestDb.LoginAdmin();
            Doc first = other.GetDocByID(doc.O_itemno);
            // The loaded document comes first, followed by its DocVersionList, which puts the
            // versions in the order the asserts expect.
            var versions = new[] { first }.Concat(first.DocVersionList).ToList();
            Assert.Equal(new[] { false, true }, versions.Select(v => v.O_cuversion));
            Assert.Equal("1", versions[1].O_version);
            Assert.Equal(new[] { "one", "two" }, versions.Select(v =>
            {
                // The local copy is deleted first, so each text can only come from a real download
                // of that version's file.
                File.Delete(v.WorkingFileName);
                Assert.True(v.DownLoadFile());
                return File.ReadAllText(v.WorkingFileName);
            }));

            // A locked document cannot be checked out.
            versions[1].OperateDocStatus = enDocStatus.LOCK;
            // The check-out is attempted after LOCK, and a fresh read shows that the status stayed
            // LOCK.
            versions[1].OperateDocStatus = enDocStatus.OutReturn;
            Assert.Equal(enDocStatus.LOCK, other.GetDocByID(versions[1].O_itemno).O_dmsstatus);
        }

        [Fact]
        public void DeletedDocIsListedByTheRecycleBinWithItsFile()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Doc doc = NewUploadedDoc(NewProject(dbs), "gone");
            // The code is captured before Delete, since the recycle bin lists the document under
            // this code followed by (DELETE).
            string code = doc.Code;
            Assert.True(doc.Delete());

            Doc deleted = TestDb.LoginAdmin().GetDeleteDocList().Single(d => d.O_itemno == doc.O_itemno);
            Assert.StartsWith(code + "(DELETE)", deleted.Code);
            // The deleted document's file can still be fetched from storage.
            Assert.True(deleted.DownLoadFile());
        }

        [Fact]
        public void ReadRightRefusesUntilAddAcceGivesIt()
        {
            DBSource admin = TestDb.LoginAdmin();
            Project p = NewProject(admin);
            // The admin first gives itself full project and document rights through the Right
            // mask.
            p.acceData.AddAcce(admin.LoginUser, new Right { PFull = true, DFull = true }.mask);
            Assert.True(p.acceData.Save());
            Doc doc = NewUploadedDoc(p, "secret");
            string name = TestDb.Unique("u");
            // The new user is given no rights, so both checks that follow must refuse.
            User user = admin.NewUser(0, enUserType.Default, "", name, "", "pw", "", null);

            DBSource us = TestDb.Fresh();
            Assert.True(us.Login(name, "pw"));
            Assert.False(us.GetProjectByID(p.O_projectno).acceData.Right.PRead);
            Assert.False(us.GetDocByID(doc.O_itemno).DownLoadFile());

            // Read rights on the project, its documents and their files are granted to the user.
            p.acceData.AddAcce(user, new Right { PRead = true, DRead = true, DFRead = true }.mask);
            Assert.True(p.acceData.Save());
            // A new source and login are used, so the rights are read anew and not taken from
            // objects loaded earlier.
            us = TestDb.Fresh();
            Assert.True(us.Login(name, "pw"));
            Assert.True(us.GetProjectByID(p.O_projectno).acceData.Right.PRead);
            Assert.True(us.GetDocByID(doc.O_itemno).DownLoadFile());
        }
    }
}

/*
 * Tests expression and condition evaluation along with two server helpers. Covered are template
 * expressions over a document's attributes (including the CDMS: SQL form), condition strings that
 * decide whether an action runs, a storage's FTP client, and the string encryption pair. Each test
 * builds its own data, and the expression test reads its document back through a new admin source,
 * so the values it checks come from the database.
 */
using System.IO;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class ExpressionTests
    {
        [Fact]
        public void TemplateExpressionJoinsAttributeValuesOfADocument()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn defn = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, KeyWord = TestDb.Unique("DOC"), StatusNew = true };
            Assert.True(defn.Write());
            // PART and REV become attributes of every document made from defn.
            Assert.True(defn.NewChildTempDefn(enAttrType.Common, "PART").Write());
            Assert.True(defn.NewChildTempDefn(enAttrType.Common, "REV").Write());
            Project folder = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "");
            Doc doc = folder.NewDoc("a.dwg", TestDb.Unique("d"), "", defn);
            doc.GetAttrDataByKeyWord("PART").Code = "P1";
            doc.GetAttrDataByKeyWord("PART").Description = "Pump";
            doc.GetAttrDataByKeyWord("REV").Code = "B";
            // The attribute values are changed in memory and only reach the database with this
            // save.
            Assert.True(doc.AttrDataList.SaveData(false));

            Doc back = TestDb.LoginAdmin().GetDocByID(doc.O_itemno);
            // Traced: PART gives P1, REV_CODE gives B, PART_DESC gives Pump and DOCCODE gives the
            // item name, which yields "P1-B/Pump " followed by the name.
            Assert.Equal("P1-B/Pump " + doc.O_itemname, back.ExcuteDefnExpression("$(PART)-$(REV_CODE)/$(PART_DESC) $(DOCCODE)")[0]);
            // A two-field select gives code, description, code, description ...
            Assert.Equal(new[] { "admin", dbs.LoginUser.Description },
                back.ExcuteDefnExpression("CDMS:select o_username, o_userdesc from CDMS_User where o_username = '$(USER_CODE)'"));
        }

        [Fact]
        public void ConditionDecidesWhetherAnActionRuns()
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project folder = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "");
            // An empty condition lets the action run.
            Assert.True(dbs.CanRunActive(folder, ""));
            // $(PROJECTCODE) is replaced by the folder's name, so the comparison holds, and AND 2
            // > 1 is also true.
            Assert.True(dbs.CanRunActive(folder, "'$(PROJECTCODE)' = '" + folder.O_projectname + "' AND 2 > 1"));
            Assert.False(dbs.CanRunActive(folder, "'$(PROJECTCODE)' <> '" + folder.O_projectname + "'"));
        }

        [Fact]
        public void FileUploadedToStorageIsListedDownloadedAndDeleted()
        {
            // Each run uploads to a unique file name, so runs cannot see each other's files.
            string remote = "\\home\\FTP_USER\\tests\\" + TestDb.Unique("f") + ".bin";
            string local = Path.GetTempFileName(), copy = Path.GetTempFileName();
            // Random bytes make a truncated or altered transfer show up in the byte comparison.
            byte[] bytes = new byte[5000];
            new System.Random().NextBytes(bytes);
            File.WriteAllBytes(local, bytes);

            // A storage with only O_node set is enough to get an FTP client for that host.
            FTPFactory ftp = new Storage { O_node = "127.0.0.1" }.LocalFTP;
            ftp.upload(local, remote);
            Assert.True(ftp.CheckFileIsExit(remote));
            // false is passed as the third argument to download.
            ftp.download(remote, copy, false);
            Assert.Equal(bytes, File.ReadAllBytes(copy));
            ftp.deleteRemoteFile(remote);
            Assert.False(ftp.CheckFileIsExit(remote));
            ftp.close();
        }

        [Fact]
        public void CryptoStrRoundTripsAPassword()
        {
            string cipher = MELNOVO.CDMS.Server.CDMS.cryptoStr.Encrypting("s3cret");
            // The cipher has to differ from the input, and decrypting it must give back the exact
            // original.
            Assert.NotEqual("s3cret", cipher);
            Assert.Equal("s3cret", MELNOVO.CDMS.Server.CDMS.cryptoStr.Decrypting(cipher));
        }
    }
}

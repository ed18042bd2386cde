/*
 * Runs the LibraryExamplesB examples against the test PostgreSQL server and data source. They
 * cover P3 WBS folders from a scratch database, folders and documents made from templates,
 * pack-configuration grouping, editor lookup by extension in a separate AppDomain, domain groups,
 * plug-ins compiled at run time and the attribute editor. Sql runs raw statements with positional
 * parameters. Child adds a child template or attribute under a parent and writes it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using CDMS.Examples;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Microsoft.CSharp;
using Npgsql;
using Xunit;

namespace CDMS.Tests
{
    /// <summary>The README's examples of P3, PT, pack config, document manager, domain, plug-in and attribute editor.</summary>
    public class LibraryTestsB
    {
        static void Sql(string database, string sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection("Host=127.0.0.1;Username=cdms;Password=cdms;Database=" + database))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                // values[i] is bound as p{i}, so the SQL refers to them in order as @p0, @p1 and
                // so on. Each call opens and disposes its own connection.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        static TempDefn Child(TempDefn parent, enAttrType type, string keyWord, string refCode, string refDesc = null)
        {
            TempDefn t = parent.NewChildTempDefn(type, keyWord);
            t.RefCode_Expression = refCode;
            t.RefDesc_Expression = refDesc;
            if (type != enAttrType.Common) t.HLevel = parent.HLevel + 1;   // a child template, not an attribute
            Assert.True(t.Write());
            return t;
        }

        [Fact]
        public void P3WbsAndTasksComeFromTheDatabaseOfAnADOConRow()
        {
            string p3 = TestDb.Unique("p3_");   // lower case: the P3 expression is lowercased before the ADOCon is looked up
            // The scratch database is created here; the finally removes its ADOCon row and drops
            // it with FORCE, which also ends connections still open to it.
            Sql("cdms", "create database " + p3);
            try
            {
                // Two WBS rows sit under node 1 of P3 project 7, and one belongs to project 8,
                // which must not appear. Only task 10 has a resource assigned.
                Sql(p3, "create table projwbs (wbs_id int, parent_wbs_id int, proj_id int, wbs_short_name text, wbs_name text);"
                    + "create table task (task_id int, wbs_id int, proj_id int, task_code text, task_name text);"
                    + "create table rsrc (rsrc_id int, rsrc_short_name text, rsrc_name text);"
                    + "create table taskrsrc (task_id int, rsrc_id int, proj_id int, role_id int);"
                    + "insert into projwbs values (2,1,7,'A','Area A'), (3,1,7,'B','Area B'), (4,1,8,'X','other P3 project');"
                    + "insert into task values (10,2,7,'A100','Pump'), (11,3,7,'B100','Valve');"
                    + "insert into rsrc values (5,'WELD','Welder'); insert into taskrsrc values (10,5,7,null)");
                // The ADOCon row is keyed by the database name, which is the code the P3
                // expressions name.
                Sql("cdms", "insert into dbo.CDMS_ADOCon (o_code, o_connectstring, o_databasetype) values (@p0, @p1, @p2)", p3,
                    "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=" + p3 + ";Uid=cdms;Pwd=cdms", (int)enDataBaseType.Access);

                DBSource dbs = TestDb.LoginAdmin();
                // The number after the ADOCon code runs 1, 2, 3 down the plant, area and task
                // templates.
                TempDefn plantT = new TempDefn { dBSource = dbs, Attr_type = enAttrType.ProjectMenuDefn, KeyWord = TestDb.Unique("PLANT"), RefCode_Expression = "P3:" + p3 + ":1:projwbs:wbs_short_name", StatusNew = true };
                Assert.True(plantT.Write());
                TempDefn taskT = Child(Child(plantT, enAttrType.ProjectMenuDefn, "AREA", "P3:" + p3 + ":2:projwbs:wbs_short_name"), enAttrType.ProjectMenuDefn, "TASK", "P3:" + p3 + ":3:projtask:task_code");
                // CREW is an attribute of the task template, and both its code and its description
                // come from taskrsrc.
                Child(taskT, enAttrType.Common, "CREW", "p3:taskrsrc:any", "p3:taskrsrc:any");

                // Logging in again reloads the templates from the database, so the children
                // written above appear in ChildTempDefnList.
                dbs = TestDb.LoginAdmin();   // the templates as the program reads them
                plantT = dbs.GetTempDefnByKeyWord(plantT.KeyWord)[0];
                TempDefn areaT = plantT.ChildTempDefnList[0];
                Project plant = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("plant"), "", null, plantT);
                plant.O_refID = 1;   // the P3 WBS node this folder stands for

                // Only project 7's areas are listed, each followed by its tasks indented two
                // spaces with the resource code and name. The valve task has no resource, leaving
                // a trailing space.
                Assert.Equal(new[] { "A_Area A", "  A100_Pump WELD_Welder", "B_Area B", "  B100_Valve " }, LibraryExamplesB.P3Wbs(plant, areaT, 7));
                // A template level that does not follow the parent's creates nothing.
                Assert.Null(new P3Manager { projectID = 7 }.CreateProjectListByP3TempDefn(plant, areaT.ChildTempDefnList[0], false));
            }
            finally
            {
                Sql("cdms", "delete from dbo.CDMS_ADOCon where o_code = @p0", p3);
                Sql("cdms", "drop database " + p3 + " with (force)");
            }
        }

        [Fact]
        public void TemplateCreatesFoldersAndDocumentsAndReportsEachLevel()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn areaT = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Project, KeyWord = TestDb.Unique("AREA"), Code_Expression = "$(PROJECTCODE)-A", Desc_Expression = "Area A", StatusNew = true };
            Assert.True(areaT.Write());
            TempDefn drawingT = areaT.NewChildTempDefn(enAttrType.Doc, "DRAWING");
            drawingT.Code_Expression = "$(PROJECTCODE)-001";
            drawingT.FileName = "a.dwg";
            Assert.True(drawingT.Write());
            Project parent = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("p"), "");

            string area = parent.Code + "-A";
            // $(PROJECTCODE) takes the code of the folder each template is applied to:
            // parent.Code-A for the area, then that code with -001 for the drawing. Levels are
            // reported innermost first.
            Assert.Equal(new[] { area + "/" + area + "-001", area, parent.Code }, LibraryExamplesB.CreateFromTemplate(parent, areaT));
        }

        [Fact]
        public void PackConfigGroupsAttachmentsWithTheirMainFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), TestDb.Unique("pack"));
            Directory.CreateDirectory(dir);
            List<string> files = new List<string>();
            // Three small files, each holding its own name as text.
            foreach (string name in new[] { "a.dwg", "a.pdf", "b.txt" }) { files.Add(Path.Combine(dir, name)); File.WriteAllText(files[files.Count - 1], name); }
            string config = Path.Combine(dir, "pack.config");
            // One pack type, dwg: main file [FileName].dwg with [FileName].pdf attached.
            File.WriteAllText(config, "<CDMSDataSourceConfig><PackType><Item><Type>dwg</Type><MainFile>[FileName].dwg</MainFile>"
                + "<AttachFile>[FileName].pdf</AttachFile></Item></PackType></CDMSDataSourceConfig>");

            // a.pdf is grouped under a.dwg with type DWG. b.txt matches no type, so its type and
            // attachment are empty, which leaves two trailing spaces.
            Assert.Equal(new[] { "a.dwg DWG a.pdf", "b.txt  " }, LibraryExamplesB.PackFiles(config, files));

            // A further type without a main-file pattern leaves the grouping as it was.
            File.WriteAllText(config, "<CDMSDataSourceConfig><PackType><Item><Type>dwg</Type><MainFile>[FileName].dwg</MainFile>"
                + "<AttachFile>[FileName].pdf</AttachFile></Item><Item><Type>doc</Type></Item></PackType></CDMSDataSourceConfig>");
            Assert.Equal(new[] { "a.dwg DWG a.pdf", "b.txt  " }, LibraryExamplesB.PackFiles(config, files));
        }

        [Fact]
        public void DocumentManagerPicksTheEditorClassByExtension()
        {
            // As in the program: assemblies not shadow-copied, and a base folder ending in '/' (the code adds "\\" otherwise,
            // and Assembly.LoadFile then loads a second copy of MELNOVOCDMSCommon).
            AppDomain domain = AppDomain.CreateDomain("editors", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/" });
            try
            {
                // DoCallBack runs the lambda in the new domain, and it captures nothing. The
                // string result comes back through the domain's SetData and GetData.
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("editors", LibraryExamplesB.EditorFor("plan.dgn") + " " + LibraryExamplesB.EditorFor("notes.txt")));
                Assert.Equal("MELNOVO.CDMS.Common.MDL.CDMS_DGNSign MELNOVO.CDMS.Common.CDMSDocument", domain.GetData("editors"));
            }
            finally
            {
                // Unloading releases the domain and the assemblies it loaded, even when the check
                // fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void DomainGroupAndItsUsersAreAddedToTheDataSource()
        {
            // The LDAP reads (GetDomainUsers, GetDomainGroups, GetCurDnsUser, GetDomainOrgs) need a directory server.
            string group = TestDb.Unique("dg"), account = TestDb.Unique("du");
            // The result is the group name, the group type's enum name and the account qualified
            // with @corp.
            Assert.Equal(new[] { group, enGroupType.域组.ToString(), account + "@corp" }, LibraryExamplesB.AddDomainGroup(TestDb.LoginAdmin(), group, account));
            // A fresh login confirms that the user was saved into the group.
            Assert.Contains(TestDb.LoginAdmin().GetGroupByName(group).UserList, u => u.O_username == account);
        }

        [Fact]
        public void PlugInsInAFolderAreLoadedAndRun()
        {
            string dir = Path.Combine(Path.GetTempPath(), TestDb.Unique("plug_ins"));
            Directory.CreateDirectory(dir);
            // The plug-in DLL is compiled into the folder against the assemblies of ExMenu and
            // DBSource, so the loader finds a real assembly.
            CompilerParameters options = new CompilerParameters(new[] { typeof(ExMenu).Assembly.Location, typeof(DBSource).Assembly.Location, "System.Drawing.dll" }, Path.Combine(dir, "Hello.dll"));
            // HelloReceiver's ExecuteMethod returns true only when it was given exactly one file.
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "public class HelloMenu : MELNOVO.CDMS.Common.ExMenu { public HelloMenu() { MenuName = \"Hello\"; } }"
                + "public class HelloReceiver : MELNOVO.CDMS.PlugIns.ReceiveBaseClass { public HelloReceiver(string[] files) : base(files) { }"
                + " public override bool ExecuteMethod() { return new MELNOVO.CDMS.Common.PlugInRetValue { RetValue = ReceiveFileList.Length == 1 }.RetValue; } }");
            Assert.Empty(built.Errors);

            // The menu is reported with its enabled state, and the receiver with its ExecuteMethod
            // result.
            Assert.Equal(new[] { "Hello Enabled", "HelloReceiver True" }, LibraryExamplesB.LoadPlugIns(dir));
        }

        [Fact]
        public void AttributeEditorShowsAndSavesADocumentAttribute()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn defn = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, KeyWord = TestDb.Unique("DOC"), StatusNew = true };
            Assert.True(defn.Write());
            Assert.True(defn.NewChildTempDefn(enAttrType.Common, "PART").Write());
            Doc doc = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "").NewDoc("a.dwg", TestDb.Unique("d"), "", defn);

            Assert.Equal("P2", LibraryExamplesB.EditAttribute(doc, "PART", "P2"));
            // A fresh login reads the document back, so P2 must have been saved and not only set
            // in memory.
            Assert.Equal("P2", TestDb.LoginAdmin().GetDocByID(doc.O_itemno).GetAttrDataByKeyWord("PART").Code);
        }
    }
}

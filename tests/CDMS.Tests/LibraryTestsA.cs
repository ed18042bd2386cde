using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using CDMS.Examples;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MELNOVO.CDMS.Server;
using Xunit;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace CDMS.Tests
{
    /// <summary>The library parts with no caller in the first commit, run through the README's examples.</summary>
    public class LibraryTestsA
    {
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), TestDb.Unique("lib"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        static Doc NewDoc(string fileName)
        {
            DBSource dbs = TestDb.LoginAdmin();
            Project root = dbs.NewProject(enProjectType.GlobCustom);
            root.Storage = dbs.DContext.Storage.First();
            return root.NewProject(TestDb.Unique("f"), "").NewDoc(fileName, TestDb.Unique("d"), "");
        }

        /// <summary>The code reads shipped files from the program's folder: under the test host, the host's folder.</summary>
        static void ShipToStartupPath(params string[] names)
        {
            foreach (string name in names)
            {
                string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), to = Path.Combine(Application.StartupPath, name);
                if (!Directory.Exists(from)) { File.Copy(from, to, true); continue; }
                Directory.CreateDirectory(to);
                foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            }
        }

        [Fact]
        public void AutoCADManagerPicksTheMarkedVersionWhichFillsTheTitleBlock()
        {
            string dwg = Temp("a.dwg");
            File.WriteAllText(dwg, "");
            try { Assert.Equal("CDMSAutoCAD2012 REV=A TITLE=Pump ", LibraryExamplesA.AutoCADTitleBlock(dwg)); }
            finally { File.Delete(@"C:\2012.txt"); }
        }

        [Fact]
        public void PdfFieldIsStampedOnceAndPdfsMerge()
        {
            Doc doc = NewDoc("a.pdf");
            string form = Temp("form.pdf");
            using (FileStream fs = new FileStream(form, FileMode.Create))
            {
                Document d = new Document(PageSize.A4);
                PdfWriter w = PdfWriter.GetInstance(d, fs);
                d.Open();
                d.Add(new Paragraph("form"));
                w.AddAnnotation(new TextField(w, new Rectangle(100, 700, 300, 730), "TEXT:$(DOCCODE):0").GetTextField());
                w.AddAnnotation(new TextField(w, new Rectangle(100, 600, 200, 650), "BMP:$(USER_CODE):0").GetTextField());
                d.Close();
            }
            // The user's signature image, kept in storage under BMP; fetched into the working folder's BMP.
            string jpg = Temp("admin.jpg");
            new System.Drawing.Bitmap(40, 20).Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            doc.Storage.LocalFTP.upload(jpg, "BMP/admin.jpg");
            Directory.CreateDirectory(Path.Combine(doc.dBSource.LoginUser.WorkingPath, "BMP"));
            Assert.Equal("2 " + doc.O_itemname, LibraryExamplesA.StampAndMergePdf(doc, form, form + ".copy.pdf", form + ".merged.pdf"));
            Assert.NotNull(new PdfReader(form).GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject));
        }

        [Fact]
        public void DocumentAndProjectAreExportedToVNET()
        {
            Doc doc = NewDoc("a.dwg");
            Project p = doc.Project;
            ShipToStartupPath("CDMSServerSynchr.xml", "VNET");
            Assert.Equal(new[] { p.O_projguid + "_" + p.Code + "__null.xml", doc.O_docguid + "_a.dwg_null.xml", "sync=True" }.OrderBy(f => f),
                LibraryExamplesA.ExportToVNET(doc).OrderBy(f => f));
        }

        [Fact]
        public void DgnSignPlacesTheDocumentsAttributesInMicroStation()
        {
            ShipToStartupPath("Plug_ins/MDL");
            Doc doc = NewDoc(TestDb.Unique("s") + ".dgn");
            string local = Temp("a.dgn"), xml = Path.Combine(doc.dBSource.LoginUser.WorkingPath, "XML");
            File.WriteAllText(local, "drawing");
            doc.Storage.LocalFTP.upload(local, doc.FullPathFile);
            // What the MDL application's GETTEXT writes: one text field, 11 lines a field.
            Directory.CreateDirectory(xml);
            File.WriteAllLines(Path.Combine(xml, doc.O_filename.Replace(".dgn", ".ifo")),
                new[] { "TEXT", "TITLE", "$(DOCCODE)", "LEFT", "1", "1", "10", "20", "0", "7", "" }, System.Text.Encoding.GetEncoding("GBK"));
            // The command ends with a message box: close it (forms of this thread only).
            Timer close = new Timer { Interval = 500 };
            close.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList()) f.Close(); };
            close.Start();
            Assert.Contains("place TEXT TITLE '" + doc.Code + "' at 10,20,0", LibraryExamplesA.SignDgn(doc));
            close.Dispose();
        }

        [Fact]
        public void PDFSignMenuIsEnabledOnlyWhenThePdfIsStored()
        {
            Doc doc = NewDoc("b.dwg");
            Assert.Equal("Disabled", LibraryExamplesA.PDFSignMenuState(doc));
            string pdf = Temp("b.pdf");
            File.WriteAllText(pdf, "%PDF-1.4");
            FTPFactory ftp = doc.Storage.LocalFTP;
            ftp.upload(pdf, doc.FullPathFile.Replace(".dwg", ".pdf"));
            Assert.Equal("Enabled", LibraryExamplesA.PDFSignMenuState(doc));
        }

        [Fact]
        public void ChineseTextConvertsAndSpells()
        {
            Assert.Equal("設計圖紙 zongheTUZHI", LibraryExamplesA.ChineseText());
        }

        [Fact]
        public void ProjectPlanTasksAreReadWithTheirOutline()
        {
            MSProject.Project plan = new MSProject.Project();
            plan.TaskTables.Add(new MSProject.Table());
            plan.TaskTables[0].TableFields.Add(new MSProject.TableField { Field = MSProject.PjField.pjTaskName, Title = "Name" });
            MSProject.Task root = new MSProject.Task { ID = 1, Name = "Plant", OutlineLevel = 1 };
            root.Fields[MSProject.PjField.pjTaskName] = "Plant";
            root.OutlineChildren.Add(new MSProject.Task { ID = 2, Name = "Pump", OutlineLevel = 2 });
            Assert.Equal("1:Plant,2:Pump Plant", LibraryExamplesA.ProjectPlanTasks(plan, root));
        }

        [Fact]
        public void WorkbookOpensInExcel()
        {
            string xls = Temp("a.xls");
            File.WriteAllText(xls, "");
            Assert.True(LibraryExamplesA.OpenWorkbook(xls));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using CDMS.Examples;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MELNOVO.CDMS.Common.PDFSign;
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

        /// <summary>A one-page A4 PDF saying text, with what draw adds.</summary>
        static string WritePdf(string name, string text, Action<PdfWriter> draw)
        {
            string pdf = Temp(name);
            using (FileStream fs = new FileStream(pdf, FileMode.Create))
            {
                Document d = new Document(PageSize.A4);
                PdfWriter w = PdfWriter.GetInstance(d, fs);
                d.Open();
                d.Add(new Paragraph(text));
                draw(w);
                d.Close();
            }
            return pdf;
        }

        /// <summary>The commands end with a message box: closes it (forms of this thread only) while the timer runs.</summary>
        static Timer CloseMessages()
        {
            Timer close = new Timer { Interval = 500 };
            close.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList()) f.Close(); };
            close.Start();
            return close;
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
            string form = WritePdf("form.pdf", "form", w =>
            {
                w.AddAnnotation(new TextField(w, new Rectangle(100, 700, 300, 730), "TEXT:$(DOCCODE):0").GetTextField());
                w.AddAnnotation(new TextField(w, new Rectangle(100, 600, 200, 650), "BMP:$(USER_CODE):0").GetTextField());
            });
            // The user's signature image, kept in storage under BMP; fetched into the working folder's BMP.
            string jpg = Temp("admin.jpg");
            new System.Drawing.Bitmap(40, 20).Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            doc.Storage.LocalFTP.upload(jpg, "BMP/admin.jpg");
            Directory.CreateDirectory(Path.Combine(doc.dBSource.LoginUser.WorkingPath, "BMP"));
            Assert.Equal("2 " + doc.O_itemname, LibraryExamplesA.StampAndMergePdf(doc, form, form + ".copy.pdf", form + ".merged.pdf"));
            Assert.NotNull(new PdfReader(form).GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject));
            // The stamped PDF replaces the form's bytes: its cross-reference table reads without a rebuild.
            Assert.False(new PdfReader(form).IsRebuilt());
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
        public void SyncFilterLeavesOutOnlyTheNamesItDescribes()
        {
            ShipToStartupPath("CDMSServerSynchr.xml");  // <Filter>*.tmp</Filter>
            MELNOVO.CDMS.Common.ANETConfig config = new MELNOVO.CDMS.Common.ANETConfig(Application.StartupPath + "\\CDMSServerSynchr.xml");
            Assert.True(config.IsObjectNeedToSyn(NewDoc("stmp.dwg")));
            Assert.False(config.IsObjectNeedToSyn(NewDoc("a.tmp")));
        }

        static Doc StoreDrawing(params string[] texts)
        {
            Doc doc = NewDoc(TestDb.Unique("s") + ".dgn");
            string local = Temp("a.dgn");
            File.WriteAllLines(local, texts);                           // the MicroStation stand-in's drawing: its text elements
            doc.Storage.LocalFTP.upload(local, doc.FullPathFile);
            return doc;
        }

        [Fact]
        public void DgnSignPlacesTheDocumentsAttributesInMicroStation()
        {
            ShipToStartupPath("Plug_ins/MDL");
            Doc doc = StoreDrawing("TEXT\tTITLE\t10,20,0\t$(DOCCODE)", "TEXT\tNOTE\t10,12,0\t$(FILENAME)");
            // A signature image that storage does not hold: the signing stops before placing anything.
            Doc unsigned = StoreDrawing("TEXT\tTITLE\t10,20,0\t$(DOCCODE)", "BMP\tSIGN\t50,5,0\tnobody" + TestDb.Unique(""));
            using (CloseMessages())
            {
                List<string> journal = LibraryExamplesA.SignDgn(doc);
                Assert.Contains("place TEXT TITLE '" + doc.Code + "' at 10,20,0", journal);
                Assert.Contains("place TEXT NOTE '" + doc.O_filename + "' at 10,12,0", journal);
                int placed = journal.Count;
                Assert.DoesNotContain(LibraryExamplesA.SignDgn(unsigned).Skip(placed), j => j.StartsWith("place"));
            }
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

        static void StorePdf(Doc doc, string titleBlockText)
        {
            string pdf = WritePdf("a.pdf", "drawing", w =>
            {
                w.DirectContent.BeginText();
                w.DirectContent.SetFontAndSize(BaseFont.CreateFont(), 12);
                w.DirectContent.SetTextMatrix(420, 55);                 // the title block, where PDFSign.Config's condition looks
                w.DirectContent.ShowText(titleBlockText);
                w.DirectContent.EndText();
            });
            doc.Storage.LocalFTP.upload(pdf, Path.ChangeExtension(doc.FullPathFile, ".pdf"));
        }

        [Fact]
        public void PdfMenuSignsThePdfWhoseTitleBlockShowsTheDocumentsCode()
        {
            Doc doc = NewDoc(TestDb.Unique("p") + ".dwg"), other = NewDoc(TestDb.Unique("p") + ".dwg");
            StorePdf(doc, doc.Code);
            StorePdf(other, "X-1");
            // PDFSign.Config is read beside the assembly, which the test host runs from a shadow copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFSign.Config"), Path.Combine(Path.GetDirectoryName(typeof(PDFSignature).Assembly.Location), "PDFSign.Config"), true);
            using (CloseMessages())
                Assert.Equal("Administrator " + DateTime.Now.ToString("yyyy-MM-dd"), LibraryExamplesA.SignPdf(doc, Temp("signed.pdf")));
            // A title block that shows another code meets no entry: nothing is stamped, and the document keeps its file name.
            PDFSignature sign = new PDFSignature(other);
            Assert.False(sign.PDFSign());
            Assert.Contains("没有找到合适的配置", sign.LastError);
            Assert.EndsWith(".dwg", other.O_filename);
            // A document whose PDF is not stored fails with a reason, which the menu shows instead of success.
            sign = new PDFSignature(NewDoc(TestDb.Unique("p") + ".dwg"));
            Assert.False(sign.PDFSign());
            Assert.NotEmpty(sign.LastError);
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

/*
 * Example helpers that each drive one library part and return a short string built from what it
 * produced. They fill a CAD title block, fill and merge PDFs, export a project and document to
 * VNET XML, sign DGN and PDF documents, convert Chinese text, copy a project plan's tasks, and
 * open an Excel workbook. The methods share no state; each one creates the objects it calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Acrobat;
using iTextSharp.text.pdf;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Common.AutoCAD;
using MELNOVO.CDMS.Common.CharConvert;
using MELNOVO.CDMS.Common.ExcelWriteC;
using MELNOVO.CDMS.Common.MDL;
using MELNOVO.CDMS.Common.PDFSign;
using MELNOVO.CDMS.Server;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace CDMS.Examples
{
    /// <summary>The README's examples of the library parts (each body is shown there as written).</summary>
    public static class LibraryExamplesA
    {
        public static string AutoCADTitleBlock(string drawing)
        {
            // WaitForExit makes sure the marker file exists before CreatInstance runs.
            System.Diagnostics.Process.Start("touch", @"C:\\2012.txt").WaitForExit();  // marker file C:\2012.txt: AutoCAD 2012
            // TITLE starts empty and REV starts as A, so the returned text shows whether
            // WriteDataToCadFile put "Pump" from the Hashtable into TITLE and left REV as it was.
            File.WriteAllText(drawing + ".attributes", "TITLE=\nREV=A\n");      // the stand-in's block attributes
            CDMSAutoCAD cad = AutoCADManager.CreatInstance(null, drawing, new Hashtable { { "TITLE", "Pump" } });
            cad.WriteDataToCadFile();
            // Returns the handler's type name followed by the attribute lines joined by spaces.
            return cad.GetType().Name + " " + File.ReadAllText(drawing + ".attributes").Replace("\n", " ");
        }

        public static string StampAndMergePdf(Doc doc, string form, string other, string merged)
        {
            // The form is filled in place, so the same file is then converted and merged.
            new CDMSPdf().WriteDataToDocument(doc, form, null);         // fills fields named TEXT:<expression>:0 and BMP:<expression>:0
            PDFConvertAndMerge pdf = new PDFConvertAndMerge();
            pdf.ConvertPDF(form, other);                                // PDFMaker stand-in: copies a PDF
            // The merged file holds form followed by other.
            pdf.MergePDF(new List<string> { form, other }, merged);
            return new PdfReader(merged).NumberOfPages + " " + new PdfReader(form).AcroFields.GetField("TEXT:$(DOCCODE):1");
        }

        public static string[] ExportToVNET(Doc doc)
        {
            // The project's XML is written before the document's XML.
            new ProjectToVNET(doc.Project).NewProject();                // settings: CDMSServerSynchr.xml, VNET\*.xml
            new DocToVNET(doc).WriteToXml();
            bool sync = new ANETConfig(Application.StartupPath + "\\CDMSServerSynchr.xml").IsObjectNeedToSyn(doc);
            // A second ProjectToVNET is made only to read the folder that holds the written XML
            // files; the sync flag is appended at the end.
            return Directory.GetFiles(new ProjectToVNET(doc.Project).xmlFolder).Select(Path.GetFileName).Concat(new[] { "sync=" + sync }).ToArray();
        }

        public static List<string> SignDgn(Doc doc)
        {
            new CDMS_DGNSign(doc).ExecuteDGNSign();                    // fills the drawing's texts, which GETTEXT lists in XML\<name>.ifo
            return Bentley.Interop.MicroStationDGN.Application.Journal; // what the MicroStation stand-in was told
        }

        public static string PDFSignMenuState(Doc doc)
        {
            // The type is looked up by name, and passing true lets Activator use a non-public
            // constructor.
            ExMenu menu = (ExMenu)System.Activator.CreateInstance(typeof(ExMenu).Assembly.GetType("MELNOVO.CDMS.Common.PDFSign.PDFSignExMenu"), true);
            menu.SelDocList.Add(doc);                                   // the explorer's selection
            // Measuring the menu state after the document is selected reflects that selection.
            return menu.MeasureMenuState().ToString();                  // Enabled once the document's PDF is stored
        }

        public static string SignPdf(Doc doc, string signedCopy)
        {
            ExMenu menu = (ExMenu)System.Activator.CreateInstance(typeof(ExMenu).Assembly.GetType("MELNOVO.CDMS.Common.PDFSign.PDFSignExMenu"), true);
            menu.SelDocList.Add(doc);
            MenuCmdResult result;
            // The result of the command is not used; the effect is checked on the stored PDF
            // instead.
            menu.OnExMenuCmd(out result);                               // stamps the document's PDF as the entry of PDFSign.Config it meets says
            // The signed PDF sits next to the document's file with a .pdf extension and is
            // downloaded from the document's storage.
            doc.Storage.LocalFTP.download(Path.ChangeExtension(doc.FullPathFile, ".pdf"), signedCopy, false);
            AcroPDDoc pdf = new AcroPDDocClass();                       // the Acrobat stand-in reads the words where the entry signs
            pdf.Open(signedCopy);
            // Reads the text found within the given rectangle on page 0.
            AcroPDTextSelect stamp = (AcroPDTextSelect)pdf.CreateTextSelect(0, new AcroRect { Left = 400, Top = 40, right = 590, bottom = 20 });
            // Joins each text run found by the selection with spaces.
            return string.Join(" ", Enumerable.Range(0, stamp.GetNumText()).Select(stamp.GetText));
        }

        public static string ChineseText()
        {
            // The first string is converted from simplified to traditional characters, and the
            // pinyin of the second string is appended after a space.
            return ChineseCharConvert.TraAndSimCovert("设计图纸", EnumConversionDirection.SimplifiedToTraditional)
                + " " + ChineseCharConvert.GetPingyin("综合图纸", null);
        }

        public static string ProjectPlanTasks(MSProject.Project plan, MSProject.Task root)
        {
            MProject mp = new MProject();
            // A null parent makes this the top task, and its properties and child tasks are copied
            // from root in the plan.
            MTask top = new MTask(mp, null, root.Name);
            top.CopyProperties(plan, root);
            top.CopyChildTasks(plan, root);
            // allMTaskList of mp gathers every task created under it, listed as ID:name, followed
            // by the top task's Name property.
            return string.Join(",", mp.allMTaskList.Select(t => t.ID + ":" + t.name)) + " " + top.GetMTaskProperty("Name").value;
        }

        public static bool OpenWorkbook(string xls)
        {
            return OfficeExcel.OpenExcel("Sheet2", xls);                // Excel stand-in: shows sheet Sheet2
        }
    }
}

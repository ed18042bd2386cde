// Stands in for Acrobat's COM interop (namespace Acrobat) and PDFMaker's (PDFMAKERAPILib); no Acrobat
// runs. AcroPDDoc opens a PDF file with the PdfPig package, which reads its pages, their sizes and
// annotations, and the words on them with their positions: CreateTextSelect selects the words whose
// middle lies in the rectangle (PDF user space, origin bottom left, Top above bottom), as PDFSign.cs
// matches a region's text. PDFMakerApp.CreatePDF copies a source that already is a PDF and returns a
// failure code for anything else. Only the members PDFSign.cs and PDFConvertAndMerge.cs use.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace Acrobat
{
    public class AcroPoint
    {
        public short x;
        public short y;
    }

    public class AcroRect
    {
        public short Left { get; set; }
        public short Top { get; set; }
        public short right { get; set; }
        public short bottom { get; set; }
    }

    public class AcroRectClass : AcroRect { }

    public class AcroPDTextSelect
    {
        private readonly List<string> words;
        internal AcroPDTextSelect(List<string> words) { this.words = words; }
        public int GetNumText() { return words.Count; }
        public string GetText(int nTextIndex) { return words[nTextIndex]; }
    }

    public class AcroPDPage
    {
        private readonly Page page;
        internal AcroPDPage(Page page) { this.page = page; }
        public int GetNumAnnots() { return page.ExperimentalAccess.GetAnnotations().Count(); }
        public object GetSize() { return new AcroPoint { x = (short)page.Width, y = (short)page.Height }; }
    }

    public class AcroPDDoc
    {
        private PdfDocument pdf;

        public bool Open(string szFullPath)
        {
            Close();
            try { pdf = PdfDocument.Open(File.ReadAllBytes(szFullPath)); }
            catch (IOException) { return false; }
            catch (UglyToad.PdfPig.Core.PdfDocumentFormatException) { return false; }
            return true;
        }

        public bool Close() { pdf?.Dispose(); pdf = null; return true; }
        public int GetNumPages() { return pdf == null ? -1 : pdf.NumberOfPages; }
        /// <summary>nPage counts from 0.</summary>
        public object AcquirePage(int nPage) { return nPage >= 0 && nPage < GetNumPages() ? new AcroPDPage(pdf.GetPage(nPage + 1)) : null; }

        public object CreateTextSelect(int nPage, AcroRect iAcroRect)
        {
            if (nPage < 0 || nPage >= GetNumPages()) return null;
            return new AcroPDTextSelect(pdf.GetPage(nPage + 1).GetWords().Where(w =>
                w.BoundingBox.Centroid.X >= iAcroRect.Left && w.BoundingBox.Centroid.X <= iAcroRect.right
                && w.BoundingBox.Centroid.Y >= iAcroRect.bottom && w.BoundingBox.Centroid.Y <= iAcroRect.Top).Select(w => w.Text).ToList());
        }
    }

    public class AcroPDDocClass : AcroPDDoc { }
}

namespace PDFMAKERAPILib
{
    public enum PDFMakerSettings { pdfmsToShowPDF = 1 }

    public class PDFMakerApp
    {
        /// <summary>0 when sourceFile already is a PDF and was copied to destinationFile, else 1.</summary>
        public int CreatePDF(string sourceFile, string destinationFile, PDFMakerSettings pdfSettings,
            bool bAutoPrompt, bool bShowProgress, bool bAsync, object vOptions)
        {
            byte[] head = new byte[4];
            using (FileStream fs = File.OpenRead(sourceFile))
            {
                if (fs.Read(head, 0, 4) != 4 || Encoding.ASCII.GetString(head) != "%PDF") return 1;
            }
            File.Copy(sourceFile, destinationFile, true);
            return 0;
        }
    }

    public class PDFMakerAppClass : PDFMakerApp { }
}

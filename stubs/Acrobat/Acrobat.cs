// Stands in for Acrobat's COM interop (namespace Acrobat) and PDFMaker's (PDFMAKERAPILib); no Acrobat
// runs. AcroPDDoc opens a PDF file and counts its pages from the page objects in the file; pages are A4
// sized and no text can be selected (CreateTextSelect gives null), so region text matches in
// PDFSign.cs find nothing. PDFMakerApp.CreatePDF copies a source that already is a PDF and returns a
// failure code for anything else. Only the members PDFSign.cs and PDFConvertAndMerge.cs use.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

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
        public int GetNumText() { return 0; }
        public string GetText(int nTextIndex) { return ""; }
    }

    public class AcroPDPage
    {
        public int GetNumAnnots() { return 0; }
        public object GetSize() { return new AcroPoint { x = 595, y = 842 }; }
    }

    public class AcroPDDoc
    {
        private int pages = -1;

        public bool Open(string szFullPath)
        {
            if (!File.Exists(szFullPath)) return false;
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(szFullPath));
            if (!text.StartsWith("%PDF")) return false;
            pages = Regex.Matches(text, @"/Type\s*/Page(?![s\w])").Count;
            return true;
        }

        public bool Close() { pages = -1; return true; }
        public int GetNumPages() { return pages; }
        public object AcquirePage(int nPage) { return nPage >= 0 && nPage < pages ? new AcroPDPage() : null; }
        public object CreateTextSelect(int nPage, AcroRect iAcroRect) { return null; }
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

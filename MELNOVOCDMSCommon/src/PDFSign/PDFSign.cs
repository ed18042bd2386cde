using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using MELNOVO.CDMS.Common;
using System.Xml.Linq;
using System.Collections;
using Acrobat;
using System.Reflection;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.PDFSign
{
    internal class PDFSignExMenu : ExMenu
    {
        public override Common.enMenuState MeasureMenuState()
        {
            // Only the first selected document is considered; the rest of the selection is
            // ignored.
            Doc doc = this.SelDocList[0];
            if (doc == null || string.IsNullOrEmpty(doc.O_filename))
            {
                return enMenuState.Disabled;
            }
            // The PDF path swaps the extension after the last dot; a path with no dot makes
            // LastIndexOf return -1 and Substring throw.
            string signpdf_fileName = doc.FullPathFile.Substring(0, doc.FullPathFile.LastIndexOf(".")) + ".pdf";
            if (string.IsNullOrEmpty(signpdf_fileName))
            {
                return enMenuState.Disabled;
            }
            //文件是否已存储               
            FTPFactory ftp_factory = doc.Storage.LocalFTP ?? new FTPFactory(doc.Storage);
            if (ftp_factory == null || !ftp_factory.CheckFileIsExit(signpdf_fileName))
            {
                return enMenuState.Disabled;
            }
            return enMenuState.Enabled;

        }

        /// <summary>
        /// Messages are shown only when the document has a file name; otherwise the command does
        /// nothing.
        /// </summary>
        public override void OnExMenuCmd(out MenuCmdResult result)
        {
            result = new MenuCmdResult();
            Doc doc = this.SelDocList[0];
            if (doc != null && !string.IsNullOrEmpty(doc.O_filename))
            {
                try
                {
                    PDFSignature signClass = new PDFSignature(doc);
                    signClass.PDFSign();
                    if (string.IsNullOrEmpty(signClass.LastError))
                        System.Windows.Forms.MessageBox.Show("签名成功!");
                    else
                        System.Windows.Forms.MessageBox.Show(signClass.LastError);

                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("错误:" + e.ToString());
                }
            }
        }
    }
    /// <summary>
    /// Stamps the configured text and images onto the PDF copy of a document and uploads it again.
    /// Errors are collected in LastError instead of being thrown, so callers check LastError after
    /// PDFSign.
    /// </summary>
    public class PDFSignature
    {
        /// <summary>
        /// 最后一次的错误信息
        /// </summary>
        public string LastError = "";
        /// <summary>
        /// 签名配置
        /// </summary>
        private List<PDFConfig> mPDFConfigList;

        /// <summary>
        /// Loaded lazily once from PDFSign.Config beside the executing assembly. When loading
        /// fails, the list stays empty or partial and is not retried, because mPDFConfigList is
        /// already non-null.
        /// </summary>
        private List<PDFConfig> PDFConfigList
        {
            get
            {
                if (mPDFConfigList == null)
                {
                    mPDFConfigList = new List<PDFConfig>();
                    try
                    {
                        string currentDiectory = System.Reflection.Assembly.GetExecutingAssembly().Location;
                        string pdfConfig = Path.Combine(Path.GetDirectoryName(currentDiectory), "PDFSign.Config");
                        if (System.IO.File.Exists(pdfConfig))
                        {
                            XDocument xdoc = XDocument.Load(pdfConfig);
                            XElement xconfiguration = xdoc.Element("configuration");
                            foreach (XElement element in xconfiguration.Elements())
                            {
                                PDFConfig pConfig = new PDFConfig();
                                foreach (XElement node in element.Elements())
                                {
                                    // The element name is matched as "codition", lower-cased, so a
                                    // "condition" element would be skipped.
                                    if (node.Name != null && node.Name.ToString().ToLower().Equals("codition"))
                                    {
                                        foreach (XElement ckElement in node.Elements())
                                        {
                                            Hashtable hashtable = new Hashtable();
                                            foreach (XAttribute attribute in ckElement.Attributes())
                                            {
                                                // Attribute names are lower-cased, so lookups
                                                // elsewhere use lower-case keys such as "x1" and
                                                // "type". A repeated attribute name is not possible
                                                // in XML, so Add cannot collide here.
                                                hashtable.Add(attribute.Name.ToString().ToLower(), attribute.Value);
                                            }
                                            // The element text is stored under upper-case "VALUE",
                                            // which cannot clash with the lower-cased attribute
                                            // keys. A condition with no attributes therefore has
                                            // Count 1, and PDFSign uses that count to tell
                                            // expression conditions from region conditions.
                                            hashtable.Add("VALUE", ckElement.Value);
                                            pConfig.Condition.Add(hashtable);
                                        }
                                    }
                                    else if (node.Name != null && node.Name.ToString().ToLower().Equals("value"))
                                    {
                                        foreach (XElement ckElement in node.Elements())
                                        {
                                            Hashtable hashtable = new Hashtable();
                                            foreach (XAttribute attribute in ckElement.Attributes())
                                            {
                                                string attrValue;
                                                if (attribute.Name.ToString().ToLower().Equals("express"))
                                                    attrValue = doc.dBSource.ParseExpression(this.doc, attribute.Value);
                                                else
                                                    attrValue = attribute.Value;
                                                // The stored value is the raw attribute text;
                                                // attrValue is computed but not used.
                                                hashtable.Add(attribute.Name.ToString().ToLower(), attribute.Value);
                                            }
                                            pConfig.Value.Add(hashtable);
                                        }
                                    }
                                }
                                mPDFConfigList.Add(pConfig);
                            }
                        }
                        else
                        {
                            this.LastError += "\n配置文件:" + pdfConfig + " 不存在!";
                        }
                    }
                    catch (Exception e)
                    {
                        this.LastError += "\n错误:" + e.ToString();
                    }
                }
                return mPDFConfigList;
            }
        }

        private Acrobat.AcroPDDoc pddoc = new AcroPDDocClass();

        bool isopenfile = false;

        /// <summary>
        /// The constructor renames doc.O_filename to its .pdf form so that download and upload act
        /// on the PDF. PDFSign restores the name when it ends.
        /// </summary>
        public PDFSignature(Doc doc)
        {
            this.doc = doc;
            this.DocFileName = doc.O_filename;
            doc.O_filename = doc.O_filename.Substring(0, doc.O_filename.LastIndexOf('.')) + ".pdf";
        }
        private Doc doc = null;
        private string DocFileName = null;

        /// <summary>
        /// Picks the first config whose expression condition is true. Only if none matches does it
        /// open the PDF with Acrobat and try region text matches. It then applies every TEXT and
        /// BMP entry and saves and uploads the file only if at least one was applied.
        /// </summary>
        public bool PDFSign()
        {
            try
            {
                if (doc == null) return false;
                if (string.IsNullOrEmpty(doc.O_filename)) return false;
                // Any stale working copy is deleted first, so the existence check after the
                // download reflects this download.
                if (System.IO.File.Exists(doc.WorkingFileName))
                    System.IO.File.Delete(doc.WorkingFileName);
                doc.DownLoadFile();

                if (!System.IO.File.Exists(doc.WorkingFileName))
                {
                    this.LastError += "\n文件:" + doc.O_filename + " 下载失败!";
                    return false;
                }
                PDFConfig pdfconfig = null;
                foreach (PDFConfig config in this.PDFConfigList)
                {
                    foreach (Hashtable pdfcondition in config.Condition)
                    {
                        // Count 1 means only "VALUE" is present, so the condition is treated as an
                        // expression. The first element of the evaluated result must read "TRUE",
                        // compared case-insensitively.
                        if (pdfcondition.Count == 1)
                        {
                            if (MELNOVO.CDMS.Server.CDMS.EnvalExpression(doc.ExcuteDefnExpression((string)pdfcondition["VALUE"])[0]).ToUpper() == "TRUE")
                            {

                                pdfconfig = config;
                                break;
                            }
                        }
                    }
                    if (pdfconfig != null)
                    {
                        break;
                    }
                }
                if (pdfconfig == null)
                {
                    foreach (PDFConfig pdfconfig1 in this.PDFConfigList)
                    {
                        foreach (Hashtable pdfcondition in pdfconfig1.Condition)
                        {
                            // Conditions with attributes are treated as region matches; they need
                            // the x1, y1, x2 and y2 keys used by FindPDFFileText.
                            if (pdfcondition.Count >1 )
                            {
                                if (!isopenfile)
                                {
                                    // The Acrobat document is opened at most once across all
                                    // region conditions and closed before iTextSharp rewrites the
                                    // file.
                                    if (!pddoc.Open(doc.WorkingFileName))
                                    {
                                        this.LastError += "\n文件:" + doc.WorkingFileName + " 无法打开!";
                                        return false;
                                    }
                                    isopenfile = true;
                                }
                                string textviewvalue = doc.dBSource.ParseExpression(doc, (string)pdfcondition["VALUE"]);
                                if (!string.IsNullOrEmpty(textviewvalue) && this.FindPDFFileText(pdfcondition, textviewvalue))
                                {
                                    pdfconfig = pdfconfig1;
                                    break;

                                }
                            }
                        }
                        if (pdfconfig != null)
                        {
                            break;
                        }
                    }
                    if (isopenfile)
                    {
                        pddoc.Close();
                    }
                }
                if (pdfconfig == null)
                {
                    this.LastError += "\n对文件:" + doc.WorkingFileName + "进行签名时，没有找到合适的配置!";
                    return false;
                }
                
                bool issign = false;
                foreach (Hashtable signTable in pdfconfig.Value)
                {
                    // The type value is compared case-sensitively against "TEXT" and "BMP";
                    // entries with any other type are skipped.
                    if ((string)signTable["type"] == "TEXT")
                    {
                        this.SignText(signTable);
                        issign = true;
                    }
                    else if ((string)signTable["type"] == "BMP")
                    {
                        this.SignImg(signTable);
                        issign = true;
                    }
                }
                if (issign)
                {
                    this.SavePDF();
                    doc.UpLoadFile();
                }
                return true;
            }
            catch (Exception e)
            {
                this.LastError += "\n错误:" + e.ToString();
                return false;
            }
            finally
            {
                doc.O_filename = DocFileName;
            }
        }
        /// <summary>
        /// Compares all text inside the configured rectangle with findtext, ignoring case. Returns
        /// true on the first page where they are equal. Coordinates use a top-left origin and are
        /// flipped against the page height. For example, on a page 842 high, a y1 of 100 becomes a
        /// Top of 742.
        /// </summary>
        public bool FindPDFFileText(Hashtable table, string findtext)
        {
            try
            {
                findtext = findtext.ToUpper();
                int n = this.pddoc.GetNumPages();
                for (int i = 0; i < n; i++)
                {
                    AcroPDPage AcroPDPage = (AcroPDPage)this.pddoc.AcquirePage(i);
                    int num = AcroPDPage.GetNumAnnots();
                    // This inner loop runs exactly once per page.
                    for (int j = 0; j < 1; j++)
                    {
                        AcroPoint size = (AcroPoint)AcroPDPage.GetSize();


                        AcroRect rect = new AcroRectClass();
                        // The values must parse as short, so coordinates outside -32768 to 32767
                        // throw, and the exception is recorded in LastError.
                        rect.Left = short.Parse(table["x1"].ToString());
                        rect.Top = (short)(size.y - short.Parse(table["y1"].ToString()));
                        rect.right = short.Parse(table["x2"].ToString());
                        rect.bottom = (short)(size.y - short.Parse(table["y2"].ToString()));
                        AcroPDTextSelect AcroPDTextSelect = (AcroPDTextSelect)this.pddoc.CreateTextSelect(i, rect);
                        string s = "";
                        if (AcroPDTextSelect != null)
                        {
                            int numtext = AcroPDTextSelect.GetNumText();
                            for (int k = 0; k < numtext; k++)
                            {
                                s += AcroPDTextSelect.GetText(k);
                            }
                        }
                        if (s.ToUpper() == findtext)
                        {
                            return true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LastError += "\n错误:" + e.ToString();
            }
            return false;
        }

        /// <summary>
        /// Downloads the image named by the evaluated "express" as a .jpg from the server's BMP
        /// folder. It then draws the image under the page content on every page, at the same x and
        /// y, scaled to fit within width by "hight".
        /// </summary>
        public bool SignImg(Hashtable SignTable)
        {
            try
            {
                string bmp = doc.dBSource.ParseExpression(this.doc, SignTable["express"].ToString());
                if (string.IsNullOrEmpty(bmp)) return false;
                string PdfImgPath = this.doc.dBSource.LoginUser.WorkingPath + bmp + ".jpg";
                MELNOVO.CDMS.Server.CDMS.DownloadServerhostFile(this.doc.dBSource, @"\" + "BMP" + @"\" + bmp + ".jpg", PdfImgPath);
                if (!string.IsNullOrEmpty(PdfImgPath))
                {
                    if (File.Exists(PdfImgPath))
                    {
                        // The same stream is used for both reading and stamping; the stamper
                        // rewrites the file it reads from its start.
                        Stream fileoutstream = new FileStream(doc.WorkingFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                        iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(fileoutstream);
                        fileoutstream.SetLength(0);
                        fileoutstream.Position = 0;
                        iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fileoutstream);
                        int x = reader.NumberOfPages;
                        for (int i = 1; i < x + 1; i++)
                        {
                            iTextSharp.text.pdf.PdfContentByte page = stamper.GetUnderContent(i);
                            if (page == null)
                            {
                                continue;
                            }
                            iTextSharp.text.Rectangle pageSize = reader.GetPageSize(i);
                            float hight = pageSize.Height;
                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(PdfImgPath);
                            image.ScaleToFit(float.Parse(SignTable["width"].ToString()), float.Parse(SignTable["hight"].ToString()));
                            image.SetAbsolutePosition(float.Parse(SignTable["x"].ToString()), float.Parse(SignTable["y"].ToString()));
                            // The "array" value is compared ignoring case here, but SignText
                            // compares it case-sensitively.
                            if (SignTable["array"] != null && SignTable["array"].ToString().ToLower().Equals("rotate90"))
                            {
                                image.RotationDegrees = 90;
                            }
                            else if (SignTable["array"] != null && SignTable["array"].ToString().ToLower().Equals("rotate180"))
                            {
                                image.RotationDegrees = 180;
                            }
                            else if (SignTable["array"] != null && SignTable["array"].ToString().ToLower().Equals("rotate270"))
                            {
                                image.RotationDegrees = 270;
                            }
                            else
                            {
                                image.RotationDegrees = 0;
                            }
                            page.AddImage(image);
                        }
                        stamper.Close();
                        reader.Close();
                        fileoutstream.Close();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                this.LastError += "\n错误:" + e.ToString();
            }
            return false;
        }

        /// <summary>
        /// Writes the "express" text over every page at x and y, using the SimFang font from the
        /// Windows fonts folder (else WenQuanYi Zen Hei). Pages are changed only when a "size" attribute is present.
        /// </summary>
        public void SignText(Hashtable SignTable)
        {
            try
            {
                string fontpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts);
                fontpath = Path.Combine(fontpath, "simfang.ttf");
                // simfang.ttf ships with Windows alone; where it is missing, the Chinese font of Debian's fonts-wqy-zenhei.
                if (!File.Exists(fontpath)) fontpath = "/usr/share/fonts/truetype/wqy/wqy-zenhei.ttc,0";
                iTextSharp.text.pdf.BaseFont baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(fontpath, "Identity-H", false);
                Stream fileoutstream = new FileStream(doc.WorkingFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(fileoutstream);
                fileoutstream.SetLength(0);
                fileoutstream.Position = 0;
                iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fileoutstream);
                int x = reader.NumberOfPages;
                for (int i = 1; i < x + 1; i++)
                {
                    iTextSharp.text.pdf.PdfContentByte page = stamper.GetUnderContent(i);
                    if (page == null)
                    {
                        continue;
                    }
                    iTextSharp.text.Rectangle pageSize = reader.GetPageSize(i);
                    float width = pageSize.Width;
                    if (SignTable["size"] != null)
                    {
                        iTextSharp.text.pdf.PdfContentByte overPage = stamper.GetOverContent(i);
                        overPage.BeginText();
                        overPage.SetFontAndSize(baseFont, short.Parse(SignTable["size"].ToString()));
                        double textwidth = 0d;
                        double textWide = Convert.ToDouble(SignTable["textwide"].ToString());
                        textwidth = overPage.GetEffectiveStringWidth(SignTable["express"].ToString(), true);
                        // Horizontal scaling is lowered 1 point at a time until the width fits
                        // "textwide". The width measured is that of the raw expression, before any
                        // $( ) substitution.
                        while (textwidth > textWide)
                        {
                            overPage.SetHorizontalScaling(overPage.HorizontalScaling - 1);
                            textwidth = overPage.GetEffectiveStringWidth(SignTable["express"].ToString(), true);
                        }
                        //先判断之前是否有$( )中的字符

                        string displaytext = SignTable["express"].ToString();
                        string texttodisplay;
                        // Only text containing "$(" is evaluated; anything else is stamped as
                        // written.
                        if (displaytext.Contains("$("))
                        {
                            texttodisplay = doc.dBSource.ParseExpression(this.doc, displaytext);
                        }
                        else
                        {
                            texttodisplay = displaytext;
                        }

                        if (SignTable["array"] != null && SignTable["array"].ToString().Equals("rotate90"))
                        {
                            overPage.ShowTextAligned(
                                            iTextSharp.text.Element.ALIGN_RIGHT,
                                           //需要写入的文字
                                            texttodisplay,
                                            float.Parse(SignTable["x"].ToString()),
                                            float.Parse(SignTable["y"].ToString()),
                                            90);
                        }
                        else if (SignTable["array"] != null && SignTable["array"].ToString().Equals("rotate180"))
                        {
                            overPage.ShowTextAligned(
                                            iTextSharp.text.Element.ALIGN_RIGHT,
                                            texttodisplay,
                                            float.Parse(SignTable["x"].ToString()),
                                            float.Parse(SignTable["y"].ToString()),
                                            180);
                        }
                        else if (SignTable["array"] != null && SignTable["array"].ToString().Equals("rotate270"))
                        {
                            overPage.ShowTextAligned(
                                            iTextSharp.text.Element.ALIGN_RIGHT,
                                            texttodisplay,
                                            float.Parse(SignTable["x"].ToString()),
                                            float.Parse(SignTable["y"].ToString()),
                                            270);
                        }
                        else
                        {
                            // Without a rotation the text is placed at x and y, left-aligned; the
                            // rotated cases are right-aligned at that point.
                            overPage.SetTextMatrix(float.Parse(SignTable["x"].ToString()), float.Parse(SignTable["y"].ToString()));
                            overPage.ShowText(texttodisplay);
                        }
                        overPage.EndText();
                    }
                }
                stamper.Close();
                fileoutstream.Close();
            }
            catch (Exception e)
            {
                this.LastError += "\n错误:" + e.ToString();
            }
        }
        /// <summary>
        /// Copies every page into a new file with "1" added before ".pdf", deletes the original,
        /// and renames the copy to the original name. For example, a.pdf is copied to a1.pdf, which
        /// is then moved back to a.pdf.
        /// </summary>
        public void SavePDF()
        {
            try
            {
                string dpath = this.doc.WorkingFileName;
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(dpath);
                int n = reader.NumberOfPages;
                // The document page size is taken from page 1 with rotation applied; PdfCopy keeps
                // each imported page's own size.
                iTextSharp.text.Document doc = new iTextSharp.text.Document(reader.GetPageSizeWithRotation(1));
                string savename = dpath.Substring(0, dpath.LastIndexOf(".")) + "1.pdf";

                Stream fileoutstream = new FileStream(savename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                iTextSharp.text.pdf.PdfCopy copy = new iTextSharp.text.pdf.PdfCopy(doc, fileoutstream);
                doc.Open();

                for (int i = 1; i < n + 1; i++)
                {
                    iTextSharp.text.pdf.PdfImportedPage pdfimport = copy.GetImportedPage(reader, i);
                    copy.AddPage(pdfimport);
                }

                copy.Close();
                fileoutstream.Close();
                reader.Close();
                doc.Close();
                File.Delete(dpath);
                string finpdf = savename.Substring(0, savename.Length - 5) + ".pdf";
                // The rename happens only once the original is gone, so File.Move does not hit an
                // existing target.
                if (!File.Exists(dpath))
                {
                    File.Move(savename, finpdf);
                }
            }
            catch (Exception e)
            {
                this.LastError += "\n错误:" + e.ToString();
            }
        }
    }
}

/*
 * Converts source documents to PDF through the PDFMaker COM API, and uses iTextSharp to merge PDFs
 * and embed files into them. Merging imports each source page as a template and draws it at the
 * origin of a new output page. ConvertPDF is serialized by one static mutex shared by every
 * instance. The two-file merge and the attachment methods write to a temp file beside the target,
 * then delete the target and rename the temp file over it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PDFMAKERAPILib;

namespace MELNOVO.CDMS.Common
{
    public class PDFConvertAndMerge
    {
        /// <summary>
        /// Because the mutex is static and unnamed, only one ConvertPDF call at a time in this
        /// process drives the PDFMaker COM object.
        /// </summary>
        static Mutex muxConsole = new Mutex();

        /// <summary>
        /// 转换文件转换成PDF文件
        /// </summary>
        /// <param name="sSrcFile">源文件</param>
        /// <param name="sTgtFile">目标PDF文件</param>
        /// <returns></returns>
        public bool ConvertPDF(string sSrcFile, string sTgtFile)
        {
            // Blocks until no other ConvertPDF call holds the mutex. The finally block releases it
            // on every path, including early returns and exceptions.
            muxConsole.WaitOne();
            // Missing.Value fills the optional last COM argument.
            object missValue = System.Reflection.Missing.Value;
            try
            {
                PDFMAKERAPILib.PDFMakerApp pdfMaker = new PDFMAKERAPILib.PDFMakerAppClass();

                if (File.Exists(sSrcFile))
                {
                    // A return code of 0 counts as success. Any other code, a missing source file
                    // or any exception yields false.
                    if (pdfMaker.CreatePDF(sSrcFile, sTgtFile, PDFMakerSettings.pdfmsToShowPDF,
                        true, false, false, missValue) == 0)
                        return true;

                    return false;
                }

                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                muxConsole.ReleaseMutex();
            }
        }


        /// <summary>
        /// 合并多个PDF文档
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="outMergeFile"></param>
        /// <returns></returns>
        public bool MergePDF(List<string> fileList, string outMergeFile)
        {
            // A null or empty list, or no output path, fails before any file is created.
            if (null == fileList || fileList.Count < 1) return false;
            if (string.IsNullOrEmpty(outMergeFile)) return false;

            Document document = new Document();
            try
            {
                // FileMode.Create overwrites an output file that already exists.
                PdfWriter copy = PdfWriter.GetInstance(document, new FileStream(outMergeFile, FileMode.Create));
                document.Open();
                PdfContentByte cb = copy.DirectContent;

                PdfReader reader;
                PdfImportedPage page;
                for (int i = 0; i < fileList.Count; i++)
                {
                    // Missing input files are skipped rather than failing the merge.
                    if (!File.Exists(fileList[i]))
                        continue;

                    reader = new PdfReader(fileList[i]);
                    int n = reader.NumberOfPages;
                    // iTextSharp page numbers start at 1, so j runs from 1 to n inclusive. For
                    // example, inputs of 2 and 3 pages give a 5-page output in list order.
                    for (int j = 1; j <= n; j++)
                    {
                        // Each imported page gets its own new output page, which takes the
                        // Document's page size rather than the source page's size.
                        document.NewPage();
                        page = copy.GetImportedPage(reader, j);
                        cb.AddTemplate(page, 0, 0);
                    }
                }

                // Closing flushes and finishes the output file. The finally block closes the
                // document again only if an exception left it open.
                document.Close();

                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
            finally
            {
                if (document.IsOpen())
                    document.Close();
            }
        }

        /// <summary>
        /// Puts file2's pages before file1's pages and writes the result back over file2.
        /// </summary>
        public bool MergePDF(string file1, string file2)
        {
            if (string.IsNullOrEmpty(file1)
                || string.IsNullOrEmpty(file2)) return false;

            Document document = new Document();
            // The temp file sits next to file2, so the final Move stays in the same folder.
            string tempFile = file2 + ".bak";
            try
            {
                PdfWriter copy = PdfWriter.GetInstance(document, new FileStream(tempFile, FileMode.Create));
                document.Open();
                PdfContentByte cb = copy.DirectContent;

                PdfReader reader;
                PdfImportedPage page;

                //批处理的pdf之前插入
                reader = new PdfReader(file2);
                int n = reader.NumberOfPages;
                for (int j = 1; j <= n; j++)
                {
                    document.NewPage();
                    page = copy.GetImportedPage(reader, j);
                    cb.AddTemplate(page, 0, 0);
                }

                //标注信息pdf
                reader = new PdfReader(file1);
                n = reader.NumberOfPages;
                for (int j = 1; j <= n; j++)
                {
                    document.NewPage();
                    page = copy.GetImportedPage(reader, j);
                    cb.AddTemplate(page, 0, 0);
                }

                document.Close();

                // file2 is replaced only after the merged document has been closed. If Delete or
                // Move throws, the method returns false.
                File.Delete(file2);
                File.Move(tempFile, file2);

                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
            finally
            {
                if (document.IsOpen())
                    document.Close();
            }
        }

        /// <summary>
        /// 将附件(图纸)打包添加到PDF文件中，供流程使用
        /// </summary>
        /// <param name="pdfFile">打包的PDF</param>
        /// <param name="attaFile">压缩的图纸</param>
        public bool AddAttachmentToPDF(string pdfFile, string attaFile)
        {
            // Both files must exist; there is no catch block, so reader or writer failures propagate
            // to the caller. The one file is attached as a list of one.
            return AddAttachmentToPDF(pdfFile, new List<string> { attaFile });
        }

        /// <summary>
        /// 将附件(图纸)打包添加到PDF文件中，供流程使用
        /// </summary>
        /// <param name="pdfFile">打包的PDF</param>
        /// <param name="attaFileList"></param>
        /// <returns></returns>
        public bool AddAttachmentToPDF(string pdfFile, List<string> attaFileList)
        {
            // Both the PDF and every attachment must exist; otherwise the method returns false
            // before anything is written.
            if (!File.Exists(pdfFile)) return false;

            string tempFile;
            foreach (string file in attaFileList)
            {
                tempFile = file;
                if (!File.Exists(tempFile)) return false;
            }

            string tempPdfFile = pdfFile + ".tmp";

            PdfReader reader = new PdfReader(pdfFile);
            // The output document is A4, and each imported page is drawn at 0,0 on an A4 page.
            Document document = new Document(PageSize.A4);
            try
            {
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(tempPdfFile, FileMode.Create));
                document.Open();
                PdfContentByte cb = writer.DirectContent;

                //插入变现的PDF文件
                PdfImportedPage page;
                int n = reader.NumberOfPages;
                for (int j = 1; j <= n; j++)
                {
                    document.NewPage();
                    page = writer.GetImportedPage(reader, j);
                    cb.AddTemplate(page, 0, 0);
                }

                foreach (string file in attaFileList)
                {
                    tempFile = file;
                    // Uses the text after the last backslash as the display name, so
                    // "C:\dwg\a.zip" gives "a.zip". With no backslash, LastIndexOf returns -1 and
                    // the whole string is kept.
                    string fileName = tempFile.Substring(tempFile.LastIndexOf(@"\") + 1, tempFile.Length - tempFile.LastIndexOf(@"\") - 1);
                    // Passes an empty description and null bytes, so the content is read from the
                    // file path itself and shown under fileName.
                    writer.AddFileAttachment("", null, tempFile, fileName);
                }

                document.Close();
            }
            finally
            {
                if (document.IsOpen())
                    document.Close();
                // The reader is opened before the try block, so it is closed here on every path.
                reader.Close();
            }

            // The original PDF is replaced only after the attachments have been written and the
            // temp file closed.
            File.Delete(pdfFile);
            File.Move(tempPdfFile, pdfFile);
            return true;
        }
    }
}

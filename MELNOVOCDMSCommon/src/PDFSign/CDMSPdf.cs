/*
 * Fills template fields of an existing PDF in place, driven by AcroForm field names of the form
 * type:expression:flag. WriteDataToDocument reads the file, truncates it and lets a PdfStamper
 * write the result back into the same stream. A field with flag 0 gets text evaluated by the
 * project's or document's ExcuteDefnExpression, or a JPG fetched over FTP by DownloadFile and
 * drawn over the field's rectangles. Renames are collected and applied after the loop, so filled
 * fields end with flag 1 and starred expressions lose their star.
 */
using System;
using iTextSharp.text.exceptions;
using iTextSharp.text.pdf;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using MELNOVO.CDMS.Server;
using iTextSharp.text;

namespace MELNOVO.CDMS.Common.PDFSign
{
    public class CDMSPdf
    {
        public void WriteDataToDocument(object projOrDoc, string sFileName, Hashtable htUserKeyWord)
        {
            // A missing file returns silently with nothing written.
            if (!File.Exists(sFileName))
            {
                return;
            }

            Project proj = null;
            Doc doc = null;
            // If the object is neither type, both stay null and text fields receive the
            // unevaluated expression.
            if (projOrDoc is Project)
            {
                proj = projOrDoc as Project;

            }
            else if (projOrDoc is Doc)
            {
                doc = projOrDoc as Doc;

            }
            // Group 1 is the type, group 3 the greedy expression, group 5 the flag; e.g.
            // "TEXT:ABC:0" yields TEXT, ABC, 0. Matching runs on the upper-cased name, so the
            // expression is upper-case too.
            Regex reg_expession = new Regex("(TEXT|BMP)(:)(.*)(:)([0|1])");

            using (Stream outFile = new FileStream(sFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                PdfReader reader;

                reader = new PdfReader(outFile);
                // The reader is built before truncation; truncating and rewinding make the stamper
                // write the new PDF from the start of the same file.
                outFile.SetLength(0);
                outFile.Position = 0;
                PdfStamper stamper = new PdfStamper(reader, outFile);
                Hashtable htAllFieldsDefnExpress = new Hashtable();
                BaseFont.AddToResourceSearch(AppDomain.CurrentDomain.BaseDirectory + "iTextAsian.dll");
                BaseFont.AddToResourceSearch(AppDomain.CurrentDomain.BaseDirectory + "iTextAsianCmaps.dll");
                // STSong-Light with UniGB-UCS2-H, from the registered Asian resource assemblies,
                // lets Chinese text be rendered in filled fields.
                BaseFont bf_st = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.EMBEDDED);


                foreach (var pair in stamper.AcroFields.Fields)
                {
                    // Errors are swallowed per field, so one bad field does not stop the rest; a
                    // field that throws is not renamed.
                    try
                    {
                        string sfield = pair.Key;
                        AcroFields.Item ss = pair.Value;
                        float[] fieldposition = stamper.AcroFields.GetFieldPositions(sfield);
                        Match match = reg_expession.Match(sfield.ToUpper());
                        if (match.Success)
                        {
                            string fielddefnex = match.Groups[3].Value;
                            string fieldtype = match.Groups[1].Value;
                            string blockField = match.Groups[5].Value;
                            if (blockField == "1")
                            {
                                continue;
                            }

                            // Starred expressions are not filled now; they are only renamed
                            // without the star, e.g. "TEXT:$(*X):0" becomes "TEXT:$(X):0", so a
                            // later run fills them.
                            if (fielddefnex.ToUpper().Contains("$(*") || fielddefnex.ToUpper().Contains("$[*"))
                            {
                                fielddefnex = fielddefnex.Replace("$(*", "$(");
                                fielddefnex = fielddefnex.Replace("$[*", "$[");
                                htAllFieldsDefnExpress.Add(sfield, fieldtype + ":" + fielddefnex + ":" + blockField);
                            }
                            else
                            {
                                // Once filled without error, the field is renamed with flag 1, so
                                // it is never filled again.
                                string newField = fieldtype + ":" + fielddefnex + ":1";

                                if (doc != null)
                                {
                                    // Only the first element of the evaluation result is used.
                                    fielddefnex = doc.ExcuteDefnExpression(fielddefnex, htUserKeyWord)[0];

                                }
                                else if (proj != null)
                                {
                                    fielddefnex = proj.ExcuteDefnExpression(fielddefnex, htUserKeyWord)[0];

                                }
                                if (fieldtype.ToUpper() == "BMP")
                                {
                                    if (!fielddefnex.ToUpper().EndsWith(".JPG"))
                                        fielddefnex = fielddefnex + ".jpg";
                                    // The image is looked up as BMP\<value>.jpg under the
                                    // project's FTP storage, using the document's project when no
                                    // project was passed.
                                    string imagefilename = DownloadFile(proj != null ? proj : (doc.Project != null ? doc.Project : null), @"BMP\" + fielddefnex);
                                    if (File.Exists(imagefilename))
                                    {
                                        iTextSharp.text.Image gif1 = iTextSharp.text.Image.GetInstance(imagefilename);
                                        // GetFieldPositions returns five floats per widget: page,
                                        // then lower-left x and y, then upper-right x and y; ten
                                        // floats mean two zones.
                                        int numImageZone = fieldposition.Length / 5;
                                        for (int i = 0; i < numImageZone; i++)
                                        {
                                            int startIndex = i * 5;
                                            PdfContentByte cb = stamper.GetOverContent(ss.GetPage(i));
                                            iTextSharp.text.Rectangle rect1 = new Rectangle(fieldposition[startIndex + 1], fieldposition[startIndex + 2],
                        fieldposition[startIndex + 3], fieldposition[startIndex + 4]);
                                            gif1.ScaleToFit(rect1.Height, rect1.Width);
                                            // The second call decides the final size, fitting the
                                            // image inside the rectangle's width and height with
                                            // its aspect ratio kept.
                                            gif1.ScaleToFit(rect1.Width, rect1.Height);
                                            gif1.SetAbsolutePosition(fieldposition[startIndex + 1], fieldposition[startIndex + 2]);

                                            cb.AddImage(gif1);
                                        }
                                    }
                                }
                                else
                                {
                                    stamper.AcroFields.SetFieldProperty(sfield, "textfont", bf_st, null);
                                    stamper.AcroFields.SetField(sfield, fielddefnex);
                                }
                                // Recorded only after filling succeeds, so a field that failed
                                // keeps flag 0 and is tried again next time.
                                htAllFieldsDefnExpress.Add(sfield, newField);
                            }
                        }


                    }
                    catch
                    {
                    }
                }

                // Renaming happens after the loop, because the loop above enumerates the fields
                // collection.
                foreach (DictionaryEntry pair in htAllFieldsDefnExpress)
                {
                    string oldExpress = pair.Key as string;
                    string newExpress = pair.Value as string;
                    stamper.AcroFields.RenameField(oldExpress, newExpress);
                }
                // Closing the stamper writes the finished PDF into the truncated stream.
                stamper.Close();

            }
        }

        /// <summary>
        /// Returns the local path working folder plus path, e.g. working path C:\W and BMP\A.jpg
        /// give C:\W\BMP\A.jpg. Returns "" for no project or empty path; after a download error the
        /// path may not exist, which the caller checks with File.Exists.
        /// </summary>
        private string DownloadFile(Project proj, string path)
        {
            if (proj == null || string.IsNullOrEmpty(path))
                return "";
            string downfile = "";

            FTPFactory ftpClient = null;
            try
            {
                ftpClient = new FTPFactory(proj.dBSource.RemoteDBSource.dBManager.GetServerName(), proj.dBSource);
                if (ftpClient != null)
                {
                    string workingFolder = proj.dBSource.LoginUser.WorkingPath;
                    downfile = workingFolder + @"\" + path;
                    ftpClient.download(path, downfile, false);
                }
            }
            catch
            {
            }
            finally
            {
                // The FTP connection is closed on success and on error.
                if (ftpClient != null)
                {
                    ftpClient.close();
                    ftpClient = null;
                }
            }
            return downfile;
        }
    }
}

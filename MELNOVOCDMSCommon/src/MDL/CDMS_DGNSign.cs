/*
 * Signs a DGN drawing. The selected document's file is downloaded over FTP into the user's working
 * folder, opened by an MDL program and sent key-ins. Field records read from an .ifo file are
 * given values and written to a .dat file, then a save key-in is sent and the file is uploaded
 * back to its remote path. The two ExecuteDGNSign overloads differ only in where the values come
 * from: parsed against the document, or looked up in a caller's Hashtable. Image records are
 * resolved by downloading a signature file, and once the MDL program has started, every exit quits
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.MDL
{
    public class CDMS_DGNSign : CDMSDocument
    {
        #region//构造函数
        /// <summary>
        /// Document whose file is signed; the signing, download and upload methods read its file
        /// name, storage and data source, so it must be set through the second constructor before
        /// they run.
        /// </summary>
        public Doc ExplorerSelDoc;
        string DgnFilePath = null;
        public CDMS_DGNSign()
        {

        }
        public CDMS_DGNSign(Doc doc)
            : this()
        {
            
            ExplorerSelDoc = doc;
        }
        #endregion
        #region//方法
        /// <summary>
        /// 构建外部命令行
        /// </summary>
        public void ExecuteDGNSign()
        {
            // mdlprog stays null until the drawing and both XML files are in place, so the catch
            // block quits the MDL program only when one was started.
            MDLProgram mdlprog = null;
            try
            {
                //ftp下载整个CDMS实体文件
                if (string.IsNullOrEmpty(ExplorerSelDoc.O_filename))
                {
                    MessageBox.Show("不存在实体文件");
                    return;
                }
                // The same remote path is later the upload target, so the signed file replaces the
                // one on the server.
                string RemoteFilePath = ExplorerSelDoc.FullPathFile;
                //定义本地路径
                string LocalFilePath = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + ExplorerSelDoc.O_filename;
                // WorkingPath is joined by plain concatenation, so it must end with a separator
                // for the file to land inside that folder.
                if (string.IsNullOrEmpty(RemoteFilePath) || string.IsNullOrEmpty(LocalFilePath))
                {
                    return;
                }
                //下载实体文件
                if (!DownLoad(RemoteFilePath, LocalFilePath, false))
                {
                    return;
                }
                // DownLoad reports success without looking at the local side, but it deletes any
                // old local copy first, so this check catches a download that produced no file.
                if (!File.Exists(LocalFilePath))
                {
                    MessageBox.Show("不存在实体文件");
                    return;
                }
                //调用MDL程序，实现DGN签名
                string StartupPath = Application.StartupPath;
                // If either XML file is missing under the application's Plug_ins\MDL folder, the
                // method returns with no message and before any MDL program starts.
                string plotDGNEntityDefXMLFile = StartupPath + @"\Plug_ins\MDL\CDMSAutoPlot.xml";
                string plotDGNEntityXMLFile = StartupPath + @"\Plug_ins\MDL\BatProcessDrawing.xml";
                if (!File.Exists(plotDGNEntityDefXMLFile) ||
                    !File.Exists(plotDGNEntityXMLFile))
                {
                    return;
                }
                string definefile = "\"" + plotDGNEntityDefXMLFile + "\" ";
                string datafile = "\"" + plotDGNEntityXMLFile + "\"";
                // Each XML path is wrapped in quotes so a path with spaces stays one argument, and
                // definefile carries the separating space; e.g. with StartupPath C:\App the key-in
                // is mdl load CDMSintegration.ma "C:\App\Plug_ins\MDL\CDMSAutoPlot.xml"
                // "C:\App\Plug_ins\MDL\BatProcessDrawing.xml".
                string SendCP = "mdl load CDMSintegration.ma " + definefile + datafile;             
                string gettextart = "GETTEXT";
                string savefile = "DGNSIGNNAME";
                // Order of calls: initialize, open the downloaded drawing, pause two seconds, then
                // send the load key-in followed by GETTEXT.
                mdlprog = new MDLProgram();
                mdlprog.AppInitialize();
                mdlprog.RunMDLProgram(LocalFilePath);
                System.Threading.Thread.Sleep(2000);
                mdlprog.SendKeysIn(SendCP);
                mdlprog.SendKeysIn(gettextart);

                List<ExPression> explist = new List<ExPression>();
                List<ExPression> outexplist = new List<ExPression>();
                int numexp = 0;
                // The .ifo name is the document name up to its first dot, in an XML subfolder of
                // the working path; e.g. O_filename A1.v2.dgn with WorkingPath C:\W\ gives
                // C:\W\XML\A1.ifo and the .dat file C:\W\XML\A1.dat. A name with no dot makes
                // Substring throw, which the catch reports.
                string exfilename = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + "XML\\" + ExplorerSelDoc.O_filename.Substring(0, ExplorerSelDoc.O_filename.IndexOf(".")) + ".ifo";
                string tempfilename = exfilename.Substring(0, exfilename.LastIndexOf(".")) + ".dat";//写入文件

                // A missing .ifo file ends the run here; a file with no complete record yields an
                // empty list and is stopped by the count check after the loop.
                if (!ReadDataFormFile(exfilename, ref explist, ref numexp))
                {
                    mdlprog.AppQuit();
                    return;
                }
                foreach (ExPression exp in explist)
                {
                    // outexp is the same object as exp, so the list entry is edited in place.
                    ExPression outexp = exp;
                    // For TEXT records the parsed value is written as is; for BMP records it is
                    // the base name of a signature file; records of any other style go out with
                    // their expression unchanged.
                    string valueExpression = ExplorerSelDoc.dBSource.ParseExpression(ExplorerSelDoc, exp.valueExpression);
                    if (outexp.style == "TEXT")
                    {
                        outexp.valueExpression = valueExpression;
                    }
                    else if (outexp.style == "BMP")
                    {
                        // E.g. a value S01 first tries BMP\S01.dgn on the server and saves it as
                        // WorkingPath + S01.dgn.
                        string remoteImagePath = "BMP\\" + valueExpression;
                        string localImagePath = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + valueExpression;
                        // .dgn, then .jpg, then .bmp are tried under the server's BMP folder, and the
                        // first that exists on the server wins.
                        if (DownLoad(remoteImagePath + ".dgn", localImagePath + ".dgn", false))
                        {
                            localImagePath += ".dgn";
                        }
                        else if (DownLoad(remoteImagePath + ".jpg", localImagePath + ".jpg", false))
                        {
                            localImagePath += ".jpg";
                        }
                        else if (DownLoad(remoteImagePath + ".bmp", localImagePath + ".bmp", false))
                        {
                            localImagePath += ".bmp";
                        }
                        else
                        {
                            // One missing signature stops the whole signing, so no .dat file is
                            // written and nothing is uploaded.
                            MessageBox.Show("签名文件不存在");
                            mdlprog.AppQuit();
                            return;
                        }
                        // The record now carries the full local path with its extension, and that
                        // path is what goes into the .dat file.
                        outexp.valueExpression = localImagePath;


                    }
                    outexplist.Add(outexp);

                }
                // The list was created above and so is not null; the count check stops a run whose
                // .ifo file held no complete record.
                if (outexplist == null || outexplist.Count <= 0)
                {
                    mdlprog.AppQuit();
                    return;
                }
                // The .dat file is written only after every record has been resolved, so a failed
                // lookup leaves no partial output.
                if (!WriteDataToFile(tempfilename, outexplist))
                {
                    mdlprog.AppQuit();
                    return;
                }
                // DGNSIGNNAME is sent only once the .dat file exists, followed by a half-second
                // pause before the drawing is uploaded.
                mdlprog.SendKeysIn(savefile);
                System.Threading.Thread.Sleep(500);
                //UpLoad Data to FTP
                if (!UpLoad(LocalFilePath, RemoteFilePath))
                {
                    mdlprog.AppQuit();
                    return;
                }
                // The MDL program is quit only after the upload, so it is still running during the
                // transfer.
                mdlprog.AppQuit();
                MessageBox.Show("DGN签名成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (mdlprog != null)
                {
                    mdlprog.AppQuit();
                }
            }
        }
        /// <summary>
        /// Follows the same path as the parameterless overload, but each value is looked up in
        /// hashtable by the record's expression instead of being parsed against the document.
        /// </summary>
        public void ExecuteDGNSign(Hashtable hashtable)
        {
            MDLProgram mdlprog = null;
            try
            {
                //ftp下载整个CDMS实体文件
                if (string.IsNullOrEmpty(ExplorerSelDoc.O_filename))
                {
                    MessageBox.Show("不存在实体文件");
                    return;
                }
                string RemoteFilePath = ExplorerSelDoc.FullPathFile;
                //定义本地路径
                string LocalFilePath = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + ExplorerSelDoc.O_filename;
                if (string.IsNullOrEmpty(RemoteFilePath) || string.IsNullOrEmpty(LocalFilePath))
                {
                    return;
                }
                //下载实体文件
                if (!DownLoad(RemoteFilePath, LocalFilePath, false))
                {
                    return;
                }
                if (!File.Exists(LocalFilePath))
                {
                    MessageBox.Show("不存在实体文件");
                    return;
                }
                //调用MDL程序，实现DGN签名
                string StartupPath = Application.StartupPath;
                string plotDGNEntityDefXMLFile = StartupPath + @"\Plug_ins\MDL\CDMSAutoPlot.xml";
                string plotDGNEntityXMLFile = StartupPath + @"\Plug_ins\MDL\BatProcessDrawing.xml";
                if (!File.Exists(plotDGNEntityDefXMLFile) ||
                    !File.Exists(plotDGNEntityXMLFile))
                {
                    return;
                }
                string definefile = "\"" + plotDGNEntityDefXMLFile + "\" ";
                string datafile = "\"" + plotDGNEntityXMLFile + "\"";
                string SendCP = "mdl load CDMSintegration.ma " + definefile + datafile;
                string gettextart = "GETTEXT";
                string savefile = "DGNSIGNNAME";
                mdlprog = new MDLProgram();
                mdlprog.AppInitialize();
                mdlprog.RunMDLProgram(LocalFilePath);
                System.Threading.Thread.Sleep(2000);
                mdlprog.SendKeysIn(SendCP);
                mdlprog.SendKeysIn(gettextart);

                List<ExPression> explist = new List<ExPression>();
                List<ExPression> outexplist = new List<ExPression>();
                int numexp = 0;
                string exfilename = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + "XML\\" + ExplorerSelDoc.O_filename.Substring(0, ExplorerSelDoc.O_filename.IndexOf(".")) + ".ifo";
                string tempfilename = exfilename.Substring(0, exfilename.LastIndexOf(".")) + ".dat";//写入文件

                if (!ReadDataFormFile(exfilename, ref explist, ref numexp))
                {
                    mdlprog.AppQuit();
                    return;
                }
                foreach (ExPression exp in explist)
                {
                    ExPression outexp = exp;
                    string valueExpression = "";
                    // Keys must match the expression as read, with spaces already turned into
                    // underscores; a missing key leaves the value empty, so a TEXT record is
                    // written blank.
                    if (hashtable.Contains(exp.valueExpression))
                    {
                        // ToString is called on the stored value, so a key present with a null
                        // value throws and the catch shows the message.
                        valueExpression = hashtable[exp.valueExpression].ToString();
                    }
                    if (outexp.style == "TEXT")
                    {
                        outexp.valueExpression = valueExpression;
                    }
                    else if (outexp.style == "BMP")
                    {
                        // An image record with no value is dropped from the output, so if every
                        // record is such an image the count check ends the run.
                        if (valueExpression == "")
                        {
                            continue;
                        }
                        string remoteImagePath = "BMP\\" + valueExpression;
                        string localImagePath = ExplorerSelDoc.dBSource.LoginUser.WorkingPath + valueExpression;
                        if (DownLoad(remoteImagePath + ".dgn", localImagePath + ".dgn", false))
                        {
                            localImagePath += ".dgn";
                        }
                        else if (DownLoad(remoteImagePath + ".jpg", localImagePath + ".jpg", false))
                        {
                            localImagePath += ".jpg";
                        }
                        else if (DownLoad(remoteImagePath + ".bmp", localImagePath + ".bmp", false))
                        {
                            localImagePath += ".bmp";
                        }
                        else
                        {
                            MessageBox.Show("签名文件不存在");
                            mdlprog.AppQuit();
                            return;
                        }
                        outexp.valueExpression = localImagePath;


                    }
                    outexplist.Add(outexp);

                }
                if (outexplist == null || outexplist.Count <= 0)
                {
                    mdlprog.AppQuit();
                    return;
                }
                if (!WriteDataToFile(tempfilename, outexplist))
                {
                    mdlprog.AppQuit();
                    return;
                }
                mdlprog.SendKeysIn(savefile);
                System.Threading.Thread.Sleep(500);
                //UpLoad Data to FTP
                if (!UpLoad(LocalFilePath, RemoteFilePath))
                {
                    mdlprog.AppQuit();
                    return;
                }
                mdlprog.AppQuit();
                MessageBox.Show("DGN签名成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (mdlprog != null)
                {
                    mdlprog.AppQuit();
                }
            }
        }

        /// <summary>
        /// 从FTP服务器下载文件到客户端
        /// </summary>
        /// <param name="RemoteFilePath">服务器端文件名</param>
        /// <param name="LocalFilePath">客户端存放路径</param>
        /// <param name="Repeat">是否覆盖文件</param>
        public bool DownLoad(string RemoteFilePath, string LocalFilePath, bool Repeat)
        {
            try
            {
                // Uses the storage's shared LocalFTP connection when there is one, otherwise a new
                // FTPFactory built for that storage.
                FTPFactory ftp = ExplorerSelDoc.Storage.LocalFTP ?? new FTPFactory(ExplorerSelDoc.Storage);
                // Deleting the local copy before the remote check means a failed download cannot
                // leave an older file with the same name behind.
                if (File.Exists(LocalFilePath))
                {
                    File.Delete(LocalFilePath);
                }
                if (ftp == null)
                {
                    return false;
                }
                // A missing remote file returns false without a message, which lets callers try
                // several extensions in turn.
                if (!ftp.CheckFileIsExit(RemoteFilePath))
                {
                    return false;
                }
                ftp.download(RemoteFilePath, LocalFilePath, false);

            }
            catch (Exception ex)
            {
                // Exceptions are shown and turned into false, so an FTP error on one signature
                // extension still lets the next one be tried.
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 从客户端上传文件到FTP服务器文件
        /// </summary>
        /// <param name="LocalFilePath">客户端文件名</param>
        /// <param name="RemoteFilePath">服务器端存放路径</param>
        public bool UpLoad(string LocalFilePath, string RemoteFilePath)
        {
            // Returns false only when the local file is missing; after upload it returns true
            // without further checks, and an exception from the FTP call reaches the caller's
            // catch.
            if (!File.Exists(LocalFilePath))
            {
                return false;
            }
            FTPFactory ftp = ExplorerSelDoc.Storage.LocalFTP ?? new FTPFactory(ExplorerSelDoc.Storage);
            ftp.upload(LocalFilePath, RemoteFilePath);
            return true;
        }

        /// <summary>
        /// Reads the .ifo file as GBK text in 11-line records: style, layer, expression, a scale or
        /// alignment line, length and height scales, X, Y, Z, a text address and a sign address.
        /// lastNo counts accepted lines, and a record is appended to the list passed in and counted
        /// in numexp only when its eleventh line arrives.
        /// </summary>
        public bool ReadDataFormFile(string file, ref List<ExPression> explist, ref int numexp)
        {
            if (!File.Exists(file))
                return false;
            StreamReader tempfileread = new StreamReader(file, System.Text.Encoding.GetEncoding("GBK"));
            ExPression exp = new ExPression();
            string line;
            int lastNo = 0;
            numexp = 0;
            while ((line = tempfileread.ReadLine()) != null)
            {
                // lastNo % 11 + 1 is the slot the next line fills; e.g. after one full record
                // lastNo is 11, and 11 % 11 + 1 = 1 starts the next record's style line.
                switch (lastNo % 11 + 1)
                {
                    case 1:
                        exp.style = line;
                        lastNo += 1;
                        break;
                    case 2:
                        exp.layerName = line;
                        lastNo += 1;
                        break;
                    case 3:
                        // Spaces become underscores, e.g. Checked By becomes Checked_By, and later
                        // parsing and hashtable lookups see only this form.
                        exp.valueExpression = line.Replace(" ", "_");
                        lastNo += 1;
                        break;
                    case 4:
                        // Here and in the numeric slots below, a line that fails to parse leaves
                        // lastNo unchanged, so it is skipped and the next line is tried for the
                        // same field.
                        try
                        {
                            // Line 4 is a scale for images and an alignment for text; any other
                            // style has no such line, so the field is skipped and this line is
                            // read as the length scale.
                            if (exp.style == "BMP")
                            {
                                exp.scale = Double.Parse(line);
                                lastNo += 1;
                            }
                            else if (exp.style == "TEXT")
                            {
                                exp.alignment = line;
                                lastNo += 1;
                            }
                            else
                            {
                                // lastNo is raised before the jump; if the length-scale parse then
                                // fails, lastNo has still moved past slot 4, so the next line is
                                // tried as the length scale.
                                lastNo += 1;
                                goto case 5;
                            }
                        }
                        catch { }
                        break;
                    case 5:
                        try
                        {
                            exp.lengthScale = Double.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 6:
                        try
                        {
                            exp.heightScale = Double.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 7:
                        try
                        {
                            exp.position.X = Double.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 8:
                        try
                        {
                            exp.position.Y = Double.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 9:
                        try
                        {
                            exp.position.Z = Double.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 10:
                        try
                        {
                            // UInt32.Parse rejects negatives and values above 4294967295, so such
                            // a line is skipped like any other parse failure.
                            exp.textAddr = UInt32.Parse(line);
                            lastNo += 1;
                        }
                        catch { }
                        break;
                    case 11:
                        try
                        {
                            exp.SignAddr = line;
                            // A record is completed only here, so leftover lines of an unfinished
                            // record at the end of the file are dropped.
                            explist.Add(exp);
                            exp = new ExPression();
                            lastNo += 1;
                            numexp += 1;
                        }
                        catch { }
                        break;
                }
            }
            tempfileread.Close();
            return true;
        }
        /// <summary>
        /// Writes records in the same GBK line layout that ReadDataFormFile reads, with the fourth
        /// line present only for TEXT and BMP records, so one method's output can be parsed by the
        /// other.
        /// </summary>
        public bool WriteDataToFile(string file, List<ExPression> explist)
        {
            // The writer opens in append mode, so the old file is deleted first; otherwise records
            // would pile up across runs.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            StreamWriter CPeditfile = new StreamWriter(file, true, System.Text.Encoding.GetEncoding("GBK"));
            if (CPeditfile == null)
            {
                return false;
            }
            foreach (ExPression exp in explist)
            {
                CPeditfile.WriteLine(exp.style);
                CPeditfile.WriteLine(exp.layerName);
                CPeditfile.WriteLine(exp.valueExpression);
                if (exp.style == "TEXT")
                {
                    CPeditfile.WriteLine(exp.alignment);
                }
                else if (exp.style == "BMP")
                {
                    // Doubles are written with the current culture's formatting, the same culture
                    // Double.Parse uses when the reader runs on the same machine.
                    CPeditfile.WriteLine(exp.scale);
                }
                CPeditfile.WriteLine(exp.lengthScale);
                CPeditfile.WriteLine(exp.heightScale);
                CPeditfile.WriteLine(exp.position.X);
                CPeditfile.WriteLine(exp.position.Y);
                CPeditfile.WriteLine(exp.position.Z);
                CPeditfile.WriteLine(exp.textAddr);
                CPeditfile.WriteLine(exp.SignAddr);

            }
            CPeditfile.Close();
            return true;
        }
        #endregion
    }
}

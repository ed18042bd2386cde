/*
 * Reads an XML configuration file once, on first use, into two lookup tables: project type to
 * default document type, and upper-cased package type to PacketDocType. Both table properties
 * trigger the load and return null if it fails. A missing file or bad XML is therefore retried on
 * every access until a load succeeds. GetConfigFileData separately returns the raw text of a file
 * under the application base folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELNOVO.CDMS.Server;
using System.IO;
using System.Xml;
using System.Collections;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 打包对象配置信息结构
    /// </summary>
    [Serializable]
    public class PackConfig : MarshalByRefObject
    {
        /// <summary>
        /// config 文件路径
        /// </summary>
        private string xmlFilePath;

        private bool bLoaded = false;

        private Hashtable hDefaulType;

        private Hashtable hPackType;
        public PackConfig(string filePath)
        {
            this.xmlFilePath = filePath;
        }

        /// <summary>
        /// Success is cached in bLoaded but failure is not. A failure partway through keeps the
        /// entries already added, and the next attempt skips those keys because existing keys are
        /// never overwritten.
        /// </summary>
        private bool LoadConfig()
        {
            try
            {
                if (bLoaded)
                {
                    return true;
                }
                if (string.IsNullOrEmpty(xmlFilePath) || !File.Exists(xmlFilePath))
                {
                    return false;
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities that the file references are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(xmlFilePath);

                //加载默认类型
                XmlNode pDefaultTypeTableNode = doc.SelectSingleNode("/CDMSDataSourceConfig/DefaultType");
                if (pDefaultTypeTableNode != null && pDefaultTypeTableNode.ChildNodes != null && pDefaultTypeTableNode.ChildNodes.Count > 0)
                {
                    // Child nodes that are not item elements, such as comments, find no
                    // ProjectType and are skipped.
                    foreach (XmlNode pItemNode in pDefaultTypeTableNode.ChildNodes)
                    {
                        XmlNode project = pItemNode.SelectSingleNode("ProjectType");
                        XmlNode type = pItemNode.SelectSingleNode("Type");
                        if (project != null && type != null && !string.IsNullOrEmpty(project.InnerText) && !string.IsNullOrEmpty(type.InnerText))
                        {
                            // The table is created only when a valid entry appears, so with no
                            // entries DefaultTypeTable returns null even after a successful load.
                            if (hDefaulType == null)
                            {
                                hDefaulType = new Hashtable();
                            }
                            // The first entry for a project type wins, and later duplicates are
                            // ignored.
                            if (!hDefaulType.Contains(project.InnerText.Trim()))
                            {
                                hDefaulType.Add(project.InnerText.Trim(), type.InnerText.Trim());
                            }
                        }
                    }

                }


                //加载打包类型
                XmlNode pPackTypeNode = doc.SelectSingleNode("/CDMSDataSourceConfig/PackType");
                if (pPackTypeNode != null && pPackTypeNode.ChildNodes != null && pPackTypeNode.ChildNodes.Count > 0)
                {
                    foreach (XmlNode pItemNode in pPackTypeNode.ChildNodes)
                    {
                        XmlNode node_type = pItemNode.SelectSingleNode("Type");
                        XmlNode node_mainFile = pItemNode.SelectSingleNode("MainFile");//主文档
                        XmlNodeList node_attachFileList = pItemNode.SelectNodes("AttachFile");//附件信息
                        XmlNode node_viewFile = pItemNode.SelectSingleNode("ViewFile");//审核文档
                        XmlNode node_exportFile = pItemNode.SelectSingleNode("ExportFile");//发布文档
                        XmlNode node_contextID = pItemNode.SelectSingleNode("ContextID");//ContextID
                        XmlNode node_isDoc = pItemNode.SelectSingleNode("IsDoc");//是否为单专业文档

                        if (node_type != null && !string.IsNullOrEmpty(node_type.InnerText))
                        {
                            PacketDocType packType = new PacketDocType();
                            // Keys are upper-cased, so "dwg" and "DWG" in the file are the same
                            // entry, and callers must look up with upper-case text.
                            packType.Type = node_type.InnerText.Trim().ToUpper();
                            if (node_mainFile != null)
                            {
                                packType.MainFile = node_mainFile.InnerText.Trim();
                            }
                            if (node_attachFileList != null && node_attachFileList.Count > 0)
                            {
                                List<string> fileList = new List<string>();
                                foreach (XmlNode node in node_attachFileList)
                                {
                                    // Duplicates are compared after trimming, and first-seen order
                                    // is kept: a.pdf, a.pdf, b.txt gives [a.pdf, b.txt].
                                    if (!fileList.Contains(node.InnerText.Trim()))
                                    {
                                        fileList.Add(node.InnerText.Trim());
                                    }
                                }
                                if (fileList.Count > 0)
                                {
                                    packType.AttachFileList = fileList;
                                }
                            }
                            if (node_viewFile != null)
                            {
                                // Unlike MainFile and the attachments, ViewFile, ExportFile and
                                // ContextID are stored untrimmed.
                                packType.ViewFile = node_viewFile.InnerText;
                            }
                            if (node_exportFile != null)
                            {
                                packType.ExportFile = node_exportFile.InnerText;
                            }
                            if (node_contextID != null)
                            {
                                packType.ContextID = node_contextID.InnerText;
                            }
                            // Only "true" in any letter case, such as True or TRUE, sets the flag;
                            // yes or 1 leave it false.
                            if (node_isDoc != null && !string.IsNullOrEmpty(node_isDoc.InnerText) && node_isDoc.InnerText.ToLower()=="true")
                            {
                                packType.IsDoc = true;
                            }
                            if (hPackType == null)
                            {
                                hPackType = new Hashtable();
                            }
                            if (!hPackType.Contains(packType.Type))
                            {
                                hPackType.Add(packType.Type, packType);
                            }
                        }
                    }

                }
            }
            catch
            {
                return false;
            }
            // Reached only when parsing finished without an exception, which includes a file where
            // neither section is present.
            bLoaded = true;
            return true;
        }

        /// <summary>
        /// 默认类型表
        /// </summary>
        public Hashtable DefaultTypeTable
        {
            get
            {
                if (LoadConfig())
                {
                    return this.hDefaulType;
                }
                return null;
            }
            // A table assigned before the first successful load is kept. The load then adds file
            // entries to it only for keys it does not already hold.
            set { hDefaulType = value; }

        }

        /// <summary>
        /// 打包类型字典;
        /// </summary>
        public Hashtable PackTypeTable
        {
            get
            {
                if (LoadConfig())
                {
                    return this.hPackType;
                }
                return null;
            }
            set { this.hPackType = value; }

        }


        /// <summary>
        /// 获取Config文件内容;
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string  GetConfigFileData(string fileName)
        {
            // Returns the file text when it can be read. It returns an empty string when fileName
            // is empty, the file is missing or the path resolves outside the base folder, and null
            // when an exception was logged.
            try
            {
                string strData = "";
                string baseDir = System.AppDomain.CurrentDomain.BaseDirectory;
                // fileName is appended to the base folder as given, so with base C:\app\ the name
                // conf\a.xml becomes C:\app\conf\a.xml.
                string fullFilePath = baseDir + fileName;
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fullFilePath))
                {
                    return strData;
                }
                string basePath = Path.GetFullPath(baseDir);
                // The trailing separator stops a sibling folder such as C:\app2 from passing the
                // prefix test for C:\app.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // Normalized full paths are compared case-insensitively, so ..\b.xml, which
                // resolves to C:\b.xml, is refused with an empty string.
                if (!Path.GetFullPath(fullFilePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    return strData;
                }
                strData = File.ReadAllText(fullFilePath);
                return strData;
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
            return null;
        }
         
    }
}

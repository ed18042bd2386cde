/*
 * Maps file extensions to editor plugins. The constructor adds the DocumentManager probing path
 * and then reads an XML list of extension, DLL and class entries. CreateInstance matches a file's
 * extension against that list, loads the DLL and creates the named class. It returns a plain
 * CDMSDocument when nothing matches, when the DLL or class name is missing, or when loading
 * throws. Errors are shown in message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace MELNOVO.CDMS.Common
{
    public class CDMSDocumentManager
    {
        #region 读取和解析配置文件
        /// <summary>
        /// One config entry; Extension ends in a semicolon so that lookups match whole extensions.
        /// </summary>
        private class CDMSFile
        {
            public string Extension = "";
            public string DllPath = "";
            public string ClassName = "";
        }
        private List<CDMSFile> fileList = new List<CDMSFile>();
        /// <summary>
        /// A missing file or an empty node set leaves the existing list unchanged. An exception
        /// after Clear can leave the list partly filled.
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                string strXMLPath = AppDomain.CurrentDomain.BaseDirectory;
                if (!strXMLPath.EndsWith("\\"))
                    strXMLPath += "\\";
                strXMLPath += @"DocumentManager\CDMSDocumentManager.xml";
                if (!File.Exists(strXMLPath))
                {
                    MessageBox.Show("配置文件CDMSDocumentManager.xml不存在.");
                    return;
                }
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the config are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strXMLPath);
                XmlNodeList xmlNodes = xmlDoc.SelectNodes("//Config/DocumentManager/File");
                if (null == xmlNodes || xmlNodes.Count <= 0) return;
                fileList.Clear();
                foreach (XmlNode node in xmlNodes)
                {
                    CDMSFile cdmsFile = new CDMSFile();
                    // For example, the text '.doc;.docx' becomes '.doc;.docx;', so every extension
                    // ends in a semicolon.
                    cdmsFile.Extension = node["File"].InnerText + ";";
                    cdmsFile.DllPath = node["DllPath"].InnerText;
                    cdmsFile.ClassName = node["ClassName"].InnerText;
                    fileList.Add(cdmsFile);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("读取配置文件CDMSDocumentManager.xml出错。详细信息:\r\n" + ex.ToString());
            }
        }
        #endregion

        #region 构造方法和创建实例
        public CDMSDocumentManager()
        {
            //设置默认搜索目录，用于加载编辑器的dll
            // Appends so existing private probing paths stay searchable alongside the plugin
            // folder.
            AppDomain.CurrentDomain.AppendPrivatePath("DocumentManager");
            // Runs after the probing path is set, so the list is ready before any CreateInstance
            // call.
            ReadConfig();
        }
        public CDMSDocument CreateInstance(string fileName)
        {
            try
            {
                FileInfo info = new FileInfo(fileName);
                CDMSFile cdmsfile = null;
                string strDllPath = AppDomain.CurrentDomain.BaseDirectory;
                if (!strDllPath.EndsWith("\\"))
                    strDllPath += "\\";
                // 'a.docx' gives '.docx', which matches '.doc;.docx;' through '.docx;'. The
                // comparison is case-sensitive, so '.DOCX' would not match.
                foreach (CDMSFile cf in fileList)
                {
                    // Matches a whole extension followed by its semicolon; an extensionless file
                    // matches no entry and falls back to the base editor.
                    if (info.Extension.Length > 0 && cf.Extension.Contains(info.Extension + ";"))
                    {
                        cdmsfile = cf;
                        break;
                    }
                }
                if (null != cdmsfile)
                {
                    strDllPath += cdmsfile.DllPath;
                    if (!File.Exists(strDllPath) || string.IsNullOrEmpty(cdmsfile.ClassName))
                        return new CDMSDocument();
                    // LoadFile needs an absolute path, which is why the base directory was added
                    // in front.
                    Assembly assembly = Assembly.LoadFile(strDllPath);
                    object obj = assembly.CreateInstance(cdmsfile.ClassName);
                    // Yields null, not the fallback, if the type is not found or is not a
                    // CDMSDocument.
                    return obj as CDMSDocument;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载处理" + fileName + "的dll出错。详细信息:\r\n" + ex.ToString());
            }
            return new CDMSDocument();
        }
        #endregion
    }
}

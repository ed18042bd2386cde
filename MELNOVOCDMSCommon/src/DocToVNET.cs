/*
 * Fills two XML templates from a document's fields, its owning project chain and its attributes,
 * then writes them into the project's export folder next to a downloaded copy of the file. The
 * folder comes from ProjectToVNET through the lazily cached xmlFolder, and xmlFilePath depends on
 * that cache being filled first. WriteToXml splits the attributes between the two XML files by
 * checking each attribute's keyword against a keyword list read from the application's sync
 * configuration. NewDoc and UpDate run the XML step and then the download. Each bool method
 * catches exceptions and reports failure as false.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Exports one document: a descriptor XML for searchable attributes, an "_Others" XML for the
    /// rest, and a copy of the file itself, all in the folder of the document's project.
    /// </summary>
    public class DocToVNET
    {
        /// <summary>
        /// The exported document; every path, name and attribute comes from it, and only the
        /// constructor assigns it.
        /// </summary>
        Doc doc;
        /// <summary>
        /// Only stores the document; the folder and the path are worked out on the first read of
        /// their properties.
        /// </summary>
        public DocToVNET(Doc d)
        {
            doc = d;
        }

        public string xmlFilePath
        {
            get {
                // Null is returned for a missing document or project, so callers such as Delete
                // can test it with IsNullOrEmpty; a built path is cached and not rebuilt.
                if (doc == null || doc.Project == null) return null;
                if (string.IsNullOrEmpty(mxmlFilePath))
                {
                    // This uses the cached folder field, not the xmlFolder property, so it gives
                    // the intended path only after xmlFolder has been read.
                    mxmlFilePath = mxmlFolder + "\\" + doc.O_docguid + "_" + doc.O_filename+"_null.xml";
                }
                return mxmlFilePath; }
        }
        string mxmlFilePath;

        public string xmlFolder
        {
            get {
                // The document folder is the owning project's export folder, computed through
                // ProjectToVNET; an empty result is not cached, so it is tried again on the next
                // read.
                if (string.IsNullOrEmpty(mxmlFolder))
                {
                    // A new ProjectToVNET is made on each read until a non-empty folder comes
                    // back, and building it can create the synchronized directory tree and copy
                    // folder.vnet.
                    ProjectToVNET prj2vnet = new ProjectToVNET(doc.Project);
                    mxmlFolder = prj2vnet.xmlFolder;
                }
                return mxmlFolder; }
        }
        string mxmlFolder;

        /// <summary>
        /// When true, WriteToXml also gathers attributes from the document's project and each
        /// ancestor, placing them ahead of the document's own attributes.
        /// </summary>
        public bool bExportPrjAttr{get{return mbExportPrjAttr;}}
        bool mbExportPrjAttr;

        //生成xml
        public bool WriteToXml()
        {
            try
            {
                // The export folder must already exist; reading xmlFolder here also fills the
                // cache that xmlFilePath depends on.
                if (doc == null || string.IsNullOrEmpty(xmlFolder) || !Directory.Exists(xmlFolder)) return false;
                XmlDocument xmlDoc = new XmlDocument();
                XmlDocument xmlDocOthers = new XmlDocument();           
                XmlDocument xmlKeyWordResource = new XmlDocument();

                List<string> keyWordList = new List<string>();


                // Both templates and the keyword configuration are read from below the
                // application's startup folder, so a missing file makes Load throw and the method
                // return false through the catch.
                string strPath = Application.StartupPath;

                //!文档vnet模版
                string strVNETFilename = strPath + "\\VNET\\document_null.xml";
                //!无搜索的vnet模板
                string sNoSearchFilename = strPath + "\\VNET\\UnSearch_Others.xml";

                //!关键字资源库
                string syncConfigPath = strPath + "\\CDMSServerSynchr.xml";
                string strGuidVNETname = "";
                string strGuid = "";
                string strDocno = "";
                string strTempDefname = "";

                //xml文件名
                string strGuidDocOthersXmlname = "";
                string strRoot = "";

                //!节点内容
                string strDescript = "";

                //!是否生成描述文件
                bool bHaveSearchVec = true;
                // The main descriptor is saved whenever the method reaches the save step, while
                // the Others file is saved only when at least one attribute is routed to it.
                bool bHaveUnSearchVec = false;

                // Example: guid "g1" and file "A.dwg" give the file name g1_A.dwg_null.xml and the
                // template ID g1_A.dwg_template, with the Object ID later reduced to "A".
                strGuidVNETname = doc.O_docguid + "_" + doc.O_filename + "_null.xml";
                strGuid = doc.O_docguid + "_" + doc.O_filename;
                strDocno = doc.O_filename;
                strGuid += "_template";

                // The document's ToString text becomes the Object Name in both files.
                strDescript = doc.ToString;
                // The class ID is the document template's keyword, or "DOCTYPE" when the document
                // has no template.
                if (doc.TempDefn != null ) strTempDefname = doc.TempDefn.KeyWord;
                else strTempDefname = "DOCTYPE";

                Project pro = doc.Project;
                char[] delimiter = new char[] { '.' };
                // The document number is the file name without its last extension, with the
                // earlier parts joined with no dot. Example: "A.B.dwg" becomes "AB"; a name
                // without a dot is kept whole.
                string[] str = doc.O_filename.Split(delimiter);
                if (str != null && str.Length > 1)
                {
                    strDocno = "";
                    for (int index = 0; index < str.Length - 1; index++)
                    {
                        strDocno += str[index];
                    }
                }

                // Example: a document in Unit, under Area, under a project with a DESIGNPROJECT
                // template gets that project's O_projectname as strRoot; if the walk ends at a
                // project with an empty ToString before any match, strRoot stays empty and every
                // context ID is written empty.
                while (pro != null && !string.IsNullOrEmpty(pro.ToString))
                {
                    // The context root is the first ancestor that is parentless or has a
                    // DESIGNPROJECT template, not the IsRootProject check used by ProjectToVNET.
                    if (pro.ParentProject == null||string.IsNullOrEmpty(pro.ToString)
                        || (pro.TempDefn != null && pro.TempDefn.KeyWord.ToUpper() == "DESIGNPROJECT"))
                    {
                        strRoot = pro.O_projectname;
                        break;
                    }
                    pro = pro.ParentProject;
                }

                // Example: guid "g1" and file "A.dwg" give g1_A.dwg_Others.xml.
                strGuidDocOthersXmlname = doc.O_docguid + "_" + doc.O_filename + "_Others.xml";

                xmlKeyWordResource.Load(syncConfigPath);
                // Key elements are collected from anywhere below KeyWords under the CDMS root; an
                // empty result leaves the list empty, so every attribute then goes to the Others
                // file.
                XmlNodeList existings = xmlKeyWordResource.SelectNodes("/CDMS//KeyWords//Key");
                if (existings != null && existings.Count > 0)
                {
                    foreach (XmlNode node in existings)
                    {
                        // Keywords are trimmed, and blanks and duplicates are dropped before the
                        // membership test.
                        if (!keyWordList.Contains(node.InnerText.Trim())&&node.InnerText.Trim().Length>0)
                            keyWordList.Add(node.InnerText.Trim());
                    }
                }
                
                // Templates are loaded fresh on each call, so values from an earlier export never
                // carry over into a new one.
                xmlDoc.Load(strVNETFilename);
                xmlDocOthers.Load(sNoSearchFilename);
                //!Name space
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);

                nsmgr.AddNamespace("vl2", "http://www.melnovo.com/VNET/eiwm");

                // Each XmlDocument has its own name table, so each gets its own manager with the
                // same vl2 prefix, and every query uses the manager of its own document.
                XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(xmlDocOthers.NameTable);
                nsmgr2.AddNamespace("vl2", "http://www.melnovo.com/VNET/eiwm");

                //template
                XmlNode xmlNodeTemplate = xmlDoc.SelectSingleNode("//vl2:Template", nsmgr);
                XmlNode xmlNodeTemplate2 = xmlDocOthers.SelectSingleNode("//vl2:Template", nsmgr2);
                // Either template lacking a Template element with children ends the method with
                // false before anything is written.
                if (xmlNodeTemplate == null || xmlNodeTemplate.ChildNodes == null || xmlNodeTemplate.ChildNodes.Count <= 0) return false;
                if (xmlNodeTemplate2 == null || xmlNodeTemplate2.ChildNodes == null || xmlNodeTemplate2.ChildNodes.Count <= 0) return false;

                //ID
                XmlNode xmlnodeTemplateID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:ID", nsmgr);
                // SelectSingleNode returns the first ID in document order below Template, so the
                // template must place its own ID before the Object's ID.
                if (xmlnodeTemplateID != null)
                {
                    xmlnodeTemplateID.InnerText = strGuid;
                }
                XmlNode xmlnodeTemplateID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:ID", nsmgr2);
                if (xmlnodeTemplateID2 != null)
                {
                    xmlnodeTemplateID2.InnerText = strGuid;
                }
                //Object
                XmlNode xmlnodeTemplateObject = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object", nsmgr);
                XmlNode xmlnodeTemplateObject2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object", nsmgr2);
                // Everything below runs only when both templates contain Object; if either lacks
                // it, only the template IDs are set, the main descriptor is still saved, and no
                // Others file is written.
                if (xmlnodeTemplateObject != null && xmlnodeTemplateObject2 != null)
                {
                    //Object_ID
                    XmlNode xmlnodeTemplateObjectID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:ID", nsmgr);
                    // The same document number goes into both files, so the two descriptors name
                    // one object.
                    if (xmlnodeTemplateObjectID != null) xmlnodeTemplateObjectID.InnerText = strDocno;
                    XmlNode xmlnodeTemplateObjectID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:ID", nsmgr2);
                    if (xmlnodeTemplateObjectID2 != null) xmlnodeTemplateObjectID2.InnerText = strDocno;

                    //Object_Context
                    XmlNode xmlnodeTemplateObjectContext = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Context", nsmgr);
                    if (xmlnodeTemplateObjectContext != null)
                    {
                        XmlNode xmlnodeTemplateObjectContextID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Context//vl2:ID", nsmgr);
                        // Context elements are optional in each template; when present, their ID
                        // gets the project root found above.
                        if (xmlnodeTemplateObjectContextID != null) xmlnodeTemplateObjectContextID.InnerText = strRoot;
                    }
                    XmlNode xmlnodeTemplateObjectContext2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Context", nsmgr2);
                    if (xmlnodeTemplateObjectContext2 != null)
                    {
                        XmlNode xmlnodeTemplateObjectContextID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Context//vl2:ID", nsmgr2);
                        if (xmlnodeTemplateObjectContextID2 != null) xmlnodeTemplateObjectContextID2.InnerText = strRoot;
                    }
                    

                    //Object_ClassID
                    XmlNode xmlnodeTemplateObjectClassID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:ClassID", nsmgr);
                    if (xmlnodeTemplateObjectClassID != null)
                    {
                        xmlnodeTemplateObjectClassID.InnerText = strTempDefname;
                    }
                    XmlNode xmlnodeTemplateObjectClassID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:ClassID", nsmgr2);
                    if (xmlnodeTemplateObjectClassID2 != null)
                    {
                        xmlnodeTemplateObjectClassID2.InnerText = strTempDefname;
                    }

                    //Object_Name
                    XmlNode xmlnodeTemplateObjectName = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Name", nsmgr);
                    if (xmlnodeTemplateObjectName != null)
                    {
                        xmlnodeTemplateObjectName.InnerText = strDescript;
                    }
                    XmlNode xmlnodeTemplateObjectName2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Name", nsmgr2);
                    if (xmlnodeTemplateObjectName2 != null)
                    {
                        xmlnodeTemplateObjectName2.InnerText = strDescript;
                    }
                    //Object_Association_Object_ID
                    XmlNode xmlnodeAssociationNodeID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Association//vl2:Object//vl2:ID", nsmgr);
                    if (xmlnodeAssociationNodeID != null)
                    {
                        // A project whose ToString is blank leaves the template's association ID
                        // as it was; otherwise the ID is the root name or the project's number.
                        if (doc.Project != null && !string.IsNullOrEmpty(doc.Project.ToString.Trim()))
                        {
                            // The searchable file tests for DESIGNPROJECT here while the Others
                            // file uses IsRootProject, so the two association IDs can differ for
                            // the same project.
                            if (doc.Project.TempDefn != null && doc.Project.TempDefn.KeyWord.Trim().ToUpper() == "DESIGNPROJECT")
                            {
                                xmlnodeAssociationNodeID.InnerText = strRoot;
                            }
                            else xmlnodeAssociationNodeID.InnerText = doc.Project.O_projectno.ToString();
                        }
                    }
                    //Object_Association_Object_Context
                    XmlNode xmlnodeAssociationNodeContextID = xmlDoc.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Association//vl2:Object//vl2:Context//vl2:ID", nsmgr);
                    if (xmlnodeAssociationNodeContextID != null)
                    {
                        xmlnodeAssociationNodeContextID.InnerText = strRoot;
                    }
                    XmlNode xmlnodeAssociationNodeID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Association//vl2:Object//vl2:ID", nsmgr2);
                    if (xmlnodeAssociationNodeID2 != null)
                    {
                        if (doc.Project != null && !string.IsNullOrEmpty(doc.Project.ToString.Trim()))
                        {
                            if (VNETConfig.IsRootProject(doc.Project))
                            {
                                xmlnodeAssociationNodeID2.InnerText = strRoot;
                            }
                            else xmlnodeAssociationNodeID2.InnerText = doc.Project.O_projectno.ToString();
                        }
                    }
                    XmlNode xmlnodeAssociationNodeContextID2 = xmlDocOthers.SelectSingleNode("//vl2:Template//vl2:Object//vl2:Association//vl2:Object//vl2:Context//vl2:ID", nsmgr2);
                    if (xmlnodeAssociationNodeContextID2 != null)
                    {
                        xmlnodeAssociationNodeContextID2.InnerText = strRoot;
                    }

                    // Characteritic elements already in the template are removed before new
                    // Characteristic elements are added; nCount is taken first because the list is
                    // indexed while nodes are removed.
                    XmlNodeList childNodes = xmlDoc.SelectNodes("//vl2:Template//vl2:Object//vl2:Characteritic", nsmgr);

                    //ChilkNode:Characteritic

                    if (childNodes != null && childNodes.Count > 0)
                    {
                        int nCount = childNodes.Count;
                        for (int index = 0; index < nCount; index++)
                        {
                            // Each matched node must be a direct child of the Object node, since
                            // RemoveChild throws otherwise and the catch turns that into false;
                            // only the main template is cleared, and the Others template keeps its
                            // own Characteritic elements.
                            xmlnodeTemplateObject.RemoveChild(childNodes[index]);
                        }
                    }
                    
                    XmlElement xmlEleChildRule;
                    XmlElement xmlEleChildRuleName;
                    XmlElement xmlEleChildRuleValue;
                    XmlElement xmlEleChildRule2;
                    XmlElement xmlEleChildRuleName2;
                    XmlElement xmlEleChildRuleValue2;

                    // Attributes are collected without duplicates by AttrData's equality, so an
                    // attribute shared by a project and the document is exported once, at its
                    // first position.
                    List<AttrData> lstAttrData = new List<AttrData>();
                    //导出项目层级下的属性
                    if (bExportPrjAttr)
                    {
                        Project pro2 = doc.Project;
                        // The walk starts at the document's own project and climbs until a null
                        // parent or a project with an empty ToString.
                        while (pro2 != null && !string.IsNullOrEmpty(pro2.ToString))
                        {
                            if (pro2.AttrDataList != null && pro2.AttrDataList.Count > 0)
                            {
                                for (int index = 1; index < pro2.AttrDataList.Count; index++)//!0 是特性ID，不导出
                                {
                                    AttrData tempAttrData = pro2.AttrDataList[index];
                                    if (!lstAttrData.Contains(tempAttrData)) lstAttrData.Add(tempAttrData);
                                }
                            }
                            pro2 = pro2.ParentProject;
                        }
                    }
                    //!文档
                    if (doc.AttrDataList != null && doc.AttrDataList.Count > 0)
                    {
                        // Document attributes follow any project ones, again skipping index 0.
                        for (int index = 1; index < doc.AttrDataList.Count; index++)//!0 是特性ID，不导出
                        {
                            AttrData tempAttrData = doc.AttrDataList[index];
                            if (!lstAttrData.Contains(tempAttrData)) lstAttrData.Add(tempAttrData);
                        }
                    }

                    if (lstAttrData != null && lstAttrData.Count > 0)
                    {
                        foreach (AttrData tempAttrData in lstAttrData)
                        {

                            // Attributes without a template definition have no name to export and
                            // are left out of both files.
                            if (tempAttrData.TempDefn == null)
                            {
                                continue;
                            }

                            // An element is built for each file, but only one of the pair is
                            // appended below; the other stays unattached and is dropped.
                            xmlEleChildRule = xmlDoc.CreateElement("", "Characteristic", nsmgr.LookupNamespace("vl2"));
                            xmlEleChildRuleName = xmlDoc.CreateElement("Name", nsmgr.LookupNamespace("vl2"));
                            xmlEleChildRuleName.InnerText = tempAttrData.TempDefn.Attr_Name;
                            xmlEleChildRuleValue = xmlDoc.CreateElement("Value", nsmgr.LookupNamespace("vl2"));
                            xmlEleChildRuleValue.InnerText = tempAttrData.ToString;

                            xmlEleChildRule.AppendChild(xmlEleChildRuleName);
                            xmlEleChildRule.AppendChild(xmlEleChildRuleValue);

                            xmlEleChildRule2 = xmlDocOthers.CreateElement("", "Characteristic", nsmgr2.LookupNamespace("vl2"));
                            xmlEleChildRuleName2 = xmlDocOthers.CreateElement("Name", nsmgr2.LookupNamespace("vl2"));
                            xmlEleChildRuleName2.InnerText = tempAttrData.TempDefn.Attr_Name;
                            xmlEleChildRuleValue2 = xmlDocOthers.CreateElement("Value", nsmgr2.LookupNamespace("vl2"));
                            xmlEleChildRuleValue2.InnerText = tempAttrData.ToString;

                            xmlEleChildRule2.AppendChild(xmlEleChildRuleName2);
                            xmlEleChildRule2.AppendChild(xmlEleChildRuleValue2);

                            //添加进去
                            if (keyWordList != null && keyWordList.Contains(tempAttrData.TempDefn.KeyWord))
                            {
                                // Only the searchable element takes the keyword as its Name, while
                                // an Others element keeps Attr_Name; for example, Attr_Name
                                // "Drawing title" with KeyWord "TITLE" in the list is written as
                                // Name TITLE in the main file.
                                if (!string.IsNullOrEmpty(tempAttrData.TempDefn.KeyWord))
                                    xmlEleChildRuleName.InnerText = tempAttrData.TempDefn.KeyWord;
                                xmlnodeTemplateObject.AppendChild(xmlEleChildRule);
                                if (!bHaveSearchVec)
                                    bHaveSearchVec = true;
                            }
                            else
                            {
                                xmlnodeTemplateObject2.AppendChild(xmlEleChildRule2);
                                if (!bHaveUnSearchVec)
                                    bHaveUnSearchVec = true;
                            }
                        }
                    }
                }

                // Both outputs land in the document's project folder, and Save overwrites any
                // earlier export of the same document.
                string strFullName = xmlFolder + "\\" + strGuidVNETname;
                string strFullNameOthers = xmlFolder + "\\" + strGuidDocOthersXmlname;

                if (bHaveSearchVec)
                    xmlDoc.Save(strFullName);

                // The main descriptor is saved first, so a failure while saving the Others file
                // leaves the new main file in place while the method returns false.
                if (bHaveUnSearchVec)
                    xmlDocOthers.Save(strFullNameOthers);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public bool DownLoadDocToLocal()
        {
            try
            {
                // The local copy sits in the export folder under the document's plain file name,
                // next to its descriptor XML.
                string sFullName = xmlFolder + "\\" + doc.O_filename;
                // sFullName always ends with the file name, so the guard checks the folder itself,
                // storage and project.
                if (string.IsNullOrEmpty(xmlFolder) || doc.Storage == null || doc.Project == null) return false;

                bool bNeedDownLoad = true;

                // The remote path joins the storage root, the project code and the file name,
                // while the existence check below uses doc.FullPathFile, so both must name the
                // same stored file.
                string strPath = doc.Storage.O_path + "\\" + doc.Project.O_projectcode + "\\" + doc.O_filename;
                // The storage's LocalFTP factory is reused when it is set; otherwise a new
                // FTPFactory is built from the storage.
                FTPFactory pFTPFactory = doc.Storage.LocalFTP;

                if(pFTPFactory == null) pFTPFactory = new FTPFactory(doc.Storage);
                if (pFTPFactory == null) return false;

                // The download runs only when the file exists in storage; otherwise the method
                // fails without touching the local copy.
                if (pFTPFactory.CheckFileIsExit(doc.FullPathFile))
                {
                    if (File.Exists(sFullName))
                    {
                        FileInfo fileInfo = new FileInfo(sFullName);
                        List<string> lstInfo = null;
                        // lstInfo is always null here, so the timestamp comparison never runs and
                        // an existing local copy is downloaded again.
                        if (lstInfo != null && lstInfo.Count > 0)
                        {
                            string sTemp = lstInfo[2];
                            DateTime ftpTime = DateTime.Parse(sTemp.Trim());
                            if (DateTime.Compare(ftpTime, fileInfo.LastWriteTime) == 0)
                                bNeedDownLoad = false;
                        }
                    }

                    if (bNeedDownLoad)
                    {
                        pFTPFactory.download(strPath, sFullName, false);

                        // The download is counted as successful only if the local file exists
                        // afterwards.
                        if (!File.Exists(sFullName)) return false;
                    }
                }
                else
                {
                    // A missing stored file gives false without creating or removing any local
                    // file.
                    return false;
                }
                   
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        #region 事件    

        /// <summary>
        /// Both WriteToXml and DownLoadDocToLocal run; this returns false if either of them fails
        /// or throws.
        /// </summary>
        public bool NewDoc()
        {
            try
            {
                //新建文档
                bool bXml = WriteToXml();
                // The XML step runs before the download and its result is held, so a failed
                // descriptor does not stop the file from being fetched.
                if (!DownLoadDocToLocal() || !bXml) return false;
                
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool UpDate()
        {
            try
            {
                // UpDate performs the same steps as NewDoc; both overwrite existing exports, so
                // calling either on an existing document refreshes its files.
                bool bXml = WriteToXml();
                //修改文档
               if (!DownLoadDocToLocal() || !bXml) return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the local copy of the document and its main descriptor XML; the _Others.xml file
        /// is left in place.
        /// </summary>
        public bool Delete()
        {
            try
            {
                if (doc == null) return false;
                //删除文档
                if (!string.IsNullOrEmpty(xmlFolder) && Directory.Exists(xmlFolder))
                {
                    // The local copy is found by the same folder and file name that
                    // DownLoadDocToLocal writes to.
                    if(File.Exists( xmlFolder + "\\" + doc.O_filename))
                        File.Delete(xmlFolder + "\\" + doc.O_filename);

                    // xmlFolder was read just above, so the cached folder is filled and
                    // xmlFilePath names the same descriptor that WriteToXml saved.
                    if (!string.IsNullOrEmpty(xmlFilePath) && File.Exists(xmlFilePath))
                        File.Delete(xmlFilePath);
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            // True is also returned when the folder is missing and nothing was deleted.
            return true;
        }
        #endregion 
    }
}

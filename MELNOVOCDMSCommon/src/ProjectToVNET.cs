/*
 * Mirrors a project of the program into XML files under a synchronized folder. The folder path is
 * built from the project's ancestor chain and cached. The file name comes from the project's guid,
 * code and description, and the file content from one of two templates in the application's VNET
 * folder. NewProject and Update choose the writer by whether VNETConfig counts the project as a
 * root: root projects go through WriteProjectToXml, others through WriteNodeToXml. Both writers
 * read xmlFolder first, so the folder and its folder.vnet copy exist before any file is saved, and
 * they catch exceptions and report failure as false.
 */
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public class ProjectToVNET
    {
        /// <summary>
        /// Cached result of xmlFolder; null means not yet resolved, while an empty string records a
        /// failed resolution that later reads return as is.
        /// </summary>
        private string mxmlFolder;
        /// <summary>
        /// Cached by xmlFilePath on its first successful read, so later changes to the project's
        /// guid, code or description do not change it.
        /// </summary>
        private string mxmlFilePath;
        Project project = null;
        /// <summary>
        /// Set to true by NewProject for a root project, after the write is attempted and whether
        /// or not it succeeded.
        /// </summary>
        public bool IsNewProject = false;         

        public ProjectToVNET(Project prj)
        {
            project = prj;
        }

        /// <summary>
        /// Resolves the project's folder under the synchronized path on first read, creates it on
        /// disk and caches it.
        /// </summary>
        public string xmlFolder
        {
            get
            {
                if (mxmlFolder == null)
                {                    
                    string tem = VNETConfig.GetSynchronizedPath();
                    // An empty synchronized path yields null without caching anything, so the next
                    // read tries again.
                    if (string.IsNullOrEmpty(tem)) return null;
                    if (!Directory.Exists(tem)) Directory.CreateDirectory(tem);

                    try
                    {
                        // A null project also returns null uncached.
                        if (project == null) return null;

                        // A root project's folder is its project name alone.
                        if (VNETConfig.IsRootProject(project))
                        {
                            mxmlFolder = project.O_projectname;
                        }
                        else
                        {
                            // For any other project the path grows leftward: each ancestor up the
                            // chain is prefixed, using the project name for a root ancestor and
                            // ToString otherwise, until the chain ends or an ancestor has an empty
                            // ToString. Example: project B under A under root R named Rn gives B,
                            // then A\B, then Rn\A\B, and it continues above R if R has a parent.
                            mxmlFolder = project.ToString;
                            Project pro = project.ParentProject;
                            while (pro != null && !string.IsNullOrEmpty(pro.ToString))
                            {
                                if (VNETConfig.IsRootProject(pro))
                                {
                                    mxmlFolder = Path.Combine(pro.O_projectname, mxmlFolder);
                                }
                                else
                                {
                                    mxmlFolder = Path.Combine(pro.ToString, mxmlFolder);
                                }
                                pro = pro.ParentProject;
                            }
                        }

                        // The relative path is placed under the synchronized path and created if
                        // needed.
                        mxmlFolder = Path.Combine(tem, mxmlFolder);
                        if (!Directory.Exists(mxmlFolder)) Directory.CreateDirectory(mxmlFolder);

                        // folder.vnet from the application's VNET folder is copied in once; an
                        // existing copy is kept, and nothing is copied if the source is missing.
                        string sVNETPath = Application.StartupPath + "\\VNET\\folder.vnet";
                        if (File.Exists(sVNETPath))
                        {
                            // Reading xmlFolder here returns the field just set, since mxmlFolder
                            // is no longer null.
                            string sNewVNETPath = xmlFolder + "\\folder.vnet";
                            if (!File.Exists(sNewVNETPath)) 
                                File.Copy(sVNETPath, sNewVNETPath, false);
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any failure caches an empty string, which every caller treats as an
                        // unresolved folder.
                        mxmlFolder = "";
                    }
                }
                return mxmlFolder;
            }
        }


        /// <summary>
        /// Returns null while the project or folder is unresolved; otherwise builds the path once,
        /// with the same name both writers save to.
        /// </summary>
        public string xmlFilePath
        {
            get
            {
                try
                {
                    if (project == null || string.IsNullOrEmpty(xmlFolder)) return null;
                    if (string.IsNullOrEmpty(mxmlFilePath))
                    {
                        // For guid G, code C and description D the result is
                        // <folder>\G_C_D_null.xml.
                        mxmlFilePath = xmlFolder + "\\" + project.O_projguid + "_"+ project.Code + "_"+project.Description + "_null.xml";
                    }
                    return mxmlFilePath;
                }
                catch
                {
                    return null;
                }
            }
        }

        //name = projguid_Projectcode_Projectdescription_null.xml
        //Characteristic 项目特性
        public bool WriteNodeToXml()
        {
            // Fills the node template with this project's identifiers and characteristics and
            // saves it as the project's file.
            try
            {
                // Reading xmlFolder may create the folder; Directory.Exists is false when it
                // resolved to null or empty.
                if (project == null || !Directory.Exists(xmlFolder)) return false;
                XmlDocument xmlDoc = new XmlDocument();
                string strPath = Application.StartupPath;
                string strVNETFilename = strPath + "\\VNET\\node_null.xml";
                // Without the node template nothing is written.
                if (!File.Exists(strVNETFilename)) return false;
                string strGuidVNETname = "";
                string strGuid = "";
                string strProjectno = "";
                string strProjectRootID = "";
                string strTempDefname = "";
                string strPrjGuid = "";
                strGuidVNETname = project.O_projguid + "_" + project.Code + "_" + project.Description + "_null.xml";
                strGuid = project.O_projguid + "_" + project.Code + "_" + project.Description;
                strProjectno = project.O_projectno.ToString();
                // ClassID is the keyword of the project's template definition, or DIRTYPE when it
                // has none.
                strTempDefname = project.TempDefn == null ? "DIRTYPE" : project.TempDefn.KeyWord;
                // The template ID is the file stem with _template appended, for example
                // G_C_D_template.
                strGuid = strGuid + "_template";
                strPrjGuid = project.ToString;
                Project prj = project;
                // Walks from the project itself upward and takes the name of the first root it
                // meets as the context ID; it stays empty if the walk ends first.
                while (prj != null && !string.IsNullOrEmpty(prj.ToString))
                {
                    if (VNETConfig.IsRootProject(prj))
                    {
                        strProjectRootID = prj.O_projectname;
                        break;
                    }
                    prj = prj.ParentProject;
                }
                
                xmlDoc.Load(strVNETFilename);

                //!Name space
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("vl", "http://www.melnovo.com/VNET/eiwm");

                //template
                XmlNode xmlNodeTemplate = xmlDoc.SelectSingleNode("//vl:Template", nsmgr);
                // A template whose Template element is missing or has no children is rejected.
                if (xmlNodeTemplate == null || xmlNodeTemplate.ChildNodes == null || xmlNodeTemplate.ChildNodes.Count <= 0) return false;

                //ID 
                XmlNode xmlnodeTemplateID = xmlDoc.SelectSingleNode("//vl:Template//vl:ID", nsmgr);
                // SelectSingleNode returns the first match in document order, so each // query
                // here takes the first such element anywhere below Template, and the template's
                // layout decides which element that is.
                if (xmlnodeTemplateID != null)
                {
                    xmlnodeTemplateID.InnerText = strGuid;
                }

                //Object
                XmlNode xmlnodeTemplateObject = xmlDoc.SelectSingleNode("//vl:Template//vl:Object", nsmgr);
                // Characteristics are appended to this first vl:Object, so it must exist.
                if (xmlnodeTemplateObject == null || xmlnodeTemplateObject.ChildNodes == null) return false;

                //Object_ID
                XmlNode xmlnodeTemplateObjectID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:ID", nsmgr);
                // The object ID carries the project number as text.
                if (xmlnodeTemplateObjectID != null) xmlnodeTemplateObjectID.InnerText = strProjectno;

                //Object_Context
                XmlNode xmlnodeTemplateObjectContext = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Context", nsmgr);
                if (xmlnodeTemplateObjectContext != null)
                {
                    XmlNode xmlnodeTemplateObjectContextID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Context//vl:ID", nsmgr);
                    // The object's context ID is the root name found by the walk above.
                    if (xmlnodeTemplateObjectContextID != null) xmlnodeTemplateObjectContextID.InnerText = strProjectRootID;
                }

                //Object_ClassID
                XmlNode xmlnodeTemplateObjectClassID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:ClassID", nsmgr);
                if (xmlnodeTemplateObjectClassID != null) xmlnodeTemplateObjectClassID.InnerText = strTempDefname;

                //Object_Name
                XmlNode xmlnodeTemplateObjectName = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Name", nsmgr);
                if (xmlnodeTemplateObjectName != null) xmlnodeTemplateObjectName.InnerText = project.ToString;

                //Object_Association_Object_ID
                XmlNode xmlnodeAssociationNodeID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Association//vl:Object//vl:ID", nsmgr);
                if (xmlnodeAssociationNodeID != null)
                {
                    // Association target: with a parent whose ToString is not blank, a root
                    // project points at the root name and any other project at its parent's
                    // number. Without such a parent it also points at the root name.
                    if (project.ParentProject != null && !string.IsNullOrEmpty(project.ParentProject.ToString.Trim()))
                    {
                        if (VNETConfig.IsRootProject(project))
                        {
                            xmlnodeAssociationNodeID.InnerText = strProjectRootID;
                        }
                        else
                            xmlnodeAssociationNodeID.InnerText = project.ParentProject.O_projectno.ToString();
                    }
                    else
                    {
                        xmlnodeAssociationNodeID.InnerText = strProjectRootID;
                    }
                }

                //Object_Association_Object_Context
                XmlNode xmlnodeAssociationNodeContextID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Association//vl:Object//vl:Context//vl:ID", nsmgr);
                if (xmlnodeAssociationNodeContextID != null)
                {
                    xmlnodeAssociationNodeContextID.InnerText = strProjectRootID;
                }

                //ChilkNode:Characteritic
                if (project.AttrDataList != null && project.AttrDataList.Count > 0)
                {
                    // Index 0 is skipped (the inline note says it holds the characteristic ID and
                    // is not exported), as is any entry without a template definition. Each
                    // remaining entry becomes a Characteristic with Name set to its keyword and
                    // Value to its ToString, appended in list order.
                    for (int index = 1; index < project.AttrDataList.Count; index++)//!0 是特性ID，不导出
                    {
                        AttrData tempAttrData = project.AttrDataList[index];

                        if (tempAttrData.TempDefn == null)
                        {
                            continue;
                        }

                        XmlElement xmlEleChildRule;
                        XmlElement xmlEleChildRuleName;
                        XmlElement xmlEleChildRuleValue;
                        
                        // An empty prefix puts the element in the vl namespace URI with no prefix;
                        // the two-argument calls below give the same namespace.
                        xmlEleChildRule = xmlDoc.CreateElement("", "Characteristic", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleName = xmlDoc.CreateElement("Name", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleName.InnerText = tempAttrData.TempDefn.KeyWord;
                        xmlEleChildRuleValue = xmlDoc.CreateElement("Value", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleValue.InnerText = tempAttrData.ToString;
                        
                        xmlEleChildRule.AppendChild(xmlEleChildRuleName);
                        xmlEleChildRule.AppendChild(xmlEleChildRuleValue);
                        //添加
                        xmlnodeTemplateObject.AppendChild(xmlEleChildRule);
                    }
                }
                
                // Saved under the same name xmlFilePath builds, overwriting any earlier file.
                string strFullName = xmlFolder + "\\" + strGuidVNETname;//!P_projguid_P_projectcode_P_projectdescription_null.xml
                xmlDoc.Save(strFullName);
            }
            catch (System.Exception)
            {
                // Any failure, such as a malformed template or a failed save, returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps as WriteNodeToXml, but with project_null.xml. The class ID is fixed to PLANT,
        /// the object ID and both association IDs carry the project name, the object name is
        /// ToString, and no context ID is set on the object itself.
        /// </summary>
        public bool WriteProjectToXml()
        {
            try
            {
                if (project == null || !Directory.Exists(xmlFolder)) return false;
                XmlDocument xmlDoc = new XmlDocument();
                string strPath = Application.StartupPath;
                string strVNETFilename = strPath + "\\VNET\\project_null.xml";
                if (!File.Exists(strVNETFilename)) return false;
                string strGuidVNETname = "";
                string strGuid = "";
                string strProjectno = "";
                string strTempDefname = "PLANT";
                string strPrjGuid = "";
                strGuidVNETname = project.O_projguid + "_" + project.Code + "_" + project.Description + "_null.xml";
                strGuid = project.O_projguid + "_" + project.Code + "_" + project.Description;
                // Here the project name, not the project number, serves as the object ID.
                strProjectno = project.O_projectname;

                strPrjGuid = project.ToString;
                strGuid = strGuid + "_template";
                xmlDoc.Load(strVNETFilename);

                //!Name space
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("vl", "http://www.melnovo.com/VNET/eiwm");

                //template
                XmlNode xmlNodeTemplate = xmlDoc.SelectSingleNode("//vl:Template", nsmgr);
                // A template whose Template element is missing or has no children is rejected.
                if (xmlNodeTemplate == null || xmlNodeTemplate.ChildNodes == null || xmlNodeTemplate.ChildNodes.Count <= 0) return false;

                //ID 
                XmlNode xmlnodeTemplateID = xmlDoc.SelectSingleNode("//vl:Template//vl:ID", nsmgr);
                if (xmlnodeTemplateID != null)
                {
                    xmlnodeTemplateID.InnerText = strGuid;
                }

                //Object
                XmlNode xmlnodeTemplateObject = xmlDoc.SelectSingleNode("//vl:Template//vl:Object", nsmgr);
                // Characteristics are appended to the first vl:Object below Template, so it must
                // exist.
                if (xmlnodeTemplateObject == null || xmlnodeTemplateObject.ChildNodes == null) return false;

                //Object_ID
                XmlNode xmlnodeTemplateObjectID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:ID", nsmgr);
                if (xmlnodeTemplateObjectID != null) xmlnodeTemplateObjectID.InnerText = strProjectno;

                //Object_ClassID
                XmlNode xmlnodeTemplateObjectClassID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:ClassID", nsmgr);
                if (xmlnodeTemplateObjectClassID != null) xmlnodeTemplateObjectClassID.InnerText = strTempDefname;

                //Object_Name
                XmlNode xmlnodeTemplateObjectName = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Name", nsmgr);
                if (xmlnodeTemplateObjectName != null) xmlnodeTemplateObjectName.InnerText = strPrjGuid;

                //Object_Association_Object_ID
                XmlNode xmlnodeAssociationNodeID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Association//vl:Object//vl:ID", nsmgr);
                if (xmlnodeAssociationNodeID != null)
                {
                    // The association points back at the project's own name.
                    xmlnodeAssociationNodeID.InnerText = strProjectno;
                }

                //Object_Association_Object_Context
                XmlNode xmlnodeAssociationNodeContextID = xmlDoc.SelectSingleNode("//vl:Template//vl:Object//vl:Association//vl:Object//vl:Context//vl:ID", nsmgr);
                if (xmlnodeAssociationNodeContextID != null)
                {
                    xmlnodeAssociationNodeContextID.InnerText = strProjectno;
                }

                //ChilkNode:Characteritic
                if (project.AttrDataList != null && project.AttrDataList.Count > 0)
                {
                    // Characteristics are exported exactly as in WriteNodeToXml, skipping index 0
                    // and entries without a template definition.
                    for (int index = 1; index < project.AttrDataList.Count; index++)//!0 是特性ID，不导出
                    {
                        AttrData tempAttrData = project.AttrDataList[index];

                        if (tempAttrData.TempDefn == null)
                        {
                            continue;
                        }

                        XmlElement xmlEleChildRule;
                        XmlElement xmlEleChildRuleName;
                        XmlElement xmlEleChildRuleValue;

                        xmlEleChildRule = xmlDoc.CreateElement("Characteristic", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleName = xmlDoc.CreateElement("Name", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleName.InnerText = tempAttrData.TempDefn.KeyWord;
                        xmlEleChildRuleValue = xmlDoc.CreateElement("Value", nsmgr.LookupNamespace("vl"));
                        xmlEleChildRuleValue.InnerText = tempAttrData.ToString;

                        xmlEleChildRule.AppendChild(xmlEleChildRuleName);
                        xmlEleChildRule.AppendChild(xmlEleChildRuleValue);
                        //添加
                        xmlnodeTemplateObject.AppendChild(xmlEleChildRule);
                    }
                }

                // Saved under the same name xmlFilePath builds, overwriting any earlier file.
                string strFullName = xmlFolder + "\\" + strGuidVNETname;
                xmlDoc.Save(strFullName);
            }
            catch (System.Exception)
            {
                // Any failure, such as a malformed template or a failed save, returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// A root project is written with the project template and flagged as new; other projects
        /// use the node template. This returns false when the folder or file path does not resolve
        /// or the write fails.
        /// </summary>
        public bool NewProject()
        {
            try
            {
                // Reading xmlFolder resolves and creates the folder before xmlFilePath is built,
                // and both must succeed before anything is written.
                if (project == null || string.IsNullOrEmpty(xmlFolder) || string.IsNullOrEmpty(xmlFilePath)) return false;

                if (VNETConfig.IsRootProject(project))
                {
                    bool bXml = WriteProjectToXml();
                    // The flag is set before the result is checked, so it stays true even when the
                    // write returned false.
                    IsNewProject = true;
                    if (!bXml) return false;
                }
                else
                {
                    // Non-root projects use the node template and leave IsNewProject unchanged.
                    if (!WriteNodeToXml()) return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rewrites the project's file with the same template choice as NewProject but never
        /// touches IsNewProject. Because both writers overwrite the file, calling this before
        /// NewProject also creates it.
        /// </summary>
        public bool Update()
        {
            try
            {
                // Same preconditions as NewProject: the project, folder and file path must all
                // resolve.
                if (project == null || string.IsNullOrEmpty(xmlFolder) || string.IsNullOrEmpty(xmlFilePath)) return false;
                if (VNETConfig.IsRootProject(project))
                {
                    if (!WriteProjectToXml()) return false;
                }
                else
                {
                    if (!WriteNodeToXml()) return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}

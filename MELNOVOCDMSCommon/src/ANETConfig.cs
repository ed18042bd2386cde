/*
 * Reads synchronization settings from an XML file once, on first successful access, and decides
 * whether a server object should be synchronized. Every public property goes through LoadConfig.
 * After one successful parse, the loaded flag makes later calls return at once; a failed load is
 * tried again on the next access. IsObjectNeedToSyn reads the condition and filter lists through
 * those properties, so calling it is enough to trigger loading. Parsed lists and the class map
 * stay in fields for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public class ANETConfig
    {
        /// <summary>
        /// Path given to the constructor; LoadConfig reports failure instead of throwing when it is
        /// null, empty or names a file that does not exist.
        /// </summary>
        private string xmlFilePath;
        /// <summary>
        /// Set only after the whole file has been parsed without an exception; until then every
        /// property access reads the file again.
        /// </summary>
        private bool bLoaded = false;//是否读取配置标志
        private List<string> synConditionList = null;//添加的同步操作列表
        private List<string> synFilterList = null;//排除于同步操作列表
        /// <summary>
        /// Keys are the upper-cased, trimmed Type texts and values are TypeMap objects; stays null
        /// when the file has no usable ClassMap entries.
        /// </summary>
        private Hashtable hClassMap = null;//ClassMap配置表        

        public ANETConfig(string filePath)
        {
            xmlFilePath = filePath;
        }

        /// <summary>
        /// 读取同步操作配置
        /// </summary>
        /// <returns>true为读取成功</returns>
        private bool LoadConfig()
        {
            try
            {
                if (bLoaded)
                    return true;
                // A missing path or file returns false without setting the loaded flag, so a file
                // that appears later is read on a later access.
                if (string.IsNullOrEmpty(xmlFilePath)
                    || !File.Exists(xmlFilePath))
                { 
                    return false;
                }
                
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(xmlFilePath);

                //同步条件
                XmlNode noAContainer = doc.SelectSingleNode("/CDMS/ANETDI_SynCondition");
                // Conditions and filters share one container: SynCon children feed the condition
                // list and Filter children feed the filter list. Entries with empty text are
                // skipped, and each list is created only when its first entry is found, so it
                // stays null when there are none.
                if (noAContainer != null && noAContainer.ChildNodes != null && noAContainer.ChildNodes.Count > 0)
                {
                    XmlNodeList noAList = noAContainer.SelectNodes("SynCon");
                    if (noAList != null && noAList.Count > 0)
                    {
                        foreach (XmlNode noA in noAList)
                        {
                            if (string.IsNullOrEmpty(noA.InnerText))
                                continue;

                            if (synConditionList == null)
                                synConditionList = new List<string>();

                            if (!synConditionList.Contains(noA.InnerText.Trim()))
                                synConditionList.Add(noA.InnerText);
                        }
                    }
                }
                //FilterList
                if (noAContainer != null && noAContainer.ChildNodes != null && noAContainer.ChildNodes.Count > 0)
                {
                    XmlNodeList noAList = noAContainer.SelectNodes("Filter");
                    if (noAList != null && noAList.Count > 0)
                    {
                        foreach (XmlNode noA in noAList)
                        {
                            if (string.IsNullOrEmpty(noA.InnerText))
                                continue;

                            if (synFilterList == null)
                                synFilterList = new List<string>();

                            if (!synFilterList.Contains(noA.InnerText.Trim()))
                                synFilterList.Add(noA.InnerText);
                        }
                    }
                }
                //读取ANET同步模板匹配表
                XmlNode mapContainer = doc.SelectSingleNode("/CDMS/ClassMap");
                // Each ClassMap child needs non-empty Type and Class children or it is skipped.
                // The Type text is upper-cased and trimmed to form the key, so " doc " and "DOC"
                // share one entry, and when two children give the same key the first one is kept.
                if (mapContainer != null && mapContainer.ChildNodes != null && mapContainer.ChildNodes.Count > 0)
                {                    
                    foreach (XmlNode mapNode in mapContainer.ChildNodes)
                    {
                        //解析DBSoruce类型:Type
                        XmlNode typeNode = mapNode.SelectSingleNode("Type");
                        //解析DBSource匹配模板名：Class
                        XmlNode classNode = mapNode.SelectSingleNode("Class");
                        //解析模板属性参数：Property
                        XmlNodeList propertyNode = mapNode.SelectNodes("Property");
                        if (typeNode == null || classNode == null ||
                            string.IsNullOrEmpty(typeNode.InnerText) ||
                            string.IsNullOrEmpty(classNode.InnerText))
                            continue;

                        TypeMap map = new TypeMap();
                        map.Type = typeNode.InnerText.ToUpper().Trim();
                        map.ClassID = classNode.InnerText.Trim();

                        if (hClassMap == null)
                            hClassMap = new Hashtable();
                        if (!hClassMap.Contains(map.Type))
                            hClassMap.Add(map.Type, map);
                    }
                }

            }
            catch 
            {
                return false;
            }

            bLoaded = true;
            return true;
        }

        /// <summary>
        /// //返回添加的同步操作列表
        /// </summary>
        public List<string> SynConditionList
        {
            get
            {
                // Both list getters return null instead of an empty list, whether loading failed
                // or the file had no entries, so callers need to test only for null.
                if (!LoadConfig())
                    return null;

                if (synConditionList == null || synConditionList.Count <= 0)
                    return null;

                return synConditionList;
            }
        }

        /// <summary>
        /// //返回排除于同步操作列表
        /// </summary>
        public List<string> SynFilterList
        {
            get
            {
                if (!LoadConfig())
                    return null;

                if (synFilterList == null || synFilterList.Count <= 0)
                    return null;

                return synFilterList;
            }
        }

        /// <summary>
        /// //返回ANET模板与对象类型对应表
        /// </summary>
        public Hashtable ClassMapTable
        {
            get
            {
                // Returns null whenever loading fails, even if a table was assigned through the
                // setter.
                if (!LoadConfig())
                    return null;

                return hClassMap;
            }
            // A table assigned before the first successful load is kept: LoadConfig adds the
            // file's entries to it and leaves keys already present untouched.
            set { hClassMap = value; }
        }

        /// <summary>
        /// 校验是否满足同步要求
        /// </summary>
        /// <returns>true</returns>
        public bool IsObjectNeedToSyn(object obj)
        { 
            // Only Project and Doc objects can pass; anything else, null included, returns false.
            // With no condition and no filter entries, everything passes. The condition branch
            // sets the flag to true whether or not conditions exist, so only filters can reject an
            // object. Filters are tested only against a Doc's file name, so a Project that gets
            // this far always returns true.
            try
            {
                if(obj == null)
                    return false;
                if(!(obj is MELNOVO.CDMS.Server.Project) && !(obj is MELNOVO.CDMS.Server.Doc))
                    return false;
                MELNOVO.CDMS.Server.Project pro = null;
                MELNOVO.CDMS.Server.Doc doc = null;
                if (obj is MELNOVO.CDMS.Server.Project)
                    pro = (MELNOVO.CDMS.Server.Project)obj;
                else if (obj is MELNOVO.CDMS.Server.Doc)
                    doc = (MELNOVO.CDMS.Server.Doc)obj;

                //无配置则全部同步
                if ((SynConditionList == null || SynConditionList.Count <= 0) &&
                    (SynFilterList == null || SynFilterList.Count <= 0))
                {
                    return true;
                }

                bool bFlag = false;
                //校验“SynCon”：1 当没有添加条件时 全部同步 2 当有添加条件时，检查是否匹配
                if (SynConditionList != null && SynConditionList.Count > 0)
                {
                    //接口暂不支持,全部置为true
                    bFlag = true;
                }
                else
                {
                    bFlag = true;
                }
                //校验“Filter”：1 如有匹配项 则清除 2 若无 则检查是否匹配 3 若无则返回true
                if (bFlag)
                {   
                    if (SynFilterList != null && SynFilterList.Count > 0)
                    {
                        foreach(string filter in SynFilterList)
                        {
                            if(string.IsNullOrEmpty(filter))
                                continue;
                            // Only entries with "*" take effect. "*" matches any run of characters,
                            // every other character matches itself, and the whole name must match.
                            // Example: "*.tmp" matches names ending in ".tmp".
                            if(!filter.Contains("*"))
                                continue;

                            // Example: the filter "rep*" becomes ^rep.*$, which matches
                            // "report.doc" but not "old_rep". Other regex characters such as "."
                            // are escaped first, and the match is case-sensitive.
                            Regex r = new Regex("^" + Regex.Escape(filter).Replace(@"\*", ".*") + "$");
                            if (doc != null)
                            {
                                if (r.IsMatch(doc.O_filename))
                                {
                                    // The first matching filter excludes the document and ends the
                                    // loop.
                                    bFlag = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        return true;
                }
                else
                {                
                    return false;
                }

                
                return bFlag;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }//end
    }
}

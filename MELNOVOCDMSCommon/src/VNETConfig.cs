/*
 * Reads sync settings from CDMSServerSynchr.xml in the application's startup folder, and writes
 * back one timestamp. Apart from IsRootProject, each method loads the file itself into a new
 * XmlDocument and selects one element under a CDMS element by XPath. It then converts that
 * element's text, falling back to a fixed default when the file or element is missing or any
 * exception is thrown. The four string getters cache their first result in static fields. The
 * timestamp, batch path, sleep value and both flags re-read the file on every call.
 * WriteLastUpdateTime updates the element that GetLastUpdateTime reads, and IsRootProject decides
 * from a Project's fields alone.
 */
using System;
using MELNOVO.CDMS.Server;
using System.Windows.Forms;

using System.Xml;
using System.IO;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 修改同步数据的参数类
    /// </summary>
    public class VNETConfig
    {
        /// <summary>
        /// These are the caches for the four cached getters. Null means not yet read, while an
        /// empty string is a cached result meaning the element was absent or empty.
        /// </summary>
        private static String mSynchronizedPath;
        private static String mSynchronizedUserName;
        private static String mSynchronizedUserPw;
        private static String mSynchronizedXmlDocPath;

        /// <summary>
        /// 获取同步数据的目录
        /// </summary>
        public static string GetSynchronizedPath()
        {
            // Cached after the first successful read, even when the value is empty, so later
            // edits to the file are not seen until restart. The early
            // return on a missing file skips the cache, so that case is re-checked on every call.
            if (mSynchronizedPath == null)
            {
                String uploadPath = "";
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With the resolver cleared, Load does not fetch external DTDs or entities
                    // that the file refers to.
                    xmlDoc.XmlResolver = null;
                    String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                    if (!System.IO.File.Exists(Path)) { return uploadPath; }
                    xmlDoc.Load(Path);

                    // SelectSingleNode returns the first SynDirectory child of any CDMS element in
                    // document order. InnerText joins all descendant text and is not trimmed, so
                    // whitespace around the path in the file stays in the result.
                    XmlNode node = xmlDoc.SelectSingleNode("//CDMS/SynDirectory");
                    if (node != null)
                        uploadPath = node.InnerText;
                }
                catch (Exception ex)
                {
                    return uploadPath;
                }
                mSynchronizedPath = uploadPath;
            }
            return mSynchronizedPath;
        }

        /// <summary>
        /// 获取操作目录文件权限的用户
        /// </summary>
        public static string GetSynchronizedUserName()
        {
            // Cached the same way as the sync folder: a read error returns empty without caching.
            if (mSynchronizedUserName == null)
            {
                String Name = "";
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                    if (!System.IO.File.Exists(Path)) { return Name; }
                    xmlDoc.Load(Path);

                    XmlNode node = xmlDoc.SelectSingleNode("//CDMS/SynUser/Name");
                    if (node != null)
                        Name = node.InnerText;
                }
                catch (Exception ex)
                {
                    return Name;
                }
                mSynchronizedUserName = Name;
            }
            return mSynchronizedUserName;
        }

        /// <summary>
        /// 获取操作目录文件权限的用户密码
        /// </summary>
        public static string GetSynchronizedUserPw()
        {
            // This follows the same cache rule as the user name, and the value is the raw,
            // untrimmed element text.
            if (mSynchronizedUserPw == null)
            {
                String Name = "";
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                    if (!System.IO.File.Exists(Path)) { return Name; }
                    xmlDoc.Load(Path);

                    XmlNode node = xmlDoc.SelectSingleNode("//CDMS/SynUser/PassWord");
                    if (node != null)
                        Name = node.InnerText;
                }
                catch (Exception ex)
                {
                    return Name;
                }
                mSynchronizedUserPw = Name;
            }
            return mSynchronizedUserPw;
        }

        /// <summary>
        /// 获取生成的XML文件目录
        /// </summary>
        public static string GetSynchronizedXmlDocPath()
        {
            // Cached like the sync folder; a missing or unreadable file returns empty without
            // caching.
            if (mSynchronizedXmlDocPath == null)
            {
                String uploadXmlPath = "";
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                    if (!System.IO.File.Exists(Path)) { return uploadXmlPath; }
                    xmlDoc.Load(Path);

                    XmlNode node = xmlDoc.SelectSingleNode("//CDMS/SynXmlDirectory");
                    if (node != null)
                        uploadXmlPath = node.InnerText;
                }
                catch (Exception ex)
                {
                    return uploadXmlPath;
                }
                mSynchronizedXmlDocPath = uploadXmlPath;
            }
            return mSynchronizedXmlDocPath;
        }

        /// <summary>
        /// 获取系统最后一次执行生成XML文件的时间
        /// </summary>
        public static DateTime GetLastUpdateTime()
        {
            // This value is returned unchanged when the file, element or text is missing, or when
            // parsing below fails.
            DateTime lastUpdateTime = DateTime.Parse("1900-1-1 0:00:00");
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return lastUpdateTime; }
                xmlDoc.Load(Path);

                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/LastUpdateTime");
                if (node != null)
                {
                    String xmlLastUpdateTime = node.InnerText.Trim();
                    if (!String.IsNullOrEmpty(xmlLastUpdateTime))
                    {
                        // DateTime.Parse uses the current culture, as does the date.ToString()
                        // written by WriteLastUpdateTime. Text it cannot parse throws
                        // FormatException, and the catch then returns the fallback value.
                        lastUpdateTime = DateTime.Parse(xmlLastUpdateTime);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return lastUpdateTime;
        }

        /// <summary>
        /// 写入执行时间
        /// </summary>
        public static Boolean WriteLastUpdateTime(DateTime date)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return false; }
                xmlDoc.Load(Path);

                // If the LastUpdateTime element is missing, nothing changes, but the file is still
                // saved and true is returned, so true does not prove the time was stored.
                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/LastUpdateTime");
                if (node != null)
                {
                    // The default ToString format keeps whole seconds only, so a value read back
                    // by GetLastUpdateTime loses its fractional part.
                    node.InnerText = date.ToString();
                }
                // Save rewrites the whole file. A locked or read-only file throws, and the method
                // returns false.
                xmlDoc.Save(Path);
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Unlike the cached getters, this re-reads the file on each call. It returns the untrimmed
        /// text of the ProjectCreateBat element, or empty.
        /// </summary>
        public static String GetProjectCreateBatPath()
        {
            String ProjectCreateBatPath = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return ProjectCreateBatPath; }
                xmlDoc.Load(Path);


                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/ProjectCreateBat");
                if (node != null)
                    ProjectCreateBatPath = node.InnerText;
            }
            catch (Exception ex)
            {
            }
            return ProjectCreateBatPath;
        }

        public static int SleepTime()
        {
            // This default is kept when the file or element is missing. int.Parse accepts
            // surrounding whitespace, but text such as "10s" or an empty element throws, and the
            // catch leaves 10000 in place.
            int SleepTime = 10000;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return SleepTime; }
                xmlDoc.Load(Path);


                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/SleepTime");
                if (node != null)
                    SleepTime = int.Parse(node.InnerText);
            }
            catch (Exception ex)
            {
            }
            return SleepTime;
        }

        /// <summary>
        /// 是否同步数据
        /// </summary>
        public static bool IsSynchronized()
        {
            bool IsSynchronizedData = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return IsSynchronizedData; }
                xmlDoc.Load(Path);
    
                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/Synchronized");
                if (node != null)
                {
                    string IsSynchronizedDataStr = node.InnerText;
                    // Only the word true counts, in any letter case and with surrounding
                    // whitespace; for example, " True " trims and lowers to "true". Values such as
                    // "1" or "yes", or a missing element, give false.
                    if (IsSynchronizedDataStr.Trim().ToLower() == "true")
                    {
                        IsSynchronizedData = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return IsSynchronizedData;
        }

        /// <summary>
        /// 是否继承项目属性
        /// </summary>
        public static bool IsInheritProjectAttr()
        {
            // This flag is parsed with the same rule as IsSynchronized, from the IsInheritAttr
            // element.
            bool IsInheritProjectAttr = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                String Path = System.Windows.Forms.Application.StartupPath + "\\CDMSServerSynchr.xml";
                if (!System.IO.File.Exists(Path)) { return IsInheritProjectAttr; }
                xmlDoc.Load(Path);

                XmlNode node = xmlDoc.SelectSingleNode("//CDMS/IsInheritAttr");
                if (node != null)
                {
                    string IsInheritProjectAttrStr = node.InnerText;
                    if (IsInheritProjectAttrStr.Trim().ToLower() == "true")
                    {
                        IsInheritProjectAttr = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return IsInheritProjectAttr;
        }

        /// <summary>
        /// 判断项目是否是根项目
        /// </summary>
        public static bool IsRootProject(Project project)
        {
            // Any one condition makes the project a root: parent number 0, no parent object, or a
            // template whose keyword is DESIGNPROJECT after trimming and uppercasing. For example,
            // parent number 7 with a parent set and keyword " designProject " still returns true.
            // A null project, or a TempDefn whose KeyWord is null, throws instead of returning
            // false.
            if ((project.O_parentno == 0) || (project.ParentProject == null)
                || (project.TempDefn != null && project.TempDefn.KeyWord.Trim().ToUpper() == "DESIGNPROJECT"))
                return true;
            else
                return false;
        }
    }

}

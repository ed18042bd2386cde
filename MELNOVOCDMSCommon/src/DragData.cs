/*
 * Packs Project and Doc objects into an encrypted XML string for a drag operation, and turns such
 * a string back into objects. The object-list constructors feed XmlData. It writes one Object
 * element per item with its source code, keyword and the stored user credentials, wraps them in a
 * CDMS/DragData root and encrypts the whole string. The string constructors decrypt their input at
 * once, and ObjList parses it. For each entry it picks a DBSource, logs in when needed and looks
 * the object up by keyword. Each property keeps its result in the field it fills, so later reads
 * return that first result.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using System.Xml;
using System.Net;
using System.Security;

namespace MELNOVO.CDMS.Common
{
    public class DragData
    {
        /// <summary>
        /// ObjList uses this source for every entry; only when it is null is each entry's source
        /// looked up in dbSourceList.
        /// </summary>
        private DBSource dbSource = null;
        private List<Object> objList = null;
        /// <summary>
        /// Holds plain XML after the string constructors decrypt it, or encrypted XML once XmlData
        /// has built it; empty means nothing has been received or built yet.
        /// </summary>
        private String xmlData = "";
        /// <summary>
        /// Candidate sources for GetDBSourceByGUID; only the constructor taking a list sets it.
        /// </summary>
        private List<DBSource> dbSourceList = null;

        // user code and password
        private String mUserCode = "";
        private String mUserPwd = "";

        public DragData(List<Object> objectList, DBSource dbs)
        {
            objList = objectList;
            dbSource = dbs;
        }
        /// <summary>
        /// Only this constructor sets credentials; with the two-argument object constructor the
        /// UserCode and UserPwd attributes are written as empty strings.
        /// </summary>
        public DragData(List<Object> objectList, DBSource dbs,String usercode, String pwd)
        {
            objList = objectList;
            dbSource = dbs;
            mUserCode = usercode;
            mUserPwd = pwd;
        }
        public DragData(String xmlStr, DBSource dbs)
        {
            // The input is expected in the encrypted form that XmlData produces; decrypting once
            // here lets ObjList parse plain XML.
            xmlData = MELNOVO.CDMS.Server.CDMS.cryptoStr.Decrypting(xmlStr);
            dbSource = dbs;
        }

        public DragData(String xmlStr, List<DBSource> dbsList)
        {
            xmlData = MELNOVO.CDMS.Server.CDMS.cryptoStr.Decrypting(xmlStr);
            dbSourceList = dbsList;   
        }

        //XML数据，拖拽时
        public String XmlData
        {
            get 
            {
                try
                {
                    // Builds only on the first read; a non-empty xmlData, whether received or
                    // built earlier, is returned unchanged.
                    if (String.IsNullOrEmpty(xmlData))
                    {
                        String strRootFmt = "<CDMS><DragData>{0}</DragData></CDMS>";
                        String strChildFmt = "<Object DBSourceGUID=\"{0}\" KeyWord=\"{1}\" UserCode=\"{2}\" UserPwd = \"{3}\" />";

                        String objsXML = "";
                        if (objList != null && objList.Count > 0)
                        {
                            foreach (Object obj in objList)
                            {
                                String DBSourceGuid = "";
                                String KeyWord = "";
                                // Only Project and Doc are recognised; any other type leaves both
                                // values empty and is skipped below.
                                if (obj is Project)
                                {
                                    DBSourceGuid = (obj as Project).dBSource.DBSourceCode;
                                    KeyWord = (obj as Project).KeyWord;
                                }
                                else if (obj is Doc)
                                {
                                    DBSourceGuid = (obj as Doc).dBSource.DBSourceCode;
                                    KeyWord = (obj as Doc).KeyWord;
                                }
                                // Items with no source code or no keyword produce no element.
                                if (String.IsNullOrEmpty(DBSourceGuid) || String.IsNullOrEmpty(KeyWord))
                                    continue;
                                // Elements are joined with no separator, so two items give <Object
                                // .../><Object .../> inside DragData.
                                if (String.IsNullOrEmpty(objsXML))
                                {
                                    objsXML = String.Format(strChildFmt,
                                        SecurityElement.Escape(DBSourceGuid), 
                                        SecurityElement.Escape(KeyWord),
                                        SecurityElement.Escape(mUserCode),
                                        SecurityElement.Escape(mUserPwd));
                                }
                                else
                                {
                                    objsXML += String.Format(strChildFmt,
                                        SecurityElement.Escape(DBSourceGuid), 
                                        SecurityElement.Escape(KeyWord),
                                        SecurityElement.Escape(mUserCode),
                                        SecurityElement.Escape(mUserPwd));
                                }
                            }
                            // If no item qualified, xmlData stays empty and the getter returns "",
                            // so callers can test for an empty result.
                            if (!String.IsNullOrEmpty(objsXML))
                            {
                                xmlData = String.Format(strRootFmt, objsXML);
                            }
                        }
                        // The stored value becomes the encrypted form, so later reads return it
                        // without building again.
                        if (!String.IsNullOrEmpty(xmlData))
                        {
                            xmlData = MELNOVO.CDMS.Server.CDMS.cryptoStr.Encrypting(xmlData);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                return xmlData; 
            }
        }

        //Object列表
        public List<Object> ObjList
        {
            get 
            {
                try
                {
                    // Parses only while the list is null or empty, so an object-list constructor's
                    // list is returned directly and a parsed list is reused.
                    if (objList == null || objList.Count <= 0)
                    {
                        if (!String.IsNullOrEmpty(xmlData))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(xmlData);
                            // Selects only Object elements directly under /CDMS/DragData, which is
                            // the layout XmlData writes.
                            XmlNodeList objNodeList = xmlDoc.SelectNodes("/CDMS/DragData/Object");
                            if (objNodeList != null && objNodeList.Count > 0)
                            {
                                foreach (XmlNode objNode in objNodeList)
                                {
                                    try
                                    {
                                        // A missing attribute throws here; the per-node catch logs
                                        // it and goes on to the next element, so one bad entry
                                        // does not drop the others.
                                        String DBSourceGuid = objNode.Attributes["DBSourceGUID"].Value;
                                        String KeyWord = objNode.Attributes["KeyWord"].Value;
                                        // A fixed dbSource takes precedence over the identifier in
                                        // the XML; only without one is the list searched.
                                        DBSource tempDBSource = dbSource;
                                        if (dbSource == null)
                                        {
                                            tempDBSource = GetDBSourceByGUID(DBSourceGuid);
                                        }
                                        if (!String.IsNullOrEmpty(DBSourceGuid) && !String.IsNullOrEmpty(KeyWord) && tempDBSource != null)
                                        {
                                            // Logs in with the credentials carried in the element
                                            // only when the source is not logged in yet; if those
                                            // attributes are missing, the entry is logged and
                                            // skipped.
                                            if (!tempDBSource.IsLogin)
                                            {
                                                tempDBSource.Login(objNode.Attributes["UserCode"].Value, objNode.Attributes["UserPwd"].Value, Dns.GetHostName());
                                            }
                                            object obj = tempDBSource.GetObjectByKeyWord(KeyWord);
                                            if (obj != null)
                                            {
                                                if (objList == null)
                                                    objList = new List<Object>();
                                                // Entries that resolve to an object already in the
                                                // list, as judged by Contains, are added only once.
                                                if (!objList.Contains(obj))
                                                    objList.Add(obj);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    { 
                                        MELNOVO.CDMS.Server.CDMS.Write("Class: DragData " + ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                { 
                }
                // Can be null when no string was given or no entry could be resolved.
                return objList; 
            }
        }

        /// <summary>
        /// Matches case-insensitively against either GUID or DBSourceCode, because XmlData writes
        /// DBSourceCode into the DBSourceGUID attribute; the first match wins, and an empty guid or
        /// empty list gives null.
        /// </summary>
        private DBSource GetDBSourceByGUID(String guid)
        {
            if (String.IsNullOrEmpty(guid) || dbSourceList == null || dbSourceList.Count <= 0)
                return null;
            foreach (DBSource dbs in dbSourceList)
            {
                if (dbs.GUID.ToLower() == guid.ToLower() || dbs.DBSourceCode.ToLower() == guid.ToLower())
                {
                    return dbs;
                }
            }
            return null;
        }
    }
}

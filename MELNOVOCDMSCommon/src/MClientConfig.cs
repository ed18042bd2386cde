/*
 * Reads client settings from an XML file whose path is given to the constructor: a poll interval,
 * a run status and the data sources the client managed to log into. XmlDoc loads the file once,
 * and every other property reads through it, so a missing file leaves all of them at their
 * defaults. SleepTime and MClientStatus keep what they parse. DBSourceList contacts each
 * configured server, logs into the matching data sources and keeps the ones that succeed. The
 * status setter writes a Status element back to the same file only when none exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MELNOVO.CDMS.Common
{
    public class MClientConfig : CDMSConfig
    {
        #region 构造函数
        public MClientConfig(String fPath):base(fPath)
        {

        }
        #endregion

        #region 属性
        /// <summary>
        /// The document is loaded on first access and kept. A missing file returns null and is
        /// tried again on the next read, while malformed XML makes Load throw to whichever property
        /// touched it first.
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                if (xmlDoc == null && !String.IsNullOrEmpty(filePath))
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(filePath);
                        xmlDoc = doc;
                    }
                }

                return xmlDoc;
            }
        }
        private List<MELNOVO.CDMS.Server.DBManager> dbmList = null;
        private XmlDocument xmlDoc = null;
        private UInt64 uSleepTime = 0;
        public UInt64 SleepTime
        {
            get
            {
                // A stored zero means not read yet. A missing or empty node, or text that does not
                // parse, returns 1000 without storing it, because TryParse writes 0 on failure, so
                // the file is read again next time. Text "500" stores 500 for later reads, while
                // "0" returns 0 but is re-read on each call.
                if ((uSleepTime == 0) && (XmlDoc != null))
                {
                    XmlNode node = XmlDoc.SelectSingleNode("//CDMS/MClient/SleepTime");
                    if (node == null || String.IsNullOrEmpty(node.InnerText))
                        return 1000;
                    else if (UInt64.TryParse(node.InnerText, out uSleepTime))
                        return uSleepTime;
                    else return 1000;
                }
                return uSleepTime;
            }
        }

        private enMClientStatus mStatus = enMClientStatus.Normal;
        public enMClientStatus MClientStatus
        {
            get
            {
                // Normal doubles as not-yet-read. The text is trimmed and lowercased, so " PAUSE "
                // gives Pause, and that value is kept for later reads. Empty or unknown text
                // leaves Normal and the file is consulted again on the next read.
                if (mStatus == enMClientStatus.Normal && XmlDoc!=null)
                {
                    XmlNode node = XmlDoc.SelectSingleNode("//CDMS/MClient/Status");
                    if (node == null || String.IsNullOrEmpty(node.InnerText))
                        return mStatus;
                    else if (node.InnerText.Trim().ToLower() == "run")
                    {
                        mStatus = enMClientStatus.Run;
                    }
                    else if (node.InnerText.Trim().ToLower() == "pause")
                    {
                        mStatus = enMClientStatus.Pause;
                    }
                    else if (node.InnerText.Trim().ToLower() == "stop")
                    {
                        mStatus = enMClientStatus.Stop;
                    }
                }
                return mStatus;
            }
            set
            {
                // The value is stored before the try, so the in-memory status holds even when
                // writing the file fails and the exception is swallowed.
                mStatus = value;
                try
                {
                    if (XmlDoc != null)
                    {
                        XmlNode mNode = XmlDoc.SelectSingleNode("//CDMS/MClient");
                        // An existing Status element is left untouched; only a missing one under
                        // MClient is created, so once the file has a status the setter changes
                        // memory alone.
                        XmlNode typeNode = XmlDoc.SelectSingleNode("/CDMS/MClient/Status");
                        if (typeNode == null)
                        {

                            if (mNode != null)
                            {
                                String sTemp = "run";
                                // Normal and Run both write "run"; the capitalised Pause and Stop
                                // still match in the getter because it lowercases.
                                switch (mStatus)
                                {
                                    case enMClientStatus.Pause:
                                        sTemp = "Pause";
                                        break;
                                    case enMClientStatus.Stop:
                                        sTemp = "Stop";
                                        break;
                                }
                                typeNode = XmlDoc.CreateElement("Status");
                                typeNode.InnerText = sTemp;
                                if (typeNode != null)
                                    mNode.AppendChild(typeNode);

                                XmlDoc.Save(FilePath);
                            }
                        }

                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private List<MELNOVO.CDMS.Server.DBSource> dbsList = null;
        public List<MELNOVO.CDMS.Server.DBSource> DBSourceList
        {
            get
            {
                try
                {
                    // Only a non-empty list is reused. The list is created on the first successful
                    // login, so if no login succeeds the result is null and every later read
                    // repeats the lookups and logins.
                    if (dbsList != null && dbsList.Count > 0)
                    {
                        return dbsList;
                    }
                    if (!String.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
                    {
                        if (XmlDoc != null)
                        {
                            XmlNodeList xmlNodeList = XmlDoc.SelectNodes("//CDMS/MClient/Server");
                            if (xmlNodeList != null && xmlNodeList.Count > 0)
                            {
                                foreach (XmlNode nItem in xmlNodeList)
                                {
                                    if (nItem.ChildNodes == null || nItem.ChildNodes.Count <= 0)
                                        continue;
                                    if (nItem.Attributes["hostname"] == null)
                                        continue;
                                    MELNOVO.CDMS.Server.DBManager dbm = MELNOVO.CDMS.Server.CDMS.GetTCPRemotingDBManager(nItem.Attributes["hostname"].Value.ToString());
                                    // With remote="false" in any case, the sources of the remote
                                    // manager are wrapped in a new local DBManager; any other
                                    // value or no attribute keeps the remote one.
                                    if (dbm != null && nItem.Attributes["remote"] != null
                                        && nItem.Attributes["remote"].Value.ToString().ToLower() == "false")
                                    {
                                        dbm = new MELNOVO.CDMS.Server.DBManager(dbm.DBSourceList);
                                    }
                                    if (dbm == null || dbm.DBSourceList == null || dbm.DBSourceList.Count <= 0)
                                        continue;
                                    foreach (XmlNode dsourceNode in nItem.ChildNodes)
                                    {
                                        if (dsourceNode.Name.ToLower() != "dbsource"
                                            || dsourceNode.Attributes["code"] == null
                                            || String.IsNullOrEmpty(dsourceNode.Attributes["code"].Value.ToString()))
                                            continue;
                                        MELNOVO.CDMS.Server.DBSource source =null;
                                        foreach (MELNOVO.CDMS.Server.DBSource dsourceItem in dbm.DBSourceList)
                                        {
                                            // Codes match ignoring case, so code="abc" picks a
                                            // source whose DBSourceCode is "ABC"; the first match
                                            // wins.
                                            if (dsourceItem.DBSourceCode.ToLower() == dsourceNode.Attributes["code"].Value.ToLower())
                                            {
                                                source = dsourceItem;
                                                break;
                                            }
                                        }
                                        if (source == null)
                                            continue;
                                        try
                                        {
                                            // The pwd attribute is decrypted before login and the
                                            // local host name is passed along. A missing userid or
                                            // pwd attribute or a throwing login only skips this
                                            // one source.
                                            if (source.Login(dsourceNode.Attributes["userid"].Value,
                                                MELNOVO.CDMS.Server.CDMS.cryptoStr.Decrypting(dsourceNode.Attributes["pwd"].Value), System.Net.Dns.GetHostName()))
                                            {
                                                if (dbsList == null)
                                                    dbsList = new List<MELNOVO.CDMS.Server.DBSource>();
                                                // Two Server entries resolving to the same source
                                                // object still list it once.
                                                if (!dbsList.Contains(source))
                                                    dbsList.Add(source);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }
                                }
                            }
                        }




                    }
                    return dbsList;
                }
                catch (Exception)
                {
                }
                // A failure outside the per-source try returns null for this call. Sources already
                // added stay in the field and are returned by the next read.
                return null;
            }
        }
        #endregion
    }
}

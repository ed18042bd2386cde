/*
 * Loads a Doc by its item number from a DBSource on first read. If the source is not logged in
 * yet, it logs in first with the stored user name and password.
 */
using System;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public class IsoDoc
    {
        private DBSource dbs;
        private string userName = "";
        private string userPwd = "";
        private Doc doc = null;
        private string docPath = "";
        private int itemNo = 0;
        private string itemData = "";
        public IsoDoc(string path, int iItemNo, DBSource dbsource, string uName, string uPwd)
        {
            docPath = path;
            itemNo = iItemNo;
            dbs = dbsource;
            userName = uName;
            userPwd = uPwd;
        }
        public Doc CurDoc
        {
            get
            {
                try
                {
                    // Only a found document is kept; a null result is not cached, so later reads
                    // query again.
                    if (doc != null)
                        return doc;
                    if (dbs == null)
                        return null;
                    // When the source is not logged in, returns null without querying if a
                    // credential is empty or the login fails.
                    if (!dbs.IsLogin && (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(userPwd)))
                        return null;
                    if (!dbs.IsLogin && !dbs.Login(userName, userPwd, System.Net.Dns.GetHostName()))
                        return null;
                    doc = dbs.GetDocByID(itemNo);
                    return doc;
                }
                catch (Exception ex)
                {
                    MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
                }
                return null;
            }
        }
    }
}

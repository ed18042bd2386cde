/*
 * Groups a data source with a user name and password, held as plain public strings.
 */
using MELNOVO.CDMS.Server;

namespace CDMS_Explorer
{
    class LogInDBSource
    {
        public DBSource dbs;
        public string userName;
        public string passWord;
    }
}

/*
 * Holds one group's fields; strings default to empty, but the member list stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace MELNOVO.CDMS.Common {
    public class DnsGroup {
        public string name = "";
        public string samaccountname = "";
        public string description = "";
        public List<DnsUser> userList = null;
        public string sAMAccountType = "";
        public string domain = "";
    }
}

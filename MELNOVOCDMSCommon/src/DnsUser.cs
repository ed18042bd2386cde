/*
 * Holds one user's directory fields as public strings that default to empty, plus a reference to
 * its parent group that starts null.
 */
namespace MELNOVO.CDMS.Common {
    public class DnsUser {
        public string name = "";
        public string code = "";

        /// <summary>
        /// 显示账号
        /// </summary>
        public string displayname = "";
        public string samaccountname = "";
        public string userprincipalname = "";
        /// <summary>
        /// Unlike the other string fields, this one starts non-empty.
        /// </summary>
        public string pwdlastset = "000000";
        public string pwdDomain = "";
        public string mobile = "";
        public string sAMAccountType = "";

        /// <summary>
        /// 父级用户组
        /// </summary>
        public DnsGroup group = null;
        public string domain = "";

        /// <summary>
        /// 用于域用户的预留信息，例如员工编号等
        /// </summary>
        public string description = "";
    }
}

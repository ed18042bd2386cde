/*
 * Holds fixed failure and success texts whose numbered placeholders, from "1%" up to "4%", are
 * filled in, plus the two template kinds with set numbers.
 */
namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Messages that Authenticate returns; "1%", "2%"... are filled in by Authenticate.ReplaceString.
    /// Any text other than Auth_Success reports a failure.
    /// </summary>
    public static class CCDMSErrorCode
    {
        public const string Auth_Success = "Success";
        public const string Auth_Exception = "验证1%“2%”时出错";
        public const string Auth_Exception1 = "验证1%时出错";
        public const string Auth_ComputerNotExist = "计算机“1%”不存在";
        /// <summary>
        /// "2%" comes before "1%" in this text, so each argument goes to its number, not to its
        /// position.
        /// </summary>
        public const string Auth_FilePathNotExist = "计算机“2%”上不存在路径“1%”";
        public const string Auth_ADONotExist = "无法连接数据库“1%”";
        public const string Auth_ADOCodeNotExist = "数据库连接“1%”不存在";
        public const string Auth_KeyWordNotExist1 = "关键字“1%”不在模板“2%”中";
        public const string Auth_KeyWordNotExist3 = "关键字“1%”不在数据源“2%”中";
        public const string Auth_KeyWordNotExist4 = "模板不存在，无法验证关键字“1%”";
        public const string Auth_KeyWordNotExist5 = "关键字“1%”不在模板“2%”及其属性中";
        public const string Auth_SQLExeError = "无法解析SQL语句“1%”";
        /// <summary>
        /// "3%" follows the colon and carries extra detail after the table and database names.
        /// </summary>
        public const string Auth_SQLTableNameError = "数据库“2%”中没有表“1%”: 3%";
        /// <summary>
        /// These three texts end with "; ", unlike the rest, so several can be joined one after
        /// another.
        /// </summary>
        public const string Auth_SQLNOFitFieldError = "值“1%”没有对应的字段; ";
        public const string Auth_SQLNOFitValueError = "字段“1%”没有对应的值; ";
        public const string Auth_SQLSelectError = "“*”不能与其他字段一起选择; ";
        /// <summary>
        /// This is the only text using four placeholders, "1%" through "4%".
        /// </summary>
        public const string Auth_SQLFieldKeyError = "数据库“3%”的表“4%”中没有字段“1%”, 关键字“2%”不存在";
        public const string Auth_SQLFieldError = "数据库“2%”的表“3%”中没有字段“1%”";
        public const string Auth_SQLKeyWordError = "关键字“1%”不存在(数据库“2%”, 表“3%”)";
        public const string Auth_SQLError = "数据库“1%”的表“2%”的SQL语句有误";
    }

    /// <summary>
    /// Template kinds, numbered as enAttrType (TempDefn.Attr_type).
    /// </summary>
    public enum CDMSDEFN_TYPE
    {
        /// <summary>
        /// The numbers are explicit, so reordering members keeps each value unchanged.
        /// </summary>
        CDMSTYPE_PROJECT = 0,
        CDMSTYPE_DOCUMENT = 1
    }
}

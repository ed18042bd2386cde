/*
 * Checks that configuration values in the CDMS actually resolve, returning
 * CCDMSErrorCode.Auth_Success when a value passes and otherwise an error message built from a
 * template. Computers and paths are probed by opening an FTP session, and database connection
 * strings are tested by opening them through an ADO.NET provider factory. Keywords, expressions
 * and SQL text are checked against template definitions (TempDefn) and data sources (DBSource).
 * The checks chain: ValidateExpression either extracts $(...) keywords through GetKeyWord or
 * passes the text after a connection code to ValidateSQL. ValidateSQL opens the connection, parses
 * the statement and compares its columns with the table schema. Every keyword check ends in
 * ValidateKeyWordOneTempDefn or in the fixed keyword arrays of GlobalVariable, and no state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.Odbc;
using System.Reflection;
using System.Data.Common;
namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 数据有效性验证。覆盖了大部分错误验证。
    /// </summary>
    public  class Authenticate
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        private Authenticate()
        { }

        /// <summary>
        /// 验证计算机是否存在
        /// </summary>
        /// <param name="computer">计算机名</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateComputer(string computer)
        {
            string retstr = CCDMSErrorCode.Auth_Success;
            // Null or empty names return an empty string early, without any FTP attempt.
            if (computer == null || computer.Length <= 0)
                return "";

            FTPFactory ftpServer;
            try
            {
                // Resolves the name to an IP address and logs in with fixed credentials. The
                // session only proves that the machine answers, and it is closed straight away. If
                // GetIPAddress or the constructor throws, the catch below builds the result.
                ftpServer = new FTPFactory(MELNOVO.CDMS.Server.CDMS.GetIPAddress(computer), "MELNOVO", "<ftp-password>");
                if (ftpServer == null)
                    retstr = ReplaceString(CCDMSErrorCode.Auth_ComputerNotExist, computer);
                if(ftpServer !=null)
                    ftpServer.close();
            }
            catch (Exception e)
            {
                // The exception text is appended to the template before substitution.
                // ReplaceString then fills the 1% and 2% markers, where present, with the label
                // 计算机 and the computer name.
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception +"\r\n"+ e.Message, "计算机",computer);
            }
            return retstr;
        }


      

        /// <summary>
        /// 验证对象相关code是否唯一
        /// </summary>
        /// <param name="obj">验证对象</param>
        /// <param name="propName">code属性名</param>
        /// <param name="code">验证code</param>
        /// <returns></returns>
        public static bool ValidateCode(List<object> obj, string propName, string code)
        {
            // Returns true when no element's property named propName equals code, that is, when
            // code would be unique in the list. It returns false on a match or on any failure.
            try
            {
                //obj集合为空或obj集合中的对象数为0则表示验证通过
                if (obj == null || obj.Count <= 0) return true;
                // The property is looked up once, on the first element's runtime type, and reused
                // for every element. A null or differently typed element, or a non-string property
                // value, throws, and the catch turns that into false.
                Type o = obj[0].GetType();
                //取得属性值的方法
                PropertyInfo pi = o.GetProperty(propName);
                // A property that does not exist is reported as not unique, not as passing.
                if (pi == null) return false;
                string temp;
                foreach (object ob in obj)
                {
                    temp = (string)pi.GetValue(ob, null);
                    // The string comparison is ordinal and case-sensitive, and a null code matches
                    // an element whose property is null.
                    if (code == temp) return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证AdoCon是否能连接
        /// </summary>
        /// <param name="oADOCon">oADOCon对象</param>
        /// <returns></returns>
        public static string ValidateADO(ADOCon oADOCon)
        {
            // Delegates to the two-argument overload. A null oADOCon throws here, outside any
            // catch.
            return ValidateADO(oADOCon.ADODataBaseType, oADOCon.ADOConnectString);
        }

        /// <summary>
        /// 验证AdoCon是否能连接
        /// </summary>
        /// <param name="dbasetype">dbasetype对象</param>
        /// <param name="AdoConStr">AdoCon字符串</param>
        /// <returns></returns>
        public static string ValidateADO(enDataBaseType dbasetype, string AdoConStr)
        {
            string retstr = CCDMSErrorCode.Auth_Success;
            // An empty connection string is reported with the placeholder (空) standing in for the
            // string.
            if (AdoConStr == null || AdoConStr.Length == 0)
                return ReplaceString(CCDMSErrorCode.Auth_ADONotExist, "(空)");
            try
            {
                DbProviderFactory fac = null;
                // Maps the configured database type to a provider factory. Access and any type not
                // listed both use ODBC, so their connection strings must be ODBC strings.
                switch (dbasetype)
                {
                    case enDataBaseType.Access: fac = OdbcFactory.Instance; break;
                    case enDataBaseType.OLEDB: fac = OleDbFactory.Instance; break;
                    case enDataBaseType.ORACLE: fac = OracleClientFactory.Instance; break;
                    case enDataBaseType.SQLSERVER: fac = SqlClientFactory.Instance; break;
                    default: fac = OdbcFactory.Instance; break;
                }
                DbConnection conn = fac.CreateConnection();
                conn.ConnectionString = AdoConStr;
                // Passing means the connection really opens, and it is closed again at once. If
                // Open throws, the catch reports the failure.
                conn.Open();
                conn.Close();
            }
            catch
            {
                // Every failure, from a malformed string to an unreachable server, collapses into
                // the same Auth_ADONotExist message carrying the connection string. The exception
                // text is not kept.
                retstr = ReplaceString(CCDMSErrorCode.Auth_ADONotExist, AdoConStr);
            }
            return retstr;
        }


        /// <summary>
        /// 验证计算机相应路径是否存在
        /// </summary>
        /// <param name="computer">计算机名</param>
        /// <param name="path">计算机下相应路径</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateFilePath(string computer, string path)
        {
            // Passes when path exists on the computer's FTP server, either as a file or as a
            // directory.
            string retstr = CCDMSErrorCode.Auth_Success;
            FTPFactory ftpServer = null;
            
            try
            {
                ftpServer = new FTPFactory(Server.CDMS.GetIPAddress(computer), "MELNOVO", "<ftp-password>");
                if (ftpServer != null)
                {
                    // Files are checked before directories. Only when both report absence is
                    // Auth_FilePathNotExist filled, with path as 1% and computer as 2%.
                    if (!ftpServer.CheckFileIsExit(path) && !ftpServer.CheckDirIsExit(path))
                        retstr = ReplaceString(CCDMSErrorCode.Auth_FilePathNotExist, path,computer);
                }
                else
                    retstr = ReplaceString(CCDMSErrorCode.Auth_ComputerNotExist, computer);
                if(ftpServer !=null)
                    ftpServer.close();
            }
            catch (Exception e)
            {
                // The session is closed before the message is built, and any error from close is
                // swallowed, so the original exception's message is the one reported.
                if (ftpServer != null)
                {
                    try { ftpServer.close(); }
                    catch { }
                }
                // The location is shown as the computer name, or 本地计算机 when computer is null,
                // followed by two backslashes and the path. For example, computer PC1 and path
                // docs are shown as PC1, two backslashes, docs.
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "计算机路径", "   " + (computer == null ? "本地计算机" : computer) + "\\\\" + path);
            }
            return retstr;
        }

        /// <summary>
        /// 验证关键字是否存在
        /// </summary>
        /// <param name="key">验证关键字</param>
        /// <param name="source">数据值</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateKeyWord(string key, DBSource source)
        {
            // Passes when key is a keyword of any template in the source or of any of their
            // descendants, or when it appears in one of four keyword arrays in GlobalVariable.
            string retstr = CCDMSErrorCode.Auth_Success;
            
            if (key == null || key.Length <= 0)
                return "";
            
            try
            {
                // With a null source the template search is skipped, and only the global arrays
                // decide.
                if (source != null)
                {
                    // Each top-level template starts a breadth-first walk, with the list working
                    // as a queue: the head is checked, its children are appended and the head is
                    // removed. A tree with root R and children C1 and C2 is therefore checked in
                    // the order R, C1, C2. The first match returns success immediately.
                    foreach (TempDefn oTempDefn in source.AllTempDefnList)
                    {
                        //得到此模型下所有的子类模型
                        List<TempDefn> defnlist = new List<TempDefn>();
                        defnlist.Add(oTempDefn);
                        while (defnlist.Count > 0)
                        {
                            // ValidateKeyWordOneTempDefn uppercases the key before comparing, so
                            // here a key can match only template keywords stored in upper case.
                            string getstr = ValidateKeyWordOneTempDefn(key, defnlist[0]);
                            if (getstr == CCDMSErrorCode.Auth_Success)
                                return retstr;
                            //添加此模型的子模型
                            foreach (TempDefn xTempDefn in defnlist[0].ChildTempDefnList)
                            {
                                defnlist.Add(xTempDefn);
                            }
                            //移除此模型
                            defnlist.RemoveAt(0);
                        }
                    }
                }
                // The global arrays are compared with the key exactly as given, without
                // uppercasing, unlike the template search above.
                for (int i = 0; i < GlobalVariable.CommonAttr_KeyWord.Length; i++)
                {
                    if (GlobalVariable.CommonAttr_KeyWord[i] == key) return retstr;
                }

                for (int i = 0; i < GlobalVariable.DocAttr_Keyword.Length; i++)
                {
                    if (GlobalVariable.DocAttr_Keyword[i] == key) return retstr;
                }

                for (int i = 0; i < GlobalVariable.ProjectAttr_Keyword.Length; i++)
                {
                    if (GlobalVariable.ProjectAttr_Keyword[i] == key) return retstr;
                }

                for (int i = 0; i < GlobalVariable.WorkFlowAttr_KeyWord.Length; i++)
                {
                    if (GlobalVariable.WorkFlowAttr_KeyWord[i] == key) return retstr;
                }
                // Reached only when nothing matched. The message names the key and the source's
                // database name, or (空) when there is no source.
                string dbname = source == null ? "(空)" : source.DBName;
                retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist3, key,dbname);
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "关键字", key);
            }
            return retstr;
        }

        /// <summary>
        /// 验证单独一个模型对象关键字是否存在
        /// </summary>
        /// <param name="key">验证关键字</param>
        /// <param name="oTempDefn">模型对象</param>
        /// <returns>True:正确；false:错误</returns>
        private static string ValidateKeyWordOneTempDefn(string key, TempDefn oTempDefn)
        {
            //是否存在此模型对象值
            if (oTempDefn == null)
                return CCDMSErrorCode.Auth_KeyWordNotExist4;

            // The uppercasing happens here, so every caller gets the same rule. A key matches when
            // it equals the template keyword, or the keyword followed by _CODE or _DESC. For
            // example, keyword PART accepts part, PART_CODE and part_desc. This line sits outside
            // the try, so a null key throws to the caller.
            key = key.ToUpper();
            //系统默认级关键字
            if (oTempDefn.KeyWord == key)
                return CCDMSErrorCode.Auth_Success;
            if (oTempDefn.KeyWord + "_CODE" == key)
                return CCDMSErrorCode.Auth_Success;
            if (oTempDefn.KeyWord + "_DESC" == key)
                return CCDMSErrorCode.Auth_Success;
            // A template whose keyword is ALL accepts any key. Because this test comes after the
            // exact matches, the result is success either way.
            if (oTempDefn.KeyWord == "ALL")
                return CCDMSErrorCode.Auth_Success;
            //字段级关键字
            string retstr = CCDMSErrorCode.Auth_Success;
            try
            {
                // The template's attribute definitions are then tried with the same rules. The
                // first attribute that matches, or whose keyword is ALL, passes the key.
                foreach (TempDefn oAttr in oTempDefn.AttrTempDefnList)
                {
                    if (oAttr.KeyWord == key)
                        return retstr;
                    if (oAttr.KeyWord + "_CODE" == key)
                        return retstr;
                    if (oAttr.KeyWord + "_DESC" == key)
                        return retstr;
                    if (oAttr.KeyWord == "ALL")
                        return CCDMSErrorCode.Auth_Success;
                }
                // Reached when no attribute matched, including when the attribute list is empty.
                // The message names the key and the template's description.
                retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist5, key, oTempDefn.Description);
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "关键字", key);
            }
            return retstr;
        }

        /// <summary>
        /// 验证用户自定义关键字是否存在
        /// </summary>
        /// <param name="key">验证关键字</param>
        /// <param name="oTempDefn">模型对象值</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateUserKeyWord(string key, TempDefn oTempDefn)
        {
            string retstr = CCDMSErrorCode.Auth_Success;
            if (key == null || key.Length <= 0) return "";
            // ALL and HIDE are accepted in any letter case, but only as the whole value and before
            // any splitting. So "all" passes, while in "ALL;X" the ALL part is checked as an
            // ordinary keyword.
            if (key.ToUpper() == "ALL") return CCDMSErrorCode.Auth_Success;
            if (key.ToUpper() == "HIDE") return CCDMSErrorCode.Auth_Success;
            try
            {
                string ExistName = "";
                char[] code = { ';', ',', '|' };
                // The value may hold several keywords separated by semicolons, commas or vertical
                // bars, so "A;B|C" is checked as A, B and C. Pieces are not trimmed, so spaces
                // around a separator become part of the keyword.
                string[] temp = key.Split(code);
                foreach (string expkeyword in temp)
                {
                    // Each piece is searched in oTempDefn and its parents. The names of all
                    // failing pieces are gathered instead of stopping at the first failure.
                    string rtn = ValidateKeyWord(expkeyword, oTempDefn);
                    if (rtn != CCDMSErrorCode.Auth_Success)
                    {
                        ExistName = ExistName + expkeyword + ",";
                    }
                }
                if (ExistName.Length > 0)
                {
                    // Drops the trailing comma left by the loop, so failures A and C give "A,C".
                    ExistName = ExistName.Substring(0, ExistName.Length - 1);
                    string name = oTempDefn == null ? "(NULL)" : oTempDefn.Description;
                    retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist1, ExistName, name);
                }
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "关键字", key);
            }
            return retstr;
        }

        /// <summary>
        /// 验证用户自定义关键字是否存在
        /// </summary>
        /// <param name="key">验证关键字</param>
        /// <param name="oDBSouce">数据值</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateUserKeyWord(string key, DBSource oDBSouce)
        {

            string retstr = CCDMSErrorCode.Auth_Success;
            if (key == null || key.Length <= 0) return "";
            if (key.ToUpper() == "ALL") return CCDMSErrorCode.Auth_Success;
            if (key.ToUpper() == "HIDE") return CCDMSErrorCode.Auth_Success;

            try
            {
                string ExistName = "";
                char[] code = { ';', ',', '|' };
                string[] temp = key.Split(code);
                foreach (string expkeyword in temp)
                {
                    // Same splitting as the template overload, but each piece is searched across
                    // the whole data source, including the global keyword arrays.
                    string rtn = ValidateKeyWord(expkeyword, oDBSouce);
                    if (rtn != CCDMSErrorCode.Auth_Success)
                    {
                        ExistName = ExistName + expkeyword + ",";
                    }
                }
                if (ExistName.Length > 0)
                {
                    ExistName = ExistName.Substring(0, ExistName.Length - 1);
                    string dbname = oDBSouce == null ? "(空)" : oDBSouce.DBName;
                    // The message lists the failing pieces and the data source's database name, or
                    // (空) when there is none.
                    retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist3, ExistName,dbname);
                }
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "关键字", key);
            }
            return retstr;
        }

        /// <summary>
        /// 验证关键字
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="oTempDefn">模型</param>
        /// <returns>True:正确；false:错误</returns>
        public static string ValidateKeyWord(string key, TempDefn oTempDefn)
        {
            string retstr = CCDMSErrorCode.Auth_Success;
            if (oTempDefn == null)
            {
                // A null template fails with Auth_KeyWordNotExist4, its 1% marker filled with the
                // key.
                retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist4, key);
                return retstr;
            }

            try
            {
                //验证时模型的父模型也是一并要验证的。
                while (oTempDefn != null)
                {
                    // Each level returns either success or its own message. Only success is used:
                    // the per-level messages are discarded, and one Auth_KeyWordNotExist4 is built
                    // once the root's null parent ends the walk.
                    string rtn = ValidateKeyWordOneTempDefn(key, oTempDefn);
                    if (rtn == CCDMSErrorCode.Auth_Success)
                    {
                        return rtn;
                    }
                    //模型对象的父模型对象,
                    oTempDefn = oTempDefn.ParentTempDefn;
                }
                retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist4, key);

            }
            catch (Exception e)
            {
                // This also catches a null key, which throws inside ValidateKeyWordOneTempDefn
                // before its own try.
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception + "\r\n" + e.Message, "关键字", key);
            }
            return retstr;
        }

        /// <summary>
        /// 验证表达式是否有效
        /// </summary>
        /// <param name="exp">表达式</param>
        /// <param name="source">数据源</param>
        /// <returns>True:有效;False:无效</returns>
        public static string ValidateExpression(string exp, DBSource source)
        {
            string retstr = CCDMSErrorCode.Auth_Success;
            if (exp == null || exp.Length <= 0) return "";

            try
            {
                // The expression passes through WipeoffUnwantedBlank first, and the cleaned text
                // is what the SQL test, the keyword scan and the split at ':' all use.
                exp = AssistFun.WipeoffUnwantedBlank(exp);
                //如果为SQL语句，读取其'%'之间的关键字，否则为脚本，读取'$('、')'之间的关键字
                if (AssistFun.IsSQL(exp) == -1)
                {
                    // Keywords are taken only from $(...) groups by GetKeyWord. Each is validated
                    // against the whole data source, and the failures are joined with commas, so
                    // $(A)+$(B) with B unknown reports B.
                    ArrayList myKeyWordList = GetKeyWord(exp);
                    string ExistName = "";
                    for (int i = 0; i < myKeyWordList.Count; i++)
                    {
                        string rtn = ValidateKeyWord((string)myKeyWordList[i], source);
                        if (rtn != CCDMSErrorCode.Auth_Success)
                        {
                            ExistName = ExistName + (string)myKeyWordList[i] + ",";
                        }
                    }
                    if (ExistName.Length > 0)
                    {
                        ExistName = ExistName.Substring(0, ExistName.Length - 1);
                        string dbname = source == null ? "(空)" : source.DBName;
                        retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist3, ExistName,dbname);
                    }
                }
                else
                {
                    // Otherwise the expression is read as "code:statement", so "ERP:select NAME
                    // from PART" gives code ERP and statement "select NAME from PART". Without a
                    // colon, IndexOf returns -1, Substring throws, and the catch reports
                    // Auth_Exception1.
                    int keycodeIndex = exp.IndexOf(':');
                    string keycode = exp.Substring(0, keycodeIndex);
                    ADOCon oADOCon = null;
                    // The code is compared case-sensitively with the Code of each connection in
                    // the source's connection table. A null source throws here and ends in the
                    // catch.
                    foreach (DictionaryEntry item in source.AllADOConList)
                    {
                        ADOCon a = (ADOCon)item.Value;
                        if (a.Code == keycode)
                        {
                            oADOCon = a;
                            break;
                        }
                    }
                    if (oADOCon == null)
                    {
                        retstr = ReplaceString(CCDMSErrorCode.Auth_ADOCodeNotExist, keycode);
                        return retstr;
                    }
                    // A length of Length-1-keycodeIndex takes everything after the colon. No
                    // template is passed, so keywords inside the statement are checked against the
                    // connection's own data source.
                    retstr = ValidateSQL(oADOCon, exp.Substring(keycodeIndex + 1, exp.Length - 1 - keycodeIndex));
                }
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception1 + "\r\n" + e.Message, "表达式");
            }
            return retstr;
        }

        /// <summary>
        /// 验证表达式是否有效。（提供是否存在KeyWord的验证）
        /// </summary>
        /// <param name="exp">表达式</param>
        /// <param name="oTempDefn">又效的关键字</param>
        /// <returns>True:有效; False:无效</returns>
        public static string ValidateExpression(string exp, TempDefn oTempDefn)
        {
            if (exp == null || exp.Length <= 0) return "";
            // A null template returns the Auth_KeyWordNotExist4 template as it stands, with no key
            // substituted.
            if (oTempDefn == null) return CCDMSErrorCode.Auth_KeyWordNotExist4;
            string retstr = CCDMSErrorCode.Auth_Success;
            string ExistName = "";
            try
            {
                exp = AssistFun.WipeoffUnwantedBlank(exp);
                //如果为SQL语句，读取其'%'之间的关键字，否则为脚本，读取'$('、')'之间的关键字
                if (AssistFun.IsSQL(exp) == -1)
                {
                    ArrayList myKeyWordList = GetKeyWord(exp);
                    for (int i = 0; i < myKeyWordList.Count; i++)
                    {
                        // Here each keyword is searched in the template and its parent chain
                        // instead of the whole data source.
                        string rtn = ValidateKeyWord((string)myKeyWordList[i], oTempDefn);
                        if (rtn != CCDMSErrorCode.Auth_Success)
                        {
                            ExistName = ExistName + myKeyWordList[i] + ",";
                        }
                    }

                    if (ExistName.Length > 0)
                    {
                        ExistName = ExistName.Substring(0, ExistName.Length - 1);
                        retstr = ReplaceString(CCDMSErrorCode.Auth_KeyWordNotExist1, ExistName, oTempDefn.Description);
                    }
                }
                else
                {
                    int keycodeIndex = exp.IndexOf(':');
                    string keycode = exp.Substring(0, keycodeIndex);
                    ADOCon oADOCon = null;
                    // The template is cast to Table to reach its data source. A template of any
                    // other type throws InvalidCastException, which is reported as
                    // Auth_Exception1.
                    foreach (DictionaryEntry item in ((Table)oTempDefn).dBSource.AllADOConList)
                    {
                        ADOCon a = (ADOCon)item.Value;
                        if (a.Code == keycode)
                        {
                            oADOCon = a;
                            break;
                        }
                    }
                    if (oADOCon == null)
                    {
                        retstr = ReplaceString(CCDMSErrorCode.Auth_ADOCodeNotExist, keycode);
                        return retstr;
                    }
                    // Passing the template means keywords inside the statement are checked along
                    // its parent chain.
                    retstr = ValidateSQL(oADOCon, exp.Substring(keycodeIndex + 1, exp.Length - keycodeIndex - 1), oTempDefn);
                }
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception1 + "\r\n" + e.Message, "表达式");
            }
            return retstr;
        }

        /// <summary>
        /// 验证SQL语句是否有效
        /// </summary>
        /// <param name="oADOCon">SQL语句对象所用到的AdoCon值</param>
        /// <param name="sql">SQL语句值</param>
        /// <returns>是否有效</returns>
        public static string ValidateSQL(ADOCon oADOCon, string sql)
        {
            // Passing null as the template makes the full overload check keywords against
            // oADOCon.dBSource.
            return ValidateSQL(oADOCon, sql, null);
        }

        /// <summary>
        /// 验证SQL语句是否有效
        /// </summary>
        /// <param name="oADOCon">SQL语句对象所用到的AdoCon值</param>
        /// <param name="sql">SQL语句值</param>
        /// <param name="oTempDefn">有效的关键字</param>
        /// <returns></returns>
        public static string ValidateSQL(ADOCon oADOCon, string sql, TempDefn oTempDefn)
        {
            // Column problems and keyword problems are gathered into separate comma lists and
            // combined into one message only at the end.
            string retstr = CCDMSErrorCode.Auth_Success;

            string retSQLKeyStr = "";
            string retSQLValueStr = "";
            try
            {
                // The connection is opened first, because every schema check below depends on it.
                // A null oADOCon throws inside ValidateADO and ends in the catch as an
                // Auth_Exception1 message.
                if (ValidateADO(oADOCon) == CCDMSErrorCode.Auth_Success)
                {
                    SQLParser oSQLParser = new SQLParser();
                    sql = AssistFun.WipeoffUnwantedBlank(sql);
                    // Text that does not parse on its own is retried with the connection code in
                    // front, so "select A from T" becomes "ERP:select A from T". Only when both
                    // attempts fail is Auth_SQLExeError returned, with its 1% replaced directly by
                    // the statement.
                    if (!oSQLParser.Parse(sql))
                    {
                        if (!oSQLParser.Parse(oADOCon.Code + ":" + sql))
                        {
                            return CCDMSErrorCode.Auth_SQLExeError.Replace("1%", sql);
                        }
                    }
                    // The parsed table name is looked up through the connection, and the remaining
                    // checks compare column names with this table.
                    DataBaseTable oDBTable = AssistFun.GetTable(oSQLParser.TableName, oADOCon);
                    if (oDBTable == null)
                    {
                        retstr = ReplaceString(CCDMSErrorCode.Auth_SQLTableNameError, oSQLParser.TableName, oADOCon.ADOConnectString, sql);
                        return retstr;
                    }
                    string BackSqlStr = "";
                    string BackSqlvalue = "";
                    string NoValueStr = "";
                    string NoKeyStr = "";
                    for (int index = 0; index < oSQLParser.Sentence.Count; index++)
                    {
                        // Each parsed field is sorted into a list. A field with no name adds its
                        // value to the list of values lacking a column, and a named field not
                        // found in the table goes to the missing-column list.
                        Field oField = (Field)oSQLParser.Sentence[index];
                        if (oField.FieldName == "")
                            NoValueStr = NoValueStr + oField.FieldValue + ",";
                        else
                        {
                            if (AssistFun.GetIndexOfFied(oField.FieldName, oDBTable) == -1)
                                BackSqlStr = BackSqlStr + oField.FieldName + ",";
                        }
                        // A value equal to this fixed marker string adds the field's name to the
                        // list of columns lacking a value.
                        if (oField.FieldValue == "$%DH@~*&%^!#&()")
                            NoKeyStr = NoKeyStr + oField.FieldName + ",";
                    }

                    if (NoValueStr.Length > 0)
                    {
                        NoValueStr = NoValueStr.Substring(0, NoValueStr.Length - 1);
                        retSQLKeyStr = ReplaceString(CCDMSErrorCode.Auth_SQLNOFitFieldError, NoValueStr);
                    }
                    if (NoKeyStr.Length > 0)
                    {
                        NoKeyStr = NoKeyStr.Substring(0, NoKeyStr.Length - 1);
                        retSQLValueStr = ReplaceString(CCDMSErrorCode.Auth_SQLNOFitValueError, NoKeyStr);
                    }
                    for (int index = 0; index < oSQLParser.SelectField.Count; index++)
                    {
                        string sFied = (string)oSQLParser.SelectField[index];
                        // A lone * selects everything and ends the select-column check. A * next
                        // to other columns sets Auth_SQLSelectError and also stops the scan, so
                        // columns after the * are not checked. Later messages are appended to this
                        // one instead of replacing it.
                        if (sFied == "*")
                        {
                            if (oSQLParser.SelectField.Count == 1)
                            {
                                break;
                            }
                            else
                            {
                                retstr = CCDMSErrorCode.Auth_SQLSelectError;
                                break;
                            }
                        }
                        if (AssistFun.GetIndexOfFied(sFied, oDBTable) == -1)
                            BackSqlStr = BackSqlStr + sFied + ",";
                    }

                    // Where-clause columns go into the same missing-column list, so a column
                    // missing from the table that appears in both select and where is listed
                    // twice.
                    for (int index = 0; index < oSQLParser.WhereSentence.Count; index++)
                    {
                        WhereField oWhereField = (WhereField)oSQLParser.WhereSentence[index];
                        if (AssistFun.GetIndexOfFied(oWhereField.FieldName, oDBTable) == -1)
                            BackSqlStr = BackSqlStr + oWhereField.FieldName + ",";
                    }
                    // Keywords in the statement's $(...) groups are validated against the template
                    // chain when a template is given, and otherwise against the connection's data
                    // source.
                    ArrayList myKeyWordList = GetKeyWord(sql);
                    if (oTempDefn != null)
                    {
                        for (int index = 0; index < myKeyWordList.Count; index++)
                        {
                            if (ValidateKeyWord((string)myKeyWordList[index], oTempDefn) != CCDMSErrorCode.Auth_Success)
                                BackSqlvalue = BackSqlvalue + (string)myKeyWordList[index] + ",";
                        }
                    }
                    else
                    {
                        for (int index = 0; index < myKeyWordList.Count; index++)
                        {
                            if (ValidateKeyWord((string)myKeyWordList[index], oADOCon.dBSource) != CCDMSErrorCode.Auth_Success)
                                BackSqlvalue = BackSqlvalue + (string)myKeyWordList[index] + ",";
                        }
                    }

                    // Missing columns and failing keywords together use Auth_SQLFieldKeyError, and
                    // either one alone uses its own template. Each template is also filled with
                    // the connection string and the table name.
                    if (BackSqlStr.Length > 0 && BackSqlvalue.Length > 0)
                    {
                        BackSqlStr = BackSqlStr.Substring(0, BackSqlStr.Length - 1);
                        BackSqlvalue = BackSqlvalue.Substring(0, BackSqlvalue.Length - 1);
                        string sqlErrorstr = ReplaceString(
                                    CCDMSErrorCode.Auth_SQLFieldKeyError,
                                    BackSqlStr, BackSqlvalue, oADOCon.ADOConnectString, oSQLParser.TableName
                                  );
                        if (retstr == CCDMSErrorCode.Auth_SQLSelectError)
                        {
                            retstr += sqlErrorstr;
                        }
                        else
                        {
                            retstr = sqlErrorstr;
                        }
                    }
                    else if (BackSqlStr.Length > 0)
                    {
                        BackSqlStr = BackSqlStr.Substring(0, BackSqlStr.Length - 1);
                        string sqlErrorstr = ReplaceString(
                                    Common.CCDMSErrorCode.Auth_SQLFieldError,
                                    BackSqlStr, oADOCon.ADOConnectString, oSQLParser.TableName
                                   );
                        if (retstr == CCDMSErrorCode.Auth_SQLSelectError)
                        {
                            retstr += sqlErrorstr;
                        }
                        else
                        {
                            retstr = sqlErrorstr;
                        }
                    }
                    else if (BackSqlvalue.Length > 0)
                    {
                        BackSqlvalue = BackSqlvalue.Substring(0, BackSqlvalue.Length - 1);
                        string sqlErrorstr = ReplaceString(
                                    Common.CCDMSErrorCode.Auth_SQLKeyWordError,
                                    BackSqlvalue, oADOCon.ADOConnectString, oSQLParser.TableName
                                  );
                        if (retstr == CCDMSErrorCode.Auth_SQLSelectError)
                        {
                            retstr += sqlErrorstr;
                        }
                        else
                        {
                            retstr = sqlErrorstr;
                        }
                    }
                    // Parser problems are put in front of the message. Example: with only nameless
                    // fields and marker values, and no other error, retstr first becomes the key
                    // text plus Auth_SQLError. The value text is then put in front, giving value
                    // text, key text, Auth_SQLError.
                    if (retSQLKeyStr.Length > 0)
                    {
                        if (retstr != Common.CCDMSErrorCode.Auth_Success)
                            retstr = retSQLKeyStr + retstr;
                        else
                            retstr = retSQLKeyStr + ReplaceString(Common.CCDMSErrorCode.Auth_SQLError, oADOCon.ADOConnectString, oSQLParser.TableName);
                    }
                    if (retSQLValueStr.Length > 0)
                    {
                        if (retstr != Common.CCDMSErrorCode.Auth_Success)
                            retstr = retSQLValueStr + retstr;
                        else
                            retstr = retSQLValueStr + ReplaceString(Common.CCDMSErrorCode.Auth_SQLError, oADOCon.ADOConnectString, oSQLParser.TableName);
                    }
                }
                else
                {
                    // The connection did not open, so the message carries its connection string,
                    // or (空).
                    string oAdoStr = oADOCon == null ? "(空)" : oADOCon.ADOConnectString;
                    retstr = ReplaceString(Common.CCDMSErrorCode.Auth_ADONotExist, oAdoStr);
                }
            }
            catch (Exception e)
            {
                retstr = ReplaceString(CCDMSErrorCode.Auth_Exception1 + "\r\n" + e.Message, "SQL");
            }
            return retstr;
        }

        /// <summary>
        /// 获取表达式中的关键字
        /// </summary>
        /// <param name="exp">表达式</param>
        /// <returns>表达式中的关键字以ArrayList返回</returns>
        private static ArrayList GetKeyWord(string exp)
        {
            // Returns the inner text of each $(...) group in the order the groups appear. i is the
            // scan position, and bSign records that the current group was closed by its matching
            // ).
            int i = 0;
            int j = 0;
            bool bSign = false;
            ArrayList rtnList=new ArrayList();
            try
            {
                while (true)
                {
                    bSign = false;
                    //脚本
                    i = exp.IndexOf('$', i);
                    if (i == -1)
                    {
                        break;
                    }
                    if (exp[++i] == '(')
                    {
                        // ii counts open parentheses, starting at 1 for the one after $. A ) met
                        // while ii is 1 closes the group, and nested pairs are kept in the text,
                        // so "$(a(b))" yields "a(b)".
                        int ii = 1;
                        int j1 = i + 1;
                        while (j1 < exp.Length)
                        {
                            if (exp[j1] == ')' && ii == 1)
                            {
                                rtnList.Add(exp.Substring(i + 1, j1 - 1 - i));
                                i = j1 + 1;
                                bSign = true;
                                break;
                            }
                            if (exp[j1] == '(') ii++;
                            if (exp[j1] == ')') ii--;
                            j1++;
                        }
                        if (bSign)
                            continue;
                        else
                        {
                            // The group ran to the end of the text without a closing ). If the
                            // balance is 1, as in "x$(ab", the rest of the text, "ab", is taken as
                            // the keyword. If there are more ( than ), nothing is added and the
                            // scan moves to the end.
                            if (ii == 1) j = j1;
                            else
                            {
                                while (ii != 1 && j1 < exp.Length)
                                    if (exp[j1++] == ')') ii--;
                                j = exp.IndexOf(')', j1);//找到$( 后面的 ）
                            }
                            if (ii != 1 || j == -1) i = j1;
                            else
                            {
                                rtnList.Add(exp.Substring(i + 1, j - i - 1));
                                i = j + 1;
                            }
                        }
                    }
                }
            }
            catch
            { }
            return rtnList;
        }

        /// <summary>
        /// Fills the numbered markers 1%, 2% and so on with the arguments in order, replacing every
        /// occurrence of each marker. It stops at the first number whose marker is absent, or when
        /// the arguments run out, so a template with 2% but no 1% gets no substitution. For
        /// example, "1% not in 2%" with KEY and DB gives "KEY not in DB".
        /// </summary>
        private static string ReplaceString(string errorCode, params string[] repstr)
        {
            int index = 1;
            while (index <= repstr.Length && errorCode.Contains(index.ToString() + "%"))
            {
                errorCode = errorCode.Replace(index.ToString() + "%", repstr[index - 1]);
                index++;
            }
            return errorCode;
        }
    }
}

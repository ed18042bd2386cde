/*
 * DBSource: display text, keyword values and the expressions that templates, attributes,
 * workflow branches and plug-ins evaluate.
 * Syntax: "$(KEYWORD)" is replaced by the keyword's value (nested parentheses stay inside the
 * keyword, as Authenticate.GetKeyWord reads them). A keyword is, in this order: an entry of the
 * caller's keyword table or of mKeyWordValueList; an attribute template keyword (KEY or KEY_CODE
 * gives the attribute's code, KEY_DESC its description); a field keyword of the document, folder
 * (Project.GetAttrValue) or workflow; a common keyword (YY, MONTH, ..., USER_CODE, DBSOURCECODE).
 * An unknown keyword becomes "". After the replacement "ADOCODE:select ..." (the form
 * AssistFun.IsSQL accepts) runs on the ADOCon of that code, or on this source's database when no
 * ADOCon has it, and gives every cell of every row in order (code, description, code, ...).
 * A condition is the replaced text evaluated by CDMS.EnvalExpression ('A'='A' AND 2>1).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace MELNOVO.CDMS.Server
{
    public partial class DBSource
    {
        private static readonly Regex selectExpression = new Regex(@"^\s*([^:\s]+)\s*:\s*(select\s.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Display text of a code and a description: "code_description" (CDMS.cnCodeDescDivide,
        /// which AttrData.SetCodeDesc splits again), or the code alone when there is no description.
        /// </summary>
        public string ToStrings(string code, string description)
        {
            return string.IsNullOrEmpty(description) ? code : code + CDMS.cnCodeDescDivide + description;
        }

        /// <summary>Values set by running plug-ins, read by later expressions.</summary>
        public Hashtable mKeyWordValueList { get; } = new Hashtable();

        public void AddKeyWordValue(string keyWord, string value)
        {
            mKeyWordValueList[keyWord] = value;
        }

        public string[] ExcuteDefnExpression(Project project, Doc doc, string expression, Hashtable keyWordValueList)
        {
            return ExcuteDefnExpression(project, doc, null, null, expression, keyWordValueList);
        }

        /// <summary>
        /// The replaced expression as one value, or the values a select gives ("" when it gives
        /// none); a select that fails is logged and its text returned.
        /// </summary>
        public string[] ExcuteDefnExpression(Project project, Doc doc, WorkFlow workFlow, CDMSObject cdmsObject, string expression, Hashtable keyWordValueList)
        {
            if (string.IsNullOrEmpty(expression)) return new string[] { "" };
            string text = Replace(project, doc, workFlow, cdmsObject, expression, keyWordValueList);
            Match m = selectExpression.Match(text);
            if (!m.Success) return new string[] { text };
            try
            {
                ADOCon ado = GetADOConByName(m.Groups[1].Value);
                string[] values = ado != null ? ado.ExecuteSQL(m.Groups[2].Value) : SelectCells(m.Groups[2].Value);
                return values.Length > 0 ? values : new string[] { "" };
            }
            catch (Exception ex)
            {
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:ExcuteDefnExpression", text, IsDebug ? ex.ToString() : ex.Message);
                return new string[] { text };
            }
        }

        /// <summary>
        /// The first value the SQL selects, or null.
        /// </summary>
        public string ExcuteDefnExpression(string sql, Hashtable keyWordValueList)
        {
            try
            {
                string[] values = DBExecuteSQL(sql);
                return values.Length > 0 ? values[0] : null;
            }
            catch (Exception ex)
            {
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:ExcuteDefnExpression", IsDebug ? ex.ToString() : ex.Message);
                return null;
            }
        }

        /// <summary>The expression with its keywords replaced (nothing is run).</summary>
        public string ParseExpression(string expression)
        {
            return Replace(null, null, null, null, expression, null);
        }

        public string ParseExpression(Doc doc, string expression)
        {
            return Replace(doc != null ? doc.Project : null, doc, null, null, expression, null);
        }

        public string EnvalExpression(string expression)
        {
            return CDMS.EnvalExpression(expression);
        }

        /// <summary>
        /// True when the condition is empty or evaluates to true against the object (a folder,
        /// document, workflow, CDMSObject or null).
        /// </summary>
        public bool CanRunActive(object target, string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return true;
            WorkFlow workFlow = target as WorkFlow;
            Doc doc = target as Doc ?? (workFlow != null ? workFlow.doc : null);
            Project project = target as Project ?? (doc != null ? doc.Project : workFlow != null ? workFlow.Project : null);
            string value = ExcuteDefnExpression(project, doc, workFlow, target as CDMSObject, condition, null)[0];
            return string.Equals(EnvalExpression(value), "TRUE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The keyword's value for the folder or document, or null when it is unknown.</summary>
        public string GetValueByKeyWord(Project project, Doc doc, string keyWord)
        {
            return KeyWordValue(project, doc, null, null, keyWord);
        }

        /// <summary>
        /// The object an entity KeyWord names: this source's code, a kind (P, D, U, S, G, WF, WS,
        /// WSB, DSB, M, TD) and the row number; null for another source or an unknown kind.
        /// </summary>
        public object GetObjectByKeyWord(string keyWord)
        {
            if (keyWord == null || !keyWord.StartsWith(DBSourceCode)) return null;
            Match m = Regex.Match(keyWord.Substring(DBSourceCode.Length), @"^([A-Z]+)(\d+)$");
            if (!m.Success) return null;
            int id = int.Parse(m.Groups[2].Value);
            switch (m.Groups[1].Value)
            {
                case "P": return GetProjectByID(id);
                case "D": return GetDocByID(id);
                case "U": return GetUserByID(id);
                case "S": return GetStorageByID(id);
                case "G": return GetGroupByID(id);
                case "M": return GetMessageByID(id);
                case "WF": return GetWorkFlowByID(id);
                case "WS": return BindOne(DContext.WorkState.Where(w => w.O_stateno == id));
                case "WSB": return BindOne(DContext.WorkStateBranch.Where(b => b.O_No == id));
                case "DSB": return BindOne(DContext.DefStateBranch.Where(b => b.O_No == id));
                case "TD": return BindOne(DContext.TempDefn.Where(t => t.DefnID == id));
                default: return null;
            }
        }

        /// <summary>
        /// Nothing to record: the caller copies the key itself, and a row is written by its own
        /// Write.
        /// </summary>
        public void SaveObjectField(object source, string sourceField, object target, string targetField)
        {
        }

        /// <summary>
        /// An object of another source of the same database is read again through this source
        /// (by its KeyWord); other values are returned as they are.
        /// </summary>
        public object TranObjectToThisDBSource(object value)
        {
            Table table = value as Table;
            if (table == null || table.dBSource == null || table.dBSource == this || table.dBSource.DBSourceCode != DBSourceCode) return value;
            PropertyInfo p = value.GetType().GetProperty(value is TempDefn ? "IndexKeyWord" : "KeyWord", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return (p != null ? GetObjectByKeyWord(p.GetValue(value, null) as string) : null) ?? value;
        }

        private string Replace(Project project, Doc doc, WorkFlow workFlow, CDMSObject cdmsObject, string expression, Hashtable keyWordValueList)
        {
            if (expression == null) return null;
            StringBuilder text = new StringBuilder();
            int done = 0, start;
            while ((start = expression.IndexOf("$(", done)) >= 0)
            {
                int depth = 0, end = start + 1;
                for (; end < expression.Length; end++)
                {
                    if (expression[end] == '(') depth++;
                    else if (expression[end] == ')' && --depth == 0) break;
                }
                if (end >= expression.Length) break;
                string key = expression.Substring(start + 2, end - start - 2).Trim();
                string value = keyWordValueList != null && keyWordValueList.Contains(key) ? Convert.ToString(keyWordValueList[key])
                    : mKeyWordValueList.Contains(key) ? Convert.ToString(mKeyWordValueList[key])
                    : KeyWordValue(project, doc, workFlow, cdmsObject, key);
                text.Append(expression, done, start - done).Append(value);
                done = end + 1;
            }
            return text.Append(expression, done, expression.Length - done).ToString();
        }

        private string KeyWordValue(Project project, Doc doc, WorkFlow workFlow, CDMSObject cdmsObject, string key)
        {
            string upper = key.ToUpper();
            Func<string, AttrData> find = k => doc != null ? doc.GetAttrDataByKeyWord(k) : project != null ? project.GetAttrDataByKeyWord(k)
                : cdmsObject != null ? cdmsObject.GetAttrDataByKeyWord(k) : null;
            AttrData ad = find(upper);
            if (ad != null) return ad.Code;
            bool desc = upper.EndsWith("_DESC");
            if ((desc || upper.EndsWith("_CODE")) && (ad = find(upper.Substring(0, upper.Length - 5))) != null)
                return desc ? ad.Description : ad.Code;
            string value = doc != null ? DocValue(doc, key) : null;
            if (value == null && project != null) value = project.GetAttrValue(key);
            if (value == null && workFlow != null) value = WorkFlowValue(workFlow, key);
            return value ?? CommonValue(key);
        }

        private string DocValue(Doc doc, string key)
        {
            switch (key)
            {
                case "FILENAME": return doc.O_filename;
                case "PROJECTNO": return doc.O_projectno.ToString();
                case "DOCNO": return doc.O_itemno.ToString();
                case "DOCCODE": return doc.O_itemname;
                case "DOCDESC": return doc.O_itemdesc;
                case "VERSION": return doc.O_version;
                case "CREATORNO": return doc.O_creatorno.ToString();
                case "CREATORCODE": return doc.Creater == null ? "" : doc.Creater.Code;
                case "CREATORDESC": return doc.Creater == null ? "" : doc.Creater.Description;
                case "CREDATETIME": return DateTimeToString(doc.O_credatetime);
                case "UPDATETIME": return doc.O_updatetime == null ? "" : DateTimeToString((DateTime)doc.O_updatetime);
                case "DMSSTATUS": return doc.O_dmsstatus.ToString();
                case "SIZE": return doc.O_size.ToString();
                case "FILETYPE": return doc.O_filetype.ToString();
                case "STORNO": return doc.O_storno.ToString();
                case "STORCODE": return doc.Storage == null ? "" : doc.Storage.Code;
                case "STORDESC": return doc.Storage == null ? "" : doc.Storage.Description;
                case "DEFNNO": return doc.O_DefnID.ToString();
                case "DEFNCODE": return doc.TempDefn == null ? "" : doc.TempDefn.KeyWord;
                case "DEFNDESC": return doc.TempDefn == null ? "" : doc.TempDefn.Attr_Name;
                case "WorkFlowNO": return doc.O_WorkFlowno.ToString();
                case "STATECODE": return doc.WorkFlow == null ? "" : doc.WorkFlow.CuWorkState.Code;
                case "STATEDESC": return doc.WorkFlow == null ? "" : doc.WorkFlow.CuWorkState.Description;
                case "REFID": return doc.O_refID.ToString();
                case "REFCODE": return doc.O_refCode;
                case "SHORTNO": return doc.O_shortDocID.ToString();
                default: return null;
            }
        }

        private static string WorkFlowValue(WorkFlow workFlow, string key)
        {
            switch (key)
            {
                case "DEFWORKFLOW_CODE": return workFlow.DefWorkFlow == null ? "" : workFlow.DefWorkFlow.O_Code;
                case "DEFWORKFLOW_DESC": return workFlow.DefWorkFlow == null ? "" : workFlow.DefWorkFlow.O_Description;
                case "WORKFLOW_CODE": return workFlow.O_WorkFlowno.ToString();
                case "CuWorkState_CODE":
                case "DefCuWorkState_CODE": return workFlow.CuWorkState == null ? "" : workFlow.CuWorkState.Code;
                case "CuWorkState_DESC":
                case "DefCuWorkState_DESC": return workFlow.CuWorkState == null ? "" : workFlow.CuWorkState.Description;
                default: return null;
            }
        }

        private string CommonValue(string key)
        {
            DateTime now = DateTime.Now;
            switch (key)
            {
                case "YY": return now.ToString("yy");
                case "MONTH": return now.ToString("MM");
                case "DAY": return now.ToString("dd");
                case "HH": return now.ToString("HH");
                case "MM": return now.ToString("mm");
                case "SS": return now.ToString("ss");
                case "CURRENTDATE": return now.ToString("yyyy-MM-dd");
                case "YYYYMMDD": return now.ToString("yyyyMMdd");
                case "USER_CODE": return LoginUser == null ? "" : LoginUser.Code;
                case "USER_DESC": return LoginUser == null ? "" : LoginUser.Description;
                case "DBSOURCECODE": return DBSourceCode;
                case "DBSOURCEDESC": return DBName;
                case "DBAPPSERVERIP": return DBAppServerIP;
                case "DBAPPSERVERNAME": return DBAppServerName;
                default: return "";
            }
        }

        /// <summary>Every cell of every row the query gives, as text (null as "").</summary>
        private string[] SelectCells(string sql)
        {
            return RunCommand(sql, command =>
            {
                List<string> values = new List<string>();
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        for (int i = 0; i < reader.FieldCount; i++)
                            values.Add(reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i)));
                return values.ToArray();
            });
        }
    }
}

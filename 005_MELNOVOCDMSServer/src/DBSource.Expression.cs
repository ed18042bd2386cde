/*
 * DBSource: display text, keyword values and the expression members that templates and plug-ins
 * call. The expression engine itself comes with a later change; until then an expression stands
 * for itself and every condition holds.
 */
using System.Collections;
using System.Collections.Generic;

namespace MELNOVO.CDMS.Server
{
    public partial class DBSource
    {
        /// <summary>
        /// Display text of a code and a description: "code_description", or the code alone when
        /// there is no description.
        /// </summary>
        public string ToStrings(string code, string description)
        {
            return string.IsNullOrEmpty(description) ? code : code + "_" + description;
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

        public string[] ExcuteDefnExpression(Project project, Doc doc, WorkFlow workFlow, CDMSObject cdmsObject, string expression, Hashtable keyWordValueList)
        {
            return new string[] { expression ?? "" };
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
            catch (System.Exception ex)
            {
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:ExcuteDefnExpression", IsDebug ? ex.ToString() : ex.Message);
                return null;
            }
        }

        public string ParseExpression(string expression)
        {
            return expression;
        }

        public string ParseExpression(Doc doc, string expression)
        {
            return expression;
        }

        public string EnvalExpression(string expression)
        {
            return CDMS.EnvalExpression(expression);
        }

        public bool CanRunActive(object target, string condition)
        {
            return true;
        }

        public string GetValueByKeyWord(Project project, Doc doc, string keyWord)
        {
            return "";
        }

        public object GetObjectByKeyWord(string keyWord)
        {
            return null;
        }

        /// <summary>
        /// Records that a key field of target was taken from an object of this source.
        /// </summary>
        public void SaveObjectField(object source, string sourceField, object target, string targetField)
        {
        }

        /// <summary>
        /// The object as this source knows it.
        /// </summary>
        public object TranObjectToThisDBSource(object value)
        {
            return value;
        }
    }
}

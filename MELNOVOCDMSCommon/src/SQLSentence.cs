using System.Collections.Generic;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// A field of a parsed SQL statement: an insert column or a set assignment.
    /// </summary>
    public class Field
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }

        public Field()
        {
        }

        public Field(string fieldName, string fieldValue)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
        }
    }

    /// <summary>
    /// A condition of a where clause; Logical is the "and"/"or" that joins it to the condition before.
    /// </summary>
    public class WhereField : Field
    {
        public string Operator { get; set; }
        public string Logical { get; set; }

        public WhereField()
        {
        }

        public WhereField(string fieldName, string fieldValue, string op, string logical)
            : base(fieldName, fieldValue)
        {
            Operator = op;
            Logical = logical;
        }
    }

    /// <summary>
    /// The fields of one part of a SQL statement (SQLParser.Sentence, SQLParser.WhereSentence).
    /// </summary>
    public class DefnSubSentence
    {
        private List<Field> fields = new List<Field>();

        public int Count
        {
            get { return fields.Count; }
        }

        public Field this[int index]
        {
            get { return fields[index]; }
        }

        public void AddField(Field field)
        {
            fields.Add(field);
        }

        public void ClearFields()
        {
            fields.Clear();
        }

        /// <summary>
        /// "where a = 1 and b > 2" from the where fields, "" when there are none.
        /// </summary>
        public string MakeWhereSentence()
        {
            string sql = "";
            foreach (WhereField field in fields)
                sql += (sql.Length == 0 ? "where " : " " + field.Logical + " ") + field.FieldName + " " + field.Operator + " " + field.FieldValue;
            return sql;
        }
    }
}

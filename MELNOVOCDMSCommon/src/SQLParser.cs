using System;
using System.Collections;

namespace MELNOVO.CDMS.Common
{
	/// <summary>
	/// SQLParser 的摘要说明: SQL 语句分解器
	/// </summary>
	public class SQLParser
	{
		/// <summary>
		/// Parse must be called before the properties are read; each call clears the field lists
		/// first, so results never carry over between statements.
		/// </summary>
		public SQLParser()
		{
		}

		private DefnSubSentence m_sentence = new DefnSubSentence();
		private DefnSubSentence m_wheresentence = new DefnSubSentence();
		private string			m_sqlType;
		private string			m_tablename;
		private ArrayList		m_selectField = new ArrayList();
		private string			m_oADOCode;


		public DefnSubSentence Sentence
		{
			get{return m_sentence;}
			set{m_sentence = value;}
		}


		public DefnSubSentence WhereSentence
		{
			get{return m_wheresentence;}
			set{m_wheresentence = value;}
		}

		public string SQLType
		{
			get{return m_sqlType;}
			set{m_sqlType = value;}
		}


		public string TableName
		{
			get{return m_tablename;}
			set{m_tablename = value;}
		}


		public string ADOCode
		{
			get{return m_oADOCode;}
			set{m_oADOCode = value;}
		}


		public ArrayList SelectField
		{
			get{return m_selectField;}
			set{m_selectField = value;}
		}


		/// <summary>
		/// 提取间接sql语句
		/// </summary>
		/// <param name="sql">原始sql语句</param>
		/// <returns>是否解析成功</returns>
		public bool Parse(string sql)
		{
			try
			{
				sql = sql.Trim(); //去掉两端空格

				sql = AssistFun.WipeoffUnwantedBlank(sql); //语句约简

				m_selectField.Clear();
				m_sentence.ClearFields();
				m_wheresentence.ClearFields();


				int type = AssistFun.IsSQL(sql);
				if ( -1 == type )	return false;  //判断是否是SQL语句.

				m_sqlType = AssistFun.SQLType[type];
                // The text before the first ':' is kept as ADOCode. With no ':', Substring(0, -1)
                // throws and Parse returns false.
                int num1 = sql.IndexOf(':');
                m_oADOCode = sql.Substring(0, num1);

                // The keyword is searched from the ':' onward, so a keyword inside the ADOCode
                // prefix is not picked up.
                num1 = sql.ToLower().IndexOf(AssistFun.SQLType[type], num1);
                // SQLType entries 0 to 3 are compared in lowercase and must stay in select,
                // insert, update, delete order.
                if (m_sqlType.ToLower() == AssistFun.SQLType[0])
				{
					return this.ParseSelect(sql.Substring(num1));
				}
                else if (m_sqlType.ToLower() == AssistFun.SQLType[1])
				{
					return this.ParseInsert(sql.Substring(num1));
				}
				else if (m_sqlType.ToLower() == AssistFun.SQLType[2])
				{
					return this.ParseUpdate(sql.Substring(num1));
				}
				else if (m_sqlType.ToLower() == AssistFun.SQLType[3])
				{
					return this.ParseDelete(sql.Substring(num1));
				}
				else
					return false;					
			}
			catch
			{
				return false;
			}			
		}


		/// <summary>
		/// 分析select语句
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		private bool ParseSelect(string sql)
		{
			try
			{
				int fromPos = sql.IndexOf("from",StringComparison.OrdinalIgnoreCase);
				int wherePos = sql.IndexOf("where",fromPos,StringComparison.OrdinalIgnoreCase);
				if (-1 != wherePos)
				{
					// The offsets assume single blanks: +5 skips "from " and -1 drops the blank
					// before "where". Example: "select a,b from t where x=1" gives from at 11 and
					// where at 18, so Substring(16, 1) = "t".
					m_tablename = sql.Substring(fromPos +5,wherePos-1 -fromPos - 5).Trim();
				}
				else
					m_tablename = sql.Substring(fromPos+5).Trim();

				// Skips "select " (7 characters) and the blank before "from": Substring(7, 11-8) =
				// "a,b".
				string[] strFields = sql.Substring(7,fromPos-8).Split(',');
				for ( int i=0; i < strFields.Length; i++)
					m_selectField.Add(strFields[i].Trim() );

				if ( -1 != wherePos ) 
					this.ParseWhere( sql.Substring( wherePos ) );

				return true;
			}
			catch
			{
				return false;
			}			
		}


		/// <summary>
		/// 分析insert语句
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		private bool ParseInsert(string sql)
		{
			try
			{
				int intoPos = sql.IndexOf("into",StringComparison.OrdinalIgnoreCase);
				int fieldsOpen = sql.IndexOf('(');
				int fieldsClose = sql.IndexOf(')');
				m_tablename = sql.Substring(intoPos +5,fieldsOpen-intoPos - 5).Trim();

				int valuesPos = sql.IndexOf("values",StringComparison.OrdinalIgnoreCase);
				if ( fieldsOpen >= valuesPos )
					return false;

				int valuesOpen = sql.IndexOf('(',valuesPos);
				int valuesClose = 0;
				// The last ')' closes the value list, so a ')' inside a value stays part of it.
				for (int i = sql.Length-1; i >= valuesOpen; i--)
				{
					if ( ')' == sql[i] )
					{
						valuesClose = i;
						break;
					}
				}
				if ( valuesClose < valuesOpen )
					return false;

				String[] strFields = sql.Substring(fieldsOpen+1,fieldsClose-fieldsOpen-1).Split(',');
				String[] strValues = sql.Substring(valuesOpen+1,valuesClose-valuesOpen-1).Split(',');				

				// The longer list decides the count. Missing names become "" and missing values
				// get a fixed placeholder, so the lengths can differ without throwing.
				int sv_len = strFields.Length > strValues.Length ? strFields.Length : strValues.Length;
				for (int i = 0; i < sv_len; i++)
				{
					Field field = new Field();
					if ( i < strFields.Length )
						field.FieldName = strFields[i].Trim();
					else
						field.FieldName = "";

					if ( i < strValues.Length )
					{
						string fieldValue = strValues[i].Trim();

						// An empty value throws here and makes ParseInsert return false.
						if ( fieldValue[0] == '\'' && fieldValue[fieldValue.Length-1] == '\'')
						{
							fieldValue = fieldValue.Substring(1,fieldValue.Length-2).Replace("''", "'");
						}

						field.FieldValue = fieldValue;
					}
					else
						field.FieldValue = "$%DH@~*&%^!#&()";

					m_sentence.AddField(field);
				}

				return true;
			}
			catch
			{
				return false;
			}			
		}


		/// <summary>
		/// 分析update语句
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		private bool ParseUpdate(string sql)
		{
			try
			{
				m_sentence.ClearFields();
				m_wheresentence.ClearFields();

				int blankPos = sql.IndexOf(' ');
				int setPos = sql.IndexOf("set",StringComparison.OrdinalIgnoreCase);
				// The table name lies between the first blank after "update" and the blank before
				// "set".
				m_tablename = sql.Substring(blankPos + 1, setPos-1-blankPos-1).Trim();
				int wherePos = sql.IndexOf("where",StringComparison.OrdinalIgnoreCase);
				if ( -1 != wherePos )
				{
					// -1 drops the blank before "where"; ParseSet removes the "set" keyword
					// itself.
					this.ParseSet( sql.Substring(setPos, wherePos-setPos-1).Trim());
				}
				else
					this.ParseSet(sql.Substring(setPos).Trim() );

				if ( -1 != wherePos )
					this.ParseWhere( sql.Substring( wherePos ));
				
				return true;
			}
			catch
			{
				return false;
			}			
		}



		/// <summary>
		/// 分析delete语句
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		private bool ParseDelete(string sql)
		{
			try
			{
				m_wheresentence.ClearFields();
				m_sentence.ClearFields();

				int fromPos = sql.IndexOf("from",StringComparison.OrdinalIgnoreCase);
				// The table name ends at the first blank after "from ". Everything after that
				// blank is treated as a WHERE clause.
				int blankPos = sql.IndexOf(' ', fromPos + 5);
				if ( -1 != blankPos )
				{				
					m_tablename = sql.Substring(fromPos + 5, blankPos-fromPos-5).Trim();
				}
				else
					m_tablename = sql.Substring(fromPos + 5).Trim();

				if ( -1 != blankPos )
					this.ParseWhere( sql.Substring( blankPos+1 ) );
				
				return true;
			}
			catch
			{
				return false;
			}			
		}


		//分解where 语句
		private void ParseWhere(string where)
		{
			WhereField where_field = new WhereField();
			where_field.Logical = "and";
			where = where.Trim().Substring(6);   //去除关键字"where"
			
			try
			{
				// Conditions end at an "and"/"or" token or at the last token. Each condition gets
				// the connector that came before it, and the first one defaults to "and".
				string[] strarray = where.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);

				string temp = "";
				for(int i=0; i < strarray.Length; i++)
				{
					string str = strarray[i].ToLower();

					if ( i == strarray.Length - 1 || str == "and" || str == "or")
					{
						if ( i == strarray.Length -1 )			//处理最后一个数据
							temp = temp.Length == 0 ? strarray[i] : temp + " " + strarray[i];

						if ( null == where_field.FieldName )
						{                            
                            // ">=" and "<=" are listed before ">" and "<" so two-character
                            // operators are not split in half. The operator is the text between
                            // name and value: for "a>=5", pos 1 and value index 3 give ">=".
                            string[] str_separator = new string[] {">=", "<=", ">", "<", "like", "=" };
							string[] str_array = temp.Split(str_separator, StringSplitOptions.RemoveEmptyEntries);

							where_field.FieldName = str_array[0].Trim();
							int pos = str_array[0].Length;
                            where_field.Operator = temp.Substring(pos, temp.IndexOf(str_array[1], pos) - pos).Trim();
							str_array[1] = str_array[1].Trim();
							if ( str_array[1][0] == '\''  && str_array[1][str_array[1].Length-1] == '\'') //去掉值的" ' "
							{
								str_array[1] = str_array[1].Substring(1,str_array[1].Length-2).Replace("''", "'");
							}
							where_field.FieldValue = str_array[1];
						}
						else
						{
							if ( temp[0] == '\''  && temp[temp.Length-1] == '\'')           //去掉值的" ' "
							{
								temp = temp.Substring(1,temp.Length-2).Replace("''", "'");
							}
							where_field.FieldValue = temp;
						}
						// A copy is stored because where_field is reused and reset for the next
						// condition.
						m_wheresentence.AddField(
							       new WhereField(where_field.FieldName, where_field.FieldValue, where_field.Operator, where_field.Logical )
								   );
						
						where_field.Logical = str;				//记录逻辑关系
						where_field.FieldName = null;             //对于一些形式不通感的表达式，对象都会生成WhereField,须注意

						temp = "";
					}
					else
						if ( str == ">" || str == "<" || str == ">=" || str == "<=" || str == "like" || str == "=")
					{                    
                        where_field.Operator = str;
						where_field.FieldName = temp;
						temp = "";
					}						
					else
					{
						temp = temp.Length == 0 ? strarray[i] : temp + " " + strarray[i];
					}
				}
			}
			catch ( System.Exception eo)
			{
				throw;
			}
		}



		//分解 set 语句
		private void ParseSet(string set)
		{
			// Drops the "set" keyword up to its first blank.
			set = set.Substring( set.IndexOf(' ') +1 );
			string[] strarray = set.Split(',');
			Field field = new Field();
			

			try
			{
				for (int i = 0; i < strarray.Length; i ++)
				{ 
					int num = strarray[i].IndexOf('=');
					field.FieldName = strarray[i].Substring(0, num).Trim();
					string fieldValue = strarray[i].Substring(num +1).Trim();

					if ( fieldValue[0] == '\'' && fieldValue[fieldValue.Length-1] == '\'' )		//去掉值的" ' "
					{
						fieldValue = fieldValue.Substring(1, fieldValue.Length-2).Replace("''", "'");
					}

					field.FieldValue = fieldValue;
					// field is reused across items, so a new Field copy is added each time.
					m_sentence.AddField( new Field(field.FieldName, field.FieldValue ) );
				}
			}
			catch ( System.Exception eo)
			{
				throw;
			}
		}
	}
}

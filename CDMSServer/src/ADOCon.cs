/*
 * Maps one row of dbo.CDMS_ADOCon: an outside database that activities (DefExcuteSQL) and
 * attribute expressions query. Each call opens its own ADO.NET connection, apart from the data
 * context of dBSource, and closes it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Npgsql;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Persists through LINQ to SQL by the Column attributes and through ISerializable by four
    /// named values. The mTableList cache is not written by GetObjectData, so a deserialized copy
    /// reads the schema again the first time TableList is used.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_ADOCon")]
    public class ADOCon : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// One shared instance serves every PropertyChanging event, because the name it carries is
        /// empty and it holds no state specific to the change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private string _Code;
        private string _ADOConnectString;
        private enDataBaseType _ADODataBaseType;
        /// <summary>
        /// Holds the schema that TableList reads. It stays null until the first read, and the
        /// ADOConnectString setter sets it back to null.
        /// </summary>
        private List<DataBaseTable> mTableList;

        public ADOCon() { }

        /// <summary>
        /// Reads the same four keys that GetObjectData writes. The enum travels as its int value,
        /// so it comes back by number rather than by name.
        /// </summary>
        public ADOCon(SerializationInfo info, StreamingContext context)
        {
            _O_No = info.GetInt32("O_No");
            _Code = info.GetString("Code");
            _ADOConnectString = info.GetString("ADOConnectString");
            _ADODataBaseType = (enDataBaseType)info.GetInt32("ADODataBaseType");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("O_No", _O_No);
            info.AddValue("Code", _Code);
            info.AddValue("ADOConnectString", _ADOConnectString);
            info.AddValue("ADODataBaseType", (int)_ADODataBaseType);
        }

        /// <summary>
        /// Identity key that the database generates. AutoSync.OnInsert copies the new value back
        /// into _O_No after an insert.
        /// </summary>
        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        [Column(Name="o_code", Storage="_Code", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string Code { get { return _Code; } set { if (_Code != value) { SendPropertyChanging(); _Code = value; SendPropertyChanged("Code"); } } }

        /// <summary>
        /// Clearing mTableList in the setter makes the next TableList read query the database that
        /// the new string names.
        /// </summary>
        [Column(Name="o_connectstring", Storage="_ADOConnectString", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string ADOConnectString { get { return _ADOConnectString; } set { if (_ADOConnectString != value) { SendPropertyChanging(); _ADOConnectString = value; mTableList = null; SendPropertyChanged("ADOConnectString"); } } }

        [Column(Name="o_databasetype", Storage="_ADODataBaseType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enDataBaseType ADODataBaseType { get { return _ADODataBaseType; } set { if (_ADODataBaseType != value) { SendPropertyChanging(); _ADODataBaseType = value; SendPropertyChanged("ADODataBaseType"); } } }

        /// <summary>The key that DefExcuteSQL.O_ADOConNo holds.</summary>
        public int ADOID { get { return O_No; } }

        /// <summary>
        /// Setters call this before they assign the field, so listeners such as a DataContext's
        /// change tracking can still see the old value.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Setters reach this only when the value really differs. Assigning an equal value
        /// therefore neither raises the event nor sets StatusModify.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        /// <summary>
        /// An open connection to the database. A connect string with a Host= key is PostgreSQL's
        /// (Npgsql); any other goes by ADODataBaseType, the way Authenticate.ValidateADO chooses.
        /// </summary>
        private DbConnection Open()
        {
            DbConnection conn;
            // The key must stand at the start or just after a semicolon, and an equals sign must
            // follow it. "Host=db;Port=5432" and "Server=x;host = db" match, while "Hostname=db"
            // and "MyHost=db" do not. A null string counts as empty and falls through to the type
            // checks.
            if (Regex.IsMatch(ADOConnectString ?? "", @"(^|;)\s*Host\s*=", RegexOptions.IgnoreCase))
                conn = new NpgsqlConnection();
            else if (ADODataBaseType == enDataBaseType.SQLSERVER)
                conn = new SqlConnection();
            else if (ADODataBaseType == enDataBaseType.ORACLE)
                conn = new OracleConnection();
            else if (ADODataBaseType == enDataBaseType.OLEDB)
                conn = new OleDbConnection();
            else
                conn = new OdbcConnection();
            conn.ConnectionString = ADOConnectString;
            // The caller owns the open connection returned here, and every caller in this class
            // disposes it with a using block.
            conn.Open();
            return conn;
        }

        /// <summary>Runs the query; every cell of every row as text, row after row (null as "").</summary>
        public string[] ExecuteSQL(string sql)
        {
            // The result is flat and carries no column count. Two columns and three rows give six
            // strings, r1c1, r1c2, r2c1 and so on, so callers must know the width to split them. A
            // query with no rows gives an empty array.
            List<string> values = new List<string>();
            using (DbConnection conn = Open())
            using (DbCommand command = conn.CreateCommand())
            {
                command.CommandText = sql;
                using (DbDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        for (int i = 0; i < reader.FieldCount; i++)
                            values.Add(reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i)));
            }
            return values.ToArray();
        }

        /// <summary>Runs the statement and returns the number of rows it touched.</summary>
        public int ExecuteCommand(string sql)
        {
            using (DbConnection conn = Open())
            using (DbCommand command = conn.CreateCommand())
            {
                command.CommandText = sql;
                // Some providers return -1 for statements that change no rows, such as DDL or a
                // SELECT.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The tables of the database with their columns, read once from the provider's
        /// "Columns" schema; system schemas are left out.
        /// </summary>
        public List<DataBaseTable> TableList
        {
            get
            {
                if (mTableList == null)
                {
                    List<DataBaseTable> list = new List<DataBaseTable>();
                    using (DbConnection conn = Open())
                    {
                        // Each provider shapes this table its own way, so the code below looks up
                        // the column names before reading any row.
                        DataTable columns = conn.GetSchema("Columns");
                        // Falls back to TYPE_NAME when DATA_TYPE is missing. If neither column
                        // exists, reading row[typeColumn] throws.
                        string typeColumn = columns.Columns.Contains("DATA_TYPE") ? "DATA_TYPE" : "TYPE_NAME";
                        bool hasSchema = columns.Columns.Contains("TABLE_SCHEMA");
                        foreach (DataRow row in columns.Rows)
                        {
                            // Lowercasing lets a schema reported as "SYS" be left out too. Without
                            // a TABLE_SCHEMA column the schema is "", which is never skipped.
                            string schema = hasSchema ? Convert.ToString(row["TABLE_SCHEMA"]).ToLower() : "";
                            if (schema == "pg_catalog" || schema == "information_schema" || schema == "sys")
                                continue;
                            string name = Convert.ToString(row["TABLE_NAME"]);
                            // Columns are grouped by table name alone, so tables of the same name
                            // in different schemas merge into one entry.
                            DataBaseTable table = list.Find(t => t.TableName == name);
                            if (table == null)
                                list.Add(table = new DataBaseTable(name));
                            table.FieldNameList.Add(Convert.ToString(row["COLUMN_NAME"]));
                            // The type is mapped before it is stored. "varchar" becomes
                            // "nvarchar", "bpchar" becomes "nchar", and "timestamp with time zone"
                            // or "date" becomes "datetime". Any other name, such as "int4", is
                            // kept as it is.
                            string type = Convert.ToString(row[typeColumn]);
                            // Npgsql names text and date types its own way; callers quote values by the SQL Server names.
                            table.FieldTypeList.Add(type == "varchar" ? "nvarchar" : type == "bpchar" ? "nchar" : type.StartsWith("timestamp") || type == "date" ? "datetime" : type);
                        }
                    }
                    // The cache is assigned only after the whole read succeeds. If the read
                    // throws, mTableList stays null and the next access tries again.
                    mTableList = list;
                }
                return mTableList;
            }
        }
    }

    /// <summary>One table of an ADOCon database: its name, and its columns' names and types.</summary>
    [Serializable]
    public class DataBaseTable
    {
        /// <summary>
        /// The lists start empty, and their setters are private. They are only ever added to, in
        /// step, so index i of FieldNameList and of FieldTypeList describes the same column.
        /// </summary>
        public DataBaseTable(string tableName)
        {
            TableName = tableName;
            FieldNameList = new List<string>();
            FieldTypeList = new List<string>();
        }

        public string TableName { get; private set; }
        public List<string> FieldNameList { get; private set; }
        public List<string> FieldTypeList { get; private set; }
    }
}

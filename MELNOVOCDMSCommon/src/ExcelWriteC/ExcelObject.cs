/*
 * Writes and reads Excel sheets through an OLE DB connection that the constructor opens and Close
 * ends. WriteTable creates a sheet and remembers its name, so it must run before AddNewRow, which
 * inserts each row into the sheet created last. ReadTable does not use that name and loads any
 * sheet by name.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace MELNOVO.CDMS.Common.ExcelWriteC
{
    /// <summary>
    /// An Excel workbook opened through the Jet OLE DB provider, each sheet a table.
    /// </summary>
    public class ExcelObject
    {
        private OleDbConnection conn;
        private string tableName;

        public ExcelObject(string path)
        {
            conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;HDR=Yes\"");
            conn.Open();
        }

        /// <summary>
        /// Creates the sheet tableName with the columns (name, SQL type) that AddNewRow then fills.
        /// </summary>
        public void WriteTable(string tableName, Dictionary<string, string> columns)
        {
            this.tableName = tableName;
            List<string> defs = new List<string>();
            foreach (KeyValuePair<string, string> column in columns)
                defs.Add(column.Key + " " + column.Value);
            // Each dictionary entry becomes "name type" in the column list, so an entry Name →
            // TEXT adds Name TEXT.
            using (OleDbCommand cmd = new OleDbCommand("CREATE TABLE [" + tableName + "] (" + string.Join(",", defs) + ")", conn))
                cmd.ExecuteNonQuery();
        }

        public void AddNewRow(DataRow row)
        {
            List<string> names = new List<string>(), marks = new List<string>();
            using (OleDbCommand cmd = new OleDbCommand("", conn))
            {
                foreach (DataColumn dc in row.Table.Columns)
                {
                    names.Add("[" + dc.ColumnName + "]");
                    marks.Add("?");
                    // Every value is sent as its ToString text through a positional ? parameter,
                    // matched to its column by order; a DBNull value becomes an empty string.
                    cmd.Parameters.AddWithValue(dc.ColumnName, row[dc].ToString());
                }
                cmd.CommandText = "INSERT INTO [" + tableName + "] (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")";
                cmd.ExecuteNonQuery();
            }
        }

        public DataTable ReadTable(string tableName)
        {
            DataTable dt = new DataTable(tableName);
            // The $ suffix addresses the worksheet by name, unlike the bare name used when
            // creating and inserting.
            using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + tableName + "$]", conn))
                adapter.Fill(dt);
            return dt;
        }

        public void Close()
        {
            conn.Close();
        }
    }
}

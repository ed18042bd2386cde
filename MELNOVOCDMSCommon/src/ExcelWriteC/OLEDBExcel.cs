/*
 * Moves DataTables to and from an Excel file through ExcelObject. InsertData creates a sheet from
 * a DataTable's columns and appends its rows. QueryTable reads back the sheet named after a
 * project. Both close the ExcelObject in a finally block, so the file is released even when a step
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.ExcelWriteC
{
    public class OLEDBExcel
    {
        /// <summary>
        /// Creates a table named dt.TableName and appends each row in order. Any exception is
        /// logged to the server log and swallowed, so the result is true in every case.
        /// </summary>
        public static bool InsertData(string path, DataTable dt)
        {
            try
            {
                ExcelObject objXls = new ExcelObject(path);
                try
                {
                Dictionary<string, string> value = new Dictionary<string, string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    // Each column is declared as CHAR(255) text under its bracketed name; for
                    // example, column Code becomes [Code].
                    value.Add("[" + dc.ColumnName + "]", "CHAR(255)");
                }

                // The table must exist before AddNewRow is called, so it is created before any
                // rows are written.
                objXls.WriteTable(dt.TableName, value);
                foreach (DataRow dr in dt.Rows)
                {
                    objXls.AddNewRow(dr);
                }

                }
                finally
                {
                    // Runs whether or not the writes succeeded; the outer catch then logs any
                    // error.
                    objXls.Close();
                }
            }
            catch (Exception e)
            {
                MELNOVO.CDMS.Server.CDMS.Write(e.ToString());
            }
            return true;

        }
        public static DataTable QueryTable(string path,MELNOVO.CDMS.Server.Project proj,bool isRootProj)
        {
            // The root project's sheet is named after its data-source code; any other project's
            // sheet is named after its KeyWord.
            string strTableName = isRootProj ? proj.dBSource.DBSourceCode : proj.KeyWord;
            DataTable dt = new DataTable(strTableName); 
            ExcelObject objXls = new ExcelObject(path);
            try
            {
                // The empty table built above is replaced by whatever ReadTable returns. If
                // ReadTable throws, the exception reaches the caller after Close has run.
                dt = objXls.ReadTable(strTableName);
            }
            finally
            {
                objXls.Close();
            }
            return dt;
        }
    }
}

/*
 * Lets a user edit a project's sheet in a visible Excel window and writes the edits back to the
 * server. OpenExcel starts Excel, hooks two events, opens the workbook and shows the sheet. As the
 * selection moves, each cell the user leaves is checked against TempDefnList. When the workbook
 * closes, it is saved, re-read with OLEDBExcel.QueryTable, and its rows are written to child
 * projects (p true) or documents (p false) of proj. All state is static, so only one session can
 * run at a time. TempDefnList, proj, p and isRootProj are read by the handlers, so they are set
 * before the user edits or closes.
 */
using MELNOVO.CDMS.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MELNOVO.CDMS.Common.ExcelWriteC
{
    public class OfficeExcel
    {
        private static Microsoft.Office.Interop.Excel.Application appExcel;
        private static Workbooks workBooks;
        private static Workbook workBook;
        private static Worksheet workSheet;
        private static Worksheets workSheets;
        /// <summary>
        /// The range the selection was last on. The selection handler validates it when the
        /// selection moves away.
        /// </summary>
        private static Range range;
        public static MELNOVO.CDMS.Server.Project proj;
        public static bool p = true;
        public static List<TempDefn> TempDefnList;
        public static bool isRootProj = false;
        public static bool OpenExcel(string key, string path)
        {
            // The events are hooked before the workbook opens, so no selection change or close is
            // missed.
            appExcel = new ApplicationClass();
            appExcel.SheetSelectionChange += new AppEvents_SheetSelectionChangeEventHandler(appExcel_SheetSelectionChange);
            appExcel.WorkbookBeforeClose += new AppEvents_WorkbookBeforeCloseEventHandler(appExcel_WorkbookBeforeClose);
            object missing = Missing.Value;
            // Missing.Value fills every optional Open argument, so Excel uses its own defaults.
            workBook = appExcel.Workbooks.Open(path, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing,missing,missing);
            try
            {
                // Sheet names are compared without regard to case. If none matches, workSheet
                // stays as it was (null on first use). Activate then throws, the error is logged,
                // and Excel is still shown.
                foreach (Worksheet temp in workBook.Worksheets)
                {
                    if (temp.Name.ToUpper() == key.ToUpper())
                    {
                        workSheet = temp;
                        break;
                    }
                }
                workSheet.Activate();
                //隐藏第一行
                Range range1 = (Range)workSheet.Cells[1, 1];
                Range range1_column = range1.EntireColumn;
                Range range1_row = range1.EntireRow;
                range1_row.Hidden=true;
                // This seeds the last-selected range, so the first move of the selection has
                // something to validate.
                range = workSheet.Cells.CurrentRegion;
                int i = workSheet.UsedRange.Rows.Count;
                int j = workSheet.UsedRange.Columns.Count;
                // Autofits columns 1 to the used-range column count.
                for (int k = 1; k <= j; k++)
                {
                    Range temp = (Range)workSheet.Cells[1, k];
                    temp.EntireColumn.AutoFit();
                }
            }
            catch (Exception ex)
            {
                MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
            }
            // Excel is made visible and true is returned even when setup failed.
            appExcel.Visible = true;
            
            return true;
        }
        /// <summary>
        /// Set after a failed check, so moving back to the bad cell does not raise the warning
        /// again. Trace: the user leaves an invalid C5 for D5, a warning is shown, and C5 is
        /// reactivated (the flag is now set). Leaving C5 again skips the check, moves range on, and
        /// clears the flag. So the user can leave an invalid cell after one warning.
        /// </summary>
        private static bool bCheck = false;

        private static void appExcel_SheetSelectionChange(object Sh, Microsoft.Office.Interop.Excel.Range Target)
        {
            // The check runs only when the selection leaves a different range than the one being
            // entered.
            if (range != null && !range.Equals(Target))
            {
                if (!bCheck)
                {
                    if (!CheckValue(range))
                    {
                        bCheck = true;
                        System.Windows.Forms.MessageBox.Show("输入不合法");
                        // Returning here keeps range on the invalid cell, so the next selection
                        // change can act on it.
                        range.Activate();
                        return;
                    }
                }
            }
            // Records the new selection and re-arms checking for it.
            if (!Target.Equals(range))
            {
                bCheck = false;
                range = Target;
            }
        }

        /// <summary>
        /// Checks one cell against the template definition for its column. Empty cells, columns A
        /// and B, and columns beyond the list all pass. Column C maps to TempDefnList[0], D to [1],
        /// and so on.
        /// </summary>
        private static bool CheckValue(Microsoft.Office.Interop.Excel.Range range)
        {
            System.Text.RegularExpressions.Regex r_int = new System.Text.RegularExpressions.Regex(@"^(-?((0)|([1-9][0-9]*)))$");
            System.Text.RegularExpressions.Regex r_float = new System.Text.RegularExpressions.Regex(@"^(-?((0)|([1-9][0-9]*))((.[0-9]*)?))$");
            System.Text.RegularExpressions.Regex r_date = new System.Text.RegularExpressions.Regex(@"^([0-9]{4}-((0?[1-9])|(1[0-2]))-((0?[1-9])|([1-2][0-9])|(3[0-1])) ((0?[0-9])|(1[0-9])|(2[0-3])):((0?[0-9])|([1-5][0-9])):((0?[0-9])|([1-5][0-9])))$");
            object value = range.Value2;
            if (value == null) return true;
            string temp = "";
            int i = range.Column - 3;
            if (i >= 0 && i <= TempDefnList.Count - 1)
            {
                TempDefn aT = TempDefnList[i];
                // An Integer cell passes whenever it converts to double; the value is truncated
                // before the pattern test. For example, 3.7 becomes "3" and passes, while "abc"
                // fails the conversion and returns false.
                if (aT.Data_Type == enDateType.Integer)
                {
                    double number;
                    try
                    {
                        number = Convert.ToDouble(value);
                        temp = ((int)number).ToString();
                    }
                    catch { return false; }
                    return r_int.IsMatch(temp);
                }
                else if (aT.Data_Type == enDateType.Double)
                {
                    // A Double cell is converted, then its ToString form is matched. 2.5 gives
                    // "2.5" and passes; 1E+20 gives "1E+20", which the pattern rejects.
                    double number;
                    try { number = Convert.ToDouble(value); } catch { return false; }
                    temp = number.ToString();
                    return r_float.IsMatch(temp);
                }

                else if (aT.Data_Type == enDateType.Date)
                {
                    // Date cells come from Value2 as OLE Automation doubles and are formatted
                    // first. Text cells are matched as typed, so they must look like a four-digit
                    // year, month and day joined by hyphens, a space, then hours:minutes:seconds;
                    // one-digit parts are allowed.
                    temp = (value is double) ? DateTime.FromOADate((double)value).ToString("yyyy-MM-dd HH:mm:ss") : value.ToString();
                    return r_date.IsMatch(temp);
                }
            }
            // Any other data type is not checked.
            return true;
        }

        private static void appExcel_WorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook Wb, ref bool Cancel)
        {
            // The workbook is saved first, because the OLE DB read below sees only what is on
            // disk.
            Wb.Save();
            System.Data.DataTable dt = OLEDBExcel.QueryTable(Wb.FullName, proj, isRootProj);
            if (dt != null)
            {
                // The loop starts at index 1, so row 0 of the table read back is never applied.
                for (int ie = 1; ie < dt.Rows.Count; ie++)
                {
                    DataRow dr = dt.Rows[ie];
                    if (p)
                    {
                        // Column 0 holds the child project's name and column 1 its description.
                        // Each later column's name is used as an attribute keyword.
                        string strCode = dr[dt.Columns[0]] as string;
                        Server.Project aProj = proj.GetProjectByName(strCode);
                        if (aProj != null)
                        {
                            aProj.O_projectdesc = dr[dt.Columns[1]] as string;
                            aProj.Modify();
                            for (int je = 2; je < dt.Columns.Count; je++)
                            {
                                AttrData aAD = aProj.GetAttrDataByKeyWord(dt.Columns[je].ColumnName);
                                if (aAD != null)
                                {
                                    string temp = "";
                                    // SPECIFIC numeric attributes are stored as text. Integer
                                    // values are truncated (12.9 becomes "12"), and values that
                                    // fail to convert become "".
                                    if (aAD.TempDefn.Attr_type == Server.enAttrType.SPECIFIC && (aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Integer || aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Double))
                                    {
                                        try
                                        {
                                            double number = Convert.ToDouble(dr[dt.Columns[je]]);
                                            if (aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Integer)
                                            {
                                                temp = ((int)number).ToString();
                                            }
                                            else
                                            {
                                                temp = number.ToString();
                                            }
                                        }
                                        catch
                                        {
                                            temp = "";
                                        }
                                    }
                                    else
                                    {
                                        // Every other attribute keeps only string cells; a number
                                        // or date read into a non-string cell is stored as "".
                                        temp = (dr[dt.Columns[je]] is string) ? (dr[dt.Columns[je]] as string) : "";
                                    }
                                    aAD.SetCodeDesc(temp);
                                }
                            }
                            // Attribute changes are saved once per project, after all its columns
                            // are set.
                            aProj.AttrDataList.SaveData();
                        }
                    }
                    else
                    {
                        string strCode = dr[dt.Columns[0]] as string;
                        // Rows without a code are skipped. Documents are matched on Code without
                        // regard to case, and the first match is used.
                        if (strCode == null) continue;
                        var v1 = proj.DocList.Where(doc => doc.Code.ToUpper() == strCode.ToUpper());
                        if (v1 != null && v1.Count() > 0)
                        {
                            Server.Doc aDoc = v1.ElementAt(0);
                            if (aDoc != null)
                            {
                                aDoc.O_itemdesc = dr[dt.Columns[1]] as string;
                                aDoc.Modify();
                                for (int je = 2; je < dt.Columns.Count; je++)
                                {
                                    AttrData aAD = aDoc.GetAttrDataByKeyWord(dt.Columns[je].ColumnName);
                                    if (aAD != null)
                                    {
                                        string temp = "";
                                        if (aAD.TempDefn.Attr_type == Server.enAttrType.SPECIFIC && (aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Integer || aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Double))
                                        {
                                            try
                                            {
                                                double number = Convert.ToDouble(dr[dt.Columns[je]]);
                                                if (aAD.TempDefn.Data_Type == MELNOVO.CDMS.Server.enDateType.Integer)
                                                {
                                                    temp = ((int)number).ToString();
                                                }
                                                else
                                                {
                                                    temp = number.ToString();
                                                }
                                            }
                                            catch
                                            {
                                                temp = "";
                                            }
                                        }
                                        else
                                        {
                                            temp = (dr[dt.Columns[je]] is string) ? (dr[dt.Columns[je]] as string) : "";
                                        }
                                        aAD.SetCodeDesc(temp);
                                    }
                                }
                                aDoc.AttrDataList.SaveData();
                            }
                        }
                    }
                }
            }
            // Every process named EXCEL is killed, not only the instance started here. Cancel is
            // never set, so the close is not blocked.
            Process[] temp1 = Process.GetProcessesByName("EXCEL");
            foreach (Process t in temp1)
            {
                t.Kill();
            }
            Marshal.FinalReleaseComObject(appExcel); appExcel = null;
        }
        private bool UploadData(System.Data.DataTable dt, Server.Project proj)
        {
            return true;
        }
    }
}

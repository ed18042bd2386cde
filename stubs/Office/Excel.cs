// Stands in for Excel's COM interop (Microsoft.Office.Interop.Excel): no Excel runs. Workbooks.Open
// gives a workbook of three empty sheets (the file's content is not read) whose cells are held in
// memory, so values written through Range.Value2 can be read back; Save, Visible and Quit do nothing
// else. Only the members OfficeExcel.cs, WorkFlowContentCtrl.cs, LocalPathManager.cs and Global.cs use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

    public class _Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }
        public int Hwnd { get { return 0; } }
        /// <summary>Raised by Excel when the user closes a workbook; no Excel runs here to raise it.</summary>
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        /// <summary>Raised by Excel when the user selects cells; no Excel runs here to raise it.</summary>
        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public Application Application { get { return this as Application; } }
        public void Quit() { }
    }

    public class Application : _Application { }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        /// <summary>Excel's 15-argument Open; only Filename is used.</summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            if (!File.Exists(Filename)) throw new FileNotFoundException("Excel stand-in: file not found", Filename);
            return new Workbook(Path.GetFullPath(Filename));
        }

        public void Close() { }
    }

    public class Workbook
    {
        internal Workbook(string fullName)
        {
            FullName = fullName;
            for (int i = 1; i <= 3; i++) Worksheets.Add(new Worksheet("Sheet" + i));
        }

        public string FullName { get; }
        public Worksheets Worksheets { get; } = new Worksheets();
        public bool Saved { get; set; } = true;
        public void Save() { Saved = true; }
    }

    public class Worksheets : IEnumerable
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal void Add(Worksheet sheet) { sheets.Add(sheet); }

        /// <summary>1-based index or sheet name, as in Excel.</summary>
        public object this[object index]
        {
            get { return index is string ? (object)sheets.Find(s => s.Name == (string)index) : sheets[Convert.ToInt32(index) - 1]; }
        }

        public IEnumerator GetEnumerator() { return sheets.GetEnumerator(); }
    }

    public class Worksheet
    {
        internal readonly Dictionary<long, object> values = new Dictionary<long, object>();

        internal Worksheet(string name) { Name = name; }

        public string Name { get; set; }
        public void Activate() { }
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

        /// <summary>From A1 to the last row and column holding a value (at least A1).</summary>
        public Range UsedRange
        {
            get
            {
                int rows = 1, cols = 1;
                foreach (long key in values.Keys)
                {
                    rows = Math.Max(rows, (int)(key >> 20));
                    cols = Math.Max(cols, (int)(key & 0xFFFFF));
                }
                return new Range(this, 1, 1, rows, cols);
            }
        }
    }

    /// <summary>A block of cells of one sheet; Cells[r, c] is relative to its top-left cell.</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row, col, rows, cols, count;

        internal Range(Worksheet sheet, int row, int col, int rows, int cols, int count = -1)
        {
            this.sheet = sheet; this.row = row; this.col = col; this.rows = rows; this.cols = cols;
            this.count = count < 0 ? rows * cols : count;
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(sheet, row + Convert.ToInt32(RowIndex) - 1, col + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
        }

        public Range Cells { get { return this; } }
        public Range Rows { get { return new Range(sheet, row, col, rows, cols, rows); } }
        public Range Columns { get { return new Range(sheet, row, col, rows, cols, cols); } }
        public int Count { get { return count; } }
        public int Column { get { return col; } }
        public Range EntireRow { get { return new Range(sheet, row, 1, rows, 16384); } }
        public Range EntireColumn { get { return new Range(sheet, 1, col, 1048576, cols); } }
        public Range CurrentRegion { get { return sheet.UsedRange; } }
        public object Hidden { get; set; }

        /// <summary>Value of the top-left cell; setting it writes that cell.</summary>
        public object Value2
        {
            get { object v; return sheet.values.TryGetValue(((long)row << 20) | (uint)col, out v) ? v : null; }
            set { sheet.values[((long)row << 20) | (uint)col] = value; }
        }

        public object Text { get { return Convert.ToString(Value2); } }
        public object AutoFit() { return null; }
        public object Activate() { return null; }

        public override bool Equals(object obj)
        {
            Range r = obj as Range;
            return r != null && r.sheet == sheet && r.row == row && r.col == col && r.rows == rows && r.cols == cols;
        }

        public override int GetHashCode() { return (row << 14) ^ col; }
    }
}

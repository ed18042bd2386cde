// Stands in for MS Project's COM interop (Microsoft.Office.Interop.MSProject): plain objects holding
// the task outline and task tables MTask.cs reads; nothing opens a project file.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.MSProject
{
    public enum PjField { pjTaskName = 188743694 }

    public class Application
    {
        public string FieldConstantToFieldName(PjField Field) { return Field.ToString(); }
    }

    public class Project
    {
        public List<Table> TaskTables { get; } = new List<Table>();
    }

    public class Table
    {
        public List<TableField> TableFields { get; } = new List<TableField>();
    }

    public class TableField
    {
        public PjField Field { get; set; }
        public string Title { get; set; }
        public Application Application { get; } = new Application();
    }

    public class Task
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public short OutlineLevel { get; set; }
        public List<Task> OutlineChildren { get; } = new List<Task>();
        public Dictionary<PjField, string> Fields { get; } = new Dictionary<PjField, string>();

        public string GetField(PjField FieldID) { string v; return Fields.TryGetValue(FieldID, out v) ? v : ""; }
    }
}

// Microsoft.Office.Interop.Word: only a `using` line names it.
namespace Microsoft.Office.Interop.Word { internal class Placeholder { } }

using System;
using System.Reflection;

using System.Windows.Forms;

namespace MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow
{
    /// <summary>
    /// Grid text cell whose editor is the AuditTextBox, edited as multi-line text and holding
    /// string values that default to empty.
    /// </summary>
    class AuditGridCell : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Mono's text box cell hands the grid an editor of its own (its private field
            // editingControl) in place of the one EditType made; it keeps the one it is given.
            FieldInfo monoEditor = typeof(DataGridViewTextBoxCell).GetField("editingControl", BindingFlags.NonPublic | BindingFlags.Instance);
            if (monoEditor != null) monoEditor.SetValue(this, DataGridView.EditingControl);
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);          

            // The editing control is created from EditType, so this cast yields an AuditTextBox; a
            // null cell value shows as an empty box rather than failing.
            AuditTextBox ctl = DataGridView.EditingControl as AuditTextBox;
            ctl.Text = this.Value != null ? this.Value.ToString() : "";
            // Multiline lets the review comment hold line breaks while it is edited in the grid.
            ctl.Multiline = true;
        }

        // Return the type of the editing contol that AuditGridCell uses.
        public override Type EditType
        {
            get
            {                              
                return typeof(AuditTextBox);
            }
        }

        // Return the type of the value that AuditGridCell contains.

        public override Type ValueType
        {
            get
            {
                return typeof(System.String);
            }
        }

        // Return the default value of a new row's cell.
        public override object DefaultNewRowValue
        {
            get
            {
                return "";
            }
        }

        // Mono reads every cell of the grid's new row as DefaultNewRowValue, also the text just
        // typed into it while it is committed (when CellValueChanged stores it as a new audit):
        // the value the cell holds (Mono's private field valuex) is read instead.
        static readonly FieldInfo monoValue = typeof(DataGridViewCell).GetField("valuex", BindingFlags.NonPublic | BindingFlags.Instance);
        protected override object GetValue(int rowIndex)
        {
            if (monoValue != null && DataGridView != null && rowIndex == DataGridView.NewRowIndex)
                return monoValue.GetValue(this) ?? DefaultNewRowValue;
            return base.GetValue(rowIndex);
        }

        DateTime preKeyTime;
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            base.OnKeyDown(e, rowIndex);
        }

        Keys preKey = Keys.None;
    }
}

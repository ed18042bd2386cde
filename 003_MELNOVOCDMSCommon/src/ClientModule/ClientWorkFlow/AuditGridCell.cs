using System;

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

        DateTime preKeyTime;
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            base.OnKeyDown(e, rowIndex);
        }

        Keys preKey = Keys.None;
    }
}

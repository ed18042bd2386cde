using System.Windows.Forms;

namespace MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow
{
    /// <summary>
    /// Audit grid column: its cells are AuditGridCells, edited in a multi-line AuditTextBox.
    /// </summary>
    public class AuditGridColumn : DataGridViewColumn
    {
        public AuditGridColumn() : base(new AuditGridCell())
        {
        }
    }

    /// <summary>
    /// Editing control of AuditGridCell: the grid's text box editor, multi-line, so Enter starts
    /// a new line instead of ending the edit.
    /// </summary>
    public class AuditTextBox : DataGridViewTextBoxEditingControl
    {
        public override bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && Multiline)
                return true;
            return base.EditingControlWantsInputKey(keyData, dataGridViewWantsInputKey);
        }
    }
}

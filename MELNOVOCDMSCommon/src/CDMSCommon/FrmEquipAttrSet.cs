/*
 * Form with no logic of its own; its constructor only builds the designer-generated controls.
 */
using System.Windows.Forms;

namespace CDMSCommon
{
    public partial class FrmEquipAttrSet : DevComponents.DotNetBar.OfficeForm
    {
        public FrmEquipAttrSet()
        {
            InitializeComponent();
        }
    }
}

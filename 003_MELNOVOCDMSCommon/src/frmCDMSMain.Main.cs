using System;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class frmCDMSMain : Form
    {
        public delegate void ButtonClickEvent(object sender, EventArgs e);
    }
}

/*
 * Lists the given work states in a list box and returns the chosen one through SelWorkState when
 * OK is pressed or an item is double-clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 选择流程要跳转到的状态。
    /// </summary>
    public partial class fmSelNextWorkState : Form
    {
        private List<WorkState> wsList;

        /// <summary>选中的状态，取消时为 null。</summary>
        public WorkState SelWorkState = null;

        public fmSelNextWorkState(List<WorkState> workStates)
        {
            InitializeComponent();
            wsList = workStates;
            // Items are added in list order, so a list box index is also an index into wsList.
            foreach (WorkState ws in wsList)
                lbWorkState.Items.Add(ws.ToString);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no selection the form stays open and SelWorkState stays null.
            if (lbWorkState.SelectedIndex < 0)
            {
                MessageBox.Show("请选择一个状态!", "提示");
                return;
            }
            SelWorkState = wsList[lbWorkState.SelectedIndex];
            DialogResult = DialogResult.OK;
        }
    }
}

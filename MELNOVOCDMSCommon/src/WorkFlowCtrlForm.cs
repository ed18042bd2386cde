using System;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 流程管理窗口：承载一个显示该流程的 WorkFlowContentCtrl。
    /// </summary>
    public partial class WorkFlowCtrlForm : Form
    {
        private WorkFlow workFlow = null;

        /// <summary>主文档ID，显示时传给 WorkFlowContentCtrl(其他流程页用它)。</summary>
        public int MainDocID = -1;

        public WorkFlowCtrlForm(WorkFlow wf)
        {
            InitializeComponent();
            workFlow = wf;
            if (wf != null)
                this.Text += " - " + wf.ToString;
            // The control's title, where the workflow stands, follows the form's own after each pass.
            string title = this.Text;
            wfContentCtrl.TextChanged += delegate { this.Text = title + wfContentCtrl.Text; };
        }

        private void WorkFlowCtrlForm_Load(object sender, EventArgs e)
        {
            wfContentCtrl.MainDocID = MainDocID;
            if (workFlow != null)
                wfContentCtrl.ShowWorkFlow(workFlow);
        }
    }
}

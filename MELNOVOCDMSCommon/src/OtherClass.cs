/*
 * Provides a test window that shows one workflow branch definition, and a static hook for the
 * server host's stop event.
 */
using System.Windows.Forms;
using DevComponents.AdvTree;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.WebService.Client;

using MELNOVO.CDMS.Common;

namespace MELNOVO.CDMS.Common
{
    public class TestForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        public DBSource dbs = null;
        /// <summary>
        /// Logs in through the given source, looks up a workflow definition by a fixed code, takes
        /// its first state and that state's first branch, and shows the branch in a control that
        /// fills the form.
        /// </summary>
        public TestForm(DBSource dbs)
        {
            InitializeComponent();
            this.dbs = dbs;
            dbs.Login("admin","<password>");
            DefWorkFlow defWorkFlow = dbs.GetDefWorkFlowByCode("GHHHH");
            DefWorkState defWorkState = defWorkFlow.DefWorkStateList[0];
            DefStateBranch defBranch = defWorkState.DefStateBranchList[0];
            ucDWFInfo ucc = new ucDWFInfo(defBranch);
            ucc.ShowObjectInfo(defBranch);
            this.Controls.Add(ucc);
            ucc.Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 465);
            this.Name = "TestForm";
            this.Text = "TestForm";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// CDMS中间件服务端Host事件类
    /// </summary>
    public class CDMSServerHostEvent
    {
        public delegate void ServiceStopHandler();
        /// <summary>
        /// Static, so the whole process shares one handler chain; it starts as null, so code that
        /// raises it must check for null first.
        /// </summary>
        public static ServiceStopHandler OnServiceStop = null;

    }

   

}

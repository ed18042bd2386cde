/*
 * Progress window shown while a workflow is submitted. Other code sets its public fields, and the
 * 200 ms timer polls them. On each tick it copies the text to the label, closes the form once
 * NeedClosedNow is set, and stays topmost only outside hide mode and while no other form is over
 * it.
 */
using System;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 提交流程时的进度窗口。它在自己的线程上以 ShowDialog 运行，其余字段由提交线程设置，
    /// 由计时器读取。
    /// </summary>
    public partial class FmWFStartProgress : Form
    {
        /// <summary>设为 true 后窗口自行关闭。</summary>
        public volatile bool NeedClosedNow = false;
        /// <summary>进度条在后台显示(不置顶)。</summary>
        public bool IsRunInHideMode = false;
        /// <summary>插件窗口弹出期间不置顶。</summary>
        public volatile bool UnderAnotherForm = false;
        /// <summary>显示的进度文字。</summary>
        public volatile string TxtProgress = "";

        public FmWFStartProgress()
        {
            InitializeComponent();
        }

        private void FmWFStartProgress_Shown(object sender, EventArgs e)
        {
            if (IsRunInHideMode) SendToBack();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (NeedClosedNow)
            {
                // Stopping the timer first keeps further ticks from running after Close.
                timer1.Stop();
                Close();
                return;
            }
            lblProgress.Text = TxtProgress;
            TopMost = !IsRunInHideMode && !UnderAnotherForm;
        }
    }
}

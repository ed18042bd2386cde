/*
 * Asks for a date range and, on OK, turns the two picked days into an inclusive span.
 */
using System;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 选择起止日期：StartDate 为开始日的 0 点，EndDate 为结束日的最后一刻。
    /// </summary>
    public partial class StartEndDatePicker : Form
    {
        public DateTime StartDate;
        public DateTime EndDate;

        public StartEndDatePicker()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the days are compared, so the start and end may fall on the same day at any
            // times.
            if (dtpEnd.Value.Date < dtpStart.Value.Date)
            {
                MessageBox.Show("结束时间不能早于开始时间!", "提示");
                return;
            }
            StartDate = dtpStart.Value.Date;
            // One tick before the next midnight, so an end picked at 15:30 becomes
            // 23:59:59.9999999 of that day.
            EndDate = dtpEnd.Value.Date.AddDays(1).AddTicks(-1);
            DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 选择时间条件：Key 为运算符，Value 为日期，BETWEEN/NOT BETWEEN 时为 "开始 AND 结束"。
    /// </summary>
    public partial class DateTimeForm : Form
    {
        public string Key = "";
        public string Value = "";

        public DateTimeForm(string key, string value)
        {
            InitializeComponent();
            cbKey.Text = key;
            Value = value;
            cbKey_TextChanged(null, null);
        }

        /// <summary>The condition value for the operator: the date, or "start AND end of the last day".</summary>
        internal static string DateValue(string op, DateTime start, DateTime end)
        {
            if (op.ToUpper().EndsWith("BETWEEN"))
                return start.ToString("yyyy-MM-dd") + " AND " + end.ToString("yyyy-MM-dd") + " 23:59:59";
            return start.ToString("yyyy-MM-dd");
        }

        private void cbKey_TextChanged(object sender, EventArgs e)
        {
            dtpEnd.Enabled = cbKey.Text.ToUpper().EndsWith("BETWEEN");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Key = cbKey.Text.Trim();
            Value = DateValue(Key, dtpStart.Value, dtpEnd.Value);
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Dialog for one query condition. The type passed at construction picks the operators and the
 * editor: 0 offers =, <> and LIKE with a text box, and 1 offers comparisons and ranges with two
 * date pickers. The caller fills it with SetSearchFiledAndValue, shows it, then reads the operator
 * and value back. For dates the value is built by DateTimeForm.DateValue.
 */
using System;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 设置一个查询条件：运算符和值。0 为字符型(输入文字)，1 为日期型(选择日期)。
    /// GetKeyWord 的两个输出都是运算符，GetValue 的两个输出都是值(调用者按类型取其一)。
    /// </summary>
    public partial class ConditionForm : Form
    {
        private int m_type;

        public ConditionForm(int type)
        {
            InitializeComponent();
            m_type = type;
            cbKey.Items.AddRange(type == 0 ? new object[] { "=", "<>", "LIKE" } : new object[] { "=", ">", "<", ">=", "<=", "BETWEEN", "NOT BETWEEN" });
            txtValue.Visible = type == 0;
            dtpStart.Visible = dtpEnd.Visible = type == 1;
        }

        /// <summary>字段名、当前运算符和值。</summary>
        public void SetSearchFiledAndValue(string field, string key, string value)
        {
            lblField.Text = field;
            cbKey.Text = key;
            // cbKey is a drop-down list, so a key not in its items leaves nothing selected; the
            // first operator is chosen instead, which also fires cbKey_SelectedIndexChanged.
            if (cbKey.SelectedIndex < 0) cbKey.SelectedIndex = 0;
            txtValue.Text = value;
        }

        public void GetKeyWord(out string key1, out string key2)
        {
            key1 = key2 = cbKey.Text;
        }

        public void GetValue(out string value1, out string value2)
        {
            value1 = value2 = m_type == 0 ? txtValue.Text : DateTimeForm.DateValue(cbKey.Text, dtpStart.Value, dtpEnd.Value);
        }

        private void cbKey_SelectedIndexChanged(object sender, EventArgs e)
        {
            dtpEnd.Enabled = cbKey.Text.EndsWith("BETWEEN");
        }
    }
}

/*
 * Edits one branch condition of a workflow definition state: a keyword, a value, a target state
 * and a positive index. The constructor fills the state combo from the owning flow's state list.
 * It then suggests an index or loads an existing condition. The keyword button opens fmSelKeyWord
 * to build the keyword text. On OK the new condition replaces the old one in ConditionList, and
 * the state is saved before StateCondtion is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 编辑工作状态的一个条件：关键字取该值时跳转到所选状态。确定时条件写入工作状态的
    /// ConditionList 并保存；StateCondtion.Index 为 0 表示没有新条件。
    /// </summary>
    public partial class fmStateCondition : Form
    {
        private DBSource m_source;
        private DefWorkState m_defWorkState;
        private stStateCondition? m_oldCondition;

        /// <summary>保存的条件(取消或失败时为默认值，Index 为 0)。</summary>
        public stStateCondition StateCondtion;

        /// <summary>condition 为 null 时新建条件，否则修改该条件。</summary>
        public fmStateCondition(DBSource source, DefWorkState defWorkState, stStateCondition? condition)
        {
            InitializeComponent();
            m_source = source;
            m_defWorkState = defWorkState;
            m_oldCondition = condition;
            // The combo keeps the order of DefWorkStateList, so its SelectedIndex indexes that
            // list directly, both here and in btnOK_Click.
            foreach (DefWorkState ws in defWorkState.defWorkFlow.DefWorkStateList)
                cmbState.Items.Add(ws.O_Code + "  " + ws.O_Description);
            // The suggested index is one above the highest existing index: indices 1 and 3 give 4,
            // and an empty list gives 1.
            int index = 0;
            foreach (stStateCondition c in defWorkState.ConditionList)
                index = Math.Max(index, c.Index);
            txtIndex.Text = (index + 1).ToString();
            if (condition.HasValue)
            {
                txtKeyWord.Text = condition.Value.KeyWord;
                txtValue.Text = condition.Value.Value;
                txtIndex.Text = condition.Value.Index.ToString();
                // FindIndex returns -1 when no state has the stored code, which leaves the combo
                // empty, so OK then asks for a state.
                cmbState.SelectedIndex = defWorkState.defWorkFlow.DefWorkStateList.FindIndex(ws => ws.O_Code == condition.Value.StateCode);
            }
        }

        private void btnKeyWord_Click(object sender, EventArgs e)
        {
            fmSelKeyWord selWord = new fmSelKeyWord(m_source);
            selWord.KeyWord = txtKeyWord.Text.Trim();
            if (selWord.ShowDialog() == DialogResult.OK)
                txtKeyWord.Text = selWord.KeyWord;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int index;
            if (txtKeyWord.Text.Trim().Length == 0 || cmbState.SelectedIndex < 0 || !int.TryParse(txtIndex.Text.Trim(), out index) || index <= 0)
            {
                MessageBox.Show("关键字、状态不能为空，索引值须为正整数!", "提示");
                return;
            }
            DefWorkState next = m_defWorkState.defWorkFlow.DefWorkStateList[cmbState.SelectedIndex];
            stStateCondition cond = new stStateCondition { Index = index, KeyWord = txtKeyWord.Text.Trim(), Value = txtValue.Text.Trim(), StateCode = next.O_Code, StateDesc = next.O_Description };
            List<stStateCondition> list = m_defWorkState.ConditionList;
            // Remove matches the old condition by value and removes only the first equal entry; if
            // none matches, the new condition is still added.
            if (m_oldCondition.HasValue)
                list.Remove(m_oldCondition.Value);
            list.Add(cond);
            // Assigning the list back sends the edit through the property's setter before Modify
            // saves it.
            m_defWorkState.ConditionList = list;
            if (!m_defWorkState.Modify())
            {
                MessageBox.Show("保存失败!", "提示");
                return;
            }
            StateCondtion = cond;
            DialogResult = DialogResult.OK;
        }
    }
}

using MELNOVO.CDMS.Server;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class UserControlWhereSentence : UserControl,IObserverable
    {
        #region 构造

        public UserControlWhereSentence()
        {
            InitializeComponent();
        }

        #endregion

        #region 变量

        DBSource m_source = null;//DBSource对象
        /// <summary>
        /// 数据连接源
        /// </summary>
        public DBSource Source
        {
            get
            {
                return m_source;
            }
            set
            {

                m_source = value;
            }
        }
        DataBaseTable m_table = null;//DataBaseTable对象
        /// <summary>
        /// 表格对象
        /// </summary>
        public DataBaseTable Table
        {
            get
            {
                return m_table;
            }
            set
            {
                m_table = value;
            }
        }
        #endregion

        #region 属性

        DefnSubSentence m_sentence = new DefnSubSentence();//自定义的SQL语句类对象


        #endregion

        #region 外观布局

        /// <summary>
        /// 数据表格显示区域大小
        /// </summary>
        public Size DGVSize
        {
            get
            {
                return dgvSelect.Size;
            }
            set
            {
                dgvSelect.Size = value;
            }
        }

        /// <summary>
        /// 数据表格行头部大小
        /// </summary>
        public int RowHeaderWidth
        {
            get
            {
                return dgvSelect.RowHeadersWidth;
            }
            set
            {
                dgvSelect.RowHeadersWidth = value;
            }
        }

        /// <summary>
        /// 字段选项大小
        /// </summary>
        public int ColumnFieldCheckedWidth
        {
            get
            {
                return colFieldChecked.Width;
            }
            set
            {
                colFieldChecked.Width = value;
            }
        }

        /// <summary>
        /// 字段名称大小
        /// </summary>
        public int ColumnFieldNameWidth
        {
            get
            {
                return colFieldName.Width;
            }
            set
            {
                colFieldName.Width = value;
            }
        }

        /// <summary>
        /// 运算符选项
        /// </summary>
        public int ColumnFieldOperatorWidth
        {
            get
            {
                return colOperator.Width;
            }
            set
            {
                colOperator.Width = value;
            }
        }

        /// <summary>
        /// 字段值大小
        /// </summary>
        public int ColumnFieldValueWidth
        {
            get
            {
                return colFieldValue.Width;
            }
            set
            {
                colFieldValue.Width = value;
            }
        }

        /// <summary>
        /// 模板按钮大小
        /// </summary>
        public int CloumnFieldTempWidth
        {
            get
            {
                return colValueTemp.Width;
            }
            set
            {
                colValueTemp.Width = value;
            }
        }

        /// <summary>
        /// 连接符选项
        /// </summary>
        public int ColumnFieldLogicalWidth
        {
            get
            {
                return colLogical.Width;
            }
            set
            {
                colLogical.Width = value;
            }
        }


        #endregion

        #region 外观

        /// <summary>
        /// 添加行布局
        /// </summary>
        public void AddRows()
        {
            try
            {
                // Rows are cleared first so that switching tables never leaves fields of the
                // previous table behind.
                if (dgvSelect.Rows.Count > 0) dgvSelect.Rows.Clear();
                if (m_table != null)
                {
                    // One row per field is added in a single call; column 1 then takes the field
                    // name, so row i always matches FieldNameList[i].
                    dgvSelect.Rows.Add(m_table.FieldNameList.Count);
                    for (int i = 0; i < m_table.FieldNameList.Count; i++)
                    {
                        dgvSelect[1, i].Value = m_table.FieldNameList[i].ToString();
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 数据表格单元格内容单击触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvSelect_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 4 is the "创建值" button column; the keyword chosen in the dialog overwrites the
            // value in column 3 of the same row only when the dialog closes with OK.
            if (e.ColumnIndex == 4)
            {
                using (fmSelKeyWord fm = new fmSelKeyWord(m_source))
                {
                    fm.MultiSelect = false;
                    fm.KeyWordType = enSelectType.AllKeyWord;
                    if (fm.ShowDialog() == DialogResult.OK)
                        dgvSelect[3, e.RowIndex].Value = fm.KeyWord;
                }
            }
            #region 设置默认的Operator（默认=）
            // Ticking the checkbox in column 0 fills in "=" and "And" only where the operator and
            // joiner cells are still empty, so existing choices survive a re-tick.
            if (e.ColumnIndex == 0)
            {
                // A RowIndex of -1 is the header row, which has no cells to default.
                if (e.RowIndex != -1)
                {
                    if (dgvSelect[2, e.RowIndex].Value == null) dgvSelect[2, e.RowIndex].Value = "=";
                    if (dgvSelect[5, e.RowIndex].Value == null) dgvSelect[5, e.RowIndex].Value = "And";
                }
            }
            #endregion
            // Every content click, including on unrelated columns, asks the observers to rebuild
            // the preview.
            NotifyChanged();
        }

        /// <summary>
        /// 生成字段
        /// </summary>
        public void MakeFields()
        {
            try
            {
                // The sentence is cleared before rebuilding, so repeated calls never accumulate
                // duplicate conditions.
                if (m_sentence != null)
                    m_sentence.ClearFields();
                for (int i = 0; i < dgvSelect.Rows.Count; i++)//行
                {
                    // EditedFormattedValue is read instead of Value so a checkbox still being
                    // edited counts as ticked.
                    if (dgvSelect[0, i].EditedFormattedValue.ToString().ToLower() == "true")//被选中
                    {
                        string FieldName = "";//字段名
                        string FieldOperaor = "";//运算符
                        string FieldValue = "";//字段值
                        string Logical = "";//连接字符
                        if (dgvSelect[1, i].Value != null)
                            FieldName = dgvSelect[1, i].Value.ToString();
                        if (dgvSelect[2, i].Value != null)
                            FieldOperaor = dgvSelect[2, i].Value.ToString();
                        if (dgvSelect[3, i].Value != null)
                            FieldValue = dgvSelect[3, i].Value.ToString();
                        if (dgvSelect[5, i].Value != null)
                            Logical = dgvSelect[5, i].Value.ToString();

                        // The type is looked up by name in m_table; an unknown name gives "" and
                        // the value is left unquoted.
                        string fieldType = GetFieldType(FieldName, m_table);
                        if (GlobalVariable.NeedYin_DataType.Contains(fieldType))//需要加引号的类型
                            FieldValue = "'" + FieldValue.Replace("'", "''") + "'";
                        WhereField field = new WhereField(FieldName, FieldValue, FieldOperaor, Logical);//建立wherefiled字段
                        m_sentence.AddField(field);//添加语句类
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 返回字段类型
        /// </summary>
        /// <param name="fieldname">字段名</param>
        /// <param name="table">数据表格</param>
        /// <returns></returns>
        public static string GetFieldType(string fieldname, DataBaseTable table)
        {
            int index = AssistFun.GetIndexOfFied(fieldname, table);
            if (index >= 0)
                return table.FieldTypeList[index].ToLower();
            return "";
        }


        /// <summary>
        /// update where子句
        /// </summary>
        /// <returns></returns>
        public string MakeWhereSQL()
        {
            // Fields are rebuilt from the grid on every call, so the result always reflects the
            // current ticks.
            MakeFields();
            return m_sentence.MakeWhereSentence();
        }
        #endregion

        #region IObserverable 成员

        ArrayList observers = new ArrayList();
        public void AddObserver(IObserver observer)
        {
            observers.Add(observer);
        }

        public void DeleteObserver(IObserver observer)
        {
            observers.Remove(observer);
        }

        public void NotifyChanged()
        {
            for (int i = 0; i < observers.Count; i++)
                ((IObserver)observers[i]).RefreshSQL();
        }
        #endregion
        private void dgvSelect_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check and combo cells only commit on leaving the cell; committing here makes the
            // preview update as soon as the value changes.
            if (dgvSelect.IsCurrentCellDirty)
            {
                dgvSelect.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            NotifyChanged();
        }

        /// <summary>
        /// 根据SQLParser对象来设置dataGridVIew
        /// </summary>
        /// <param name="parser"></param>
        public void SetDataGridView(SQLParser parser)
        {
            try
            {
                // An insert statement has no where clause, so nothing is loaded.
                if (parser.SQLType.ToLower() == "insert") return;
                for (int i = 0; i < parser.WhereSentence.Count; i++)
                {
                    WhereField field = (WhereField)parser.WhereSentence[i];
                    for (int j = 0; j < dgvSelect.Rows.Count; j++)
                    {
                        if (dgvSelect[1, j].Value != null)
                        {
                            // A condition is matched to a row by exact, case-sensitive field name;
                            // if a field appears in several conditions, the last one wins.
                            if (dgvSelect[1, j].Value.ToString() == field.FieldName)
                            {
                                dgvSelect[0, j].Value = "TRUE";//选中
                                dgvSelect[2, j].Value = field.Operator;//运算符
                                dgvSelect[3, j].Value = field.FieldValue;//字段值
                                // Any joiner other than "and" (ignoring case) is shown as "Or",
                                // because the combo only offers those two items.
                                dgvSelect[5, j].Value = (field.Logical.ToLower() == "and" ? "And" : "Or");//连接符
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}

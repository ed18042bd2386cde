using MELNOVO.CDMS.Server;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 字段/值定制控件(insert 的字段和值、update 的 set 子句)，UserControlWhereSentence 的对应物。
    /// </summary>
    public partial class UserControlField : UserControl, IObserverable
    {
        public UserControlField()
        {
            InitializeComponent();
        }

        /// <summary>数据连接源</summary>
        public DBSource Source { get; set; }

        /// <summary>表格对象</summary>
        public DataBaseTable Table { get; set; }

        #region 外观布局
        public Size DGVSize
        {
            get { return dgvField.Size; }
            set { dgvField.Size = value; }
        }

        public int RowHeaderWidth
        {
            get { return dgvField.RowHeadersWidth; }
            set { dgvField.RowHeadersWidth = value; }
        }

        public int ColumnFieldCheckedWidth
        {
            get { return colFieldChecked.Width; }
            set { colFieldChecked.Width = value; }
        }

        public int ColumnFieldNameWidth
        {
            get { return colFieldName.Width; }
            set { colFieldName.Width = value; }
        }

        public int ColumnFieldValueWidth
        {
            get { return colFieldValue.Width; }
            set { colFieldValue.Width = value; }
        }

        public int CloumnFieldTempWidth
        {
            get { return colValueTemp.Width; }
            set { colValueTemp.Width = value; }
        }
        #endregion

        /// <summary>
        /// 每个字段一行。
        /// </summary>
        public void AddRows()
        {
            dgvField.Rows.Clear();
            if (Table == null) return;
            for (int i = 0; i < Table.FieldNameList.Count; i++)
                dgvField.Rows.Add(false, Table.FieldNameList[i].ToString());
        }

        private void dgvField_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            // Column 3 is the "创建值" button: the chosen keyword replaces the value.
            if (e.ColumnIndex == 3)
            {
                using (fmSelKeyWord fm = new fmSelKeyWord(Source))
                {
                    fm.MultiSelect = false;
                    fm.KeyWordType = enSelectType.AllKeyWord;
                    if (fm.ShowDialog() == DialogResult.OK)
                        dgvField[2, e.RowIndex].Value = fm.KeyWord;
                }
            }
            NotifyChanged();
        }

        private void dgvField_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvField.IsCurrentCellDirty)
                dgvField.CommitEdit(DataGridViewDataErrorContexts.Commit);
            NotifyChanged();
        }

        /// <summary>
        /// The checked rows as fields, values quoted for the types that need quotes.
        /// </summary>
        private Field[] CheckedFields()
        {
            return dgvField.Rows.Cast<DataGridViewRow>()
                .Where(r => r.Cells[0].EditedFormattedValue.ToString().ToLower() == "true")
                .Select(r =>
                {
                    string name = Convert.ToString(r.Cells[1].Value);
                    string value = Convert.ToString(r.Cells[2].Value);
                    if (GlobalVariable.NeedYin_DataType.Contains(UserControlWhereSentence.GetFieldType(name, Table)))
                        value = "'" + value.Replace("'", "''") + "'";
                    return new Field(name, value);
                }).ToArray();
        }

        /// <summary>
        /// insert 的字段和值部分，如 "(a,b) values ('1',2)"。
        /// </summary>
        public string MakeInsertSQL()
        {
            Field[] fields = CheckedFields();
            return "(" + string.Join(",", fields.Select(f => f.FieldName)) + ") values (" + string.Join(",", fields.Select(f => f.FieldValue)) + ")";
        }

        /// <summary>
        /// update 的 set 子句，如 "set a='1',b=2"。
        /// </summary>
        public string MakeSetSQL()
        {
            return "set " + string.Join(",", CheckedFields().Select(f => f.FieldName + "=" + f.FieldValue));
        }

        /// <summary>
        /// 根据 SQLParser 对象(insert 的字段或 update 的 set 字段)设置数据表格。
        /// </summary>
        public void SetDataGridView(SQLParser parser)
        {
            for (int i = 0; i < parser.Sentence.Count; i++)
            {
                Field field = parser.Sentence[i];
                foreach (DataGridViewRow row in dgvField.Rows)
                {
                    if (Convert.ToString(row.Cells[1].Value) == field.FieldName)
                    {
                        row.Cells[0].Value = true;
                        row.Cells[2].Value = field.FieldValue;
                    }
                }
            }
        }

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
    }
}

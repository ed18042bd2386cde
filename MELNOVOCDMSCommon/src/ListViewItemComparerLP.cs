/*
 * Sorts ListView items by the text of one column, ascending or descending, for use as a ListView
 * item sorter.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using System.Collections.Generic;
using System.Data.SqlClient;
using DevComponents.Editors;

namespace MELNOVO.CDMS.Common
{
    using MELNOVO.CDMS.Server;

    // 按列排序的类
    public class ListViewItemComparerLP : IComparer
    {
        private int col;
        private bool bAscend = true;//true-升序，false-降序
        /// <summary>
        /// Defaults to column 0, ascending.
        /// </summary>
        public ListViewItemComparerLP()
        {
            col = 0;
        }
        public ListViewItemComparerLP(int column, bool blvAscend)
        {
            bAscend = blvAscend;
            col = column;
        }
        /// <summary>
        /// Uses String.Compare on the column text; descending swaps the arguments. Numbers compare
        /// as text, so "10" sorts before "9". Both items need a subitem at col.
        /// </summary>
        public int Compare(object x, object y)
        {
            string strX = ((ListViewItem)x).SubItems[col].Text;
            string strY = ((ListViewItem)y).SubItems[col].Text;

            if (bAscend)
            {
                return String.Compare(strX, strY);
            }
            else
            {
                return String.Compare(strY, strX);
            }

        }
    }


}

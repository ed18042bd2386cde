/*
 * A ListView that turns on double-buffered painting when it is built, to cut flicker while it
 * redraws.
 */
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 采用双缓冲图形技术的listview
    /// </summary>
    public class DoubleBufferListView : ListView
    {
        public DoubleBufferListView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint |
            //使绘图工作由WM_PAINT消息方法代理
                 ControlStyles.OptimizedDoubleBuffer |
            //双缓存模式
                 ControlStyles.DoubleBuffer, true);

            // Applies the styles just set to the live control.
            UpdateStyles();
        }
    }
}

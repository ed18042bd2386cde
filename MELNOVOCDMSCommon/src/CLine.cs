using System;
using System.Drawing;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// One segment of a workflow branch line drawn in DefWorkFlowCtrl.
    /// </summary>
    public class CLine
    {
        public Point startPt;
        public Point endPt;
        /// <summary>
        /// The last segment of a branch ends with an arrowhead.
        /// </summary>
        public bool bEndWithArrowhead = false;

        public CLine(Point startPt, Point endPt)
        {
            this.startPt = startPt;
            this.endPt = endPt;
        }

        /// <summary>
        /// True when pt lies within 3 pixels of the segment.
        /// </summary>
        public bool Contains(Point pt)
        {
            float dx = endPt.X - startPt.X, dy = endPt.Y - startPt.Y;
            float len2 = dx * dx + dy * dy;
            float t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((pt.X - startPt.X) * dx + (pt.Y - startPt.Y) * dy) / len2));
            float ex = startPt.X + t * dx - pt.X, ey = startPt.Y + t * dy - pt.Y;
            return ex * ex + ey * ey <= 9;
        }
    }
}

/*
 * Base user control for a box on the workflow designer canvas. A left-button drag moves it, shifts
 * the attached ends of every branch line that starts or ends at it, and saves positions through
 * the virtual SavePosition. Pointer positions become canvas coordinates by adding the scroll
 * values of defWorkFlowCtrl's Panel1. So defWorkFlowCtrl must be set before mouse input arrives;
 * otherwise the handlers throw and their catch blocks leave them doing nothing. Entering the box
 * makes it the control's current selection, and the Delete key calls the virtual DeleteObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    public partial class CDefWFBase : UserControl
    {
        /// <summary>
        /// Press position in scrolled coordinates, held for the length of a drag; OnMouseUp resets
        /// it to (0,0).
        /// </summary>
        protected Point ptMouseDown = new System.Drawing.Point();
        protected bool bMouseDown = false;
        /// <summary>
        /// CStateBranch passes this flag when it creates a branch out of this box.
        /// </summary>
        public bool IsNewObject = false;
        public DefWorkFlowCtrl defWorkFlowCtrl = null;
        /// <summary>
        /// When false, LocationChanged stops saving, though each drag move still saves once
        /// explicitly.
        /// </summary>
        public bool bSavePos = true;
        public bool bCanMove = true;
        public CDefWFBase()
        {
            InitializeComponent();
        }

        public virtual bool IsUnderTheMouse(Point pt)
        {
            try
            {
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Returns whichever edge midpoint (left, top, bottom or right, in canvas coordinates) lies
        /// within 20 pixels of point, or (0,0) when none does. point must be in the same scrolled
        /// coordinates.
        /// </summary>
        public virtual Point IsPointNearHotPoint(Point point)
        {
            try
            {
                int xHscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.HorizontalScroll.Value;
                int yVscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.VerticalScroll.Value;

                Point pt1 = new Point(Location.X + xHscroll, Location.Y + Height / 2 + yVscroll);
                Point pt2 = new Point(Location.X + Width / 2 + xHscroll, Location.Y + yVscroll);
                Point pt3 = new Point(Location.X + Width / 2 + xHscroll, Location.Y + Height + yVscroll);
                Point pt4 = new Point(Location.X + Width + xHscroll, Location.Y + Height / 2 + yVscroll);

                // nRadius is half the hit box size. For a box at (100,50) sized 150x60 with no
                // scroll, the bottom point is (175,110) and it matches pointers from (155,90) to
                // (194,129).
                int nRadius = 20;
                Size VRegionSize = new Size(2 * nRadius, 2 * nRadius);
                Rectangle region1 = new Rectangle(new Point(pt1.X - nRadius, pt1.Y - nRadius), VRegionSize);
                Rectangle region2 = new Rectangle(new Point(pt2.X - nRadius, pt2.Y - nRadius), VRegionSize);
                Rectangle region3 = new Rectangle(new Point(pt3.X - nRadius, pt3.Y - nRadius), VRegionSize);
                Rectangle region4 = new Rectangle(new Point(pt4.X - nRadius, pt4.Y - nRadius), VRegionSize);

                // Regions are tried bottom, left, right, top. On a box small enough for regions to
                // overlap, the earlier one in this order wins.
                if (region3.Contains(point))
                {
                    return pt3;
                }
                else if (region1.Contains(point))
                {
                    return pt1;
                }
                else if (region4.Contains(point))
                {
                    return pt4;
                }
                else if (region2.Contains(point))
                {
                    return pt2;
                }
                else
                {
                    return new Point(0, 0);
                }
            }
            catch (Exception)
            {
            }
            return new Point(0,0);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    int xHscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.HorizontalScroll.Value;
                    int yVscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.VerticalScroll.Value;
                    bMouseDown = true;
                    ptMouseDown = new Point(e.Location.X + xHscroll, e.Location.Y + yVscroll);
                    // Capturing the mouse keeps move and up events coming to this box when the
                    // pointer leaves it during a fast drag.
                    Capture = true;
                }
            }
            catch (Exception)
            {
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;
                int xHscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.HorizontalScroll.Value;
                int yVscroll = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.VerticalScroll.Value;
                //for move
                if (bMouseDown && defWorkFlowCtrl != null && bCanMove)
                {
                    this.Cursor = Cursors.NoMove2D;
                    // Offset of the pointer from the press point. Moving the box by it puts the
                    // press point back under the pointer, so each event carries only the movement
                    // since the previous one. Example: pressed at (30,20) and now at (40,25), the
                    // box and each attached line end move by (10,5).
                    int x = e.Location.X + xHscroll - ptMouseDown.X;
                    int y = e.Location.Y + yVscroll - ptMouseDown.Y;
                    // Setting Location raises LocationChanged, which saves when bSavePos is set.
                    // The explicit SavePosition call at the end of this block then saves again.
                    Location = new Point(Location.X + x, Location.Y + y);
                    if (defWorkFlowCtrl != null && defWorkFlowCtrl.cBranchList != null && defWorkFlowCtrl.cBranchList.Count > 0)
                    {
                        Point p;
                        foreach (CStateBranch branch in defWorkFlowCtrl.cBranchList)
                        {
                            // Outgoing branches move only the start of their first segment and
                            // incoming ones only the end of their last; bend points stay put. Each
                            // touched branch writes its points back at once.
                            if (branch.preCDefWfObject == this)
                            {
                                if (branch.lineList != null && branch.lineList.Count > 0)
                                {
                                    p = branch.lineList[0].startPt;
                                    p.X = p.X + x;
                                    p.Y = p.Y + y;
                                    branch.lineList[0].startPt = p;
                                }
                                branch.SavePosition();
                            }
                            else if (branch.nextCDefWfObject == this)
                            {
                                if (branch.lineList != null && branch.lineList.Count > 0)
                                {
                                    p = branch.lineList[branch.lineList.Count - 1].endPt;
                                    p.X = p.X + x;
                                    p.Y = p.Y + y;
                                    branch.lineList[branch.lineList.Count - 1].endPt = p;
                                }
                                branch.SavePosition();
                            }
                        }
                        defWorkFlowCtrl.RePaintPanel1();
                    }
                    SavePosition();
                }
            }
            catch (Exception)
            {
            }
        }
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (bMouseDown)
                {
                    // Ends the drag here; the capture taken on press is released just after.
                    bMouseDown = false;
                    ptMouseDown = new System.Drawing.Point(0, 0);
                }
                if (Capture) Capture = false;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Empty in this class, so a box that doesn't override it stores no position.
        /// </summary>
        public virtual void SavePosition()
        {

        }
        private void OnLocationChanged(object sender, EventArgs e)
        {
            if (bSavePos) SavePosition();
        }

        private void OnEnter(object sender, EventArgs e)
        {
            if (defWorkFlowCtrl != null) defWorkFlowCtrl.SetCurSelObject(this);
        }

        /// <summary>
        /// 删除该对象
        /// </summary>
        public virtual bool DeleteObject() { 
            // This version removes nothing and reports success.
            return true; 
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The DeleteObject result is ignored; the message appears only when deletion
                // throws.
                if (e.KeyCode == Keys.Delete)
                {
                    DeleteObject();
                }
            }
            catch(Exception)
            {
                MessageBox.Show(String.Format("删除节点失败!"));
            }
        }
    }
}

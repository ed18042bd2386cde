/*
 * Builds and edits a workflow diagram for one DefWorkFlow. Each work state becomes a CWorkState
 * child control on the top panel of wfSplitContainer2. Branches between states are not controls:
 * the panel's Paint handler draws them from cBranchList as CLine segments. Mouse down, move and up
 * run as one sequence: down starts either a new shape (curWFObject) or a new segment (curNewLine),
 * move stretches it, and up commits it. Hit tests add the scroll offsets to the mouse point, and
 * Paint shifts the drawing by AutoScrollPosition, so both work in unscrolled content coordinates.
 * Selection lives in curSelObject, and the context-menu and button delete handlers act on it by
 * its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class DefWorkFlowCtrl : UserControl
    {
        /// <summary>
        /// Loads the given workflow into the drawing panel, then places the attribute control in
        /// the lower panel.
        /// </summary>
        public DefWorkFlowCtrl(MELNOVO.CDMS.Server.DefWorkFlow defWF)
        {
            // Must run first, because SetNewDefWorkFlow and ClearData use wfSplitContainer2 and
            // its panels, which only exist once this call has run.
            InitializeComponent();

            SetNewDefWorkFlow(defWF);

            wfSplitContainer2.Panel2.Controls.Add(defWorkFlowAttrCtrl);
        }

        /// <summary>
        /// Public entry point for switching workflows. Everything built for the previous workflow
        /// is dropped before the new one is drawn. Passing null leaves an empty panel, because
        /// InitDrawingCtrl returns early when defWorkFlow is null.
        /// </summary>
        public  void SetNewDefWorkFlow(MELNOVO.CDMS.Server.DefWorkFlow defWF)
        {
            // ClearData also sets defWorkFlow to null, so the assignment has to come after it.
            ClearData();
            defWorkFlow = defWF;
            InitDrawingCtrl();
        }

        /// <summary>
        /// Resets all drawing state: in-progress shape and line, the state, branch and
        /// pending-segment lists, and the selection.
        /// </summary>
        private void ClearData()
        {
            defWorkFlow = null;
            curWFObject = null;
            curNewLine = null;
            cwfObjectList.Clear();
            cBranchList.Clear();
            cNewLineList.Clear();
            curSelObject = null;

            // State widgets are child controls, so they are removed here. Branch and pending lines
            // exist only in the lists, so the Invalidate that follows repaints them away.
            wfSplitContainer2.Panel1.Controls.Clear();
            wfSplitContainer2.Panel1.Invalidate();
        }

        #region 工作流图形绘制
        /// <summary>
        /// Builds the diagram in two passes: state controls first, then branches. Returns true only
        /// when there is no workflow. Every other path returns false, including a successful build
        /// and a caught exception.
        /// </summary>
        private bool InitDrawingCtrl()
        {
            try
            {
                if (defWorkFlow == null)
                    return true;
                
                // A workflow that already has states is laid out from their stored O_X/O_Y. A
                // workflow with no states gets a START state and an END state instead, created and
                // saved by the else branch.
                if (defWorkFlow.DefWorkStateList != null && defWorkFlow.DefWorkStateList.Count > 0)
                {
                    foreach (MELNOVO.CDMS.Server.DefWorkState curDefWorkState in defWorkFlow.DefWorkStateList)
                    {
                        // Both shifts are zero, so a stored O_X/O_Y is the centre of the control.
                        // For example, with a 150×60 control and a stored (300, 200), Location
                        // becomes (225, 170).
                        int nLeftShift = 0; int nTopShift = 0;
                        

                        CWorkState cwfState = new CWorkState(curDefWorkState);
                        // bSavePos is false while Location is set from the stored values and set
                        // back to true once the control is in cwfObjectList. CWorkState reads the
                        // flag; its effect is decided there.
                        cwfState.bSavePos = false;
                        cwfState.defWorkFlowCtrl = this;
                        wfSplitContainer2.Panel1.Controls.Add(cwfState);
                        if (curDefWorkState.O_X.HasValue && curDefWorkState.O_Y.HasValue)
                        {
                            Point pt = new Point(curDefWorkState.O_X.Value, curDefWorkState.O_Y.Value);
                            cwfState.Location = new Point(pt.X - cwfState.Width / 2 - nLeftShift, pt.Y - cwfState.Height / 2 - nTopShift);
                        }
                        else
                        {
                            // A state with no stored position is placed at the panel's top-left
                            // corner.
                            cwfState.Location = new Point(0, 0);
                        }
                        cwfObjectList.Add(cwfState);
                        cwfState.bSavePos = true;
                    }
                }
                else
                {
                    // An empty workflow is seeded with a START and an END state, each created
                    // through NewDefWorkState. A null result just skips that state.
                    MELNOVO.CDMS.Server.DefWorkState defWorkStateS = defWorkFlow.NewDefWorkState("START", "", "", "", "", 0, false);
                    MELNOVO.CDMS.Server.DefWorkState defWorkStateE = defWorkFlow.NewDefWorkState( "END", "", "", "", "", 0, false);
                    if (defWorkStateS != null)
                    {
                        CWorkState cwfState = new CWorkState(defWorkStateS);
                        cwfState.defWorkFlowCtrl = this;

                        cwfState.Location = new Point(10, 10);
                        wfSplitContainer2.Panel1.Controls.Add(cwfState);

                        cwfObjectList.Add(cwfState);

                        defWorkFlow.SaveData();
                    }
                    if (defWorkStateE != null)
                    {
                        // O_Index is set to 99 and written with Modify before the END control is
                        // built.
                        defWorkStateE.O_Index = 99;
                        defWorkStateE.Modify();

                        CWorkState cwfState = new CWorkState(defWorkStateE);
                        cwfState.defWorkFlowCtrl = this;

                        // END is placed 200 px in from the right edge and 80 px up from the bottom
                        // of the panel's current size. For example, a 780×200 panel puts it at
                        // (580, 120).
                        cwfState.Location = new Point(wfSplitContainer2.Panel1.Width - 200, wfSplitContainer2.Panel1.Height - 80);
                        wfSplitContainer2.Panel1.Controls.Add(cwfState);

                        cwfObjectList.Add(cwfState);

                        defWorkFlow.SaveData();
                    }
                }

                // Branches are built only after every state control is in cwfObjectList, because
                // CStateBranch receives that list and resolves its two endpoint objects from it.
                if (defWorkFlow.DefWorkStateList != null && defWorkFlow.DefWorkStateList.Count > 0)
                {
                    foreach (MELNOVO.CDMS.Server.DefWorkState defWorkState in defWorkFlow.DefWorkStateList)
                    {
                        if (defWorkState.DefStateBranchList != null && defWorkState.DefStateBranchList.Count > 0)
                        {
                            foreach (MELNOVO.CDMS.Server.DefStateBranch branch in defWorkState.DefStateBranchList)
                            {
                                // Only branches with all four stored coordinates are drawn. A
                                // branch missing any of them is skipped without a message.
                                if (branch.O_X1.HasValue && branch.O_Y1.HasValue && branch.O_X2.HasValue && branch.O_Y2.HasValue)
                                {
                                    CStateBranch cBranch = new CStateBranch(branch, cwfObjectList, this);
                                    cBranch.defWorkFlowCtrl = this;
                                    // A branch is kept only when both its source and target
                                    // objects were found and it produced at least one line
                                    // segment.
                                    if (cBranch.preCDefWfObject != null && cBranch.nextCDefWfObject != null && cBranch.lineList.Count > 0)
                                    {
                                        cBranchList.Add(cBranch);
                                    }
                                }
                            }
                        }
                    }
                }
                wfSplitContainer2.Panel1.Invalidate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\nDetail: \r\n" + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Selects what lies under the click, in priority order: committed branch lines first, then
        /// state or flow controls (by their bounding rectangles), then the pending unfinished
        /// polyline.
        /// </summary>
        private void OnMouseClickDrawingPanel(object sender, MouseEventArgs e)
        {
            // Adds the scroll offsets to turn the click into a content coordinate. For example, a
            // click at (50, 30) with a horizontal scroll of 100 becomes (150, 30).
            int leftDist = wfSplitContainer2.Panel1.HorizontalScroll.Value;
            int topDist = wfSplitContainer2.Panel1.VerticalScroll.Value;
            Point curPt = new Point(e.Location.X + leftDist, e.Location.Y + topDist);
            // Cleared up front, so a click on empty space removes any previous selection.
            curSelObject = null;
            try
            {
                if (cBranchList.Count > 0)
                {
                    foreach (CStateBranch branch in cBranchList)
                    {
                        if (branch.lineList != null && branch.lineList.Count > 0)
                        {
                            foreach (CLine line in branch.lineList)
                            {
                                if (line.Contains(curPt))
                                {
                                    curSelObject = branch;
                                    // This break only leaves the segment loop. The loop over
                                    // branches keeps going, so when several branches contain the
                                    // point, the last one in cBranchList is selected.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (cwfObjectList.Count > 0 && curSelObject == null)
                {
                    foreach (CDefWFBase cObject in cwfObjectList)
                    {
                        Rectangle boundRect = new Rectangle(cObject.Location, cObject.Size);
                        if (boundRect.Contains(curPt))
                        {
                            curSelObject = cObject;
                            break;
                        }
                    }
                }
                if (cNewLineList.Count > 0 && curSelObject == null)
                {
                    foreach (CLine line in cNewLineList)
                    {
                        if (line.Contains(curPt))
                        {
                            // The whole pending-segment list becomes the selection object. That is
                            // why the delete handlers test for List<CLine>, and why Paint compares
                            // the selection with cNewLineList.
                            curSelObject = cNewLineList;
                            break;
                        }
                    }
                }
                // The context menu opens on any right click, whether or not something was hit.
                // Selection is settled above first, so Delete acts on whatever this click
                // selected.
                if (e.Button == MouseButtons.Right)
                {
                    defWorkFlowCtrlMenu.Show(this.wfSplitContainer2.Panel1.PointToScreen(e.Location), ToolStripDropDownDirection.BelowRight);
                }
                if (curSelObject != null)
                {
                    // Only a branch is shown in the attribute control here. State details are
                    // shown through SetCurSelObject.
                    if (curSelObject is CStateBranch)
                    {
                        defWorkFlowAttrCtrl.ShowDefStateBranchInfo(((CStateBranch)curSelObject).WFStateBranch);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Makes the four tool buttons behave like a radio group: all are unchecked, then the
        /// clicked one is checked. A sender that matches none of them leaves all four unchecked.
        /// </summary>
        private void OnClickWFToolButton(object sender, EventArgs e)
        {
            try
            {
                toolStripButtonCircle.Checked = false;
                toolStripButtonLine.Checked = false;
                toolStripButtonPointer.Checked = false;
                toolStripButtonRect.Checked = false;

                // Releases mouse capture on the split container when the tool changes.
                wfSplitContainer2.Capture = false;
                if (sender == toolStripButtonCircle)
                    toolStripButtonCircle.Checked = true;
                else if (sender == toolStripButtonLine)
                {
                    toolStripButtonLine.Checked = true;
                }
                else if (sender == toolStripButtonPointer)
                    toolStripButtonPointer.Checked = true;
                else if (sender == toolStripButtonRect)
                    toolStripButtonRect.Checked = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts an action based on the checked tool. The circle tool creates a CWorkFlow and the
        /// rect tool a CWorkState, both at zero size. The line tool starts a segment. The pointer
        /// tool does nothing here. bMouseDowned stays true until mouse up, even after an early
        /// return.
        /// </summary>
        private void OnMouseDownDrawingPanel(object sender, MouseEventArgs e)
        {
            try
            {
                bMouseDowned = true;
                int leftDist = wfSplitContainer2.Panel1.HorizontalScroll.Value;
                int topDist = wfSplitContainer2.Panel1.VerticalScroll.Value;
                Point curPt = new Point(e.Location.X + leftDist, e.Location.Y + topDist);
                if (toolStripButtonCircle.Checked)
                {
                    curWFObject = new CWorkFlow(null);
                    curWFObject.defWorkFlowCtrl = this;
                }
                else if (toolStripButtonLine.Checked)
                {
                    // Continuing a polyline: the press must fall inside a 40×40 box centred on the
                    // last segment's end point. For example, with the end at (100, 100), a press
                    // at (115, 90) is accepted and one at (125, 100) is rejected.
                    if (cNewLineList.Count > 0)
                    {
                        CLine preLine = cNewLineList[cNewLineList.Count - 1];
                        Point endPt = preLine.endPt;
                        Rectangle rect = new Rectangle(new Point(endPt.X - 20, endPt.Y - 20), new Size(40, 40));
                        if (!rect.Contains(curPt))
                            return;

                        // The new segment starts at the previous segment's end point, not at the
                        // click, so the polyline stays connected.
                        curNewLine = new CLine(endPt, endPt);
                    }
                    else
                    {
                        // The first segment of a polyline can only start near a hot point of an
                        // existing object.
                        if (cwfObjectList == null || cwfObjectList.Count <= 0)
                        {
                            return;
                        }
                        foreach (CDefWFBase cObject in cwfObjectList)
                        {
                            // A returned (0, 0) is treated as "not near a hot point". Otherwise
                            // the returned point becomes the segment's start, and the first
                            // matching object in cwfObjectList wins.
                            Point ptConverted = cObject.IsPointNearHotPoint(curPt);
                            if (ptConverted.X == 0 && ptConverted.Y == 0)
                                continue;
                            curNewLine = new CLine(ptConverted, ptConverted);
                            break;
                        }
                    }
                }
                else if (toolStripButtonPointer.Checked)
                {
                }else if (toolStripButtonRect.Checked)
                {
                    curWFObject = new CWorkState();
                    curWFObject.defWorkFlowCtrl = this;
                }
                // A new shape is added to the panel at zero size at the raw, unscrolled mouse
                // location. OnMouseUpInDrawingPanel later gives it a real size or removes it.
                if (curWFObject != null)
                {
                    curWFObject.Size = new Size(0, 0);
                    curWFObject.Location = e.Location;
                    wfSplitContainer2.Panel1.Controls.Add(curWFObject);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// While dragging, it stretches whatever mouse down started. Otherwise it only sets the
        /// cursor to show what lies under the pointer.
        /// </summary>
        private void OnMouseMoveInDrawingPanel(object sender, MouseEventArgs e)
        {
            try
            {
                // Reset on every move, so the cursor falls back to Default when none of the checks
                // below match.
                wfSplitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Default;

                int leftDist = wfSplitContainer2.Panel1.HorizontalScroll.Value;
                int topDist = wfSplitContainer2.Panel1.VerticalScroll.Value;

                Point curPt = new Point(e.Location.X + leftDist, e.Location.Y + topDist);

                if (bMouseDowned)
                {
                    if (curWFObject != null)
                    {
                        curWFObject.Refresh();
                    }
                    else if (curNewLine != null)
                    {
                        wfSplitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Cross;
                        // Rubber-band update: the end of the in-progress segment follows the
                        // pointer, and Paint draws it on the next repaint.
                        curNewLine.endPt = curPt;
                        wfSplitContainer2.Panel1.Invalidate();
                    }
                }
                else
                {
                    // The hover checks run in order, and later matches overwrite earlier ones.
                    // Being near a hot point (Cross) therefore wins over being on a branch or
                    // pending line (Hand).
                    if (cBranchList.Count > 0)
                    {
                        foreach (CStateBranch branch in cBranchList)
                        {
                            if (branch.lineList != null && branch.lineList.Count > 0)
                            {
                                foreach (CLine line in branch.lineList)
                                {
                                    if (line.Contains(curPt))
                                    {
                                        wfSplitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Hand;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Pending lines only show the Hand cursor while nothing is selected.
                    if (cNewLineList.Count > 0 && curSelObject == null)
                    {
                        foreach (CLine line in cNewLineList)
                        {
                            if (line.Contains(curPt))
                            {
                                wfSplitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Hand;
                                break;
                            }
                        }
                    }
                    if (cwfObjectList == null || cwfObjectList.Count <= 0)
                    {
                        return;
                    }
                    foreach (CDefWFBase cObject in cwfObjectList)
                    {
                        Point ptConverted = cObject.IsPointNearHotPoint(curPt);
                        if (ptConverted.X == 0 && ptConverted.Y == 0)
                            continue;

                        wfSplitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Cross;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Commits whatever mouse down started: a new shape or a new segment. It then clears
        /// bMouseDowned and repaints. On an exception, the catch removes an uncommitted shape.
        /// </summary>
        private void OnMouseUpInDrawingPanel(object sender, MouseEventArgs e)
        {
            try
            {

                int leftDist = wfSplitContainer2.Panel1.HorizontalScroll.Value;
                int topDist = wfSplitContainer2.Panel1.VerticalScroll.Value;

                Point curPt = new Point(e.Location.X + leftDist, e.Location.Y + topDist);

                if (curWFObject != null)
                {
                    // A shape that is narrower than 150 or shorter than 60 is set to exactly
                    // 150×60. For example, 200×40 becomes 150×60.
                    if (curWFObject.Size.Width < 150 || curWFObject.Size.Height < 60)
                    {
                        curWFObject.Size = new Size(150, 60);
                    }

                    if (curWFObject is CWorkState)
                    {
                        CWorkState state = (CWorkState)curWFObject;
                        // The state needs a unique code (see CreateNewDefWorkStateCode) before its
                        // backing DefWorkState is created with that code.
                        state.DefWorkStateCode = CreateNewDefWorkStateCode();
                        state.defWorkState = defWorkFlow.NewDefWorkState(state.DefWorkStateCode, "", "", "", "", 0, false);
                        if (state.defWorkState != null)
                        {
                            cwfObjectList.Add(curWFObject);
                            curWFObject.IsNewObject = true;
                            // The raw mouse-up location, not the scrolled curPt, is used, matching
                            // how mouse down placed the control. SavePosition then stores it.
                            curWFObject.Location = e.Location;
                            state.SavePosition();
                        }
                        else
                        {
                            // No backing state could be created, so the control is taken off the
                            // panel and never enters cwfObjectList.
                            if (wfSplitContainer2.Panel1.Controls.Contains(curWFObject))
                                wfSplitContainer2.Panel1.Controls.Remove(curWFObject);
                        }
                        // SaveData runs whether or not the new state was created.
                        defWorkFlow.SaveData();
                    }
                    else if (curWFObject is CWorkFlow)
                    {
                        cwfObjectList.Add(curWFObject);
                    }
                    curWFObject = null;
                }
                else if (curNewLine != null)
                {
                    // The finished segment joins the pending polyline. If its end is not near any
                    // hot point, the segments stay pending so the next mouse down can continue
                    // from that end.
                    cNewLineList.Add(curNewLine);
                    if (cwfObjectList != null && cwfObjectList.Count > 0)
                    {
                        CDefWFBase outObj = null;
                        CDefWFBase inObj = null;
                        foreach (CDefWFBase cObject in cwfObjectList)
                        {
                            // The first object with a hot point near the release point becomes the
                            // target. The segment's end snaps to that hot point and gets an
                            // arrowhead.
                            Point ptConverted = cObject.IsPointNearHotPoint(curNewLine.endPt);
                            if (ptConverted.X == 0 && ptConverted.Y == 0)
                                continue;
                            curNewLine.endPt = ptConverted;
                            curNewLine.bEndWithArrowhead = true;
                            inObj = cObject;
                            break;
                        }
                        if(inObj != null)
                        {
                            foreach (CDefWFBase cObject in cwfObjectList)
                            {
                                // The source object is found from the start of the first pending
                                // segment, which mouse down snapped to a hot point.
                                Point ptConverted = cObject.IsPointNearHotPoint(cNewLineList[0].startPt);
                                if (ptConverted.X == 0 && ptConverted.Y == 0)
                                    continue;
                                outObj = cObject;
                                break;
                            }
                            // A branch is built only between two different objects and from at
                            // most 3 segments. For example, a fourth segment that reaches a target
                            // shows the message and creates no branch.
                            if (outObj != null && outObj != inObj)
                            {
                                if (cNewLineList.Count > 3)
                                {
                                    MessageBox.Show("连接两个状态的折线段数目暂时不允许大于 3 !");
                                }
                                else
                                {
                                    CStateBranch branch = new CStateBranch(outObj, inObj, cNewLineList);
                                    branch.defWorkFlowCtrl = this;
                                    if (branch.IsNewSuccess)
                                        cBranchList.Add(branch);
                                }
                            }
                            // Once a target is reached, the pending segments are discarded whether
                            // or not a branch was created: rejected by the segment limit, a
                            // missing source, a self-link, or IsNewSuccess being false.
                            cNewLineList.Clear();
                        }
                    }
                    curNewLine = null;
                }
                bMouseDowned = false;
                wfSplitContainer2.Panel1.Invalidate();
            }
            catch (Exception ex)
            {
                bMouseDowned = false;
                // Cleanup after a failure: a shape that was added to the panel but never reached
                // cwfObjectList is taken off the panel.
                if (curWFObject != null && !cwfObjectList.Contains(curWFObject) && wfSplitContainer2.Panel1.Controls.Contains(curWFObject))
                    wfSplitContainer2.Panel1.Controls.Remove(curWFObject);
                curWFObject = null;
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Draws, in order: the rubber-band segment, the pending polyline, and each committed
        /// branch with its label. A selected item is drawn dotted with a {2, 1} dash pattern, and
        /// segments marked bEndWithArrowhead get an arrow cap.
        /// </summary>
        private void wfSplitContainer2_Panel1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                int lineWidth = 4;
                Color curColor = Color.Blue;
                // AutoScrollPosition is negative when scrolled, so this shift lets every line
                // below be drawn in content coordinates, matching the scroll-adjusted points
                // stored by the mouse handlers.
                e.Graphics.TranslateTransform(wfSplitContainer2.Panel1.AutoScrollPosition.X, wfSplitContainer2.Panel1.AutoScrollPosition.Y);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Pen pen = new Pen(curColor, lineWidth);
                pen.DashStyle = DashStyle.Solid;

                // Both shifts are zero, so the converted points equal the stored ones.
                int nLeftShift = 0;
                int nTopShift = 0;
                if (curNewLine != null)
                {
                    e.Graphics.DrawLine(pen, new Point(curNewLine.startPt.X - nLeftShift, curNewLine.startPt.Y - nTopShift), new Point(curNewLine.endPt.X - nLeftShift, curNewLine.endPt.Y - nTopShift));
                }

                if (cNewLineList.Count > 0)
                {
                    foreach (CLine curLine in cNewLineList)
                    {
                        Point convertedStartPt = new Point(curLine.startPt.X - nLeftShift, curLine.startPt.Y - nTopShift);
                        Point convertedEndPt = new Point(curLine.endPt.X - nLeftShift, curLine.endPt.Y - nTopShift);
                        if (curSelObject != null && curSelObject == cNewLineList)
                        {
                            Pen dotLinePen = new Pen(curColor, lineWidth);
                            dotLinePen.DashStyle = DashStyle.Dot;
                            dotLinePen.DashPattern = new float[] { 2, 1 };
                            e.Graphics.DrawLine(dotLinePen, convertedStartPt, convertedEndPt);
                        }
                        else
                        {
                            e.Graphics.DrawLine(pen, convertedStartPt, convertedEndPt);
                        }
                    }
                }
                if (cBranchList != null && cBranchList.Count > 0)
                {
                    foreach (CStateBranch curbranch in cBranchList)
                    {
                        if (curbranch.lineList != null && curbranch.lineList.Count > 0)
                        {
                            // The label is placed at the centre of the first segment's bounding
                            // box. For example, a segment from (100, 50) to (200, 150) puts the
                            // label's top-left at (150, 100).
                            CLine firstLine = curbranch.lineList[0];
                            int startLeft = firstLine.endPt.X > firstLine.startPt.X ? firstLine.startPt.X : firstLine.endPt.X;
                            int startTop = firstLine.endPt.Y > firstLine.startPt.Y ? firstLine.startPt.Y : firstLine.endPt.Y;
                            Point curPt = new Point(startLeft + Math.Abs(firstLine.endPt.X - firstLine.startPt.X) / 2, startTop + Math.Abs(firstLine.startPt.Y - firstLine.endPt.Y) / 2);
                            // The label text comes from WFStateBranch.ToString. It uses the
                            // control's font in black.
                            e.Graphics.DrawString(curbranch.WFStateBranch.ToString, this.Font, Brushes.Black, curPt);
                            foreach (CLine curline in curbranch.lineList)
                            {
                                Point convertedStartPt = new Point(curline.startPt.X - nLeftShift, curline.startPt.Y - nTopShift);
                                Point convertedEndPt = new Point(curline.endPt.X - nLeftShift, curline.endPt.Y - nTopShift);
                                // The selected branch is drawn dotted, and its arrow-ended segment
                                // keeps the arrow cap in the dotted style.
                                if (curSelObject != null && curSelObject == curbranch)
                                {
                                    Pen dotLinePen = new Pen(curColor, lineWidth);
                                    dotLinePen.DashPattern = new float[] { 2, 1 };
                                    dotLinePen.DashStyle = DashStyle.Dot;

                                    if (curline.bEndWithArrowhead)
                                    {
                                        Pen dotLinePenAH = new Pen(curColor, lineWidth);
                                        dotLinePenAH.EndCap = LineCap.ArrowAnchor;
                                        dotLinePenAH.DashStyle = DashStyle.Dot;
                                        dotLinePenAH.DashPattern = new float[] { 2, 1 };
                                        e.Graphics.DrawLine(dotLinePenAH, convertedStartPt, convertedEndPt);
                                    }
                                    else
                                    {
                                        e.Graphics.DrawLine(dotLinePen, convertedStartPt, convertedEndPt);
                                    }
                                }
                                else
                                {
                                    if (curline.bEndWithArrowhead)
                                    {
                                        Pen solidLinePenAH = new Pen(curColor, lineWidth);
                                        solidLinePenAH.EndCap = LineCap.ArrowAnchor;
                                        solidLinePenAH.DashStyle = DashStyle.Solid;
                                        e.Graphics.DrawLine(solidLinePenAH, convertedStartPt, convertedEndPt);
                                    }
                                    else
                                    {
                                        e.Graphics.DrawLine(pen, convertedStartPt, convertedEndPt);
                                    }
                                }
                            }
                        }
                    }
                }
                pen.Dispose();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        /// <summary>
        /// Returns a state code not already used in this workflow, compared case-insensitively
        /// through ToUpper. The base "新状态" is tried first, then a suffix " (2)", " (3)" and so on
        /// until one is free. For example, with "新状态" and "新状态 (2)" taken, it returns "新状态 (3)".
        /// </summary>
        private string CreateNewDefWorkStateCode()
        {
            try
            {
                string newStateValue = "新状态";
                if (defWorkFlow == null)
                {
                    // An empty string is returned when there is no workflow, and also from the
                    // catch after the error message.
                    return "";
                }
                if (defWorkFlow.DefWorkStateList == null || defWorkFlow.DefWorkStateList.Count <= 0)
                {
                    return newStateValue;
                }
                // Suffixes start at 2 because the bare base name stands in for the first state.
                int index = 2;
                string curStateCode = newStateValue;
                while(true)
                {
                    bool bExistCur = false;
                    foreach (MELNOVO.CDMS.Server.DefWorkState state in defWorkFlow.DefWorkStateList)
                    {
                        if (state.O_Code.ToUpper() == curStateCode.ToUpper())
                        {
                            bExistCur = true;
                            break;
                        }
                    }
                    if (bExistCur)
                        curStateCode = newStateValue + String.Format(" ({0})", index++);
                    else
                        break;
                }
                return curStateCode;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Public entry point for other parts of the program to select a state or flow control.
        /// Selection is only set if the object is in cwfObjectList. Any CWorkState still gets its
        /// details shown, even if it is not in the list. Any other object type just clears the
        /// selection.
        /// </summary>
        public void SetCurSelObject(object obj)
        {
            try
            {
                curSelObject = null;
                if (obj is CWorkFlow || obj is CWorkState)
                {
                    if (cwfObjectList.Contains((CDefWFBase)obj))
                        curSelObject = obj;
                    if (obj is CWorkState)
                        defWorkFlowAttrCtrl.ShowDefWorkStateInfo(((CWorkState)obj).defWorkState);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes an item from the diagram's bookkeeping and repaints. A state or flow control is
        /// only taken off the panel; cwfObjectList is left unchanged here. Returns false for null
        /// or on an exception, and true otherwise, including when the object was not found.
        /// </summary>
        public bool RemoveObject(object obj)
        {
            try
            {
                if (obj == null)
                    return false;
                if (obj is CWorkFlow || obj is CWorkState)
                {
                    if (wfSplitContainer2.Panel1.Controls.Contains((CDefWFBase)obj))
                        wfSplitContainer2.Panel1.Controls.Remove((CDefWFBase)obj);
                }
                else if (obj is CStateBranch)
                {
                    if (cBranchList.Contains((CStateBranch)obj))
                    {
                        cBranchList.Remove((CStateBranch)obj);
                    }
                }
                else if (obj is CLine)
                {
                    if (cNewLineList.Contains((CLine)obj))
                    {
                        cNewLineList.Remove((CLine)obj);
                    }
                }
                // Clearing the selection keeps the delete handlers and Paint from referring to the
                // removed object.
                if (obj == curSelObject)
                {
                    curSelObject = null;
                }
                wfSplitContainer2.Panel1.Invalidate();
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Public query for whether the pointer tool is the active one.
        /// </summary>
        public bool IsPointerOn()
        {
            return toolStripButtonPointer.Checked;
        }

        /// <summary>
        /// The context-menu Delete dispatches on the selection's runtime type. Flow nodes are
        /// ignored. States and branches delete themselves through their own DeleteObject. The
        /// pending polyline is cleared here.
        /// </summary>
        private void OnMenuItemCmd(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                if (e.ClickedItem == menuItemDelete)
                {
                    if (curSelObject != null)
                    {
                        if (curSelObject is CWorkFlow)
                        {

                        }
                        else if (curSelObject is CWorkState)
                        {
                            ((CWorkState)curSelObject).DeleteObject();
                        }
                        else if (curSelObject is List<CLine>)
                        {
                            // Only this case repaints here. The other cases leave repainting to
                            // the object's own DeleteObject.
                            cNewLineList.Clear();
                            wfSplitContainer2.Panel1.Invalidate();
                        }
                        else if (curSelObject is CStateBranch)
                        {
                            ((CStateBranch)curSelObject).DeleteObject();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same dispatch as the context-menu Delete, except that it always repaints at the end.
        /// </summary>
        private void OnClickDeleteButton(object sender, EventArgs e)
        {
            try
            {
                if (curSelObject != null)
                {
                    if (curSelObject is CWorkFlow)
                    {

                    }
                    else if (curSelObject is CWorkState)
                    {
                        ((CWorkState)curSelObject).DeleteObject();
                    }
                    else if (curSelObject is List<CLine>)
                    {
                        if(cNewLineList.Count > 0)
                            cNewLineList.Clear();
                    }
                    else if (curSelObject is CStateBranch)
                    {
                        ((CStateBranch)curSelObject).DeleteObject();
                    }
                }
                wfSplitContainer2.Panel1.Invalidate();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Public way for other parts of the program to request a repaint of the diagram panel.
        /// </summary>
        public void RePaintPanel1()
        {
            wfSplitContainer2.Panel1.Invalidate();
        }

        /// <summary>
        /// Accepts a drag only when it carries a TreeNode whose Tag is a DefWorkFlow. Anything else
        /// is refused with DragDropEffects.None.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                e.Effect = DragDropEffects.None;
                if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
                {
                    TreeNode treeNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                    if (treeNode.Tag is MELNOVO.CDMS.Server.DefWorkFlow)
                    {
                        e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Dropping a workflow node adds a nested-workflow state to the current workflow. The new
        /// state uses the dropped workflow's O_Code as its code and links to that workflow's first
        /// state, or to null if it has none. Dropping the current workflow onto itself is ignored.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
                {
                    TreeNode treeNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                    MELNOVO.CDMS.Server.DefWorkFlow newDWF = (MELNOVO.CDMS.Server.DefWorkFlow)(treeNode.Tag);
                    if (newDWF == null || newDWF == defWorkFlow)
                        return;

                    MELNOVO.CDMS.Server.DefWorkState defWorkState = defWorkFlow.NewDefWorkState(newDWF.O_Code,"嵌套流程","","","",0,false);
                    if (defWorkState != null)
                    {
                        defWorkState.RefDefWorkState = (newDWF.DefWorkStateList != null && newDWF.DefWorkStateList.Count > 0)?
                            newDWF.DefWorkStateList[0] : null;

                        CWorkState cwfState = new CWorkState(defWorkState);
                        cwfState.defWorkFlowCtrl = this;

                        // Drag coordinates are in screen space, so they are converted to the
                        // panel's client coordinates before placing the control.
                        cwfState.Location = wfSplitContainer2.Panel1.PointToClient(new Point(e.X, e.Y));

                        wfSplitContainer2.Panel1.Controls.Add(cwfState);

                        cwfObjectList.Add(cwfState);

                        defWorkFlow.SaveData();
                    }
                }
            }catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Public helper that adds a flow node for dWF at the given point and registers it in
        /// cwfObjectList. Returns null when dWF is null or the add fails.
        /// </summary>
        public CWorkFlow NewCWorkFlowNode(MELNOVO.CDMS.Server.DefWorkFlow dWF,Point pt)
        {
            try
            {
                if (dWF == null)
                    return null;
                CWorkFlow cwfNode = new CWorkFlow(dWF);
                cwfNode.defWorkFlowCtrl = this;
                cwfNode.Location = pt;
                wfSplitContainer2.Panel1.Controls.Add(cwfNode);
                cwfObjectList.Add(cwfNode);

                return cwfNode;
            }catch(Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Puts the splitter back to 200 after every resize, so a resize never keeps a different
        /// split between the diagram and the attribute panel.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            wfSplitContainer2.SplitterDistance = 200;
        }

        private void OnScrollMove(object sender, ScrollEventArgs e)
        {
            
        }

        /// <summary>
        /// Switches the editor between editable and read-only. It toggles the whole tool panel (the
        /// tool strips and the delete button), the bCanMove flag on each object already in
        /// cwfObjectList, the four attribute-control sections, and the context-menu Delete item. It
        /// then passes the flag on to the attribute control.
        /// </summary>
        public void SetEditEnable(bool bEnabled)
        {
            try
            {
                if (bEnabled)
                {
                    wfSplitContainer.Panel2.Enabled = true;
                    if (cwfObjectList != null && cwfObjectList.Count > 0)
                    {
                        foreach (CDefWFBase cObject in cwfObjectList)
                        {
                            cObject.bCanMove = true;
                        }
                    }

                    defWorkFlowAttrCtrl.SetCtrlEnable1();
                    defWorkFlowAttrCtrl.SetCtrlEnable2();
                    defWorkFlowAttrCtrl.SetCtrlEnable3();
                    defWorkFlowAttrCtrl.SetCtrlEnable4();

                    menuItemDelete.Enabled = true;
                    defWorkFlowAttrCtrl.SetEditEnable(bEnabled);
                }
                else
                {
                  
                    // Disabling Panel2 of the outer split container disables the tool buttons and
                    // the delete button together, because all of them sit in groupBoxTool inside
                    // that panel.
                    wfSplitContainer.Panel2.Enabled = false;
                    if (cwfObjectList != null && cwfObjectList.Count > 0)
                    {
                        foreach (CDefWFBase cObject in cwfObjectList)
                        {
                            cObject.bCanMove = false;
                        }
                    }
                    
                    defWorkFlowAttrCtrl.SetCtrlDisable1();
                    defWorkFlowAttrCtrl.SetCtrlDisable2();
                    defWorkFlowAttrCtrl.SetCtrlDisable3();
                    defWorkFlowAttrCtrl.SetCtrlDisable4();

                    menuItemDelete.Enabled = false;
                    defWorkFlowAttrCtrl.SetEditEnable(bEnabled);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}

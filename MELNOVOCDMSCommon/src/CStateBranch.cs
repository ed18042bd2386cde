/*
 * Models one branch arrow: a polyline of at most three CLine segments from a CWorkState box to a
 * CWorkState or CWorkFlow box. It is mirrored into a stored DefStateBranch as up to four points,
 * O_X1/O_Y1 to O_X4/O_Y4, with consecutive segments sharing their joining point. One constructor
 * rebuilds the arrow from a stored branch by finding its boxes in a list. The other stores a new
 * branch from drawn segments and reports the result through IsNewSuccess. SavePosition copies
 * segment ends back and calls Modify. DeleteObject deletes the stored branch before taking the
 * arrow off defWorkFlowCtrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 流程分支
    /// </summary>
    public class CStateBranch
    {
        /// <summary>
        /// 该分支对应的WFStateBranch对象
        /// </summary>
        private DefStateBranch wfStateBranch = null;
        public DefStateBranch WFStateBranch
        {
            get { return wfStateBranch; }
        }
        /// <summary>
        /// 前一个流程对象 CWorkState
        /// </summary>
        public CDefWFBase preCDefWfObject = null;
        /// <summary>
        /// 下一个流程对象 CWorkState、CWorkFlow
        /// </summary>
        public CDefWFBase nextCDefWfObject = null;
        /// <summary>
        /// 组成线的线段集合
        /// </summary>
        public List<CLine> lineList = new System.Collections.Generic.List<CLine>();
        /// <summary>
        /// 是否新建成功
        /// </summary>
        public bool IsNewSuccess = false;
        /// <summary>
        /// Set only by the rebuilding constructor. For arrows made from drawn segments it stays
        /// null unless assigned from outside, and then DeleteObject removes only the stored branch.
        /// </summary>
        public DefWorkFlowCtrl defWorkFlowCtrl = null;
        /// <summary>
        /// 给定DefStateBranch对象创建
        /// </summary>
        /// <param name="stateBranch"></param>
        /// <param name="allCDefWFBaseList"></param>
        public CStateBranch(DefStateBranch stateBranch, List<CDefWFBase> allCDefWFBaseList, DefWorkFlowCtrl defWFCtrl)
        {
            try
            {
                wfStateBranch = stateBranch;
                defWorkFlowCtrl = defWFCtrl;
                if(wfStateBranch != null)
                {
                    // Points 1 and 2 make the first segment, and each further point adds a segment
                    // from the previous point. Example: (10,20), (60,20), (60,80) give
                    // (10,20)-(60,20) and (60,20)-(60,80), with the arrowhead on the second.
                    if (wfStateBranch.O_X1.HasValue && wfStateBranch.O_Y1.HasValue
                        && wfStateBranch.O_X2.HasValue && wfStateBranch.O_Y2.HasValue)
                    {
                        CLine line = new CLine(new Point(wfStateBranch.O_X1.Value, wfStateBranch.O_Y1.Value),
                                new Point(wfStateBranch.O_X2.Value, wfStateBranch.O_Y2.Value));
                        lineList.Add(line);
                    }
                    if (wfStateBranch.O_X3.HasValue && wfStateBranch.O_Y3.HasValue)
                    {
                        CLine line = new CLine(new Point(wfStateBranch.O_X2.Value, wfStateBranch.O_Y2.Value),
                            new Point(wfStateBranch.O_X3.Value, wfStateBranch.O_Y3.Value));
                        lineList.Add(line);
                    }
                    if (wfStateBranch.O_X4.HasValue && wfStateBranch.O_Y4.HasValue)
                    {
                        CLine line = new CLine(new Point(wfStateBranch.O_X3.Value, wfStateBranch.O_Y3.Value),
                            new Point(wfStateBranch.O_X4.Value, wfStateBranch.O_Y4.Value));
                        lineList.Add(line);
                    }
                    if (lineList.Count > 0) lineList[lineList.Count - 1].bEndWithArrowhead = true;
                    // The source box is the first CWorkState whose defWorkState equals the
                    // branch's state. Without such a box, or without a stored next state, the
                    // constructor returns with the segments built and nextCDefWfObject left null.
                    if (wfStateBranch.defWorkState != null && allCDefWFBaseList != null && allCDefWFBaseList.Count > 0)
                    {
                        foreach (CDefWFBase obj in allCDefWFBaseList)
                        {
                            if (obj is CWorkState)
                            {
                                CWorkState state = (CWorkState)obj;
                                if (state.defWorkState == wfStateBranch.defWorkState)
                                {
                                    preCDefWfObject = state;
                                    break;
                                }
                            }
                        }
                        if (preCDefWfObject == null) return;
                        if (wfStateBranch.NextDefWorkState == null) return;
                        // A CWorkFlow box matches when the first state of its flow is the
                        // branch's stored next state.
                        foreach (CDefWFBase obj in allCDefWFBaseList)
                        {
                            // Boxes are tried in list order, and the first match of either kind
                            // wins.
                            if (obj is CWorkState)
                            {
                                if (((CWorkState)obj).defWorkState == wfStateBranch.NextDefWorkState)
                                {
                                    nextCDefWfObject = obj;
                                    break;
                                }
                            }
                            else if (obj is CWorkFlow)
                            {
                                CWorkFlow flow = (CWorkFlow)obj;
                                if (flow.defWorkFlow != null && flow.defWorkFlow.DefWorkStateList.Count > 0
                                    && flow.defWorkFlow.DefWorkStateList[0] == wfStateBranch.NextDefWorkState)
                                {
                                    nextCDefWfObject = obj;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 给定CDefWFBase对象创建
        /// </summary>
        /// <param name="preBase"></param>
        /// <param name="nextBase"></param>
        public CStateBranch(CDefWFBase preObject, CDefWFBase nextObject, List<CLine> clineList)
        {
            try
            {
                // A missing box or an empty segment list leaves every field unset and IsNewSuccess
                // false, and nothing is stored.
                if (preObject == null || nextObject == null || clineList == null || clineList.Count <= 0)
                {
                    return;
                }
                preCDefWfObject = preObject;
                nextCDefWfObject = nextObject;
                // Only a CWorkState can be the source. Any other source type leaves IsNewSuccess
                // false, with no stored branch and no message.
                if (preCDefWfObject is CWorkState)
                {
                    CWorkState preState = (CWorkState)preCDefWfObject;
                    if (preState.defWorkState != null)
                    {
                        // The new branch gets a code not yet used among the source state's
                        // branches, plus two empty strings.
                        string sCode = CreateNewDefWorkBranchCode(preState.defWorkState);
                        if (nextCDefWfObject is CWorkState) wfStateBranch = preState.defWorkState.NewDefStateBranch(sCode, "", "", ((CWorkState)nextCDefWfObject).defWorkState, preState.IsNewObject);
                        else if (nextCDefWfObject is CWorkFlow)
                        {
                            CWorkFlow nextFlow = (CWorkFlow)nextCDefWfObject;
                            // A target flow with no states has nothing to point at, so the call
                            // stops after a message, with no branch stored.
                            if (nextFlow.defWorkFlow == null || nextFlow.defWorkFlow.DefWorkStateList.Count <= 0)
                            {
                                MessageBox.Show(string.Format("新建分支失败,指向的定义流程对象不存在!"));
                                return;
                            }
                            // A branch into a sub-workflow is stored as pointing at that flow's
                            // first state. That is how the rebuilding constructor finds the
                            // CWorkFlow box again.
                            wfStateBranch = preState.defWorkState.NewDefStateBranch(sCode, "", "", nextFlow.defWorkFlow.DefWorkStateList[0], false);
                        }
                        if (wfStateBranch != null)
                        {
                            for (int i = clineList.Count, j = 0; j < i; j++)
                            {
                                // Only the first three segments are stored and kept in the arrow;
                                // later ones are dropped. Segment 0 gives points 1 and 2, and
                                // segments 1 and 2 give only their ends, because each is taken to
                                // start where the previous one ended.
                                if (j >= 3) break;
                                CLine cline = clineList[j];
                                if (j == 0)
                                {
                                    wfStateBranch.O_X1 = cline.startPt.X;
                                    wfStateBranch.O_Y1 = cline.startPt.Y;
                                    wfStateBranch.O_X2 = cline.endPt.X;
                                    wfStateBranch.O_Y2 = cline.endPt.Y;
                                }
                                else if (j == 1)
                                {
                                    wfStateBranch.O_X3 = cline.endPt.X;
                                    wfStateBranch.O_Y3 = cline.endPt.Y;
                                }
                                else if (j == 2)
                                {
                                    wfStateBranch.O_X4 = cline.endPt.X;
                                    wfStateBranch.O_Y4 = cline.endPt.Y;
                                }
                                lineList.Add(cline);
                            }
                            if(lineList.Count > 0)
                            {
                                lineList[lineList.Count - 1].bEndWithArrowhead = true;
                            }
                            // Modify persists the points written above, and IsNewSuccess is set
                            // only once it returns.
                            wfStateBranch.Modify();
                            IsNewSuccess = true;
                        }
                    }
                }
                if (!IsNewSuccess && wfStateBranch != null)
                {
                    wfStateBranch.Delete();
                    MessageBox.Show("新建分支失败!");
                }
            }
            catch (Exception ec)
            {
                // IsNewSuccess stays false when this catch runs.
                MessageBox.Show(ec.Message + "\r\n Detail : \r\n" + ec.StackTrace);
            }
        }
        /// <summary>
        /// 获取流程分支编码
        /// </summary>
        /// <param name="defState"></param>
        /// <returns></returns>
        private string CreateNewDefWorkBranchCode(DefWorkState defState)
        {
            try
            {
                string sDefCode = "新分支";
                // A null state gives an empty code, and an empty or null branch list gives the
                // base name at once. Any exception shows a message and also yields an empty code.
                if (defState == null) return "";
                if (defState.DefStateBranchList == null || defState.DefStateBranchList.Count <= 0) return sDefCode;
                int i = 2;
                string sCode = sDefCode;
                // Tries the base name, then the base name plus " (2)", " (3)" and so on. Each
                // candidate is compared case-insensitively against every existing branch code
                // until one is free. Example: with "新分支" and "新分支 (2)" present, the first pass
                // clashes and moves to " (2)", the second clashes again, and "新分支 (3)" is
                // returned.
                while(true)
                {
                    bool bRepeat = false;
                    foreach (DefStateBranch branch in defState.DefStateBranchList)
                    {
                        if(branch.O_Code.ToUpper() == sCode.ToUpper())
                        {
                            bRepeat = true;
                            break;
                        }
                    }
                    if (bRepeat) sCode = sDefCode + string.Format(" ({0})", i++);
                    else break;
                }
                return sCode;
            }
            catch (Exception ec)
            {
                MessageBox.Show(ec.Message + "\r\n" + ec.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// 删除该对象
        /// </summary>
        /// <returns></returns>
        public bool DeleteObject()
        {
            try
            {
                // Without a stored branch the call reports success but leaves the arrow on the
                // canvas.
                if (wfStateBranch != null)
                {
                    // The box is removed from the control only after the stored branch is deleted.
                    // Returns false when deletion fails or on an exception.
                    if (wfStateBranch.Delete() == false) { MessageBox.Show(String.Format("删除分支 {0} 失败!", wfStateBranch.O_Code)); return false; }
                    else
                    {
                        if (defWorkFlowCtrl != null) defWorkFlowCtrl.RemoveObject(this);
                    }
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// 分支名称
        /// </summary>
        public string BrachName
        {
            get
            {
                return wfStateBranch != null ? wfStateBranch.O_Code : "";
            }
        }
        /// <summary>
        /// 保存坐标位置
        /// </summary>
        /// <returns></returns>
        public bool SavePosition()
        {
            try
            {
                // Uses the same mapping as the drawing constructor: the first segment's start and
                // end go to points 1 and 2, and the ends of segments two and three go to points 3
                // and 4. Any later segment is ignored. Returns true only after Modify, and false
                // with no stored branch, no segments or any exception.
                if(wfStateBranch != null)
                {
                    if (lineList != null && lineList.Count > 0)
                    {
                        for (int i = lineList.Count, j = 0; j < i; j++)
                        {
                            if (j >= 3) break;
                            CLine cline = lineList[j];
                            if (j == 0)
                            {
                                wfStateBranch.O_X1 = cline.startPt.X;
                                wfStateBranch.O_Y1 = cline.startPt.Y;
                                wfStateBranch.O_X2 = cline.endPt.X;
                                wfStateBranch.O_Y2 = cline.endPt.Y;
                            }
                            else if (j == 1)
                            {
                                wfStateBranch.O_X3 = cline.endPt.X;
                                wfStateBranch.O_Y3 = cline.endPt.Y;
                            }
                            else if (j == 2)
                            {
                                wfStateBranch.O_X4 = cline.endPt.X;
                                wfStateBranch.O_Y4 = cline.endPt.Y;
                            }
                        }
                        wfStateBranch.Modify();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}

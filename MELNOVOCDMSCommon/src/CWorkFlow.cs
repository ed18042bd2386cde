/*
 * Designer box for a sub-workflow that shows its DefWorkFlow's text in the name box. Deleting it
 * first deletes every branch that starts or ends at it, then takes the box off defWorkFlowCtrl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 子流程
    /// </summary>
    public partial class CWorkFlow : CDefWFBase
    {
        public DefWorkFlow defWorkFlow = null;
        public CWorkFlow(DefWorkFlow defWF)
        {
            InitializeComponent();
            defWorkFlow = defWF;
            if (defWorkFlow != null) txtDefWorkFlowName.Text = defWorkFlow.ToString;
        }

        public override bool DeleteObject()
        {
            try
            {
                if (defWorkFlowCtrl != null)
                {
                    if (defWorkFlowCtrl.cBranchList != null && defWorkFlowCtrl.cBranchList.Count > 0)
                    {
                        // Matching branches are gathered before any is deleted, so the pass over
                        // cBranchList ends before any branch's DeleteObject calls RemoveObject on
                        // the control.
                        List<CStateBranch> branchList = new List<CStateBranch>();
                        foreach (CStateBranch branch in defWorkFlowCtrl.cBranchList)
                        {
                            if (branch.preCDefWfObject == this || branch.nextCDefWfObject == this)
                            {
                                branchList.Add(branch);
                            }
                        }
                        if (branchList.Count > 0)
                        {
                            foreach (CStateBranch branch in branchList)
                            {
                                // The branch delete results are ignored: the box is removed even
                                // if one fails, and false comes back only on an exception.
                                branch.DeleteObject();
                            }
                        }
                    }
                    defWorkFlowCtrl.RemoveObject(this);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * A WinForms control that draws one workflow state on a designer canvas and is bound to a
 * DefWorkState data object. Its text box shows the state's code, and edits made through
 * DefWorkStateCode are copied back to the bound object. SavePosition stores the control's centre
 * in scroll-independent canvas coordinates on the object and calls Modify. DeleteObject removes,
 * in order, every branch attached to this state, then the state object, then its entry in the
 * workflow's state list, and finally the control from the canvas; it stops at the first failure.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace MELNOVO.CDMS.Common
{
    using MELNOVO.CDMS.Server;
    public class CWorkState : CDefWFBase
    {
        public enum enCWorkStateType
        {
            Start = 0,
            End = 1,
            Default = 2,
        }

        public CWorkState()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Binds the control to wkState; with null the control keeps the default text and start
        /// image set by InitializeComponent. The background switches to the BMP_STATE image only
        /// when the state has a RefDefWorkState.
        /// </summary>
        public CWorkState(DefWorkState wkState)
        {
            InitializeComponent();
            defWorkState = wkState;
            if (wkState != null)
            {
                // Assigning through the property fills the text box and also writes the same code
                // back into wkState.O_Code.
                DefWorkStateCode = wkState.O_Code;

                if (wkState.RefDefWorkState != null)
                    this.BackgroundImage = global::MELNOVO.CDMS.Common.Properties.Resources.BMP_STATE;

                this.txtDefWorkStateCode.Text=defWorkState.ToString;
            }
        }

        #region IWorkFlowCtrl 成员


        /// <summary>
        /// The text box is the source of the value: the getter reads it, and the setter updates
        /// O_Code only when a state object is bound.
        /// </summary>
        public string DefWorkStateCode
        {
            get
            {
                return this.txtDefWorkStateCode.Text;
            }
            set
            {
                this.txtDefWorkStateCode.Text = value;
                if (defWorkState != null)
                    defWorkState.O_Code = value;
            }
        }


        #endregion



        /// <summary>
        /// Stores the control's centre plus the panel scroll offset, so the saved point does not
        /// depend on scrolling. Example: Location (100,50), size 150x60, scroll (20,0) gives
        /// (100+75+20, 50+30+0) = (195,80). Exceptions are swallowed and base.SavePosition still
        /// runs.
        /// </summary>
        public override void SavePosition()
        {
            try
            {
                // Returning here leaves the method entirely, so base.SavePosition is skipped when
                // unbound or when bSavePos is false.
                if (defWorkState == null || !bSavePos) return;

                int nDefWkFlowCtrlHorizontalPos = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.HorizontalScroll.Value;
                int nDefWkFlowCtrlVertiCalPos = defWorkFlowCtrl.WorkFlowSplitContainer.Panel1.VerticalScroll.Value;
                Point p = new Point(Location.X + Width / 2 + nDefWkFlowCtrlHorizontalPos, Location.Y + Height / 2 + nDefWkFlowCtrlVertiCalPos);
                defWorkState.O_X = p.X;
                defWorkState.O_Y = p.Y;
                defWorkState.Modify();
            }
            catch (Exception exp)
            {
            }

            base.SavePosition();
        }

        public override bool DeleteObject()
        {
            try
            {
                if (defWorkState != null)
                {
                    #region 将自己关联的分支删除
                    // Matching branches are gathered into a separate list before any is deleted,
                    // so cBranchList is not enumerated while deletions run.
                    if (defWorkFlowCtrl != null && defWorkFlowCtrl.cBranchList != null && defWorkFlowCtrl.cBranchList.Count > 0)
                    {
                        ArrayList arr = new ArrayList();
                        foreach (CStateBranch cBranch in defWorkFlowCtrl.cBranchList)
                        {
                            if (cBranch.preCDefWfObject == this || cBranch.nextCDefWfObject == this)
                            {
                                arr.Add(cBranch);
                            }
                        }
                        if (arr.Count > 0)
                        {
                            foreach (CStateBranch cBranch in arr)
                            {
                                // The first branch that fails aborts with false; branches deleted
                                // before it stay deleted and the state remains.
                                if (!cBranch.DeleteObject())
                                {
                                    MessageBox.Show(String.Format("删除定义状态对象过程中,因未能成功删除关联的分支 {0} 而失败! ", cBranch.BrachName));
                                    return false;
                                }
                            }
                        }
                    }
                    #endregion

                    // If the state object's Delete fails, the control stays on the canvas and
                    // false is returned.
                    if (!defWorkState.Delete())
                    {
                        MessageBox.Show(String.Format("删除定义流程状态 {0} 失败!", defWorkState.O_Code));
                        return false;
                    }
                    if (defWorkState.defWorkFlow != null && defWorkState.defWorkFlow.DefWorkStateList.Contains(defWorkState))
                    {
                        defWorkState.defWorkFlow.DefWorkStateList.Remove(defWorkState);
                    }
                }
                // An unbound control (no defWorkState) goes straight to removal from the canvas.
                if (defWorkFlowCtrl != null)
                {
                    defWorkFlowCtrl.RemoveObject(this);
                }
                return true;
            }
            catch (Exception exp)
            {
                // Any exception is shown to the user and the method returns false.
                MessageBox.Show(String.Format("删除定义流程状态失败: {0}", exp.Message));
            }
            return false;
        }

        //================
        // Dispose
        //================
        //Component
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private TextBox txtDefWorkStateCode;
        /// <summary>
        /// Null means the control is not tied to a stored state.
        /// </summary>
        public DefWorkState defWorkState = null;

        private enCWorkStateType objectType = enCWorkStateType.Default;

        private void InitializeComponent()
        {
            this.txtDefWorkStateCode = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // txtDefWorkStateCode
            //
            this.txtDefWorkStateCode.BackColor = System.Drawing.SystemColors.Window;
            this.txtDefWorkStateCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDefWorkStateCode.ForeColor = System.Drawing.Color.Black;
            this.txtDefWorkStateCode.Location = new System.Drawing.Point(3, 25);
            this.txtDefWorkStateCode.Name = "txtDefWorkStateCode";
            this.txtDefWorkStateCode.Size = new System.Drawing.Size(144, 14);
            this.txtDefWorkStateCode.TabIndex = 0;
            this.txtDefWorkStateCode.Text = "新建状态";
            this.txtDefWorkStateCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // CWorkState
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::MELNOVO.CDMS.Common.Properties.Resources.BMP_START;
            this.Controls.Add(this.txtDefWorkStateCode);
            this.Name = "CWorkState";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}

/*
 * Shows one attribute value in one of three stacked, fill-docked editors: a text box, a drop-down
 * list or a date picker. Assigning AttrData resets all three, works out whether editing is allowed
 * from the template's edit role, the owning project's or document's access data and RightCtrl,
 * then picks and fills the editor from the multi-value flag, the option list and the data type.
 * Edits go back through the change handlers, which call SetCodeDesc and save the owner's attribute
 * list while SaveChangeData is true. Double-clicking opens a user or option picker and writes the
 * comma-joined choice into the visible editor, whose TextChanged handler then saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class AttrDataCtrl : UserControl
    {
        /// <summary>
        /// When false, the setter of AttrData skips the access checks and enables the editors. Set
        /// it before AttrData, because the rights are only worked out inside that setter.
        /// </summary>
        private bool bRightCtrl = true;//权限控制
        public bool RightCtrl
        {
            get { return bRightCtrl; }
            set { bRightCtrl = value; }
        }
        private AttrData attrData = null;
        public AttrData AttrData
        {
            get { return attrData; }
            set 
            {
                try
                {
                    // Assigning the same object again returns here, so the editors are not rebuilt
                    // and nothing is re-saved.
                    if (attrData == value) return;
                    attrData = value;

                    // Each editor is hidden before its content is reset. The change handlers only
                    // write through a visible editor, so the reset values are not stored in the
                    // new AttrData.
                    txtAttr.Visible = false;
                    txtAttr.Text = "";
                    txtAttr.ReadOnly = false;
                    txtAttr.Enabled = true;

                    cmbAttr.Visible = false;
                    cmbAttr.Items.Clear();
                    cmbAttr.Text = "";
                    cmbAttr.Enabled = true;

                    dtAttr.Visible = false;
                    // This fires OnDateTimeChanged, which returns at once because the picker was
                    // just hidden.
                    dtAttr.Value = DateTime.Now;
                    dtAttr.Enabled = true;

                    // With no attribute or no template, all three editors stay hidden and the
                    // control shows nothing.
                    if (attrData == null || attrData.TempDefn == null) return;

                    //1 ：有权限,-1：无权限 ,0：未检查
                    int nRight = 0;

                    //控制在“优先权限”情况下的属性编辑:先判断“编辑”权限（软件权限的该模块读，编辑权限)
                    if (!string.IsNullOrEmpty(attrData.TempDefn.EditRole))
                    {
                        // A non-empty EditRole makes CanEdit alone decide, and the project and
                        // document checks below are skipped.
                        if(!attrData.CanEdit ) nRight = -1;
                        else nRight = 1;
                    }

                    //根据当前类型对象的权限设置判断
                    if (nRight == 0)
                    {
                        // Editing is denied only when the owner's Right and EditAttrRigth both
                        // exist and neither has the control flag set, and the parent access data
                        // grants nothing either. A missing piece counts as allowed: for example, a
                        // null acceData gives 1. With neither Project nor Doc, nRight stays 0.
                        AcceData acceData = null;

                        if (attrData.Project != null)
                        {
                            acceData = attrData.Project.acceData;
                            if (acceData != null
                                && acceData.Right != null && !acceData.Right.PCntrl
                                && acceData.EditAttrRigth != null && !acceData.EditAttrRigth.PCntrl
                                && (attrData.Project.ParentAcceData == null
                                    || attrData.Project.ParentAcceData.Right == null
                                    || !attrData.Project.ParentAcceData.Right.PCntrl)
                                )
                                nRight = -1;
                            else nRight = 1;
                        }
                        else if (attrData.Doc != null)
                        {
                            acceData = attrData.Doc.acceData;
                            if (acceData != null
                                && acceData.Right != null && !acceData.Right.DCntrl
                                && acceData.EditAttrRigth != null && !acceData.EditAttrRigth.DCntrl
                                && (attrData.Doc.ParentAcceData == null
                                    || attrData.Doc.ParentAcceData.Right == null
                                    || !attrData.Doc.ParentAcceData.Right.DCntrl)
                                )
                                nRight = -1;
                            else nRight = 1;
                        }
                    }
                    
                    // This override runs after every check, so RightCtrl set to false enables
                    // editing even when CanEdit is false.
                    if (!RightCtrl) nRight = 1;

                    // Only 1 enables the editors. Both -1 and an unchecked 0 disable them.
                    // Disabled controls get no mouse events, so the double-click pickers are
                    // blocked as well.
                    if (nRight == 1)
                    {
                        txtAttr.Enabled = true;
                        cmbAttr.Enabled = true;
                        dtAttr.Enabled = true;
                    }
                    else
                    {
                        txtAttr.Enabled = false;
                        cmbAttr.Enabled = false;
                        dtAttr.Enabled = false;
                    }

                    string sValue = "";
                    // Multi-value attributes are always shown as one comma-joined line in the text
                    // box. For example, ["A","B","C"] becomes "A,B,C".
                    if (attrData.TempDefn.MultiValue)//多值
                    {
                        if (attrData.ToStringList != null && attrData.ToStringList.Count > 0)
                        {
                            foreach (string sTemp in attrData.ToStringList)
                            {
                                if (string.IsNullOrEmpty(sValue)) sValue = sTemp;
                                else sValue = sValue + "," + sTemp;
                            }
                        }
                        txtAttr.Text = sValue;
                        txtAttr.Visible = true;
                        // User or group values, and values limited to an option list, are
                        // read-only here. They can then only be changed through the double-click
                        // dialog.
                        if (attrData.TempDefn.Attr_type == enAttrType.UserOrGroup)//用户或者组不可编辑
                        {
                            txtAttr.ReadOnly = true;
                        }
                        else if (attrData.ShowDataList != null && attrData.ShowDataList.Count > 0)//有可选项。只能激活弹出设置窗口
                        {
                            txtAttr.ReadOnly = true;
                        }
                        else txtAttr.ReadOnly = false;
                    }
                    else
                    {
                        // Single value with options: each option is added to the drop-down list
                        // and the current text is assigned to select it.
                        sValue = attrData.ToString;
                        if (attrData.ShowDataList != null && attrData.ShowDataList.Count > 0)//有可选项
                        {
                            foreach (string sTemp in attrData.ShowDataList)
                            {
                                cmbAttr.Items.Add(sTemp);
                            }
                            cmbAttr.Text = sValue;
                            cmbAttr.Visible = true;
                        }
                        else 
                        {
                            // Without options, the data type chooses the editor. Only Date uses
                            // the picker, and every other type uses the text box.
                            switch (attrData.TempDefn.Data_Type)
                            {
                                case enDateType.Double:
                                    txtAttr.Text = sValue;
                                    // Only the Double case makes user or group attributes
                                    // read-only. The other cases keep the ReadOnly = false set
                                    // during the reset.
                                    if (attrData.TempDefn.Attr_type == enAttrType.UserOrGroup)//用户或者组不可编辑
                                        txtAttr.ReadOnly = true;
                                    txtAttr.Visible = true;
                                    break;
                                case enDateType.Date:
                                    DateTime result;
                                    // Text that cannot be parsed shows the current date. The value
                                    // is set while the picker is still hidden, so loading it does
                                    // not save anything.
                                    dtAttr.Value = DateTime.TryParse(sValue, out result) ? result : DateTime.Now;
                                    dtAttr.Visible = true;
                                    break;
                                case enDateType.List:
                                    txtAttr.Text = sValue;
                                    txtAttr.Visible = true;                           
                                     break;
                                case enDateType.String:
                                    txtAttr.Text = sValue;
                                    txtAttr.Visible = true;
                                    break;
                                default://Memo
                                    txtAttr.Text = sValue;
                                    txtAttr.Visible = true;
                                    break;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }
        }
        
        /// <summary>
        /// Exposes the date picker itself, so callers can change it directly, for example its
        /// yyyy-MM-dd custom format.
        /// </summary>
        public DateTimePicker DateTimeCtrl
        {
            get { return dtAttr; }
        }

        /// <summary>
        /// When false, edits only change the editors, and AttrData is neither updated nor saved.
        /// </summary>
        private bool bSaveChangeData = true;
        //在值改变时是否保存
        public bool SaveChangeData
        {
            get { return bSaveChangeData; }
            set { bSaveChangeData = value; }
        }
        public AttrDataCtrl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// this() runs InitializeComponent first, because the AttrData setter needs the three child
        /// controls to exist.
        /// </summary>
        public AttrDataCtrl(AttrData attr)
            : this()
        {
            AttrData = attr;
        }

        private void OnSize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores the picked date through DateTime.ToString(), which uses the culture's default
        /// format rather than the displayed yyyy-MM-dd. The project's attribute list is saved when
        /// present, otherwise the document's.
        /// </summary>
        private void OnDateTimeChanged(object sender, EventArgs e)
        {
            if (!dtAttr.Visible) return;
            if (!SaveChangeData) return;
            if (AttrData == null) return;
            AttrData.SetCodeDesc(dtAttr.Value.ToString());
            if (AttrData.Project != null && AttrData.Project.AttrDataList != null) AttrData.Project.AttrDataList.SaveData();
            else if (AttrData.Doc != null && AttrData.Doc.AttrDataList != null) AttrData.Doc.AttrDataList.SaveData();
        }

        /// <summary>
        /// Wired to the text box and the drop-down list only. Every dialog result is written into
        /// the visible editor, and that assignment raises OnTextChanged, which stores and saves it.
        /// Any exception here is ignored.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (AttrData == null || AttrData.TempDefn == null) return;

                string sel= "";
                List<object> list = new List<object>();
                List<string> strList = new List<string>();
                if (AttrData.TempDefn.Attr_type == enAttrType.UserOrGroup)//用户或者组
                {
                    if (AttrData.TempDefn.MultiValue)//多值
                    {
                        if (AttrData.ShowDataList != null && AttrData.ShowDataList.Count > 0)
                        {
                            // Cancel leaves the value as it is. OK with nothing picked sets sel to
                            // "" and so clears the value.
                            using (fmSelString fms = new fmSelString(AttrData.ShowDataList, strList, true))
                            if (fms.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (fms.SelStrings != null && fms.SelStrings.Count > 0)
                                {
                                    foreach (string sTemp in fms.SelStrings)
                                    {
                                        if (string.IsNullOrEmpty(sel)) sel = sTemp;
                                        else sel = sel + "," + sTemp;
                                    }
                                }
                                if (txtAttr.Visible) txtAttr.Text = sel;
                                else if (cmbAttr.Visible)
                                {
                                    // A drop-down-list combo cannot show text that is not one of
                                    // its items, so the joined string is added before it is
                                    // assigned.
                                    if (!cmbAttr.Items.Contains(sel))
                                        cmbAttr.Items.Add(sel);
                                    cmbAttr.Text = sel;
                                }
                            }
                        }
                        else
                        {
                            // Without an option list, the user picker is opened with the users of
                            // the attribute's group passed in as a list.
                            if (AttrData.group != null && AttrData.group.UserList != null)
                            {
                                foreach (User user in AttrData.group.UserList)
                                {
                                    list.Add(user);
                                }
                            }
                            fmSelUserOrGroup fms = new fmSelUserOrGroup(AttrData.dBSource, enCallerName.User, false, false, list);
                            if (fms.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (fms.ListObject != null && fms.ListObject.Count > 0)
                                {
                                    foreach (object obj in fms.ListObject)
                                    {
                                        // Entries that are not User are skipped, and the rest are
                                        // joined using User.ToString.
                                        if (!(obj is User)) continue;
                                        if (string.IsNullOrEmpty(sel)) sel = ((User)obj).ToString;
                                        else sel = sel + "," + ((User)obj).ToString;
                                    }

                                    if (txtAttr.Visible) txtAttr.Text = sel;
                                    else if (cmbAttr.Visible)
                                    {
                                        if (!cmbAttr.Items.Contains(sel))
                                            cmbAttr.Items.Add(sel);
                                        cmbAttr.Text = sel;
                                    }
                                }
                            }
                        }
                    }
                    else//单值
                    {
                        if (AttrData.group != null && AttrData.group.UserList != null)
                        {
                            foreach (User user in AttrData.group.UserList)
                            {
                                list.Add(user);
                            }
                        }
                        using (fmSelUserOrGroup fms = new fmSelUserOrGroup(AttrData.dBSource, enCallerName.User, false, false, list))
                        if (fms.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (fms.ListObject != null && fms.ListObject.Count > 0)
                            {
                                // Single value: only the first returned object is used, and only
                                // if it is a User.
                                if (fms.ListObject[0] is User)
                                {
                                    sel = (fms.ListObject[0] as User).ToString;

                                    if (txtAttr.Visible) txtAttr.Text = sel;
                                    else if (cmbAttr.Visible)
                                    {
                                        if (!cmbAttr.Items.Contains(sel))
                                            cmbAttr.Items.Add(sel);
                                        cmbAttr.Text = sel;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For other attribute types, only multi-value attributes with an option list
                    // get a dialog. Any other double-click does nothing.
                    if (AttrData.TempDefn.MultiValue)//多值
                    {
                        if (AttrData.ShowDataList != null && AttrData.ShowDataList.Count > 0)
                        {
                            using (fmSelString fms = new  fmSelString(AttrData.ShowDataList, strList, true))
                            if (fms.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (fms.SelStrings != null && fms.SelStrings.Count > 0)
                                {
                                    foreach (string sTemp in fms.SelStrings)
                                    {
                                        if (string.IsNullOrEmpty(sel)) sel = sTemp;
                                        else sel = sel + "," + sTemp;
                                    }
                                }
                                if (txtAttr.Visible) txtAttr.Text = sel;
                                else if (cmbAttr.Visible)
                                {
                                    if (!cmbAttr.Items.Contains(sel))
                                        cmbAttr.Items.Add(sel);
                                    cmbAttr.Text = sel;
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
        /// Handles both the text box and the drop-down list, and the visible one is stored.
        /// Control.Visible reads false until the control and its parents are shown, so edits made
        /// before that are not saved.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (!SaveChangeData) return;
            if (AttrData == null) return;
            if (txtAttr.Visible)
            {
                AttrData.SetCodeDesc(txtAttr.Text);
                if (AttrData.Project != null && AttrData.Project.AttrDataList != null) AttrData.Project.AttrDataList.SaveData();
                else if (AttrData.Doc != null && AttrData.Doc.AttrDataList != null) AttrData.Doc.AttrDataList.SaveData();
            }
            else if (cmbAttr.Visible)
            {
                AttrData.SetCodeDesc(cmbAttr.Text);
                if (AttrData.Project != null && AttrData.Project.AttrDataList != null) AttrData.Project.AttrDataList.SaveData();
                else if (AttrData.Doc != null && AttrData.Doc.AttrDataList != null) AttrData.Doc.AttrDataList.SaveData();
            }
        }

        /// <summary>
        /// 属性控件的显示值
        /// </summary>
        public string Text
        {
            // Declared without override, this member hides the inherited Text. Code holding the
            // control as Control or UserControl reaches the base property instead.
            get
            {
                // Returns the value of the visible editor. A date comes back through
                // DateTime.ToString(), and "" is returned when no editor is visible.
                if (txtAttr.Visible)
                    return txtAttr.Text;
                else if (cmbAttr.Visible)
                    return cmbAttr.Text;
                else if (dtAttr.Visible)
                    return dtAttr.Value.ToString();
                else
                    return "";
            }
            set
            {
                // Writing into a visible editor raises its change handler, so with SaveChangeData
                // set the value is also stored and saved.
                if (txtAttr.Visible)
                    txtAttr.Text = value;
                else if (cmbAttr.Visible)
                {
                    if (!cmbAttr.Items.Contains(value))
                        cmbAttr.Items.Add(value);
                    cmbAttr.Text = value;
                }
                else if (dtAttr.Visible)
                {
                    try
                    {
                        // Text that DateTime.Parse rejects is ignored, and the picker keeps its
                        // previous date.
                        dtAttr.Value = DateTime.Parse(value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

}

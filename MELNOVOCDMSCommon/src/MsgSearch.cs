/*
 * A modal dialog that filters an existing message list view in place instead of running a new
 * query. When Search is clicked it removes rows whose tagged message fails an enabled criterion.
 * The caller hands over the list view and the current user through the two-argument constructor,
 * and the user's data source feeds the sender picker. A criterion counts only when its checkbox is
 * ticked and its text is non-empty, or when the date box is ticked. Clicking a text box or
 * changing a date ticks the matching box, and the filters run one after another, so the conditions
 * combine as AND.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Xml.Linq;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public class MsgSearch : Form
    {
        private System.Windows.Forms.CheckBox CKB_Sender;
        private System.Windows.Forms.CheckBox CBK_Title;
        private System.Windows.Forms.CheckBox CBK_Content;
        private System.Windows.Forms.CheckBox CKB_SendDate;
        private System.Windows.Forms.TextBox TextBox_Sender;
        private System.Windows.Forms.Button Btn_SelectPerson;
        private System.Windows.Forms.TextBox TextBox_Title;
        private System.Windows.Forms.TextBox TextBox_Content;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker DTPickerStart;
        private System.Windows.Forms.DateTimePicker DTPickerEnd;
        private System.Windows.Forms.Button Btn_Search;
        private System.Windows.Forms.Button Btn_Cancel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Search shrinks this list by removing its items, so rows removed here are also gone from
        /// the caller's view. While it is null or empty, Search does nothing.
        /// </summary>
        private DoubleBufferListView m_ListView = null;
        /// <summary>
        /// Set only by the two-argument constructor. Its dBSource is passed to the sender picker.
        /// </summary>
        private User m_User = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves both fields null, so Search returns at once unless the other constructor is used.
        /// </summary>
        public MsgSearch()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to this() so the controls are built before the fields are stored.
        /// </summary>
        public MsgSearch(DoubleBufferListView listview, User user)
            : this()
        {
            m_ListView = listview;
            m_User = user;
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void Btn_SelectPerson_Click(object sender, EventArgs e)
        {
            List<User> selusers = new List<User>();
            selusers.Add(this.m_User);
            // The picker reads users from the same data source as the current user.
            fmSelUserOrGroup fm = new fmSelUserOrGroup(this.m_User.dBSource, enCallerName.User, true, false, null, null);
            fm.StartPosition = FormStartPosition.CenterScreen;
            DialogResult ret = fm.ShowDialog();
            if (DialogResult.OK == ret)
            {
                if (null != fm.ListObject
                    && fm.ListObject.Count > 0)
                {
                    // Rebuilds the box from the selection, joining codes with ';'. For example,
                    // codes "ab" and "cd" become "ab;cd", which is the format Search splits on.
                    this.TextBox_Sender.Text = "";
                    foreach (User select in fm.ListObject)
                    {
                        if (string.IsNullOrEmpty(this.TextBox_Sender.Text))
                        {
                            this.TextBox_Sender.Text = select.Code;
                        }
                        else
                        {
                            this.TextBox_Sender.Text += ";" + select.Code;
                        }
                    }
                }
                // Runs on any OK result, even when nothing was chosen, so a sender text that was
                // left unchanged still gets ticked.
                this.CKB_Sender.Checked = true;
            }
        }

        private void Btn_Search_Click(object sender, EventArgs e)
        {
            // Returns without closing the dialog.
            if (null == this.m_ListView || this.m_ListView.Items.Count <= 0)
            {
                return;
            }
            string senders = "";
            string title = "";
            string content = "";
            DateTime dtStart = new DateTime();
            DateTime dtEnd = new DateTime();

            bool isSender = false;
            bool isTitle = false;
            bool isContent = false;
            bool isTime = false;
            // A ticked box with empty text leaves its flag false, so that criterion is ignored.
            if (this.CKB_Sender.Checked)
            {
                senders = this.TextBox_Sender.Text;
                if (!string.IsNullOrEmpty(senders))
                {
                    isSender = true;
                }
            }
            if (this.CBK_Title.Checked)
            {
                title = this.TextBox_Title.Text;
                if (!string.IsNullOrEmpty(title))
                {
                    isTitle = true;
                }
            }
            if (this.CBK_Content.Checked)
            {
                content = this.TextBox_Content.Text;
                if (!string.IsNullOrEmpty(content))
                {
                    isContent = true;
                }
            }
            if (this.CKB_SendDate.Checked)
            {
                dtStart = this.DTPickerStart.Value;
                dtEnd = this.DTPickerEnd.Value;
                // The check runs before truncation, so two picks on the same day with the later
                // time in the start picker are rejected. The return keeps the dialog open.
                if (dtStart > dtEnd)
                {
                    MessageBox.Show("起始时间不能大于结束时间");
                    return;
                }
                // Widens the range to whole days. A start picked at 15:10 becomes 00:00:00 and an
                // end on the same day becomes 23:59:59, so the range covers that day.
                dtStart = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, 0, 0, 0);
                dtEnd = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day, 23, 59, 59);
                isTime = true;
            }
            // Tags are matched by lowercased full type name. For a MsgUser tag the wrapped message
            // is tested, and any other tag type is left in the list untouched.
            string strType = "melnovo.cdms.server.msguser";
            string strMsgType = "melnovo.cdms.server.message";
            if (isSender)
            {
                // Walks backward because Remove shifts the later items down; a forward walk would
                // skip the row after each removal.
                for (int i = m_ListView.Items.Count - 1; i >= 0; i--)
                {
                    object obj = m_ListView.Items[i].Tag;
                    if (null == obj) continue;
                    if (obj.GetType().ToString().ToLower() != strType && obj.GetType().ToString().ToLower() != strMsgType)
                    {
                        continue;
                    }
                    CDMS.Server.Message msg;
                    if (obj.GetType().ToString().ToLower() == strType)
                    {
                        msg = ((CDMS.Server.MsgUser)obj).message;
                    }
                    else
                    {
                        msg = (CDMS.Server.Message)obj;
                    }
                    // Looks up the sender's code through the message's own data source, once per
                    // row.
                    string ssender = msg.dBSource.GetUserByID(msg.SenderID).Code.ToLower();
                    // Matching is exact but case-insensitive and does not trim. For example,
                    // "ab;CD" matches code "cd", but "ab; cd" does not, because the second entry
                    // is " cd".
                    string[] arrSenders = senders.Split(';');
                    bool isInclude = false;
                    for (int j = 0; j < arrSenders.Length; j++)
                    {
                        if (arrSenders[j].ToLower() == ssender.ToLower())
                        {
                            isInclude = true;
                            break;
                        }
                    }
                    if (!isInclude)
                    {
                        m_ListView.Items[i].Remove();
                    }
                }
            }
            // Works only on the rows left by the sender filter.
            if (isTitle)
            {
                for (int i = m_ListView.Items.Count - 1; i >= 0; i--)
                {
                    object obj = m_ListView.Items[i].Tag;
                    if (null == obj) continue;
                    if (obj.GetType().ToString().ToLower() != strType && obj.GetType().ToString().ToLower() != strMsgType)
                    {
                        continue;
                    }
                    CDMS.Server.Message msg;
                    if (obj.GetType().ToString().ToLower() == strType)
                    {
                        msg = ((CDMS.Server.MsgUser)obj).message;
                    }
                    else
                    {
                        msg = (CDMS.Server.Message)obj;
                    }
                    string stitle = msg.Title;
                    // A case-insensitive substring test. For example, title text "rep" keeps a
                    // message titled "Weekly Report".
                    if (!stitle.ToLower().Contains(title.ToLower()))
                    {
                        m_ListView.Items[i].Remove();
                    }
                }
            }
            if (isContent)
            {
                for (int i = m_ListView.Items.Count - 1; i >= 0; i--)
                {
                    object obj = m_ListView.Items[i].Tag;
                    if (null == obj) continue;
                    if (obj.GetType().ToString().ToLower() != strType && obj.GetType().ToString().ToLower() != strMsgType)
                    {
                        continue;
                    }
                    CDMS.Server.Message msg;
                    if (obj.GetType().ToString().ToLower() == strType)
                    {
                        msg = ((CDMS.Server.MsgUser)obj).message;
                    }
                    else
                    {
                        msg = (CDMS.Server.Message)obj;
                    }
                    // Filters on the message body with the same substring rule as the title.
                    string scontent = msg.Messages;
                    if (!scontent.ToLower().Contains(content.ToLower()))
                    {
                        m_ListView.Items[i].Remove();
                    }
                }
            }
            if (isTime)
            {
                for (int i = m_ListView.Items.Count - 1; i >= 0; i--)
                {
                    object obj = m_ListView.Items[i].Tag;
                    if (null == obj) continue;
                    if (obj.GetType().ToString().ToLower() != strType && obj.GetType().ToString().ToLower() != strMsgType)
                    {
                        continue;
                    }
                    CDMS.Server.Message msg;
                    if (obj.GetType().ToString().ToLower() == strType)
                    {
                        msg = ((CDMS.Server.MsgUser)obj).message;
                    }
                    else
                    {
                        msg = (CDMS.Server.Message)obj;
                    }
                    // Rows with no send date are kept rather than removed.
                    if (null == msg.SendDate)
                    {
                        continue;
                    }
                    // Both bounds are inclusive, so a message sent at exactly 00:00:00 on the
                    // start day or 23:59:59 on the end day stays.
                    if (!(msg.SendDate >= dtStart && msg.SendDate <= dtEnd))
                    {
                        m_ListView.Items[i].Remove();
                    }
                }
            }
            // Closes with DialogResult left as set by Close, so success and Cancel are not told
            // apart by an explicit OK.
            this.Close();
        }

        /// <summary>
        /// Clicking into a criterion field enables that criterion. Clearing the box is left to the
        /// user.
        /// </summary>
        private void TextBox_Sender_MouseClick(object sender, MouseEventArgs e)
        {
            this.CKB_Sender.Checked = true;
        }

        private void TextBox_Title_MouseClick(object sender, MouseEventArgs e)
        {
            this.CBK_Title.Checked = true;
        }

        private void TextBox_Content_MouseClick(object sender, MouseEventArgs e)
        {
            this.CBK_Content.Checked = true;
        }

        /// <summary>
        /// Any change to either picker, including one made through code, ticks the date criterion.
        /// </summary>
        private void DTPickerStart_ValueChanged(object sender, EventArgs e)
        {
            this.CKB_SendDate.Checked = true;
        }

        private void DTPickerEnd_ValueChanged(object sender, EventArgs e)
        {
            this.CKB_SendDate.Checked = true;
        }

        /// <summary>
        /// Disposes the designer components container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires each event handler used above. The red "*"
        /// label and the hint beside the sender box note that several senders can be entered,
        /// separated by ";".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MsgSearch));
            this.CKB_Sender = new System.Windows.Forms.CheckBox();
            this.CBK_Title = new System.Windows.Forms.CheckBox();
            this.CBK_Content = new System.Windows.Forms.CheckBox();
            this.CKB_SendDate = new System.Windows.Forms.CheckBox();
            this.TextBox_Sender = new System.Windows.Forms.TextBox();
            this.Btn_SelectPerson = new System.Windows.Forms.Button();
            this.TextBox_Title = new System.Windows.Forms.TextBox();
            this.TextBox_Content = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.DTPickerStart = new System.Windows.Forms.DateTimePicker();
            this.DTPickerEnd = new System.Windows.Forms.DateTimePicker();
            this.Btn_Search = new System.Windows.Forms.Button();
            this.Btn_Cancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CKB_Sender
            // 
            this.CKB_Sender.AutoSize = true;
            this.CKB_Sender.Location = new System.Drawing.Point(12, 19);
            this.CKB_Sender.Name = "CKB_Sender";
            this.CKB_Sender.Size = new System.Drawing.Size(60, 16);
            this.CKB_Sender.TabIndex = 0;
            this.CKB_Sender.Text = "发件人";
            this.CKB_Sender.UseVisualStyleBackColor = true;
            // 
            // CBK_Title
            // 
            this.CBK_Title.AutoSize = true;
            this.CBK_Title.Location = new System.Drawing.Point(12, 57);
            this.CBK_Title.Name = "CBK_Title";
            this.CBK_Title.Size = new System.Drawing.Size(48, 16);
            this.CBK_Title.TabIndex = 0;
            this.CBK_Title.Text = "标题";
            this.CBK_Title.UseVisualStyleBackColor = true;
            // 
            // CBK_Content
            // 
            this.CBK_Content.AutoSize = true;
            this.CBK_Content.Location = new System.Drawing.Point(12, 95);
            this.CBK_Content.Name = "CBK_Content";
            this.CBK_Content.Size = new System.Drawing.Size(48, 16);
            this.CBK_Content.TabIndex = 0;
            this.CBK_Content.Text = "内容";
            this.CBK_Content.UseVisualStyleBackColor = true;
            // 
            // CKB_SendDate
            // 
            this.CKB_SendDate.AutoSize = true;
            this.CKB_SendDate.Location = new System.Drawing.Point(12, 133);
            this.CKB_SendDate.Name = "CKB_SendDate";
            this.CKB_SendDate.Size = new System.Drawing.Size(72, 16);
            this.CKB_SendDate.TabIndex = 0;
            this.CKB_SendDate.Text = "发送时间";
            this.CKB_SendDate.UseVisualStyleBackColor = true;
            // 
            // TextBox_Sender
            // 
            this.TextBox_Sender.Location = new System.Drawing.Point(107, 16);
            this.TextBox_Sender.Name = "TextBox_Sender";
            this.TextBox_Sender.Size = new System.Drawing.Size(130, 21);
            this.TextBox_Sender.TabIndex = 1;
            this.TextBox_Sender.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TextBox_Sender_MouseClick);
            // 
            // Btn_SelectPerson
            // 
            this.Btn_SelectPerson.Location = new System.Drawing.Point(252, 14);
            this.Btn_SelectPerson.Name = "Btn_SelectPerson";
            this.Btn_SelectPerson.Size = new System.Drawing.Size(45, 25);
            this.Btn_SelectPerson.TabIndex = 2;
            this.Btn_SelectPerson.Text = "浏览";
            this.Btn_SelectPerson.UseVisualStyleBackColor = true;
            this.Btn_SelectPerson.Click += new System.EventHandler(this.Btn_SelectPerson_Click);
            // 
            // TextBox_Title
            // 
            this.TextBox_Title.Location = new System.Drawing.Point(107, 53);
            this.TextBox_Title.Name = "TextBox_Title";
            this.TextBox_Title.Size = new System.Drawing.Size(190, 21);
            this.TextBox_Title.TabIndex = 1;
            this.TextBox_Title.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TextBox_Title_MouseClick);
            // 
            // TextBox_Content
            // 
            this.TextBox_Content.Location = new System.Drawing.Point(107, 92);
            this.TextBox_Content.Name = "TextBox_Content";
            this.TextBox_Content.Size = new System.Drawing.Size(190, 21);
            this.TextBox_Content.TabIndex = 1;
            this.TextBox_Content.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TextBox_Content_MouseClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(107, 135);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "起始:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(268, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "结束:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DTPickerStart
            // 
            this.DTPickerStart.Location = new System.Drawing.Point(142, 131);
            this.DTPickerStart.Name = "DTPickerStart";
            this.DTPickerStart.Size = new System.Drawing.Size(108, 21);
            this.DTPickerStart.TabIndex = 4;
            this.DTPickerStart.ValueChanged += new System.EventHandler(this.DTPickerStart_ValueChanged);
            // 
            // DTPickerEnd
            // 
            this.DTPickerEnd.Location = new System.Drawing.Point(303, 131);
            this.DTPickerEnd.Name = "DTPickerEnd";
            this.DTPickerEnd.Size = new System.Drawing.Size(106, 21);
            this.DTPickerEnd.TabIndex = 4;
            this.DTPickerEnd.ValueChanged += new System.EventHandler(this.DTPickerEnd_ValueChanged);
            // 
            // Btn_Search
            // 
            this.Btn_Search.Location = new System.Drawing.Point(286, 199);
            this.Btn_Search.Name = "Btn_Search";
            this.Btn_Search.Size = new System.Drawing.Size(56, 24);
            this.Btn_Search.TabIndex = 5;
            this.Btn_Search.Text = "查找";
            this.Btn_Search.UseVisualStyleBackColor = true;
            this.Btn_Search.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.Location = new System.Drawing.Point(385, 199);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(56, 24);
            this.Btn_Cancel.TabIndex = 5;
            this.Btn_Cancel.Text = "取消";
            this.Btn_Cancel.UseVisualStyleBackColor = true;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(304, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "*";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(312, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(149, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "支持多人查询,用\";\"号隔开";
            // 
            // MsgSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 251);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_Search);
            this.Controls.Add(this.DTPickerEnd);
            this.Controls.Add(this.DTPickerStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Btn_SelectPerson);
            this.Controls.Add(this.TextBox_Content);
            this.Controls.Add(this.TextBox_Title);
            this.Controls.Add(this.TextBox_Sender);
            this.Controls.Add(this.CKB_SendDate);
            this.Controls.Add(this.CBK_Content);
            this.Controls.Add(this.CBK_Title);
            this.Controls.Add(this.CKB_Sender);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MsgSearch";
            this.Text = "消息查询";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

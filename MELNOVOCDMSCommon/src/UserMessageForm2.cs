/*
 * Provides a single window for writing, viewing, forwarding, replying to and saving drafts of
 * messages through a DBSource. The constructor makes a private copy of the DBSource and fetches
 * the message and the attachments again by ID through that copy. It then merges the message's own
 * attachments into msgDocList and msgProjectList and calls SetMessageFormData, which clears the
 * fields and fills them according to cuFormType. Toolbar handlers change cuFormType and call
 * SetMessageFormData again, so one window can move between modes. Receivers and CC users are kept
 * in the Tag of txtReceiver and txtChaoSong as List<User>, and each attachment in the Tag of its
 * lvAddFiles item. OnSendMessage and OnDraftSave read them back from there rather than from the
 * text. The static allFormList and the logout subscription tie each window to its login, and
 * OnMessageFormClosed undoes both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using MELNOVO.CDMS.Server;
using DevComponents.DotNetBar;
using Message = MELNOVO.CDMS.Server.Message;

namespace MELNOVO.CDMS.Common
{
    public partial class UserMessageForm2 : Form
    {
        /// <summary>
        /// Every open message window, added in the constructor and removed in OnMessageFormClosed.
        /// A window that closes without raising FormClosed stays in this list.
        /// </summary>
        public static List<UserMessageForm2> allFormList = new List<UserMessageForm2>(); //所有窗体的列表

        //一些参数
        public ExploreEvent.BeforeDBSourceLogout mOnDBSourceLogoutEvent = null;

        //流程通过
        public WorkFlowContentCtrl.AfterPassWorkflow_Event AfterPassWorkflow = null;

        //当前的一些属性
        private DBSource cuDBsource = null;
        //显示的类型
        public enum enMessageFormType
        {
            /// <summary>
            /// NewMessage is 0, which makes it the default of cuFormType. SetMessageFormData tests
            /// each of the five values in its own else-if, so any other value leaves the fields
            /// cleared and empty.
            /// </summary>
            NewMessage = 0, //新建
            /// <summary>
            /// View shows an existing message with sending, attachment and recipient editing
            /// switched off. Reply is the only toolbar action it enables.
            /// </summary>
            ViewMessage,    //查看
            /// <summary>
            /// Transmit quotes the original message and keeps its attachments, but starts with an
            /// empty receiver list.
            /// </summary>
            TransmitMessage, //转发
            /// <summary>
            /// Draft shows a stored message with its own sender, recipients and attachments, and
            /// leaves them editable. OnDraftSave updates it in place in this mode.
            /// </summary>
            DraftMessage,    //草稿
            /// <summary>
            /// Reply addresses the original sender, copies the original CC users and quotes the
            /// original text.
            /// </summary>
            ReplyMessage     //回复
        }
        /// <summary>
        /// Decides which branch SetMessageFormData fills. It is set from the constructor's mType.
        /// The reply, forward, new-message and draft-save handlers change it before the form is
        /// filled again.
        /// </summary>
        private enMessageFormType cuFormType = enMessageFormType.NewMessage;
        //消息
        private Message cuMessage = null;
        //没有消息的附加文件和文档信息
        //附加工程信息
        public List<CDMS.Server.Project> MsgProjectList
        {
            // Returns the list object itself. A caller that changes it after construction
            // therefore changes what a later new, forward or reply fill shows, since those modes
            // read this field.
            get { return msgProjectList; }
            set { msgProjectList = value; }
        }
        /// <summary>
        /// Built in the constructor from pList, with each project fetched again by ID, plus the
        /// message's own projects. OnCreateNewMessage sets it to null and OnTransmitMessage
        /// replaces it with the message's list.
        /// </summary>
        private List<CDMS.Server.Project> msgProjectList = null;
        //附加文档信息
        public List<CDMS.Server.Doc> MsgDocList
        {
            // Like MsgProjectList, this returns the live list that the new, forward and reply
            // fills read.
            get { return msgDocList; }
            set { msgDocList = value; }
        }
        /// <summary>
        /// Holds the documents from dList, fetched again by ID, plus those already on the message.
        /// Contains decides which of them count as duplicates.
        /// </summary>
        private List<CDMS.Server.Doc> msgDocList = null;
        //初始化用户列表
        public List<User> initUserList = new List<User>();
        //初始化正文内容
        public string initContext = "";

        //需要回复的
        private Message toReplyMsg = null;

        //小客户端
        public MiniClient miniClient = null;

        #region 构造函数
        /// <summary>
        /// The order of steps matters. The DBSource copy must exist before the message and
        /// attachments are fetched through it, and cuMessage and both lists must be set before
        /// SetMessageFormData fills the controls. The Load handler runs later and can still
        /// overwrite the receivers and content of a new message.
        /// </summary>
        public UserMessageForm2(DBSource dbs, Message msg, enMessageFormType mType, List<CDMS.Server.Project> pList, List<CDMS.Server.Doc> dList, WorkFlowContentCtrl.AfterPassWorkflow_Event _AfterPassWorkflow)
        {
            // Must come first, because the following lines use txtContent and imageList1.
            InitializeComponent();
            // The window is registered before any lookup runs. OnMessageFormClosed removes it
            // again.
            allFormList.Add(this);
            // The handler is stored so that OnMessageFormClosed can unsubscribe it. Without that,
            // the static event would keep each closed form reachable, and a later logout would
            // call Close on it.
            ExploreEvent.OnDBSourceLogout += mOnDBSourceLogoutEvent = new ExploreEvent.BeforeDBSourceLogout(this.OnDBSourceLogout);
            // Wheel turns over the content box also scroll the whole form through
            // txtContent_MouseWheel.
            this.txtContent.MouseWheel += new MouseEventHandler(txtContent_MouseWheel);
            // Attachment list items use ImageIndex 0 for a Doc. Adding these images in a different
            // order swaps the icons of documents and projects.
            imageList1.Images.Add(Properties.Resources.docicon); //必须放在0位
            // Index 1 is the project icon. Every place that builds an attachment item depends on
            // this order.
            imageList1.Images.Add(Properties.Resources.pw_proje); //必须放在1位
            // The message's own source takes priority over dbs when both exist, so a message
            // opened from another source is read and sent through that source.
            if (msg != null && msg.dBSource != null) 
                cuDBsource = msg.dBSource; 
            else 
                cuDBsource = dbs;
            // The form works on its own DBSource derived from the message's source, or from dbs
            // when the message has none. Every lookup and send below goes through this copy. A
            // null dbs together with a message that has no source throws here, before any try
            // block.
            cuDBsource = cuDBsource.NewDBSource();
            cuFormType = mType;
            //附加文件
            msgDocList = new List<Doc>();
            // A null dList leaves the list empty rather than null, so the merge below always has a
            // list to add to.
            if (dList != null)
            {
                foreach (var d in dList)
                {
                    // Attachments are fetched again by ID through the form's own source, so the
                    // list holds that source's objects and not the caller's instances.
                    msgDocList.Add(cuDBsource.GetDocByID(d.ID));
                }
            }
            //附加版本信息
            msgProjectList = new List<CDMS.Server.Project>();
            if (pList != null)
            {
                foreach (var p in pList)
                {
                    // Each project is fetched again by ID through the form's source, in the same
                    // way as the documents above.
                    msgProjectList.Add(cuDBsource.GetProjectByID(p.ID));
                }
            }
            // The message is fetched again by ID through the form's source. It must be set before
            // its attachments are merged below and before SetMessageFormData, which reads cuMessage
            // in every mode except NewMessage.
            if (msg != null)
                cuMessage = cuDBsource.GetMessageByID(msg.ID);
            //从消息中获取文档,附加文件列表
            if (cuMessage != null)
            {
                // The message's projects are added to those passed in, and Contains skips any
                // already present, so this depends on how Project defines equality. For example,
                // if project P was passed in and is also on the message, it appears once when the
                // two instances compare equal and twice when they do not.
                if (cuMessage.projectList != null && cuMessage.projectList.Count > 0)
                {
                    foreach (var p in cuMessage.projectList)
                    {
                        if (msgProjectList == null)
                            msgProjectList = new List<CDMS.Server.Project>();
                        if (!msgProjectList.Contains(p))
                            msgProjectList.Add(p);
                    }
                }
                // The documents are merged the same way as the projects, through Doc's equality.
                if (cuMessage.docList != null && cuMessage.docList.Count > 0)
                {
                    foreach (var d in cuMessage.docList)
                    {
                        if (msgDocList == null)
                            msgDocList = new List<Doc>();
                        if (!msgDocList.Contains(d))
                            msgDocList.Add(d);
                    }
                }
            }
            // Stored before SetMessageFormData, because view mode passes it to the workflow
            // control it creates.
            this.AfterPassWorkflow = _AfterPassWorkflow;
            // Fills the controls for the chosen mode. Exceptions inside are swallowed there, so a
            // failed fill leaves a partly filled form and construction still completes.
            SetMessageFormData();
        }

        /// <summary>
        /// Overload for callers that have no workflow callback. It passes null, so a workflow
        /// control shown in view mode gets no AfterPassWorkflow handler.
        /// </summary>
        public UserMessageForm2(DBSource dbs, Message msg, enMessageFormType mType, List<CDMS.Server.Project> pList, List<CDMS.Server.Doc> dList)
            :this(dbs, msg, mType, pList, dList, null)
        {

        }

        #endregion
        //鼠标滚轮控制滚动条
        void txtContent_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel delta is applied to the vertical offset, and the sign is flipped because
            // AutoScrollPosition is set with positive values.
            this.AutoScrollPosition = new Point(this.HorizontalScroll.Value, this.VerticalScroll.Value - e.Delta);
        }

        #region 消息窗体内部函数

        //设置表单上的数据
        private void SetMessageFormData()
        {
            // All the steps below run inside one try with an empty catch. Any exception, such as a
            // failed lookup, stops the fill at that point, and the window keeps whatever was
            // already set.
            try
            {
                // This shared reset also clears the CC box, which ClearPageData leaves alone. It
                // runs before the login check, so a window without a login ends up blank.
                if (lvAddFiles.Items.Count > 0)
                    lvAddFiles.Items.Clear();
                this.txtContent.Text = "";
                this.txtReceiver.Text = "";
                // The Tags have to be cleared, because OnSendMessage and OnDraftSave read
                // recipients from the Tags and not from the text.
                this.txtReceiver.Tag = null;
                this.txtChaoSong.Text = "";
                this.txtChaoSong.Tag = null;
                this.txtSender.Text = "";
                this.txtTitle.Text = "";
                //判断数据源
                if (cuDBsource == null || !cuDBsource.IsLogin || cuDBsource.LoginUser == null)
                {
                    // The fill stops here, so no mode sets its fields or button states.
                    MessageBox.Show("您没有登录数据源,因此将无法创建或者发送消息!");
                    return;
                }
                // In new mode the sender is fixed to the logged-in user. Attachments come from
                // msgProjectList and msgDocList, and the receiver and title come from toReplyMsg
                // when it is set.
                if (cuFormType == enMessageFormType.NewMessage) //新编辑消息
                {
                    // This branch does not touch the forward button, so it keeps the state an
                    // earlier mode left.
                    toolStripButtonReply.Enabled = false;
                    toolStripBtSend.Enabled = true;
                    btAddFiles.Enabled = true;
                    btChaoSong.Enabled = true;
                    btReceiver.Enabled = true;
                    //sender
                    this.txtSender.Text = cuDBsource.LoginUser.ToString;
                    this.txtSender.Tag = cuDBsource.LoginUser;
                    // The sender cannot be changed in this mode: its pick button is off and its
                    // box is read-only, so OnSendMessage always takes the logged-in user from the
                    // Tag.
                    btSender.Enabled = false;
                    this.txtSender.ReadOnly = true;
                    btnStar.Visible = true;
                    //附件
                    if (msgProjectList != null && msgProjectList.Count > 0)
                    {
                        // Projects are added first with image 1 and documents after them with
                        // image 0, so projects always appear above documents.
                        foreach (Project p in msgProjectList)
                        {
                            ListViewItem lvi = new ListViewItem(p.ToString);
                            lvi.Tag = p;
                            lvi.ImageIndex = 1;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                    // A document already shown once is not added again here only if it was dropped
                    // earlier by Contains in the constructor.
                    if (msgDocList != null && msgDocList.Count > 0)
                    {
                        foreach (Doc d in msgDocList)
                        {
                            ListViewItem lvi = new ListViewItem(d.ToString);
                            lvi.Tag = d;
                            lvi.ImageIndex = 0;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                    //如果有回复
                    if (toReplyMsg != null)
                    {
                        // This prefix has no space after the colon, whereas SetReplyMsgData writes
                        // "回复: " with a space.
                        this.txtTitle.Text = "回复:" + toReplyMsg.Title;
                        // The sender is looked up through the source of the message being
                        // answered, not through cuDBsource.
                        User u = toReplyMsg.dBSource.GetUserByID(toReplyMsg.SenderID);
                        if (u != null)
                        {
                            this.txtReceiver.Text = u.ToString;
                            // The Tag is a List<User>. OnSendMessage reads receivers only from
                            // this type, so storing anything else makes the send fail with "no
                            // receiver".
                            if (this.txtReceiver.Tag == null)
                                this.txtReceiver.Tag = new List<User>();
                            (this.txtReceiver.Tag as List<User>).Add(u);
                        }
                    }
                }
                else if (cuFormType == enMessageFormType.ViewMessage) //查看消息
                {
                    // View mode is read-only apart from Reply: sending and editing recipients or
                    // attachments are switched off.
                    toolStripButtonReply.Enabled = true;
                    toolStripBtSend.Enabled = false;
                    btAddFiles.Enabled = false;
                    btChaoSong.Enabled = false;
                    btReceiver.Enabled = false;
                    // Without a message, view mode shows only the cleared fields and the button
                    // states set above.
                    if (cuMessage == null)
                        return;
                    //sender
                    User sender = cuMessage.dBSource.GetUserByID(cuMessage.SenderID);
                    // A sender that cannot be found is shown as the raw SenderID, and the Tag is
                    // left null.
                    this.txtSender.Text = sender == null ? cuMessage.SenderID.ToString() : sender.ToString;
                    this.txtSender.Tag = sender;
                    //Receiver
                    if (cuMessage.UserList != null && cuMessage.UserList.Count > 0)
                    {
                        // Builds one ";"-joined string from every MsgUser, receivers and CC users
                        // alike, and marks those with a ReadDate. For example, user A who has read
                        // the message and user B who has not give "A(已读);B".
                        string users = "";
                        foreach (MsgUser mu in cuMessage.UserList)
                        {
                            string strRead = "";
                            if (mu.ReadDate.HasValue)
                                strRead = "(已读)";
                            User ru = mu.dBSource.GetUserByID(mu.UserID);
                            string rName = ru == null ? mu.UserID.ToString() : ru.ToString;
                            if (string.IsNullOrEmpty(users))
                                users = rName + strRead;
                            else
                                users = users + ";" + rName + strRead;
                        }
                        this.txtReceiver.Text = users;
                        // The reset above always leaves this Tag null, so in practice the UserList
                        // is always stored here.
                        if (this.txtReceiver.Tag == null)
                            this.txtReceiver.Tag = cuMessage.UserList;
                    }
                    //附件
                    if (cuMessage.projectList != null && cuMessage.projectList.Count > 0)
                    {
                        // Attachments come from the message itself and not from msgProjectList or
                        // msgDocList. Items passed to the constructor that the message does not
                        // carry are therefore not shown in view mode.
                        foreach (Project p in cuMessage.projectList)
                        {
                            ListViewItem lvi = new ListViewItem(p.ToString);
                            lvi.ImageIndex = 1;
                            lvi.Tag = p;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                    if (cuMessage.docList != null && cuMessage.docList.Count > 0)
                    {
                        foreach (Doc d in cuMessage.docList)
                        {
                            ListViewItem lvi = new ListViewItem(d.ToString);
                            lvi.ImageIndex = 0;
                            lvi.Tag = d;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                    //Subject
                    this.txtTitle.Text = cuMessage.Title;
                    //Message Content
                    this.txtContent.Text = cuMessage.Messages;
                    //工作流
                    if (cuMessage.workFlow != null)
                    {
                        // Each view fill with a workflow creates a new control and adds it to
                        // Panel2. Nothing here removes a control added by an earlier fill.
                        WorkFlowContentCtrl wfControl = new WorkFlowContentCtrl();
                        wfControl.AfterPassWorkflow = this.AfterPassWorkflow;
                        wfControl.ShowWorkFlow(cuMessage.workFlow);
                        splitContainer1.Panel2.Controls.Add(wfControl);
                        // The form is widened by the width of the fixed left panel so the workflow
                        // control in Panel2 has room. It happens again each time view mode is
                        // filled with a workflow.
                        this.Width += splitContainer1.Panel1.Width;
                    }
                }
                else if (cuFormType == enMessageFormType.TransmitMessage) //转发
                {
                    // The forward, draft and reply setters each clear the page again and have
                    // their own empty catch, so their failures also end silently.
                    SetTransmitMsgData();
                }
                else if (cuFormType == enMessageFormType.DraftMessage) //草稿箱
                {
                    SetDraftMsgData();
                }
                else if (cuFormType == enMessageFormType.ReplyMessage) //回复
                {
                    SetReplyMsgData();
                }

            }
            catch (Exception)
            {
            }
        }

        //响应消息窗体的发送按钮
        private void OnSendMessage(Object o, EventArgs e)
        {
            // Reads the sender, receivers, CC users and attachments directly from the Tags and
            // list items, checks the sender and receivers, and creates the message through
            // cuDBsource. The text in the recipient boxes is never parsed.
            try
            {
                // Unlike SetMessageFormData, this does not check IsLogin, only that a login user
                // exists.
                if (cuDBsource == null || cuDBsource.LoginUser == null)
                {
                    MessageBox.Show("数据源不存在,或者用户没有登录,消息发送失败!", GlobalVariable.FormTitle);
                    return;
                }
                User sender = null;
                // These starting lists are replaced a few lines down. A CC Tag that is not a
                // List<User> becomes null and is passed to NewMessage as null.
                List<User> receivers = new List<User>();
                List<User> ccUsers = new List<User>();
                // A Tag of the wrong type is treated as missing, so the checks below reject the
                // send rather than throw.
                sender = txtSender.Tag != null && (txtSender.Tag is User) ? (User)txtSender.Tag : null;
                receivers = txtReceiver.Tag != null && (txtReceiver.Tag is List<User>) ? (List<User>)txtReceiver.Tag : null;
                ccUsers = txtChaoSong.Tag != null && (txtChaoSong.Tag is List<User>) ? (List<User>)txtChaoSong.Tag : null;
                // The title and body are taken as typed. An empty title is replaced further down,
                // while an empty body is sent unchanged.
                string topic = txtTitle.Text;
                string content = txtContent.Text;

                // Attachments are collected from what is left in the list view, not from
                // msgDocList or msgProjectList, so items deleted in the list are not sent.
                List<Doc> docs = new List<Doc>();
                List<CDMS.Server.Project> projects = new List<CDMS.Server.Project>();
                // Duplicate attachments are dropped by Contains, which relies on the equality that
                // Doc and Project define. An item that is both kinds would be checked twice, so
                // the two checks are separate ifs.
                if (lvAddFiles.Items.Count > 0)
                {
                    foreach (ListViewItem lvi in lvAddFiles.Items)
                    {
                        if (lvi.Tag == null)
                            continue;
                        if (lvi.Tag is CDMS.Server.Project)
                        {
                            CDMS.Server.Project p = (CDMS.Server.Project)lvi.Tag;
                            if (p != null && !projects.Contains(p))
                                projects.Add(p);
                        }
                        if (lvi.Tag is Doc)
                        {
                            Doc d = (Doc)lvi.Tag;
                            if (d != null && !docs.Contains(d))
                                docs.Add(d);
                        }
                    }
                }
                // The checks come after the attachment scan, so returning here throws that work
                // away but changes nothing else.
                if (sender == null)
                {
                    MessageBox.Show("发送者身份不存在,消息不能成功发送!", GlobalVariable.FormTitle);
                    return;
                }
                if (receivers == null || receivers.Count <= 0)
                {
                    MessageBox.Show("没有指定合法的接收者,请选择系统中的存在的人员!", GlobalVariable.FormTitle);
                    return;
                }
                // For example, a blank title box sends the message with the title "无标题".
                if (string.IsNullOrEmpty(topic))
                    topic = "无标题";
                // Sending always creates a new message, even from a draft. The draft itself is
                // only updated if the user says yes below, and it is never deleted here.
                Message msg = cuDBsource.NewMessage(receivers, ccUsers, topic, content, projects, docs);
                // A null result from NewMessage is the only failure result checked. An exception
                // is caught below and shows the same text.
                if (msg == null)
                {
                    MessageBox.Show("消息发送失败!", GlobalVariable.FormTitle);
                    return;
                }
                else
                {
                    // Only the draft's title and content are saved back. Its recipients and
                    // attachments are left unchanged.
                    if (cuFormType == enMessageFormType.DraftMessage && cuMessage != null && cuMessage.IsDraft) //处理草稿
                    {
                        // The question is asked only after the send has succeeded, so answering No
                        // still leaves the new message sent.
                        if (MessageBox.Show("消息成功发送! 是否把改动保存到草稿?", GlobalVariable.FormTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            cuMessage.Title = topic;
                            cuMessage.Messages = content;
                            cuMessage.Modify();
                        }
                    }
                    else
                        MessageBox.Show("消息成功发送!", GlobalVariable.FormTitle);
                }
                // Close is reached only after a non-null message is returned. Every failure path
                // above returns and keeps the form open.
                Close();
            }
            catch (Exception)
            {
                // The form stays open, so the user can try again.
                MessageBox.Show("消息发送失败!", GlobalVariable.FormTitle);
            }
        }

        //响应消息窗体的回复
        private void OnReplyMessage(Object sender, EventArgs e)
        {
            try
            {
                if (cuMessage == null)
                    return;
                // Turns the same window into a reply. SetReplyMsgData reads cuMessage, which is
                // why a null message is rejected first.
                cuFormType = enMessageFormType.ReplyMessage;
                // The mode is changed before the refill, so SetMessageFormData dispatches to
                // SetReplyMsgData. That setter rebuilds the receiver, CC, title and quoted body
                // from cuMessage and takes the attachments from the current lists.
                SetMessageFormData();
            }
            catch (Exception)
            {
            }
        }

        //创建新消息
        private void OnCreateNewMessage(Object sender, EventArgs e)
        {
            try
            {
                // Switches the window to a blank new message in place, without opening another
                // window.
                cuFormType = enMessageFormType.NewMessage;
                // Everything tied to the previous message is dropped so the NewMessage fill shows
                // no attachments or reply data.
                cuMessage = null;
                msgDocList = null;
                msgProjectList = null;
                toReplyMsg = null;
                // With all the lists null, the new-message fill shows only the logged-in sender.
                // cuDBsource is kept, so the new message is sent through the same source.
                SetMessageFormData();
            }
            catch (Exception)
            {
            }
        }

        #region 处理 "接收方" "抄送" "附件“ 选项
        //编辑消息接收方
        private void OnSelectReceiver(Object sender, EventArgs e)
        {
            try
            {
                // Nothing happens unless the source exists and is logged in.
                if (cuDBsource == null || !cuDBsource.IsLogin)
                    return;
                //选择用户或者用户组
                fmSelUserOrGroup sel = new fmSelUserOrGroup(cuDBsource, enCallerName.User, true, false, null);
                // Only Cancel aborts here, whereas the CC handler requires OK. Any other result,
                // such as Abort, is treated as a selection.
                if (sel.ShowDialog() == DialogResult.Cancel)
                    return;
                // A null Tag is replaced by an empty list so that additions have somewhere to go.
                // The existing text is kept, and new names are appended to it.
                if (txtReceiver.Tag == null)
                {
                    txtReceiver.Tag = new List<User>();
                }
                List<User> users = txtReceiver.Tag as List<User>;
                // If the Tag holds some other type, such as List<MsgUser> from view mode, the
                // selection is dropped without any message.
                if (users == null)
                    return;
                // Each selected User is added both to the text, joined with commas, and to the Tag
                // list. Any other object in the selection is skipped.
                if (sel.ListObject != null && sel.ListObject.Count > 0)
                {
                    foreach (Object o in sel.ListObject)
                    {
                        if (o is User)
                        {
                            User u = (User)o;
                            // For example, with "A" already shown, picking B and C gives "A,B,C".
                            if (string.IsNullOrEmpty(txtReceiver.Text))
                            {
                                txtReceiver.Text = u.ToString;
                            }
                            else
                            {
                                txtReceiver.Text = txtReceiver.Text + "," + u.ToString;
                            }
                            // The same user can be added twice. The text and the list grow
                            // together, and OnSendMessage sends whatever this list holds.
                            users.Add(u);
                        }
                    }
                }
                else //置空了接收人列表
                {
                    // An empty selection is taken as a request to clear the list, which happens
                    // only after the user confirms.
                    if (MessageBox.Show("是否需要清空接收人列表?", GlobalVariable.FormTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        txtReceiver.Text = "";
                        users.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //编辑抄送列表
        private void OnAddChaoSong(Object sender, EventArgs e)
        {
            try
            {
                // Same flow as OnSelectReceiver, applied to txtChaoSong and its Tag.
                if (cuDBsource == null || !cuDBsource.IsLogin)
                    return;
                //选择用户或者用户组
                fmSelUserOrGroup sel = new fmSelUserOrGroup(cuDBsource, enCallerName.User, true, false, null);
                // Any result other than OK, including Cancel, leaves the CC list as it is.
                if (sel.ShowDialog() != DialogResult.OK)
                    return;
                if (txtChaoSong.Tag == null)
                {
                    txtChaoSong.Tag = new List<User>();
                }
                // A Tag that is not a List<User> ends the edit without any message, as it does for
                // receivers.
                List<User> users = txtChaoSong.Tag as List<User>;
                if (users == null)
                    return;
                // Names are joined with commas here too. For example, "A" plus a picked B gives
                // "A,B", and B is also added to the list.
                if (sel.ListObject != null && sel.ListObject.Count > 0)
                {
                    foreach (Object o in sel.ListObject)
                    {
                        if (o is User)
                        {
                            User u = (User)o;
                            if (string.IsNullOrEmpty(txtChaoSong.Text))
                            {
                                txtChaoSong.Text = u.ToString;
                            }
                            else
                            {
                                txtChaoSong.Text = txtChaoSong.Text + "," + u.ToString;
                            }
                            users.Add(u);
                        }
                    }
                }
                else //置空了抄送人列表
                {
                    // Confirming clears both the CC text and its list. Declining leaves both
                    // unchanged.
                    if (MessageBox.Show("是否需要清空抄送人列表?", GlobalVariable.FormTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        txtChaoSong.Text = "";
                        users.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //删除附件列表
        private void OnLVAddFilesKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only list items are removed. msgDocList, msgProjectList and the message keep
                // their entries, but sending or saving reads only what remains in the list view.
                if (e.KeyCode == Keys.Delete) //删除选择的附件
                {
                    if (this.lvAddFiles.SelectedItems.Count > 0)
                    {
                        int Count = this.lvAddFiles.SelectedItems.Count;
                        // Removing an item changes SelectedItems, so the count is taken first and
                        // item 0 is removed each pass. For example, with 3 selected, three passes
                        // each remove the current first selection.
                        for (int i = 0; i < Count; i++)
                        {
                            // The inner check ends the removals early if fewer items are still
                            // selected than were counted.
                            if (this.lvAddFiles.SelectedItems.Count > 0)
                            {
                                ListViewItem li = this.lvAddFiles.SelectedItems[0];
                                this.lvAddFiles.Items.Remove(li);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }


        //编辑附件列表
        private void OnAddFiles(Object sender, EventArgs e)
        {
            try
            {
                // The picker is limited to the form's own source.
                List<DBSource> dbsList = new List<DBSource>();
                dbsList.Add(cuDBsource);
                // The picker is created once and kept in miniClient, so later clicks reuse the
                // same instance.
                if (this.miniClient == null)
                {
                    this.miniClient = new MiniClient(dbsList, MiniClient.enMiniClientSelType.Multi);
                    this.miniClient.EnableSelSystemFile = false;
                }
                // Any result other than OK adds nothing.
                if (miniClient.ShowDialog() != DialogResult.OK)
                    return;
                // Picked items are appended without a duplicate check. OnSendMessage and
                // OnDraftSave drop duplicates with Contains when they collect the list.
                if (miniClient.SelProjects != null && miniClient.SelProjects.Count > 0)
                {
                    foreach (Project p in miniClient.SelProjects)
                    {
                        ListViewItem lvi = new ListViewItem(p.ToString);
                        lvi.Tag = p;
                        lvi.ImageIndex = 1;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
                if (miniClient.SelDocs != null && miniClient.SelDocs.Count > 0)
                {
                    foreach (Doc d in miniClient.SelDocs)
                    {
                        ListViewItem lvi = new ListViewItem(d.ToString);
                        lvi.Tag = d;
                        lvi.ImageIndex = 0;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 处理附件菜单

        /// <summary>
        /// Passes the first selected attachment, if it is a Doc, to the host callback with the
        /// DocOpen call type. Nothing happens when no callback is set or the selection is a
        /// project.
        /// </summary>
        private void OnDocOpenMenuItem(object sender, EventArgs e)
        {
            try
            {
                //传递文档打开命令
                List<Doc> docList = new List<Doc>();
                // Only SelectedItems[0] is used, so with several items selected only the first one
                // is opened.
                if (lvAddFiles.SelectedItems == null || lvAddFiles.SelectedItems.Count <= 0)
                    return;
                if (lvAddFiles.SelectedItems[0].Tag == null || !(lvAddFiles.SelectedItems[0].Tag is Doc))
                {
                    return;
                }
                docList.Add((Doc)lvAddFiles.SelectedItems[0].Tag);
                // ExMenu.callTheApp is a static callback. When it is null the command is dropped
                // without a message.
                if (ExMenu.callTheApp != null)
                {
                    CallBackParam cp = new CallBackParam();
                    cp.callType = enCallBackType.DocOpen;
                    // Mask 0x00000002 is the value used throughout for a document target. Project
                    // opening uses 0x00000001.
                    cp.mask = 0x00000002; //文档
                    cp.dList = docList;
                    // The callback gets the document's own source, which can differ from
                    // cuDBsource.
                    cp.dbs = ((Doc)lvAddFiles.SelectedItems[0].Tag).dBSource;
                    CallBackResult cr = null;
                    // The result comes back through the out parameter but is not examined.
                    ExMenu.callTheApp(cp, out cr);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as OnDocOpenMenuItem, with DocOpenWith as the call type.
        /// </summary>
        private void OnDocOpenWithMenuItem(object sender, EventArgs e)
        {
            try
            {
                //传递文档打开方式命令
                List<Doc> docList = new List<Doc>();
                if (lvAddFiles.SelectedItems == null || lvAddFiles.SelectedItems.Count <= 0)
                    return;
                if (lvAddFiles.SelectedItems[0].Tag == null || !(lvAddFiles.SelectedItems[0].Tag is Doc))
                {
                    return;
                }
                docList.Add((Doc)lvAddFiles.SelectedItems[0].Tag);
                if (ExMenu.callTheApp != null)
                {
                    CallBackParam cp = new CallBackParam();
                    cp.callType = enCallBackType.DocOpenWith;
                    cp.mask = 0x00000002; //文档
                    cp.dList = docList;
                    cp.dbs = ((Doc)lvAddFiles.SelectedItems[0].Tag).dBSource;
                    CallBackResult cr = null;
                    ExMenu.callTheApp(cp, out cr);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as OnDocOpenMenuItem, with DocRedLine as the call type.
        /// </summary>
        private void OnDocRedLineMenuItem(object sender, EventArgs e)
        {
            try
            {
                //传递文档红线批注命令
                List<Doc> docList = new List<Doc>();
                if (lvAddFiles.SelectedItems == null || lvAddFiles.SelectedItems.Count <= 0)
                    return;
                if (lvAddFiles.SelectedItems[0].Tag == null || !(lvAddFiles.SelectedItems[0].Tag is Doc))
                {
                    return;
                }
                docList.Add((Doc)lvAddFiles.SelectedItems[0].Tag);
                if (ExMenu.callTheApp != null)
                {
                    CallBackParam cp = new CallBackParam();
                    cp.callType = enCallBackType.DocRedLine;
                    cp.mask = 0x00000002; //文档
                    cp.dList = docList;
                    cp.dbs = ((Doc)lvAddFiles.SelectedItems[0].Tag).dBSource;
                    CallBackResult cr = null;
                    ExMenu.callTheApp(cp, out cr);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as OnDocOpenMenuItem, with DocManageWF as the call type.
        /// </summary>
        private void OnDocWFMenuItem(object sender, EventArgs e)
        {
            try
            {
                //传递文档工作流命令
                List<Doc> docList = new List<Doc>();
                if (lvAddFiles.SelectedItems == null || lvAddFiles.SelectedItems.Count <= 0)
                    return;
                if (lvAddFiles.SelectedItems[0].Tag == null || !(lvAddFiles.SelectedItems[0].Tag is Doc))
                {
                    return;
                }
                docList.Add((Doc)lvAddFiles.SelectedItems[0].Tag);
                if (ExMenu.callTheApp != null)
                {
                    CallBackParam cp = new CallBackParam();
                    cp.callType = enCallBackType.DocManageWF;
                    cp.mask = 0x00000002; //文档
                    cp.dList = docList;
                    cp.dbs = ((Doc)lvAddFiles.SelectedItems[0].Tag).dBSource;
                    CallBackResult cr = null;
                    ExMenu.callTheApp(cp, out cr);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles non-left clicks by passing the clicked Doc or Project to the host callback,
        /// together with the screen position and this form as Caller.
        /// </summary>
        private void OnLVAddFilesMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Any non-left button, including middle, opens the context menu. The menu is built
                // by the application callback at the screen position of the click, not by
                // addFilesMenu.
                if (e.Button == MouseButtons.Left)
                    return;
                // The item is found by a hit test at the click point rather than from the current
                // selection, so the menu is for the item under the pointer.
                ListViewHitTestInfo info = lvAddFiles.HitTest(e.Location);

                if (info != null && info.Item != null && info.Item.Tag != null)
                {
                    //显示右键菜单
                    if (ExMenu.callTheApp != null)
                    {
                        // A Doc goes out in dList with the ShowDocMenu call type. A Project goes
                        // out in pList with ShowProjectMenu, and each kind has its own mask.
                        if (info.Item.Tag is Doc)
                        {
                            Doc doc = (Doc)info.Item.Tag;
                            Point p = e.Location;
                            // The menu position must be in screen coordinates, while e.Location is
                            // relative to the list view.
                            p = this.lvAddFiles.PointToScreen(p);
                            CallBackParam cp = new CallBackParam();
                            cp.callType = enCallBackType.ShowDocMenu;
                            cp.mask = 50;
                            cp.dList = new List<Doc>();
                            cp.dList.Add(doc);
                            cp.dbs = doc.dBSource;
                            cp.docMenuPos = p;
                            cp.Caller = this;
                            CallBackResult cr = null;
                            ExMenu.callTheApp(cp, out cr);
                        }
                        else if (info.Item.Tag is CDMS.Server.Project)
                        {
                            CDMS.Server.Project proj = (CDMS.Server.Project)info.Item.Tag;
                            Point p = e.Location;
                            p = this.lvAddFiles.PointToScreen(p);
                            CallBackParam cp = new CallBackParam();
                            cp.callType = enCallBackType.ShowProjectMenu;
                            cp.mask = 49;
                            cp.pList = new List<CDMS.Server.Project>();
                            cp.pList.Add(proj);
                            cp.dbs = proj.dBSource;
                            cp.docMenuPos = p;
                            cp.Caller = this;
                            CallBackResult cr = null;
                            ExMenu.callTheApp(cp, out cr);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        //响应附件窗体的双击
        private void OnLVAddFilesMouseDBClick(Object sender, MouseEventArgs e)
        {
            try
            {
                // Left double-clicks open the item. This is the only handler in the form that
                // shows the exception text to the user.
                if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
                    return;
                // As in the single-click handler, the item under the pointer is used. A Doc goes
                // to DocSimpleOpen with mask 0x00000002, and a Project goes to ProjectOpen with
                // mask 0x00000001.
                ListViewHitTestInfo info = lvAddFiles.HitTest(e.Location);
                if (info != null && info.Item != null && info.Item.Tag != null)
                {
                    // One CallBackParam is filled for whichever kind was hit. An item that is
                    // neither leaves it unused.
                    CallBackParam cp = new CallBackParam();
                    CallBackResult cr = null;
                    if (info.Item.Tag is Doc)
                    {
                        Doc d = (Doc)info.Item.Tag;
                        if (ExMenu.callTheApp != null)
                        {
                            cp.mask = 0x00000002; //文档
                            cp.dList = new List<Doc>();
                            cp.dList.Add(d);
                            cp.dbs = d.dBSource;
                            cp.callType = enCallBackType.DocSimpleOpen;
                            ExMenu.callTheApp(cp, out cr);
                        }
                    }
                    else if (info.Item.Tag is CDMS.Server.Project)
                    {
                        CDMS.Server.Project p = (CDMS.Server.Project)info.Item.Tag;
                        if (ExMenu.callTheApp != null)
                        {
                            cp.mask = 0x00000001;
                            cp.pList = new List<CDMS.Server.Project>();
                            cp.pList.Add(p);
                            cp.callType = enCallBackType.ProjectOpen;
                            cp.dbs = p.dBSource;
                            ExMenu.callTheApp(cp, out cr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #endregion

        #endregion

        #region 处理窗体参数
        //接收者列表
        public List<User> Receivers
        {
            // Stores the given list itself as the Tag, but appends the names to whatever text is
            // already shown. For example, text "A" plus a value of [B] shows "A,B", while the Tag
            // holds only B.
            set
            {
                txtReceiver.Tag = value;
                if (value != null && value.Count > 0)
                {
                    foreach (User u in value)
                    {
                        if (string.IsNullOrEmpty(txtReceiver.Text))
                        {
                            txtReceiver.Text = u.ToString;
                        }
                        else
                        {
                            txtReceiver.Text = txtReceiver.Text + "," + u.ToString;
                        }
                    }
                }
            }
        }

        //抄送的用户列表
        public List<User> CCUsers
        {
            // Works like Receivers for the CC box: the Tag is replaced and the names are appended
            // to the existing text.
            set
            {
                txtChaoSong.Tag = value;
                if (value != null && value.Count > 0)
                {
                    foreach (User u in value)
                    {
                        if (string.IsNullOrEmpty(txtChaoSong.Text))
                        {
                            txtChaoSong.Text = u.ToString;
                        }
                        else
                        {
                            txtChaoSong.Text = txtChaoSong.Text + "," + u.ToString;
                        }
                    }
                }
            }
        }

        //发送方
        public User Sender
        {
            // A null value clears both the text and the Tag, which makes OnSendMessage refuse to
            // send.
            set
            {
                txtSender.Tag = value;
                txtSender.Text = (value != null) ? value.ToString : "";
            }
        }

        //消息的标题
        public string Topic
        {
            set
            {
                txtTitle.Text = value;
            }
        }

        //消息的附件列表
        public List<object> AttachFiles
        {
            set
            {
                // Replaces all attachments. Existing items are cleared first, then each Project or
                // Doc becomes an item with image 1 or 0, and other objects are skipped.
                if (lvAddFiles.Items.Count > 0)
                    lvAddFiles.Items.Clear();
                if (value != null && value.Count > 0)
                {
                    foreach (Object o in value)
                    {
                        if (o is CDMS.Server.Project)
                        {
                            CDMS.Server.Project p = o as CDMS.Server.Project;
                            ListViewItem lvi = new ListViewItem(p.ToString);
                            lvi.Tag = p;
                            lvi.ImageIndex = 1;
                            lvAddFiles.Items.Add(lvi);
                        }
                        else if (o is Doc)
                        {
                            Doc d = o as Doc;
                            ListViewItem lvi = new ListViewItem(d.ToString);
                            lvi.Tag = d;
                            lvi.ImageIndex = 0;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                }
            }
        }

        //消息的正文
        public string Content
        {
            set
            {
                txtContent.Text = value;
            }
        }

        /// <summary>
        /// Unregisters this window and its logout handler. This is needed because the static event
        /// would otherwise keep the form alive.
        /// </summary>
        private void OnMessageFormClosed(object sender, FormClosedEventArgs e)
        {
            if (allFormList.Contains(this))
            {
                allFormList.Remove(this);
            }
            if (mOnDBSourceLogoutEvent != null)
                ExploreEvent.OnDBSourceLogout -= mOnDBSourceLogoutEvent;
        }
        #endregion

        #region 处理事件注册
        //响应退出登录消息
        public void OnDBSourceLogout(DBSource dbs)
        {
            // The form closes only when both the source GUID and the logged-in user number match.
            // An event dbs with no LoginUser throws here, because nothing catches it.
            if (dbs != null && dbs.GUID == this.cuDBsource.GUID && dbs.LoginUser.O_userno == cuDBsource.LoginUser.O_userno)
            {
                // Only the window for the source and user being logged out closes. Windows on
                // other sources or users stay open.
                Close();
            }
        }

        //响应传递动作
        private void OnTransmitMessage(Object sender, EventArgs e)
        {
            // Forwarding needs a message to quote, so nothing happens without one.
            if (cuMessage == null)
                return;
            cuFormType = enMessageFormType.TransmitMessage;
            // The message's own attachment lists are shared, not copied, so removing list items in
            // the form does not change them.
            msgDocList = cuMessage.docList;
            msgProjectList = cuMessage.projectList;
            // The refill dispatches to SetTransmitMsgData, which shows these lists as the
            // attachments and quotes the message.
            SetMessageFormData();
        }

        //设置转发消息的表单
        private void SetTransmitMsgData()
        {
            // The old CC text and Tag are not cleared here, because ClearPageData leaves them, so
            // CC carries over from the previous mode.
            try
            {
                // ClearPageData resets the attachments, body, receiver, sender and title before
                // the forward layout is filled.
                ClearPageData();
                toolStripButtonReply.Enabled = false;
                // The forward button is switched off while the window is in forward mode.
                toolStripButtonTransmit.Enabled = false;
                toolStripBtSend.Enabled = true;
                btAddFiles.Enabled = true;
                btChaoSong.Enabled = true;
                btReceiver.Enabled = true;

                //sender
                this.txtSender.Text = cuDBsource.LoginUser.ToString;
                this.txtSender.Tag = cuDBsource.LoginUser;
                btSender.Enabled = false;
                this.txtSender.ReadOnly = true;
                //附件
                if (msgProjectList != null && msgProjectList.Count > 0)
                {
                    foreach (Project p in msgProjectList)
                    {
                        ListViewItem lvi = new ListViewItem(p.ToString);
                        lvi.Tag = p;
                        lvi.ImageIndex = 1;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
                if (msgDocList != null && msgDocList.Count > 0)
                {
                    foreach (Doc d in msgDocList)
                    {
                        ListViewItem lvi = new ListViewItem(d.ToString);
                        lvi.Tag = d;
                        lvi.ImageIndex = 0;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
                // The receiver is left empty for a forward, so OnSendMessage rejects the send
                // until receivers are picked.
                if (cuMessage != null)
                {
                    string strFrom = "";    //发送者
                    string strTo = ""; //收件人
                    string strCC = ""; //抄送人
                    User fromUser = null;
                    fromUser = cuMessage.dBSource.GetUserByID(cuMessage.SenderID);
                    if (fromUser != null) strFrom = fromUser.ToString;
                    // Receivers and CC users are split by UserType into two ";"-joined strings for
                    // the quote. Users that cannot be found are left out.
                    if (cuMessage.UserList != null)
                    {
                        foreach (MsgUser mu in cuMessage.UserList)
                        {
                            if (mu.UserType == enMsgUserType.CC) //抄送
                            {
                                User u = mu.dBSource.GetUserByID(mu.UserID);
                                if (u == null) continue;
                                if (string.IsNullOrEmpty(strCC)) strCC = u.ToString;
                                else strCC = strCC + ";" + u.ToString;
                            }
                            else if (mu.UserType == enMsgUserType.Receiver) //收件人
                            {
                                User u = mu.dBSource.GetUserByID(mu.UserID);
                                if (u == null) continue;
                                if (string.IsNullOrEmpty(strTo)) strTo = u.ToString;
                                else strTo = strTo + ";" + u.ToString;
                            }
                        }
                    }
                    // The quote always has the same six labelled fields, filled from the strings
                    // built above.
                    txtTitle.Text = "转发 " + cuMessage.Title;
                    // The quoted block begins with four blank lines for the user's own text. A
                    // missing send date is shown as empty.
                    txtContent.Text = string.Format("\r\n\r\n\r\n\r\n-----------原始消息------------\r\n发送者:{0}\r\n发送时间:{1}\r\n接收者:{2}\r\n抄送:{3}\r\n主题:{4}\r\n\r\n{5}", strFrom, cuMessage.SendDate.HasValue ? cuMessage.SendDate.Value.ToString() : "", strTo, strCC, cuMessage.Title, cuMessage.Messages);
                }
            }
            catch (Exception)
            {
            }
        }

        //设置回复消息的表单
        private void SetReplyMsgData()
        {
            try
            {
                // Same opening as the forward setter, except that the forward button is left as it
                // was.
                ClearPageData();
                toolStripButtonReply.Enabled = false;
                toolStripBtSend.Enabled = true;
                btAddFiles.Enabled = true;
                btChaoSong.Enabled = true;
                btReceiver.Enabled = true;

                //sender
                this.txtSender.Text = cuDBsource.LoginUser.ToString;
                this.txtSender.Tag = cuDBsource.LoginUser;
                btSender.Enabled = false;
                this.txtSender.ReadOnly = true;
                //附件
                if (msgProjectList != null && msgProjectList.Count > 0)
                {
                    // Uses whatever msgProjectList and msgDocList hold at this point. For a window
                    // opened on a message, that includes the message's own attachments.
                    foreach (Project p in msgProjectList)
                    {
                        ListViewItem lvi = new ListViewItem(p.ToString);
                        lvi.Tag = p;
                        lvi.ImageIndex = 1;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
                if (msgDocList != null && msgDocList.Count > 0)
                {
                    foreach (Doc d in msgDocList)
                    {
                        ListViewItem lvi = new ListViewItem(d.ToString);
                        lvi.Tag = d;
                        lvi.ImageIndex = 0;
                        lvAddFiles.Items.Add(lvi);
                    }
                }
                if (cuMessage != null)
                {
                    string strFrom = "";    //发送者
                    string strTo = "";  //收件人
                    string strCC = "";  //抄送人
                    User senderUser = null;
                    senderUser = cuMessage.dBSource.GetUserByID(cuMessage.SenderID);
                    if (senderUser != null) 
                        strFrom = senderUser.ToString;
                    //接收人为原发送者
                    this.txtReceiver.Text = strFrom;
                    // If the sender cannot be resolved, the receiver list stays empty and
                    // OnSendMessage asks for a receiver.
                    this.txtReceiver.Tag = new List<User>();
                    if (senderUser != null)
                        (this.txtReceiver.Tag as List<User>).Add(senderUser);
                    //调整抄送人
                    List<User> cclist = new List<User>();
                    // The original CC users become the reply's CC list, and the original receivers
                    // appear only in the quoted text. If the message has no users, the CC box is
                    // not reset and keeps what it showed before.
                    if (cuMessage.UserList != null && cuMessage.UserList.Count > 0)
                    {
                        foreach (MsgUser mu in cuMessage.UserList)
                        {
                            if (mu.UserType == enMsgUserType.CC) //抄送
                            {
                                User u = mu.dBSource.GetUserByID(mu.UserID);
                                if (u == null) continue;
                                // cclist holds resolved User objects, so OnSendMessage can read it
                                // from the Tag.
                                cclist.Add(u);
                                if (string.IsNullOrEmpty(strCC)) strCC = u.ToString;
                                else strCC = strCC + ";" + u.ToString;
                            }
                            else if (mu.UserType == enMsgUserType.Receiver) //收件人
                            {
                                User u = mu.dBSource.GetUserByID(mu.UserID);
                                if (u == null) continue;
                                if (string.IsNullOrEmpty(strTo)) strTo = u.ToString;
                                else strTo = strTo + ";" + u.ToString;
                            }
                        }
                        this.txtChaoSong.Text = strCC;
                        this.txtChaoSong.Tag = cclist;
                    }
                    txtTitle.Text = "回复: " + cuMessage.Title;
                    // strTo holds the original receivers for the quoted "接收者" line.
                    txtContent.Text = string.Format("\r\n\r\n\r\n\r\n-----------原始消息------------\r\n发送者:{0}\r\n发送时间:{1}\r\n接收者:{2}\r\n抄送:{3}\r\n主题:{4}\r\n\r\n{5}", strFrom, cuMessage.SendDate.HasValue ? cuMessage.SendDate.Value.ToString() : "", strTo, strCC, cuMessage.Title, cuMessage.Messages);
                }
            }
            catch (Exception)
            {
            }
        }

        //设置草稿消息的表单
        private void SetDraftMsgData()
        {
            try
            {
                // Clears the page, then enables every editing control, including send, even before
                // it is known whether a draft exists.
                ClearPageData();
                toolStripButtonReply.Enabled = false;
                toolStripButtonTransmit.Enabled = false;
                toolStripBtSend.Enabled = true;
                btAddFiles.Enabled = true;
                btChaoSong.Enabled = true;
                btReceiver.Enabled = true;

                // A null source leaves the form cleared, with the edit buttons on.
                if (cuDBsource == null)
                    return;
                // A draft window opened without a message shows only the logged-in user as sender.
                if (cuMessage == null) //新建消息
                {
                    this.txtSender.Text = cuDBsource.LoginUser != null ? cuDBsource.LoginUser.ToString : "";
                    this.txtSender.Tag = cuDBsource.LoginUser != null ? cuDBsource.LoginUser : null;
                    return;
                }
                else
                {
                    // For an existing draft, the sender comes from the stored message and not from
                    // the current login.
                    User sender = cuMessage.dBSource.GetUserByID(cuMessage.SenderID);
                    this.txtSender.Text = sender == null ? cuMessage.SenderID.ToString() : sender.ToString;
                    this.txtSender.Tag = sender;
                    //调整接收人和抄送人
                    List<User> receivers = new List<User>();
                    List<User> ccUsers = new List<User>();
                    if (cuMessage.UserList != null && cuMessage.UserList.Count > 0)
                    {
                        string strTo = "";
                        string strCC = "" ;
                        // Each user is looked up twice, once for the list and once for the text,
                        // and the read mark is added only to the text. If a lookup returns null,
                        // reading ToString throws and the empty catch ends the fill.
                        foreach (MsgUser mu in cuMessage.UserList)
                        {
                            string strRead = "";
                            if (mu.ReadDate.HasValue)
                                strRead = "(已读)";
                            if (mu.UserType == enMsgUserType.Receiver) //收件人
                            {
                                receivers.Add(mu.dBSource.GetUserByID(mu.UserID));
                                if (string.IsNullOrEmpty(strTo))
                                    strTo = mu.dBSource.GetUserByID(mu.UserID).ToString + strRead;
                                else
                                    strTo = strTo + ";" + mu.dBSource.GetUserByID(mu.UserID).ToString + strRead;
                            }
                            else if (mu.UserType == enMsgUserType.CC) //抄送
                            {
                                ccUsers.Add(mu.dBSource.GetUserByID(mu.UserID));
                                if (string.IsNullOrEmpty(strCC))
                                    strCC = mu.dBSource.GetUserByID(mu.UserID).ToString + strRead;
                                else
                                    strCC = strCC + ";" + mu.dBSource.GetUserByID(mu.UserID).ToString + strRead;
                            }
                        }
                        // The text joins names with ";" and includes read marks, so it serves only
                        // as display. The Tags hold the plain User lists that OnSendMessage and
                        // OnDraftSave use.
                        this.txtReceiver.Text = strTo;
                        // Right after ClearPageData the Tag is null, so this always sets it. The
                        // CC Tag, by contrast, is always replaced.
                        if (this.txtReceiver.Tag == null)
                            this.txtReceiver.Tag = receivers;
                        this.txtChaoSong.Text = strCC;
                        this.txtChaoSong.Tag = ccUsers;
                    }
                    //附件
                    if (cuMessage.projectList != null && cuMessage.projectList.Count > 0)
                    {
                        foreach (Project p in cuMessage.projectList)
                        {
                            ListViewItem lvi = new ListViewItem(p.ToString);
                            lvi.ImageIndex = 1;
                            lvi.Tag = p;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                    if (cuMessage.docList != null && cuMessage.docList.Count > 0)
                    {
                        foreach (Doc d in cuMessage.docList)
                        {
                            ListViewItem lvi = new ListViewItem(d.ToString);
                            lvi.ImageIndex = 0;
                            lvi.Tag = d;
                            lvAddFiles.Items.Add(lvi);
                        }
                    }
                }

                // Reached only for an existing draft, because the branch without a message has
                // already returned.
                this.txtTitle.Text = cuMessage.Title;
                this.txtContent.Text = cuMessage.Messages;
            }
            catch (Exception)
            {
            }
        }
        
        //清空页面数据
        private void ClearPageData()
        {
            // Unlike the reset in SetMessageFormData, this leaves the CC text and Tag and the
            // sender's Tag as they were. The forward and reply setters then set the sender again.
            if (lvAddFiles.Items.Count > 0)
                lvAddFiles.Items.Clear();
            this.txtContent.Text = "";
            this.txtReceiver.Text = "";
            this.txtReceiver.Tag = null;
            this.txtSender.Text = "";
            this.txtTitle.Text = "";
        }

        //保存草稿
        private void OnDraftSave(Object sender, EventArgs e)
        {
            try
            {
                // Collects the attachments from the list view in the same way OnSendMessage does,
                // skipping null Tags and duplicates.
                List<Doc> docs = new List<Doc>();
                List<CDMS.Server.Project> projects = new List<CDMS.Server.Project>();
                if (lvAddFiles.Items.Count > 0)
                {
                    foreach (ListViewItem lvi in lvAddFiles.Items)
                    {
                        if (lvi.Tag == null)
                            continue;
                        if (lvi.Tag is CDMS.Server.Project)
                        {
                            CDMS.Server.Project p = (CDMS.Server.Project)lvi.Tag;
                            if (p != null && !projects.Contains(p))
                                projects.Add(p);
                        }
                        if (lvi.Tag is Doc)
                        {
                            Doc d = (Doc)lvi.Tag;
                            if (d != null && !docs.Contains(d))
                                docs.Add(d);
                        }
                    }
                }
                // An existing draft is updated in place. Its title and body are set, then its
                // users and attachments are removed and added again from the form's Tags and list.
                if (cuFormType == enMessageFormType.DraftMessage && cuMessage != null && cuMessage.IsDraft) //修改草稿
                {
                    cuMessage.Messages = txtContent.Text;
                    cuMessage.Title = txtTitle.Text;
                    List<User> ccUsers = txtChaoSong.Tag as List<User>;
                    List<User> receivers = txtReceiver.Tag as List<User>;
                    // Both helpers run even if the first fails, and each saves with Modify on its
                    // own. The Modify in the condition below saves the title and body.
                    bool usersSet = SetMessageUsers(cuMessage, receivers, ccUsers);
                    bool filesSet = SetMessageFiles(cuMessage, projects, docs);
                    // Modify comes first in the condition, so it always runs. Saving is reported
                    // as failed if any of the three steps returned false, and the source's
                    // LastError is shown.
                    if (cuMessage.Modify() && usersSet && filesSet)
                        MessageBox.Show("保存成功!");
                    else
                        MessageBox.Show("保存失败!\r\n错误: " + cuMessage.dBSource.LastError);
                }
                else //新的草稿
                {
                    // cuMessage now points at the new draft. Once it is saved the form switches to
                    // draft mode, so saving again updates this draft.
                    cuMessage = cuDBsource.NewMessage(this.txtReceiver.Tag as List<User>, this.txtChaoSong.Tag as List<User>, this.txtTitle.Text, this.txtContent.Text, projects, docs);
                    // Recipients may be null here. The Tags are read with as, so a Tag of another
                    // type arrives as null.
                    if (cuMessage != null)
                    {
                        cuMessage.IsDraft = true;
                        // If Modify fails, cuMessage still points at the created message but the
                        // mode is unchanged, so the next save creates another message.
                        if (cuMessage.Modify())
                        {
                            cuFormType = enMessageFormType.DraftMessage;
                            MessageBox.Show("成功保存草稿!");
                        }
                        else
                            MessageBox.Show("保存草稿失败!");
                    }
                    else
                        MessageBox.Show("保存草稿失败!");
                }
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, this one shows the exception message to the user.
                MessageBox.Show(ex.Message);
            }
        }

        //为消息设置接收者
        private bool SetMessageUsers(Message msg, List<User> receivers, List<User> ccUsers)
        {
            try
            {
                // A null message returns false, which OnDraftSave reports as a failed save.
                if (msg == null)
                    return false;
                // The users are copied into a separate list because DeleteUser may change
                // msg.UserList while it is being looped over.
                List<MsgUser> delUsers = new List<MsgUser>();
                if (msg.UserList != null && msg.UserList.Count > 0)
                {
                    foreach (MsgUser u in msg.UserList)
                    {
                        if (!delUsers.Contains(u))
                            delUsers.Add(u);
                    }

                    // Each MsgUser is resolved to a User before DeleteUser is called. UserList is
                    // then cleared locally and the message saved, so the list ends up empty
                    // whatever DeleteUser did to it.
                    foreach (MsgUser u in delUsers)
                    {
                        msg.DeleteUser(u.dBSource.GetUserByID(u.UserID));
                    }
                    msg.UserList.Clear();
                    msg.Modify();
                }
                // Receivers are added first and CC users second, with a Modify after each group. A
                // null or empty list adds nothing and skips its Modify.
                if (receivers != null && receivers.Count > 0)
                {
                    foreach (User u in receivers)
                    {
                        msg.AddUser(u, enMsgUserType.Receiver);
                    }
                    msg.Modify();
                }
                if (ccUsers != null && ccUsers.Count > 0)
                {
                    foreach (User u in ccUsers)
                    {
                        msg.AddUser(u, enMsgUserType.CC);
                    }
                    msg.Modify();
                }
                // Returns true once every step has run without throwing. The results of the Modify
                // calls inside are not checked.
                return true;
            }
            catch (Exception)
            {
            }
            // Reached only when an exception was caught.
            return false;
        }

        //为消息设置附件
        private bool SetMessageFiles(Message msg, List<CDMS.Server.Project> pList, List<Doc> dList)
        {
            try
            {
                if (msg == null)
                    return false;
                // Follows the same remove-then-add pattern as SetMessageUsers for projects and
                // documents. Each list is copied, every entry deleted, the list cleared and saved,
                // and then the new entries are added and saved.
                List<CDMS.Server.Project> delPList = new List<CDMS.Server.Project>(); //需要删除的项目文件
                List<Doc> delDocList = new List<Doc>();
                if (msg.projectList != null && msg.projectList.Count > 0)
                {
                    foreach (CDMS.Server.Project p in msg.projectList)
                    {
                        if (!delPList.Contains(p))
                            delPList.Add(p);
                    }
                    foreach (CDMS.Server.Project p in delPList)
                    {
                        msg.DeleteProject(p);
                    }
                    msg.projectList.Clear();
                    msg.Modify();
                }
                // Documents are removed only after the project pass has finished, and each kind
                // saves on its own.
                if (msg.docList != null && msg.docList.Count > 0)
                {
                    foreach (Doc d in msg.docList)
                    {
                        if (!delDocList.Contains(d))
                            delDocList.Add(d);
                    }
                    foreach (Doc d in delDocList)
                    {
                        msg.DeleteDoc(d);
                    }
                    msg.docList.Clear();
                    msg.Modify();
                }
                if (pList != null && pList.Count > 0)
                {
                    foreach (CDMS.Server.Project p in pList)
                    {
                        msg.AddProject(p);
                    }
                    msg.Modify();
                }
                if (dList != null && dList.Count > 0)
                {
                    foreach (Doc d in dList)
                    {
                        msg.AddDoc(d);
                    }
                    msg.Modify();
                }
                // As in SetMessageUsers, true means only that nothing threw.
                return true;
                
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion

        #region 处理文本事件

        //单击接收者,抄送人文本框
        private void MouseClick_ReceiverEdit(Object sender, MouseEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                if (string.IsNullOrEmpty(strText))
                    return;
                // Splits only on ",", so names joined with ";", as Load and the draft and view
                // fills write them, form a single entry. For example, clicking in "A;B" selects
                // the whole of "A;B".
                char[] delimiterChars = {','};
                // Empty entries are dropped, so ",," does not create blank names.
                string[] receivers = strText.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                int charIndex = -1;
                // GetCharIndexFromPosition maps the click point to the index of the nearest
                // character.
                charIndex = txt.GetCharIndexFromPosition(e.Location);
                if (charIndex < 0)
                    return;
                string strMouseRec = "";
                foreach (string r in receivers)
                {
                    // IndexOf finds the first occurrence, so a name that is also part of an
                    // earlier name maps to the wrong span. The end is inclusive, so a click on the
                    // comma right after a name selects that name.
                    int startIndex = strText.IndexOf(r);
                    int lastIndex = startIndex + r.Length;
                    // For example, in "Ann,Bo" a click at index 3, the comma, matches Ann, whose
                    // span is 0 to 3. A click at index 4 matches Bo, whose span is 4 to 6.
                    if (charIndex >= startIndex && charIndex <= lastIndex)
                    {
                        strMouseRec = r;
                        break;
                    }
                }
                if (string.IsNullOrEmpty(strMouseRec))
                    return;
                // The selection start is found again with IndexOf, so it is the same first
                // occurrence the loop used.
                int selstart = strText.IndexOf(strMouseRec);
                int length = strMouseRec.Length;

                txt.DeselectAll();
                // Selecting the whole name prepares for KeyDown_ReceiverEdit, which deletes only
                // when the selection equals one entry.
                txt.Select(selstart, length);
            }
            catch (Exception)
            {
            }
        }

        //响应键盘按下事件
        private void KeyDown_ReceiverEdit(Object sender, KeyEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                List<User> lstUses = null;
                // Acts only on the receiver or CC box, and only when its Tag is a List<User> with
                // at least one user.
                if (sender == this.txtChaoSong && (txtChaoSong.Tag != null && txtChaoSong.Tag is List<User>))
                    lstUses = txtChaoSong.Tag as List<User>;
                else if (sender == this.txtReceiver && (txtReceiver.Tag != null && txtReceiver.Tag is List<User>))
                    lstUses = txtReceiver.Tag as List<User>;
                else
                    return;
                if (lstUses == null || lstUses.Count <= 0)
                    return;
                if (e.KeyCode == Keys.Delete)
                {
                    // View mode is excluded, so recipients shown for an opened message cannot be
                    // removed this way.
                    if (cuFormType == enMessageFormType.DraftMessage || cuFormType == enMessageFormType.NewMessage || cuFormType == enMessageFormType.ReplyMessage || cuFormType == enMessageFormType.TransmitMessage)
                    {
                        string strText = txt.Text;
                        if (string.IsNullOrEmpty(strText))
                            return;
                        char[] delimiterChars = { ',' };
                        string[] receivers = strText.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        string selText = txt.SelectedText;
                        // The selection must equal one whole comma-separated entry, such as one
                        // chosen by MouseClick_ReceiverEdit. Anything else is left to the text
                        // box's own handling.
                        if (!receivers.Contains(selText))
                            return;
                        // The comma before the name is removed along with it. If there is none,
                        // the comma after it is removed. For example, in "a,b,c", deleting "b"
                        // gives "a,c".
                        if (txt.SelectionStart > 0 && txt.Text.Substring(txt.SelectionStart - 1, 1) == ",")
                        {
                            txt.Text = txt.Text.Remove(txt.SelectionStart - 1, txt.SelectionLength + 1);
                        }
                        else if (txt.SelectionLength < txt.Text.Length && txt.Text.Substring(txt.SelectionStart + selText.Length, 1) == ",")
                        {
                            // For example, deleting "a" from "a,b" removes "a," and leaves "b".
                            txt.Text = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength + 1);
                        }
                        else
                        {
                            txt.Text = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength);
                        }
                        e.Handled = true;
                        User u = null;
                        // The matching user is found by comparing ToString without regard to case,
                        // and only the first match is removed. If two users share a name, one of
                        // them stays in the list.
                        foreach (User user in lstUses)
                        {
                            if (user.ToString.ToLower() == selText.ToLower())
                            {
                                u = user;
                                break;
                            }
                        }
                        if (u != null)
                            lstUses.Remove(u);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //大小变化
        private void UserMessageForm2_Resize(Object sender, EventArgs e)
        {
            // Skipped while the window is minimized.
            if (this.WindowState == FormWindowState.Minimized)
                return;
            // Without a workflow, the splitter moves to the full width, which leaves Panel2 with
            // no room. With one, Panel1 gets the width minus 823, but never less than 350. For
            // example, a width of 1300 gives 477, and a width of 1000 gives 350.
            if (cuMessage == null || cuMessage.workFlow == null)
                this.splitContainer1.SplitterDistance = splitContainer1.Width;
            else
                this.splitContainer1.SplitterDistance = this.splitContainer1.Width - 823 < 350 ? 350 : this.splitContainer1.Width - 823;
        }
        #endregion

        /// <summary>
        /// Runs after the constructor's fill, so initUserList and initContext replace the receivers
        /// and content set there. The receivers here are joined with ";", whereas the other editors
        /// use ",".
        /// </summary>
        private void UserMessageForm2_Load(object sender, EventArgs e)
        {
            // Only new messages are seeded. Other modes ignore initUserList and initContext.
            if (cuFormType == enMessageFormType.NewMessage)
            {
                if (this.initUserList.Count > 0)
                {
                    string sReceiver = "";
                    // For example, users A and B give "A;B;" and then, after trimming, "A;B".
                    this.initUserList.ForEach(u => sReceiver = sReceiver + u.ToString + ";");
                    sReceiver = sReceiver.TrimEnd(';');
                    txtReceiver.Text = sReceiver;
                    // The Tag becomes the public list itself, so later additions and removals in
                    // the form also change initUserList.
                    txtReceiver.Tag = this.initUserList;
                }
                // The body is replaced even when initContext is empty, which clears any content
                // set before Load.
                this.txtContent.Text = this.initContext;
                this.btnStar.Visible = true;
            }
        }
        /// <summary>
        /// 插入五角星
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStar_Click(object sender, EventArgs e)
        {
            // Paste inserts the star at the caret and replaces any selected text. Focus then
            // returns to the box so typing continues there.
            this.txtContent.Paste("★");
            this.txtContent.Focus();
        }
    }

}

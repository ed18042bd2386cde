using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class fmSelUserOrGroup : Form
    {
        /// <summary>
        /// Image index of the user icon in imageList1.
        /// </summary>
        private const int m_UserIconIndex = 1;
        /// <summary>
        /// Image index of the group icon in imageList1.
        /// </summary>
        private const int m_GroupIconIndex = 2;
        #region ActiveForm
        private static fmSelUserOrGroup mActiveForm = null;
        public static fmSelUserOrGroup ActiveForm
        {
            get
            {
                return mActiveForm;
            }
        }
        #endregion
        private IContainer components = null;
        #region 用户拼音，用于检索
        /// <summary>
        /// Shared by all instances and keyed by DBSourceCode. Each list holds pinyin strings that
        /// the search handler matches by position against the user list of that source.
        /// </summary>
        public static Dictionary<string, List<string>> dicUsersPinyin = new Dictionary<string, List<string>>();
        private List<string> UsersPinyin = new List<string>();
        #endregion
        #region 由父窗体控制的返回用户、用户组集合
        /// <summary>
        /// Filled by btnOK_Click for the caller to read. btnCancel_Click sets it to null, so
        /// callers must check for null after a cancel.
        /// </summary>
        public List<object> ListObject = new List<object>();
        #endregion
        #region 参数初始设置
        private bool m_bMultiSel = false;
        private bool m_bEnableSelGroup = false;
        private List<object> SelectedObjectList = new List<object>();
        private List<User> AssocUserList = new List<User>();
        #endregion
        #region 记录用户使用后的选择次数
        /// <summary>
        /// Per-user selection counts read from and written back to config.xml. Only the top ten
        /// entries are kept in the file.
        /// </summary>
        List<UserSelectedCount> m_lstUserSelected = new List<UserSelectedCount>();
        public class UserSelectedCount
        {
            public string UserCode;
            public int count;
            public UserSelectedCount(string _UserCode, int _count)
            {
                UserCode = _UserCode;
                count = _count;
            }
        }
        public static bool bIsRemotingMode = false;
        #endregion

        #region 记录已排序的User
        List<User> m_lstSortedUser = new List<User>();
        #endregion
        #region 用户字典
        /// <summary>
        /// Maps display text to user ID in remoting mode. Keying by text means two users with the
        /// same display text collapse into one entry.
        /// </summary>
        Dictionary<string, int> m_dicUser = new Dictionary<string, int>();
        #endregion
        #region 用户列表
        /// <summary>
        /// Raw user nodes from the remoting XML. The remoting search indexes these by position, so
        /// their order must match the order of UsersPinyin.
        /// </summary>
        XmlNodeList lstxnAllUserList = null;
        #endregion
        #region 是否已经加载过
        /// <summary>
        /// Pinyin lists are only read from dicUsersPinyin once this is true. Otherwise search falls
        /// back to matching code and description.
        /// </summary>
        public static bool g_bIsLoaded = false;
        #endregion
        private fmSelUserOrGroup()
        {
            InitializeComponent();
            switch (m_Caller)
            {
                case enCallerName.User:
                    this.Text = "用户选择";
                    break;
                case enCallerName.Group:
                    this.Text = "用户组选择";
                    break;
                case enCallerName.UserAndGroup:
                    this.Text = "用户或用户组选择";
                    break;
            }
        }
        private DBSource m_source;
        private string m_DBSourceCode;
        private enCallerName m_Caller;
        /// <summary>
        /// Unlike the other overloads, this one leaves multi-select and group selection off and
        /// loads no related users.
        /// </summary>
        public fmSelUserOrGroup(DBSource source, enCallerName caller,
            List<object> objList)
            : this()
        {
            m_source = source;
            m_DBSourceCode = m_source.DBSourceCode;
            m_Caller = caller;
            SelectedObjectList = objList;
        }
        public fmSelUserOrGroup(DBSource source, enCallerName caller, bool bSupMultiSel, bool bEnableSelGroup,
            List<object> objList)
            : this()
        {
            m_source = source;
            m_DBSourceCode = m_source.DBSourceCode;
            m_Caller = caller;
            m_bMultiSel = bSupMultiSel;
            m_bEnableSelGroup = bEnableSelGroup;
            SelectedObjectList = objList;
            // May leave AssocUserList null. ShowUserList and the tab handler both check for null.
            AssocUserList = this.RelationUserList();
        }
        /// <summary>
        /// 获取关联用户集合
        /// </summary>
        /// <returns>关联用户集合</returns>
        private List<User> RelationUserList()
        {
            try
            {
                String strSql = "";
                foreach (DefExcuteSQL d in m_source.AllDefExcuteSQLList)
                {
                    if (d.O_Code == "SELECTRELATIONUSER")
                    {
                        strSql = d.O_UpDateSQL;
                    }
                }
                if (String.IsNullOrEmpty(strSql))
                {
                    return null;//不存在次SQL语句
                }
                strSql = m_source.ParseExpression(strSql);
                if (String.IsNullOrEmpty(strSql))
                {
                    return null;//经过转换，不存在次SQL语句
                }
                try
                {
                    // MuxConsole serialises access to DContext. The finally block releases it even
                    // when the query throws.
                    m_source.MuxConsole.WaitOne();
                    return m_source.DContext.ExecuteQuery<User>(strSql).ToList();
                }
                catch
                {
                }
                finally
                {
                    m_source.MuxConsole.ReleaseMutex();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public fmSelUserOrGroup(DBSource source, enCallerName caller, bool bSupMultiSel,
            bool bEnableSelGroup, List<object> objList, List<User> asoUserList)
            : this()
        {
            m_source = source;
            m_DBSourceCode = m_source.DBSourceCode;
            m_Caller = caller;
            m_bMultiSel = bSupMultiSel;
            m_bEnableSelGroup = bEnableSelGroup;
            SelectedObjectList = objList;
            AssocUserList = asoUserList;
            // An empty list passed in is treated like null, so the related users are queried again
            // from the database.
            if (asoUserList == null || asoUserList.Count == 0)
                AssocUserList = RelationUserList();
        }
        #region CurDBSource
        public DBSource CurDBSource
        {
            get { return m_source; }
        }
        #endregion
        public delegate void InsertNode(TreeView tree, TreeNode node);
        /// <summary>
        /// Adds the node on the tree's UI thread. When called from another thread, it re-enters
        /// itself through Invoke.
        /// </summary>
        void OnInsertNode(TreeView tree, TreeNode node)
        {
            if (tree.InvokeRequired)
            {
                InsertNode insN = new InsertNode(OnInsertNode);
                tree.Invoke(insN, new object[] { tree, node });
            }
            else
            {
                tree.Nodes.Add(node);
            }

        }
        /// <summary>
        /// 用于排序的委托方法
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int UserSelectedCountComparer(UserSelectedCount x, UserSelectedCount y)
        {
            return y.count.CompareTo(x.count);
        }
        /// <summary>
        /// Builds the user list with up to ten most chosen users first, then every other user in
        /// AllUserList order. The result is cached in m_lstSortedUser so that clearing the search
        /// box restores this order.
        /// </summary>
        private List<User> GetConfigUserList(DBSource dbs)
        {
            try
            {
                List<User> lstAllUser = new List<User>();
                List<User> lstTopTenUser = new List<User>();
                String strPath = System.AppDomain.CurrentDomain.BaseDirectory + "config.xml";
                #region Load XmlDocument
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from fetching any external resources while it
                // loads config.xml.
                doc.XmlResolver = null;
                if (File.Exists(strPath))
                {
                    doc.Load(strPath);
                }
                else
                {
                    // Creates a config.xml holding an empty element named after the DB source
                    // code. DBSourceCode must therefore be a valid XML element name, or LoadXml
                    // throws and the method returns an empty list.
                    doc.LoadXml("<Config><SelectedUser><" + dbs.DBSourceCode + "></"
                        + dbs.DBSourceCode + "></SelectedUser></Config>");
                    doc.Save(strPath);
                }
                #endregion
                XmlNodeList lstSelectedUser = doc.SelectNodes("/Config//SelectedUser//" + dbs.DBSourceCode);
                if (lstSelectedUser != null && lstSelectedUser.Count > 0
                    && lstSelectedUser[0].ChildNodes != null
                    && lstSelectedUser[0].ChildNodes.Count > 0)
                {
                    m_lstUserSelected.Clear();
                    foreach (XmlNode xn in lstSelectedUser[0].ChildNodes)
                    {
                        // Each child must carry "Code" and "count" attributes. A missing attribute
                        // or a count that is not numeric throws, and the catch then returns an
                        // empty list.
                        m_lstUserSelected.Add(new UserSelectedCount(xn.Attributes["Code"].Value, Convert.ToInt32(xn.Attributes["count"].Value)));
                    }
                    m_lstUserSelected.Sort(UserSelectedCountComparer);
                    // Only the first ten entries after sorting are looked up. Deleted or unknown
                    // codes are skipped, so fewer than ten users can appear at the top.
                    for (int i = 0; i < m_lstUserSelected.Count && i < 10; i++)
                    {
                        User u = dbs.GetUserByCode(m_lstUserSelected[i].UserCode);
                        if (u != null && u.O_flags != enUserFlage.deleted
                            && !lstTopTenUser.Contains(u))
                            lstTopTenUser.Add(u);
                    }
                }

                lstAllUser.AddRange(lstTopTenUser);
                // Except removes the promoted users so that they are not listed twice.
                lstAllUser.AddRange(dbs.AllUserList.Except(lstTopTenUser));
                m_lstSortedUser = lstAllUser;
                return lstAllUser;
            }
            catch (Exception ex)
            {
                MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
                return new List<User>();
            }
        }
        /// <summary>
        /// 获取用户数据集--Remoting
        /// </summary>
        /// <param name="dbs"></param>
        /// <returns></returns>
        private void GetConfigUserListRemoting(DBSource dbs, Dictionary<string, int> dicUser)
        {
            try
            {
                String strPath = System.AppDomain.CurrentDomain.BaseDirectory + "config.xml";
                #region Load XmlDocument
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                if (File.Exists(strPath))
                {
                    doc.Load(strPath);
                }
                else
                {
                    doc.LoadXml("<Config><SelectedUser><" + m_DBSourceCode + "></"
                        + m_DBSourceCode + "></SelectedUser></Config>");
                    doc.Save(strPath);
                }
                #endregion
                //使用次数查询出来
                XmlNodeList lstSelectedUser = doc.SelectNodes("/Config//SelectedUser//" + m_DBSourceCode);
                if (lstSelectedUser != null && lstSelectedUser.Count > 0
                    && lstSelectedUser[0].ChildNodes != null
                    && lstSelectedUser[0].ChildNodes.Count > 0)
                {
                    m_lstUserSelected.Clear();
                    foreach (XmlNode xn in lstSelectedUser[0].ChildNodes)
                    {
                        m_lstUserSelected.Add(new UserSelectedCount(xn.Attributes["Code"].Value, Convert.ToInt32(xn.Attributes["count"].Value)));
                    }
                    m_lstUserSelected.Sort(UserSelectedCountComparer);
                    for (int i = 0; i < m_lstUserSelected.Count && i < 10; i++)
                    {
                        User u = dbs.GetUserByCode(m_lstUserSelected[i].UserCode);
                        if (u != null && u.O_flags != enUserFlage.deleted
                            && !dicUser.ContainsKey(u.ToString))
                            dicUser.Add(u.ToString, u.ID);
                    }
                }
                //所有用户Xml查询出来
                string listXml = m_source.GetUserListXml();
                // This reuses doc for the server user list. The config file was already read above
                // and is not saved again here.
                doc.LoadXml(listXml);
                XmlNode rootUser = doc.SelectSingleNode("/Data");
                if (rootUser == null || rootUser.ChildNodes.Count <= 0)
                    return;
                lstxnAllUserList = rootUser.ChildNodes;
                foreach (XmlNode xn in lstxnAllUserList)
                {
                    // Only "AllUserData" nodes are users. Their "id" attribute must parse as an
                    // int, or the catch stops the loop and logs the error.
                    if (xn.Name != "AllUserData")
                        continue;
                    string userID = xn.Attributes["id"].Value;
                    int iCode = int.Parse(userID);
                    string userText = xn.Attributes["text"].Value;
                    if (!dicUser.ContainsKey(userText))
                        dicUser.Add(userText, iCode);
                }
            }
            catch(Exception ex)
            {
                MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
            }
        }
        /// <summary>
        /// Shows every user under one "用户" root. The string Tag marks that root as a header, so
        /// double-click ignores it.
        /// </summary>
        private void ShowUserList()
        {
            if (m_source == null || m_source.AllUserList == null)
                return;
            try
            {
                TreeNode parentNode = new TreeNode("用户");
                parentNode.Tag = "用户";
                List<User> lstUser;
                lstUser = GetConfigUserList(m_source);
                foreach (User user1 in lstUser)
                {
                    string U_usertext = user1.ToString;
                    TreeNode theTreeNode = new TreeNode(U_usertext, m_UserIconIndex, m_UserIconIndex);
                    theTreeNode.Tag = user1;
                    parentNode.Nodes.Add(theTreeNode);
                }

                OnInsertNode(tvUser, parentNode);
                parentNode.Expand();
            }
            catch
            {
            }
        }
        /// <summary>
        /// In remoting mode the node Tag holds the user ID as an int. The double-click handler
        /// turns it into a User before the node is used.
        /// </summary>
        private void ShowUserListRemoting()
        {
            if (m_source == null)
                return;
            try
            {
                TreeNode parentNode = new TreeNode("用户");
                parentNode.Tag = "用户";
                m_dicUser.Clear();
                GetConfigUserListRemoting(m_source, m_dicUser);
                foreach (KeyValuePair<string, int> kvp in m_dicUser)
                {
                    TreeNode theTreeNode = new TreeNode(kvp.Key, m_UserIconIndex, m_UserIconIndex);
                    theTreeNode.Tag = kvp.Value;
                    parentNode.Nodes.Add(theTreeNode);
                }
                OnInsertNode(tvUser, parentNode);
                parentNode.Expand();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Rebuilds the user tree on every keystroke. An empty key restores the full list in its
        /// sorted order; otherwise it matches case-insensitively on text, code, description or
        /// pinyin.
        /// </summary>
        private void txtUserCondition_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string strKey = txtUserCondition.Text.Trim().ToLower();
                tvUser.Nodes.Clear();
                TreeNode parentNode = new TreeNode("用户");
                parentNode.Tag = "用户";
                if (bIsRemotingMode)
                {
                    Dictionary<string, int> dicUserCode = new Dictionary<string, int>();
                    if (strKey.Length > 0)
                    {
                        for (int i = 0; i < lstxnAllUserList.Count; i++)
                        {
                            XmlNode xn = lstxnAllUserList[i];
                            string userText = xn.Attributes["text"].Value;
                            int userCode = int.Parse(xn.Attributes["id"].Value);
                            if (UsersPinyin != null
                                && UsersPinyin.Count > 0)
                            {
                                // UsersPinyin[i] is read at the same position as the XML node.
                                // This assumes both lists are the same length and in the same
                                // order.
                                if (userText.ToLower().Contains(strKey)
                                    || UsersPinyin[i].Contains(strKey))
                                {
                                    // Users with the same display text share one entry.
                                    dicUserCode[userText] = userCode;
                                }
                            }
                            else
                            {
                                if (userText.ToLower().Contains(strKey))
                                    dicUserCode[userText] = userCode;
                            }
                        }
                    }
                    else
                        dicUserCode = m_dicUser;

                    foreach (KeyValuePair<string, int> kvp in dicUserCode)
                    {
                        string strDisplay = kvp.Key;
                        TreeNode theTreeNode = new TreeNode(strDisplay, m_UserIconIndex, m_UserIconIndex);
                        theTreeNode.Tag = kvp.Value;
                        parentNode.Nodes.Add(theTreeNode);
                    }
                }
                else
                {
                    List<User> lstCond = new List<User>();
                    if (strKey.Length > 0)
                    {
                        for (int i = 0; i < m_source.AllUserList.Count; i++)
                        {
                            User user1 = m_source.AllUserList[i];

                            // Pinyin is used only when there is an entry at position i. Otherwise
                            // the match uses code and description alone.
                            if (UsersPinyin != null
                                && UsersPinyin.Count > i)
                            {
                                if (user1.Code.ToLower().Contains(strKey)
                                    || user1.Description.ToLower().Contains(strKey)
                                    || UsersPinyin[i].Contains(strKey))
                                { lstCond.Add(user1); }
                            }
                            else
                            {
                                if (user1.Code.ToLower().Contains(strKey) ||
                                user1.Description.ToLower().Contains(strKey))
                                    lstCond.Add(user1);
                            }
                        }
                    }
                    else
                    {
                        lstCond = m_lstSortedUser;
                    }
                    foreach (User user1 in lstCond)
                    {
                        string U_usertext = user1.ToString;
                        TreeNode theTreeNode = new TreeNode(U_usertext, m_UserIconIndex, m_UserIconIndex);
                        theTreeNode.Tag = user1;
                        parentNode.Nodes.Add(theTreeNode);
                    }
                }
                OnInsertNode(tvUser, parentNode);
                parentNode.Expand();
            }
            catch (Exception ex)
            {
                MELNOVO.CDMS.Server.CDMS.Write(ex.StackTrace);
            }
        }
        /// <summary>
        /// Fills the related-users tab and switches to it. A failure on one user skips only that
        /// node.
        /// </summary>
        private void ShowUserList(List<User> asoUserList)
        {
            if (asoUserList == null || asoUserList.Count <= 0)
                return;
            try
            {
                TreeNode parentNode = new TreeNode("用户");
                parentNode.Tag = "用户";
                foreach (User user1 in asoUserList)
                {
                    try
                    {
                        string U_usertext = user1.ToString;
                        TreeNode theTreeNode = new TreeNode(U_usertext, m_UserIconIndex, m_UserIconIndex);
                        theTreeNode.Tag = user1;
                        parentNode.Nodes.Add(theTreeNode);
                    }
                    catch
                    { }

                }
                OnInsertNode(tvAssoGroup, parentNode);
                parentNode.Expand();
                tabControl1.SelectedTab = tbAssoGroup;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Puts root groups only (ParentGroup null) under one header per group type. Nested groups
        /// are added through LoadUserAndGroup. A type outside the four cases is not shown.
        /// </summary>
        private void ShowGroupList()
        {
            if (m_source == null || m_source.AllGroupList == null)
                return;
            try
            {
                TreeNode parentNodeOrg = new TreeNode("组织机构用户组");
                TreeNode parentNodePro = new TreeNode("项目组用户组");
                TreeNode parentNodeOrd = new TreeNode("普通用户组");
                TreeNode parentNodeAdmin = new TreeNode("系统管理员组");
                parentNodeOrd.Tag = "普通用户组";
                parentNodeOrg.Tag = "组织机构用户组";
                parentNodePro.Tag = "项目组用户组";
                parentNodeAdmin.Tag = "系统管理员组";
                foreach (Group gou in m_source.AllGroupList)
                {
                    if (gou.ParentGroup == null)
                    {
                        string Description = gou.ToString;
                        TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                        theTreeNode.Tag = gou;
                        LoadUserAndGroup(gou, theTreeNode, true);
                        switch (gou.O_grouptype)
                        {
                            case enGroupType.constitution:
                                parentNodeOrg.Nodes.Add(theTreeNode);
                                break;
                            case enGroupType.project:
                                parentNodePro.Nodes.Add(theTreeNode);
                                break;
                            case enGroupType.ordinary:
                                parentNodeOrd.Nodes.Add(theTreeNode);
                                break;
                            case enGroupType.admin:
                                parentNodeAdmin.Nodes.Add(theTreeNode);
                                break;
                        }
                    }
                }
                OnInsertNode(tvOrdGroup, parentNodeOrd);
                OnInsertNode(tvOrgGroup, parentNodeOrg);
                OnInsertNode(tvProGroup, parentNodePro);
                OnInsertNode(tvAdminGroup, parentNodeAdmin);
                parentNodeOrd.Expand();
                parentNodeOrg.Expand();
                parentNodePro.Expand();
                parentNodeAdmin.Expand();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds the group's users when bShowUser is true, then both GroupList and ChildGroupList
        /// recursively. Any exception stops filling this branch without reporting it.
        /// </summary>
        private void LoadUserAndGroup(Group parentGroup, TreeNode parentNode, bool bShowUser)
        {
            if (parentGroup == null)
                return;
            try
            {
                //load user
                if (bShowUser)
                {
                    foreach (User user in parentGroup.UserList)
                    {
                        string User = user.ToString;
                        TreeNode theTreeNode = new TreeNode(User, m_UserIconIndex, m_UserIconIndex);
                        theTreeNode.Tag = user;
                        parentNode.Nodes.Add(theTreeNode);
                    }
                }
                //load group         
                foreach (Group g in parentGroup.GroupList)
                {
                    string Description = g.ToString;
                    TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                    theTreeNode.Tag = g;
                    LoadUserAndGroup(g, theTreeNode, bShowUser);
                    parentNode.Nodes.Add(theTreeNode);
                }
                foreach (Group g in parentGroup.ChildGroupList)
                {
                    string Description = g.ToString;
                    TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                    theTreeNode.Tag = g;
                    LoadUserAndGroup(g, theTreeNode, bShowUser);
                    parentNode.Nodes.Add(theTreeNode);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shows items the caller passed in as already selected. Groups get their members expanded
        /// according to the caller kind.
        /// </summary>
        private void ShowSelectedFromExternal(List<object> list)
        {
            foreach (object o in list)
            {
                if (o is User)
                {
                    TreeNode theTreeNode = new TreeNode((o as User).ToString, m_UserIconIndex, m_UserIconIndex);
                    theTreeNode.Tag = (o as User);
                    tvReturnList.Nodes.Add(theTreeNode);
                }
                else if (o is Group)
                {
                    Group gou = o as Group;
                    // Group nodes here use image index 1, the user icon, unlike the other group
                    // nodes.
                    TreeNode theTreeNode = new TreeNode(gou.ToString, 1, 1);
                    theTreeNode.Tag = gou;
                    tvReturnList.Nodes.Add(theTreeNode);
                    if (m_Caller == enCallerName.Group)
                    {
                        LoadUserAndGroup(gou, theTreeNode, false);
                    }
                    else if (m_Caller == enCallerName.UserAndGroup)
                    {
                        LoadUserAndGroup(gou, theTreeNode, true);
                    }
                }
            }
        }
        /// <summary>
        /// Only nodes tagged with a User or Group can be dragged, so category headers cannot.
        /// </summary>
        private void treeview_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (!(sender is TreeView))
                return;
            TreeView tree = (TreeView)sender;
            if (tree.SelectedNode == null)
                return;
            if (tree.SelectedNode.Tag is User ||
                tree.SelectedNode.Tag is Group)
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.DoDragDrop(e.Item, DragDropEffects.All);
                }
            }
        }
        private void treeview_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // The drop is accepted only when the data is a TreeNode, which is what
                // treeview_ItemDrag passes to DoDragDrop.
                if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
                {
                    e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        private void treeview_DragDrop(object sender, DragEventArgs e)
        {
            if (!(sender is TreeView))
                return;
            try
            {
                TreeView tview = sender as TreeView;
                if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
                {
                    TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                    // Any tag that is not a User goes to the group branch. Dropping a group while
                    // group selection is off adds the group's users instead.
                    if (node.Tag is User)
                    {
                        if (m_Caller == enCallerName.User || m_Caller == enCallerName.UserAndGroup)
                        {
                            AddNodeToReturnList(node);
                        }
                    }
                    else
                    {
                        if (m_Caller == enCallerName.UserAndGroup || m_Caller == enCallerName.Group)
                        {
                            if (m_bEnableSelGroup)
                            {
                                AddNodeToReturnList(node);
                            }
                            else
                            {
                                AddUserListToReturnList(node.Tag);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void treeview_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (!(sender is TreeView))
                return;
            TreeView tree = (TreeView)sender;
            // Remoting nodes carry an int ID. The ID is replaced by the User object so the type
            // checks below and ExistsThisObject work on it.
            if (e.Node.Tag is int)
                e.Node.Tag = m_source.GetUserByID((int)e.Node.Tag);
            if (e.Button == MouseButtons.Left)
            {
                // Double-clicking in the return list removes the item. In every other tree it
                // selects the item.
                if (tree.Name == tvReturnList.Name)
                {
                    if (tree.SelectedNode != null)
                        tree.Nodes.Remove(tree.SelectedNode);
                }
                else
                {
                    // A string Tag marks a category header, which cannot be selected.
                    if (tree.SelectedNode != null
                        && !(tree.SelectedNode.Tag is string))
                    {
                        if ((m_Caller == enCallerName.User
                           && tree.SelectedNode.Tag is User)
                           || (m_Caller == enCallerName.User
                           && tree.SelectedNode.Tag is Group)
                           || (m_Caller == enCallerName.Group
                           && tree.SelectedNode.Tag is Group)
                           || (m_Caller == enCallerName.UserAndGroup))
                        {
                            AddNodeToReturnList(tree.SelectedNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips objects already in the return list. In single-select mode, asks before replacing
        /// the current item. Groups become their users when group selection is off.
        /// </summary>
        private void AddNodeToReturnList(TreeNode node)
        {
            try
            {
                if (!ExistsThisObject(node.Tag))
                {
                    if (m_bMultiSel)
                    {
                        if ((node.Tag is User)
                            || (node.Tag is Group && m_bEnableSelGroup))
                        {
                            // The node is cloned because a TreeNode can belong to only one tree.
                            // The clone also copies the child nodes.
                            tvReturnList.Nodes.Add((TreeNode)node.Clone());
                        }
                        else if (node.Tag is Group && !m_bEnableSelGroup)
                        {
                            AddUserListToReturnList(node.Tag);
                        }
                    }
                    else
                    {
                        if (tvReturnList.Nodes.Count > 0)
                        {
                            DialogResult re = MessageBox.Show(this, "你已经选择了一个对象，要覆盖吗？", "提示", MessageBoxButtons.YesNo);
                            if (re == DialogResult.Yes)
                            {
                                tvReturnList.Nodes.Clear();
                                if ((node.Tag is User) || (node.Tag is Group && m_bEnableSelGroup))
                                {
                                    tvReturnList.Nodes.Add((TreeNode)node.Clone());
                                }
                                else if (node.Tag is Group && !m_bEnableSelGroup)
                                {
                                    AddUserListToReturnList(node.Tag);
                                }
                            }
                        }
                        else if ((node.Tag is User) || (node.Tag is Group && m_bEnableSelGroup))
                        {
                            tvReturnList.Nodes.Add((TreeNode)node.Clone());
                        }
                        else if (node.Tag is Group && !m_bEnableSelGroup)
                        {
                            AddUserListToReturnList(node.Tag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
        /// <summary>
        /// With multi-select, adds every direct user of the group that is not already listed. With
        /// single-select, adds only the first user of AllUserList, and only when the return list is
        /// empty; otherwise it shows a message.
        /// </summary>
        private void AddUserListToReturnList(object objTag)
        {
            try
            {
                if (!(objTag is Group))
                    return;
                Group gu = (Group)objTag;
                if (m_bMultiSel)
                {
                    foreach (User u in gu.UserList)
                    {
                        if (!ExistsThisObject(u))
                        {
                            string User = u.ToString;
                            TreeNode theTreeNode = new TreeNode(User, m_UserIconIndex, m_UserIconIndex);
                            theTreeNode.Tag = u;
                            tvReturnList.Nodes.Add(theTreeNode);
                        }
                    }
                }
                else
                {
                    //获取用户组下的一个用户
                    //判定用户集合是否为空
                    if (tvReturnList.Nodes.Count <= 0 && gu.AllUserList != null && gu.AllUserList.Count > 0)
                    {
                        User u = gu.AllUserList[0];
                        if (!ExistsThisObject(u))
                        {
                            string User = u.ToString;
                            TreeNode theTreeNode = new TreeNode(User, m_UserIconIndex, m_UserIconIndex);
                            theTreeNode.Tag = u;
                            tvReturnList.Nodes.Add(theTreeNode);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "只能选择一个对象,或者用户组下不存在用户", "提示", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
        /// <summary>
        /// Compares by the "ID" property among nodes of the same runtime type, so a User and a
        /// Group with equal IDs do not clash. Any failure, such as a missing ID property, returns
        /// true, and the object is then treated as present and not added.
        /// </summary>
        private bool ExistsThisObject(object obj)
        {
            try
            {
                int ID;
                Type objType = obj.GetType();
                PropertyInfo txProperty = objType.GetProperty("ID");
                ID = (int)txProperty.GetValue(obj, null);
                foreach (TreeNode node in tvReturnList.Nodes)
                {
                    if (objType.Equals(node.Tag.GetType()))
                    {
                        int existsID;
                        PropertyInfo txiProperty = objType.GetProperty("ID");
                        existsID = (int)txiProperty.GetValue(node.Tag, null);
                        if (existsID == ID)
                            return true;
                    }
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Contains match on code or description across root groups, with a recursive search of
        /// their children.
        /// </summary>
        private void btnSearchGroup_Click(object sender, EventArgs e)
        {
            try
            {
                string strKey = txtGroupCond.Text.Trim().ToLower();
                if (!(strKey.Length > 0))
                    return;
                tvGroupResult.Nodes.Clear();
                foreach (Group gou in m_source.AllGroupList)
                {
                    if (gou.ParentGroup != null)
                        continue;
                    if (gou.Code.ToLower().Contains(strKey) ||
                        gou.Description.ToLower().Contains(strKey))
                    {
                        string Description = gou.ToString;
                        TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                        theTreeNode.Tag = gou;
                        LoadUserAndGroup(gou, theTreeNode, false);
                        tvGroupResult.Nodes.Add(theTreeNode);
                    }
                    SearchChildGroup(gou, strKey);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// GroupList members are matched but not searched further. Only ChildGroupList members are
        /// searched recursively.
        /// </summary>
        private void SearchChildGroup(Group parentGroup, string key)
        {
            if (parentGroup == null)
                return;
            foreach (Group g in parentGroup.GroupList)
            {
                if (g.Code.ToLower().Contains(key)
                        || g.Description.ToLower().Contains(key))
                {
                    string Description = g.ToString;
                    TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                    theTreeNode.Tag = g;
                    tvGroupResult.Nodes.Add(theTreeNode);
                }
            }
            foreach (Group g in parentGroup.ChildGroupList)
            {
                if (g.Code.ToLower().Contains(key) || g.Description.ToLower().Contains(key))
                {
                    string Description = g.ToString;
                    TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                    theTreeNode.Tag = g;
                    LoadUserAndGroup(g, theTreeNode, false);
                    tvGroupResult.Nodes.Add(theTreeNode);
                }
                SearchChildGroup(g, key);
            }
        }
        /// <summary>
        /// Unlike the search button, this uses a prefix match, IndexOf == 0. An empty key leaves
        /// the previous results unchanged.
        /// </summary>
        private void txtGroupCond_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string strKey = txtGroupCond.Text.Trim().ToLower();
                if (!(strKey.Length > 0))
                    return;
                tvGroupResult.Nodes.Clear();
                foreach (Group gou in m_source.AllGroupList)
                {
                    if (gou.ParentGroup != null)
                        continue;
                    if (gou.Code.ToLower().IndexOf(strKey) == 0 ||
                        gou.Description.ToLower().IndexOf(strKey) == 0)
                    {
                        string Description = gou.ToString;
                        TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                        theTreeNode.Tag = gou;
                        LoadUserAndGroup(gou, theTreeNode, false);
                        tvGroupResult.Nodes.Add(theTreeNode);
                    }
                    SearchChildGroup(gou, strKey);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Copies the selection to ListObject, then updates each chosen user's count in config.xml.
        /// A failure while saving counts is logged and does not stop the dialog from returning OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                #region 返回对话框处理

                foreach (TreeNode node in tvReturnList.Nodes)
                {
                    if (node.Tag is User || node.Tag is Group)
                        ListObject.Add(node.Tag);
                    try
                    {
                        if (node.Tag is User)
                        {
                            var userSelected = node.Tag as User;
                            bool haveNotMoreTen = true;
                            // The count is matched on O_username, while loading looks users up
                            // with GetUserByCode. The two must refer to the same value.
                            UserSelectedCount usc = m_lstUserSelected.Find(uscx => uscx.UserCode == userSelected.O_username);
                            if (usc != null)
                            {
                                haveNotMoreTen = true;
                                usc.count++;
                            }
                            else
                            {
                                m_lstUserSelected.Add(new UserSelectedCount(userSelected.O_username, 1));
                                // A new user that pushes the list past ten cannot rank high by
                                // sorting, because its count is 1. It is therefore written
                                // separately below.
                                if (m_lstUserSelected.Count > 10)
                                {
                                    haveNotMoreTen = false;
                                }
                            }
                            String strPath = System.AppDomain.CurrentDomain.BaseDirectory + "config.xml";
                            #region Load XmlDocument
                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            if (File.Exists(strPath))
                            {
                                doc.Load(strPath);
                            }
                            else
                            {
                                doc.LoadXml("<Config><SelectedUser><" + userSelected.dBSource.DBSourceCode + "></"
                                    + userSelected.dBSource.DBSourceCode + "></SelectedUser></Config>");
                                doc.Save(strPath);
                            }
                            #endregion
                            XmlNodeList xnSelUser = doc.SelectNodes("/Config//SelectedUser//" + userSelected.dBSource.DBSourceCode);
                            XmlNode UserSelectedRoot = null;
                            if (xnSelUser == null || xnSelUser.Count == 0)
                            {
                                UserSelectedRoot = doc.CreateElement(userSelected.dBSource.DBSourceCode);
                                doc.SelectNodes("/Config//SelectedUser")[0].AppendChild(UserSelectedRoot);
                            }
                            else
                            {
                                UserSelectedRoot = xnSelUser[0];
                            }
                            //删除根目录下所有项目
                            UserSelectedRoot.RemoveAll();
                            //增加10项
                            int i = 0;
                            // Example: ten users are stored and a new one is chosen, making
                            // eleven. The nine highest counts are written, then the new user with
                            // count 1, so the file still holds ten entries.
                            int count = haveNotMoreTen ? 10 : 9;
                            m_lstUserSelected.Sort(UserSelectedCountComparer);
                            foreach (UserSelectedCount u in m_lstUserSelected)
                            {
                                if (!haveNotMoreTen && u.UserCode == userSelected.O_username)
                                    continue;
                                XmlElement element = doc.CreateElement("User");
                                element.SetAttribute("Code", u.UserCode);
                                element.SetAttribute("count", u.count.ToString());
                                UserSelectedRoot.AppendChild(element);
                                i++;
                                if (i >= count)
                                {
                                    break;
                                }
                            }
                            if (!haveNotMoreTen)//新增的项需要单独添加
                            {
                                XmlElement element = doc.CreateElement("User");
                                element.SetAttribute("Code", userSelected.O_username);
                                element.SetAttribute("count", "1");
                                UserSelectedRoot.AppendChild(element);
                            }
                            doc.Save(strPath);

                        }
                    }
                    catch (Exception ex)
                    {
                        MELNOVO.CDMS.Server.CDMS.Write(ex.ToString());
                    }
                }
                this.DialogResult = DialogResult.OK;
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            #region 给父窗体的实体清空
            ListObject = null;
            #endregion
            this.DialogResult = DialogResult.Cancel;
        }

        private void fmSelUserOrGroup_Load(object sender, EventArgs e)
        {
            if (SelectedObjectList != null)
                ShowSelectedFromExternal(SelectedObjectList);
            switch (m_Caller)
            {
                case enCallerName.User:
                    this.Text = "用户选择";
                    break;
                case enCallerName.Group:
                    this.Text = "用户组选择";
                    // A group-only caller loses the user and related-user tabs, and of the user
                    // data only the stored selection counts are loaded.
                    tabControl1.TabPages.Remove(tbUser);
                    tabControl1.TabPages.Remove(tbAssoGroup);
                    GetConfigUserList(m_source);
                    break;
                case enCallerName.UserAndGroup:
                    this.Text = "用户或用户组选择";
                    break;
            }
            if (m_Caller != enCallerName.Group)
            {
                if (bIsRemotingMode)
                    ShowUserListRemoting();
                else
                    ShowUserList();
                ShowUserList(AssocUserList);
            }
            // Pinyin is picked up after the lists are built. It only matters to the search handler
            // that runs later.
            if (g_bIsLoaded && dicUsersPinyin.ContainsKey(m_DBSourceCode))
            {
                UsersPinyin = dicUsersPinyin[m_DBSourceCode];
            }
        }

        /// <summary>
        /// Each group tab is filled lazily on its first selection. Because of the empty-tree check,
        /// it is not filled again later.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage.Name == tpAdminGroup.Name)
            {
                if (tvAdminGroup.Nodes.Count <= 0)
                {
                    TreeNode parentNode = new TreeNode("系统管理员组");
                    parentNode.Tag = "系统管理员组";
                    foreach (Group g in m_source.AllGroupList)
                    {
                        if (g.ParentGroup == null
                            && g.O_grouptype == enGroupType.admin)
                        {
                            string Description = g.ToString;
                            TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                            theTreeNode.Tag = g;
                            LoadUserAndGroup(g, theTreeNode, true);
                            parentNode.Nodes.Add(theTreeNode);
                        }
                    }
                    OnInsertNode(tvAdminGroup, parentNode);
                    parentNode.Expand();
                }
            }
            else if (e.TabPage.Name == tbOrdGroup.Name)
            {
                if (tvOrdGroup.Nodes.Count <= 0)
                {
                    TreeNode parentNode = new TreeNode("普通用户组");
                    parentNode.Tag = "普通用户组";
                    foreach (Group g in m_source.AllGroupList)
                    {
                        if (g.ParentGroup == null
                            && g.O_grouptype == enGroupType.ordinary)
                        {
                            string Description = g.ToString;
                            TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                            theTreeNode.Tag = g;
                            LoadUserAndGroup(g, theTreeNode, true);
                            parentNode.Nodes.Add(theTreeNode);
                        }
                    }
                    OnInsertNode(tvOrdGroup, parentNode);
                    parentNode.Expand();
                }
            }
            else if (e.TabPage.Name == tbOrgGroup.Name)
            {
                if (tvOrgGroup.Nodes.Count <= 0)
                {
                    TreeNode parentNode = new TreeNode("组织机构用户组");
                    parentNode.Tag = "组织机构用户组";
                    foreach (Group g in m_source.AllGroupList)
                    {
                        if (g.ParentGroup == null
                            && g.O_grouptype == enGroupType.constitution)
                        {
                            string Description = g.ToString;
                            TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                            theTreeNode.Tag = g;
                            LoadUserAndGroup(g, theTreeNode, true);
                            parentNode.Nodes.Add(theTreeNode);
                        }
                    }
                    OnInsertNode(tvOrgGroup, parentNode);
                    parentNode.Expand();
                }
            }
            else if (e.TabPage.Name == tbProGroup.Name)
            {
                if (tvProGroup.Nodes.Count <= 0)
                {
                    TreeNode parentNode = new TreeNode("项目组用户组");
                    parentNode.Tag = "项目组用户组";
                    foreach (Group g in m_source.AllGroupList)
                    {
                        if (g.ParentGroup == null
                            && g.O_grouptype == enGroupType.project)
                        {
                            string Description = g.ToString;
                            TreeNode theTreeNode = new TreeNode(Description, m_GroupIconIndex, m_GroupIconIndex);
                            theTreeNode.Tag = g;
                            LoadUserAndGroup(g, theTreeNode, true);
                            parentNode.Nodes.Add(theTreeNode);
                        }
                    }
                    OnInsertNode(tvProGroup, parentNode);
                    parentNode.Expand();
                }
            }
            else if (e.TabPage.Name == tbAssoGroup.Name)
            {
                if (tvAssoGroup.Nodes.Count <= 0
                    && AssocUserList != null)
                {
                    ShowUserList(AssocUserList);
                }
            }
        }
    }
}

/*
 * Implements a modal picker dialog over CDMS data sources. The tree on the left lists data
 * sources, their projects and sub-projects; the list on the right mirrors the children of the
 * selected tree node and, in document-selection mode, that project's documents and their versions.
 * Data sources come either from servers named in a local config file, reached over .NET Remoting
 * TCP, or from a list given to the constructor. Tree nodes fill lazily: each expandable node
 * starts with a placeholder child that TVBeforeExpand replaces on first expansion, showing the
 * login dialog where needed. OnOpen copies the chosen documents or projects into
 * selDocs/selProjects and closes with OK; the local-file button clears them and closes with Abort.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Drawing;
using MELNOVO.CDMS.Server;
using System.IO;

namespace MELNOVO.CDMS.Common
{
    public partial class MiniClient : Form
    {
        #region 定义变量
        /// <summary>
        /// Shared by every instance. GetDBManager creates and registers it on the first call only,
        /// because a second TCP channel with the same default name cannot be registered in the
        /// process.
        /// </summary>
        public static TcpChannel tcpChannel = null;
        /// <summary>
        /// Set by GetServerIPList from the Remoting element of the config file. When false,
        /// GetAllDBSources wraps each server's source list in a new local DBManager.
        /// </summary>
        private bool bIsRemotting = false;
        /// <summary>
        /// Data sources given to the list-based constructors. OnMiniClientLoad builds the tree from
        /// them when the tree is still empty; the field stays null for the config-file
        /// constructors.
        /// </summary>
        private List<DBSource> dbsList = null;
        /// <summary>
        /// Shared by tree and list. The indexes used throughout follow the order of InitImageList:
        /// 0 root, 1 data source not logged in, 2 logged-in data source, 3 project, 4 document, 5
        /// version, 6 custom project, 7 logical project.
        /// </summary>
        private ImageList imageList = new ImageList();
        /// <summary>
        /// State icons for list items. Documents and versions get index 0, the first image added.
        /// </summary>
        private ImageList stateImageList = new ImageList();
        /// <summary>
        /// Defaults to SelectDocs. InitMiniClientForm reads it for the title and buttons, and
        /// TVSelectChanged, OnOpen and OnLVMouseClick read it for behaviour.
        /// </summary>
        private enMiniClientFormType oparationType = enMiniClientFormType.SelectDocs;
        private string gotoObjectKeyWord = "";
        private Project selProject = null;
        private List<Project> selProjects = null;
        private Doc selDoc = null;
        private List<Doc> selDocs = null;
        //后台属性可用于改变插件的标题。
        private string windowTitle = null;
        //标题结束
        
        /// <summary>
        /// 获取或者设置窗体标题
        /// <para>2012-07-11</para>
        /// </summary>
        public string WindowTitle { private get { return windowTitle; } set { windowTitle = value; } }

        /// <summary>
        /// 获取或者设置定位索引关键字
        /// 2012-07-13
        /// </summary>
        public string GotoObjectKeyWord
        {
            // Only InitMiniClientForm(List<DBSource>) reads this keyword, for each logged-in data
            // source, so it must be set before the form loads. A successful match takes precedence
            // over the user's saved tree position.
            get { return gotoObjectKeyWord; }
            set { gotoObjectKeyWord = value; }
        }

        /// <summary>
        /// SelectDocs chooses documents or projects and closes. In Save mode the dialog picks a
        /// target project, and list items that mirror tree nodes are opened instead of chosen.
        /// </summary>
        public enum enMiniClientFormType {SelectDocs = 0,Save = 1,};
        /// <summary>
        /// The constructors that take this value map it straight to lvClient.MultiSelect.
        /// </summary>
        public enum enMiniClientSelType {Single = 0,Multi =1,};
        /// <summary>
        /// 文件选择窗体类型
        /// <para>2012-07-11</para>
        /// </summary>
        public enMiniClientFormType OperationType { set { oparationType = value; } }

        /// <summary>
        /// 是否支持多选,false为只能单选，true为多选，
        /// 用在打开窗体类型：<code>enMiniClientFormType.SelectDocs</code>
        /// <para>2012-7-23 16:35:08</para>
        /// </summary>
        public bool IsMultiSelect
        {
            // Writes straight through to the list view. For the config-file constructors in Save
            // mode, InitMiniClientForm has already forced single selection, and a later call here
            // overrides it.
            set { lvClient.MultiSelect = value; }
        }
        /// <summary>
        /// 获得选中的工程
        /// <para>2012-7-15 16:35:08</para>
        /// </summary>
        public Project SelProject
        {
            get
            {
                // Returns the first entry of selProjects, which OnOpen fills. The separate
                // selProject field is not consulted.
                if (this.selProjects != null && this.selProjects.Count > 0)
                {
                    return selProjects[0];
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// 获得选中的工程
        /// <para>2012-7-15 16:35:08</para>
        /// </summary>
        public List<Project> SelProjects
        {
            get
            {
                // Null until OnOpen adds a project. It is set back to null on form load and by the
                // local-file button.
                return selProjects;
            }
        }
        /// <summary>
        /// 获得选中的批量文档
        /// <para>2012-7-15 16:35:08</para>
        /// </summary>
        public List<Doc> SelDocs
        {
            get
            {
                // Holds the Doc objects OnOpen takes from the selected list items in SelectDocs
                // mode, in list order. Null when none were chosen.
                return selDocs;
            }
        }
        /// <summary>
        /// 获得选中的单个文档
        /// <para>2012-7-15 16:35:08</para>
        /// </summary>
        public Doc SelDoc
        {
            get
            {
                // First collected document for single-selection callers, or null when none were
                // chosen.
                if (selDocs != null && selDocs.Count > 0) return selDocs[0];
                else return null;
            }
        }

        #endregion

        #region InitImageList
        /// <summary>
        /// public系列构造函数
        /// <para>2012-07-30</para>
        /// </summary>
        public MiniClient()
        {
            // Builds the tree from the config file at once with the default SelectDocs type. Title
            // and buttons are therefore fixed before OperationType or WindowTitle can be set on
            // this instance, and OnMiniClientLoad will not rebuild a tree that already has nodes.
            InitializeComponent();
            InitImageList();
            InitMiniClientForm();
        }
        /// <summary>
        /// 在指定的操作类型和选择类型下创建一个MiniClient
        /// <para>2012-08-16</para>
        /// </summary>
        /// <param name="enFormType"></param>
        /// <param name="enSelType"></param>
        public MiniClient(enMiniClientFormType enFormType, enMiniClientSelType enSelType)
        {
            // Assigned before InitMiniClientForm runs so the title, button text and Save-mode
            // single selection match the requested type.
            this.oparationType = enFormType;
            InitializeComponent();
            InitImageList();
            InitMiniClientForm();
            // Applied after InitMiniClientForm, so Multi here overrides the single selection that
            // Save mode sets there.
            if (enSelType == enMiniClientSelType.Single)
            {
                this.lvClient.MultiSelect = false;
            }
            else if(enSelType == enMiniClientSelType.Multi)
            {
                this.lvClient.MultiSelect = true;
            }
        }
        /// <summary>
        /// 在指定的数据库连接下创建一个<code>MiniClient</code>并默认为多选
        /// <para>2012-07-30</para>
        /// </summary>
        /// <param name="dbList">已连接的数据库</param>
        public MiniClient(List<DBSource> dbList)
        {
            // No tree is built here. OnMiniClientLoad builds it from dbsList, so OperationType,
            // WindowTitle and GotoObjectKeyWord set after construction still take effect.
            InitializeComponent();
            InitImageList();
            dbsList = dbList;
            // Multi-selection is the default for this overload; IsMultiSelect can change it before
            // the form is shown.
            lvClient.MultiSelect = true;
        }
        /// <summary>
        /// 在指定的数据库连接下创建一个<code>MiniClient</code>
        /// <para>2012-07-30</para>
        /// </summary>
        /// <param name="dbList">已连接的数据库</param>
        public MiniClient(List<DBSource> dbList, enMiniClientSelType enType)
        {
            InitializeComponent();
            InitImageList();
            dbsList = dbList;
            if (enType == enMiniClientSelType.Single)
            {
                this.lvClient.MultiSelect = false;
            }
            else if (enType == enMiniClientSelType.Multi)
            {
                this.lvClient.MultiSelect = true;
            }

        }
        /// <summary>
        /// Same as the list-only overload, plus a form type that OnMiniClientLoad reads when it
        /// builds the tree.
        /// </summary>
        public MiniClient(List<DBSource> dbList, enMiniClientFormType enFormType, enMiniClientSelType enSelType)
        {
            InitializeComponent();
            InitImageList();
            dbsList = dbList;
            this.oparationType = enFormType;
            if (enSelType == enMiniClientSelType.Single)
            {
                this.lvClient.MultiSelect = false;
            }
            else if (enSelType == enMiniClientSelType.Multi)
            {
                this.lvClient.MultiSelect = true;
            }
        }
        /// <summary>
        /// 初始化控件图标
        /// <para>2012-07-30</para>
        /// </summary>
        private void InitImageList()
        {
            //初始化数据库资源管理器图标
            imageList.ColorDepth = ColorDepth.Depth8Bit;
    
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            // The order of these Add calls fixes the indexes used for ImageIndex across the file;
            // inserting an image here shifts every later index.
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.YDCDMS);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.UnLogInDBS);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.LogInDBS);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.pw_proje);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.docicon);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.version);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.custom1);
            imageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.logical);
            //2013-3-1 16:04:44  自定义图标
            tvClient.ImageList = imageList;
            // Tree and list share one image list, so a list item can copy selNode.ImageIndex
            // directly.
            lvClient.SmallImageList = imageList;
            //初始化状态信息列表图标
            stateImageList.ColorDepth = ColorDepth.Depth8Bit;
            stateImageList.TransparentColor = System.Drawing.Color.Transparent;
            stateImageList.ImageSize = new System.Drawing.Size(16, 16);
            // StateImageIndex values follow this order; only index 0 is used by TVSelectChanged.
            stateImageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.checkin);
            stateImageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.checkout);
            stateImageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.outexport);
            stateImageList.Images.Add(MELNOVO.CDMS.Common.Properties.Resources.readonlyi);
            lvClient.StateImageList = stateImageList;
        }
        #endregion

        #region 控制类
        /// <summary>
        /// 根据IP地址获取DBManager
        /// <para>2012-07-30</para>
        /// </summary>
        /// <param name="serverIP">服务器IP</param>
        /// <returns>DBManager</returns>
        public static DBManager GetDBManager(string serverIP)
        {
            DBManager manager = null;
            // An empty address returns null without creating the channel.
            if (string.IsNullOrEmpty(serverIP)) return manager;
            try
            {
                // On the first call only, creates a TCP channel with binary formatters in both
                // directions and registers it for the whole process.
                if (tcpChannel == null)
                {
                    BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
                    BinaryClientFormatterSinkProvider client = new BinaryClientFormatterSinkProvider();
                    // The Low filter level limits incoming deserialization on this channel to the
                    // basic remoting types.
                    server.TypeFilterLevel = TypeFilterLevel.Low;
                    System.Collections.IDictionary props = new System.Collections.Hashtable();
                    // Port 0 lets the channel take any free local port for incoming calls instead
                    // of a fixed one.
                    props["port"] = 0;
                    tcpChannel = new TcpChannel(props, client, server);
                    ChannelServices.RegisterChannel(tcpChannel);
                }
                // Returns a proxy for the object published on port 8085 under RDBManager. Creating
                // the proxy does not contact the server, so an unreachable server shows up only
                // when a member is first used.
                manager = (DBManager)Activator.GetObject(typeof(DBManager), "tcp://" + serverIP + ":8085/RDBManager", WellKnownObjectMode.SingleCall);
            }
            catch (Exception)
            {
            }
            // Null on an empty address or on any exception, since all exceptions are swallowed.
            return manager;
        }
        #endregion

        /// <summary>
        /// 获取配置文件中的所有服务器地址
        /// </summary>
        /// <param name="configFilePath">服务器地址配置文件</param>
        /// <returns>如果获取到任意一个地址，则返回String集合，否则返回null。</returns>
        private List<string> GetServerIPList(string configFilePath)
        {
            List<string> serverList = null;
            try
            {
                // A missing path or file returns null rather than throwing. The relative name
                // passed by InitMiniClientForm is resolved against the process's current
                // directory.
                if (string.IsNullOrEmpty(configFilePath) || (!File.Exists(configFilePath))) return null;
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(configFilePath);
                // Matches every Server element at any depth under a CDMSServerIP root element.
                XmlNodeList nodeList = xmlDoc.SelectNodes("/CDMSServerIP//Server");
                if (nodeList != null && nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        if (serverList == null)
                            serverList = new List<string>();
                        // Entries are trimmed, blank ones skipped and duplicates dropped; for
                        // example ' srv ' and 'srv' yield one entry, 'srv'.
                        if ((!serverList.Contains(node.InnerText.Trim())) && (!string.IsNullOrEmpty(node.InnerText.Trim())))
                        {
                            serverList.Add(node.InnerText.Trim());
                        }
                    }
                }
                // Read even when no Server element was found, so bIsRemotting is updated before a
                // null list is returned.
                System.Xml.XmlNode remotingNode = xmlDoc.SelectSingleNode("/CDMSServerIP//Remoting");
                if (remotingNode != null)
                {
                    // Compares case-insensitively with TRUE. Any other text clears the flag, and a
                    // missing element leaves it unchanged.
                    if (remotingNode.InnerText.Trim().ToUpper() == "TRUE") bIsRemotting = true;
                    else bIsRemotting = false;
                }
            }
            catch (Exception)
            {
                // Any load or XPath error yields null, which InitMiniClientForm treats the same as
                // having no servers.
                return null;
            }
            return serverList;
        }

        /// <summary>
        /// 根据服务器地址IP集合返回所有可用的数据库源
        /// </summary>
        /// <param name="serverIPList">服务器Ip列表</param>
        /// <returns>如果获取到任意一个数据库源，则返回DBSource集合，否则返回null。</returns>
        private List<DBSource> GetAllDBSources(List<string> serverIPList)
        {
            List<DBSource> DBList = null;
            try
            {
                // Null or empty input returns null. The result is also null when no server
                // supplies any source.
                if (serverIPList == null || serverIPList.Count <= 0) return null;
                DBManager manager;
                foreach (String ip in serverIPList)
                {
                    // Each server has its own try/catch, so an unreachable or failing server is
                    // skipped and the remaining addresses are still tried.
                    try
                    {
                    manager = GetDBManager(ip);
                    if (manager == null) continue;
                    if (bIsRemotting)
                    {
                    }
                    else
                    {

                        // When remoting is off, the source list is read once through the proxy and
                        // given to a new local DBManager; the rest of the loop uses that local
                        // manager.
                        manager = new DBManager(manager.DBSourceList);
                    }
                    if (manager == null || manager.DBSourceList == null || manager.DBSourceList.Count <= 0)
                    {
                        continue;
                    }
                    foreach (DBSource db in manager.DBSourceList)
                    {
                        if (DBList == null) DBList = new List<DBSource>();
                        // Duplicates across servers are dropped by DBSource equality, so a source
                        // listed by two servers appears once.
                        if (!DBList.Contains(db)) DBList.Add(db);
                    }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return DBList;
        }

        #region InitMiniClientForm
        /// <summary>
        /// 根据服务器地址，初始化树形结构数据库树
        /// </summary>
        private void InitMiniClientForm()
        {
            try
            {
                //1--创建Root节点
                TreeNode aveNode = new TreeNode(GlobalVariable.MELNOVOTitle);
                // The root node is tagged with its title string. TVSelectChanged recognises the
                // root by a string Tag, and TVBeforeExpand loads nothing for it.
                aveNode.Tag = GlobalVariable.MELNOVOTitle;
                aveNode.ImageIndex = 0; aveNode.SelectedImageIndex = 0;
                tvClient.Nodes.Add(aveNode);
                //初始化窗体类型
                if (oparationType == enMiniClientFormType.SelectDocs)
                {
                    this.Text = "选择文档";
                    btOpen.Text = "选择";
                    btToSelSystemFile.Visible = true;
                }
                else if (oparationType == enMiniClientFormType.Save)
                {
                    this.Text = "另存为";
                    btOpen.Text = "保存";
                    btToSelSystemFile.Visible = false;
                    // Save mode chooses a single target, so multi-selection is turned off here.
                    lvClient.MultiSelect = false;
                }
                //标题
                if (!string.IsNullOrEmpty(WindowTitle)) this.Text = WindowTitle;
                //2--根据服务器的IP获取数据库;
                List<string> serverIPList = null;
                List<DBSource> dbList = null;
                // Relative path, looked up in the current working directory rather than next to
                // the assembly.
                string configPath = "CDMS Explore.config";
                serverIPList = GetServerIPList(configPath);
                // With no servers or no sources only the root node remains. Exceptions are
                // swallowed, so any nodes added before a failure stay in the tree.
                if (serverIPList == null || serverIPList.Count <= 0) return;
                dbList = GetAllDBSources(serverIPList);
                if (dbList == null || dbList.Count <= 0) return;
                //3--Create the database Node
                foreach (DBSource db in dbList)
                {
                    // Each source node starts with a placeholder child so the tree shows an expand
                    // box. TVBeforeExpand recognises the placeholder by its null Tag and its text,
                    // and replaces it.
                    TreeNode dbNode = new TreeNode(db.ToString);
                    dbNode.Tag = db;
                    dbNode.ImageIndex = 1; dbNode.SelectedImageIndex = 1;
                    // Logged-in sources use icon 2 for both states; others keep icon 1.
                    if (db.IsLogin) dbNode.ImageIndex = dbNode.SelectedImageIndex = 2;
                    TreeNode tempNode = new TreeNode("正在加载子节点...");//2012-7-9 14:14:25
                    dbNode.Nodes.Add(tempNode);
                    aveNode.Nodes.Add(dbNode);
                }
                aveNode.Expand();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region InitMiniClientForm(List<DBSource>dbList)
        /// <summary>
        /// 根据服务器地址，初始化树形结构数据库树
        /// <para>2012-7-30 9:13:24</para>
        /// </summary>
        /// <param name="dbList">已连接的数据库</param>
        private void InitMiniClientForm(List<DBSource> dbList)
        {
            try
            {
                //1--创建Root节点
                TreeNode aveNode = new TreeNode(GlobalVariable.MELNOVOTitle);
                aveNode.Tag = GlobalVariable.MELNOVOTitle;
                aveNode.ImageIndex = 0; aveNode.SelectedImageIndex = 0;
                tvClient.Nodes.Add(aveNode);
                //初始化窗体类型
                if (oparationType == enMiniClientFormType.SelectDocs)
                {
                    this.Text = "选择文档";
                    btOpen.Text = "选择";
                    btToSelSystemFile.Visible = true;
                }
                else if (oparationType == enMiniClientFormType.Save)
                {
                    this.Text = "另存为";
                    btOpen.Text = "保存";
                    btToSelSystemFile.Visible = false;
                }
                //标题
                if (!string.IsNullOrEmpty(WindowTitle)) this.Text = WindowTitle;

                // With no sources only the root is shown. Unlike the parameterless overload, the
                // root is expanded before the source nodes are added, and Save mode does not
                // change MultiSelect here.
                if (dbList == null || dbList.Count <= 0) return;
                aveNode.Expand();
                foreach (DBSource db in dbList)
                {
                    TreeNode dbNode = new TreeNode(db.ToString);
                    dbNode.Tag = db;
                    dbNode.ImageIndex = 1; dbNode.SelectedImageIndex = 1;
                    if (db.IsLogin) dbNode.SelectedImageIndex = dbNode.ImageIndex = 2;
                    TreeNode tempNode = new TreeNode("正在加载子节点...");
                    dbNode.Nodes.Add(tempNode);
                    aveNode.Nodes.Add(dbNode);
                    //2012-7-23 16:36:30
                    if (db.IsLogin && db.LoginUser != null)
                    {
                        // Positioning runs while the tree is being built. The GotoObjectKeyWord
                        // keyword is tried first; the position saved in the user's configuration
                        // is used only when the keyword is empty or not found.
                        bool bFind = false;
                        //根据关键字定位工程
                        if (!string.IsNullOrEmpty(GotoObjectKeyWord))
                        {
                            if (GoToObjectByKeyWord(dbNode, GotoObjectKeyWord))//如果定位成功
                                bFind = true;
                        }
                        if (db.LoginUser.UserCFGList.Contains(enUserConfig.InitTVPosition.ToString())&&(!bFind))
                        {                 
                            // The saved entry is looked up by the enum name, and its SValue1 is
                            // used as the keyword to locate.
                            UserCfg enCFG = ((UserCfg)db.LoginUser.UserCFGList[enUserConfig.InitTVPosition.ToString()]);
                            if(enCFG!=null)
                            {
                                string KeyWord = enCFG.SValue1;
                                GoToObjectByKeyWord(dbNode, KeyWord);
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region TVSelectChanged
        /// <summary>
        /// 当TreeView的选中项目发生变化时，加载新的子节点到LV
        /// 2012年7月6日 ：Version2,LV不再加载工程类型的TreeNode，在
        /// 多选情况下，可以选择所有类型的工程，在单选情况下，不显示
        /// 版本文件。
        /// <para>2012.7.30-将加载文件资料和加载子节点功能分开</para>
        /// </summary>
        private void TVSelectChanged(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e == null || e.Node == null || e.Node.Tag == null) return;
                // Clears the list first, so it shows only the contents of the newly selected node.
                if (lvClient.Items.Count > 0) lvClient.Items.Clear();
                if (e.Node.Tag is DBSource)
                {
                    DBSource dataBase = (DBSource)e.Node.Tag;
                    // Loads the node's children first so the list can mirror them; for a data
                    // source this may show the login dialog. Passing null event args means the
                    // call cannot cancel anything.
                    TVBeforeExpand(e.Node, null);
                    if (e.Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode selNode in e.Node.Nodes)
                        {
                            // Items that mirror tree nodes are tagged with the TreeNode itself.
                            // OnOpen, OnLVMouseClick and OnLVMouseDBClick use that tag to tell
                            // navigation items from documents.
                            ListViewItem lvItem = new ListViewItem(selNode.Text);
                            lvItem.Tag = selNode;
                            lvItem.ImageIndex = selNode.ImageIndex;
                            lvClient.Items.Add(lvItem);
                        }
                    }
                }
                else if (e.Node.Tag is Project)
                {
                    Project selProject = (Project)e.Node.Tag;
                    TVBeforeExpand(e.Node, null);
                    if (e.Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode selNode in e.Node.Nodes)
                        {
                            ListViewItem lvItem = new ListViewItem(selNode.Text);
                            lvItem.Tag = selNode;
                            lvItem.ImageIndex = selNode.ImageIndex;
                            lvClient.Items.Add(lvItem);
                        }
                    }
                    // Documents are listed only in SelectDocs mode; in Save mode the list shows
                    // sub-projects only.
                    if (oparationType == enMiniClientFormType.SelectDocs)
                    {
                        if (selProject.O_type == enProjectType.CustomLogical && (!string.IsNullOrEmpty(selProject.SearchSQL)))
                        {
                            // A logical project whose query selects from cdms_doc reloads DocList
                            // from the query on every selection. Lowercasing and removing spaces
                            // lets SELECT * FROM CDMS_DOC match as select*fromcdms_doc.
                            string tempSql = selProject.SearchSQL.ToLower().Replace(" ", "");
                            if (tempSql.Contains("fromcdms_doc")) selProject.DocList = selProject.dBSource.SelectDoc(selProject.SearchSQL);
                        }
                        if (selProject.DocList != null && selProject.DocList.Count > 0)
                        {
                            foreach (Doc selDoc in selProject.DocList)
                            {
                                Doc tempDoc = selDoc;
                                // Documents without read right are skipped. The right is checked
                                // on the listed entry before any shortcut is resolved.
                                if (tempDoc.acceData != null && tempDoc.acceData.Right != null && (!tempDoc.acceData.Right.DFRead)) continue;
                                // A shortcut whose target did not load is skipped; otherwise the
                                // target document is listed in its place.
                                if (selDoc.O_shortDocID > 0 && selDoc.ShortCutDoc == null) continue; else if (selDoc.ShortCutDoc != null) tempDoc = selDoc.ShortCutDoc;
                                ListViewItem lvItem = new ListViewItem(tempDoc.ToString);
                                lvItem.Tag = tempDoc;
                                lvItem.ImageIndex = 4;
                                lvItem.StateImageIndex = 0;
                                lvClient.Items.Add(lvItem);
                                // Each version follows its document as a separate selectable item
                                // with the version icon.
                                if (tempDoc.DocVersionList != null && tempDoc.DocVersionList.Count > 0)
                                {
                                    foreach (Doc doc in tempDoc.DocVersionList)
                                    {
                                        ListViewItem versionLvItem = new ListViewItem(doc.ToString);
                                        versionLvItem.Tag = doc;
                                        versionLvItem.ImageIndex = 5;
                                        versionLvItem.StateImageIndex = 0;
                                        lvClient.Items.Add(versionLvItem);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (e.Node.Tag is string)//如果第一级为根节点，则只扩展其他功能性节点。
                {
                    // Root node: its children are mirrored into the list like any folder.
                    // TVBeforeExpand does nothing for a string tag, so the children are whatever
                    // the constructor or load added.
                    TVBeforeExpand(e.Node, null);
                    if (e.Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode selNode in e.Node.Nodes)
                        {
                            ListViewItem lvItem = new ListViewItem(selNode.Text);
                            lvItem.Tag = selNode;
                            lvItem.ImageIndex = selNode.ImageIndex;
                            lvClient.Items.Add(lvItem);
                        }
                    }
                }
                // Expands the node afterwards, except for a data source that is still not logged
                // in. Expanding it would raise BeforeExpand, which calls TVBeforeExpand and shows
                // the login dialog again.
                if (!(e.Node.Tag is DBSource) || ((DBSource)e.Node.Tag).IsLogin) e.Node.Expand();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region TVBeforeExpand
        /// <summary>
        /// 在当前的TreeNode扩展之前做的预加载数据-版本2
        /// <para>2012年7月6日 ：过滤工程类型的TreeNode，工程只显示文档节点；
        /// 同时，须提供一个将文件的子目录显示TreeNode</para>
        /// </summary>
        private void TVBeforeExpand(TreeNode node, TreeViewCancelEventArgs e)
        {
            try
            {
                // Nodes without a tag, such as placeholders, are ignored.
                if (node == null || node.Tag == null) return;
                //2012.7.28-2012.8.6将加载文件资料和加载子节点功能分开后，子节点的访问未优化处理
                if (node.Tag is DBSource)// 如果节点是数据库节点，扩展为项目节点
                {
                    DBSource dataBase = (DBSource)node.Tag;
                    //1--确认数据库已经注册，否则提示登录数据源
                    if (dataBase == null) return;
                    // Shows the login dialog modally. Whether the source is logged in afterwards
                    // decides the rest of this branch.
                    if (!dataBase.IsLogin)
                    {
                        using (fmLogin login = new fmLogin(dataBase,enLoginRole.USER))
                            login.ShowDialog();
                    }
                    if (dataBase.IsLogin)
                    {
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                        if (dataBase.RootLocalProjectList != null && dataBase.RootLocalProjectList.Count > 0)
                        {
                            //如果没有节点，或者节点数和数据源中节点数不吻合，则添加为空
                            if (node.Nodes.Count <= 0 || node.Nodes.Count < dataBase.RootLocalProjectList.Count
                                || (node.Nodes[0].Tag == null && node.Nodes[0].Text == "正在加载子节点..."))//2012-7-9
                            {
                                // Reloads when the node has no children, fewer children than root
                                // projects, or still holds the placeholder. InitTVDBSourceNode
                                // clears the node first; the logical and custom projects are then
                                // appended after the local ones.
                                InitTVDBSourceNode(node);
                            //逻辑类型工程加载
                            if(dataBase.RootGCustProjectList!=null&&dataBase.RootGCustProjectList.Count>0) 
                                InitTVLogicalDBSourceNode(node);
                            //自定义类型任务加载
                            if(dataBase.RootUCustProjectList!=null&&dataBase.RootUCustProjectList.Count>0) 
                                InitTVCustomDBSourceNode(node);
                            }
                        }
                        //如果查询的本地数据集合为Nothing，则数据为空表
                        else
                        {
                            // With no local root projects the node is emptied, and in that case
                            // the logical and custom project lists are not added.
                            node.Nodes.Clear();
                        }
                    }
                    else
                    {
                        // Login refused or failed: cancels the pending expansion when called from
                        // BeforeExpand, and collapses the node.
                        if (e != null)
                            e.Cancel = true;
                        node.Collapse();
                    }
                }
                else if (node.Tag is Project)//如果节点是项目或循环初始化修饰下级项目节点
                {
                    Project tempProject = (Project)node.Tag;
                    if (tempProject == null) return;
                    //列出逻辑项目的子项目
                    if (tempProject.O_type == enProjectType.CustomLogical && (!string.IsNullOrEmpty(tempProject.SearchSQL)))
                    {
                        // Same query test as in TVSelectChanged, but for sub-projects: a query
                        // over cdms_project replaces ChildProjectList each time this node is
                        // expanded or selected.
                        string tempSql = tempProject.SearchSQL.ToLower().Replace(" ", "");
                        if (tempSql.Contains("fromcdms_project")) tempProject.ChildProjectList = tempProject.dBSource.SelectProject(tempProject.SearchSQL);
                    }
                    if (tempProject.ChildProjectList != null && tempProject.ChildProjectList.Count > 0)
                    {
                        // Rebuilds on the same conditions as data-source nodes. A node already
                        // showing at least as many children as the list, with no placeholder
                        // first, is left unchanged.
                        if (node.Nodes.Count <= 0 || node.Nodes.Count < tempProject.ChildProjectList.Count
                            || (node.Nodes[0].Tag == null && node.Nodes[0].Text == "正在加载子节点..."))//2012-7-9
                        {
                            node.Nodes.Clear();
                            foreach (Project childProject in tempProject.ChildProjectList)
                            {
                                Project pro = childProject;
                                // A shortcut with no loaded target is skipped; a loaded one is
                                // shown as its target project.
                                if (childProject.O_shortno > 0 && childProject.ShortProject == null) continue;
                                else if (childProject.ShortProject != null) pro = childProject.ShortProject;
                                //添加权限
                                if (pro.acceData != null && pro.acceData.Right != null && (!pro.acceData.Right.PRead)) continue;//2012-09-06 按权限操作
                                //添加属性CanShow的处理
                                if (pro.AttrDataList != null && pro.AttrDataList.Count > 0 && (!pro.AttrDataList[0].CanShow)) continue;//不可见
                                // Projects without read right, or whose first attribute entry is
                                // marked not shown, were skipped above.
                                TreeNode cNode = new TreeNode(pro.ToString);
                                cNode.Tag = pro;
                                cNode.ImageIndex = 3; cNode.SelectedImageIndex = 3;
                                TreeNode dNode = new TreeNode("正在加载子节点...");//2012-7-9 14:14:55
                                // Only projects that have children get a placeholder, so leaf
                                // projects show no expand box.
                                if (pro.ChildProjectList != null && pro.ChildProjectList.Count > 0)
                                    cNode.Nodes.Add(dNode);
                                node.Nodes.Add(cNode);
                            }
                        }
                    }
                    else
                    {
                        // No child projects: any existing children, including a placeholder, are
                        // removed.
                        node.Nodes.Clear();
                    }
                }

            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region InitTvChild...
        /// <summary>
        /// 为数据库节点加载子节点工程
        /// <para>2012.8.6 未优化处理</para>
        /// </summary>
        private bool InitTVDBSourceNode(TreeNode dbNode)
        {
            try
            {
                //1--初始化变量等
                if (dbNode == null || dbNode.Tag == null || (!(dbNode.Tag is DBSource))) return false;
                DBSource selDataBase = (DBSource)dbNode.Tag;
                // Requires a logged-in source with a user. Otherwise returns false without
                // changing the node.
                if (selDataBase == null || (!selDataBase.IsLogin) || selDataBase.LoginUser == null) return false;
                // Clears first. This is why the logical and custom loaders, which only append,
                // must run after this one.
                dbNode.Nodes.Clear();
                if (selDataBase.RootLocalProjectList == null || selDataBase.RootLocalProjectList.Count <= 0) return true;
                foreach (Project pro in selDataBase.RootLocalProjectList)
                {
                    // Projects without read right, or whose first attribute entry is marked not
                    // shown, are left out.
                    if (pro.acceData != null && pro.acceData.Right != null && (!pro.acceData.Right.PRead)) continue;//2012-09-06 按权限操作
                    if (pro.AttrDataList != null && pro.AttrDataList.Count > 0 && (!pro.AttrDataList[0].CanShow)) continue;//不可见
                    TreeNode cNode = new TreeNode(pro.ToString);
                    cNode.ImageIndex = 3; cNode.SelectedImageIndex = 3;
                    cNode.Tag = pro;
                    TreeNode dNode = new TreeNode("正在加载子节点...");//2012-7-9
                    // Every root project gets a placeholder whether or not it has children, unlike
                    // sub-projects in TVBeforeExpand.
                    cNode.Nodes.Add(dNode);
                    dbNode.Nodes.Add(cNode);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 为数据库节点加载子节点工程
        /// <para>2012.8.6 未优化处理</para>
        /// </summary>
        private bool InitTVLogicalDBSourceNode(TreeNode dbNode)
        {
            try
            {
                //1--初始化变量等
                if (dbNode == null || dbNode.Tag == null || (!(dbNode.Tag is DBSource))) return false;
                DBSource selDataBase = (DBSource)dbNode.Tag;
                if (selDataBase == null || (!selDataBase.IsLogin) || selDataBase.LoginUser == null) return false;
                // Appends to the node without clearing. An empty list is still reported as
                // success.
                if (selDataBase.RootGCustProjectList == null || selDataBase.RootGCustProjectList.Count <= 0) return true;
                foreach (Project pro in selDataBase.RootGCustProjectList)
                {
                    if (pro.acceData != null && pro.acceData.Right != null && (!pro.acceData.Right.PRead)) continue;//2012-09-06 按权限操作
                    if (pro.AttrDataList != null && pro.AttrDataList.Count > 0 && (!pro.AttrDataList[0].CanShow)) continue;//不可见
                    TreeNode cNode = new TreeNode(pro.ToString);
                    // Icon 7 marks logical projects.
                    cNode.ImageIndex = 7; cNode.SelectedImageIndex = 7;
                    cNode.Tag = pro;
                    TreeNode dNode = new TreeNode("正在加载子节点...");//2012-7-9
                    cNode.Nodes.Add(dNode);
                    dbNode.Nodes.Add(cNode);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 为数据库节点加载子节点工程
        /// <para>2012.8.6 未优化处理</para>
        /// </summary>
        private bool InitTVCustomDBSourceNode(TreeNode dbNode)
        {
            try
            {
                //1--初始化变量等
                if (dbNode == null || dbNode.Tag == null || (!(dbNode.Tag is DBSource))) return false;
                DBSource selDataBase = (DBSource)dbNode.Tag;
                if (selDataBase == null || (!selDataBase.IsLogin) || selDataBase.LoginUser == null) return false;
                // Appends without clearing, like the logical loader. An empty list returns true.
                if (selDataBase.RootUCustProjectList == null || selDataBase.RootUCustProjectList.Count <= 0) return true;
                foreach (Project pro in selDataBase.RootUCustProjectList)
                {
                    if (pro.acceData != null && pro.acceData.Right != null && (!pro.acceData.Right.PRead)) continue;//2012-09-06 按权限操作
                    if (pro.AttrDataList != null && pro.AttrDataList.Count > 0 && (!pro.AttrDataList[0].CanShow)) continue;//不可见
                    TreeNode cNode = new TreeNode(pro.ToString);
                    // Icon 6 marks custom projects.
                    cNode.ImageIndex = 6; cNode.SelectedImageIndex = 6;
                    cNode.Tag = pro;
                    TreeNode dNode = new TreeNode("正在加载子节点...");//2012-7-9
                    cNode.Nodes.Add(dNode);
                    dbNode.Nodes.Add(cNode);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region OnLVMouseDBClick
        /// <summary>
        /// 在itemListview中ｍｏｕｓｅ左键双击事件
        /// <para>2012.8.6 未优化处理</para>
        /// </summary>
        private void OnLVMouseDBClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Hit-tests the click point, so a double-click on empty space does nothing.
                ListViewHitTestInfo info = lvClient.HitTest(e.Location);
                if (info == null || info.Item == null || info.Item.Tag == null) return;
                if (info.Item.Tag is TreeNode)
                {
                    TreeNode treeNode = (TreeNode)info.Item.Tag;
                    // Selecting the tree node raises AfterSelect, and TVSelectChanged then refills
                    // the list with that node's contents; this is how double-clicking moves down a
                    // level. The TreeView check ignores nodes already removed from the tree by a
                    // reload.
                    if (treeNode != null && treeNode.TreeView == tvClient) tvClient.SelectedNode = treeNode;
                }
                else if (info.Item.Tag is Doc)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region OnOpen(object sender, EventArgs e)
        /// <summary>
        /// 打开或者选择文件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void OnOpen(object sender, EventArgs e)
        {
            try
            {
                if (oparationType == enMiniClientFormType.SelectDocs)
                {
                    // With nothing selected the dialog stays open.
                    if (lvClient.SelectedItems.Count > 0)
                    {
                        foreach (ListViewItem lvItem in lvClient.SelectedItems)
                        {
                            if (lvItem.Tag != null && lvItem.Tag is Doc)
                            {
                                Doc doc = (Doc)lvItem.Tag;
                                if(doc!=null)
                                {
                                    // Appends to any earlier results. selDocs is reset only on
                                    // load and by the local-file button.
                                    if(selDocs==null)selDocs = new List<Doc>();
                                    selDocs.Add(doc);
                                }
                            }
                            else if (lvItem.Tag != null && lvItem.Tag is TreeNode)
                            {
                                TreeNode node = (TreeNode)lvItem.Tag;
                                if (node.Tag != null && node.Tag is Project)
                                {
                                    Project doc = (Project)node.Tag;
                                    if (doc != null)
                                    {
                                        if (selProjects == null) selProjects = new List<Project>();
                                        selProjects.Add(doc);
                                    }
                                }
                                else if (node.Tag != null && node.Tag is DBSource)
                                {
                                    if (selProjects == null) selProjects = new List<Project>();
                                    // A data-source item becomes a project through NewProject on
                                    // that source, so choosing a source still yields a Project.
                                    selProjects.Add(((DBSource)node.Tag).NewProject());
                                }
                            }
                        }
                    }
                    else { return; }
                }
                else if (oparationType == enMiniClientFormType.Save)
                {
                    if (lvClient.SelectedItems.Count > 0)
                    {
                        // In Save mode, a selected item that mirrors a tree node is a folder to
                        // open. Selecting it in the tree refills the list, and the dialog stays
                        // open.
                        if (lvClient.SelectedItems[0].Tag != null && lvClient.SelectedItems[0].Tag is TreeNode)
                        {
                            tvClient.SelectedNode = (TreeNode)lvClient.SelectedItems[0].Tag;
                            btOpen.Text = "保存";
                            return;
                        }
                        else if (tvClient.SelectedNode != null && tvClient.SelectedNode.Tag != null && tvClient.SelectedNode.Tag is Project)
                        {
                            
                            // Otherwise the save target is the project selected in the tree, not
                            // the list item.
                            if (selProjects == null) selProjects = new List<Project>();
                            selProjects.Add((Project)tvClient.SelectedNode.Tag);
                        }
                    }
                    else
                    {
                        // Nothing selected in the list: the tree's selected project is the target.
                        // If that node is not a project, nothing is added but the form still
                        // closes.
                        if (tvClient.SelectedNode != null && tvClient.SelectedNode.Tag != null && tvClient.SelectedNode.Tag is Project)
                        {
                            if (selProjects == null) selProjects = new List<Project>();
                            selProjects.Add((Project)tvClient.SelectedNode.Tag);
                        }
                    }
                }
                // Reached by every path that did not return early; closes the form and reports OK
                // in both modes.
                this.Close();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region OnTreeViewItemExpanding
        /// <summary>
        /// 当TreeView的节点展开时发生，用作子节点数据加载
        /// </summary>
        private void OnTreeViewItemExpanding(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e == null || e.Node == null || e.Node.Tag == null) return;
                // Passes the event args so TVBeforeExpand can cancel the expansion when login
                // fails. The root and other nodes expand without any loading.
                if (e.Node.Tag is DBSource)//如果节点是数据库节点，扩展为项目节点
                {
                    DBSource dataBase = (DBSource)e.Node.Tag;
                    TVBeforeExpand(e.Node, e);
                }
                else if (e.Node.Tag is Project)//如果节点是项目或循环初始化修饰下级项目节点
                {
                    Project tempProject = (Project)e.Node.Tag;
                    TVBeforeExpand(e.Node, e);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region OnLVMouseClick
        /// <summary>
        /// 当ListView触发Mouse单击时，发生
        /// </summary>
        private void OnLVMouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                ListViewHitTestInfo info = lvClient.HitTest(e.Location);
                if (info == null || info.Item == null || info.Item.Tag == null)
                {
                    // In Save mode the button text follows what OnOpen will do: save when nothing
                    // is hit, open when a folder item is hit. Clicking a document leaves the text
                    // unchanged.
                    if (oparationType == enMiniClientFormType.Save) btOpen.Text = "保存";
                    return;
                }
                if (info.Item.Tag is TreeNode)
                {
                    if (oparationType == enMiniClientFormType.Save) btOpen.Text = "打开";
                }
                else if (info.Item.Tag is Doc)
                {

                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region OnMiniClientLoad
        /// <summary>
        /// 当窗体加载时，创建数据库列表树
        /// </summary>
        private void OnMiniClientLoad(object sender, EventArgs e)
        {
            try
            {
                // Clears results from any earlier use before the dialog is shown.
                selDoc = null; selDocs = null; selProject = null; selProjects = null;
                // Builds the tree only if a constructor has not done so already. For the
                // list-based constructors dbsList may be null, which gives just the root node.
                if (tvClient.Nodes.Count <= 0) InitMiniClientForm(dbsList);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region OnToSelISOFile
        /// <summary>
        /// 放弃在数据源中选择，清空选择结果并以Abort关闭窗体，以便改为选择本地文件
        /// <para>2012-7-12</para>
        /// </summary>

        private void btToSelSystemFile_Click(object sender, EventArgs e)
        {
            try
            {
                selDoc = null; selDocs = null; selProject = null; selProjects = null;
                // The designer gives this button DialogResult Ignore, which the button applies
                // before raising Click. This handler then replaces it with Abort, the value the
                // caller sees.
                this.DialogResult = DialogResult.Abort;
                this.Visible = false;
                Close();
            }
            catch
            {
            }
        }
        #endregion
        #region GotoProject
        /// <summary>
        /// 根据文档ID、名称、编号等关键字，定位文档在工程中的位置
        /// <para>2012-7-13</para>
        /// </summary>
        /// <param name="dbsNode">当前DBSourceNode</param>
        /// <param name="keyWord">关键字</param>
        /// <returns>成功返回true，反之false</returns>
        private bool GoToObjectByKeyWord(TreeNode dbsNode, string keyWord)
        {
            try
            {
                if (dbsNode == null || dbsNode.Tag == null || !(dbsNode.Tag is DBSource) ||string.IsNullOrEmpty(keyWord)) return false;
                // Expanding the source node raises BeforeExpand, which loads its root projects and
                // may show the login dialog.
                dbsNode.Expand();//展开数据源节点，加载工程
                DBSource dbs = dbsNode.Tag as DBSource;
                // Only a Project result can be located; documents and other objects return false.
                object obj = dbs.GetObjectByKeyWord(keyWord);
                if (obj == null || !(obj is Project)) return false;
                Project proj = obj as Project;
                List<Project> projectList = new List<Project>();
                // Builds the chain from the found project up through ParentProject to its
                // top-level project, for example [C, B, A] for A > B > C.
                for (Project speProject = proj; speProject != null; speProject = speProject.ParentProject ) projectList.Add(speProject);
                // Walks the chain from the top down. A is found and expanded so that B's node
                // exists, then B in the same way; finally C at index 0 is selected, which raises
                // TVSelectChanged to fill the list.
                for (int index = projectList.Count - 1; index >= 0; index = index - 1)
                {
                    Project selProj = projectList[index];
                    TreeNode node = GetObjectsTreeNode(selProj);
                    // A node missing at any level, for example one filtered out by rights or
                    // visibility, stops the walk and returns false.
                    if (node == null) return false;//如果定位工程失败，则停止
                    if(index==0){
                        tvClient.SelectedNode = node;
                        break;
                    }
                    node.Expand();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and reported as not found.
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 根据工程或者对象，获得TreeNode树的当前位置
        /// <para>2012-7-13</para>
        /// </summary>
        /// <param name="obj">工程或者其他</param>
        /// <returns>对应的TreeNode</returns>
        private TreeNode GetObjectsTreeNode(object obj)
        {
            try
            {
                if (obj == null || tvClient.Nodes.Count <= 0) return null;
                foreach (TreeNode dbsNode in tvClient.Nodes)
                {
                    // Compares tags by reference, so only the same Project instance held in the
                    // tree matches.
                    if (dbsNode.Tag == obj) { 
                        return dbsNode; }
                    // Depth-first search over nodes that already exist. Unloaded branches are not
                    // visited, which is why GoToObjectByKeyWord expands each ancestor first.
                    TreeNode speNode = GetObjectsTreeNodeAfterNode(dbsNode, obj);
                    if (speNode != null) return speNode;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
            return null;
        }
        /// <summary>
        /// 根据工程或者对象，获得TreeNode子树中的当前位置
        /// <para>2012-7-13</para>
        /// </summary>
        /// <param name="obj">工程或者其他</param>
        /// <returns>对应的TreeNode</returns>
        private TreeNode GetObjectsTreeNodeAfterNode(TreeNode node, object obj)
        {
            if (obj == null || node == null || node.Nodes == null || node.Nodes.Count<=0) return null;
            foreach (TreeNode speNode in node.Nodes)
            {
                // Recursive depth-first search that returns the first match in tree order.
                if (speNode.Tag == obj) return speNode;
                TreeNode cNode = GetObjectsTreeNodeAfterNode(speNode, obj);
                if (cNode != null) return cNode;
            }
            return null;
        }
        #endregion
        #region OnFormClose(object sender, FormClosingEventArgs e)
        /// <summary>
        /// 当窗体关闭时触发
        /// 2012-07-13
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void OnFormClose(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Runs on every close, including Cancel and the local-file button. It stores the
                // tree's current project, which need not be the chosen one.
                TreeNode node = tvClient.SelectedNode;
                if (node != null && node.Tag != null && node.Tag is Project)
                {
                    Project enSelProject = node.Tag as Project;
                    DBSource dataBase = enSelProject.dBSource;
                    //更新数据源上用户定义定位信息，将加载数据位置设定为修改后的位置
                    if (dataBase != null && dataBase.LoginUser != null)
                    {
                        // Saves the project's keyword as the user's initial tree position and
                        // writes it back with Modify. InitMiniClientForm(List<DBSource>) reads
                        // this setting to reopen at the same project next time.
                        dataBase.LoginUser.SetUserConfig(enUserConfig.InitTVPosition, enSelProject.KeyWord);
                        dataBase.LoginUser.Modify();
                    }

                }
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// 设置或者返回 选择本地文件按钮的启用状态
        /// </summary>
        public bool EnableSelSystemFile
        {
            // Controls only the enabled state. Visibility is set by InitMiniClientForm from the
            // form type.
            get { return btToSelSystemFile.Enabled; }
            set { btToSelSystemFile.Enabled = value; }
        }
        #region OnTreeViewExpanded
        private void OnTreeViewExpanded(object sender, TreeViewEventArgs e)
        {

        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OracleClient;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Dialog that saves a search SQL string either onto an existing search node or as a new search
    /// node under a selected folder, then asks the host app to refresh its data source and open the
    /// saved node.
    /// </summary>
    public class SaveAsForm : Form
    {
        private MELNOVO.CDMS.Server.DBSource dbs = null;
        private MELNOVO.CDMS.Server.Project selProject = null;

        /// <summary>
        /// Held unchanged for the dialog's lifetime; every save path writes this same string into
        /// SearchSQL.
        /// </summary>
        private string strSQL = "";
        /// <summary>
        /// Indexes into imageListSearchProject: 0 and 1 are search icons, 2 a folder, 3 the root
        /// folder icon used for the three project-type roots.
        /// </summary>
        private int iProjectImage = 2;
        private int iProjectRootImage = 3;

        public SaveAsForm(DBSource db, string sql)
        {
            InitializeComponent();
            dbs = db;
            strSQL = sql;
            InitializeSearchProjectTree();
        }

        /// <summary>
        /// Builds five fixed roots, then one level of child nodes per root list. Deeper levels are
        /// filled lazily in OnClickTreeView, so any node with children gets a single placeholder
        /// child that keeps the expand glyph visible. Returns with an empty tree when dbs is null;
        /// any exception leaves whatever was already added.
        /// </summary>
        public void InitializeSearchProjectTree()
        {
            try
            {
                if (null == dbs)
                    return;

                // BTOK_Click and OnClickTreeView recognise these two roots by their exact text, so
                // renaming them here breaks saving at the root.
                TreeNode tnGlobalSearch = new TreeNode("全局查询");
                tnGlobalSearch.ImageIndex = 1;
                TreeNode tnUserSearch = new TreeNode("个人查询");
                tnUserSearch.ImageIndex = 1;
                TreeNode tnProjectRoot = new TreeNode("项目");
                tnProjectRoot.ImageIndex = iProjectRootImage;
                TreeNode tnCatalogRoot = new TreeNode("逻辑目录");
                tnCatalogRoot.ImageIndex = iProjectRootImage;
                TreeNode tnWorkSpaceRoot = new TreeNode("个人工作台");
                tnWorkSpaceRoot.ImageIndex = iProjectRootImage;
                this.searchProjectTree.Nodes.Add(tnProjectRoot);
                this.searchProjectTree.Nodes.Add(tnWorkSpaceRoot);
                this.searchProjectTree.Nodes.Add(tnCatalogRoot);
                this.searchProjectTree.Nodes.Add(tnGlobalSearch);
                this.searchProjectTree.Nodes.Add(tnUserSearch);
                #region 加载项目具体节点信息

                #region 全局查询 : 类型 6
                if (null != dbs.RootGSchProjectList && dbs.RootGSchProjectList.Count > 0)
                {
                    foreach (Project p in dbs.RootGSchProjectList)
                    {
                        TreeNode tempNode = new TreeNode(p.Code);
                        tempNode.ImageIndex = 0;
                        tempNode.Tag = p;
                        tnGlobalSearch.Nodes.Add(tempNode);
                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                        {
                            // This exact text is matched in OnClickTreeView to find and remove the
                            // placeholder; both strings must stay identical.
                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                            tempLoadNode.ImageIndex = 0;
                            tempNode.Nodes.Add(tempLoadNode);
                        }
                    }
                }

                #endregion
                #region 个人查询 : 类型 7
                if (null != dbs.RootUSchProjectList && dbs.RootUSchProjectList.Count > 0)
                {
                    foreach (Project p in dbs.RootUSchProjectList)
                    {
                        TreeNode tempNode = new TreeNode(p.Code);
                        tempNode.ImageIndex = 0;
                        tempNode.Tag = p;
                        tnUserSearch.Nodes.Add(tempNode);
                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                        {
                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                            tempLoadNode.ImageIndex = 0;
                            tempNode.Nodes.Add(tempLoadNode);
                        }
                    }
                }
                #endregion
                #region 项目
                if (null != dbs.RootLocalProjectList && dbs.RootLocalProjectList.Count > 0)
                {
                    foreach (Project p in dbs.RootLocalProjectList)
                    {
                        TreeNode tempNode = new TreeNode(p.Code);
                        tempNode.SelectedImageIndex = tempNode.ImageIndex = iProjectImage;
                        tempNode.Tag = p;
                        tnProjectRoot.Nodes.Add(tempNode);
                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                        {
                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                            tempLoadNode.ImageIndex = iProjectImage;
                            tempNode.Nodes.Add(tempLoadNode);
                        }
                    }
                }
                #endregion
                #region 逻辑目录
                if (null != dbs.RootGCustProjectList && dbs.RootGCustProjectList.Count > 0)
                {
                    foreach (Project p in dbs.RootGCustProjectList)
                    {
                        TreeNode tempNode = new TreeNode(p.Code);
                        tempNode.SelectedImageIndex = tempNode.ImageIndex = iProjectImage;
                        tempNode.Tag = p;
                        tnCatalogRoot.Nodes.Add(tempNode);
                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                        {
                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                            tempLoadNode.ImageIndex = iProjectImage;
                            tempNode.Nodes.Add(tempLoadNode);
                        }
                    }
                }
                #endregion
                #region 个人工作台
                if (null != dbs.RootUCustProjectList && dbs.RootUCustProjectList.Count > 0)
                {
                    foreach (Project p in dbs.RootUCustProjectList)
                    {
                        TreeNode tempNode = new TreeNode(p.Code);
                        tempNode.SelectedImageIndex = tempNode.ImageIndex = iProjectImage;
                        tempNode.Tag = p;
                        tnWorkSpaceRoot.Nodes.Add(tempNode);
                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                        {
                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                            tempLoadNode.ImageIndex = iProjectImage;
                            tempNode.Nodes.Add(tempLoadNode);
                        }
                    }
                }
                #endregion
                #endregion
            }
            catch (System.Exception /*ex*/)
            {
                return;
            }
        }

        private void BTOK_Click(object sender, EventArgs e)
        {
            try
            {
                Project curProject = null;
                #region 当选择项目类型的节点，无论是否创建新的文件夹，都采用新的保存位置
                // A Project node was clicked. With the checkbox set, the query goes into a child
                // of that node; otherwise it overwrites the node's own SQL. A bare root node
                // leaves selProject null and falls to the else branch.
                if (null != selProject && null != dbs)
                {
                    if (checkBoxAddChild.Checked == true)
                    {
                        if ( ! (newSearchChildName.Text.Trim().Length > 0))
                        {
                            MessageBox.Show("需要创建子查询目录,请输入子目录名称!");
                            return;
                        }

                        Project oldProject = null;
                        bool bFindOldProject = false;
                        if (null != selProject.ChildProjectList && selProject.ChildProjectList.Count > 0)
                        {
                            foreach (Project p in selProject.ChildProjectList)
                            {
                                // Name match is case-insensitive and trimmed on the typed side
                                // only, so "abc " and "ABC" both hit the same existing child.
                                if (p.O_projectname.ToLower() == newSearchChildName.Text.Trim().ToLower() )
                                {
                                    bFindOldProject = true;
                                    oldProject = p;
                                    break;
                                }
                            }
                        }

                        if (bFindOldProject == true && null!=oldProject)
                        {
                            if (MessageBox.Show("已存在代码为 : " + newSearchChildName.Text + " 的节点,是否覆盖原有节点?", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                                return;
                            curProject = oldProject;
                        }
                        else
                        {
                            // The untrimmed text is passed here, so surrounding spaces are kept in
                            // the new node's name even though the emptiness and duplicate checks
                            // used the trimmed form.
                            curProject = selProject.NewProject(newSearchChildName.Text, "");
                        }

                        if (null != curProject)
                        {
                            // A child under a non-search folder (project, catalog, workspace) is
                            // forced to GSearch; under a search node it inherits GSearch or
                            // USearch from the parent.
                            curProject.O_type = (selProject.O_type == enProjectType.GSearch || selProject.O_type == enProjectType.USearch) ? selProject.O_type : enProjectType.GSearch;
                            curProject.SearchSQL = strSQL;
                            curProject.Modify();
                        }
                    }
                    else
                    {
                        // Reached only for GSearch/USearch nodes, because OnClickTreeView forces
                        // the checkbox on and disables it for every other project type.
                        if (MessageBox.Show("您选择保存的对象已存在,是否覆盖该对象?", GlobalVariable.FormTitle, MessageBoxButtons.YesNo) == DialogResult.No)
                            return; 
                        selProject.SearchSQL = strSQL;
                        selProject.Modify();
                    }
                }
                #endregion
                else
                {
                    TreeNode curSelNode = searchProjectTree.SelectedNode;
                    if (null == curSelNode)
                    {
                        MessageBox.Show("请选择保存查询的位置!");
                        return;
                    }

                    if ( ! (newSearchChildName.Text.Trim().Length > 0))
                    {
                        MessageBox.Show("请输入需要创建的查询节点名称!");
                        return;
                    }

                    // A throwaway parent created only so NewProject can be called on it; the new
                    // search becomes a root entry and is appended to the matching root list by
                    // hand.
                    Project rootProject = dbs.NewProject();
                    if (null == rootProject)
                    {
                        MessageBox.Show("创建查询节点失败!");
                        return;
                    }

                    // Only the two search roots produce a save here; any other selected node falls
                    // through with curProject null, so nothing is saved and no callback runs.
                    if (curSelNode.Text == "全局查询")
                    {
                        curProject = rootProject.NewProject(newSearchChildName.Text, "");
                        if (null != curProject)
                        {
                            curProject.O_type = enProjectType.GSearch;
                            curProject.SearchSQL = strSQL;
                            curProject.Modify();

                            // Appended to the in-memory root list so the host sees the new root
                            // without reloading; skipped if the list was never loaded.
                            if (null != curProject.dBSource.RootGSchProjectList)
                                curProject.dBSource.RootGSchProjectList.Add(curProject);
                        }
                    }
                    else if (curSelNode.Text == "个人查询")
                    {
                        curProject = rootProject.NewProject(newSearchChildName.Text, "");
                        if (null != curProject)
                        {
                            curProject.O_type = enProjectType.USearch;
                            curProject.SearchSQL = strSQL;
                            curProject.Modify();

                            if (null != curProject.dBSource.RootUSchProjectList)
                                curProject.dBSource.RootUSchProjectList.Add(curProject);
                        }
                    }
                }

         
                //更新searchProjectTree树结构：
                if (null != curProject && ExMenu.callTheApp != null)
                {
                    // Two calls in this order: first the host refreshes the data source, then the
                    // same param object, retyped to ProjectOpen with pList holding the saved node,
                    // opens it.
                    CallBackParam param = new CallBackParam();
                    param.Caller = this;
                    param.callType = enCallBackType.UpdateDBSource;
                    param.dbs = curProject.dBSource;
                      
                    CallBackResult result;
                    ExMenu.callTheApp(param, out  result);

                    param.callType = enCallBackType.ProjectOpen;
                    param.dbs = curProject.dBSource;
                    if (null == param.pList)
                        param.pList = new List<Project>();
                    param.pList.Add(curProject);
                    ExMenu.callTheApp(param, out  result);

                         
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalVariable.FormTitle);
            }
        }

        private void BTCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Selection logic runs on mouse click, and OnSelectTreeView runs it for a node selected
        /// any other way, such as by keyboard. Every click first re-enables OK and clears
        /// selProject, so a previous selection never carries over.
        /// </summary>
        private void OnClickTreeView(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender is TreeView)
                {
                    TreeViewHitTestInfo treeHitInfo = searchProjectTree.HitTest(e.Location);
                    if (null == treeHitInfo)
                        return;

                    if ( null != treeHitInfo.Node )
                    {
                        BTOK.Enabled = true;
                        checkBoxAddChild.Enabled = true;
                        selProject = null;
                         
                        if (treeHitInfo.Node.Tag is Project)
                        {
                            
                            Project hitProject = (Project)treeHitInfo.Node.Tag;
                            if (null == hitProject)
                                return;

                            selProject = hitProject;
                            // Non-search folders can only receive a new child search, so the
                            // checkbox is locked on; search nodes default to overwriting
                            // themselves.
                            if (hitProject.O_type != enProjectType.GSearch && hitProject.O_type != enProjectType.USearch)
                            {
                                checkBoxAddChild.Checked = true;
                                checkBoxAddChild.Enabled = false;
                              
                                newSearchChildName.Enabled = true;
                            }
                            else
                            {
                                checkBoxAddChild.Checked = false;
                                newSearchChildName.Enabled = false;
                            }
                            
                            if (null != hitProject.ChildProjectList && hitProject.ChildProjectList.Count > 0)
                            {
                                // Expanding lazily: remove the placeholder, then populate only if
                                // no real children remain, so a second click does not duplicate
                                // children.
                                if (null != treeHitInfo.Node.FirstNode && treeHitInfo.Node.FirstNode.Text == "正在加载子节点.....")
                                {
                                    treeHitInfo.Node.FirstNode.Remove();
                                }

                                if ( ! (treeHitInfo.Node.Nodes.Count > 0))
                                {
                                    foreach (Project p in hitProject.ChildProjectList)
                                    {
                                        TreeNode tempNode = new TreeNode(p.Code);
                                        // Search children get icon 0, folders icon 2, matching the
                                        // image list indexes.
                                        tempNode.ImageIndex = tempNode.SelectedImageIndex = (p.O_type == enProjectType.GSearch || p.O_type == enProjectType.USearch) ? 0:iProjectImage;
                                        tempNode.Tag = p;
                                        treeHitInfo.Node.Nodes.Add(tempNode);

                                        if (null != p.ChildProjectList && p.ChildProjectList.Count > 0)
                                        {
                                            TreeNode tempLoadNode = new TreeNode("正在加载子节点.....");
                                            tempLoadNode.ImageIndex = 0;
                                            tempNode.Nodes.Add(tempLoadNode);
                                        }
                                    }
                                }
                            }
                        }
                        else if (treeHitInfo.Node.Text.ToLower() == "全局查询" || treeHitInfo.Node.Text.ToLower() == "个人查询")
                        {
                            checkBoxAddChild.Checked = true;
                            newSearchChildName.Enabled = true;
                        }
                        else
                        {
                            checkBoxAddChild.Checked = false;
                            newSearchChildName.Enabled = false;
                            BTOK.Enabled = false;
                            checkBoxAddChild.Enabled = false;
                        }
                    }
                }
            }
            catch (System.Exception /*ex*/)
            {
            	
            }
        }

        /// <summary>
        /// A node selected other than by mouse is handled as a click on it, so selProject and the
        /// buttons follow the highlighted node.
        /// </summary>
        private void OnSelectTreeView(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.ByMouse)
                OnClickTreeView(sender, new MouseEventArgs(MouseButtons.None, 0, e.Node.Bounds.X + 1, e.Node.Bounds.Y + 1, 0));
        }

        /// <summary>
        /// 只对在非文件目录情况下选择保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckNewChildChanged(object sender, EventArgs e)
        {
            if (checkBoxAddChild.Checked == true)
            {
                newSearchChildName.Enabled = true;
            }
            else
            {
                // Unticking is refused when no Project is selected: with a root selected a new
                // child name is the only way to save, so the box is turned back on.
                if (null != selProject)
                    newSearchChildName.Enabled = false;
                else
                {
                    newSearchChildName.Enabled = true;
                    checkBoxAddChild.Checked = true;
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveAsForm));
            this.tabSavePage = new System.Windows.Forms.TabPage();
            this.newSearchChildName = new System.Windows.Forms.TextBox();
            this.checkBoxAddChild = new System.Windows.Forms.CheckBox();
            this.searchProjectTree = new System.Windows.Forms.TreeView();
            this.imageListSearchProject = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.BTOK = new System.Windows.Forms.Button();
            this.BTCancel = new System.Windows.Forms.Button();
            this.tabSavePage.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabSavePage
            // 
            this.tabSavePage.Controls.Add(this.newSearchChildName);
            this.tabSavePage.Controls.Add(this.checkBoxAddChild);
            this.tabSavePage.Controls.Add(this.searchProjectTree);
            this.tabSavePage.Location = new System.Drawing.Point(4, 21);
            this.tabSavePage.Name = "tabSavePage";
            this.tabSavePage.Padding = new System.Windows.Forms.Padding(3);
            this.tabSavePage.Size = new System.Drawing.Size(398, 341);
            this.tabSavePage.TabIndex = 0;
            this.tabSavePage.Text = "选择保存位置";
            this.tabSavePage.UseVisualStyleBackColor = true;
            // 
            // newSearchChildName
            // 
            this.newSearchChildName.Location = new System.Drawing.Point(160, 308);
            this.newSearchChildName.Name = "newSearchChildName";
            this.newSearchChildName.Size = new System.Drawing.Size(226, 21);
            this.newSearchChildName.TabIndex = 2;
            // 
            // checkBoxAddChild
            // 
            this.checkBoxAddChild.AutoSize = true;
            this.checkBoxAddChild.Location = new System.Drawing.Point(7, 311);
            this.checkBoxAddChild.Name = "checkBoxAddChild";
            this.checkBoxAddChild.Size = new System.Drawing.Size(156, 16);
            this.checkBoxAddChild.TabIndex = 1;
            this.checkBoxAddChild.Text = "在选中节点新建子目录：";
            this.checkBoxAddChild.UseVisualStyleBackColor = true;
            this.checkBoxAddChild.CheckedChanged += new System.EventHandler(this.OnCheckNewChildChanged);
            // 
            // searchProjectTree
            // 
            this.searchProjectTree.HideSelection = false;
            this.searchProjectTree.ImageIndex = 0;
            this.searchProjectTree.ImageList = this.imageListSearchProject;
            this.searchProjectTree.Location = new System.Drawing.Point(7, 12);
            this.searchProjectTree.Name = "searchProjectTree";
            this.searchProjectTree.SelectedImageIndex = 0;
            this.searchProjectTree.Size = new System.Drawing.Size(380, 286);
            this.searchProjectTree.TabIndex = 0;
            this.searchProjectTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnClickTreeView);
            this.searchProjectTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnSelectTreeView);
            // 
            // imageListSearchProject
            // 
            this.imageListSearchProject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSearchProject.ImageStream")));
            this.imageListSearchProject.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSearchProject.Images.SetKeyName(0, "查询2.ico");
            this.imageListSearchProject.Images.SetKeyName(1, "查询2.ico");
            this.imageListSearchProject.Images.SetKeyName(2, "文件夹3.ico");
            this.imageListSearchProject.Images.SetKeyName(3, "文件夹.ico");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSavePage);
            this.tabControl1.Location = new System.Drawing.Point(7, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(406, 366);
            this.tabControl1.TabIndex = 0;
            // 
            // BTOK
            // 
            this.BTOK.Location = new System.Drawing.Point(259, 381);
            this.BTOK.Name = "BTOK";
            this.BTOK.Size = new System.Drawing.Size(72, 27);
            this.BTOK.TabIndex = 1;
            this.BTOK.Text = "保存";
            this.BTOK.UseVisualStyleBackColor = true;
            this.BTOK.Click += new System.EventHandler(this.BTOK_Click);
            // 
            // BTCancel
            // 
            this.BTCancel.Location = new System.Drawing.Point(341, 381);
            this.BTCancel.Name = "BTCancel";
            this.BTCancel.Size = new System.Drawing.Size(72, 27);
            this.BTCancel.TabIndex = 2;
            this.BTCancel.Text = "取消";
            this.BTCancel.UseVisualStyleBackColor = true;
            this.BTCancel.Click += new System.EventHandler(this.BTCancel_Click);
            // 
            // SaveAsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 416);
            this.Controls.Add(this.BTCancel);
            this.Controls.Add(this.BTOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SaveAsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "保存搜索条件";
            this.tabSavePage.ResumeLayout(false);
            this.tabSavePage.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabSavePage;
        private System.Windows.Forms.TreeView searchProjectTree;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Button BTOK;
        private System.Windows.Forms.Button BTCancel;
        private System.Windows.Forms.TextBox newSearchChildName;
        private System.Windows.Forms.CheckBox checkBoxAddChild;
        private System.Windows.Forms.ImageList imageListSearchProject;

    }
}

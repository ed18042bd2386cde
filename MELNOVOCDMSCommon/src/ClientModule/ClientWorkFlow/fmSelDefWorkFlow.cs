/*
 * Lets the user pick one workflow template from a tree and returns it through selDefWorkFlow with
 * DialogResult.OK. The constructor keeps only the DBSource templates that
 * Server.CDMS.IsDefnWorkFlowNeedShow accepts for the optional object list, and stores them in
 * dicDefWF keyed by description. Each description is read as a path: its "__" segments become
 * folder nodes, and its last segment becomes a leaf whose Tag holds the full description. The OK
 * button and double-click both map the chosen leaf's Tag back through dicDefWF. If filling leaves
 * exactly one top-level node, the constructor runs the OK handler itself, which confirms silently
 * when that node is a leaf.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.ClientModule.ClientWorkFlow
{
    /// <summary>
    /// 选择流程模板窗口
    /// </summary>
    public class fmSelDefWorkFlow : Form
    {
        /// <summary>
        /// Template list, IsLogin and the visibility filter all come from this source.
        /// </summary>
        private DBSource dbs;
        /// <summary>
        /// 选择的模板
        /// </summary>
        public DefWorkFlow selDefWorkFlow = null;
        /// <summary>
        /// 需要判断的工作包（文档材料包或项目材材料包，多个）
        /// </summary>
        private List<object> needWorkFlowObjectList = null;

        //树生图片索引
        private int iDirImageIndex = 0;
        /// <summary>
        /// Leaf nodes use this index for both the normal and the selected icon, so a template never
        /// changes icon when selected.
        /// </summary>
        private int iFileImageIndex = 1;
        /// <summary>
        /// Shown only while a folder node is selected; the order of the indexes follows the image
        /// keys set in InitializeComponent.
        /// </summary>
        private int iDirOpenImageIndex = 2;
        //记录流程模板描述对应的流程模板
        private Dictionary<string,DefWorkFlow> dicDefWF = new Dictionary<string,DefWorkFlow>();
        //判断是否是在fmSelDefWorkFlow载入时调用
        private bool m_bFromFormLoad = false;

        /// <summary>
        /// No object list is passed here, so the filter receives null for needWorkFlowObjectList.
        /// </summary>
        public fmSelDefWorkFlow(DBSource db)
        {
            InitializeComponent(); 
            dbs = db;
            // Must come after InitializeComponent and the field assignments, because it fills
            // tvdefWorkFlowList and may close the form through btOK_Click.
            SetFormData();
        }

        public fmSelDefWorkFlow(DBSource db, List<object> prjOrDocList)
        {
            InitializeComponent();
            dbs = db;
            needWorkFlowObjectList = prjOrDocList;
            SetFormData();
        }

        /// <summary>
        /// Fills the tree with templates that pass IsDefnWorkFlowNeedShow. Returns with an empty
        /// tree when not logged in or the list is empty.
        /// </summary>
        private void SetFormData()
        {
            try
            {
                // Returning here leaves the tree empty, so the auto-start check below never runs.
                if (null == dbs || !dbs.IsLogin || dbs.AllDefWorkFlowList == null || dbs.AllDefWorkFlowList.Count <= 0)
                    return;
                dicDefWF.Clear();
                foreach (DefWorkFlow wf in dbs.AllDefWorkFlowList)
                {
                    if (!Server.CDMS.IsDefnWorkFlowNeedShow(wf, needWorkFlowObjectList))
                        continue;

                    // When two templates share a description, the first one is kept in the
                    // dictionary. Both still get a leaf, and both leaves resolve to that first
                    // template.
                    if (!(dicDefWF.ContainsKey(wf.O_Description)))
                        dicDefWF.Add(wf.O_Description, wf);
                    AddFileToTreeView(wf.O_Description);
                }

                //若符合条件的流程模板只有一个时，直接启动他
                if (tvdefWorkFlowList.Nodes.Count == 1)
                {
                    // btOK_Click reads SelectedNode, so the node must be selected first. If this
                    // single node is a folder, its Tag is "" and btOK_Click returns without
                    // choosing anything.
                    tvdefWorkFlowList.SelectedNode = tvdefWorkFlowList.Nodes[0];
                    m_bFromFormLoad = true;
                    btOK_Click(null, null);
                    m_bFromFormLoad = false;
                }


            }
            catch (System.Exception ex)
            {
                // Any exception is only logged, and whatever nodes were already added stay in the
                // tree.
                Server.CDMS.Write(ex.ToString());
            }
        }
        /// <summary>
        /// 若含有子目录，根据路径最后的文件名和路径名加载
        /// </summary>
        /// <param name="filePath">根据__来分段，节点加载顺序从左往右，最后一段为实际文件，其余为文件夹</param>
        private TreeNode AddFileToTreeView(string filePath)
        {
            try
            {

                if (string.IsNullOrEmpty(filePath))
                    return null;
                // Parent path of the file: "A__B__T" becomes "A__B". Without "__" it is the whole
                // string, and since no node has that text yet, the file goes to the top level.
                string newFilePath = filePath.Substring(0, filePath.LastIndexOf("__") > 0 ? filePath.LastIndexOf("__") : filePath.Length);
                string[] pathLevels = null;
                string str = "__";
                string[] strArray = new string[] { str };
                // RemoveEmptyEntries makes "A____T" behave like "A__T", while newFilePath keeps
                // the doubled separator.
                pathLevels = filePath.Split(strArray, StringSplitOptions.RemoveEmptyEntries);
                // A description made only of separators, such as "____", splits into nothing; the
                // method then returns null and no leaf is added.
                if (pathLevels != null && pathLevels.Length > 0)
                {
                    int i = 0;
                    // Walks every segment except the last, creating each missing folder under its
                    // parent. Example "A__B__T": i = 0 checks "__A" and adds A at top level; i = 1
                    // checks "__A__B" and adds B under A.
                    while (i < pathLevels.Length - 1)
                    {
                        string dirName = pathLevels[i];

                        string tempParentPath = "";
                        // Rebuilds the ancestor path with a leading "__", e.g. "__A" for i = 1;
                        // GetNodeByPath drops the empty first segment.
                        for (int x = 0; x < i; x++)
                            tempParentPath += "__" + pathLevels[x];
                        // Matching is by text only, so a leaf that already exists can serve as a
                        // folder. If template "A" was added before "A__T", then T becomes a child
                        // of the leaf A.
                        if (null != GetNodeByPath(tempParentPath + "__" + dirName, tvdefWorkFlowList))
                        {
                            i++;
                            continue;
                        }
                        // For i = 0 the parent path is "", which matches no node, so the folder is
                        // added at top level.
                        TreeNode parentNode = GetNodeByPath(tempParentPath, tvdefWorkFlowList);
                        TreeNode child = new TreeNode();
                        child.Text = dirName;
                        child.ImageIndex = iDirImageIndex;
                        child.SelectedImageIndex = iDirOpenImageIndex;
                        // An empty-string Tag marks a folder; both confirm handlers ignore such
                        // nodes.
                        child.Tag = "";
                        if (null == parentNode)
                            tvdefWorkFlowList.Nodes.Add(child);
                        else
                            parentNode.Nodes.Add(child);

                        i++;
                    }
                    // Looks up the folder that will hold the leaf; a null result puts the leaf at
                    // top level.
                    TreeNode tempNode = GetNodeByPath(newFilePath, tvdefWorkFlowList);
                    string fileName = pathLevels[pathLevels.Length - 1];
                    TreeNode child1 = new TreeNode();
                    child1.Text = fileName;
                    child1.ImageIndex = iFileImageIndex;
                    child1.SelectedImageIndex = iFileImageIndex;
                    // The full description is the key that the confirm handlers use to look up
                    // dicDefWF.
                    child1.Tag = filePath;
                    if (null != tempNode)
                        tempNode.Nodes.Add(child1);
                    else
                        tvdefWorkFlowList.Nodes.Add(child1);

                    return child1;
                }

            }
            catch (System.Exception ex)
            {
                Server.CDMS.Write(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Walks the tree by "__"-separated segments from the top level down and returns the
        /// deepest match. Returns null if the first segment is missing or a deeper step fails. An
        /// empty path yields a single empty segment, which matches no node.
        /// </summary>
        private TreeNode GetNodeByPath(string path, TreeView treeView)
        {
            TreeNode node = null;
            try
            {
                string[] pathLevels = null;
                if (path.Contains("__"))
                {
                    string del = "__";
                    string[] str = new string[] { del };

                    pathLevels = path.Split(str, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    List<string> pStrList = new List<string>() { path };
                    pathLevels = pStrList.ToArray();
                }

                if (pathLevels == null || pathLevels.Length <= 0)
                    return null;

                int i = 0;
                // Only the first top-level node with matching text is used, even when several
                // nodes share that text.
                foreach (TreeNode item in treeView.Nodes)
                {
                    if (item.Text == pathLevels[i])
                    {
                        node = item;
                        i++;
                        break;
                    }
                }

                // When the first segment is not found, i stays 0, and GetSubNode receives a null
                // node and returns null.
                if (i < pathLevels.Length)
                {
                    node = GetSubNode(node, pathLevels, i);
                }
            }
            catch (System.Exception ex)
            {
                Server.CDMS.Write(ex.ToString());
            }
            return node;
        }

        /// <summary>
        /// Recursive step: finds pathLevel[i] among node's children and continues down. Returns
        /// null if any level is missing.
        /// </summary>
        private TreeNode GetSubNode(TreeNode node, string[] pathLevel, int i)
        {
            TreeNode sNode = null;
            try
            {
                // A null node means an earlier level was not found, so the whole lookup returns
                // null.
                if (node == null || pathLevel == null || pathLevel.Length < i + 1)
                    return null;

                foreach (TreeNode item in node.Nodes)
                {
                    if (item.Text == pathLevel[i])
                    {
                        sNode = item;
                        i++;
                        // If the match is the last segment, it is returned. Otherwise the
                        // recursive result replaces sNode and may be null if a deeper level is
                        // missing.
                        if (i == pathLevel.Length)
                        {
                            break;
                        }
                        if (i < pathLevel.Length)
                        {
                            sNode = GetSubNode(sNode, pathLevel, i);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Server.CDMS.Write(ex.ToString());
            }
            return sNode;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            try
            {

                if (tvdefWorkFlowList.SelectedNode != null)
                {
                    TreeNode curSel = tvdefWorkFlowList.SelectedNode;
                    // Folder nodes carry an empty Tag, so selecting one and pressing OK leaves the
                    // dialog open.
                    if (curSel.Tag == null || curSel.Tag as string == "")
                        return ;
                    if (dicDefWF.ContainsKey(curSel.Tag as string) && null != dicDefWF[curSel.Tag as string])
                    {
                        DefWorkFlow curWF = dicDefWF[curSel.Tag as string];
                        string curWFDesc1 = curWF.ToString;

                        // The prompt is skipped when only one top-level node exists, so the
                        // auto-start from SetFormData confirms silently.
                        if (tvdefWorkFlowList.Nodes.Count > 1)
                            if (MessageBox.Show("是否启动流程 : " + curWFDesc1 + "?", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                            {
                                if (m_bFromFormLoad)
                                {
                                    this.DialogResult = DialogResult.Abort;
                                    this.Close();
                                    return;
                                }
                                return;
                            }
                        // The caller reads selDefWorkFlow after the dialog returns OK; Cancel
                        // clears it.
                        selDefWorkFlow = dicDefWF[curSel.Tag as string];
                        // The dialog result is set before Close, so ShowDialog returns OK to the
                        // caller.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }

            }
            catch (System.Exception /*ex*/)
            {
            	
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel and makes it the
            // CancelButton, so pressing Esc ends here too.
            selDefWorkFlow = null;
            this.Close();
        }

        /// <summary>
        /// Double-clicking a template always prompts, even when it is the only one; folder nodes
        /// are ignored.
        /// </summary>
        private void OnMouseDBClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The hit test uses the click position, so double-clicking an empty area or a
                // folder does nothing.
                TreeViewHitTestInfo hit = tvdefWorkFlowList.HitTest(e.Location);
                if (hit.Node != null)
                {
                    if (hit.Node.Tag != null && hit.Node.Tag as string != "" && dicDefWF.ContainsKey(hit.Node.Tag as string) && null != dicDefWF[hit.Node.Tag as string])
                    {
                        DefWorkFlow curWF = dicDefWF[hit.Node.Tag as string];
                        if (MessageBox.Show("是否启动流程 : " + curWF.ToString + "?", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                            return;
                        selDefWorkFlow = dicDefWF[hit.Node.Tag as string];
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }

            }
            catch (System.Exception /*ex*/)
            {
            	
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

        /// <summary>
        /// AcceptButton is btOK, so Enter runs the same confirm path as clicking OK, including its
        /// prompt.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmSelDefWorkFlow));
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tvdefWorkFlowList = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 348;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "document.gif");
            this.imageList1.Images.SetKeyName(1, "dmawin_255.ico");
            this.imageList1.Images.SetKeyName(2, "fileopen.gif");
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(240, 366);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(53, 22);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "确定";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(312, 366);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(51, 22);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // tvdefWorkFlowList
            // 
            this.tvdefWorkFlowList.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tvdefWorkFlowList.ImageIndex = 0;
            this.tvdefWorkFlowList.ImageList = this.imageList1;
            this.tvdefWorkFlowList.Location = new System.Drawing.Point(8, 8);
            this.tvdefWorkFlowList.Name = "tvdefWorkFlowList";
            this.tvdefWorkFlowList.SelectedImageIndex = 0;
            this.tvdefWorkFlowList.Size = new System.Drawing.Size(353, 353);
            this.tvdefWorkFlowList.TabIndex = 3;
            this.tvdefWorkFlowList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDBClick);
            // 
            // fmSelDefWorkFlow
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(376, 397);
            this.Controls.Add(this.tvdefWorkFlowList);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmSelDefWorkFlow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择流程模板";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Its top-level node count decides both the auto-start in SetFormData and whether
        /// btOK_Click prompts.
        /// </summary>
        private System.Windows.Forms.TreeView tvdefWorkFlowList;
    }
}

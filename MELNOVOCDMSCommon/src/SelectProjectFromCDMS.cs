/*
 * Lets the user pick one folder from a DBSource's project tree, reading a folder's children only
 * when its node is first expanded. The constructor fills the top level from RootLocalProjectList,
 * and each node keeps its Project in Tag plus a blank child so it shows an expander. BeforeExpand
 * swaps that blank for the real children. OK stores the selected Project for GetSelProject, and
 * GetProjectPath walks any Project's parents to build a path.
 */
using System;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 从数据源的目录树中选择一个目录(子目录在展开时读取)。
    /// </summary>
    public partial class SelectProjectFromCDMS : Form
    {
        private DBSource m_source;

        public SelectProjectFromCDMS(DBSource source)
        {
            InitializeComponent();
            m_source = source;
            if (source != null && source.RootLocalProjectList != null)
                AddProjects(tvProject.Nodes, source.RootLocalProjectList);
        }

        private static void AddProjects(TreeNodeCollection nodes, System.Collections.Generic.List<Project> projects)
        {
            foreach (Project p in projects)
            {
                TreeNode node = nodes.Add(p.ToString);
                node.Tag = p;
                // Every folder gets the blank child, even one with no children; expanding such a
                // node just removes the blank and the expander.
                node.Nodes.Add("");
            }
        }

        private void tvProject_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // The blank child is a placeholder until the folder's children are read.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                // Loaded children carry their Project in Tag, so later expands of this node leave
                // them as they are.
                e.Node.Nodes.Clear();
                Project p = (Project)e.Node.Tag;
                if (p.ChildProjectList != null)
                    AddProjects(e.Node.Nodes, p.ChildProjectList);
            }
        }

        /// <summary>The folder chosen when OK was pressed (the tree loses its selection once the dialog closes).</summary>
        private Project selProject;

        /// <summary>选中的目录，没有时为 null。</summary>
        public Project GetSelProject()
        {
            return selProject;
        }

        /// <summary>目录的路径：从根目录起各级目录名，以"\"隔开。</summary>
        public string GetProjectPath(Project project)
        {
            string path = "";
            // Prepends each parent's name, so folder B under root A gives "A\B"; a null project
            // gives "".
            for (Project p = project; p != null; p = p.ParentProject)
                path = path.Length == 0 ? p.ToString : p.ToString + "\\" + path;
            return path;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            selProject = tvProject.SelectedNode != null ? tvProject.SelectedNode.Tag as Project : null;
            // With nothing selected, the dialog stays open and selProject stays null.
            if (selProject == null)
            {
                MessageBox.Show("请选择一个目录!", "提示");
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}

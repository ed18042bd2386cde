/*
 * Dialog that lists network groups under the WinNT directory root as top-level tree nodes, with
 * the computers in each as children. The user picks one computer by double-click or OK. The name
 * goes into the static g_sComputer and the form closes. Cancel closes without touching
 * g_sComputer, so it keeps whatever an earlier dialog set.
 */
using System;
using System.Windows.Forms;
using System.DirectoryServices;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 该窗体用于选择所连接的计算机
    /// </summary>
    public partial class fmComputer : Form
    {
        //公共变量
        DirectoryEntry entryPC = new DirectoryEntry("WinNT:");
        /// <summary>
        /// 计算机名称
        /// </summary>
        public static String g_sComputer;
        /// <summary>
        /// 构造函数
        /// </summary>
        public fmComputer()
        {
            InitializeComponent();
            // The root entry is a field, so it is disposed with the form rather than after
            // loading.
            Disposed += (s, ev) => entryPC.Dispose();
        }
        /// <summary>
        /// 初始化窗体 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fmComputer_Load(object sender, EventArgs e)
        {
            // Listing throws where the directory service has no "WinNT:" provider (Mono's): the
            // list then stays empty.
            try
            {
                LoadComputer();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 加载所有计算机
        /// </summary>
        private void LoadComputer()
        {
            // Every group's computers are fetched right away, with one directory query per group.
            // Each child entry is disposed as soon as its name is read.
            TreeNode item;
            foreach (DirectoryEntry child in entryPC.Children)
            {
                using (child)
                {
                    item = new TreeNode();
                    item.ImageIndex = 0;
                    item.Text = child.Name;
                    tvComputer.Nodes.Add(item);
                    LoadChildNode(item);
                }
            }
        }
        /// <summary>
        /// 双击加载选择的计算机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvComputer_DoubleClick(object sender, EventArgs e)
        {
            // Only nodes with a parent are computers. A selected group node, or no selection,
            // shows a prompt and keeps the dialog open.
            if (tvComputer.SelectedNode != null && tvComputer.SelectedNode.Parent != null)
            {
                g_sComputer = tvComputer.SelectedNode.Text;
                Close();
            }
            else
            {
                MessageBox.Show("请选择计算机!", "提示", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// 在树上加载此结点下属的所有计算机
        /// </summary>
        /// <param name="treenode"></param>
        private void LoadChildNode(TreeNode treenode)
        {
            if (treenode != null)
            {
                String sNodeText = treenode.Text;
                treenode.Nodes.Clear();
                using (DirectoryEntry entryPC = new DirectoryEntry())
                {
                    entryPC.Path = "WinNT://" + sNodeText;
                    TreeNode childnode;
                    foreach (DirectoryEntry child in entryPC.Children)
                    {
                        using (child)
                        {
                            if (String.Compare(child.SchemaClassName, "computer", true) == 0)
                            {
                                childnode = new TreeNode();
                                childnode.ImageIndex = 1;
                                childnode.SelectedImageIndex = 1;
                                childnode.Text = child.Name;
                                treenode.Nodes.Add(childnode);
                            }
                        }
                    }
                }
            }
            treenode.Expand();
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSure_Click(object sender, EventArgs e)
        {
            // OK reuses the double-click check, which doesn't use its sender or arguments.
            tvComputer_DoubleClick(null, null);
        }
    }
}

/*
 * Builds a tree of keywords from a data source's templates and the global attribute tables, and
 * lets the user double-click entries into the text box behind KeyWord. The load handler uses
 * KeyWordType to choose what the tree holds: a flat role list for UserKeyWord, otherwise
 * templates, with attributes and four attribute groups only when picks are not name-only. The
 * double-click handler applies the same IsNameOnly test, so each pick is written as a bare name or
 * as a $(key) expression to match the tree. Setting KeyWord before showing the form fills the text
 * box in advance.
 */
using System;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 选择关键字。双击树上的关键字把它加入 KeyWord：角色和模板以名字加入(多选时用";"隔开)，
    /// 其他关键字以 "$(关键字)" 插入到光标处(单选时替换全部)。
    /// </summary>
    public partial class fmSelKeyWord : Form
    {
        /// <summary>
        /// May be null; the tree then lists no templates or roles.
        /// </summary>
        private DBSource m_source;

        /// <summary>关键字的种类，决定树上列出的内容。</summary>
        public enSelectType KeyWordType = enSelectType.AllKeyWord;
        /// <summary>是否可加入多个关键字。</summary>
        public bool MultiSelect = true;

        public fmSelKeyWord(DBSource source)
        {
            InitializeComponent();
            m_source = source;
        }

        /// <summary>编辑的文字(关键字或表达式)。</summary>
        public string KeyWord
        {
            get { return txtKeyWord.Text; }
            set { txtKeyWord.Text = value; }
        }

        /// <summary>
        /// True for UserKeyWord, or when KeyWordType has any AllTempDefn flag bit set; such picks
        /// are written as plain names, not $(key) expressions.
        /// </summary>
        private bool IsNameOnly
        {
            get { return KeyWordType == enSelectType.UserKeyWord || (KeyWordType & enSelectType.AllTempDefn) != 0; }
        }

        private void fmSelKeyWord_Load(object sender, EventArgs e)
        {
            if (KeyWordType == enSelectType.UserKeyWord)
            {
                TreeNode root = tvKeyWord.Nodes.Add("角色");
                if (m_source != null)
                    foreach (TempDefn t in m_source.AllTempDefnList)
                        AddRoles(root, t);
            }
            else
            {
                TreeNode root = tvKeyWord.Nodes.Add("模板");
                if (m_source != null)
                    foreach (TempDefn t in m_source.AllTempDefnList)
                        AddTempDefn(root.Nodes, t, !IsNameOnly);
                if (!IsNameOnly)
                {
                    AddKeyWords("目录属性", GlobalVariable.ProjectAttr_Keyword, GlobalVariable.ProjectAttr_Desc);
                    AddKeyWords("文档属性", GlobalVariable.DocAttr_Keyword, GlobalVariable.DocAttr_Desc);
                    AddKeyWords("公共属性", GlobalVariable.CommonAttr_KeyWord, GlobalVariable.CommonAttr_Desc);
                    AddKeyWords("流程属性", GlobalVariable.WorkFlowAttr_KeyWord, GlobalVariable.WorkFlowAttr_Desc);
                }
            }
            // Nodes[0] is the role or template root, which both branches add first, so it always
            // exists.
            tvKeyWord.Nodes[0].Expand();
        }

        // Roles named by the template's user groups and by its child templates, each once.
        private void AddRoles(TreeNode root, TempDefn tempDefn)
        {
            // ContainsKey checks the key given to Add(role, role), so a role already listed by an
            // earlier group or template is not added again.
            if (tempDefn.ProjectGroupList != null)
                foreach (TempProjectGroup gp in tempDefn.ProjectGroupList)
                    if (gp.RoleList != null)
                        foreach (string role in gp.RoleList)
                            if (!root.Nodes.ContainsKey(role))
                                root.Nodes.Add(role, role).Tag = role;
            foreach (TempDefn child in tempDefn.ChildTempDefnList)
                AddRoles(root, child);
        }

        private void AddTempDefn(TreeNodeCollection nodes, TempDefn tempDefn, bool withAttr)
        {
            // The display text joins keyword and description with two spaces, but the Tag holds
            // only the keyword, and a double-click inserts the Tag.
            TreeNode node = nodes.Add(tempDefn.KeyWord + "  " + tempDefn.Description);
            node.Tag = tempDefn.KeyWord;
            if (withAttr)
                foreach (TempDefn attr in tempDefn.AttrTempDefnList)
                    node.Nodes.Add(attr.KeyWord + "  " + attr.Attr_Name).Tag = attr.KeyWord;
            foreach (TempDefn child in tempDefn.ChildTempDefnList)
                AddTempDefn(node.Nodes, child, withAttr);
        }

        /// <summary>
        /// keyWords and descs are paired by position, so descs must have at least as many entries
        /// as keyWords.
        /// </summary>
        private void AddKeyWords(string text, string[] keyWords, string[] descs)
        {
            TreeNode root = tvKeyWord.Nodes.Add(text);
            for (int i = 0; i < keyWords.Length; i++)
                root.Nodes.Add(keyWords[i] + "  " + descs[i]).Tag = keyWords[i];
        }

        private void tvKeyWord_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string key = e.Node.Tag as string;
            // Root and group nodes have no Tag, so double-clicking them does nothing.
            if (string.IsNullOrEmpty(key)) return;
            // Name-only example: text "A " plus a pick of B gives "A;B". With MultiSelect off, or
            // with empty text, the pick replaces everything. Repeated names are not checked.
            if (IsNameOnly)
                txtKeyWord.Text = MultiSelect && txtKeyWord.Text.Trim().Length > 0 ? txtKeyWord.Text.Trim() + ";" + key : key;
            else if (MultiSelect)
                txtKeyWord.SelectedText = "$(" + key + ")";
            else
                txtKeyWord.Text = "$(" + key + ")";
        }
    }
}

/*
 * Runs the search for the selected tab of the search form and leaves its result in findProjectList
 * (folders) or findDocList (documents). On the full-text tab, each storage's keyword hits are
 * turned into documents, and IsInFindScope limits them to findInProject's folder tree. The
 * constructor fills the pick lists before the form is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : Form
    {
        private DBSource curDBSource = null;
        /// <summary>Search folder or SQL folder whose query is edited (saveSearch).</summary>
        private Project searchProject = null;
        /// <summary>Folder the search is limited to, with its sub folders.</summary>
        private Project findInProject = null;
        private List<Doc> findDocList = null;
        private List<Project> findProjectList = null;
        private AttrConditionForm selAttrDataForm = null;
        /// <summary>Table of the attribute values of templates without their own table.</summary>
        private string strDefaultTable = "CDMS_AttrData";

        /// <summary>查找结束(Search 成功)后触发。</summary>
        public event FinishedSearch OnSearchFinished = delegate { };

        /// <summary>
        /// After the data source is stored, InitSearchForm fills the lists and AllComboxSelect0
        /// runs; the new instance is then stored in activeSearchForm.
        /// </summary>
        public CDMSSearchForm(DBSource dbs)
        {
            InitializeComponent();
            curDBSource = dbs;
            InitSearchForm();
            AllComboxSelect0();
            activeSearchForm = this;
        }

        /// <summary>
        /// 按当前页查找：文件夹页得到文件夹，全文页在各存储空间的全文索引中查文档(未删除的、查找范围内的)，
        /// 文档页和 SQL 页得到文档(SQL 查 CDMS_Project 时得到文件夹)。
        /// </summary>
        public bool Search(DBSource dbs)
        {
            // Both results are cleared first, so after a failed search a caller sees null unless
            // the full-text loop failed part way.
            findDocList = null;
            findProjectList = null;
            try
            {
                if (tabControl.SelectedIndex == 1)
                    findProjectList = dbs.SelectProject(GetSearchProjectSQLString());
                else if (tabControl.SelectedIndex == 2)
                {
                    findDocList = new List<Doc>();
                    foreach (Storage storage in dbs.AllStorageList)
                    {
                        List<int> ids = storage.SearchFileByKeyWord(fullText.Text);
                        // A document already collected from an earlier storage is not added again,
                        // and deleted documents are dropped.
                        if (ids != null)
                            findDocList.AddRange(ids.Select(id => dbs.GetDocByID(id)).Where(d => d != null && d.O_dmsstatus != enDocStatus.Delete
                                && IsInFindScope(d.Project) && !findDocList.Contains(d)));
                    }
                }
                else
                {
                    string sql = GetCurSqlString();
                    // An empty query returns false without any message.
                    if (string.IsNullOrEmpty(sql)) return false;
                    // Any mention of CDMS_Project, in any letter case, yields folders instead of
                    // documents. For example, "select * from cdms_project" gives folders.
                    if (sql.IndexOf("CDMS_Project", StringComparison.OrdinalIgnoreCase) >= 0)
                        findProjectList = dbs.SelectProject(sql);
                    else
                        findDocList = dbs.SelectDoc(sql);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
                return false;
            }
            return true;
        }

        /// <summary>Whether the folder is the 查找范围 folder or lies under it; any folder when none is set.</summary>
        private bool IsInFindScope(Project project)
        {
            if (findInProject == null) return true;
            // With findInProject A and folder C under B under A, the walk checks C, then B, then
            // A, and matches on A.
            for (Project p = project; p != null; p = p.ParentProject)
                if (p.O_projectno == findInProject.O_projectno) return true;
            return false;
        }
    }
}

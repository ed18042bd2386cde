/*
 * Edits the full text of one audit comment in a rich text box. The WorkAudit constructor preloads
 * the existing text, and the WorkFlow constructor starts blank with the flow in the title. On OK,
 * the plain text goes to Comments. When sSaveRtfPath names an existing directory, the formatted
 * content is also saved there as a timestamped RTF file, and sSaveRtfPath becomes that file's
 * path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.Forms
{
    /// <summary>
    /// 查看/编辑一条校审意见(或修改意见)的全文。确定时文字放在 Comments，
    /// 并把 RTF 存到 sSaveRtfPath 目录下，sSaveRtfPath 改为该文件(无目录时为"")。
    /// </summary>
    public partial class ShowDetail : Form
    {
        /// <summary>编辑后的意见文字。</summary>
        public string Comments = "";
        /// <summary>传入：保存 RTF 的目录；返回：保存的 RTF 文件。</summary>
        public string sSaveRtfPath = "";

        /// <summary>已有意见：bReply 为 true 时编辑修改意见，否则编辑校审意见。</summary>
        public ShowDetail(WorkAudit audit, bool bReply)
        {
            InitializeComponent();
            rtbComments.Text = (bReply ? audit.O_DesignerCom : audit.O_Problom) ?? "";
            Text = bReply ? "修改意见" : "校审意见";
        }

        /// <summary>新意见：从空白开始。</summary>
        public ShowDetail(WorkFlow workFlow, bool bReply)
        {
            InitializeComponent();
            Text = (bReply ? "修改意见 - " : "校审意见 - ") + workFlow.ToString;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Comments = rtbComments.Text;
            string dir = sSaveRtfPath;
            // Cleared first so the caller finds "" when no file was written, rather than the
            // directory it passed in.
            sSaveRtfPath = "";
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                sSaveRtfPath = Path.Combine(dir, "Audit" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".rtf");
                rtbComments.SaveFile(sSaveRtfPath);
            }
            DialogResult = DialogResult.OK;
        }
    }
}

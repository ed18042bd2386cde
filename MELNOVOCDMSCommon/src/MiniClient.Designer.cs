using MELNOVO.CDMS.Server;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
namespace MELNOVO.CDMS.Common
{
    public partial class MiniClient
    {

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private TreeView tvClient;
        private ListView lvClient;
        private ImageList cdmsClientImageList;
        private ColumnHeader head1;
        private ImageList lvStateImageList;
        private Button btToSelSystemFile;
        private Button btCancel;
        private Button btOpen;
        private Button btToSelectISOFile;
        private Label label1;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiniClient));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvClient = new System.Windows.Forms.TreeView();
            this.lvClient = new System.Windows.Forms.ListView();
            this.head1 = new System.Windows.Forms.ColumnHeader();
            this.cdmsClientImageList = new System.Windows.Forms.ImageList(this.components);
            this.lvStateImageList = new System.Windows.Forms.ImageList(this.components);
            this.btToSelSystemFile = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOpen = new System.Windows.Forms.Button();
            this.btToSelectISOFile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvClient);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.lvClient);
            this.splitContainer1.Size = new System.Drawing.Size(853, 461);
            this.splitContainer1.SplitterDistance = 284;
            this.splitContainer1.TabIndex = 0;
            // 
            // tvClient
            // 
            this.tvClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvClient.HideSelection = false;
            this.tvClient.Location = new System.Drawing.Point(0, 0);
            this.tvClient.Name = "tvClient";
            this.tvClient.Size = new System.Drawing.Size(284, 461);
            this.tvClient.TabIndex = 0;
            this.tvClient.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeViewItemExpanding);
            this.tvClient.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TVSelectChanged);
            this.tvClient.AfterExpand += new TreeViewEventHandler(this.OnTreeViewExpanded);
            // 
            // lvClient
            // 
            this.lvClient.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.head1});
            this.lvClient.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lvClient.HideSelection = false;
            this.lvClient.Location = new System.Drawing.Point(0, 24);
            this.lvClient.MultiSelect = false;
            this.lvClient.Name = "lvClient";
            this.lvClient.Size = new System.Drawing.Size(565, 437);
            this.lvClient.TabIndex = 0;
            this.lvClient.UseCompatibleStateImageBehavior = false;
            this.lvClient.View = System.Windows.Forms.View.Details;
            this.lvClient.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnLVMouseDBClick);
            this.lvClient.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnLVMouseClick);
            // 
            // head1
            // 
            this.head1.Text = "名称";
            this.head1.Width = 180;
            // 
            // cdmsClientImageList
            // 
            this.cdmsClientImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("cdmsClientImageList.ImageStream")));
            this.cdmsClientImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.cdmsClientImageList.Images.SetKeyName(0, "dmawin_154.ico");
            this.cdmsClientImageList.Images.SetKeyName(1, "数据源32.ico");
            this.cdmsClientImageList.Images.SetKeyName(2, "数据源.ico");
            this.cdmsClientImageList.Images.SetKeyName(3, "pw_proje.ico");
            this.cdmsClientImageList.Images.SetKeyName(4, "file1.ico");
            this.cdmsClientImageList.Images.SetKeyName(5, "数据源.ico");
            this.cdmsClientImageList.Images.SetKeyName(6, "DMSMain.ICO");
            this.cdmsClientImageList.Images.SetKeyName(7, "数据源32.ico");
            this.cdmsClientImageList.Images.SetKeyName(8, "数据源32.ico");
            this.cdmsClientImageList.Images.SetKeyName(9, "数据源.ico");
            // 
            // lvStateImageList
            // 
            this.lvStateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lvStateImageList.ImageStream")));
            this.lvStateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.lvStateImageList.Images.SetKeyName(0, "edit.ico");
            this.lvStateImageList.Images.SetKeyName(1, "q32.ico");
            this.lvStateImageList.Images.SetKeyName(2, "存储.ico");
            // 
            // btToSelSystemFile
            // 
            this.btToSelSystemFile.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btToSelSystemFile.Location = new System.Drawing.Point(625, 476);
            this.btToSelSystemFile.Name = "btToSelSystemFile";
            this.btToSelSystemFile.Size = new System.Drawing.Size(87, 23);
            this.btToSelSystemFile.TabIndex = 1;
            this.btToSelSystemFile.Text = "选择本地文件";
            this.btToSelSystemFile.UseVisualStyleBackColor = true;
            this.btToSelSystemFile.Click += new System.EventHandler(this.btToSelSystemFile_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(742, 476);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(87, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取消";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOpen
            // 
            this.btOpen.Location = new System.Drawing.Point(503, 476);
            this.btOpen.Name = "btOpen";
            this.btOpen.Size = new System.Drawing.Size(87, 23);
            this.btOpen.TabIndex = 3;
            this.btOpen.Text = "选择";
            this.btOpen.UseVisualStyleBackColor = true;
            this.btOpen.Click += new System.EventHandler(this.OnOpen);
            // 
            // btToSelectISOFile
            // 
            this.btToSelectISOFile.Location = new System.Drawing.Point(398, 476);
            this.btToSelectISOFile.Name = "btToSelectISOFile";
            this.btToSelectISOFile.Size = new System.Drawing.Size(75, 23);
            this.btToSelectISOFile.TabIndex = 4;
            this.btToSelectISOFile.Text = "选择ISO文件";
            this.btToSelectISOFile.UseVisualStyleBackColor = true;
            this.btToSelectISOFile.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(467, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "请在以下选择目录或者文件，允许多选的情况下，可以用Ctrl或者Shift进行组合选择：";
            // 
            // MiniClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(853, 512);
            this.Controls.Add(this.btToSelectISOFile);
            this.Controls.Add(this.btOpen);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btToSelSystemFile);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MiniClient";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择文档";
            this.Load += new System.EventHandler(this.OnMiniClientLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClose);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
           
        }

        #endregion
    }
}

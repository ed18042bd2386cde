namespace MELNOVO.CDMS.Common
{
    partial class UserMessageForm2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserMessageForm2));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.addFilesMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.docOpenMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.docOpenWithMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.docRedLineMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.docWorkFlowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripBtSend = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonReply = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTransmit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDraftSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSend = new System.Windows.Forms.ToolStrip();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtContent = new System.Windows.Forms.TextBox();
            this.txtChaoSong = new System.Windows.Forms.TextBox();
            this.btChaoSong = new System.Windows.Forms.Button();
            this.lvAddFiles = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtReceiver = new System.Windows.Forms.TextBox();
            this.txtSender = new System.Windows.Forms.TextBox();
            this.btAddFiles = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btReceiver = new System.Windows.Forms.Button();
            this.btSender = new System.Windows.Forms.Button();
            this.btnStar = new System.Windows.Forms.Button();
            this.addFilesMenu.SuspendLayout();
            this.toolStripSend.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // addFilesMenu
            // 
            this.addFilesMenu.DropShadowEnabled = false;
            this.addFilesMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.docOpenMenu,
            this.docOpenWithMenu,
            this.docRedLineMenu,
            this.docWorkFlowMenu});
            this.addFilesMenu.Name = "addFilesMenu";
            this.addFilesMenu.Size = new System.Drawing.Size(119, 92);
            // 
            // docOpenMenu
            // 
            this.docOpenMenu.Name = "docOpenMenu";
            this.docOpenMenu.Size = new System.Drawing.Size(118, 22);
            this.docOpenMenu.Text = "打开";
            this.docOpenMenu.Click += new System.EventHandler(this.OnDocOpenMenuItem);
            // 
            // docOpenWithMenu
            // 
            this.docOpenWithMenu.Name = "docOpenWithMenu";
            this.docOpenWithMenu.Size = new System.Drawing.Size(118, 22);
            this.docOpenWithMenu.Text = "打开方式";
            this.docOpenWithMenu.Click += new System.EventHandler(this.OnDocOpenWithMenuItem);
            // 
            // docRedLineMenu
            // 
            this.docRedLineMenu.Name = "docRedLineMenu";
            this.docRedLineMenu.Size = new System.Drawing.Size(118, 22);
            this.docRedLineMenu.Text = "红线批注";
            this.docRedLineMenu.Click += new System.EventHandler(this.OnDocRedLineMenuItem);
            // 
            // docWorkFlowMenu
            // 
            this.docWorkFlowMenu.Name = "docWorkFlowMenu";
            this.docWorkFlowMenu.Size = new System.Drawing.Size(118, 22);
            this.docWorkFlowMenu.Text = "工作流";
            this.docWorkFlowMenu.Click += new System.EventHandler(this.OnDocWFMenuItem);
            // 
            // toolStripBtSend
            // 
            this.toolStripBtSend.AutoSize = false;
            this.toolStripBtSend.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toolStripBtSend.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtSend.Image")));
            this.toolStripBtSend.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripBtSend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtSend.Name = "toolStripBtSend";
            this.toolStripBtSend.Size = new System.Drawing.Size(50, 40);
            this.toolStripBtSend.Text = "发送";
            this.toolStripBtSend.Click += new System.EventHandler(this.OnSendMessage);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 47);
            // 
            // toolStripButtonReply
            // 
            this.toolStripButtonReply.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReply.Image")));
            this.toolStripButtonReply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReply.Name = "toolStripButtonReply";
            this.toolStripButtonReply.Size = new System.Drawing.Size(49, 44);
            this.toolStripButtonReply.Text = "回复";
            this.toolStripButtonReply.Click += new System.EventHandler(this.OnReplyMessage);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 47);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(85, 44);
            this.toolStripButton1.Text = "创建新消息";
            this.toolStripButton1.Click += new System.EventHandler(this.OnCreateNewMessage);
            // 
            // toolStripButtonTransmit
            // 
            this.toolStripButtonTransmit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonTransmit.Image")));
            this.toolStripButtonTransmit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonTransmit.Name = "toolStripButtonTransmit";
            this.toolStripButtonTransmit.Size = new System.Drawing.Size(49, 44);
            this.toolStripButtonTransmit.Text = "转发";
            this.toolStripButtonTransmit.Click += new System.EventHandler(this.OnTransmitMessage);
            // 
            // toolStripButtonDraftSave
            // 
            this.toolStripButtonDraftSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDraftSave.Image")));
            this.toolStripButtonDraftSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDraftSave.Name = "toolStripButtonDraftSave";
            this.toolStripButtonDraftSave.Size = new System.Drawing.Size(73, 44);
            this.toolStripButtonDraftSave.Text = "保存草稿";
            this.toolStripButtonDraftSave.Click += new System.EventHandler(this.OnDraftSave);
            // 
            // toolStripSend
            // 
            this.toolStripSend.AutoSize = false;
            this.toolStripSend.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripSend.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtSend,
            this.toolStripSeparator1,
            this.toolStripButtonReply,
            this.toolStripSeparator2,
            this.toolStripButton1,
            this.toolStripButtonTransmit,
            this.toolStripButtonDraftSave});
            this.toolStripSend.Location = new System.Drawing.Point(0, 0);
            this.toolStripSend.Name = "toolStripSend";
            this.toolStripSend.Size = new System.Drawing.Size(542, 47);
            this.toolStripSend.TabIndex = 9;
            this.toolStripSend.Text = "toolStrip1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 47);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnStar);
            this.splitContainer1.Panel1.Controls.Add(this.txtContent);
            this.splitContainer1.Panel1.Controls.Add(this.txtChaoSong);
            this.splitContainer1.Panel1.Controls.Add(this.btChaoSong);
            this.splitContainer1.Panel1.Controls.Add(this.lvAddFiles);
            this.splitContainer1.Panel1.Controls.Add(this.txtTitle);
            this.splitContainer1.Panel1.Controls.Add(this.txtReceiver);
            this.splitContainer1.Panel1.Controls.Add(this.txtSender);
            this.splitContainer1.Panel1.Controls.Add(this.btAddFiles);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.btReceiver);
            this.splitContainer1.Panel1.Controls.Add(this.btSender);
            this.splitContainer1.Panel1MinSize = 350;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(542, 463);
            this.splitContainer1.SplitterDistance = 538;
            this.splitContainer1.TabIndex = 10;
            // 
            // txtContent
            // 
            this.txtContent.AcceptsTab = true;
            this.txtContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtContent.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtContent.Location = new System.Drawing.Point(3, 193);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtContent.Size = new System.Drawing.Size(532, 267);
            this.txtContent.TabIndex = 20;
            // 
            // txtChaoSong
            // 
            this.txtChaoSong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChaoSong.Location = new System.Drawing.Point(105, 68);
            this.txtChaoSong.Name = "txtChaoSong";
            this.txtChaoSong.ReadOnly = true;
            this.txtChaoSong.Size = new System.Drawing.Size(430, 21);
            this.txtChaoSong.TabIndex = 23;
            // 
            // btChaoSong
            // 
            this.btChaoSong.FlatAppearance.BorderSize = 0;
            this.btChaoSong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btChaoSong.Image = ((System.Drawing.Image)(resources.GetObject("btChaoSong.Image")));
            this.btChaoSong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btChaoSong.Location = new System.Drawing.Point(15, 67);
            this.btChaoSong.Name = "btChaoSong";
            this.btChaoSong.Size = new System.Drawing.Size(84, 22);
            this.btChaoSong.TabIndex = 22;
            this.btChaoSong.Text = "抄送...";
            this.btChaoSong.UseVisualStyleBackColor = true;
            this.btChaoSong.Click += new System.EventHandler(this.OnAddChaoSong);
            // 
            // lvAddFiles
            // 
            this.lvAddFiles.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.lvAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAddFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvAddFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAddFiles.HideSelection = false;
            this.lvAddFiles.Location = new System.Drawing.Point(105, 132);
            this.lvAddFiles.Name = "lvAddFiles";
            this.lvAddFiles.Size = new System.Drawing.Size(430, 55);
            this.lvAddFiles.SmallImageList = this.imageList1;
            this.lvAddFiles.TabIndex = 21;
            this.lvAddFiles.UseCompatibleStateImageBehavior = false;
            this.lvAddFiles.View = System.Windows.Forms.View.Details;
            this.lvAddFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnLVAddFilesMouseDBClick);
            this.lvAddFiles.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnLVAddFilesMouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 600;
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(105, 100);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(430, 21);
            this.txtTitle.TabIndex = 19;
            // 
            // txtReceiver
            // 
            this.txtReceiver.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReceiver.HideSelection = false;
            this.txtReceiver.Location = new System.Drawing.Point(105, 36);
            this.txtReceiver.Name = "txtReceiver";
            this.txtReceiver.ReadOnly = true;
            this.txtReceiver.Size = new System.Drawing.Size(430, 21);
            this.txtReceiver.TabIndex = 18;
            // 
            // txtSender
            // 
            this.txtSender.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSender.Location = new System.Drawing.Point(105, 5);
            this.txtSender.Name = "txtSender";
            this.txtSender.ReadOnly = true;
            this.txtSender.Size = new System.Drawing.Size(430, 21);
            this.txtSender.TabIndex = 17;
            // 
            // btAddFiles
            // 
            this.btAddFiles.FlatAppearance.BorderSize = 0;
            this.btAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAddFiles.Location = new System.Drawing.Point(15, 133);
            this.btAddFiles.Name = "btAddFiles";
            this.btAddFiles.Size = new System.Drawing.Size(84, 22);
            this.btAddFiles.TabIndex = 16;
            this.btAddFiles.Text = "附件...";
            this.btAddFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btAddFiles.UseVisualStyleBackColor = true;
            this.btAddFiles.Click += new System.EventHandler(this.OnAddFiles);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = " 主题:";
            // 
            // btReceiver
            // 
            this.btReceiver.FlatAppearance.BorderSize = 0;
            this.btReceiver.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btReceiver.Image = ((System.Drawing.Image)(resources.GetObject("btReceiver.Image")));
            this.btReceiver.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btReceiver.Location = new System.Drawing.Point(15, 35);
            this.btReceiver.Name = "btReceiver";
            this.btReceiver.Size = new System.Drawing.Size(84, 22);
            this.btReceiver.TabIndex = 14;
            this.btReceiver.Text = "接收方...";
            this.btReceiver.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btReceiver.UseVisualStyleBackColor = true;
            this.btReceiver.Click += new System.EventHandler(this.OnSelectReceiver);
            // 
            // btSender
            // 
            this.btSender.FlatAppearance.BorderSize = 0;
            this.btSender.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btSender.Image = ((System.Drawing.Image)(resources.GetObject("btSender.Image")));
            this.btSender.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btSender.Location = new System.Drawing.Point(15, 3);
            this.btSender.Name = "btSender";
            this.btSender.Size = new System.Drawing.Size(84, 22);
            this.btSender.TabIndex = 13;
            this.btSender.Text = "发送方...";
            this.btSender.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSender.UseVisualStyleBackColor = true;
            // 
            // btnStar
            // 
            this.btnStar.Location = new System.Drawing.Point(15, 164);
            this.btnStar.Name = "btnStar";
            this.btnStar.Size = new System.Drawing.Size(25, 23);
            this.btnStar.TabIndex = 24;
            this.btnStar.Text = "★";
            this.btnStar.UseVisualStyleBackColor = true;
            this.btnStar.Visible = false;
            this.btnStar.Click += new System.EventHandler(this.btnStar_Click);
            // 
            // UserMessageForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 510);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStripSend);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(550, 376);
            this.Name = "UserMessageForm2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "消息内容";
            this.Load += new System.EventHandler(this.UserMessageForm2_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnMessageFormClosed);
            this.Resize += new System.EventHandler(this.UserMessageForm2_Resize);
            this.addFilesMenu.ResumeLayout(false);
            this.toolStripSend.ResumeLayout(false);
            this.toolStripSend.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip addFilesMenu;
        private System.Windows.Forms.ToolStripMenuItem docOpenMenu;
        private System.Windows.Forms.ToolStripMenuItem docOpenWithMenu;
        private System.Windows.Forms.ToolStripMenuItem docRedLineMenu;
        private System.Windows.Forms.ToolStripMenuItem docWorkFlowMenu;
        private System.Windows.Forms.ToolStripButton toolStripBtSend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonReply;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButtonTransmit;
        private System.Windows.Forms.ToolStripButton toolStripButtonDraftSave;
        private System.Windows.Forms.ToolStrip toolStripSend;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TextBox txtChaoSong;
        private System.Windows.Forms.Button btChaoSong;
        private System.Windows.Forms.ListView lvAddFiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.TextBox txtContent;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.TextBox txtReceiver;
        private System.Windows.Forms.TextBox txtSender;
        private System.Windows.Forms.Button btAddFiles;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btReceiver;
        private System.Windows.Forms.Button btSender;
        private System.Windows.Forms.Button btnStar;
    }
}

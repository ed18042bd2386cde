namespace MELNOVO.CDMS.Common
{
    partial class fmSelUserOrGroup
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TreeView tvReturnList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbUser;
        private System.Windows.Forms.TreeView tvUser;
        private System.Windows.Forms.TabPage tbOrdGroup;
        private System.Windows.Forms.TreeView tvOrdGroup;
        private System.Windows.Forms.TabPage tbOrgGroup;
        private System.Windows.Forms.TreeView tvOrgGroup;
        private System.Windows.Forms.TabPage tbProGroup;
        private System.Windows.Forms.TreeView tvProGroup;
        private System.Windows.Forms.TabPage tpAdminGroup;
        private System.Windows.Forms.TreeView tvAdminGroup;
        private System.Windows.Forms.TabPage tbAssoGroup;
        private System.Windows.Forms.TreeView tvAssoGroup;
        private System.Windows.Forms.TabPage tbSearchGroup;
        private System.Windows.Forms.TreeView tvGroupResult;
        private System.Windows.Forms.Button btnSearchGroup;
        private System.Windows.Forms.TextBox txtGroupCond;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUserCondition;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmSelUserOrGroup));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbUser = new System.Windows.Forms.TabPage();
            this.txtUserCondition = new System.Windows.Forms.TextBox();
            this.tvUser = new System.Windows.Forms.TreeView();
            this.tbOrdGroup = new System.Windows.Forms.TabPage();
            this.tvOrdGroup = new System.Windows.Forms.TreeView();
            this.tbOrgGroup = new System.Windows.Forms.TabPage();
            this.tvOrgGroup = new System.Windows.Forms.TreeView();
            this.tbProGroup = new System.Windows.Forms.TabPage();
            this.tvProGroup = new System.Windows.Forms.TreeView();
            this.tpAdminGroup = new System.Windows.Forms.TabPage();
            this.tvAdminGroup = new System.Windows.Forms.TreeView();
            this.tbAssoGroup = new System.Windows.Forms.TabPage();
            this.tvAssoGroup = new System.Windows.Forms.TreeView();
            this.tbSearchGroup = new System.Windows.Forms.TabPage();
            this.tvGroupResult = new System.Windows.Forms.TreeView();
            this.btnSearchGroup = new System.Windows.Forms.Button();
            this.txtGroupCond = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tvReturnList = new System.Windows.Forms.TreeView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbUser.SuspendLayout();
            this.tbOrdGroup.SuspendLayout();
            this.tbOrgGroup.SuspendLayout();
            this.tbProGroup.SuspendLayout();
            this.tpAdminGroup.SuspendLayout();
            this.tbAssoGroup.SuspendLayout();
            this.tbSearchGroup.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "YDProject22.ico");
            this.imageList1.Images.SetKeyName(1, "dmawin_162.ico");
            this.imageList1.Images.SetKeyName(2, "dmawin_163.ico");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(475, 521);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "用户/用户组列表(双击选择项)";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbUser);
            this.tabControl1.Controls.Add(this.tbOrdGroup);
            this.tabControl1.Controls.Add(this.tbOrgGroup);
            this.tabControl1.Controls.Add(this.tbProGroup);
            this.tabControl1.Controls.Add(this.tpAdminGroup);
            this.tabControl1.Controls.Add(this.tbAssoGroup);
            this.tabControl1.Controls.Add(this.tbSearchGroup);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 17);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(469, 501);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabStop = false;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // tbUser
            // 
            this.tbUser.Controls.Add(this.txtUserCondition);
            this.tbUser.Controls.Add(this.tvUser);
            this.tbUser.Location = new System.Drawing.Point(4, 21);
            this.tbUser.Name = "tbUser";
            this.tbUser.Padding = new System.Windows.Forms.Padding(3);
            this.tbUser.Size = new System.Drawing.Size(461, 476);
            this.tbUser.TabIndex = 0;
            this.tbUser.Text = "用户";
            this.tbUser.UseVisualStyleBackColor = true;
            // 
            // txtUserCondition
            // 
            this.txtUserCondition.Location = new System.Drawing.Point(3, 4);
            this.txtUserCondition.Name = "txtUserCondition";
            this.txtUserCondition.Size = new System.Drawing.Size(455, 21);
            this.txtUserCondition.TabIndex = 0;
            this.txtUserCondition.TextChanged += new System.EventHandler(this.txtUserCondition_TextChanged);
            // 
            // tvUser
            // 
            this.tvUser.ImageIndex = 0;
            this.tvUser.ImageList = this.imageList1;
            this.tvUser.Location = new System.Drawing.Point(3, 26);
            this.tvUser.Name = "tvUser";
            this.tvUser.SelectedImageIndex = 0;
            this.tvUser.Size = new System.Drawing.Size(455, 444);
            this.tvUser.TabIndex = 1;
            this.tvUser.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvUser.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tbOrdGroup
            // 
            this.tbOrdGroup.Controls.Add(this.tvOrdGroup);
            this.tbOrdGroup.Location = new System.Drawing.Point(4, 21);
            this.tbOrdGroup.Name = "tbOrdGroup";
            this.tbOrdGroup.Size = new System.Drawing.Size(461, 476);
            this.tbOrdGroup.TabIndex = 3;
            this.tbOrdGroup.Text = "用户组";
            this.tbOrdGroup.UseVisualStyleBackColor = true;
            // 
            // tvOrdGroup
            // 
            this.tvOrdGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvOrdGroup.ImageIndex = 0;
            this.tvOrdGroup.ImageList = this.imageList1;
            this.tvOrdGroup.Location = new System.Drawing.Point(0, 0);
            this.tvOrdGroup.Name = "tvOrdGroup";
            this.tvOrdGroup.SelectedImageIndex = 0;
            this.tvOrdGroup.Size = new System.Drawing.Size(461, 476);
            this.tvOrdGroup.TabIndex = 1;
            this.tvOrdGroup.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvOrdGroup.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tbOrgGroup
            // 
            this.tbOrgGroup.Controls.Add(this.tvOrgGroup);
            this.tbOrgGroup.Location = new System.Drawing.Point(4, 21);
            this.tbOrgGroup.Name = "tbOrgGroup";
            this.tbOrgGroup.Padding = new System.Windows.Forms.Padding(3);
            this.tbOrgGroup.Size = new System.Drawing.Size(461, 476);
            this.tbOrgGroup.TabIndex = 1;
            this.tbOrgGroup.Text = "组织机构";
            this.tbOrgGroup.UseVisualStyleBackColor = true;
            // 
            // tvOrgGroup
            // 
            this.tvOrgGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvOrgGroup.ImageIndex = 0;
            this.tvOrgGroup.ImageList = this.imageList1;
            this.tvOrgGroup.Location = new System.Drawing.Point(3, 3);
            this.tvOrgGroup.Name = "tvOrgGroup";
            this.tvOrgGroup.SelectedImageIndex = 0;
            this.tvOrgGroup.Size = new System.Drawing.Size(455, 470);
            this.tvOrgGroup.TabIndex = 1;
            this.tvOrgGroup.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvOrgGroup.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tbProGroup
            // 
            this.tbProGroup.Controls.Add(this.tvProGroup);
            this.tbProGroup.Location = new System.Drawing.Point(4, 21);
            this.tbProGroup.Name = "tbProGroup";
            this.tbProGroup.Padding = new System.Windows.Forms.Padding(3);
            this.tbProGroup.Size = new System.Drawing.Size(461, 476);
            this.tbProGroup.TabIndex = 2;
            this.tbProGroup.Text = "项目用户组";
            this.tbProGroup.UseVisualStyleBackColor = true;
            // 
            // tvProGroup
            // 
            this.tvProGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProGroup.ImageIndex = 0;
            this.tvProGroup.ImageList = this.imageList1;
            this.tvProGroup.Location = new System.Drawing.Point(3, 3);
            this.tvProGroup.Name = "tvProGroup";
            this.tvProGroup.SelectedImageIndex = 0;
            this.tvProGroup.Size = new System.Drawing.Size(455, 470);
            this.tvProGroup.TabIndex = 1;
            this.tvProGroup.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvProGroup.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tpAdminGroup
            // 
            this.tpAdminGroup.Controls.Add(this.tvAdminGroup);
            this.tpAdminGroup.Location = new System.Drawing.Point(4, 21);
            this.tpAdminGroup.Name = "tpAdminGroup";
            this.tpAdminGroup.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdminGroup.Size = new System.Drawing.Size(461, 476);
            this.tpAdminGroup.TabIndex = 7;
            this.tpAdminGroup.Text = "系统管理员组";
            this.tpAdminGroup.UseVisualStyleBackColor = true;
            // 
            // tvAdminGroup
            // 
            this.tvAdminGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAdminGroup.ImageIndex = 0;
            this.tvAdminGroup.ImageList = this.imageList1;
            this.tvAdminGroup.Location = new System.Drawing.Point(3, 3);
            this.tvAdminGroup.Name = "tvAdminGroup";
            this.tvAdminGroup.SelectedImageIndex = 0;
            this.tvAdminGroup.Size = new System.Drawing.Size(455, 470);
            this.tvAdminGroup.TabIndex = 2;
            this.tvAdminGroup.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvAdminGroup.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tbAssoGroup
            // 
            this.tbAssoGroup.Controls.Add(this.tvAssoGroup);
            this.tbAssoGroup.Location = new System.Drawing.Point(4, 21);
            this.tbAssoGroup.Name = "tbAssoGroup";
            this.tbAssoGroup.Size = new System.Drawing.Size(461, 476);
            this.tbAssoGroup.TabIndex = 4;
            this.tbAssoGroup.Text = "关联用户";
            this.tbAssoGroup.UseVisualStyleBackColor = true;
            // 
            // tvAssoGroup
            // 
            this.tvAssoGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAssoGroup.ImageIndex = 0;
            this.tvAssoGroup.ImageList = this.imageList1;
            this.tvAssoGroup.Location = new System.Drawing.Point(0, 0);
            this.tvAssoGroup.Name = "tvAssoGroup";
            this.tvAssoGroup.SelectedImageIndex = 0;
            this.tvAssoGroup.Size = new System.Drawing.Size(461, 476);
            this.tvAssoGroup.TabIndex = 1;
            this.tvAssoGroup.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvAssoGroup.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // tbSearchGroup
            // 
            this.tbSearchGroup.Controls.Add(this.tvGroupResult);
            this.tbSearchGroup.Controls.Add(this.btnSearchGroup);
            this.tbSearchGroup.Controls.Add(this.txtGroupCond);
            this.tbSearchGroup.Location = new System.Drawing.Point(4, 21);
            this.tbSearchGroup.Name = "tbSearchGroup";
            this.tbSearchGroup.Size = new System.Drawing.Size(461, 476);
            this.tbSearchGroup.TabIndex = 6;
            this.tbSearchGroup.Text = "查找用户组";
            this.tbSearchGroup.UseVisualStyleBackColor = true;
            // 
            // tvGroupResult
            // 
            this.tvGroupResult.ImageIndex = 0;
            this.tvGroupResult.ImageList = this.imageList1;
            this.tvGroupResult.Location = new System.Drawing.Point(3, 37);
            this.tvGroupResult.Name = "tvGroupResult";
            this.tvGroupResult.SelectedImageIndex = 0;
            this.tvGroupResult.Size = new System.Drawing.Size(455, 436);
            this.tvGroupResult.TabIndex = 5;
            this.tvGroupResult.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvGroupResult.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeview_ItemDrag);
            // 
            // btnSearchGroup
            // 
            this.btnSearchGroup.Location = new System.Drawing.Point(383, 8);
            this.btnSearchGroup.Name = "btnSearchGroup";
            this.btnSearchGroup.Size = new System.Drawing.Size(75, 23);
            this.btnSearchGroup.TabIndex = 4;
            this.btnSearchGroup.Text = "查找";
            this.btnSearchGroup.UseVisualStyleBackColor = true;
            this.btnSearchGroup.Click += new System.EventHandler(this.btnSearchGroup_Click);
            // 
            // txtGroupCond
            // 
            this.txtGroupCond.Location = new System.Drawing.Point(3, 10);
            this.txtGroupCond.Name = "txtGroupCond";
            this.txtGroupCond.Size = new System.Drawing.Size(374, 21);
            this.txtGroupCond.TabIndex = 3;
            this.txtGroupCond.TextChanged += new System.EventHandler(this.txtGroupCond_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tvReturnList);
            this.groupBox2.Location = new System.Drawing.Point(487, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(344, 521);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "返回列表(双击删除选中项)";
            // 
            // tvReturnList
            // 
            this.tvReturnList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvReturnList.ImageIndex = 0;
            this.tvReturnList.ImageList = this.imageList1;
            this.tvReturnList.Location = new System.Drawing.Point(3, 17);
            this.tvReturnList.Name = "tvReturnList";
            this.tvReturnList.SelectedImageIndex = 0;
            this.tvReturnList.Size = new System.Drawing.Size(338, 501);
            this.tvReturnList.TabIndex = 2;
            this.tvReturnList.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_NodeMouseDoubleClick);
            this.tvReturnList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeview_DragDrop);
            this.tvReturnList.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeview_DragEnter);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(676, 533);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(757, 533);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(14, 538);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 538);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(233, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "请输入代码、描述或拼音的关键字进行查询";
            // 
            // fmSelUserOrGroup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 568);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "fmSelUserOrGroup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择用户或用户组";
            this.Load += new System.EventHandler(this.fmSelUserOrGroup_Load);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tbUser.ResumeLayout(false);
            this.tbUser.PerformLayout();
            this.tbOrdGroup.ResumeLayout(false);
            this.tbOrgGroup.ResumeLayout(false);
            this.tbProGroup.ResumeLayout(false);
            this.tpAdminGroup.ResumeLayout(false);
            this.tbAssoGroup.ResumeLayout(false);
            this.tbSearchGroup.ResumeLayout(false);
            this.tbSearchGroup.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

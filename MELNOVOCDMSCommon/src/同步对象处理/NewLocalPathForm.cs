/*
 * Builds a fixed-size window titled "新建同步对象" whose grid pairs a server path column with a local
 * path column. Both columns can be resized but not sorted, and the grid fills the whole client
 * area.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common.同步对象处理
{
    public class NewLocalPathForm : Form
    {
        private DataGridView dgvNewLocalPath;
        private DataGridViewTextBoxColumn colRemotePath;
        private DataGridViewTextBoxColumn colLocalPath;
        private IContainer components = null;

        public NewLocalPathForm()
        {
            InitializeComponent();
        }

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
            this.dgvNewLocalPath = new System.Windows.Forms.DataGridView();
            this.colRemotePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLocalPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNewLocalPath)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvNewLocalPath
            // 
            this.dgvNewLocalPath.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvNewLocalPath.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRemotePath,
            this.colLocalPath});
            this.dgvNewLocalPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvNewLocalPath.Location = new System.Drawing.Point(0, 0);
            this.dgvNewLocalPath.Name = "dgvNewLocalPath";
            this.dgvNewLocalPath.RowTemplate.Height = 23;
            this.dgvNewLocalPath.Size = new System.Drawing.Size(698, 400);
            this.dgvNewLocalPath.TabIndex = 0;
            // 
            // colRemotePath
            // 
            this.colRemotePath.HeaderText = "服务器路径";
            this.colRemotePath.Name = "colRemotePath";
            this.colRemotePath.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colRemotePath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colLocalPath
            // 
            this.colLocalPath.HeaderText = "本地路径";
            this.colLocalPath.Name = "colLocalPath";
            this.colLocalPath.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colLocalPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // NewLocalPathForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 400);
            this.Controls.Add(this.dgvNewLocalPath);
            this.MaximizeBox = false;
            this.Name = "NewLocalPathForm";
            this.ShowIcon = false;
            this.Text = "新建同步对象";
            ((System.ComponentModel.ISupportInitialize)(this.dgvNewLocalPath)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Dialog that edits the sync settings of one LocalPath: the server path of its project or
 * document, the local file path, and six radio buttons for the sync direction, with or without
 * related files. SetFormData fills the controls from the LocalPath, and any edit enables Save.
 * btSave_Click copies the choice back and calls Modify, closing the form only on success. Without
 * a LocalPath every handler returns at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
	/// <summary>
	/// LocalPathForm 的摘要说明。
	/// </summary>
	public class LocalPathForm : System.Windows.Forms.Form
	{
		#region 变量
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtObjectPath;
		private System.Windows.Forms.TextBox txtLocalPath;
		private System.Windows.Forms.RadioButton rbC2S;
		private System.Windows.Forms.RadioButton rbS2C;
		private System.Windows.Forms.RadioButton rbTwoway;
		private System.Windows.Forms.RadioButton rbC2SChild;
		private System.Windows.Forms.RadioButton rbS2CChild;
		private System.Windows.Forms.RadioButton rbTwoWayChild;
		private System.Windows.Forms.Button btScan;
		private System.Windows.Forms.Button btSave;

		/// <summary>
		/// Set only by the two-argument constructor; every handler checks it for null first.
		/// </summary>
		private MELNOVO.CDMS.Server.LocalPath localPath = null;
		#endregion

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Constructor
		/// <summary>
		/// With this constructor localPath stays null, so the change handlers and Save do nothing.
		/// </summary>
		public LocalPathForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// An empty or null objPath leaves the box blank so SetFormData can fill it from the
		/// project or document.
		/// </summary>
		public LocalPathForm(MELNOVO.CDMS.Server.LocalPath lPath, string objPath):this()
		{
			if(objPath !=null && objPath !="")
				this.txtObjectPath.Text = objPath;

			this.localPath = lPath;
			// Runs after localPath is assigned, since SetFormData returns at once while it is
			// null.
			SetFormData();
		}
		#endregion

		#region 方法

		private void SetFormData()
		{
			// Any exception while filling is swallowed, leaving the controls partly filled.
			try
			{
				if(localPath == null)	return;

				btSave.Enabled = false;

				txtLocalPath.Text = localPath.PathFileName;

				// A server path passed to the constructor takes precedence. Otherwise the project
				// is used before the document.
				if(this.txtObjectPath.Text == "")
				{
					if(localPath.CuProject !=null)
					{
						this.txtObjectPath.Text = MELNOVO.CDMS.Common.CGlobal.GetObjectPath(localPath.CuProject);
					}
					else if(localPath.CuDoc != null)
					{
						this.txtObjectPath.Text = MELNOVO.CDMS.Common.CGlobal.GetObjectPath(localPath.CuDoc);
					}
				}

				// Radio labels are named from the opposite side to the enum values:
				// enFSynFileToServer checks rbS2C and enFSynFileToClient checks rbC2S.
				// btSave_Click uses the same pairing in reverse, so both places must change
				// together.
				switch(localPath.OutType)
				{
					// An OutType outside these six cases leaves every radio unchecked, and
					// btSave_Click then keeps OutType as it was.
					case enFileSynchr.enFSynFileToServer:
						rbS2C.Checked = true;
						break;
					case enFileSynchr.enFSynFileToServerRelatedFile:
						rbS2CChild.Checked = true;      
						break;
					case enFileSynchr.enFSynFileToClient:
						rbC2S.Checked = true;
						break;
					case enFileSynchr.enFSynFileToClientRelatedFile:
						rbC2SChild.Checked = true;
						break;
					case enFileSynchr.enFSynFileTwoWay:
						rbTwoway.Checked = true;
						break;
					case enFileSynchr.enFSynFileTwoWayRelatedFile:
						rbTwoWayChild.Checked = true;
						break;
				}

				// Disabled again after filling, because setting the local path text and a radio
				// above fired TextChanged_TextBox and CheckedChanged_RadioButton, which enabled
				// it; the dialog opens with nothing to save.
				btSave.Enabled = false;

			}
			catch(Exception )
			{
			}
		}

		private void btScan_Click(object sender, System.EventArgs e)
		{

		}
		#endregion


		/// <summary>
		/// All six radio buttons share this handler. Any change enables Save only when there is a
		/// LocalPath to write.
		/// </summary>
		private void CheckedChanged_RadioButton(object sender, System.EventArgs e)
		{
			try
			{
				if(this.localPath == null)	return;
				// Also fires while SetFormData sets the radios.
				btSave.Enabled = true;
			}
			catch(Exception )
			{
			}
		}

		private void btSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Without a LocalPath nothing is saved and the form stays open.
				if(this.localPath == null)	return;


				// Mirrors the pairing in SetFormData. If no radio is checked, OutType keeps its
				// previous value.
				if(this.rbC2S.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileToClient;
				else if(this.rbC2SChild.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileToClientRelatedFile;       
				else if(this.rbS2C.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileToServer;
				else if(this.rbS2CChild.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileToServerRelatedFile;
				else if(this.rbTwoway.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileTwoWay;
				else if(this.rbTwoWayChild.Checked)
					this.localPath.OutType = enFileSynchr.enFSynFileTwoWayRelatedFile;


				// The comparison ignores case, so a path that differs only in letter case is not
				// written back.
				if(this.txtLocalPath.Text.ToLower() != this.localPath.PathFileName.ToLower())
				{
					this.localPath.PathFileName = this.txtLocalPath.Text;
				}

				// On failure the dialog stays open, but OutType and PathFileName have already been
				// changed on the shared LocalPath object.
				if(this.localPath.Modify()==false)
				{
					// Modify reports failure by returning false; the message text comes from the
					// LocalPath's dBSource.LastError.
					MessageBox.Show("保存失败! 错误: " + this.localPath.dBSource.LastError, "错误");
					return;
				}

				btSave.Enabled = false;

				this.Close();
			}
			catch(Exception ex)
			{
				// An exception, such as a null PathFileName reaching ToLower above, is shown and
				// also leaves the dialog open.
				MessageBox.Show("保存失败! 错误: " + ex.Message, "错误");
			}
		}

		private void TextChanged_TextBox(object sender, System.EventArgs e)
		{
			// Only txtLocalPath uses this handler. It is read-only in the designer, so its text
			// changes only through code such as SetFormData.
			if(this.localPath == null)	return;
			btSave.Enabled = true;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Both path boxes are read-only and the browse button starts disabled. The six radio
		/// buttons sit directly on the form, so checking one clears the others.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtObjectPath = new System.Windows.Forms.TextBox();
			this.txtLocalPath = new System.Windows.Forms.TextBox();
			this.rbC2S = new System.Windows.Forms.RadioButton();
			this.rbS2C = new System.Windows.Forms.RadioButton();
			this.rbTwoway = new System.Windows.Forms.RadioButton();
			this.rbC2SChild = new System.Windows.Forms.RadioButton();
			this.rbS2CChild = new System.Windows.Forms.RadioButton();
			this.rbTwoWayChild = new System.Windows.Forms.RadioButton();
			this.btScan = new System.Windows.Forms.Button();
			this.btSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "服务端路径:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "本地路径:";
			// 
			// txtObjectPath
			// 
			this.txtObjectPath.Location = new System.Drawing.Point(77, 12);
			this.txtObjectPath.Name = "txtObjectPath";
			this.txtObjectPath.ReadOnly = true;
			this.txtObjectPath.Size = new System.Drawing.Size(533, 21);
			this.txtObjectPath.TabIndex = 2;
			// 
			// txtLocalPath
			// 
			this.txtLocalPath.Location = new System.Drawing.Point(76, 53);
			this.txtLocalPath.Name = "txtLocalPath";
			this.txtLocalPath.ReadOnly = true;
			this.txtLocalPath.Size = new System.Drawing.Size(533, 21);
			this.txtLocalPath.TabIndex = 3;
			this.txtLocalPath.TextChanged += new System.EventHandler(this.TextChanged_TextBox);
			// 
			// rbC2S
			// 
			this.rbC2S.AutoSize = true;
			this.rbC2S.Location = new System.Drawing.Point(76, 96);
			this.rbC2S.Name = "rbC2S";
			this.rbC2S.Size = new System.Drawing.Size(41, 16);
			this.rbC2S.TabIndex = 4;
			this.rbC2S.TabStop = true;
			this.rbC2S.Text = "C2S";
			this.rbC2S.UseVisualStyleBackColor = true;
			this.rbC2S.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// rbS2C
			// 
			this.rbS2C.AutoSize = true;
			this.rbS2C.Location = new System.Drawing.Point(212, 96);
			this.rbS2C.Name = "rbS2C";
			this.rbS2C.Size = new System.Drawing.Size(41, 16);
			this.rbS2C.TabIndex = 5;
			this.rbS2C.TabStop = true;
			this.rbS2C.Text = "S2C";
			this.rbS2C.UseVisualStyleBackColor = true;
			this.rbS2C.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// rbTwoway
			// 
			this.rbTwoway.AutoSize = true;
			this.rbTwoway.Location = new System.Drawing.Point(345, 96);
			this.rbTwoway.Name = "rbTwoway";
			this.rbTwoway.Size = new System.Drawing.Size(65, 16);
			this.rbTwoway.TabIndex = 6;
			this.rbTwoway.TabStop = true;
			this.rbTwoway.Text = "C2S|S2C";
			this.rbTwoway.UseVisualStyleBackColor = true;
			this.rbTwoway.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// rbC2SChild
			// 
			this.rbC2SChild.AutoSize = true;
			this.rbC2SChild.Location = new System.Drawing.Point(76, 133);
			this.rbC2SChild.Name = "rbC2SChild";
			this.rbC2SChild.Size = new System.Drawing.Size(59, 16);
			this.rbC2SChild.TabIndex = 7;
			this.rbC2SChild.TabStop = true;
			this.rbC2SChild.Text = "C2S(s)";
			this.rbC2SChild.UseVisualStyleBackColor = true;
			this.rbC2SChild.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// rbS2CChild
			// 
			this.rbS2CChild.AutoSize = true;
			this.rbS2CChild.Location = new System.Drawing.Point(212, 133);
			this.rbS2CChild.Name = "rbS2CChild";
			this.rbS2CChild.Size = new System.Drawing.Size(59, 16);
			this.rbS2CChild.TabIndex = 8;
			this.rbS2CChild.TabStop = true;
			this.rbS2CChild.Text = "S2C(s)";
			this.rbS2CChild.UseVisualStyleBackColor = true;
			this.rbS2CChild.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// rbTwoWayChild
			// 
			this.rbTwoWayChild.AutoSize = true;
			this.rbTwoWayChild.Location = new System.Drawing.Point(345, 133);
			this.rbTwoWayChild.Name = "rbTwoWayChild";
			this.rbTwoWayChild.Size = new System.Drawing.Size(83, 16);
			this.rbTwoWayChild.TabIndex = 9;
			this.rbTwoWayChild.TabStop = true;
			this.rbTwoWayChild.Text = "C2S|S2C(s)";
			this.rbTwoWayChild.UseVisualStyleBackColor = true;
			this.rbTwoWayChild.CheckedChanged += new System.EventHandler(this.CheckedChanged_RadioButton);
			// 
			// btScan
			// 
			this.btScan.Enabled = false;
			this.btScan.Location = new System.Drawing.Point(615, 51);
			this.btScan.Name = "btScan";
			this.btScan.Size = new System.Drawing.Size(32, 23);
			this.btScan.TabIndex = 10;
			this.btScan.Text = "...";
			this.btScan.UseVisualStyleBackColor = true;
			this.btScan.Click += new System.EventHandler(this.btScan_Click);
			// 
			// btSave
			// 
			this.btSave.Location = new System.Drawing.Point(535, 125);
			this.btSave.Name = "btSave";
			this.btSave.Size = new System.Drawing.Size(75, 23);
			this.btSave.TabIndex = 11;
			this.btSave.Text = "保存";
			this.btSave.UseVisualStyleBackColor = true;
			this.btSave.Click += new System.EventHandler(this.btSave_Click);
			// 
			// LocalPathForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(648, 160);
			this.Controls.Add(this.btSave);
			this.Controls.Add(this.btScan);
			this.Controls.Add(this.rbTwoWayChild);
			this.Controls.Add(this.rbS2CChild);
			this.Controls.Add(this.rbC2SChild);
			this.Controls.Add(this.rbTwoway);
			this.Controls.Add(this.rbS2C);
			this.Controls.Add(this.rbC2S);
			this.Controls.Add(this.txtLocalPath);
			this.Controls.Add(this.txtObjectPath);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.Name = "LocalPathForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "同步对象编辑";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}

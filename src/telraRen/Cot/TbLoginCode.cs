/*
 * Shows a captcha dialog for one account. Callers set the account label and image address with
 * SetCaptchaInfo, then show it; once a code is entered it is stored in
 * Soft_Skin.AppResources.LoginCode and the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace telraRen.Cot
{
	
	internal class TbLoginCode : Form
	{	
		//验证码
		
		private System.ComponentModel.IContainer components;
		private Label lInfo;
		private TextBox txtCode;
		private PictureBox pbCode;
		private Button btnSave;
		private Button btnRef;
		private Label lUser;
		
		internal TbLoginCode()
		{
			this.InitializeComponent();
			
		}
		
		internal void SetCaptchaInfo(string tms_user, string stcodeurl)
		{
			this.lUser.Text = "当前账号:" + tms_user;
			this.pbCode.ImageLocation = stcodeurl;
			
		}
		
		void TbLoginCodeLoad(object sender, EventArgs e)
		{
		}
		
		void BtnSaveClick(object sender, EventArgs e)
		{
			// Blank or whitespace-only input is ignored and the dialog stays open.
			if(this.txtCode.Text.Trim() == "")
			{
				return;
			}
			
			Soft_Skin.AppResources.LoginCode = this.txtCode.Text;
			this.Close();
		}
		
		void TxtCodeKeyUp(object sender, KeyEventArgs e)
		{
			this.txtCode.Text = this.txtCode.Text.Trim();
			// The fourth character submits at once, since the Save button is hidden.
			if(this.txtCode.Text.Length == 4)
			{
				BtnSaveClick(null, null);
			}
		}
		
		void BtnRefClick(object sender, EventArgs e)
		{
			// Assigning the same address again reloads the captcha image.
			this.pbCode.ImageLocation = this.pbCode.ImageLocation;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.lInfo = new Label();
			this.txtCode = new TextBox();
			this.pbCode = new PictureBox();
			this.btnSave = new Button();
			this.btnRef = new Button();
			this.lUser = new Label();
			((System.ComponentModel.ISupportInitialize)(this.pbCode)).BeginInit();
			this.SuspendLayout();
			// 
			// lInfo
			// 
			this.lInfo.AutoSize = true;
			this.lInfo.Enabled = false;
			this.lInfo.Location = new Point(48, 91);
			this.lInfo.Name = "lInfo";
			this.lInfo.Size = new Size(269, 36);
			this.lInfo.TabIndex = 0;
			this.lInfo.Text = "此账号淘宝要求您必须输入验证码\r\n\r\n如一直要求输验证码，换个IP或等等再登录就行了";
			this.lInfo.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// txtCode
			// 
			this.txtCode.Font = new Font("宋体", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
			this.txtCode.ForeColor = Color.Navy;
			this.txtCode.Location = new Point(158, 44);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new Size(100, 30);
			this.txtCode.TabIndex = 1;
			this.txtCode.KeyUp += new KeyEventHandler(this.TxtCodeKeyUp);
			// 
			// pbCode
			// 
			this.pbCode.ImageLocation = "https://regcheckcode.taobao.com/auction/checkcode?sessionID=SESSION_ID_PLACEHOLDER";
			this.pbCode.Location = new Point(50, 43);
			this.pbCode.Name = "pbCode";
			this.pbCode.Size = new Size(100, 33);
			this.pbCode.TabIndex = 2;
			this.pbCode.TabStop = false;
			// 
			// btnSave
			// 
			this.btnSave.Location = new Point(180, 166);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(64, 30);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "确定";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Visible = false;
			this.btnSave.Click += new EventHandler(this.BtnSaveClick);
			// 
			// btnRef
			// 
			this.btnRef.Location = new Point(264, 44);
			this.btnRef.Name = "btnRef";
			this.btnRef.Size = new Size(46, 32);
			this.btnRef.TabIndex = 4;
			this.btnRef.Text = "刷新";
			this.btnRef.UseVisualStyleBackColor = true;
			this.btnRef.Click += new EventHandler(this.BtnRefClick);
			// 
			// lUser
			// 
			this.lUser.Location = new Point(68, 9);
			this.lUser.Name = "lUser";
			this.lUser.Size = new Size(225, 23);
			this.lUser.TabIndex = 5;
			this.lUser.Text = "当前账号:XXXXXXXX";
			this.lUser.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// TbLoginCode
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(375, 147);
			this.ControlBox = false;
			this.Controls.Add(this.lUser);
			this.Controls.Add(this.btnRef);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.pbCode);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.lInfo);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TbLoginCode";
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = " 请输入登录验证码";
			this.TopMost = true;
			this.Load += new EventHandler(this.TbLoginCodeLoad);
			((System.ComponentModel.ISupportInitialize)(this.pbCode)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

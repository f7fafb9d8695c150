/*
 * Shows a code image taken from a reply, sends what the user types to a check URL, and then either
 * loads the next image or stores the reply and cookies and closes. Gateway must be set and
 * ProcessResponse called before the user types.
 */
using System;
using System.Drawing;
using System.Net;
using System.Web;
using System.Windows.Forms;
using Soft_Skin;
namespace CaptchaDialog
{
	public class CaptchaForm : Form
	{
		public CaptchaForm()
		{
			InitializeComponent();
		}

		private string checkUrl = "", sessionId = "", codeImageUrl = "";

		public ActivationResponses.ActivationReply Result;

		public Web.Http.HttpSession Gateway;

		private void CaptchaForm_Load(object sender, EventArgs e)
		{
			Icon = SoftwareActivation.SoftwareCheck.AppIcon;
		}

		/// <summary>
		/// Each value is the text between its quoted key and the next quote. The check URL is also
		/// decoded before use.
		/// </summary>
		public void ProcessResponse(string response)
		{
			sessionId = TextTools.TextExtractor.ExtractBetween(response,
											  "sessionID\":\"",
											  "\"");
			codeImageUrl = TextTools.TextExtractor.ExtractBetween(response,
												 "codeimg\":\"",
												 "\"");
			checkUrl = TextTools.TextExtractor.ExtractBetween(response,
											 "\"checkurl\":\"",
											 "\"");
			checkUrl = AppGlobals.Decoder.Decode(checkUrl);
			txtCode.Text = "";
			pbCode.ImageLocation = codeImageUrl;
		}

		private void txtCode_KeyUp(object sender, KeyEventArgs e)
		{
			// The text is trimmed on every key release, and a request is sent only when exactly
			// four characters remain.
			txtCode.Text = txtCode.Text.Trim();
			if (txtCode.Text.Length == 4)
			{
				var response = Gateway.Get(checkUrl + "&sessionID=" + sessionId + "&code=" + txtCode.Text);
				// A reply that still holds a codeimg key needs another code, so the dialog reloads
				// instead of closing.
				if (response.aEXuW0LsOg.IndexOf("\"codeimg\"") > -1)
				{
					ProcessResponse(response.aEXuW0LsOg);
				}
				else
				{
					Result.aEXuW0LsOg = response.aEXuW0LsOg;
					// Cookies are read for the check URL so the caller can reuse the same session.
					Result.Tq2uTH7tAL = Gateway.CookieJar.GetCookieHeader(new Uri(checkUrl));
					Close();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			pbCode = new PictureBox();
			txtCode = new TextBox();
			label1 = new Label();
			((System.ComponentModel.ISupportInitialize)(pbCode)).BeginInit();
			SuspendLayout();
			// 
			// pbCode
			// 
			pbCode.ImageLocation = "https://regcheckcode.taobao.com/auction/checkcode?sessionID=7affcb632b76875e26e2310825db7ac8";
			pbCode.Location = new Point(51, 26);
			pbCode.Name = "pbCode";
			pbCode.Size = new Size(100, 33);
			pbCode.TabIndex = 7;
			pbCode.TabStop = false;
			// 
			// txtCode
			// 
			txtCode.Font = new Font("宋体",
									15F,
									FontStyle.Bold,
									GraphicsUnit.Point,
									((byte)(134)));
			txtCode.ForeColor = Color.Navy;
			txtCode.Location = new Point(159, 27);
			txtCode.Name = "txtCode";
			txtCode.Size = new Size(100, 30);
			txtCode.TabIndex = 6;
			txtCode.KeyUp += new KeyEventHandler(txtCode_KeyUp);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Enabled = false;
			label1.Location = new Point(50, 79);
			label1.Name = "lInfo";
			label1.Size = new Size(209, 12);
			label1.TabIndex = 5;
			label1.Text = "目前淘宝要求输入验证码才能获得数据";
			label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// TbPjCode
			// 
			this.AutoScaleDimensions = new SizeF(6F,
												 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(314,
									   136);
			Controls.Add(pbCode);
			Controls.Add(txtCode);
			Controls.Add(label1);
			this.Name = "TbPjCode";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "输入验证码才能继续";
			Load += new EventHandler(CaptchaForm_Load);
			((System.ComponentModel.ISupportInitialize)(pbCode)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox pbCode;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Label label1;

	}
}

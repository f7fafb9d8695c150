/*
 * About window: on load it fills placeholder tokens in the label text with values from
 * SoftwareCheck, shows the version line, and, if a service URL is set, points the embedded browser
 * at a page whose query string carries the encoded product, company and site names. Each link
 * label opens another window or the site address. The activation link and the purchase note start
 * hidden in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace AboutDialogs
{
	internal partial class AboutForm : Form
	{
		private IContainer components;
		private LinkLabel llUrl;
		private Label lblAbout2;
		private Label lInfo;
		private Label lblVer;
		private LinkLabel llSysInfo;
		private LinkLabel llS1;
		private WebBrowser web;
		private Label lSale;
		private LinkLabel llSn;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AboutForm()
		{
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AboutForm_Load(object sender, EventArgs e)
		{
			Icon = SoftwareActivation.SoftwareCheck.AppIcon;
			lInfo.Text = lInfo.Text.Replace("{ViewComp}", SoftwareActivation.SoftwareCheck.CompanyName);
			llUrl.Text = llUrl.Text.Replace("{ViewSite}", SoftwareActivation.SoftwareCheck.SiteName);
			// The activation link and the purchase note are shown only when this flag is nonzero;
			// otherwise they stay hidden.
			if (StartupApp.StartupFlags.dwTWbWhJxf != 0)
			{
				llSn.Visible = true;
				lSale.Visible = true;
			}
			string s = "  本软件版本:" + SoftwareActivation.SoftwareCheck.AppProductVersion + "  微构架版本:Net4.5 CV";
			lblVer.Text = s;
			string baseUrl = SoftwareActivation.SoftwareCheck.ServiceUrl();
			if (baseUrl != "")
			{
				// UTF-8 URL encoding keeps non-ASCII names and characters such as '&' from
				// breaking the query string.
				string comp = HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.CompanyName, Encoding.UTF8);
				string name = HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.ProductName, Encoding.UTF8);
				string site = HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.SiteName, Encoding.UTF8);
				string uRL = baseUrl + "soft_data.aspx?pv=swf&meta=about&name=" + name + "&comp=" + comp + "&site=" + site;
				web.Navigate(uRL);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void llSysInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			new telraRen.Cob.InfoFm().Show();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void llSn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AppLauncher.StartupController.ShowStartupWindows();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void llS1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			App.Feedback.FeedbackForm feedbackForm = new App.Feedback.FeedbackForm();
			feedbackForm.Show();
			// This runs after Show, so the form is already visible when choice 1 is applied.
			feedbackForm.HandleFeedbackChoice(1, "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void llUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Helpers.Assist.OpenInBrowser(llUrl.Text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			lSale = new Label();
			lblVer = new Label();
			lInfo = new Label();
			lblAbout2 = new Label();
			llUrl = new LinkLabel();
			llS1 = new LinkLabel();
			llSysInfo = new LinkLabel();
			web = new WebBrowser();
			llSn = new LinkLabel();
			SuspendLayout();
			lSale.Location = new Point(52, 303);
			lSale.Name = "lSale";
			lSale.Size = new Size(460, 28);
			lSale.TabIndex = 18;
			lSale.Text = "购买本软件可从代理商处购买,购买后即可立即成为正版,详情见官方网站";
			lSale.TextAlign = ContentAlignment.MiddleCenter;
			lSale.Visible = false;
			lblVer.Location = new Point(54, 352);
			lblVer.Name = "lblVer";
			lblVer.Size = new Size(458, 18);
			lblVer.TabIndex = 17;
			lblVer.Text = "ver";
			lblVer.TextAlign = ContentAlignment.MiddleCenter;
			lInfo.Location = new Point(52, 272);
			lInfo.Name = "lInfo";
			lInfo.Size = new Size(460, 28);
			lInfo.TabIndex = 14;
			lInfo.Text = "感谢您使用本软件,本软件是由{ViewComp}软件提供";
			lInfo.TextAlign = ContentAlignment.MiddleCenter;
			lblAbout2.AutoSize = true;
			lblAbout2.Location = new Point(140, 240);
			lblAbout2.Name = "lblAbout2";
			lblAbout2.Size = new Size(155, 12);
			lblAbout2.TabIndex = 13;
			lblAbout2.Text = "欢迎您访问本软件官方网站:";
			llUrl.AutoSize = true;
			llUrl.LinkColor = Color.Navy;
			llUrl.Location = new Point(301, 240);
			llUrl.Name = "llUrl";
			llUrl.Size = new Size(107, 12);
			llUrl.TabIndex = 10;
			llUrl.TabStop = true;
			llUrl.Text = "http://{ViewSite}";
			llUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(llUrl_LinkClicked);
			llS1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			llS1.AutoEllipsis = true;
			llS1.AutoSize = true;
			llS1.LinkColor = Color.Navy;
			llS1.Location = new Point(457, 181);
			llS1.Name = "llS1";
			llS1.Size = new Size(53, 12);
			llS1.TabIndex = 19;
			llS1.TabStop = true;
			llS1.Text = "使用反馈";
			llS1.LinkClicked += new LinkLabelLinkClickedEventHandler(llS1_LinkClicked);
			llSysInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			llSysInfo.AutoEllipsis = true;
			llSysInfo.AutoSize = true;
			llSysInfo.LinkColor = Color.Navy;
			llSysInfo.Location = new Point(523, 181);
			llSysInfo.Name = "llSysInfo";
			llSysInfo.Size = new Size(53, 12);
			llSysInfo.TabIndex = 18;
			llSysInfo.TabStop = true;
			llSysInfo.Text = "系统信息";
			llSysInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(llSysInfo_LinkClicked);
			web.AllowWebBrowserDrop = false;
			web.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			web.IsWebBrowserContextMenuEnabled = false;
			web.Location = new Point(-1, -2);
			web.MinimumSize = new Size(20, 20);
			web.Name = "web";
			web.ScriptErrorsSuppressed = true;
			web.ScrollBarsEnabled = false;
			web.Size = new Size(597, 165);
			web.TabIndex = 19;
			web.Url = new Uri("about:blank", UriKind.Absolute);
			web.WebBrowserShortcutsEnabled = false;
			llSn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			llSn.AutoEllipsis = true;
			llSn.AutoSize = true;
			llSn.LinkColor = Color.Navy;
			llSn.Location = new Point(393, 181);
			llSn.Name = "llSn";
			llSn.Size = new Size(53, 12);
			llSn.TabIndex = 18;
			llSn.TabStop = true;
			llSn.Text = "正版激活";
			llSn.TextAlign = ContentAlignment.TopRight;
			llSn.Visible = false;
			llSn.LinkClicked += new LinkLabelLinkClickedEventHandler(llSn_LinkClicked);
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(596, 402);
			Controls.Add(lSale);
			Controls.Add(web);
			Controls.Add(lblVer);
			Controls.Add(llS1);
			Controls.Add(lInfo);
			Controls.Add(llSn);
			Controls.Add(lblAbout2);
			Controls.Add(llUrl);
			Controls.Add(llSysInfo);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			Name = "ifrmAbout";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "关于本软件";
			Load += new EventHandler(AboutForm_Load);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}

/*
 * Fills an About dialog whose designer texts hold placeholders, and offers links to the system
 * information form, activation, feedback and the product site. On Load it swaps {ViewComp} and
 * {ViewSite} for the company and site names. It reveals the activation link and purchase note only
 * when dwTWbWhJxf is nonzero, and it writes the version line. If ServiceUrl returns a non-empty
 * host, it points the embedded browser at an about page built from the URL-encoded product,
 * company and site names.
 */
using System;
using System.Text;
using System.Windows.Forms;
using telraRen.Cob;

namespace telraRen.Cow.CF
{
    internal class ifrmAbout : System.Windows.Forms.Form
    {
        /// <summary>
        /// 设计器用的容器，要放最前面
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region 窗体事件

        internal ifrmAbout()
        {
            InitializeComponent();
        }

        private void ifrmAbout_Load(object sender, EventArgs e)
        {
            Icon = SoftwareActivation.SoftwareCheck.AppIcon;

            // If the placeholder is removed from the designer string, Replace finds nothing and
            // the label keeps its designer text.
            lInfo.Text = lInfo.Text.Replace("{ViewComp}", SoftwareActivation.SoftwareCheck.CompanyName);
            llUrl.Text = llUrl.Text.Replace("{ViewSite}", SoftwareActivation.SoftwareCheck.SiteName);

            // The activation link and the purchase note stay hidden unless dwTWbWhJxf is
            // nonzero.
            if (StartupApp.StartupFlags.dwTWbWhJxf != 0)
            {
                llSn.Visible = true;
                lSale.Visible = true;
            }

            string sVer = "";
            sVer += "  本软件版本:" + SoftwareActivation.SoftwareCheck.AppProductVersion + "  微构架版本:Net2.0 CV";
            // A non-empty LauncherPath appends the (VM) marker.
            if (AppLauncher.StartupController.LauncherPath != "") sVer += "   (VM)";
            lblVer.Text = sVer;            

            string host = SoftwareActivation.SoftwareCheck.ServiceUrl();
            // With an empty host the browser stays on the about:blank page set in
            // InitializeComponent.
            if (host != "")
            {
                // Each query value goes through UrlEncode with UTF-8 before joining.
                // name, comp and site take ProductName, CompanyName and SiteName.
                string p1 = System.Web.HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.CompanyName,System.Text.Encoding.UTF8);
                string p2 = System.Web.HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.ProductName, System.Text.Encoding.UTF8);
                string p3 = System.Web.HttpUtility.UrlEncode(SoftwareActivation.SoftwareCheck.SiteName, System.Text.Encoding.UTF8);
                string url = host + "soft_data.aspx?pv=swf&meta=about&name=" + p2
                    + "&comp=" + p1 + "&site=" + p3;
                this.web.Navigate(url);
            }

        }

        #endregion

        #region 事件

        private void llSysInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Each click opens a new, non-modal InfoFm, so several can be open at once.
            new telraRen.Cob.InfoFm().Show();
        }

        private void llSn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppLauncher.StartupController.ShowStartupWindows();
        }

        private void llS1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            App.Feedback.FeedbackForm f = new App.Feedback.FeedbackForm();
            f.Show();
            f.HandleFeedbackChoice(1, "");
        }

        private void llUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Helpers.Assist.OpenInBrowser(llUrl.Text);
        }

        #endregion

        #region 代码生成的代码

        /// <summary>
        /// 资源清理
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.lSale = new System.Windows.Forms.Label();
            this.lblVer = new System.Windows.Forms.Label();
            this.lInfo = new System.Windows.Forms.Label();
            this.lblAbout2 = new System.Windows.Forms.Label();
            this.llUrl = new System.Windows.Forms.LinkLabel();
            this.llS1 = new System.Windows.Forms.LinkLabel();
            this.llSysInfo = new System.Windows.Forms.LinkLabel();
            this.llSn = new System.Windows.Forms.LinkLabel();
            this.web = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // lSale
            // 
            this.lSale.Location = new System.Drawing.Point(17, 250);
            this.lSale.Name = "lSale";
            this.lSale.Size = new System.Drawing.Size(460, 28);
            this.lSale.TabIndex = 18;
            this.lSale.Text = "购买本软件可从代理商处购买,购买后即可立即成为正版,详情见官方网站";
            this.lSale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lSale.Visible = false;
            // 
            // lblVer
            // 
            this.lblVer.Location = new System.Drawing.Point(19, 288);
            this.lblVer.Name = "lblVer";
            this.lblVer.Size = new System.Drawing.Size(458, 18);
            this.lblVer.TabIndex = 17;
            this.lblVer.Text = "ver";
            this.lblVer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lInfo
            // 
            this.lInfo.Location = new System.Drawing.Point(17, 219);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(460, 28);
            this.lInfo.TabIndex = 14;
            this.lInfo.Text = "感谢您使用本软件,本软件是由{ViewComp}软件提供";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAbout2
            // 
            this.lblAbout2.AutoSize = true;
            this.lblAbout2.Location = new System.Drawing.Point(105, 192);
            this.lblAbout2.Name = "lblAbout2";
            this.lblAbout2.Size = new System.Drawing.Size(155, 12);
            this.lblAbout2.TabIndex = 13;
            this.lblAbout2.Text = "欢迎您访问本软件官方网站:";
            // 
            // llUrl
            // 
            this.llUrl.AutoSize = true;
            this.llUrl.LinkColor = System.Drawing.Color.Navy;
            this.llUrl.Location = new System.Drawing.Point(266, 192);
            this.llUrl.Name = "llUrl";
            this.llUrl.Size = new System.Drawing.Size(107, 12);
            this.llUrl.TabIndex = 10;
            this.llUrl.TabStop = true;
            this.llUrl.Text = "http://{ViewSite}";
            this.llUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUrl_LinkClicked);
            // 
            // llS1
            // 
            this.llS1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llS1.AutoEllipsis = true;
            this.llS1.AutoSize = true;
            this.llS1.LinkColor = System.Drawing.Color.Navy;
            this.llS1.Location = new System.Drawing.Point(378, 145);
            this.llS1.Name = "llS1";
            this.llS1.Size = new System.Drawing.Size(53, 12);
            this.llS1.TabIndex = 19;
            this.llS1.TabStop = true;
            this.llS1.Text = "使用反馈";
            this.llS1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llS1_LinkClicked);
            // 
            // llSysInfo
            // 
            this.llSysInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llSysInfo.AutoEllipsis = true;
            this.llSysInfo.AutoSize = true;
            this.llSysInfo.LinkColor = System.Drawing.Color.Navy;
            this.llSysInfo.Location = new System.Drawing.Point(437, 145);
            this.llSysInfo.Name = "llSysInfo";
            this.llSysInfo.Size = new System.Drawing.Size(53, 12);
            this.llSysInfo.TabIndex = 18;
            this.llSysInfo.TabStop = true;
            this.llSysInfo.Text = "系统信息";
            this.llSysInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSysInfo_LinkClicked);
            // 
            // llSn
            // 
            this.llSn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llSn.AutoEllipsis = true;
            this.llSn.AutoSize = true;
            this.llSn.LinkColor = System.Drawing.Color.Navy;
            this.llSn.Location = new System.Drawing.Point(319, 145);
            this.llSn.Name = "llSn";
            this.llSn.Size = new System.Drawing.Size(53, 12);
            this.llSn.TabIndex = 18;
            this.llSn.TabStop = true;
            this.llSn.Text = "正版激活";
            this.llSn.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.llSn.Visible = false;
            this.llSn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSn_LinkClicked);
            //
            // web
            //
            this.web.AllowWebBrowserDrop = false;
            this.web.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.web.IsWebBrowserContextMenuEnabled = false;
            this.web.Location = new System.Drawing.Point(-1, -2);
            this.web.MinimumSize = new System.Drawing.Size(20, 20);
            this.web.Name = "web";
            this.web.ScriptErrorsSuppressed = true;
            this.web.ScrollBarsEnabled = false;
            this.web.Size = new System.Drawing.Size(500, 141);
            this.web.TabIndex = 19;
            this.web.Url = new System.Uri("about:blank", System.UriKind.Absolute);
            this.web.WebBrowserShortcutsEnabled = false;
            // 
            // ifrmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 330);
            this.Controls.Add(this.lSale);
            this.Controls.Add(this.web);
            this.Controls.Add(this.lblVer);
            this.Controls.Add(this.llS1);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.llSn);

            this.Controls.Add(this.lblAbout2);
            this.Controls.Add(this.llUrl);
            this.Controls.Add(this.llSysInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ifrmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "关于本软件";
            this.Load += new System.EventHandler(this.ifrmAbout_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lSale;
        private Label lblVer;
        private Label lInfo;
        private Label lblAbout2;
        private LinkLabel llUrl;
		private LinkLabel llS1;
		private LinkLabel llSysInfo;
        private LinkLabel llSn;
        private WebBrowser web;

	}

}

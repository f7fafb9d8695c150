using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using SoftwareActivation;

namespace QueueModels
{
    /// <summary>
    /// The browser check for a logged-in listing that hit a security page: the user passes the
    /// check in the browser and closes the window; the browser's cookies then go to the listing
    /// client.
    /// </summary>
    public class RequestQueue : Form
    {
        private ItemModels.ItemInfo info;

        private WebBrowser browser;

        public RequestQueue()
        {
            this.browser = new WebBrowser();
            this.browser.Dock = DockStyle.Fill;
            this.Controls.Add(this.browser);
            this.ClientSize = new Size(800, 600);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "请在此完成淘宝的安全验证,完成后关闭本窗口继续列表.";
            this.Load += new EventHandler(this.RequestQueue_Load);
            this.FormClosing += new FormClosingEventHandler(this.RequestQueue_FormClosing);
        }

        /// <summary>
        /// Title is the page to open, Remark the cookie domain, Options the client that gets the
        /// cookies.
        /// </summary>
        public void SetInfo(ItemModels.ItemInfo info)
        {
            this.info = info;
        }

        private void RequestQueue_Load(object sender, EventArgs e)
        {
            this.Icon = SoftwareCheck.AppIcon;
            this.browser.Navigate(this.info.Title);
        }

        private void RequestQueue_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.browser.Document == null || string.IsNullOrEmpty(this.browser.Document.Cookie))
            {
                return;
            }
            foreach (string pair in this.browser.Document.Cookie.Split(';'))
            {
                int at = pair.IndexOf('=');
                if (at > 0)
                {
                    this.info.Options.CookieJar.Add(new Cookie(pair.Substring(0, at).Trim(), pair.Substring(at + 1).Trim(), "/", this.info.Remark));
                }
            }
        }
    }
}

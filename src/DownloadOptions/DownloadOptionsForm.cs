using System;
using System.Drawing;
using System.Windows.Forms;
using ScrapeRequests;
using SoftwareActivation;
using Web.Http;

namespace DownloadOptions
{
    /// <summary>
    /// The options asked before a shop is listed: sign in or not. OK reads the shop's numeric id
    /// from its home page; anything but OK leaves the request cancelled.
    /// </summary>
    public class DownloadOptionsForm : Form
    {
        private ScrapeRequest request;

        private Label lblUrl;

        private CheckBox chkLogin;

        private Button btnOk;

        private Button btnCancel;

        public DownloadOptionsForm()
        {
            this.lblUrl = new Label();
            this.chkLogin = new CheckBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.lblUrl.Location = new Point(20, 20);
            this.lblUrl.Size = new Size(380, 20);
            this.chkLogin.Name = "chkLogin";
            this.chkLogin.Text = "登录淘宝后列表宝贝";
            this.chkLogin.Checked = true;
            this.chkLogin.Location = new Point(20, 50);
            this.chkLogin.Size = new Size(380, 20);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "开始列表";
            this.btnOk.Location = new Point(210, 85);
            this.btnOk.Size = new Size(90, 23);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(310, 85);
            this.btnCancel.Size = new Size(90, 23);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.chkLogin);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.ClientSize = new Size(420, 125);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "整店下载";
            this.Load += new EventHandler(this.DownloadOptionsForm_Load);
        }

        public void SetRequest(ScrapeRequest req)
        {
            this.request = req;
            this.request.Cancelled = true;
            this.lblUrl.Text = req.Url;
        }

        private void DownloadOptionsForm_Load(object sender, EventArgs e)
        {
            this.Icon = SoftwareCheck.AppIcon;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The shop home page carries the numeric shop id once, as shopId=<digits>.
            string html = new HttpSession().Get(this.request.Url).aEXuW0LsOg;
            string id = "";
            int at = html.IndexOf("shopId=", StringComparison.OrdinalIgnoreCase);
            for (int k = at + 7; at > -1 && k < html.Length && char.IsDigit(html[k]); k++)
            {
                id += html[k];
            }
            if (id == "")
            {
                MessageBox.Show("无法读取店铺ID,请检查店铺网址是否正确.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            this.request.ShopId = id;
            this.request.NeedLogin = this.chkLogin.Checked;
            this.request.Cancelled = false;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

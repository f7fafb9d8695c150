/*
 * Shows and changes the product's activation state. On load it reads the stored license info, then
 * sets the icon and status text. When activated, a key segment of "KEY" means serial-number
 * activation, and any other segment is shown as the account user name. The activate button sends
 * the trimmed user name and the password to ActivationService. HandleReply then saves the returned
 * key and starts timerClose, whose tick exits the whole application.
 */
#pragma warning disable
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Web;
using telraRen.Cow;
using ActivationResponses;
using ActivationServices;
using AppGlobals;
using AppLauncher;
using SoftwareActivation;
using ActivationStatus;
using Licensing;

namespace Activation
{
    internal partial class ActivationForm : Form
    {
        internal ActivationForm()
        {
            this.InitializeComponent();

        }

        private void ActivationForm_Load(object sender, EventArgs e)
        {
            this.Text = this.Text + " - " + SoftwareCheck.ProductName;
            ActivationInfo info = (ActivationInfo)StartupController.License.GetLicenseInfo();//激活器信息
            // Any value other than 1 counts as not activated and keeps the designer's default text
            // in lInfo.
            if (info.k53uJmbdhq != 1) { this.pbIcon.Image = telraRen.Cow.Properties.Resources.ActionNoIcon(); return; }//未激活返回
            this.pbIcon.Image = telraRen.Cow.Properties.Resources.ActionYesIcon();//设置激活状态ICON
            string key = (string)StartupController.License.GetKeySegment();
            // ToUpper makes the match case-insensitive, so "key" also means serial-number
            // activation.
            if (key.ToUpper() == "KEY"){
            this.lInfo.Text = info.aEXuW0LsOg + ",当前已通过序列号方式激活."; return; }
            this.txtUser.Text = key;
            this.lInfo.Text = info.aEXuW0LsOg + ",当前激活账号用户名 (" + key + ")";
        }

        private void btnActTxz_Click(object sender, EventArgs e)
        {
            //开始按键提交激活账号
            this.txtUser.Text = this.txtUser.Text.Trim();
            // Only the user name is checked here; an empty password is still sent.
            if (this.txtUser.Text == "") { System.Windows.Forms.MessageBox.Show("没填写账号用户名,必须填写账号的用户名", "", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            ActivationReply reply = (ActivationReply)(new ActivationService("")).HOU2MYSp7W(this.txtUser.Text, this.txtPass.Text);//请求激活账号
            this.HandleReply(reply);
        }

        private void HandleReply(ActivationReply reply)
        {
            // Both 0 and -1 show the message with an error icon, and any value other than 0, -1 or
            // 1 shows nothing.
            if (reply.k53uJmbdhq == 0) { System.Windows.Forms.MessageBox.Show(reply.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Hand); return; }
            if (reply.k53uJmbdhq == -1) { System.Windows.Forms.MessageBox.Show(reply.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Hand); return; }
            if (reply.k53uJmbdhq == 1)
            {
                // An empty Tq2uTH7tAL with a value of 1 only shows the message and saves nothing.
                if (reply.Tq2uTH7tAL == "") { System.Windows.Forms.MessageBox.Show(reply.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
                StartupController.License.SaveLicenseKey(reply.Tq2uTH7tAL);
                this.pbIcon.Image = telraRen.Cow.Properties.Resources.ActionYesIcon();//设置激活状态ICON
                
                System.Windows.Forms.MessageBox.Show("激活成功.现在将自动关闭,\n\n待下次运行本软件将改为已激活状态.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // No Interval is set in the designer, so the timer uses its default interval
                // before exiting the application.
                this.timerClose.Enabled = true;
                return;
            }
        }

        private void timerClose_Tick(object sender, EventArgs e) { System.Windows.Forms.Application.Exit(); }

        private void btnHelpTxz_Click(object sender, EventArgs e)
        {
            //显示帮助
            telraRen.Cob.HelpFm helpWindow = new telraRen.Cob.HelpFm();
            // ServiceUrl's result is joined without a separator, so it must already end with one.
            string url = SoftwareCheck.ServiceUrl() + "soft_data.aspx?pv=help&pn=shop_txz";
            helpWindow.ShowUrl("账号激活相关帮助", url, 350);
            helpWindow.Show();
        }
    }
}
#pragma warning restore

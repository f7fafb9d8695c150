/*
 * Activation dialog. On load it shows this machine's code and the current state: the icon, plus
 * either a masked key or the account name. The activate button trims the key, rejects empty or
 * masked input, and checks that the key's machine part matches this machine. It then submits the
 * key and passes the reply to HandleActResult, which can save the key and enable a timer that
 * exits the application. Pressing the mouse in the key box pastes clipboard text that Device2
 * recognises. The help button opens HelpFm on a service URL.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;

using telraRen.Cow;
namespace telraRen.Cow.CS

{
    /// <summary>
    /// 激活序列号
    /// </summary>
    internal partial class ifrmActSn : System.Windows.Forms.Form
    {
        internal ifrmActSn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keys shorter than 20 characters give "", leaving the box empty. Otherwise the 8
        /// characters starting 17 from the end become asterisks. For a 20-character key that is
        /// indexes 3 to 10. Replace swaps every occurrence of that substring.
        /// </summary>
        private string GetSnMask(string _sn){
            if(_sn.Length < 20){return "";}
            string xstr=_sn.Substring(_sn.Length-17,8);
            string _str=_sn.Replace(xstr,"********");
            return _str;
        }

        private bool IsMaskFlag(string _sn)
        {
            bool f = false;
            if (_sn.Length >= 20)
            {
                // Takes 10 characters starting 18 from the end, which is the masked span plus one
                // character on each side. A masked key therefore matches only when dashes surround
                // the asterisks.
                string xstr = _sn.Substring(_sn.Length - 18, 10);
                if (xstr == "-********-")
                {
                    f = true;
                }
                return f;
            }
            return f;
        }

        private void ifrmActSn_Load(object sender, EventArgs e)
        {
            Text += " - " + SoftwareActivation.SoftwareCheck.ProductName;
            ActivationStatus.ActivationInfo gc = AppLauncher.StartupController.License.GetLicenseInfo();
            // For any value other than 1, lInfo keeps its designer text and only the inactive icon
            // is set.
            if (gc.k53uJmbdhq != 1)
            {
                pbIcon.Image = telraRen.Cow.Properties.Resources.ActionNoIcon();
            }
            else
            {
                pbIcon.Image = telraRen.Cow.Properties.Resources.ActionYesIcon();
                string xActType = AppLauncher.StartupController.License.GetKeySegment();
                // The comparison ignores case. Any other segment is shown as the account name.
                if (xActType.ToUpper() == "KEY")
                {
                  
                    txtSn.Text = this.GetSnMask(AppLauncher.StartupController.License.LicenseKey);
                    lInfo.Text = gc.aEXuW0LsOg + ",当前是通过文本框中的序列号来激活.";
             
                }
                else
                {
                    lInfo.Text = gc.aEXuW0LsOg + ",当前激活通行证用户名 (" + xActType + ")";
                }
      
            }
            
            Registration.Request gh = new Registration.Request();
            this.txtUss.Text = gh.FormatMachineCode(gh.GetMachineCode());
        }

        /// <summary>
        /// The designer sets no Interval, so the default of 100 ms applies. The tick exits the
        /// whole application, not just this form.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            Application.Exit();
         }

        /// <summary>
        /// -1 or 0 shows aEXuW0LsOg as an error. A value of 1 with a non-empty Tq2uTH7tAL saves it
        /// as the license key and starts the exit timer. A value of 1 with an empty one only shows
        /// the message. Any other value does nothing.
        /// </summary>
        private void HandleActResult(ActivationResponses.ActivationReply result)
        {
            if (result.k53uJmbdhq == -1 || result.k53uJmbdhq == 0)
            {
                MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);return;
            }
            else if (result.k53uJmbdhq == 1)
            {
                if (result.Tq2uTH7tAL != "")
                {
                    AppLauncher.StartupController.License.SaveLicenseKey(result.Tq2uTH7tAL);
                    pbIcon.Image = telraRen.Cow.Properties.Resources.ActionYesIcon();
                    MessageBox.Show("激活成功.现在将自动关闭,\n\n待下次运行本软件将改为已激活状态.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  
                    timer.Enabled = true;
                }
                else
                {
                    MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return;
            }
            
        }

        private void btnActSn_Click(object sender, EventArgs e)
        {

            // The trimmed text is written back, so the checks and the request all use the same
            // value.
            this.txtSn.Text = this.txtSn.Text.Trim();
            if (this.txtSn.Text == "")
            {
                MessageBox.Show("没填写序列号,必须填写序列号才能激活","",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                return;
            }
            if (this.IsMaskFlag(this.txtSn.Text))
            {
                MessageBox.Show("当前输入的序列号是经过加密显示的,必须填写原始的序列号才能继续", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            //检查当前序列号是不是这台机器的?
            Registration.Request xmyr = new Registration.Request();
            // Device2 extracts the machine part of the key; once decoded, it is compared with this
            // machine's own code.
            Devices.Device2 g24 = new Devices.Device2(this.txtSn.Text);
            string str1 = xmyr.DecodeMachineCode(g24.GetMachinePart());
            string str2 = xmyr.GetMachineCode();
            if (xmyr.IsSameMachine(str1, str2) == false)
            {
                MessageBox.Show("当前输入的序列号不是您这台电脑的,无法使用", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            ActivationServices.ActivationService gf = new ActivationServices.ActivationService("");
            ActivationResponses.ActivationReply gg = gf.HOU2MYSp7W("key", this.txtSn.Text);
            HandleActResult(gg);

        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // ShowUrl comes before Show, because the download starts on the form's Load event.
            string url = SoftwareActivation.SoftwareCheck.ServiceUrl() + "soft_data.aspx?pv=help&pn=shop_sn";
            telraRen.Cob.HelpFm gg = new telraRen.Cob.HelpFm();
            gg.ShowUrl("", url, 350);
            gg.Show();

        }

        private void txtSn_MouseDown(object sender, MouseEventArgs e)
        {
            // Runs on every mouse press. GetText returns an empty string when the clipboard holds
            // no text. The box is replaced only when Device2 reports V3 as "V3"; otherwise the
            // typed text stays.
            string tmp = Clipboard.GetText().Trim();
            Devices.Device2 g24=new Devices.Device2(tmp);
            if(g24.V3=="V3"){
                txtSn.Text = tmp;}
        }
 
     }
  }

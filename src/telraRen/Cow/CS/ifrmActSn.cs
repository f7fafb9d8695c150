using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;

using telraRen.Cur;

using telraRen.Cur.NET;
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
            Text += " - " + telraRen.Cob.GClass6.string_4;
            GClass0 gc = GClass17.gclass20_0.method_1();
            if (gc.int_0 != 1)
            {
                pbIcon.Image = telraRen.Cow.Properties.Resources.Action_No;
            }
            else
            {
                pbIcon.Image = telraRen.Cow.Properties.Resources.Action_Yes;
                string xActType = GClass17.gclass20_0.method_3();
                if (xActType.ToUpper() == "KEY")
                {
                  
                    txtSn.Text = this.GetSnMask(GClass17.gclass20_0.string_0);
                    lInfo.Text = gc.string_0 + ",当前是通过文本框中的序列号来激活.";
             
                }
                else
                {
                    lInfo.Text = gc.string_0 + ",当前激活通行证用户名 (" + xActType + ")";
                }
      
            }
            
            Class4 gh = new Class4();
            this.txtUss.Text = gh.method_3(gh.method_2());
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Application.Exit();
         }

        private void HandleActResult(GClass1 result)
        {
            if (result.int_0 == -1 || result.int_0 == 0)
            {
                MessageBox.Show(result.string_0, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);return;
            }
            else if (result.int_0 == 1)
            {
                if (result.string_1 != "")
                {
                    GClass17.gclass20_0.method_0(result.string_1);
                    pbIcon.Image = telraRen.Cow.Properties.Resources.Action_Yes;
                    MessageBox.Show("激活成功.现在将自动关闭,\n\n待下次运行本软件将改为已激活状态.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  
                    timer.Enabled = true;
                }
                else
                {
                    MessageBox.Show(result.string_0, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return;
            }
            
        }

        private void btnActSn_Click(object sender, EventArgs e)
        {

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
            Class4 xmyr = new Class4();
            GClass24 g24 = new GClass24(this.txtSn.Text);
            string str1 = xmyr.method_4(g24.String_6);
            string str2 = xmyr.method_2();
            if (xmyr.method_5(str1, str2) == false)
            {
                MessageBox.Show("当前输入的序列号不是您这台电脑的,无法使用", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            GClass23 gf = new GClass23("");
            GClass1 gg = gf.method_2("key", this.txtSn.Text);
            HandleActResult(gg);

        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            string url = telraRen.Cob.GClass6.String_0 + "soft_data.aspx?pv=help&pn=shop_sn";
            telraRen.Cob.HelpFm gg = new telraRen.Cob.HelpFm();
            gg.ShowUrl("", url, 350);
            gg.Show();

        }

        private void txtSn_MouseDown(object sender, MouseEventArgs e)
        {
            string tmp = Clipboard.GetText().Trim();
            GClass24 g24=new GClass24(tmp);
            if(g24.String_1=="V3"){
                txtSn.Text = tmp;}
        }
 
     }
  }

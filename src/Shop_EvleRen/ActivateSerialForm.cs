/*
 * Defines a Windows Forms dialog for activating the product with a serial number. On load it reads
 * the current license through StartupController.License, sets a status icon and text, and shows
 * this computer's formatted machine code. When the user clicks the activate button, the serial is
 * checked locally first: it must not be empty, must not be the masked display form, and its
 * embedded machine part must match this computer. Only then is it sent to ActivationService. A
 * reply that carries a key is saved, and tmrClose then exits the application.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using telraRen.Cow.Properties;

using Devices;
using Registration;
using ActivationResponses;
using ActivationServices;
using ActivationStatus;
using SoftwareActivation;
using AppLauncher;

namespace Shop_EvleRen
{
    internal class ActivateSerialForm : Form
    {
        private IContainer components;
        /// <summary>
        /// Created disabled. ShowActivationResult enables it only after a key is saved, so the
        /// first tick exits the whole application.
        /// </summary>
        private System.Windows.Forms.Timer tmrClose;
        private Label lInfo;
        private PictureBox pbIcon;
        private ToolTip toolTip;
        private TextBox txtSn;
        private Button btnActSn;
        private Button btnHelp;
        private Label label1;
        private Label label2;
        private TextBox txtUss;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ActivateSerialForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns an empty string for serials shorter than 20 characters. Otherwise it takes the 8
        /// characters starting 17 from the end and replaces them with asterisks. For a 29-character
        /// serial, those are the characters at indexes 12 through 19. Replace acts on every
        /// matching occurrence, not just that position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MaskSerial(string serial)
        {
            if (serial.Length < 20) { return ""; }
            string part = serial.Substring(serial.Length - 17, 8);
            return serial.Replace(part, "********");
        }

        /// <summary>
        /// Looks at 10 characters starting 18 from the end: the 8 masked positions plus one
        /// character on each side. It therefore recognizes MaskSerial's output only when both
        /// flanking characters are dashes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsMaskedSerial(string serial)
        {
            if (serial.Length < 20)
            {
                return false;
            }
            return serial.Substring(serial.Length - 18, 10) == "-********-";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivateSerialForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + SoftwareCheck.ProductName;
            ActivationInfo status = StartupController.License.GetLicenseInfo();
            // Any value other than 1 keeps the form in the not-activated look and leaves lInfo at
            // its designer text.
            if (status.k53uJmbdhq != 1)
            {
                pbIcon.Image = Resources.ActionNoIcon();
            }
            else
            {
                pbIcon.Image = Resources.ActionYesIcon();
                string userName = StartupController.License.GetKeySegment();
                // The comparison ignores case. A "KEY" segment means the license came from a
                // serial, so only the masked form is displayed, never the real key.
                if (userName.ToUpper() == "KEY")
                {
                    txtSn.Text = MaskSerial(StartupController.License.LicenseKey);
                    lInfo.Text = status.aEXuW0LsOg + ",当前是通过文本框中的序列号来激活.";
                }
                else
                {
                    lInfo.Text = status.aEXuW0LsOg + ",当前激活通行证用户名 (" + userName + ")";
                }
            }
            // The machine code is filled in for every license state.
            Request request = new Request();
            txtUss.Text = request.FormatMachineCode(request.GetMachineCode());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tmrClose_Tick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowActivationResult(ActivationReply result)
        {
            // Replies with values other than -1, 0 or 1 fall through without any message.
            if (result.k53uJmbdhq == -1 || result.k53uJmbdhq == 0)
            {
                MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (result.k53uJmbdhq == 1)
            {
                // A success value without a key shows the server text as information and saves
                // nothing.
                if (result.Tq2uTH7tAL == "")
                {
                    MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                StartupController.License.SaveLicenseKey(result.Tq2uTH7tAL);
                pbIcon.Image = Resources.ActionYesIcon();
                MessageBox.Show("激活成功.现在将自动关闭,\n\n待下次运行本软件将改为已激活状态.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tmrClose.Enabled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnActSn_Click(object sender, EventArgs e)
        {
            txtSn.Text = txtSn.Text.Trim();
            if (txtSn.Text == "")
            {
                MessageBox.Show("没填写序列号,必须填写序列号才能激活", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // This blocks resubmitting the masked text that the load handler put in the box.
            if (IsMaskedSerial(txtSn.Text))
            {
                MessageBox.Show("当前输入的序列号是经过加密显示的,必须填写原始的序列号才能继续", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            Request request = new Request();
            Device2 device = new Device2(txtSn.Text);
            // The serial's embedded machine part must match this computer's code before any
            // request is sent.
            string serialMachine = request.DecodeMachineCode(device.GetMachinePart());
            string machineCode = request.GetMachineCode();
            if (request.IsSameMachine(serialMachine, machineCode))
            {
                ActivationReply result = new ActivationService("").HOU2MYSp7W("key", txtSn.Text);
                ShowActivationResult(result);
                return;
            }
            MessageBox.Show("当前输入的序列号不是您这台电脑的,无法使用", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnHelp_Click(object sender, EventArgs e)
        {
            telraRen.Cob.HelpFm help = new telraRen.Cob.HelpFm();
            string url = SoftwareCheck.ServiceUrl() + "soft_data.aspx?pv=help&pn=shop_sn";
            help.ShowUrl("激活码激活相关帮助", url, 350);
            help.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void txtSn_MouseDown(object sender, MouseEventArgs e)
        {
            string text = Clipboard.GetText().Trim();
            // A click in the box pastes the clipboard only when its trimmed text yields a Device2
            // whose V3 is "V3". Otherwise the box is left unchanged.
            if (new Device2(text).V3 == "V3")
            {
                txtSn.Text = text;
            }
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

        /// <summary>
        /// Wiring the Load event here is what makes ActivateSerialForm_Load run when the form is
        /// shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateSerialForm));
            tmrClose = new System.Windows.Forms.Timer(components);
            lInfo = new Label();
            pbIcon = new PictureBox();
            toolTip = new ToolTip(components);
            btnHelp = new Button();
            btnActSn = new Button();
            txtSn = new TextBox();
            label1 = new Label();
            label2 = new Label();
            txtUss = new TextBox();
            ((ISupportInitialize)pbIcon).BeginInit();
            this.SuspendLayout();
            tmrClose.Tick += new EventHandler(tmrClose_Tick);
            lInfo.Location = new Point(59, 128);
            lInfo.Name = "lInfo";
            lInfo.Size = new Size(438, 18);
            lInfo.TabIndex = 106;
            lInfo.Text = "当前还未激活,请购买后输入您的序列号即可激活.";
            lInfo.TextAlign = ContentAlignment.MiddleCenter;
            pbIcon.Location = new Point(41, 31);
            pbIcon.Name = "pbIcon";
            pbIcon.Size = new Size(64, 64);
            pbIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            pbIcon.TabIndex = 110;
            pbIcon.TabStop = false;
            toolTip.SetToolTip(pbIcon, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1;
            toolTip.IsBalloon = true;
            toolTip.ReshowDelay = 100;
            btnHelp.Location = new Point(309, 90);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new Size(86, 23);
            btnHelp.TabIndex = 3;
            btnHelp.Text = "相关帮助";
            toolTip.SetToolTip(btnHelp, "关于序列号和激活的相关帮助.\r\n如果您不明白序列号,请参考此帮助.");
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            btnActSn.Location = new Point(198, 90);
            btnActSn.Name = "btnActSn";
            btnActSn.Size = new Size(92, 23);
            btnActSn.TabIndex = 2;
            btnActSn.Text = "开始激活";
            toolTip.SetToolTip(btnActSn, "填写序列号后点这个按钮可激活.\r\n建议用复制粘贴的方法,避免输错");
            btnActSn.UseVisualStyleBackColor = true;
            btnActSn.Click += new EventHandler(btnActSn_Click);
            txtSn.Location = new Point(167, 59);
            txtSn.Name = "txtSn";
            txtSn.Size = new Size(312, 21);
            txtSn.TabIndex = 1;
            txtSn.MouseDown += new MouseEventHandler(txtSn_MouseDown);
            label1.AutoSize = true;
            label1.Location = new Point(120, 62);
            label1.Name = "label1";
            label1.Size = new Size(41, 12);
            label1.TabIndex = 111;
            label1.Text = "序列号";
            label2.AutoSize = true;
            label2.Location = new Point(120, 37);
            label2.Name = "label2";
            label2.Size = new Size(41, 12);
            label2.TabIndex = 112;
            label2.Text = "机器码";
            txtUss.Location = new Point(168, 32);
            txtUss.Name = "txtUss";
            txtUss.ReadOnly = true;
            txtUss.Size = new Size(311, 21);
            txtUss.TabIndex = 113;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(546, 180);
            this.Controls.Add(txtUss);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(btnHelp);
            this.Controls.Add(btnActSn);
            this.Controls.Add(txtSn);
            this.Controls.Add(lInfo);
            this.Controls.Add(pbIcon);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ifrmActSn";
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "正版激活";
            this.Load += new EventHandler(ActivateSerialForm_Load);
            ((ISupportInitialize)pbIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

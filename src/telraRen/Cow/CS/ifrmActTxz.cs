/*
 * Activates the product with a user name and password. On load it reads the current licence
 * through the startup controller and shows a state icon. For an existing activation it either
 * notes a serial-key activation or fills in the stored user name. The activate button sends the
 * credentials to ActivationService, and ShowActivationResult saves any returned key and starts
 * closeTimer, whose first tick exits the application.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using telraRen.Cob;
using telraRen.Cow.Properties;

namespace telraRen.Cow.CS
{
    internal class ifrmActTxz : Form
    {
        private IContainer components;
        private Timer closeTimer;
        private Label lInfo;
        private Button btnActTxz;
        private TextBox txtPass;
        private TextBox txtUser;
        private Label lPass;
        private Label lUser;
        private PictureBox pbIcon0;
        private PictureBox pbIcon;
        private Button btnHelpTxz;
        private ToolTip toolTip;

        internal ifrmActTxz() { this.InitializeComponent(); }

        private void ifrmActTxz_Load(object sender, EventArgs e)
        {
            this.Text += " - " + SoftwareActivation.SoftwareCheck.ProductName;

            ActivationStatus.ActivationInfo status = AppLauncher.StartupController.License.GetLicenseInfo();
            if (status.k53uJmbdhq == 1) {
                this.pbIcon.Image = Resources.ActionYesIcon();
                string str = AppLauncher.StartupController.License.GetKeySegment();
                // A key segment equal to KEY, in any letter case, marks a serial activation; any
                // other value is taken as the user name and prefilled.
                if (str.ToUpper() == "KEY") {
                    this.lInfo.Text = status.aEXuW0LsOg + ",当前已通过序列号方式激活.";
                } else {
                    this.txtUser.Text = str;
                    this.lInfo.Text = status.aEXuW0LsOg + ",当前激活通行证用户名 (" + str + ")";
                }
            } else
                this.pbIcon.Image = Resources.ActionNoIcon();
        }

        private void closeTimer_Tick(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void ShowActivationResult(ActivationResponses.ActivationReply result)
        {
            // A k53uJmbdhq of -1 or 0 shows the message as an error. A value of 1 with a non-empty
            // Tq2uTH7tAL saves that value as the licence key, while 1 with an empty one only shows
            // the message. Any other value shows nothing.
            if (result.k53uJmbdhq == -1 || result.k53uJmbdhq == 0)
                MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else if (result.k53uJmbdhq == 1 && !(result.Tq2uTH7tAL == "")) {
                AppLauncher.StartupController.License.SaveLicenseKey(result.Tq2uTH7tAL);

                this.pbIcon.Image = Resources.ActionYesIcon();
                MessageBox.Show("激活成功.现在将自动关闭,\n\n待下次运行本软件将改为已激活状态.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // closeTimer keeps the designer's default interval, so the exit follows shortly
                // after the message box is dismissed.
                this.closeTimer.Enabled = true;
            } else if (result.k53uJmbdhq == 1)
                MessageBox.Show(result.aEXuW0LsOg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btnActTxz_Click(object sender, EventArgs e)
        {
            // Trimming first means a name made only of spaces is rejected as empty below.
            this.txtUser.Text = this.txtUser.Text.Trim();

            if (this.txtUser.Text == "") {
                MessageBox.Show("没填写通行证用户名,必须填写通行证的用户名", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            ActivationServices.ActivationService passport = new ActivationServices.ActivationService("");

            ShowActivationResult(passport.HOU2MYSp7W(this.txtUser.Text, this.txtPass.Text));
        }

        private void btnHelpTxz_Click(object sender, EventArgs e)
        {
            HelpFm helpFm = new HelpFm();
            string url = SoftwareActivation.SoftwareCheck.ServiceUrl() + "soft_data.aspx?pv=help&pn=shop_txz";
            helpFm.ShowUrl("", url, 350);
            helpFm.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ifrmActTxz));
            this.closeTimer = new Timer(components);
            this.lInfo = new Label();
            this.btnActTxz = new Button();
            this.txtPass = new TextBox();
            this.txtUser = new TextBox();
            this.lPass = new Label();
            this.lUser = new Label();
            this.pbIcon0 = new PictureBox();
            this.pbIcon = new PictureBox();
            this.btnHelpTxz = new Button();
            this.toolTip = new ToolTip(components);
            ((ISupportInitialize)this.pbIcon0).BeginInit();
            ((ISupportInitialize)this.pbIcon).BeginInit();
            this.SuspendLayout();

            // closeTimer;
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);

            // lInfo;
            this.lInfo.Location = new Point(25, 101);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new Size(438, 18);
            this.lInfo.TabIndex = 106;
            this.lInfo.Text = "当前还未激活,请购买后输入通行证用户和密码即可激活.";
            this.lInfo.TextAlign = ContentAlignment.MiddleCenter;

            // btnActTxz;
            this.btnActTxz.Location = new Point(338, 31);
            this.btnActTxz.Name = "btnActTxz";
            this.btnActTxz.Size = new Size(94, 23);
            this.btnActTxz.TabIndex = 4;
            this.btnActTxz.Text = "开始激活";
            this.toolTip.SetToolTip(this.btnActTxz, "填写通行证用户和密码后点这里可激活.\r\n没有通行证可参考帮助");
            this.btnActTxz.UseVisualStyleBackColor = true;
            this.btnActTxz.Click += new EventHandler(this.btnActTxz_Click);

            // txtPass;
            this.txtPass.Location = new Point(200, 63);
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new Size(108, 21);
            this.txtPass.TabIndex = 3;

            // txtUser;
            this.txtUser.Location = new Point(200, 33);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(108, 21);
            this.txtUser.TabIndex = 2;

            // lPass;
            this.lPass.AutoSize = true;
            this.lPass.Location = new Point(129, 66);
            this.lPass.Name = "lPass";
            this.lPass.Size = new Size(65, 12);
            this.lPass.TabIndex = 1;
            this.lPass.Text = "通行证密码";

            // lUser;
            this.lUser.AutoSize = true;
            this.lUser.Location = new Point(117, 36);
            this.lUser.Name = "lUser";
            this.lUser.Size = new Size(77, 12);
            this.lUser.TabIndex = 0;
            this.lUser.Text = "通行证用户名";

            // pbIcon0;
            this.pbIcon0.Image = (Image)resources.GetObject("pbIcon0.Image");
            this.pbIcon0.Location = new Point(30, 22);
            this.pbIcon0.Name = "pbIcon0";
            this.pbIcon0.Size = new Size(64, 64);
            this.pbIcon0.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbIcon0.TabIndex = 109;
            this.pbIcon0.TabStop = false;
            this.toolTip.SetToolTip(this.pbIcon0, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");
            this.pbIcon0.Visible = false;

            // pbIcon;
            this.pbIcon.Location = new Point(30, 22);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new Size(64, 64);
            this.pbIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbIcon.TabIndex = 110;
            this.pbIcon.TabStop = false;
            this.toolTip.SetToolTip(this.pbIcon, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");

            // btnHelpTxz;
            this.btnHelpTxz.Location = new Point(338, 61);
            this.btnHelpTxz.Name = "btnHelpTxz";
            this.btnHelpTxz.Size = new Size(94, 23);
            this.btnHelpTxz.TabIndex = 111;
            this.btnHelpTxz.Text = "相关帮助";
            this.toolTip.SetToolTip(this.btnHelpTxz, "关于通行证和激活的相关帮助.\r\n如果您不明白通行证,请参考此帮助.");
            this.btnHelpTxz.UseVisualStyleBackColor = true;
            this.btnHelpTxz.Click += new EventHandler(this.btnHelpTxz_Click);

            // toolTip;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;

            // ifrmActTxz;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(479, 144);
            this.Controls.Add(this.btnHelpTxz);
            this.Controls.Add(this.btnActTxz);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.pbIcon0);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.lPass);
            this.Controls.Add(this.lUser);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmActTxz";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "正版激活";
            this.Load += new EventHandler(this.ifrmActTxz_Load);
            ((ISupportInitialize)this.pbIcon0).EndInit();
            ((ISupportInitialize)this.pbIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

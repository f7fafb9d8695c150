/*
 * Shows a message passed to method_0 together with a link to the product site. The close button,
 * closing the window and the countdown timer each call Application.Exit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using telraRen.Cob;

namespace telraRen.Cow.CS
{
    internal class ifrmPirate : Form
    {
        private IContainer components;
        private Label lInfo;
        private PictureBox pictureBox1;
        private Button btnClose;
        private Label lblAbout2;
        private LinkLabel llUrl;
        private Timer closeTimer;

        public ifrmPirate()
        {
            this.InitializeComponent();
        }

        internal void method_0(string info)
        {
            lInfo.Text = info;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void ifrmPirate_Load(object sender, EventArgs e)
        {
            this.Text += " - " + SoftwareActivation.SoftwareCheck.ProductName;
            this.llUrl.Text = this.llUrl.Text.Replace("{ViewSite}", SoftwareActivation.SoftwareCheck.SiteName);
        }

        private void ifrmPirate_FormClosing(object sender, FormClosingEventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void closeTimer_Tick(object sender, System.EventArgs e)
        {
            // Tag starts as the string 60 and holds an int after the first tick. Each second the
            // button shows 60, 59 and so on down to 0, and the tick that shows 0 also exits, about
            // 61 seconds after the timer starts.
            this.btnClose.Text = "关 闭 (" + this.closeTimer.Tag + ")";
            if (System.Convert.ToInt32(this.closeTimer.Tag) != 0)
                this.closeTimer.Tag = (object)(System.Convert.ToInt32(this.closeTimer.Tag) - 1);
            else
                System.Windows.Forms.Application.Exit();
        }

        private void llUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the whole link text, with the placeholder already replaced in Load.
            AppLauncher.StartupController.OpenWebsite(this.llUrl.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ifrmPirate));
            this.lInfo = new Label();
            this.pictureBox1 = new PictureBox();
            this.btnClose = new Button();
            this.lblAbout2 = new Label();
            this.llUrl = new LinkLabel();
            this.closeTimer = new Timer(this.components);
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();

            this.lInfo.Location = new Point(139, 29);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new Size(294, 72);
            this.lInfo.TabIndex = 0;
            this.lInfo.Text = "...";

            this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(43, 29);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(57, 50);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;

            this.btnClose.Location = new Point(331, 104);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(102, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关 闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.lblAbout2.AutoSize = true;
            this.lblAbout2.Location = new Point(30, 109);
            this.lblAbout2.Name = "lblAbout2";
            this.lblAbout2.Size = new Size(59, 12);
            this.lblAbout2.TabIndex = 15;
            this.lblAbout2.Text = "官方网站:";

            this.llUrl.AutoSize = true;
            this.llUrl.LinkColor = Color.Navy;
            this.llUrl.Location = new Point(95, 109);
            this.llUrl.Name = "llUrl";
            this.llUrl.Size = new Size(107, 12);
            this.llUrl.TabIndex = 14;
            this.llUrl.TabStop = true;
            this.llUrl.Text = "http://{ViewSite}";
            this.llUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llUrl_LinkClicked);

            this.closeTimer.Enabled = true;
            this.closeTimer.Interval = 1000;
            this.closeTimer.Tag = (object)"60";
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);

            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(468, 139);
            this.Controls.Add(this.lblAbout2);
            this.Controls.Add(this.llUrl);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmPirate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.FormClosing += new FormClosingEventHandler(this.ifrmPirate_FormClosing);
            this.Load += new EventHandler(this.ifrmPirate_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

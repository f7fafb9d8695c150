/*
 * Shows a fixed-size notice window with a caller-supplied message, a site link and a close button,
 * and ends the whole application when it goes away. Load adds the product name to the caption and
 * puts the site name into the link. A one-second timer counts down on the close button and exits
 * at zero. The button, the window's own closing and the timer each call Application.Exit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace SplashNotice
{
    internal partial class NoticeForm : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;

        private global::System.Windows.Forms.Label lInfo;

        private global::System.Windows.Forms.PictureBox pictureBox1;

        private global::System.Windows.Forms.Button btnClose;

        private global::System.Windows.Forms.Label lblAbout2;

        private global::System.Windows.Forms.LinkLabel llUrl;

        /// <summary>
        /// Its Tag holds the seconds left. InitializeComponent sets it to the string "60", and each
        /// tick replaces it with an int, so Convert.ToInt32 reads either form.
        /// </summary>
        private global::System.Windows.Forms.Timer closeTimer;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoticeForm()
        {
            InitializeComponent();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetInfoText(global::System.String text)
        {
            // Only the label text changes, so this can be called before or after the form is
            // shown.
            lInfo.Text = text;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnClose_Click(global::System.Object sender, global::System.EventArgs e)
        {
            Application.Exit();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NoticeForm_Load(global::System.Object sender, global::System.EventArgs e)
        {
            // The title becomes the designer caption, " - ", and the product name, added once per
            // Load.
            this.Text = string.Concat(this.Text, " - ", SoftwareActivation.SoftwareCheck.ProductName);
            llUrl.Text = llUrl.Text.Replace("{ViewSite}", SoftwareActivation.SoftwareCheck.SiteName);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NoticeForm_FormClosing(global::System.Object sender, global::System.Windows.Forms.FormClosingEventArgs e)
        {
            // Any way the window closes, including the title-bar close, ends the application
            // rather than just this form.
            Application.Exit();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void closeTimer_Tick(global::System.Object sender, global::System.EventArgs e)
        {
            // The caption shows the count before it drops, so from 60 it reads 60, 59 … 0. The
            // exit comes on the 61st tick, about 61 seconds after construction, since the timer is
            // enabled in InitializeComponent.
            btnClose.Text = string.Concat("关 闭 (", closeTimer.Tag, ")");
            if (Convert.ToInt32(closeTimer.Tag) != 0)
            {
                closeTimer.Tag = Convert.ToInt32(closeTimer.Tag) - 1;
            }
            else
            {
                Application.Exit();
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void llUrl_LinkClicked(global::System.Object sender, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The displayed text is passed as it stands, so the target is whatever Load left after
            // the placeholder replacement.
            global::AppLauncher.StartupController.OpenWebsite(llUrl.Text);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(global::System.Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(NoticeForm));
            lInfo = new global::System.Windows.Forms.Label();
            pictureBox1 = new global::System.Windows.Forms.PictureBox();
            btnClose = new global::System.Windows.Forms.Button();
            lblAbout2 = new global::System.Windows.Forms.Label();
            llUrl = new global::System.Windows.Forms.LinkLabel();
            closeTimer = new global::System.Windows.Forms.Timer(components);
            ((global::System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();

            lInfo.Location = new global::System.Drawing.Point(139, 29);
            lInfo.Name = "lInfo";
            lInfo.Size = new global::System.Drawing.Size(294, 72);
            lInfo.TabIndex = 0;
            lInfo.Text = "...";

            pictureBox1.Image = (global::System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new global::System.Drawing.Point(43, 29);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new global::System.Drawing.Size(57, 50);
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;

            btnClose.Location = new global::System.Drawing.Point(331, 104);
            btnClose.Name = "btnClose";
            btnClose.Size = new global::System.Drawing.Size(102, 23);
            btnClose.TabIndex = 2;
            btnClose.Text = "关 闭";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new global::System.EventHandler(btnClose_Click);

            lblAbout2.AutoSize = true;
            lblAbout2.Location = new global::System.Drawing.Point(30, 109);
            lblAbout2.Name = "lblAbout2";
            lblAbout2.Size = new global::System.Drawing.Size(59, 12);
            lblAbout2.TabIndex = 15;
            lblAbout2.Text = "官方网站:";

            llUrl.AutoSize = true;
            llUrl.LinkColor = global::System.Drawing.Color.Navy;
            llUrl.Location = new global::System.Drawing.Point(95, 109);
            llUrl.Name = "llUrl";
            llUrl.Size = new global::System.Drawing.Size(107, 12);
            llUrl.TabIndex = 14;
            llUrl.TabStop = true;
            llUrl.Text = "http://{ViewSite}";
            llUrl.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(llUrl_LinkClicked);

            closeTimer.Enabled = true;
            closeTimer.Interval = 1000;
            closeTimer.Tag = "60";
            closeTimer.Tick += new global::System.EventHandler(closeTimer_Tick);

            AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(468, 139);
            Controls.Add(lblAbout2);
            Controls.Add(llUrl);
            Controls.Add(btnClose);
            Controls.Add(pictureBox1);
            Controls.Add(lInfo);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "ifrmPirate";
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "提示";
            FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(NoticeForm_FormClosing);
            Load += new global::System.EventHandler(NoticeForm_Load);
            ((global::System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

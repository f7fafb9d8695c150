/*
 * Shows a web page in a fixed-size window. ShowPage sets the title, navigates the docked browser
 * and keeps the address in Tag. The reload timer, once enabled, reads that Tag back to load the
 * page again after three seconds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telraRen.Cob
{
    public class BorwFm : Form
    {
        private IContainer components;
        private WebBrowser web;
        private Timer reloadTimer;

        public BorwFm() { this.InitializeComponent(); }

        internal void ShowPage(string title, string url) { this.ShowPage(title, url, true);}

        public void ShowPage(string title, string url, bool closable)
        {
            this.Text = title;
            this.web.Url = new Uri(url);
            this.Tag = url;
            this.ControlBox = closable;
        }

        private void BorwFm_Load(object sender, EventArgs e)
        {
        }

        private void BorwFm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When ShowPage is called with closable false, the control box is hidden and this
            // handler also cancels every close request, including Close() calls made from code.
            if (!this.ControlBox)
                e.Cancel = true;
        }

        private void reloadTimer_Tick(object sender, EventArgs e)
        {
            // Casts Tag back to a string, so ShowPage must have run first. Disabling the timer
            // afterwards means each enabling gives exactly one reload.
            web.Url = new Uri((string)this.Tag);
            this.reloadTimer.Enabled = false;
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
            this.web = new WebBrowser();
            this.reloadTimer = new Timer(this.components);
            this.SuspendLayout();
            this.web.Dock = DockStyle.Fill;
            this.web.Location = new Point(0, 0);
            this.web.MinimumSize = new Size(20, 20);
            this.web.Name = "web";
            this.web.Size = new Size(584, 362);
            this.web.TabIndex = 0;
            this.reloadTimer.Interval = 3000;
            this.reloadTimer.Tick += new EventHandler(this.reloadTimer_Tick);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 362);
            this.Controls.Add(this.web);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BorwFm";
            this.ShowIcon = false;
            this.Text = "BorwFm";
            this.Load += new EventHandler(this.BorwFm_Load);
            this.FormClosing += new FormClosingEventHandler(this.BorwFm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}

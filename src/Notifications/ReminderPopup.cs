using System;
using System.Drawing;
using System.Windows.Forms;

namespace Notifications
{
    /// <summary>
    /// A small reminder window at the bottom right of the screen. It closes itself after a few
    /// seconds unless it is clicked or dragged; with keepOpen it stays until closed.
    /// </summary>
    public class ReminderPopup : Form
    {
        private Label lblMessage;

        private Timer closeTimer;

        private bool touched;

        public ReminderPopup()
        {
            this.lblMessage = new Label();
            this.closeTimer = new Timer();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Padding = new Padding(8);
            this.lblMessage.Click += this.OnTouched;
            this.closeTimer.Interval = 8000;
            this.closeTimer.Tick += this.OnCloseTick;
            this.ClientSize = new Size(260, 140);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.Click += this.OnTouched;
        }

        public void ShowMessage(string title, string msg, bool keepOpen)
        {
            this.Text = title;
            this.lblMessage.Text = msg;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(area.Right - this.Width, area.Bottom - this.Height);
            this.Show();
            // Moving the window (dragging it) counts as touching it, from here on.
            this.Move += this.OnTouched;
            if (!keepOpen)
            {
                this.closeTimer.Start();
            }
        }

        private void OnTouched(object sender, EventArgs e)
        {
            this.touched = true;
            this.closeTimer.Stop();
        }

        private void OnCloseTick(object sender, EventArgs e)
        {
            this.closeTimer.Stop();
            if (!this.touched)
            {
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.closeTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

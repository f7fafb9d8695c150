/*
 * Hides the host form and shows it only as a notification-area icon when it is minimized, then
 * restores it when that icon is clicked. When the control loads, it attaches a handler to its
 * parent form's SizeChanged event. Each minimize hides the form, and only the first minimize also
 * shows a balloon tip. SetIcon gives the form and the tray icon the same icon.
 */
namespace TrayMinimizer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    public class MinimizeToTrayControl : UserControl
    {
        private IContainer components;
        private NotifyIcon trayIcon;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MinimizeToTrayControl()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIcon(Icon icon)
        {
            Form form = FindForm();
            form.Icon = icon;
            trayIcon.Icon = icon;
            // The tooltip copies the form caption as it is now, so a later title change is not
            // carried over.
            trayIcon.Text = form.Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnControlLoad(object sender, EventArgs e)
        {
            // Load runs once the control sits on a form, so FindForm can find the parent here.
            FindForm().SizeChanged += OnFormSizeChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormSizeChanged(object sender, EventArgs e)
        {
            Form form = FindForm();
            if (form.WindowState != FormWindowState.Minimized)
            {
                return;
            }
            // Tag serves as a flag: it is set after the first balloon, so later minimizes skip the
            // balloon.
            if (trayIcon.Tag == null)
            {
                trayIcon.Tag = "mined";
                trayIcon.ShowBalloonTip(500, "\x63D0\x793A:\x5DF2\x7ECF\x6700\x5C0F\x5316\x5230\x4E86\x8FD9\x91CC.", form.Text, ToolTipIcon.Info);
            }
            form.Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTrayClick(object sender, EventArgs e)
        {
            Form form = FindForm();
            // Clicks on the icon do nothing while the form is not minimized.
            if (form.WindowState != FormWindowState.Minimized)
            {
                return;
            }
            form.Visible = true;
            form.WindowState = FormWindowState.Normal;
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new Container();
            trayIcon = new NotifyIcon(components);
            this.SuspendLayout();
            trayIcon.Visible = true;
            trayIcon.Click += OnTrayClick;
            AutoScaleMode = AutoScaleMode.None;
            this.Name = "CtcFormIcon";
            this.Size = new Size(5, 5);
            this.Load += OnControlLoad;
            this.ResumeLayout(false);
        }
    }
}

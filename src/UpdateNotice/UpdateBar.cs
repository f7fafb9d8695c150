/*
 * A strip of two links and a version label for the bottom of a window. On Load it writes the label
 * text, which can include licence details. The update link asks StartupController to check for
 * updates, and the activation link opens the startup windows. InitializeComponent builds the
 * controls and wires these handlers before Load can fire.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActivationStatus;
using AppLauncher;
using SoftwareActivation;
using StartupApp;

namespace UpdateNotice
{
    public class UpdateBar : UserControl
    {
        /// <summary>
        /// This container owns the ToolTip, so disposing it in Dispose also releases the tooltip.
        /// </summary>
        private IContainer components;

        private LinkLabel btnSn;

        private LinkLabel btnUpdate;

        private Label lblCopy;

        private ToolTip toolTip;

        public UpdateBar()
        {
            InitializeComponent();
        }

        private void UpdateBar_Load(object sender, EventArgs e)
        {
            // IndexOf returns -1 when the text is absent, so any product name containing it skips
            // InitState and leaves the design-time "Ver:0.0.0".
            if (Application.ProductName.IndexOf("Microsoft") > -1)
            {
                return;
            }
            InitState();
        }

        private void InitState()
        {
            String text = "";
            // The licence status is read only when the activation mode is non-zero; otherwise the label
            // shows just the version, e.g. "  当前版本:" followed by SoftwareCheck.AppProductVersion.
            if (StartupFlags.dwTWbWhJxf != 0)
            {
                ActivationInfo info = StartupController.License.GetLicenseInfo();
                // The licence value goes in parentheses ahead of the version, so a value X gives
                // "(X)  当前版本:" followed by the version.
                text = text + "(" + info.aEXuW0LsOg + ")";
            }
            text += "  当前版本:" + SoftwareCheck.AppProductVersion;
            lblCopy.Text = text;
        }

        private void btnUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StartupController.Updates.CheckForUpdates(true);
        }

        private void btnSn_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StartupController.ShowStartupWindows();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base Dispose runs on both paths, including when disposing is false and managed
            // components are left alone.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnSn = new LinkLabel();
            btnUpdate = new LinkLabel();
            lblCopy = new Label();
            toolTip = new ToolTip(components);
            SuspendLayout();
            btnSn.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            btnSn.AutoSize = true;
            btnSn.LinkColor = Color.Navy;
            btnSn.Location = new Point(73, 4);
            btnSn.Name = "btnSn";
            btnSn.Size = new Size(53, 12);
            btnSn.TabIndex = 51;
            btnSn.TabStop = true;
            btnSn.Text = "正版激活";
            toolTip.SetToolTip(btnSn, "通过这里把本软件激活为正版");
            btnSn.LinkClicked += btnSn_LinkClicked_1;
            btnUpdate.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            btnUpdate.AutoSize = true;
            btnUpdate.LinkColor = Color.Navy;
            btnUpdate.Location = new Point(2, 4);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(65, 12);
            btnUpdate.TabIndex = 50;
            btnUpdate.TabStop = true;
            btnUpdate.Text = "检查更新版";
            toolTip.SetToolTip(btnUpdate, "立即连接到更新服务器,检查是否有新版本.");
            btnUpdate.LinkClicked += btnUpdate_LinkClicked;
            lblCopy.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            lblCopy.Location = new Point(132, 2);
            lblCopy.Name = "lblCopy";
            lblCopy.Size = new Size(434, 17);
            lblCopy.TabIndex = 49;
            lblCopy.Text = "Ver:0.0.0";
            lblCopy.TextAlign = ContentAlignment.MiddleRight;
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1;
            toolTip.IsBalloon = true;
            toolTip.ReshowDelay = 100;
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(btnSn);
            base.Controls.Add(lblCopy);
            base.Controls.Add(btnUpdate);
            base.Name = "CtcDownBar";
            base.Size = new Size(569, 20);
            base.Load += UpdateBar_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Provides a bottom bar with an update-check link, an activation link, and a right-aligned label
 * that shows license status and version. On Load, ShowVersion fills the label unless
 * Application.ProductName contains "Microsoft"; in that case the label keeps its designer text
 * "Ver:0.0.0". The two links pass straight to AppLauncher.StartupController.
 */
namespace telraRen.Cow.CT
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using telraRen.Cob;
    using telraRen.Cow.CF;
    /// <summary>
    /// Cob底部栏
    /// </summary>
    public class CtcDownBar : System.Windows.Forms.UserControl
    {
        private IContainer components;

        public CtcDownBar()
        {
            this.InitializeComponent();
        }

        private LinkLabel btnSn;
        private LinkLabel btnUpdate;
        private Label lblCopy;

        private ToolTip toolTip;

        private void CtcDownBar_Load(object sender, EventArgs e)
        {
            // The label is filled only once per Load, so a later change in license state does not
            // update it.
            if (System.Windows.Forms.Application.ProductName.IndexOf("Microsoft") > -1) return;
            ShowVersion();

        }

        /// <summary>
        /// Builds "(status)  当前版本:x". The bracketed part comes from rsl.aEXuW0LsOg and appears only
        /// when dwTWbWhJxf is nonzero. E.g. with dwTWbWhJxf at 0 and AppProductVersion "2.1", the label reads
        /// "  当前版本:2.1".
        /// </summary>
        private void ShowVersion()
        {
            string srs = "";
            if (StartupApp.StartupFlags.dwTWbWhJxf != 0)
            {
                // License info is fetched on each ShowVersion call, and only when the bracketed
                // status is going to be shown.
                ActivationStatus.ActivationInfo rsl = AppLauncher.StartupController.License.GetLicenseInfo();
                srs += "(" + rsl.aEXuW0LsOg + ")";
            }

            srs += "  当前版本:" + SoftwareActivation.SoftwareCheck.AppProductVersion;

            this.lblCopy.Text = srs;
        }

        private void btnUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppLauncher.StartupController.Updates.CheckForUpdates(true);
        }

        private void btnSn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppLauncher.StartupController.ShowStartupWindows();
        }

        /// <summary>
        /// 资源清理
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSn = new System.Windows.Forms.LinkLabel();
            this.btnUpdate = new System.Windows.Forms.LinkLabel();
            this.lblCopy = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnSn
            // 
            this.btnSn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSn.AutoSize = true;
            this.btnSn.LinkColor = System.Drawing.Color.Navy;
            this.btnSn.Location = new System.Drawing.Point(73, 4);
            this.btnSn.Name = "btnSn";
            this.btnSn.Size = new System.Drawing.Size(53, 12);
            this.btnSn.TabIndex = 51;
            this.btnSn.TabStop = true;
            this.btnSn.Text = "正版激活";
            this.toolTip.SetToolTip(this.btnSn, "通过这里把本软件激活为正版");
            this.btnSn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnSn_LinkClicked);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpdate.AutoSize = true;
            this.btnUpdate.LinkColor = System.Drawing.Color.Navy;
            this.btnUpdate.Location = new System.Drawing.Point(2, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(65, 12);
            this.btnUpdate.TabIndex = 50;
            this.btnUpdate.TabStop = true;
            this.btnUpdate.Text = "检查更新版";
            this.toolTip.SetToolTip(this.btnUpdate, "立即连接到更新服务器,检查是否有新版本.");
            this.btnUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnUpdate_LinkClicked);
            // 
            // lblCopy
            // 
            this.lblCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCopy.Location = new System.Drawing.Point(132, 2);
            this.lblCopy.Name = "lblCopy";
            this.lblCopy.Size = new System.Drawing.Size(434, 17);
            this.lblCopy.TabIndex = 49;
            this.lblCopy.Text = "Ver:0.0.0";
            this.lblCopy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            // 
            // CtcDownBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSn);
            this.Controls.Add(this.lblCopy);
            this.Controls.Add(this.btnUpdate);
            this.Name = "CtcDownBar";
            this.Size = new System.Drawing.Size(569, 20);
            this.Load += new System.EventHandler(this.CtcDownBar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}

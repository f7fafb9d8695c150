using System;
using System.Windows.Forms;


namespace telraRen.Cob
{
    partial class HelpFm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpFm));
            this.scDef = new System.Windows.Forms.SplitContainer();
            this.treDef = new System.Windows.Forms.TreeView();
            this.imgs = new System.Windows.Forms.ImageList(this.components);
            this.webDef = new System.Windows.Forms.WebBrowser();
            this.lblAbout2 = new System.Windows.Forms.Label();
            this.llUrl = new System.Windows.Forms.LinkLabel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.scDef.Panel1.SuspendLayout();
            this.scDef.Panel2.SuspendLayout();
            this.scDef.SuspendLayout();
            this.SuspendLayout();
            // 
            // scDef
            // 
            this.scDef.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scDef.Location = new System.Drawing.Point(12, 15);
            this.scDef.Name = "scDef";
            // 
            // scDef.Panel1
            // 
            this.scDef.Panel1.Controls.Add(this.treDef);
            // 
            // scDef.Panel2
            // 
            this.scDef.Panel2.Controls.Add(this.webDef);
            this.scDef.Size = new System.Drawing.Size(688, 419);
            this.scDef.SplitterDistance = 289;
            this.scDef.TabIndex = 1;
            this.scDef.Visible = false;
            // 
            // treDef
            // 
            this.treDef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treDef.ImageIndex = 0;
            this.treDef.ImageList = this.imgs;
            this.treDef.Location = new System.Drawing.Point(0, 0);
            this.treDef.Name = "treDef";
            this.treDef.SelectedImageIndex = 0;
            this.treDef.Size = new System.Drawing.Size(289, 419);
            this.treDef.TabIndex = 0;
            this.treDef.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treDef_AfterSelect);
            // 
            // imgs
            // 
            this.imgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs.ImageStream")));
            this.imgs.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs.Images.SetKeyName(0, "n");
            this.imgs.Images.SetKeyName(1, "n2");
            this.imgs.Images.SetKeyName(2, "f");
            this.imgs.Images.SetKeyName(3, "home");
            this.imgs.Images.SetKeyName(4, "start");
            this.imgs.Images.SetKeyName(5, "advert");
            this.imgs.Images.SetKeyName(6, "history");
            // 
            // webDef
            // 
            this.webDef.AllowWebBrowserDrop = false;
            this.webDef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webDef.Location = new System.Drawing.Point(0, 0);
            this.webDef.MinimumSize = new System.Drawing.Size(20, 20);
            this.webDef.Name = "webDef";
            this.webDef.ScriptErrorsSuppressed = true;
            this.webDef.Size = new System.Drawing.Size(395, 419);
            this.webDef.TabIndex = 0;
            this.webDef.Url = new System.Uri("about:blank", System.UriKind.Absolute);
            this.webDef.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webDef_DocumentCompleted);
            // 
            // lblAbout2
            // 
            this.lblAbout2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAbout2.AutoSize = true;
            this.lblAbout2.Enabled = false;
            this.lblAbout2.Location = new System.Drawing.Point(396, 444);
            this.lblAbout2.Name = "lblAbout2";
            this.lblAbout2.Size = new System.Drawing.Size(143, 12);
            this.lblAbout2.TabIndex = 15;
            this.lblAbout2.Text = "其他信息可参考官方网站:";
            // 
            // llUrl
            // 
            this.llUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.llUrl.Location = new System.Drawing.Point(545, 444);
            this.llUrl.Name = "llUrl";
            this.llUrl.Size = new System.Drawing.Size(155, 12);
            this.llUrl.TabIndex = 14;
            this.llUrl.TabStop = true;
            this.llUrl.Text = "http://{ViewSite}";
            this.llUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUrl_LinkClicked);
            // 
            // lblLoading
            // 
            this.lblLoading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLoading.Location = new System.Drawing.Point(188, 134);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(331, 68);
            this.lblLoading.TabIndex = 16;
            this.lblLoading.Text = "正在下载帮助信息,请稍等...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLoading.Visible = false;
            // 
            // HelpFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 462);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.lblAbout2);
            this.Controls.Add(this.llUrl);
            this.Controls.Add(this.scDef);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HelpFm";
            this.Text = "使用帮助.";
            this.Load += new System.EventHandler(this.HelpFm_Load);
            this.scDef.Panel1.ResumeLayout(false);
            this.scDef.Panel2.ResumeLayout(false);
            this.scDef.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private SplitContainer scDef;
        private TreeView treDef;
        private WebBrowser webDef;
        private ImageList imgs;
        private Label lblAbout2;
        private LinkLabel llUrl;
        private Label lblLoading;

    }
}

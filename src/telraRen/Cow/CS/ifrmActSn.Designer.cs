using System;
using System.Windows.Forms;


namespace telraRen.Cow.CS
{
    partial class ifrmActSn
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ifrmActSn));
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.lInfo = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnActSn = new System.Windows.Forms.Button();
            this.txtSn = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUss = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // lInfo
            // 
            this.lInfo.Location = new System.Drawing.Point(45, 119);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(438, 18);
            this.lInfo.TabIndex = 106;
            this.lInfo.Text = "当前还未激活,请购买后输入您的序列号即可激活.";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new System.Drawing.Point(27, 22);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(64, 64);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbIcon.TabIndex = 110;
            this.pbIcon.TabStop = false;
            this.toolTip.SetToolTip(this.pbIcon, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(295, 81);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(86, 23);
            this.btnHelp.TabIndex = 3;
            this.btnHelp.Text = "相关帮助";
            this.toolTip.SetToolTip(this.btnHelp, "关于序列号和激活的相关帮助.\r\n如果您不明白序列号,请参考此帮助.");
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnActSn
            // 
            this.btnActSn.Location = new System.Drawing.Point(184, 81);
            this.btnActSn.Name = "btnActSn";
            this.btnActSn.Size = new System.Drawing.Size(92, 23);
            this.btnActSn.TabIndex = 2;
            this.btnActSn.Text = "开始激活";
            this.toolTip.SetToolTip(this.btnActSn, "填写序列号后点这个按钮可激活.\r\n建议用复制粘贴的方法,避免输错");
            this.btnActSn.UseVisualStyleBackColor = true;
            this.btnActSn.Click += new System.EventHandler(this.btnActSn_Click);
            // 
            // txtSn
            // 
            this.txtSn.Location = new System.Drawing.Point(153, 50);
            this.txtSn.Name = "txtSn";
            this.txtSn.Size = new System.Drawing.Size(312, 21);
            this.txtSn.TabIndex = 1;
            this.txtSn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtSn_MouseDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(106, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 111;
            this.label1.Text = "序列号";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(106, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 112;
            this.label2.Text = "机器码";
            // 
            // txtUss
            // 
            this.txtUss.Location = new System.Drawing.Point(154, 23);
            this.txtUss.Name = "txtUss";
            this.txtUss.ReadOnly = true;
            this.txtUss.Size = new System.Drawing.Size(311, 21);
            this.txtUss.TabIndex = 113;
            // 
            // ifrmActSn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 151);
            this.Controls.Add(this.txtUss);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnActSn);
            this.Controls.Add(this.txtSn);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmActSn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正版激活";
            this.Load += new System.EventHandler(this.ifrmActSn_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Timer timer;
        private Label lInfo;
        private PictureBox pbIcon;
        private ToolTip toolTip;
        private TextBox txtSn;
        private Button btnActSn;
        private Button btnHelp;
        private Label label1;
        private Label label2;
        private TextBox txtUss;
    }
}

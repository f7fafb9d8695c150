#pragma warning disable
namespace Activation
{
    partial class ActivationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lUser = new System.Windows.Forms.Label();
            this.pbIcon0 = new System.Windows.Forms.PictureBox();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lPass = new System.Windows.Forms.Label();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.btnActTxz = new System.Windows.Forms.Button();
            this.lInfo = new System.Windows.Forms.Label();
            this.btnHelpTxz = new System.Windows.Forms.Button();
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lbtnSn = new System.Windows.Forms.LinkLabel();
            this.lbtnAcc = new System.Windows.Forms.LinkLabel();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(243, 56);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(108, 21);
            this.txtUser.TabIndex = 2;
            // 
            // lUser
            // 
            this.lUser.AutoSize = true;
            this.lUser.Location = new System.Drawing.Point(172, 59);
            this.lUser.Name = "lUser";
            this.lUser.Size = new System.Drawing.Size(53, 12);
            this.lUser.TabIndex = 0;
            this.lUser.Text = "账号名称";
            // 
            // pbIcon0
            // 
            this.pbIcon0.Image = ((System.Drawing.Image)(resources.GetObject("pbIcon0.Image")));
            this.pbIcon0.Location = new System.Drawing.Point(54, 50);
            this.pbIcon0.Name = "pbIcon0";
            this.pbIcon0.Size = new System.Drawing.Size(64, 64);
            this.pbIcon0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbIcon0.TabIndex = 109;
            this.pbIcon0.TabStop = false;
            this.toolTip.SetToolTip(this.pbIcon0, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");
            this.pbIcon0.Visible = false;
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new System.Drawing.Point(54, 50);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(64, 64);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbIcon.TabIndex = 110;
            this.pbIcon.TabStop = false;
            this.toolTip.SetToolTip(this.pbIcon, "当前激活状态\r\n未激活为黑白的\r\n已激活为彩色的");
            // 
            // lPass
            // 
            this.lPass.AutoSize = true;
            this.lPass.Location = new System.Drawing.Point(172, 89);
            this.lPass.Name = "lPass";
            this.lPass.Size = new System.Drawing.Size(53, 12);
            this.lPass.TabIndex = 1;
            this.lPass.Text = "账号密码";
            // 
            // txtPass
            // 
            this.txtPass.Location = new System.Drawing.Point(243, 86);
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new System.Drawing.Size(108, 21);
            this.txtPass.TabIndex = 3;
            // 
            // btnActTxz
            // 
            this.btnActTxz.Location = new System.Drawing.Point(381, 54);
            this.btnActTxz.Name = "btnActTxz";
            this.btnActTxz.Size = new System.Drawing.Size(94, 23);
            this.btnActTxz.TabIndex = 4;
            this.btnActTxz.Text = "开始激活";
            this.toolTip.SetToolTip(this.btnActTxz, "填写账号用户和密码后点这里可激活.\r\n没有账号可参考帮助");
            this.btnActTxz.UseVisualStyleBackColor = true;
            this.btnActTxz.Click += new System.EventHandler(this.btnActTxz_Click);
            // 
            // lInfo
            // 
            this.lInfo.Location = new System.Drawing.Point(68, 124);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(438, 18);
            this.lInfo.TabIndex = 106;
            this.lInfo.Text = "当前还未激活,请购买后输入账号用户和密码即可激活.";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnHelpTxz
            // 
            this.btnHelpTxz.Location = new System.Drawing.Point(381, 84);
            this.btnHelpTxz.Name = "btnHelpTxz";
            this.btnHelpTxz.Size = new System.Drawing.Size(94, 23);
            this.btnHelpTxz.TabIndex = 111;
            this.btnHelpTxz.Text = "相关帮助";
            this.btnHelpTxz.UseVisualStyleBackColor = true;
            this.btnHelpTxz.Click += new System.EventHandler(this.btnHelpTxz_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            this.toolTip.SetToolTip(this.btnHelpTxz, "关于账号和激活的相关帮助.\r\n如果您不明白账号,请参考此帮助.");
            // 
            // lbtnSn
            // 
            this.lbtnSn.AutoSize = true;
            this.lbtnSn.Location = new System.Drawing.Point(134, 176);
            this.lbtnSn.Name = "lbtnSn";
            this.lbtnSn.Size = new System.Drawing.Size(77, 12);
            this.lbtnSn.TabIndex = 113;
            this.lbtnSn.TabStop = true;
            this.lbtnSn.Text = "用激活码激活";
            this.lbtnSn.LinkColor = System.Drawing.Color.Navy;
            this.lbtnSn.Visible = false;
            // 
            // lbtnAcc
            // 
            this.lbtnAcc.AutoSize = true;
            this.lbtnAcc.Location = new System.Drawing.Point(52, 176);
            this.lbtnAcc.Name = "lbtnAcc";
            this.lbtnAcc.Size = new System.Drawing.Size(65, 12);
            this.lbtnAcc.TabIndex = 112;
            this.lbtnAcc.TabStop = true;
            this.lbtnAcc.Text = "用账号激活";
            this.lbtnAcc.LinkColor = System.Drawing.Color.Navy;
            this.lbtnAcc.Visible = false;
            // 
            // timerClose
            // 
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // ActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 199);
            this.Controls.Add(this.lbtnSn);
            this.Controls.Add(this.lbtnAcc);
            this.Controls.Add(this.btnHelpTxz);
            this.Controls.Add(this.btnActTxz);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.pbIcon0);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.lPass);
            this.Controls.Add(this.lUser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmActTxz";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正版激活";
            this.Load += new System.EventHandler(this.ActivationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Timer timerClose;
        private System.Windows.Forms.Label lInfo;
        private System.Windows.Forms.Button btnActTxz;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lPass;
        private System.Windows.Forms.Label lUser;
        private System.Windows.Forms.PictureBox pbIcon0;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Button btnHelpTxz;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.LinkLabel lbtnAcc;
        private System.Windows.Forms.LinkLabel lbtnSn;
        #endregion
    }
}

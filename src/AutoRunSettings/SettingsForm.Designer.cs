namespace AutoRunSettings
{
    partial class SettingsForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ckhAutoRunMin = new System.Windows.Forms.CheckBox();
            this.txt = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ckhAutoRunMin
            // 
            this.ckhAutoRunMin.Location = new System.Drawing.Point(89, 140);
            this.ckhAutoRunMin.Name = "ckhAutoRunMin";
            this.ckhAutoRunMin.Size = new System.Drawing.Size(268, 16);
            this.ckhAutoRunMin.TabIndex = 6;
            this.ckhAutoRunMin.Text = "使用开机60秒后以最小化模式到自动状态";
            this.ckhAutoRunMin.UseVisualStyleBackColor = true;
            // 
            // txt
            // 
            this.txt.Location = new System.Drawing.Point(21, 12);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.ReadOnly = true;
            this.txt.Size = new System.Drawing.Size(418, 103);
            this.txt.TabIndex = 5;
            this.txt.TabStop = false;
            this.txt.Text = "本软件可以设置为开机就自动运行模式,在使用前请您阅读以下内容\r\n\r\n1 如果您要使用开机自动运行功能，软件会修改您系统的" +
    "注册表，其他监控软件可能会提示新是否修改,请点允许.\r\n\r\n2 启动后60秒后执行是为了启动时不可其他自动运行程序抢资源,避免造成" +
    "启动计算机慢。";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(168, 169);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(109, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "保存设置";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 213);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.ckhAutoRunMin);
            this.Controls.Add(this.txt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmAuex";
            this.Text = "开机自启动设置";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.CheckBox ckhAutoRunMin;

        private System.Windows.Forms.Button btnSave;

        private System.Windows.Forms.TextBox txt;
    }
}

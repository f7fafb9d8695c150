/*
 * Shows a fixed-size window with the program's own details in a label, a plain-text system report
 * in a scrolling text box, and a button that checks internet reachability. Both texts are built
 * once in the Load handler. getInfo_SoftBase reads values from SoftwareActivation.SoftwareCheck,
 * and getSysInfoText joins three section builders, the last of which appends network adapter
 * descriptions read from the registry. Every builder returns lines ending in CRLF, so the results
 * can be joined directly. The connection button runs ConnTest, which makes up to two HTTP requests
 * through HttpSession and turns the outcome into an information or a stop message box.
 */
using System;
using telraRen.Cob;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing;
using telraRen.Cow.CT;
using System.Data;
namespace telraRen.Cob
{
    /// <summary>
    /// 系统信息窗体
    /// </summary>
    public class InfoFm : Form
    {
        /// <summary>
        /// 设计器用的容器，要放最前面 ,不可改变
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Button btnClose;
        private TextBox txtInfo;
        private Button btnConn;
        private Label label1;
        private PictureBox pictureBox1;
        private Label lSoftInfo;

        /// <summary>
        /// Fm构造
        /// </summary>
        public InfoFm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The report is computed only here, so values such as uptime and memory stay as they were
        /// when the form loaded.
        /// </summary>
        private void InfoFm_Load(object sender, EventArgs e)
        {
            lSoftInfo.Text = getInfo_SoftBase();
            txtInfo.Text = getSysInfoText();
        }

        private void btnConn_Click(object sender, EventArgs e)
        {
            // The handler waits for ConnTest, which may make two requests in turn, before either
            // message box appears.
            if (ConnTest())
            {
               MessageBox.Show("经过网络连接测试,Internet网络连接正常.", "", MessageBoxButtons.OK, MessageBoxIcon.Information); 
            }else{
               MessageBox.Show("连接失败!经过测试Internet网络连接有问题!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// 测试网络连接
        /// </summary>
        /// <returns></returns>
        bool ConnTest()
        {
            bool r = false;
            // okC can only reach 1, because the second address is tried only after the first
            // fails; any positive count makes the result true.
            int okC = 0;
            Web.Http.HttpSession c = new Web.Http.HttpSession();
            ActivationStatus.ActivationInfo rsl = new ActivationStatus.ActivationInfo();
            rsl = c.Get("http://www.baidu.com");
            // Only a code of exactly 1 counts as reachable. Any other value moves on to the
            // second address.
            if (rsl.k53uJmbdhq == 1)
            {
                okC++;
            }
            else
            {
                rsl = c.Get("http://www.google.cn");
                if(rsl.k53uJmbdhq==1)
                {
                    okC++;
                }
            }
            if (okC > 0) r = true;
            return r;
        }

        #region 计算系统信息

        /// <summary>
        /// Each header begins with CRLF, so the report starts with an empty line and every section
        /// is set off from the previous section's last line.
        /// </summary>
        internal string getSysInfoText()
        {
            string msg = "";
            msg += "\r\n----[系统基本]------------------------------------------\r\n";
            msg += getSysInfoText_A();
            msg += "\r\n----[系统其他]------------------------------------------\r\n";
            msg += getSysInfoText_B();
            msg += "\r\n----[硬件信息]------------------------------------------\r\n";
            msg += getSysInfoText_C();
            return msg;
        }

        internal string getInfo_SoftBase()
        {
            string msg = "";
            msg += "本软件名称:" + SoftwareActivation.SoftwareCheck.ProductName + "\r\n";
            msg += "本软件识标:" + SoftwareActivation.SoftwareCheck.AppProductName + "\r\n";
            // The framework line is a fixed literal; the running runtime's version appears
            // separately in section A from Environment.Version.
            msg += "微构架版本:Net2.0 CV\r\n";
            msg += "本软件版本:" + SoftwareActivation.SoftwareCheck.AppProductVersion + "\r\n";
            msg += "软件运行目录:" + SoftwareActivation.SoftwareCheck.InstallPath + "\r\n";
            msg += "用户数据目录:" + SoftwareActivation.SoftwareCheck.DataPath + "\r\n";
            return msg;
        }

        internal string getSysInfoText_A()
        {
            string msg = "";
            msg += "操作系统:" + Environment.OSVersion.VersionString + "\r\n";
            msg += "系统目录:" + Environment.SystemDirectory + "\r\n";
            msg += "当前目录:" + Environment.CurrentDirectory + "\r\n";
            msg += "Net版本:" + Environment.Version.ToString() + "\r\n";
            return msg;
        }

        internal string getSysInfoText_B()
        {
            string msg = "";
            msg += "当前用户:" + Environment.UserName + "\r\n";
            msg += "计算机名:" + Environment.MachineName + "\r\n";
            msg += "当前的域:" + Environment.UserDomainName + "\r\n";
            msg += "启动方式:" + SystemInformation.BootMode.ToString() + "\r\n";
            // TickCount is milliseconds since system start and both divisions truncate, e.g.
            // 7,385,000 ms gives 7385 s and then 123 minutes.
            msg += "系统运行:" + Convert.ToInt32((Environment.TickCount / 1000 / 60)).ToString() + "分钟\r\n";
            // WorkingSet is this process's physical memory in bytes, cut to whole megabytes, e.g.
            // 52,428,800 bytes gives 50.
            msg += "占用峰值:" + Convert.ToInt32(Environment.WorkingSet / 1024 / 1024) + "M\r\n";
            return msg;
        }

        internal string getSysInfoText_C()
        {
            string msg = "";
            msg += "处理器数:" + Environment.ProcessorCount.ToString() + "\r\n";
            msg += "显示器数:" + SystemInformation.MonitorCount.ToString() + "\r\n";
            msg += "鼠标滚轮:" + SystemInformation.MouseWheelPresent.ToString() + "\r\n";
            // WorkingArea is the primary screen's area minus taskbars, printed in Rectangle's
            // {X=,Y=,Width=,Height=} form.
            msg += "屏幕:" + SystemInformation.WorkingArea.ToString() + "\r\n";
            msg += getSysInfoText_C2();
            return msg;
        }

        /// <summary>
        /// Appends the Description value of each subkey under the NetworkCards key, one per line,
        /// and skips subkeys that cannot be opened or lack the value. A missing parent key gives an
        /// empty string. Any exception is swallowed, so the lines gathered up to that point are
        /// still returned.
        /// </summary>
        internal string getSysInfoText_C2()
        {
            string msg = "";
            try
            {
                using Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\NetworkCards");
                if (rk != null)
                {
                    Microsoft.Win32.RegistryKey rkk = null;
                    string[] kns = rk.GetSubKeyNames();
                    foreach (string knn in kns)//for循环中定义
                    {
                        rkk = rk.OpenSubKey(knn);
                        if (rkk != null)
                        {
                            object oi = rkk.GetValue("Description");
                            if (oi != null)
                            {
                                msg += oi.ToString() + "\r\n";
                            }
                            // Each subkey is closed inside the loop; the parent key is released by
                            // the using declaration when the try block is left.
                            rkk.Close();
                        }
                    }
                }
            }
            catch
            {

            }
            return msg;
        }      

        #endregion.

        /// <summary>
        /// 资源清理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoFm));
            this.btnClose = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnConn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lSoftInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(383, 341);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(93, 23);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.ForeColor = System.Drawing.Color.DimGray;
            this.txtInfo.Location = new System.Drawing.Point(22, 107);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(476, 213);
            this.txtInfo.TabIndex = 14;
            // 
            // btnConn
            // 
            this.btnConn.Location = new System.Drawing.Point(29, 340);
            this.btnConn.Name = "btnConn";
            this.btnConn.Size = new System.Drawing.Size(139, 23);
            this.btnConn.TabIndex = 16;
            this.btnConn.Text = "测试网络连接";
            this.btnConn.UseVisualStyleBackColor = true;
            this.btnConn.Click += new System.EventHandler(this.btnConn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new System.Drawing.Point(174, 346);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "用于测试是否被防火墙阻挡";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(21, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // lSoftInfo
            // 
            this.lSoftInfo.Location = new System.Drawing.Point(106, 15);
            this.lSoftInfo.Name = "lSoftInfo";
            this.lSoftInfo.Size = new System.Drawing.Size(388, 84);
            this.lSoftInfo.TabIndex = 19;
            this.lSoftInfo.Text = "...";
            this.lSoftInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InfoFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 388);
            this.Controls.Add(this.lSoftInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnConn);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoFm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统信息";
            this.Load += new System.EventHandler(this.InfoFm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}

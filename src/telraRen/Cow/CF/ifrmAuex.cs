/*
 * Manages one value under the current user's Run registry key that starts the program minimized at
 * logon. On Load it builds the command line into sCmd, asks getRigKeyX2 for the value name to use,
 * and ticks the checkbox when that value already holds sCmd, ignoring case. Saving writes either
 * sCmd or an empty string under the name that getRigKeyX2 returns at that moment. Load must run
 * before Save, since Save uses the sCmd that Load stored.
 */
using System;
using System.Windows.Forms;
using telraRen.Cob;
using Microsoft.Win32;
using telraRen.Cow.CF;

namespace telraRen.Cow.CF
{
    /// <summary>
    ///  开机自启动设置窗体
    /// </summary>
    internal class ifrmAuex : System.Windows.Forms.Form
    {
        /// <summary>
        /// 设计器用的容器，要放最前面 ,不可改变
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region 窗体

        /// <summary>
        /// 窗口构造函数
        /// </summary>
        internal ifrmAuex()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by Load and reused unchanged by btnSave_Click.
        /// </summary>
        string sCmd = "";

        /// <summary>
        /// Picks a value name in three passes over names containing ProductName followed by an
        /// underscore. The first pass takes one whose data equals lxxx ignoring case; the second
        /// takes one whose data is empty or whose program file does not exist; otherwise the first
        /// unused ProductName_k, counting k from 0, is returned. E.g. with App_0 holding "" and
        /// App_1 holding the current command, the first pass returns App_1; with only App_0 and
        /// App_1, both pointing at other existing programs, it returns App_2.
        /// </summary>
        private string getRigKeyX2(string lxxx)
        {
            string kn = "";
            using Microsoft.Win32.RegistryKey runR = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            string[] rns = runR.GetValueNames();
            for (int i = 0; i < rns.Length; i++)
            {
                // IndexOf matches the prefix anywhere in the name, not only at its start.
                if (rns[i].IndexOf(Application.ProductName + "_") > -1)
                {
                    string rnv = (string)runR.GetValue(rns[i]);
                    if (lxxx.ToLower() == rnv.ToLower())
                    {
                        kn = rns[i];
                        return kn;
                    }
                }
            }
            for (int i = 0; i < rns.Length; i++)
            {
                if (rns[i].IndexOf(Application.ProductName + "_") > -1)
                {
                    string rnv = (string)runR.GetValue(rns[i]);
                    if (rnv == "")
                    {
                        kn = rns[i];
                        return kn;
                    }
                    // A quoted program path is checked whole, else the text before the first space.
                    string file = rnv.StartsWith("\"") ? rnv.Split('"')[1] : rnv.Split(" ".ToCharArray())[0];
                    if (!System.IO.File.Exists(file))
                    {
                        kn = rns[i];
                        return kn;
                    }
                }
            }
            bool b = true;
            int k = 0;
            while (b)
            {
                kn = Application.ProductName + "_" + k.ToString();
                object o = runR.GetValue(kn, null);
                if (o == null)
                {
                    b = false;
                    break;
                }
                k++;
            }
            return kn;
        }

        #endregion

        #region 窗体事件

        private void ifrmAuex_Load(object sender, EventArgs e)
        {
            sCmd = AutoRunSettings.RunCommand.QuotePath(System.Windows.Forms.Application.ExecutablePath);
            // With LauncherPath set, that program comes first and the executable path becomes
            // its argument. Both forms end in -autorunmin, and the matching in getRigKeyX2 depends
            // on this exact string.
            if (AppLauncher.StartupController.LauncherPath != "")
            {
                sCmd = AutoRunSettings.RunCommand.QuotePath(AppLauncher.StartupController.LauncherPath) + " " + sCmd + " -autorunmin";
            }
            else
            {
                sCmd += " -autorunmin";
            }
            using RegistryKey runR = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", false);
            string skey = getRigKeyX2(sCmd);
            // A name from the third pass does not exist yet, so the default "" comes back and the
            // box stays unchecked.
            string cv = (string)runR.GetValue(skey, "");
            // A value that holds some other command leaves the box in its initial unchecked state.
            if(cv.ToLower()==sCmd.ToLower())
            {
                ckhAutoRunMin.Checked = true;
            }
            if (cv == "")
            {
                ckhAutoRunMin.Checked = false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using RegistryKey runR = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            string skey = getRigKeyX2(sCmd);
            bool isOK = true;
            if (!ckhAutoRunMin.Checked)
            {             
                try
                {
                    // Disabling writes an empty string instead of deleting the value, so the name
                    // stays and the second pass of getRigKeyX2 can reuse it.
                    runR.SetValue(skey, "");                    
                }
                catch
                {
                    isOK = false;
                    System.Windows.Forms.MessageBox.Show("写入注册表失败,请检查系统是否有某种安全软件拦截写注册表操作.", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            else
            {                
                try
                {
                    runR.SetValue(skey, sCmd);                   
                }
                catch
                {
                    isOK = false;
                    System.Windows.Forms.MessageBox.Show("写入注册表失败,请检查系统是否有某种安全软件拦截写注册表操作.", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            // The success message appears only when SetValue did not throw; a failure has already
            // shown its warning.
            if (isOK)
            {
                System.Windows.Forms.MessageBox.Show("提示:这些设置已经成功保存..........", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        #endregion

        #region 自动生成的代码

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
            this.txt.Text = "本软件可以设置为开机就自动运行模式,在使用前请您阅读以下内容\r\n\r\n1 如果您要使用开机自动运行功能，软件会修改您系统的注册表，其他监控软件可能会提示新是否修改,请点允许.\r\n\r\n2 启动后60秒后执行是为了启动时不可其他自动运行程序抢资源,避免造成启动计算机慢。";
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
            // ifrmAuex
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
            this.Load += new System.EventHandler(this.ifrmAuex_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CheckBox ckhAutoRunMin;
        private TextBox txt;
        private Button btnSave;


    }

}

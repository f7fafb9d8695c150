/*
 * Keeps one per-user Windows Run registry entry that starts this executable with "-autorunmin". On
 * load the form builds that command line and asks getprivatemodelname which value name it belongs
 * under. checkboxChecked then reads the value under that name to set the checkbox. Save writes
 * either the command line or an empty string under the same name, so load and save must agree on
 * runparames.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace AutoRunSettings
{
    partial class SettingsForm : Form
   {

        internal SettingsForm()
        {
            InitializeComponent();


            // Stays empty until SettingsForm_Load fills it, and both the name lookup and the save
            // depend on it.
            runparames = "";

        }

        private string runparames;
        #region 窗体设计器生成的代码

        /// <summary>
        ///  关闭
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        private void SettingsForm_Load(object sender, EventArgs e)
        {

            runparames = RunCommand.QuotePath(Application.ExecutablePath);

            // Registry values are compared with this string case-insensitively, so it must be
            // exactly what btnSave_Click writes.
            runparames += " -autorunmin";

            // The handler ignores its arguments, so null is passed to sync the checkbox once on
            // load.
            checkboxChecked(null, null);
        }

        private void checkboxChecked(object sender, EventArgs e)
        {
            //获取系统当前的注册表
            object rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run",false);
            //当前软件版本
            string runmodrname = getprivatemodelname(runparames);

            // The "" default stands in for a missing value, so the checks below still get a
            // string.
            object runm = ((RegistryKey)rk).GetValue(runmodrname, "");

            if (runm.ToString().ToLower()==runparames.ToLower())
            {
                this.ckhAutoRunMin.Checked = true;
            }
            

             // An empty value is what an unchecked save writes. Any other non-matching value
             // leaves the checkbox in its current state.
             if (runm.ToString() == "")
             {
                this.ckhAutoRunMin.Checked = false;
              
            }
           
        }


        private void btnSave_Click(object sender, EventArgs e)
        {
           
            
            RegistryKey rk = null;

            bool issuccess = true;
            // Opened writable because SetValue is called on this key below.
            rk = (Microsoft.Win32.RegistryKey)Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run",true);

            string runmodrname = getprivatemodelname(runparames);

            if (ckhAutoRunMin.Checked == true)
            {
                try
                {
                    rk.SetValue(runmodrname, runparames);
                }
                catch
                {
                    issuccess = false;
                    MessageBox.Show("写入注册表失败,请检查系统是否有某种安全软件拦截写注册表操作.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

            }
            else
            {
                try
                {
                    // Writes an empty value instead of deleting the name, so the second pass of
                    // getprivatemodelname can reuse it later.
                    rk.SetValue(runmodrname, "");
                }
                catch
                {
                    issuccess = false;
                    MessageBox.Show("写入注册表失败,请检查系统是否有某种安全软件拦截写注册表操作.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

         

            // Shown only when the SetValue call did not throw.
            if (issuccess == true)
            {
                MessageBox.Show("提示:这些设置已经成功保存..........", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// 获取私有注册名
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        private string getprivatemodelname(string run)
        {
            string run2name= "";

            RegistryKey rk = (Microsoft.Win32.RegistryKey)Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            
            string[] array = rk.GetValueNames();
           
            // First pass: a name under the ProductName_ prefix that already holds this exact
            // command line, so the same name is reused on every run.
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j].IndexOf(Application.ProductName + "_")>-1)
                {
                    string value = (string)rk.GetValue(array[j]);

                    if (run.ToLower()==value.ToLower())
                    {
                        run2name = array[j];
                        return run2name;
                    }
                }
            }

            // Second pass reclaims a prefixed name whose value is empty, or whose text before the
            // first space is not an existing file.
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j].IndexOf(Application.ProductName + "_")>-1)
                {
                    string value = (string)rk.GetValue(array[j]);
                   
                    if (value=="")
                    {
                       run2name = array[j];
                        return run2name;

                    }
                    if (!System.IO.File.Exists(value.Split(" ".ToCharArray())[0]))
                    {
                        run2name = array[j];
                        return run2name;
                    }
                }
            }

            // Third pass takes the lowest unused suffix. If ProductName were App and App_0 and
            // App_1 held other live entries, this would return App_2.
            int u = 0;
            while (true)
            {
                run2name = Application.ProductName + "_" + u.ToString();
                if (rk.GetValue(run2name,null)==null)
                {
                    return run2name;
                }
                u++;
            }

        }

    }
}

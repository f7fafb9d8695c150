/*
 * Runs the start of the program in stages. InitializeSettings looks for Soft_Sets.ini in the data
 * path and then in the install path, opens it as PathHelper.M8anrdbUAV, records the run time,
 * fills defaults and moves old keys; it returns false if the file is missing or writing fails.
 * RunStartupSequence restores the skin and wires the selector to save later changes. It also
 * creates the update checker, sets StartupFlags.dwTWbWhJxf from SystemSerialNumber and may create
 * the licence. ShowStartupWindows picks a modal dialog from that flag, and HandleCommand
 * dispatches menu strings. The internal helpers at the end each cast object arguments and make one
 * call, so a wrong type throws InvalidCastException.
 */
namespace AppLauncher
{
    using BrowserLauncherApp;
    using Licensing;
    using Settings;
    using SoftwareActivation;
    using StartupApp;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;


    /// <summary>
    /// Static entry points for startup. InitializeSettings must run before RunStartupSequence,
    /// because that method reads PathHelper.M8anrdbUAV.
    /// </summary>
    public class StartupController
    {
        public static SkinSelector SkinPanel;
        public static LicenseManager License;

        internal static AutoUpdate.UpdateChecker Updates;

        // The launching program's path (ifrmAbout, ifrmAuex); nothing sets it, so it stays "".
        internal static string LauncherPath = "";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RunStartupSequence()
        {
            // Reads the same "Soft_Public"/"Skin" key that OnSkinChanged writes, so a skin chosen
            // through the selector is restored on the next start.
            int skinSn = ReadSettingInt(PathHelper.M8anrdbUAV, "Soft_Public", "Skin");
            SkinPanel = new SkinSelector();
            ApplySkinIndex(SkinPanel, skinSn);
            SubscribeSkinChanged(SkinPanel, new SkinSelector.SkinChangedHandler(OnSkinChanged));
            Updates = new AutoUpdate.UpdateChecker();
            // Convert.ToInt32 turns a null string into 0, which creates no licence and shows no
            // window; a non-numeric value throws FormatException out of this method.
            StartupFlags.dwTWbWhJxf = System.Convert.ToInt32(SoftwareCheck.SystemSerialNumber);
            // The licence is created only for a positive launch mode; zero or a negative
            // value leaves License null.
            if (StartupFlags.dwTWbWhJxf > 0)
            {
                License = new LicenseManager();
                // The trial reminder runs only while the licence reads as trial.
                if (License.GetLicenseInfo().k53uJmbdhq == 0)
                {
                    new FormPlacement.WindowCentering(License.ExpiryDate);
                }
            }
            // The method has no failure return: it either returns true or lets an exception
            // propagate.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InitializeSettings()
        {
            string dataSetsPath;
            string installSetsPath;
            string configPath = "";
            // The data-path copy is checked first, so it wins over the install-path copy when both
            // exist.
            dataSetsPath = SoftwareCheck.DataPath + "Soft_Sets.ini";
            installSetsPath = SoftwareCheck.InstallPath + "Soft_Sets.ini";
            if (System.IO.File.Exists(dataSetsPath))
            {
                configPath = dataSetsPath;
            }
            else if (System.IO.File.Exists(installSetsPath))
            {
                configPath = installSetsPath;
            }
            else
            {
                // Returns before PathHelper.M8anrdbUAV is assigned, so the caller must not go on
                // to RunStartupSequence after this false.
                ShowMessage("缺少设置文件或是从太老的版本升级，\r\n请重新下载最新版本进行安装。");
                OpenWebsite("http://" + SoftwareCheck.SiteName);
                return false;
            }
            // The store is created outside the try, so a failure while opening it propagates
            // instead of showing the permissions message below.
            PathHelper.M8anrdbUAV = new ConfigStore(configPath);
            try
            {
                //更新信息读取与初始化启动验证
                string module = (string)GetProductName();
                // AutoSave is switched off so the writes below go out in one explicit Save. If
                // anything throws in between, AutoSave stays false and the catch returns false.
                PathHelper.M8anrdbUAV.AutoSave = false;
                PathHelper.M8anrdbUAV.WriteString(module, "_RunTime", GetNow().ToString("yyyy-MM-dd HH:mm:ss"));
                // The default "True" is written only when the read returns exactly an empty
                // string, so an existing value such as "False" is kept.
                if ((string)ReadSetting(PathHelper.M8anrdbUAV, module, "_UpdateAuto") == "")
                {
                    WriteSetting(PathHelper.M8anrdbUAV, module, "_UpdateAuto", "True");
                }
                // Moves the value of "sn" to "_Sn" and deletes "sn", so later starts read "" and
                // skip this step.
                string sn = (string)ReadSetting(PathHelper.M8anrdbUAV, module, "sn");
                if (sn != "")
                {
                    PathHelper.M8anrdbUAV.WriteString(module, "_Sn", sn);
                    PathHelper.M8anrdbUAV.DeleteKey(module, "sn");
                }
                PathHelper.M8anrdbUAV.AutoSave = true;
                SaveSettings(PathHelper.M8anrdbUAV);
            }
            catch
            {
                // Every exception from the block above ends here with the same permissions
                // message, whatever its actual cause.
                MessageBox.Show("当前安装的目录修改文件权限不足,这是因为您的新版的操作系统所导致.\r\n请尝试把此软件安装到其他盘运行(如:D盘等没安装操作系统的盘)", "运行提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        //换皮肤
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnSkinChanged(int index)
        {
            // This is the handler subscribed in RunStartupSequence; it writes the new index back
            // as an integer under the key read at startup.
            WriteSkinSetting(PathHelper.M8anrdbUAV, "Soft_Public", "Skin", index);
        }

        //打开链接
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenWebsite(string url)
        {
            OpenLink(url);
        }

        /// <summary>
        /// 各功能中介
        /// </summary>
        /// <param name="pv">功能标识</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleCommand(string pv)
        {
            // Commands are matched by exact, case-sensitive comparison; any other string does
            // nothing. frm is used only by the "help" branch.
            telraRen.Cob.HelpFm frm;
            if (pv == "skin")
            {
                // SkinPanel is set only by RunStartupSequence; before that it is null and
                // ShowSelector throws NullReferenceException.
                InitializeSkin(SkinPanel);
            }
            else if (pv == "about")
            {
                AboutDialogs.AboutForm frmX = new AboutDialogs.AboutForm();
                ShowFormDialog(frmX);
            }
            else if (pv == "help")
            {
                frm = new telraRen.Cob.HelpFm();
                // Builds the help URL from five parts in order. For product name P and serial 2,
                // it is the service URL followed by soft_data.aspx?pv=help&pn=P&module=2;
                // string.Concat treats a null part as empty.
                string webUrl = (string) ConcatParts(new string[]
                {
                    (string) GetSiteUrl(), 
                    "soft_data.aspx?pv=help&pn=",
                    (string) GetProductName(), 
                    "&module=", SoftwareCheck.SystemSerialNumber
                });
                // The URL is handed to the form before the modal ShowDialog call, so it is in
                // place when the window opens.
                ShowHelp(frm, "使用帮助", webUrl, 500);
                ShowFormDialog(frm);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowStartupWindows()
        {
            // The checks are separate ifs on one integer, so at most one dialog opens. For 0,
            // negative values or values above 3, nothing is shown.
            if (StartupFlags.dwTWbWhJxf == 1)
            {
                Shop_EvleRen.ActivateSerialForm dialog = new Shop_EvleRen.ActivateSerialForm();
                ShowFormDialog(dialog);
            }
            if (StartupFlags.dwTWbWhJxf == 2)
            {
                Activation.ActivationForm notice = new Activation.ActivationForm();
                ShowFormDialog(notice);
            }
            if (StartupFlags.dwTWbWhJxf == 3)
            {
                // In mode 3 the choice of activation method is shown modally, so this call returns
                // only after it closes.
                ShowFormDialog(new telraRen.Cow.CS.ifrmActSel());
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowSplash()
        {
            SplashNotice.NoticeForm frm = new SplashNotice.NoticeForm();
            // Show is not modal, so the splash stays open and this call returns at once.
            ShowControl(frm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadSettingInt(object this_param, object pn1, object pn2)
        {
            // The two object arguments are the section and key names.
            return ((ConfigStore)this_param).ReadInt((string)pn1, (string)pn2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplySkinIndex(object this_param, int value)
        {
            ((SkinSelector)this_param).ApplySkin(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SubscribeSkinChanged(object this_param, object value)
        {
            ((SkinSelector)this_param).SkinChanged += (SkinSelector.SkinChangedHandler)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object this_param, object pn2)
        {
            return (((string)this_param) + ((string)pn2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object this_param)
        {
            return System.IO.File.Exists((string) this_param);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object msg)
        {
            // Shows only the text, with no caption and the default OK button.
            return System.Windows.Forms.MessageBox.Show((string) msg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProductName()
        {
            return Application.ProductName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return System.DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadSetting(object this_param, object pn1, object pn2)
        {
            return ((ConfigStore)this_param).ReadString((string)pn1, (string)pn2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteSetting(object this_param, object pn1, object pn2, object pn3)
        {
            ((ConfigStore)this_param).WriteString((string)pn1, (string)pn2, (string)pn3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool NotEquals(object pn1, object pn2)
        {
            // String equality here is ordinal, and two nulls compare equal.
            return (((string)pn1) != ((string)pn2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveSettings(object this_param)
        {
            ((ConfigStore)this_param).Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExitApplication()
        {
            Application.Exit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteSkinSetting(object this_param, object pn1, object pn2, int value)
        {
            ((ConfigStore)this_param).WriteInt((string)pn1, (string)pn2, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenLink(object pn1)
        {
            // Forwards the URL unchanged; OpenWebsite reaches the browser through this call.
            Helpers.Assist.OpenInBrowser((string)pn1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSameString(object pn1, object pn2)
        {
            return (((string)pn1) == ((string)pn2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSiteUrl()
        {
            return SoftwareCheck.ServiceUrl();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatParts(object this_param)
        {
            // Joins the array elements with no separator.
            return string.Concat((string[]) this_param);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowHelp(object this_param, object pn1, object pn2, int value)
        {
            ((telraRen.Cob.HelpFm)this_param).ShowUrl((string)pn1, (string)pn2, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowFormDialog(object this_param)
        {
            // Blocks until the form closes and returns the result it was closed with.
            return ((Form)this_param).ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeSkin(object this_param)
        {
            ((SkinSelector)this_param).ShowSelector();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object this_param)
        {
            ((System.Windows.Forms.Control)this_param).Show();
        }
    }
}

/*
 * Starts a Windows Forms program. Main sets display options and installs the exception handler. It
 * then runs a chain of checks and setup calls, each able to end startup, before forcing TLS 1.2
 * and opening the main form.
 */
namespace Launcher
{
    internal static class AppBootstrap
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.STAThread]
        private static void Main()
        {
            if (CanProceed())
            {
                System.Windows.Forms.Application.EnableVisualStyles();
            }
            // This must run before any window is created, and false selects GDI-based text
            // drawing.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // Reports errors on any thread from here on through the feedback form.
            new CrashReporting.GlobalExceptionHandler();

            // Each guard below returns from Main when false, so no form is shown.
            if (!BrowserLauncherApp.PathHelper.XQNn1ye4hs())
            {
                return;
            }
            SoftwareActivation.SoftwareCheck.ApplyConfiguration("淘宝宝贝下载", "x28247d");

            if (!AppLauncher.StartupController.InitializeSettings())
            {
                return;
            }
            if (!AppLauncher.StartupController.RunStartupSequence())
            {
                return;
            }
            if (!ItemScraper.ListingScraper.EnsureTempDirectory())
            {
                return;
            }
            // Applies to connections made through ServicePointManager after this point.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            // The built-in icon is assigned only when this file is absent from the install path.
            if (!System.IO.File.Exists(SoftwareActivation.SoftwareCheck.InstallPath + "Soft_Scob.ic"))
            {
                SoftwareActivation.SoftwareCheck.AppIcon = telraRen.Shop_EvleRen.Properties.Resources.icon;
            }
            // Blocks until the main form closes.
            System.Windows.Forms.Application.Run(new ItemDownloader.MainForm());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CanProceed()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBlocked()
        {
            return false;
        }
    }
}

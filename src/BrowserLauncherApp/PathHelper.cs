using System;
using System.Windows.Forms;

namespace BrowserLauncherApp
{
    /// <summary>
    /// Program-wide holders: the settings file and the main window.
    /// </summary>
    public static class PathHelper
    {
        public static Settings.ConfigStore M8anrdbUAV;

        public static Form MainWindow;

        /// <summary>The first check at start; nothing is known to stop the start here.</summary>
        public static bool XQNn1ye4hs()
        {
            return true;
        }

        public static string GetFrameworkVersion()
        {
            return Environment.Version.ToString();
        }
    }
}

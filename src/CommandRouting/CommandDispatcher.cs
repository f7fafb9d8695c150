/*
 * Routes string-coded requests to licence queries, a licence save and a notice window, all of
 * which act on the shared StartupController.License. Dispatch picks a handler by the first code
 * and that handler picks an action by the second. Codes that are not recognised at either level do
 * nothing and hand back a fresh plain object. The static helpers at the end cast their object
 * arguments and make the single call each one needs.
 */
using System;
using System.Runtime.CompilerServices;
using AppLauncher;

namespace CommandRouting
{
    internal class CommandDispatcher
    {
        #region 公共方法        
        /// <summary>
        /// Only the "g" branch returns a meaningful value; "e", "s" and unknown commands return a
        /// new plain object, so callers cannot read anything from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object Dispatch(string command, string op, object param)
        {
            object result = new object();

            if (CommandEquals(command, "e"))
            {
                HandleSetting(op, param);
                return result;
            }
            else if (CommandEquals(command, "g"))
            {
                result = HandleGet(op, param);
                return result;
            }
            else if (command == "s")
            {
                HandleEvent(op, param);
                return result;
            }

            return result;
        }
        #endregion

        #region 消息事件相关

        /// <summary>
        /// Only "au" has an effect, and param is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleEvent(string op, object param)
        {
            if (CommandEquals(op, "au"))
                ShowSplashScreen();
        }

        /// <summary>
        /// Show opens the form modelessly, so Dispatch returns without waiting for the window to
        /// close.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowSplashScreen()
        {
            ShowControl(new SplashNotice.NoticeForm());
        }

        /// <summary>
        /// For "su", param must be a string, because any other type throws InvalidCastException at
        /// the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSetting(string op, object param)
        {
            if (op == "su")
                SaveSetting((string)param);
        }
        #endregion

        #region 执行方法
        /// <summary>
        /// The result type depends on cmd: ActivationInfo for "cs", a boxed bool for "csu" and a
        /// boxed int for "css". Only "csu" reads p.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object HandleGet(string cmd, object p)
        {
            object result = new object();

            if (CommandEquals(cmd, "cs"))
                return QueryStatus();
            else if (CommandEquals(cmd, "csu"))
                return CheckFeature((string)p);
            else if (cmd == "css")
                return CountFeatures();

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ActivationStatus.ActivationInfo QueryStatus()
        {
            // All queries go through the shared licence, so it must already exist before any
            // "g" command arrives.
            return StartupController.License.GetLicenseInfo();
        }

        /// <summary>
        /// Passes the feature name to the licence's IsKeyAuthorized and returns its answer
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckFeature(string p)
        {
            return IsFeatureEnabled(StartupController.License, p);
        }

        /// <summary>
        /// Returns whatever number the licence's ParseKeyValue produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CountFeatures()
        {
            return GetFeatureCount(StartupController.License);
        }

        #endregion

        #region 代替运算符方法
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool CommandEquals(object first, object second) { return ((global::System.String)first) == ((global::System.String)second); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void ShowControl(object control) { ((global::System.Windows.Forms.Control)control).Show(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static global::System.Windows.Forms.DialogResult ShowFormDialog(object form) { return ((global::System.Windows.Forms.Form)form).ShowDialog(); }
        /// <summary>
        /// Writes straight to the shared licence, so a "su" setting also needs
        /// StartupController.License to be set first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SaveSetting(object value) { StartupController.License.SaveLicenseKey((global::System.String)value); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsFeatureEnabled(object license, object name) { return ((Licensing.LicenseManager)license).IsKeyAuthorized((global::System.String)name); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetFeatureCount(object license) { return ((Licensing.LicenseManager)license).ParseKeyValue(); }
        #endregion
    }
}

/*
 * Checks a remote service for newer versions of the running product, either quietly on a one-shot
 * timer or on demand with a status window. Construction starts a ten-second timer only when the
 * stored "_UpdateAuto" flag is set. Its tick drops the timer and runs a quiet check, whose
 * completion handler opens an update window only when the result status is 1. A manual check stops
 * any pending timer, moves the downloader's completion handling to a new window and blocks in that
 * window until it is closed. Both paths share one downloader and the updateForm field.
 */
using System;
using System.Windows.Forms;
namespace AutoUpdate {
    sealed partial class UpdateChecker {
        UpdateCheck.UpdateDownloader downloader;
        UpdateNotifier.UpdateForm updateForm;
        Timer checkTimer;
        int checkInterval;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal UpdateChecker() {
            downloader = new UpdateCheck.UpdateDownloader();
            // Milliseconds, so the first automatic check runs 10 seconds after construction, and
            // only if auto-update is on at that moment.
            checkInterval = 10000;
            if (this.IsAutoUpdateEnabled()) {
                this.StartTimer();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal UpdateChecker(Form owner) {
            downloader = new UpdateCheck.UpdateDownloader();
            checkInterval = 10000;
            if (this.IsAutoUpdateEnabled()) {
                this.StartTimer();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string BuildUpdateUrl() {
            // The current tick count is sent as "t", so each request URL differs from the one
            // before.
            return SoftwareActivation.SoftwareCheck.ServiceUrl() + "soft_update.aspx?cz=ver&pname=" + Application
            .ProductName + "&pver=" + Application
            .ProductVersion + "&t=" + DateTime.Now.Ticks.ToString();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsAutoUpdateEnabled() {
            // The flag is stored per product name, so each product reading through this helper
            // keeps its own setting.
            return BrowserLauncherApp.PathHelper.M8anrdbUAV.ReadBool(Application
            .ProductName, "_UpdateAuto");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetAutoUpdateEnabled(bool enabled) {
            BrowserLauncherApp.PathHelper.M8anrdbUAV.WriteBool(Application.ProductName, "_UpdateAuto", enabled);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CheckForUpdates(bool showDialog) {
            // Records the start time of every check, quiet or manual, before any result arrives.
            BrowserLauncherApp.PathHelper.M8anrdbUAV.WriteString(Application.ProductName, "_UpdateCheck", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Quiet path: nothing is shown until OnUpdateChecked receives a status of 1.
            if (!showDialog) {
                downloader.CheckCompleted
                += new UpdateCheck.UpdateDownloader.ProgressHandler(this.OnUpdateChecked);
                downloader.StartCheck(this.BuildUpdateUrl());
                return;
            }

            // Cancels a pending automatic check so that it cannot open a second window on top of
            // this one.
            if (checkTimer != null) {
                checkTimer.Enabled = false;
                checkTimer = null;
            }

            // Detaches the quiet handler so a manual check does not open a second window, and the
            // previous window's handler so a later result does not reach a closed window.
            downloader.CheckCompleted
            -= new UpdateCheck.UpdateDownloader.ProgressHandler(this.OnUpdateChecked);
            if (updateForm != null) {
                downloader.CheckCompleted
                -= new UpdateCheck.UpdateDownloader.ProgressHandler(updateForm.ShowStatus);
            }
            updateForm = new UpdateNotifier.UpdateForm();
            updateForm.Downloader = downloader;
            downloader.CheckCompleted
            += new UpdateCheck.UpdateDownloader.ProgressHandler(updateForm.ShowStatus);
            // The check starts before ShowDialog because ShowDialog blocks until the window
            // closes, and results reach the open window through ShowStatus in the meantime.
            downloader.StartCheck(this.BuildUpdateUrl());
            updateForm.ShowDialog();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnUpdateChecked(int status, string message) {
            // Any other status is ignored, so a quiet check that finds no update shows no window
            // at all.
            if (status == 1) {
                updateForm = new UpdateNotifier.UpdateForm();
                updateForm.Downloader = downloader;
                updateForm.ShowUpdateButtons();
                updateForm.ShowDialog();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void StartTimer() {
            // An existing timer is reused, so the Tick handler is attached only once.
            if (checkTimer == null) {
                checkTimer = new Timer();
                checkTimer.Tick += new EventHandler(OnTimerTick);
            }

            checkTimer.Interval = checkInterval;
            checkTimer.Enabled = true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnTimerTick(object sender, EventArgs e) {
            // Clears the timer first, so each StartTimer call leads to a single automatic check
            // rather than one every interval.
            if (checkTimer != null) {
                checkTimer.Enabled = false;
                checkTimer = null;
            }

            this.CheckForUpdates(false);
        }
    }
}

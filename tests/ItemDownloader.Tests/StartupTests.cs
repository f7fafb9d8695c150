using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ActivationServices;
using afRWGxlBVeYRqGMMp26;
using AppLauncher;
using BrowserLauncherApp;
using Configuration2;
using ItemScraper;
using Licensing;
using Settings;
using SoftwareActivation;
using StartupApp;
using Xunit;

namespace ItemDownloader.Tests
{
    // What the entry point runs before the main window: the settings file, the two startup steps,
    // the licence holder and its service, the update check and the download options. One class, so the program's statics are not
    // shared between parallel tests.
    public class StartupTests
    {
        private static readonly string Pn = (string)StartupController.GetProductName();

        // A fresh install folder holding the shipped Soft_Sets.ini (plus extra lines) and an empty
        // data folder; returns the install copy's path.
        private static string NewInstall(string extra)
        {
            string root = Path.Combine(Path.GetTempPath(), "idl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "data"));
            Directory.CreateDirectory(Path.Combine(root, "inst"));
            SoftwareCheck.DataPath = Path.Combine(root, "data") + Path.DirectorySeparatorChar;
            SoftwareCheck.InstallPath = Path.Combine(root, "inst") + Path.DirectorySeparatorChar;
            string ini = SoftwareCheck.InstallPath + "Soft_Sets.ini";
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Soft_Sets.ini")) + extra);
            return ini;
        }

        [Fact]
        public void SettingsFile_RoundTripsValues_AndSurvivesARestart()
        {
            string ini = NewInstall("");
            var store = new ConfigStore(ini);
            store.WriteString(Pn, "shop", "https://shop1.example/?a=b");
            store.WriteInt("Soft_Public", "Skin", 3);
            store.N43qa62M8Y(Pn, "_UpdateAuto", false);
            store.WriteString(Pn, "gone", "x");
            store.DeleteKey(Pn, "gone");
            store.AutoSave = false;
            store.WriteString(Pn, "unsaved", "y");

            var again = new ConfigStore(ini);
            Assert.Equal("https://shop1.example/?a=b", again.ButqAlh4xx(Pn, "SHOP"));
            Assert.Equal(3, again.ReadInt("Soft_Public", "Skin"));
            Assert.False(again.aWIqiiuvSZ(Pn, "_UpdateAuto"));
            Assert.Equal("", again.ReadString(Pn, "gone"));
            Assert.Equal("", again.ReadString(Pn, "unsaved"));
        }

        [Fact]
        public void StartupSteps_StampTheRun_DefaultAutoUpdate_MoveTheSerial_AndStartATrial()
        {
            string ini = NewInstall("[" + Pn + "]\r\nsn=AB-CD\r\n");
            SoftwareCheck.SystemSerialNumber = "2";
            Assert.True(StartupController.InitializeSettings());
            var saved = new ConfigStore(ini);
            Assert.Equal(19, saved.ReadString(Pn, "_RunTime").Length);
            Assert.Equal("True", saved.ReadString(Pn, "_UpdateAuto"));
            Assert.Equal(new[] { "", "AB-CD" }, new[] { saved.ReadString(Pn, "sn"), saved.ReadString(Pn, "_Sn") });

            Assert.True(StartupController.RunStartupSequence());
            // The start armed the 10 s auto-update check; stopped, so it does not open its window
            // inside a later test's message loop.
            ((System.Windows.Forms.Timer)typeof(AutoUpdate.UpdateChecker).GetField("checkTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StartupController.Startup)).Stop();
            saved = new ConfigStore(ini);
            // The moved serial is not confirmed by the licence service, so the licence holder wiped it.
            Assert.Equal("", saved.ReadString(Pn, "_Sn"));

            // First run: trial start and its check value stored, licence reads as trial.
            Assert.Equal(2, StartupFlags.dwTWbWhJxf);
            Assert.Equal(0, StartupController.AboutWindow.GetLicenseInfo().k53uJmbdhq);
            string start = saved.ReadString(Pn, "_SnPvd");
            Assert.InRange(DateTime.Parse(start), DateTime.Now.AddMinutes(-2), DateTime.Now);
            Assert.Equal(TextCipher.TextCodec.cAbumOQkTe(start), saved.ReadString(Pn, "_SnPvc"));
            Assert.NotEqual(saved.ReadString(Pn, "_SnPvc"), TextCipher.TextCodec.cAbumOQkTe(DateTime.Parse(start).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm")));

            // A second start keeps a value the user stored.
            saved.WriteString(Pn, "_UpdateAuto", "False");
            Assert.True(StartupController.InitializeSettings());
            Assert.Equal("False", new ConfigStore(ini).ReadString(Pn, "_UpdateAuto"));
        }

        [Fact]
        public void TrialStart_Tampered_OrInTheFuture_ReadsAsExpired()
        {
            PathHelper.M8anrdbUAV = new ConfigStore(NewInstall(""));
            StartupFlags.zubWRf1wPm = 30;
            try
            {
                string ok = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm");
                string future = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm");
                var cases = new[]
                {
                    new { Start = ok, Check = TextCipher.TextCodec.cAbumOQkTe(ok), Expired = false },
                    new { Start = ok, Check = "0123", Expired = true },
                    new { Start = DateTime.Now.AddDays(-1).AddMinutes(1).ToString("yyyy-MM-dd HH:mm"), Check = TextCipher.TextCodec.cAbumOQkTe(ok), Expired = true },
                    new { Start = future, Check = TextCipher.TextCodec.cAbumOQkTe(future), Expired = true },
                };
                foreach (var c in cases)
                {
                    PathHelper.M8anrdbUAV.WriteString(Pn, "_SnPvd", c.Start);
                    PathHelper.M8anrdbUAV.WriteString(Pn, "_SnPvc", c.Check);
                    var first = new LicenseManager();
                    Assert.Equal(c.Expired, first.ExpiryDate <= DateTime.Now);
                    // After a restart the rewritten start still reads as expired.
                    Assert.Equal(c.Expired, new LicenseManager().GetLicenseInfo().aEXuW0LsOg.EndsWith(".已过期"));
                }
            }
            finally
            {
                StartupFlags.zubWRf1wPm = 0;
            }
        }

        [Fact]
        public void StoredKey_NotConfirmed_IsWiped_WhetherTheServiceIsUnreachableOrRefuses()
        {
            PathHelper.M8anrdbUAV = new ConfigStore(NewInstall(""));
            // First no service host (no request, code 0), then the stand-in service, which refuses.
            typeof(SoftwareCheck).GetField("serviceUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
            SoftwareCheck.ServerHosts = new string[0];
            foreach (bool reachable in new[] { false, true })
            {
                if (reachable)
                {
                    UseService();
                }
                PathHelper.M8anrdbUAV.WriteString(Pn, "_Sn", "V3-1-2-3-4-5-6-7-AAAAAAAA-BBBBBBBB");
                var holder = new LicenseManager();
                Assert.Equal(0, holder.GetLicenseInfo().k53uJmbdhq);
                Assert.Equal("", holder.LicenseKey);
                Assert.Equal("", PathHelper.M8anrdbUAV.ReadString(Pn, "_Sn"));
            }
            // The refusal is the service's own reply, not a connection error.
            var check = new ActivationService("V3-1-2-3-4-5-6-7-AAAAAAAA-BBBBBBBB").pn22OyHMaY();
            Assert.False(check.aEXuW0LsOg == "" || check.aEXuW0LsOg.StartsWith("错误:"), check.aEXuW0LsOg);
            var act = new ActivationService("").HOU2MYSp7W("key", "V3-1-2-3-4-5-6-7-AAAAAAAA-BBBBBBBB");
            Assert.Equal(new object[] { 0, "" }, new object[] { act.k53uJmbdhq, act.Tq2uTH7tAL });
        }

        [Fact]
        public void UpdateCheck_ReportsTheServicesNewerVersion_AndAnUnknownProduct_OnEveryCheck()
        {
            UseService();
            var results = new List<string>();
            var got = new AutoResetEvent(false);
            var downloader = new UpdateDownloader();
            downloader.gnXnSuiY7Z += (status, message) => { results.Add(status + ":" + message); got.Set(); };
            // The product's own check, three times (each one must still get a connection), then an unknown product.
            foreach (string pn in new[] { Pn, Pn, Pn, "NoSuchSoft" })
            {
                downloader.cWIGrMBeX5(SoftwareCheck.ServiceUrl() + "soft_update.aspx?cz=ver&pname=" + pn + "&pver=1.0.0&t=1");
                Assert.True(got.WaitOne(20000), "no answer to check " + results.Count);
            }
            Assert.All(results.GetRange(0, 3), r => Assert.StartsWith("1:新版本", r));
            Assert.Equal("0:没有此软件的更新信息...", results[3]);
        }

        private static void UseService()
        {
            ShopSite.Start();
            // The host text as ApplyConfiguration passes it; the stand-in answers any host.
            SoftwareCheck.ServerHosts = new[] { "d3d3LmFzb2Z0LmNu" };
        }

        [Fact]
        public void DownloadOptions_RoundTripThroughTheSettingsFile()
        {
            string ini = NewInstall("");
            PathHelper.M8anrdbUAV = new ConfigStore(ini);
            ListingScraper.SharedOptions = new ConfigurationLoader { Prefix = "https://shop2.example/", Started = true, Stopped = false, RetryCount = 7, EMhpFmmMyQ = 55L, ImageMoveDirectory = "D:\\pics\\" };
            ListingScraper.SaveOptions();

            PathHelper.M8anrdbUAV = new ConfigStore(ini);
            Assert.Equal("https://shop2.example/", PathHelper.M8anrdbUAV.ReadString(Pn, "shop"));
            ListingScraper.SharedOptions = new ConfigurationLoader();
            ListingScraper.LoadOptions();
            var o = ListingScraper.SharedOptions;
            Assert.Equal(new object[] { "https://shop2.example/", true, false, 7, 55L, "D:\\pics\\" }, new object[] { o.Prefix, o.Started, o.Stopped, o.RetryCount, o.EMhpFmmMyQ, o.ImageMoveDirectory });
        }
    }
}

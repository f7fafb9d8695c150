using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AppLauncher;
using BrowserLauncherApp;
using Licensing;
using Settings;
using SoftwareActivation;
using StartupApp;
using Xunit;

namespace ItemDownloader.Tests
{
    // What the entry point runs before the main window: the two startup steps and the licence
    // holder with its service. One class, so the program's statics are not shared between
    // parallel tests.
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
        public void StartupSteps_StampTheRun_DefaultAutoUpdate_MoveTheSerial_AndStartATrial() => Ui.OwnThread(() =>
        {
            string ini = NewInstall("[" + Pn + "]\r\nsn=AB-CD\r\n");
            SoftwareCheck.SystemSerialNumber = "2";
            Assert.True(StartupController.InitializeSettings());
            var saved = new ConfigStore(ini);
            Assert.Equal(19, saved.ReadString(Pn, "_RunTime").Length);
            Assert.Equal("True", saved.ReadString(Pn, "_UpdateAuto"));
            Assert.Equal(new[] { "", "AB-CD" }, new[] { saved.ReadString(Pn, "sn"), saved.ReadString(Pn, "_Sn") });

            // The start arms the auto-update check and the trial reminder on this test's own
            // thread, so they never open their windows inside a later test's message loop.
            Assert.True(StartupController.RunStartupSequence());
            saved = new ConfigStore(ini);
            // The moved serial is not confirmed by the licence service, so the licence holder wiped it.
            Assert.Equal("", saved.ReadString(Pn, "_Sn"));

            // First run: trial start and its check value stored, licence reads as trial.
            Assert.Equal(2, StartupFlags.dwTWbWhJxf);
            Assert.Equal(0, StartupController.License.GetLicenseInfo().k53uJmbdhq);
            string start = saved.ReadString(Pn, "_SnPvd");
            Assert.InRange(DateTime.Parse(start), DateTime.Now.AddMinutes(-2), DateTime.Now);
            Assert.Equal(TextCipher.TextCodec.cAbumOQkTe(start), saved.ReadString(Pn, "_SnPvc"));
            Assert.NotEqual(saved.ReadString(Pn, "_SnPvc"), TextCipher.TextCodec.cAbumOQkTe(DateTime.Parse(start).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm")));

            // A second start keeps a value the user stored.
            saved.WriteString(Pn, "_UpdateAuto", "False");
            Assert.True(StartupController.InitializeSettings());
            Assert.Equal("False", new ConfigStore(ini).ReadString(Pn, "_UpdateAuto"));
        });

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
        }

        private static void UseService()
        {
            ShopSite.Start();
            // The host text as ApplyConfiguration passes it; the stand-in answers any host.
            SoftwareCheck.ServerHosts = new[] { "d3d3LmFzb2Z0LmNu" };
        }
    }
}

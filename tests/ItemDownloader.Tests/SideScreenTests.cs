using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AppLauncher;
using BrowserLauncherApp;
using Settings;
using SoftwareActivation;
using StartupApp;
using Xunit;

namespace ItemDownloader.Tests
{
    // The screens the bars and the top strip open, against the stand-in. Each test starts at the
    // program's own entry (a bar link, HandleCommand, the crash handler) while a UI timer plays the
    // user's part: it acts on the newest open window, step by step, and records and closes every
    // message box.
    public class SideScreenTests
    {
        // The program's name and version (Application's, read from this assembly, would be the tests').
        private static readonly string Pn = (string)StartupController.GetProductName();
        /// <summary>
        /// The version is read from the program's own assembly, so the test assembly's version
        /// never shows up.
        /// </summary>
        private static readonly string Ver = typeof(StartupController).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        private const string Refusal = "激活服务不可用,本软件只能以试用方式使用.";

        // The program's statics after start: a settings file (auto update off, so no timer), the
        // service, the update checker, the licence holder and activation mode 3 (the chooser).
        private static ShopSite Start()
        {
            // Each run gets its own folder. The trailing separator is needed because files are
            // named by adding to this string.
            string dir = Path.Combine(Path.GetTempPath(), "idl-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Both paths are set before the settings file is written and the site starts, so
            // nothing reads an earlier run's folder.
            SoftwareCheck.DataPath = SoftwareCheck.InstallPath = dir;
            File.WriteAllText(dir + "Soft_Sets.ini", "[" + Pn + "]\r\n_UpdateAuto=False\r\n");
            PathHelper.M8anrdbUAV = new ConfigStore(dir + "Soft_Sets.ini");
            ShopSite site = ShopSite.Start();
            SoftwareCheck.ServerHosts = new[] { "d3d3LmFzb2Z0LmNu" };
            StartupController.Updates = new AutoUpdate.UpdateChecker();
            StartupController.License = new Licensing.LicenseManager();
            StartupFlags.dwTWbWhJxf = 3;
            return site;
        }

        private static object Field(object o, string name)
        {
            // The forms keep their controls in non-public fields. A renamed field makes GetField
            // return null, and GetValue then throws NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        private static void Handler(object o, string name)
        {
            // The handler gets null as both sender and args, so this only works for handlers that
            // read neither.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null });
        }

        private static void Click(Form f, string button) { ((Button)Field(f, button)).PerformClick(); }

        private static void Type(Form f, string box, string text) { ((Control)Field(f, box)).Text = text; }

        private static Tuple<Func<Form, bool>, Action<Form>> On<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            // A step pairs a test with an action. Ready lets a step wait until the window has
            // finished loading.
            return Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is T && (ready == null || ready((T)f)), f => act((T)f));
        }

        // Runs start on this thread; returns the texts of the message boxes, in order.
        private static List<string> Play(Action start, params Tuple<Func<Form, bool>, Action<Form>>[] steps)
        {
            var boxes = new List<string>();
            int next = 0;
            bool posted = false;
            DateTime until = DateTime.Now.AddSeconds(30);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // OpenForms keeps opening order, so the last visible one is the newest window.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.IsDisposed);
                // After 30 s every window is closed so a stuck modal loop ends and start returns.
                // The assert below then names the step it stopped at.
                if (DateTime.Now > until)
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                }
                else if (top != null && top.GetType().Name == "MessageBoxForm")
                {
                    boxes.Add((string)Field(top, "msgbox_text"));
                    top.Close();
                }
                else if (top != null && !posted && next < steps.Length && steps[next].Item1(top))
                {
                    Action<Form> act = steps[next++].Item2;
                    // Only one step is in flight at a time. The action runs after Tick returns,
                    // through the window's message queue.
                    posted = true;
                    // The flag is cleared before the action, so a step that opens a modal window
                    // still lets later steps run inside that window's loop.
                    top.BeginInvoke((MethodInvoker)delegate { posted = false; act(top); });
                }
            };
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                // The timer is disposed even when start throws, so it cannot act during later
                // tests.
                timer.Dispose();
            }
            Assert.True(next == steps.Length, "stopped before step " + next + "; boxes: " + string.Join(" | ", boxes));
            return boxes;
        }

        private static string Label(Form f) { return ((Label)Field(f, "lblInfo")).Text; }

        [Fact]
        public void UpdateLink_ReportsTheStandInsNewerVersion_UpToDateForAnEqualOne_AndNoInfoForAnUnknownProduct()
        {
            Ui.PostsHere();
            ShopSite site = Start();
            string pinned = Path.Combine(site.StateDir, "ver.txt");
            var seen = new List<string>();
            try
            {
                // The null pass has no pinned version, so the reply is newer. The second pass pins
                // the program's own version.
                foreach (string ver in new[] { null, Ver })
                {
                    if (ver != null) File.WriteAllText(pinned, ver);
                    Play(() => Handler(new UpdateNotice.UpdateBar(), "btnUpdate_LinkClicked"),
                        On<UpdateNotifier.UpdateForm>(f => { seen.Add(Label(f) + "|" + ((Button)Field(f, "btnUpdate")).Visible); f.Close(); },
                            f => !Label(f).StartsWith("正在检查")));
                }
            }
            finally
            {
                // The pinned version is removed so later tests see none.
                File.Delete(pinned);
            }
            Assert.StartsWith("新版本:", seen[0]);
            Assert.EndsWith("|True", seen[0]);
            Assert.Equal("您已经是最新版本,不需要更新.|False", seen[1]);

            // A product the service does not know: its "no pname." reply.
            string unknown = null;
            var downloader = new UpdateCheck.UpdateDownloader();
            downloader.CheckCompleted += (status, message) => unknown = status + ":" + message;
            downloader.StartCheck(SoftwareCheck.ServiceUrl() + "soft_update.aspx?cz=ver&pname=NoSuchSoft&pver=1.0.0&t=1");
            // The answer comes back through this thread's messages.
            for (DateTime end = DateTime.Now.AddSeconds(20); unknown == null && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.Equal("0:没有此软件的更新信息...", unknown);
        }

        [Fact]
        public void ActivationLink_AccountAndSerial_ReachTheLicenceStandIn_ShowItsRefusal_AndStoreNoKey()
        {
            Start();
            // The real machine code makes the serial pass the local checks and reach the service.
            // The masked serial below is refused before that.
            string serial = "V3-1-2-3-4-5-6-7-" + new Registration.Request().GetMachineCode() + "-BBBBBBBB";
            List<string> boxes = Play(() => Handler(new UpdateNotice.UpdateBar(), "btnSn_LinkClicked_1"),
                On<telraRen.Cow.CS.ifrmActSel>(f => Click(f, "btnTxz")),
                On<Activation.ActivationForm>(f => Click(f, "btnActTxz")),
                On<Activation.ActivationForm>(f => { Type(f, "txtUser", "buyer"); Type(f, "txtPass", "pw"); Click(f, "btnActTxz"); }),
                On<Activation.ActivationForm>(f => f.Close()),
                On<telraRen.Cow.CS.ifrmActSel>(f => Click(f, "btnSn")),
                On<Shop_EvleRen.ActivateSerialForm>(f => Click(f, "btnActSn")),
                On<Shop_EvleRen.ActivateSerialForm>(f => { Type(f, "txtSn", "V3-1-2-3-4-5-6-7-********-BBBBBBBB"); Click(f, "btnActSn"); }),
                On<Shop_EvleRen.ActivateSerialForm>(f => { Type(f, "txtSn", serial); Click(f, "btnActSn"); }),
                On<Shop_EvleRen.ActivateSerialForm>(f => f.Close()),
                On<telraRen.Cow.CS.ifrmActSel>(f => f.Close()));
            Assert.Equal(new[]
            {
                "没填写账号用户名,必须填写账号的用户名", Refusal,
                "没填写序列号,必须填写序列号才能激活", "当前输入的序列号是经过加密显示的,必须填写原始的序列号才能继续", Refusal,
            }, boxes);
            // After both refusals no key is kept.
            Assert.Equal("", PathHelper.M8anrdbUAV.ReadString(Pn, "_Sn"));
            Assert.Equal(0, new Licensing.LicenseManager().GetLicenseInfo().k53uJmbdhq);
        }

        [Fact]
        public void HelpCommand_BuildsTheTreeFromTheStandInsHelpXml_EvenWhenTheReplyComesBeforeTheWindow()
        {
            Start();
            var tree = new List<string>();
            var read = On<telraRen.Cob.HelpFm>(f =>
            {
                foreach (TreeNode n in ((TreeView)Field(f, "treDef")).Nodes)
                    tree.Add(n.Text + "(" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text)) + ")" + n.Tag);
                f.Close();
            }, f => !((Label)Field(f, "lblLoading")).Visible);
            Play(() => StartupController.HandleCommand("help"), read);
            Assert.Equal(new[] { "入门(整店下载,单个或批量下载)", "常见问题(图片下载失败)", "版本历史()1.1.0 整店下载更快\r\n1.0.0 首个版本" }, tree);

            // The serial help, with the window shown only after the stand-in could have answered.
            tree.Clear();
            Play(() =>
            {
                var help = new telraRen.Cob.HelpFm();
                help.ShowUrl("", SoftwareCheck.ServiceUrl() + "soft_data.aspx?pv=help&pn=shop_sn", 350);
                // The sleep lets the reply arrive before the window exists, so the tree must be
                // built from an early reply.
                Thread.Sleep(1000);
                help.ShowDialog();
            }, read);
            Assert.Equal(new[] { "注册码激活()输入注册码后点击激活.", "注册码无效()请确认注册码输入正确." }, tree);
        }

        [Fact]
        public void AboutFeedback_AndTheCrashReport_ReachTheStandIn()
        {
            ShopSite site = Start();
            string note = "feedback " + Guid.NewGuid().ToString("N");
            Play(() => StartupController.HandleCommand("about"),
                On<AboutDialogs.AboutForm>(f => Handler(f, "llS1_LinkClicked")),
                On<App.Feedback.FeedbackForm>(f => { Type(f, "txtRet", note); Click(f, "btnRet"); }),
                On<AboutDialogs.AboutForm>(f => Handler(f, "llSysInfo_LinkClicked")),
                On<telraRen.Cob.InfoFm>(f => f.Close()),
                On<AboutDialogs.AboutForm>(f => f.Close()));

            var handler = new CrashReporting.GlobalExceptionHandler();
            try
            {
                Play(() => Application.OnThreadException(new InvalidOperationException("crash " + note)),
                    On<App.Feedback.FeedbackForm>(f => Click(f, "btnRet")));
            }
            finally
            {
                // Delegates compare by target and method, so these remove any subscription the
                // handler made with these methods. This keeps it out of later tests.
                Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), handler, "OnThreadException");
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), handler, "OnUnhandledException");
            }
            string[] lines = File.ReadAllLines(Path.Combine(site.StateDir, "feedback.txt"));
            // Feedback lines are tab-separated. A user note is type=1 and ends with the note,
            // while a crash report is type=-1.
            Assert.Contains(lines, l => l.Contains("\ttype=1\tpname=" + Pn) && l.EndsWith("\t" + note));
            Assert.Contains(lines, l => l.Contains("\ttype=-1\t") && l.Contains("System.InvalidOperationException: crash " + note));
            // The fetcher posts when made without an encoding too.
            Assert.Equal("1ok", new App.Http.HttpFetcher().Post(SoftwareCheck.ServiceUrl() + "soft_service.aspx?cz=check", "rnd=1").aEXuW0LsOg);
        }
    }
}

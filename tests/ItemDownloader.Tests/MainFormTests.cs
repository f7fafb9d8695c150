using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AppLauncher;
using ArticleExport;
using ItemDescriptionExport;
using ItemScraper;
using Microsoft.Win32;
using SoftwareActivation;
using Xunit;

namespace ItemDownloader.Tests
{
    // The main window's jobs, through its own handlers as the Designer wires them. The program
    // runs as a trial (the licence stand-in refuses every key), so the trial caps apply.
    [Collection("ui")]
    public class MainFormTests
    {
        private static readonly string Pn = (string)StartupController.GetProductName();

        // The entry point's steps on a fresh install (quiet update check off), then the window.
        private static MainForm Open(string root)
        {
            ShopSite.Start();
            using (RegistryKey ie = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
                ie.SetValue("svcVersion", "11.0");
            Directory.CreateDirectory(root + "inst");
            SoftwareCheck.DataPath = root;
            SoftwareCheck.InstallPath = root + "inst" + Path.DirectorySeparatorChar;
            SoftwareCheck.SystemSerialNumber = "2";
            File.WriteAllText(SoftwareCheck.InstallPath + "Soft_Sets.ini", "[" + Pn + "]\r\n_UpdateAuto=False\r\n");
            Assert.True(StartupController.InitializeSettings() && StartupController.RunStartupSequence());
            ListingScraper.SharedOptions = new Configuration.ConfigurationLoader { ImageMoveDirectory = root + "pics" + Path.DirectorySeparatorChar };
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static string NewRoot()
        {
            return Path.Combine(Path.GetTempPath(), "idm-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        private static void Handler(MainForm form, string name, EventArgs e = null)
        {
            MethodInfo m = typeof(MainForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            m.Invoke(form, m.GetParameters().Length == 0 ? null : new object[] { form, e ?? EventArgs.Empty });
        }

        // Runs the step while the named windows are handled (closed unless an action is given),
        // pumping messages until done returns true.
        private static List<string> While(Action step, Func<bool> done, Dictionary<string, Action<Form>> actions, params string[] close)
        {
            using (var closer = new WindowCloser(actions ?? new Dictionary<string, Action<Form>>(), close))
            {
                step();
                DateTime end = DateTime.Now.AddSeconds(120);
                while (!done() && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.True(done());
                Thread.Sleep(300);
                Application.DoEvents();
                lock (closer.Closed) return closer.Closed.ToList();
            }
        }

        private static void Raise(System.ComponentModel.Component c, Type type, string key)
        {
            var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
            ((EventHandler)events[type.GetField(key, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)])(c, EventArgs.Empty);
        }

        private static IEnumerable<Control> Controls(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
        }

        private static string[] Rows(MainForm form)
        {
            return form.itemsGrid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        [Fact]
        public void AddingByAddress_AndFromASearch_AppendToTheGrid() => Ui.OwnThread(() =>
        {
            MainForm form = Open(NewRoot());
            While(() => Handler(form, "AddItemsByAddress"), () => form.itemsGrid.Rows.Count == 1, new Dictionary<string, Action<Form>>
            {
                { "frmAddBao", f => { f.Controls["txtUrl"].Text = "https://item.taobao.com/item.htm?id=600000000002"; Ui.Click(f, "btnSave"); } },
            });
            While(() => Handler(form, "AddItemsFromSearch"), () => form.itemsGrid.Rows.Count == 3, new Dictionary<string, Action<Form>>
            {
                { "frmTbSp_tao", f => { f.Controls["txtNick"].Text = "绿叶家居旗舰店"; f.Controls["txtKey"].Text = "棉"; Ui.Click(f, "btnSearch"); } },
            });
            Assert.Equal(new[] { "600000000002|纯棉短袖连衣裙 宽松", "610000000001|绿叶纯棉四件套 1.8m床", "610000000004|全棉毛巾被" },
                Rows(form).Select(r => string.Join("|", r.Split('|').Take(2))));
            Assert.Equal("共:3条", form.countLabel.Text);
            form.Dispose();
        });

        [Fact]
        public void ListingAWholeShop_FillsTheGridWithItsItems() => Ui.OwnThread(() =>
        {
            MainForm form = Open(NewRoot());
            form.keywordTextBox.Text = "greenleaf.m.tmall.com/shop/view_shop.htm";
            List<string> seen = While(() => Handler(form, "ListShopItems"), () => form.itemsGrid.Rows.Count == 4 && form.optionPanel.Enabled, new Dictionary<string, Action<Form>>
            {
                { "DownloadOptionsForm", f => { ((CheckBox)f.Controls["chkLogin"]).Checked = false; Ui.Click(f, "btnOk"); } },
            }, "MessageBoxForm", "TrialNoticeForm");
            Assert.Equal(new[] { "DownloadOptionsForm", "MessageBoxForm" }, seen);
            Assert.Equal("https://greenleaf.tmall.com", form.keywordTextBox.Text);
            Assert.Equal(new[] { "610000000001|绿叶纯棉四件套 1.8m床|299.00|", "610000000004|全棉毛巾被|89.00|" }, Rows(form).Where((r, i) => i == 0 || i == 3));
            Assert.Equal("共:4条", form.countLabel.Text);
            form.Dispose();
        });

        [Fact]
        public void DoubleClickingARow_OpensTheItemPageInTheBrowser() => Ui.OwnThread(() =>
        {
            string root = NewRoot();
            MainForm form = Open(root);
            form.itemsGrid.Rows.Add("600000000002", "t", "p", "");
            // Mono finds no shell handler for a URL here, so the code's own fallback starts
            // IEXPLORE.EXE: a script on PATH stands for it and records what it was given.
            string browser = root + "IEXPLORE.EXE", opened = root + "opened.txt";
            File.WriteAllText(browser, "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", root + ":" + path);
            try
            {
                var click = new DataGridViewCellMouseEventArgs(1, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                While(() => typeof(DataGridView).GetMethod("OnCellMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.itemsGrid, new object[] { click }),
                    () => File.Exists(opened) && new FileInfo(opened).Length > 0, null);
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Equal("https://item.taobao.com/item.htm?id=600000000002", File.ReadAllText(opened).Trim());
            form.Dispose();
        });

        [Fact]
        public void GridEditing_SelectAllInvertRemoveSelectedAndRemoveAll() => Ui.OwnThread(() =>
        {
            MainForm form = Open(NewRoot());
            for (int i = 1; i <= 4; i++) form.itemsGrid.Rows.Add("id" + i, "t" + i, "p" + i, "c" + i);
            form.itemsGrid.ClearSelection();
            form.selectAllButton.PerformClick();
            Assert.Equal(4, form.itemsGrid.SelectedRows.Count);
            form.itemsGrid.ClearSelection();
            form.itemsGrid.Rows[0].Selected = true;
            form.invertSelectionButton.PerformClick();
            Assert.Equal(new[] { 1, 2, 3 }, form.itemsGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i));
            form.removeSelectedButton.PerformClick();
            Assert.Equal(new[] { "id1|t1|p1|c1" }, Rows(form));
            Assert.Equal("共:1条", form.countLabel.Text);
            form.removeAllButton.PerformClick();
            Assert.Empty(Rows(form));
            Assert.Equal("共:0条", form.countLabel.Text);
            form.Dispose();
        });

        [Fact]
        public void ExportAndImport_RoundTripTheList_AndTheTrialExportsTen() => Ui.OwnThread(() =>
        {
            string root = NewRoot();
            MainForm form = Open(root);
            for (int i = 1; i <= 12; i++) form.itemsGrid.Rows.Add("id" + i, "t" + i, "p" + i, "c" + i);
            string path = root + "list.txt";
            // The file is named in the dialog as a user types it; Cancel (the dialog closed)
            // neither writes nor imports the file chosen before.
            Func<string, Dictionary<string, Action<Form>>> choose = button => new Dictionary<string, Action<Form>>
            {
                { "DialogForm", f =>
                    {
                        Controls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        Controls(f).OfType<Button>().First(b => b.Text == button).PerformClick();
                    } },
            };
            List<string> seen = While(() => form.exportMenuItem.PerformClick(), () => File.Exists(path), choose("Save"), "MessageBoxForm");
            Assert.Equal("MessageBoxForm", seen[0]);
            string[] lines = File.ReadAllLines(path, Encoding.Default);
            Assert.Equal(10, lines.Length);
            Assert.Equal("id1|p1|t1|c1", lines[0]);
            File.Move(path, path + ".bak");
            seen = While(() => form.exportMenuItem.PerformClick(), () => true, null, "MessageBoxForm", "DialogForm");
            Assert.Equal(new[] { "MessageBoxForm", "DialogForm" }, seen);
            Assert.False(File.Exists(path));
            File.Move(path + ".bak", path);

            form.removeAllButton.PerformClick();
            While(() => form.importMenuItem.PerformClick(), () => form.itemsGrid.Rows.Count == 10, choose("Open"));
            seen = While(() => form.importMenuItem.PerformClick(), () => true, null, "DialogForm");
            Assert.Equal(new[] { "DialogForm" }, seen);
            Assert.Equal(10, form.itemsGrid.Rows.Count);
            Assert.Equal("id10|t10|p10|c10", Rows(form)[9]);
            form.Dispose();
        });

        [Fact]
        public void Download_TrialKeepsTwoRows_AndTheWorkerWritesThreeRowsUnderTheHeader() => Ui.OwnThread(() =>
        {
            string root = NewRoot();
            MainForm form = Open(root);
            string[] ids = { "600000000001", "600000000002", "699999999999", "600000000003" };
            foreach (string id in ids) form.itemsGrid.Rows.Add(id, "t", "p", "");
            List<string> seen = While(() => form.downloadButton.PerformClick(), () => true, null, "MessageBoxForm", "DialogForm");
            Assert.Equal(2, form.itemsGrid.Rows.Count);

            // The first step after the save dialog: the header is written and the worker runs on
            // its entries (here all four, to see the worker's own cap of three).
            string csv = root + "out.csv";
            var exporter = (ArticleExporter)Field(form, "articleExporter");
            typeof(MainForm).GetField("itemsLoader", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new ItemExporter());
            Assert.True(exporter.SaveTextFile(csv, "宝贝名称\t宝贝类目\n"));
            foreach (string id in ids) exporter.Entries.Add(new Models.ItemInfo { id = id, title = "t" });
            var worker = new Thread(() => typeof(MainForm).GetMethod("DownloadWorker", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null));
            While(worker.Start, () => !worker.IsAlive, null);
            string[] rows = File.ReadAllText(csv, Encoding.Unicode).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Items 1 and 2 are written, the unknown third is skipped, the fourth is past the cap.
            Assert.Equal(3, rows.Length);
            Assert.StartsWith("\"晴天碎花雪纺连衣裙", rows[1]);
            Assert.StartsWith("\"纯棉短袖连衣裙", rows[2]);
            Assert.Contains(Directory.GetFiles(exporter.TargetDirectory), f => f.EndsWith(".tbi"));
            Assert.True(form.optionPanel.Enabled);
            form.Dispose();
        });

        [Fact]
        public void Options_AreSavedFromTheCheckboxes_AndLoadedBackAtTheNextStart() => Ui.OwnThread(() =>
        {
            string root = NewRoot();
            MainForm form = Open(root);
            form.chkIncludeTitle.Checked = false;
            form.autoRefreshCheckBox.Checked = true;
            form.mobileDescriptionCheckBox.Checked = true;
            form.chkIncludeShop.Checked = true;
            form.keywordTextBox.Text = "https://shop1.taobao.com";
            form.chkIncludeSales.Checked = true;
            Assert.False(ListingScraper.SharedOptions.HasPrefix);
            Assert.True(ListingScraper.SharedOptions.Started && ListingScraper.SharedOptions.Pending && ListingScraper.SharedOptions.Failed && ListingScraper.SharedOptions.Paused);
            form.Dispose();

            ListingScraper.SharedOptions = new Configuration.ConfigurationLoader();
            var again = new MainForm();
            again.Show();
            Application.DoEvents();
            Assert.Equal("https://shop1.taobao.com", again.keywordTextBox.Text);
            Assert.Equal(new[] { false, true, true, true, true, true, true },
                new[] { again.chkIncludeTitle, again.chkIncludeId, again.autoRefreshCheckBox, again.mobileDescriptionCheckBox, again.chkIncludeShop, again.chkIncludeSales, again.attributeImagesCheckBox }.Select(c => c.Checked));
            again.Dispose();
        });

        [Fact]
        public void MinimisingHidesTheWindowInTheTray_AndClickingTheTrayIconRestoresIt() => Ui.OwnThread(() =>
        {
            // Minimising needs a window manager; Xvfb has none, so openbox runs for this test.
            var wm = System.Diagnostics.Process.Start("openbox");
            try
            {
                Thread.Sleep(1000);
                MainForm form = Open(NewRoot());
                While(() => form.WindowState = FormWindowState.Minimized, () => !form.Visible, null);
                Assert.Equal("mined", form.trayIcon.Tag);
                // The click restores the window state. Mono then raises SizeChanged as Minimized
                // while it maps the window again, so the minimise handler hides it once more
                // (on Windows, setting the state shows the window): its visibility isn't asserted.
                While(() => Raise(form.trayIcon, typeof(NotifyIcon), "ClickEvent"), () => form.WindowState == FormWindowState.Normal, null);
                form.Dispose();
            }
            finally { wm.Kill(); wm.WaitForExit(); }
        });

        [Fact]
        public void TheLogTab_TheTwoSettingsButtons_AndConfirmOnExit() => Ui.OwnThread(() =>
        {
            string root = NewRoot();
            MainForm form = Open(root);
            var log = form.logWriter;
            log.AddLog("第一行");
            ToolStripItemCollection menu = log.contextMenu.Items;
            List<string> seen = While(() => menu[0].PerformClick(), () => true, null, "MessageBoxForm");
            Assert.Equal(new[] { "MessageBoxForm" }, seen);
            Assert.Contains("第一行", Clipboard.GetText());
            string saved = root + "log.txt";
            ((SaveFileDialog)Field(log, "saveFileDialog")).FileName = saved;
            While(() => menu[1].PerformClick(), () => File.Exists(saved), new Dictionary<string, Action<Form>>
            {
                { "DialogForm", f => Controls(f).OfType<Button>().First(b => b.Text == "Save").PerformClick() },
            });
            Assert.Contains("第一行", File.ReadAllText(saved));
            menu[menu.Count - 1].PerformClick();
            Assert.Empty(((ListView)Field(log, "logs")).Items);

            Directory.CreateDirectory(ListingScraper.SharedOptions.ImageMoveDirectory);
            Handler(form, "ShowPictureSettings");
            Handler(form, "ShowPictureCleaner");
            Application.DoEvents();
            string open = string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().FullName));
            Assert.Contains("ItemDownloader.RegistrationForm", open);
            Assert.Contains("PictureCleaner.MainForm", open);

            // Cancelling the exit question keeps the window open.
            seen = While(form.Close, () => true, null, "MessageBoxForm");
            Assert.Equal(new[] { "MessageBoxForm" }, seen);
            Assert.True(form.Visible);

            // After a download the worker is set: OK aborts it and ends the program once, without
            // Exit raising the closing question again and again.
            var worker = new Thread(() => Thread.Sleep(Timeout.Infinite)) { IsBackground = true };
            worker.Start();
            typeof(MainForm).GetField("workerThread", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, worker);
            var closings = new List<CloseReason>();
            int closed = 0;
            form.FormClosing += (s, e) => closings.Add(e.CloseReason);
            form.FormClosed += delegate { closed++; };
            // Under Application.Run, as the program runs its window: Exit's quit message then goes to
            // this thread's loop (without one, Mono sends it to the first UI thread of the process).
            using (new WindowCloser(new Dictionary<string, Action<Form>>
            {
                { "MessageBoxForm", f => Controls(f).OfType<Button>().First(b => b.Text == "OK").PerformClick() },
            }))
            {
                form.BeginInvoke(new MethodInvoker(form.Close));
                Application.Run(form);
            }
            Assert.True(form.IsDisposed);
            Assert.True(worker.Join(5000));
            Assert.Equal(1, closed);
            Assert.Single(closings, CloseReason.ApplicationExitCall);
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
        });
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using ItemDescriptionExport;
using ItemImages;
using ItemScraper;
using Parsing;
using RandomNames;
using Xunit;

namespace ItemDownloader.Tests
{
    // Item, description and mobile pictures, the video, picture processing and the picture-folder
    // tool. One class: they share ListingScraper.SharedOptions.
    public class PictureTests
    {
        // A fresh folder, and the program's form of it (joined with "\" like TargetDirectory).
        static string TempDir(out string programForm)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pic" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            programForm = dir + "\\";
            return dir + "/";
        }

        static Size SizeOf(string path)
        {
            using (var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)))) return image.Size;
        }

        [Fact]
        public void DownloadedItem_PicturesVideoAndDescriptionLandWhereIndexAndDescriptionSay()
        {
            ShopSite.Start();
            string csv, move;
            string csvDir = TempDir(out csv), moveDir = TempDir(out move);
            var options = ListingScraper.SharedOptions;
            options.ImageMoveDirectory = move;
            options.Initialized = options.Started = options.Pending = options.Verified = options.Failed = true;
            options.FT7p5VxFIH = options.Completed = false;

            // DownloadWorker's order.
            var exporter = new ItemExporter();
            var item = exporter.BuildExportRecord("600000000001", "");
            item.TextBuffer39 = new ArticleExport.ArticleExporter().ExtractPageDescription(item.TextBuffer46);
            var parser = new HtmlParser();
            var assets = parser.FilterAssets(parser.ParseUrls(item.TextBuffer24, item.TextBuffer39));
            var images = new ItemImageExporter(exporter.pageLoader);
            item.Options.Pictures.Add("https://img.alicdn.com/imgextra/i1/gone/missing");
            string index = images.BuildItemIndex(item.Options, csv);
            item = images.BuildDocument(item, assets);
            exporter.RemoveSmallImages(item);
            images.DownloadItemVideos(item.Options, csv);

            // 4 main pictures, the unservable one, 3 colour pictures; each file is in the CSV folder.
            string[] entries = index.Split(new[] { "|;" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(8, entries.Length);
            Assert.StartsWith(entries[4].Split(':')[0] + ":0:4:", entries[4]);
            Assert.EndsWith(":1:0:1627207:28320", entries[5]);
            string[] saved = Directory.GetFiles(csvDir).Select(Path.GetFileName).ToArray();
            foreach (string entry in entries)
                Assert.Contains(entry.Split(':')[0] + ".tbi", saved);
            Assert.Equal(new Size(16, 16), SizeOf(csvDir + entries[4].Split(':')[0] + ".tbi"));
            Assert.NotEqual(new Size(16, 16), SizeOf(csvDir + entries[0].Split(':')[0] + ".tbi"));
            Assert.Contains("_ID600000000001_晴天碎花雪纺连衣裙夏季新款_0.mp4", saved);

            // Description pictures (3 and a table background) go to the picture-move folder under
            // dated names, and the description points at them.
            Assert.DoesNotContain("alicdn.com", item.TextBuffer24);
            var local = Regex.Matches(item.TextBuffer24, "file:///" + Regex.Escape(move) + "([^\"]+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(4, local.Count);
            string today = DateTime.Now.ToString("yyyyMMdd");
            foreach (string name in local)
                Assert.True(File.Exists(moveDir + name) && name.StartsWith(today), name);

            // Mobile pictures: the tiny GIF is dropped, the two good ones stay as local paths.
            var mobile = Regex.Matches(item.TextBuffer39, "<img>([^<]*)</img>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(2, mobile.Count);
            Assert.All(mobile, p => Assert.True(p.StartsWith(move) && File.Exists(p), p));

            // Mobile pictures not moved are addresses; the cleaning leaves them.
            var remote = new Initialization.TextBufferSet { TextBuffer39 = "<img>https://img.alicdn.com/a.jpg</img>" };
            exporter.RemoveSmallImages(remote);
            Assert.Equal("<img>https://img.alicdn.com/a.jpg</img>", remote.TextBuffer39);

            // An empty picture address gets the placeholder too.
            var blank = new Profiles.Profile();
            blank.Pictures.Add("");
            Assert.Equal(new Size(16, 16), SizeOf(csvDir + images.BuildItemIndex(blank, csv).Split(':')[0] + ".tbi"));
        }

        [Fact]
        public void ImageSettingsDialog_SavesTheWatermarkAndCropChoices()
        {
            string unused;
            string ini = TempDir(out unused) + "Soft_Sets.ini";
            var before = BrowserLauncherApp.PathHelper.M8anrdbUAV;
            BrowserLauncherApp.PathHelper.M8anrdbUAV = new Settings.ConfigStore(ini);
            try
            {
                using (var form = new RegistrationForm())
                {
                    form.Show();
                    form.Controls.OfType<CheckBox>().First(c => c.Text == "加水印").Checked = true;
                    // The margins are typed into the boxes, as a user does.
                    NumericUpDown[] crop = form.Controls.OfType<NumericUpDown>().Take(2).ToArray();
                    crop[0].Controls.OfType<TextBox>().First().Text = "6";
                    crop[1].Controls.OfType<TextBox>().First().Text = "4";
                    form.Controls.OfType<Button>().First().PerformClick();
                }
                // Read back from the file as the program does at start.
                ListingScraper.SharedOptions.Cancelled = false;
                ListingScraper.SharedOptions.RetryCount = ListingScraper.SharedOptions.MaxRetries = 0;
                BrowserLauncherApp.PathHelper.M8anrdbUAV = new Settings.ConfigStore(ini);
                ListingScraper.LoadOptions();
                Assert.True(ListingScraper.SharedOptions.Cancelled);
                Assert.Equal(6, ListingScraper.SharedOptions.RetryCount);
                Assert.Equal(4, ListingScraper.SharedOptions.MaxRetries);
            }
            finally
            {
                BrowserLauncherApp.PathHelper.M8anrdbUAV = before;
                ListingScraper.SharedOptions.Cancelled = false;
                ListingScraper.SharedOptions.RetryCount = ListingScraper.SharedOptions.MaxRetries = 0;
            }
        }

        [Fact]
        public void ReencodedPicture_IsCroppedAndWatermarkedAsSet()
        {
            ShopSite.Start();
            string folder;
            string dir = TempDir(out folder);
            var options = ListingScraper.SharedOptions;
            options.FT7p5VxFIH = options.Completed = options.Cancelled = true;
            options.Retried = options.Locked = false;
            options.RetryCount = 5;
            options.MaxRetries = 2;
            string url = "https://img.alicdn.com/imgextra/i1/1093427711/600000000001_1.jpg";
            var profile = new Profiles.Profile();
            profile.Pictures.Add(url);
            string name;
            try
            {
                name = new ItemImageExporter(new Web.Http.HttpSession()).BuildItemIndex(profile, folder).Split(':')[0];
            }
            finally
            {
                options.FT7p5VxFIH = options.Completed = options.Cancelled = false;
                options.RetryCount = options.MaxRetries = 0;
            }

            var bytes = new Web.Http.HttpSession().DownloadBytes(url);
            bytes.Position = 0;
            var raw = new Bitmap(bytes);
            using (var file = new Bitmap(new MemoryStream(File.ReadAllBytes(dir + name + ".tbi"))))
            {
                Assert.Equal(new Size(raw.Width - 10, raw.Height - 7), file.Size);
                Assert.Equal(raw.GetPixel(5, 5).ToArgb(), file.GetPixel(0, 0).ToArgb());
                Assert.True(file.GetPixel(0, file.Height - 1).R > raw.GetPixel(5, raw.Height - 3).R);
            }
        }

        [Fact]
        public void BitmapProcessor_FetchesThroughTheClientItIsGiven()
        {
            var site = ShopSite.Start();
            // The default proxy is a port nobody listens on; only the client's own reaches the site.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closed = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var before = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", closed);
            try
            {
                var client = new Web.Http.HttpSession { Proxy = new WebProxy("127.0.0.1", site.Port) };
                Image image = null;
                Assert.NotEqual(0L, new BitmapPipeline.ImageProcessor(client).LoadImage("https://img.alicdn.com/imgextra/i1/1093427711/600000000001_1.jpg", ref image));
                image.Dispose();
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
            }
        }

        [Fact]
        public void ImageResizer_ShrinksOnlyAsFarAsItsLimitsNeed()
        {
            var resizer = new ImageResizing.ImageResizer();
            // 20,000,000 pixels come down to near the 4,000,000 limit.
            using (var large = new Bitmap(5000, 4000))
            using (var shrunk = resizer.ShrinkToPixelLimit(large))
                Assert.InRange(shrunk.Width * shrunk.Height, 3500000, 4000000);
            // A file already under the length limit keeps its size.
            string unused;
            string path = TempDir(out unused) + "small.png";
            using (var small = new Bitmap(100, 80)) small.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            Assert.True(resizer.ResizeFile(path, 1000000, 90));
            Assert.Equal(new Size(100, 80), SizeOf(path));
        }

        [Fact]
        public void PictureFolderTool_CountsByTheDatePrefixTheDownloaderGives()
        {
            string unused;
            string dir = TempDir(out unused);
            ListingScraper.SharedOptions.ImageMoveDirectory = dir;
            File.WriteAllText(dir + new RandomHexSource().DatedName(32) + "1.jpg", "x");
            File.WriteAllText(dir + DateTime.Now.AddDays(-10).ToString("yyyyMMdd") + "a.jpg", "x");
            File.WriteAllText(dir + DateTime.Now.AddMonths(-2).ToString("yyyyMMdd") + "b.jpg", "x");
            File.WriteAllText(dir + "notadated.jpg", "x");
            using (var form = new PictureCleaner.MainForm())
            {
                form.Show();
                Assert.StartsWith("所有的图片数:3 ", form.Controls["lAll"].Text);
                Assert.StartsWith("一周前图片数:2 ", form.Controls["lZhou"].Text);
                Assert.StartsWith("一月前图片数:1 ", form.Controls["lYue"].Text);
                Assert.Equal(dir, form.Controls["txtPath"].Text);

                // 恢复默认值 counts the default folder, which is empty.
                string data = SoftwareActivation.SoftwareCheck.DataPath;
                SoftwareActivation.SoftwareCheck.DataPath = dir + "data\\";
                try { Ui.Click(form, "btnCancel"); }
                finally { SoftwareActivation.SoftwareCheck.DataPath = data; }
                Assert.Equal(dir + "data\\Temp\\", form.Controls["txtPath"].Text);
                Assert.StartsWith("所有的图片数:0 ", form.Controls["lAll"].Text);
                form.Close();
            }

            // A saved folder that is gone counts as empty.
            ListingScraper.SharedOptions.ImageMoveDirectory = dir + "gone/";
            using (var form = new PictureCleaner.MainForm())
            {
                form.Show();
                Assert.StartsWith("所有的图片数:0 ", form.Controls["lAll"].Text);
                form.Close();
            }
        }
    }
}

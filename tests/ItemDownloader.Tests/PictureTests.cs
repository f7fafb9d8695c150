using System;
using System.Drawing;
using System.IO;
using BitmapPipeline;
using ItemScraper;
using QYYAPpZ3PnfH761p1Ut;
using Xunit;

namespace ItemDownloader.Tests
{
    // Pictures: their processing and the picture-folder tool.
    public class PictureTests
    {
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pic" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void PictureFolderTool_CountsByTheDatePrefixTheDownloaderGives()
        {
            string dir = TempDir();
            ListingScraper.SharedOptions.ImageMoveDirectory = dir;
            File.WriteAllText(dir + new RandomHexSource().LenhOQZkko(32) + "1.jpg", "x");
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
                form.Close();
            }
        }
    }
}

using ArticleExport;
using Initialization;
using ItemDescriptionExport;
using System.Linq;
using Xunit;

namespace ItemDownloader.Tests
{
    // One item id becomes one CSV row (DownloadWorker's steps) against the stand-in's catalogue.
    public class ItemRowTests
    {
        static string Q(string text) { return "\"" + text + "\""; }

        static string[] Row(string id, bool mobile)
        {
            ShopSite.Start();
            var exporter = new ItemExporter();
            TextBufferSet record = exporter.BuildExportRecord(id, "");
            if (mobile)
                record.TextBuffer39 = new ArticleExporter().ExtractPageDescription(record.TextBuffer46);
            exporter.RemoveSmallImages(record);
            string[] cells = exporter.FormatRow(record).Split('\t');
            // 43 columns, each followed by a tab.
            Assert.Equal(44, cells.Length);
            Assert.Equal("", cells[43]);
            return cells;
        }

        [Fact]
        public void ItemWithSkusAndMobileDescription_GivesEveryColumnOfTheHeader()
        {
            string[] c = Row("600000000001", true);
            Assert.Equal(Q("晴天碎花雪纺连衣裙 夏季新款"), c[0]);
            Assert.Equal("50010850", c[1]);
            Assert.Equal(Q("1093427711"), c[2]);
            Assert.Equal(new[] { Q("浙江"), Q("杭州") }, new[] { c[4], c[5] });
            Assert.Equal("89.00", c[7]);
            Assert.Equal("227", c[9]);
            Assert.Contains("面料柔软,做工精细。", c[23]);
            Assert.Contains("600000000001_d1.jpg", c[23]);
            Assert.Equal(Q("20000:3275069;20021:3323086;1627207:28320;1627207:28326;1627207:28340;20509:28314;20509:28315;20509:28316;"), c[24]);
            Assert.Equal(Q("https://img.alicdn.com/imgextra/i2/1093427711/600000000001_1.jpg"), c[33]);
            Assert.Equal("89.00:47::1627207:28320;20509:28314;94.00:49::1627207:28320;20509:28315;99.00:1::1627207:28320;20509:28316;"
                + "94.00:33::1627207:28326;20509:28314;99.00:4::1627207:28326;20509:28315;104.00:2::1627207:28326;20509:28316;"
                + "99.00:2::1627207:28340;20509:28314;104.00:49::1627207:28340;20509:28315;109.00:40::1627207:28340;20509:28316;", c[34]);
            Assert.Equal(new[] { Q("122216347"), Q("2024年夏季") }, new[] { c[35], c[36] });
            Assert.Equal(Q("1627207:28320:白色;1627207:28326:红色;1627207:28340:天蓝色;20509:28314:S;20509:28315:M;20509:28316:L;"), c[37]);
            Assert.Equal(Q("600000000001"), c[40]);
            Assert.Equal(Q("轻薄透气,显瘦不挑人"), c[41]);
            // Description pictures not moved stay as addresses in 无线详情 (bad-picture cleaning on).
            const string m = "//img.alicdn.com/imgextra/i3/1093427711/600000000001_";
            Assert.Equal(Q("<wapDesc><img>" + m + "m1.jpg</img><img>" + m + "m2.jpg</img><txt>手机端详情:碎花雪纺,夏季必备。</txt><img>" + m + "tiny.gif</img></wapDesc>"), c[42]);
        }

        [Fact]
        public void ItemWithoutSkus_HasEmptySkuColumns()
        {
            string[] c = Row("610000000002", false);
            Assert.Equal(Q("天丝凉感夏被"), c[0]);
            Assert.Equal(new[] { "50008163", "199.00", "135" }, new[] { c[1], c[7], c[9] });
            Assert.Equal(new[] { Q("江苏"), Q("南通") }, new[] { c[4], c[5] });
            Assert.Equal(Q("20000:7961321;20021:3267942;"), c[24]);
            Assert.Equal(new[] { "", Q(""), Q(""), Q("") }, new[] { c[34], c[35], c[36], c[37] });
            Assert.Equal(Q(""), c[42]);
        }

        [Fact]
        public void ItemPage_APropertyValueWithoutItsGroupIsSkipped()
        {
            ShopSite.Start();
            var page = new ProductScraper.ProductPageParser("600000000001");
            // One colour value arrives without its group id; the other five still make two groups.
            page.CleanedHtml = page.CleanedHtml.Replace("data-value=\"1627207:28320\"", "data-value=\"28320\"");
            var groups = page.BuildProductInfo().EntryGroups;
            Assert.Equal(new[] { 2, 3 }, groups.Select(g => g.GroupItems.Count).OrderBy(n => n));
        }

        [Fact]
        public void ItemDetail_WithoutProps_StillGivesTheItem()
        {
            ShopSite.Start();
            var detail = new ProductDetails.ProductDetail("600000000001");
            // A reply with no attribute section.
            detail.Data.Remove("props");
            var item = detail.ParseItem();
            Assert.Equal("晴天碎花雪纺连衣裙 夏季新款", item.Title);
            Assert.Empty(item.Attributes);
        }

        [Fact]
        public void EveryItemOfALongDownload_GetsItsCategoryTemplate()
        {
            // One template call per item goes to the same host; each must still be answered.
            ShopSite.Start();
            var service = new CategoryProperties.ItemService();
            for (int i = 0; i < 6; i++)
                Assert.Equal(5, service.GetPropertyTemplate("50010850").Blocks.Count);
        }

        [Fact]
        public void RepeatedCallsToOneHost_ThroughTheOtherHttpClients_AreEachAnswered()
        {
            // A reply left open keeps one of the host's two connections; two such and the next call
            // times out. Replies on new connections are the ones that stay open, so each kind of call
            // goes to a few new hosts.
            ShopSite.Start();
            System.Func<string> newHost = () => "http://" + System.Guid.NewGuid().ToString("N") + ".example.com/site_service/soft_service.aspx?cz=check&rnd=1";
            var session = new HttpClientKit.HttpSession { Timeout = 3000 };
            var fetcher = new WebFetch.HttpFetcher { TimeoutMs = 3000, ResponseEncoding = System.Text.Encoding.UTF8 };
            foreach (System.Func<string, string> call in new System.Func<string, string>[] {
                url => session.RequestGet(url).aEXuW0LsOg, url => session.PostForm(url, "a=b").aEXuW0LsOg,
                url => session.PostMultipart(url, new byte[] { 65 }).aEXuW0LsOg, url => fetcher.Get(url).aEXuW0LsOg,
                url => fetcher.Post(url, "a=b").aEXuW0LsOg })
                for (int h = 0; h < 4; h++)
                {
                    string at = newHost();
                    for (int i = 0; i < 10; i++)
                        Assert.Equal("1ok", call(at));
                }
            // A download into a missing folder fails on the file, and lets the reply go all the same.
            string noFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"), "f.txt");
            string file = newHost();
            for (int i = 0; i < 3; i++)
                Assert.Contains("part of the path", session.DownloadFile(file, noFolder).aEXuW0LsOg);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using telraRen.Cot;
using telraRen.Shop_EvleRen;
using Xunit;

namespace ItemDownloader.Tests
{
    // 单个或批量下载 (frmAddBao) and 淘宝搜索整页下载 (frmTbSp_tao) fill the Items list they are given.
    [Collection("ui")]
    public class AddItemDialogTests
    {
        [Fact]
        public void PastedAddresses_GiveTheirIdsAndTitles_InBatchesOfTen_AndABadLineIsRefused() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            var lines = new List<string>
            {
                "https://item.taobao.com/item.htm?id=600000000098",
                "not an address?id=600000000002",
                "https://item.taobao.com/item.htm?id=600000000099",
                "https://item.taobao.com/item.htm?spm=a1z10&id=600000000001",
                "https://detail.tmall.com/item.htm?refid=7&id=610000000001&skuId=3",
                "HTTPS://ITEM.TAOBAO.COM/ITEM.HTM?ID=600000000002",
            };
            foreach (string id in new[] { "600000000003", "600000000004", "600000000005", "610000000002", "610000000003", "610000000004" })
                lines.Add("https://item.taobao.com/item.htm?pvid=1&id=" + id);
            var form = new frmAddBao();
            form.Items = new List<Models.ItemInfo>();
            Ui.Drive(form, () => { form.Controls["txtUrl"].Text = string.Join("\r\n", lines); Ui.Click(form, "btnSave"); });
            // Ten ids go in the first call (two unknown to the site), the last one in a second.
            Assert.Equal(new[]
            {
                "600000000001|晴天碎花雪纺连衣裙 夏季新款", "610000000001|绿叶纯棉四件套 1.8m床", "600000000002|纯棉短袖连衣裙 宽松",
                "600000000003|复古格子连衣裙", "600000000004|棉麻半身裙 & 上衣两件套", "600000000005|简约通勤连衣裙",
                "610000000002|天丝凉感夏被", "610000000003|乳胶枕头一对装", "610000000004|全棉毛巾被",
            }, form.Items.Select(i => i.id + "|" + i.title));
        });

        [Fact]
        public void Batches_FollowAPageSizeSetLater()
        {
            var pages = new Paging.Paginator(45, 20);
            pages.SetPageSize(10);
            Assert.Equal(5, pages.PageCount());
            Assert.Equal(new[] { 40, 41, 42, 43, 44 }, pages.GetPage(5, Enumerable.Range(0, 45).ToList()));
        }

        static List<Models.ItemInfo> Search(string nick, string keyword)
        {
            var form = new frmTbSp_tao { Items = new List<Models.ItemInfo>() };
            Ui.Drive(form, () =>
            {
                form.Controls["txtNick"].Text = nick;
                form.Controls["txtKey"].Text = keyword;
                Ui.Click(form, "btnSearch");
            });
            return form.Items;
        }

        [Fact]
        public void AKeywordSearch_GivesEveryMatchingItemOverSeveralPages_AndNoMatchGivesNone() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            // Four per page: five matches take two pages. The seller id goes into cid.
            Assert.Equal(new[]
            {
                "600000000001|89.00|晴天碎花雪纺连衣裙 夏季新款|1093427711", "600000000002|59.90|纯棉短袖连衣裙 宽松|1093427711",
                "600000000003|79.00|复古格子连衣裙|1093427711", "600000000004|99.00|棉麻半身裙 & 上衣两件套|1093427711",
                "600000000005|69.00|简约通勤连衣裙|1093427711",
            }, Search("", "裙").Select(i => i.id + "|" + i.price + "|" + i.title + "|" + i.cid));
            Assert.Empty(Search("", "不存在的宝贝"));
        });

        [Fact]
        public void ClosingTheSearchWhileItFetches_EndsItsWorker() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            // The user closes the window with the close box as soon as the search starts.
            var form = new frmTbSp_tao { Items = new List<Models.ItemInfo>() };
            Ui.Drive(form, () => { form.Controls["txtKey"].Text = "裙"; Ui.Click(form, "btnSearch"); form.Close(); });
            var worker = (Thread)typeof(frmTbSp_tao).GetField("fetchThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Ended by the close (Mono marks it AbortRequested), not by reporting to the closed window,
            // which throws (ending the program outside the test host) or waits for ever.
            Assert.True(worker.Join(10000));
            Assert.NotEqual((ThreadState)0, worker.ThreadState & (ThreadState.AbortRequested | ThreadState.Aborted));
        });
    }
}

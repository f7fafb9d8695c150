using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountLogin;
using CategoryModels;
using DownloadOptions;
using HtmlParsing;
using ScrapeRequests;
using ShopItemScraper;
using TaobaoScraper;
using Web.Http;
using Xunit;

namespace ItemDownloader.Tests
{
    // 整店下载: options dialog (shop id), sign-in, ShopScraper and its fetch dialog ItemListForm.
    [Collection("ui")]
    public class ShopListingTests
    {
        // id|price|title as ItemListForm gives them from the stand-in's catalogue (3 per page).
        static readonly string[] Sunnyday =
        {
            "600000000001|89.00|晴天碎花雪纺连衣裙 夏季新款", "600000000002|59.90|纯棉短袖连衣裙 宽松",
            "600000000003|79.00|复古格子连衣裙", "600000000004|99.00|棉麻半身裙   上衣两件套",
            "600000000005|69.00|简约通勤连衣裙",
        };

        // What ListShopItems does after the modal options dialog.
        static List<Models.ItemInfo> Scrape(ScrapeRequest request)
        {
            var items = new List<Models.ItemInfo>();
            bool finished = false;
            // Start must run to the end before it returns, because Finished is checked straight
            // after with no wait.
            var scraper = new ShopScraper { items = items, categories = new List<CategoryInfo>(), request = request };
            scraper.LogMessage += delegate { };
            scraper.Finished += delegate { finished = true; };
            scraper.Start();
            Assert.True(finished);
            return items;
        }

        static ScrapeRequest Options(string url, int shopType, bool login)
        {
            var request = new ScrapeRequest { Url = url, ShopType = shopType };
            var form = new DownloadOptionsForm();
            form.SetRequest(request);
            // The box is ticked while the modal dialog is up and before OK, so NeedLogin follows
            // it, as the next asserts check.
            Ui.Drive(form, () => { ((CheckBox)form.Controls["chkLogin"]).Checked = login; Ui.Click(form, "btnOk"); });
            Assert.False(request.Cancelled);
            Assert.Equal(login, request.NeedLogin);
            // The session is made here, before the login form gets it, so the sign-in and the
            // scrape share one session.
            request.Client = new HttpSession();
            return request;
        }

        [Fact]
        public void ListingTheTaobaoShopSignedIn_GivesAllItsItemsOverSeveralPages() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            var taobao = Options("https://sunnyday.taobao.com", 1, true);
            // The options dialog works the shop id out from the shop's address.
            Assert.Equal("62147762", taobao.ShopId);
            var login = new LoginForm(taobao.Client);
            Assert.Equal(DialogResult.OK, Ui.Drive(login, () =>
            {
                login.Controls["txtUser"].Text = "tester";
                login.Controls["txtPass"].Text = "secret";
                Ui.Click(login, "btnLogin");
            }));
            // Signed in, a taobao shop is read as GBK; the titles show it came through right.
            Assert.Equal(Sunnyday, Scrape(taobao).Select(i => i.id + "|" + i.price + "|" + i.title));
        });

        [Fact]
        public void AShopWithNoPages_EndsWithAnEmptyListAndTheDialogClosed() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            // No such shop: its pages answer 404, so no page count is found.
            using (var closer = new WindowCloser("MessageBoxForm"))
            {
                // The request is built directly, skipping the dialog, with an id that has no
                // pages.
                Assert.Empty(Scrape(new ScrapeRequest { ShopType = 1, ShopId = "1", Client = new HttpSession() }));
                // Exactly one message box is raised, and the closer dismisses it so Scrape can
                // finish.
                Assert.Equal(new[] { "MessageBoxForm" }, closer.Closed);
            }
        });

        [Fact]
        public void AFlaggedPage_WhenSignedIn_OpensTheBrowserCheck_ThreeTimesThenGivesUp() => Ui.OwnThread(() =>
        {
            ShopSite.Start();
            // Every page of this host is the sign-in form, one of the replies that flag a page.
            var request = new ScrapeRequest { ListUrl = "https://login.taobao.com", AllPages = 1, RequestDelayMs = 100, NeedLogin = true, Client = new HttpSession() };
            var form = new ItemListForm();
            using (var closer = new WindowCloser("RequestQueue", "MessageBoxForm"))
            {
                form.StartRequest(request);
                form.ShowDialog();
                // Each flagged reply opens one check window. The third failure raises one box and
                // then stops.
                Assert.Equal(new[] { "RequestQueue", "RequestQueue", "RequestQueue", "MessageBoxForm" }, closer.Closed);
            }
            // No page was read, so the list stays empty.
            Assert.Empty(request.Items);
        });

        [Fact]
        public void PageParser_FlagsCheckAndSignInPages_AndReadsThePageCount()
        {
            Assert.Equal(1, new PageParser("x_ERROR::SM\"y").Status);
            Assert.Equal(1, new PageParser("发现您的网络环境有异常，为保证正常使用，请验证。").Status);
            // This page carries both the check marker and the sign-in field. It is flagged 1, so
            // the check wins over the sign-in form.
            var sm = new PageParser("\"sm\",\"url\":\"https://sec.taobao.com/q\" name=\"TPL_password\"");
            Assert.Equal(1, sm.Status);
            Assert.Equal("https://sec.taobao.com/q", sm.RedirectUrl);
            Assert.Equal(2, new PageParser("<input name=\"TPL_password\">").Status);
            // The quotes are backslash-escaped, as they appear in the page text, and "1/4" gives
            // the last page number.
            Assert.Equal(4, new PageParser("<b class=\\\"ui-page-s-len\\\">1/4</b>").PageCount);
            // 31 results give 2 pages, so a partly filled last page still counts.
            Assert.Equal(2, new PageParser("\"totalResults\":\"31\"").PageCount);
        }
    }
}

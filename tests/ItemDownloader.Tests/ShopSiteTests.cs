using System.Drawing;
using System.Text;
using Web.Http;
using Xunit;

namespace ItemDownloader.Tests
{
    // The program's HTTP client reaches the stand-in web server over https and http.
    public class ShopSiteTests
    {
        [Fact]
        public void HttpSession_GetsShopSearchItemPageDetailAndPicture_OverHttpsAndHttp()
        {
            ShopSite.Start();
            foreach (string scheme in new[] { "https", "http" })
            {
                var search = new HttpSession(Encoding.UTF8).Get(scheme + "://shop62147762.taobao.com/search.htm?search=y");
                Assert.Equal(1, search.k53uJmbdhq);
                Assert.Contains("<input id=\"J_ShopAsynSearchURL\" type=\"hidden\" value=\"/i/asynSearch.htm?", search.aEXuW0LsOg);

                var page = new HttpSession(Encoding.GetEncoding("GBK")).Get(scheme + "://item.taobao.com/item.htm?id=600000000001");
                Assert.Contains("sellerNick:'晴天小铺掌柜'", page.aEXuW0LsOg);

                var detail = new HttpSession(Encoding.UTF8).Get(scheme + "://h5api.m.taobao.com/h5/mtop.taobao.detail.getdetail/6.0/?api=mtop.taobao.detail.getdetail&data="
                    + System.Uri.EscapeDataString("{\"exParams\":\"{\\\"id\\\":\\\"610000000001\\\"}\",\"itemNumId\":\"610000000001\"}"));
                Assert.StartsWith("{", detail.aEXuW0LsOg);
                Assert.Contains("\"itemId\":\"610000000001\",\"title\":\"绿叶纯棉四件套 1.8m床\"", detail.aEXuW0LsOg);

                var picture = new HttpSession().DownloadBytes(scheme + "://img.alicdn.com/imgextra/i1/2206501117/610000000001_1.jpg");
                Assert.True(picture.Length >= 2048);
                picture.Position = 0;
                using (var image = Image.FromStream(picture))
                    Assert.True(image.Width > 0 && image.Width < 8 * image.Height && image.Height < 8 * image.Width);
            }
        }

        [Fact]
        public void LicenceEndpoint_RefusesEveryCheckAndActivation()
        {
            ShopSite.Start();
            var session = new HttpSession(Encoding.UTF8);
            // The service host is the code's literal, undecoded text; any host reaches the service.
            string url = "http://d3d3lmfzb2z0lmnu/site_service/soft_service.aspx?cz=sn";
            Assert.StartsWith("0|", session.PostForm(url, "op=check&key=ABCD-1234&pn=ItemDownloader").aEXuW0LsOg);
            Assert.StartsWith("0|", session.PostForm(url, "op=act&user=key&pass=ABCD-1234&pn=ItemDownloader").aEXuW0LsOg);
        }
    }
}

/*
 * Scrapes one shop's item list through a modal fetch window and reports the result through two
 * events. Start runs ScrapeAll, which points the shared request at a fresh item list and builds
 * the shop address from ShopId. It then opens an ItemListForm for ShopType 0, 1 or 2 and waits for
 * the form to close. After that it appends the fetched items to the items list and logs the count.
 * It resets categories to a single entry and raises Finished. The items, categories and request
 * fields must be assigned, and both events subscribed, before Start, since ScrapeAll uses them
 * directly.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Models;
using CategoryModels;
using ShopItemScraper;
using ScrapeRequests;
namespace TaobaoScraper
{
    internal class ShopScraper
    {
        internal List<ItemInfo> items;
        internal List<CategoryInfo> categories;
        internal ScrapeRequest request;

        internal void ScrapeAll()
        {
            var 提取结果 = new List<ItemInfo>();
            // A new list per run means the request does not carry items over from an earlier call.
            this.request.Items = 提取结果;
            this.request.AllPages = 1;
            this.request.ListUrl = "https://shop" + this.request.ShopId + ".taobao.com";
            if (this.request.ShopType == 0)
            {
                ItemListForm pageFetcher = new ItemListForm();
                // Each shop type sets its own RequestDelayMs value and, when NeedLogin is set, its
                // own page encoding.
                this.request.RequestDelayMs = 3000;
                if (this.request.NeedLogin)
                {
                    this.request.Client.Encoding = System.Text.Encoding.GetEncoding("utf-8");
                }
                pageFetcher.StartRequest(this.request);
                // ShowDialog blocks until the form closes, so the AddRange further down reads the
                // items only after fetching has ended.
                pageFetcher.ShowDialog(this.request.Owner);
            }
            // These are separate ifs, not else-ifs. A ShopType outside 0 to 2 opens no form, so
            // the item list stays empty and the logged count does not grow.
            if (this.request.ShopType == 1)
            {
                ItemListForm categoryFetcher = new ItemListForm();
                this.request.RequestDelayMs = 10000;
                if (this.request.NeedLogin)
                {
                    this.request.Client.Encoding = System.Text.Encoding.GetEncoding("gbk");
                }
                categoryFetcher.StartRequest(this.request);
                categoryFetcher.ShowDialog(this.request.Owner);
            }
            if (this.request.ShopType == 2)
            {
                ItemListForm listFetcher = new ItemListForm();
                this.request.RequestDelayMs = 10000;
                if (this.request.NeedLogin)
                {
                    this.request.Client.Encoding = System.Text.Encoding.GetEncoding("utf-8");
                }
                listFetcher.StartRequest(this.request);
                listFetcher.ShowDialog(this.request.Owner);
            }
            // Items are appended without clearing first, so calling Start twice accumulates both
            // runs in items. Categories, by contrast, are cleared below.
            this.items.AddRange(this.request.Items);
            int num = this.items.Count;
            // Logs at level 1 the total size of items, which includes anything it held before this
            // run.
            this.LogMessage(1, "共提取到宝贝:" + num + "个");
            this.categories.Clear();
            CategoryInfo item = new CategoryInfo
            {
                Name = "所有分类",
                Code = ""
            };
            this.categories.Add(item);
            this.Finished();
        }
        #region

        public ShopScraper()
        {
        }
        #endregion

        internal event ShopScraper.FinishedHandler Finished;

        internal event ShopScraper.LogHandler LogMessage;

        internal void Start()
        {
            this.ScrapeAll();
        }

        /// <summary>
        /// Callers receive a numeric level with the text. ScrapeAll always passes 1.
        /// </summary>
        internal delegate void LogHandler(int level, string log);

        internal delegate void FinishedHandler();
    }
}

using System.Collections.Generic;
using System.Windows.Forms;
using Models;
using CategoryModels;
using y2pE4R0gvo8oiZE3eW;
using N2KZ8TSnljkDTqH1bZ;
using NHLb2JPHmPtak3hynk;
using RyxDIXDnDftJZPmsHJ;
namespace TaobaoScraper
{
    internal class ProductScraper2
    {
        internal List<ItemInfo> items;
        internal List<CategoryInfo> categories;
        internal ScrapeRequest request;

        internal void ScrapeAll()
        {
            var 提取结果 = new List<ItemInfo>();
            // The fetch dialogs fill this fresh list, so results from an earlier run are never
            // re-read here.
            this.request.iycRAR9I3a = 提取结果;
            this.request.NTsRi1kXn9 = 1;
            this.request.sd1RKT7vKR = "https://shop" + this.request.z3iRldFKJm + ".taobao.com";
            // Only the values 0, 1 and 2 open a dialog; any other value opens none and adds no
            // products, but the log and reset below still run.
            if (this.request.NpRR9uv4lC == 0)
            {
                PageFetcher pageFetcher = new PageFetcher();
                // Each shop type sets its own AptRxJ1hAo value and, when gYtRyFUOjS is set, its
                // own page encoding.
                this.request.AptRxJ1hAo = 3000;
                if (this.request.gYtRyFUOjS)
                {
                    this.request.GZtRdSObCW.PmM8t3mjGs = System.Text.Encoding.GetEncoding("utf-8");
                }
                pageFetcher.zGVbUVyfKD(this.request);
                // ShowDialog is modal, so this method waits here until the fetch dialog closes.
                pageFetcher.ShowDialog((IWin32Window)this.request.yaORI7Y2L8);
            }
            if (this.request.NpRR9uv4lC == 1)
            {
                CategoryFetcher categoryFetcher = new CategoryFetcher();
                this.request.AptRxJ1hAo = 10000;
                if (this.request.gYtRyFUOjS)
                {
                    this.request.GZtRdSObCW.PmM8t3mjGs = System.Text.Encoding.GetEncoding("gbk");
                }
                categoryFetcher.HhnpK49vjJ(this.request);
                categoryFetcher.ShowDialog((IWin32Window)this.request.yaORI7Y2L8);
            }
            if (this.request.NpRR9uv4lC == 2)
            {
                ListFetcher listFetcher = new ListFetcher();
                this.request.AptRxJ1hAo = 10000;
                if (this.request.gYtRyFUOjS)
                {
                    this.request.GZtRdSObCW.PmM8t3mjGs = System.Text.Encoding.GetEncoding("utf-8");
                }
                listFetcher.jFdbDXqvsu(this.request);
                listFetcher.ShowDialog((IWin32Window)this.request.yaORI7Y2L8);
            }
            // Appends rather than replaces, so the logged count includes any products already in
            // items before this run.
            this.items.AddRange(this.request.iycRAR9I3a);
            int num = this.items.Count;
            this.LogMessage(1, "共提取到宝贝:" + num + "个");
            // Only the "all categories" entry remains, whatever categories were loaded before.
            this.categories.Clear();
            CategoryInfo item = new CategoryInfo
            {
                Name = "所有分类",
                Code = ""
            };
            this.categories.Add(item);
            // Both events are raised without a null check, so each needs a subscriber before Start
            // is called.
            this.Finished();
        }
        #region

        public ProductScraper2()
        {
        }
        #endregion

        internal event ProductScraper2.FinishedHandler Finished;

        internal event ProductScraper2.LogHandler LogMessage;

        internal void Start()
        {
            this.ScrapeAll();
        }

        internal delegate void LogHandler(int level, string log);

        internal delegate void FinishedHandler();
    }
}

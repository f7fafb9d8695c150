using System.Collections.Generic;
using System.Windows.Forms;
using Web.Http;

namespace ScrapeRequests
{
    /// <summary>
    /// One shop listing: what the main window asks for, what the options dialog adds, and what
    /// the fetch dialog returns.
    /// </summary>
    public class ScrapeRequest
    {
        public IWin32Window Owner;

        public string Url = "";

        /// <summary>
        /// The fetcher mode: 1 taobao shop, 2 tmall shop; 0 otherwise.
        /// </summary>
        public int ShopType;

        public bool IsLicensed;

        public bool Cancelled;

        public HttpSession Client;

        public bool NeedLogin;

        /// <summary>
        /// The listing shop URL.
        /// </summary>
        public string ListUrl = "";

        /// <summary>
        /// The shop's numeric id.
        /// </summary>
        public string ShopId = "";

        /// <summary>
        /// The pause between requests, in ms.
        /// </summary>
        public int RequestDelayMs;

        /// <summary>
        /// 1 lists all pages, 0 the first only.
        /// </summary>
        public int AllPages;

        public List<Models.ItemInfo> Items = new List<Models.ItemInfo>();
    }
}

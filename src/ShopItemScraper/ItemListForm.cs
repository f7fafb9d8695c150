/*
 * Shows a small progress window and lists every item of one online shop into a caller's list.
 * StartSearch or StartRequest stores the shop URL, the filters and the HTTP session and builds a
 * worker thread; the window's Load handler starts that thread. ListItemsWorker fetches the shop's
 * search page, reads an asynchronous search address from it and walks the result pages. For each
 * page, ParsePageFormat picks the markup variant, and ParseItems cuts the page into items that are
 * cleaned, de-duplicated by id and appended to Items. The worker updates the window only through
 * Invoke-marshalled helper objects, and sets isFinished when done; a 300 ms timer polls that flag
 * and closes the window.
 */
using telraRen.Cot.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using TextTools;
using Web.Http;
using QueueModels;
using ItemModels;
using HtmlParsing;
using ScrapeRequests;
using SoftwareActivation;

namespace ShopItemScraper
{
    public class ItemListForm : Form
    {
        /// <summary>
        /// Set by the worker or by StartSearch and read on the UI thread by closeTimer_Tick, which
        /// closes the window once it is true.
        /// </summary>
        private bool isFinished;

        /// <summary>
        /// Created in StartSearch but started only in the Load handler; it stays null when the URL
        /// matched no shop type, which is why Load and FormClosing check for null.
        /// </summary>
        private Thread workerThread;

        private string shopUrl = "";

        private string keyword = "";

        /// <summary>
        /// 1 for a URL containing .taobao.com, 2 for .tmall.com, 0 otherwise; it picks the search
        /// path the worker requests and whether &amp;tbpm=3 is removed.
        /// </summary>
        private int shopType;

        /// <summary>
        /// Zero limits the run to the first result page; any other value lets the worker walk every
        /// page the first response reports.
        /// </summary>
        private int allPages;

        private string categoryId = "";

        private string categoryName = "";

        /// <summary>
        /// Caller-owned list that receives the items; AddItem appends to it but never creates it,
        /// so it must be set before the worker runs.
        /// </summary>
        public List<Models.ItemInfo> Items;

        /// <summary>
        /// When true, FetchPage retries failed pages through a RequestQueue dialog; when false, the
        /// worker instead resets cookies and waits between attempts.
        /// </summary>
        public bool IsLoggedIn;

        /// <summary>
        /// Pause in milliseconds between requests and around the retry dialog; StartRequest
        /// replaces the default with the request's own delay.
        /// </summary>
        public int RetryDelayMs = 30000;

        public HttpSession Session;

        /// <summary>
        /// Set by ParsePageFormat for the latest page: 1 and 2 select the two markup variants
        /// ParseItems reads, and 0, -1 and -2 leave the page unparsed.
        /// </summary>
        private int pageFormat;

        private string asyncSearchUrl = "";

        /// <summary>
        /// Ids already added in this run, used by AddItem to skip duplicates across pages; the
        /// worker replaces it with an empty list before the page loop.
        /// </summary>
        private List<string> itemIds = new List<string>();

        private System.ComponentModel.IContainer components;

        private Label lblLoad;

        private ProgressBar pbDef;

        private System.Windows.Forms.Timer closeTimer;

        private Label lblInfo;

        private PictureBox pictureBox1;

        public ItemListForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Aborts the worker thread; workerThread must be non-null when this runs.
        /// </summary>
        private void StopWorker(object sender, FormClosingEventArgs e)
        {
            this.workerThread.Abort();
        }

        /// <summary>
        /// Runs every 300 ms on the UI thread; disabling the timer before Close keeps a later tick
        /// from closing the window a second time.
        /// </summary>
        private void closeTimer_Tick(object sender, EventArgs e)
        {
            if (this.isFinished)
            {
                this.closeTimer.Enabled = false;
                Close();
            }
        }

        private void ItemListForm_Load(object sender, EventArgs e)
        {
            this.Icon = SoftwareCheck.AppIcon;
            // The worker reports through the window, so it starts once the window exists.
            if (this.workerThread != null)
            {
                this.workerThread.Start();
            }
        }

        /// <summary>
        /// Stores the search parameters and builds the worker thread without starting it; the Load
        /// handler starts it, so this must be called before the window is shown. If the URL
        /// contains neither shop host, isFinished is set at once and no thread is made, so the
        /// first timer tick closes the window.
        /// </summary>
        public void StartSearch(string url, string searchKeyword, int pageMode, string catId, string catName)
        {
            if (this.Session == null)
            {
                // A session that decodes GBK is created only when the caller supplied none;
                // StartRequest assigns one before calling here.
                this.Session = new HttpSession(Encoding.GetEncoding("gbk"));
            }
            this.shopUrl = url;
            this.keyword = searchKeyword;
            this.allPages = pageMode;
            this.categoryId = catId;
            this.categoryName = catName;

            if (url.IndexOf(".taobao.com") > -1)
            {
                this.shopType = 1;
            }
            // This test runs after the .taobao.com test, so a URL containing both hosts ends up as
            // type 2.
            if (url.IndexOf(".tmall.com") > -1)
            {
                this.shopType = 2;
            }
            if (this.shopType == 0)
            {
                this.isFinished = true;
                return;
            }

            // The thread is STA because it shows a MessageBox and a RequestQueue dialog itself; as
            // a foreground thread it keeps the process alive until it ends or is aborted.
            this.workerThread = new Thread(new ThreadStart(this.ListItemsWorker));
            this.workerThread.Priority = ThreadPriority.Highest;
            this.workerThread.IsBackground = false;
            this.workerThread.SetApartmentState(ApartmentState.STA);
        }

        /// <summary>
        /// Copies the list, session, login flag and delay from the request, then calls StartSearch
        /// with no keyword or category. The worker therefore lists the whole shop, or only its
        /// first page when AllPages is 0.
        /// </summary>
        public void StartRequest(ScrapeRequest req)
        {
            this.Items = req.Items;
            this.Session = req.Client;
            this.IsLoggedIn = req.NeedLogin;
            this.RetryDelayMs = req.RequestDelayMs;
            StartSearch(req.ListUrl, "", req.AllPages, "", "");
        }

        /// <summary>
        /// Sets the progress bar range to 0..maximum on the UI thread; from the worker
        /// InvokeRequired is true, and a ProgressUpdater carries the value through a blocking
        /// Invoke.
        /// </summary>
        internal void SetProgressMaximum(int maximum)
        {
            ProgressUpdater updater = new ProgressUpdater();
            updater.owner = this;
            updater.maxValue = maximum;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updater.ApplyProgress));
            }
            else
            {
                this.pbDef.Minimum = 0;
                this.pbDef.Maximum = updater.maxValue;
            }
        }

        /// <summary>
        /// page becomes the progress bar Value, so it must stay within 0..Maximum. The worker sends
        /// 0 before SetProgressMaximum and then each page number up to pageCount.
        /// </summary>
        internal void UpdateStatus(int page, string text)
        {
            StatusUpdater updater = new StatusUpdater();
            updater.owner = this;
            updater.page = page;
            updater.str = text;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updater.ApplyStatus));
            }
            else
            {
                this.pbDef.Value = updater.page;
                this.lblInfo.Text = updater.str;
            }
        }

        /// <summary>
        /// A positive retryMinutes swaps the normal fetching message for a waiting message that
        /// shows the retry time as now plus that many minutes, formatted HH:mm:ss. For example, 5
        /// at 10:00:00 shows 10:05:00.
        /// </summary>
        internal void ShowFetchStatus(int retryMinutes)
        {
            LogUpdater updater = new LogUpdater();
            updater.owner = this;
            updater.log = "正在从服务器获取数据......";
            if (retryMinutes > 0)
            {
                updater.log = "等待服务器重响应（将在 " + DateTime.Now.AddMinutes(retryMinutes).ToString("HH:mm:ss") + " 重试）";
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updater.ApplyLog));
            }
            else
            {
                this.lblLoad.Text = updater.log;
                this.lblLoad.Refresh();
            }
        }

        /// <summary>
        /// Fetches url and treats Status 0 as a good page. Without login, or on a good first page,
        /// the first response is returned. With login, up to three rounds show a RequestQueue
        /// dialog set up with the shop's search URL and session, then refetch; the first good page
        /// ends the loop, otherwise the third failed page is returned.
        /// </summary>
        private PageParser FetchPage(string url)
        {
            PageParser page = new PageParser(this.Session.Get(url).aEXuW0LsOg);
            if (!this.IsLoggedIn || page.Status == 0)
            {
                return page;
            }
            for (int attempt = 0; attempt < 3; attempt++)
            {
                RequestQueue queue = new RequestQueue();
                ItemInfo info = new ItemInfo();
                info.Title = this.shopUrl + "/search.htm?search=y";
                info.Summary = this.shopUrl;
                info.Remark = ".taobao.com";
                info.Options = this.Session;
                queue.SetInfo(info);
                // These sleeps run on the worker thread, so the window stays responsive; with the
                // default delay each round takes over a minute (30 s + 30 s + 5 s plus the
                // dialog).
                Thread.Sleep(this.RetryDelayMs);
                queue.ShowDialog();
                Thread.Sleep(this.RetryDelayMs);
                page = new PageParser(this.Session.Get(url).aEXuW0LsOg);
                Thread.Sleep(5000);
                if (page.Status == 0)
                {
                    return page;
                }
            }
            return page;
        }

        /// <summary>
        /// Runs on the worker thread from start to finish. It first requests an account security
        /// page whose body is not used, then builds the shop search URL with an optional keyword
        /// and category. From the hidden J_ShopAsynSearchURL input it reads the asynchronous search
        /// address and prefixes it with the shop URL. The first fetch of that address gives the
        /// page count; zero shows a message and ends the run. Every exit path sets isFinished so
        /// the timer closes the window.
        /// </summary>
        internal void ListItemsWorker()
        {
            string url;
            string searchUrl;
            PageParser page;
            int pageCount;
            string pageUrl;
            int failures;
            bool fetchPage;
            string progress;

            this.Session.Get("https://member1.taobao.com/member/fresh/account_security.htm");
            this.Session.Referer = this.shopUrl;

            url = "";
            if (this.shopType == 1)
            {
                url = this.shopUrl + "/search.htm?search=y";
            }
            if (this.shopType == 2)
            {
                url = this.shopUrl + "/category.htm?search=y";
            }
            if (this.keyword != "")
            {
                url = url + "&keyword=" + HttpUtility.UrlEncode(this.keyword, Encoding.Default);
            }
            // "0", "-1" and the empty string all mean no category filter.
            if (this.categoryId != "0" && this.categoryId != "-1" && this.categoryId != "")
            {
                url = url + "&catId=" + this.categoryId + "&catName=" + HttpUtility.UrlEncode(this.categoryName, Encoding.Default);
            }

            searchUrl = TextExtractor.ExtractBetween(this.Session.Get(url).aEXuW0LsOg, "<input id=\"J_ShopAsynSearchURL\" type=\"hidden\" value=\"", "\" />");
            searchUrl = this.shopUrl + searchUrl;
            // &amp; from the HTML attribute is unescaped and the path slash is percent-encoded;
            // for example, &amp;path=/search.htm becomes &path=%2Fsearch.htm.
            searchUrl = searchUrl.Replace("&amp;", "&").Replace("path=/search.htm", "path=%2Fsearch.htm");
            UpdateStatus(0, "正在准备,请耐心等待......");
            Thread.Sleep(this.RetryDelayMs);
            if (this.shopType == 2)
            {
                searchUrl = searchUrl.Replace("&tbpm=3", "");
            }

            this.Session.Referer = this.shopUrl + "/search.htm";
            page = FetchPage(searchUrl);
            pageCount = page.PageCount;
            if (pageCount == 0)
            {
                if (this.IsLoggedIn)
                {
                    MessageBox.Show("暂时无法获取宝贝,可以尝试以不登录方式列表,或过几个小时后再试.");
                }
                else
                {
                    MessageBox.Show("暂时无法获取宝贝,请尝试以登录方式列表,或过几个小时后再试.");
                }
                UpdateStatus(0, "准备就绪......");
                this.isFinished = true;
                return;
            }

            UpdateStatus(0, "准备就绪......");
            Thread.Sleep(this.RetryDelayMs);
            // allPages 0 caps the run at page 1 even when the shop has more pages.
            if (this.allPages == 0 && pageCount > 1)
            {
                pageCount = 1;
            }
            SetProgressMaximum(pageCount);

            this.itemIds = new List<string>();
            pageUrl = "";
            failures = 0;
            // pageNo runs from 1 to pageCount and doubles as the progress bar value. Each page is
            // refetched until its Status is 0, so a page that never succeeds keeps this loop
            // running.
            for (int pageNo = 1; pageNo <= pageCount; pageNo++)
            {
                fetchPage = true;
                while (fetchPage)
                {
                    pageUrl = searchUrl + "&pageNum=" + pageNo + "&pageNo=" + pageNo;
                    page = FetchPage(pageUrl);
                    // Without login, every fetch, good or bad, counts toward failures, and the
                    // fifth one replaces the cookie jar. A bad page also replaces it at once,
                    // shows the five-minute retry time and sleeps five minutes before the while
                    // loop refetches the same page.
                    if (!this.IsLoggedIn)
                    {
                        failures++;
                        if (failures >= 5)
                        {
                            this.Session.CookieJar = new CookieContainer();
                            failures = 0;
                        }
                        if (page.Status != 0)
                        {
                            this.Session.CookieJar = new CookieContainer();
                            failures = 0;
                            ShowFetchStatus(5);
                            Thread.Sleep(5 * 60 * 1000);
                        }
                    }
                    if (page.Status == 0)
                    {
                        ShowFetchStatus(0);
                        fetchPage = false;
                    }
                }

                // ParsePageFormat must run first because ParseItems picks its markup variant from
                // pageFormat.
                ParsePageFormat(page.Html);
                ParseItems(page.Html);
                progress = "已获宝贝数:" + this.itemIds.Count + " 当前进度:" + pageNo + "/" + pageCount;
                UpdateStatus(pageNo, progress);
                Thread.Sleep(this.RetryDelayMs);
                // Stops early once item count plus page number reaches 5000; for example, 4990
                // items after page 10 ends the run.
                if (this.itemIds.Count + pageNo >= 5000)
                {
                    break;
                }
            }
            this.isFinished = true;
        }

        /// <summary>
        /// Integer ceiling of total/size, found by comparing the exact quotient with the truncated
        /// one: 45/20 gives 2.25 &gt; 2, so 3; 40/20 gives exactly 2. A size of 0 throws
        /// DivideByZeroException from the integer division.
        /// </summary>
        private int CeilDivide(int total, int size)
        {
            double exact = (double)total / (double)size;
            int whole = total / size;
            if (exact > whole)
            {
                return whole + 1;
            }
            return whole;
        }

        /// <summary>
        /// Later checks override earlier ones, so the login form (-2) wins over the security page
        /// (-1), which wins over the hidden search input (2), which wins over the pager markers
        /// (1). With no match the value stays 0. Format 1 is detected by backslash-escaped quotes,
        /// format 2 by plain markup.
        /// </summary>
        private void ParsePageFormat(string html)
        {
            this.pageFormat = 0;
            this.asyncSearchUrl = "";
            if (html.IndexOf("<b class=\\\"ui-page-s-len\\\">") > -1)
            {
                this.pageFormat = 1;
            }
            if (html.IndexOf("<span class=\\\"page-info\\\">") > -1)
            {
                this.pageFormat = 1;
            }
            if (html.IndexOf("J_ShopAsynSearchURL") > -1)
            {
                this.pageFormat = 2;
                this.asyncSearchUrl = TextExtractor.ExtractBetween(html, "<input id=\"J_ShopAsynSearchURL\" type=\"hidden\" value=\"", "\" />");
                this.asyncSearchUrl = this.asyncSearchUrl.Replace("&amp;", "&");
                this.asyncSearchUrl = this.shopUrl + this.asyncSearchUrl;
            }
            if (html.IndexOf("://sec.taobao.com/query.htm?") > -1)
            {
                this.pageFormat = -1;
                // Keeps the query string up to the next single quote, prefixed with the host part
                // that was searched for.
                this.asyncSearchUrl = TextExtractor.ExtractBetween(html, "://sec.taobao.com/query.htm?", "'");
                this.asyncSearchUrl = "://sec.taobao.com/query.htm?" + this.asyncSearchUrl;
            }
            if (html.IndexOf("name=\"TPL_password\"") > -1)
            {
                this.pageFormat = -2;
            }
        }

        /// <summary>
        /// Reads N from pager text of the form 1/N, trying page-info first and ui-page-s-len
        /// second, with plain quotes for format 1 and escaped quotes for format 2. For example, "1/
        /// 12 " gives 12. Any other format or non-numeric text leaves 0, because the conversion
        /// exception is swallowed.
        /// </summary>
        private int GetPageCount(string html)
        {
            int count = 0;
            string text = "";
            if (this.pageFormat == 1)
            {
                if (text == "")
                {
                    text = TextExtractor.ExtractBetween(html, "<span class=\"page-info\">1/", "</span>").Trim();
                }
                if (text == "")
                {
                    text = TextExtractor.ExtractBetween(html, "<b class=\"ui-page-s-len\">1/", "</b>").Trim();
                }
            }
            if (this.pageFormat == 2)
            {
                if (text == "")
                {
                    text = TextExtractor.ExtractBetween(html, "<span class=\\\"page-info\\\">1/", "</span>").Trim();
                }
                if (text == "")
                {
                    text = TextExtractor.ExtractBetween(html, "<b class=\\\"ui-page-s-len\\\">1/", "</b>").Trim();
                }
            }
            try
            {
                count = Convert.ToInt32(text);
            }
            catch
            {
            }
            return count;
        }

        private void ParseItems(string html)
        {
            // Everything from this fixed marker paragraph onward is dropped, so items listed after
            // it are not collected.
            int cutIndex = html.IndexOf("<p>本店内推荐</p></div>");
            if (cutIndex > 0)
            {
                html = html.Substring(0, cutIndex);
            }

            // Each variant first tries dl item blocks, taking the id from data-id, the title from
            // the image alt and the price from c-price. Only when none are found does it fall back
            // to div item blocks ending at sales-amount, taking the id from the item link, the
            // title from the permalink anchor and the price from the strong element.
            if (this.pageFormat == 2)
            {
                string[] blocks = TextExtractor.ExtractAllBetween(html, "<dl class=\"item", "</dl>");
                for (int n = 0; n < blocks.Length; n++)
                {
                    string block = blocks[n];
                    Models.ItemInfo item = new Models.ItemInfo();
                    item.id = TextExtractor.ExtractBetween(block, "data-id=\"", "\"");
                    item.title = TextExtractor.ExtractBetween(block, "<img alt=\"", "\"");
                    item.price = TextExtractor.ExtractBetween(block, " class=\"c-price\">", "</span>").Trim();
                    item.cid = "";
                    CleanItem(item);
                    AddItem(item);
                }
                if (blocks.Length == 0)
                {
                    blocks = TextExtractor.ExtractAllBetween(html, "<div class=\"item", "<div class=\"sales-amount");
                    for (int n = 0; n < blocks.Length; n++)
                    {
                        string block = blocks[n];
                        Models.ItemInfo item = new Models.ItemInfo();
                        item.id = TextExtractor.ExtractBetween(block, "taobao.com/item.htm?id=", "\"");
                        // The anchor text is cut before </a>, so </a> is added back to give the
                        // title extraction a closing < after the text.
                        string link = TextExtractor.ExtractBetween(block, "class=\"permalink\"", "</a>") + "</a>";
                        item.title = TextExtractor.ExtractBetween(link, ">", "<").Trim();
                        string price = TextExtractor.ExtractBetween(block, "<div class=\"price\">", "</div>");
                        item.price = TextExtractor.ExtractBetween(price, "<strong>", "元</strong>").Trim();
                        item.cid = "";
                        CleanItem(item);
                        AddItem(item);
                    }
                }
            }
            else if (this.pageFormat == 1)
            {
                string[] blocks = TextExtractor.ExtractAllBetween(html, "<dl class=\\\"item", "</dl>");
                for (int n = 0; n < blocks.Length; n++)
                {
                    string block = blocks[n];
                    Models.ItemInfo item = new Models.ItemInfo();
                    item.id = TextExtractor.ExtractBetween(block, "data-id=\\\"", "\\\"");
                    item.title = TextExtractor.ExtractBetween(block, "<img alt=\\\"", "\\\"");
                    item.price = TextExtractor.ExtractBetween(block, " class=\\\"c-price\\\">", "</span>").Trim();
                    item.cid = "";
                    CleanItem(item);
                    AddItem(item);
                }
                if (blocks.Length == 0)
                {
                    blocks = TextExtractor.ExtractAllBetween(html, "<div class=\\\"item", "<div class=\\\"sales-amount");
                    for (int n = 0; n < blocks.Length; n++)
                    {
                        string block = blocks[n];
                        Models.ItemInfo item = new Models.ItemInfo();
                        item.id = TextExtractor.ExtractBetween(block, "taobao.com/item.htm?id=", "\\\"");
                        string link = TextExtractor.ExtractBetween(block, "class=\\\"permalink\\\"", "</a>") + "</a>";
                        item.title = TextExtractor.ExtractBetween(link, ">", "<").Trim();
                        string price = TextExtractor.ExtractBetween(block, "<div class=\\\"price\\\">", "</div>");
                        item.price = TextExtractor.ExtractBetween(price, "<strong>", "元</strong>").Trim();
                        item.cid = "";
                        CleanItem(item);
                        AddItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Skips items with an empty id or title and any id already seen, so an item shown on two
        /// pages is added once; itemIds and Items grow together.
        /// </summary>
        private void AddItem(Models.ItemInfo item)
        {
            if (item.id != "" && item.title != "" && !this.itemIds.Contains(item.id))
            {
                this.itemIds.Add(item.id);
                this.Items.Add(item);
            }
        }

        /// <summary>
        /// Removes &amp; from ids; removes line breaks, backslashes and span tags with class h or H
        /// from titles; and turns &amp;amp; into a space.
        /// </summary>
        private void CleanItem(Models.ItemInfo item)
        {
            item.id = item.id.Replace("&", "");
            item.title = item.title.Replace("&amp;", " ").Replace("\r", "").Replace("\n", "").Replace("\\", "");
            item.title = item.title.Replace("<span class='h'>", "").Replace("</span>", "");
            item.title = item.title.Replace("<span class=H>", "");
        }

        /// <summary>
        /// Aborts the worker when the window closes, whether by the timer or by the user;
        /// Thread.Abort raises ThreadAbortException inside the worker.
        /// </summary>
        private void ItemListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.workerThread != null)
            {
                this.workerThread.Abort();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container owns closeTimer, so disposing it stops the timer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size window. closeTimer is enabled here, so polling of isFinished
        /// begins as soon as the form exists, and the FormClosing and Load handlers are wired at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLoad = new Label();
            this.pbDef = new ProgressBar();
            this.closeTimer = new System.Windows.Forms.Timer(this.components);
            this.lblInfo = new Label();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // lLoad
            // 
            this.lblLoad.AutoSize = true;
            this.lblLoad.Location = new Point(95, 35);
            this.lblLoad.Name = "lLoad";
            this.lblLoad.Size = new Size(161, 12);
            this.lblLoad.TabIndex = 5;
            this.lblLoad.Text = "正在从服务器获取数据......";
            // 
            // pbDef
            // 
            this.pbDef.Location = new Point(87, 57);
            this.pbDef.Name = "pbDef";
            this.pbDef.Size = new Size(424, 13);
            this.pbDef.TabIndex = 4;
            // 
            // closeTimer
            // 
            this.closeTimer.Enabled = true;
            this.closeTimer.Interval = 300;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);
            // 
            // lInfo
            // 
            this.lblInfo.Enabled = false;
            this.lblInfo.Location = new Point(251, 73);
            this.lblInfo.Name = "lInfo";
            this.lblInfo.Size = new Size(250, 18);
            this.lblInfo.TabIndex = 6;
            this.lblInfo.Text = "......";
            this.lblInfo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.ListingPicture();
            this.pictureBox1.Location = new Point(27, 38);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(30, 30);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // frmTbSp_dian
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(541, 122);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.pbDef);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTbSp_dian";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "正在列表淘宝店宝贝.";
            this.FormClosing += new FormClosingEventHandler(this.ItemListForm_FormClosing);
            this.Load += new EventHandler(this.ItemListForm_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Carries the maximum across Invoke for SetProgressMaximum; owner must be set before
        /// ApplyProgress runs on the UI thread.
        /// </summary>
        private sealed class ProgressUpdater
        {
            public ItemListForm owner;

            public int maxValue;

            internal void ApplyProgress()
            {
                this.owner.pbDef.Minimum = 0;
                this.owner.pbDef.Maximum = this.maxValue;
            }
        }

        /// <summary>
        /// Carries page and text across Invoke for UpdateStatus; ApplyStatus sets the bar value
        /// first, which throws ArgumentOutOfRangeException if page is outside the bar's range.
        /// </summary>
        private sealed class StatusUpdater
        {
            public ItemListForm owner;

            public int page;

            public string str;

            internal void ApplyStatus()
            {
                this.owner.pbDef.Value = this.page;
                this.owner.lblInfo.Text = this.str;
            }
        }

        /// <summary>
        /// Carries the message for ShowFetchStatus; ApplyLog repaints the label at once, so the
        /// text shows before the worker's following sleep.
        /// </summary>
        private sealed class LogUpdater
        {
            public ItemListForm owner;

            public string log;

            internal void ApplyLog()
            {
                this.owner.lblLoad.Text = this.log;
                this.owner.lblLoad.Refresh();
            }
        }
    }
}

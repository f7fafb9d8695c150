/*
 * Lists the items a shop search returns, page by page, on a worker thread while the window shows
 * progress. StartSearch stores the seller nick and keyword in fields and starts SearchWorker.
 * SearchWorker asks GetPageInfo for the page count and page size, then fetches each page through
 * FetchPage, cuts items out of the reply text with TextExtractor and appends new ones to Items.
 * The worker touches the progress bar only through Invoke and signals the end through the finished
 * flag, which a 300 ms timer polls to close the window; closing the window aborts the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web;
using System.Windows.Forms;
using ActivationStatus;
using SoftwareActivation;
using TextTools;
using Web.Http;

namespace telraRen.Cot
{
    public class frmTbSp_tao : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar pbDef;
        private System.Windows.Forms.Timer timerCheck;
        private System.Windows.Forms.TextBox txtNick;
        private System.Windows.Forms.TextBox txtKey;
        private System.Windows.Forms.Button btnSearch;

        public frmTbSp_tao()
        {
            InitializeComponent();
        }
        private void frmTbSp_tao_Load(object sender, EventArgs e)
        {
            this.Icon = SoftwareCheck.AppIcon;
        }

        #region 函数列表 ==============================================================
        /// <summary>
        /// Written only by the worker and read by timerCheck_Tick; once it is true, the next tick
        /// closes the window.
        /// </summary>
        private bool finished = false;
        private System.Threading.Thread fetchThread;

        /// <summary>
        /// Inputs for SearchWorker, which reads them only when it starts, so StartSearch must set
        /// them before starting the thread.
        /// </summary>
        string arg_shop = "";
        string arg_keyname = "";
        public List<Models.ItemInfo> Items;
        /// <summary>
        /// One session is shared by every request of a search, and FetchPage may replace it with a
        /// new one partway through the run.
        /// </summary>
        private HttpSession aCUrl;
        /// <summary>
        /// Starts the worker thread that lists the items of shop matching keyword into
        /// Items.
        /// </summary>
        public void StartSearch(string shop, string keyword)
        {
            arg_shop = shop;
            arg_keyname = keyword;
            fetchThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.SearchWorker));//初始化检查线程

            fetchThread.Priority = System.Threading.ThreadPriority.Highest;

            // A foreground thread keeps the process alive until the fetch loop ends; closing the
            // window aborts it.
            fetchThread.IsBackground = false;

            fetchThread.Start();

        }


        /// <summary>
        /// Starts the search for the seller nick (may be empty) and keyword typed in the boxes.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Disabling the button stops a second click from starting another worker, which would
            // overwrite fetchThread and the search arguments.
            btnSearch.Enabled = false;
            StartSearch(txtNick.Text.Trim(), txtKey.Text.Trim());
        }

        #endregion



        #region 函数动作 =============================================================
        internal void SearchWorker()
        {
            aCUrl = new HttpSession();


            // Both inputs are URL-encoded as UTF-8 so that non-ASCII nicks and keywords survive in
            // the query string; an empty nick leaves that parameter blank.
            string okey = HttpUtility.UrlEncode(arg_shop, Encoding.UTF8);
            string kk =HttpUtility.UrlEncode( arg_keyname, Encoding.UTF8);

            string turlAll = "http://list.taobao.com/itemlist/default.htm?cat=0&nick=" + okey + "&viewIndex=1&as=0&commend=all&atype=b&style=list&same_info=1&tid=0&isnew=2&filter=reserve_price%5B0%2C100000000%5D&json=on&tid=0&module=page&_input_charset=utf-8&q=" +kk + "&callback=jsonp621";


            int pc = 0;
            int pz = 0;
            // This first request, at offset 0, is used only to read the page count and page size;
            // the loop below fetches it again as page 1.
            int[] tt = this.GetPageInfo(aCUrl, turlAll + "&data-key=s&data-value=0");

            // An empty array means the counts could not be parsed, so the worker stops without
            // fetching any page and the timer then closes the window.
            if (tt.Length == 0)
            {
                finished = true;
                return;

            }
            pc = tt[0];
            pz = tt[1];


            // When running on the worker thread, progress-bar writes go through Invoke, which
            // blocks until the UI thread has applied them.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    pbDef.Minimum = 0;
                    pbDef.Maximum = pc;
                }));
            }
            else
            {
              pbDef.Minimum = 0;
               pbDef.Maximum = pc;
            }
            List<string> ex_gid = new List<string>();
            // Pages run from 1 to pc, matching the progress-bar range set above, so Value always
            // stays within Minimum..Maximum.
            for (int i = 1; i <= pc; i++)
            {

                // Offset of the first item on page i, sent as data-value; with pz = 40, page 3
                // gives k = 80.
                int k = (i - 1) * pz;

                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        pbDef.Value = i;
                    }));
                }
                else
                {
                    pbDef.Value = i;
                }
                // Here the offset goes in as post data, whereas GetPageInfo puts it on the URL.
                ActivationInfo cs = this.FetchPage(aCUrl, turlAll, "&data-key=s&data-value=" + k);

                // Only replies whose k53uJmbdhq is 1 are parsed; other pages are skipped without a
                // retry.
                if (cs.k53uJmbdhq == 1)
                {
                    string returnValue = TextExtractor.ExtractBetween(cs.aEXuW0LsOg, "\"currentPage\":\"", "\"");
                    // Items are cut out by plain string search rather than JSON parsing: the text
                    // between the itemList and page keys is taken, and each stretch between an
                    // image key and the following icon key becomes one item.
                    string s1 = TextExtractor.ExtractBetween(cs.aEXuW0LsOg, "\"itemList\":", "\"page\":");

                    string[] arr = TextExtractor.ExtractAllBetween(s1, "\"image\":", "\"icon\":");
                    Models.ItemInfo bt;
                    foreach (string v in arr)
                    {

                        bt = new Models.ItemInfo();
                        bt.id = TextExtractor.ExtractBetween(v, "\"itemId\":\"", "\"");
                        bt.title = TextExtractor.ExtractBetween(v, "\"title\":\"", "\"");

                        bt.price = TextExtractor.ExtractBetween(v, "\"currentPrice\":\"", "\"");
                        bt.cid = TextExtractor.ExtractBetween(v, "\"sellerId\":\"", "\"");


                        // Titles lose line breaks, backslashes and the highlight span tags, and an
                        // escaped ampersand becomes a space.
                        bt.title = bt.title.Replace("&amp;", " ").Replace("\r", "").Replace("\n", "").Replace("\\", "");
                        bt.title = bt.title.Replace("<span class='h'>", "").Replace("</span>", "");

                        // Rows with no id or no title are dropped, and ex_gid keeps an item that
                        // appears on two pages from being added twice.
                        if (bt.id != "" && bt.title != "" && !ex_gid.Contains(bt.id))
                        {
                            ex_gid.Add(bt.id);
                            // Items is never created here, so the caller must assign it before
                            // StartSearch starts the thread.
                            Items.Add(bt);

                        }


                    }



                }

            }

            finished = true;


        }
        /// <summary>
        /// 获取总页数和每页宝贝数
        /// </summary>
        /// <param name="client"></param>
        /// <param name="url"></param>
        /// <returns></returns>

        private int[] GetPageInfo(HttpSession client, string url)
        {
            // Returns [page count, page size], or an empty array when either value is missing or
            // is not a whole number; an empty string makes Convert.ToInt32 throw, and the catch
            // then returns the empty array.
            int[] reint = new int[0];

            ActivationInfo reCS = this.FetchPage(client, url, "");



            string rehtml = reCS.aEXuW0LsOg;



            string sDM = TextExtractor.ExtractBetween(rehtml, "&viewIndex=", "&");

            // Each value is looked for first with a space after the colon and then without one, so
            // both spacings are read; for example, totalPage 12 and pageSize 40 give [12, 40].
            string ps = TextExtractor.ExtractBetween(rehtml, "\"totalPage\": \"", "\"");
            if (ps =="") ps = TextExtractor.ExtractBetween(rehtml, "\"totalPage\":\"", "\"");
            string lg = TextExtractor.ExtractBetween(rehtml, "\"pageSize\": \"", "\"");
            switch (lg)
            {
                case "": lg = TextExtractor.ExtractBetween(rehtml, "\"pageSize\":\"", "\""); break;
            }

            try
            {
                reint = new int[2];
                reint[0] = Convert.ToInt32(ps);
                reint[1] = Convert.ToInt32(lg);

            }
            catch
            {
                reint = new int[0];

            }


            return reint;

        }
        /// <summary>
        /// Posts postData to url and returns the last reply. The 302 test runs on a copy with
        /// spaces removed, so "code": 302 also matches, while the returned text keeps its spaces.
        /// If all five attempts see 302, the fifth reply is returned as it is.
        /// </summary>
        private ActivationInfo FetchPage(HttpSession client, string url, string postData)
        {
            ActivationInfo reCS = new ActivationInfo();
            string  rehtml = "";
            // At most five attempts; a "code":302 reply replaces the client, for this and the later
            // requests, with a fresh one that first visits the login page, and any other reply is
            // returned at once.
            for (int ip = 0; ip < 5; ip++)
            {
                reCS = client.PostForm(url, postData);
                rehtml = reCS.aEXuW0LsOg.Replace(" ", "");

                if (rehtml.IndexOf("\"code\":302") > -1)
                {
                    client = this.aCUrl = new HttpSession();
                    client.Get("http://login.taobao.com");
                }
                else
                {
                    break;
                }


            }

            return reCS;
        }
        #endregion


        #region 窗体动作 ==============================================================

        /// <summary>
        /// The timer runs every 300 ms from the moment the window opens; before a search the flag
        /// is false, so the window stays open. Disabling the timer first keeps a later tick from
        /// calling Close a second time.
        /// </summary>
        private void timerCheck_Tick(object sender, EventArgs e)
        {
            if (finished)
            {
               
                timerCheck.Enabled = false;
                this.Close();
            }

        }

        /// <summary>
        /// Closing the window, by the timer or the close box, ends the worker, which would
        /// otherwise report to the closed window.
        /// </summary>
        private void frmTbSp_tao_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fetchThread != null)
            {
                fetchThread.Abort();
            }
        }

        #endregion

        #region Windows 窗体设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.pbDef = new System.Windows.Forms.ProgressBar();
            this.timerCheck = new System.Windows.Forms.Timer(this.components);
            this.txtNick = new System.Windows.Forms.TextBox();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtNick, txtKey, btnSearch: seller nick (optional), keyword, start
            // 
            this.txtNick.Location = new System.Drawing.Point(26, 8);
            this.txtNick.Name = "txtNick";
            this.txtNick.Size = new System.Drawing.Size(120, 21);
            this.txtKey.Location = new System.Drawing.Point(152, 8);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(200, 21);
            this.btnSearch.Location = new System.Drawing.Point(360, 7);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(90, 23);
            this.btnSearch.Text = "卖家/关键词搜索";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "正在从服务器获取数据...";
            // 
            // pbDef
            // 
            this.pbDef.Location = new System.Drawing.Point(26, 59);
            this.pbDef.Name = "pbDef";
            this.pbDef.Size = new System.Drawing.Size(424, 13);
            this.pbDef.TabIndex = 4;
            // 
            // timerCheck
            // 
            this.timerCheck.Enabled = true;
            this.timerCheck.Interval = 300;
            this.timerCheck.Tick += new System.EventHandler(this.timerCheck_Tick);
            // 
            // frmTbSp_tao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 111);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbDef);
            this.Controls.Add(this.txtNick);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.btnSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTbSp_tao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在列表淘宝店宝贝.";
            this.Load += new System.EventHandler(this.frmTbSp_tao_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTbSp_tao_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

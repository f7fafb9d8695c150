using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using telraRen.Cur.NET;
using telraRen.Cob.JR;

namespace telraRen.Cot
{
    public class frmTbSp_tao : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar pbDef;
        private System.Windows.Forms.Timer timerCheck;

        public frmTbSp_tao()
        {
            InitializeComponent();
        }
        private void frmTbSp_tao_Load(object sender, EventArgs e)
        {
            this.Icon = telraRen.Cot.GClass30.icon_0;
        }

        #region 函数列表 ==============================================================
        private bool finished = false;
        private System.Threading.Thread fetchThread;

        string arg_shop = "";
        string arg_keyname = "";
        public List<GClass29> list_0;
        /// <summary>
        /// Starts the worker thread that lists the items of shop p1 matching keyword p2 into
        /// list_0.
        /// </summary>
        public void method_0(string p1, string p2)
        {
            arg_shop = p1;
            arg_keyname = p2;
            fetchThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.method_1));//初始化检查线程

            fetchThread.Priority = System.Threading.ThreadPriority.Highest;

            // A foreground thread keeps the process alive until the fetch loop ends, even if the
            // window is closed.
            fetchThread.IsBackground = false;

            fetchThread.Start();

        }


        #endregion



        #region 函数动作 =============================================================
        internal void method_1()
        {
            GClass69 aCUrl = new GClass69();


            string okey = GClass27.smethod_3(arg_shop, Encoding.UTF8);
            string kk =GClass27.smethod_3( arg_keyname, Encoding.UTF8);

            string turlAll = "http://list.taobao.com/itemlist/default.htm?cat=0&nick=" + okey + "&viewIndex=1&as=0&commend=all&atype=b&style=list&same_info=1&tid=0&isnew=2&filter=reserve_price%5B0%2C100000000%5D&json=on&tid=0&module=page&_input_charset=utf-8&q=" +kk + "&callback=jsonp621";


            int pc = 0;
            int pz = 0;
            // The first request only reads the page count and page size; items are fetched again
            // in the loop below, starting at offset 0.
            int[] tt = this.GetPageInfo(aCUrl, turlAll + "&data-key=s&data-value=0");

            // An empty array means the count or size could not be parsed; finished is still set so
            // the timer closes the window.
            if (tt.Length == 0)
            {
                finished = true;
                return;

            }
            pc = tt[0];
            pz = tt[1];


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
            for (int i = 1; i <= pc; i++)
            {

                // Zero-based offset of the first item on page i; with pz = 40, page 3 asks for
                // offset 80.
                int k = (i - 1) * pz;

                // The fetch runs on its own thread, so progress bar updates are marshalled to the
                // UI thread with Invoke.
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
                telraRen.Cur.GClass0 cs = this.FetchPage(aCUrl, turlAll, "&data-key=s&data-value=" + k);

                if (cs.int_0 == 1)
                {
                    string returnValue = telraRen.Cur.GClass65.smethod_0(cs.string_0, "\"currentPage\":\"", "\"");
                    string s1 = telraRen.Cur.GClass65.smethod_0(cs.string_0, "\"itemList\":", "\"page\":");

                    string[] arr = telraRen.Cur.GClass65.smethod_1(s1, "\"image\":", "\"icon\":");
                    GClass29 bt;
                    foreach (string v in arr)
                    {

                        bt = new GClass29();
                        bt.string_0 = telraRen.Cur.GClass65.smethod_0(v, "\"itemId\":\"", "\"");
                        bt.string_1 = telraRen.Cur.GClass65.smethod_0(v, "\"title\":\"", "\"");

                        bt.string_2 = telraRen.Cur.GClass65.smethod_0(v, "\"currentPrice\":\"", "\"");
                        bt.string_3 = telraRen.Cur.GClass65.smethod_0(v, "\"sellerId\":\"", "\"");


                        // The title is cleaned of escaped ampersands, line breaks and backslashes,
                        // then the highlight span tags are removed.
                        bt.string_1 = bt.string_1.Replace("&amp;", " ").Replace("\r", "").Replace("\n", "").Replace("\\", "");
                        bt.string_1 = bt.string_1.Replace("<span class='h'>", "").Replace("</span>", "");

                        // Items without an id or title are dropped, and ex_gid keeps an id from
                        // being added twice when pages overlap.
                        if (bt.string_0 != "" && bt.string_1 != "" && !ex_gid.Contains(bt.string_0))
                        {
                            ex_gid.Add(bt.string_0);
                            // list_0 is never created here, so the caller must assign it before
                            // method_0 starts the thread.
                            list_0.Add(bt);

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

        private int[] GetPageInfo(GClass69 client, string url)
        {
            int[] reint = new int[0];

            telraRen.Cur.GClass0 reCS = this.FetchPage(client, url, "");



            string rehtml = reCS.string_0;



            string sDM = telraRen.Cur.GClass65.smethod_0(rehtml, "&viewIndex=", "&");

            // Both "totalPage" and "pageSize" are tried with and without a space after the colon,
            // since either form may appear.
            string ps = telraRen.Cur.GClass65.smethod_0(rehtml, "\"totalPage\": \"", "\"");
            if (ps =="") ps = telraRen.Cur.GClass65.smethod_0(rehtml, "\"totalPage\":\"", "\"");
            string lg = telraRen.Cur.GClass65.smethod_0(rehtml, "\"pageSize\": \"", "\"");
            switch (lg)
            {
                case "": lg = telraRen.Cur.GClass65.smethod_0(rehtml, "\"pageSize\":\"", "\""); break;
            }

            // Any empty or non-numeric value makes Convert throw, and the result falls back to an
            // empty array.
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
        private telraRen.Cur.GClass0 FetchPage(GClass69 client, string url, string postData)
        {
            telraRen.Cur.GClass0 reCS = new telraRen.Cur.GClass0();
            string  rehtml = "";
            // At most five attempts; a "code":302 reply replaces the client with a fresh one that
            // first visits the login page, and any other reply is returned at once.
            for (int ip = 0; ip < 5; ip++)
            {
                reCS = client.method_4(url, postData);
                // Spaces are removed only for the 302 check; the returned object keeps the raw
                // text.
                rehtml = reCS.string_0.Replace(" ", "");

                if (rehtml.IndexOf("\"code\":302") > -1)
                {
                    client = new GClass69();
                    client.method_3("http://login.taobao.com");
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
        /// Polled every 300 ms on the UI thread; the window closes itself once the worker sets
        /// finished.
        /// </summary>
        private void timerCheck_Tick(object sender, EventArgs e)
        {
            if (finished)
            {
               
                timerCheck.Enabled = false;
                this.Close();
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
            this.SuspendLayout();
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTbSp_tao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在列表淘宝店宝贝.";
            this.Load += new System.EventHandler(this.frmTbSp_tao_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

/*
 * Searches a marketplace by keyword and gathers items into the caller's Items list while this form
 * shows page progress. StartSearch stores the keywords and starts SearchWorker. The worker fetches
 * the first search page, reads the totalPage and user_id hidden inputs, then requests each result
 * page by offset and parses its product blocks. isDone is set both on success and when no page
 * count is found, so the form closes either way.
 */
using telraRen.Cob;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using ActivationStatus;
using SoftwareActivation;
using TextTools;
using Web.Http;
namespace telraRen.Cot
{
	/// <summary>
	/// Progress form that runs the marketplace search on a worker thread, fills Items and closes
	/// itself through closeTimer once isDone is set.
	/// </summary>
	public class frmTbSp_tmall : Form
	{
		/// <summary>
		/// Written by the worker thread and polled by closeTimer_Tick on the UI thread.
		/// </summary>
		private bool isDone;
		private string keyword = "";
		private string shopKeyword = "";
		private Thread workThread;
		public List<Models.ItemInfo> Items;
		private IContainer components;
		private Label label1;
		private ProgressBar pbDef;
		private System.Windows.Forms.Timer closeTimer;
		public frmTbSp_tmall()
		{
			this.InitializeComponent();
		}
		private void frmTbSp_tmall_Load(object sender, EventArgs e)
		{
			this.Icon = SoftwareCheck.AppIcon;
		}
		/// <summary>
		/// The caller must assign Items before calling, because the worker only appends to it. The
		/// worker is a foreground thread.
		/// </summary>
		public void StartSearch(string keyword, string shopKeyword)
		{
			this.keyword = keyword;
			this.shopKeyword = shopKeyword;
			this.workThread = new Thread(new ThreadStart(this.SearchWorker));
			this.workThread.Priority = ThreadPriority.Highest;
			this.workThread.IsBackground = false;
			this.workThread.Start();
		}
		internal void SearchWorker()
		{
			MethodInvoker methodInvoker = null;
			HttpSession client = new HttpSession();
			string encodedKeyword = HttpUtility.UrlEncode(this.keyword, Encoding.Default);
			HttpUtility.UrlEncode(this.shopKeyword, Encoding.Default);
			string searchUrl = "http://list.tmall.com/search_product.htm?q=" + encodedKeyword + "&user_action=initiative&at_topsearch=1&sort=st&type=p&cat=&style=";
			int pageCount = 0;
			// Step between page offsets; the loop sends offset (page - 1) * 60, so page 3 requests
			// s=120.
			int pageSize = 60;
			ActivationInfo searchResult = client.Get(searchUrl);
			string totalPageText = TextExtractor.ExtractBetween(searchResult.aEXuW0LsOg, "<input type=\"hidden\" name=\"totalPage\" value=\"", "\"");
			string userId = TextExtractor.ExtractBetween(searchResult.aEXuW0LsOg, "<input type=\"hidden\" name=\"user_id\" value=\"", "\"");
			// A totalPage value that Convert.ToInt32 rejects is swallowed here, leaving pageCount
			// at 0, which takes the failure branch below.
			try
			{
				pageCount = Convert.ToInt32(totalPageText);
			}
			catch
			{
			}

			if (pageCount != 0)
			{
				List<string> list = new List<string>();
				if (base.InvokeRequired)
				{
					// The delegate is built once and captures pageCount, so the bar's range
					// matches the number of pages the loop will request.
					if (methodInvoker == null)
					{
						methodInvoker = delegate
						{
							this.pbDef.Minimum = 0;
							this.pbDef.Maximum = pageCount;
						};
					}
					base.Invoke(methodInvoker);
				}
				else
				{
					this.pbDef.Minimum = 0;
					this.pbDef.Maximum = pageCount;
				}
				for (int i = 1; i <= pageCount; i++)
				{
					int offset = (i - 1) * pageSize;
					if (base.InvokeRequired)
					{
						// Invoke blocks until the UI thread runs the delegate, so the captured i
						// still holds this iteration's page number, which stays within the
						// 0..pageCount range set above.
						base.Invoke(new MethodInvoker(delegate
						{
							this.pbDef.Value = i;
						}));
					}
					else
					{
						this.pbDef.Value = i;
					}
					string pageUrl = "http://list.tmall.com/search_shopitem.htm?s=" + offset.ToString() + "&oq=" + encodedKeyword + "&style=sg&user_id=" + userId + "&stype=search";
					ActivationInfo pageResult = client.Get(pageUrl);
					// Pages whose status is not 1 add nothing, but the progress bar has already
					// advanced for them.
					if (pageResult.k53uJmbdhq == 1)
					{
						// Each element is the text between one product marker and the following
						// productShop marker, and is parsed independently.
						string[] products = TextExtractor.ExtractAllBetween(pageResult.aEXuW0LsOg, "<div class=\"product\">", "<div class=\"productShop\">");
						for (int j = 0; j < products.Length; j++)
						{
							string product = products[j];
							Models.ItemInfo item = new Models.ItemInfo();
							// The id is the text after "item.htm?id=" up to the next "&".
							item.id = TextExtractor.ExtractBetween(product, "item.htm?id=", "&");
							item.title = TextExtractor.ExtractBetween(product, "title=\"", "\"");
							item.price = TextExtractor.ExtractBetween(product, "<em><b>&yen;</b>", "</em>");
							// Search results carry no category, so every item gets "0".
							item.cid = "0";
							// "&amp;" becomes a space before the highlight spans are stripped from
							// the title.
							item.title = item.title.Replace("&amp;", " ").Replace("\r", "").Replace("\n", "").Replace("\\", "");
							item.title = item.title.Replace("<span class='h'>", "").Replace("</span>", "");
							// list spans all pages, so an id repeated on a later page is added
							// once; blocks lacking an id or a title are dropped.
							if (item.id != "" && item.title != "" && !list.Contains(item.id))
							{
								list.Add(item.id);
								this.Items.Add(item);
							}
						}
					}
				}
				this.isDone = true;
			}
			else
			{
				MessageBox.Show("天猫数据获取失败..");
				this.isDone = true;
			}
		}
		private void SetDefaultIcon(object sender, EventArgs e)
		{
			this.Icon = SoftwareCheck.AppIcon;
		}
		private void AbortOnClosing(object sender, FormClosingEventArgs e)
		{
			this.workThread.Abort();
		}
		private void closeTimer_Tick(object sender, EventArgs e)
		{
			if (this.isDone)
			{
				// The timer is stopped before Close so a later tick cannot close the form a second
				// time.
				this.closeTimer.Enabled = false;
				base.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.pbDef = new System.Windows.Forms.ProgressBar();
            this.closeTimer = new System.Windows.Forms.Timer(this.components);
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
            // closeTimer
            // 
            this.closeTimer.Enabled = true;
            this.closeTimer.Interval = 300;
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);
            // 
            // frmTbSp_tmall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 111);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbDef);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTbSp_tmall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在列表天猫宝贝.";
            this.Load += new System.EventHandler(this.frmTbSp_tmall_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

	}
}

/*
 * Turns pasted product links into id lookups against the open platform and adds one item per
 * returned record. btnSave_Click parses the text box into itemIds on the UI thread, then starts
 * LoadItems on a foreground thread and enables closeTimer, which closes the dialog once isDone is
 * set. LoadItems joins each page of ids into one taobao.items.list.get request and reads num_iid
 * and title from the XML reply. A failure in any batch ends the loop, keeping items added by
 * earlier batches.
 */
using telraRen.Cob;
using telraRen.Cta;
using telraRen.Cur.DAT;
using ActivationStatus;
using SoftwareActivation;
using TextTools;
using Web.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
namespace telraRen.Shop_EvleRen
{
    /// <summary>
    /// Turns pasted product links into {id, title} items in Items. The caller must assign
    /// Items before the batches run.
    /// </summary>
    internal class frmAddBao : Form
    {
		private HttpSession webClient = new HttpSession();
		private List<string> itemIds = new List<string>();
		internal List<Models.ItemInfo> Items;
		private bool isDone;
		private Thread loadThread;
		private IContainer components;
		private Label label1;
		private TextBox txtUrl;
		private Button btnSave;
		private Label lInfo;
		private System.Windows.Forms.Timer closeTimer;
		internal frmAddBao()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Returns true when the Uri constructor accepts the string; any exception, such as for a
		/// line without a scheme, yields false.
		/// </summary>
		private bool IsValidUri(string url)
		{
			bool result = false;
			try
			{
				new Uri(url);
				result = true;
			}
			catch
			{
			}
			return result;
		}
		private void frmAddBao_Load(object sender, EventArgs e)
		{
            this.Icon = SoftwareCheck.AppIcon;
		}
		private void btnSave_Click(object sender, EventArgs e)
		{
			// One load at a time: a second click would refill itemIds under the running one.
			this.btnSave.Enabled = false;
			this.itemIds.Clear();
			// Lower-casing lets "?ID=" match the id markers below.
			string input = this.txtUrl.Text.Trim().ToLower();
			input = input.Replace("\r", "");
			string[] lines = input.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				// The appended "&" ends the last parameter, so "...item.htm?id=123" becomes
				// "...?id=123&" and yields "123".
				string url = line + "&";
				if (this.IsValidUri(url))
				{
					string itemId = "";
					// Only a whole "id" parameter counts, not one ending in id such as "refid=".
					if (url.IndexOf("?id=") > -1 || url.IndexOf("&id=") > -1)
					{
						// Rewriting "?id=" to "&id=" lets both positions share one start marker.
						itemId = TextExtractor.ExtractBetween(url.Replace("?id=", "&id="), "&id=", "&");
					}
					// A valid line without an id parameter still adds an empty entry.
					this.itemIds.Add(itemId);
				}
			}
			this.Text = "正在获取数据...";
			this.loadThread = new Thread(new ThreadStart(this.LoadItems))
			{
				Priority = ThreadPriority.Highest,
				IsBackground = false
			};
			this.loadThread.Start();
			this.closeTimer.Enabled = true;
		}
		private void LoadItems()
		{
			// Each inner list becomes a single request, so the number of calls follows the number
			// of pages, not of links.
			List<List<string>> pagingListDataList = new ListPager().SplitIntoPages<string>(this.itemIds, 10);
			for (int i = 0; i < pagingListDataList.Count; i++)
			{
				if (base.InvokeRequired)
				{
					base.Invoke(new MethodInvoker(delegate
					{
						// i is shown before its batch runs, so the first batch reads "0/N"; Invoke
						// is synchronous, so i is still this iteration's value.
						this.lInfo.Text = "正获取并处理数据." + i.ToString() + "/" + pagingListDataList.Count.ToString();
					}));
				}
				// Builds a comma-joined list, e.g. ids "1" and "2" give "1,2".
				string ids = "";
				for (int j = 0; j < pagingListDataList[i].Count; j++)
				{
					if (j > 0)
					{
						ids += ",";
					}
					ids += pagingListDataList[i][j];
				}
				List<string[]> parameters = new List<string[]>();
				parameters.Add(new string[]
				{
					"fields",
					"num_iid,title"
				});
				parameters.Add(new string[]
				{
					"num_iids",
					ids
				});
				try
				{
					ActivationInfo response = OpenPlatformClient.Call("taobao.items.list.get", parameters);
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(response.aEXuW0LsOg);
					// The path starts at the root element, so a reply with another root adds
					// nothing rather than failing.
					XmlNodeList xmlNodeList = xmlDocument.SelectNodes("items_list_get_response/items/item");
					for (int j = 0; j < xmlNodeList.Count; j++)
					{
						string numIid = xmlNodeList[j].SelectSingleNode("num_iid").InnerText;
						string title = xmlNodeList[j].SelectSingleNode("title").InnerText;
						this.Items.Add(new Models.ItemInfo
						{
							id = numIid,
							title = title
						});
					}
				}
				catch
				{
					// An error from the call, from XML parsing or from a missing child node skips
					// all later batches; isDone is still set below.
					break;
				}
			}
			this.isDone = true;
		}
		private void closeTimer_Tick(object sender, EventArgs e)
		{
			if (this.isDone)
			{
				this.closeTimer.Enabled = false;
				base.Close();
			}
		}
		/// <summary>
		/// Closing the dialog ends the load, which would otherwise report to the closed dialog.
		/// </summary>
		private void AbortOnClosing(object sender, FormClosingEventArgs e)
		{
			// loadThread exists only after a click, so closing before any load skips the abort.
			if (this.loadThread != null)
			{
				this.loadThread.Abort();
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
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lInfo = new System.Windows.Forms.Label();
            this.closeTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "宝贝网址:(多个宝贝的，请每行一个)";
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(35, 51);
            this.txtUrl.Multiline = true;
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtUrl.Size = new System.Drawing.Size(389, 73);
            this.txtUrl.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(155, 130);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(131, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "添加";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lInfo
            // 
            this.lInfo.Enabled = false;
            this.lInfo.Location = new System.Drawing.Point(12, 158);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(431, 47);
            this.lInfo.TabIndex = 4;
            this.lInfo.Text = "宝贝网址请使用以下格式例如：\r\nhttp://item.taobao.com/item.htm?id=5305659759\r\nhttp://item" +
                ".tmall.com/item.htm?id=12327441239";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // closeTimer
            // 
            this.closeTimer.Interval = 500;
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);
            // 
            // frmAddBao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 212);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddBao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "添加宝贝";
            this.Load += new System.EventHandler(this.frmAddBao_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AbortOnClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}

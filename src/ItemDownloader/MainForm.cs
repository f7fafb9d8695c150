/*
 * Main window of a shop item downloader. It cleans up a Taobao or Tmall shop address typed by the
 * user, asks for download options in a modal dialog, and hands a ScrapeRequest to a ShopScraper
 * that fills the form's shared ScrapeData collections. The scraper reports back through two
 * events: WriteLog for progress lines and FillItemGrid when it is done. Both move onto the UI
 * thread before touching controls. The list and option panels stay disabled from the start of a
 * scrape until the grid is filled or the options dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Models;
using TaobaoScraper;
using ItemScraper;
using TextTools;
using Web.Http;
using ScrapeRequests;
using ActivationStatus;
using AccountLogin;
using TopBarControl;
using ItemDescriptionExport;
using SoftwareActivation;
using ScrapeModels;
using AppLauncher;
using BrowserEmulation;
using BrowserLauncherApp;
using DownloadOptions;
using ArticleExport;

namespace ItemDownloader
{
  public partial class MainForm : Form
  {
    private bool settingsLoaded = false;
    /// <summary>
    /// Holds the products and categories the scraper writes into, and the grid is rebuilt from this
    /// object.
    /// </summary>
    private ScrapeData shopData;
    private ItemExporter itemsLoader;
    private Thread workerThread;
    private ArticleExporter articleExporter;

    public MainForm()
    {
      this.shopData = new ScrapeData();
      this.articleExporter = new ArticleExporter();
      this.InitializeComponent();
    }

    private void OnFormLoad(object sender, EventArgs e)
    {
      // Any exception raised during setup, not only a registry failure, ends in the same message
      // asking the user to run the program as administrator.
      try
      {
        PathHelper.MainWindow = this;
        this.Icon = SoftwareCheck.AppIcon;
        this.trayIcon.Icon = SoftwareCheck.AppIcon;
        // Fills the {on} and {sn} placeholders of the designer title with the product and company
        // names, and the tray tooltip then mirrors the finished title.
        this.Text = this.Text.Replace("{on}", SoftwareCheck.ProductName).Replace("{sn}", SoftwareCheck.CompanyName);
        this.trayIcon.Text = this.Text;
        ListingScraper.LoadOptions();
        this.LoadSettingsIntoForm();
        EmulationSetup emulation = new EmulationSetup(8);
        // When ShouldApplyEmulation returns false the form still loads, and the user is only told
        // to install IE8 or newer.
        if (!emulation.ShouldApplyEmulation())
          MessageBox.Show("您系统的IE浏览器(Internet Explorer)版本太低，过时啦，请安装IE8以上的版本后重新运行本软件。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch
      {
        MessageBox.Show("没有对注册表进行访问的权限，请以有权限的方式运行本软件。\r\n\r\n 具体方法：先退出本软件，然后在软件的运行图标上单击鼠标右键，选择[以管理员身份运行]即可。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    private void SetPanelsEnabled(bool enabled)
    {
      this.listPanel.Enabled = enabled;
      this.optionPanel.Enabled = enabled;
    }

    private void UpdateItemCount()
    {
      this.countLabel.Text = "共:" + this.itemsGrid.Rows.Count.ToString() + "条";
    }

    private void ListShopItems(object sender, EventArgs e)
    {
      string text = this.keywordTextBox.Text.Trim();
      if (text == "")
      {
        MessageBox.Show("请先填写店铺网址,然后再列表宝贝.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }
      // Rejects input of 10 characters or fewer, or input without a dot, which also keeps the
      // fixed-length Substring calls below within range.
      if (text.Length <= 10 || text.IndexOf(".") < 0)
      {
        MessageBox.Show("请正确填写店铺网址,然后再列表宝贝.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }
      if (text.IndexOf("//item.taobao.com") > -1 || text.IndexOf("//detail.tmall.com") > -1)
      {
        MessageBox.Show("不要填写宝贝网址,请正确填写店铺网址.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }
      if (text.Substring(0, 1) == ":")
        text = "https" + text;
      if (text.Substring(0, 2) == "//")
        text = "https:" + text;
      string str = text.Substring(0, 7);
      if (str != "http://" && str != "https:/")
        text = "https://" + text;
      int num = text.IndexOf(".taobao.com/");
      if (num > -1)
        text = text.Substring(0, num + 12);
      // When a Taobao host was found, num keeps its position, and the second cut below only
      // removes that trailing slash.
      if (num == -1)
        num = text.IndexOf(".tmall.com/");
      if (num > -1)
        text = text.Substring(0, num + 11);
      text = text.Replace("http://http://", "http://");
      text = text.Replace("https://https://", "https://");
      text = TextExtractor.ReplaceIgnoreCase(text, ".m.", ".");
      if (text.EndsWith("/"))
        text = text.Substring(0, text.Length - 1);
      if (text.EndsWith("/"))
        text = text.Substring(0, text.Length - 1);
      bool flag = false;
      // The Uri constructor throws on a malformed address, and the flag records whether parsing
      // got through.
      try
      {
        new Uri(text);
        flag = true;
      }
      catch
      {
      }
      if (!flag)
      {
        MessageBox.Show("网址并不是合法地址，请检查网址的正确性再继续.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }
      this.keywordTextBox.Text = text;
      // Stores the cleaned address under the "shop" key of the product's section before any
      // scraping begins.
      PathHelper.M8anrdbUAV.WriteString(Application.ProductName, "shop", this.keywordTextBox.Text);
      // The scraper is given these same collections to fill, so they are emptied first to keep a
      // new shop from mixing with the previous one.
      this.itemsGrid.Rows.Clear();
      this.shopData.Products.Clear();
      this.shopData.Categories.Clear();
      this.SetPanelsEnabled(false);
      ScrapeRequest request = new ScrapeRequest();
      request.Owner = this;
      request.Url = this.keywordTextBox.Text;
      if (request.Url.IndexOf(".taobao.com") > -1)
        request.ShopType = 1;
      if (request.Url.IndexOf(".tmall.com") > -1)
        request.ShopType = 2;
      // Only a licence code above 0 counts as licensed. Otherwise the trial warning below is shown.
      if (StartupController.License.GetLicenseInfo().k53uJmbdhq > 0)
        request.IsLicensed = true;
      DownloadOptionsForm optionsForm = new DownloadOptionsForm();
      optionsForm.SetRequest(request);
      // ShowDialog blocks until the options form closes, and only then are request.Cancelled and
      // request.NeedLogin read.
      optionsForm.ShowDialog();
      optionsForm.Dispose();
      if (request.Cancelled)
      {
        this.SetPanelsEnabled(true);
        return;
      }
      if (!request.IsLicensed)
        MessageBox.Show("当前软件是试用版,列表和下载也只能看到少量的宝贝\r\n\r\n购买后才可使用完整的功能.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      ShopScraper scraper = new ShopScraper()
      {
        items = this.shopData.Products,
        categories = this.shopData.Categories,
        request = request
      };
      request.Client = new HttpSession();
      if (request.NeedLogin)
      {
        request.NeedLogin = true;
        // The login dialog receives the HttpSession stored on request.Client, the same object the
        // scraper reaches through its request.
        new LoginForm(request.Client).ShowDialog();
      }
      // Handlers are attached before Start, so no log line or finish signal raised during Start is
      // missed.
      scraper.LogMessage += new ShopScraper.LogHandler(this.WriteLog);
      scraper.Finished += new ShopScraper.FinishedHandler(this.FillItemGrid);
      scraper.Start();
    }

    private void FillItemGrid()
    {
      // When called from another thread, it posts PopulateGrid to the UI thread and returns at
      // once.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new MethodInvoker(this.PopulateGrid));
        return;
      }
      this.SetPanelsEnabled(true);
      this.itemsGrid.Rows.Clear();
      // The grid is rebuilt from scratch so repeated calls never duplicate rows. Column order is
      // id, title, price, cid.
      for (int index = 0; index < this.shopData.Products.Count; ++index)
      {
        ItemInfo s = this.shopData.Products[index];
        object[] values = new object[4]
        {
          s.id,
          s.title,
          s.price,
          s.cid
        };
        this.itemsGrid.Rows.Add(values);
      }
      this.UpdateItemCount();
      this.itemsGrid.Refresh();
    }

    private void ShowLogMessage(string message)
    {
      if (this.InvokeRequired)
      {
        // Invoke, rather than BeginInvoke, makes the calling thread wait until the message box is
        // closed.
        this.Invoke(new MethodInvoker(() => this.ShowLogMessage(message)));
        return;
      }
      this.SetPanelsEnabled(true);
      if (message != "")
        MessageBox.Show(message);
    }

    private void WriteLog(int level, string message)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new MethodInvoker(() => this.WriteLog(level, message)));
        return;
      }
      // Level -1 is written in red, 1 in the default colour and 2 in silver, while any other level
      // only updates the status label.
      if (level == -1)
        this.logWriter.AddLog(message, null, System.Drawing.Color.Red);
      if (level == 1)
        this.logWriter.AddLog(message);
      if (level == 2)
        this.logWriter.AddLog(message, null, System.Drawing.Color.Silver);
      this.logLabel.Text = message;
    }
  }
}

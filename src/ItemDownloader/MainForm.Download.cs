/*
 * Handles the download part of the main form, exporting the items listed in the grid to a
 * tab-separated file. OnDownloadClick runs on the UI thread: it saves the options, asks for a
 * target file and writes the header row. It then copies the grid rows into articleExporter.Entries
 * and starts DownloadWorker on its own thread. The worker builds, trims and downloads each item
 * according to the ListingScraper.SharedOptions flags and appends one row per item. It reports
 * through AppendLog and ShowStatus, which marshal to the UI thread. The remaining handlers edit
 * the grid's rows and selection, or copy saved options into the form's controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using AppLauncher;
using ActivationStatus;
using ArticleExport;
using Configuration;
using TextTools;
using Initialization;
using ItemDescriptionExport;
using ItemImages;
using ItemScraper;
using Links;
using Models;
using Parsing;
using Scraping;

namespace ItemDownloader
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// 下载列表中的宝贝
        /// </summary>
        private void OnDownloadClick(object sender, EventArgs e)
        {
            // An empty grid stops here with a message, before any settings are saved or a file
            // dialog is shown.
            if (itemsGrid.Rows.Count == 0)
            {
                MessageBox.Show("下载列表中没有宝贝,请先列表宝贝或添加要下载的指定宝贝.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //试用版只保留前两个宝贝
            if (StartupController.License.GetLicenseInfo().k53uJmbdhq == 0)
            {
                MessageBox.Show("当前软件是试用版,最多只能下载2个载宝贝！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // When k53uJmbdhq is 0, rows are removed from the last index down to index 2,
                // leaving indices 0 and 1. For example, with 5 rows it removes 4, 3 and 2 in that
                // order. Going backwards keeps each pending index valid as the rows shift.
                for (int index = itemsGrid.Rows.Count - 1; index > 1; index--)
                {
                    itemsGrid.Rows.RemoveAt(index);
                }

                itemsGrid.Refresh();
            }

            // Saves the form options and the shared scraper options before the run, so the worker
            // reads the same flags the user sees.
            SaveSettings(null, null);
            ListingScraper.SaveOptions();

            // FileName is cleared first, so an empty name after ShowDialog means the dialog was
            // cancelled and no export starts.
            saveFileDialog.FileName = "";
            saveFileDialog.ShowDialog();
            if (saveFileDialog.FileName == "")
            {
                return;
            }

            // Both fields are recreated on every run and shared with DownloadWorker, so they must
            // exist before the thread is started.
            itemsLoader = new ItemExporter();
            articleExporter = new ArticleExporter();

            //写入资料头
            if (!articleExporter.SaveTextFile(saveFileDialog.FileName, "宝贝名称\t宝贝类目\t店铺类目\t新旧程度\t省\t城市\t出售方式\t宝贝价格\t加价幅度\t宝贝数量\t有效期\t运费承担\t平邮\tEMS\t快递\t付款方式\t支付宝\t发票\t保修\t自动重发\t放入仓库\t橱窗推荐\t发布时间\t宝贝描述\t宝贝属性\t团购价\t最小团购件数\t邮费模版ID\t会员打折\t修改时间\t上传状态\t图片状态\t返点比例\t新图片\t销售属性组合\t用户输入ID串\t用户输入名-值对\t销售属性别名\t自定义属性值\t属性值备注\t商家编码\t宝贝卖点\t无线详情\n"))
            {
                // If the header cannot be written, the method returns before the panels are
                // disabled or the worker starts.
                return;
            }

            // Copies id, title, price and cid from every grid row into Entries, so the worker
            // reads this list and never touches the grid from its own thread.
            int j = itemsGrid.Rows.Count;
            for (int i = 0; i < j; i++)
            {
                //宝贝编号(iid)
                string itemId = (string)itemsGrid.Rows[i].Cells[@"iid"].Value;

                string itemTitle = (string)itemsGrid.Rows[i].Cells[@"title"].Value;

                //获取宝贝价格
                string itemPrice = (string)itemsGrid.Rows[i].Cells[@"price"].Value;

                string categoryId = (string)itemsGrid.Rows[i].Cells[@"cid"].Value;

                ItemInfo item = new ItemInfo();
                item.id = itemId;
                item.title = itemTitle;
                item.price = itemPrice;
                item.cid = categoryId;
                articleExporter.Entries.Add(item);
            }

            // The panels stay disabled while the worker runs.
            SetPanelsEnabled(false);

            //后台下载宝贝线程
            workerThread = new Thread(new ThreadStart(DownloadWorker));
            // IsBackground is false, so the process keeps running until this thread finishes, even
            // if the form is closed.
            workerThread.Priority = ThreadPriority.Highest;
            workerThread.IsBackground = false;
            workerThread.Start();
        }

        /// <summary>
        /// 后台下载宝贝线程
        /// </summary>
        private void DownloadWorker()
        {
            // The image exporter is built on itemsLoader's pageLoader, so image and page downloads
            // share one loader.
            ItemImageExporter imageExporter = new ItemImageExporter(itemsLoader.pageLoader);

            //图片搬家功能开启
            if (ListingScraper.SharedOptions.Started)
            {
                AppendLog("图片搬家功能开启.将把宝贝描述中的所有图片下载到本地");
            }

            int j = articleExporter.Entries.Count;

            //试用版最多下载3个宝贝
            if (StartupController.License.GetLicenseInfo().k53uJmbdhq == 0 && j > 3)
            {
                // When k53uJmbdhq is 0, at most the first 3 entries are processed, whatever
                // Entries holds.
                j = 3;
            }

            for (int i = 0; i < j; i++)
            {
                AppendLog("正在下载的宝贝:[" + (i + 1) + " / " + j + "]");

                TextBufferSet itemData = itemsLoader.BuildExportRecord(articleExporter.Entries[i].id, articleExporter.Entries[i].title);

                // An item whose TextBuffer01 is empty or whitespace is skipped, and no row is
                // appended for it.
                if (itemData.TextBuffer01.Trim() == "")
                {
                    AppendLog("失败宝贝,可能是宝贝下架啦,跳过...");
                    continue;
                }

                if (ListingScraper.SharedOptions.Pending)
                {
                    // With Pending set, TextBuffer39 is replaced by the description extracted from
                    // TextBuffer46, before any links and images are collected from it.
                    itemData.TextBuffer39 = articleExporter.ExtractPageDescription(itemData.TextBuffer46);
                }

                //获取宝贝描述里面所有的图片和链接
                HtmlParser parser = new HtmlParser();
                PageAssets assets = new PageAssets();
                // Links and images are collected from both TextBuffer24 and TextBuffer39 and then
                // filtered, and this asset set drives the link removal and description image
                // download below.
                assets = parser.ParseUrls(itemData.TextBuffer24, itemData.TextBuffer39);
                assets = parser.FilterAssets(assets);

                // With HasPrefix off, TextBuffer35 and TextBuffer41 are blanked; with Stopped off,
                // TextBuffer38 is blanked.
                if (!ListingScraper.SharedOptions.HasPrefix)
                {
                    itemData.TextBuffer35 = "";
                    itemData.TextBuffer41 = "";
                }

                if (!ListingScraper.SharedOptions.Stopped)
                {
                    itemData.TextBuffer38 = "";
                }

                //去掉描述中的链接
                if (ListingScraper.SharedOptions.Paused)
                {
                    // Each collected href is deleted from both description buffers. Then every "<a
                    // " in TextBuffer24 is rewritten to "<a2a " regardless of case, so "<A href"
                    // becomes "<a2a href".
                    foreach (string key in assets.Links.Keys)
                    {
                        LinkEntry link = assets.Links[key];
                        itemData.TextBuffer24 = itemData.TextBuffer24.Replace(link.Href, "");
                        itemData.TextBuffer39 = itemData.TextBuffer39.Replace(link.Href, "");
                    }

                    itemData.TextBuffer24 = TextExtractor.ReplaceIgnoreCase(itemData.TextBuffer24, "<a ", "<a2a ");
                }

                ShowStatus("宝贝数据获取完毕.", Color.Silver);

                //从远程下载主图和销售属性多图
                ShowStatus("正在下载主图和销售属性图片共:" + itemData.Options.PictureCount.ToString() + "张.", Color.Silver);
                // TextBuffer34 takes the result of downloading the main and sale-attribute
                // pictures into the export's target directory.
                itemData.TextBuffer34 = imageExporter.BuildItemIndex(itemData.Options, articleExporter.TargetDirectory);

                //下载宝贝描述中的图片
                if (ListingScraper.SharedOptions.Started)
                {
                    int imagesNum = assets.Images.Count + assets.ImageTags.Count;

                    ShowStatus("正在下载宝贝描述中的图片,共" + imagesNum + "张.", Color.Silver);
                    // BuildDocument returns the item data, which replaces itemData, so later steps
                    // see the buffers it rewrote.
                    itemData = imageExporter.BuildDocument(itemData, assets);
                }

                if (ListingScraper.SharedOptions.Verified)
                {
                    itemsLoader.RemoveSmallImages(itemData);
                }

                // The row is formatted only after every buffer change above, and the videos below
                // are downloaded afterwards without altering it. The row is then appended with a
                // trailing newline in UTF-16 (Encoding.Unicode), followed by a one-second pause
                // per item.
                string record = itemsLoader.FormatRow(itemData);

                //批量视频文件下载
                if (ListingScraper.SharedOptions.Failed)
                {
                    int videoCount = itemData.Options.Videos.Count;
                    if (videoCount > 0)
                    {
                        ShowStatus("正在下载宝贝视频,共" + videoCount + "个.", Color.Silver);
                        imageExporter.DownloadItemVideos(itemData.Options, articleExporter.TargetDirectory);
                    }
                }

                //保存数据到保存文件
                System.IO.File.AppendAllText(articleExporter.LastWrittenPath, record + "\n", Encoding.Unicode);
                ShowStatus("宝贝下载完毕:" + itemData.TextBuffer01, Color.Silver);

                //挂起线程1秒钟
                Thread.Sleep(1000);
            }

            // Runs once the loop ends, including when every item was skipped.
            AppendLog("已经全部下载完毕.");

            // Invoke blocks the worker until OnDownloadFinished has run on the UI thread.
            this.Invoke(new MethodInvoker(OnDownloadFinished));
        }

        /// <summary>
        /// 这个方法会被后台线程调用来改变lable显示内容
        /// </summary>
        private void AppendLog(string message)
        {
            // When called from the worker, the call re-enters itself on the UI thread through a
            // blocking Invoke, where InvokeRequired is false and the label and log are updated.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => AppendLog(message)));
            }
            else
            {
                logLabel.Text = message;
                logWriter.AddLog(message);
            }
        }

        /// <summary>
        /// 添加提示信息,提示信息将以指定的颜色显示在窗体界面上
        /// </summary>
        /// <param name="text">Tips 字符串</param>
        private void ShowStatus(string text, System.Drawing.Color color)
        {
            // Same marshalling as AppendLog, but the log entry carries the given colour.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => ShowStatus(text, color)));
            }
            else
            {
                logLabel.Text = text;
                logWriter.AddLog(text, null, color);
            }
        }

        /// <summary>
        /// 选择列表中所有宝贝
        /// </summary>
        private void OnSelectAllClick(object sender, EventArgs e)
        {
            // Afterwards the item count is refreshed to match the new selection.
            itemsGrid.SelectAll();
            UpdateItemCount();
        }

        /// <summary>
        /// 反选列表中的宝贝
        /// </summary>
        private void OnInvertSelectionClick(object sender, EventArgs e)
        {
            // rows is read before SelectAll, and the loop deselects exactly those rows, leaving
            // selected only the rows that were not selected before.
            DataGridViewSelectedRowCollection rows = itemsGrid.SelectedRows;
            itemsGrid.SelectAll();
            for (int i = 0; i < rows.Count; i++)
            {
                //取消原来选定的行
                rows[i].Selected = false;
            }

            UpdateItemCount();
        }

        /// <summary>
        /// 删除当前选择行
        /// </summary>
        private void OnRemoveRowsClick(object sender, EventArgs e)
        {
            //删除当前选择行数据 
            DataGridViewSelectedRowCollection rows = itemsGrid.SelectedRows;
            int rowsCount = rows.Count;

            // Rows are removed from the last collected index down to 0.
            for (int i = rowsCount - 1; i >= 0; i--)
            {
                itemsGrid.Rows.Remove(rows[i]);
            }

            UpdateItemCount();
        }

        /// <summary>
        /// 清空下载列表
        /// </summary>
        private void OnClearGridClick(object sender, EventArgs e)
        {
            //清除所有行
            itemsGrid.Rows.Clear();
            // The count is refreshed after the grid is emptied.
            UpdateItemCount();
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        private void ShowLogMenu(object sender, EventArgs e)
        {
            // The log context menu opens at the top-left corner of logMenuButton.
            logWriter.contextMenu.Show(logMenuButton, new System.Drawing.Point(0, 0));
        }

        /// <summary>
        /// 读取上一次的设置
        /// </summary>
        private void LoadSettingsIntoForm()
        {
            // settingsLoaded stays false while the controls are filled from settings and is set to
            // true once they all hold the loaded values.
            settingsLoaded = false;

            ConfigurationLoader settings = ListingScraper.SharedOptions;
            // Each control mirrors one SharedOptions value read by DownloadWorker. For example,
            // autoRefreshCheckBox holds Started, which gates the description image download, and
            // chkIncludeSales holds Paused, which gates link removal.
            keywordTextBox.Text = settings.Prefix;
            chkIncludeTitle.Checked = settings.HasPrefix;
            chkIncludeId.Checked = settings.Initialized;
            autoRefreshCheckBox.Checked = settings.Started;
            mobileDescriptionCheckBox.Checked = settings.Pending;
            chkIncludeShop.Checked = settings.Failed;
            chkIncludeSales.Checked = settings.Paused;
            attributeImagesCheckBox.Checked = settings.Stopped;

            settingsLoaded = true;
        }
    }
}

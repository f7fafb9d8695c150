/*
 * Event handlers for the main window that collects items. They save the option checkboxes, confirm
 * closing and stop the worker thread, hide the window to the tray when it is minimized, and move
 * item rows into and out of itemsGrid. Rows come in from two dialogs that fill a shared list, or
 * from a pipe-separated text file, and they go out through export to that same format. Every path
 * that adds rows ends by calling UpdateItemCount. Export can be capped by the licence code
 * returned at startup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace ItemDownloader {

    /// <summary>
    /// 淘吧宝贝采集软件
    /// </summary>
    public partial class MainForm : Form {

        #region UI

        private void SaveSettings(object sender, EventArgs e) {
            // Settings are written only once the form has loaded them; calls before that (the
            // checkboxes changing while they are filled) return without saving.
            if (!settingsLoaded) {
                return ;
            }

            //保存用户设置.

            Configuration.ConfigurationLoader settings = ItemScraper.ListingScraper.SharedOptions;
            // Each control's state is copied onto the shared options object, and SaveOptions then
            // writes it out, so any handler wired here saves the whole set at once.
            settings.Prefix = this.keywordTextBox.Text;
            settings.HasPrefix = this.chkIncludeTitle.Checked;
            settings.Initialized = this.chkIncludeId.Checked;
            settings.Started = this.autoRefreshCheckBox.Checked;
            settings.Paused = this.chkIncludeSales.Checked;
            settings.Stopped = this.attributeImagesCheckBox.Checked;
            settings.Pending = this.mobileDescriptionCheckBox.Checked;
            settings.Failed = this.chkIncludeShop.Checked;

            ItemScraper.ListingScraper.SaveOptions();
        }

        //窗体关闭的时候...
        private void ConfirmExit(object sender, FormClosingEventArgs e) {
            //如果退出的话...
            if (e.CloseReason == CloseReason.UserClosing) {
                //弹出提示
                if (MessageBox.Show("确定要退出本软件吗?", "...", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
                    //不允许退出的话，则更改为不退出...
                    e.Cancel = true;
                    // Returning here leaves the form open and the worker thread running.
                    return;
                }
            }

            //消除刷新按钮的线程...
            if (workerThread != null) {
                //软件退出，销毁线程
                workerThread.Abort();
                // Application.Exit is called only when a worker thread existed; otherwise the
                // close goes on through the normal form path.
                workerThread = null;
                Application.Exit();
            }
        }

        private void RestoreFromTray(object sender, EventArgs e) {
            //恢复数据
            if (this.WindowState == FormWindowState.Minimized) {
                // Visible is set back first, because MinimizeToTray hid the window while it was
                // minimized.
                this.Visible = true;
                this.WindowState = FormWindowState.Normal;
            }
        }

        //最小化的时候隐藏到任务栏
        private void MinimizeToTray(object sender, EventArgs e) {
            if (this.WindowState == FormWindowState.Minimized) {
                // The icon's Tag acts as a once-only flag, so the 500 ms balloon tip shows on the
                // first minimize only.
                if (trayIcon.Tag == null) {
                    trayIcon.Tag = "mined";
                    this.trayIcon.ShowBalloonTip(500, "提示:已经最小化到了这里.", trayIcon.Text, ToolTipIcon.Info);
                }
                this.Visible = false;
            }
        }

        string ComputeSignature(string text) {
            // The trimmed text is used for both parts, so inputs that differ only by outer
            // whitespace give the same signature.
            text = text.Trim();

            string encrypted = new Crypto.CryptoHelper().EncryptWithAlgorithm(text, "AS", "DES" );
            string hash = new Hashing.HashHelper().ComputeSha1Hex(text );

            // The result has the form encrypted|sha1hex, joined with a single pipe.
            return encrypted + "|" + hash;
        }

        private void ShowItemMenu(object sender, EventArgs e)
        {
            // The menu opens 10 pixels right of and 10 pixels below the button's top-left corner.
            itemContextMenu.Show(menuButton, 10, 10);
        }

        private void ShowPictureCleaner(object sender, EventArgs e) {
            new PictureCleaner.MainForm().Show();
        }

        private void OpenItemDetail(object sender, DataGridViewCellMouseEventArgs e) {
            // A row index below zero means the header row, which has no item id.
            if (e.RowIndex < 0) return;
            //双击才打开地址
            Helpers.Assist.OpenInBrowser("https://item.taobao.com/item.htm?id=" + this.itemsGrid.Rows[e.RowIndex].Cells["iid"].Value);
        }

        //刷新。
        private void AddItemsByAddress(object sender, EventArgs e) {
            telraRen.Shop_EvleRen.frmAddBao holder = new telraRen.Shop_EvleRen.frmAddBao();
            List<Models.ItemInfo> items = new List<Models.ItemInfo>();
            // The dialog gets a reference to this list and fills it while it is open, so the rows
            // are read only after ShowDialog returns.
            holder.Items = items;
            holder.ShowDialog();

            for (int k = 0; k < items.Count; k++) {
                Models.ItemInfo item = items[k];
                // Values are added in grid column order: id, title, price, cid.
                this.itemsGrid.Rows.Add(item.id, item.title, item.price, item.cid );
            }

            UpdateItemCount();
        }

        private void AddItemsFromSearch(object sender, EventArgs e) {
            List<Models.ItemInfo> items = new List<Models.ItemInfo>();
            // This works like AddItemsByAddress, but the list is handed over through an object
            // initializer on the search dialog.
            new telraRen.Cot.frmTbSp_tao() { Items = items }.ShowDialog();

            for (int k = 0; k < items.Count; k++) {
                Models.ItemInfo item = items[k];
                this.itemsGrid.Rows.Add(item.id, item.title, item.price, item.cid );
            }

            UpdateItemCount();
        }

        private void OnDebugTestClick(object sender, EventArgs e) {

        }

        private void ExportItems(object sender, EventArgs e) {
            int count = this.itemsGrid.Rows.Count;

            if (count == 0) {
                MessageBox.Show("列表中没有可导出的宝贝,请在有宝贝的时候再导出.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            // Code 0 is the trial licence limited to ten exported items.
            if (AppLauncher.StartupController.License.GetLicenseInfo().k53uJmbdhq == 0) {
                if (count > 10) {
                    // For example, with 25 rows under code 0, count becomes 10 and the message
                    // reports 10.
                    count = 10;
                    MessageBox.Show( "当前软件是试用版,只能导出" + count + "个宝贝\r\n\r\n购买后才可使用完整的功能.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information );
                }
            }

            this.exportFileDialog.FileName = "";
            this.exportFileDialog.ShowDialog();

            // Cancelling the save dialog leaves the name empty, which skips the export.
            if (this.exportFileDialog.FileName != "") {
                //导出的字符串。
                string content = "";
                // count may be capped below the row total for trial licences (code 0), so only
                // the first ten grid rows are written, in display order.
                for (int k = 0; k < count; k++) {
                    // Export order is id|price|title|cid, while grid columns are id, title, price,
                    // cid; import reads the same id|price|title|cid order back.
                    content += this.itemsGrid.Rows[k].Cells["iid"].Value + "|" + this.itemsGrid.Rows[k].Cells["price"].Value + "|" + this.itemsGrid.Rows[k].Cells["title"].Value + "|" + this.itemsGrid.Rows[k].Cells["cid"].Value + "\r\n";
                }

                // Encoding.Default is the system's ANSI code page, and ImportItems reads with the
                // same encoding, so the text round-trips on the same machine.
                System.IO.File.WriteAllText(this.exportFileDialog.FileName, content, Encoding.Default);
            }
        }

        private void ImportItems(object sender, EventArgs e) {
            this.openFileDialog.FileName = "";
            this.openFileDialog.ShowDialog();

            if (this.openFileDialog.FileName != "") {
                //先解析...
                string[] lines = System.IO.File.ReadAllText(this.openFileDialog.FileName, Encoding.Default).Replace("\r", "").Split('\n');

                for (int n = 0; n < lines.Length; n++) {
                    string[] parts = lines[n].Split('|');
                    // Lines with fewer than four fields are skipped, such as the empty line after
                    // the final CRLF. Fields after the fourth are ignored.
                    if (parts.Length < 4) continue;

                    // The fourth field (cid) goes into the category column, as export wrote it.
                    string id = parts[0], price = parts[1], title = parts[2], cid = parts[3];

                    //写入到列表中
                    this.itemsGrid.Rows.Add(id, title, price, cid );
                }
            }

            // This runs even when the dialog was cancelled, so the count is refreshed either way.
            UpdateItemCount();
        }

        private void ShowPictureSettings(object sender, EventArgs e) {
            // The form is opened modelessly, so this handler returns at once.
            new RegistrationForm().Show();
        }

        protected override void Dispose(bool disposing) {
            // components holds designer-created items such as the tray icon and menus; they are
            // disposed only on an explicit Dispose, not on finalization.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}

/*
 * Fills the item grid from the loaded shop data and re-enables the panels when a download ends.
 * The rest of the class is static one-line helpers, each casting its object arguments to a
 * concrete type and forwarding to one property, method or event of that type. Because the casts
 * happen at run time, a wrong argument type throws InvalidCastException inside the helper rather
 * than failing to compile. A null argument gets past a reference cast, and the member access on it
 * then throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ItemDownloader
{
	public partial class MainForm : Form
	{
    /// <summary>
    /// Rebuilds the grid from shopData.Products, one row per product in list order, so three
    /// products give rows 0, 1 and 2. It enables the panels first and updates the count only after
    /// every row is added. An empty list still enables the panels, leaves the grid empty and
    /// updates the count.
    /// </summary>
    private void PopulateGrid()
    {
         SetPanelsEnabled(true);
         // Clearing first makes repeated calls replace the rows instead of appending duplicates of
         // earlier loads.
         itemsGrid.Rows.Clear();

                    int c = 0;
         for (c = 0; c < shopData.Products.Count; c++)
         {
            Models.ItemInfo i = default;
            object[] s = default;

            i = shopData.Products[c];

            // The cell order id, title, price, cid must match the grid's column order, because
            // Rows.Add(object[]) fills the columns by position.
            s = new object[] { i.id, i.title, i.price, i.cid };

            itemsGrid.Rows.Add(s);
         }

         // Runs after the loop, so the count update sees the fully filled grid.
         UpdateItemCount();
         itemsGrid.Refresh();
    }

      /// <summary>
      /// Only re-enables the panels; the grid rows are left as they are.
      /// </summary>
      private void OnDownloadFinished()
    {
         SetPanelsEnabled(true);
    }

    /// <summary>
    /// Always returns true and ignores any state.
    /// </summary>
    internal static bool CanProceed() { return true; }

    /// <summary>
    /// Always returns false.
    /// </summary>
    internal static bool ShouldStop() { return false; }

    internal static void SetFormIcon(object c, object i)
    { ((Form)c).Icon = (System.Drawing.Icon)i; }

    internal static void SetTrayIcon(object c, object i)
    { ((NotifyIcon)c).Icon = (System.Drawing.Icon)i; }

    internal static object GetControlText(object c)
    { return ((Control)c).Text; }

    /// <summary>
    /// String.Replace(string, string) matches ordinally and case-sensitively; an empty search
    /// string throws ArgumentException. Compare ReplaceInText, which goes through
    /// ReplaceIgnoreCase.
    /// </summary>
    internal static object ReplaceText(object c, object i, object s)
    { return ((string)c).Replace((string)i, (string)s); }

    internal static void SetTrayText(object c, object i)
    { ((NotifyIcon)c).Text = (string)i; }

    internal static void InitExternal()
    { ItemScraper.ListingScraper.LoadOptions(); }

    /// <summary>
    /// Returns the button the user pressed, for example DialogResult.Yes with
    /// MessageBoxButtons.YesNo.
    /// </summary>
    internal static DialogResult ShowMessage(object c, object i, MessageBoxButtons s, MessageBoxIcon @as)
    { return MessageBox.Show((string)c, (string)i, (MessageBoxButtons)s, (MessageBoxIcon)@as); }

    /// <summary>
    /// Returns the bool from TryRegisterEmulation for the given string.
    /// </summary>
    internal static bool CheckValue(object c, object i)
    { return ((BrowserEmulation.EmulationSetup)c).TryRegisterEmulation((string)i); }

    internal static void SetControlEnabled(object c, bool i)
    { ((Control)c).Enabled = i; }

    internal static object GetGridRows(object c)
    { return ((DataGridView)c).Rows; }

    /// <summary>
    /// Null parts count as empty in string concatenation: "a" + null + "c" gives "ac".
    /// </summary>
    internal static object ConcatThree(object c, object i, object s)
    { return (string)c + (string)i + (string)s; }

    internal static void SetControlText(object c, object i)
    { ((Control)c).Text = (string)i; }

    internal static object TrimText(object c)
    { return ((string)c).Trim(); }

    internal static object ToLowerText(object c)
    { return ((string)c).ToLower(); }

    /// <summary>
    /// String == compares ordinally and case-sensitively; two nulls compare equal.
    /// </summary>
    internal static bool AreStringsEqual(object c, object i)
    { return (string)c == (string)i; }

    internal static int GetStringLength(object c)
    { return ((string)c).Length; }

    /// <summary>
    /// Returns -1 when the text is absent and 0 for an empty search string. This overload uses the
    /// current culture.
    /// </summary>
    internal static int IndexOfText(object c, object i)
    { return ((string)c).IndexOf((string)i); }

    internal static object ConcatTwo(object c, object i)
    { return (string)c + (string)i; }

    internal static bool AreStringsDifferent(object c, object i)
    { return (string)c != (string)i; }

    /// <summary>
    /// Start and length must stay inside the string, or ArgumentOutOfRangeException is thrown:
    /// ("abcdef", 2, 3) gives "cde".
    /// </summary>
    internal static object SubstringOf(object c, int i, int s)
    { return ((string)c).Substring(i, s); }

    internal static object ReplaceInText(object c, object i, object s)
    { return TextTools.TextExtractor.ReplaceIgnoreCase((string)c, (string)i, (string)s); }

    /// <summary>
    /// The int is passed on to TruncateToBytes as its limit.
    /// </summary>
    internal static object CutText(object c, int i)
    { return TextTools.TextExtractor.TruncateToBytes((string)c, i); }

    internal static object GetProductName()
    { return Application.ProductName; }

    internal static void PostTriple(object c, object i, object s, object @as)
    { ((Settings.ConfigStore)c).WriteString((string)i, (string)s, (string)@as); }

    internal static void ClearGridRows(object c)
    { ((DataGridViewRowCollection)c).Clear(); }

    internal static void ClearItems(object c)
    { ((System.Collections.Generic.List<Models.ItemInfo>)c).Clear(); }

    internal static void ClearEntries(object c)
    { ((System.Collections.Generic.List<CategoryModels.CategoryInfo>)c).Clear(); }

    internal static object GetProvidedValue(object c)
    { return ((Licensing.LicenseManager)c).GetLicenseInfo(); }

    /// <summary>
    /// Attaches to the scraper's LogMessage event. Each call adds another subscription, so calling
    /// it twice makes the handler run twice per message.
    /// </summary>
    internal static void AddStatusChangedHandler(object c, object i)
    { ((TaobaoScraper.ShopScraper)c).LogMessage += (TaobaoScraper.ShopScraper.LogHandler)i; }

    /// <summary>
    /// Attaches to the scraper's Finished event, with the same duplicate-subscription behaviour.
    /// </summary>
    internal static void AddProgressChangedHandler(object c, object i)
    { ((TaobaoScraper.ShopScraper)c).Finished += (TaobaoScraper.ShopScraper.FinishedHandler)i; }

    /// <summary>
    /// Attach handlers before this, because an event raised before subscription never reaches a
    /// handler added later.
    /// </summary>
    internal static void BeginWork(object c)
    { ((TaobaoScraper.ShopScraper)c).Start(); }

    /// <summary>
    /// True when the caller is not on the control's UI thread. In that case InvokeDelegate must be
    /// used for control access.
    /// </summary>
    internal static bool NeedsInvoke(object c)
    { return ((Control)c).InvokeRequired; }

    /// <summary>
    /// Runs the delegate on the control's UI thread and blocks the caller until it returns, then
    /// passes back the delegate's result.
    /// </summary>
    internal static object InvokeDelegate(object c, object i)
    { return ((Control)c).Invoke((Delegate)i); }

    /// <summary>
    /// Returns the index of the new row. Cells fill columns by position, as in PopulateGrid.
    /// </summary>
    internal static int AddGridRow(object c, object i)
    { return ((DataGridViewRowCollection)c).Add((object[])i); }

    internal static int GetItemCount(object c)
    { return ((System.Collections.Generic.List<Models.ItemInfo>)c).Count; }

    internal static void RefreshGrid(object c)
    { ((Control)c).Refresh(); }

    internal static System.Drawing.Color GetRedColor()
    { return System.Drawing.Color.Red; }

    /// <summary>
    /// The fourth argument is passed to AddLog uncast.
    /// </summary>
    internal static void WriteReport(object c, object i, object s, object @as)
    { ((LogViewer.LogViewerControl)c).AddLog((string)i, (string)s, @as); }

    internal static void WriteMessage(object c, object i)
    { ((LogViewer.LogViewerControl)c).AddLog((string)i); }

    internal static System.Drawing.Color GetSilverColor()
    { return System.Drawing.Color.Silver; }

    internal static int GetGridRowCount(object c)
    { return ((DataGridViewRowCollection)c).Count; }

    internal static void SetFileName(object c, object i)
    { ((System.Windows.Forms.FileDialog)c).FileName = (string)i; }

    internal static DialogResult ShowFileDialog(object c)
    { return ((System.Windows.Forms.CommonDialog)c).ShowDialog(); }

    internal static object GetFileName(object c)
    { return ((System.Windows.Forms.FileDialog)c).FileName; }

    internal static object GetRowCells(object c)
    { return ((DataGridViewRow)c).Cells; }

    internal static object GetCellValue(object c)
    { return ((DataGridViewCell)c).Value; }

    /// <summary>
    /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    internal static object GetGridRow(object c, int i)
    { return ((DataGridViewRowCollection)c)[i]; }

    /// <summary>
    /// Looks the cell up by column name. An unknown name throws ArgumentException.
    /// </summary>
    internal static object GetCellByName(object c, object i)
    { return ((DataGridViewCellCollection)c)[(string)i]; }

    /// <summary>
    /// Priority and IsBackground should be set before StartThread. A background thread does not
    /// keep the process alive after the last foreground thread ends.
    /// </summary>
    internal static void SetThreadPriority(object c, System.Threading.ThreadPriority i)
    { ((System.Threading.Thread)c).Priority = (System.Threading.ThreadPriority)i; }

    internal static void SetThreadBackground(object c, bool i)
    { ((System.Threading.Thread)c).IsBackground = i; }

    internal static void StartThread(object c)
    { ((System.Threading.Thread)c).Start(); }

    /// <summary>
    /// String.Concat(object[]) treats null elements as empty strings.
    /// </summary>
    internal static object JoinStrings(object c)
    { return string.Concat((object[])c); }

    internal static object LookupRecord(object c, object i, object s)
    { return ((ItemDescriptionExport.ItemExporter)c).BuildExportRecord((string)i, (string)s); }

    internal static object LookupItem(object c, object i)
    { return ((ArticleExport.ArticleExporter)c).ExtractPageDescription((string)i); }

    internal static object MapQuery(object c, object i)
    { return ((Parsing.HtmlParser)c).FilterAssets((Scraping.PageAssets)i); }

    internal static object StoreKeyed(object c, object i, object s)
    { return ((ItemImages.ItemImageExporter)c).BuildItemIndex((Profiles.Profile)i, (string)s); }

    /// <summary>
    /// Counts the entries in a Dictionary keyed by string with AssetEntry values.
    /// </summary>
    internal static int GetRecordCount(object c)
    { return ((System.Collections.Generic.Dictionary<string, Assets.AssetEntry>)c).Count; }

    internal static void RegisterKey(object c, object i)
    { ((ItemDescriptionExport.ItemExporter)c).RemoveSmallImages((Initialization.TextBufferSet)i); }

    internal static object FindKey(object c, object i)
    { return ((ItemDescriptionExport.ItemExporter)c).FormatRow((Initialization.TextBufferSet)i); }

    internal static int GetListCount(object c)
    { return ((System.Collections.Generic.List<string>)c).Count; }

    /// <summary>
    /// Each argument is converted with ToString, and null becomes empty: (1, null, "x") gives "1x".
    /// </summary>
    internal static object ConcatObjects(object c, object i, object s)
    { return string.Concat(c, i, s); }

    internal static void StoreKeyValue(object c, object i, object s)
    { ((ItemImages.ItemImageExporter)c).DownloadItemVideos((Profiles.Profile)i, (string)s); }

    /// <summary>
    /// Encoding.Unicode is UTF-16 little-endian, unlike the UTF8 instance returned by
    /// GetUtf8Encoding.
    /// </summary>
    internal static object GetUnicodeEncoding()
    { return System.Text.Encoding.Unicode; }

    internal static void SelectAllRows(object c)
    { ((DataGridView)c).SelectAll(); }

    /// <summary>
    /// Indexes into the SelectedRows collection. Its order need not match the grid's row order.
    /// </summary>
    internal static object GetSelectedRow(object c, int i)
    { return ((DataGridViewSelectedRowCollection)c)[i]; }

    /// <summary>
    /// DataGridViewBand covers both rows and columns, so this works on either.
    /// </summary>
    internal static void SetBandSelected(object c, bool i)
    { ((DataGridViewBand)c).Selected = i; }

    internal static int GetBaseCount(object c)
    { return ((BaseCollection)c).Count; }

    internal static object GetSelectedRows(object c)
    { return ((DataGridView)c).SelectedRows; }

    internal static void SetCheckedState(object c, bool i)
    { ((CheckBox)c).Checked = i; }

    internal static bool IsChecked(object c)
    { return ((CheckBox)c).Checked; }

    /// <summary>
    /// Lets a FormClosing handler tell a user close from other reasons, such as
    /// CloseReason.ApplicationExitCall.
    /// </summary>
    internal static CloseReason GetCloseReason(object c)
    { return ((FormClosingEventArgs)c).CloseReason; }

    /// <summary>
    /// Setting Cancel to true in FormClosing keeps the form open.
    /// </summary>
    internal static void SetCancel(object c, bool i)
    { ((System.ComponentModel.CancelEventArgs)c).Cancel = i; }

    /// <summary>
    /// On .NET Framework, raises ThreadAbortException in the target thread.
    /// </summary>
    internal static void AbortThread(object c)
    { ((System.Threading.Thread)c).Abort(); }

    internal static void ExitApplication()
    { Application.Exit(); }

    internal static FormWindowState GetWindowState(object c)
    { return ((Form)c).WindowState; }

    internal static void SetWindowState(object c, FormWindowState i)
    { ((Form)c).WindowState = (FormWindowState)i; }

    internal static object GetTrayTag(object c)
    { return ((NotifyIcon)c).Tag; }

    /// <summary>
    /// Tag holds any object and is not shown to the user.
    /// </summary>
    internal static void SetTrayTag(object c, object i)
    { ((NotifyIcon)c).Tag = i; }

    internal static object GetTrayText(object c)
    { return ((NotifyIcon)c).Text; }

    /// <summary>
    /// The int is the balloon timeout in milliseconds, followed by title, text and icon.
    /// </summary>
    internal static void ShowBalloonTip2(object c, int i, object s, object @as, ToolTipIcon by)
    { ((System.Windows.Forms.NotifyIcon)c).ShowBalloonTip(i, (string)s, (string)@as, (System.Windows.Forms.ToolTipIcon)by); }

    internal static void SetVisible(object c, bool i)
    { ((Control)c).Visible = i; }

    /// <summary>
    /// Returns ComputeSha1Hex of the given string.
    /// </summary>
    internal static object ResolveName(object c, object i)
    { return ((Hashing.HashHelper)c).ComputeSha1Hex((string)i); }

    /// <summary>
    /// Opens the form modally and returns its DialogResult; ShowDialogForm below does the same.
    /// </summary>
    internal static DialogResult ShowFormDialog(object c)
    { return ((System.Windows.Forms.Form)c).ShowDialog(); }

    internal static int GetRowIndex(object c)
    { return ((System.Windows.Forms.DataGridViewCellMouseEventArgs)c).RowIndex; }

    internal static DialogResult ShowDialogForm(object c)
    { return ((System.Windows.Forms.Form)c).ShowDialog(); }

    internal static object GetUtf8Encoding()
    { return System.Text.Encoding.UTF8; }

    internal static object ToCharArray5(object c)
    { return ((string)c).ToCharArray(); }

    /// <summary>
    /// Any IDisposable can be passed; other types fail at the cast.
    /// </summary>
    internal static void DisposeObject(object c)
    { ((IDisposable)c).Dispose(); }

    internal static Type GetTypeFromHandle(RuntimeTypeHandle c)
    { return Type.GetTypeFromHandle(c); }
	}
}

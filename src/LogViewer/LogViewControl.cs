/*
 * Shows timestamped log lines in a three-column list view (icon, time, text) and lets the user
 * copy, save or clear them from the context menu. The AddLog overloads all funnel into
 * AddLogEntry. AddLogEntry first trims old rows according to MaxLogEntries and EntriesToRemove,
 * then appends a row and scrolls to it. GetLogText builds the plain-text export from the time and
 * text subitems, so the clipboard and file actions share one format. ClearLogEntries switches to
 * the UI thread through Invoke when called from another thread.
 */
using System;
using System.Drawing;
using System.Security.Policy;
using System.Windows.Forms;
using System.IO;

namespace LogViewer
{
    public partial class LogViewControl : UserControl
    {
        /// <summary>
        /// Trim settings read by TrimLogEntries; with both left at 0, any row count exceeds the
        /// limit but zero rows are removed, so the list keeps growing.
        /// </summary>
        public int MaxLogEntries = 0,
            EntriesToRemove = 0;

        private void LogViewControl_Load(object sender, EventArgs e)
        {
        }

        public string GetLogText()
        {
            string text = "";
            int count, index;
            count = logListView.Items.Count;

            for (index = 0; index < count; index++)
            {
                // Subitem 0 is the item's own empty text, so 1 is the time and 2 the message; each
                // row becomes time, tab, message, CRLF.
                text += logListView.Items[index].SubItems[1].Text + "\t" + logListView.Items[index].SubItems[2].Text + "\r\n";
            }

            return text;
        }

        public void ClearLogEntries()
        {
            // ListView items may only be touched on the thread that created the control, hence the
            // Invoke branch.
            if (!this.InvokeRequired)
            {
                logListView.Items.Clear();
            }
            else
                this.Invoke(new MethodInvoker(ClearListItems));
        }
        public void AddLog(string text)
        {
            AddLogEntry(text, null, null, null);
        }

        public void AddLog(string text, string imageKey)
        {
            AddLogEntry(text, imageKey, null, null);
        }

        public void AddLog(string text, string imageKey, object foreColor)
        {
            AddLogEntry(text, imageKey, foreColor, null);
        }

        public void AddLogEntry(string text, string imageKey, object foreColor, object backColor)
        {
            ListViewItem item;
            ListViewItem.ListViewSubItem timeItem, textItem;
            // Trimming runs before the add, so with MaxLogEntries 100 and EntriesToRemove 10, a
            // list of 101 rows drops its 10 oldest and ends at 92.
            TrimLogEntries();
            if (imageKey == null)
                imageKey = "a1";
            if (foreColor == null)
                foreColor = Color.DimGray;
            item = new ListViewItem();
            timeItem = new ListViewItem.ListViewSubItem(item, DateTime.Now.ToString("M-d HH:mm:ss"));
            textItem = new ListViewItem.ListViewSubItem(item, text);
            item.ImageKey = imageKey;
            // foreColor and backColor must be boxed Color values or the cast throws.
            item.ForeColor = (Color)foreColor;
            if (backColor != null)
                item.BackColor = (Color)backColor;
            item.SubItems.Add(timeItem);
            item.SubItems.Add(textItem);
            logListView.Items.Add(item);
            item.EnsureVisible();
        }

        private void TrimLogEntries()
        {
            int removed = 0;

            if (logListView.Items.Count > MaxLogEntries)
            {
                removed = 0;

                while (true)
                {
                    if (removed < EntriesToRemove)
                    {
                        logListView.Items.RemoveAt(0);
                        removed++;
                    }
                    else
                        break;
                }
            }
        }

        private void logListView_SizeChanged(object sender, EventArgs e)
        {
            // The log column takes the remaining width less 25 pixels; at the default width of 245
            // it gets 245 - (24 + 100) - 25 = 96.
            logListView.Columns[2].Width = logListView.Width - (logListView.Columns[0].Width + logListView.Columns[1].Width) - 25;
        }

        private void copyToClipboardMenuItem_Click(object sender, EventArgs e)
        {
            string s;
            s = GetLogText();

            if (s == "")
            {
                MessageBox.Show("当前没有任何日志内容可以被保存...");
                return;
            }

            Clipboard.SetText(s);
            MessageBox.Show("当前日志内容已经被保存到剪切板中...");
        }

        private void saveToFileMenuItem_Click(object sender, EventArgs e)
        {
            if (GetLogText() == "")
            {
                MessageBox.Show("当前没有任何日志内容可以被保存...");
                return;
            }

            // Any result other than Cancel writes the file, replacing an existing one.
            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                return;

            File.WriteAllText(saveFileDialog.FileName, GetLogText());
        }

        private void clearMenuItem_Click(object sender, EventArgs e)
        {
            this.ClearLogEntries();
        }

        private void logListView_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}

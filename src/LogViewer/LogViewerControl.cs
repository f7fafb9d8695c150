/*
 * Shows timestamped log rows in a details-view ListView, with an icon column, and offers copy,
 * save-to-file and clear actions through a context menu. Every AddLog overload funnels into
 * AddLogEntry, which trims the oldest rows before appending. GetLogText turns the rows into
 * tab-separated lines, and both the copy and save handlers use it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace LogViewer
{
	public class LogViewerControl : UserControl
	{
		public LogViewerControl()
		{
			// Defaults used by TrimLog; both fields are public, so callers can change them after
			// construction.
			this.MaxLogEntries = 1000;
			this.TrimBatchSize = 300;
			this.InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LogViewerControl));
			this.logs = new ListView();
			this.iconColumn = new ColumnHeader();
			this.timeColumn = new ColumnHeader();
			this.logColumn = new ColumnHeader();
			this.imgs = new ImageList(this.components);
			this.saveFileDialog = new SaveFileDialog();
			this.contextMenu = new ContextMenuStrip(this.components);
			this.copyMenuItem = new ToolStripMenuItem();
			this.saveMenuItem = new ToolStripMenuItem();
			this.clearMenuItem = new ToolStripMenuItem();
			this.contextMenu.SuspendLayout();
			base.SuspendLayout();
			this.logs.Columns.AddRange(new ColumnHeader[]
			{
				this.iconColumn,
				this.timeColumn,
				this.logColumn
			});
			this.logs.Dock = DockStyle.Fill;
			this.logs.FullRowSelect = true;
			this.logs.GridLines = true;
			this.logs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.logs.Location = new Point(0, 0);
			this.logs.MultiSelect = false;
			this.logs.Name = "logs";
			this.logs.Size = new Size(245, 164);
			this.logs.SmallImageList = this.imgs;
			this.logs.TabIndex = 0;
			this.logs.UseCompatibleStateImageBehavior = false;
			this.logs.View = View.Details;
			this.logs.SelectedIndexChanged += new EventHandler(this.logs_SelectedIndexChanged);
			this.logs.SizeChanged += new EventHandler(this.logs_SizeChanged);
			this.iconColumn.Text = "";
			this.iconColumn.Width = 24;
			this.timeColumn.Text = "时间";
			this.timeColumn.Width = 100;
			this.logColumn.Text = "日志";
			this.logColumn.Width = 100;
			this.imgs.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imgs.ImageStream");
			this.imgs.TransparentColor = Color.Transparent;
			this.imgs.Images.SetKeyName(0, "a1");
			this.imgs.Images.SetKeyName(1, "a2");
			this.imgs.Images.SetKeyName(2, "a3");
			this.imgs.Images.SetKeyName(3, "b1");
			this.imgs.Images.SetKeyName(4, "b2");
			this.imgs.Images.SetKeyName(5, "b3");
			this.imgs.Images.SetKeyName(6, "b4");
			this.imgs.Images.SetKeyName(7, "c1");
			this.imgs.Images.SetKeyName(8, "c2");
			this.imgs.Images.SetKeyName(9, "c3");
			this.saveFileDialog.FileName = "日志.txt";
			this.saveFileDialog.Filter = "文本文件|*.txt";
			this.contextMenu.Items.AddRange(new ToolStripItem[]
			{
				this.copyMenuItem,
				this.saveMenuItem,
				this.clearMenuItem
			});
			this.contextMenu.Name = "cmsLog";
			this.contextMenu.Size = new Size(173, 70);
			this.copyMenuItem.Name = "cmsLog_1";
			this.copyMenuItem.Size = new Size(172, 22);
			this.copyMenuItem.Text = "保存日志到剪切板";
			this.copyMenuItem.Click += new EventHandler(this.copyMenuItem_Click);
			this.saveMenuItem.Name = "cmsLog_2";
			this.saveMenuItem.Size = new Size(172, 22);
			this.saveMenuItem.Text = "保存日志到文件";
			this.saveMenuItem.Click += new EventHandler(this.saveMenuItem_Click);
			this.clearMenuItem.Name = "cmsLog_3";
			this.clearMenuItem.Size = new Size(172, 22);
			this.clearMenuItem.Text = "清理现有日志";
			this.clearMenuItem.Click += new EventHandler(this.clearMenuItem_Click);
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.logs);
			this.Name = "CtlLogBox";
			this.Size = new Size(245, 164);
			base.Load += new EventHandler(this.LogViewerControl_Load);
			this.contextMenu.ResumeLayout(false);
			base.ResumeLayout(false);
		}
		private void LogViewerControl_Load(object sender, EventArgs e)
		{
		}
		public string GetLogText()
		{
			string text = "";
			int count = this.logs.Items.Count;
			for (int i = 0; i < count; i++)
			{
				// Each row becomes "time\ttext\r\n". With no rows the result stays empty, which
				// the copy and save handlers treat as nothing to save.
				text = string.Concat(new string[]
				{
					text,
					this.logs.Items[i].SubItems[1].Text,
					"\t",
					this.logs.Items[i].SubItems[2].Text,
					"\r\n"
				});
			}
			return text;
		}
		public void ClearLog()
		{
			if (this.InvokeRequired)
			{
				// Runs the clear on the control's owning thread when called from another thread.
				this.Invoke(new MethodInvoker(this.ClearItems));
				return;
			}
			this.logs.Items.Clear();
		}
		private void ClearItems()
		{
			this.logs.Items.Clear();
		}
		public void AddLog(string text)
		{
			this.AddLogEntry(text, null, null, null);
		}
		public void AddLog(string text, string imageKey)
		{
			this.AddLogEntry(text, imageKey, null, null);
		}
		public void AddLog(string text, string imageKey, object foreColor)
		{
			this.AddLogEntry(text, imageKey, foreColor, null);
		}
		public void AddLogEntry(string text, string imageKey, object foreColor, object backColor)
		{
			this.TrimLog();
			if (imageKey == null)
			{
				imageKey = "a1";
			}
			if (foreColor == null)
			{
				foreColor = Color.DimGray;
			}
			ListViewItem item = new ListViewItem();
			// A new ListViewItem already holds one subitem for its own text, so the time lands at
			// index 1 and the message at index 2, matching GetLogText.
			ListViewItem.ListViewSubItem timeItem = new ListViewItem.ListViewSubItem(item, DateTime.Now.ToString("M-d HH:mm:ss"));
			ListViewItem.ListViewSubItem textItem = new ListViewItem.ListViewSubItem(item, text);
			item.ImageKey = imageKey;
			// foreColor and backColor must be boxed Color values, or these casts throw.
			item.ForeColor = (Color)foreColor;
			if (backColor != null)
			{
				item.BackColor = (Color)backColor;
			}
			item.SubItems.Add(timeItem);
			item.SubItems.Add(textItem);
			this.logs.Items.Add(item);
			item.EnsureVisible();
		}
		private void TrimLog()
		{
			// The check runs before the append. With defaults, 1000 rows grows to 1001; the next
			// add sees 1001, removes 300 to leave 701, then appends to reach 702.
			if (this.logs.Items.Count <= this.MaxLogEntries)
			{
				return;
			}
			for (int i = 0; i < this.TrimBatchSize; i++)
			{
				this.logs.Items.RemoveAt(0);
			}
		}
		private void logs_SizeChanged(object sender, EventArgs e)
		{
			// Column 2 fills the remaining width less 25 pixels: at width 245 that is 245 - (24 +
			// 100) - 25 = 96.
			this.logs.Columns[2].Width = this.logs.Width - (this.logs.Columns[0].Width + this.logs.Columns[1].Width) - 25;
		}
		private void copyMenuItem_Click(object sender, EventArgs e)
		{
			string text = this.GetLogText();
			if (text == "")
			{
				MessageBox.Show("当前没有任何日志内容可以被保存...");
				return;
			}
			Clipboard.SetText(text);
			MessageBox.Show("当前日志内容已经被保存到剪切板中...");
		}
		private void saveMenuItem_Click(object sender, EventArgs e)
		{
			if (this.GetLogText() == "")
			{
				MessageBox.Show("当前没有任何日志内容可以被保存...");
				return;
			}
			if (this.saveFileDialog.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			// The text is rebuilt after the dialog closes.
			File.WriteAllText(this.saveFileDialog.FileName, this.GetLogText());
		}
		private void clearMenuItem_Click(object sender, EventArgs e)
		{
			this.ClearLog();
		}
		private void logs_SelectedIndexChanged(object sender, EventArgs e)
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				// The image list and context menu were created with this container, so disposing
				// it releases them.
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		public int MaxLogEntries;
		public int TrimBatchSize;
		private IContainer components;
		private ListView logs;
		private ImageList imgs;
		private ColumnHeader iconColumn;
		private ColumnHeader timeColumn;
		private ColumnHeader logColumn;
		private SaveFileDialog saveFileDialog;
		private ToolStripMenuItem copyMenuItem;
		private ToolStripMenuItem saveMenuItem;
		private ToolStripMenuItem clearMenuItem;
		public ContextMenuStrip contextMenu;
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActivityLog;

namespace ReminderHistory
{
	internal partial class MessageHistoryForm : Form
	{
		internal MessageHistoryForm()
		{
			this.InitializeComponent();
		}

		internal void AddMessages(List<string[]> msgs)
		{
			for (int i = 0; i < msgs.Count; i++)
			{
				string[] msg = msgs[i];
				this.AddRow(msg);
			}
			if (this.logs.Items.Count > 0)
			{
				this.logs.Items[this.logs.Items.Count - 1].EnsureVisible();
			}
		}

		internal void AddRow(string[] values)
		{
			ListViewItem item = new ListViewItem();
			ListViewItem.ListViewSubItem timeItem = new ListViewItem.ListViewSubItem(item, values[0]);
			ListViewItem.ListViewSubItem messageItem = new ListViewItem.ListViewSubItem(item, values[1]);
			item.SubItems.Add(timeItem);
			item.SubItems.Add(messageItem);
			this.logs.Items.Add(item);
		}

		private void MessageHistoryForm_Load(object sender, EventArgs e)
		{
		}

		private void MessageHistoryForm_Resize(object sender, EventArgs e)
		{
			this.logs.Columns[2].Width = this.logs.Width - (this.logs.Columns[0].Width + this.logs.Columns[1].Width) - 20;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void logs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.logs.SelectedItems.Count > 0)
			{
				this.lInfo.Text = this.logs.SelectedItems[0].SubItems[2].Text;
			}
			else
			{
				this.lInfo.Text = "";
			}
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			new ReminderLog().LogMessage(SoftwareActivation.SoftwareCheck.CompanyName + "软件提醒您.", "这个是测试消息提醒,用于看效果.\r\n\r\n此消息窗口被鼠标拖动或被点击\r\n\r\n后将不自动消失.", false);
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
			this.btnClose = new Button();
			this.logs = new ListView();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageHistoryForm));
			this.colIcon = new ColumnHeader();
			this.colTime = new ColumnHeader();
			this.colMessage = new ColumnHeader();
			this.gbdef = new GroupBox();
			this.lInfo = new Label();
			this.btnTest = new Button();
			this.gbdef.SuspendLayout();
			this.SuspendLayout();
			this.btnClose.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnClose.Location = new Point(512, 20);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(86, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "关闭";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += this.btnClose_Click;
			this.logs.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.logs.Columns.AddRange(new ColumnHeader[]
			{
				this.colIcon,
				this.colTime,
				this.colMessage
			});
			this.logs.FullRowSelect = true;
			this.logs.GridLines = true;
			this.logs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.logs.Location = new Point(8, 8);
			this.logs.MultiSelect = false;
			this.logs.Name = "logs";
			this.logs.Size = new Size(616, 239);
			this.logs.TabIndex = 2;
			this.logs.UseCompatibleStateImageBehavior = false;
			this.logs.View = System.Windows.Forms.View.Details;
			this.logs.SelectedIndexChanged += this.logs_SelectedIndexChanged;
			this.colIcon.Text = "";
			this.colIcon.Width = 24;
			this.colTime.Text = "时间";
			this.colTime.Width = 150;
			this.colMessage.Text = "提醒消息";
			this.colMessage.Width = 300;
			this.gbdef.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.gbdef.Controls.Add(this.btnTest);
			this.gbdef.Controls.Add(this.lInfo);
			this.gbdef.Controls.Add(this.btnClose);
			this.gbdef.Location = new Point(8, 244);
			this.gbdef.Name = "gbdef";
			this.gbdef.Size = new Size(616, 56);
			this.gbdef.TabIndex = 3;
			this.gbdef.TabStop = false;
			this.btnTest.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnTest.Location = new Point(420, 20);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new Size(86, 23);
			this.btnTest.TabIndex = 3;
			this.btnTest.Text = "效果测试";
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += this.btnTest_Click;
			this.lInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.lInfo.Location = new Point(13, 14);
			this.lInfo.Name = "lInfo";
			this.lInfo.Size = new Size(403, 33);
			this.lInfo.TabIndex = 2;
			this.lInfo.Text = "...";
			this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(636, 303);
			base.Controls.Add(this.gbdef);
			base.Controls.Add(this.logs);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "frmMsgs";
			this.Text = "提醒消息历史记录";
			base.Load += this.MessageHistoryForm_Load;
			base.Resize += this.MessageHistoryForm_Resize;
			this.gbdef.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private IContainer components;

		private Button btnClose;

		private ListView logs;

		private ColumnHeader colIcon;

		private ColumnHeader colTime;

		private ColumnHeader colMessage;

		private GroupBox gbdef;

		private Label lInfo;

		private Button btnTest;
	}
}

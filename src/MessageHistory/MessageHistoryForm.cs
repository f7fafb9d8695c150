/*
 * A WinForms window that lists reminder messages in a three-column details view. The first column
 * is blank, the second holds each entry's first string (the time) and the third holds its second
 * string (the message). Callers fill it through AddMessages or AddMessageItem. Selecting a row
 * copies its message into the label below the list, resizing the window stretches the message
 * column, and a test button shows a sample popup.
 */
using AppGlobals;
using Notifications;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MessageHistory
{
    internal class MessageHistoryForm : Form
    {
        private IContainer components;

        private Button btnClose;

        private ListView lvwLogs;

        private ColumnHeader colBlank;

        private ColumnHeader colTime;

        private ColumnHeader colMessage;

        private GroupBox grpInfo;

        private Label lInfo;

        private Button btnTest;

        internal MessageHistoryForm()
        {
            this.InitializeComponent();
        }

        internal void AddMessages(List<string[]> msgs)
        {
            for (int i = 0; i < msgs.Count; i++)
            {
                string[] array = msgs[i];
                this.AddMessageItem(array);
            }
            if (this.lvwLogs.Items.Count > 0)
            {
                // Scrolls so the newest row is visible, and is skipped when the list is empty.
                this.lvwLogs.Items[this.lvwLogs.Items.Count - 1].EnsureVisible();
            }
        }

        internal void AddMessageItem(string[] p)
        {
            ListViewItem listViewItem = new ListViewItem();
            // The item's own text fills the blank column 0, so p[0] lands in the time column. p
            // needs at least two elements, and any extra ones are ignored.
            ListViewItem.ListViewSubItem value = new ListViewItem.ListViewSubItem(listViewItem, p[0]);
            ListViewItem.ListViewSubItem value2 = new ListViewItem.ListViewSubItem(listViewItem, p[1]);
            listViewItem.SubItems.Add(value);
            listViewItem.SubItems.Add(value2);
            this.lvwLogs.Items.Add(listViewItem);
        }

        private void frmMsgs_Load(object sender, EventArgs e)
        {
        }

        private void frmMsgs_Resize(object sender, EventArgs e)
        {
            // Gives the message column the leftover width minus a 20-pixel margin. For example,
            // 616 - 24 - 150 - 20 = 422.
            this.lvwLogs.Columns[2].Width = ((this.lvwLogs.Width - this.lvwLogs.Columns[0].Width) - this.lvwLogs.Columns[1].Width) - 20;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lvwLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvwLogs.SelectedItems.Count > 0)
            {
                // SubItems[2] is the message column, which holds p[1].
                this.lInfo.Text = this.lvwLogs.SelectedItems[0].SubItems[2].Text;
            }
            else
            {
                this.lInfo.Text = "";
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Shows a fixed sample reminder, titled with the company name from SoftwareCheck.
            new ReminderPopup().ShowMessage(SoftwareActivation.SoftwareCheck.CompanyName + "软件提醒您.", "这个是测试消息提醒,用于看效果.\r\n\r\n此消息窗口被鼠标拖动或被点击\r\n\r\n后将不自动消失.", false);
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MessageHistoryForm));
            this.btnClose = new Button();
            this.lvwLogs = new ListView();
            this.colBlank = new ColumnHeader();
            this.colTime = new ColumnHeader();
            this.colMessage = new ColumnHeader();
            this.grpInfo = new GroupBox();
            this.lInfo = new Label();
            this.btnTest = new Button();
            this.grpInfo.SuspendLayout();
            base.SuspendLayout();
            this.btnClose.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.btnClose.Location = new Point(512, 20);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(86, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += this.btnClose_Click;
            this.lvwLogs.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.lvwLogs.Columns.AddRange(new ColumnHeader[]
            {
                this.colBlank,
                this.colTime,
                this.colMessage
            });
            this.lvwLogs.FullRowSelect = true;
            this.lvwLogs.GridLines = true;
            this.lvwLogs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvwLogs.Location = new Point(8, 8);
            this.lvwLogs.MultiSelect = false;
            this.lvwLogs.Name = "logs";
            this.lvwLogs.Size = new Size(616, 239);
            this.lvwLogs.TabIndex = 2;
            this.lvwLogs.UseCompatibleStateImageBehavior = false;
            this.lvwLogs.View = View.Details;
            this.lvwLogs.SelectedIndexChanged += this.lvwLogs_SelectedIndexChanged;
            this.colBlank.Text = "";
            this.colBlank.Width = 24;
            this.colTime.Text = "时间";
            this.colTime.Width = 150;
            this.colMessage.Text = "提醒消息";
            this.colMessage.Width = 300;
            this.grpInfo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.grpInfo.Controls.Add(this.btnTest);
            this.grpInfo.Controls.Add(this.lInfo);
            this.grpInfo.Controls.Add(this.btnClose);
            this.grpInfo.Location = new Point(8, 244);
            this.grpInfo.Name = "gbdef";
            this.grpInfo.Size = new Size(616, 56);
            this.grpInfo.TabIndex = 3;
            this.grpInfo.TabStop = false;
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
            this.lInfo.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(636, 303);
            base.Controls.Add(this.grpInfo);
            base.Controls.Add(this.lvwLogs);
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "frmMsgs";
            this.Text = "提醒消息历史记录";
            base.Load += this.frmMsgs_Load;
            base.Resize += this.frmMsgs_Resize;
            this.grpInfo.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}

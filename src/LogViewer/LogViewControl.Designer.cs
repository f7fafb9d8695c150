using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Policy;
using System.Windows.Forms;

namespace LogViewer
{
    public partial class LogViewControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView logListView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ColumnHeader iconColumn;
        private System.Windows.Forms.ColumnHeader timeColumn;
        private System.Windows.Forms.ColumnHeader logColumn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        public System.Windows.Forms.ContextMenuStrip contextMenu;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewControl));
            this.components = new System.ComponentModel.Container();
            this.logListView = new System.Windows.Forms.ListView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iconColumn = new System.Windows.Forms.ColumnHeader();
            this.timeColumn = new System.Windows.Forms.ColumnHeader();
            this.logColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();

            this.Controls.Add(this.logListView);
            this.logListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.iconColumn,
            this.timeColumn,
            this.logColumn});
            this.logListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logListView.FullRowSelect = true;
            this.logListView.GridLines = true;
            this.logListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.logListView.Location = new System.Drawing.Point(0, 0);
            this.logListView.MultiSelect = false;
            this.logListView.Name = "logs";
            this.logListView.Size = new System.Drawing.Size(245, 164);
            this.logListView.SmallImageList = this.imageList;
            this.logListView.TabIndex = 0;
            this.logListView.UseCompatibleStateImageBehavior = false;
            this.logListView.View = System.Windows.Forms.View.Details;
            this.logListView.SelectedIndexChanged += new System.EventHandler(this.logListView_SelectedIndexChanged);
            this.logListView.SizeChanged += new System.EventHandler(this.logListView_SizeChanged);


            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardMenuItem,
            this.saveToFileMenuItem,
            this.clearMenuItem});
            this.contextMenu.Name = "cmsLog";
            this.contextMenu.Size = new System.Drawing.Size(173, 70);
            this.copyToClipboardMenuItem.Name = "cmsLog_1";
            this.copyToClipboardMenuItem.Size = new System.Drawing.Size(172, 22);
            this.copyToClipboardMenuItem.Text = "保存日志到剪切板";
            this.copyToClipboardMenuItem.Click += new System.EventHandler(this.copyToClipboardMenuItem_Click);
            this.saveToFileMenuItem.Name = "cmsLog_2";
            this.saveToFileMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveToFileMenuItem.Text = "保存日志到文件";
            this.saveToFileMenuItem.Click += new System.EventHandler(this.saveToFileMenuItem_Click);
            this.clearMenuItem.Name = "cmsLog_3";
            this.clearMenuItem.Size = new System.Drawing.Size(172, 22);
            this.clearMenuItem.Text = "清理现有日志";
            this.clearMenuItem.Click += new System.EventHandler(this.clearMenuItem_Click);
            this.iconColumn.Text = "";
            this.iconColumn.Width = 24;
            this.timeColumn.Text = "时间";
            this.timeColumn.Width = 100;
            this.logColumn.Text = "日志";
            this.logColumn.Width = 100;
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "a1");
            this.imageList.Images.SetKeyName(1, "a2");
            this.imageList.Images.SetKeyName(2, "a3");
            this.imageList.Images.SetKeyName(3, "b1");
            this.imageList.Images.SetKeyName(4, "b2");
            this.imageList.Images.SetKeyName(5, "b3");
            this.imageList.Images.SetKeyName(6, "b4");
            this.imageList.Images.SetKeyName(7, "c1");
            this.imageList.Images.SetKeyName(8, "c2");
            this.imageList.Images.SetKeyName(9, "c3");
            this.saveFileDialog.FileName = "日志.txt";
            this.saveFileDialog.Filter = "文本文件|*.txt";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Load += new System.EventHandler(this.LogViewControl_Load);
            this.Name = "CtlLogBox";
            this.Size = new System.Drawing.Size(245, 164);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void ClearListItems()
        {
            this.logListView.Items.Clear();
        }
    }
}

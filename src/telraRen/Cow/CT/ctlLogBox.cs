/*
 * A list-view log with icon, time and text columns that keeps its row count bounded and offers
 * copy, save and clear through a context menu. Each AddLog overload ends in the four-argument one,
 * which trims old rows, fills in defaults and appends a row scrolled into view. GetLogText turns
 * the rows back into text for the clipboard and file commands. ClearLog empties the list, going
 * through Invoke with ClearItems when called off the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;


namespace telraRen.Cow.CT
{
    #region UI组件, ctlLogBox 的摘要说明.
    public class ctlLogBox : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ListView logs;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ColumnHeader colIcon;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colLog;

        private System.Windows.Forms.SaveFileDialog saveLogDialog;
        /// <summary>
        /// Public, and not attached to any control inside this class.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip cmsLog;
        private System.Windows.Forms.ToolStripMenuItem cmsLog_1;
        private System.Windows.Forms.ToolStripMenuItem cmsLog_2;
        private System.Windows.Forms.ToolStripMenuItem cmsLog_3;

        /// <summary>
        /// With these defaults, the next add after the list reaches 1001 rows cuts it to 701, and
        /// that add then makes 702.
        /// </summary>
        public int MaxItems = 1000; //日志容量
        public int ItemsToRemove = 300;//项删除数

        public ctlLogBox()
        {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
        }

        private void ctlLogBox_Load(object sender, System.EventArgs e)
        {

        }

        #region 函数列表 ===========菜单命令  函数列表==================================

        /// <summary>
        /// Builds one line per row, with time and text joined by a tab and each line ended by CRLF.
        /// An empty list gives an empty string, which the menu handlers treat as nothing to save.
        /// </summary>
        public string GetLogText()
        {
            string returnstr = "";
            int lg = logs.Items.Count;
            for (int i = 0; i < lg; i++)
            {

                returnstr += logs.Items[i].SubItems[1].Text + "\t" + logs.Items[i].SubItems[2].Text + "\r\n";

            }
            return returnstr;
        }
        #endregion
        #region 日志清理 start ==========================================================
        public void ClearLog()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ClearItems));
                return;
            }

            logs.Items.Clear();
        }
        #endregion
        #region Add() start ==========================================================
        public void AddLog(string log)
        {
            AddLog(log, null, null, null);
        }


        public void AddLog(string log, string img)
        {
            AddLog(log, img, null, null);
        }

        public void AddLog(string log, string img, object bc)
        {
            AddLog(log, img, bc, null);
        }
        #endregion
        #region Add() upper ==========================================================
        /// <summary>
        /// img is a key in imageList and becomes a1 when null. bc and bg must be boxed Color values
        /// or the casts throw, and a null bg leaves the list's own background. Unlike ClearLog,
        /// this method does no Invoke, so it must run on the UI thread.
        /// </summary>
        public void AddLog(string log, string img, object bc, object bg)
		{
			// Trimming happens before the new row is added, so the list can reach MaxItems + 1 rows.
			TrimOldItems();

            if (img == null)
            {
                img = "a1";
            }


			if (bc == null)
			{
				bc = Color.DimGray;
			}
            ListViewItem item = new ListViewItem();

            // The timestamp carries no year, for example 3-7 14:05:09.
            ListViewItem.ListViewSubItem timeItem = new ListViewItem.ListViewSubItem(item, DateTime.Now.ToString("M-d HH:mm:ss"));
			ListViewItem.ListViewSubItem textItem = new ListViewItem.ListViewSubItem(item, log);

            if (img != null)
            {
                item.ImageKey = img;
            }

            if (bc != null)
            {
                item.ForeColor =(Color) bc;
            }

            if (bg != null)
            {
                item.BackColor = (Color)bg;
            }


            // Subitem 0 is the icon column, so time and text end up at indexes 1 and 2, the ones
            // GetLogText reads.
            item.SubItems.Add(timeItem);
            item.SubItems.Add(textItem);


            logs.Items.Add(item);

            //滚动准心
            item.EnsureVisible();
        }
        #endregion
        #region check upper ===========================================================
        private void TrimOldItems()
		{
			// Once the count passes MaxItems, the oldest ItemsToRemove rows are removed in one
			// batch, so removal never runs on every add; ItemsToRemove must not be larger than the
			// row count or RemoveAt(0) throws.
			if (logs.Items.Count > MaxItems)
			{
				for (int i = 0; i < ItemsToRemove; i++)							
				{					
					logs.Items.RemoveAt(0);					
				}
			}
		}
        #endregion


        #region 调整日志列宽
        private void logs_SizeChanged(object sender, System.EventArgs e)
        {
            // Column 2 takes the width left after the other two columns and a 25-pixel margin; at
            // the default 245 pixels that is 245 - (24 + 100) - 25 = 96.
            logs.Columns[2].Width = logs.Width-(logs.Columns[0].Width+logs.Columns[1].Width)-25;                   

        }
        #endregion

        #region 上下文菜单事件

        private void cmsLog_1_Click(object sender, System.EventArgs e)
        {
            string getinfo_str = GetLogText();

            if (getinfo_str != "")
            {
                Clipboard.SetText(getinfo_str);
                MessageBox.Show("当前日志内容已经被保存到剪切板中...");

            }
            else
            {
                MessageBox.Show("当前没有任何日志内容可以被保存...");

            }
        }

        private void cmsLog_2_Click(object sender, System.EventArgs e)
        {
            string getinfo_str = GetLogText();

            if (getinfo_str != "")
            {
               // Any result other than Cancel writes the file, replacing an existing one, and the
               // text is built again rather than taken from getinfo_str.
               DialogResult dr= saveLogDialog.ShowDialog() ;
                if (dr != DialogResult.Cancel)
                {
                    string f = saveLogDialog.FileName;
                    System.IO.File.WriteAllText(f, GetLogText());
                }    

            }
            else
            {
                MessageBox.Show("当前没有任何日志内容可以被保存...");

            }
        }

        private void cmsLog_3_Click(object sender, System.EventArgs e)
        {
            ClearLog();

        }
        #endregion 
        #region Windows.Forms 窗体设计器生成的代码
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlLogBox));
            this.logs = new System.Windows.Forms.ListView();
            this.colIcon = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colLog = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.saveLogDialog = new System.Windows.Forms.SaveFileDialog();
            this.cmsLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsLog_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLog_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLog_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // logs
            // 
            this.logs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIcon,
            this.colTime,
            this.colLog});
            this.logs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logs.FullRowSelect = true;
            this.logs.GridLines = true;
            this.logs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.logs.Location = new System.Drawing.Point(0, 0);
            this.logs.MultiSelect = false;
            this.logs.Name = "logs";
            this.logs.Size = new System.Drawing.Size(245, 164);
            this.logs.SmallImageList = this.imageList;
            this.logs.TabIndex = 0;
            this.logs.UseCompatibleStateImageBehavior = false;
            this.logs.View = System.Windows.Forms.View.Details;
            this.logs.SizeChanged += new System.EventHandler(this.logs_SizeChanged);
            // 
            // colIcon
            // 
            this.colIcon.Text = "";
            this.colIcon.Width = 24;
            // 
            // colTime
            // 
            this.colTime.Text = "时间";
            this.colTime.Width = 100;
            // 
            // colLog
            // 
            this.colLog.Text = "日志";
            this.colLog.Width = 100;
            // 
            // imageList
            // 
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
            // 
            // saveLogDialog
            // 
            this.saveLogDialog.FileName = "日志.txt";
            this.saveLogDialog.Filter = "文本文件|*.txt";
            // 
            // cmsLog
            // 
            this.cmsLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsLog_1,
            this.cmsLog_2,
            this.cmsLog_3});
            this.cmsLog.Name = "cmsLog";
            this.cmsLog.Size = new System.Drawing.Size(167, 70);
            // 
            // cmsLog_1
            // 
            this.cmsLog_1.Name = "cmsLog_1";
            this.cmsLog_1.Size = new System.Drawing.Size(166, 22);
            this.cmsLog_1.Text = "保存日志到剪切板";
            this.cmsLog_1.Click += new System.EventHandler(this.cmsLog_1_Click);
            // 
            // cmsLog_2
            // 
            this.cmsLog_2.Name = "cmsLog_2";
            this.cmsLog_2.Size = new System.Drawing.Size(166, 22);
            this.cmsLog_2.Text = "保存日志到文件";
            this.cmsLog_2.Click += new System.EventHandler(this.cmsLog_2_Click);
            // 
            // cmsLog_3
            // 
            this.cmsLog_3.Name = "cmsLog_3";
            this.cmsLog_3.Size = new System.Drawing.Size(166, 22);
            this.cmsLog_3.Text = "清理现有日志";
            this.cmsLog_3.Click += new System.EventHandler(this.cmsLog_3_Click);
            // 
            // ctlLogBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logs);
            this.Name = "ctlLogBox";
            this.Size = new System.Drawing.Size(245, 164);
            this.Load += new System.EventHandler(this.ctlLogBox_Load);
            this.cmsLog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region 函数动作列表 ================================================================================动作函数=======================================

        #region 日志清理 需要委托
        /// <summary>
        /// Target of the Invoke in ClearLog, so it runs on the UI thread.
        /// </summary>
        private void ClearItems()
        {
            logs.Items.Clear();
        }
        #endregion

        #endregion


    }
	#endregion


}

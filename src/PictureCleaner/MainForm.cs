/*
 * A WinForms window for a folder of images. It reads the folder path from the scraper's shared
 * options and groups files whose names begin with a year-month-day stamp into three groups: all,
 * week-old and month-old. For each group it shows the file count and the size. Each clear button
 * deletes one group and then recounts. Changing the folder (by browsing or resetting) always goes
 * through SavePath, which creates the folder, stores and saves the options, and recounts. The
 * three lists are filled only by RefreshStats, so a delete acts on the folder as it was at the
 * last refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace PictureCleaner
{
    public class MainForm : Form
    {
        /// <summary>
        /// Holds every file whose name parses as a date. The two lists below are subsets of it, and
        /// month-old is inside week-old because a month is at least 28 days.
        /// </summary>
        private List<FileInfo> allFiles;
        private List<FileInfo> monthOldFiles;
        private List<FileInfo> weekOldFiles;

        private IContainer components;

        private Button btnClearAll;

        private Button btnClearZhou;

        private Button btnClearYue;

        private Label lZhou;

        private Label lYue;

        private Label lAll;

        private TextBox txtPath;

        private Button btnOpen;

        private Label label1;

        private Button btnPath;

        private FolderBrowserDialog folderBrowserDialog1;

        private Button btnCancel;

        private Label label2;

        private Label label3;

        private Label label4;

        public MainForm()
        {
            allFiles = new List<FileInfo>();
            monthOldFiles = new List<FileInfo>();
            weekOldFiles = new List<FileInfo>();
            // The lists are created before the form is built, since the Load handler's
            // RefreshStats clears them at once.
            InitializeComponent();
        }

        private void SavePath(object sender, EventArgs e)
        {
            string defaultPath = SoftwareActivation.SoftwareCheck.DataPath + "Temp\\";
            string path = txtPath.Text.Trim();
            // An empty box means the default folder under the data path.
            if (path == "")
            {
                path = defaultPath;
            }
            path = Helpers.Assist.EnsureTrailingBackslash(path);
            // If the folder cannot be created, the default path is used instead and the user is
            // warned. The default path is not created here.
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
                path = defaultPath;
                MessageBox.Show("设置的图片搬家路径不存在,已经自动变更为默认路径。", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The shared option is set before SaveOptions so that the new path is the one
            // persisted.
            ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory = path;
            txtPath.Text = path;
            // Persists the shared options once the new path is set, and counts the new folder.
            ItemScraper.ListingScraper.SaveOptions();
            RefreshStats();
        }

        private void LoadPath()
        {
            txtPath.Text = ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Icon = SoftwareActivation.SoftwareCheck.AppIcon;
            LoadPath();
            RefreshStats();
        }

        private void RefreshStats()
        {
            allFiles.Clear();
            monthOldFiles.Clear();
            weekOldFiles.Clear();
            // A saved folder that no longer exists counts as empty.
            FileInfo[] files = Directory.Exists(ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory) ? new DirectoryInfo(ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory).GetFiles() : new FileInfo[0];
            DateTime now = System.DateTime.Now;
            for (int index = 0; index < files.Length; index++)
            {
                FileInfo file = files[index];
                // Substring(6, 2) needs at least 8 characters. A name whose first eight characters
                // are not a valid year, month and day throws, and the empty catch leaves that file
                // out of every count.
                if (file.Name.Length > 8)
                {
                    try
                    {
                        int year = Convert.ToInt32(file.Name.Substring(0, 4));
                        int month = Convert.ToInt32(file.Name.Substring(4, 2));
                        int day = Convert.ToInt32(file.Name.Substring(6, 2));
                        DateTime date = new DateTime(year, month, day);
                        allFiles.Add(file);
                        // The parsed date is midnight. For example, a file stamped on the 10th
                        // counts as week-old from just after midnight on the 17th, and as
                        // month-old from just after midnight on the 10th of the next month.
                        if (date.AddMonths(1) < now)
                        {
                            monthOldFiles.Add(file);
                        }
                        if (date.AddDays(7.0) < now)
                        {
                            weekOldFiles.Add(file);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // GetSizeInMb truncates, so a group under 1 MB shows 0.
            lAll.Text = "所有的图片数:" + allFiles.Count + " 容量:" + GetSizeInMb(allFiles) + "m";
            lZhou.Text = "一周前图片数:" + weekOldFiles.Count + " 容量:" + GetSizeInMb(weekOldFiles) + "m";
            lYue.Text = "一月前图片数:" + monthOldFiles.Count + " 容量:" + GetSizeInMb(monthOldFiles) + "m";
        }

        /// <summary>
        /// The list itself is not changed, so callers refresh afterwards to rebuild the lists and
        /// labels.
        /// </summary>
        private void DeleteFiles(List<FileInfo> fs)
        {
            // A file that cannot be deleted (read-only or in use) stays; the others are still deleted.
            foreach (System.IO.FileInfo file in fs)
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                }
            }
        }

        private long GetSizeInMb(List<FileInfo> fs)
        {
            long total = 0L;

            foreach (System.IO.FileInfo file in fs)
            {
                total += file.Length;
            }

            // Integer division truncates twice. For example, 3,000,000 bytes becomes 2929 KB,
            // which becomes 2 MB.
            return total / 1024 / 1024;
        }

        private void btnClearZhou_Click(object sender, EventArgs e)
        {
            // Files added since the last refresh are not deleted. The success message appears even
            // if some deletes failed silently.
            DeleteFiles(weekOldFiles);
            RefreshStats();
            MessageBox.Show("图片已经成功的清理完成......");
        }

        private void btnClearYue_Click(object sender, EventArgs e)
        {
            DeleteFiles(monthOldFiles);
            RefreshStats();
            MessageBox.Show("图片已经成功的清理完成......");
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            DeleteFiles(allFiles);
            RefreshStats();
            MessageBox.Show("图片已经成功的清理完成......");
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // If the folder is missing, nothing happens and no message is shown.
            if (Directory.Exists(ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory))
            {
                try
                {
                    System.Diagnostics.Process.Start("explorer.exe", ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory);
                }
                catch
                {
                }
            }
        }

        private void btnPath_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = ItemScraper.ListingScraper.SharedOptions.ImageMoveDirectory;
            // The dialog result is not checked. On Cancel, SelectedPath keeps the preset folder,
            // so SavePath simply re-saves the current path.
            folderBrowserDialog1.ShowDialog();
            if (folderBrowserDialog1.SelectedPath != "")
            {
                txtPath.Text = folderBrowserDialog1.SelectedPath;
                SavePath(null, null);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // SavePath reads the text box, so the default must be written there first.
            txtPath.Text = SoftwareActivation.SoftwareCheck.DataPath + "Temp\\";
            SavePath(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls, wires every button and the Load event, and makes the
        /// path box read-only. Because of that, the path changes only through the browse and reset
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            btnClearAll = new System.Windows.Forms.Button();
            btnClearZhou = new System.Windows.Forms.Button();
            btnClearYue = new System.Windows.Forms.Button();
            lZhou = new System.Windows.Forms.Label();
            lYue = new System.Windows.Forms.Label();
            lAll = new System.Windows.Forms.Label();
            txtPath = new System.Windows.Forms.TextBox();
            btnOpen = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            btnPath = new System.Windows.Forms.Button();
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            btnCancel = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            SuspendLayout();
            //
            // btnClearAll
            //
            btnClearAll.Location = new System.Drawing.Point(418, 129);
            btnClearAll.Name = "btnClearAll";
            btnClearAll.Size = new System.Drawing.Size(117, 23);
            btnClearAll.TabIndex = 1;
            btnClearAll.Text = "清理所有";
            btnClearAll.UseVisualStyleBackColor = true;
            btnClearAll.Click += btnClearAll_Click;
            //
            // btnClearZhou
            //
            btnClearZhou.Location = new System.Drawing.Point(418, 55);
            btnClearZhou.Name = "btnClearZhou";
            btnClearZhou.Size = new System.Drawing.Size(117, 23);
            btnClearZhou.TabIndex = 2;
            btnClearZhou.Text = "清理一周前的";
            btnClearZhou.UseVisualStyleBackColor = true;
            btnClearZhou.Click += btnClearZhou_Click;
            //
            // btnClearYue
            //
            btnClearYue.Location = new System.Drawing.Point(418, 93);
            btnClearYue.Name = "btnClearYue";
            btnClearYue.Size = new System.Drawing.Size(117, 23);
            btnClearYue.TabIndex = 3;
            btnClearYue.Text = "清理一个月前的";
            btnClearYue.UseVisualStyleBackColor = true;
            btnClearYue.Click += btnClearYue_Click;
            //
            // lZhou
            //
            lZhou.Location = new System.Drawing.Point(112, 55);
            lZhou.Name = "lZhou";
            lZhou.Size = new System.Drawing.Size(273, 14);
            lZhou.TabIndex = 4;
            lZhou.Text = "一周前图片:";
            lZhou.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lYue
            //
            lYue.Location = new System.Drawing.Point(112, 87);
            lYue.Name = "lYue";
            lYue.Size = new System.Drawing.Size(273, 17);
            lYue.TabIndex = 5;
            lYue.Text = "一月前图片:";
            lYue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lAll
            //
            lAll.Location = new System.Drawing.Point(112, 123);
            lAll.Name = "lAll";
            lAll.Size = new System.Drawing.Size(273, 17);
            lAll.TabIndex = 6;
            lAll.Text = "所有的图片:";
            lAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtPath
            //
            txtPath.Location = new System.Drawing.Point(114, 203);
            txtPath.Name = "txtPath";
            txtPath.ReadOnly = true;
            txtPath.Size = new System.Drawing.Size(386, 21);
            txtPath.TabIndex = 7;
            //
            // btnOpen
            //
            btnOpen.Location = new System.Drawing.Point(409, 241);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(117, 23);
            btnOpen.TabIndex = 8;
            btnOpen.Text = "打开文件夹";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += btnOpen_Click;
            //
            // label1
            //
            label1.Location = new System.Drawing.Point(112, 177);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(83, 12);
            label1.TabIndex = 6;
            label1.Text = "存放的目录:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnPath
            //
            btnPath.Location = new System.Drawing.Point(496, 202);
            btnPath.Name = "btnPath";
            btnPath.Size = new System.Drawing.Size(39, 23);
            btnPath.TabIndex = 9;
            btnPath.Text = "...";
            btnPath.UseVisualStyleBackColor = true;
            btnPath.Click += btnPath_Click;
            //
            // folderBrowserDialog1
            //
            folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            //
            // btnCancel
            //
            btnCancel.Location = new System.Drawing.Point(281, 241);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(104, 23);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "恢复默认值";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(98, 276);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(0, 12);
            label2.TabIndex = 11;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Enabled = false;
            label3.Location = new System.Drawing.Point(65, 339);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(515, 12);
            label3.TabIndex = 12;
            label3.Text = "宝贝描述图片存放目录中的图片一般不用管它,也不会有重名文件，当积累太多时清理一下即可。";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Enabled = false;
            label4.Location = new System.Drawing.Point(49, 307);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(557, 12);
            label4.TabIndex = 13;
            label4.Text = "宝贝描述图片存放目录的好处是：无论淘宝csv数据包移动到硬盘任何地方,都不用管描述图片存哪里了。";
            //
            // MainForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(670, 389);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(btnCancel);
            Controls.Add(btnPath);
            Controls.Add(btnOpen);
            Controls.Add(txtPath);
            Controls.Add(label1);
            Controls.Add(lAll);
            Controls.Add(lYue);
            Controls.Add(lZhou);
            Controls.Add(btnClearYue);
            Controls.Add(btnClearZhou);
            Controls.Add(btnClearAll);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSetHist";
            Text = "宝贝描述图片设置/整理";
            Load += MainForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

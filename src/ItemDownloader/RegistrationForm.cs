using System;
using System.Drawing;
using System.Windows.Forms;
using Configuration;
using ItemScraper;

namespace ItemDownloader
{
    /// <summary>
    /// 下载图片处理设置: edits the picture-processing options and saves them with the settings.
    /// </summary>
    public class RegistrationForm : Form
    {
        private CheckBox chkProcess = new CheckBox { Text = "下载的图片进行处理", Location = new Point(12, 12), AutoSize = true };
        private CheckBox chkWatermark = new CheckBox { Text = "加水印", Location = new Point(32, 38), AutoSize = true };
        private CheckBox chkFilterA = new CheckBox { Text = "滤镜一(灰度)", Location = new Point(32, 64), AutoSize = true };
        private CheckBox chkFilterB = new CheckBox { Text = "滤镜二(反色)", Location = new Point(32, 90), AutoSize = true };
        private NumericUpDown numCrop = new NumericUpDown { Location = new Point(160, 116), Width = 60, Maximum = 1000 };
        private NumericUpDown numCropBottom = new NumericUpDown { Location = new Point(160, 142), Width = 60, Maximum = 1000 };
        private CheckBox chkReencode = new CheckBox { Text = "重新压缩保存图片", Location = new Point(12, 174), AutoSize = true };
        private NumericUpDown numQuality = new NumericUpDown { Location = new Point(160, 200), Width = 60, Maximum = 100 };
        private Button btnSave = new Button { Text = "保存", Location = new Point(145, 236) };

        public RegistrationForm()
        {
            Text = "下载图片处理设置";
            Icon = SoftwareActivation.SoftwareCheck.AppIcon;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 272);
            Controls.Add(new Label { Text = "裁边(左、上、右)像素:", Location = new Point(32, 118), AutoSize = true });
            Controls.Add(new Label { Text = "裁边(下)像素:", Location = new Point(32, 144), AutoSize = true });
            Controls.Add(new Label { Text = "JPEG质量:", Location = new Point(32, 202), AutoSize = true });
            Controls.AddRange(new Control[] { chkProcess, chkWatermark, chkFilterA, chkFilterB, numCrop, numCropBottom, chkReencode, numQuality, btnSave });

            ConfigurationLoader options = ListingScraper.SharedOptions;
            chkProcess.Checked = options.Completed;
            chkWatermark.Checked = options.Cancelled;
            chkFilterA.Checked = options.Retried;
            chkFilterB.Checked = options.Locked;
            // Mono's NumericUpDown drops the first typed edit when its last update left the text as it
            // was (the shown 0); moving the values off it first makes the text really change.
            numCrop.Value = numCropBottom.Value = numCrop.Maximum;
            numCrop.Value = options.RetryCount;
            numCropBottom.Value = options.MaxRetries;
            chkReencode.Checked = options.FT7p5VxFIH;
            numQuality.Value = options.EMhpFmmMyQ;
            btnSave.Click += SaveOptions;
        }

        private void SaveOptions(object sender, EventArgs e)
        {
            ConfigurationLoader options = ListingScraper.SharedOptions;
            options.Completed = chkProcess.Checked;
            options.Cancelled = chkWatermark.Checked;
            options.Retried = chkFilterA.Checked;
            options.Locked = chkFilterB.Checked;
            options.RetryCount = (int)numCrop.Value;
            options.MaxRetries = (int)numCropBottom.Value;
            options.FT7p5VxFIH = chkReencode.Checked;
            options.EMhpFmmMyQ = (long)numQuality.Value;
            ListingScraper.SaveOptions();
            Close();
        }
    }
}

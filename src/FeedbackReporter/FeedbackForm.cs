/*
 * Shows a fixed-size dialog with a prompt and an editable text box, and posts the text to a
 * feedback service over HTTP. A caller first calls ShowErrorFeedback, which picks the title and
 * prompt by type and stores that type. Submitting sends the stored type in the query string, with
 * the trimmed text as the body, then closes the dialog whether or not a service address was found.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace FeedbackReporter
{
    public class FeedbackForm : Form
    {
        /// <summary>
        /// Set only by ShowErrorFeedback; it stays 0 if that was never called, and is sent as the
        /// type query parameter on submit.
        /// </summary>
        private int feedbackType;
        public FeedbackForm()
        {
            this.InitializeComponent();
        }
        public void ShowFeedbackPage(string title, string info, string text)
        {
            this.Text = title;
            lInfo.Text = info;
            txtRet.Text = text;
        }
        /// <summary>
        /// Types 2, -1 and 1 each choose a prompt; any other type leaves title, prompt and text
        /// unchanged but is still stored.
        /// </summary>
        public void ShowErrorFeedback(int type, string text)
        {
            string s = "";
            if (type == 2)
            {
                ShowFeedbackPage("新软件需求", "您需要什么软件而这些软件我们没有,您可以从这里提交开发商.\r\n\r\n这些建议我们会集中整理，如需求用户反馈的较多的软件，我们会优先开发。\r\n\r\n这种反馈是单向的,因为我们没有收集您的其他数据,不知道您是哪个客户.也无法与您联系。", text);
            }
            else if (type == -1)
            {
                s = "您当前软件在运行时出现了一个错误,以下是错误的详细信息.\r\n\r\n";
                s = s + "请您提交此错误给开发商,我们将分析这些提交的错误,对软件进行改进.";
                ShowFeedbackPage("错误反馈机制.", s, text);
            }
            else if (type == 1)
            {
                ShowFeedbackPage("本软件建议反馈", "本软件哪些地方不尽人意,或是您需要的某些功能,您可以从这里提交开发商.\r\n\r\n这些建议我们会集中整理,如某些功能需求用户反馈的较多,我们会优先开发。\r\n\r\n这种反馈是匿名的,没有收集您的其他数据.也无法与您联系。", text);
            }


            feedbackType = type;
            btnRet.Focus();
        }
        private void FeedbackForm_Load(object sender, EventArgs e)
        {
            // Runs on Load, so it appends to whatever title ShowErrorFeedback set before the form
            // was shown.
            this.Text = this.Text + " - " + SoftwareActivation.SoftwareCheck.ProductName;
        }
        private void btnNo_Click(object sender, EventArgs e)
        {//【不提交】
            this.Close();
        }
        private void btnRet_Click(object sender, EventArgs e)
        {//【提交】
            // The trimmed text is written back into the box, so input that is only whitespace
            // counts as empty and blocks submission.
            txtRet.Text = txtRet.Text.Trim();
            if (txtRet.Text == "")
            {
                MessageBox.Show("没有填写要提交的内容,请先填写内容.");
                return;
            }
            lRet.Visible = true;

            string s = SoftwareActivation.SoftwareCheck.ServiceUrl();
            // An empty address from SoftwareCheck is treated as no server, and nothing is sent.
            if (s != "")
            {
                Encoding encoding = Encoding.UTF8;
                string productName = Application.ProductName, productVersion = Application.ProductVersion, frameworkVersion = "Net4." + "5 CV", url = s + "soft_update.aspx?cz=ret&type=" + feedbackType + "&pname=" + productName + "&ver1=" + productVersion + "&ver2=" + frameworkVersion;
                // The text is percent-escaped so that characters such as & or = cannot split the
                // form body.
                string body = "text=" + System.Uri.EscapeDataString(txtRet.Text);
                new App.Http.HttpFetcher(encoding).Post(url, body);
                lRet.Text = "已经成功提交给了服务器.";
            }
            else
            {
                lRet.Text = "无法连接到服务器.";
            }
            lRet.Visible = false;
            this.Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FeedbackForm));
            this.txtRet = new System.Windows.Forms.TextBox();
            this.btnRet = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.lInfo = new System.Windows.Forms.Label();
            this.lRet = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtRet
            // 
            this.txtRet.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txtRet.Location = new System.Drawing.Point(15, 94);
            this.txtRet.Multiline = true;
            this.txtRet.Name = "txtRet";
            this.txtRet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRet.Size = new System.Drawing.Size(508, 170);
            this.txtRet.TabIndex = 0;
            // 
            // btnRet
            // 
            this.btnRet.Location = new System.Drawing.Point(232, 284);
            this.btnRet.Name = "btnRet";
            this.btnRet.Size = new System.Drawing.Size(241, 23);
            this.btnRet.TabIndex = 1;
            this.btnRet.Text = "提交此信息给软件开发商";
            this.btnRet.UseVisualStyleBackColor = true;
            this.btnRet.Click += new System.EventHandler(this.btnRet_Click);
            // 
            // btnNo
            // 
            this.btnNo.Location = new System.Drawing.Point(96, 284);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "不提交";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // lInfo
            // 
            this.lInfo.Location = new System.Drawing.Point(89, 9);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(456, 79);
            this.lInfo.TabIndex = 3;
            this.lInfo.Text = "........";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lRet
            // 
            this.lRet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lRet.Location = new System.Drawing.Point(144, 157);
            this.lRet.Name = "lRet";
            this.lRet.Size = new System.Drawing.Size(232, 36);
            this.lRet.TabIndex = 4;
            this.lRet.Text = "正在将信息提交给服务器....";
            this.lRet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lRet.Visible = false;
            // 
            // pbIcon
            // 
            this.pbIcon.Image = ((System.Drawing.Image)(resources.GetObject("pbIcon.Image")));
            this.pbIcon.Location = new System.Drawing.Point(19, 16);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(64, 64);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbIcon.TabIndex = 5;
            this.pbIcon.TabStop = false;
            // 
            // FeedbackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 329);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lRet);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnRet);
            this.Controls.Add(this.txtRet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RetuFm";
            this.Text = "RetuFm";
            this.Load += new System.EventHandler(this.FeedbackForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtRet;
        private System.Windows.Forms.Button btnRet;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Label lInfo;
        private System.Windows.Forms.Label lRet;
        private System.Windows.Forms.PictureBox pbIcon;
    }
}

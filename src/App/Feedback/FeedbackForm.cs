/*
 * Shows a fixed-size feedback dialog with a message and an editable text box, and posts the
 * trimmed text to a server. HandleFeedbackChoice chooses the title and message from a type code,
 * stores that code, and fills the form through ShowFeedbackPrompt. Submitting builds a URL from
 * the service address, the stored type and product data, posts the escaped text, then closes;
 * cancelling only closes.
 */
using App.Feedback;
using App.Http;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace App.Feedback
{
    public class FeedbackForm : System.Windows.Forms.Form
    {
        
        public FeedbackForm()
        {
            InitializeComponent();
        }
        

        
        
        public void ShowFeedbackPrompt(string title, string info, string text)
        {
            this.Text=title;
            lInfo.Text=info;
            txtRet.Text=text;
        }
        
        
        public void HandleFeedbackChoice(int type, string text)
        {
            feedbackType=type;
            // Only -1, 1 and 2 set the title, message and text; any other type is still stored and
            // sent on submit, but leaves the form's current contents unchanged.
            if (type == -1)
            {                
                String message="您当前软件在运行时出现了一个错误,以下是错误的详细信息.\r\n\r\n";
                message+="请您提交此错误给开发商,我们将分析这些提交的错误,对软件进行改进.";
                ShowFeedbackPrompt("错误反馈机制.",message,text);
            }
            
            if (type == 1)
            {
                ShowFeedbackPrompt("本软件建议反馈","本软件哪些地方不尽人意,或是您需要的某些功能,您可以从这里提交开发商.\r\n\r\n"
                +"这些建议我们会集中整理,如某些功能需求用户反馈的较多,我们会优先开发。\r\n\r\n"
                +"这种反馈是匿名的,没有收集您的其他数据.也无法与您联系。",text);
            }

            if (type == 2)
            {
                ShowFeedbackPrompt("新软件需求","您需要什么软件而这些软件我们没有,您可以从这里提交开发商.\r\n\r\n"
                +"这些建议我们会集中整理，如需求用户反馈的较多的软件，我们会优先开发。\r\n\r\n"
                +"这种反馈是单向的,因为我们没有收集您的其他数据,不知道您是哪个客户.也无法与您联系。",text);
            }
            
            // Clearing the selection stops the supplied text from showing as highlighted, and
            // focus goes to the submit button rather than the text box.
            this.txtRet.SelectionStart=0;
            this.txtRet.SelectionLength=0;
            this.btnRet.Focus();
        }
        
        
        /// <summary>
        /// Because this runs on Load, call HandleFeedbackChoice or ShowFeedbackPrompt before
        /// showing the form; a title set afterwards replaces the product-name suffix.
        /// </summary>
        private void FeedbackForm_Load(object sender, EventArgs e)
        {
            this.Text=this.Text+" - "+SoftwareActivation.SoftwareCheck.ProductName;
        }
        
        private void btnNo_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        private void btnRet_Click(object sender, EventArgs e)
        {
            txtRet.Text=txtRet.Text.Trim();
            
            // Whitespace-only input trims to empty, so the user gets a warning and the form stays
            // open for editing.
            if(txtRet.Text!="")
            {                                
                lRet.Visible=true;
                
                //这里开始向服务器发送一些特定数据.
                String serverUrl=SoftwareActivation.SoftwareCheck.ServiceUrl();
                
                if(serverUrl!="")
                {
                    String productName=Application.ProductName;
                    String productVersion=Application.ProductVersion;
                    String runtimeName="Net4.5 CV";
                    
                    String url=serverUrl+"soft_update.aspx?cz=ret&type="+feedbackType.ToString()+"&pname="+productName+"&ver1="+productVersion+"&ver2="+runtimeName;
                    
                    (new HttpFetcher(Encoding.UTF8)).Post(url, ("text="+Uri.EscapeDataString(txtRet.Text)));
                    
                    lRet.Text="已经成功提交给了服务器.";
                }
                else
                {
                    // An empty service address skips the post, and the form still closes below.
                    lRet.Text="无法连接到服务器.";
                }
            }
            else
            {
                MessageBox.Show("没有填写要提交的内容,请先填写内容.");
                return;
            }
            
            lRet.Visible=false;
            this.Close();
        }
        
        
        
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        
        
        private void InitializeComponent()
        {
            ComponentResourceManager resources=new ComponentResourceManager(typeof(FeedbackForm));
            
            this.txtRet=new TextBox();
            this.btnRet=new Button();
            this.btnNo=new Button();
            this.lInfo=new Label();
            this.lRet=new Label();
            this.pbIcon=new PictureBox();
            ((ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            //
            //txtRet
            //
            this.txtRet.ForeColor=Color.DimGray;
            this.txtRet.Location=new Point(31,97);
            this.txtRet.Multiline=true;
            this.txtRet.Name="txtRet";
            this.txtRet.ScrollBars=ScrollBars.Both;
            this.txtRet.Size=new Size(616,226);
            this.txtRet.TabIndex=0;
            //
            //btnRet
            //
            this.btnRet.Location=new Point(285,346);
            this.btnRet.Name="btnRet";
            this.btnRet.Size=new Size(241,23);
            this.btnRet.TabIndex=1;
            this.btnRet.Text="提交此信息给软件开发商";
            this.btnRet.UseVisualStyleBackColor=true;
            this.btnRet.Click+=new EventHandler(btnRet_Click);
            //
            //btnNo
            //
            this.btnNo.Location=new Point(149,346);
            this.btnNo.Name="btnNo";
            this.btnNo.Size=new Size(75,23);
            this.btnNo.TabIndex=2;
            this.btnNo.Text="不提交";
            this.btnNo.UseVisualStyleBackColor=true;
            this.btnNo.Click+=new EventHandler(btnNo_Click);
            //
            //lInfo
            //
            this.lInfo.Location=new Point(139,14);
            this.lInfo.Name="lInfo";
            this.lInfo.Size=new Size(493,70);
            this.lInfo.TabIndex=3;
            this.lInfo.Text="........";
            this.lInfo.TextAlign=ContentAlignment.MiddleCenter;
            //
            //lRet
            //
            this.lRet.BorderStyle=BorderStyle.FixedSingle;
            this.lRet.Location=new Point(182,181);
            this.lRet.Name="lRet";
            this.lRet.Size=new Size(307,50);
            this.lRet.TabIndex=4;
            this.lRet.Text="正在将信息提交给服务器....";
            this.lRet.TextAlign=ContentAlignment.MiddleCenter;
            this.lRet.Visible=false;
            //
            //pbIcon
            //
            this.pbIcon.Image=((Image)(resources.GetObject("pbIcon.Image")));
            this.pbIcon.Location=new Point(45,21);
            this.pbIcon.Name="pbIcon";
            this.pbIcon.Size=new Size(64,64);
            this.pbIcon.SizeMode=PictureBoxSizeMode.AutoSize;
            this.pbIcon.TabIndex=5;
            this.pbIcon.TabStop=false;
            //
            //RetuFm
            //
            this.AutoScaleDimensions=new SizeF(6f,12f);
            this.AutoScaleMode=AutoScaleMode.Font;
            this.ClientSize=new Size(687,392);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lRet);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnRet);
            this.Controls.Add(this.txtRet);
            this.FormBorderStyle=FormBorderStyle.FixedSingle;
            this.Icon=((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox=false;
            this.MinimizeBox=false;
            this.Name="RetuFm";
            this.Text="RetuFm";
            this.Load += new EventHandler(FeedbackForm_Load);
            ((ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        /// <summary>
        /// Stays 0 until HandleFeedbackChoice stores a type; it is read when the submit URL is
        /// built.
        /// </summary>
        private int feedbackType;
        private IContainer components;
        private TextBox txtRet;
        private Button btnRet;
        private Button btnNo;
        private Label lInfo;
        private Label lRet;
        private PictureBox pbIcon;
    }
}

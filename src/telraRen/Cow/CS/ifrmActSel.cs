/*
 * Offers two ways to activate the product: one button opens ActivateSerialForm and the other opens
 * ActivationForm, each as a modal dialog. On load, the product name is appended to the designer
 * title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using telraRen.Cob;

namespace telraRen.Cow.CS
{
    public class ifrmActSel : Form
    {
        private IContainer components;
        private Button btnSn;
        private Button btnTxz;
        private Label label1;

        public ifrmActSel()
        {
            this.InitializeComponent();
        }

        private void ifrmActSel_Load(object sender, EventArgs e)
        {
            this.Text += " - " + SoftwareActivation.SoftwareCheck.ProductName;
        }

        private void btnSn_Click(object sender, EventArgs e)
        {
            new global::Shop_EvleRen.ActivateSerialForm().ShowDialog();
        }

        private void btnTxz_Click(object sender, EventArgs e)
        {
            new Activation.ActivationForm().ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ifrmActSel));
            this.btnSn = new Button();
            this.btnTxz = new Button();
            this.label1 = new Label();
            this.SuspendLayout();

            this.btnSn.Image = (Image)(resources.GetObject("btnSn.Image"));
            this.btnSn.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSn.Location = new Point(197, 28);
            this.btnSn.Name = "btnSn";
            this.btnSn.Size = new Size(135, 49);
            this.btnSn.TabIndex = 0;
            this.btnSn.TabStop = false;
            this.btnSn.Text = "序列号方式";
            this.btnSn.UseVisualStyleBackColor = true;
            this.btnSn.Click += new EventHandler(this.btnSn_Click);

            this.btnTxz.Image = (Image)(resources.GetObject("btnTxz.Image"));
            this.btnTxz.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTxz.Location = new Point(38, 28);
            this.btnTxz.Name = "btnTxz";
            this.btnTxz.Size = new Size(139, 49);
            this.btnTxz.TabIndex = 0;
            this.btnTxz.TabStop = false;
            this.btnTxz.Text = " 通行证方式";
            this.btnTxz.UseVisualStyleBackColor = true;
            this.btnTxz.Click += new EventHandler(this.btnTxz_Click);

            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new Point(32, 105);
            this.label1.Name = "label1";
            this.label1.Size = new Size(311, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "推荐使用灵活多用的通行证方式.序列号只能一台电脑使用";

            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(375, 150);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnTxz);
            this.Controls.Add(this.btnSn);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ifrmActSel";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选择激活方式";
            this.Load += new EventHandler(this.ifrmActSel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows an on-screen keyboard of printable ASCII characters, and clicking the keys builds up a
 * masked, read-only value. On load, one label per character is created and wired to the mouse
 * handlers, and releasing a key appends its character. The space and clear buttons add a blank or
 * empty the value. Confirm copies the value into Result and sets Confirmed; cancel sets Confirmed
 * false with empty text, and both then close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SoftKeyboard
{
	public partial class VirtualKeyboardForm : Form
	{
		public InputResult Result;

		private IContainer components;

		private FlowLayoutPanel flpDef;

		private Button btnKong;

		private Button btnDel;

		private Button btnOk;

		private TextBox txtValue;

		private Button btnCancel;

		private Label lblTip;

		private void ctlKeyboard_Load(object sender, EventArgs e)
		{
			// The 94 labels cover character codes 33 through 126: index 0 gives '!' and index 93
			// gives '~'. Space is left to its own button.
			Label[] keys = new Label[94];
			for (int a = 0; a < keys.Length; a++)
			{
				keys[a] = new Label();
				keys[a].Text = Convert.ToChar(a + 33).ToString();
				keys[a].BorderStyle = BorderStyle.FixedSingle;
				keys[a].Margin = new Padding(5);
				keys[a].Padding = new Padding(5);
				keys[a].AutoSize = true;
				keys[a].MouseDown += new MouseEventHandler(this.Key_MouseDown);
				keys[a].MouseUp += new MouseEventHandler(this.Key_MouseUp);
				if (a + 33 >= 97 && a + 33 <= 122)
				{
					keys[a].BackColor = Color.FromArgb(211, 255, 211);
				}
				if (a + 33 >= 65 && a + 33 <= 90)
				{
					keys[a].BackColor = Color.FromArgb(211, 211, 255);
				}
				if (a + 33 >= 48 && a + 33 <= 57)
				{
					keys[a].BackColor = Color.FromArgb(255, 211, 211);
				}
				// A single '&' in a Label is taken as a mnemonic prefix and not shown, so this key
				// displays '&&'.
				if (a + 33 == 38)
				{
					keys[a].Text = "&&";
				}
				this.flpDef.Controls.Add(keys[a]);
			}
		}

		private void Key_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).BorderStyle = BorderStyle.Fixed3D;
		}

		private void Key_MouseUp(object sender, MouseEventArgs e)
		{
			Label label = (Label)sender;
			label.BorderStyle = BorderStyle.FixedSingle;
			// Turns the doubled display text back into one '&' so the value gets the real
			// character.
			if (label.Text == "&&")
			{
				this.txtValue.Text += "&";
				return;
			}
			this.txtValue.Text += label.Text;
		}

		private void btnDel_Click(object sender, EventArgs e)
		{
			this.txtValue.Text = "";
		}

		private void btnKong_Click(object sender, EventArgs e)
		{
			this.txtValue.Text += " ";
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Result.Confirmed = false;
			this.Result.Text = "";
			base.Close();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Result is written only here and in btnCancel_Click, each time just before the form
			// closes.
			this.Result.Confirmed = true;
			this.Result.Text = this.txtValue.Text;
			base.Close();
		}

		public VirtualKeyboardForm()
		{
			this.InitializeComponent();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VirtualKeyboardForm));
			this.flpDef = new FlowLayoutPanel();
			this.btnKong = new Button();
			this.btnDel = new Button();
			this.btnOk = new Button();
			this.txtValue = new TextBox();
			this.btnCancel = new Button();
			this.lblTip = new Label();
			base.SuspendLayout();
			this.flpDef.Location = new Point(12, 36);
			this.flpDef.Name = "flpDef";
			this.flpDef.Size = new Size(545, 215);
			this.flpDef.TabIndex = 0;
			this.btnOk.Location = new Point(471, 257);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(86, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "确定输入";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnDel.Location = new Point(480, 9);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new Size(75, 23);
			this.btnDel.TabIndex = 3;
			this.btnDel.Text = "清除重写";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.Click += new EventHandler(this.btnDel_Click);
			this.btnKong.Location = new Point(193, 257);
			this.btnKong.Name = "btnKong";
			this.btnKong.Size = new Size(208, 23);
			this.btnKong.TabIndex = 1;
			this.btnKong.Text = "空   格";
			this.btnKong.UseVisualStyleBackColor = true;
			this.btnKong.Click += new EventHandler(this.btnKong_Click);
			this.txtValue.Location = new Point(12, 10);
			this.txtValue.Name = "txtValue";
			this.txtValue.PasswordChar = '*';
			this.txtValue.ReadOnly = true;
			this.txtValue.Size = new Size(464, 21);
			this.txtValue.TabIndex = 10;
			this.txtValue.TabStop = false;
			this.btnCancel.Location = new Point(407, 257);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(58, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.lblTip.AutoSize = true;
			this.lblTip.Location = new Point(36, 261);
			this.lblTip.Name = "label1";
			this.lblTip.Size = new Size(137, 12);
			this.lblTip.TabIndex = 12;
			this.lblTip.Text = "提示：输入时注意大小写";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(567, 293);
			base.Controls.Add(this.lblTip);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.txtValue);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnDel);
			base.Controls.Add(this.btnKong);
			base.Controls.Add(this.flpDef);
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ctlKeyboard";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "安全软键盘";
			base.Load += new EventHandler(this.ctlKeyboard_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}

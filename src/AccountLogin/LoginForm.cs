using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using ActivationStatus;
using SoftwareActivation;
using Web.Http;

namespace AccountLogin
{
    /// <summary>
    /// Signs in to taobao through the given client, so the sign-in cookies stay in that client.
    /// </summary>
    public class LoginForm : Form
    {
        private HttpSession client;

        private TextBox txtUser;

        private TextBox txtPass;

        private Button btnLogin;

        public LoginForm(HttpSession client)
        {
            this.client = client;
            Label lblUser = new Label();
            Label lblPass = new Label();
            this.txtUser = new TextBox();
            this.txtPass = new TextBox();
            this.btnLogin = new Button();
            lblUser.Text = "账号:";
            lblUser.Location = new Point(20, 23);
            lblUser.Size = new Size(50, 20);
            lblPass.Text = "密码:";
            lblPass.Location = new Point(20, 53);
            lblPass.Size = new Size(50, 20);
            this.txtUser.Name = "txtUser";
            this.txtUser.Location = new Point(75, 20);
            this.txtUser.Size = new Size(200, 21);
            this.txtPass.Name = "txtPass";
            this.txtPass.Location = new Point(75, 50);
            this.txtPass.Size = new Size(200, 21);
            this.txtPass.PasswordChar = '*';
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Text = "登录";
            this.btnLogin.Location = new Point(185, 85);
            this.btnLogin.Size = new Size(90, 23);
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.Controls.Add(lblUser);
            this.Controls.Add(lblPass);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.btnLogin);
            this.AcceptButton = this.btnLogin;
            this.ClientSize = new Size(300, 125);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "登录淘宝";
            this.Load += new EventHandler(this.LoginForm_Load);
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.Icon = SoftwareCheck.AppIcon;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            string body = "TPL_username=" + HttpUtility.UrlEncode(this.txtUser.Text, this.client.Encoding) + "&TPL_password=" + HttpUtility.UrlEncode(this.txtPass.Text, this.client.Encoding);
            ActivationInfo reply = this.client.PostForm("https://login.taobao.com/member/login.jhtml", body);
            // A page that still asks for the password means the sign-in was refused.
            if (reply.k53uJmbdhq == 1 && reply.aEXuW0LsOg.IndexOf("name=\"TPL_password\"", StringComparison.OrdinalIgnoreCase) < 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            MessageBox.Show("登录失败,请检查账号和密码.", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}

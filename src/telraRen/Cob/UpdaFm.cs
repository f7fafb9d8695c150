/*
 * Checks for a newer build of the running application and hands over to a separate updater.
 * StartUpdateCheck stores the address and runs CheckUpdate on a foreground thread. That thread
 * fetches an XML reply, compares versions, writes the updater executable and a settings XML to the
 * data folder, launches the updater and exits the application. The worker reports messages through
 * SetInfo and sets finished on every way out, and closeTimer polls that flag every two seconds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using telraRen.Cob.Properties;
using System.Xml;
using Timer = System.Windows.Forms.Timer;

namespace telraRen.Cob
{
    public class UpdaFm : Form
    {
        /// <summary>
        /// Written by the worker thread and read by closeTimer_Tick on the UI thread; once it is
        /// true, the next tick stops the timer.
        /// </summary>
        private bool finished;
        private IContainer components;
        private Label lblInfo;
        private Timer closeTimer;
        private PictureBox pbIcon;
        private string updateUrl = "";

        /// <summary>
        /// When false, the form stays open after the check ends, leaving the last message on
        /// screen.
        /// </summary>
        public bool autoClose = true;

        public UpdaFm() { this.InitializeComponent(); }

        public void StartUpdateCheck(string title, string url, bool autoClose)
        {
            this.Text = title;
            this.updateUrl = url;
            this.autoClose = autoClose;
            // IsBackground false keeps the process alive until the check ends, even if every form
            // has closed.
            new Thread(new ThreadStart(this.CheckUpdate)) { Priority = ThreadPriority.Normal, IsBackground = false }.Start();
        }

        private void UpdaFm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Callable from any thread: on the UI thread it sets the label directly, otherwise it runs
        /// the same assignment through Invoke, which blocks the worker until the label is updated.
        /// </summary>
        private void SetInfo(string info)
        {
            MethodInvoker methodInvoker = null;
            {
                string s = info;
                if (!this.InvokeRequired) {
                        this.lblInfo.Text = s;
                        return;
                    }
                if (methodInvoker == null) {
                    methodInvoker = () => this.lblInfo.Text = s;
                    }
            }
            this.Invoke(methodInvoker);
        }

        private void CheckUpdate()
        {
            Web.Http.HttpSession client = new Web.Http.HttpSession(Encoding.UTF8);
            ActivationStatus.ActivationInfo response = client.Get(updateUrl);
            // A k53uJmbdhq of zero is reported as a connection failure; any other value goes on to
            // the reply text checks.
            if (response.k53uJmbdhq == 0) {
                SetInfo("网络问题,暂时无法连接到更新服务器...");
                finished = true;
                return;
            }
            if (response.aEXuW0LsOg == "no pname.") {
                SetInfo("没有此软件的更新信息...");
                finished = true;
                return;
            }
            // Any failure inside is swallowed, such as a missing xr or product node, a malformed
            // version or a file error. The label is then left unchanged and execution falls
            // through to set finished.
            try {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // reply.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(response.aEXuW0LsOg);
                XmlNode nodeLs = xmlDocument.GetElementsByTagName("xr")[0];
                XmlNode nodeEditor = nodeLs.SelectSingleNode(Application.ProductName);
                string _remoteVer = nodeEditor.SelectSingleNode("ver").InnerText;
                string _Txt = nodeEditor.SelectSingleNode("news").InnerText;
                string _Name = nodeEditor.SelectSingleNode("info").InnerText;
                // Version compares component by component, so a remote 1.2.10 is newer than a
                // local 1.2.9. A malformed version string throws and ends in the catch.
                if (!(new Version(_remoteVer) > new Version(Application.ProductVersion))) {
                    SetInfo("您已经是最新版本,不需要更新.");
                    finished = true;
                    return;
                }

                VersionHistory.VersionHistoryFormatter versionHelper = new VersionHistory.VersionHistoryFormatter();
                // The comparison above used the server's version; these edits only change what is
                // saved for the updater.
                nodeEditor.SelectSingleNode("name").InnerText = SoftwareActivation.SoftwareCheck.ProductName;
                if (SoftwareActivation.SoftwareCheck.OemVersion != "") {
                    nodeEditor.SelectSingleNode("ver").InnerText = versionHelper.ComputeNextVersion(_remoteVer,SoftwareActivation.SoftwareCheck.OemVersion);
                    nodeEditor.SelectSingleNode("hist").InnerText = versionHelper.FormatHistory(nodeEditor.SelectSingleNode("hist").InnerText, SoftwareActivation.SoftwareCheck.OemVersion);
                }

                // DataPath is joined with no separator, so it must already end in one.
                string _updatetmp = SoftwareActivation.SoftwareCheck.DataPath + "Soft_Update.exe";
                if (System.IO.File.Exists(_updatetmp)) {
                    File.Delete(_updatetmp);
                }

                FileStream _fs = new FileStream(_updatetmp, FileMode.Create, FileAccess.Write);

                BinaryWriter _bw = new BinaryWriter(_fs);
                _bw.Write(Resources.su);
                _bw.Close();
                _fs.Close();

                // The updater receives the install folder and this executable's path as extra
                // children of the xr node.
                XmlNode nodeLs1 = xmlDocument.CreateElement("path");
                nodeLs1.InnerText = SoftwareActivation.SoftwareCheck.InstallPath;
                nodeLs.AppendChild(nodeLs1);
                XmlNode nodeLs2 = xmlDocument.CreateElement("exec");
                nodeLs2.InnerText = Application.ExecutablePath;
                nodeLs.AppendChild(nodeLs2);

                string xmlFile = SoftwareActivation.SoftwareCheck.DataPath + "Soft_Update_" + DateTime.Now.Ticks.ToString() + ".xml";
                xmlDocument.Save(xmlFile);

                this.run_as(_updatetmp, "-run " + xmlFile);

                Application.Exit();
            } catch {
            }
            finished = true;
        }

        private void run_as(string fileName, string arguments)
        {
            Version OsVer = System.Environment.OSVersion.Version;
            // Systems with major version 5 or lower start the updater directly. Newer ones use
            // shell execute with the RunAs verb, which asks Windows for elevation.
            if (OsVer.Major <= 5) {
                System.Diagnostics.Process.Start(fileName, arguments);
                return;
            }
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = fileName;
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = true;
            startInfo.Verb = "RunAs";
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo = startInfo;
            process.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            if (!this.finished)
                return;
            this.closeTimer.Enabled = false;
            if (this.autoClose)
                this.Close();
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdaFm));
            this.lblInfo = new Label();
            this.closeTimer = new Timer(this.components);
            this.pbIcon = new PictureBox();
            ((ISupportInitialize)this.pbIcon).BeginInit();
            this.SuspendLayout();

            this.lblInfo.Location = new Point(82, 20);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(261, 26);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "正在连接更新服务器,检查是否有更新版本.";
            this.lblInfo.TextAlign = ContentAlignment.MiddleCenter;

            this.closeTimer.Enabled = true;
            this.closeTimer.Interval = 2000;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);

            this.pbIcon.Image = (Image)resources.GetObject("pbIcon.Image");
            this.pbIcon.Location = new Point(33, 10);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new Size(47, 46);
            this.pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbIcon.TabIndex = 1;
            this.pbIcon.TabStop = false;

            this.ClientSize = new Size(355, 68);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaFm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "检查更新";
            this.Load += new EventHandler(this.UpdaFm_Load);
            ((ISupportInitialize)this.pbIcon).EndInit();
            this.ResumeLayout(false);
        }
    }
}

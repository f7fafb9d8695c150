using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ActivationStatus;
using Web.Http;

namespace UpdateCheck
{
    /// <summary>
    /// Asks the service for the newest version (the cz=ver XML) on a worker thread and reports
    /// 1 + news (newer version), 0 + a note (up to date / unknown product) or -1 (no connection).
    /// </summary>
    public class UpdateDownloader
    {
        public delegate void ProgressHandler(int status, string message);

        public event ProgressHandler CheckCompleted;

        public void StartCheck(string url)
        {
            // The result is handed back on the caller's (UI) thread when it has one, because a
            // listener may open a window.
            SynchronizationContext context = SynchronizationContext.Current;
            Thread thread = new Thread(delegate ()
            {
                int status;
                string message = Check(url, out status);
                if (context != null)
                {
                    context.Post(delegate { Raise(status, message); }, null);
                }
                else
                {
                    Raise(status, message);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Raise(int status, string message)
        {
            ProgressHandler handler = CheckCompleted;
            if (handler != null)
            {
                handler(status, message);
            }
        }

        private static string Check(string url, out int status)
        {
            status = -1;
            ActivationInfo response = new HttpSession(Encoding.UTF8).Get(url);
            if (response.k53uJmbdhq == 0)
            {
                return "网络问题,暂时无法连接到更新服务器...";
            }
            status = 0;
            if (response.aEXuW0LsOg == "no pname.")
            {
                return "没有此软件的更新信息...";
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(response.aEXuW0LsOg);
                XmlNode product = xmlDocument.GetElementsByTagName("xr")[0].SelectSingleNode(Application.ProductName);
                if (!(new Version(product.SelectSingleNode("ver").InnerText) > new Version(Application.ProductVersion)))
                {
                    return "您已经是最新版本,不需要更新.";
                }
                status = 1;
                return product.SelectSingleNode("news").InnerText;
            }
            catch
            {
                return "没有此软件的更新信息...";
            }
        }
    }
}

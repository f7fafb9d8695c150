using System;
using System.Text;
using System.Windows.Forms;
using ActivationResponses;
using ActivationStatus;
using SoftwareActivation;
using Web.Http;

namespace ActivationServices
{
    /// <summary>
    /// The licence client: posts to the service's soft_service.aspx?cz=sn and reads the one-line
    /// reply "code|text|key".
    /// </summary>
    public class ActivationService
    {
        private string key;

        public ActivationService(string key)
        {
            this.key = key;
        }

        /// <summary>Validates the stored key (1 = valid).</summary>
        public ActivationInfo pn22OyHMaY()
        {
            ActivationReply reply = Send("op=check&key=" + Uri.EscapeDataString(key) + "&pn=" + Uri.EscapeDataString(Application.ProductName));
            ActivationInfo info = new ActivationInfo();
            info.k53uJmbdhq = reply.k53uJmbdhq;
            info.aEXuW0LsOg = reply.aEXuW0LsOg;
            return info;
        }

        /// <summary>Activates by account; serial activation sends ("key", serial).</summary>
        public ActivationReply HOU2MYSp7W(string user, string pass)
        {
            return Send("op=act&user=" + Uri.EscapeDataString(user) + "&pass=" + Uri.EscapeDataString(pass) + "&pn=" + Uri.EscapeDataString(Application.ProductName));
        }

        private static ActivationReply Send(string body)
        {
            ActivationReply reply = new ActivationReply();
            string baseUrl = SoftwareCheck.ServiceUrl();
            if (baseUrl == "")
            {
                reply.aEXuW0LsOg = "无法连接到服务器.";
                return reply;
            }
            ActivationInfo result = new HttpSession(Encoding.UTF8).PostForm(baseUrl + "soft_service.aspx?cz=sn", body);
            if (result.k53uJmbdhq != 1)
            {
                reply.aEXuW0LsOg = result.aEXuW0LsOg;
                return reply;
            }
            string[] parts = result.aEXuW0LsOg.Trim().Split('|');
            int code;
            int.TryParse(parts[0], out code);
            reply.k53uJmbdhq = code;
            reply.aEXuW0LsOg = parts.Length > 1 ? parts[1] : "";
            reply.Tq2uTH7tAL = parts.Length > 2 ? parts[2] : "";
            return reply;
        }
    }
}

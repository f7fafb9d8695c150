using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using ActivationStatus;
using Web.Http;

namespace telraRen.Cta
{
    /// <summary>
    /// The open-platform client: one form POST per call, the XML reply in aEXuW0LsOg.
    /// No app key or sign is sent: the project holds none.
    /// </summary>
    internal static class OpenPlatformClient
    {
        public static ActivationInfo Call(string method, List<string[]> parameters)
        {
            StringBuilder body = new StringBuilder();
            body.Append("method=").Append(HttpUtility.UrlEncode(method, Encoding.UTF8));
            body.Append("&format=xml&v=2.0&timestamp=").Append(HttpUtility.UrlEncode(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Encoding.UTF8));
            foreach (string[] parameter in parameters)
            {
                body.Append("&").Append(parameter[0]).Append("=").Append(HttpUtility.UrlEncode(parameter[1], Encoding.UTF8));
            }
            return new HttpSession(Encoding.UTF8).PostForm("http://gw.api.taobao.com/router/rest", body.ToString());
        }
    }
}

using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

namespace Web.Http
{
    public class HttpSession
    {
        public HttpSession()
        {
            // Encoding.Default is the machine's ANSI code page, so responses are decoded
            // differently on differently configured systems.
            this.Encoding = Encoding.Default;
            this.KeepAlive = true;
            this.Initialize();
        }

        public HttpSession(Encoding encoding)
        {
            this.Encoding = encoding;
            this.KeepAlive = true;
            this.Initialize();
        }

        private void Initialize()
        {
            // Holds at most 600 cookies in total and 40 per domain. Each cookie can be at most
            // 8192 bytes.
            this.CookieJar = new CookieContainer(600, 40, 8192);
            this.UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)";
            this.Timeout = 30000;
        }

        private void ApplySettings(HttpWebRequest request) { request.Timeout = this.Timeout;
            if (this.Referer != null) request.Referer = this.Referer;
            // When KeepAlive is false, the request keeps HttpWebRequest's own default.
            if (this.KeepAlive) request.KeepAlive = true;
            request.Accept = this.Accept;
            if (this.Proxy != null) request.Proxy = this.Proxy;
            request.CookieContainer = this.CookieJar;
            request.UserAgent = this.UserAgent;
            if (this.ContentType != null) request.ContentType = this.ContentType;
            // Each entry is read as a name at [0] and a value at [1], so it needs at least two
            // elements. Headers that HttpWebRequest reserves make Add throw.
            if (this.Headers != null) { foreach (string[] header in this.Headers) request.Headers.Add(header[0], header[1]); } }

        public ActivationStatus.ActivationInfo Head(string url)
        {
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "HEAD";
                this.ApplySettings(httpWebRequest);
                // A HEAD response has no body, so the text read here is normally empty. Success is
                // judged by k53uJmbdhq alone. The reader is closed, or the reply keeps a connection busy.
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream(), this.Encoding))
                {
                    result.aEXuW0LsOg = streamReader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                result.k53uJmbdhq = 0;
                // Any failure, including an HTTP error status thrown as WebException, sets
                // k53uJmbdhq to 0 and turns the message into text.
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }

        public void ReadSessionCookie(string url)
        {
            url = this.GetOrigin(url);
            System.Net.CookieCollection cookies = this.CookieJar.GetCookies(new Uri(url));
            // Stores a copy of "cookie2" for RestoreCookies, or null if that cookie is absent.
            // Only CommentUri, Expires, Domain, Name and Value are copied, so Path, Secure and
            // HttpOnly take Cookie defaults.
            this.savedCookie = this.CloneCookie(cookies["cookie2"]);
        }

        public void RestoreCookies(string url)
        {
            url = this.GetOrigin(url);
            System.Net.Cookie cookie = this.CookieJar.GetCookies(new Uri(url))["publishItemObj"];
            if (cookie == null)
            {
                return;
            }
            // Moves the expiry of "publishItemObj" ten days into the past so it counts as expired.
            // Only then is the saved "cookie2" added back. If there is no "publishItemObj" cookie,
            // nothing is restored.
            cookie.Expires = DateTime.Now.AddDays(-10.0);
            if (this.savedCookie != null)
            {
                this.CookieJar.Add(this.savedCookie);
            }
        }

        private Cookie CloneCookie(System.Net.Cookie cookie)
        {
            if (cookie == null)
            {
                return cookie;
            }
            return new Cookie
            {
                CommentUri = cookie.CommentUri,
                Expires = cookie.Expires,
                Domain = cookie.Domain,
                Name = cookie.Name,
                Value = cookie.Value
            };
        }

        private string GetOrigin(string url)
        {
            Uri uri = new Uri(url);
            string text = uri.Scheme + "://" + uri.Host;
            if (uri.Port != 80 && uri.Port != 443)
            {
                text = text + ":" + uri.Port;
            }
            return text;
        }

        public ActivationStatus.ActivationInfo Get(string url)
        {
            // With PersistCookies set, the cookie swap runs before every GET, POST and download,
            // but not before HEAD.
            if (this.PersistCookies)
            {
                this.RestoreCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "GET";
                this.ApplySettings(httpWebRequest);
                // The response is closed once read, or it keeps one of the host's two connections busy.
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream(), this.Encoding))
                {
                    result.aEXuW0LsOg = streamReader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }

        public ActivationStatus.ActivationInfo PostForm(string url, string data)
        {
            if (this.PersistCookies)
            {
                this.RestoreCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            // The form body is encoded with the session Encoding, so data must already be URL-encoded
            // for that charset.
            byte[] bytes = this.Encoding.GetBytes(data);
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                // This is set before ApplySettings, so a non-null ContentType property replaces it.
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                this.ApplySettings(httpWebRequest);
                System.IO.Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                // The response is closed so its connection goes back to the pool; on Mono an unclosed
                // POST reply keeps it, and after a few calls to one host the next one times out.
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    result.aEXuW0LsOg = new System.IO.StreamReader(response.GetResponseStream(), this.Encoding).ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }

        public ActivationResponses.ActivationReply PostMultipart(string url, byte[] data)
        {
            if (this.PersistCookies)
            {
                this.RestoreCookies(url);
            }
            ActivationResponses.ActivationReply reply = new ActivationResponses.ActivationReply();
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                // The boundary is fixed, so the caller's body bytes must already be framed with this
                // exact boundary. ContentLength is the full byte count of data.
                httpWebRequest.ContentType = "multipart/form-data; boundary=---------------------------7d82af228002fc";
                httpWebRequest.ContentLength = data.Length;
                this.ApplySettings(httpWebRequest);
                System.IO.Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                // The response is closed once read, or it keeps one of the host's two connections busy.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    System.IO.StreamReader streamReader = new System.IO.StreamReader(httpWebResponse.GetResponseStream(), this.Encoding);
                    // ResponseUri is the address that finally answered, which may be a redirect target
                    // rather than url.
                    reply.Tq2uTH7tAL = httpWebResponse.ResponseUri.ToString();
                    reply.aEXuW0LsOg = streamReader.ReadToEnd();
                }
                reply.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                reply.k53uJmbdhq = 0;
                reply.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return reply;
        }

        /// <summary>
        /// No error is reported from here. On failure the stream holds whatever arrived before it,
        /// possibly nothing. The stream is returned positioned at its end, so callers reset
        /// Position before reading it.
        /// </summary>
        public System.IO.MemoryStream DownloadBytes(string url)
        {
            if (this.PersistCookies)
            {
                this.RestoreCookies(url);
            }
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Timeout = this.Timeout;
                this.ApplySettings(httpWebRequest);
                // The response stream is closed even when a read fails, so its connection is let go.
                using (System.IO.Stream responseStream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream())
                {
                    // Copies the response in 10240-byte chunks until Read returns 0.
                    byte[] array = new byte[10240];
                    int num = responseStream.Read(array, 0, array.Length);
                    while (num > 0)
                    {
                        memoryStream.Write(array, 0, num);
                        num = responseStream.Read(array, 0, array.Length);
                    }
                }
            }
            catch
            {
            }
            return memoryStream;
        }

        public ActivationStatus.ActivationInfo DownloadFile(string url, string filePath)
        {
            if (this.PersistCookies)
            {
                this.RestoreCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            try
            {
                // Any existing file is removed before the request. A failed download therefore
                // leaves no file or a partial one, never the old contents.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                this.ApplySettings(httpWebRequest);
                // Both streams are closed even when the file can't be written or a read fails, so the
                // file is let go and so is the connection.
                using (System.IO.Stream stream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream())
                using (System.IO.Stream stream2 = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                {
                    byte[] array = new byte[10240];
                    int num = stream.Read(array, 0, array.Length);
                    while (num > 0)
                    {
                        stream2.Write(array, 0, num);
                        num = stream.Read(array, 0, array.Length);
                    }
                }
                result.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                // This prefix uses a full-width colon, unlike the other methods, so callers that
                // match the error prefix see two forms.
                result.aEXuW0LsOg = "错误：" + ex.Message;
            }
            return result;
        }

        public string UserAgent;

        public int Timeout;

        public Encoding Encoding;

        public System.Net.CookieContainer CookieJar;

        public System.Net.WebProxy Proxy;

        public string Referer;

        public string Accept;

        public bool KeepAlive;

        public string ContentType;

        public List<string[]> Headers;

        public bool PersistCookies;

        private System.Net.Cookie savedCookie;
    }
}

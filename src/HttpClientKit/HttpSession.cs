/*
 * Sends HTTP HEAD, GET and POST requests and downloads reply bodies to memory or to a file,
 * building every request from one set of settings held in the session's public fields. Each
 * request method may first run the cookie step, then creates an HttpWebRequest, sets its verb and
 * any fixed content type, and applies the shared settings through ConfigureRequest before sending.
 * All requests share one CookieContainer, so cookies set by one reply go out with later requests
 * to the same site. LoadCookie has to run before SyncCookies for a saved cookie to be put back.
 * Text replies come back in ActivationInfo or ActivationReply objects: k53uJmbdhq is set to 1 on
 * success, and the body or an error text goes in aEXuW0LsOg.
 */
namespace HttpClientKit
{
    public class HttpSession
    {
        /// <summary>
        /// Request对象的useragent的值
        /// </summary>
        public string UserAgent;
        /// <summary>
        /// 默认Timeout时间
        /// </summary>
        public int Timeout;
        /// <summary>
        /// 页面中的字符编码
        /// </summary>
        public System.Text.Encoding TextEncoding;
        /// <summary>
        /// 存贮Cookie
        /// </summary>
        public System.Net.CookieContainer CookieJar;
        /// <summary>
        /// Web代理服务器
        /// </summary>
        public System.Net.WebProxy Proxy;
        /// <summary>
        /// HTTP请求的Referer 
        /// </summary>
        public string Referer;
        /// <summary>
        /// Accept
        /// </summary>
        public string Accept;
        /// <summary>
        /// 是否开启KeepAlive true(开启)/false(关闭)
        /// </summary>
        public bool KeepAlive;
        /// <summary>
        /// HTTP请求的Content-Type
        /// </summary>
        public string ContentType;
        /// <summary>
        /// HTTP请求的自定义header
        /// </summary>
        public System.Collections.Generic.List<string[]> Headers;
        /// <summary>
        /// 请求前是否同步Cookie
        /// </summary>
        public bool UseCookies;

        /// <summary>
        /// Copy of the cookie named cookie2, taken by LoadCookie and added back by SyncCookies;
        /// null until LoadCookie runs, or when no such cookie was found.
        /// </summary>
        private System.Net.Cookie savedCookie;

    #region 构造函数public
        /// <summary>
        /// Only KeepAlive and TextEncoding are set here, and the rest in InitDefaults. Proxy,
        /// Referer, Accept, ContentType and Headers stay null, and UseCookies stays false, so no
        /// request runs SyncCookies until a caller turns it on.
        /// </summary>
        public HttpSession()
        {
            KeepAlive = true;
            TextEncoding = System.Text.Encoding.Default;
            InitDefaults();
        }

        private void InitDefaults()
        {
            // In milliseconds, so each request waits up to 30 seconds; ConfigureRequest copies it
            // onto every request.
            Timeout = 30000;
            // Holds at most 600 cookies in all and 40 per domain, each up to 8192 bytes; past
            // these limits the container drops cookies.
            CookieJar = new System.Net.CookieContainer(600, 40, 8192);
            UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)";
        }
    #endregion

    #region 私有方法private
        /// <summary>
        /// Copies the shared settings onto a request after the caller has set its method and any
        /// content type, so a non-null ContentType field replaces the type the POST methods set.
        /// Null Proxy, Referer and ContentType leave the request's own values, but Accept is copied
        /// even when null.
        /// </summary>
        private void ConfigureRequest(System.Net.HttpWebRequest request)
        {
            request.Timeout = Timeout;
            request.CookieContainer = CookieJar;
            request.UserAgent = UserAgent;
            request.Accept = Accept;
            if (Proxy != null)
            {
                request.Proxy = Proxy;
            }
            if (Referer != null)
            {
                request.Referer = Referer;
            }
            // A false KeepAlive leaves the request's own default instead of turning keep-alive
            // off.
            if (KeepAlive)
            {
                request.KeepAlive = true;
            }
            if (ContentType != null)
            {
                request.ContentType = ContentType;
            }
            if (Headers == null)
            {
                return;
            }
            // Each entry is read as a name at index 0 and a value at index 1, so a shorter array
            // throws. Headers that HttpWebRequest sets through properties, such as User-Agent, are
            // rejected by Add. Apart from the two download methods, callers run this outside their
            // try, so these errors reach the caller.
            foreach (string[] header in Headers)
            {
                request.Headers.Add(header[0], header[1]);
            }
        }
    #endregion

    #region HEAD方式请求public
        /// <summary>
        /// GetResponse throws for error statuses and network faults, so k53uJmbdhq becomes 0 and
        /// aEXuW0LsOg holds the 错误 prefix plus the message. An invalid URL throws from Create
        /// before the try and is not caught.
        /// </summary>
        public ActivationStatus.ActivationInfo RequestHead(string url)
        {
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = "HEAD";
            ConfigureRequest(request);
            try
            {
                // HEAD responses carry no body, so the text read here is normally empty; only the
                // success value is informative. The reader is closed so the connection goes back to the pool.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream(), TextEncoding))
                {
                    result.aEXuW0LsOg = reader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (System.Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }
    #endregion

    #region Cookie管理public
        /// <summary>
        /// Looks up cookies for the site root only, then keeps a detached copy of the one named
        /// cookie2, or null if the lookup returns none.
        /// </summary>
        public void LoadCookie(string url)
        {
            url = GetBaseUrl(url);
            System.Net.CookieCollection cookies = CookieJar.GetCookies(new System.Uri(url));
            savedCookie = CloneCookie(cookies["cookie2"]);
        }

        /// <summary>
        /// Acts only when the site root has a cookie named publishItemObj: it moves that cookie's
        /// expiry ten days back and then adds the copy kept by LoadCookie. With no publishItemObj
        /// cookie, the saved copy is not added. Add throws if the copy has an empty Domain.
        /// </summary>
        public void SyncCookies(string url)
        {
            url = GetBaseUrl(url);
            System.Net.Cookie cookie = CookieJar.GetCookies(new System.Uri(url))["publishItemObj"];
            if (cookie == null)
            {
                return;
            }
            cookie.Expires = System.DateTime.Now.AddDays(-10);
            if (savedCookie != null)
            {
                CookieJar.Add(savedCookie);
            }
        }

        /// <summary>
        /// Copies only CommentUri, Expires, Domain, Name and Value, so the copy keeps the default
        /// Path, Secure and HttpOnly values. A null source yields null.
        /// </summary>
        private System.Net.Cookie CloneCookie(System.Net.Cookie source)
        {
            if (source == null)
            {
                return source;
            }
            System.Net.Cookie copy = new System.Net.Cookie();
            copy.CommentUri = source.CommentUri;
            copy.Expires = source.Expires;
            copy.Domain = source.Domain;
            copy.Name = source.Name;
            copy.Value = source.Value;
            return copy;
        }

        private string GetBaseUrl(string url)
        {
            System.Uri uri = new System.Uri(url);
            string result = uri.Scheme + "://" + uri.Host;
            if (uri.Port != 80 && uri.Port != 443)
            {
                result = result + ":" + uri.Port;
            }
            return result;
        }
    #endregion

    #region GET方式请求public
        /// <summary>
        /// The cookie step runs before the request is built, so it can change which cookies this
        /// request sends. The body is decoded with TextEncoding whatever charset the reply
        /// declares.
        /// </summary>
        public ActivationStatus.ActivationInfo RequestGet(string url)
        {
            if (UseCookies)
            {
                SyncCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = "GET";
            ConfigureRequest(request);
            try
            {
                // The reader is closed once read, or the reply keeps one of the host's two connections.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream(), TextEncoding))
                {
                    result.aEXuW0LsOg = reader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (System.Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }
    #endregion

    #region POST方式请求-POST字符串public
        /// <summary>
        /// data is encoded with TextEncoding and sent as is, so it must already be URL-encoded form
        /// text; a null data throws before the try.
        /// </summary>
        public ActivationStatus.ActivationInfo PostForm(string url, string data)
        {
            if (UseCookies)
            {
                SyncCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            byte[] bytes = TextEncoding.GetBytes(data);
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            ConfigureRequest(request);
            try
            {
                System.IO.Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                // The reader is closed once read, or the reply keeps one of the host's two connections.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream(), TextEncoding))
                {
                    result.aEXuW0LsOg = reader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (System.Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }
    #endregion

    #region POST方式请求-POSTbyte[]public
        /// <summary>
        /// data must be a complete multipart body built with the fixed boundary named in the
        /// content type below, because the bytes are sent unchanged. ContentLength comes from
        /// data.Length, so a null array throws before the try.
        /// </summary>
        public ActivationResponses.ActivationReply PostMultipart(string url, byte[] data)
        {
            if (UseCookies)
            {
                SyncCookies(url);
            }
            ActivationResponses.ActivationReply result = new ActivationResponses.ActivationReply();
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=---------------------------7d82af228002fc";
            request.ContentLength = data.Length;
            ConfigureRequest(request);
            try
            {
                System.IO.Stream requestStream = request.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                // The response is closed once read, or it keeps one of the host's two connections.
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
                {
                    System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream(), TextEncoding);
                    // ResponseUri is the address that finally answered, which differs from url
                    // when the server redirected.
                    result.Tq2uTH7tAL = response.ResponseUri.ToString();
                    result.aEXuW0LsOg = reader.ReadToEnd();
                }
                result.k53uJmbdhq = 1;
            }
            catch (System.Exception ex)
            {
                result.k53uJmbdhq = 0;
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            return result;
        }
    #endregion

    #region 下载数据流public
        /// <summary>
        /// Copies the body in 10240-byte chunks into a new MemoryStream and returns it whether or
        /// not the request succeeded, so after a failure it holds only the bytes copied so far, or
        /// none. After the writes its Position is at the end, so a caller must seek to 0 before
        /// reading.
        /// </summary>
        public System.IO.MemoryStream DownloadBytes(string url)
        {
            if (UseCookies)
            {
                SyncCookies(url);
            }
            System.IO.MemoryStream memory = new System.IO.MemoryStream();
            try
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Timeout = Timeout;
                ConfigureRequest(request);
                // The response stream is closed even when a read fails, so its connection is let go.
                using (System.IO.Stream responseStream = request.GetResponse().GetResponseStream())
                {
                    byte[] buffer = new byte[10240];
                    int count = responseStream.Read(buffer, 0, buffer.Length);
                    while (count > 0)
                    {
                        memory.Write(buffer, 0, count);
                        count = responseStream.Read(buffer, 0, buffer.Length);
                    }
                }
            }
            catch
            {
            }
            return memory;
        }
    #endregion

    #region 下载文件public
        /// <summary>
        /// Deletes any existing file at filePath before sending, so a failed request leaves no file
        /// there, while a failed read can leave a partial one. k53uJmbdhq is set only after the
        /// whole body is written; on any error, including a failed delete, aEXuW0LsOg gets the
        /// message.
        /// </summary>
        public ActivationStatus.ActivationInfo DownloadFile(string url, string filePath)
        {
            if (UseCookies)
            {
                SyncCookies(url);
            }
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            try
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                ConfigureRequest(request);
                // Both streams are closed even when the file can't be written or a read fails, so the
                // file is let go and so is the connection.
                using (System.IO.Stream responseStream = ((System.Net.HttpWebResponse)request.GetResponse()).GetResponseStream())
                using (System.IO.Stream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                {
                    byte[] buffer = new byte[10240];
                    int count = responseStream.Read(buffer, 0, buffer.Length);
                    while (count > 0)
                    {
                        fileStream.Write(buffer, 0, count);
                        count = responseStream.Read(buffer, 0, buffer.Length);
                    }
                }
                result.k53uJmbdhq = 1;
            }
            catch (System.Exception ex)
            {
                result.aEXuW0LsOg = "错误：" + ex.Message;
            }
            return result;
        }
    #endregion
    }
}

/*
 * Downloads the text of a URL by GET or by form-encoded POST, and returns the outcome in an
 * ActivationStatus.ActivationInfo instead of throwing from the read. The public fields hold
 * settings that each call reads again: timeout, user agent, an optional proxy and an optional
 * forced encoding. On success a call puts the body text in aEXuW0LsOg and sets k53uJmbdhq to 1.
 * Otherwise k53uJmbdhq stays 0 and aEXuW0LsOg holds error text or stays empty. Both methods pick
 * the decoding encoding by the same rule.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace App.Http
{
    /// <summary>
    /// 一个访问 HTTP 的类
    /// </summary>
    public class HttpFetcher
    {
        #region 字段

        /// <summary>
        /// 网页的编码格式
        /// </summary>
        public Encoding PageEncoding;

        /// <summary>
        /// 请求超时时间（毫秒）。
        /// </summary>
        public int Timeout;

        /// <summary>
        /// 要使用的 UserAgent。
        /// </summary>
        public string UserAgent;

        /// <summary>
        /// 使用的代理的域名或IP地址
        /// </summary>
        public string ProxyHost;

        /// <summary>
        /// 代理的端口
        /// </summary>
        public int ProxyPort;

        #endregion

        #region 构造函数

        /// <summary>
        /// 默认的构造函数。
        /// </summary>
        public HttpFetcher()
        {
            // Get and Post build a WebProxy only when ProxyHost is not empty, so these defaults
            // mean a one-minute timeout, no agent text and no proxy. ProxyPort 8080 matters only
            // once a host is set.
            Timeout = 60000;
            UserAgent = "";
            ProxyHost = "";
            ProxyPort = 8080;
        }

        /// <summary>
        /// 指定网页编码的构造函数。
        /// </summary>
        public HttpFetcher(Encoding encoding) : this()
        {
            // With PageEncoding left null by the default constructor, each call takes the encoding
            // from the response's charset. Setting it here forces one encoding for decoding and,
            // in Post, for the body.
            PageEncoding = encoding;
        }
        #endregion

        #region 用 GET 方式获取一个 URL 的源码
        /// <summary>
        /// 用 GET 方式获取一个 URL 的源码
        /// </summary>
        /// <param name="url">要访问的 URL</param>
        /// <returns>Result 对象源码。</returns>
        public ActivationStatus.ActivationInfo Get(string url)
        {
            // The result starts as the failure value: empty text and k53uJmbdhq 0. A blank URL
            // returns it unchanged.
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            result.k53uJmbdhq = 0;

            // A URL of only spaces returns early without a request. Trim runs outside any try, so
            // url must not be null.
            if (url.Trim() == "")
            {
                return result;
            }

            // Request creation and setup come before the try, so their exceptions, such as for a
            // malformed URL, reach the caller rather than becoming error text.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = Timeout;
            request.UserAgent = UserAgent;
            request.Method = "GET";
            if (ProxyHost != "")
            {
                request.Proxy = new WebProxy(ProxyHost, ProxyPort);
            }

            HttpWebResponse response = null;
            try
            {
                StreamReader reader;
                response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                Encoding encoding;
                // A non-null PageEncoding wins. Otherwise the lowercased charset decides: empty
                // gives Encoding.Default, and so does a name longer than three characters that
                // starts with "iso". Anything else is looked up by its original spelling. For
                // example, "ISO-8859-1" falls back to Encoding.Default, while "utf-8" and "gbk"
                // are looked up. An unknown name makes GetEncoding throw, and the catch turns that
                // into error text.
                if (this.PageEncoding != null)
                {
                    encoding = this.PageEncoding;
                }
                else
                {
                    string charset = (response.CharacterSet ?? "").ToLower();
                    if (charset == "")
                    {
                        encoding = Encoding.Default;
                    }
                    else if (charset.Length > 3)
                    {
                        if (charset.Substring(0, 3) == "iso")
                        {
                            encoding = Encoding.Default;
                        }
                        else
                        {
                            encoding = Encoding.GetEncoding(response.CharacterSet);
                        }
                    }
                    else
                    {
                        encoding = Encoding.GetEncoding(response.CharacterSet);
                    }
                }
                reader = new StreamReader(stream, encoding);
                // The whole body is read into memory. k53uJmbdhq becomes 1 only after the read
                // finishes, so a failed read leaves it at 0.
                result.aEXuW0LsOg = reader.ReadToEnd();
                result.k53uJmbdhq = 1;
            }
            catch (Exception ex)
            {
                // Failures from GetResponse onward land here, including HTTP error statuses raised
                // as WebException. The message goes after an error prefix, and k53uJmbdhq stays 0.
                result.aEXuW0LsOg = "错误:" + ex.Message;
            }
            finally
            {
                // Closed on every path so the connection goes back to the pool; an open reply holds one of the host's two.
                if (response != null)
                {
                    response.Close();
                }
            }

            return result;
        }
        #endregion

        #region 用 POST 方式获取一个 URL 的源码
        /// <summary>
        /// 用 POST 方式获取一个 URL 的源码
        /// </summary>
        /// <param name="url">要访问的 POST 发送到的 URL</param>
        /// <param name="postData">POST 参数</param>
        /// <returns>Result 对象源码。</returns>
        public ActivationStatus.ActivationInfo Post(string url, string postData)
        {
            ActivationStatus.ActivationInfo result = new ActivationStatus.ActivationInfo();
            result.aEXuW0LsOg = "";
            result.k53uJmbdhq = 0;

            if (url.Trim() == "")
            {
                return result;
            }

            // The outer try also covers body encoding, request creation and upload, so their
            // failures become error text as well.
            try
            {
                // The body is encoded with PageEncoding, or, when it is null, with the system ANSI
                // code page that Get falls back to.
                byte[] data = (this.PageEncoding ?? Encoding.Default).GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be the encoded byte count, not the character count. In UTF-8,
                // "名=值" is 3 characters but 7 bytes.
                request.ContentLength = data.Length;
                request.Timeout = this.Timeout;
                request.UserAgent = this.UserAgent;
                if (this.ProxyHost != "")
                {
                    request.Proxy = new WebProxy(this.ProxyHost, this.ProxyPort);
                }
                // Disposing the request stream completes the upload of the declared length before
                // GetResponse reads the reply.
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }

                HttpWebResponse response = null;
                try
                {
                    StreamReader reader;
                    response = (HttpWebResponse)request.GetResponse();
                    Stream responseStream = response.GetResponseStream();
                    Encoding encoding;
                    if (this.PageEncoding != null)
                    {
                        encoding = this.PageEncoding;
                    }
                    else
                    {
                        // This is the same encoding choice as in Get.
                        string charset = (response.CharacterSet ?? "").ToLower();
                        if (charset == "")
                        {
                            encoding = Encoding.Default;
                        }
                        else if (charset.Length > 3)
                        {
                            if (charset.Substring(0, 3) == "iso")
                            {
                                encoding = Encoding.Default;
                            }
                            else
                            {
                                encoding = Encoding.GetEncoding(response.CharacterSet);
                            }
                        }
                        else
                        {
                            encoding = Encoding.GetEncoding(response.CharacterSet);
                        }
                    }
                    reader = new StreamReader(responseStream, encoding);
                    result.aEXuW0LsOg = reader.ReadToEnd();
                    result.k53uJmbdhq = 1;
                }
                catch (Exception ex)
                {
                    // This prefix uses a full-width colon, while Get's uses an ASCII one, so code
                    // that matches the prefix must allow both.
                    result.aEXuW0LsOg = "错误：" + ex.Message;
                }
                finally
                {
                    // Closed on every path so the connection goes back to the pool; an open reply holds one of the host's two.
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches errors from encoding, building or sending the request; k53uJmbdhq
                // is still 0.
                result.aEXuW0LsOg = "错误：" + ex.Message;
            }

            return result;
        }
        #endregion
    }
}

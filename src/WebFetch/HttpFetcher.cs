using System;
using System.Text;
using System.Net;
using System.IO;

namespace WebFetch
{
	public class HttpFetcher
	{
		public Encoding ResponseEncoding;
		public int TimeoutMs;
		public string UserAgent;
		public string ProxyHost;
		public int ProxyPort;
		public HttpFetcher()
		{
			TimeoutMs = 60000;
			UserAgent = "";
			ProxyHost = "";
			ProxyPort = 8080;
		}
		public ActivationStatus.ActivationInfo Get(string url)
		{
			ActivationStatus.ActivationInfo result;
			HttpWebRequest request;
			StreamReader reader;
			HttpWebResponse response = null;
			result = new ActivationStatus.ActivationInfo();
			result.aEXuW0LsOg = "";
			result.k53uJmbdhq = 0;
			// A blank url returns an empty result with k53uJmbdhq at 0 and sends no request.
			if (url.Trim() != "")
			{
				request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = TimeoutMs;
				request.UserAgent = UserAgent;
				request.Method = "GET";
				if (ProxyHost != "")
				{
					request.Proxy = new WebProxy(ProxyHost, ProxyPort);
				}
				try
				{
					response = (HttpWebResponse)request.GetResponse();
					Stream stream = response.GetResponseStream();
					Encoding encoding;
					if (ResponseEncoding == null)
					{
						// CharacterSet can be null; it is lowercased only for the checks, and
						// GetEncoding still gets the header value as sent.
						string charset = (response.CharacterSet ?? "").ToLower();
						if(charset.Length > 3)
						{
							// A charset starting with "iso", such as "iso-8859-1", is read with
							// the system ANSI code page (Encoding.Default), not the named
							// encoding.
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
							encoding = charset == "" ? Encoding.Default : Encoding.GetEncoding(response.CharacterSet);
						}

						if (charset == "")
						{
							encoding = Encoding.Default;
						}
					}
					else
					{
						encoding = ResponseEncoding;
					}
					reader = new StreamReader(stream, encoding);
					result.aEXuW0LsOg = reader.ReadToEnd();
					// k53uJmbdhq becomes 1 only after the whole body is read; on any exception it
					// stays 0 and aEXuW0LsOg holds the error text.
					result.k53uJmbdhq = 1;
				}
				catch (Exception ex)
				{
					result.aEXuW0LsOg = "错误:" + ex.Message;
				}
				finally
				{
					// Closed on every path, or the reply keeps one of the host's two connections.
					if (response != null)
					{
						response.Close();
					}
				}
			}
			return result;
		}
		public ActivationStatus.ActivationInfo Post(string url, string postData)
		{
			ActivationStatus.ActivationInfo result;
			result = new ActivationStatus.ActivationInfo();
			result.aEXuW0LsOg = "";
			result.k53uJmbdhq = 0;
			if (url.Trim() == "")
			{
				return result;
			}
			StreamReader reader;
			try
			{
				// The body is encoded with ResponseEncoding, or, when it is null, with the system ANSI
				// code page that the reply falls back to.
				byte[] data = (ResponseEncoding ?? Encoding.Default).GetBytes(postData);
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				// ContentLength must be the byte count of the encoded data, not postData.Length,
				// because multibyte characters make them differ.
				request.ContentLength = data.Length;
				request.Timeout = TimeoutMs;
				request.UserAgent = UserAgent;
				if (ProxyHost != "")
				{
					request.Proxy = new WebProxy(ProxyHost, ProxyPort);
				}
				// The body has to be written and the stream closed before GetResponse is called.
				using (Stream requestStream = request.GetRequestStream())
				{
					requestStream.Write(data, 0, data.Length);
				}
				HttpWebResponse response = null;
				try
				{
					response = (HttpWebResponse)request.GetResponse();
					Stream stream = response.GetResponseStream();
					Encoding encoding;
					if (ResponseEncoding == null)
					{
						string charset = (response.CharacterSet ?? "").ToLower();
						if(charset.Length > 3)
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
							encoding = charset == "" ? Encoding.Default : Encoding.GetEncoding(response.CharacterSet);
						}

						if (charset == "")
						{
							encoding = Encoding.Default;
						}
					}
					else
					{
						encoding = ResponseEncoding;
					}
					reader = new StreamReader(stream, encoding);
					result.aEXuW0LsOg = reader.ReadToEnd();
					result.k53uJmbdhq = 1;
				}
				catch (Exception ex)
				{
					result.aEXuW0LsOg = "错误：" + ex.Message;
				}
				finally
				{
					// Closed on every path, or the reply keeps one of the host's two connections.
					if (response != null)
					{
						response.Close();
					}
				}
			}
			catch (Exception ex)
			{
				result.aEXuW0LsOg = "错误：" + ex.Message;
			}
			return result;
		}
	}
}

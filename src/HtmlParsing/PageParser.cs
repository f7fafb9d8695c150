/*
 * Classifies a fetched HTML page and, for an ordinary page, reads its total page count. The
 * constructor does all the work in order: Status becomes 1 for verification pages (with a redirect
 * URL where one is found) or 2 for pages with a password field. Only a page left at 0 goes on to
 * page counting. The static helpers only cast their arguments and forward them to string,
 * conversion or division calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows.Forms;
using TextTools;
using Helpers;

namespace HtmlParsing
{
	internal class PageParser
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal PageParser(string html)
		{
			this.Html = html;
			if (PageParser.IndexOfText(this.Html, "_ERROR::SM\"") > -1)
			{
				this.Status = 1;
				this.RedirectUrl = (string)PageParser.ExtractBetween(this.Html, "\"url\":\"", "\"");
			}
			if (PageParser.IndexOfText(this.Html, "发现您的网络环境有异常，为保证正常使用，请验证。") > -1)
			{
				this.Status = 1;
				this.RedirectUrl = "";
			}
			// This check returns at once, so its URL replaces any set above and the password test
			// is skipped.
			if (PageParser.IndexOfText(this.Html, "\"sm\",\"url\":\"") > -1)
			{
				this.Status = 1;
				this.RedirectUrl = (string)PageParser.ExtractBetween(this.Html, "\"sm\",\"url\":\"", "\"");
				return;
			}
			if (PageParser.IndexOfText(this.Html, "name=\"TPL_password\"") > -1)
			{
				this.Status = 2;
			}
			if (this.Status != 0)
			{
				return;
			}
			string pages = "";
			if (PageParser.IsEqual(pages, ""))
			{
				// The markers contain literal backslashes before quotes, so they match escaped
				// markup inside the page text. The text after "1/" is taken as the page total.
				pages = (string)PageParser.TrimText(PageParser.ExtractBetween(this.Html, "<span class=\\\"page-info\\\">1/", "</span>"));
			}
			if (pages == "")
			{
				pages = (string)PageParser.TrimText(PageParser.ExtractBetween(this.Html, "<b class=\\\"ui-page-s-len\\\">1/", "</b>"));
			}
			// Empty or non-numeric text makes Convert.ToInt32 throw, and the catch leaves
			// PageCount at 0 so the fallback below runs.
			try
			{
				this.PageCount = PageParser.ParseInt(pages);
			}
			catch
			{
			}
			if (this.PageCount != 0)
			{
				return;
			}
			// Fallback: the total result count, turned into pages of 30 results each.
			pages = (string)PageParser.ExtractBetween(this.Html, "\"totalResults\":\"", "\"");
			try
			{
				this.PageCount = Convert.ToInt32(pages);
				if (this.PageCount != 0)
				{
					this.PageCount = PageParser.CeilingDivide(this.PageCount, 30);
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int IndexOfText(object text, object value)
		{
			return ((string)text).IndexOf((string)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ExtractBetween(object text, object start, object end)
		{
			return TextExtractor.ExtractBetween((string)text, (string)start, (string)end);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEqual(object left, object right)
		{
			return (string)left == (string)right;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TrimText(object text)
		{
			return ((string)text).Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ParseInt(object text)
		{
			return Convert.ToInt32((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CeilingDivide(int total, int size)
		{
			return Assist.DivideRoundUp(total, size);
		}

		internal string Html = "";

		internal string RedirectUrl = "";

		/// <summary>
		/// 0 means an ordinary page, 1 a verification page and 2 a page with a password field.
		/// </summary>
		internal int Status;

		/// <summary>
		/// Stays 0 when Status is nonzero or no count could be parsed.
		/// </summary>
		internal int PageCount;
	}
}

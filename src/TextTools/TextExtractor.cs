/*
 * Static string helpers that pull text out from between case-insensitive start and end tags, split
 * by a string separator, replace text ignoring case, slice from the left or right, and cut text to
 * fit a GB18030 byte budget. Most string work goes through small internal helpers that take object
 * arguments and cast them back to string, List<string> or Encoding. TruncateToBytes relies on Left
 * and GetGb18030ByteCount, reached through LeftOf and GetByteCountOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Runtime.CompilerServices;

using System.Web;


namespace TextTools
{
	public partial class TextExtractor
	{
		/// <summary>
		/// 根据指定的标签(包含串的头尾), 返回包含的文本内容
		/// 如果标签的起始结束之间的文本一点也没有, 则返回 ""
		/// 如果标签的起始或结束根本就没有被找到, 也返回 ""
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ExtractBetween(string text, string startTag, string endTag)
		{
			string result = "";
			int start = text.IndexOf(startTag, 0, StringComparison.InvariantCultureIgnoreCase);
			if (start < 0)
			{
				return result;
			}
			// The end tag is searched for only after the whole start tag, so equal tags never
			// match at the same spot; for "<b>Hi</b>" with tags "<b>" and "</b>", start is 0, end
			// is 5, and the result is Substring(3, 2), "Hi".
			int end = IndexOfIgnoreCase(text, endTag, start + StringLength(startTag), StringComparison.InvariantCultureIgnoreCase);
			if (end < 0)
			{
				return result;
			}
			result = (string)SubstringOf(text, start + startTag.Length, end - start - StringLength(startTag));
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] ExtractAllBetween(string text, string startTag, string endTag)
		{
			List<string> found = new List<string>();
			int start = 0;
			while (true)
			{
				// The first pass searches from 0; each later pass starts at the index of the
				// previous end tag, not after it.
				start = text.IndexOf(startTag, start, StringComparison.InvariantCultureIgnoreCase);
				if (start < 0)
				{
					break;
				}
				int end = IndexOfIgnoreCase(text, endTag, start + StringLength(startTag), StringComparison.InvariantCultureIgnoreCase);
				if (end < 0)
				{
					break;
				}
				// The length is end minus (start + tag length), the gap between the start tag's
				// last character and the end tag.
				string piece = text.Substring(start + StringLength(startTag), end - start - startTag.Length);
				found.Add(piece);
				start = end;
			}
			// The list is copied into an array of the same count; no match gives an empty array.
			string[] result = new string[ListCount(found)];
			for (int index = 0; index < result.Length; index++)
			{
				result[index] = found[index];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] SplitByString(string text, string separator, StringSplitOptions options)
		{
			// One separator is added after the trimmed text so the last piece is also closed by a
			// separator; "a,b" with "," becomes "a,b,".
			text = (string)ConcatStrings(text.Trim(), separator);
			int position = 0, pieceStart = 0;
			List<string> pieces = new List<string>();
			while (position >= 0)
			{
				position = IndexOfIgnoreCase(text, separator, position, StringComparison.InvariantCultureIgnoreCase);
				if (position < 0)
				{
					break;
				}
				// After the first piece, pieceStart sits on the previous separator, so the slice
				// begins with it and ReplaceIgnoreCase strips it out; for "a,b," the second slice
				// is ",b", which becomes "b".
				string piece = (string)SubstringOf(text, pieceStart, position - pieceStart);
				piece = ReplaceIgnoreCase(piece, separator, "");
				// None keeps every piece, including ""; RemoveEmptyEntries keeps only non-empty
				// ones.
				if (options == StringSplitOptions.None
					|| (options == StringSplitOptions.RemoveEmptyEntries && NotEqualStrings(piece, "")))
				{
					pieces.Add(piece);
				}
				pieceStart = position;
				// The search moves one character past the separator's start. For "a,b," the loop
				// then searches from 4, which is the length, finds nothing and stops, giving
				// ["a","b"].
				if (position + 1 <= StringLength(text))
				{
					position++;
				}
				else
				{
					position = -1;
				}
			}
			string[] result = new string[pieces.Count];
			for (int index = 0; index < result.Length; index++)
			{
				result[index] = pieces[index];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ReplaceIgnoreCase(string text, string oldValue, string newValue)
		{
			string result = text;
			// An empty oldValue would match at every index, so null or empty returns the text
			// unchanged.
			if (string.IsNullOrEmpty(oldValue))
			{
				return result;
			}
			int position = 0;
			while (position > -1)
			{
				// Matching here is OrdinalIgnoreCase, while the other methods compare with
				// InvariantCultureIgnoreCase.
				position = result.IndexOf(oldValue, position, StringComparison.OrdinalIgnoreCase);
				if (position <= -1)
				{
					break;
				}
				result = result.Substring(0, position) + newValue + result.Substring(position + StringLength(oldValue));
				// Skipping past the inserted text stops a newValue that contains oldValue from
				// being matched again; a null newValue joins in as empty.
				position += newValue == null ? 0 : newValue.Length;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Left(string text, int length)
		{
			string result = "";
			// A negative length gives "", and text no longer than length is returned whole.
			if (length < 0)
			{
				return result;
			}
			if (StringLength(text) <= length)
			{
				result = text;
				return result;
			}
			result = (string)SubstringOf(text, 0, length);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Right(string text, int length)
		{
			string result = "";
			if (length < 0)
			{
				return result;
			}
			if (StringLength(text) <= length)
			{
				result = text;
				return result;
			}
			// The last length characters: "abcdef" with 2 gives Substring(4, 2), "ef".
			result = (string)SubstringOf(text, StringLength(text) - length, length);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetGb18030ByteCount(string text)
		{
			// Counts bytes by encoding the whole string with GB18030.
			return ((byte[])GetEncodedBytes(System.Text.Encoding.GetEncoding("GB18030"), text)).Length;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string TruncateToBytes(string text, int maxBytes)
		{
			string result = "";
			if (maxBytes < 0)
			{
				return result;
			}
			// Text that already fits is returned as is.
			if (GetByteCountOf(text) <= maxBytes)
			{
				return text;
			}
			// Every character costs at least one byte, so no more than maxBytes characters can
			// fit, and the search starts from that prefix.
			string head = (string)LeftOf(text, maxBytes);
			// Characters are dropped one at a time from the end until the prefix fits; "中文ab" with
			// 3 bytes tries "中文a" (5), then "中文" (4), then returns "中" (2). Length 0 gives "",
			// which always fits.
			for (int length = head.Length; length >= 0; length--)
			{
				string candidate = (string)SubstringOf(head, 0, length);
				if (GetByteCountOf(candidate) <= maxBytes)
				{
					result = candidate;
					return result;
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextExtractor()
		{
		}

		/// <summary>
		/// The helpers below cast their object arguments, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int StringLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int IndexOfIgnoreCase(object text, object value, int startIndex, StringComparison comparison)
		{
			return ((string)text).IndexOf((string)value, startIndex, comparison);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringOf(object text, int startIndex, int length)
		{
			return ((string)text).Substring(startIndex, length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ListCount(object list)
		{
			return ((List<string>)list).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceString(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool NotEqualStrings(object first, object second)
		{
			return (string)first != (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int IndexOfOrdinal(object text, object value, StringComparison comparison)
		{
			return ((string)text).IndexOf((string)value, comparison);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEncodedBytes(object encoding, object text)
		{
			return ((Encoding)encoding).GetBytes((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetByteCountOf(object text)
		{
			return GetGb18030ByteCount((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LeftOf(object text, int length)
		{
			return Left((string)text, length);
		}
	}
}

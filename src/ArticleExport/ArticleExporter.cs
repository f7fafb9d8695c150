/*
 * Writes exported text to disk, prepares the folders the export uses, and builds a tagged page
 * description for an item from fetched JSON. SaveTextFile writes the content as UTF-16, records
 * the path, derives a folder beside the file named after it, and makes sure both that folder and
 * the configured image folder exist. It returns false after showing a message box if the write or
 * the image-folder step fails. ExtractPageDescription fetches text for an item, joins the entries
 * of data.pages and wraps the result in wapDesc tags. The small static helpers each wrap one
 * framework call behind object-typed parameters.
 */
using System;
using Models;
using Web.Http;
using ItemScraper;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Serialization;
using BrowserLauncherApp;
using JsonCollections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using JsonParsing;
using JsonValues;

namespace ArticleExport
{
	internal partial class ArticleExporter
	{
		internal string LastWrittenPath;

		internal string TargetDirectory;

		internal string ImageDirectory;

		internal List<ItemInfo> Entries;

		private HttpSession client;

		private HttpSession utf8Client;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool SaveTextFile(string path, string content)
		{
			try
			{
				// Encoding.Unicode is UTF-16 little-endian. A failed write returns false before
				// any field changes, so LastWrittenPath keeps its earlier value.
				File.WriteAllText(path, content, (Encoding)GetUnicodeEncoding());
			}
			catch
			{
				MessageBox.Show("无法写入文件,请检查目标文件是否被打开或不可写.");
				return false;
			}
			LastWrittenPath = path;
			FileInfo file = new FileInfo(path);
			// The target folder sits beside the file and uses the file's name without its
			// extension. For C:\out\list.csv, the parts are the folder C:\out and the name list.
			TargetDirectory = (string)NormalizePath(Concatenate(NormalizePath(((FileSystemInfo)GetDirectory(file)).FullName), Path.GetFileNameWithoutExtension(file.Name)));
			if (!DirectoryExists(TargetDirectory))
			{
				// This call is not inside a try, so an exception here reaches the caller after the
				// text file has already been written.
				Directory.CreateDirectory(TargetDirectory);
			}
			// The image folder is read from the shared scraper options on every save, so a changed
			// setting applies from the next call.
			ImageDirectory = ListingScraper.SharedOptions.ImageMoveDirectory;
			try
			{
				if (!DirectoryExists(ImageDirectory))
				{
					CreateDirectory(ImageDirectory);
				}
			}
			catch
			{
				MessageBox.Show("设置的图片搬家文件目录不存在,请修改设置后再继续.");
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string ExtractPageDescription(string itemId)
		{
			string result = "";
			// An empty fetch result skips parsing and returns "" with no tags.
			string text = (string)LoadConfigText(itemId);
			if (IsEqualText(text, ""))
			{
				return result;
			}
			try
			{
				// Expects {"data":{"pages":[...]}}. A parse error, a missing key or a wrong type
				// is swallowed by the empty catch, which keeps whatever was joined before the
				// failure.
				JsonArray pages = (JsonArray)((JsonObject)new JsonReader(new StringReader(text), true).Parse()["data"])["pages"];
				for (int i = 0; i < GetCount(pages); i++)
				{
					result = string.Concat(result, pages[i]);
				}
			}
			catch
			{
			}
			if (result != "")
			{
				// Only a non-empty result is wrapped, so callers never receive an empty wapDesc
				// pair.
				result = (string)WrapInTag("<wapDesc>", result, "</wapDesc>");
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ArticleExporter()
		{
			LastWrittenPath = "";
			TargetDirectory = "";
			ImageDirectory = "";
			Entries = new List<ItemInfo>();
			client = new HttpSession();
			// Two sessions are created: one with the default encoding and one that uses UTF-8.
			utf8Client = new HttpSession(Encoding.UTF8);
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUnicodeEncoding()
		{
			return Encoding.Unicode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDirectory(object file)
		{
			return ((FileInfo)file).Directory;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object NormalizePath(object path)
		{
			return Helpers.Assist.EnsureTrailingBackslash((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExtension(object file)
		{
			return ((FileSystemInfo)file).Extension;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concatenate(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
		{
			return Directory.Exists((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectory(object path)
		{
			return Directory.CreateDirectory((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadConfigText(object itemId)
		{
			return ListingScraper.FetchItemDescription((string)itemId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEqualText(object first, object second)
		{
			return (string)first == (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCount(object collection)
		{
			// The cast fails unless the array is a Collection<IJsonWritable>.
			// ExtractPageDescription catches that failure.
			return ((Collection<IJsonWritable>)collection).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapInTag(object openTag, object content, object closeTag)
		{
			return string.Concat((string)openTag, (string)content, (string)closeTag);
		}

		static void InitializeInstance(object o) { }
	}
}

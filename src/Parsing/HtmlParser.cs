/*
 * Pulls image and link URLs out of raw HTML strings and then screens the image URLs. ParseUrl and
 * ParseUrls wrap one or two strings in a list for BuildAssets. BuildAssets scans each string for
 * img src values, background values, text inside <img></img> pairs and href values, and stores
 * each distinct URL once in the PageAssets dictionaries. FilterAssets is a separate later step on
 * that result: it runs ValidateAsset on every entry of Images and ImageTags, which flags bad
 * entries as rejected instead of deleting them, and it leaves Links untouched.
 */
using System;
using System.Collections.Generic;

namespace Parsing
{
    public class HtmlParser
    {

        /// <summary>
        /// The string is scanned as HTML text, not fetched; a null or empty string yields no URLs.
        /// </summary>
        public Scraping.PageAssets ParseUrl(string c)
        {
            List<string> items = new List<string>();
            items.Add(c);
            return BuildAssets(items);
        }

        #region 解析

        /// <summary>
        /// 解析，提取url
        /// </summary>
        /// <param name="c"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public Scraping.PageAssets ParseUrls(string c, string i)
        {
            List<string> items = new List<string>();
            items.Add(c);
            items.Add(i);
            return BuildAssets(items);
        }

        /// <summary>
        /// Each page goes through four independent scans, and a URL key is the first occurrence
        /// after trimming trailing slashes (hrefs are not trimmed), so later duplicates are
        /// dropped. Null or empty pages are skipped but stay in Pages.
        /// </summary>
        public Scraping.PageAssets BuildAssets(List<string> _htmls)
        {
            Scraping.PageAssets kns_singles = new Scraping.PageAssets();
            // The input list itself becomes Pages, so the caller's list and this object share one
            // instance.
            kns_singles.Pages = _htmls;

            foreach (string _htmltext in kns_singles.Pages)
            {
                if (_htmltext == null || _htmltext == "") continue;


                //img
                string taget = "";

                string str_url = "";
                foreach (string item in TextTools.TextExtractor.ExtractAllBetween(_htmltext, "<img ", ">"))
                {
                 
                    taget = item.Replace("'", "").Replace("\"", "").Trim();

                    // Quotes are stripped and a space is appended so the src value always has a
                    // terminator: for <img src="a.png"> the text src="a.png" becomes src=a.png }
                    // and yields a.png. A value containing a space is cut at that space.
                    taget += " }";


                    str_url = TextTools.TextExtractor.ExtractBetween(taget, "src=", " ");

                    str_url = TrimTrailingSlash(str_url);
                    if (str_url != "" && !kns_singles.Images.ContainsKey(str_url))
                    {
                        Assets.AssetEntry asset = new Assets.AssetEntry();
                        asset.Url = str_url;
                        kns_singles.Images.Add(str_url, asset);
                    }
                }

                foreach (string item in TextTools.TextExtractor.ExtractAllBetween(_htmltext, " background=", ">"))
                {

                    taget = item.Replace("'", "").Replace("\"", "").Trim();

                    // The braces make the result the first token: "bg.gif" width=1 becomes {bg.gif
                    // width=1 } and yields bg.gif.
                    taget = "{" + taget + " }";


                    str_url = TextTools.TextExtractor.ExtractBetween(taget, "{", " ");

                    str_url = TrimTrailingSlash(str_url);
                    if (str_url != "" && !kns_singles.Images.ContainsKey(str_url))
                    {
                        Assets.AssetEntry asset = new Assets.AssetEntry();
                        asset.Url = str_url;
                        kns_singles.Images.Add(str_url, asset);
                    }
                }

                // URLs written as element text go to ImageTags, kept apart from attribute-based
                // Images.
                foreach (string item in TextTools.TextExtractor.ExtractAllBetween(_htmltext, "<img>", "</img>"))
                {

                    str_url = item.Replace("'", "").Replace("\"", "").Trim();



                    str_url = TrimTrailingSlash(str_url);
                    if (str_url != "" && !kns_singles.ImageTags.ContainsKey(str_url))
                    {
                        Assets.AssetEntry asset = new Assets.AssetEntry();
                        asset.Url = str_url;
                        kns_singles.ImageTags.Add(str_url, asset);
                    }
                }


                //href
                foreach (string item in TextTools.TextExtractor.ExtractAllBetween(_htmltext, "href=", ">"))
                {

                    taget = item.Replace("'", "").Replace("\"", "").Trim();

                    taget = "{" + taget + " }";


                    str_url = TextTools.TextExtractor.ExtractBetween(taget, "{", " ");



                    // Unlike the image scans, href values keep trailing slashes, so a/ and a are
                    // stored as two links.
                    if (str_url != "" && !kns_singles.Links.ContainsKey(str_url))
                    {
                        Links.LinkEntry link = new Links.LinkEntry();
                        link.Href = str_url;
                        kns_singles.Links.Add(str_url, link);
                    }
                }




            } //foreach

            return kns_singles;
        }


        /// <summary>
        /// Keys are copied into lstmp first because ValidateAsset may remove and re-add an entry
        /// under a new key, which would break enumeration of the live dictionary. Entries are only
        /// flagged, so the same object is returned with rejected items still present.
        /// </summary>
        public Scraping.PageAssets FilterAssets(Scraping.PageAssets c)
        {
            //一级 link and img
            List<string> lstmp = new List<string>();

            lstmp.AddRange(c.Images.Keys);


            foreach (string item in lstmp)
            {
                if (!c.Images.ContainsKey(item))
                { continue; }
                else
                {
                    Assets.AssetEntry e = c.Images[item];
                    ValidateAsset(c.Images, e);
                }
            }

            //二级 link and img
            lstmp.Clear();
            lstmp.AddRange(c.ImageTags.Keys);
            foreach (string item in lstmp)
            {
                if (!c.ImageTags.ContainsKey(item))
                { continue; }
                else
                {
                    Assets.AssetEntry e = c.ImageTags[item];
                    ValidateAsset(c.ImageTags, e);
                }
            }

            return c;
        }


        /// <summary>
        /// 标记无效的url
        /// </summary>
        /// <param name="ums"></param>
        /// <param name="c"></param>
        private void ValidateAsset(Dictionary<string, Assets.AssetEntry> ums, Assets.AssetEntry c)
        {
            // Checks run in order and the first failure returns at once. A URL needs at least
            // eight characters, no angle brackets and a // somewhere, so a relative path like
            // img/a.png is rejected; the length test also keeps the later last-character Substring
            // in range.
            if (c.Url.Length < 8)
            {
                c.IsRejected = true;
                return;
            }

            if (c.Url.IndexOf("<") > -1 || c.Url.IndexOf(">") > -1)
            {
                c.IsRejected = true;
                return;
            }

            if (c.Url.IndexOf("//", StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                c.IsRejected = true;
                return;
            }




            // A match is only flagged as a CDN asset; it still goes on to the extension check.
            if (c.Url.IndexOf("amos.alicdn.com/") > -1 || c.Url.IndexOf(".alicdn.com/kissy") > -1 || c.Url.IndexOf(".taobaocdn.com/s1") > -1)
            {
                c.IsCdnAsset = true;
            }

            // A trailing slash moves the entry to the trimmed key; if that key is already taken,
            // the entry leaves the dictionary but its object is still updated.
            string oldKey = c.Url;
            if (oldKey.Substring(oldKey.Length - 1, 1) == "/")
            {
                c.Url = c.Url.Substring(0, c.Url.Length - 1);
                ums.Remove(oldKey);
                if (!ums.ContainsKey(c.Url)) ums.Add(c.Url, c);
            }

            c.Extension = GetExtension(c.Url).ToLower();
            if (c.Extension != ".jpg" && c.Extension != ".gif" && c.Extension != ".png" && c.Extension != ".bmp" && c.Extension != ".webp" && c.Extension != ".jpeg")
            {

                c.IsRejected = true;
            }
        }

        /// <summary>
        /// 返回扩展名，如.txt,.jpg,.png ...
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private string GetExtension(string c)
        {
            string i = "";
            try
            {
                string s = c;
                int index = s.IndexOf("?");
                if (index > -1)
                {
                    s = s.Substring(0, index);
                    index = s.LastIndexOf(".");
                }
                else index = s.LastIndexOf(".");

                if (index > -1)
                {
                    i = s.Substring(index, s.Length - index);
                }
            }
            catch { }

            return i.ToLower();
        }


        /// <summary>
        /// 除去url尾部 "/"
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private string TrimTrailingSlash(string c)
        {
            // Removes every trailing slash, not just one: a/b// becomes a/b, and a string of only
            // slashes becomes empty, which callers skip as no URL.
            while (!(c.Length <= 0))
            {
                if (c.Substring(c.Length - 1, 1) == "/")
                {
                    c = c.Substring(0, c.Length - 1);
                }
                else
                {
  
                    break;
                }
            }

            return c;
        }



        #endregion
    } //end class




}

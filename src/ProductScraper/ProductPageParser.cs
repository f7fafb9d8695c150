/*
 * Turns one product page into a Profile by scanning its HTML for fixed text markers rather than
 * parsing it as a document. The constructor fetches the page through ListingScraper and keeps two
 * copies: PageHtml as fetched, and CleanedHtml with spaces removed, so each parser must use
 * markers written for the copy it searches. BuildProductInfo calls the private parsers in turn and
 * copies their results into a new Profile, while ParseProperties and ParseSkus write directly into
 * the profile they are given. Most parsers try several marker patterns in order and keep the first
 * non-empty match, returning empty strings or lists when nothing matches. The static helpers at
 * the end wrap string and JSON operations behind object-typed parameters.
 */
using ActivationStatus;
using Entries;
using Groups;
using Items;
using ItemScraper;
using JsonCollections;
using JsonParsing;
using Profiles;
using Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace ProductScraper
{
    internal class ProductPageParser
    {
        /// <summary>
        /// Page text exactly as fetched. Parsers whose markers contain spaces, such as ParsePrice
        /// and ParseSubtitle, search this copy.
        /// </summary>
        internal string PageHtml;

        /// <summary>
        /// The same text with spaces removed, which is why markers searched here read like
        /// "&lt;dtclass=" instead of "&lt;dt class=".
        /// </summary>
        internal string CleanedHtml;

        internal ProductPageParser(string data)
        {
            // The fetch result must be an ActivationInfo. Any other type throws
            // InvalidCastException, and the parser is not built.
            ActivationInfo info = (ActivationInfo)ListingScraper.FetchItemPage(data);


            this.PageHtml = "";
            this.CleanedHtml = "";
            this.PageHtml = info.aEXuW0LsOg;

            // Strips spaces, so <dt class="x"> becomes <dtclass="x">. Text values extracted from
            // this copy lose their spaces too.
            this.CleanedHtml = this.PageHtml.Replace("  ", "").Replace(" ", "").Replace(" ", "");
        }

        /// <summary>
        /// The profile-level Stock is fixed at "100" rather than read from the page. Seller ID,
        /// point rate and auction status are not part of the profile and are read through their own
        /// methods.
        /// </summary>
        internal Profile BuildProductInfo()
        {
            Profile profile = new Profile();
            profile.Stock = "100";
            profile.Price = this.ParsePrice();
            profile.CategoryId = this.ParseCategoryId();
            profile.Subtitle = this.ParseSubtitle();
            profile.Pictures = this.ParseImages();
            profile.Attributes = this.ParseAttributes();

            this.ParseProperties(profile);
            this.ParseSkus(profile);

            profile.SellerNick = this.ParseSellerNick();

            return profile;
        }

        internal void ParseProperties(Profile profile)
        {
            List<string[]> properties = new List<string[]>();
            string blocks = "";
            // Looks first for blocks under the tb-property-type heading and tries the tb-metatit
            // layout only when that finds none. Blocks are joined with "<><>" so that the <li>
            // search below runs over all of them as one string.
            string[] parts = TextTools.TextExtractor.ExtractAllBetween(this.CleanedHtml, "<dtclass=\"tb-property-type\">", "</dl>");

            for (int n = 0; n < parts.Length; n++)
            {
                blocks = blocks + parts[n] + "<><>";
            }

            if (parts.Length == 0)
            {
                parts = TextTools.TextExtractor.ExtractAllBetween(this.CleanedHtml, "<dtclass=\"tb-metatit\">", "</dl>");
                for (int n = 0; n < parts.Length; n++)
                {
                    blocks = blocks + parts[n] + "<><>";
                }
            }

            string[] items = TextTools.TextExtractor.ExtractAllBetween(blocks, "<li", "</li>");

            for (int k = 0; k < items.Length; k++)
            {
                string item = items[k];

                // Each <li> yields its data-value, the text of its first <span> and an optional
                // background image URL, with line breaks removed from all three.
                string value = TextTools.TextExtractor.ExtractBetween(item, "data-value=\"", "\"").Replace("\r", "").Replace("\n", "");
                string name = (TextTools.TextExtractor.ExtractBetween(item, "<span>", "</span>").Replace("\r", "")).Replace("\n", "");
                string image = TextTools.TextExtractor.ExtractBetween(item, "background:url(", ")").Replace("\r", "").Replace("\n", "");

                // An item with no value ID or no label is dropped, but an empty image is allowed.
                if (value == "" || name == "")
                {
                    continue;
                }

                properties.Add(new string[]
				{
					this.TrimSemicolons(value),
					name,
					image
				});
            }

            // Groups options by property ID. For example, values "20509:28315" and "20509:28316"
            // both land in group "20509", with ValueIds 28315 and 28316 added in page order.
            Dictionary<string, EntryGroup> groups = new Dictionary<string, EntryGroup>();
            foreach (string[] property in properties)
            {
                // The data-value is "groupId:valueId". A value with no colon names no group and
                // is skipped.
                string[] keyParts = property[0].Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Because empty pieces are removed, a value like ":28315" also has only one part
                // and is skipped. When there are extra colons, only the first two pieces are used.
                if (keyParts.Length < 2)
                {
                    continue;
                }
                if (groups.ContainsKey(keyParts[0]) == false)
                {
                    groups.Add(keyParts[0], new EntryGroup
                    {
                        PropertyId = keyParts[0]
                    });
                }
                groups[keyParts[0]].GroupItems.Add(new GroupItem
                {
                    Value = property[1],
                    Picture = property[2],
                    ValueId = keyParts[1]
                });
            }
            foreach (string key in groups.Keys)
            {
                profile.EntryGroups.Add(groups[key]);
            }
        }

        internal void ParseSkus(Profile profile)
        {
            List<ConfigEntry> entries = new List<ConfigEntry>();
            string html = this.CleanedHtml.Replace("\r", "").Replace("\n", "");
            string skuMap = "";

            // The end marker "}}" closes both the last SKU object and the map itself, so the
            // extracted text lacks the map's opening brace and those two closing braces.
            skuMap = (string)GetBetween(html, "\"skuMap\":{", "}}");

            if (skuMap == "")
            {
                // The unquoted skuMap form is tried only when the quoted-key form is absent.
                skuMap = TextTools.TextExtractor.ExtractBetween(html, "skuMap:{", "}}");
            }


            if (skuMap != "")
            {
                // Restores the braces lost in extraction: ";1:2;":{"skuId":"5","price":"9" becomes
                // {";1:2;":{"skuId":"5","price":"9"}}.
                skuMap = "{" + skuMap + "}}";
                try
                {
                    // The empty catch swallows any exception thrown while parsing or reading
                    // entries. SKUs added before the failure are kept, because entries is assigned
                    // to the profile only afterwards.
                    Dictionary<string, IJsonWritable> skus = (Dictionary<string, IJsonWritable>)ReadToDictionary(new JsonReader(new StringReader(skuMap), false));
                    foreach (KeyValuePair<string, IJsonWritable> sku in skus)
                    {
                        ConfigEntry entry = new ConfigEntry();
                        // The key is the SKU's property path. For example,
                        // ";20509:28315;1627207:3232483;" becomes "20509:28315;1627207:3232483",
                        // matching the groupId:valueId pairs from ParseProperties.
                        entry.PropPath = this.TrimSemicolons(sku.Key);
                        JsonObject skuData = (JsonObject)sku.Value;
                        entry.Identifier = skuData["skuId"].ToString();
                        entry.Price = skuData["price"].ToString();
                        // Stock defaults to "100", the same as the profile. Stock and bid are
                        // copied only when the SKU object has those keys.
                        entry.Stock = "100";
                        if (skuData.ContainsKey("stock"))
                        {
                            entry.Stock = skuData["stock"].ToString();
                        }
                        if (skuData.ContainsKey("bid"))
                        {
                            entry.Bid = skuData["bid"].ToString();
                        }
                        entries.Add(entry);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Assigned even when nothing was found, so ConfigEntries ends up as an empty list
            // instead of keeping an earlier value.
            profile.ConfigEntries = entries;
        }

        /// <summary>
        /// Drops at most one ';' from each end of a string of two or more characters, so ";1:2;"
        /// gives "1:2" while ";" is returned unchanged. The end check tests the original length, so
        /// ";;" becomes "".
        /// </summary>
        private string TrimSemicolons(string text)
        {
            string result = text;
            if (result.Length >= 2 && result.Substring(0, 1) == ";")
            {
                result = result.Substring(1, result.Length - 1);
            }
            if (text.Length >= 2 && result.Substring(result.Length - 1, 1) == ";")
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// Reads a single-quoted script value, then a double-quoted one. Both come from
        /// CleanedHtml, so a nick containing spaces is returned without them.
        /// </summary>
        private string ParseSellerNick()
        {
            string nick = "";
            nick = (string)GetBetween(this.CleanedHtml, "sellerNick:'", "'");

            if (nick == "")
            {
                nick = (string)GetBetween(this.CleanedHtml, "sellerNick:\"", "\"");
            }
            // A match shorter than 5 or longer than 50 characters is treated as a bad match and
            // replaced by an empty string.
            if (nick.Length > 50)
            {
                return "";
            }
            if (nick.Length < 5)
            {
                return "";
            }

            return nick;
        }

        /// <summary>
        /// Tries four sources in order on PageHtml and keeps the first non-empty text. Only the
        /// last source is rescaled.
        /// </summary>
        private string ParsePrice()
        {
            string price = "";
            string[] range = null;
            decimal amount = 0m;

            // Takes the text up to the next comma, so "price:12.50," yields "12.50".
            price = (string)TrimText(GetBetween(PageHtml, "price:", ","));

            if (price == "")
            {
                price = (string)TrimText(ReplaceText(GetBetween(PageHtml, "\"defaultItemPrice\":", ","), "\"", ""));
                // A range such as "12.00-30.00" keeps its low end, "12.00". Text with no dash, or
                // with more than one, is kept as is.
                range = (string[])SplitByChars(price, ToChars("-"), StringSplitOptions.RemoveEmptyEntries);
                if (range.Length == 2)
                {
                    price = range[0];
                }
            }
            if (price == "")
            {
                price = (string)TrimText(GetBetween(PageHtml, "name=\"current_price\" value= \"", "\""));
            }
            if (price == "")
            {
                // This value is in hundredths: "&price=1990&" gives 19.90, formatted as "19.90".
                // If conversion throws on empty or non-numeric text, or the result is zero, the
                // raw text is returned instead.
                price = (string)TrimText(GetBetween(PageHtml, "&price=", "&"));
                amount = 0m;
                try
                {
                    amount = Convert.ToDecimal(price) / 100m;
                }
                catch
                {
                }
                if (amount != 0m)
                {
                    price = amount.ToString("F2");
                }
            }

            return price;
        }

        /// <summary>
        /// Tries four markers in order, and the first non-empty match wins. The second marker takes
        /// the text up to the next comma and trims it.
        /// </summary>
        private string ParseCategoryId()
        {
            string categoryId = "";
            categoryId = (string)GetBetween(PageHtml, "data-catid=\"", "\"");

            if (categoryId == "")
            {
                categoryId = ((string)GetBetween(PageHtml, "categoryId:", ",")).Trim();
            }
            if (categoryId == "")
            {
                categoryId = (string)TrimText(GetBetween(PageHtml, "catid=\"", "\""));
            }
            if (categoryId == "")
            {
                categoryId = (string)TrimText(GetBetween(PageHtml, "&categoryId=", "&"));
            }
            return categoryId;
        }

        /// <summary>
        /// Looks for the subtitle paragraph, then for the first &lt;p&gt; inside the detail header.
        /// Quotes, tabs, line breaks and double spaces are then stripped, but single spaces are
        /// kept.
        /// </summary>
        private string ParseSubtitle()
        {
            string subtitle = "";


            subtitle = (string)GetBetween(PageHtml, "<p class=\"tb-subtitle\">", "</p>");

            if (subtitle == "")
            {
                subtitle = (string)GetBetween(PageHtml, "<div class=\"tb-detail-hd\">", "</div>");
                subtitle = (string)GetBetween(subtitle, "<p>", "</p>");
            }
            subtitle = ((string)ReplaceText(((string)ReplaceText(ReplaceText(subtitle.Replace("\t", ""), "\r", ""), "\n", "")).Replace("\"", ""), "'", "")).Replace("  ", "");


            return subtitle;
        }

        private List<string> ParseImages()
        {
            List<string> images = new List<string>();
            // auctionImages is a comma-separated array such as ["a.jpg","b.jpg"]. Its items are
            // split on commas here and stripped of quotes in the loop below. If the array is
            // absent, the split gives no parts and the thumbnail list is used instead.
            string[] parts = TextTools.TextExtractor.ExtractBetween(this.CleanedHtml, "auctionImages:[", "]").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                string thumbs = TextTools.TextExtractor.ExtractBetween(this.CleanedHtml, "class=\"tb-thumbtm-clear\"", "</ul>");
                // Takes the src of every img inside the thumbnail list, which runs from the
                // tb-thumbtm-clear class to its closing </ul>.
                parts = TextTools.TextExtractor.ExtractAllBetween(thumbs, "<imgsrc=\"", "\"");
            }

            for (int n = 0; n < parts.Length; n++)
            {
                string image = parts[n].Replace("\r", "").Replace("\n", "").Replace("\"", "").Replace("'", "");
                images.Add(image);
            }
            return images;
        }

        private List<string[]> ParseAttributes()
        {
            List<string[]> attributes = new List<string[]>();
            string line = null;
            // Each <li>'s text runs from its first '>' to the next '<', so nested markup cuts it
            // short. Full-width colons are normalised so that "Brand：X" splits like "Brand:X".
            string[] items = TextTools.TextExtractor.ExtractAllBetween(TextTools.TextExtractor.ExtractBetween(this.PageHtml, "class=\"attributes-list\">", "</ul>"), "<li", "/li>");
            foreach (string item in items)
            {
                line = TextTools.TextExtractor.ExtractBetween(item, ">", "<").Replace("：", ":");
                // Only the first colon splits, so a value such as "16:9" stays whole.
                string[] pair = line.Split(":".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length >= 2)
                {
                    pair[0] = pair[0].Trim();
                    pair[1] = pair[1].Trim();
                    if (pair[0] != "" && pair[1] != "")
                    {
                        attributes.Add(pair);
                    }
                }
            }
            // Each fallback runs only when the previous source found no rows at all, not when its
            // rows produced no valid pairs. items is reassigned each time, so the next check sees
            // the latest source.
            if (items.Length == 0)
            {
                // Extraction consumes the "<tr><th>" start marker and the "</td>" end marker, so
                // the row is re-wrapped before its <th> name and <td> value are read.
                items = TextTools.TextExtractor.ExtractAllBetween(TextTools.TextExtractor.ExtractBetween(this.PageHtml, "<table class=\"tm-tableAttr\">", "</table>"), "<tr><th>", "</td>");
                string[] rows = items;
                foreach (string row in rows)
                {
                    line = "<tr><th>" + row + "</td>";
                    string[] cells = new string[2];
                    cells[0] = TextTools.TextExtractor.ExtractBetween(line, "<th>", "</th>").Replace("：", ":");
                    cells[1] = TextTools.TextExtractor.ExtractBetween(line, "<td>", "</td>").Replace("：", ":");
                    if (cells.Length >= 2)
                    {
                        cells[0] = cells[0].Trim();
                        cells[1] = HttpUtility.HtmlDecode(cells[1]).Trim();
                        if (cells[0] != "" && cells[1] != "")
                        {
                            attributes.Add(cells);
                        }
                    }
                }
            }
            if (items.Length == 0)
            {
                items = TextTools.TextExtractor.ExtractAllBetween(TextTools.TextExtractor.ExtractBetween(PageHtml, "id=\"J_AttrUL\">", "</ul>"), "<li", "/li>");
                foreach (string listItem in items)
                {
                    line = TextTools.TextExtractor.ExtractBetween(listItem, ">", "<").Replace("：", ":");
                    string[] listPair = line.Split(":".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
                    if (listPair.Length >= 2)
                    {
                        listPair[0] = listPair[0].Trim();
                        listPair[1] = HttpUtility.HtmlDecode(listPair[1]).Trim();
                        if (listPair[0] != "" && listPair[1] != "")
                        {
                            attributes.Add(listPair);
                        }
                    }
                }
            }

            if (items.Length == 0)
            {
                // As a last resort, reads JSON arrays written as "attrs":[...] and takes name and
                // value from each {...} object. A value is cut at its first double quote.
                string[] attrBlocks = TextTools.TextExtractor.ExtractAllBetween(this.PageHtml, "\"attrs\":[", "]");
                foreach (string attrBlock in attrBlocks)
                {
                    string[] attrObjects = TextTools.TextExtractor.ExtractAllBetween(attrBlock, "{", "}");
                    foreach (string attrObject in attrObjects)
                    {
                        string[] nameValue = new string[2];
                        nameValue[0] = TextTools.TextExtractor.ExtractBetween(attrObject, "\"name\":\"", "\"");
                        nameValue[1] = TextTools.TextExtractor.ExtractBetween(attrObject, "\"value\":\"", "\"");

                        if (nameValue[0] != "" && nameValue[1] != "")
                        {
                            attributes.Add(nameValue);
                        }
                    }
                }
            }

            // Removes the &nbsp; entity from every value. Only the table and J_AttrUL sources
            // HTML-decode their values, so the other two can still contain it.
            foreach (string[] attribute in attributes)
            {
                attribute[1] = attribute[1].Replace("&nbsp;", "");
            }
            return attributes;
        }

        /// <summary>
        /// Reads the data-sellerid attribute, falling back to a sellerId script value, and returns
        /// "" when neither exists.
        /// </summary>
        internal string ParseSellerId()
        {
            string sellerId = "";
            sellerId = (string)GetBetween(PageHtml, "data-sellerid=\"", "\"");

            if (sellerId == "")
            {
                sellerId = (string)GetBetween(PageHtml, "sellerId:\"", "\"");
            }
            return sellerId;
        }

        internal string ParseValPointRate()
        {
            // Takes the text after "valPointRate": up to the next comma, then removes quotes and
            // spaces, so "valPointRate": "0.5", gives 0.5.
            return (string)ReplaceText(((string)GetBetween(PageHtml, "\"valPointRate\":", ",")).Replace("\"", ""), " ", "");
        }

        /// <summary>
        /// Prefers an unquoted "status:" value up to the next comma, then the quoted auctionStatus
        /// string. The first form keeps any spaces or quotes around the value.
        /// </summary>
        internal string ParseAuctionStatus()
        {
            string status = "";
            status = (string)GetBetween(PageHtml, "status:", ",");

            if (status == "")
            {
                status = (string)GetBetween(PageHtml, "\"auctionStatus\":\"", "\"");
            }
            return status;
        }

        /// <summary>
        /// Each helper casts its object arguments to string, char[] or JsonReader and forwards the
        /// call. An argument of another type throws InvalidCastException, and a null text throws
        /// when its member is called.
        /// </summary>
        internal static object DeserializeJson(object text) { return ListingScraper.FetchItemPage(((string)text)); }
		internal static object ReplaceText(object text, object oldValue, object newValue) { return (((string)text).Replace(((string)oldValue), ((string)newValue))); }
		internal static object SplitBetween(object text, object start, object end) { return ((TextTools.TextExtractor.ExtractAllBetween(((string)text), ((string)start), ((string)end)))); }
		internal static object ConcatThree(object first, object second, object third) { return ((((string)first) + ((string)second) + ((string)third))); }
		internal static object GetBetween(object text, object start, object end) { return ((TextTools.TextExtractor.ExtractBetween(((string)text), ((string)start), ((string)end)))); }
		internal static bool IsNotEqual(object left, object right) { return (((string)left) != ((string)right)); }
		internal static object ToChars(object text) { return ((((string)text).ToCharArray())); }
		internal static object SplitByChars(object text, object separators, StringSplitOptions options) { return ((((string)text).Split(((char[])separators), (options)))); }
		internal static bool IsEqual(object left, object right) { return ((((string)left) == ((string)right))); }
		internal static object ReadToDictionary(object reader) { return (((JsonReader)reader).Parse()); }
		internal static int GetLength(object text) { return ((((string)text).Length)); }
		internal static object SubstringOf(object text, int start, int length) { return ((((string)text)).Substring(start, length)); }
		internal static object TrimText(object text) { return ((((string)text).Trim())); }
		internal static bool IsNotEqualDecimal(decimal left, decimal right) { return (left != right); }
    }
}

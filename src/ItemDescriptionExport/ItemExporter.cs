/*
 * Builds one tab-separated export row per product page. BuildExportRecord parses the page HTML
 * with two parsers and merges their profiles. It then fills a TextBufferSet with title, category,
 * SKU and property strings, price, region, fixed defaults and the description text that
 * ExtractDescription finds and downloads. RemoveSmallImages prunes the <img> list in TextBuffer39,
 * which BuildExportRecord does not fill, and FormatRow joins selected buffers into one row,
 * quoting the text fields. The constructor creates pageLoader, itemService and cityLocator once,
 * and every record reuses them; the static members cast Object arguments to concrete types and
 * make one call each.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace ItemDescriptionExport
{
    internal partial class ItemExporter
    {
        /// <summary>
        /// Shared GBK session, used only for the first request to a found description address;
        /// FetchDescriptionText opens its own session on each call.
        /// </summary>
        internal Web.Http.HttpSession pageLoader;
        internal CategoryProperties.ItemService itemService;
        internal CityRegions.CityLocator cityLocator;
        /// <summary>
        /// itemService and cityLocator are created before pageLoader; GetEncoding throws if the
        /// runtime cannot resolve the GBK code page, which on .NET Core needs a registered
        /// code-pages provider.
        /// </summary>
        internal ItemExporter()
        {
            itemService = new CategoryProperties.ItemService();
            cityLocator = new CityRegions.CityLocator();
            InitializeState(this);
            pageLoader = new Web.Http.HttpSession((System.Text.Encoding)ItemExporter.GetEncoding("GBK"));
        }
        /// <summary>
        /// Wraps the value in double quotes without escaping, so any quote inside must already be
        /// doubled, as FetchDescriptionText does for descriptions; a null value yields two quotes,
        /// since concatenation treats null as empty.
        /// </summary>
        private String Quote(String value)
        {
            return "\"" + value + "\"";
        }
        /// <summary>
        /// Returns the input text unchanged when it parses to a nonzero number, and "0" when it
        /// parses to zero or fails to parse. For example "12.50" stays "12.50", "0.00" becomes "0",
        /// and "abc" throws inside the try, leaves number at 0 and also becomes "0".
        /// </summary>
        private String NumberOrZero(String value)
        {
            String result = value;
            Decimal number = 0;
            try
            {
                number = ItemExporter.ToDecimal(value);
            }
            catch
            {
            }
            if (ItemExporter.DecimalEquals(number, 0))
            {
                result = "0";
            }
            return result;
        }
        /// <summary>
        /// Searches the page for a description address, trying each pattern below only while url is
        /// still empty, so the first pattern that matches wins; with no match it returns "" without
        /// any network request.
        /// </summary>
        internal String ExtractDescription(String html)
        {
            String url, text;
            // The first two patterns expect a space after the colon and the next two expect none,
            // so both spacing styles of the same keys are covered.
            url = TextTools.TextExtractor.ExtractBetween(html, "\"descUrl\": \"", "\"");
            if (url != "")
            {
                url = (String)ItemExporter.ConcatStrings("https:", url);
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = TextTools.TextExtractor.ExtractBetween(html, "\"httpsDescUrl\": \"", "\"");
                if (url != "")
                {
                    url = (String)ItemExporter.ConcatStrings("https:", url);
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = (String)ItemExporter.ExtractBetween(html, "\"descUrl\":\"", "\"");
                if (url != "")
                {
                    url = "https:" + url;
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = (String)ItemExporter.ExtractBetween(html, "\"httpsDescUrl\":\"", "\"");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = "https:" + url;
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                // From here on the marker includes the host itself, so ExtractBetween yields only
                // the path after the host, and the scheme and host are put back in front; each of
                // the three hosts is tried in single-quoted and then double-quoted form.
                url = (String)ItemExporter.ExtractBetween(html, "'//dscnew.taobao.com", "'");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = (String)ItemExporter.ConcatStrings("https://dscnew.taobao.com", url);
                }
            }
            if (url == "")
            {
                url = (String)ItemExporter.ExtractBetween(html, "\"//dscnew.taobao.com", "\"");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = "https://dscnew.taobao.com" + url;
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = (String)ItemExporter.ExtractBetween(html, "'//desc.alicdn.com", "'");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = (String)ItemExporter.ConcatStrings("https://desc.alicdn.com", url);
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = (String)ItemExporter.ExtractBetween(html, "\"//desc.alicdn.com", "\"");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = (String)ItemExporter.ConcatStrings("https://desc.alicdn.com", url);
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = (String)ItemExporter.ExtractBetween(html, "'//dsc.taobaocdn.com", "'");
                if (url != "")
                {
                    // This last host is rebuilt with http rather than https, which is also the
                    // host the first retry below switches to.
                    url = (String)ItemExporter.ConcatStrings("http://dsc.taobaocdn.com", url);
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                url = TextTools.TextExtractor.ExtractBetween(html, "\"//dsc.taobaocdn.com", "\"");
                if (ItemExporter.StringNotEquals(url, ""))
                {
                    url = (String)ItemExporter.ConcatStrings("http://dsc.taobaocdn.com", url);
                }
            }
            if (ItemExporter.StringEquals(url, ""))
            {
                return "";
            }
            ItemExporter.LoadPage(pageLoader, url);
            text = FetchDescriptionText(url);
            // An empty result triggers retries. The first retry swaps the https host for the older
            // http host. The second retry swaps that older host for the CDN one. These replacements
            // only take effect when the URL contains the host being replaced, so other addresses
            // are simply fetched again.
            if (ItemExporter.StringEquals(text, ""))
            {
                url = (String)ItemExporter.ReplaceText(url, "https://dscnew.taobao.com", "http://dsc.taobaocdn.com");
                text = FetchDescriptionText(url);
                if (ItemExporter.StringEquals(text, ""))
                {
                    url = url.Replace("//dsc.taobaocdn.com", "//desc.alicdn.com");
                    text = FetchDescriptionText(url);
                }
            }
            return text;
        }
        /// <summary>
        /// Downloads the given address with a fresh GBK session, takes the script text between "var
        /// desc='" and "';" and flattens it into a single line that fits a quoted field.
        /// </summary>
        internal String FetchDescriptionText(String url)
        {
            Web.Http.HttpSession loader = new Web.Http.HttpSession((System.Text.Encoding)ItemExporter.GetEncoding("GBK"));
            // A protocol-relative address such as "//host/x" gets "https:" in front; any other
            // address is fetched as given.
            if (ItemExporter.StringEquals(ItemExporter.FirstChars(url, 2), "//"))
            {
                url = (String)ItemExporter.ConcatStrings("https:", url);
            }
            // When the markers are absent, the result is expected to be empty, which is what makes
            // ExtractDescription retry.
            String script = TextTools.TextExtractor.ExtractBetween(loader.Get(url).aEXuW0LsOg, "var desc='", "';");
            // The replacements run innermost first. A backslash followed by a newline is dropped
            // before newlines become spaces, so "a\<newline>b" becomes "ab", not "a\ b". Tabs, CR
            // and LF each become a space, and every double quote is doubled, so 'say "hi"' becomes
            // 'say ""hi""' for Quote in FormatRow.
            return (String)ItemExporter.ReplaceText(ItemExporter.ReplaceText(ItemExporter.ReplaceText(ItemExporter.ReplaceText(ItemExporter.ReplaceText(script, "\\\n", ""), "\t", " "), "\"", "\"\""), "\r", " "), "\n", " ");
        }
        /// <summary>
        /// Fills one TextBufferSet from a product page. Title, category, price, stock, pictures,
        /// ship-from and attributes come from the ProductDetail profile, while subtitle,
        /// description, seller id and the two numeric page values come from the ProductPageParser.
        /// The remaining fields get fixed values.
        /// </summary>
        internal Initialization.TextBufferSet BuildExportRecord(String html, String reserved)
        {
            Initialization.TextBufferSet record = new Initialization.TextBufferSet();
            ItemRecords.ItemRecordBuilder builder = new ItemRecords.ItemRecordBuilder();
            // The same HTML is parsed twice: ParseItem yields profile and BuildProductInfo yields
            // pageProfile.
            Profiles.Profile profile = (Profiles.Profile)ItemExporter.ParseItem(new ProductDetails.ProductDetail(html));
            ProductScraper.ProductPageParser parser = new ProductScraper.ProductPageParser(html);
            Profiles.Profile pageProfile = (Profiles.Profile)ItemExporter.BuildProductInfo(parser);
            // If one source returns null, the other is used for both. If both are null, the access
            // to profile.Price below throws a NullReferenceException.
            if (profile == null)
            {
                profile = pageProfile;
            }
            if (pageProfile == null)
            {
                pageProfile = profile;
            }
            // Price and Stock are copied only when they are empty strings; a null value is not
            // treated as empty here.
            if (ItemExporter.StringEquals(profile.Price, ""))
            {
                profile.Price = pageProfile.Price;
            }
            if (ItemExporter.StringEquals(profile.Stock, ""))
            {
                profile.Stock = pageProfile.Stock;
            }
            // Both profiles are normalized because later fields read from each. When one source
            // was null, both variables hold the same object, so it is normalized twice.
            ItemExporter.NormalizePictureUrls(builder, profile, cityLocator);
            ItemExporter.NormalizePictureUrls(builder, pageProfile, cityLocator);
            record.TextBuffer46 = html;
            record.TextBuffer01 = profile.Title;
            record.TextBuffer02 = profile.CategoryId;
            record.TextBuffer44 = pageProfile.Subtitle;
            record.Options = profile;
            // The template lookup uses TextBuffer02, so it must follow the category assignment
            // just above, and NameSaleProperties runs before the SKU and property strings are
            // built from the profile.
            record.Context = (Documents.Document)ItemExporter.GetPropertyTemplate(itemService, record.TextBuffer02);
            builder.NameSaleProperties(profile, record.Context);
            record.TextBuffer35 = (String)ItemExporter.BuildSkuString(builder, profile);
            record.TextBuffer41 = (String)ItemExporter.BuildPropertyString(builder, profile, true);
            // The description is searched in parser.PageHtml rather than in the html argument.
            record.TextBuffer24 = ExtractDescription(parser.PageHtml);
            record.TextBuffer08 = profile.Price;
            record.TextBuffer03 = (String)ItemExporter.ParseSellerId(parser);
            // Both parsed values pass through NumberOrZero, so an unparsable value such as "" or
            // "n/a" is stored as "0".
            record.TextBuffer33 = NumberOrZero((String)ItemExporter.ParseValPointRate(parser));
            record.TextBuffer04 = NumberOrZero((String)ItemExporter.ParseAuctionStatus(parser));
            // With no pictures TextBuffer34 keeps whatever value the new TextBufferSet started
            // with.
            if (profile.Pictures.Count > 0)
            {
                record.TextBuffer34 = profile.Pictures[0];
            }
            record.TextBuffer07 = "b";
            record.TextBuffer11 = "0";
            record.TextBuffer22 = "0";
            record.TextBuffer30 = "";
            record.TextBuffer09 = "0";
            record.TextBuffer20 = "0";
            record.TextBuffer21 = "0";
            record.TextBuffer23 = "1980-01-01 00:00:00";
            record.TextBuffer28 = "0";
            record.TextBuffer31 = "200";
            record.TextBuffer29 = "0";
            record.TextBuffer18 = "1";
            record.TextBuffer19 = "1";
            // The locator result must have at least two elements; index 0 goes to TextBuffer05 and
            // index 1 to TextBuffer06.
            String[] regionParts = (String[])ItemExporter.FindCityRegion(cityLocator, profile.ShipFrom);
            record.TextBuffer05 = regionParts[0];
            record.TextBuffer06 = regionParts[1];
            record.TextBuffer10 = profile.Stock;
            record.TextBuffer38 = html;
            Metadata.PageMetadata metadata = itemService.MatchAttributes(record.Context, profile.Attributes);
            record.TextBuffer25 = metadata.PrimaryText;
            // The property string built without names is appended directly to the matched primary
            // text, with no separator.
            record.TextBuffer25 = (String)ItemExporter.ConcatStrings(record.TextBuffer25, ItemExporter.BuildPropertyString(builder, profile, false));
            record.TextBuffer36 = metadata.SecondaryText;
            record.TextBuffer37 = metadata.TertiaryText;
            // Length limits are applied last so earlier steps see the full text: 60 for
            // TextBuffer01 and 150 for TextBuffer44.
            record.TextBuffer01 = TextTools.TextExtractor.TruncateToBytes(record.TextBuffer01, 60);
            record.TextBuffer44 = (String)ItemExporter.TruncateField(record.TextBuffer44, 150);
            return record;
        }
        /// <summary>
        /// Walks each path listed between &lt;img&gt; and &lt;/img&gt; in TextBuffer39 and deletes
        /// the whole tag for a local picture that fails to load, is under 2048 bytes, has a side
        /// ratio of 8 or more, or is a GIF. A final pass clears empty tags.
        /// </summary>
        internal void RemoveSmallImages(Initialization.TextBufferSet record)
        {
            // Paths may repeat. Replace removes every copy of a tag at once, so a later duplicate
            // is loaded again and its replace changes nothing.
            String[] paths = (String[])ItemExporter.SplitBetween(record.TextBuffer39, "<img>", "</img>");
            for (Int32 index = 0; index < paths.Length; index++)
            {
                String path = paths[index];
                // Only downloaded pictures are checked; an address (description pictures not
                // moved) stays as it is.
                if (path.IndexOf("//") > -1)
                {
                    continue;
                }
                // Any failure to read or decode the file, including a missing file or an empty
                // path, leaves image null and marks the tag for removal.
                System.Drawing.Image image = null;
                try
                {
                    image = (System.Drawing.Image)ItemExporter.LoadImageFile(path);
                }
                catch
                {
                }
                Boolean remove;
                if (image == null)
                {
                    remove = true;
                }
                else if (ItemExporter.GetFileLength(new System.IO.FileInfo(path)) < 2048)
                {
                    remove = true;
                }
                else
                {
                    // Both ratios use decimal division. A 1600 by 150 picture gives a width ratio
                    // of about 10.67 and is removed, while an 800 by 200 picture gives 4 and 0.25
                    // and is kept.
                    Decimal widthRatio = ItemExporter.DivideDecimal(ItemExporter.IntToDecimal(ItemExporter.GetImageWidth(image)), ItemExporter.IntToDecimal(image.Height));
                    Decimal heightRatio = ItemExporter.IntToDecimal(ItemExporter.GetImageHeight(image)) / ItemExporter.IntToDecimal(ItemExporter.GetImageWidth(image));
                    // Formats are compared by Guid because the RawFormat object of a loaded image
                    // is a different instance from ImageFormat.Gif.
                    remove = ItemExporter.DecimalAtLeast(widthRatio, 8)
                        || heightRatio >= 8
                        || ((System.Drawing.Imaging.ImageFormat)ItemExporter.GetImageFormat(image)).Guid == ItemExporter.GetFormatGuid(ItemExporter.GetGifFormat());
                }
                // The image is disposed before the text is edited, whether or not the tag is
                // removed.
                if (image != null)
                {
                    image.Dispose();
                }
                if (remove)
                {
                    record.TextBuffer39 = (String)ItemExporter.ReplaceText(record.TextBuffer39, ItemExporter.ConcatThree("<img>", path, "</img>"), "");
                }
            }
            // Deletes any leftover tag pair with nothing between the markers.
            record.TextBuffer39 = (String)ItemExporter.ReplaceText(record.TextBuffer39, "<img></img>", "");
        }
        /// <summary>
        /// Joins the buffers in a fixed column order that is not numeric: 41, 42, 43, 38, 44 and 39
        /// come last, and 40, 45 and 46 are not written. Text columns are wrapped by Quote and
        /// numeric ones are written bare. Each column, the last included, is followed by a tab, and
        /// String.Concat writes a null buffer as empty text.
        /// </summary>
        internal String FormatRow(Initialization.TextBufferSet record)
        {
            String row = "";
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer01), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer02, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer03), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer04, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer05), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer06), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer07), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer08, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer09, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer10, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer11, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer12, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer13, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer14, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer15, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer16, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer17, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer18, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer19, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer20, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer21, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer22, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer23), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer24), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer25), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer26, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer27, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer28, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer29, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer30), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer31, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer32, "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer33, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer34), "\t");
            row = (String)ItemExporter.ConcatThree(row, record.TextBuffer35, "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer36), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer37), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer41), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer42), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer43), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer38), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer44), "\t");
            row = (String)ItemExporter.ConcatThree(row, Quote(record.TextBuffer39), "\t");
            return row;
        }
        internal static Object GetEncoding(Object name)
        {
            return System.Text.Encoding.GetEncoding((String)name);
        }
        /// <summary>
        /// Parses with the current culture; a null string gives 0 and non-numeric text throws
        /// FormatException, which NumberOrZero catches.
        /// </summary>
        internal static Decimal ToDecimal(Object value)
        {
            return Convert.ToDecimal((String)value);
        }
        internal static Boolean DecimalEquals(Decimal left, Decimal right)
        {
            return left == right;
        }
        /// <summary>
        /// Casting both sides to String makes == an ordinal value comparison, so two nulls are
        /// equal; a non-string argument throws InvalidCastException.
        /// </summary>
        internal static Boolean StringEquals(Object left, Object right)
        {
            return (String)left == (String)right;
        }
        internal static Object ConcatStrings(Object first, Object second)
        {
            return String.Concat((String)first, (String)second);
        }
        internal static Object ExtractBetween(Object text, Object start, Object end)
        {
            return TextTools.TextExtractor.ExtractBetween((String)text, (String)start, (String)end);
        }
        internal static Boolean StringNotEquals(Object left, Object right)
        {
            return (String)left != (String)right;
        }
        internal static Object LoadPage(Object loader, Object url)
        {
            return ((Web.Http.HttpSession)loader).Get((String)url);
        }
        internal static Object ReplaceText(Object text, Object oldValue, Object newValue)
        {
            return ((String)text).Replace((String)oldValue, (String)newValue);
        }
        /// <summary>
        /// Returns the leading characters of the text; ExtractDescription and FetchDescriptionText
        /// use it to detect a "//" prefix.
        /// </summary>
        internal static Object FirstChars(Object text, Int32 count)
        {
            return TextTools.TextExtractor.Left((String)text, count);
        }
        internal static Object ParseItem(Object parser)
        {
            return ((ProductDetails.ProductDetail)parser).ParseItem();
        }
        internal static Object BuildProductInfo(Object parser)
        {
            return ((ProductScraper.ProductPageParser)parser).BuildProductInfo();
        }
        internal static void NormalizePictureUrls(Object builder, Object profile, Object locator)
        {
            ((ItemRecords.ItemRecordBuilder)builder).NormalizePictureUrls((Profiles.Profile)profile, (CityRegions.CityLocator)locator);
        }
        internal static Object GetPropertyTemplate(Object service, Object key)
        {
            return ((CategoryProperties.ItemService)service).GetPropertyTemplate((String)key);
        }
        internal static Object BuildSkuString(Object builder, Object profile)
        {
            return ((ItemRecords.ItemRecordBuilder)builder).BuildSkuString((Profiles.Profile)profile);
        }
        internal static Object BuildPropertyString(Object builder, Object profile, Boolean withNames)
        {
            return ((ItemRecords.ItemRecordBuilder)builder).BuildPropertyString((Profiles.Profile)profile, withNames);
        }
        internal static Object ParseSellerId(Object parser)
        {
            return ((ProductScraper.ProductPageParser)parser).ParseSellerId();
        }
        internal static Object ParseValPointRate(Object parser)
        {
            return ((ProductScraper.ProductPageParser)parser).ParseValPointRate();
        }
        internal static Object ParseAuctionStatus(Object parser)
        {
            return ((ProductScraper.ProductPageParser)parser).ParseAuctionStatus();
        }
        internal static Object FindCityRegion(Object locator, Object city)
        {
            return ((CityRegions.CityLocator)locator).FindCityRegion((String)city);
        }
        internal static Object TruncateField(Object text, Int32 length)
        {
            return TextTools.TextExtractor.TruncateToBytes((String)text, length);
        }
        internal static Object SplitBetween(Object text, Object start, Object end)
        {
            return TextTools.TextExtractor.ExtractAllBetween((String)text, (String)start, (String)end);
        }
        /// <summary>
        /// The MemoryStream is left open because GDI+ needs the stream for as long as the returned
        /// image lives; the whole file is read into memory first.
        /// </summary>
        internal static Object LoadImageFile(Object path)
        {
            // Read through a managed stream, so the file is not held open and a "\" path is mapped.
            return System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes((String)path)));
        }
        internal static Object ConcatThree(Object first, Object second, Object third)
        {
            return String.Concat((String)first, (String)second, (String)third);
        }
        internal static Int64 GetFileLength(Object file)
        {
            return ((System.IO.FileInfo)file).Length;
        }
        internal static Int32 GetImageWidth(Object image)
        {
            return ((System.Drawing.Image)image).Width;
        }
        internal static Decimal IntToDecimal(Int32 value)
        {
            return (Decimal)value;
        }
        /// <summary>
        /// A zero divisor throws DivideByZeroException.
        /// </summary>
        internal static Decimal DivideDecimal(Decimal dividend, Decimal divisor)
        {
            return dividend / divisor;
        }
        internal static Int32 GetImageHeight(Object image)
        {
            return ((System.Drawing.Image)image).Height;
        }
        internal static Boolean DecimalAtLeast(Decimal value, Decimal minimum)
        {
            return value >= minimum;
        }
        internal static Object GetImageFormat(Object image)
        {
            return ((System.Drawing.Image)image).RawFormat;
        }
        internal static Object GetGifFormat()
        {
            return System.Drawing.Imaging.ImageFormat.Gif;
        }
        /// <summary>
        /// Returns the Guid that identifies the format, which is what the GIF test in
        /// RemoveSmallImages compares.
        /// </summary>
        internal static System.Guid GetFormatGuid(Object format)
        {
            return ((System.Drawing.Imaging.ImageFormat)format).Guid;
        }
        static void InitializeState(object o) { }
    }
}

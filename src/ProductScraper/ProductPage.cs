/*
 * Parses one product page's HTML into attribute pairs, image lists, selectable properties and SKU
 * records, then flattens them into delimited strings. The constructor keeps the raw HTML and a
 * copy with spaces removed. ParseAttributes reads the raw copy. ParseImages, ParseProperties and
 * ParseSkus read the space-free copy, so their search markers such as "<imgsrc=" contain no
 * spaces. ParseImages and ParseProperties replace ImageList and Variants with new lists, so
 * NormalizeAllUrls must run after them or its edits are lost.
 */
using System;
using System.Web;
using System.IO;
using System.Collections.Generic;
using HtmlTools;

namespace ProductScraper {
    internal class ProductPage {
        /// <summary>
        /// Unchanged page text; only ParseAttributes searches it.
        /// </summary>
        internal string RawHtml;
        /// <summary>
        /// Search text for images, properties and SKUs; the space removal is why their markers read
        /// like "&lt;dtclass=".
        /// </summary>
        internal string NormalizedHtml;
        /// <summary>
        /// Each entry is at least a name/value pair; the colon-split layouts keep any extra pieces,
        /// so "Time:12:30" is stored as three strings.
        /// </summary>
        internal List<string[]> Attributes;
        internal List<string[]> ImageList;
        /// <summary>
        /// Each entry is [running index, swatch image URL, property value], built from Properties
        /// entries that have an image.
        /// </summary>
        internal List<string[]> Variants;
        /// <summary>
        /// Each entry is [property value, display name, swatch image URL or ""].
        /// </summary>
        internal List<string[]> Properties;
        internal List<SkuEntry> Skus;
        internal List<SkuAttribute> SkuAttributes;

        internal ProductPage(string html) {
            // Every list starts empty, so the Build methods return "" if called before parsing.
            Attributes = new List<string[]>();
            ImageList = new List<string[]>();
            Variants = new List<string[]>();
            Properties = new List<string[]>();
            Skus = new List<SkuEntry>();
            SkuAttributes = new List<SkuAttribute>();
            RawHtml = html;
            NormalizedHtml = html.Replace("  ", "").Replace(" ", "").Replace(" ", "");
        }

        internal void NormalizeAllUrls() {
            string picUrl;
            int i;
            // Element 1 of each ImageList and Variants entry is the URL; it is rewritten in place.
            for (i = 0; i < this.ImageList.Count; i++) {
                picUrl = this.ImageList[i][1];
                this.ImageList[i][1] = this.NormalizeImageUrl(picUrl);
            }

            int j;
            for (j = 0; j < this.Variants.Count; j++) {
                picUrl = this.Variants[j][1];
                this.Variants[j][1] = this.NormalizeImageUrl(picUrl);
            }
        }

        private string NormalizeImageUrl(string picUrl) {
            string s = picUrl;
            if (s.IndexOf("http:") == -1 && s.IndexOf("https:") == -1) {
                s = "http:" + picUrl;
            }

            int idx = s.LastIndexOf("_");
            if (idx == -1) {
                return s;
            }

            try {
                string path = this.GetExtension(s);
                // Leaves the URL alone when it has no extension, an extension over five characters
                // including the dot, an underscore within the first six characters, or five or
                // fewer characters from the underscore to the end.
                if (path == "" || path.Length > 5 || idx <= 5 || (s.Length - idx) <= 5) {
                    return s;
                }

                string beforeSuffix = s.Substring(idx - path.Length, path.Length);
                string otherStringInUrlNeed = s.Substring(idx, s.Length - idx);
                // The suffix is also removed when it holds both "x" and "q90", even if the text
                // before the underscore is not the extension.
                if (beforeSuffix == path
                        || (otherStringInUrlNeed.IndexOf("x") > -1 && otherStringInUrlNeed.IndexOf("q90") > -1)) {
                    s = s.Replace(otherStringInUrlNeed, "");
                }
            } catch {
            }

            return s;
        }

        /// <summary>
        /// Returns the text from the last dot to the end, dot included, after cutting any query
        /// string; "a.png?v=1" gives ".png", and a URL with no dot gives "".
        /// </summary>
        private string GetExtension(string url) {
            string ext = "";
            try {
                string seturl = url;
                int idx = seturl.IndexOf("?");
                if (-1 < idx) {
                    seturl = seturl.Substring(0, idx);
                }

                idx = seturl.LastIndexOf(".");
                if (-1 < idx) {
                    ext = seturl.Substring(idx, seturl.Length - idx);
                }
            } catch {
            }

            return ext;
        }

        /// <summary>
        /// Tries four layouts in order. Each fallback runs only when the previous layout found no
        /// items, not when it found items but kept none.
        /// </summary>
        internal void ParseAttributes() {
            string itemString;
            string[] values;
            int i;
            string[] array = HtmlHelper.GetAllBetween(
                    HtmlHelper.GetBetween(this.RawHtml, "class=\"attributes-list\">", "</ul>"), "<li", "/li>");
            for (i = 0; i < array.Length; i++) {
                // Takes the item's first text run and turns full-width colons into ASCII ones
                // before splitting.
                itemString = HtmlHelper.GetBetween(array[i], ">", "<").Replace("：", ":");
                // RemoveEmptyEntries drops empty pieces, so "Brand:" gives one piece and is
                // skipped.
                values = itemString.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (values.Length < 2) {
                    continue;
                }

                values[0] = values[0].Trim();
                values[1] = values[1].Trim();
                if (values[0] != "" && values[1] != "") {
                    this.Attributes.Add(values);
                }
            }

            if (array.Length == 0) {
                array = HtmlHelper.GetAllBetween(
                        HtmlHelper.GetBetween(this.RawHtml, "<table class=\"tm-tableAttr\">", "</table>"), "<tr><th>", "</td>");
                for (i = 0; i < array.Length; i++) {
                    // GetAllBetween does not return its markers, so they are put back to let the
                    // th and td cells be found again.
                    itemString = "<tr><th>" + array[i] + "</td>";
                    values = new string[2];
                    values[0] = HtmlHelper.GetBetween(itemString, "<th>", "</th>").Replace("：", ":");
                    values[1] = HtmlHelper.GetBetween(itemString, "<td>", "</td>").Replace("：", ":");
                    values[0] = values[0].Trim();
                    // Only the value is HTML-decoded; the name keeps entities.
                    values[1] = HttpUtility.HtmlDecode(values[1]).Trim();
                    if (values[0] != "" && values[1] != "") {
                        this.Attributes.Add(values);
                    }
                }
            }

            if (array.Length == 0) {
                array = HtmlHelper.GetAllBetween(
                        HtmlHelper.GetBetween(this.RawHtml, "id=\"J_AttrUL\">", "</ul>"), "<li", "/li>");
                for (i = 0; i < array.Length; i++) {
                    itemString = HtmlHelper.GetBetween(array[i], ">", "<").Replace("：", ":");
                    values = itemString.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length < 2) {
                        continue;
                    }

                    values[0] = values[0].Trim();
                    values[1] = HttpUtility.HtmlDecode(values[1]).Trim();
                    if (values[0] != "" && values[1] != "") {
                        this.Attributes.Add(values);
                    }
                }
            }

            if (array.Length == 0) {
                // Last resort: scans script data for "attrs" arrays and reads each brace-delimited
                // object's quoted name and value by plain string search.
                string[] lit = HtmlHelper.GetAllBetween(this.RawHtml, "\"attrs\":[", "]");
                for (i = 0; i < lit.Length; i++) {
                    string[] objects = HtmlHelper.GetAllBetween(lit[i], "{", "}");
                    for (int j = 0; j < objects.Length; j++) {
                        string[] element = new string[2];
                        element[0] = HtmlHelper.GetBetween(objects[j], "\"name\":\"", "\"");
                        element[1] = HtmlHelper.GetBetween(objects[j], "\"value\":\"", "\"");
                        if (element[0] != "" && element[1] != "") {
                            this.Attributes.Add(element);
                        }
                    }
                }
            }

            // Runs on entries from every layout, so "&nbsp;" is also removed from values that were
            // not HTML-decoded.
            foreach (string[] attribute in this.Attributes) {
                attribute[1] = attribute[1].Replace("&nbsp;", "");
            }
        }

        internal void ParseImages() {
            List<string[]> list;
            string[] array;
            int i;
            list = new List<string[]>();
            // Takes the inline image array first; commas split the URLs, and quotes and line
            // breaks are stripped from each below.
            array = HtmlHelper.GetBetween(this.NormalizedHtml, "auctionImages:[", "]")
                    .Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (array.Length == 0) {
                // Fallback reads img src values from the thumbnail list.
                array = HtmlHelper.GetAllBetween(
                        HtmlHelper.GetBetween(this.NormalizedHtml, "class=\"tb-thumbtm-clear\"", "</ul>"), "<imgsrc=\"", "\"");
            }

            for (i = 0; i < array.Length; i = (i + 1)) {
                string picUrl = array[i].Replace("\"", "").Replace("\r", "").Replace("\n", "");
                list.Add(new string[] {
                            i.ToString(),
                            picUrl});
            }

            this.ImageList = list;
        }

        internal void ParseProperties() {
            List<string[]> properties = new List<string[]>();
            string html = "";
            int i;
            // Blocks from the two property layouts are joined with "<><>" so their list items can
            // be searched as one string.
            string[] items = HtmlHelper.GetAllBetween(this.NormalizedHtml, "<dtclass=\"tb-property-type\">", "</dl>");
            for (i = 0; i < items.Length; i++) {
                html = html + items[i] + "<><>";
            }

            // The second class is tried only when the first gives no blocks.
            if (items.Length == 0) {
                items = HtmlHelper.GetAllBetween(this.NormalizedHtml, "<dtclass=\"tb-metatit\">", "</dl>");
                for (i = 0; i < items.Length; i++) {
                    html = html + items[i] + "<><>";
                }
            }

            string[] array = HtmlHelper.GetAllBetween(html, "<li", "</li>");
            int j;
            for (j = 0; j < array.Length; j = (j + 1)) {
                string item = array[j];
                string value = HtmlHelper.GetBetween(item, "data-value=\"", "\"").Replace("\r", "").Replace("\n", "");
                string name = HtmlHelper.GetBetween(item, "<span>", "</span>").Replace("\r", "").Replace("\n", "");
                // Swatch image from an inline CSS background, or "" when the item has none.
                string text = HtmlHelper.GetBetween(item, "background:url(", ")").Replace("\r", "").Replace("\n", "");
                // Items lacking either a data value or a span name are dropped.
                if (value != "" && name != "") {
                    properties.Add(new string[] {
                                this.TrimSemicolons(value),
                                name,
                                text});
                }
            }

            List<string[]> variants = new List<string[]>();
            int index = 0;
            int ii;
            // The index counts only properties with an image, so it stays gapless even when some
            // properties are skipped.
            for (ii = 0; ii < properties.Count; ii = (ii + 1)) {
                if (properties[ii][2] != "") {
                    variants.Add(new string[] {
                                index.ToString(),
                                properties[ii][2],
                                properties[ii][0]});
                    index++;
                }
            }

            this.Variants = variants;
            this.Properties = properties;
        }

        internal void ParseSkus() {
            string fdhstr;
            string json;
            List<SkuEntry> skus;
            List<SkuAttribute> skuAttributes;
            // Line breaks are removed so the markers match across wrapped script text.
            fdhstr = NormalizedHtml.Replace("\r", "").Replace("\n", "");
            skus = new List<SkuEntry>();
            // The end marker is not returned, so it is added back below to close both the inner
            // and the outer object.
            json = HtmlHelper.GetBetween(fdhstr, "\"skuMap\":{", "}}");
            if (json == "") {
                json = HtmlHelper.GetBetween(fdhstr, "skuMap:{", "}}");
            }

            if (json != "") {
                json = "{" + json + "}}";
                Dictionary<string, JsonNode> dic
                        = (Dictionary<string, JsonNode>)new JsonTextReader(new StringReader(json), false).ReadObject();
                foreach (KeyValuePair<string, JsonNode> entry in dic) {
                    SkuEntry item2 = new SkuEntry();
                    item2.PropertyPath = this.TrimSemicolons(entry.Key);
                    // Each map key is a property path, leading and trailing semicolons trimmed;
                    // price and skuId are read from every entry, and stock defaults to "100" when
                    // missing.
                    JsonObject val2 = (JsonObject)(object)entry.Value;
                    item2.Price = val2["price"].ToString();
                    item2.SkuId = val2["skuId"].ToString();
                    if (val2.ContainsKey("stock")) {
                        item2.Stock = val2["stock"].ToString();
                    } else {
                        item2.Stock = "100";
                    }

                    skus.Add(item2);
                }
            }

            this.Skus = skus;

            skuAttributes = new List<SkuAttribute>();
            // The search stops at the first "]" after the opening marker.
            json = HtmlHelper.GetBetween(fdhstr, "\"skuList\":[", "]");
            if (json != "") {
                json = "[" + json + "]";
                JsonArray jo = (JsonArray)new JsonTextReader(new StringReader(json), true).ReadArray();
                int wk;
                for (wk = 0; (wk < jo.Count); wk = (wk + 1)) {
                    JsonObject jsonItem = (JsonObject)(object)jo[wk];
                    SkuAttribute propSku = new SkuAttribute();
                    propSku.SkuId = jsonItem["skuId"].ToString();
                    propSku.Names = jsonItem["names"].ToString();
                    propSku.PropertyPath = this.TrimSemicolons(jsonItem["pvs"].ToString());
                    skuAttributes.Add(propSku);
                }
            }

            this.SkuAttributes = skuAttributes;
        }

        /// <summary>
        /// Emits "value:name;" per property, or "value;" when includeValues is false;
        /// ["1:2","Black",""] gives "1:2:Black;".
        /// </summary>
        internal string BuildPropertyString(bool includeValues) {
            string names = "";
            int i;
            for (i = 0; (i < this.Properties.Count); i = (i + 1)) {
                if (includeValues) {
                    names = names + this.TrimSemicolons(this.Properties[i][0]) + ":" + this.Properties[i][1] + ";";
                } else {
                    names = names + this.TrimSemicolons(this.Properties[i][0]) + ";";
                }
            }

            return names;
        }

        /// <summary>
        /// Emits "path:names;" per SKU attribute, in list order.
        /// </summary>
        internal string BuildSkuAttributeString() {
            string vtnames = "";
            foreach (SkuAttribute item in this.SkuAttributes) {
                vtnames = vtnames + item.PropertyPath + ":" + item.Names + ";";
            }

            return vtnames;
        }

        /// <summary>
        /// Emits "price:stock:extra:path;" per SKU, after removing the "-1:-1;" through "-1:-5;"
        /// pairs from the path.
        /// </summary>
        internal string BuildSkuString() {
            string names_1 = "";
            int i;
            i = 0;
            while ((i < this.Skus.Count)) {
                string names = this.Skus[i].PropertyPath;
                names = names.Replace("-1:-1;", "");
                names = names.Replace("-1:-2;", "");
                names = names.Replace("-1:-3;", "");
                names = names.Replace("-1:-4;", "");
                names = names.Replace("-1:-5;", "");
                names_1 = names_1 + this.Skus[i].Price + ":" + this.Skus[i].Stock + ":" + this.Skus[i].Extra + ":" + names + ";";
                i = (i + 1);
            }

            return names_1;
        }

        /// <summary>
        /// Removes at most one leading and one trailing semicolon; ";a:b;" becomes "a:b". Strings
        /// shorter than two characters, such as ";", are returned unchanged.
        /// </summary>
        private string TrimSemicolons(string key) {
            string s = key;
            if (key.Length < 2) {
                return s;
            }

            if (s.Substring(0, 1) == ";") {
                s = s.Substring(1, s.Length - 1);
            }

            if (s.Substring(s.Length - 1, 1) == ";") {
                s = s.Substring(0, s.Length - 1);
            }

            return s;
        }
    }
}

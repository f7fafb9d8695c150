/*
 * Turns one product listing into a row of a tab-separated export. BuildItemRecord loads the item
 * page through RecordParser and lets ProductPage parse its attributes, images, properties and
 * SKUs. It then pulls price, category, description and other fields out of the page text by trying
 * text patterns in a fixed order. Next it calls a signed mobile detail API for the item; where
 * that JSON parses, it refines sale properties, province, city and quantity, and otherwise fixed
 * defaults remain. ExportHeader gives the column names, and FormatRecord writes each record's
 * fields in that same column order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using HtmlTools;
using HttpResponses;
using Networking;
using ProductScraper;

namespace TaobaoItemScraper
{
    internal class ItemScraper
    {
        /// <summary>
        /// Shared client that decodes pages as GBK; only FetchDescription uses it, while
        /// FetchItemDetailJson builds its own UTF-8 client.
        /// </summary>
        internal ItemOptions Client;
        /// <summary>
        /// Turns a category id plus a list of name/value pairs into property text and input
        /// id/value strings; BuildItemRecord calls it once with page attributes and possibly again
        /// with API sale properties.
        /// </summary>
        internal ItemLookup Lookup;
        /// <summary>
        /// Splits the source-location text from the detail API into an array whose first two
        /// entries become province and city.
        /// </summary>
        internal ItemSplitter Splitter;
        internal ItemScraper()
        {
            Client = new ItemOptions(Encoding.GetEncoding("GBK"));
            Splitter = new ItemSplitter();
            Lookup = new ItemLookup();
        }
        internal string ExportHeader()
        {
            // The header has 42 tab-separated column names, and FormatRecord emits its 42 fields
            // in exactly this order, so adding or moving a column means changing both.
            return "宝贝名称\t宝贝类目\t店铺类目\t新旧程度\t省\t城市\t出售方式\t宝贝价格\t加价幅度\t宝贝数量\t有效期\t运费承担\t平邮\tEMS\t快递\t付款方式\t支付宝\t发票\t保修\t自动重发\t放入仓库\t橱窗推荐\t发布时间\t宝贝描述\t宝贝图片\t宝贝属性\t团购价\t最小团购件数\t邮费模版ID\t会员打折\t修改时间\t上传状态\t图片状态\t返点比例\t新图片\t销售属性组合\t用户输入ID串\t用户输入名-值对\t商家编码\t销售属性别名\t无线详情\t宝贝卖点\n";
        }
        string Quote(string c)
        {
            // Wraps the value in double quotes without escaping quotes inside it, so callers must
            // double or strip embedded quotes first, as FetchDescription and ExtractSellingPoints
            // do.
            return "\"" + c + "\"";
        }
        string MapValue(string c, string[] i, string[] s)
        {
            string r = c;
            int f = 0;
            for (; f < i.Length; f++)
            {
                if (r == i[f])
                {
                    r = s[f];
                    break;
                }
            }
            return r;
        }
        string ToFlag(string c)
        {
            string r = null;
            if (c == "true")
            {
                r = "1";
            }
            else
            {
                r = "0";
            }
            return r;
        }
        string ZeroIfInvalid(string c)
        {
            // Returns "0" when the text fails to convert or converts to zero, and otherwise the
            // original text unchanged. For example "12.50" stays "12.50", while "abc" and "0.00"
            // both become "0". Conversion uses the current culture's number format.
            string r = null;
            decimal f = 0;
            try
            {
                f = Convert.ToDecimal(c);
            }
            catch { }
            if (f == 0)
            {
                r = "0";
            }
            else
            {
                r = c;
            }
            return r;
        }
        internal string FetchDescription(string c)
        {
            string r = null;
            // Tries six URL patterns in order, stopping at the first non-empty match, and prefixes
            // the scheme and host that each pattern's match lacks; an empty result from GetBetween
            // counts as not found.
            r = HtmlHelper.GetBetween(c, "\"descUrl\": \"", "\"");
            if (r != "")
            {
                r = "http://" + r;
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "\"httpsDescUrl\": \"", "\"");
                if (r != "")
                {
                    r = "https://" + r;
                }
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "'//desc.alicdn.com", "'");
                if (r != "")
                {
                    r = "http://desc.alicdn.com" + r;
                }
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "'//dsc.taobaocdn.com", "'");
                if (r != "")
                {
                    r = "https://dsc.taobaocdn.com" + r;
                }
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "\"//desc.alicdn.com", "\"");
                if (r != "")
                {
                    r = "https://desc.alicdn.com" + r;
                }
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "\"//dsc.taobaocdn.com", "\"");
                if (r != "")
                {
                    r = "https://dsc.taobaocdn.com" + r;
                }
            }
            if (r == "")
            {
                // When no pattern matches, this message text itself becomes the item's
                // description.
                return "宝贝描述Url读取失败.";
            }
            HttpResult returndesc = Client.GetHtml(r);
            // A status code of 0 triggers a retry, so there are at most three requests; after the
            // third, whatever came back is used.
            if (returndesc.StatusCode == 0)
            {
                returndesc = Client.GetHtml(r);
            }
            if (returndesc.StatusCode == 0)
            {
                returndesc = Client.GetHtml(r);
            }
            // Takes the text assigned to var desc. It drops backslash-newline continuations, turns
            // tabs, CR and LF into spaces so the record stays on one line, and doubles quotes
            // because FormatRecord wraps this column in quotes.
            return (HtmlHelper.GetBetween(returndesc.Html, "var desc='", "';")).Replace("\\\n", "").Replace("\t", " ").Replace("\"", "\"\"").Replace("\r", " ").Replace("\n", " ");
        }
        internal string ExtractPrice(string c)
        {
            string r = null;
            r = HtmlHelper.GetBetween(c, "price:", ",").Trim();
            if (r == "")
            {
                // The fallback value can be a range. For example "12.00-15.00" splits into two
                // parts and keeps the lower "12.00", while a single value stays whole.
                r = HtmlHelper.GetBetween(c, "\"defaultItemPrice\":", ",").Replace("\"", "").Trim();
                string[] rs = r.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (rs.Length == 2)
                {
                    r = rs[0];
                }
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "name=\"current_price\" value= \"", "\"").Trim();
            }
            if (r == "")
            {
                // This pattern holds the price in cents: "1250" divides to 12.50 and is written as
                // "12.50". If it fails to convert or is zero, the raw matched text is kept.
                r = HtmlHelper.GetBetween(c, "&price=", "&").Trim();
                decimal price = 0;
                try
                {
                    price = Convert.ToDecimal(r) / 100;
                }
                catch { }
                if (price != 0)
                {
                    r = price.ToString("F2");
                }
            }
            return r;
        }
        internal string ExtractCategoryId(string c)
        {
            // Four patterns are tried in order, and the first non-empty match wins. The caller
            // runs the result through ZeroIfInvalid, so a missing or non-numeric id becomes "0".
            string r = null;
            r = HtmlHelper.GetBetween(c, "data-catid=\"", "\"");
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "categoryId:", ",").Trim();
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "catid=\"", "\"").Trim();
            }
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "&categoryId=", "&").Trim();
            }
            return r;
        }
        internal string ExtractSellerId(string c)
        {
            string r = null;
            // BuildItemRecord stores this seller id in the ShopCategory column.
            r = HtmlHelper.GetBetween(c, "data-sellerid=\"", "\"");
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "sellerId:\"", "\"");
            }
            return r;
        }
        internal string ExtractRebateRate(string c)
        {
            return (HtmlHelper.GetBetween(c, "\"valPointRate\":", ",")).Replace("\"", "").Replace(" ", "");
        }
        internal string ExtractStatus(string c)
        {
            string r = null;
            // The matched status text feeds the Condition column via ZeroIfInvalid.
            r = HtmlHelper.GetBetween(c, "status:", ",");
            if (r == "")
            {
                r = HtmlHelper.GetBetween(c, "\"auctionStatus\":\"", "\"");
            }
            return r;
        }
        internal string ExtractSellingPoints(string c)
        {
            string r = null;
            r = HtmlHelper.GetBetween(c, "<p class=\"tb-subtitle\">", "</p>");
            if (r == "")
            {
                // The fallback takes the first paragraph inside the detail header div.
                r = HtmlHelper.GetBetween(c, "<div class=\"tb-detail-hd\">", "</div>");
                r = HtmlHelper.GetBetween(r, "<p>", "</p>");
            }
            // Removes tabs, line breaks and both quote kinds so the quoted column stays valid.
            // Each pair of spaces is deleted, so "a   b" with three spaces becomes "a b".
            r = (((((r.Replace("\t", "")).Replace("\r", "")).Replace("\n", "")).Replace("\"", "")).Replace("'", "")).Replace("  ", "");
            return r;
        }
        internal string FetchItemDetailJson(string c)
        {
            string r = null;
            SignedRequest i = new SignedRequest();
            ItemOptions t = new ItemOptions(Encoding.UTF8);
            t.Referer = "https://m.taobao.com";
            // GetTimestamp is called twice, once for the t parameter and once as input to Sign.
            // The callback name set here is the wrapper stripped from the response below.
            string body = "jsv=2.4.8&appKey=" + (i.GetAppKey()) + "&t=" + i.GetTimestamp() + "&sign=" + (i.Sign(i.GetTimestamp())) + "&api=mtop.taobao.detail.getdetail&v=6.0&ttid=2016%40taobao_h5_2.0.0&isSec=0&ecode=0&AntiFlood=true&AntiCreep=true&H5Request=true&type=jsonp&dataType=jsonp&callback=mtopjsonp1&data=";
            // Puts the item id into both exParams, which holds nested JSON as an escaped string,
            // and itemNumId.
            string datas = ("{\"exParams\":\"{\\\"id\\\":\\\"" + c + "\\\"}\",\"itemNumId\":\"" + c + "\"}");
            r = "https://h5api.m.taobao.com/h5/mtop.taobao.detail.getdetail/6.0/?" + (body + i.UrlEncode(datas, Encoding.UTF8));
            // Removes the JSONP wrapper so the text parses as plain JSON. "mtopjsonp1({" becomes
            // "{", and the closing "}}}})" loses its parenthesis.
            return ((t.GetHtml(r)).Html.Replace("mtopjsonp1({", "{")).Replace("}}}})", "}}}}");
        }
        internal List<string[]> ParseSaleProperties(string c)
        {
            // Walks data.props.groupProps: each array entry is an object of named groups, and each
            // group is an array of objects. Every key/value pair becomes one [name, value] entry,
            // so {"Group":[{"Brand":"X"}]} yields ["Brand","X"]. A missing node leads to a null
            // dereference, which BuildItemRecord catches.
            List<string[]> Result = new List<string[]>();
            Dictionary<string, JsonNode> root = new JsonTextReader(new StringReader(c), true).ReadRoot();
            JsonObject data = root["data"] as JsonObject;
            JsonObject props = data["props"] as JsonObject;
            JsonArray groupProps_list = props["groupProps"] as JsonArray;
            for (int i = 0; i < groupProps_list.Count; i++)
            {
                JsonObject groupProp_Item = groupProps_list[i] as JsonObject;
                foreach (string key in groupProp_Item.Keys)
                {
                    JsonArray group_list = groupProp_Item[key] as JsonArray;
                    for (int suii = 0; suii < group_list.Count; suii++)
                    {
                        JsonObject group_Item = group_list[suii] as JsonObject;
                        foreach (string sk in group_Item.Keys)
                        {
                            JsonValue properties_Item = group_Item[sk] as JsonValue;
                            string name = sk;
                            string value = properties_Item.Value;
                            Result.Add(new string[] { name, value });
                        }
                    }
                }
            }
            return Result;
        }
        internal string ExtractSourceFrom(string c)
        {
            // apiStack[0].value holds JSON as a string, so the from field is found by text search
            // rather than by parsing.
            Dictionary<string, JsonNode> root = new JsonTextReader(new StringReader(c), true).ReadRoot();
            JsonObject data = root["data"] as JsonObject;
            JsonArray apiStack = data["apiStack"] as JsonArray;
            JsonObject first = apiStack[0] as JsonObject;
            JsonValue value = first["value"] as JsonValue;
            return HtmlHelper.GetBetween(value.Value, "\"from\":\"", "\"");
        }
        internal string ExtractQuantity(string c)
        {
            string r = "100";
            // The pattern matches escaped quotes because the quantity sits inside a JSON string
            // value. A missing, non-numeric or non-positive value keeps the default "100".
            string qty = HtmlHelper.GetBetween(c, "\\\"quantity\\\":\\\"", "\\\"");
            int qtyvalue = 0;
            try
            {
                qtyvalue = Convert.ToInt32(qty);
            }
            catch { }
            if (qtyvalue > 0)
            {
                r = qty;
            }
            return r;
        }
        internal ItemRecord BuildItemRecord(string c, string i)
        {
            ItemRecord r = new ItemRecord();
            // c is the item id and i the title; the page HTML is whatever RecordParser.Parse
            // returns for that id.
            string l = RecordParser.Parse(c).Html;
            ProductPage j = new ProductPage(l);
            j.ParseAttributes();
            j.ParseImages();
            j.ParseProperties();
            try
            {
                // A failure while parsing SKUs is ignored, so the item is still exported with
                // whatever variants were parsed.
                j.ParseSkus();
            }
            catch { }
            // URLs are normalized only after all parsing, so images and variants are taken in
            // their final form.
            j.NormalizeAllUrls();
            r.ItemId = c;
            r.Title = i;
            r.Images = j.ImageList;
            r.Variants = j.Variants;
            r.SkuProperties = j.BuildSkuString();
            r.PropertyAlias = j.BuildPropertyString(true);
            r.CategoryId = ZeroIfInvalid(ExtractCategoryId(l));
            ItemStock Pro = Lookup.Find(r.CategoryId, j.Attributes);
            r.Properties = Pro.PropertyText;
            r.Properties = (r.Properties) + (j.BuildPropertyString(false));
            r.InputPids = Pro.InputPids;
            r.InputValues = Pro.InputValues;
            r.Description = FetchDescription(l);
            r.Price = ZeroIfInvalid(ExtractPrice(l));
            r.ShopCategory = ExtractSellerId(l);
            r.RebateRate = ZeroIfInvalid(ExtractRebateRate(l));
            r.Condition = ZeroIfInvalid(ExtractStatus(l));
            r.SellingPoint = ExtractSellingPoints(l);
            if (j.ImageList.Count > 0)
            {
                // Only the second element of the first image entry is used. With no images,
                // NewPicture keeps ItemRecord's default.
                r.NewPicture = j.ImageList[0][1];
            }
            // Fixed defaults for the export columns; province, city and quantity are replaced
            // below when the detail API yields values.
            r.SaleType = "b";
            r.ValidDays = "0";
            r.Showcase = "0";
            r.ModifiedTime = "";
            r.PriceIncrement = "0";
            r.AutoRepost = "0";
            r.InStock = "0";
            r.ListTime = "1980-01-01 00:00:00";
            r.PostageTemplateId = "0";
            r.UploadStatus = "200";
            r.MemberDiscount = "0";
            r.Invoice = "1";
            r.Warranty = "1";
            r.Province = "北京";
            r.City = "北京";
            r.Quantity = "100";
            // This is a second network request; each following step sits in its own try, so one
            // failing step leaves the others' results and the defaults intact.
            string detail = FetchItemDetailJson(c);
            try
            {
                List<string[]> p = ParseSaleProperties(detail);
                // Properties are rebuilt from the API's sale properties only when it returned more
                // pairs than the page attributes.
                if (p.Count > j.Attributes.Count)
                {
                    ItemStock salePro = Lookup.Find(r.CategoryId, p);
                    r.Properties = salePro.PropertyText;
                    r.Properties = (r.Properties) + (j.BuildPropertyString(false));
                }
            }
            catch { }
            try
            {
                string l1 = ExtractSourceFrom(detail);
                string[] sl = Splitter.Split(l1);
                r.Province = sl[0];
                r.City = sl[1];
            }
            catch { }
            try
            {
                r.Quantity = ExtractQuantity(detail);
            }
            catch { }
            // The title is shortened with a limit of 60 as the last step, after everything else
            // has been filled.
            r.Title = HtmlHelper.Truncate(r.Title, 60);
            return r;
        }
        internal string FormatRecords(List<ItemRecord> ums)
        {
            // Writes one line per record, each ended by "\n"; an empty list gives an empty string.
            string r = "";
            for (int i = 0; i < ums.Count; i++)
            {
                r += FormatRecord(ums[i]) + "\n";
            }
            return r;
        }
        internal string FormatRecord(ItemRecord c)
        {
            string r = "";
            // Text columns are quoted and numeric or code columns are not. Each row also ends with
            // a tab after the last column.
            r = "" + "" + Quote(c.Title) + "\t" + c.CategoryId + "\t" + Quote(c.ShopCategory) + "\t" + c.Condition + "\t" + Quote(c.Province) + "\t" + Quote(c.City) + "\t" + Quote(c.SaleType) + "\t" + (c.Price) + "\t" + c.PriceIncrement + "\t" + c.Quantity + "\t" + c.ValidDays + "\t" + c.FreightPayer + "\t" + c.PostFee + "\t" + c.EmsFee + "\t" + c.ExpressFee + "\t" + c.PaymentMethod + "\t" + c.Alipay + "\t" + c.Invoice + "\t" + c.Warranty + "\t" + c.AutoRepost + "\t" + c.InStock + "\t" + c.Showcase + "\t" + Quote(c.ListTime) + "\t" + Quote(c.Description) + "\t" + c.Picture + "\t" + Quote(c.Properties) + "\t" + c.GroupPrice + "\t" + c.GroupMinCount + "\t" + c.PostageTemplateId + "\t" + c.MemberDiscount + "\t" + Quote(c.ModifiedTime) + "\t" + c.UploadStatus + "\t" + c.PictureStatus + "\t" + c.RebateRate + "\t" + Quote(c.NewPicture) + "\t" + c.SkuProperties + "\t" + Quote(c.InputPids) + "\t" + Quote(c.InputValues) + "\t" + Quote(c.OuterId) + "\t" + c.PropertyAlias + "\t" + Quote(c.WirelessDescription) + "\t" + Quote(c.SellingPoint) + "\t";
            return r;
        }
    }
}

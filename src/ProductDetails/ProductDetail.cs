/*
 * Fetches product-detail JSON for one item id over HTTP, strips its JSONP callback wrapper and
 * parses it, so that ParseItem can build a Profile from the result. The constructor does all the
 * network and parsing work, and Data stays null when parsing throws, in which case ParseItem
 * returns null. ParseItem fills the item fields, pictures, SKU entries and property groups from
 * Data, then calls ReadGroupProps, ApplyMockData and ReadApiStack in that order, each adding to
 * the same Profile. ApplyMockData needs ConfigEntries filled first, since it matches price and
 * stock to them by SKU id. The static helpers at the end each wrap a single cast and call behind
 * object-typed parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ActivationStatus;
using JsonValues;
using Entries;
using Groups;
using Items;
using RequestSigning;
using JsonCollections;
using JsonParsing;
using Profiles;
using UrlResolving;
using Serialization;
using Web.Http;

namespace ProductDetails
{
    internal partial class ProductDetail
    {
        /// <summary>
        /// Response text after the callback wrapper is removed; it is the empty string until the
        /// request returns.
        /// </summary>
        internal string JsonText;

        /// <summary>
        /// The whole parsed response; it stays null when parsing threw.
        /// </summary>
        internal JsonObject Root;

        /// <summary>
        /// The "data" member of Root, which every parse method reads; it stays null if any step of
        /// the parse block threw.
        /// </summary>
        internal JsonObject Data;

        /// <summary>
        /// ResolveUrl uses it in ParseItem to read the description URLs from the item object.
        /// </summary>
        internal UrlResolver Resolver;

        /// <summary>
        /// Builds a GET URL from the fixed endpoint, a query string holding the signer's app key, a
        /// timestamp and a signature over the timestamp, and the URL-encoded data JSON, then sends
        /// it. Only parsing is wrapped in try/catch, so a failing request throws out of the
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ProductDetail(string siteId)
        {
            JsonText = "";
            Resolver = new UrlResolver();
            string responseStr = "";
            RequestSigner s = new RequestSigner();
            HttpSession httpRest = new HttpSession((Encoding)GetUtf8Encoding());
            httpRest.Referer = "https://m.taobao.com";
            string reqApi = "https://h5api.m.taobao.com/h5/mtop.taobao.detail.getdetail/6.0/?";
            string query = (string)ConcatStrings(new string[] { "jsv=2.4.8&appKey=", (string)GetAppKey(s), "&t=", (string)GetTimestamp(s), "&sign=", s.Sign((string)GetTimestamp(s)),
                "&api=mtop.taobao.detail.getdetail&v=6.0&ttid=2016%40taobao_h5_2.0.0&isSec=0&ecode=0&AntiFlood=true&AntiCreep=true&H5Request=true&type=jsonp&dataType=jsonp&callback=mtopjsonp1&data=" });
            // Puts siteId into the request JSON twice: as id inside exParams, which is a JSON
            // string escaped within the outer object, and as itemNumId. For siteId 123 this gives
            // {"exParams":"{\"id\":\"123\"}","itemNumId":"123"}.
            string data = (string)ConcatStrings(new string[] { "{\"exParams\":\"{\\\"id\\\":\\\"", siteId, "\\\"}\",\"itemNumId\":\"", siteId, "\"}" });
            // The body text is read from the aEXuW0LsOg member of the returned ActivationInfo.
            responseStr = ((ActivationInfo)SendRequest(httpRest, string.Concat(reqApi, query, (string)EncodeString(s, data, Encoding.UTF8)))).aEXuW0LsOg;
            // The body is wrapped in a call to mtopjsonp1, the callback named in the query. This
            // line and the next remove the opening call and the closing parenthesis so that the
            // text parses as plain JSON.
            responseStr = responseStr.Replace("mtopjsonp1({", "{");
            // This only matches a body ending in four closing braces. A body that ends any other
            // way keeps its parenthesis, parsing then throws, and Data stays null.
            responseStr = (string)ReplaceText(responseStr, "}}}})", "}}}}");
            JsonText = responseStr;

            // Any parse failure is swallowed so that construction still succeeds. ParseItem then
            // sees Data null and returns null.
            try
            {
                JsonReader reader = new JsonReader(new StringReader(JsonText), true);
                this.Root = (JsonObject)ReadJson(reader);
                Data = (JsonObject)this.Root["data"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when Data is null or has no "item". Otherwise it reads the item fields,
        /// pictures, SKUs and properties, then runs the three helper readers, which fill further
        /// members of the same Profile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Profile ParseItem()
        {
            if (Data == null)
            {
                return null;
            }

            Profile productData = new Profile();
            if (!Data.ContainsKey("item"))
            {
                return null;
            }

            JsonObject item = (JsonObject)Data["item"];

            productData.ItemId = ((JsonValue)item["itemId"]).Value;
            productData.Title = ((JsonValue)item["title"]).Value;
            productData.CategoryId = (string)GetStringValue(item["categoryId"]);
            if (item.ContainsKey("subtitle"))
            {
                productData.Subtitle = (string)GetStringValue(item["subtitle"]);
            }

            // If the first description URL resolves to exactly the empty string, the PC variant is
            // tried instead. StringEquals compares with "" only, so a null result is kept as it
            // is.
            productData.DescriptionUrl = (string)ResolveUrl(Resolver, item, "taobaoDescUrl");
            if (StringEquals(productData.DescriptionUrl, ""))
            {
                productData.DescriptionUrl = (string)ResolveUrl(Resolver, item, "taobaoPcDescUrl");
            }

            productData.ModuleDescriptionUrl = (string)ResolveUrl(Resolver, item, "moduleDescUrl");

            // Pictures are appended in array order. A response without "images" leaves Pictures as
            // the Profile created it.
            if (item.ContainsKey("images"))
            {
                JsonArray images = (JsonArray)item["images"];
                for (int index = 0; index < GetCount(images); index++)
                {
                    productData.Pictures.Add((string)GetStringValue(images[index]));
                }
            }

            // Each SKU becomes a ConfigEntry holding only its id and property path. Price and
            // stock are added later by ApplyMockData, which matches on Identifier.
            if (Data.ContainsKey("skuBase"))
            {
                JsonObject skuBase = (JsonObject)Data["skuBase"];
                if (skuBase.ContainsKey("skus"))
                {
                    JsonArray skus = (JsonArray)skuBase["skus"];
                    for (int index = 0; index < GetCount(skus); index++)
                    {
                        ConfigEntry entry = new ConfigEntry();
                        JsonObject sku = (JsonObject)skus[index];
                        entry.Identifier = (string)GetStringValue(sku["skuId"]);
                        entry.PropPath = ((JsonValue)sku["propPath"]).Value;
                        productData.ConfigEntries.Add(entry);
                    }
                }

                // Each property becomes an EntryGroup with one GroupItem per value, holding that
                // value's vid and name.
                if (skuBase.ContainsKey("props"))
                {
                    JsonArray props = (JsonArray)skuBase["props"];
                    for (int propsIndex = 0; propsIndex < GetCount(props); propsIndex++)
                    {
                        EntryGroup group = new EntryGroup();
                        JsonObject prop = (JsonObject)props[propsIndex];
                        group.PropertyId = ((JsonValue)prop["pid"]).Value;
                        group.PropertyName = ((JsonValue)prop["name"]).Value;
                        JsonArray values = (JsonArray)prop["values"];
                        for (int valueIndex = 0; valueIndex < GetCount(values); valueIndex++)
                        {
                            JsonObject value = (JsonObject)values[valueIndex];
                            GroupItem groupItem = new GroupItem();
                            groupItem.ValueId = ((JsonValue)value["vid"]).Value;
                            groupItem.Value = (string)GetStringValue(value["name"]);
                            // Only some property values carry a picture; Picture stays at its
                            // default otherwise.
                            if (value.ContainsKey("image"))
                            {
                                groupItem.Picture = (string)GetStringValue(value["image"]);
                            }

                            group.GroupItems.Add(groupItem);
                        }

                        productData.EntryGroups.Add(group);
                    }
                }
            }

            // A response lacking "props" adds no attributes.
            ReadGroupProps(productData);
            // Must run after the SKU loop above, because it updates the ConfigEntries that loop
            // created.
            ApplyMockData(productData);
            // Adds the ship-from text and the video URLs taken from the first apiStack entry.
            ReadApiStack(productData);

            // SellerNick is set only when a "seller" object is present.
            if (Data.ContainsKey("seller"))
            {
                JsonObject seller = (JsonObject)Data["seller"];
                productData.SellerNick = (string)GetStringValue(seller["sellerNick"]);
            }

            return productData;
        }

        /// <summary>
        /// Data's "mockData" is itself a JSON string, so it is parsed a second time. Each of its
        /// sku2info entries gives a price text and a quantity for one SKU id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyMockData(Profile productData)
        {
            if (Data == null)
            {
                return;
            }

            if (!Data.ContainsKey("mockData"))
            {
                return;
            }

            string mockDataS = ((JsonValue)Data["mockData"]).Value;
            JsonReader reader = null;
            JsonObject mockData = null;
            try
            {
                reader = new JsonReader(new StringReader(mockDataS), true);
                mockData = (JsonObject)ReadJson(reader);
            }
            catch
            {
            }

            // The reader is null only if the JsonReader constructor threw. mockData is null if
            // parsing threw or gave no object.
            if (reader == null)
            {
                return;
            }

            if (mockData == null)
            {
                return;
            }

            if (!mockData.ContainsKey("skuCore"))
            {
                return;
            }

            JsonObject skuCore = (JsonObject)mockData["skuCore"];
            if (!skuCore.ContainsKey("sku2info"))
            {
                return;
            }

            JsonObject sku2Info = (JsonObject)skuCore["sku2info"];
            // Temporary entries keyed by SKU id, each holding only Identifier, Price and Stock.
            // They are matched against the real ConfigEntries below.
            Dictionary<string, ConfigEntry> thisSkuInfoDic = new Dictionary<string, ConfigEntry>();
            foreach (string skuId in sku2Info.Keys)
            {
                JsonObject skuInfo = (JsonObject)sku2Info[skuId];
                string price = (string)GetStringValue(((JsonObject)skuInfo["price"])["priceText"]);
                // The quantity is a JSON number, turned into text with ToString so that it fits
                // the string Stock field.
                string quantity = ((JsonNumber)skuInfo["quantity"]).ToString();
                ConfigEntry thisSku = new ConfigEntry();
                thisSku.Identifier = skuId;
                thisSku.Price = price;
                thisSku.Stock = quantity;
                thisSkuInfoDic.Add(skuId, thisSku);
            }

            // The entry with key "0" supplies the Profile's own Price and Stock rather than those
            // of any SKU entry.
            if (thisSkuInfoDic.ContainsKey("0"))
            {
                productData.Price = thisSkuInfoDic["0"].Price;
                productData.Stock = thisSkuInfoDic["0"].Stock;
            }

            // An entry whose Identifier has no match in sku2info keeps Price and Stock unset.
            foreach (ConfigEntry entry in productData.ConfigEntries)
            {
                if (thisSkuInfoDic.ContainsKey(entry.Identifier))
                {
                    ConfigEntry thisSku = thisSkuInfoDic[entry.Identifier];
                    entry.Price = thisSku.Price;
                    entry.Stock = thisSku.Stock;
                    // thisSku only had Identifier, Price and Stock set above, so Bid and
                    // Comment copy whatever a fresh ConfigEntry holds.
                    entry.Bid = thisSku.Bid;
                    entry.Comment = thisSku.Comment;
                }
            }
        }

        /// <summary>
        /// Called only from ParseItem after Data was checked for null, so there is no null check
        /// here. Each groupProps element maps group names to arrays of objects, and every key/value
        /// pair in those objects is added to Attributes as a two-element array of name and value.
        /// The group name is not kept. For example, [{"Basic":[{"Brand":"X"},{"Material":"Y"}]}]
        /// adds ["Brand","X"] and ["Material","Y"].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadGroupProps(Profile productData)
        {
            if (!Data.ContainsKey("props"))
            {
                return;
            }

            JsonObject props = (JsonObject)Data["props"];
            if (!props.ContainsKey("groupProps"))
            {
                return;
            }

            JsonArray groupProps = (JsonArray)props["groupProps"];
            for (int index = 0; index < GetCount(groupProps); index++)
            {
                JsonObject groupProp = (JsonObject)groupProps[index];
                foreach (string groupName in groupProp.Keys)
                {
                    JsonArray groupValues = (JsonArray)groupProp[groupName];
                    for (int index2 = 0; index2 < groupValues.Count; index2++)
                    {
                        JsonObject pair = (JsonObject)groupValues[index2];
                        foreach (string name in pair.Keys)
                        {
                            string names = name;
                            string values = (string)GetStringValue(pair[name]);
                            productData.Attributes.Add(new string[] { names, values });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first apiStack element is used. Its "value" is a JSON string that is parsed
        /// again, and an empty value is skipped before parsing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadApiStack(Profile productData)
        {
            if (Data == null)
            {
                return;
            }

            if (!Data.ContainsKey("apiStack"))
            {
                return;
            }

            JsonArray apiStack = (JsonArray)Data["apiStack"];
            if (GetCount(apiStack) == 0)
            {
                return;
            }

            JsonObject stack = (JsonObject)apiStack[0];
            if (!stack.ContainsKey("value"))
            {
                return;
            }

            string value = (string)GetStringValue(stack["value"]);
            if (StringEquals(value, ""))
            {
                return;
            }

            JsonReader reader = null;
            JsonObject stackData = null;
            try
            {
                reader = new JsonReader(new StringReader(value), true);
                stackData = reader.Parse();
            }
            catch
            {
            }

            // As in ApplyMockData, a null reader means its constructor threw, and a null stackData
            // means parsing failed.
            if (reader == null)
            {
                return;
            }

            if (stackData == null)
            {
                return;
            }

            // ShipFrom is set before the item check below. A stack with delivery data but no
            // "item" or "videos" still sets ShipFrom and just adds no videos.
            if (stackData.ContainsKey("delivery"))
            {
                JsonObject delivery = (JsonObject)stackData["delivery"];
                if (delivery.ContainsKey("from"))
                {
                    JsonValue from = (JsonValue)delivery["from"];
                    productData.ShipFrom = (string)GetStringValue(from);
                }
            }

            if (!stackData.ContainsKey("item"))
            {
                return;
            }

            JsonObject item = (JsonObject)stackData["item"];
            if (!item.ContainsKey("videos"))
            {
                return;
            }

            JsonArray videosInfo = (JsonArray)item["videos"];
            for (int index = 0; index < GetCount(videosInfo); index++)
            {
                JsonObject videoInfo = (JsonObject)videosInfo[index];
                // Video objects without a "url" are skipped, so Videos can be shorter than the
                // array.
                if (videoInfo.ContainsKey("url"))
                {
                    productData.Videos.Add((string)GetStringValue(videoInfo["url"]));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAppKey(object signer)
        {
            return ((RequestSigner)signer).GetAppKey();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTimestamp(object signer)
        {
            return ((RequestSigner)signer).GetTimestamp();
        }

        /// <summary>
        /// Expects a string[] and joins its parts with no separator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((string[])parts);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EncodeString(object signer, object text, object encoding)
        {
            return ((RequestSigner)signer).UrlEncode((string)text, (Encoding)encoding);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SendRequest(object client, object url)
        {
            return ((HttpSession)client).Get((string)url);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadJson(object reader)
        {
            return ((JsonReader)reader).Parse();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringValue(object value)
        {
            return ((JsonValue)value).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveUrl(object resolver, object item, object key)
        {
            return ((UrlResolver)resolver).ReadUrl((JsonObject)item, (string)key);
        }

        /// <summary>
        /// Compares by string value through the == operator, so null equals only null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object a, object b)
        {
            return (string)a == (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object collection)
        {
            // Casts to Collection<IJsonWritable>, so every argument must derive from that type or
            // the cast throws InvalidCastException.
            return ((Collection<IJsonWritable>)collection).Count;
        }
    }
}

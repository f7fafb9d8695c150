/*
 * Reads and writes tab-separated item sheets of 67 columns, where each column is known by both an
 * English and a Chinese header name. The constructor builds the header strings, splits them into
 * parallel name arrays and hands each name pair to Document. ParseSheet finds the Chinese header
 * row on the first or third line. It then rejoins quoted cells that run across line breaks and
 * regroups the flat list of cells into records of header width. ParseItemRecord turns a header
 * line and a value line into an ItemRecord, and FormatItemRow writes a record back out in the
 * order of a given header line, with CleanCell escaping each value. BuildClassSource emits C#
 * source text from the same name pairs, and the static helpers are thin casting wrappers over
 * string and list calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaobaoItemTemplate
{
    public partial class ItemImportConverter
    {
        /// <summary>
        /// Filled in the constructor with one call to loIgpKFn1L per English and Chinese name pair,
        /// in column order. It gets no pairs if the two name lists differ in length.
        /// </summary>
        public Output.ItemDocument Document;
        /// <summary>
        /// Holds "version 1.00" followed by 66 tabs, so splitting it on tabs gives 67 cells, the
        /// same as the number of column names.
        /// </summary>
        public string VersionHeader;
        /// <summary>
        /// Holds 67 English column names joined by single tabs, with no trailing tab. The name at
        /// position k pairs with the Chinese name at position k of ChineseHeader.
        /// </summary>
        public string TitleHeader;
        public string ChineseHeader;
        /// <summary>
        /// EnglishNames and ChineseNames are indexed with the same index in the constructor and in
        /// BuildClassSource, so they must stay the same length. The constructor keeps this by
        /// emptying both when the counts differ.
        /// </summary>
        public string[] EnglishNames;
        public string[] ChineseNames;

        /// <summary>
        /// Builds the three header strings first, then calls Initialize, then splits the headers
        /// into names. Initialize therefore sees the headers but not yet the name arrays.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ItemImportConverter()
        {
            Document = new Output.ItemDocument();
            VersionHeader = "version 1.00"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t\t\t\t\t"
                + "\t\t\t\t\t\t";

            TitleHeader = "title\t" +
                        "cid\t" +
                        "seller_cids\t" +
                        "stuff_status\t" +
                        "location_state\t" +
                        "location_city\t" +
                        "item_type\t" +
                        "price\t" +
                        "auction_increment\t" +
                        "num\t" +
                        "valid_thru\t" +
                        "freight_payer\t" +
                        "post_fee\t" +
                        "ems_fee\t" +
                        "express_fee\t" +
                        "has_invoice\t" +
                        "has_warranty\t" +
                        "approve_status\t" +
                        "has_showcase\t" +
                        "list_time\t" +
                        "description\t" +
                        "cateProps\t" +
                        "postage_id\t" +
                        "has_discount\t" +
                        "modified\t" +
                        "upload_fail_msg\t" +
                        "picture_status\t" +
                        "auction_point\t" +
                        "picture\t" +
                        "video\t" +
                        "skuProps\t" +
                        "inputPids\t" +
                        "inputValues\t" +
                        "outer_id\t" +
                        "propAlias\t" +
                        "auto_fill\t" +
                        "num_id\t" +
                        "local_cid\t" +
                        "navigation_type\t" +
                        "user_name\t" +
                        "syncStatus\t" +
                        "is_lighting_consigment\t" +
                        "is_xinpin\t" +
                        "foodparame\t" +
                        "features\t" +
                        "buyareatype\t" +
                        "global_stock_type\t" +
                        "global_stock_country\t" +
                        "sub_stock_type\t" +
                        "item_size\t" +
                        "item_weight\t" +
                        "sell_promise\t" +
                        "custom_design_flag\t" +
                        "wireless_desc\t" +
                        "barcode\t" +
                        "sku_barcode\t" +
                        "newprepay\t" +
                        "subtitle\t" +
                        "cpv_memo\t" +
                        "input_custom_cpv\t" +
                        "qualification\t" +
                        "add_qualification\t" +
                        "o2o_bind_service\t" +
                        "tmall_extend\t" +
                        "product_combine\t" +
                        "tmall_item_prop_combine\t" +
                        "taoschema_extend";

            ChineseHeader = "宝贝名称\t" +
                        "宝贝类目\t" +
                        "店铺类目\t" +
                        "新旧程度\t" +
                        "省\t" +
                        "城市\t" +
                        "出售方式\t" +
                        "宝贝价格\t" +
                        "加价幅度\t" +
                        "宝贝数量\t" +
                        "有效期\t" +
                        "运费承担\t" +
                        "平邮\t" +
                        "EMS\t" +
                        "快递\t" +
                        "发票\t" +
                        "保修\t" +
                        "放入仓库\t" +
                        "橱窗推荐\t" +
                        "开始时间\t" +
                        "宝贝描述\t" +
                        "宝贝属性\t" +
                        "邮费模版ID\t" +
                        "会员打折\t" +
                        "修改时间\t" +
                        "上传状态\t" +
                        "图片状态\t" +
                        "返点比例\t" +
                        "新图片\t" +
                        "视频\t" +
                        "销售属性组合\t" +
                        "用户输入ID串\t" +
                        "用户输入名-值对\t" +
                        "商家编码\t" +
                        "销售属性别名\t" +
                        "代充类型\t" +
                        "数字ID\t" +
                        "本地ID\t" +
                        "宝贝分类\t" +
                        "用户名称\t" +
                        "宝贝状态\t" +
                        "闪电发货\t" +
                        "新品\t" +
                        "食品专项\t" +
                        "尺码库\t" +
                        "采购地\t" +
                        "库存类型\t" +
                        "国家地区\t" +
                        "库存计数\t" +
                        "物流体积\t" +
                        "物流重量\t" +
                        "退换货承诺\t" +
                        "定制工具\t" +
                        "无线详情\t" +
                        "商品条形码\t" +
                        "sku 条形码\t" +
                        "7天退货\t" +
                        "宝贝卖点\t" +
                        "属性值备注\t" +
                        "自定义属性值\t" +
                        "商品资质\t" +
                        "增加商品资质\t" +
                        "关联线下服务\t" +
                        "tmall扩展字段\t" +
                        "产品组合\t" +
                        "tmall属性组合\t" +
                        "taoschema扩展字段";

            Initialize(this);

            // RemoveEmptyEntries only matters if two tabs ever stand together. Neither header has
            // that or a trailing tab, so each header yields 67 names.
            EnglishNames = TitleHeader.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            ChineseNames = (string[])(SplitWithOptions(ChineseHeader, AsCharArray("\t"), StringSplitOptions.RemoveEmptyEntries));
            // On a mismatch both fields share one empty array and Document gets no pairs.
            // BuildClassSource then returns only its blank-line separators.
            if (EnglishNames.Length != ChineseNames.Length)
            {
                EnglishNames = ChineseNames = new string[] { };
                return;
            }

            // Pairs are added in header order, starting with title and 宝贝名称.
            for (int i = 0; i < EnglishNames.Length; i++)
            {
                Document.loIgpKFn1L(EnglishNames[i], ChineseNames[i]);
            }
        }

        /// <summary>
        /// Returns C# source text in three blocks separated by "\r\n\r\n". The first block declares
        /// the fields, the second assigns from a header name and value, and the third appends
        /// values in header order. The identifiers hn, hv, um, ret and getCsvRowByUmx appear only
        /// as text and are not defined here. For the first pair, the first block gets the line
        /// public string title = "";//宝贝名称.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string BuildClassSource()
        {
            string c = "";

            for (int i = 0; i < EnglishNames.Length; i++)
            {
                c += "public string " + EnglishNames[i] + " = \"\";" + "//" + ChineseNames[i] + "\r\n";
            }

            c = (string)ConcatStrings(c, "\r\n\r\n");

            for (int s = 0; s < EnglishNames.Length; ++s)
            {
                // For title this emits if (hn == "title" || hn == "宝贝名称") { um.title = hv;
                // continue;}; so either spelling of the header selects the same field, as in
                // ParseItemRecord.
                c = (string)ConcatAll(new string[] { c, "if (hn == \"", EnglishNames[s], "\" || hn == \"", ChineseNames[s], "\") { um.", EnglishNames[s], " = hv; continue;};\r\n" });
            }

            c = (string)ConcatStrings(c, "\r\n\r\n");

            for (int i = 0; i < EnglishNames.Length; ++i)
            {
                // This block mirrors FormatItemRow. For each header name it emits a statement that
                // appends getCsvRowByUmx applied to the matching field onto ret.
                c += "if (hn == \"" + EnglishNames[i] + "\" || hn == \"" + ChineseNames[i] + "\") { ret+= getCsvRowByUmx(um." + EnglishNames[i] + "); continue;};\r\n";
            }

            return c;
        }

        /// <summary>
        /// Fills a ParseState as follows. LExMcTF4hu is the index of the first data line,
        /// g2k7zfqDah is the header line, pIxMXsahMC holds the per-line pieces and is cleared
        /// before returning, qJVMvNOba5 is the flat cell list, and CloMjxMHnl holds the finished
        /// records. Each early return hands back the state without those fields set here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Parsing4.ParsedSheet ParseSheet(string c)
        {
            Parsing2.ParseState i = new Parsing2.ParseState();
            // Carriage returns are removed first, so CRLF and LF text both split on \n and no CR
            // is left inside any cell.
            c = (string)ReplaceText(c, "\r", "");

            // Doubled quotes are swapped for a placeholder token before any scanning. This keeps
            // an escaped quote inside a cell from being taken for an opening or closing quote by
            // the searches below. The token is turned back into a doubled quote once a record is
            // complete.
            string[] s = (string[])(SplitByChars(ReplaceText(c, "\"\"", "{[(yh)]}"), AsCharArray("\n")));
            // Fewer than two lines cannot hold a header plus data.
            if (s.Length < 2)
            {
                return i;
            }

            if (s[0].IndexOf("宝贝名称\t") > -1 && IndexOfText(s[0], "宝贝类目\t") > -1)
            {
                i.LExMcTF4hu = 1;
                i.g2k7zfqDah = s[0];
            }

            // The third line is tried only when the first did not match, which allows two other
            // lines above the header. Data then starts at index 3.
            if (i.LExMcTF4hu == 0 && s.Length >= 3 && IndexOfText(s[2], "宝贝名称\t") > -1 && IndexOfText(s[2], "宝贝类目\t") > -1)
            {
                i.LExMcTF4hu = 3;
                i.g2k7zfqDah = s[2];
            }

            if (i.LExMcTF4hu == 0)
            {
                return i;
            }
            // A header with no line after it yields no rows.
            if (s.Length <= i.LExMcTF4hu)
            {
                return i;
            }

            // The header is split without dropping empty entries, so a trailing tab counts as one
            // more column.
            int columnCount = i.g2k7zfqDah.Split("\t".ToCharArray()).Length;
            // Only the first data line is compared. If it has exactly one more cell than the
            // header, for example 68 against 67, the stored header gains a trailing tab and
            // columnCount becomes 68. Records then keep that extra cell, and the header still
            // splits into the same count.
            if (((Array)SplitByChars(s[i.LExMcTF4hu], AsCharArray("\t"))).Length - columnCount == 1)
            {
                i.g2k7zfqDah = (string)ConcatStrings(i.g2k7zfqDah, "\t");
                columnCount++;
            }

            // Each line is split into the end of a quoted cell begun on an earlier line,
            // the complete cells, and the start of a quoted cell continued on a later line.
            for (int th = i.LExMcTF4hu; th < s.Length; th++)
            {
                string dp = s[th];
                // Padding the line with a tab on each side lets a quote at the very start or end
                // of the line match "\t\"" or "\"\t" just as a quote in the middle does.
                object dm = ConcatThree("\t", dp, "\t");

                int closeAt = -1;
                int openAt = -1;

                // The last tab-quote after the last quote-tab marks a quoted cell that opens on
                // this line and goes on past its end. openAt is taken back to an index in the
                // unpadded line, at the opening quote.
                int open = LastIndexOfText(dm, "\t\"");
                int close = LastIndexOfText(dm, "\"\t");
                if (open >= 0)
                {
                    if (close < 0 || open > close)
                    {
                        openAt = open;
                    }
                }

                // The first quote-tab that comes before the first tab-quote closes a cell opened
                // on an earlier line. A fully quoted cell inside the line has its tab-quote first,
                // so it triggers neither marker. Subtracting 1 turns the padded index into the
                // index of the closing quote in the unpadded line.
                open = ((string)dm).IndexOf("\t\"");
                close = IndexOfText(dm, "\"\t");
                if (close >= 0)
                {
                    if (open < 0 || close < open)
                    {
                        closeAt = close - 1;
                    }
                }

                // The head goes into JGdMSLYN7x, the middle into iv2MpUy1JA and the tail into
                // k6kMBpMteV. A field not set below keeps whatever ItemRow starts it with.
                Rows.ItemRow d1 = new Rows.ItemRow();
                // With neither marker the whole line is complete cells. Otherwise the line is cut
                // into a head that closes an earlier cell, a middle of complete cells, and a tail
                // that opens a later cell. For example, with the line a"<TAB>b<TAB>"c, closeAt is
                // 1, openAt is 5, the head is a", the middle is b and the tail is "c. A line with
                // no cells between them has a null middle, which adds no cell.
                if (closeAt < 0 && openAt < 0)
                {
                    d1.iv2MpUy1JA = dp;
                }
                else if (closeAt < 0)
                {
                    // For the line x<TAB>"y, openAt is 2, so the tail is "y. The middle is
                    // Substring(0, 1), which is x, and the tab just before the opening quote is
                    // dropped.
                    d1.k6kMBpMteV = dp.Substring(openAt, dp.Length - openAt);
                    d1.iv2MpUy1JA = openAt == 0 ? null : (string)SubstringOf(dp, 0, openAt - 1);
                }
                else if (openAt < 0)
                {
                    // For the line y"<TAB>z, closeAt is 1, so the head is y". The middle starts at
                    // index 3 with length 4 - 1 - 2 = 1, giving z. A line that ends right at the
                    // closing quote has a null middle.
                    d1.JGdMSLYN7x = (string)SubstringOf(dp, 0, closeAt + 1);
                    d1.iv2MpUy1JA = closeAt + 1 == LengthOf(dp) ? null : dp.Substring(closeAt + 2, LengthOf(dp) - closeAt - 2);
                }
                else
                {
                    d1.JGdMSLYN7x = (string)SubstringOf(dp, 0, closeAt + 1);
                    d1.k6kMBpMteV = (string)SubstringOf(dp, openAt, LengthOf(dp) - openAt);
                    // Both the head and the tail are present, so the middle lies between the tab
                    // after the closing quote and the tab before the opening quote. If those two
                    // tabs are the same one, there is no middle.
                    d1.iv2MpUy1JA = closeAt + 2 == openAt ? null : (string)SubstringOf(dp, closeAt + 2, openAt - closeAt - 3);
                }

                // One ItemRow is added per data line in line order, so the index in the next loop
                // is the line's offset from the first data line.
                i.pIxMXsahMC.Add(d1);
            }

            // merged gathers the pieces of one quoted cell that spans lines. merging stays true
            // from the line holding its tail until the line holding its head.
            bool merging = false;
            string merged = "";
            List<string> ds = new List<string>();

            // ds becomes an ordered list of parts, and each part is later split on tabs. A merged
            // cell has its tabs removed so it stays a single cell. The line breaks inside it are
            // not kept, because the pieces are joined directly.
            for (int dx = 0; dx < CountItems(i.pIxMXsahMC); dx++)
            {
                Rows.ItemRow row = i.pIxMXsahMC[dx];

                // A head is only taken from the second data line on. A head on the first data line
                // stays on its row and is lost when the row list is cleared.
                if (NotEquals(row.JGdMSLYN7x, "") && dx > 0)
                {
                    merged = (string)ConcatStrings(merged, row.JGdMSLYN7x);
                    row.JGdMSLYN7x = "";
                    merged = (string)ReplaceText(merged, "\t", "");
                    ds.Add(merged);
                    merged = "";
                    merging = false;
                }

                // A tail is only taken when a later line exists to close it. The middle is added
                // to ds before the tail starts merging, so the cells keep their left-to-right
                // order.
                if (NotEquals(row.k6kMBpMteV, "") && dx < CountItems(i.pIxMXsahMC) - 1)
                {
                    ds.Add(row.iv2MpUy1JA);
                    row.iv2MpUy1JA = "";
                    merging = true;
                    merged = (string)ConcatStrings(merged, row.k6kMBpMteV);
                    row.k6kMBpMteV = "";
                }

                // A line wholly inside a multi-line cell has neither marker, so its whole text is
                // in the middle and is appended to the open cell instead of becoming cells of its
                // own.
                if (merging)
                {
                    merged += row.iv2MpUy1JA;
                }
                else
                {
                    ds.Add(row.iv2MpUy1JA);
                }
                // Clearing the middle here, and the head and tail where they are used, leaves no
                // text on any row that was taken into ds.
                row.iv2MpUy1JA = "";
            }

            ClearItems(i.pIxMXsahMC);

            foreach (string part in ds)
            {
                // Null middles come from lines with nothing between their markers and are skipped.
                // An empty-string middle, such as from an empty line after the last newline, still
                // splits into one empty cell, and that cell counts toward a record.
                if (part == null) continue;
                // Split without options keeps empty pieces, so two adjacent tabs still produce an
                // empty column.
                string[] cells = part.Split((char[])AsCharArray("\t"));
                i.qJVMvNOba5.AddRange((IEnumerable<string>)cells);
            }
            ds.Clear();

            // Records are rebuilt by counting cells, not lines, because the parts of one sheet row
            // can come from several lines.
            int column = 0;
            string record = "";
            for (int ea = 0; ea < CountStrings(i.qJVMvNOba5); ea++)
            {
                string cell = i.qJVMvNOba5[ea];
                // A cell that is only the placeholder, meaning an empty quoted cell, becomes
                // empty. Other placeholders stay in until the record is finished.
                if (EqualsText(cell, "{[(yh)]}"))
                {
                    cell = "";
                }

                // Every cell after the first of a record gets a tab in front, so leading empty
                // cells keep their places.
                if (column > 0)
                {
                    // Every cell after the first of a record is preceded by a tab, so a record of
                    // columnCount cells has columnCount - 1 tabs.
                    record = (string)ConcatStrings(record, "\t");
                }
                record = (string)ConcatStrings(record, cell);

                column++;
                // After columnCount cells the record is stored and counting restarts. Cells past
                // the last full record are dropped: with 3 columns and 7 cells, two records are
                // stored and the seventh cell is discarded.
                if (column == columnCount)
                {
                    // All remaining quote characters, including the enclosing quotes of quoted
                    // cells, are removed before the placeholders are restored as doubled quotes.
                    // Doing it in the other order would strip the escaped quotes too.
                    record = (string)ReplaceText(record, "\"", "");
                    record = (string)ReplaceText(record, "{[(yh)]}", "\"\"");
                    i.CloMjxMHnl.Add(record);
                    column = 0;
                    record = "";
                }
            }

            return i;
        }

        /// <summary>
        /// Splits the header line c and the value line i on tabs, keeping empty entries. If the
        /// counts differ it returns the new record unfilled. Columns may come in any order. A name
        /// matching neither spelling, such as an empty trailing one, is skipped, and a repeated
        /// name leaves the last value in its field.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Items2.ItemRecord ParseItemRecord(string c, string i)
        {
            Items2.ItemRecord s = new Items2.ItemRecord();

            string[] names = (string[])SplitByChars(c, AsCharArray("\t"));
            string[] values = (string[])SplitByChars(i, "\t".ToCharArray());
            if (names.Length != values.Length)
            {
                return s;
            }

            for (int k = 0; k < names.Length; k++)
            {
                string dm = names[k];
                // Each value has doubled quotes turned into one quote and all CR and LF characters
                // removed, so say ""hi"" becomes say "hi".
                string dn = ((string)ReplaceText(ReplaceText(values[k], "\"\"", "\""), "\r", "")).Replace("\n", "");

                // Each branch accepts the English name or the Chinese name of the same column,
                // using the same pairs as the constructor's header strings.
                if (dm == "title" || dm == "宝贝名称")
                    s.GNWM3CFY6L = dn;
                else if (dm == "cid" || dm == "宝贝类目")
                    s.Om8M48HHOO = dn;
                else if (dm == "seller_cids" || dm == "店铺类目")
                    s.gZmM0ZOaWK = dn;
                else if (dm == "stuff_status" || dm == "新旧程度")
                    s.li3MZGOAjN = dn;
                else if (dm == "location_state" || dm == "省")
                    s.fsPMNAmkFp = dn;
                else if (dm == "location_city" || dm == "城市")
                    s.awUMh8ITjg = dn;
                else if (dm == "item_type" || dm == "出售方式")
                    s.rXEMqhTmR8 = dn;
                else if (dm == "price" || dm == "宝贝价格")
                    s.BvQM8GP5No = dn;
                else if (dm == "auction_increment" || dm == "加价幅度")
                    s.zrxMH7hSMS = dn;
                else if (dm == "num" || dm == "宝贝数量")
                    s.R7XMg6Sfas = dn;
                else if (dm == "valid_thru" || dm == "有效期")
                    s.menMkpEKZ2 = dn;
                else if (dm == "freight_payer" || dm == "运费承担")
                    s.A6NMCnW9qk = dn;
                else if (dm == "post_fee" || dm == "平邮")
                    s.zPCMQt8Syp = dn;
                else if (dm == "ems_fee" || dm == "EMS")
                    s.HmNMf5PfDZ = dn;
                else if (dm == "express_fee" || dm == "快递")
                    s.PAyMtvAMAO = dn;
                else if (dm == "has_invoice" || dm == "发票")
                    s.jS2MUT35pR = dn;
                else if (dm == "has_warranty" || dm == "保修")
                    s.yTDM6bFwC1 = dn;
                else if (dm == "approve_status" || dm == "放入仓库")
                    s.KwpMwFtGe3 = dn;
                else if (dm == "has_showcase" || dm == "橱窗推荐")
                    s.FDkMI5qdcE = dn;
                else if (dm == "list_time" || dm == "开始时间")
                    s.ekYMdWXSnY = dn;
                else if (dm == "description" || dm == "宝贝描述")
                    s.uoFMA5d7Ej = dn;
                else if (dm == "cateProps" || dm == "宝贝属性")
                    s.B0qMKSHvJc = dn;
                else if (dm == "postage_id" || dm == "邮费模版ID")
                    s.CZyMigtWbb = dn;
                else if (dm == "has_discount" || dm == "会员打折")
                    s.dPgMESLji0 = dn;
                else if (dm == "modified" || dm == "修改时间")
                    s.LxVMyB9Bcs = dn;
                else if (dm == "upload_fail_msg" || dm == "上传状态")
                    s.UcLM9iMjmu = dn;
                else if (dm == "picture_status" || dm == "图片状态")
                    s.LZjMak4XXj = dn;
                else if (dm == "auction_point" || dm == "返点比例")
                    s.AWiMxluRGa = dn;
                else if (dm == "picture" || dm == "新图片")
                    s.oqUMeOkdE5 = dn;
                else if (dm == "video" || dm == "视频")
                    s.ExYM1GGAkW = dn;
                else if (dm == "skuProps" || dm == "销售属性组合")
                    s.YcQMLfjIYi = dn;
                else if (dm == "inputPids" || dm == "用户输入ID串")
                    s.NiJMPRWnJa = dn;
                else if (dm == "inputValues" || dm == "用户输入名-值对")
                    s.mgXMlFmpAb = dn;
                else if (dm == "outer_id" || dm == "商家编码")
                    s.WwHMsRZLwb = dn;
                else if (dm == "propAlias" || dm == "销售属性别名")
                    s.yd9MrYy42R = dn;
                else if (dm == "auto_fill" || dm == "代充类型")
                    s.wGgMz1Ks2Q = dn;
                else if (dm == "num_id" || dm == "数字ID")
                    s.HhiJcvKQxd = dn;
                else if (dm == "local_cid" || dm == "本地ID")
                    s.kdnJjX67hD = dn;
                else if (dm == "navigation_type" || dm == "宝贝分类")
                    s.XhfJvK5Gam = dn;
                else if (dm == "user_name" || dm == "用户名称")
                    s.mtLJX4wdlE = dn;
                else if (dm == "syncStatus" || dm == "宝贝状态")
                    s.ch6JSHRVHY = dn;
                else if (dm == "is_lighting_consigment" || dm == "闪电发货")
                    s.awoJBeL7GK = dn;
                else if (dm == "is_xinpin" || dm == "新品")
                    s.L06Jp70GfY = dn;
                else if (dm == "foodparame" || dm == "食品专项")
                    s.rcsJbos7Uq = dn;
                else if (dm == "features" || dm == "尺码库")
                    s.QPsJROcJ23 = dn;
                else if (dm == "buyareatype" || dm == "采购地")
                    s.cjbJGSneLi = dn;
                else if (dm == "global_stock_type" || dm == "库存类型")
                    s.kEFJnrElTv = dn;
                else if (dm == "global_stock_country" || dm == "国家地区")
                    s.V3XJV0joSR = dn;
                else if (dm == "sub_stock_type" || dm == "库存计数")
                    s.jY9JmB7gTd = dn;
                else if (dm == "item_size" || dm == "物流体积")
                    s.AX9JYCDHqr = dn;
                else if (dm == "item_weight" || dm == "物流重量")
                    s.wV1JDy7bCd = dn;
                else if (dm == "sell_promise" || dm == "退换货承诺")
                    s.hNgJ5QqBY8 = dn;
                else if (dm == "custom_design_flag" || dm == "定制工具")
                    s.NckJO3pjun = dn;
                else if (dm == "wireless_desc" || dm == "无线详情")
                    s.Ge4J7j0Ju2 = dn;
                else if (dm == "barcode" || dm == "商品条形码")
                    s.Q9RJMl9w3f = dn;
                else if (dm == "sku_barcode" || dm == "sku 条形码")
                    s.wGCJJZIOLR = dn;
                else if (dm == "newprepay" || dm == "7天退货")
                    s.sRmJWZ4JCl = dn;
                else if (dm == "subtitle" || dm == "宝贝卖点")
                    s.dWxJFXWNkv = dn;
                else if (dm == "cpv_memo" || dm == "属性值备注")
                    s.daiJTuqAVu = dn;
                else if (dm == "input_custom_cpv" || dm == "自定义属性值")
                    s.k6yJok7e9D = dn;
                else if (dm == "qualification" || dm == "商品资质")
                    s.TmwJ2Tqn6X = dn;
                else if (dm == "add_qualification" || dm == "增加商品资质")
                    s.oueJuORFKI = dn;
                else if (dm == "o2o_bind_service" || dm == "关联线下服务")
                    s.NU0J3ERn2n = dn;
                else if (dm == "tmall_extend" || dm == "tmall扩展字段")
                    s.ubeJ4daVlG = dn;
                else if (dm == "product_combine" || dm == "产品组合")
                    s.Qc4J0eWfbD = dn;
                else if (dm == "tmall_item_prop_combine" || dm == "tmall属性组合")
                    s.G1tJZRmMyH = dn;
                else if (dm == "taoschema_extend" || dm == "taoschema扩展字段")
                    s.qUCJNnNymO = dn;
            }

            return s;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string CleanCell(string c)
        {
            return (string)ReplaceText(ReplaceText(ReplaceText(ReplaceText(c, "\"", "\"\""), "\t", " "), "\r", ""), "\n", "");
        }

        /// <summary>
        /// Writes one row with exactly as many cells as the header line c splits into, in that
        /// order. A tab goes before every cell but the first. An unknown name gives an empty cell,
        /// and a repeated name repeats its value. For the header
        /// price&lt;TAB&gt;foo&lt;TAB&gt;title the output is the cleaned price, an empty cell, then
        /// the cleaned title.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FormatItemRow(string c, Items2.ItemRecord i)
        {
            string c0 = "";

            string[] sv = c.Split((char[])AsCharArray("\t"));

            for (
                        int ds = 0;
                        ds < sv.Length;
                        ds++
                    )
            {
                string dp = sv[ds];

                if (ds != 0)
                    c0 = (string)ConcatStrings(c0, "\t");

                if (dp == "title" || dp == "宝贝名称")
                    c0 += CleanCell(i.GNWM3CFY6L);
                else if (dp == "cid" || dp == "宝贝类目")
                    c0 += CleanCell(i.Om8M48HHOO);
                else if (dp == "seller_cids" || dp == "店铺类目")
                    c0 += CleanCell(i.gZmM0ZOaWK);
                else if (dp == "stuff_status" || dp == "新旧程度")
                    c0 += CleanCell(i.li3MZGOAjN);
                else if (dp == "location_state" || dp == "省")
                    c0 += CleanCell(i.fsPMNAmkFp);
                else if (dp == "location_city" || dp == "城市")
                    c0 += CleanCell(i.awUMh8ITjg);
                else if (dp == "item_type" || dp == "出售方式")
                    c0 += CleanCell(i.rXEMqhTmR8);
                else if (dp == "price" || dp == "宝贝价格")
                    c0 += CleanCell(i.BvQM8GP5No);
                else if (dp == "auction_increment" || dp == "加价幅度")
                    c0 += CleanCell(i.zrxMH7hSMS);
                else if (dp == "num" || dp == "宝贝数量")
                    c0 += CleanCell(i.R7XMg6Sfas);
                else if (dp == "valid_thru" || dp == "有效期")
                    c0 += CleanCell(i.menMkpEKZ2);
                else if (dp == "freight_payer" || dp == "运费承担")
                    c0 += CleanCell(i.A6NMCnW9qk);
                else if (dp == "post_fee" || dp == "平邮")
                    c0 += CleanCell(i.zPCMQt8Syp);
                else if (dp == "ems_fee" || dp == "EMS")
                    c0 += CleanCell(i.HmNMf5PfDZ);
                else if (dp == "express_fee" || dp == "快递")
                    c0 += CleanCell(i.PAyMtvAMAO);
                else if (dp == "has_invoice" || dp == "发票")
                    c0 += CleanCell(i.jS2MUT35pR);
                else if (dp == "has_warranty" || dp == "保修")
                    c0 += CleanCell(i.yTDM6bFwC1);
                else if (dp == "approve_status" || dp == "放入仓库")
                    c0 += CleanCell(i.KwpMwFtGe3);
                else if (dp == "has_showcase" || dp == "橱窗推荐")
                    c0 += CleanCell(i.FDkMI5qdcE);
                else if (dp == "list_time" || dp == "开始时间")
                    c0 += CleanCell(i.ekYMdWXSnY);
                else if (dp == "description" || dp == "宝贝描述")
                    c0 += CleanCell(i.uoFMA5d7Ej);
                else if (dp == "cateProps" || dp == "宝贝属性")
                    c0 += CleanCell(i.B0qMKSHvJc);
                else if (dp == "postage_id" || dp == "邮费模版ID")
                    c0 += CleanCell(i.CZyMigtWbb);
                else if (dp == "has_discount" || dp == "会员打折")
                    c0 += CleanCell(i.dPgMESLji0);
                else if (dp == "modified" || dp == "修改时间")
                    c0 += CleanCell(i.LxVMyB9Bcs);
                else if (dp == "upload_fail_msg" || dp == "上传状态")
                    c0 += CleanCell(i.UcLM9iMjmu);
                else if (dp == "picture_status" || dp == "图片状态")
                    c0 += CleanCell(i.LZjMak4XXj);
                else if (dp == "auction_point" || dp == "返点比例")
                    c0 += CleanCell(i.AWiMxluRGa);
                else if (dp == "picture" || dp == "新图片")
                    c0 += CleanCell(i.oqUMeOkdE5);
                else if (dp == "video" || dp == "视频")
                    c0 += CleanCell(i.ExYM1GGAkW);
                else if (dp == "skuProps" || dp == "销售属性组合")
                    c0 += CleanCell(i.YcQMLfjIYi);
                else if (dp == "inputPids" || dp == "用户输入ID串")
                    c0 += CleanCell(i.NiJMPRWnJa);
                else if (dp == "inputValues" || dp == "用户输入名-值对")
                    c0 += CleanCell(i.mgXMlFmpAb);
                else if (dp == "outer_id" || dp == "商家编码")
                    c0 += CleanCell(i.WwHMsRZLwb);
                else if (dp == "propAlias" || dp == "销售属性别名")
                    c0 += CleanCell(i.yd9MrYy42R);
                else if (dp == "auto_fill" || dp == "代充类型")
                    c0 += CleanCell(i.wGgMz1Ks2Q);
                else if (dp == "num_id" || dp == "数字ID")
                    c0 += CleanCell(i.HhiJcvKQxd);
                else if (dp == "local_cid" || dp == "本地ID")
                    c0 += CleanCell(i.kdnJjX67hD);
                else if (dp == "navigation_type" || dp == "宝贝分类")
                    c0 += CleanCell(i.XhfJvK5Gam);
                else if (dp == "user_name" || dp == "用户名称")
                    c0 += CleanCell(i.mtLJX4wdlE);
                else if (dp == "syncStatus" || dp == "宝贝状态")
                    c0 += CleanCell(i.ch6JSHRVHY);
                else if (dp == "is_lighting_consigment" || dp == "闪电发货")
                    c0 += CleanCell(i.awoJBeL7GK);
                else if (dp == "is_xinpin" || dp == "新品")
                    c0 += CleanCell(i.L06Jp70GfY);
                else if (dp == "foodparame" || dp == "食品专项")
                    c0 += CleanCell(i.rcsJbos7Uq);
                else if (dp == "features" || dp == "尺码库")
                    c0 += CleanCell(i.QPsJROcJ23);
                else if (dp == "buyareatype" || dp == "采购地")
                    c0 += CleanCell(i.cjbJGSneLi);
                else if (dp == "global_stock_type" || dp == "库存类型")
                    c0 += CleanCell(i.kEFJnrElTv);
                else if (dp == "global_stock_country" || dp == "国家地区")
                    c0 += CleanCell(i.V3XJV0joSR);
                else if (dp == "sub_stock_type" || dp == "库存计数")
                    c0 += CleanCell(i.jY9JmB7gTd);
                else if (dp == "item_size" || dp == "物流体积")
                    c0 += CleanCell(i.AX9JYCDHqr);
                else if (dp == "item_weight" || dp == "物流重量")
                    c0 += CleanCell(i.wV1JDy7bCd);
                else if (dp == "sell_promise" || dp == "退换货承诺")
                    c0 += CleanCell(i.hNgJ5QqBY8);
                else if (dp == "custom_design_flag" || dp == "定制工具")
                    c0 += CleanCell(i.NckJO3pjun);
                else if (dp == "wireless_desc" || dp == "无线详情")
                    c0 += CleanCell(i.Ge4J7j0Ju2);
                else if (dp == "barcode" || dp == "商品条形码")
                    c0 += CleanCell(i.Q9RJMl9w3f);
                else if (dp == "sku_barcode" || dp == "sku 条形码")
                    c0 += CleanCell(i.wGCJJZIOLR);
                else if (dp == "newprepay" || dp == "7天退货")
                    c0 += CleanCell(i.sRmJWZ4JCl);
                else if (dp == "subtitle" || dp == "宝贝卖点")
                    c0 += CleanCell(i.dWxJFXWNkv);
                else if (dp == "cpv_memo" || dp == "属性值备注")
                    c0 += CleanCell(i.daiJTuqAVu);
                else if (dp == "input_custom_cpv" || dp == "自定义属性值")
                    c0 += CleanCell(i.k6yJok7e9D);
                else if (dp == "qualification" || dp == "商品资质")
                    c0 += CleanCell(i.TmwJ2Tqn6X);
                else if (dp == "add_qualification" || dp == "增加商品资质")
                    c0 += CleanCell(i.oueJuORFKI);
                else if (dp == "o2o_bind_service" || dp == "关联线下服务")
                    c0 += CleanCell(i.NU0J3ERn2n);
                else if (dp == "tmall_extend" || dp == "tmall扩展字段")
                    c0 += CleanCell(i.ubeJ4daVlG);
                else if (dp == "product_combine" || dp == "产品组合")
                    c0 += CleanCell(i.Qc4J0eWfbD);
                else if (dp == "tmall_item_prop_combine" || dp == "tmall属性组合")
                    c0 += CleanCell(i.G1tJZRmMyH);
                else if (dp == "taoschema_extend" || dp == "taoschema扩展字段")
                    c0 += CleanCell(i.qUCJNnNymO);
            }

            return c0;
        }


        /// <summary>
        /// The helpers below take object arguments and cast them to their real types, so passing
        /// any other type throws InvalidCastException. AsCharArray("\t") returns a one-element
        /// array holding a tab.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AsCharArray(object c)
        {
            return ((string)c).ToCharArray();
        }


        /// <summary>
        /// Splits with the given options. With RemoveEmptyEntries, adjacent separators yield no
        /// empty entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitWithOptions(object c, object i, StringSplitOptions s)
        {
            return ((string)c).Split((char[])i, s);
        }


        /// <summary>
        /// Always returns true, and AlwaysFalse below always returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }


        /// <summary>
        /// String concatenation treats a null operand as empty, so ConcatStrings(null, "x") returns
        /// "x".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object c, object i)
        {
            return (string)c + (string)i;
        }


        /// <summary>
        /// The argument must be a string array, and string.Concat joins its items with no
        /// separator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatAll(object c)
        {
            return string.Concat((string[])c);
        }


        /// <summary>
        /// Replaces every occurrence of i in c with s. It throws if c is null or if i is null or
        /// empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object c, object i, object s)
        {
            return ((string)c).Replace((string)i, (string)s);
        }


        /// <summary>
        /// Keeps empty entries, so n separators always give n + 1 pieces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitByChars(object c, object i)
        {
            return ((string)c).Split((char[])i);
        }


        /// <summary>
        /// Returns -1 when the text is absent, which is why callers test for a result greater than
        /// -1 or not below 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfText(object c, object i)
        {
            return ((string)c).IndexOf((string)i);
        }


        /// <summary>
        /// Used only to pad a line with a tab on each side before the quote searches.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object c, object i, object s)
        {
            return (string)c + (string)i + (string)s;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int LastIndexOfText(object c, object i)
        {
            return ((string)c).LastIndexOf((string)i);
        }


        /// <summary>
        /// Takes a start index and a length, not an end index. It throws
        /// ArgumentOutOfRangeException when start plus length runs past the end of the string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object c, int i, int s)
        {
            return ((string)c).Substring(i, s);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int LengthOf(object c)
        {
            return ((string)c).Length;
        }


        /// <summary>
        /// Compares string values, so NotEquals(null, "") is true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool NotEquals(object c, object i)
        {
            return (string)c != (string)i;
        }


        /// <summary>
        /// CountItems and ClearItems only accept a List of Rows.ItemRow. CountStrings only accepts
        /// a List of string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int CountItems(object c)
        {
            return ((List<Rows.ItemRow>)c).Count;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearItems(object c)
        {
            ((List<Rows.ItemRow>)c).Clear();
        }


        /// <summary>
        /// Compares string values with ordinal equality, and two nulls count as equal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool EqualsText(object c, object i)
        {
            return (string)c == (string)i;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int CountStrings(object c)
        {
            return ((List<string>)c).Count;
        }
    }
}

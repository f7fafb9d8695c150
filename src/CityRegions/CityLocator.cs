/*
 * Provides two separate lookups. The first turns a link into an absolute https address and trims a
 * suffix that starts at the last underscore. The second maps free text about a place to a pair of
 * region name and city name. NormalizeUrl adds a scheme when one is missing, then uses
 * GetExtension to decide whether to cut the text after the last underscore. FindCityRegion reads
 * the regions table, which LoadRegions fills on the first call that finds it empty, and matches
 * region keys as prefixes and city names as substrings. For input it cannot resolve, each lookup
 * returns a fixed answer instead of failing: either the link as built so far, or the first region
 * paired with itself.
 */
using System;
using System.Collections.Generic;

namespace CityRegions
{
    /// <summary>
    /// One instance keeps its table for its whole lifetime, so repeated FindCityRegion calls on the
    /// same object reuse the data loaded the first time.
    /// </summary>
    class CityLocator
    {
        /// <summary>
        /// Maps each region name to its city names, kept in insertion order. That order decides
        /// ties, because the first matching city in a list is the one returned. The table is empty
        /// until the first FindCityRegion call. LoadRegions adds every key with Dictionary.Add, so
        /// running it on a filled table would throw on the duplicate keys; for that reason it only
        /// runs when Count is 0.
        /// </summary>
        private Dictionary<string, List<string>> regions = new Dictionary<string, List<string>>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string NormalizeUrl(string link)
        {
            string url = link;

            // A protocol-relative link gets only "https:", since it already carries the two
            // slashes.
            if (link.Length >= 2 && link.Substring(0, 2).ToLower() == "//")
            {
                url = "https:" + url;
            }
            // This only runs when the link did not start with "//", because that branch already
            // added "https:". A link with no scheme in any case, such as "img.example/a.jpg",
            // becomes "https://img.example/a.jpg".
            if (url.ToLower().IndexOf("http:") == -1 && url.ToLower().IndexOf("https:") == -1)
            {
                // The scheme test looks for "http:" or "https:" anywhere in the text, not only at
                // the start. So a link such as "a.example/?u=http:x" is left without a prefix.
                url = "https://" + link;
            }

            // Everything from the last underscore to the end is the candidate suffix. A link with
            // no underscore needs no trimming and is returned as normalized so far.
            int index = url.LastIndexOf("_");
            if (index == -1)
            {
                return url;
            }
            try
            {
                string s = GetExtension(url);
                // Trimming needs an extension of at most five characters including its dot
                // (".jpeg" passes), an underscore after position 5, and a suffix longer than five
                // characters. Because index is greater than 5 and s.Length is at most 5, index -
                // s.Length is at least 1, which keeps the Substring below in range.
                if (s == "" || s.Length > 5 || index <= 5 || url.Length - index <= 5)
                {
                    return url;
                }
                // str is the run of characters just before the underscore, as long as the
                // extension. str2 is the underscore and everything after it.
                string str = url.Substring(index - s.Length, s.Length);
                string str2 = url.Substring(index, url.Length - index);
                // The suffix is dropped in two cases. One is when the extension appears again
                // right before the underscore. The other is when the suffix contains both "x" and
                // "q90", even without that repeat. Replace removes every occurrence of str2, not
                // only the trailing one.
                if (str == s || (str2.IndexOf("x") > -1 && str2.IndexOf("q90") > -1))
                {
                    url = url.Replace(str2, "");
                }
            }
            catch { }

            // Reached after trimming, when no trimming applied, or when the try block threw. In
            // every case url holds the scheme-prefixed link.
            return url;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetExtension(string url)
        {
            string result = "";
            // A null url throws inside the try and is caught, so the caller gets "" instead of an
            // exception.
            try
            {
                string tmp = url;

                // Cutting at the first "?" stops a dot inside query values from being taken as the
                // extension.
                int index = tmp.IndexOf("?");
                if (index > -1)
                {
                    tmp = tmp.Substring(0, index);
                }
                index = tmp.LastIndexOf(".");
                if (index > -1)
                {
                    result = tmp.Substring(index, tmp.Length - index);
                }
            }
            catch { }
            return result;

        }

        /// <summary>
        /// Returns a two-element array with the region name first and the city name second. Regions
        /// match as a prefix of the text, and cities match anywhere in it, so a short name inside a
        /// longer word also counts. place must not be null, because Trim is called on it without a
        /// check. "浙江杭州西湖" gives {"浙江","杭州"}. "杭州西湖" has no region prefix and reaches the same
        /// answer through the second pass. "浙江" alone gives {"浙江","浙江"}.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string[] FindCityRegion(string place)
        {
            // The table is built on first use and kept, so later calls skip loading.
            if (regions.Count == 0)
            {
                LoadRegions();
            }
            // Fallback for every path that finds nothing: the first region loaded, paired with
            // itself.
            string[] result = new string[] { "北京", "北京" };
            place = place.Trim();
            // After trimming, text that is empty or longer than 20 characters is not searched and
            // gets the fallback.
            if (place.Length == 0 || place.Length > 20)
            {
                return result;
            }

            string key = "";
            string value = "";
            // First pass: find the first key, in the dictionary's enumeration order, that the text
            // starts with. Only that region's list is searched, and the outer loop stops even when
            // no city in the list matches.
            foreach (string item in regions.Keys)
            {
                if (place.IndexOf(item) == 0)
                {
                    key = item;
                    // List order matters here. In the 台湾 list, "台北" comes before "台北县", so "台湾台北县"
                    // yields "台北" rather than the longer name.
                    foreach (var prc in regions[item])
                    {
                        if (place.IndexOf(prc) > -1)
                        {
                            value = prc;
                            break;
                        }
                    }
                    break;
                }

            }
            if (key != "")
            {
                if (value != "")
                {
                    return new string[] { key, value };
                }
                // A region named at the start with no known city in the text reports the region as
                // its own city.
                return new string[] { key, key };
            }
            else
            {
                // Second pass, run only when no key starts the text: every region's list is
                // scanned for a substring match. The break leaves only the inner loop, so scanning
                // continues through the remaining regions. A later region with a match therefore
                // replaces an earlier one, while within one region the first listed city wins.
                foreach (var prc in regions)
                {
                    foreach (string str in prc.Value)
                    {
                        if (place.IndexOf(str) > -1)
                        {
                            key = prc.Key;
                            value = str;
                            break;
                        }
                    }
                }
                if (value != "")
                {
                    // The city is paired with the region whose list holds it.
                    return new string[] { key, value };
                }
            }
            // Also reached when the second pass finds no city in any list.
            return result;

        }
        /// <summary>
        /// Fills the table with one entry per region name. Each list is added to the dictionary
        /// first and filled afterwards. This works because the dictionary holds the list object
        /// itself, so later Add calls on the local list show up in the table. Some names, such as
        /// "上海" and "吉林", appear both as a key and as a city, which lets the first pass return them
        /// as the city of their own region. Callers must run this only on an empty table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadRegions()
        {
            List<string> beijing = new List<string>();
            regions.Add("北京", beijing);
            beijing.Add("北京");

            List<string> shanghai = new List<string>();
            regions.Add("上海", shanghai);
            shanghai.Add("上海");
            shanghai.Add("崇明");
            shanghai.Add("朱家角");

            List<string> tianjin = new List<string>();
            regions.Add("天津", tianjin);
            tianjin.Add("天津");

            List<string> chongqing = new List<string>();
            regions.Add("重庆", chongqing);
            chongqing.Add("重庆");

            List<string> zhejiang = new List<string>();
            regions.Add("浙江", zhejiang);
            zhejiang.Add("杭州");
            zhejiang.Add("安吉");
            zhejiang.Add("慈溪");
            zhejiang.Add("定海");
            zhejiang.Add("奉化");
            zhejiang.Add("海盐");
            zhejiang.Add("黄岩");
            zhejiang.Add("湖州");
            zhejiang.Add("嘉兴");
            zhejiang.Add("金华");
            zhejiang.Add("临安");
            zhejiang.Add("丽水");
            zhejiang.Add("宁波");
            zhejiang.Add("瓯海");
            zhejiang.Add("平湖");
            zhejiang.Add("千岛湖");
            zhejiang.Add("衢州");
            zhejiang.Add("江山");
            zhejiang.Add("瑞安");
            zhejiang.Add("绍兴");
            zhejiang.Add("嵊州");
            zhejiang.Add("台州");
            zhejiang.Add("温州");
            zhejiang.Add("舟山");


            List<string> anhui = new List<string>();
            regions.Add("安徽", anhui);
            anhui.Add("合肥");
            anhui.Add("安庆");
            anhui.Add("蚌埠");
            anhui.Add("亳州");
            anhui.Add("巢湖");
            anhui.Add("滁州");
            anhui.Add("阜阳");
            anhui.Add("贵池");
            anhui.Add("淮北");
            anhui.Add("淮化");
            anhui.Add("淮南");
            anhui.Add("黄山");
            anhui.Add("九华山");
            anhui.Add("六安");
            anhui.Add("马鞍山");
            anhui.Add("宿州");
            anhui.Add("铜陵");
            anhui.Add("屯溪");
            anhui.Add("芜湖");
            anhui.Add("宣城");


            List<string> fujian = new List<string>();
            regions.Add("福建", fujian);
            fujian.Add("福州");
            fujian.Add("福安");
            fujian.Add("龙岩");
            fujian.Add("南平");
            fujian.Add("宁德");
            fujian.Add("莆田");
            fujian.Add("泉州");
            fujian.Add("三明");
            fujian.Add("邵武");
            fujian.Add("石狮");
            fujian.Add("永安");
            fujian.Add("武夷山");
            fujian.Add("厦门");
            fujian.Add("漳州");


            List<string> gansu = new List<string>();
            regions.Add("甘肃", gansu);
            gansu.Add("兰州");
            gansu.Add("白银");
            gansu.Add("定西");
            gansu.Add("敦煌");
            gansu.Add("甘南");
            gansu.Add("金昌");
            gansu.Add("酒泉");
            gansu.Add("临夏");
            gansu.Add("平凉");
            gansu.Add("天水");
            gansu.Add("武都");
            gansu.Add("武威");
            gansu.Add("西峰");
            gansu.Add("张掖");


            List<string> guangdong = new List<string>();
            regions.Add("广东", guangdong);
            guangdong.Add("广州");
            guangdong.Add("潮阳");
            guangdong.Add("潮州");
            guangdong.Add("澄海");
            guangdong.Add("东莞");
            guangdong.Add("佛山");
            guangdong.Add("河源");
            guangdong.Add("惠州");
            guangdong.Add("江门");
            guangdong.Add("揭阳");
            guangdong.Add("开平");
            guangdong.Add("茂名");
            guangdong.Add("梅州");
            guangdong.Add("清远");
            guangdong.Add("汕头");
            guangdong.Add("汕尾");
            guangdong.Add("韶关");
            guangdong.Add("深圳");
            guangdong.Add("顺德");
            guangdong.Add("阳江");
            guangdong.Add("英德");
            guangdong.Add("云浮");
            guangdong.Add("增城");
            guangdong.Add("湛江");
            guangdong.Add("肇庆");
            guangdong.Add("中山");
            guangdong.Add("珠海");


            List<string> guangxi = new List<string>();
            regions.Add("广西", guangxi);
            guangxi.Add("南宁");
            guangxi.Add("百色");
            guangxi.Add("北海");
            guangxi.Add("桂林");
            guangxi.Add("防城港");
            guangxi.Add("河池");
            guangxi.Add("贺州");
            guangxi.Add("柳州");
            guangxi.Add("钦州");
            guangxi.Add("梧州");
            guangxi.Add("玉林");


            List<string> guizhou = new List<string>();
            regions.Add("贵州", guizhou);
            guizhou.Add("贵阳");
            guizhou.Add("安顺");
            guizhou.Add("毕节");
            guizhou.Add("都匀");
            guizhou.Add("凯里");
            guizhou.Add("六盘水");
            guizhou.Add("铜仁");
            guizhou.Add("兴义");
            guizhou.Add("玉屏");
            guizhou.Add("遵义");


            List<string> hainan = new List<string>();
            regions.Add("海南", hainan);
            hainan.Add("海口");
            hainan.Add("儋县");
            hainan.Add("陵水");
            hainan.Add("琼海");
            hainan.Add("三亚");
            hainan.Add("五指山");
            hainan.Add("万宁");


            List<string> hebei = new List<string>();
            regions.Add("河北", hebei);
            hebei.Add("石家庄");
            hebei.Add("保定");
            hebei.Add("北戴河");
            hebei.Add("沧州");
            hebei.Add("承德");
            hebei.Add("丰润");
            hebei.Add("邯郸");
            hebei.Add("衡水");
            hebei.Add("廊坊");
            hebei.Add("南戴河");
            hebei.Add("秦皇岛");
            hebei.Add("唐山");
            hebei.Add("新城");
            hebei.Add("邢台");
            hebei.Add("张家口");


            List<string> heilongjiang = new List<string>();
            regions.Add("黑龙江", heilongjiang);
            heilongjiang.Add("哈尔滨");
            heilongjiang.Add("北安");
            heilongjiang.Add("大庆");
            heilongjiang.Add("大兴安岭");
            heilongjiang.Add("鹤岗");
            heilongjiang.Add("黑河");
            heilongjiang.Add("佳木斯");
            heilongjiang.Add("鸡西");
            heilongjiang.Add("牡丹江");
            heilongjiang.Add("齐齐哈尔");
            heilongjiang.Add("七台河");
            heilongjiang.Add("双鸭山");
            heilongjiang.Add("绥化");
            heilongjiang.Add("伊春");


            List<string> henan = new List<string>();
            regions.Add("河南", henan);
            henan.Add("郑州");
            henan.Add("安阳");
            henan.Add("鹤壁");
            henan.Add("潢川");
            henan.Add("焦作");
            henan.Add("济源");
            henan.Add("开封");
            henan.Add("漯河");
            henan.Add("洛阳");
            henan.Add("南阳");
            henan.Add("平顶山");
            henan.Add("濮阳");
            henan.Add("三门峡");
            henan.Add("商丘");
            henan.Add("新乡");
            henan.Add("信阳");
            henan.Add("许昌");
            henan.Add("周口");
            henan.Add("驻马店");


            List<string> hk = new List<string>();
            regions.Add("香港", hk);
            hk.Add("香港");
            hk.Add("九龙");
            hk.Add("新界");


            List<string> hubei = new List<string>();
            regions.Add("湖北", hubei);
            hubei.Add("武汉");
            hubei.Add("恩施");
            hubei.Add("鄂州");
            hubei.Add("黄冈");
            hubei.Add("黄石");
            hubei.Add("荆门");
            hubei.Add("荆州");
            hubei.Add("潜江");
            hubei.Add("十堰");
            hubei.Add("随州");
            hubei.Add("武穴");
            hubei.Add("仙桃");
            hubei.Add("咸宁");
            hubei.Add("襄阳");
            hubei.Add("襄樊");
            hubei.Add("孝感");
            hubei.Add("宜昌");


            List<string> hunan = new List<string>();
            regions.Add("湖南", hunan);
            hunan.Add("长沙");
            hunan.Add("常德");
            hunan.Add("郴州");
            hunan.Add("衡阳");
            hunan.Add("怀化");
            hunan.Add("吉首");
            hunan.Add("娄底");
            hunan.Add("邵阳");
            hunan.Add("湘潭");
            hunan.Add("益阳");
            hunan.Add("岳阳");
            hunan.Add("永州");
            hunan.Add("张家界");
            hunan.Add("株洲");


            List<string> jiangsu = new List<string>();
            regions.Add("江苏", jiangsu);
            jiangsu.Add("南京");
            jiangsu.Add("常熟");
            jiangsu.Add("常州");
            jiangsu.Add("海门");
            jiangsu.Add("淮安");
            jiangsu.Add("江都");
            jiangsu.Add("江阴");
            jiangsu.Add("昆山");
            jiangsu.Add("连云港");
            jiangsu.Add("南通");
            jiangsu.Add("启东");
            jiangsu.Add("沭阳");
            jiangsu.Add("宿迁");
            jiangsu.Add("苏州");
            jiangsu.Add("太仓");
            jiangsu.Add("泰州");
            jiangsu.Add("同里");
            jiangsu.Add("无锡");
            jiangsu.Add("徐州");
            jiangsu.Add("盐城");
            jiangsu.Add("扬州");
            jiangsu.Add("宜兴");
            jiangsu.Add("仪征");
            jiangsu.Add("张家港");
            jiangsu.Add("镇江");
            jiangsu.Add("周庄");


            List<string> jiangxi = new List<string>();
            regions.Add("江西", jiangxi);
            jiangxi.Add("南昌");
            jiangxi.Add("抚州");
            jiangxi.Add("赣州");
            jiangxi.Add("吉安");
            jiangxi.Add("景德镇");
            jiangxi.Add("井冈山");
            jiangxi.Add("九江");
            jiangxi.Add("庐山");
            jiangxi.Add("萍乡");
            jiangxi.Add("上饶");
            jiangxi.Add("新余");
            jiangxi.Add("宜春");
            jiangxi.Add("鹰潭");


            List<string> jilin = new List<string>();
            regions.Add("吉林", jilin);
            jilin.Add("长春");
            jilin.Add("白城");
            jilin.Add("白山");
            jilin.Add("珲春");
            jilin.Add("辽源");
            jilin.Add("梅河");
            jilin.Add("吉林");
            jilin.Add("四平");
            jilin.Add("松原");
            jilin.Add("通化");
            jilin.Add("延吉");


            List<string> liaoning = new List<string>();
            regions.Add("辽宁", liaoning);
            liaoning.Add("沈阳");
            liaoning.Add("鞍山");
            liaoning.Add("本溪");
            liaoning.Add("朝阳");
            liaoning.Add("大连");
            liaoning.Add("丹东");
            liaoning.Add("抚顺");
            liaoning.Add("阜新");
            liaoning.Add("葫芦岛");
            liaoning.Add("锦州");
            liaoning.Add("辽阳");
            liaoning.Add("盘锦");
            liaoning.Add("铁岭");
            liaoning.Add("营口");


            List<string> mk = new List<string>();
            regions.Add("澳门", mk);
            mk.Add("澳门");


            List<string> nbxhzq = new List<string>();
            regions.Add("内蒙古", nbxhzq);
            nbxhzq.Add("呼和浩特");
            nbxhzq.Add("阿拉善盟");
            nbxhzq.Add("包头");
            nbxhzq.Add("赤峰");
            nbxhzq.Add("东胜");
            nbxhzq.Add("海拉尔");
            nbxhzq.Add("集宁");
            nbxhzq.Add("临河");
            nbxhzq.Add("通辽");
            nbxhzq.Add("乌海");
            nbxhzq.Add("乌兰浩特");
            nbxhzq.Add("锡林浩特");


            List<string> ningxia = new List<string>();
            regions.Add("宁夏", ningxia);
            ningxia.Add("银川");
            ningxia.Add("固原");
            ningxia.Add("石嘴山");
            ningxia.Add("吴忠");


            List<string> qinghai = new List<string>();
            regions.Add("青海", qinghai);
            qinghai.Add("西宁");
            qinghai.Add("德令哈");
            qinghai.Add("格尔木");
            qinghai.Add("共和");
            qinghai.Add("海东");
            qinghai.Add("海晏");
            qinghai.Add("玛沁");
            qinghai.Add("同仁");
            qinghai.Add("玉树");


            List<string> shandong = new List<string>();
            regions.Add("山东", shandong);
            shandong.Add("济南");
            shandong.Add("滨州");
            shandong.Add("兖州");
            shandong.Add("德州");
            shandong.Add("东营");
            shandong.Add("菏泽");
            shandong.Add("济宁");
            shandong.Add("莱芜");
            shandong.Add("聊城");
            shandong.Add("临沂");
            shandong.Add("蓬莱");
            shandong.Add("青岛");
            shandong.Add("曲阜");
            shandong.Add("日照");
            shandong.Add("泰安");
            shandong.Add("潍坊");
            shandong.Add("威海");
            shandong.Add("烟台");
            shandong.Add("枣庄");
            shandong.Add("淄博");


            List<string> shanxi = new List<string>();
            regions.Add("山西", shanxi);
            shanxi.Add("太原");
            shanxi.Add("长治");
            shanxi.Add("大同");
            shanxi.Add("侯马");
            shanxi.Add("晋城");
            shanxi.Add("离石");
            shanxi.Add("临汾");
            shanxi.Add("宁武");
            shanxi.Add("朔州");
            shanxi.Add("忻州");
            shanxi.Add("阳泉");
            shanxi.Add("榆次");
            shanxi.Add("运城");


            List<string> shanxi1 = new List<string>();
            regions.Add("陕西", shanxi1);
            shanxi1.Add("西安");
            shanxi1.Add("安康");
            shanxi1.Add("宝鸡");
            shanxi1.Add("汉中");
            shanxi1.Add("渭南");
            shanxi1.Add("绥德");
            shanxi1.Add("铜川");
            shanxi1.Add("咸阳");
            shanxi1.Add("延安");
            shanxi1.Add("榆林");


            List<string> sichuan = new List<string>();
            regions.Add("四川", sichuan);
            sichuan.Add("成都");
            sichuan.Add("巴中");
            sichuan.Add("达州");
            sichuan.Add("德阳");
            sichuan.Add("都江堰");
            sichuan.Add("峨眉山");
            sichuan.Add("广安");
            sichuan.Add("广元");
            sichuan.Add("九寨沟");
            sichuan.Add("康定");
            sichuan.Add("乐山");
            sichuan.Add("泸州");
            sichuan.Add("马尔康");
            sichuan.Add("绵阳");
            sichuan.Add("眉山");
            sichuan.Add("南充");
            sichuan.Add("内江");
            sichuan.Add("攀枝花");
            sichuan.Add("遂宁");
            sichuan.Add("汶川");
            sichuan.Add("西昌");
            sichuan.Add("雅安");
            sichuan.Add("宜宾");
            sichuan.Add("自贡");
            sichuan.Add("资阳");


            // Several entries here extend shorter ones, such as "台北" and "台北县" or "台中" and "台中县".
            // The shorter one is listed first, so it is matched first.
            List<string> provincesList_Asia_Taiwan = new List<string>();
            regions.Add("台湾", provincesList_Asia_Taiwan);
            provincesList_Asia_Taiwan.Add("台北");
            provincesList_Asia_Taiwan.Add("基隆");
            provincesList_Asia_Taiwan.Add("台南");
            provincesList_Asia_Taiwan.Add("台中");
            provincesList_Asia_Taiwan.Add("新竹");
            provincesList_Asia_Taiwan.Add("嘉义");
            provincesList_Asia_Taiwan.Add("高雄");
            provincesList_Asia_Taiwan.Add("金门县");
            provincesList_Asia_Taiwan.Add("南投县");
            provincesList_Asia_Taiwan.Add("台北县");
            provincesList_Asia_Taiwan.Add("宜兰县");
            provincesList_Asia_Taiwan.Add("新竹县");
            provincesList_Asia_Taiwan.Add("桃园县");
            provincesList_Asia_Taiwan.Add("苗栗县");
            provincesList_Asia_Taiwan.Add("台中县");
            provincesList_Asia_Taiwan.Add("彰化县");
            provincesList_Asia_Taiwan.Add("嘉义县");
            provincesList_Asia_Taiwan.Add("云林县");
            provincesList_Asia_Taiwan.Add("台南县");
            provincesList_Asia_Taiwan.Add("高雄县");
            provincesList_Asia_Taiwan.Add("屏东县");
            provincesList_Asia_Taiwan.Add("台东县");
            provincesList_Asia_Taiwan.Add("花蓬县");
            provincesList_Asia_Taiwan.Add("澎湖县");
            provincesList_Asia_Taiwan.Add("其他");


            List<string> noXJ = new List<string>();
            regions.Add("新疆", noXJ);
            noXJ.Add("乌鲁木齐");
            noXJ.Add("阿克苏");
            noXJ.Add("阿勒泰");
            noXJ.Add("阿图什");
            noXJ.Add("博乐");
            noXJ.Add("昌吉");
            noXJ.Add("东山");
            noXJ.Add("哈密");
            noXJ.Add("和田");
            noXJ.Add("喀什");
            noXJ.Add("克拉玛依");
            noXJ.Add("库车");
            noXJ.Add("库尔勒");
            noXJ.Add("奎屯");
            noXJ.Add("石河子");
            noXJ.Add("塔城");
            noXJ.Add("吐鲁番");
            noXJ.Add("伊宁");


            List<string> tibet = new List<string>();
            regions.Add("西藏", tibet);
            tibet.Add("拉萨");
            tibet.Add("阿里");
            tibet.Add("昌都");
            tibet.Add("林芝");
            tibet.Add("那曲");
            tibet.Add("日喀则");
            tibet.Add("山南");


            List<string> yunnan = new List<string>();
            regions.Add("云南", yunnan);
            yunnan.Add("昆明");
            yunnan.Add("大理");
            yunnan.Add("保山");
            yunnan.Add("楚雄");
            yunnan.Add("东川");
            yunnan.Add("个旧");
            yunnan.Add("景洪");
            yunnan.Add("开远");
            yunnan.Add("临沧");
            yunnan.Add("丽江");
            yunnan.Add("六库");
            yunnan.Add("潞西");
            yunnan.Add("曲靖");
            yunnan.Add("思茅");
            yunnan.Add("文山");
            yunnan.Add("西双版纳");
            yunnan.Add("玉溪");
            yunnan.Add("中甸");
            yunnan.Add("昭通");


            // Country names share one key, so text naming one of them maps to that key with the
            // country as the city.
            List<string> foreign = new List<string>();
            regions.Add("海外", foreign);
            foreign.Add("美国");
            foreign.Add("英国");
            foreign.Add("法国");
            foreign.Add("瑞士");
            foreign.Add("澳洲");
            foreign.Add("新西兰");
            foreign.Add("加拿大");
            foreign.Add("奥地利");
            foreign.Add("韩国");
            foreign.Add("日本");
            foreign.Add("德国");
            foreign.Add("意大利");
            foreign.Add("西班牙");
            foreign.Add("俄罗斯");
            foreign.Add("泰国");
            foreign.Add("印度");
            foreign.Add("新加坡");

        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CityLocator()
        {
        }
    }
}

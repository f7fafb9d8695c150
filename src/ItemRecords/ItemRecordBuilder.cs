using Content;
using Documents;
using Entries;
using Groups;
using Items;
using Profiles;

namespace ItemRecords
{
    /// <summary>
    /// Builds the CSV texts of one item from its profile (model: ProductScraper/ProductPage.cs).
    /// </summary>
    internal class ItemRecordBuilder
    {
        /// <summary>
        /// Gives the main pictures and the sale-property pictures a scheme and strips their size
        /// suffix; an empty picture stays empty.
        /// </summary>
        internal void NormalizePictureUrls(Profile profile, CityRegions.CityLocator locator)
        {
            for (int i = 0; i < profile.Pictures.Count; i++)
            {
                profile.Pictures[i] = locator.NormalizeUrl(profile.Pictures[i]);
            }
            foreach (EntryGroup group in profile.EntryGroups)
            {
                foreach (GroupItem item in group.GroupItems)
                {
                    if (item.Picture != "")
                    {
                        item.Picture = locator.NormalizeUrl(item.Picture);
                    }
                }
            }
        }

        /// <summary>
        /// Names each sale property that has no name yet from the template section with its pid.
        /// </summary>
        internal void NameSaleProperties(Profile profile, Document template)
        {
            foreach (EntryGroup group in profile.EntryGroups)
            {
                if (group.PropertyName != "")
                {
                    continue;
                }
                foreach (ContentSection section in template.Blocks)
                {
                    if (section.Id == group.PropertyId)
                    {
                        group.PropertyName = section.Caption;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// "price:stock:code:path;" per SKU (销售属性组合), with the "-1:-1;" to "-1:-5;" pairs
        /// removed from the path.
        /// </summary>
        internal string BuildSkuString(Profile profile)
        {
            string result = "";
            foreach (ConfigEntry entry in profile.ConfigEntries)
            {
                string path = entry.PropPath;
                path = path.Replace("-1:-1;", "");
                path = path.Replace("-1:-2;", "");
                path = path.Replace("-1:-3;", "");
                path = path.Replace("-1:-4;", "");
                path = path.Replace("-1:-5;", "");
                result = result + entry.Price + ":" + entry.Stock + ":" + entry.Comment + ":" + path + ";";
            }
            return result;
        }

        /// <summary>
        /// "pid:vid:name;" per sale-property value when withNames (销售属性别名), else "pid:vid;"
        /// (added to 宝贝属性).
        /// </summary>
        internal string BuildPropertyString(Profile profile, bool withNames)
        {
            string result = "";
            foreach (EntryGroup group in profile.EntryGroups)
            {
                foreach (GroupItem item in group.GroupItems)
                {
                    if (withNames)
                    {
                        result = result + group.PropertyId + ":" + item.ValueId + ":" + item.Value + ";";
                    }
                    else
                    {
                        result = result + group.PropertyId + ":" + item.ValueId + ";";
                    }
                }
            }
            return result;
        }
    }
}

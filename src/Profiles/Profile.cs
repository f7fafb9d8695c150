using System.Collections.Generic;
using Entries;
using Groups;
using Items;

namespace Profiles
{
    /// <summary>
    /// What one item's detail reply or page gives: every list created and every text "" from the
    /// start.
    /// </summary>
    public class Profile
    {
        /// <summary>Item id.</summary>
        public string ItemId = "";
        /// <summary>Title.</summary>
        public string Title = "";
        /// <summary>Category id.</summary>
        public string CategoryId = "";
        /// <summary>Subtitle.</summary>
        public string Subtitle = "";
        /// <summary>Price.</summary>
        public string Price = "";
        /// <summary>Stock.</summary>
        public string Stock = "";
        /// <summary>Ship-from place.</summary>
        public string ShipFrom = "";
        /// <summary>Description address.</summary>
        public string DescriptionUrl = "";
        /// <summary>Module description address.</summary>
        public string ModuleDescriptionUrl = "";
        /// <summary>Seller nick.</summary>
        public string SellerNick = "";
        /// <summary>Main pictures.</summary>
        public List<string> Pictures = new List<string>();
        /// <summary>Video addresses.</summary>
        public List<string> Videos = new List<string>();
        /// <summary>Attributes as {name, value}.</summary>
        public List<string[]> Attributes = new List<string[]>();
        /// <summary>Sale properties with their values.</summary>
        public List<EntryGroup> EntryGroups = new List<EntryGroup>();
        /// <summary>SKUs.</summary>
        public List<ConfigEntry> ConfigEntries = new List<ConfigEntry>();

        /// <summary>
        /// The count of main pictures plus sale-property values that carry a picture.
        /// </summary>
        public int PictureCount
        {
            get
            {
                int count = Pictures.Count;
                foreach (EntryGroup group in EntryGroups)
                {
                    foreach (GroupItem item in group.GroupItems)
                    {
                        if (item.Picture != "")
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }
    }
}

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
        public string Suffix = "";
        /// <summary>Category id.</summary>
        public string Caption = "";
        /// <summary>Subtitle.</summary>
        public string Separator = "";
        /// <summary>Price.</summary>
        public string Target = "";
        /// <summary>Stock.</summary>
        public string Source = "";
        /// <summary>Ship-from place.</summary>
        public string Filter = "";
        /// <summary>Description address.</summary>
        public string DescriptionUrl = "";
        /// <summary>Module description address.</summary>
        public string Key = "";
        /// <summary>Seller nick.</summary>
        public string Replacement = "";
        /// <summary>Main pictures.</summary>
        public List<string> Values = new List<string>();
        /// <summary>Video addresses.</summary>
        public List<string> Exclusions = new List<string>();
        /// <summary>Attributes as {name, value}.</summary>
        public List<string[]> Changes = new List<string[]>();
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
                int count = Values.Count;
                foreach (EntryGroup group in EntryGroups)
                {
                    foreach (GroupItem item in group.GroupItems)
                    {
                        if (item.NewValue != "")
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

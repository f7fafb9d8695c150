using System.Collections.Generic;

namespace Groups
{
    /// <summary>
    /// One sale property (pid and name) with its values.
    /// </summary>
    public class EntryGroup
    {
        /// <summary>Property id.</summary>
        public string PropertyId = "";
        /// <summary>Property name.</summary>
        public string PropertyName = "";
        public List<Items.GroupItem> GroupItems = new List<Items.GroupItem>();
    }
}

namespace Items
{
    /// <summary>
    /// One value of a sale property; every text starts "".
    /// </summary>
    public class GroupItem
    {
        /// <summary>Value id.</summary>
        public string ValueId = "";
        /// <summary>Value name.</summary>
        public string Value = "";
        /// <summary>Picture address.</summary>
        public string Picture = "";
    }
}

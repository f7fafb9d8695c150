namespace Entries
{
    /// <summary>
    /// One SKU; every text starts "".
    /// </summary>
    public class ConfigEntry
    {
        /// <summary>SKU id.</summary>
        public string Identifier = "";
        /// <summary>Property path "pid:vid;pid:vid".</summary>
        public string Content = "";
        /// <summary>Price.</summary>
        public string Section = "";
        /// <summary>Stock.</summary>
        public string Option = "";
        /// <summary>Bid.</summary>
        public string Scope = "";
        public string Comment = "";
    }
}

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
        public string PropPath = "";
        /// <summary>Price.</summary>
        public string Price = "";
        /// <summary>Stock.</summary>
        public string Stock = "";
        /// <summary>Bid.</summary>
        public string Bid = "";
        public string Comment = "";
    }
}

namespace Models
{
    /// <summary>
    /// One listed item: its id, title, price and category (or seller) id.
    /// </summary>
    public class ItemInfo
    {
        public string id = "";

        public string title = "";

        public string price = "";

        public string cid = "";
    }
}

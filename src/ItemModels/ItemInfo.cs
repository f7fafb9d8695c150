/*
 * Holds three text fields that start as empty strings, plus a session reference left null.
 */
namespace ItemModels
{
    public class ItemInfo
    {
        public string Title;
        public string Summary;
        public string Remark;
        public Web.Http.HttpSession Options;

        public ItemInfo()
        {
            Title = "";
            Summary = "";
            Remark = "";
        }
    }
}

/*
 * Holds the display name and code of one product category.
 */
using ScrapeModels;
namespace CategoryModels
{
    public class CategoryInfo
    {
        #region

        public string Name;
        public string Code;
        #endregion
    }
}

/*
 * Holds the results of a scrape, a list of items and a list of categories. The constructor starts
 * both lists empty, so callers can add to them without creating them first.
 */
using System.Collections.Generic;
using Models;

namespace ScrapeModels
{
    public class ScrapeData
    {

        public ScrapeData()
        {
            Products = new List<ItemInfo>();
            Categories = new List<CategoryModels.CategoryInfo>();
        }
        #region

            public List<ItemInfo> Products;
            public List<CategoryModels.CategoryInfo> Categories;


        #endregion
    }
}

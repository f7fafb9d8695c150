/*
 * Collects one parse result: the page strings, links keyed by href, and image URLs keyed by URL,
 * all created empty so callers can add to them directly.
 */
using System.Collections.Generic;

namespace Scraping
{
    public class PageAssets
    {
        public List<string> Pages;

        public Dictionary<string, Links.LinkEntry> Links;//Herf

        public Dictionary<string, Assets.AssetEntry> Images;//img url
        /// <summary>
        /// Holds URLs written as text between &lt;img&gt; and &lt;/img&gt;, apart from the src and
        /// background URLs in Images.
        /// </summary>
        public Dictionary<string, Assets.AssetEntry> ImageTags;


        public PageAssets()
        {
            Links = new Dictionary<string, Links.LinkEntry>();
            Images = new Dictionary<string, Assets.AssetEntry>();
            ImageTags = new Dictionary<string, Assets.AssetEntry>();
            Pages = new List<string>();
        }
    }
}

/*
 * Describes one image URL found in HTML; validation later fills its extension and its rejection
 * and CDN flags.
 */
namespace Assets
{
    public class AssetEntry
    {
        public string Url;
        public string Name;
        public string Extension; //ext
        public bool IsCdnAsset;
        public bool IsRejected;

        public AssetEntry()
        {
            Url = "";
            Name = "";
            Extension = "";
        }
    }
}

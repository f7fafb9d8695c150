using JsonCollections;

namespace UrlResolving
{
    /// <summary>
    /// Reads an address member of a detail reply.
    /// </summary>
    internal class UrlResolver
    {
        /// <summary>
        /// The string at key with a leading "//" made "https://"; "" when the key is absent.
        /// </summary>
        internal string ReadUrl(JsonObject item, string key)
        {
            if (!item.ContainsKey(key))
            {
                return "";
            }
            string url = item[key].ToString();
            if (url.StartsWith("//"))
            {
                url = "https:" + url;
            }
            return url;
        }
    }
}

/*
 * Parses the query part of URL strings and checks whether a string parses as an absolute URI.
 * ParseQueryPairs does the splitting. ParseQueryDictionary builds a case-insensitive, first-wins
 * lookup from its pairs, and GetQueryValue reads one key from that lookup. Values come back as
 * written, without percent-decoding.
 */
using System;
using System.Collections.Generic;

namespace App.Url
{
    public class UrlUtils
    {
        public bool IsValidUrl(string url)
        {
            bool valid = false;
            try
            {
                // The Uri constructor throws for null or for a relative string such as
                // "page.html", and the empty catch turns that into false.
                new Uri(url);
                valid = true;
            }
            catch
            {
            }
            return valid;
        }

        public string GetQueryValue(string url, string key)
        {
            // A missing key gives an empty string, the same as when there is no query.
            string value = "";
            Dictionary<string, string> query = ParseQueryDictionary(url);
            if (query.ContainsKey(key))
            {
                value = query[key];
            }
            return value;
        }

        public List<string[]> ParseQueryPairs(string url)
        {
            List<string[]> pairs = new List<string[]>();
            int index = url.IndexOf("?");
            if (index == -1)
            {
                return pairs;
            }
            // Everything after the first "?" is taken, including any fragment, so "a?x=1#top"
            // yields the value "1#top".
            string queryString = url.Substring(index + 1, url.Length - index - 1);
            string[] parts = queryString.Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                index = part.IndexOf("=");
                if (index == -1)
                {
                    continue;
                }
                // Splitting on every "=" with empty pieces removed means "a=" and "=b" are
                // skipped. "a=b=c" keeps only a and b, and "a==b" reads as a and b.
                string[] keyValue = part.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (keyValue.Length < 2)
                {
                    continue;
                }
                pairs.Add(new string[] { keyValue[0], keyValue[1] });
            }
            return pairs;
        }

        public Dictionary<string, string> ParseQueryDictionary(string url)
        {
            // Keys compare ignoring case and the first pair for a key wins, so "?ID=1&id=2" maps
            // id to "1".
            Dictionary<string, string> query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string[]> pairs = ParseQueryPairs(url);
            foreach (string[] pair in pairs)
            {
                if (query.ContainsKey(pair[0]))
                {
                    continue;
                }
                query.Add(pair[0], pair[1]);
            }
            return query;
        }

        public UrlUtils()
        {
        }
    }
}

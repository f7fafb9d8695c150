using System.Collections.Generic;
using Paging;

namespace telraRen.Cur.DAT
{
    internal class ListPager
    {
        /// <summary>
        /// Splits the list into chunks of size items; the last chunk holds the rest.
        /// </summary>
        internal List<List<T>> SplitIntoPages<T>(List<T> list, int size)
        {
            List<List<T>> chunks = new List<List<T>>();
            Paginator paginator = new Paginator(list.Count, size);
            for (int page = 1; page <= paginator.PageCount(); page++)
            {
                chunks.Add(paginator.GetPage<T>(page, list));
            }
            return chunks;
        }
    }
}

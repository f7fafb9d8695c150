/*
 * Derives a page count from a record total and a page size, and uses it to slice a list into pages
 * and to list page numbers near a given page. Both the constructor and SetPageSize rerun SetPage,
 * so the count follows the size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Web;
using System.IO.Compression;

namespace Paging
{
    public class Paginator
    {
        int pagesize = 20;
        int alltotal;
        int allpages;
        bool overpage;

        /// <summary>
        /// 分页帮助类初始化
        /// </summary>
        /// <param name="total">总记录数</param>
        /// <param name="size">每页记录</param>
        public Paginator(int total, int size)
        {
            this.alltotal = total;
            // Not clamped like SetPageSize, so size must be positive before SetPage divides by it.
            this.pagesize = size;
            this.SetPage();
        }


        /// <summary>
        /// 每页记录
        /// </summary>
        public int PageSize()
        {
            return pagesize;
        }

        /// <summary>
        /// 设置每页记录
        /// </summary>
        public void SetPageSize(int value)
        {
            // Sizes of zero or less become 1; the page count is recomputed for the new size.
            if (value > 0)
            {
                pagesize = value;
            }
            else
            {
                pagesize = 1;
            }
            this.SetPage();
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int ItemCount()
        {
            return alltotal;
        }

        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount()
        {
            return allpages;
        }

        public bool IsCalculated()
        {
            return overpage;
        }


        /// <summary>
        /// 获取指定页附近的页码
        /// </summary>
        /// <param name="pages">指定的分页数</param>
        /// <returns>页码集合</returns>
        public List<int> GetNearbyPages(int pages, int pageSize)
        {
            List<int> li = new List<int> { };
            li.Add(pages);
            bool leftF = false, rightF = false;
            // Grows a window of up to pageSize numbers outward, adding the next higher page and
            // then the next lower one at each step; with 10 pages, pages 5 and pageSize 5 give 3
            // to 7, while pages 1 gives 1 to 5.
            for (int i = 1; i < pageSize; i++)
            {
                int right = pages + i;
                if (right <= allpages) { li.Add(right); leftF = true; }
                else leftF = false;
                if (li.Count() >= pageSize) { break; }
                int left = pages - i;
                if (left >= 1) { li.Insert(0, left); rightF = true; }
                else rightF = false;
                // leftF marks that a higher page was added and rightF a lower one; if neither side
                // grew, the loop stops.
                if (li.Count() >= pageSize || (!leftF && !rightF)) break;

            }
            return li;
        }
        /// <summary>
        ///  获取指定分页数及每页记录大小时的数据集合
        /// </summary>
        /// <typeparam name="T">集合类型</typeparam>
        /// <param name="pages">指定的分页数</param>
        /// <param name="datas">原始数据集合</param>
        /// <returns>开始位置与结束位置之间的数据集</returns>
        public List<T> GetPage<T>(int pages, List<T> datas)
        {
            List<T> reli = new List<T>();
            // A list shorter than one page comes back as the same instance whatever page is asked;
            // otherwise pages outside 1 to allpages give an empty list.
            if (datas.Count < pagesize) return datas;
            if (pages < 1 || pages > allpages) return reli;
            int start = (pages - 1) * pagesize;
            int end = start + pagesize;
            // The last page ends at alltotal, so datas needs at least alltotal items; at 20 per
            // page with 45 items, page 3 reads indices 40 to 44.
            if (pages == allpages) //最后一页
            {
                end = alltotal;
            }
            for (int i = start; i < end; i++)
            {
                reli.Add(datas[i]);
            }
            return reli;
        }

        /// <summary>
        /// 设置总页数
        /// </summary>
        void SetPage()
        {
            // A remainder shows as the exact quotient exceeding the integer one: 45/20 is 2.25
            // against 2, giving 3 pages, while 40/20 gives 2 pages and sets overpage to mark an
            // even split.
            double trs = (double)alltotal / pagesize;
            int pages = alltotal / pagesize;
            //有余数
            if (trs > pages)
            {
                allpages = pages + 1;
                overpage = false;
            }
            else
            {
                allpages = pages;
                overpage = true;
            }
        }
    }
}

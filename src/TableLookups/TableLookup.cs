/*
 * Wraps a DataTable used as a key-value lookup, where column 0 holds the key and the later columns
 * hold values. Rows are matched by the string form of column 0, and the first match wins.
 * FindValueByKey returns one value and GetRowValues returns all of them. The Add methods use these
 * to append looked-up columns to another table in place, and the Join methods gather distinct
 * column values into a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TableLookups
{
    public class TableLookup
    {
        /// <summary>
        /// 这是个列必须的DATATABLE：n v1 v2 vn
        /// </summary>
        public DataTable Table;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableLookup()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public TableLookup(List<string[]> nv)
        {
            DataTable dt = new DataTable("nv");
            dt.Columns.Add("n");

            // An empty list still gets one value column, so the table is n and v1 with no rows.
            if (nv.Count == 0)
            {
                dt.Columns.Add("v1");

            }
            else
            {
                // The first array's length sets the columns: n plus v1 onward, one per extra
                // element; a later longer array makes Rows.Add throw, and a shorter one leaves
                // trailing cells empty.
                for (int i = 1, l = nv[0].Length; i < l; i++)
                {
                    dt.Columns.Add("v" + i);
                }

                for (int i = 0; i < nv.Count; i++)
                {
                    dt.Rows.Add(nv[i]);
                }
            }

            this.Table = dt;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableLookup(DataTable dt)
        {
            this.Table = dt;
        }

        /// <summary>
        /// 设置DT
        /// </summary>
        public void SetTable(DataTable dt)
        {
            Table = dt;
        }
        /// <summary>
        /// 获取一个参数
        /// </summary>
        public string FindValueByKey(string n)
        {
            string rev = "";
            int count = Table.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                DataRow dr = Table.Rows[i];
                // The comparison is ordinal and case-sensitive; a missing key leaves the initial
                // empty string.
                if (dr[0].ToString() == n)
                {
                    rev = dr[1].ToString();
                    break;
                }
            }
            return rev;
        }

        public string[] GetRowValues(string n)
        {
            int count = Table.Columns.Count - 1;
            string[] rev = new string[count];
            int rows = Table.Rows.Count;

            for (int i = 0; i < rows; i++)
            {
                DataRow dr = Table.Rows[i];
                if (dr[0].ToString() == n)
                {
                    for (int j = 0; j < count; j++)
                    {
                        rev[j] = dr[j + 1].ToString();
                    }
                    break;
                }
            }

            // Matched cells are never null because DBNull prints as empty, so a null first slot
            // means no row matched; the result is then turned into all empty strings.
            if (rev[0] == null)
            {
                for (int i = 0; i < rev.Length; i++)
                {
                    rev[i] = "";
                }
            }

            return rev;
        }

        public DataTable AddColumnFromLookup(DataTable dt, string sColName, string rColName)
        {
            // rt is the same table, so dt is changed in place and returned.
            DataTable rt = dt;
            DataColumn dc = new DataColumn(rColName);
            rt.Columns.Add(dc);

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                DataRow dr = dt.Rows[j];
                dr[rColName] = FindValueByKey(dr[sColName].ToString());
            }

            return rt;
        }



        public DataTable AddSingleLookupColumn(DataTable dt, string sColName, string rColName)
        {

            return AddLookupColumns(dt, sColName, new string[] { rColName });
        }

        public DataTable AddLookupColumns(DataTable dt, string sColName, string[] rColName)
        {
            DataTable rt = dt;
            int i, j;
            DataRow dr;
            string[] value;
            for (i = 0; i < rColName.Length; i++)
            {
                rt.Columns.Add(rColName[i]);
            }

            for (i = 0; i < dt.Rows.Count; i++)
            {
                dr = dt.Rows[i];
                value = GetRowValues(dr[sColName].ToString());
                for (j = 0; j < rColName.Length; j++)
                {
                    // Values are mapped by position, so the j-th new column gets lookup column
                    // j+1, and rColName must not outnumber the value columns.
                    dr[rColName[j]] = value[j];
                }
            }

            return rt;
        }

        public string JoinDistinctColumn(DataTable dt, string colName)
        {
            return JoinDistinctColumns(dt, new string[] { colName });
        }

        public string JoinDistinctColumns(DataTable dt, string[] colName)
        {
            string rst;
            List<string> lr;
            string str;

            rst = "";

            lr = new List<string>();

            string[] cln = colName;
            // Values are gathered column by column in first-seen order, so column A holding x,y,x
            // and column B holding y,z give x,y,z.
            for (int j = 0; j < cln.Length; j++)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    str = dt.Rows[i][cln[j]].ToString();
                    if (!lr.Contains(str))
                    {
                        lr.Add(str);
                    }
                }
            }

            for (int i = 0; i < lr.Count; i++)
            {
                // Only the first value skips the comma; an empty table or an empty column list
                // yields an empty string.
                if (i == 0)
                {
                    rst += lr[i];
                }
                else
                {
                    rst = rst + "," + lr[i];
                }
            }

            return rst;
        }
    }
}

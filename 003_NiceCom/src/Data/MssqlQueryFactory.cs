/*
 * Wraps a caller's query in SQL Server text: one builder counts its rows, another cuts one page
 * out with nested TOP selects and a reversed sort, and the rest return an empty string.
 */
using System;

namespace Nice.Com.Data
{
    internal class MssqlQueryFactory : IQueryFactory
    {
        public string CreateQuery_Select(string[] table, string[] select, string where, string[] group, string[] order)
        {
            return "";
        }

        public string CreateQuery_Select_Count(string query)
        {
            return "select count(*) from (" + query + ") A";
        }

        public string CreateQuery_Select_Paging(string query, string order, int t_rowCnt, int rowCnt, int pageNo)
        {
            string ordery = "";

            // Reverses order term by term in lower case: desc becomes asc, otherwise asc is
            // dropped and desc added, so 'Name, Id desc' gives 'name desc,  id asc'.
            if (order.Trim() != "")
            {
                string[] ors = order.Split(',');

                for (int a = 0; a < ors.Length; a++)
                {
                    ors[a] = ors[a].ToLower();

                    if (ors[a].IndexOf("desc") != -1)
                    {
                        ors[a] = ors[a].Replace("desc", "asc");
                    }
                    else
                    {
                        ors[a] = ors[a].Replace("asc", "");
                        ors[a] += " desc";
                    }

                    ordery += ors[a];

                    if (a < ors.Length - 1)
                    {
                        ordery += ", ";
                    }
                }
            }

            // 페이지에 출력될 row 수
            int isrowcnt = rowCnt - (rowCnt * pageNo - t_rowCnt);

            // With 25 rows and 10 per page, page 3 gives 10-(30-25)=5, page 1 gives 25 clamped to
            // 10, and page 4 gives -5 clamped to 0.
            if (isrowcnt < 0)
            {
                isrowcnt = 0;
            }
            else if (isrowcnt > rowCnt)
            {
                isrowcnt = rowCnt;
            }

            // Takes the first pageNo*rowCnt rows, keeps the last isrowcnt of them by the reversed
            // order, then puts them back in the requested order.
            return "select top " + isrowcnt.ToString() + " * from (select top " + isrowcnt.ToString() + " * from (select top " + ((pageNo - 1) * rowCnt + rowCnt).ToString() + " * from (" + query + ") a order by " + order + ") b order by " + ordery + ") c order by " + order;
        }

        public string CreateQuery_Insert(string table, string[] insert, string insert2)
        {
            return "";
        }

        public string CreateQuery_Update(string table, string[] update, string update2, string where)
        {
            return "";
        }

        public string CreateQuery_Delete(string table, string where)
        {
            return "";
        }

        public string CreateQuery_DateTime()
        {
            return "";
        }
    }
}

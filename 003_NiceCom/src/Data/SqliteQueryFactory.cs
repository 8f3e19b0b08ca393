/*
 * Implements IQueryFactory for SQLite, but every builder, including count and paging, returns an
 * empty string, so this factory yields no SQL text whatever table, column, filter or ordering
 * arguments are passed.
 */
namespace Nice.Com.Data
{
    internal class SqliteQueryFactory : IQueryFactory
    {
        public string CreateQuery_Select(string[] table, string[] select, string where, string[] group, string[] order)
        {
            return "";
        }

        public string CreateQuery_Select_Count(string query)
        {
            return "";
        }

        /// <summary>
        /// Unlike the SQL Server factory, this builds no row limit or reversed sort.
        /// </summary>
        public string CreateQuery_Select_Paging(string query, string order, int t_rowCnt, int rowCnt, int pageNo)
        {
            return "";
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

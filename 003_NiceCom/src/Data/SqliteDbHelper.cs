/*
 * Fills the DbHelper fields for SQLite: base, query factory, connection string, and a transaction
 * flag set only by IsDbTrans.Yes.
 */
namespace Nice.Com.Data
{
    internal class SqliteDbHelper : DbHelper
    {
        protected override void Setting(DbConnectInfo cInfo, IsDbTrans trs)
        {
            _dbBase = new SqliteDbBase();
            _qryFac = new SqliteQueryFactory();
            _conStr = cInfo.GetConnectString();
            _bTrans = (trs == IsDbTrans.Yes);
        }
    }
}

/*
 * Fills the DbHelper fields for SQL Server: base, query factory, connection string, and a
 * transaction flag set only by IsDbTrans.Yes.
 */
namespace Nice.Com.Data
{
    internal class MssqlDbHelper : DbHelper
    {
        protected override void Setting(DbConnectInfo cInfo, IsDbTrans trs)
        {
            _dbBase = new MssqlDbBase();
            _qryFac = new MssqlQueryFactory();
            _conStr = cInfo.GetConnectString();
            _bTrans = (trs == IsDbTrans.Yes);
        }
    }
}

using System.IO;
using Nice.Com.Data;
using Xunit;

namespace NiceCom.Tests
{
    public class DbHelperTests
    {
        [Fact]
        public void Sqlite_InsertSelect_AndUncommittedTransactionRollsBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "h1_nicecom_test.db3");
            File.Delete(path);
            DbConnectInfo info = new DbConnectInfo(DBMSType.SQLite, path);

            using (DbHelper db = DbHelper.Create(info))
            {
                Assert.True(db.ExcuteNonQuery("CREATE TABLE T (ID INTEGER PRIMARY KEY, NM TEXT)") >= 0, db.ErrorMessage);
                db.Parameters.SetParam(new DbParam("ID", DbDataType.INT), new DbParam("NM", DbDataType.STRING));
                db.Parameters.SetValue(1, "가나");
                Assert.Equal(1, db.ExcuteNonQuery("INSERT INTO T VALUES (@ID, @NM)", true));
            }

            using (DbHelper tr = DbHelper.Create(info, IsDbTrans.YES))
            {
                tr.Parameters.SetParam(new DbParam("ID", DbDataType.INT), new DbParam("NM", DbDataType.STRING));
                tr.Parameters.SetValue(2, "roll");
                Assert.Equal(1, tr.ExcuteNonQuery("INSERT INTO T VALUES (@ID, @NM)", true));
            }   // Commit 없이 Dispose: 되돌린다

            using (DbHelper db = DbHelper.Create(info))
            {
                Assert.Equal(1, db.ExcuteQuery("SELECT ID, NM FROM T ORDER BY ID"));
                Assert.Equal("가나", db.ResultDt[0, "NM"]);
            }
            File.Delete(path);
        }
    }
}

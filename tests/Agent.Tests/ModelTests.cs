using GartaZa;
using System.Data;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 태블릿 요청을 AgentDataController가 읽는 모델로 역직렬화.
    /// </summary>
    public class ModelTests
    {
        private class Ctl : AgentDataController
        {
            public Ctl() : base(null, new PosController()) { }
            public string Receive(string data) { return OnReceive("127.0.0.1:1", data); }
        }

        public ModelTests()
        {
            DbManager.Instance.UpdateScheme(out string errMsg);
        }

        [Fact]
        public void N410_ResultOfCashOrder_KeepsExpectedAmountAndInsDate()
        {
            var row = new DataTable();
            foreach (string col in new[] { "ORDER_NO", "ORDER_SEQ", "TBL_NO", "EXP_PAY_AMT", "PAY_STATUS", "TABLET_IP", "INS_DT" })
            {
                row.Columns.Add(col);
            }
            row.Rows.Add("M410000001", "1", "005", "15000", "U", "127.0.0.1", "20240101120000");
            Assert.True(DbManager.Instance.SetDataTable("TBO_ODCSH_T", row, out string errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ"), errMsg);

            string res = new Ctl().Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N410\",\"ORDER_NO\":\"M410000001\",\"ORDER_SEQ\":1,\"TBL_NO\":\"005\",\"GST_PAY_AMT\":20000,\"RET_PAY_AMT\":5000,\"PAY_STATUS\":\"Y\"}");

            Assert.Equal("E0000", DataProvider.GetValue(res, "ERROR_CD"));
            DbManager.Instance.GetDataTable("", out DataTable dt, out errMsg, "", "", "SELECT * FROM TBO_ODCSH_T WHERE ORDER_NO = 'M410000001'");
            Assert.Equal("Y", dt.Rows[0]["PAY_STATUS"].ToString());
            Assert.Equal(15000, System.Convert.ToDouble(dt.Rows[0]["EXP_PAY_AMT"]));
            Assert.Equal("20240101120000", dt.Rows[0]["INS_DT"].ToString());
        }
    }
}

using GartaZa;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 로봇 API 응답과 태블릿 요청을 AgentDataController가 읽는 모델로 역직렬화.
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
        public void R100_RobotLiteListWithStandbyRobot_QueuesCall()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:20500/");
            listener.Start();
            new Thread(() =>
            {
                var ctx = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("{\"resultCode\":\"0000\",\"result\":{\"list\":[{\"deviceId\":\"D1\",\"robotState\":\"STANDBY\",\"pagerMode\":\"Y\",\"poiNameInOperation\":\"\",\"snapshot\":{\"deviceState\":{\"operationState\":{\"main\":\"STANDBY\",\"sub\":\"\"}}}}]}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }) { IsBackground = true }.Start();
            AppConfig.RobotEnv.ROBOT_SVR = "http://127.0.0.1:20500";
            AppConfig.RobotEnv.ApiKey = "K";
            AppConfig.RobotEnv.RefreshToken = "T";
            try
            {
                string res = new Ctl().Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"R100\",\"TBL_NO\":\"M01\"}");

                Assert.Equal("E0000", DataProvider.GetValue(res, "ERROR_CD"));
                DbManager.Instance.GetDataTable("", out DataTable dt, out string errMsg, "", "", "SELECT * FROM TBO_SVCMD_T WHERE TABLE_CD = 'M01' AND CMD = 'CALL' AND DONE = 'N'");
                Assert.Equal(1, dt.Rows.Count);
            }
            finally
            {
                listener.Close();
            }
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

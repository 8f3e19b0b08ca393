using GartaZa;
using Nice.Com;
using Nice.Com.Data;
using Nice.Com.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 데이터 서버 업무(태블릿 설정, 주문, 호출, 재고, 시간제, 로봇, 공지/예약/마감, 앱로그/드라이브/POS 전달):
    /// AgentDataController.OnReceive 로 요청하고 data.db3 와 대역(stubs/Stubs: POS 20601, 로봇 20602, 드라이브 21500)으로 확인.
    /// </summary>
    [Collection("ServiceManager")]
    public class DataServerTests : IDisposable
    {
        private class Ctl : AgentDataController
        {
            public Ctl(AgentController control) : base(control, new PosController()) { }
            public JObject Rq(string json) { return JObject.Parse(OnReceive("127.0.0.1:1", json)); }
            public object Field(string name) { return typeof(AgentDataController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
        }

        private static Process _stubs;
        private static string _outDir;
        private readonly string[] _saved = { AppConfig.Network.PosServIp, AppConfig.Network.PosServPort, AppConfig.Shop.Code, AppConfig.Shop.PosNo, AppConfig.ShopEnv.PosType, AppConfig.ShopEnv.UseStockMgr, AppConfig.Network.AgentControlPort, AppConfig.RobotEnv.ROBOT_SVR, Util.DriveServUrl };

        public DataServerTests()
        {
            DbManager.Instance.UpdateScheme(out string err);
            if (_stubs == null)
            {
                string root = Path.GetFullPath(Path.Combine(SrcDir(), "..", ".."));
                string exe = SyncTests.StubsExe(root);
                _outDir = Path.Combine(Path.GetTempPath(), "h6test_" + Guid.NewGuid().ToString("N"));
                _stubs = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --asp 0 --pos 20601 --robot 20602 --drive 21500 --data \"{1}\" --out \"{2}\"",
                    exe, Path.Combine(root, "stubs", "data"), _outDir)) { UseShellExecute = false, RedirectStandardOutput = true });
                _stubs.BeginOutputReadLine();
                EventHandler kill = (s, e) => { try { _stubs.Kill(); } catch (InvalidOperationException) { } };
                AppDomain.CurrentDomain.ProcessExit += kill;
                AppDomain.CurrentDomain.DomainUnload += kill;
                SyncTests.WaitPort(21500);
            }
            AppConfig.Network.PosServIp = "127.0.0.1";
            AppConfig.Network.PosServPort = "20601";
            AppConfig.Shop.Code = "H6SHOP";
            AppConfig.Shop.PosNo = "01";
            AppConfig.ShopEnv.PosType = "1";
            AppConfig.ShopEnv.UseStockMgr = "1";
        }

        public void Dispose()
        {
            AppConfig.Network.PosServIp = _saved[0];
            AppConfig.Network.PosServPort = _saved[1];
            AppConfig.Shop.Code = _saved[2];
            AppConfig.Shop.PosNo = _saved[3];
            AppConfig.ShopEnv.PosType = _saved[4];
            AppConfig.ShopEnv.UseStockMgr = _saved[5];
            AppConfig.Network.AgentControlPort = _saved[6];
            AppConfig.RobotEnv.ROBOT_SVR = _saved[7];
            Util.DriveServUrl = _saved[8];
        }

        private static string SrcDir([CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

        private static void Exec(string sql)
        {
            Assert.True(DbManager.Instance.ExcuteNonQuery(sql, out string err), err);
        }

        private static string Scalar(string sql)
        {
            Assert.True(DbManager.Instance.GetDataTable(out System.Data.DataTable dt, out string err, "", "", sql), err);
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : null;
        }

        private static void SeedProduct(string prodCd, int curQty, int initQty)
        {
            Exec($"INSERT OR REPLACE INTO SCD_PRODM_T(SHOP_CD, PROD_CD, PROD_NM, LCLS_CD, MCLS_CD, SCLS_CD, USE_YN, PLUS_STOCK_MGR_YN, STOCK_CUR_QTY, STOCK_INIT_QTY) VALUES('H6SHOP', '{prodCd}', '비빔국수', '10', '1010', '101010', 'Y', 'Y', {curQty}, {initQty})");
            Exec($"INSERT OR REPLACE INTO SCD_TOKEY_T(SHOP_CD, POS_NO, TU_LCLS_CD, TU_MCLS_CD, TU_KEY_CD, PROD_CD, USE_YN) VALUES('H6SHOP', '01', '10', '1010', '{prodCd}', '{prodCd}', 'Y')");
        }

        [Fact]
        public void N900_N000_N170_TabletSetupRegistersAndGetsEnvironmentAndLanguages()
        {
            Exec("INSERT OR REPLACE INTO SCD_ENVPS_T(SHOP_CD, POS_NO, ENV_SET_CD, ENV_SET_VAL) VALUES('H6SHOP', '01', 'H02', '1')");
            Exec("INSERT OR REPLACE INTO SCD_TOMLD_T(SHOP_CD, NATION_CD, TO_CLS_CD, TO_CLS_DTL_CD, MULTILANG_NM_UNICODE, USE_YN) VALUES('H6SHOP', 'en', '98', 'H6P1', 'Noodle', 'Y')");
            var ctl = new Ctl(null);

            JObject reg = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N900\",\"TBL_NO\":\"H6T9\",\"TABLET_ID\":\"TAB-H6\",\"TABLET_IP\":\"127.0.0.1\",\"TABLET_APP_VER\":\"1.0\",\"TABLET_TYPE\":\"0\"}");
            JObject env = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N000\"}");
            JObject lang = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N170\",\"NATION_CD\":\"en\"}");
            JObject none = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N170\",\"NATION_CD\":\"xx\"}");

            Assert.Equal("E0000", (string)reg["ERROR_CD"]);
            Assert.Equal("N001", (string)env["WORK_CD"]);
            Assert.Contains(env["ENV_LIST"], e => (string)e["ENV_SET_CD"] == "H02" && (string)e["ENV_SET_VAL"] == "1");
            Assert.Contains(lang["MULTILANG_LIST"], e => (string)e["TO_CLS_DTL_CD"] == "H6P1" && (string)e["MULTILANG_NM"] == "Noodle");
            Assert.Equal(0, (int)none["MULTILANG_CNT"]);
        }

        [Fact]
        public void N500_OrderNumbersAreDatedAndIncreasing()
        {
            var ctl = new Ctl(null);
            string first = (string)ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N500\",\"TBL_NO\":\"\"}")["ORDER_NO"];
            string second = (string)ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N500\",\"TBL_NO\":\"\"}")["ORDER_NO"];

            Assert.Equal(13, first.Length);
            Assert.StartsWith(DateTime.Now.ToString("yyMMdd"), first);
            Assert.Equal(long.Parse(first) + 1, long.Parse(second));
        }

        [Fact]
        public void Order6010_IsSavedListedAndLowersStock_ShortStockRefused()
        {
            Exec("INSERT OR REPLACE INTO TBO_TABLE_T(TBL_NO, TBL_NM, FLOOR, USE_YN, INS_DT) VALUES('H6T1', 'H6 테이블', '1', 'Y', '20250101000000')");
            SeedProduct("H6P1", 5, 10);
            var ctl = new Ctl(null);
            string orderNo = (string)ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N500\",\"TBL_NO\":\"H6T1\"}")["ORDER_NO"];
            string item = "{\"ITEM_SEQ\":1,\"ITEM_CD\":\"H6P1\",\"ITEM_NM\":\"비빔국수\",\"ITEM_QTY\":{0},\"ITEM_AMT\":{1},\"ITEM_VAT\":0,\"ITEM_DC\":0,\"SETITEM_CNT\":0,\"SETITEM_INFO\":[]}";

            JObject rsp = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"6010\",\"ORDER_NO\":\"" + orderNo + "\",\"TBL_NO\":\"H6T1\",\"TOTAL_AMT\":16000,\"ORDER_STATUS\":\"1\",\"CANCEL_YN\":\"N\",\"ITEM_CNT\":1,\"ITEM_INFO\":[" + item.Replace("{0}", "2").Replace("{1}", "16000") + "]}");
            JObject list = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N510\",\"INS_DATE\":\"" + DateTime.Now.ToString("yyyyMMdd") + "\",\"SALE_DATE\":\"\",\"FLOOR\":\"\",\"FLOOR_LIST\":[]}");
            JObject shortRsp = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"6010\",\"ORDER_NO\":\"\",\"TBL_NO\":\"H6T1\",\"ITEM_CNT\":1,\"ITEM_INFO\":[" + item.Replace("{0}", "4").Replace("{1}", "32000") + "]}");

            Assert.Equal("E0000", (string)rsp["ERROR_CD"]);
            JToken saved = list["ORDER_LIST"].Single(o => (string)o["ORDER_NO"] == orderNo);
            Assert.Equal(16000, (int)saved["TOTAL_AMT"]);
            Assert.Equal("H6P1", (string)saved["ITEM_INFO"][0]["ITEM_CD"]);
            Assert.Equal("3", Scalar("SELECT STOCK_CUR_QTY FROM SCD_PRODM_T WHERE PROD_CD = 'H6P1'"));
            Assert.Equal("EN303", (string)shortRsp["ERROR_CD"]);
        }

        [Fact]
        public void N300_N210_N220_StaffCallMasterMessagesAndForward()
        {
            Exec("INSERT OR REPLACE INTO SCD_CLSVC_T(SHOP_CD, CALL_SVC_CD, CALL_SVC_NM, USE_YN, DEFAULT_YN) VALUES('H6SHOP', 'H601', '물', 'Y', 'Y')");
            Exec("INSERT OR REPLACE INTO SCD_CLSVC_T(SHOP_CD, CALL_SVC_CD, CALL_SVC_NM, USE_YN, DEFAULT_YN) VALUES('H6SHOP', 'H602', '담요', 'N', 'N')");
            AppConfig.Network.AgentControlPort = "20610";
            var control = new AgentController();
            Assert.True(control.Start(out string exMsg), exMsg);
            var tablet = new NcSockClient(8192) { Packet = new TcpPacket() };
            try
            {
                Assert.True(tablet.Connect("127.0.0.1", 20610, 5000, out NcSockError err), err.Message);
                for (int i = 0; i < 50 && !control.GetTabletStatusList().Contains("TABLET_PORT"); i++) Thread.Sleep(100);
                var ctl = new Ctl(control);

                JObject master = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N300\"}");
                JObject msgs = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N210\"}");
                JObject sent = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N220\",\"TBL_NO\":\"H6T1\",\"CALL_MSG_LIST\":[{\"CALL_MSG_CD\":\"H601\",\"CALL_MSG_NM\":\"물\"}]}");

                Assert.Contains(master["CALL_SVC_LIST"], s => (string)s["CALL_SVC_CD"] == "H601");
                Assert.DoesNotContain(master["CALL_SVC_LIST"], s => (string)s["CALL_SVC_CD"] == "H602");
                Assert.Contains(msgs["CALL_MSG_LIST"], s => (string)s["CALL_MSG_CD"] == "H602" && (string)s["USE_YN"] == "N");
                Assert.Equal("E0000", (string)sent["ERROR_CD"]);
                Assert.True(tablet.Receicve(5000, out byte[] push, out err), err.Message);
                JObject pushed = JObject.Parse(Util.EucKr.GetString(push));
                Assert.Equal("N221", (string)pushed["WORK_CD"]);
                Assert.Equal(1, (int)pushed["CALL_MSG_CNT"]);
            }
            finally
            {
                tablet.Disconnect();
                control.Stop();
            }
        }

        [Fact]
        public void N730_N740_StockSettingsKeepDailyTimerAndResetQuantity()
        {
            SeedProduct("H6P2", 1, 10);
            var ctl = new Ctl(null);
            ctl.SetTimerStockMgr();
            nStockTimer daily = ((IEnumerable)ctl.Field("_timerStock")).Cast<nStockTimer>().First(t => t.ResetTime == "0000");

            JObject set = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N730\",\"INIT_TYPE\":\"0\",\"RESET_TIME\":\"2359\",\"CUR_QTY_DISP_YN\":\"Y\"}");
            JObject get = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N720\"}");
            JObject init = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N740\"}");

            Assert.Equal("N731", (string)set["WORK_CD"]);
            Assert.Equal("2359", (string)get["RESET_TIME"]);
            Assert.Equal("Y", (string)get["CUR_QTY_DISP_YN"]);
            // 재고 일일 타이머(0000)는 재고 타이머 목록에 보관 (시간제 목록이 아님)
            Assert.Equal(new[] { "0000", "2359" }, ((IEnumerable)ctl.Field("_timerStock")).Cast<nStockTimer>().Select(t => t.ResetTime));
            Assert.Empty((IEnumerable)ctl.Field("_timerTimeSale"));
            // 재설정 전의 타이머는 정리됨 (남으면 자정마다 다시 불러옴)
            Assert.Throws<ObjectDisposedException>(() => daily._Timer.Change(-1, -1));
            Assert.Equal("N741", (string)init["WORK_CD"]);
            Assert.Equal("10", Scalar("SELECT STOCK_CUR_QTY FROM SCD_PRODM_T WHERE PROD_CD = 'H6P2'"));
        }

        [Fact]
        public void TimeSale_DiscountAppliesOnlyInsideTodaysWindow()
        {
            string days = "MON,TUE,WED,THU,FRI,SAT,SUN,HLD";
            string cols = string.Join(", ", days.Split(',').Select(d => d + "_START_TIME, " + d + "_END_TIME"));
            Func<string, string, string> times = (s, e) => string.Join(", ", days.Split(',').Select(d => "'" + s + "', '" + e + "'"));
            Exec($"INSERT OR REPLACE INTO SCD_TMSCL_T(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD, DC_TYPE_CD, DC_RATE, WEEK, USE_YN, DC_PROC_TYPE_CD, {cols}) VALUES('H6SHOP', 'G1', '02', '01', 10, 'YYYYYYYN', 'Y', '1', {times("0000", "2359")})");
            Exec($"INSERT OR REPLACE INTO SCD_TMSCL_T(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD, DC_TYPE_CD, DC_RATE, WEEK, USE_YN, DC_PROC_TYPE_CD, {cols}) VALUES('H6SHOP', 'G2', '02', '01', 10, 'YYYYYYYN', 'Y', '1', {times("2358", "2359")})");
            Exec("INSERT OR REPLACE INTO SCD_TMSPD_T(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD, PROD_CD) VALUES('H6SHOP', 'G1', '02', 'H6P1')");
            Exec("INSERT OR REPLACE INTO SCD_TMSPD_T(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD, PROD_CD) VALUES('H6SHOP', 'G2', '02', 'H6P2')");
            var ctl = new Ctl(null);

            ctl.SetTimerTimeSaleProdInfo();
            // 시계가 아닌 기준시각(_tickTimes)으로 비교: 실행 시각과 상관없이 12:00 으로 둔다
            typeof(AgentDataController).GetField("_tickTimes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ctl, "1200");
            MethodInfo dcType = typeof(AgentDataController).GetMethod("GetTimeSaleDcTypeCd", BindingFlags.NonPublic | BindingFlags.Instance);

            Assert.Equal("01", dcType.Invoke(ctl, new object[] { "H6P1" }));
            Assert.Equal("00", dcType.Invoke(ctl, new object[] { "H6P2" }));
        }

        [Fact]
        public void N660_N670_N690_NoticeReservationClosingAreSavedAndReadBack()
        {
            foreach (string table in new[] { "TBO_NOTICE_MSG_T", "TBO_NOTICE_TABLE_T", "TBO_RESERV_T", "TBO_CLOSE_DTL_T" }) Exec("DELETE FROM " + table);
            var ctl = new Ctl(null);

            JObject[] set = {
                ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N660\",\"USE_YN\":\"Y\",\"OPTION\":\"1\",\"DELAY_TIME\":5,\"NTC_MSG_LIST\":[{\"NTC_SEQ\":1,\"NTC_MSG\":\"오늘 휴무\"}],\"TABLE_LIST\":[{\"TBL_NO\":\"H6T1\"}]}"),
                ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N670\",\"RSV_LIST\":[{\"RSV_PK\":\"H6R1\",\"TBL_NO\":\"H6T1\",\"RSV_TM\":\"1830\",\"CUS_NM\":\"홍길동\"}]}"),
                ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N690\",\"CLOSE_LIST\":[{\"TYPE_CD\":\"H6\",\"ONOFF\":\"Y\",\"WEEK_LIST\":[{\"WEEK\":\"MON\",\"START_TIME\":\"2200\",\"END_TIME\":\"2359\"}]}]}") };
            JObject notice = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N590\"}");
            JObject reserv = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N680\"}");
            JObject close = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N710\"}");

            Assert.All(set, r => Assert.Equal("E0000", (string)r["ERROR_CD"]));
            Assert.Equal("오늘 휴무", (string)notice["NTC_MSG_LIST"].Single()["NTC_MSG"]);
            Assert.Equal("H6T1", (string)notice["TABLE_LIST"].Single()["TBL_NO"]);
            Assert.Equal("홍길동", (string)reserv["RSV_LIST"].Single(r => (string)r["RSV_PK"] == "H6R1")["CUS_NM"]);
            Assert.Equal("2200", (string)close["CLOSE_LIST"].Single(c => (string)c["TYPE_CD"] == "H6")["WEEK_LIST"].Single()["START_TIME"]);
        }

        [Fact]
        public void N400_N700_8040_AppLogDriveFolderAndPosRelay()
        {
            Util.DriveServUrl = "http://127.0.0.1:21500";
            string method = "H6LOG_" + Guid.NewGuid().ToString("N");
            var ctl = new Ctl(null);

            JObject log = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N400\",\"TBL_NO\":\"H6T1\",\"METHOD_NAME\":\"" + method + "\",\"REQUEST\":{}}");
            JObject folder = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"N700\"}");
            JObject relayed = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"8040\",\"TBL_NO\":\"H6T1\"}");

            Assert.Equal("E0000", (string)log["ERROR_CD"]);
            Assert.Contains("Method Name : " + method, File.ReadAllText(LogManager.Instance.AppLogPath));
            Assert.Equal("E0000", (string)folder["ERROR_CD"]);
            Assert.Contains((string)folder["DRIVE_FOLDER_ID"], Directory.GetFiles(Path.Combine(_outDir, "drive", "H6SHOP"), ".id", SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.Equal("8041", (string)relayed["WORK_CD"]);
            Assert.Contains(File.ReadLines(Path.Combine(_outDir, "pos.log")), l => l.Contains("\"WORK_CD\":\"8040\""));
        }

        [Fact]
        public void R100_RobotLiteListWithStandbyRobot_QueuesCall()
        {
            Exec("DELETE FROM TBO_SVCMD_T WHERE TABLE_CD = 'H6T1'");
            AppConfig.RobotEnv.ROBOT_SVR = "http://127.0.0.1:20602";

            JObject rsp = new Ctl(null).Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"R100\",\"TBL_NO\":\"H6T1\"}");

            Assert.Equal("E0000", (string)rsp["ERROR_CD"]);
            Assert.Equal("1", Scalar("SELECT COUNT(*) FROM TBO_SVCMD_T WHERE TABLE_CD = 'H6T1' AND CMD = 'CALL' AND DONE = 'N'"));
        }

        [Fact]
        public void R300_QueuedTrayReturnIsSentToRobot()
        {
            Exec("INSERT OR REPLACE INTO SCD_SVTBL_T(SHOP_CD, TABLE_CD, CP_ID) VALUES('H6SHOP', 'H6T3', 'POI_H6T3')");
            Exec("UPDATE TBO_SVCMD_T SET DONE = 'D' WHERE TABLE_CD = 'H6T3'");
            AppConfig.RobotEnv.ROBOT_SVR = "http://127.0.0.1:20602";
            AppConfig.RobotEnv.UserNo = "1001";
            AppConfig.RobotEnv.ApiKey = "K";
            AppConfig.RobotEnv.RefreshToken = "stub-refresh-1001";
            AppConfig.RobotEnv.CNT_POI = 10;
            var ctl = new Ctl(null);

            JObject rsp = ctl.Rq("{\"VERSION\":\"0010\",\"WORK_CD\":\"R300\",\"TBL_NO\":\"H6T3\"}");
            ctl.StartRobotService();
            for (int i = 0; i < 100 && Scalar("SELECT COUNT(*) FROM TBO_SVCMD_T WHERE TABLE_CD = 'H6T3' AND CMD = 'GO_TRAY_RETURN' AND DONE = 'N'") != "0"; i++)
            {
                Thread.Sleep(100);
            }
            ctl.StopRobotService();

            Assert.Equal("R301", (string)rsp["WORK_CD"]);
            Assert.Equal("E0000", (string)rsp["ERROR_CD"]);
            Assert.Contains("POI_H6T3", File.ReadAllText(Path.Combine(_outDir, "robot_control.log")));
        }
    }
}

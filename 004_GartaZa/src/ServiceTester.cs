/*
 * A static set of hand-run routines that exercise the agent's TCP data and control ports, an HTTP
 * POST endpoint, an ASP page request, browser launches for served media and a local SQLite file,
 * reporting mostly through message boxes. The blocking socket tests share one sequence: create an
 * NcSockClient, give it a new TcpPacket, Connect, Send a UTF-8 JSON request, Receicve one reply,
 * then Disconnect. Every failing stage shows or logs its error and returns early. AgentDataTest
 * stores its reply in _tableJsonStr. SqliteInsertTest loads that reply into the TBL_LIST table,
 * calling AgentDataTest first when nothing is stored, and SqliteSelectTest reads the table back
 * into a grid.
 */
using Nice.Com;
using Nice.Com.Data;
using Nice.Com.Net;
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace GartaZa
{
    public static class ServiceTester
    {
        /// <summary>
        /// Holds the decoded reply from the last AgentDataTest that completed its full round trip.
        /// An empty string means no reply is stored yet, and SqliteInsertTest then fetches one. The
        /// field is static, so the value lasts for the life of the process.
        /// </summary>
        private static string _tableJsonStr = "";


        /// <summary>
        /// Requests table data from the agent data port with a four-field JSON request and waits
        /// for a single reply. The reply is shown and stored in _tableJsonStr for SqliteInsertTest
        /// to use.
        /// </summary>
        public static void AgentDataTest()
        {
            NcSockClient sock = new NcSockClient();
            sock.Packet = new TcpPacket();

            NcSockError error;

            Newtonsoft.Json.Linq.JObject jObj = new Newtonsoft.Json.Linq.JObject();
            jObj.Add("VERSION", "0010");
            jObj.Add("WORK_CD", "8060");
            jObj.Add("TBL_NO", "001");
            jObj.Add("NATION_CD", "EN");

            // AgentDataPort is turned into an int with Util.ToInt. The values 5000, 10000 and
            // 15000 are the connect, send and receive timeouts, and the other socket tests in this
            // class use the same three.
            if (!sock.Connect("172.30.1.30", Util.ToInt(AppConfig.Network.AgentDataPort), 5000, out error))
            {
                MessageBox.Show("서버 접속 실패: " + error.Message);
                return;
            }

            byte[] sendBytes = Util.StringToBytes(jObj.ToString(), Encoding.UTF8);
            // The socket is already connected here, so the send failure branch disconnects before
            // it returns. The connect failure branch above has no open connection to close.
            if (!sock.Send(sendBytes, 10000, out error))
            {
                sock.Disconnect();
                MessageBox.Show("데이터 전송 실패: " + error.Message);
                return;
            }

            // The echo is decoded from the bytes that were actually sent, not from the JObject, so
            // it shows the exact payload.
            MessageBox.Show("[전송 데이터]\r\n" + Util.BytesToString(sendBytes, Encoding.UTF8));

            byte[] recvBytes;
            // One Receicve call is taken as the whole response, and there is no loop for replies
            // that come in more than one piece.
            if (!sock.Receicve(15000, out recvBytes, out error))
            {
                sock.Disconnect();
                MessageBox.Show("데이터 수신 실패: " + error.Message);
                return;
            }

            sock.Disconnect();

            MessageBox.Show("[수신 데이터]\r\n" + Util.BytesToString(recvBytes, Encoding.UTF8));

            // The cache is written only after connect, send and receive have all succeeded. A
            // failed run therefore keeps whatever reply an earlier run stored.
            _tableJsonStr = Util.BytesToString(recvBytes, Encoding.UTF8);
        }

        /// <summary>
        /// A worker that takes an object parameter and logs its progress, tagged with the caller's
        /// index, instead of showing dialogs. If param is not a boxed int, idx is null and each log
        /// line starts with an empty index.
        /// </summary>
        private static void Test(object param)
        {
            int? idx = param as int?;

            LogManager.Instance.Write($"{idx} - 스레드 시작");

            Newtonsoft.Json.Linq.JObject jObj = new Newtonsoft.Json.Linq.JObject();
            jObj.Add("VERSION", "0010");
            jObj.Add("WORK_CD", "N190");

            NcSockClient sock = new NcSockClient();
            sock.Packet = new TcpPacket();

            NcSockError error;

            if (!sock.Connect("172.30.1.30", Util.ToInt(AppConfig.Network.AgentDataPort), 5000, out error))
            {
                LogManager.Instance.Write($"{idx} - 스레드 서버 접속 실패: " + error.Message);
                return;
            }

            // An order payload written with a placeholder character wherever a double quote
            // belongs, so that it fits inside a verbatim string. The Replace below turns each
            // placeholder into a real quote.
            string jStr = @"
{
  ㅍVERSIONㅍ: ㅍ0008ㅍ,
  ㅍWORK_CDㅍ: ㅍ6010ㅍ,
  ㅍORDER_NOㅍ: ㅍㅍ,
  ㅍTBL_NOㅍ: ㅍ002ㅍ,
  ㅍTOTAL_AMTㅍ: 2000,
  ㅍTOTAL_VATㅍ: 182,
  ㅍTOTAL_DCㅍ: 0,
  ㅍORDER_STATUSㅍ: ㅍ2ㅍ,
  ㅍCANCEL_YNㅍ: ㅍNㅍ,
  ㅍPRINT_YNㅍ: ㅍYㅍ,
  ㅍUSER_PRINT_YNㅍ: ㅍNㅍ,
  ㅍPRINT_ORDER_NOㅍ: ㅍㅍ,
  ㅍTOT_INWONㅍ: 0,
  ㅍPREPAYMENT_YNㅍ: ㅍNㅍ,
  ㅍPAYMENT_CNTㅍ: 1,
  ㅍPAYMENT_INFOㅍ: [
    {
      ㅍPAY_SEQㅍ: 1,
      ㅍPAY_KINDㅍ: ㅍ2ㅍ,
      ㅍPAY_AMTㅍ: 2000,
      ㅍPAY_VATㅍ: 182,
      ㅍPAY_APV_NOㅍ: ㅍ09090516ㅍ,
      ㅍPAY_APV_DATEㅍ: ㅍ090955ㅍ,
      ㅍPAY_CARD_NOㅍ: ㅍ40330200********ㅍ,
      ㅍPAY_UPD_DTㅍ: ㅍ090955ㅍ,
      ㅍPAY_CANCEL_YNㅍ: ㅍNㅍ,
      ㅍPAY_CARD_TYPEㅍ: ㅍ현대카드ㅍ,
      ㅍPAY_CARD_MONTHㅍ: ㅍ0ㅍ
    }
  ],
  ㅍITEM_CNTㅍ: 1,
  ㅍITEM_INFOㅍ: [
    {
      ㅍITEM_SEQㅍ: 1,
      ㅍITEM_CDㅍ: ㅍ100046ㅍ,
      ㅍITEM_NMㅍ: ㅍI)아메리카노(빅사이즈)ㅍ,
      ㅍITEM_QTYㅍ: 1,
      ㅍITEM_AMTㅍ: 2000,
      ㅍITEM_VATㅍ: 182,
      ㅍITEM_DCㅍ: 0,
      ㅍITEM_CANCEL_YNㅍ: ㅍNㅍ,
      ㅍITEM_GBㅍ: ㅍㅍ,
      ㅍITEM_MSGㅍ: ㅍㅍ,
      ㅍSETITEM_CNTㅍ: 0,
      ㅍSETITEM_INFOㅍ: []
    }
  ]
}";

            jStr = jStr.Replace("ㅍ", "\"");

            byte[] sendBytes = Util.StringToBytes(jObj.ToString(), Encoding.UTF8);
            if (!sock.Send(sendBytes, 10000, out error))
            {
                sock.Disconnect();
                LogManager.Instance.Write($"{idx} - 스레드 데이터 전송 실패: " + error.Message);
                return;
            }

            byte[] recvBytes;
            if (!sock.Receicve(15000, out recvBytes, out error))
            {
                sock.Disconnect();
                LogManager.Instance.Write($"{idx} - 스레드 데이터 수신 실패: " + error.Message);
                return;
            }

            sock.Disconnect();

            // The success log line carries the full decoded reply.
            LogManager.Instance.Write($"{idx} - 스레드 데이터 수신 성공: " + Util.BytesToString(recvBytes, Encoding.UTF8));
        }

        /// <summary>
        /// 서버 웹 페이지 호출 테스트
        /// </summary>
        public static void AspServerTest()
        {
            MessageBox.Show("[전송 데이터]\r\n" + TestXmlData);

            AspController ctrl = new AspController();

            string recvXml = "";
            string errMsg;

            // Success is signalled by the bool result, and errMsg is read only when that result is
            // false.
            if (!ctrl.Request("SvrApp/MS000.java", TestXmlData, out recvXml, out errMsg))
            {
                MessageBox.Show("실패: " + errMsg);
                return;
            }

            MessageBox.Show("[수신 데이터]\r\n" + recvXml);
        }

        /// <summary>
        /// POS 서버 데이터 요청 예제
        /// </summary>
        public static void ProdL1Request()
        {
            LogManager.Instance.Write("서버 데이터 요청 - POST: " + TestJsonData);

            MessageBox.Show("[전송 데이터]\r\n" + TestJsonData);

            PosController ctrl = new PosController();

            string jsonStr = "";
            string errMsg;

            MetaDataConverter converter = new MetaDataConverter();

            // Posts TestJsonData as UTF-8 to a fixed endpoint with a 6000 timeout. An empty reply
            // string is the only failure signal, so a server that answers with an empty body is
            // also reported as a failure, using errMsg.
            jsonStr = HttpClient.PostRequest("http://172.30.1.30:8090/PosConnectionTest", TestJsonData, Encoding.UTF8, 6000, out errMsg);
            if (jsonStr == "")
            {
                MessageBox.Show("실패: " + errMsg);
                return;
            }

            LogManager.Instance.Write("서버 데이터 수신 - GET: " + jsonStr);

            MessageBox.Show("[수신 데이터]\r\n" + jsonStr);
        }

        /// <summary>
        /// Parses the canned rdata_test reply and checks it against two WORK_CD and ERROR_CD pairs.
        /// On a match, ERROR_CD is set to E0000 and ERROR_MSG to an empty string before the JSON is
        /// shown. For example, rdata_test has WORK_CD 6011 and ERROR_CD E0011, so the first pair
        /// matches and the rewritten reply is displayed. Any other pairing leaves the data
        /// unchanged and shows nothing.
        /// </summary>
        public static void ByPassRequest()
        {
            Newtonsoft.Json.Linq.JObject outData = new Newtonsoft.Json.Linq.JObject();

            outData = Util.JsonParse(rdata_test);

            string workCd = Util.ToString(outData["WORK_CD"]);
            string errorCd = Util.ToString(outData["ERROR_CD"]);

            // Each literal calls Equals on the value read from the JSON, so the comparison never
            // dereferences the read values.
            if (("E0011".Equals(errorCd) && "6011".Equals(workCd)) || ("E0023".Equals(errorCd) && "8021".Equals(workCd)))
            {
                outData["ERROR_CD"] = "E0000";
                outData["ERROR_MSG"] = "";
                MessageBox.Show(outData.ToString());
            }
        }

        /// <summary>
        /// Builds a new canned reply on each read. Its WORK_CD and ERROR_CD are the first pair that
        /// ByPassRequest rewrites.
        /// </summary>
        private static string rdata_test
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("{");
                sb.Append("\"VERSION\":\"0008\",");
                sb.Append("\"WORK_CD\":\"6011\",");
                sb.Append("\"ERROR_CD\":\"E0011\",");
                sb.Append("\"ERROR_MSG\":\"주문 요청 데이터가 이미 존재합니다.\",");
                sb.Append("\"ORDER_NO\":\"2302230100176\",");
                sb.Append("\"TBL_NO\":\"001\",");
                sb.Append("\"TOTAL_AMT\":\"1\",");
                sb.Append("\"TOTAL_VAT\":\"150\",");
                sb.Append("\"TOTAL_DC\":\"1500\",");
                sb.Append("\"ORDER_STATUS\":\"3\",");
                sb.Append("\"CANCEL_YN\":\"N\"");
                sb.Append("}");

                return sb.ToString();
            }
        }

        /// <summary>
        /// POS 서버 요청 jSON 데이터
        /// </summary>
        public static string rdata_N730
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("{");
                sb.Append("\"VERSION\":\"0008\",");
                sb.Append("\"WORK_CD\":\"N730\",");
                sb.Append("\"INIT_TYPE\":\"0\",");
                sb.Append("\"RESET_TIME\":\"1130\",");
                sb.Append("\"CUR_QTY_DISP_YN\":\"N\"");
                sb.Append("}");

                return sb.ToString();
            }
        }

        /// <summary>
        /// POS 서버 요청 jSON 데이터
        /// </summary>
        private static string TestJsonData
        {
            // The request body for ProdL1Request. PROD_L1_CD and PROD_L1_NM are sent as empty
            // strings.
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("{");
                sb.Append("\"VERSION\":\"0000\",");
                sb.Append("\"WORK_CD\":\"1000\",");
                sb.Append("\"PROD_L1_CD\":\"\",");
                sb.Append("\"PROD_L1_NM\":\"\"");                
                sb.Append("}");

                return sb.ToString();
            }
        }

        /// <summary>
        /// 서버 요청 xml 데이터
        /// </summary>
        private static string TestXmlData
        {
            // Append adds no line breaks, so the XML comes out as one line that keeps the leading
            // spaces of each fragment. Doubled quotes in these verbatim strings become single
            // quote characters in the output.
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                sb.Append(@"<TSP-NVP>");
                sb.Append(@"  <TXJM-FD SRID = ""MS000"" RETCD=""0000""/>");
                sb.Append(@"  <DATA-HD SHOP_CD = ""00001T"" POS_NO=""01"">");                
                sb.Append(@"    <DATA-DT MCODE_SEQ = ""632687826"" ENVHD_SEQ=""633332724"" ENVDT_SEQ=""635151044"" ENVPD_SEQ=""526897341"" PRINT_SEQ=""564710901"" POSFN_SEQ=""526897270"" CRDCP_SEQ=""371038930"" VANCM_SEQ=""620562096"" SHOPM_SEQ=""526896934"" SHOPS_SEQ=""620416699"" CODEM_SEQ=""526897389"" ENVSH_SEQ=""627333364"" ENVKP_SEQ=""0"" ENVPS_SEQ=""634558594"" EMPMS_SEQ=""526897219"" POSMS_SEQ=""620416698"" KPRMS_SEQ=""0"" KCHMO_SEQ=""0"" CLSLM_SEQ=""613973570"" CLSMM_SEQ=""613973571"" CLSSM_SEQ=""613973572"" BRAND_SEQ=""526897952"" SLMGM_SEQ=""526897951"" YEARM_SEQ=""0"" SEASN_SEQ=""0"" TCCLS_SEQ=""0"" TCKEY_SEQ=""0"" PRODM_SEQ=""626790311"" PRCDY_SEQ=""626805474"" BARCD_SEQ=""0"" PRDST_SEQ=""0"" SDACL_SEQ=""613979499"" SDACD_SEQ=""613979328"" SDSGR_SEQ=""613977276"" SDSCL_SEQ=""614014012"" SDSCD_SEQ=""613978941"" FDTBL_SEQ=""526897387"" TBGRP_SEQ=""577577986"" TBLPT_SEQ=""526897014"" TBLST_SEQ=""0"" TABLE_SEQ=""577578198"" PRTMS_SEQ=""0"" PRTPR_SEQ=""0"" TUCLS_SEQ=""574330616"" TUKEY_SEQ=""577180943"" PRTPS_SEQ=""0"" TKCLS_SEQ=""0"" TKCPN_SEQ=""0"" TKGFT_SEQ=""0"" JCDHD_SEQ=""0"" JCDDT_SEQ=""0"" CPNDT_SEQ=""0"" PRTTM_SEQ=""0"" DCLST_SEQ=""526897286"" EXITM_SEQ=""0"" CSTCL_SEQ=""526896968"" CSTMS_SEQ=""0"" CSTPT_SEQ=""0"" DLADR_SEQ=""0"" DLTEL_SEQ=""0"" DLVCL_SEQ=""0"" DLVCM_SEQ=""0"" DLVMG_SEQ=""0"" FUNKY_SEQ=""592896290"" POSFK_SEQ=""622356917"" EMPFK_SEQ=""0"" SUN_PRODM_SEQ=""0"" SUN_TUCLS_SEQ=""0"" SUN_SDSCL_SEQ=""0"" PAYPR_SEQ=""3002"" TRVMS_SEQ=""0"" DRVMS_SEQ=""0"" PPGHD_SEQ=""0"" PPGDT_SEQ=""0"" EXCHG_SEQ=""0"" AFLMS_SEQ=""0"" APPDT_SEQ=""0"" DOMSG_SEQ=""0"" ACCNT_SEQ=""0"" KUCLS_SEQ=""0"" KUCLD_SEQ=""0"" KUKEY_SEQ=""0"" KUKED_SEQ=""0"" PAYCP_SEQ=""627183318"" VANPM_SEQ=""627183285""/>");
                sb.Append(@"  </DATA-HD>");
                sb.Append(@"</TSP-NVP>");

                return sb.ToString();
            }
        }


        /// <summary>
        /// DB 생성 SQL
        /// </summary>
        private static string TestCreateTable
        {
            // The schema that SqliteInsertTest recreates on every run. Because the primary key is
            // the pair (SEQ, FLOOR), two incoming rows with the same pair make the second INSERT
            // fail, and the insert loop then stops before Commit.
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE TBL_LIST (");
                sb.Append("  SEQ INTEGER NOT NULL,");
                sb.Append("  FLOOR INTEGER NOT NULL,");
                sb.Append("  TBL_NO TEXT NOT NULL,");
                sb.Append("  TBL_NM TEXT NULL,");
                sb.Append("  USE_YN TEXT NULL,");
                sb.Append("  PRIMARY KEY(SEQ, FLOOR)");
                sb.Append(") ");

                return sb.ToString();
            }
        }

        /// <summary>
        /// 서버 가상 에이전트 명령 요청 테스트
        /// </summary>
        public static void AgentControlTest()
        {
            // Connects to the control port on the loopback address and then receives
            // asynchronously instead of blocking. The reply to the control message is handled in
            // Client_OnSocketEvt, and this method leaves the socket open so that handler can keep
            // receiving.
            NcSockClient sock = new NcSockClient();
            sock.Packet = new TcpPacket();

            NcSockError error;

            if (!sock.Connect("127.0.0.1", Util.ToInt(AppConfig.Network.AgentControlPort), 5000, out error))
            {
                MessageBox.Show("서버 접속 실패: " + error.Message);
                return;
            }

            // The handler is attached before ReceicveAsync is started.
            sock.OnSocketEvt += Client_OnSocketEvt;

            sock.ReceicveAsync(out error);

            ServiceManager.Instance.SendControlData("안녕하세요");
        }

        /// <summary>
        /// 에이전트 광고 이미지, 국기 테스트
        /// </summary>
        public static void AgentImageTest()
        {
            // Launches a browser executable at a fixed path with the image URL served on
            // AgentImagePort at the loopback address. Process.Start throws if no executable exists
            // at that path.
            string exePath = @"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe";
            string url = $"http://127.0.0.1:{AppConfig.Network.AgentImagePort}/1.jpg";

            ProcessStartInfo startInfo = new ProcessStartInfo(exePath);
            startInfo.Arguments = url;

            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.Start();
        }

        public static void AgentAdvMovTest()
        {
            string exePath = @"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe";
            // Unlike AgentImageTest, the host is the address returned by Util.GetLocalIPAddress,
            // not the loopback address.
            string url = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentAdvPort}/video1.mp4";

            ProcessStartInfo startInfo = new ProcessStartInfo(exePath);
            startInfo.Arguments = url;

            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.Start();
        }

        public static void AgentAdvMovTest2()
        {
            // The target file name is relative, so the download is written to the process's
            // current working directory.
            string url = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentAdvPort}/video1.mp4";

            using (var client = new System.Net.WebClient())
            {
                client.DownloadFileAsync(new Uri(url), "video1.mp4");
            }
        }

        public static void AgentAdvImgTest()
        {
            string exePath = @"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe";
            string url = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentAdvPort}/image.jpg";

            ProcessStartInfo startInfo = new ProcessStartInfo(exePath);
            startInfo.Arguments = url;

            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.Start();
        }

        /// <summary>
        /// Uses the same blocking connect, send and receive sequence as AgentDataTest, but against
        /// the loopback address with a two-field request. The reply is only shown, not stored.
        /// </summary>
        public static void AgentAdvListTest()
        {
            Newtonsoft.Json.Linq.JObject jObj = new Newtonsoft.Json.Linq.JObject();
            jObj.Add("VERSION", "0010");
            jObj.Add("WORK_CD", "N250");

            NcSockClient sock = new NcSockClient();
            sock.Packet = new TcpPacket();

            NcSockError error;

            if (!sock.Connect("127.0.0.1", Util.ToInt(AppConfig.Network.AgentDataPort), 5000, out error))
            {
                MessageBox.Show("서버 접속 실패: " + error.Message);
                return;
            }

            byte[] sendBytes = Util.StringToBytes(jObj.ToString(), Encoding.UTF8);
            if (!sock.Send(sendBytes, 10000, out error))
            {
                sock.Disconnect();
                MessageBox.Show("데이터 전송 실패: " + error.Message);
                return;
            }

            MessageBox.Show("[전송 데이터]\r\n" + Util.BytesToString(sendBytes, Encoding.UTF8));

            byte[] recvBytes;
            if (!sock.Receicve(15000, out recvBytes, out error))
            {
                sock.Disconnect();
                MessageBox.Show("데이터 수신 실패: " + error.Message);
                return;
            }

            sock.Disconnect();

            MessageBox.Show("[수신 데이터]\r\n" + Util.BytesToString(recvBytes, Encoding.UTF8));
        }

        /// <summary>
        /// SQLite DB 삽입 테스트
        /// </summary>
        public static void SqliteInsertTest()
        {
            // The login dialog must return OK. Any other result ends the test before the database
            // is touched.
            FrmLogin login = new FrmLogin();
            if (login.ShowDialog() != DialogResult.OK)
                return;

            // Fetches table data when nothing is stored yet. If that fetch fails, the cache stays
            // empty and the test ends without another message, because AgentDataTest has already
            // shown its error.
            if (_tableJsonStr == "")
            {
                AgentDataTest();

                if (_tableJsonStr == "")
                    return;
            }

            // The database file name is relative, so data.db3 is resolved against the current
            // working directory.
            DbConnectInfo connInfo = new DbConnectInfo(DBMSType.SQLite, "data.db3");

            using (DbHelper helper = DbHelper.Create(connInfo))
            {
                // Drops and recreates TBL_LIST so every run starts from an empty table. Neither
                // call's result is checked, so a failing DROP on a first run, with no table yet,
                // does not stop the test.
                helper.ExcuteQuery("DROP TABLE TBL_LIST");
                helper.ExcuteQuery(TestCreateTable);

                Newtonsoft.Json.Linq.JObject jObj = Util.JsonParse(_tableJsonStr);

                // This check runs after the table has already been reset, so a reply without
                // TBL_LIST leaves the table empty.
                if (!Util.JsonContainsKey(jObj, "TBL_LIST"))
                {
                    MessageBox.Show("수신된 JSON 데이터에 TBL_LIST 필드 미존재");
                    return;
                }

                // A second helper opened with a transaction wraps all the inserts. Returning early
                // on a row error skips Commit, so the rows inserted before it are not committed.
                using (DbHelper helper2 = DbHelper.Create(connInfo, IsDbTrans.Yes))
                {
                    // The parameters are declared once by name and type. SetValue in the loop
                    // fills them by position in the same order: SEQ, FLOOR, TBL_NO, TBL_NM,
                    // USE_YN.
                    helper2.Parameters.SetParam(new DbParam("SEQ", DbDataType.INT),
                                               new DbParam("FLOOR", DbDataType.INT),
                                               new DbParam("TBL_NO", DbDataType.TEXT),
                                               new DbParam("TBL_NM", DbDataType.TEXT),
                                               new DbParam("USE_YN", DbDataType.TEXT));

                    foreach (Newtonsoft.Json.Linq.JObject item in (jObj["TBL_LIST"] as Newtonsoft.Json.Linq.JArray))
                    {
                        helper2.Parameters.SetValue(Util.ToString(item["SEQ"]),
                                                       Util.ToString(item["FLOOR"]),
                                                       Util.ToString(item["TBL_NO"]),
                                                       Util.ToString(item["TBL_NM"]),
                                                       Util.ToString(item["USE_YN"]));

                        string sql = "INSERT INTO TBL_LIST(SEQ, FLOOR, TBL_NO, TBL_NM, USE_YN) VALUES(@SEQ, @FLOOR, @TBL_NO, @TBL_NM, @USE_YN)";

                        // Only a negative result counts as a failure. When that happens, the first
                        // failing row ends the whole import.
                        int retVal = helper2.ExcuteNonQuery(sql, true);
                        if (retVal < 0)
                        {
                            MessageBox.Show("DB 저장 오류: " + helper2.ErrorMessage);
                            return;
                        }
                    }

                    helper2.Commit();
                }
            }

            MessageBox.Show("DB 저장 완료");
        }

        /// <summary>
        /// SQLite DB 조회 테스트
        /// </summary>
        public static void SqliteSelectTest()
        {
            FrmLogin login = new FrmLogin();
            if (login.ShowDialog() != DialogResult.OK)
                return;

            DbConnectInfo connInfo = new DbConnectInfo(DBMSType.SQLite, "data.db3");

            using (DbHelper helper = DbHelper.Create(connInfo))
            {
                // ExcuteQuery fills helper.ResultDt with the rows, and a negative return means the
                // query failed.
                int retVal = helper.ExcuteQuery("SELECT * FROM TBL_LIST");
                if (retVal < 0)
                {
                    MessageBox.Show("DB 조회 오류: " + helper.ErrorMessage);
                    return;
                }

                // The form is shown modally inside the using block, so the helper and its ResultDt
                // stay alive until the window is closed.
                Form frm = new Form()
                {
                    Size = new System.Drawing.Size(650, 500),
                    StartPosition = FormStartPosition.CenterParent
                };

                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.DataSource = helper.ResultDt;
                frm.Controls.Add(grid);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Handles events for the control socket and ignores every event type except Received. The
        /// payload is decoded with Util.EucKr rather than UTF-8 and shown. The handler then calls
        /// ReceicveAsync again on the sender, so the next message is delivered as well.
        /// </summary>
        private static void Client_OnSocketEvt(object sender, NcSockEventArgs args)
        {
            if (args.EventType != NcSockEventType.Received)
                return;

            string pData = Util.BytesToString(args.Data, Util.EucKr);

            MessageBox.Show("AGENT 데이터 수신: " + pData);

            (sender as NcSockClient).ReceicveAsync(out NcSockError error);
        }
    }
}

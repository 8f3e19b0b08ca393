using Newtonsoft.Json.Linq;
using Nice.Com;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.ToTablet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;

namespace GartaZa
{
    // 스케줄링으로 수행하는 로직
    public partial class SyncManager
    {
        /// <summary>
        /// Log category passed to the LogManager.Instance.Write calls in these methods.
        /// </summary>
        private const string TAG = "Sync";

        private const string UPD_DIR_NAME  = "update";
        private const string UPD_FILE_NAME = "AutoUpdate.exe";

        /// <summary>
        /// Captured once at construction, upper-cased, and fixed for the lifetime of this object.
        /// </summary>
        private readonly string currentProcessName;

        /// <summary>
        /// Used by the Sync* methods to query the POS agent; a false return from Request ends the
        /// current method without touching the local table.
        /// </summary>
        private readonly PosController _posController;
        /// <summary>
        /// Posts the TO130 and TO140 master requests to the ASP server path; a false return is
        /// logged as an upload failure.
        /// </summary>
        private readonly AspController _aspController;

        /// <summary>
        /// Each SyncManager builds its own pair of controllers, so nothing is shared between
        /// instances except the AppConfig and singleton state the methods use.
        /// </summary>
        public SyncManager()
        {
            _posController = new PosController();
            _aspController = new AspController();

            currentProcessName = Process.GetCurrentProcess().ProcessName.ToUpper();
        }

        /// <summary>
        /// 1. 데이터 동기화 (POS -> Server, Server -> POS)
        /// </summary>
        public void Sync(bool showProgress = true, bool syncAsp = true, SyncProductFlags prodFlag = SyncProductFlags.All, bool isAutoSync = true)
        {
            // Set to true and never reassigned here; when the ASP master result includes MU320 or
            // MU330 it is ORed into bChangePayType so the TMPAY alarm goes out at the end.
            Boolean sendPayAlarm = true;
            try
            {
                // The SAMPLE POS type skips all syncing; because this return is inside try, the
                // finally block still calls AppConfig.Save.
                if (AppConfig.GetPosType() == PosType.SAMPLE)
                    return;

                LogManager.Instance.Write("데이터 동기화 작업 시작", TAG);

                // Collects whether any payment-related step asked for a tablet alarm during this
                // pass; it is only acted on at the end, and only when ServiceManager is running.
                Boolean bChangePayType = false;

                List<string>      resultMstInfo;

                // ASP 마스터 동기화
                SyncAspMaster(out resultMstInfo);

                // Example: if SyncAspMaster reports a list that contains MU330, Exists matches it
                // and bChangePayType becomes true even if no later step sets it.
                if (resultMstInfo.Exists(item => item == "MU320" || item == "MU330"))
                    bChangePayType |= sendPayAlarm;

                SetH02PosType();                                            // 포스 타입 설정
                // SetPaymentType and SetUseTimePayment return a bool that is ORed in, so once any
                // source sets the flag, a later false result cannot clear it.
                bChangePayType |= SetPaymentType();                         // 결제 방법
                SetH04KeepTable();                                          // 테이블 유지
                SetH05VerInfo();                                            // 버전 정보
                SetH10UseAgentPopup();                                      // 에이전트 팝업 사용
                SetH12GetServingType();                                     // 선불결제 사용
                SetH15SetPolicy();                                          // [레거시]SetPolicy
                SetH17UseOrderAlarm();                                      // [레거시]SetPolicy
                SetH20UseKitchenPrintFloorSection();                        // [레거시]SetPolicy
                SetH21UseTimeSale();                                        // [레거시] 타임테이블 사용 여부
                SetH23UseServingRobot();                                    // [레거시] 서빙로봇 설정
                bChangePayType |= SetUseTimePayment();                      // 시간제포장기능 사용여부
                SetUseCashPayment();                                        // 현금영수증 시간제결제
                SetH27PreventToSelectDulplTbl();                            // 테이블 상태 배경색으로 변경(빈테이블 선택 방지)
                SetH35UseSdsMinQty();                                       // 스킨단백지 수량사용
                SetH36SInformation();                                       // 등용문에키오스크
                SetShopExternalCode();                                      // 외부연동코드
                SetShopExternalKey();                                       // 외부연동키
                SetVanCd();                                                 // VAN 코드
                SetTabletUpdateDelayTime();                                 // 태블릿 시간차업데이트 관련 기능 개선
                SetUseFirstOrder();                                         // 1차메뉴추천기능
                SetProdLangOfCustReceipt();                                 // 고객영수증 언어설정
                SetProdLangOfOrdList();                                     // 주문내역화면 언어설정
                SetUseNewOrderAlarm();                                      // 신규주문 알림 사용 여부
                SetUseNewOrderAlarmCycle();                                 // 신규주문 알림 사용 주기
                SetUseTicketProd();                                         // 번호표 사용여부
                SetOrderHistoryType();                                      // 주문내역 보기 옵션
                SetNotice();                                                // 에이전트, 서버에 등록된 공지사항 동기화
                SetStockMgr();                                              // 완료 금액 예외처리 대응

                // When CheckAutoUpdate returns true the pass ends here: print policy, OKPOS key,
                // all POS master pulls, logo download and the service adjustments are skipped,
                // while the settings written above are still saved by finally.
                if (CheckAutoUpdate(isAutoSync)) return;

                SetUsePrintPolicy();


                GetOkposConnkey();                                          // OKPOS SYNC Key Setting

                // SyncTable and the three SyncGroup methods each catch their own exceptions and
                // reset the OKPOS paging counters in finally, so a failure in one of them does not
                // stop the rest of this sequence.
                SyncTable();                                                // 테이블
                SyncGroup1();                                               // 대분류
                SyncGroup2();                                               // 중분류
                SyncGroup3();                                               // 소분류
                SyncProd();                                                 // 상품
                SyncSetItem();                                              // 세트

                SyncAspProdMaster();                                           // ASP 상품마스터 동기화
                DownloadLogoImage();

                // Timer, robot and alarm changes go through the running agent service; when
                // ServiceManager is absent or not running they are all skipped and only the saved
                // configuration changes.
                if (ServiceManager.Instance != null && ServiceManager.Instance.IsRunning)
                {
                    // UseTimeSale and UseStockMgr are string flags where any value other than "0"
                    // turns the timer on, so both "1" and "2" enable it; the robot check below
                    // instead needs exactly "1".
                    if (AppConfig.ShopEnv.UseTimeSale != "0")
                        ServiceManager.Instance.AgentDataController.SetTimerTimeSaleProdInfo(false);
                    else
                        ServiceManager.Instance.AgentDataController.ClearTimerTimeSaleProdInfo();

                    if (AppConfig.ShopEnv.UseStockMgr != "0")
                        ServiceManager.Instance.AgentDataController.SetTimerStockMgr(false);        // 완료 금액 예외처리 대응
                    else
                        ServiceManager.Instance.AgentDataController.ClearTimerResetStockTime();     // 완료 금액 예외처리 대응

                    if (AppConfig.ShopEnv.UseServingRobot == "1")
                    {
                        // The robot service is started first, then SetRobotEnv refreshes the robot
                        // account fields in AppConfig, which the finally block saves.
                        ServiceManager.Instance.AgentDataController.StartRobotService();
                        SetRobotEnv();
                    }
                    else
                        ServiceManager.Instance.AgentDataController.StopRobotService();

                    // 시간제포장기능 사용여부
                    if (bChangePayType)
                    {
                        // Only ALR_CODE is filled; TMPAY is the code sent to tablets whenever the
                        // payment flag collected above is true.
                        SendAlarm_Req alarmReq = new SendAlarm_Req();
                        alarmReq.ALR_CODE      = "TMPAY";

                        ServiceManager.Instance.AgentDataController.SendAlarmToTablet(alarmReq);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the steps above is logged to file and not rethrown, so
                // callers get no exception for failures inside the try.
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Runs on every exit, including the SAMPLE and auto-update returns, so settings
                // written to AppConfig by the Set* steps persist even when a later step fails.
                AppConfig.Save();
            }
        }

        /// <summary>
        /// 서빙로봇 상점정보 세팅
        /// </summary>
        public void SetRobotEnv()
        {
            // Loads the serving-robot account for the current shop from SCD_SVMST_T and copies its
            // fields into AppConfig.RobotEnv; Sync calls it right after starting the robot
            // service.
            try
            {
                // The shop code is placed into the SQL text, with a null code treated as empty and
                // each single quote doubled, so a code written O'K becomes O''K inside the
                // literal.
                string query = string.Format(@"SELECT     
                                                        USER_NO,
                                                        API_KEY,
                                                        USER_ROLE,
                                                        BIZ_CHANNEL,
                                                        COUNTRY_CODE,
                                                        LANGUAGE_CODE,
                                                        REFRESH_TOKEN
                                             FROM        
                                                        SCD_SVMST_T
                                             WHERE       
                                                        SHOP_CD = '{0}'", (AppConfig.Shop.Code ?? "").Replace("'", "''"));

                DataTable retTable;
                string    retError;

                // On query failure the method returns and the robot settings already in AppConfig
                // are left as they were.
                if (DbManager.Instance.GetDataTable("", out retTable, out retError, "", "", query) == false)
                {
                    LogManager.Instance.Write("서빙로봇 마스터[SCD_SVMST_T] 조회 오류!!: " + retError, LogLevel.Error, TAG);
                    return;
                }

                // Only the first row is read; with no rows nothing changes. Each value goes
                // through ToString().Trim(), so a DBNull column becomes an empty string and
                // overwrites the stored setting.
                if (retTable.Rows.Count > 0)
                {
                    string userNo      = retTable.Rows[0]["USER_NO"].ToString().Trim();
                    string apiKey      = retTable.Rows[0]["API_KEY"].ToString().Trim();
                    string userRole    = retTable.Rows[0]["USER_ROLE"].ToString().Trim();
                    string bizChannel  = retTable.Rows[0]["BIZ_CHANNEL"].ToString().Trim();
                    string countryCode = retTable.Rows[0]["COUNTRY_CODE"].ToString().Trim();
                    string langCode    = retTable.Rows[0]["LANGUAGE_CODE"].ToString().Trim();
                    string refreshToken= retTable.Rows[0]["REFRESH_TOKEN"].ToString().Trim();

                    if (userNo != null)
                        AppConfig.RobotEnv.UserNo = userNo;

                    if (apiKey != null)
                        AppConfig.RobotEnv.ApiKey = apiKey;

                    if (userRole != null)
                        AppConfig.RobotEnv.UserRole = userRole;

                    if (bizChannel != null)
                        AppConfig.RobotEnv.BizChannel = bizChannel;

                    if (countryCode != null)
                        AppConfig.RobotEnv.CountryCode = countryCode;

                    if (langCode != null)
                        AppConfig.RobotEnv.LanguageCode = langCode;

                    if (refreshToken != null)
                        AppConfig.RobotEnv.RefreshToken = refreshToken;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        #region 분류, 테이블, 상품, 세트

        /// <summary>
        /// Pulls the POS table layout (request 4000), replaces TBO_TABLE_T with it, then uploads
        /// floors as table groups (TO130) and tables (TO140) to the ASP server, in that order.
        /// </summary>
        private void SyncTable()
        {
            string query;
            string respData;
            string error;

            // These start empty so that a POS type matched by neither case leaves newTable with no
            // rows, and the method does nothing beyond resetting the paging counters.
            JObject jsonTable         = new JObject();
            DataTable newTable        = new DataTable();
            DataTable tgTable         = new DataTable();
            JArray    tempJsonArray   = new JArray();

            try
            {
                switch (AppConfig.GetPosType())
                {
                    // META returns the whole list in one response; a failed request or a response
                    // rejected by CheckRespData ends the method, leaving the local table as it
                    // was.
                    case PosType.META:
                        // 테이블 정보 요청(META/SMB)
                        query = DataProvider.CreateReqData("4000");

                        // PosAgent로 요청
                        if (_posController.Request("", query, out respData, out error) == false)
                            return;

                        // JSON 조회
                        if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                            return;

                        // DataTable 파싱(TBL_LIST)
                        newTable = Util.JobjectToDataTable(jsonTable, "TBL_LIST");
                        break;
                    // For OKPOS the same request code is sent once per loop pass and the TBL_LIST
                    // arrays are joined into tempJsonArray.
                    case PosType.OKPOS:
                        // OKPOS는 한번에 70개의 데이터를 넘길 수 없으므로 분할 송수신
                        do
                        {
                            query = DataProvider.CreateReqData("4000");

                            // PosAgent로 요청
                            if (_posController.Request("", query, out respData, out error) == false)
                                return;

                            // JSON 조회
                            if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                                return;

                            JArray array = new JArray();

                            // currentPageCount only advances on an E0000 response; any other code
                            // sends the request again with the counter unchanged.
                            if (Util.ToString(jsonTable["ERROR_CD"]) == "E0000")
                            {
                                array = (jsonTable["TBL_LIST"] as JArray);

                                // Worked example: with TotalPageCount at 3, page 1's array
                                // replaces tempJsonArray, pages 2 and 3 are appended token by
                                // token, and the counter reaches 4, which ends the loop.
                                if (AppConfig.currentPageCount == 1)
                                    tempJsonArray = array;
                                else
                                    foreach (JToken token in array)
                                    {
                                        tempJsonArray.Add(token);
                                    }

                                AppConfig.currentPageCount += 1;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        // DataTable 파싱(TBL_LIST)
                        newTable = Util.JarrayToDataTable(tempJsonArray);

                        break;
                }            

                // Nothing is stored or uploaded when the POS returned no tables, so an empty
                // response leaves TBO_TABLE_T untouched.
                if (newTable.Rows.Count > 0)
                {
                    #region 테이블정보 DB 저장(TBO_TABLE_T)

                    // SEQ is renamed to TBL_SEQ for the local table; INS_DT and UPD_DT are added
                    // only when the POS data lacks them.
                    if (newTable.Columns["SEQ"] != null)
                        newTable.Columns["SEQ"].ColumnName = "TBL_SEQ";

                    if (newTable.Columns["INS_DT"] == null)
                        newTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    
                    if (newTable.Columns["UPD_DT"] == null)
                        newTable.Columns.Add(new DataColumn("UPD_DT", Type.GetType("System.String")));

                    string nowDate = Util.GetDateTimeNow();

                    for (int i = 0; i < newTable.Rows.Count; i++)
                    {
                        // Every row gets the same timestamp taken once before the loop; a DBNull
                        // TBL_NO becomes an empty string, since DBNull.ToString() returns an empty
                        // string.
                        newTable.Rows[i]["INS_DT"] = nowDate;

                        if (string.IsNullOrEmpty(newTable.Rows[i]["TBL_NO"].ToString()))            
                            newTable.Rows[i]["TBL_NO"] = "";
                    }

                    // DeleteAndInsert replaces the table contents with these rows; a failure is
                    // only logged, and the ASP upload below still runs.
                    if (DbManager.Instance.SetDataTable("TBO_TABLE_T", newTable, out error, SetDataTableModes.DeleteAndInsert))
                        LogManager.Instance.Write("테이블 정보 DB 저장: " + newTable.Rows.Count.ToString() + "건", TAG);
                    else
                        LogManager.Instance.Write("테이블 정보 DB 저장 오류!!: " + error, LogLevel.Error, TAG);

                    #endregion

                    #region 테이블그룹정보 ASP 업로드(Table 정보로 업로드, FLOOR 정보는 새로 로컬DB에 저장해야함)

                    var uploadTable = new DataTable();
                    // Floor groups are read back from the just-saved TBO_TABLE_T, one row per
                    // distinct FLOOR, FLOOR_NM and UPD_DT combination; two tables on the same
                    // floor with different UPD_DT values therefore yield two group rows.
                    query = string.Format(@"SELECT DISTINCT FLOOR AS TG_CD, FLOOR_NM AS TG_NM, UPD_DT FROM {0}", "TBO_TABLE_T");

                    // A failed query is logged and processing continues to the row count check.
                    if (DbManager.Instance.GetDataTable(out uploadTable, out error, "", "", query) == false)
                        LogManager.Instance.Write(string.Format("테이블스키마[{0}] 조회 오류!!: " + error, "TBO_TABLE_T"), LogLevel.Error, TAG);

                    if (uploadTable.Rows.Count > 0)
                    {
                        // Columns the TO130 request needs but the POS does not supply are filled
                        // from DefaultValue on every existing row, for example TG_FG "1" and
                        // TG_SORT 0.
                        uploadTable.Columns.AddRange(new DataColumn[] 
                        {         
                            new DataColumn() { ColumnName = "TG_FG", DataType = Type.GetType("System.String"), DefaultValue = "1" },
                            new DataColumn() { ColumnName = "TG_BGIMAGE", DataType = Type.GetType("System.String"), DefaultValue = "" },
                            new DataColumn() { ColumnName = "TG_SORT", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                            new DataColumn() { ColumnName = "USE_YN", DataType = Type.GetType("System.String"), DefaultValue = "" },
                            new DataColumn() { ColumnName = "TU_CLS_CD", DataType = Type.GetType("System.String"), DefaultValue = "" },
                            new DataColumn() { ColumnName = "TG_BG", DataType = Type.GetType("System.String"), DefaultValue = "" },
                        });

                        tgTable = uploadTable;

                        // OKPOS sends only the rows GetUnuploadedDT returns for TO130; other POS
                        // types send every group row. A null or empty result skips the group
                        // upload and moves on to TO140.
                        if (AppConfig.GetPosType() == PosType.OKPOS)
                            tgTable = GetUnuploadedDT("TO130", uploadTable);

                        if (tgTable != null && tgTable.Rows.Count > 0)
                        {
                            // The TO130 code, rows and row count are wrapped by AspDataProvider
                            // into one request posted to SvrApp/TO000.java, the same path TO140
                            // uses below.
                            string aspReqData = AspDataProvider.CreateMstReqData("TO130", tgTable, -1, tgTable.Rows.Count, "");

                            string respTableData;
                            if (_aspController.Request("SvrApp/TO000.java", aspReqData, out respTableData, out error))
                            {
                                XmlDocument respAspData;

                                // A rejected response here, or a failed request in the else
                                // branch, returns from SyncTable, so the table upload (TO140) is
                                // skipped for this pass.
                                if (AspDataProvider.CheckRespData(respTableData, out respAspData) == false)
                                {
                                    LogManager.Instance.Write("[ASP] 테이블그룹 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                    return;
                                }

                                LogManager.Instance.Write("[ASP] 테이블그룹 정보 서버 업로드: " + tgTable.Rows.Count.ToString() + "건", TAG);

                                // ASPYN = Y, UPDDATE는 META데이터의 UPD_DT
                                if (AppConfig.GetPosType() == PosType.OKPOS)
                                {
                                    // For OKPOS the upload time is recorded under TO130; if that
                                    // write fails the method returns and TO140 is not sent.
                                    string syncDate = Util.GetDateTimeNow();

                                    // ASP 업로드 시간 저장 (이건 마지막에 일괄로 올려도 됨)
                                    if (DbManager.Instance.SetAspSyncDate("TO130", syncDate, out error) == false)
                                    {
                                        LogManager.Instance.Write("테이블그룹 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                LogManager.Instance.Write("[ASP] 테이블그룹 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                return;
                            }
                        }
                    }

                    #endregion

                    #region 테이블정보 ASP 업로드(TO140)

                    // TO140 업로드(컬럼 추가 필요. TG_CD, TABLE_FG...)
                    DataTable addTable = newTable;

                    // addTable is the same object as newTable, so these removals and renames
                    // change newTable itself; they come after the DB save, so TBO_TABLE_T received
                    // the original column set.
                    if (addTable.Columns["TBL_SEQ"] != null)
                        addTable.Columns.Remove("TBL_SEQ");
                    if (addTable.Columns["INS_DT"] != null)
                        addTable.Columns.Remove("INS_DT");
                    if (addTable.Columns["FLOOR_NM"] != null)
                        addTable.Columns.Remove("FLOOR_NM");

                    // TO140 layout fields the POS does not provide are set to 0 or an empty string
                    // on every row.
                    addTable.Columns.AddRange(new DataColumn[]
                    {
                        new DataColumn() { ColumnName = "GROUP_CD", DataType = Type.GetType("System.String"), DefaultValue = "" },
                        new DataColumn() { ColumnName = "SEAT_NUM", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                        new DataColumn() { ColumnName = "X", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                        new DataColumn() { ColumnName = "Y", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                        new DataColumn() { ColumnName = "WIDTH", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                        new DataColumn() { ColumnName = "HEIGHT", DataType = Type.GetType("System.Int32"), DefaultValue = 0 },
                        new DataColumn() { ColumnName = "SHAPE_FG", DataType = Type.GetType("System.String"), DefaultValue = "" },
                        new DataColumn() { ColumnName = "TABLE_FG", DataType = Type.GetType("System.String"), DefaultValue = "" },
                        new DataColumn() { ColumnName = "STATUS_FG", DataType = Type.GetType("System.String"), DefaultValue = "" },
                    });

                    if (addTable.Columns["TBL_NO"] != null)
                        addTable.Columns["TBL_NO"].ColumnName = "TABLE_CD";
                    if (addTable.Columns["TBL_NM"] != null)
                        addTable.Columns["TBL_NM"].ColumnName = "TABLE_NM";
                    // FLOOR becomes TG_CD, so each table row carries the same group code the TO130
                    // rows were built from.
                    if (addTable.Columns["FLOOR"] != null)
                        addTable.Columns["FLOOR"].ColumnName = "TG_CD";

                    tgTable = addTable;

                    // Same OKPOS filtering as for the groups, keyed by TO140 instead.
                    if (AppConfig.GetPosType() == PosType.OKPOS)
                        tgTable = GetUnuploadedDT("TO140", addTable);

                    if (tgTable != null && tgTable.Rows.Count > 0)
                    {
                        string aspReqData = AspDataProvider.CreateMstReqData("TO140", tgTable, -1, tgTable.Rows.Count, "");

                        string respTableData;

                        // Unlike the group branch, a failed TO140 request is only logged; both
                        // paths end the method at this point.
                        if (_aspController.Request("SvrApp/TO000.java", aspReqData, out respTableData, out error))
                        {
                            XmlDocument respAspData;

                            if(AspDataProvider.CheckRespData(respTableData, out respAspData) == false)
                            {
                                LogManager.Instance.Write("[ASP] 테이블 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                return;
                            }

                            LogManager.Instance.Write("[ASP] 테이블 정보 서버 업로드: " + tgTable.Rows.Count.ToString() + "건", TAG);

                            // ASPYN = Y, UPDDATE는 META데이터의 UPD_DT
                            if (AppConfig.GetPosType() == PosType.OKPOS)
                            {
                                // The sync date is written under TO140 for OKPOS only; no upload
                                // date is recorded for META.
                                string syncDate = Util.GetDateTimeNow();

                                // ASP 업로드 시간 저장 (이건 마지막에 일괄로 올려도 됨)
                                if (DbManager.Instance.SetAspSyncDate("TO140", syncDate, out error) == false)
                                {
                                    LogManager.Instance.Write("테이블 정보 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                    return;
                                }
                            }
                        }
                        else
                            LogManager.Instance.Write("[ASP] 테이블 정보 서버 업로드 실패", LogLevel.Error, TAG);
                    }

                    #endregion
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Reset in finally so the next paged pull starts at page 1 with a default total,
                // even after an early return or an exception.
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }
        }

        /// <summary>
        /// Pulls the top-level product classes (request 1000, list PROD_L1_LIST) and replaces
        /// SCD_CLSLM_T with them; paging and failure handling follow SyncTable.
        /// </summary>
        private void SyncGroup1()
        {
            string query;
            string respData;
            string error;

            JArray tempJsonArray = new JArray();

            JObject jsonTable    = new JObject();
            DataTable newTable   = new DataTable();

            try
            {
                switch (AppConfig.GetPosType())
                {
                    // A failed request or response check returns without touching SCD_CLSLM_T; the
                    // counters are still reset in finally.
                    case PosType.META:
                        // 대분류 정보 요청(META/SMB)
                        query = DataProvider.CreateReqData("1000");

                        // PosAgent로 요청
                        if (_posController.Request("", query, out respData, out error) == false)
                            return;

                        // JSON 조회
                        if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                            return;

                        // DataTable 파싱(PROD_L1_LIST)
                        newTable = Util.JobjectToDataTable(jsonTable, "PROD_L1_LIST");
                        break;

                    // Same OKPOS page loop as SyncTable, collecting PROD_L1_LIST pages into
                    // tempJsonArray.
                    case PosType.OKPOS:
                        
                        // OKPOS는 한번에 70개의 데이터를 넘길 수 없으므로 분할 송수신
                        do
                        {
                            query = DataProvider.CreateReqData("1000");

                            // PosAgent로 요청
                            if (_posController.Request("", query, out respData, out error) == false)
                                return;

                            // JSON 조회
                            if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                                return;

                            JArray array = new JArray();

                            if (Util.ToString(jsonTable["ERROR_CD"]) == "E0000")
                            {
                                array = (jsonTable["PROD_L1_LIST"] as JArray);

                                // When TotalPageCount stays 1, one E0000 response moves the
                                // counter to 2 and the loop exits after a single page.
                                if (AppConfig.currentPageCount == 1)
                                    tempJsonArray = array;
                                else
                                    foreach (JToken token in array)
                                    {
                                        tempJsonArray.Add(token);
                                    }

                                AppConfig.currentPageCount += 1;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);


                        // DataTable 파싱(PROD_L1_LIST)
                        newTable = Util.JarrayToDataTable(tempJsonArray);
                        break;
                }

                // POS names PROD_L1_CD and PROD_L1_NM are renamed to the local LCLS_CD and LCLS_NM
                // before the row loop reads them; if either column is missing, the row indexer
                // throws and the catch block logs it, so nothing is saved.
                if (newTable.Rows.Count > 0)
                {
                    #region 대분류 정보 DB 저장(SCD_CLSLM_T)

                    // 매장코드, 등록일시 추가
                    if (newTable.Columns["PROD_L1_CD"] != null)
                        newTable.Columns["PROD_L1_CD"].ColumnName = "LCLS_CD";
                    if (newTable.Columns["PROD_L1_NM"] != null)
                        newTable.Columns["PROD_L1_NM"].ColumnName = "LCLS_NM";
                    if (newTable.Columns["SHOP_CD"] == null)
                        newTable.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                    if (newTable.Columns["INS_DT"] == null)
                        newTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    // SEQ is dropped here, while SyncTable keeps it as TBL_SEQ.
                    if (newTable.Columns["SEQ"] != null)
                        newTable.Columns.Remove("SEQ");

                    string nowDate = Util.GetDateTimeNow();

                    for (int i = 0; i < newTable.Rows.Count; i++)
                    {
                        // Every row is stamped with the current shop code and one shared
                        // timestamp; DBNull codes and names become empty strings.
                        newTable.Rows[i]["SHOP_CD"] = AppConfig.Shop.Code;
                        newTable.Rows[i]["INS_DT"]  = nowDate;

                        if (string.IsNullOrEmpty(newTable.Rows[i]["LCLS_CD"].ToString()))
                            newTable.Rows[i]["LCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["LCLS_NM"].ToString()))
                            newTable.Rows[i]["LCLS_NM"] = "";
                    }

                    // Delete-and-insert replaces the whole class table; a failure is only logged.
                    if (DbManager.Instance.SetDataTable("SCD_CLSLM_T", newTable, out error, SetDataTableModes.DeleteAndInsert))
                        LogManager.Instance.Write("대분류 정보 DB 저장: " + newTable.Rows.Count.ToString() + "건", TAG);
                    else
                        LogManager.Instance.Write("대분류 정보 DB 저장 오류!!: " + error, LogLevel.Error, TAG);

                    #endregion
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }
        }

        /// <summary>
        /// Same flow for the middle classes: request 2000, list PROD_L2_LIST, stored in SCD_CLSMM_T
        /// with the parent LCLS_CD next to its own MCLS_CD and MCLS_NM.
        /// </summary>
        private void SyncGroup2()
        {
            string query;
            string respData;
            string error;

            JArray tempJsonArray = new JArray();

            JObject jsonTable    = new JObject();
            DataTable newTable   = new DataTable();

            try
            {
                switch (AppConfig.GetPosType())
                {
                    // A failed META request or response check returns without touching
                    // SCD_CLSMM_T.
                    case PosType.META:
                        // 중분류 정보 요청(META/SMB)
                        query = DataProvider.CreateReqData("2000");

                        // PosAgent로 요청
                        if (_posController.Request("", query, out respData, out error) == false)
                            return;

                        // JSON 조회
                        if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                            return;

                        // DataTable 파싱(PROD_L2_LIST)
                        newTable = Util.JobjectToDataTable(jsonTable, "PROD_L2_LIST");
                        break;

                    // Same OKPOS page loop as SyncTable, collecting PROD_L2_LIST pages.
                    case PosType.OKPOS:
                        // OKPOS는 한번에 70개의 데이터를 넘길 수 없으므로 분할 송수신
                        do
                        {
                            query = DataProvider.CreateReqData("2000");

                            // PosAgent로 요청
                            if (_posController.Request("", query, out respData, out error) == false)
                                return;

                            // JSON 조회
                            if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                                return;

                            JArray array = new JArray();

                            if (Util.ToString(jsonTable["ERROR_CD"]) == "E0000")
                            {
                                array = (jsonTable["PROD_L2_LIST"] as JArray);

                                if (AppConfig.currentPageCount == 1)
                                    tempJsonArray = array;
                                else
                                    foreach (JToken token in array)
                                    {
                                        tempJsonArray.Add(token);
                                    }

                                AppConfig.currentPageCount += 1;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        // DataTable 파싱(PROD_L2_LIST)
                        newTable = Util.JarrayToDataTable(tempJsonArray);

                        break;
                }

                // PROD_L1_CD maps to LCLS_CD as the parent key and PROD_L2_CD and PROD_L2_NM map
                // to MCLS_*; the row loop reads all three renamed columns, so a missing one throws
                // into the catch block.
                if (newTable.Rows.Count > 0)
                {
                    #region 중분류 정보 DB 저장(SCD_CLSMM_T)

                    // 매장코드, 등록일시 추가
                    if (newTable.Columns["PROD_L1_CD"] != null)
                        newTable.Columns["PROD_L1_CD"].ColumnName = "LCLS_CD";
                    if (newTable.Columns["PROD_L2_CD"] != null)
                        newTable.Columns["PROD_L2_CD"].ColumnName = "MCLS_CD";
                    if (newTable.Columns["PROD_L2_NM"] != null)
                        newTable.Columns["PROD_L2_NM"].ColumnName = "MCLS_NM";
                    if (newTable.Columns["SHOP_CD"] == null)
                        newTable.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                    if (newTable.Columns["INS_DT"] == null)
                        newTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    if (newTable.Columns["SEQ"] != null)
                        newTable.Columns.Remove("SEQ");

                    string nowDate = Util.GetDateTimeNow();

                    for (int i = 0; i < newTable.Rows.Count; i++)
                    {
                        // Shop code and shared timestamp on every row; DBNull parent code, code
                        // and name become empty strings.
                        newTable.Rows[i]["SHOP_CD"] = AppConfig.Shop.Code;
                        newTable.Rows[i]["INS_DT"]  = nowDate;

                        if (string.IsNullOrEmpty(newTable.Rows[i]["LCLS_CD"].ToString()))
                            newTable.Rows[i]["LCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["MCLS_CD"].ToString()))
                            newTable.Rows[i]["MCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["MCLS_NM"].ToString()))
                            newTable.Rows[i]["MCLS_NM"] = "";
                    }

                    // Replaces the whole middle-class table; a failure is only logged.
                    if (DbManager.Instance.SetDataTable("SCD_CLSMM_T", newTable, out error, SetDataTableModes.DeleteAndInsert))
                        LogManager.Instance.Write("중분류 정보 DB 저장: " + newTable.Rows.Count.ToString() + "건", TAG);
                    else
                        LogManager.Instance.Write("중분류 정보 DB 저장 오류!!: " + error, LogLevel.Error, TAG);

                    #endregion
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Reset so SyncGroup3 starts its own paging from page 1.
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }
        }

        /// <summary>
        /// Bottom-level classes: request 3000, list PROD_L3_LIST, stored in SCD_CLSSM_T with
        /// LCLS_CD, MCLS_CD and SCLS_CD plus the SCLS_NM name.
        /// </summary>
        private void SyncGroup3()
        {
            string query;
            string respData;
            string error;

            JArray tempJsonArray = new JArray();

            JObject jsonTable    = new JObject();
            DataTable newTable   = new DataTable();

            try
            {
                switch (AppConfig.GetPosType())
                {
                    // A failed META request or response check returns without touching
                    // SCD_CLSSM_T.
                    case PosType.META:
                        // 소분류 정보 요청(META/SMB)
                        query = DataProvider.CreateReqData("3000");

                        // PosAgent로 요청
                        if (_posController.Request("", query, out respData, out error) == false)
                            return;

                        // JSON 조회
                        if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                            return;

                        // DataTable 파싱(PROD_L3_LIST)
                        newTable = Util.JobjectToDataTable(jsonTable, "PROD_L3_LIST");
                        break;
                    // Same OKPOS page loop as SyncTable, collecting PROD_L3_LIST pages.
                    case PosType.OKPOS:
                        // OKPOS는 한번에 70개의 데이터를 넘길 수 없으므로 분할 송수신
                        do
                        {
                            query = DataProvider.CreateReqData("3000");
                            // PosAgent로 요청
                            if (_posController.Request("", query, out respData, out error) == false)
                                return;
                            // JSON 조회
                            if (DataProvider.CheckRespData(respData, out jsonTable) == false)
                                return;

                            JArray array = new JArray();

                            if (Util.ToString(jsonTable["ERROR_CD"]) == "E0000")
                            {
                                array = (jsonTable["PROD_L3_LIST"] as JArray);

                                if (AppConfig.currentPageCount == 1)
                                    tempJsonArray = array;
                                else
                                    foreach (JToken token in array)
                                    {
                                        tempJsonArray.Add(token);
                                    }

                                AppConfig.currentPageCount += 1;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        // DataTable 파싱(PROD_L3_LIST)
                        newTable = Util.JarrayToDataTable(tempJsonArray);

                        break;
                }

                // The two parent codes are renamed to LCLS_CD and MCLS_CD and the own code and
                // name to SCLS_*; the row loop reads all four renamed columns.
                if (newTable.Rows.Count > 0)
                {
                    #region 소분류 정보 DB 저장(SCD_CLSSM_T)

                    // 매장코드, 등록일시 추가
                    if (newTable.Columns["PROD_L1_CD"] != null)
                        newTable.Columns["PROD_L1_CD"].ColumnName = "LCLS_CD";
                    if (newTable.Columns["PROD_L2_CD"] != null)
                        newTable.Columns["PROD_L2_CD"].ColumnName = "MCLS_CD";
                    if (newTable.Columns["PROD_L3_CD"] != null)
                        newTable.Columns["PROD_L3_CD"].ColumnName = "SCLS_CD";
                    if (newTable.Columns["PROD_L3_NM"] != null)
                        newTable.Columns["PROD_L3_NM"].ColumnName = "SCLS_NM";
                    if (newTable.Columns["SHOP_CD"] == null)
                        newTable.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                    if (newTable.Columns["INS_DT"] == null)
                        newTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    if (newTable.Columns["SEQ"] != null)
                        newTable.Columns.Remove("SEQ");

                    string nowDate = Util.GetDateTimeNow();

                    // Shop code and shared timestamp on every row; DBNull values in the four key
                    // and name columns become empty strings.
                    for (int i = 0; i < newTable.Rows.Count; i++)
                    {
                        newTable.Rows[i]["SHOP_CD"] = AppConfig.Shop.Code;
                        newTable.Rows[i]["INS_DT"]  = nowDate;

                        if (string.IsNullOrEmpty(newTable.Rows[i]["LCLS_CD"].ToString()))
                            newTable.Rows[i]["LCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["MCLS_CD"].ToString()))
                            newTable.Rows[i]["MCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["SCLS_CD"].ToString()))
                            newTable.Rows[i]["SCLS_CD"] = "";

                        if (string.IsNullOrEmpty(newTable.Rows[i]["SCLS_NM"].ToString()))
                            newTable.Rows[i]["SCLS_NM"] = "";
                    }

                    // Replaces the whole bottom-class table; a failure is only logged.
                    if (DbManager.Instance.SetDataTable("SCD_CLSSM_T", newTable, out error, SetDataTableModes.DeleteAndInsert))
                        LogManager.Instance.Write("소분류 정보 DB 저장: " + newTable.Rows.Count.ToString() + "건", TAG);
                    else
                        LogManager.Instance.Write("소분류 정보 DB 저장 오류!!: " + error, LogLevel.Error, TAG);

                    #endregion
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Leaves the counters at 1 for whatever runs next in Sync.
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }
        }

        #endregion
    }
}

/*
 * Runs the agent's timer- and event-driven work. It retries table-clear requests to the POS until
 * one succeeds or a retry limit is reached, builds POS order-detail requests, pushes
 * N940/N640/N530 messages to the tablets, rebuilds the stock-reset and time-sale product timers,
 * and polls serving robots every ten seconds. Timer callbacks share controller state:
 * _dicTableClearInfo, the timer lists, _timeSaleProdInfos and _tickTimes. The table-clear and
 * robot callbacks each hold their own lock, so overlapping ticks of one kind run one at a time.
 * The stock and time-sale setup methods dispose their old timers first. They then add a 24-hour
 * timer under key "0000" that calls the same setup method again with isTick set, which rebuilds
 * the schedule and then runs the refresh for "0000". A robot tick renews the session token, lists
 * devices, alerts the tablets, and sends queued tray-return commands to a standby robot, marking
 * those commands done on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nice.Com;
using GartaZa.data;
using GartaZa.data.model.FromTablet;
using System.Collections.Concurrent;
using GartaZa.data.model.ToTablet;
using GartaZa.data.model.Robot;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        #region [테이블 이용 금액 정산 처리]
        /// <summary>
        /// Timer callback for one pending table clear. recvData is JSON text whose TBL_NO must
        /// already key an entry in _dicTableClearInfo; otherwise the increment below throws
        /// KeyNotFoundException, which the catch only logs. Each call counts as one attempt. With
        /// TableClearRetryCnt = 3 and the POS failing every time, calls 1 and 2 leave the entry and
        /// its timer in place, and call 3 disposes the timer and removes the entry.
        /// </summary>
        private void TimerTableClearCallback(object recvData)
        {
            // Serializes the callbacks of every table's timer, so two ticks do not read or change
            // the shared dictionary at once; a slow POS request delays the next tick instead of
            // overlapping it.
            lock (_tableClearObj)
            {
                try
                {
                    var okresponse   = "";
                    var okErrMsg = "";
                    int RetryCntConf = AppConfig.AppEnv.TableClearRetryCnt;  // 환경 설정의 재시도 횟수
                    
                    var jsonData = Util.JsonParse(recvData.ToString());
                    string tableCode = jsonData["TBL_NO"].ToString();

                    // The count is raised before the limit check, so it includes the current
                    // attempt: the first tick sees 1.
                    _dicTableClearInfo[tableCode].RetryCnt++;

                    string sendTableClearDt = CreateTextTableClear(recvData.ToString());
                    // A count above the limit skips sending, logging and cleanup alike.
                    if (_dicTableClearInfo[tableCode].RetryCnt <= RetryCntConf)
                    {
                        // 재시도 횟수 이하 이면
                        if (!_posController.Request("", sendTableClearDt, out okresponse, out okErrMsg))
                        {
                            // 1. 태블릿 통신 실패(타임아웃....)
                            _dicTableClearInfo[tableCode].IsOKTableClear = false;   // 재시도 유지
                        }
                        else
                        {
                            // 2. 태블릿 통신 정상 및 데이터 수신
                            var okDataRespObject = new JObject();
                            // CheckRespData judges success from the POS reply text, and its result
                            // alone decides whether retrying stops.
                            _dicTableClearInfo[tableCode].IsOKTableClear = DataProvider.CheckRespData(okresponse, out okDataRespObject);
                            //IsOKTableClear = true 성공(재시도 중단) Or false 실패(재시도 유지)
                        }

                        // These four log lines are written whether or not the request worked, and
                        // before any cleanup below.
                        LogManager.Instance.Write(string.Format("[{0}] OKPOS Table Clear Try Count ==> {1}", tableCode, _dicTableClearInfo[tableCode].RetryCnt), LogOption.File, Tag);
                        LogManager.Instance.Write(string.Format("[{0}] OKPOS Table Clear Request ==> {1}", tableCode, sendTableClearDt), LogOption.File, Tag);
                        LogManager.Instance.Write(string.Format("[{0}] OKPOS Table Clear Result ==> {1}", tableCode, _dicTableClearInfo[tableCode].IsOKTableClear), LogOption.File, Tag);
                        LogManager.Instance.Write(string.Format("[{0}] OKPOS Table Clear Response ==> {1}", tableCode, okresponse), LogOption.File, Tag);

                        // Success ends retrying at any count: the table's timer is disposed so it
                        // stops firing, then the entry is removed.
                        if (_dicTableClearInfo[tableCode].IsOKTableClear)
                        {
                            // 성공 시 재시도 중단(타이머 해제 및 Dic에서 제거)
                            _dicTableClearInfo[tableCode].timerTableClear.Dispose();
                            _dicTableClearInfo.Remove(tableCode);
                        }
                        else if(_dicTableClearInfo[tableCode].RetryCnt == RetryCntConf) //포스호출 실패
                        {
                            // A failure on exactly the last allowed attempt also disposes and
                            // removes, so no further attempt is made and the failure is visible
                            // only in the log lines above.
                            _dicTableClearInfo[tableCode].timerTableClear.Dispose();
                            _dicTableClearInfo.Remove(tableCode);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Nothing is disposed here, so the timer keeps firing and the next tick tries
                    // again, with the count already raised if the increment was reached.
                    string msg = $"Table Clear Error ==> {ex.Message}";
                    LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                }
            }
        }

        #endregion

        #region [주문 상세 조회 요청 처리]

        /// <summary>
        /// Builds the JSON request asking the POS for a table's order details from JSON carrying
        /// TBL_NO. Parsing sits outside the try, so malformed JSON throws to the caller. A missing
        /// TBL_NO makes ToString throw inside the try; that is only logged, and the request is
        /// returned with none of the fields below assigned.
        /// </summary>
        private static string CreateTextOrderInfo(string rData)
        {
            JObject jsonData = Util.JsonParse(rData);

            OkOrderInfo_Req reqTxt = new OkOrderInfo_Req();
            try
            {
                string tableCode = jsonData["TBL_NO"].ToString();
                if (tableCode != null)
                {
                    // The fixed WORK_CD, COMMAND and DIRECTION select the POS order-info command,
                    // while the shop identifiers and connection key are read from AppConfig.Shop
                    // on every call.
                    reqTxt.WORK_CD       = "N999";
                    reqTxt.COMMAND       = "table/order/order_info";
                    reqTxt.DIRECTION     = "EXT_TO_POS";
                    reqTxt.EXTERNAL_CODE = AppConfig.Shop.ExternalCode;
                    reqTxt.CONN_KEY      = AppConfig.Shop.CONNKEY;
                    reqTxt.SHOP_CD       = AppConfig.Shop.OkposShopCd;
                    // DATA is used without being created here, so OkOrderInfo_Req must provide a
                    // non-null DATA or this line throws into the catch.
                    reqTxt.DATA.TABLE_CD = tableCode;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new string[] { });
            }

            return JsonConvert.SerializeObject(reqTxt);
        }

        #endregion

        #region [마스터 테이블릿 현금 승인 완료 처리]
        // PLUS ORDER Agent->N940 Format을 사용하여 마스터로 송신 처리
        private void SendToMasterTabletConfirmEventMethod(string uuid)
        {
            try
            {
                // The body carries only version, work code N940 and the uuid;
                // SendToMasterTabletCashConfirmEventMethod builds the same body, so the two
                // methods send identical messages for the same uuid.
                JObject txtN940ToMaster = new JObject();
                txtN940ToMaster.Add("VERSION", "0010");
                txtN940ToMaster.Add("WORK_CD", "N940");
                txtN940ToMaster.Add("UUID", uuid);

                // The work code travels twice: as SendToTablet's first argument and inside the
                // JSON body.
                _agentController.SendToTablet("N940", txtN940ToMaster.ToString());
            }
            catch (Exception ex)
            {
                // Failures are only logged; the method returns normally either way.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        #endregion

        #region [마스터 테이블릿 현금 승인 거절 처리]
        // PLUS ORDER Agent->N940 Format을 사용하여 마스터로 송신 처리
        private void SendToMasterTabletCashConfirmEventMethod(string uuid)
        {
            try
            {
                // Same N940 form as SendToMasterTabletConfirmEventMethod; only the uuid varies
                // between calls.
                JObject txtN940ToMaster = new JObject();
                txtN940ToMaster.Add("VERSION", "0010");
                txtN940ToMaster.Add("WORK_CD", "N940");
                txtN940ToMaster.Add("UUID", uuid);

                _agentController.SendToTablet("N940", txtN940ToMaster.ToString());
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }
        #endregion

        #region [새 주문알림창 종료]
        /// <summary>
        /// Sends an N640 message carrying the uuid through _agentController; exceptions while
        /// building or sending are logged and not rethrown.
        /// </summary>
        private void FrmNewOrderAlarmCloseEventMethod(string uuid)
        {
            try
            {
                JObject txtN640ToMaster = new JObject
                {
                    { "VERSION", "0010" },
                    { "WORK_CD", "N640" },
                    { "UUID"   , uuid }
                };

                _agentController.SendToTablet("N640", txtN640ToMaster.ToString());
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }
        #endregion

        #region [MasterTablet GetOrdIist Request]
        /// <summary>
        /// Sends an N530 message carrying no uuid or any field beyond version and work code;
        /// failures are only logged.
        /// </summary>
        private void SendToMasterTabletRequestGetOrdList()
        {
            try
            {
                JObject txtN530 = new JObject
                {
                    { "VERSION", "0010" },
                    { "WORK_CD", "N530" }
                };

                _agentController.SendToTablet("N530", txtN530.ToString());
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }
        #endregion

        #region [재고수량 초기화 타이머 관리]
        /// <summary>
        /// Rebuilds all stock-reset timers from TBO_STOCK_T rows whose ENV_SET_CD is RESET_TIME;
        /// each ENV_SET_VAL is an HHmm string such as "0930", and a blank value or "9999" adds no
        /// timer. A database error returns from inside the try, which also skips the isTick step at
        /// the end; a caught exception does not.
        /// </summary>
        public void SetTimerStockMgr(bool isTick = false)
        {
            try
            {
                // Disposes the old timers and starts a new empty list before new timers are added.
                ClearTimerResetStockTime();

                System.Threading.Timer timer1 = null;
                TimeSpan timerInterval       = new TimeSpan(1, 0, 0, 0);  // 24시간
                // The rebuild goes through ServiceManager.Instance.AgentDataController rather than
                // this instance; that call's ClearTimerResetStockTime disposes the timers listed
                // there, this one included when it is the same instance, before new ones are made.
                Util.SetupTimer(ref timer1, timerInterval, () =>
                {
                    ServiceManager.Instance.AgentDataController.SetTimerStockMgr(true);
                });
                AddTimerStockMgr("0000", timer1);

                DateTime now   = DateTime.Now;
                var day_of_week      = now.DayOfWeek;
                var now_dt           = String.Format("{0:yyyyMMdd}", now);

                // The query has no shop filter, so every RESET_TIME row in the table gets its own
                // timer.
                String qry = String.Format(@"SELECT ENV_SET_VAL
                                             FROM TBO_STOCK_T
                                             WHERE ENV_SET_CD = 'RESET_TIME'");

                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable(out dt, out errMsg, "", "", qry))
                {
                    LogManager.Instance.Write("재고수량 초기화 시간 정보 조회 오류!! ===> " + errMsg, LogLevel.Error, Tag);
                    return;
                }

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow rowRData in dt.Rows)
                    {
                        // info is a new object per row and the lambda below captures it, so each
                        // timer reports its own ResetTime rather than the last row's.
                        nStockTimer info = new nStockTimer();
                        info.ResetTime = Util.ToString(rowRData["ENV_SET_VAL"]);

                        if (!String.IsNullOrWhiteSpace(info.ResetTime) && info.ResetTime != "9999")//9999는 재설정시간 미사용
                        {
                            // Substring needs at least four characters: "0930" gives hh 9 and mi
                            // 30, and a non-numeric pair leaves 0 from TryParse. A value shorter
                            // than four characters throws, ending the loop in the catch with the
                            // remaining rows unscheduled.
                            int.TryParse((info.ResetTime).Substring(0, 2), out int hh);
                            int.TryParse((info.ResetTime).Substring(2, 2), out int mi);

                            System.Threading.Timer timer = null;
                            // Both the hh:mm span here and the 24-hour span above are handed to
                            // Util.SetupTimer; this callback resets stock and refreshes products,
                            // tagging the log with the ResetTime.
                            Util.SetupTimer(ref timer, new TimeSpan(hh, mi, 0), () =>
                            {
                                TickRefreshStockInitTime(info.ResetTime);
                            });

                            AddTimerStockMgr(info.ResetTime, timer);
                            // Cleared so the next SetupTimer call starts from a null reference
                            // rather than the timer just stored.
                            timer = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            // Only the self-scheduled call passes isTick, so a rebuild started by any other caller
            // never resets stock by itself.
            if (isTick) TickRefreshStockInitTime("0000");
        }
        #endregion

        #region [시간제 상품 타이머 관리]
        /// <summary>
        /// Rebuilds today's time-sale schedule. For each product whose discount class is enabled
        /// for today, or for holidays when today is a listed holiday, it records the product in
        /// _timeSaleProdInfos and hands its start and end times to two timers that both call
        /// TickRefreshProduct. The day and holiday choice is fixed when the rebuild runs and
        /// changes only at the next rebuild.
        /// </summary>
        public void SetTimerTimeSaleProdInfo(bool isTick = false)
        {
            try
            {
                /* 1.기존 등록된 시간제 상품 타이머 정거시간 처리 */
                ClearTimerTimeSaleProdInfo();

                /* 2.신규 일정 시간 상품 적용 관리 */
                System.Threading.Timer timer1 = null;
                TimeSpan timerInterval = new TimeSpan(1, 0, 0, 0);  // 24시간
                Util.SetupTimer(ref timer1, timerInterval, () =>
                {
                    ServiceManager.Instance.AgentDataController.SetTimerTimeSaleProdInfo(true);
                });
                AddTimerTimeSale("0000", timer1);

                DateTime now = DateTime.Now;
                var day_of_week      = now.DayOfWeek;
                var now_dt           = String.Format("{0:yyyyMMdd}", now);

                // B.SHOP_CD is not NULL turns the left join into a match-only join, so products
                // without an enabled class row are dropped; the shop code is escaped before being
                // formatted in.
                String qry = String.Format(@"SELECT    
                                                A.PROD_CD, 
                                                B.CLS_TYPE_CD,
                                                B.DC_TYPE_CD, 
                                                B.DC_RATE, 
                                                B.DC_AMT, 
                                                B.WEEK,
		                                        B.MON_START_TIME, B.MON_END_TIME,
		                                        B.TUE_START_TIME, B.TUE_END_TIME,
		                                        B.WED_START_TIME, B.WED_END_TIME,
		                                        B.THU_START_TIME, B.THU_END_TIME,
		                                        B.FRI_START_TIME, B.FRI_END_TIME,
		                                        B.SAT_START_TIME, B.SAT_END_TIME,
		                                        B.SUN_START_TIME, B.SUN_END_TIME,
                                                B.HLD_START_TIME, B.HLD_END_TIME,
                                                B.DC_PROC_TYPE_CD
                                             FROM 
                                                SCD_TMSPD_T A Left Join
	                                            SCD_TMSCL_T B on A.SHOP_CD = B.SHOP_CD And 
                                                                 A.CLS_GRP_CD = B.CLS_GRP_CD And 
                                                                 A.CLS_TYPE_CD = B.CLS_TYPE_CD 
                                             Where 
                                                A.SHOP_CD = '{0}' And 
                                                B.SHOP_CD is not NULL And
                                                B.USE_YN = 'Y'
                                             Order by
                                                A.PROD_CD", EscapeSqlValue(AppConfig.Shop.Code));
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable(out dt, out errMsg, "", "", qry))
                {
                    LogManager.Instance.Write("시간제상품 정보 조회 오류!! ===> " + errMsg, LogLevel.Error, Tag);
                    return;
                }

                // 공휴일일 체크하기 
                qry = String.Format(@"SELECT * 
                                      FROM SCD_HLDYM_T
                                      Where SHOP_CD = '{0}'
                                            AND HOLIDAY_DT = '{1}'
                                            AND USE_YN = 'Y'", EscapeSqlValue(AppConfig.Shop.Code), now_dt);
                DataTable dtHld;
                // A failure here is logged but does not stop the rebuild; today is then treated as
                // a weekday, since the code below checks dtHld for null and for zero rows.
                if (!DbManager.Instance.GetDataTable(out dtHld, out errMsg, "", "", qry))
                {
                    LogManager.Instance.Write("시간제상품 공휴일 정보 조회 오류!! ===> " + errMsg, LogLevel.Error, Tag);
                }

                if (dt.Rows.Count > 0)
                {
                    // The index addresses the WEEK flag string: positions 0 to 6 are Monday to
                    // Sunday, as the switch below reads them, and position 7 is the holiday flag.
                    int day_of_week_idx = TimeSaleDayOfWeek.ConvertTimeSaleDayOfWeek(day_of_week);  // 0~6
                    foreach (DataRow rowRData in dt.Rows)
                    {
                        TimeSaleProdInfo info;
                        string week_data = Util.ToString(rowRData["WEEK"]);
                        //-------------------------------------------------------------------------------------------
                        int dayIdx = day_of_week_idx;
                        // A holiday overrides the weekday only for rows whose eighth flag is Y.
                        // With WEEK "YYYYYNNY", a holiday Saturday gives dayIdx 7 and the HLD
                        // times, while an ordinary Saturday reads index 5, finds N and skips the
                        // row. A seven-character "YYYYYYY" falls back to the Saturday flag even on
                        // a holiday.
                        if (dtHld != null && dtHld.Rows.Count > 0)
                        {
                            if (week_data.Length > 7 && week_data[7] == 'Y')//공휴일
                            {
                                dayIdx = 7;
                            }
                        }
                        //-------------------------------------------------------------------------------------------
                        if (week_data.Length > dayIdx && week_data[dayIdx] == 'Y')
                        {
                            info               = new TimeSaleProdInfo();
                            info.ProdCd        = Util.ToString(rowRData["PROD_CD"]);
                            info.ClsTypeCd     = Util.ToString(rowRData["CLS_TYPE_CD"]);
                            info.DCTypeCd      = Util.ToString(rowRData["DC_TYPE_CD"]);
                            info.DcProcTypeCd  = Util.ToString(rowRData["DC_PROC_TYPE_CD"]);
                            // A value that fails to parse leaves DCRate or DCAmt at 0.
                            int.TryParse(Util.ToString(rowRData["DC_RATE"]), out info.DCRate);
                            int.TryParse(Util.ToString(rowRData["DC_AMT"]), out info.DCAmt);

                            switch (dayIdx)  // 0~7
                            {
                                case 0:
                                    info.StartTime = Util.ToString(rowRData["MON_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["MON_END_TIME"]);
                                    break; // 월
                                case 1:
                                    info.StartTime = Util.ToString(rowRData["TUE_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["TUE_END_TIME"]);
                                    break; // 화
                                case 2:
                                    info.StartTime = Util.ToString(rowRData["WED_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["WED_END_TIME"]);
                                    break; // 수
                                case 3:
                                    info.StartTime = Util.ToString(rowRData["THU_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["THU_END_TIME"]);
                                    break; // 목
                                case 4:
                                    info.StartTime = Util.ToString(rowRData["FRI_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["FRI_END_TIME"]);
                                    break; // 금
                                case 5:
                                    info.StartTime = Util.ToString(rowRData["SAT_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["SAT_END_TIME"]);
                                    break; // 토
                                case 6:
                                    info.StartTime = Util.ToString(rowRData["SUN_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["SUN_END_TIME"]);
                                    break; // 일
                                case 7:
                                    info.StartTime = Util.ToString(rowRData["HLD_START_TIME"]);
                                    info.EndTime   = Util.ToString(rowRData["HLD_END_TIME"]);
                                    break; // 공휴일
                            }

                            // All six fields must be non-blank for the product to be recorded and
                            // timed; a row missing any of them is skipped without a log line.
                            if (!String.IsNullOrWhiteSpace(info.ProdCd) &&
                                !String.IsNullOrWhiteSpace(info.ClsTypeCd) &&
                                !String.IsNullOrWhiteSpace(info.DCTypeCd) &&
                                !String.IsNullOrWhiteSpace(info.DcProcTypeCd) &&
                                !String.IsNullOrWhiteSpace(info.StartTime) &&
                                !String.IsNullOrWhiteSpace(info.EndTime))
                            {
                                _timeSaleProdInfos.Add(info);

                                // Times are HHmm like the stock reset times: "1130" and "1400"
                                // give 11:30 and 14:00, while strings shorter than four characters
                                // throw into the catch and abandon the remaining rows.
                                int.TryParse((info.StartTime).Substring(0, 2), out int hh);
                                int.TryParse((info.StartTime).Substring(2, 2), out int mi);

                                int.TryParse((info.EndTime).Substring(0, 2), out int hh2);
                                int.TryParse((info.EndTime).Substring(2, 2), out int mi2);

                                System.Threading.Timer timer = null;
                                // Each timer is keyed by its own time string, so
                                // TickRefreshProduct logs which boundary fired; info is fresh per
                                // row, so every lambda keeps its own times.
                                Util.SetupTimer(ref timer, new TimeSpan(hh, mi, 0), () =>
                                {
                                    TickRefreshProduct(info.StartTime);
                                });

                                AddTimerTimeSale(info.StartTime, timer);
                                timer = null;
                                Util.SetupTimer(ref timer, new TimeSpan(hh2, mi2, 0), () =>
                                {
                                    TickRefreshProduct(info.EndTime);
                                });
                                AddTimerTimeSale(info.EndTime, timer);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            // As with the stock timers, only the self-scheduled rebuild refreshes products for
            // "0000" right after rebuilding.
            if (isTick) TickRefreshProduct("0000");
        }

        /// <summary>
        /// Disposes the timers already created and swaps in new lists, so a rebuild (every sync)
        /// leaves no stale timer to fire again.
        /// </summary>
        public void ClearTimerTimeSaleProdInfo()
        {
            // The null-conditional operators let this run before any list exists and skip entries
            // that hold no timer.
            _timerTimeSale?.ForEach(x => x._Timer?.Dispose());
            _timeSaleProdInfos   = null;
            _timeSaleProdInfos   = new List<TimeSaleProdInfo>();
            _timerTimeSale       = null;
            _timerTimeSale       = new List<nTimer>();
        }

        /// <summary>
        /// Stock counterpart of ClearTimerTimeSaleProdInfo: it disposes each timer in _timerStock
        /// and replaces the list, with no info list to reset.
        /// </summary>
        public void ClearTimerResetStockTime()
        {
            _timerStock?.ForEach(x => x._Timer?.Dispose());
            _timerStock = null;
            _timerStock = new List<nStockTimer>();
        }
        #endregion

        #region [서빙 로봇 타이머 관리]
        /// <summary>
        /// Stops any running poll timer first, so a second start does not leave an old timer
        /// firing; the new timer first fires after 50 ms and then every 10 000 ms on a thread-pool
        /// thread.
        /// </summary>
        public void StartRobotService()
        {
            StopRobotService();
            int period = 10000;
            
            _timerRobotSvc = new System.Threading.Timer(RunRobotService, null, 50, 
                                                              period);

            _isRobotServiceRunning = true;

            // DoEvent is turned on only for the start message and turned off straight after.
            LogManager.Instance.DoEvent = true;
            LogManager.Instance.Write("서빙로봇 서비스 시작!!!", Tag);
            LogManager.Instance.DoEvent = false;
        }

        /// <summary>
        /// _isRobotServiceRunning is cleared only when a timer existed; the stop message is logged
        /// even when nothing was running.
        /// </summary>
        public void StopRobotService()
        {
            if (_timerRobotSvc != null)
            {
                _timerRobotSvc.Dispose();
                _timerRobotSvc = null;
                _isRobotServiceRunning = false;
            }

            LogManager.Instance.Write("서빙로봇 서비스 정지!!!", Tag);
        }
        #endregion

        #region [시간제 상품 / 재고 초기화 타이머 과리]
        /// <summary>
        /// _tickTimes is a shared field overwritten by every tick, so when RefreshProduct runs it
        /// holds the latest boundary from either timer family.
        /// </summary>
        private void TickRefreshProduct(string tickTime)
        {
            _tickTimes = Util.ToString(tickTime);
            LogManager.Instance.Write(_tickTimes + " " + "시간제상품 타이머 동작 Timer Act!!!", Tag);
            RefreshProduct();
        }

        /// <summary>
        /// Shares _tickTimes with the time-sale ticks; the stock quantities are reset first, then
        /// the same product refresh as TickRefreshProduct follows.
        /// </summary>
        private void TickRefreshStockInitTime(string tickTime)
        {
            _tickTimes = Util.ToString(tickTime);
            LogManager.Instance.Write(_tickTimes + " " + "재고수량 초기화 타이머 동작 Timer Act!!!", Tag);
            ResetStockQty();
            RefreshProduct();
        }
        #endregion

        #region [나비 로봇 서비스 Method]

        /// <summary>
        /// Timer callback run every 10 seconds. _robotSyncObj makes a tick that arrives while the
        /// previous one is still waiting on the robot service wait for it instead of running
        /// alongside. Every failure path logs and returns, so the next tick starts again from the
        /// session renewal.
        /// </summary>
        private void RunRobotService(object data)
        {
            lock (_robotSyncObj)
            {
                string msg = "[Robot] 서빙로봇 서비스 Tick!!!";
                LogManager.Instance.Write(msg, Tag);
                try
                {
                    // Each tick first renews the session with the stored refresh token; the
                    // authToken from a "0000" reply replaces AppConfig.RobotEnv.AuthToken for
                    // later calls.
                    string url = string.Format("robot/b2b/v1.1/user/{0}/session", AppConfig.RobotEnv.UserNo);
                    string body = JsonConvert.SerializeObject(new UpdateUserSession_Req()
                    {
                        refreshToken = AppConfig.RobotEnv.RefreshToken
                    });

                    // HttpMethod is state on the shared controller, so it is set right before each
                    // Request: PUT here, POST for the control call below.
                    _robotController.HttpMethod = HttpType.PUT;
                    LogManager.Instance.Write("[Robot] Update User Session Url ===> " + url, LogOption.File, Tag);
                    LogManager.Instance.Write("[Robot] Update User Session Body ===> " + body, LogOption.File, Tag);

                    if (!_robotController.Request(url, body, out string recvData, out string errMsg))
                    {
                        msg = "[Robot] Update User Session Fail ===> " + errMsg;
                        LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                        return;
                    }
                    else
                    {
                        UpdateUserSession_Res updateResult = JsonConvert.DeserializeObject<UpdateUserSession_Res>(recvData);
                        if (updateResult != null)
                        {
                            // result is read only on "0000"; any other code ends the tick before
                            // the device list or command queue is touched.
                            if (updateResult.resultCode.Equals("0000"))
                            {
                                AppConfig.RobotEnv.AuthToken = updateResult.result.authToken;
                            }
                            else
                            {
                                msg = "[Robot] Update User Session Fail [Result Code] ===> " + updateResult.resultCode;
                                LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                                return;
                            }
                        }
                        else
                        {
                            msg = "[Robot] Update User Session Fail ===> Response Null";
                            LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                            return;
                        }
                    }

                    // A null list result falls through to the final return with nothing logged,
                    // unlike a non-"0000" result code.
                    RetrieveDevicesLiteList_Res listResult = GetRetrieveRobotList();

                    if (listResult != null)
                    {
                        if(listResult.resultCode.Equals("0000"))
                        {
                            for (int i = 0; i < listResult.result.list.Count; i++)
                            {
                                List listItem = listResult.result.list[i];
                                LogManager.Instance.Write($"[Robot] {i + 1}번째 로봇 상태 OperationState Main ===> " + listItem.snapshot.deviceState.operationState.main, Tag);
                                LogManager.Instance.Write($"[Robot] {i + 1}번째 로봇 상태 OperationState Sub ===> " + listItem.snapshot.deviceState.operationState.sub, Tag);
                                LogManager.Instance.Write($"[Robot] {i + 1}번째 로봇 상태 poiNameInOperation ===> " + listItem.poiNameInOperation, Tag);
                            }

                            /* 호출 가능 로봇 체크 */
                            int eat_robot_count = GetAvailableRobotList(listResult.result.list).Count;

                            // When no robot is in STANDBY or OPERATION, an N920 alarm with code
                            // NOR goes to the tablets and the command queue is left for a later
                            // tick.
                            if (eat_robot_count == 0)
                            {
                                String sJson_alarm = JsonConvert.SerializeObject(new SendAlarm_Req()
                                {
                                    ALR_CODE = "NOR"
                                });
                                //push tablet
                                _agentController?.SendToTablet("N920", sJson_alarm);
                            }
                            else
                            {
                                // A robot can take commands only when its main operation state and
                                // robotState are both STANDBY, it is not at returntraypoi, and its
                                // pagerMode is in PagerMode.Y; a null in any of these fields
                                // throws into the outer catch.
                                List<List> standbyRobot = listResult.result.list.FindAll(x => 
                                x.snapshot.deviceState.operationState.main.Equals("STANDBY") &&
                                !x.poiNameInOperation.Equals("returntraypoi") &&
                                x.robotState.Equals("STANDBY") &&
                                PagerMode.Y.Any(x.pagerMode.Equals));
                                
                                // The R alarm is sent on every tick that finds a standby robot,
                                // before the queue is read and even if the queue turns out to be
                                // empty.
                                if (standbyRobot != null && standbyRobot.Count > 0)
                                {
                                    String sJson_alarm = JsonConvert.SerializeObject(new SendAlarm_Req()
                                    {
                                        ALR_CODE = "R"
                                    });

                                    //push tablet
                                    _agentController?.SendToTablet("N920", sJson_alarm);

                                    // Takes up to CNT_POI pending CALL and GO_TRAY_RETURN (R300) commands, oldest SEQ first.
                                    // A table with no SCD_SVTBL_T row has an empty TABLE_POI after
                                    // the left join.
                                    var query = String.Format(@"--그릇 회수 호출용 쿼리
                                            SELECT
                                                    CMD.SEQ         AS SEQ,
                                                    CMD.TABLE_CD    AS TABLE_CD,
                                                    POI.CP_ID       AS TABLE_POI
                                            FROM    
                                                    TBO_SVCMD_T AS CMD LEFT JOIN
                                                    SCD_SVTBL_T AS POI ON   CMD.SHOP_CD = POI.SHOP_CD
                                                                        AND  CMD.TABLE_CD = POI.TABLE_CD
                                            WHERE   
                                                    CMD.SHOP_CD = '{0}' AND
                                                    CMD.CMD IN ('{1}', 'GO_TRAY_RETURN') AND
                                                    CMD.DONE = 'N'
                                            ORDER BY
                                                    CMD.SEQ
                                            LIMIT   {2} ", EscapeSqlValue(AppConfig.Shop.Code), "CALL", AppConfig.RobotEnv.CNT_POI);

                                    DataTable dt;
                                    if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", query))
                                    {
                                        LogManager.Instance.Write("서빙로봇 커맨드 대기열[TBO_SVCMD_T] 조회 오류!!: " + errMsg, LogOption.File, LogLevel.Error, Tag);
                                        return;
                                    }

                                    // All fetched commands go to one robot in a single request.
                                    // Two rows with TABLE_POI A1 and B2 give poiIds
                                    // {"1":"A1","2":"B2"}, numbered in SEQ order.
                                    if (dt.Rows.Count > 0)
                                    {
                                        ControlDevice_GoTrayReturn_Req requestBody = new ControlDevice_GoTrayReturn_Req();

                                        List<string> arrPoiIds = new List<string>();

                                        for (int i = 0; i < dt.Rows.Count; i++)
                                        {
                                            // poiIds receives the object as text, so the
                                            // serialization below embeds it as a JSON string value
                                            // rather than a nested object.
                                            arrPoiIds.Add(string.Format("\"{0}\":\"{1}\"", i + 1, dt.Rows[i]["TABLE_POI"].ToString()));
                                        }

                                        requestBody.dataSetList.Add(new DataSetList()
                                        {
                                            poiIds = @"{" + string.Join(",", arrPoiIds.ToArray()) + @"}"
                                        });

                                        // Only the first standby robot in list order receives the
                                        // command.
                                        url = string.Format("robot/b2b/v1.1/device/{0}/control", standbyRobot[0].deviceId);
                                        body = JsonConvert.SerializeObject(requestBody);

                                        _robotController.HttpMethod = HttpType.POST;
                                        LogManager.Instance.Write("[Robot] control device - Go Tray Return Url ===> " + url, LogOption.File, Tag);
                                        LogManager.Instance.Write("[Robot] control device - Go Tray Return Body ===> " + body, LogOption.File, Tag);

                                        // A failed control call leaves the commands at DONE = 'N',
                                        // so they are fetched and sent again on a later tick,
                                        // except in the 9020 case below.
                                        if (!_robotController.Request(url, body, out recvData, out errMsg))
                                        {
                                            msg = "[Robot] control device - Go Tray Return Fail ===> " + errMsg;
                                            LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);

                                            // A 9020 result code is handled as if the call
                                            // succeeded and marks the commands done; an errMsg
                                            // that is not JSON makes DeserializeObject throw into
                                            // the outer catch.
                                            Error_Res err_res = JsonConvert.DeserializeObject<Error_Res>(errMsg);
                                            // 9020 robot not responding or robot not connected
                                            if (err_res != null && err_res.resultCode.Equals("9020"))
                                            {
                                                OnGoTrayReturnSuccess(dt);
                                            }
                                            return;
                                        }
                                        else
                                        {
                                            // Success marks every fetched row done, so the next
                                            // tick moves on to the following commands.
                                            OnGoTrayReturnSuccess(dt);
                                        }
                                    }
                                }
                            } 
                        }
                        else
                        {
                            msg = "[Robot] Retrieve deivces' litelist Fail [Result Code] ===> " + listResult.resultCode;
                            LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                            return;
                        }
                    }
                    return;
                }
                catch (Exception ex)
                {
                    // ex.ToString() logs the stack trace as well, unlike the other handlers in
                    // this file, which log only ex.Message.
                    LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, Tag);
                }
            }
        }

        /// <summary>
        /// Picks out the robots in STANDBY or OPERATION for the no-robot alarm. Count &gt;= 0 holds
        /// for any list, so only a null argument yields the fresh empty list.
        /// </summary>
        private List<List> GetAvailableRobotList(List<List> retrieveDeviceList)
        {
            if (retrieveDeviceList != null && retrieveDeviceList.Count >= 0)
            {
                return retrieveDeviceList.FindAll(x => x.robotState.Equals("STANDBY") || x.robotState.Equals("OPERATION"));
            }
            return new List<List>();
        }
        #endregion

        /// <summary>
        /// Runs after a successful control call or a 9020 reply; it marks the fetched commands done
        /// with Y, and a marking failure is only logged.
        /// </summary>
        private void OnGoTrayReturnSuccess(DataTable dt)
        {
            string msg = "[Robot] control device - Go Tray Return OK";
            LogManager.Instance.Write(msg, LogOption.File, Tag);

            if (DoneSVCMD(dt, "Y"))
            {
                msg = "[Robot] DoneSVCMD OK";
                LogManager.Instance.Write(msg, LogOption.File, Tag);
            }
            else
            {
                msg = "[Robot] DoneSVCMD Fail!!!";
                LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
            }
        }

        /// <summary>
        /// Updates each row's SEQ with the given done value one at a time and stops at the first
        /// failure, returning false; rows already updated stay updated. With SEQ 4, 5 and 6 and the
        /// update for 5 failing, 4 is done while 5 and 6 stay pending and are fetched again on a
        /// later tick.
        /// </summary>
        private bool DoneSVCMD(DataTable dt, string done)
        {
            try
            {
                foreach (DataRow rowData in dt.Rows)
                {
                    string errMsg = string.Empty;
                    // Util.ToInt converts the SEQ column value; an exception anywhere in the loop
                    // also returns false.
                    if(!DbManager.Instance.DoneSVCMD(Util.ToInt(rowData["SEQ"]), done, out errMsg))
                    {
                        string msg = "[Robot] Update Table SVCMD Fail ===> " + errMsg;
                        LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                return false;
            }
            return true;
        }
    }
}

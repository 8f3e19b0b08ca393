/*
 * Handles tablet requests for serving-robot commands, time-sale lookups, order confirmation and
 * cash payment. Robot requests are not sent to a robot here. They become pending rows in
 * TBO_SVCMD_T, or an abort marks the pending CALL rows done. The time-sale getters compare entry
 * windows with _tickTimes, which the two timer registration methods move forward. A cash request
 * runs ReqPayByCash, then SavePayByCashData, which through GetCashOrderSeq sets the shared
 * cashOrderSeq that the reply reports. A later cash result goes through SendResultOfPayByCash and
 * UpdatePayByCashData. The request handlers answer with a JSON reply object that carries ERROR_CD
 * and turn exceptions into EN999.
 */
using Nice.Com;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.Robot;
using GartaZa.data.model.ToTablet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        #region ==========================TG로봇


        /// <summary>
        /// Turns a tablet robot request into a queue change in TBO_SVCMD_T and returns the
        /// serialized RobotCmd_Res. R100 and R300 queue a command once per table. R200 marks the
        /// table's pending CALL rows done. Before the body is parsed, the request is refused when
        /// robot credentials are blank or the robot service reports no available robot.
        /// </summary>
        private string EnqueueSVCMD(string rData)
        {
            RobotCmd_Res robotRes = new RobotCmd_Res();

            #region 가용로봇 없으면 처리하지 말자
            // The API key and the refresh token must both be non-empty. If either is blank the
            // method returns R5001 before any robot lookup.
            if (AppConfig.RobotEnv.ApiKey.Equals(string.Empty) || AppConfig.RobotEnv.RefreshToken.Equals(string.Empty))
            {
                robotRes.ERROR_CD = "R5001";
                robotRes.ERROR_MSG = "서빙로봇 사용을 위한 필수값 부재";
                return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
            }

            // A null list skips the availability check entirely, and the request goes on to the
            // queueing steps.
            var list = GetRetrieveRobotList();

            if (list != null)
            {
                if (list.resultCode.Equals("0000"))
                {
                    // A 0000 result with zero available robots deletes the queued commands, so
                    // nothing is left waiting. A delete failure is only logged, and R5002 is still
                    // returned.
                    if (GetAvailableRobotList(list.result.list).Count == 0)
                    {
                        if (!DbManager.Instance.DelSVCMD(out string errMsg))
                        {
                            LogManager.Instance.Write("DelSVCMD Error ===> " + errMsg, LogOption.File, LogLevel.Error, this.Tag);
                        }
                        robotRes.ERROR_CD = "R5002";
                        robotRes.ERROR_MSG = "서비스 가능한 로봇 없음";
                        return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                    }
                }

                else
                {
                    // Any result code other than 0000 is answered like "no robot available", but
                    // the queued commands are left in place.
                    robotRes.ERROR_CD = "R5002";
                    robotRes.ERROR_MSG = "서비스 가능한 로봇 없음";
                    return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                }

            }
            #endregion
            // Stays null unless a recognised WORK_CD sets it. The duplicate check below uses it as
            // the CMD value.
            string robotCmd = null; //로봇에 전달할 커맨드

            try
            {

                #region 로봇제어 요청 해석

                // Malformed JSON throws here and is answered as EN999 by the catch. A null result
                // skips to the final serialization, where the reply carries only its default
                // values.
                var _DataModel = Newtonsoft.Json.JsonConvert.DeserializeObject<RobotCmd_Req>(rData);

                if (_DataModel != null)
                {
                    switch (_DataModel.WORK_CD)
                    {
                        // R200 never inserts a row, and every path inside this case returns from
                        // the method.
                        case "R200":
                            {

                                robotRes.WORK_CD = "R201";
                                robotCmd = "CALL_ABORT";


                                var strLog = $"[Robot] InCome ===> Call Abort";
                                LogManager.Instance.Write(strLog, LogOption.File, Tag);

                                // Single quotes in TBL_NO are doubled so the table number stays
                                // inside one SQL string literal. A null TBL_NO interpolates as
                                // empty text, which gives TABLE_CD = ''.
                                string queryForAbort = $@"--기존 대기열에 있는 명령어인지 체크
                                                             SELECT
                                                                    SEQ,
                                            TABLE_CD,
                                            CMD,
                                            INS_DT 
                                                             FROM   
                                                                    TBO_SVCMD_T
                                                             WHERE
                                                                    SHOP_CD = '{AppConfig.Shop.Code}' AND
                                                                    TABLE_CD = '{_DataModel.TBL_NO?.Replace("'", "''")}' AND
                                                                    CMD = 'CALL' AND
                                                                    DONE = 'N' ";

                                // 기존 명령어 조회
                                if (!DbManager.Instance.GetDataTable("", out DataTable dt, out string tmpError, "", "", queryForAbort))
                                {
                                    LogManager.Instance.Write("서빙로봇 커맨드 대기열[TBO_SVCMD_T] 조회 오류!!: " + tmpError, LogOption.File, LogLevel.Error, this.Tag);
                                    robotRes.ERROR_CD = "EN101";
                                    robotRes.ERROR_MSG = tmpError;
                                    return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                                };

                                // All pending CALL rows found for this table go to DoneSVCMD with
                                // "C". E0000 is returned only when that call succeeds.
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    if (DoneSVCMD(dt, "C"))
                                    {
                                        robotRes.ERROR_CD = "E0000";
                                        return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                                    }
                                    else
                                    {
                                        robotRes.ERROR_CD = "EN201";
                                        robotRes.ERROR_MSG = "서빙로봇 커맨드 대기열[TBO_SVCMD_T] 저장 오류 ==> 완료 처리 실패";
                                        return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                                    }
                                }

                                // Reached when no pending CALL exists for the table. The reply is
                                // EN101 with this fixed message, and nothing is changed.
                                robotRes.ERROR_CD = "EN101";
                                robotRes.ERROR_MSG = "이미 서빙로봇이 호출되었습니다.";
                                return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                            }

                        // R300 and R100 only choose the command text. They then continue to the
                        // shared queueing step below.
                        case "R300":
                            {
                                robotRes.WORK_CD = "R301";
                                robotCmd = "GO_TRAY_RETURN";

                                var strLog = $"[Robot] InCome ===> Go Tray Return";
                                LogManager.Instance.Write(strLog, LogOption.File, Tag);
                                break;
                            }

                        case "R100":
                            {
                                robotRes.WORK_CD = "R101";
                                robotCmd = "CALL";

                                var strLog = $"[Robot] InCome ===> Call";
                                LogManager.Instance.Write(strLog, LogOption.File, Tag);

                                break;
                            }

                        // An unknown work code returns at once, with WORK_CD and ERROR_CD left at
                        // their RobotCmd_Res defaults.
                        default:
                            return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);

                    }

                    #region 요청에 대한 처리

                    if(robotCmd == null)
                    {
                        robotRes.ERROR_CD = "EN999";
                        robotRes.ERROR_MSG = "인식할 수 없는 요청값 ===> " + _DataModel.WORK_CD;
                        return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                    }
                    else
                    {
                        
                        // Counts pending rows for the same shop, table and command, so repeated
                        // requests queue only once. For example, a second R100 for table 5 while
                        // its first CALL is still DONE = 'N' finds CNT 1 and inserts nothing.
                        string query = $@"--기존 대기열에 있는 명령어인지 체크
                                                             SELECT 
                                                                    COUNT(*) AS CNT 
                                                             FROM 
                                                                    TBO_SVCMD_T
                                                             WHERE
                                                                    SHOP_CD = '{AppConfig.Shop.Code}' AND
                                                                    TABLE_CD = '{_DataModel.TBL_NO?.Replace("'", "''")}' AND
                                                                    CMD = '{robotCmd}' AND
                                                                    DONE = 'N' ";

                        if (!DbManager.Instance.GetDataTable("", out DataTable dt, out string errMsg, "", "", query))
                        {
                            LogManager.Instance.Write("서빙로봇 커맨드 대기열[TBO_SVCMD_T] 조회 오류!!: " + errMsg, LogOption.File, LogLevel.Error, this.Tag);
                            robotRes.ERROR_CD = "EN101";
                            robotRes.ERROR_MSG = errMsg;
                            return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                        }


                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // CNT is compared as text, so only an exact "0" leads to the insert. A
                            // count of one or more is answered E0000 without writing anything.
                            if (dt.Rows[0]["CNT"].ToString() == "0")
                            {
                                //명령어 없음 저장 진행
                                if (!DbManager.Instance.InsertSVCMD(_DataModel.TBL_NO, robotCmd, out errMsg))
                                {
                                    LogManager.Instance.Write("서빙로봇 커맨드 대기열[TBO_SVCMD_T] 입력 오류!!: " + errMsg, LogOption.File, LogLevel.Error, this.Tag);
                                    robotRes.ERROR_CD = "EN201";
                                    robotRes.ERROR_MSG = errMsg;
                                    return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
                                }
                                robotRes.ERROR_CD = "E0000";
                            }
                            else
                            {
                                //로봇 커맨드 이미 존재 ==> 후행 서버에서 처리 가능하도록 Pass 처리
                                robotRes.ERROR_CD = "E0000";
                            }
                        }
                        else
                        {
                            // On success a COUNT(*) query returns exactly one row. An empty or
                            // null table therefore means the data layer gave nothing usable, and
                            // the reply is EN101.
                            robotRes.ERROR_CD = "EN101";
                            robotRes.ERROR_MSG = "서빙로봇 커맨드 대기열[TBO_SVCMD_T] 조회 오류 ==> Data Null or Data Rows Count 0";
                        }

                    }

                    #endregion

                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from parsing, the database or the queue calls becomes EN999 with
                // the exception text. A WORK_CD that was already chosen stays in the reply.
                robotRes.ERROR_CD = "EN999";
                robotRes.ERROR_MSG = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(robotRes);
        }
        #endregion

        /// <summary>
        /// Returns the DcProcTypeCd of the class-02 time-sale entry for prodCd whose window
        /// contains _tickTimes, or "0" when none matches. Entries are checked in list order, so a
        /// later match overwrites an earlier one. A matching entry with a null code keeps the
        /// previous value.
        /// </summary>
        private string GetTimeSaleDcProcTypeCd(string prodCd)
        {
            string result = "0";
            try
            {
                var timeSaleItems = _timeSaleProdInfos.FindAll(x => x.ProdCd == prodCd && x.ClsTypeCd == "02");

                if (timeSaleItems != null)
                {
                    // _tickTimes is the HHmm boundary set by the timer registration methods. If it
                    // does not parse, curTime is 0, and only windows that start at 0 can match.
                    int.TryParse(_tickTimes, out int curTime);

                    foreach (var item in timeSaleItems)
                    {
                        // The window includes its start and excludes its end. With _tickTimes
                        // "1130", an entry 1100–1200 matches; at "1200" it no longer does. A
                        // non-numeric StartTime or EndTime throws, and the catch returns whatever
                        // was found before that entry.
                        if (curTime >= int.Parse(item.StartTime) && curTime < int.Parse(item.EndTime))
                        if (item.DcProcTypeCd != null) { result = item.DcProcTypeCd; }
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return result;
        }

        /// <summary>
        /// Same window lookup as GetTimeSaleDcProcTypeCd, but it returns DCTypeCd, with "00" when
        /// no class-02 entry is active.
        /// </summary>
        private string GetTimeSaleDcTypeCd(string prodCd)
        {
            string result = "00";
            try
            {
                var timeSaleItems = _timeSaleProdInfos.FindAll(x => x.ProdCd == prodCd && x.ClsTypeCd == "02");

                if (timeSaleItems != null)
                {
                    int.TryParse(_tickTimes, out int curTime);

                    foreach (var item in timeSaleItems)
                    {
                        if (curTime >= int.Parse(item.StartTime) && curTime < int.Parse(item.EndTime))
                            if (item.DCTypeCd != null) { result = item.DCTypeCd; }
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return result;
        }

        /// <summary>
        /// Returns the DCRate of the last active class-02 entry for the product, or 0. There is no
        /// null check on this value, so every matching entry replaces the result.
        /// </summary>
        private double GetTimeSaleDcRate(string prodCd)
        {
            double result = 0;
            try
            {
                var timeSaleItems = _timeSaleProdInfos.FindAll(x => x.ProdCd == prodCd && x.ClsTypeCd == "02");

                if (timeSaleItems != null)
                {
                    int.TryParse(_tickTimes, out int curTime);

                    foreach (var item in timeSaleItems)
                    {
                        if (curTime >= int.Parse(item.StartTime) && curTime < int.Parse(item.EndTime))
                            result = item.DCRate;
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return result;
        }

        /// <summary>
        /// Same lookup as GetTimeSaleDcRate, but for the amount DCAmt. A product with no active
        /// window yields 0.
        /// </summary>
        private double GetTimeSaleDcAmt(string prodCd)
        {
            double result = 0;
            try
            {
                var timeSaleItems = _timeSaleProdInfos.FindAll(x => x.ProdCd == prodCd && x.ClsTypeCd == "02");

                if (timeSaleItems != null)
                {
                    int.TryParse(_tickTimes, out int curTime);

                    foreach (var item in timeSaleItems)
                    {
                        if (curTime >= int.Parse(item.StartTime) && curTime < int.Parse(item.EndTime))
                            result = item.DCAmt;
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return result;
        }

        /// <summary>
        /// Decides availability from class-01 entries. With no entries, the caller's useYn is
        /// returned unchanged. With entries, the result is "Y" as soon as _tickTimes falls inside
        /// one window, and otherwise "N".
        /// </summary>
        private string GetTimeSaleUseYN(string prodCd, string useYn)
        {
            string result = useYn;
            try
            {
                var timeSaleItems = _timeSaleProdInfos.FindAll(x => x.ProdCd == prodCd && x.ClsTypeCd == "01");

                if (timeSaleItems != null)
                {
                    int.TryParse(_tickTimes, out int curTime);

                    foreach (var item in timeSaleItems)
                    {
                        if (curTime >= int.Parse(item.StartTime) && curTime < int.Parse(item.EndTime))
                        {
                            result = "Y";
                            break;
                        }
                        // Each entry that does not match sets "N" before the next entry is
                        // checked. For example, with windows 0900–1000 and 1100–1300, the time
                        // 1130 gives "N" then "Y", while 1030 ends as "N".
                        result = "N";
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return result;
        }

       

        /// <summary>
        /// 재고소진상품 초기화 타이머 추가
        /// </summary>
        /// <param name="hhmm"></param>
        /// <param name="timer"></param>
        public void AddTimerStockMgr(string hhmm, System.Threading.Timer timer)
        {
            // Keeps at most one entry per reset HHmm in _timerStock. A duplicate hhmm is only
            // logged, and the timer passed in is not stored.
            try
            {
                if (this._timerStock != null && this._timerStock.Count >= 0)
                {
                    var timerStock = this._timerStock.Find(x => x.ResetTime == hhmm);

                    // The current clock time becomes an HHmm integer; for example, 14:30 becomes
                    // 1430.
                    int.TryParse(DateTime.Now.ToString("HHmm"), out int curTime);

                    if (timerStock == null)
                    {
                        var objTimer = new nStockTimer
                        {
                            ResetTime = hhmm,
                            _Timer = timer
                        };
                        this._timerStock.Add(objTimer);
                        // If the new reset time has already passed today and is later than
                        // _tickTimes, _tickTimes jumps to it, so the time-sale getters see the
                        // latest boundary reached. For example, at 1430 with _tickTimes "1200",
                        // adding "1400" sets it to "1400", while adding "1500" leaves it
                        // unchanged.
                        if (Nice.Com.Util.ToInt(objTimer.ResetTime) <= curTime && Nice.Com.Util.ToInt(this._tickTimes) < Nice.Com.Util.ToInt(objTimer.ResetTime))
                        {
                            this._tickTimes = objTimer.ResetTime;
                        }

                        var strLog = $"재고수량관리 타이머 추가 ===> 시간 : " + objTimer.ResetTime;
                        LogManager.Instance.Write(strLog, LogOption.File, this.Tag);
                    }
                    else
                    {
                        var strLog = $"이미 등록된 재고수량관리 타이머 ===> 시간 : " + timerStock.ResetTime;
                        LogManager.Instance.Write(strLog, LogOption.File, this.Tag);
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }
        }

        /// <summary>
        /// 시간제상품 타이머 추가
        /// </summary>
        /// <param name="hhmm"></param>
        /// <param name="timer"></param>
        public void AddTimerTimeSale(string hhmm, System.Threading.Timer timer)
        {
            // Same registration as AddTimerStockMgr, but for _timerTimeSale keyed by HHmm. Both
            // lists move the same _tickTimes, so a stock reset time can also move the time-sale
            // boundary.
            try
            {
                if (this._timerTimeSale != null && this._timerTimeSale.Count >= 0)
                {
                    var timerTimeSale = this._timerTimeSale.Find(x => x.HHmm == hhmm);

                    int.TryParse(DateTime.Now.ToString("HHmm"), out int curTime);

                    if (timerTimeSale == null)
                    {
                        var objTimer = new nTimer
                        {
                            HHmm = hhmm,
                            _Timer = timer
                        };
                        this._timerTimeSale.Add(objTimer);
                        // For example, at 0915 with _tickTimes "0800", registering "0900" sets
                        // "0900". Registering "0700" leaves "0800", because 0700 is not later.
                        if (Nice.Com.Util.ToInt(objTimer.HHmm) <= curTime && Nice.Com.Util.ToInt(this._tickTimes) < Nice.Com.Util.ToInt(objTimer.HHmm))
                        {
                            this._tickTimes = objTimer.HHmm;
                        }

                        var strLog = $"시간제상품 타이머 추가 ===> 시간 : " + objTimer.HHmm;
                        LogManager.Instance.Write(strLog, LogOption.File, this.Tag);
                    }
                    else
                    {
                        var strLog = $"이미 등록된 시간제상품 타이머 ===> 시간 : " + timerTimeSale.HHmm;
                        LogManager.Instance.Write(strLog, LogOption.File, this.Tag);
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, this.Tag);
            }
        }

        #region N520

        /// <summary>
        /// Applies an N520 confirmation to one order. It updates the header's CONFIRM_YN and
        /// UPD_DT, then the confirm flags of items and set items. If no step failed, it asks the
        /// master tablet to reload its order list. The reply echoes ORDER_NO and ORDER_SEQ.
        /// </summary>
        private string SetOrderConfirm(string rData)
        {
            // Deserialization runs outside the try, so malformed JSON throws out to the caller
            // instead of becoming EN999.
            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderConfirmInfo_Req>(rData);
            OrderConfirmInfo_Res res = new OrderConfirmInfo_Res();
            try
            {
                // A field counts as present only when DataProvider.GetValue finds a non-empty raw
                // value. Absent fields fall back to "", 0, "N" and the current time in
                // yyyyMMddHHmmss.
                string OrderNo = (DataProvider.GetValue(rData, "ORDER_NO") != "") ? data.ORDER_NO : "";
                int OrderSeq = (DataProvider.GetValue(rData, "ORDER_SEQ") != "") ? data.ORDER_SEQ : 0;
                string ConfirmYN = (DataProvider.GetValue(rData, "CONFIRM_YN") != "") ? data.CONFIRM_YN : "N";
                string UpdDT = (DataProvider.GetValue(rData, "UPD_DT") != "") ? data.UPD_DT : DateTime.Now.ToString("yyyyMMddHHmmss");
                res.ORDER_NO = OrderNo;
                res.ORDER_SEQ = OrderSeq;

                string query = $@"
                                    SELECT *
                                    FROM TBO_ODHDR_T
                                    WHERE ORDER_NO = '{OrderNo?.Replace("'", "''")}' AND ORDER_SEQ = {OrderSeq}";
                if (DbManager.Instance.GetDataTable("", out DataTable dtHDR, out string errMsg, "", "", query))
                {
                    // Exactly one header row must match. Zero or several rows give EN101, and
                    // nothing is written.
                    if (dtHDR.Rows.Count == 1)
                    {
                        // The header is updated only when the request carries a CONFIRM_YN. A
                        // request that only changes items leaves the header as it is.
                        if (!string.IsNullOrEmpty(data.CONFIRM_YN))
                        {
                            dtHDR.Rows[0]["CONFIRM_YN"] = ConfirmYN;
                            dtHDR.Rows[0]["UPD_DT"] = UpdDT;
                            if (!DbManager.Instance.SetDataTable("TBO_ODHDR_T", dtHDR, out string errMsg2, SetDataTableModes.Update, "ORDER_NO", "ORDER_SEQ"))
                            {
                                res.ERROR_CD = "EN201";
                                res.ERROR_MSG = errMsg2;
                            }
                        }
                        // A null ITEM_INFO throws here and is answered EN999. An empty list skips
                        // all item updates.
                        if (data.ITEM_INFO.Count > 0)
                        {
                            DataTable dtOrdDtl = new DataTable();
                            dtOrdDtl.Columns.Add("ORDER_NO", typeof(string));
                            dtOrdDtl.Columns.Add("ORDER_SEQ", typeof(int));
                            dtOrdDtl.Columns.Add("ITEM_SEQ", typeof(int));
                            dtOrdDtl.Columns.Add("CONFIRM_YN", typeof(string));

                            DataTable dtOrdSet = new DataTable();
                            dtOrdSet.Columns.Add("ORDER_NO", typeof(string));
                            dtOrdSet.Columns.Add("ORDER_SEQ", typeof(int));
                            dtOrdSet.Columns.Add("ITEM_SEQ", typeof(int));
                            dtOrdSet.Columns.Add("SET_SEQ", typeof(int));
                            dtOrdSet.Columns.Add("CONFIRM_YN", typeof(string));

                            // Detail rows are collected here and written in one update after the
                            // loop, keyed by ORDER_NO, ORDER_SEQ and ITEM_SEQ. Set rows are
                            // written inside the loop, keyed additionally by SET_SEQ.
                            data.ITEM_INFO.ForEach(item =>
                            {
                                dtOrdDtl.Rows.Add(OrderNo, OrderSeq, item.ITEM_SEQ, item.CONFIRM_YN);

                                item.SETITEM_INFO.ForEach(setitem =>
                                {
                                    dtOrdSet.Rows.Add(OrderNo, OrderSeq, setitem.ITEM_SEQ, setitem.SET_SEQ, setitem.CONFIRM_YN);
                                });
                                // A failed write overwrites ERROR_CD and ERROR_MSG but does not
                                // stop later writes, so the reply shows the last failure.
                                if (!DbManager.Instance.SetDataTable("TBO_ODSET_T", dtOrdSet, out string errMsg2, SetDataTableModes.Update, "ORDER_NO", "ORDER_SEQ", "ITEM_SEQ", "SET_SEQ"))
                                {
                                    res.ERROR_CD = "EN201";
                                    res.ERROR_MSG = errMsg2;
                                }
                            });
                            if (!DbManager.Instance.SetDataTable("TBO_ODDTL_T", dtOrdDtl, out string errMsg3, SetDataTableModes.Update, "ORDER_NO", "ORDER_SEQ", "ITEM_SEQ"))
                            {
                                res.ERROR_CD = "EN201";
                                res.ERROR_MSG = errMsg3;
                            }
                        }
                        // The reload request is sent only if no step above replaced ERROR_CD. Any
                        // failed update therefore means the master tablet is not told to reload.
                        if (res.ERROR_CD == "E0000")
                        {
                            SendToMasterTabletRequestGetOrdList();
                        }
                    }
                    else
                    {
                        res.ERROR_CD = "EN101";
                        res.ERROR_MSG = "N520요청 전문 주문번호/주문순번 오류";
                    }
                }
                else
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = errMsg;
                }
            }
            catch (Exception e)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, this.Tag);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(res);
        }
        #endregion

        #region  N410 / N420 / N340 / N350 현금결제
        /// <summary>
        /// Handles a cash-payment result. It updates the TBO_ODCSH_T row and replies N411. On
        /// success it forwards the same data to the tablet as N420 and raises the paid-by-cash
        /// alarm.
        /// </summary>
        private Newtonsoft.Json.Linq.JObject SendResultOfPayByCash(string data)
        {
            Newtonsoft.Json.Linq.JObject temp = new Newtonsoft.Json.Linq.JObject();
            var _data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultOfCashOrder>(data);
            try
            {
                temp.Add(new Newtonsoft.Json.Linq.JProperty("VERSION", "0010"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("WORK_CD", "N411"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ERROR_CD", "E0000"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ERROR_MSG", ""));

                // When the database update fails, nothing is forwarded and no alarm is raised.
                if (!UpdatePayByCashData(data))
                {
                    temp["ERROR_CD"] = "EN201";
                    temp["ERROR_MSG"] = "현금결제 이력 DB 저장 실패";
                }
                else
                {
                    // Without an agent controller the reply still reports success, but neither the
                    // N420 message nor the alarm is sent.
                    if (_agentController != null)
                    {
                        // WORK_CD is rewritten so the tablet receives N420 instead of the incoming
                        // code.
                        _data.WORK_CD = "N420";
                        _agentController.SendToTablet("N420", Nice.Com.Util.JsonParse(Newtonsoft.Json.JsonConvert.SerializeObject(_data)).ToString());

                        PaidByCashAlarm();
                    }
                }
            }
            catch (Exception e)
            {
                temp["ERROR_CD"] = "EN999";
                temp["ERROR_MSG"] = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, this.Tag);
            }
            return temp;
        }

        /// <summary>
        /// 현금요청 요청
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Newtonsoft.Json.Linq.JObject ReqPayByCash(string data)
        {
            // cashOrderSeq is reset to 1 before SavePayByCashData, which may replace it through
            // GetCashOrderSeq. The reply reads the field only after saving, so the save must run
            // first.
            cashOrderSeq = 1;
            Newtonsoft.Json.Linq.JObject temp = new Newtonsoft.Json.Linq.JObject();
            PayByCash_Res _data = Newtonsoft.Json.JsonConvert.DeserializeObject<PayByCash_Res>(data);
            try
            {
                temp.Add(new Newtonsoft.Json.Linq.JProperty("VERSION", "0010"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("WORK_CD", "N341"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ERROR_CD", "E0000"));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ERROR_MSG", ""));
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ORDER_NO", ""));
                // Stays 1 until the save succeeds. On failure the reply carries ORDER_NO "" and
                // sequence 1.
                temp.Add(new Newtonsoft.Json.Linq.JProperty("ORDER_SEQ", cashOrderSeq));

                if (!SavePayByCashData(data))
                {
                    temp["ERROR_CD"] = "EN201";
                    temp["ERROR_MSG"] = "현금결제 이력 DB 저장 실패";
                }
                else
                {
                    temp["ORDER_NO"] = _data.ORDER_NO;
                    temp["ORDER_SEQ"] = cashOrderSeq;
                    if (_agentController != null)
                    {
                        // The stored request is forwarded to the tablet under WORK_CD N350.
                        _data.WORK_CD = "N350";
                        _agentController.SendToTablet("N350", Nice.Com.Util.JsonParse(Newtonsoft.Json.JsonConvert.SerializeObject(_data)).ToString());

                        if (AppConfig.GetIsUseAgentPopup())
                        {
                            // Builds an N320 service-call message with a single entry for the cash
                            // request popup. The collection initializer on CALL_SVC_LIST adds to
                            // the list object that CallService_Res already holds; it does not
                            // assign a new list.
                            CallService_Res makeData = new CallService_Res()
                            {
                                VERSION = _data.VERSION,
                                WORK_CD = "N320",
                                TBL_NO = _data.TBL_NO,
                                TBL_NM = _data.TBL_NM,
                                CALL_SVC_CNT = 1,
                                ORDER_NO = _data.ORDER_NO,
                                UUID = _data.UUID,
                                CALL_SVC_LIST = { new CallService_Res_ServiceInfo() }
                            };
                            makeData.CALL_SVC_LIST.ForEach(t=>
                            {
                                t.CALL_SVC_CD = "";
                                t.CALL_SVC_NM = "현금결제 요청";
                                // The expected pay amount is carried as an integer in the service
                                // quantity field.
                                t.CALL_SVC_QTY = Nice.Com.Util.ToInt(_data.EXP_PAY_AMT);
                                t.ORDER_NO = _data.ORDER_NO;
                                t.TBL_NO = _data.TBL_NO;
                                t.SHOP_CD = AppConfig.Shop.Code;
                                t.POS_NO = AppConfig.Shop.PosNo;
                                t.INS_DATE = Nice.Com.Util.GetDateNow();
                                t.INS_TIME = Nice.Com.Util.GetTimeNow();
                            });
                            // Serializing and deserializing gives ShowForm a separate object
                            // rebuilt from JSON instead of makeData itself.
                            string temp2 = Newtonsoft.Json.JsonConvert.SerializeObject(makeData);
                            _frmCashCallNotification.ShowForm(Newtonsoft.Json.JsonConvert.DeserializeObject<CallService_Res>(temp2));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                temp["ERROR_CD"] = "EN999";
                temp["ERROR_MSG"] = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, this.Tag);
            }
            return temp;
        }

        /// <summary>
        /// Works out the next cash-request sequence for an order. It is the number of existing
        /// TBO_ODCSH_T rows for ORDER_NO plus one; for example, two stored requests give 3.
        /// </summary>
        private int GetCashOrderSeq(string data)
        {
            ResultOfPayByCash_Res _data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultOfPayByCash_Res>(data);
            int CashOrderSeq = 1;
            try
            {
                string query = $"SELECT * FROM TBO_ODCSH_T WHERE ORDER_NO = '{_data.ORDER_NO?.Replace("'", "''")}'";

                #region 텍스트주문 조회
                if (DbManager.Instance.GetDataTable("", out DataTable dt, out string errMsg, "", "", query))
                {
                    CashOrderSeq = dt.Rows.Count + 1;
                }
                else if (AppConfig.GetPosType().Equals(PosType.OKPOS)) //OK포스
                {
                    // Only when the local query fails and the POS is OKPOS does it ask the POS for
                    // a text order. It then uses the first item's ITEM_ORDER_SEQ plus one, with 0
                    // mapped to 1; for example, 4 gives 5.
                    string Text = CreateTextOrderInfo(data);
                    if (_posController.Request("", Text, out string resResult, out string resMsg))
                    {
                        MetaOrderInfo_Res dataAck = Newtonsoft.Json.JsonConvert.DeserializeObject<MetaOrderInfo_Res>(resResult);
                        if (dataAck != null && dataAck.ERROR_CD == DataErrorCodes.SUCCESS && dataAck?.ITEM_CNT > 0)
                        {
                            int posCashOrderSeq = Nice.Com.Util.ToInt(dataAck.ITEM_INFO.FirstOrDefault().ITEM_ORDER_SEQ);
                            CashOrderSeq = (posCashOrderSeq == 0) ? 1 : posCashOrderSeq + 1;
                        }
                    }
                    else
                    {
                        LogManager.Instance.Write(resMsg, LogOption.File, LogLevel.Error, this.Tag);
                    }
                }
                // In every other case, including a failed POS request or a reply without items,
                // the result is 1. Exceptions also return the value reached so far.
                return CashOrderSeq;
                #endregion
            }
            catch (Exception)
            {
                return CashOrderSeq;
            }
        }

        /// <summary>
        /// Writes a cash request to TBO_ODCSH_T with InsertOrUpdate keyed by ORDER_NO and
        /// ORDER_SEQ. A failed write or an exception is logged, and the method returns false.
        /// </summary>
        private bool SavePayByCashData(string data, bool isUpdatePayStatus = false)
        {
            ResultOfPayByCash_Res _data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultOfPayByCash_Res>(data);
            string InsDate = Nice.Com.Util.GetDateTimeNow();  //INS_DATE
            string UpdDate = Nice.Com.Util.GetDateTimeNow();  //UPD_DATE
            // The default "1" is used as the sequence for POS types other than OKPOS.
            DataColumn OrderSeq = new DataColumn("ORDER_SEQ", typeof(string)) { DefaultValue = "1" };

            try
            {

                // Only new OKPOS requests compute a sequence. Doing so also stores it in
                // cashOrderSeq, which ReqPayByCash then puts in its reply.
                if (AppConfig.GetPosType() == PosType.OKPOS)
                {
                    if (!isUpdatePayStatus)
                    {
                        cashOrderSeq = GetCashOrderSeq(data);
                        OrderSeq.DefaultValue = cashOrderSeq;
                    }
                }
                DataTable pt = Nice.Com.Util.JobjectToDataTable(Nice.Com.Util.JsonParse(Newtonsoft.Json.JsonConvert.SerializeObject(_data)), "");

                if (pt.Columns["VERSION"] != null) { pt.Columns.Remove("VERSION"); }//현금요청 VERSION은 0010이라서...
                if (pt.Columns["WORK_CD"] != null) { pt.Columns.Remove("WORK_CD"); }//현금요청으로 INSERT하면 안됨

                // For new requests, ORDER_SEQ is forced to the chosen value, either by adding the
                // column or by overwriting row 0. Status updates keep the ORDER_SEQ from the
                // payload.
                if (!isUpdatePayStatus)
                {
                    if (pt.Columns["ORDER_SEQ"] == null) { pt.Columns.Add(OrderSeq); }
                    else { pt.Rows[0]["ORDER_SEQ"] = OrderSeq.DefaultValue; }
                }

                // If TBO_ODCSH_T cannot be loaded, every row is stamped with the current time as
                // its insert time.
                if (!DbManager.Instance.GetDataTable("TBO_ODCSH_T", out DataTable dt1, out string tmpError, "", "", ""))
                {
                    for (int i = 0; i < pt.Rows.Count; i++)
                    {
                        pt.Rows[i]["INS_DT"] = InsDate;
                    }
                }
                else
                {
                    for (int i = 0; i < pt.Rows.Count; i++)
                    {
                        // For status updates, the stored row's INS_DT is carried over and UPD_DT
                        // is set, so InsertOrUpdate keeps the original insert time. With no stored
                        // row, the record is stamped as new.
                        if (isUpdatePayStatus)
                        {
                            var row = dt1.Select("ORDER_NO = '" + pt.Rows[i]["ORDER_NO"].ToString() + "'AND ORDER_SEQ = " + pt.Rows[i]["ORDER_SEQ"]?.ToString());

                            if (row != null && row.Length > 0)
                            {
                                pt.Rows[i]["INS_DT"] = row[i]["INS_DT"].ToString();
                                pt.Rows[i]["UPD_DT"] = UpdDate;
                            }
                            else
                            {
                                pt.Rows[i]["INS_DT"] = InsDate;
                            }

                        }

                        else
                        {
                            pt.Rows[i]["INS_DT"] = InsDate;
                        }
                    }
                }

                if (!DbManager.Instance.SetDataTable("TBO_ODCSH_T", pt, out string errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ"))
                {
                    LogManager.Instance.Write(errMsg, LogOption.File, LogLevel.Error, this.Tag);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, this.Tag);
                return false;
            }
        }

        /// <summary>
        /// Updates the existing TBO_ODCSH_T row for ORDER_NO and ORDER_SEQ from a cash result,
        /// dropping VERSION and WORK_CD and stamping UPD_DT. Update mode never creates a new row.
        /// </summary>
        private bool UpdatePayByCashData(string data)
        {
            ResultOfCashOrder _data = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultOfCashOrder>(data);
            string Date = Nice.Com.Util.GetDateTimeNow();  //UPDATE DATE
            try
            {

                DataTable pt = Nice.Com.Util.JobjectToDataTable(Nice.Com.Util.JsonParse(Newtonsoft.Json.JsonConvert.SerializeObject(_data)), "");

                if (pt.Columns["VERSION"] != null) { pt.Columns.Remove("VERSION"); }//현금요청 VERSION은 0010이라서...
                if (pt.Columns["WORK_CD"] != null) { pt.Columns.Remove("WORK_CD"); }//현금요청으로 UPDATE하면 안됨
                if (pt.Columns["UPD_DT"] == null) { pt.Columns.Add("UPD_DT"); }
                // Only row 0 is stamped. A payload that yields no rows throws here, and the method
                // returns false.
                pt.Rows[0]["UPD_DT"] = Date;

                if (!DbManager.Instance.SetDataTable("TBO_ODCSH_T", pt, out string errMsg, SetDataTableModes.Update, "ORDER_NO", "ORDER_SEQ"))
                {
                    LogManager.Instance.Write(errMsg, LogOption.File, LogLevel.Error, this.Tag);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, this.Tag);
                return false;
            }
        }
        #endregion

    }
}

/*
 * Handles agent and tablet requests by building replies that carry VERSION, WORK_CD, ERROR_CD and
 * ERROR_MSG, filling them from the database through DbManager or forwarding messages to tablets
 * through _agentController.SendToTablet. The cash-payment part lists cash orders, confirms cash
 * calls and passes a payment result to one recently seen tablet before saving it. Tablet and theme
 * settings are read and written in TBO_TBLET_T and TBO_THEMA_T, and saved changes are announced to
 * tablets with an N920 alarm. Other handlers cover the POS process check, the robot list, Drive
 * log folders, callbacks and the environment. ERROR_CD is E0000 on success, EN101 when a query
 * fails, EN201 when a save fails and EN999 for exceptions or bad state; most handlers catch
 * exceptions and report them in these fields rather than throwing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nice.Com;
using Nice.Com.http;
using GartaZa.data.model.DataTable;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.Robot;
using GartaZa.data.model.ToTablet;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// Answers with N381. Only when the agent controller exists and ORDER_NO is non-empty does
        /// it send N940 with the order number and UUID, then close the matching cash-call form;
        /// otherwise it still answers E0000 with nothing sent.
        /// </summary>
        private JObject ReqPayByCashConfirm(string data)
        {
            var retObj = new JObject();
            retObj.Add("VERSION", "0010");
            retObj.Add("WORK_CD", "N381");
            retObj.Add("ERROR_CD", "E0000");
            retObj.Add("ERROR_MSG", "");

            var orderNo = DataProvider.GetValue(data, "ORDER_NO");
            var uuid = DataProvider.GetValue(data, "UUID");

            try
            {
                if (_agentController != null)
                {
                    if (!string.IsNullOrEmpty(orderNo))
                    {
                        var jobjN940 = new JObject();
                        jobjN940.Add("VERSION", "0010");
                        jobjN940.Add("WORK_CD", "N940");
                        jobjN940.Add("ORDER_NO", orderNo);
                        jobjN940.Add("UUID", uuid);
                        // No endpoint is passed here, unlike the N370 send in
                        // SetResultOfPayByCash, which targets one tablet's ip:port.
                        _agentController.SendToTablet("N940", jobjN940.ToString());

                        // The UUID is taken back out of the N940 JSON just sent, so the form
                        // closed is keyed by the same UUID. If the send throws, the close is
                        // skipped and EN999 is returned.
                        _frmCashCallNotification.CloseForm(JsonConvert.DeserializeObject<CallServiceConfirm_Res>(jobjN940.ToString()).UUID);
                    }
                }
            }
            catch (Exception ex)
            {
                retObj["ERROR_CD"] = "EN999";
                retObj["ERROR_MSG"] = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            return retObj;
        }
        /// <summary>
        /// Answers with N541 and up to 200 rows from TBO_ODCSH_T joined to active tables (USE_YN =
        /// 'Y'). Rows can be filtered by floor and by either sale date or an insertion-time prefix.
        /// When no rows match, the reply keeps ORDER_CNT 0 and an empty ORDER_LIST.
        /// </summary>
        private JObject GetOrdCashList(string data)
        {
            var retObj = new JObject
            {
                { "VERSION", "0010" },
                { "WORK_CD", "N541" },
                { "ERROR_CD", "E0000" },
                { "ERROR_MSG", "" },
                { "ORDER_CNT", 0 },
                { "ORDER_LIST", new JArray() }
            };

            try
            {
                var model = JsonConvert.DeserializeObject<OrderListByCash_Req>(data);

                // Sale-date mode applies only when INS_DATE is empty and SALE_DATE is set, so
                // INS_DATE wins when both are given.
                var isSaleDateList = false;
                if (string.IsNullOrEmpty(model.INS_DATE) 
                    && !string.IsNullOrEmpty(model.SALE_DATE))
                {
                    isSaleDateList = true;
                }

                var strFloor = string.Empty;
                // A single FLOOR takes precedence, and FLOOR_LIST is then ignored.
                if (!string.IsNullOrWhiteSpace(model.FLOOR)) //단일 FLOOR INFO
                {
                    strFloor += " AND B.FLOOR = '{FLOOR}' ".Replace("{FLOOR}", EscapeSqlValue(model.FLOOR));
                }
                else if (model.FLOOR_LIST.Count > 0) //FLOOR LIST
                {
                    // Empty entries are skipped, so no dangling OR appears. For example, floors
                    // "1", "" and "2" give " AND (  B.FLOOR = '1'  OR  B.FLOOR = '2'  ) ".
                    foreach (var floorItem in model.FLOOR_LIST)
                    {
                        if (!string.IsNullOrEmpty(floorItem.FLOOR))
                        {
                            if (!string.IsNullOrEmpty(strFloor))
                            {
                                strFloor += " OR ";
                            }
                            strFloor += " B.FLOOR = '{FLOOR}' ".Replace("{FLOOR}", EscapeSqlValue(floorItem.FLOOR));
                        }
                    }
                    // If every list entry was empty, no floor condition is added at all.
                    if (!string.IsNullOrEmpty(strFloor)) //FLOOR 검색 조건이 있는 경우
                    {
                        strFloor = " AND ( " + strFloor + " ) ";
                    }
                }

                var text = "SELECT \r\n                                   A.ORDER_NO,\r\n                                   A.ORDER_SEQ,\r\n                                   A.TBL_NO, \r\n                                   B.TBL_NM, \r\n                                   A.EXP_PAY_AMT, \r\n                                   A.PAY_CARD_NO, \r\n                                   A.PAY_STATUS, \r\n                                   A.TABLET_IP, \r\n                                   A.INS_DT,\r\n                                   A.UPD_DT \r\n                               FROM \r\n                                   TBO_ODCSH_T A \r\n                                   INNER JOIN TBO_TABLE_T B \r\n                                       ON A.TBL_NO = B.TBL_NO \r\n                                       AND B.USE_YN = 'Y' ";
                // strFloor follows the ON clause directly, so floor filters join the join
                // condition; for this inner join that drops the same rows a WHERE filter would.
                var query = text + strFloor;
                if (isSaleDateList)
                {
                    // Newest rows come first, and at most 200 are returned.
                    query += " WHERE\r\n                                  SALE_DATE = '{SALE_DATE}'\r\n                              ORDER BY \r\n                                  A.INS_DT DESC LIMIT 200".Replace("{SALE_DATE}", EscapeSqlValue(model.SALE_DATE));
                }
                else
                {
                    // INS_DT is matched as a prefix. If INS_DATE is null, EscapeSqlValue returns
                    // null and Replace with a null value removes the placeholder, leaving LIKE
                    // '%', which matches every non-null INS_DT.
                    query += " WHERE\r\n                                  A.INS_DT LIKE '{INS_DATE}%'\r\n                              ORDER BY \r\n                                  A.INS_DT DESC LIMIT 200".Replace("{INS_DATE}", EscapeSqlValue(model.INS_DATE));
                }

                // On a failed query the error text is returned with EN101, and the empty list is
                // kept.
                if (!DbManager.Instance.GetDataTable(out var dataTable, out var csErrMsg, "", "", query))
                {
                    retObj["ERROR_CD"] = "EN101";
                    retObj["ERROR_MSG"] = csErrMsg;
                    return retObj;
                }
                if (dataTable.Rows.Count < 1)
                {
                    return retObj;
                }

                var jArray = Util.DataTableToJarray(dataTable);
                retObj["ORDER_CNT"] = jArray.Count;
                retObj["ORDER_LIST"] = jArray;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as EN999 with the exception message.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
                retObj["ERROR_CD"] = "EN999";
                retObj["ERROR_MSG"] = ex.Message;
            }
            return retObj;
        }

        /// <summary>
        /// Answers with N361. It forwards the payment result as N370 to the tablet named by
        /// TABLET_IP only if that tablet is in tabletEnqInfoDic and its last enquiry is under a
        /// minute old. It then saves the result with the pay status updated, and raises
        /// PaidByCashAlarm only after a successful save. The request is deserialized before the
        /// try, so malformed input throws to the caller instead of becoming EN999.
        /// </summary>
        private JObject SetResultOfPayByCash(string data)
        {
            var resImpossibleByCash = JsonConvert.DeserializeObject<ResultOfPayByCash_Res>(data);

            var retObj = new JObject();
            retObj.Add("VERSION", "0010");
            retObj.Add("WORK_CD", "N361");
            retObj.Add("ERROR_CD", "E0000");
            retObj.Add("ERROR_MSG", "");

            try
            {
                if (_agentController != null)
                {
                    var jobjN370 = new JObject();
                    // VERSION is copied from the request here, not fixed at "0010" as elsewhere.
                    jobjN370.Add("VERSION", resImpossibleByCash.VERSION);
                    jobjN370.Add("WORK_CD", "N370");
                    jobjN370.Add("ORDER_NO", resImpossibleByCash.ORDER_NO);
                    jobjN370.Add("ORDER_SEQ", resImpossibleByCash.ORDER_SEQ);
                    jobjN370.Add("TBL_NO", resImpossibleByCash.TBL_NO);
                    jobjN370.Add("PAY_STATUS", resImpossibleByCash.PAY_STATUS);

                    string tabletEndPoint = resImpossibleByCash.TABLET_IP;
                    if (!string.IsNullOrEmpty(tabletEndPoint))
                    {
                        if (_agentController.tabletEnqInfoDic.ContainsKey(tabletEndPoint))
                        {
                            //태블릿 최종 STX 수신시간 오차 체크 (2023-07-26 추가)
                            string TabletEnqTime = _agentController.tabletEnqInfoDic[tabletEndPoint].TabletEnqTime;
                            // Formatting and re-parsing truncates the current time to whole
                            // seconds, matching the second resolution of TabletEnqTime.
                            DateTime now = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            // TabletEnqTime must be in yyyyMMddHHmmss form; any other text makes
                            // ParseExact throw, which is reported as EN999.
                            DateTime lastEnqTime = Convert.ToDateTime(DateTime.ParseExact(TabletEnqTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture));
                            TimeSpan diffTime = now - lastEnqTime;
                            int diffDays = diffTime.Days;
                            int diffHours = diffTime.Hours;
                            int diffMinutes = diffTime.Minutes;
                            int diffSeconds = diffTime.Seconds;

                            // Days, Hours and Minutes all being zero means the gap is under one
                            // minute. For example, 45 s gives 0/0/0/45 and is sent, while 75 s
                            // gives Minutes = 1 and is rejected. An enquiry time up to a minute in
                            // the future gives a negative Seconds value and also passes.
                            if (diffDays == 0 && diffHours == 0 && diffMinutes == 0 && diffSeconds < 60)
                            {
                                // The port comes from the dictionary entry, and the request
                                // supplies only the IP.
                                string sEndPoint = tabletEndPoint + ":" + _agentController.tabletEnqInfoDic[tabletEndPoint].TabletPort;
                                _agentController.SendToTablet("N370", jobjN370.ToString(), sEndPoint);

                                // The save runs after the send, so EN201 can be returned even
                                // though the tablet already received N370. If the send throws,
                                // nothing is saved.
                                if (!SavePayByCashData(data, isUpdatePayStatus: true))
                                    {
                                        retObj["ERROR_CD"] = "EN201";
                                        retObj["ERROR_MSG"] = "현금결제 이력 DB 저장 실패";
                                    }
                                    else
                                        PaidByCashAlarm();      //현금수납  포스 알람 --2023-03-22 추가
                            }
                            else
                            {
                                // A stale tablet gets nothing: no N370 is sent and no save is
                                // made.
                                retObj["ERROR_CD"] = "EN999";
                                retObj["ERROR_MSG"] = tabletEndPoint + " 태블릿 최종 연결 시간 60초 경과";
                            }
                        }
                        else
                        {
                            // The IP is not a key in tabletEnqInfoDic.
                            retObj["ERROR_CD"] = "EN999";
                            retObj["ERROR_MSG"] = tabletEndPoint + " 태블릿 연결 실패";
                        }
                    }
                    else
                    {
                        // TABLET_IP was empty in the request.
                        retObj["ERROR_CD"] = "EN999";
                        retObj["ERROR_MSG"] = "N360 요청 전문 태블릿 IP값 오류";
                    }
                }
                else
                {
                    retObj["ERROR_CD"] = "EN999";
                    retObj["ERROR_MSG"] = "Agent 서비스 상태 오류";
                }
            }
            catch (Exception ex)
            {
                // A failure here is logged and reported as EN999 with the exception message.
                retObj["ERROR_CD"] = "EN999";
                retObj["ERROR_MSG"] = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            return retObj;
        }

        /// <summary>
        /// Returns a serialized string rather than a JObject. It sends back the table number and
        /// the shop's general payment type, and adds the time-based payment periods only when
        /// UseTimePayment is "1". For other values no query runs, and TMPAY_COUNT and TMPAY_LIST
        /// stay as the response object initialises them.
        /// </summary>
        private string GetTimePaymentInfo(string rData)
        {
            var res = new TimePaymentInfo_Res();

            try
            {
                var reqData = JsonConvert.DeserializeObject<TimePaymentInfo_Req>(rData);

                res.VERSION = "0010";
                res.WORK_CD = "N391";
                res.ERROR_CD = "E0000";
                res.TBL_NO = reqData.TBL_NO;
                res.GENERAL_PAYMENT_TYPE = AppConfig.ShopEnv.PaymentType;

                if (AppConfig.ShopEnv.UseTimePayment == "1")
                {
                    // B.SHOP_CD and B.USE_YN in WHERE drop rows that have no SCD_TMPAY_T match, so
                    // only matched periods come back. COALESCE turns null columns into '' and
                    // DISTINCT removes repeated periods.
                    string csQry = string.Format(@"SELECT DISTINCT COALESCE(B.WEEK,'') AS WEEK, 
	                                                COALESCE(B.START_TIME,'') AS START_TIME, 
	                                                COALESCE(B.END_TIME,'') AS END_TIME, 
	                                                COALESCE(B.PRE_PAY_TYPE,'') AS PAYMENT_TYPE
                                                 FROM SCD_TMTBL_T A 
	                                                  LEFT OUTER JOIN SCD_TMPAY_T B ON A.WEEK = B.WEEK AND A.SEQ = B.SEQ 
                                                 WHERE A.SHOP_CD ='{0}' AND B.SHOP_CD ='{0}' AND A.TABLE_CD='{1}' AND B.USE_YN='Y'", AppConfig.Shop.Code, EscapeSqlValue(reqData.TBL_NO));

                    if (!DbManager.Instance.GetDataTable("", out var tbl, out var err, "", "", csQry))
                    {
                        res.ERROR_CD = "EN101";
                        res.ERROR_MSG = err;
                    }
                    else
                    {
                        if (tbl.Rows.Count > 0)
                        {
                            res.TMPAY_COUNT = tbl.Rows.Count;
                            // The DataTable is serialized to a JSON array and read back as
                            // TimePaymentInfo items, with fields matched to the column aliases
                            // WEEK, START_TIME, END_TIME and PAYMENT_TYPE by name.
                            res.TMPAY_LIST = JsonConvert.DeserializeObject<List<TimePaymentInfo>>(JsonConvert.SerializeObject(tbl));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = ex.Message;
            }

            // The response is serialized on every path, including errors.
            return JsonConvert.SerializeObject(res);
        }

        /// <summary>
        /// Answers with N561 and the font settings from SCD_FONTM_T for this shop. SHOP_CD is
        /// selected but not copied into the items. When there are no rows, FONT_CNT is never
        /// assigned.
        /// </summary>
        private static JObject GetFontList()
        {
            var res = new FontList_Res();
            res.VERSION = "0010";
            res.WORK_CD = "N561";
            res.ERROR_CD = "E0000";
            res.ERROR_MSG = string.Empty;

            try
            {
                var query = @"SELECT SHOP_CD,
                                        FONT_KIND_CODE,
                                        FONT_SIZE,
                                        FONT_STYLE,
                                        FONT_COLOR,
                                        USE_YN
                                FROM
                                        SCD_FONTM_T
                                WHERE
                                        SHOP_CD = '{SHOP_CD}'".Replace("{SHOP_CD}", AppConfig.Shop.Code);

                if (!DbManager.Instance.GetDataTable("", out var dataTable, out var csErrMsg, "", "", query))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = csErrMsg;
                    // On a failed query it returns early with EN101 and no font items.
                    return Util.JsonParse(JsonConvert.SerializeObject(res));
                }
                if (dataTable.Rows.Count < 1)
                {
                    return Util.JsonParse(JsonConvert.SerializeObject(res));
                }

                foreach (DataRow dr in dataTable.Rows)
                {
                    var fontItem = new FontList_Res_Dt();
                    fontItem.FONT_KIND_CODE = dr["FONT_KIND_CODE"].ToString();
                    fontItem.FONT_SIZE = dr["FONT_SIZE"].ToString();
                    fontItem.FONT_STYLE = dr["FONT_STYLE"].ToString();
                    fontItem.FONT_COLOR = dr["FONT_COLOR"].ToString();
                    fontItem.USE_YN = dr["USE_YN"].ToString();

                    res.FONT_LIST.Add(fontItem);
                }

                // FONT_CNT is set only here, after the loop, so it always equals the number of
                // rows copied.
                res.FONT_CNT = res.FONT_LIST.Count;

            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = ex.Message;
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }

        /// <summary>
        /// Runs only when the POS type is OKPOS. The null check means repeated calls never create a
        /// second timer. Keeping the timer in a field holds a reference to it, and CheckOKProc then
        /// runs on a thread-pool thread.
        /// </summary>
        public void StartCheckProc() //OK POS CHECK PROC 호출 (2023-01-17 추가)
        {
            if (AppConfig.GetPosType().Equals(PosType.OKPOS))
            {
                if (_timerCheckProc == null)
                {
                    //타이머를 통해 CheckOKProc() 를 2분 후 최초 1회 실행 하고 이후에는 3분 단위로 실행
                    _timerCheckProc = new Timer(_ =>
                    {
                        CheckOKProc();
                    }, null, 120000, 180000);
                }
            }
        }

        /// <summary>
        /// Checks for running processes named OKPos and then OKDC. If OKPos is missing, it alerts
        /// and returns without checking OKDC.
        /// </summary>
        private void CheckOKProc()
        {
            string csLogMsg = null;
            Process[] processesOKPOS = Process.GetProcessesByName("OKPos");
            if (processesOKPOS == null || processesOKPOS.Length == 0)
            {
                csLogMsg = "OKPOS 실행여부를 확인해주세요!";
                // A missing process is logged with the default option and also shown through
                // _alertFormManager; a running process is logged to file only.
                LogManager.Instance.Write(csLogMsg, Tag);
                _alertFormManager.ShowForm(csLogMsg);
                return;
            }
            else
            {
                csLogMsg = "OKPOS Running OK...";
                LogManager.Instance.Write(csLogMsg, LogOption.File, Tag);
            }

            Process[] processesOKDC = Process.GetProcessesByName("OKDC");
            if (processesOKDC == null || processesOKDC.Length == 0)
            {
                csLogMsg = "OKDC 실행여부를 확인해주세요!";
                LogManager.Instance.Write(csLogMsg, Tag);
                _alertFormManager.ShowForm(csLogMsg);
            }
            else
            {
                csLogMsg = "OKDC Running OK...";
                LogManager.Instance.Write(csLogMsg, LogOption.File, Tag);
            }
        }

        /// <summary>
        /// Answers with N961. TABLET_LIST is turned into a DataTable, every row gets a TBL_NO
        /// value, and TBO_TBLET_T is updated by TBL_NO. A row with TBL_NO "" is the shop-wide row
        /// that GetTabletInfo reads for DARK_MODE and STORE_CLOSE_FG.
        /// </summary>
        private JObject SetTabletInfo(string data)
        {
            var retObj = new JObject();
            retObj.Add("VERSION", "0010");
            retObj.Add("WORK_CD", "N961");
            retObj.Add("ERROR_CD", "E0000");
            retObj.Add("ERROR_MSG", "");

            try
            {
                DataTable dt = Util.JobjectToDataTable(Util.JsonParse(data), "TABLET_LIST");

                if (dt.Columns["TBL_NO"] == null)
                {
                    // When the list carries no TBL_NO at all, the new column starts as DBNull, and
                    // the loop below sets every row to "", so all rows update the shop-wide row.
                    dt.Columns.Add(new DataColumn("TBL_NO", Type.GetType("System.String")));
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // DBNull.ToString() is "", so null cells are also replaced with "" before they
                    // are used as the update key.
                    if (string.IsNullOrEmpty(dt.Rows[i]["TBL_NO"].ToString()))
                    {
                        dt.Rows[i]["TBL_NO"] = "";
                    }
                }

                if (!DbManager.Instance.SetDataTable("TBO_TBLET_T", dt, out var csErrMsg, SetDataTableModes.Update, new[] { "TBL_NO" }))
                {
                    retObj["ERROR_CD"] = "EN201";
                    retObj["ERROR_MSG"] = csErrMsg;
                }
                else
                {
                    // The N920 alarm with code C goes out only when the saved list includes a
                    // SCREEN_SLEEP column, and only after a successful update.
                    if (dt.Columns.Contains("SCREEN_SLEEP") && dt.Columns["SCREEN_SLEEP"] != null)
                    {
                        var alarmObj = new SendAlarm_Req
                        {
                            ALR_CODE = "C"
                        };
                        var sAlrmRequest = JsonConvert.SerializeObject(alarmObj);
                        _agentController?.SendToTablet("N920", sAlrmRequest);
                    }
                }
            }
            catch (Exception ex)
            {
                retObj["ERROR_CD"] = "EN999";
                retObj["ERROR_MSG"] = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }

            return retObj;
        }

        /// <summary>
        /// SCREEN_SLEEP comes from the requested table's own row and defaults to "N". DARK_MODE and
        /// STORE_CLOSE_FG come from the shop-wide row (TBL_NO '') and default to "N" and "1". The
        /// theme query runs even after the first query fails, and ERROR_CD is never reset to
        /// success, so either failure remains in the reply.
        /// </summary>
        private JObject GetTabletInfo(string data)
        {
            var reqData = new TabletInfo_Req();
            var resData = new TabletInfo_Res();

            try
            {
                reqData = JsonConvert.DeserializeObject<TabletInfo_Req>(data);

                var query = string.Format(@"SELECT 
                                                    TBL_NO, SCREEN_SLEEP, DARK_MODE, STORE_CLOSE_FG
                                            FROM 
                                                    TBO_TBLET_T 
                                            WHERE 
                                                    TBL_NO = '' OR TBL_NO = '{0}'", EscapeSqlValue(reqData.TBL_NO));
                var dtTab = new DataTable();
                if (!DbManager.Instance.GetDataTable("TBO_TBLET_T", out dtTab, out var err, "", "", query))
                {
                    resData.ERROR_CD = "EN101";
                    resData.ERROR_MSG = err;
                }
                else
                {
                    // DataTable.Select literals also escape a quote by doubling it, so
                    // EscapeSqlValue serves this filter as well. If the request's TBL_NO is "",
                    // both selects return the shop-wide row.
                    var dataRow = dtTab.Select("TBL_NO = ''");
                    var tablRow = dtTab.Select("TBL_NO = '" + EscapeSqlValue(reqData.TBL_NO) + "'");
                    resData.TBL_NO = reqData.TBL_NO;
                    // For example, if table 5's row has SCREEN_SLEEP Y and the shop row has
                    // DARK_MODE Y, table 5 gets Y and Y together with the shop row's
                    // STORE_CLOSE_FG.
                    resData.SCREEN_SLEEP = tablRow.Length > 0 ? Util.ToString(tablRow[0]["SCREEN_SLEEP"]) : "N";
                    resData.DARK_MODE = dataRow.Length > 0 ? Util.ToString(dataRow[0]["DARK_MODE"]) : "N";
                    resData.STORE_CLOSE_FG = dataRow.Length > 0 ? Util.ToString(dataRow[0]["STORE_CLOSE_FG"]) : "1";     //0 = 종료,  1 = 주문가능,  2 = 결제가능
                }
                query = string.Format(@"SELECT * FROM TBO_THEMA_T ");
                if (!DbManager.Instance.GetDataTable("TBO_THEMA_T", out var tbl, out err, "", "", query))
                {
                    resData.ERROR_CD = "EN101";
                    resData.ERROR_MSG = err;
                }
                else
                {
                    // Every theme row is returned, not only the one in use.
                    resData.THEMA_LIST = JsonConvert.DeserializeObject<List<Thema_List>>(JsonConvert.SerializeObject(tbl));
                }
            }
            catch (Exception ex)
            {
                resData.ERROR_CD = "EN999";
                resData.ERROR_MSG = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(resData));
        }

        /// <summary>
        /// Saves one theme by THEMA_CD with InsertOrUpdate, then broadcasts an N920 THEMA alarm
        /// carrying the code, name and value. An existing theme keeps its original INS_DT and gets
        /// UPD_DT set to now. A new theme gets INS_DT set to now and an empty UPD_DT.
        /// </summary>
        private JObject SetThemaInfo(string data)
        {
            var reqData = new ChangeThema_Req();
            var resData = new ChangeThema_Res();

            try
            {
                reqData = JsonConvert.DeserializeObject<ChangeThema_Req>(data);

                var query = string.Format(@"SELECT *
                                             FROM TBO_THEMA_T 
                                             WHERE THEMA_CD = '" + EscapeSqlValue(reqData.THEMA_CD) + "'");

                if (!DbManager.Instance.GetDataTable("TBO_THEMA_T", out var dataTable, out var csErrMsg, "", "", query))
                {
                    resData.ERROR_CD = "EN101";
                    resData.ERROR_MSG = csErrMsg;
                    // When the lookup fails, nothing is saved and no alarm is sent.
                    return Util.JsonParse(JsonConvert.SerializeObject(resData));
                }

                var newData = Util.GetDateTimeNow();
                var upData = string.Empty;

                if (dataTable.Rows.Count > 0)
                {
                    newData = dataTable.Rows[0]["INS_DT"].ToString();
                    upData = Util.GetDateTimeNow();
                }

                var modelThema = new List<TBO_THEMA_T>
                {
                    new TBO_THEMA_T
                    {
                        THEMA_CD = reqData.THEMA_CD,
                        THEMA_NM = reqData.THEMA_NM,
                        THEMA_VAL = reqData.THEMA_VAL,
                        INS_DT = newData,
                        UPD_DT = upData
                    }
                };

                if (!DbManager.Instance.SetDataTable("TBO_THEMA_T", modelThema, out csErrMsg, SetDataTableModes.InsertOrUpdate, new[] { "THEMA_CD" }))
                {
                    resData.ERROR_CD = "EN201";
                    resData.ERROR_MSG = csErrMsg;
                }
                else
                {
                    var alarmObj = new SendAlarm_Req
                    {
                        ALR_CODE = "THEMA",
                        ALR_ATTR1 = reqData.THEMA_CD,
                        ALR_ATTR2 = reqData.THEMA_NM,
                        ALR_ATTR3 = reqData.THEMA_VAL
                    };

                    var sAlrmRequest = JsonConvert.SerializeObject(alarmObj);
                    // With no agent controller, the save still succeeds with E0000 but no alarm is
                    // sent.
                    _agentController?.SendToTablet("N920", sAlrmRequest);
                }
            }
            catch (Exception ex)
            {
                resData.ERROR_CD = "EN999";
                resData.ERROR_MSG = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(resData));
        }

        #region RUNITY

        /// <summary>
        /// Requests the first page only (pageIndex 0) of the robot device lite list with a GET. It
        /// returns the deserialized body, or null when the request fails or throws, so callers must
        /// handle null.
        /// </summary>
        private RetrieveDevicesLiteList_Res GetRetrieveRobotList()
        {

            try
            {
                var url = $"robot/b2b/v2.0/device/litelist";
                var rawData = HttpUtil.GetRawQueryString(new NameValueCollection()
                {
                    {"pageIndex","0" }
                });


                // HttpMethod is a property of the shared controller, so it is set here before each
                // Request.
                _robotController.HttpMethod = HttpType.GET;

                LogManager.Instance.Write("[Robot] Retrieve deivces' litelist Url ===> " + url, LogOption.File, Tag);
                LogManager.Instance.Write("[Robot] Retrieve deivces' litelist Body ===> " + rawData, LogOption.File, Tag);

                if (!_robotController.Request(url, rawData, out var sBody, out var csErr))
                {
                    var msg = "[Robot] Retrieve deivces' litelist Fail ===> " + csErr;
                    LogManager.Instance.Write(msg, LogOption.File, LogLevel.Error, Tag);
                    return null;
                }

                return JsonConvert.DeserializeObject<RetrieveDevicesLiteList_Res>(sBody);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return null;
        }


        #endregion

        #region 구글폴더생성

        /// <summary>
        /// Answers with N701 and the ID of a Drive app folder named from the shop code and the
        /// first 8 characters of the current date-time string. On failure DRIVE_FOLDER_ID holds a
        /// failure text instead of an ID.
        /// </summary>
        private JObject SendGoogleFolderID(string data)
        {
            var retObj = new JObject();

            try
            {
                var dateTimeNow = Util.GetDateTimeNow();

                retObj.Add("VERSION", "0010");
                retObj.Add("WORK_CD", "N701");
                retObj.Add("ERROR_CD", "E0000");
                retObj.Add("ERROR_MSG", "");

                //로그 폴더 생성
                var jsonFolderID = Util.DriveCreateAppFolder(AppConfig.Shop.Code, dateTimeNow.Substring(0, 8));
                // Whatever DriveCreateAppFolder returns is passed through unchanged as the folder
                // ID.
                retObj.Add("DRIVE_FOLDER_ID", jsonFolderID);
            }
            catch (Exception ex)
            {
                // The header fields are set again here because an exception in GetDateTimeNow
                // would come before they were added. The indexer adds a missing key or replaces an
                // existing one.
                retObj["VERSION"] = "0010";
                retObj["WORK_CD"] = "N701";
                retObj["ERROR_CD"] = "EN999";
                retObj["ERROR_MSG"] = ex.Message;
                retObj["DRIVE_FOLDER_ID"] = "폴더생성실패";
                LogManager.Instance.Write("앱폴더 생성실패. " + ex.Message, LogOption.Default, LogLevel.Error);
            }

            return retObj;
        }

        /// <summary>
        /// Sends N980 with the target date and Drive folder ID to tablets. It does nothing when the
        /// agent controller is null, and failures are only logged.
        /// </summary>
        public void SendAgentToAppLog(string csFolderID, string csTargetDate)
        {
            try
            {
                if (_agentController != null)
                {
                    JObject retObj = new JObject();
                    retObj.Add("VERSION", "0010");
                    retObj.Add("WORK_CD", "N980");
                    retObj.Add("TARGET_DATE", csTargetDate);
                    retObj.Add("DRIVE_FOLDER_ID", csFolderID);

                    _agentController.SendToTablet("N980", retObj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("앱폴더 생성실패. " + ex.Message, LogOption.Default, LogLevel.Error);
            }
        }

        #endregion


        /// <summary>
        /// 포스 콜백 데이터 전달 (2022.10.02)
        /// </summary>
        /// <param name="posCallbackData">콜백 데이터</param>
        public void SendCallbackData(string callbackCode, string posCallbackData)
        {
            try
            {
                if (_agentController != null)
                {
                    // The callback code and the POS data are sent as plain string fields, so the
                    // data is not parsed or checked here.
                    JObject retObj = new JObject()
                    {
                        { "VERSION", "0010" },
                        { "WORK_CD", "N800" },
                        { "CALLBACK_CD", callbackCode },
                        { "POS_CALLBACK_DATA", posCallbackData }
                    };

                    _agentController.SendToTablet("N800", retObj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("포스 콜백 데이터 전달 실패. " + ex.Message, LogOption.Default, LogLevel.Error);
            }
        }

        /// <summary>
        /// 단말기 환경정보 조회 (N000 → N001): 매장/포스/에이전트 버전과 매장 환경설정(SCD_ENVPS_T) 목록
        /// </summary>
        private JObject GetEnvironment()
        {
            // The header fields come from AppConfig, and AGENT_VER is the six-character form built
            // by SetAgentCurrentVersion.
            JObject res = new JObject
            {
                { "VERSION", "0010" }, { "WORK_CD", "N001" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" },
                { "SHOP_CD", AppConfig.Shop.Code }, { "SHOP_NM", AppConfig.Shop.Name }, { "POS_NO", AppConfig.Shop.PosNo },
                { "POS_TYPE", AppConfig.ShopEnv.PosType }, { "SALE_DATE", AppConfig.Shop.SaleDate }, { "AGENT_VER", SetAgentCurrentVersion() },
                { "ENV_CNT", 0 }, { "ENV_LIST", new JArray() }
            };

            try
            {
                // The shop code is bound as the @SHOP_CD parameter rather than placed into the SQL
                // text. The rows are ordered by ENV_SET_CD.
                string query = "SELECT ENV_SET_CD, ENV_SET_VAL FROM SCD_ENVPS_T WHERE SHOP_CD = @SHOP_CD ORDER BY ENV_SET_CD";
                if (!DbManager.Instance.GetParamDataTable(query, out DataTable dt, out string errMsg, new[] { "SHOP_CD" }, AppConfig.Shop.Code))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = errMsg;
                    return res;
                }

                JArray envList = Util.DataTableToJarray(dt);
                res["ENV_CNT"] = envList.Count;
                res["ENV_LIST"] = envList;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = ex.Message;
            }

            return res;
        }

        private static string SetAgentCurrentVersion()
        {
            var runVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            runVersion = runVersion.Replace(".", "");
            runVersion = runVersion.Substring(0, 3);
            runVersion = "001" + runVersion;

            return runVersion;
        }

        /// <summary>
        /// 태블릿 Ping (2023.02.20)
        /// </summary>
        private bool PingTablet(string tabletIP, string rdata, int maxTrialCnt)
        {
            bool isSuccess = false;
            Ping pingSender = new();
            int timeout = 120;
            byte[] buf = Encoding.ASCII.GetBytes(rdata);
            PingOptions options = new();

            // With DontFragment set, a payload larger than the path MTU fails instead of being
            // split.
            options.DontFragment = true;
            for (int i = 0; i < maxTrialCnt; i++)
            {
                // 상대방 IP와 Timeout, 보내는 데이터, IP 조각 가능여부가 담긴 옵션 값
                PingReply reply = pingSender.Send(IPAddress.Parse(tabletIP), timeout, buf, options);

                // 핑을 성공적으로 보냈을 경우
                if (reply.Status == IPStatus.Success)
                {
                    isSuccess = true;
                    break;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL or DataTable.Select
        /// literal; for example O'Neil becomes O''Neil. Null returns null, and a later Replace with
        /// null then just removes the placeholder.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

    }
}

/*
 * Shop-information handlers for the agent controller: getters read local database tables through
 * DbManager and return JSON replies, and setters deserialize a request, write its rows, then alert
 * the tablet. Every reply carries VERSION, WORK_CD, ERROR_CD and ERROR_MSG, with ERROR_CD E0000
 * for success. The codes used here are EN101 for a failed read, EN201 for a failed write and EN999
 * for a caught exception. Each row written or filtered is tied to AppConfig.Shop.Code. A
 * successful setter sends work code N920 with an ALR_CODE naming the area that changed, so the
 * tablet knows what to reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Nice.Com;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using GartaZa.data.model.DataTable;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.ToTablet;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        #region Ticket 차수 정보 조회

        /// <summary>
        /// Builds the N581 reply with three lists: ticket headers, ticket product rows, and
        /// per-product details, which are attached to the matching product rows as PROD_INFO.
        /// </summary>
        private static JObject GetTicketProdInfo()
        {
            var json = new JObject();
            try
            {
                // The four status keys are added first, so an early return on a failed query still
                // gives a complete reply carrying EN101.
                json.Add("VERSION", "0010");
                json.Add("WORK_CD", "N581");
                json.Add("ERROR_CD", "E0000");
                json.Add("ERROR_MSG", string.Empty);

                // A header with several detail rows appears once per detail row because of the
                // left outer join. A header with no detail row appears once, and COALESCE then
                // takes PROD_CD and USE_YN from the header itself.
                var query1 = string.Format(@"SELECT 
	                                                    A.TK_CD,
	                                                    A.TK_PROD_CD, 
	                                                    COALESCE (B.PROD_CD, A.TK_PROD_CD) AS PROD_CD,
	                                                    A.TK_TIME, 
	                                                    A.CHK_GST_YN, 
	                                                    A.OVER_TIME_FG, 
	                                                    A.ADD_TIME_BASE, 
	                                                    A.ADD_TIME_PROD_CD,
	                                                    COALESCE (B.USE_YN, A.USE_YN) AS USE_YN
                                                  FROM 
                                                        SCD_TKHDR_T A LEFT OUTER JOIN SCD_TKDTL_T B 
	                                                        ON A.SHOP_CD = B.SHOP_CD AND A.TK_CD = B.TK_CD
                                                  WHERE
                                                        A.USE_YN = 'Y'");
                DataTable dt, dt1;
                string errMsg;

                // Each query is checked before the next one runs, so a failure returns without any
                // TICKET_ keys.
                if (!DbManager.Instance.GetDataTable(out dt, out errMsg, "", "", query1))
                {
                    json["ERROR_CD"] = "EN101";
                    json["ERROR_MSG"] = errMsg;
                    return json;
                }

                // Only detail rows with USE_YN 'Y' are selected. These rows become
                // TICKET_PROD_INFO, and the join below relies on their PROD_CD.
                var query2 = string.Format(@"SELECT
                                                        TK_CD, PROD_CD, PROD_KIND_CD, INDEX_NO, USE_YN
                                                FROM
                                                        SCD_TKDTL_T
                                                WHERE
                                                        USE_YN = 'Y'");

                // Gives one row of product data per detail row, with defaults for missing price
                // data: tax type '01', tax rate 10, and prices of 0. The discount columns are
                // fixed constants. The B.USE_YN = 'Y' filter also drops any detail row that has no
                // product master row. SOLD_OUT_YN and HIDE_YN are 'Y' when the master row says
                // 'Y'. Otherwise they come from TBO_SOLDOUT_T, or are 'N' when that table has no
                // row.
                var query3 = string.Format(@"SELECT
                                                        A.PROD_CD,
                                                    	B.PROD_NM,
                                                    	COALESCE (C.TAX_TYPE, '01') AS TAX_TYPE,
                                                    	COALESCE (C.TAX_RATE, 10) AS TAX_RATE,
                                                    	COALESCE(C.SAL_TOT_AMT, 0) AS SALE_UPRC,
                                                    	COALESCE(NULL, '0') AS DC_PROC_TYPE_CD,
                                                    	COALESCE (NULL, '00') AS DC_TYPE_CD,
                                                        COALESCE(NULL, 0) AS DC_RATE, 
                                                        COALESCE(NULL, 0) AS DC_AMT,
                                                    	COALESCE (C.SAL_VAT, 0) AS SALE_VAT,
                                                    	COALESCE(B.KIOSK_IMG_URL, '') AS KIOSK_IMG_URL, 
                                                        COALESCE(B.KIOSK_IMG_FILE_NM, '') AS KIOSK_IMG_FILE_NM, 
                                                        COALESCE(B.PROD_REMARK, '') AS PROD_REMARK,
                                                        COALESCE(C.SVC_GB, '') AS SVC_GB,
                                                        COALESCE(B.TO_ORD_MIN_QTY, 1) AS TO_ORD_MIN_QTY,
                                                        COALESCE(B.TO_ORD_UNIT_QTY, 1) AS TO_ORD_UNIT_QTY,
                                                        COALESCE(E.GUIDE_MSG_YN, 'N') AS GUIDE_MSG_YN,
                                                        CASE 
                                                            WHEN B.SOLD_OUT_YN = 'Y' THEN B.SOLD_OUT_YN
                                                            ELSE COALESCE(D.SOLD_OUT_YN, 'N')
                                                        END AS SOLD_OUT_YN,
                                                        CASE 
                                                            WHEN B.HIDE_YN = 'Y' THEN B.HIDE_YN
                                                            ELSE COALESCE(D.HIDE_YN, 'N')
                                                        END AS HIDE_YN,
                                                        COALESCE(A.UPD_DT, '') AS UPD_DT
                                                    FROM
                                                    	SCD_TKDTL_T A LEFT JOIN 
                                                    	SCD_PRODM_T B ON A.PROD_CD = B.PROD_CD LEFT OUTER JOIN
                                                    	TBO_PRODM_T C ON A.PROD_CD = C.PROD_CD LEFT OUTER JOIN
                                                    	TBO_SOLDOUT_T D ON  A.PROD_CD = D.PROD_CD LEFT OUTER JOIN
                                                    	TBO_GUIDEMSG_T E ON A.PROD_CD = E.PROD_CD
                                                    WHERE
                                                    	A.USE_YN = 'Y' AND B.USE_YN = 'Y'");

                // Runs the detail query (query2) before the product query (query3), even though
                // query3 is built first.
                if (!DbManager.Instance.GetDataTable(out dt1, out errMsg, "", "", query2))
                {
                    json["ERROR_CD"] = "EN101";
                    json["ERROR_MSG"] = errMsg;
                    return json;
                }

                // dt2 holds the product rows from query3 that are matched to ticket products
                // below.
                if (!DbManager.Instance.GetDataTable("SCD_PRODM_T", out var dt2, out errMsg, "", "", query3))
                {
                    json["ERROR_CD"] = "EN101";
                    json["ERROR_MSG"] = errMsg;
                    return json;
                }

                // TICKET_CNT counts joined rows, not distinct tickets, so a ticket with three
                // detail rows counts three.
                json.Add("TICKET_CNT", dt.Rows.Count);
                json.Add("TICKET_INFO", Util.DataTableToJarray(dt));
                // jarray is built from dt1, so jarray[i] and dt1.Rows[i] describe the same row.
                // The loop below depends on this.
                var jarray = Util.DataTableToJarray(dt1);
                var jarray1 = Util.DataTableToJarray(dt2);

                json.Add("TICKET_PROD_CNT", dt1.Rows.Count);
                json.Add("TICKET_PROD_INFO", jarray);

                // Compares every ticket product with every product row. For 4 ticket products and
                // 10 product rows, that is 40 checks. When several product rows share a PROD_CD,
                // the last match becomes PROD_INFO. A product with no match gets no PROD_INFO key.
                if (jarray.Count > 0)
                {
                    for (int i = 0; i < jarray.Count; i++)
                    {
                        // Reads the code from the DataTable row instead of the JSON element. Both
                        // hold the same value because of the index alignment.
                        var prodCd = Util.ToString(dt1.Rows[i]["PROD_CD"]);
                        for (int l = 0; l < jarray1.Count; l++)
                        {
                            // The match is an exact string comparison of PROD_CD after
                            // Util.ToString.
                            if (Util.ToString(jarray1[l]["PROD_CD"]) == prodCd)
                            {
                                jarray[i]["PROD_INFO"] = jarray1[l];
                            }

                            json["TICKET_PROD_INFO"] = jarray;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only logs the exception and sets no error code, so the reply holds whatever keys
                // had been added before the exception.
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
            }

            return json;
        }
        #endregion

        #region BGImage 요청

        /// <summary>
        /// Builds the N621 reply with the shop's background image from SCD_BGIMG_T. Only the first
        /// active row is used.
        /// </summary>
        private static JObject GetBGImage()
        {
            var obj = new JObject();
            var resObj = new BGImg_Res();
            // The status fields are set before the try, so the early returns and the catch all
            // serialize a fully populated object.
            resObj.VERSION = "0010";
            resObj.WORK_CD = "N621";
            resObj.ERROR_CD = "E0000";
            resObj.ERROR_MSG = string.Empty;

            try
            {
                // Single quotes in the shop code are doubled so that the value stays inside the
                // SQL string literal. A null code becomes an empty string.
                var query = @"SELECT SHOP_CD,
                                        IMG_FILE_URL,
                                        IMG_FILE_NAME,
                                        USE_YN
                                FROM
                                        SCD_BGIMG_T
                                WHERE
                                        SHOP_CD = '{SHOP_CD}' AND 
                                        USE_YN = 'Y' ".Replace("{SHOP_CD}", (AppConfig.Shop.Code ?? "").Replace("'", "''"));

                // On a failed read the serialized reply returns at once with EN101 and the message
                // DbManager reported.
                if (!DbManager.Instance.GetDataTable("", out var dt, out var errorCode, "", "", query))
                {
                    resObj.ERROR_CD = "EN101";
                    resObj.ERROR_MSG = errorCode;
                    obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
                    return obj;
                }
                // No active image is still a success: the reply keeps E0000 and has empty image
                // fields.
                if (dt.Rows.Count < 1)
                {
                    obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
                    return obj;
                }
                var ipAddress = Util.GetLocalIPAddress();
                var fileName = Util.ToString(dt.Rows[0]["IMG_FILE_NAME"]);
                if (fileName != "")
                {
                    dt.Rows[0]["IMG_FILE_URL"] = $"http://{ipAddress}:{AppConfig.Network.AgentAdvPort}/{fileName}";
                }
          
                // The URL is read back from the row after the rewrite above, so the reply gets the
                // rewritten URL whenever one was built.
                resObj.IMG_FILE_URL = Util.ToString(dt.Rows[0]["IMG_FILE_URL"]);
                resObj.IMG_FILE_NAME = Util.ToString(dt.Rows[0]["IMG_FILE_NAME"]);
            }
            catch (Exception e)
            {
                // EN999 with the exception text replaces any earlier status. The reply is still
                // serialized after the catch.
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                resObj.ERROR_CD = "EN999";
                resObj.ERROR_MSG = e.Message;
            }
            obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
            return obj;
        }
        #endregion

        #region 로고정보 조회

        /// <summary>
        /// Looks up the shop's logo file name in SCD_SHOPM_T and turns it into a URL served from
        /// this machine.
        /// </summary>
        private static JObject GetLogoInfo()
        {
            var req = new LogoInfo_Req();
            var res = new LogoInfo_Res();
            try
            {
                // The shop code is escaped the same way as in the other queries: quotes are
                // doubled and null becomes an empty string.
                var query = @"SELECT LOGO_FILE_URL, LOGO_FILE_NAME
                               FROM SCD_SHOPM_T
                               WHERE SHOP_CD = '" + (AppConfig.Shop.Code ?? "").Replace("'", "''") + "'";

                if (!DbManager.Instance.GetDataTable(out var dt, out var errMsg, "", "", query))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = errMsg;
                }
                else
                {
                    // With no shop row, IMG_NM and IMG_URL keep their defaults and the status is
                    // unchanged.
                    if (dt.Rows.Count > 0)
                    {
                        var ipAddress = Util.GetLocalIPAddress();
                        var fileName = Util.ToString(dt.Rows[0]["LOGO_FILE_NAME"]).Trim();
                        res.IMG_NM = fileName;
                        // The URL is built even when the trimmed name is empty, and then ends in
                        // "/" after the port.
                        res.IMG_URL = $"http://{ipAddress}:{AppConfig.Network.AgentAdvPort}/{fileName}";
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
            }
            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }
        #endregion

        #region 공지사항

        /// <summary>
        /// Saves the notice settings, messages and target tables sent by the tablet, then raises a
        /// NOTICE alarm when all three writes succeed.
        /// </summary>
        private JObject SetNoticeInfo(string data)
        {
            var req = new ChangeNoticeInfo_Req();
            var res = new ChangeNoticeInfo_Res();

            try
            {
                // A malformed request, or a null NTC_MSG_LIST or TABLE_LIST, throws here or in the
                // loops below and is reported as EN999.
                req = JsonConvert.DeserializeObject<ChangeNoticeInfo_Req>(data);
                // One timestamp is shared by every row written in this call, so all three tables
                // get the same INS_DT.
                var insDt = Util.GetDateTimeNow();

                var tboNoticeList = new List<TBO_NOTICE_T>()
                {
                    new TBO_NOTICE_T()
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        OPTION = req.OPTION,
                        DELAY_TIME = req.DELAY_TIME,
                        USE_YN = req.USE_YN,
                        INS_DT = insDt
                    }
                };

                var tboNticMsgList = new List<TBO_NOTICE_MSG_T>();
                // The rows keep the NTC_SEQ sent in the request, which GetNoticeInfo later returns
                // as-is. The code does not renumber them.
                foreach (var msg in req.NTC_MSG_LIST)
                {
                    tboNticMsgList.Add(new TBO_NOTICE_MSG_T()
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        SEQ = msg.NTC_SEQ,
                        MSG = msg.NTC_MSG,
                        INS_DT = insDt
                    });
                }

                var tboNticTableList = new List<TBO_NOTICE_TABLE_T>();
                // An empty TABLE_LIST gives an empty list, which is still passed to SetDataTable
                // below.
                foreach (var table in req.TABLE_LIST)
                {
                    tboNticTableList.Add(new TBO_NOTICE_TABLE_T()
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        TBL_NO = table.TBL_NO,
                        INS_DT = insDt
                    });
                }

                // Each of the three writes uses mode DeleteAndInsert with no key columns. Each
                // write runs even when an earlier one failed, so the reply keeps the last
                // failure's message.
                if (!DbManager.Instance.SetDataTable("TBO_NOTICE_T", tboNoticeList, out var errMsg, SetDataTableModes.DeleteAndInsert, null))
                {
                    res.ERROR_CD = "EN201";
                    res.ERROR_MSG = errMsg;
                }
                // A failure here leaves TBO_NOTICE_T already written by the previous call. Nothing
                // here rolls that write back.
                if (!DbManager.Instance.SetDataTable("TBO_NOTICE_MSG_T", tboNticMsgList, out errMsg, SetDataTableModes.DeleteAndInsert, null))
                {
                    res.ERROR_CD = "EN201";
                    res.ERROR_MSG = errMsg;
                }

                if (!DbManager.Instance.SetDataTable("TBO_NOTICE_TABLE_T", tboNticTableList, out errMsg, SetDataTableModes.DeleteAndInsert, null))
                {
                    res.ERROR_CD = "EN201";
                    res.ERROR_MSG = errMsg;
                }

                // The alarm is sent only while ERROR_CD is still E0000, meaning none of the three
                // writes replaced it. _agentController may be null, and then no alarm is sent.
                if (res.ERROR_CD == "E0000")
                {
                    var jsonAlarm = JsonConvert.SerializeObject(new SendAlarm_Req { ALR_CODE = "NOTICE" });
                    _agentController?.SendToTablet("N920", jsonAlarm);
                }
            }
            catch (Exception e)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }

        /// <summary>
        /// Reads the notice settings, then the messages, then the target tables. Each later read
        /// runs only while the status is still E0000.
        /// </summary>
        private static JObject GetNoticeInfo()
        {
            var req = new GetNoticeInfo_Req();
            var res = new GetNoticeInfo_Res();

            try
            {      
                if (!DbManager.Instance.GetDataTable("TBO_NOTICE_T", out var dtNotice, out var errMsg, "", "", ""))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = errMsg;
                }
                else
                {
                    // If TBO_NOTICE_T holds several rows, the last row's OPTION, USE_YN and
                    // DELAY_TIME are returned. With no rows, the reply's defaults stay.
                    foreach (DataRow dr in dtNotice.Rows)
                    {
                        res.OPTION = Util.ToString(dr["OPTION"]);
                        res.USE_YN = Util.ToString(dr["USE_YN"]);
                        res.DELAY_TIME = Util.ToInt(dr["DELAY_TIME"]);
                    }
                }

                // Once the first read fails, the message and table lists are not read and keep
                // their defaults.
                if (res.ERROR_CD == "E0000")
                {
                    if (!DbManager.Instance.GetDataTable("TBO_NOTICE_MSG_T", out var dtNoticeMsg, out errMsg, "", "", ""))
                    {
                        res.ERROR_CD = "EN101";
                        res.ERROR_MSG = errMsg;
                    }
                    else
                    {
                        res.NTC_MSG_CNT = dtNoticeMsg.Rows.Count;
                        foreach (DataRow dr in dtNoticeMsg.Rows)
                        {
                            res.NTC_MSG_LIST.Add(new GetNoticeInfo_Res.NoticeMsg { NTC_SEQ = Util.ToInt(dr["SEQ"]), NTC_MSG = Util.ToString(dr["MSG"]) });
                        }
                    }
                }

                // NTC_MSG_CNT and TABLE_LIST_CNT come from the row counts, so they always match
                // the lengths of the lists filled beside them.
                if (res.ERROR_CD == "E0000")
                {
                    if (!DbManager.Instance.GetDataTable("TBO_NOTICE_TABLE_T", out var dtNoticeTable, out errMsg, "", "", ""))
                    {
                        res.ERROR_CD = "EN101";
                        res.ERROR_MSG = errMsg;
                    }
                    else
                    {
                        res.TABLE_LIST_CNT = dtNoticeTable.Rows.Count;
                        foreach (DataRow dr in dtNoticeTable.Rows)
                        {
                            res.TABLE_LIST.Add(new GetNoticeInfo_Res.Table { TBL_NO = Util.ToString(dr["TBL_NO"]) });
                        }
                    }    
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }
        

        #endregion

        #region 휴무정보

        /// <summary>
        /// Stores closing (holiday) settings as one row per CLOSE_LIST entry plus one detail row
        /// per week entry, then raises a CLOSING alarm.
        /// </summary>
        private JObject SetClosingInfo(string data)
        {
            var req = new ChangeClosingInfo_Req();
            var res = new ChangeClosingInfo_Res();

            try
            {
                // isSend stays false when the request has no closing entries. Then nothing is
                // written and no alarm is sent, yet the reply still reports success.
                var isSend = false;

                req = JsonConvert.DeserializeObject<ChangeClosingInfo_Req>(data);
                var insDt = Util.GetDateTimeNow();

                var tboCloseList = new List<TBO_CLOSE_T>(); //휴무정보
                var tboCloseDtlList = new List<TBO_CLOSE_DTL_T>(); //휴무정보상세 

                // Each detail row copies its parent's TYPE_CD, which is how GetClosingInfo groups
                // weeks back under their entry. For example, one entry with TYPE_CD "1" and two
                // weeks gives one TBO_CLOSE_T row and two detail rows, both with TYPE_CD "1".
                foreach (var close in req.CLOSE_LIST)
                {
                    tboCloseList.Add(new TBO_CLOSE_T()
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        TYPE_CD = close.TYPE_CD,
                        ONOFF = close.ONOFF,
                        CLOSE_TYPE_CD = close.CLOSE_TYPE_CD,
                        TOUCH_OPTION = close.TOUCH_OPTION,
                        INS_DT = insDt
                    });
                    // A null WEEK_LIST or CLOSE_LIST throws and is reported as EN999 before
                    // anything is written.
                    foreach (var week in close.WEEK_LIST)
                    {
                        tboCloseDtlList.Add(new TBO_CLOSE_DTL_T()
                        {
                            SHOP_CD = AppConfig.Shop.Code,
                            TYPE_CD = close.TYPE_CD,
                            WEEK = week.WEEK,
                            START_TIME = week.START_TIME,
                            END_TIME = week.END_TIME,
                            SHOW_TIME = week.SHOW_TIME,
                            INS_DT = insDt
                        });
                    }
                }

                // Writes in mode InsertOrUpdate keyed on SHOP_CD and TYPE_CD, so entries not in
                // the request are not removed by this call.
                if (tboCloseList.Count > 0)
                {
                    isSend = true;
                    if (!DbManager.Instance.SetDataTable("TBO_CLOSE_T", tboCloseList, out var errMsg, SetDataTableModes.InsertOrUpdate, new[] { "SHOP_CD", "TYPE_CD" }))
                    {
                        res.ERROR_CD = "EN201";
                        res.ERROR_MSG = errMsg;
                    }
                }

                if (tboCloseDtlList.Count > 0)
                {
                    isSend = true;
                    // Details are keyed on SHOP_CD, TYPE_CD and WEEK, so each day of a closing
                    // type maps to one row. This write runs even when the header write failed.
                    if (!DbManager.Instance.SetDataTable("TBO_CLOSE_DTL_T", tboCloseDtlList, out var errMsg, SetDataTableModes.InsertOrUpdate, new[] { "SHOP_CD", "TYPE_CD", "WEEK" }))
                    {
                        res.ERROR_CD = "EN201";
                        res.ERROR_MSG = errMsg;
                    }
                }

                // Needs both conditions: at least one list was written, and neither write replaced
                // E0000.
                if (isSend && res.ERROR_CD == "E0000")
                {
                    var jsonAlarm = JsonConvert.SerializeObject(new SendAlarm_Req { ALR_CODE = "CLOSING" });
                    _agentController?.SendToTablet("N920", jsonAlarm);
                }
            }
            catch (Exception e)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }

        /// <summary>
        /// Rebuilds the nested closing structure by attaching each closing entry's week rows,
        /// matched on TYPE_CD.
        /// </summary>
        private static JObject GetClosingInfo()
        {
            var req = new GetClosingInfo_Req();
            var res = new GetClosingInfo_Res();

            try
            {
                // Both tables are read before the status is checked, so a failure in the second
                // read overwrites the first read's message.
                if (!DbManager.Instance.GetDataTable("TBO_CLOSE_T", out var dtClose, out var errMsg, "", "", ""))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = errMsg;
                }

                if (!DbManager.Instance.GetDataTable("TBO_CLOSE_DTL_T", out var dtCloseDtl, out errMsg, "", "", ""))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = errMsg;
                }

                // Lists are built only when both reads succeeded. Otherwise CLOSE_LIST stays as
                // constructed.
                if (res.ERROR_CD == "E0000")
                {
                    foreach (DataRow dr in dtClose.Rows)
                    {
                        res.CLOSE_LIST.Add(new GetClosingInfo_Res.Close
                        {
                            TYPE_CD = Util.ToString(dr["TYPE_CD"]),
                            ONOFF = Util.ToString(dr["ONOFF"]),
                            CLOSE_TYPE_CD = Util.ToString(dr["CLOSE_TYPE_CD"]),
                            TOUCH_OPTION = Util.ToString(dr["TOUCH_OPTION"])
                        });
                        // DataTable.Select filters the detail rows already in memory by this
                        // entry's TYPE_CD. The value is inserted between quotes as it is.
                        var rows = dtCloseDtl.Select("[TYPE_CD] = '" + dr["TYPE_CD"] + "'");
                        foreach (var dr1 in rows)
                        {
                            // Last() is the Close added just above, so every matched week goes
                            // under the right entry.
                            res.CLOSE_LIST.Last().WEEK_LIST.Add(new GetClosingInfo_Res.Close.Week
                            {
                                WEEK = Util.ToString(dr1["WEEK"]),
                                START_TIME = Util.ToString(dr1["START_TIME"]),
                                END_TIME = Util.ToString(dr1["END_TIME"]),
                                SHOW_TIME = Util.ToString(dr1["SHOW_TIME"])
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }

        #endregion

        #region 예약정보
        /// <summary>
        /// Builds the N681 reply listing the reservations stored for this shop in TBO_RESERV_T.
        /// </summary>
        private static JObject GetReservInfo()
        {
            var obj = new JObject();
            var resObj = new GetReservInfo_Res();
            resObj.VERSION = "0010";
            resObj.WORK_CD = "N681";
            resObj.ERROR_CD = "E0000";
            resObj.ERROR_MSG = string.Empty;

            try
            {
                // The shop code is escaped the same way as in the other queries before it is
                // placed in the literal.
                var query = @"SELECT   RSV_PK,
                                        SHOP_CD,
                                        TBL_NO,
                                        TBL_NM,
                                        RSV_TM,
                                        CUS_NM,
                                        SCR_TM,
                                        RSV_OP,
                                        EAB_FG
                                FROM
                                        TBO_RESERV_T
                                WHERE
                                        SHOP_CD = '{SHOP_CD}'".Replace("{SHOP_CD}", (AppConfig.Shop.Code ?? "").Replace("'", "''"));

                if (!DbManager.Instance.GetDataTable("", out var dt, out var errorCode, "", "", query))
                {
                    resObj.ERROR_CD = "EN101";
                    resObj.ERROR_MSG = errorCode;
                    obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
                    return obj;
                }

                // With no rows the reply returns early, so RSV_CNT keeps its default and RSV_LIST
                // is not touched.
                if (dt.Rows.Count < 1)
                {
                    obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
                    return obj;
                }

                // ToString on a DBNull column yields an empty string, so NULL values come back as
                // "" instead of failing.
                foreach (DataRow dr in dt.Rows)
                {
                    RSV rsv = new RSV();
                    rsv.RSV_PK = dr["RSV_PK"].ToString();
                    rsv.TBL_NO = dr["TBL_NO"].ToString();
                    rsv.TBL_NM = dr["TBL_NM"].ToString();
                    rsv.RSV_TM = dr["RSV_TM"].ToString();
                    rsv.CUS_NM = dr["CUS_NM"].ToString();
                    rsv.SCR_TM = dr["SCR_TM"].ToString();
                    rsv.RSV_OP = dr["RSV_OP"].ToString();
                    rsv.EAB_FG = dr["EAB_FG"].ToString();
                    resObj.RSV_LIST.Add(rsv);
                }
                // The count is taken from the built list, so it matches the list returned.
                resObj.RSV_CNT = resObj.RSV_LIST.Count;
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                resObj.ERROR_CD = "EN999";
                resObj.ERROR_MSG = e.Message;
            }
            obj = Util.JsonParse(JsonConvert.SerializeObject(resObj));
            return obj;
        }
        /// <summary>
        /// Replaces the stored reservations with the request's RSV_LIST in one DeleteAndInsert
        /// call, then raises a RESERV alarm.
        /// </summary>
        private JObject SetReservInfo(string data)
        {
            var req = new ChangeReservInfo_Req();
            var res = new ChangeReservInfo_Res();

            try
            {
                req = JsonConvert.DeserializeObject<ChangeReservInfo_Req>(data);
                var iNSDT = Util.GetDateTimeNow();

                var tboReserveList = new List<TBO_RESERV_T>();
                // Every field, including RSV_PK, is copied from the request unchanged. Only
                // SHOP_CD and INS_DT are filled in here.
                foreach (var msg in req.RSV_LIST)
                {
                    tboReserveList.Add(new TBO_RESERV_T()
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        TBL_NO = msg.TBL_NO,
                        TBL_NM = msg.TBL_NM,
                        RSV_TM = msg.RSV_TM,
                        CUS_NM = msg.CUS_NM,
                        SCR_TM = msg.SCR_TM,
                        RSV_OP = msg.RSV_OP,
                        EAB_FG = msg.EAB_FG,
                        RSV_PK = msg.RSV_PK,
                        INS_DT = iNSDT
                    });
                }

                // An empty RSV_LIST is still written, with the same mode used by the notice
                // setter.
                if (!DbManager.Instance.SetDataTable("TBO_RESERV_T", tboReserveList, out var errMsg, SetDataTableModes.DeleteAndInsert, null))
                {
                    res.ERROR_CD = "EN201";
                    res.ERROR_MSG = errMsg;
                }

                // The alarm is sent only when the write left ERROR_CD at E0000.
                if (res.ERROR_CD == "E0000")
                {
                    var jsonAlarm = JsonConvert.SerializeObject(new SendAlarm_Req { ALR_CODE = "RESERV" });
                    _agentController?.SendToTablet("N920", jsonAlarm);
                }
            }
            catch (Exception e)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }
        #endregion

        #region 재고 설정 환경정보

        /// <summary>
        /// Turns the key/value rows of TBO_STOCK_T into the three stock settings of the reply.
        /// </summary>
        private JObject GetStockEnvInfo()
        {
            var obj = new JObject();
            var resObj = new GetStockEnvInfo_Res();

            try
            {
                // The query has no shop filter, so every stored setting row is read.
                var query = @"SELECT ENV_SET_CD, ENV_SET_VAL FROM TBO_STOCK_T";

                if (!DbManager.Instance.GetDataTable(out var dt, out var errMsg, "", "", query))
                {
                    resObj.ERROR_CD = "EN101";
                    resObj.ERROR_MSG = errMsg;
                }
                else
                {
                    var dictionaryFromList = new Dictionary<string, string>();
                    // Rows are gathered by ENV_SET_CD, and a later row with the same code
                    // overwrites an earlier one.
                    foreach (var item in Util.DataTableToJarray(dt))
                    {
                        dictionaryFromList[item["ENV_SET_CD"].ToString()] = item["ENV_SET_VAL"].ToString();
                    }
                    if (dictionaryFromList != null)
                    {
                        // Only INIT_TYPE, RESET_TIME and CUR_QTY_DISP_YN are copied. Any other
                        // code is ignored, and a setting with no row keeps the reply's default.
                        foreach (var KeyValue in dictionaryFromList)
                        {
                            if (KeyValue.Key == "INIT_TYPE")
                            {
                                resObj.INIT_TYPE = KeyValue.Value;
                            }
                            else if (KeyValue.Key == "RESET_TIME")
                            {
                                resObj.RESET_TIME = KeyValue.Value;
                            }
                            else if (KeyValue.Key == "CUR_QTY_DISP_YN")
                            {
                                resObj.CUR_QTY_DISP_YN = KeyValue.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                resObj.ERROR_CD = "EN999";
                resObj.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(resObj));
        }

        /// <summary>
        /// 재고관리 설정 변경 (N730 → N731): 받은 항목만 TBO_STOCK_T 에 저장하고, 초기화 타이머 재설정 후 태블릿 갱신
        /// </summary>
        private JObject SetStockEnvInfo(string data)
        {
            var resObj = new ChangeStockEnvInfo_Res();

            try
            {
                var req = JsonConvert.DeserializeObject<ChangeStockEnvInfo_Req>(data);
                // A field left null in the request is filtered out below, so only the settings
                // actually sent are updated. For example, a request with only RESET_TIME updates
                // one row.
                var envVals = new Dictionary<string, string> { { "INIT_TYPE", req.INIT_TYPE }, { "RESET_TIME", req.RESET_TIME }, { "CUR_QTY_DISP_YN", req.CUR_QTY_DISP_YN } };
                // Each key is written in turn and the method returns at the first failure. Keys
                // written before it stay changed, and the timer reset and product refresh are
                // skipped.
                foreach (var envVal in envVals.Where(x => x.Value != null))
                {
                    if (!DbManager.Instance.UpdateStockSetEnvVal(envVal.Key, envVal.Value, out string errMsg))
                    {
                        resObj.ERROR_CD = "EN201";
                        resObj.ERROR_MSG = errMsg;
                        return Util.JsonParse(JsonConvert.SerializeObject(resObj));
                    }
                }

                // 변경된 초기화 시간(RESET_TIME)으로 타이머 재설정
                if (AppConfig.ShopEnv.UseStockMgr != "0")
                {
                    // The stock timer is reset only when stock management is enabled, that is,
                    // when UseStockMgr is not "0".
                    SetTimerStockMgr();
                }
                // The product refresh runs after every successful update, whether or not stock
                // management is enabled.
                RefreshProduct();
            }
            catch (Exception e)
            {
                resObj.ERROR_CD = "EN999";
                resObj.ERROR_MSG = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return Util.JsonParse(JsonConvert.SerializeObject(resObj));
        }

        /// <summary>
        /// 재고수량 초기화 (N740 → N741): INIT_TYPE 에 따라 현재 재고 초기화 후 태블릿 갱신
        /// </summary>
        private JObject InitStockCurQty()
        {
            // The reply is built directly as a JObject with work code N741, with no response model
            // and no try/catch.
            var res = new JObject { { "VERSION", "0010" }, { "WORK_CD", "N741" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" } };

            // When ResetStockQty reports failure, the method returns EN201 with a fixed message
            // and skips the product refresh.
            if (!ResetStockQty())
            {
                res["ERROR_CD"] = "EN201";
                res["ERROR_MSG"] = "재고수량 초기화 실패";
                return res;
            }

            // The refresh runs only after a successful reset, so the tablet reloads products after
            // the quantities change.
            RefreshProduct();
            return res;
        }

        #endregion
    }
}

/*
 * Answers three kinds of tablet request: the order history with payments, items and set
 * components, a tablet log write, and the advertising group list. GetOrderList builds one key
 * subquery of order number and sequence, then embeds it in four queries so orders, payments, item
 * details and set items cover the same orders, and nests them in memory into a single JSON tree.
 * SaveAppLog writes each field of the tablet's log request to the app log. GetAdvInfoList reads
 * advertising groups for the shop and one detail query per group, pointing each file at this
 * agent's address. Each handler returns a JObject whose error fields report how it ended.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;

using Nice.Com;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using GartaZa.data.model;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// 주문내역 조회
        /// </summary>
        private static JObject GetOrderList(string data)
        {
            // These defaults are the reply for "no orders". A caught exception sets the error fields.
            JObject res = new JObject
            {
                { "VERSION", "0010" },
                { "WORK_CD", "N511" },
                { "ERROR_CD", "E0000" },
                { "ERROR_MSG", "" },

                { "ORDER_CNT", 0 },
                { "ORDER_LIST", new JArray() }
            };

            // Every step below, including deserialization and each database call, runs inside this
            // try, so any exception ends in the catch and never escapes to the caller.
            try
            {
                // A null or malformed request body throws inside the try, so the reply reports
                // EN999 with the exception message.
                data.model.FromTablet.OrderList_Req req = JsonConvert.DeserializeObject<data.model.FromTablet.OrderList_Req>(data);

                // sSQL is reused for each outer query in turn, while iSQL holds the key subquery
                // that all four of them embed.
                string sSQL = "";
                string iSQL = "";
                bool bDateFilter = false;

                // 날짜
                if (string.IsNullOrEmpty(req.INS_DATE) && !string.IsNullOrEmpty(req.SALE_DATE))
                {
                    // SALE_DATE filtering applies only when INS_DATE is empty and SALE_DATE is
                    // given; in every other case INS_DATE is used, even when both are set.
                    bDateFilter = true;
                }

                // 층
                string FLOOR_SQL = string.Empty;

                // A single FLOOR takes precedence, and FLOOR_LIST is read only when FLOOR is
                // blank. A null list at that point throws, and the reply becomes EN999. Single
                // quotes are doubled so the value stays inside the SQL string literal.
                if (!string.IsNullOrWhiteSpace(req.FLOOR))
                {
                    FLOOR_SQL = @" AND B.FLOOR = '{FLOOR}' ".Replace("{FLOOR}", req.FLOOR.Replace("'", "''"));
                }
                else if (req.FLOOR_LIST.Count > 0)
                {
                    foreach (data.model.FromTablet.FLOOR_INFO floorInfo in req.FLOOR_LIST)
                    {
                        // Blank floor entries are skipped, so they neither add a condition nor an
                        // empty OR term.
                        if (string.IsNullOrEmpty(floorInfo.FLOOR)) continue;

                        // OR is inserted only between conditions. For floors "1" and "2", this
                        // loop builds " B.FLOOR = '1'  OR  B.FLOOR = '2' ".
                        if (!string.IsNullOrEmpty(FLOOR_SQL))
                        {
                            FLOOR_SQL += @" OR ";
                        }

                        FLOOR_SQL += @" B.FLOOR = '{FLOOR}' ".Replace("{FLOOR}", floorInfo.FLOOR.Replace("'", "''"));
                    }

                    // The OR chain is wrapped in AND ( ... ) so it cannot bind with the shop and
                    // date conditions. If every entry was blank, FLOOR_SQL stays empty and no
                    // floor filter applies.
                    if (!string.IsNullOrEmpty(FLOOR_SQL))
                    {
                        FLOOR_SQL = @" AND ( " + FLOOR_SQL + @" ) ";
                    }
                }

                #region 주문내역 조회

                // Each order is identified by ORDER_NO || '-' || ORDER_SEQ: order "A1" with
                // sequence 2 becomes "A1-2". The inner join drops orders whose table number has no
                // TBO_TABLE_T row. The text ends in "AND ", so a date clause must always be
                // appended after it.
                iSQL = @"
                        SELECT 
                            --A.ORDER_NO 
                            A.ORDER_NO || '-' || A.ORDER_SEQ
                        FROM 
                            TBO_ODHDR_T A 
                            Inner Join TBO_TABLE_T B 
                                ON A.TBL_NO = B.TBL_NO
                        WHERE 
                            A.SHOP_CD = '{SHOP_CD}' 
                            AND ".Replace("{SHOP_CD}", AppConfig.Shop.Code);

                // Under a sale date the rows can span several insert dates, so recency sorts by
                // INS_DATE then INS_TIME. LIMIT 200 keeps only the 200 newest keys.
                if (bDateFilter)
                {
                    iSQL += @" A.SALE_DATE = '{SALE_DATE}' ".Replace("{SALE_DATE}", req.SALE_DATE.Replace("'", "''"));
                    iSQL += FLOOR_SQL;
                    iSQL += @" ORDER BY 
                                     A.INS_DATE DESC, 
                                     A.INS_TIME DESC LIMIT 200";
                }
                else
                {
                    // A null INS_DATE becomes an empty literal, which this clause compares against
                    // as is.
                    iSQL += @" A.INS_DATE = '{INS_DATE}' ".Replace("{INS_DATE}", (req.INS_DATE ?? "").Replace("'", "''"));
                    iSQL += FLOOR_SQL;
                    iSQL += @" ORDER BY 
                                     A.INS_TIME DESC LIMIT 200";
                }

                // The outer order query selects by membership in the key subquery. Its LEFT JOIN
                // keeps the order even when the table lookup fails, and TBL_NM then falls back to
                // ''. The amount and headcount columns are cast to integers before they reach
                // JSON.
                sSQL = @"
                        SELECT
                            A.ORDER_NO, 
                            A.ORDER_SEQ,
                            A.TBL_NO, COALESCE(B.TBL_NM, '') AS TBL_NM, CAST(A.TOTAL_AMT AS INTEGER) AS TOTAL_AMT, CAST(A.TOTAL_VAT AS INTEGER) AS TOTAL_VAT,
                            CAST(A.TOTAL_DC AS INTEGER) AS TOTAL_DC, A.ORDER_STATUS, A.CANCEL_YN, A.PRINT_YN, A.USER_PRINT_YN,
                            CAST(A.TOT_INWON AS INTEGER) AS TOT_INWON, A.PREPAYMENT_YN, A.CONFIRM_YN, A.INS_DATE, A.INS_TIME, A.UPD_DT
                        FROM
                            TBO_ODHDR_T A
                            LEFT OUTER JOIN TBO_TABLE_T B ON A.TBL_NO = B.TBL_NO
                        WHERE
                            --A.ORDER_NO IN (SUB)
                            A.ORDER_NO || '-' || A.ORDER_SEQ IN ({SUB})
                        ORDER BY ".Replace("{SUB}", iSQL);

                // The outer ORDER BY repeats the subquery's recency order, because IN membership
                // does not carry the subquery's row order.
                if (bDateFilter)
                {
                    sSQL += @" A.INS_DATE DESC, A.INS_TIME DESC ";
                }
                else
                {
                    sSQL += @" A.INS_TIME DESC ";
                }

                DataTable dataTable;
                string error;

                // On a database failure the reply returns at once with EN101 and the driver's
                // error text, and ORDER_CNT and ORDER_LIST keep their empty defaults.
                if (!DbManager.Instance.GetDataTable(out dataTable, out error, "", "", sSQL))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = error;
                    return res;
                }

                // No matching orders means the default reply, and the payment, detail and set
                // queries are skipped.
                if (dataTable.Rows.Count < 1)
                {
                    return res;
                }

                JArray rows = Util.DataTableToJarray(dataTable);

                #endregion

                #region 결제내역 조회

                // Payments are sorted by ORDER_NO, ORDER_SEQ and PAY_SEQ. The merge loop appends
                // in table order, so each order's PAYMENT_INFO ends up in PAY_SEQ order.
                sSQL = @"
                        SELECT
                            ORDER_NO,
                            ORDER_SEQ, 
                            PAY_SEQ, PAY_KIND, CAST(PAY_AMT AS INTEGER) AS PAY_AMT,
                            CAST(PAY_VAT AS INTEGER) AS PAY_VAT, PAY_APV_NO, PAY_APV_DATE, PAY_CARD_NO,
                            PAY_UPD_DT, PAY_CANCEL_YN, PAY_CARD_TYPE, PAY_CARD_MONTH
                        FROM
                            TBO_ODPAY_T
                        WHERE
                            --ORDER_NO IN (SUB)
                            ORDER_NO || '-' || ORDER_SEQ IN ({SUB})
                        ORDER BY
                            ORDER_NO, ORDER_SEQ, PAY_SEQ".Replace("{SUB}", iSQL);

                if (!DbManager.Instance.GetDataTable(out dataTable, out error, "", "", sSQL))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = error;
                    return res;
                }

                JArray paymentTable = Util.DataTableToJarray(dataTable);

                #endregion

                #region 주문내역상세

                // With ProdLangOfOrdList "01", item names come from the SCD_PRODM_T product
                // master. Any other value keeps the name stored on the order detail row.
                string ITEM_NM = AppConfig.ShopEnv.ProdLangOfOrdList == "01" ? "C.PROD_NM" : "A.ITEM_NM";

                // The META branch also joins TBO_PRODM_T to return PROD_GB. OKPOS and every other
                // POS type share the branch that has no PROD_GB column.
                switch (AppConfig.GetPosType())
                {
                    case PosType.META:
                        sSQL =
                            @"
                            SELECT A.ORDER_NO, 
                                A.ORDER_SEQ, 
                                A.ITEM_SEQ, A.ITEM_CD, {ITEM_NM} AS ITEM_NM, CAST(A.ITEM_QTY AS INTEGER) AS ITEM_QTY,
                             CAST(A.ITEM_AMT AS INTEGER) AS ITEM_AMT, CAST(A.ITEM_VAT AS INTEGER) AS ITEM_VAT,
                             CAST(A.ITEM_DC AS INTEGER) AS ITEM_DC, A.ITEM_CANCEL_YN, A.ITEM_GB, A.ITEM_MSG, B.PROD_GB, A.CONFIRM_YN
                            FROM
                                TBO_ODDTL_T A LEFT OUTER JOIN TBO_PRODM_T B ON A.ITEM_CD = B.PROD_CD LEFT OUTER JOIN SCD_PRODM_T C ON A.ITEM_CD = C.PROD_CD 
                            WHERE
                                --ORDER_NO IN (SUB)
                                A.ORDER_NO || '-' || A.ORDER_SEQ IN ({SUB})
                            ORDER BY
                                A.ORDER_NO, A.ITEM_SEQ"
                            .Replace("{SUB}", iSQL)
                            .Replace("{ITEM_NM}", ITEM_NM);
                        break;
                    case PosType.OKPOS:
                    default:
                        sSQL =
                            @"
                            SELECT
                                A.ORDER_NO, A.ORDER_SEQ,
                                A.ITEM_SEQ, A.ITEM_CD, {ITEM_NM} AS ITEM_NM, CAST(A.ITEM_QTY AS INTEGER) AS ITEM_QTY,
                                CAST(A.ITEM_AMT AS INTEGER) AS ITEM_AMT, CAST(A.ITEM_VAT AS INTEGER) AS ITEM_VAT,
                                CAST(A.ITEM_DC AS INTEGER) AS ITEM_DC, A.ITEM_CANCEL_YN,
                                A.ITEM_GB, A.ITEM_MSG, A.CONFIRM_YN
                            FROM
                                TBO_ODDTL_T A LEFT OUTER JOIN SCD_PRODM_T C ON A.ITEM_CD = C.PROD_CD
                            WHERE
                                --ORDER_NO IN (SUB)
                                ORDER_NO || '-' || ORDER_SEQ IN ({SUB})
                            ORDER BY
                                ORDER_NO, ITEM_SEQ"
                            .Replace("{SUB}", iSQL)
                            .Replace("{ITEM_NM}", ITEM_NM);
                        break;
                }

                // A failed detail query also returns EN101, discarding the orders and payments
                // already read.
                if (!DbManager.Instance.GetDataTable(out dataTable, out error, "", "", sSQL))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = error;
                    return res;
                }

                JArray detailTable = Util.DataTableToJarray(dataTable);

                #endregion

                #region 주문내역상세 세트정보

                // Set item names follow the same "01" switch, but they come from a different
                // master per POS type.
                string SETITEM_NM = "";

                switch (AppConfig.GetPosType())
                {
                    case PosType.META:
                        SETITEM_NM =
                            AppConfig.ShopEnv.ProdLangOfOrdList == "01" ? "C.PROD_NM" : "A.SET_ITEM_NM";
                        sSQL =
                            @"
                        SELECT
                            A.ORDER_NO, A.ORDER_SEQ, A.ITEM_SEQ, A.SET_SEQ,
                            A.SET_ITEM_CD AS PROD_I_CD, {SETITEM_NM} AS PROD_I_NM,
                            CAST(A.SET_QTY AS INTEGER) AS QTY, CAST(A.SET_AMT AS INTEGER) AS AMT,
                            CAST(A.SET_VAT AS INTEGER) VAT,
                            A.CONFIRM_YN
                        FROM
                            TBO_ODSET_T A LEFT OUTER JOIN SCD_PRODM_T C ON A.SET_ITEM_CD = C.PROD_CD
                        WHERE
                            --ORDER_NO IN (SUB)
                            A.ORDER_NO || '-' || A.ORDER_SEQ IN ({SUB})
                        ORDER BY
                            A.ORDER_NO, A.ITEM_SEQ, A.SET_SEQ"
                            .Replace("{SUB}", iSQL)
                            .Replace("{SETITEM_NM}", SETITEM_NM);
                        break;
                    case PosType.OKPOS:
                    default:
                        // For non-META POS types, "01" reads SDS_NM from SCD_SDSCD_T, joined only
                        // on rows with USE_YN = 'Y'. The COALESCE falls back to the stored
                        // SET_ITEM_NM when no active row matches.
                        SETITEM_NM = AppConfig.ShopEnv.ProdLangOfOrdList == "01" ? "C.SDS_NM" : "A.SET_ITEM_NM";
                        sSQL =
                                @"
                                SELECT
                                    A.ORDER_NO, A.ORDER_SEQ, A.ITEM_SEQ, A.SET_SEQ,
                                    A.SET_ITEM_CD AS PROD_I_CD, COALESCE({SETITEM_NM}, A.SET_ITEM_NM) AS PROD_I_NM,
                                    CAST(A.SET_QTY AS INTEGER) AS QTY, CAST(A.SET_AMT AS INTEGER) AS AMT,
                                    CAST(A.SET_VAT AS INTEGER) VAT, A.CONFIRM_YN
                                FROM
                                    TBO_ODSET_T A LEFT OUTER JOIN SCD_SDSCD_T C ON (A.SET_ITEM_CD = C.PROD_CD AND C.USE_YN = 'Y')
                                WHERE
                                    --ORDER_NO IN (SUB)
                                    ORDER_NO || '-' || ORDER_SEQ IN ({SUB})
                                ORDER BY
                                    ORDER_NO, ITEM_SEQ, SET_SEQ"
                            .Replace("{SUB}", iSQL)
                            .Replace("{SETITEM_NM}", SETITEM_NM);
                        break;
                }

                // A failed set query also returns EN101 with no partial order list.
                if (!DbManager.Instance.GetDataTable(out dataTable, out error, "", "", sSQL))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = error;
                    return res;
                }

                JArray setItemTable = Util.DataTableToJarray(dataTable);


                // Set rows are attached to their detail row by matching ORDER_NO, ORDER_SEQ and
                // ITEM_SEQ, each compared as text through Util.ToString. This runs before the
                // order merge, so detail rows already carry SETITEM_INFO when they are placed
                // under their order.
                for (int i = 0; i < detailTable.Count; i++)
                {
                    string SUB_ORDER_NO = Util.ToString(detailTable[i]["ORDER_NO"]);
                    string SUB_ORDER_SEQ = Util.ToString(detailTable[i]["ORDER_SEQ"]);
                    string SUB_ITEM_SEQ = Util.ToString(detailTable[i]["ITEM_SEQ"]);

                    // Every detail row gets SETITEM_CNT and SETITEM_INFO even with no set
                    // components, so the tablet always sees both keys.
                    detailTable[i]["SETITEM_CNT"] = 0;
                    detailTable[i]["SETITEM_INFO"] = new JArray();

                    for (int j = 0; j < setItemTable.Count; j++)
                    {
                        if (Util.ToString(setItemTable[j]["ORDER_NO"]) == SUB_ORDER_NO
                            && Util.ToString(setItemTable[j]["ORDER_SEQ"]) == SUB_ORDER_SEQ
                            && Util.ToString(setItemTable[j]["ITEM_SEQ"]) == SUB_ITEM_SEQ)
                        {
                            // The count grows together with the array. Three matching set rows
                            // leave SETITEM_CNT at 3 and three entries in SETITEM_INFO.
                            detailTable[i]["SETITEM_CNT"] = Util.ToInt(detailTable[i]["SETITEM_CNT"]) + 1;
                            (detailTable[i]["SETITEM_INFO"] as JArray).Add(setItemTable[j]);
                        }
                    }
                }
                #endregion

                // Each order row collects its payments and item details by matching ORDER_NO and
                // ORDER_SEQ. Each order scans both tables in full, so the work grows with orders
                // times rows.
                for (int i = 0; i < rows.Count; i++)
                {
                    string SUB_ORDER_NO = Util.ToString(rows[i]["ORDER_NO"]);
                    string SUB_ORDER_SEQ = Util.ToString(rows[i]["ORDER_SEQ"]);

                    // All four keys are set before matching, so an order with no payments or items
                    // still reports counts of 0 and empty arrays.
                    rows[i]["PAYMENT_CNT"] = 0;
                    rows[i]["PAYMENT_INFO"] = new JArray();
                    rows[i]["ITEM_CNT"] = 0;
                    rows[i]["ITEM_INFO"] = new JArray();

                    for (int j = 0; j < paymentTable.Count; j++)
                    {
                        if (Util.ToString(paymentTable[j]["ORDER_NO"]) == SUB_ORDER_NO
                            && Util.ToString(paymentTable[j]["ORDER_SEQ"]) == SUB_ORDER_SEQ)
                        {
                            rows[i]["PAYMENT_CNT"] = Util.ToInt(rows[i]["PAYMENT_CNT"]) + 1;
                            (rows[i]["PAYMENT_INFO"] as JArray).Add(paymentTable[j]);
                        }
                    }

                    // Details keep their ORDER_NO, ITEM_SEQ order from the query, and that order
                    // carries into ITEM_INFO.
                    for (int j = 0; j < detailTable.Count; j++)
                    {
                        if (Util.ToString(detailTable[j]["ORDER_NO"]) == SUB_ORDER_NO
                            && Util.ToString(detailTable[j]["ORDER_SEQ"]) == SUB_ORDER_SEQ)
                        {
                            rows[i]["ITEM_CNT"] = Util.ToInt(rows[i]["ITEM_CNT"]) + 1;
                            (rows[i]["ITEM_INFO"] as JArray).Add(detailTable[j]);
                        }

                    }
                }

                // ORDER_CNT is the number of order rows returned, never more than the subquery's
                // 200 keys.
                res["ORDER_CNT"] = rows.Count;
                res["ORDER_LIST"] = rows;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported to the tablet as EN999 with the message.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);

                // The exception message goes to the tablet unchanged as ERROR_MSG.
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = ex.Message;
            }

            // Whether the result is success, empty or error, the same JObject shape comes back,
            // with the counts and lists at their last assigned values.
            return res;
        }

        /// <summary>
        /// 태블릿 로그 저장
        /// </summary>
        private static JObject SaveAppLog(data.model.FromTablet.SaveAppLog_Req req)
        {
            // The reply header starts as success and changes only if writing the log throws.
            data.model.FromTablet.SaveAppLog_Res res = new data.model.FromTablet.SaveAppLog_Res();
            res.VERSION = "0010";
            res.WORK_CD = "N401";
            res.ERROR_CD = "E0000";
            res.ERROR_MSG = string.Empty;

            try
            {
                // Each field goes to the app log as its own line in a fixed order, and a separator
                // line closes the entry. A null req, REQUEST or RESPONSE throws here and is
                // reported as EN999.
                LogManager.Instance.WriteAppLog("Table No : " + req.TBL_NO);
                LogManager.Instance.WriteAppLog("Method Name : " + req.METHOD_NAME);
                LogManager.Instance.WriteAppLog("Data State : " + req.DATA_STATE);
                LogManager.Instance.WriteAppLog("Requested Time : " + req.REQUESTED_TIME);
                LogManager.Instance.WriteAppLog("Request : " + req.REQUEST.ToString());
                LogManager.Instance.WriteAppLog("Response : " + req.RESPONSE.ToString());
                LogManager.Instance.WriteAppLog("======================================================");
            }
            catch (Exception ex)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = ex.Message;
            }

            // The typed response is serialized and parsed back, so this handler returns a JObject
            // like the others.
            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }

        /// <summary>
        /// 광고 리스트 조회
        /// </summary>
        private static JObject GetAdvInfoList()
        {
            // The typed advertising reply starts with a success header. The group and detail lists
            // are filled in place as rows are read.
            data.model.FromTablet.AdvInfo_Res res = new data.model.FromTablet.AdvInfo_Res();
            res.VERSION = "0010";
            res.WORK_CD = "N251";
            res.ERROR_CD = "E0000";
            res.ERROR_MSG = string.Empty;

            try
            {
                // Every advertising group header for the configured shop code is read, with no
                // filter on USE_YN or date range.
                string sSQL = @"SELECT SHOP_CD,
                                    GRP_SEQ,
                                    ADV_TYPE_CD,
                                    GRP_REMARK,
                                    START_DATE,
                                    END_DATE,
                                    USE_YN,
                                    CORP_CD
                            FROM
                                    SCD_ADVHD_T
                            WHERE
                                    SHOP_CD = '{SHOP_CD}'"
                        .Replace("{SHOP_CD}", AppConfig.Shop.Code);

                DataTable dataTable;
                string error;
                // A failed header query returns EN101 at once, with no groups in the reply.
                if (!DbManager.Instance.GetDataTable("", out dataTable, out error, "", "", sSQL))
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = error;

                    return Util.JsonParse(JsonConvert.SerializeObject(res));
                }

                // With no header rows, the reply returns without setting ADVHD_CNT.
                if (dataTable.Rows.Count < 1)
                {
                    return Util.JsonParse(JsonConvert.SerializeObject(res));
                }

                // Each header row becomes one group, and each group then runs its own detail
                // query, so a shop with N groups costs N + 1 queries.
                foreach (DataRow row in dataTable.Rows)
                {
                    data.model.FromTablet.AdvInfo_Res_AdvHd advHd = new data.model.FromTablet.AdvInfo_Res_AdvHd();
                    advHd.SHOP_CD = row["SHOP_CD"].ToString();
                    advHd.GRP_SEQ = row["GRP_SEQ"].ToString();
                    advHd.ADV_TYPE_CD = row["ADV_TYPE_CD"].ToString();
                    advHd.GRP_REMARK = row["GRP_REMARK"].ToString();
                    advHd.START_DATE = row["START_DATE"].ToString();
                    advHd.END_DATE = row["END_DATE"].ToString();
                    advHd.USE_YN = row["USE_YN"].ToString();
                    advHd.CORP_CD = row["CORP_CD"].ToString();

                    // Details are matched by shop and the header's GRP_SEQ. COALESCE(UPD_DT,
                    // INS_DT) reports the insert time for rows that were never updated.
                    sSQL = @"SELECT GRP_SEQ,
                                        SEQ,
                                        ADV_KIND_CD,
                                        ADV_REMARK,
                                        START_TIME,
                                        END_TIME,
                                        DISPLAY_TIME,
                                        FILE_URL,
                                        FILE_NAME,
                                        FILE_SIZE,
                                        URL,
                                        USE_YN,
                                        COALESCE(UPD_DT, INS_DT) AS UPD_DT
                                FROM
                                        SCD_ADVDT_T
                                WHERE
                                        SHOP_CD = '{SHOP_CD}' AND
                                        GRP_SEQ = '{GRP_SEQ}'"
                            .Replace("{SHOP_CD}", AppConfig.Shop.Code)
                            .Replace("{GRP_SEQ}", advHd.GRP_SEQ);

                    DataTable dt;
                    // A failed detail query returns at once. Groups added before it stay in
                    // ADVHD_LIST, but ADVHD_CNT is not set on this path.
                    if (!DbManager.Instance.GetDataTable("", out dt, out error, "", "", sSQL))
                    {
                        res.ERROR_CD = "EN101";
                        res.ERROR_MSG = error;

                        return Util.JsonParse(JsonConvert.SerializeObject(res));
                    }

                    foreach (DataRow r in dt.Rows)
                    {
                        data.model.FromTablet.AdvInfo_Res_AdvDt advDt = new data.model.FromTablet.AdvInfo_Res_AdvDt();
                        advDt.GRP_SEQ = r["GRP_SEQ"].ToString();
                        advDt.SEQ = r["SEQ"].ToString();
                        advDt.ADV_KIND_CD = r["ADV_KIND_CD"].ToString();
                        advDt.ADV_REMARK = r["ADV_REMARK"].ToString();
                        advDt.START_TIME = r["START_TIME"].ToString();
                        advDt.END_TIME = r["END_TIME"].ToString();
                        advDt.DISPLAY_TIME = r["DISPLAY_TIME"].ToString();
                        advDt.FILE_NAME = r["FILE_NAME"].ToString();

                        string zipFileName = System.IO.Path.ChangeExtension(advDt.FILE_NAME, "zip");
                        advDt.FILE_URL = string.Format("http://{0}:{1}/{2}", Util.GetLocalIPAddress(), AppConfig.Network.AgentAdvPort, zipFileName);

                        advDt.FILE_SIZE = r["FILE_SIZE"].ToString();
                        advDt.URL = r["URL"].ToString();
                        advDt.USE_YN = r["USE_YN"].ToString();
                        advDt.UPD_DT = r["UPD_DT"].ToString();

                        advHd.ADVDT_LIST.Add(advDt); 
                    }

                    // ADVDT_CNT is taken from the finished list, so it always equals the number of
                    // detail rows added for this group.
                    advHd.ADVDT_CNT = advHd.ADVDT_LIST.Count;

                    res.ADVHD_LIST.Add(advHd);
                }
                
                // ADVHD_CNT is set only after every group has been read without error.
                res.ADVHD_CNT = res.ADVHD_LIST.Count;
            }
            catch (Exception ex)
            {
                // The error is logged to file before the reply is built, so it is recorded even if
                // serializing the reply fails.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);

                // As in GetOrderList, an exception here is reported to the tablet as EN999 with
                // its message.
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = ex.Message;
            }

            // The reply is serialized and parsed back into a JObject, in the same shape as
            // SaveAppLog's reply.
            return Util.JsonParse(JsonConvert.SerializeObject(res));
        }
    }
}

/*
 * Handles three order-related steps for requests from the agent's clients. SendOrgPlaceInfo
 * answers an origin-place query from SCD_ORGPL_T, and a shop setting picks which of two reply
 * shapes it builds. SetOrder prepares an order request before it is forwarded to the POS. It
 * assigns the order number, rewrites names, amounts and sequence numbers inside the JSON it
 * receives by reference, and checks stock. It reports the outcome through its ref flags and a
 * returned JSON error string. SaveOrderData writes an accepted order into header, detail, set and
 * payment tables, and ProdCodeFilter builds the product-code expression that every
 * DataTable.Select lookup here relies on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Nice.Com;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GartaZa.data.model.FromTablet;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// Builds the origin-place reply. Setting "1" returns product/origin rows with empty image
        /// fields. Setting "2" returns the rows that have an image, plus the first image rewritten
        /// to a URL served by this host. Any other setting returns only the four header fields. A
        /// database failure returns EN101 with the driver's text, and an exception returns EN999.
        /// </summary>
        private JObject SendOrgPlaceInfo(string data)
        {
            // Header fields go in first, so every early return still carries VERSION, WORK_CD and
            // ERROR_CD.
            JObject retVal = new JObject();
            try
            {
                String curTime = Util.GetDateTimeNow();                
                retVal.Add("VERSION", "0010");
                retVal.Add("WORK_CD", "N571");
                retVal.Add("ERROR_CD", "E0000");
                retVal.Add("ERROR_MSG", "");

                // The kind code is the setting value itself, so the client sees "1" or "2" exactly
                // as configured.
                if (AppConfig.ShopEnv.UseOrgPlaceInfo == "1")
                {
                    retVal.Add("ORG_PLACE_KIND_CD", AppConfig.ShopEnv.UseOrgPlaceInfo);
                    // PRODCT_LIST starts as an empty array, so the key exists even when no row
                    // matches. It is replaced only when the query returns rows.
                    retVal.Add("PRODCT_LIST", new JArray());

                    // Selects the shop's in-use rows that have a product name. The shop code is
                    // formatted directly into the SQL text.
                    string sQuery = string.Format(@"SELECT PROD_NM, ORG_PLACE
                                                 FROM SCD_ORGPL_T
                                                 WHERE SHOP_CD ='{0}' AND USE_YN='Y' AND PROD_NM != """"", AppConfig.Shop.Code);

                    // On failure the method returns at once with EN101, so the image keys below
                    // are never added in that case.
                    if (!DbManager.Instance.GetDataTable("", out DataTable dataTable, out string errText, "", "", sQuery))
                    {
                        retVal["ERROR_CD"] = "EN101";
                        retVal["ERROR_MSG"] = errText;
                        return retVal;
                    }
                    else if (dataTable.Rows.Count > 0)
                    {
                        JArray jArray = Util.DataTableToJarray(dataTable);
                        retVal["PRODCT_LIST"] = jArray;
                    }

                    // Mode "1" has no image data, but the keys are kept as empty strings so the
                    // reply shape stays fixed.
                    retVal.Add("ORG_PLACE_IMG_URL", "");
                    retVal.Add("ORG_PLACE_IMG_NM", "");
                }
                else if (AppConfig.ShopEnv.UseOrgPlaceInfo == "2")
                {
                    // Unlike mode "1", PRODCT_LIST is not pre-added here, so the key is absent
                    // when the first query returns no rows.
                    retVal.Add("ORG_PLACE_KIND_CD", AppConfig.ShopEnv.UseOrgPlaceInfo);

                    // Filters on a non-empty image URL rather than on the product name, so only
                    // rows that carry an image are listed.
                    string sQuery = string.Format(@"SELECT PROD_NM, ORG_PLACE
                                                 FROM SCD_ORGPL_T
                                                 WHERE SHOP_CD ='{0}' AND USE_YN='Y' AND ORG_PLACE_IMG_URL != """"", AppConfig.Shop.Code);

                    if (!DbManager.Instance.GetDataTable("", out DataTable dataTable, out string errText, "", "", sQuery))
                    {
                        retVal["ERROR_CD"] = "EN101";
                        retVal["ERROR_MSG"] = errText;
                        return retVal;
                    }

                    if (dataTable.Rows.Count > 0)
                    {
                        JArray jArray = Util.DataTableToJarray(dataTable);
                        retVal["PRODCT_LIST"] = jArray;
                    }

                    // The second query reads the image columns; only its first row is used.
                    sQuery = string.Format(@"SELECT ORG_PLACE_IMG_URL, ORG_PLACE_IMG_NM
                                                 FROM SCD_ORGPL_T
                                                 WHERE SHOP_CD ='{0}' AND USE_YN='Y' AND ORG_PLACE_IMG_URL != """"", AppConfig.Shop.Code);

                    if (!DbManager.Instance.GetDataTable("", out DataTable dataTable2, out string errText2, "", "", sQuery))
                    {
                        retVal["ERROR_CD"] = "EN101";
                        retVal["ERROR_MSG"] = errText2;
                        return retVal;
                    }

                    if (dataTable2.Rows.Count > 0)
                    {
                        var ipAddress = Util.GetLocalIPAddress();
                        var dt = dataTable2.Rows[0];
                        var fileName = Util.ToString(dataTable2.Rows[0]["ORG_PLACE_IMG_NM"]);


                        // With an empty file name, the URL stored in the table is returned
                        // unchanged.
                        if (fileName != "")
                        {
                            dataTable2.Rows[0]["ORG_PLACE_IMG_URL"] = string.Format("http://{0}:{1}/{2}", ipAddress, AppConfig.Network.AgentAdvPort, fileName);
                        }

                        // When the image query returns no rows, mode "2" omits both image keys.
                        retVal.Add("ORG_PLACE_IMG_URL", dataTable2.Rows[0]["ORG_PLACE_IMG_URL"].ToString());
                        retVal.Add("ORG_PLACE_IMG_NM", dt["ORG_PLACE_IMG_NM"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The header fields are set again because retVal may be only partly built when the
                // exception occurs.
                retVal["VERSION"] = "0010";
                retVal["WORK_CD"] = "N571";
                retVal["ERROR_CD"] = "EN999";
                retVal["ERROR_MSG"] = ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Builds a DataTable.Select filter for one product code. Single quotes are doubled and
        /// null becomes an empty code. For example, O'K yields PROD_CD = 'O''K'.
        /// </summary>
        private static string ProdCodeFilter(string prodCode)
        {
            return "PROD_CD = '" + (prodCode ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns an empty string when preparation succeeds, or a JSON error reply otherwise, and
        /// sets isFail whenever it returns an error. For META and OKPOS it sets isBypass and
        /// isOrderReq to true. The one exception is an OKPOS reorder that already exists, which
        /// returns that order's summary with both flags false. For any other POS type only the
        /// order number is assigned. The caller must use the rewritten data that comes back through
        /// the ref parameter.
        /// </summary>
        private string SetOrder(string workCode, ref string data, ref string orderNo, ref bool isBypass, ref bool isOrderReq, ref bool isFail)
        {
            string retVal     = string.Empty;
            string sendStr    = string.Empty;

            try
            {
                
                // SetOrderNo takes data by reference and produces orderNo. When it fails, its
                // error text is used verbatim as the reply and no POS-specific step runs.
                if (!SetOrderNo(ref data, out orderNo, out var errText))
                {
                    sendStr = errText;
                    isFail = true;
                }
                else
                {
                    //META인 경우
                    if (PosType.META == AppConfig.GetPosType())
                    {
                        // Both flags are set before any check, so later failures only add isFail
                        // and never clear these flags.
                        isBypass = isOrderReq = true;

                        // With this setting, item and set-item names are replaced by the names in
                        // SCD_PRODM_T. The whole table is loaded once for these lookups.
                        if (AppConfig.ShopEnv.ProdLangOfCustReceipt == "01")
                        {
                            if (!DbManager.Instance.GetDataTable("SCD_PRODM_T", out DataTable prodDt, out errText, "", "", ""))
                            {
                                sendStr = (new JObject { { "VERSION", "0010" }, { "WORK_CD", "    " }, { "ERROR_CD", "EN101" }, { "ERROR_MSG", errText } }).ToString();
                                isFail = true;
                                return sendStr;
                            }

                            // The data is read through the pre-order model here, whatever the work
                            // code is.
                            MetaPreOrderInfo_Req metaPreOrderInfoReq = JsonConvert.DeserializeObject<MetaPreOrderInfo_Req>(data);

                            if (metaPreOrderInfoReq.ITEM_CNT > 0)
                            {
                                metaPreOrderInfoReq.ITEM_INFO.ForEach(t =>
                                {
                                    if (!string.IsNullOrEmpty(t.ITEM_CD))
                                    {
                                        // For each item, the first in-use product row with the
                                        // same code supplies the name; with no match the incoming
                                        // name is kept. The dr variable is captured and reused by
                                        // the set-item loop below.
                                        DataRow[] dr = prodDt.Select(ProdCodeFilter(t.ITEM_CD) + " AND USE_YN = 'Y'");
                                        t.ITEM_NM = dr.Length > 0 && dr[0]["PROD_NM"] != null ? Util.ToString(dr[0]["PROD_NM"]) : t.ITEM_NM;

                                        if (t.SETITEM_CNT > 0)
                                        {
                                            t.SETITEM_INFO.ForEach(e =>
                                            {
                                                if (!string.IsNullOrEmpty(e.PROD_I_CD))
                                                {
                                                    dr = prodDt.Select(ProdCodeFilter(e.PROD_I_CD) + " AND USE_YN = 'Y'");
                                                    e.PROD_I_NM = dr != null && dr.Length > 0 ? Util.ToString(dr[0]["PROD_NM"]) : e.PROD_I_NM;
                                                }
                                            });
                                        }
                                    }
                                });
                            }
                            
                            // The rewritten object replaces data, so the work-code step below
                            // reads the renamed items.
                            data = JsonConvert.SerializeObject(metaPreOrderInfoReq);
                        }
                        
                        // For 6010 and 8020, each set item's AMT is overwritten with its DCM_AMT.
                        // Any other work code leaves data as it is.
                        switch (workCode)
                        {
                            case "6010":
                                {
                                    var req = JsonConvert.DeserializeObject<MetaPreOrderInfo_Req>(data);
                                    if (req != null && req.ITEM_CNT > 0)
                                    {
                                        req.ITEM_INFO.ForEach(t =>
                                            {
                                                // A null SETITEM_INFO is skipped here, even when
                                                // SETITEM_CNT is positive.
                                                if (t.SETITEM_CNT > 0 && t.SETITEM_INFO != null)
                                                {
                                                    t.SETITEM_INFO.ForEach(e =>
                                                    {
                                                        e.AMT = e.DCM_AMT;
                                                    });
                                                }
                                            });
                                    }

                                    data = JsonConvert.SerializeObject(req);
                                    break;
                                }
                            
                            case "8020":
                                {
                                    // 8020 uses the order model instead of the pre-order model;
                                    // the amount rewrite is otherwise identical.
                                    var req = JsonConvert.DeserializeObject<MetaOrderInfo_Req>(data);
                                    if (req != null && req.ITEM_CNT > 0)
                                    {
                                        req.ITEM_INFO.ForEach(t =>
                                        {
                                            if (t.SETITEM_CNT > 0 && t.SETITEM_INFO != null)
                                            {
                                                t.SETITEM_INFO.ForEach(e =>
                                                {
                                                    e.AMT = e.DCM_AMT;
                                                });
                                            }
                                        });
                                    }

                                    data = JsonConvert.SerializeObject(req);
                                    break;
                                }

                            default:
                                break;
                        }

                        #region Stock Management Validation
                        // Stock is checked only if nothing has failed, an order is requested and
                        // UseStockMgr is not "0".
                        if (!isFail)
                        {
                            //주문등록하려는 상품의 재고 수량이 있는지 검사
                            if (isOrderReq && AppConfig.ShopEnv.UseStockMgr != "0")
                            {
                                // Reads the products flagged for stock management that are in use
                                // and whose SCD_TOKEY_T row is also in use.
                                var selectSql = @"SELECT A.PROD_CD, A.PLUS_STOCK_MGR_YN, A.STOCK_INIT_QTY, A.STOCK_CUR_QTY
                                                FROM SCD_PRODM_T A LEFT OUTER JOIN SCD_TOKEY_T B ON A.PROD_CD = B.PROD_CD
                                                WHERE A.PLUS_STOCK_MGR_YN = 'Y' AND A.USE_YN='Y' AND B.USE_YN='Y'";
                                if (!DbManager.Instance.GetDataTable(out DataTable stockDt, out var dberrText, "", "", selectSql))
                                {
                                    // The error message is fixed text rather than dberrText, and
                                    // execution continues into the checks below.
                                    sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "    " }, { "ERROR_CD", "EN101" }, { "ERROR_MSG", "재고관리 현재수량 DB 조회 실패" } }).ToString());
                                    isFail = true;
                                }

                                // stockCurQty is shared by every lambda call, and isStockReceived
                                // turns false on the first shortfall. The two lists collect
                                // product names for the reply.
                                int stockCurQty = 0;
                                bool isStockReceived = true;
                                List<string> outOfStockProds = new List<string>();
                                List<string> insufficientProds = new List<string>();
                                switch (workCode)
                                {
                                    case "6010":
                                        var preOrdInfo = JsonConvert.DeserializeObject<MetaPreOrderInfo_Req>(data);
                                        preOrdInfo.ITEM_INFO.ForEach(t =>
                                        {
                                            // An item whose code is not in stockDt is not
                                            // stock-managed and is skipped. Otherwise the first
                                            // matching row's STOCK_CUR_QTY decides. For example, 0
                                            // puts the item on the out-of-stock list, 2 against
                                            // ITEM_QTY 3 puts it on the insufficient list, and 3
                                            // against 3 passes.
                                            if (stockDt.Select(ProdCodeFilter(t.ITEM_CD)).Count() < 1) return;
                                            stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(t.ITEM_CD))[0]["STOCK_CUR_QTY"]);
                                            if (stockCurQty < 1)
                                            {
                                                outOfStockProds.Add(t.ITEM_NM);
                                                isStockReceived = false;
                                            }
                                            else if (stockCurQty < t.ITEM_QTY)
                                            {
                                                insufficientProds.Add(t.ITEM_NM);
                                                isStockReceived = false;
                                            }

                                            // Set items are checked against their own QTY,
                                            // independently of their parent item's result.
                                            if (t.SETITEM_CNT > 0)
                                            {
                                                t.SETITEM_INFO.ForEach(r =>
                                                {
                                                    if (stockDt.Select(ProdCodeFilter(r.PROD_I_CD)).Count() < 1) return;
                                                    stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(r.PROD_I_CD))[0]["STOCK_CUR_QTY"]);
                                                    if (stockCurQty < 1)
                                                    {
                                                        outOfStockProds.Add(r.PROD_I_NM);
                                                        isStockReceived = false;
                                                    }
                                                    else if (stockCurQty < r.QTY)
                                                    {
                                                        insufficientProds.Add(r.PROD_I_NM);
                                                        isStockReceived = false;
                                                    }
                                                });
                                            }
                                        });
                                        break;

                                    case "8020":
                                        // 8020 runs the same checks as 6010, deserialized through
                                        // the order model.
                                        var ordInfo = JsonConvert.DeserializeObject<MetaOrderInfo_Req>(data);
                                        ordInfo.ITEM_INFO.ForEach(t =>
                                        {
                                            if (stockDt.Select(ProdCodeFilter(t.ITEM_CD)).Count() < 1) return;
                                            stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(t.ITEM_CD))[0]["STOCK_CUR_QTY"]);
                                            if (stockCurQty < 1)
                                            {
                                                outOfStockProds.Add(t.ITEM_NM);
                                                isStockReceived = false;
                                            }
                                            else if (stockCurQty < t.ITEM_QTY)
                                            {
                                                insufficientProds.Add(t.ITEM_NM);
                                                isStockReceived = false;
                                            }

                                            if (t.SETITEM_CNT > 0)
                                            {
                                                t.SETITEM_INFO.ForEach(r =>
                                                {
                                                    if (stockDt.Select(ProdCodeFilter(r.PROD_I_CD)).Count() < 1) return;
                                                    stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(r.PROD_I_CD))[0]["STOCK_CUR_QTY"]);
                                                    if (stockCurQty < 1)
                                                    {
                                                        outOfStockProds.Add(r.PROD_I_NM);
                                                        isStockReceived = false;
                                                    }
                                                    else if (stockCurQty < r.QTY)
                                                    {
                                                        insufficientProds.Add(r.PROD_I_NM);
                                                        isStockReceived = false;
                                                    }
                                                });
                                            }
                                        });
                                        break;

                                    default:
                                        break;
                                }

                                // Out-of-stock takes precedence. When both lists have names, only
                                // EN302 is sent and the insufficient items go unreported. Names
                                // are joined with ", ".
                                if (!isStockReceived)
                                {
                                    isFail = true;
                                    if (outOfStockProds.Count > 0)
                                    {
                                        sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "6011"}, { "ERROR_CD", "EN302" }, { "ERROR_MSG", String.Join(", ", outOfStockProds) + " 재고가 소진되었습니다." } }).ToString());
                                    }
                                    else if (insufficientProds.Count > 0)
                                    {
                                        sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "6011" }, { "ERROR_CD", "EN303" }, { "ERROR_MSG", String.Join(", ", insufficientProds) + " 재고가 부족합니다." } }).ToString());
                                    }
                                }
                            }
                        }
                        #endregion Stock Management Validation
                    }
#region okpos
                    else if (PosType.OKPOS == AppConfig.GetPosType())
                    {
                        //정상적으로 주문되었는지 여부 확인 - 원결제주문기능 사용시 체크
                        JObject obj = Util.JsonParse(data);
                        // When REORDER_YN is "Y", the existing header row for ORDER_NO and
                        // ORDER_SEQ is looked up. Quotes in the order number are doubled, and the
                        // sequence is coerced to an int.
                        if (Util.JsonContainsKey(obj, "REORDER_YN") && obj["REORDER_YN"].ToString() == "Y")
                        {
                            string selectSql = string.Format(@"Select *
														         From   TBO_ODHDR_T
														         WHERE  ORDER_NO = '{0}'
														         And    ORDER_SEQ = {1}", obj["ORDER_NO"].ToString().Replace("'", "''"), Util.ToInt(obj["ORDER_SEQ"]));

                            if (DbManager.Instance.GetDataTable(out var dt, out var queyErrText, "", "", selectSql))
                            {
                                // If that order exists, its summary is returned with E0000, both
                                // flags false and isFail untouched, so nothing is forwarded. A
                                // miss or a failed query falls through to a normal order.
                                if (dt.Rows.Count > 0)
                                {
                                    sendStr = new JObject { { "VERSION", "0010" }, { "WORK_CD", "6011" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" }, { "ORDER_NO", Util.ToString(dt.Rows[0]["ORDER_NO"]) }, { "TBL_NO", Util.ToString(dt.Rows[0]["TBL_NO"]) }, { "TOTAL_AMT", Util.ToInt(dt.Rows[0]["TOTAL_AMT"]) }, { "TOTAL_VAT", Util.ToInt(dt.Rows[0]["TOTAL_VAT"]) }, { "TOTAL_DC", Util.ToInt(dt.Rows[0]["TOTAL_DC"]) }, { "ORDER_STATUS", Util.ToString(dt.Rows[0]["ORDER_STATUS"]) }, { "CANCEL_YN", Util.ToString(dt.Rows[0]["CANCEL_YN"]) } }.ToString();
                                    isBypass = false;
                                    isOrderReq = false;
                                    return sendStr;
                                }
                            }
                        }


                        isBypass = isOrderReq = true;

                        // The text built by CreateTextOrderInfo is sent through
                        // _posController.Request; only the response JSON is examined here.
                        string textResult = CreateTextOrderInfo(data);

                        if (_posController.Request(textResult, out var response, out var errorMessage))
                        {
                            MetaOrderInfo_Res result = JsonConvert.DeserializeObject<MetaOrderInfo_Res>(response);
                            // On ERROR_CD "8000", the first returned item's POS_ITEM_ORDER_NO and
                            // ITEM_ORDER_SEQ are copied into PRINT_ORDER_NO and ORDER_SEQ.
                            if (result != null && result.ERROR_CD == "8000")
                            {
                                JObject jsonData = Util.JsonParse(data);
                                if (result != null && result.ITEM_CNT > 0)
                                {
                                    jsonData["PRINT_ORDER_NO"] = result.ITEM_INFO.FirstOrDefault().POS_ITEM_ORDER_NO;
                                    jsonData["ORDER_SEQ"] = result.ITEM_INFO.FirstOrDefault().ITEM_ORDER_SEQ;
                                }
                                data = Util.ToString(jsonData);
                            }


                            // ORDER_SEQ is then reset on every successful request. It becomes the
                            // original request's value when that value is above 0 and the key
                            // exists, and "1" otherwise. For example, an original ORDER_SEQ of 3
                            // gives "3", while a request without ORDER_SEQ gives "1" even if the
                            // POS returned 2.
                            JObject requestObj = Util.JsonParse(data);
                            if (Util.ToInt(obj["ORDER_SEQ"]) > 0 && Util.JsonContainsKey(requestObj, "ORDER_SEQ"))
                            {
                                requestObj["ORDER_SEQ"] = Util.ToString(obj["ORDER_SEQ"]);
                            }
                            else
                            {
                                requestObj["ORDER_SEQ"] = "1";
                            }
                            data = Util.ToString(requestObj);
                        }
                        else
                        {
                            // A failed request to the POS produces EN999 with a fixed message,
                            // which also skips the stock check.
                            sendStr = (new JObject { { "VERSION", "0010" }, { "WORK_CD", "    " }, { "ERROR_CD", "EN999" }, { "ERROR_MSG", "주문전 현 테이블 주문정보 조회-Request Fail!!" } }).ToString();
                            isFail = true;
                        }

                        #region Stock Management Validation
                        if (!isFail)
                        {
                            //주문등록하려는 상품의 재고 수량이 있는지 검사
                            if (isOrderReq && AppConfig.ShopEnv.UseStockMgr != "0")
                            {
                                var selectSql = @"SELECT A.PROD_CD, A.PLUS_STOCK_MGR_YN, A.STOCK_INIT_QTY, A.STOCK_CUR_QTY
                                                FROM SCD_PRODM_T A LEFT OUTER JOIN SCD_TOKEY_T B ON A.PROD_CD = B.PROD_CD
                                                WHERE A.PLUS_STOCK_MGR_YN = 'Y' AND A.USE_YN='Y' AND B.USE_YN='Y'";
                                if (!DbManager.Instance.GetDataTable(out DataTable stockDt, out var dberrText, "", "", selectSql))
                                {
                                    sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "    " }, { "ERROR_CD", "EN101" }, { "ERROR_MSG", "재고관리 현재수량 DB 조회 실패" } }).ToString());
                                    isFail = true;
                                }

                                // Here the data is read through the POS response model, and
                                // set-item codes are parsed before lookup.
                                MetaOrderInfo_Res orderInfo = JsonConvert.DeserializeObject<MetaOrderInfo_Res>(data);
                                int stockCurQty = 0;
                                bool isStockReceived = true;
                                List<string> outOfStockProds = new List<string>();
                                List<string> insufficientProds = new List<string>();
                                orderInfo.ITEM_INFO.ForEach(t =>
                                {
                                    if (stockDt.Select(ProdCodeFilter(t.ITEM_CD)).Count() < 1) return;
                                    stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(t.ITEM_CD))[0]["STOCK_CUR_QTY"]);
                                    if (stockCurQty < 1)
                                    {
                                        outOfStockProds.Add(t.ITEM_NM);
                                        isStockReceived = false;
                                    }
                                    else if (stockCurQty < t.ITEM_QTY)
                                    {
                                        insufficientProds.Add(t.ITEM_NM);
                                        isStockReceived = false;
                                    }

                                    if (t.SETITEM_CNT > 0)
                                    {
                                        t.SETITEM_INFO.ForEach(r =>
                                        {
                                            // The code before the first "%" is taken and its first
                                            // three characters are dropped; for example,
                                            // "ABC1234%x" gives 1234. Codes starting with "SDA"
                                            // are skipped. A code shorter than three characters
                                            // makes Substring throw, and the outer catch turns
                                            // that into EN999.
                                            string prodCode = r.PROD_I_CD.Split("%")[0].Substring(3);
                                            if (stockDt.Select(ProdCodeFilter(prodCode)).Count() < 1 || r.PROD_I_CD.Substring(0, 3) == "SDA")
                                            {
                                                return;
                                            }
                                            stockCurQty = Util.ToInt(stockDt.Select(ProdCodeFilter(prodCode))[0]["STOCK_CUR_QTY"]);
                                            if (stockCurQty < 1)
                                            {
                                                outOfStockProds.Add(r.PROD_I_NM);
                                                isStockReceived = false;
                                            }
                                            else if (stockCurQty < r.QTY)
                                            {
                                                insufficientProds.Add(r.PROD_I_NM);
                                                isStockReceived = false;
                                            }
                                        });
                                    }
                                });

                                // The same precedence applies: EN302 for out-of-stock wins over
                                // EN303 for insufficient stock.
                                if (!isStockReceived)
                                {
                                    isFail = true;
                                    if (outOfStockProds.Count > 0)
                                    {
                                        sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "6011" }, { "ERROR_CD", "EN302" }, { "ERROR_MSG", String.Join(", ", outOfStockProds) + " 재고가 소진되었습니다." } }).ToString());
                                        
                                    }
                                    else if (insufficientProds.Count > 0)
                                    {
                                        sendStr = ((new JObject { { "VERSION", "0010" }, { "WORK_CD", "6011" }, { "ERROR_CD", "EN303" }, { "ERROR_MSG", String.Join(", ", insufficientProds) + " 재고가 부족합니다." } }).ToString());
                                    }
                                }
                            }
                        }
                        #endregion Stock Management Validation
                    }
#endregion
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged to file under Tag and answered with EN999, a WORK_CD of
                // four spaces and the exception message.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                sendStr = (new JObject { { "VERSION", "0010" }, { "WORK_CD", "    " }, { "ERROR_CD", "EN999" }, { "ERROR_MSG", ex.Message } }).ToString();
                isFail = true;
            }

            return sendStr;
        }

        #region 주문 데이터 저장

        /// <summary>
        /// 주문 데이터 DB 저장: POS 가 E0000 으로 받은 6010/8020 요청 전문(reqData)을 주문번호(orderNo)와 ORDER_SEQ 로
        /// TBO_ODHDR_T(헤더), TBO_ODDTL_T(상품), TBO_ODSET_T(세트), TBO_ODPAY_T(결제)에 저장 (주문내역 N510/N540 조회 대상).
        /// 헤더 값은 POS 응답(rspData) → 요청 → 기본값 순, 합계가 없으면 상품 합계. POS 응답이 E0000 이 아니면 저장하지 않음.
        /// </summary>
        private bool SaveOrderData(string reqData, string orderNo, string rspData, out string errMsg)
        {
            errMsg = "";
            try
            {
                JObject rsp = Util.JsonParse(rspData);
                // A response that does not parse or is not E0000 returns true, so the caller sees
                // success even though nothing is written.
                if (rsp == null || Util.ToString(rsp["ERROR_CD"]) != "E0000")
                    return true;

                JObject req = Util.JsonParse(reqData);
                // A missing or non-array ITEM_INFO or PAYMENT_INFO counts as empty, so the header
                // is still written and the other tables receive no rows.
                JArray items = req["ITEM_INFO"] as JArray ?? new JArray();
                JArray pays = req["PAYMENT_INFO"] as JArray ?? new JArray();
                string nowDt = Util.GetDateTimeNow();
                // The passed order number wins, and the request's ORDER_NO is used only when it is
                // empty.
                if (string.IsNullOrEmpty(orderNo)) orderNo = Util.ToString(req["ORDER_NO"]);
                // A missing, zero or negative ORDER_SEQ becomes 1; for example, "0" is stored as
                // 1.
                int orderSeq = Math.Max(Util.ToInt(req["ORDER_SEQ"]), 1);
                // Returns the trimmed response value, else the trimmed request value, else the
                // default as a string. For example, a TOTAL_AMT absent from both, with item
                // amounts 1000 and 500, falls back to 1500.
                string Val(string key, object def)
                {
                    string v = Util.ToString(rsp[key]).Trim();
                    if (v == "") v = Util.ToString(req[key]).Trim();
                    return v == "" ? Util.ToString(def) : v;
                }

                // Sums, status and cancel flags follow Val. The print, prepayment and sale-date
                // fields read only the request, with their own defaults. INS_DATE takes the first
                // eight characters of the timestamp and INS_TIME the remainder.
                JObject hdr = new JObject
                {
                    { "ORDER_NO", orderNo }, { "ORDER_SEQ", orderSeq }, { "TBL_NO", Val("TBL_NO", "") },
                    { "TOTAL_AMT", Util.ToDouble(Val("TOTAL_AMT", items.Sum(x => Util.ToDouble(x["ITEM_AMT"])))) },
                    { "TOTAL_VAT", Util.ToDouble(Val("TOTAL_VAT", items.Sum(x => Util.ToDouble(x["ITEM_VAT"])))) },
                    { "TOTAL_DC", Util.ToDouble(Val("TOTAL_DC", items.Sum(x => Util.ToDouble(x["ITEM_DC"])))) },
                    { "ORDER_STATUS", Val("ORDER_STATUS", "1") }, { "CANCEL_YN", Val("CANCEL_YN", "N") },
                    { "PRINT_YN", Util.ToString(req["PRINT_YN"]) == "" ? "Y" : Util.ToString(req["PRINT_YN"]) },
                    { "USER_PRINT_YN", Util.ToString(req["USER_PRINT_YN"]) == "" ? "N" : Util.ToString(req["USER_PRINT_YN"]) },
                    { "TOT_INWON", Util.ToInt(req["TOT_INWON"]) },
                    { "PREPAYMENT_YN", Util.ToString(req["PREPAYMENT_YN"]) == "" ? "N" : Util.ToString(req["PREPAYMENT_YN"]) },
                    { "SHOP_CD", AppConfig.Shop.Code }, { "POS_NO", AppConfig.Shop.PosNo },
                    { "INS_DATE", nowDt.Substring(0, 8) }, { "INS_TIME", nowDt.Substring(8) }, { "UPD_DT", nowDt },
                    { "SALE_DATE", Util.ToString(req["SALE_DATE"]) == "" ? AppConfig.Shop.SaleDate : Util.ToString(req["SALE_DATE"]) }
                };

                // After the header, the detail, set and payment rows are written in that order
                // with InsertOrUpdate keys. Because the writes are joined with &&, the first
                // failing table stops the rest and leaves its error in errMsg.
                JArray dtls = new JArray(), sets = new JArray(), payRows = new JArray();
                for (int i = 0; i < items.Count; i++)
                {
                    // A positive ITEM_SEQ is kept; otherwise the item's 1-based position is used.
                    // For example, a third item without ITEM_SEQ gets 3. Its set rows reuse this
                    // number.
                    int itemSeq = Util.ToInt(items[i]["ITEM_SEQ"]) > 0 ? Util.ToInt(items[i]["ITEM_SEQ"]) : i + 1;
                    dtls.Add(new JObject
                    {
                        { "ORDER_NO", orderNo }, { "ORDER_SEQ", orderSeq }, { "ITEM_SEQ", itemSeq },
                        { "ITEM_CD", Util.ToString(items[i]["ITEM_CD"]) }, { "ITEM_NM", Util.ToString(items[i]["ITEM_NM"]) },
                        { "ITEM_QTY", Util.ToDouble(items[i]["ITEM_QTY"]) }, { "ITEM_AMT", Util.ToDouble(items[i]["ITEM_AMT"]) },
                        { "ITEM_VAT", Util.ToDouble(items[i]["ITEM_VAT"]) }, { "ITEM_DC", Util.ToDouble(items[i]["ITEM_DC"]) },
                        { "ITEM_CANCEL_YN", Util.ToString(items[i]["ITEM_CANCEL_YN"]) == "" ? "N" : Util.ToString(items[i]["ITEM_CANCEL_YN"]) },
                        { "ITEM_GB", Util.ToString(items[i]["ITEM_GB"]) }, { "ITEM_MSG", Util.ToString(items[i]["ITEM_MSG"]) }
                    });

                    // Set rows map PROD_I_CD, PROD_I_NM, QTY, AMT and VAT onto the SET_ columns.
                    // SET_SEQ follows the same positive-or-position rule.
                    JArray setItems = items[i]["SETITEM_INFO"] as JArray ?? new JArray();
                    for (int j = 0; j < setItems.Count; j++)
                    {
                        sets.Add(new JObject
                        {
                            { "ORDER_NO", orderNo }, { "ORDER_SEQ", orderSeq }, { "ITEM_SEQ", itemSeq },
                            { "SET_SEQ", Util.ToInt(setItems[j]["SET_SEQ"]) > 0 ? Util.ToInt(setItems[j]["SET_SEQ"]) : j + 1 },
                            { "SET_ITEM_CD", Util.ToString(setItems[j]["PROD_I_CD"]) }, { "SET_ITEM_NM", Util.ToString(setItems[j]["PROD_I_NM"]) },
                            { "SET_QTY", Util.ToDouble(setItems[j]["QTY"]) }, { "SET_AMT", Util.ToDouble(setItems[j]["AMT"]) }, { "SET_VAT", Util.ToDouble(setItems[j]["VAT"]) }
                        });
                    }
                }

                for (int i = 0; i < pays.Count; i++)
                {
                    // PAY_SEQ follows the same rule, and each listed column is copied as a string,
                    // with a missing one becoming empty. Empty PAY_UPD_DT then takes the current
                    // time and empty PAY_CANCEL_YN takes "N".
                    JObject pay = new JObject { { "ORDER_NO", orderNo }, { "ORDER_SEQ", orderSeq }, { "PAY_SEQ", Util.ToInt(pays[i]["PAY_SEQ"]) > 0 ? Util.ToInt(pays[i]["PAY_SEQ"]) : i + 1 } };
                    foreach (string col in new[] { "PAY_KIND", "PAY_AMT", "PAY_VAT", "PAY_APV_NO", "PAY_APV_DATE", "PAY_CARD_NO", "PAY_UPD_DT", "PAY_CANCEL_YN", "PAY_CARD_TYPE", "PAY_CARD_MONTH" })
                    {
                        pay[col] = Util.ToString(pays[i][col]);
                    }
                    if (Util.ToString(pay["PAY_UPD_DT"]) == "") pay["PAY_UPD_DT"] = nowDt;
                    if (Util.ToString(pay["PAY_CANCEL_YN"]) == "") pay["PAY_CANCEL_YN"] = "N";
                    payRows.Add(pay);
                }

                // 같은 주문번호/순번의 재전송(8020 등)은 갱신
                return DbManager.Instance.SetDataTable("TBO_ODHDR_T", Util.JarrayToDataTable(new JArray(hdr)), out errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ")
                    && DbManager.Instance.SetDataTable("TBO_ODDTL_T", Util.JarrayToDataTable(dtls), out errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ", "ITEM_SEQ")
                    && DbManager.Instance.SetDataTable("TBO_ODSET_T", Util.JarrayToDataTable(sets), out errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ", "ITEM_SEQ", "SET_SEQ")
                    && DbManager.Instance.SetDataTable("TBO_ODPAY_T", Util.JarrayToDataTable(payRows), out errMsg, SetDataTableModes.InsertOrUpdate, "ORDER_NO", "ORDER_SEQ", "PAY_SEQ");
            }
            catch (Exception ex)
            {
                // Any exception is logged to file, and the method returns false with the exception
                // message in errMsg.
                errMsg = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                return false;
            }
        }

        #endregion
    }
}

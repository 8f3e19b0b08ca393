/*
 * Handles tablet and POS requests for table order lists, staff call services, call-message pushes
 * and product changes, and builds the JSON reply for each. Most handlers start from a reply
 * holding VERSION "0010", a WORK_CD and ERROR_CD "E0000", then overwrite ERROR_CD with EN101 (read
 * failed), EN201 (write or POS failure) or EN999 (exception). Call-service requests are inserted
 * into TBO_CLSVC_T and re-read with their master names before being pushed to tablets through
 * _agentController. Confirmations mark the order through DbManager, notify tablets and close the
 * matching popup by UUID. Product changes update SCD_PRODM_T and then the sold-out and
 * guide-message tables under one lock.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nice.Com;
using GartaZa.data.model.FromTablet;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// Relays a table order-list request to the POS and, when NATION_CD is given, rewrites
        /// product and set-item names in the POS reply with multilingual names from SCD_TOMLD_T.
        /// </summary>
        private JObject GetOrderListByTable(string data)
        {
            JObject resJson = new JObject(); try
            {
                // resObj is built from an empty JSON object, so it starts with default values
                // before these assignments.
                OrderInfoByTable_Res resObj = JsonConvert.DeserializeObject<OrderInfoByTable_Res>(resJson.ToString());
                resObj.VERSION = "0010";
                resObj.WORK_CD = "8061";
                resObj.ERROR_CD = "E0000";
                resObj.ERROR_MSG = string.Empty;
                string nation_cd = DataProvider.GetValue(data, "NATION_CD");
                DataTable dt;
                string message;
                // Single quotes in the nation code are doubled before being placed in the filter,
                // and a null USE_YN counts as in use. If the read fails, the still-empty reply is
                // returned with only EN101 and the message.
                if (!DbManager.Instance.GetDataTable("SCD_TOMLD_T", out dt, out message, "NATION_CD = '" + (nation_cd ?? string.Empty).Replace("'", "''") + "' AND COALESCE(USE_YN, 'Y') != 'N'"))
                {
                    resJson["ERROR_CD"] = "EN101";
                    resJson["ERROR_MSG"] = message;
                    return resJson;
                }

                string resData;
                // The caller's request data is forwarded to the POS unchanged.
                if (_posController.Request(string.Empty, data, out resData, out message))
                {
                    // Without a nation code the POS reply is returned exactly as parsed, with no
                    // name translation.
                    if (string.IsNullOrEmpty(nation_cd))
                    {
                        resJson = resData.JsonParse();
                    }
                    else 
                    {
                        resJson = resData.JsonParse();
                        JArray jarr = new JArray();
                        // 메시지 조건 다국어 처리
                        resObj.ERROR_CD = Util.ToString(resJson["ERROR_CD"]);
                        resObj.ERROR_MSG = Util.ToString(resJson["ERROR_MSG"]);
                        resObj.ITEM_CNT = resJson["ITEM_CNT"].ToInt();
                        if (resJson.ContainsKey("ITEM_INFO"))
                        {
                            // jarr is the same token held inside resJson, so name edits made
                            // through it land in the returned reply. A non-array ITEM_INFO is
                            // treated as an empty list and leaves the reply unchanged.
                            jarr = resJson["ITEM_INFO"] as JArray;
                            if (jarr == null)
                                jarr = new JArray();

                            for (int i = 0; i < jarr.Count; i++)
                            {
                                // Items without SETITEM_INFO are skipped completely, so their
                                // ITEM_NM is not translated either.
                                if (Util.JsonContainsKey(jarr[i] as JObject, "SETITEM_INFO") == false)
                                {
                                    continue;
                                }

                                // 상품명 다국어 처리
                                string itemCd = ((JObject)jarr[i])["ITEM_CD"].ToString();
                                // Class '98' rows hold product names keyed by product code, and
                                // only the first matching row is used. An item with no matching
                                // row keeps its POS name and its set items are not visited.
                                DataRow[] prodRow = dt.Select("TO_CLS_CD = '98' AND TO_CLS_DTL_CD = '" + itemCd + "'");
                                if (prodRow == null || prodRow.Length <= 0)
                                {
                                    continue;
                                }

                                string prodName = AppUtil.ConvertMultiLanguage(prodRow[0]["MULTILANG_NM_UNICODE"]);
                                ((JObject)jarr[i])["ITEM_NM"] = prodName;

                                // 세트 상품명 다국어 처리
                                JArray setJarr = ((JObject)jarr[i])["SETITEM_INFO"] as JArray;
                                if (setJarr == null)
                                {
                                    continue;
                                }

                                foreach (JObject setItem in setJarr)
                                {
                                    var setitemCd = setItem["PROD_I_CD"].ToString();
                                    if (string.IsNullOrEmpty(setitemCd))
                                    {
                                        continue;
                                    }

                                    DataRow[] setProdRow = dt.Select("TO_CLS_CD = '98' AND TO_CLS_DTL_CD = '" + setitemCd + "'");
                                    if (setProdRow != null && setProdRow.Length > 0)
                                    {
                                        var setProdName = AppUtil.ConvertMultiLanguage(setProdRow[0]["MULTILANG_NM_UNICODE"]);
                                        setItem["PROD_I_NM"] = setProdName;
                                    }
                                    else
                                    {
                                        // A set item with no class '98' row keeps its POS name
                                        // unless the POS type is OKPOS. In that case the name is
                                        // looked up a second time as a class '94' row keyed by
                                        // SDA_CD.
                                        if (AppConfig.GetPosType() == PosType.OKPOS)
                                        {
                                            // 품절 상품은 sda 코드로 다국어 명 조회
                                            var sdaCd = setItem["SDA_CD"].ToString();
                                            if (string.IsNullOrEmpty(sdaCd))
                                            {
                                                continue;
                                            }
                                            var sdaRow = dt.Select("TO_CLS_CD = '94' AND TO_CLS_DTL_CD = '" + sdaCd + "'");
                                            if (sdaRow != null && sdaRow.Length > 0)
                                            {
                                                var sdaName = AppUtil.ConvertMultiLanguage(sdaRow[0]["MULTILANG_NM_UNICODE"]);
                                                setItem["PROD_I_NM"] = sdaName;
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }
                else
                {
                    // When the POS request fails, whatever reply text came back is parsed and
                    // returned as the response.
                    resJson = resData.JsonParse();
                    resObj.ERROR_CD = Util.ToString(resJson["ERROR_CD"]);
                    resObj.ERROR_MSG = Util.ToString(resJson["ERROR_MSG"]);
                }
            }
            catch (Exception ex)
            {
                // The error keys are written onto whichever object resJson holds at this point,
                // which may already be the parsed POS reply.
                resJson["ERROR_CD"] = "EN999";
                resJson["ERROR_MSG"] = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            // Every outcome, including errors, is logged before returning.
            LogManager.Instance.Write(resJson.ToString(), LogOption.File, Tag);
            return resJson;
        }

        /// <summary>
        /// Asks the POS for the orders on a table with WORK_CD 8060 and returns the
        /// POS_ITEM_ORDER_NO of the first item. It returns the empty string for an empty table
        /// number, a failed request, a non-E0000 reply or a zero ITEM_CNT.
        /// </summary>
        private string GetMetaPosOrderNo(string tblNo)
        {
            var resMetaPosOrderNo = "";
            try
            {
                JObject reqJson = new JObject();
                string resData;
                string resMessage;

                if (!string.IsNullOrEmpty(tblNo))
                {
                    reqJson.Add("VERSION", "0010");
                    reqJson.Add("WORK_CD", "8060");
                    reqJson.Add("TBL_NO", tblNo);
                }
                else
                {
                    return resMetaPosOrderNo;
                }

                if (!_posController.Request(string.Empty, Util.ToString(reqJson), out resData, out resMessage))
                {
                    return resMetaPosOrderNo;
                }

                // The reply is mapped onto the same OrderInfoByTable_Res type used for the 8061
                // order list.
                var resObj = JsonConvert.DeserializeObject<OrderInfoByTable_Res>(resData);
                if(resObj != null && resObj.ERROR_CD == "E0000")
                {
                    if(resObj != null && resObj.ITEM_CNT > 0)
                    {
                       return resMetaPosOrderNo = resObj.ITEM_INFO.FirstOrDefault().POS_ITEM_ORDER_NO;
                    }
                    else
                    {
                        return resMetaPosOrderNo;
                    }
                }
                else
                {
                    return resMetaPosOrderNo;
                }
            }
            catch (Exception ex)
            {                
                // Exceptions are only logged, and the caller receives the empty string.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            return resMetaPosOrderNo;
        }

        /// <summary>
        /// Records a staff call from a tablet under a newly issued order number. It then pushes the
        /// enriched request back to tablets as N320 and can show the agent popup. The N311 reply
        /// carries ORDER_NO only after the insert succeeds.
        /// </summary>
        private JObject ReqCallSvc(string data)
        {
            JObject res = new JObject();

            res.Add("VERSION", "0010");
            res.Add("WORK_CD", "N311");
            res.Add("ERROR_CD", "E0000");
            res.Add("ERROR_MSG", "");
            res.Add("ORDER_NO", "");

            string orderNo;
            string message;
            // The order number is issued before the request is parsed, so a failure here returns
            // EN101 without reading the data.
            if (!DbManager.Instance.CreateOrderNo(out orderNo, out message))
            {
                res["ERROR_CD"] = "EN101";
                res["ERROR_MSG"] = message;
                return res;
            }

            JObject reqJson = data.JsonParse();
            // An empty UUID is added when missing, so the message later pushed to tablets and
            // shown in the popup always has the key.
            if (!reqJson.ContainsKey("UUID"))
            {
                reqJson.Add("UUID", "");
            }

            try
            {
                string tblNo = Util.ToString(reqJson["TBL_NO"]);
                string nowDt = Util.GetDateTimeNow();
                JArray jarr = reqJson["CALL_SVC_LIST"] as JArray;
                // Each call line is stamped with the shared order number, table, shop, POS number
                // and one timestamp. With a 14-character timestamp, INS_DATE takes the first 8
                // characters and INS_TIME the remaining 6.
                for (int i = 0; i < jarr.Count; i++)
                {
                    jarr[i]["ORDER_NO"] = orderNo;
                    jarr[i]["TBL_NO"] = tblNo;
                    jarr[i]["SHOP_CD"] = AppConfig.Shop.Code;
                    jarr[i]["POS_NO"] = AppConfig.Shop.PosNo;
                    jarr[i]["INS_DATE"] = nowDt.Substring(0, 8);
                    jarr[i]["INS_TIME"] = nowDt.Substring(8, nowDt.Length - 8);
                }

                // The stamped lines are inserted as rows of TBO_CLSVC_T. A failed insert returns
                // EN201, and nothing is sent to tablets.
                if (!DbManager.Instance.SetDataTable("TBO_CLSVC_T", Util.JarrayToDataTable(jarr), out message, SetDataTableModes.Insert))
                {
                    res["ERROR_CD"] = "EN201";
                    res["ERROR_MSG"] = message;
                }
                else
                {
                    res["ORDER_NO"] = orderNo;

                    // Without an agent controller the insert still succeeds and the reply still
                    // carries ORDER_NO, but no tablet push or popup happens.
                    if (_agentController != null)
                    {
                        DataTable dt = new DataTable();

                        // For a nonzero, non-null code the master name from SCD_CLSVC_T is used
                        // and the stored line name is the fallback. Code '0000' always keeps the
                        // name stored with the line.
                        string query = $@"
                                        SELECT A.SHOP_CD , A.POS_NO , A.ORDER_NO, A.TBL_NO , A.CALL_SVC_CD ,
                                         CASE
                                          WHEN A.CALL_SVC_CD IS NOT NULL AND A.CALL_SVC_CD != '0000' THEN 
                                           COALESCE(B.CALL_SVC_NM, A.CALL_SVC_NM)
                                          ELSE A.CALL_SVC_NM
                                         END AS CALL_SVC_NM ,
                                         A.CALL_SVC_STATUS , A.CALL_SVC_UPRC , A.CALL_SVC_QTY , A.CALL_SVC_DC , A.CALL_SVC_AMT , A.CALL_SVC_VAT ,A.INS_DATE , A.UPD_DT 
                                        FROM TBO_CLSVC_T A LEFT OUTER JOIN
                                         SCD_CLSVC_T B ON A.CALL_SVC_CD = B.CALL_SVC_CD
                                        WHERE A.ORDER_NO = '{orderNo}'";

                        // If the re-read fails, the request is still pushed as N320 with its
                        // original names.
                        if (!DbManager.Instance.GetDataTable(string.Empty, out dt, out message, string.Empty, string.Empty, query))
                        {
                            reqJson["WORK_CD"] = "N320";
                            reqJson.Add("ORDER_NO", orderNo);
                        }
                        else
                        {
                            JArray jarrcallSvc = Util.DataTableToJarray(dt);

                            // With zero rows returned the loop never runs, so the push keeps the
                            // request's own WORK_CD and has no ORDER_NO added.
                            for (int i = 0; i < jarrcallSvc.Count; i++) {
                                reqJson["WORK_CD"] = "N320";
                                // ORDER_NO is added only on the first pass, since JObject.Add
                                // throws when the property already exists.
                                if (reqJson["ORDER_NO"] == null) 
                                {
                                    reqJson.Add("ORDER_NO", orderNo);
                                }
                                // Row i of the query result is paired with entry i of
                                // CALL_SVC_LIST purely by position.
                                reqJson["CALL_SVC_LIST"][i]["CALL_SVC_NM"] = Util.ToString(dt.Rows[i]["CALL_SVC_NM"]);
                            }
                        }

                        string sendData = reqJson.ToString();
                        // The whole request object, with its UUID, order number and resolved
                        // names, is the payload pushed to tablets.
                        _agentController.SendToTablet("N320", sendData);

                        if (AppConfig.GetIsUseAgentPopup())
                        {
                            // The same payload is deserialized into CallService_Res so the popup
                            // shows what tablets received.
                            _frmCallNotification.ShowForm(JsonConvert.DeserializeObject<CallService_Res>(sendData));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An ORDER_NO set before the exception stays in the reply alongside EN999.
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return res;
        }

        /// <summary>
        /// Marks a call-service order as confirmed and answers N331. It then tells tablets with
        /// N940 and closes the call popup showing that UUID.
        /// </summary>
        private JObject ReqCallSvcConfirm(string data)
        {
            JObject res = new JObject();
            JObject reqJson = data.JsonParse();

            res.Add("VERSION", "0010");
            res.Add("WORK_CD", "N331");
            res.Add("ERROR_CD", "E0000");
            res.Add("ERROR_MSG", "");

            string orderNo = Util.ToString(reqJson["ORDER_NO"]);
            string uuid = Util.ToString(reqJson["UUID"]);
            string message;
            // A failed confirm returns EN201, and no tablet message is sent.
            if (!DbManager.Instance.CallSvcConfirm(orderNo, out message))
            {
                res["ERROR_CD"] = "EN201";
                res["ERROR_MSG"] = message;
            }
            else
            {
                JObject json = new JObject();
                try
                {
                    // Without an agent controller the confirm succeeds silently, with no N940 and
                    // no popup close.
                    if (_agentController != null)
                    {
                        json.Add("VERSION", "0010");
                        json.Add("WORK_CD", "N940");
                        json.Add("ORDER_NO", orderNo);
                        json.Add("UUID", uuid);
                        // The popup is closed by the UUID read back from the sent JSON, so it
                        // matches what tablets were told.
                        _agentController.SendToTablet("N940", json.ToString());
 
                        // 확인완료 화면이 떠있으면 닫음. 
                        _frmCallNotification.CloseForm(JsonConvert.DeserializeObject<CallServiceConfirm_Res>(json.ToString()).UUID);
                    }
                }
                catch(Exception ex)
                {
                    res["ERROR_CD"] = "EN999";
                    res["ERROR_MSG"] = ex.Message;
                    LogManager.Instance.Write(ex.Message, LogOption.File ,LogLevel.Error, Tag);
                }
            }

            return res;
        }


        /// <summary>
        /// Follows the same steps as ReqCallSvcConfirm and calls the same DbManager.CallSvcConfirm
        /// on the order number. It differs only in answering N631, pushing N640 and closing the
        /// new-order alarm form instead of the call popup.
        /// </summary>
        private JObject ReqNewOrderFormClose(string data)
        {
            JObject res = new JObject();
            JObject reqJson = data.JsonParse();

            res.Add("VERSION", "0010");
            res.Add("WORK_CD", "N631");
            res.Add("ERROR_CD", "E0000");
            res.Add("ERROR_MSG", "");

            string orderNo = Util.ToString(reqJson["ORDER_NO"]);
            string uuid = Util.ToString(reqJson["UUID"]);
            string message;
            if (!DbManager.Instance.CallSvcConfirm(orderNo, out message))
            {
                res["ERROR_CD"] = "EN201";
                res["ERROR_MSG"] = message;
            }
            else
            {
                JObject json = new JObject();
                try
                {
                    if (_agentController != null)
                    {
                        json.Add("VERSION", "0010");
                        json.Add("WORK_CD", "N640");
                        json.Add("ORDER_NO", orderNo);
                        json.Add("UUID", uuid);
                        _agentController.SendToTablet("N640", json.ToString());
                        // 확인완료 화면이 떠있으면 닫음. 
                        _frmNewOrderAlarm.CloseForm(JsonConvert.DeserializeObject<CallServiceConfirm_Res>(json.ToString()).UUID);
                    }
                }
                catch (Exception ex)
                {
                    res["ERROR_CD"] = "EN999";
                    res["ERROR_MSG"] = ex.Message;
                    LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                }
            }

            return res;
        }

        /// <summary>
        /// 호출서비스 마스터 조회 (N300 → N301): 사용중인 호출서비스(SCD_CLSVC_T) 목록
        /// </summary>
        private JObject SetCallSvc(string data)
        {
            // Count 0 and an empty list are preset, so an EN101 reply still carries both keys.
            JObject res = new JObject
            {
                { "VERSION", "0010" }, { "WORK_CD", "N301" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" },
                { "CALL_SVC_CNT", 0 }, { "CALL_SVC_LIST", new JArray() }
            };

            // Only rows with USE_YN 'Y' are returned, ordered by code, with price and maximum
            // quantity cast to integers.
            string query = @"SELECT CALL_SVC_CD, CALL_SVC_NM, CAST(CALL_SVC_UPRC AS INTEGER) AS CALL_SVC_UPRC, CAST(SVC_MAX_QTY AS INTEGER) AS SVC_MAX_QTY,
                                    USE_YN, CALL_SVC_TYPE_CD, PROD_CD, DEFAULT_YN
                             FROM SCD_CLSVC_T WHERE USE_YN = 'Y' ORDER BY CALL_SVC_CD";
            if (!DbManager.Instance.GetDataTable(out DataTable dt, out string errMsg, "", "", query))
            {
                res["ERROR_CD"] = "EN101";
                res["ERROR_MSG"] = errMsg;
                return res;
            }

            JArray list = Util.DataTableToJarray(dt);
            res["CALL_SVC_CNT"] = list.Count;
            res["CALL_SVC_LIST"] = list;
            return res;
        }

        /// <summary>
        /// 호출서비스 메시지 리스트 조회 (N210 → N211): 호출서비스(SCD_CLSVC_T)를 메시지 코드/명칭으로 전달
        /// </summary>
        private string GetCallMsgList(string data)
        {
            CallMsgInfo_Res res = new CallMsgInfo_Res();
            // Unlike SetCallSvc, all rows are returned whatever their USE_YN, and nulls are
            // reported as USE_YN 'Y' and DEFAULT_YN 'N'. The columns are renamed to CALL_MSG_CD
            // and CALL_MSG_NM.
            string query = @"SELECT CALL_SVC_CD AS CALL_MSG_CD, CALL_SVC_NM AS CALL_MSG_NM, COALESCE(USE_YN, 'Y') AS USE_YN, COALESCE(DEFAULT_YN, 'N') AS DEFAULT_YN
                             FROM SCD_CLSVC_T ORDER BY CALL_SVC_CD";
            if (!DbManager.Instance.GetDataTable(out DataTable dt, out string errMsg, "", "", query))
            {
                res.ERROR_CD = "EN101";
                res.ERROR_MSG = errMsg;
            }
            else
            {
                // The DataTable is serialized to a JSON array of row objects and read back as
                // CALLMSGLIST items, so fields are matched by the renamed column names.
                res.CALL_MSG_LIST = JsonConvert.DeserializeObject<System.Collections.Generic.List<CALLMSGLIST>>(JsonConvert.SerializeObject(dt));
                res.CALL_MSG_CNT = res.CALL_MSG_LIST.Count;
            }

            return JsonConvert.SerializeObject(res);
        }

        /// <summary>
        /// 호출서비스 메시지 수신 (N220), 테이블 단말에게 전송 (N221 푸시, 테이블 단말은 TBL_NO 로 판단) 후 N221 응답
        /// </summary>
        private string ReqCallMsgToTablet(string data)
        {
            JObject res = new JObject { { "VERSION", "0010" }, { "WORK_CD", "N221" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" } };
            try
            {
                // The request is forwarded as the push payload after only WORK_CD and the count
                // are rewritten. A null CALL_MSG_LIST throws here and produces an EN999 reply.
                SendCallMsg_Req callMsg = JsonConvert.DeserializeObject<SendCallMsg_Req>(data);
                callMsg.WORK_CD = "N221";
                // The count is recomputed from the list, so it matches the entries pushed whatever
                // count the sender supplied.
                callMsg.CALL_MSG_CNT = callMsg.CALL_MSG_LIST.Count;
                // With no agent controller the push is skipped and the reply still reports E0000.
                _agentController?.SendToTablet("N221", JsonConvert.SerializeObject(callMsg));
            }
            catch (Exception ex)
            {
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = ex.Message;
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return res.ToString();
        }

        /// <summary>
        /// Applies product changes from TO_CLS_LIST to SCD_PRODM_T, then mirrors the same rows into
        /// the sold-out and, when present, guide-message tables, answering N201.
        /// </summary>
        private JObject ChangeProdInfo(string data)
        {
            // Holding _prodChangeObj keeps any other caller locking it from running a product
            // change at the same time.
            lock (_prodChangeObj)
            {
                JObject res = new JObject();

                res.Add("VERSION", "0010");
                res.Add("WORK_CD", "N201");
                res.Add("ERROR_CD", "E0000");
                res.Add("ERROR_MSG", "");

                try
                {
                    JObject json = data.JsonParse();
                    DataTable dt = Util.JobjectToDataTable(json, "TO_CLS_LIST");
                    // An empty TO_CLS_LIST touches no table and returns E0000.
                    if (dt.Rows.Count > 0)
                    {
                        string message;
                        if (AppConfig.GetPosType() == PosType.OKPOS)
                        {
                            JArray jarrChangeProdInfo = Util.DataTableToJarray(dt);

                            foreach (JToken item in jarrChangeProdInfo) {
                                string prodCd = "";
                                if (Util.ToString(item["PROD_CD"]).Length > 6 && item["PROD_CD"] != null)
                                {
                                    // For OKPOS only codes longer than 6 characters are rewritten,
                                    // using the part before the first '%'. That part loses its
                                    // "SDS" prefix, or becomes empty if it has none. For example,
                                    // "SDS12345%01" becomes "12345" and "ABC1234" becomes "".
                                    // Codes of 6 characters or fewer are kept.
                                    prodCd = Util.ToString(item["PROD_CD"]).Split("%")[0].Substring(0, 3) == "SDS" ? Util.ToString(item["PROD_CD"]).Split("%")[0].Substring(3) : "";
                                    item["PROD_CD"] = prodCd;
                                }
                            }
                            dt = Util.JarrayToDataTable(jarrChangeProdInfo);
                        }

                        // Rows are matched on PROD_CD. A failure returns EN201, and the sold-out
                        // and guide tables are left alone.
                        if (!DbManager.Instance.SetDataTable("SCD_PRODM_T", dt, out message, SetDataTableModes.Update, "PROD_CD"))
                        {
                            res["ERROR_CD"] = "EN201";
                            res["ERROR_MSG"] = message;
                        }
                        else
                        {
                            // 품절 안내 리스트에 추가
                            var soldoutDt = dt.Copy();
                            // The copy gets a SHOP_CD column whose default is the current shop
                            // code, giving each copied row its shop for the composite key.
                            DataColumn colShopCd = new DataColumn("SHOP_CD");
                            colShopCd.DefaultValue = AppConfig.Shop.Code;
                            soldoutDt.Columns.Add(colShopCd);
                            // Rows are inserted or updated by SHOP_CD plus PROD_CD, and product
                            // data is refreshed only when this write succeeds.
                            if (!DbManager.Instance.SetDataTable("TBO_SOLDOUT_T", soldoutDt, out message, SetDataTableModes.InsertOrUpdate, new string[] { "SHOP_CD", "PROD_CD" }))
                            {
                                res["ERROR_CD"] = "EN201";
                                res["ERROR_MSG"] = message;
                            }
                            else
                            {
                                RefreshProduct();
                            }

                            // The guide-message write runs even after a failed sold-out write, and
                            // its own failure overwrites the earlier error message. When both
                            // succeed, RefreshProduct runs twice.
                            if (soldoutDt.Columns.Contains("GUIDE_MSG_YN"))
                            {
                                if (!DbManager.Instance.SetDataTable("TBO_GUIDEMSG_T", soldoutDt, out message, SetDataTableModes.InsertOrUpdate, new string[] { "SHOP_CD", "PROD_CD" }))
                                {
                                    res["ERROR_CD"] = "EN201";
                                    res["ERROR_MSG"] = message;
                                }
                                else
                                {
                                    RefreshProduct();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and reported in the reply as EN999.
                    res["ERROR_CD"] = "EN999";
                    res["ERROR_MSG"] = ex.Message;
                    LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                }

                return res;
            }
        }

    }
}

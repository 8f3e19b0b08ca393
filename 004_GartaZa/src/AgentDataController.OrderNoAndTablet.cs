/*
 * Builds the JSON responses an agent server returns for several tablet-facing requests: issuing
 * order numbers, binding tablets to tables, checking tablet logins and supplying the shop's login
 * credentials. Each handler starts from a response preset with success code "E0000" and overwrites
 * ERROR_CD and ERROR_MSG when a step fails, so callers read the outcome from the returned object
 * rather than from exceptions. Order-number issuance first checks the POS (a short probe through
 * GetVersionInfo when no table is given, otherwise TableLock with TableLock_OKDC) and then
 * branches on the configured POS type. For OKPOS it asks the POS for the table's existing order
 * and continues its sequence; for META it draws a number from the local database. Tablet
 * registration, login checks and the shop-login lookup read and write local database tables
 * through DbManager, and SetOrderNo fills in a missing ORDER_NO on a request payload.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GartaZa.data.model.FromTablet;
using System;
using System.Data;
using System.Linq;

namespace GartaZa
{
    /// <summary>
    /// Agent 서버에서 처리하는 전문 RES 데이터 조립
    /// </summary>
    public partial class AgentDataController : ServerController 
    {
        #region 주문번호 생성 (n501)

        /// <summary>
        /// Returns an N501 response whose ORDER_NO, POS_ORDER_NO and ORDER_SEQ depend on the path
        /// taken. Failures set an error code and return early or fall through to the end. Any
        /// exception is logged and becomes EN999 with the exception message.
        /// </summary>
        private JObject CreateOrderNo(string data)
        {
            JObject res = new JObject();
            res.Add("VERSION", "0010");
            res.Add("WORK_CD", "N501");
            res.Add("ERROR_CD", "E0000");
            res.Add("ERROR_MSG", "");
            res.Add("ORDER_NO", "");
            res.Add("POS_ORDER_NO", "");
            // ORDER_SEQ stays 0 on the META path and for any POS type other than OKPOS or META,
            // because only the OKPOS branch assigns it.
            res.Add("ORDER_SEQ", 0); // 주문순번은 001부터 시작 값이 같이 내려옴.

            try
            {
                // A blank or whitespace-only TBL_NO means no table is bound, so only POS
                // reachability is checked and no table lock is attempted.
                string tableNo = DataProvider.GetValue(data, "TBL_NO").Trim();
                if (tableNo == "")
                {
                    if (!GetVersionInfo()) // POS 연결상태를 확인하기 위한 용도
                    {
                        res["ERROR_CD"] = "EN202";
                        res["ERROR_MSG"] = "POS 접속 오류";
                        return res;
                    }
                }
                else
                {
                    // TableLock both queries the POS and confirms the table exists locally. Its
                    // error message is passed through unchanged under EN202.
                    if (!TableLock(tableNo, out string errMsg))
                    {
                        res["ERROR_CD"] = "EN202";
                        res["ERROR_MSG"] = errMsg;
                        return res;
                    }
                }

                // A POS type that is neither OKPOS nor META leaves ORDER_NO and POS_ORDER_NO empty
                // while ERROR_CD stays "E0000".
                if (AppConfig.GetPosType().Equals(PosType.OKPOS))
                {
                    // A blank request string means the order-query message could not be built, and
                    // it is reported as EN999 below.
                    string reqData = CreateTextOrderInfo(data);
                    if (!string.IsNullOrWhiteSpace(reqData))
                    {
                        /*
                         * 포스로 전문 요청
                         * 결과 페이로드 예시
                         * 
                         * {
                                "VERSION": "0010",
                                "WORK_CD": "8020",
                                "ERROR_CD": "E0000",
                                "TBL_NO": "3",
                                "GUEST_CNT": 2,
                                "ORDER_TYPE": "6",
                                "ITEM_CNT": 1,
                                "AMT": 16000,
                                "ITEM_INFO": [
                                    {
                                        "ORDER_NO": "",
                                        "ORDER_SEQ": 1,
                                        "POS_ITEM_ORDER_NO": "3NIC28",
                                        "ITEM_CD": "6010032",
                                        "ITEM_NM": "<완제품>1+1",
                                        "TEMPERATURE_FG": "1",
                                        "QTY": 1,
                                        "UNIT_CD": "",
                                        "UNIT_QTY": 0,
                                        "ADDER_INFO": [],
                                        "ORD_DEST_PRT_CD": "kds",
                                        "ORD_DEST_PRT_NM": "KDS Printer"
                                    }
                                ],
                                "ORDER_NO": "NIC28",
                                "ORDER_SEQ": 1
                            }
                        */
                        if (_posController.Request("", reqData, out string resData, out string errMsg))
                        {
                            // Only a non-null response carrying "E0000" is read as an existing
                            // order. Any other code, or a null result, goes to the else branch,
                            // which issues a fresh number.
                            MetaOrderInfo_Res metaOrderInfoRes = JsonConvert.DeserializeObject<MetaOrderInfo_Res>(resData);
                            if (metaOrderInfoRes != null && metaOrderInfoRes.ERROR_CD.Equals("E0000"))
                            {
                                if (metaOrderInfoRes != null && metaOrderInfoRes.ITEM_CNT > 0)
                                {
                                    // Only the first item is read, and only when ITEM_CNT is
                                    // positive. If ITEM_CNT is 0, ORDER_NO stays "" and ORDER_SEQ
                                    // stays 0 even though the POS answered successfully.
                                    res["POS_ORDER_NO"] = metaOrderInfoRes.ITEM_INFO.FirstOrDefault().POS_ITEM_ORDER_NO; //pos에서 내려준 주문번호
                                    string orderNo = metaOrderInfoRes.ITEM_INFO.FirstOrDefault().ITEM_ORDER_NO;
                                    if (!string.IsNullOrWhiteSpace(orderNo)) //agent에서 만든 주문번호
                                    {
                                        res["ORDER_NO"] = orderNo; 
                                    }
                                    // The next sequence is one past the first item's sequence. For
                                    // example, a stored sequence of 1 yields ORDER_SEQ 2, so the
                                    // new order continues the existing order's numbering.
                                    res["ORDER_SEQ"] = Nice.Com.Util.ToInt(metaOrderInfoRes.ITEM_INFO.FirstOrDefault().ITEM_ORDER_SEQ) + 1;
                                }
                            }
                            else //주문조회는 이전 주문건이 없을 때 포스에서 에러('POS 에러정보 : N0021 - 해당 전표가 존재하지 않습니다!')가 올라오므로 우선 신규주문으로 분기 태움.
                            {
                                // ORDER_SEQ is set to 1 below whether or not this call succeeds. A
                                // failure therefore returns EN101 together with a sequence of 1.
                                if (!DbManager.Instance.CreateOrderNo(out string orderNo, out string msg))
                                {
                                    res["ERROR_CD"] = "EN101";
                                    res["ERROR_MSG"] = msg;
                                }
                                else
                                {
                                    res["ORDER_NO"] = orderNo;
                                }
                                res["ORDER_SEQ"] = 1;
                            }
                        }
                        else
                        {
                            // A failed POS request surfaces the POS controller's own message under
                            // EN202.
                            res["ERROR_CD"] = "EN202";
                            res["ERROR_MSG"] = errMsg;
                        }
                    }
                    else
                    {
                        res["ERROR_CD"] = "EN999";
                        res["ERROR_MSG"] = "주문조회 전문 생성 실패";
                    }
                }
                else if (AppConfig.GetPosType().Equals(PosType.META)) //메타는 DB Order No 사용
                {
                    // ORDER_SEQ is left at 0 on this path. The POS order number below is looked up
                    // whether or not the database call succeeded.
                    if (!DbManager.Instance.CreateOrderNo(out string orderNo, out string msg))
                    {
                        res["ERROR_CD"] = "EN101";
                        res["ERROR_MSG"] = msg;
                    }
                    else
                    {
                        res["ORDER_NO"] = orderNo;
                    }

                    // TBL_NO is read again from the raw JSON, untrimmed, unlike tableNo above. A
                    // missing key becomes "" before it is passed to GetMetaPosOrderNo.
                    JObject jdata = Nice.Com.Util.JsonParse(data);
                    string posNo = jdata["TBL_NO"] != null? Nice.Com.Util.ToString(jdata["TBL_NO"]) : "";
                    res["POS_ORDER_NO"] = GetMetaPosOrderNo(posNo);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = ex.Message;
            }

            return res;
        }

        #endregion

        /// <summary>
        /// Returns true only when the POS request succeeds and CheckRespData accepts the reply. Any
        /// exception is logged and turned into false, so callers see a single reachability flag.
        /// </summary>
        public bool GetVersionInfo()
        {
            try
            {
                // POS 접속상태 확인하기 위한 단전문
                string reqString = DataProvider.CreateReqData("8070");
                // The POS error text is discarded here; CreateOrderNo reports its own fixed
                // message when this returns false.
                if (!_posController.Request("", reqString, out string ordData, out string errMsg))
                {
                    return false;
                }

                // The parsed object is ignored; only the validity verdict matters.
                if (!DataProvider.CheckRespData(ordData, out JObject _))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
                return false;
            }

            return true;
        }

        #region 테이블상태조회 N001/테이블 상태 변경 N034

        /// <summary>
        /// 테이블상태조회 테이블을 Lock
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        private bool TableLock(string tableNo, out string errMsg)
        {
            // The steps run in a fixed order: query the POS, confirm the table in the local DB,
            // rewrite an OKPOS reply into lock-status form, then let CheckRespData judge the final
            // reply. A failure at any step returns false with errMsg set.
            try
            {
                /**
                    테이블정보 조회 요청
                    여러테이블 정보 조회시 콤마(,)로 구분해서 요청 
                    targ : NN001 테이블번호를 지정했을 경우 NN034로 Lock을 해줌.
                **/
                string reqString = new JObject(){
                    {"VERSION","0010"},
                    {"WORK_CD","8040" },
                    {"TBL_NO",tableNo },
                    {"LOCK_SW","0" },
                }.ToString();
                // The POS controller's message is replaced with a fixed connection-error text.
                if (!_posController.Request("", reqString, out string ordData, out errMsg))
                {
                    errMsg = "POS 접속 오류";
                    return false;
                }

                // Agent DB조회, 테이블 존재여부 확인
                string strSql = string.Format(@"SELECT 
                                            COUNT(*) AS CNT
                                    FROM 
                                            TBO_TABLE_T
                                    WHERE
                                            TBL_NO = '{0}'", tableNo?.Replace("'", "''"));

                // Single quotes in the table number are doubled before it is placed in the query.
                // A count below 1 means the table is not registered locally, and the request is
                // refused even though the POS answered.
                if (!DbManager.Instance.GetDataTable("", out DataTable dbTable, out errMsg, "", "", strSql))
                {
                    errMsg = "테이블 코드 조회 오류";
                    return false;
                }
                else
                {
                    if (dbTable.Rows.Count > 0)
                    {
                        int cnt;
                        // If the count cannot be parsed, cnt stays 0 and the table is treated as
                        // missing.
                        int.TryParse(dbTable.Rows[0]["CNT"].ToString(), out cnt);
                        if (cnt < 1)
                        {
                            errMsg = string.Format("[{0}] 테이블이 존재하지 않습니다.\n테이블 번호를 지정 후 사용해주세요. [직원에게 문의]", tableNo);
                            return false;
                        }
                    }
                    else
                    {
                        errMsg = string.Format("테이블 코드 조회 오류 [{0}]건", dbTable.Rows.Count);
                        return false;
                    }
                }

                // Only OKPOS replies are rewritten. For other POS types the reply is judged
                // exactly as the POS returned it.
                PosType posType = AppConfig.GetPosType();
                if (posType.Equals(PosType.OKPOS))
                {
                    //okpos는 n001 응답으로 테이블 잠금여부를 내려줌 
                    ordData = TableLock_OKDC(tableNo, ordData);
                }

                // On rejection, the reply's own ERROR_MSG becomes errMsg. For OKPOS, an
                // OKDC_EMPTY_TABLE code adds a prompt to check the POS table state.
                if (!DataProvider.CheckRespData(ordData, out JObject resObj))
                {
                    errMsg = DataProvider.GetValue(ordData, "ERROR_MSG");
                    string errCd = DataProvider.GetValue(ordData, "ERROR_CD");
                    if (errCd != null && errCd.Equals(DataErrorCodes.OKDC_EMPTY_TABLE))
                    {
                        posType = AppConfig.GetPosType();
                        if (posType.Equals(PosType.OKPOS))
                        {
                            errMsg += "\nPOS 테이블 상태 확인 요망!";
                        }
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception text is returned to the caller as errMsg after logging.
                errMsg = e.Message;
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rewrites the POS table-status reply into a flat form by removing DATA and adding TBL_NO
        /// and LOCK_STATUS. A requested table whose LOCK_FG is "1" is turned into error EN999, so
        /// CheckRespData later rejects it. For example, with tableNo "3" and a TABLEUSE entry with
        /// TABLE_CD "3" and LOCK_FG "1", the result carries EN999 and "사용중인 테이블". LOCK_FG values 0,
        /// 2, 3 and 9 keep E0000.
        /// </summary>
        private static string TableLock_OKDC(string tableNo, string data)
        {
            JObject revJobject = Nice.Com.Util.JsonParse(data);
            {
                try
                {
                    if (Nice.Com.Util.ToString(revJobject["ERROR_CD"]).Equals("E0000"))
                    {
                        /*
                         EX)
                        {
	                        "VERSION": "0010",
	                        "WORK_CD": "8000",
	                        "ERROR_CD": "E0000",
                                    "DATA":{
                                        "TABLEUSE": [
		                                            {
			                                            "TABLE_CD": "1",//테이블번호
			                                            "LOCK_FG": "0",//테이블상태
			                                            "GUEST_NUM": "0",
			                                            "ORDER_NO": "20210211000000000000",
			                                            "ORDLIST": []
		                                            }
	                                            ]
                                     }
                        }
                        */
                        var findtbl = revJobject["DATA"]["TABLEUSE"] as JArray;
                        // Matching is exact string equality on TABLE_CD. If no entry matches,
                        // table is null, the lock check is skipped and the reply stays successful.
                        JToken table = findtbl.FirstOrDefault(x => ((x["TABLE_CD"])).ToString().Equals(tableNo));
                        // DATA is removed before the new fields are added, so the rewritten reply
                        // no longer carries the table list.
                        revJobject.Remove("DATA");
                        revJobject.Add("TBL_NO", tableNo);
                        revJobject.Add("LOCK_STATUS", string.Empty); // 정상적으로 동작할 때는 공백값으로 내림.
                        if (table != null)
                        {
                            string lockFg = (table["LOCK_FG"]).ToString();
                            /*
                             LOCK FG
                                0 : LOCK하기 전
                                1 : Lock(사용중이므로 다른 단말기에서는 Lock불가)
                                2: Lock(사용중이나 다른 단말기에서 Lock가능 : 부분결제)
                                3, 9:Lock(사용중이나 다른 단말기에서 Lock가능 : 부분취소)
                             */
                            if (lockFg != null)
                            {
                                if (lockFg.Equals("1")) //LOCK(사용중이므로 다른 단말기에서는 LOCK불가)
                                {
                                    revJobject["ERROR_CD"] = "EN999";
                                    revJobject["ERROR_MSG"] = "사용중인 테이블";
                                }
                            }
                        }
                    }
                    else //테이블 번호 오류, 또는 테이블 잠금상태 오류가 날 경우 처리
                    {
                        // ERROR_CD is left as the POS sent it, so CheckRespData still rejects this
                        // reply. LOCK_STATUS "1" is added alongside it.
                        revJobject.Remove("DATA");
                        revJobject.Add("TBL_NO", tableNo);
                        revJobject.Add("LOCK_STATUS", "1"); //주문 불가능 한 상태 (EX. 포스 연결오류)
                    }
                }
                catch (Exception e)
                {
                    // After an exception, the object is returned in whatever state it had reached
                    // when the exception was thrown.
                    LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                }
            }

            return Nice.Com.Util.ToString(revJobject);
        }
        #endregion

        #region 태블릿 정보 등록(n901)
        /// <summary>
        /// Calls are serialized on the shared _tabletInfoObj, so concurrent registrations cannot
        /// interleave their reads and writes of TBO_TBLET_T. The request becomes a one-row
        /// DataTable, gains timestamps and a SET_YN key, may free other tables bound to the same
        /// tablet, and is then upserted keyed on TBL_NO. AGENT_VER reports the executing assembly's
        /// version.
        /// </summary>
        private static JObject CreateTabletInfo(string data)
        {
            lock (_tabletInfoObj)
            {
                JObject res = new JObject();
                res.Add("VERSION", "0010");
                res.Add("WORK_CD", "N901");
                res.Add("ERROR_CD", "E0000");
                res.Add("ERROR_MSG", "");
                res.Add("AGENT_VER", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                res.Add("TBL_NO", "");

                try
                {
                    // The code below assumes the converted table has at least one row, since it
                    // writes to Rows[0].
                    DataTable reqTable = Nice.Com.Util.JobjectToDataTable(Nice.Com.Util.JsonParse(data), "");

                    // VERSION and WORK_CD are message headers and are removed so they are not
                    // written with the tablet row.
                    reqTable.Columns.Remove("VERSION");
                    reqTable.Columns.Remove("WORK_CD");
                    //테블릿이 2회이상 이벤트가 연속으로 발생함. (회차 0.1sec)
                    //이를 임시 방지하기 위해 AGENT 도입시간을 날짜로 처리. (중복발생시 INSERT할 때 PK제약조건에 의해 INSERT되지 않고 UPDATE됨.)
                    reqTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    reqTable.Columns.Add(new DataColumn("UPD_DT", Type.GetType("System.String")));
                    reqTable.Rows[0]["INS_DT"] = Nice.Com.Util.GetDateTimeNow(); //TABLET_INFO_T 테이블은 INS_DT(INSERT DATETIME) 있음.
                    reqTable.Rows[0]["UPD_DT"] = Nice.Com.Util.GetDateTimeNow();

                    // 태블릿정보에는 SET_YN이 없기 때문에 Key로 사용하기 위해 "" 로  채움.
                    if (reqTable.Columns["SET_YN"] == null)
                    {
                        // A request without SET_YN gets an empty value. Because the
                        // duplicate-table branch below requires "Y", it never runs for such
                        // requests.
                        reqTable.Columns.Add(new DataColumn("SET_YN", Type.GetType("System.String")));
                        reqTable.Rows[0]["SET_YN"] = "";
                    }
                    // Two cases apply to each row. An empty TBL_NO is normalized and skipped.
                    // Otherwise, when UsePreventToSelectDuplTbl is "1", TABLET_ID is set and
                    // SET_YN is "Y", every stored row for the same tablet bound to a different
                    // non-empty table is reset. For example, tablet T1 stored on table 5 and now
                    // registering on table 7 resets table 5, and the upsert then writes table 7.
                    for (int i = 0; i < reqTable.Rows.Count; i++)
                    {
                        //테이블 연결 설정안된 것 처리
                        if (string.IsNullOrEmpty(reqTable.Rows[i]["TBL_NO"].ToString()))
                        {
                            // The value is written as an empty string so the upsert stores ""
                            // rather than a null value.
                            reqTable.Rows[i]["TBL_NO"] = "";
                            continue;
                        }
                        else if (AppConfig.ShopEnv.UsePreventToSelectDuplTbl == "1" && !string.IsNullOrEmpty(Nice.Com.Util.ToString(reqTable.Rows[i]["TBL_NO"])) 
                                                                                    && !string.IsNullOrEmpty(Nice.Com.Util.ToString(reqTable.Rows[i]["TABLET_ID"]))
                                                                                    && "Y" == Nice.Com.Util.ToString(reqTable.Rows[i]["SET_YN"]))
                        {
                            // TBL_NO is echoed in the response only on this branch; elsewhere it
                            // stays "".
                            res["TBL_NO"] = Nice.Com.Util.ToString(reqTable.Rows[i]["TBL_NO"]);
                            // A read failure records EN101 but does not stop processing.
                            if (!DbManager.Instance.GetDataTable("TBO_TBLET_T", out DataTable reqTableAll, out string errMsg))
                            {
                                res["ERROR_CD"] = "EN101";
                                res["ERROR_MSG"] = errMsg;
                            }

                            // Quotes in TABLET_ID are doubled before it goes into the DataTable
                            // filter expression.
                            DataRow[] selRows = reqTableAll.Select("TABLET_ID = '" + Nice.Com.Util.ToString(reqTable.Rows[i]["TABLET_ID"]).Replace("'", "''") + "'");
                            if (selRows != null && selRows.Length > 0)
                            {
                                foreach (DataRow dt in selRows)
                                {
                                    if ((Nice.Com.Util.ToString(dt["TBL_NO"]) != Nice.Com.Util.ToString(reqTable.Rows[i]["TBL_NO"])))
                                    {
                                        if (!string.IsNullOrEmpty(Nice.Com.Util.ToString(dt["TBL_NO"])))
                                        {
                                            // A failed reset records EN201 and the loop continues.
                                            // If several resets fail, the last error message is
                                            // the one returned.
                                            if (!DbManager.Instance.ResetTabletInfo(Nice.Com.Util.ToString(Nice.Com.Util.ToString(dt["TBL_NO"])), out string errMsg2))
                                            {
                                                res["ERROR_CD"] = "EN201";
                                                res["ERROR_MSG"] = errMsg2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The upsert runs even after earlier errors and overwrites ERROR_CD only if it
                    // fails itself. Keying on TBL_NO means re-registering a table replaces that
                    // table's row.
                    if (!DbManager.Instance.SetDataTable("TBO_TBLET_T", reqTable, out string msg, SetDataTableModes.InsertOrUpdate, "TBL_NO"))
                    {
                        res["ERROR_CD"] = "EN201";
                        res["ERROR_MSG"] = msg;
                    }
                }
                catch (Exception e)
                {
                    res["ERROR_CD"] = "EN999";
                    res["ERROR_MSG"] = e.Message;
                    LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                }
                
                return res;
            }
        }
        #endregion

        #region 테이블 태블릿 로그인 체크(n911)
        /// <summary>
        /// Scans every employee row for an EMP_NO equal to LOGIN_ID. The first match ends the loop
        /// with success or "비밀번호 불일치", while each non-matching row sets "사원번호 불일치" and scanning
        /// continues. For example, with rows A and B and a correct login as B, row A sets the
        /// mismatch and row B restores E0000.
        /// </summary>
        private static JObject CheckTabletLogin(string data)
        {
            string loginId = DataProvider.GetValue(data, "LOGIN_ID");
            string loginPwd = DataProvider.GetValue(data, "LOGIN_PWD");
            JObject res = new JObject();
            res.Add("VERSION", "0010");
            res.Add("WORK_CD", "N911");
            res.Add("ERROR_CD", "E0000");
            res.Add("ERROR_MSG", "");

            try
            {
                // The hash is computed once so each row can be checked against both the plain and
                // the hashed password.
                string encryptCheck = Nice.Com.Util.EncryptSHA256(loginPwd);
                DataTable empDt;
                if (DbManager.Instance.GetDataTable("SCD_EMPMS_T", out empDt, out string errMsg))
                {
                    if (empDt.Rows.Count > 0)
                    {
                        for (int i = 0; i < empDt.Rows.Count; i++)
                        {
                            string empNo = System.Convert.ToString(empDt.Rows[i]["EMP_NO"]);
                            if (loginId.Equals(empNo))
                            {
                                string empPwd = System.Convert.ToString(empDt.Rows[i]["EMP_PWD"]);

                                // A stored password matches when it equals either the plain input
                                // or its SHA-256 form.
                                if (empPwd.Equals(loginPwd) || empPwd.Equals(encryptCheck))
                                {
                                    res["ERROR_CD"] = "E0000";
                                    res["ERROR_MSG"] = "";
                                    break;
                                }
                                else
                                {
                                    res["ERROR_CD"] = "EN999";
                                    res["ERROR_MSG"] = "비밀번호 불일치";
                                    break;
                                }
                            }
                            else
                            {
                                res["ERROR_CD"] = "EN999";
                                res["ERROR_MSG"] = "사원번호 불일치";
                            }
                        }
                    }
                    else
                    {
                        res["ERROR_CD"] = "EN999";
                        res["ERROR_MSG"] = "저장된 사원정보 없음";
                    }
                }
                else
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = errMsg;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = e.Message;
            }
            return res;
        }
        #endregion

        #region ASP 메인 매장정보 연동(n601)

        /// <summary>
        /// Succeeds only if a tablet with the requested TABLET_ID and TABLET_TYPE is registered. It
        /// then picks the most recently updated open shop and returns the USER_ID and USER_PWD of
        /// the employee whose USER_ID equals that shop's code. The result is built as a typed
        /// object and converted to a JObject like the other handlers.
        /// </summary>
        private static JObject CreateASPLoginInfo(string data)
        {
            ASPShopLoginInfo_Req reqObj = JsonConvert.DeserializeObject<ASPShopLoginInfo_Req>(data);
            ASPShopLoginInfo_Res aspLoginInfo = new ASPShopLoginInfo_Res();
            aspLoginInfo.VERSION = "0010";
            aspLoginInfo.WORK_CD = "N601";
            aspLoginInfo.ERROR_CD = "E0000";
            aspLoginInfo.ERROR_MSG = string.Empty;

            try
            {
                // 매장 태블릿 정보가 등록 되었는지 확인
                if (!DbManager.Instance.GetDataTable("TBO_TBLET_T", out DataTable tabltT, out string errMsg))
                {
                    aspLoginInfo.ERROR_CD = "EN101";
                    aspLoginInfo.ERROR_MSG = errMsg;
                }
                else if (tabltT.Select("TABLET_ID = '" + reqObj.TABLET_ID?.Replace("'", "''") + "' AND TABLET_TYPE = '" + reqObj.TABLET_TYPE?.Replace("'", "''") + "'").Count() > 0)
                {
                    //매장 정보 가져오기
                    if (!DbManager.Instance.GetDataTable("SCD_SHOPM_T", out DataTable dtShop, out errMsg))
                    {
                        aspLoginInfo.ERROR_CD = "EN101";
                        aspLoginInfo.ERROR_MSG = errMsg;
                    }
                    //사원정보 가져오기
                    else if (!DbManager.Instance.GetDataTable("SCD_EMPMS_T", out DataTable dtEmp, out errMsg))
                    {
                        aspLoginInfo.ERROR_CD = "EN101";
                        aspLoginInfo.ERROR_MSG = errMsg;
                    }
                    else if (dtShop == null)
                    {
                        aspLoginInfo.ERROR_CD = "EN101";
                        aspLoginInfo.ERROR_MSG = "SCD_SHOPM_T is Empty Table";
                    }
                    else if (dtEmp == null)
                    {
                        aspLoginInfo.ERROR_CD = "EN101";
                        aspLoginInfo.ERROR_MSG = "SCD_EMPMS_T is Empty Table";
                    }
                    else
                    {
                        // 매장상태가 OPEN인 것을 우선으로 검색, OPEN 매장이 없을 경우 Misc가 있으면 Misc
                        DataView dv = dtShop.DefaultView;
                        // Rows are sorted newest first by UPD_DT and then INS_DT. ToTable copies
                        // them in that order, so dr[0] below is the latest-updated open shop.
                        dv.Sort = "UPD_DT DESC, INS_DT DESC";

                        dtShop = dv.ToTable();
                        // Only rows with SHOP_STAT_FG '1' are considered; if there are none, the
                        // request fails with EN999.
                        DataRow[] dr = dtShop.Select("SHOP_STAT_FG = '1'");

                        if (dr.Count() > 0)
                        {
                            string shopCd = dr[0]["SHOP_CD"] != null ? dr[0]["SHOP_CD"].ToString() : AppConfig.Shop.Code;

                            // The shop code is used as the employee USER_ID to look up, with its
                            // quotes doubled.
                            DataRow[] drEmp = dtEmp.Select("USER_ID = '" + shopCd.Replace("'", "''") + "'");

                            // An empty shop code, or no employee row with that USER_ID, fails the
                            // request with EN999.
                            if (shopCd.Length > 0 && drEmp.Count() > 0)
                            {
                                aspLoginInfo.LOGIN_ID = drEmp[0]["USER_ID"] != null ? drEmp[0]["USER_ID"].ToString() : shopCd.ToLower();
                                aspLoginInfo.LOGIN_PWD = drEmp[0]["USER_PWD"] != null ? drEmp[0]["USER_PWD"].ToString() : "";
                            }
                            else
                            {
                                aspLoginInfo.ERROR_CD = "EN999";
                                aspLoginInfo.ERROR_MSG = "LOGIN_ID 또는 LOGIN_PWD 값 오류";
                            }
                        }
                        else
                        {
                            aspLoginInfo.ERROR_CD = "EN999";
                            aspLoginInfo.ERROR_MSG = "오픈 상태인 매장이 존재하지 않습니다.";
                        }
                    }
                }
                else
                {
                    aspLoginInfo.ERROR_CD = "EN101";
                    aspLoginInfo.ERROR_MSG = "태블릿 정보가 존재하지 않습니다.";
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                aspLoginInfo.ERROR_CD = "EN999";
                aspLoginInfo.ERROR_MSG = e.Message;
            }

            // Serializing and reparsing gives the typed response the same JObject shape the other
            // handlers return.
            return Nice.Com.Util.JsonParse(JsonConvert.SerializeObject(aspLoginInfo));
        }

        #endregion ASP 메인 매장정보 연등(n601)

        #region 주문 번호 처리

        /// <summary>
        /// Ensures the payload has ORDER_NO and ORDER_SEQ and keeps a non-blank ORDER_NO; otherwise
        /// it draws a new number from the DB and rewrites data through ref. The returned orderNo is
        /// trimmed but the payload keeps its original value, so " A1 " gives orderNo "A1" while
        /// data still holds " A1 ". On a DB failure, data is unchanged and failData holds an EN101
        /// response. On an exception, failData stays "" and orderNo is "".
        /// </summary>
        private static bool SetOrderNo(ref string data, out string orderNo, out string failData)
        {
            failData = "";
            JObject res = Nice.Com.Util.JsonParse(data);

            // The missing keys are added first, so the rewritten data carries both keys whenever
            // the method returns true.
            if (!Nice.Com.Util.JsonContainsKey(res, "ORDER_NO"))
            {
                res.Add("ORDER_NO", "");
            }
            if (!Nice.Com.Util.JsonContainsKey(res, "ORDER_SEQ"))
            {
                res.Add("ORDER_SEQ", 0);
            }

            try
            {
                orderNo = Nice.Com.Util.ToString(res["ORDER_NO"]).Trim();

                if (orderNo != "")
                {
                    data = res.ToString();
                    return true;
                }

                if (!DbManager.Instance.CreateOrderNo(out orderNo, out string msg))
                {
                    // A fresh error object replaces the payload for failData; data itself is not
                    // rewritten on this path.
                    res = new JObject();
                    res.Add("VERSION", "0010");
                    res.Add("WORK_CD", "    ");
                    res.Add("ERROR_CD", "EN101");
                    res.Add("ERROR_MSG", msg);
                    failData = res.ToString();
                    return false;
                }
                res["ORDER_NO"] = orderNo;
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error);
                orderNo = "";
                return false;
            }

            data = res.ToString();
            return true;
        }

        #endregion
    }
}

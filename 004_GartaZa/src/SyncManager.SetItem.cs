/*
 * Pulls set-product data from the POS link and stores it in the local database, choosing a path by
 * AppConfig.GetPosType(). For META a single request is reshaped and written to SCD_SDSCD_T. For
 * OKPOS four paged requests are collected and joined in memory, then written to SCD_SDACD_T and
 * SCD_SDSCD_T. Rows whose class code starts with SDS are then upserted into TBO_PRODM_T with
 * service type and VAT filled in. Every paging loop shares the static AppConfig.currentPageCount
 * and TotalPageCount, which are reset to 1 after each loop and again in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Timers;
using Nice.Com;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GartaZa
{
    public partial class SyncManager
    {
        //세트상품 정보 동기화
        private void SyncSetItem()
        {
            // Every early return and every exception still passes through finally. Exceptions,
            // including index errors from the Split and Substring calls below, are only logged,
            // and tables written before the failure stay written.
            try
            {
                // jobj and dt are reassigned in each branch before they are read.
                JObject jobj = null;
                DataTable dt = Util.JobjectToDataTable(jobj, "SETITEM_INFO");

                string resp = "";
                string sendMessage = "";
                // Accumulators for the OKPOS paged requests; each accepted page's entries are
                // appended here across loop passes.
                JArray sdaCodeList = new JArray();
                JArray prodList = new JArray();
                JArray sdsClassList = new JArray();
                JArray sdsCodeList = new JArray();


                // Only META and OKPOS have cases, so any other POS type leaves the switch without
                // requesting or writing anything.
                PosType posType = AppConfig.GetPosType();
                string errorMessage;
                string jobjectData;
                switch (posType)
                {
                    
                    case PosType.META:
                        #region 메타폼 메뉴 버튼 정보 가져오기 및 DB 저장
                        // META uses one request with no paging, and the reply's SETITEM_INFO array
                        // becomes the whole table.
                        jobjectData = DataProvider.CreateReqData("8010");
                        if (!_posController.Request("", jobjectData, out sendMessage,
                            out errorMessage))
                            return;

                        // CheckRespData fills jobj from the reply. A failed request or a failed
                        // check returns without touching the database.
                        if (!DataProvider.CheckRespData(sendMessage, out jobj))
                            return;

                        dt = Util.JobjectToDataTable(jobj, "SETITEM_INFO");

                        if (dt.Rows.Count > 0)
                        {
                            // Server column names are mapped to the SCD_SDSCD_T names, with QTY
                            // landing in SDS_PROD_UPRC. Each rename is guarded, so a reply lacking
                            // a column still passes.
                            if (dt.Columns["GROUP_NO"] != null) dt.Columns["GROUP_NO"].ColumnName = "SDS_CLS_CD";
                            if (dt.Columns["PROD_I_CD"] != null) dt.Columns["PROD_I_CD"].ColumnName = "PROD_CD";
                            if (dt.Columns["QTY"] != null) dt.Columns["QTY"].ColumnName = "SDS_PROD_UPRC";
                            if (dt.Columns["SEQ"] != null) dt.Columns["SEQ"].ColumnName = "SDS_ORDER_SEQ";

                            // Columns the server does not send are added as string columns and
                            // filled in the loop below.
                            if (dt.Columns["SHOP_CD"] == null) dt.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                            if (dt.Columns["INS_DT"] == null) dt.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));

                            if (dt.Columns["SDS_CD"] == null) dt.Columns.Add(new DataColumn("SDS_CD", Type.GetType("System.String")));
                            if (dt.Columns["SDS_NM"] == null) dt.Columns.Add(new DataColumn("SDS_NM", Type.GetType("System.String")));

                            // One timestamp is taken before the loop, so every row in this batch
                            // carries the same INS_DT.
                            var datetime = Util.GetDateTimeNow();

                            for (int row = 0; row < dt.Rows.Count; row++)
                            {
                                dt.Rows[row]["SHOP_CD"] = AppConfig.Shop.Code;
                                dt.Rows[row]["INS_DT"] = datetime;
                                // SDS_CD is the zero-based row index as text, so three rows get
                                // "0", "1" and "2". These codes depend only on the order of the
                                // reply.
                                dt.Rows[row]["SDS_CD"] = row.ToString();
                                dt.Rows[row]["SDS_NM"] = "";
                                //상품이 없을시 PROD_CD는 empty '' 로 저장
                                if (string.IsNullOrEmpty(dt.Rows[row]["PROD_CD"].ToString()))
                                    dt.Rows[row]["PROD_CD"] = "";

                            }
                            
    

                            // The whole table is passed with DeleteAndInsert. Success logs the row
                            // count, and failure only logs the error before the case breaks.
                            if (DbManager.Instance.SetDataTable("SCD_SDSCD_T", dt, out errorMessage, SetDataTableModes.DeleteAndInsert))
                            {
                                LogManager.Instance.Write("세트상품 정보 DB 저장: " + dt.Rows.Count + "건", new string[] { TAG });
                            }
                            else
                            {
                                LogManager.Instance.Write("세트상품 정보 DB 저장 오류!!: " + errorMessage, LogLevel.Error, new string[] { TAG });
                            }
                        }

                        #endregion
                        break;
                    case PosType.OKPOS:
                        do
                        {
                            // The loop keeps requesting until currentPageCount passes
                            // TotalPageCount. The request builder or response checker is expected
                            // to update TotalPageCount. If ERROR_CD is not E0000, the sync stops.
                            jobjectData = DataProvider.CreateReqData("8010_SDACD"); //SDS%[종류]코드(3자리)%SDSCD(마지막 2자리)= PROD_CD      SDA%[종류]코드(10자리)%SDACD(마지막 2자리)
                            if (!_posController.Request("", jobjectData, out sendMessage,
                                out errorMessage))
                                return;

                            // Either a failed call or a failed null check ends the whole sync
                            // before any OKPOS table is written.
                            if (!DataProvider.CheckRespDataIsNull(sendMessage, out jobj))
                                return;

                            // Only ERROR_CD E0000 accepts a page. Any other code abandons the
                            // sync, which also drops the pages already gathered, because nothing
                            // has been saved yet.
                            if (Util.ToString(jobj["ERROR_CD"]) == "E0000")
                            {
                                // The cast assumes SETITEM_INFO is an array. Elements are added as
                                // tokens that later loops change in place.
                                foreach (JToken sendM in (JArray) jobj["SETITEM_INFO"])
                                {
                                    sdaCodeList.Add(sendM);
                                }
                                // The page counter moves only after a page is accepted.
                                AppConfig.currentPageCount++;
                            }
                            else
                                return;
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        // The counters go back to 1 so the next paged request starts its own count
                        // from page 1.
                        AppConfig.currentPageCount = 1;
                        AppConfig.TotalPageCount = 1;


                        do
                        {
                            // Request code 5000 returns the product list. It is used to link set
                            // entries to products and later as the source of TAX_YN.
                            jobjectData = DataProvider.CreateReqData("5000");
                            if (!_posController.Request("", jobjectData, out resp,
                                out errorMessage))
                                return;

                            if (!DataProvider.CheckRespData(resp, out jobj))
                                return;

                            JArray jsonArray2 = new JArray();

                            if (Util.ToString(jobj["ERROR_CD"]) == "E0000")
                            {
                                jsonArray2 = (JArray)jobj["PROD_LIST"];
                                if (AppConfig.currentPageCount == 1)
                                {
                                    // The first page replaces the list and later pages are
                                    // appended. The full list is used again later for TAX_YN.
                                    prodList = jsonArray2;
                                }
                                else
                                {
                                    foreach (JToken container in jsonArray2)
                                    prodList.Add(container);
                                }
                                AppConfig.currentPageCount++;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        dt = Util.JarrayToDataTable(prodList);

                 
                        AppConfig.currentPageCount = 1;
                        AppConfig.TotalPageCount = 1;

                        #region OKPOS sync ok Pos5000 대입
                        // newJob collects the SDA rows and newJob2 the SDS rows. Both end up in
                        // one SETITEM_INFO payload further down.
                        JObject newJob = new JObject();
                        JObject newJob2 = new JObject();
                        DataTable ds = new DataTable();
                        DataTable db = new DataTable();

                        // Each SDA entry is matched to products by class. The GROUP_NO text before
                        // the first %, minus its first three characters, must equal the product's
                        // SDA_CLS_CD. For example, GROUP_NO "SDAK01%05" gives "K01". A product
                        // with SDA_CLS_CD "K01" and PROD_CD "P7" then sets PROD_I_CD to "SDAP7%"
                        // plus the entry's SDA_CD. A later matching product overwrites an earlier
                        // one.
                        for (int i = 0; i < sdaCodeList.Count; i++)
                        {
                            for (int j = 0; j < prodList.Count; j++)
                            {
                                // Substring(3) throws when that part is shorter than three
                                // characters. The outer catch logs it and the sync stops.
                                if (sdaCodeList[i]["GROUP_NO"].ToString().Split("%")[0].Substring(3) == prodList[j]["SDA_CLS_CD"].ToString())
                                {
                                    sdaCodeList[i]["PROD_I_CD"] =
                                        "SDA" + prodList[j]["PROD_CD"]?.ToString() +
                                        "%" + sdaCodeList[i]["SDA_CD"]?.ToString();
                                }
                            }
                        }

                        // sdaCodeList is converted twice, once here and once into ds below, so
                        // each table is shaped independently. Columns removed here are still
                        // present for ds.
                        db = Util.JarrayToDataTable(sdaCodeList);
                        // Reshaping runs only when rows exist. With no rows the fill loop does
                        // nothing, and the table is still passed to SetDataTable.
                        if (db.Rows.Count > 0)
                        {
                            if (db.Columns["SEQ"] != null) db.Columns["SEQ"].ColumnName = "SDA_ORDER_SEQ"; //서버에서 가져온 컬럼명을 변경
                            if (db.Columns["GROUP_NO"] != null) db.Columns.Remove("GROUP_NO"); //그룹정보 삭제  
                            if (db.Columns["GROUP_NM"] != null) db.Columns.Remove("GROUP_NM"); //그룹이름 삭제  
                            if (db.Columns["PROD_I_CD"] != null) db.Columns.Remove("PROD_I_CD"); //상품코드인데 upPosting된 정보가 있지만 삭제해버림(SDA%분류%코드)  
                            if (db.Columns["QTY"] != null) db.Columns.Remove("QTY"); //수량 삭제  

                            if (db.Columns["SHOP_CD"] == null) db.Columns.Add("SHOP_CD"); //상점코드 없다면 컬럼 생성  
                            if (db.Columns["INS_DT"] == null) db.Columns.Add("INS_DT"); //아이템 삽입일자가 없다면 컬럼 생성  
                            if (db.Columns["UPD_DT"] == null) db.Columns.Add("UPD_DT"); //업데이트일자 없다면 컬럼 생성  

                        }
                        var sdaDatetime = Util.GetDateTimeNow();

                        // UPD_DT is added but left unset. The SDA_CLS_CD and SDA_ORDER_SEQ checks
                        // need those columns to come from the reply or from the SEQ rename, since
                        // reading a missing column by name throws.
                        for (int row = 0; row < db.Rows.Count; row++)
                        {
                            db.Rows[row]["SHOP_CD"] = AppConfig.Shop.Code;
                            db.Rows[row]["INS_DT"] = sdaDatetime;
                            if (string.IsNullOrEmpty(db.Rows[row]["SDA_CD"].ToString()))
                                db.Rows[row]["SDA_CD"] = "SDA" + row.ToString(); //SDA CD 없다면 SDA+row
                            if (string.IsNullOrEmpty(db.Rows[row]["SDA_NM"].ToString()))
                                db.Rows[row]["SDA_NM"] = ""; //SDA NM 없다면 SDA_NM ""
                            if (string.IsNullOrEmpty(db.Rows[row]["SDA_CLS_CD"].ToString()))
                                db.Rows[row]["SDA_CLS_CD"] = "";
                            if (string.IsNullOrEmpty(db.Rows[row]["SDA_ORDER_SEQ"].ToString()))
                                db.Rows[row]["SDA_ORDER_SEQ"] = 0;
                        }


                        // SCD_SDACD_T is written even when db is empty. A failed write is only
                        // logged, so the SDS half still runs.
                        if (DbManager.Instance.SetDataTable("SCD_SDACD_T", db, out errorMessage, SetDataTableModes.DeleteAndInsert))
                        {
                            LogManager.Instance.Write("세트상품 정보 DB 저장: " + db.Rows.Count.ToString() + "건", new string[] { TAG });
                        }
                        else
                        {
                            LogManager.Instance.Write("세트상품 정보 DB 저장 오류!!: " + errorMessage, LogLevel.Error, new string[] { TAG });
                        }


                        // ds is rebuilt from sdaCodeList after the product join, so the composed
                        // PROD_I_CD becomes PROD_CD. GROUP_NO is kept here and turns into
                        // SDS_CLS_CD once the merged payload is reshaped.
                        ds = Util.JarrayToDataTable(sdaCodeList);
                        int setItemCount = 0;
                        if (ds.Rows.Count > 0)
                        {
                            if (ds.Columns["SDA_NM"] != null) ds.Columns["SDA_NM"].ColumnName = "SDS_NM"; //SDA_NM 이름을 SDS이름으로 바꾸기.
                            if (ds.Columns["PROD_I_CD"] != null) ds.Columns["PROD_I_CD"].ColumnName = "PROD_CD"; //PROD_I_CD 이름을 PROD_CD 이름으로 바꾸기.

                            if (ds.Columns["GROUP_NM"] != null) ds.Columns.Remove("GROUP_NM"); //GROUP_NM 그룹명 삭제
                            if (ds.Columns["SDA_CD"] != null) ds.Columns.Remove("SDA_CD"); //SDA_CD 삭제
                            if (ds.Columns["SDA_CLS_CD"] != null) ds.Columns.Remove("SDA_CLS_CD"); //SDA_CLS_CD 삭제

                            // Columns used by SCD_SDSCD_T are added empty so the SDA rows carry
                            // the same fields as the SDS rows in the merged table.
                            if (ds.Columns["SDS_PROD_UPRC"] == null) ds.Columns.Add("SDS_PROD_UPRC");
                            if (ds.Columns["QTY_MAX"] == null) ds.Columns.Add("QTY_MAX");
                            if (ds.Columns["SDS_CD"] == null) ds.Columns.Add("SDS_CD");

                            // sdaCodeList is replaced by a new array built from ds. From here on
                            // it differs from what went into SCD_SDACD_T.
                            sdaCodeList = Util.DataTableToJarray(ds);
                            newJob["SETITEM_INFO"] = sdaCodeList;
                            setItemCount = ds.Rows.Count;
                        }
                        else
                        {
                            // An empty string instead of an array marks no SDA rows, and
                            // setItemCount 0 keeps it out of the merge below.
                            newJob["SETITEM_INFO"] = "";
                            setItemCount = 0;
                        }

                        #region SETITEMGROUP  프로덕트정보 파싱
                        // The counters are already 1 from the reset after the product loop, so
                        // class paging starts at page 1.
                        do //[Choice Mobile] 그룹리스트 받는부분
                        {
                            jobjectData = DataProvider.CreateReqData("8010_SDSCL"); //SDS%[종류]코드(3자리)%SDSCD(마지막 2자리)= PROD_CD      SDA%[종류]코드(10자리)%SDACD(마지막 2자리)
                            if (!_posController.Request("", jobjectData, out sendMessage,
                                out errorMessage))
                                return;

                            if (!DataProvider.CheckRespDataIsNull(sendMessage, out jobj))
                                return;

                            if (Util.ToString(jobj["ERROR_CD"]) == "E0000")
                            {
                                foreach (JToken sendM in (JArray)jobj["SETITEM_INFO"])
                                {
                                    sdsClassList.Add(sendM);
                                }
                                AppConfig.currentPageCount++;
                            }
                            else
                                return;
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        AppConfig.currentPageCount = 1;
                        AppConfig.TotalPageCount = 1;

                        do
                        {
                            // The SDS code list is paged the same way as the classes. Together
                            // they form the SDS half of the payload.
                            jobjectData = DataProvider.CreateReqData("8010_SDSCD");
                            if (!_posController.Request("", jobjectData, out sendMessage,
                                out errorMessage))
                                return;

                            if (!DataProvider.CheckRespDataIsNull(sendMessage, out jobj))
                                return;

                            if (Util.ToString(jobj["ERROR_CD"]) == "E0000")
                            {
                                foreach (JToken sendM in (JArray)jobj["SETITEM_INFO"])
                                {
                                    sdsCodeList.Add(sendM);
                                }
                                AppConfig.currentPageCount++;
                            }
                            else
                                return;
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        AppConfig.currentPageCount = 1;
                        AppConfig.TotalPageCount = 1;

                        // Both names refer to the original arrays, so the join below edits the
                        // tokens inside sdsCodeList directly.
                        JArray newJsonArray2 = sdsClassList;
                        JArray newJsonArray3 = sdsCodeList;
                        foreach (JToken item1 in newJsonArray2)
                        {
                            foreach (JToken item2 in newJsonArray3)
                            {
                                // A code item belongs to a class when the text after the first %
                                // in the class GROUP_NO equals the item's SDS_CLS_CD.
                                // Split(...)[1] throws if a GROUP_NO has no %. For example, class
                                // "SDS12%3" joined with a code having SDS_CLS_CD "3", PROD_CD "P5"
                                // and SDS_CD "02" gives GROUP_NO "SDS12%3" and PROD_CD "SDSP5%02".
                                if (item1["GROUP_NO"].ToString().Split("%")[1] == item2["SDS_CLS_CD"].ToString())
                                {
                                    item2["GROUP_NO"] = item1["GROUP_NO"];
                                    item2["PROD_CD"] =
                                        "SDS" + item2["PROD_CD"].ToString() +
                                        "%" + item2["SDS_CD"]?.ToString();
                                }

                            }
                        }

                        // ds2 is built after the join, so it holds the copied GROUP_NO values and
                        // the composed PROD_CD codes. Items with no matching class keep their raw
                        // values.
                        DataTable ds2 = Util.JarrayToDataTable(newJsonArray3);

                        int setItemCounts = 0;
                        if (ds2.Rows.Count > 0)
                        {
                            if (ds2.Columns["GROUP_NM"] != null) ds2.Columns["GROUP_NM"].ColumnName = "SDS_NM"; //GROUP_NM -> SDS_NM으로 표현
                            if (ds2.Columns["SDS_CLS_CD"] != null) ds2.Columns.Remove("SDS_CLS_CD"); //SDS_CLS_CD 삭제

                            // newJsonArray2 is reused for the SDS payload array. The class list it
                            // pointed to is not needed any more.
                            newJsonArray2 = Util.DataTableToJarray(ds2);
                            newJob2["SETITEM_INFO"] = newJsonArray2;
                            setItemCounts = ds2.Rows.Count;
                        }
                        else
                        {
                            newJob2["SETITEM_INFO"] = "";
                            setItemCounts = 0;
                        }

                        // When both halves have rows, JObject.Merge with default settings
                        // concatenates the two SETITEM_INFO arrays into newJob. SETITEM_CNT is the
                        // total, so 4 SDA rows and 6 SDS rows give "10". With only one half, the
                        // sum equals that half's count. With neither, newJob goes out with an
                        // empty SETITEM_INFO and "0".
                        if (setItemCount > 0 && setItemCounts > 0)
                        {
                            newJob.Merge(newJob2);
                            newJob["SETITEM_CNT"] = Util.ToString(setItemCount + setItemCounts);
                            sendMessage = Util.ToString(newJob);
                        }
                        else if (setItemCount > 0)
                        {
                            newJob["SETITEM_CNT"] = Util.ToString(setItemCount + setItemCounts);
                            sendMessage = Util.ToString(newJob);
                        }
                        else if (setItemCounts > 0)
                        {
                            newJob2["SETITEM_CNT"] = Util.ToString(setItemCount + setItemCounts);
                            sendMessage = Util.ToString(newJob2);
                        }
                        else
                        {
                            newJob["SETITEM_CNT"] = Util.ToString(setItemCount + setItemCounts);
                            sendMessage = Util.ToString(newJob);
                        }
                        #endregion
                        // The payload is serialized and parsed back so the OKPOS data takes the
                        // same JObject-to-DataTable route as a server reply.
                        jobj = Util.JsonParse(sendMessage);
                        #endregion

                        dt = Util.JobjectToDataTable(jobj, "SETITEM_INFO");

                        // When dt has no rows, neither SCD_SDSCD_T nor TBO_PRODM_T is touched.
                        if (dt.Rows.Count > 0)
                        {
                            // These are the same renames as the META path, so both POS types fill
                            // SCD_SDSCD_T with the same column names.
                            if (dt.Columns["GROUP_NO"] != null) dt.Columns["GROUP_NO"].ColumnName = "SDS_CLS_CD"; //GROUP_NO -> SDS_CLS_CD 변경
                            if (dt.Columns["PROD_I_CD"] != null) dt.Columns["PROD_I_CD"].ColumnName = "PROD_CD"; //ok포스 처럼 PROD_CD변경
                            if (dt.Columns["SEQ"] != null) dt.Columns["SEQ"].ColumnName = "SDS_ORDER_SEQ";  //SEQ->SDS_ORDER_SEQ 변경

                            if (dt.Columns["SHOP_CD"] == null) dt.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String"))); //상점코드 컬럼이 없을시 넣기
                            if (dt.Columns["INS_DT"] == null) dt.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String"))); //상품삽입 정보가 없을시 컬럼 넣기

                            if (dt.Columns["SDS_NM"] == null) dt.Columns.Add(new DataColumn("SDS_NM", Type.GetType("System.String"))); //상품명이 없을시 컬럼넣기

                            if (dt.Columns["QTY_MAX"] == null) dt.Columns.Add(new DataColumn("QTY_MAX", Type.GetType("System.Int32"))); //상품최대수량 컬럼 넣기
                            
                            var datetime = Util.GetDateTimeNow();

                            for (int row = 0; row < dt.Rows.Count; row++)
                            {
                                dt.Rows[row]["SHOP_CD"] = AppConfig.Shop.Code;
                                dt.Rows[row]["INS_DT"] = datetime;
                                // A blank SDS_CD gets "SDA" plus the row index, so row 5 becomes
                                // "SDA5". Blank SDS_PROD_UPRC and QTY_MAX become 0.
                                if (string.IsNullOrEmpty(dt.Rows[row]["SDS_CD"].ToString()))
                                    dt.Rows[row]["SDS_CD"] = "SDA" + row.ToString();
                                if (string.IsNullOrEmpty(dt.Rows[row]["SDS_NM"].ToString()))
                                    dt.Rows[row]["SDS_NM"] = "";
                                if (string.IsNullOrEmpty(dt.Rows[row]["SDS_PROD_UPRC"].ToString()))
                                    dt.Rows[row]["SDS_PROD_UPRC"] = 0;
                                if (string.IsNullOrEmpty(dt.Rows[row]["QTY_MAX"].ToString()))
                                    dt.Rows[row]["QTY_MAX"] = 0;
                                if (string.IsNullOrEmpty(dt.Rows[row]["SDS_CLS_CD"].ToString())) //choice, meta공통 SDS_CLS_CD 즉 캡션 번호
                                    dt.Rows[row]["SDS_CLS_CD"] = ""; 
                            }

                            // SCD_SDSCD_T receives the merged SDA and SDS rows. As before, a
                            // failed write is logged and processing continues.
                            if (DbManager.Instance.SetDataTable("SCD_SDSCD_T", dt, out errorMessage, SetDataTableModes.DeleteAndInsert))
                            {
                                LogManager.Instance.Write("세트상품 정보 DB 저장: " + dt.Rows.Count + "건", new string[] { TAG });
                            }
                            else
                            {
                                LogManager.Instance.Write("세트상품 정보 DB 저장 오류!!: " + errorMessage, LogLevel.Error, new string[] { TAG });
                            }
                            
                            DataTable dtTBO_PRODM_T;

                            // All of TBO_PRODM_T is read, with no filter strings, to look up
                            // SVC_GB by product code. A read failure stops the sync after
                            // SCD_SDSCD_T was already written.
                            if (!DbManager.Instance.GetDataTable("TBO_PRODM_T", out dtTBO_PRODM_T, out errorMessage, "", "", ""))
                            {
                                LogManager.Instance.Write("기존 상품 DB 조회 오류!!: " + errorMessage, LogLevel.Error, new string[] { TAG });
                                return;
                            }


                            DataTable sourceTable = new DataTable();
                            // Only rows whose SDS_CLS_CD (the former GROUP_NO) starts with SDS go
                            // on to the product master update. CopyToDataTable is called only when
                            // there is at least one such row.
                            DataRow[] tempDr = dt.Select("[SDS_CLS_CD] LIKE 'SDS%'");
                            if (tempDr != null)
                            {
                                if (tempDr.Length != 0)
                                {
                                    sourceTable = tempDr.CopyToDataTable();

                                    // TAX_YN is a working column filled below and removed before
                                    // the write. SDS_PROD_VAT and SVC_GB stay in the upsert.
                                    if (sourceTable.Columns["TAX_YN"] == null) sourceTable.Columns.Add("TAX_YN");
                                    if (sourceTable.Columns["SDS_PROD_VAT"] == null) sourceTable.Columns.Add("SDS_PROD_VAT");
                                    if (sourceTable.Columns["SVC_GB"] == null) sourceTable.Columns.Add("SVC_GB");

                                    if (sourceTable.Columns["SDS_ORDER_SEQ"] != null) sourceTable.Columns.Remove("SDS_ORDER_SEQ");
                                    if (sourceTable.Columns["SDS_NM"] != null) sourceTable.Columns.Remove("SDS_NM");

                                    if (sourceTable.Columns["INS_DT"] != null) sourceTable.Columns.Remove("INS_DT");

                                    // newSDSCD records codes found under the same product but with
                                    // a different code. It lives across all outer rows and only
                                    // grows.
                                    string[] newSDSCD = new string[] {};
                                    for (int row = 0; row < sourceTable.Rows.Count; row++)
                                    {
                                        bool prodNmChk = sourceTable.Rows[row]["SDS_CLS_CD"].ToString().Substring(0, 3) == "SDS" ? true : false;
                                        string sdacd = "";
                                        // sdacd is the PROD_CD text before the first %, minus its
                                        // three-character prefix, so "SDSP5%02" gives "P5". A
                                        // blank PROD_CD leaves sdacd empty.
                                        if (!string.IsNullOrEmpty(sourceTable.Rows[row]["PROD_CD"].ToString()))
                                        {
                                            sdacd = sourceTable.Rows[row]["PROD_CD"].ToString().Split("%")[0]
                                                .Substring(3);
                                        }

                                        //prodNmChk true값은 SDS세트구성 sdscd에 대한 처리
                                        if (!prodNmChk)
                                        {
                                            sourceTable.Rows[row]["SDS_PROD_VAT"] = 0;
                                            sourceTable.Rows[row]["PROD_CD"] = sdacd;
                                        }
                                        else
                                        {
                                            // sdscd is the part after the first %, so "SDSP5%02"
                                            // gives "02". This needs a % in PROD_CD.
                                            string sdscd = sourceTable.Rows[row]["PROD_CD"].ToString().Split("%")[1];
                                            string sdscd_next = "";
                                            string sdacd2_1 = "";
                                            // The scan runs from the current row to the end over
                                            // SDS rows and re-reads each row's product and code.
                                            // sdacd2_1 and sdscd_next keep their previous values
                                            // when a scanned PROD_CD has no % or a first part
                                            // shorter than three characters.
                                            for (int row2 = row; row2 < sourceTable.Rows.Count; row2++)
                                            {
                                                if (sourceTable.Rows[row2]["SDS_CLS_CD"].ToString().Substring(0, 3) ==
                                                    "SDS")
                                                {
                                                    
                                                    string sdacdfull = sourceTable.Rows[row2]["PROD_CD"].ToString();

                                                    if (sdacdfull.Contains("%"))
                                                    {
                                                        if ((sdacdfull.Split("%")[0]).Length >= 3)
                                                        {
                                                            sdacd2_1 = sdacdfull.Split("%")[0].Substring(3);
                                                            sdscd_next = sdacdfull.Split("%")[1];
                                                        }
                                                    }

                                                    // Same product and code, with the code not yet
                                                    // recorded: the current row takes the scanned full
                                                    // code and copies SVC_GB from the first TBO_PRODM_T
                                                    // row with that product code, then continue moves to
                                                    // the next scanned row. When the scan is on the
                                                    // current row itself, this always matches unless the
                                                    // code was recorded earlier.
                                                    if (sdacd == sdacd2_1 && sdscd == sdscd_next)
                                                    {
                                                        if (!Array.Exists(newSDSCD, x => x == sdscd_next))
                                                        {
                                                            sourceTable.Rows[row]["PROD_CD"] = sdacdfull;

                                                            for (int row3 = 0;row3 < dtTBO_PRODM_T.Rows.Count;row3++)
                                                            {
                                                                if (sdacd2_1 == Util.ToString(dtTBO_PRODM_T.Rows[row3]["PROD_CD"]))
                                                                {
                                                                    sourceTable.Rows[row]["SVC_GB"] = dtTBO_PRODM_T.Rows[row3]["SVC_GB"];
                                                                    break;
                                                                }
                                                                
                                                            }
                                                            continue;
                                                        }
                                                    }
                                                    // A different code under the same product is
                                                    // recorded. When that code's own row is reached, the
                                                    // branch above is skipped and only the SVC_GB lookup
                                                    // below applies.
                                                    if (sdacd == sdacd2_1 && sdscd != sdscd_next)
                                                    {
                                                        newSDSCD = newSDSCD.Append(sdscd_next).ToArray();
                                                    }
                                                    else if (sdacd == sdacd2_1 && sdscd == sdscd_next)
                                                    {
                                                        for (int row3 = 0; row3 < dtTBO_PRODM_T.Rows.Count; row3++)
                                                        {
                                                            if (sdacd2_1 == Util.ToString(dtTBO_PRODM_T.Rows[row3]["PROD_CD"]))
                                                            {
                                                                sourceTable.Rows[row]["SVC_GB"] = dtTBO_PRODM_T.Rows[row3]["SVC_GB"];
                                                                break;
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // PROD_GB is added on the first pass only, and every row
                                        // is set to "00".
                                        if (sourceTable.Columns["PROD_GB"] == null) sourceTable.Columns.Add("PROD_GB"); //PROD_GB 변경
                                     
                                        sourceTable.Rows[row]["PROD_GB"] = "00";
                                        
                                        // TAX_YN is taken from the product list collected from
                                        // all pages.
                                        foreach (JToken item in prodList)
                                        {
                                            // TAX_YN comes from the prodList entry whose PROD_CD
                                            // equals sdacd. If several match, the last one wins.
                                            // With no match it stays empty and no VAT is computed.
                                            if (prodNmChk && sdacd == (item["PROD_CD"]).ToString())
                                            {
                                                sourceTable.Rows[row]["TAX_YN"] = item["TAX_YN"];
                                            }
                                        }
                                    }

                                    // VAT is the 10% tax share inside a tax-inclusive price: price
                                    // × 10 / 110, rounded half away from zero. 1100 gives 100, and
                                    // 1000 gives 90.909, stored as 91. Only the text before the
                                    // first "." is parsed, so "1500.75" counts as 1500 and gives
                                    // 136. Rows not marked "Y" keep SDS_PROD_VAT as it stands.
                                    float taxRate = 10;
                                    float sdsProdVat = 0;
                                    for (int row = 0; row < sourceTable.Rows.Count; row++)
                                    {
                                        if (sourceTable.Rows[row]["TAX_YN"].ToString() == "Y")
                                        {
                                            int prodAmt = Util.JsonParseInt(sourceTable.Rows[row]["SDS_PROD_UPRC"].ToString().Split(".")[0]); //소수점자리처리
                                            taxRate = 10;
                                            sdsProdVat = ((prodAmt * taxRate) / (taxRate + 100));
                                            sourceTable.Rows[row]["SDS_PROD_VAT"] = (int)Math.Round(sdsProdVat, MidpointRounding.AwayFromZero);
                                        }
                                       
                                    }


                                    // Working and set-only columns are removed before the upsert,
                                    // so the tax flag itself is not written to TBO_PRODM_T.
                                    if (sourceTable.Columns["SDS_CLS_CD"] != null) sourceTable.Columns.Remove("SDS_CLS_CD"); //SDS_CLS_CD 삭제
                                    if (sourceTable.Columns["USE_YN"] != null) sourceTable.Columns.Remove("USE_YN"); //상품USE_YN 삭제
                                    if (sourceTable.Columns["TAX_YN"] != null) sourceTable.Columns.Remove("TAX_YN"); //상품TAX_YN 삭제

                                    if (sourceTable.Columns["QTY"] != null) sourceTable.Columns.Remove("QTY");
                                    if (sourceTable.Columns["QTY_MAX"] != null) sourceTable.Columns.Remove("QTY_MAX");
                                    
                                    if (sourceTable.Columns["SDS_CD"] != null) sourceTable.Columns.Remove("SDS_CD");

                                    // InsertOrUpdate is keyed on PROD_CD, so each row's composed
                                    // code picks the product record. A failure goes to the file
                                    // log only.
                                    if (!DbManager.Instance.SetDataTable("TBO_PRODM_T", sourceTable, out errorMessage, SetDataTableModes.InsertOrUpdate, new string[] { "PROD_CD" }))
                                    {
                                        LogManager.Instance.Write("TBO_PRODM_T 업데이트 오류!!: " + errorMessage, LogOption.File, LogLevel.Error, new string[] { TAG });
                                    }
                                    
                                }
                            }




                           
                        }

                        break;

                }                
            }
            catch (Exception ex)
            {
                // The full exception text goes to the file log. Nothing is rethrown, so callers
                // see no failure.
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, new string[] { TAG });
            }
            finally
            {
                // This runs after success, early return or exception, so the next sync's paging
                // always begins at page 1.
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }

        }
    }
}

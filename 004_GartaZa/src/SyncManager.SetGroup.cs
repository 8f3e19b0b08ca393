/*
 * Downloads side-menu group and class data from the POS, saves it to local tables, uploads rows to
 * the ASP server, and returns the result grouped by product code. The work depends on
 * AppConfig.GetPosType(). META makes one request and maps SETGRP_INFO. OKPOS runs six paged
 * request loops that share AppConfig.currentPageCount and TotalPageCount, so both must be reset to
 * 1 after each loop and again in finally. It builds attribute-class entries and selection-class
 * entries, joins them into one SETITEM_INFO object, and flattens that into per-product arrays. A
 * failed request returns the dictionary as it stands, and exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Nice.Com;
using Newtonsoft.Json.Linq;

namespace GartaZa
{
    public partial class SyncManager
    {
        /// <summary>
        /// Returns a map from product code to a JArray of group objects with PROD_CD, GROUP_NO,
        /// GROUP_NM, QTY_MIN, SEQ and USE_YN, and for OKPOS also QTY_MAX, SDS_CLS_CD and
        /// SDA_CLS_CD. In the OKPOS branch nothing is added until the final loop, so an early
        /// return there always yields an empty map.
        /// </summary>
        private Dictionary<string, JArray> GetSetGroupInfo()
        {
            // Returned from every exit path, including each early return and the catch, so callers
            // get a map and never null.
            Dictionary<string, JArray> ResultDic = new Dictionary<string, JArray>();

            try
            {
                // data starts as null and is filled by the response checks. tableItem is
                // reassigned before it is read in both branches: at the META re-read and at the
                // final OKPOS conversion.
                JObject data = null;

                DataTable tableItem = Util.JobjectToDataTable(data, "SETGRP_INFO");

                string reqData_ProdCnt = "";
                string reqData_ProdInfo = "";
                string reqData_SetItemInfo = "";
                string respData_ProdCnt = "";
                string respData_ProdInfo = "";
                string respData_SetItemInfo = "";
                string result = "";

                // Accumulators for the first three OKPOS downloads: side items (8000_SDACD), the
                // product list (5000) and attribute classes (8000_SDACL). Each loop appends every
                // page's items.
                JArray tempCsvProdSide = new JArray();
                JArray tempCsvProdClassSide = new JArray();
                JArray tempCsvProdClassAttrSide = new JArray();

                // Any POS type other than META and OKPOS matches no case and returns the empty
                // map.
                switch (AppConfig.GetPosType())
                {
                    case PosType.META:
                        {
                            // META fetches everything with a single "8000" request and does not
                            // page.
                            reqData_SetItemInfo = DataProvider.CreateReqData("8000");

                            // A transport failure or a failed response check returns before any DB
                            // write or upload.
                            if (!_posController.Request("", reqData_SetItemInfo, out respData_SetItemInfo, out result))
                                return ResultDic;

                            if (!DataProvider.CheckRespData(respData_SetItemInfo, out data))
                                return ResultDic;

                            // setInfo is reshaped for the SCD_SDSCL_T layout. The renames change
                            // only this table, not the data JObject, which is read again further
                            // down with its original column names.
                            DataTable setInfo = Util.JobjectToDataTable(data, "SETGRP_INFO");

                            // 매장코드 만들기 
                            if (setInfo.Columns["SHOP_CD"] == null)
                                setInfo.Columns.Add("SHOP_CD", typeof(string)).SetOrdinal(0);
                            // GROUP_NO becomes the class code SDS_CLS_CD, GROUP_NM becomes
                            // SDS_CLS_NM, SEQ becomes SDS_ORDER_SEQ and QTY becomes SDS_MAX_QTY.
                            if (setInfo.Columns["GROUP_NO"] != null)
                                setInfo.Columns["GROUP_NO"].ColumnName = "SDS_CLS_CD";

                            if (setInfo.Columns["GROUP_NM"] != null)
                                setInfo.Columns["GROUP_NM"].ColumnName = "SDS_CLS_NM";
                            if (setInfo.Columns["SEQ"] != null)
                                setInfo.Columns["SEQ"].ColumnName = "SDS_ORDER_SEQ";

                            if (setInfo.Columns["QTY"] != null)
                                setInfo.Columns["QTY"].ColumnName = "SDS_MAX_QTY";

                            if (setInfo.Columns["SDS_GRP_CD"] == null)   // 테이블에 SDS_GRP_CD 컬럼 없으면 추가
                                setInfo.Columns.Add("SDS_GRP_CD");

                            if (setInfo.Columns["SDS_GRP_NM"] == null)   // 테이블에 SDS_GRP_NM 컬럼 없으면 추가
                                setInfo.Columns.Add("SDS_GRP_NM");

                            if (setInfo.Columns["INS_DT"] == null)   // 테이블에 INS_DT 컬럼 없으면 추가
                                setInfo.Columns.Add("INS_DT");

                            if (setInfo.Columns["UPD_DT"] == null)   // 테이블에 UPD_DT 컬럼 없으면 추가
                                setInfo.Columns.Add("UPD_DT");

                            if (setInfo.Columns["KIOSK_USE_FG"] == null)   // 테이블에 KIOSK_USE_FG 컬럼 없으면 추가
                                setInfo.Columns.Add("KIOSK_USE_FG");

                            // PROD_CD is dropped from the stored and uploaded table only. The
                            // per-product grouping below reads it from a fresh table built from
                            // data.
                            if (setInfo.Columns["PROD_CD"] != null)   // 테이블에 PROD_CD 컬럼 있으면 삭제
                                setInfo.Columns.Remove("PROD_CD");

                            // A single timestamp is taken, so every row in this batch carries the
                            // same INS_DT.
                            string insertDate = Nice.Com.Util.GetDateTimeNow();

                            // Each row gets the current shop code and the timestamp. The group
                            // code and name are blanked, and KIOSK_USE_FG is set to "N", whatever
                            // the response held.
                            for (int idx = 0; idx < setInfo.Rows.Count; idx++)
                            {
                                setInfo.Rows[idx]["SHOP_CD"] = AppConfig.Shop.Code;                                
                                setInfo.Rows[idx]["INS_DT"] = insertDate;
                                setInfo.Rows[idx]["SDS_GRP_CD"] = "";
                                setInfo.Rows[idx]["SDS_GRP_NM"] = "";
                                setInfo.Rows[idx]["KIOSK_USE_FG"] = "N";
                            }

                            // DB 저장 (Delete&Insert)
                            if (DbManager.Instance.SetDataTable("SCD_SDSCL_T", setInfo, out result, SetDataTableModes.DeleteAndInsert))
                            {
                                // Reached when the delete-and-insert into SCD_SDSCL_T succeeds. A
                                // failure is only logged, and the upload below still runs.
                                LogManager.Instance.Write(string.Format("사이드-선택분류 정보 DB 저장: {0}건", setInfo.Rows.Count), TAG);
                            }
                            else
                            {
                                // 저장 오류
                                LogManager.Instance.Write("사이드-선택분류 정보 DB 저장 오류!!: " + result, LogLevel.Error, TAG);
                            }

                            // ASP 업로드용 data 생성
                            string reqCsvTO100 = "";
                            // META uploads the whole table as TO100 when it has rows. It does not
                            // filter for unuploaded rows, records no sync date, and a failed
                            // upload is not logged.
                            if (setInfo.Rows.Count > 0)
                            {
                                reqCsvTO100 = AspDataProvider.CreateMstReqData("TO100", setInfo, -1, setInfo.Rows.Count, "");
                                if (_aspController.Request("SvrApp/TO000.java", reqCsvTO100, out respData_ProdInfo, out result))
                                {
                                    // 상품 정보-세트상품 서버 덤프 전송 성공
                                    LogManager.Instance.Write(string.Format("[ASP] 사이드-선택분류 정보 서버 업로드: {0}건", setInfo.Rows.Count), TAG);
                                }
                            }

                            // The table is rebuilt from the untouched response, so it still has
                            // PROD_CD, GROUP_NO, GROUP_NM, QTY, SEQ and USE_YN under their
                            // original names.
                            tableItem = Util.JobjectToDataTable(data, "SETGRP_INFO");
                            if (tableItem.Rows.Count > 0)
                            {
                                //DataView 이용 정렬
                                DataView tmpDataView = tableItem.DefaultView;
                                tmpDataView.Sort = "SEQ ASC";

                                // ToTable materializes the sorted view, so the row index below
                                // follows SEQ order.
                                tableItem = tmpDataView.ToTable();

                                for (int i = 0; i < tableItem.Rows.Count; i++)
                                {
                                    string prodCd = (tableItem.Rows[i]["PROD_CD"] != null) ? Util.ToString(tableItem.Rows[i]["PROD_CD"]) : "";

                                    // Rows sharing a PROD_CD go into one array in SEQ order. For
                                    // example, rows (P1, SEQ 2), (P2, SEQ 1) and (P1, SEQ 1)
                                    // produce P2:[1] and P1:[1, 2].
                                    if (!ResultDic.ContainsKey(prodCd))
                                    {
                                        ResultDic.Add(prodCd, new JArray());
                                    }

                                    data = new JObject();
                                    data["PROD_CD"] = prodCd;
                                    data["GROUP_NO"] = Util.ToString(tableItem.Rows[i]["GROUP_NO"]);
                                    data["GROUP_NM"] = Util.ToString(tableItem.Rows[i]["GROUP_NM"]);
                                    // The POS QTY is exposed as QTY_MIN. META entries carry no
                                    // QTY_MAX.
                                    data["QTY_MIN"] = Util.ToInt(tableItem.Rows[i]["QTY"]);
                                    data["SEQ"] = Util.ToInt(tableItem.Rows[i]["SEQ"]);
                                    data["USE_YN"] = Util.ToString(tableItem.Rows[i]["USE_YN"]);

                                    ResultDic[prodCd].Add(data);
                                }
                            }
                        }
                        break;

                    case PosType.OKPOS:
                        {
                            // 사이드정보 수신
                            do
                            {
                                // The request is rebuilt on every pass after currentPageCount has
                                // advanced. The loop stops once currentPageCount passes
                                // TotalPageCount, so with both at 1 and nothing raising
                                // TotalPageCount, exactly one page is read.
                                reqData_ProdCnt = DataProvider.CreateReqData("8000_SDACD");

                                // Any failed page returns at once. The pages already collected are
                                // dropped, and finally resets the counters.
                                if (!_posController.Request("", reqData_ProdCnt, out respData_ProdCnt, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_ProdCnt, out JsonResult))
                                    return ResultDic;

                                // currentPageCount only moves forward on an E0000 response. Any
                                // other code ends the work early.
                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["SETITEM_INFO"] as JArray)
                                    {
                                        tempCsvProdSide.Add(item);
                                    }

                                    // The counter moves forward only after a page's items have
                                    // been appended. This loop reads only the loop-condition side
                                    // of the counters.
                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            // Both counters go back to 1 so the next loop starts from the first
                            // page again.
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            // 선택분류 수신
                            do
                            {
                                // The same "5000" product-list request is issued again in section
                                // 3 to fill a separate array.
                                reqData_ProdInfo = DataProvider.CreateReqData("5000");

                                if (!_posController.Request("", reqData_ProdInfo, out respData_ProdInfo, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_ProdInfo, out JsonResult))
                                    return ResultDic;

                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["PROD_LIST"] as JArray)
                                    {
                                        tempCsvProdClassSide.Add(item);
                                    }

                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            // 속성분류 수신
                            do
                            {
                                // These are attribute classes (8000_SDACL). They are stored in
                                // SCD_SDACL_T and their names and USE_YN flags are copied onto the
                                // side items.
                                reqData_SetItemInfo = DataProvider.CreateReqData("8000_SDACL");

                                if (!_posController.Request("", reqData_SetItemInfo, out respData_SetItemInfo, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_SetItemInfo, out JsonResult))
                                    return ResultDic;

                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["SETITEM_INFO"] as JArray)
                                    {
                                        tempCsvProdClassAttrSide.Add(item);
                                    }

                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            #region 1) 속성분류 DB 저장 & ASP 업로드

                            // Collects section 2's output as SETITEM_INFO and SETITEM_CNT, in the
                            // same shape as jsonClsGrp, so the two can be merged later.
                            JObject setItemInfoClassAttrJObject = new JObject();

                            // These assignments are aliases, not copies. sideItemList is the same
                            // JArray as tempCsvProdSide, and sideClassAttrList and
                            // tempCsvSetItemInfoClsAttr both refer to tempCsvProdClassAttrSide.
                            JArray sideItemList = tempCsvProdSide;
                            JArray sideProdList = tempCsvProdClassSide;
                            JArray sideClassAttrList = tempCsvProdClassAttrSide;
                            JArray tempCsvSetItemInfoClsAttr = tempCsvProdClassAttrSide;
                            JArray sideClassAttrMatched = new JArray();

                            DataTable tableTempSetClassAttr = new DataTable();
                            DataTable tableTempSetClassAttrUnuploaded = new DataTable();

                            // Each missing column is inserted at position 0 as it is added. If
                            // none exist, the table ends up starting UPD_DT, INS_DT, SHOP_CD.
                            DataTable csvDataTableClassAttr = Util.JarrayToDataTable(tempCsvSetItemInfoClsAttr); // 테이블 복사
                            // 매장코드 만들기 
                            if (csvDataTableClassAttr.Columns["SHOP_CD"] == null)
                                csvDataTableClassAttr.Columns.Add("SHOP_CD", typeof(string)).SetOrdinal(0);

                            if (csvDataTableClassAttr.Columns["INS_DT"] == null)
                                csvDataTableClassAttr.Columns.Add("INS_DT", typeof(string)).SetOrdinal(0);

                            if (csvDataTableClassAttr.Columns["UPD_DT"] == null)
                                csvDataTableClassAttr.Columns.Add("UPD_DT", typeof(string)).SetOrdinal(0);

                            // Only SHOP_CD and INS_DT are filled. UPD_DT keeps any value from the
                            // response, or stays empty if the column was just added.
                            string insertDateClassAttr = Nice.Com.Util.GetDateTimeNow();
                            for (int idx = 0; idx < csvDataTableClassAttr.Rows.Count; idx++)
                            {
                                csvDataTableClassAttr.Rows[idx]["SHOP_CD"] = AppConfig.Shop.Code;
                                csvDataTableClassAttr.Rows[idx]["INS_DT"] = insertDateClassAttr;
                            }

                            // DB 저장 (Delete&Insert)
                            if (DbManager.Instance.SetDataTable("SCD_SDACL_T", csvDataTableClassAttr, out result, SetDataTableModes.DeleteAndInsert))
                            {
                                // Reached when the delete-and-insert into SCD_SDACL_T succeeds. A
                                // failure is only logged, and the upload and section 2 still run.
                                LogManager.Instance.Write(string.Format("사이드 속성분류 정보 DB 저장: {0}건", csvDataTableClassAttr.Rows.Count), TAG);
                            }
                            else
                            {
                                // 저장 오류
                                LogManager.Instance.Write("사이드 속성분류 정보 DB 저장 오류!!: " + result, LogLevel.Error, TAG);
                            }

                            if (csvDataTableClassAttr.Rows.Count > 0)
                            {
                                // Only the table GetUnuploadedDT returns for TO110 is sent. A null
                                // or empty result skips the upload.
                                tableTempSetClassAttrUnuploaded = GetUnuploadedDT("TO110", csvDataTableClassAttr);

                                if (tableTempSetClassAttrUnuploaded != null)
                                {
                                    if (tableTempSetClassAttrUnuploaded.Rows.Count > 0)
                                    {
                                        // 미업로드건 존재
                                        string reqCsvTO110 = AspDataProvider.CreateMstReqData("TO110", tableTempSetClassAttrUnuploaded, -1, tableTempSetClassAttrUnuploaded.Rows.Count, "");
                                        // The TO110 sync date is recorded only after a successful
                                        // upload, so a failed upload leaves it unchanged.
                                        if (_aspController.Request("SvrApp/TO000.java", reqCsvTO110, out respData_ProdCnt, out result))
                                        {
                                            // 상품 정보-세트상품 서버 덤프 전송 성공
                                            LogManager.Instance.Write(string.Format("[ASP] 사이드-속성분류 정보 서버 업로드: {0}건", tableTempSetClassAttrUnuploaded.Rows.Count), TAG);

                                            // ASP 업로드 성공 => SYNC_DATE 테이블 저장
                                            string syncDateClassAttr = Nice.Com.Util.GetDateTimeNow();
                                            // If the sync date cannot be stored, the method
                                            // returns here. ResultDic is still empty at this
                                            // point, so sections 2 and 3 never run.
                                            if (!DbManager.Instance.SetAspSyncDate("TO110", syncDateClassAttr, out result))
                                            {
                                                // 저장 오류
                                                LogManager.Instance.Write("사이드-속성분류 업로드 동기화일시 저장 오류!!: " + result, LogOption.File, LogLevel.Error, TAG);
                                                return ResultDic;
                                            }
                                        }
                                        else
                                        {
                                            // 상품 정보-세트상품 서버 덤프 전송 실패
                                            LogManager.Instance.Write("[ASP] 사이드-속성분류 정보 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region 2) 사이드-속성분류 --> setItemInfo(SETITEM_INFO) 구성

                            // 속성분류 정보 사이드 상품정보에 추가하기
                            foreach (JObject SetItemInfoClassAttrSub in sideClassAttrList)
                            {
                                // Every side item whose SDA_CLS_CD equals the attribute class's
                                // code takes that class's name as GROUP_NM and its USE_YN. If two
                                // classes share a code, the later one wins.
                                foreach (JObject sideGrp in sideItemList)
                                {
                                    if (SetItemInfoClassAttrSub["SDA_CLS_CD"].ToString() == sideGrp["SDA_CLS_CD"].ToString())
                                    {
                                        sideGrp["GROUP_NM"] = SetItemInfoClassAttrSub["SDA_CLS_NM"];
                                        sideGrp["USE_YN"] = SetItemInfoClassAttrSub["USE_YN"];
                                    }

                                }
                            }



                            // Each side item is paired with each product of the same SDA_CLS_CD.
                            // The item's PROD_I_CD is cleared on every inner pass and set only on
                            // a match.
                            foreach (JObject jobjectSide_grp in sideItemList)
                            {
                                foreach (JObject jobjectSide in sideProdList)
                                {
                                    jobjectSide_grp["PROD_I_CD"] = "";

                                    if (jobjectSide_grp["SDA_CLS_CD"].ToString() == jobjectSide["SDA_CLS_CD"].ToString())
                                    {
                                        jobjectSide_grp["PROD_I_CD"] = jobjectSide["PROD_CD"];
                                        // Every attribute-class entry gets SEQ 1, which places it
                                        // by GROUP_NO within SEQ 1 in the final sort.
                                        jobjectSide_grp["SEQ"] = 1;
                                        // The side item already belongs to sideItemList, so
                                        // Json.NET adds a copy. Each match therefore keeps its own
                                        // PROD_I_CD even though the next inner pass clears the
                                        // original.
                                        sideClassAttrMatched.Add(jobjectSide_grp);
                                    }
                                }
                            }

                            tableTempSetClassAttr = Util.JarrayToDataTable(sideClassAttrMatched);
                            if (tableTempSetClassAttr.Rows.Count > 0)
                            {
                                // Keeps one row per GROUP_NO and PROD_I_CD pair: the one with the
                                // smallest SDA_CLS_CD. For example, (G1, P1, A02) and (G1, P1,
                                // A01) reduce to the A01 row.
                                tableTempSetClassAttr = tableTempSetClassAttr.AsEnumerable()
                                    .GroupBy(r => new
                                    {
                                        Col1 = r["GROUP_NO"],
                                        Col2 = r["PROD_I_CD"]
                                    })
                                    .Select(g => g.OrderBy(r => r["SDA_CLS_CD"]).First())
                                    .CopyToDataTable();

                                if (tableTempSetClassAttr.Columns["SDA_CD"] != null)   // SDA_CD 컬럼 있으면 삭제
                                    tableTempSetClassAttr.Columns.Remove("SDA_CD");

                                if (tableTempSetClassAttr.Columns["SDA_NM"] != null)   // SDA_NM 컬럼 있으면 삭제
                                    tableTempSetClassAttr.Columns.Remove("SDA_NM");

                                // PROD_I_CD takes the PROD_CD name used by the per-product
                                // grouping at the end.
                                if (tableTempSetClassAttr.Columns["PROD_I_CD"] != null)   // PROD_I_CD=>PROD_CD
                                    tableTempSetClassAttr.Columns["PROD_I_CD"].ColumnName = "PROD_CD";

                                // An empty QTY_MAX column is added so these rows have the same
                                // field as the selection-class rows.
                                if (tableTempSetClassAttr.Columns["QTY_MAX"] == null)   // QTY_MAX 컬럼 없으면 추가
                                    tableTempSetClassAttr.Columns.Add("QTY_MAX");

                                // sideItemList now points to a new array built from the reduced
                                // table. tempCsvProdSide is left with the matched side items.
                                sideItemList = Util.DataTableToJarray(tableTempSetClassAttr);

                                setItemInfoClassAttrJObject["SETITEM_INFO"] = sideItemList;
                                // The count is stored as a string, for example "3". The else
                                // branch stores 0 as a number, and both forms read back as an int
                                // below.
                                setItemInfoClassAttrJObject["SETITEM_CNT"] = tableTempSetClassAttr.Rows.Count.ToString();
                            }
                            else
                            {
                                setItemInfoClassAttrJObject["SETITEM_INFO"] = "";
                                setItemInfoClassAttrJObject["SETITEM_CNT"] = 0;
                            }


                            #endregion

                            #region 3) 사이드-선택분류(SCD_SDSGR_T) DB저장 & ASP 업로드 --> setItemInfo(SETGRP_INFO)

                            // Section 3 accumulators: tempCSvSideMin receives a second "5000"
                            // product list, tempCSvClsGrp receives groups (8001_SDSGR) and
                            // tempCSvClsMin receives selection classes (8001_SDSCL).
                            string respData_SetGroupInfo = "";

                            JArray tempCSvSideMin = new JArray();
                            JArray tempCSvClsMin = new JArray();
                            JArray tempCSvClsGrp = new JArray();

                            // 사이드-그룹 수신
                            do
                            {
                                reqData_ProdInfo = DataProvider.CreateReqData("5000");

                                if (!_posController.Request("", reqData_ProdInfo, out respData_ProdInfo, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_ProdInfo, out JsonResult))
                                    return ResultDic;

                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["PROD_LIST"] as JArray)
                                    {
                                        tempCSvSideMin.Add(item);
                                    }

                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            // SDSGR 신버전 CLS 서비스
                            do
                            {
                                reqData_SetItemInfo = DataProvider.CreateReqData("8001_SDSGR");

                                // The group response goes into its own string, but the loop still
                                // shares the global page counters and must reset them afterwards.
                                if (!_posController.Request("", reqData_SetItemInfo, out respData_SetGroupInfo, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_SetGroupInfo, out JsonResult))
                                    return ResultDic;

                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["SETITEM_INFO"] as JArray)
                                    {
                                        tempCSvClsGrp.Add(item);
                                    }

                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            // SDSCL 신버전 CLS 서비스
                            do
                            {
                                reqData_SetItemInfo = DataProvider.CreateReqData("8001_SDSCL");

                                if (!_posController.Request("", reqData_SetItemInfo, out respData_SetItemInfo, out result))
                                    return ResultDic;

                                JObject JsonResult;

                                if (!DataProvider.CheckRespDataIsNull(respData_SetItemInfo, out JsonResult))
                                    return ResultDic;

                                if ("E0000" == Util.ToString(JsonResult["ERROR_CD"]))
                                {
                                    foreach (var item in JsonResult["SETITEM_INFO"] as JArray)
                                    {
                                        tempCSvClsMin.Add(item);
                                    }

                                    AppConfig.currentPageCount++;
                                }
                                else
                                    return ResultDic;
                            }
                            while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);
                            AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;

                            JObject jsonClsGrp = new JObject();
                            // These are aliases again. jArrayClsGrp and tempCsvSetGrpInfo are both
                            // tempCSvClsGrp, jArrayClsMin is tempCSvClsMin, and jArrayClsMinSide
                            // is tempCSvSideMin.
                            JArray jArrayClsGrp = tempCSvClsGrp;
                            JArray jArrayClsMin = tempCSvClsMin;
                            JArray jArrayClsMinSide = tempCSvSideMin;
                            JArray tempCsvSetGrpInfo = tempCSvClsGrp;
                            JArray jArrayClsMinSideSdm = new JArray();
                            
                            DataTable setGrpTableTemp = new DataTable();
                            DataTable setGrpTableTempUnuploaded = new DataTable();

                            // CLS GRP
                            DataTable setGrpCsv = Util.JarrayToDataTable(tempCsvSetGrpInfo); // 테이블 복사
                            // 매장코드 만들기 
                            if (setGrpCsv.Columns["SHOP_CD"] == null)
                                setGrpCsv.Columns.Add("SHOP_CD");

                            // Missing group columns are appended at the end, since no SetOrdinal
                            // is used, so the table always has the columns the SCD_SDSGR_T save
                            // expects.
                            if (setGrpCsv.Columns["SDS_GRP_CD"] == null)
                                setGrpCsv.Columns.Add("SDS_GRP_CD");

                            if (setGrpCsv.Columns["SDS_GRP_NM"] == null)
                                setGrpCsv.Columns.Add("SDS_GRP_NM");

                            if (setGrpCsv.Columns["USE_YN"] == null)   // 테이블에 USE_YN 컬럼 없으면 추가
                                setGrpCsv.Columns.Add("USE_YN");

                            if (setGrpCsv.Columns["INS_DT"] == null)   // 테이블에 INS_DT 컬럼 없으면 추가
                                setGrpCsv.Columns.Add("INS_DT");

                            if (setGrpCsv.Columns["UPD_DT"] == null)   // 테이블에 UPD_DT 컬럼 없으면 추가
                                setGrpCsv.Columns.Add("UPD_DT");

                            string insertDate = Nice.Com.Util.GetDateTimeNow();

                            // Only SHOP_CD and INS_DT are written. SDS_GRP_CD, SDS_GRP_NM and
                            // USE_YN keep their response values, or stay empty when the column was
                            // just added.
                            for (int idx = 0; idx < setGrpCsv.Rows.Count; idx++)
                            {
                                setGrpCsv.Rows[idx]["SHOP_CD"] = AppConfig.Shop.Code;
                                setGrpCsv.Rows[idx]["INS_DT"] = insertDate;
                            }

                            // DB 저장 (Delete&Insert)
                            if (DbManager.Instance.SetDataTable("SCD_SDSGR_T", setGrpCsv, out result, SetDataTableModes.DeleteAndInsert))
                            {
                                // Reached when the delete-and-insert into SCD_SDSGR_T succeeds. A
                                // failure is only logged.
                                LogManager.Instance.Write(string.Format("세트상품그룹 정보 DB 저장: {0}건", setGrpCsv.Rows.Count), TAG);
                            }
                            else
                            {
                                // 저장 오류
                                LogManager.Instance.Write("세트상품 정보 DB 저장 오류!!: " + result, LogLevel.Error, TAG);
                            }

                            // Copies the group name onto each selection class with a non-empty
                            // SDS_GRP_CD by matching SDS_GRP_CD. This runs before the class table
                            // is built, so the saved rows include SDS_GRP_NM.
                            foreach (JObject clsMin in jArrayClsMin)
                            {
                                if (!string.IsNullOrEmpty(clsMin["SDS_GRP_CD"].ToString()))
                                {
                                    foreach (JObject grp in jArrayClsGrp)
                                    {
                                        if (grp["SDS_GRP_CD"].ToString() == clsMin["SDS_GRP_CD"].ToString())
                                        {
                                            clsMin["SDS_GRP_NM"] = grp["SDS_GRP_NM"];
                                        }
                                    }
                                }
                            }

                            //CLS MIN
                            setGrpTableTemp = Util.JarrayToDataTable(jArrayClsMin);

                            // SDS_GRP_CD는 SDS_CLS_CD 와 동일
                            if (setGrpTableTemp.Columns["SHOP_CD"] == null)
                                setGrpTableTemp.Columns.Add("SHOP_CD", typeof(string)).SetOrdinal(0);

                            // GROUP_NO is removed from the table only. The JSON class objects keep
                            // it, and the side-product matching below depends on it.
                            if (setGrpTableTemp.Columns["GROUP_NO"] != null)
                                setGrpTableTemp.Columns.Remove("GROUP_NO");

                            if (setGrpTableTemp.Columns["GROUP_NM"] != null)
                                setGrpTableTemp.Columns["GROUP_NM"].ColumnName = "SDS_CLS_NM";

                            if (setGrpTableTemp.Columns["PROD_CD"] != null)   // PROD_CD 컬럼 있으면 삭제
                                setGrpTableTemp.Columns.Remove("PROD_CD");

                            if (setGrpTableTemp.Columns["SEQ"] != null)
                                setGrpTableTemp.Columns["SEQ"].ColumnName = "SDS_ORDER_SEQ";

                            // QTY_MAX is saved as SDS_MAX_QTY. It is removed again before the
                            // upload.
                            if (setGrpTableTemp.Columns["QTY_MAX"] != null)
                                setGrpTableTemp.Columns["QTY_MAX"].ColumnName = "SDS_MAX_QTY";

                            if (setGrpTableTemp.Columns["INS_DT"] == null)   // 테이블에 INS_DT 컬럼 없으면 추가
                                setGrpTableTemp.Columns.Add("INS_DT", typeof(string));

                            if (setGrpTableTemp.Columns["UPD_DT"] == null)   // 테이블에 UPD_DT 컬럼 없으면 추가
                                setGrpTableTemp.Columns.Add("UPD_DT", typeof(string));

                            string clsInsertDt = Nice.Com.Util.GetDateTimeNow();
                            for (int idx = 0; idx < setGrpTableTemp.Rows.Count; idx++)
                            {
                                setGrpTableTemp.Rows[idx]["SHOP_CD"] = AppConfig.Shop.Code;
                                setGrpTableTemp.Rows[idx]["INS_DT"] = clsInsertDt;
                            }

                            // DB 저장 (InsertOrUpdate)
                            string pk = @"SHOP_CD,SDS_CLS_CD";
                            // The key columns SHOP_CD and SDS_CLS_CD are passed for
                            // InsertOrUpdate, unlike the delete-and-insert used for the other
                            // tables and by META for this same table.
                            string[] pks = Nice.Com.Util.Split(pk, ",");
                            if (DbManager.Instance.SetDataTable("SCD_SDSCL_T", setGrpTableTemp, out result, SetDataTableModes.InsertOrUpdate, pks))
                            {
                                LogManager.Instance.Write(string.Format(@"사이드 선택분류 정보 DB 저장: {0}건", setGrpTableTemp.Rows.Count), TAG);
                            }
                            else
                            {
                                // 저장 오류
                                LogManager.Instance.Write(@"사이드 선택분류 정보 DB 저장 오류!!: " + result, LogLevel.Error, TAG);
                            }

                            // ASP 업로드용 data 생성
                            if (setGrpTableTemp.Rows.Count > 0)
                            {
                                // ASP 업로드 데이터에서 겹치는 컬럼 삭제
                                if (setGrpTableTemp.Columns["QTY"] != null)   // QTY 컬럼 있으면 삭제
                                    setGrpTableTemp.Columns.Remove("QTY");

                                // These removals happen after the DB save, so SCD_SDSCL_T still
                                // received SDS_MAX_QTY. Only the TO100 upload omits QTY,
                                // SDS_MAX_QTY and KIOSK_USE_FG.
                                if (setGrpTableTemp.Columns["SDS_MAX_QTY"] != null)   // SDS_MAX_QTY 컬럼 있으면 삭제
                                    setGrpTableTemp.Columns.Remove("SDS_MAX_QTY");

                                if (setGrpTableTemp.Columns["KIOSK_USE_FG"] != null)   // KIOSK_USE_FG 컬럼 있으면 삭제
                                    setGrpTableTemp.Columns.Remove("KIOSK_USE_FG");

                                // Only the rows GetUnuploadedDT returns for TO100 are sent. A null
                                // or empty result skips the upload and the sync-date write.
                                setGrpTableTempUnuploaded = GetUnuploadedDT("TO100", setGrpTableTemp);

                                if (setGrpTableTempUnuploaded != null && setGrpTableTempUnuploaded.Rows.Count > 0)
                                {
                                    // 미업로드건 존재
                                    string reqCsvTO100 = AspDataProvider.CreateMstReqData("TO100", setGrpTableTempUnuploaded, -1, setGrpTableTempUnuploaded.Rows.Count, "");
                                    if (_aspController.Request("SvrApp/TO000.java", reqCsvTO100, out respData_ProdInfo, out result))
                                    {
                                        // 상품 정보-세트상품 서버 덤프 전송 성공
                                        LogManager.Instance.Write(string.Format("[ASP] 사이드-선택분류 정보 서버 업로드: {0}건", setGrpTableTempUnuploaded.Rows.Count), TAG);

                                        // ASP 업로드 성공 => SYNC_DATE 테이블 저장
                                        string syncDate = Nice.Com.Util.GetDateTimeNow();
                                        // If the TO100 sync date cannot be stored, the method
                                        // returns with ResultDic still empty, skipping the merge
                                        // and flattening.
                                        if (!DbManager.Instance.SetAspSyncDate("TO100", syncDate, out result))
                                        {
                                            // 저장 오류
                                            LogManager.Instance.Write("사이드-선택분류 업로드 동기화일시 저장 오류!!: " + result, LogOption.File, LogLevel.Error, TAG);
                                            return ResultDic;
                                        }
                                    }
                                    else
                                    {
                                        // 상품 정보-세트상품 서버 덤프 전송 실패
                                        LogManager.Instance.Write("[ASP] 사이드-선택분류 정보 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                                    }
                                }
                            }

                            //sideMin와 sideCls 데이터 합치기
                            foreach (JObject sideMin in jArrayClsMinSide)
                            {
                                // Side products with an empty SDS_GRP_CD are skipped. Every other
                                // one is compared with every selection class, and the class's
                                // PROD_CD is cleared at the start of each comparison.
                                if (!string.IsNullOrEmpty(sideMin["SDS_GRP_CD"].ToString()))
                                {
                                    foreach (JObject SetCls in jArrayClsMin)
                                    {
                                        SetCls["PROD_CD"] = "";
                                        // A class matches when the side product's SDS_GRP_CD
                                        // equals its GROUP_NO cut at the first '%' with the first
                                        // three characters dropped. For example, "ABC123%X"
                                        // becomes "ABC123", then "123". A cut part shorter than
                                        // three characters makes Substring throw, which ends the
                                        // method through the catch.
                                        if (sideMin["SDS_GRP_CD"].ToString() == SetCls["GROUP_NO"].ToString().Split('%')[0].Substring(3))
                                        {
                                            SetCls["PROD_CD"] = sideMin["PROD_CD"];
                                        }

                                        // The class quantity becomes 1 when KIOSK_USE_FG is "Y"
                                        // and 0 otherwise. It is later exposed as QTY_MIN and may
                                        // be replaced by SDS_MIN_QTY below.
                                        if ("Y" == SetCls["KIOSK_USE_FG"].ToString() &&
                                            !string.IsNullOrEmpty(SetCls["KIOSK_USE_FG"].ToString()))
                                        {
                                            SetCls["QTY"] = 1;
                                        }
                                        else
                                        {
                                            SetCls["QTY"] = 0;
                                        }

                                        // Only classes that took a PROD_CD in this pass are added.
                                        // The class already belongs to jArrayClsMin, so Json.NET
                                        // adds a copy. A class matched by three side products
                                        // therefore appears three times, each with its own
                                        // PROD_CD.
                                        if (!string.IsNullOrEmpty(Util.ToString(SetCls["PROD_CD"])))
                                            jArrayClsMinSideSdm.Add(SetCls);
                                    }
                                }
                            }

                            //selMinQty가 jArrayClsMinSideSdm optSet에 추가되는 로직
                            if (AppConfig.ShopEnv.UseSdsMinQty == "1")
                            {
                                // When the shop setting UseSdsMinQty is "1", each collected
                                // entry's QTY is replaced by SDS_MIN_QTY from SCD_SDSCL_T. That
                                // table is read after the upsert above, so it reflects this run's
                                // save.
                                DataTable dataTable;
                                if (DbManager.Instance.GetDataTable("SCD_SDSCL_T", out dataTable, out result))
                                {
                                    foreach (JObject cls in jArrayClsMinSideSdm)
                                    {
                                        string sdsClsCd = Util.ToString(cls["SDS_CLS_CD"]);

                                        // Single quotes are doubled for the DataTable filter
                                        // syntax. For example, A'1 becomes SDS_CLS_CD = 'A''1'.
                                        string filter = string.Format(@"SDS_CLS_CD = '{0}'", (sdsClsCd ?? "").Replace("'", "''"));
                                        DataRow[] rows = dataTable.Select(filter);

                                        // Exactly one matching row is required. Zero or several
                                        // matches log an error, and the entry keeps its kiosk-flag
                                        // quantity.
                                        if (rows != null && rows.Length == 1)
                                        {
                                            cls["QTY"] = (rows[0]["SDS_MIN_QTY"] != null) ? Util.ToInt(rows[0]["SDS_MIN_QTY"]) : 0;
                                        }
                                        else
                                        {
                                            LogManager.Instance.Write(string.Format(@"사이드-선택분류 코드({0}) 조회 오류!!: {1}", sdsClsCd, result), LogOption.File, LogLevel.Error, TAG);
                                        }
                                    }
                                }
                                else
                                {
                                    LogManager.Instance.Write("사이드-선택분류 DB 조회 오류!!: " + result, LogOption.File, LogLevel.Error, TAG);
                                }
                            }

                            // The table is built only to count the entries. The string count and
                            // the empty-string-or-array shape mirror section 2's output.
                            DataTable table = Util.JarrayToDataTable(jArrayClsMinSideSdm);
                            if (table.Rows.Count > 0)
                            {
                                jsonClsGrp["SETITEM_INFO"] = jArrayClsMinSideSdm;
                                jsonClsGrp["SETITEM_CNT"] = table.Rows.Count.ToString();
                            }
                            else
                            {
                                jsonClsGrp["SETITEM_INFO"] = "";
                                jsonClsGrp["SETITEM_CNT"] = 0;
                            }

                            #endregion

                            // Both counts read back as ints, whether they were stored as the
                            // string "5" or the number 0.
                            int setItemCntClassAttr = setItemInfoClassAttrJObject["SETITEM_CNT"].ToObject<int>();
                            int setItemCntClsGrp = jsonClsGrp["SETITEM_CNT"].ToObject<int>();

                            if (setItemCntClassAttr > 0 && setItemCntClsGrp > 0)
                            {
                                // Json.NET's default merge concatenates the arrays, so
                                // SETITEM_INFO ends with the selection entries followed by the
                                // attribute entries. The merged SETITEM_CNT is then overwritten
                                // with the sum, for example 5 + 3 = "8".
                                jsonClsGrp.Merge(setItemInfoClassAttrJObject); // 속성+규격분류 merge
                                jsonClsGrp["SETITEM_CNT"] = Util.ToString(setItemCntClassAttr + setItemCntClsGrp);

                                respData_SetItemInfo = Util.ToString(jsonClsGrp);
                            }
                            else if (setItemCntClassAttr > 0)
                            {
                                // In the single-source branches the sum equals that source's
                                // count, because the other count is 0.
                                setItemInfoClassAttrJObject["SETITEM_CNT"] = Util.ToString(setItemCntClassAttr + setItemCntClsGrp);
                                respData_SetItemInfo = Util.ToString(setItemInfoClassAttrJObject);
                            }
                            else if (setItemCntClsGrp > 0)
                            {
                                jsonClsGrp["SETITEM_CNT"] = Util.ToString(setItemCntClassAttr + setItemCntClsGrp);
                                respData_SetItemInfo = Util.ToString(jsonClsGrp);
                            }
                            else
                            {
                                // With both counts 0, SETITEM_INFO stays an empty string and
                                // SETITEM_CNT becomes "0".
                                jsonClsGrp["SETITEM_CNT"] = Util.ToString(setItemCntClassAttr + setItemCntClsGrp);
                                respData_SetItemInfo = Util.ToString(jsonClsGrp);
                            }

                            // The object is serialized and parsed again so the same
                            // JobjectToDataTable path used by META can turn SETITEM_INFO into a
                            // table.
                            data = Util.JsonParse(respData_SetItemInfo);

                            tableItem = Util.JobjectToDataTable(data, "SETITEM_INFO");
                            if (tableItem.Rows.Count > 0)
                            {
                                //DataView 이용 정렬
                                DataView tmpDataView = tableItem.DefaultView;
                                // Sorted by SEQ, then GROUP_NO. All attribute entries share SEQ 1,
                                // so they sort among themselves by GROUP_NO.
                                tmpDataView.Sort = "SEQ ASC, GROUP_NO ASC";

                                tableItem = tmpDataView.ToTable();

                                // Each column read in the loop below is added empty when absent,
                                // since attribute and selection entries carry different fields.
                                // For example, only attribute entries have SDA_CLS_CD.
                                if (tableItem.Columns["PROD_CD"] == null)
                                    tableItem.Columns.Add(new DataColumn("PROD_CD", Type.GetType("System.String")));

                                if (tableItem.Columns["GROUP_NO"] == null)
                                    tableItem.Columns.Add(new DataColumn("GROUP_NO", Type.GetType("System.String")));

                                if (tableItem.Columns["GROUP_NM"] == null)
                                    tableItem.Columns.Add(new DataColumn("GROUP_NM", Type.GetType("System.String")));

                                // QTY, which holds the kiosk-flag quantity or SDS_MIN_QTY, is
                                // renamed to QTY_MIN. When it is absent, an empty QTY_MIN column
                                // is added.
                                if (tableItem.Columns["QTY"] == null)
                                    tableItem.Columns.Add(new DataColumn("QTY_MIN", Type.GetType("System.Int32")));
                                else
                                    tableItem.Columns["QTY"].ColumnName = "QTY_MIN";

                                if (tableItem.Columns["QTY_MAX"] == null)
                                    tableItem.Columns.Add(new DataColumn("QTY_MAX", Type.GetType("System.Int32")));

                                if (tableItem.Columns["SEQ"] == null)
                                    tableItem.Columns.Add(new DataColumn("SEQ", Type.GetType("System.Int32")));

                                if (tableItem.Columns["USE_YN"] == null)
                                    tableItem.Columns.Add(new DataColumn("USE_YN", Type.GetType("System.String")));

                                if (tableItem.Columns["SDS_CLS_CD"] == null)
                                    tableItem.Columns.Add(new DataColumn("SDS_CLS_CD", Type.GetType("System.String")));

                                if (tableItem.Columns["SDA_CLS_CD"] == null)
                                    tableItem.Columns.Add(new DataColumn("SDA_CLS_CD", Type.GetType("System.String")));

                                // Rows are grouped by PROD_CD in sorted order, so each product's
                                // array lists its groups by SEQ, then GROUP_NO.
                                for (int i = 0; i < tableItem.Rows.Count; i++)
                                {
                                    string prodCd = Util.ToString(tableItem.Rows[i]["PROD_CD"]);

                                    if (!ResultDic.ContainsKey(prodCd))
                                    {
                                        ResultDic.Add(prodCd, new JArray());
                                    }

                                    data = new JObject();
                                    data["PROD_CD"] = prodCd;
                                    data["GROUP_NO"] = Util.ToString(tableItem.Rows[i]["GROUP_NO"]);
                                    data["GROUP_NM"] = Util.ToString(tableItem.Rows[i]["GROUP_NM"]);
                                    data["QTY_MIN"] = Util.ToInt(tableItem.Rows[i]["QTY_MIN"]);
                                    data["QTY_MAX"] = Util.ToInt(tableItem.Rows[i]["QTY_MAX"]);
                                    data["SEQ"] = Util.ToInt(tableItem.Rows[i]["SEQ"]);
                                    data["USE_YN"] = Util.ToString(tableItem.Rows[i]["USE_YN"]);
                                    data["SDS_CLS_CD"] = Util.ToString(tableItem.Rows[i]["SDS_CLS_CD"]);
                                    data["SDA_CLS_CD"] = Util.ToString(tableItem.Rows[i]["SDA_CLS_CD"]);
                                    
                                    ResultDic[prodCd].Add(data);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The full exception is written to the log file. Whatever ResultDic holds is still
                // returned below.
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Resets the shared page counters even when a loop exits early or throws, so the
                // next paged request starts from page 1.
                AppConfig.currentPageCount = AppConfig.TotalPageCount = 1;
            }

            // Returns the map built so far. For OKPOS it is filled only when the whole sequence
            // reaches the final loop.
            return ResultDic;
        }
    }
}

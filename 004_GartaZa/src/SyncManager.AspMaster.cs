/*
 * Keeps local master data and the ASP server in step in both directions. SyncAspMaster first asks
 * the server, through the MS000 endpoint, how many new records lie past each locally stored
 * sequence. It then pulls each pending master page by page into the local database and reports
 * which request IDs changed. SyncAspProdMaster chooses by POS type which upload routines run. The
 * OKPOS routine pushes product categories and side-menu tables to the TO000 endpoint; most of its
 * uploads send only rows whose UPD_DT is newer than a stored sync time, found through
 * GetUnuploadedDT, and save the current time once a send succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

using Newtonsoft.Json;

using Nice.Com;

namespace GartaZa
{
    public partial class SyncManager
    {
        /// <summary>
        /// Downloads changed master data from the server into local tables. It returns, through the
        /// out list, the request IDs (REQT_ID plus "0") that had a page saved locally.
        /// </summary>
        private void SyncAspMaster(out List<string> changedMasterDataCode)
        {
            // Set before anything can fail, so the caller gets a list, possibly empty, even after
            // an early return or a caught exception.
            changedMasterDataCode = new List<string>();
            try
            {
                #region 로컬 동기화 SEQ

                string error;

                DataTable dtLocRecvSeq;
                // Each RECV_SEQ_T row supplies REQT_NM, REQT_ID and LAST_SEQ, which every later
                // step reads. If this read fails, the sync ends with an empty list.
                if (!DbManager.Instance.GetDataTable("RECV_SEQ_T"
                        , out dtLocRecvSeq, out error
                        , "", "", ""))
                {
                    LogManager.Instance.Write("로컬 마스터 SEQ 조회 오류!!: " + error
                        , LogOption.File, LogLevel.Error, TAG);
                    return;
                }

                #endregion

                #region ASP 처리대상 확인

                // Builds a one-row key table with one string column per distinct REQT_NM, holding
                // that master's LAST_SEQ. For example, local rows (A, 10) and (B, 0) give columns
                // A and B with the single row {A:"10", B:"0"}.
                DataTable dtKey = new DataTable();
                for (int i = 0; i < dtLocRecvSeq.Rows.Count; i++)
                {
                    string columnName = Util.ToString(dtLocRecvSeq.Rows[i]["REQT_NM"]);
                    // Duplicate REQT_NM values share one column, so adding the same name twice
                    // cannot throw.
                    if (dtKey.Columns.Contains(columnName) == false)
                    {
                        dtKey.Columns.Add(new DataColumn(columnName, Type.GetType("System.String")));
                    }
                }

                DataRow addRow = dtKey.NewRow();
                for (int i = 0; i < dtLocRecvSeq.Rows.Count; i++)
                {
                    string columnName = Util.ToString(dtLocRecvSeq.Rows[i]["REQT_NM"]);
                    if (dtKey.Columns.Contains(columnName))
                    {
                        // When a REQT_NM repeats, the later row's LAST_SEQ overwrites the earlier
                        // value in the shared column.
                        addRow[columnName] = Util.ToString(dtLocRecvSeq.Rows[i]["LAST_SEQ"]);
                    }
                }
                dtKey.Rows.Add(addRow);

                string reqData = AspDataProvider.CreateMstReqData("MS000", dtKey, -1, -1);

                string respData;
                string errMsg;
                const string MS000_URI = "SvrApp/MS000.java";

                // Failed requests and invalid responses end the sync without logging here. errMsg
                // is not written out by this method.
                if (!_aspController.Request(MS000_URI, reqData, out respData, out errMsg))
                    return;

                XmlDocument xmlResp;
                if (!AspDataProvider.CheckRespData(respData, out xmlResp))
                    return;

                // dtKey is reused for the reply. Row 0 is read below as a per-master count keyed
                // by the same column names that were sent.
                dtKey = Util.XmlNodesToDataTable(xmlResp, "DATA-DT");

                if (dtKey.Rows.Count < 0)
                    return;

                // Maps each master code that still needs work to the index of its row in
                // dtLocRecvSeq. That row later supplies REQT_ID and the starting LAST_SEQ.
                Dictionary<string, int> dicKey = new Dictionary<string, int>();

                int totalCount = 0;
                for (int i = 0; i < dtKey.Columns.Count; i++)
                {
                    string masterCode = dtKey.Columns[i].ColumnName;
                    for (int j = 0; j < dtLocRecvSeq.Rows.Count; j++)
                    {
                        if (Util.ToString(dtLocRecvSeq.Rows[j]["REQT_NM"]) == masterCode)
                        {
                            // With a reply of {A:"5", B:"0"}, only A passes the count test and
                            // goes on to the target check; B is skipped.
                            int masterCodeCount = Util.ToInt(dtKey.Rows[0][masterCode]);
                            // ContainsKey keeps only the first matching local row that passes the
                            // target check when a REQT_NM appears more than once.
                            if (masterCodeCount > 0 && !dicKey.ContainsKey(masterCode))
                            {
                                // The same REQT_ID + "0" string is both checked here and sent as
                                // the request ID in the page loop below.
                                if(DbManager.CheckAspMasterTarget(Util.ToString(dtLocRecvSeq.Rows[j]["REQT_ID"]) + "0"))
                                {
                                    dicKey.Add(masterCode, j);
                                    totalCount += masterCodeCount;
                                }
                            }
                        }
                    }
                }

                #endregion

                foreach (string masterCode in dicKey.Keys)
                {
                    string reqtId = Util.ToString(dtLocRecvSeq.Rows[dicKey[masterCode]]["REQT_ID"]) + "0";
                    // The cursor starts at the locally stored LAST_SEQ and moves forward with
                    // every page received.
                    int minJob = Util.ToInt(dtLocRecvSeq.Rows[dicKey[masterCode]]["LAST_SEQ"]);
                    string tableName, lastYN;

                    // Pages through one master until the server marks the last page. Any break
                    // ends only this master; the foreach goes on to the next code.
                    do
                    {
                        // Passing null for the key table and the cursor as minJob turns the MS000
                        // call into a data request for this master instead of a count request.
                        reqData = AspDataProvider.CreateMstReqData(reqtId, null, minJob, -1);
                        if (!_aspController.Request(MS000_URI, reqData, out respData, out errMsg))
                            break;

                        LogManager.Instance.Write("마스터 수신[MS000] 요청 ===> " + reqData, LogOption.File, TAG);
                        LogManager.Instance.Write("마스터 수신[MS000] 응답 ===> " + respData, LogOption.File, TAG);

                        if (!AspDataProvider.CheckRespData(respData, out xmlResp))
                            break;

                        var dtTable = Util.XmlNodesToDataTable(xmlResp, "TXJM-FD");
                        if (dtTable.Rows.Count < 1)
                            break;

                        // Replacing the cursor with MAX_SEQ does two things. The next request
                        // starts after this page, and SetMasterData below receives the newest
                        // sequence rather than the starting one.
                        minJob = Util.ToInt(dtTable.Rows[0]["MAX_SEQ"]);
                        // The target local table name comes from the server reply, not from local
                        // configuration.
                        tableName = Util.ToString(dtTable.Rows[0]["TABLE_NAME"]);

                        dtTable = Util.XmlNodesToDataTable(xmlResp, "DATA-HD");
                        if (dtTable.Rows.Count < 1)
                            break;

                        // Any value other than "N" ends the do-while after this page has been
                        // stored.
                        lastYN = Util.ToString(dtTable.Rows[0]["LAST_YN"]);

                        dtTable = Util.XmlNodesToDataTable(xmlResp, "DATA-DT");
                        if (dtTable.Rows.Count < 1)
                            break;

                        // If the save fails, the loop stops before the ID is added, so that page
                        // is not reported as changed.
                        if (!DbManager.Instance.SetMasterData(tableName, dtTable, masterCode, minJob, out error))
                        {
                            LogManager.Instance.Write("로컬 마스터 DB 저장 오류!!: " + error
                                 , LogOption.File, LogLevel.Error, TAG);
                            break;
                        }
                        
                        // The ID is added once per stored page, so a master received in several
                        // pages appears several times in the list.
                        changedMasterDataCode.Add(reqtId);
                        var msg = string.Format("로컬 마스터 DB 저장 - {0}: {1}건", reqtId, dtTable.Rows.Count);
                        LogManager.Instance.Write(msg, TAG);
                    } while (lastYN.Equals("N"));
                }

            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Chooses the upload routines by POS type. META runs none. OKPOS uploads its categories
        /// and side menus first and then runs the common extra sync. Every other type runs only the
        /// common one.
        /// </summary>
        private void SyncAspProdMaster()
        {
            try
            {
                switch (AppConfig.GetPosType())
                {
                    case PosType.META:
                        break;
                    case PosType.OKPOS:
                        SyncOKPosAspMasterExtra();
                        SyncAspMasterExtra();
                        break;
                    default:
                        SyncAspMasterExtra();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Returns the rows of dt whose UPD_DT is numerically greater than the stored sync value
        /// for envCd + "_UP_DATE". It returns null when no row qualifies, when the date lookup
        /// fails, or when an exception occurs.
        /// </summary>
        private DataTable GetUnuploadedDT(string envCd, DataTable dt)
        {
            string error = "";
            var rt_dt = new DataTable();
            try
            {
                string upDate;
                string SyncKey = envCd + "_UP_DATE";
                if (!DbManager.Instance.GetAspSyncDate(SyncKey, out upDate, out error))
                {
                    LogManager.Instance.Write(envCd + " 동기화 일시 조회 오류!!: " + error, TAG);
                    return null;
                }

                // The comparison is numeric through Int64, not textual. With a stored value of
                // 1500, rows with UPD_DT 1400 and 1600 yield only the 1600 row.
                var dataRow = dt.AsEnumerable().Where(x => Util.ToInt64(x["UPD_DT"]) > Util.ToInt64(upDate));

                if (dataRow.Count() > 0)
                {
                    rt_dt = dataRow.CopyToDataTable();  
                    // The return value is captured here before the finally block runs, so clearing
                    // rt_dt in finally does not affect the table handed back.
                    return rt_dt;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Only the local variable is cleared. On paths that fall through past the try,
                // this is what makes the method return null.
                rt_dt = null;
            }
            return rt_dt;
        }

        /// <summary>
        /// Uploads the OKPOS product category levels, side attribute menus, side select groups with
        /// their classes, and side select menus to TO000, in that order. A failed table read or a
        /// failed sync-date save returns at once and skips every later upload. A failed request is
        /// only logged, and the method continues.
        /// </summary>
        private void SyncOKPosAspMasterExtra()
        {
            string error = "";
            var dt = new DataTable();
            try
            {
                // 상품 대분류
                DataTable lclsDt;
                // Reads the large categories, including UPD_DT, which GetUnuploadedDT filters on.
                if (!DbManager.Instance.GetDataTable("", out lclsDt, out error
                        , "", ""
                        , "SELECT LCLS_CD, LCLS_NM, USE_YN, UPD_DT FROM SCD_CLSLM_T"))
                {
                    LogManager.Instance.Write("상품 대분류 조회 오류!!: " + error, LogLevel.Error, TAG);
                    return;
                }

                if (lclsDt.Rows.Count > 0)
                {
                    #region ASP 서버 업로드

                    dt = GetUnuploadedDT("TO010", lclsDt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string reqData = AspDataProvider.CreateMstReqData("TO010", dt, -1, dt.Rows.Count);
                        // When the request fails, no sync time is saved for TO010; the error goes
                        // only to the list box.
                        if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                        {
                            LogManager.Instance.Write("[ASP] 상품 대분류 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                            var upDate = Util.GetDateTimeNow();
                            // The current time is saved only after a successful request. A save
                            // failure stops the whole method, including the middle and small
                            // category uploads.
                            if (!DbManager.Instance.SetAspSyncDate("TO010", upDate, out error))
                            {
                                LogManager.Instance.Write("상품 대분류 업로드 동기화일시 저장 오류!!", LogOption.File, LogLevel.Error, TAG);
                                return;
                            }
                        }
                        else
                        {
                            LogManager.Instance.Write("[ASP] 상품 대분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                        }
                    }
                    #endregion
                }

                // 상품 중분류
                DataTable mclsDt;
                if (!DbManager.Instance.GetDataTable("", out mclsDt, out error
                        , "", ""
                        , "SELECT LCLS_CD, MCLS_CD, MCLS_NM, USE_YN, UPD_DT FROM SCD_CLSMM_T"))
                {
                    LogManager.Instance.Write("상품 중분류 조회 오류!!: " + error, LogLevel.Error, TAG);
                    return;
                }

                // Used as a set of existing middle category codes; the values are never read.
                Dictionary<string, string> classMCLS = new Dictionary<string, string>();

                for (int i = 0; i < mclsDt.Rows.Count; i++)
                {
                    // Dictionary.Add throws on a repeated MCLS_CD. The outer catch then logs the
                    // error and all later uploads are skipped.
                    classMCLS.Add(Util.ToString(mclsDt.Rows[i]["MCLS_CD"]), "");
                }

                for (int i = 0; i < lclsDt.Rows.Count; i++)
                {
                    if (!classMCLS.ContainsKey(Util.ToString(lclsDt.Rows[i]["LCLS_CD"])))
                    {
                        DataRow tmprow = mclsDt.NewRow();
                        tmprow["LCLS_CD"] = lclsDt.Rows[i]["LCLS_CD"];
                        tmprow["MCLS_CD"] = lclsDt.Rows[i]["LCLS_CD"];
                        tmprow["MCLS_NM"] = lclsDt.Rows[i]["LCLS_NM"];
                        tmprow["USE_YN"] = lclsDt.Rows[i]["USE_YN"];
                        mclsDt.Rows.Add(tmprow);
                    }
                }

                if (mclsDt.Rows.Count > 0)
                {
                    #region ASP 서버 업로드

                    dt = GetUnuploadedDT("TO020", mclsDt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string reqData = AspDataProvider.CreateMstReqData("TO020", dt, -1, dt.Rows.Count);
                        if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                        {
                            LogManager.Instance.Write("[ASP] 상품 중분류 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                            var upDate = Util.GetDateTimeNow();
                            if (!DbManager.Instance.SetAspSyncDate("TO020", upDate, out error))
                            {
                                LogManager.Instance.Write("상품 중분류 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                return;
                            }
                        }
                        else
                        {
                            LogManager.Instance.Write("[ASP] 상품 중분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                        }
                    }
                    #endregion
                }

                // 상품 소분류
                DataTable sclsDt;
                if (!DbManager.Instance.GetDataTable("", out sclsDt, out error
                        , "", ""
                        , "SELECT LCLS_CD, MCLS_CD, SCLS_CD, SCLS_NM, USE_YN, UPD_DT FROM SCD_CLSSM_T"))
                {
                    LogManager.Instance.Write("상품 소분류 조회 오류!!: " + error, LogLevel.Error, TAG);
                    return;
                }

                // The same set is reused, now holding the small category codes.
                classMCLS.Clear();

                for (int i = 0; i < sclsDt.Rows.Count; i++)
                {
                    classMCLS.Add(Util.ToString(sclsDt.Rows[i]["SCLS_CD"]), "");
                }

                for (int i = 0; i < mclsDt.Rows.Count; i++)
                {
                    if (!classMCLS.ContainsKey(Util.ToString(mclsDt.Rows[i]["MCLS_CD"])))
                    {
                        DataRow tmprow = sclsDt.NewRow();
                        tmprow["LCLS_CD"] = mclsDt.Rows[i]["LCLS_CD"];
                        tmprow["MCLS_CD"] = mclsDt.Rows[i]["MCLS_CD"];
                        tmprow["SCLS_CD"] = mclsDt.Rows[i]["MCLS_CD"];
                        tmprow["SCLS_NM"] = mclsDt.Rows[i]["MCLS_NM"];
                        tmprow["USE_YN"] = mclsDt.Rows[i]["USE_YN"];
                        sclsDt.Rows.Add(tmprow);
                    }
                }

                if (sclsDt.Rows.Count > 0)
                {
                    #region ASP 서버 업로드

                    dt = GetUnuploadedDT("TO030", sclsDt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string reqData = AspDataProvider.CreateMstReqData("TO030", dt, -1, dt.Rows.Count);
                        if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                        {
                            LogManager.Instance.Write("[ASP] 상품 소분류 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                            var upDate = Util.GetDateTimeNow();
                            if (!DbManager.Instance.SetAspSyncDate("TO030", upDate, out error))
                            {
                                LogManager.Instance.Write("상품 소분류 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                return;
                            }
                        }
                        else
                        {
                            LogManager.Instance.Write("[ASP] 상품 소분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                        }
                    }
                    #endregion
                }

                string prodSyncUploadUpdt;
                string prodSyncDownloadUpdt;

                // The two product sync times are not used below, but a failed read still ends the
                // method before any side-menu upload.
                if (!DbManager.Instance.GetProdSyncDate(out prodSyncUploadUpdt, out prodSyncDownloadUpdt, out error))
                {
                    LogManager.Instance.Write("상품 동기화 일시 조회 오류!!: " + error, LogLevel.Error, TAG);
                    return;
                }
                
                DataTable sdaDt;
                if (!DbManager.Instance.GetDataTable("SCD_SDACD_T", out sdaDt, out error
                        , "", "", ""))
                {
                    LogManager.Instance.Write("사이드-속성메뉴 조회 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                    LogManager.Instance.Write("사이드-속성메뉴 조회 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                    return;
                }


                if (sdaDt.Rows.Count > 0)
                {
                    #region ASP 서버 업로드

                    dt = GetUnuploadedDT("TO090", sdaDt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string reqData = AspDataProvider.CreateMstReqData("TO090", dt, -1, dt.Rows.Count);
                        if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                        {
                            LogManager.Instance.Write("[ASP] 사이드-속성메뉴 정보 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                            var upDate = Util.GetDateTimeNow();
                            if (!DbManager.Instance.SetAspSyncDate("TO090", upDate, out error))
                            {
                                LogManager.Instance.Write("사이드-속성메뉴 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                return;
                            }
                        }
                        else
                        {
                            LogManager.Instance.Write("[ASP] 사이드-속성메뉴 정보 서버 업로드 오류!!", LogLevel.Error, TAG);
                        }
                    }
                    #endregion
                }

                DataTable sdsgrDt;
                if (!DbManager.Instance.GetDataTable("SCD_SDSGR_T", out sdsgrDt, out error
                        , "", "", ""))
                {
                    LogManager.Instance.Write("사이드-선택그룹 조회 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                    LogManager.Instance.Write("사이드-선택그룹 조회 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                    return;
                }

                if (sdsgrDt.Rows.Count > 0)
                {
                    // SHOP_CD and INS_DT are dropped before the filter and upload. UPD_DT stays,
                    // because GetUnuploadedDT needs it.
                    if (sdsgrDt.Columns["SHOP_CD"] != null)
                    {
                        sdsgrDt.Columns.Remove("SHOP_CD");
                    }
                    if (sdsgrDt.Columns["INS_DT"] != null)
                    {
                        sdsgrDt.Columns.Remove("INS_DT");
                    }

                    #region ASP 서버 업로드

                    dt = GetUnuploadedDT("TO150", sdsgrDt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string reqData = AspDataProvider.CreateMstReqData("TO150", dt, -1, dt.Rows.Count);
                        if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                        {
                            LogManager.Instance.Write("[ASP] 사이드-선택그룹 정보 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                            var upDate = Util.GetDateTimeNow();
                            if (!DbManager.Instance.SetAspSyncDate("TO150", upDate, out error))
                            {
                                LogManager.Instance.Write("사이드-선택그룹 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                return;
                            }
                        }
                        else
                        {
                            LogManager.Instance.Write("[ASP] 사이드-선택그룹 정보 서버 업로드 오류!!", LogLevel.Error, TAG);
                        }

                        // The select class table is read and sent only when the select group
                        // upload had new rows. It is sent whether or not the group request
                        // succeeded.
                        DataTable sdsclDt = new DataTable();
                        if (!DbManager.Instance.GetDataTable("SCD_SDSCL_T", out sdsclDt, out error
                                , "", "", ""))
                        {
                            LogManager.Instance.Write("사이드-선택분류 조회 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                            LogManager.Instance.Write("사이드-선택분류 조회 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                            return;
                        }

                        if (sdsclDt.Rows.Count > 0)
                        {
                            // Unlike the other uploads, every SCD_SDSCL_T row is sent, without the
                            // UPD_DT filter.
                            string sdsclReqData = AspDataProvider.CreateMstReqData("TO100", sdsclDt, -1, sdsclDt.Rows.Count);
                            if (_aspController.Request("SvrApp/TO000.java", sdsclReqData, out var sdsclRespData, out var sdsclErrMsg))
                            {
                                LogManager.Instance.Write("[ASP] 사이드-선택분류 정보 서버 업로드: " + sdsclDt.Rows.Count.ToString() + "건", TAG);

                                var upDate = Util.GetDateTimeNow();
                                if (!DbManager.Instance.SetAspSyncDate("TO100", upDate, out error))
                                {
                                    LogManager.Instance.Write("사이드-선택분류 업로드 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                    return;
                                }
                            }
                            else
                            {
                                LogManager.Instance.Write("[ASP] 사이드-선택분류 정보 서버 업로드 오류!!", LogLevel.Error, TAG);
                            }
                        }
                    }
                    #endregion
                }

                DataTable sdsDt;
                if (!DbManager.Instance.GetDataTable("SCD_SDSCD_T", out sdsDt, out error
                        , "", "", ""))
                {
                    LogManager.Instance.Write("사이드-선택메뉴 조회 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                    LogManager.Instance.Write("사이드-선택메뉴 조회 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                    return;
                }

                // Clone copies only the schema, so dtSDS starts empty with the same columns.
                DataTable dtSDS = sdsDt.Clone();
                foreach (DataRow dr in sdsDt.Rows)
                {
                    // Rows whose SDS_CD starts with "SDA" are left out. An SDS_CD shorter than
                    // three characters makes Substring throw, and the outer catch ends the method.
                    if (dr["SDS_CD"].ToString().Substring(0,3) != "SDA")
                    {
                        // Adding through ItemArray creates new rows, so the column removals and
                        // value rewrites below change only dtSDS and never sdsDt.
                        dtSDS.Rows.Add(dr.ItemArray);
                    }
                }

                if (dtSDS.Rows.Count > 0)
                {
                    // These columns are stripped before the upload; UPD_DT is kept for the filter.
                    if (dtSDS.Columns["SHOP_CD"] != null)
                    {
                        dtSDS.Columns.Remove("SHOP_CD");
                    }
                    if (dtSDS.Columns["INS_DT"] != null)
                    {
                        dtSDS.Columns.Remove("INS_DT");
                    }
                    if (dtSDS.Columns["QTY"] != null)
                    {
                        dtSDS.Columns.Remove("QTY");
                    }
                    if (dtSDS.Columns["QTY_MAX"] != null)
                    {
                        dtSDS.Columns.Remove("QTY_MAX");
                    }
                    // Both columns are required. Without either of them, the TO160 upload is
                    // skipped entirely.
                    if (dtSDS.Columns["SDS_CLS_CD"] != null && dtSDS.Columns["PROD_CD"] != null)
                    {
                        foreach (DataRow dr in dtSDS.Rows)
                        {
                            // Values longer than six characters keep the segment after the first
                            // '%'. For example, "P%0001%Z" becomes "0001", while "12345" is kept
                            // as is.
                            dr["SDS_CLS_CD"] = dr["SDS_CLS_CD"].ToString().Length > 6 ? dr["SDS_CLS_CD"].ToString().Split('%')[1] : dr["SDS_CLS_CD"];
                            // Long values keep the part before the first '%' minus its first three
                            // characters. For example, "ABC123%X" becomes "123".
                            dr["PROD_CD"] = dr["PROD_CD"].ToString().Length > 6 ? dr["PROD_CD"].ToString().Split('%')[0].Substring(3) : dr["PROD_CD"];
                        }

                        #region ASP 서버 업로드

                        // The filter runs on the rewritten values, and only the UPD_DT column
                        // matters for which rows are selected.
                        dt = GetUnuploadedDT("TO160", dtSDS);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string reqData = AspDataProvider.CreateMstReqData("TO160", dt, -1, dt.Rows.Count);
                            if (_aspController.Request("SvrApp/TO000.java", reqData, out var respData, out var errMsg))
                            {
                                LogManager.Instance.Write("[ASP] 사이드-선택메뉴 정보 서버 업로드: " + dt.Rows.Count.ToString() + "건", TAG);

                                var upDate = Util.GetDateTimeNow();
                                if (!DbManager.Instance.SetAspSyncDate("TO160", upDate, out error))
                                {
                                    LogManager.Instance.Write("사이드-선택메뉴 동기화일시 저장 오류!!: " + error, LogOption.File, LogLevel.Error, TAG);
                                    return;
                                }
                            }
                            else
                            {
                                LogManager.Instance.Write("[ASP] 사이드-선택메뉴 정보 서버 업로드 오류!!", LogLevel.Error, TAG);
                            }
                        }
                        #endregion
                    }
                    
                }
                
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

    }
}

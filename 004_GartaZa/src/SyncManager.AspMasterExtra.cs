/*
 * Runs one pass of master-data exchange with the head-office server through _aspController, in a
 * fixed order: set-group minimum quantities, category hierarchy upload, product text and image
 * download, then ad, origin and tablet background file downloads, then upload of changed products.
 * Each section reads or writes the local database through DbManager, builds its request with
 * AspDataProvider.CreateMstReqData and sends it to a SvrApp endpoint. A failed query, request or
 * parse usually returns at once, so every later section is skipped for this pass. Server-supplied
 * file names are checked with IsPathInFolder before any file is written.
 */
using Nice.Com;
using Nice.Com.Net;
using GartaZa.data.model.FromTablet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace GartaZa
{
    public partial class SyncManager
    {
        
        /// <summary>
        /// HQ 마스터데이터 ASP 수신(TCP/HTTP) - 추가 공통
        /// </summary>
        private void SyncAspMasterExtra()
        {
            // The whole pass sits in one try block. Any exception thrown by a section, such as a
            // duplicate category code added to the dictionary below, is logged by the catch at the
            // end and ends the pass, so the remaining sections wait for the next call.
            try
            {
                // Every DbManager and download call below reuses this variable as its out error
                // text. It holds only the message of the latest call, so each log line must read
                // it right after the call that failed.
                string _ErrMsg = string.Empty;

                //아스피아 공통 마스터 수신 처리
                //selfBarPopBarcode BizRule 적용을 위해 수신 추가
                int iLastSeq = 0;

                // Reads the stored sequence for request id MS37. If the query returns false,
                // iLastSeq stays 0 and the set-group block below runs.
                if (DbManager.Instance.GetDataTable("", out DataTable db_data, out _ErrMsg, "", "", 
                    $@" SELECT    
                                        LAST_SEQ
                              FROM 
                                        RECV_SEQ_T
                              Where     
                                        REQT_ID = 'MS37' "))
                {
                    // The first row's LAST_SEQ is taken as the stored sequence.
                    iLastSeq = Util.ToInt(db_data.Rows[0]["LAST_SEQ"]);
                }

                // These response holders are shared by every request section below, so each value
                // is valid only until the next _aspController.Request overwrites it.
                string ReqMasterData;
                string resp_code;
                string resp_data;
                XmlDocument resp_doc;
                DataTable dt_data;

                // Zero is the only value that triggers the MS370 download. With a stored nonzero
                // sequence, the set-group minimum quantities are left as they are.
                if (iLastSeq == 0)
                {
                    ReqMasterData = AspDataProvider.CreateMstReqData("MS370", null, 0, -1);

                    // A failed request returns from the whole method, so the hierarchy upload and
                    // every later section are skipped as well, not just this block.
                    if (!_aspController.Request("SvrApp/MS000.java", ReqMasterData, out resp_data, out resp_code)) return;

                    //XML파싱후 문서 객체에 대입
                    if (!AspDataProvider.CheckRespData(resp_data, out resp_doc))
                    {
                        return;
                    }

                    // DATA-HD supplies the header rows and DATA-DT the detail rows.
                    dt_data = Util.XmlNodesToDataTable(resp_doc, "DATA-HD");
                    DataTable dt_mast = Util.XmlNodesToDataTable(resp_doc, "DATA-DT");

                    // If either part is empty, nothing is saved and no product is changed.
                    if (dt_data.Rows.Count > 0 && dt_mast.Rows.Count > 0)
                    {
                        // Stores the received rows in SCD_SDSCL_T keyed by SDSCL_SEQ. That table
                        // and TBO_PRODM_T are then read back through GetDataTable, and the loop
                        // below works on those read-back tables, not on dt_mast.
                        if (DbManager.Instance.SetMasterData("SCD_SDSCL_T", dt_mast, "SDSCL_SEQ", 0, out _ErrMsg))
                        {
                            if (DbManager.Instance.GetDataTable("SCD_SDSCL_T", out DataTable dtServerData, out _ErrMsg, "", "", "") &&
                               DbManager.Instance.GetDataTable("TBO_PRODM_T", out DataTable dtProdData, out _ErrMsg, "", "", ""))
                            {                                
                                // For each product row, the SET_GROUP JSON text is parsed into a
                                // ProdSetGroup once, and every SCD_SDSCL_T row is then matched
                                // against its entries by SDS_CLS_CD. Example: a product whose
                                // SET_GROUP holds an entry with SDS_CLS_CD "A1", plus a server row
                                // A1 with USE_YN 'Y' and SDS_MIN_QTY 2, ends with QTY_MIN 2 on
                                // that entry.
                                for (int k = 0; k < dtProdData.Rows.Count; k++)
                                {
                                    // This is reset for each product, so one product's parsed
                                    // groups never carry into the next. It stays null when the
                                    // product's SET_GROUP is empty, and the write-back below then
                                    // skips that product.
                                    ProdSetGroup _objProdSetGroup = null;
                                    for (int i = 0; i < dtServerData.Rows.Count; i++)
                                    {
                                        // The array is wrapped in an object under the SET_GROUP
                                        // key so its shape matches ProdSetGroup for JsonConvert.
                                        JObject _objJson = new JObject();
                                        if (!string.IsNullOrEmpty(dtProdData.Rows[k]["SET_GROUP"].ToString()))
                                        {
                                            _objJson["SET_GROUP"] = Util.JsonParseArray(dtProdData.Rows[k]["SET_GROUP"].ToString());
                                            // Deserialization happens only on the first server
                                            // row. Later rows edit the same list in place, so all
                                            // QTY_MIN changes made in this inner loop accumulate
                                            // in one object.
                                            if(_objProdSetGroup == null)
                                            {
                                                _objProdSetGroup = JsonConvert.DeserializeObject<ProdSetGroup>(_objJson.ToString());
                                            }                                                                                        
                                            var sdsClsCd = Util.ToString(dtServerData.Rows[i]["SDS_CLS_CD"]);
                                            // List.Find returns only the first entry with this
                                            // code. If a product lists the same SDS_CLS_CD twice,
                                            // only the first copy receives the quantity.
                                            var SetGrpInfo = _objProdSetGroup.SET_GROUP.Find(e => e.SDS_CLS_CD == sdsClsCd);
                                            if(SetGrpInfo != null)
                                            {
                                                // Single quotes in the code are doubled for the
                                                // DataTable filter expression. The first active row
                                                // for the code supplies the minimum. A code whose
                                                // rows all have a USE_YN other than 'Y' leaves
                                                // QTY_MIN unchanged.
                                                var tempRows = dtServerData.Select($"[SDS_CLS_CD] = '{ sdsClsCd.Replace("'", "''") }' AND USE_YN = 'Y'");
                                                if (tempRows.Length > 0)
                                                {
                                                    SetGrpInfo.QTY_MIN = Util.ToInt(tempRows[0]["SDS_MIN_QTY"]);
                                                }
                                                                                                                                                                                      
                                            }                                             
                                                                                 
                                        }                                        
                                    }                                    

                                    // The object is serialized back and flattened to a DataTable
                                    // of its SET_GROUP entries. That table is stored in the
                                    // product row as a JSON array, replacing the original text.
                                    if(_objProdSetGroup?.SET_GROUP != null)
                                    {
                                        DataTable dt = Util.JobjectToDataTable(Util.JsonParse(JsonConvert.SerializeObject(_objProdSetGroup)), "SET_GROUP");
                                        // An empty flattened table leaves the product's SET_GROUP
                                        // text unchanged and saves nothing.
                                        if (dt.Rows.Count > 0)
                                        {
                                            dtProdData.Rows[k]["SET_GROUP"] = Util.DataTableToJarray(dt);

                                            // Saves dtProdData in Update mode keyed by PROD_CD.
                                            // This runs once per product that has set groups, and
                                            // the success log reports the row count of the whole
                                            // table, not of the single product.
                                            if (DbManager.Instance.SetDataTable("TBO_PRODM_T",
                                           dtProdData,
                                           out _ErrMsg,
                                           SetDataTableModes.Update,
                                           new string[] { "PROD_CD" }
                                           ))
                                            {
                                                LogManager.Instance.Write($"선택분류 최소수량 DB 업데이트 : {dtProdData.Rows.Count.ToString()}건", LogOption.File, new string[] { TAG });                                                
                                            }
                                            else
                                            {
                                                LogManager.Instance.Write($"로컬 마스터 DB 저장 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                            }
                                        }
                                    }                                    
                                }
                            }
                              
                        }
                        else
                        {
                            // Reached only when saving to SCD_SDSCL_T fails. The method does not
                            // return here and continues with the hierarchy upload.
                            LogManager.Instance.Write($"로컬 마스터 DB 저장 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                        }
                    }
                }

                #region "상품 계층분류 업로드"

                // The category hierarchy is pushed up for every POS type except PosType.OKPOS.
                // Large, middle and small classes go as TO010, TO020 and TO030 to the same TO000
                // endpoint. A failed local query in this region returns from the whole method.
                if (AppConfig.GetPosType() != PosType.OKPOS)
                {
                    //대분류
                    if (!DbManager.Instance.GetDataTable("",
                    out DataTable dtLargeClsData,
                    out _ErrMsg,
                    "",
                    "",
                    "SELECT LCLS_CD, LCLS_NM, USE_YN FROM SCD_CLSLM_T"
                    ))
                    {
                        LogManager.Instance.Write($"상품 대분류 조회 오류!!: {_ErrMsg}", LogLevel.Error, new string[] { TAG });
                        return;
                    }

                    // An empty large-class table sends nothing, but the middle and small levels
                    // are still processed.
                    if (dtLargeClsData.Rows.Count > 0)
                    {
                        string ReqData = AspDataProvider.CreateMstReqData(
                        "TO010", 
                        dtLargeClsData, 
                        -1, 
                        dtLargeClsData.Rows.Count);

                        // An upload failure is only logged. Unlike a failed query, it does not
                        // stop the next level from being sent.
                        if (_aspController.Request("SvrApp/TO000.java", ReqData, out resp_data, out resp_code))
                        {
                            LogManager.Instance.Write($"[ASP] 상품 대분류 서버 업로드: {dtLargeClsData.Rows.Count}건", new string[] { TAG });
                        }
                        else
                        {
                            LogManager.Instance.Write($"[ASP] 상품 대분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        }
                    }

                    //중분류
                    if (!DbManager.Instance.GetDataTable("",
                    out DataTable dtMiddleClsData,
                    out _ErrMsg,
                    "",
                    "",
                    "SELECT LCLS_CD, MCLS_CD, MCLS_NM, USE_YN FROM SCD_CLSMM_T"
                    ))
                    {
                        LogManager.Instance.Write($"상품 중분류 조회 오류!!: {_ErrMsg}", LogLevel.Error, new string[] { TAG });
                        return;
                    }


                    // Holds every middle class code as a key (the values are unused) so the loop
                    // below can test membership. Dictionary.Add throws on a repeated MCLS_CD, and
                    // the outer catch then ends the pass.
                    Dictionary<string, string> dicMiddleCd = new Dictionary<string, string>();
                    for (int i = 0; i < dtMiddleClsData.Rows.Count; ++i)
                    {
                        dicMiddleCd.Add(Util.ToString(dtMiddleClsData.Rows[i]["MCLS_CD"]), "");
                    }

                    //정수형 변환을 위해 대분류코드를 중분류 데이터로 복사해서 보냄
                    for (int i = 0; i < dtLargeClsData.Rows.Count; ++i)
                    {
                        // Each large class whose code does not already appear as a middle class
                        // code gets a synthetic middle row with MCLS_CD equal to LCLS_CD. Example:
                        // large class "10" with middle classes "1001" and "1002" gains a middle
                        // row ("10", "10", its name, its USE_YN). If some middle class is already
                        // coded "10", under any parent, no row is added.
                        if (!dicMiddleCd.ContainsKey(Util.ToString(dtLargeClsData.Rows[i]["LCLS_CD"])))
                        {
                            DataRow newRow = dtMiddleClsData.NewRow();
                            newRow["LCLS_CD"] = dtLargeClsData.Rows[i]["LCLS_CD"];
                            newRow["MCLS_CD"] = dtLargeClsData.Rows[i]["LCLS_CD"];
                            newRow["MCLS_NM"] = dtLargeClsData.Rows[i]["LCLS_NM"];
                            newRow["USE_YN"] = dtLargeClsData.Rows[i]["USE_YN"];
                            dtMiddleClsData.Rows.Add(newRow);
                        }
                    }

                    // Rows.Count includes the synthetic rows, so the count sent and logged can
                    // exceed the number of rows in SCD_CLSMM_T.
                    if (dtMiddleClsData.Rows.Count > 0)
                    {
                        string ReqData = AspDataProvider.CreateMstReqData(
                        "TO020", 
                        dtMiddleClsData, 
                        -1, 
                        dtMiddleClsData.Rows.Count);

                        if (_aspController.Request("SvrApp/TO000.java", ReqData, out resp_data, out resp_code))
                        {
                            LogManager.Instance.Write($"[ASP] 상품 중분류 서버 업로드: {dtMiddleClsData.Rows.Count}건", new string[] { TAG });
                        }
                        else
                        {
                            LogManager.Instance.Write($"[ASP] 상품 중분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        }
                    }

                    //소분류                                       
                    if (!DbManager.Instance.GetDataTable("",
                   out DataTable dtSmallClsData,
                   out _ErrMsg,
                   "",
                   "",
                   "SELECT LCLS_CD, MCLS_CD, SCLS_CD, SCLS_NM, USE_YN FROM SCD_CLSSM_T"
                   ))
                    {
                        LogManager.Instance.Write($"상품 소분류 조회 오류!!: {_ErrMsg}", LogLevel.Error, new string[] { TAG });
                        return;
                    }

                    // The same dictionary is reused, now keyed by small class codes. The loop
                    // below copies each middle row, synthetic ones included, down as a small
                    // class, so a large class with no children reaches the server at all three
                    // levels under one code.
                    dicMiddleCd.Clear();
                    for (int i = 0; i < dtSmallClsData.Rows.Count; ++i)
                    {
                        dicMiddleCd.Add(Util.ToString(dtSmallClsData.Rows[i]["SCLS_CD"]), "");
                    }

                    for (int i = 0; i < dtMiddleClsData.Rows.Count; ++i)
                    {
                        if (!dicMiddleCd.ContainsKey(Util.ToString(dtMiddleClsData.Rows[i]["MCLS_CD"])))
                        {
                            DataRow newRow = dtSmallClsData.NewRow();
                            newRow["LCLS_CD"] = dtMiddleClsData.Rows[i]["LCLS_CD"];
                            newRow["MCLS_CD"] = dtMiddleClsData.Rows[i]["MCLS_CD"];
                            newRow["SCLS_CD"] = dtMiddleClsData.Rows[i]["MCLS_CD"];
                            newRow["SCLS_NM"] = dtMiddleClsData.Rows[i]["MCLS_NM"];
                            newRow["USE_YN"] = dtMiddleClsData.Rows[i]["USE_YN"];
                            dtSmallClsData.Rows.Add(newRow);
                        }
                    }

                    // As with the middle level, the count includes rows copied down from the
                    // middle table.
                    if (dtSmallClsData.Rows.Count > 0)
                    {
                        string ReqData = AspDataProvider.CreateMstReqData(
                       "TO030", 
                       dtSmallClsData, 
                       -1, 
                       dtSmallClsData.Rows.Count);

                        if (_aspController.Request("SvrApp/TO000.java", ReqData, out resp_data, out resp_code))
                        {
                            LogManager.Instance.Write($"[ASP] 상품 소분류 서버 업로드: {dtSmallClsData.Rows.Count}건", new string[] { TAG });
                        }
                        else
                        {
                            LogManager.Instance.Write($"[ASP] 상품 소분류 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        }
                    }
                }

                #endregion
                
                #region "[ASP] 상품 및 이미지 최종수정 일시 동기화 요청"                
                // Reads two stored timestamps. prod_dl_sync_date is kept for the product upload at
                // the end of the method, and it is read here before this pass stores a new
                // download time. last_dn_dt is passed as the extra argument of the TO050 request.
                if (!DbManager.Instance.GetProdSyncDate(out string prod_dl_sync_date, out string last_dn_dt, out _ErrMsg))
                {
                    LogManager.Instance.Write($"상품 동기화 일시 조회 오류!!: {_ErrMsg}", LogLevel.Error, new string[] { TAG });
                    return;
                }

                ReqMasterData = AspDataProvider.CreateMstReqData(
                    "TO050",
                    null,
                    -1,
                    -1,
                    last_dn_dt);

                if (!_aspController.Request("SvrApp/TO000.java", ReqMasterData,
                    out resp_data, out resp_code)) return;

                if (!AspDataProvider.CheckRespData(resp_data, out resp_doc))
                {
                    return;
                }

                dt_data = Util.XmlNodesToDataTable(resp_doc, "DATA-HD");
                int prod_cnt = 0;
                if (dt_data.Columns.Contains("DATA-HD"))
                {
                    prod_cnt = Util.ToInt(dt_data.Rows[0]["DATA_CNT"]);
                }

                // The DATA-DT rows are the product records used both for the image downloads and
                // for the SCD_PRODM_T update below.
                DataTable dt_received = Util.XmlNodesToDataTable(resp_doc, "DATA-DT");

                // IMAGE_UPD_DT is dropped so the Update below writes only the remaining columns to
                // SCD_PRODM_T.
                if (dt_received.Columns.Contains("IMAGE_UPD_DT"))
                {
                    dt_received.Columns.Remove("IMAGE_UPD_DT");
                }

                int iDownloadCount = 0;                
                // Images are stored under the application's startup folder. A failed Create is
                // swallowed and the loop still runs.
                string ImgFileDir = Application.StartupPath + "\\images";
                var di = new DirectoryInfo(ImgFileDir);
                if (!di.Exists)
                {
                    try
                    {
                        di.Create();
                    }
                    catch
                    {
                    }
                }
                
            
              

                //2019.12.29 OKPOS ~ ASP 패킷 길이 이슈 20480Bytes => 대용량 이미지 다운로드 오류
                //File GET 방식 전환
                for (int i = 0; i < dt_received.Rows.Count; ++i)
                {
                 

                  
                    // Rows with an empty or blank KIOSK_IMG_URL are left untouched, including
                    // their URL column.
                    var uploadUrl = Util.ToString(dt_received.Rows[i]["KIOSK_IMG_URL"]).Trim();                    

                    if (uploadUrl.Length > 0)
                    {
                        // KIOSK_IMG_FILE_NM is used both as the last segment of the download URL
                        // and as the local file name.
                        var fileName = Util.ToString(dt_received.Rows[i]["KIOSK_IMG_FILE_NM"]);

                        //2021.02.08 상품이미지 다운로드 실패 처리 수정
                        //파일 다운로드 URL 처리 START
                        uploadUrl = uploadUrl.Replace(@"/upload/", @"/common/jsp/file_download.jsp?file_path=");
                        // The server's "/upload/" segment has just been turned into the download
                        // endpoint's file_path query. Next, a trailing slash is ensured and the
                        // file name appended. Example: "/upload/prod" with file "a.png" becomes
                        // "/common/jsp/file_download.jsp?file_path=prod/a.png". Reading the last
                        // character is in range because empty URLs were skipped above.
                        if(uploadUrl[uploadUrl.Length - 1] != '/')
                        {
                            uploadUrl += "/";
                        }

                        uploadUrl += fileName;
                        //파일 다운로드 URL 처리 END

                        var StorageFilePath = ImgFileDir + "\\" + fileName;

                        // The file name comes from the server response. If it holds ".." segments
                        // or a rooted path, the joined path resolves outside the images folder.
                        // Such rows are logged and skipped, and their KIOSK_IMG_URL keeps the
                        // value as received.
                        if (!IsPathInFolder(ImgFileDir, StorageFilePath))
                        {
                            LogManager.Instance.Write($"[ASP] 상품 이미지 파일명 오류!!: {fileName}", LogOption.File, LogLevel.Error, new string[] { TAG });
                            continue;
                        }

                      

                        // The download is passed a timeout argument of 6000. On failure, a short
                        // message goes to the list box and the detail goes to the file log.
                        // Whether or not the download succeeds, the row's KIOSK_IMG_URL is then
                        // rewritten to this machine's IP address, AgentImagePort and the file
                        // name, so the database points at the local copy.
                        if (!HttpClient.FileDownload(uploadUrl, StorageFilePath, 6000, out _ErrMsg))
                        {
                            LogManager.Instance.Write($"[ASP] 상품 이미지 다운로드 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                            LogManager.Instance.Write($"[ASP] 상품 이미지 다운로드 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                        }
                        else
                        {
                            iDownloadCount++;
                            // Progress is logged on every fifth success, such as the 5th and 10th
                            // files, naming the file that completed the group of five. The overall
                            // total is logged once after the loop.
                            if (iDownloadCount % 5 == 0)
                            {
                                LogManager.Instance.Write($"상품 이미지 다운로드 : {fileName} 외 4건", new string[] { TAG });
                            }
                        }

                        //DB에 저장될 키오스크 2021.01.01 이미지 경로 HTTP로 수정
                        dt_received.Rows[i]["KIOSK_IMG_URL"] = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentImagePort}/{fileName}";
                    }
                }

                if (iDownloadCount > 0)
                {
                    LogManager.Instance.Write($"상품 이미지 다운로드: 총 {iDownloadCount}건", new string[] { TAG });
                }

                //상품 정보 업데이트
                if (dt_received.Rows.Count > 0)
                {
                    // Writes the received product rows into SCD_PRODM_T, matched on PROD_CD. A
                    // failure returns, so neither the sync timestamp nor any later file section is
                    // processed. When no rows were received, this block and the TO060 request are
                    // skipped and the pass goes straight to ad content.
                    if (!DbManager.Instance.SetDataTable("SCD_PRODM_T",
                    dt_received,
                    out _ErrMsg,
                    SetDataTableModes.Update,
                    new string[] { "PROD_CD" }
                    ))
                    {
                        LogManager.Instance.Write("상품 설명 및 이미지 경로 저장 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        LogManager.Instance.Write($"상품 설명 및 이미지 경로 저장 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                        return;
                    }
                    LogManager.Instance.Write($"상품 설명 및 이미지 경로 저장: {dt_received.Rows.Count}건", new string[] { TAG });
                    
                    //최종일시 수신
                    ReqMasterData = AspDataProvider.CreateMstReqData("TO060", null, -1, -1);
                    
                    // TO060 asks the server for its latest product and image change times. A
                    // failed request or unparsable response returns from the method.
                    if (!_aspController.Request("SvrApp/TO000.java", ReqMasterData, out resp_data, out resp_code)) return;
                    if (!AspDataProvider.CheckRespData(resp_data, out resp_doc))
                    {
                        return;
                    }

                    //ASP 상품 최종 수정 일시 검색 후 저장
                    string last_dt = "";
                    try
                    {
                        // A missing node or attribute throws here and lands in the catch, which
                        // logs and returns without storing a date.
                        XmlNode src = resp_doc.SelectSingleNode("TSP-NVP/TXJM-FD/DATA-HD");
                        
                        string upd_dt = src.Attributes["UPD_DT"].Value;
                        string img_upd_dt = src.Attributes["IMAGE_UPD_DT"].Value;

                        // The later of the two times is kept, compared as integers. For example,
                        // UPD_DT 200 and IMAGE_UPD_DT 300 give 300, and a tie keeps UPD_DT. The
                        // result is passed as the second argument of SetProdSyncDate with the
                        // first left empty; the upload at the end of the method fills the first
                        // argument instead.
                        if (Util.ToInt64(upd_dt) >= Util.ToInt64(img_upd_dt))
                            last_dt = upd_dt;
                        else
                            last_dt = img_upd_dt;
                    }
                    catch
                    {
                        LogManager.Instance.Write("ASP 상품 최종수정일 조회 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        LogManager.Instance.Write($"ASP 상품 최종수정일 조회 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                        return;
                    }

                    //상품 동기화 시점 업데이트
                    if (!DbManager.Instance.SetProdSyncDate("", last_dt, out _ErrMsg))
                    {
                        LogManager.Instance.Write("상품 다운로드 동기화 일시 저장 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        LogManager.Instance.Write($"상품 다운로드 동기화 일시 저장 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                        return;
                    }
                }
                #endregion  
              
                #region "광고 컨텐츠 ASP 수신"

                //광고 컨텐츠
                int iFileCount = 0;

                // Ad files go to an adv folder under the startup path. The origin and tablet
                // background sections below use the same folder, so files from all three share one
                // set of names.
                string ContentsFileDir = Application.StartupPath + "\\adv"; 
                var di2 = new DirectoryInfo(ContentsFileDir);
                if (!di2.Exists)
                {
                    try
                    {
                        di2.Create();
                    }
                    catch
                    {
                    }
                }


                // Only rows with USE_YN 'Y' are read. A query failure returns and skips the
                // origin, background and product upload sections.
                if (!DbManager.Instance.GetDataTable("",
                out DataTable dt_adv,
                out _ErrMsg,
                "",
                "",
                $@" SELECT    
                                        SHOP_CD,
                                        GRP_SEQ,
                                        SEQ,
                                        ADV_KIND_CD, 
                                        FILE_URL, 
                                        FILE_NAME, 
                                        URL 
                              FROM 
                                        SCD_ADVDT_T
                              Where     
                                        USE_YN = 'Y' "
                ))
                {
                    LogManager.Instance.Write($"광고 상세 조회 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                    LogManager.Instance.Write($"광고 상세 조회 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                    return;
                }


                if (dt_adv.Rows.Count > 0)
                {
                   
                    for (int i = 0; i < dt_adv.Rows.Count; ++i)
                    {
                        

                        //광고구분에 의한 분류 저장 00 : 이미지 비디오, 01 : 슬라이드, 02 : 상세
                        var advKind = Util.ToString(dt_adv.Rows[i]["ADV_KIND_CD"]).Trim();
                        // Only kinds "00" and "01" are downloaded. Kind "02" and any other kind
                        // are passed over, but they still count toward the total shown in the
                        // progress log.
                        if (advKind == "00" || advKind == "01")
                        {

                            var uploadUrl = Util.ToString(dt_adv.Rows[i]["FILE_URL"]).Trim();

                            if (uploadUrl.Length > 0)
                            {
                                var fileName = Util.ToString(dt_adv.Rows[i]["FILE_NAME"]);


                                //2021.02.08 상품이미지 다운로드 실패 처리 수정
                                //파일 다운로드 URL 처리 START
                                uploadUrl = uploadUrl.Replace(@"/upload/", @"/common/jsp/file_download.jsp?file_path=");
                                if (uploadUrl[uploadUrl.Length - 1] != '/')
                                {
                                    uploadUrl += "/";
                                }

                                uploadUrl += fileName;
                                //파일 다운로드 URL 처리 END







                                var StorageFilePath = ContentsFileDir + "\\" + fileName;

                                if (!IsPathInFolder(ContentsFileDir, StorageFilePath))
                                {
                                    LogManager.Instance.Write($"광고 컨텐츠 파일명 오류!!: {fileName}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                    continue;
                                }

                                // Before each download, any existing file of the same name and its
                                // zip counterpart are deleted. A failed download therefore leaves
                                // neither the old file nor the old zip behind.
                                var fi = new FileInfo(StorageFilePath);
                                if (fi.Exists)
                                {
                                    fi.Delete();
                                    LogManager.Instance.Write("기존재하는 광고 컨텐츠 파일 삭제 ===> " + fi.Name, new string[] { TAG });
                                }

                                // Path.ChangeExtension swaps only the extension, so "promo.mp4"
                                // becomes "promo.zip". Files that differ only by extension map to
                                // the same zip, and the later one replaces it because
                                // FileMode.Create overwrites.
                                var zipFi = Path.ChangeExtension(StorageFilePath, "zip");

                                var fi2 = new FileInfo(zipFi);
                                if (fi2.Exists)
                                {
                                    fi2.Delete();
                                }

                                if (!HttpClient.FileDownload(uploadUrl, StorageFilePath, 6000, out _ErrMsg))
                                {
                                    LogManager.Instance.Write($"광고 컨텐츠 다운로드 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                                    LogManager.Instance.Write($"광고 컨텐츠 다운로드 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                }
                                else
                                {
                                    iFileCount++;
                                    // The denominator is every active ad row, not just the
                                    // downloadable ones, so the count can finish below the total
                                    // even with no errors.
                                    LogManager.Instance.Write($"광고 컨텐츠 파일 다운로드({iFileCount}/{dt_adv.Rows.Count}건) ===> {fileName}", new string[] { TAG });

                                    //자동 압축
                                    using (var stream = new FileStream(zipFi, FileMode.Create))
                                    {
                                        // After a successful download, the file is also packed
                                        // alone into the zip, with an entry named after the file
                                        // and no folder. The original stays on disk beside the
                                        // zip.
                                        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                                        {
                                            archive.CreateEntryFromFile(StorageFilePath, fileName);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (iFileCount > 0)
                    {
                        LogManager.Instance.Write("광고 컨텐츠 다운로드: 총 " + iFileCount + "건", new string[] { TAG });
                    }
                }
                #endregion

                //2021.01.20 원산지 요청 사항으로 인해 추가함
                #region "원산지 이미지"

                //원산지 이미지
                int iFileCount2 = 0;

                // This is the same adv folder as the ad section, so the existence check here
                // normally finds it already created.
                string ContentsFileDir2 = Application.StartupPath + "\\adv";
                var di3 = new DirectoryInfo(ContentsFileDir2);
                if (!di3.Exists)
                {
                    try
                    {
                        di3.Create();
                    }
                    catch
                    {
                    }
                }


                // The doubled quotes in the verbatim string put "" into the SQL text. The filter
                // limits rows to kind '2' with USE_YN 'Y'.
                if (!DbManager.Instance.GetDataTable("",
                out DataTable dt_org_place,
                out _ErrMsg,
                "",
                "",
                $@" SELECT    
                                        SHOP_CD,
                                        ORG_PLACE_SEQ,
                                        ORG_PLACE_KIND_CD,
                                        ORG_PLACE_IMG_URL, 
                                        ORG_PLACE_IMG_NM
                              FROM 
                                        SCD_ORGPL_T
                              Where     
                                        ORG_PLACE_IMG_URL != """" AND USE_YN = 'Y' AND ORG_PLACE_KIND_CD = '2' "
                ))
                {
                    LogManager.Instance.Write($"원산지 조회 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                    LogManager.Instance.Write($"원산지 조회 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                    return;
                }


                if (dt_org_place.Rows.Count > 0)
                {
                   
                    // Besides repeating the kind check from the query, each download also requires
                    // AppConfig.ShopEnv.UseOrgPlaceInfo to be "2". With any other setting, the
                    // loop visits every row and downloads nothing.
                    for (int i = 0; i < dt_org_place.Rows.Count; ++i)
                    {


                        //원산지 종류가 이미지(2)이고 원산지 이미지 사용 설정일 때만 다운로드 진행
                        if (Util.ToString(dt_org_place.Rows[i]["ORG_PLACE_KIND_CD"]).Trim() == "2" && AppConfig.ShopEnv.UseOrgPlaceInfo == "2")
                        {

                            var uploadUrl = Util.ToString(dt_org_place.Rows[i]["ORG_PLACE_IMG_URL"]).Trim();

                            if (uploadUrl.Length > 0)
                            {
                                var fileName = Util.ToString(dt_org_place.Rows[i]["ORG_PLACE_IMG_NM"]);


                                //2021.02.08 상품이미지 다운로드 실패 처리 수정
                                //파일 다운로드 URL 처리 START
                                uploadUrl = uploadUrl.Replace(@"/upload/", @"/common/jsp/file_download.jsp?file_path=");
                                // The URL is built the same way as for product images: a slash is
                                // ensured, then the file name is appended.
                                if (uploadUrl[uploadUrl.Length - 1] != '/')
                                {
                                    uploadUrl += "/";
                                }

                                uploadUrl += fileName;
                                //파일 다운로드 URL 처리 END







                                var StorageFilePath = ContentsFileDir2 + "\\" + fileName;

                                if (!IsPathInFolder(ContentsFileDir2, StorageFilePath))
                                {
                                    LogManager.Instance.Write($"원산지 컨텐츠 파일명 오류!!: {fileName}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                    continue;
                                }

                                // These are the same delete, download and zip steps as for ad
                                // files. Since both sections write into adv, an origin image with
                                // the same name as an ad file deletes and replaces it.
                                var fi = new FileInfo(StorageFilePath);
                                if (fi.Exists)
                                {
                                    fi.Delete();
                                    LogManager.Instance.Write("기존재하는 원산지 컨텐츠 파일 삭제 ===> " + fi.Name, new string[] { TAG });
                                }

                                var zipFi = Path.ChangeExtension(StorageFilePath, "zip");

                                var fi2 = new FileInfo(zipFi);
                                if (fi2.Exists)
                                {
                                    fi2.Delete();
                                }

                                if (!HttpClient.FileDownload(uploadUrl, StorageFilePath, 6000, out _ErrMsg))
                                {
                                    LogManager.Instance.Write($"원산지 컨텐츠 다운로드 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                                    LogManager.Instance.Write($"원산지 컨텐츠 다운로드 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                }
                                else
                                {
                                    iFileCount2++;
                                    // The denominator counts every queried row, whether or not the
                                    // setting above allowed its download.
                                    LogManager.Instance.Write($"원산지 컨텐츠 파일 다운로드({iFileCount2}/{dt_org_place.Rows.Count}건) ===> {fileName}", new string[] { TAG });

                                    //자동 압축
                                    using (var stream = new FileStream(zipFi, FileMode.Create))
                                    {
                                        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                                        {
                                            archive.CreateEntryFromFile(StorageFilePath, fileName);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (iFileCount2 > 0)
                    {
                        LogManager.Instance.Write("원산지 컨텐츠 다운로드: 총 " + iFileCount2 + "건", new string[] { TAG });
                    }
                }



                #endregion

                //2021.02.02 고객태블릿 배경화면 이미지 파일 다운로드
                #region "고객태블릿 백그라운드 이미지"

                //고객태블릿 배경화면 이미지
                int iFileCount3 = 0;

                string ContentsFileDir3 = Application.StartupPath + "\\adv";
                var di4 = new DirectoryInfo(ContentsFileDir3);
                if (!di4.Exists)
                {
                    try
                    {
                        di4.Create();
                    }
                    catch
                    {
                    }
                }


                // Background rows have no kind filter, so every active row with a non-empty URL is
                // downloaded.
                if (!DbManager.Instance.GetDataTable("",
                out DataTable dt_bg_img,
                out _ErrMsg,
                "",
                "",
                $@" SELECT    
                                        SHOP_CD,
                                        IMG_FILE_URL, 
                                        IMG_FILE_NAME
                              FROM 
                                        SCD_BGIMG_T
                              Where     
                                        IMG_FILE_URL != """" AND USE_YN = 'Y' "
                ))
                {
                    LogManager.Instance.Write($"고객태블릿 배경화면 이미지 조회 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                    LogManager.Instance.Write($"고객태블릿 배경화면 이미지 조회 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                    return;
                }


                if (dt_bg_img.Rows.Count > 0)
                {

                    for (int i = 0; i < dt_bg_img.Rows.Count; ++i)
                    {


                        var uploadUrl = Util.ToString(dt_bg_img.Rows[i]["IMG_FILE_URL"]).Trim();

                        if (uploadUrl.Length > 0)
                        {
                            // IMG_FILE_NAME gives both the URL suffix and the local name inside
                            // adv.
                            var fileName = Util.ToString(dt_bg_img.Rows[i]["IMG_FILE_NAME"]);
                            uploadUrl = uploadUrl.Replace(@"/upload/", @"/common/jsp/file_download.jsp?file_path=");
                            if (uploadUrl[uploadUrl.Length - 1] != '/')
                            {
                                uploadUrl += "/";
                            }

                            uploadUrl += fileName;
                            //파일 다운로드 URL 처리 END

                            var StorageFilePath = ContentsFileDir3 + "\\" + fileName;

                            // The same containment check as the other sections; a rejected name is
                            // logged and skipped.
                            if (!IsPathInFolder(ContentsFileDir3, StorageFilePath))
                            {
                                LogManager.Instance.Write($"고객태블릿 배경화면 이미지 파일명 오류!!: {fileName}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                continue;
                            }

                            var fi = new FileInfo(StorageFilePath);
                            if (fi.Exists)
                            {
                                fi.Delete();
                                LogManager.Instance.Write("기존재하는 고객태블릿 배경화면 이미지 파일 삭제 ===> " + fi.Name, new string[] { TAG });
                            }

                            var zipFi = Path.ChangeExtension(StorageFilePath, "zip");

                            var fi2 = new FileInfo(zipFi);
                            if (fi2.Exists)
                            {
                                fi2.Delete();
                            }

                            if (!HttpClient.FileDownload(uploadUrl, StorageFilePath, 6000, out _ErrMsg))
                            {
                                LogManager.Instance.Write($"고객태블릿 배경화면 이미지 다운로드 오류!! ", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                                LogManager.Instance.Write($"고객태블릿 배경화면 이미지 다운로드 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                            }
                            else
                            {
                                iFileCount3++;
                                LogManager.Instance.Write($"고객태블릿 배경화면 이미지 파일 다운로드({iFileCount3}/{dt_bg_img.Rows.Count}건) ===> {fileName}", new string[] { TAG });

                                //자동 압축
                                using (var stream = new FileStream(zipFi, FileMode.Create))
                                {
                                    using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                                    {
                                        archive.CreateEntryFromFile(StorageFilePath, fileName);
                                    }
                                }
                            }
                        }
                    }

                    if (iFileCount3 > 0)
                    {
                        LogManager.Instance.Write("고객태블릿 배경화면 이미지 다운로드: 총 " + iFileCount3 + "건", new string[] { TAG });
                    }
                }



                #endregion 

                #region "ASP 상품 업로드"

                // Both copies start from the prod_dl_sync_date read before this pass's download
                // step. last_download_dt stays exact, while last_upload_date is cut back to the
                // start of its day below.
                string last_download_dt = prod_dl_sync_date;
                string last_upload_date = prod_dl_sync_date;

                // A value of eight or more characters keeps its first eight and gets six zeros
                // appended, so "12345678901234" becomes "12345678000000". A shorter value is used
                // as it is.
                if (last_upload_date.Length > 7)
                {
                    last_upload_date = last_upload_date.Substring(0, 8) + "000000";
                }

                // Builds the upload rows from SCD_PRODM_T and fills many fields with fixed
                // constants. Sale prices come from TBO_PRODM_T.SAL_TOT_AMT, or 0 when the product
                // has no row there, and HD_SHOP_CD falls back to '0000'. The bound is escaped by
                // doubling quotes and compared as text against UPD_DT.
                string strQuery = $@"SELECT
                            A.PROD_CD,
                            COALESCE((SELECT HD_SHOP_CD FROM SCD_SHOPM_T LIMIT 1), '0000') AS HD_SHOP_CD,
                            '000000' AS PRC_MG_CD, '최초단가입력' AS PRC_MG_NM, '1' AS PGM_TYPE_FG,
                            '00000101' AS S_DATE, '99991231' AS E_DATE ,'0' AS SALE_PRICE_FG,
                            '0000' AS SALE_MG_CD, COALESCE(B.SAL_TOT_AMT, 0) AS SALE_UPRC,
                            '0000' AS B_SALE_MG_CD, COALESCE(B.SAL_TOT_AMT, 0) AS B_SALE_UPRC,
                            PROD_NM, LCLS_CD, MCLS_CD, SCLS_CD, BRAND_CD, STYLE_CD, YEAR_CD, SEASON_CD,
                            COLOR_CD, SIZE_CD, SIZE_CLS_CD, MAP_PROD_CD, CORNER_CD, 0 AS COST_UPRC, 'Y' AS SPLY_UPRC_YN,
                            SPLY_UPRC, TOGO_CHARGE, CST_ACCDC_YN, TAX_YN, TIP_MENU_YN, ORD_PROD_YN,
                            SALE_PROD_YN, STOCK_MGR_YN, STOCK_OUT_YN, SIDE_MENU_YN, 
                            COALESCE(A.SDA_CLS_CD,'') AS SDA_CLS_CD, COALESCE(A.SDS_GRP_CD, '') AS SDS_GRP_CD,
                            PRICE_MGR_FG, SET_PROD_FG, DEPOSIT_FG, DEPOSIT_UPRC, ORG_PLACE_CD, ORD_UNIT_FG, ORD_UNIT_QTY,
                            'BE' AS ORD_UNIT_ALLOW, ORD_MIN_QTY, PRICE_CTRL_FG, USE_YN, 'S' AS INS_FG,
                            A.PROD_CD AS STYLE_PROD_CD, DLV_CHARGE, 0 AS SAFE_STOCK_QTY, FLOOR_PRT_YN, POS_PRT_YN,
                            '0' AS STOCK_UNIT_FG, 'N' SELL_AUTO_ORDER_YN, '0' SELL_AUTO_ORDER_RATE,
                            STAMP_ACC_YN, STAMP_ACC_QTY, STAMP_USE_YN, STAMP_USE_QTY, PROD_DC_FG,
                            DC_RULE_FG, '0' MOBILE_ORDER_FG, SOLD_OUT_YN, UPD_DT
                        FROM SCD_PRODM_T A
                        LEFT OUTER JOIN TBO_PRODM_T B ON A.PROD_CD = B.PROD_CD
                        WHERE UPD_DT >= '{ last_upload_date.Replace("'", "''") }'";

                if (!DbManager.Instance.GetDataTable("", out DataTable dt_b1, out _ErrMsg, "", "", strQuery))
                {
                    LogManager.Instance.Write("상품 조회 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                    LogManager.Instance.Write($"상품 조회 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                    return;
                }

                // With no matching rows, nothing is uploaded and the stored upload time is left as
                // it is. Otherwise the largest UPD_DT is stored through the first argument of
                // SetProdSyncDate after the batches, even when no row was marked for upload; a
                // failure there is only logged.
                if (dt_b1.Rows.Count > 0)
                {
                    string TGT_LAST_DATE = "";

                    //2019.11.20 정수형 변환을 위해 브랜드코드 0으로 PASS, 브랜드 미사용
                    dt_b1.Columns.Add("uploadedYN");
                    for (int i = 0; i < dt_b1.Rows.Count; i++)
                    {
                        // Empty middle and small codes are filled from the level above, matching
                        // the synthetic rows sent in the hierarchy upload. For example, a product
                        // with LCLS_CD "10" and both lower codes empty is uploaded as 10/10/10.
                        if (Util.ToString(dt_b1.Rows[i]["MCLS_CD"]).Trim() == "")
                        {
                            dt_b1.Rows[i]["MCLS_CD"] = dt_b1.Rows[i]["LCLS_CD"];
                        }

                        if (Util.ToString(dt_b1.Rows[i]["SCLS_CD"]).Trim() == "")
                        {
                            dt_b1.Rows[i]["SCLS_CD"] = dt_b1.Rows[i]["MCLS_CD"];
                        }

                        dt_b1.Rows[i]["BRAND_CD"] = "0";

                        string CenterUpdateDate = Util.ToString(dt_b1.Rows[i]["UPD_DT"]).Trim();
                        // TGT_LAST_DATE tracks the largest UPD_DT among all queried rows, compared
                        // as integers, whether or not each row is uploaded.
                        if (Util.ToInt64(TGT_LAST_DATE) < Util.ToInt64(CenterUpdateDate))
                        {
                            TGT_LAST_DATE = CenterUpdateDate;
                        }

                        // The selection rule depends on the POS type. PosType.META sends a row
                        // when UPD_DT is at or after the day-start bound. Every other type sends
                        // only rows changed strictly after the exact last_download_dt. Example:
                        // with last_download_dt "12345678120000", a row with UPD_DT
                        // "12345678090000" is sent under META (bound 12345678000000) but not under
                        // the default rule.
                        switch (AppConfig.GetPosType())
                        {

                            case PosType.META:
                                if (Util.ToInt64(last_upload_date) <= Util.ToInt64(CenterUpdateDate))
                                {
                                    dt_b1.Rows[i]["uploadedYN"] = "Y";
                                }
                                else
                                {
                                    dt_b1.Rows[i]["uploadedYN"] = "N";
                                }
                                break;

                            case PosType.OKPOS:
                            default:
                                //다운로드 받은 값과 보낼값이 다를 때만 업로드
                                if (Util.ToInt64(last_download_dt) < Util.ToInt64(CenterUpdateDate))
                                {
                                    dt_b1.Rows[i]["uploadedYN"] = "Y";
                                }
                                else
                                {
                                    dt_b1.Rows[i]["uploadedYN"] = "N";
                                }
                                break;

                        }

                    }

                    //수정된 데이터 필터 및 복사
                    DataRow[] selRows = dt_b1.Select("[uploadedYN] = 'Y'");
                    DataTable dt_converted = new DataTable();

                    if (selRows != null && selRows.Count() > 0)
                    {
                        dt_converted = selRows.CopyToDataTable();
                        dt_converted.Columns.Remove("uploadedYN");

                        // Rows are sent in batches of 500. Example: 1234 rows give 1234/500 = 2,
                        // plus one for the remainder of 234, so three batches of 500, 500 and 234
                        // rows.
                        int iTotalSplitCount = dt_converted.Rows.Count / 500;
                        if (dt_converted.Rows.Count % 500 > 0) iTotalSplitCount++;
                        if (iTotalSplitCount <= 0) return; //데이터 없음

                        int decisionCount = 0;//소팅완료 카운트

                        // Start always stays below the row count, so each Skip/Take slice holds at
                        // least one row and CopyToDataTable never receives an empty input.
                        for (int Start = 0; Start < dt_converted.Rows.Count; Start += 500)
                        {
                            DataTable dt_b5 = dt_converted.AsEnumerable().Skip(Start).Take(500).CopyToDataTable();

                            ReqMasterData = AspDataProvider.CreateMstReqData(
                              "TO040", dt_b5, -1, dt_b5.Rows.Count);

                            LogManager.Instance.Write("상품 정보 ASP 업로드 처리 중...최대 소요시간 1분");

                            // A failed request, or a RETCD other than SUCCESS, returns at once.
                            // Batches already sent stay sent, and the upload time is not stored,
                            // so the next pass queries from the old bound again.
                            if (!_aspController.Request("SvrApp/TO000.java", ReqMasterData, out resp_data, out resp_code)) return;
                            if (AspDataProvider.GetAspRetcd(resp_data, "RETCD") != DataAspErrorCodes.SUCCESS)
                            {
                                LogManager.Instance.Write("[ASP] 상품 정보 서버 업로드 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                                LogManager.Instance.Write($"[ASP] 상품 정보 서버 업로드 오류!! : {resp_data}\t에러메시지 : {resp_code}", LogOption.File, LogLevel.Error, new string[] { TAG });
                                return;
                            }

                            //완료
                            decisionCount = Start + dt_b5.Rows.Count;
                            // Progress counts the rows sent so far, for example 500/1234, then
                            // 1000/1234, then 1234/1234.
                            LogManager.Instance.Write($"[ASP] 상품 정보 서버 업로드 성공({decisionCount}/{dt_converted.Rows.Count}건)", new string[] { TAG });
                        }
                    }

                    //ShopXProd2 동기화 완료시간 업데이트
                    if (!DbManager.Instance.SetProdSyncDate(TGT_LAST_DATE, "", out _ErrMsg))
                    {
                        LogManager.Instance.Write("상품 업로드 동기화일시 저장 오류!!", LogOption.ListBox, LogLevel.Error, new string[] { TAG });
                        LogManager.Instance.Write($"상품 업로드 동기화일시 저장 오류!!: {_ErrMsg}", LogOption.File, LogLevel.Error, new string[] { TAG });
                    }
                    
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The full exception text goes to the file log only; nothing is shown on the list
                // box.
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, new string[] { TAG });
            }
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath, which collapses "." and ".." segments, then
        /// checks, ignoring case, that the result starts with the folder plus one separator.
        /// Example: folder "C:\app\images" with path "C:\app\images\..\x.dll" resolves to
        /// "C:\app\x.dll", which does not start with "C:\app\images\", so the result is false. The
        /// added separator also stops "C:\app\images2\a.png" from matching. Any exception while
        /// resolving, such as invalid path characters, returns false.
        /// </summary>
        private static bool IsPathInFolder(string baseDir, string path)
        {
            try
            {
                // Trailing separators of either kind are trimmed first, so a folder given with or
                // without a final slash ends up with exactly one.
                string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
}

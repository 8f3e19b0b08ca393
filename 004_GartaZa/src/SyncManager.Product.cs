/*
 * Pulls the product list from the POS with request code 5000, reshapes it to the local product
 * table's columns, and saves it to SCD_PRODM_T and TBO_PRODM_T. META, and any other POS type,
 * makes one request, while OKPOS loops over pages using the shared AppConfig.currentPageCount and
 * AppConfig.TotalPageCount, which the finally block resets to 1 on every exit. Each row is merged
 * with the stored row of the same PROD_CD so kiosk image, remark, order quantities and stock
 * survive a resync. Price, tax, set group and service fields go into a parallel table that
 * replaces the old TBO_PRODM_T contents.
 */
using Newtonsoft.Json.Linq;
using Nice.Com;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GartaZa
{
    public partial class SyncManager
    {
        /// <summary>
        /// A failed request or a response rejected by CheckRespData ends the sync quietly with
        /// nothing written, so the stored product tables keep their previous contents.
        /// </summary>
        void SyncProd()
        {
            try
            {
                string json = "";
                string data = "";
                JObject jsonObj1 = new JObject();
                JArray jarr = new JArray();
                DataTable dtOkposProd = new DataTable();
                PosType posType = AppConfig.GetPosType();

                switch (posType)
                {
                    // Any POS type other than OKPOS falls through to this single-request path.
                    case PosType.META:
                    default:
                        data = DataProvider.CreateReqData("5000");
                        if (_posController.Request("", data, out json, out string reqErrMsg) == false)
                            return;

                        if (DataProvider.CheckRespData(json, out jsonObj1) == false)
                            return;

                        // Only the PROD_LIST part of the checked response becomes the working
                        // table; from here on both paths feed the same dtOkposProd.
                        dtOkposProd = Util.JobjectToDataTable(jsonObj1, "PROD_LIST");
                        break;

                    case PosType.OKPOS:
                        // The loop test runs after each pass against the shared counters. With
                        // both at their default of 1, one successful page makes currentPageCount 2
                        // and ends the loop. The counter advances only when ERROR_CD is E0000;
                        // otherwise the request is sent again.
                        do
                        {
                            data = DataProvider.CreateReqData("5000");
                            if (_posController.Request("", data, out json, out string errMsg) == false)
                                return;

                            if (DataProvider.CheckRespData(json, out jsonObj1) == false)
                                return;

                            JArray jarrTemp = new JArray();

                            if ("E0000" == Util.ToString(jsonObj1["ERROR_CD"]))
                            {
                                jarrTemp = jsonObj1["PROD_LIST"] as JArray;

                                // The first page replaces jarr and later pages are appended item
                                // by item, so for three pages jarr ends up holding page 1, then 2,
                                // then 3 in order.
                                if (AppConfig.currentPageCount == 1)
                                    jarr = jarrTemp;
                                else
                                {
                                    foreach (var item in jarrTemp)
                                    {
                                        jarr.Add(item);
                                    }
                                }

                                AppConfig.currentPageCount++;
                            }
                        } while (AppConfig.currentPageCount <= AppConfig.TotalPageCount);

                        dtOkposProd = Util.JarrayToDataTable(jarr);
                        break;
                }

                if (dtOkposProd.Rows.Count > 0)
                {
                    DataTable dtProdInfo;
                    string errMsg;

                    // The stored product rows are read before anything is written, so the merge
                    // below sees the previous sync's values, including the kiosk fields edited
                    // locally.
                    if (DbManager.Instance.GetDataTable("SCD_PRODM_T", out dtProdInfo, out errMsg, "", "", "") == false)
                    {
                        LogManager.Instance.Write("기존 상품 DB 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                        return;
                    }

                    // POS category columns are renamed to the local names and missing local
                    // columns are added, so the later row writes and the SCD_PRODM_T save find
                    // every column. SEQ is dropped from the incoming data.
                    if (dtOkposProd.Columns["PROD_L1_CD"] != null) dtOkposProd.Columns["PROD_L1_CD"].ColumnName = "LCLS_CD";
                    if (dtOkposProd.Columns["PROD_L2_CD"] != null) dtOkposProd.Columns["PROD_L2_CD"].ColumnName = "MCLS_CD";
                    if (dtOkposProd.Columns["PROD_L3_CD"] != null) dtOkposProd.Columns["PROD_L3_CD"].ColumnName = "SCLS_CD";
                    if (dtOkposProd.Columns["SHOP_CD"] == null) dtOkposProd.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                    if (dtOkposProd.Columns["INS_DT"] == null) dtOkposProd.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String")));
                    if (dtOkposProd.Columns["KIOSK_IMG_URL"] == null) dtOkposProd.Columns.Add(new DataColumn("KIOSK_IMG_URL", Type.GetType("System.String")));
                    if (dtOkposProd.Columns["KIOSK_IMG_FILE_NM"] == null) dtOkposProd.Columns.Add(new DataColumn("KIOSK_IMG_FILE_NM", Type.GetType("System.String")));
                    if (dtOkposProd.Columns["PROD_REMARK"] == null) dtOkposProd.Columns.Add(new DataColumn("PROD_REMARK", Type.GetType("System.String")));
                    if (dtOkposProd.Columns["TO_ORD_MIN_QTY"] == null) dtOkposProd.Columns.Add(new DataColumn("TO_ORD_MIN_QTY", Type.GetType("System.Int32")));
                    if (dtOkposProd.Columns["TO_ORD_UNIT_QTY"] == null) dtOkposProd.Columns.Add(new DataColumn("TO_ORD_UNIT_QTY", Type.GetType("System.Int32")));
                    if (dtOkposProd.Columns["SEQ"] != null) dtOkposProd.Columns.Remove("SEQ");
                    if (dtOkposProd.Columns["PLUS_STOCK_MGR_YN"] == null) dtOkposProd.Columns.Add(new DataColumn("PLUS_STOCK_MGR_YN", Type.GetType("System.String"))); //추가 수량
                    if (dtOkposProd.Columns["STOCK_INIT_QTY"] == null) dtOkposProd.Columns.Add(new DataColumn("STOCK_INIT_QTY", Type.GetType("System.Int32")));
                    if (dtOkposProd.Columns["STOCK_CUR_QTY"] == null) dtOkposProd.Columns.Add(new DataColumn("STOCK_CUR_QTY", Type.GetType("System.Int32")));
                    // The condition "0 = 1" matches no rows, so dt arrives with the TBO_PRODM_T
                    // schema and no rows. The loop relies on this: it adds one dt row per product
                    // and then addresses it as dt.Rows[i], matching row i of dtOkposProd.
                    if (DbManager.Instance.GetDataTable("TBO_PRODM_T", out DataTable dt, out errMsg, "0 = 1", "", "") == false || dt == null)
                    {
                        LogManager.Instance.Write("상품 추가정보 DB 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                        return;
                    }
                    // The set-group map is fetched once and reused for every product; INS_DT uses
                    // one timestamp for the whole batch.
                    Dictionary<string, JArray> dic = GetSetGroupInfo();
                    string now = Util.GetDateTimeNow();

                    for (int i = 0; i < dtOkposProd.Rows.Count; i++)
                    {
                        string prod_cd = Util.ToString(dtOkposProd.Rows[i]["PROD_CD"]);
                        // A value Util.GetDateTime can format is stored formatted; otherwise the
                        // raw text is kept. An empty result lets the existing or current time be
                        // used further down.
                        string upd_dt = Util.GetDateTime(dtOkposProd.Rows[i]["UPD_DT"]) == "" ? Util.ToString(dtOkposProd.Rows[i]["UPD_DT"]) : Util.GetDateTime(dtOkposProd.Rows[i]["UPD_DT"]);
                        string prod_nm = Util.ToString(dtOkposProd.Rows[i]["PROD_NM"]);
                        // Unicode here is UTF-16, so a 30-character name is 60 bytes and gets cut
                        // to 50 bytes, about 25 characters.
                        if (!string.IsNullOrEmpty(prod_nm) && System.Text.Encoding.Unicode.GetByteCount(prod_nm) > 50)
                            dtOkposProd.Rows[i]["PROD_NM"] = Util.ByteSubstring(prod_nm, 0, 50, Util.EncodingType.Unicode);
                        dtOkposProd.Rows[i]["SHOP_CD"] = AppConfig.Shop.Code;
                        dtOkposProd.Rows[i]["INS_DT"] = now;

                        // Empty text fields become "" and an empty SVC_GB becomes "0". Order
                        // quantities of 0 become 1 before the merge, which can replace them again.
                        if (string.IsNullOrEmpty(dtOkposProd.Rows[i]["PROD_NM"].ToString()))
                            dtOkposProd.Rows[i]["PROD_NM"] = "";
                        if (string.IsNullOrEmpty(dtOkposProd.Rows[i]["LCLS_CD"].ToString()))
                            dtOkposProd.Rows[i]["LCLS_CD"] = "";
                        if (string.IsNullOrEmpty(dtOkposProd.Rows[i]["MCLS_CD"].ToString()))
                            dtOkposProd.Rows[i]["MCLS_CD"] = "";
                        if (string.IsNullOrEmpty(dtOkposProd.Rows[i]["SCLS_CD"].ToString()))
                            dtOkposProd.Rows[i]["SCLS_CD"] = "";
                        if (string.IsNullOrEmpty(dtOkposProd.Rows[i]["SVC_GB"].ToString()))
                            dtOkposProd.Rows[i]["SVC_GB"] = "0";
                        if (Util.ToInt(dtOkposProd.Rows[i]["TO_ORD_MIN_QTY"]) == 0)
                            dtOkposProd.Rows[i]["TO_ORD_MIN_QTY"] = 1;
                        if (Util.ToInt(dtOkposProd.Rows[i]["TO_ORD_UNIT_QTY"]) == 0)
                            dtOkposProd.Rows[i]["TO_ORD_UNIT_QTY"] = 1;

                        // Single quotes in the code are doubled for the DataTable filter, so a
                        // code like A'1 is looked up as 'A''1'.
                        DataRow[] drProd = dtProdInfo.Select($"PROD_CD = '{prod_cd.Replace("'", "''")}'");
                        if (drProd != null && drProd.Length > 0)
                        {
                            // For a known product the POS update time wins when present, else the
                            // stored one is kept. The locally held kiosk, remark, quantity and
                            // stock fields are copied over. Stored quantities of 0 still become 1.
                            dtOkposProd.Rows[i]["UPD_DT"] = upd_dt == "" ? Util.ToString(drProd[0]["UPD_DT"]) : upd_dt;
                            dtOkposProd.Rows[i]["KIOSK_IMG_URL"] = Util.ToString(drProd[0]["KIOSK_IMG_URL"]);
                            dtOkposProd.Rows[i]["KIOSK_IMG_FILE_NM"] = Util.ToString(drProd[0]["KIOSK_IMG_FILE_NM"]);
                            dtOkposProd.Rows[i]["PROD_REMARK"] = Util.ToString(drProd[0]["PROD_REMARK"]);
                            dtOkposProd.Rows[i]["TO_ORD_MIN_QTY"] = Util.ToInt(drProd[0]["TO_ORD_MIN_QTY"]) == 0 ? 1 : drProd[0]["TO_ORD_MIN_QTY"];
                            dtOkposProd.Rows[i]["TO_ORD_UNIT_QTY"] = Util.ToInt(drProd[0]["TO_ORD_UNIT_QTY"]) == 0 ? 1 : drProd[0]["TO_ORD_UNIT_QTY"];

                            dtOkposProd.Rows[i]["PLUS_STOCK_MGR_YN"] = Util.ToString(drProd[0]["PLUS_STOCK_MGR_YN"]);
                            dtOkposProd.Rows[i]["STOCK_INIT_QTY"] = Util.ToString(drProd[0]["STOCK_INIT_QTY"]);
                            dtOkposProd.Rows[i]["STOCK_CUR_QTY"] = Util.ToString(drProd[0]["STOCK_CUR_QTY"]);
                        }
                        else
                        {
                            // A new product gets the batch timestamp when the POS sent no update
                            // time, empty kiosk fields, order quantities of 1, PLUS_STOCK_MGR_YN
                            // of N and zero stock.
                            dtOkposProd.Rows[i]["UPD_DT"] = upd_dt == "" ? now : upd_dt;
                            dtOkposProd.Rows[i]["KIOSK_IMG_URL"] = "";
                            dtOkposProd.Rows[i]["KIOSK_IMG_FILE_NM"] = "";
                            dtOkposProd.Rows[i]["PROD_REMARK"] = "";
                            dtOkposProd.Rows[i]["TO_ORD_MIN_QTY"] = 1;
                            dtOkposProd.Rows[i]["TO_ORD_UNIT_QTY"] = 1;
                            dtOkposProd.Rows[i]["PLUS_STOCK_MGR_YN"] = "N"; //추가 수량
                            dtOkposProd.Rows[i]["STOCK_INIT_QTY"] = 0;
                            dtOkposProd.Rows[i]["STOCK_CUR_QTY"] = 0;
                        }


                        // The new row is added first so dt.Rows[i] exists for the assignments that
                        // follow.
                        dt.Rows.Add(dt.NewRow());
                        dt.Rows[i]["PROD_CD"] = prod_cd;
                        dt.Rows[i]["PROD_GB"] = (dtOkposProd.Rows[i]["PROD_GB"] == null) ? "" : dtOkposProd.Rows[i]["PROD_GB"];
                        double dMoney = 0;
                        // An amount that fails to parse is stored as 0 rather than aborting the
                        // sync.
                        double.TryParse(dtOkposProd.Rows[i]["SAL_TOT_AMT"].ToString(), out dMoney);
                        dt.Rows[i]["SAL_TOT_AMT"] = dMoney;
                        dt.Rows[i]["SAL_VAT"] = dtOkposProd.Rows[i]["SAL_VAT"];

                        // The POS type is read again for every row, so TAX_TYPE and SET_GROUP
                        // follow the current setting at that moment.
                        posType = AppConfig.GetPosType();

                        switch (posType)
                        {
                            case PosType.META:
                            default:
                                string tax_sw = Util.ToString(dtOkposProd.Rows[i]["TAX_SW"]);
                                // POS tax switch values map to local tax types: 2 gives 01, 3
                                // gives 03, and 1 or anything else gives 02.
                                switch(tax_sw)
                                {
                                    case "2":
                                        dt.Rows[i]["TAX_TYPE"] = "01";
                                        break;
                                    case "3":
                                        dt.Rows[i]["TAX_TYPE"] = "03";
                                        break;
                                    case "1":
                                    default:
                                        dt.Rows[i]["TAX_TYPE"] = "02";
                                        break;
                                }

                                dt.Rows[i]["TAX_RATE"] = Util.ToInt(dtOkposProd.Rows[i]["VAT_RATE"]);
                                // META needs an exact key match. A product with no entry gets an
                                // empty set group.
                                dt.Rows[i]["SET_GROUP"] = dic.ContainsKey(prod_cd) ? dic[prod_cd].ToString() : "";
                                break;

                            case PosType.OKPOS:
                                // OKPOS matches any key that contains the product code. For code
                                // 10, keys 10 and 110 both match, and the later one in enumeration
                                // overwrites the earlier. Without a match SET_GROUP is not set at
                                // all.
                                foreach (string text in dic.Keys)
                                {
                                    if (text.Contains(prod_cd))
                                        dt.Rows[i]["SET_GROUP"] = dic[text].ToString();
                                }
                                break;
                        }
                        if (dtOkposProd.Columns.Contains("SVC_GB"))
                        {
                            dt.Rows[i]["SVC_GB"] = dtOkposProd.Rows[i]["SVC_GB"];
                        }
                        else
                        {
                            dt.Rows[i]["SVC_GB"] = "0";
                        }
                    }

                    // These columns have been copied into dt and are dropped before SCD_PRODM_T is
                    // saved.
                    if (dtOkposProd.Columns["PROD_GB"] != null) dtOkposProd.Columns.Remove("PROD_GB");
                    if (dtOkposProd.Columns["SAL_TOT_AMT"] != null) dtOkposProd.Columns.Remove("SAL_TOT_AMT");
                    if (dtOkposProd.Columns["SAL_VAT"] != null) dtOkposProd.Columns.Remove("SAL_VAT");
                    if (dtOkposProd.Columns["SVC_GB"] != null) dtOkposProd.Columns.Remove("SVC_GB");

                    // DeleteAndInsert replaces the stored rows with this batch. A failure is only
                    // logged, and the TBO_PRODM_T steps still run.
                    if (DbManager.Instance.SetDataTable("SCD_PRODM_T", dtOkposProd, out errMsg, SetDataTableModes.DeleteAndInsert) == true)
                    {
                        LogManager.Instance.Write("상품 정보 DB 저장: " + dtOkposProd.Rows.Count.ToString() + "건", TAG);
                    }
                    else
                    {
                        LogManager.Instance.Write("상품 정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    }

                    //상품 추가정보는 DB 초기화 후 로딩
                    if (DbManager.Instance.DeleteOnlyProdInfo() == false)
                    {
                        LogManager.Instance.Write("상품 정보 DB 삭제 오류!!: ", LogLevel.Error, TAG);
                        return;
                    }

                    // dt holds one row per product in dtOkposProd order and is written only after
                    // the clear above succeeded. A failed insert is logged and leaves TBO_PRODM_T
                    // empty.
                    if (DbManager.Instance.SetDataTable("TBO_PRODM_T", dt, out errMsg, SetDataTableModes.Insert) == false)
                    {
                        LogManager.Instance.Write("상품 추가정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception is written to the log file. Writes that completed before it stay
                // in place.
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
                return;
            }
            finally
            {
                // The counters are reset on every exit, including the early returns, so the next
                // sync starts its paging from page 1 of 1.
                AppConfig.currentPageCount = 1;
                AppConfig.TotalPageCount = 1;
            }
        }
    }
}

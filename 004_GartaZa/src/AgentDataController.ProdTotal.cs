/*
 * Builds the menu response for a tablet (work code N191): large classes, their medium classes, and
 * the products under each, plus the set-item list, with names swapped for multilingual text of the
 * requested nation. The result is cached per nation code, so only the first request for a nation
 * runs the queries. All multilingual rows are loaded once into a DataTable, and every later name
 * lookup filters that table in memory. The flat product rows are turned into JSON, nested into the
 * class tree, then round-tripped through ProdTotalData_Res for the time-sale and visibility pass.
 * A second method returns the raw multilingual name list for a nation, or for all nations.
 */
using Nice.Com;
using GartaZa.data.model.FromTablet;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// Returns the cached response for NATION_CD when one exists and clears isLog; otherwise
        /// builds it. Database failures return resJson with EN101 and cache nothing, so the next
        /// request tries again. An exception is only logged, and the model p is returned as it
        /// stood. Only a build that reaches the end is added to _prodTotalDic.
        /// </summary>
        private JObject CreateProdTotalData(string data, ref bool isLog)
        {
            // The cache check and the later Add both happen under this lock. A second request for
            // the same nation waits here and then takes the cached entry instead of building
            // again.
            lock (_prodSyncObj)
            {   
                string nationCd = DataProvider.GetValue(data, "NATION_CD");

                if (_prodTotalDic.ContainsKey(nationCd))
                {
                    isLog = false;
                    // A cache hit skips every query below. Changes to the tables are not seen for
                    // that nation until its entry leaves _prodTotalDic.
                    return _prodTotalDic[nationCd];
                }

                // The build runs with _prodSyncObj held and then g_prodSyncObj taken, always in
                // that order here.
                lock (g_prodSyncObj)
                {
                    JObject resJson = new JObject();
                    data.model.FromTablet.ProdTotalData_Res p = new data.model.FromTablet.ProdTotalData_Res();

                    // ERROR_CD and ERROR_MSG start as success and are overwritten only on the
                    // early-return database failures below.
                    resJson.Add("VERSION", "0010");
                    resJson.Add("WORK_CD", "N191");
                    resJson.Add("ERROR_CD", "E0000");
                    resJson.Add("ERROR_MSG", "");

                    try
                    {
                        DataTable dtMultiLang;

                        string sErrMsg = "";
                        // Doubling single quotes keeps the nation code inside the SQL string
                        // literal. A null code becomes an empty string, which matches no
                        // NATION_CD.
                        string safeNationCd = (nationCd ?? "").Replace("'", "''");
                        // Loads every in-use multilingual row for the nation once. A NULL USE_YN
                        // counts as in use. Each later Select reads this table by TO_CLS_CD and
                        // TO_CLS_DTL_CD.
                        if (DbManager.Instance.GetDataTable("SCD_TOMLD_T", out dtMultiLang, out sErrMsg, "NATION_CD = '" + safeNationCd + "' AND COALESCE(USE_YN, 'Y') != 'N'", "") == false)
                        {
                            resJson["ERROR_CD"] = "EN101";
                            resJson["ERROR_MSG"] = sErrMsg;
                            return resJson;
                        }

                        // string.Format has no arguments here, so the literal passes through
                        // unchanged.
                        string strQuery = string.Format(
                            @"SELECT     * 
                                                    FROM       SCD_TCLSL_T 
                                                    WHERE      USE_YN = 'Y'
                                                    ORDER BY   INDEX_NO ASC");

                        DataTable dtTableLArr;
                        // Large classes come in INDEX_NO order, and that order carries into
                        // TU_LCLS_LIST.
                        if (DbManager.Instance.GetDataTable("", out dtTableLArr, out sErrMsg, "", "", strQuery) == false)
                        {
                            resJson["ERROR_CD"] = "EN101";
                            resJson["ERROR_MSG"] = sErrMsg;
                            return resJson;
                        }
                        // DataColumnCollection.Remove throws when a column is absent. The query
                        // must therefore return all six columns, or the catch below ends the
                        // build.
                        dtTableLArr.Columns.Remove("SHOP_CD");
                        dtTableLArr.Columns.Remove("INS_FG");
                        dtTableLArr.Columns.Remove("INS_DT");
                        dtTableLArr.Columns.Remove("INS_ID");
                        dtTableLArr.Columns.Remove("UPD_DT");
                        dtTableLArr.Columns.Remove("UPD_ID");

                        // Each large-class row whose TU_LCLS_CD has a TO_CLS_CD '96' row gets that
                        // row's converted name. When several rows match, the first one is used.
                        // Without a match, the database name stays.
                        for (int i = 0; i < dtTableLArr.Rows.Count; i++)
                        {
                            string lclscd = Nice.Com.Util.ToString(dtTableLArr.Rows[i]["TU_LCLS_CD"]);
                            DataRow[] currentRows = dtMultiLang.Select("TO_CLS_CD = '96' AND TO_CLS_DTL_CD = '" + lclscd + "'");
                            if (currentRows != null && currentRows.Length > 0)
                            {
                                string lclsNm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                dtTableLArr.Rows[i]["TU_LCLS_NM"] = lclsNm;
                            }
                        }

                        strQuery = string.Format(
                            @"SELECT     * 
                                              FROM       SCD_TCLSM_T 
                                              WHERE      USE_YN = 'Y'
                                              ORDER BY   TU_LCLS_CD ASC, INDEX_NO ASC");

                        DataTable dtTableMArr;
                        // Medium classes are sorted by large class and then INDEX_NO. The tree
                        // step below keeps this order inside each large class.
                        if (DbManager.Instance.GetDataTable("", out dtTableMArr, out sErrMsg, "", "", strQuery) == false)
                        {
                            resJson["ERROR_CD"] = "EN101";
                            resJson["ERROR_MSG"] = sErrMsg;
                            return resJson;
                        }
                        dtTableMArr.Columns.Remove("SHOP_CD");
                        dtTableMArr.Columns.Remove("INS_FG");
                        dtTableMArr.Columns.Remove("INS_DT");
                        dtTableMArr.Columns.Remove("INS_ID");
                        dtTableMArr.Columns.Remove("UPD_DT");
                        dtTableMArr.Columns.Remove("UPD_ID");

                        // The '97' lookup uses only TU_MCLS_CD. Two medium classes with the same
                        // code under different large classes get the same translated name.
                        for (int i = 0; i < dtTableMArr.Rows.Count; i++)
                        {
                            string mclsCd = Nice.Com.Util.ToString(dtTableMArr.Rows[i]["TU_MCLS_CD"]);
                            DataRow[] currentRows = dtMultiLang.Select("TO_CLS_CD = '97' AND TO_CLS_DTL_CD = '" + mclsCd + "'");
                            if (currentRows != null && currentRows.Length > 0)
                            {
                                string mclsNm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                dtTableMArr.Rows[i]["TU_MCLS_NM"] = mclsNm;
                            }
                        }

                        // Each row is one key slot (A) with its product. The CASE chains let a 'Y'
                        // in the product master decide SOLD_OUT_YN and HIDE_YN, falling back to
                        // the per-product tables and then to 'N'. The WHERE keeps in-use slots
                        // whose product is in use, plus the placeholder product
                        // TABLE_ORDER_BLANK_PROD_X. CUR_QTY_DISP_YN has the same value on every
                        // row. The ORDER BY sets the order of each TU_KEY_LIST.
                        strQuery = @"
                               SELECT
                                 A.TU_LCLS_CD, 
                                 A.TU_MCLS_CD, 
                                 A.TU_KEY_CD,
                                 A.PROD_CD, 
                                 COALESCE(B.PROD_NM, '') AS PROD_NM, 
                                 COALESCE(C.PROD_GB, '') AS PROD_GB,
                                 CASE 
                                 	WHEN I.PROD_KIND_CD IS NULL AND H.TK_PROD_CD IS NOT NULL THEN '4' -- 4:이용권상품
                                 	WHEN I.PROD_KIND_CD IS NULL THEN '0'                              -- 0:일반상품
                                 	ELSE I.PROD_KIND_CD                                               -- 1:하위상품, 2:주문불가상품, 3:필수주문상품
                                 END AS PROD_KIND_CD,
                                 COALESCE (H.TK_CD, I.TK_CD) AS TK_CD,
                                 H.TK_TIME AS TK_TIME,
                                 H.CHK_GST_YN AS CHK_GST_YN,
                                 H.OVER_TIME_FG AS OVER_TIME_FG,
                                 COALESCE (A.INDEX_NO, 0) AS INDEX_NO, 
                                 COALESCE(C.SAL_TOT_AMT, 0) AS SALE_UPRC, 
                                 COALESCE(NULL, '0') AS DC_PROC_TYPE_CD, 
                                 COALESCE(NULL, 0) AS DC_RATE, 
                                 COALESCE(NULL, 0) AS DC_AMT,
                                 COALESCE(C.SAL_VAT, 0) AS SALE_VAT,
                                 COALESCE(C.TAX_TYPE, '01') AS TAX_TYPE,
                                 COALESCE(C.TAX_RATE, 10) AS TAX_RATE,
                                 COALESCE(B.KIOSK_IMG_URL, '') AS KIOSK_IMG_URL, 
                                 COALESCE(B.KIOSK_IMG_FILE_NM, '') AS KIOSK_IMG_FILE_NM, 
                                 COALESCE(B.PROD_REMARK, '') AS PROD_REMARK, 
                                 COALESCE(B.TO_ORD_MIN_QTY, 1) AS TO_ORD_MIN_QTY,
                                 COALESCE(B.TO_ORD_UNIT_QTY, 1) AS TO_ORD_UNIT_QTY,
                                 CASE 
                                     WHEN B.SOLD_OUT_YN = 'Y' THEN B.SOLD_OUT_YN
                                     ELSE COALESCE(D.SOLD_OUT_YN, 'N')
                                 END AS SOLD_OUT_YN,
                                 CASE 
                                     WHEN B.HIDE_YN = 'Y' THEN B.HIDE_YN 
                                     ELSE COALESCE(D.HIDE_YN, 'N')
                                 END AS HIDE_YN,
                                 COALESCE(A.UPD_DT, '') AS UPD_DT, 
                                 A.USE_YN, 
                                 C.SET_GROUP, 
                                 COALESCE(C.SVC_GB, '') AS SVC_GB,
                                 COALESCE(E.GUIDE_MSG_YN, 'N') AS GUIDE_MSG_YN,
                                 COALESCE (B.PLUS_STOCK_MGR_YN, 'N') AS PLUS_STOCK_MGR_YN,
                                 COALESCE (B.STOCK_INIT_QTY, 0) AS STOCK_INIT_QTY,
                                 COALESCE (B.STOCK_CUR_QTY, 0) AS STOCK_CUR_QTY,
                                 CASE
                                    WHEN EXISTS (SELECT 1 FROM TBO_STOCK_T WHERE ENV_SET_CD = 'CUR_QTY_DISP_YN' AND ENV_SET_VAL = 'Y') THEN 'Y'
                                    ELSE 'N'
                                 END AS CUR_QTY_DISP_YN
                             FROM 
                                 SCD_TOKEY_T   A LEFT JOIN
                                 SCD_PRODM_T   B ON  A.PROD_CD = B.PROD_CD AND 
                                                     B.USE_YN = 'Y' LEFT OUTER JOIN 
                                 TBO_PRODM_T   C ON  A.PROD_CD = C.PROD_CD LEFT OUTER JOIN
                                 TBO_SOLDOUT_T D ON  A.PROD_CD = D.PROD_CD LEFT OUTER JOIN
                                 TBO_GUIDEMSG_T E ON  A.PROD_CD = E.PROD_CD LEFT OUTER JOIN
                                 SCD_TKHDR_T H ON B.PROD_CD = H.TK_PROD_CD AND H.USE_YN = 'Y' LEFT OUTER JOIN
                                 SCD_TKDTL_T I ON B.PROD_CD = I.PROD_CD AND I.USE_YN = 'Y' RIGHT JOIN
                                 SCD_TCLSL_T F ON A.TU_LCLS_CD = F.TU_LCLS_CD AND F.USE_YN = 'Y' RIGHT JOIN
                                 SCD_TCLSM_T G ON A.TU_LCLS_CD = G.TU_LCLS_CD AND A.TU_MCLS_CD = G.TU_MCLS_CD AND G.USE_YN = 'Y'
                             WHERE (A.USE_YN = 'Y' AND B.USE_YN = 'Y') OR (A.USE_YN = 'Y' AND A.PROD_CD = 'TABLE_ORDER_BLANK_PROD_X')
                             ORDER BY 
                                 A.TU_LCLS_CD ASC, A.TU_MCLS_CD ASC, A.INDEX_NO ASC";

                        DataTable dtTableArr;
                        if (DbManager.Instance.GetDataTable("", out dtTableArr, out sErrMsg, "", "", strQuery) == false)
                        {
                            resJson["ERROR_CD"] = "EN101";
                            resJson["ERROR_MSG"] = sErrMsg;
                            return resJson;
                        }

                        // The local IP is read once and used for every image URL in the loop
                        // below.
                        string sIP = Nice.Com.Util.GetLocalIPAddress();

                        for (int i = 0; i < dtTableArr.Rows.Count; i++)
                        {
                            string tclscd = Nice.Com.Util.ToString(dtTableArr.Rows[i]["PROD_CD"]);

                            string ProdNm = Nice.Com.Util.ToString(dtTableArr.Rows[i]["PROD_NM"]);
                            // A real product with no name had no matching in-use master row, so it
                            // is marked unused. This check runs before the translation below, so a
                            // translated name does not bring the row back.
                            if (tclscd != "TABLE_ORDER_BLANK_PROD_X" && string.IsNullOrEmpty(ProdNm))
                            {
                                dtTableArr.Rows[i]["USE_YN"] = 'N';
                            }

                            DataRow[] currentRows;
                            // TO_CLS_CD '98' holds product names and '99' holds remarks, both
                            // keyed by PROD_CD. A missing entry leaves the database text in place.
                            currentRows = dtMultiLang.Select("TO_CLS_CD = '98' AND TO_CLS_DTL_CD = '" + tclscd + "'");
                            if (currentRows != null && currentRows.Length > 0)
                            {
                                string tclsNm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                dtTableArr.Rows[i]["PROD_NM"] = tclsNm;
                            }

                            currentRows = dtMultiLang.Select("TO_CLS_CD = '99' AND TO_CLS_DTL_CD = '" + tclscd + "'");
                            if (currentRows != null && currentRows.Length > 0)
                            {
                                string tclsRemark = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                dtTableArr.Rows[i]["PROD_REMARK"] = tclsRemark;
                            }

                            if (dtTableArr.Columns.Contains("SET_GROUP"))
                            {
                                String sds_cd = "";
                                String sda_cd = "";
                                String group_cd = "";
                                // SET_GROUP holds a JSON array of group entries. Their names are
                                // filled in place on the parsed tokens and then written back to
                                // the row.
                                JArray infoArr = Util.JsonParseArray(dtTableArr.Rows[i]["SET_GROUP"].ToString());
                                var posType = AppConfig.GetPosType();
                                switch (posType)
                                {
                                    // META entries are looked up by GROUP_NO under '93'. OKPOS
                                    // entries use SDS_CLS_CD under '93', or SDA_CLS_CD under '92'
                                    // when SDS_CLS_CD is empty. Any other POS type leaves the
                                    // array as parsed.
                                    case PosType.META:
                                        foreach (JToken token in infoArr)
                                        {
                                            group_cd = Util.ToString(token["GROUP_NO"]);
                                            if (!string.IsNullOrEmpty(group_cd))
                                            {
                                                currentRows = dtMultiLang.Select("TO_CLS_CD = '93' AND TO_CLS_DTL_CD = '" + group_cd + "'");
                                                if (currentRows != null && currentRows.Length > 0)
                                                {
                                                    string group_nm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                                    token["GROUP_NM"] = group_nm;
                                                }
                                            }
                                        }
                                        break;
                                    case PosType.OKPOS:
                                        foreach (JToken token in infoArr)
                                        {
                                            sds_cd = Util.ToString(token["SDS_CLS_CD"]);
                                            if (!string.IsNullOrEmpty(sds_cd))
                                            {
                                                currentRows = dtMultiLang.Select("TO_CLS_CD = '93' AND TO_CLS_DTL_CD = '" + sds_cd + "'");
                                                if (currentRows != null && currentRows.Length > 0)
                                                {
                                                    string sds_nm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                                    token["GROUP_NM"] = sds_nm;
                                                }
                                            }
                                            else
                                            {
                                                sda_cd = Util.ToString(token["SDA_CLS_CD"]);
                                                if (!string.IsNullOrEmpty(sda_cd))
                                                {
                                                    currentRows = dtMultiLang.Select("TO_CLS_CD = '92' AND TO_CLS_DTL_CD = '" + sda_cd + "'");
                                                    if (currentRows != null && currentRows.Length > 0)
                                                    {
                                                        string sda_nm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                                        token["GROUP_NM"] = sda_nm;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                                dtTableArr.Rows[i]["SET_GROUP"] = infoArr;
                            }
                            string strFileName = Nice.Com.Util.ToString(dtTableArr.Rows[i]["KIOSK_IMG_FILE_NM"]);
                            if (strFileName != "")
                            {
                                string imgUrl = string.Format("http://{0}:{1}/{2}", sIP, AppConfig.Network.AgentImagePort, strFileName);
                                dtTableArr.Rows[i]["KIOSK_IMG_URL"] = imgUrl;
                            }
                        }
                        List<JArray> setGroupArr = new List<JArray>();
                        for (int i = 0; i < dtTableArr.Rows.Count; i++)
                        {
                            setGroupArr.Add(Util.JsonParseArray(Util.ToString(dtTableArr.Rows[i]["SET_GROUP"])));
                            // The placeholder product gets fixed neutral values: empty name, zero
                            // price and VAT, default tax type and rate, and minimum and unit
                            // quantities of 1.
                            if (Util.ToString(dtTableArr.Rows[i]["PROD_CD"]) == "TABLE_ORDER_BLANK_PROD_X")
                            {
                                dtTableArr.Rows[i]["PROD_NM"] = "";
                                dtTableArr.Rows[i]["PROD_GB"] = "00";
                                dtTableArr.Rows[i]["SALE_UPRC"] = 0;
                                dtTableArr.Rows[i]["SALE_VAT"] = 0;
                                dtTableArr.Rows[i]["TAX_TYPE"] = "01";
                                dtTableArr.Rows[i]["TAX_RATE"] = 10;
                                dtTableArr.Rows[i]["KIOSK_IMG_URL"] = 0;
                                dtTableArr.Rows[i]["KIOSK_IMG_FILE_NM"] = 0;
                                dtTableArr.Rows[i]["PROD_REMARK"] = 0;
                                dtTableArr.Rows[i]["SVC_GB"] = 0;
                                dtTableArr.Rows[i]["TO_ORD_MIN_QTY"] = 1;
                                dtTableArr.Rows[i]["TO_ORD_UNIT_QTY"] = 1;
                            }
                        }


                        // SET_GROUP is dropped before conversion because the arrays travel
                        // separately in setGroupArr.
                        dtTableArr.Columns.Remove("SET_GROUP");
                        JArray jsonArr = Nice.Com.Util.DataTableToJarray(dtTableArr);

                        // Lists each product's in-use option rows. Only TO_CLS_CD values
                        // registered as COM_CD under COM_CD_FG '910' in SCD_CODEM_T are included.
                        strQuery = @"SELECT A.PROD_CD, A.TO_CLS_CD, A.TO_CLS_DTL_CD, B.TO_CLS_DTL_NM, B.ATTR1, B.ATTR2, A.USE_YN                       
                                FROM SCD_TOPRD_T A
                                INNER JOIN SCD_TCLSD_T B 
                                    ON A.TO_CLS_CD = B.TO_CLS_CD
                                    AND A.TO_CLS_DTL_CD = B.TO_CLS_DTL_CD
                                    AND A.USE_YN = 'Y' AND B.USE_YN = 'Y'
                                INNER JOIN SCD_CODEM_T C 
                                    ON COM_CD_FG = '910'
                                    AND A.TO_CLS_CD = C.COM_CD 
                                    AND C.USE_YN = 'Y'";
                        DataTable dtTableProd;
                        if (DbManager.Instance.GetDataTable("", out dtTableProd, out sErrMsg, "", "", strQuery) == false)
                        {
                            resJson["ERROR_CD"] = "EN101";
                            resJson["ERROR_MSG"] = sErrMsg;
                            return resJson;
                        }
                        // Every product is compared with every option row, so the cost grows with
                        // products times option rows. Each match appends one item and increments
                        // TO_CLS_CNT. A product with no options keeps 0 and an empty list.
                        for (int i = 0; i < jsonArr.Count; i++)
                        {
                            jsonArr[i]["SETGRP_CNT"] = setGroupArr[i].Count;
                            jsonArr[i]["SETGRP_INFO"] = setGroupArr[i];

                            /* TO_CLS 정보 테이블에서 가져옴 */
                            jsonArr[i]["TO_CLS_CNT"] = 0;
                            jsonArr[i]["TO_CLS_LIST"] = new JArray();
                            for (int j = 0; j < dtTableProd.Rows.Count; j++)
                            {
                                if (Util.ToString(jsonArr[i]["PROD_CD"]) == Util.ToString(dtTableProd.Rows[j]["PROD_CD"]))
                                {
                                    JObject TO_CLS_ITEM = new JObject();
                                    DataRow[] currentRows1 = dtMultiLang.Select("TO_CLS_CD = '01' AND TO_CLS_DTL_CD = '" + Util.ToString(dtTableProd.Rows[j]["TO_CLS_DTL_CD"]) + "'");

                                    TO_CLS_ITEM["TO_CLS_CD"] = Util.ToString(dtTableProd.Rows[j]["TO_CLS_CD"]);
                                    TO_CLS_ITEM["TO_CLS_DTL_CD"] = Util.ToString(dtTableProd.Rows[j]["TO_CLS_DTL_CD"]);
                                    // The option name comes from a '01' multilingual row for the
                                    // detail code when one exists; otherwise the database
                                    // TO_CLS_DTL_NM is used.
                                    TO_CLS_ITEM["TO_CLS_DTL_NM"] = currentRows1 != null && currentRows1.Length > 0 ? AppUtil.ConvertMultiLanguage(currentRows1[0]["MULTILANG_NM_UNICODE"]) : Util.ToString(dtTableProd.Rows[j]["TO_CLS_DTL_NM"]);
                                    TO_CLS_ITEM["ATTR1"] = Util.ToString(dtTableProd.Rows[j]["ATTR1"]);
                                    TO_CLS_ITEM["ATTR2"] = Util.ToString(dtTableProd.Rows[j]["ATTR2"]);
                                    TO_CLS_ITEM["USE_YN"] = Util.ToString(dtTableProd.Rows[j]["USE_YN"]);
                                    jsonArr[i]["TO_CLS_CNT"] = Util.ToInt(jsonArr[i]["TO_CLS_CNT"]) + 1;
                                    (jsonArr[i]["TO_CLS_LIST"] as JArray).Add(TO_CLS_ITEM);
                                }
                            }
                        }

                        // jArrMeta becomes the top level of the tree. Each large class collects
                        // its medium classes, and each medium class collects its products from
                        // jsonArr.
                        JArray jArrMeta = Util.DataTableToJarray(dtTableLArr);
                        JArray jArrClasss = Util.DataTableToJarray(dtTableMArr);
                        for (int i = 0; i < jArrMeta.Count; i++)
                        {
                            string tclscd = Util.ToString(jArrMeta[i]["TU_LCLS_CD"]);
                            jArrMeta[i]["TU_MCLS_CNT"] = 0;
                            jArrMeta[i]["TU_MCLS_LIST"] = new JArray();

                            // nodecds is a set of every medium-class code across all large
                            // classes. nodeclist collects, without repeats, the products of this
                            // large class whose medium code matches no medium class.
                            Dictionary<JToken, string> nodeclist = new Dictionary<JToken, string>();
                            Dictionary<string, string> nodecds = new Dictionary<string, string>();

                            for (int j = 0; j < jArrClasss.Count; j++)
                            {
                                string TU_MCLS_CD = Util.ToString(jArrClasss[j]["TU_MCLS_CD"]);
                                if (!nodecds.ContainsKey(TU_MCLS_CD))
                                {
                                    nodecds.Add(TU_MCLS_CD, "");
                                }
                            }

                            for (int j = 0; j < jArrClasss.Count; j++)
                            {
                                if (Util.ToString(jArrClasss[j]["TU_LCLS_CD"]) == tclscd)
                                {
                                    string mclscd = Util.ToString(jArrClasss[j]["TU_MCLS_CD"]);
                                    // INDEX_NO is renumbered from 1 by position in TU_MCLS_LIST.
                                    // It is set before the inclusion check below, so a class that
                                    // is then left out still carries a number.
                                    jArrClasss[j]["INDEX_NO"] = (jArrMeta[i]["TU_MCLS_LIST"] as JArray).Count + 1;
                                    jArrClasss[j]["TU_KEY_CNT"] = 0;
                                    jArrClasss[j]["TU_KEY_LIST"] = new JArray();

                                    foreach (JToken jArrT in jsonArr)
                                    {
                                        // Products are matched by both large and medium code. A
                                        // product whose medium code exists nowhere gets TU_MCLS_CD
                                        // blanked and goes to the orphan set. Orphans are only
                                        // gathered while some medium class of this large class is
                                        // being scanned.
                                        if (Util.ToString(jArrT["TU_LCLS_CD"]) == tclscd && Util.ToString(jArrT["TU_MCLS_CD"]) == mclscd)
                                        {
                                            jArrClasss[j]["TU_KEY_CNT"] = Util.ToInt(jArrClasss[j]["TU_KEY_CNT"]) + 1;
                                            (jArrClasss[j]["TU_KEY_LIST"] as JArray).Add(jArrT);
                                        }
                                        else if (Util.ToString(jArrT["TU_LCLS_CD"]) == tclscd && !nodecds.ContainsKey(Util.ToString(jArrT["TU_MCLS_CD"])))
                                        {
                                            jArrT["TU_MCLS_CD"] = "";
                                            // The same orphan is seen again for each medium class
                                            // of this large class. After blanking, its code is ""
                                            // and still unknown, so ContainsKey keeps one copy.
                                            if (!nodeclist.ContainsKey(jArrT))
                                            {
                                                nodeclist.Add(jArrT, "");
                                            }
                                        }
                                    }
                                    // A medium class joins the list only if it has products or is
                                    // the placeholder class TABLE_ORDER_BLANK_CLS_NM_X. Empty
                                    // ordinary classes are left out of the tree.
                                    if (Util.ToInt(jArrClasss[j]["TU_KEY_CNT"]) > 0 || Util.ToString(jArrClasss[j]["TU_MCLS_NM"]) == "TABLE_ORDER_BLANK_CLS_NM_X")
                                    {
                                        jArrMeta[i]["TU_MCLS_CNT"] = Util.ToInt(jArrMeta[i]["TU_MCLS_CNT"]) + 1;
                                        (jArrMeta[i]["TU_MCLS_LIST"] as JArray).Add(jArrClasss[j]);
                                    }
                                }
                            }

                            // Orphan products are grouped under an extra medium class with empty
                            // code and name. It is added last, so its INDEX_NO is one more than
                            // the list size.
                            if (nodeclist.Keys.Count > 0)
                            {
                                JObject nodeClsItem = new JObject();
                                nodeClsItem["TU_MCLS_CD"] = "";
                                nodeClsItem["TU_MCLS_NM"] = "";
                                nodeClsItem["TU_LCLS_CD"] = tclscd;
                                nodeClsItem["INDEX_NO"] = (jArrMeta[i]["TU_MCLS_LIST"] as JArray).Count + 1;
                                var posType = AppConfig.GetPosType();
                                if (posType.Equals(PosType.OKPOS))
                                {
                                    nodeClsItem["USE_YN"] = "N";
                                }
                                else
                                {
                                    nodeClsItem["USE_YN"] = "Y";
                                }

                                nodeClsItem["USE_YN"] = "N";

                                // The count starts at 0 and goes up by one per orphan, so
                                // TU_KEY_CNT ends equal to the number of orphans in TU_KEY_LIST.
                                nodeClsItem["TU_KEY_CNT"] = 0;
                                nodeClsItem["TU_KEY_LIST"] = new JArray();

                                foreach (JToken nodeCls in nodeclist.Keys)
                                {
                                    nodeClsItem["TU_KEY_CNT"] = Util.ToInt(nodeClsItem["TU_KEY_CNT"]) + 1;
                                    (nodeClsItem["TU_KEY_LIST"] as JArray).Add(nodeCls);
                                }
                                jArrMeta[i]["TU_MCLS_CNT"] = Util.ToInt(jArrMeta[i]["TU_MCLS_CNT"]) + 1;
                                (jArrMeta[i]["TU_MCLS_LIST"] as JArray).Add(nodeClsItem);
                            }
                        }

                        for (int i = jArrMeta.Count - 1; i >= 0; i--)
                        {
                            if (Util.ToInt(jArrMeta[i]["TU_MCLS_CNT"]) < 0 && Util.ToString(jArrMeta[i]["TU_MCLS_NM"]) != "TABLE_ORDER_BLANK_CLS_NM_X")
                            {
                                jArrMeta.RemoveAt(i);
                            }
                        }

                        // TU_LCLS_CNT is taken after the tree is built, so it matches the list
                        // actually sent.
                        resJson["TU_LCLS_CNT"] = jArrMeta.Count;
                        resJson["TU_LCLS_LIST"] = jArrMeta;

                        // The set-item query and its name rules differ by POS type. Any type other
                        // than META and OKPOS adds no SETITEM fields.
                        if (PosType.META == AppConfig.GetPosType())
                        {
                            // META set items read their product data by joining PROD_CD directly.
                            // GROUP_NO, QTY and SEQ are renamed columns of SCD_SDSCD_T.
                            strQuery = @"
                                  SELECT
	                                    A.SDS_CLS_CD AS GROUP_NO,
	                                    A.SDS_PROD_UPRC AS QTY,
	                                    A.SDS_ORDER_SEQ AS SEQ,
	                                    A.USE_YN,
	                                    A.PROD_CD,
	                                    COALESCE (B.PROD_NM, '') AS PROD_NM,
	                                    COALESCE(C.PROD_GB, '') AS PROD_GB,
	                                    COALESCE(C.SAL_TOT_AMT, 0) AS SALE_UPRC,
	                                    COALESCE(C.SAL_VAT, 0) AS SALE_VAT,
                                        COALESCE(C.TAX_TYPE , '01') AS TAX_TYPE,
	                                    COALESCE(C.TAX_RATE , 10) AS TAX_RATE,
                                        COALESCE(C.SVC_GB, '') AS SVC_GB,
                                        CASE 
                                                WHEN B.SOLD_OUT_YN = 'Y' THEN
                                                    B.SOLD_OUT_YN
                                                ELSE
                                                    COALESCE(D.SOLD_OUT_YN, 'N')
                                            END AS SOLD_OUT_YN,
                                        CASE 
                                            WHEN B.HIDE_YN = 'Y' Then
                                                 B.HIDE_YN 
                                            ELSE
                                                 COALESCE(D.HIDE_YN , 'N')
                                        END AS HIDE_YN,
                                        COALESCE(E.GUIDE_MSG_YN, 'N') AS GUIDE_MSG_YN
                                    FROM SCD_SDSCD_T A
                                    LEFT OUTER JOIN SCD_PRODM_T B ON A.PROD_CD = B.PROD_CD
                                    LEFT OUTER JOIN TBO_PRODM_T C ON A.PROD_CD = C.PROD_CD
                                    LEFT OUTER JOIN TBO_SOLDOUT_T D ON A.PROD_CD = D.PROD_CD
                                    LEFT OUTER JOIN TBO_GUIDEMSG_T E ON A.PROD_CD = E.PROD_CD
                                    ORDER BY GROUP_NO ASC, SEQ ASC
                            ";
                            DataTable dtSdsCdArr;
                            if (DbManager.Instance.GetDataTable("", out dtSdsCdArr, out sErrMsg, "", "", strQuery) == false)
                            {
                                resJson["ERROR_CD"] = "EN101";
                                resJson["ERROR_MSG"] = sErrMsg;
                                return resJson;
                            }
                            // This uses the same name rule as the main product loop: unnamed real
                            // products are marked unused, then '98' names replace database names.
                            for (int i = 0; i < dtSdsCdArr.Rows.Count; i++)
                            {
                                string prodcd = Nice.Com.Util.ToString(dtSdsCdArr.Rows[i]["PROD_CD"]);

                                string ProdNm = Nice.Com.Util.ToString(dtSdsCdArr.Rows[i]["PROD_NM"]);
                                if (prodcd != "TABLE_ORDER_BLANK_PROD_X" && string.IsNullOrEmpty(ProdNm))
                                {
                                    dtSdsCdArr.Rows[i]["USE_YN"] = 'N';
                                }

                                DataRow[] currentRows;
                                currentRows = dtMultiLang.Select("TO_CLS_CD = '98' AND TO_CLS_DTL_CD = '" + prodcd + "'");
                                if (currentRows != null && currentRows.Length > 0)
                                {
                                    string prodNm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                    dtSdsCdArr.Rows[i]["PROD_NM"] = prodNm;
                                }
                            }
                            resJson["SETITEM_CNT"] = dtSdsCdArr.Rows.Count;
                            resJson["SETITEM_INFO"] = Nice.Com.Util.DataTableToJarray(dtSdsCdArr);
                        }
                        else if (PosType.OKPOS == AppConfig.GetPosType())
                        {
                            // OKPOS codes look like SDS<code>%<rest>. The SUBSTRING takes the text
                            // from position 4 up to the '%'. For "SDS1234%5", INSTR gives 8, the
                            // length is 8-4=4, and the result is "1234", which joins the product
                            // tables.
                            strQuery = @"
                                    SELECT
	                                    A.SDS_CLS_CD AS GROUP_NO,
	                                    A.SDS_PROD_UPRC AS QTY,
	                                    A.SDS_ORDER_SEQ AS SEQ,
	                                    A.USE_YN,
	                                    A.PROD_CD AS PROD_CD,
	                                    A.SDS_NM as PROD_NM,
	                                    IFNULL(C.PROD_GB, '00') as PROD_GB,
	                                    IFNULL(C.SDS_PROD_UPRC, 0) AS SALE_UPRC,
                                        IFNULL(C.SDS_PROD_UPRC, 0) AS DCM_UPRC,
	                                    IFNULL(NULL, 0) AS DC_UPRC,
	                                    IFNULL(C.SDS_PROD_VAT, 0) AS SALE_VAT,
                                        IFNULL(C.TAX_TYPE , '01') AS TAX_TYPE,
	                                    IFNULL(C.TAX_RATE , 10) AS TAX_RATE,
                                        IFNULL(C.SVC_GB, '0') AS SVC_GB,
                                        CASE 
                                                WHEN B.SOLD_OUT_YN = 'Y' THEN
                                                    B.SOLD_OUT_YN
                                                ELSE
                                                    COALESCE(D.SOLD_OUT_YN, 'N')
                                            END AS SOLD_OUT_YN,
                                        CASE 
                                                WHEN B.HIDE_YN = 'Y' THEN
                                                    B.HIDE_YN
                                                ELSE
                                                    COALESCE(D.HIDE_YN, 'N')
                                            END AS HIDE_YN,
                                        IFNULL(E.GUIDE_MSG_YN, 'N') AS GUIDE_MSG_YN
                                    FROM SCD_SDSCD_T A
                                    LEFT OUTER JOIN SCD_PRODM_T B ON SUBSTRING(A.PROD_CD, 4, INSTR(A.PROD_CD, '%') - 4) = B.PROD_CD
                                    LEFT OUTER JOIN TBO_PRODM_T C ON (SUBSTRING(A.PROD_CD, 4, INSTR(A.PROD_CD, '%') - 4) = C.PROD_CD AND a.SDS_PROD_UPRC = c.SDS_PROD_UPRC)
	                                    OR A.PROD_CD = C.PROD_CD
	                                LEFT OUTER JOIN TBO_SOLDOUT_T D ON SUBSTRING(A.PROD_CD, 4, INSTR(A.PROD_CD, '%') - 4) = D.PROD_CD
                                    LEFT OUTER JOIN TBO_GUIDEMSG_T E ON SUBSTRING(A.PROD_CD, 4, INSTR(A.PROD_CD, '%') - 4) = E.PROD_CD
                                    ORDER BY GROUP_NO ASC, SEQ ASC";
                            DataTable dtSdsCdArr;
                            if (DbManager.Instance.GetDataTable("", out dtSdsCdArr, out sErrMsg, "", "", strQuery) == false)
                            {
                                resJson["ERROR_CD"] = "EN101";
                                resJson["ERROR_MSG"] = sErrMsg;
                                return resJson;
                            }
                            // Rows with an empty PROD_CD are left as the query returned them.
                            for (int i = 0; i < dtSdsCdArr.Rows.Count; i++)
                            {
                                String group_cd = "";
                                if (!String.IsNullOrEmpty(dtSdsCdArr.Rows[i]["PROD_CD"].ToString()))
                                {
                                    // A code must be at least three characters long, or Substring
                                    // throws. The exception lands in the catch below and ends the
                                    // build.
                                    if (dtSdsCdArr.Rows[i]["PROD_CD"].ToString().Substring(0, 3) == "SDS")
                                    {
                                        // For "SDS1234%5", splitting on '%' and dropping the first
                                        // three characters gives "1234", which is looked up as a
                                        // '98' product name.
                                        group_cd = dtSdsCdArr.Rows[i]["PROD_CD"].ToString().Split("%")[0].Substring(3);
                                        DataRow[] currentRows = dtMultiLang.Select("TO_CLS_CD = '98' AND TO_CLS_DTL_CD = '" + group_cd + "'");
                                        if (currentRows != null && currentRows.Length > 0)
                                        {
                                            String group_nm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                            dtSdsCdArr.Rows[i]["PROD_NM"] = group_nm;
                                        }
                                    }
                                    else
                                    {
                                        // Codes not starting with SDS are forced to not sold out.
                                        // The text after the first '%' is looked up under '94'.
                                        // Such a code must contain a '%', or index [1] throws.
                                        dtSdsCdArr.Rows[i]["SOLD_OUT_YN"] = "N";
                                        group_cd = dtSdsCdArr.Rows[i]["PROD_CD"].ToString().Split("%")[1];
                                        DataRow[] currentRows = dtMultiLang.Select("TO_CLS_CD = '94' AND TO_CLS_DTL_CD = '" + group_cd + "'");
                                        if (currentRows != null && currentRows.Length > 0)
                                        {
                                            String group_nm = AppUtil.ConvertMultiLanguage(currentRows[0]["MULTILANG_NM_UNICODE"]);
                                            dtSdsCdArr.Rows[i]["PROD_NM"] = group_nm;
                                        }
                                    }
                                }
                            }
                            resJson["SETITEM_CNT"] = dtSdsCdArr.Rows.Count;
                            resJson["SETITEM_INFO"] = Nice.Com.Util.DataTableToJarray(dtSdsCdArr);
                        }

                        // The JSON is deserialized into the typed model so the pass below can use
                        // typed lists. The model is then serialized back for both the cache and
                        // the return value.
                        p = JsonConvert.DeserializeObject<data.model.FromTablet.ProdTotalData_Res>(resJson.ToString());

                        // The two branches differ in two ways. OKPOS recomputes SALE_VAT from
                        // SALE_UPRC, and OKPOS set items pass an extracted product code to the
                        // time-sale check.
                        if (PosType.OKPOS != AppConfig.GetPosType())
                        {
                            if (p.TU_LCLS_CNT > 0)
                            {
                                p.TU_LCLS_LIST.ForEach(t =>
                                {
                                    int lclsCnt = 0;
                                    if (t.TU_MCLS_CNT > 0)
                                    {
                                        t.TU_MCLS_LIST.ForEach(g =>
                                        {
                                            int mclsCnt = 0;
                                            if (g.TU_KEY_CNT > 0)
                                            {
                                                g.TU_KEY_LIST.ForEach(e =>
                                                {
                                                    // Each product's discount fields and USE_YN come
                                                    // from the time-sale helpers keyed by PROD_CD. The
                                                    // query's zero discounts are always replaced here.
                                                    e.DC_PROC_TYPE_CD = GetTimeSaleDcProcTypeCd(e.PROD_CD);
                                                    e.DC_TYPE_CD = GetTimeSaleDcTypeCd(e.PROD_CD);
                                                    e.DC_RATE = GetTimeSaleDcRate(e.PROD_CD);
                                                    e.DC_AMT = GetTimeSaleDcAmt(e.PROD_CD);
                                                    e.USE_YN = GetTimeSaleUseYN(e.PROD_CD, e.USE_YN);
                                                    // Only in-use, not hidden, non-placeholder products
                                                    // count as visible. For example, a medium class
                                                    // whose three products are all hidden gets HIDE_YN
                                                    // 'Y'.
                                                    if (e.USE_YN == "Y" && e.HIDE_YN == "N" && e.PROD_CD != "TABLE_ORDER_BLANK_PROD_X")
                                                    {
                                                        mclsCnt++;
                                                    }
                                                });
                                            }
                                            // Placeholder medium classes are never hidden and
                                            // always count toward lclsCnt, even with no products.
                                            if (mclsCnt == 0 && g.TU_MCLS_NM != "TABLE_ORDER_BLANK_CLS_NM_X")
                                            {
                                                g.HIDE_YN = "Y";
                                            }
                                            else
                                            {
                                                lclsCnt++;
                                            }
                                        });
                                    }
                                    // A large class is hidden only when none of its medium classes
                                    // stayed visible. For example, with one medium class hidden
                                    // and another holding a visible product, lclsCnt is 1 and the
                                    // large class stays shown.
                                    if (lclsCnt == 0 && t.TU_LCLS_NM != "TABLE_ORDER_BLANK_CLS_NM_X")
                                    {
                                        t.HIDE_YN = "Y";
                                    }
                                });
                            }
                            // Set items only get their USE_YN from the time-sale check; their
                            // discount fields are not touched.
                            if (p.SETITEM_CNT > 0)
                            {
                                p.SETITEM_INFO.ForEach(t =>
                                {
                                    t.USE_YN = GetTimeSaleUseYN(t.PROD_CD, t.USE_YN);
                                });
                            }
                        }
                        else
                        {
                            if (p.TU_LCLS_CNT > 0)
                            {
                                p.TU_LCLS_LIST.ForEach(t =>
                                {
                                    int lclsCnt = 0;
                                    if (t.TU_MCLS_CNT > 0)
                                    {
                                        t.TU_MCLS_LIST.ForEach(g =>
                                        {
                                            int mclsCnt = 0;
                                            if (g.TU_KEY_CNT > 0)
                                            {
                                                g.TU_KEY_LIST.ForEach(e =>
                                                {
                                                    e.DC_PROC_TYPE_CD = GetTimeSaleDcProcTypeCd(e.PROD_CD);
                                                    e.DC_TYPE_CD = GetTimeSaleDcTypeCd(e.PROD_CD);
                                                    e.DC_RATE = GetTimeSaleDcRate(e.PROD_CD);
                                                    e.DC_AMT = GetTimeSaleDcAmt(e.PROD_CD);
                                                    // OKPOS replaces the stored VAT with one computed
                                                    // from the sale price on every product.
                                                    e.SALE_VAT = Util.GetVatAmt(Util.ToDouble(e.SALE_UPRC));
                                                    e.USE_YN = GetTimeSaleUseYN(e.PROD_CD, e.USE_YN);
                                                    if (e.USE_YN == "Y" && e.HIDE_YN == "N" && e.PROD_CD != "TABLE_ORDER_BLANK_PROD_X")
                                                    {
                                                        mclsCnt++;
                                                    }
                                                });
                                            }
                                            if (mclsCnt == 0 && g.TU_MCLS_NM != "TABLE_ORDER_BLANK_CLS_NM_X")
                                            {
                                                g.HIDE_YN = "Y";
                                            }
                                            else
                                            {
                                                lclsCnt++;
                                            }
                                        });
                                    }
                                    if (lclsCnt == 0 && t.TU_LCLS_NM != "TABLE_ORDER_BLANK_CLS_NM_X")
                                    {
                                        t.HIDE_YN = "Y";
                                    }
                                });
                            }
                            if (p.SETITEM_CNT > 0)
                            {
                                p.SETITEM_INFO.ForEach(t =>
                                {
                                    string prod_cd = "";
                                    // Codes longer than six characters yield the text between the
                                    // first three characters and the first '%'. For example,
                                    // "SDS1234%5" (length 9) gives "1234". Shorter codes leave
                                    // prod_cd empty, so the time-sale check gets "".
                                    if (t.PROD_CD.Length > 6)
                                    {
                                        prod_cd = t.PROD_CD.Split("%")[0].Substring(3);
                                    }
                                    // Set items get the same price-based VAT recalculation as
                                    // OKPOS products.
                                    t.SALE_VAT = Util.GetVatAmt(Util.ToDouble(t.SALE_UPRC));
                                    t.USE_YN = GetTimeSaleUseYN(prod_cd, t.USE_YN);
                                });
                            }
                        }

                        // The cache gets its own parsed copy of the model. The return below parses
                        // again, so the caller's object is separate from the cached one.
                        _prodTotalDic.Add(nationCd, Util.JsonParse(JsonConvert.SerializeObject(p)));
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged. ERROR_CD in the reply is not set, and
                        // nothing is cached, so the next request rebuilds.
                        LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, new string[] { Tag });
                    }

                    // Returned both after success and after a logged exception. The early
                    // database-failure returns never reach this line.
                    return Util.JsonParse(JsonConvert.SerializeObject(p));
                }
            }
        }

        /// <summary>
        /// 다국어 설정 조회 (N170 → N171): 요청한 NATION_CD(없으면 전체)의 다국어명(SCD_TOMLD_T) 목록
        /// </summary>
        private JObject SetMultLang(string data)
        {
            // Count and list start at 0 and empty, so a failed query still returns the full reply
            // shape with an error code.
            JObject res = new JObject
            {
                { "VERSION", "0010" }, { "WORK_CD", "N171" }, { "ERROR_CD", "E0000" }, { "ERROR_MSG", "" },
                { "MULTILANG_CNT", 0 }, { "MULTILANG_LIST", new JArray() }
            };

            try
            {
                // Passing an empty NATION_CD makes the first OR branch true, so rows for every
                // nation are returned. Rows with USE_YN 'N' are dropped, and a NULL counts as in
                // use.
                string query = @"SELECT NATION_CD, TO_CLS_CD, TO_CLS_DTL_CD, MULTILANG_NM_UNICODE AS MULTILANG_NM
                                 FROM SCD_TOMLD_T
                                 WHERE (@NATION_CD = '' OR NATION_CD = @NATION_CD) AND COALESCE(USE_YN, 'Y') != 'N'
                                 ORDER BY NATION_CD, TO_CLS_CD, TO_CLS_DTL_CD";
                // The nation code is bound as a parameter, not built into the SQL text. The names
                // array and the value list pair up by position.
                if (!DbManager.Instance.GetParamDataTable(query, out DataTable dt, out string errMsg, new[] { "NATION_CD" }, DataProvider.GetValue(data, "NATION_CD")))
                {
                    res["ERROR_CD"] = "EN101";
                    res["ERROR_MSG"] = errMsg;
                    return res;
                }

                // 유니코드 다국어명 변환 (CreateProdTotalData 와 같은 방식)
                foreach (DataRow row in dt.Rows)
                {
                    row["MULTILANG_NM"] = AppUtil.ConvertMultiLanguage(row["MULTILANG_NM"]);
                }

                // MULTILANG_CNT is taken from the converted list, so it always equals the number
                // of entries sent.
                JArray list = Util.DataTableToJarray(dt);
                res["MULTILANG_CNT"] = list.Count;
                res["MULTILANG_LIST"] = list;
            }
            catch (Exception e)
            {
                // Unlike the menu build, an exception here is reported to the caller as EN999 with
                // its message.
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
                res["ERROR_CD"] = "EN999";
                res["ERROR_MSG"] = e.Message;
            }

            return res;
        }
    }
}

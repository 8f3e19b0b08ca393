/*
 * Builds sample product catalogue messages for a device from the product, class and set tables,
 * and builds and schedules table-clear requests. The two static builders share a header (VERSION,
 * WORK_CD, ERROR_CD, ERROR_MSG) and fill it from up to four DbManager queries, stopping at the
 * first failed query. The first builder returns flat class and product lists. The second nests
 * products under mid classes and mid classes under large classes. CreateTextTableClear turns a
 * received TBL_NO into an outgoing JSON command, and CreateTimerTableClear keeps one repeating
 * timer per table number in the shared _dicTableClearInfo.
 */
using Newtonsoft.Json.Linq;
using Nice.Com;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {

        /// <summary>
        /// Returns a flat catalogue: large classes, mid classes, products with sample image, remark
        /// and menu-class data, set detail rows, a fixed class-code list and an empty
        /// multi-language list. ERROR_CD starts as E0000 and becomes EN101 with the DbManager
        /// message when a query fails; the keys filled so far are still returned. An exception is
        /// only logged, so the caller then gets a partial object whose ERROR_CD is still E0000.
        /// </summary>
        private static JObject CreateProdTotalDataTest()
        {
            //임시 데이터 생성
            JObject result = new JObject();
            // These four header keys are set before any query, so every return path, including the
            // early EN101 returns, carries them.
            result.Add("VERSION", "0010");
            result.Add("WORK_CD", "N191");
            result.Add("ERROR_CD", "E0000");
            result.Add("ERROR_MSG", "");
            try
            {
                DataTable dt;
                string msg;
                string sql = "";

                // On failure the method returns at once, so none of the later lists (mid classes,
                // products, set items) appear in the result.
                if (!DbManager.Instance.GetDataTable("SCD_CLSLM_T", out dt, out msg))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }
                // Renaming to the TU_ prefixed names gives the keys the JSON rows carry; the
                // mid-class table below uses the same TU_LCLS_CD key, so the two lists can be
                // matched on it.
                dt.Columns["LCLS_CD"].ColumnName = "TU_LCLS_CD";
                dt.Columns["LCLS_NM"].ColumnName = "TU_LCLS_NM";
                // INDEX_NO is a new column filled below with the 1-based row position, so three
                // rows get 1, 2 and 3.
                dt.Columns.Add(new DataColumn("INDEX_NO", Type.GetType("System.Int32")));
                // DataColumnCollection.Remove throws ArgumentException when the named column is
                // absent, and the catch below would then end the build with only the header set.
                dt.Columns.Remove("SHOP_CD");
                dt.Columns.Remove("INS_DT");
                dt.Columns.Remove("UPD_DT");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["INDEX_NO"] = i + 1;
                }
                // The count is taken from the table after the column changes, so it always equals
                // the number of entries in TU_LCLS_LIST.
                result["TU_LCLS_CNT"] = dt.Rows.Count;
                result["TU_LCLS_LIST"] = Util.DataTableToJarray(dt);


                // The same out variable dt is reused for each query, so the large-class table is
                // no longer needed once its JSON is stored.
                if (!DbManager.Instance.GetDataTable("SCD_CLSMM_T", out dt, out msg))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }
                // LCLS_CD is renamed too, so each mid-class row names its parent large class under
                // the same key as the large-class list.
                dt.Columns["MCLS_CD"].ColumnName = "TU_MCLS_CD";
                dt.Columns["MCLS_NM"].ColumnName = "TU_MCLS_NM";
                dt.Columns["LCLS_CD"].ColumnName = "TU_LCLS_CD";
                dt.Columns.Add(new DataColumn("INDEX_NO", Type.GetType("System.Int32")));
                dt.Columns.Remove("SHOP_CD");
                dt.Columns.Remove("INS_DT");
                dt.Columns.Remove("UPD_DT");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["INDEX_NO"] = i + 1;
                }
                result["TU_MCLS_CNT"] = dt.Rows.Count;
                result["TU_MCLS_LIST"] = Util.DataTableToJarray(dt);

                // The LEFT OUTER JOIN keeps every product row even without a TBO_PRODM_T match, in
                // which case PROD_GB, the prices and SET_GROUP come back empty. INDEX_NO is fixed
                // at 0, and the image and remark columns are empty placeholders filled in per
                // product below.
                sql = @$"
                                SELECT
	                                S.LCLS_CD AS TU_LCLS_CD,
	                                S.MCLS_CD AS TU_MCLS_CD,
	                                S.PROD_CD AS TU_KEY_CD,
	                                S.PROD_CD,
	                                S.PROD_NM,
	                                T.PROD_GB,
	                                0 AS INDEX_NO,
	                                T.SAL_TOT_AMT AS SALE_UPRC,
	                                T.SAL_VAT AS SALE_VAT,
	                                '' AS KIOSK_IMG_URL,
	                                '' AS KIOSK_IMG_FILE_NM,
	                                '' AS PROD_REMARK,
	                                S.UPD_DT,
	                                S.USE_YN,
	                                T.SET_GROUP
                                FROM SCD_PRODM_T S
                                LEFT OUTER JOIN TBO_PRODM_T T ON S.PROD_CD = T.PROD_CD
                                ORDER BY S.PROD_CD
                                ";

                // An empty table name with a SQL text makes this call run the query above instead
                // of reading a whole table by name.
                if (!DbManager.Instance.GetDataTable("", out dt, out msg, "", "", sql))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }

                //세트구성 추가
                var setLists = new List<JArray>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // SET_GROUP holds a JSON array as text; it is parsed per row into setLists,
                    // whose position i is later read by the same index as arrKeys, so both must
                    // keep the same row order.
                    setLists.Add(Util.JsonParseArray(Util.ToString(dt.Rows[i]["SET_GROUP"])));
                }
                // The raw SET_GROUP text is dropped before conversion so it does not appear in the
                // product JSON; its parsed form is added back as SETGRP_INFO.
                dt.Columns.Remove("SET_GROUP");

                var arrKeys = Util.DataTableToJarray(dt);
                for (int i = 0; i < arrKeys.Count; i++)
                {
                    // The image URL points at this machine's local IP on the configured agent
                    // image port and is rebuilt for every product.
                    string imageUrl = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentImagePort}/";
                    // The file name is a number from Util.RandomNumber(1,30) plus .jpg, so
                    // products get names such as 7.jpg independent of their product code.
                    string imageFileName = $"{Util.RandomNumber(1,30)}.jpg";
                    arrKeys[i]["KIOSK_IMG_URL"] = imageUrl;
                    arrKeys[i]["KIOSK_IMG_FILE_NM"] = imageFileName;
                    // The remark is the product name followed by a fixed Korean phrase; a null
                    // PROD_NM gives the phrase alone.
                    arrKeys[i]["PROD_REMARK"] = arrKeys[i]["PROD_NM"]?.ToString() + " 상품에 대한 설명입니다.";
                    // SETGRP_CNT is the size of the parsed array, so a product whose SET_GROUP
                    // parses to [] gets 0 and an empty SETGRP_INFO.
                    arrKeys[i]["SETGRP_CNT"] = setLists[i].Count;
                    arrKeys[i]["SETGRP_INFO"] = setLists[i];

                    //메뉴분류 처리  -1차 테스트는 하드코딩으로 처리
                    if(i == 0)
                    {
                        // The first product gets two menu-class links, 01/01 and 01/02, which
                        // match the BEST and HOT entries of CLS_LIST built below; the JSON text is
                        // assembled by hand and parsed back into a JArray.
                        StringBuilder sb = new StringBuilder();
                        sb.Append("[{");
                        sb.Append($"\"PROD_CD\":\"{arrKeys[i]["PROD_CD"]?.ToString()}\",");
                        sb.Append("\"TO_CLS_CD\":\"01\",");
                        sb.Append("\"TO_CLS_DTL_CD\":\"01\",");
                        sb.Append("\"USE_YN\":\"Y\"");
                        sb.Append("},{");
                        sb.Append($"\"PROD_CD\":\"{arrKeys[i]["PROD_CD"]?.ToString()}\",");
                        sb.Append("\"TO_CLS_CD\":\"01\",");
                        sb.Append("\"TO_CLS_DTL_CD\":\"02\",");
                        sb.Append("\"USE_YN\":\"Y\"");
                        sb.Append("}]");
                        arrKeys[i]["TO_CLS_CNT"] = 2;
                        arrKeys[i]["TO_CLS_LIST"] = Util.JsonParseArray(sb.ToString());
                    }
                    else if (i == 1)
                    {
                        // The second product gets the single link 02/01, the fourth CLS_LIST
                        // entry.
                        StringBuilder sb = new StringBuilder();
                        sb.Append("[{");
                        sb.Append($"\"PROD_CD\":\"{arrKeys[i]["PROD_CD"]?.ToString()}\",");
                        sb.Append("\"TO_CLS_CD\":\"02\",");
                        sb.Append("\"TO_CLS_DTL_CD\":\"01\",");
                        sb.Append("\"USE_YN\":\"Y\"");
                        sb.Append("}]");
                        arrKeys[i]["TO_CLS_CNT"] = 1;
                        arrKeys[i]["TO_CLS_LIST"] = Util.JsonParseArray(sb.ToString());
                    }
                    else
                    {
                        // Every product from the third on gets an empty link list, so a catalogue
                        // with one product only goes through the first branch.
                        arrKeys[i]["TO_CLS_CNT"] = 0;
                        arrKeys[i]["TO_CLS_LIST"] = Util.JsonParseArray($@"[]");
                    }
                }
                // TU_KEY_CNT is the product count after all per-product keys are added.
                result["TU_KEY_CNT"] = arrKeys.Count;
                result["TU_KEY_LIST"] = arrKeys;

                //세트 디테일
                sql = @$"
                        SELECT
	                        A.SDS_CLS_CD AS GROUP_NO,
	                        A.SDS_PROD_UPRC AS QTY,
	                        A.SDS_ORDER_SEQ AS SEQ,
	                        A.USE_YN,
	                        A.PROD_CD,
	                        B.PROD_NM,
	                        C.PROD_GB,
	                        C.SAL_TOT_AMT AS SALE_UPRC,
	                        C.SAL_VAT AS SALE_VAT
                        FROM SCD_SDSCD_T A
                        LEFT OUTER JOIN SCD_PRODM_T B ON A.PROD_CD = B.PROD_CD
                        LEFT OUTER JOIN TBO_PRODM_T C ON A.PROD_CD = C.PROD_CD
                        ORDER BY GROUP_NO, SEQ
                        ";
                // The set detail query lists the set component rows ordered by group number and
                // then sequence; SDS_PROD_UPRC is sent under the name QTY, and the joins keep rows
                // whose product has no name or price data.
                if (!DbManager.Instance.GetDataTable("", out dt, out msg, "", "", sql))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }

                // Set items are sent as one flat list; a device matches them to the products'
                // SETGRP_INFO through the fields in each row.
                result["SETITEM_CNT"] = dt.Rows.Count;
                result["SETITEM_INFO"] = Util.DataTableToJarray(dt);

                //분류 코드 정리
                StringBuilder sbClass = new StringBuilder();
                // The class list has five fixed entries, three under TO_CLS_CD 01 (detail 01 to
                // 03) and two under 02 (detail 01 and 02); the product links above refer to these
                // code pairs.
                sbClass.Append("[{");
                sbClass.Append($"\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"BEST\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"HOT\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"03\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"NEW\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"품절\",");
                sbClass.Append($"\"ATTR1\":\"\",");   
                sbClass.Append($"\"ATTR2\":\"\",");   
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"미표시\",");
                sbClass.Append($"\"ATTR1\":\"\",");   
                sbClass.Append($"\"ATTR2\":\"\",");   
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("}]");
                // CLS_CNT is taken from the parsed array, so it is 5 as long as the text above
                // stays valid JSON.
                var classInfo = Util.JsonParseArray(sbClass.ToString());
                result["CLS_CNT"] = classInfo.Count;
                result["CLS_LIST"] = classInfo;

                // No multi-language data is produced; the count and list keys are still sent, as 0
                // and an empty array.
                result["MULTILANG_CNT"] = 0;
                result["MULTILANG_LIST"] = Util.JsonParseArray($@"[]");

            }
            catch (Exception ex)
            {
                // Only the message is written to the file log; the partially filled result is
                // still returned below.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }
            // Every path ends here or at an EN101 early return, so the caller always gets a
            // JObject, never null.
            return result;
        }

        /// <summary>
        /// Returns the same data as CreateProdTotalDataTest but as a tree: each large class holds
        /// its mid classes in TU_MCLS_LIST, and each mid class holds its products in TU_KEY_LIST.
        /// Products with a blank mid code are put into an extra mid class with an empty code at the
        /// end of their large class. Error handling is the same as in the first builder: EN101 with
        /// the DbManager message on a failed query, and only a log entry on an exception.
        /// </summary>
        private static JObject CreateProdTotalDataTest2()
        {
            //임시 데이터 생성
            JObject result = new JObject();
            result.Add("VERSION", "0010");
            result.Add("WORK_CD", "N191");
            result.Add("ERROR_CD", "E0000");
            result.Add("ERROR_MSG", "");
            try
            {
                // Three tables are kept at once because the tree is built only after all of them
                // are loaded.
                DataTable ldt;      //Large
                DataTable mdt;    //Mid
                DataTable pdt;    //Product
                string msg;
                string sql = "";

                // Large-class rows get the same renames, removals and 1-based INDEX_NO as in the
                // flat builder.
                if (!DbManager.Instance.GetDataTable("SCD_CLSLM_T", out ldt, out msg))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }
                ldt.Columns["LCLS_CD"].ColumnName = "TU_LCLS_CD";
                ldt.Columns["LCLS_NM"].ColumnName = "TU_LCLS_NM";
                ldt.Columns.Add(new DataColumn("INDEX_NO", Type.GetType("System.Int32")));
                ldt.Columns.Remove("SHOP_CD");
                ldt.Columns.Remove("INS_DT");
                ldt.Columns.Remove("UPD_DT");
                for (int i = 0; i < ldt.Rows.Count; i++)
                {
                    ldt.Rows[i]["INDEX_NO"] = i + 1;
                }

                // The INDEX_NO set for mid classes here is overwritten below for every mid class
                // that is placed under a large class.
                if (!DbManager.Instance.GetDataTable("SCD_CLSMM_T", out mdt, out msg))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }
                mdt.Columns["MCLS_CD"].ColumnName = "TU_MCLS_CD";
                mdt.Columns["MCLS_NM"].ColumnName = "TU_MCLS_NM";
                mdt.Columns["LCLS_CD"].ColumnName = "TU_LCLS_CD";
                mdt.Columns.Add(new DataColumn("INDEX_NO", Type.GetType("System.Int32")));
                mdt.Columns.Remove("SHOP_CD");
                mdt.Columns.Remove("INS_DT");
                mdt.Columns.Remove("UPD_DT");
                for (int i = 0; i < mdt.Rows.Count; i++)
                {
                    mdt.Rows[i]["INDEX_NO"] = i + 1;
                }

                sql = @$"
                                SELECT
	                                S.LCLS_CD AS TU_LCLS_CD,
	                                S.MCLS_CD AS TU_MCLS_CD,
	                                S.PROD_CD AS TU_KEY_CD,
	                                S.PROD_CD,
	                                S.PROD_NM,
	                                T.PROD_GB,
	                                0 AS INDEX_NO,
	                                T.SAL_TOT_AMT AS SALE_UPRC,
	                                T.SAL_VAT AS SALE_VAT,
	                                '' AS KIOSK_IMG_URL,
	                                '' AS KIOSK_IMG_FILE_NM,
	                                '' AS PROD_REMARK,
	                                S.UPD_DT,
	                                S.USE_YN,
	                                T.SET_GROUP
                                FROM SCD_PRODM_T S
                                LEFT OUTER JOIN TBO_PRODM_T T ON S.PROD_CD = T.PROD_CD
                                ORDER BY S.PROD_CD
                                ";

                // pdt is reused for the set detail query further on, after its product rows have
                // been turned into arrProdInfo.
                if (!DbManager.Instance.GetDataTable("", out pdt, out msg, "", "", sql))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }

                //세트구성 처리
                var setLists = new List<JArray>();
                // setLists[i] belongs to the product at row i and is read by that index in the
                // loop below.
                for (int i = 0; i < pdt.Rows.Count; i++)
                {
                    setLists.Add(Util.JsonParseArray(Util.ToString(pdt.Rows[i]["SET_GROUP"])));
                }
                pdt.Columns.Remove("SET_GROUP");

                // arrProdInfo is the flat product list; the tree below adds these product objects
                // into the mid-class lists.
                var arrProdInfo = Util.DataTableToJarray(pdt);

                //분류 코드 정리
                StringBuilder sbClass = new StringBuilder();
                sbClass.Append("[{");
                sbClass.Append($"\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"BEST\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"HOT\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"03\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"NEW\",");
                sbClass.Append($"\"ATTR1\":\"\",");   //신규
                sbClass.Append($"\"ATTR2\":\"\",");   //추천
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"01\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"품절\",");
                sbClass.Append($"\"ATTR1\":\"\",");
                sbClass.Append($"\"ATTR2\":\"\",");
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("},{");
                sbClass.Append("\"TO_CLS_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_CD\":\"02\",");
                sbClass.Append($"\"TO_CLS_DTL_NM\":\"미표시\",");
                sbClass.Append($"\"ATTR1\":\"\",");
                sbClass.Append($"\"ATTR2\":\"\",");
                sbClass.Append("\"USE_YN\":\"Y\"");
                sbClass.Append("}]");
                // arrClassInfo is indexed by position: 0 is 01/01, 1 is 01/02, 3 is 02/01.
                var arrClassInfo = Util.JsonParseArray(sbClass.ToString());

                //메뉴분류 처리  -1차 테스트는 하드코딩으로 처리
                for (int i = 0; i < arrProdInfo.Count; i++)
                {
                    // The image URL, random file name, remark and set fields are filled the same
                    // way as in the flat builder.
                    string imageUrl = $"http://{Util.GetLocalIPAddress()}:{AppConfig.Network.AgentImagePort}/";
                    string imageFileName = $"{Util.RandomNumber(1, 30)}.jpg";
                    arrProdInfo[i]["KIOSK_IMG_URL"] = imageUrl;
                    arrProdInfo[i]["KIOSK_IMG_FILE_NM"] = imageFileName;
                    arrProdInfo[i]["PROD_REMARK"] = arrProdInfo[i]["PROD_NM"]?.ToString() + " 상품에 대한 설명입니다.";
                    arrProdInfo[i]["SETGRP_CNT"] = setLists[i].Count;
                    arrProdInfo[i]["SETGRP_INFO"] = setLists[i];

                    // These links are the same as in the flat builder: 01/01 and 01/02 for the
                    // first product, 02/01 for the second, none for the rest, but here they carry
                    // the full class entries taken from arrClassInfo.
                    if (i == 0)
                    {
                        arrProdInfo[i]["TO_CLS_CNT"] = 2;
                        arrProdInfo[i]["TO_CLS_LIST"] = new JArray() { arrClassInfo[0], arrClassInfo[1] }; ;
                    }
                    else if (i == 1)
                    {
                        arrProdInfo[i]["TO_CLS_CNT"] = 1;
                        arrProdInfo[i]["TO_CLS_LIST"] = new JArray() { arrClassInfo[3] }; ;
                    }
                    else
                    {
                        arrProdInfo[i]["TO_CLS_CNT"] = 0;
                        arrProdInfo[i]["TO_CLS_LIST"] = Util.JsonParseArray($@"[]");
                    }
                }


                //LIST -> TREE
                var arrLargeResult = Util.DataTableToJarray(ldt);
                // Both class lists are converted to JSON first so product and mid-class objects
                // can be attached under them.
                var arrMidResult = Util.DataTableToJarray(mdt);
                // The tree is built by nested scans: each large class scans all mid classes, and
                // each matching mid class scans all products, so the work grows with large × mid ×
                // product counts.
                for (int i = 0; i < arrLargeResult.Count; i++)
                {
                    // The code is read as text, so matching below is by string equality of the
                    // class codes.
                    string lcode = Util.ToString(arrLargeResult[i]["TU_LCLS_CD"]);
                    arrLargeResult[i]["TU_MCLS_CNT"] = 0;
                    arrLargeResult[i]["TU_MCLS_LIST"] = new JArray();

                    // etcDic is used as a set of products under this large class whose mid code is
                    // blank; it is rebuilt for each large class.
                    Dictionary<JToken, string> etcDic = new Dictionary<JToken, string>();
                    for (int j = 0; j < arrMidResult.Count; j++)
                    {
                        // Mid classes whose TU_LCLS_CD matches no large class never enter the tree
                        // and are left out of the result.
                        if (Util.ToString(arrMidResult[j]["TU_LCLS_CD"]) == lcode)
                        {
                            string mcode = Util.ToString(arrMidResult[j]["TU_MCLS_CD"]);
                            // The mid class INDEX_NO is its 1-based place under this large class:
                            // the first matching mid gets 1, the second 2, no matter where it was
                            // in the whole table.
                            arrMidResult[j]["INDEX_NO"] = (arrLargeResult[i]["TU_MCLS_LIST"] as JArray).Count + 1;
                            arrMidResult[j]["TU_KEY_CNT"] = 0;
                            arrMidResult[j]["TU_KEY_LIST"] = new JArray();
                            // A product goes into a mid list only when both its large and mid
                            // codes match; products whose codes match no class pair are left out
                            // of the tree.
                            foreach (JToken prd in arrProdInfo)
                            {
                                // The first test compares the mid code without trimming, the
                                // blank-code test below trims it, so a code made of spaces never
                                // matches a mid class but does count as blank.
                                if(Util.ToString(prd["TU_LCLS_CD"]) == lcode && Util.ToString(prd["TU_MCLS_CD"]) == mcode)
                                {
                                    arrMidResult[j]["TU_KEY_CNT"] = Util.ToInt(arrMidResult[j]["TU_KEY_CNT"]) + 1;
                                    (arrMidResult[j]["TU_KEY_LIST"] as JArray).Add(prd);
                                }else if(Util.ToString(prd["TU_LCLS_CD"]) == lcode && Util.ToString(prd["TU_MCLS_CD"]).Trim() == "")
                                {
                                    // The same blank-code product is met again for each mid class
                                    // of this large class; the ContainsKey check keeps it in
                                    // etcDic only once.
                                    if (!etcDic.ContainsKey(prd))
                                        etcDic.Add(prd, "");
                                }
                            }
                            // The count is increased by one each time a mid class is added, so
                            // TU_MCLS_CNT equals the length of TU_MCLS_LIST.
                            arrLargeResult[i]["TU_MCLS_CNT"] = Util.ToInt(arrLargeResult[i]["TU_MCLS_CNT"]) + 1;
                            (arrLargeResult[i]["TU_MCLS_LIST"] as JArray).Add(arrMidResult[j]);
                        }
                    }
                    // Blank-code products are only collected while a matching mid class is
                    // scanned, so a large class with no mid classes gets no extra group even if
                    // such products exist.
                    if (etcDic.Keys.Count > 0)
                    {
                        JObject mcodeData = new JObject();
                        mcodeData["TU_MCLS_CD"] = "";
                        mcodeData["TU_MCLS_NM"] = "";
                        mcodeData["TU_LCLS_CD"] = lcode;
                        // The extra group comes after all real mid classes, so with two real mids
                        // it gets INDEX_NO 3 and an empty TU_MCLS_CD and TU_MCLS_NM.
                        mcodeData["INDEX_NO"] = (arrLargeResult[i]["TU_MCLS_LIST"] as JArray).Count + 1;
                        mcodeData["USE_YN"] = "Y";
                        mcodeData["TU_KEY_CNT"] = 0;
                        mcodeData["TU_KEY_LIST"] = new JArray();
                        foreach (JToken key in etcDic.Keys)
                        {
                            mcodeData["TU_KEY_CNT"] = Util.ToInt(mcodeData["TU_KEY_CNT"]) + 1;
                            (mcodeData["TU_KEY_LIST"] as JArray).Add(key);
                        }
                        arrLargeResult[i]["TU_MCLS_CNT"] = Util.ToInt(arrLargeResult[i]["TU_MCLS_CNT"]) + 1;
                        (arrLargeResult[i]["TU_MCLS_LIST"] as JArray).Add(mcodeData);
                    }
                }
                // Only the large-class tree is sent; unlike the flat builder, there are no
                // top-level TU_MCLS_LIST or TU_KEY_LIST keys.
                result["TU_LCLS_CNT"] = arrLargeResult.Count;
                result["TU_LCLS_LIST"] = arrLargeResult;

                //세트 디테일
                sql = @$"
                        SELECT
	                        A.SDS_CLS_CD AS GROUP_NO,
	                        A.SDS_PROD_UPRC AS QTY,
	                        A.SDS_ORDER_SEQ AS SEQ,
	                        A.USE_YN,
	                        A.PROD_CD,
	                        B.PROD_NM,
	                        C.PROD_GB,
	                        C.SAL_TOT_AMT AS SALE_UPRC,
	                        C.SAL_VAT AS SALE_VAT
                        FROM SCD_SDSCD_T A
                        LEFT OUTER JOIN SCD_PRODM_T B ON A.PROD_CD = B.PROD_CD
                        LEFT OUTER JOIN TBO_PRODM_T C ON A.PROD_CD = C.PROD_CD
                        ORDER BY GROUP_NO, SEQ
                        ";
                // The set detail query is the same as in the flat builder; a failure here returns
                // the tree already stored with ERROR_CD EN101.
                if (!DbManager.Instance.GetDataTable("", out pdt, out msg, "", "", sql))
                {
                    result["ERROR_CD"] = "EN101";
                    result["ERROR_MSG"] = msg;
                    return result;
                }

                // Set items stay a flat list at the top level and are not placed into the tree.
                result["SETITEM_CNT"] = pdt.Rows.Count;
                result["SETITEM_INFO"] = Util.DataTableToJarray(pdt);

                // No multi-language data is produced here either; the count and list keys are sent
                // as 0 and an empty array.
                result["MULTILANG_CNT"] = 0;
                result["MULTILANG_LIST"] = Util.JsonParseArray($@"[]");

            }
            catch (Exception ex)
            {
                // As in the flat builder, the exception is only logged and the partly filled
                // result goes back with ERROR_CD unchanged.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }
            return result;
        }



        /// <summary>
        /// Builds a table_clear command from the received JSON: its TBL_NO is sent back as
        /// DATA.TABLE_CD, with work code N999, direction EXT_TO_POS and the shop's configured
        /// external code, connection key and shop code. The result is always JSON text; when rData
        /// does not parse, it is the empty object "{}".
        /// </summary>
        public string CreateTextTableClear(string rData)
        {
            JObject rParser = Util.JsonParse(rData);
            JObject resultObj = new JObject();
            JObject dataObj = new JObject();
            try
            {
                // All keys are added only inside this check, so a null parse result leaves
                // resultObj empty.
                if (rParser != null)
                {
                    // A missing TBL_NO is passed through Util.ToString and ends up as the TABLE_CD
                    // value, so the command is still built.
                    var value = Util.ToString(rParser["TBL_NO"]);
                    dataObj.Add("TABLE_CD", value);
                    resultObj.Add("WORK_CD", "N999");
                    resultObj.Add("COMMAND", "table/order/table_clear");
                    resultObj.Add("DIRECTION", "EXT_TO_POS");
                    resultObj.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                    resultObj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    resultObj.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                    resultObj.Add("DATA", dataObj);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            // The text is produced outside the try, so even after a logged exception the caller
            // gets the keys added up to that point.
            return resultObj.ToString();
        }


        /// <summary>
        /// Starts a repeating table-clear timer for the table named by TBL_NO in recvData, unless
        /// one already exists for that table. The new TableClearInfo starts with zero retries and
        /// IsOKTableClear false and is stored in the shared _dicTableClearInfo under the table
        /// number, so later calls for the same table do nothing.
        /// </summary>
        private void CreateTimerTableClear(string recvData)
        {
            try
            {
                // The configured period is in seconds and Timer wants milliseconds, so a setting
                // of 5 gives a 5000 ms interval.
                int TableClearPeriod = AppConfig.AppEnv.TableClearPeriod * 1000;

                // A missing TBL_NO makes the indexer return null and ToString throws; the catch
                // logs it and no timer is created.
                var TableNo = Util.JsonParse(recvData)["TBL_NO"].ToString();
                // Only the first request for a table creates a timer; repeated requests with the
                // same TBL_NO are ignored while its entry stays in the dictionary.
                if (_dicTableClearInfo.ContainsKey(TableNo) == false)
                {
                    TableClearInfo tableClearInfo = new TableClearInfo();
                    tableClearInfo.RetryCnt = 0;
                    tableClearInfo.IsOKTableClear = false;
                    // System.Threading.Timer first calls TimerTableClearCallback after 50 ms and
                    // then once every period, on a thread-pool thread, passing the full recvData
                    // text as its state.
                    tableClearInfo.timerTableClear = new Timer(TimerTableClearCallback, recvData, 50, TableClearPeriod);
                    _dicTableClearInfo.Add(TableNo, tableClearInfo);
                }
            }
            catch (Exception ex)
            {
                // Parse errors and dictionary errors are only written to the log with this
                // controller's Tag; the caller is not told that no timer was started.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }
    }
}

/*
 * Turns set-group and side attribute/select responses into rows for the local SCD_SDSCL_T,
 * SCD_SDACL_T and SCD_SDSGR_T tables. It reads the SCD_SDSCL_T and SCD_SDACL_T tables back into
 * request lists and regroups set items into a per-product map of JSON arrays keyed by PROD_CD.
 * Several steps enrich the caller's response objects in place, filling group names, product tags
 * and quantities, before copying them, so the inputs come back changed. The file also reads two
 * values from a common code, pushes a print policy to an OKPOS terminal and fetches that
 * terminal's connection key and shop code into AppConfig.
 */
using Nice.Com;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GartaZa.data.model.Pos;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GartaZa.data.model.Asp;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.DataTable;

namespace GartaZa
{
    public partial class SyncManager
    {
        #region [사용자 함수 구현부]

        /// <summary>
        /// 세트상품의 정보 테이블을 세트상풍 그룹으로 포맷 변환하여 DB에 저장한다.
        ///    {
        ///	       "PROD_CD"    :"S000000013",
        ///        "GROUP_NO"   :"000",
        ///        "GROUP_NM"   :"음료수",
        ///        "QTY"        :1,
        ///        "SEQ"        :1,
        ///        "QTY_MAX"    :2
        ///    }
        /// </summary>
        private bool SaveSubProductInfo(GetSetGroupInfo_Res setGroupInfo_Res)
        {
            try
            {
                // A missing response or list returns false before any table is touched; an empty
                // SETGRP_INFO passes this check and reaches the write with zero rows.
                if (setGroupInfo_Res == null || setGroupInfo_Res.SETGRP_INFO == null)
                {
                    return false;
                }

                // One timestamp is taken up front, so every row written in this batch carries the
                // same INS_DT.
                var Ins_Dt = Util.GetDateTimeNow();
                // GROUP_NO becomes SDS_CLS_CD, GROUP_NM becomes SDS_CLS_NM, SEQ becomes
                // SDS_ORDER_SEQ, and QTY is stored as SDS_MAX_QTY. PROD_CD and QTY_MAX from the
                // sample above are not carried into the row.
                var list = setGroupInfo_Res.SETGRP_INFO.ConvertAll(item =>
                    new SCD_SDSCL_T
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        SDS_CLS_CD = item.GROUP_NO,
                        SDS_CLS_NM = item.GROUP_NM,
                        SDS_ORDER_SEQ = item.SEQ,
                        SDS_MAX_QTY = item.QTY,
                        INS_DT = Ins_Dt,
                    });
                // Written with the DeleteAndInsert mode; on failure the error text from DbManager
                // is logged and the method returns false.
                if (!DbManager.Instance.SetDataTable("SCD_SDSCL_T", list, out string errMsg, SetDataTableModes.DeleteAndInsert))
                {
                    //에러표시...
                    LogManager.Instance.Write("사이드 선택분류 정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return false;
                }
                else
                {
                    LogManager.Instance.Write($"사이드 선택분류 정보 DB 저장: " + list.Count + "건", TAG);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Writes three tables in a fixed order: attribute classes, then select groups, then select
        /// classes. A failed write returns false at once and skips the later tables, while tables
        /// already written are not undone here. This overload also writes SCD_SDSCL_T, the table
        /// the single-response overload writes.
        /// </summary>
        private bool SaveSubProductInfo(GetSideAttributeClassInfo_Res sideAttributeClassInfo, GetSideSelectGroupInfo_Res sideSelectGroupInfo, GetSideSelectClassInfo_Res sideSelectClassInfo)
        {
            try
            {
                // All three responses and their lists must be present; any null aborts before the
                // first write.
                if (sideAttributeClassInfo == null || sideAttributeClassInfo.SETITEM_INFO == null ||
                    sideSelectGroupInfo == null || sideSelectGroupInfo.SETITEM_INFO == null ||
                    sideSelectClassInfo == null || sideSelectClassInfo.SETITEM_INFO == null)
                {
                    return false;
                }

                const string tableName1 = "SCD_SDACL_T";
                const string tableName2 = "SCD_SDSGR_T";
                const string tableName3 = "SCD_SDSCL_T";

                // Shared INS_DT for all three tables, so rows from one call can be matched by
                // timestamp.
                var Ins_Dt = Util.GetDateTimeNow();
                var list1 = sideAttributeClassInfo.SETITEM_INFO.ConvertAll(item =>
                    new SCD_SDACL_T
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        SDA_CLS_CD = item.SDA_CLS_CD,
                        SDA_CLS_NM = item.SDA_CLS_NM,
                        USE_YN = item.USE_YN,
                        INS_DT = Ins_Dt,
                        SDA_ORDER_SEQ = item.SDA_ORDER_SEQ
                    });

                if (!DbManager.Instance.SetDataTable(tableName1, list1, out string errMsg, SetDataTableModes.DeleteAndInsert))
                {
                    //에러표시...
                    LogManager.Instance.Write("사이드 선택분류 정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return false;
                }
                else
                {
                    LogManager.Instance.Write($"사이드 선택분류 정보 DB 저장: " + list1.Count + "건", TAG);
                }

                // Group rows keep only code, name and use flag plus shop code and timestamp.
                var list2 = sideSelectGroupInfo.SETITEM_INFO.ConvertAll(item =>
                    new SCD_SDSGR_T
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        SDS_GRP_CD = item.SDS_GRP_CD,
                        SDS_GRP_NM = item.SDS_GRP_NM,
                        USE_YN = item.USE_YN,
                        INS_DT = Ins_Dt
                    });

                if (!DbManager.Instance.SetDataTable(tableName2, list2, out errMsg, SetDataTableModes.DeleteAndInsert))
                {
                    //에러표시...
                    LogManager.Instance.Write("세트상품 정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return false;
                }
                else
                {
                    LogManager.Instance.Write($"세트상품그룹 정보 DB 저장: " + list2.Count + "건", TAG);
                }

                // Fills SDS_GRP_NM on each select-class item from the group list by matching
                // SDS_GRP_CD, changing the caller's objects. Items with an empty code or no
                // matching group keep the name they arrived with; if several groups share a code,
                // the last one wins. Example: a class item with SDS_GRP_CD "01" and a group {"01",
                // "Drinks"} ends with SDS_GRP_NM "Drinks".
                foreach (var item in sideSelectClassInfo.SETITEM_INFO)
                {
                    if (!string.IsNullOrEmpty(item.SDS_GRP_CD))
                    {
                        foreach (var sideSelectClassGroupItem in sideSelectGroupInfo.SETITEM_INFO)
                        {
                            if (sideSelectClassGroupItem.SDS_GRP_CD == item.SDS_GRP_CD)
                            {
                                item.SDS_GRP_NM = sideSelectClassGroupItem.SDS_GRP_NM;
                            }
                        }
                    }
                }

                // Runs after the name fill above so SDS_GRP_NM is populated. GROUP_NM becomes
                // SDS_CLS_NM, SEQ becomes SDS_ORDER_SEQ, and QTY_MAX becomes SDS_MAX_QTY, with QTY
                // kept in its own column.
                var list3 = sideSelectClassInfo.SETITEM_INFO.ConvertAll(item =>
                    new SCD_SDSCL_T
                    {
                        SHOP_CD = AppConfig.Shop.Code,
                        SDS_CLS_NM = item.GROUP_NM,
                        QTY = item.QTY,
                        SDS_ORDER_SEQ = item.SEQ,
                        USE_YN = item.USE_YN,
                        KIOSK_USE_FG = item.KIOSK_USE_FG,
                        SDS_MAX_QTY = item.QTY_MAX,
                        SDS_GRP_CD = item.SDS_GRP_CD,
                        SDS_GRP_NM = item.SDS_GRP_NM,
                        SDS_CLS_CD = item.SDS_CLS_CD,
                        INS_DT = Ins_Dt
                    });

                if (!DbManager.Instance.SetDataTable(tableName3, list3, out errMsg, SetDataTableModes.DeleteAndInsert))
                {
                    //에러표시...
                    LogManager.Instance.Write("사이드 선택분류 정보 DB 저장 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return false;
                }
                else
                {
                    LogManager.Instance.Write($"사이드 선택분류 정보 DB 저장: " + list3.Count + "건", TAG);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// 사이드 선택분류[SCD_SDSCL_T] 테이블 정보를 통합서버로 송신하기 위한 포맷으로 변환한다.
        /// </summary>
        private bool GetSideSelectClass(out List<SetSideSelectClass_Req> setSideSelectClass_Req)
        {
            // The out list starts empty before the try, so every false return hands the caller an
            // empty list rather than null.
            setSideSelectClass_Req = new List<SetSideSelectClass_Req>();

            try
            {
                const string tableName = "SCD_SDSCL_T";
                if (!DbManager.Instance.GetDataTable(tableName, out DataTable dt, out string errMsg))
                {
                    LogManager.Instance.Write(string.Format("사이드 선택 분류 스키마[{0}] 조회 오류!!: " + errMsg, tableName), LogLevel.Error, TAG);
                    return false;
                }

                // Json.NET writes a DataTable as an array of row objects keyed by column name, so
                // this round trip maps each column onto the SCD_SDSCL_T property of the same name.
                var list = JsonConvert.DeserializeObject<List<SCD_SDSCL_T>>(JsonConvert.SerializeObject(dt));
                if(list == null)
                {
                    LogManager.Instance.Write("사이드 선택 분류 조회 오류!!", LogLevel.Error, TAG);
                    return false;
                }
                // Only identity, name, group and order fields are sent; QTY, SDS_MAX_QTY,
                // KIOSK_USE_FG and INS_DT from the table are left out.
                setSideSelectClass_Req = list.ConvertAll(item => new SetSideSelectClass_Req
                {
                    SHOP_CD = item.SHOP_CD,
                    SDS_CLS_CD = item.SDS_CLS_CD,
                    SDS_CLS_NM = item.SDS_CLS_NM,
                    SDS_GRP_CD = item.SDS_GRP_CD,
                    SDS_ORDER_SEQ = item.SDS_ORDER_SEQ,
                    USE_YN = item.USE_YN,
                    SDS_GRP_NM = item.SDS_GRP_NM
                });

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }

            return false;
        }

        /// <summary>
        /// 셋트상품(setGroup) 정보를 통합서버에 보내기 위한 형식으로 변환한다.
        /// 상품별로 set 그룹항목을 분류한다.
        /// </summary>
        private bool ConvertSubProductInfo(GetSetGroupInfo_Res getSetGroupInfo_Res, out Dictionary<string, JArray> subProductInfo)
        {
            // Initialized before the try so the caller gets a dictionary even on failure; an
            // exception partway through the loop leaves the entries added so far.
            subProductInfo = new Dictionary<string, JArray>();

            try
            {
                // Sorted by SEQ, so each product's JArray holds all of its set groups in SEQ order.
                foreach (var item in getSetGroupInfo_Res.SETGRP_INFO.OrderBy(item => item.SEQ).ToList())
                {
                    // First sighting of a product creates its array. Example: items (P1, SEQ 2),
                    // (P2, SEQ 1), (P1, SEQ 1) give P2: [SEQ 1] and P1: [SEQ 1, SEQ 2], since
                    // sorting happens before grouping and OrderBy keeps input order for equal SEQ.
                    if (!subProductInfo.ContainsKey(item.PROD_CD))
                    {
                        subProductInfo.Add(item.PROD_CD, new JArray());
                    }

                    // Each row holds six fields; QTY_MAX is not included here, unlike the rows
                    // built by the other overload.
                    JObject row = new JObject
                    {
                        { "PROD_CD", item.PROD_CD },
                        { "GROUP_NO", item.GROUP_NO },
                        { "GROUP_NM", item.GROUP_NM },
                        { "QTY", item.QTY },
                        { "SEQ", item.SEQ },
                        { "USE_YN", item.USE_YN }
                    };

                    subProductInfo[item.PROD_CD].Add(row);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Builds set groups from two sources, side attribute codes matched to products by
        /// SDA_CLS_CD and side select classes matched by group code. It combines them into one
        /// list, sorts it by SEQ and GROUP_NO and splits it into arrays keyed by product code.
        /// Several input objects are changed along the way.
        /// </summary>
        private bool ConvertSubProductInfo(GetProductInfo_Res productInfo, GetSideAttributeCodeInfo_Res sideAttributeCodeInfo, GetSideAttributeClassInfo_Res sideAttributeClassInfo, GetSideSelectGroupInfo_Res sideSelectGroupInfo, GetSideSelectClassInfo_Res sideSelectClassInfo, out Dictionary<string, JArray> subProductInfo)
        {
            subProductInfo = new Dictionary<string, JArray>();
            try
            {
                // Every response and its list must be present; otherwise it returns false with an
                // empty dictionary.
                if (productInfo == null || productInfo.PROD_LIST == null ||
                    sideAttributeCodeInfo == null || sideAttributeCodeInfo.SETITEM_INFO == null ||
                    sideAttributeClassInfo == null || sideAttributeClassInfo.SETITEM_INFO == null ||
                    sideSelectGroupInfo == null || sideSelectGroupInfo.SETITEM_INFO == null ||
                    sideSelectClassInfo == null || sideSelectClassInfo.SETITEM_INFO == null)
                {
                    return false;
                }

                /* 사이드 속성분류 */
                foreach (var item in sideAttributeClassInfo.SETITEM_INFO)
                {
                    // Copies the class name into GROUP_NM and the class USE_YN onto every code
                    // item sharing its SDA_CLS_CD, changing the caller's objects; code items with
                    // no matching class keep their own values.
                    foreach (var sideAttributeCodeItem in sideAttributeCodeInfo.SETITEM_INFO)
                    {
                        if (item.SDA_CLS_CD == sideAttributeCodeItem.SDA_CLS_CD)
                        {
                            sideAttributeCodeItem.GROUP_NM = item.SDA_CLS_NM;
                            sideAttributeCodeItem.USE_YN = item.USE_YN;
                        }
                    }
                }

                // Collects one copy of a code item per product that uses its attribute class, so a
                // code item matching three products yields three entries.
                List<SideAttributeCodeSetItemInfo> sideAttributeSetItemInfo = new List<SideAttributeCodeSetItemInfo>();
                foreach (var sideAttributeCodeItem in sideAttributeCodeInfo.SETITEM_INFO)
                {
                    foreach (var productItem in productInfo.PROD_LIST)
                    {
                        if (sideAttributeCodeItem.SDA_CLS_CD == productItem.SDA_CLS_CD)
                        {
                            // Each product with a matching SDA_CLS_CD gets its own copy of the
                            // SideAttributeCodeSetItemInfo, tagged with that product.
                            var productAttributeCodeItem = JsonConvert.DeserializeObject<SideAttributeCodeSetItemInfo>(JsonConvert.SerializeObject(sideAttributeCodeItem));
                            productAttributeCodeItem.PROD_I_CD = productItem.PROD_CD;
                            // Every attribute group is given SEQ 1, so after the final SEQ sort
                            // these rows come before select rows with a higher SEQ and interleave
                            // by GROUP_NO with any select rows whose SEQ is 1.
                            productAttributeCodeItem.SEQ = 1;
                            sideAttributeSetItemInfo.Add(productAttributeCodeItem);
                        }
                    }
                }

                // Default result when no product matches: an empty-string SETITEM_INFO and a count
                // of 0.
                JObject sideAttributeCodeProductInfo = new JObject
                {
                    { "SETITEM_INFO", "" },
                    { "SETITEM_CNT", 0 }
                };
                // CopyToDataTable throws on an empty sequence, so the grouping runs only when at
                // least one row exists.
                if (sideAttributeSetItemInfo.Count > 0)
                {
                    // Round-trips the list through a DataTable, groups rows by GROUP_NO and
                    // PROD_I_CD, and keeps the row with the lowest SDA_CLS_CD in each group.
                    // Example: product P1 with rows (GROUP_NO "A", SDA_CLS_CD "02") and ("A",
                    // "01") keeps only the "01" row. The survivors become set-group rows with
                    // PROD_I_CD as PROD_CD.
                    var setGroup = JsonConvert.DeserializeObject<List<SideAttributeCodeSetItemInfo>>(JsonConvert.SerializeObject(Util.JsonToDataTable(JsonConvert.SerializeObject(sideAttributeSetItemInfo)).AsEnumerable().GroupBy(r => new { GROUP_NO = r["GROUP_NO"], PROD_I_CD = r["PROD_I_CD"] }).Select(g => g.OrderBy(r => r["SDA_CLS_CD"]).First()).CopyToDataTable())).ConvertAll(item =>
                        new TBO_PRODM_T_SET_GROUP
                        {
                            PROD_CD = item.PROD_I_CD,
                            GROUP_NO = item.GROUP_NO,
                            GROUP_NM = item.GROUP_NM,
                            QTY = item.QTY,
                            QTY_MAX = item.QTY_MAX,
                            SEQ = item.SEQ,
                            USE_YN = item.USE_YN,
                            SDA_CLS_CD = item.SDA_CLS_CD
                        });

                    // The placeholder string is replaced by a parsed array, and the count is set
                    // to match it.
                    sideAttributeCodeProductInfo["SETITEM_INFO"] = JToken.Parse(JsonConvert.SerializeObject(setGroup));
                    sideAttributeCodeProductInfo["SETITEM_CNT"] = setGroup.Count;
                }

                /* 사이드 선택분류 */
                GetProductInfo_Res productInfo_Res = productInfo;
                // These locals refer to the same response objects as the parameters, so the
                // changes below also reach the caller's instances.
                GetSideSelectGroupInfo_Res sideSelectGroupInfo_Res = sideSelectGroupInfo;
                GetSideSelectClassInfo_Res sideSelectClassInfo_Res = sideSelectClassInfo;
                // Same group-name fill as in SaveSubProductInfo: SDS_GRP_NM is copied from the
                // matching select group, and the last match wins.
                foreach (var item in sideSelectClassInfo_Res.SETITEM_INFO)
                {
                    if (!string.IsNullOrEmpty(item.SDS_GRP_CD))
                    {
                        foreach (var sideSelectClassGroupItem in sideSelectGroupInfo_Res.SETITEM_INFO)
                        {
                            if (sideSelectClassGroupItem.SDS_GRP_CD == item.SDS_GRP_CD)
                            {
                                item.SDS_GRP_NM = sideSelectClassGroupItem.SDS_GRP_NM;
                            }
                        }
                    }
                }

                List<SideSelectClassSetItemInfo> sideSelectClassSetItemInfo = new List<SideSelectClassSetItemInfo>();
                // Products without SDS_GRP_CD are skipped entirely.
                foreach (var productItem in productInfo_Res.PROD_LIST)
                {
                    if (!string.IsNullOrEmpty(productItem.SDS_GRP_CD))
                    {
                        foreach (var sideSelectClassItem in sideSelectClassInfo_Res.SETITEM_INFO)
                        {
                            // Takes the part of GROUP_NO before the first "%" and drops its first
                            // three characters before comparing. Example: "ABC12%X" gives "ABC12",
                            // then "12", which matches a product whose SDS_GRP_CD is "12". A first
                            // part shorter than three characters, or a null GROUP_NO, throws, and
                            // the catch makes the whole method return false.
                            if (productItem.SDS_GRP_CD == sideSelectClassItem.GROUP_NO.Split("%")[0].Substring(3))
                            {
                                // Tags the class item with the current product.
                                sideSelectClassItem.PROD_CD = productItem.PROD_CD;
                            }
                            // Only items tagged with the current product are added, each as its
                            // own copy.
                            if (sideSelectClassItem.PROD_CD == productItem.PROD_CD)
                            {
                                //사이드속성 포스에서 안 보냄. 키오스크 사용여부가 Y이면 QTY 1로 설정
                                if (!string.IsNullOrEmpty(sideSelectClassItem.KIOSK_USE_FG) && sideSelectClassItem.KIOSK_USE_FG == "Y")
                                {
                                    // This quantity change stays on the shared class item, so
                                    // later copies of it also carry QTY 1.
                                    sideSelectClassItem.QTY = 1;
                                }
                                // The JSON round trip makes an independent copy, so later
                                // retagging of the same item does not change entries already
                                // collected.
                                sideSelectClassSetItemInfo.Add(JsonConvert.DeserializeObject<SideSelectClassSetItemInfo>(JsonConvert.SerializeObject(sideSelectClassItem)));
                            }
                        }
                    }
                }

                // Same empty default as the attribute side, used when no select class matched any
                // product.
                JObject sideSelectClassProductInfo = new JObject
                {
                    { "SETITEM_INFO", "" },
                    { "SETITEM_CNT", 0 }
                };
                if (sideSelectClassSetItemInfo.Count > 0)
                {
                    // Unlike the attribute rows, these carry SDS_CLS_CD instead of SDA_CLS_CD and
                    // keep the SEQ from the data.
                    List<TBO_PRODM_T_SET_GROUP> setGroup = sideSelectClassSetItemInfo.ConvertAll(item =>
                        new TBO_PRODM_T_SET_GROUP
                        {
                            PROD_CD = item.PROD_CD,
                            GROUP_NO = item.GROUP_NO,
                            GROUP_NM = item.GROUP_NM,
                            QTY = item.QTY,
                            QTY_MAX = item.QTY_MAX,
                            SEQ = item.SEQ,
                            USE_YN = item.USE_YN,
                            SDS_CLS_CD = item.SDS_CLS_CD,
                        });

                    sideSelectClassProductInfo["SETITEM_INFO"] = JToken.Parse(JsonConvert.SerializeObject(setGroup));
                    sideSelectClassProductInfo["SETITEM_CNT"] = setGroup.Count;
                }

                /* 셋트상품 Merge */
                string jsonResult = string.Empty;
                // Counts are read back from the JSON objects to choose which source or sources
                // feed the result.
                int attCnt = sideAttributeCodeProductInfo["SETITEM_CNT"].Value<int>();
                int selCnt = sideSelectClassProductInfo["SETITEM_CNT"].Value<int>();

                if (attCnt > 0 && selCnt > 0)
                {
                    // With Json.NET's default merge settings the two SETITEM_INFO arrays are
                    // concatenated, select rows first, and SETITEM_CNT takes the attribute count.
                    // Only SETITEM_INFO is read afterwards.
                    sideSelectClassProductInfo.Merge(sideAttributeCodeProductInfo);
                    jsonResult = Util.ToString(sideSelectClassProductInfo);
                }
                else
                {
                    if (attCnt > 0)
                    {
                        jsonResult = Util.ToString(sideAttributeCodeProductInfo);
                    }
                    else if (selCnt > 0)
                    {
                        jsonResult = Util.ToString(sideSelectClassProductInfo);
                    }
                    else
                    {
                        // Neither source has rows, so the default object with the empty-string
                        // SETITEM_INFO is passed on.
                        jsonResult = Util.ToString(sideSelectClassProductInfo);
                    }
                }

                // Turns the SETITEM_INFO array into a DataTable so a DataView can sort it.
                var dataTable = Util.JobjectToDataTable(Util.JsonParse(jsonResult), "SETITEM_INFO");
                if(dataTable.Rows.Count > 0)
                {
                    var dataView = dataTable.DefaultView;
                    // Sorts by SEQ, then GROUP_NO, and ToTable returns the rows as a sorted copy.
                    // Example: rows (SEQ 2, "B"), (SEQ 1, "C"), (SEQ 1, "A") come out as (1, "A"),
                    // (1, "C"), (2, "B"), and each product's array keeps that order.
                    dataView.Sort = "SEQ ASC, GROUP_NO ASC";
                    dataTable = dataView.ToTable();

                    var reNewTables = JsonConvert.DeserializeObject<List<TBO_PRODM_T_SET_GROUP>>(JsonConvert.SerializeObject(dataTable));
                    foreach (var item in reNewTables)
                    {
                        if (!subProductInfo.ContainsKey(item.PROD_CD))
                        {
                            subProductInfo.Add(item.PROD_CD, new JArray());
                        }
                        // Each product row is stored with every TBO_PRODM_T_SET_GROUP field,
                        // including QTY_MAX and the class codes, unlike the six-field rows of the
                        // other overload.
                        JToken jtoken = JToken.Parse(JsonConvert.SerializeObject(item));
                        subProductInfo[item.PROD_CD].Add(jtoken);
                    }
                }
                
                // True is returned even when no rows were produced, leaving the dictionary empty.
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// 사이드 속성분류 [SCD_SDACL_T] 테이블 정보를 통합서버로 송신하기 위한 포맷으로 변환한다.
        /// </summary>
        private bool GetSideAttributeClass(out List<SetSideAttributeClass_Req> setSideAttributeClass_Req)
        {
            // Starts as an empty list so failure paths never return null.
            setSideAttributeClass_Req = new List<SetSideAttributeClass_Req>();

            try
            {
                const string tableName = "SCD_SDACL_T";
                if (!DbManager.Instance.GetDataTable(tableName, out DataTable dt, out string errMsg))
                {
                    LogManager.Instance.Write(string.Format("사이드 속성 분류 스키마[{0}] 조회 오류!!: " + errMsg, tableName), LogLevel.Error, TAG);
                    return false;
                }

                // Same DataTable-to-typed-list round trip as GetSideSelectClass.
                var list = JsonConvert.DeserializeObject<List<SCD_SDACL_T>>(JsonConvert.SerializeObject(dt));
                if (list == null)
                {
                    LogManager.Instance.Write("사이드 속성 분류 조회 오류!!", LogLevel.Error, TAG);
                    return false;
                }
                // Only class code, name, use flag and order are sent; SHOP_CD and INS_DT are left
                // out.
                setSideAttributeClass_Req = list.ConvertAll(item => new SetSideAttributeClass_Req
                {
                    SDA_CLS_CD = item.SDA_CLS_CD,
                    SDA_CLS_NM = item.SDA_CLS_NM,
                    USE_YN = item.USE_YN,
                    SDA_ORDER_SEQ = item.SDA_ORDER_SEQ
                });

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }

            return false;
        }

        /// <summary>
        /// 공통 코드 조회
        /// </summary>
        private bool GetComCodeValue(string comCodeFlag, string comCode, out string comCodeValue1, out string comCodeValue2)
        {
            // Both outputs start empty, so any false return leaves them as empty strings.
            comCodeValue1 = string.Empty;
            comCodeValue2 = string.Empty;

            try
            {
                // Single quotes are doubled so a value such as O'K becomes 'O''K' inside the SQL
                // literal; a null argument formats as an empty string, giving = ''.
                string query = string.Format(@"Select COM_CD_ITEM_01, COM_CD_ITEM_02
                                             From   CCD_CODEM_T
                                             WHERE  COM_CD_FG = '{0}'
                                             And    COM_CD = '{1}'", comCodeFlag?.Replace("'", "''"), comCode?.Replace("'", "''"));
                if (!DbManager.Instance.GetDataTable(out DataTable dataTable, out string errMsg, "", "", query))
                {
                    LogManager.Instance.Write("VAN_CD[SCD_SHOPS_T] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return false;
                }

                // Only the first row is used; no rows falls through to false with empty outputs.
                if (dataTable.Rows.Count > 0)
                {
                    // DBNull converts to an empty string here, so a null column yields "" rather
                    // than throwing.
                    comCodeValue1 = dataTable.Rows[0]["COM_CD_ITEM_01"].ToString().Trim();
                    comCodeValue2 = dataTable.Rows[0]["COM_CD_ITEM_02"].ToString().Trim();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        //출력옵션
        private void SetUsePrintPolicy()
        {
            try
            {
                // Runs only on OKPOS and only when a print setting is configured; otherwise
                // nothing is sent.
                if (AppConfig.GetPosType().Equals(PosType.OKPOS) && !string.IsNullOrEmpty(AppConfig.ShopEnv.PrintUseYn))
                {
                    // CONNKEY and OkposShopCd come from AppConfig, values that GetOkposConnkey
                    // stores.
                    OkSetPolicy_Req okSetPolicyReq = new OkSetPolicy_Req
                    {
                        WORK_CD = "N999",
                        COMMAND = "store/setting_policy",
                        DIRECTION = "EXT_TO_POS",
                        EXTERNAL_CODE = AppConfig.Shop.ExternalCode,
                        CONN_KEY = AppConfig.Shop.CONNKEY,
                        SHOP_CD = AppConfig.Shop.OkposShopCd
                    };

                    // PrintUseYn "1" sends "Y"; any other non-empty value sends "N". The
                    // sale-cancel fields are fixed.
                    OkSetPolicy_Req_Data data = new OkSetPolicy_Req_Data
                    {
                        SALE_CANCEL_OPTION = "0",
                        SALE_CANCEL_USE_YN = "Y",
                        PRINT_USE_YN = AppConfig.ShopEnv.PrintUseYn.Equals("1") ? "Y" : "N",
                        ORDER_INFO_TYPE = AppConfig.ShopEnv.OrderHistoryType
                    };
                    okSetPolicyReq.DATA = data;
            
                    var req = JsonConvert.SerializeObject(okSetPolicyReq);                  
                    // A failed request writes two log entries: the command name to the list box
                    // and the error text to the file. Nothing is retried.
                    if (!this._posController.Request("", req, out var recvData, out var errMsg))
                    {
                        LogManager.Instance.Write("[OKDC] 정책 설정 실패!! (" + DataProvider.GetValue(req, "COMMAND") + ")", LogOption.ListBox, LogLevel.Error, TAG);
                        LogManager.Instance.Write("[OKDC] 정책 설정 실패!! ===> " + errMsg, LogOption.File, LogLevel.Error, TAG);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        private void GetOkposConnkey()
        {
            try
            {
                // Non-OKPOS types skip the request entirely.
                PosType curPosType = AppConfig.GetPosType();
                if (curPosType == PosType.OKPOS)
                {
                    string req = DataProvider.CreateReqNKData("store/req_connkey");
                    // A failed request returns without logging, leaving the stored key unchanged.
                    if (!this._posController.Request("", req, out var recvData, out var errMsg))
                    {
                        return;
                    }
                    else
                    {
                        // A response that fails DataProvider's check also returns silently.
                        if (!DataProvider.CheckRespNKData(recvData, out JObject result))
                        {
                            return;
                        }

                        AppConfig.TempCONNKEY = DataProvider.GetValue(recvData, "CONNKEY");
                        // The stored key, shop code and saved config change only when CONNKEY was
                        // returned.
                        if (AppConfig.TempCONNKEY != null)
                        {
                            AppConfig.Shop.CONNKEY = DataProvider.GetValue(recvData, "CONNKEY");
                            AppConfig.Shop.OkposShopCd = DataProvider.GetValue(recvData, "SHOP_CD");
                            AppConfig.Save();
                        }
                        // This success entry is written whether or not a CONNKEY was stored.
                        LogManager.Instance.Write("[OKDC] 매장키 조회 성공", LogOption.ListBox, TAG);
                        // Only asterisks matching the key's length reach the log file, and a null
                        // key writes none, so the key itself never appears in the log.
                        LogManager.Instance.Write("CONNKEY 매장키 조회 결과 : " + new string('*', AppConfig.Shop.CONNKEY?.Length ?? 0), LogOption.File, TAG);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }
        #endregion
    }
}

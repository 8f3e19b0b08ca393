/*
 * Keeps shop settings and master data in step between the local database, the in-memory AppConfig
 * and the ASP server. The bool setters for codes H52, H53, H55, H60, H64 and H68 read one value
 * each from SCD_ENVPS_T through GetEnvSetValue, put in a default only when both the database and
 * AppConfig.ShopEnv are empty, save AppConfig, and return true only when the stored value changed.
 * The Set*Info methods and SaveProductInfo turn server responses for tables, three levels of
 * product classes and products into row objects, then replace the local tables with them through
 * DbManager.Instance.SetDataTable. The Sync*ToAsp methods read TBO_TABLE_T and the side-menu
 * classes back out and post them to SvrApp/TO000.java through _aspController, so SetTableInfo must
 * fill TBO_TABLE_T before SyncTableGroupToAsp or SyncTableToAsp upload it. Caught exceptions are
 * logged under TAG and give a false result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GartaZa.data.model.Asp;
using GartaZa.data.model.DataTable;
using GartaZa.data.model.Pos;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using static Nice.Com.Util;

namespace GartaZa
{
    public partial class SyncManager
    {
        /// <summary>
        /// Loads setting H51 into AppConfig.ShopEnv.ProdLangOfOrdList. A row from the database wins
        /// over the current value. With no row the value becomes "00", and that is the only path
        /// here that calls AppConfig.Save.
        /// </summary>
        void SetProdLangOfOrdList()
        {
            try
            {
                string cd = "H51";

                // The shop code has its single quotes doubled so it can sit inside the quoted
                // literal. The code H51 is a fixed constant, so it needs no escaping.
                string sql = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'"                                               
                                               , AppConfig.Shop.Code?.Replace("'", "''")
                                               ,cd );

                DataTable dt;
                string msg;
                // When the query fails, the method logs and returns before touching
                // ProdLangOfOrdList, so the old value stays in place and no default is written.
                if (!DbManager.Instance.GetDataTable("", out dt, out msg, "", "", sql))
                {
                    LogManager.Instance.Write("환경설정[" + cd + "] 조회 오류!!: " + msg, LogLevel.Error, TAG);
                    return;
                }

                if (dt.Rows.Count > 0)
                {
                    // Only the first row is read. A database NULL turns into an empty string
                    // through ToString, and Trim cannot return null, so every row that is found,
                    // even a blank one, takes the branch below.
                    var curValue = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (curValue != null) {
                        // This return skips AppConfig.Save, so a value read from the database is
                        // changed in memory only on this path.
                        AppConfig.ShopEnv.ProdLangOfOrdList = curValue;
                        return;
                    }
                }
                // This line is reached only when the query returned no rows. For example, a shop
                // with no H51 entry ends up with "00", which is then saved to disk.
                AppConfig.ShopEnv.ProdLangOfOrdList = "00";
                AppConfig.Save();
                
                return;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Syncs setting H52 into UseNewOrderAlarm and returns true only when the in-memory value
        /// was replaced. Callers can use that to react only to a real change. AppConfig.Save runs
        /// in the finally block whether or not anything changed.
        /// </summary>
        bool SetUseNewOrderAlarm()
        {
            try
            {
                string envValue;
                // The bool result is ignored. GetEnvSetValue leaves envValue empty both when no
                // row exists and when the query fails, so both cases are treated here as "no
                // database value".
                this.GetEnvSetValue("H52", out envValue);
                // Worked cases: stored "" and database "" gives "00", which is assigned, so true.
                // Stored "01" and database "00" replaces the value, so true. Stored "01" and
                // database "" leaves envValue empty and goes to the else branch, so the stored
                // "01" is kept and the result is false.
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseNewOrderAlarm) && string.IsNullOrEmpty(envValue))
                {
                    envValue = "00";
                }
                // An empty envValue here means the stored value is non-empty. In that case the
                // stored value is left alone instead of being cleared.
                if (!string.IsNullOrEmpty(envValue))
                {
                    // UseNewOrderAlarm is not null at this point. Either envValue was set
                    // to "00" because it was empty, or it is empty in the database and we reach
                    // the else branch. A null stored value with a non-empty database value would
                    // throw, and the catch would return false.
                    if (!AppConfig.ShopEnv.UseNewOrderAlarm.Equals(envValue))
                    {
                        AppConfig.ShopEnv.UseNewOrderAlarm = envValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Because Save sits in finally, it also runs on the false paths and after a caught
                // exception, so every call writes AppConfig out once.
                AppConfig.Save();
            }
            return false;
        }

        /// <summary>
        /// Same flow as SetUseNewOrderAlarm, applied to code H53 and UseNewOrderAlarmCycle, with
        /// "00" as the default when both sides are empty.
        /// </summary>
        bool SetUseNewOrderAlarmCycle()
        {
            try
            {
                string envValue;
                this.GetEnvSetValue("H53", out envValue);
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseNewOrderAlarmCycle) && string.IsNullOrEmpty(envValue))
                {
                    envValue = "00";
                }
                if (!string.IsNullOrEmpty(envValue))
                {
                    // A null UseNewOrderAlarmCycle together with a non-empty database value makes
                    // this Equals call throw. The catch logs it, and the method returns false
                    // after Save.
                    if (!AppConfig.ShopEnv.UseNewOrderAlarmCycle.Equals(envValue))
                    {
                        AppConfig.ShopEnv.UseNewOrderAlarmCycle = envValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.Save();
            }
            return false;
        }

        /// <summary>
        /// Same flow for code H55 and UseTicketProd. The default here is the one-character "0", not
        /// "00".
        /// </summary>
        bool SetUseTicketProd()
        {
            try
            {
                string envValue;
                this.GetEnvSetValue("H55", out envValue);
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseTicketProd) && string.IsNullOrEmpty(envValue))
                {
                    envValue = "0";
                }
                if (!string.IsNullOrEmpty(envValue))
                {
                    if (!AppConfig.ShopEnv.UseTicketProd.Equals(envValue))
                    {
                        AppConfig.ShopEnv.UseTicketProd = envValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.Save();
            }
            return false;
        }


        /// <summary>
        /// Same flow for code H60 and OrderHistoryType. When both the database and the stored value
        /// are empty, it defaults to "1".
        /// </summary>
        bool SetOrderHistoryType()
        {
            try
            {
                string sqlValue;
                this.GetEnvSetValue("H60", out sqlValue);
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.OrderHistoryType) && string.IsNullOrEmpty(sqlValue))
                {
                    sqlValue = "1";
                }

                if (!string.IsNullOrEmpty(sqlValue)) {

                    if (!AppConfig.ShopEnv.OrderHistoryType.Equals(sqlValue))
                    {
                        AppConfig.ShopEnv.OrderHistoryType = sqlValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.Save();
            }
            return false;
        }


        /// <summary>
        /// Same flow for code H64 and UseNotice, with a default of "0". The result is true only
        /// when UseNotice was replaced.
        /// </summary>
        bool SetNotice()
        {
            try
            {
                string posValue;
                this.GetEnvSetValue("H64", out posValue);
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseNotice) && string.IsNullOrEmpty(posValue))
                {
                    posValue = "0";
                }
                if (!string.IsNullOrEmpty(posValue)) {
                    if (!AppConfig.ShopEnv.UseNotice.Equals(posValue))
                    {
                        AppConfig.ShopEnv.UseNotice = posValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.Save();
            }
            return false;
        }

        /// <summary>
        /// Same flow for code H68 and UseStockMgr, with a default of "0". AppConfig.Save again runs
        /// from finally on every path.
        /// </summary>
        bool SetStockMgr()
        {
            try
            {
                string posValue;
                this.GetEnvSetValue("H68", out posValue);
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseStockMgr) && string.IsNullOrEmpty(posValue))
                {
                    posValue = "0";
                }
                if (!string.IsNullOrEmpty(posValue))
                {
                    if (!AppConfig.ShopEnv.UseStockMgr.Equals(posValue))
                    {
                        AppConfig.ShopEnv.UseStockMgr = posValue;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                AppConfig.Save();
            }
            return false;
        }

        /// <summary>
        /// Uploads the distinct floor groups found in TBO_TABLE_T to the ASP server as message
        /// TO130. It returns false if the local read, the request or the response check fails.
        /// </summary>
        bool SyncTableGroupToAsp()
        {
            try
            {
                // GetTableGroupInfo reads the local TBO_TABLE_T, so this sends whatever the last
                // SetTableInfo stored there.
                if (!GetTableGroupInfo(out List<SetTableGroupInfo_Req> setTableGroupInfo_Req))
                {
                    return false;
                }

                // The item count passed is the list size. An empty table still returns true from
                // GetTableGroupInfo, so a request with a count of 0 is sent.
                string reqData = AspDataProvider.CreateMstReqData( "TO130"
                                                                 , setTableGroupInfo_Req
                                                                 , -1
                                                                 , setTableGroupInfo_Req.Count
                                                                 , "");
                // A transport failure returns false without logging here. errMsg is not used.
                if (!_aspController.Request("SvrApp/TO000.java", reqData, out string recvData, out string errMsg))
                {
                    return false;
                }

                // Even when the request succeeded, a response that CheckRespData rejects is logged
                // and reported as false.
                if (!AspDataProvider.CheckRespData(recvData, out XmlDocument xmlResp))
                {
                    LogManager.Instance.Write("[ASP] 테이블그룹 정보 서버 업로드 실패", LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("[ASP] 테이블그룹 정보 서버 업로드: " + setTableGroupInfo_Req.Count.ToString () + "건", TAG);

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Uploads every row of TBO_TABLE_T as message TO140. Each table carries its floor code as
        /// TG_CD, linking it to the groups sent by SyncTableGroupToAsp.
        /// </summary>
        bool SyncTableToAsp()
        {
            try
            {
                if (!GetTableInfo(out List<SetTableInfo_Req> setTableInfo_Req))
                {
                    return false;
                }

                // Unlike SyncSubProductToAsp, this sends the request even when the table list is
                // empty.
                string reqData = AspDataProvider.CreateMstReqData( "TO140"
                                                                 , setTableInfo_Req
                                                                 , -1
                                                                 , setTableInfo_Req.Count
                                                                 , "");
                if (!_aspController.Request("SvrApp/TO000.java", reqData, out string recvData, out string errMsg))
                {
                    return false;
                }

                if (!AspDataProvider.CheckRespData(recvData, out XmlDocument xmlResp))
                {
                    LogManager.Instance.Write("[ASP] 테이블 정보 서버 업로드 실패", TAG);
                    return false;
                }

                LogManager.Instance.Write("[ASP] 테이블 정보 서버 업로드: " + setTableInfo_Req.Count.ToString() + "건", TAG);

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// 서브상품
        /// </summary>
        /// <returns></returns>
        bool SyncSubProductToAsp()
        {
            // Uploads side-menu class data. Each upload's failure is only logged, so the method
            // returns true unless an exception is thrown.
            try
            {
                // META and every POS type other than OKPOS send only the side selection classes
                // (TO100). OKPOS sends its side attribute classes (TO110) first and then the
                // selection classes.
                switch (AppConfig.GetPosType())
                {
                    case PosType.META:
                    default:
                        // The upload is skipped when the read fails or returns no rows, so an
                        // empty list is never posted.
                        if (GetSideSelectClass(out List<SetSideSelectClass_Req> setSideSelectClass_Req))
                        {
                            if (setSideSelectClass_Req.Count > 0)
                            {
                                string reqData = AspDataProvider.CreateMstReqData( "TO100"
                                                                                 , setSideSelectClass_Req
                                                                                 , -1
                                                                                 , setSideSelectClass_Req.Count
                                                                                 , "");
                                // The Request result is ignored. CheckRespData still inspects
                                // recvData, so a transport failure shows up only as the logged
                                // upload failure.
                                _aspController.Request("SvrApp/TO000.java", reqData, out string recvData, out string errMsg);

                                if (!AspDataProvider.CheckRespData(recvData, out XmlDocument xmlResp))
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 선택 분류 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                }
                                else
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 선택 분류 정보 서버 업로드: " + setSideSelectClass_Req.Count.ToString() + "건", TAG);
                                }
                            }
                        }
                        break;

                    case PosType.OKPOS:
                        // This is the OKPOS-only step. The attribute classes go out as TO110
                        // before the shared TO100 upload below.
                        if (GetSideAttributeClass(out List<SetSideAttributeClass_Req> setSideAttributeClass_Req))
                        {
                            if (setSideAttributeClass_Req.Count > 0)
                            {
                                string reqData = AspDataProvider.CreateMstReqData("TO110"
                                                                                 , setSideAttributeClass_Req
                                                                                 , -1
                                                                                 , setSideAttributeClass_Req.Count
                                                                                 , "");
                                _aspController.Request("SvrApp/TO000.java", reqData, out string recvData, out string errMsg);

                                if (!AspDataProvider.CheckRespData(recvData, out XmlDocument xmlResp))
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 속성 분류 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                }
                                else
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 속성 분류 정보 서버 업로드: " + setSideAttributeClass_Req.Count.ToString() + "건", TAG);
                                }
                            }
                        }

                        // This is the same TO100 upload as in the META/default branch. It runs
                        // after the TO110 attempt whether or not that attempt succeeded.
                        if (GetSideSelectClass(out List<SetSideSelectClass_Req> setSideSelectClass_Req_Ok))
                        {
                            if (setSideSelectClass_Req_Ok.Count > 0)
                            {
                                string reqData = AspDataProvider.CreateMstReqData( "TO100"
                                                                                 , setSideSelectClass_Req_Ok
                                                                                 , -1
                                                                                 , setSideSelectClass_Req_Ok.Count
                                                                                 , "");
                                _aspController.Request("SvrApp/TO000.java", reqData, out string recvData, out string errMsg);

                                if (!AspDataProvider.CheckRespData(recvData, out XmlDocument xmlResp))
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 선택 분류 정보 서버 업로드 실패", LogLevel.Error, TAG);
                                }
                                else
                                {
                                    LogManager.Instance.Write("[ASP] 사이드 선택 분류 정보 서버 업로드: " + setSideSelectClass_Req_Ok.Count.ToString() + "건", TAG);
                                }
                            }
                        }
                        break;
                }

                // This is reached even after failed uploads, because those are only logged.
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Replaces the local TBO_TABLE_T with the server's table list. The Sync*ToAsp methods
        /// later read this table back.
        /// </summary>
        bool SetTableInfo(GetTableInfo_Res getTableInfo_Res)
        {
            try
            {
                // A missing response or a missing TBL_LIST returns false before any database
                // write, so the existing rows are kept.
                if (getTableInfo_Res == null || getTableInfo_Res?.TBL_LIST == null)
                {
                    return false;
                }

                // One timestamp is taken before mapping, so every row written in this call has the
                // same INS_DT.
                string insDate = Nice.Com.Util.GetDateTimeNow();

                // The server's SEQ becomes TBL_SEQ. The other fields keep their names.
                List<TBO_TABLE_T> tboTableT_req = getTableInfo_Res.TBL_LIST.ConvertAll(delegate (TableInfo item) {                    
                return new TBO_TABLE_T
                    {
                        TBL_NO = item.TBL_NO
                        ,TBL_NM = item.TBL_NM
                        ,TBL_SEQ = item.SEQ
                        ,FLOOR = item.FLOOR
                        ,USE_YN = item.USE_YN
                        ,FLOOR_NM = item.FLOOR_NM                        
                        ,INS_DT = insDate
                    };
                });


                // DeleteAndInsert mode is used, so the stored table set is replaced by this list
                // rather than merged with it.
                if (!DbManager.Instance.SetDataTable("TBO_TABLE_T", tboTableT_req, out string msg, SetDataTableModes.DeleteAndInsert))
                {
                    LogManager.Instance.Write("테이블 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("테이블 정보 DB 저장: " + tboTableT_req.Count.ToString () + "건", TAG);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Builds the TO130 floor-group list from TBO_TABLE_T. The out list starts empty, so
        /// callers get a non-null list even when the method returns false.
        /// </summary>
        bool GetTableGroupInfo(out List<SetTableGroupInfo_Req> setTableGroupInfo_Req)
        {
            setTableGroupInfo_Req = new List<SetTableGroupInfo_Req>();

            try
            {
                string msg = string.Empty;
                // DISTINCT applies to the FLOOR and FLOOR_NM pair. For example, rows (1,"1F"),
                // (1,"1F") and (2,"2F") give two groups, but a floor code stored with two
                // different names gives two entries with the same TG_CD.
                string sql = string.Format(@"SELECT DISTINCT FLOOR, FLOOR_NM FROM {0}"
                                           , define.AgentDefine.DbTableName.TBO_TABLE_T.ToString ());
                if (!DbManager.Instance.GetDataTable(out DataTable dataTable, out msg, "", "", sql))
                {
                    LogManager.Instance.Write(string.Format("테이블스키마[{0}] 조회 오류!!: " + msg, define.AgentDefine.DbTableName.TBO_TABLE_T.ToString())
                        , LogLevel.Error, TAG);
                    return false;
                }

                // The DataTable is serialized to a JSON array of row objects and then
                // deserialized, which maps columns to TBO_TABLE_T properties by name. Properties
                // with no selected column keep their defaults.
                List<TBO_TABLE_T> tboTableT_req = JsonConvert.DeserializeObject<List<TBO_TABLE_T>>(JsonConvert.SerializeObject(dataTable));

                if (tboTableT_req == null)
                {
                    LogManager.Instance.Write("테이블그룹 조회 오류!!", LogLevel.Error, TAG);
                    return false;
                }

                // FLOOR becomes the group code TG_CD, and FLOOR_NM becomes its name.
                setTableGroupInfo_Req = tboTableT_req.ConvertAll(delegate (TBO_TABLE_T item) {

                    return new SetTableGroupInfo_Req
                    {
                        TG_CD = item.FLOOR
                        ,TG_NM = item.FLOOR_NM
                    };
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
        /// Builds the TO140 table list from all TBO_TABLE_T rows. As in GetTableGroupInfo, the out
        /// list starts empty.
        /// </summary>
        bool GetTableInfo(out List<SetTableInfo_Req> setTableInfo_Req)
        {
            setTableInfo_Req = new List<SetTableInfo_Req>();

            try
            {
                string msg = string.Empty;
                // The table name is passed with an empty SQL string, unlike GetTableGroupInfo,
                // which supplies its own SELECT.
                if (!DbManager.Instance.GetDataTable(define.AgentDefine.DbTableName.TBO_TABLE_T.ToString (), out DataTable dataTable, out msg, "", "", ""))
                {
                    LogManager.Instance.Write(string.Format("테이블스키마[{0}] 조회 오류!!: " + msg, define.AgentDefine.DbTableName.TBO_TABLE_T.ToString ())
                        , LogLevel.Error, TAG);
                    return false;
                }

                List<TBO_TABLE_T> tboTableT_req = JsonConvert.DeserializeObject<List<TBO_TABLE_T>>(JsonConvert.SerializeObject(dataTable));

                if (tboTableT_req == null)
                {
                    LogManager.Instance.Write("테이블 조회 오류!!", LogLevel.Error, TAG);
                    return false;
                }

                // Each table keeps its floor code as TG_CD, the same code that GetTableGroupInfo
                // sends as the group key.
                setTableInfo_Req = tboTableT_req.ConvertAll(delegate (TBO_TABLE_T item) {

                    return new SetTableInfo_Req
                    {
                        TABLE_CD = item.TBL_NO
                        ,TABLE_NM = item.TBL_NM
                        ,TG_CD = item.FLOOR
                    };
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
        /// Reads one ENV_SET_VAL for the current shop. It returns true only when a row exists.
        /// value is set to empty first, so callers that ignore the result see "" for both a missing
        /// row and a failure.
        /// </summary>
        bool GetEnvSetValue(string envSetCode, out string value)
        {
            value = string.Empty;

            try
            {
                // Both the shop code and the setting code have single quotes doubled, because they
                // are placed inside quoted SQL literals.
                string sql = string.Format(@"Select ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'"                                               
                                               , AppConfig.Shop.Code?.Replace("'", "''")
                                               ,envSetCode?.Replace("'", "''") );
                // A failed query is logged, but execution continues to the row check. Any
                // exception from that check is caught below, and the result is false.
                if (!DbManager.Instance.GetDataTable(out DataTable dt, out string msg, "", "", sql))
                {
                    LogManager.Instance.Write("환경설정 "+ envSetCode + " 조회 오류!!: " + msg, LogLevel.Error, TAG);
                }

                // Only the first row is used, and it is trimmed. A database NULL becomes ""
                // through ToString, yet the method still returns true.
                if (dt.Rows.Count > 0)
                {
                    value = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }
        /// <summary>
        /// Reads the shop's VAN_CD from SCD_SHOPS_T with the same pattern as GetEnvSetValue: empty
        /// value and false when no row exists, the first row trimmed otherwise.
        /// </summary>
        bool GetVanCode(out string value)
        {
            value = string.Empty;

            try
            {
                string sql = string.Format(@"Select VAN_CD
                                             From   SCD_SHOPS_T
                                             WHERE  SHOP_CD = '{0}'"
                                               , AppConfig.Shop.Code?.Replace("'", "''") );
                if (!DbManager.Instance.GetDataTable(out DataTable dt, out string msg, "", "", sql))
                {
                    LogManager.Instance.Write("VAN_CD[SCD_SHOPS_T] 조회 오류!!: " + msg, LogLevel.Error, TAG);
                }

                if (dt.Rows.Count > 0)
                {
                    value = dt.Rows[0]["VAN_CD"].ToString().Trim();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Replaces SCD_CLSLM_T with the server's top-level classes (PROD_L1_LIST). It returns
        /// false without writing when the response or the list is null.
        /// </summary>
        bool SetLargeClassInfo(GetLargeClassInfo_Res largeClassInfo_Res)
        {
            try
            {
                if (largeClassInfo_Res == null || largeClassInfo_Res.PROD_L1_LIST == null)
                {
                    return false;
                }

                string insDate = Nice.Com.Util.GetDateTimeNow();

                // Each row is stamped with the current shop code and the shared insDate.
                List<SCD_CLSLM_T> scdClsSlmT_req = largeClassInfo_Res.PROD_L1_LIST.ConvertAll(delegate (LargeClassInfo item) {
                    
                    return new SCD_CLSLM_T
                    {
                        LCLS_CD = item.PROD_L1_CD
                        ,LCLS_NM = item.PROD_L1_NM
                        ,SHOP_CD = AppConfig.Shop.Code
                        ,USE_YN = item.USE_YN
                        ,INS_DT = insDate
                    };
                });

                // DeleteAndInsert replaces the stored classes, so a class missing from the
                // response is no longer stored locally.
                if (!DbManager.Instance.SetDataTable("SCD_CLSLM_T", scdClsSlmT_req, out string msg, SetDataTableModes.DeleteAndInsert))
                {
                    LogManager.Instance.Write("대분류 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("대분류 정보 DB 저장: " + scdClsSlmT_req.Count.ToString () + "건", TAG);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Replaces SCD_CLSMM_T with the second-level classes. Each row keeps its parent PROD_L1_CD
        /// as LCLS_CD.
        /// </summary>
        bool SetMediumClassInfo(GetMediumClassInfo_Res mediumClassInfo_Res)
        {
            try
            {
                if (mediumClassInfo_Res == null || mediumClassInfo_Res.PROD_L2_LIST == null)
                {
                    return false;
                }

                string insDate = Nice.Com.Util.GetDateTimeNow();

                List<SCD_CLSMM_T> scdClsMmT_req = mediumClassInfo_Res.PROD_L2_LIST.ConvertAll(delegate (MediumClassInfo item) {
                    
                    return new SCD_CLSMM_T
                        {
                            LCLS_CD = item.PROD_L1_CD
                            ,MCLS_CD = item.PROD_L2_CD
                            ,MCLS_NM = item.PROD_L2_NM
                            ,SHOP_CD = AppConfig.Shop.Code
                            ,USE_YN = item.USE_YN
                            ,INS_DT = insDate
                        };
                });

                if (!DbManager.Instance.SetDataTable("SCD_CLSMM_T", scdClsMmT_req, out string msg, SetDataTableModes.DeleteAndInsert))
                {
                    LogManager.Instance.Write("중분류 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("중분류 정보 DB 저장: " + scdClsMmT_req.Count.ToString () + "건", TAG);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Replaces SCD_CLSSM_T with the third-level classes. Each row carries both parent codes,
        /// LCLS_CD and MCLS_CD.
        /// </summary>
        bool SetSmallClassInfo(GetSmallClassInfo_Res smallClassInfo_Res)
        {
            try
            {
                if (smallClassInfo_Res == null || smallClassInfo_Res.PROD_L3_LIST == null)
                {
                    return false;
                }

                string insDate = Nice.Com.Util.GetDateTimeNow();

                List<SCD_CLSSM_T> scdClsSmT_req = smallClassInfo_Res.PROD_L3_LIST.ConvertAll(delegate (SmallClassInfo item) {

                    return new SCD_CLSSM_T
                        {
                            LCLS_CD = item.PROD_L1_CD
                            ,MCLS_CD = item.PROD_L2_CD
                            ,SCLS_CD = item.PROD_L3_CD
                            ,SCLS_NM = item.PROD_L3_NM
                            ,SHOP_CD = AppConfig.Shop.Code
                            ,USE_YN = item.USE_YN
                            ,INS_DT = insDate
                        };
                });

                if (!DbManager.Instance.SetDataTable("SCD_CLSSM_T", scdClsSmT_req, out string msg, SetDataTableModes.DeleteAndInsert))
                {
                    LogManager.Instance.Write("소분류 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("소분류 정보 DB 저장: " + scdClsSmT_req.Count.ToString () + "건", TAG);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// Rewrites SCD_PRODM_T and TBO_PRODM_T from the server product list. Fields the server
        /// does not send, such as kiosk images, remarks, order quantities and stock, are copied
        /// over from the current SCD_PRODM_T rows. subProductInfo supplies SET_GROUP JSON per
        /// product code.
        /// </summary>
        bool SaveProductInfo(GetProductInfo_Res productInfo_Res, Dictionary<string, JArray> subProductInfo)
        {
            try
            {
                if (productInfo_Res == null || productInfo_Res.PROD_LIST == null)
                {
                    return false;
                }

                // The existing products are read before anything is deleted. Without this read,
                // the DeleteAndInsert below would lose the local-only columns.
                if (!DbManager.Instance.GetDataTable(define.AgentDefine.DbTableName.SCD_PRODM_T.ToString(), out DataTable dt, out string msg, "", "", ""))
                {
                    LogManager.Instance.Write("기존 상품 DB 조회 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                // This uses the same DataTable-to-JSON-to-list round trip as GetTableInfo,
                // matching columns to SCD_PRODM_T properties by name.
                List<SCD_PRODM_T> curProdList = JsonConvert.DeserializeObject<List<SCD_PRODM_T>>(JsonConvert.SerializeObject(dt));
                if (curProdList == null)
                {
                    LogManager.Instance.Write("기존 상품 DB 조회 오류!!", LogLevel.Error, TAG);
                    return false;
                }

                string insDate = Nice.Com.Util.GetDateTimeNow();
                // Both ConvertAll calls run over the same PROD_LIST, so index i refers to the same
                // product in scdProdmT_req and tboProdmT_req. The loop below relies on that when
                // it sets SET_GROUP.
                List<SCD_PRODM_T> scdProdmT_req = productInfo_Res.PROD_LIST.ConvertAll(delegate (ProductInfo item) {
                    
                    return new SCD_PRODM_T
                    {
                        SHOP_CD = AppConfig.Shop.Code
                        ,LCLS_CD = item.PROD_L1_CD
                        ,MCLS_CD = item.PROD_L2_CD
                        ,SCLS_CD = item.PROD_L3_CD
                        ,PROD_CD = item.PROD_CD
                        ,PROD_NM = item.PROD_NM
                        ,UPD_DT = item.UPD_DT
                        ,USE_YN = item.USE_YN
                        ,TAX_YN = item.TAX_YN
                        ,SIDE_MENU_YN = item.SIDE_MENU_YN
                        ,SDA_CLS_CD = item.SDA_CLS_CD
                        ,SDS_GRP_CD = item.SDS_GRP_CD
                        ,INS_DT = insDate
                    };
                });

                List<TBO_PRODM_T> tboProdmT_req = productInfo_Res.PROD_LIST.ConvertAll(delegate (ProductInfo item) {
                    
                    TBO_PRODM_T tboProdm  = new TBO_PRODM_T
                    {
                        PROD_CD = item.PROD_CD
                        ,PROD_GB = item.PROD_GB                        
                    };
                    // The amount goes through its string form and is parsed as a double. If
                    // parsing fails, the original value is used.
                    tboProdm.SAL_TOT_AMT = double.TryParse(item.SAL_TOT_AMT.ToString (), out double dGetValue) ? dGetValue : item.SAL_TOT_AMT;
                    tboProdm.SAL_VAT = item.SAL_VAT;
                    tboProdm.SVC_GB = item.SVC_GB;
                    // For META, the tax type and rate come from the server item. For every other
                    // POS type they are fixed at "2" and 10.
                    tboProdm.TAX_TYPE = AppConfig.GetPosType() == PosType.META ? item.TAX_SW : "2";
                    tboProdm.TAX_RATE = AppConfig.GetPosType() == PosType.META ? item.VAT_RATE.ToInt() : 10;
                    return tboProdm;
                });

                // For each product, this loop normalises the update date, caps the name length,
                // merges in local-only fields and attaches the sub-product JSON.
                for (int i = 0; i < scdProdmT_req.Count; i++)
                {
                    string tempProdCd = scdProdmT_req[i].PROD_CD;

                    // The GetDateTime form of UPD_DT is used when it is non-empty. Otherwise the
                    // raw UPD_DT is kept, which may itself be empty.
                    string updateDate = string.IsNullOrEmpty(scdProdmT_req[i].UPD_DT.GetDateTime()) ? scdProdmT_req[i].UPD_DT : scdProdmT_req[i].UPD_DT.GetDateTime();
                    string prodNm = scdProdmT_req[i].PROD_NM;
                    if (!string.IsNullOrEmpty(prodNm))
                    {
                        // Encoding.Unicode counts UTF-16 bytes. A 26-character name (52 bytes) is
                        // cut, while a 25-character name (50 bytes) is kept. The cut itself is
                        // requested with a 50-byte limit and EncodingType.UTF8.
                        if (Encoding.Unicode.GetByteCount(prodNm) > 50)
                        {
                            scdProdmT_req[i].PROD_NM = Nice.Com.Util.ByteSubstring(prodNm, 0, 50, EncodingType.UTF8);
                        }
                    }

                    // This is a linear search by PROD_CD. With duplicate codes in the existing
                    // table, the first match wins.
                    SCD_PRODM_T curProdInfo = curProdList.Find(new Predicate<SCD_PRODM_T>(delegate (SCD_PRODM_T item)
                    {
                        return (item.PROD_CD == tempProdCd);
                    }));

                    if (curProdInfo != null)
                    {
                        // For a known product, the existing UPD_DT is kept only when the server
                        // gave no usable date.
                        scdProdmT_req[i].UPD_DT = (string.IsNullOrEmpty(updateDate) ? curProdInfo.UPD_DT : updateDate);
                        scdProdmT_req[i].KIOSK_IMG_URL = curProdInfo.KIOSK_IMG_URL;
                        scdProdmT_req[i].KIOSK_IMG_FILE_NM = curProdInfo.KIOSK_IMG_FILE_NM;
                        scdProdmT_req[i].PROD_REMARK = curProdInfo.PROD_REMARK;
                        // A stored order minimum or order unit of 0 becomes 1. For example,
                        // TO_ORD_MIN_QTY 0 is written back as 1, while 3 stays 3.
                        scdProdmT_req[i].TO_ORD_MIN_QTY = (curProdInfo.TO_ORD_MIN_QTY == 0 ? 1 : curProdInfo.TO_ORD_MIN_QTY);
                        scdProdmT_req[i].TO_ORD_UNIT_QTY = (curProdInfo.TO_ORD_UNIT_QTY == 0 ? 1 : curProdInfo.TO_ORD_UNIT_QTY);
                        scdProdmT_req[i].PLUS_STOCK_MGR_YN = curProdInfo.PLUS_STOCK_MGR_YN;
                        scdProdmT_req[i].STOCK_INIT_QTY = curProdInfo.STOCK_INIT_QTY;
                        scdProdmT_req[i].STOCK_CUR_QTY = curProdInfo.STOCK_CUR_QTY;
                    }
                    else
                    {
                        // A new product with no server date gets this run's insDate as its UPD_DT.
                        scdProdmT_req[i].UPD_DT = (string.IsNullOrEmpty(updateDate) ? insDate : updateDate);
                    }

                    // When a product code has an entry, the JArray's JSON text is stored as
                    // SET_GROUP on the matching TBO_PRODM_T row at the same index.
                    if (subProductInfo.ContainsKey(tempProdCd))
                    {
                        tboProdmT_req[i].SET_GROUP = subProductInfo[tempProdCd].ToString();
                    }
                }

                // SCD_PRODM_T is written first. A false result from the later steps therefore
                // leaves this table already rewritten while TBO_PRODM_T is not.
                if (!DbManager.Instance.SetDataTable("SCD_PRODM_T", scdProdmT_req, out msg, SetDataTableModes.DeleteAndInsert))
                {
                    LogManager.Instance.Write("상품 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("상품 정보 DB 저장: " + scdProdmT_req.Count.ToString () + "건", TAG);

                // TBO_PRODM_T is cleared through DeleteOnlyProdInfo before the plain Insert below.
                // If this step fails, no additional product rows are inserted.
                if (!DbManager.Instance.DeleteOnlyProdInfo())
                {
                    LogManager.Instance.Write("상품 정보 DB 삭제 오류!!: ", LogLevel.Error, TAG);
                    return false;
                }

                // Insert mode is used here because the old rows were already removed by
                // DeleteOnlyProdInfo above.
                if (!DbManager.Instance.SetDataTable("TBO_PRODM_T", tboProdmT_req, out msg, SetDataTableModes.Insert))
                {
                    LogManager.Instance.Write("상품 추가 정보 DB 저장 오류!!: " + msg, LogLevel.Error, TAG);
                    return false;
                }

                LogManager.Instance.Write("상품 추가 정보 DB 저장: " + tboProdmT_req.Count.ToString () + "건", TAG);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }
    }
}

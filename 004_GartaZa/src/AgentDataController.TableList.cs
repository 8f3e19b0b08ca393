/*
 * Builds two table-related replies: GetTableList returns every table row, joined with its tablet
 * link, in a JObject envelope, and GetTableSetInfo looks up the tablet assigned to one table
 * number and reports whether it counts as connected. Both run raw SQL through
 * DbManager.Instance.GetDataTable, turn a query failure into error code EN101, and log caught
 * exceptions to file through LogManager.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        private static JObject GetTableList()
        {
            // The envelope is filled with defaults first, so an empty result or a caught exception
            // still returns a complete reply with TBL_CNT 0 and an empty TBL_LIST.
            JObject joData = new JObject();

            joData.Add("VERSION", "0010");
            joData.Add("WORK_CD", "4001");

            joData.Add("ERROR_CD", "E0000");
            joData.Add("ERROR_MSG", "");

            joData.Add("TBL_CNT", 0);
            joData.Add("TBL_LIST", new JArray());

            try
            {
                // The LEFT OUTER JOIN keeps tables with no tablet row, and COALESCE turns their
                // missing SET_YN into 'N'. FLOOR is returned both cast to an integer and as the
                // raw value in FLOOR_CD.
                string strSQL = @"SELECT A.TBL_SEQ AS SEQ, CAST(A.FLOOR AS INTEGER) AS FLOOR, A.FLOOR AS FLOOR_CD
	                                , A.FLOOR_NM, A.TBL_NO, A.TBL_NM, A.USE_YN, COALESCE(B.SET_YN, 'N') AS SET_YN
                               FROM TBO_TABLE_T A
                               LEFT OUTER JOIN TBO_TBLET_T B ON A.TBL_NO = B.TBL_NO
                               ORDER BY A.FLOOR, A.TBL_NO ";
                

                DataTable dt;
                string strErr;

                if (DbManager.Instance.GetDataTable("", out dt, out strErr, "", "", strSQL) == false)
                {
                    joData["ERROR_CD"] = "EN101";
                    joData["ERROR_MSG"] = strErr;
                    return joData;
                }
                // No rows is not treated as an error, so the default E0000 envelope is returned.
                if (dt.Rows.Count < 1)
                {
                    return joData;
                }

                JArray items = Nice.Com.Util.DataTableToJarray(dt);

                // TBL_CNT always equals the length of the array stored in TBL_LIST.
                joData["TBL_CNT"] = items.Count;
                joData["TBL_LIST"] = items;
            }
            catch(Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }
            


            return joData;
        }

        protected string GetTableSetInfo(string rdata)
        {
            data.model.FromTablet.TableSetInfo_Res res = new data.model.FromTablet.TableSetInfo_Res();
            try
            {
                string tableNo = DataProvider.GetValue(rdata, "TBL_NO");

                // Single quotes in the table number are doubled before it goes into the string
                // literal, so O'1 becomes 'O''1'. A null number becomes an empty literal.
                string strSQL = @"SELECT TABLET_ID, TABLET_IP, TABLET_STATUS
                               FROM TBO_TBLET_T
                               WHERE TBL_NO = '" + (tableNo ?? "").Replace("'", "''") + "'";

                DataTable dt;
                string strErr;
                // A query failure is checked before the missing-number case, so an empty TBL_NO
                // gives EN999 only when the query itself succeeds.
                if (DbManager.Instance.GetDataTable("", out dt, out strErr, "", "", strSQL) == false)
                {
                    res.ERROR_CD = "EN101";
                    res.ERROR_MSG = strErr;
                }
                else if(string.IsNullOrEmpty(tableNo))
                {
                    res.ERROR_CD = "EN999";
                    res.ERROR_MSG = "요청 전문 필수값(TBL_NO) 누락";
                }
                else if(dt.Rows.Count > 0)
                {
                    // Only the first matching row is read. When no row matches, TABLET_ID and
                    // CONNECT_YN keep the response's defaults.
                    res.TABLET_ID = Nice.Com.Util.ToString(dt.Rows[0]["TABLET_ID"]);

                    string tabletIp = Nice.Com.Util.ToString(dt.Rows[0]["TABLET_IP"]);
                    string tabletStatus = Nice.Com.Util.ToString(dt.Rows[0]["TABLET_STATUS"]);

                    // CONNECT_YN is Y only when an IP is stored, PingTablet returns true and
                    // TABLET_STATUS is exactly "1". An empty IP skips the ping because of
                    // short-circuit evaluation.
                    if (!string.IsNullOrEmpty(tabletIp) && PingTablet(tabletIp, "N551", 3) && tabletStatus == "1")
                    {
                        res.CONNECT_YN = "Y";
                    }
                    else
                    {
                        res.CONNECT_YN = "N";
                    }
                }
            }
            catch (Exception ex)
            {
                res.ERROR_CD = "EN999";
                res.ERROR_MSG = ex.Message;

                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new string[] { Tag });
            }

            // The response object is serialized on every path, so callers get JSON even after an
            // error.
            return JsonConvert.SerializeObject(res);
        }
    }
}

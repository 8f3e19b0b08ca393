/*
 * Builds JSON request strings for two message formats and checks the JSON responses that come
 * back. CreateReqData starts from a version and work code, and CreateReqNKData starts from a
 * command, direction and external code. Each then adds fields that depend on the code passed in.
 * The Check methods and GetValue parse a response string and report whether a status key holds its
 * success value, or read one key. The parsed object is handed back even when the check fails, so
 * callers can inspect the error.
 */
using Newtonsoft.Json.Linq;
using System;
using Nice.Com;
using GartaZa.data.model.FromTablet;

namespace GartaZa
{
    /// <summary>
    /// TableAgent 전문생성, 전문검증 모듈
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        /// Sent as VERSION in every request built by CreateReqData.
        /// </summary>
        public const string VERSION = "0010";
        /// <summary>
        /// Sent as DIRECTION in every CreateReqNKData request, including the typed setting-policy
        /// request.
        /// </summary>
        public const string DIRECTION_TO_POS = "EXT_TO_POS";
        /// <summary>
        /// Added only to the store/req_connkey request, together with the external key.
        /// </summary>
        public const string EXTERNAL_SERVICE = "001";

        static public string CreateReqData(string workCode)
        {
            // Every request carries VERSION and WORK_CD first. A code not matched below, for
            // example "9999", yields only these two fields.
            JObject jobj = new JObject();
            jobj.Add("VERSION", VERSION);
            jobj.Add("WORK_CD", workCode);

            switch (workCode)
            {
                case "1100":
                    // Only code 1100 carries a filled value. The other cases add their listed keys
                    // with empty strings.
                    jobj.Add("ACCESS_CODE", "NICE");
                    break;
                case "4000":
                    jobj.Add("FLOOR", "");
                    jobj.Add("TBL_NO", "");
                    jobj.Add("TBL_NM", "");
                    break;
                case "1000":
                    jobj.Add("PROD_L1_CD", "");
                    jobj.Add("PROD_L1_NM", "");
                    break;
                case "2000":
                    jobj.Add("PROD_L1_CD", "");
                    jobj.Add("PROD_L2_CD", "");
                    jobj.Add("PROD_L2_NM", "");
                    break;
                case "3000":
                    jobj.Add("PROD_L2_CD", "");
                    jobj.Add("PROD_L3_CD", "");
                    jobj.Add("PROD_L3_NM", "");
                    break;
                case "5000":
                    jobj.Add("PROD_L1_CD", "");
                    jobj.Add("PROD_L2_CD", "");
                    jobj.Add("PROD_L3_CD", "");
                    jobj.Add("PROD_CD", "");
                    jobj.Add("PROD_NM", "");
                    break;
                case "8000":
                    jobj.Add("PROD_CD", "");
                    break;
                case "8010":
                    jobj.Add("GROUP_NO", "");
                    break;
                case "8010_SDSCL":
                case "8010_SDSCD":
                    jobj["WORK_CD"] = workCode;
                    break;
            }
            return jobj.ToString();
        }

        static public string CreateReqNKData(string workCode)
        {
            JObject jobj = new JObject();
            // COMMAND starts empty and is filled per case. An unmatched workCode returns with
            // COMMAND still "", plus only DIRECTION and EXTERNAL_CODE.
            jobj.Add("COMMAND", "");
            jobj.Add("DIRECTION", DIRECTION_TO_POS);
            jobj.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);

            switch (workCode)
            {
                case "store/req_connkey":
                    jobj["COMMAND"] = workCode;
                    // The connection-key request sends the external key instead of CONN_KEY. The
                    // other commands send AppConfig.Shop.CONNKEY, so they need a key that has
                    // already been obtained.
                    jobj.Add("EXTERNAL_KEY", AppConfig.Shop.ExternalKey);
                    jobj.Add("EXTERNAL_SERVICE", EXTERNAL_SERVICE);
                    break;
                case "store/store_info":
                    jobj["COMMAND"] = workCode;
                    jobj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    break;
                case "store/master_info":

                    jobj["COMMAND"] = workCode;
                    jobj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    jobj.Add("SHOP_CD", AppConfig.Shop.MivevoShopCd);
                    jobj.Add("LAST_DATE", "");
                    jobj.Add("TARGET", "");
                    jobj.Add("COUNT_PER_PAGE", "");
                    jobj.Add("CURRENT_PAGE_NUMBER", "");
                    break;
                case "PRODS":
                case "TABLE":
                case "SDACLCODE":
                case "SDACDCODE":
                case "SDSCLCODE":
                case "SDSCDCODE":
                case "SDSGRCODE":
                case "CLSLMCODE":
                case "TUCLSCODE":
                case "CLSMMCODE":
                case "CLSSMCODE":
                case "TUKEYCODE":
                    // These target codes all become a store/master_info command with TARGET set to
                    // the code. For example, "TABLE" produces COMMAND "store/master_info" and
                    // TARGET "TABLE", with the paging and date fields left empty.
                    jobj["COMMAND"] = "store/master_info";
                    jobj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    jobj.Add("SHOP_CD", AppConfig.Shop.MivevoShopCd);
                    jobj.Add("LAST_DATE", "");
                    jobj.Add("TARGET", workCode);
                    jobj.Add("COUNT_PER_PAGE", "");
                    jobj.Add("CURRENT_PAGE_NUMBER", "");
                    break;

                case "table/table_state_info":
                    jobj["COMMAND"] = "table/table_state_info";
                    jobj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    jobj.Add("SHOP_CD", AppConfig.Shop.MivevoShopCd);
                    break;
                
                case "table/order/order_info":
                    jobj["COMMAND"] = "table/order/order_info";
                    jobj.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                    jobj.Add("SHOP_CD", AppConfig.Shop.MivevoShopCd);
                    jobj.Add("TABLE_CD", "");
                    break;

                case "store/setting_policy":

                    // This case builds a typed object and returns its serialized form directly, so
                    // the jobj built above is discarded.
                    OkSetPolicy_Req_Data okSetPolicy_Req_Data = new OkSetPolicy_Req_Data();
                    okSetPolicy_Req_Data.SALE_CANCEL_OPTION = "0";
                    okSetPolicy_Req_Data.SALE_CANCEL_USE_YN = "Y";
                    // Maps the shop setting "1" to "Y" and any other value to "N". The setting
                    // must not be null, because Equals is called on it.
                    okSetPolicy_Req_Data.PRINT_USE_YN = AppConfig.ShopEnv.PrintUseYn.Equals("1") ? "Y" : "N";
                    
                    OkSetPolicy_Req req = new OkSetPolicy_Req();
                    // This request alone carries a WORK_CD, fixed to "N999", alongside the command
                    // fields.
                    req.WORK_CD = "N999";
                    req.COMMAND = "store/setting_policy";
                    req.DIRECTION = DIRECTION_TO_POS;
                    req.EXTERNAL_CODE = AppConfig.Shop.ExternalCode;
                    req.CONN_KEY = AppConfig.Shop.CONNKEY;
                    req.SHOP_CD = AppConfig.Shop.MivevoShopCd;
                    req.DATA = okSetPolicy_Req_Data;
                    
                    return Newtonsoft.Json.JsonConvert.SerializeObject(req);
            }
            return jobj.ToString();
        }

        /// <summary>
        /// HttpAsync() 결과 값을 체크한다.
        /// </summary>
        /// <param name="rdata">Response 수신된 데이타</param>
        /// <param name="jobj">체크된 JSON 객체</param>
        /// <returns></returns>
        public static bool CheckRespData(string rdata, out JObject jobj)
        {
            // jobj is assigned before the check, so it reaches the caller whether the result is
            // true or false.
            jobj = Util.JsonParse(rdata);
            // True only when ERROR_CD exists and its string form is exactly "E0000". A missing key
            // or any other code, for example "E0001", gives false.
            if (Util.JsonContainsKey(jobj, "ERROR_CD") && Util.ToString(jobj["ERROR_CD"]) == "E0000")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// HttpAsync() 결과 값을 체크한다.
        /// </summary>
        /// <param name="rdata">Response 수신된 데이타</param>
        /// <param name="jobj">체크된 JSON 객체</param>
        /// <returns></returns>
        public static bool CheckRespDataIsNull(string rdata, out JObject jobj)
        {
            jobj = Util.JsonParse(rdata);
            // True whenever ERROR_CD is present, whatever its value. This tests the shape of the
            // response, not its success.
            if (Util.JsonContainsKey(jobj, "ERROR_CD"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Success check for the command-based format. True only when RESULT_CODE exists and equals
        /// "0000" exactly.
        /// </summary>
        public static bool CheckRespNKData(string rdata, out JObject jobj)
        {
            jobj = Util.JsonParse(rdata);
            if (Util.JsonContainsKey(jobj, "RESULT_CODE") && Util.ToString(jobj["RESULT_CODE"]) == "0000")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// RESULT DATA 영역의 값 리턴
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValue(string data, string key)
        {
            // Parses the whole data string on every call, so reading several keys from one
            // response parses it once per key.
            JObject jobj = Util.JsonParse(data);
            if (Util.JsonContainsKey(jobj, key))
            {
                return Util.ToString(jobj[key]);
            }
            // A missing key returns "", the same as a key whose value is empty, so callers cannot
            // tell these two cases apart.
            return "";
        }
    }
}

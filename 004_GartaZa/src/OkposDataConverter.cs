/*
 * Translates messages between the tablet-side protocol and the OKPOS POS API in both directions.
 * Convert is the only entry point. A request is parsed, mapped from its WORK_CD to an OKPOS
 * COMMAND and stamped with shop identity from AppConfig. A response is routed by its COMMAND and,
 * for master data, by its TARGET into the tablet's VERSION/WORK_CD/ERROR_CD layout. Order requests
 * and order-query responses call the private helpers, which read floor numbers and product names
 * from the local database. The SDA and SDS prefixes link the two directions: responses build
 * GROUP_NO strings with them, and order requests split those strings back apart.
 */
using Nice.Com;
using GartaZa.common;
using GartaZa.data.model.FromTablet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace GartaZa
{
    /// <summary>
    /// Implements IDataConverter for OKPOS and holds no instance state. Shop identity, paging and
    /// VAN settings are read from the static AppConfig at the moment Convert runs. Each lookup
    /// helper runs its own query through DbManager.Instance.
    /// </summary>
    public class OkposDataConverter : IDataConverter
    {
        /// <summary>
        /// Passed as the source tag to the LogManager writes in every catch block and in the file
        /// log of table-clear responses.
        /// </summary>
        public const string Tag = "OkposDataConverter";

        /// <summary>
        /// Always OKPOS; this is the POS type the converter produces requests for and reads
        /// responses from.
        /// </summary>
        public PosType PosType
        {
            get { return PosType.OKPOS; }
        }

        /// <summary>
        /// Always the empty string; this converter names no server page of its own.
        /// </summary>
        public string ServerPage
        {
            get { return ""; }
        }

        /// <summary>
        /// Converts one JSON message, and type picks the direction. Completed paths return a JSON
        /// string built from convertedData, with two exceptions: a store/req_connkey request is
        /// returned as the original input, and connection-key or setting-policy responses are
        /// returned early as the re-serialized input. Any exception, whether from unparsable JSON,
        /// a missing field being dereferenced or a malformed code string, is caught at the bottom
        /// and logged. The method then returns the empty string, so an empty return marks a failed
        /// conversion.
        /// </summary>
        public string Convert(DataConvertType type, string data)
        {
            // Both start as empty objects. A branch that assigns nothing, such as an unmapped
            // WORK_CD or COMMAND, still hands an empty object rather than null to the final
            // Util.ToString.
            JObject orgData = new JObject();
            JObject convertedData = new JObject();

            // Assigned only by the branches. The catch block leaves it alone, so an exception
            // thrown before assignment makes Convert return "".
            string resultData = "";

            try
            {
                switch (type)
                {
                    // Tablet to POS: the tablet message is rewritten as an OKPOS command envelope.
                    case DataConvertType.Request:
                        orgData = Util.JsonParse(data);

                        // A message whose COMMAND is store/req_connkey is returned as the original
                        // string, without re-serialization. It skips the WORK_CD mapping entirely.
                        if (Util.ToString(orgData["COMMAND"]) == "store/req_connkey")
                        {
                            resultData = data;
                        }
                        else
                        {
                            // WORK_CD selects the OKPOS command. All the master-data codes build
                            // the same store/master_info envelope and differ only in TARGET, which
                            // the response branch reads to choose its reshaping. A code not listed
                            // falls to default and yields an empty object.
                            switch (Util.ToString(orgData["WORK_CD"]))
                            {
                                // Table list, TARGET TABLE; its response is emitted as WORK_CD
                                // 4001. In every master-data envelope, CONN_KEY, EXTERNAL_CODE and
                                // SHOP_CD come from AppConfig.Shop. COUNT_PER_PAGE and
                                // CURRENT_PAGE_NUMBER come from AppConfig.countPerPage and
                                // currentPageCount, converted to strings. LAST_DATE is always sent
                                // empty.
                                case "4000":    //코너 정보
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "TABLE");
                                    break;
                                // Large product classes, TARGET CLSLMCODE; the response becomes
                                // WORK_CD 1001 with PROD_L1 entries.
                                case "1000":    //상품(코너) 대분류
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "CLSLMCODE");
                                    break;
                                // Middle product classes, TARGET CLSMMCODE; the response becomes
                                // WORK_CD 2001 with PROD_L2 entries.
                                case "2000":    //상품(코너) 중분류
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "CLSMMCODE");
                                    break;
                                // Small product classes, TARGET CLSSMCODE; the response becomes
                                // WORK_CD 3001 with PROD_L3 entries.
                                case "3000":    //상품(코너) 소분류
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "CLSSMCODE");
                                    break;
                                // Products, TARGET PRODS; the response becomes WORK_CD 5001 with a
                                // PROD_LIST.
                                case "5000":    //상품
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "PRODS");
                                    break;
                                // SDS groups, TARGET SDSGRCODE; its response is emitted with
                                // WORK_CD 8011 even though it was requested under an 8001 code.
                                case "8001_SDSGR":    //SDS 그룹
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "SDSGRCODE");
                                    break;
                                // Both 8001_SDSCL and 8010_SDSCL ask for the same SDSCLCODE
                                // target. The response carries WORK_CD 8011 whichever code asked.
                                case "8001_SDSCL":    //SDS 분류
                                case "8010_SDSCL":
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "SDSCLCODE");
                                    break;
                                // SDA classes, TARGET SDACLCODE; the response carries WORK_CD
                                // 8001.
                                case "8000_SDACL":    //SDA 분류
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "SDACLCODE");
                                    break;
                                // Both SDS product codes map to TARGET SDSCDCODE; the response
                                // carries WORK_CD 8001.
                                case "8001_SDSCD":    //SDS 상품
                                case "8010_SDSCD":
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "SDSCDCODE");
                                    break;
                                // Both SDA product codes map to TARGET SDACDCODE; the response
                                // carries WORK_CD 8001 and builds the SDA GROUP_NO strings that
                                // order requests later split.
                                case "8000_SDACD":    //SDA 상품
                                case "8010_SDACD":
                                    convertedData.Add("COMMAND", "store/master_info");
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("COUNT_PER_PAGE", Util.ToString(AppConfig.countPerPage));
                                    convertedData.Add("CURRENT_PAGE_NUMBER", Util.ToString(AppConfig.currentPageCount));
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("LAST_DATE", "");
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("TARGET", "SDACDCODE");
                                    break;
                                // Payment-state query. Unlike the master queries it sends no
                                // paging fields and nests the tablet's TBL_NO as TABLE_CD inside
                                // DATA. On success its response passes the POS DATA through under
                                // WORK_CD 8041.
                                case "8040":    //결제
                                    JObject tableStateData = new JObject
                                    {
                                        { "TABLE_CD", Util.ToString(orgData["TBL_NO"]) }
                                    };

                                    convertedData.Add("COMMAND", "table/table_state_info");
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("DATA", tableStateData);
                                    break;
                                // Order query with the same envelope shape as the payment query,
                                // using command table/order/order_info. Its response is rebuilt
                                // through typed models into WORK_CD 8061.
                                case "8060":    //주문조회
                                    JObject orderTableData = new JObject
                                    {
                                        { "TABLE_CD", Util.ToString(orgData["TBL_NO"]) }
                                    };

                                    convertedData.Add("COMMAND", "table/order/order_info");
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("DATA", orderTableData);
                                    break;
                                // Codes 8070 and 1100 both send store/store_info with neither
                                // SHOP_CD nor DATA. A successful response is emitted as WORK_CD
                                // 1101 and also stores the POS shop name in AppConfig.
                                case "8070":
                                case "1100":    //로그인
                                    convertedData.Add("COMMAND", "store/store_info");
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    break;
                                // The parsed input object becomes the output, so N999 is
                                // re-serialized by the final Util.ToString instead of being
                                // returned verbatim like the connection-key request.
                                case "N999":
                                    convertedData = orgData;
                                    break;
                                // Order submission for both 8020 and 6010. It builds
                                // table/order/req_order from three passes over the input: discount
                                // numbers per payment, goods lines with their set components, and
                                // then payment detail blocks grouped by kind. The first pass must
                                // run before the other two, because both look up pay_seq_list.
                                case "8020":    //주문
                                case "6010":
                                    JArray ok_payInfo = new JArray();
                                    // A missing or non-array PAYMENT_INFO becomes an empty array.
                                    // An order without payments then carries no APPR_INFO,
                                    // CASH_INFO, CARD_INFO or EASYPAY_INFO.
                                    JArray metaOrderJArray = orgData["PAYMENT_INFO"] as JArray;

                                    if(metaOrderJArray == null)
                                    {
                                        metaOrderJArray = new JArray();
                                    }

                                    // Maps each PAY_SEQ to the discount number generated for it.
                                    // The card, easy-pay and cash blocks later index it with
                                    // PAY_SEQ values from the same array, so their keys are
                                    // present. A duplicate PAY_SEQ makes Add throw, which aborts
                                    // the whole conversion through the outer catch.
                                    Dictionary<string, string> pay_seq_list = new Dictionary<string, string>();
                                    // The seed is the UTC time to the millisecond as a 17-digit
                                    // number, which fits comfortably in a long.
                                    string DC_NO = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture);     //할인번호

                                    foreach (JToken payInfo in metaOrderJArray)
                                    {
                                        // Each payment gets the previous number plus one. If the
                                        // seed ends in 500, the first payment gets ...501 and the
                                        // second ...502, so numbers stay distinct within one
                                        // order. The string must stay purely numeric for
                                        // long.Parse to accept it.
                                        DC_NO = (long.Parse(DC_NO) + 1).ToString();

                                        pay_seq_list.Add(Util.ToString(payInfo["PAY_SEQ"]), DC_NO);

                                        // Each APPR_INFO entry carries only the generated discount
                                        // number and the payment's approval date.
                                        JObject ok_payInfo_detail = new JObject
                                    {
                                        { "APPR_DC_NO", pay_seq_list[Util.ToString(payInfo["PAY_SEQ"])] },
                                        { "APPR_DC_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) }       //할인 일자
                                    };

                                        ok_payInfo.Add(ok_payInfo_detail);
                                    }

                                    // ITEM_INFO drives the goods lines; ITEM_CNT only limits which
                                    // positions may expand their set components.
                                    JArray ok_goods_info = new JArray();
                                    JArray prodDetailCheckerJArray = orgData["ITEM_INFO"] as JArray;
                                    int itemCnt = Util.ToInt(orgData["ITEM_CNT"]);
                                    // itemIndex follows the foreach position, so
                                    // orgData["ITEM_INFO"][itemIndex] in the set check is the same
                                    // element as itemInfo.
                                    int itemIndex = 0;

                                    if (prodDetailCheckerJArray == null)
                                    {
                                        prodDetailCheckerJArray = new JArray();
                                    }

                                    foreach (JToken itemInfo in prodDetailCheckerJArray)
                                    {
                                        JObject ok_goods_info_detail = new JObject();

                                        double prodAmt;
                                        // TryParse leaves 0 on failure, so a non-numeric ITEM_AMT
                                        // or ITEM_QTY reaches Util.GetProdAmt and Util.GetNoTaxAmt
                                        // as 0 instead of throwing.
                                        double.TryParse(Util.ToString(itemInfo["ITEM_AMT"]), out prodAmt);
                                        int prodQty;
                                        int.TryParse(Util.ToString(itemInfo["ITEM_QTY"]), out prodQty);

                                        int _PROD_AMT = Util.GetProdAmt(prodAmt, prodQty);
                                        // _NOTAX_AMT is also reused below for SDA set lines, which
                                        // report the parent item's value as their own.
                                        int _NOTAX_AMT = Util.GetNoTaxAmt(prodAmt, Util.ToDouble(itemInfo["ITEM_VAT"]));

                                        // Each tablet item is sent as an order line (Y), never a
                                        // cancellation. PROD_TYPE 0 marks a plain item, and every
                                        // SDS/SDA field stays empty. POINT_AMT is always "0".
                                        ok_goods_info_detail["ORDER_TYPE"] = "Y";       //상품 주문 여부(Y:주문 N:주문취소)                                         
                                        ok_goods_info_detail["PROD_CD"] = Util.ToString(itemInfo["ITEM_CD"]);       //상품코드
                                        ok_goods_info_detail["PROD_AMT"] = _PROD_AMT.ToString();      //판매금액
                                        // DCM_AMT, DC_AMT, TAX_AMT and PROD_CNT are copied as the
                                        // tablet sent them. Only PROD_AMT and NOTAX_AMT are
                                        // computed here.
                                        ok_goods_info_detail["DCM_AMT"] = Util.ToString(itemInfo["ITEM_DCM"]);      //합계금액
                                        ok_goods_info_detail["DC_AMT"] = Util.ToString(itemInfo["ITEM_DC"]);       //할인금액
                                        ok_goods_info_detail["POINT_AMT"] = "0";       //포인트금액
                                        ok_goods_info_detail["TAX_AMT"] = Util.ToString(itemInfo["ITEM_VAT"]);       //세금금액
                                        ok_goods_info_detail["NOTAX_AMT"] = _NOTAX_AMT.ToString();       //비과세금액
                                        ok_goods_info_detail["PROD_CNT"] = Util.ToString(itemInfo["ITEM_QTY"]);     //상품수량
                                        ok_goods_info_detail["PROD_TYPE"] = Util.ToString("0");      //상품타입(0:일반상품 1:SDS상품 2:SDA상품)    
                                        ok_goods_info_detail["SDS_PTCD"] = Util.ToString("");     //SDS상품모상품코드
                                        ok_goods_info_detail["SDS_GRPCD"] = Util.ToString("");     //SDS 모상품 대분류코드
                                        ok_goods_info_detail["SDS_CLSCD"] = Util.ToString("");     //SDS 모상품 중분류코드
                                        ok_goods_info_detail["SDS_CD"] = Util.ToString("");     //SDS상품코드
                                        ok_goods_info_detail["SDA_CLSCD"] = Util.ToString("");     //SDA상품 분류코드
                                        ok_goods_info_detail["SDA_CD"] = Util.ToString("");     //SDA상품코드
                                        ok_goods_info_detail["SDS_ORG_DTL_NO"] = Util.ToString("");     //세트상품 원상세번호

                                        // When payments exist, the same APPR_INFO list is attached
                                        // to every goods line, and set lines receive it too.
                                        if (ok_payInfo.Count > 0)
                                            ok_goods_info_detail.Add("APPR_INFO", ok_payInfo);
                                        
                                        // The parent line is appended before its set components,
                                        // so in ORDER_INFO each set line directly follows its
                                        // parent.
                                        ok_goods_info.Add(ok_goods_info_detail);

                                        // SETITEM_CNT is read before the bounds test. An item
                                        // without SETITEM_CNT therefore throws even when it lies
                                        // beyond ITEM_CNT. Example: with ITEM_CNT 2 and three
                                        // entries, the third item is sent without its set
                                        // components. When the test passes, SETITEM_INFO must be
                                        // an array, or the foreach throws.
                                        if (orgData["ITEM_INFO"][itemIndex]["SETITEM_CNT"].ToString() != "0" && itemIndex < itemCnt)
                                        {
                                            foreach (JToken setItemInfo in itemInfo["SETITEM_INFO"] as JArray)
                                            {
                                                // The first three characters of GROUP_NO pick the
                                                // branch, compared with the SDA and SDS constants. A
                                                // GROUP_NO shorter than three characters makes
                                                // Substring throw.
                                                var value = setItemInfo["GROUP_NO"].ToString().Substring(0, 3);
                                                
                                                var ok_SetGoods = new JObject();

                                                // An SDA GROUP_NO is "SDA" plus the class code, as
                                                // built in the SDACDCODE response, so "SDA07" yields
                                                // class "07". A non-empty PROD_I_CD is split on %
                                                // and its second part becomes SDA_CD: "X%12" yields
                                                // "12". A PROD_I_CD without % throws.
                                                if (SDA == value)
                                                {
                                                    var _PROD_I_CD_SDA_CLSCD = setItemInfo["GROUP_NO"].ToString().Substring(3);
                                                    var _PROD_I_CD_SDA_CD = "";
                                                    if (!string.IsNullOrEmpty(setItemInfo["PROD_I_CD"].ToString()))
                                                    {
                                                        _PROD_I_CD_SDA_CD = setItemInfo["PROD_I_CD"].ToString().Split("%")[1];
                                                    }                                                    

                                                    // SDA set lines carry no product code and zero
                                                    // amounts. Only TAX_AMT, the quantity and the
                                                    // parent's NOTAX_AMT carry values. PROD_TYPE is 2,
                                                    // and SDS_PTCD names the parent item code.
                                                    ok_SetGoods["ORDER_TYPE"] = "Y";       //상품 주문 여부(Y:주문 N:주문취소)                                         
                                                    ok_SetGoods["PROD_CD"] = ""; //set 내 포함된 각각의 상품코드
                                                    ok_SetGoods["PROD_AMT"] = "0";//set 내 포함된 각각의 판매금액
                                                    ok_SetGoods["DCM_AMT"] = "0"; //set 내 포함된 각각의 합계금액
                                                    ok_SetGoods["DC_AMT"] = "0"; //set 내 포함된 각각의 할인금액                                              
                                                    ok_SetGoods["POINT_AMT"] = "0";       //포인트금액
                                                    ok_SetGoods["TAX_AMT"] = Util.ToString(setItemInfo["VAT"]);
                                                    ok_SetGoods["NOTAX_AMT"] = _NOTAX_AMT.ToString(); //set 내 포함된 각각의 비과세금액
                                                    ok_SetGoods["PROD_CNT"] = Util.ToString(setItemInfo["QTY"]);
                                                    ok_SetGoods["PROD_TYPE"] = Util.ToString("2");
                                                    ok_SetGoods["SDS_PTCD"] = Util.ToString(itemInfo["ITEM_CD"]); //SDS상품모상품코드
                                                    ok_SetGoods["SDS_GRPCD"] = Util.ToString(""); //set 내 포함된 각각의 SDS 모상품 대분류코드
                                                    ok_SetGoods["SDS_CLSCD"] = Util.ToString(""); //set 내 포함된 각각의 SDS 모상품 중분류코드
                                                    ok_SetGoods["SDS_CD"] = Util.ToString(""); //set 내 포함된 각각의 SDS상품코드
                                                    ok_SetGoods["SDA_CLSCD"] = _PROD_I_CD_SDA_CLSCD; //set 내 포함된 각각의 SDA상품 분류코드
                                                    ok_SetGoods["SDA_CD"] = _PROD_I_CD_SDA_CD; //set 내 포함된 각각의 SDA상품코드
                                                    ok_SetGoods["SDS_ORG_DTL_NO"] = Util.ToString(""); //상위 set 내 포함된 각각의 상품에 대한 원상세번호

                                                    if (ok_payInfo.Count > 0)
                                                        ok_SetGoods.Add("APPR_INFO", ok_payInfo);

                                                }
                                                else if (SDS == value)      
                                                {
                                                    // An SDS GROUP_NO is "SDS" + group + "%" + class, as
                                                    // built in the SDSCLCODE response, so "SDSG1%C2"
                                                    // yields group "G1" and class "C2". PROD_I_CD is
                                                    // split the same way: "SDSP9%S4" gives PROD_CD "P9"
                                                    // and SDS_CD "S4". Either string without % throws.
                                                    var _PROD_I_CD_SDS_GRPCD = setItemInfo["GROUP_NO"].ToString().Split("%")[0].Substring(3);
                                                    var _PROD_I_CD_SDS_CLSCD = setItemInfo["GROUP_NO"].ToString().Split("%")[1];
                                                    var _PROD_I_CD_SDS_CD = setItemInfo["PROD_I_CD"].ToString().Split("%")[0].Substring(3);
                                                    var _PROD_I_CD_SDS_SDA_CD = setItemInfo["PROD_I_CD"].ToString().Split("%")[1];

                                                    // SDS set lines carry their own amounts from AMT,
                                                    // DCM_AMT and DC_AMT, leave NOTAX_AMT empty and use
                                                    // PROD_TYPE 1.
                                                    ok_SetGoods["ORDER_TYPE"] = "Y";       //상품 주문 여부(Y:주문 N:주문취소)                                         
                                                    ok_SetGoods["PROD_CD"] = _PROD_I_CD_SDS_CD; //set 내 포함된 각각의 상품코드
                                                    ok_SetGoods["PROD_AMT"] = Util.ToString((setItemInfo["AMT"])); //set 내 포함된 각각의 판매금액
                                                    ok_SetGoods["DCM_AMT"] = Util.ToString((setItemInfo["DCM_AMT"])); //set 내 포함된 각각의 합계금액
                                                    ok_SetGoods["DC_AMT"] = Util.ToString((setItemInfo["DC_AMT"])); //set 내 포함된 각각의 할인금액
                                                    ok_SetGoods["POINT_AMT"] = "0";       //포인트금액
                                                    ok_SetGoods["TAX_AMT"] = Util.ToString(setItemInfo["VAT"]);
                                                    ok_SetGoods["NOTAX_AMT"] = Util.ToString(""); //set 내 포함된 각각의 비과세금액
                                                    ok_SetGoods["PROD_CNT"] = Util.ToString(setItemInfo["QTY"]);
                                                    ok_SetGoods["PROD_TYPE"] = Util.ToString("1");
                                                    ok_SetGoods["SDS_PTCD"] = Util.ToString(itemInfo["ITEM_CD"]); //SDS상품모상품코드
                                                    ok_SetGoods["SDS_GRPCD"] = _PROD_I_CD_SDS_GRPCD; //set 내 포함된 각각의 SDS 모상품 대분류코드
                                                    ok_SetGoods["SDS_CLSCD"] = _PROD_I_CD_SDS_CLSCD; //set 내 포함된 각각의 SDS 모상품 중분류코드
                                                    ok_SetGoods["SDS_CD"] = _PROD_I_CD_SDS_SDA_CD; //set 내 포함된 각각의 SDS상품코드
                                                    ok_SetGoods["SDA_CLSCD"] = Util.ToString(""); //set 내 포함된 각각의 SDA상품 분류코드
                                                    ok_SetGoods["SDA_CD"] = Util.ToString(""); //set 내 포함된 각각의 SDA상품코드
                                                    ok_SetGoods["SDS_ORG_DTL_NO"] = Util.ToString(""); //상위 set 내 포함된 각각의 상품에 대한 원상세번호

                                                    if (ok_payInfo.Count > 0)
                                                        ok_SetGoods.Add("APPR_INFO", ok_payInfo);

                                                }

                                                // Runs after both branches, so a prefix matching
                                                // neither SDA nor SDS appends an empty object for
                                                // that set component.
                                                ok_goods_info.Add(ok_SetGoods);
                                            }
                                        }

                                        itemIndex++;
                                    }

                                    // The second pass over the payments sorts each payment by
                                    // PAY_KIND into one of three arrays. Kinds other than 1, 2 and
                                    // 4 contribute only the APPR_INFO entry from the first pass.
                                    JArray ok_CardPayInfo = new JArray();
                                    JArray ok_CashPayInfo = new JArray();
                                    JArray ok_EasyPayInfo = new JArray();

                                    JArray metaOrderJArray2 = orgData["PAYMENT_INFO"] as JArray;

                                    if (metaOrderJArray2 == null)
                                    {
                                        metaOrderJArray2 = new JArray();
                                    }

                                    foreach (JToken payInfo in metaOrderJArray2)
                                    {
                                        string payKind = Util.ToString(payInfo["PAY_KIND"]);

                                        double payAmt = Util.ToDouble(payInfo["PAY_AMT"]);
                                        double payVat = Util.ToDouble(payInfo["PAY_VAT"]);
                                        // noVatAmt is computed for every payment, but only the
                                        // card and easy-pay blocks send it; the cash block sends
                                        // "0".
                                        int noVatAmt = Util.GetNoTaxAmt(payAmt, payVat);

                                        StringBuilder payEtc = new StringBuilder();

                                        // PAY_ETC is TRAN_UNIQUE_NO followed by a slash, for
                                        // example "T123/", or the empty string when there is no
                                        // number.
                                        if(Util.ToString(payInfo["TRAN_UNIQUE_NO"]) != string.Empty)
                                        {
                                            payEtc.Append(Util.ToString(payInfo["TRAN_UNIQUE_NO"]));
                                            payEtc.Append("/");
                                        }

                                        // Kind 2 goes to CARD_INFO. Card company codes are passed
                                        // through raw, and CARD_IN_FG is copied from the input.
                                        // PAY_TYPE inverts the cancel flag: PAY_CANCEL_YN "Y"
                                        // gives "N" (cancel), and anything else gives "Y" (sale).
                                        // APPR_DATE and APPR_DC_DATE both take PAY_APV_DATE, and
                                        // APPR_TIME is cut from PAY_UPD_DT by Util.SubStrRight
                                        // with length 6.
                                        if (payKind.Equals("2"))
                                        {
                                            JObject ok_payInfo_detail = new JObject
                                            {
                                                { "APPR_DC_NO", pay_seq_list[Util.ToString(payInfo["PAY_SEQ"])] },
                                                { "APPR_DC_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },
                                                { "CRD_CARD_NO", Util.ToString(payInfo["PAY_CARD_NO"]) },
                                                { "APPR_REQ_AMT", Util.ToString(payInfo["PAY_AMT"]) },
                                                { "SVC_TIP_AMT", "0" },
                                                { "VAT_AMT", Util.ToString(payInfo["PAY_VAT"]) },      //세금(거래단위별) 반영금액
                                                { "NO_VAT_AMT",  Util.ToString(noVatAmt)},     //비과세 금액
                                                { "INST_NM_CNT", Util.ToString(payInfo["PAY_CARD_MONTH"]) },      //할부 개월 수
                                                { "VALID_TERM", Util.ToString(payInfo["PAY_VALID_TERM"]) },      //유효기간
                                                { "CARD_IN_FG", Util.ToString(payInfo["CARD_IN_FG"]) },      //signpad, MSR, I(IC카드) 입력 방식
                                                { "APPR_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },    //승인일자
                                                { "APPR_TIME", Util.SubStrRight(Util.ToString(payInfo["PAY_UPD_DT"]),6) },   //승인 시간
                                                { "APPR_NO", Util.ToString(payInfo["PAY_APV_NO"]) },       //승인번호
                                                { "ISS_CRDCP_CD", Util.ToString(payInfo["PAY_ISS_CRDCP_CD"]) },      //합력회사 코드
                                                { "ISS_CRDCP_NM", Util.ToString(payInfo["PAY_ISS_CRDCP_NM"]) },      //카드명
                                                { "PUR_CRDCP_CD", Util.ToString(payInfo["PAY_PUR_CRDCP_CD"]) },      //카드매입사 코드
                                                { "PUR_CRDCP_NM", Util.ToString(payInfo["PAY_PUR_CRDCP_NM"]) },      //카드매입사명
                                                { "APPR_MSG", string.Empty },      //메세지
                                                { "VAN_TERM_NO", Util.ToString(payInfo["PAY_VAN_TERM_NO"]) },      //VAN단말기번호
                                                { "CRDCP_TERM_NO", Util.ToString(payInfo["PAY_CRDCP_TERM_NO"])},      //VAN단말기번호
                                                { "PAY_TYPE", Util.ToString(payInfo["PAY_CANCEL_YN"]).Equals("Y") ? "N" : "Y" },      //Y:판매, N:취소
                                                { "VAN_CD", AppConfig.GetConvertedVanCd() },      //VAN사코드 - 국내변환코드값 사용, NICE는 VAN사가 없음
                                                { "PAY_ETC", payEtc.ToString() },//기타값
                                            };

                                            ok_CardPayInfo.Add(ok_payInfo_detail);

                                        }
                                        else if (payKind.Equals("4"))
                                        {
                                            // Kind 4 goes to EASYPAY_INFO. It differs from the
                                            // card block in several ways: the card number sits
                                            // under PAY_CARD_NO, PAY_METHOD_FG is fixed to "B"
                                            // instead of copying CARD_IN_FG, PAYCP_CD is added,
                                            // the issuer and purchaser codes pass through
                                            // VanCrdCdConverter.GetCode, and VAN_TERM_NO is left
                                            // out.
                                            JObject ok_payInfo_detail = new JObject
                                            {
                                                { "APPR_DC_NO", pay_seq_list[Util.ToString(payInfo["PAY_SEQ"])] },
                                                { "APPR_DC_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },    //할인 일자
                                                { "PAY_CARD_NO", Util.ToString(payInfo["PAY_CARD_NO"]) },      //카드번호
                                                { "APPR_REQ_AMT", Util.ToString(payInfo["PAY_AMT"]) },      //금액(부가 가치세+ 봉사료 포함)
                                                { "SVC_TIP_AMT", "0" },     //봉사료금액
                                                { "VAT_AMT", Util.ToString(payInfo["PAY_VAT"]) },      //부가가치세 금액 ( 부가세 과세일 경우)
                                                { "NO_VAT_AMT",  Util.ToString(noVatAmt)},      //비과세금액 ( 부가세 비과세일 경우)
                                                { "INST_NM_CNT", Util.ToString(payInfo["PAY_CARD_MONTH"]) },      //할부개월 수
                                                { "VALID_TERM", Util.ToString(payInfo["PAY_VALID_TERM"]) },      //유효기간
                                                { "PAY_METHOD_FG", "B" },      //결제방식(S: signpad, M MSR, B IC)
                                                { "APPR_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },      //승인 일자
                                                { "APPR_TIME", Util.SubStrRight(Util.ToString(payInfo["PAY_UPD_DT"]),6) },      //승인 시간
                                                { "APPR_NO", Util.ToString(payInfo["PAY_APV_NO"]) },      //승인 번호
                                                { "PAYCP_CD", VanCrdCdConverter.GetCode(Util.ToString(payInfo["PAY_CRDCP_CD"])) },      // PAY_CRDCP_CD 으로
                                                { "ISS_CRDCP_CD", VanCrdCdConverter.GetCode(Util.ToString(payInfo["PAY_ISS_CRDCP_CD"])) },      //합력회사 코드                                                                                              
                                                { "ISS_CRDCP_NM", Util.ToString(payInfo["PAY_ISS_CRDCP_NM"]) },      //카드명
                                                { "PUR_CRDCP_CD", VanCrdCdConverter.GetCode(Util.ToString(payInfo["PAY_PUR_CRDCP_CD"])) },      //카드매입사 코드
                                                { "PUR_CRDCP_NM", Util.ToString(payInfo["PAY_PUR_CRDCP_NM"]) },      //카드매입사명
                                                { "APPR_MSG", string.Empty },      //메시지
                                                { "CRDCP_TERM_NO", Util.ToString(payInfo["PAY_CRDCP_TERM_NO"])},      //VAN단말기번호
                                                { "PAY_TYPE",  Util.ToString(payInfo["PAY_CANCEL_YN"]).Equals("Y") ? "N" : "Y" },      //Y:판매, N:취소
                                                { "VAN_CD", AppConfig.GetConvertedVanCd() },      //VAN사코드 - 국내변환코드값 사용, NICE는 VAN사가 없음
                                                { "PAY_ETC", payEtc.ToString() },//기타값

                                            };

                                            ok_EasyPayInfo.Add(ok_payInfo_detail);
                                        }
                                        else if (payKind.Equals("1"))
                                        {
                                            // Kind 1 goes to CASH_INFO. ID_TYPE is "0" when
                                            // PAY_CARD_NO is empty; otherwise it is PAY_CARD_MONTH
                                            // read as an int plus one, so a month value of 1 gives
                                            // ID_TYPE "2". NO_VAT_AMT is always "0", and no
                                            // card-company fields are sent.
                                            JObject ok_payInfo_detail = new JObject
                                            {
                                                { "APPR_DC_NO", pay_seq_list[Util.ToString(payInfo["PAY_SEQ"])] },
                                                { "APPR_DC_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },    //할인 일자
                                                { "ID_TYPE", string.IsNullOrEmpty(Util.ToString(payInfo["PAY_CARD_NO"])) ? "0" : Util.ToString(Util.ToInt(payInfo["PAY_CARD_MONTH"])+1) },      //식별정보 유형(1:주민번호 2:사업자번호 3:사업자번호 4:카드번호(현금IC카드 사용시))
                                                { "ID_NO", Util.ToString(payInfo["PAY_CARD_NO"]) },      //식별번호(현금영수증 번호)
                                                { "APPR_REQ_AMT", Util.ToString(payInfo["PAY_AMT"]) },      //승인금액(부가세+봉사료 포함)
                                                { "SVC_TIP_AMT", "0" },      //봉사료 금액
                                                { "VAT_AMT", Util.ToString(payInfo["PAY_VAT"]) },      //세금(거래단위별) 반영금액
                                                { "NO_VAT_AMT", "0" },      //비과세 금액
                                                { "APPR_DATE", Util.ToString(payInfo["PAY_APV_DATE"]) },      //승인 일자
                                                { "APPR_TIME", Util.SubStrRight(Util.ToString(payInfo["PAY_UPD_DT"]),6) },      //승인 시간
                                                { "APPR_NO", Util.ToString(payInfo["PAY_APV_NO"]) },      //승인 번호
                                                { "APPR_MSG", string.Empty },     //승인 메시지
                                                { "PAY_TYPE",  Util.ToString(payInfo["PAY_CANCEL_YN"]).Equals("Y") ? "N" : "Y" },      //Y:판매, N:취소
                                                { "VAN_CD", AppConfig.GetConvertedVanCd() }      //VAN사코드 - 국내변환코드값 사용, NICE는 VAN사가 없음                         
                                            };

                                            ok_CashPayInfo.Add(ok_payInfo_detail);
                                        }
                                    }

                                    // Order header. EXTERNAL_ORDER_DATE and EXTERNAL_SEND_DATE use
                                    // local time, while the discount numbers above use UTC.
                                    // EXTERNAL_ORDER_SEQ is left-padded to four digits: "7"
                                    // becomes "0007", and longer values pass unchanged. ORDER_NO
                                    // comes from PRINT_ORDER_NO and EXTERNAL_ORDER_NO from
                                    // ORDER_NO. FLOOR_NO is "" unless the floor setting is on.
                                    JObject okPosData = new JObject
                                    {
                                        {"TABLE_CD", Util.ToString(orgData["TBL_NO"]) },
                                        {"GST_CNT", Util.ToString(orgData["TOT_INWON"]) },
                                        {"EXTERNAL_ORDER_DATE", DateTime.Now.ToString("yyyyMMdd") },
                                        {"EXTERNAL_ORDER_NO", Util.ToString(orgData["ORDER_NO"]) },
                                        {"EXTERNAL_ORDER_SEQ", Util.ToString(orgData["ORDER_SEQ"]).PadLeft(4, '0') },
                                        {"EXTERNAL_SEND_DATE", DateTime.Now.ToString("yyyyMMddHHmmss") },
                                        {"ORDER_NO", Util.ToString(orgData["PRINT_ORDER_NO"]) },
                                        {"ORDER_INFO", ok_goods_info },
                                        {"KITCHEN_MEMO", Util.ToString(orgData["KITCHEN_MEMO"]) },
                                        {"FLOOR_NO", GetTableFloorNo(Util.ToString(orgData["TBL_NO"])) }
                                    };

                                    // Each payment array is added only when non-empty, so the POS
                                    // never receives an empty CASH_INFO, CARD_INFO or EASYPAY_INFO
                                    // key.
                                    if (ok_CashPayInfo.Count > 0)
                                        okPosData.Add("CASH_INFO", ok_CashPayInfo);

                                    if (ok_CardPayInfo.Count > 0)
                                        okPosData.Add("CARD_INFO", ok_CardPayInfo);

                                    if (ok_EasyPayInfo.Count > 0)
                                        okPosData.Add("EASYPAY_INFO", ok_EasyPayInfo);

                                    // The order envelope carries shop identity and wraps the
                                    // header as DATA, without the paging fields of the master
                                    // queries.
                                    convertedData.Add("COMMAND", "table/order/req_order");   //주문
                                    convertedData.Add("DIRECTION", "EXT_TO_POS");
                                    convertedData.Add("EXTERNAL_CODE", AppConfig.Shop.ExternalCode);
                                    convertedData.Add("CONN_KEY", AppConfig.Shop.CONNKEY);
                                    convertedData.Add("SHOP_CD", AppConfig.Shop.OkposShopCd);
                                    convertedData.Add("DATA", okPosData);
                                    break;
                                default:
                                    break;
                            }

                            // Serializes whatever convertedData holds; for an unmapped WORK_CD
                            // this is the empty object.
                            resultData = Util.ToString(convertedData);
                        }

                        break;
                    // POS to tablet: the OKPOS reply is reshaped into the tablet's field names.
                    case DataConvertType.Response:
                        orgData = Util.JsonParse(data);
                        JArray jArray = new JArray();

                        string command = Util.ToString(orgData["COMMAND"]);
                        // RESULT_CODE is translated through OKDC_ErrCode. A non-empty translation
                        // replaces RESULT_MSG before any branch copies it, so every ERROR_MSG
                        // below carries the translated text, and so do the early-returned
                        // messages.
                        string errormsg = OKDC_ErrCode.GetOKDCErrorMsg(Util.ToString(orgData["RESULT_CODE"]));

                        //소켓 환경, Error_code 변환
                        if (!string.IsNullOrEmpty(errormsg))
                            orgData["RESULT_MSG"] = errormsg;
                        
                        // Routed by COMMAND. An unlisted command leaves convertedData empty and
                        // reaches the final serialization at the bottom.
                        switch (command)
                        {
                            // Connection-key and setting-policy replies return the whole POS
                            // message re-serialized, including any replaced RESULT_MSG, without
                            // the tablet layout.
                            case "store/req_connkey":
                            case "store/setting_policy":
                                return Util.ToString(orgData);
                            // Master data is routed again by the response's TARGET. Each case
                            // first writes VERSION 0008 and its WORK_CD, then ERROR_CD: "E0000"
                            // for POS code 0000, otherwise the raw RESULT_CODE. On failure the
                            // inner break leaves the switch with only those header fields, so a
                            // list is built only on success.
                            case "store/master_info":
                                switch (Util.ToString(orgData["TARGET"]))
                                {
                                    // On success DATA.TABLE must be an array; if it is absent, the
                                    // foreach throws and Convert returns "". SEQ counts from 1,
                                    // and TBL_CNT equals the number of tables.
                                    case "TABLE":   //테이블 조회 응답 코드    
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "4001");
                                                                                    //0000 : Success
                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            //그외 POS Error 설정 (POS-API Error Code 룰 적용) 
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray tableJArray = orgData["DATA"]["TABLE"] as JArray;

                                        int tableSeq = 0;

                                        foreach (JToken itemInfo in tableJArray)
                                        {
                                            tableSeq++;

                                            // Renames the POS table fields: the table group
                                            // becomes FLOOR/FLOOR_NM, and TABLE_CD/TABLE_NM become
                                            // TBL_NO/TBL_NM.
                                            JObject itemInfoItem = new JObject
                                        {
                                            { "SEQ", tableSeq },
                                            { "FLOOR", itemInfo["TABLE_GR_CD"] },
                                            { "FLOOR_NM", itemInfo["TABLE_GR_NM"] },
                                            { "TBL_NO", itemInfo["TABLE_CD"] },
                                            { "TBL_NM", itemInfo["TABLE_NM"] },
                                            { "USE_YN", itemInfo["USE_YN"] },
                                            { "UPD_DT", itemInfo["UPD_DT"] }
                                        };

                                            jArray.Add(itemInfoItem);
                                        }

                                        convertedData.Add("TBL_CNT", tableSeq); // String(4) 테이블수
                                        convertedData.Add("TBL_LIST", jArray); // "TBL_LIST": ARRAY 테이블 목록

                                        resultData = Util.ToString(convertedData);
                                        break;
                                    // Unlike TABLE and PRODS, this case tolerates a missing
                                    // CLSLMCODE list and reports PROD_L1_CNT 0 with an empty list.
                                    case "CLSLMCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "1001");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        // Each entry maps LCLS_CD/LCLS_NM to PROD_L1_CD/PROD_L1_NM
                                        // with a 1-based SEQ.
                                        JArray clsLmJArray = orgData["DATA"]["CLSLMCODE"] as JArray;
                                        int classLCount = 0;

                                        if (clsLmJArray != null)
                                        {
                                            foreach (JToken itemInfo in clsLmJArray)
                                            {
                                                JObject itemInfoItem = new JObject();
                                                classLCount++;
                                                itemInfoItem.Add("SEQ", classLCount);
                                                itemInfoItem.Add("PROD_L1_CD", itemInfo["LCLS_CD"]);
                                                itemInfoItem.Add("PROD_L1_NM", itemInfo["LCLS_NM"]);
                                                itemInfoItem.Add("USE_YN", itemInfo["USE_YN"]);
                                                itemInfoItem.Add("UPD_DT", itemInfo["UPD_DT"]);

                                                jArray.Add(itemInfoItem);
                                            }
                                        }

                                        convertedData.Add("PROD_L1_CNT", classLCount);       //분류 개수     
                                        convertedData.Add("PROD_L1_LIST", jArray);      //분류 목록

                                        resultData = Util.ToString(convertedData);
                                        break;
                                    // Each middle-class entry also keeps its large-class code as
                                    // PROD_L1_CD. A missing list gives a count of 0.
                                    case "CLSMMCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "2001");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray clsMmJArray = orgData["DATA"]["CLSMMCODE"] as JArray;
                                        int classMCount = 0;

                                        if (clsMmJArray != null)
                                        {
                                            foreach (JToken itemInfo in clsMmJArray)
                                            {
                                                JObject itemInfoItem = new JObject();
                                                classMCount++;
                                                itemInfoItem.Add("SEQ", classMCount);
                                                itemInfoItem.Add("PROD_L1_CD", itemInfo["LCLS_CD"]);
                                                itemInfoItem.Add("PROD_L2_CD", itemInfo["MCLS_CD"]);
                                                itemInfoItem.Add("PROD_L2_NM", itemInfo["MCLS_NM"]);
                                                itemInfoItem.Add("USE_YN", itemInfo["USE_YN"]);
                                                itemInfoItem.Add("UPD_DT", itemInfo["UPD_DT"]);

                                                jArray.Add(itemInfoItem);
                                            }
                                        }

                                        convertedData.Add("PROD_L2_CNT", classMCount);       //분류 개수     
                                        convertedData.Add("PROD_L2_LIST", jArray);      //분류 목록

                                        resultData = Util.ToString(convertedData);
                                        break;
                                    // Small-class entries carry all three class codes. A missing
                                    // list gives a count of 0.
                                    case "CLSSMCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "3001");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray clsSmJArray = orgData["DATA"]["CLSSMCODE"] as JArray;
                                        int classSCount = 0;
                                        if (clsSmJArray != null)
                                        {
                                            foreach (JToken itemInfo in clsSmJArray)
                                            {
                                                JObject itemInfoItem = new JObject();
                                                classSCount++;
                                                itemInfoItem.Add("SEQ", classSCount);
                                                itemInfoItem.Add("PROD_L1_CD", itemInfo["LCLS_CD"]);
                                                itemInfoItem.Add("PROD_L2_CD", itemInfo["MCLS_CD"]);
                                                itemInfoItem.Add("PROD_L3_CD", itemInfo["SCLS_CD"]);
                                                itemInfoItem.Add("PROD_L3_NM", itemInfo["SCLS_NM"]);
                                                itemInfoItem.Add("USE_YN", itemInfo["USE_YN"]);
                                                itemInfoItem.Add("UPD_DT", itemInfo["UPD_DT"]);

                                                jArray.Add(itemInfoItem);
                                            }
                                        }

                                        convertedData.Add("PROD_L3_CNT", classSCount);       //분류 개수     
                                        convertedData.Add("PROD_L3_LIST", jArray);      //분류 목록

                                        resultData = Util.ToString(convertedData);
                                        break;
                                    // On success DATA.PRODS must be an array; if it is absent, the
                                    // foreach throws and Convert returns "".
                                    case "PRODS":   //상품 조회 응답 코드                                        
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "5001");
                                                                                    //0000 : Success
                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            //그외 POS Error 설정 (POS-API Error Code 룰 적용) 
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray itemsJArray = orgData["DATA"]["PRODS"] as JArray;

                                        int itemSeq = 0;

                                        foreach (JToken itemInfo in itemsJArray)
                                        {
                                            JObject itemInfoItem = new JObject();
                                            itemSeq++;

                                            itemInfoItem.Add("SEQ", itemSeq);
                                            itemInfoItem.Add("PROD_L1_CD", itemInfo["LCLS_CD"]);
                                            itemInfoItem.Add("PROD_L2_CD", itemInfo["MCLS_CD"]);
                                            itemInfoItem.Add("PROD_L3_CD", itemInfo["SCLS_CD"]);
                                            itemInfoItem.Add("PROD_CD", itemInfo["PROD_CD"]);
                                            itemInfoItem.Add("PROD_NM", itemInfo["PROD_NM"]);
                                            // PROD_GB is always "00", and SAL_TOT_AMT is SALE_UPRC
                                            // unchanged.
                                            itemInfoItem.Add("PROD_GB", "00");      //상품구분코드(SDA/SDS 구분)
                                            itemInfoItem.Add("SAL_TOT_AMT", itemInfo["SALE_UPRC"]);     //면세포함 판매가격(판매가+부가세-할인)

                                            itemInfoItem.Add("TAX_YN", itemInfo["TAX_YN"]);  //면세구분값
                                            var _taxYn = Util.ToString(itemInfo["TAX_YN"]);

                                            // V 포함, Non-V 미포함
                                            if ("N" != _taxYn && !string.IsNullOrEmpty(_taxYn))
                                            {
                                                var proAmt = Util.JsonParseInt(itemInfo["SALE_UPRC"].ToString().Split(".")[0]);
                                                float vatAmt = (proAmt * 10f / (10f + 100f));  
                                                itemInfoItem.Add("SAL_VAT", (int)Math.Round(vatAmt, MidpointRounding.AwayFromZero));       //부가세(면세구분이 N이 아닐 경우에 들어가야 함)
                                            }
                                                
                                            else
                                                itemInfoItem.Add("SAL_VAT", 0);       //부가세(면세구분이 N이 아닐 경우에 들어가야 함)


                                            itemInfoItem.Add("UPD_DT", itemInfo["UPD_DT"]);       //변경일
                                            itemInfoItem.Add("USE_YN", itemInfo["USE_YN"]);       //사용여부
                                            itemInfoItem.Add("SIDE_MENU_YN", itemInfo["SIDE_MENU_YN"]);
                                            itemInfoItem.Add("SDA_CLS_CD", itemInfo["SDA_CLS_CD"]);       
                                            itemInfoItem.Add("SDS_GRP_CD", itemInfo["SDS_GRP_CD"]);       
                                            itemInfoItem.Add("ORD_MIN_QTY", itemInfo["ORD_MIN_QTY"]);

                                            // SVC_GB is "1" only when SOLD_OUT_YN is exactly "Y";
                                            // any other value, including a missing one, gives "0".
                                            var _soldOut = Util.ToString(itemInfo["SOLD_OUT_YN"]) == "Y" ? "1" : "0";

                                            itemInfoItem.Add("SVC_GB", _soldOut);

                                            jArray.Add(itemInfoItem);
                                        }

                                        convertedData.Add("PROD_CNT", itemSeq);
                                        convertedData.Add("PROD_LIST", jArray);

                                        break;
                                    // SDA classes share WORK_CD 8001 with SDACDCODE and SDSCDCODE
                                    // and send no count field. On success the SDACLCODE list must
                                    // be present, or the conversion fails.
                                    case "SDACLCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "8001");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray sdaClsJArray = orgData["DATA"]["SDACLCODE"] as JArray;

                                        sdaClsJArray.OrderBy(obj => obj["SDA_CLS_CD"]);

                                        foreach (JToken itemInfo in sdaClsJArray)
                                        {
                                            JObject itemInfoItem = new JObject
                                        {
                                            { "SDA_CLS_CD", itemInfo["SDA_CLS_CD"] },
                                            { "SDA_CLS_NM", itemInfo["SDA_CLS_NM"] },
                                            { "USE_YN", itemInfo["USE_YN"] },
                                            { "SDA_ORDER_SEQ", itemInfo["SDA_ORDER_SEQ"] },
                                            { "UPD_DT", itemInfo["UPD_DT"] }
                                        };

                                            jArray.Add(itemInfoItem);
                                        }

                                        convertedData.Add("SETITEM_INFO", jArray);

                                        break;
                                    // This case tolerates an absent SDACDCODE list and reports
                                    // SETITEM_CNT 0. GROUP_NO is "SDA" + SDA_CLS_CD, the string
                                    // that order requests later strip back to the class code. SEQ
                                    // is the integer part of SDA_ORDER_SEQ, so "3.0" gives 3; a
                                    // missing SDA_ORDER_SEQ throws.
                                    case "SDACDCODE":
                                        convertedData.Add("VERSION", "0008");   
                                        convertedData.Add("WORK_CD", "8001");   

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        int sdaCdSetCount = 0;
                                        if (orgData["DATA"]["SDACDCODE"] != null)
                                        {
                                            JArray sdaCdJArray = orgData["DATA"]["SDACDCODE"] as JArray;

                                            sdaCdJArray.OrderBy(obj => obj["SDA_CD"]);

                                            foreach (JToken sdaGroupInfo in sdaCdJArray)
                                            {
                                                sdaCdSetCount++;
                                                JObject sdaGroupInfoItem = new JObject
                                                {
                                                    { "GROUP_NO", SDA + sdaGroupInfo["SDA_CLS_CD"]?.ToString() },
                                                    { "GROUP_NM", sdaGroupInfo["SDA_NM"] },
                                                    { "PROD_I_CD", "" },
                                                    { "QTY", 0 },
                                                    { "SEQ", Util.JsonParseInt(sdaGroupInfo["SDA_ORDER_SEQ"].ToString().Split(".")[0]) },
                                                    { "USE_YN", sdaGroupInfo["USE_YN"] },
                                                    { "SDA_CD", sdaGroupInfo["SDA_CD"] },
                                                    { "SDA_CLS_CD", sdaGroupInfo["SDA_CLS_CD"] },
                                                    { "SDA_NM", sdaGroupInfo["SDA_NM"] },
                                                    { "UPD_DT", sdaGroupInfo["UPD_DT"] }
                                                };

                                                jArray.Add(sdaGroupInfoItem);
                                            }
                                        }                                        

                                        convertedData.Add("SETITEM_CNT", sdaCdSetCount);
                                        convertedData.Add("SETITEM_INFO", jArray);

                                        break;
                                    // SDS groups are reported under WORK_CD 8011 with a count. The
                                    // SDSGRCODE list must be present on success.
                                    case "SDSGRCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "8011");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray sdsGroupJArray = orgData["DATA"]["SDSGRCODE"] as JArray;

                                        sdsGroupJArray.OrderBy(obj => obj["SDS_GRP_CD"]);

                                        int sdsGroupCnt = 0;

                                        foreach (JToken itemInfo in sdsGroupJArray)
                                        {
                                            JObject itemInfoItem = new JObject
                                            {
                                                { "SDS_GRP_CD", itemInfo["SDS_GRP_CD"] },
                                                { "SDS_GRP_NM", itemInfo["SDS_GRP_NM"] },
                                                { "USE_YN", itemInfo["USE_YN"] },
                                                { "UPD_DT", itemInfo["UPD_DT"] }
                                            };

                                            jArray.Add(itemInfoItem);

                                            sdsGroupCnt++;
                                        }

                                        convertedData.Add("SETITEM_CNT", sdsGroupCnt);       //SET하위품목 개수     
                                        convertedData.Add("SETITEM_INFO", jArray);      //SET하위품목 목록

                                        break;
                                    // GROUP_NO joins group and class: group "01" and class "02"
                                    // give "SDS01%02", the form order requests split on %. QTY_MAX
                                    // comes from SDS_MAX_QTY, and SDS_GRP_NM is sent empty. SEQ is
                                    // the integer part of SDS_ORDER_SEQ.
                                    case "SDSCLCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "8011");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray sdsClsJArray = orgData["DATA"]["SDSCLCODE"] as JArray;

                                        sdsClsJArray.OrderBy(obj => obj["SDS_CLS_CD"]);

                                        int sdsClsSetCount = 0;

                                        foreach (JToken itemInfo in sdsClsJArray)
                                        {
                                            JObject itemInfoItem = new JObject();
                                            sdsClsSetCount++;

                                            itemInfoItem.Add("GROUP_NO", SDS + itemInfo["SDS_GRP_CD"]?.ToString() + "%" + itemInfo["SDS_CLS_CD"]?.ToString());
                                            itemInfoItem.Add("GROUP_NM", itemInfo["SDS_CLS_NM"]);
                                            itemInfoItem.Add("PROD_CD", "");
                                            itemInfoItem.Add("QTY", 0);
                                            itemInfoItem.Add("SEQ", Util.JsonParseInt(itemInfo["SDS_ORDER_SEQ"].ToString().Split(".")[0]));
                                            itemInfoItem.Add("USE_YN", itemInfo["USE_YN"]);
                                            itemInfoItem.Add("KIOSK_USE_FG", itemInfo["KIOSK_USE_FG"]);
                                            itemInfoItem.Add("QTY_MAX", Util.ToInt(itemInfo["SDS_MAX_QTY"]));
                                            itemInfoItem.Add("SDS_GRP_CD", itemInfo["SDS_GRP_CD"]);
                                            itemInfoItem.Add("SDS_GRP_NM", "");
                                            itemInfoItem.Add("SDS_CLS_CD", itemInfo["SDS_CLS_CD"]);
                                            itemInfoItem.Add("UPD_DT", itemInfo["UPD_DT"]);

                                            jArray.Add(itemInfoItem);
                                        }

                                        convertedData.Add("SETITEM_CNT", sdsClsSetCount);       //SET하위품목 개수     
                                        convertedData.Add("SETITEM_INFO", jArray);      //SET하위품목 목록
                                        break;
                                    // SDS products use WORK_CD 8001, send no count and leave
                                    // GROUP_NO empty. SDS_PROD_UPRC and SEQ take the integer part
                                    // of their values, so "4500.00" becomes 4500. The list must be
                                    // present on success.
                                    case "SDSCDCODE":
                                        convertedData.Add("VERSION", "0008");
                                        convertedData.Add("WORK_CD", "8001");

                                        if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                        {
                                            convertedData.Add("ERROR_CD", "E0000");
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);
                                        }
                                        else
                                        {
                                            convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                            convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                            resultData = Util.ToString(convertedData);

                                            break;
                                        }

                                        JArray sdsCdJArray = orgData["DATA"]["SDSCDCODE"] as JArray;

                                        sdsCdJArray.OrderBy(obj => obj["SDS_CLS_CD"]);

                                        foreach (JToken sdaGroupInfo in sdsCdJArray)
                                        {
                                            JObject sdaGroupInfoItem = new JObject();

                                            sdaGroupInfoItem.Add("GROUP_NO", "");
                                            sdaGroupInfoItem.Add("GROUP_NM", sdaGroupInfo["SDS_NM"]);
                                            sdaGroupInfoItem.Add("PROD_CD", sdaGroupInfo["PROD_CD"]);
                                            sdaGroupInfoItem.Add("SDS_CLS_CD", sdaGroupInfo["SDS_CLS_CD"]);
                                            sdaGroupInfoItem.Add("SDS_CD", sdaGroupInfo["SDS_CD"]);
                                            sdaGroupInfoItem.Add("SDS_PROD_UPRC", Util.JsonParseInt(sdaGroupInfo["SDS_PROD_UPRC"].ToString().Split(".")[0]));
                                            sdaGroupInfoItem.Add("QTY", 0);
                                            sdaGroupInfoItem.Add("SEQ", Util.JsonParseInt(sdaGroupInfo["SDS_ORDER_SEQ"].ToString().Split(".")[0]));
                                            sdaGroupInfoItem.Add("USE_YN", sdaGroupInfo["USE_YN"]);
                                            sdaGroupInfoItem.Add("UPD_DT", sdaGroupInfo["UPD_DT"]);

                                            jArray.Add(sdaGroupInfoItem);
                                        }

                                        convertedData.Add("SETITEM_INFO", jArray);      //SET하위품목 목록

                                        break;
                                    default:
                                        break;
                                }

                                break;
                            // Login reply. SALE_DATE is added empty first so the key is always
                            // present, then replaced on success by the POS SALE_DATE when one
                            // exists.
                            case "store/store_info":    //카운터 정보 조회 === 로그인
                                convertedData.Add("VERSION", "0010");
                                convertedData.Add("WORK_CD", "1101");
                                convertedData.Add("SALE_DATE", "");       //영업일자

                                if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                {
                                    convertedData.Add("ERROR_CD", "E0000");
                                    convertedData["SALE_DATE"] = orgData["DATA"]["SALE_DATE"] != null ? orgData["DATA"]["SALE_DATE"] : "";       //영업일자

                                    // A successful reply also stores SHOP_NM in
                                    // AppConfig.PosShopNm and persists it. A missing SHOP_NM
                                    // throws here, so even a successful login then converts to "".
                                    AppConfig.PosShopNm = orgData["DATA"]["SHOP_NM"].ToString();
                                    AppConfig.Save();

                                }
                                else
                                {
                                    //그외 POS Error 설정 (POS-API Error Code 룰 적용) 
                                    convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                }

                                convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                break;
                            // On success the reply adds ORDER_NO and TBL_NO from DATA, sends blank
                            // totals and status, and sets CANCEL_YN to "N". On failure it stops
                            // after ERROR_MSG.
                            case "table/order/req_order":     //주문
                                convertedData.Add("VERSION", "0010");
                                convertedData.Add("WORK_CD", "6011");

                                //주문 성공시
                                if (Util.ToString(orgData["RESULT_CODE"]) == "0000")        //"0000" 은 success
                                {
                                    convertedData.Add("ERROR_CD", "E0000");
                                }
                                //주문 실패시
                                else
                                {
                                    convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                }

                                convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                if (!Util.ToString(orgData["RESULT_CODE"]).Equals("0000"))
                                {
                                    resultData = Util.ToString(convertedData);
                                    break;
                                }

                                convertedData.Add("ORDER_NO", orgData["DATA"]["ORDER_NO"]);
                                convertedData.Add("TBL_NO", orgData["DATA"]["TABLE_CD"]);    //테이블번호

                                convertedData.Add("TOTAL_AMT", "");     //Total금액     
                                convertedData.Add("TOTAL_VAT", "");     //Total부가세     
                                convertedData.Add("TOTAL_DC", "");      //total할인    
                                convertedData.Add("ORDER_STATUS", "");     //주문상태
                                convertedData.Add("CANCEL_YN", "N");        // 주문취소여부
                                
                                break;        
                            // Table-clear replies carry only ERROR_CD, with no VERSION, WORK_CD or
                            // ERROR_MSG. The reply is logged twice: once with LogManager defaults
                            // and once to file under Tag.
                            case "table/order/table_clear":        //테이블 클리어
                                LogManager.Instance.Write(string.Format("Table Clear Response : {0}", orgData));

                                if (Util.ToString(orgData["RESULT_CODE"]) == "0000")    //"0000" 은 success
                                {
                                    convertedData.Add("ERROR_CD", "E0000");
                                }
                                else
                                {
                                    convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                }

                                LogManager.Instance.Write(string.Format("Table Clear Response : {0}", orgData), LogOption.File, OkposDataConverter.Tag);
                                break;
                            // Payment-state reply under WORK_CD 8041. On success the POS DATA is
                            // copied unchanged; on failure only the header fields are sent.
                            case "table/table_state_info":    //결제
                                convertedData.Add("VERSION", "0010");
                                convertedData.Add("WORK_CD", "8041");
                                                                            //0000 : Success
                                if (Util.ToString(orgData["RESULT_CODE"]) == "0000")
                                {
                                    convertedData.Add("ERROR_CD", "E0000");
                                }
                                else
                                {
                                    //그외 POS Error 설정 (POS-API Error Code 룰 적용)
                                    convertedData.Add("ERROR_CD", orgData["RESULT_CODE"]);
                                }

                                convertedData.Add("ERROR_MSG", orgData["RESULT_MSG"]);

                                if (!Util.ToString(orgData["RESULT_CODE"]).Equals("0000"))
                                    break;

                                convertedData.Add("DATA", orgData["DATA"]);
                                break;
                            // The reply is deserialized into OkOrderInfo_Res, and on success only
                            // DATA[0] is read, so DATA must hold at least one element. The result
                            // is assembled in MetaOrderInfo_Res.
                            case "table/order/order_info":    //주문조회
                                OkOrderInfo_Res ok_OrderInfo_Res = JsonConvert.DeserializeObject<OkOrderInfo_Res>(orgData.ToString());
                                MetaOrderInfo_Res orderInfo_Res = new MetaOrderInfo_Res();
                                orderInfo_Res.VERSION = "0010";
                                orderInfo_Res.WORK_CD = "8061";
                                                                      //0000 : Success
                                if (ok_OrderInfo_Res.RESULT_CODE == "0000")
                                {
                                    orderInfo_Res.ERROR_CD = "E0000";
                                }
                                else
                                {
                                    //그외 POS Error 설정(POS-API Error Code 룰 적용)
                                    orderInfo_Res.ERROR_CD = ok_OrderInfo_Res.RESULT_CODE;
                                }
                                orderInfo_Res.ERROR_MSG = ok_OrderInfo_Res.RESULT_MSG;

                                if (ok_OrderInfo_Res.RESULT_CODE.Equals("0000"))
                                {
                                    // Pass one turns each PROD_TYPE "0" line into an item numbered
                                    // 1, 2, 3 in POS order. It must run before pass two, because
                                    // set lines search this list for their parent.
                                    foreach (OkOrderInfo_Res_OrderInfo _orderInfo in ok_OrderInfo_Res.DATA[0].ORDER_INFO)
                                    {
                                        if (_orderInfo.PROD_TYPE != "0")
                                            continue;

                                        orderInfo_Res.ITEM_INFO.Add(new MetaOrderInfo_Res_ItemInfo
                                        {
                                            ITEM_SEQ = (orderInfo_Res.ITEM_INFO.Count + 1),      //상품순번
                                            ITEM_CD = _orderInfo.PROD_CD,
                                            ITEM_NM = GetProdNm(_orderInfo.PROD_CD),
                                            ITEM_QTY = int.Parse(_orderInfo.PROD_CNT),      //주문수량
                                            ITEM_AMT = System.Convert.ToInt32(System.Convert.ToDouble(_orderInfo.DCM_AMT)),//DCM_AMT	합계금액
                                            ITEM_VAT = System.Convert.ToInt32(System.Convert.ToDouble(_orderInfo.TAX_AMT)),
                                            ITEM_DC = System.Convert.ToInt32(System.Convert.ToDouble(_orderInfo.DC_AMT)),       //할인금액    
                                            ITEM_CANCEL_YN = "N",
                                            ITEM_UPD_DT = string.IsNullOrEmpty(_orderInfo.INS_DT) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : DateTime.ParseExact(_orderInfo.INS_DT, "yyyyMMddHHmmss", null).ToString("yyyy-MM-dd HH:mm:ss"),
                                            ITEM_ORDER_NO = ok_OrderInfo_Res.DATA[0].EXTERNAL_ORDER_NO,// EXTERNAL_ORDER_NO 주문번호(차수 제외)
                                            ITEM_ORDER_SEQ = !string.IsNullOrEmpty(ok_OrderInfo_Res.DATA[0].EXTERNAL_ORDER_SEQ) ? int.Parse(ok_OrderInfo_Res.DATA[0].EXTERNAL_ORDER_SEQ).ToString() : ok_OrderInfo_Res.DATA[0].EXTERNAL_ORDER_SEQ, //EXTERNAL_ORDER_SEQ 주문차수
                                            POS_ITEM_ORDER_NO = ok_OrderInfo_Res.DATA[0].ORDER_NO,//ORDER_NO OK_APIPOS주문번호 
                                            SDS_ORG_DTL_NO = _orderInfo.SDS_ORG_DTL_NO
                                        }
                                        );

                                        orderInfo_Res.ITEM_CNT++;
                                    }

                                    // Pass two attaches each non-zero PROD_TYPE line to the first
                                    // item whose SDS_ORG_DTL_NO matches and whose ITEM_CD equals
                                    // the line's SDS_PTCD. A line with no such parent is dropped.
                                    foreach (OkOrderInfo_Res_OrderInfo _orderInfo in ok_OrderInfo_Res.DATA[0].ORDER_INFO)
                                    {
                                        if (_orderInfo.PROD_TYPE == "0")
                                            continue;

                                        foreach (MetaOrderInfo_Res_ItemInfo item in orderInfo_Res.ITEM_INFO)
                                        {
                                            if (_orderInfo.SDS_ORG_DTL_NO == item.SDS_ORG_DTL_NO && _orderInfo.SDS_PTCD == item.ITEM_CD)
                                            {
                                                // SET_SEQ counts from 1 within the parent. Type "1"
                                                // names come from the product table, and other types
                                                // are looked up by SDA_CD through GetSdaProdNm.
                                                // UPD_DT is always the current time.
                                                item.SETITEM_INFO.Add(new MetaOrderInfo_Res_SetItemInfo
                                                {
                                                    ITEM_SEQ = item.ITEM_SEQ,
                                                    SET_SEQ = (item.SETITEM_INFO.Count + 1),     //SET하위품목순번
                                                    PROD_I_CD = _orderInfo.PROD_CD,
                                                    PROD_I_NM = _orderInfo.PROD_TYPE == "1" ? GetProdNm(_orderInfo.PROD_CD) : GetSdaProdNm(_orderInfo.SDA_CD),
                                                    SDA_CD = _orderInfo.SDA_CD,
                                                    QTY = int.Parse(_orderInfo.PROD_CNT),        //SET하위품목수량
                                                    AMT = System.Convert.ToInt32(System.Convert.ToDouble(_orderInfo.DCM_AMT)),     //SET하위품목금액
                                                    VAT = System.Convert.ToInt32(System.Convert.ToDouble(_orderInfo.TAX_AMT)),
                                                    UPD_DT = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                                }
                                                );

                                                item.SETITEM_CNT++;
                                                // Stops at the first matching parent, so each set
                                                // line is attached once even if several items match.
                                                break;
                                            }
                                        }
                                    }
                                }

                                // Serializing the typed result and parsing it back lets the shared
                                // Util.ToString at the bottom produce the output string.
                                convertedData = Util.JsonParse(JsonConvert.SerializeObject(orderInfo_Res));

                                break;
                        }
                        // Final serialization for every response command except the connection-key
                        // and setting-policy early return.
                        resultData = Util.ToString(convertedData);

                        break;
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The return value stays "" unless a branch
                // had already assigned it.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, OkposDataConverter.Tag);
            }

            return resultData;
        }

        /// <summary>
        /// Prefix that marks SDA GROUP_NO values built in responses and SDA product codes in
        /// SCD_SDSCD_T. It is compared against the first three characters of those strings.
        /// </summary>
        public const string SDA = "SDA";
        /// <summary>
        /// Prefix that marks SDS GROUP_NO and PROD_I_CD values; order requests compare it with the
        /// first three characters of GROUP_NO.
        /// </summary>
        public const string SDS = "SDS";

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal: "a'b" becomes
        /// "a''b". A null value returns null. It is applied to product and table codes before
        /// string.Format.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the name of a product in the current shop from SCD_PRODM_T, taken from the first
        /// matching row. It returns "" when there is no row, when GetDataTable reports failure, or
        /// when anything throws.
        /// </summary>
        private string GetProdNm(string prodCd)
        {
            string prodNm = string.Empty;

            try
            {
                string qry = @"Select   Prod_Nm 
                           From     SCD_PRODM_T
                           Where    Shop_Cd = '{0}'
                           And      Prod_Cd = '{1}'";

                DataTable dataTable;
                if (DbManager.Instance.GetDataTable("", out dataTable, out string err, "", "", string.Format(qry, AppConfig.Shop.Code, EscapeSqlValue(prodCd)))
                   && dataTable != null && dataTable.Rows.Count > 0)
                {
                    var result = dataTable.AsEnumerable().FirstOrDefault();
                    if (result != null)
                        prodNm = result["PROD_NM"].ToString();
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, OkposDataConverter.Tag);
            }
            return prodNm;
        }

        /// <summary>
        /// Finds the name of an SDA product by scanning every SDA-prefixed row of SCD_SDSCD_T for
        /// the shop. A row matches when the part of PROD_CD after % equals sdaCd, so "SDAx%12"
        /// matches "12". There is no break, so the last match wins. A row without % throws, ending
        /// the scan with whatever name was set before it.
        /// </summary>
        private string GetSdaProdNm(string sdaCd)
        {
            string prodNm = string.Empty;

            try
            {
                string qry = @"Select   Prod_Cd, SDS_NM 
                           From     SCD_SDSCD_T
                           Where    Shop_Cd = '{0}'
                           And      SUBSTRING(Prod_Cd, 1, 3) = 'SDA'";

                DataTable dataTable;
                if (DbManager.Instance.GetDataTable("", out dataTable, out string err, "", "", string.Format(qry, AppConfig.Shop.Code))
                   && dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (JToken productJToken in dataTable.DataTableToJarray())
                    {
                        if (productJToken["PROD_CD"].ToString().Substring(0, 3) == SDA && productJToken["PROD_CD"].ToString().Split("%")[1] == sdaCd)
                        {
                            prodNm = productJToken["SDS_NM"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, OkposDataConverter.Tag);
            }
            return prodNm;
        }

        /// <summary>
        /// Returns the floor of an active table from SCD_TABLE_T, but queries only when
        /// AppConfig.GetIsUseKitchenPrintFloorSection() is true; otherwise it returns "". IFNULL
        /// turns a null floor into "", and only the first matching row is used. Errors are logged
        /// and yield "".
        /// </summary>
        private string GetTableFloorNo(string tableCode)
        {
            string floorNo = "";

            try
            {
                if (AppConfig.GetIsUseKitchenPrintFloorSection())
                {
                    string qry = @"Select   IFNULL(FLOOR_NO,'') AS FLOOR_NO 
                               From     SCD_TABLE_T
                               Where    TABLE_CD = '{0}'
                               And      USE_YN='Y'";

                    DataTable dataTable;
                    if (DbManager.Instance.GetDataTable("", out dataTable, out string err, "", "", string.Format(qry, EscapeSqlValue(tableCode)))
                       && dataTable != null && dataTable.Rows.Count > 0)
                    {
                        var result = dataTable.AsEnumerable().FirstOrDefault();
                        if (result != null)
                            floorNo = result["FLOOR_NO"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, OkposDataConverter.Tag);
            }

            return floorNo;
        }

    }
}

/*
 * Describes a reply with a result code and message plus a list of order entries per table, each
 * holding its own list of product lines. Every product value here, amounts and counts included, is
 * a string, unlike the int amounts in the item models, so callers parse them before doing
 * arithmetic.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class OkOrderInfo_Res
    {
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string RESULT_CODE { get; set; } = "";
        public string RESULT_MSG { get; set; } = "";

        /// <summary>
        /// DATA here and ORDER_INFO below are public fields, not properties, each created as an
        /// empty list.
        /// </summary>
        public List<OkOrderInfo_Res_Data> DATA = new List<OkOrderInfo_Res_Data>();
    }

    public class OkOrderInfo_Res_Data 
    {
        public string TABLE_CD { get; set; } = "";
        public string EXTERNAL_ORDER_NO { get; set; } = "";
        public string EXTERNAL_ORDER_SEQ { get; set; } = "";
        public string ORDER_NO { get; set; } = "";

        public List<OkOrderInfo_Res_OrderInfo> ORDER_INFO = new List<OkOrderInfo_Res_OrderInfo>();
    }

    public class OkOrderInfo_Res_OrderInfo
    {
        public string PROD_CD { get; set; } = "";
        /// <summary>
        /// Amounts arrive as text: "1500" must be parsed to 1500 before use, and the default ""
        /// makes int.Parse throw a FormatException.
        /// </summary>
        public string PROD_AMT { get; set; } = "";
        public string DCM_AMT { get; set; } = "";
        public string DC_AMT { get; set; } = "";
        public string POINT_AMT { get; set; } = "";
        public string TAX_AMT { get; set; } = "";
        public string NOTAX_AMT { get; set; } = "";
        public string PROD_CNT { get; set; } = "";
        public string PROD_TYPE { get; set; } = "";
        public string SDS_PTCD { get; set; } = "";
        public string SDS_GRPCD { get; set; } = "";
        public string SDS_CLSCD { get; set; } = "";
        public string SDS_CD { get; set; } = "";
        public string SDA_CLSCD { get; set; } = "";
        public string SDA_CD { get; set; } = "";
        public string SDS_ORG_DTL_NO { get; set; } = "";
        public string INS_DT { get; set; } = "";
    }
}

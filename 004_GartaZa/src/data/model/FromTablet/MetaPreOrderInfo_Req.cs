/*
 * Carries a whole order in one object: table and status, totals, print and prepayment flags, a
 * list of items with their own set components, and a separate list of payments. The item, set and
 * payment types are declared inside the outer class, so other code names them as
 * MetaPreOrderInfo_Req.ITEMINFO and so on. The outer class has no access modifier, so it is
 * internal, and its public nested types cannot be reached outside this assembly either. Both
 * top-level lists and each item's SETITEM_INFO start empty, never null.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    /// <summary>
    /// TOTAL_AMT, TOTAL_VAT and TOTAL_DC are stored on their own and are not summed from ITEM_INFO
    /// here, so whoever fills this object sets them separately from the item amounts.
    /// </summary>
    class MetaPreOrderInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string UUID { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public string ORDER_STATUS { get; set; } = "";
        public string CANCEL_YN { get; set; } = "";
        public int TOTAL_AMT { get; set; } = 0;
        public int TOTAL_VAT { get; set; } = 0;
        public int TOTAL_DC { get; set; } = 0;
        public string PRINT_YN { get; set; } = "";
        public string USER_PRINT_YN { get; set; } = "";
        public string YOUNGSU_PRINT_YN { get; set; } = "";
        public string PRINT_ORDER_NO { get; set; } = "";
        /// <summary>
        /// The only flag with a non-empty default: a new instance reads "N" here, while CANCEL_YN
        /// and the print flags start as "".
        /// </summary>
        public string PREPAYMENT_YN { get; set; } = "N";
        public string SALE_DATE { get; set; } = "";
        public string KITCHEN_MEMO { get; set; } = "";
        public int TOT_INWON { get; set; } = 0;
        /// <summary>
        /// ITEM_CNT and PAYMENT_CNT are plain values set by the caller and are not computed from
        /// the Count of ITEM_INFO or PAYMENT_INFO.
        /// </summary>
        public int ITEM_CNT { get; set; } = 0;
        public int PAYMENT_CNT { get; set; } = 0;
        public List<ITEMINFO> ITEM_INFO { get; set; } = new List<ITEMINFO>();
        public List<PAYMENTINFO> PAYMENT_INFO { get; set; } = new List<PAYMENTINFO>();

        /// <summary>
        /// One payment line; its amounts are int, and everything else, dates and card fields
        /// included, is kept as text exactly as given.
        /// </summary>
        public class PAYMENTINFO
        {
            public string PAY_KIND { get; set; } = "";
            public int PAY_SEQ { get; set; } = 0;
            public int PAY_AMT { get; set; } = 0;
            public int PAY_VAT { get; set; } = 0;
            public string PAY_APV_NO { get; set; } = "";
            public string PAY_APV_DATE { get; set; } = "";
            public string PAY_CARD_NO { get; set; } = "";
            public string PAY_UPD_DT { get; set; } = "";
            public string PAY_CANCEL_YN { get; set; } = "";
            public string PAY_CARD_TYPE { get; set; } = "";
            public string PAY_CARD_MONTH { get; set; } = "";
            public string PAY_VALID_TERM { get; set; } = "";
            public string PAY_CRDCP_CD { get; set; } = "";
            public string PAY_ISS_CRDCP_CD { get; set; } = "";
            public string PAY_ISS_CRDCP_NM { get; set; } = "";
            public string PAY_PUR_CRDCP_CD { get; set; } = "";
            public string PAY_PUR_CRDCP_NM { get; set; } = "";
            public string PAY_VAN_TERM_NO { get; set; } = "";
            public string PAY_VAN_SLIP_NO { get; set; } = "";
            public string PAY_CRDCP_TERM_NO { get; set; } = "";
            public string CARD_IN_FG { get; set; } = "";
        }
        public class ITEMINFO
        {
            public string ITEM_CD { get; set; } = "";
            public string ITEM_NM { get; set; } = "";
            public int ITEM_SEQ { get; set; } = 0;
            public int ITEM_QTY { get; set; } = 0;
            public int ITEM_AMT { get; set; } = 0;
            public int ITEM_VAT { get; set; } = 0;
            public int ITEM_DC { get; set; } = 0;
            public string ITEM_CANCEL_YN { get; set; } = "";
            public string ITEM_GB { get; set; } = "";
            public string ITEM_MSG { get; set; } = "";
            public int SETITEM_CNT { get; set; } = 0;
            public List<SETITEMINFO> SETITEM_INFO { get; set; } = new List<SETITEMINFO>();
        }
        /// <summary>
        /// Repeats its parent item's ITEM_SEQ and adds GROUP_NO, DCM_AMT and DC_AMT, which the item
        /// level does not have.
        /// </summary>
        public class SETITEMINFO
        {
            public string GROUP_NO { get; set; } = "";
            public string PROD_I_CD { get; set; } = "";
            public string PROD_I_NM { get; set; } = "";
            public int ITEM_SEQ { get; set; } = 0;
            public int SET_SEQ { get; set; } = 0;
            public int QTY { get; set; } = 0;
            public int AMT { get; set; } = 0;
            public int VAT { get; set; } = 0;
            public int DCM_AMT { get; set; } = 0;
            public int DC_AMT { get; set; } = 0;
        }
    }
}

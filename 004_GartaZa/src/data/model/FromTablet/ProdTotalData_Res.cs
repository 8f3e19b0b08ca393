/*
 * Carries a product catalogue as a tree: each TU_LCLS entry holds TU_MCLS entries, which hold
 * TU_KEY entries, each naming a product with its own set groups and TO_CLS options. Set component
 * products come in a separate flat SETITEM_INFO list at the top, and set groups and components
 * both carry GROUP_NO. Each count field sits beside its list and is not derived from it, and every
 * list here starts empty.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class ProdTotalData_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int TU_LCLS_CNT { get; set; } = 0;
        public int SETITEM_CNT { get; set; } = 0;
        public List<TULCLS_LIST> TU_LCLS_LIST { get; set; } = new List<TULCLS_LIST>();
        public List<SET_ITEM_INFO> SETITEM_INFO { get; set; } = new List<SET_ITEM_INFO>();
    }

    /// <summary>
    /// USE_YN and HIDE_YN start as "N" at this level and in TUMCLS_LIST but as "" in TUKEY_LIST, so
    /// a flag the input leaves out reads differently depending on depth.
    /// </summary>
    public class TULCLS_LIST
    {
        public string TU_LCLS_CD { get; set; } = "";
        public string TU_LCLS_NM { get; set; } = "";
        public int INDEX_NO { get; set; } = 0;
        public string USE_YN { get; set; } = "N";
        public string HIDE_YN { get; set; } = "N";
        public int TU_MCLS_CNT { get; set; } = 0;
        public List<TUMCLS_LIST> TU_MCLS_LIST { get; set; } = new List<TUMCLS_LIST>();
    }

    public class TUMCLS_LIST
    {
        public string TU_MCLS_CD { get; set; } = "";
        public string TU_MCLS_NM { get; set; } = "";
        /// <summary>
        /// Repeats its parent's TU_LCLS_CD, just as TUKEY_LIST repeats both parent codes; nothing
        /// here checks that they match the enclosing entries.
        /// </summary>
        public string TU_LCLS_CD { get; set; } = "";
        public int INDEX_NO { get; set; } = 0;
        public string USE_YN { get; set; } = "N";
        public string HIDE_YN { get; set; } = "N";
        public int TU_KEY_CNT { get; set; } = 0;
        public List<TUKEY_LIST> TU_KEY_LIST { get; set; } = new List<TUKEY_LIST>();
    }

    public class TUKEY_LIST
    {
        public int INDEX_NO { get; set; } = 0;
        public string TU_LCLS_CD { get; set; } = "";
        public string TU_MCLS_CD { get; set; } = "";
        public string TU_KEY_CD { get; set; } = "";
        public string PROD_CD { get; set; } = "";
        public string PROD_NM { get; set; } = "";
        /// <summary>
        /// Prices, VAT and rates are double here, while order item amounts elsewhere are int;
        /// casting to int drops the fraction, so 1499.9 becomes 1499.
        /// </summary>
        public double SALE_UPRC { get; set; } = 0;
        public double SALE_VAT { get; set; } = 0;
        public string PROD_GB { get; set; } = "";
        public string PROD_KIND_CD { get; set; } = "";
        public string TK_CD { get; set; } = "";
        public string TK_TIME { get; set; } = "";
        public string CHK_GST_YN { get; set; } = "";
        public string OVER_TIME_FG { get; set; } = "";
        /// <summary>
        /// TAX_TYPE "01" and TAX_RATE 10.0 hold unless overwritten; SET_ITEM_INFO starts with the
        /// same pair.
        /// </summary>
        public string TAX_TYPE { get; set; } = "01";
        public double TAX_RATE { get; set; } = 10.0;
        /// <summary>
        /// These four discount values are public fields, not properties, unlike their neighbours,
        /// so code that reflects over properties alone will not see them.
        /// </summary>
        public double DC_RATE = 0.0;
        public double DC_AMT = 0.0;
        public string DC_PROC_TYPE_CD = "0";
        public string DC_TYPE_CD = "00";
        public string SVC_GB { get; set; } = "";
        public string KIOSK_IMG_URL { get; set; } = "";
        public string KIOSK_IMG_FILE_NM { get; set; } = "";
        public string PROD_REMARK { get; set; } = "";
        public string SOLD_OUT_YN { get; set; } = "";
        public int STOCK_INIT_QTY { get; set; } = 0;
        public int STOCK_CUR_QTY { get; set; } = 0;
        public string GUIDE_MSG_YN { get; set; } = "";
        public string UPD_DT { get; set; } = "";
        public string PLUS_STOCK_MGR_YN { get; set; } = "N";
        public string USE_YN { get; set; } = "";
        public string HIDE_YN { get; set; } = "";
        /// <summary>
        /// Order quantities default to 1 rather than 0, while CUR_QTY_DISP_YN starts as "Y" and
        /// PLUS_STOCK_MGR_YN as "N".
        /// </summary>
        public int TO_ORD_MIN_QTY { get; set; } = 1;
        public int TO_ORD_UNIT_QTY { get; set; } = 1;
        public int TO_CLS_CNT { get; set; } = 0;
        public int SETGRP_CNT { get; set; } = 0;
        public string CUR_QTY_DISP_YN { get; set; } = "Y";
        public List<SETGRP_INFO> SETGRP_INFO { get; set; } = new List<SETGRP_INFO>();
        public List<TOCLS_LIST> TO_CLS_LIST { get; set; } = new List<TOCLS_LIST>();
    }

    public class SETGRP_INFO
    { 
        public string PROD_CD { get; set; } = "";
        public string GROUP_NO { get; set; } = "";
        public string GROUP_NM { get; set; } = "";
        public int QTY_MIN { get; set; } = 0;
        public int QTY_MAX { get; set; } = 0;
        public string USE_YN { get; set; } = "";
        public string SDS_CLS_CD { get; set; } = "";
        public string SDA_CLS_CD { get; set; } = "";
        public int SEQ { get; set; } = 0;
    }

    public class TOCLS_LIST
    {
        public string TO_CLS_CD { get; set; } = "";
        public string TO_CLS_DTL_CD { get; set; } = "";
        public string TO_CLS_DTL_NM { get; set; } = "";
        public string ATTR1 { get; set; } = "";
        public string ATTR2 { get; set; } = "";
        public string USE_YN { get; set; } = "";
    }

    public class SET_ITEM_INFO
    {
        public string GROUP_NO { get; set; } = "";
        /// <summary>
        /// SEQ and QTY are double here but int in SETGRP_INFO, so comparing or copying between the
        /// two needs a conversion.
        /// </summary>
        public double SEQ { get; set; } = 0;
        public string PROD_CD { get; set; } = "";
        public string PROD_NM { get; set; } = "";
        public double QTY { get; set; } = 0;
        public double SALE_UPRC { get; set; } = 0;
        public double SALE_VAT { get; set; } = 0;
        public string PROD_GB { get; set; } = "";
        public string TAX_TYPE { get; set; } = "01";
        public double TAX_RATE { get; set; } = 10.0;
        public string SVC_GB { get; set; } = "";
        public string USE_YN { get; set; } = "";
        public string HIDE_YN { get; set; } = "";
        public string SOLD_OUT_YN { get; set; } = "";
    }
}

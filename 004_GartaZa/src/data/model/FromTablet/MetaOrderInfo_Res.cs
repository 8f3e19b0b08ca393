/*
 * Holds a three-level order reply: a header with version, work code and error fields, a list of
 * items, and under each item a list of set components. Every string here starts as "" and every
 * number as 0, so a value never filled in reads as empty or zero rather than null.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class MetaOrderInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ITEM_CNT { get; set; } = 0;
        /// <summary>
        /// A public field rather than a property, created as an empty list. ITEM_CNT is set on its
        /// own, and nothing here keeps it equal to this list's Count.
        /// </summary>
        public List<MetaOrderInfo_Res_ItemInfo> ITEM_INFO = new List<MetaOrderInfo_Res_ItemInfo>();
    }

    public class MetaOrderInfo_Res_ItemInfo
    {
        public string ITEM_CD { get; set; } = "";
        public string ITEM_NM { get; set; } = "";
        public int ITEM_SEQ { get; set; } = 0;
        public int ITEM_QTY { get; set; } = 0;
        public int ITEM_AMT { get; set; } = 0;
        public int ITEM_VAT { get; set; } = 0;
        public int ITEM_DC { get; set; } = 0;
        public string ITEM_CANCEL_YN { get; set; } = "";
        public string ITEM_UPD_DT { get; set; } = "";
        public string ITEM_ORDER_NO { get; set; } = "";
        public string ITEM_ORDER_SEQ { get; set; } = "";
        public string POS_ITEM_ORDER_NO { get; set; } = "";
        public string SDS_ORG_DTL_NO { get; set; } = "";
        public int SETITEM_CNT { get; set; } = 0;
        /// <summary>
        /// Also a field, not a property, and SETITEM_CNT is not derived from its Count.
        /// </summary>
        public List<MetaOrderInfo_Res_SetItemInfo> SETITEM_INFO = new List<MetaOrderInfo_Res_SetItemInfo>();
    }

    public class MetaOrderInfo_Res_SetItemInfo
    {
        public string PROD_I_CD { get; set; } = "";
        public string PROD_I_NM { get; set; } = "";
        public int SET_SEQ { get; set; } = 0;
        public int ITEM_SEQ { get; set; } = 0;
        public int QTY { get; set; } = 0;
        public int AMT { get; set; } = 0;
        public int VAT { get; set; } = 0;
        public string SDA_CD { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

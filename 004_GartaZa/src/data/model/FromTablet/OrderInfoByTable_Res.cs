/*
 * Lists a table's ordered items, each with its set components, under a header with error fields.
 * Its shape follows MetaOrderInfo_Res, but these item types are separate and declared at namespace
 * level, so instances of one cannot be assigned to the other without copying.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    class OrderInfoByTable_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ITEM_CNT { get; set; } = 0;
        /// <summary>
        /// A public field, not a property, created as an empty list.
        /// </summary>
        public List<ITEM_INFO> ITEM_INFO = new List<ITEM_INFO>();
    }

    public class ITEM_INFO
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
        public string POS_ITEM_ORDER_NO { get; set; } = "";
        public int SETITEM_CNT { get; set; } = 0;
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike ITEM_INFO above; check for null
        /// before iterating it.
        /// </summary>
        public List<SETITEM_INFO> SETITEM_INFO { get; set; }
    }

    public class SETITEM_INFO
    {
        public string PROD_I_CD { get; set; } = "";
        public string PROD_I_NM { get; set; } = "";
        public int SET_SEQ { get; set; } = 0;
        public int ITEM_SEQ { get; set; } = 0;
        public int QTY { get; set; } = 0;
        public int AMT { get; set; } = 0;
        public int VAT { get; set; } = 0;
        public string UPD_DT { get; set; } = "";
    }
}

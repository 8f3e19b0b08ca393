/*
 * Internal order request nested three levels deep: an order header with order number, UUID, table,
 * head count, print flags, sale date and kitchen memo; a list of items; and for each item, a list
 * of set components. Amounts, VAT and discounts are ints at both item and component level, while
 * codes and flags are strings.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    internal class MetaOrderInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string UUID { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public int TOT_INWON { get; set; } = 0;
        public string PRINT_YN { get; set; } = "";
        public string USER_PRINT_YN { get; set; } = "";
        public string YOUNGSU_PRINT_YN { get; set; } = "";
        public string PRINT_ORDER_NO { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
        public string KITCHEN_MEMO { get; set; } = "";
        /// <summary>
        /// ITEM_CNT and SETITEM_CNT are stored separately from the lists they count; nothing in
        /// these classes keeps them equal.
        /// </summary>
        public int ITEM_CNT { get; set; } = 0;
        public List<ITEMINFO> ITEM_INFO { get; set; } = new List<ITEMINFO>();

        public class ITEMINFO
        {
            public int ITEM_SEQ { get; set; }
            public string ITEM_CD { get; set; } = "";
            public string ITEM_NM { get; set; } = "";
            public int ITEM_QTY { get; set; }
            public int ITEM_AMT { get; set; }
            public int ITEM_VAT { get; set; }
            public int ITEM_DC { get; set; }
            public string ITEM_CANCEL_YN { get; set; } = "";
            public string ITEM_GB { get; set; } = "";
            public string ITEM_MSG { get; set; } = "";
            public int SETITEM_CNT { get; set; }
            public List<SETITEMINFO> SETITEM_INFO { get; set; } = new List<SETITEMINFO>();
        }

        public class SETITEMINFO
        {
            /// <summary>
            /// Carries its own ITEM_SEQ alongside SET_SEQ; the type does not tie it to the parent
            /// ITEMINFO, so the sender must fill both.
            /// </summary>
            public int ITEM_SEQ { get; set; }
            public int SET_SEQ { get; set; }
            public string GROUP_NO { get; set; } = "";
            public string PROD_I_CD { get; set; } = "";
            public string PROD_I_NM { get; set; } = "";
            public int QTY { get; set; }
            public int AMT { get; set; }
            public int VAT { get; set; }
            public int DCM_AMT { get; set; }
            public int DC_AMT { get; set; }
        }
    }
}

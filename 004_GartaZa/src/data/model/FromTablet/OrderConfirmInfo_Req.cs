/*
 * Builds a confirmation for one order sequence, with a CONFIRM_YN flag at the order, item and
 * set-component levels. ITEM_LIST and SETITEM_LIST are declared at namespace level, so their names
 * must stay unique among the other types in this namespace.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    class OrderConfirmInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public int ORDER_SEQ { get; set; } = 1;
        public string CONFIRM_YN { get; set; } = "";
        public string UPD_DT { get; set; } = "";
        public List<ITEM_LIST> ITEM_INFO { get; set; } = new List<ITEM_LIST>();
    }

    public class ITEM_LIST
    {
        public int ITEM_SEQ { get; set; } = 1;
        public string ITEM_CD { get; set; } = "";
        public string CONFIRM_YN { get; set; } = "";
        public List<SETITEM_LIST> SETITEM_INFO { get; set; } = new List<SETITEM_LIST>();
    }

    public class SETITEM_LIST
    {
        /// <summary>
        /// Sequence numbers here default to 1, not the 0 used by the reply models, and each set
        /// entry repeats its parent item's ITEM_SEQ.
        /// </summary>
        public int ITEM_SEQ { get; set; } = 1;
        public int SET_SEQ { get; set; } = 1;
        public string PROD_I_CD { get; set; } = "";
        public string CONFIRM_YN { get; set; } = "";
    }
}

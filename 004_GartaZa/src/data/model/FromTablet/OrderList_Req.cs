/*
 * Same request shape as OrderListByCash_Req, with dates, one FLOOR value and a FLOOR_LIST counted
 * separately in FLOOR_CNT. FLOOR_INFO and FLOOR_INFO_BY_CASH have the same single member but are
 * distinct types.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class OrderList_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string INS_DATE { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
        public string FLOOR { get; set; } = "";
        public int FLOOR_CNT { get; set; } = 0;
        public List<FLOOR_INFO> FLOOR_LIST { get; set; } = new List<FLOOR_INFO>();
    }

    public class FLOOR_INFO
    {
        public string FLOOR { get; set; } = "";
    }
}

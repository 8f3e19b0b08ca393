/*
 * A request for orders by date and floor: one FLOOR value plus a floor list whose length is given
 * separately in FLOOR_CNT rather than taken from the list.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class OrderListByCash_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string INS_DATE { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
        public string FLOOR { get; set; } = "";
        public int FLOOR_CNT { get; set; } = 0;
        public List<FLOOR_INFO_BY_CASH> FLOOR_LIST { get; set; } = new List<FLOOR_INFO_BY_CASH>();
    }

    public class FLOOR_INFO_BY_CASH
    {
        public string FLOOR { get; set; } = "";
    }
}

/*
 * Holds a list of orders, each with order and table numbers, card number, status, tablet IP,
 * timestamps and expected amount, under a header whose version and work code come preset.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    class OrderListByCash
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N541";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ORDER_CNT { get; set; } = 0;
        public List<ORDER_LIST_BY_CASH> ORDER_LIST { get; set; } = new List<ORDER_LIST_BY_CASH>();
    }

    public class ORDER_LIST_BY_CASH
    {
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public string PAY_CARD_NO { get; set; } = "";
        public string PAY_STATUS { get; set; } = "";
        public string TABLET_IP { get; set; } = "";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
        /// <summary>
        /// An int here, while PayByCash_Res and ResultOfPayByCash_Res hold a field of the same name
        /// as double, so copying from them needs an explicit cast, which drops any fraction.
        /// </summary>
        public int EXP_PAY_AMT { get; set; } = 0;
    }
}

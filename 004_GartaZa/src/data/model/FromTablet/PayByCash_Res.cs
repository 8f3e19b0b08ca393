/*
 * Describes one order's payment details: order and table fields, card number, tablet IP, sale date
 * and the expected amount, held as a double rather than an int.
 */
namespace GartaZa.data.model.FromTablet
{
    class PayByCash_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string UUID { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public double EXP_PAY_AMT { get; set; } = 0;
        public string PAY_CARD_NO { get; set; } = "";
        public string TABLET_IP { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
    }
}

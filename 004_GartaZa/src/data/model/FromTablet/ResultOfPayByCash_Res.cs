/*
 * Records a payment result for one order: EXP_PAY_AMT, GST_PAY_AMT and RET_PAY_AMT as doubles, a
 * PAY_STATUS preset to "U", an ORDER_SEQ starting at 1, and timestamps kept as text.
 */
namespace GartaZa.data.model.FromTablet
{
    class ResultOfPayByCash_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public int ORDER_SEQ { get; set; } = 1;
        public string TBL_NO { get; set; } = "";
        public double EXP_PAY_AMT { get; set; } = 0;
        public double GST_PAY_AMT { get; set; } = 0;
        public double RET_PAY_AMT { get; set; } = 0;
        public string PAY_CARD_NO { get; set; } = "";
        public string PAY_STATUS { get; set; } = "U";
        public string TABLET_IP { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

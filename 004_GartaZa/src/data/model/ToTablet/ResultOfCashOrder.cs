namespace GartaZa.data.model.ToTablet
{
    /// <summary>
    /// N410 현금결제 결과 (N420으로 재전송). VERSION, WORK_CD 외 항목은 TBO_ODCSH_T에 ORDER_NO, ORDER_SEQ 키로 UPDATE 된다.
    /// INS_DT, EXP_PAY_AMT는 덮어쓰지 않도록 두지 않는다.
    /// </summary>
    public class ResultOfCashOrder
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public int ORDER_SEQ { get; set; } = 1;
        public string TBL_NO { get; set; } = "";
        public double GST_PAY_AMT { get; set; } = 0;
        public double RET_PAY_AMT { get; set; } = 0;
        public string PAY_CARD_NO { get; set; } = "";
        public string PAY_STATUS { get; set; } = "U";
    }
}

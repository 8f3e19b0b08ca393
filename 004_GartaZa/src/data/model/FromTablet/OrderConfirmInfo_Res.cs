/*
 * A confirmation reply whose version, work code and error code come preset and whose ORDER_SEQ
 * starts at 1; only ORDER_NO and ERROR_MSG start empty.
 */
namespace GartaZa.data.model.FromTablet
{
    class OrderConfirmInfo_Res
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N521";
        public string ERROR_CD { get; set; } = "E0000";
        public string ERROR_MSG { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public int ORDER_SEQ { get; set; } = 1;
    }
}

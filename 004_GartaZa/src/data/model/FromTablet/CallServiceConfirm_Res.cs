/*
 * Holds four strings, each empty by default: version, work code, order number and UUID.
 */
namespace GartaZa.data.model.FromTablet
{
    public class CallServiceConfirm_Res
    {
        public string VERSION { get; set; } = "";

        public string WORK_CD { get; set; } = "";

        public string ORDER_NO { get; set; } = "";

        public string UUID { get; set; } = "";
    }
}

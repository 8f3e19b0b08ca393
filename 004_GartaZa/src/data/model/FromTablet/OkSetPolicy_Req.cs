/*
 * Uses the same envelope as the order request, but DATA carries policy settings: the sale cancel
 * option and flag, print use, order change type and order info type.
 */
namespace GartaZa.data.model.FromTablet
{
    public class OkSetPolicy_Req
    {
        public string WORK_CD { get; set; } = "";
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string CONN_KEY { get; set; } = "";
        public string SHOP_CD { get; set; } = "";

        public OkSetPolicy_Req_Data DATA = new OkSetPolicy_Req_Data();
    }

    public class OkSetPolicy_Req_Data
    {
        public string SALE_CANCEL_OPTION { get; set; } = "";
        public string SALE_CANCEL_USE_YN { get; set; } = "";
        public string PRINT_USE_YN { get; set; } = "";
        public string ORDER_CHANGE_TYPE { get; set; } = "";
        /// <summary>
        /// The only setting with a preset, "1"; the others start empty.
        /// </summary>
        public string ORDER_INFO_TYPE { get; set; } = "1";
    }
}

/*
 * A short request of version, work code and an access code that starts preset to "NICE".
 */
namespace GartaZa.data.model.FromTablet
{
    public class MetaShopInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ACCESS_CODE { get; set; } = "NICE";
    }
}

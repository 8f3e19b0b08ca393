/*
 * Request body for one side-selection class within a group. Its strings start empty except USE_YN,
 * which starts as "Y", and SDS_ORDER_SEQ is a double starting at 0.
 */
namespace GartaZa.data.model.Asp
{
    public class SetSideSelectClass_Req
    {
        public string SHOP_CD { get; set; } = "";
        public string SDS_CLS_CD { get; set; } = "";
        public string SDS_CLS_NM { get; set; } = "";
        public string SDS_GRP_CD { get; set; } = "";
        public double SDS_ORDER_SEQ { get; set; }
        public string SDS_GRP_NM { get; set; } = "";
        public string USE_YN { get; set; } = "Y";

    }
}

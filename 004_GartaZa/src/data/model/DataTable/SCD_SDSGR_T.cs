/*
 * Row model for a side-selection group keyed by SHOP_CD and SDS_GRP_CD. Unlike most of the class
 * models, its USE_YN starts empty rather than as "Y".
 */
namespace GartaZa.data.model.DataTable
{
    public class SCD_SDSGR_T
    {
        public string SHOP_CD { get; set; } = "";
        public string SDS_GRP_CD { get; set; } = "";
        public string SDS_GRP_NM { get; set; } = "";
        public string USE_YN { get; set; } = "";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

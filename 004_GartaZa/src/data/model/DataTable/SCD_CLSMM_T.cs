/*
 * Row model for an MCLS entry that also carries LCLS_CD, the key field of SCD_CLSLM_T, so each
 * entry can point to one of those rows. USE_YN starts as "Y".
 */
namespace GartaZa.data.model.DataTable
{
    public class SCD_CLSMM_T
    {
        public string SHOP_CD { get; set; } = "";
        public string MCLS_CD { get; set; } = "";
        public string MCLS_NM { get; set; } = "";
        public string LCLS_CD { get; set; } = "";
        public string USE_YN { get; set; } = "Y";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

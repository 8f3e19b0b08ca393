/*
 * Row model for an SCLS entry that carries both LCLS_CD and MCLS_CD, matching the keys of
 * SCD_CLSLM_T and SCD_CLSMM_T, plus a SIZE_CLS_CD. Its strings start empty except USE_YN, which
 * starts as "Y".
 */
namespace GartaZa.data.model.DataTable
{
    public class SCD_CLSSM_T
    {
        public string SHOP_CD { get; set; } = "";
        public string SCLS_CD { get; set; } = "";
        public string SCLS_NM { get; set; } = "";

        public string LCLS_CD { get; set; } = "";

        public string MCLS_CD { get; set; } = "";

        public string SIZE_CLS_CD { get; set; } = "";

        public string USE_YN { get; set; } = "Y";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

/*
 * Row model for an entry keyed by SHOP_CD and LCLS_CD, with a name, a use flag starting at "Y",
 * and insert and update dates held as strings.
 */
namespace GartaZa.data.model.DataTable
{
    public class SCD_CLSLM_T
    {
        public string SHOP_CD { get; set; } = "";
        public string LCLS_CD { get; set; } = "";
        public string LCLS_NM { get; set; } = "";
        public string USE_YN { get; set; } = "Y";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";

    }

}

/*
 * Row model that links a shop to one table number, TBL_NO, kept as a string.
 */
namespace GartaZa.data.model.DataTable
{
    public class TBO_NOTICE_TABLE_T
    {
        public string SHOP_CD { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string INS_DT { get; set; } = "";
    }
}

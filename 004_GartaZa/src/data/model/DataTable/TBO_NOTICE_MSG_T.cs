/*
 * Row model for one notice message, numbered by the int SEQ, which starts at 0.
 */
namespace GartaZa.data.model.DataTable
{
    public class TBO_NOTICE_MSG_T
    {
        public int SEQ { get; set; } = 0;
        public string SHOP_CD { get; set; } = "";
        public string MSG { get; set; } = "";
        public string INS_DT { get; set; } = "";
    }
}

/*
 * A request envelope of command, direction, external code, connection key and shop code, whose
 * DATA field is created with the instance and carries only a table code.
 */
namespace GartaZa.data.model.FromTablet
{
    public class OkOrderInfo_Req
    {
        public string WORK_CD { get; set; } = "";
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string CONN_KEY { get; set; } = "";
        public string SHOP_CD { get; set; } = "";

        public OkOrderInfo_Req_Data DATA = new OkOrderInfo_Req_Data();
    }

    public class OkOrderInfo_Req_Data
    {
        public string TABLE_CD { get; set; } = "";
    }
}

/*
 * Response made of ten strings, all empty by default: command, connection key, direction, three
 * external identifiers, result code and message, service ID and shop code.
 */
namespace GartaZa.data.model.Pos.Okpos
{
    public class GetConnKey_Res
    {
        public string COMMAND { get; set; }   = "";
        public string CONNKEY { get; set; }   = "";
        public string DIRECTION { get; set; }   = "";
        public string EXTERNAL_CODE { get; set; }   = "";
        public string EXTERNAL_KEY { get; set; }   = "";
        public string EXTERNAL_SERVICE { get; set; }   = "";
        public string RESULT_CODE { get; set; }   = "";
        public string RESULT_MSG { get; set; }   = "";
        public string SERVICE_ID { get; set; }   = "";
        public string SHOP_CD { get; set; }   = "";
    }
}

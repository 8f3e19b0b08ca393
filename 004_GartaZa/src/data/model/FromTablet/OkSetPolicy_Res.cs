/*
 * Reply to a policy request with routing fields, a result code and a message, and no data part.
 */
namespace GartaZa.data.model.FromTablet
{
    public class OkSetPolicy_Res
    {
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string RESULT_CODE { get; set; } = "";
        public string RESULT_MSG { get; set; } = "";
    }
}

/*
 * Holds one log entry: table number, method name, state and request time as text, with the request
 * and response kept as free-form JSON objects that start empty, not null.
 */
using Newtonsoft.Json.Linq;

namespace GartaZa.data.model.FromTablet
{
    public class SaveAppLog_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string METHOD_NAME { get; set; } = "";
        public string DATA_STATE { get; set; } = "";
        public string REQUESTED_TIME { get; set; } = "";

        public JObject REQUEST { get; set; } = new JObject();
        public JObject RESPONSE { get; set; } = new JObject();
    }
}

/*
 * Call-message response whose header starts with preset version, work code and error code values,
 * followed by a list of CALLMSGLIST entries that each hold four strings.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    internal class CallMsgInfo_Res
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N211";
        public string ERROR_CD { get; set; } = "E0000";
        public string ERROR_MSG { get; set; } = "";
        /// <summary>
        /// The count is kept separately and is not derived from CALL_MSG_LIST.
        /// </summary>
        public int CALL_MSG_CNT { get; set; } = 0;
        public List<CALLMSGLIST> CALL_MSG_LIST { get; set; } = new List<CALLMSGLIST>();
    }

    public class CALLMSGLIST
    {
        public string CALL_MSG_CD { get; set; } = "";
        public string CALL_MSG_NM { get; set; } = "";
        public string USE_YN { get; set; } = "";
        public string DEFAULT_YN { get; set; } = "";
    }
}

/*
 * Request from a tablet carrying a table's call messages, prefilled with VERSION "0010" and
 * WORK_CD "N221". IS_SEND_ALL starts as "N".
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    class SendCallMsg_Req
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N221";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        /// <summary>
        /// CALL_MSG_CNT is a separate int that starts at 0. Nothing here keeps it equal to
        /// CALL_MSG_LIST.Count, so whoever fills the list must set it too.
        /// </summary>
        public int CALL_MSG_CNT { get; set; } 
        public string IS_SEND_ALL { get; set; } = "N";
        public List<REQUEST_CALLMSGLIST> CALL_MSG_LIST { get; set; } = new List<REQUEST_CALLMSGLIST>();
    }
    public class REQUEST_CALLMSGLIST
    {
        public string CALL_MSG_CD { get; set; } = "";
        public string CALL_MSG_NM { get; set; } = "";
    }
}

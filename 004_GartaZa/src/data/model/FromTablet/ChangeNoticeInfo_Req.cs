/*
 * Request with preset version and work code, a flag, an option and an integer delay, a list of
 * sequenced notice messages, and a list of table numbers.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class ChangeNoticeInfo_Req 
    {

        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N660";

        public string USE_YN { get; set; } = string.Empty;

        public string OPTION { get; set; } = string.Empty;

        public int DELAY_TIME { get; set; } = 0;

        /// <summary>
        /// Both counts are stored apart from their lists; the shape matches GetNoticeInfo_Res, but
        /// the nested types are separate.
        /// </summary>
        public int NTC_MSG_CNT { get; set; } = 0;

        public List<NoticeMsg> NTC_MSG_LIST { get; set; } = new List<NoticeMsg>();

        public int TABLE_LIST_CNT { get; set; } = 0;

        public List<Table> TABLE_LIST { get; set; } = new List<Table>();

        public class NoticeMsg
        {
            public int NTC_SEQ { get; set; } = 0;

            public string NTC_MSG { get; set; } = string.Empty;

        }

        public class Table
        {
            public string TBL_NO { get; set; } = string.Empty;

        }

    }
}

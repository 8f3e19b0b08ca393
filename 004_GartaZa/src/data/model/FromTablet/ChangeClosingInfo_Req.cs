/*
 * Request with a preset version and work code and a list of closing entries, each holding four
 * codes and a per-week list of start, end and show times as strings.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class ChangeClosingInfo_Req 
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N690";

        public List<Close> CLOSE_LIST { get; set; } = new List<Close>();

        /// <summary>
        /// Has the same members as GetClosingInfo_Res.Close but is a separate type, so values read
        /// from that response must be copied member by member, including WEEK_LIST, before being
        /// sent here.
        /// </summary>
        public class Close
        {
            public string TYPE_CD { get; set; } = string.Empty;

            public string ONOFF { get; set; } = string.Empty;

            public string CLOSE_TYPE_CD { get; set; } = string.Empty;

            public string TOUCH_OPTION { get; set; } = string.Empty;

            public List<Week> WEEK_LIST { get; set; } = new List<Week>();

            public class Week
            {
                public string WEEK { get; set; } = string.Empty;

                public string START_TIME { get; set; } = string.Empty;

                public string END_TIME { get; set; } = string.Empty;

                public string SHOW_TIME { get; set; } = string.Empty;                
            }
        }
    }
}

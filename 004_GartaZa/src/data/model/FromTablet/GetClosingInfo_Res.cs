/*
 * Response returning closing settings: preset header values, then a list of closing entries, each
 * with four codes and a per-week list of time strings.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class GetClosingInfo_Res 
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N711";

        public string ERROR_CD { get; set; } = "E0000";

        public string ERROR_MSG { get; set; } = string.Empty;

        public List<Close> CLOSE_LIST { get; set; } = new List<Close>();

        /// <summary>
        /// Has the same members as ChangeClosingInfo_Req.Close but is a separate type, so sending
        /// these settings back means copying each entry and its WEEK_LIST member by member.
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

/*
 * Request from a tablet that names its table by TBL_NO, with VERSION and WORK_CD; all three start
 * as string.Empty.
 */
using System;

namespace GartaZa.data.model.FromTablet
{
    public class TabletInfo_Req
    {
        public String VERSION { get; set; } = string.Empty;
        public String WORK_CD { get; set; } = string.Empty;
        public String TBL_NO { get; set; } = string.Empty;
    }
}

/*
 * Request from a tablet for its time-payment settings; all three strings start empty.
 */
using System;

namespace GartaZa.data.model.FromTablet
{
    public class TimePaymentInfo_Req
    {
        public String VERSION { get; set; } = "";
        public String WORK_CD { get; set; } = "";
        public String TBL_NO { get; set; } = ""; // tablet_id
    }
}

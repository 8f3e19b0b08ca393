/*
 * Row model for a shop's notice setting. DELAY_TIME is an int starting at 0 with no unit stated,
 * and USE_YN starts as "Y".
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_NOTICE_T
    {
        public String SHOP_CD { get; set; } = "";
        public String OPTION { get; set; } = "";
        public int DELAY_TIME { get; set; } = 0;
        public String USE_YN { get; set; } = "Y";
        public String INS_DT { get; set; } = "";
    }
}

/*
 * Response listing time-payment windows next to a GENERAL_PAYMENT_TYPE. Each window is a
 * TimePaymentInfo whose WEEK, START_TIME, END_TIME and PAYMENT_TYPE are strings.
 */
using System;
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class TimePaymentInfo_Res
    {
        public String VERSION { get; set; } = "";
        public String WORK_CD { get; set; } = "";
        public String ERROR_CD { get; set; } = "";
        public String ERROR_MSG { get; set; } = "";
        public String GENERAL_PAYMENT_TYPE { get; set; } = "";
        public String TBL_NO { get; set; } = "";
        /// <summary>
        /// TMPAY_COUNT is a separate int that starts at 0 and is not derived from TMPAY_LIST, which
        /// starts as an empty list, so the two must be kept in step by the caller.
        /// </summary>
        public int TMPAY_COUNT { get; set; } = 0;
        public List<TimePaymentInfo> TMPAY_LIST { get; set; } = new List<TimePaymentInfo>();
    }
    public class TimePaymentInfo
    {
        public String WEEK { get; set; } = "";
        public String START_TIME { get; set; } = "";
        public String END_TIME { get; set; } = "";
        public String PAYMENT_TYPE { get; set; } = "";
    }
}

/*
 * Row model for one close detail entry. WEEK, START_TIME, END_TIME and SHOW_TIME are plain strings
 * that start empty, so this class enforces no time format.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_CLOSE_DTL_T
    {
        public String SHOP_CD { get; set; } = "";
        public String TYPE_CD { get; set; } = "";
        public String WEEK { get; set; } = "";
        public String START_TIME { get; set; } = "";
        public String END_TIME { get; set; } = "";
        public String SHOW_TIME { get; set; } = "";
        public String INS_DT { get; set; } = "";
    }
}

/*
 * Row model for one table reservation. Every field is a string that starts empty, including RSV_TM
 * and SCR_TM, so neither holds a parsed time value.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_RESERV_T
    {
        public String SHOP_CD { get; set; } = "";
        public String TBL_NO { get; set; } = "";
        public String TBL_NM { get; set; } = "";
        public String RSV_TM { get; set; } = "";
        public String CUS_NM { get; set; } = "";
        public String SCR_TM { get; set; } = "";
        public String RSV_OP { get; set; } = "";     
        public String EAB_FG { get; set; } = ""; 
        public String RSV_PK { get; set; } = "";
        public String INS_DT { get; set; } = "";
    }
}

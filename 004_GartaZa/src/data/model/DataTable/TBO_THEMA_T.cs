/*
 * Row model for one theme's code, name and value, each a string; TabletInfo_Res.Thema_List carries
 * the same three fields without the dates.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_THEMA_T
    { 
        public String THEMA_CD { get; set; } = "";
        public String THEMA_NM { get; set; } = "";
        public String THEMA_VAL { get; set; } = "";
        public String INS_DT { get; set; } = "";
        public String UPD_DT { get; set; } = "";
    }
}

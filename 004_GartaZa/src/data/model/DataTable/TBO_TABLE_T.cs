/*
 * Row model for one table, with an int TBL_SEQ, a string number and name, and a floor code and
 * floor name. USE_YN starts as "Y" and SET_YN as "N".
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_TABLE_T
    {
        public int TBL_SEQ { get; set; } = 0;
        public String TBL_NO { get; set; } = "";
        public String TBL_NM { get; set; } = "";
        public String FLOOR { get; set; } = "";
        public String USE_YN { get; set; } = "Y";
        public String INS_DT { get; set; } = "";
        public String FLOOR_NM { get; set; } = "";
        public String SET_YN { get; set; } = "N";
    }
}

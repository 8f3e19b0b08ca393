/*
 * Response to a tablet carrying its settings and themes, preset to VERSION "0010", WORK_CD "N971"
 * and ERROR_CD "E0000", with its other strings empty.
 */
using System;
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class TabletInfo_Res
    {
        public String VERSION { get; set; } = "0010";
        public String WORK_CD { get; set; } = "N971";
        public String ERROR_CD { get; set; } = "E0000";
        public String ERROR_MSG { get; set; } = string.Empty;
        public String TBL_NO { get; set; } = string.Empty;
        public String SCREEN_SLEEP { get; set; } = string.Empty;
        public String DARK_MODE { get; set; } = string.Empty;
        public String STORE_CLOSE_FG { get; set; } = string.Empty;
        /// <summary>
        /// THEMA_LIST is a public field rather than a property like the other members, so code that
        /// reflects over properties alone will miss it. It starts as an empty list.
        /// </summary>
        public List<Thema_List> THEMA_LIST = new List<Thema_List>();
    }
    public class Thema_List
    {
        public String THEMA_CD { get; set; } = string.Empty;
        public String THEMA_NM { get; set; } = string.Empty;
        public String THEMA_VAL { get; set; } = string.Empty;
    }  
}

/*
 * Row model for a shop's close setting by TYPE_CD, with ONOFF, CLOSE_TYPE_CD and TOUCH_OPTION held
 * as strings; every field starts empty.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_CLOSE_T
    {
        public String SHOP_CD { get; set; } = "";
        public String TYPE_CD { get; set; } = "";
        public String ONOFF { get; set; } = "";
        public String CLOSE_TYPE_CD { get; set; } = "";
        public String TOUCH_OPTION { get; set; } = "";
        public String INS_DT { get; set; } = "";
    }
}

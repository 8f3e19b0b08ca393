/*
 * Row model for a side-selection class, holding the fields of SetSideSelectClass_Req plus
 * quantities, a kiosk flag and dates.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class SCD_SDSCL_T
    {
        public string SHOP_CD { get; set; } = "";
        public string SDS_CLS_CD { get; set; } = "";
        public string SDS_CLS_NM { get; set; } = "";
        public string SDS_GRP_CD { get; set; } = "";
        /// <summary>
        /// These doubles are initialised with the float literal 0.0f, which widens to exactly 0.0.
        /// KIOSK_USE_FG starts as "N" and USE_YN as "Y".
        /// </summary>
        public double SDS_ORDER_SEQ { get; set; } = 0.0f;
        public double SDS_MAX_QTY { get; set; } = 0.0f;
        public double QTY { get; set; } = 0.0f;
        public string USE_YN { get; set; } = "Y";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
        public string KIOSK_USE_FG { get; set; } = "N";
        public String SDS_GRP_NM { get; set; } = "";

    }
}

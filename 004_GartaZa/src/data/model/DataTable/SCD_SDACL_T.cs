/*
 * Row model with the fields of SetSideAttributeClass_Req plus SHOP_CD and insert and update dates.
 * SDA_ORDER_SEQ is a double starting at 0, and USE_YN starts as "Y".
 */
using Newtonsoft.Json.Serialization;

namespace GartaZa.data.model.DataTable
{
    public class SCD_SDACL_T
    {
        public string SHOP_CD { get; set; } = "";
        public string SDA_CLS_CD { get; set; } = "";
        public string SDA_CLS_NM { get; set; } = "";
        public double SDA_ORDER_SEQ { get; set; } = 0;
        public string USE_YN { get; set; } = "Y";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }
}

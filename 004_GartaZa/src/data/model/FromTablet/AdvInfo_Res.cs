/*
 * Three-level advertisement response: a header with version and error fields, a list of
 * advertisement groups, and under each group its own list of detail entries, with GRP_SEQ present
 * at both group and detail level.
 */
using System.Collections.Generic;


namespace GartaZa.data.model.FromTablet
{
    public class AdvInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        /// <summary>
        /// ADVHD_CNT is set on its own; nothing in this class derives it from ADVHD_LIST.Count.
        /// </summary>
        public int ADVHD_CNT { get; set; }= 0;
        /// <summary>
        /// A public field rather than a property, initialized to an empty list; whether it is
        /// serialized depends on how the serializer treats fields.
        /// </summary>
        public List<AdvInfo_Res_AdvHd> ADVHD_LIST = new List<AdvInfo_Res_AdvHd>();
    }

    public class AdvInfo_Res_AdvHd
    {
        /// <summary>
        /// These strings have no initializer, so each stays null until assigned.
        /// </summary>
        public string SHOP_CD { get; set; }
        public string GRP_SEQ { get; set; }
        public string ADV_TYPE_CD { get; set; }
        public string GRP_REMARK { get; set; }
        public string START_DATE { get; set; }
        public string END_DATE { get; set; }
        public string USE_YN { get; set; }
        public string CORP_CD { get; set; }
        public int ADVDT_CNT { get; set; } 
        public List<AdvInfo_Res_AdvDt> ADVDT_LIST = new List<AdvInfo_Res_AdvDt>();
    }

    public class AdvInfo_Res_AdvDt
    {
        public string GRP_SEQ { get; set; }
        public string SEQ { get; set; }
        public string ADV_KIND_CD { get; set; }
        public string ADV_REMARK { get; set; }
        public string START_TIME { get; set; }
        public string END_TIME { get; set; }
        public string DISPLAY_TIME { get; set; }
        public string FILE_URL { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_SIZE { get; set; }
        public string URL { get; set; }
        public string USE_YN { get; set; }
        public string UPD_DT { get; set; }
    }
}

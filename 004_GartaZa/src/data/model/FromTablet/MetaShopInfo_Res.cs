/*
 * Describes a shop reply: header and error fields, store name, index and business number, then a
 * list of per-POS VAN settings. Each value here, VAN_CNT included, is a string that starts as "".
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class MetaShopInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string STORE_IDX { get; set; } = "";
        public string STORE_NM { get; set; } = "";
        public string BIZ_NO { get; set; } = "";
        public string VAN_CNT { get; set; } = "";
        /// <summary>
        /// A public field, not a property, created empty. VAN_CNT is text, so it is not tied to
        /// this list's Count and would need parsing before any comparison with it.
        /// </summary>
        public List<MetaShopInfo_Res_Van_Info> VAN_INFO = new List<MetaShopInfo_Res_Van_Info>();
    }

    public class MetaShopInfo_Res_Van_Info
    {
        public string POS_NO { get; set; } = "";
        public string VAN_CODE { get; set; } = "";
        public string VAN_NAME { get; set; } = "";
        public string CREDIT_CATID { get; set; } = "";
        public string CASH_CATID { get; set; } = "";
        public string TM_NO { get; set; } = "";
        public string SERIAL_NO { get; set; } = "";
        public string USE_YN { get; set; } = "";
    }
}

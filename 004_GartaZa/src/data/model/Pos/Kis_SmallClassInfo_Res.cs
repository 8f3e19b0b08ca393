/*
 * Response listing third-level product classes; each entry names its first- and second-level
 * parent codes alongside its own code, name, integer sequence and use flag.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    public class GetSmallClassInfo_Res
    {
        public string VERSION { get; set; } = "";

        public string WORK_CD { get; set; } = "";

        public string ERROR_CD { get; set; } = "";

        public string ERROR_MSG { get; set; } = "";

        public int PROD_L3_CNT { get; set; }
        
        /// <summary>
        /// Unlike most sibling responses, this list is a property; PROD_L3_CNT has no initializer
        /// and starts at 0.
        /// </summary>
        public List<SmallClassInfo> PROD_L3_LIST { get; set; } = new List<SmallClassInfo>();
    }
    
    
    
    public class SmallClassInfo
    {
        public string PROD_L1_CD { get; set; } = "";

        public string PROD_L2_CD { get; set; } = "";

        public string PROD_L3_CD { get; set; } = "";

        public string PROD_L3_NM { get; set; } = "";

        public int SEQ { get; set; } = 0;

        public string USE_YN { get; set; } = "";
    }
}

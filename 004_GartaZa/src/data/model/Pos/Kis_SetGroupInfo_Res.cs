/*
 * Response listing set groups: header strings plus SetGroupInfo entries, each holding a product
 * code, group number and name, integer quantity and sequence, and a use flag.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    public class GetSetGroupInfo_Res
    {
        public string VERSION { get; set; } = "";

        public string WORK_CD { get; set; } = "";

        public string ERROR_CD { get; set; } = "";

        public string ERROR_MSG { get; set; } = "";

        /// <summary>
        /// This count is a string, unlike the integer counts in the sibling responses, and
        /// SETGRP_INFO below it is a public field.
        /// </summary>
        public string SETGRP_CNT { get; set; } = "";
        
        public List<SetGroupInfo> SETGRP_INFO = new List<SetGroupInfo>();
    }
    
    
    public class SetGroupInfo
    {
        public string PROD_CD { get; set; } = "";

        public string GROUP_NO { get; set; } = "";

        public string GROUP_NM { get; set; } = "";

        public int QTY { get; set; } = 0;

        public int SEQ { get; set; } = 0;

        public string USE_YN { get; set; } = "";
    }
}

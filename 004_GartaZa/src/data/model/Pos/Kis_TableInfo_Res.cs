/*
 * Table response with preset version and work code, a table count, and a list of tables giving
 * floor, floor name, number, name, sequence and use flag.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    public class GetTableInfo_Res
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "4001";

        public string ERROR_CD { get; set; } = "";

        public string ERROR_MSG { get; set; } = "";

        public int TBL_CNT { get; set; }

        public List<TableInfo> TBL_LIST { get; set; } = new List<TableInfo>();

    }
    
    public class TableInfo
    {
        /// <summary>
        /// FLOOR is a string here, while GetTableInfo_Req.FLOOR is an int, so matching tables to a
        /// requested floor needs a conversion.
        /// </summary>
        public string FLOOR { get; set; } = "";

        public string FLOOR_NM { get; set; } = "";

        public string TBL_NO { get; set; } = "";

        public string TBL_NM { get; set; } = "";

        public int SEQ { get; set; } = 0;

        public string USE_YN { get; set; } = "";
    }

    
}

/*
 * Request body for one table, linked to a group through TG_CD, the same field name that
 * SetTableGroupInfo_Req uses. USE_YN starts as "Y" and SET_YN as "N".
 */
namespace GartaZa.data.model.Asp
{
    public class SetTableInfo_Req
    {
        public string TABLE_CD { get; set; } = "";
        public string TABLE_NM { get; set; } = "";
        public int SEAT_NUM { get; set; } = 0;
        public string TG_CD { get; set; } = "";
        public string USE_YN { get; set; } = "Y";
        public string SET_YN { get; set; } = "N";
        public string GROUP_CD { get; set; } = "";
        public string SHAPE_FG { get; set; } = "";
        public string TABLE_FG { get; set; } = "";
        public string STATUS_FG { get; set; } = "";
        /// <summary>
        /// Position and size are ints that all start at 0, so an unset table has zero width and
        /// height.
        /// </summary>
        public int X { get; set; } = 0;
        public int Y { get; set; } = 0;
        public int WIDTH { get; set; } = 0;
        public int HEIGHT { get; set; } = 0;
    }
}

/*
 * Request body for one table group. TG_FG starts as "1" and TG_SORT as 0, and every other string
 * starts empty, USE_YN included, so callers must set USE_YN themselves.
 */
namespace GartaZa.data.model.Asp
{
    public class SetTableGroupInfo_Req
    {
        public string TG_CD { get; set; } = "";
        public string TG_NM { get; set; } = "";
        public string TG_FG { get; set; } = "1";
        public string TG_BGIMAGE { get; set; } = "";
        public string USE_YN { get; set; } = "";
        public string TU_CLS_CD { get; set; } = "";
        public int TG_SORT { get; set; } = 0;
        public string TG_BG { get; set; } = "";

    }
}

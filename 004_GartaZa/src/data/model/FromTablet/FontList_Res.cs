/*
 * Response with version and error fields and a list of font entries, each giving kind code, size,
 * style, color and use flag as strings.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class FontList_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int FONT_CNT { get; set; } = 0;
        /// <summary>
        /// A public field, not a property; FONT_CNT above it is set independently of this list.
        /// </summary>
        public List<FontList_Res_Dt> FONT_LIST = new List<FontList_Res_Dt>();

    }

    public class FontList_Res_Dt
    {
        public string FONT_KIND_CODE { get; set; }
        public string FONT_SIZE { get; set; }
        public string FONT_STYLE { get; set; }
        public string FONT_COLOR { get; set; }
        public string USE_YN { get; set; }
    }

}

/*
 * Response to a tablet with VERSION "0010", WORK_CD "N551", ERROR_CD "E0000" and CONNECT_YN "N"
 * preset, so only the fields that differ need setting.
 */
namespace GartaZa.data.model.FromTablet
{
    class TableSetInfo_Res
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N551";
        public string ERROR_CD { get; set; } = "E0000";
        public string ERROR_MSG { get; set; } = "";
        public string TABLET_ID { get; set; } = "";
        public string CONNECT_YN { get; set; } = "N";
    }
}

/*
 * A reply carrying only version, work code, error code and message, each starting empty.
 */
namespace GartaZa.data.model.FromTablet
{
    public class SaveAppLog_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
    }
}

/*
 * Response with only version, work code, error code and error message, the first three given
 * preset values.
 */
namespace GartaZa.data.model.FromTablet
{
    public class ChangeClosingInfo_Res 
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N691";

        public string ERROR_CD { get; set; } = "E0000";

        public string ERROR_MSG { get; set; } = string.Empty;

    }
}

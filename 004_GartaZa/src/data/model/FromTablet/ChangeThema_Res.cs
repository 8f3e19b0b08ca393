/*
 * Response holding version, work code, error code and message, the first three preset.
 */
namespace GartaZa.data.model.FromTablet
{
    public class ChangeThema_Res 
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N651";

        public string ERROR_CD { get; set; } = "E0000";

        public string ERROR_MSG { get; set; } = string.Empty;

    }
}

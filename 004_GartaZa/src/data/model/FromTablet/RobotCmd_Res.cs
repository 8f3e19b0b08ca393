/*
 * A bare reply with error code and message, where only VERSION is preset, to "0010".
 */
namespace GartaZa.data.model.FromTablet
{
    public class RobotCmd_Res
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
    }
}

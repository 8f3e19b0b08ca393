/*
 * A request of version, work code and table number, all text starting empty.
 */
namespace GartaZa.data.model.FromTablet
{
    public class RobotCmd_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string TBL_NO { get; set; } = "";
    }
}

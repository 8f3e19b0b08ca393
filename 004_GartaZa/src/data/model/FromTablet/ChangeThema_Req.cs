/*
 * Request with preset version and work code plus a theme code, name and value, the last three
 * empty by default.
 */
namespace GartaZa.data.model.FromTablet
{
    public class ChangeThema_Req 
    {
        
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N650"; 

        public string THEMA_CD { get; set; } = string.Empty;

        public string THEMA_NM { get; set; } = string.Empty;

        public string THEMA_VAL { get; set; } = string.Empty;
    }
}

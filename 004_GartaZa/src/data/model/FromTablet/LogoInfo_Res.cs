/*
 * Response with preset header values and an image URL and image name that start empty.
 */
namespace GartaZa.data.model.FromTablet
{
    public class LogoInfo_Res 
    {
        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N611";

        public string ERROR_CD { get; set; } = "E0000";

        public string ERROR_MSG { get; set; } = string.Empty;

        public string IMG_URL { get; set; } = string.Empty;

        public string IMG_NM { get; set; } = string.Empty;
    }
}

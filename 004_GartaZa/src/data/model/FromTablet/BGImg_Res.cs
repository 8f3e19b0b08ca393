/*
 * Response with version, work code and error fields plus an image file URL and file name, all
 * starting empty.
 */
namespace GartaZa.data.model.FromTablet
{
    public class BGImg_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string IMG_FILE_URL { get; set; } = "";
        public string IMG_FILE_NAME { get; set; } = "";
    }

}

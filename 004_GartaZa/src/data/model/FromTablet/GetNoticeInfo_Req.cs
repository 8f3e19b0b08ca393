/*
 * Request with only a preset version and work code.
 */
namespace GartaZa.data.model.FromTablet
{
    public class GetNoticeInfo_Req 
    {

        public string VERSION { get; set; } = "0010";

        public string WORK_CD { get; set; } = "N590";

    }
}

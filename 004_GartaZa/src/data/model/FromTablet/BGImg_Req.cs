/*
 * Request body holding only a work code, empty by default.
 */
namespace GartaZa.data.model.FromTablet
{
    public class BGImg_Req
    {
        public string WORK_CD { get; set; } = "";
    }
}

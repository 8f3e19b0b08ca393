/*
 * Response carrying version, work code, error code and message, plus a login ID and password, all
 * strings that start empty.
 */
namespace GartaZa.data.model.FromTablet
{
    // 테블릿 로그인 전 ASP 정보 응답
    internal class ASPShopLoginInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string LOGIN_ID { get; set; } = "";
        public string LOGIN_PWD { get; set; } = "";
    }
}

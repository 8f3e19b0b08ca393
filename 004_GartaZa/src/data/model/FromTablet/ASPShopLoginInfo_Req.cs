namespace GartaZa.data.model.FromTablet
{
    // 테블릿 로그인 전 ASP 정보 요청
    internal class ASPShopLoginInfo_Req
    {
        /// <summary>
        /// All defaults are empty, so callers must set VERSION and WORK_CD.
        /// </summary>
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string TABLET_ID { get; set; } = "";
        public string TABLET_TYPE { get; set; } = "";
    }
}

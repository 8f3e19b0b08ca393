namespace GartaZa.define.AspDefine
{
    /// <summary>
    /// 공통코드 코드값
    /// </summary>
    public static class ComCode
    {
        /// <summary>
        /// 태플릿 UI 업데이트 지연시간(단위 : MS)
        /// </summary>
        public const string TABLET_UPDATE_DELAY_TIME = "ZZZ";
    }
}

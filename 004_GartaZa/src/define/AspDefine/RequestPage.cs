namespace GartaZa.define.AspDefine
{
    /// <summary>
    /// ASP 요청페이지 정의
    /// </summary>
    public static class RequestPage
    {
        /// <summary>
        /// 선결제 포스회신
        /// </summary>
        public const string TO000 = "SvrApp/TO000.java";

        /// <summary>
        /// 테블릿 로그 읽기
        /// </summary>
        public const string CT000 = "SvrApp/CT000.java";

        /// <summary>
        /// 마일리지 조회
        /// </summary>
        public const string MS000 = "SvrApp/MS000.java";
    }
}

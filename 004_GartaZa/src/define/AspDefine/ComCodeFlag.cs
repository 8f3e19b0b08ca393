namespace GartaZa.define.AspDefine
{
    /// <summary>
    /// 공통코드 플래그
    /// </summary>
    public static class ComCodeFlag
    {
        /// <summary>
        /// 주문시스템 버전(포스->에이전트 세팅시)
        /// </summary>
        public const string SET_TABLE_ORDER_VERSION = "913";
    }
}

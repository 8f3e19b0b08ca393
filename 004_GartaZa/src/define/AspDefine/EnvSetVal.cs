namespace GartaZa.define.AspDefine
{
    /// <summary>
    /// 환경설정 항목별 설정값
    /// </summary>
    public static class EnvSetVal
    {
        /// <summary>
        /// 후결제
        /// </summary>
        public const string PAYMENT_TYPE_DEF = "01";

        /// <summary>
        /// 선결제
        /// </summary>
        public const string PAYMENT_TYPE_PRE = "02";

        /// <summary>
        /// 미사용
        /// </summary>
        public const string NOT_USE_TIME_PAYMENT = "0";

        /// <summary>
        /// 사용
        /// </summary>
        public const string USE_TIME_PAYMENT = "1";

        /// <summary>
        /// 주문시스템 버전 기본값(에이전트에서)
        /// </summary>
        public const string TABLE_ORDER_VERSION_DEF = "000";

        /// <summary>
        /// 에이전트 호출알림시 벨 사운드 재생 사용여부 사용하지않음
        /// </summary>
        public const string NOT_USE_AGENT_CALL_ALARM = "0";

        /// <summary>
        /// 포스 프린트 사용하지않음
        /// </summary>
        public const string NOT_USE_POS_PRINT = "0";

        /// <summary>
        /// 주문알림 사용하지않음
        /// </summary>
        public const string NOT_USE_ORDER_ALARM = "0";

        /// <summary>
        /// 층별프린트 사용\미사용
        /// </summary>
        public const string NOT_USE_FLOOR_PRINT = "0";

        /// <summary>
        /// 타임세일 사용하지않음
        /// </summary>
        public const string NOT_USE_TIME_SALE = "0";

        /// <summary>
        /// 서빙 로봇 사용하지않음
        /// </summary>
        public const string NOT_USE_SERVING_ROBOT = "0";

        /// <summary>
        /// 현금결제 사용하지않음
        /// </summary>
        public const string NOT_USE_CASH_PAYMENT = "0";

        /// <summary>
        /// 테이블 선택시 중복선택 방지 사용하지않음
        /// </summary>
        public const string NOT_USE_PREVENT_TO_SELECT_DULP_TABLE = "0";

        /// <summary>
        /// 1차 주문 제한 사용하지 않음
        /// </summary>
        public const string NOT_USE_FIRST_ORDER = "0";

        /// <summary>
        /// 1차 주문 제한 사용
        /// </summary>
        public const string USE_FIRST_ORDER = "1";

        /// <summary>
        /// 1차 주문 제한후 2차 주문 제한 사용
        /// </summary>
        public const string USE_IF_FIRST_THEN_NEXT_ORDER = "2";

        /// <summary>
        /// 주문 알림 사용안함
        /// </summary>
        public const string NOT_USE_NEW_ORDER_ALARM = "00";

        /// <summary>
        /// 팝업만 표시
        /// </summary>
        public const string USE_NEW_ORDER_ALARM_ONLY_POPUP = "01";

        /// <summary>
        /// 미주문 테이블 팝업 표시
        /// </summary>
        public const string USE_NEW_ORDER_ALARM = "02";

        /// <summary>
        /// 5초 1회
        /// </summary>
        public const string USE_NEW_ORDER_ALARM_ONE_CYCLE = "00";

        /// <summary>
        /// 10초마다
        /// </summary>
        public const string USE_NEW_ORDER_ALARM_10S_CYCLE = "01";

        /// <summary>
        /// 20초마다
        /// </summary>
        public const string USE_NEW_ORDER_ALARM_20S_CYCLE = "02";

        /// <summary>
        /// 미사용
        /// </summary>
        public const string NOT_USE_TICKET_PROD = "0";

        /// <summary>
        /// 사용
        /// </summary>
        public const string USE_TICKET_PROD = "1";

        /// <summary>
        /// 주문합계 요약으로 출력
        /// </summary>
        public const string ORDER_HISTORY_TYPE_SUM = "0";

        /// <summary>
        /// 상세 주문 이력 품목별 출력
        /// </summary>
        public const string ORDER_HISTORY_TYPE_LIST = "1";

        /// <summary>
        /// 공지사항 미사용
        /// </summary>
        public const string NOT_USE_NOTICE = "0";

        /// <summary>
        /// 공지사항 사용
        /// </summary>
        public const string USE_NOTICE = "1";
        /// <summary>
        /// Values for EnvSetCd.USE_STOCK_MGR "H68": "0" turns stock management off and "1" turns it
        /// on.
        /// </summary>
        public const string NOT_USE_STOCK = "0";
        public const string USE_STOCK = "1";
    }
}

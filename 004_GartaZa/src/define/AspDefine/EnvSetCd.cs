namespace GartaZa.define.AspDefine
{
    /// <summary>
    /// 환경설정 카테고리 코드
    /// </summary>
    public static class EnvSetCd
    {
        /// <summary>
        /// 테이블오더 사용여부
        /// </summary>
        public const string USE_TABLE_ORDER = "H01";

        /// <summary>
        /// Agent에서 db에 쓰지 않음.
        /// POS 프로그램 유형
        /// </summary>
        public const string POS_TYPE = "H02";

        /// <summary>
        /// 결제 방식
        /// </summary>
        public const string PAYMENT_TYPE = "H03";

        /// <summary>
        /// 유지 테이블 사용여부
        /// </summary>
        public const string USE_KEEP_TABLE = "H04";

        /// <summary>
        /// Agent 버전 : 에이전트 버전이 해당 환경변수값보다 낮다면 프로그램을 종료함(x.x)
        /// 테이블오더 버전(현재는 포스 버전으로 강제 고정) : 포스 버전과 다를경우 해당 포스로 주문되지 않음, 에이전트 버전이 해당 환경변수값보다 낮다면 프로그램을 종료함(xxx, 5자리가 아님 주의)
        /// </summary>
        public const string TABLE_ORDER_VERSION = "H05";

        /// <summary>
        /// 할부 사용여부
        /// </summary>
        public const string USE_INSTALLMENT = "H06";

        /// <summary>
        /// 간편결제 사용여부
        /// </summary>
        public const string USE_EASY_PAY = "H07";

        /// <summary>
        /// 호출알림 사용여부
        /// </summary>
        public const string USE_CALL_NOTIFICATION = "H08";

        /// <summary>
        /// 태플릿 광고 사용여부
        /// </summary>
        public const string USE_TABLET_AD = "H09";

        /// <summary>
        /// 에이전트 호출알림시 벨 사운드 재생 사용여부
        /// </summary>
        public const string USE_AGENT_CALL_ALARM = "H10";

        /// <summary>
        /// 주문시스템 버전 (관리자에서)
        /// </summary>
        public const string TABLE_ORDER_VERSION_BY_ADMIN = "H11";

        /// <summary>
        /// 서빙 관리 사용\미사용
        /// </summary>
        public const string USE_SERVING_MANAGEMENT = "H12";

        /// <summary>
        /// 인원선택팝업 사용\미사용
        /// </summary>
        public const string USE_NUMBER_OF_CUSTOMERS = "H13";

        /// <summary>
        /// 쉬운테이블변경 사용\미사용
        /// </summary>
        public const string USE_TABLE_SIMPLE_CHANGE = "H14";

        /// <summary>
        /// 포스 프린트 사용\미사용
        /// </summary>
        public const string USE_POS_PRINT = "H15";

        /// <summary>
        /// 메뉴상세설명(터치) 사용\미사용
        /// </summary>
        public const string USE_DETAIL_DESCRIPTION_BY_TOUCH = "H16";

        /// <summary>
        /// 주문알림 사용\미사용
        /// </summary>
        public const string USE_ORDER_ALARM = "H17";

        /// <summary>
        /// 메뉴상세설명 폰트사이즈
        /// </summary>
        public const string PRODUCT_DESCRIPTION_FONT_SIZE = "H18";

        /// <summary>
        /// 홈버튼설정
        /// </summary>
        public const string USE_HOME_BUTTON = "H19";

        /// <summary>
        /// 층별프린트 사용\미사용
        /// </summary>
        public const string USE_FLOOR_PRINT = "H20";

        /// <summary>
        /// 타임세일 사용\미사용
        /// </summary>
        public const string USE_TIME_SALE = "H21";

        /// <summary>
        /// 로그보존기간
        /// </summary>
        public const string LOG_SAVE_PERIOD = "H22";

        /// <summary>
        /// 서빙 로봇 사용\미사용
        /// </summary>
        public const string USE_SERVING_ROBOT = "H23";

        /// <summary>
        /// 메뉴 정렬 방식
        /// </summary>
        public const string PRODUCT_ARRANGEMENT = "H24";

        /// <summary>
        /// 시간이용 사용\미사용
        /// </summary>
        public const string USE_TIME_PAYMENT = "H25";
        /// <summary>
        /// Cash payment setting; its only allowed "off" value in EnvSetVal is NOT_USE_CASH_PAYMENT,
        /// "0".
        /// </summary>
        public const string USE_CASH_PAYMENT = "H26";

        /// <summary>
        /// 테이블 선택시 중복선택 방지 사용\미사용
        /// </summary>
        public const string USE_PREVENT_TO_SELECT_DULP_TABLE = "H27";

        /// <summary>
        /// 테블릿 UI 업데이트 지연시간 사용 여부
        /// </summary>
        public const string TABLET_UPDATE_DELAY_TIME = "H43";

        /// <summary>
        /// 1차/2차 주문 사용 여부
        /// </summary>
        public const string USE_FIRST_ORDER = "H49";

        /// <summary>
        /// 주문알림 팝업 사용
        /// </summary>
        public const string USE_NEW_ORDER_ALARM = "H52";

        /// <summary>
        /// 주문알림 팝업 주기
        /// </summary>
        public const string USE_NEW_ORDER_ALARM_CYCLE = "H53";

        /// <summary>
        /// 식권 사용 여부
        /// </summary>
        public const string USE_TICKET_PROD = "H55";

        /// <summary>
        /// 주문내역 대시보드 타입
        /// </summary>
        public const string ORDER_HISTORY_TYPE = "H60";

        /// <summary>
        /// 공지사항 사용 여부
        /// </summary>
        public const string USE_NOTICE = "H64";
        /// <summary>
        /// Stock management setting, paired with EnvSetVal.NOT_USE_STOCK "0" and USE_STOCK "1".
        /// </summary>
        public const string USE_STOCK_MGR = "H68";
    }
}

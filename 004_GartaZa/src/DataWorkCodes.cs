/*
 * Collects the string constants that label messages, results and notifications: numeric work codes
 * paired with their replies, path and table names for a second message set, several families of
 * result codes, alarm codes, and a few processing and client values. The classes hold only const
 * fields, so each value is inlined into the code that references it and a change needs every
 * referencing assembly rebuilt. Several values repeat across classes, such as "8000" and "0000",
 * so a value means something only together with the class it came from.
 */
namespace GartaZa
{
    /// <summary>
    /// Each request code is followed by its reply code, which is the same code with the last digit
    /// raised by one, for example GET_GROUP_1 "1000" and GET_GROUP_1_RES "1001".
    /// </summary>
    public class DataWorkCodes
    {
        /// <summary>
        /// 대분류 최초 조회
        /// </summary>
        public const string GET_GROUP_1 = "1000";
        /// <summary>
        /// In the paired codes requests end in 0 and replies in 1, so the last character shows the
        /// direction.
        /// </summary>
        public const string GET_GROUP_1_RES = "1001";

        /// <summary>
        /// 가게 정보 조회
        /// </summary>
        public const string GET_STORE_INFO = "1100";
        public const string GET_STORE_INFO_RES = "1101";

        /// <summary>
        /// 중분류 조회
        /// </summary>
        public const string GET_GROUP_2 = "2000";
        public const string GET_GROUP_2_RES = "2001";

        /// <summary>
        /// 소분류 조회
        /// </summary>
        public const string GET_GROUP_3 = "3000";
        public const string GET_GROUP_3_RES = "3001";

        /// <summary>
        /// 테이블 리스트 조회
        /// </summary>
        public const string GET_TABLE = "4000";
        public const string GET_TABLE_RES = "4001";

        /// <summary>
        /// 상품 리스트 조회
        /// </summary>
        public const string GET_PROD = "5000";
        public const string GET_PROD_RES = "5001";

        /// <summary>
        /// 예약 리스트 조회
        /// </summary>
        public const string GET_PRE_ORDER = "6000";
        public const string GET_PRE_ORDER_RES = "6001";

        /// <summary>
        /// 예약 주문서 생성
        /// </summary>
        public const string SET_PRE_ORDER = "6010";
        public const string SET_PRE_ORDER_RES = "6011";

        /// <summary>
        /// 선주문서 삭제
        /// </summary>
        public const string CANCEL_PRE_ORDER = "6020";
        public const string CANCEL_PRE_ORDER_RES = "6021";

        /// <summary>
        /// 수정 상품 체크
        /// </summary>
        public const string CHECK_PROD_MODIFY = "7000";
        public const string CHECK_PROD_MODIFY_RES = "7001";

        /// <summary>
        /// 주문 가능 상품 조회
        /// </summary>
        public const string CHECK_PROD_POSSIBLE = "7010";
        public const string CHECK_PROD_POSSIBLE_RES = "7011";

        /// <summary>
        /// 세트 그룹 리스트 조회
        /// </summary>
        public const string GET_SET_GROUP = "8000";
        /// <summary>
        /// GET_SET_GROUP_RES "8001" is also the numeric part of the 8001_ values below, so those
        /// values differ only by their suffix.
        /// </summary>
        public const string GET_SET_GROUP_RES = "8001";

        /// <summary>
        /// 세트 상품 리스트 조회
        /// </summary>
        public const string GET_SET_ITEM = "8010";
        public const string GET_SET_ITEM_RES = "8011";

        //8001 세트그룹조회 (옵션)
        public const string GET_SET_GROUP_SDSGR = "8001_SDSGR";
        public const string GET_SET_GROUP_SDSCL = "8001_SDSCL";
        public const string GET_SET_GROUP_SDSCD = "8001_SDSCD";
        //8000 세트리스트조회
        public const string GET_SET_GROUP_SDACD = "8000_SDACD";

        /// <summary>
        /// 8010 세트상품조회
        /// </summary>
        public const string GET_SET_ITEM_SDSCL = "8010_SDSCL";
        /// <summary>
        /// The same suffix can follow different numbers, as SDSCL does with 8001 and 8010, so the
        /// whole string is needed to tell these apart.
        /// </summary>
        public const string GET_SET_ITEM_SDSCD = "8010_SDSCD";
        //8000 세트리스트조회
        public const string GET_SET_GROUP_SDACL = "8000_SDACL";
        //8010 세트상품조회
        public const string GET_SET_ITEM_SDACD = "8010_SDACD";

        /// <summary>
        /// 주문서 생성
        /// </summary>
        public const string SET_ORDER = "8020";
        /// <summary>
        /// SET_ORDER through GET_VERSION continue in steps of ten from 8020 to 8070, each with a
        /// reply ending in 1.
        /// </summary>
        public const string SET_ORDER_RES = "8021";

        /// <summary>
        /// 주문서 삭제
        /// </summary>
        public const string CANCEL_ORDER = "8030";
        public const string CANCEL_ORDER_RES = "8031";

        /// <summary>
        /// 테이블 점유 해제
        /// </summary>
        public const string TABLE_LOCK = "8040";
        public const string TABLE_LOCK_RES = "8041";

        /// <summary>
        /// 테이블 점유 체크
        /// </summary>
        public const string CHECK_TABLE = "8050";
        public const string CHECK_TABLE_RES = "8051";

        /// <summary>
        /// 주문서 조회
        /// </summary>
        public const string GET_ORDER = "8060";
        public const string GET_ORDER_RES = "8061";

        /// <summary>
        /// 버전 최초 조회
        /// </summary>
        public const string GET_VERSION = "8070";
        public const string GET_VERSION_RES = "8071";

        //VOICE 관련 WORKCODE

        public const string N_GET_ENV = "N000";
        /// <summary>
        /// The N-prefixed codes keep the same pairing behind a letter, for example N_GET_ENV "N000"
        /// and N_GET_ENV_RES "N001"; as strings they never equal the all-digit codes above.
        /// </summary>
        public const string N_GET_ENV_RES = "N001";

        /// <summary>
        /// N100 to N140 step by ten, and N150 and N160 continue the run after the blank line.
        /// </summary>
        public const string N_GET_TK_GROUP_1 = "N100";
        public const string N_GET_TK_GROUP_1_RES = "N101";
        public const string N_GET_TK_GROUP_2 = "N110";
        public const string N_GET_TK_GROUP_2_RES = "N111";
        public const string N_GET_TK_PROD = "N120";
        public const string N_GET_TK_PROD_RES = "N121";
        public const string N_GET_SET_GROUP = "N130";
        public const string N_GET_SET_GROUP_RES = "N131";
        public const string N_GET_SET_ITEM = "N140";
        public const string N_GET_SET_ITEM_RES = "N141";

        public const string N_GET_FLAG_GROUP = "N150";
        public const string N_GET_FLAG_GROUP_RES = "N151";
        public const string N_GET_FLAG_INFO = "N160";
        public const string N_GET_FLAG_INFO_RES = "N161";

        public const string N_GET_MULT_LANG = "N170";
        public const string N_GET_MULT_LANG_RES = "N171";

        public const string N_GET_PROD_TOTAL = "N190";
        public const string N_GET_PROD_TOTAL_RES = "N191";

        public const string N_CHANGE_FLAG_INFO = "N200";
        public const string N_CHANGE_FLAG_INFO_RES = "N201";

        public const string N_CALL_MSG_INFO = "N210";
        public const string N_CALL_MSG_INFO_RES = "N211";
        public const string N_REQUEST_CALL_MSG = "N220";
        public const string N_REQUEST_CALL_MSG_RES = "N221";
        public const string N_PRINT_CALL_MSG = "N230";
        /// <summary>
        /// N_PRINT_CALL__MSG_RES has two underscores, so it must be referenced exactly as written.
        /// </summary>
        public const string N_PRINT_CALL__MSG_RES = "N231";

        public const string N_GET_ADV_INFO = "N250";
        public const string N_GET_ADV_INFO_RES = "N251";

        public const string N_GET_CALL_MASTER = "N300";
        public const string N_GET_CALL_MASTER_RES = "N301";
        public const string N_REQUEST_CALL = "N310";
        public const string N_REQUEST_CALL_RES = "N311";
        public const string N_PRINT_CALL = "N320";
        public const string N_PRINT_CALL_RES = "N321";
        public const string N_PRINT_CALL_CONFIRM = "N330";
        public const string N_PRINT_CALL_CONFIRM_RES = "N331";

        public const string N_PAY_BY_CASH = "N340";
        public const string N_PAY_BY_CASH_RES = "N341";
        public const string N_CONFIRM_PAY_BY_CASH = "N350";
        public const string N_CONFIRM_PAY_BY_CASH_RES = "N351";
        public const string N_PAY_BY_CASH_RESULT = "N360";
        public const string N_PAY_BY_CASH_RESULT_RES = "N361";
        public const string N_SEND_PAY_BY_CASH_RESULT = "N370";
        public const string N_SEND_PAY_BY_CASH_RESULT_RES = "N371";
        /// <summary>
        /// The request name reads COMFIRMED while its reply reads CONFIRMED; both spellings are the
        /// identifiers in use.
        /// </summary>
        public const string N_PAY_BY_CASH_COMFIRMED = "N380";
        public const string N_PAY_BY_CASH_CONFIRMED_RES = "N381";

        /// <summary>
        /// Codes are not kept in numeric order: N410 and N420 come before N390 and N400, so finding
        /// a free or repeated code means scanning the whole class.
        /// </summary>
        public const string N_SEND_CASH_ORDER_RESULT = "N410";
        public const string N_SEND_CASH_ORDER_RESULT_RES = "N411";

        public const string N_SEND_CASH_FINAL_RESULT = "N420";
        public const string N_SEND_CASH_FINAL_RESULT_RES = "N421";

        /// <summary>
        /// This pair puts REQ and RES at the end of the name instead of a plain _RES suffix; the
        /// values still end in 0 and 1.
        /// </summary>
        public const string N_TIME_PAYMENT_INFO_REQ = "N390";
        public const string N_TIME_PAYMENT_INFO_RES = "N391";

        public const string N_SAVE_APP_CLIENT_LOG = "N400";
        public const string N_SAVE_APP_CLIENT_LOG_RES = "N401";

        public const string N_CREATE_ORDER_NO = "N500";
        public const string N_CREATE_ORDER_NO_RES = "N501";

        public const string N_GET_ORDER_LIST = "N510";
        public const string N_GET_ORDER_LIST_RES = "N511";

        public const string N_SET_ORDER_CONFIRM = "N520";
        public const string N_SET_ORDER_CONFIRM_RES = "N521";

        public const string N_REFRESH_GET_ORD_LIST = "N530";
        public const string N_REFRESH_GET_ORD_LIST_RES = "N531";

        public const string N_GET_ORDER_CASH_LIST = "N540";
        public const string N_GET_ORDER_CASH_LIST_RES = "N541";

        public const string N_GET_TABLE_SETYN = "N550";
        public const string N_GET_TABLE_SETYN_RES = "N551";

        public const string N_GET_FONT_LIST = "N560";
        public const string N_GET_FONT_LIST_RES = "N561";

        public const string N_GET_ORG_PLACE_LIST = "N570";
        public const string N_GET_ORG_PLACE_LIST_RES = "N571";

        public const string N_GET_TICKET_INFO = "N580";
        public const string N_GET_TICKET_INFO_RES = "N581";

        public const string N_GET_NOTICE_INFO = "N590";
        public const string N_GET_NOTICE_INFO_RES = "N591";

        public const string N_GET_ASP_LOGIN_INFO = "N600";
        public const string N_GET_ASP_LOGIN_INFO_RES = "N601";

        /// <summary>
        /// N620 is listed before N610. The compiler does not reject two const fields with equal
        /// values, so a repeated code would build without warning.
        /// </summary>
        public const string N_GET_BGIMG = "N620";
        public const string N_GET_BGIMG_RES = "N621";


        public const string N_GET_LOGO_INFO = "N610";
        public const string N_GET_LOGO_INFO_RES = "N611";

        public const string N_NEW_ORDER_FORM_CONFIRM = "N630";
        public const string N_NEW_ORDER_FORM_CONFIRM_RES = "N631";
        public const string N_NEW_ORDER_FORM_CLOSE = "N640";
        public const string N_NEW_ORDER_FORM_CLOSE_RES = "N641";
        public const string N_CHANGE_THEMA = "N650";
        public const string N_CHANGE_THEMA_RES = "N651";

        public const string N_CHANGE_NOTICE_INFO = "N660";
        public const string N_CHANGE_NOTICE_INFO_RES = "N661";

        /// <summary>
        /// These pairs mark direction with REQ and RES before the subject rather than a _RES
        /// suffix.
        /// </summary>
        public const string N_REQ_CHANGE_RESERV_INFO = "N670";
        public const string N_RES_CHANGE_RESERV_INFO = "N671";


        public const string N_REQ_GET_RESERV_INFO = "N680";
        public const string N_RES_GET_RESERV_INFO = "N681";

        public const string N_CHANGE_CLOSING_INFO = "N690";
        public const string N_CHANGE_CLOSING_INFO_RES = "N691";

        /// <summary>
        /// This pair and N980/N981 below name request and reply with different verbs rather than a
        /// _RES suffix.
        /// </summary>
        public const string N_REQUEST_GOOGLE = "N700";
        public const string N_RESPOND_GOOGLE = "N701";

        public const string N_GET_CLOSING_INFO = "N710";
        public const string N_GET_CLOSING_INFO_RES = "N711";

        public const string N_GET_STOCK_SET_INFO = "N720";
        public const string N_GET_STOCK_SET_INFO_RES = "N721";

        public const string N_CHANGE_STOCK_SET_INFO = "N730";
        public const string N_CHANGE_STOCK_SET_INFO_RES = "N731";

        public const string N_INIT_STOCK_CUR_QTY = "N740";
        /// <summary>
        /// N_INIT_STOCk_CUR_QTY_RES has a lowercase k; C# identifiers are case-sensitive, so that
        /// exact casing must be used.
        /// </summary>
        public const string N_INIT_STOCk_CUR_QTY_RES = "N741";

        public const string N_SEND_POS_CALLBACK_DATA = "N800";
        public const string N_SEND_POS_CALLBACK_DATA_RES = "N801";


        //tablet 연동 버전

        public const string N_SET_TABLET_INFO = "N900";
        /// <summary>
        /// N900 to N970 continue in steps of ten, each paired with a reply ending in 1.
        /// </summary>
        public const string N_SET_TABLET_INFO_RES = "N901";

        public const string N_LOGIN = "N910";
        public const string N_LOGIN_RES = "N911";

        public const string N_ALARM = "N920";
        public const string N_ALARM_RES = "N921";

        public const string N_TABLET_STATUS = "N930";
        public const string N_TABLET_STATUS_RES = "N931";

        public const string N_PRINT_CALL_CONFIRM_SEND = "N940";
        public const string N_PRINT_CALL_CONFIRM_SEND_RES = "N941";

        public const string N_TABLET_CHECK = "N950";
        public const string N_TABLET_CHECK_RES = "N951";
        public const string N_CHANGE_TABLET_INFO = "N960";
        public const string N_CHANGE_TABLET_INFO_RES = "N961";
        public const string N_GET_TABLET_INFO = "N970";
        public const string N_GET_TABLET_INFO_RES = "N971";

        public const string N_SEND_GOOGLE = "N980";
        public const string N_RECEIVE_GOOGLE = "N981";

        //로봇연동

        public const string N_REQ_CALL = "R100";
        /// <summary>
        /// These R-prefixed values carry N_ names; REQ or RES in the name marks direction, and
        /// replies again end in 1.
        /// </summary>
        public const string N_RES_CALL = "R101";
        public const string N_REQ_CALL_ABORT = "R200";
        public const string N_RES_CALL_ABORT = "R201";
        public const string N_REQ_GO_TRAY_RETURN = "R300";
        public const string N_RES_GO_TRAY_RETURN = "R301";

        /// <summary>
        /// By Pass
        /// </summary>
        public const string N_BYPASS = "N999";
    }

    /// <summary>
    /// Holds two kinds of values: slash-separated paths under store/, table/ and callback/, and
    /// upper-case names such as CLSLMCODE or PRODS. GET_STORE_INFO and GET_TABLE also exist in
    /// DataWorkCodes with other values ("1100" and "4000"), so references need the class name to
    /// get the intended one.
    /// </summary>
    public class DataNKWorkCodes
    {

        public const string GET_CONNKEY = "store/req_connkey";
        public const string GET_STORE_INFO = "store/store_info";
        public const string GET_MASTER_INFO = "store/master_info";
        public const string SET_STORE_POLICY = "store/setting_policy";
        //Master
        public const string GET_GROUP1 = "CLSLMCODE";
        /// <summary>
        /// The master names from GET_GROUP1 to GET_TUKEY are plain words with no slash, unlike the
        /// path values around them.
        /// </summary>
        public const string GET_GROUP2 = "CLSMMCODE";
        public const string GET_GROUP3 = "CLSSMCODE";
        public const string GET_PRODS = "PRODS";
        public const string GET_SDACL = "SDACLCODE";
        public const string GET_SDACD = "SDACDCODE";
        public const string GET_SDSGR = "SDSGRCODE";
        public const string GET_SDSCL = "SDSCLCODE";
        public const string GET_SDSCD = "SDSCDCODE";
        public const string GET_TABLE = "TABLE";
        public const string GET_TUCLS = "TUCLSCODE";
        public const string GET_TUKEY = "TUKEYCODE";

        public const string GET_TABLE_STATE_INFO = "table/table_state_info";
        public const string GET_TABLE_ORDER_INFO = "table/order/order_info";
        public const string REQ_TABLE_CLEAR = "table/order/table_clear";
        public const string REQ_ORDER = "table/order/req_order";
        /// <summary>
        /// OKDC_CMD_ORDER_CHANGE and OKDC_CMD_ORDER_SALE_ALL both start with callback/order/, so
        /// matching on that prefix alone would not separate them.
        /// </summary>
        public const string OKDC_CMD_MASTER_CHANGE = "callback/master_change";
        public const string OKDC_CMD_ORDER_CHANGE = "callback/order/change";
        public const string OKDC_CMD_CHANGE_SALEDATE = "callback/sale_date";
        public const string OKDC_CMD_ORDER_SALE_ALL = "callback/order/sale/all";

    }

    /// <summary>
    /// 에러 코드 정리
    /// </summary>
    public class DataErrorCodes
    {
        /// <summary>
        /// This success value is "E0000", not the "0000" of DataAspErrorCodes and DataNKErrorCodes,
        /// so a result must be checked against the SUCCESS of its own class. The N_ errors share
        /// the EN prefix, while OKDC_EMPTY_TABLE is the bare "8000", the same string as
        /// DataNKErrorCodes.DATA_READ and DataWorkCodes.GET_SET_GROUP, so those three can never be
        /// separate case labels in one switch.
        /// </summary>
        public const string SUCCESS = "E0000";

        /// <summary>
        /// DB READ 에러
        /// </summary>
        public const string N_DB_READ = "EN101";
        /// <summary>
        /// DB INSERT 에러
        /// </summary>
        public const string N_DB_INSERT = "EN201";
        /// <summary>
        /// POS 연동 실패
        /// </summary>
        public const string N_POS_CONNECT = "EN202";
        /// <summary>
        /// NO DATA ERROR
        /// </summary>
        public const string N_NULL_DATA = "EN301";
        /// <summary>
        /// 상품 품절 에러
        /// </summary>
        public const string N_OUT_OF_STOCK = "EN302";
        /// <summary>
        /// 재고 수량 초과
        /// </summary>
        public const string N_INSUFFICIENT_STOCK_QTY = "EN303";
        /// <summary>
        /// 기타 에러
        /// </summary>
        public const string N_ETC = "EN999";
        /// <summary>
        /// 테이블 걸림
        /// </summary>
        public const string OKDC_EMPTY_TABLE = "8000";
    }

    public class DataAspErrorCodes
    {
        /// <summary>
        /// CheckRespData compares a response's RETCD with this value, and every request builder
        /// writes the same "0000" into RETCD.
        /// </summary>
        public const string SUCCESS = "0000";
    }

    /// <summary>
    /// NK pos 에러 코드
    /// </summary>
    public class DataNKErrorCodes
    {
        /// <summary>
        /// SUCCESS equals DataAspErrorCodes.SUCCESS, so a "0000" alone does not show which scheme
        /// produced it; NO_RESPONSE is the only 9xxx value.
        /// </summary>
        public const string SUCCESS = "0000";
        public const string DATA_READ = "8000";
        public const string DATA_NULL = "8001";
        public const string CONNKEY_NULL = "8002";
        public const string CONNKEY_DISCORD = "8003";
        public const string COMMAND_DISCORD = "8004";
        public const string NO_RESPONSE = "9003";
        /// <summary>
        /// DUPLICATE_ORDER is "8610", outside the 8000 to 8004 run above it.
        /// </summary>
        public const string DUPLICATE_ORDER = "8610"; //주문연동데이터 중복 체크
    }

    /// <summary>
    /// Single letters and longer words are mixed, and some values begin with others, such as "N"
    /// and "NOR" or "CLOSE" and "CLOSING", so alarms must be matched on the whole string; a prefix
    /// test would confuse them.
    /// </summary>
    public class DataAlarmCodes
    {
        public const string NEW_ORDER = "N";
        public const string MASTER_MODIFY = "M";
        public const string UPDATE = "U";
        public const string QUIT = "Q";
        public const string REBOOT = "REBOOT";
        public const string CHANGE_STATUS = "C";
        public const string DARK_MODE = "D";
        public const string LIGHT_MODE = "L";
        public const string ROBOT_READY = "R";
        public const string NO_AVAILABLE_ROBOT = "NOR";
        public const string MASTER_TMPAY_MODIFY = "TMPAY";
        public const string CASH_ORDER_LIST_MODIFY = "CASH" ;
        public const string STORE_OPEN = "OPEN";
        public const string STORE_CLOSE = "CLOSE";
        public const string CHANGE_THEMA = "THEMA";
        public const string CHANGE_NOTICE_INFO = "NOTICE";
        public const string CHANGE_CLOSING_INFO = "CLOSING";
        public const string CHANGE_RESERV_INFO = "RESERV";
    } 

    public class DataProcessCodes
    {
        /// <summary>
        /// ONE holds "ONEBYONE", not "ONE", so code that writes the value out literally must use
        /// the full string.
        /// </summary>
        public const string ONE = "ONEBYONE";
        public const string ALL = "ALL";
    }

    public class DataClientCodes
    {
        /// <summary>
        /// AGENTVERSION is kept as the string "001" so its leading zeros survive; turned into a
        /// number it would become 1.
        /// </summary>
        public const string AGENTVERSION = "001";
        /// <summary>
        /// TABLET_DELAY_UPDATE uses its own name as its value.
        /// </summary>
        public const string TABLET_DELAY_UPDATE = "TABLET_DELAY_UPDATE";
    }
}

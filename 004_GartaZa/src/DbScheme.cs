/*
 * Holds the SQLite schema history for the local table-order database as fifty ordered lists of SQL
 * statements, one private readonly list per schema version. The first list creates the base
 * tables. These cover master data received from the shop server, where RECV_SEQ_T keeps a
 * last-received sequence per message ID, and the agent's own order, payment, tablet and settings
 * tables. It ends by inserting DB_VERSION '1' into TBO_ENVSH_T. Later lists add tables and
 * columns, seed RECV_SEQ_T or TBO_STOCK_T rows, or, in _v38, rebuild the order tables through
 * TEMP_ copies so that ORDER_SEQ joins their primary keys. Querys is the only member that exposes
 * the lists, and its order alone fixes which version comes after which.
 */
namespace GartaZa
{
    /// <summary>
    /// DB Scheme 에 관련된 클래스
    /// </summary>
    public class DbScheme
    {
        /// <summary>
        /// DB 버전관리 리스트
        /// </summary>
        public System.Collections.Generic.List<System.Collections.Generic.List<string>> Querys
        {
            // The getter keeps no cached outer list. Each read builds a new list holding
            // references to the same fifty field lists, so editing an inner list through the
            // result changes that field for every later read. A new version needs a new field
            // appended at the end of the initializer below. Inserting or reordering shifts every
            // later index, and each list assumes the tables and columns made by the ones before
            // it.
            get
            {
                // Position n holds version list n + 1. Querys[0] is _v1, Querys[37] is _v38 (the
                // primary-key rebuild), and Querys[49] is _v50, for Count 50. Every string is one
                // statement; some open with "--" comment lines, which SQLite skips. Most
                // statements are not repeatable. Running a list twice fails at its first CREATE
                // TABLE on an existing name, ADD COLUMN of an existing column, or INSERT of an
                // existing RECV_ID primary key.
                return new System.Collections.Generic.List<System.Collections.Generic.List<string>>()
                {
                    _v1, _v2, _v3, _v4, _v5, _v6, _v7, _v8, _v9, _v10,
                    _v11, _v12, _v13, _v14, _v15, _v16, _v17, _v18, _v19, _v20,
                    _v21, _v22, _v23, _v24, _v25, _v26, _v27, _v28, _v29, _v30,
                    _v31, _v32, _v33, _v34, _v35, _v36, _v37, _v38, _v39, _v40,
                    _v41, _v42, _v43, _v44, _v45, _v46, _v47, _v48, _v49, _v50
                };
            }
        }

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 1.0.0.0
        ///
        /// 테이블오더 정규화 DB
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v1 = new System.Collections.Generic.List<string>(){
			@"-- [ASP 기존] 마스터 수신 관리
			CREATE TABLE RECV_SEQ_T(
				RECV_ID         INTEGER		NOT NULL,				-- 마스터일련번호
				REQT_ID         TEXT        NOT NULL,				-- 마스터수신-전문구문ID
				REQT_NM         TEXT        NOT NULL,				-- 마스터수신-전문명
				LAST_SEQ        INTEGER		NOT NULL,				-- 최종수신-일련번호
				REQT_RM         TEXT        NOT NULL,				-- 마스터수신-전문비고
				UPD_DT          TEXT,								-- 최종수정일시
				PRIMARY KEY(RECV_ID)
			)",

            @"CREATE INDEX RECV_SEQ_X1 ON RECV_SEQ_T(REQT_ID)",

			@"-- [ASP 기존] 시스템-공통코드
			CREATE TABLE CCD_CODEM_T(
				COM_CD_FG		TEXT        NOT NULL,               -- 공통코드구분
				COM_CD          TEXT		NOT NULL,               -- 공통코드
				COM_CD_NM       TEXT		NOT NULL,               -- 공통코드명
				COM_CD_ITEM_01  TEXT,                               -- 공통코드항목1
				COM_CD_ITEM_02  TEXT,                               -- 공통코드항목2
				USE_COL_NM      TEXT,                               -- 사용컬럼명
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (COM_CD_FG, COM_CD)
			)",

			@"-- [ASP 기존] 시스템-환경설정-HD
			CREATE TABLE CCD_ENVHD_T(
				ENV_SET_CD		TEXT        NOT NULL,               -- 환경세팅코드
				ENV_SET_NM      TEXT		NOT NULL,               -- 환경세팅명
				ENV_SET_FG      TEXT		NOT NULL,               -- 환경세팅구분 (CCD_CODEM_T : 005 )
				USE_YN			TEXT        NOT NULL DEFAULT 'Y',	-- 사용여부
				ENV_GRP_CD      TEXT,								-- 환경그룹코드 CCD_CODEM_T:117
				REMARK			TEXT,                               -- 비고
				INS_DT          TEXT,								-- 최초등록일시
				UPD_DT          TEXT,								-- 최종수정일시
				PRIMARY KEY(ENV_SET_CD)
			)",

            @"CREATE INDEX CCD_ENVHD_X1 ON CCD_ENVHD_T(ENV_SET_FG, ENV_SET_CD)",

			@"-- [ASP 기존] 시스템-환경설정-DT
			CREATE TABLE CCD_ENVDT_T(
				ENV_SET_CD		TEXT        NOT NULL,               -- 환경세팅코드
				ENV_VAL_CD      TEXT		NOT NULL,               -- 환경세팅값코드
				ENV_VAL_NM      TEXT		NOT NULL,               -- 환경세팅값명
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (ENV_SET_CD, ENV_VAL_CD)
			)",

			@"-- [ASP 기존] 매장-기본정보
			CREATE TABLE SCD_SHOPM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SHOP_NM         TEXT		NOT NULL,               -- 매장명
				HD_SHOP_CD      TEXT		NOT NULL DEFAULT '0000',-- 본사코드
				SHOP_GROUP_CD   TEXT,                               -- 본사-매장그룹코드 (H/SCD_CODEM_T : 101) 본사별설정
			    SHOP_TYPE_FG    TEXT		NOT NULL DEFAULT '0',   -- 본사-매장형태구분 (H/SCD_CODEM_T : 102) 본사별설정
				SHOP_CLS_FG     TEXT,								-- ASP-매장분류구분 (CCD_CODEM_T : 001)
				PGM_TYPE_FG		TEXT        NOT NULL DEFAULT '0',	-- 프로그램용도구분 (CCD_CODEM_T : 004) 0:일반 1:외식전용 2:의류잡화전용
				OWNER_NM        TEXT		NOT NULL,				-- 대표자명
				BIZ_NO          TEXT		NOT NULL,				-- 사업자번호
				BIZ_TYPE_NM     TEXT		NOT NULL,				-- 업태명
				BIZ_KIND_NM     TEXT,								-- 업종명
				BIZ_SHOP_NM     TEXT,								-- 상호명
				TEL_NO          TEXT		NOT NULL,				-- 전화번호
				HP_NO           TEXT,								-- 휴대폰번호
				FAX_NO          TEXT,								-- 팩스번호
				EMAIL_ADDR      TEXT,								-- 이메일주소
				POST_NO         TEXT		NOT NULL,				-- 우편번호
				ADDR            TEXT		NOT NULL,				-- 주소
				ADDR_DTL        TEXT		NOT NULL,				-- 주소상세
				SHOP_STAT_FG    TEXT		NOT NULL,				-- 매장상태구분 (CCD_CODEM_T : 010) 0:등록 1:오픈 2:폐점 3:보류 4:출고보류
				SHOP_OPEN_DATE  TEXT,								-- 매장오픈일자
				SYS_OPEN_DATE   TEXT		NOT NULL,				-- 시스템오픈일자
				SYS_CLOSE_DATE  TEXT,								-- 시스템폐점일자
				CLS_MGR_LEVEL_FG TEXT		NOT NULL,				-- 상품분류관리레벨구분 (CCD_CODEM_T : 048) 1:대 2:대중 3:대중소
				WARE_YN         TEXT		NOT NULL DEFAULT 'N',   -- 창고여부
				BRAND_MGR_YN    TEXT		NOT NULL DEFAULT 'N',   -- 브랜드관리여부
				SALEMG_MGR_YN   TEXT		NOT NULL DEFAULT 'N',   -- 판매마진관리여부
				INS_DT          TEXT,								-- 최초등록일시
				UPD_DT          TEXT,								-- 최종수정일시
				VAN_CORP_CD     TEXT,								-- 관리밴사
				LOCAL_POS_YN    TEXT		NOT NULL DEFAULT 'N',   -- 로컬 포스 구분 (Y:로컬, N:ASP)
				CORP_NM			TEXT,                               -- 담당대리점명
				CORP_TEL_NO     TEXT,								-- 담당대리점연락처
				AGREE_YN        TEXT,								-- S/W사용동의여부
				AGREE_DT        TEXT,								-- S/W사용동의일시
				AGREE_SEND_FG   TEXT,								-- S/W사용동의전송여부
				PRIMARY KEY(SHOP_CD)
			)",

			@"-- [ASP 기존] 매장-코너정보
			CREATE TABLE SCD_SHOPS_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				CORNER_CD       TEXT		NOT NULL,               -- 코너코드
				CORNER_NM       TEXT		NOT NULL,               -- 코너명
				OWNER_NM        TEXT,                               -- 대표자명
				BIZ_NO          TEXT,                               -- 사업자번호
				TEL_NO          TEXT,                               -- 전화번호
				CSH_FEE_RATE    REAL		NOT NULL DEFAULT 0,     -- 현금임대수수료율
				CRD_FEE_RATE    REAL		NOT NULL DEFAULT 0,     -- 카드임대수수료율
				ETC_FEE_RATE    REAL		NOT NULL DEFAULT 0,     -- 기타임대수수료율
				VAN_CD          TEXT,                               -- 신용카드-밴사코드
				VAN_TERM_NO     TEXT,                               -- 신용카드-밴사계약번호
				CASH_VAN_CD     TEXT,                               -- 현금영수-밴사코드
				CASH_VAN_TERM_NO TEXT,                              -- 현금영수-밴사계약번호
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				VAN_SER_NO      TEXT,                               -- 신용카드-KOCES 용 SERIAL_NO
				CASH_VAN_SER_NO TEXT,                               -- 현금영수-KOCES 용 SERIAL_NO
				VAN_CERT_YN     TEXT		NOT NULL DEFAULT 'N',   -- 인증여부
				VAN_CERT_SDT    TEXT,                               -- 최초인증일시
				VAN_CERT_EDT    TEXT,                               -- 최종인증일시
				VAN_CERT_CNT    REAL		NOT NULL DEFAULT 0,     -- 인증횟수
				SEND_FG         TEXT		NOT NULL DEFAULT 0,     -- 서버송신구분
				SEND_DT         TEXT,                               -- 서버송신일시
				WORK_INDEX      TEXT,                               -- Work Index Key
				WORK_KEY        TEXT,                               -- Work Key
				OKCBG_TERM_NO	TEXT,                               -- OK-CASHBAG 가맹점번호
				OKCBG_SER_NO	TEXT,                               -- OK-CASHBAG 가맹점비밀번호
				W_KEY			TEXT,
				DAUMMSP_TERM_NO TEXT,                               -- 다음터미널번호
				DAUMMSP_SER_NO  TEXT,
				VAN_SAM_ID		TEXT,                               -- 동글SAM-NO
				VAN_SAM_NO      TEXT,                               -- 동글 단말기번호
				VAN_SAM_RECV_FG TEXT,                               -- 발행사정보수신유무
				MCP_TERM_NO     TEXT,                               -- 모바일 쿠폰 터미널번호
				MCP_SER_NO      TEXT,                               -- 모바일 쿠폰 SERIAL 번호
				PRIMARY KEY (SHOP_CD, CORNER_CD)
			)",

			@"-- [ASP 기존] 매장-포스 마스터
			CREATE TABLE SCD_POSMS_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				POS_NO          TEXT		NOT NULL,               -- 포스번호
				POS_REMARK      TEXT,                               -- 포스비고
				LOCAL_DB_YN     TEXT		NOT NULL DEFAULT 'N',   -- 마스터수신여부
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				CRD_VAN_SEQ     TEXT,                               -- 신용카드-승인일련번호
				CASH_VAN_SEQ    TEXT,                               -- 현금영수증-승인일련번호
				IP_ADDR         TEXT,                               -- 접속IP주소
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				FLOOR_NO        TEXT,                               -- 층구분
				VAN_TERM_NO     TEXT,                               -- 단말기번호
				VAN_CERT_YN     TEXT		NOT NULL DEFAULT 'N',   -- 인증여부
				VAN_CERT_SDT    TEXT,                               -- 최초인증일시
				VAN_CERT_EDT    TEXT,                               -- 최종인증일시
				VAN_CERT_CNT    REAL		NOT NULL DEFAULT 0,     -- 인증횟수
				SEND_FG         TEXT		NOT NULL DEFAULT 0,     -- 서버송신구분
				SEND_DT         TEXT,                               -- 서버송신일시
				WORK_INDEX      TEXT,                               -- Work Index Key
				WORK_KEY        TEXT,                               -- Work Key
				OCB_TERM_NO		TEXT,                               -- OK-CASHBAG 가맹점번호
				OCB_SER_NO		TEXT,                               -- OK-CASHBAG 가맹점비밀번호
				W_KEY			TEXT,
				POS_VER			TEXT,                               -- 모바일 버전체크시 사용
				VAN_SAM_ID      TEXT,                               -- 동글SAM-NO
				VAN_SAM_NO      TEXT,                               -- 동글 단말기번호
				VAN_SAM_RECV_FG TEXT,                               -- 발행사정보수신유무
				VAN_SER_NO      TEXT,                               -- 단말기 시리얼번호
				PRIMARY KEY (SHOP_CD, POS_NO)
			)",

			@"-- [ASP 기존] 매장-매장환경설정
			CREATE TABLE SCD_ENVSH_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				ENV_SET_CD      TEXT		NOT NULL,               -- 환경세팅코드
				ENV_SET_VAL     TEXT		NOT NULL,               -- 환경세팅값
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (SHOP_CD, ENV_SET_CD)
			)",

			@"-- [ASP 기존] 매장-포스별환경설정
			CREATE TABLE SCD_ENVPS_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				POS_NO          TEXT		NOT NULL,               -- 포스번호
				ENV_SET_CD      TEXT		NOT NULL,               -- 환경세팅코드
				ENV_SET_VAL     TEXT		NOT NULL,               -- 환경세팅값
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				MODIFY_FG       TEXT		NOT NULL DEFAULT '0',   -- 변경구분 0:미변경(서버수신) 1:변경(로컬변경)
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				SEND_FG         TEXT		NOT NULL DEFAULT '0',   -- 서버전송구분 0:미전송 1:전송 2:오류
				SEND_DT         TEXT,                               -- 서버전송일시
				PRIMARY KEY (SHOP_CD, POS_NO, ENV_SET_CD)
			)",

			@"-- [ASP 기존] 매장-매장사원
			CREATE TABLE SCD_EMPMS_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				EMP_NO          TEXT		NOT NULL,               -- 사원번호
				EMP_NM          TEXT		NOT NULL,               -- 사원명
				EMP_PWD         TEXT,                               -- 사원비밀번호
				EMP_FG          TEXT		NOT NULL,               -- 사원구분 (CCD_CODEM_T : 008 ) 0:점주 1:판매원 2:주문 3:배달
				EMP_CLASS_CD    TEXT,								-- 사원직책(SCD_CODEM_T : 203 ) 매장별설정
				WEB_USE_YN      TEXT		NOT NULL,				-- 웹사용여부
				USER_ID         TEXT,								-- 웹사용자ID
				USER_PWD        TEXT,								-- 웹사용자비밀번호
				POSTING_YN      TEXT		NOT NULL,				-- 포스팅가능여부
				ORDER_FG        TEXT		NOT NULL,				-- 주문가능여부
				EMP_CARD_NO     TEXT,								-- 사원카드번호
				TEL_NO          TEXT,								-- 전화번호
				POST_NO         TEXT,								-- 우편번호
				ADDR            TEXT,								-- 주소
				ADDR_DTL        TEXT,								-- 주소상세
				RETIRE_FG       TEXT		NOT NULL,				-- 퇴직구분(CCD_CODEM_T : 009 ) 0:재직 1:퇴직 2:휴직
				SMS_RECV_YN     TEXT		NOT NULL,				-- SMS수신여부
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,								-- 최초등록일시
				UPD_DT          TEXT,								-- 최종수정일시
			PRIMARY KEY(SHOP_CD, EMP_NO)
			)",

			@"-- [ASP 기존] 매장-상품분류-대분류
			CREATE TABLE SCD_CLSLM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				LCLS_CD         TEXT		NOT NULL,               -- 상품-대분류코드
				LCLS_NM         TEXT		NOT NULL,               -- 상품-대분류명
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (SHOP_CD, LCLS_CD)
			)",

			@"-- [ASP 기존] 매장-상품분류-중분류
			CREATE TABLE SCD_CLSMM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				MCLS_CD         TEXT		NOT NULL,               -- 상품-중분류코드
				MCLS_NM         TEXT		NOT NULL,               -- 상품-중분류명
				LCLS_CD         TEXT		NOT NULL,               -- 상품-대분류코드
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (SHOP_CD, MCLS_CD)
			)",

			@"-- [ASP 기존] 매장-상품분류-소분류
			CREATE TABLE SCD_CLSSM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SCLS_CD         TEXT		NOT NULL,               -- 상품-소분류코드
				SCLS_NM         TEXT		NOT NULL,               -- 상품-소분류명
				LCLS_CD         TEXT		NOT NULL,               -- 상품-대분류코드
				MCLS_CD         TEXT		NOT NULL,               -- 상품-중분류코드
				SIZE_CLS_CD     TEXT,                               -- 사이즈-분류코드
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (SHOP_CD, SCLS_CD)
			)",

			@"-- [ASP 기존] 매장-상품정보
			CREATE TABLE SCD_PRODM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				PROD_CD         TEXT		NOT NULL,               -- 상품코드
				PROD_NM         TEXT		NOT NULL,               -- 상품명
				LCLS_CD         TEXT		NOT NULL,               -- 상품-대분류코드
				MCLS_CD         TEXT		NOT NULL,               -- 상품-중분류코드
				SCLS_CD         TEXT		NOT NULL,               -- 상품-소분류코드
				BRAND_CD        TEXT		NOT NULL DEFAULT '*',   -- 브랜드코드
				STYLE_CD        TEXT		NOT NULL DEFAULT '*',   -- 스타일코드
				YEAR_CD         TEXT		NOT NULL DEFAULT '*',   -- 연도코드
				SEASON_CD       TEXT		NOT NULL DEFAULT '*',   -- 시즌코드
				COLOR_CD        TEXT		NOT NULL DEFAULT '*',   -- 칼라코드
				SIZE_CD         TEXT		NOT NULL DEFAULT '*',   -- 사이즈코드
				SIZE_CLS_CD     TEXT		NOT NULL DEFAULT '*',   -- 사이즈분류코드
				MAP_PROD_CD     TEXT,                               -- 업체상품맵핑코드
				CORNER_CD       TEXT		NOT NULL DEFAULT '00',  -- 코너코드
				SPLY_UPRC       REAL		NOT NULL DEFAULT 0,     -- 공급단가
				TOGO_CHARGE     REAL		NOT NULL DEFAULT 0,     -- 포장추가금액
				DLV_CHARGE      REAL		NOT NULL DEFAULT 0,     -- 배달시추가금액 2010-0420
				CST_ACCDC_YN	TEXT        NOT NULL DEFAULT 'Y',   -- 고객적립할인여부
				TAX_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 과세여부 N:면세 Y:과세
				TIP_MENU_YN     TEXT		NOT NULL DEFAULT 'N',   -- 봉사료부과여부 Y:부과 N:미부과
				ORD_PROD_YN     TEXT		NOT NULL DEFAULT 'Y',   -- 주문상품여부 Y:주문상품 N:비주문
				SALE_PROD_YN    TEXT		NOT NULL DEFAULT 'Y',   -- 판매상품여부 Y:판매상품 N:비판매(원부자재)
				STOCK_MGR_YN    TEXT		NOT NULL DEFAULT 'Y',   -- 재고관리여부 Y:재고관리상품 N:재고관리안함
				STOCK_OUT_YN    TEXT		NOT NULL DEFAULT 'N',   -- 품절여부 Y:품절 N:정상
				SIDE_MENU_YN    TEXT		NOT NULL DEFAULT 'N',   -- 사이드메뉴사용여부
				SDA_CLS_CD      TEXT,                               -- 사이드메뉴-속성분류코드
				SDS_GRP_CD      TEXT,                               -- 사이드메뉴-선택그룹코드
				PRICE_MGR_FG    TEXT		NOT NULL DEFAULT '0',   -- 가격관리구분 (CCD_CODEM_T : 011 ) 0:정가상품 1:싯가상품 2:저울상품
				SET_PROD_FG		TEXT		NOT NULL DEFAULT '0',   -- 세트상품구분(CCD_CODEM_T : 012 ) 0:일반상품 1:세트상품 2:코스상품
				DEPOSIT_FG      TEXT		NOT NULL DEFAULT '0',   -- 보증금상품구분(CCD_CODEM_T : 055 ) 0:일반 1:보증금포함 2:보증금회수
				DEPOSIT_UPRC    REAL		NOT NULL DEFAULT 0,     -- 보증금단가
				ORG_PLACE_CD    TEXT,								-- 원산지코드(H/SCD_CODEM_T : 003 )
				VENDOR_CD		TEXT        NOT NULL DEFAULT '0',	-- 거래처코드
				ORD_UNIT_FG     TEXT		NOT NULL DEFAULT '0',   -- 주문단위-구분(CCD_CODEM_T : 013 ) 0:낱개 1:박스 2:봉 3:병 4:팩 5:캔
				ORD_UNIT_QTY    REAL		NOT NULL DEFAULT 1,     -- 주문단위-입수량
				ORD_MIN_QTY     REAL		NOT NULL DEFAULT 1,     -- 주문최소수량
				PRICE_CTRL_FG   TEXT		NOT NULL DEFAULT 'S',   -- 판매가통제구분 H:본사,S:매장
				USE_YN          TEXT		NOT NULL DEFAULT 'N',   -- 사용여부
				FLOOR_PRT_YN    TEXT		NOT NULL DEFAULT 'N',   -- 층전용프린터그룹 사용여부(Y:사용 N:미사용 )
				INS_DT			TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,								-- 최종수정일시
				POS_PRT_YN      TEXT		NOT NULL DEFAULT 'N',   -- 층전용프린터그룹만 출력여부(Y:층전용프린터출력 N:연결된프리터출력 )
				PROD_REMARK		TEXT,                               -- 비고
				STAMP_ACC_YN    TEXT,								-- 상품-스탬프 적립 여부 Y/N
				STAMP_ACC_QTY   REAL		NOT NULL DEFAULT 0,     -- 상품-스탬프 적립 수량
				STAMP_USE_YN    TEXT,								-- 상품-스탬프 사용 여부 Y/N
				STAMP_USE_QTY   REAL		NOT NULL DEFAULT 0,     -- 상품-스탬프 사용 수량
				PROD_DC_FG      TEXT,								-- 할인구분
				KIOSK_IMG_URL   TEXT,								-- 키오스크용 이미지URL정보
				KIOSK_IMG_FILE_NM TEXT,                             -- 키오스크용 이미지URL정보
				SOLD_OUT_YN		TEXT		NOT NULL DEFAULT 'N',	-- 품절여부(POS&KIOSK) Y:품절 N:정상
				DC_RULE_FG      TEXT,								-- 할인 여부 Flag(일반/서비스/회원)
				DEPOSIT_TYPE	TEXT,                               -- 보증컵 타입
				DEPOSIT_PROD_CD TEXT,                               -- 보증컵 코드
				DEPOSIT_USE_YN	TEXT,                               -- 보증금 사용 유무
				TAX_RFND_CLS_CD TEXT				 DEFAULT '99',  -- 텍스프리 품목코드
				PRIMARY KEY(SHOP_CD, PROD_CD)
			)",

			@"-- [ASP 기존] 매장-상품판매단가
			CREATE TABLE SCD_PRCDY_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				PRC_MG_CD       TEXT		NOT NULL,               -- 단가변경코드
				PRC_MG_NM       TEXT		NOT NULL,               -- 판매단가변경명칭
				STYLE_PROD_CD   TEXT		NOT NULL,               -- 사용코드 PGM_TYPE_FG = 0,1 -> PROD_CD , PGM_TYPE_FG= 2 => STYLE_CD
				S_DATE          TEXT		NOT NULL,               -- 변경시작일
				E_DATE          TEXT		NOT NULL,               -- 변경종료일
				SALE_PRICE_FG   TEXT		NOT NULL,               -- 가격변동구분 인상/하:0 SALE:1
				SALE_MG_CD		TEXT,                               -- 판매마진코드
				NORMAL_UPRC     REAL		NOT NULL DEFAULT 0,     -- 정상가
				SALE_UPRC       REAL		NOT NULL DEFAULT 0,     -- 판매단가
				SALE_MG_FG      TEXT		NOT NULL,               -- 판매형태(H/SCD_CODEM_T= 301)
				SALE_DC_RATE	REAL        NOT NULL DEFAULT 0,		-- 판매할인율
				MG_RATE         REAL		NOT NULL DEFAULT 0,     -- 마진율
				INS_DT          TEXT,								-- 최초등록일시
				UPD_DT          TEXT,								-- 최종수정일시
				PRIMARY KEY(SHOP_CD, STYLE_PROD_CD, PRC_MG_CD)
			)",

            @"CREATE INDEX SCD_PRCDY_X1 ON SCD_PRCDY_T(SHOP_CD, S_DATE, STYLE_PROD_CD)",

			@"-- [ASP 기존] 매장-사이드메뉴-속성분류
			CREATE TABLE SCD_SDACL_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SDA_CLS_CD      TEXT		NOT NULL,               -- 사이드메뉴-속성분류코드
				SDA_CLS_NM      TEXT		NOT NULL,               -- 사이드메뉴-속성분류명
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				SDA_ORDER_SEQ   REAL		NOT NULL DEFAULT 0,     -- 사이드메뉴-속성SEQ
				PRIMARY KEY (SHOP_CD, SDA_CLS_CD)
			)",

			@"-- [ASP 기존] 매장-사이드메뉴-속성코드
			CREATE TABLE SCD_SDACD_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SDA_CD          TEXT		NOT NULL,               -- 사이드메뉴-속성코드
				SDA_NM          TEXT		NOT NULL,               -- 사이드메뉴-속성명
				SDA_CLS_CD      TEXT		NOT NULL,               -- 사이드메뉴-속성분류코드
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				SDA_ORDER_SEQ   REAL		NOT NULL DEFAULT 0,     -- 사이드메뉴-속성SEQ
				PRIMARY KEY (SHOP_CD, SDA_CD)
			)",

			@"-- [ASP 기존] 매장-사이드메뉴-선택그룹
			CREATE TABLE SCD_SDSGR_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SDS_GRP_CD      TEXT		NOT NULL,               -- 사이드메뉴-선택그룹코드
				SDS_GRP_NM      TEXT		NOT NULL,               -- 사이드메뉴-선택그룹명
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (SHOP_CD, SDS_GRP_CD)
			)",

			@"-- [ASP 기존] 매장-사이드메뉴-선택분류
			CREATE TABLE SCD_SDSCL_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SDS_CLS_CD      TEXT		NOT NULL,               -- 사이드메뉴-선택분류코드
				SDS_CLS_NM      TEXT		NOT NULL,               -- 사이드메뉴-선택분류명
				SDS_GRP_CD      TEXT		NOT NULL,               -- 사이드메뉴-선택그룹코드
				SDS_ORDER_SEQ   REAL		NOT NULL DEFAULT 0,     -- 사이드메뉴-선택순서
				SDS_MAX_QTY     REAL		NOT NULL DEFAULT 0,     -- 사이드메뉴-선택수량
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				KIOSK_USE_FG    TEXT,                               -- 사이드메뉴-필수선택Y/N
				PRIMARY KEY (SHOP_CD, SDS_CLS_CD)
			)",

			@"-- [ASP 기존] 매장-사이드메뉴-선택코드
			CREATE TABLE SCD_SDSCD_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SDS_CD          TEXT		NOT NULL,               -- 사이드메뉴-선택코드
				SDS_NM          TEXT		NOT NULL,               -- 사이드메뉴-선택명
				SDS_CLS_CD      TEXT		NOT NULL,               -- 사이드메뉴-선택분류코드
				PROD_CD         TEXT		NOT NULL,               -- 상품코드
				SDS_PROD_UPRC   REAL		NOT NULL DEFAULT 0,     -- 선택메뉴-단가
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				SDS_ORDER_SEQ   REAL,                               -- 선택메뉴SEQ
				PRIMARY KEY (SHOP_CD, SDS_CD)
			)",

			@"-- [ASP 신규] 매장-테이블오더 터치키 대분류
			CREATE TABLE SCD_TCLSL_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TU_LCLS_CD      TEXT		NOT NULL DEFAULT '00',  -- 터치대분류코드
				TU_LCLS_NM      TEXT,                               -- 터치대분류명
				INS_FG          TEXT				 DEFAULT 'S',   -- 입력구분
				INDEX_NO        INTEGER,                            -- DISPLAY 순서
				USE_YN			TEXT				 DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID          TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, TU_LCLS_CD)
			)",

			@"-- [ASP 신규] 매장-테이블오더 터치키 중분류
			CREATE TABLE SCD_TCLSM_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TU_MCLS_CD      TEXT		NOT NULL DEFAULT '0000',-- 터치중분류코드
				TU_MCLS_NM      TEXT,                               -- 터치중분류명
				TU_LCLS_CD      TEXT		NOT NULL DEFAULT '00',  -- 터치대분류코드
				INS_FG          TEXT				 DEFAULT 'S',   -- 입력구분
				INDEX_NO        INTEGER,                            -- DISPLAY 순서
				USE_YN			TEXT                 DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID          TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, TU_MCLS_CD)
			)",

            @"CREATE INDEX SCD_TCLSM_X1 ON SCD_TCLSM_T(SHOP_CD, TU_LCLS_CD, TU_MCLS_CD)",

			@"-- [ASP 신규] 매장-테이블오더 터치키 상품
			CREATE TABLE SCD_TOKEY_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				POS_NO          TEXT		NOT NULL,               -- POS 번호
				TU_LCLS_CD		TEXT        NOT NULL,               -- 터치대분류코드
				TU_MCLS_CD      TEXT		NOT NULL,               -- 터치중분류코드
				TU_KEY_CD       TEXT		NOT NULL,               -- 터치키코드
				PROD_CD         TEXT		NOT NULL,               -- 상품코드
				INDEX_NO        INTEGER,                            -- DISPLAY 순서
				USE_YN			TEXT                 DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID          TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, POS_NO, TU_LCLS_CD, TU_MCLS_CD, TU_KEY_CD)
			)",

			@"-- [ASP 신규] 매장-테이블오더 상품 정보
			CREATE TABLE SCD_TOPRD_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				PROD_CD         TEXT		NOT NULL,               -- 상품코드
				TO_CLS_CD       TEXT		NOT NULL,               -- 테이블오더분류코드
				TO_CLS_DTL_CD   TEXT		NOT NULL,               -- 테이블오더상세분류코드
				USE_YN          TEXT		DEFAULT 'Y',			-- 사용여부
				INS_FG          TEXT		DEFAULT 'S',			-- 입력구분 (CCD_CODEM_T : 007)
				INS_DT			TEXT,                               -- 등록일시
				INS_ID          TEXT,								-- 등록자ID
				UPD_DT          TEXT,								-- 수정일시
				UPD_ID          TEXT,								-- 수정자ID
				PRIMARY KEY(SHOP_CD, PROD_CD, TO_CLS_CD, TO_CLS_DTL_CD)
			)",

			@"-- [ASP 신규] 매장-호출 서비스 정보
			CREATE TABLE SCD_CLSVC_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				CALL_SVC_CD     TEXT		NOT NULL,               -- 호출서비스코드
				CALL_SVC_NM     TEXT,                               -- 호출서비스명
				CALL_SVC_UPRC   REAL				 DEFAULT 0,     -- 호출서비스단가
				SVC_MAX_QTY     REAL,                               -- 호출서비스최대선택수량
				USE_YN          TEXT				 DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID          TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, CALL_SVC_CD)
			)",

			@"-- [ASP 신규] 매장-테이블오더 분류 상세
			CREATE TABLE SCD_TCLSD_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TO_CLS_CD       TEXT		NOT NULL,               -- 테이블오더분류코드
				TO_CLS_DTL_CD   TEXT		NOT NULL,               -- 테이블오더분류상세코드
				TO_CLS_DTL_NM   TEXT,                               -- 테이블오더분류상세명
				ATTR1           TEXT,                               -- 추가속성1
				ATTR2           TEXT,                               -- 추가속성2
				USE_YN          TEXT				 DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID          TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, TO_CLS_CD, TO_CLS_DTL_CD)
			)",

			@"-- [ASP 신규] 매장-테이블오더 다국어 상세
			CREATE TABLE SCD_TOMLD_T(
				SHOP_CD			TEXT        NOT NULL,				-- 매장코드
				NATION_CD		TEXT		NOT NULL,				-- 국가코드
				TO_CLS_CD		TEXT		NOT NULL,				-- 테이블오더분류코드
				TO_CLS_DTL_CD	TEXT		NOT NULL,				-- 테이블오더분류상세코드
				MULTILANG_NM	TEXT,                               -- 다국어명
				MULTILANG_NM_UNICODE TEXT,                          -- 다국어명유니코드
				USE_YN          TEXT				 DEFAULT 'Y',	-- 사용여부
				INS_DT          TEXT,                               -- 등록일시
				INS_ID			TEXT,                               -- 등록자ID
				UPD_DT          TEXT,                               -- 수정일시
				UPD_ID          TEXT,                               -- 수정자ID
				PRIMARY KEY (SHOP_CD, NATION_CD, TO_CLS_CD, TO_CLS_DTL_CD)
			)",

            @"CREATE INDEX SCD_TOMLD_X1 ON SCD_TOMLD_T(SHOP_CD, TO_CLS_CD, TO_CLS_DTL_CD)",

			@"-- [AGENT 전용] 테이블오더 주문 내역
			CREATE TABLE TBO_ODHDR_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				TOTAL_AMT       REAL		NOT NULL DEFAULT 0,     -- 총 주문금액(할인금액 포함)
				TOTAL_VAT		REAL        NOT NULL DEFAULT 0,		-- 총 부가세
				TOTAL_DC		REAL        NOT NULL DEFAULT 0,		-- 총 할인금액
				ORDER_STATUS	TEXT        NOT NULL,               -- 주문상태(1.주문 2.결제 3.완료)
				CANCEL_YN		TEXT        NOT NULL,               -- 주문취소여부(Y.취소 N.정상)
				PRINT_YN		TEXT        NULL	 DEFAULT 'Y',	-- 주방출력여부(Y.출력 N.미출력)
				USER_PRINT_YN	TEXT        NULL	 DEFAULT 'N',	-- 고객주문서출력여부(Y.출력 N.미출력)
				TOT_INWON		INTEGER		NOT NULL DEFAULT 0,		-- 고객수
				PREPAYMENT_YN   TEXT		NOT NULL DEFAULT 'N',	-- 선결제여부
				SHOP_CD         TEXT		NOT NULL,				-- 매장코드
				POS_NO			TEXT		NOT NULL,				-- 포스번호
				INS_DATE        TEXT		NOT NULL,				-- 등록일자(yyyyMMdd)
				INS_TIME		TEXT        NOT NULL,               -- 등록시간(HHmmss)
				UPD_DT			TEXT,								-- 수정일시(yyyyMMddHHmmss)
				PRIMARY KEY(ORDER_NO)
			)",

            @"CREATE INDEX TBO_ODHDR_X1 ON TBO_ODHDR_T(SHOP_CD, INS_DATE)",
            @"CREATE INDEX TBO_ODHDR_X2 ON TBO_ODHDR_T(SHOP_CD, TBL_NO, INS_DATE)",

			@"-- [AGENT 전용] 테이블오더 주문-상품 내역
			CREATE TABLE TBO_ODDTL_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				ITEM_CD			TEXT        NOT NULL,               -- 아이템 코드
				ITEM_NM			TEXT        NULL,					-- 아이템 명
				ITEM_QTY		REAL        NOT NULL DEFAULT 0,		-- 아이템 수량
				ITEM_AMT		REAL        NOT NULL DEFAULT 0,		-- 아이템 금액
				ITEM_VAT		REAL        NOT NULL DEFAULT 0,		-- 아이템 부가세
				ITEM_DC			REAL        NOT NULL DEFAULT 0,		-- 아이템 할인금액
				ITEM_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				ITEM_GB			TEXT        NULL,					-- 상품구분(T.포장)
				ITEM_MSG		TEXT        NULL,					-- 아이템 메시지
				PRIMARY KEY(ORDER_NO, ITEM_SEQ)
			)",

			@"--[AGENT 전용] 테이블오더 주문-세트상품 내역
			CREATE TABLE TBO_ODSET_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				SET_SEQ			INTEGER		NOT NULL,               -- 세트 순번(세트아이템 고유 순번)
				SET_ITEM_CD		TEXT        NOT NULL,               -- 세트상품코드
				SET_ITEM_NM		TEXT		NULL,                   -- 세트상품명
				SET_QTY         REAL		NOT NULL DEFAULT 0,		-- 수량
				SET_AMT			REAL		NOT NULL DEFAULT 0,		-- 금액
				SET_VAT			REAL		NOT NULL DEFAULT 0,		-- 부가세
				SET_TYPE        TEXT		NOT NULL DEFAULT '1',	-- 세트상품구분(0.속성 1.선택메뉴)
				PRIMARY KEY(ORDER_NO, ITEM_SEQ, SET_SEQ)
			)",

			@"-- [AGENT 전용] 테이블오더 주문-결제 내역
			CREATE TABLE TBO_ODPAY_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				PAY_SEQ			INTEGER		NOT NULL,               -- 순번(결제정보 고유 순번)
				PAY_KIND		TEXT        NOT NULL,               -- 결제 구분(1.현금 2.카드 4.상품권)
				PAY_AMT			REAL        NOT NULL DEFAULT 0,		-- 결제 금액
				PAY_VAT			REAL        NOT NULL DEFAULT 0,		-- 결제 부가세
				PAY_APV_NO		TEXT        NULL,					-- 승인번호
				PAY_APV_DATE    TEXT		NULL,                   -- 승인일자(yyyymmdd)
				PAY_CARD_NO		TEXT        NULL,					-- 카드번호
				PAY_UPD_DT      TEXT		NOT NULL,				-- 결제시간(yyyyMMddHHmmss)
				PAY_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				PAY_CARD_TYPE	TEXT        NULL,					-- 매입사명
				PAY_CARD_MONTH	TEXT		NULL,                   -- 할부개월(0.일시불 3.3개월...)
				PAY_TERM_ID		TEXT        NULL,					-- 단말기번호
				PRIMARY KEY(ORDER_NO, PAY_SEQ)
			)",

			@"-- [AGENT 전용] 테이블오더 호출서비스 내역
			CREATE TABLE TBO_CLSVC_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				CALL_SVC_CD		TEXT		NOT NULL,				-- 호출서비스 코드
				CALL_SVC_NM		TEXT        NULL,					-- 호출서비스 명칭
				CALL_SVC_STATUS TEXT        NOT NULL DEFAULT '0',	-- 호출서비스 상태(0.수신 1.취소 2.접수 3.완료)
				CALL_SVC_UPRD	REAL        NOT NULL DEFAULT 0,		-- 호출서비스 단가
				CALL_SVC_QTY	REAL        NOT NULL DEFAULT 0,		-- 호출서비스 수량
				CALL_SVC_DC		REAL        NOT NULL DEFAULT 0,		-- 호출서비스 할인금액
				CALL_SVC_AMT	REAL        NOT NULL DEFAULT 0,		-- 호출서비스 받을금액
				CALL_SVC_VAT	REAL        NOT NULL DEFAULT 0,		-- 호출서비스 부가세
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				POS_NO			TEXT		NOT NULL,				-- 포스번호
				INS_DATE        TEXT		NOT NULL,				-- 등록일자(yyyyMMdd)
				INS_TIME		TEXT        NOT NULL,               -- 등록시간(HHmmss)
				UPD_DT			TEXT										-- 수정일시(yyyyMMddHHmmss)
			)",

			@"CREATE INDEX TBO_CLSVC_X1 ON TBO_CLSVC_T(ORDER_NO)",

            @"CREATE INDEX TBO_CLSVC_X2 ON TBO_CLSVC_T(SHOP_CD, INS_DATE)",

			@"-- [AGENT 전용] 테이블오더 태블릿 정보
			CREATE TABLE TBO_TBLET_T(
				TBL_NO			TEXT		NOT NULL,               -- 테이블번호
				TABLET_ID		TEXT		NOT NULL,               -- 태블릿 고유 아이디
				TABLET_IP       TEXT		NOT NULL,               -- 내부망 아이피
				TABLET_APP_VER  TEXT		NOT NULL,               -- 태블릿 앱 버전
				TABLET_TYPE		TEXT		NOT NULL DEFAULT '0',	-- 태블릿 구분 (0. 일반앱, 1.가맹점주앱)
				TABLET_STATUS	TEXT        NOT NULL DEFAULT '0',	-- 태블릿 상태(0. 미연동, 1.연동)
				INS_DT			TEXT        NOT NULL,               -- 등록일시
				UPD_DT			TEXT,									-- 수정일시
				PRIMARY KEY(TBL_NO)
			)",

            @"CREATE INDEX TBO_TBLET_X1 ON TBO_TBLET_T(TABLET_TYPE)",

			@"-- [AGENT 전용] 테이블오더 테이블 정보
			CREATE TABLE TBO_TABLE_T(
				TBL_NO			TEXT        NOT NULL,               -- 테이블코드
				TBL_NM			TEXT		NULL,                   -- 테이블명
				TBL_SEQ			INTEGER		NULL,                   -- 표시순서
				FLOOR			TEXT		NULL,                   -- 층 코드
				USE_YN			TEXT		NOT NULL DEFAULT 'Y',	-- 사용여부
				INS_DT			TEXT		NOT NULL,               -- 등록일시
				PRIMARY KEY (TBL_NO)
			)",

			@"-- [AGENT 전용] 테이블오더 환경 설정(DB 버전 정보 등 저장)
			CREATE TABLE TBO_ENVSH_T(
				ENV_CD			TEXT        NOT NULL,               -- 설정코드
				ENV_NM			TEXT		NULL,                   -- 설정명
				ENV_VAL			TEXT		NULL					-- 설정 값
			)",

			@"-- [AGENT 전용] 테이블오더 주문번호 생성을 위한 시퀀스 테이블
			CREATE TABLE TBO_ORDNO_Q(
				SEQ_NO			INTEGER		NOT NULL PRIMARY KEY AUTOINCREMENT,
				INS_DT			TEXT        NOT NULL
			)",

            @"INSERT INTO TBO_ENVSH_T(ENV_CD, ENV_NM, ENV_VAL) VALUES('DB_VERSION', 'DB 버전', '1')"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 2.0.0.0
        ///
        /// 테이블오더 상품추가정보
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v2 = new System.Collections.Generic.List<string>()
        {
			@"-- [AGENT 전용] 테이블오더 상품추가정보(메타포스용)
			CREATE TABLE TBO_PRODM_T(
				PROD_CD         TEXT        NOT NULL,				-- 상품코드
				PROD_GB			TEXT,									-- 상품구분 (01, 09:선택, 02:세트, 그외 일반)
				SAL_TOT_AMT		REAL        NOT NULL    DEFAULT 0,  -- 판매가
				SAL_VAT			REAL        NOT NULL    DEFAULT 0,  -- 부가세
				SET_GROUP		TEXT,									-- 세트그룹 (JSON)
				PRIMARY KEY(PROD_CD)
			)"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.0
        ///
        /// UPD_DT SEQ 값 초기화
        /// SCD_CODEM_T 추가.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v3 = new System.Collections.Generic.List<string>(){
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(1, 'MS01', 'MCODE_SEQ', 0, '공통코드 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(2, 'MS02', 'ENVHD_SEQ', 0, '환경설정 HD 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(3, 'MS03', 'ENVDT_SEQ', 0, '환경설정 DT 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(4, 'MS04', 'ENVPD_SEQ', 0, '상품코드 구성 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(5, 'MS10', 'SHOPM_SEQ', 0, '매장 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(6, 'MS11', 'SHOPS_SEQ', 0, '코너 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(7, 'MS12', 'CODEM_SEQ', 0, '공통 코드 값 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(8, 'MS13', 'ENVSH_SEQ', 0, '매장 환경 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(9, 'MS14', 'ENVKP_SEQ', 0, '주방프린터별 환경설정 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(10, 'MS15', 'ENVPS_SEQ', 0, '포스별 환경 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(11, 'MS16', 'EMPMS_SEQ', 0, '사원 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(12, 'MS20', 'CLSLM_SEQ', 0, '상품 대분류 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(13, 'MS21', 'CLSMM_SEQ', 0, '상품 중분류정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(14, 'MS22', 'CLSSM_SEQ', 0, '상품 소분류 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(15, 'MS23', 'BRAND_SEQ', 0, '브랜드 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(16, 'MS24', 'SLMGM_SEQ', 0, '판매 마진 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(17, 'MS25', 'YEARM_SEQ', 0, '연도 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(18, 'MS26', 'SEASN_SEQ', 0, '시즌 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(19, 'MS30', 'PRODM_SEQ', 0, '상품 마스터 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(20, 'MS31', 'PRCDY_SEQ', 0, '상품별 단가 변경 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(21, 'MS32', 'BARCD_SEQ', 0, '바코드 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(22, 'MS27', 'TCCLS_SEQ', 0, '포스 터치 분류 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(23, 'MS28', 'TCKEY_SEQ', 0, '포스 터치키 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(24, 'MS33', 'PRDST_SEQ', 0, '세트 구성상품 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(25, 'MS40', 'FDTBL_SEQ', 0, '매장 테이블 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(26, 'MS50', 'TKCLS_SEQ', 0, '쿠폰/상품권 분류 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(27, 'MS51', 'TKCPN_SEQ', 0, '쿠폰 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(28, 'MS52', 'TKGFT_SEQ', 0, '상품권 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(29, 'MS90', 'ACCNT_SEQ', 0, '입출금 계정 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(30, 'MS17', 'POSMS_SEQ', 0, '포스마스터정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(31, 'MS18', 'KPRMS_SEQ', 0, '주방프린터정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(32, 'MS34', 'SDACL_SEQ', 0, '사이드메뉴-속성분류 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(33, 'MS35', 'SDACD_SEQ', 0, '사이드메뉴-속성코드정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(34, 'MS36', 'SDSGR_SEQ', 0, '사이드메뉴-선택그룹정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(35, 'MS37', 'SDSCL_SEQ', 0, '사이드메뉴-선택분류정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(36, 'MS38', 'SDSCD_SEQ', 0, '사이드메뉴-선택코드', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(37, 'MS61', 'CSTCL_SEQ', 0, '회원-등급분류정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(38, 'MS62', 'CSTMS_SEQ', 0, '회원-회원정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(39, 'MS63', 'CSTPT_SEQ', 0, '회원-포인트정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(41, 'MS06', 'POSFN_SEQ', 0, '포스기능키정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(42, 'MS07', 'CRDCP_SEQ', 0, '카드사정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(43, 'MS08', 'VANCM_SEQ', 0, '밴사별카드사정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(44, 'MS53', 'JCDHD_SEQ', 0, '제휴카드정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(45, 'MS54', 'JCDDT_SEQ', 0, '제휴카드-할인상품정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(74, 'MS59', 'EXITM_SEQ', 0, '퇴장기준정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(46, 'MS55', 'CPNDT_SEQ', 0, '쿠폰적용상품정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(47, 'MS41', 'TBGRP_SEQ', 0, '테이블그룹', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(48, 'MS42', 'TBLPT_SEQ', 0, '테이블정보관리', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(49, 'MS43', 'TBLST_SEQ', 0, '테이블속성정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(50, 'MS44', 'TABLE_SEQ', 0, '테이블정보관리', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(51, 'MS45', 'PRTMS_SEQ', 0, '주방프린터관리', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(52, 'MS46', 'PRTPR_SEQ', 0, '상품별주방프린터관리', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(53, 'MS47', 'TUCLS_SEQ', 0, '터치분류', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(54, 'MS48', 'TUKEY_SEQ', 0, '터치상품', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(55, 'MS70', 'FUNKY_SEQ', 0, '기능키', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(56, 'MS71', 'POSFK_SEQ', 0, '포스별기능키설정', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(57, 'MS72', 'EMPFK_SEQ', 0, '사원구분기능키설정', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(58, 'MS19', 'KCHMO_SEQ', 0, '주방메모정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(59, 'MS64', 'DLADR_SEQ', 0, '회원-배달지정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(60, 'MS65', 'DLTEL_SEQ', 0, '회원-배달전화번호', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(61, 'MS66', 'DLVCL_SEQ', 0, '배달구역-대 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(62, 'MS67', 'DLVCM_SEQ', 0, '배달구역-중 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(63, 'MS49', 'PRTPS_SEQ', 0, '층전용프린터그룹설정', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(64, 'MS56', 'PRTTM_SEQ', 0, '시간대별 주방프린터 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(65, 'MS86', 'EXCHG_SEQ', 0, '일자별환율정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(66, 'MS80', 'TRVMS_SEQ', 0, '여행사정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(67, 'MS81', 'DRVMS_SEQ', 0, '기사정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(68, 'MS82', 'PPGHD_SEQ', 0, '여행사가격정보-HD', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(69, 'MS83', 'PPGDT_SEQ', 0, '여행사가격정보-DT', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(70, 'MS87', 'AFLMS_SEQ', 0, '계열사정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(71, 'MS88', 'APPDT_SEQ', 0, '계열사가격정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(72, 'MS89', 'DOMSG_SEQ', 0, '반품(취소)사유정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(40, 'MS05', 'PRINT_SEQ', 0, '포스출력물폼', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(73, 'MS57', 'DCLST_SEQ', 0, '고정할인정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(75, 'MS69', 'DLVMG_SEQ', 0, '배달 SMS 추가메시지', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(76, 'MS79', 'PAYPR_SEQ', 0, 'PAYPRO BIN 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(77, 'MS73', 'SUN_PRODM_SEQ', 0, '상품명 다국어정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(78, 'MS74', 'SUN_TUCLS_SEQ', 0, '터치키분류 다국어정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(79, 'MS75', 'SUN_SDSCL_SEQ', 0, '사이드메뉴 다국어정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(80, 'MT12', 'KUKEY_SEQ', 0, 'KIOSK 터치키', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(81, 'MT13', 'KUKED_SEQ', 0, 'KIOSK 터치키 상세', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(82, 'MT10', 'KUCLS_SEQ', 0, 'KIOSK 터치키 분류', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(83, 'MT11', 'KUCLD_SEQ', 0, 'KIOSK 터치키 분류 상세', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(84, 'MU12', 'PAYCP_SEQ', 0, '간편결제사 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(85, 'MU13', 'VANPM_SEQ', 0, 'VAN사별 간편결제사 정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(91, 'MU19', 'TCLSL_SEQ', 0, '테이블오더대분류', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(92, 'MU20', 'TCLSM_SEQ', 0, '테이블오더중분류', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(93, 'MU21', 'TOKEY_SEQ', 0, '매장테이블오더터치키', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(94, 'MU22', 'TOPRD_SEQ', 0, '매장테이블오더상품정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(95, 'MU23', 'CLSVC_SEQ', 0, '매장호출서비스정보', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(96, 'MU24', 'TCLSD_SEQ', 0, '매장테이블오더분류상세', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(97, 'MU25', 'TOMLD_SEQ', 0, '매장테이블오더다국어상세', NULL)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.1
        ///
        /// 메타포스 상품 구분 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v4 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE TBO_PRODM_T ADD COLUMN SVC_GB TEXT"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.2
        ///
        /// 매장별 로컬 DB 형태로 변경으로 인해 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v5 = new System.Collections.Generic.List<string>()
		{
			@"-- [ASP 기존] 매장-공통코드
			CREATE TABLE SCD_CODEM_T(
				SHOP_CD			TEXT		NOT NULL,				-- 매장코드
				COM_CD_FG		TEXT        NOT NULL,               -- 공통코드구분
				COM_CD          TEXT		NOT NULL,               -- 공통코드
				COM_CD_NM       TEXT		NOT NULL,               -- 공통코드명
				COM_CD_ITEM_01  TEXT,                               -- 공통코드항목1
				COM_CD_ITEM_02  TEXT,                               -- 공통코드항목2
				USE_YN          TEXT		NOT NULL DEFAULT 'Y',   -- 사용여부
				INS_DT          TEXT,                               -- 최초등록일시
				UPD_DT          TEXT,                               -- 최종수정일시
				PRIMARY KEY (COM_CD_FG, COM_CD, SHOP_CD)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.3
        ///
        /// 메타포스 버전 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v6 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE TBO_PRODM_T ADD COLUMN SDS_PROD_UPRC REAL",
            @"ALTER TABLE TBO_PRODM_T ADD COLUMN SDS_PROD_VAT REAL"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.4
        ///
        /// 메타포스 선택상품 수량 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v7 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_SDSCD_T ADD COLUMN QTY REAL",
            @"ALTER TABLE SCD_SDSCD_T ADD COLUMN QTY_MAX REAL"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.5
        ///
        /// 광고 관리 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v8 = new System.Collections.Generic.List<string>(){
			@"-- 매장 광고 마스터
			CREATE TABLE SCD_ADVHD_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				GRP_SEQ			TEXT		NOT NULL,       -- 그룹순번
				ADV_TYPE_CD		TEXT		NOT NULL,		-- 광고타입코드
				GRP_REMARK		TEXT        NOT NULL,       -- 그룹비고
				START_DATE		TEXT		NOT NULL,       -- 시작일자
				END_DATE        TEXT		NOT NULL,		-- 종료일자
				USE_YN			TEXT		NOT NULL,		-- 사용여부
				CORP_CD			TEXT		NOT NULL,		-- 업체코드
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, GRP_SEQ)
			)",

			@"-- 매장 광고 상세
			CREATE TABLE SCD_ADVDT_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				GRP_SEQ			TEXT		NOT NULL,		-- 그룹순번
				SEQ				TEXT        NOT NULL,       -- 순번
				ADV_KIND_CD		TEXT        NOT NULL,		-- 광고종류코드
				ADV_REMARK		TEXT        NOT NULL,		-- 광고 비고
				START_TIME		TEXT        NOT NULL,		-- 시작시간
				END_TIME		TEXT		NOT NULL,       -- 종료시간
				DISPLAY_TIME	TEXT        NOT NULL,		-- 디스플레이시간
				FILE_URL		TEXT		NOT NULL,		-- 파일주소
				FILE_NAME		TEXT        NOT NULL,       -- 파일명
				FILE_SIZE		TEXT        NOT NULL,		-- 파일크기
				URL				TEXT		NOT NULL,       -- 웹URL 주소
				USE_YN			TEXT        NOT NULL,		-- 사용여부
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, GRP_SEQ, SEQ)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(98, 'MU26', 'ADVHD_SEQ', 0, '매장광고마스터', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(99, 'MU27', 'ADVDT_SEQ', 0, '매장광고상세', NULL)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.6
        ///
        /// 품절관리 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v9 = new System.Collections.Generic.List<string>()
		{
			@"-- [AGENT 전용] 품절관리
			CREATE TABLE TBO_SOLDOUT_T(
				SHOP_CD			TEXT        NOT NULL,				-- 매장코드
				PROD_CD			TEXT		NOT NULL,				-- 상품코드
				SOLD_OUT_YN		TEXT		NOT NULL Default 'N',	-- 품절여부(Y:품절, N:품절아님)
				PRIMARY KEY(SHOP_CD, PROD_CD)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.7
        ///
        /// 호출서비스 타입, 상품코드 추가 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v10 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE SCD_CLSVC_T ADD COLUMN CALL_SVC_TYPE_CD TEXT NOT NULL DEFAULT '00'",
			@"ALTER TABLE SCD_CLSVC_T ADD COLUMN PROD_CD TEXT NOT NULL DEFAULT ''",
			@"ALTER TABLE TBO_CLSVC_T RENAME COLUMN CALL_SVC_UPRD TO CALL_SVC_UPRC"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.8
        ///
        /// 사이드메뉴 그룹명, 선택 수량 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v11 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE SCD_SDSCL_T ADD COLUMN SDS_GRP_NM TEXT NOT NULL DEFAULT ''",
			@"ALTER TABLE SCD_SDSCL_T ADD COLUMN QTY REAL NOT NULL DEFAULT 0"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.9
        ///
        /// 주문확인 스위치 컬럼 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v12 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE TBO_ODHDR_T ADD COLUMN CONFIRM_YN TEXT NOT NULL DEFAULT 'N' "
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.10
        ///
        /// 테이블층, 테이블층수 사용자 페이지 노출, 테이블층 사용 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v13 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE TBO_TABLE_T ADD COLUMN FLOOR_NM TEXT NOT NULL DEFAULT '' "
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.11
        ///
        /// 시간제상품 정보 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v14 = new System.Collections.Generic.List<string>(){
			@"-- 시간제상품 마스터
			CREATE TABLE SCD_TMSCL_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				CLS_GRP_CD		TEXT		NOT NULL,       -- 분류그룹코드
				CLS_TYPE_CD		TEXT		NOT NULL,		-- 분류타입
				DC_TYPE_CD		TEXT,						-- 할인타입코드
				DC_RATE			REAL,						-- 할인율
				DC_AMT			REAL,						-- 할인액
				WEEK			TEXT,						-- 적용주간
				MON_START_TIME	TEXT,						-- 월요일시작시간
				MON_END_TIME	TEXT,						-- 월요일종료시간
				TUE_START_TIME	TEXT,						-- 화요일시작시간
				TUE_END_TIME	TEXT,						-- 화요일종료시간
				WED_START_TIME	TEXT,						-- 수요일시작시간
				WED_END_TIME	TEXT,						-- 수요일종료시간
				THU_START_TIME	TEXT,						-- 목요일시작시간
				THU_END_TIME	TEXT,						-- 목요일종료시간
				FRI_START_TIME	TEXT,						-- 금요일시작시간
				FRI_END_TIME	TEXT,						-- 금요일종료시간
				SAT_START_TIME	TEXT,						-- 토요일시작시간
				SAT_END_TIME	TEXT,						-- 토요일종료시간
				SUN_START_TIME	TEXT,						-- 일요일시작시간
				SUN_END_TIME	TEXT,						-- 일요일종료시간
				USE_YN			TEXT,						-- 사용여부
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD)
			)",

			@"-- 시간제상품 상품매핑
			CREATE TABLE SCD_TMSPD_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				CLS_GRP_CD		TEXT		NOT NULL,		-- 분류그룹코드
				CLS_TYPE_CD		TEXT        NOT NULL,       -- 분류타입
				PROD_CD			TEXT        NOT NULL,		-- 상품코드
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, CLS_GRP_CD, CLS_TYPE_CD, PROD_CD)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(100, 'MU28', 'TMSCL_SEQ', 0, '시간제상품마스터', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(101, 'MU29', 'TMSPD_SEQ', 0, '시간제상품 상품매핑', NULL)"
		};
        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.12
        ///
        /// 화면 꺼짐 방지 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v15 = new System.Collections.Generic.List<string>(){
			@"ALTER TABLE TBO_TBLET_T ADD COLUMN SCREEN_SLEEP TEXT NOT NULL DEFAULT 'Y' "
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.13
        ///
        /// 매장 - 테이블 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v16 = new System.Collections.Generic.List<string>()
		{
			@"-- [ASP 신규] 테이블 정보
			CREATE TABLE SCD_TABLE_T(
				SHOP_CD			TEXT        NOT NULL,						-- 매장코드
				TABLE_CD		TEXT		NOT NULL,						-- 테이블코드
				TABLE_NM		TEXT		NOT NULL,						-- 테이블명
				TG_CD			TEXT		NOT NULL,						-- 테이블그룹코드
				GROUP_CD		TEXT		NOT NULL,						-- 단체코드
				SEAT_NUM		INTEGER		NOT NULL	DEFAULT 0,			-- 테이블좌석수
				X				INTEGER		NOT NULL	DEFAULT 0,			-- 위치값_X
				Y				INTEGER		NOT NULL	DEFAULT 0,			-- 위치값_Y
				WIDTH			INTEGER		NOT NULL	DEFAULT 0,			-- 폭길이값
				HEIGHT			INTEGER		NOT NULL	DEFAULT 0,			-- 높이
				SHAPE_FG		TEXT		NOT NULL,						-- 테이블모양구분(1:사각,2:원탁,3:벽코드)
				TABLE_FG		TEXT		NOT NULL,						-- 테이블형태구분(1:사각,2:원탁,3:포장,4:배달,5:최소코드)
				STATUS_FG		TEXT		NOT NULL,						-- 테이블상태구분(1:기본,2:사용,3:주문)
				USE_YN			TEXT		NOT NULL,						-- 사용여부
				FLOOR_NO		TEXT		NOT NULL,						-- 층번호
				INS_DT			TEXT,										-- 등록일시
				INS_ID			TEXT,										-- 등록자
				UPD_DT			TEXT,										-- 수정일시
				UPD_ID			TEXT,										-- 수정자
				PRIMARY KEY(SHOP_CD, TABLE_CD)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.14
        ///
        /// 테이블오더 시간제 상품 할인율적용 구분 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v17 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_TMSCL_T ADD COLUMN DC_PROC_TYPE_CD TEXT NOT NULL DEFAULT '0' "
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.15
        ///
        /// 테이블오더 야간모드 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v18 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE TBO_TBLET_T ADD COLUMN DARK_MODE TEXT NOT NULL DEFAULT 'N' "
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.16
        ///
        /// 서빙로봇 연동 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v19 = new System.Collections.Generic.List<string>()
		{
			@"-- 서빙로봇 마스터
			CREATE TABLE SCD_SVMST_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				USER_NO			TEXT,						-- 사용자번호
				API_KEY			TEXT,						-- API_KEY
				USER_ROLE		TEXT,						-- 사용자권한
				BIZ_CHANNEL		TEXT,						-- 사업 채널
				COUNTRY_CODE	TEXT,						-- 국가코드
				LANGUAGE_CODE	TEXT,						-- 언어코드
				REFRESH_TOKEN	TEXT,						-- REFRESH 토큰
				AUTH_TOKEN		TEXT,						-- AUTH 토큰
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, USER_NO)
			)",

			@"-- 서빙로봇 테이블-POI매핑
			CREATE TABLE SCD_SVTBL_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				TABLE_CD		TEXT        NOT NULL,		-- 테이블코드
				CP_ID			TEXT,						-- POI ID
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, TABLE_CD)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(102, 'MU30', 'SVMST_SEQ', 0, '서빙로봇 마스터', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(103, 'MU31', 'SVTBL_SEQ', 0, '서빙로봇 테이블-POI매핑', NULL)"
		};


        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.17
        ///
        /// 커맨드 대기열 관리 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v20 = new System.Collections.Generic.List<string>()
		{
			@"-- [AGENT 전용] 서빙로봇 커맨드 대기열 관리
			CREATE TABLE TBO_SVCMD_T(
				SEQ				INTEGER		PRIMARY KEY AUTOINCREMENT,								-- 순번
				SHOP_CD			TEXT        NOT NULL,												-- 매장코드
				TABLE_CD		TEXT		NOT NULL,												-- 테이블코드
				CMD				TEXT		NOT NULL,												-- 커맨드
				DONE			TEXT		NOT NULL	Default 'N',								-- 커맨드 완료여부
				INS_DT			TEXT		NOT NULL	Default (datetime('now','localtime'))		-- 유입 시간
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.18
        ///
        /// 영업일자 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v21 = new System.Collections.Generic.List<string>(){
			@"ALTER TABLE TBO_ODHDR_T ADD COLUMN SALE_DATE TEXT NOT NULL DEFAULT '' "
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.19
        ///
        /// 현금결제 이력관리
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v22 = new System.Collections.Generic.List<string>{
			@"-- [AGENT 전용] 테이블오더 현금결제 이력 관리
			CREATE TABLE TBO_ODCSH_T(
				ORDER_NO		TEXT		NOT NULL,														-- 주문번호
				TBL_NO			TEXT        NOT NULL,														-- 테이블번호
				EXP_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받을금액
				GST_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받은금액
				RET_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 거스름돈
				PAY_CARD_NO		TEXT,																		-- 현금영수증 정보
				PAY_STATUS		TEXT		NOT NULL DEFAULT 'U',											-- 결제상태(Y:결제완료, N:결제취소, U:미정)
				TABLET_IP		TEXT		NOT NULL,														-- 태블릿 아이피
				SALE_DATE		TEXT,																		-- 영업일자(yyyyMMdd)
				INS_DT			TEXT		NOT NULL DEFAULT (datetime('now','localtime')),					-- 등록일시(yyyyMMddHHmmss)
				UPD_DT			TEXT,																		-- 수정일시(yyyyMMddHHmmss)
				PRIMARY KEY(ORDER_NO)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.20
        ///
        /// 좌석별 고정 문구 출력 컬럼 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v23 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE TBO_TABLE_T ADD COLUMN SET_YN TEXT NOT NULL DEFAULT 'N' ",
			@"ALTER TABLE TBO_TBLET_T ADD COLUMN SET_YN TEXT NOT NULL DEFAULT 'N' "
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.21
        ///
        /// 시간제 선후불 기능 마스터 및 상세 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v24 = new System.Collections.Generic.List<string>(){
			@"-- [ASP 신규] 시간제 선후불 요일별 마스터
			CREATE TABLE SCD_TMPAY_T(
				SHOP_CD			TEXT        NOT NULL,						-- 매장코드
				WEEK			TEXT		NOT NULL,						-- 적용요일
				SEQ				TEXT		NOT NULL,						-- 순번
				START_TIME		TEXT		NOT NULL,						-- 시작시간
				END_TIME		TEXT		NOT NULL,						-- 종료시간
				PRE_PAY_TYPE	TEXT		NOT NULL,						-- 선후불구분
				USE_YN			TEXT,										-- 사용여부
				INS_DT			TEXT,										-- 등록일시
				INS_ID			TEXT,										-- 등록자ID
				UPD_DT			TEXT,										-- 수정일시
				UPD_ID			TEXT,										-- 수정자ID
				PRIMARY KEY(SHOP_CD, WEEK, SEQ)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.22
        ///
        /// 시간제 선후불 요일별 테이블 정보 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v25 = new System.Collections.Generic.List<string>(){
			@"-- [ASP 신규] 시간제 선후불 테이블 정보
			CREATE TABLE SCD_TMTBL_T(
				SHOP_CD			TEXT        NOT NULL,						-- 매장코드
				WEEK			TEXT		NOT NULL,						-- 적용요일
				SEQ				TEXT		NOT NULL,						-- 순번
				TABLE_CD		TEXT		NOT NULL,						-- 테이블코드
				INS_DT			TEXT,										-- 등록일시
				INS_ID			TEXT,										-- 등록자ID
				UPD_DT			TEXT,										-- 수정일시
				UPD_ID			TEXT,										-- 수정자ID
				PRIMARY KEY(SHOP_CD, WEEK, SEQ, TABLE_CD)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.23
        ///
        /// 시간제 선후불 Seq 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v26 = new System.Collections.Generic.List<string>()
		{
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(104, 'MU32', 'TMPAY_SEQ', 0, '시간제 선후불 마스터', NULL)",
			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(105, 'MU33', 'TMTBL_SEQ', 0, '시간제 선후불 테이블 정보', NULL)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.24
        ///
        /// 테이블오더 상품 최소주문수량, 최소 취식수량 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v27 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_PRODM_T ADD COLUMN TO_ORD_MIN_QTY INTEGER DEFAULT 1",
            @"ALTER TABLE SCD_PRODM_T ADD COLUMN TO_ORD_UNIT_QTY INTEGER DEFAULT 1"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.25
        ///
        /// 테이블오더 Around call 서비스 기본 선택 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v28 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_CLSVC_T ADD COLUMN DEFAULT_YN TEXT DEFAULT 'N'"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.26
        ///
        /// 세금정보 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v29 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE TBO_PRODM_T ADD COLUMN TAX_TYPE TEXT DEFAULT '01'",
            @"ALTER TABLE TBO_PRODM_T ADD COLUMN TAX_RATE INTEGER DEFAULT 10"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.0.0.27
        ///
        /// 안내문구 옵션 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v30 = new System.Collections.Generic.List<string>()
		{
			@"-- [AGENT 전용] 상품안내문구관리
			CREATE TABLE TBO_GUIDEMSG_T(
				SHOP_CD			TEXT        NOT NULL,				-- 매장코드
				PROD_CD			TEXT		NOT NULL,				-- 상품코드
				GUIDE_MSG_YN	TEXT		NOT NULL Default 'N',	-- 안내문구사용여부(Y:사용, N:미사용)
				PRIMARY KEY(SHOP_CD, PROD_CD)
			)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.1
        ///
        /// 항목별 폰트 설정
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v31 = new System.Collections.Generic.List<string>(){
			@"-- [매장_메인화면] 항목별폰트관리
			CREATE TABLE SCD_FONTM_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				FONT_KIND_CODE	TEXT        NOT NULL,		-- 폰트종류코드||CCD_CODEM_T:919(01:상품명, 02:상품설명버튼, 03:금액, 04:대분류, 05:중분류, 06:플래그)
				FONT_SIZE		TEXT,						-- 폰트사이즈||CCD_CODEM_T:920(01:1단계, 02:2단계(기본), 03:3단계, 04:4단계, 05:5단계)
				FONT_STYLE		TEXT,						-- 폰트스타일||CCD_CODEM_T:921(01:일반, 02:두껍게)
				USE_YN			TEXT,						-- 사용여부
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, FONT_KIND_CODE)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(106, 'MU34', 'FONTM_SEQ', 0, '항목별폰트관리', NULL)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.2
        ///
        /// 사이드 메뉴 수량 선택
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v32 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE SCD_SDSCL_T ADD COLUMN SDS_MIN_QTY INTEGER"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.3
        ///
        /// 시간제 상품 시간 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v33 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_TMSCL_T ADD COLUMN HLD_START_TIME TEXT",
            @"ALTER TABLE SCD_TMSCL_T ADD COLUMN HLD_END_TIME TEXT",
            @"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(107, 'MU35', 'HLDYM_SEQ', 0, '시간제상품공휴일정보', NULL)",
            @"-- [ASP 신규] 시간제상품 공휴일 정보
			CREATE TABLE SCD_HLDYM_T(
				SHOP_CD			TEXT        NOT NULL,       -- 매장코드
				HOLIDAY_CD		TEXT        NOT NULL,		-- 공휴일코드
				HOLIDAY_DT		TEXT,						-- 공휴일
				HOLIDAY_NM		TEXT,						-- 공휴일 설명
				INS_DT			TEXT,						-- 등록일시
				INS_ID			TEXT,						-- 등록자
				UPD_DT			TEXT,						-- 수정일시
				UPD_ID			TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, HOLIDAY_CD)
			)"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.4
        ///
        /// 시간제상품공휴일정보 사용여부 컬럼 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v34 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_HLDYM_T ADD COLUMN USE_YN TEXT"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.5
        ///
        /// 원산지 정보 테이블 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v35 = new System.Collections.Generic.List<string>()
		{
			@"-- [ASP 신규] 원산지 정보
			 CREATE TABLE SCD_ORGPL_T(
				SHOP_CD			    TEXT        NOT NULL,       -- 매장코드
				ORG_PLACE_SEQ		TEXT	    NOT NULL,		-- 원산지 순번
				ORG_PLACE_KIND_CD	TEXT,    					-- 원산지표기타입
				PROD_NM			    TEXT,						-- 품목(TEXT)
				ORG_PLACE			TEXT,						-- 원산지(TEXT)
				ORG_PLACE_IMG_URL	TEXT,						-- 원산지이미지URL정보
				ORG_PLACE_IMG_NM	TEXT,						-- 원산지이미지파일명
				USE_YN			    TEXT,						-- 사용여부
				INS_DT			    TEXT,						-- 등록일시
				INS_ID			    TEXT,						-- 등록자
				UPD_DT			    TEXT,						-- 수정일시
				UPD_ID			    TEXT,						-- 수정자
				PRIMARY KEY(SHOP_CD, ORG_PLACE_SEQ)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(108, 'MU36', 'ORGPL_SEQ', 0, '원산지정보', NULL)"
		};

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.6
        ///
        /// 화면 표시 (INDEX_NO) 컬럼추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v36 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE CCD_ENVHD_T ADD COLUMN INDEX_NO INTEGER"
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.0.7
        ///
        /// 매장이벤트 정보 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v37 = new System.Collections.Generic.List<string>(){
			@"ALTER TABLE TBO_TBLET_T ADD COLUMN STORE_CLOSE_FG TEXT DEFAULT '1'"
		};

        /// <summary>
        /// Ver 3.1.0.8
        ///
        /// Date: 2019-04-10
        /// 주문 / 주문내역 PK 변경 예정으로 이전 기초 데이터 odhdr, oddtl, odset, odpay 세팅 작업
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v38 = new System.Collections.Generic.List<string>(){
            @"-- [AGENT 전용] 테이블오더 주문 내역
			  -- 임시테이블 생성
			CREATE TABLE TEMP_ODHDR_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				TOTAL_AMT       REAL		NOT NULL DEFAULT 0,     -- 총 주문금액(할인금액 포함)
				TOTAL_VAT		REAL        NOT NULL DEFAULT 0,		-- 총 부가세
				TOTAL_DC		REAL        NOT NULL DEFAULT 0,		-- 총 할인금액
				ORDER_STATUS	TEXT        NOT NULL,               -- 주문상태(1.주문 2.결제 3.완료)
				CANCEL_YN		TEXT        NOT NULL,               -- 주문취소여부(Y.취소 N.정상)
				PRINT_YN		TEXT        NULL	 DEFAULT 'Y',	-- 주방출력여부(Y.출력 N.미출력)
				USER_PRINT_YN	TEXT        NULL	 DEFAULT 'N',	-- 고객주문서출력여부(Y.출력 N.미출력)
				TOT_INWON		INTEGER		NOT NULL DEFAULT 0,		-- 고객수
				PREPAYMENT_YN   TEXT		NOT NULL DEFAULT 'N',	-- 선결제여부
				SHOP_CD         TEXT		NOT NULL,				-- 매장코드
				POS_NO			TEXT		NOT NULL,				-- 포스번호
				INS_DATE        TEXT		NOT NULL,				-- 등록일자(yyyyMMdd)
				INS_TIME		TEXT        NOT NULL,               -- 등록시간(HHmmss)
				UPD_DT			TEXT,									-- 수정일시(yyyyMMddHHmmss)
				CONFIRM_YN		TEXT		NOT NULL DEFAULT 'N',	-- 주문확인여부
				SALE_DATE		TEXT		NOT NULL DEFAULT ''		-- POS 영업일자
			)",

            @"-- 임시테이블에 데이터 복사
			Insert Into TEMP_ODHDR_T Select * From TBO_ODHDR_T",
            @"-- 원본테이블 삭제
			Drop Table TBO_ODHDR_T",

            @"-- [AGENT 전용] 테이블오더 주문 내역
			  -- 원본테이블 및 인덱스 재생성 (ORDER_SEQ 추가, PK적용)
			CREATE TABLE TBO_ODHDR_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ORDER_SEQ		INTEGER		NOT NULL DEFAULT 1,		-- 주문순번
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				TOTAL_AMT       REAL		NOT NULL DEFAULT 0,     -- 총 주문금액(할인금액 포함)
				TOTAL_VAT		REAL        NOT NULL DEFAULT 0,		-- 총 부가세
				TOTAL_DC		REAL        NOT NULL DEFAULT 0,		-- 총 할인금액
				ORDER_STATUS	TEXT        NOT NULL,               -- 주문상태(1.주문 2.결제 3.완료)
				CANCEL_YN		TEXT        NOT NULL,               -- 주문취소여부(Y.취소 N.정상)
				PRINT_YN		TEXT        NULL	 DEFAULT 'Y',	-- 주방출력여부(Y.출력 N.미출력)
				USER_PRINT_YN	TEXT        NULL	 DEFAULT 'N',	-- 고객주문서출력여부(Y.출력 N.미출력)
				TOT_INWON		INTEGER		NOT NULL DEFAULT 0,		-- 고객수
				PREPAYMENT_YN   TEXT		NOT NULL DEFAULT 'N',	-- 선결제여부
				SHOP_CD         TEXT		NOT NULL,				-- 매장코드
				POS_NO			TEXT		NOT NULL,				-- 포스번호
				INS_DATE        TEXT		NOT NULL,				-- 등록일자(yyyyMMdd)
				INS_TIME		TEXT        NOT NULL,               -- 등록시간(HHmmss)
				UPD_DT			TEXT,									-- 수정일시(yyyyMMddHHmmss)
				CONFIRM_YN		TEXT		NOT NULL DEFAULT 'N',	-- 주문확인여부
				SALE_DATE		TEXT		NOT NULL DEFAULT '',	-- POS 영업일자
				PRIMARY KEY(ORDER_NO, ORDER_SEQ)
			)",

            @"CREATE INDEX TBO_ODHDR_X1 ON TBO_ODHDR_T(SHOP_CD, INS_DATE)",
            @"CREATE INDEX TBO_ODHDR_X2 ON TBO_ODHDR_T(SHOP_CD, TBL_NO, INS_DATE)",

            @"-- 원본테이블에 임시테이블 백업데이터 복사
			Insert Into TBO_ODHDR_T (ORDER_NO,								
									 TBL_NO,
									 TOTAL_AMT,
									 TOTAL_VAT,
									 TOTAL_DC,
									 ORDER_STATUS,
									 CANCEL_YN,
									 PRINT_YN,
									 USER_PRINT_YN,
									 TOT_INWON,
									 PREPAYMENT_YN,
									 SHOP_CD,
									 POS_NO,
									 INS_DATE,
									 INS_TIME,
									 UPD_DT,
									 CONFIRM_YN,
									 SALE_DATE)
			Select * From TEMP_ODHDR_T",

            @"-- [AGENT 전용] 테이블오더 주문-상품 내역
			  -- 임시테이블 생성
			CREATE TABLE TEMP_ODDTL_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				ITEM_CD			TEXT        NOT NULL,               -- 아이템 코드
				ITEM_NM			TEXT        NULL,					-- 아이템 명
				ITEM_QTY		REAL        NOT NULL DEFAULT 0,		-- 아이템 수량
				ITEM_AMT		REAL        NOT NULL DEFAULT 0,		-- 아이템 금액
				ITEM_VAT		REAL        NOT NULL DEFAULT 0,		-- 아이템 부가세
				ITEM_DC			REAL        NOT NULL DEFAULT 0,		-- 아이템 할인금액
				ITEM_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				ITEM_GB			TEXT        NULL,					-- 상품구분(T.포장)
				ITEM_MSG		TEXT        NULL					-- 아이템 메시지
			)",

            @"-- 임시테이블에 데이터 복사
			Insert Into TEMP_ODDTL_T Select * From TBO_ODDTL_T",
            @"-- 원본테이블 삭제
			Drop Table TBO_ODDTL_T",

            @"-- [AGENT 전용] 테이블오더 주문-상품 내역
			  -- 원본테이블 재생성 (ORDER_SEQ 추가, PK적용)
			CREATE TABLE TBO_ODDTL_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ORDER_SEQ		INTEGER		NOT NULL DEFAULT 1,		-- 주문순번
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				ITEM_CD			TEXT        NOT NULL,               -- 아이템 코드
				ITEM_NM			TEXT        NULL,					-- 아이템 명
				ITEM_QTY		REAL        NOT NULL DEFAULT 0,		-- 아이템 수량
				ITEM_AMT		REAL        NOT NULL DEFAULT 0,		-- 아이템 금액
				ITEM_VAT		REAL        NOT NULL DEFAULT 0,		-- 아이템 부가세
				ITEM_DC			REAL        NOT NULL DEFAULT 0,		-- 아이템 할인금액
				ITEM_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				ITEM_GB			TEXT        NULL,					-- 상품구분(T.포장)
				ITEM_MSG		TEXT        NULL,					-- 아이템 메시지
				PRIMARY KEY(ORDER_NO, ORDER_SEQ, ITEM_SEQ)
			)",

            @"-- 원본테이블에 임시테이블 백업데이터 복사
			Insert Into TBO_ODDTL_T (ORDER_NO,								
									 ITEM_SEQ,
									 ITEM_CD,
									 ITEM_NM,
									 ITEM_QTY,
									 ITEM_AMT,
									 ITEM_VAT,
									 ITEM_DC,
									 ITEM_CANCEL_YN,
									 ITEM_GB,
									 ITEM_MSG)
			Select * From TEMP_ODDTL_T",

            @"-- [AGENT 전용] 테이블오더 주문-세트상품 내역
			  -- 임시테이블 생성
			CREATE TABLE TEMP_ODSET_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				SET_SEQ			INTEGER		NOT NULL,               -- 세트 순번(세트아이템 고유 순번)
				SET_ITEM_CD		TEXT        NOT NULL,               -- 세트상품코드
				SET_ITEM_NM		TEXT		NULL,                   -- 세트상품명
				SET_QTY         REAL		NOT NULL DEFAULT 0,		-- 수량
				SET_AMT			REAL		NOT NULL DEFAULT 0,		-- 금액
				SET_VAT			REAL		NOT NULL DEFAULT 0,		-- 부가세
				SET_TYPE        TEXT		NOT NULL DEFAULT '1'	-- 세트상품구분(0.속성 1.선택메뉴)
			)",

            @"-- 임시테이블에 데이터 복사
			Insert Into TEMP_ODSET_T Select * From TBO_ODSET_T",
            @"-- 원본테이블 삭제
			Drop Table TBO_ODSET_T",

            @"-- [AGENT 전용] 테이블오더 주문-세트상품 내역
			  -- 원본테이블 재생성 (ORDER_SEQ 추가, PK적용)
			CREATE TABLE TBO_ODSET_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ORDER_SEQ		INTEGER		NOT NULL DEFAULT 1,		-- 주문순번
				ITEM_SEQ		INTEGER		NOT NULL,               -- 아이템 순번(아이템정보 고유 순번)
				SET_SEQ			INTEGER		NOT NULL,               -- 세트 순번(세트아이템 고유 순번)
				SET_ITEM_CD		TEXT        NOT NULL,               -- 세트상품코드
				SET_ITEM_NM		TEXT		NULL,                   -- 세트상품명
				SET_QTY         REAL		NOT NULL DEFAULT 0,		-- 수량
				SET_AMT			REAL		NOT NULL DEFAULT 0,		-- 금액
				SET_VAT			REAL		NOT NULL DEFAULT 0,		-- 부가세
				SET_TYPE        TEXT		NOT NULL DEFAULT '1',	-- 세트상품구분(0.속성 1.선택메뉴)
				PRIMARY KEY(ORDER_NO, ORDER_SEQ, ITEM_SEQ, SET_SEQ)
			)",

            @"-- 원본테이블에 임시테이블 백업데이터 복사
			Insert Into TBO_ODSET_T (ORDER_NO,								
									 ITEM_SEQ,
									 SET_SEQ,
									 SET_ITEM_CD,
									 SET_ITEM_NM,
									 SET_QTY,
									 SET_AMT,
									 SET_VAT,
									 SET_TYPE)
			Select * From TEMP_ODSET_T",

            @"-- [AGENT 전용] 테이블오더 주문-결제 내역
			  -- 임시테이블 생성
			CREATE TABLE TEMP_ODPAY_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				PAY_SEQ			INTEGER		NOT NULL,               -- 순번(결제정보 고유 순번)
				PAY_KIND		TEXT        NOT NULL,               -- 결제 구분(1.현금 2.카드 4.상품권)
				PAY_AMT			REAL        NOT NULL DEFAULT 0,		-- 결제 금액
				PAY_VAT			REAL        NOT NULL DEFAULT 0,		-- 결제 부가세
				PAY_APV_NO		TEXT        NULL,					-- 승인번호
				PAY_APV_DATE    TEXT		NULL,                   -- 승인일자(yyyymmdd)
				PAY_CARD_NO		TEXT        NULL,					-- 카드번호
				PAY_UPD_DT      TEXT		NOT NULL,				-- 결제시간(yyyyMMddHHmmss)
				PAY_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				PAY_CARD_TYPE	TEXT        NULL,					-- 매입사명
				PAY_CARD_MONTH	TEXT		NULL,                   -- 할부개월(0.일시불 3.3개월...)
				PAY_TERM_ID		TEXT        NULL					-- 단말기번호
			)",

            @"-- 임시테이블에 데이터 복사
			Insert Into TEMP_ODPAY_T Select * From TBO_ODPAY_T",
            @"-- 원본테이블 삭제
			Drop Table TBO_ODPAY_T",

            @"-- [AGENT 전용] 테이블오더 주문-결제 내역
			  -- 원본테이블 재생성 (ORDER_SEQ 추가, PK적용)
			CREATE TABLE TBO_ODPAY_T(
				ORDER_NO		TEXT        NOT NULL,               -- 주문번호 (매출 고유 키 값)
				ORDER_SEQ		INTEGER		NOT NULL DEFAULT 1,		-- 주문순번
				PAY_SEQ			INTEGER		NOT NULL,               -- 순번(결제정보 고유 순번)
				PAY_KIND		TEXT        NOT NULL,               -- 결제 구분(1.현금 2.카드 4.상품권)
				PAY_AMT			REAL        NOT NULL DEFAULT 0,		-- 결제 금액
				PAY_VAT			REAL        NOT NULL DEFAULT 0,		-- 결제 부가세
				PAY_APV_NO		TEXT        NULL,					-- 승인번호
				PAY_APV_DATE    TEXT		NULL,                   -- 승인일자(yyyymmdd)
				PAY_CARD_NO		TEXT        NULL,					-- 카드번호
				PAY_UPD_DT      TEXT		NOT NULL,				-- 결제시간(yyyyMMddHHmmss)
				PAY_CANCEL_YN	TEXT        NOT NULL,               -- 취소여부(Y.취소 N.정상)
				PAY_CARD_TYPE	TEXT        NULL,					-- 매입사명
				PAY_CARD_MONTH	TEXT		NULL,                   -- 할부개월(0.일시불 3.3개월...)
				PAY_TERM_ID		TEXT        NULL,					-- 단말기번호
				PRIMARY KEY(ORDER_NO, ORDER_SEQ, PAY_SEQ)
			)",

            @"-- 원본테이블에 임시테이블 백업데이터 복사
			Insert Into TBO_ODPAY_T (ORDER_NO,								
									 PAY_SEQ,
									 PAY_KIND,
									 PAY_AMT,
									 PAY_VAT,
									 PAY_APV_NO,
									 PAY_APV_DATE,
									 PAY_CARD_NO,
									 PAY_UPD_DT,
									 PAY_CANCEL_YN,
									 PAY_CARD_TYPE,
									 PAY_CARD_MONTH,
									 PAY_TERM_ID)
			Select * From TEMP_ODPAY_T",

            @"-- [AGENT 전용] 테이블오더 현금결제 이력 관리
			  -- 임시테이블 생성
			CREATE TABLE TEMP_ODCSH_T(
				ORDER_NO		TEXT		NOT NULL,														-- 주문번호
				TBL_NO			TEXT        NOT NULL,														-- 테이블번호
				EXP_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받을금액
				GST_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받은금액
				RET_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 거스름돈
				PAY_CARD_NO		TEXT,																		-- 현금영수증 정보
				PAY_STATUS		TEXT		NOT NULL DEFAULT 'U',											-- 결제상태(Y:결제완료, N:결제취소, U:미정)
				TABLET_IP		TEXT		NOT NULL,														-- 태블릿 아이피
				SALE_DATE		TEXT,																		-- 영업일자(yyyyMMdd)
				INS_DT			TEXT		NOT NULL DEFAULT (datetime('now','localtime')),					-- 등록일시(yyyyMMddHHmmss)
				UPD_DT			TEXT
			)",

            @"-- 임시테이블에 데이터 복사
			Insert Into TEMP_ODCSH_T Select * From TBO_ODCSH_T",
            @"-- 원본테이블 삭제
			Drop Table TBO_ODCSH_T",

            @"-- [AGENT 전용] 테이블오더 현금결제 이력 관리
			  -- 원본테이블 재생성 (ORDER_SEQ 추가, PK적용)
			CREATE TABLE TBO_ODCSH_T(
				ORDER_NO		TEXT        NOT NULL,														-- 주문번호 (매출 고유 키 값)
				ORDER_SEQ		INTEGER		NOT NULL DEFAULT 1,												-- 주문순번
				TBL_NO			TEXT        NOT NULL,														-- 테이블번호
				EXP_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받을금액
				GST_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 받은금액
				RET_PAY_AMT		REAL        NOT NULL DEFAULT 0,												-- 거스름돈
				PAY_CARD_NO		TEXT,																		-- 현금영수증 정보
				PAY_STATUS		TEXT		NOT NULL DEFAULT 'U',											-- 결제상태(Y:결제완료, N:결제취소, U:미정)
				TABLET_IP		TEXT		NOT NULL,														-- 태블릿 아이피
				SALE_DATE		TEXT,																		-- 영업일자(yyyyMMdd)
				INS_DT			TEXT		NOT NULL DEFAULT (datetime('now','localtime')),					-- 등록일시(yyyyMMddHHmmss)
				UPD_DT			TEXT,																		-- 수정일시(yyyyMMddHHmmss)
				PRIMARY KEY(ORDER_NO, ORDER_SEQ)
			)",

            @"-- 원본테이블에 임시테이블 백업데이터 복사
			Insert Into TBO_ODCSH_T (ORDER_NO,								
									 TBL_NO,
									 EXP_PAY_AMT,
									 GST_PAY_AMT,
									 RET_PAY_AMT,
									 PAY_CARD_NO,
									 PAY_STATUS,
									 TABLET_IP,
									 SALE_DATE,
									 INS_DT,
									 UPD_DT)
			Select * From TEMP_ODCSH_T"
        };

        /// <summary>
        /// Runs after _v38 has recreated TBO_ODDTL_T and TBO_ODSET_T with ORDER_SEQ. It gives both
        /// detail tables the CONFIRM_YN flag that TBO_ODHDR_T got in _v12 and kept through its
        /// rebuild. TBO_TABLE_T also gains UPD_DT. SQLite accepts ADD COLUMN with NOT NULL only
        /// when a non-null default is given, so the 'N' default is required. Existing rows read 'N'
        /// and '' for the new columns.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v39 = new System.Collections.Generic.List<string>(){
            @"ALTER TABLE TBO_ODDTL_T ADD COLUMN CONFIRM_YN TEXT NOT NULL DEFAULT 'N'",
            @"ALTER TABLE TBO_ODSET_T ADD COLUMN CONFIRM_YN TEXT NOT NULL DEFAULT 'N'",
            @"ALTER TABLE TBO_TABLE_T ADD COLUMN UPD_DT TEXT DEFAULT ''"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.1.1
        ///
        /// Date: 2019-04-16
        /// 품절/숨김 처리 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v40 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE TBO_SOLDOUT_T ADD COLUMN HIDE_YN TEXT NOT NULL DEFAULT 'N'",
			@"ALTER TABLE SCD_PRODM_T ADD COLUMN HIDE_YN TEXT NOT NULL DEFAULT 'N'"
		};

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.1.2
        ///
        /// Date: 2019-04-18
        ///
        /// 이용권 관련 정보 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v41 = new System.Collections.Generic.List<string>()
        {
            @"-- [ASP 신규] 매장-이용권마스터
			CREATE TABLE SCD_TKHDR_T(
				SHOP_CD			        TEXT        NOT NULL,               -- 매장코드
				TK_CD			        TEXT		NOT NULL,               -- 이용권코드
				TK_PROD_CD		        TEXT,								    -- 이용권상품코드
				TK_TIME			        TEXT,								    -- 이용시간(분)
				CHK_GST_YN		        TEXT,								    -- 인원수확인여부
				OVER_TIME_FG	        TEXT,							        -- 시간초과구분 (0.판매종료, 1.추가요금계산)
				ADD_TIME_BASE	        TEXT,								    -- 추가시간과금기준(분)
				ADD_TIME_PROD_CD        TEXT,								    -- 추가요금상품코드
				USE_YN			        TEXT,								    -- 사용여부
				INS_DT			        TEXT,								    -- 등록일시
				INS_ID			        TEXT,								    -- 등록자ID
				UPD_DT			        TEXT,								    -- 수정일시
				UPD_ID			        TEXT,								    -- 수정자ID
				PRIMARY KEY(SHOP_CD, TK_CD)
			)",

            @"-- [ASP 신규] 매장-이용권상세
			CREATE TABLE SCD_TKDTL_T(
				SHOP_CD			        TEXT        NOT NULL,               -- 매장코드
				TK_CD			        TEXT		NOT NULL,               -- 이용권코드
				PROD_CD			        TEXT		NOT NULL,               -- 상품코드
				PROD_KIND_CD	        TEXT		NOT NULL,				-- 상품구분코드 (1.하위상품, 2.주문불가상품, 3.필수주문상품)
				INDEX_NO		        INTEGER,						        -- DISPLAY 순서
				USE_YN			        TEXT,								    -- 사용여부
				INS_DT			        TEXT,								    -- 등록일시
				INS_ID			        TEXT,								    -- 등록자ID
				UPD_DT			        TEXT,								    -- 수정일시
				UPD_ID			        TEXT,								    -- 수정자ID
				PRIMARY KEY(SHOP_CD, TK_CD, PROD_CD, PROD_KIND_CD)
			)",

            @"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(109, 'MU37', 'TKHDR_SEQ', 0, '이용권마스터', NULL)",
            @"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(110, 'MU38', 'TKDTL_SEQ', 0, '이용권상세', NULL)"
        };


        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.1.3
        ///
        /// Date: 2019-04-19
        ///
        /// 신용카드 서브밴사 정보 추가 / 항목별폰트관리 폰트컬러 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v42 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_SHOPS_T ADD COLUMN SUB_VAN_TERM_NO TEXT DEFAULT ''",
            @"ALTER TABLE SCD_FONTM_T ADD COLUMN FONT_COLOR TEXT DEFAULT ''"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.1.4
        ///
        /// Date: 2019-05-08
        ///
        /// 테마 관리 테이블 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v43 = new System.Collections.Generic.List<string>()
        {
            @"-- [AGENT 전용] 테이블오더 테마 관리 테이블
			CREATE TABLE TBO_THEMA_T(
				THEMA_CD		TEXT		NOT NULL,               -- 테마 코드
				THEMA_NM		TEXT,									-- 테마 이름
				THEMA_VAL		TEXT		NOT NULL,               -- 테마 설정값
				INS_DT			TEXT        NOT NULL,               -- 등록일시
				UPD_DT			TEXT,									-- 수정일시
				PRIMARY KEY(THEMA_CD)
			)"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.0
        ///
        /// Date: 2019-05-21
        /// 배경화면이미지변경 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v44 = new System.Collections.Generic.List<string>()
		{
			@"-- 고객태블릿 배경화면 이미지 변경
			CREATE TABLE SCD_BGIMG_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				IMG_FILE_URL	TEXT		NOT NULL,               -- 이미지 파일경로
				IMG_FILE_NAME	TEXT		NOT NULL,				-- 이미지 파일명
				USE_YN			TEXT,									-- 사용여부
				INS_DT			TEXT,									-- 등록일시
				INS_ID			TEXT,									-- 등록자ID
				UPD_DT			TEXT,									-- 수정일시
				UPD_ID			TEXT,									-- 수정자ID
				PRIMARY KEY(SHOP_CD)
			)",

			@"INSERT INTO RECV_SEQ_T (RECV_ID, REQT_ID, REQT_NM, LAST_SEQ, REQT_RM, UPD_DT) VALUES(111, 'MU40', 'BGIMG_SEQ', 0, '고객태블릿배경화면이미지변경', NULL)"
		};

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.1
        ///
        /// Date: 2019-05-24
        /// 로고이미지 설정 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v45 = new System.Collections.Generic.List<string>()
        {
            @"ALTER TABLE SCD_SHOPM_T ADD COLUMN LOGO_FILE_URL TEXT DEFAULT ''",
            @"ALTER TABLE SCD_SHOPM_T ADD COLUMN LOGO_FILE_NAME TEXT DEFAULT ''"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.2
        ///
        /// Date: 2019-07-02
        /// Desc :
        /// 공지사항 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v46 = new System.Collections.Generic.List<string>()
		{
			@"-- [AGENT 전용] 테이블오더 공지사항 설정
			CREATE TABLE TBO_NOTICE_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				USE_YN			TEXT		NOT NULL DEFAULT 'Y',	-- 사용여부
				OPTION			TEXT,									-- 안내 창 옵션
				DELAY_TIME		TEXT		DEFAULT 0,				-- 대기 시간
				INS_DT			TEXT,									-- 등록일시
				PRIMARY KEY(SHOP_CD)
			)",

			@"-- [AGENT 전용] 테이블오더 공지사항 메시지
			CREATE TABLE TBO_NOTICE_MSG_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				SEQ				INTEGER		NOT NULL,				-- 공지순번
				MSG				TEXT		NOT NULL,				-- 공지메시지
				INS_DT			TEXT,									-- 등록일시
				PRIMARY KEY(SHOP_CD, SEQ)
			)",

			@"-- [AGENT 전용] 테이블오더 공지사항 적용 테이블 정보
			CREATE TABLE TBO_NOTICE_TABLE_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				INS_DT			TEXT,									-- 등록일시
				PRIMARY KEY(SHOP_CD, TBL_NO)
			)"
		};

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.3
        ///
        /// Date: 2019-07-09
        /// Desc : 마감관리 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v47 = new System.Collections.Generic.List<string>()
        {
            @"-- [AGENT 전용] 테이블오더 마감관리 설정
			CREATE TABLE TBO_CLOSE_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TYPE_CD			TEXT        NOT NULL,               -- 마감타입
				ONOFF			TEXT		DEFAULT '',				-- 수동적용해제여부
				CLOSE_TYPE_CD	TEXT		DEFAULT '',				-- 사용 기능
				TOUCH_OPTION	TEXT		DEFAULT '',				-- 터치 옵션
				INS_DT			TEXT		NOT NULL,				-- 등록일시
				PRIMARY KEY(SHOP_CD, TYPE_CD)
			)",

			@"-- [AGENT 전용] 테이블오더 마감관리 설정
			CREATE TABLE TBO_CLOSE_DTL_T(
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TYPE_CD			TEXT        NOT NULL,               -- 마감타입
				WEEK			TEXT        NOT NULL,               -- 요일
				START_TIME		TEXT		DEFAULT '',				-- 시작 시간
				END_TIME		TEXT		DEFAULT '',				-- 종료 시간
				SHOW_TIME		TEXT		DEFAULT '',				-- 화면 안내 시각
				INS_DT			TEXT		NOT NULL,				-- 등록일시
				PRIMARY KEY(SHOP_CD, TYPE_CD, WEEK)
			)"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.4
        ///
        /// Date: 2019-08-30
        /// Desc :
        /// 예약석 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v48 = new System.Collections.Generic.List<string>()
        {
            @"-- [AGENT 전용] 테이블오더 예약석 관리 설정
			CREATE TABLE TBO_RESERV_T(
				RSV_PK			TEXT		NOT NULL,				-- 예약석 PK				
				SHOP_CD			TEXT        NOT NULL,               -- 매장코드
				TBL_NO			TEXT        NOT NULL,               -- 테이블번호
				TBL_NM			TEXT		DEFAULT '',				-- 테이블명
				RSV_TM			TEXT		DEFAULT '',				-- 예약일시
				CUS_NM			TEXT		DEFAULT '',				-- 예약자명
				SCR_TM			TEXT		DEFAULT '',				-- 화면안내시간
				RSV_OP			TEXT		DEFAULT '',				-- 예약정보
				EAB_FG			TEXT		DEFAULT '',				-- 사용옵션
				INS_DT			TEXT		NOT NULL,				-- 등록일시
				PRIMARY KEY(RSV_PK)
			)"
        };

        /*******************************************************************************************************/
        /// <summary>
        /// Ver 3.1.2.5
        ///
        /// Date: 2019-09-24
        /// Desc :
        /// 재고관리 기능 추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v49 = new System.Collections.Generic.List<string>()
        {
            @"-- [AGENT 전용] 테이블오더 예약석 관리 설정
			CREATE TABLE TBO_STOCK_T(
				ENV_SET_CD		TEXT		NOT NULL,				-- 환경설정코드
				ENV_SET_VAL		TEXT,									-- 환경설정값
				INS_DT			TEXT,									-- 등록일시
				PRIMARY KEY(ENV_SET_CD)
			)",
            @"INSERT INTO TBO_STOCK_T(ENV_SET_CD, ENV_SET_VAL) VALUES('INIT_TYPE', '0')",
            @"INSERT INTO TBO_STOCK_T(ENV_SET_CD, ENV_SET_VAL) VALUES('RESET_TIME', '9999')",
            @"INSERT INTO TBO_STOCK_T(ENV_SET_CD, ENV_SET_VAL) VALUES('CUR_QTY_DISP_YN', 'N')",
            @"ALTER TABLE SCD_PRODM_T ADD COLUMN STOCK_INIT_QTY INTEGER DEFAULT 0",
            @"ALTER TABLE SCD_PRODM_T ADD COLUMN STOCK_CUR_QTY  INTEGER DEFAULT 0"        
        };

        /*******************************************************************************************************/

        /// <summary>
        /// Ver 3.1.3.0
        ///
        /// 상품 재고관리여부 컬럼추가
        /// </summary>
        private readonly System.Collections.Generic.List<string> _v50 = new System.Collections.Generic.List<string>()
		{
			@"ALTER TABLE SCD_PRODM_T ADD COLUMN PLUS_STOCK_MGR_YN STRING DEFAULT 'N'"
		};

        /*******************************************************************************************************/
    }
}

/*
 * Runs a TCP server for tablet clients: it reads each UTF-8 JSON request, picks a handler by its
 * WORK_CD and sends the JSON reply back to the same client. Requests whose code is not handled
 * locally are forwarded through the POS controller. Order replies from the POS are then reworked
 * by POS type: duplicate-order errors become success, stock quantities are updated for
 * stock-managed products, and OKPOS replies gain totals and an order status. Order requests that
 * pass without error or duplicate are saved, and a successful save of an E0000 reply is announced
 * to tablets and, depending on shop settings, in a new-order popup. The order, refresh and cash
 * paths share the N920 tablet alarm and clear a product cache under one lock.
 */
using Nice.Com;
using Nice.Com.Net;
using GartaZa.data.model.FromTablet;
using GartaZa.data.model.ToTablet;
using GartaZa.form;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using System.Threading;

namespace GartaZa
{
    public partial class AgentDataController : ServerController
    {
        /// <summary>
        /// Supplied by the constructor and may be null; each use in this file checks it with ?. or
        /// a null test before calling SendToTablet or GetTabletStatusList.
        /// </summary>
        private readonly AgentController _agentController;
        /// <summary>
        /// Injected POS link used to forward unhandled work codes and to ask for the sale date;
        /// while it is null, OnReceive answers EN999 to every request that reaches its check after
        /// dispatch.
        /// </summary>
        private readonly PosController _posController;
        /// <summary>
        /// Created by the constructor itself, unlike the two injected controllers.
        /// </summary>
        private readonly RobotController _robotController;
        private Timer _timerCheckProc;
        private Timer _timerRobotSvc;
        /// <summary>
        /// Counts the N920 master-modify alarms sent by the repeating timer;
        /// SendToTabletMasterModify disposes the timer and resets the count once it reaches 5. As a
        /// field, it is one count shared by every timer that RefreshProduct starts.
        /// </summary>
        private int _sendTimes;
        /// <summary>
        /// Returned by GetIsRobotServiceRunning and starts out false.
        /// </summary>
        private bool _isRobotServiceRunning;
        /// <summary>
        /// Guards _prodTotalDic: RefreshProduct, OrderAlarm and PaidByCashAlarm each clear the
        /// cache only while holding this lock.
        /// </summary>
        private readonly object _prodSyncObj = new object();
        private readonly object _posSyncObj = new object();
        private readonly object _robotSyncObj = new object();
        private readonly object _tableClearObj = new object();
        private readonly object _prodChangeObj = new object();
        private static readonly object g_prodSyncObj = new object();   // 상품정보(N190) 생성 동기화
        private static readonly object _tabletInfoObj = new object();  // 태블릿 등록(N900) 동기화 (static CreateTabletInfo)
        private Dictionary<string, TableClearInfo> _dicTableClearInfo = new Dictionary<string, TableClearInfo>();
        /// <summary>
        /// Product data cache keyed by string; the code here only empties it, under _prodSyncObj,
        /// when products, stock, orders or cash payments change.
        /// </summary>
        private readonly Dictionary<string, JObject> _prodTotalDic = new Dictionary<string, JObject>();
        /// <summary>
        /// Each popup form is created once with the controller and reused; closing it raises
        /// FormCloseEvent with a uuid, which the constructor routes to a handler.
        /// </summary>
        private FrmCallNotification _frmCallNotification = new FrmCallNotification();
        private FrmCashCallNotification _frmCashCallNotification = new FrmCashCallNotification();
        private AlertFormManager _alertFormManager = new AlertFormManager();
        private FrmNewOrderAlarm _frmNewOrderAlarm = new FrmNewOrderAlarm();
        private List<TimeSaleProdInfo> _timeSaleProdInfos = new List<TimeSaleProdInfo>();
        private List<nTimer> _timerTimeSale = new List<nTimer>();
        private List<nStockTimer> _timerStock = new List<nStockTimer>();
        private string _tickTimes = "0000";
        private int cashOrderSeq = 1;

        /// <summary>
        /// Opens the server on the port parsed from AppConfig.Network.AgentDataPort, keeps the two
        /// injected controllers and wires the close event of each popup form.
        /// </summary>
        public AgentDataController(AgentController agentController, PosController posController)
            : base(Util.ToInt(AppConfig.Network.AgentDataPort))
        {
            // 생성자
            _agentController = agentController;
            _posController = posController;
            // Each handler only forwards the uuid of the closed form: call alerts go to
            // SendToMasterTabletConfirmEventMethod, cash alerts to
            // SendToMasterTabletCashConfirmEventMethod and new-order alarms to
            // FrmNewOrderAlarmCloseEventMethod.
            _frmCallNotification.FormCloseEvent += delegate (string uuid)
            {
                SendToMasterTabletConfirmEventMethod(uuid);
            };
            _frmCashCallNotification.FormCloseEvent += delegate (string uuid)
            {
                SendToMasterTabletCashConfirmEventMethod(uuid);
            };
            _frmNewOrderAlarm.FormCloseEvent += delegate (string uuid)
            {
                FrmNewOrderAlarmCloseEventMethod(uuid);
            };
            // The robot controller is built here, while the agent and POS controllers come from
            // the caller.
            _robotController = new RobotController();
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the controller and only raises isExit on the
        /// three popup forms it created; the alert form manager and the timers are not touched.
        /// </summary>
        ~AgentDataController()
        {
            _frmCallNotification.isExit = true;
            _frmCashCallNotification.isExit = true;
            _frmNewOrderAlarm.isExit = true;
        }

        /// <summary>
        /// Used as the log tag for every LogManager write in this class.
        /// </summary>
        protected override string Tag
        {
            get
            {
                return "AgentDataController";
            }
        }

        protected override CommProtocol Protocol
        {
            get
            {
                return CommProtocol.TCP;
            }
        }

        /// <summary>
        /// Incoming and outgoing text is handled as UTF-8, which is the JSON that OnReceive parses
        /// and builds.
        /// </summary>
        protected override Encoding Encoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }

        protected override string Path
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Builds a new TcpPacket each time the base class reads the property, so no packet object
        /// is shared between reads.
        /// </summary>
        protected override INcSockPacket TcpPacket
        {
            get
            {
                return new TcpPacket();
            }
        }

        /// <summary>
        /// The accept, dispose and error callbacks do nothing; errors raised while a request is
        /// handled are logged by the catch in OnReceive instead.
        /// </summary>
        protected override void OnAccept(string clientID)
        {
        }

        protected override void OnDispose(string clientID)
        {
        }

        protected override void OnError(string clientID, string errMsg)
        {
        }

        protected override void OnErrorListener(string errMsg)
        {
        }

        /// <summary>
        /// Handles one request: it dispatches on WORK_CD, may forward the request to the POS,
        /// reworks order replies, saves successful orders, sends the reply to clientID and logs it.
        /// The string "NULL" is returned with nothing sent when the client is removed: on N930 with
        /// no agent controller, on a failed POS call for an order, or on NO_RESPONSE from OKPOS.
        /// Otherwise the reply text is returned.
        /// </summary>
        protected override string OnReceive(string clientID, string data)
        {
            // data is passed by ref to SetOrder and may come back rewritten, so the request text
            // as received is kept here; UUID and TBL_NM for the new-order alarm are read from it.
            string rxData = data;
            string log = "클라이언트 요청 수신: " + clientID + ": " + data; //아이콘터치로 수신로그 발생 상황 회피
            string workCD = DataProvider.GetValue(data, "WORK_CD");
            // N400 app-log uploads are not written to the receive log.
            if (!"N400".Contains(workCD))
            {
                LogManager.Instance.Write(log, LogOption.File, Tag);
            }
            // Flags read after the switch: isStateError blocks POS forwarding and order saving,
            // and isPos sends the request to the POS. isClientClose can only become true inside
            // SetOrder and turns on order post-processing and saving. isSndAllLog chooses between
            // logging the full reply and logging only the work code, and IsDupCheck skips saving
            // an order the POS reported as a duplicate.
            bool isStateError = false;
            bool isPos = false;
            bool isClientClose = false;
            bool isSndAllLog = true;
            bool IsDupCheck = false;
            string errMsg = "";
            string rspData = "";
            // A one-element array, so that SetOrder can fill slot 0 by ref and SaveOrderData can
            // read it later.
            string[] strDs = { "" };
            try
            {
                // Each case builds rspData locally and may clear isSndAllLog; only the default
                // case marks the request for the POS.
                switch (workCD)
                {
                    case "4000":
                        isSndAllLog = false; // 테이블리스트 조회
                        rspData = GetTableList().ToString();
                        break;
                    case "N550":
                        isSndAllLog = false; // 테이블 세트 조회 
                        rspData = GetTableSetInfo(data);
                        break;
                    case "N190":
                        // N190 decides for itself, through the ref flag, whether its reply is
                        // logged in full.
                        rspData = CreateProdTotalData(data, ref isSndAllLog).ToString();   // 상품정보, 사용자옵션, 최근주문내역, 카테고리, 서브카테고리 리스트 조회
                        break;
                    case "N500":
                        isSndAllLog = false;                    // 주문번호 Row 생성 - 개체생성으로 다수요청 발생 - 로그기록에서 제외
                        rspData = CreateOrderNo(data).ToString();  // 주문번호를 최초 진입 패드 로그에 기록하기 위해, 한번 요청에서 주문번호 Row 만 사전에 생성해 둠.
                        break;
                    case "N000":
                        rspData = GetEnvironment().ToString();     // 단말기 환경정보 조회
                        break;
                    // SetOrder gets data, strDs[0] and the flags by ref. It can mark the request
                    // for the POS and rewrite data, and the rewritten data is what is later
                    // forwarded and saved.
                    case "6010":                                // 주문
                    case "8020":                                // 상품변경 - 순서중요: 상단 경우에는 POS 를 통해 오류 여부를 확인한 후 DB 저장
                        rspData = SetOrder(workCD, ref data, ref strDs[0], ref isPos, ref isClientClose, ref isStateError);
                        break;
                    case "N900":
                        isSndAllLog = false;                   // CreateTablet Device 정보 - 최초 등록, 짧은 주기 재요청 발생, - 로그기록에서 제외
                        rspData = CreateTabletInfo(data).ToString(); // 디바이스 번호 채번 후 리턴
                        break;
                    case "N910":
                        isSndAllLog = false;                            // Tablet Device 로그인 - 짧은 주기 재요청 발생, - 로그기록에서 제외
                        rspData = CheckTabletLogin(data).ToString(); // 등록된 디바이스 인지 확인
                        break;
                    case "N600":
                        isSndAllLog = false;                                 // ASP Login 정보 - 최초 등록, 짧은 주기 재요청 발생, - 로그 기록 제외
                        rspData = CreateASPLoginInfo(data).ToString();       // ASP 아이디 존재 여부 판단, 사용자 중복된 경우 단말 정보 삭제
                        break;
                    case "N170":
                        isSndAllLog = false;
                        rspData = SetMultLang(data).ToString();//다국어 설정
                        break;
                    case "N300":
                        isSndAllLog = false;
                        rspData = SetCallSvc(data).ToString(); //다국어 설정  - json 파싱 형태로 언어종류 및 제목 메시지명칭
                        break;
                    case "N310":
                        rspData = ReqCallSvc(data).ToString(); //호출 서비스 요청
                        break;
                    case "N330":
                        rspData = ReqCallSvcConfirm(data).ToString(); //호출 서비스 요청 매장 태블릿(_masterTablet)에서 보낸 확인 메시지 수신
                        break;
                    case "N630":
                        rspData = ReqNewOrderFormClose(data).ToString();//신규알림팝업창 종료명령 수신
                        break;
                    case "N210":
                        isSndAllLog = false;
                        rspData = GetCallMsgList(data); //호출서비스 메시지 리스트 조회
                        break;
                    case "N220":
                        rspData = ReqCallMsgToTablet(data); //호출서비스 메시지 수신, 테이블 단말에게 전송
                        break;
                    case "N200":
                        rspData = ChangeProdInfo(data).ToString();   // 상품 변경시 
                        break;
                    case "N510":
                        isSndAllLog = false;
                        rspData = GetOrderList(data).ToString(); // 주문 이력 조회
                        break;
                    case "N930":
                        isSndAllLog = false;
                        // Without an agent controller the tablet status cannot be built, so the
                        // client is dropped and "NULL" is returned with no reply sent.
                        if (_agentController != null)
                        {
                            rspData = _agentController.GetTabletStatusList();                    // 태블릿 연결상태 조회
                        }
                        else
                        {
                            RemoveClient(clientID);
                            return "NULL";
                        }
                        break;
                    case "N650":
                        rspData = SetThemaInfo(data).ToString(); //메뉴판 테마    
                        break;
                    case "N960":
                        rspData = SetTabletInfo(data).ToString(); // 테이블 번호 및 팩번호 변경
                        break;
                    case "N970":
                        isSndAllLog = false;
                        rspData = GetTabletInfo(data).ToString(); // 선택한 테이블 번호 및 팩번호 조회
                        break;
                    case "N250":
                        isSndAllLog = true;
                        rspData = GetAdvInfoList().ToString(); //광고 리스트 
                        break;
                    case "N400":
                        isSndAllLog = false;  //▷ AP 로그파일 생성 : 로그 지정 전송 시 파일에 기록
                        // The app-log body is deserialized into SaveAppLog_Req, and a missing
                        // RESPONSE is replaced by an empty JObject before saving. A body that
                        // deserializes to null leaves rspData empty.
                        var ac = JsonConvert.DeserializeObject<SaveAppLog_Req>(data);
                        if (ac != null)
                        {
                            if (ac.RESPONSE == null)
                            {
                                ac.RESPONSE = new JObject();
                            }

                            rspData = SaveAppLog(ac).ToString();
                        }
                        break;
                    case "8060":
                        isSndAllLog = false;
                        rspData = GetOrderListByTable(data).ToString(); // 재주문 화면에서 테이블 별 주문 이력 조회 (자신의 테이블 주문이력만)
                        break;
                    case "1100":
                        rspData = GetPosSaleDate().ToString(); // 영업일자 조회
                        break;
                    case "N520":
                        rspData = SetOrderConfirm(data).ToString();  // 주문 승인
                        break;
                    // The three robot work codes share one handler that queues the request.
                    case "R100":
                    case "R200":
                    case "R300":
                        rspData = EnqueueSVCMD(data).ToString();       // Robot Control Related
                        break;
                    case "N340":
                        rspData = ReqPayByCash(data).ToString(); // (태블릿 Method 명 : CallCashPay) 현금 결제 요청 (수신,응답)
                        break;
                    case "N380":
                        rspData = ReqPayByCashConfirm(data).ToString(); // 현금 결제 요청 승인 (수신,응답)
                        break;
                    case "N540":
                        rspData = GetOrdCashList(data).ToString(); //결제 요청 조회
                        break;
                    case "N360":
                        rspData = SetResultOfPayByCash(data).ToString(); //요청된 현금 결제 응답 (POS → Agent → Tablet)
                        break;
                    case "N410":
                        rspData = SendResultOfPayByCash(data).ToString(); //요청된 현금 결제 응답 확인 (Tablet → Agent)
                        break;
                    case "N390": //(공통) 기다려 주세요 표시 시간
                        rspData = GetTimePaymentInfo(data).ToString();
                        break;
                    case "N700":
                        {
                            // Google Sheet 접근을 위한 폴더 ID 전달
                            rspData = SendGoogleFolderID(data).ToString();
                            break;
                        }

                    case "N560":
                        {
                            // 태블릿 폰트 조회
                            rspData = GetFontList().ToString();
                            break;
                        }

                    case "N951":
                        {
                            // 테이블링 출력 데이터 수신
                            isPos = false;
                            // No reply is built for this code, so an empty string is sent back.
                            break;
                        }

                    case "N570":
                        {
                            // 원산지 정보 조회
                            rspData = SendOrgPlaceInfo(data).ToString();
                            break;
                        }

                    case "N580":
                        {
                            // 상품별 추가옵션 사용여부 조회
                            rspData = GetTicketProdInfo().ToString();
                            break;
                        }

                    case "N620":
                        {
                            rspData = GetBGImage().ToString();
                            break;
                        }

                    case "N610":
                        {
                            rspData = GetLogoInfo().ToString();
                            break;
                        }

                    case "N660":
                        {
                            // 공지 등록/변경
                            rspData = SetNoticeInfo(data).ToString();
                            break;
                        }

                    case "N590":
                        {
                            // 태블릿 공지 조회
                            rspData = GetNoticeInfo().ToString();
                            break;
                        }

                    case "N670":
                        {
                            // 예약 등록/변경
                            rspData = SetReservInfo(data).ToString();
                            break;
                        }

                    case "N680":
                        {
                            // 태블릿 예약 조회
                            rspData = GetReservInfo().ToString();
                            break;
                        }

                    case "N690":
                        {
                            // 매장마감 등록/변경
                            rspData = SetClosingInfo(data).ToString();
                            break;
                        }

                    case "N710":
                        {
                            // 태블릿 매장마감 조회
                            rspData = GetClosingInfo().ToString();
                            break;
                        }

                    case "N720":
                        {
                            // 재고관리 환경설정 조회
                            rspData = GetStockEnvInfo().ToString();
                            break;
                        }

                    case "N730":
                        {
                            // 재고관리 설정 변경
                            rspData = SetStockEnvInfo(data).ToString();
                            break;
                        }

                    case "N740":
                        {
                            // 재고수량 초기화
                            rspData = InitStockCurQty().ToString();
                            break;
                        }

                    default:
                        {
                            // 그 외 요청은 POS 로 전달
                            isPos = true;

                            break;
                        }
                }

                // This check runs after every case, so while the POS controller is null even
                // locally handled requests are answered with EN999, and isStateError then stops
                // forwarding and saving.
                if (_posController is null)
                {
                    rspData = new JObject()
                    {
                        {"VERSION", "0010"},
                        {"WORK_CD", "    "},
                        {"ERROR_CD", "EN999"},
                        {"ERROR_MSG", "Pos controller is null"}
                    }.ToString();
                    isStateError = true;
                }

                if (!isStateError && isPos)                                                // 태블릿에서 수신한 파라미터가 POS 수신 대상인지 판단.
                {
                    var jsonObj = new JObject();
                    // Request sends the possibly rewritten data and puts the POS reply into
                    // rspData, so from here on rspData holds POS output rather than any local
                    // answer.
                    if (_posController.Request("", data, out rspData, out errMsg) == false)    // POS 전송 오류
                    {
                        if (isClientClose)                                                 // 테이블 해제 요청인 경우, 오류 발생하여도 해제하도록 처리
                        {
                            RemoveClient(clientID);
                            return "NULL";
                        }

                        jsonObj.Add("VERSION", "0010");
                        jsonObj.Add("WORK_CD", "    ");
                        jsonObj.Add("ERROR_CD", "EN202");
                        jsonObj.Add("ERROR_MSG", errMsg);

                        rspData = jsonObj.ToString();

                        isStateError = true;  // POS 수신 오류가 발생했으니 채널링 후 클라이언트에 리턴 메세지 전송하도록 하는 코드
                    }
                    else
                    {
                        // Post-processing depends on the configured POS type; for any other type
                        // the POS reply passes through unchanged.
                        switch (AppConfig.GetPosType())
                        {
                            case PosType.META:
                                {
                                    // META replies are parsed once here to read their WORK_CD and
                                    // ERROR_CD.
                                    JObject metaRes = Util.JsonParse(rspData);
                                    string resWorkCd = Util.ToString(metaRes["WORK_CD"]);
                                    string resErrorCd = Util.ToString(metaRes["ERROR_CD"]);

                                    // A duplicate answer to an order (E0011 with reply code 6011)
                                    // or to a product change (E0023 with 8021) is turned into
                                    // success, and IsDupCheck keeps it from being saved again
                                    // below.
                                    if (("E0011".Equals(resErrorCd) && "6011".Equals(resWorkCd)) || ("E0023".Equals(resErrorCd) && "8021".Equals(resWorkCd)))
                                    {
                                        metaRes["ERROR_CD"] = "E0000";
                                        metaRes["ERROR_MSG"] = string.Empty;
                                        IsDupCheck = true;
                                        rspData = metaRes.ToString();
                                    }

                                    // 재고관리 기능 환경설정 확인
                                    if ("E0000, E0011, E0023".Contains(resErrorCd) && AppConfig.ShopEnv.UseStockMgr == "1")
                                    {
                                        // The stock list is read fresh for each successful reply.
                                        // It holds the products marked PLUS_STOCK_MGR_YN 'Y' whose
                                        // product row and joined SCD_TOKEY_T row are both in use,
                                        // and HasProdCd checks membership against it.
                                        var query = @"SELECT A.PROD_CD, A.PLUS_STOCK_MGR_YN, A.STOCK_INIT_QTY, A.STOCK_CUR_QTY
                                                                        FROM SCD_PRODM_T A LEFT OUTER JOIN SCD_TOKEY_T B ON A.PROD_CD = B.PROD_CD
                                                                        WHERE A.PLUS_STOCK_MGR_YN = 'Y' AND A.USE_YN='Y' AND B.USE_YN='Y'";
                                        // rspData is parsed again because the duplicate rewrite
                                        // above may have replaced it; stock is updated only when
                                        // the reply now reads E0000.
                                        metaRes = Util.JsonParse(rspData);
                                        if (Util.ToString(metaRes["ERROR_CD"]) == "E0000")
                                        {
                                            // The request body type depends on the reply code: a
                                            // 6011 reply reads it as MetaPreOrderInfo_Req, and an
                                            // 8021 reply reads it as MetaOrderInfo_Req.
                                            if ("6011".Equals(resWorkCd))
                                            {
                                                var preOrderInfo = JsonConvert.DeserializeObject<MetaPreOrderInfo_Req>(data);
                                                if (DbManager.Instance.GetDataTable(out var dt, out string errMessage, "", "", query) == false)
                                                {
                                                    // 로그 처리만 수행
                                                    LogManager.Instance.Write(errMessage, LogOption.File, LogLevel.Error, Tag);
                                                }

                                                // 주문성공 시 재고관리 여부 확인 후, 현재 수량을 주문수량까지 차감
                                                preOrderInfo.ITEM_INFO.ForEach(x =>
                                                {
                                                    // Returning from the lambda only skips this item. A
                                                    // listed item passes its ITEM_CD and ITEM_QTY to the
                                                    // update, and a failed update is logged while the
                                                    // loop moves on to the next item.
                                                    if (!HasProdCd(dt, x.ITEM_CD))
                                                    {
                                                        return;
                                                    }

                                                    if (DbManager.Instance.UpdateOrederedStockCurQty(x.ITEM_CD, x.ITEM_QTY, out string dbErrMessage) == false)
                                                    {
                                                        LogManager.Instance.Write(x.ITEM_CD + " 현재 재고수량 차감 실패 : " + dbErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                    }

                                                    // 세트상품이면 세트상품 하위 상품의 수량만큼 추가 업데이트
                                                    if (x.SETITEM_CNT > 0)
                                                    {
                                                        // Set components are checked against the same stock
                                                        // list by PROD_I_CD and updated with their own QTY,
                                                        // whatever the result of the parent item's update.
                                                        x.SETITEM_INFO.ForEach(s =>
                                                        {
                                                            if (!HasProdCd(dt, s.PROD_I_CD))
                                                            {
                                                                return;
                                                            }

                                                            if (DbManager.Instance.UpdateOrederedStockCurQty(s.PROD_I_CD, s.QTY, out string setErrMessage) == false)
                                                            {
                                                                LogManager.Instance.Write(s.PROD_I_CD + " 현재 재고수량 차감 실패 : " + setErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                            }
                                                        });
                                                    }
                                                });
                                            }
                                            else if ("8021".Equals(resWorkCd))
                                            {
                                                // The same per-item and per-component steps as the
                                                // 6011 branch, with the request read as
                                                // MetaOrderInfo_Req.
                                                var orderInfo = JsonConvert.DeserializeObject<MetaOrderInfo_Req>(data);
                                                if (DbManager.Instance.GetDataTable(out var dt, out string errMessage, "", "", query) == false)
                                                {
                                                    // 로그 처리만 수행
                                                    LogManager.Instance.Write(errMessage, LogOption.File, LogLevel.Error, Tag);
                                                }

                                                // 주문성공 시 재고관리 여부 확인 후, 현재 수량을 주문수량까지 차감
                                                orderInfo.ITEM_INFO.ForEach(x =>
                                                {
                                                    if (!HasProdCd(dt, x.ITEM_CD))
                                                    {
                                                        return;
                                                    }

                                                    if (DbManager.Instance.UpdateOrederedStockCurQty(x.ITEM_CD, x.ITEM_QTY, out string dbErrMessage) == false)
                                                    {
                                                        LogManager.Instance.Write(x.ITEM_CD + " 현재 재고수량 차감 실패 : " + dbErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                    }

                                                    // 세트상품이면 세트상품 하위 상품의 수량만큼 추가 업데이트
                                                    if (x.SETITEM_CNT > 0)
                                                    {
                                                        x.SETITEM_INFO.ForEach(s =>
                                                        {
                                                            if (!HasProdCd(dt, s.PROD_I_CD))
                                                            {
                                                                return;
                                                            }

                                                            if (DbManager.Instance.UpdateOrederedStockCurQty(s.PROD_I_CD, s.QTY, out string setErrMessage) == false)
                                                            {
                                                                LogManager.Instance.Write(s.PROD_I_CD + " 현재 재고수량 차감 실패 : " + setErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                            }
                                                        });
                                                    }
                                                });
                                            }

                                            // 재고관리 DB갱신
                                            RefreshProduct();
                                        }
                                    }
                                    break;
                                }

                            // OKPOS replies are only reworked for order requests (isClientClose);
                            // other forwarded requests return the POS reply as received.
                            case PosType.OKPOS:
                                {
                                    if (isClientClose)
                                    {
                                        JObject jObject = Util.JsonParse(rspData);
                                        if (jObject != null)
                                        {
                                            string text = Util.ToString(jObject["ERROR_CD"]);
                                            if (text.Equals("E0000"))
                                            {
                                                string key = "1";
                                                JObject jObject2 = Util.JsonParse(data);
                                                // The request must carry an ITEM_INFO array. Each
                                                // entry adds its amount, VAT and discount to three
                                                // running sums; for example, two items with ITEM_AMT
                                                // 5000 and 3000 give TOTAL_AMT "8000".
                                                var jTokens = jObject2["ITEM_INFO"].ToArray();
                                                int num = 0;
                                                int num2 = 0;
                                                int num3 = 0;
                                                for (int i = 0; i < jTokens.Length; i++)
                                                {
                                                    JToken jToken = jTokens[i];
                                                    num += Util.ToInt(jToken["ITEM_AMT"]);
                                                    num2 += Util.ToInt(jToken["ITEM_VAT"]);
                                                    num3 += Util.ToInt(jToken["ITEM_DC"]);
                                                }

                                                jObject["TOTAL_AMT"] = num.ToString();
                                                jObject["TOTAL_VAT"] = num2.ToString();
                                                jObject["TOTAL_DC"] = num3.ToString();

                                                // ORDER_STATUS is "1" for 8020 and for any other
                                                // work code. A 6010 order gives "3" when the table
                                                // is kept and "2" when it is not.
                                                string u = jObject2["WORK_CD"].ToString();
                                                if (u.Equals("8020"))
                                                {
                                                    key = "1";
                                                }
                                                else if (u.Equals("6010"))
                                                {
                                                    if (AppConfig.GetIsKeepTable())
                                                    {
                                                        key = "3";
                                                    }
                                                    else
                                                    {
                                                        key = "2";
                                                    }
                                                }
                                                jObject["ORDER_STATUS"] = key;

                                                string code = Util.ToString(Util.JsonParse(rspData)["WORK_CD"]);

                                                // A table-clear timer starts only for a new order
                                                // (6010 answered with 6011) in a shop that does not
                                                // keep tables. The timer gets the raw POS reply
                                                // text, not the reworked jObject.
                                                if (u.Equals("6010") && code.Trim() == "6011" && AppConfig.GetIsKeepTable() == false)
                                                {
                                                    CreateTimerTableClear(rspData);
                                                }

                                                // 재고관리 기능 환경설정 확인
                                                if (AppConfig.ShopEnv.UseStockMgr == "1")
                                                {
                                                    // Here the request body is read as
                                                    // MetaOrderInfo_Res, and the stock list is queried
                                                    // the same way as in the META branch.
                                                    var orderInfo = JsonConvert.DeserializeObject<MetaOrderInfo_Res>(data);

                                                    // 재고관리 메모리 DB의 정보 존재 여부 판단
                                                    var query = @"SELECT A.PROD_CD, A.PLUS_STOCK_MGR_YN, A.STOCK_INIT_QTY, A.STOCK_CUR_QTY
                                                                        FROM SCD_PRODM_T A LEFT OUTER JOIN SCD_TOKEY_T B ON A.PROD_CD = B.PROD_CD
                                                                        WHERE A.PLUS_STOCK_MGR_YN = 'Y' AND A.USE_YN='Y' AND B.USE_YN='Y'";
                                                    if (DbManager.Instance.GetDataTable(out var dt, out string errMessage, "", "", query) == false)
                                                    {
                                                        // 로그 처리만 수행
                                                        LogManager.Instance.Write(errMessage, LogOption.File, LogLevel.Error, Tag);
                                                    }

                                                    // 주문성공 시 재고관리 여부 확인 후, 현재 수량을 주문수량까지 차감
                                                    orderInfo.ITEM_INFO.ForEach(x =>
                                                    {
                                                        if (!HasProdCd(dt, x.ITEM_CD))
                                                        {
                                                            return;
                                                        }

                                                        if (DbManager.Instance.UpdateOrederedStockCurQty(x.ITEM_CD, x.ITEM_QTY, out string dbErrMessage) == false)
                                                        {
                                                            // 로그 처리만 수행
                                                            LogManager.Instance.Write(x.ITEM_CD + " 현재 재고수량 차감 실패 : " + dbErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                        }

                                                        // 세트상품이면 세트상품 하위 상품의 수량만큼 추가 업데이트
                                                        if (x.SETITEM_CNT > 0)
                                                        {
                                                            x.SETITEM_INFO.ForEach(s =>
                                                            {
                                                                // 세트상품 하위 진행
                                                                var findProdCd = s.PROD_I_CD.Split('%')[0].Substring(3);

                                                                // 재고관리되는 상품이면서 차감
                                                                if (!HasProdCd(dt, findProdCd))
                                                                {
                                                                    return;
                                                                }

                                                                // A failed update is logged with the component's
                                                                // PROD_I_NM name, not its code.
                                                                if (DbManager.Instance.UpdateOrederedStockCurQty(findProdCd, s.QTY, out string dbErrMessage) == false)
                                                                {
                                                                    // 로그 처리만 수행
                                                                    LogManager.Instance.Write(s.PROD_I_NM + " 현재 재고수량 차감 실패 : " + dbErrMessage, LogOption.File, LogLevel.Error, Tag);
                                                                }
                                                            });
                                                        }
                                                    });

                                                    // 재고관리 DB갱신
                                                    RefreshProduct();
                                                }
                                            }
                                            else
                                            {
                                                // NO_RESPONSE drops the client with no reply.
                                                // DUPLICATE_ORDER is turned into success and flagged
                                                // so the order is not saved again, and any other
                                                // code is logged and sent to the tablet unchanged.
                                                switch (text)
                                                {
                                                    case DataNKErrorCodes.NO_RESPONSE:
                                                        {
                                                            // 채널링 제외 메세지 전송
                                                            RemoveClient(clientID);

                                                            return "NULL"; // 메세지 전송을 대체함
                                                        }
                                                    case DataNKErrorCodes.DUPLICATE_ORDER:  //테이블 주문조회시 중복주문
                                                        {
                                                            jObject["ERROR_CD"] = "E0000";
                                                            jObject["ERROR_MSG"] = string.Empty;
                                                            IsDupCheck = true;
                                                            LogManager.Instance.Write("중복주문!!! 이지만 성공처리~~", LogOption.File, Tag);
                                                        }
                                                        break;
                                                    default:
                                                        {
                                                            var log1 = string.Format("주문 실패 코드 : {0}", text);
                                                            LogManager.Instance.Write(log1, LogOption.File, LogLevel.Error, Tag);   //주문 실패 코드

                                                            var log2 = string.Format("주문 실패 메세지 : {0}", jObject["ERROR_MSG"]);
                                                            LogManager.Instance.Write(log2, LogOption.File, LogLevel.Error, Tag);   //주문 실패 메세지
                                                            break;
                                                        }
                                                }
                                            }
                                        }
                                        // The reworked object, with any added totals, status or
                                        // duplicate rewrite, replaces the POS reply text sent to
                                        // the tablet.
                                        rspData = jObject.ToString();
                                    }

                                    break;
                                }
                        }
                    }
                }
                // An order is saved only when nothing failed, SetOrder marked the request as an
                // order, and neither POS type reported a duplicate. The new-order alarm follows
                // only a successful save of an E0000 reply; it takes the table number from the
                // reply, and UUID and table name from the request text kept in rxData.
                if (isStateError == false && isClientClose && !IsDupCheck)
                {
                    var order_Res = Util.JsonParse(rspData);
                    if (!SaveOrderData(data, strDs[0], rspData, out errMsg))
                    {
                        log = "주문 데이터 DB 저장 실패!! - " + errMsg;
                        LogManager.Instance.Write(log, LogOption.File, LogLevel.Error, Tag);
                    }
                    else if (order_Res["ERROR_CD"].ToString() == "E0000") 
                    {
                        var tblNo = DataProvider.GetValue(rspData, "TBL_NO");
                        var uuid = DataProvider.GetValue(rxData, "UUID");
                        var tblNm = DataProvider.GetValue(rxData, "TBL_NM");
                        OrderAlarm(tblNo, uuid, tblNm);
                    }
                }

                // The reply goes back to the requesting client before any reply logging happens.
                Send(clientID, rspData, out errMsg);
                if (!isSndAllLog)
                {
                    if (DataProvider.GetValue(rspData, "ERROR_CD") != "E0000")
                    {
                        isSndAllLog = true;
                    }
                }   // 주요 처리 경로에서의 메세지는 로그기록으로, 확인 가능토록 처리함.

                // For quiet work codes whose reply succeeded, only the work code is logged instead
                // of the reply body.
                if (isSndAllLog)
                {
                    log = "클라이언트 응답 전송: " + clientID + ": " + rspData; //아이콘터치로 발생 송신로그 상단 수신로그와 함께 발생 상황 회피
                    LogManager.Instance.Write(log, LogOption.File, Tag);
                }
                else
                {
                    log = "클라이언트 응답 전송: " + clientID + ": " + "WORK_CD " + workCD;
                    LogManager.Instance.Write(log, LogOption.File, Tag);
                }
            }
            catch (Exception ex)
            {
                // Any exception in dispatch, forwarding, post-processing or saving is logged by
                // its message only, and rspData is returned as it stood when the exception was
                // raised.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            return rspData;
        }

        protected override void OnSend(string clientID, string data)
        {
        }

        /// <summary>
        /// Empties the product cache. Then, if an agent controller exists, it sends the
        /// master-modify alarm (ALR_CODE "M") to tablets five times, 500 ms apart, through a
        /// repeating timer.
        /// </summary>
        public void RefreshProduct()
        {
            try
            {
                lock (_prodSyncObj)
                {
                    _prodTotalDic.Clear();
                }


                if (_agentController != null)
                {
                    var sendAlarm = new SendAlarm_Req { ALR_CODE = "M" };
                    // The timer is created stopped (due time Infinite) and started with Change
                    // only after t is assigned. The callback passes t to SendToTabletMasterModify
                    // so it can be disposed, and starting at once could run the callback while t
                    // is still null.
                    Timer t = null;
                    t = new Timer(x =>
                    {
                        SendToTabletMasterModify(t, sendAlarm);
                    }, null, Timeout.Infinite, 500);
                    t.Change(0, 500);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        // 재고관리 기능 미사용 전환시, 재고수량 초기화
        public bool ResetStockQty()
        {
            try
            {
                // The reset mode is read from the INIT_TYPE row of TBO_STOCK_T and passed
                // unchanged to InitStockCurQty. False is returned only when this query or the
                // reset fails. No row, or more than one row, skips the reset and still returns
                // true, as does an exception once it is logged.
                var query = $@"SELECT ENV_SET_VAL
                                             FROM TBO_STOCK_T
                                             WHERE ENV_SET_CD = 'INIT_TYPE'";
                if (DbManager.Instance.GetDataTable(out var dt, out string errMessage, "", "", query) == false)
                {
                    LogManager.Instance.Write("재고수량 초기화 옵션 정보 조회 오류!! ===> " + errMessage, LogLevel.Error, Tag);
                    return false;
                }
                else if (dt.Rows.Count == 1)
                {
                    var stockInitOption = dt.Rows[0]["ENV_SET_VAL"].ToString();

                    // 재고수량 초기화 진행
                    if (DbManager.Instance.InitStockCurQty(stockInitOption, out string dbErrMessage) == false)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return true;
        }

        /// <summary>
        /// Serializes the given alarm and sends it once as N920; with no agent controller nothing
        /// is sent and no error is raised.
        /// </summary>
        public void SendAlarmToTablet(SendAlarm_Req sendAlarm_Req)
        {
            try
            {
                var sendAlarmString = JsonConvert.SerializeObject(sendAlarm_Req);
                _agentController?.SendToTablet("N920", sendAlarmString);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        /// <summary>
        /// Called on each timer tick. After the fifth send, the shared counter goes back to 0 and
        /// the timer passed in is disposed, which stops further ticks.
        /// </summary>
        private void SendToTabletMasterModify(Timer timer, SendAlarm_Req sendAlarm_Req)
        {
            _sendTimes++;

            var sendAlarmString = JsonConvert.SerializeObject(sendAlarm_Req);
            _agentController?.SendToTablet("N920", sendAlarmString);
            LogManager.Instance.Write($"{_sendTimes} times Run!!! [Master Modify Alarm Send]", LogOption.File, Tag);
            if (_sendTimes >= 5)
            {
                _sendTimes = 0;
                timer.Dispose();
            }
        }

        /// <summary>
        /// Clears the product cache and broadcasts an N920 alarm with ALR_CODE "N" carrying the
        /// table number, uuid and table name. When UseNewOrderAlarm is "01" or "02", it also shows
        /// the new-order popup for that table; closing the popup reports the uuid through
        /// FrmNewOrderAlarmCloseEventMethod.
        /// </summary>
        public void OrderAlarm(string tblNo, string uuid, string tblNm)
        {
            try
            {
                lock (_prodSyncObj)
                {
                    _prodTotalDic.Clear();
                }

                var sendAlarmString = JsonConvert.SerializeObject(new SendAlarm_Req { ALR_CODE = "N", ALR_ATTR1 = tblNo, ALR_ATTR2 = uuid, ALR_ATTR3 = tblNm });
                _agentController?.SendToTablet("N920", sendAlarmString);

                if(AppConfig.ShopEnv.UseNewOrderAlarm == "01" || AppConfig.ShopEnv.UseNewOrderAlarm == "02")
                {
                    var callSvc = new CallService_Res(){ TBL_NO = tblNo, UUID = uuid, TBL_NM = tblNm };
                    _frmNewOrderAlarm.ShowForm(callSvc);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        /// <summary>
        /// Clears the product cache like OrderAlarm and broadcasts an N920 alarm with ALR_CODE
        /// "CASH" and no attributes; no popup is shown.
        /// </summary>
        public void PaidByCashAlarm()
        {
            try
            {
                lock (_prodSyncObj)
                {
                    _prodTotalDic.Clear();
                }
                var sendAlarmString = JsonConvert.SerializeObject(new SendAlarm_Req { ALR_CODE = "CASH" });
                _agentController?.SendToTablet("N920", sendAlarmString);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        // 영업일자 조회
        public JObject GetPosSaleDate()
        {
            // The reply starts as a success with an empty SALE_DATE. The POS is asked with work
            // code 1100, and each failing step overwrites ERROR_CD and ERROR_MSG.
            var jsonObj = new JObject();
            var saleDate = ""; // 영업일자

            try
            {
                jsonObj.Add("VERSION", "0010");
                jsonObj.Add("WORK_CD", "1101");
                jsonObj.Add("ERROR_CD", "E0000");
                jsonObj.Add("ERROR_MSG", "");
                jsonObj.Add("SALE_DATE", "");

                var reqData = DataProvider.CreateReqData("1100");

                // A failed POS call and an unusable reply (CheckRespData false) both give EN999,
                // with different messages.
                if (_posController.Request("", reqData, out var rspData, out var errMsg) == false)
                {
                    jsonObj["ERROR_CD"] = "EN999";
                    jsonObj["ERROR_MSG"] = "POS 영업일자 조회 오류";
                }
                else
                {
                    if (DataProvider.CheckRespData(rspData, out var respObj) == false)
                    {
                        jsonObj["ERROR_CD"] = "EN999";
                        jsonObj["ERROR_MSG"] = "POS 매장정보조회 오류 수신";
                    }
                    else
                    {
                        // The name of the sale date field depends on the POS type: SAL_YMD for
                        // META and SALE_DATE for OKPOS. Any other type leaves saleDate empty,
                        // which ends as EN301.
                        switch (AppConfig.GetPosType())
                        {
                            case PosType.META:
                                saleDate = DataProvider.GetValue(rspData, "SAL_YMD");
                                break;

                            case PosType.OKPOS:
                                saleDate = DataProvider.GetValue(rspData, "SALE_DATE");
                                break;
                        }

                        // An eight-character value is accepted without further parsing. It is
                        // returned, stored in AppConfig.Shop.SaleDate and AppConfig.PosSaleDate,
                        // and persisted with AppConfig.Save; any other non-empty length gives
                        // EN999.
                        if (saleDate.Length == 8)
                        {
                            jsonObj["SALE_DATE"] = saleDate;
                            AppConfig.Shop.SaleDate = saleDate;
                            AppConfig.PosSaleDate = saleDate;
                            AppConfig.Save();
                        }
                        else if (saleDate == "")
                        {
                            jsonObj["ERROR_CD"] = "EN301";
                            jsonObj["ERROR_MSG"] = "POS 영업일자 필드 없음";
                        }
                        else
                        {
                            jsonObj["ERROR_CD"] = "EN999";
                            jsonObj["ERROR_MSG"] = "POS 영업일자 형식 오류";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return jsonObj;
        }

        public bool GetIsRobotServiceRunning()
        {
            return _isRobotServiceRunning;
        }

        /// <summary>
        /// Scans every row of the stock list and compares its PROD_CD text with prodCd as an exact,
        /// case-sensitive string match; an empty table gives false.
        /// </summary>
        private static bool HasProdCd(DataTable dt, object prodCd)
        {
            var code = Convert.ToString(prodCd);
            foreach (DataRow row in dt.Rows)
            {
                if (string.Equals(Convert.ToString(row["PROD_CD"]), code))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

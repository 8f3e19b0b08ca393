using System;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GartaZa.define.AspDefine;

namespace GartaZa
{
    /// <summary>
    /// 에이전트 메인 화면 (로그 표시, 최초 설치 인증, 서버 시작, 주기 동기화)
    /// </summary>
    public partial class FrmMain : Form
    {
        const string TAG = "Main";

        /// <summary>
        /// 동기화 주기 (분)
        /// </summary>
        const int SYNC_PERIOD_MIN = 30;

        #region Field

        /// <summary>
        /// 이 PC의 MAC 주소 (CT020 인증키, TO080)
        /// </summary>
        public static string _MACADR = "";

        /// <summary>
        /// 등록된 OKDC 콜백 (UNRegServerCallback 전까지 참조 유지, 등록 성공 전에는 null)
        /// </summary>
        public OKDCManager.DelegateOKDCCallback callBackOKDC = null;

        SyncManager _syncManager;
        System.Threading.Timer _timerSync;
        readonly object _syncObj = new object();

        #endregion

        /// <summary>
        /// 메인 화면 생성자 (Program의 정적 필드에서 생성되므로 컨트롤 생성만 한다)
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
        }

        #region 이벤트

        private void FrmMain_Load(object sender, EventArgs e)
        {
            LogManager.Instance.RichTextBox = this.rtbLog;
            LogManager.Instance.Write("PlusOrderAgent 시작 (Ver " + Assembly.GetExecutingAssembly().GetName().Version + ")", TAG);
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            _MACADR = GetMacAddress();

            string errMsg;
            if (DbManager.Instance.UpdateScheme(out errMsg) < 0)
            {
                LogManager.Instance.Write("DB 스키마 갱신 오류!! : " + errMsg, LogOption.All, LogLevel.Error, TAG);
                return;
            }

            // 최초 실행 (인증된 매장 없음, 테스트 모드 아님)
            if (AppConfig.Shop.Code == "" && AppConfig.GetPosType() != PosType.SAMPLE)
            {
                if (!Certification())
                {
                    // 로그인 창을 닫아 Application.Exit 가 이 창까지 닫았으면 프로그램을 끝낸다. Mono 에서는 그 종료 메시지를
                    // 로그인의 모달 루프가 받아 가므로, 창이 없는 다른 스레드에서 다시 불러 이 바깥 루프에 닿게 한다
                    if (IsDisposed) new Thread(Application.Exit).Start();
                    return;
                }
            }
            this.Text = "플러스 오더 - AGENT [" + AppConfig.Shop.Name + "]";

            ServiceManager.Instance.Start();

            _syncManager = new SyncManager();
            _timerSync = new System.Threading.Timer(_ => SyncProc(), null, 0, SYNC_PERIOD_MIN * 60 * 1000);
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            _timerSync?.Dispose();
            LogManager.Instance.Write("PlusOrderAgent 종료", LogOption.File, TAG);
            // 종료 중에는 다른 스레드의 로그가 화면으로 Invoke 하지 않도록 한다
            LogManager.Instance.RichTextBox = null;
            ServiceManager.Instance.Stop(true);
        }

        #endregion

        #region 최초 설치 인증

        /// <summary>
        /// 설치자 로그인(CT010) → 설치 매장 선택 → 저장 → 인증(CT020).
        /// 로그인 화면을 닫으면(프로그램 종료 중) 또는 인증이 거절되면 false
        /// </summary>
        public bool Certification()
        {
            string loginMsg = null;
            XmlDocument doc;
            while (true)
            {
                // 다시 물을 때도 새 창 (로그인 버튼의 DialogResult가 남으면 닫기가 프로그램을 끝내지 않는다)
                using (FrmLogin login = new FrmLogin())
                {
                    if (loginMsg != null) login.lblMsg.Text = loginMsg;
                    if (login.ShowDialog() != DialogResult.OK)
                        return false;
                }
                // 테스트 모드 (PosType 9999)
                if (AppConfig.GetPosType() == PosType.SAMPLE)
                    return true;

                string rdata, errMsg;
                if (!new AspController().Request(RequestPage.CT000, AspDataProvider.CreateReqData("CT010"), out rdata, out errMsg))
                {
                    loginMsg = "ASP 서버 연결 오류!! " + errMsg;
                    continue;
                }
                if (AspDataProvider.CheckRespData(rdata, out doc))
                    break;
                loginMsg = AspDataProvider.GetAspRetcd(rdata, "RETMSG");
                LogManager.Instance.Write("설치자 로그인 실패 : " + loginMsg, LogLevel.Error, TAG);
            }

            using (FrmCertification cert = new FrmCertification())
            {
                int no = 0;
                foreach (XmlNode node in doc.SelectNodes("TSP-NVP/DATA-DT"))
                {
                    cert.lstShopList.Items.Add(new ListViewItem(new[] { (++no).ToString(),
                        AspDataProvider.GetInstShopLst(node, "SHOP_CD"), AspDataProvider.GetInstShopLst(node, "SHOP_NM"), AspDataProvider.GetInstShopLst(node, "POS_NO"), "localhost" }));
                }
                // 저장하지 않고 닫으면 FrmCertification이 프로그램을 종료한다
                if (cert.ShowDialog() != DialogResult.OK)
                    return false;
            }
            LogManager.Instance.Write("설치 매장 저장 : [" + AppConfig.Shop.Code + "] " + AppConfig.Shop.Name + " POS " + AppConfig.Shop.PosNo, TAG);

            string rdata2, errMsg2;
            if (new AspController().Request(RequestPage.CT000, AspDataProvider.CreateReqData("CT020"), out rdata2, out errMsg2) && AspDataProvider.CheckRespData(rdata2, out doc))
            {
                LogManager.Instance.Write("설치 인증 완료 (CT020)", TAG);
                return true;
            }
            LogManager.Instance.Write("설치 인증(CT020) 오류!! : " + (errMsg2 != "" ? errMsg2 : AspDataProvider.GetAspRetcd(rdata2, "RETMSG")), LogLevel.Error, TAG);
            LogManager.Instance.Write("인증되지 않아 서버와 동기화를 시작하지 않습니다. 다시 시작하면 설치자 로그인부터 다시 합니다.", LogLevel.Error, TAG);
            // 저장한 매장을 지워 다음 시작에서 다시 묻는다
            AppConfig.Shop.Code = AppConfig.Shop.Name = AppConfig.Shop.PosNo = "";
            AppConfig.Save();
            return false;
        }

        /// <summary>
        /// 동작 중인 첫 네트워크 카드의 MAC 주소
        /// </summary>
        static string GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                string mac = nic.GetPhysicalAddress().ToString();
                if (mac != "")
                    return mac;
            }
            return "";
        }

        #endregion

        #region 동기화, OKPOS

        /// <summary>
        /// 주기 동기화 (타이머 스레드). 이전 동기화가 끝나지 않았으면 건너뛴다
        /// </summary>
        void SyncProc()
        {
            if (!Monitor.TryEnter(_syncObj))
                return;
            try
            {
                _syncManager.Sync();
                // PosType은 첫 동기화(H02)에서 정해진다
                if (AppConfig.GetPosType() == PosType.OKPOS)
                {
                    ServiceManager.Instance.AgentDataController?.StartCheckProc();
                    if (callBackOKDC == null)
                        RegOKDCCallback();
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("동기화 오류!! : " + ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                Monitor.Exit(_syncObj);
            }
        }

        /// <summary>
        /// OKDC 콜백 등록 (성공했을 때만 callBackOKDC 설정)
        /// </summary>
        void RegOKDCCallback()
        {
            try
            {
                OKDCManager.DelegateOKDCCallback callback = OKDCCallback;
                int ret = OKDCManager.RegServerCallback(Encoding.ASCII.GetBytes("PlusOrderAgent\0"), Marshal.GetFunctionPointerForDelegate(callback));
                if (ret > 0)
                {
                    callBackOKDC = callback;
                    LogManager.Instance.Write("[OKDC] 콜백 등록 완료", TAG);
                }
                else
                {
                    LogManager.Instance.Write("[OKDC] 콜백 등록 실패 [" + ret + "] " + OKDC_ErrCode.GetOKDCErrorMsg(ret), LogLevel.Error, TAG);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("[OKDC] 콜백 등록 오류!! : " + ex.Message, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// OKPOS 콜백 수신 → 태블릿에 전달 (N800)
        /// </summary>
        void OKDCCallback(int recvLen, StringBuilder recvData)
        {
            try
            {
                string data = recvData.ToString();
                string cmd = DataProvider.GetValue(data, "COMMAND");
                LogManager.Instance.Write("[OKDC] 콜백 수신 (" + cmd + ")", TAG);
                switch (cmd)
                {
                    case DataNKWorkCodes.OKDC_CMD_MASTER_CHANGE:
                    case DataNKWorkCodes.OKDC_CMD_ORDER_CHANGE:
                    case DataNKWorkCodes.OKDC_CMD_CHANGE_SALEDATE:
                    case DataNKWorkCodes.OKDC_CMD_ORDER_SALE_ALL:
                        ServiceManager.Instance.AgentDataController?.SendCallbackData(cmd, data);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("[OKDC] 콜백 처리 오류!! : " + ex.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }

        #endregion
    }
}

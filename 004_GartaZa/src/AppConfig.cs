using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using Nice.Com;

namespace GartaZa
{
    /// <summary>
    /// 에이전트 환경 설정 (PlusOrderAgent.exe.config의 appSettings, 키 = "섹션.항목")
    /// </summary>
    public static class AppConfig
    {
        const string TAG = "AppConfig";

        #region Field

        static readonly object _syncObj = new object();
        static readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        /// <summary>
        /// 저장하지 않는 실행 중 값
        /// </summary>
        static readonly HashSet<string> _runtimeOnly = new HashSet<string> { "TotalPageCount", "currentPageCount", "TempCONNKEY", "RobotEnv.AuthToken" };

        #endregion

        #region 최상위 설정

        public static int TotalPageCount = 1;
        public static int currentPageCount = 1;
        public static int countPerPage = 70;
        public static string TempCONNKEY = "";
        public static string PosSaleDate = "";
        public static string PosShopNm = "";
        public static string OrderAppVersion = "";
        public static int TabletUpdateDelayTime = 2000;
        public static string VanCd = "";
        public static bool ViewDetailLog = true;

        #endregion

        #region 섹션

        /// <summary>
        /// 통신 설정
        /// </summary>
        public static class Network
        {
            public static string AgentDataPort = "9000";
            public static string AgentControlPort = "9001";
            public static string AgentImagePort = "9002";
            public static string AgentAdvPort = "9003";
            public static string AspServUrl = "https://order.shopsvc.example";
            public static string PosServIp = "127.0.0.1";
            public static string PosServPort = "8090";
            public static string DriveServUrl = "";
            /// <summary>
            /// 태블릿에 넘기는 URL의 주소 ("" = 이 PC의 주소)
            /// </summary>
            public static string LocalIp = "";

            static Network() { Load(typeof(Network)); }
        }

        /// <summary>
        /// 인증된 매장 정보
        /// </summary>
        public static class Shop
        {
            public static string Code = "";
            public static string Name = "";
            public static string PosNo = "";
            public static string BizNo = "";
            public static string CONNKEY = "";
            public static string OkposShopCd = "";
            public static string MivevoShopCd = "";
            public static string ExternalCode = "";
            public static string ExternalKey = "";
            public static string SaleDate = "";

            static Shop() { Load(typeof(Shop)); }
        }

        /// <summary>
        /// 매장 환경설정 (ASP SCD_ENVPS_T)
        /// </summary>
        public static class ShopEnv
        {
            public static string PosType = "";
            public static string PaymentType = "";
            public static string KeepTable = "";
            public static string VerInfo = "";
            public static string UseAgentPopup = "";
            public static string ServingType = "";
            public static string PrintUseYn = "";
            public static string UseOrderAlarm = "";
            public static string UseKitchenPrintFloorSection = "";
            public static string UseTimeSale = "";
            public static string UseServingRobot = "";
            public static string UseTimePayment = "";
            public static string UseCashPayment = "";
            public static string UsePreventToSelectDuplTbl = "";
            public static string UseSdsMinQty = "";
            public static string UseOrgPlaceInfo = "";
            public static string UseFirstOrder = "";
            public static string ProdLangOfCustReceipt = "";
            public static string ProdLangOfOrdList = "";
            public static string UseNewOrderAlarm = "";
            public static string UseNewOrderAlarmCycle = "";
            public static string UseTicketProd = "";
            public static string OrderHistoryType = "";
            public static string UseNotice = "";
            public static string UseStockMgr = "";

            static ShopEnv() { Load(typeof(ShopEnv)); }
        }

        /// <summary>
        /// 서빙로봇 설정
        /// </summary>
        public static class RobotEnv
        {
            public static string ROBOT_SVR = "";
            public static string UserNo = "";
            public static string ApiKey = "";
            public static string UserRole = "";
            public static string BizChannel = "";
            public static string CountryCode = "";
            public static string LanguageCode = "";
            public static string RefreshToken = "";
            public static string AuthToken = "";
            public static int CNT_POI = 1;

            static RobotEnv() { Load(typeof(RobotEnv)); }

            /// <summary>
            /// 로봇 서버 요청 헤더
            /// </summary>
            public static WebHeaderCollection GetHeader()
            {
                WebHeaderCollection header = new WebHeaderCollection();
                header.Add("x-api-key", ApiKey);
                header.Add("x-user-role", UserRole);
                header.Add("x-biz-channel", BizChannel);
                header.Add("x-country-code", CountryCode);
                header.Add("x-language-code", LanguageCode);
                if (AuthToken != "") header.Add("Authorization", "Bearer " + AuthToken);
                return header;
            }
        }

        /// <summary>
        /// 에이전트 동작 설정
        /// </summary>
        public static class AppEnv
        {
            /// <summary>
            /// 테이블 정리 재시도 주기 (초)
            /// </summary>
            public static int TableClearPeriod = 10;
            /// <summary>
            /// 테이블 정리 재시도 횟수
            /// </summary>
            public static int TableClearRetryCnt = 3;

            static AppEnv() { Load(typeof(AppEnv)); }
        }

        #endregion

        static AppConfig()
        {
            try
            {
                foreach (KeyValueConfigurationElement e in Open().AppSettings.Settings)
                    _settings[e.Key] = e.Value ?? "";
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("설정 파일 읽기 오류: " + ex.Message, LogOption.File, LogLevel.Error, TAG);
            }
            Load(typeof(AppConfig));
            string v;
            Util.LocalIPAddress = _settings.TryGetValue("Network.LocalIp", out v) ? v : "";
            Util.DriveServUrl = _settings.TryGetValue("Network.DriveServUrl", out v) ? v : "";
        }

        #region 설정 파일

        /// <summary>
        /// 에이전트 어셈블리 옆의 설정 파일 (PlusOrderAgent.exe.config)
        /// </summary>
        static Configuration Open()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = typeof(AppConfig).Assembly.Location + ".config" };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        static string KeyOf(Type t, FieldInfo f)
        {
            return t == typeof(AppConfig) ? f.Name : t.Name + "." + f.Name;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (!_runtimeOnly.Contains(KeyOf(t, f))) yield return f;
        }

        /// <summary>
        /// 읽어 둔 값을 섹션의 항목에 넣는다 (없거나 잘못된 값은 기본값 유지)
        /// </summary>
        static void Load(Type t)
        {
            foreach (FieldInfo f in Fields(t))
            {
                string v;
                if (!_settings.TryGetValue(KeyOf(t, f), out v)) continue;
                try
                {
                    f.SetValue(null, f.FieldType == typeof(string) ? v : Convert.ChangeType(v, f.FieldType));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// 현재 값을 설정 파일에 저장 (여러 스레드에서 호출됨).
        /// Configuration.Save는 Mono에서 dllmap 등 모르는 요소를 지우므로 XML로 직접 고친다.
        /// </summary>
        public static void Save()
        {
            lock (_syncObj)
            {
                try
                {
                    string path = typeof(AppConfig).Assembly.Location + ".config";
                    XmlDocument doc = new XmlDocument();
                    if (File.Exists(path)) doc.Load(path);
                    else doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration />");
                    XmlElement settings = doc.DocumentElement["appSettings"] ?? (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
                    foreach (Type t in new[] { typeof(AppConfig), typeof(Network), typeof(Shop), typeof(ShopEnv), typeof(RobotEnv), typeof(AppEnv) })
                    {
                        foreach (FieldInfo f in Fields(t))
                        {
                            string key = KeyOf(t, f);
                            XmlElement add = (XmlElement)settings.SelectSingleNode("add[@key='" + key + "']");
                            if (add == null)
                            {
                                add = (XmlElement)settings.AppendChild(doc.CreateElement("add"));
                                add.SetAttribute("key", key);
                            }
                            add.SetAttribute("value", Convert.ToString(f.GetValue(null)) ?? "");
                        }
                    }
                    doc.Save(path);
                }
                catch (Exception ex)
                {
                    LogManager.Instance.Write("설정 저장 오류: " + ex.ToString(), LogOption.File, LogLevel.Error, TAG);
                }
            }
        }

        #endregion

        #region 설정 값 변환

        /// <summary>
        /// ShopEnv.PosType → PosType ("9999" = 테스트 모드)
        /// </summary>
        public static PosType GetPosType()
        {
            int n = Util.ToInt(ShopEnv.PosType);
            return Enum.IsDefined(typeof(PosType), n) ? (PosType)n : PosType.NONE;
        }

        /// <summary>
        /// POS 종류별 통신 방식
        /// </summary>
        public static CommProtocol GetCommProtocol(PosType posType)
        {
            switch (posType)
            {
                case PosType.META:
                case PosType.SAMPLE: return CommProtocol.HTTP;
                case PosType.OKPOS: return CommProtocol.OKDC;
                default: return CommProtocol.None;
            }
        }

        /// <summary>
        /// VAN사코드 (변환표가 없어 저장된 값 그대로)
        /// </summary>
        public static string GetConvertedVanCd()
        {
            return VanCd;
        }

        static bool IsUse(string v)
        {
            return v != "" && v != "0";
        }

        public static bool GetIsKeepTable() { return IsUse(ShopEnv.KeepTable); }

        public static bool GetIsUseAgentPopup() { return IsUse(ShopEnv.UseAgentPopup); }

        public static bool GetIsUseAgentPopupSound() { return IsUse(ShopEnv.UseAgentPopup); }

        public static bool GetIsUseKitchenPrintFloorSection() { return IsUse(ShopEnv.UseKitchenPrintFloorSection); }

        #endregion
    }
}

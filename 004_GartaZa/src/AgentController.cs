using Nice.Com;
using Nice.Com.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Text;

namespace GartaZa
{
    /// <summary>
    /// 에이전트 제어 서버 (태블릿 제어 채널, EUC-KR).
    /// 태블릿은 접속을 유지하며 주기적으로 패킷(하트비트)을 보내고, 에이전트는 이 접속으로 알림(N920 등)을 전송한다.
    /// </summary>
    public class AgentController : ServerController
    {
        #region 변수

        /// <summary>
        /// 태블릿 IP 별 최종 패킷 수신 정보.
        /// </summary>
        public readonly ConcurrentDictionary<string, TabletEnqInfo> tabletEnqInfoDic = new ConcurrentDictionary<string, TabletEnqInfo>();

        #endregion 변수

        #region 생성자
        public AgentController() : base(Util.ToInt(AppConfig.Network.AgentControlPort))
        {
        }
        #endregion 생성자

        #region 프로퍼티

        protected override string Tag
        {
            get
            {
                return "AgentController";
            }
        }

        protected override CommProtocol Protocol
        {
            get
            {
                return CommProtocol.TCP;
            }
        }

        protected override Encoding Encoding
        {
            get
            {
                return Util.EucKr;
            }
        }

        protected override string Path
        {
            get
            {
                return "";
            }
        }

        protected override INcSockPacket TcpPacket
        {
            get
            {
                return new TcpPacket();
            }
        }

        #endregion 프로퍼티

        #region 이벤트

        protected override void OnAccept(string clientID)
        {
            LogManager.Instance.Write("태블릿 제어 연결: " + clientID, LogOption.File, Tag);
        }

        protected override void OnDispose(string clientID)
        {
            LogManager.Instance.Write("태블릿 제어 연결 종료: " + clientID, LogOption.File, Tag);
        }

        protected override void OnError(string clientID, string errMsg)
        {
            LogManager.Instance.Write("태블릿 제어 연결 오류: " + clientID + ": " + errMsg, LogOption.File, LogLevel.Error, Tag);
        }

        protected override void OnErrorListener(string errMsg)
        {
            LogManager.Instance.Write("제어 서버 오류: " + errMsg, LogOption.File, LogLevel.Error, Tag);
        }

        /// <summary>
        /// 태블릿 하트비트 수신: IP 별 최종 수신시간과 포트 저장 (응답 없음).
        /// </summary>
        protected override string OnReceive(string clientID, string data)
        {
            int idx = clientID.LastIndexOf(':');
            TabletEnqInfo info = new TabletEnqInfo();
            info.TabletEnqTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            info.TabletPort = clientID.Substring(idx + 1);
            tabletEnqInfoDic[clientID.Substring(0, idx)] = info;
            return "";
        }

        protected override void OnSend(string clientID, string data)
        {
        }

        #endregion 이벤트

        #region 메서드

        /// <summary>
        /// 연결된 모든 태블릿에게 전송. 태블릿은 WORK_CD 로 처리 여부를 판단한다.
        /// </summary>
        public void SendToTablet(string workCd, string json)
        {
            SendAll(json);
            LogManager.Instance.Write("태블릿 제어 전송: " + workCd, LogOption.File, Tag);
        }

        /// <summary>
        /// 한 태블릿("ip:port")에게 전송.
        /// </summary>
        public void SendToTablet(string workCd, string json, string endPoint)
        {
            string errMsg;
            if (!Send(endPoint, json, out errMsg))
            {
                LogManager.Instance.Write("태블릿 제어 전송 실패: " + workCd + ": " + endPoint + ": " + errMsg, LogOption.File, LogLevel.Error, Tag);
            }
            else
            {
                LogManager.Instance.Write("태블릿 제어 전송: " + workCd + ": " + endPoint, LogOption.File, Tag);
            }
        }

        /// <summary>
        /// 태블릿 연결상태 조회 (N930 → N931): 제어 포트에 연결된 태블릿 목록.
        /// </summary>
        public string GetTabletStatusList()
        {
            JObject joData = new JObject();
            joData.Add("VERSION", "0010");
            joData.Add("WORK_CD", "N931");
            joData.Add("ERROR_CD", "E0000");
            joData.Add("ERROR_MSG", "");

            JArray items = new JArray();
            foreach (string clientID in ClientIDs)
            {
                int idx = clientID.LastIndexOf(':');
                string ip = clientID.Substring(0, idx);
                TabletEnqInfo info;
                JObject item = new JObject();
                item.Add("TABLET_IP", ip);
                item.Add("TABLET_PORT", clientID.Substring(idx + 1));
                item.Add("TABLET_ENQ_TIME", tabletEnqInfoDic.TryGetValue(ip, out info) ? info.TabletEnqTime : "");
                items.Add(item);
            }

            joData.Add("TABLET_CNT", items.Count);
            joData.Add("TABLET_LIST", items);
            return joData.ToString();
        }

        #endregion 메서드
    }

    /// <summary>
    /// 태블릿 최종 패킷 수신 정보.
    /// </summary>
    public class TabletEnqInfo
    {
        /// <summary>
        /// 최종 수신시간 (yyyyMMddHHmmss).
        /// </summary>
        public string TabletEnqTime { get; set; }

        /// <summary>
        /// 제어 연결의 태블릿 포트.
        /// </summary>
        public string TabletPort { get; set; }
    }
}

/*
 * Owns the agent's four socket servers as a process-wide singleton: a control server, plus data,
 * image and ad servers that are started and stopped as a group. Start creates whatever is missing
 * and sets up the firewall and the control server only when no control server exists yet.
 * Stop(false) drops the group but keeps the control server, so a later Start rebuilds only the
 * group; Stop(true) also stops the control server. SendControlData broadcasts only while the
 * running flag is set, and RestartImageController replaces just the image and ad servers.
 */
using Nice.Com;
using PlusOrderAgent.Util;
using System.Threading;

namespace GartaZa
{
    public sealed class ServiceManager
    {
        private const string TAG = "Service";

        #region 상수, 변수

        /// <summary>
        /// Volatile so the unlocked null check in Instance reads the latest stored instance; _dummy
        /// is used only as the lock object.
        /// </summary>
        private static volatile ServiceManager _serviceManager = null;
        private static readonly object _dummy = new object();

        /// <summary>
        /// Control server; it survives Stop(false) and is passed to each new data server.
        /// </summary>
        private AgentController _agentController;

        /// <summary>
        /// 주문 데이터 및 메뉴 서버.
        /// </summary>
        private AgentDataController _agentDataController;

        /// <summary>
        /// 이미지 TCP 소켓 서버.
        /// </summary>
        private AgentImageController _agentImageController;

        /// <summary>
        /// 광고 TCP 소켓 서버.
        /// </summary>
        private AgentAdvController _agentAdvController;

        /// <summary>
        /// 에이전트 서버 실행 여부.
        /// </summary>
        private bool _isRunning;

        #endregion 상수, 변수

        #region 생성자
        /// <summary>
        /// Private, so the only instance comes from the Instance property.
        /// </summary>
        private ServiceManager()
        {
        }
        #endregion 생성자

        #region 메서드

        /// <summary>
        /// 에이전트의 제어, 포스 데이터, 이미지, 광고 관련 소켓 서버 시작.
        /// </summary>
        public void Start()
        {
            // FirewallSetting runs only here, so it repeats only after Stop(true) has cleared the
            // control server.
            if (_agentController == null)
            {
                //방화벽 설정
                FirewallSetting();

                _agentController = new AgentController();
                string exMsg;
                // A failed start is logged without aborting Start, and the field keeps the failed
                // controller, so later Start calls do not retry it.
                if (!_agentController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 제어 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 제어 서버 실행됨", TAG);
                }
            }

            // The data, image and ad servers are created together. RestartImageController may have
            // started image and ad servers while the data server was stopped; those are stopped first.
            if (_agentDataController == null)
            {
                // Each new data server gets the current control server, even one that failed to
                // start, and a fresh POS client.
                _agentDataController = new AgentDataController(_agentController, new PosController());
                _agentImageController?.Stop();
                _agentImageController = new AgentImageController();
                _agentAdvController?.Stop();
                _agentAdvController = new AgentAdvController();

                string exMsg;
                // The three servers are started and logged one by one, so one failing does not
                // keep the others from starting.
                if (!_agentDataController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 데이터 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 데이터 서버 실행됨", TAG);
                }

                if (!_agentImageController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 이미지 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 이미지 서버 실행됨", TAG);
                }

                if (!_agentAdvController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 광고 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 광고 서버 실행됨", TAG);
                }
            }

            // Set even when a server failed to start; it records only that Start ran.
            _isRunning = true;
        }

        /// <summary>
        /// 에이전트 종료.
        /// </summary>
        /// <param name="isExit">
        /// true : 프로그램 종료.
        /// false : 데이터 서버만 종료.
        /// </param>
        public void Stop(bool isExit = false)
        {
            // The group is torn down only when a data server exists; image and ad servers created
            // by RestartImageController while no data server exists are left running.
            if (_agentDataController != null)
            {
                _agentDataController?.Stop();
                _agentDataController = null;
                LogManager.Instance.Write("AGENT 데이터 서버 중지", TAG);

                _agentImageController?.Stop();
                _agentImageController = null;
                LogManager.Instance.Write("AGENT 이미지 서버 중지", TAG);

                _agentAdvController?.Stop();
                _agentAdvController = null;
                LogManager.Instance.Write("AGENT 광고 서버 중지", TAG);
            }

            // The control server stops only when isExit is true; & evaluates both sides, which
            // gives the same result as && here.
            if (_agentController != null & isExit)
            {
                _agentController?.Stop();
                _agentController = null;
                LogManager.Instance.Write("AGENT 제어 서버 중지", TAG);
            }

            // Cleared even when the control server keeps running, so SendControlData ignores data
            // after Stop(false).
            _isRunning = false;
        }

        /// <summary>
        /// 주어진 데이터를 연결된 모두 클라이언트에게 전송.
        /// </summary>
        /// <param name="data">클라이언트에게 전송할 데이터.</param>
        public void SendControlData(string data)
        {
            // When the flag is set, Start has run and the control server field is non-null,
            // because only Stop(true) clears that field and it also clears the flag.
            if (!_isRunning)
            {
                return;
            }

            _agentController.SendAll(data);
        }

        /// <summary>
        /// 이미지 앱 갱신을 위해 이미지 및 광고 서버 재시작.
        /// </summary>
        public void RestartImageController()
        {
            // Stops and drops any existing image server and waits 200 ms before creating a new
            // one, so the null check that follows is always true.
            if (_agentImageController != null)
            {
                _agentImageController?.Stop();
                _agentImageController = null;
                LogManager.Instance.Write("AGENT 이미지 서버 중지", TAG);

                Thread.Sleep(200);
            }

            if (_agentImageController == null)
            {
                _agentImageController = new AgentImageController();

                string exMsg;
                if (!_agentImageController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 이미지 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 이미지 서버 실행됨", TAG);
                }
            }

            // The ad server goes through the same stop, wait and recreate steps, so when both
            // servers existed the call blocks for about 400 ms.
            if (_agentAdvController != null)
            {
                _agentAdvController?.Stop();
                _agentAdvController = null;
                LogManager.Instance.Write("AGENT 광고 서버 중지", TAG);

                Thread.Sleep(200);
            }

            if (_agentAdvController == null)
            {
                _agentAdvController = new AgentAdvController();

                string exMsg;
                if (!_agentAdvController.Start(out exMsg))
                {
                    LogManager.Instance.Write("AGENT 광고 서버 실행 오류! : " + exMsg, LogOption.All, LogLevel.Error, TAG);
                }
                else
                {
                    LogManager.Instance.Write("AGENT 광고 서버 실행됨", TAG);
                }
            }
        }

        /// <summary>
        /// 네트웍 방화벽 설정.
        /// </summary>
        static void FirewallSetting() // ★★★이거 관리자 권한으로 에이전트 시작해야 여기서 오류 안남
        {
            // Each of the four ports gets a rule named after its port, for example data port 9000
            // gives PlusOrderAgent-9000, and the rule is deleted by that name before it is added
            // again.
            string serviceName = "PlusOrderAgent-" + AppConfig.Network.AgentDataPort; // 0
            Firewall.Delete(serviceName);
            Firewall.Add(serviceName, Util.ToInt(AppConfig.Network.AgentDataPort));

            serviceName = "PlusOrderAgent-" + AppConfig.Network.AgentControlPort; // 1
            Firewall.Delete(serviceName);
            Firewall.Add(serviceName, Util.ToInt(AppConfig.Network.AgentControlPort));

            serviceName = "PlusOrderAgent-" + AppConfig.Network.AgentImagePort; // 2
            Firewall.Delete(serviceName);
            Firewall.Add(serviceName, Util.ToInt(AppConfig.Network.AgentImagePort));

            serviceName = "PlusOrderAgent-" + AppConfig.Network.AgentAdvPort; // 3
            Firewall.Delete(serviceName);
            Firewall.Add(serviceName, Util.ToInt(AppConfig.Network.AgentAdvPort));

            LogManager.Instance.Write("네트워크 방화벽 설정 완료", TAG);
        }

        #endregion 메서드

        #region 프로퍼티

        /// <summary>
        /// 에이전트 서버 실행 여부.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
        }

        /// <summary>
        /// 주문 서비스 관리자 인스턴스.
        /// </summary>
        public static ServiceManager Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from each creating an
                // instance.
                if (_serviceManager == null)
                {
                    lock (_dummy)
                    {
                        if (_serviceManager == null)
                        {
                            _serviceManager = new ServiceManager();
                        }
                    }
                }

                return _serviceManager;
            }
        }
        /// <summary>
        /// 제어 서버.
        /// </summary>
        public AgentController AgentController
        {
            get
            {
                // Null before the first Start and after Stop(true).
                return _agentController;
            }
        }

        /// <summary>
        /// 주문 데이터 및 메뉴 서버.
        /// </summary>
        public AgentDataController AgentDataController
        {
            get
            {
                // Null before Start and after any Stop call.
                return _agentDataController;
            }
        }

        /// <summary>
        /// 이미지 서버.
        /// </summary>
        public AgentImageController AgentImageController
        {
            get
            {
                // Null before Start and after a Stop that found a data server;
                // RestartImageController can create one without a data server.
                return _agentImageController;
            }
        }

        /// <summary>
        /// 광고 서버.
        /// </summary>
        public AgentAdvController AgentAdvController
        {
            get
            {
                // Follows the same lifetime as the image server.
                return _agentAdvController;
            }
        }

        #endregion 프로퍼티
    }
}

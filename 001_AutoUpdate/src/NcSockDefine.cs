using System;
using System.Security.Cryptography;



namespace AutoUpdate
{
    #region 클라이언트 연결 상태
    /// <summary>
    /// 클라이언트의 연결 상태
    /// </summary>
    public enum NcConnectionState
    {
        /// <summary>
        /// Members number consecutively from Closed = 0, so Total equals the count of real states
        /// (12); new states belong before it.
        /// </summary>
        Closed = 0,
        Listen,
        SynReceived,
        SynSent,
        Established,
        FinWait1,
        FinWait2,
        CloseWait,
        Closing,
        LastACK,
        TimeWait,
        DeleteTCB,
        Total
    }
    #endregion
    
    #region 이벤트 유형
    /// <summary>
    /// Mutable event payload; which of ClientID, Data and Error are filled depends on EventType,
    /// and unused ones may be null.
    /// </summary>
    public class NcSockEventArgs : EventArgs
    {
        #region Field
        // 이벤트 유형
        private NcSockEventType _type;

        // 경우에 따라 (서버 or 클라이언트) 클라이언트 ID, (서버에서 클라이언트 추가 before) IP : Port            
        private string _cId;

        // 경우에 따라 (클라이언트에서 데이터 수신 Event) 수신 데이터
        private byte[] _data;

        // 경우에 따라 (서버 or 클라이언트) 오류 값, 없으면 null
        private NcSockError _err;
        #endregion

        #region 생성자
        public NcSockEventArgs(NcSockEventType type, string cId, byte[] data, NcSockError err)
        {
            _type = type;
            _cId = cId;
            _data = data;
            _err = err;
        }
        #endregion

        #region Property
        public NcSockEventType EventType
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        public string ClientID
        {
            get
            {
                return _cId;
            }

            set
            {
                _cId = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }

        public NcSockError Error
        {
            get
            {
                return _err;
            }

            set
            {
                _err = value;
            }
        }
        #endregion
    }
    #endregion

    #region 에러 구조체
    public class NcSockError
    {
        #region Field
        // 오류 유형
        private NcSockErrorType _type;
        
        // 오류 코드, Socket Exception 경우 SocketException.ErrorCode 값이 여기에 들어감
        private int _code;
        
        // 오류 메시지, 경우에 따라 추가로 보낼 메시지가 있다면 기입
        private string _msg;
        #endregion

        #region 생성자
        /// <summary>
        /// The default error is None with code 0 and an empty message, so Message is never null
        /// from this constructor.
        /// </summary>
        public NcSockError()
        {
            _type = NcSockErrorType.None;
            _code = 0;
            _msg = "";
        }

        public NcSockError(NcSockErrorType type, int code, string msg)
        {
            _type = type;
            _code = code;
            _msg = msg;
        }
        #endregion

        #region Property
        public NcSockErrorType ErrorType
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        public int Code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
            }
        }

        public string Message
        {
            get
            {
                return _msg;
            }

            set
            {
                _msg = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// NcSockError 오류 데이터 관련 정의 클래스
    /// </summary>
    public static class NcSockErrorDefine
    {
        // 기타
        public static readonly int Code_Etc = 1000;
        
        // 리스너 오류
        public static readonly int Code_Listener = 1001;
        
        // 소켓 연결 안됨
        public static readonly int Code_NotConnected = 1002;
        /// <summary>
        /// Each Msg_ text pairs with the Code_ field of the same suffix; Code_Etc and Code_Listener
        /// have no fixed text.
        /// </summary>
        public static readonly string Msg_NotConnected = "소켓이 연결되어 있지 않습니다.";

        // 연결 시도 시간 초과
        public static readonly int Code_Timeover = 1003;
        public static readonly string Msg_Timeover = "제한 시간을 초과하였습니다.";
        
        // 소켓 연결 끊김
        public static readonly int Code_Dispose = 1004;
        public static readonly string Msg_Dispose = "소켓 연결이 끊겼습니다.";

        // 수신 패킷 오류
        public static readonly int Code_Packet = 1005;
        public static readonly string Msg_Packet = "수신 패킷이 올바르지 않습니다.";

    }
    #endregion
}

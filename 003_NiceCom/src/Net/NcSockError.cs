/*
 * Describes a socket error as a category, a numeric code and a message, and keeps fixed codes and
 * messages in a separate static class. The default constructor gives category None, code 0 and an
 * empty message. Codes 1000 through 1005 can be passed to the three-argument constructor.
 */
namespace Nice.Com.Net
{
    public class NcSockError
    {
        private NcSockErrorType _type;
        private int _code = 0;
        private string _msg = "";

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

        public NcSockErrorType ErrorType { get => _type; set => _type = value; }
        public int Code { get => _code; set => _code = value; }
        public string Message { get => _msg; set => _msg = value; }
    }
    public static class NcSockErrorDefine
    {
        /// <summary>
        /// These are readonly fields rather than const, so other assemblies read their values at
        /// run time. Codes 1000 and 1001 have no message of their own.
        /// </summary>
        public static readonly int Code_Etc = 1000;
        public static readonly int Code_Listener = 1001;
        public static readonly int Code_NotConnected = 1002;
        public static readonly string Msg_NotConnected = "소켓이 연결되어 있지 않습니다.";
        public static readonly int Code_Timeover = 1003;
        public static readonly string Msg_Timeover = "제한 시간을 초과하였습니다.";
        public static readonly int Code_Dispose = 1004;
        public static readonly string Msg_Dispose = "소켓 연결이 끊겼습니다.";
        public static readonly int Code_Packet = 1005;
        public static readonly string Msg_Packet = "수신 패킷이 올바르지 않습니다.";
    }
}

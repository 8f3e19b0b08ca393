using Nice.Com;
using Nice.Com.Net;
using System.Text;
using System.Windows.Forms;

namespace GartaZa
{
    /// <summary>
    /// 상품 이미지 HTTP 서버: 동기화가 내려받은 images 폴더의 파일을 AgentImagePort 로 제공.
    /// </summary>
    public class AgentImageController : ServerController
    {
        public AgentImageController() : base(Util.ToInt(AppConfig.Network.AgentImagePort))
        {
        }

        protected override string Tag
        {
            get { return "AgentImageController"; }
        }

        protected override CommProtocol Protocol
        {
            get { return CommProtocol.HTTP; }
        }

        protected override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        protected override string Path
        {
            get { return Application.StartupPath + "\\images"; }
        }

        protected override INcSockPacket TcpPacket
        {
            get { return null; }
        }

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
        /// 파일 요청이 아닌 요청에는 빈 응답.
        /// </summary>
        protected override string OnReceive(string clientID, string data)
        {
            return "";
        }

        protected override void OnSend(string clientID, string data)
        {
        }
    }
}

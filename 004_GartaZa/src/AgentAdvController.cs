/*
 * Sets up an HTTP server on the port from the AgentAdvPort setting, using UTF-8 and a Path
 * pointing at the "adv" folder under the application's startup directory. Its accept, dispose,
 * error, send and receive callbacks do no work of their own.
 */
using Nice.Com;
using Nice.Com.Net;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

namespace GartaZa {
    public class AgentAdvController : ServerController {
        /// <summary>
        /// The port string is converted with Util.ToInt. The relative "adv" folder is created first
        /// if it is missing.
        /// </summary>
        public AgentAdvController() : base(Util.ToInt(AppConfig.Network.AgentAdvPort)) {
            if (!Directory.Exists("adv")) {
                Directory.CreateDirectory ("adv");
            }
        }

        protected override string Tag {
            get { return "AgentAdvController"; }
        }

        protected override CommProtocol Protocol {
            get { return CommProtocol.HTTP; }
        }

        protected override Encoding Encoding {
            get { return Encoding.UTF8; }
        }

        protected override string Path {
            get { return Application.StartupPath + "\\adv"; }
        }

        /// <summary>
        /// Returns null, which matches the HTTP setting of Protocol.
        /// </summary>
        protected override INcSockPacket TcpPacket {
            get { return null; }
        }

        protected override void OnAccept(string clientID) {
        }

        protected override void OnDispose(string clientID) {
        }

        protected override void OnError(string clientID, string errMsg) {
        }

        protected override void OnErrorListener(string errMsg) {
        }

        /// <summary>
        /// Returns an empty string for every request and never reads clientID or data.
        /// </summary>
        protected override string OnReceive(string clientID, string data) {
            return "";
        }

        protected override void OnSend(string clientID, string data) {
        }
    }
}

using GartaZa;
using Nice.Com;
using Nice.Com.Net;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// The four agent servers as FrmMain starts them (ServiceManager.Start), plus TcpPacket framing.
    /// Tests that start ServiceManager share this collection so they do not start it in parallel.
    /// </summary>
    [Collection("ServiceManager")]
    public class ServerTests
    {
        private static readonly object _startObj = new object();

        /// <summary>
        /// Starts the servers once on ports 20400-20403 (or keeps the ports of an earlier Start).
        /// </summary>
        internal static void StartAgent()
        {
            lock (_startObj)
            {
                if (ServiceManager.Instance.AgentDataController != null)
                {
                    return;
                }
                AppConfig.Network.AgentDataPort = "20400";
                AppConfig.Network.AgentControlPort = "20401";
                AppConfig.Network.AgentImagePort = "20402";
                AppConfig.Network.AgentAdvPort = "20403";
                DbManager.Instance.UpdateScheme(out string err);
                ServiceManager.Instance.Start();
            }
        }

        private static NcSockClient Connect(string port)
        {
            NcSockClient sock = new NcSockClient(8192) { Packet = new TcpPacket() };
            Assert.True(sock.Connect("127.0.0.1", Util.ToInt(port), 5000, out NcSockError err), err.Message);
            return sock;
        }

        /// <summary>
        /// A tablet on the control port: connects, sends a heartbeat and returns once the agent has recorded it.
        /// </summary>
        internal static NcSockClient ConnectTablet(out string port)
        {
            NcSockClient sock = Connect(AppConfig.Network.AgentControlPort);
            port = ((IPEndPoint)sock.Socket.LocalEndPoint).Port.ToString();
            Assert.True(sock.Send(new byte[] { (byte)HexCode.ENQ }, 5000, out NcSockError err), err.Message);

            AgentController control = ServiceManager.Instance.AgentController;
            for (int i = 0; i < 50 && !(control.tabletEnqInfoDic.TryGetValue("127.0.0.1", out TabletEnqInfo info) && info.TabletPort == port); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(port, control.tabletEnqInfoDic["127.0.0.1"].TabletPort);
            return sock;
        }

        private static JObject Request(string json)
        {
            NcSockClient sock = Connect(AppConfig.Network.AgentDataPort);
            Assert.True(sock.Send(Encoding.UTF8.GetBytes(json), 5000, out NcSockError err), err.Message);
            Assert.True(sock.Receicve(15000, out byte[] rdata, out err), err.Message);
            sock.Disconnect();
            return JObject.Parse(Encoding.UTF8.GetString(rdata));
        }

        [Fact]
        public void DataServer_answers_table_list()
        {
            StartAgent();
            JObject rsp = Request("{\"VERSION\":\"0010\",\"WORK_CD\":\"4000\"}");
            Assert.Equal("4001", (string)rsp["WORK_CD"]);
            Assert.Equal("E0000", (string)rsp["ERROR_CD"]);
        }

        [Fact]
        public void ControlServer_records_heartbeat_lists_tablet_and_pushes()
        {
            StartAgent();
            NcSockClient sock = ConnectTablet(out string port);
            AgentController control = ServiceManager.Instance.AgentController;

            JObject status = Request("{\"VERSION\":\"0010\",\"WORK_CD\":\"N930\"}");
            Assert.Equal("N931", (string)status["WORK_CD"]);
            Assert.Contains(status["TABLET_LIST"], t => (string)t["TABLET_PORT"] == port);

            control.SendToTablet("N920", "{\"WORK_CD\":\"N920\",\"ALR_CODE\":\"N\",\"ALR_ATTR3\":\"창가\"}", "127.0.0.1:" + port);
            Assert.True(sock.Receicve(5000, out byte[] rdata, out NcSockError err), err.Message);
            sock.Disconnect();
            Assert.Equal("창가", (string)JObject.Parse(Util.EucKr.GetString(rdata))["ALR_ATTR3"]);
        }

        [Theory]
        [InlineData("images", "AgentImagePort")]
        [InlineData("adv", "AgentAdvPort")]
        public void HttpServer_serves_file_from_its_folder(string folder, string portField)
        {
            StartAgent();
            // StartupPath is the test runner's folder here
            string dir = Application.StartupPath + "\\" + folder;
            bool made = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            string file = dir + "\\h4test_" + folder + ".bin";
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            try
            {
                string port = (string)typeof(AppConfig.Network).GetField(portField).GetValue(null);
                using (WebClient web = new WebClient())
                {
                    Assert.Equal(new byte[] { 1, 2, 3 }, web.DownloadData("http://127.0.0.1:" + port + "/h4test_" + folder + ".bin"));
                }
            }
            finally
            {
                File.Delete(file);
                if (made)
                {
                    Directory.Delete(dir);
                }
            }
        }

        private static byte[] Frame(char option, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes("\u0002J" + option + body.Length.ToString("D8"));
            return head.Concat(body).Concat(new byte[] { 0x03 }).ToArray();
        }

        [Fact]
        public void TcpPacket_whole_and_partial_frames()
        {
            TcpPacket packet = new TcpPacket();
            byte[] body = Encoding.UTF8.GetBytes("{\"WORK_CD\":\"4000\"}");
            byte[] frame = packet.Create(body);

            Assert.Equal(Frame('0', body), frame);
            Assert.Equal(NcSockPacketCheckResult.Complete, packet.Check(frame));
            Assert.Equal(body, packet.Parse(frame));
            Assert.Equal(NcSockPacketCheckResult.Continue, packet.Check(frame.Take(5).ToArray()));
            Assert.Equal(NcSockPacketCheckResult.Continue, packet.Check(frame.Take(frame.Length - 1).ToArray()));
        }

        [Fact]
        public void TcpPacket_compressed_frame_is_unzipped()
        {
            byte[] body = Encoding.UTF8.GetBytes("{\"TBL_LIST\":[" + string.Join(",", Enumerable.Repeat("\"001\"", 100)) + "]}");
            byte[] frame = Frame('1', Util.GZipCompress(body));

            Assert.Equal(NcSockPacketCheckResult.Complete, new TcpPacket().Check(frame));
            Assert.Equal(body, new TcpPacket().Parse(frame));
        }

        [Fact]
        public void TcpPacket_broken_frames_are_errors()
        {
            // no STX, unknown data type, unknown option, length not a number, no ETX after the body
            foreach (string frame in new[] { "X", "\u0002X", "\u0002J2", "\u0002J00000x01", "\u0002J000000001ab" })
            {
                Assert.Equal(NcSockPacketCheckResult.Error, new TcpPacket().Check(Encoding.ASCII.GetBytes(frame)));
            }
        }
    }
}

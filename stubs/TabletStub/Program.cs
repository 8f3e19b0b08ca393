// TabletStub: stands in for a table-order tablet, the client of the shop-PC agent (PlusOrderAgent).
// It speaks the agent's own framing (GartaZa.TcpPacket) over Nice.Com.Net.NcSockClient:
//   data    <host> <port> <json-or-@file>  sends one request to the data port (UTF-8) and prints the reply.
//   control <host> <port> [seconds]        connects to the control port, sends a heartbeat frame
//                                          (body = one ENQ byte) every 10 s and prints every push
//                                          (EUC-KR), for [seconds] (default: until killed).
// It listens on nothing; host and port come from the command line (use 127.0.0.1).
using GartaZa;
using Nice.Com;
using Nice.Com.Net;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace TabletStub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 4 && args[0] == "data")
            {
                return Data(args[1], int.Parse(args[2]), args[3]);
            }
            if (args.Length >= 3 && args[0] == "control")
            {
                return Control(args[1], int.Parse(args[2]), args.Length > 3 ? int.Parse(args[3]) : 0);
            }
            Console.Error.WriteLine("usage: TabletStub.exe data <host> <port> <json-or-@file>");
            Console.Error.WriteLine("       TabletStub.exe control <host> <port> [seconds]");
            return 2;
        }

        private static NcSockClient Connect(string host, int port)
        {
            NcSockClient sock = new NcSockClient(8192);
            sock.Packet = new TcpPacket();
            NcSockError err;
            if (!sock.Connect(host, port, 5000, out err))
            {
                Console.Error.WriteLine("connect failed: " + err.Message);
                return null;
            }
            return sock;
        }

        private static int Data(string host, int port, string json)
        {
            if (json.StartsWith("@"))
            {
                json = File.ReadAllText(json.Substring(1), Encoding.UTF8);
            }
            NcSockClient sock = Connect(host, port);
            if (sock == null)
            {
                return 1;
            }
            NcSockError err;
            byte[] rdata;
            if (!sock.Send(Encoding.UTF8.GetBytes(json), 10000, out err) || !sock.Receicve(60000, out rdata, out err))
            {
                Console.Error.WriteLine("request failed: " + err.Message);
                sock.Disconnect();
                return 1;
            }
            sock.Disconnect();
            Console.WriteLine(Encoding.UTF8.GetString(rdata));
            return 0;
        }

        private static int Control(string host, int port, int seconds)
        {
            NcSockClient sock = Connect(host, port);
            if (sock == null)
            {
                return 1;
            }
            ManualResetEvent closed = new ManualResetEvent(false);
            sock.OnSocketEvt += (sender, e) =>
            {
                if (e.EventType == NcSockEventType.Receive)
                {
                    Console.WriteLine("[push] " + Util.BytesToString(e.Data, Util.EucKr));
                    ((NcSockClient)sender).ReceicveAsync(out NcSockError rerr);
                }
                else if (e.EventType == NcSockEventType.Dispose || e.EventType == NcSockEventType.Error)
                {
                    Console.Error.WriteLine("[closed] " + e.Error?.Message);
                    closed.Set();
                }
            };
            NcSockError err;
            sock.ReceicveAsync(out err);
            Console.WriteLine("[connected] " + host + ":" + port);

            DateTime end = seconds > 0 ? DateTime.Now.AddSeconds(seconds) : DateTime.MaxValue;
            while (DateTime.Now < end)
            {
                if (!sock.Send(new byte[] { (byte)HexCode.ENQ }, 5000, out err))
                {
                    Console.Error.WriteLine("heartbeat failed: " + err.Message);
                    return 1;
                }
                TimeSpan wait = end - DateTime.Now;
                if (wait > TimeSpan.FromSeconds(10)) wait = TimeSpan.FromSeconds(10);
                if (closed.WaitOne(wait < TimeSpan.Zero ? TimeSpan.Zero : wait))
                {
                    return 1;
                }
            }
            sock.Disconnect();
            return 0;
        }
    }
}

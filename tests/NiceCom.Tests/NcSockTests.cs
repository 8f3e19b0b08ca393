using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Nice.Com;
using Nice.Com.Net;
using Xunit;

namespace NiceCom.Tests
{
    /// <summary>
    /// 시험용 틀: 4바이트 길이(BitConverter) + 본문.
    /// </summary>
    internal class LenPacket : INcSockPacket
    {
        public byte[] Create(byte[] data)
        {
            byte[] len = BitConverter.GetBytes(data.Length);
            return Util.Combine(len, data);
        }

        public NcSockPacketCheckResult Check(byte[] pdata)
        {
            if (pdata.Length < 4) return NcSockPacketCheckResult.Continue;
            int len = BitConverter.ToInt32(pdata, 0);
            return pdata.Length >= 4 + len ? NcSockPacketCheckResult.Complete : NcSockPacketCheckResult.Continue;
        }

        public byte[] Parse(byte[] pdata)
        {
            int len = BitConverter.ToInt32(pdata, 0);
            return pdata.Skip(4).Take(len).ToArray();
        }
    }

    public class NcSockTests
    {
        [Fact]
        public void Server_FramesInOneBurst_AllDelivered_HandlerThrowDoesNotStopIt()
        {
            NcSockServer server = new NcSockServer(4096) { Packet = new LenPacket() };
            BlockingCollection<string> got = new BlockingCollection<string>();
            server.OnSocketEvt += (s, e) =>
            {
                if (e.EventType != NcSockEventType.Receive) return;
                string text = Encoding.UTF8.GetString(e.Data);
                got.Add(text);
                if (text == "A") throw new InvalidOperationException("처리기 오류");   // 프로세스가 끝나면 안 된다
                server.Send(e.ClientID, Encoding.UTF8.GetBytes("re:" + text), out NcSockError se);
            };
            Assert.True(server.Start(20101, out NcSockError err), err.Message);
            try
            {
                NcSockClient client = new NcSockClient() { Packet = new LenPacket() };
                Assert.True(client.Connect("127.0.0.1", 20101, 3000, out err), err.Message);

                // 세 패킷 + 네 번째의 앞부분을 한 번에 보낸다.
                LenPacket p = new LenPacket();
                byte[] d = p.Create(Encoding.UTF8.GetBytes("DDDD"));
                byte[] burst = new[] { "A", "B", "C" }.Select(x => p.Create(Encoding.UTF8.GetBytes(x))).Aggregate(Util.Combine);
                client.Socket.Send(Util.Combine(burst, d.Take(5).ToArray()));
                System.Threading.Thread.Sleep(200);
                client.Socket.Send(d.Skip(5).ToArray());

                string[] seen = new string[4];
                for (int i = 0; i < 4; i++) Assert.True(got.TryTake(out seen[i], 5000), "수신 " + i);
                Assert.Equal(new[] { "A", "B", "C", "DDDD" }, seen);

                // 답장 두 개(B, C)가 한 번에 와도 하나씩 읽힌다.
                string replies = "";
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(client.Receicve(5000, out byte[] r, out err), err.Message);
                    replies += Encoding.UTF8.GetString(r) + ";";
                }
                Assert.Equal("re:B;re:C;re:DDDD;", replies);
                client.Disconnect();
            }
            finally { server.Stop(); }
        }
    }
}

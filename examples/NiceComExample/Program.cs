using System;
using System.IO;
using System.Text;
using System.Threading;
using Nice.Com;
using Nice.Com.Data;
using Nice.Com.Net;

namespace NiceComExample
{
    /// <summary>
    /// 예제용 틀: 4바이트 길이 + 본문.
    /// </summary>
    internal class LenPacket : INcSockPacket
    {
        public byte[] Create(byte[] data) { return Util.Combine(BitConverter.GetBytes(data.Length), data); }

        public NcSockPacketCheckResult Check(byte[] pdata)
        {
            if (pdata.Length < 4) return NcSockPacketCheckResult.Continue;
            return pdata.Length >= 4 + BitConverter.ToInt32(pdata, 0) ? NcSockPacketCheckResult.Complete : NcSockPacketCheckResult.Continue;
        }

        public byte[] Parse(byte[] pdata)
        {
            byte[] data = new byte[BitConverter.ToInt32(pdata, 0)];
            Array.Copy(pdata, 4, data, 0, data.Length);
            return data;
        }
    }

    internal static class Program
    {
        /// <summary>
        /// 사용법: mono NiceComExample.exe [포트, 기본 20150]
        /// </summary>
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? Util.ToInt(args[0]) : 20150;

            // 1. 소켓 왕복: 서버는 받은 글을 "echo: "를 붙여 돌려준다.
            NcSockServer server = new NcSockServer(4096) { Packet = new LenPacket() };
            server.OnSocketEvt += (s, e) =>
            {
                if (e.EventType == NcSockEventType.Receive)
                    server.Send(e.ClientID, Encoding.UTF8.GetBytes("echo: " + Encoding.UTF8.GetString(e.Data)), out NcSockError se);
            };
            if (!server.Start(port, out NcSockError err)) { Console.WriteLine("서버 시작 오류: " + err.Message); return 1; }

            NcSockClient client = new NcSockClient() { Packet = new LenPacket() };
            if (!client.Connect("127.0.0.1", port, 3000, out err)) { Console.WriteLine("접속 오류: " + err.Message); return 1; }
            client.Send(Encoding.UTF8.GetBytes("안녕하세요"), 3000, out err);
            if (!client.Receicve(3000, out byte[] rdata, out err)) { Console.WriteLine("수신 오류: " + err.Message); return 1; }
            Console.WriteLine("socket: " + Encoding.UTF8.GetString(rdata));
            client.Disconnect();
            server.Stop();

            // 2. SQLite: DbHelper로 표를 만들고, 넣고, 읽는다.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.db3");
            File.Delete(path);
            using (DbHelper db = DbHelper.Create(new DbConnectInfo(DBMSType.SQLite, path)))
            {
                db.ExcuteNonQuery("CREATE TABLE MENU (CD TEXT PRIMARY KEY, NM TEXT, PRICE INTEGER)");
                db.Parameters.SetParam(new DbParam("CD", DbDataType.STRING), new DbParam("NM", DbDataType.STRING), new DbParam("PRICE", DbDataType.INT));
                db.Parameters.SetValue("001", "김치찌개", 9000);
                db.ExcuteNonQuery("INSERT INTO MENU VALUES (@CD, @NM, @PRICE)", true);
                db.Parameters.SetValue("002", "된장찌개", 8500);
                db.ExcuteNonQuery("INSERT INTO MENU VALUES (@CD, @NM, @PRICE)", true);

                if (db.ExcuteQuery("SELECT CD, NM, PRICE FROM MENU ORDER BY CD") < 0) { Console.WriteLine("조회 오류: " + db.ErrorMessage); return 1; }
                Console.WriteLine("sqlite: " + db.ResultDt.DataTableToJarray().ToString(Newtonsoft.Json.Formatting.None));
            }
            return 0;
        }
    }
}

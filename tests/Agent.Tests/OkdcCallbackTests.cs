using GartaZa;
using Nice.Com;
using Nice.Com.Net;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// OKPOS 콜백: FrmMain 이 libOKDC.so 에 등록한 콜백이 POS 대역에 넣은 문서를 받아 태블릿 제어 연결로 N800 을 보낸다
    /// </summary>
    [Collection("ServiceManager")]
    public class OkdcCallbackTests
    {
        [Fact]
        public void PosCallback_KnownCommandPushesN800_UnknownNone()
        {
            const int posPort = 21601;
            SyncTests.UseOkdc(posPort);
            ServerTests.StartAgent();
            var stubs = SyncTests.StartStubs(0, posPort, Path.Combine(Path.GetTempPath(), "okdctest_" + Guid.NewGuid().ToString("N")));
            NcSockClient sock = null;
            try
            {
                sock = ServerTests.ConnectTablet(out string port);
                using (FrmMain main = new FrmMain())
                {
                    typeof(FrmMain).GetMethod("RegOKDCCallback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
                    Assert.NotNull(main.callBackOKDC);

                    string doc = "{\"COMMAND\": \"callback/master_change\", \"DATA\": {\"MSG\": \"창가\", \"CHG_DT\": \"2026-12-14T10:00:00+09:00\"}}";
                    using (WebClient web = new WebClient())
                    {
                        // 모르는 명령이 먼저: 태블릿에 갔다면 첫 푸시가 그것이다
                        web.UploadData("http://127.0.0.1:" + posPort + "/okdc/callback", Encoding.UTF8.GetBytes("{\"COMMAND\":\"callback/unknown\"}"));
                        web.UploadData("http://127.0.0.1:" + posPort + "/okdc/callback", Encoding.UTF8.GetBytes(doc));
                    }

                    Assert.True(sock.Receicve(10000, out byte[] rdata, out NcSockError err), err.Message);
                    JObject push = JObject.Parse(Util.EucKr.GetString(rdata));
                    Assert.Equal("N800", (string)push["WORK_CD"]);
                    Assert.Equal("callback/master_change", (string)push["CALLBACK_CD"]);
                    Assert.Equal(doc, (string)push["POS_CALLBACK_DATA"]);
                }
            }
            finally
            {
                OKDCManager.UNRegServerCallback();
                sock?.Disconnect();
                stubs.Kill();
            }
        }
    }
}

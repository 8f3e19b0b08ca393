using GartaZa;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 최초 실행: FrmLogin → CT010 → FrmCertification 매장 선택 → 저장 → CT020 (FrmMain.Certification)
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStart_RefusedLoginShowsRetMsg_ThenChosenShopIsSavedAndCertified()
        {
            // 작은 가짜 ASP (127.0.0.1:20300): 비밀번호 "pw"만 받아들인다
            var received = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:20300/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    string req = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (received) received.Add(ctx.Request.Url.AbsolutePath + " " + req);
                    string reply = req.Contains("SRID=\"CT020\"") ? "<TSP-NVP><TXJM-FD SRID=\"CT020\" RETCD=\"0000\" RETMSG=\"\"/></TSP-NVP>"
                        : req.Contains("INST_USER_PWD=\"pw\"") ? "<TSP-NVP><TXJM-FD SRID=\"CT010\" RETCD=\"0000\" RETMSG=\"\"/><DATA-DT SHOP_CD=\"S001\" SHOP_NM=\"테스트매장\" POS_NO=\"01\"/></TSP-NVP>"
                        : "<TSP-NVP><TXJM-FD SRID=\"CT010\" RETCD=\"1001\" RETMSG=\"비밀번호가 일치하지 않습니다.\"/></TSP-NVP>";
                    byte[] b = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();

            string url0 = AppConfig.Network.AspServUrl;
            AppConfig.Network.AspServUrl = "http://127.0.0.1:20300";
            string refusedMsg = null;
            bool ok = false;
            try
            {
                // 사람 대신 열린 대화상자를 채우고 누른다 (첫 로그인은 틀린 비밀번호)
                var ui = new Thread(() =>
                {
                    int logins = 0;
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is FrmLogin login && login.Visible)
                            {
                                if (logins == 1) refusedMsg = login.lblMsg.Text;
                                login.Controls["TxtUserId"].Text = "inst";
                                login.Controls["TxtPassword"].Text = logins++ == 0 ? "wrong" : "pw";
                                ((Button)login.Controls["btnLogin"]).PerformClick();
                                return;
                            }
                            if (f is FrmCertification cert && cert.Visible)
                            {
                                cert.lstShopList.Items[0].Focused = true;
                                cert.lstShopList.Items[0].Selected = true;
                                ((Button)cert.Controls["btnSave"]).PerformClick();
                                return;
                            }
                        }
                    };
                    timer.Start();
                    ok = new FrmMain().Certification();
                    timer.Dispose();
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(ui.Join(60000));

                Assert.True(ok);
                Assert.Equal("비밀번호가 일치하지 않습니다.", refusedMsg);
                Assert.Equal("S001", AppConfig.Shop.Code);
                Assert.Equal("01", AppConfig.Shop.PosNo);
                Assert.Equal(3, received.Count);
                Assert.StartsWith("/SvrApp/CT000.java ", received[2]);
                Assert.Contains("SRID=\"CT020\"", received[2]);
                Assert.Contains("SHOP_CD=\"S001\"", received[2]);
                // 저장된 설정 파일에서 다시 읽힌다
                var map = new ExeConfigurationFileMap { ExeConfigFilename = typeof(AppConfig).Assembly.Location + ".config" };
                Assert.Equal("S001", ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["Shop.Code"].Value);
            }
            finally
            {
                listener.Stop();
                AppConfig.Network.AspServUrl = url0;
                AppConfig.Shop.Code = AppConfig.Shop.Name = AppConfig.Shop.PosNo = "";
                AppConfig.Save();
            }
        }
    }
}

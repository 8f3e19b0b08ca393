using GartaZa;
using Newtonsoft.Json.Linq;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 최초 실행: FrmLogin → CT010 → FrmCertification 매장 선택 → 저장 → CT020 (FrmMain.Certification), ASP 대역(stubs/Stubs)으로
    /// </summary>
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            AppConfig.Shop.Code = AppConfig.Shop.Name = AppConfig.Shop.PosNo = "";
            AppConfig.Save();
        }

        [Fact]
        public void FirstStart_RefusedLoginShowsRetMsg_ThenChosenShopIsSavedAndCertified()
        {
            bool ok = FirstStart(20300, "wrong", dataDir => { }, out string refusedMsg, out string[] asp);

            Assert.True(ok);
            Assert.Equal("아이디 또는 비밀번호가 일치하지 않습니다.", refusedMsg);
            Assert.Equal("S0001", AppConfig.Shop.Code);
            Assert.Equal("01", AppConfig.Shop.PosNo);
            Assert.Equal(3, asp.Length);
            Assert.Contains(" /SvrApp/CT000.java CT020 ", asp[2]);
            Assert.Contains("SHOP_CD=\"S0001\"", asp[2]);
            // 저장된 설정 파일에서 다시 읽힌다
            Assert.Equal("S0001", SavedShopCode());
        }

        [Fact]
        public void FirstStart_RefusedCertification_ReturnsFalseAndNextStartAsksAgain()
        {
            // 매장을 고른 뒤 설치자의 매장이 ASP에서 빠진다 (대역은 요청마다 asp.json 을 다시 읽는다) → CT020 거절
            bool ok = FirstStart(20310, "1234", dataDir =>
            {
                string file = Path.Combine(dataDir, "asp.json");
                JObject data = JObject.Parse(File.ReadAllText(file));
                data["installers"][0]["shops"] = new JArray();
                File.WriteAllText(file, data.ToString());
            }, out _, out string[] asp);

            Assert.False(ok);
            Assert.Contains(" CT020 ", asp[asp.Length - 1]);
            Assert.Equal("", AppConfig.Shop.Code);
            // 다음 시작은 Shop.Code 가 비어 있어 다시 로그인부터 묻는다
            Assert.Equal("", SavedShopCode());
        }

        [Fact]
        public void FirstStart_ClosingLoginWindow_EndsProgram()
        {
            // 에이전트 사본 (Shop.Code 없음) 을 따로 띄우고, 창 관리자가 닫기 버튼에 보내는 WM_DELETE_WINDOW 를 로그인 창에 보낸다
            string dir = Path.Combine(Path.GetTempPath(), "closetest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.GetDirectoryName(typeof(AppConfig).Assembly.Location)))
                if (Path.GetFileName(f) != "data.db3") File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            Process agent = Process.Start(new ProcessStartInfo("mono", "PlusOrderAgent.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true });
            IntPtr display = XOpenDisplay(null);
            try
            {
                IntPtr login = IntPtr.Zero;
                for (int i = 0; i < 150 && login == IntPtr.Zero; i++)
                {
                    Thread.Sleep(200);
                    XQueryTree(display, XDefaultRootWindow(display), out _, out _, out IntPtr children, out int n);
                    for (int k = 0; k < n; k++)
                    {
                        IntPtr w = Marshal.ReadIntPtr(children, k * IntPtr.Size);
                        if (XFetchName(display, w, out IntPtr name) != 0 && Marshal.PtrToStringAnsi(name) == "로그인") login = w;
                    }
                }
                Assert.NotEqual(IntPtr.Zero, login);
                var ev = new XClientMessageEvent { type = 33, window = login, message_type = XInternAtom(display, "WM_PROTOCOLS", false), format = 32, l0 = XInternAtom(display, "WM_DELETE_WINDOW", false) };
                XSendEvent(display, login, false, IntPtr.Zero, ref ev);
                XFlush(display);

                // Application.Exit 가 되풀이되면 스택이 넘치고, 바깥 메시지 루프가 남으면 끝나지 않는다
                Assert.True(agent.WaitForExit(10000));
                Assert.Equal(0, agent.ExitCode);
                Assert.DoesNotContain("overflow", agent.StandardError.ReadToEnd(), StringComparison.OrdinalIgnoreCase);
            }
            finally
            {
                if (!agent.HasExited) agent.Kill();
                XCloseDisplay(display);
            }
        }

        [StructLayout(LayoutKind.Explicit, Size = 192)]
        struct XClientMessageEvent
        {
            [FieldOffset(0)] public int type;
            [FieldOffset(32)] public IntPtr window;
            [FieldOffset(40)] public IntPtr message_type;
            [FieldOffset(48)] public int format;
            [FieldOffset(56)] public IntPtr l0;
        }
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr w, out IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr w, bool propagate, IntPtr mask, ref XClientMessageEvent ev);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);

        /// <summary>
        /// ASP 대역(--asp port, asp.json 사본)에 대고 FrmMain.Certification 을 STA 스레드에서 실행하며 사람 대신 창을 채운다:
        /// installer / firstPassword (거절되면 1234), 매장 목록 첫 줄을 골라 저장 (저장 직전 beforeSave(데이터 폴더)).
        /// </summary>
        static bool FirstStart(int port, string firstPassword, Action<string> beforeSave, out string refusedMsg, out string[] aspLog)
        {
            string root = SyncTests.Root();
            string dataDir = Path.Combine(Path.GetTempPath(), "starttest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            File.Copy(Path.Combine(root, "stubs", "data", "asp.json"), Path.Combine(dataDir, "asp.json"));
            Process stubs = SyncTests.StartStubs(port, 0, dataDir, dataDir);
            string url0 = AppConfig.Network.AspServUrl, msg = null;
            bool ok = false;
            try
            {
                AppConfig.Network.AspServUrl = "http://127.0.0.1:" + port;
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
                                if (logins == 1) msg = login.lblMsg.Text;
                                login.Controls["TxtUserId"].Text = "installer";
                                login.Controls["TxtPassword"].Text = logins++ == 0 ? firstPassword : "1234";
                                ((Button)login.Controls["btnLogin"]).PerformClick();
                                return;
                            }
                            if (f is FrmCertification cert && cert.Visible)
                            {
                                cert.lstShopList.Items[0].Focused = true;
                                cert.lstShopList.Items[0].Selected = true;
                                beforeSave(dataDir);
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
                refusedMsg = msg;
                aspLog = File.ReadAllLines(Path.Combine(dataDir, "asp.log"));
                return ok;
            }
            finally
            {
                stubs.Kill();
                AppConfig.Network.AspServUrl = url0;
                AppConfig.Save();
            }
        }

        static string SavedShopCode()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = typeof(AppConfig).Assembly.Location + ".config" };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["Shop.Code"].Value;
        }
    }
}

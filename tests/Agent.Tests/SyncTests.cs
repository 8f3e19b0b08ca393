using GartaZa;
using Nice.Com.Data;
using GartaZa.data.model.Pos;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 동기화: ASP 마스터/환경설정 → data.db3 + AppConfig, 이어서 POS 마스터 (stubs/Stubs 대역을 띄워서); 테스트 모드는 보내지 않음
    /// </summary>
    [Collection("ServiceManager")]
    public class SyncTests
    {
        [Fact]
        public void Sync_MetaShop_FillsAspMastersSettingsAndPosTables()
        {
            Sync("S0001", "1", 20800, outDir =>
            {
                Assert.Equal(PosType.META, AppConfig.GetPosType());
                Assert.Equal(27, Count("SELECT COUNT(*) FROM SCD_ENVPS_T WHERE SHOP_CD = 'S0001'"));
                Assert.Equal(6, Count("SELECT COUNT(*) FROM TBO_TABLE_T"));
                Assert.Equal(5, Count("SELECT COUNT(*) FROM SCD_PRODM_T WHERE SHOP_CD = 'S0001'"));
            });
        }

        [Fact]
        public void Sync_OkposShop_ThroughOkdc_FillsAspSettingsAndPagedPosTables()
        {
            Sync("S0002", "2", 20810, outDir =>
            {
                Assert.Equal(PosType.OKPOS, AppConfig.GetPosType());
                Assert.Equal("OKCONN-0002", AppConfig.Shop.CONNKEY);
                // 72 tables come in two pages of 70 (TOTAL_PAGE_COUNT 2)
                Assert.Equal(72, Count("SELECT COUNT(*) FROM TBO_TABLE_T"));
                Assert.Equal(27, Count("SELECT COUNT(*) FROM SCD_ENVPS_T WHERE SHOP_CD = 'S0002'"));
            });
        }

        [Fact]
        public void Sync_TestMode9999_SendsNothingToAspOrPos()
        {
            Sync("S0001", "9999", 21510, outDir =>
            {
                Assert.False(File.Exists(Path.Combine(outDir, "asp.log")));
                Assert.False(File.Exists(Path.Combine(outDir, "pos.log")));
                Assert.Equal(PosType.SAMPLE, AppConfig.GetPosType());
            });
        }

        [Fact]
        public void ConvertSubProductInfo_SetProductKeepsEverySetGroupInSeqOrder()
        {
            var res = new GetSetGroupInfo_Res();
            res.SETGRP_INFO.Add(new SetGroupInfo { PROD_CD = "P1", GROUP_NO = "G2", SEQ = 2 });
            res.SETGRP_INFO.Add(new SetGroupInfo { PROD_CD = "P1", GROUP_NO = "G1", SEQ = 1 });
            object[] args = { res, null };
            Assert.True((bool)typeof(SyncManager).GetMethod("ConvertSubProductInfo", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(GetSetGroupInfo_Res), typeof(Dictionary<string, JArray>).MakeByRefType() }, null).Invoke(new SyncManager(), args));
            Assert.Equal(new[] { "G1", "G2" }, ((Dictionary<string, JArray>)args[1])["P1"].Select(row => (string)row["GROUP_NO"]));
        }

        [Fact]
        public void StrtUpdateProcess_RunsAutoUpdateBesideAgent_StagesZipAndReturnsOne()
        {
            // AutoUpdate.exe 는 Application.StartupPath (테스트에서는 xunit 러너 폴더) 에서 찾는다
            string here = Path.GetDirectoryName(typeof(SyncTests).Assembly.Location), startup = Application.StartupPath;
            string[] files = { "AutoUpdate.exe", "Nice.Com.dll", "ICSharpCode.SharpZipLib.dll", "Newtonsoft.Json.dll" };
            var stub = Process.Start(new ProcessStartInfo("/usr/bin/python3", "update_stub.py 21520 21521 data " + Path.GetTempFileName())
                { WorkingDirectory = Path.Combine(Root(), "stubs", "update"), UseShellExecute = false });
            Environment.SetEnvironmentVariable("AUTOUPDATE_URL", "http://127.0.0.1:21520/update/updatecheck.json");
            try
            {
                WaitPort(21521);
                foreach (string f in files) File.Copy(Path.Combine(here, f), Path.Combine(startup, f), true);

                Assert.Equal(1, new SyncManager().StrtUpdateProcess("0", "PLUSORDERAGENT", "1100", "1.0.0.0"));
                Assert.True(File.Exists(Path.Combine(startup, "update", "doc", "version.txt")));
            }
            finally
            {
                stub.Kill();
                Environment.SetEnvironmentVariable("AUTOUPDATE_URL", null);
                foreach (string f in files) File.Delete(Path.Combine(startup, f));
                if (Directory.Exists(Path.Combine(startup, "update"))) Directory.Delete(Path.Combine(startup, "update"), true);
            }
        }

        /// <summary>
        /// Starts the stand-ins on port..port+1, points the agent at them, runs SyncManager.Sync for the shop (H02 of
        /// the ASP data sets the POS type), checks, then puts the settings back.
        /// </summary>
        static void Sync(string shopCd, string posType, int port, Action<string> check)
        {
            string outDir = Path.Combine(Path.GetTempPath(), "synctest_" + Guid.NewGuid().ToString("N"));
            UseOkdc(port + 1);
            var stubs = StartStubs(port, port + 1, outDir);
            string[] saved = { AppConfig.Network.AspServUrl, AppConfig.Network.PosServIp, AppConfig.Network.PosServPort, AppConfig.Shop.Code, AppConfig.Shop.PosNo, AppConfig.ShopEnv.PosType };
            try
            {
                AppConfig.Network.AspServUrl = "http://127.0.0.1:" + port;
                AppConfig.Network.PosServIp = "127.0.0.1";
                AppConfig.Network.PosServPort = (port + 1).ToString();
                AppConfig.Shop.Code = shopCd;
                AppConfig.Shop.PosNo = "01";
                AppConfig.ShopEnv.PosType = posType;
                DbManager.Instance.UpdateScheme(out string err);
                Exec("UPDATE RECV_SEQ_T SET LAST_SEQ = 0");

                new SyncManager().Sync(false);
                check(outDir);
            }
            finally
            {
                stubs.Kill();
                AppConfig.Network.AspServUrl = saved[0];
                AppConfig.Network.PosServIp = saved[1];
                AppConfig.Network.PosServPort = saved[2];
                AppConfig.Shop.Code = saved[3];
                AppConfig.Shop.PosNo = saved[4];
                AppConfig.ShopEnv.PosType = saved[5];
                AppConfig.Save();
            }
        }

        /// <summary>OKDC.dll → libOKDC.so (dllmap) beside the agent, asking the POS stand-in on posPort.</summary>
        internal static void UseOkdc(int posPort)
        {
            string agentDir = Path.GetDirectoryName(typeof(SyncManager).Assembly.Location);
            // never overwrite a loaded copy
            string lib = Path.Combine(Root(), "stubs", "okdc", "libOKDC.so");
            if (File.Exists(lib) && !File.Exists(Path.Combine(agentDir, "libOKDC.so")))
                File.Copy(lib, Path.Combine(agentDir, "libOKDC.so"));
            Environment.SetEnvironmentVariable("OKDC_PORT", posPort.ToString());
        }

        /// <summary>Starts stubs/Stubs with the ASP and POS stand-ins (port 0 = off) on dataDir (default stubs/data), keeping what they get in outDir; returns once the POS (else the ASP) listens.</summary>
        internal static Process StartStubs(int aspPort, int posPort, string outDir, string dataDir = null)
        {
            string root = Root();
            var stubs = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --asp {1} --pos {2} --robot 0 --drive 0 --data \"{3}\" --out \"{4}\"",
                StubsExe(root), aspPort, posPort, dataDir ?? Path.Combine(root, "stubs", "data"), outDir)) { UseShellExecute = false, RedirectStandardOutput = true });
            WaitPort(posPort > 0 ? posPort : aspPort);
            return stubs;
        }

        internal static string Root([CallerFilePath] string file = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }

        /// <summary>The newest built Stubs.exe: stubs/Stubs/bin/*/ or, with --artifacts-path, the sibling bin/Stubs/*/.</summary>
        internal static string StubsExe(string root)
        {
            string here = Path.GetDirectoryName(typeof(SyncTests).Assembly.Location);
            var dirs = new[] { Path.Combine(root, "stubs", "Stubs", "bin"), Path.Combine(here, "..", "..", "Stubs") }.Where(Directory.Exists);
            return dirs.SelectMany(d => Directory.GetFiles(d, "Stubs.exe", SearchOption.AllDirectories))
                       .OrderByDescending(File.GetLastWriteTimeUtc).First();
        }

        internal static void WaitPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        static void Exec(string sql)
        {
            using (DbHelper db = DbHelper.Create(new DbConnectInfo(DBMSType.SQLite, "data.db3"), IsDbTrans.NO))
                db.ExcuteNonQuery(sql);
        }

        static int Count(string sql)
        {
            using (DbHelper db = DbHelper.Create(new DbConnectInfo(DBMSType.SQLite, "data.db3"), IsDbTrans.NO))
            {
                db.ExcuteQuery(sql);
                return Convert.ToInt32(db.ResultDt.Rows[0][0]);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using AutoUpdate;
using Xunit;

namespace AutoUpdate.Tests
{
    /// <summary>
    /// stubs/update 의 업데이트 서버 대역 (HTTP 20201, FTP 20202)
    /// </summary>
    public class UpdateStandIn : IDisposable
    {
        public const string Url = "http://127.0.0.1:20201/update/updatecheck.json";
        private readonly Process _proc;

        public UpdateStandIn()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "update");
            _proc = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"update_stub.py 20201 20202 data {Path.GetTempFileName()}") { WorkingDirectory = dir, UseShellExecute = false });

            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", 20202).Close(); return; } catch { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            _proc.Kill();
            _proc.Dispose();
        }
    }

    public class AutoUpdateTests : IClassFixture<UpdateStandIn>
    {
        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "au_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static int RunAutoUpdate(params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "AutoUpdate.exe \"" + string.Join("\" \"", args) + "\"")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
            };
            psi.EnvironmentVariables["AUTOUPDATE_URL"] = UpdateStandIn.Url;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";

            using (Process p = Process.Start(psi))
            {
                p.WaitForExit(60000);
                return p.ExitCode;
            }
        }

        [Fact]
        public void JobA_NewerVersionOnServer_StagesZipFilesAndExitsOne()
        {
            string main = NewDir();

            Assert.Equal(1, RunAutoUpdate(main, main + "\\update", "0", "0", "1.0.0.0", "PLUSORDERAGENT", "001"));
            Assert.Equal("1.1.0.0\n", File.ReadAllText(Path.Combine(main, "update", "doc", "version.txt")));
            Assert.False(File.Exists(Path.Combine(main, "update", "update_files.zip")));
        }

        [Fact]
        public void JobB_AppliesStagedFilesAndRelaunchesUpperCasedProcessName()
        {
            string main = NewDir();
            string upd = Path.Combine(main, "update");
            Directory.CreateDirectory(Path.Combine(upd, "doc"));
            Directory.CreateDirectory(Path.Combine(upd, "log"));
            File.WriteAllText(Path.Combine(upd, "doc", "version.txt"), "new");
            File.WriteAllText(Path.Combine(upd, "log", "AutoUpdate_x.log"), "update log");
            File.WriteAllText(Path.Combine(main, "PlusOrderAgent.exe"),
                "#!/bin/sh\necho \"$*\" > \"$(dirname \"$0\")/relaunched.txt\"\n");
            Process.Start("chmod", "+x " + Path.Combine(main, "PlusOrderAgent.exe")).WaitForExit();

            Assert.Equal(0, RunAutoUpdate(main, main + "\\update", "1", "0", "1.0.0.0", "PLUSORDERAGENT", "001"));

            string relaunched = Path.Combine(main, "relaunched.txt");
            for (int i = 0; i < 50 && !File.Exists(relaunched); i++)
                Thread.Sleep(100);

            Assert.Equal("2\n", File.ReadAllText(relaunched));
            Assert.Equal("new", File.ReadAllText(Path.Combine(main, "doc", "version.txt")));
            Assert.False(Directory.Exists(Path.Combine(main, "log")));
            Assert.True(File.Exists(Path.Combine(upd, "doc", "version.txt")));
        }

        [Fact]
        public void CheckUpdate_SameVersion_ReturnsZero()
        {
            Assert.Equal(0, UpdateManager.CheckUpdate("1.1.0.0", "001", UpdateStandIn.Url, "", out DownloadInfo dInfo, out string msg));
        }

        [Fact]
        public void CheckUpdate_UnreachableUrl_ReturnsNegativeWithMessage()
        {
            Assert.True(UpdateManager.CheckUpdate("1.0.0.0", "001", "http://127.0.0.1:20299/update/updatecheck.json", "",
                out DownloadInfo dInfo, out string msg) < 0);
            Assert.NotEqual("", msg);
        }

        [Fact]
        public void DownloadUpdate_MissingRemoteFile_ReturnsNegativeWithMessage()
        {
            DownloadInfo dInfo = new DownloadInfo { FtpIp = "127.0.0.1", FtpPort = 20202, UserName = "upd", Password = "upd1234", FileName = "agent/none.zip" };

            Assert.True(new UpdateManager().DownloadUpdate(dInfo, Path.Combine(NewDir(), "u.zip"), null, out string msg) < 0);
            Assert.NotEqual("", msg);
        }
    }
}

using System;
using System.Diagnostics;
using GartaZa;

namespace PlusOrderAgent.Util
{
    /// <summary>
    /// Windows 방화벽 인바운드 규칙 (netsh advfirewall). 관리자 권한이 필요하다.
    /// netsh가 없는 곳(Mono/Linux)에서는 아무것도 하지 않는다.
    /// </summary>
    public static class Firewall
    {
        const string TAG = "Firewall";

        /// <summary>
        /// TCP 포트 허용 규칙 추가
        /// </summary>
        public static bool Add(string ruleName, int port)
        {
            return Netsh(string.Format("advfirewall firewall add rule name=\"{0}\" dir=in action=allow protocol=TCP localport={1}", ruleName, port));
        }

        /// <summary>
        /// 규칙 삭제
        /// </summary>
        public static bool Delete(string ruleName)
        {
            return Netsh(string.Format("advfirewall firewall delete rule name=\"{0}\"", ruleName));
        }

        /// <summary>
        /// netsh 실행 (예외를 던지지 않는다)
        /// </summary>
        static bool Netsh(string args)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return false;
            try
            {
                using (Process p = Process.Start(new ProcessStartInfo("netsh", args) { CreateNoWindow = true, UseShellExecute = false }))
                {
                    p.WaitForExit(10000);
                    return p.HasExited && p.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write("방화벽 설정 오류: " + ex.Message, LogOption.File, LogLevel.Error, TAG);
                return false;
            }
        }
    }
}

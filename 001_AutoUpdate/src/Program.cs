/*
 * Runs the updater in one of two modes chosen by the RunType argument. Any RunType other than 1
 * asks UpdateManager.CheckUpdate whether there is an update and downloads the archive it describes
 * into the update folder, feeding progress to FrmUpdate. It then unzips the archive there and
 * exits with code 1 only if all of that succeeded; every other outcome exits with 0. RunType 1
 * calls ApplyUpdate with the update and main folders and then starts the main program's executable
 * with argument 2. No Application.Run loop is started, so the form repaints only during the
 * explicit Application.DoEvents calls between steps.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Nice.Com;

namespace AutoUpdate
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // GetCommandLineArgs puts the executable path at index 0, so the six required
            // parameters sit at 1 to 6 and a length below 7 means one is missing.
            string[] args = Environment.GetCommandLineArgs();

            // AutoUpdate.exe [MainPath] [UpdatePath] [Type] [Auto] [Version] [Name] [ReqVersion]
            if (args.Length < 7)
            {
                Environment.ExitCode = 0;
                return;
            }

            // params
            UpdateArgs uArgs = new UpdateArgs();
            uArgs.MainPath = args[1];
            uArgs.UpdatePath = args[2];
            uArgs.RunType = args[3];
            uArgs.AutoUpdate = args[4];
            uArgs.CurrVersion = args[5];
            uArgs.ProcessName = args[6];

            // Exactly six parameters leave ReqVersion at "001"; with more, only index 7 is used
            // and any further arguments are ignored.
            if (args.Length == 7)
                uArgs.ReqVersion = "001";
            else
                uArgs.ReqVersion = args[7];
                        
            // Url 뒤에 \ 붙이지 말 것. (환경 변수 AUTOUPDATE_URL 이 있으면 그 주소를 사용)
            string url = Environment.GetEnvironmentVariable("AUTOUPDATE_URL") ?? @"https://www.sample-order.example/update/updatecheck.json";

            // A single trailing backslash is trimmed because later code appends its own separator,
            // as in the zip path below.
            if (uArgs.MainPath.Length > 0)
            {
                char ch = uArgs.MainPath[uArgs.MainPath.Length - 1];

                if (ch == '\\')
                {
                    uArgs.MainPath = uArgs.MainPath.Substring(0, uArgs.MainPath.Length - 1);
                }
            }

            if (uArgs.UpdatePath.Length > 0)
            {
                char ch = uArgs.UpdatePath[uArgs.UpdatePath.Length - 1];

                if (ch == '\\')
                {
                    uArgs.UpdatePath = uArgs.UpdatePath.Substring(0, uArgs.UpdatePath.Length - 1);
                }
            }

            LogManager.Instance.Write($"UpdateArgs MainPath : {uArgs.MainPath}", "Main");
            LogManager.Instance.Write($"UpdateArgs UpdatePath : {uArgs.UpdatePath}", "Main");
            LogManager.Instance.Write($"UpdateArgs RunType : {uArgs.RunType}", "Main");
            LogManager.Instance.Write($"UpdateArgs AutoUpdate : {uArgs.AutoUpdate}", "Main");
            LogManager.Instance.Write($"UpdateArgs ProcessName : {uArgs.ProcessName}", "Main");
            LogManager.Instance.Write($"UpdateArgs CurrVersion : {uArgs.CurrVersion}", "Main");
            LogManager.Instance.Write($"UpdateArgs ReqVersion : {uArgs.ReqVersion}", "Main");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            UpdateManager updManager = new UpdateManager();
            FrmUpdate frmUpdate = new FrmUpdate(updManager);

            // Type 매개 변수가 1이 아니면 업데이트를 확인하고 다운로드함.
            if (uArgs.RunType != "1")
            {
                LogManager.Instance.Write("업데이트를 확인하고 있습니다.", "Main");
                frmUpdate.SetLabel("업데이트를 확인하고 있습니다.");
                frmUpdate.VisibleButton(false);
                frmUpdate.Show();

                // With no message loop running, DoEvents is what lets the newly shown form paint
                // before the blocking check starts.
                Application.DoEvents();

                // 업데이트 체크
                int result = UpdateManager.CheckUpdate(
                    uArgs.CurrVersion, uArgs.ReqVersion, url, "", out DownloadInfo dInfo, out string msg);

                LogManager.Instance.Write($"UpdateManager.CheckUpdate Result : {result}", "Main");


                // A result below 1 stops the update: a negative result is an error whose message
                // stays on screen for one second, while zero exits quietly with code 0.
                if (result < 1)
                {
                    // 오류 발생
                    if(result < 0)
                    {
                        LogManager.Instance.Write(msg, "Main");
                        frmUpdate.SetLabel(msg);
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }                    

                    Environment.ExitCode = 0;
                    return;
                }

                // 업데이트 파일 다운로드
                LogManager.Instance.Write("업데이트 파일을 다운로드 중입니다.", "Main");
                frmUpdate.SetLabel("업데이트 파일을 다운로드 중입니다.");
                frmUpdate.VisibleButton(true);
                Application.DoEvents();

                // The update folder is passed to Util.DirectoryClear before the archive is
                // downloaded into it.
                Util.DirectoryClear(uArgs.UpdatePath, true);

                string localFile = uArgs.UpdatePath + @"\" + "update_files.zip";

                // SetProgress accepts calls from any thread by marshalling them to the form's
                // thread.
                result = updManager.DownloadUpdate(dInfo, localFile, (state) =>
                {
                    frmUpdate.SetProgress(state);
                }, out msg);

                LogManager.Instance.Write($"UpdateManager.DownloadUpdate Result : {result}", "Main");

                // Same convention as the check: negative means an error with a message, and zero
                // ends without showing anything.
                if (result < 1)
                {
                    // 오류 발생
                    if (result < 0)
                    {
                        LogManager.Instance.Write(msg, "Main");

                        frmUpdate.SetLabel(msg);
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }

                    Environment.ExitCode = 0;
                    return;
                }

                // 압축 해제
                LogManager.Instance.Write("압축을 해제 중입니다.", "Main");
                frmUpdate.SetLabel("압축을 해제 중입니다.");
                frmUpdate.VisibleButton(true);
                Application.DoEvents();

                bool unzip = Util.UnzipFile(localFile, uArgs.UpdatePath);

                if (!unzip)
                {
                    LogManager.Instance.Write($"압축 해제 중 오류가 발생하였습니다.", "Main");

                    frmUpdate.SetLabel("압축 해제 중 오류가 발생하였습니다.");
                    Application.DoEvents();
                    Thread.Sleep(1000);

                    Environment.ExitCode = 0;
                    return;
                }

                // Failing to delete the archive is ignored; the extracted files are already in
                // place, so the run still ends with code 1.
                try
                {
                    File.Delete(localFile);
                }
                catch
                {
                    // Zip 파일 삭제 실패..
                }

                Environment.ExitCode = 1;
                return;
            }
            // Type 매개 변수가 1이면 업데이트를 적용함.
            else if (uArgs.RunType == "1")
            {
                LogManager.Instance.Write("업데이트를 적용하고 있습니다.", "Main");
                frmUpdate.SetLabel("업데이트를 적용하고 있습니다.");
                frmUpdate.VisibleButton(false);
                frmUpdate.Show();
                Application.DoEvents();

                // WPF 창이 멈추는 경우가 발생하여 대기시간을 두고 처리하도록 함. (정확한 원인을 파악하지는 못함)
                Thread.Sleep(1000);

                // 업데이트 실행
                UpdateManager.ApplyUpdate(uArgs.UpdatePath, uArgs.MainPath);
                frmUpdate.SetProgress(100);

                // 잠시 멈췄다가 재실행
                for ( int i = 0 ; i < 10 ; i++ )
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                // 업데이트 성공 여부에 상관 없이 메인 프로그램 실행
                using ( System.Diagnostics.Process process = new System.Diagnostics.Process() )
                {
                    // 프로세스명은 대문자로 전달될 수 있으므로 대소문자 구분 없이 찾음. (Linux)
                    process.StartInfo.FileName = Array.Find(Directory.GetFiles(uArgs.MainPath, "*.exe"),
                        f => string.Equals(Path.GetFileNameWithoutExtension(f), uArgs.ProcessName, StringComparison.OrdinalIgnoreCase))
                        ?? Path.Combine(uArgs.MainPath, uArgs.ProcessName + ".exe");
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.Arguments = "2";                    
                    // Disposing the Process object at the end of the using block releases only the
                    // handle; the started program keeps running.
                    process.Start();
                }
            }

            // Reached only after the apply branch, so applying reports exit code 0.
            Environment.ExitCode = 0;
        }
    }
}

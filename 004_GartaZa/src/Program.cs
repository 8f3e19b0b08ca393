/*
 * Starts the Windows Forms agent. Main hooks the UI-thread and AppDomain exception handlers first,
 * refuses to start a second copy of the process, then creates the main form and runs its message
 * loop. Exceptions that reach the AppDomain handler are logged and reported in a message box, and
 * then the process is killed. On a normal exit the server callback is unregistered when the main
 * form holds one.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace GartaZa
{
    /// <summary>
    /// 플러스 주문 에이전트.
    /// </summary>
    internal static class Program
    {
        #region 상수, 변수

        /// <summary>
        /// Tag passed with each log line written by the handlers below.
        /// </summary>
        private const string TAG = "App";
        private const string UPD_DIR_NAME = "update";
        private const string UPD_FILE_NAME = "AutoUpdate.exe";

        /// <summary>
        /// Created in Main before OnApplicationExit is attached, so the handler can always read it.
        /// </summary>
        private static FrmMain frmMain;

        #endregion 상수, 변수

        #region 메서드

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var dom = AppDomain.CurrentDomain;
            // Hooked before the form is built, so exceptions raised on the UI thread during
            // construction or the message loop reach the log instead of the default Windows Forms
            // error dialog.
            Application.ThreadException += new ThreadExceptionEventHandler(PlusOrderAgent_ThreadException);
            dom.UnhandledException += new UnhandledExceptionEventHandler(PlusOrderAgent_UnhandledException);

            Application.EnableVisualStyles();
            // Must run before the first window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // The result includes the current process, so a count above 1 means another copy is
            // already running; this copy then shows a warning and returns without creating the
            // form.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName.ToUpper()).Length > 1)
            {
                MessageBox.Show(string.Format("'{0}' 프로그램이 이미 실행 중입니다.", Process.GetCurrentProcess().ProcessName), "플러스 오더 - AGENT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Application.DoEvents();
            frmMain = new FrmMain();
            Application.ApplicationExit += OnApplicationExit;

            Application.Run(frmMain);
        }

        private static void PlusOrderAgent_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                Exception ex = e.Exception;
                LogManager.Instance.Write(string.Format("[FirstChanceException 발생] ==> {0} : {1}", ex.StackTrace.ToString(), ex.Message), LogOption.File, TAG);
            }
        }

        /// <summary>
        /// Only logs, so the message loop keeps running after a UI-thread exception.
        /// </summary>
        private static void PlusOrderAgent_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            LogManager.Instance.Write("[ThreadException 발생] ==> " + ex.ToString(), TAG);
        }

        /// <summary>
        /// The message box blocks until the user closes it; then Kill ends the process at once, so
        /// normal shutdown and the ApplicationExit handler do not run.
        /// </summary>
        private static void PlusOrderAgent_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            LogManager.Instance.Write("[UnHandledException 발생] ==> " + ex.ToString(), TAG);
            MessageBox.Show("프로그램이 비정상 종료되었습니다.\r\nPlusOrderAgent를 재시작해주세요.");

            Process curProc = Process.GetCurrentProcess();
            if (curProc != null)
            {
                LogManager.Instance.Write("[UnHandledException 후 프로세스 KILL]", TAG);

                curProc.Kill();
            }
        }

        /// <summary>
        /// 어플리케이션 종료 이벤트 핸들러.
        /// </summary>
        private static void OnApplicationExit(object sender, EventArgs e)
        {
            // Skips the unregister call when the form's callBackOKDC field is null.
            if (frmMain.callBackOKDC != null)
            {
                OKDCManager.UNRegServerCallback();
            }
        }

        #endregion 메서드
    }
}

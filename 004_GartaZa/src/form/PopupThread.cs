using GartaZa.data.model.FromTablet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace GartaZa.form
{
    /// <summary>
    /// 알림 팝업(호출, 현금결제, 신규주문) 전용 UI 스레드.
    /// 소켓 스레드에서 호출되는 ShowForm/CloseForm을 이 스레드로 넘기고 기다리지 않음.
    /// </summary>
    internal static class PopupThread
    {
        private const string TAG = "PopupThread";

        private static readonly object _lock = new object();
        private static Control _invoker;
        private static List<Action> _pending;

        #region 메서드

        /// <summary>
        /// 팝업 UI 스레드에서 실행하도록 넘김. 첫 호출 때 스레드를 시작함.
        /// </summary>
        public static void Post(Action action)
        {
            try
            {
                lock (_lock)
                {
                    if (_invoker == null)
                    {
                        // 스레드가 핸들을 만들기 전에 들어온 작업은 모아두었다가 스레드가 실행함.
                        if (_pending == null)
                        {
                            _pending = new List<Action>();
                            Thread thread = new Thread(ThreadProc) { IsBackground = true, Name = TAG };
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.Start();
                        }
                        _pending.Add(action);
                        return;
                    }
                }
                _invoker.BeginInvoke(new Action(() => Run(action)));
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// 요청 시각 (첫 항목의 INS_DATE + INS_TIME, 없으면 현재 시각).
        /// </summary>
        public static string GetDateTimeText(CallService_Res res)
        {
            DateTime dt;
            CallService_Res_ServiceInfo svc = res.CALL_SVC_LIST.Count > 0 ? res.CALL_SVC_LIST[0] : null;
            if (svc == null || !DateTime.TryParseExact(svc.INS_DATE + svc.INS_TIME, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                dt = DateTime.Now;
            }
            return dt.ToString("yyyy년 MM월 dd일 tt hh시 mm분 ss초");
        }

        private static void ThreadProc()
        {
            Control invoker = new Control();
            // 핸들을 이 스레드에서 만들어 BeginInvoke가 이 스레드로 오도록 함.
            IntPtr handle = invoker.Handle;
            List<Action> pending;
            lock (_lock)
            {
                _invoker = invoker;
                pending = _pending;
            }
            foreach (Action action in pending)
            {
                Run(action);
            }
            Application.Run();
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }

        #endregion 메서드
    }
}

/*
 * Shows one alert window at a time with a message and a timestamp, and closes it again. The first
 * ShowForm call builds the FrmAlert, shows it and then blocks in a message loop for it. Calls made
 * while isAlive is true only refresh the text of that same form. CloseForm clears the shared state
 * and closes the form on its own thread.
 */
using GartaZa.form;
using System;
using System.Windows.Forms;

namespace GartaZa
{
    /// <summary>
    /// Alert 팝업창 관리
    /// </summary>
    public class AlertFormManager
    {
        /// <summary>
        /// 클래스 명.
        /// </summary>
        private const string TAG = "AlertFormManager";

        /// <summary>
        /// 보여줄 메시지
        /// </summary>
        private string alertMsg;

        private FrmAlert _frmAlert;

        /// <summary>
        /// True from the moment a form is built until CloseForm runs; ShowForm reads it to choose
        /// between building a new form and reusing _frmAlert.
        /// </summary>
        private bool isAlive = false;

        /// <summary>
        /// 생성자
        /// </summary>
        public AlertFormManager()
        {
        }

        /// <summary>
        /// AlertForm을 보여줌.
        /// </summary>
        public void ShowForm(string msg)
        {
            try
            {
                alertMsg = msg;
                bool createdForm = false;

                if (!isAlive)
                {
                    _frmAlert = new FrmAlert();
                    // When the form raises FormCloseEvent, CloseForm runs and resets isAlive, so
                    // the next ShowForm builds a fresh form.
                    _frmAlert.FormCloseEvent += CloseForm;
                    isAlive = true;
                    createdForm = true;
                    _frmAlert.Show();
                }

                _frmAlert.MsgText = alertMsg;
                // tt adds the AM/PM designator and hh is the 12-hour clock, so 15:00 prints as 오후
                // 03시.
                _frmAlert.MsgDateTime = DateTime.Now.ToString("yyyy년 MM월 dd일 tt hh시 mm분");

                // A caller on a thread other than the form's hands SetFormData to the form's
                // thread through BeginInvoke, which returns without waiting.
                if (_frmAlert.InvokeRequired)
                {
                    _frmAlert.BeginInvoke(new System.Action(() =>
                    {
                        _frmAlert.SetFormData();
                    }));
                }
                else
                {
                    _frmAlert.SetFormData();
                }

                System.Threading.Thread.Sleep(10);
                // The call that built the form runs a message loop bound to it, so ShowForm returns
                // once that form closes; any exception is only logged.
                if (createdForm)
                {
                    System.Windows.Forms.Application.Run(_frmAlert);
                }

            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// AlertForm를 종료.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                alertMsg = "";
                // Cleared before the close, so a ShowForm that arrives while the close is still
                // queued builds a new form.
                isAlive = false;

                if (_frmAlert.InvokeRequired)
                {
                    _frmAlert.BeginInvoke(new System.Action(() =>
                    {
                        _frmAlert.Close();
                    }));
                }
                else
                {
                    _frmAlert.Close();
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }
    }
}

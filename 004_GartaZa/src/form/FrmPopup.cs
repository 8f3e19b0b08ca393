using GartaZa.data.model.FromTablet;
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows.Forms;

namespace GartaZa.form
{
    /// <summary>
    /// 알림 팝업 공통 (직원호출, 현금결제 요청, 신규주문).
    /// 한 인스턴스를 재사용하며, 닫으면 숨김. 쌓인 요청은 오래된 것부터 보여줌.
    /// </summary>
    public class FrmPopup : Form
    {
        #region 상수, 변수

        public delegate void FormCloseHandler(string uuid);
        /// <summary>
        /// 사용자가 확인(또는 닫기)했을 때 발생. 인자는 요청의 UUID.
        /// </summary>
        public event FormCloseHandler FormCloseEvent;

        /// <summary>
        /// true이면 닫을 때 숨기지 않고 실제로 닫음.
        /// </summary>
        public bool isExit = false;

        /// <summary>
        /// 확인 안 된 요청과 받은 시각 (UI 스레드에서만 사용).
        /// </summary>
        private readonly List<Tuple<CallService_Res, string>> _callList = new List<Tuple<CallService_Res, string>>();

        #endregion 상수, 변수

        #region 메서드

        /// <summary>
        /// 요청을 추가하고 팝업을 보여줌 (소켓 스레드에서 호출됨).
        /// </summary>
        public void ShowForm(CallService_Res callService_Res)
        {
            string dateTime = DateTime.Now.ToString("yyyy년 MM월 dd일 tt hh시 mm분 ss초");
            BeginUi(() =>
            {
                _callList.Add(Tuple.Create(callService_Res, dateTime));
                ShowFirst();
                PlaySound();
            });
        }

        /// <summary>
        /// 해당 UUID의 요청을 지우고, 남은 요청이 없으면 팝업을 숨김.
        /// </summary>
        public void CloseForm(string uuid)
        {
            BeginUi(() =>
            {
                _callList.RemoveAll(t => t.Item1.UUID == uuid);
                ShowFirst();
            });
        }

        /// <summary>
        /// 가장 오래된 요청(res, 받은 시각, 쌓인 건수)을 화면에 표시.
        /// </summary>
        protected virtual void SetFormData(CallService_Res res, string dateTime, int count)
        {
        }

        /// <summary>
        /// UI 스레드에서 실행하도록 넘기고 기다리지 않음.
        /// </summary>
        private void BeginUi(Action action)
        {
            try
            {
                BeginInvoke(action);
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, GetType().Name);
            }
        }

        /// <summary>
        /// 알림음 (시스템 사운드).
        /// </summary>
        private void PlaySound()
        {
            try
            {
                if (AppConfig.GetIsUseAgentPopupSound())
                {
                    SystemSounds.Asterisk.Play();
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, GetType().Name);
            }
        }

        /// <summary>
        /// 가장 오래된 요청을 표시, 없으면 숨김.
        /// </summary>
        private void ShowFirst()
        {
            if (_callList.Count == 0)
            {
                Hide();
                return;
            }

            SetFormData(_callList[0].Item1, _callList[0].Item2, _callList.Count);
            Show();
        }

        #endregion 메서드

        #region 이벤트

        protected void btnConfirm_Click(object sender, EventArgs e)
        {
            string uuid = _callList[0].Item1.UUID;
            _callList.RemoveAt(0);
            ShowFirst();
            FormCloseEvent?.Invoke(uuid);
        }

        protected void FrmPopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 사용자가 닫으면 확인과 같이 처리하고 폼은 재사용을 위해 숨김.
            if (!isExit && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                btnConfirm_Click(sender, e);
            }
        }

        #endregion 이벤트
    }
}

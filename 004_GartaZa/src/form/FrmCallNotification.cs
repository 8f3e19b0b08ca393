using GartaZa.data.model.FromTablet;
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows.Forms;

namespace GartaZa.form
{
    /// <summary>
    /// 직원호출 알림 팝업.
    /// 한 인스턴스를 재사용하며, 닫으면 숨김. 쌓인 호출은 오래된 것부터 보여줌.
    /// </summary>
    public partial class FrmCallNotification : Form
    {
        #region 상수, 변수

        private const string TAG = "FrmCallNotification";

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
        /// 확인 안 된 호출과 받은 시각 (UI 스레드에서만 사용).
        /// </summary>
        private readonly List<Tuple<CallService_Res, string>> _callList = new List<Tuple<CallService_Res, string>>();

        #endregion 상수, 변수

        #region 생성자

        public FrmCallNotification()
        {
            InitializeComponent();
            // 핸들을 만든 스레드(에이전트를 시작한 UI 스레드)에서 BeginInvoke 작업이 실행됨.
            IntPtr handle = Handle;
        }

        #endregion 생성자

        #region 메서드

        /// <summary>
        /// 호출을 추가하고 팝업을 보여줌 (소켓 스레드에서 호출됨).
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
        /// 해당 UUID의 호출을 지우고, 남은 호출이 없으면 팝업을 숨김.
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
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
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
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// 가장 오래된 호출을 표시, 없으면 숨김.
        /// </summary>
        private void ShowFirst()
        {
            if (_callList.Count == 0)
            {
                Hide();
                return;
            }

            CallService_Res res = _callList[0].Item1;
            lblTableInfo.Text = res.TBL_NM + " 테이블 요청";
            lblCallCount.Text = _callList.Count + "건";
            lblOrderNo.Text = "주문번호 : " + res.ORDER_NO;
            lblCallDateTime.Text = _callList[0].Item2;
            lvService.Items.Clear();
            foreach (CallService_Res_ServiceInfo svc in res.CALL_SVC_LIST)
            {
                lvService.Items.Add(new ListViewItem(new string[] { svc.CALL_SVC_NM, svc.CALL_SVC_QTY.ToString() }));
            }
            Show();
        }

        #endregion 메서드

        #region 이벤트

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string uuid = _callList[0].Item1.UUID;
            _callList.RemoveAt(0);
            ShowFirst();
            FormCloseEvent?.Invoke(uuid);
        }

        private void FrmCallNotification_FormClosing(object sender, FormClosingEventArgs e)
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

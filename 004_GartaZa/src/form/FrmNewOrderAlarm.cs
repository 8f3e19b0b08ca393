using GartaZa.data.model.FromTablet;
using System;

namespace GartaZa.form
{
    /// <summary>
    /// 신규주문 알림 팝업.
    /// </summary>
    public partial class FrmNewOrderAlarm : FrmPopup
    {
        #region 생성자

        public FrmNewOrderAlarm()
        {
            InitializeComponent();
            // 핸들을 만든 스레드(에이전트를 시작한 UI 스레드)에서 BeginInvoke 작업이 실행됨.
            IntPtr handle = Handle;
        }

        #endregion 생성자

        #region 메서드

        /// <summary>
        /// 테이블명, 건수, 테이블번호와 시각 표시.
        /// </summary>
        protected override void SetFormData(CallService_Res res, string dateTime, int count)
        {
            lblTableInfo.Text = res.TBL_NM + " 신규 주문";
            lblCallCount.Text = count + "건";
            lblTableNo.Text = "테이블번호 : " + res.TBL_NO;
            lblDateTime.Text = dateTime;
        }

        #endregion 메서드
    }
}

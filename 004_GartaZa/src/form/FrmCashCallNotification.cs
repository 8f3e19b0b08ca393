using GartaZa.data.model.FromTablet;
using System;

namespace GartaZa.form
{
    /// <summary>
    /// 현금결제 요청 알림 팝업.
    /// </summary>
    public partial class FrmCashCallNotification : FrmPopup
    {
        #region 생성자

        public FrmCashCallNotification()
        {
            InitializeComponent();
            // 핸들을 만든 스레드(에이전트를 시작한 UI 스레드)에서 BeginInvoke 작업이 실행됨.
            IntPtr handle = Handle;
        }

        #endregion 생성자

        #region 메서드

        /// <summary>
        /// 테이블, 건수, 주문번호, 시각과 금액 표시.
        /// </summary>
        protected override void SetFormData(CallService_Res res, string dateTime, int count)
        {
            lblTableInfo.Text = res.TBL_NM + " 테이블 현금결제 요청";
            lblCallCount.Text = count + "건";
            lblOrderNo.Text = "주문번호 : " + res.ORDER_NO;
            lblDateTime.Text = dateTime;
            // 금액은 CALL_SVC_QTY로 전달됨.
            lblAmount.Text = res.CALL_SVC_LIST[0].CALL_SVC_QTY.ToString("N0") + "원";
        }

        #endregion 메서드
    }
}

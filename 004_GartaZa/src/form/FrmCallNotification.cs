using GartaZa.data.model.FromTablet;
using System;
using System.Windows.Forms;

namespace GartaZa.form
{
    /// <summary>
    /// 직원호출 알림 팝업.
    /// </summary>
    public partial class FrmCallNotification : FrmPopup
    {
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
        /// 테이블, 건수, 주문번호, 시각과 요청한 서비스 표시.
        /// </summary>
        protected override void SetFormData(CallService_Res res, string dateTime, int count)
        {
            lblTableInfo.Text = res.TBL_NM + " 테이블 요청";
            lblCallCount.Text = count + "건";
            lblOrderNo.Text = "주문번호 : " + res.ORDER_NO;
            lblCallDateTime.Text = dateTime;
            lvService.Items.Clear();
            foreach (CallService_Res_ServiceInfo svc in res.CALL_SVC_LIST)
            {
                lvService.Items.Add(new ListViewItem(new string[] { svc.CALL_SVC_NM, svc.CALL_SVC_QTY.ToString() }));
            }
        }

        #endregion 메서드
    }
}

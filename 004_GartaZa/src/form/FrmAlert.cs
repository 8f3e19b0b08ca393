using System;
using System.Windows.Forms;

namespace GartaZa.form
{
    /// <summary>
    /// 에이전트 경고 팝업 (AlertFormManager가 띄우고 닫음).
    /// </summary>
    public partial class FrmAlert : Form
    {
        #region 상수, 변수

        /// <summary>
        /// 닫을 때 발생. 실제 닫기는 구독자가 함.
        /// </summary>
        public event Action FormCloseEvent;

        public string MsgText { get; set; }
        public string MsgDateTime { get; set; }

        private bool _isCloseEventRaised = false;

        #endregion 상수, 변수

        #region 생성자

        public FrmAlert()
        {
            InitializeComponent();
        }

        #endregion 생성자

        #region 메서드

        /// <summary>
        /// 메시지와 시각을 화면에 표시.
        /// </summary>
        public void SetFormData()
        {
            lblMsgText.Text = MsgText;
            lblMsgDateTime.Text = MsgDateTime;
        }

        #endregion 메서드

        #region 이벤트

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmAlert_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 확인 버튼이든 창 닫기든 FormCloseEvent를 한 번 발생시키고, 닫기는 구독자에게 맡김.
            if (!_isCloseEventRaised && FormCloseEvent != null)
            {
                _isCloseEventRaised = true;
                e.Cancel = true;
                FormCloseEvent();
            }
        }

        #endregion 이벤트
    }
}

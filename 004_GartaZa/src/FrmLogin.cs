using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GartaZa
{
    /// <summary>
    /// 로그인 UI 클래스
    /// </summary>
    public partial class FrmLogin : Form
    {
        /// <summary>
        /// 사용자 ID
        /// </summary>
        public static string _INST_USER_ID = "";
        /// <summary>
        /// 사용자 PWD
        /// </summary>
        public static string _INST_USER_PWD = "";


        /// <summary>
        /// 로그인 UI 생성자
        /// </summary>
        public FrmLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 로그인 폼 로드 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void FrmLogin_Load(object sender, EventArgs e)
        {
            this.TopMost = true;
        }

        /// <summary>
        /// 버튼 로그인 클릭 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (EmptyCheck())
            {
                // These are static so the values stay readable after this form is closed.
                _INST_USER_ID = this.TxtUserId.Text;
                _INST_USER_PWD = this.TxtPassword.Text;

                // FrmLogin_FormClosing checks this value; without it, closing would exit the
                // application.
                btnLogin.DialogResult = DialogResult.OK;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }


        /// <summary>
        /// 값 입력 체크
        /// </summary>
        /// <returns>성공여부</returns>
        private Boolean EmptyCheck()
        {
            if (String.IsNullOrEmpty(this.TxtUserId.Text) || this.TxtUserId.Text == "Enter UserId...")
            {
                // The hint is written as the field's value, so the check also treats the hint
                // text as empty.
                this.TxtUserId.Text = "Enter UserId...";
                this.TxtUserId.Focus();
                return false;
            }
            if (String.IsNullOrEmpty(this.TxtPassword.Text) || this.TxtPassword.Text == "Enter Password...")
            {
                this.TxtPassword.Text = "Enter Password...";
                this.TxtPassword.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 비밀번호 텍스트박스 키보드 Down 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void TxtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the password box runs the same check and close path as the button.
                this.btnLogin_Click(sender, e);
                this.btnLogin.Select();
            }
        }

        private void FrmLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Application.Exit 가 이 창에도 FormClosing 을 다시 보내므로, 그때는 다시 부르지 않는다
            if (btnLogin.DialogResult != DialogResult.OK && e.CloseReason != CloseReason.ApplicationExitCall)
            {
                // Unlike FrmCertification, no Environment.Exit follows here.
                Application.Exit();
            }
        }

        private void lblUserId_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the ID label toggles the server. Any URL other than the production
            // one switches to production, and the choice is saved at once.
            if (AppConfig.Network.AspServUrl.Equals("https://order.shopsvc.example"))
            {
                lblMsg.Text = "[개발] ID, PW를 입력해주세요.";
                AppConfig.Network.AspServUrl = "https://devorder.shopsvc.example";
            }
            else
            {
                lblMsg.Text = "[운영] ID, PW를 입력해주세요.";
                AppConfig.Network.AspServUrl = "https://order.shopsvc.example";
            }
            AppConfig.Save();

        }

        private void buttonStandardTester_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("표준 API 기반 테스트 프로그램 모드로 실행합니다.", "PlusOrderAgent 테스트 모드"
                , MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                btnLogin.DialogResult = DialogResult.OK;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            // Close does not end this handler, so the test POS type is stored after the form
            // starts closing. Cancel leaves it unchanged.
            if(btnLogin.DialogResult == DialogResult.OK)
            {
                AppConfig.ShopEnv.PosType = "9999";
                AppConfig.Save();
            }

        }

        private void buttonStandardTester_MouseHover(object sender, EventArgs e)
        {
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(buttonStandardTester, this.buttonStandardTester.Text);
        }
    }
}

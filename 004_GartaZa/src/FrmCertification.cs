using System;
using System.Windows.Forms;
namespace GartaZa
{
    /// <summary>
    /// 인증 처리 클래스
    /// </summary>
    public partial class FrmCertification : Form
    {
        /// <summary>
        /// 인증 처리 클래스 생성자
        /// </summary>
        public FrmCertification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 인증 승인 폼 로드 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void FrmCertification_Load(object sender, EventArgs e)
        {
            this.lstShopList.View = View.Details;
            this.lstShopList.FullRowSelect = true;
            this.TopMost = true;
        }

        /// <summary>
        /// 버튼 저장 클릭 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Both boxes are read-only, so they are filled only by picking a row.
            if (!string.IsNullOrEmpty(this.txtShopCode.Text) && !string.IsNullOrEmpty(this.txtPosNo.Text))
            {
                #region App.Config에 인증승인된 정보 저장
                AppConfig.Shop.Code = this.txtShopCode.Text;
                AppConfig.Shop.Name = this.txtShopName.Text;
                AppConfig.Shop.PosNo = this.txtPosNo.Text;

                // FrmCertification_FormClosing checks this value; without it, closing would end
                // the process.
                btnSave.DialogResult = DialogResult.OK;
                this.DialogResult = DialogResult.OK;
                AppConfig.Save();
                this.Close();
                #endregion
            }
            else
            {
                MessageBox.Show("설치대상 매장/장비를 선택하여 주세요.", "PlusOrderAgent");
            }
        }

        /// <summary>
        /// 설치 매장 리스트 리스트뷰 선택 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void lstShopList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView listview = (ListView)sender;
            // Clearing the selection also raises this event, and the boxes then keep the last
            // chosen shop.
            if (lstShopList.SelectedItems.Count > 0)
            {
                // Sub-item indices follow the column order No, code, name, POS no. They stay fixed
                // when the user drags columns into another display order.
                txtShopCode.Text = listview.FocusedItem.SubItems[1].Text;
                txtShopName.Text = listview.FocusedItem.SubItems[2].Text;
                txtPosNo.Text = listview.FocusedItem.SubItems[3].Text;
                txtLocalServerName.Text = "localhost"; // 고정
            }
        }

        /// <summary>
        /// 설치 매장 리스트 리스트뷰 컬럼 폭 변경 이벤트
        /// </summary>
        /// <param name="sender">Event 대상</param>
        /// <param name="e">Event Parameter</param>
        private void lstShopList_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Keeping the current width stops a column from being resized by dragging.
            e.NewWidth = lstShopList.Columns[e.ColumnIndex].Width;
            e.Cancel = false;
        }

        private void FrmCertification_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without a save ends the whole process with exit code 1.
            // Application.Exit 가 이 창에도 FormClosing 을 다시 보내므로, 그때는 건너뛴다 (바깥 호출이 Environment.Exit(1))
            if (btnSave.DialogResult != DialogResult.OK && e.CloseReason != CloseReason.ApplicationExitCall)
            {
                if (lstShopList.SelectedItems.Count > 0)
                {
                    txtShopCode.Text = "";
                    txtShopName.Text = "";
                    txtPosNo.Text = "";
                    txtLocalServerName.Text = "";
                }

                Application.Exit();
                Environment.Exit(1);
            }
        }
    }
}

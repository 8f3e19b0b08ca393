/*
 * Shows a small always-on-top window with a status label, a progress bar and a cancel button while
 * the updater works. Program drives it without a message loop, so each public setter may be called
 * from any thread. When called off the UI thread, a setter checks InvokeRequired and re-invokes
 * itself through Control.Invoke, so the change runs on the thread that owns the control. The
 * cancel button forwards to the UpdateManager handed in at construction.
 */
using System;
using System.Windows.Forms;

namespace AutoUpdate
{
    public partial class FrmUpdate : Form
    {
        #region Pirvate Field
        private UpdateManager _updManager = null;
        #endregion

        #region 생성자
        public FrmUpdate(UpdateManager updManager)
        {
            InitializeComponent();

            _updManager = updManager;
        }
        #endregion

        #region External Method
        /// <summary>
        /// 라벨 설정
        /// </summary>
        public void SetLabel(string text)
        {
            if(label1 != null)
            {
                if(label1.InvokeRequired)
                {
                    Action act = new Action(() => SetLabel(text));
                    // Invoke blocks the calling thread until the UI thread has run the nested
                    // call, where InvokeRequired is false.
                    label1.Invoke(act);
                }
                else
                {
                    label1.Text = text;
                }
            }
        }

        /// <summary>
        /// 진행정도 설정
        /// </summary>
        public void SetProgress(int rate)
        {
            if(progressBar1 != null)
            {
                if(progressBar1.InvokeRequired)
                {
                    Action act = new Action(() => SetProgress(rate));
                    progressBar1.Invoke(act);
                }
                else
                {
                    // Value must lie within the bar's Minimum and Maximum, left at the defaults 0
                    // and 100 here, or ProgressBar throws.
                    progressBar1.Value = rate;
                }
            }
        }

        public void VisibleButton(bool visible)
        {
            if(BtnCancel != null)
            {
                if(BtnCancel.InvokeRequired)
                {
                    Action act = new Action(() => VisibleButton(visible));
                    BtnCancel.Invoke(act);
                }
                else
                {
                    BtnCancel.Visible = visible;
                }
            }
        }
        #endregion

        #region Private Method
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // 취소 처리
            _updManager?.CancelDownload();
        }
        #endregion
    }
}

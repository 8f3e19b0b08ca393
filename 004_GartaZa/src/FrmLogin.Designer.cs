namespace GartaZa
{
    partial class FrmLogin
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 폼 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUserId = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.TxtUserId = new System.Windows.Forms.TextBox();
            this.TxtPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.buttonStandardTester = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblUserId.Location = new System.Drawing.Point(83, 59);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new System.Drawing.Size(26, 23);
            this.lblUserId.TabIndex = 0;
            this.lblUserId.Text = "ID";
            this.lblUserId.DoubleClick += new System.EventHandler(this.lblUserId_DoubleClick);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblPassword.Location = new System.Drawing.Point(73, 101);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(36, 23);
            this.lblPassword.TabIndex = 1;
            this.lblPassword.Text = "PW";
            // 
            // TxtUserId
            // 
            this.TxtUserId.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.TxtUserId.Location = new System.Drawing.Point(122, 59);
            this.TxtUserId.Name = "TxtUserId";
            this.TxtUserId.Size = new System.Drawing.Size(164, 23);
            this.TxtUserId.TabIndex = 2;
            // 
            // TxtPassword
            // 
            this.TxtPassword.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.TxtPassword.Location = new System.Drawing.Point(122, 104);
            this.TxtPassword.Name = "TxtPassword";
            this.TxtPassword.PasswordChar = '*';
            this.TxtPassword.Size = new System.Drawing.Size(164, 23);
            this.TxtPassword.TabIndex = 3;
            this.TxtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtPassword_KeyDown);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(133, 180);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(111, 39);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "로그인";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblMsg
            // 
            this.lblMsg.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblMsg.Location = new System.Drawing.Point(26, 23);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(324, 23);
            this.lblMsg.TabIndex = 6;
            this.lblMsg.Text = "[개발] ID, PW를 입력해주세요.";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonStandardTester
            // 
            this.buttonStandardTester.BackColor = System.Drawing.SystemColors.Control;
            this.buttonStandardTester.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.buttonStandardTester.FlatAppearance.BorderSize = 0;
            this.buttonStandardTester.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.buttonStandardTester.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonStandardTester.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStandardTester.ForeColor = System.Drawing.SystemColors.Control;
            this.buttonStandardTester.Location = new System.Drawing.Point(2, 1);
            this.buttonStandardTester.Margin = new System.Windows.Forms.Padding(0);
            this.buttonStandardTester.Name = "buttonStandardTester";
            this.buttonStandardTester.Size = new System.Drawing.Size(52, 46);
            this.buttonStandardTester.TabIndex = 7;
            this.buttonStandardTester.Text = "테스트모드 실행";
            this.buttonStandardTester.UseVisualStyleBackColor = false;
            this.buttonStandardTester.Click += new System.EventHandler(this.buttonStandardTester_Click);
            this.buttonStandardTester.MouseHover += new System.EventHandler(this.buttonStandardTester_MouseHover);
            // 
            // FrmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 243);
            this.Controls.Add(this.buttonStandardTester);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.TxtPassword);
            this.Controls.Add(this.TxtUserId);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserId);
            this.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.Name = "FrmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "로그인";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmLogin_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox TxtUserId;
        private System.Windows.Forms.TextBox TxtPassword;
        private System.Windows.Forms.Button btnLogin;
        public System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Button buttonStandardTester;
    }
}

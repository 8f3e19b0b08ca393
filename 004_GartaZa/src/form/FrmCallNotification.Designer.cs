namespace GartaZa.form
{
    partial class FrmCallNotification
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
            this.lblTableInfo = new System.Windows.Forms.Label();
            this.lblCallCount = new System.Windows.Forms.Label();
            this.lblOrderNo = new System.Windows.Forms.Label();
            this.lblCallDateTime = new System.Windows.Forms.Label();
            this.lvService = new System.Windows.Forms.ListView();
            this.colService = new System.Windows.Forms.ColumnHeader();
            this.colQuantity = new System.Windows.Forms.ColumnHeader();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTableInfo
            // 
            this.lblTableInfo.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblTableInfo.Location = new System.Drawing.Point(20, 15);
            this.lblTableInfo.Name = "lblTableInfo";
            this.lblTableInfo.Size = new System.Drawing.Size(260, 30);
            this.lblTableInfo.TabIndex = 0;
            this.lblTableInfo.Text = "테이블 요청";
            this.lblTableInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCallCount
            // 
            this.lblCallCount.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblCallCount.Location = new System.Drawing.Point(290, 15);
            this.lblCallCount.Name = "lblCallCount";
            this.lblCallCount.Size = new System.Drawing.Size(70, 30);
            this.lblCallCount.TabIndex = 1;
            this.lblCallCount.Text = "0건";
            this.lblCallCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOrderNo
            // 
            this.lblOrderNo.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblOrderNo.Location = new System.Drawing.Point(20, 50);
            this.lblOrderNo.Name = "lblOrderNo";
            this.lblOrderNo.Size = new System.Drawing.Size(340, 20);
            this.lblOrderNo.TabIndex = 2;
            this.lblOrderNo.Text = "주문번호 :";
            // 
            // lblCallDateTime
            // 
            this.lblCallDateTime.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblCallDateTime.Location = new System.Drawing.Point(20, 72);
            this.lblCallDateTime.Name = "lblCallDateTime";
            this.lblCallDateTime.Size = new System.Drawing.Size(340, 20);
            this.lblCallDateTime.TabIndex = 3;
            // 
            // lvService
            // 
            this.lvService.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colService,
            this.colQuantity});
            this.lvService.FullRowSelect = true;
            this.lvService.HideSelection = false;
            this.lvService.Location = new System.Drawing.Point(20, 100);
            this.lvService.Name = "lvService";
            this.lvService.Size = new System.Drawing.Size(340, 160);
            this.lvService.TabIndex = 4;
            this.lvService.UseCompatibleStateImageBehavior = false;
            this.lvService.View = System.Windows.Forms.View.Details;
            // 
            // colService
            // 
            this.colService.Text = "서비스";
            this.colService.Width = 240;
            // 
            // colQuantity
            // 
            this.colQuantity.Text = "수량";
            this.colQuantity.Width = 80;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnConfirm.Location = new System.Drawing.Point(134, 275);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(111, 39);
            this.btnConfirm.TabIndex = 5;
            this.btnConfirm.Text = "확인";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // FrmCallNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 330);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.lvService);
            this.Controls.Add(this.lblCallDateTime);
            this.Controls.Add(this.lblOrderNo);
            this.Controls.Add(this.lblCallCount);
            this.Controls.Add(this.lblTableInfo);
            this.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCallNotification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "직원 호출";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPopup_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTableInfo;
        private System.Windows.Forms.Label lblCallCount;
        private System.Windows.Forms.Label lblOrderNo;
        private System.Windows.Forms.Label lblCallDateTime;
        private System.Windows.Forms.ListView lvService;
        private System.Windows.Forms.ColumnHeader colService;
        private System.Windows.Forms.ColumnHeader colQuantity;
        private System.Windows.Forms.Button btnConfirm;
    }
}

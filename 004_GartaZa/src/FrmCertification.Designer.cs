namespace GartaZa
{
    partial class FrmCertification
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
            this.lblSetInfo = new System.Windows.Forms.Label();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblShopList = new System.Windows.Forms.Label();
            this.pnlShopList = new System.Windows.Forms.Panel();
            this.lstShopList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.pnlShopInfo = new System.Windows.Forms.Panel();
            this.txtLocalServerName = new System.Windows.Forms.TextBox();
            this.txtPosNo = new System.Windows.Forms.TextBox();
            this.txtShopName = new System.Windows.Forms.TextBox();
            this.txtShopCode = new System.Windows.Forms.TextBox();
            this.lblLocalServerName = new System.Windows.Forms.Label();
            this.lblShopInfo = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.pnlShopList.SuspendLayout();
            this.pnlShopInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSetInfo
            // 
            this.lblSetInfo.AutoSize = true;
            this.lblSetInfo.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblSetInfo.Location = new System.Drawing.Point(3, 2);
            this.lblSetInfo.Name = "lblSetInfo";
            this.lblSetInfo.Size = new System.Drawing.Size(78, 24);
            this.lblSetInfo.TabIndex = 1;
            this.lblSetInfo.Text = "설정 정보";
            // 
            // lblMsg
            // 
            this.lblMsg.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblMsg.ForeColor = System.Drawing.Color.Red;
            this.lblMsg.Location = new System.Drawing.Point(202, 31);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(324, 23);
            this.lblMsg.TabIndex = 7;
            this.lblMsg.Text = "설치대상 매장/장비를 선택하여 주세요.";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblShopList
            // 
            this.lblShopList.AutoSize = true;
            this.lblShopList.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblShopList.Location = new System.Drawing.Point(3, 2);
            this.lblShopList.Name = "lblShopList";
            this.lblShopList.Size = new System.Drawing.Size(134, 24);
            this.lblShopList.TabIndex = 0;
            this.lblShopList.Text = "설치매장 리스트";
            // 
            // pnlShopList
            // 
            this.pnlShopList.Controls.Add(this.lstShopList);
            this.pnlShopList.Controls.Add(this.lblShopList);
            this.pnlShopList.Location = new System.Drawing.Point(85, 70);
            this.pnlShopList.Name = "pnlShopList";
            this.pnlShopList.Size = new System.Drawing.Size(550, 186);
            this.pnlShopList.TabIndex = 8;
            // 
            // lstShopList
            // 
            this.lstShopList.AllowColumnReorder = true;
            this.lstShopList.BackColor = System.Drawing.SystemColors.Window;
            this.lstShopList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lstShopList.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lstShopList.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstShopList.FullRowSelect = true;
            this.lstShopList.GridLines = true;
            this.lstShopList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstShopList.HideSelection = false;
            this.lstShopList.Location = new System.Drawing.Point(0, 29);
            this.lstShopList.Name = "lstShopList";
            this.lstShopList.Size = new System.Drawing.Size(550, 159);
            this.lstShopList.TabIndex = 3;
            this.lstShopList.UseCompatibleStateImageBehavior = false;
            this.lstShopList.View = System.Windows.Forms.View.Details;
            this.lstShopList.SelectedIndexChanged += new System.EventHandler(this.lstShopList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "No";
            this.columnHeader1.Width = 50;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "매장코드";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "매장명";
            this.columnHeader3.Width = 200;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "포스No";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "로컬";
            this.columnHeader5.Width = 95;
            // 
            // pnlShopInfo
            // 
            this.pnlShopInfo.Controls.Add(this.txtLocalServerName);
            this.pnlShopInfo.Controls.Add(this.txtPosNo);
            this.pnlShopInfo.Controls.Add(this.txtShopName);
            this.pnlShopInfo.Controls.Add(this.txtShopCode);
            this.pnlShopInfo.Controls.Add(this.lblLocalServerName);
            this.pnlShopInfo.Controls.Add(this.lblShopInfo);
            this.pnlShopInfo.Controls.Add(this.lblSetInfo);
            this.pnlShopInfo.Location = new System.Drawing.Point(85, 259);
            this.pnlShopInfo.Name = "pnlShopInfo";
            this.pnlShopInfo.Size = new System.Drawing.Size(550, 125);
            this.pnlShopInfo.TabIndex = 3;
            // 
            // txtLocalServerName
            // 
            this.txtLocalServerName.BackColor = System.Drawing.SystemColors.Window;
            this.txtLocalServerName.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtLocalServerName.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtLocalServerName.Location = new System.Drawing.Point(117, 79);
            this.txtLocalServerName.Name = "txtLocalServerName";
            this.txtLocalServerName.ReadOnly = true;
            this.txtLocalServerName.Size = new System.Drawing.Size(171, 26);
            this.txtLocalServerName.TabIndex = 13;
            // 
            // txtPosNo
            // 
            this.txtPosNo.BackColor = System.Drawing.SystemColors.Window;
            this.txtPosNo.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtPosNo.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtPosNo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPosNo.Location = new System.Drawing.Point(396, 43);
            this.txtPosNo.Name = "txtPosNo";
            this.txtPosNo.ReadOnly = true;
            this.txtPosNo.Size = new System.Drawing.Size(97, 26);
            this.txtPosNo.TabIndex = 12;
            // 
            // txtShopName
            // 
            this.txtShopName.BackColor = System.Drawing.SystemColors.Window;
            this.txtShopName.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtShopName.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtShopName.Location = new System.Drawing.Point(191, 43);
            this.txtShopName.Name = "txtShopName";
            this.txtShopName.ReadOnly = true;
            this.txtShopName.Size = new System.Drawing.Size(200, 26);
            this.txtShopName.TabIndex = 11;
            // 
            // txtShopCode
            // 
            this.txtShopCode.BackColor = System.Drawing.SystemColors.Window;
            this.txtShopCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtShopCode.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtShopCode.Location = new System.Drawing.Point(88, 43);
            this.txtShopCode.Name = "txtShopCode";
            this.txtShopCode.ReadOnly = true;
            this.txtShopCode.Size = new System.Drawing.Size(97, 26);
            this.txtShopCode.TabIndex = 3;
            // 
            // lblLocalServerName
            // 
            this.lblLocalServerName.AutoSize = true;
            this.lblLocalServerName.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblLocalServerName.Location = new System.Drawing.Point(31, 82);
            this.lblLocalServerName.Name = "lblLocalServerName";
            this.lblLocalServerName.Size = new System.Drawing.Size(80, 21);
            this.lblLocalServerName.TabIndex = 10;
            this.lblLocalServerName.Text = "로컬서버명";
            // 
            // lblShopInfo
            // 
            this.lblShopInfo.AutoSize = true;
            this.lblShopInfo.Font = new System.Drawing.Font("Spoqa Han Sans Neo Bold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblShopInfo.Location = new System.Drawing.Point(31, 46);
            this.lblShopInfo.Name = "lblShopInfo";
            this.lblShopInfo.Size = new System.Drawing.Size(38, 21);
            this.lblShopInfo.TabIndex = 9;
            this.lblShopInfo.Text = "매장";
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Spoqa Han Sans Neo", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnSave.Location = new System.Drawing.Point(298, 401);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(111, 39);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "저장";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FrmCertification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.pnlShopInfo);
            this.Controls.Add(this.pnlShopList);
            this.Controls.Add(this.lblMsg);
            this.Name = "FrmCertification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "인증 처리";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCertification_FormClosing);
            this.pnlShopList.ResumeLayout(false);
            this.pnlShopList.PerformLayout();
            this.pnlShopInfo.ResumeLayout(false);
            this.pnlShopInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lblSetInfo;
        public System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Label lblShopList;
        private System.Windows.Forms.Panel pnlShopList;
        private System.Windows.Forms.Panel pnlShopInfo;
        private System.Windows.Forms.Label lblShopInfo;
        private System.Windows.Forms.Label lblLocalServerName;
        private System.Windows.Forms.TextBox txtLocalServerName;
        private System.Windows.Forms.TextBox txtPosNo;
        private System.Windows.Forms.TextBox txtShopName;
        private System.Windows.Forms.TextBox txtShopCode;
        private System.Windows.Forms.Button btnSave;
        public System.Windows.Forms.ListView lstShopList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
    }
}

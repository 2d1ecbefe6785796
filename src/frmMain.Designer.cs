namespace crm_cid
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCrmType = new System.Windows.Forms.Label();
            this.cboCrmType = new System.Windows.Forms.ComboBox();
            this.lblBcode = new System.Windows.Forms.Label();
            this.txtBcode = new System.Windows.Forms.TextBox();
            this.lblUserId = new System.Windows.Forms.Label();
            this.txtUserId = new System.Windows.Forms.TextBox();
            this.lblUserPass = new System.Windows.Forms.Label();
            this.txtUserPass = new System.Windows.Forms.TextBox();
            this.lblShowCid = new System.Windows.Forms.Label();
            this.cboShowCid = new System.Windows.Forms.ComboBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.btnKickOut = new System.Windows.Forms.Button();
            this.btnChangePassword = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCrmType
            // 
            this.lblCrmType.AutoSize = true;
            this.lblCrmType.Location = new System.Drawing.Point(12, 19);
            this.lblCrmType.Name = "lblCrmType";
            this.lblCrmType.Size = new System.Drawing.Size(90, 12);
            this.lblCrmType.TabIndex = 0;
            this.lblCrmType.Text = "CRM 종류";
            // 
            // cboCrmType
            // 
            this.cboCrmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCrmType.FormattingEnabled = true;
            this.cboCrmType.Location = new System.Drawing.Point(110, 15);
            this.cboCrmType.Name = "cboCrmType";
            this.cboCrmType.Size = new System.Drawing.Size(200, 21);
            this.cboCrmType.TabIndex = 1;
            // 
            // lblBcode
            // 
            this.lblBcode.AutoSize = true;
            this.lblBcode.Location = new System.Drawing.Point(12, 49);
            this.lblBcode.Name = "lblBcode";
            this.lblBcode.Size = new System.Drawing.Size(90, 12);
            this.lblBcode.TabIndex = 2;
            this.lblBcode.Text = "지점코드";
            // 
            // txtBcode
            // 
            this.txtBcode.Location = new System.Drawing.Point(110, 45);
            this.txtBcode.Name = "txtBcode";
            this.txtBcode.Size = new System.Drawing.Size(200, 21);
            this.txtBcode.TabIndex = 3;
            // 
            // lblUserId
            // 
            this.lblUserId.AutoSize = true;
            this.lblUserId.Location = new System.Drawing.Point(12, 79);
            this.lblUserId.Name = "lblUserId";
            this.lblUserId.Size = new System.Drawing.Size(90, 12);
            this.lblUserId.TabIndex = 4;
            this.lblUserId.Text = "아이디";
            // 
            // txtUserId
            // 
            this.txtUserId.Location = new System.Drawing.Point(110, 75);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new System.Drawing.Size(200, 21);
            this.txtUserId.TabIndex = 5;
            // 
            // lblUserPass
            // 
            this.lblUserPass.AutoSize = true;
            this.lblUserPass.Location = new System.Drawing.Point(12, 109);
            this.lblUserPass.Name = "lblUserPass";
            this.lblUserPass.Size = new System.Drawing.Size(90, 12);
            this.lblUserPass.TabIndex = 6;
            this.lblUserPass.Text = "비밀번호";
            // 
            // txtUserPass
            // 
            this.txtUserPass.Location = new System.Drawing.Point(110, 105);
            this.txtUserPass.Name = "txtUserPass";
            this.txtUserPass.PasswordChar = '*';
            this.txtUserPass.Size = new System.Drawing.Size(200, 21);
            this.txtUserPass.TabIndex = 7;
            // 
            // lblShowCid
            // 
            this.lblShowCid.AutoSize = true;
            this.lblShowCid.Location = new System.Drawing.Point(12, 139);
            this.lblShowCid.Name = "lblShowCid";
            this.lblShowCid.Size = new System.Drawing.Size(90, 12);
            this.lblShowCid.TabIndex = 8;
            this.lblShowCid.Text = "CID 표시 시간";
            // 
            // cboShowCid
            // 
            this.cboShowCid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShowCid.FormattingEnabled = true;
            this.cboShowCid.Location = new System.Drawing.Point(110, 135);
            this.cboShowCid.Name = "cboShowCid";
            this.cboShowCid.Size = new System.Drawing.Size(200, 21);
            this.cboShowCid.TabIndex = 9;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(110, 170);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(200, 30);
            this.btnLogin.TabIndex = 10;
            this.btnLogin.Text = "로그인";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Location = new System.Drawing.Point(12, 240);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(96, 25);
            this.btnDisconnect.TabIndex = 11;
            this.btnDisconnect.Text = "연결 해제";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // btnKickOut
            // 
            this.btnKickOut.Location = new System.Drawing.Point(113, 240);
            this.btnKickOut.Name = "btnKickOut";
            this.btnKickOut.Size = new System.Drawing.Size(96, 25);
            this.btnKickOut.TabIndex = 12;
            this.btnKickOut.Text = "접속 강제해제";
            this.btnKickOut.UseVisualStyleBackColor = true;
            this.btnKickOut.Click += new System.EventHandler(this.btnKickOut_Click);
            // 
            // btnChangePassword
            // 
            this.btnChangePassword.Location = new System.Drawing.Point(214, 240);
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.Size = new System.Drawing.Size(96, 25);
            this.btnChangePassword.TabIndex = 13;
            this.btnChangePassword.Text = "비밀번호 변경";
            this.btnChangePassword.UseVisualStyleBackColor = true;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(12, 210);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(298, 20);
            this.lblState.TabIndex = 14;
            this.lblState.Text = "로그인하세요.";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmMain
            // 
            this.AcceptButton = this.btnLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(322, 277);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnChangePassword);
            this.Controls.Add(this.btnKickOut);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.cboShowCid);
            this.Controls.Add(this.lblShowCid);
            this.Controls.Add(this.txtUserPass);
            this.Controls.Add(this.lblUserPass);
            this.Controls.Add(this.txtUserId);
            this.Controls.Add(this.lblUserId);
            this.Controls.Add(this.txtBcode);
            this.Controls.Add(this.lblBcode);
            this.Controls.Add(this.cboCrmType);
            this.Controls.Add(this.lblCrmType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "crm_cid";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCrmType;
        private System.Windows.Forms.ComboBox cboCrmType;
        private System.Windows.Forms.Label lblBcode;
        private System.Windows.Forms.TextBox txtBcode;
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.TextBox txtUserId;
        private System.Windows.Forms.Label lblUserPass;
        private System.Windows.Forms.TextBox txtUserPass;
        private System.Windows.Forms.Label lblShowCid;
        private System.Windows.Forms.ComboBox cboShowCid;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Button btnKickOut;
        private System.Windows.Forms.Button btnChangePassword;
        private System.Windows.Forms.Label lblState;
    }
}

namespace crm_cid
{
    partial class frmCID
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
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPhone = new System.Windows.Forms.Label();
            this.lblCallee = new System.Windows.Forms.Label();
            this.lblRegDate = new System.Windows.Forms.Label();
            this.lblHistory = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("굴림", 14F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(12, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(296, 26);
            this.lblName.TabIndex = 0;
            // 
            // lblPhone
            // 
            this.lblPhone.Font = new System.Drawing.Font("굴림", 11F);
            this.lblPhone.Location = new System.Drawing.Point(12, 40);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(296, 20);
            this.lblPhone.TabIndex = 1;
            // 
            // lblCallee
            // 
            this.lblCallee.Location = new System.Drawing.Point(12, 64);
            this.lblCallee.Name = "lblCallee";
            this.lblCallee.Size = new System.Drawing.Size(296, 18);
            this.lblCallee.TabIndex = 2;
            // 
            // lblRegDate
            // 
            this.lblRegDate.Location = new System.Drawing.Point(12, 84);
            this.lblRegDate.Name = "lblRegDate";
            this.lblRegDate.Size = new System.Drawing.Size(296, 18);
            this.lblRegDate.TabIndex = 3;
            // 
            // lblHistory
            // 
            this.lblHistory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHistory.Location = new System.Drawing.Point(12, 108);
            this.lblHistory.Name = "lblHistory";
            this.lblHistory.Padding = new System.Windows.Forms.Padding(3);
            this.lblHistory.Size = new System.Drawing.Size(296, 90);
            this.lblHistory.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(233, 206);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "닫기";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tmrClose
            // 
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // frmCID
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblHistory);
            this.Controls.Add(this.lblRegDate);
            this.Controls.Add(this.lblCallee);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmCID";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CID 수신";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.Label lblCallee;
        private System.Windows.Forms.Label lblRegDate;
        private System.Windows.Forms.Label lblHistory;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Timer tmrClose;
    }
}

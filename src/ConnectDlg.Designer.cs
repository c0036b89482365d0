namespace CreateCompany
{
    partial class ConnectDlg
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
            this.lblServerName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.lblLoginID = new System.Windows.Forms.Label();
            this.txtLoginID = new System.Windows.Forms.TextBox();
            this.lblLoginPW = new System.Windows.Forms.Label();
            this.txtLoginPW = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(12, 15);
            this.lblServerName.Size = new System.Drawing.Size(80, 13);
            this.lblServerName.Text = "Server Name";
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.TabIndex = 0;
            // 
            // txtServerName
            // 
            this.txtServerName.Location = new System.Drawing.Point(100, 12);
            this.txtServerName.Size = new System.Drawing.Size(272, 20);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.TabIndex = 1;
            // 
            // lblLoginID
            // 
            this.lblLoginID.AutoSize = true;
            this.lblLoginID.Location = new System.Drawing.Point(12, 41);
            this.lblLoginID.Size = new System.Drawing.Size(80, 13);
            this.lblLoginID.Text = "Login ID";
            this.lblLoginID.Name = "lblLoginID";
            this.lblLoginID.TabIndex = 2;
            // 
            // txtLoginID
            // 
            this.txtLoginID.Location = new System.Drawing.Point(100, 38);
            this.txtLoginID.Size = new System.Drawing.Size(272, 20);
            this.txtLoginID.Name = "txtLoginID";
            this.txtLoginID.TabIndex = 3;
            // 
            // lblLoginPW
            // 
            this.lblLoginPW.AutoSize = true;
            this.lblLoginPW.Location = new System.Drawing.Point(12, 67);
            this.lblLoginPW.Size = new System.Drawing.Size(80, 13);
            this.lblLoginPW.Text = "Password";
            this.lblLoginPW.Name = "lblLoginPW";
            this.lblLoginPW.TabIndex = 4;
            // 
            // txtLoginPW
            // 
            this.txtLoginPW.Location = new System.Drawing.Point(100, 64);
            this.txtLoginPW.Size = new System.Drawing.Size(272, 20);
            this.txtLoginPW.PasswordChar = '*';
            this.txtLoginPW.Name = "txtLoginPW";
            this.txtLoginPW.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 102);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 102);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 7;
            // 
            // ConnectDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 137);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtLoginPW);
            this.Controls.Add(this.lblLoginPW);
            this.Controls.Add(this.txtLoginID);
            this.Controls.Add(this.lblLoginID);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.lblServerName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to SQL Server";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label lblLoginID;
        private System.Windows.Forms.TextBox txtLoginID;
        private System.Windows.Forms.Label lblLoginPW;
        private System.Windows.Forms.TextBox txtLoginPW;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}

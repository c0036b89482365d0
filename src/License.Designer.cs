namespace CreateCompany
{
    partial class License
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
            this.lblLicensee = new System.Windows.Forms.Label();
            this.txtLicensee = new System.Windows.Forms.TextBox();
            this.lblLicenseKey = new System.Windows.Forms.Label();
            this.txtLicenseKey = new System.Windows.Forms.TextBox();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.lblExpires = new System.Windows.Forms.Label();
            this.txtExpires = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLicensee
            // 
            this.lblLicensee.AutoSize = true;
            this.lblLicensee.Location = new System.Drawing.Point(12, 15);
            this.lblLicensee.Size = new System.Drawing.Size(80, 13);
            this.lblLicensee.Text = "Licensee";
            this.lblLicensee.Name = "lblLicensee";
            this.lblLicensee.TabIndex = 0;
            // 
            // txtLicensee
            // 
            this.txtLicensee.Location = new System.Drawing.Point(100, 12);
            this.txtLicensee.Size = new System.Drawing.Size(272, 20);
            this.txtLicensee.MaxLength = 100;
            this.txtLicensee.Name = "txtLicensee";
            this.txtLicensee.TabIndex = 1;
            // 
            // lblLicenseKey
            // 
            this.lblLicenseKey.AutoSize = true;
            this.lblLicenseKey.Location = new System.Drawing.Point(12, 41);
            this.lblLicenseKey.Size = new System.Drawing.Size(80, 13);
            this.lblLicenseKey.Text = "License Key";
            this.lblLicenseKey.Name = "lblLicenseKey";
            this.lblLicenseKey.TabIndex = 2;
            // 
            // txtLicenseKey
            // 
            this.txtLicenseKey.Location = new System.Drawing.Point(100, 38);
            this.txtLicenseKey.Size = new System.Drawing.Size(272, 20);
            this.txtLicenseKey.MaxLength = 100;
            this.txtLicenseKey.Name = "txtLicenseKey";
            this.txtLicenseKey.TabIndex = 3;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 67);
            this.lblSerialNumber.Size = new System.Drawing.Size(80, 13);
            this.lblSerialNumber.Text = "Serial Number";
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.TabIndex = 4;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(100, 64);
            this.txtSerialNumber.Size = new System.Drawing.Size(120, 20);
            this.txtSerialNumber.ReadOnly = true;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.TabIndex = 5;
            // 
            // lblExpires
            // 
            this.lblExpires.AutoSize = true;
            this.lblExpires.Location = new System.Drawing.Point(12, 93);
            this.lblExpires.Size = new System.Drawing.Size(80, 13);
            this.lblExpires.Text = "Expires";
            this.lblExpires.Name = "lblExpires";
            this.lblExpires.TabIndex = 6;
            // 
            // txtExpires
            // 
            this.txtExpires.Location = new System.Drawing.Point(100, 90);
            this.txtExpires.Size = new System.Drawing.Size(120, 20);
            this.txtExpires.ReadOnly = true;
            this.txtExpires.Name = "txtExpires";
            this.txtExpires.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 128);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 128);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 9;
            // 
            // License
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 163);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtExpires);
            this.Controls.Add(this.lblExpires);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.txtLicenseKey);
            this.Controls.Add(this.lblLicenseKey);
            this.Controls.Add(this.txtLicensee);
            this.Controls.Add(this.lblLicensee);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "License";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLicensee;
        private System.Windows.Forms.TextBox txtLicensee;
        private System.Windows.Forms.Label lblLicenseKey;
        private System.Windows.Forms.TextBox txtLicenseKey;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.Label lblExpires;
        private System.Windows.Forms.TextBox txtExpires;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}

namespace CreateCompany
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.userGuideToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseeInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.userGuideToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.lansaTraSoftwareIncHomePageToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lansaTraSoftwareIncHomePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpCompanyInformation = new System.Windows.Forms.GroupBox();
            this.bmpNew = new System.Windows.Forms.PictureBox();
            this.lblOrgDescription = new System.Windows.Forms.Label();
            this.txtOrgID = new System.Windows.Forms.TextBox();
            this.txtOrgDescription = new System.Windows.Forms.TextBox();
            this.lblOrgID = new System.Windows.Forms.Label();
            this.grpSystemInformation = new System.Windows.Forms.GroupBox();
            this.cboSystemOrgs = new System.Windows.Forms.ComboBox();
            this.txtSystemDescription = new System.Windows.Forms.TextBox();
            this.lblSystemDescription = new System.Windows.Forms.Label();
            this.lblSystemOrgs = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpServerInformation = new System.Windows.Forms.GroupBox();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.cboUserName = new System.Windows.Forms.ComboBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.cboAuthentication = new System.Windows.Forms.ComboBox();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.txtServerType = new System.Windows.Forms.TextBox();
            this.lblServerType = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.lblServerName = new System.Windows.Forms.Label();
            this.btnExtendedCreate = new System.Windows.Forms.Button();
            this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.checkForProductUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpCompanyInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bmpNew)).BeginInit();
            this.grpSystemInformation.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpServerInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCreate.Location = new System.Drawing.Point(12, 262);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(110, 21);
            this.btnCreate.TabIndex = 21;
            this.btnCreate.Text = "C&reate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(442, 262);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(114, 21);
            this.btnClose.TabIndex = 22;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem2,
            this.helpToolStripMenuItem2});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(566, 24);
            this.menu.TabIndex = 23;
            this.menu.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem2
            // 
            this.fileToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem2});
            this.fileToolStripMenuItem2.Name = "fileToolStripMenuItem2";
            this.fileToolStripMenuItem2.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem2.Text = "File";
            // 
            // closeToolStripMenuItem2
            // 
            this.closeToolStripMenuItem2.Name = "closeToolStripMenuItem2";
            this.closeToolStripMenuItem2.Size = new System.Drawing.Size(103, 22);
            this.closeToolStripMenuItem2.Text = "Close";
            this.closeToolStripMenuItem2.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem2
            // 
            this.helpToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userGuideToolStripMenuItem2,
            this.licenseeInformationToolStripMenuItem,
            this.toolStripSeparator3,
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2,
            this.aboutToolStripMenuItem2,
            this.checkForProductUpdatesToolStripMenuItem});
            this.helpToolStripMenuItem2.Name = "helpToolStripMenuItem2";
            this.helpToolStripMenuItem2.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem2.Text = "Help";
            // 
            // userGuideToolStripMenuItem2
            // 
            this.userGuideToolStripMenuItem2.Name = "userGuideToolStripMenuItem2";
            this.userGuideToolStripMenuItem2.Size = new System.Drawing.Size(225, 22);
            this.userGuideToolStripMenuItem2.Text = "User Guide";
            this.userGuideToolStripMenuItem2.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
            // 
            // licenseeInformationToolStripMenuItem
            // 
            this.licenseeInformationToolStripMenuItem.Name = "licenseeInformationToolStripMenuItem";
            this.licenseeInformationToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.licenseeInformationToolStripMenuItem.Text = "License Information...";
            this.licenseeInformationToolStripMenuItem.Click += new System.EventHandler(this.licenseeInformationToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(222, 6);
            // 
            // lansaTraSoftwareIncHomePageToolStripMenuItem2
            // 
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2.Name = "lansaTraSoftwareIncHomePageToolStripMenuItem2";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2.Size = new System.Drawing.Size(225, 22);
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2.Text = "LansaTra Home Page";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem2.Click += new System.EventHandler(this.lansaTraSoftwareIncHomePageToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem2
            // 
            this.aboutToolStripMenuItem2.Name = "aboutToolStripMenuItem2";
            this.aboutToolStripMenuItem2.Size = new System.Drawing.Size(225, 22);
            this.aboutToolStripMenuItem2.Text = "About...";
            this.aboutToolStripMenuItem2.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // fileToolStripMenuItem1
            // 
            this.fileToolStripMenuItem1.Name = "fileToolStripMenuItem1";
            this.fileToolStripMenuItem1.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem1.Text = "File";
            // 
            // closeToolStripMenuItem1
            // 
            this.closeToolStripMenuItem1.Name = "closeToolStripMenuItem1";
            this.closeToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.closeToolStripMenuItem1.Text = "Close";
            this.closeToolStripMenuItem1.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem1.Text = "Help";
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(244, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(241, 6);
            // 
            // userGuideToolStripMenuItem1
            // 
            this.userGuideToolStripMenuItem1.Name = "userGuideToolStripMenuItem1";
            this.userGuideToolStripMenuItem1.Size = new System.Drawing.Size(244, 22);
            this.userGuideToolStripMenuItem1.Text = "User Guide";
            this.userGuideToolStripMenuItem1.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
            // 
            // lansaTraSoftwareIncHomePageToolStripMenuItem1
            // 
            this.lansaTraSoftwareIncHomePageToolStripMenuItem1.Name = "lansaTraSoftwareIncHomePageToolStripMenuItem1";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem1.Size = new System.Drawing.Size(244, 22);
            this.lansaTraSoftwareIncHomePageToolStripMenuItem1.Text = "LansaTra Software Inc. Home Page";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem1.Click += new System.EventHandler(this.lansaTraSoftwareIncHomePageToolStripMenuItem_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.toolStripSeparator1,
            this.userGuideToolStripMenuItem,
            this.lansaTraSoftwareIncHomePageToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(250, 6);
            // 
            // userGuideToolStripMenuItem
            // 
            this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
            this.userGuideToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.userGuideToolStripMenuItem.Text = "User Guide";
            this.userGuideToolStripMenuItem.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
            // 
            // lansaTraSoftwareIncHomePageToolStripMenuItem
            // 
            this.lansaTraSoftwareIncHomePageToolStripMenuItem.Name = "lansaTraSoftwareIncHomePageToolStripMenuItem";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.lansaTraSoftwareIncHomePageToolStripMenuItem.Text = "LansaTra Software Inc. Home Page...";
            this.lansaTraSoftwareIncHomePageToolStripMenuItem.Click += new System.EventHandler(this.lansaTraSoftwareIncHomePageToolStripMenuItem_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl.Location = new System.Drawing.Point(12, 37);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(548, 219);
            this.tabControl.TabIndex = 24;
            this.tabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ChangeTabColor);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.grpCompanyInformation);
            this.tabPage1.Controls.Add(this.grpSystemInformation);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(540, 193);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Database";
            // 
            // grpCompanyInformation
            // 
            this.grpCompanyInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCompanyInformation.BackColor = System.Drawing.Color.Transparent;
            this.grpCompanyInformation.Controls.Add(this.bmpNew);
            this.grpCompanyInformation.Controls.Add(this.lblOrgDescription);
            this.grpCompanyInformation.Controls.Add(this.txtOrgID);
            this.grpCompanyInformation.Controls.Add(this.txtOrgDescription);
            this.grpCompanyInformation.Controls.Add(this.lblOrgID);
            this.grpCompanyInformation.Location = new System.Drawing.Point(6, 6);
            this.grpCompanyInformation.Name = "grpCompanyInformation";
            this.grpCompanyInformation.Size = new System.Drawing.Size(530, 75);
            this.grpCompanyInformation.TabIndex = 6;
            this.grpCompanyInformation.TabStop = false;
            this.grpCompanyInformation.Text = "Sage 300 Company Database Information";
            // 
            // bmpNew
            // 
            this.bmpNew.BackColor = System.Drawing.Color.Transparent;
            this.bmpNew.Image = ((System.Drawing.Image)(resources.GetObject("bmpNew.Image")));
            this.bmpNew.Location = new System.Drawing.Point(171, 22);
            this.bmpNew.Name = "bmpNew";
            this.bmpNew.Size = new System.Drawing.Size(12, 16);
            this.bmpNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.bmpNew.TabIndex = 15;
            this.bmpNew.TabStop = false;
            this.bmpNew.Click += new System.EventHandler(this.bmpNew_Click);
            this.bmpNew.MouseEnter += new System.EventHandler(this.bmpNew_MouseEnter);
            this.bmpNew.MouseLeave += new System.EventHandler(this.bmpNew_MouseLeave);
            // 
            // lblOrgDescription
            // 
            this.lblOrgDescription.AutoSize = true;
            this.lblOrgDescription.Location = new System.Drawing.Point(6, 47);
            this.lblOrgDescription.Name = "lblOrgDescription";
            this.lblOrgDescription.Size = new System.Drawing.Size(60, 13);
            this.lblOrgDescription.TabIndex = 3;
            this.lblOrgDescription.Text = "Description";
            // 
            // txtOrgID
            // 
            this.txtOrgID.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtOrgID.Location = new System.Drawing.Point(87, 19);
            this.txtOrgID.MaxLength = 6;
            this.txtOrgID.Name = "txtOrgID";
            this.txtOrgID.Size = new System.Drawing.Size(78, 20);
            this.txtOrgID.TabIndex = 2;
            this.txtOrgID.Leave += new System.EventHandler(this.txtOrgID_Leave);
            // 
            // txtOrgDescription
            // 
            this.txtOrgDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOrgDescription.Location = new System.Drawing.Point(87, 44);
            this.txtOrgDescription.MaxLength = 60;
            this.txtOrgDescription.Name = "txtOrgDescription";
            this.txtOrgDescription.Size = new System.Drawing.Size(431, 20);
            this.txtOrgDescription.TabIndex = 4;
            // 
            // lblOrgID
            // 
            this.lblOrgID.AutoSize = true;
            this.lblOrgID.Location = new System.Drawing.Point(6, 22);
            this.lblOrgID.Name = "lblOrgID";
            this.lblOrgID.Size = new System.Drawing.Size(67, 13);
            this.lblOrgID.TabIndex = 1;
            this.lblOrgID.Text = "Database ID";
            // 
            // grpSystemInformation
            // 
            this.grpSystemInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSystemInformation.Controls.Add(this.cboSystemOrgs);
            this.grpSystemInformation.Controls.Add(this.txtSystemDescription);
            this.grpSystemInformation.Controls.Add(this.lblSystemDescription);
            this.grpSystemInformation.Controls.Add(this.lblSystemOrgs);
            this.grpSystemInformation.Location = new System.Drawing.Point(6, 112);
            this.grpSystemInformation.Name = "grpSystemInformation";
            this.grpSystemInformation.Size = new System.Drawing.Size(530, 75);
            this.grpSystemInformation.TabIndex = 7;
            this.grpSystemInformation.TabStop = false;
            this.grpSystemInformation.Text = "Sage 300 System Database Information";
            // 
            // cboSystemOrgs
            // 
            this.cboSystemOrgs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSystemOrgs.Enabled = false;
            this.cboSystemOrgs.FormattingEnabled = true;
            this.cboSystemOrgs.Items.AddRange(new object[] {
            "WWWWWW"});
            this.cboSystemOrgs.Location = new System.Drawing.Point(87, 16);
            this.cboSystemOrgs.Name = "cboSystemOrgs";
            this.cboSystemOrgs.Size = new System.Drawing.Size(97, 21);
            this.cboSystemOrgs.TabIndex = 7;
            this.cboSystemOrgs.SelectedIndexChanged += new System.EventHandler(this.cboSystemOrgs_SelectedIndexChanged);
            // 
            // txtSystemDescription
            // 
            this.txtSystemDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSystemDescription.Enabled = false;
            this.txtSystemDescription.Location = new System.Drawing.Point(87, 43);
            this.txtSystemDescription.Name = "txtSystemDescription";
            this.txtSystemDescription.Size = new System.Drawing.Size(431, 20);
            this.txtSystemDescription.TabIndex = 9;
            // 
            // lblSystemDescription
            // 
            this.lblSystemDescription.AutoSize = true;
            this.lblSystemDescription.Location = new System.Drawing.Point(6, 45);
            this.lblSystemDescription.Name = "lblSystemDescription";
            this.lblSystemDescription.Size = new System.Drawing.Size(60, 13);
            this.lblSystemDescription.TabIndex = 8;
            this.lblSystemDescription.Text = "Description";
            // 
            // lblSystemOrgs
            // 
            this.lblSystemOrgs.AutoSize = true;
            this.lblSystemOrgs.Location = new System.Drawing.Point(6, 19);
            this.lblSystemOrgs.Name = "lblSystemOrgs";
            this.lblSystemOrgs.Size = new System.Drawing.Size(67, 13);
            this.lblSystemOrgs.TabIndex = 6;
            this.lblSystemOrgs.Text = "Database ID";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tabPage2.Controls.Add(this.grpServerInformation);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(540, 193);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            // 
            // grpServerInformation
            // 
            this.grpServerInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpServerInformation.BackColor = System.Drawing.Color.Transparent;
            this.grpServerInformation.Controls.Add(this.txtDatabase);
            this.grpServerInformation.Controls.Add(this.lblDatabase);
            this.grpServerInformation.Controls.Add(this.txtPassword);
            this.grpServerInformation.Controls.Add(this.lblPassword);
            this.grpServerInformation.Controls.Add(this.cboUserName);
            this.grpServerInformation.Controls.Add(this.lblUserName);
            this.grpServerInformation.Controls.Add(this.cboAuthentication);
            this.grpServerInformation.Controls.Add(this.lblAuthentication);
            this.grpServerInformation.Controls.Add(this.txtServerType);
            this.grpServerInformation.Controls.Add(this.lblServerType);
            this.grpServerInformation.Controls.Add(this.txtServerName);
            this.grpServerInformation.Controls.Add(this.lblServerName);
            this.grpServerInformation.Location = new System.Drawing.Point(5, 6);
            this.grpServerInformation.Name = "grpServerInformation";
            this.grpServerInformation.Size = new System.Drawing.Size(530, 181);
            this.grpServerInformation.TabIndex = 12;
            this.grpServerInformation.TabStop = false;
            this.grpServerInformation.Text = "Database Server Information";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(87, 148);
            this.txtDatabase.MaxLength = 30;
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(256, 20);
            this.txtDatabase.TabIndex = 22;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(6, 151);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(53, 13);
            this.lblDatabase.TabIndex = 21;
            this.lblDatabase.Text = "Database";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Location = new System.Drawing.Point(87, 122);
            this.txtPassword.MaxLength = 60;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(256, 20);
            this.txtPassword.TabIndex = 20;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 125);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 19;
            this.lblPassword.Text = "Password";
            // 
            // cboUserName
            // 
            this.cboUserName.Enabled = false;
            this.cboUserName.FormattingEnabled = true;
            this.cboUserName.Location = new System.Drawing.Point(87, 95);
            this.cboUserName.Name = "cboUserName";
            this.cboUserName.Size = new System.Drawing.Size(256, 21);
            this.cboUserName.TabIndex = 18;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(6, 98);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(60, 13);
            this.lblUserName.TabIndex = 17;
            this.lblUserName.Text = "User Name";
            // 
            // cboAuthentication
            // 
            this.cboAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAuthentication.FormattingEnabled = true;
            this.cboAuthentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "Server Authentication"});
            this.cboAuthentication.Location = new System.Drawing.Point(87, 68);
            this.cboAuthentication.Name = "cboAuthentication";
            this.cboAuthentication.Size = new System.Drawing.Size(256, 21);
            this.cboAuthentication.TabIndex = 16;
            this.cboAuthentication.SelectedIndexChanged += new System.EventHandler(this.cboAuthentication_SelectedIndexChanged);
            // 
            // lblAuthentication
            // 
            this.lblAuthentication.AutoSize = true;
            this.lblAuthentication.Location = new System.Drawing.Point(6, 71);
            this.lblAuthentication.Name = "lblAuthentication";
            this.lblAuthentication.Size = new System.Drawing.Size(75, 13);
            this.lblAuthentication.TabIndex = 15;
            this.lblAuthentication.Text = "Authentication";
            // 
            // txtServerType
            // 
            this.txtServerType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerType.Enabled = false;
            this.txtServerType.Location = new System.Drawing.Point(87, 42);
            this.txtServerType.MaxLength = 60;
            this.txtServerType.Name = "txtServerType";
            this.txtServerType.Size = new System.Drawing.Size(431, 20);
            this.txtServerType.TabIndex = 14;
            // 
            // lblServerType
            // 
            this.lblServerType.AutoSize = true;
            this.lblServerType.Location = new System.Drawing.Point(6, 45);
            this.lblServerType.Name = "lblServerType";
            this.lblServerType.Size = new System.Drawing.Size(65, 13);
            this.lblServerType.TabIndex = 13;
            this.lblServerType.Text = "Server Type";
            // 
            // txtServerName
            // 
            this.txtServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerName.Enabled = false;
            this.txtServerName.Location = new System.Drawing.Point(87, 16);
            this.txtServerName.MaxLength = 60;
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(431, 20);
            this.txtServerName.TabIndex = 12;
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(6, 19);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(69, 13);
            this.lblServerName.TabIndex = 11;
            this.lblServerName.Text = "Server Name";
            // 
            // btnExtendedCreate
            // 
            this.btnExtendedCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExtendedCreate.Location = new System.Drawing.Point(128, 262);
            this.btnExtendedCreate.Name = "btnExtendedCreate";
            this.btnExtendedCreate.Size = new System.Drawing.Size(110, 21);
            this.btnExtendedCreate.TabIndex = 26;
            this.btnExtendedCreate.Text = "E&xtended Create";
            this.btnExtendedCreate.UseVisualStyleBackColor = true;
            this.btnExtendedCreate.Visible = false;
            this.btnExtendedCreate.Click += new System.EventHandler(this.btnExtendedCreate_Click);
            // 
            // OpenFileDialog1
            // 
            this.OpenFileDialog1.DefaultExt = "xml";
            this.OpenFileDialog1.FileName = "OpenFileDialog1";
            this.OpenFileDialog1.Filter = "XML files|*.xml|All files|*.*";
            // 
            // checkForProductUpdatesToolStripMenuItem
            // 
            this.checkForProductUpdatesToolStripMenuItem.Name = "checkForProductUpdatesToolStripMenuItem";
            this.checkForProductUpdatesToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.checkForProductUpdatesToolStripMenuItem.Text = "Check for Updates...";
            this.checkForProductUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForProductUpdatesToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AcceptButton = this.btnCreate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(566, 291);
            this.Controls.Add(this.btnExtendedCreate);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.menu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menu;
            this.MinimumSize = new System.Drawing.Size(572, 323);
            this.Name = "Form1";
            this.Text = "Create Company";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grpCompanyInformation.ResumeLayout(false);
            this.grpCompanyInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bmpNew)).EndInit();
            this.grpSystemInformation.ResumeLayout(false);
            this.grpSystemInformation.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.grpServerInformation.ResumeLayout(false);
            this.grpServerInformation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.MenuStrip menu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lansaTraSoftwareIncHomePageToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox grpCompanyInformation;
        private System.Windows.Forms.PictureBox bmpNew;
        private System.Windows.Forms.Label lblOrgDescription;
        private System.Windows.Forms.TextBox txtOrgID;
        private System.Windows.Forms.TextBox txtOrgDescription;
        private System.Windows.Forms.Label lblOrgID;
        private System.Windows.Forms.GroupBox grpSystemInformation;
        private System.Windows.Forms.ComboBox cboSystemOrgs;
        private System.Windows.Forms.TextBox txtSystemDescription;
        private System.Windows.Forms.Label lblSystemDescription;
        private System.Windows.Forms.Label lblSystemOrgs;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox grpServerInformation;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.ComboBox cboUserName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.ComboBox cboAuthentication;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.TextBox txtServerType;
        private System.Windows.Forms.Label lblServerType;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem lansaTraSoftwareIncHomePageToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem lansaTraSoftwareIncHomePageToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem licenseeInformationToolStripMenuItem;
        private System.Windows.Forms.Button btnExtendedCreate;
        internal System.Windows.Forms.OpenFileDialog OpenFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem checkForProductUpdatesToolStripMenuItem;
    }
}

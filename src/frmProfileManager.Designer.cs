namespace LinkClient
{
    partial class frmProfileManager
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProfileManager));
            this.gbProfileOptions = new System.Windows.Forms.GroupBox();
            this.txtProfileName = new System.Windows.Forms.TextBox();
            this.lblProfileName = new System.Windows.Forms.Label();
            this.chkDefaultProfile = new System.Windows.Forms.CheckBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.txtNickname = new System.Windows.Forms.TextBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblNickname = new System.Windows.Forms.Label();
            this.gbProfiles = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNewProfile = new System.Windows.Forms.Button();
            this.lstProfiles = new System.Windows.Forms.ListBox();
            this.gbProfileOptions.SuspendLayout();
            this.gbProfiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProfileOptions
            // 
            this.gbProfileOptions.Controls.Add(this.txtProfileName);
            this.gbProfileOptions.Controls.Add(this.lblProfileName);
            this.gbProfileOptions.Controls.Add(this.chkDefaultProfile);
            this.gbProfileOptions.Controls.Add(this.btnEdit);
            this.gbProfileOptions.Controls.Add(this.btnSave);
            this.gbProfileOptions.Controls.Add(this.txtPassword);
            this.gbProfileOptions.Controls.Add(this.txtIPAddress);
            this.gbProfileOptions.Controls.Add(this.txtNickname);
            this.gbProfileOptions.Controls.Add(this.txtPort);
            this.gbProfileOptions.Controls.Add(this.lblPort);
            this.gbProfileOptions.Controls.Add(this.lblPassword);
            this.gbProfileOptions.Controls.Add(this.lblIPAddress);
            this.gbProfileOptions.Controls.Add(this.lblNickname);
            this.gbProfileOptions.Location = new System.Drawing.Point(234, 13);
            this.gbProfileOptions.Name = "gbProfileOptions";
            this.gbProfileOptions.Size = new System.Drawing.Size(297, 300);
            this.gbProfileOptions.TabIndex = 0;
            this.gbProfileOptions.TabStop = false;
            this.gbProfileOptions.Text = "Options";
            // 
            // txtProfileName
            // 
            this.txtProfileName.Location = new System.Drawing.Point(108, 24);
            this.txtProfileName.MaxLength = 20;
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.ReadOnly = true;
            this.txtProfileName.Size = new System.Drawing.Size(171, 22);
            this.txtProfileName.TabIndex = 1;
            // 
            // lblProfileName
            // 
            this.lblProfileName.AutoSize = true;
            this.lblProfileName.Location = new System.Drawing.Point(19, 27);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(79, 14);
            this.lblProfileName.TabIndex = 17;
            this.lblProfileName.Text = "Profile Name:";
            // 
            // chkDefaultProfile
            // 
            this.chkDefaultProfile.AutoSize = true;
            this.chkDefaultProfile.Enabled = false;
            this.chkDefaultProfile.Location = new System.Drawing.Point(23, 196);
            this.chkDefaultProfile.Name = "chkDefaultProfile";
            this.chkDefaultProfile.Size = new System.Drawing.Size(173, 18);
            this.chkDefaultProfile.TabIndex = 6;
            this.chkDefaultProfile.Text = "Set as your default profile?";
            this.chkDefaultProfile.UseVisualStyleBackColor = true;
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(94, 243);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(89, 28);
            this.btnEdit.TabIndex = 8;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(189, 243);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(89, 28);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(107, 121);
            this.txtPassword.MaxLength = 15;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.ReadOnly = true;
            this.txtPassword.Size = new System.Drawing.Size(171, 22);
            this.txtPassword.TabIndex = 4;
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new System.Drawing.Point(107, 87);
            this.txtIPAddress.MaxLength = 50;
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.ReadOnly = true;
            this.txtIPAddress.Size = new System.Drawing.Size(171, 22);
            this.txtIPAddress.TabIndex = 3;
            // 
            // txtNickname
            // 
            this.txtNickname.Location = new System.Drawing.Point(108, 59);
            this.txtNickname.MaxLength = 15;
            this.txtNickname.Name = "txtNickname";
            this.txtNickname.ReadOnly = true;
            this.txtNickname.Size = new System.Drawing.Size(171, 22);
            this.txtNickname.TabIndex = 2;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(107, 156);
            this.txtPort.MaxLength = 6;
            this.txtPort.Name = "txtPort";
            this.txtPort.ReadOnly = true;
            this.txtPort.Size = new System.Drawing.Size(86, 22);
            this.txtPort.TabIndex = 5;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(20, 158);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(70, 14);
            this.lblPort.TabIndex = 9;
            this.lblPort.Text = "Port (TCP):";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(20, 125);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(62, 14);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Password:";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Location = new System.Drawing.Point(20, 92);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(52, 14);
            this.lblIPAddress.TabIndex = 7;
            this.lblIPAddress.Text = "IP/Host:";
            // 
            // lblNickname
            // 
            this.lblNickname.AutoSize = true;
            this.lblNickname.Location = new System.Drawing.Point(20, 60);
            this.lblNickname.Name = "lblNickname";
            this.lblNickname.Size = new System.Drawing.Size(63, 14);
            this.lblNickname.TabIndex = 6;
            this.lblNickname.Text = "Nickname:";
            // 
            // gbProfiles
            // 
            this.gbProfiles.Controls.Add(this.btnDelete);
            this.gbProfiles.Controls.Add(this.btnNewProfile);
            this.gbProfiles.Controls.Add(this.lstProfiles);
            this.gbProfiles.Location = new System.Drawing.Point(14, 13);
            this.gbProfiles.Name = "gbProfiles";
            this.gbProfiles.Size = new System.Drawing.Size(213, 300);
            this.gbProfiles.TabIndex = 1;
            this.gbProfiles.TabStop = false;
            this.gbProfiles.Text = "Stored Profiles";
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(116, 243);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(77, 28);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewProfile
            // 
            this.btnNewProfile.Location = new System.Drawing.Point(20, 243);
            this.btnNewProfile.Name = "btnNewProfile";
            this.btnNewProfile.Size = new System.Drawing.Size(77, 28);
            this.btnNewProfile.TabIndex = 7;
            this.btnNewProfile.Text = "New";
            this.btnNewProfile.UseVisualStyleBackColor = true;
            this.btnNewProfile.Click += new System.EventHandler(this.btnNewProfile_Click);
            // 
            // lstProfiles
            // 
            this.lstProfiles.FormattingEnabled = true;
            this.lstProfiles.ItemHeight = 14;
            this.lstProfiles.Location = new System.Drawing.Point(20, 27);
            this.lstProfiles.Name = "lstProfiles";
            this.lstProfiles.ScrollAlwaysVisible = true;
            this.lstProfiles.Size = new System.Drawing.Size(173, 200);
            this.lstProfiles.TabIndex = 0;
            this.lstProfiles.SelectedIndexChanged += new System.EventHandler(this.lstProfiles_SelectedIndexChanged);
            // 
            // frmProfileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 330);
            this.Controls.Add(this.gbProfiles);
            this.Controls.Add(this.gbProfileOptions);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmProfileManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Profile Manager";
            this.Load += new System.EventHandler(this.frmProfileManager_Load);
            this.gbProfileOptions.ResumeLayout(false);
            this.gbProfileOptions.PerformLayout();
            this.gbProfiles.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbProfileOptions;
        private System.Windows.Forms.GroupBox gbProfiles;
        private System.Windows.Forms.ListBox lstProfiles;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblNickname;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtIPAddress;
        private System.Windows.Forms.TextBox txtNickname;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnNewProfile;
        private System.Windows.Forms.CheckBox chkDefaultProfile;
        private System.Windows.Forms.TextBox txtProfileName;
        private System.Windows.Forms.Label lblProfileName;
        private System.Windows.Forms.Button btnDelete;
    }
}

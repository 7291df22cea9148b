/*
 * Runs a TCP chat client window. It sends short commands as encrypted ASCII strings and shows the
 * global chat, the user list and private chats it gets back. Connect starts AttemptConnection on a
 * background thread and waits on the UI thread until that thread succeeds or gives up. Connect
 * then sends the login packets and starts tListen on Run. Run reads the socket and hands each
 * decrypted read to DecodePackets on the UI thread through Invoke; DecodePackets dispatches on the
 * packet's first letter. The static SessionInfo holds the state every method shares: the socket,
 * both streams, the nickname, request flags and the private chat forms. Disconnect replaces the
 * socket and listener thread so that Connect can be called again, and a separate polling thread
 * reloads the profile list from an XML file when asked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using Microsoft.VisualBasic;

namespace LinkClient
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// FlashWin_Tick compares this to the form's handle and flashes only when the user is
        /// looking at another window.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// A call with bInvert true toggles the caption and taskbar flash once; a call with false
        /// returns the window to its normal look.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool FlashWindow(IntPtr hwnd, bool bInvert);

		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.Button btnDisconnect;
		private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.GroupBox ctrlGMSG;
		private System.Windows.Forms.GroupBox ctrlGRecieved;
		private System.Windows.Forms.GroupBox ctrlGServerInfo;
		/// <summary>
		/// One-shot timer: each tick flashes at most once and stops itself, and DecodePackets
		/// restarts it for every chat or unanswered private message.
		/// </summary>
		private System.Windows.Forms.Timer FlashWin;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblLStatus;
		private System.Windows.Forms.Label lblNickname;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox txtIPAddress;
        private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.TextBox txtNickname;
		private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.TextBox txtRData;
		/// <summary>
		/// Polls the server for the user list by sending "U". Connect sets its interval to 1000 ms,
		/// and DecodePackets raises it to 12000 ms once a non-empty list arrives, so the designer
		/// value is not the one in use while connected.
		/// </summary>
		private System.Windows.Forms.Timer GetUsers;
		private System.Windows.Forms.GroupBox ctrlGUsers;
		private System.Windows.Forms.ContextMenuStrip menuChat;
		private System.Windows.Forms.ToolStripMenuItem itemKick;
		private System.Windows.Forms.ToolStripMenuItem itemPrivMsg;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Button btnCNick;
		private System.Windows.Forms.ToolStripMenuItem itemBan;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.MenuStrip ctrlMenu;
        private System.Windows.Forms.ToolStripMenuItem itemLink;
        private System.Windows.Forms.ToolStripMenuItem itemConnect;
        private System.Windows.Forms.ToolStripMenuItem itemDisconnect;
        private System.Windows.Forms.ToolStripSeparator sFile;
        private System.Windows.Forms.ToolStripMenuItem itemExit;
        private System.Windows.Forms.ToolStripMenuItem itemHelp;
        private System.Windows.Forms.ToolStripMenuItem itemWebsite;
        private System.Windows.Forms.ToolStripSeparator sHelp;
        private System.Windows.Forms.ToolStripMenuItem itemAbout;
        private System.Windows.Forms.ListBox lstUsers;
		private System.Windows.Forms.Button btnSaveLog;
        private System.Windows.Forms.Button btnServerInformation;
        private System.Windows.Forms.Button btnRequestUserList;
        private System.Windows.Forms.SaveFileDialog saveLogDialogue;
        private System.Windows.Forms.ToolStripMenuItem itemBlockUser;
        private System.Windows.Forms.ToolStripMenuItem itemProfileManager;
        private System.Windows.Forms.ToolStripMenuItem itemOpenProfileManager;
        private System.Windows.Forms.ComboBox cboProfileSelect;
        private System.Windows.Forms.Label lblProfile;

		/// <summary>
		/// These delegates let background threads run form methods on the UI thread through Invoke,
		/// because controls may only be touched from the thread that created them.
		/// </summary>
		private delegate void UpdateHandler(String Packet);
		private delegate void DisconnectHandler();
        private delegate void ProfileHandler();
		private delegate void ConnectionStatusHandler(int iCount);
		/// <summary>
		/// Listener thread running Run. It is created in frmMain_Load and again in every
		/// Disconnect, because a Thread object that has been started cannot be started a second
		/// time.
		/// </summary>
		Thread tListen;

        /// <summary>
        /// CloseApplication uses this to end the process at once, including the profile polling
        /// thread, which is a foreground thread and would otherwise keep the process alive.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern void ExitProcess(int result);
        
        protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        
		/// <summary>
		/// Builds and lays out every control. The chat, send, disconnect and server buttons start
		/// disabled, and Connect enables them once a connection is made. btnSend is the
		/// AcceptButton, so Enter in the non-AcceptsReturn message box clicks Send.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ctrlGServerInfo = new System.Windows.Forms.GroupBox();
            this.cboProfileSelect = new System.Windows.Forms.ComboBox();
            this.lblProfile = new System.Windows.Forms.Label();
            this.btnRequestUserList = new System.Windows.Forms.Button();
            this.btnServerInformation = new System.Windows.Forms.Button();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnCNick = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblLStatus = new System.Windows.Forms.Label();
            this.txtNickname = new System.Windows.Forms.TextBox();
            this.lblNickname = new System.Windows.Forms.Label();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtRData = new System.Windows.Forms.TextBox();
            this.ctrlGRecieved = new System.Windows.Forms.GroupBox();
            this.ctrlGMSG = new System.Windows.Forms.GroupBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.FlashWin = new System.Windows.Forms.Timer(this.components);
            this.lstUsers = new System.Windows.Forms.ListBox();
            this.menuChat = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemPrivMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.itemBlockUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.itemBan = new System.Windows.Forms.ToolStripMenuItem();
            this.itemKick = new System.Windows.Forms.ToolStripMenuItem();
            this.GetUsers = new System.Windows.Forms.Timer(this.components);
            this.ctrlGUsers = new System.Windows.Forms.GroupBox();
            this.ctrlMenu = new System.Windows.Forms.MenuStrip();
            this.itemLink = new System.Windows.Forms.ToolStripMenuItem();
            this.itemConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.itemDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.sFile = new System.Windows.Forms.ToolStripSeparator();
            this.itemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.itemProfileManager = new System.Windows.Forms.ToolStripMenuItem();
            this.itemOpenProfileManager = new System.Windows.Forms.ToolStripMenuItem();
            this.itemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.itemWebsite = new System.Windows.Forms.ToolStripMenuItem();
            this.sHelp = new System.Windows.Forms.ToolStripSeparator();
            this.itemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLogDialogue = new System.Windows.Forms.SaveFileDialog();
            this.ctrlGServerInfo.SuspendLayout();
            this.ctrlGRecieved.SuspendLayout();
            this.ctrlGMSG.SuspendLayout();
            this.menuChat.SuspendLayout();
            this.ctrlGUsers.SuspendLayout();
            this.ctrlMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrlGServerInfo
            // 
            this.ctrlGServerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlGServerInfo.Controls.Add(this.cboProfileSelect);
            this.ctrlGServerInfo.Controls.Add(this.lblProfile);
            this.ctrlGServerInfo.Controls.Add(this.btnRequestUserList);
            this.ctrlGServerInfo.Controls.Add(this.btnServerInformation);
            this.ctrlGServerInfo.Controls.Add(this.btnSaveLog);
            this.ctrlGServerInfo.Controls.Add(this.lblPassword);
            this.ctrlGServerInfo.Controls.Add(this.txtPassword);
            this.ctrlGServerInfo.Controls.Add(this.btnCNick);
            this.ctrlGServerInfo.Controls.Add(this.lblStatus);
            this.ctrlGServerInfo.Controls.Add(this.lblLStatus);
            this.ctrlGServerInfo.Controls.Add(this.txtNickname);
            this.ctrlGServerInfo.Controls.Add(this.lblNickname);
            this.ctrlGServerInfo.Controls.Add(this.btnDisconnect);
            this.ctrlGServerInfo.Controls.Add(this.btnConnect);
            this.ctrlGServerInfo.Controls.Add(this.txtIPAddress);
            this.ctrlGServerInfo.Controls.Add(this.lblIPAddress);
            this.ctrlGServerInfo.Controls.Add(this.txtPort);
            this.ctrlGServerInfo.Controls.Add(this.lblPort);
            this.ctrlGServerInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGServerInfo.Location = new System.Drawing.Point(14, 25);
            this.ctrlGServerInfo.Name = "ctrlGServerInfo";
            this.ctrlGServerInfo.Size = new System.Drawing.Size(460, 290);
            this.ctrlGServerInfo.TabIndex = 0;
            this.ctrlGServerInfo.TabStop = false;
            this.ctrlGServerInfo.Text = "Server Information";
            // 
            // cboProfileSelect
            // 
            this.cboProfileSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProfileSelect.FormattingEnabled = true;
            this.cboProfileSelect.Location = new System.Drawing.Point(106, 24);
            this.cboProfileSelect.Name = "cboProfileSelect";
            this.cboProfileSelect.Size = new System.Drawing.Size(264, 23);
            this.cboProfileSelect.TabIndex = 1;
            this.cboProfileSelect.SelectedIndexChanged += new System.EventHandler(this.cboProfileSelect_SelectedIndexChanged);
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(17, 27);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(45, 15);
            this.lblProfile.TabIndex = 16;
            this.lblProfile.Text = "Profile:";
            // 
            // btnRequestUserList
            // 
            this.btnRequestUserList.Enabled = false;
            this.btnRequestUserList.Location = new System.Drawing.Point(306, 245);
            this.btnRequestUserList.Name = "btnRequestUserList";
            this.btnRequestUserList.Size = new System.Drawing.Size(138, 25);
            this.btnRequestUserList.TabIndex = 11;
            this.btnRequestUserList.Text = "Request Userlist";
            this.btnRequestUserList.UseVisualStyleBackColor = true;
            this.btnRequestUserList.Click += new System.EventHandler(this.btnRequestUserList_Click);
            // 
            // btnServerInformation
            // 
            this.btnServerInformation.Enabled = false;
            this.btnServerInformation.Location = new System.Drawing.Point(306, 213);
            this.btnServerInformation.Name = "btnServerInformation";
            this.btnServerInformation.Size = new System.Drawing.Size(138, 25);
            this.btnServerInformation.TabIndex = 8;
            this.btnServerInformation.Text = "Server Information";
            this.btnServerInformation.UseVisualStyleBackColor = true;
            this.btnServerInformation.Click += new System.EventHandler(this.btnServerInformation_Click);
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.Location = new System.Drawing.Point(162, 213);
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.Size = new System.Drawing.Size(138, 25);
            this.btnSaveLog.TabIndex = 7;
            this.btnSaveLog.Text = "Save Log";
            this.btnSaveLog.UseVisualStyleBackColor = true;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(17, 119);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(66, 15);
            this.lblPassword.TabIndex = 11;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(106, 117);
            this.txtPassword.MaxLength = 30;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(264, 21);
            this.txtPassword.TabIndex = 4;
            // 
            // btnCNick
            // 
            this.btnCNick.Enabled = false;
            this.btnCNick.Location = new System.Drawing.Point(162, 245);
            this.btnCNick.Name = "btnCNick";
            this.btnCNick.Size = new System.Drawing.Size(138, 25);
            this.btnCNick.TabIndex = 10;
            this.btnCNick.Text = "Change Nickname";
            this.btnCNick.UseVisualStyleBackColor = true;
            this.btnCNick.Click += new System.EventHandler(this.btnCNick_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(103, 181);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(83, 15);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "Disconnected";
            // 
            // lblLStatus
            // 
            this.lblLStatus.AutoSize = true;
            this.lblLStatus.Location = new System.Drawing.Point(17, 181);
            this.lblLStatus.Name = "lblLStatus";
            this.lblLStatus.Size = new System.Drawing.Size(45, 15);
            this.lblLStatus.TabIndex = 7;
            this.lblLStatus.Text = "Status:";
            // 
            // txtNickname
            // 
            this.txtNickname.Location = new System.Drawing.Point(106, 55);
            this.txtNickname.MaxLength = 15;
            this.txtNickname.Name = "txtNickname";
            this.txtNickname.Size = new System.Drawing.Size(264, 21);
            this.txtNickname.TabIndex = 2;
            // 
            // lblNickname
            // 
            this.lblNickname.AutoSize = true;
            this.lblNickname.Location = new System.Drawing.Point(17, 58);
            this.lblNickname.Name = "lblNickname";
            this.lblNickname.Size = new System.Drawing.Size(66, 15);
            this.lblNickname.TabIndex = 5;
            this.lblNickname.Text = "Nickname:";
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Enabled = false;
            this.btnDisconnect.Location = new System.Drawing.Point(17, 245);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(138, 25);
            this.btnDisconnect.TabIndex = 9;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(17, 213);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(138, 25);
            this.btnConnect.TabIndex = 6;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new System.Drawing.Point(106, 86);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(264, 21);
            this.txtIPAddress.TabIndex = 3;
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Location = new System.Drawing.Point(17, 89);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(50, 15);
            this.lblIPAddress.TabIndex = 2;
            this.lblIPAddress.Text = "IP/Host:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(106, 147);
            this.txtPort.MaxLength = 6;
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(74, 21);
            this.txtPort.TabIndex = 5;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(17, 150);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(67, 15);
            this.lblPort.TabIndex = 0;
            this.lblPort.Text = "Port (TCP):";
            // 
            // txtRData
            // 
            this.txtRData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRData.BackColor = System.Drawing.Color.White;
            this.txtRData.Enabled = false;
            this.txtRData.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRData.Location = new System.Drawing.Point(17, 21);
            this.txtRData.Multiline = true;
            this.txtRData.Name = "txtRData";
            this.txtRData.ReadOnly = true;
            this.txtRData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRData.Size = new System.Drawing.Size(739, 156);
            this.txtRData.TabIndex = 2;
            // 
            // ctrlGRecieved
            // 
            this.ctrlGRecieved.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlGRecieved.Controls.Add(this.txtRData);
            this.ctrlGRecieved.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGRecieved.Location = new System.Drawing.Point(14, 321);
            this.ctrlGRecieved.Name = "ctrlGRecieved";
            this.ctrlGRecieved.Size = new System.Drawing.Size(776, 196);
            this.ctrlGRecieved.TabIndex = 3;
            this.ctrlGRecieved.TabStop = false;
            this.ctrlGRecieved.Text = "Global Chat";
            // 
            // ctrlGMSG
            // 
            this.ctrlGMSG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlGMSG.Controls.Add(this.btnSend);
            this.ctrlGMSG.Controls.Add(this.txtMessage);
            this.ctrlGMSG.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGMSG.Location = new System.Drawing.Point(14, 524);
            this.ctrlGMSG.Name = "ctrlGMSG";
            this.ctrlGMSG.Size = new System.Drawing.Size(776, 100);
            this.ctrlGMSG.TabIndex = 4;
            this.ctrlGMSG.TabStop = false;
            this.ctrlGMSG.Text = "Message";
            // 
            // btnSend
            // 
            this.btnSend.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnSend.Enabled = false;
            this.btnSend.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSend.Location = new System.Drawing.Point(652, 21);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(105, 62);
            this.btnSend.TabIndex = 12;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.Enabled = false;
            this.txtMessage.Location = new System.Drawing.Point(17, 21);
            this.txtMessage.MaxLength = 500;
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMessage.Size = new System.Drawing.Size(627, 61);
            this.txtMessage.TabIndex = 5;
            this.txtMessage.TextChanged += new System.EventHandler(this.txtMessage_TextChanged);
            // 
            // FlashWin
            // 
            this.FlashWin.Tick += new System.EventHandler(this.FlashWin_Tick);
            // 
            // lstUsers
            // 
            this.lstUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lstUsers.ContextMenuStrip = this.menuChat;
            this.lstUsers.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstUsers.FormattingEnabled = true;
            this.lstUsers.ItemHeight = 15;
            this.lstUsers.Location = new System.Drawing.Point(20, 27);
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.ScrollAlwaysVisible = true;
            this.lstUsers.Size = new System.Drawing.Size(270, 244);
            this.lstUsers.TabIndex = 5;
            // 
            // menuChat
            // 
            this.menuChat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemPrivMsg,
            this.itemBlockUser,
            this.toolStripSeparator1,
            this.itemBan,
            this.itemKick});
            this.menuChat.Name = "menuUser";
            this.menuChat.Size = new System.Drawing.Size(139, 98);
            this.menuChat.Opening += new System.ComponentModel.CancelEventHandler(this.menuChat_Opening);
            // 
            // itemPrivMsg
            // 
            this.itemPrivMsg.Name = "itemPrivMsg";
            this.itemPrivMsg.Size = new System.Drawing.Size(138, 22);
            this.itemPrivMsg.Text = "Private Chat";
            this.itemPrivMsg.Click += new System.EventHandler(this.itemPrivMsg_Click);
            // 
            // itemBlockUser
            // 
            this.itemBlockUser.Name = "itemBlockUser";
            this.itemBlockUser.Size = new System.Drawing.Size(138, 22);
            this.itemBlockUser.Text = "Block User";
            this.itemBlockUser.Click += new System.EventHandler(this.itemBlockUser_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
            // 
            // itemBan
            // 
            this.itemBan.Name = "itemBan";
            this.itemBan.Size = new System.Drawing.Size(138, 22);
            this.itemBan.Text = "Ban User";
            this.itemBan.Click += new System.EventHandler(this.itemBan_Click);
            // 
            // itemKick
            // 
            this.itemKick.Name = "itemKick";
            this.itemKick.Size = new System.Drawing.Size(138, 22);
            this.itemKick.Text = "Kick User";
            this.itemKick.Click += new System.EventHandler(this.itemKick_Click);
            // 
            // GetUsers
            // 
            this.GetUsers.Interval = 15000;
            this.GetUsers.Tick += new System.EventHandler(this.GetUsers_Tick);
            // 
            // ctrlGUsers
            // 
            this.ctrlGUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlGUsers.Controls.Add(this.lstUsers);
            this.ctrlGUsers.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGUsers.Location = new System.Drawing.Point(481, 25);
            this.ctrlGUsers.Name = "ctrlGUsers";
            this.ctrlGUsers.Size = new System.Drawing.Size(309, 290);
            this.ctrlGUsers.TabIndex = 6;
            this.ctrlGUsers.TabStop = false;
            this.ctrlGUsers.Text = "Connected Users";
            // 
            // ctrlMenu
            // 
            this.ctrlMenu.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMenu.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemLink,
            this.itemProfileManager,
            this.itemHelp});
            this.ctrlMenu.Location = new System.Drawing.Point(0, 0);
            this.ctrlMenu.Name = "ctrlMenu";
            this.ctrlMenu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.ctrlMenu.Size = new System.Drawing.Size(804, 24);
            this.ctrlMenu.TabIndex = 7;
            this.ctrlMenu.Text = "menuStrip1";
            // 
            // itemLink
            // 
            this.itemLink.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemConnect,
            this.itemDisconnect,
            this.sFile,
            this.itemExit});
            this.itemLink.Name = "itemLink";
            this.itemLink.Size = new System.Drawing.Size(42, 20);
            this.itemLink.Text = "Link";
            // 
            // itemConnect
            // 
            this.itemConnect.Name = "itemConnect";
            this.itemConnect.Size = new System.Drawing.Size(136, 22);
            this.itemConnect.Text = "Connect";
            this.itemConnect.Click += new System.EventHandler(this.itemConnect_Click);
            // 
            // itemDisconnect
            // 
            this.itemDisconnect.Enabled = false;
            this.itemDisconnect.Name = "itemDisconnect";
            this.itemDisconnect.Size = new System.Drawing.Size(136, 22);
            this.itemDisconnect.Text = "Disconnect";
            this.itemDisconnect.Click += new System.EventHandler(this.itemDisconnect_Click);
            // 
            // sFile
            // 
            this.sFile.Name = "sFile";
            this.sFile.Size = new System.Drawing.Size(133, 6);
            // 
            // itemExit
            // 
            this.itemExit.Name = "itemExit";
            this.itemExit.Size = new System.Drawing.Size(136, 22);
            this.itemExit.Text = "Exit";
            this.itemExit.Click += new System.EventHandler(this.itemExit_Click);
            // 
            // itemProfileManager
            // 
            this.itemProfileManager.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemOpenProfileManager});
            this.itemProfileManager.Name = "itemProfileManager";
            this.itemProfileManager.Size = new System.Drawing.Size(105, 20);
            this.itemProfileManager.Text = "Profile Manager";
            // 
            // itemOpenProfileManager
            // 
            this.itemOpenProfileManager.Name = "itemOpenProfileManager";
            this.itemOpenProfileManager.Size = new System.Drawing.Size(104, 22);
            this.itemOpenProfileManager.Text = "Open";
            this.itemOpenProfileManager.Click += new System.EventHandler(this.itemOpenProfileManager_Click);
            // 
            // itemHelp
            // 
            this.itemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemWebsite,
            this.sHelp,
            this.itemAbout});
            this.itemHelp.Name = "itemHelp";
            this.itemHelp.Size = new System.Drawing.Size(45, 20);
            this.itemHelp.Text = "Help";
            // 
            // itemWebsite
            // 
            this.itemWebsite.Name = "itemWebsite";
            this.itemWebsite.Size = new System.Drawing.Size(131, 22);
            this.itemWebsite.Text = "Website";
            this.itemWebsite.Click += new System.EventHandler(this.itemWebsite_Click);
            // 
            // sHelp
            // 
            this.sHelp.Name = "sHelp";
            this.sHelp.Size = new System.Drawing.Size(128, 6);
            // 
            // itemAbout
            // 
            this.itemAbout.Name = "itemAbout";
            this.itemAbout.Size = new System.Drawing.Size(131, 22);
            this.itemAbout.Text = "About Link";
            this.itemAbout.Click += new System.EventHandler(this.itemAbout_Click);
            // 
            // saveLogDialogue
            // 
            this.saveLogDialogue.DefaultExt = "*.txt";
            // 
            // frmMain
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(804, 628);
            this.Controls.Add(this.ctrlMenu);
            this.Controls.Add(this.ctrlGRecieved);
            this.Controls.Add(this.ctrlGMSG);
            this.Controls.Add(this.ctrlGServerInfo);
            this.Controls.Add(this.ctrlGUsers);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.ctrlMenu;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Link [Client]";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.ctrlGServerInfo.ResumeLayout(false);
            this.ctrlGServerInfo.PerformLayout();
            this.ctrlGRecieved.ResumeLayout(false);
            this.ctrlGRecieved.PerformLayout();
            this.ctrlGMSG.ResumeLayout(false);
            this.ctrlGMSG.PerformLayout();
            this.menuChat.ResumeLayout(false);
            this.ctrlGUsers.ResumeLayout(false);
            this.ctrlMenu.ResumeLayout(false);
            this.ctrlMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// Listener loop on tListen. It has no exit of its own and ends only when Disconnect or
		/// CloseApplication aborts the thread.
		/// </summary>
		public void Run()
		{
			// The receive stream comes from the same TcpClient as TransmitStream; Disconnect
			// closes it before the client is replaced.
			SessionInfo.ReceiveStream = SessionInfo.SocketClient.GetStream();

			while (true)
			{
				//Receive packets
				if (SessionInfo.ReceiveStream.CanRead)
				{
					try
					{
						if (SessionInfo.SocketClient.Connected)
						{
							// The buffer is one byte larger than the most a read can return, so at
							// least one zero byte always follows the data. Unused bytes stay zero,
							// and DecodePackets strips them afterwards.
							byte[] myReadBuffer = new byte[SessionInfo.SocketClient.ReceiveBufferSize + 1];
                            // A read that returns 0 means the server closed its side. Each read is
                            // then treated as one whole packet, because the stream carries no
                            // length or separator.
                            if (SessionInfo.ReceiveStream.Read(myReadBuffer, 0, SessionInfo.SocketClient.ReceiveBufferSize) == 0)
                            {
                                // The server closed the connection: no more user list requests until the error is answered.
                                this.Invoke(new MethodInvoker(GetUsers.Stop));
                                throw new IOException("The server closed the connection.");
                            }

							// The whole buffer is decoded, trailing zeros included, since the byte
							// count from Read is not kept.
							string Packet = System.Text.Encoding.ASCII.GetString(myReadBuffer);
							Packet = Encryption.DecryptData(Packet.ToCharArray()); //DECRYPT THE PACKET!
                            UpdateHandler sHandler = new UpdateHandler(DecodePackets);
							// Invoke blocks until DecodePackets returns on the UI thread, so
							// packets are handled one at a time and in arrival order.
							this.Invoke(sHandler, new object[] { Packet });
							SessionInfo.ReceiveStream.Flush();
						}
						else
						{
							this.Invoke(new DisconnectHandler(Disconnect));
						}
					}
					catch (Exception)
					{
						// Abort raises a ThreadAbortException here. This check keeps a deliberate
						// Disconnect from showing the error dialog; any other failure shows the
						// dialog and then disconnects.
						if ((Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) == 0)
						{
							// The dialog is shown from the listener thread, so the thread waits
							// here until the user presses OK.
							MessageBox.Show("Link has encountered an error. Here are the possible reasons for this fault:" + "\n\n" + 
                                            "(1) - You have lost your connection to the internet" + "\n\n" + 
                                            "(2) - You're using a nickname that somebody else is using within the server" + "\n\n" +
                                            "(3) - You are using the wrong password to the server" + "\n\n" +
                                            "(4) - This version of Link [Client] isn't compatible with the servers version" + "\n\n" +
                                            "(5) - You are banned from this server" + "\n\n" + 
                                            "(6) - This client is connecting to different software which isn't compatible with Link" + "\n\n" +
                                            "(7) - A firewall is blocking the connection" + "\n\n" +
                                            "(8) - The server is currently down" + "\n\n" +
                                            "Please try again later", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							this.Invoke(new DisconnectHandler(Disconnect));
                        }
					}
				}
			}
		}

        /// <summary>
        /// Polls the SavedProfilesRequest flag about every millisecond. When the flag is set, it
        /// rebuilds the profile combo box on the UI thread and then clears the flag.
        /// </summary>
        private void CheckProfiles() 
        {
            while (true)
            {
                if (SessionInfo.SavedProfilesRequest)
                {
                    this.Invoke(new ProfileHandler(LoadProfileList));
                    SessionInfo.SavedProfilesRequest = false;
                }
                
                // The short sleep keeps this endless loop from spinning a processor core.
                Thread.Sleep(1);
            }
        }

		/// <summary>
		/// Fills the connection fields from the profile with the given name and locks them. It
		/// first strips the " (Default)" suffix that LoadProfileList adds, so "Home (Default)" is
		/// looked up as "Home". With no matching profile, or no file, the fields stay as they were.
		/// </summary>
		private void LoadProfileSettings(string sSelectedProfileName) 
		{
            sSelectedProfileName = sSelectedProfileName.Replace(" (Default)", "");
            
            string sName = null, sHost = null, sPort = null, sNickname = null, sPassword = null;
			XmlReaderSettings settings = new XmlReaderSettings();
            XmlReader reader = null;
            
			if (File.Exists(SessionInfo.GetProfileFile()))
			{
				// With CloseInput set, closing the reader in the finally block also closes the
				// profile file.
				settings.CloseInput=true;
				
				reader = XmlReader.Create(SessionInfo.GetProfileFile(), settings);

				try
				{
					while(reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
                            // Only Profile elements that have attributes are examined; every other
                            // element is skipped.
                            if (reader.LocalName.Equals("Profile") && reader.HasAttributes == true)
							{
                                sName = reader.GetAttribute("Name");
								if (sSelectedProfileName.Equals(sName))
								{
									sHost = reader.GetAttribute("Host");
									sPort = reader.GetAttribute("Port");
									sNickname = reader.GetAttribute("Nickname");
									sPassword = reader.GetAttribute("Password");
									
									txtIPAddress.Enabled = false;
									txtNickname.Enabled = false;
									txtPassword.Enabled = false;
									txtPort.Enabled = false;

									txtIPAddress.Text = sHost;
									txtPassword.Text = sPassword;
									txtNickname.Text = sNickname;
									txtPort.Text = sPort;

									// The first profile with the matching name wins, and later
									// duplicates are never read.
									break;
								}
							}
						}
					}
				}
				catch (XmlException exp)
				{
					// On malformed XML, any fields already filled before the error keep their new
					// values.
					MessageBox.Show(exp.Message, "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}
        
		/// <summary>
		/// Runs on a background thread. Connect sets ConnectionCount to 1, so the loop makes at
		/// most three attempts: counts 1, 2 and 3. After the third failure the count reaches 4, the
		/// loop ends, and Connect's wait loop sees the failure.
		/// </summary>
		private void AttemptConnection()
		{
			while (SessionInfo.ConnectionCount < 4)
			{
				try
				{
					// Accepts a host name or a literal address, and only the first resolved
					// address is tried.
					IPAddress[] IPA = Dns.GetHostAddresses(txtIPAddress.Text);
					SessionInfo.SocketClient.Connect(IPA[0].ToString(), Int32.Parse(txtPort.Text));
					SessionInfo.Hostname = IPA[0].ToString();
					SessionInfo.TransmitStream = SessionInfo.SocketClient.GetStream();
					// Success leaves ConnectionCount unchanged; Connect notices the connection
					// through SocketClient.Connected instead.
					break;
				}
				catch (Exception)
				{
					SessionInfo.ConnectionCount++;
					ConnectionStatusHandler CSH = new ConnectionStatusHandler(UpdateConnectionStatus);
					// Invoke only completes because Connect keeps the UI thread pumping with
					// DoEvents while it waits.
					this.Invoke(CSH, new object[] { SessionInfo.ConnectionCount });
				}
				
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Shows the attempt number after each failure, for example "Attempting connection 2 out of
		/// 3...". A count of 4, meaning every attempt failed, is left for Connect to report.
		/// </summary>
		private void UpdateConnectionStatus(int iCount)
		{
			if (iCount < 4)
				lblStatus.Text = "Attempting connection " + iCount.ToString() + " out of 3...";
		}

		/// <summary>
		/// Accepts nicknames of 2 to 15 characters after trimming. It connects, sends the login
		/// packets, unlocks the chat controls and starts the listener. The order matters: tListen
		/// must start after the socket is connected, because Run takes its stream at start.
		/// </summary>
		private void Connect()
		{
			txtNickname.Text = txtNickname.Text.Trim();

			//Validate nickname
			if ( (txtNickname.Text.Length > 1) && (txtNickname.Text.Length <= 15) )
			{
					
				//Connection instructions
				try
				{				
					//Init vars
					byte[] myWriteBuffer = null;
					char[] encrypt = null;
					string sendTmp = null;

					btnConnect.Enabled = false;
					itemConnect.Enabled = false;
					lblStatus.Text = "Connecting..";
					// Must be set before the thread starts, because AttemptConnection loops only
					// while the count is below 4.
					SessionInfo.ConnectionCount = 1;

					Thread t = new Thread(new ThreadStart(this.AttemptConnection));
                    t.IsBackground = true;
					t.Start();

					// Waits on the UI thread for the connect thread. DoEvents keeps the window
					// alive and lets the Invoke calls from AttemptConnection run; without it they
					// would block forever.
					while (SessionInfo.ConnectionCount <= 3)
					{
						if (SessionInfo.SocketClient.Connected) { break; }
						Application.DoEvents();
						Thread.Sleep(1);
					}

					// Checked again because the loop also ends when the attempts run out.
					if (SessionInfo.SocketClient.Connected)
					{
						txtRData.Clear(); //Clear any old data left in the textbox
						SessionInfo.ServerPassword = txtPassword.Text; //Store this variable
						
						lblStatus.Text = "Connected";
						
						SessionInfo.TransmitStream = SessionInfo.SocketClient.GetStream(); //Create the write stream

						//Give my version number before we transmit any details
						sendTmp = Properties.Settings.Default.Version + "|" + "Link" + txtPassword.Text.Trim();
						// First packet: the version setting, "|", the literal "Link" and the
						// trimmed password. For a version V and password abc it reads "V|Linkabc"
						// before encryption.
						encrypt = sendTmp.ToCharArray();
						sendTmp = Encryption.EncryptData(encrypt);
						myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);
						SessionInfo.TransmitStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
						SessionInfo.TransmitStream.Flush();
						// Spaces the writes apart. Packets carry no separator, so two quick writes
						// could reach the server in a single read.
						System.Threading.Thread.Sleep(100);
						
						//Send nickname and Enter into chat
						sendTmp = "N" + txtNickname.Text.Trim();
						encrypt = sendTmp.ToCharArray();
						sendTmp = Encryption.EncryptData(encrypt);
						myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);
						SessionInfo.TransmitStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
						SessionInfo.TransmitStream.Flush();

						SessionInfo.Nickname = txtNickname.Text;

						//Clear user list
						lstUsers.Items.Clear();

						//Update GUI controls
						btnCNick.Enabled = true;
						cboProfileSelect.Enabled = false;
						lstUsers.Enabled = true;
						
						txtIPAddress.Enabled = false;
						txtPort.Enabled = false;
						txtPassword.Enabled = false;
						txtNickname.Enabled = false;
						btnServerInformation.Enabled = true;

						txtRData.Enabled = true;
						btnDisconnect.Enabled = true;
						txtMessage.Enabled = true;

						itemConnect.Enabled = false;
						itemDisconnect.Enabled = true;

						// Background, so the receive thread never keeps the process alive on its
						// own.
						tListen.IsBackground = true;
						
						btnRequestUserList.Enabled = true;

						// tListen must be a fresh, unstarted thread here, which frmMain_Load and
						// Disconnect guarantee.
						tListen.Start();
						
						//Pull user list
						if (lstUsers.Items.Count == 0) 
						{
							// The list was cleared above, so this branch always runs: poll every
							// second until the first list arrives, when DecodePackets slows the
							// poll to 12 seconds.
							GetUsers.Interval = 1000;
							GetUsers.Enabled = true;
							GetUsers.Start();
						}

						System.Threading.Thread.Sleep(100);
						// Requests server information; DecodePackets stores the reply so that
						// btnServerInformation_Click can show it.
						sendTmp = "I";
						encrypt = sendTmp.ToCharArray();
						sendTmp = Encryption.EncryptData(encrypt);
						myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);
						SessionInfo.TransmitStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
						SessionInfo.TransmitStream.Flush();
					}
					else
					{
						lblStatus.Text = "Couldn't connect to server!";
						btnConnect.Enabled = true;
						itemConnect.Enabled = true;
					}

				}
				catch (System.IO.IOException)
				{
					// Any write failure during the login packets resets the socket, the thread and
					// the controls.
					lblStatus.Text = "Exception occurred while attempting to transmit login data!";
					Disconnect();
				}
				catch (System.Net.Sockets.SocketException)
				{
					lblStatus.Text = "Socket Exception!";
					Disconnect();
				}
			}
			else
			{
				MessageBox.Show("There appears to be an error in your nickname. Your nickname needs to be less than 15 characters and greater than 1.", "Nickname", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// Writes one packet; a write on a lost connection disconnects and returns false.
		private bool WriteToServer(byte[] myWriteBuffer)
		{
			try
			{
				SessionInfo.TransmitStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
				SessionInfo.TransmitStream.Flush();
			}
			catch (IOException)
			{
				// Disconnect has already reset the socket and the controls, so callers must stop
				// at a false result and not update the status afterwards.
				Disconnect();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prefixes the trimmed text with "M", so "  hi " goes out as "Mhi" before encryption. On a
		/// failed write the method returns before clearing the box, so the typed text is kept.
		/// </summary>
		private void SendMessage(string sPacket)
		{
			char[] encrypt = null;

			if (SessionInfo.SocketClient.Connected)
			{   
                if (SessionInfo.TransmitStream.CanWrite)
                {
                    sPacket = "M" + sPacket.Trim();
                    encrypt = sPacket.ToCharArray();
                    sPacket = Encryption.EncryptData(encrypt);
                    byte[] myWriteBuffer = System.Text.Encoding.ASCII.GetBytes(sPacket);

                    lblStatus.Text = "Transferring Data..";
                    if (!WriteToServer(myWriteBuffer)) return;
                    lblStatus.Text = "Data Transmitted";

                    // Clearing the box fires txtMessage_TextChanged, which disables Send until new
                    // text is typed.
                    txtMessage.Text = null;
                    txtMessage.Select();
                }
			} else { Disconnect(); }
			
			
		}

		/// <summary>
		/// Needs a selected user. It first brings forward any open form whose caption is "Private
		/// Chat - " plus that name. Otherwise it puts a new frmPrivate in the first empty slot of
		/// SessionInfo.PrivateForm; when every slot is taken, nothing opens.
		/// </summary>
		private void SendPrivateMessage()
		{
			bool bFormExists = false;
			
			foreach (Form fMsg in Application.OpenForms)
			{
				if (fMsg.Text == "Private Chat - " + lstUsers.SelectedItem.ToString().Trim())
				{
					bFormExists = true;
					fMsg.Show();
					break;
				}
			}
			
			if (bFormExists == false)
			{
				for (int z = 0; z < SessionInfo.PrivateForm.Length; z++)
				{
					if (SessionInfo.PrivateForm[z] == null)
					{
						SessionInfo.PrivateForm[z] = new frmPrivate();
						SessionInfo.PrivateForm[z].setClientName(lstUsers.SelectedItem.ToString().Trim());
						SessionInfo.PrivateForm[z].lblUser.Text = lstUsers.SelectedItem.ToString().Trim();
						SessionInfo.PrivateForm[z].Show();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sends "K" + password + "|" + selected user, so password pw and user bob give "Kpw|bob".
		/// InputBox returns an empty string on Cancel, and that fails the length check below.
		/// </summary>
		private void KickUser()
		{
			string sPassword = InputBox("Please input a password", "Password Required", "");

			// The 1 to 20 character limit is checked before Trim, so leading or trailing spaces
			// count toward it.
			if ((sPassword.Length > 0) && (sPassword.Length <= 20))
			{
                if (SessionInfo.TransmitStream.CanWrite)
                {
                    byte[] myWriteBuffer = null;
                    char[] encrypt = null;

                    string sUser = lstUsers.SelectedItem.ToString();
                    string sendTmp = "K" + sPassword.Trim() + "|" + sUser.Trim();

                    encrypt = sendTmp.ToCharArray();
                    sendTmp = Encryption.EncryptData(encrypt);
                    myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

                    lblStatus.Text = "Transferring Data..";
                    if (!WriteToServer(myWriteBuffer)) return;
                    lblStatus.Text = "Data Transmitted";
                }
			}
			else
			{
				MessageBox.Show("There appears to be an error in your password. Your password needs to be less or equal to 20 characters.", "Password", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

        /// <summary>
        /// Same as KickUser but with the "B" prefix, for example "Bpw|bob". Only the server's reply
        /// decides whether the ban takes effect.
        /// </summary>
        private void BanUser()
        {
            string sPassword = InputBox("Please input a password", "Password Required", "");

            if ((sPassword.Length > 0) && (sPassword.Length <= 20))
            {
                if (SessionInfo.TransmitStream.CanWrite)
                {
                    byte[] myWriteBuffer = null;
                    char[] encrypt = null;

                    string sUser = lstUsers.SelectedItem.ToString();
                    string sendTmp = "B" + sPassword.Trim() + "|" + sUser.Trim();

                    encrypt = sendTmp.ToCharArray();
                    sendTmp = Encryption.EncryptData(encrypt);
                    myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

                    lblStatus.Text = "Transferring Data..";
                    if (!WriteToServer(myWriteBuffer)) return;
                    lblStatus.Text = "Data Transmitted";
                }
            }
            else
            {
                MessageBox.Show("There appears to be an error in your password. Your password needs to be less or equal to 20 characters.", "Password", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        
		/// <summary>
		/// The proposed name is offered by default from TempNickname. It must be 2 to 15 characters
		/// and not already in the shown user list; since the list includes your own name, this also
		/// rejects keeping the current name.
		/// </summary>
		private void ChangeNickname()
		{
			string sChange = InputBox("Please input your new nickname", "Nickname", SessionInfo.TempNickname);

			bool bNickInUse = false;
			
			sChange = sChange.Trim();
			
			for (int i=0; i < lstUsers.Items.Count; i++)
			{
				if (sChange == lstUsers.Items[i].ToString())
				{
					bNickInUse = true;
					break;
				}
			}

			//Validate nickname
			if ( (sChange.Length > 1) && (sChange.Length <= 15 ) && (bNickInUse == false) )
			{
				if (SessionInfo.TransmitStream.CanWrite)
				{
                    // Takes a new stream object from the same connected client, so later writes
                    // still go over the same connection.
                    SessionInfo.TransmitStream = SessionInfo.SocketClient.GetStream();
                    
                    byte[] myWriteBuffer = null;
                    char[] encrypt = null;

                    string sendTmp = "N" + sChange;
					encrypt = sendTmp.ToCharArray();
					sendTmp = Encryption.EncryptData(encrypt);
					myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

					lblStatus.Text = "Transferring Data..";
					if (!WriteToServer(myWriteBuffer)) return;
					lblStatus.Text = "Data Transmitted";

					// Asks for a fresh user list right after the change, so the new name shows up
					// in lstUsers.
					sendTmp = "U";
					encrypt = sendTmp.ToCharArray();
					sendTmp = Encryption.EncryptData(encrypt);
					myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

					if (!WriteToServer(myWriteBuffer)) return;

					// After the third change, TempNickname is set to null. DecodePackets then no
					// longer copies a pending name into txtNickname.
					SessionInfo.NumberOfChangedNicknames += 1;

					//Don't reserve the nickname if there is no more chances left
					if (SessionInfo.NumberOfChangedNicknames <= 3)
					{
						SessionInfo.TempNickname = sChange.Trim();
					}
					else
					{
						SessionInfo.TempNickname = null;
					}					
				}
			}	
			else
			{
				MessageBox.Show("There appears to be an error in your nickname. Here are the possible reasons why: " + "\n\n" + "1) Too long (15 Max)" + "\n" + "2) Too short (Greater than 1)" + "\n" + "3) You cannot change your nickname to the one you're already using" + "\n" + "4) You cannot use another user's nickname", "Nickname", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
    
		private void DecodePackets(string Packet)
		{
			lblStatus.Text = "Data Received";

			DateTime dtDate = DateTime.Now;
			
			// Removes trailing whitespace and the zero bytes left in Run's read buffer, so the
			// prefix tests and splits see only real text.
			Packet = Packet.TrimEnd();
			Packet = Packet.Replace("\0", string.Empty);

			if (Packet.StartsWith("U"))
			{
				Packet = Packet.Remove(0, 1);

				// This check runs against the list from before this packet, since the list is
				// cleared only below.
				if ((SessionInfo.TempNickname != null))
				{
					if (lstUsers.Items.Contains(SessionInfo.TempNickname))
					{
						txtNickname.Text = SessionInfo.TempNickname;
					}
				}

				object oSelected = lstUsers.SelectedItem;
				lstUsers.Items.Clear();
				// The list is newline-terminated, so the split leaves an empty last entry that
				// RemoveAt drops. For example "Uann\nbob\n" becomes ann, bob, "".
				// SessionInfo.SetAvailableUsers still receives the array with the empty entry.
				string[] str = Packet.Split('\n');
				SessionInfo.SetAvailableUsers(str);
				lstUsers.Items.AddRange(str);
				lstUsers.Items.RemoveAt(lstUsers.Items.Count-1);
				lstUsers.SetSelected(0, true);

				// Restores the earlier selection if that user is still listed; otherwise the first
				// user stays selected.
				if (oSelected != null && lstUsers.Items.Contains(oSelected))
				{
					lstUsers.SelectedItem = oSelected;
				}

				// Once the first non-empty list arrives, polling drops from every second to every
				// 12 seconds.
				if ((lstUsers.Items.Count > 0) && (GetUsers.Interval != 12000))
				{
					GetUsers.Stop();
					GetUsers.Interval = 12000;
					GetUsers.Start();
				}

				lblStatus.Text = "Idle";

                // Lets btnRequestUserList_Click send another manual request.
                SessionInfo.UserlistRequest = false;
			}
			else if (Packet.StartsWith("K"))
			{
				// Disconnects before the dialog, so the socket is already closed while the user
				// reads the message.
				Disconnect();
				MessageBox.Show("You have been kicked from the server!", "Kicked!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (Packet.StartsWith("B"))
			{
				Disconnect();
				MessageBox.Show("You have been banned from the server!", "Banned!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (Packet.StartsWith("I"))
			{
				Packet = Packet.Remove(0, 1);
				// Stored here and shown only the next time the Server Information button is
				// clicked.
				SessionInfo.ServerInformation = Packet;
			}
			else if (Packet.StartsWith("P"))
			{
				Packet = Packet.Remove(0, 1);
				// Private packets read "sender:text" after the prefix, so str[0] is the sender.
				// The whole remainder, sender included, is what gets displayed.
				string[] str = Packet.Split(':');
				
				//Add new user to user list
				if (!(lstUsers.Items.Contains(str[0])))
				{
					SessionInfo.AddAvailableUser(str[0]);
					lstUsers.Items.Add(str[0]);
				}

				// Messages from blocked senders are dropped without a trace; unknown senders are
				// still added to the list first.
				if (SessionInfo.IsUserBlocked(str[0]) == false)
				{
					bool boFormExists = false;
					
					for (int i = 0; i < SessionInfo.PrivateForm.Length; i++)
					{
						if (SessionInfo.PrivateForm[i] != null)
						{
							if (SessionInfo.PrivateForm[i].getClientName().Equals(str[0]))
							{
								boFormExists = true;
								// Timestamps use zero-padded hours and minutes, so 9:05 shows as
								// "(09:05) ".
								SessionInfo.PrivateForm[i].UpdateReceivedMessages("(" + dtDate.Hour.ToString("00") + ":" + dtDate.Minute.ToString("00") + ") " + Packet);
								SessionInfo.PrivateForm[i].Show();
								break;
							}
						}
					}
					
					// With no open chat form for the sender, a request form is shown and the main
					// window flashes.
					if (boFormExists == false)
					{
                        frmPrivateRequest pForm = new frmPrivateRequest();
						pForm.setClientName(str[0]);
                        pForm.setMessage(Packet);
                        pForm.Show();
						FlashWin.Start();
					}
				}
			}
			else if (Packet.StartsWith("M"))
			{
				Packet = Packet.Remove(0, 1);
				string[] str = Packet.Split(':');

				// Global messages from blocked users are hidden, but messages under your own
				// nickname are always shown.
				if (SessionInfo.IsUserBlocked(str[0]) == false || txtNickname.Text.Equals(str[0]))
				{
					// The multiline TextBox needs Environment.NewLine to break lines; a bare "\n"
					// would not.
					Packet = Packet.Replace("\n", Environment.NewLine);
					txtRData.AppendText(Environment.NewLine);
					txtRData.AppendText("(" + dtDate.Hour.ToString("00") + ":" + dtDate.Minute.ToString("00") + ") " + Packet); 
					txtRData.AppendText(Environment.NewLine);
					FlashWin.Start();
					lblStatus.Text = "Data Received";
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread, either directly or through Invoke from Run. It can be called
		/// repeatedly, and each call leaves an unconnected client and an unstarted listener ready
		/// for Connect.
		/// </summary>
		private void Disconnect()
		{
			// Stops polling first so that no tick writes to the socket while it is being closed.
			GetUsers.Enabled = false;
			GetUsers.Stop();

			if (tListen.IsAlive) //if thread is dead then dont abort it
			{
				tListen.Abort();
			}

			if (SessionInfo.SocketClient != null)
			{
				if (SessionInfo.ReceiveStream != null) SessionInfo.ReceiveStream.Close();
				SessionInfo.SocketClient.Close();
			}

			// A closed TcpClient cannot connect again, so the next Connect needs a new one.
			SessionInfo.SocketClient = new TcpClient();

			tListen = new Thread(new ThreadStart(this.Run));

			btnCNick.Enabled = false;
			lstUsers.Enabled = false;
			
			// While a profile is selected, the connection fields stay locked to that profile's
			// values.
			if (cboProfileSelect.SelectedItem == null)
			{
				txtNickname.Enabled = true;
				txtPort.Enabled = true;
				txtIPAddress.Enabled = true;
				txtPassword.Enabled = true;
			}

			txtRData.Enabled = false;
			itemConnect.Enabled = true;
			itemDisconnect.Enabled = false;
			cboProfileSelect.Enabled = true;
			btnDisconnect.Enabled = false;
			btnSend.Enabled = false;
			btnServerInformation.Enabled = false;
			txtMessage.Enabled = false;
			btnRequestUserList.Enabled = false;
			btnConnect.Enabled = true;
			lblStatus.Text = "Disconnected";
			
            SessionInfo.ClearLists();
		}

		/// <summary>
		/// Rebuilds the combo box from the profile file. The first profile whose Default attribute
		/// is exactly "Yes" gets the " (Default)" suffix and is selected, which fires
		/// cboProfileSelect_SelectedIndexChanged and fills the fields. If the file is missing, the
		/// box is left as it was.
		/// </summary>
		private void LoadProfileList()
		{
			bool boDefaultSet= false;
			
			XmlReaderSettings settings = new XmlReaderSettings();
			XmlReader reader = null;

			if (File.Exists(SessionInfo.GetProfileFile()))
			{
				settings.CloseInput=true;
				// Cleared before reading so that a reload from CheckProfiles does not duplicate
				// entries.
				cboProfileSelect.Items.Clear();
				reader = XmlReader.Create(SessionInfo.GetProfileFile(), settings);

				try
				{
					while(reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.LocalName.Equals("Profile") && reader.HasAttributes == true)
							{
								string sDefault = reader.GetAttribute("Default");
								string sName = reader.GetAttribute("Name");
								
								// Only the first default is marked; any later profile with
								// Default="Yes" is added under its plain name.
								if (sDefault.Equals("Yes") && !(boDefaultSet)) //only add in the default once
								{
									cboProfileSelect.Items.Add(sName + " (Default)");
									cboProfileSelect.SelectedItem = sName + " (Default)";
									boDefaultSet = true;
								}
								else
								{
									cboProfileSelect.Items.Add(sName);
								}
							}
						}
					}
				}
				catch (XmlException exp)
				{
					MessageBox.Show(exp.Message, "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					// With no default profile, the fields are emptied and unlocked for manual
					// entry. This also happens after an XML error.
					if (!(boDefaultSet))
					{
						txtIPAddress.Clear();
						txtNickname.Clear();
						txtPassword.Clear();
						txtPort.Clear();
						
						txtIPAddress.Enabled = true;
						txtNickname.Enabled = true;
						txtPassword.Enabled = true;
						txtPort.Enabled = true;
					}
					
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}
        
		/// <summary>
		/// Both branches end in ExitProcess, so the process ends here and the closing event does
		/// not finish normally. Clearing the two flags first keeps the polling thread from reacting
		/// while shutdown runs.
		/// </summary>
		private void CloseApplication()
		{
			SessionInfo.SavedProfilesRequest = false;
            SessionInfo.UserlistRequest = false;

			if (SessionInfo.SocketClient.Connected)
			{
				SessionInfo.SocketClient = new TcpClient();
				
				GetUsers.Enabled = false;
				GetUsers.Stop();

				if (tListen.IsAlive) //if thread is dead then dont abort it
				{
					tListen.Abort();
				}
				
				SessionInfo.ReceiveStream.Close();
				SessionInfo.SocketClient.Close();
				ExitProcess(0);
			}
			else
			{
				ExitProcess(0);
			}
		}

		/// <summary>
		/// Wraps the Visual Basic InputBox and places it by working-area size. A 1920x1040 area
		/// gives x = 760 and y = 420.
		/// </summary>
		private string InputBox(string Prompt, string Title, string Input)
		{
			int x, y;
			
			x = (SystemInformation.WorkingArea.Width / 2) - 200;
			y = (SystemInformation.WorkingArea.Height / 2) - 100;
			
			return Interaction.InputBox(Prompt, Title, Input, x, y);
		}

		public frmMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The socket and listener thread must exist before Connect or Disconnect runs, because
		/// both assume tListen and SocketClient are set.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			SessionInfo.SocketClient = new TcpClient();
			tListen = new Thread(new ThreadStart(Run)); //Running thread

			LoadProfileList();

			// Not marked as background, so only ExitProcess in CloseApplication stops this thread.
			Thread tCheckProfile = new Thread(new ThreadStart(CheckProfiles)); //Checking if user added profiles to profile manager
			tCheckProfile.Start();
		}
        
		private void btnConnect_Click(object sender, System.EventArgs e)
		{
			Connect();
		}

		private void btnDisconnect_Click(object sender, System.EventArgs e)
		{
			Disconnect();
		}
        
		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			CloseApplication();
		}

		/// <summary>
		/// Flashes once if another window is in front, otherwise clears the flash. Stopping the
		/// timer makes each Start produce a single tick.
		/// </summary>
		private void FlashWin_Tick(object sender, System.EventArgs e)
		{
            if (GetForegroundWindow() != this.Handle) { FlashWindow(this.Handle, true); }
			else FlashWindow(this.Handle, false);
			FlashWin.Stop();
		}

		private void btnSend_Click(object sender, System.EventArgs e)
		{
			SendMessage(txtMessage.Text);
		}
        
		private void txtMessage_TextChanged(object sender, System.EventArgs e)
		{
            // Send is enabled for 1 to 500 characters, matching the box's MaxLength of 500.
            if ((txtMessage.Text.Length > 0) && (txtMessage.Text.Length <= 500))
			{
				btnSend.Enabled = true;
			}
			else
			{
				btnSend.Enabled = false;
			}	
		}

		/// <summary>
		/// Sends a "U" request while connected. If the client reports it is no longer connected,
		/// the tick disconnects instead.
		/// </summary>
		private void GetUsers_Tick(object sender, System.EventArgs e)
		{
			if (SessionInfo.SocketClient.Connected)
			{
                if (SessionInfo.TransmitStream.CanWrite)
                {
                    byte[] myWriteBuffer = null;
                    char[] encrypt = null;
                    string sendTmp = "U";
                    encrypt = sendTmp.ToCharArray();
                    sendTmp = Encryption.EncryptData(encrypt);
                    myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

                    if (!WriteToServer(myWriteBuffer)) return;
                }
			} else { Disconnect(); }
		}

		private void itemKick_Click(object sender, System.EventArgs e)
		{
			KickUser();
		}

		/// <summary>
		/// A blocked user must be unblocked before a private chat opens; answering No leaves both
		/// the block and the chat unchanged.
		/// </summary>
		private void itemPrivMsg_Click(object sender, System.EventArgs e)
		{
			if (lstUsers.SelectedItem != null)
			{
				if (SessionInfo.IsUserBlocked(lstUsers.SelectedItem.ToString()) == false)
				{
					SendPrivateMessage();
				}
				else
				{
					DialogResult iAnswer = MessageBox.Show(lstUsers.SelectedItem.ToString() + " is currently blocked from contacting you. Would you like to unblock this user?", "Private Messaging", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

					if (iAnswer == DialogResult.Yes)
					{
						SessionInfo.RemoveBlockedUser(lstUsers.SelectedItem.ToString());
						SendPrivateMessage();
					}
				}
			}
		}

		private void btnCNick_Click(object sender, System.EventArgs e)
		{
			ChangeNickname();
		}

		private void itemBan_Click(object sender, System.EventArgs e)
		{
			BanUser();
		}

		private void itemExit_Click(object sender, System.EventArgs e)
		{
			CloseApplication();
		}

		private void itemConnect_Click(object sender, System.EventArgs e)
		{
			Connect();		
		}

		private void itemDisconnect_Click(object sender, System.EventArgs e)
		{
			Disconnect();		
		}

		private void itemWebsite_Click(object sender, System.EventArgs e)
		{
            Process.Start("http://www.vendor.example");
		}

		/// <summary>
		/// Enables the user actions only when a real user other than yourself is selected, and
		/// shows Block or Unblock to match that user's current state. With no selection the whole
		/// menu is disabled, and only the non-self branch enables it again.
		/// </summary>
		private void menuChat_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (lstUsers.SelectedItem != null)
			{
			    if (lstUsers.SelectedItem.ToString().Length > 0)
			    {
			        if (lstUsers.SelectedItem.ToString().Equals(txtNickname.Text) == false)
			        {
			            menuChat.Enabled = true;
			            itemPrivMsg.Enabled = true;
			            itemBan.Enabled = true;
			            itemKick.Enabled = true;
			            if (SessionInfo.IsUserBlocked(lstUsers.SelectedItem.ToString()) == true)
			            {
			                itemBlockUser.Text = "Unblock User";
			                itemBlockUser.Enabled = true;
			            }
			            else
			            {
			                itemBlockUser.Text = "Block User";
			                itemBlockUser.Enabled = true;
			            }
			        }
			        else
			        {
			            itemPrivMsg.Enabled = false;
			            itemBan.Enabled = false;
			            itemKick.Enabled = false;
			            itemBlockUser.Enabled = false;
			        }
			    }
			}
			else
			{
				menuChat.Enabled = false;
			}
		}

        private void itemAbout_Click(object sender, EventArgs e)
        {
            new frmAbout().Show();
        }

        /// <summary>
        /// The UserlistRequest flag blocks repeat requests until DecodePackets clears it when a "U"
        /// reply arrives. The flag is set only after a successful write.
        /// </summary>
        private void btnRequestUserList_Click(object sender, EventArgs e)
        {
            if (SessionInfo.UserlistRequest == false)
            {
                byte[] myWriteBuffer = null;
                char[] encrypt = null;
                string sendTmp = "U";
                encrypt = sendTmp.ToCharArray();
                sendTmp = Encryption.EncryptData(encrypt);
                myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

                if (!WriteToServer(myWriteBuffer)) return;

                SessionInfo.UserlistRequest = true;
            }
            else
            {
                MessageBox.Show("Please wait for the userlist to update!", "Request userlist", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
            }
        }

		private void btnSaveLog_Click(object sender, System.EventArgs e) 
		{
			// The default file name carries today's date in day-month-year form.
			saveLogDialogue.FileName = "Global Chat Log - " + DateTime.Now.ToString("dd-MM-yyyy") + ".txt";
			saveLogDialogue.Filter = "Text Files (*.txt)|*.txt";
			saveLogDialogue.Title = "Save your log file";

			if ((saveLogDialogue.ShowDialog() == DialogResult.OK) && (saveLogDialogue.FileName != ""))
			{
				// AppendAllText adds to an existing file instead of replacing it, so saving twice
				// to the same name keeps both copies of the chat.
				File.AppendAllText(saveLogDialogue.FileName, txtRData.Text);
			}
		}

		/// <summary>
		/// Sends a fresh "I" request but shows the reply already stored, at first the one Connect
		/// asked for. The answer to this request arrives later through Run.
		/// </summary>
		private void btnServerInformation_Click(object sender, System.EventArgs e)
		{
			byte[] myWriteBuffer = null;
			char[] encrypt = null;
            string sendTmp = "I";
			encrypt = sendTmp.ToCharArray();
			sendTmp = Encryption.EncryptData(encrypt);
			myWriteBuffer = Encoding.ASCII.GetBytes(sendTmp);

			if (!WriteToServer(myWriteBuffer)) return;
			
			if (SessionInfo.ServerInformation != null && SessionInfo.ServerInformation.Length > 0)
            {
                MessageBox.Show(SessionInfo.ServerInformation, "Server Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
		}

        /// <summary>
        /// Changes only the local block list kept by SessionInfo; nothing is sent to the server.
        /// The action depends on the menu text that menuChat_Opening set when the menu was opened.
        /// </summary>
        private void itemBlockUser_Click(object sender, System.EventArgs e)
        {
            if (lstUsers.SelectedItem != null)
            {
                if (itemBlockUser.Text == "Block User")
                {
                    if (SessionInfo.IsUserBlocked(lstUsers.SelectedItem.ToString()) == false)
                    {
                        SessionInfo.AddBlockedUser(lstUsers.SelectedItem.ToString());
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (itemBlockUser.Text == "Unblock User")
                    {
                        if (SessionInfo.IsUserBlocked(lstUsers.SelectedItem.ToString()) == true)
                        {
                            SessionInfo.RemoveBlockedUser(lstUsers.SelectedItem.ToString());
                        }
                        else
                        {
                            return;
                        }   
                    }
                }
            }
        }

        private void itemOpenProfileManager_Click(object sender, System.EventArgs e)
        {
			new frmProfileManager().Show();
        }

        private void cboProfileSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires when LoadProfileList selects the default profile, which is how that
            // profile's settings reach the fields.
            LoadProfileSettings(cboProfileSelect.SelectedItem.ToString());
        }
	}
}

namespace Global
{
  partial class ControlRobotConfig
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
          this.TabControlRobot = new System.Windows.Forms.TabControl();
          this.TabMySpykee = new System.Windows.Forms.TabPage();
          this.LbMACAddress = new System.Windows.Forms.Label();
          this.LbIPAddress = new System.Windows.Forms.Label();
          this.TBMacAddress = new System.Windows.Forms.TextBox();
          this.TBIPAddress = new System.Windows.Forms.TextBox();
          this.LbUID = new System.Windows.Forms.Label();
          this.TBUID = new System.Windows.Forms.TextBox();
          this.LbSerial = new System.Windows.Forms.Label();
          this.TBSerial = new System.Windows.Forms.TextBox();
          this.BtVerify = new System.Windows.Forms.Button();
          this.TBRemotePassword = new System.Windows.Forms.TextBox();
          this.LbRemotePassword = new System.Windows.Forms.Label();
          this.TabAccounts = new System.Windows.Forms.TabPage();
          this.GBAccounts = new System.Windows.Forms.GroupBox();
          this.BtAccountDelete = new System.Windows.Forms.Button();
          this.BtAccountEdit = new System.Windows.Forms.Button();
          this.BtAccountNew = new System.Windows.Forms.Button();
          this.LBAccounts = new System.Windows.Forms.ListBox();
          this.TabWiFi = new System.Windows.Forms.TabPage();
          this.GBFavorites = new System.Windows.Forms.GroupBox();
          this.LbWirelessInfo = new System.Windows.Forms.Label();
          this.BtWirelessDown = new System.Windows.Forms.Button();
          this.BtWirelessUp = new System.Windows.Forms.Button();
          this.BtWirelessDelete = new System.Windows.Forms.Button();
          this.BtWirelessEdit = new System.Windows.Forms.Button();
          this.BtWirelessNew = new System.Windows.Forms.Button();
          this.LBFavorites = new System.Windows.Forms.ListBox();
          this.TabConnection = new System.Windows.Forms.TabPage();
          this.GBImageQuality = new System.Windows.Forms.GroupBox();
          this.CBGoodImgQuality = new System.Windows.Forms.CheckBox();
          this.CBLowImgQuality = new System.Windows.Forms.CheckBox();
          this.GBRemoteConnection = new System.Windows.Forms.GroupBox();
          this.TBForwardPort = new System.Windows.Forms.TextBox();
          this.CBForwardPort = new System.Windows.Forms.CheckBox();
          this.CBRemoteConnect = new System.Windows.Forms.CheckBox();
          this.TabStatus = new System.Windows.Forms.TabPage();
          this.RTBLogs = new System.Windows.Forms.RichTextBox();
          this.TabFirmware = new System.Windows.Forms.TabPage();
          this.GBFirmwareUpgrade = new System.Windows.Forms.GroupBox();
          this.LbFirmwareVersion = new System.Windows.Forms.Label();
          this.TBFirmwareVersion = new System.Windows.Forms.TextBox();
          this.TBFirmware = new System.Windows.Forms.TextBox();
          this.PBUpload = new System.Windows.Forms.ProgressBar();
          this.BtFirmware = new System.Windows.Forms.Button();
          this.TabControlRobot.SuspendLayout();
          this.TabMySpykee.SuspendLayout();
          this.TabAccounts.SuspendLayout();
          this.GBAccounts.SuspendLayout();
          this.TabWiFi.SuspendLayout();
          this.GBFavorites.SuspendLayout();
          this.TabConnection.SuspendLayout();
          this.GBImageQuality.SuspendLayout();
          this.GBRemoteConnection.SuspendLayout();
          this.TabStatus.SuspendLayout();
          this.TabFirmware.SuspendLayout();
          this.GBFirmwareUpgrade.SuspendLayout();
          this.SuspendLayout();
          // 
          // TabControlRobot
          // 
          this.TabControlRobot.Controls.Add(this.TabMySpykee);
          this.TabControlRobot.Controls.Add(this.TabAccounts);
          this.TabControlRobot.Controls.Add(this.TabWiFi);
          this.TabControlRobot.Controls.Add(this.TabConnection);
          this.TabControlRobot.Controls.Add(this.TabStatus);
          this.TabControlRobot.Controls.Add(this.TabFirmware);
          this.TabControlRobot.Location = new System.Drawing.Point(0, 0);
          this.TabControlRobot.Name = "TabControlRobot";
          this.TabControlRobot.SelectedIndex = 0;
          this.TabControlRobot.Size = new System.Drawing.Size(390, 200);
          this.TabControlRobot.TabIndex = 0;
          // 
          // TabMySpykee
          // 
          this.TabMySpykee.Controls.Add(this.LbMACAddress);
          this.TabMySpykee.Controls.Add(this.LbIPAddress);
          this.TabMySpykee.Controls.Add(this.TBMacAddress);
          this.TabMySpykee.Controls.Add(this.TBIPAddress);
          this.TabMySpykee.Controls.Add(this.LbUID);
          this.TabMySpykee.Controls.Add(this.TBUID);
          this.TabMySpykee.Controls.Add(this.LbSerial);
          this.TabMySpykee.Controls.Add(this.TBSerial);
          this.TabMySpykee.Controls.Add(this.BtVerify);
          this.TabMySpykee.Controls.Add(this.TBRemotePassword);
          this.TabMySpykee.Controls.Add(this.LbRemotePassword);
          this.TabMySpykee.Location = new System.Drawing.Point(4, 22);
          this.TabMySpykee.Name = "TabMySpykee";
          this.TabMySpykee.Padding = new System.Windows.Forms.Padding(3);
          this.TabMySpykee.Size = new System.Drawing.Size(382, 174);
          this.TabMySpykee.TabIndex = 0;
          this.TabMySpykee.Text = "MySpykee";
          this.TabMySpykee.UseVisualStyleBackColor = true;
          // 
          // LbMACAddress
          // 
          this.LbMACAddress.Location = new System.Drawing.Point(6, 133);
          this.LbMACAddress.Name = "LbMACAddress";
          this.LbMACAddress.Size = new System.Drawing.Size(111, 13);
          this.LbMACAddress.TabIndex = 17;
          this.LbMACAddress.Text = "MAC address";
          // 
          // LbIPAddress
          // 
          this.LbIPAddress.Location = new System.Drawing.Point(6, 107);
          this.LbIPAddress.Name = "LbIPAddress";
          this.LbIPAddress.Size = new System.Drawing.Size(111, 13);
          this.LbIPAddress.TabIndex = 16;
          this.LbIPAddress.Text = "IP address";
          // 
          // TBMacAddress
          // 
          this.TBMacAddress.Location = new System.Drawing.Point(121, 130);
          this.TBMacAddress.Name = "TBMacAddress";
          this.TBMacAddress.ReadOnly = true;
          this.TBMacAddress.Size = new System.Drawing.Size(171, 20);
          this.TBMacAddress.TabIndex = 15;
          this.TBMacAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
          // 
          // TBIPAddress
          // 
          this.TBIPAddress.Location = new System.Drawing.Point(121, 104);
          this.TBIPAddress.Name = "TBIPAddress";
          this.TBIPAddress.ReadOnly = true;
          this.TBIPAddress.Size = new System.Drawing.Size(171, 20);
          this.TBIPAddress.TabIndex = 14;
          this.TBIPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
          // 
          // LbUID
          // 
          this.LbUID.Location = new System.Drawing.Point(6, 17);
          this.LbUID.Name = "LbUID";
          this.LbUID.Size = new System.Drawing.Size(109, 13);
          this.LbUID.TabIndex = 12;
          this.LbUID.Text = "Spykee name";
          // 
          // TBUID
          // 
          this.TBUID.Location = new System.Drawing.Point(121, 14);
          this.TBUID.Name = "TBUID";
          this.TBUID.Size = new System.Drawing.Size(171, 20);
          this.TBUID.TabIndex = 13;
          // 
          // LbSerial
          // 
          this.LbSerial.Location = new System.Drawing.Point(6, 81);
          this.LbSerial.Name = "LbSerial";
          this.LbSerial.Size = new System.Drawing.Size(111, 13);
          this.LbSerial.TabIndex = 10;
          this.LbSerial.Text = "Serial";
          // 
          // TBSerial
          // 
          this.TBSerial.Location = new System.Drawing.Point(121, 78);
          this.TBSerial.Name = "TBSerial";
          this.TBSerial.ReadOnly = true;
          this.TBSerial.Size = new System.Drawing.Size(171, 20);
          this.TBSerial.TabIndex = 11;
          this.TBSerial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
          // 
          // BtVerify
          // 
          this.BtVerify.Location = new System.Drawing.Point(298, 39);
          this.BtVerify.Name = "BtVerify";
          this.BtVerify.Size = new System.Drawing.Size(66, 22);
          this.BtVerify.TabIndex = 7;
          this.BtVerify.Text = "Verify";
          this.BtVerify.UseVisualStyleBackColor = true;
          this.BtVerify.Click += new System.EventHandler(this.BtVerify_Click);
          // 
          // TBRemotePassword
          // 
          this.TBRemotePassword.Location = new System.Drawing.Point(121, 40);
          this.TBRemotePassword.Name = "TBRemotePassword";
          this.TBRemotePassword.Size = new System.Drawing.Size(171, 20);
          this.TBRemotePassword.TabIndex = 5;
          // 
          // LbRemotePassword
          // 
          this.LbRemotePassword.Location = new System.Drawing.Point(6, 43);
          this.LbRemotePassword.Name = "LbRemotePassword";
          this.LbRemotePassword.Size = new System.Drawing.Size(109, 13);
          this.LbRemotePassword.TabIndex = 6;
          this.LbRemotePassword.Text = "Remote password";
          // 
          // TabAccounts
          // 
          this.TabAccounts.Controls.Add(this.GBAccounts);
          this.TabAccounts.Location = new System.Drawing.Point(4, 22);
          this.TabAccounts.Name = "TabAccounts";
          this.TabAccounts.Padding = new System.Windows.Forms.Padding(3);
          this.TabAccounts.Size = new System.Drawing.Size(382, 174);
          this.TabAccounts.TabIndex = 1;
          this.TabAccounts.Text = "Accounts";
          this.TabAccounts.UseVisualStyleBackColor = true;
          // 
          // GBAccounts
          // 
          this.GBAccounts.Controls.Add(this.BtAccountDelete);
          this.GBAccounts.Controls.Add(this.BtAccountEdit);
          this.GBAccounts.Controls.Add(this.BtAccountNew);
          this.GBAccounts.Controls.Add(this.LBAccounts);
          this.GBAccounts.Location = new System.Drawing.Point(8, 5);
          this.GBAccounts.Name = "GBAccounts";
          this.GBAccounts.Size = new System.Drawing.Size(193, 152);
          this.GBAccounts.TabIndex = 2;
          this.GBAccounts.TabStop = false;
          this.GBAccounts.Text = "Accounts";
          // 
          // BtAccountDelete
          // 
          this.BtAccountDelete.Location = new System.Drawing.Point(125, 76);
          this.BtAccountDelete.Name = "BtAccountDelete";
          this.BtAccountDelete.Size = new System.Drawing.Size(60, 22);
          this.BtAccountDelete.TabIndex = 4;
          this.BtAccountDelete.Text = "Delete";
          this.BtAccountDelete.UseVisualStyleBackColor = true;
          this.BtAccountDelete.Click += new System.EventHandler(this.BtAccountDelete_Click);
          // 
          // BtAccountEdit
          // 
          this.BtAccountEdit.Location = new System.Drawing.Point(125, 48);
          this.BtAccountEdit.Name = "BtAccountEdit";
          this.BtAccountEdit.Size = new System.Drawing.Size(60, 22);
          this.BtAccountEdit.TabIndex = 3;
          this.BtAccountEdit.Text = "Edit";
          this.BtAccountEdit.UseVisualStyleBackColor = true;
          this.BtAccountEdit.Click += new System.EventHandler(this.BtAccountEdit_Click);
          // 
          // BtAccountNew
          // 
          this.BtAccountNew.Location = new System.Drawing.Point(125, 20);
          this.BtAccountNew.Name = "BtAccountNew";
          this.BtAccountNew.Size = new System.Drawing.Size(60, 22);
          this.BtAccountNew.TabIndex = 2;
          this.BtAccountNew.Text = "New";
          this.BtAccountNew.UseVisualStyleBackColor = true;
          this.BtAccountNew.Click += new System.EventHandler(this.BtAccountNew_Click);
          // 
          // LBAccounts
          // 
          this.LBAccounts.Location = new System.Drawing.Point(8, 20);
          this.LBAccounts.Name = "LBAccounts";
          this.LBAccounts.Size = new System.Drawing.Size(111, 121);
          this.LBAccounts.TabIndex = 1;
          // 
          // TabWiFi
          // 
          this.TabWiFi.Controls.Add(this.GBFavorites);
          this.TabWiFi.Location = new System.Drawing.Point(4, 22);
          this.TabWiFi.Name = "TabWiFi";
          this.TabWiFi.Size = new System.Drawing.Size(382, 174);
          this.TabWiFi.TabIndex = 2;
          this.TabWiFi.Text = "WiFi";
          this.TabWiFi.UseVisualStyleBackColor = true;
          // 
          // GBFavorites
          // 
          this.GBFavorites.Controls.Add(this.LbWirelessInfo);
          this.GBFavorites.Controls.Add(this.BtWirelessDown);
          this.GBFavorites.Controls.Add(this.BtWirelessUp);
          this.GBFavorites.Controls.Add(this.BtWirelessDelete);
          this.GBFavorites.Controls.Add(this.BtWirelessEdit);
          this.GBFavorites.Controls.Add(this.BtWirelessNew);
          this.GBFavorites.Controls.Add(this.LBFavorites);
          this.GBFavorites.Location = new System.Drawing.Point(8, 5);
          this.GBFavorites.Name = "GBFavorites";
          this.GBFavorites.Size = new System.Drawing.Size(366, 165);
          this.GBFavorites.TabIndex = 2;
          this.GBFavorites.TabStop = false;
          this.GBFavorites.Text = "Robot Favorite Wireless Networks";
          // 
          // LbWirelessInfo
          // 
          this.LbWirelessInfo.AutoSize = true;
          this.LbWirelessInfo.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LbWirelessInfo.Location = new System.Drawing.Point(13, 148);
          this.LbWirelessInfo.Name = "LbWirelessInfo";
          this.LbWirelessInfo.Size = new System.Drawing.Size(250, 12);
          this.LbWirelessInfo.TabIndex = 6;
          this.LbWirelessInfo.Text = "Spykee will connect to the first available network in the list";
          // 
          // BtWirelessDown
          // 
          this.BtWirelessDown.Location = new System.Drawing.Point(298, 132);
          this.BtWirelessDown.Name = "BtWirelessDown";
          this.BtWirelessDown.Size = new System.Drawing.Size(60, 22);
          this.BtWirelessDown.TabIndex = 6;
          this.BtWirelessDown.Text = "Down";
          this.BtWirelessDown.UseVisualStyleBackColor = true;
          this.BtWirelessDown.Click += new System.EventHandler(this.BtWirelessDown_Click);
          // 
          // BtWirelessUp
          // 
          this.BtWirelessUp.Location = new System.Drawing.Point(298, 104);
          this.BtWirelessUp.Name = "BtWirelessUp";
          this.BtWirelessUp.Size = new System.Drawing.Size(60, 22);
          this.BtWirelessUp.TabIndex = 5;
          this.BtWirelessUp.Text = "Up";
          this.BtWirelessUp.UseVisualStyleBackColor = true;
          this.BtWirelessUp.Click += new System.EventHandler(this.BtWirelessUp_Click);
          // 
          // BtWirelessDelete
          // 
          this.BtWirelessDelete.Location = new System.Drawing.Point(298, 76);
          this.BtWirelessDelete.Name = "BtWirelessDelete";
          this.BtWirelessDelete.Size = new System.Drawing.Size(60, 22);
          this.BtWirelessDelete.TabIndex = 4;
          this.BtWirelessDelete.Text = "Delete";
          this.BtWirelessDelete.Click += new System.EventHandler(this.BtWirelessDelete_Click);
          // 
          // BtWirelessEdit
          // 
          this.BtWirelessEdit.Location = new System.Drawing.Point(298, 48);
          this.BtWirelessEdit.Name = "BtWirelessEdit";
          this.BtWirelessEdit.Size = new System.Drawing.Size(60, 22);
          this.BtWirelessEdit.TabIndex = 3;
          this.BtWirelessEdit.Text = "Edit";
          this.BtWirelessEdit.Click += new System.EventHandler(this.BtWirelessEdit_Click);
          // 
          // BtWirelessNew
          // 
          this.BtWirelessNew.Location = new System.Drawing.Point(298, 20);
          this.BtWirelessNew.Name = "BtWirelessNew";
          this.BtWirelessNew.Size = new System.Drawing.Size(60, 22);
          this.BtWirelessNew.TabIndex = 2;
          this.BtWirelessNew.Text = "New";
          this.BtWirelessNew.Click += new System.EventHandler(this.BtWirelessNew_Click);
          // 
          // LBFavorites
          // 
          this.LBFavorites.Location = new System.Drawing.Point(12, 20);
          this.LBFavorites.Name = "LBFavorites";
          this.LBFavorites.Size = new System.Drawing.Size(280, 134);
          this.LBFavorites.TabIndex = 1;
          this.LBFavorites.SelectedIndexChanged += new System.EventHandler(this.LBFavorites_SelectedIndexChanged);
          // 
          // TabConnection
          // 
          this.TabConnection.Controls.Add(this.GBImageQuality);
          this.TabConnection.Controls.Add(this.GBRemoteConnection);
          this.TabConnection.Controls.Add(this.CBRemoteConnect);
          this.TabConnection.Location = new System.Drawing.Point(4, 22);
          this.TabConnection.Name = "TabConnection";
          this.TabConnection.Size = new System.Drawing.Size(382, 174);
          this.TabConnection.TabIndex = 3;
          this.TabConnection.Text = "Connection";
          this.TabConnection.UseVisualStyleBackColor = true;
          // 
          // GBImageQuality
          // 
          this.GBImageQuality.Controls.Add(this.CBGoodImgQuality);
          this.GBImageQuality.Controls.Add(this.CBLowImgQuality);
          this.GBImageQuality.Location = new System.Drawing.Point(8, 92);
          this.GBImageQuality.Name = "GBImageQuality";
          this.GBImageQuality.Size = new System.Drawing.Size(366, 64);
          this.GBImageQuality.TabIndex = 12;
          this.GBImageQuality.TabStop = false;
          this.GBImageQuality.Text = "Image quality";
          // 
          // CBGoodImgQuality
          // 
          this.CBGoodImgQuality.AutoSize = true;
          this.CBGoodImgQuality.Location = new System.Drawing.Point(9, 19);
          this.CBGoodImgQuality.Name = "CBGoodImgQuality";
          this.CBGoodImgQuality.Size = new System.Drawing.Size(203, 17);
          this.CBGoodImgQuality.TabIndex = 11;
          this.CBGoodImgQuality.Text = "Good image quality (for fast networks)";
          this.CBGoodImgQuality.UseVisualStyleBackColor = true;
          this.CBGoodImgQuality.CheckedChanged += new System.EventHandler(this.CBGoodImgQuality_CheckedChanged);
          // 
          // CBLowImgQuality
          // 
          this.CBLowImgQuality.AutoSize = true;
          this.CBLowImgQuality.Location = new System.Drawing.Point(9, 41);
          this.CBLowImgQuality.Name = "CBLowImgQuality";
          this.CBLowImgQuality.Size = new System.Drawing.Size(201, 17);
          this.CBLowImgQuality.TabIndex = 9;
          this.CBLowImgQuality.Text = "Low image quality (for slow networks)";
          this.CBLowImgQuality.UseVisualStyleBackColor = true;
          this.CBLowImgQuality.CheckedChanged += new System.EventHandler(this.CBLowImgQuality_CheckedChanged);
          // 
          // GBRemoteConnection
          // 
          this.GBRemoteConnection.Controls.Add(this.TBForwardPort);
          this.GBRemoteConnection.Controls.Add(this.CBForwardPort);
          this.GBRemoteConnection.Location = new System.Drawing.Point(8, 31);
          this.GBRemoteConnection.Name = "GBRemoteConnection";
          this.GBRemoteConnection.Size = new System.Drawing.Size(366, 55);
          this.GBRemoteConnection.TabIndex = 7;
          this.GBRemoteConnection.TabStop = false;
          this.GBRemoteConnection.Text = "Remote Connection";
          // 
          // TBForwardPort
          // 
          this.TBForwardPort.Location = new System.Drawing.Point(228, 23);
          this.TBForwardPort.Name = "TBForwardPort";
          this.TBForwardPort.Size = new System.Drawing.Size(75, 20);
          this.TBForwardPort.TabIndex = 5;
          // 
          // CBForwardPort
          // 
          this.CBForwardPort.AutoSize = true;
          this.CBForwardPort.Location = new System.Drawing.Point(9, 25);
          this.CBForwardPort.Name = "CBForwardPort";
          this.CBForwardPort.Size = new System.Drawing.Size(133, 17);
          this.CBForwardPort.TabIndex = 6;
          this.CBForwardPort.Text = "Use forwarding on port";
          this.CBForwardPort.UseVisualStyleBackColor = true;
          this.CBForwardPort.CheckedChanged += new System.EventHandler(this.CBForwardPort_CheckedChanged);
          // 
          // CBRemoteConnect
          // 
          this.CBRemoteConnect.AutoSize = true;
          this.CBRemoteConnect.Location = new System.Drawing.Point(13, 8);
          this.CBRemoteConnect.Name = "CBRemoteConnect";
          this.CBRemoteConnect.Size = new System.Drawing.Size(171, 17);
          this.CBRemoteConnect.TabIndex = 8;
          this.CBRemoteConnect.Text = "Allow direct remote connection";
          this.CBRemoteConnect.UseVisualStyleBackColor = true;
          this.CBRemoteConnect.CheckedChanged += new System.EventHandler(this.CBRemoteConnect_CheckedChanged);
          // 
          // TabStatus
          // 
          this.TabStatus.Controls.Add(this.RTBLogs);
          this.TabStatus.Location = new System.Drawing.Point(4, 22);
          this.TabStatus.Name = "TabStatus";
          this.TabStatus.Size = new System.Drawing.Size(382, 174);
          this.TabStatus.TabIndex = 4;
          this.TabStatus.Text = "Status";
          this.TabStatus.UseVisualStyleBackColor = true;
          // 
          // RTBLogs
          // 
          this.RTBLogs.Location = new System.Drawing.Point(4, 5);
          this.RTBLogs.Name = "RTBLogs";
          this.RTBLogs.ReadOnly = true;
          this.RTBLogs.Size = new System.Drawing.Size(374, 165);
          this.RTBLogs.TabIndex = 1;
          this.RTBLogs.Text = "";
          // 
          // TabFirmware
          // 
          this.TabFirmware.Controls.Add(this.GBFirmwareUpgrade);
          this.TabFirmware.Location = new System.Drawing.Point(4, 22);
          this.TabFirmware.Name = "TabFirmware";
          this.TabFirmware.Size = new System.Drawing.Size(382, 174);
          this.TabFirmware.TabIndex = 5;
          this.TabFirmware.Text = "Firmware";
          this.TabFirmware.UseVisualStyleBackColor = true;
          // 
          // GBFirmwareUpgrade
          // 
          this.GBFirmwareUpgrade.Controls.Add(this.LbFirmwareVersion);
          this.GBFirmwareUpgrade.Controls.Add(this.TBFirmwareVersion);
          this.GBFirmwareUpgrade.Controls.Add(this.TBFirmware);
          this.GBFirmwareUpgrade.Controls.Add(this.PBUpload);
          this.GBFirmwareUpgrade.Controls.Add(this.BtFirmware);
          this.GBFirmwareUpgrade.Location = new System.Drawing.Point(8, 5);
          this.GBFirmwareUpgrade.Name = "GBFirmwareUpgrade";
          this.GBFirmwareUpgrade.Size = new System.Drawing.Size(366, 91);
          this.GBFirmwareUpgrade.TabIndex = 4;
          this.GBFirmwareUpgrade.TabStop = false;
          this.GBFirmwareUpgrade.Text = "Firmware upgrade";
          // 
          // LbFirmwareVersion
          // 
          this.LbFirmwareVersion.Location = new System.Drawing.Point(6, 21);
          this.LbFirmwareVersion.Name = "LbFirmwareVersion";
          this.LbFirmwareVersion.Size = new System.Drawing.Size(151, 13);
          this.LbFirmwareVersion.TabIndex = 10;
          this.LbFirmwareVersion.Text = "Current firmware version";
          // 
          // TBFirmwareVersion
          // 
          this.TBFirmwareVersion.Location = new System.Drawing.Point(163, 18);
          this.TBFirmwareVersion.Name = "TBFirmwareVersion";
          this.TBFirmwareVersion.ReadOnly = true;
          this.TBFirmwareVersion.Size = new System.Drawing.Size(117, 20);
          this.TBFirmwareVersion.TabIndex = 11;
          this.TBFirmwareVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
          // 
          // TBFirmware
          // 
          this.TBFirmware.Location = new System.Drawing.Point(7, 46);
          this.TBFirmware.Name = "TBFirmware";
          this.TBFirmware.Size = new System.Drawing.Size(287, 20);
          this.TBFirmware.TabIndex = 1;
          // 
          // PBUpload
          // 
          this.PBUpload.Location = new System.Drawing.Point(7, 72);
          this.PBUpload.Name = "PBUpload";
          this.PBUpload.Size = new System.Drawing.Size(352, 10);
          this.PBUpload.Step = 1;
          this.PBUpload.TabIndex = 2;
          // 
          // BtFirmware
          // 
          this.BtFirmware.Location = new System.Drawing.Point(299, 45);
          this.BtFirmware.Name = "BtFirmware";
          this.BtFirmware.Size = new System.Drawing.Size(60, 22);
          this.BtFirmware.TabIndex = 2;
          this.BtFirmware.Text = "Load";
          this.BtFirmware.UseVisualStyleBackColor = true;
          this.BtFirmware.Click += new System.EventHandler(this.BtFirmware_Click);
          // 
          // ControlRobotConfig
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.TabControlRobot);
          this.Name = "ControlRobotConfig";
          this.Size = new System.Drawing.Size(390, 200);
          this.TabControlRobot.ResumeLayout(false);
          this.TabMySpykee.ResumeLayout(false);
          this.TabMySpykee.PerformLayout();
          this.TabAccounts.ResumeLayout(false);
          this.GBAccounts.ResumeLayout(false);
          this.TabWiFi.ResumeLayout(false);
          this.GBFavorites.ResumeLayout(false);
          this.GBFavorites.PerformLayout();
          this.TabConnection.ResumeLayout(false);
          this.TabConnection.PerformLayout();
          this.GBImageQuality.ResumeLayout(false);
          this.GBImageQuality.PerformLayout();
          this.GBRemoteConnection.ResumeLayout(false);
          this.GBRemoteConnection.PerformLayout();
          this.TabStatus.ResumeLayout(false);
          this.TabFirmware.ResumeLayout(false);
          this.GBFirmwareUpgrade.ResumeLayout(false);
          this.GBFirmwareUpgrade.PerformLayout();
          this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl TabControlRobot;
        private System.Windows.Forms.TabPage TabMySpykee;
        private System.Windows.Forms.TabPage TabAccounts;
        private System.Windows.Forms.GroupBox GBAccounts;
        private System.Windows.Forms.Button BtAccountDelete;
        private System.Windows.Forms.Button BtAccountEdit;
        private System.Windows.Forms.Button BtAccountNew;
        private System.Windows.Forms.ListBox LBAccounts;
        private System.Windows.Forms.TabPage TabWiFi;
        private System.Windows.Forms.GroupBox GBFavorites;
        private System.Windows.Forms.Label LbWirelessInfo;
        private System.Windows.Forms.Button BtWirelessDown;
        private System.Windows.Forms.Button BtWirelessUp;
        private System.Windows.Forms.Button BtWirelessDelete;
        private System.Windows.Forms.Button BtWirelessEdit;
        private System.Windows.Forms.Button BtWirelessNew;
        private System.Windows.Forms.ListBox LBFavorites;
        private System.Windows.Forms.TabPage TabConnection;
        private System.Windows.Forms.Button BtVerify;
        private System.Windows.Forms.TextBox TBRemotePassword;
        private System.Windows.Forms.Label LbRemotePassword;
        private System.Windows.Forms.GroupBox GBRemoteConnection;
        private System.Windows.Forms.TextBox TBForwardPort;
        private System.Windows.Forms.CheckBox CBForwardPort;
        private System.Windows.Forms.CheckBox CBLowImgQuality;
        private System.Windows.Forms.CheckBox CBRemoteConnect;
        private System.Windows.Forms.CheckBox CBGoodImgQuality;
        private System.Windows.Forms.TabPage TabStatus;
        private System.Windows.Forms.RichTextBox RTBLogs;
        private System.Windows.Forms.TabPage TabFirmware;
        private System.Windows.Forms.GroupBox GBFirmwareUpgrade;
        private System.Windows.Forms.TextBox TBFirmware;
        private System.Windows.Forms.ProgressBar PBUpload;
        private System.Windows.Forms.Button BtFirmware;
        private System.Windows.Forms.Label LbSerial;
        private System.Windows.Forms.TextBox TBSerial;
        private System.Windows.Forms.TextBox TBMacAddress;
        private System.Windows.Forms.TextBox TBIPAddress;
        private System.Windows.Forms.Label LbUID;
        private System.Windows.Forms.TextBox TBUID;
        private System.Windows.Forms.Label LbFirmwareVersion;
        private System.Windows.Forms.TextBox TBFirmwareVersion;
        private System.Windows.Forms.Label LbMACAddress;
        private System.Windows.Forms.Label LbIPAddress;
        private System.Windows.Forms.GroupBox GBImageQuality;
  }
}

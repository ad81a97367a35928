using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Global
{
	partial class ControlConsoleConfig
	{
		private TabControl TabControlConsole;
		private TabPage TabGeneral;
		private GroupBox GBMediaFolder;
		private Button BtMediaFolder;
		private TextBox TBMediaFolder;
		private GroupBox GBJoypad;
		private ComboBox CBJoypad;
		private GroupBox GBCustomization;
		private Label LbSkin;
		private ComboBox CBSkin;
		private Label LbLanguage;
		private ComboBox CBLanguage;
		private TabPage TabMotionDetector;
		private GroupBox GBMotionDetector;
		private TextBox TBSubject;
		private TextBox TBTo;
		private CheckBox CBPlaySound;
		private CheckBox CBSendMail;
		private TextBox TBSMTPServer;
		private Label LbSMTPServer;
		private Label LbTo;
		private Label LbSubject;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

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

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TabControlConsole = new System.Windows.Forms.TabControl();
			this.TabGeneral = new System.Windows.Forms.TabPage();
			this.TabMotionDetector = new System.Windows.Forms.TabPage();
			this.GBMediaFolder = new System.Windows.Forms.GroupBox();
			this.BtMediaFolder = new System.Windows.Forms.Button();
			this.TBMediaFolder = new System.Windows.Forms.TextBox();
			this.GBJoypad = new System.Windows.Forms.GroupBox();
			this.CBJoypad = new System.Windows.Forms.ComboBox();
			this.GBCustomization = new System.Windows.Forms.GroupBox();
			this.LbSkin = new System.Windows.Forms.Label();
			this.CBSkin = new System.Windows.Forms.ComboBox();
			this.LbLanguage = new System.Windows.Forms.Label();
			this.CBLanguage = new System.Windows.Forms.ComboBox();
			this.GBMotionDetector = new System.Windows.Forms.GroupBox();
			this.TBSubject = new System.Windows.Forms.TextBox();
			this.TBTo = new System.Windows.Forms.TextBox();
			this.CBPlaySound = new System.Windows.Forms.CheckBox();
			this.CBSendMail = new System.Windows.Forms.CheckBox();
			this.TBSMTPServer = new System.Windows.Forms.TextBox();
			this.LbSMTPServer = new System.Windows.Forms.Label();
			this.LbTo = new System.Windows.Forms.Label();
			this.LbSubject = new System.Windows.Forms.Label();
			this.TabControlConsole.SuspendLayout();
			this.TabGeneral.SuspendLayout();
			this.TabMotionDetector.SuspendLayout();
			this.GBMediaFolder.SuspendLayout();
			this.GBJoypad.SuspendLayout();
			this.GBCustomization.SuspendLayout();
			this.GBMotionDetector.SuspendLayout();
			this.SuspendLayout();
			// 
			// TabControlConsole
			// 
			this.TabControlConsole.Controls.Add(this.TabGeneral);
			this.TabControlConsole.Controls.Add(this.TabMotionDetector);
			this.TabControlConsole.Location = new System.Drawing.Point(0, 0);
			this.TabControlConsole.Name = "TabControlConsole";
			this.TabControlConsole.SelectedIndex = 0;
			this.TabControlConsole.Size = new System.Drawing.Size(390, 200);
			this.TabControlConsole.TabIndex = 0;
			// 
			// TabGeneral
			// 
			this.TabGeneral.Controls.Add(this.GBCustomization);
			this.TabGeneral.Controls.Add(this.GBJoypad);
			this.TabGeneral.Controls.Add(this.GBMediaFolder);
			this.TabGeneral.Location = new System.Drawing.Point(4, 22);
			this.TabGeneral.Name = "TabGeneral";
			this.TabGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.TabGeneral.Size = new System.Drawing.Size(382, 174);
			this.TabGeneral.TabIndex = 0;
			this.TabGeneral.Text = "General";
			this.TabGeneral.UseVisualStyleBackColor = true;
			// 
			// TabMotionDetector
			// 
			this.TabMotionDetector.Controls.Add(this.GBMotionDetector);
			this.TabMotionDetector.Location = new System.Drawing.Point(4, 22);
			this.TabMotionDetector.Name = "TabMotionDetector";
			this.TabMotionDetector.Padding = new System.Windows.Forms.Padding(3);
			this.TabMotionDetector.Size = new System.Drawing.Size(382, 174);
			this.TabMotionDetector.TabIndex = 1;
			this.TabMotionDetector.Text = "Motion detector";
			this.TabMotionDetector.UseVisualStyleBackColor = true;
			// 
			// GBMediaFolder
			// 
			this.GBMediaFolder.Controls.Add(this.BtMediaFolder);
			this.GBMediaFolder.Controls.Add(this.TBMediaFolder);
			this.GBMediaFolder.Location = new System.Drawing.Point(5, 6);
			this.GBMediaFolder.Name = "GBMediaFolder";
			this.GBMediaFolder.Size = new System.Drawing.Size(373, 48);
			this.GBMediaFolder.TabIndex = 2;
			this.GBMediaFolder.TabStop = false;
			this.GBMediaFolder.Text = "Media Folder";
			// 
			// BtMediaFolder
			// 
			this.BtMediaFolder.Location = new System.Drawing.Point(307, 19);
			this.BtMediaFolder.Name = "BtMediaFolder";
			this.BtMediaFolder.Size = new System.Drawing.Size(60, 22);
			this.BtMediaFolder.TabIndex = 2;
			this.BtMediaFolder.Text = "Change";
			this.BtMediaFolder.Click += new System.EventHandler(this.BtMediaFolder_Click);
			// 
			// TBMediaFolder
			// 
			this.TBMediaFolder.Location = new System.Drawing.Point(8, 20);
			this.TBMediaFolder.Name = "TBMediaFolder";
			this.TBMediaFolder.Size = new System.Drawing.Size(293, 20);
			this.TBMediaFolder.TabIndex = 1;
			// 
			// GBJoypad
			// 
			this.GBJoypad.Controls.Add(this.CBJoypad);
			this.GBJoypad.Location = new System.Drawing.Point(5, 60);
			this.GBJoypad.Name = "GBJoypad";
			this.GBJoypad.Size = new System.Drawing.Size(373, 48);
			this.GBJoypad.TabIndex = 6;
			this.GBJoypad.TabStop = false;
			this.GBJoypad.Text = "Joypad";
			// 
			// CBJoypad
			// 
			this.CBJoypad.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBJoypad.Location = new System.Drawing.Point(8, 16);
			this.CBJoypad.Name = "CBJoypad";
			this.CBJoypad.Size = new System.Drawing.Size(359, 21);
			this.CBJoypad.TabIndex = 3;
			// 
			// GBCustomization
			// 
			this.GBCustomization.Controls.Add(this.LbSkin);
			this.GBCustomization.Controls.Add(this.CBSkin);
			this.GBCustomization.Controls.Add(this.LbLanguage);
			this.GBCustomization.Controls.Add(this.CBLanguage);
			this.GBCustomization.Location = new System.Drawing.Point(5, 114);
			this.GBCustomization.Name = "GBCustomization";
			this.GBCustomization.Size = new System.Drawing.Size(373, 48);
			this.GBCustomization.TabIndex = 7;
			this.GBCustomization.TabStop = false;
			this.GBCustomization.Text = "Console customization";
			// 
			// LbSkin
			// 
			this.LbSkin.Location = new System.Drawing.Point(185, 22);
			this.LbSkin.Name = "LbSkin";
			this.LbSkin.Size = new System.Drawing.Size(64, 13);
			this.LbSkin.TabIndex = 6;
			this.LbSkin.Text = "Skin";
			this.LbSkin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// CBSkin
			// 
			this.CBSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBSkin.Location = new System.Drawing.Point(255, 19);
			this.CBSkin.Name = "CBSkin";
			this.CBSkin.Size = new System.Drawing.Size(112, 21);
			this.CBSkin.TabIndex = 5;
			// 
			// LbLanguage
			// 
			this.LbLanguage.Location = new System.Drawing.Point(6, 22);
			this.LbLanguage.Name = "LbLanguage";
			this.LbLanguage.Size = new System.Drawing.Size(58, 15);
			this.LbLanguage.TabIndex = 4;
			this.LbLanguage.Text = "Language";
			// 
			// CBLanguage
			// 
			this.CBLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBLanguage.Location = new System.Drawing.Point(70, 19);
			this.CBLanguage.Name = "CBLanguage";
			this.CBLanguage.Size = new System.Drawing.Size(112, 21);
			this.CBLanguage.TabIndex = 4;
			// 
			// GBMotionDetector
			// 
			this.GBMotionDetector.Controls.Add(this.TBSubject);
			this.GBMotionDetector.Controls.Add(this.TBTo);
			this.GBMotionDetector.Controls.Add(this.CBPlaySound);
			this.GBMotionDetector.Controls.Add(this.CBSendMail);
			this.GBMotionDetector.Controls.Add(this.TBSMTPServer);
			this.GBMotionDetector.Controls.Add(this.LbSMTPServer);
			this.GBMotionDetector.Controls.Add(this.LbTo);
			this.GBMotionDetector.Controls.Add(this.LbSubject);
			this.GBMotionDetector.Location = new System.Drawing.Point(5, 6);
			this.GBMotionDetector.Name = "GBMotionDetector";
			this.GBMotionDetector.Size = new System.Drawing.Size(373, 164);
			this.GBMotionDetector.TabIndex = 3;
			this.GBMotionDetector.TabStop = false;
			this.GBMotionDetector.Text = "Motion Detector";
			// 
			// TBSubject
			// 
			this.TBSubject.Location = new System.Drawing.Point(136, 104);
			this.TBSubject.Name = "TBSubject";
			this.TBSubject.Size = new System.Drawing.Size(231, 20);
			this.TBSubject.TabIndex = 5;
			// 
			// TBTo
			// 
			this.TBTo.Location = new System.Drawing.Point(136, 78);
			this.TBTo.Name = "TBTo";
			this.TBTo.Size = new System.Drawing.Size(231, 20);
			this.TBTo.TabIndex = 4;
			// 
			// CBPlaySound
			// 
			this.CBPlaySound.Location = new System.Drawing.Point(205, 20);
			this.CBPlaySound.Name = "CBPlaySound";
			this.CBPlaySound.Size = new System.Drawing.Size(111, 17);
			this.CBPlaySound.TabIndex = 2;
			this.CBPlaySound.Text = "Play sound";
			// 
			// CBSendMail
			// 
			this.CBSendMail.Location = new System.Drawing.Point(10, 20);
			this.CBSendMail.Name = "CBSendMail";
			this.CBSendMail.Size = new System.Drawing.Size(176, 17);
			this.CBSendMail.TabIndex = 1;
			this.CBSendMail.Text = "Send photo by email";
			// 
			// TBSMTPServer
			// 
			this.TBSMTPServer.Location = new System.Drawing.Point(136, 52);
			this.TBSMTPServer.Name = "TBSMTPServer";
			this.TBSMTPServer.Size = new System.Drawing.Size(231, 20);
			this.TBSMTPServer.TabIndex = 3;
			// 
			// LbSMTPServer
			// 
			this.LbSMTPServer.Location = new System.Drawing.Point(6, 55);
			this.LbSMTPServer.Name = "LbSMTPServer";
			this.LbSMTPServer.Size = new System.Drawing.Size(124, 16);
			this.LbSMTPServer.TabIndex = 6;
			this.LbSMTPServer.Text = "Outgoing SMTP server";
			// 
			// LbTo
			// 
			this.LbTo.Location = new System.Drawing.Point(5, 81);
			this.LbTo.Name = "LbTo";
			this.LbTo.Size = new System.Drawing.Size(125, 16);
			this.LbTo.TabIndex = 8;
			this.LbTo.Text = "Recipient email address";
			// 
			// LbSubject
			// 
			this.LbSubject.Location = new System.Drawing.Point(6, 107);
			this.LbSubject.Name = "LbSubject";
			this.LbSubject.Size = new System.Drawing.Size(124, 16);
			this.LbSubject.TabIndex = 9;
			this.LbSubject.Text = "Subject";
			// 
			// ControlConsoleConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.TabControlConsole);
			this.Name = "ControlConsoleConfig";
			this.Size = new System.Drawing.Size(390, 200);
			this.TabControlConsole.ResumeLayout(false);
			this.TabGeneral.ResumeLayout(false);
			this.TabMotionDetector.ResumeLayout(false);
			this.GBMediaFolder.ResumeLayout(false);
			this.GBMediaFolder.PerformLayout();
			this.GBJoypad.ResumeLayout(false);
			this.GBCustomization.ResumeLayout(false);
			this.GBMotionDetector.ResumeLayout(false);
			this.GBMotionDetector.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

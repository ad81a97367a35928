/*
 * Builds a two-tab settings panel and copies values between it and a ConsoleConfig object. The
 * constructor fills the joypad, language and skin lists, loads the current settings into the
 * controls, and only then hooks up the events. When the user leaves a tab, that tab's check runs,
 * and a failed check cancels the switch. Check runs both tab checks for the caller. Save writes
 * the control values back into the same ConsoleConfig and does no checking of its own, so Check is
 * what guards what it stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using System.IO;

namespace Global
{
	public partial class ControlConsoleConfig : UserControl
	{
		/// <summary>
		/// Holds Joypad.JoypadInfo entries in the order they appear in CBJoypad, one position below
		/// their combo index, because item 0 is the "none" entry.
		/// </summary>
		private ArrayList JoypadList;
		private List<Skin.SkinInfo> SkinList;
		private int SkinID = -1;
		private ConsoleConfig Config;
		private ToolTip ToolTip;

		#region Constructor

		public ControlConsoleConfig(ConsoleConfig Config, List<Skin.SkinInfo> SkinList, int SkinID)
		{
			this.Config = Config;
			this.SkinList = SkinList;
			this.SkinID = SkinID;

			// Create controls
			InitializeComponent();

			// Localize controls
			Localization.Instance.UpdateControlText(TabGeneral, "WndConfig.GeneralTab");
			Localization.Instance.UpdateControlText(GBMediaFolder, "WndConfig.GBMediaFolder");
			Localization.Instance.UpdateControlText(BtMediaFolder, "WndConfig.BtMediaFolder");
			Localization.Instance.UpdateControlText(GBJoypad, "WndConfig.GBJoypad");
			Localization.Instance.UpdateControlText(GBCustomization, "WndConfig.GBCustomization");
			Localization.Instance.UpdateControlText(LbLanguage, "WndConfig.LbLanguage");
			Localization.Instance.UpdateControlText(LbSkin, "WndConfig.LbSkin");

			Localization.Instance.UpdateControlText(TabMotionDetector, "WndConfig.MotionDetectorTab");
			Localization.Instance.UpdateControlText(GBMotionDetector, "WndConfig.GBMotionDetector");
			Localization.Instance.UpdateControlText(CBSendMail, "WndConfig.CBSendMail");
			Localization.Instance.UpdateControlText(CBPlaySound, "WndConfig.CBPlaySound");
			Localization.Instance.UpdateControlText(LbSMTPServer, "WndConfig.LbSMTPServer");
			Localization.Instance.UpdateControlText(LbTo, "WndConfig.LbTo");
			Localization.Instance.UpdateControlText(LbSubject, "WndConfig.LbSubject");

			// Get joypad list
			Joypad Joy = new Joypad();
			// Item 0 is a placeholder, so joypad i sits at combo index i + 1.
			JoypadList = Joy.GetJoypadList();

			// Fill joypad list
			CBJoypad.Items.Clear();
			CBJoypad.Items.Add("<" + Localization.Instance.GetUIDText("Generic.None").ToLower() + ">");
			for (int i=0; i<JoypadList.Count; i++)
				CBJoypad.Items.Add(((Joypad.JoypadInfo)(JoypadList[i])).Name);
			CBJoypad.SelectedIndex = 0;

			// Fill language list
			CBLanguage.Items.Clear();
			// Asks for language names by increasing index until a null comes back, so each combo
			// index equals the language number that Save later passes to GetLanguageTag.
			int Num = 0;
			while (true)
			{
				string Name = Localization.Instance.GetLanguageName(Num);

				if (Name == null)
					break;

				CBLanguage.Items.Add(Name);
				Num++;
			}

			// Select used language
			int LangID = Localization.Instance.GetUsedID();
			// A negative ID leaves no language selected, and Save then keeps the stored language.
			if (LangID >= 0)
				CBLanguage.SelectedIndex = LangID;

			// Fill skin list
			CBSkin.Items.Clear();
			for (int i=0; i<SkinList.Count; i++)
			{
				CBSkin.Items.Add(SkinList[i].Name);
			}
			if (SkinID >= 0)
				CBSkin.SelectedIndex = SkinID;

			// The handler is attached only after the initial skin selection, so filling the list
			// does not show the restart tooltip.
			CBSkin.SelectedIndexChanged += new EventHandler(CBSkin_SelectedIndexChanged);

			// Update value
			CBPlaySound.Checked = Config.PlaySound;
			CBSendMail.Checked = Config.SendMail;
			TBTo.Text = Config.MailTo;
			TBSubject.Text = Config.MailSubject;
			TBSMTPServer.Text = Config.SMTPServer;

			TBMediaFolder.Text = Config.MediaFolder;

			// The upper bound is Items.Count - 1 because the placeholder takes one slot. For
			// example, with 2 joypads (Count 3), JoypadID 1 selects index 2, while JoypadID 2 or
			// -1 falls back to "none".
			if ((Config.JoypadID >= 0) && (Config.JoypadID < (CBJoypad.Items.Count - 1)))
				CBJoypad.SelectedIndex = Config.JoypadID + 1;
			else
				CBJoypad.SelectedIndex = 0;

			TBMediaFolder.Focus();

			TabControlConsole.Deselecting += new TabControlCancelEventHandler(Tab_Deselecting);
			TabControlConsole.Selecting += new TabControlCancelEventHandler(Tab_Selecting);
		}

		#endregion


		#region Event handlers

		private void CBSkin_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The tooltip is created on the first skin change and reused afterwards.
			if (ToolTip == null)
			{
				ToolTip = new ToolTip();
				ToolTip.BackColor = Color.FromArgb(200, 250, 10);
				ToolTip.AutoPopDelay = 5000;
				ToolTip.InitialDelay = 500;
				ToolTip.ReshowDelay = 500;
				ToolTip.ShowAlways = true;
				ToolTip.IsBalloon = true;		
			}

			string Text = Localization.Instance.GetUIDText("WndConfig.InfoID.3");
			ToolTip.SetToolTip(CBSkin, Text);
			ToolTip.Show(Text, CBSkin, 2000);
		}

		private void Tab_Selecting(object sender, TabControlCancelEventArgs e)
		{
			Log.Instance.WriteLine("select tab " + e.TabPage.Name);
		}

		private void Tab_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			bool Allowed = true;

			Log.Instance.WriteLine("deselect tab " + e.TabPage.Name);
			// Only the two named tabs are checked. Any other tab may always be left.
			switch (e.TabPage.Name)
			{
				case "TabGeneral":
					Allowed = GeneralTabCheck();
					break;

				case "TabMotionDetector":
					Allowed = MotionDetectorTabCheck();
					break;
			}

			// Cancelling the deselect keeps the user on the tab with the invalid input.
			if (!Allowed)
				e.Cancel = true;
		}

		private bool GeneralTabCheck()
		{
			// An empty or missing path fails this check, so the General tab cannot be left until
			// the media folder exists on disk.
			if (!Directory.Exists(TBMediaFolder.Text))
			{
				MessageBoxEx.Show("WndConfig.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				return false;
			}

			return true;
		}

		private void BtMediaFolder_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog FileBrowser = new FolderBrowserDialog();
			FileBrowser.SelectedPath = TBMediaFolder.Text;

			if (FileBrowser.ShowDialog(this) == DialogResult.OK)
			{
				Log.Instance.WriteLine("selected folder: " + FileBrowser.SelectedPath);
				TBMediaFolder.Text = FileBrowser.SelectedPath;
			}
			FileBrowser.Dispose();
		}

		private bool MotionDetectorTabCheck()
		{
			// The mail fields are checked only when mailing is enabled. The SMTP server may be
			// given as either a host name or an IP address.
			if (CBSendMail.Checked)
			{
				if (!StringTools.CheckEmail(TBTo.Text))
				{
					MessageBoxEx.Show("WndConfig.ErrorID.2", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
					TBTo.Focus();
					return false;
				}

				if (TBSubject.Text.Length <= 0)
				{
					MessageBoxEx.Show("WndConfig.ErrorID.3", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
					TBSubject.Focus();
					return false;
				}

				if (!StringTools.CheckHost(TBSMTPServer.Text) && !StringTools.CheckIP(TBSMTPServer.Text))
				{
					MessageBoxEx.Show("WndConfig.ErrorID.4", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
					TBSMTPServer.Focus();
					return false;
				}
			}

			return true;
		}

		public bool Check()
		{
			// Because && short-circuits, the motion detector fields are checked only once the
			// media folder is valid, so at most one error box appears.
			if (GeneralTabCheck() && MotionDetectorTabCheck())
				return true;

			return false;
		}

		public void Save()
		{
			int Num = CBSkin.SelectedIndex;
			// A negative index means no skin is selected, and the stored skin is left unchanged.
			if (Num >= 0)
				Config.Skin = SkinList[Num].Name;

			Config.MediaFolder = TBMediaFolder.Text;
			Config.PlaySound = CBPlaySound.Checked;
			Config.SendMail = CBSendMail.Checked;
			Config.MailFrom = TBTo.Text;
			Config.MailTo = TBTo.Text;
			Config.MailSubject = TBSubject.Text;
			Config.SMTPServer = TBSMTPServer.Text;

			// Reverses the +1 offset from the constructor, so selecting "none" (index 0) stores
			// -1.
			Config.JoypadID = CBJoypad.SelectedIndex - 1;

			Num = CBLanguage.SelectedIndex;
			if (Num >= 0)
				Config.Language = Localization.Instance.GetLanguageTag(Num);

			Log.Instance.WriteLine("Config.Language = " + Config.Language);
		}


		#endregion

	}
}

/*
 * Edits a robot's settings in a tabbed user control. SetConfig parses an '&'-separated string of
 * key=value pairs into accounts, wireless favorites, connection options and identity fields, and
 * Save writes the edited values back through Core.Instance.SetConfig in the same shape. Accounts
 * and favorites are each held twice, as a data list and as list-box rows in matching order, so
 * every add, delete, edit and move changes both at the same index. The favorites list ends with a
 * generated ad-hoc entry that the buttons leave in place and Save leaves out. AllTabCheck
 * validates input when a tab is left and, through Check, before closing; log display, firmware
 * upload polling and an HTTP credential check run independently.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Global
{
  public partial class ControlRobotConfig : UserControl
  {
    /// <summary>
    /// One robot login with its password, as parsed from the "accounts=" entry in SetConfig and
    /// written back by Save as "login:password".
    /// </summary>
    class Account
    {
      public string Login;
      public string Password;
    }

    /// <summary>
    /// Only INFRASTRUCTURE favorites are read from or written to the robot string; ADHOC is used
    /// for the generated trailing entry and whatever the wireless dialogs return.
    /// </summary>
    public enum WirelessMode { ADHOC, INFRASTRUCTURE }
    public enum WirelessEncryption { NONE, WEP, WPA }

    /// <summary>
    /// One entry of the favorites list. Channel is only filled for the generated ad-hoc entry;
    /// parsed infrastructure entries keep -1.
    /// </summary>
    public class WirelessFavorite
    {
      public WirelessMode Mode;
      public string SSID;
      public int Channel;
      public WirelessEncryption Encryption;
      public string Key;

      /// <summary>
      /// Writes the fields to the log, printing a row of asterisks instead of the key whenever one
      /// is set.
      /// </summary>
      public void Dump()
      {
        Log.Instance.WriteLine("*** wireless favorite dump ***");
        Log.Instance.WriteLine("mode:        " + Mode.ToString());
        Log.Instance.WriteLine("SSID:        " + SSID);
        Log.Instance.WriteLine("channel:     " + Channel);
        Log.Instance.WriteLine("encryption:  " + Encryption.ToString());
        Log.Instance.WriteLine("key:         " + (string.IsNullOrEmpty(Key) ? "" : "********"));
        Log.Instance.WriteLine("*** wireless favorite dump ***");
      }
    }

    #region Private fields
    /// <summary>
    /// Copied from the account whose login equals Core.AdminLogin in SetConfig and updated when
    /// that account is edited; EnableConnectionElements and CBRemoteConnect_CheckedChanged compare
    /// it with Core.AdminDefaultPassword.
    /// </summary>
    private string AdminPassword;
    /// <summary>
    /// Polls firmware upload progress after BtFirmware_Click starts it.
    /// </summary>
    private Timer Clock = new Timer();
    /// <summary>
    /// Channel of the generated ad-hoc favorite; SetConfig accepts 1 to 11 and falls back to 1
    /// otherwise, and Save sends it back unchanged.
    /// </summary>
    private int DefaultChannel = 1;
    /// <summary>
    /// Set at the end of SetConfig; until then Save sends nothing and Check accepts closing without
    /// validation, so empty controls are never pushed to the robot.
    /// </summary>
    private bool RobotConfigReceived = false;
    /// <summary>
    /// Name taken from "uid=" in SetConfig, used as the SSID of the generated ad-hoc favorite.
    /// </summary>
    private string UID = "";
    /// <summary>
    /// Login of the current user, passed in by the caller and compared with Core.AdminLogin when
    /// direct remote connection is switched on.
    /// </summary>
    private string Login;
    /// <summary>
    /// Same order as LBAccounts rows; delete and edit use the list-box selection index directly on
    /// this list.
    /// </summary>
    private List<Account> AccountArray = new List<Account>();
    /// <summary>
    /// Same order as LBFavorites rows, which the owner-drawn rows rely on because
    /// LBFavorites_DrawItem reads this list by row index, not the row text.
    /// </summary>
    private List<WirelessFavorite> WirelessFavoriteArray = new List<WirelessFavorite>();
    private ConsoleConfig Config;
    #endregion
    /// <summary>
    /// Raised when a firmware file has been chosen and the upload started; read from outside this
    /// control.
    /// </summary>
    public bool IsUploadingFirmware;

    public ControlRobotConfig(ConsoleConfig Config, string Login)
    {
      this.Config = Config;
      this.Login = Login;

      #region Windows Forms Designer supports(NEEDED)

      // Must run before anything below, because every control used by localization and setup is
      // created here.
      InitializeComponent();

      #endregion

      #region Localization
      // Replaces the designer's English texts with localized ones keyed by these identifiers.
      Localization.Instance.UpdateControlText(TabMySpykee, "WndConfig.MySpykeeTab");
      Localization.Instance.UpdateControlText(LbUID, "WndConfig.LbUID");
      Localization.Instance.UpdateControlText(LbRemotePassword, "WndConfig.LbRemotePassword");
      Localization.Instance.UpdateControlText(BtVerify, "WndConfig.BtVerify");
      Localization.Instance.UpdateControlText(LbSerial, "WndConfig.LbSerial");
      Localization.Instance.UpdateControlText(LbIPAddress, "WndConfig.LbIPAddress");
      Localization.Instance.UpdateControlText(LbMACAddress, "WndConfig.LbMACAddress");
      Localization.Instance.UpdateControlText(TabAccounts, "WndConfig.AccountsTab");
      Localization.Instance.UpdateControlText(GBAccounts, "WndConfig.GBAccounts"); 
      Localization.Instance.UpdateControlText(BtAccountNew, "WndConfig.BtAccountNew");
      Localization.Instance.UpdateControlText(BtAccountEdit, "WndConfig.BtAccountEdit");
      Localization.Instance.UpdateControlText(BtAccountDelete, "WndConfig.BtAccountDelete");
      Localization.Instance.UpdateControlText(TabWiFi, "WndConfig.WirelessTab"); 
      Localization.Instance.UpdateControlText(GBFavorites, "WndConfig.GBFavorites");
      Localization.Instance.UpdateControlText(BtWirelessNew, "WndConfig.BtNew");
      Localization.Instance.UpdateControlText(BtWirelessEdit, "WndConfig.BtEdit");
      Localization.Instance.UpdateControlText(BtWirelessDelete, "WndConfig.BtDelete");
      Localization.Instance.UpdateControlText(LbWirelessInfo, "WndConfig.LbWirelessInfo");
      Localization.Instance.UpdateControlText(TabConnection, "WndConfig.ConnectionTab");
      Localization.Instance.UpdateControlText(GBRemoteConnection, "WndConfig.GBRemoteConnection");
      Localization.Instance.UpdateControlText(CBRemoteConnect, "WndConfig.CBRemoteConnect");
      Localization.Instance.UpdateControlText(CBForwardPort, "WndConfig.CBForwardPort");
      Localization.Instance.UpdateControlText(GBImageQuality, "WndConfig.GBImageQuality");
      Localization.Instance.UpdateControlText(CBGoodImgQuality, "WndConfig.CBGoodImgQuality");
      Localization.Instance.UpdateControlText(CBLowImgQuality, "WndConfig.CBLowImgQuality");
      Localization.Instance.UpdateControlText(TabStatus, "WndConfig.StatusTab");
      Localization.Instance.UpdateControlText(TabFirmware, "WndConfig.FirmwareTab");
      Localization.Instance.UpdateControlText(GBFirmwareUpgrade, "WndConfig.GBFirmwareUpgrade");
      Localization.Instance.UpdateControlText(BtFirmware, "WndConfig.BtFirmware");
      Localization.Instance.UpdateControlText(LbFirmwareVersion, "WndConfig.LbFirmwareVersion");
      #endregion

      // Hides the typed remote password.
      TBRemotePassword.PasswordChar = '●';
      // The up and down buttons get symbol glyphs from a symbol font; both start disabled until a
      // row that can move is selected.
      BtWirelessUp.Font = new Font("Marlett", 10, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(1)));
      BtWirelessUp.Text = "5";
      BtWirelessDown.Font = new Font("Marlett", 10, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(1)));
      BtWirelessDown.Text = "6";
      BtWirelessUp.Enabled = false;
      BtWirelessDown.Enabled = false;

      // The row height is read before the switch to owner drawing and written back afterwards, so
      // the owner-drawn account rows keep the standard height.
      int ItemHeight = LBAccounts.ItemHeight;
      LBAccounts.DrawMode = DrawMode.OwnerDrawFixed;
      LBAccounts.DrawItem += new DrawItemEventHandler(LBAccounts_DrawItem);
      LBAccounts.ItemHeight = ItemHeight;
      LBAccounts.SelectedIndexChanged += new EventHandler(LBAccounts_SelectedIndexChanged);

      // Loads the favorite icons and switches the favorites list to owner drawing with 24-pixel
      // rows.
      WirelessFavoriteInit();

      // Two balloon tooltips with identical timing explain the name and remote password boxes;
      // text comes from localization keys.
      ToolTip TBinfo = new ToolTip();
      TBinfo.BackColor = Color.FromArgb(200, 250, 10);
      TBinfo.AutoPopDelay = 5000;
      TBinfo.InitialDelay = 250;
      TBinfo.ReshowDelay = 500;
      TBinfo.ShowAlways = true;
      TBinfo.IsBalloon = true;
      TBinfo.SetToolTip(TBUID, Localization.Instance.GetUIDText("WndConfig.InfoID.1"));

      ToolTip TBinfo2 = new ToolTip();
      TBinfo2.BackColor = Color.FromArgb(200, 250, 10);
      TBinfo2.AutoPopDelay = 5000;
      TBinfo2.InitialDelay = 250;
      TBinfo2.ReshowDelay = 500;
      TBinfo2.ShowAlways = true;
      TBinfo2.IsBalloon = true;
      TBinfo2.SetToolTip(TBRemotePassword, Localization.Instance.GetUIDText("WndConfig.InfoID.2"));

      TBUID.Focus();

      // Leaving a tab runs validation for that tab and can be cancelled; entering a tab is only
      // logged.
      TabControlRobot.Deselecting += new TabControlCancelEventHandler(Tab_Deselecting);
      TabControlRobot.Selecting += new TabControlCancelEventHandler(Tab_Selecting);
    }

    #region Tab management
    /// <summary>
    /// Logs the tab being entered; it never cancels.
    /// </summary>
    private void Tab_Selecting(object sender, TabControlCancelEventArgs e)
    {
      Log.Instance.WriteLine("select tab " + e.TabPage.Name);
    }

    /// <summary>
    /// Validates only the fields of the tab being left; on failure the tab change is cancelled, so
    /// the user stays on the tab with the error message shown.
    /// </summary>
    private void Tab_Deselecting(object sender, TabControlCancelEventArgs e)
    {
      Log.Instance.WriteLine("deselect tab " + e.TabPage.Name);
      if (!AllTabCheck(e.TabPage.Name))
        e.Cancel = true;
    }
    #endregion

    #region Logs
    /// <summary>
    /// Rebuilds the Status tab from a newline-separated list of tab-separated records. A "time"
    /// record sets the reference clock; a "log" record holds a timestamp, a numeric code and
    /// parameters that fill "$0", "$1" and so on in the localized text for that code. For example
    /// "time\t1000" then "log\t940\t3\tA" yields the text for code 3 with $0 replaced by A, dated
    /// 60 seconds before now.
    /// </summary>
    public void SetLogs(string Msg)
    {
      string[] Lines;
      string Logs;
      uint LogDate;
      string s;
      uint RelativeDate;
      int Delta;

      Lines = Msg.Split('\n');
      RTBLogs.Text = "";
      Logs = "";
      LogDate = 0;
      for (int i = 0; i<Lines.Length; i++)
      {
        string Line = Lines[i];
        string[] Tokens = Line.Split('\t');

        // Lines with fewer than two fields, including the empty one after a trailing newline, are
        // skipped.
        if (Tokens == null) continue;
        if (Tokens.Length < 2) continue;
        string Keyword = Tokens[0];
        uint TimeStamp = 0;
        // A timestamp that does not parse as an int stays 0.
        if (int.TryParse(Tokens[1], out Delta))
          TimeStamp = (uint)Delta;

        // A missing or non-numeric code stays -1 and drops the "log" record below; parameters
        // start at the fourth field.
        int LogCode = -1;
        int ParamCount = 0;
        if (Tokens.Length > 2)
        {
          if (int.TryParse(Tokens[2], out Delta))
            LogCode = Delta;
          ParamCount = Tokens.Length - 3;
        }

        // The reference clock applies to the "log" records after it; before any "time" record it
        // is 0.
        if (Keyword == "time")
          LogDate = TimeStamp;
        else if (Keyword == "log")
        {
          if (LogCode < 0) continue;
          // Codes without a localized text are dropped rather than shown blank.
          s = Localization.Instance.GetUIDText("WndConfig.LogID." + LogCode);
          if (string.IsNullOrEmpty(s)) continue;
          for (int j = 0; j<ParamCount; j++)
          {
            s = s.Replace("$" + j, Tokens[j + 3]);
          }
          RelativeDate = TimeStamp;
          // The robot's clock is turned into local time by its offset from the reference: with
          // reference 1000 and record 940, Delta is 60 and the date is now minus 60 seconds.
          Delta = (int)(LogDate - RelativeDate);
          DateTime Now = DateTime.Now;
          DateTime d = Now.AddSeconds(-Delta);
          string ds = d.ToString("yyyy/MM/dd HH:mm:ss");
          s = ds + ": " + s;
          Logs += s + "\r\n";
        }
      }
      RTBLogs.Text = Logs;
    }
    #endregion

    #region Config
    
    /// <summary>
    /// Fills every tab from the robot's configuration string of '&amp;'-separated key=value pairs,
    /// for example "uid=R1&amp;direct-remote=1&amp;port-forwarding=8080". Unknown keys are ignored.
    /// After parsing, the account and favorite lists are built, the dependent controls are enabled,
    /// and RobotConfigReceived allows Save and validation to run.
    /// </summary>
    public void SetConfig(string Msg)
    {
      // Low quality is the default unless "remote-image-format=QVGA" appears; any other value
      // leaves it low.
      bool GoodImgQuality = false;

      string[] Tokens = Msg.Split('&');
      AccountArray.Clear();
      for (int i = 0; i < Tokens.Length; i++)
      {
        string Token = Tokens[i];
        string Value = null;
        if (StringTools.StartsWithEx(Token, "direct-remote=", out Value))
        {
          // Only "1" enables remote connection.
          if (Value == "1")
            CBRemoteConnect.Checked = true;
          else
            CBRemoteConnect.Checked = false;
        }
        else if (StringTools.StartsWithEx(Token, "port-forwarding=", out Value))
        {
          // A port of 0 or one that does not parse leaves the port box and its checkbox as they
          // were.
          int port = GenericTools.ParseInt(Value);
          if (port > 0)
          {
            TBForwardPort.Text = port.ToString();
            CBForwardPort.Checked = true;
          }
        }
        else if (StringTools.StartsWithEx(Token, "remote-image-format=", out Value))
        {
          if (Value == "QVGA")
            GoodImgQuality = true;
        }
        else if (StringTools.StartsWithEx(Token, "uid=", out Value))
        {
          // The same value fills the name box and is kept for the SSID of the generated ad-hoc
          // favorite.
          TBUID.Text = Value;
          UID = Value;
        }
        else if (StringTools.StartsWithEx(Token, "remote-password=", out Value))
        {
          TBRemotePassword.Text = Value;
        }
        else if (StringTools.StartsWithEx(Token, "ip=", out Value))
        {
          TBIPAddress.Text = Value;
        }
        else if (StringTools.StartsWithEx(Token, "mac=", out Value))
        {
          // Dash-separated MAC text is shown with colons, so "00-11-22" appears as "00:11:22".
          TBMacAddress.Text = Value.Replace('-', ':');
        }
        else if (StringTools.StartsWithEx(Token, "software-version=", out Value))
        {
          TBFirmwareVersion.Text = Value;
        }
        else if (StringTools.StartsWithEx(Token, "serial=", out Value))
        {
          TBSerial.Text = Value;
        }
        else if (StringTools.StartsWithEx(Token, "accounts=", out Value))
        {
          // Entries are "login:password" separated by ';'; an entry that does not split into
          // exactly two parts, such as an empty one or a password holding ':', is skipped.
          string[] List = Value.Split(';');
          foreach (string Entry in List)
          {
            string[] Data = Entry.Split(':');
            if (Data.Length != 2)
              continue;
            Account Account = new Account();
            Account.Login = Data[0];
            Account.Password = Data[1];
            AccountArray.Add(Account);
          }
          try
          {
            // The admin login sorts before every other login and the rest sort by login text, so
            // the admin account comes first in the list box.
            AccountArray.Sort(delegate(Account A1, Account A2)
                              {
                                if (A1.Login == Core.AdminLogin)    // forced admin on top
                                  if (A1.Login != A2.Login) return -1;
                                if (A2.Login == Core.AdminLogin)    // forced admin on top
                                  if (A1.Login != A2.Login) return 1;
                                return A1.Login.CompareTo(A2.Login);
                              }
                              );
          }
          catch (Exception e) { Log.Instance.Write(e); }
        }

        else if (StringTools.StartsWithEx(Token, "wireless-fav=", out Value))
        {
          // Entries are five ':'-separated fields: mode, SSID, an unused third field, encryption
          // and key, as in "infra:Home::wpa:secret". Only "infra" entries are kept, and an
          // encryption other than "wpa" or "wep" means none.
          string[] List = Value.Split(';');
          foreach (string Entry in List)
          {
            string[] Data = Entry.Split(':');
            if (Data.Length != 5)
              continue;

            WirelessFavorite Favorite = new WirelessFavorite();
            Favorite.Channel = -1;
            Favorite.Key = "";
            Favorite.Encryption = WirelessEncryption.NONE;
            if (Data[0] == "infra") // infrastructure mode
            {
              Favorite.Mode = WirelessMode.INFRASTRUCTURE;
              Favorite.SSID = Data[1];
              if (Data[3] == "wpa")
                Favorite.Encryption = WirelessEncryption.WPA;
              else if (Data[3] == "wep")
                Favorite.Encryption = WirelessEncryption.WEP;
              Favorite.Key = Data[4];
              WirelessFavoriteArray.Add(Favorite);
            }
          }
        }
        else if (StringTools.StartsWithEx(Token, "default-wifi-channel=", out Value))
        {
          // A value outside 1 to 11, or one that does not parse, becomes 1.
          DefaultChannel = GenericTools.ParseInt(Value);
          if (DefaultChannel <= 0 || DefaultChannel > 11)
            DefaultChannel = 1;
        }
      }
      // The two checkboxes act as a pair, so exactly one starts checked.
      CBGoodImgQuality.Checked = GoodImgQuality;
      CBLowImgQuality.Checked = !GoodImgQuality;

      // The list box is filled from the sorted list so row indexes match AccountArray; the admin
      // password is captured here for the connection checks.
      for (int i = 0; i < AccountArray.Count; i++)
      {
        if (AccountArray[i].Login == Core.AdminLogin)
          AdminPassword = AccountArray[i].Password;
        LBAccounts.Items.Add(AccountArray[i].Login);
      }
      // Disables New when the account limit is reached, then lets the admin password decide
      // whether remote connection may stay on.
      UpdateAccountButtons();
      EnableConnectionElements();

      {
        // The generated ad-hoc entry named after the robot goes last; buttons keep it last and
        // Save skips it.
        WirelessFavorite o = new WirelessFavorite();
        o.Key = "";
        o.Encryption = WirelessEncryption.NONE;
        o.Mode = WirelessMode.ADHOC;
        o.SSID = UID;
        o.Channel = DefaultChannel;
        WirelessFavoriteArray.Add(o);
      }
      // BeginUpdate and EndUpdate keep the list box from redrawing once per added row.
      LBFavorites.BeginUpdate();
      for (int i = 0; i < WirelessFavoriteArray.Count; i++)
      {
        LBFavorites.Items.Add(WirelessFavoriteArray[i].SSID);
      }
      LBFavorites.EndUpdate();

      UpdateWirelessButtons();

      RobotConfigReceived = true;
    }

    /// <summary>
    /// Builds the same key=value string that SetConfig reads and sends it through
    /// Core.Instance.SetConfig, but only after a configuration has been received. With one account
    /// "admin:pw", remote off, name R1 and one WPA network the result starts
    /// "accounts=admin:pw&amp;direct-remote=0&amp;uid=R1&amp;remote-uid=R1&amp;remote-password=...&amp;port-forwarding=&amp;remote-image-format=QQVGA&amp;wireless-fav=infra:Home::wpa:key&amp;default-wifi-channel=1".
    /// </summary>
    public void Save() // called when wnd is being closed
    {
      if (!RobotConfigReceived)
        return;

      string s = "";
      
      #region accounts
      string s1 = "&accounts=";
      for (int i = 0; i < AccountArray.Count; i++)
        s1 += AccountArray[i].Login + ":" + AccountArray[i].Password + ";";
      // Drops the trailing ';' after the last account; with no accounts the value is left empty.
      if (s1.Length > 0 && s1.EndsWith(";"))
        s1 = s1.Substring(0, s1.Length - 1);
      s += s1;
      #endregion

      #region connection config
      string s2 = "";
      if (CBRemoteConnect.Checked)
        s2 += "&direct-remote=1";
      else
        s2 += "&direct-remote=0";
      s2 += "&uid=" + TBUID.Text; // we use the same name
      s2 += "&remote-uid=" + TBUID.Text; // we use the same name
      s2 += "&remote-password=" + TBRemotePassword.Text;
      // The key is always sent; its value stays empty unless forwarding is checked and the box
      // holds a port above 0.
      s2 += "&port-forwarding=";
      if (!string.IsNullOrEmpty(TBForwardPort.Text) && CBForwardPort.Checked)
      {
        int port = GenericTools.ParseInt(TBForwardPort.Text);
        if (port > 0)
          s2 += TBForwardPort.Text;
      }
      // Good quality is sent as QVGA and low quality as QQVGA, the value SetConfig tests for.
      if (CBGoodImgQuality.Checked)
        s2 += "&remote-image-format=QVGA";
      else
        s2 += "&remote-image-format=QQVGA";
      s += s2;
      #endregion

      #region wireless config
      string s3 = "&wireless-fav=";
      // Each infrastructure entry is written as five ':'-separated fields matching what SetConfig
      // accepts; with no encryption it becomes "infra:SSID:::". WEP keys are upper-cased before
      // sending.
      for (int i = 0; i<(WirelessFavoriteArray.Count-1); i++) // skip last default element
      {
        WirelessFavorite Fav = WirelessFavoriteArray[i];
        if (Fav.Mode == WirelessMode.INFRASTRUCTURE)
        {
          s3 += "infra:" + Fav.SSID + "::";
          if (Fav.Encryption == WirelessEncryption.WEP)
            s3 += "wep:" + Fav.Key.ToUpper();
          else if (Fav.Encryption == WirelessEncryption.WPA)
            s3 += "wpa:" + Fav.Key;
          else
            s3 += ":";
          s3 += ";";
        }
      }
      if (s3.Length > 0 && s3.EndsWith(";"))
        s3 = s3.Substring(0, s3.Length - 1);
      s3 += "&default-wifi-channel=" + DefaultChannel;
      s += s3;
      #endregion

      // Each section starts with '&', so the first character is removed to make the string begin
      // with "accounts=".
      if (s.Length > 0)
        s = s.Substring(1);

      Log.Instance.WriteLine("set robot config (" + s.Length + " chars)");
      Core.Instance.SetConfig(s);
    }

    // check all tab
    private bool AllTabCheck()
    {
      // Validates every tab, as done before closing.
      return AllTabCheck(null);
    }

    // check one tab or all tab
    private bool AllTabCheck(string TabName)
    {
      // A null or empty name selects every check; otherwise only the checks for that tab run. The
      // first failure shows its message, focuses the offending box and returns false.
      bool All = false;
      if (string.IsNullOrEmpty(TabName))
        All = true;

      if (All || TabName == "TabMySpykee")
      {
        // The name must be non-empty, pass CheckLocalUID and be no longer than Core.MaxUIDLength.
        if (TBUID.Text.Length <= 0
        || !StringTools.CheckLocalUID(TBUID.Text)
        || TBUID.Text.Length > Core.MaxUIDLength)
        {
          MessageBoxEx.Show("WndConfig.ErrorID.5", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
          TBUID.Focus();
          return false;
        }
      }
      // The password and port checks only apply while direct remote connection is allowed; with it
      // off any text in those boxes passes.
      if (CBRemoteConnect.Checked)
      {
        if (All || TabName == "TabMySpykee")
        {
          if (TBRemotePassword.Text.Length <= 0
          || !StringTools.CheckPassword(TBRemotePassword.Text)
          || TBRemotePassword.Text.Length > Core.MaxPasswordLength)
          {
            MessageBoxEx.Show("WndConfig.ErrorID.7", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
            TBRemotePassword.Focus();
            return false;
          }
        }
        if (All || TabName == "TabConnection")
        {
          if (CBForwardPort.Checked)
          {
            int port = GenericTools.ParseInt(TBForwardPort.Text);
            // Ports 1 to 65534 pass; a value that does not parse is treated as invalid only if
            // ParseInt returns 0 or less for it.
            if (port <= 0 || port >= 65535)
            {
              MessageBoxEx.Show("WndConfig.ErrorID.12", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
              TBForwardPort.Focus();
              return false;
            }
          }
        }
      }
      return true;
    }

    // called when user is trying to close the config window
    public bool Check()
    {
      // Without a received configuration there is nothing to validate or save, so closing is
      // allowed.
      if (RobotConfigReceived)
      {
        if (!AllTabCheck())
          return false;
        return true;
      }
      return true;
    }
    #endregion

    #region Firmware loading
    /// <summary>
    /// Refuses to flash while Core.LastPower lies in 0 to 19; a negative reading does not block.
    /// Otherwise the user picks a file, is warned, and the upload starts with the progress timer.
    /// </summary>
    void BtFirmware_Click(object sender, EventArgs e)
    {
      if (Core.LastPower < 20 && Core.LastPower >= 0)
      {
        Log.Instance.WriteLine("error: power is not high enough to flash the firmware now");

        MessageBoxEx.Show("WndConfig.ErrorID.11", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
        return;
      }

      OpenFileDialog FSOpenFile = new OpenFileDialog();
      FSOpenFile.RestoreDirectory = true;
      FSOpenFile.CheckFileExists = true;
      FSOpenFile.DefaultExt = "bin";
      FSOpenFile.Filter = "Firmware file (*.bin)|*.bin|All Files(*.*)|*.*";
      FSOpenFile.Title = "Open a firmware file";
      // Cancelling the dialog leaves everything unchanged.
      if (FSOpenFile.ShowDialog(this) != DialogResult.OK)
      return;

      Log.Instance.WriteLine("selected file: " + FSOpenFile.FileName);
      TBFirmware.Text = FSOpenFile.FileName;
      IsUploadingFirmware = true;
      MessageBoxEx.Show("WndConfig.WarningID.0", "Generic.Info", MessageBoxEx.MessageBoxExIcon.Information, "Generic.OK", DialogResult.OK);

      // The upload is started first, then the 120 ms timer polls its progress. The Tick handler is
      // removed before it is added, so a later click does not add a second one.
      Core.Instance.UploadFile(FSOpenFile.FileName, Core.FileID.FIRMWARE);
      Clock.Tick -= new EventHandler(Clock_Tick);
      Clock.Tick += new EventHandler(Clock_Tick);
      Clock.Interval = 120;
      Clock.Enabled = true;
      Clock.Start();
      PBUpload.Value = 0;
    }

    /// <summary>
    /// Copies the upload position into the progress bar every tick. A position of -1 ends the
    /// upload here: the bar is filled, the timer stopped, a message shown, and then the whole
    /// process exits. A position outside the bar's default 0 to 100 range would make the assignment
    /// throw.
    /// </summary>
    private void Clock_Tick(object sender, EventArgs e)
    {
      int Pos = Core.Instance.GetUploadPos();
      if (Pos == -1)
      {
        PBUpload.Value = 100;
        Clock.Enabled = false;
        Log.Instance.WriteLine("firmware loaded");
        MessageBoxEx.Show("WndConfig.WarningID.1", "Generic.Info", MessageBoxEx.MessageBoxExIcon.Information, "Generic.OK", DialogResult.OK);
        System.Environment.Exit(0);
      }
      else
      {
        PBUpload.Value = Pos;
      }
    }
    #endregion

    #region My Accounts
    /// <summary>
    /// The admin account cannot be deleted, so Delete is disabled while it is selected; a selection
    /// of -1 leaves the button as it was.
    /// </summary>
    private void LBAccounts_SelectedIndexChanged(object sender, EventArgs e)
    {
      int index = LBAccounts.SelectedIndex;
      if (index < 0 || index >= LBAccounts.Items.Count) return;

      if ((string)LBAccounts.Items[index] == Core.AdminLogin)
        BtAccountDelete.Enabled = false;
      else
        BtAccountDelete.Enabled = true;
    }

    /// <summary>
    /// Draws each account row, with the admin login in bold and white text on selected rows, black
    /// otherwise.
    /// </summary>
    private void LBAccounts_DrawItem(object sender, DrawItemEventArgs e)
    {
      ListBox LB = (ListBox)sender;

      e.DrawBackground();
      e.DrawFocusRectangle();

      if (e.Index >= 0)
      {
        if (LB.Items[e.Index] != null)
        {
          string Login = (string)LB.Items[e.Index];
          Font ItemFont;
          if (Login == Core.AdminLogin)
            ItemFont = new Font(LB.Font, System.Drawing.FontStyle.Bold);
          else
            ItemFont = LB.Font;
          Brush brush = System.Drawing.Brushes.White;
          if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
          {
            brush = System.Drawing.Brushes.Black;
          }
          e.Graphics.DrawString(Login, ItemFont, brush, e.Bounds, StringFormat.GenericDefault);
          // Only the bold font was created here, so only it is disposed; the list box's own font
          // stays in use.
          if (ItemFont != LB.Font)
            ItemFont.Dispose();
        }
      }
    }

    /// <summary>
    /// New is disabled once the row count reaches Core.MaxAccounts.
    /// </summary>
    private void UpdateAccountButtons()
    {
      if (LBAccounts.Items.Count >= Core.MaxAccounts)
        BtAccountNew.Enabled = false;
      else
        BtAccountNew.Enabled = true;
    }

    /// <summary>
    /// Adds the account from the dialog unless a row with the same login already exists; duplicates
    /// are only logged. The new row is appended to both lists so their indexes stay aligned.
    /// </summary>
    private void BtAccountNew_Click(object sender, EventArgs e)
    {
      WndAccountNew Wnd = new WndAccountNew();
      if (Wnd.ShowDialog(this) == DialogResult.OK)
      {
        bool AlreadyExist = false;
        for (int i = 0; i < LBAccounts.Items.Count; i++)
        {
          if (Wnd.Login == (string)LBAccounts.Items[i])
          {
            Log.Instance.WriteLine("account already exist");
            AlreadyExist = true;
            break;
          }
        }
        if (!AlreadyExist)
        {
          Account Account = new Account();
          Account.Login = Wnd.Login;
          Account.Password = Wnd.Password;
          AccountArray.Add(Account);

          LBAccounts.Items.Add(Account.Login);
        }
      }
      Wnd.Dispose();
      UpdateAccountButtons();
    }

    /// <summary>
    /// Removes the selected account from both lists at the same index; the admin account is kept
    /// even if the button was reached.
    /// </summary>
    private void BtAccountDelete_Click(object sender, EventArgs e)
    {
      int index = LBAccounts.SelectedIndex;
      if (index >= 0)
      {
        if (AccountArray[index].Login != Core.AdminLogin)
        {
          AccountArray.RemoveAt(index);
          LBAccounts.Items.RemoveAt(index);
        }
      }
      UpdateAccountButtons();
    }

    /// <summary>
    /// The admin account gets its own dialog, and a changed admin password updates AdminPassword
    /// and re-runs EnableConnectionElements, since the default password blocks remote connection.
    /// For other accounts only the password is edited; the login stays.
    /// </summary>
    private void BtAccountEdit_Click(object sender, EventArgs e)
    {
      int index = LBAccounts.SelectedIndex;
      if (index < 0)
        return;

      if (AccountArray[index].Login == Core.AdminLogin)
      {
        WndAccountAdminEdit Wnd = new WndAccountAdminEdit();
        Wnd.Password = AccountArray[index].Password;
        if (Wnd.ShowDialog(this) == DialogResult.OK)
        {
          AccountArray[index].Password = Wnd.Password;
          AdminPassword = Wnd.Password;
          EnableConnectionElements();
        }
        Wnd.Dispose();
      }
      else
      {
        WndAccountEdit Wnd = new WndAccountEdit();
        Wnd.Login = AccountArray[index].Login;
        Wnd.Password = AccountArray[index].Password;
        if (Wnd.ShowDialog(this) == DialogResult.OK)
        {
          AccountArray[index].Password = Wnd.Password;
        }
        Wnd.Dispose();
      }
    }
    #endregion

    #region Wireless favorites
    /// <summary>
    /// Icons drawn in the favorites rows for infrastructure, ad-hoc and encrypted entries.
    /// </summary>
    private Icon IconInfra, IconAdHoc, IconLock;
    /// <summary>
    /// Icons are loaded from the application's data folder before owner drawing is switched on,
    /// since LBFavorites_DrawItem uses them.
    /// </summary>
    private void WirelessFavoriteInit()
    {
      IconInfra = GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-infra.ico");
      IconAdHoc = GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-adhoc.ico");
      IconLock = GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-lock.ico");

      LBFavorites.DrawMode = DrawMode.OwnerDrawFixed;
      LBFavorites.DrawItem += new DrawItemEventHandler(LBFavorites_DrawItem);
      LBFavorites.ItemHeight = 24;
    }

    /// <summary>
    /// Draws a favorite row from WirelessFavoriteArray at the row's index: the 1-based position,
    /// the mode icon 20 pixels in, a lock with "WEP" or "WPA" when encrypted, and the SSID 100
    /// pixels in.
    /// </summary>
    private void LBFavorites_DrawItem(object sender, DrawItemEventArgs e)
    {
      ListBox LB = (ListBox)sender;

      e.DrawBackground();
      e.DrawFocusRectangle();

      if (e.Index >= 0)
      {
        WirelessFavorite Favorite = WirelessFavoriteArray[e.Index];
        int posx = 20;
        string No = "" + (e.Index+1);
        string SSID = Favorite.SSID;
        Font font = LB.Font;
        Brush brush = System.Drawing.Brushes.White;
        if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
        {
          brush = System.Drawing.Brushes.Black;
        }
        e.Graphics.DrawString(No, font, brush, new RectangleF(e.Bounds.Left, e.Bounds.Top+4, e.Bounds.Width, e.Bounds.Height), StringFormat.GenericDefault);
        RectangleF r1 = new RectangleF(e.Bounds.Left + 80 + posx, e.Bounds.Top + 4, e.Bounds.Width, e.Bounds.Height);
        e.Graphics.DrawString(SSID, font, brush, r1, StringFormat.GenericDefault);
        if (Favorite.Mode == WirelessMode.ADHOC)
          e.Graphics.DrawIcon(IconAdHoc, e.Bounds.Left + posx, e.Bounds.Top);
        else
          e.Graphics.DrawIcon(IconInfra, e.Bounds.Left + posx, e.Bounds.Top);
        if (Favorite.Encryption == WirelessEncryption.WEP)
        {
          e.Graphics.DrawIcon(IconLock, e.Bounds.Left+24+posx, e.Bounds.Top+4);
          RectangleF r = new RectangleF(e.Bounds.Left+38+posx, e.Bounds.Top+5, e.Bounds.Width, e.Bounds.Height);
          e.Graphics.DrawString("WEP", font, brush, r, StringFormat.GenericDefault);
        }
        else if (Favorite.Encryption == WirelessEncryption.WPA)
        {
          e.Graphics.DrawIcon(IconLock, e.Bounds.Left+24+posx, e.Bounds.Top+4);
          RectangleF r = new RectangleF(e.Bounds.Left+38+posx, e.Bounds.Top+5, e.Bounds.Width, e.Bounds.Height);
          e.Graphics.DrawString("WPA", font, brush, r, StringFormat.GenericDefault);
        }
      }
    }

    /// <summary>
    /// Row text for the list box; rows are owner-drawn from WirelessFavoriteArray, so this text is
    /// not what appears on screen.
    /// </summary>
    private string FavoriteToString(WirelessFavorite Obj)
    {
      string s;
      if (Obj.Mode == WirelessMode.ADHOC)
        s = "[adhoc] " + Obj.SSID + "/" + Obj.Channel;
      else
        s = "[infra] " + Obj.SSID + " (" + Obj.Encryption + ")";
      return s;
    }

    /// <summary>
    /// Inserts the new favorite just before the generated ad-hoc entry in both lists, keeping that
    /// entry last.
    /// </summary>
    private void BtWirelessNew_Click(object sender, EventArgs e)
    {
      WndWirelessNew Wnd = new WndWirelessNew();
      if (Wnd.ShowDialog(this) == DialogResult.OK)
      {
        WirelessFavorite Favorite = Wnd.Favorite;
        WirelessFavoriteArray.Insert(WirelessFavoriteArray.Count-1, Favorite);
        LBFavorites.Items.Insert(LBFavorites.Items.Count - 1, FavoriteToString(Favorite));
      }
      Wnd.Dispose();
      UpdateWirelessButtons();
    }

    /// <summary>
    /// Removes the selected favorite from both lists, except that the last remaining ad-hoc entry
    /// is kept and an error is shown instead.
    /// </summary>
    private void BtWirelessDelete_Click(object sender, EventArgs e)
    {
      int index = LBFavorites.SelectedIndex;
      if (index >= 0)
      {
        if (WirelessFavoriteArray[index].Mode == ControlRobotConfig.WirelessMode.ADHOC)
        {
          int adhoc_count = 0;
          for (int i = 0;i<WirelessFavoriteArray.Count; i++) //count adhoc
            if (WirelessFavoriteArray[i].Mode == ControlRobotConfig.WirelessMode.ADHOC)
              adhoc_count++;
          if (adhoc_count <= 1)
          {
            MessageBoxEx.Show("WndConfig.ErrorID.8", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
            return;
          }
        }
        WirelessFavoriteArray.RemoveAt(index);
        LBFavorites.Items.RemoveAt(index);
      }
      UpdateWirelessButtons();
    }

    /// <summary>
    /// The row count includes the generated ad-hoc entry, so New stays enabled until the list holds
    /// more than Core.MaxWirelessFavorite rows.
    /// </summary>
    private void UpdateWirelessButtons()
    {
      if (LBFavorites.Items.Count > Core.MaxWirelessFavorite)
        BtWirelessNew.Enabled = false;
      else
        BtWirelessNew.Enabled = true;
    }

    /// <summary>
    /// Only rows before the generated last entry can be edited; the dialog's result replaces the
    /// entry and its row and is logged through Dump.
    /// </summary>
    private void BtWirelessEdit_Click(object sender, EventArgs e)
    {
      int index = LBFavorites.SelectedIndex;
      if (index < 0)
        return;
      if (index < (LBFavorites.Items.Count - 1))
      {
        WndWirelessEdit Wnd = new WndWirelessEdit();
        Wnd.Favorite = WirelessFavoriteArray[index];
        if (Wnd.ShowDialog(this) == DialogResult.OK)
        {
          WirelessFavorite Favorite = Wnd.Favorite;
          WirelessFavoriteArray[index] = Favorite;
          LBFavorites.Items[index] = FavoriteToString(Favorite);
          Favorite.Dump();
        }
        Wnd.Dispose();
      }
    }

    /// <summary>
    /// Swaps the selected row with the one above in both lists and moves the selection with it.
    /// </summary>
    private void BtWirelessUp_Click(object sender, EventArgs e)
    {
      int index = LBFavorites.SelectedIndex;
      if (index <= 0)
        return;

      string Value = (string)LBFavorites.Items[index];
      LBFavorites.Items[index] = LBFavorites.Items[index-1];
      LBFavorites.Items[index-1] = Value;

      WirelessFavorite Favorite = WirelessFavoriteArray[index];
      WirelessFavoriteArray[index] = WirelessFavoriteArray[index - 1];
      WirelessFavoriteArray[index - 1] = Favorite;

      LBFavorites.SelectedIndex = index - 1;
    }

    /// <summary>
    /// Swaps the selected row with the one below in both lists and moves the selection with it.
    /// </summary>
    private void BtWirelessDown_Click(object sender, EventArgs e)
    {
      int index = LBFavorites.SelectedIndex;
      if (index >= (LBFavorites.Items.Count - 1))
        return;

      string Value = (string)LBFavorites.Items[index];
      LBFavorites.Items[index] = LBFavorites.Items[index + 1];
      LBFavorites.Items[index + 1] = Value;

      WirelessFavorite Favorite = WirelessFavoriteArray[index];
      WirelessFavoriteArray[index] = WirelessFavoriteArray[index + 1];
      WirelessFavoriteArray[index + 1] = Favorite;

      LBFavorites.SelectedIndex = index + 1;
    }

    /// <summary>
    /// Keeps the generated last entry fixed. With four rows, Up is enabled for rows 1 and 2 and
    /// Down for rows 0 and 1, so no row moves into or out of the last place; Edit and Delete are
    /// disabled for the last row, and Delete also with no selection.
    /// </summary>
    private void LBFavorites_SelectedIndexChanged(object sender, EventArgs e)
    {
      int index = LBFavorites.SelectedIndex;
      bool UpOk = false;
      bool DownOk = false;
      if ((index > 0) && (index <= (LBFavorites.Items.Count - 2)))
        UpOk = true;
      BtWirelessUp.Enabled = UpOk;
      if ((index >= 0) && (index < (LBFavorites.Items.Count - 2)))
        DownOk = true;
      BtWirelessDown.Enabled = DownOk;

      if (index == (LBFavorites.Items.Count-1))
        BtWirelessEdit.Enabled = false;
      else
        BtWirelessEdit.Enabled = true;

      if ((index >= 0) && (index < (LBFavorites.Items.Count-1)))
        BtWirelessDelete.Enabled = true;
      else
        BtWirelessDelete.Enabled = false;
    }
    #endregion

    #region Connection
    /// <summary>
    /// Remote connection is turned off while the admin password equals Core.AdminDefaultPassword;
    /// the port box needs both checkboxes, and the forwarding and quality options need remote
    /// connection.
    /// </summary>
    private void EnableConnectionElements()
    {
      if (AdminPassword == Core.AdminDefaultPassword)
        CBRemoteConnect.Checked = false;
      TBForwardPort.Enabled = CBForwardPort.Checked && CBRemoteConnect.Checked;
      CBForwardPort.Enabled = CBRemoteConnect.Checked;
      CBGoodImgQuality.Enabled = CBRemoteConnect.Checked;
      CBLowImgQuality.Enabled = CBRemoteConnect.Checked;
    }

    /// <summary>
    /// The current admin may not allow remote connection while the default admin password is set:
    /// the box is unchecked again and an error shown. Unchecking raises this handler once more,
    /// which then only refreshes the dependent controls.
    /// </summary>
    private void CBRemoteConnect_CheckedChanged(object sender, EventArgs e)
    {
      if (CBRemoteConnect.Checked == true && Login == Core.AdminLogin && AdminPassword == Core.AdminDefaultPassword)
      {
        CBRemoteConnect.Checked = false;
        MessageBoxEx.Show("WndConfig.ErrorID.13", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
      }
      EnableConnectionElements();
    }
    private void CBForwardPort_CheckedChanged(object sender, EventArgs e)
    {
      EnableConnectionElements();
    }
   
    /// <summary>
    /// The two quality boxes mirror each other; the change event only fires when the value differs,
    /// so the pair settles after one round.
    /// </summary>
    private void CBGoodImgQuality_CheckedChanged(object sender, EventArgs e)
    {
      CBLowImgQuality.Checked = !CBGoodImgQuality.Checked;
    }
    
    private void CBLowImgQuality_CheckedChanged(object sender, EventArgs e)
    {
      CBGoodImgQuality.Checked = !CBLowImgQuality.Checked;
    }

    /// <summary>
    /// Accepts the server certificate only when the platform reports no policy errors. It is
    /// installed on ServicePointManager, so it applies to every HTTPS request in the process.
    /// </summary>
    private static bool CertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors Errors)
    {
      return Errors == System.Net.Security.SslPolicyErrors.None;
    }

    /// <summary>
    /// Checks the name and remote password against Config.CheckCredentialsURL, whose "$UID" and
    /// "$PASSWORD" parts are replaced by the escaped values. A reply starting with "OK" is
    /// accepted, one starting with "BAD" is rejected, and anything else, an empty reply or a failed
    /// request counts as a connection error; each outcome shows its own message.
    /// </summary>
    private void BtVerify_Click(object sender, EventArgs e)
    {
      string Body = null;
      if (string.IsNullOrEmpty(Config.CheckCredentialsURL))
      {
        Log.Instance.WriteLine("empty Config.CheckCredentialsURL");
        return;
      }
      string URL = Config.CheckCredentialsURL;
      if (string.IsNullOrEmpty(TBUID.Text) || string.IsNullOrEmpty(TBRemotePassword.Text))
        return;
      URL = URL.Replace("$UID", Uri.EscapeDataString(TBUID.Text));
      // The URL is logged before the password is inserted, so the log holds the name but not the
      // password.
      string LoggedURL = URL;
      URL = URL.Replace("$PASSWORD", Uri.EscapeDataString(TBRemotePassword.Text));
      Log.Instance.WriteLine("checking credentials at url [" + LoggedURL + "]");

      bool ConnectionOK = true;
      try
      {
        ServicePointManager.Expect100Continue = false;
        System.Net.ServicePointManager.ServerCertificateValidationCallback =
          new System.Net.Security.RemoteCertificateValidationCallback(CertificateValidationCallback);
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URL);
        // Connection and read each time out after 2 seconds; a timeout lands in the catch and
        // counts as a connection error.
        req.Timeout = 2000; // 2 seconds timout on the connection
        req.ReadWriteTimeout = 2000;
        req.Method = "GET";

        HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
        StringBuilder sb = new StringBuilder();
        Stream stream = resp.GetResponseStream();
        byte[] buf = new byte[8192];
        string tmpString = null;
        Int32 count = 0;

        // Reads the body in 8 KB blocks until the stream ends, decoding each block as ASCII.
        while (true)
        {
          count = stream.Read(buf, 0, buf.Length);
          if (count <= 0)
            break;
          tmpString = Encoding.ASCII.GetString(buf, 0, count);
          sb.Append(tmpString);
        }
        Body = sb.ToString().Trim();
        resp.Close();
      }
      catch (Exception ex)
      {
        Log.Instance.WriteLine(ex.Message);
        ConnectionOK = false;
      }

      if (string.IsNullOrEmpty(Body))
      {
        ConnectionOK = false;
      }

      bool CheckOK = false;
      if (ConnectionOK)
      {
        if (Body.StartsWith("OK"))
          CheckOK = true;
        else if (Body.StartsWith("BAD"))
          CheckOK = false;
        else
        {
          Log.Instance.WriteLine("unexpected reply body: [" + Body + "]");
          ConnectionOK = false;
        }
      }
      Log.Instance.WriteLine("ConnectionOK = " + ConnectionOK.ToString().ToLower());
      Log.Instance.WriteLine("CheckOK = " + CheckOK.ToString().ToLower());
      if (CheckOK)
      {
        MessageBoxEx.Show("WndConfig.InfoID.0", "Generic.Info", MessageBoxEx.MessageBoxExIcon.Information, "Generic.OK", DialogResult.OK);
      }
      else
      {
        if (ConnectionOK)
          MessageBoxEx.Show("WndConfig.ErrorID.10", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
        else
          MessageBoxEx.Show("WndConfig.ErrorID.9", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
      }
    }
    #endregion
  }
}

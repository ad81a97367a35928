/*
 * Two modal dialogs produce a `ControlRobotConfig.WirelessFavorite` through their public
 * `Favorite` field. The caller reads it back when `ShowDialog` returns OK. `WndWirelessEdit`
 * copies an existing favorite into its controls on Load, validates the SSID and key on OK, and
 * writes the values back. `WndWirelessNew` registers itself as Core's wireless-network handler on
 * Load and asks Core for networks. It merges each reply string into a list sorted by signal power
 * and draws that list in an owner-drawn list box. On OK it turns the selected network plus a
 * validated key into an infrastructure favorite, and it detaches the handler when closing.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Global
{
	/// <summary>
	/// Edits an existing favorite. Load reads `Favorite`, so the caller must assign it before
	/// showing the dialog, and `BtOK_Click` is the only place that writes it back.
	/// </summary>
	public class WndWirelessEdit : System.Windows.Forms.Form
    {
        #region Members
        private System.ComponentModel.IContainer components = null;
        private Label LbSSID;
        private TextBox TBSSID;
        private Label LbKey;
        private TextBox TBKey;
        private Label LbEncryption;
        private ComboBox CBEncryption;
        private Button BtOK;
        private Button BtCancel;

        /// <summary>
        /// Input and output of the dialog. When the dialog returns OK, it holds the SSID, key and
        /// encryption that passed validation.
        /// </summary>
        public ControlRobotConfig.WirelessFavorite Favorite = new ControlRobotConfig.WirelessFavorite();
        #endregion

        #region Initialization

        public WndWirelessEdit()
        {
            InitializeComponent();
        }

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
            this.LbSSID = new Label();
            this.TBSSID = new TextBox();
            this.LbKey = new Label();
            this.TBKey = new TextBox();
            this.LbEncryption = new Label();
            this.CBEncryption = new ComboBox();
            this.BtOK = new Button();
            this.BtCancel = new Button();
            this.SuspendLayout();
            // 
            // LbSSID
            // 
            this.LbSSID.Location = new Point(12, 15);
            this.LbSSID.Name = "LbSSID";
            this.LbSSID.Size = new Size(57, 13);
            this.LbSSID.TabIndex = 11;
            this.LbSSID.Text = "SSID";
            // 
            // TBSSID
            // 
            this.TBSSID.Location = new Point(74, 12);
            this.TBSSID.Name = "TBSSID";
            this.TBSSID.Size = new Size(206, 20);
            this.TBSSID.TabIndex = 1;
            // 
            // LbKey
            // 
            this.LbKey.Location = new Point(12, 69);
            this.LbKey.Name = "LbKey";
            this.LbKey.Size = new Size(57, 13);
            this.LbKey.TabIndex = 15;
            this.LbKey.Text = "Key";
            // 
            // TBKey
            // 
            this.TBKey.Location = new Point(74, 65);
            this.TBKey.Name = "TBKey";
            this.TBKey.Size = new Size(206, 20);
            this.TBKey.TabIndex = 3;
            // 
            // LbEncryption
            // 
            this.LbEncryption.Location = new Point(12, 41);
            this.LbEncryption.Name = "LbEncryption";
            this.LbEncryption.Size = new Size(57, 13);
            this.LbEncryption.TabIndex = 19;
            this.LbEncryption.Text = "Encryption";
            // 
            // CBEncryption
            // 
            this.CBEncryption.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CBEncryption.FormattingEnabled = true;
            this.CBEncryption.Location = new Point(74, 38);
            this.CBEncryption.Name = "CBEncryption";
            this.CBEncryption.Size = new Size(53, 21);
            this.CBEncryption.TabIndex = 2;
            this.CBEncryption.SelectedIndexChanged += new EventHandler(this.CBEncryption_SelectedIndexChanged);
            // 
            // BtOK
            // 
            this.BtOK.Location = new Point(154, 93);
            this.BtOK.Name = "BtOK";
            this.BtOK.Size = new Size(60, 22);
            this.BtOK.TabIndex = 4;
            this.BtOK.Text = "OK";
            this.BtOK.UseVisualStyleBackColor = true;
            this.BtOK.Click += new EventHandler(this.BtOK_Click);
            // 
            // BtCancel
            // 
            this.BtCancel.DialogResult = DialogResult.Cancel;
            this.BtCancel.Location = new Point(220, 93);
            this.BtCancel.Name = "BtCancel";
            this.BtCancel.Size = new Size(60, 22);
            this.BtCancel.TabIndex = 5;
            this.BtCancel.Text = "Cancel";
            this.BtCancel.UseVisualStyleBackColor = true;
            // 
            // WndWirelessEdit
            // 
            this.AcceptButton = this.BtOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.BtCancel;
            this.ClientSize = new Size(292, 131);
            this.Controls.Add(this.BtCancel);
            this.Controls.Add(this.BtOK);
            this.Controls.Add(this.CBEncryption);
            this.Controls.Add(this.LbEncryption);
            this.Controls.Add(this.LbKey);
            this.Controls.Add(this.TBKey);
            this.Controls.Add(this.LbSSID);
            this.Controls.Add(this.TBSSID);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WndWirelessEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "WndWirelessEdit";
            this.Load += new EventHandler(this.WndWirelessEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event handlers

        void WndWirelessEdit_Load(object sender, EventArgs e)
        {
            Log.Instance.WriteLine("WndWirelessEdit_Load");

            // The item order is a contract: index 0 means no encryption, 1 WEP and 2 WPA. The
            // switch below, `CBEncryption_SelectedIndexChanged` and `BtOK_Click` all map indexes
            // this way, so adding or reordering items must change all three.
            CBEncryption.Items.Add("");
            CBEncryption.Items.Add("WEP");
            CBEncryption.Items.Add("WPA");

            // Localization
            Localization.Instance.UpdateControlText(this, "WndWirelessEdit.Title");
            Localization.Instance.UpdateControlText(LbSSID, "WndWirelessEdit.LbSSID");
            Localization.Instance.UpdateControlText(LbEncryption, "WndWirelessEdit.LbEncryption");
            Localization.Instance.UpdateControlText(LbKey, "WndWirelessEdit.LbKey");
            Localization.Instance.UpdateControlText(BtOK, "WndWirelessEdit.BtOK");
            Localization.Instance.UpdateControlText(BtCancel, "WndWirelessEdit.BtCancel");

            // Setup controls
            if (Favorite.Mode == ControlRobotConfig.WirelessMode.ADHOC)
            {
                CBEncryption.Enabled = false;
            }

            TBSSID.Text = Favorite.SSID;
            // Setting `SelectedIndex` raises `SelectedIndexChanged`, which sets `TBKey.Enabled` by
            // the same rule. If `Encryption` matches none of the cases, nothing is selected, the
            // index stays -1, and OK then saves the entry as unencrypted.
            switch (Favorite.Encryption)
            {
                case ControlRobotConfig.WirelessEncryption.NONE:
                    CBEncryption.SelectedIndex = 0;
                    TBKey.Enabled = false;
                    break;
                case ControlRobotConfig.WirelessEncryption.WEP:
                    CBEncryption.SelectedIndex = 1;
                    TBKey.Enabled = true;
                    break;
                case ControlRobotConfig.WirelessEncryption.WPA:
                    CBEncryption.SelectedIndex = 2;
                    TBKey.Enabled = true;
                    break;
            }
            // The key is copied even when `TBKey` is disabled, so a stored key stays visible,
            // greyed, for an unencrypted favorite.
            TBKey.Text = Favorite.Key;

        }

        /// <summary>
        /// Escape sets Cancel and closes the form, and the key is still passed on to the base
        /// handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
        {
            if (KeyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            return base.ProcessCmdKey(ref Msg, KeyData);
        }


        /// <summary>
        /// Enables key entry only for WEP or WPA. Index -1, which means no selection, leaves
        /// `TBKey` as it was.
        /// </summary>
        private void CBEncryption_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (CBEncryption.SelectedIndex)
            {
                case 0:  // none
                    TBKey.Enabled = false;
                    break;
                case 1:  // WEP
                case 2:  // WPA
                    TBKey.Enabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validation runs in order: SSID first, then the key for the chosen encryption. Any
        /// failure shows a localized error by key and returns, which leaves the dialog open with no
        /// `DialogResult`.
        /// </summary>
        private void BtOK_Click(object sender, EventArgs e)
        {

            // The SSID must be non-empty, pass `StringTools.CheckSSID`, and be no longer than
            // `Core.MaxSSIDLength`. The empty test comes first, so an empty box never reaches
            // `CheckSSID`.
            if ((TBSSID.Text.Length <= 0) || (!StringTools.CheckSSID(TBSSID.Text)) || (TBSSID.Text.Length > Core.MaxSSIDLength))
            {
                MessageBoxEx.Show(
                    "WndWirelessEdit.ErrorID.0",		// Invalid SSID
                    "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                    "Generic.OK", DialogResult.OK		// OK
                    );
                return;
            }
            Favorite.SSID = TBSSID.Text;

            // Checking Key
            if (CBEncryption.SelectedIndex == 1)
            {	    // WEP
                if ((TBKey.Text.Length <= 0) || (!StringTools.CheckWEPKey(TBKey.Text)))
                {
                    MessageBoxEx.Show(
                        "WndWirelessEdit.ErrorID.1",		// Invalid WEP Key
                        "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                        "Generic.OK", DialogResult.OK		// OK
                        );
                    return;
                }
                Favorite.Key = TBKey.Text;
                Favorite.Encryption = ControlRobotConfig.WirelessEncryption.WEP;
            }
            else if (CBEncryption.SelectedIndex == 2)
            {	// WPA
                // WPA keys are checked against the listed character set with 8 and 63 passed as
                // the bounds, the standard WPA passphrase length range.
                if ((TBKey.Text.Length <= 0) || (!StringTools.CheckStringRange(TBKey.Text, "a-zA-Z0-9#\"'`{}()[]<>|_@~\\^=+\\-*/$%.,?!", 8, 63)))
                {
                    MessageBoxEx.Show(
                        "WndWirelessEdit.ErrorID.2",		// Invalid WPA Key
                        "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                        "Generic.OK", DialogResult.OK		// OK
                        );
                    return;
                }
                Favorite.Key = TBKey.Text;
                Favorite.Encryption = ControlRobotConfig.WirelessEncryption.WPA;
            }
            else {
                // Index 0, or no selection at all, stores the favorite as unencrypted and discards
                // any typed key.
                Favorite.Key = "";
                Favorite.Encryption = ControlRobotConfig.WirelessEncryption.NONE;
            }

            // Setting `DialogResult` before `Close` is what makes `ShowDialog` return OK to the
            // caller.
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }


    /// <summary>
    /// Builds a new infrastructure favorite from the networks Core reports. The list of seen
    /// networks fills in as Core replies arrive, and it can grow while the dialog is open.
    /// </summary>
    public class WndWirelessNew : System.Windows.Forms.Form
    {
        #region Members
        private System.ComponentModel.IContainer components = null;
        private Button BtOK;
        private Button BtCancel;
        private Label LbKey;
        private TextBox TBKey;
        private ListBox LBSeenNetwork;

        /// <summary>
        /// Six signal-strength icons, from weakest at index 0 to strongest at index 5. Null entries
        /// are skipped both when drawing and when disposing.
        /// </summary>
        private List<Icon> WirelessLevelIcons = new List<Icon>();

        /// <summary>
        /// One seen network, merged from Core replies by SSID and encryption. `Encryption` is
        /// lower-cased; only "wep" and "wpa" get a lock and label, and any other value is drawn and
        /// saved as open.
        /// </summary>
        private class WirelessDiscovered
        {
            public string SSID;
            public int Power;
            public string Encryption;
        }
        private Icon IconLock;

        /// <summary>
        /// Kept in the same order as the list box items, because `OnCoreEvent` rebuilds the items
        /// from this list after every sort. `DrawItem` and `BtOK_Click` both index this list with
        /// list box indexes.
        /// </summary>
        private List<WirelessDiscovered> WirelessDiscoveredArray = new List<WirelessDiscovered>();

        /// <summary>
        /// Output only: on OK its mode is infrastructure and its SSID comes from the selected
        /// network.
        /// </summary>
        public ControlRobotConfig.WirelessFavorite Favorite = new ControlRobotConfig.WirelessFavorite();
        #endregion

        #region Initialization

        public WndWirelessNew()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The icons are created in Load rather than by the designer, so they are disposed here
            // explicitly.
            if (disposing)
            {
                // the icons loaded in WndWirelessNew_Load
                foreach (Icon LevelIcon in WirelessLevelIcons)
                    if (LevelIcon != null) LevelIcon.Dispose();
                if (IconLock != null) IconLock.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.BtOK = new Button();
            this.BtCancel = new Button();
            this.LbKey = new Label();
            this.TBKey = new TextBox();
            this.LBSeenNetwork = new ListBox();
            this.SuspendLayout();
            // 
            // BtOK
            // 
            this.BtOK.Location = new Point(162, 168);
            this.BtOK.Name = "BtOK";
            this.BtOK.Size = new Size(60, 22);
            this.BtOK.TabIndex = 3;
            this.BtOK.Text = "OK";
            this.BtOK.UseVisualStyleBackColor = true;
            this.BtOK.Click += new EventHandler(this.BtOK_Click);
            // 
            // BtCancel
            // 
            this.BtCancel.DialogResult = DialogResult.Cancel;
            this.BtCancel.Location = new Point(228, 168);
            this.BtCancel.Name = "BtCancel";
            this.BtCancel.Size = new Size(60, 22);
            this.BtCancel.TabIndex = 4;
            this.BtCancel.Text = "Cancel";
            this.BtCancel.UseVisualStyleBackColor = true;
            // 
            // LbKey
            // 
            this.LbKey.Location = new Point(12, 142);
            this.LbKey.Name = "LbKey";
            this.LbKey.Size = new Size(35, 13);
            this.LbKey.TabIndex = 11;
            this.LbKey.Text = "Key";
            // 
            // TBKey
            // 
            this.TBKey.Location = new Point(53, 139);
            this.TBKey.Name = "TBKey";
            this.TBKey.Size = new Size(235, 20);
            this.TBKey.TabIndex = 2;
            // 
            // LBSeenNetwork
            // 
            this.LBSeenNetwork.DrawMode = DrawMode.OwnerDrawFixed;
            this.LBSeenNetwork.FormattingEnabled = true;
            this.LBSeenNetwork.ItemHeight = 24;
            this.LBSeenNetwork.Location = new Point(12, 11);
            this.LBSeenNetwork.Name = "LBSeenNetwork";
            this.LBSeenNetwork.Size = new Size(276, 124);
            this.LBSeenNetwork.TabIndex = 1;
            // 
            // WndWirelessNew
            // 
            this.AcceptButton = this.BtOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.BtCancel;
            this.ClientSize = new Size(300, 201);
            this.Controls.Add(this.LBSeenNetwork);
            this.Controls.Add(this.LbKey);
            this.Controls.Add(this.TBKey);
            this.Controls.Add(this.BtCancel);
            this.Controls.Add(this.BtOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WndWirelessNew";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "WndWirelessNew";
            this.Load += new EventHandler(this.WndWirelessNew_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event handlers

        void WndWirelessNew_Load(object sender, EventArgs e)
        {
            Log.Instance.WriteLine("WndWirelessNew_Load");
            // Subscribed here so that `OnClosing` detaches the Core handler, whichever way the
            // dialog closes.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);

            // Localization
            Localization.Instance.UpdateControlText(this, "WndWirelessNew.Title");
            Localization.Instance.UpdateControlText(LbKey, "WndWirelessNew.LbKey");

            Localization.Instance.UpdateControlText(BtOK, "WndWirelessNew.BtOK");
            Localization.Instance.UpdateControlText(BtCancel, "WndWirelessNew.BtCancel");

            // Icons
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-000.ico"));
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-020.ico"));
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-040.ico"));
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-060.ico"));
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-080.ico"));
            WirelessLevelIcons.Add(GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-level-100.ico"));

            IconLock = GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\wireless-lock.ico");

            LBSeenNetwork.DrawMode = DrawMode.OwnerDrawFixed;
            LBSeenNetwork.DrawItem += new DrawItemEventHandler(LBSeenNetwork_DrawItem);
            LBSeenNetwork.ItemHeight = 24;

            // The handler is installed before the request so that a reply cannot arrive with no
            // one listening. Assigning it replaces any handler set earlier.
            Core.Instance.WirelessNetworksEventHandler = new Core.CoreEventHandler(OnCoreEvent);
            Core.Instance.GetWirelessNetworks();
        }

        protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
        {
            if (KeyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            return base.ProcessCmdKey(ref Msg, KeyData);
        }

        /// <summary>
        /// Clears Core's handler so that no replies arrive after the form is gone.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Core.Instance.WirelessNetworksEventHandler = null;
        }

        /// <summary>
        /// Draws each item as a signal icon at the left edge, a lock icon at +30, an encryption
        /// label at +44 and the SSID at +80, all within a row 24 pixels high.
        /// </summary>
        private void LBSeenNetwork_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox LB = (ListBox)sender;

            e.DrawBackground();
            e.DrawFocusRectangle();

            // The list box can request an index outside the list, for example -1 when it is empty,
            // so only the background and focus are drawn in that case.
            if ((e.Index >= 0) && (e.Index < WirelessDiscoveredArray.Count))
            {
                try
                {
                    WirelessDiscovered W = WirelessDiscoveredArray[e.Index];

                    string str = W.SSID;
                    Font font = LB.Font;
                    Brush brush = Brushes.White;
                    float fontHeight = LB.Font.Height;
                    RectangleF rectF1 = new RectangleF(e.Bounds.Left + 80, e.Bounds.Top + 4, e.Bounds.Width, e.Bounds.Height);
                    RectangleF rectF2 = new RectangleF(e.Bounds.Left + 44, e.Bounds.Top + 5, e.Bounds.Width, e.Bounds.Height);

                    // White text is used on the selection highlight and black text everywhere
                    // else.
                    if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
                    {
                        brush = Brushes.Black;
                    }

                    e.Graphics.DrawString(str, font, brush, rectF1, StringFormat.GenericDefault);

                    // Integer scaling of power onto icon indexes, clamped to 0..5. For example,
                    // with a power range of 100, a reading 50 above the minimum gives 50*6/100 =
                    // 3. A reading at the maximum gives 6, which is clamped to 5.
                    int WirelessIconId = (W.Power - Core.MinWirelessPower) * WirelessLevelIcons.Count / (Core.MaxWirelessPower - Core.MinWirelessPower);
                    if (WirelessIconId < 0) WirelessIconId = 0;
                    if (WirelessIconId >= WirelessLevelIcons.Count) WirelessIconId = WirelessLevelIcons.Count - 1;

                    if (WirelessLevelIcons[WirelessIconId] != null)
                    {
                        e.Graphics.DrawIcon(WirelessLevelIcons[WirelessIconId], e.Bounds.Left, e.Bounds.Top);
                    }
                    if (W.Encryption == "wep")
                    {
                        e.Graphics.DrawIcon(IconLock, e.Bounds.Left + 30, e.Bounds.Top + 4);
                        e.Graphics.DrawString("WEP", font, brush, rectF2, StringFormat.GenericDefault);
                    }
                    else if (W.Encryption == "wpa")
                    {
                        e.Graphics.DrawIcon(IconLock, e.Bounds.Left + 30, e.Bounds.Top + 4);
                        e.Graphics.DrawString("WPA", font, brush, rectF2, StringFormat.GenericDefault);
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.Write(ex);
                    // The exception is logged, then rethrown to the list box's caller.
                    throw (ex);
                }
            }
        }
        #endregion

        #region Core Events

        /// <summary>
        /// Core may call this from another thread, so the call is re-run synchronously on the UI
        /// thread through `Invoke`. Failures of `Invoke` itself are logged and dropped.
        /// </summary>
        private void OnCoreEvent(Core.CoreEvent e)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    Core.CoreEventHandler d = new Core.CoreEventHandler(OnCoreEvent);
                    this.Invoke(d, new object[] { e });
                }
                catch (Exception ex)
                {
                    Log.Instance.Write(ex);
                }
                return;
            }

            if (e.Msg == null)
            {
                return;
            }

            // The reply is made of ';'-separated entries of the form SSID:encryption:power. For
            // example, "Home:WPA:70;Cafe::40" yields Home/wpa/70 and Cafe/""/40. Entries without
            // exactly three parts are ignored, including an empty trailing entry or an SSID that
            // contains ':'.
            string[] Tokens = e.Msg.Split(';');

            foreach (string Token in Tokens)
            {
                string[] Item = Token.Split(':');
                if (Item.Length == 3)
                {
                    string SSID = Item[0];

                    string Encryption = Item[1].ToLower();

                    int Power = 0;
                    int.TryParse(Item[2], out Power);
                    int i;
                    // A known network is matched on both SSID and encryption, and only its
                    // strongest power is kept. A later "Home:WPA:55" leaves 70, while
                    // "Home:WEP:55" becomes a separate row.
                    for (i = 0; i < WirelessDiscoveredArray.Count; i++)
                    {
                        if ((WirelessDiscoveredArray[i].SSID == SSID) && (WirelessDiscoveredArray[i].Encryption == Encryption))
                        {
                            if (WirelessDiscoveredArray[i].Power < Power)
                            {
                                WirelessDiscoveredArray[i].Power = Power;
                            }
                            break;
                        }
                    }

                    // The loop ran to the end without a match, so this entry is new. A non-numeric
                    // power counts as 0, as on a known one.
                    if (i >= WirelessDiscoveredArray.Count)
                    {
                        WirelessDiscovered W = new WirelessDiscovered();
                        W.SSID = Item[0];
                        W.Encryption = Item[1].ToLower();
                        W.Power = Power;
                        WirelessDiscoveredArray.Add(W);
                    }
                }
            }
            try
            {
                // Sorts strongest first by subtracting powers. The sort is not stable, so networks
                // of equal power may swap places between replies.
                WirelessDiscoveredArray.Sort(
                    delegate(WirelessDiscovered W1, WirelessDiscovered W2)
                    {
                        return W2.Power - W1.Power;
                    }
                );
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("ERROR: " + ex.Message);
            }

            LBSeenNetwork.BeginUpdate();
            {
                // Clearing the items also clears the selection, so each Core reply drops whatever
                // row the user had picked.
                LBSeenNetwork.Items.Clear();
                for (int i = 0; i < WirelessDiscoveredArray.Count; i++)
                {
                    LBSeenNetwork.Items.Add(WirelessDiscoveredArray[i].SSID);
                }
                LBSeenNetwork.EndUpdate();
            }
        }
        #endregion

        #region Events

        private void RBUseSeenNetwork_CheckedChanged(object sender, EventArgs e)
        {
            TBKey.Enabled = true;
            LBSeenNetwork.BackColor = Color.White;
            LBSeenNetwork.Enabled = true;
        }

        /// <summary>
        /// A row must be selected. Its index points into `WirelessDiscoveredArray` because the
        /// items were built from that list in the same order.
        /// </summary>
        private void BtOK_Click(object sender, EventArgs e)
        {
            if (LBSeenNetwork.SelectedIndex < 0)
            {
                MessageBoxEx.Show(
                    "WndWirelessNew.ErrorID.0",		// Invalid selection
                    "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                    "Generic.OK", DialogResult.OK		// OK
                    );
                return;
            }
            int i = LBSeenNetwork.SelectedIndex;
            WirelessDiscovered S = WirelessDiscoveredArray[i];
            Favorite.Mode = ControlRobotConfig.WirelessMode.INFRASTRUCTURE;
            Favorite.SSID = S.SSID;

            string Encryption = S.Encryption;
            // The key starts empty, so an open network saves no key even if the user typed one.
            Favorite.Key = "";

            if (Encryption == "wep")
            {
                if ((TBKey.Text.Length <= 0) || (!StringTools.CheckWEPKey(TBKey.Text)))
                {
                    MessageBoxEx.Show(
                        "WndWirelessNew.ErrorID.1",		// Invalid WEP Key
                        "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                        "Generic.OK", DialogResult.OK		// OK
                        );
                    return;
                }
                Favorite.Key = TBKey.Text;
                Favorite.Encryption = ControlRobotConfig.WirelessEncryption.WEP;
            }
            // The encryption strings are distinct, so at most one of the WEP and WPA branches
            // runs.
            if (Encryption == "wpa")
            {
                if ((TBKey.Text.Length <= 0) || (!StringTools.CheckStringRange(TBKey.Text, "a-zA-Z0-9#\"'`{}()[]<>|_@~\\^=+\\-*/$%.,?!", 8, 63)))
                {
                    MessageBoxEx.Show(
                        "WndWirelessNew.ErrorID.2",		// Invalid WPA Key
                        "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error,
                        "Generic.OK", DialogResult.OK		// OK
                        );
                    return;
                }
                Favorite.Key = TBKey.Text;
                Favorite.Encryption = ControlRobotConfig.WirelessEncryption.WPA;
            }
            Favorite.Channel = -1;

            // Setting `DialogResult` before `Close` is what makes `ShowDialog` return OK to the
            // caller.
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}

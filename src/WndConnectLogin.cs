/*
 * Two small dialogs used before connecting to a robot. WndConnect lets the user pick a robot found
 * on the local network or type a remote name, and leaves the choice in its public UID, IP,
 * ForwardPort and IsLocal fields. On load it checks the network interfaces, starts discovery
 * through Core and polls the results every 500 ms on a timer to rebuild the list; closing stops
 * the timer and the discovery. WndLogin collects a login and password into public fields. Both
 * dialogs fill autocomplete from History and save accepted entries back to it.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Net.Sockets;

namespace Global
{
	public class WndConnect : Form
	{

#region WndConnect entry

		private ListBox LBDiscovered;
		private Button BtConnect;
		private GroupBox GBLocal;
		private System.ComponentModel.IContainer components;
		private Timer RefreshTimer;
		private GroupBox GBRemote;
		public string UID;
		public string IP;
		public int ForwardPort;
		/// <summary>
		/// Starts true and is set false only by the remote branch of BtConnect_Click.
		/// </summary>
		public bool IsLocal = true;
		private TextBox TBRemoteName;
		private RadioButton RBRemote;
		private RadioButton RBLocal;
		/// <summary>
		/// Holds THostInfo boxed values in the same order as LBDiscovered items; both are cleared
		/// and refilled together on each tick, and SelectLocalRobot matches them by display text.
		/// </summary>
		private ArrayList HostsParameters = new ArrayList();
		private AutoCompleteStringCollection RemoteUIDHistory = new AutoCompleteStringCollection();

		public WndConnect()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.LBDiscovered = new System.Windows.Forms.ListBox();
			this.BtConnect = new System.Windows.Forms.Button();
			this.GBLocal = new System.Windows.Forms.GroupBox();
			this.RBLocal = new System.Windows.Forms.RadioButton();
			this.GBRemote = new System.Windows.Forms.GroupBox();
			this.RBRemote = new System.Windows.Forms.RadioButton();
			this.TBRemoteName = new System.Windows.Forms.TextBox();
			this.GBLocal.SuspendLayout();
			this.GBRemote.SuspendLayout();
			this.SuspendLayout();
			//
			// LBDiscovered
			//
			this.LBDiscovered.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.LBDiscovered.Location = new System.Drawing.Point(6, 19);
			this.LBDiscovered.Name = "LBDiscovered";
			this.LBDiscovered.Size = new System.Drawing.Size(251, 82);
			this.LBDiscovered.TabIndex = 2;
			//
			// BtConnect
			//
			this.BtConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtConnect.Location = new System.Drawing.Point(205, 184);
			this.BtConnect.Name = "BtConnect";
			this.BtConnect.Size = new System.Drawing.Size(64, 22);
			this.BtConnect.TabIndex = 1;
			this.BtConnect.Text = "Connect";
			this.BtConnect.UseVisualStyleBackColor = true;
			this.BtConnect.Click += new System.EventHandler(this.BtConnect_Click);
			//
			// GBLocal
			//
			this.GBLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.GBLocal.Controls.Add(this.RBLocal);
			this.GBLocal.Controls.Add(this.LBDiscovered);
			this.GBLocal.Location = new System.Drawing.Point(12, 11);
			this.GBLocal.Name = "GBLocal";
			this.GBLocal.Size = new System.Drawing.Size(263, 112);
			this.GBLocal.TabIndex = 0;
			this.GBLocal.TabStop = false;
			//
			// RBLocal
			//
			this.RBLocal.AutoSize = true;
			this.RBLocal.Location = new System.Drawing.Point(11, -2);
			this.RBLocal.Name = "RBLocal";
			this.RBLocal.Size = new System.Drawing.Size(90, 17);
			this.RBLocal.TabIndex = 1;
			this.RBLocal.TabStop = true;
			this.RBLocal.Text = "Local Spykee";
			this.RBLocal.UseVisualStyleBackColor = true;
			//
			// GBRemote
			//
			this.GBRemote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.GBRemote.Controls.Add(this.RBRemote);
			this.GBRemote.Controls.Add(this.TBRemoteName);
			this.GBRemote.Location = new System.Drawing.Point(12, 129);
			this.GBRemote.Name = "GBRemote";
			this.GBRemote.Size = new System.Drawing.Size(263, 49);
			this.GBRemote.TabIndex = 3;
			this.GBRemote.TabStop = false;
			//
			// RBRemote
			//
			this.RBRemote.AutoSize = true;
			this.RBRemote.Location = new System.Drawing.Point(10, -2);
			this.RBRemote.Name = "RBRemote";
			this.RBRemote.Size = new System.Drawing.Size(101, 17);
			this.RBRemote.TabIndex = 3;
			this.RBRemote.TabStop = true;
			this.RBRemote.Text = "Remote Spykee";
			this.RBRemote.UseVisualStyleBackColor = true;
			//
			// TBRemoteName
			//
			this.TBRemoteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.TBRemoteName.Location = new System.Drawing.Point(6, 19);
			this.TBRemoteName.Name = "TBRemoteName";
			this.TBRemoteName.Size = new System.Drawing.Size(251, 20);
			this.TBRemoteName.TabIndex = 4;
			//
			// WndConnect
			//
			this.AcceptButton = this.BtConnect;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 215);
			this.Controls.Add(this.GBRemote);
			this.Controls.Add(this.BtConnect);
			this.Controls.Add(this.GBLocal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndConnect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndConnect";
			this.Load += new System.EventHandler(this.WndConnect_Load);
			this.GBLocal.ResumeLayout(false);
			this.GBLocal.PerformLayout();
			this.GBRemote.ResumeLayout(false);
			this.GBRemote.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The order matters: local mode is selected before anything else, and the timer is created
		/// here, so OnClosed relies on Load having run. CheckNetwork's result is ignored, so a bad
		/// network only shows a message and the dialog still opens.
		/// </summary>
		private void WndConnect_Load(object sender, EventArgs e)
		{
			Log.Instance.WriteLine("WndConnect_Load");

			// events handlers
			this.Closed += new EventHandler(this.OnClosed);
			LBDiscovered.DoubleClick += new EventHandler(LBDiscovered_DoubleClick);
			RBLocal.Click += new EventHandler(RBLocal_Click);
			RBRemote.Click += new EventHandler(RBRemote_Click);
		
			// initial values
			RBLocal_Click(null, EventArgs.Empty);

			// localization
			Localization.Instance.UpdateControlText(this, "WndConnect.Title");
			Localization.Instance.UpdateControlText(BtConnect, "WndConnect.BtConnect");
			Localization.Instance.UpdateControlText(RBLocal, "WndConnect.RBLocal");
			Localization.Instance.UpdateControlText(RBRemote, "WndConnect.RBRemote");

			// check network
			CheckNetwork();

			// UID history
			TBRemoteName.AutoCompleteCustomSource = RemoteUIDHistory;
			TBRemoteName.AutoCompleteSource = AutoCompleteSource.CustomSource;
			TBRemoteName.AutoCompleteMode = AutoCompleteMode.Suggest;
			History.Instance.UpdateAutoComplete(RemoteUIDHistory, "WndConnect.RemoteName");

			// lookup servers
			Core.Instance.Discover_Start();

			// setup timer to check discovered robots
			RefreshTimer = new Timer();
			RefreshTimer.Interval = 500;
			RefreshTimer.Tick += new EventHandler(this.OnTick);
			RefreshTimer.Start();
		}

		private bool IsValidInterface(NetHelpers.InterfaceInfo Interface)
		{
			if(Interface.Active == false) {
				return false;
			}
			if(string.IsNullOrEmpty(Interface.Network) || Interface.Network == "0.0.0.0") {
				return false;
			}
			if(string.IsNullOrEmpty(Interface.Netmask) || Interface.Netmask == "0.0.0.0") {
				return false;
			}
			if(string.IsNullOrEmpty(Interface.IPAddress) || Interface.IPAddress == "0.0.0.0") {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Logs every interface, then counts the usable ones and warns if there are none. It then
		/// compares each pair of usable interfaces and stops at the first pair that NetHelpers
		/// reports as sharing a network, showing a second message.
		/// </summary>
		private bool CheckNetwork()
		{
			List<NetHelpers.InterfaceInfo> Interfaces = NetHelpers.GetInterfaces();
			int i, j, nbusable;
			for(i=0; i<Interfaces.Count; i++) {
				Log.Instance.WriteLine("interface(" + i + ")");
				Log.Instance.WriteLine("  name = " + Interfaces[i].Name);
				Log.Instance.WriteLine("  active = " + Interfaces[i].Active.ToString().ToLower());
				Log.Instance.WriteLine("  type = " + Interfaces[i].Type);
				Log.Instance.WriteLine("  physical addr = " + Interfaces[i].PhysicalAddress);
				Log.Instance.WriteLine("  ip addr = " + Interfaces[i].IPAddress);
				Log.Instance.WriteLine("  netmask = " + Interfaces[i].Netmask);
				Log.Instance.WriteLine("  network = " + Interfaces[i].Network);
			}
			Log.Instance.WriteLine("check usable interface");
			nbusable = 0;
			for(i=0; i<Interfaces.Count; i++) {
				if(IsValidInterface(Interfaces[i])) {
					Log.Instance.WriteLine("  interface '" + Interfaces[i].Name + "' is active and configured");
					nbusable++;
				}
			}
			if(nbusable <= 0) {
				MessageBoxEx.Show("WndConnect.ErrorID.2", "Generic.Info", MessageBoxEx.MessageBoxExIcon.Info, "Generic.OK", DialogResult.OK);
				return false;
			}
			for(i=0; i<Interfaces.Count; i++) {
				if(IsValidInterface(Interfaces[i])) {
					// Starting j at i+1 checks each pair only once and never compares an interface
					// with itself.
					for(j=(i+1); j<Interfaces.Count; j++) {
						if(IsValidInterface(Interfaces[j])) {
							if(!NetHelpers.CheckSeparateNetwork(Interfaces[i].Network, Interfaces[i].Netmask,Interfaces[j].Network, Interfaces[j].Netmask)) {
								Log.Instance.WriteLine("interfaces " + i + " and " + j + " have same network");
								MessageBoxEx.Show("WndConnect.ErrorID.3", "Generic.Info", MessageBoxEx.MessageBoxExIcon.Info, "Generic.OK", DialogResult.OK);
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The two radio buttons sit in different group boxes, so WinForms does not make them
		/// exclusive; both handlers set the pair and switch which input is enabled.
		/// </summary>
		private void RBRemote_Click(object sender, EventArgs e)
		{
			RBLocal.Checked = false;
			RBRemote.Checked = true;
			TBRemoteName.Enabled = true;
			LBDiscovered.Enabled = false;
		}

		private void RBLocal_Click(object sender, EventArgs e)
		{
			RBLocal.Checked = true;
			RBRemote.Checked = false;
			TBRemoteName.Enabled = false;
			LBDiscovered.Enabled = true;
		}

		// close by ESC 
		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			// Escape marks the dialog as cancelled before closing; the key is still passed on to
			// the base class.
			if(KeyData == Keys.Escape) {
				DialogResult = DialogResult.Cancel;
				Close();
			}
			return base.ProcessCmdKey(ref Msg, KeyData);
		}

		/// <summary>
		/// Stops polling and ends discovery so that no tick runs after the form is gone.
		/// </summary>
		private void OnClosed(object sender, EventArgs e)
		{
		
			Log.Instance.WriteLine("OnClosed()");
			RefreshTimer.Stop();
			RefreshTimer.Enabled = false;
			Core.Instance.Discover_Stop();
		}

		/// <summary>
		/// In OnTick, ConnectedUser is always stored empty; the connected user appears only inside
		/// GUIString.
		/// </summary>
		public struct THostInfo
		{
			public string UID;
			public string IP;
			public string ConnectedUser;
			public string GUIString;
			public int Updated;
		}
		private void OnTick(object sender, EventArgs e)
		{
			int i;
			int j;
			int k;
			string OldSelected = "";

			// save selected robot
			k = LBDiscovered.SelectedIndex;
			if(k >= 0) {
				OldSelected = (string)LBDiscovered.Items[k];
			}

			// update the list
			LBDiscovered.Items.Clear();
			HostsParameters.Clear();
			string Result = Core.Instance.Discover_GetResult();
			if((Result != null) && (Result != "") && (Result.Length > 0)) {
				string[] HostResults = Result.Split('|');
				string[] Parameters;
				string Param;
				string ParamName;
				string ParamValue;
				string UID;
				string IP;
				string ConnectedUser;
				THostInfo V;
				int Index;
				LBDiscovered.BeginUpdate();
				for(i=0; i<HostResults.Length; i++) {
					Param = HostResults[i];
					Parameters = Param.Split(',');
					UID = null;
					IP = null;
					ConnectedUser = null;
					for(j=0; j<Parameters.Length; j++) {
						Param = Parameters[j];
						// The split is made at the first '=', so a value may itself contain '='; a
						// pair without '=' is ignored.
						k = Param.IndexOf("=");
						if(k >= 0) {
							ParamName = Param.Substring(0,k);
							ParamValue = Param.Substring(k+1);
							switch(ParamName) {
								case "uid":
									UID = ParamValue;
									break;
								case "ip":
									IP = ParamValue;
									break;
								case "connected-user":
									ConnectedUser = ParamValue;
									break;
								default:
									Log.Instance.WriteLine("unhandled discover parameter: [" + ParamName + "]=[" + ParamValue + "]");
									break;
							}
						}
					}
					// A host without both uid and ip is dropped, so the list and HostsParameters
					// stay in step.
					if(UID != null && IP != null) {
						// set GUI
						V = new THostInfo();
						V.ConnectedUser = "";
						V.IP = IP;
						V.UID = UID;
						if(ConnectedUser == null) {
							V.GUIString = UID;
						} else {
							V.GUIString = UID + " (" + ConnectedUser + ")";
						}
						HostsParameters.Add(V);
						Index = LBDiscovered.Items.Add(V.GUIString);
						if(V.GUIString == OldSelected) {
							LBDiscovered.SelectedIndex = Index;
						}
					}
				}
				LBDiscovered.EndUpdate();
			}
		}

		/// <summary>
		/// Maps the selected display text back to its host and copies UID and IP. If two hosts
		/// share a display string, the first one wins. The method returns false when nothing is
		/// selected.
		/// </summary>
		private bool SelectLocalRobot()
		{
			int i;
			int j;
			string SelectedItem;

			// get the selected item
			j = LBDiscovered.SelectedIndex;
			if(j >= 0) {
				SelectedItem = (string)LBDiscovered.Items[j];
				for(i=0; i<HostsParameters.Count; i++) {
					THostInfo V = (THostInfo)HostsParameters[i];
					if(V.GUIString == SelectedItem) {
						UID = V.UID;
						IP = V.IP;
						IsLocal = true;
						return true;
					}
				}
			}
			return false;
		}
		
		private void LBDiscovered_DoubleClick(object sender, EventArgs e)
		{
			// check selection
			if(SelectLocalRobot() == false) {
				return;
			}

			// then done
			Close();
		}

		private bool ParseUID(string Text, ref string Name, ref int Port, ref bool IsDirect)
		{
			Name = null;
			Port = 0;
			IsDirect = false;
			if(string.IsNullOrEmpty(Text)) {
				return false;
			}
			if(Text.IndexOf(":") > 0 || Text.IndexOf(".") > 0) {
				// direct connnect
				Port = 0;
				Name = Text;
				IsDirect = true;
				return true;
			}
			int P = 0;
			P = Text.IndexOf('>');
			if(P <= 0) {
				P = Text.IndexOf('@');
			}
			if(P <= 0) {
				P = Text.IndexOf('<');
			}
			if(P <= 0) {
				P = Text.IndexOf('|');
			}
			if(P > 0) {
				Name = Text.Substring(0, P);
				try {
					Port = GenericTools.ParseInt(Text.Substring(P+1));
				} catch {
					return false;
				}
			} else {
				Name = Text;
			}
			return true;
		}

		/// <summary>
		/// In remote mode the text is parsed and, unless it is a direct address, validated; IP is
		/// cleared and the raw text is saved to history. In local mode the list selection supplies
		/// UID and IP. The dialog closes only on success.
		/// </summary>
		private void BtConnect_Click(object sender, EventArgs e)
		{
			if(RBRemote.Checked) {
				// remote connection
				string RemoteName = TBRemoteName.Text;
				string RemoteUID = null;
				int RemotePort = 0;
				bool RemoteIsDirect = false;

				// get Name and Port
				if(ParseUID(RemoteName, ref RemoteUID, ref RemotePort, ref RemoteIsDirect) == false) {
					MessageBoxEx.Show("WndConnect.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
					TBRemoteName.Focus();
					return;
				}
				if(RemoteIsDirect == false) {
					// check name
					if(RemoteUID.Length <= 0 || StringTools.CheckLocalUID(RemoteUID) == false || RemoteUID.Length > Core.MaxUIDLength || RemotePort > 65535) {
						MessageBoxEx.Show("WndConnect.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
						TBRemoteName.Focus();
						return;
					}
				}

				UID = RemoteUID;
				IP = null;
				IsLocal = false;
				ForwardPort = RemotePort;
				History.Instance.AddEntryAndSave("WndConnect.RemoteName", RemoteName);
			}

			// local connection, select local spykee
			if(RBLocal.Checked && SelectLocalRobot() == false) {
				MessageBoxEx.Show("WndConnect.ErrorID.1", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				return;
			}

			// then done
			Close();
		}
#endregion
	}

	/// <summary>
	/// Asks for a login and password and leaves them in the Login and Password fields.
	/// </summary>
	public class WndLogin : Form
	{

#region VarAndInit
		private TextBox TBLogin;
		private TextBox TBPassword;
		private Label LbLogin;
		private Label LbPassword;
		private Button BtOK;
		private Button BtCancel;
		private System.ComponentModel.Container components = null;
		public string Login;
		public string Password;
		public bool IsLocalConnection = true;
		private AutoCompleteStringCollection LoginHistory = new AutoCompleteStringCollection();

		public WndLogin()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.TBLogin = new System.Windows.Forms.TextBox();
			this.TBPassword = new System.Windows.Forms.TextBox();
			this.LbLogin = new System.Windows.Forms.Label();
			this.LbPassword = new System.Windows.Forms.Label();
			this.BtOK = new System.Windows.Forms.Button();
			this.BtCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// TBLogin
			//
			this.TBLogin.Location = new System.Drawing.Point(104, 9);
			this.TBLogin.Name = "TBLogin";
			this.TBLogin.Size = new System.Drawing.Size(100, 20);
			this.TBLogin.TabIndex = 1;
			//
			// TBPassword
			//
			this.TBPassword.Location = new System.Drawing.Point(104, 37);
			this.TBPassword.Name = "TBPassword";
			this.TBPassword.PasswordChar = '#';
			this.TBPassword.Size = new System.Drawing.Size(100, 20);
			this.TBPassword.TabIndex = 2;
			//
			// LbLogin
			//
			this.LbLogin.Location = new System.Drawing.Point(12, 12);
			this.LbLogin.Name = "LbLogin";
			this.LbLogin.Size = new System.Drawing.Size(86, 16);
			this.LbLogin.TabIndex = 2;
			this.LbLogin.Text = "Login";
			//
			// LbPassword
			//
			this.LbPassword.Location = new System.Drawing.Point(12, 40);
			this.LbPassword.Name = "LbPassword";
			this.LbPassword.Size = new System.Drawing.Size(86, 16);
			this.LbPassword.TabIndex = 3;
			this.LbPassword.Text = "Password";
			//
			// BtOK
			//
			this.BtOK.Location = new System.Drawing.Point(38, 68);
			this.BtOK.Name = "BtOK";
			this.BtOK.Size = new System.Drawing.Size(60, 22);
			this.BtOK.TabIndex = 3;
			this.BtOK.Text = "OK";
			this.BtOK.Click += new System.EventHandler(this.BtOK_Click);
			//
			// BtCancel
			//
			this.BtCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtCancel.Location = new System.Drawing.Point(118, 68);
			this.BtCancel.Name = "BtCancel";
			this.BtCancel.Size = new System.Drawing.Size(60, 22);
			this.BtCancel.TabIndex = 4;
			this.BtCancel.Text = "Cancel";
			this.BtCancel.Click += new System.EventHandler(this.BtCancel_Click);
			//
			// WndLogin
			//
			this.AcceptButton = this.BtOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtCancel;
			this.ClientSize = new System.Drawing.Size(216, 98);
			this.Controls.Add(this.BtCancel);
			this.Controls.Add(this.BtOK);
			this.Controls.Add(this.LbPassword);
			this.Controls.Add(this.LbLogin);
			this.Controls.Add(this.TBPassword);
			this.Controls.Add(this.TBLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WndLogin";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WndLogin";
			this.Load += new System.EventHandler(this.WndLogin_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void WndLogin_Load(object sender, EventArgs e)
		{
			Log.Instance.WriteLine("WndLogin_Load");
			// Replaces the designer's '#' mask when the form loads.
			TBPassword.PasswordChar = '●';
			
			// localization
			Localization.Instance.UpdateControlText(this, "WndLogin.Title");
			Localization.Instance.UpdateControlText(LbLogin, "WndLogin.LbLogin");
			Localization.Instance.UpdateControlText(LbPassword, "WndLogin.LbPassword");
			Localization.Instance.UpdateControlText(BtOK, "WndLogin.BtOK");
			Localization.Instance.UpdateControlText(BtCancel, "WndLogin.BtCancel");

			TBLogin.AutoCompleteCustomSource = LoginHistory;
			TBLogin.AutoCompleteSource = AutoCompleteSource.CustomSource;
			TBLogin.AutoCompleteMode = AutoCompleteMode.Suggest;
			History.Instance.UpdateAutoComplete(LoginHistory, "WndLogin.Login");
		}

		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			if(KeyData == Keys.Escape) {
				DialogResult = DialogResult.Cancel;
				Close();
			}
			return base.ProcessCmdKey(ref Msg, KeyData);
		}
#endregion

		/// <summary>
		/// Checks the login first, then the password, and focuses the field that failed. Only the
		/// login is saved to history.
		/// </summary>
		private void BtOK_Click(object sender, EventArgs e)
		{
			if(TBLogin.Text.Length <= 0 || StringTools.CheckLogin(TBLogin.Text) == false) {
				MessageBoxEx.Show("WndLogin.ErrorID.0", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBLogin.Focus();
				return;
			}
			if(TBPassword.Text.Length <= 0 || StringTools.CheckPassword(TBPassword.Text) == false) {
				MessageBoxEx.Show("WndLogin.ErrorID.1", "Generic.Error", MessageBoxEx.MessageBoxExIcon.Error, "Generic.OK", DialogResult.OK);
				TBPassword.Focus();
				return;
			}
			Login = TBLogin.Text;
			Password = TBPassword.Text;

			History.Instance.AddEntryAndSave("WndLogin.Login", Login);

			// then done
			Close();
		}

		/// <summary>
		/// Clears both fields so that a cancelled dialog leaves no credentials behind; the button's
		/// DialogResult is Cancel, as set in the designer.
		/// </summary>
		private void BtCancel_Click(object sender, EventArgs e)
		{
			Login = null;
			Password = null;
			Close();
		}
	}
}

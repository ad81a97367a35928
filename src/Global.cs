/*
 * Provides shared desktop-client helpers: a single process-wide log writer, a message-box wrapper,
 * IPv4 interface and subnet helpers, a once-a-day online version check, and an on-screen direction
 * pad that drives movement. Log.Instance is used by every other class here, so its output settings
 * and optional file should be set before the rest runs. Pad clicks change PadMoveHandler state,
 * which turns direction and speed into left and right wheel values and sends them to Core at once
 * and again on a 200 ms timer. OnlineUpdate fetches the newest versions on a background thread and
 * compares them with the versions set by its callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Security.Permissions;
using System.Diagnostics;

namespace Global {
	/// <summary>
	/// Singleton writer; each line goes to the open file if there is one, else to the console when
	/// UseConsole is set, else to debug output.
	/// </summary>
	public sealed class Log {
		public bool ShowDate;
		public bool ShowThreadID;
		public bool ShowLine;
		public bool ShowMethod;
		public bool ShowFile;
		public bool UseConsole;

		private StreamWriter StreamOut;

		private static readonly Log LocalInstance = new Log();
		/// <summary>
		/// Minimum width of the prefix, so messages line up in one column; the prefix is padded
		/// even when no Show flag is set.
		/// </summary>
		public int Padding = 70;

		private Log() {
		}

		public static Log Instance {
			get { return LocalInstance; }
		}

		private StreamWriter OpenStream(string Filename) {
			StreamWriter Stream;

			try {
				// The second argument false truncates an existing file rather than appending to
				// it.
				Stream = new StreamWriter(Filename, false);
			} catch(Exception e) {
				// StreamOut still holds its old value here, so the failure is written to whatever
				// target was active before.
				Instance.WriteLine(e.ToString());
				return null;
			}

			// WriteLine flushes after every line itself, so buffering is left off here.
			Stream.AutoFlush = false;

			return Stream;
		}

		/// <summary>
		/// Returns false and leaves StreamOut null when the file cannot be created; the line
		/// counter restarts only on success.
		/// </summary>
		public bool Open(string Filename) {
			StreamOut = OpenStream(Filename);
			if(StreamOut == null) {
				return false;
			}

			this.Filename = Filename;
			nLines = 0;

			return true;
		}

		/// <summary>
		/// Safe to call when nothing is open; clearing Filename means a later rotation has no name
		/// until Open is called again.
		/// </summary>
		public void Close() {
			if(StreamOut != null) {
				StreamOut.Flush();
				StreamOut.Close();
				StreamOut = null;
			}

			Filename = null;
		}

		public void Write(Exception ee) {
			string Text = "";
			string NameSpace = "";
			string ClassName = "";
			string MethodName = "";
			string MethodArguments = "";

			// Frame 0 is this method and frame 1 its caller, so frame 2, where there is one, reports
			// the method that called the caller, not the one that caught the exception.
			StackTrace stackTrace = new StackTrace(true);

			// A shallow stack leaves the four caller fields empty while the exception details are
			// still written.
			if(stackTrace.FrameCount > 2) {
				StackFrame frame = stackTrace.GetFrame(2);
				MethodBase method = frame.GetMethod();
				ParameterInfo[] ParamsInfo = method.GetParameters();

				string Args = "";
				foreach(ParameterInfo info in ParamsInfo) {
					if(Args != "") {
						Args += ", ";
					}
					Args += "[" + info.ParameterType.Name + "] " + info.Name;
				}
				// Each parameter becomes "[Type] name", joined by commas, e.g. "[String] path,
				// [Int32] count".
				MethodArguments = (Args == "") ? "No Arguments" : Args;

				NameSpace = method.ReflectedType.Namespace;
				ClassName = method.ReflectedType.Name;
				MethodName = method.Name;
			}
			Text += "exception:\n";
			Text += "NameSpace: " + NameSpace + "\n";
			Text += "ClassName: " + ClassName + "\n";
			Text += "MethodName: " + MethodName + "\n";
			Text += "MethodArguments: " + MethodArguments + "\n";
			Text += "NameSpace: " + NameSpace + "\n";
			Text += "Source: " + ee.Source + "\n";
			Text += "Type: " + ee.GetType().FullName + "\n";
			Text += "Message: " + ee.Message + "\n";
			Text += "TargetSite: " + ee.TargetSite + "\n";
			Text += "StackTrace:\n" + ee.StackTrace + "\n";

			if(ee.InnerException != null) {
				Text += "InnerException: " + ee.InnerException + "\n";
			}

			WriteLine(Text);
		}

		/// <summary>
		/// Line limit for the file; values under 100 turn rotation off.
		/// </summary>
		public int MaxLines;
		string Filename;

		int nLines;
		public void WriteLine(string Message) {
			string Text = "";

			// Frame 1 is the method that called WriteLine; when called through Write(Exception)
			// that is Write itself.
			StackFrame frame = new StackFrame(1, true);

			// Builds year/month/day hour:minute:second.millis with every field zero-padded, so 7
			// ms prints as "007" and 45 ms as "045".
			if(ShowDate) {
				string StrDate = "";
				DateTime Date = DateTime.Now;
				StrDate += Date.Year.ToString() + "/";
				if(Date.Month < 10) {
					StrDate += "0";
				}
				StrDate += Date.Month.ToString() + "/";
				if(Date.Day < 10) {
					StrDate += "0";
				}
				StrDate += Date.Day.ToString() + " ";
				if(Date.Hour < 10) {
					StrDate += "0";
				}
				StrDate += Date.Hour.ToString() + ":";
				if(Date.Minute < 10) {
					StrDate += "0";
				}
				StrDate += Date.Minute.ToString() + ":";
				if(Date.Second < 10) {
					StrDate += "0";
				}
				StrDate += Date.Second.ToString() + ".";
				int Ms = Date.Millisecond;
				if(Ms < 100) {
					StrDate += "0";
				}
				if(Ms < 10) {
					StrDate += "0";
				}
				StrDate += Ms.ToString();
				Text += StrDate + ":";
			}
			if(ShowThreadID) {
				Text += "thread(" + Thread.CurrentThread.ManagedThreadId.ToString() + "):";
			}
			if(ShowFile) {
				string Name = frame.GetFileName();
				Text += Path.GetFileName(Name) + ":";
			}
			if(ShowMethod) {
				string Name = frame.GetMethod().Name;
				Text += Name + "():";
			}
			if(ShowLine) {
				int Line = frame.GetFileLineNumber();
				Text += Line.ToString() + ":";
			}

			if(Text.Length > 0) {
				Text += "  ";
			}

			// With Padding 70 and a 30-character prefix, 40 spaces are added; a prefix already at
			// or past 70 is left as is.
			if(Text.Length < Padding) {
				int l = Padding - Text.Length;
				for(int n = 0; n < l; n++) {
					Text += " ";
				}
			}

			// Locking on the instance keeps lines from several threads whole and the rotation
			// check atomic.
			lock(this) {
				if(StreamOut != null) {
					// Rotation reopens the same path, which truncates it: with MaxLines 1000 the
					// file holds at most the last 1000 lines before it restarts empty.
					if(MaxLines >= 100 && nLines >= MaxLines) {
						string Name = this.Filename;
						// Close sets StreamOut to null first, so an error from the reopen goes to
						// the console or debug output instead of the closing file.
						Close();
						// A failed reopen has been reported to the console or debug output; the line is dropped.
						if(!Open(Name)) return;
					}
					StreamOut.WriteLine(Text + Message);
					StreamOut.Flush();
				} else if(UseConsole) {
					Console.WriteLine(Text + Message);
				} else {
					Debug.WriteLine(Text + Message);
					Debug.Flush();
				}
				// Console and debug lines are counted too, but the count only matters while a file
				// is open and restarts at zero on each Open.
				nLines++;
			}
		}
	}

	/// <summary>
	/// Thin wrapper over MessageBox that maps its own icon set and picks OK or Yes/No buttons from
	/// the arguments.
	/// </summary>
	public class MessageBoxEx {
		public enum MessageBoxExIcon {
			Error = 0,
			Question,
			Warning,
			Info,
			Information,
			Success,
			OK
		}

		public static Size DefaultButtonSize = new Size(80, 25);
		public static bool UseLocalization = false;

		private static string GetText(string Text) {
			if(!UseLocalization) {
				return Text;
			}
			// Text is used as a key into the localization table when localization is on.
			return Localization.Instance.GetUIDText(Text);
		}

		public static DialogResult Show(string Message, string Title, MessageBoxExIcon MIcon, params object[] ButtonsInfo) { 
			Message = GetText(Message);
			Title = GetText(Title);

			MessageBoxIcon icon = MessageBoxIcon.Asterisk;
			MessageBoxButtons buttons = MessageBoxButtons.OK;

			// ButtonsInfo is read as pairs whose second item is a DialogResult; an odd count shows
			// nothing and returns None.
			if(ButtonsInfo.Length % 2 != 0) {
				return DialogResult.None;
			}

			// Info, Information, Success and OK have no case, so they keep the Asterisk icon set
			// above.
			switch(MIcon) { 
				case MessageBoxExIcon.Error:
					icon = MessageBoxIcon.Hand;
					break;
				case MessageBoxExIcon.Question:
					icon = MessageBoxIcon.Question;
					break;
				case MessageBoxExIcon.Warning:
					icon = MessageBoxIcon.Exclamation;
					break;
			}

			// The first pair whose result is OK or Yes decides; any other results are skipped, and
			// with none of them the box shows a plain OK.
			for(int n = 0; n < ButtonsInfo.Length; n += 2) {
				DialogResult Result = (DialogResult)ButtonsInfo[n + 1];
				if(Result == DialogResult.OK) {
					buttons = MessageBoxButtons.OK;
					break;
				} else if(Result == DialogResult.Yes) {
					buttons = MessageBoxButtons.YesNo;
					break;
				}
			}

			return MessageBox.Show(Message, Title, buttons, icon);
		}
	}

	public class NetHelpers {
		public struct InterfaceInfo {
			public string Name;
			public NetworkInterfaceType Type;
			public string PhysicalAddress;
			public bool Active;
			public string IPAddress;
			public string Netmask;
			public string Network;
		}

		public static uint IPAddressToUint(string IPAddr) {
			IPAddress Addr = IPAddress.Parse(IPAddr);
			byte[] Bytes = Addr.GetAddressBytes();

			uint Result;
			Result =  ((uint)(Bytes[3])) << 24;
			Result += ((uint)(Bytes[2])) << 16;
			Result += ((uint)(Bytes[1])) << 8;
			Result += (uint)(Bytes[0]);

			return Result;
		}

		public static string UintToIPAddress(uint IPAddr) {
			IPAddress Addr = new IPAddress(IPAddr);
			return Addr.ToString();
		}

		public static bool CheckSeparateNetwork(string Network0, string Netmask0, string Network1, string Netmask1) {
			uint Net0 = IPAddressToUint(Network0);
			uint Mask0 = IPAddressToUint(Netmask0);
			uint Net1 = IPAddressToUint(Network1);
			uint Mask1 = IPAddressToUint(Netmask1);

			// ANDing per byte works whatever the packing order, since both address and mask use
			// the same layout.
			uint CommonMask = Mask0 & Mask1;

			if((Net0 & CommonMask) == (Net1 & CommonMask)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns null when the system reports no interfaces, otherwise one entry for each
		/// interface, including those without an IPv4 address, whose address fields stay null.
		/// </summary>
		public static List<InterfaceInfo> GetInterfaces() {
			List<InterfaceInfo> Interfaces = new List<InterfaceInfo>();

			NetworkInterface[] Ifaces = NetworkInterface.GetAllNetworkInterfaces();
			if(Ifaces == null || Ifaces.Length < 1) {
				return null;
			}

			foreach(NetworkInterface iface in Ifaces) {
				InterfaceInfo Info = new InterfaceInfo();
				IPInterfaceProperties Properties = iface.GetIPProperties();

				Info.Name = iface.Description;
				Info.Type = iface.NetworkInterfaceType;
				Info.PhysicalAddress = iface.GetPhysicalAddress().ToString();
				Info.Active = (iface.OperationalStatus == OperationalStatus.Up);

				Info.IPAddress = null;
				Info.Netmask = null;
				Info.Network = null;

				UnicastIPAddressInformationCollection Addrs = Properties.UnicastAddresses;
				if(Addrs != null) {
					foreach(UnicastIPAddressInformation addr in Addrs) {
						if(addr.Address != null && addr.IPv4Mask != null) {
							string Mask = addr.IPv4Mask.ToString();
							// Addresses with an empty or all-zero mask are skipped, so the first
							// address with a usable IPv4 mask is the one kept.
							if(!String.IsNullOrEmpty(Mask) && Mask != "0.0.0.0") {
								try {
									Info.IPAddress = addr.Address.ToString();
									Info.Netmask = Mask;
									break;
								} catch(Exception e) {
									Log.Instance.Write(e);
									break;
								}
							}
						}
					}
				}

				if(Info.IPAddress != null && Info.Netmask != null) {
					uint IPAddr = IPAddressToUint(Info.IPAddress);
					uint Mask = IPAddressToUint(Info.Netmask);
					uint Network = IPAddr & Mask;
					Info.Network = UintToIPAddress(Network);
				}

				Interfaces.Add(Info);
			}

			return Interfaces;
		}
	}

	/// <summary>
	/// Singleton that holds the current firmware and software versions and the newest ones fetched
	/// from VersionsURL.
	/// </summary>
	public sealed class OnlineUpdate {
		private static readonly OnlineUpdate LocalInstance = new OnlineUpdate();

		public string VersionsURL;

		private Thread OnlineVersionsThread;

		private Version CurrentFirmwareVersion;
		private Version CurrentSoftwareVersion;

		private Version LastFirmwareVersion;
		private Version LastSoftwareVersion;

		private uint LastCheckTime;
		/// <summary>
		/// Set when UpdateLastVersions moves the check time, so a caller can see the stored time
		/// needs saving; nothing here clears it.
		/// </summary>
		public bool LastCheckTimeChanged = false;

		private OnlineUpdate() {
		}

		public static OnlineUpdate Instance {
			get { return LocalInstance; }
		}

		private void OnlineVersionsDelegate() {
			string Content = null;

			if(String.IsNullOrEmpty(VersionsURL)) {
				Log.Instance.WriteLine("empty Config.VersionsURL");
				return;
			}

			HttpWebResponse Response = null;
			try {
				HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(VersionsURL);
				// Both timeouts are 2000 ms, so an unreachable server holds up only the background
				// thread, and only briefly.
				Request.Timeout = 2000;
				Request.ReadWriteTimeout = 2000;
				Request.Method = WebRequestMethods.Http.Get;

				Response = (HttpWebResponse)Request.GetResponse();
				StringBuilder sb = new StringBuilder();
				Stream stream = Response.GetResponseStream();
				Byte[] buf = new Byte[8192];
				string tempString = null;
				int count = 0;
				do {
					count = stream.Read(buf, 0, buf.Length);

					if(count <= 0) break;

					// Bytes are decoded as ASCII chunk by chunk; any non-ASCII bytes come out as
					// replacement characters.
					tempString = Encoding.ASCII.GetString(buf, 0, count);
					sb.Append(tempString);
				} while(true);
				Content = sb.ToString();
			} catch(Exception e) {
				Log.Instance.WriteLine(e.Message);
			} finally {
				if(Response != null) {
					Response.Close();
				}
			}

			if(Content != null) {
				ConfigFile VersionFile = new ConfigFile();
				VersionFile.ReadString(Content);

				// The version file is read as a config file whose keys sit in the section with an
				// empty name.
				string RawVersion = VersionFile.Get("", "firmware-version");
				if(!String.IsNullOrEmpty(RawVersion)) {
					LastFirmwareVersion = GenericTools.GetVersion(RawVersion);
				}

				RawVersion = VersionFile.Get("", "pc-software-version");
				if(!String.IsNullOrEmpty(RawVersion)) {
					LastSoftwareVersion = GenericTools.GetVersion(RawVersion);
				}
			}

			// Clearing the thread reference lets a later UpdateLastVersions start a new fetch.
			OnlineVersionsThread = null;

			if(LastFirmwareVersion == null) {
				Log.Instance.WriteLine("last firmware version: (null)");
			} else {
				Log.Instance.WriteLine("last firmware version: " + LastFirmwareVersion.ToString());
			}

			if(LastSoftwareVersion == null) {
				Log.Instance.WriteLine("last software version: (null)");
			} else {
				Log.Instance.WriteLine("last software version: " + LastSoftwareVersion.ToString());
			}
		}

		/// <summary>
		/// Text that does not parse resets the time to 0, which makes the next UpdateLastVersions
		/// check at once.
		/// </summary>
		public void SetLastCheckTime(string Time) {
			int Value;
			if(!Int32.TryParse(Time, out Value)) {
				LastCheckTime = 0;
				return;
			}

			LastCheckTime = (uint)Value;
		}

		public string GetLastCheckTime() {
			return LastCheckTime.ToString();
		}

		public void UpdateLastVersions() {
			// The check time is treated as seconds, so a fetch starts at most once a day.
			const uint DayInSeconds = 60 * 60 * 24; // 1 day

			uint CurrentTime = TimeTools.GetTime();
			// The time is stored before the fetch starts, so a failed fetch still waits a full day
			// for the next try.
			if(LastCheckTime + DayInSeconds < CurrentTime) {
				LastCheckTime = CurrentTime;
				LastCheckTimeChanged = true;

				Log.Instance.WriteLine("set last-check-time to " + LastCheckTime.ToString());

				// A fetch already running is not doubled; the new check time is still kept.
				if(OnlineVersionsThread != null) {
					return;
				}

				OnlineVersionsThread = new Thread(OnlineVersionsDelegate);
				OnlineVersionsThread.Start();
			}
		}

		public void SetSoftwareVersion(string Version) {
			CurrentSoftwareVersion = GenericTools.GetVersion(Version);
			Log.Instance.WriteLine("current software version: " + CurrentSoftwareVersion);
		}

		public void SetFirmwareVersion(string Version) {
			// Only the first firmware version set starts a version check; later calls just replace
			// the current value.
			if(CurrentFirmwareVersion == null) {
				UpdateLastVersions();
			}

			CurrentFirmwareVersion = GenericTools.GetVersion(Version);
			Log.Instance.WriteLine("current firmware version: " + CurrentFirmwareVersion);
		}

		public bool NewSoftwareAvailable() {
			// Both versions must be known; if either the fetch or SetSoftwareVersion has not
			// happened, no update is reported.
			if(LastSoftwareVersion != null && CurrentSoftwareVersion != null  && LastSoftwareVersion > CurrentSoftwareVersion) {
				Log.Instance.WriteLine("software update available: " + LastSoftwareVersion + " > " + CurrentSoftwareVersion);
				return true;
			}

			return false;
		}

		public bool NewFirmwareAvailable() {
			if(LastFirmwareVersion != null && CurrentFirmwareVersion != null && LastFirmwareVersion > CurrentFirmwareVersion) {
				Log.Instance.WriteLine("firmware update available: " + LastFirmwareVersion + " > " + CurrentFirmwareVersion);
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// On-screen direction pad whose five skin buttons toggle between a normal and a toggled image
	/// and set direction and speed on PadMoveHandler.
	/// </summary>
	public class Pad {
		private const int BUTTON_NORMAL = 0;
		private const int BUTTON_TOGGLED = 1;

		private PadMoveHandler MoveHandler = PadMoveHandler.Instance;

		private SkinButton BtUp;
		private SkinButton BtDown;
		private SkinButton BtLeft;
		private SkinButton BtRight;

		private SkinButton BtTurbo;

		private WndMain WndMain;

		public Pad() {
		}

		/// <summary>
		/// Must run before the other members, which use the buttons and window without null checks.
		/// </summary>
		public void Init(WndMain ParentWnd, Skin Skin, string UpName, string DownName, string LeftName, string RightName, string TurboName) {
			this.WndMain = ParentWnd;

			BtUp = (SkinButton)Skin.RegisterObject(ParentWnd, UpName, Global.Skin.ObjectType.Button, true);
			BtDown = (SkinButton)Skin.RegisterObject(ParentWnd, DownName, Global.Skin.ObjectType.Button, true);
			BtLeft = (SkinButton)Skin.RegisterObject(ParentWnd, LeftName, Global.Skin.ObjectType.Button, true);
			BtRight = (SkinButton)Skin.RegisterObject(ParentWnd, RightName, Global.Skin.ObjectType.Button, true);
			BtTurbo = (SkinButton)Skin.RegisterObject(ParentWnd, TurboName, Global.Skin.ObjectType.Button, true);

			BtUp.ClickEventHandler = OnPadUpClick;
			BtDown.ClickEventHandler = OnPadDownClick;
			BtLeft.ClickEventHandler = OnPadLeftClick;
			BtRight.ClickEventHandler = OnPadRightClick;
			BtTurbo.ClickEventHandler = OnPadTurboClick;
		}

		public void UpdateGUI() {
			// The pad is usable only while the window is both connected and activated.
			if(WndMain.IsConnected == false || WndMain.IsActivated == false) {
				BtUp.Enabled = false;
				BtDown.Enabled = false;
				BtLeft.Enabled = false;
				BtRight.Enabled = false;
				BtTurbo.Enabled = false;
			} else {
				BtUp.Enabled = true;
				BtDown.Enabled = true;
				BtLeft.Enabled = true;
				BtRight.Enabled = true;
				BtTurbo.Enabled = true;
			}
		}

		public void Reset() {
			BtUp.SetIndex(BUTTON_NORMAL);
			BtDown.SetIndex(BUTTON_NORMAL);
			BtLeft.SetIndex(BUTTON_NORMAL);
			BtRight.SetIndex(BUTTON_NORMAL);
			BtTurbo.SetIndex(BUTTON_NORMAL);
		}

		/// <summary>
		/// Sets the button images to match a movement state, e.g. Speed 2, Forward -1, Turn 0
		/// lights Turbo and Down only; it does not touch PadMoveHandler.
		/// </summary>
		public void Update(int Speed, int Forward, int Turn) {
			if(Speed > 1) {
				BtTurbo.SetIndex(BUTTON_TOGGLED);
			} else {
				BtTurbo.SetIndex(BUTTON_NORMAL);
			}

			if(Forward > 0) {
				BtDown.SetIndex(BUTTON_NORMAL);
				BtUp.SetIndex(BUTTON_TOGGLED);
			} else if(Forward < 0) {
				BtDown.SetIndex(BUTTON_TOGGLED);
				BtUp.SetIndex(BUTTON_NORMAL);
			} else {
				BtDown.SetIndex(BUTTON_NORMAL);
				BtUp.SetIndex(BUTTON_NORMAL);
			}

			if(Turn > 0) {
				BtLeft.SetIndex(BUTTON_NORMAL);
				BtRight.SetIndex(BUTTON_TOGGLED);
			} else if(Turn < 0) {
				BtLeft.SetIndex(BUTTON_TOGGLED);
				BtRight.SetIndex(BUTTON_NORMAL);
			} else {
				BtLeft.SetIndex(BUTTON_NORMAL);
				BtRight.SetIndex(BUTTON_NORMAL);
			}
		}

		/// <summary>
		/// Pressing a normal button starts forward motion, pressing it again stops it; the opposite
		/// button is forced back to normal, since forward and backward exclude each other.
		/// </summary>
		private bool OnPadUpClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnPadUpClick()");

			if(Index == BUTTON_NORMAL) { // state
				MoveHandler.Forward = +1;
			} else {
				MoveHandler.Forward = 0;
			}
			// The index is advanced here, so the button's own index, not MoveHandler, tracks its
			// toggle state.
			Index++;

			BtDown.SetIndex(BUTTON_NORMAL);

			return true;
		}

		private bool OnPadDownClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnPadDownClick()");

			if(Index == BUTTON_NORMAL) { // state
				MoveHandler.Forward = -1;
			} else {
				MoveHandler.Forward = 0;
			}
			Index++;

			BtUp.SetIndex(BUTTON_NORMAL);

			return true;
		}

		private bool OnPadLeftClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnPadLeftClick()");

			if(Index == BUTTON_NORMAL) { // state
				MoveHandler.Turn = -1;
			} else {
				MoveHandler.Turn = 0;
			}
			Index++;

			BtRight.SetIndex(BUTTON_NORMAL);

			return true;
		}

		private bool OnPadRightClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnPadRightClick()");

			if(Index == BUTTON_NORMAL) { // state
				MoveHandler.Turn = +1;
			} else {
				MoveHandler.Turn = 0;
			}
			Index++;

			BtLeft.SetIndex(BUTTON_NORMAL);

			return true;
		}

		/// <summary>
		/// Turbo switches speed between 1 and 2 and leaves direction as it is.
		/// </summary>
		private bool OnPadTurboClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnPadTurboClick()");

			if(Index == BUTTON_NORMAL) { // state
				MoveHandler.Speed = 2;
			} else {
				MoveHandler.Speed = 1;
			}

			Index++;

			return true;
		}
	}

	/// <summary>
	/// Singleton that keeps speed, forward and turn and turns them into left and right values sent
	/// through Core.Move.
	/// </summary>
	public class PadMoveHandler {
		private static readonly PadMoveHandler LocalInstance = new PadMoveHandler();

		private int _Speed = 1;
		private int _Forward = 0;
		private int _Turn = 0;

		private bool _Enabled = true;

		private int _Left100;
		private int _Right100;

		/// <summary>
		/// A Windows Forms timer, so ticks run on the UI thread, the same thread as the pad
		/// handlers.
		/// </summary>
		private System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer();

		private object ThisLock = new object();

		private PadMoveHandler() {
		}

		public static PadMoveHandler Instance {
			get { return LocalInstance; }
		}

		/// <summary>
		/// Sends the last computed values again on every tick while connected, or zeros while
		/// disabled.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e) {
			lock(ThisLock) {
				if(Core.Instance.IsConnected()) {
					if(_Enabled) {
						Core.Instance.Move(_Left100, _Right100);
					} else {
						Core.Instance.Move(0, 0);
					}
				}
			}
		}

		/// <summary>
		/// Each setter recomputes and sends at once, so setting three properties sends three moves;
		/// Update(int, int, int) sets all three with one send.
		/// </summary>
		public int Speed {
			get {
				return _Speed;
			}

			set {
				_Speed = value;
				Update();
			}
		}

		public int Forward {
			get {
				return _Forward;
			}

			set {
				_Forward = value;
				Update();
			}
		}

		public int Turn {
			get {
				return _Turn;
			}

			set {
				_Turn = value;
				Update();
			}
		}

		public bool Enabled {
			get {
				return _Enabled;
			}

			set {
				_Enabled = value;
				Update();
			}
		}

		/// <summary>
		/// Starts the 200 ms resend timer on the first call; later calls only reset the state,
		/// because the timer is then already enabled.
		/// </summary>
		public void Reset() {
			Speed = 1;
			Forward = 0;
			Turn = 0;
			Enabled = true;
			Update();

			if(!Timer.Enabled) {
				Timer.Interval = 200;
				Timer.Tick += new EventHandler(Timer_Tick);
				Timer.Enabled = true;
			}
		}

		public void Update(int Speed, int Forward, int Turn) {
			Log.Instance.WriteLine("move: speed = " + Speed + ", forward = " + Forward + ", turn = " + Turn);

			this._Speed = Speed;
			this._Forward = Forward;
			this._Turn = Turn;

			Update();
		}

		/// <summary>
		/// Turning while moving slows one side: Forward 1, Turn 1, Speed 2 gives Left 50 and Right
		/// 25, times 2, so 100 and 50.
		/// </summary>
		private void Update() {
			int Left100 = 0;
			int Right100 = 0;

			if(Forward != 0 && Turn != 0) {
				int Level0;
				int Level1;

				Level0 = 25;
				Level1 = 50;

				if(Turn > 0) {
					Level0 = 50;
					Level1 = 25;
				}

				Left100 = Level0 * Forward;
				Right100 = Level1 * Forward;
			} else if(Forward != 0) {
				Left100 = 50 * Forward;
				Right100 = 50 * Forward;
			} else if(Turn != 0) {
				Left100 = 50 * Turn;
				Right100 = -50 * Turn;
			}

			Left100 *= Speed;
			Right100 *= Speed;

			// The stored values are written under the same lock the timer reads them with, so a
			// tick never sees one side new and the other old.
			lock(ThisLock) {
				this._Left100 = Left100;
				this._Right100 = Right100;

				if(_Enabled) {
					Core.Instance.Move(Left100, Right100);
				} else {
					Core.Instance.Move(0, 0);
				}
			}
		}
	}
}

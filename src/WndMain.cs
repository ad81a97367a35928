/*
 * Hosts the main window of a robot console that works through the Core singleton. The window holds
 * skinned buttons, a video surface, a volume slider, keyboard and joypad input, and an overlay
 * picture for the off, deactivated and recharging states. WndMain_Load reads config, localization
 * and the skin, registers each skinned control, and gives Core the video handle and an event
 * callback. The one-second Timer_Tick then shows the window, opens the connect dialog and runs
 * deferred work: reconnects, update offers and the low-battery prompt. Core events pass through
 * OnCoreEvent onto the UI thread and set flags such as IsConnected, IsActivated, IsCharging and
 * IsOff. UpdateGUI turns those flags into the enabled state of the controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;	// PlaySound()
using System.Collections.Generic;
using System.Net.Mail;

namespace Global
{
	/// <summary>
	/// Core callbacks are re-invoked on the UI thread by OnCoreEvent before they read or change any
	/// of these fields.
	/// </summary>
	public class WndMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null, since InitializeComponent creates no components; Dispose checks for that
		/// before disposing.
		/// </summary>
		private System.ComponentModel.Container components;

		#region	GUI - Skin
		private SkinButton		BtConfig;
		private SkinButton		BtClose;
		private SkinButton		BtMinimize;
		/// <summary>
		/// Its image index follows the connection: 0 when idle, 1 once CoreStart has been called, 2
		/// once CONNECTED arrives. OnConnectClick reads that index so it can ignore clicks while a
		/// connection is starting.
		/// </summary>
		private SkinButton		BtConnect;

		private SkinButton		BtSnapshot;
		private SkinButton		BtRecord;
		/// <summary>
		/// Both VoIP buttons share OnVoIPClick and are always set to the same index, in OnVoIPClick
		/// and in ResetMultimediaServicesState.
		/// </summary>
		private SkinButton		BtVoIP;
		private SkinButton		BtVoIP2;
		/// <summary>
		/// Image index is chosen by MotionLevel_Set from the smoothed motion level.
		/// </summary>
		private SkinImageList	ImgListMotionLevel;
		/// <summary>
		/// Image index is set by Power_Update from the battery level; clicking the image opens the
		/// auto-parking dialog.
		/// </summary>
		private SkinImageList	ImgListBatteryLevel;
		/// <summary>
		/// Video surface; its window handle goes to Core.SetVideoHandle, and the error overlay is
		/// placed over the same rectangle.
		/// </summary>
		private SkinImageList	ImgListScreen;
		private SkinButton      BtMotionLevel;
		private SkinButton		BtMute;

		// sound FX
		private SkinButton		[]BtSoundFX = new SkinButton[8];
		// video FX
		private SkinButton		[]BtVideoFX = new SkinButton[8];

		// volume slider
		private SkinSlider		BtSlider;
		#endregion

		#region Public helpers
		private	Playlist		Playlist	= new Playlist();
		private	Keyboard		Keyboard	= new Keyboard();
		private Pad				Pad			= new Pad();
		/// <summary>
		/// Shared singleton, so keyboard, joypad and on-screen pad moves all feed one move state;
		/// OnJoypadEvent reads its current Speed.
		/// </summary>
		private PadMoveHandler  MoveHandler = PadMoveHandler.Instance;
		private	Leds			Leds		= new Leds();
		private Skin			Skin		= new Skin();
		#endregion

		#region Console management
		/// <summary>
		/// Set to a 1000 ms interval in WndMain_Load; each tick runs Timer_Tick.
		/// </summary>
		private System.Windows.Forms.Timer	Timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Lets only the first tick show the hidden window and open the connect dialog.
		/// </summary>
		private bool				FirstTick = true;
		#endregion

		#region Connect information
		/// <summary>
		/// Robot identifier taken from the connect dialog and shown in the connection tooltip;
		/// Connection_Start clears it each time it runs.
		/// </summary>
		private string				UID;
		/// <summary>
		/// Target passed to CoreStart, prefixed local:, direct: or remote:; Timer_Tick only
		/// reconnects silently when it starts with local:.
		/// </summary>
		private string				URI = "";
		public	bool				IsConnected = false;
		/// <summary>
		/// Cleared for remote connections; a remote VoIP start first shows an information box, and
		/// silent reconnects require it to be true.
		/// </summary>
		public	bool				IsLocalConnection	= true;
		#endregion

		#region Volume
		/// <summary>
		/// Volume in percent; loaded from config, changed by the slider, and sent to the robot
		/// again after each connect.
		/// </summary>
		private int					iVolume100;
		/// <summary>
		/// Mute state; Connection_Stop sets it back to false.
		/// </summary>
		private bool				Mute;
		#endregion

		#region Shortcuts
		/// <summary>
		/// Credentials of the current connection, kept so a silent reconnect can reuse them;
		/// Connection_Stop sets them to null. Login is compared with Core.AdminLogin to decide
		/// whether a firmware update may be offered.
		/// </summary>
		public	string				Login;
		public	string				Password;
		#endregion

		#region Battery
		/// <summary>
		/// Activation as last reported by Core; while it is false the keyboard and joypad handlers
		/// drop moves, sounds and LED toggles.
		/// </summary>
		public bool					IsActivated	= true;
		/// <summary>
		/// Set by BATTERY_OFF while deactivated; cleared whenever activation is reported.
		/// </summary>
		private bool				IsOff;
		/// <summary>
		/// True while battery reports arrive as negative values; it suppresses the low-battery
		/// prompt.
		/// </summary>
		private bool				IsCharging;
		/// <summary>
		/// Each update is offered at most once. The software flag holds for the whole run, while
		/// the firmware flag is reset by each CONNECTED event.
		/// </summary>
		private bool				HaveProposedSoftwareUpdate;
		private bool				HaveProposedFirmwareUpdate;
		#endregion

		#region Sound FX
		private ToolTip				ToolTipSoundFX6;
		private ToolTip				ToolTipSoundFX7;
		#endregion

		#region Modal windows
		/// <summary>
		/// Set while the auto-parking, config, connect and login dialogs and most message boxes are
		/// open. Timer_Tick, AutoParking_ShowDefault and the connection-error handler check it so
		/// that they do not open a second modal box on top.
		/// </summary>
		private bool				ModalDialogShown;
		#endregion

		#region Skins
		private List<Skin.SkinInfo>		SkinList;
		/// <summary>
		/// Index into SkinList of the loaded skin; it stays -1 until WndMain_Load picks one, and it
		/// is passed to WndConfig.
		/// </summary>
		private int						SkinID = -1;
		#endregion

		/// <summary>
		/// A silent reconnect clears it so the notice about the default admin password is not
		/// repeated; each connect click sets it again.
		/// </summary>
		private bool				DoShowAdminWarning		= true;
		/// <summary>
		/// Both are requests set by the connection-error handler and consumed by Timer_Tick.
		/// DoReconnect reopens the connect dialog, and DoSilentReconnect restarts Core with the
		/// stored URI and credentials.
		/// </summary>
		private bool				DoReconnect;
		private bool				DoSilentReconnect;

		private	ConsoleConfig		Config = new ConsoleConfig();

		/// <summary>
		/// Timer_Tick opens modal dialogs whose message loops let further ticks run inside it; this
		/// flag makes those nested ticks return at once.
		/// </summary>
		private bool				HandlingTimerEvent; // reentrance protection flag

		#region Error images

		// main screen child window
		private System.Windows.Forms.PictureBox ImgListScreenOverlay = new PictureBox();
		/// <summary>
		/// True while the overlay sits behind the other controls; ScreenOverlay_Hide uses it to
		/// skip repeated work.
		/// </summary>
		private bool ScreenOverlayHidden = true;
		private System.Windows.Forms.ToolTip ScreenOverlayToolTip;

		#endregion

		#region Auto-parking
		/// <summary>
		/// Time in whole seconds (DateTime ticks divided by TicksPerSecond) before which the
		/// low-battery dialog is not shown.
		/// </summary>
		private long						ShowAutoParkingAtTime;
		/// <summary>
		/// Non-null only while the auto-parking dialog is open, so that ACTIVATED_CHANGED events
		/// can be passed on to it.
		/// </summary>
		private WndAutoParking				AutoParkingWindow;
		#endregion

		#region Battery monitoring
		/// <summary>
		/// Last raw level from a POWER event: 0 or more while discharging, negative while charging.
		/// </summary>
		private int					LastBatteryLevel;
		#endregion

		#region Multimedia services
		/// <summary>
		/// Toggle states of recording and VoIP; the matching button images show 1 while on and 0
		/// while off.
		/// </summary>
		private bool				IsRecording;
		public	bool				IsVoIPStarted;
		#endregion

		#region Connection tooltips
		private	ToolTip				ToolTipConnection;
		#endregion

		#region Motion detector
		/// <summary>
		/// Second timer that polls Core's motion level while detection is on; its interval is
		/// Core.MotionDetectorUpdateInterval.
		/// </summary>
		private System.Windows.Forms.Timer	MotionDetectorTimer = new System.Windows.Forms.Timer();
		private bool				MotionDetectorEnabled;
		/// <summary>
		/// Set when an alarm fires and cleared only once the level drops below UndetectThreshold,
		/// so one burst of motion raises one alarm.
		/// </summary>
		private bool				MotionDetected;
		/// <summary>
		/// Time of the last alarm in milliseconds, checked against Config.DetectDelay.
		/// </summary>
		private long				LastMotionDetected;
		/// <summary>
		/// Smoothed level: it rises to a higher reading at once and decays gradually towards lower
		/// ones.
		/// </summary>
		private int					MotionLevel;
		#endregion

		#region Joypad
		private Joypad				Joypad = new Joypad();
		#endregion

		#region Local playback
		/// <summary>
		/// winmm PlaySound flags: return at once while the sound plays, and treat the first
		/// argument as a file name.
		/// </summary>
		private const int			SND_ASYNC		= 0x0001;
		private const int			SND_FILENAME	= 0x00020000;

		/// <summary>
		/// Binds winmm's PlaySound; the module argument is passed as 0 because a file name is
		/// given.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]
		private static extern bool _PlaySound(string Filename, int Mod, int Flag);
		#endregion

		/// <summary>
		/// Only sets the form's properties; the rest of the setup runs in WndMain_Load once the
		/// form is loading.
		/// </summary>
		public WndMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// WndMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "WndMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Spykee";
			this.Load += new System.EventHandler(this.WndMain_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Application main()
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Any exception that escapes the message loop is logged, and Main then returns, which
			// ends the process.
			try {
				Application.Run(new WndMain());
			} catch(Exception e) {
				Log.Instance.Write(e);
			}
		}
		
		/// <summary>
		/// Console startup
		/// </summary>
		private void WndMain_Load(object sender, System.EventArgs e) {
			// Message boxes below are called with keys such as "WndMain.InfoID.0"; UseLocalization
			// has MessageBoxEx resolve them through Localization.
			MessageBoxEx.DefaultButtonSize = new Size(60,22);
			MessageBoxEx.UseLocalization = true;

			// The form stays hidden during setup; the first timer tick shows it.
			Hide();

			Icon = GenericTools.LoadIcon(Core.Instance.ApplicationFolder + @"data\images\app.ico");

			// LOG
			{
				// The log is opened before anything else, so each later step of the setup is
				// logged, including the early exits.
				Log.Instance.Open(Core.Instance.ConfigFolder + "debug.gui.log");

				Log.Instance.ShowDate	= true;
				Log.Instance.ShowFile	= true;
				Log.Instance.ShowLine	= true;
				Log.Instance.ShowMethod = true;
				Log.Instance.MaxLines	= 200000;
				Log.Instance.WriteLine("WndMain_Load");
			}

			// A second instance logs a line and ends the process before it reads any config.
			if(Core.Instance.IsAppStarted()) {
				Log.Instance.WriteLine("application is already started");
				Environment.Exit(0);
			}

            // load console preferences

			Config.Load(Core.Instance.ConfigFolder + Core.GUIConfigFile);

			TopMost			= Config.AlwaysOnTop;
			iVolume100		= Config.Volume;

            // Starts joypad polling for the configured ID, or none when the ID is negative.
            Joypad_SetID(Config.JoypadID);

			// localization

			Log.Instance.WriteLine("using language " + Config.Language);
			// The history file is loaded and then written straight back.
			History.Instance.Load(Core.Instance.ConfigFolder + Core.HistoryFile);
			History.Instance.Save();
			Localization.Instance.Load(Core.Instance.ApplicationFolder + @"data\lang.cfg");

			// An unknown language tag is only logged, and Use is not called.
			int id = Localization.Instance.GetLanguageIDFromTag(Config.Language);
			if(id == -1) {
				Log.Instance.WriteLine("language '" + Config.Language + "' not found in localization");
			} else {
				Localization.Instance.Use(id);
			}

            // Init is called before the port-forwarding rule, the video handle and the event
            // callback are passed to Core further down.
            Core.Instance.Init();

            if (!String.IsNullOrEmpty(Config.PortForwardingRule)) {
                Core.Instance.SetConfigParameter("port-forwarding-rule", Config.PortForwardingRule);
            }

			// skin

			this.Skin.RegisterMouseMove_MainWindow(this);

			Log.Instance.WriteLine("skin setup");
			Log.Instance.WriteLine("configured skin: " + Config.Skin);
			// Lists the skins in the folder; a null result ends the process.
			SkinList = Skin.GetSkinInFolder(@"data\skin\");

			if (SkinList == null) {
				Log.Instance.WriteLine("error: no installed skin found");
                Environment.Exit(0); // quit SpykeeConsole
			}

			for(int i = 0; i < SkinList.Count; i++) {
				Log.Instance.WriteLine("installed skin (" + i + ")");
				Log.Instance.WriteLine("  name = " + SkinList[i].Name);
				Log.Instance.WriteLine("  filename = " + SkinList[i].Filename);
			}

			// Picks the configured skin by name, taking the first match; if no name matches, index
			// 0 is used.
			for(int i = 0; i < SkinList.Count; i++) {
				if(SkinList[i].Name == Config.Skin) {
					SkinID = i;
					break;
				}
			}

			if(SkinID < 0) {
				Log.Instance.WriteLine("configured skin not found, using first one");
				SkinID = 0; // use first entry
			}

			// A skin that fails to load ends the process, since every control below is created
			// from it.
			if(!Skin.Load(SkinList[SkinID].Filename, this)) {
				Log.Instance.WriteLine("error: loading skin from file " + SkinList[SkinID].Filename);
                // instead of returning an error code, close
                // the application gracefully.
                Environment.Exit(0); // quit SpykeeConsole
			}

			Log.Instance.WriteLine("skin '" + Skin.Name + "' successfully loaded");

			// background picture
			if (Config.Language == "us") {
				// Background is chosen by language: "us" gets one image and every other tag gets
				// the other.
				Skin.RegisterObject(this, "BG_Erector",     Skin.ObjectType.Background, true);
			}
			else {
				Skin.RegisterObject(this, "BG_Zentevel", Skin.ObjectType.Background, true);
			}

			// Each RegisterObject call returns the named skin element; the cast throws
			// InvalidCastException if the object returned has another type.
			BtClose					= (SkinButton)
				Skin.RegisterObject(this, "CLOSE", Skin.ObjectType.Button, true);
			BtClose.ClickEventHandler   = new Skin.ClickEventHandler(this.OnCloseClick);

			BtMinimize               = (SkinButton)
				Skin.RegisterObject(this, "MINIMIZE", Skin.ObjectType.Button, true);
			BtMinimize.ClickEventHandler = new Skin.ClickEventHandler(this.OnMinimizeClick);

			BtConfig                = (SkinButton)
				Skin.RegisterObject(this, "CONFIG", Skin.ObjectType.Button, true);
			BtConfig.ClickEventHandler  = new Skin.ClickEventHandler(this.OnConfigClick);

			BtConnect               = (SkinButton)
				Skin.RegisterObject(this, "CONNECT", Skin.ObjectType.Button, true);
			BtConnect.ClickEventHandler = new Skin.ClickEventHandler(this.OnConnectClick);

			BtSnapshot				= (SkinButton)
				Skin.RegisterObject(this, "SNAPSHOT", Skin.ObjectType.Button, true);
			BtSnapshot.ClickEventHandler = new Skin.ClickEventHandler(this.OnSnapshotClick);

			BtRecord				= (SkinButton)
				Skin.RegisterObject(this, "RECORD", Skin.ObjectType.Button, true);
			BtRecord.ClickEventHandler  = new Skin.ClickEventHandler(this.OnRecordClick);

			BtVoIP					= (SkinButton)
				Skin.RegisterObject(this, "VOIP", Skin.ObjectType.Button, true);
			BtVoIP.ClickEventHandler    = new Skin.ClickEventHandler(this.OnVoIPClick);

			BtVoIP2					= (SkinButton)
				Skin.RegisterObject(this, "VOIP2", Skin.ObjectType.Button, true);
			BtVoIP2.ClickEventHandler   = new Skin.ClickEventHandler(this.OnVoIPClick);

			BtMotionLevel			= (SkinButton)
				Skin.RegisterObject(this, "MOTION_STATE", Skin.ObjectType.Button, true);
			BtMotionLevel.ClickEventHandler = new Skin.ClickEventHandler(this.OnMotionClick);

			ImgListMotionLevel		= (SkinImageList)
				Skin.RegisterObject(this, "MOTION_LEVEL", Skin.ObjectType.ImageList, true);

			BtMute					= (SkinButton)
				Skin.RegisterObject(this, "MUTE", Skin.ObjectType.Button, true);
			BtMute.ClickEventHandler    = new Skin.ClickEventHandler(this.OnMuteClick);

			// sound FX

			for (int i = 0; i < 8; i++) {
				// Buttons SOUNDFX0 to SOUNDFX7; OnSoundFXClick reads the number back out of the
				// name.
				BtSoundFX[i]			=  (SkinButton)
					Skin.RegisterObject(this, "SOUNDFX" + i.ToString(), Skin.ObjectType.Button, true);
				BtSoundFX[i].ClickEventHandler = new Skin.ClickEventHandler(this.OnSoundFXClick);
			}

			// Only sounds 6 and 7 accept dropped files, which OnSoundFXZDragDrop uploads into
			// SOUND_EVENT_6 and SOUND_EVENT_7.
			BtSoundFX[6].AllowDrop		= true;
			BtSoundFX[6].DragOver		+= new DragEventHandler(this.OnSoundFXZDragOver);
			BtSoundFX[6].DragDrop		+= new DragEventHandler(this.OnSoundFXZDragDrop);
			BtSoundFX[6].DragEnter		+= new DragEventHandler(this.OnSoundFXZDragEnter);

			BtSoundFX[7].AllowDrop		= true;
			BtSoundFX[7].DragOver		+= new DragEventHandler(this.OnSoundFXZDragOver);
			BtSoundFX[7].DragDrop		+= new DragEventHandler(this.OnSoundFXZDragDrop);
			BtSoundFX[7].DragEnter		+= new DragEventHandler(this.OnSoundFXZDragEnter);

            // Tooltips for the two drop targets are created here and stay for the whole run.
            ShowSoundFXToolTip(ref ToolTipSoundFX6, BtSoundFX[6], true);
            ShowSoundFXToolTip(ref ToolTipSoundFX7, BtSoundFX[7], true);

			// video FX

			for (int i = 0; i < 8; i++) {
				// OnVideoFXClick reads the digit after VIDEOFX to choose the filter.
				BtVideoFX[i]			=  (SkinButton)
					Skin.RegisterObject(this, "VIDEOFX" + i.ToString(), Skin.ObjectType.Button, true);
				BtVideoFX[i].ClickEventHandler = new Skin.ClickEventHandler(this.OnVideoFXClick);
			}

			// main screen

			ImgListScreen = (SkinImageList)
				Skin.RegisterObject(this, "VIDEO", Skin.ObjectType.ImageList, true);

			// Core receives the video surface's window handle, and the black overlay is sized and
			// placed over the same rectangle.
			Core.Instance.SetVideoHandle(ImgListScreen.Handle);
            ScreenOverlay_Init(ImgListScreen);

            // battery level displayed above picture 
            // also clickable to send the spykee to recharge

            ImgListBatteryLevel = (SkinImageList)
                Skin.RegisterObject(this, "POWER", Skin.ObjectType.ImageList, true);
            // Clicking the battery image goes to OnPowerClick, which can open the auto-parking
            // dialog.
            ImgListBatteryLevel.ClickEventHandler = new Skin.ImagelistClickEventHandler(this.OnPowerClick);
            ImgListBatteryLevel.Cursor = Cursors.Hand;

			// slider volume

			BtSlider				=  (SkinSlider)
				Skin.RegisterObject(this, "VOLUME", Skin.ObjectType.Slider, true);
			// OnVolumeUpdate cancels the skin's own handling and sends the volume only on mouse
			// up.
			BtSlider.EventHandler += new Skin.MouseEventHandler(this.OnVolumeUpdate);
			// The slider starts at the saved percentage.
			BtSlider.SetPos(iVolume100);
		
			// playlist

			this.Playlist.Init(this, this.Skin,
							   "PLAYLIST", "PREVIOUS", "NEXT", "PLAY", "SHUFFLE", "UPLOAD");

			// Leds

			this.Leds.Init(this, this.Skin,
						   "LED_FLASH", "LED_LEFT", "LED_RIGHT", "LEDS");

			this.Pad.Init(this, this.Skin,
						  "PAD_UP", "PAD_DOWN", "PAD_LEFT", "PAD_RIGHT", "TURBO");

			this.Skin.RegisterMouseMove_ChildWindow(ImgListScreen);
			this.Skin.RegisterMouseMove_ChildWindow(ImgListMotionLevel);
            
			// Clears the shared move state before the keyboard and joypad handlers are attached.
			this.MoveHandler.Reset();

            // Keyboard callbacks route moves, sounds and LED toggles through handlers that drop
            // them while the robot is deactivated.
            Keyboard.Init(this, 25);
            Keyboard.MoveCallback += new Keyboard.MoveEventHandler(KbMoveEventHandler);
            Keyboard.SoundCallback += new Keyboard.SoundEventHandler(KbSoundEventHandler);
            Keyboard.LedsCallback += new Keyboard.LedsEventHandler(KbLedsEventHandler);
            Joypad_Init();

			// console

			Log.Instance.WriteLine("console started");
			// From here on, Core events reach OnCoreEvent; every skinned control it updates
			// already exists at this point.
			Core.Instance.DefaultEventHandler = new Core.CoreEventHandler(OnCoreEvent);

			// First UpdateGUI runs while not connected, so all media buttons start disabled.
			UpdateGUI();

			// check Spykee properties

			Core.Instance.CheckSystemInfo();

			// timer

            Timer.Tick += new System.EventHandler(this.Timer_Tick);
            Timer.Interval = 1000;
            Timer.Enabled = true;

			// check for last version

			OnlineUpdate.Instance.VersionsURL = Config.VersionsURL;
			// Version-check state comes from config; Timer_Tick saves LastCheckTime back whenever
			// it changes and offers the updates that are found.
			OnlineUpdate.Instance.SetSoftwareVersion(Config.SoftwareVersion);
			OnlineUpdate.Instance.SetLastCheckTime(Config.LastUpdateCheckDate);
			OnlineUpdate.Instance.UpdateLastVersions();

		}
		
        #region Console timer

		/// <summary>
		/// Console timer tick event
		/// </summary>
		private void Timer_Tick(object sender, System.EventArgs e) {
            // mutex-like protection for reentrance
            if (HandlingTimerEvent == true){
                return;
            }
            HandlingTimerEvent = true;

			// First tick only: show the hidden window and open the connect dialog. Index 0 gets
			// past the connecting-state check in OnConnectClick.
			if(FirstTick) {
				FirstTick = false;
				Show();
				int Index = 0;
				OnConnectClick(null, ref Index);
			}

			// Runs on every tick, but returns at once unless the robot is connected, not charging
			// and not off.
			CheckBatteryLevel();
			if(OnlineUpdate.Instance.LastCheckTimeChanged == true) {
				OnlineUpdate.Instance.LastCheckTimeChanged = false;
				Config.LastUpdateCheckDate = OnlineUpdate.Instance.GetLastCheckTime();
				Config.Save(Core.Instance.ConfigFolder + Core.GUIConfigFile);
			}

            // Offered once per run, and only when a newer version exists, an update URL is
            // configured and no other dialog is open. Answering Yes minimises the window and opens
            // the URL.
            if (!HaveProposedSoftwareUpdate &&
                OnlineUpdate.Instance.NewSoftwareAvailable() &&
                !String.IsNullOrEmpty(Config.UpdateURL) && ModalDialogShown == false ) {

                HaveProposedSoftwareUpdate = true;
                ModalDialogShown = true;
                Activate();
                if (MessageBoxEx.Show("WndMain.InfoID.0",
                                      "Generic.Info", MessageBoxEx.MessageBoxExIcon.Question,
                                      "Generic.Yes", DialogResult.Yes,
                                      "Generic.No", DialogResult.No) ==
                    DialogResult.Yes) {
                    // minimize application
                    WindowState = FormWindowState.Minimized;
                    // go to website to update software
                    Log.Instance.WriteLine("opening update link: " + Config.UpdateURL);
                    GenericTools.OpenURL(Config.UpdateURL);
                }
                ModalDialogShown = false;
			}

			// Offered only to the admin login, at most once per connection, under the same URL and
			// dialog conditions as the software offer.
			if(!String.IsNullOrEmpty(Login) && Login == Core.AdminLogin &&
			   !HaveProposedFirmwareUpdate &&
				OnlineUpdate.Instance.NewFirmwareAvailable() &&
				!String.IsNullOrEmpty(Config.UpdateURL) && ModalDialogShown == false ) {

				HaveProposedFirmwareUpdate = true;
				ModalDialogShown = true;
				Activate();
                if (MessageBoxEx.Show("WndMain.InfoID.1",
                                      "Generic.Info", MessageBoxEx.MessageBoxExIcon.Question,
                                      "Generic.Yes", DialogResult.Yes,
                                      "Generic.No", DialogResult.No) ==
                    DialogResult.Yes) {
                    // minimize application
                    WindowState = FormWindowState.Minimized;
                    // go to website to update firmware
                    Log.Instance.WriteLine("opening update link: " + Config.UpdateURL);
                    GenericTools.OpenURL(Config.UpdateURL);
                }
                ModalDialogShown = false;
            }

            // After an authentication failure, OnCoreConnectEvent sets this flag so the next tick
            // reopens the connect dialog.
            if (DoReconnect) {
                DoReconnect = false;
                Connection_Start();
            }

            // Reuses the stored URI and credentials without any dialog, only for local: URIs. It
            // also turns off the admin-password notice for the connection that follows.
            if (DoSilentReconnect && URI.StartsWith("local:")) {
                // auto connect
                if (URI != null && Login != null && Password != null) {
                    Log.Instance.WriteLine("silent reconnect");
                    System.Threading.Thread.Sleep(100);
                    Core.Instance.CoreStart(URI, Login, Password);
                    BtConnect.SetIndex(1);
                }
                DoSilentReconnect = false;
                DoShowAdminWarning = false;
            }
            // Released at the end so the next tick runs its work again.
            HandlingTimerEvent = false;
        }
		#endregion

        #region Error overlay

        /// <summary>
        /// Creates the balloon tooltip on the first show and reuses it after that. Hiding disposes
        /// it and clears the field, so the next show builds a new one.
        /// </summary>
        private void ShowScreenOverlayToolTip(bool Show)
        {
            if (Show == true) {
                if (ScreenOverlayToolTip == null) {
                    ScreenOverlayToolTip = new ToolTip();
                    ScreenOverlayToolTip.BackColor = Color.FromArgb(200, 250, 10);
                    ScreenOverlayToolTip.AutoPopDelay = 5000;
                    ScreenOverlayToolTip.InitialDelay = 500;
                    ScreenOverlayToolTip.ReshowDelay = 500;
                    ScreenOverlayToolTip.ShowAlways = true;
                    ScreenOverlayToolTip.IsBalloon = true;
                }
                ScreenOverlayToolTip.SetToolTip(ImgListScreenOverlay,
                                      Localization.Instance.GetUIDText(
                                          "WndMain.InfoID.8"));
            }
            else {
                if (ScreenOverlayToolTip != null) {
                    ScreenOverlayToolTip.Hide(ImgListScreenOverlay);
                    ScreenOverlayToolTip.Dispose();
                    ScreenOverlayToolTip = null;
                }
            }
        }
        /// <summary>
        /// The overlay is a black PictureBox added over the video rectangle. It is hidden by
        /// sending it behind the other controls rather than through Visible, and shown with
        /// BringToFront.
        /// </summary>
        private void ScreenOverlay_Init(SkinImageList Screen) {
            ImgListScreenOverlay.BackColor = Color.Black;
            ImgListScreenOverlay.Size =
                new Size(Screen.Width, Screen.Height);
            ImgListScreenOverlay.Location =
                new Point(Screen.Location.X, Screen.Location.Y);
            ImgListScreenOverlay.TabIndex = 0;
            this.Controls.Add(ImgListScreenOverlay);
            ScreenOverlayHidden = true;
            ImgListScreenOverlay.SendToBack();
            ImgListScreenOverlay.Click += 
                new System.EventHandler(ImgListScreenOverlay_Click);
            
            Skin.RegisterMouseMove_ChildWindow(ImgListScreenOverlay);
        }

        /// <summary>
        /// While the robot is deactivated, a click on the overlay calls ChargeStop; otherwise
        /// clicks do nothing.
        /// </summary>
        private void ImgListScreenOverlay_Click(object sender, System.EventArgs e) {
            // allow disactivation while charging
            if (!IsActivated) {
                Core.Instance.ChargeStop();
            }
        }

        /// <summary>
        /// Calling this again swaps the image and disposes of the previous bitmap.
        /// </summary>
        private void ScreenOverlay_Show(string Filename, bool ClickCursor) {
            Log.Instance.WriteLine("ScreenOverlay_Show(" + Filename + ")");
            Image OldImage = ImgListScreenOverlay.Image;
            ImgListScreenOverlay.Image = GenericTools.LoadBitmap(Filename);
            if (OldImage != null) OldImage.Dispose();
            // Brought to the front on every call; the hand cursor is set only when asked, and
            // ScreenOverlay_Hide resets it.
            ImgListScreenOverlay.BringToFront();
            if (ClickCursor) {
                ImgListScreenOverlay.Cursor = Cursors.Hand;
            }
            ShowScreenOverlayToolTip(true);
            ScreenOverlayHidden = false;
        }

        private void ScreenOverlay_Hide() {
            Log.Instance.WriteLine("ScreenOverlay_Hide()");
            // Returns early when the overlay is already hidden, so the repeated calls from
            // UpdateGUI do no work.
            if (ScreenOverlayHidden) {
                return;
            }
            ImgListScreenOverlay.SendToBack();
            ImgListScreenOverlay.Image = null; // clearing memory
            ImgListScreenOverlay.Cursor = Cursors.Default;
            ShowScreenOverlayToolTip(false);
            ScreenOverlayHidden = true;
        }
        #endregion

		#region Multimedia services
		/// <summary>
		/// Used on deactivation and on disconnect, so the recording, the VoIP session, the LEDs and
		/// the drive never outlive the state that allowed them.
		/// </summary>
		private void ResetMultimediaServicesState() {
			Leds.Reset();
			// The pad's buttons go off and a zero move at the normal speed (1) is set, so the
			// robot does not keep driving on the last command, nor drive off on the next connection
			Pad.Reset();
			PadMoveHandler.Instance.Update(1, 0, 0);

			if(IsRecording) {
                Core.Instance.RecordStop();
				IsRecording = false;
                BtRecord.SetIndex(0);
			}

			if (IsVoIPStarted) {
				Core.Instance.VoIP_Stop();
				IsVoIPStarted = false;
                BtVoIP.SetIndex(0);
                BtVoIP2.SetIndex(0);
			}
		}
        #endregion

        #region GUI state
        /// <summary>
        /// Sets Enabled on each media control from IsConnected and IsActivated. When disconnected
        /// everything is off; when deactivated everything but the battery image is off; when
        /// activated everything is on. While connected it also shows or hides the overlay. The
        /// playlist, pad and LED groups refresh themselves at the end in every case.
        /// </summary>
        private void UpdateGUI() {
            if (!IsConnected) {
                BtSnapshot.Enabled = false;
                BtRecord.Enabled = false;
                BtVoIP.Enabled = false;
                BtVoIP2.Enabled = false;
                ImgListMotionLevel.Enabled = false;
                ImgListBatteryLevel.Enabled = false;
                BtMotionLevel.Enabled = false;
                BtMute.Enabled = false;
                BtSlider.Enabled = false;

                for (int i = 0; i < BtVideoFX.Length; i++) {
                    BtVideoFX[i].Enabled = false;
                }

                for (int i = 0; i < BtSoundFX.Length; i++) {
                    BtSoundFX[i].Enabled = false;
                }
            }
            else {
                #region Special graphic backgrounds
                // Overlay by state: off comes first, then deactivated and not charging, then
                // recharging; an activated robot hides the overlay.
                if (!IsActivated) {
                    if (IsOff) {
                        ScreenOverlay_Show(Core.Instance.ApplicationFolder +
							@"data\images\mode-off.png", true);
                    }
                    else if (!IsCharging) {
                        ScreenOverlay_Show(Core.Instance.ApplicationFolder +
							@"data\images\mode-deactivated.png", true);
                    }
                    else {
                        ScreenOverlay_Show(Core.Instance.ApplicationFolder +
							@"data\images\mode-recharging.png", true);
                    }
                }
                else {
                    ScreenOverlay_Hide();
                }
                #endregion

                #region Deactivated mode
                if (!IsActivated) {
                    BtVoIP.Enabled = false;
                    BtVoIP2.Enabled = false;
                    BtSnapshot.Enabled = false;
                    BtRecord.Enabled = false;
                    ImgListMotionLevel.Enabled = false;
                    ImgListBatteryLevel.Enabled = !IsActivated; // for charge
                    BtMotionLevel.Enabled = false;
                    BtMute.Enabled = false;
                    BtSlider.Enabled = false;

                    for (int i = 0; i < BtVideoFX.Length; i++) {
                        BtVideoFX[i].Enabled = false;
                    }
                    for (int i = 0; i < BtSoundFX.Length; i++) {
                        BtSoundFX[i].Enabled = false;
                    }
                }
                #endregion
                else { // activated mode
                    if (IsVoIPStarted) {
						BtVoIP.Enabled = true;
						BtVoIP2.Enabled = true;
					} else {
						BtVoIP.Enabled = true;
						BtVoIP2.Enabled = true;
					}

                    BtSnapshot.Enabled = true;
                    BtRecord.Enabled = true;
                    ImgListMotionLevel.Enabled = true;
                    ImgListBatteryLevel.Enabled = true;
                    BtMotionLevel.Enabled = true;
                    BtMute.Enabled = true;
                    BtSlider.Enabled = true;

                    for (int i = 0; i < BtVideoFX.Length; i++) {
                        BtVideoFX[i].Enabled = true;
                    }

                    for (int i = 0; i < BtSoundFX.Length; i++) {
                        BtSoundFX[i].Enabled = true;
                   }
                }
            } // end connected mode

            #region Update sugroups
            Playlist.UpdateGUI();
            Pad.UpdateGUI();
            Leds.UpdateGUI();
            #endregion
        }
		#endregion

        #region Sound fx

        /// <summary>
        /// Only file drops get a drop effect; any other data keeps the default effect, so the drop
        /// is refused.
        /// </summary>
        private void OnSoundFXZDragEnter(object Sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
                e.Effect = DragDropEffects.All;
            }
        }

        private void OnSoundFXZDragOver(object Sender, DragEventArgs e) {
        }

        /// <summary>
        /// Checks in order: connected, which target received the drop, a single file, the .mp3
        /// extension, and a size below Core.MaxSoundFXFileSize. Each failed check logs or shows an
        /// error and returns.
        /// </summary>
        private void OnSoundFXZDragDrop(object Sender, DragEventArgs e) {
            // get filename
            String[] FileNames = e.Data.GetData(DataFormats.FileDrop) as String[];

            if (!IsConnected) {
                return;
            }

            string Filename;
            Core.FileID ID;

            if (Sender == BtSoundFX[6]) {
                ID = Core.FileID.SOUND_EVENT_6;
            }
            else if (Sender == BtSoundFX[7]) {
                ID = Core.FileID.SOUND_EVENT_7;
            }
            else {
                Log.Instance.WriteLine("drop file on invalid object");
                return;
            }

            if (FileNames != null && FileNames.Length > 0) {

                Log.Instance.WriteLine("sound-fx: received " + FileNames.Length + " files");
                // A multi-file drop is refused with an error box when its first entry exists as a
                // file.
                if (FileNames.Length > 1 && File.Exists(FileNames[0])) {
                    ModalDialogShown = true;
                    Activate();
                    MessageBoxEx.Show("WndMain.ErrorID.9",
                                      "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                      "Generic.OK", DialogResult.OK);
                    ModalDialogShown = false;
                    return;
                }

                Filename = FileNames[0];
                Log.Instance.WriteLine("sound-fx: received file '" +
                                       Filename + "'");

                // check extension
                if (!Filename.ToLower().EndsWith(".mp3")) {
                    ModalDialogShown = true;
                    Activate();
                    MessageBoxEx.Show("WndMain.ErrorID.10",
                                      "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                      "Generic.OK", DialogResult.OK);
                    ModalDialogShown = false;
                    return;
                }

                // check 102.400 bytes max
                FileInfo fi = new FileInfo(Filename);
                // The limit is exclusive: a file exactly MaxSoundFXFileSize bytes long is refused.
                if (fi.Length >= Core.MaxSoundFXFileSize) {
                    Log.Instance.WriteLine("error: file size exceeded: " +
                                           fi.Length + "/" + Core.MaxSoundFXFileSize +
                                           " bytes");
                    ModalDialogShown = true;
                    Activate();
                    MessageBoxEx.Show("WndMain.ErrorID.1",
                                      "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                      "Generic.OK", DialogResult.OK);
                    ModalDialogShown = false;
                    return;
                }

                // Core runs the upload; the loop below polls every 100 ms until GetUploadPos
                // returns -1, so this handler does not return before the upload ends.
                Core.Instance.UploadFile(Filename, ID);
                int upos;

                // wait for termination
                while ((upos = Core.Instance.GetUploadPos()) != -1) {
                    Log.Instance.WriteLine("upload state: " + upos + " %");
                    System.Threading.Thread.Sleep(100);
                }
                Log.Instance.WriteLine("done");
            }
        }

        /// <summary>
        /// The ToolTip argument is passed by ref so the caller's field receives the new tooltip, or
        /// null after hiding.
        /// </summary>
        private void ShowSoundFXToolTip(ref ToolTip ToolTip, Control Control, bool Show) {

            if (Show) {
                if (ToolTip == null) {
                    ToolTip = new ToolTip();
                    ToolTip.BackColor = Color.FromArgb(200, 250, 10);
                    ToolTip.AutoPopDelay = 3000;
                    ToolTip.InitialDelay = 1000;
                    ToolTip.ReshowDelay = 500;
                    ToolTip.ShowAlways = true;
                    ToolTip.IsBalloon = true;
                }
                ToolTip.SetToolTip(Control,
                                   Localization.Instance.GetUIDText(
                                       "WndMain.InfoID.6"));
            }
            else {
                if (ToolTip != null) {
                    ToolTip.Hide(Control);
                    ToolTip.Dispose();
                    ToolTip = null;
                }
            }
        }

        #endregion

		#region Keyboard
		/// <summary>
		/// Escape closes the form and ends the process. Other keys go to Keyboard first, and only
		/// the keys it does not handle reach the base form.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			if (KeyData == Keys.Escape) {
				DialogResult = DialogResult.Cancel;
				Close();
				Environment.Exit(0);
			}
			return this.Keyboard.ProcessCmdKey(ref Msg, KeyData) ? true :
				base.ProcessCmdKey(ref Msg, KeyData);
		}

		/// <summary>
		/// Keyboard moves update both the on-screen pad and the shared move handler, and are
		/// dropped while the robot is deactivated.
		/// </summary>
		private void KbMoveEventHandler(int Speed, int Forward, int Turn) {
			if(!IsActivated) {
				return; // discard event
			}

			this.Pad.Update(Speed, Forward, Turn);
			this.MoveHandler.Update(Speed, Forward, Turn);
		}

		private void KbSoundEventHandler(int ID) {
			if(!IsActivated) {
				return; // discard event
			}

			Log.Instance.WriteLine("sound callback: id = " + ID);
			Core.Instance.PlaySound(ID);
		}

		private void KbLedsEventHandler(int ID) {
			if(!IsActivated) {
				return; // discard event
			}

			Log.Instance.WriteLine("leds callback: id = " + ID);
			this.Leds.SwitchState(ID);
		}

		#endregion
	
		#region Auto-parking
        
        /// <summary>
        /// Does nothing while another dialog is open. Once the dialog closes, IsCharging is set to
        /// false whatever the dialog did.
        /// </summary>
        private void AutoParking_ShowDefault(bool AutoCall) {
            if (ModalDialogShown) return;

            ModalDialogShown = true;
            AutoParkingWindow = new WndAutoParking();

            AutoParkingWindow.AutoCall = AutoCall;
            AutoParkingWindow.ShowDialog(this);

            IsCharging = false;
            AutoParkingWindow.Dispose();
            AutoParkingWindow = null;

            ModalDialogShown = false;
        }

        #endregion

		#region Battery monitoring
        /// <summary>
        /// Example: with MinBatteryLevel 20, a report of 15 shows the dialog once
        /// ShowAutoParkingAtTime has passed. The next chance comes 30 seconds after the dialog
        /// closes. Negative levels mean charging and never trigger it, and a new connection holds
        /// the dialog off for 8 seconds.
        /// </summary>
        private void CheckBatteryLevel() {
            if (!IsConnected || IsCharging || IsOff) {
                return;
            }

            long now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

            if (LastBatteryLevel < Config.MinBatteryLevel &&
                // exclude negative values (charging status)
                LastBatteryLevel >= 0 && ShowAutoParkingAtTime < now) {

                AutoParking_ShowDefault(true);
                // change detection after user was informed
                now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                ShowAutoParkingAtTime = now + 30;
            }
        }

        // user auto-parking click event handler
        private bool OnPowerClick(ref int Index) {
            // Ignored unless the robot is connected and activated, and ignored while charging; it
            // returns false in every case.
            Log.Instance.WriteLine("OnPowerClick()");
            if (!IsConnected || !IsActivated) {
                return false;
            }

            if (IsCharging) {
                Log.Instance.WriteLine("robot is charging, discard click");
            }
            else {
                AutoParking_ShowDefault(false /* not auto */);
            }
            return false;
        }

        /// <summary>
        /// In a POWER value, 0 and above is the level while discharging, and a negative value v
        /// means charging at level -v-1, so -1 is 0 and -81 is 80. Crossing between the two updates
        /// IsCharging and the overlay. The image index is ImgCount * level / 100, clamped to the
        /// last image: with 5 images, 73 gives 3, and 100 gives 5, which is clamped to 4.
        /// </summary>
        private void Power_Update(int BatteryLevel) {
            // A repeated identical report changes nothing.
            if (BatteryLevel == LastBatteryLevel) {
                return; // nothing to do
            }

            int MagnitudeLevel;

            if (BatteryLevel >= 0) { // discharging (not attached)
                MagnitudeLevel = BatteryLevel;
                if (IsCharging) {
                    IsCharging = false;
                    if (!IsActivated) {
                        ScreenOverlay_Show(
                            Core.Instance.ApplicationFolder +
							   @"data\images\mode-deactivated.png",
                            true);
                    }
                }
            }
            else { // charging (attached)
                MagnitudeLevel = (-BatteryLevel - 1);
                if (!IsCharging) {
                    IsCharging = true;
                    ScreenOverlay_Show(
                        Core.Instance.ApplicationFolder +
						   @"data\images\mode-recharging.png",
                        true);
                }
            }

            int ImgCount = ImgListBatteryLevel.Count;

            LastBatteryLevel = BatteryLevel;
            int img_index = ImgCount * MagnitudeLevel / 100;

            if (img_index >= ImgCount) {
                img_index = ImgCount - 1;
            }

            if (img_index != ImgListBatteryLevel.Index) {
                Log.Instance.WriteLine(
                    "update battery level to " + BatteryLevel + ", index " +
                    img_index);
                ImgListBatteryLevel.SetIndex(img_index);
            }
        }
        #endregion

		#region Multimedia services
		/// <summary>
		/// The picture is saved in Config.MediaFolder with the file prefix given here.
		/// </summary>
		private bool OnSnapshotClick(string Name, ref int Index) {
            Core.Instance.Snapshot(
                Config.MediaFolder,
                "spykee_pic");
            // The snapshot sound is played on the robot and camera.wav is played locally as shutter
            // feedback.
            Core.Instance.PlaySound((int)Core.FileID.SOUND_EVENT_SNAPSHOT);
			PlaySound(Core.Instance.ApplicationFolder + @"data\sounds\camera.wav");
			return true;
		}

		/// <summary>
		/// Toggles recording. Starting and stopping both play the record sound on the robot and
		/// bip.wav locally, then set the button image and the flag.
		/// </summary>
		private bool OnRecordClick(string Name, ref int Index) {
			if (!IsRecording) {

                Core.Instance.RecordStart(
                    Config.MediaFolder,
                    "spykee_rec");
    			Core.Instance.PlaySound((int)Core.FileID.SOUND_EVENT_RECORD);

				PlaySound(Core.Instance.ApplicationFolder + @"data\sounds\bip.wav");

				BtRecord.SetIndex(1);
				IsRecording = true;
			} else {
                Core.Instance.RecordStop();
				Core.Instance.PlaySound((int)Core.FileID.SOUND_EVENT_RECORD);

				PlaySound(Core.Instance.ApplicationFolder + @"data\sounds\bip.wav");

				BtRecord.SetIndex(0);
				IsRecording = false;
			}
			return false;
		}

		/// <summary>
		/// Remote connections show an information box before VoIP starts. Both buttons and the flag
		/// change together, and UpdateGUI then refreshes the enabled states.
		/// </summary>
		private bool OnVoIPClick(string Name, ref int Index) {
			if (!IsVoIPStarted) {
				if (!IsLocalConnection) {
                    MessageBoxEx.Show("WndMain.InfoID.10",
                                      "Generic.Info", MessageBoxEx.MessageBoxExIcon.Success,
                                      "Generic.OK", DialogResult.OK);
				}

				Core.Instance.VoIP_Start();
				BtVoIP.SetIndex(1);
				BtVoIP2.SetIndex(1);

				IsVoIPStarted = true;

			} else {
				Core.Instance.VoIP_Stop();
				BtVoIP.SetIndex(0);
				BtVoIP2.SetIndex(0);
				IsVoIPStarted = false;
			}

			UpdateGUI();

			return false;
		}
		#endregion

		#region Console events
		/// <summary>
		/// Core may raise events on another thread; InvokeRequired routes the same event through
		/// Invoke, which blocks the caller until the UI thread has handled it.
		/// </summary>
		private void OnCoreEvent(Core.CoreEvent e) {
            if (this.InvokeRequired) { // invoke from another thread
                Core.CoreEventHandler D = new Core.CoreEventHandler(OnCoreEvent);
                this.Invoke(D, new object[] { e });
                return;
            }

			Log.Instance.WriteLine("OnCoreEvent()");

			if(e.Type == Core.CoreEventType.CONNECTED ||
				e.Type == Core.CoreEventType.CONNECTION_ERROR) {
				OnCoreConnectEvent(e);
            } else if (e.Type == Core.CoreEventType.POWER) {
                // The cast keeps the bits of the unsigned value, so 0xFFFFFFFF becomes -1, the
                // charging-at-0 value that Power_Update expects.
                int Level = (int)e.Uint32; // convert to signed
                Power_Update(Level);
            }
            else if (e.Type == Core.CoreEventType.AUTOPARKING) {
                Log.Instance.WriteLine("warning: handling autoparking event in main window: " +
                                       e.Uint32);
                // CHARGING is ignored; other values fall through to the end of the handler with
                // only the warning logged.
                if (e.Uint32 == (uint)Core.AutoparkingSubeventType.CHARGING) {
                    return;
                }
            }
            else if (e.Type == Core.CoreEventType.ACTIVATED_CHANGED) {
                // Any nonzero value means activated; becoming activated also clears IsOff.
                IsActivated = (e.Uint32 == 0) ? false : true;
                if (IsActivated) {
                    IsOff = false;
                }
                Log.Instance.WriteLine("activated status changed: " +
                                       IsActivated.ToString().ToLower());
                // Passes the new state to an open auto-parking dialog.
                if (AutoParkingWindow != null) {
                    AutoParkingWindow.Activate(IsActivated);
                }
                if (!IsActivated) {
					// On deactivation, running media and the drive are stopped.
					ResetMultimediaServicesState();
				}

                UpdateGUI();
            }
            else if (e.Type == Core.CoreEventType.BATTERY_OFF) { // bottom indicator off
                // BATTERY_OFF sets IsOff only while deactivated; while activated it is logged as
                // an error and IsOff stays as it was.
                if (IsActivated) {
                    Log.Instance.WriteLine("error: BATTERY_OFF received when activated");
                }
                else {
                    IsOff = true;
                    Log.Instance.WriteLine("status changed: battery is off");
                }
                UpdateGUI();
            }
            else {
                // Event types not handled above are only logged, along with their message when
                // there is one.
                if (e.Msg != null) {
                    Log.Instance.WriteLine("unhandled event " + e.Type.ToString() +
                                           " [" + e.Msg + "]");
                }
                else {
                    Log.Instance.WriteLine("unhandled event " + e.Type.ToString());
                }
            }
		}
		#endregion
		
		#region Config dialog
		/// <summary>
		/// Configuration dialog button handler
		/// </summary>
		private bool OnConfigClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnConfigClick()");
			BtConfig.SetIndex(1);
			string LastTag = Config.Language;

			// WndConfig gets the same Config object; its Language is compared with LastTag after
			// the dialog closes.
			WndConfig wnd = new WndConfig(Config, Login, IsLocalConnection, SkinList, SkinID, IsOff);

			ModalDialogShown = true;

			wnd.ShowDialog(this);

			// On OK, a changed language tag is applied if localization knows it, otherwise the old
			// tag is put back. Config is then saved and the joypad is selected again. Cancel saves
			// nothing.
			if(wnd.DialogResult == DialogResult.OK) {
				if(Config.Language != LastTag) {
					int LanguageID = Localization.Instance.GetLanguageIDFromTag(Config.Language);
					if(LanguageID == -1) {
						Log.Instance.WriteLine("language '" +Config.Language + "' not found in localization");
						Config.Language = LastTag;
					} else {
						Log.Instance.WriteLine("using new language '" + Config.Language + "'");
						Localization.Instance.Use(LanguageID);
					}
				}
				Config.Save(Core.Instance.ConfigFolder + Core.GUIConfigFile);
				Joypad_SetID(Config.JoypadID);
			}

			wnd.Close();
			wnd.Dispose();

			ModalDialogShown = false;

			BtConfig.SetIndex(0);
			return false;
		}
		#endregion

		#region Minimize
		private bool OnMinimizeClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnMinimizeClick()");
			WindowState = FormWindowState.Minimized;
			return true;
		}
		#endregion

		#region Close
		/// <summary>
		/// Ends the process at once, without closing the form or saving config.
		/// </summary>
		private bool OnCloseClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnCloseClick()");
			System.Environment.Exit(0);
			return true;
		}
		#endregion

		#region Volume slider
		/// <summary>
		/// The percentage is 100 * iPos / iRange with integer division: position 45 of 90 gives 50,
		/// and position 1 of 3 gives 33.
		/// </summary>
		private void OnVolumeUpdate(int iPos, int iRange, int MouseEventType, ref bool CancelEvent) {
			iVolume100 = 100 * iPos / iRange;
			string MouseAction = "???";
			switch(MouseEventType) {
				case (int)Skin.MouseEvent.MouseUp:
					MouseAction = "up";
					break;
				case (int)Skin.MouseEvent.MouseDown:
					MouseAction = "down";
					break;
				case (int)Skin.MouseEvent.MouseMove:
					MouseAction = "move";
					break;
			}
			Log.Instance.WriteLine("Volume: " + iVolume100 + "%, mouse action: " + MouseAction);
			// override default skin mouse event handler
			CancelEvent = true;
			// Only mouse-up sends the volume to the robot; down and move just update the
			// stored value.
			if(MouseEventType == (int)Skin.MouseEvent.MouseUp) {
				Core.Instance.SetVolume(iVolume100);
			}
		}
		#endregion
		
        #region Connection
		/// <summary>
		/// Stops Core, then resets local state: the motion detector goes off, mute is cleared, the
		/// credentials are dropped, the overlay is hidden, recording and VoIP stop, the tooltip is
		/// removed and the controls are disabled.
		/// </summary>
		private void Connection_Stop() {
			Core.Instance.CoreStop();

			IsConnected = false;
			EnableMotionDetector(false);
			if (Mute) {
				Mute = false;
				BtMute.SetIndex(0);
			}
			BtConnect.SetIndex(0);
            Login = null;
            Password = null;
            IsLocalConnection = true;

            // restore main screen

            ScreenOverlay_Hide();

            // Remove warning floating balloon
			ResetMultimediaServicesState();
            ShowConnectionToolTip(false);

			UpdateGUI();
		}

		/// <summary>
		/// Shows the connect dialog. A local entry needs both a UID and an IP; a remote one needs
		/// only a UID. Credentials come from the login dialog unless Config forces both of them. If
		/// the login is cancelled, leaving Login or Password null, no connection is started.
		/// </summary>
		private void Connection_Start() {
			string TmpUID;
			string IP;
			int forward_port = 0;

            UID			=  null;

			bool IsLocalUID;
			WndConnect wnd			= new WndConnect();
			ModalDialogShown = true;
			wnd.ShowDialog(this);
            TmpUID = wnd.UID;
            IP = wnd.IP;
            forward_port = wnd.ForwardPort;
			IsLocalUID = wnd.IsLocal;
			wnd.Dispose();

			ModalDialogShown = false;

			if (!String.IsNullOrEmpty(TmpUID) && !String.IsNullOrEmpty(IP) &&
                IsLocalUID != false) {
				Log.Instance.WriteLine("connecting to local robot ["
					+ TmpUID + "/" + IP + "]");

				// local
				if (String.IsNullOrEmpty(Config.ForcedLogin) || String.IsNullOrEmpty(Config.ForcedPassword)) {
					WndLogin Wnd	= new WndLogin();
					Wnd.IsLocalConnection = true;

					ModalDialogShown = true;
					Wnd.ShowDialog(this);
					Login		= Wnd.Login;
					Password	= Wnd.Password;
					Wnd.Dispose();
					ModalDialogShown = false;
				} else {
					Login		= Config.ForcedLogin;
					Password	= Config.ForcedPassword;
				}

				if(Login != null && Password != null) {
					// Local connections use the IP from the dialog; the button goes to 1 whatever
					// CoreStart returns.
					URI = "local:" + IP;
					IsLocalConnection = true;
					Log.Instance.WriteLine("using login " + Login);
					UID = TmpUID;
					Core.Instance.CoreStart(URI, Login, Password);
					BtConnect.SetIndex(1);
				} // else cancel
			} else if(!String.IsNullOrEmpty(TmpUID) && IsLocalUID == false) {
				Log.Instance.WriteLine("connecting to remote robot [" + TmpUID + "]");

				if (String.IsNullOrEmpty(Config.ForcedLogin) || String.IsNullOrEmpty(Config.ForcedPassword)) {
					WndLogin Wnd		= new WndLogin();
					Wnd.IsLocalConnection = false;

					ModalDialogShown = true;
					Wnd.ShowDialog(this);
					Login		= Wnd.Login;
					Password	= Wnd.Password;
					Wnd.Dispose();
					ModalDialogShown = false;
				} else {
					Login		= Config.ForcedLogin;
					Password	= Config.ForcedPassword;
				}

				if(Login != null && Password != null) {
						// IP/Name
						if (TmpUID.IndexOf(':') > 0 || TmpUID.IndexOf('.') > 0) {
							// The port falls back to 9001 when it is missing, cannot be parsed, or
							// lies outside 1 to 65535. For example, "abc:70000" gives host abc and
							// port 9001.
							int default_port = 9001;
							int pos = TmpUID.IndexOf(':');
							string host;
							int port;
							if (pos < 0) {
								host = TmpUID;
								port = default_port;
							}
							else {
								host = TmpUID.Substring(0, pos);
								try {
									port = int.Parse(TmpUID.Substring(pos+1));
								} catch (Exception e) {
									Log.Instance.Write(e);
									port = default_port;
								}
							}
							if (port <= 0 || port >= (1 << 16)) {
								port = default_port;
							}
							// A valid IP or hostname gives a direct: URI; otherwise the whole UID
							// is still sent as remote:.
							if (StringTools.CheckIP(host)) {
								Log.Instance.WriteLine("host is a valid IP address: [" + host + "]");
								URI = "direct:" + host + ":" + port;
							} else if(StringTools.CheckHost(host)) {
								Log.Instance.WriteLine("host is a valid hostname: [" + host + "]");
								URI = "direct:" + host + ":" + port;
							} else {
								Log.Instance.WriteLine("UID is neither a valid hostname, nor a valid IP address: [" + TmpUID + "]");
								URI = "remote:" + TmpUID;
							}
						} else {
							URI = "remote:" + TmpUID;
						}
					Log.Instance.WriteLine("URI: " + URI);
					IsLocalConnection = false;
					Log.Instance.WriteLine("using login " + Login);
					UID = TmpUID;

					// A nonzero forward port from the dialog replaces the rule set from config at
					// startup; zero sets it to an empty string.
					if (forward_port != 0) {
						Core.Instance.SetConfigParameter("port-forwarding-rule",
                            forward_port.ToString());
					} else {
						Core.Instance.SetConfigParameter("port-forwarding-rule", "");
					}

					// On this path the button goes to 1 only if CoreStart succeeds, and Core then
					// reports whether the link is local.
					if(Core.Instance.CoreStart(URI, Login, Password)) {
						BtConnect.SetIndex(1);
						IsLocalConnection = Core.Instance.IsLocalConnection();
					} else {
						Log.Instance.WriteLine("error: CoreStart()");
					}
				} // else cancel
			} else {
				Log.Instance.WriteLine("empty selection");
			}
		}

		/// <summary>
		/// When connected, this disconnects. Otherwise it starts a connection unless the button is
		/// in its connecting state (1) or a reconnect is pending. Example: the first tick passes
		/// Index 0 while not connected, so the dialog opens.
		/// </summary>
		private bool OnConnectClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnConnectClick(" + Index + ")");

			DoShowAdminWarning = true;

			Log.Instance.WriteLine("state:");
			Log.Instance.WriteLine("  IsConnected: " + IsConnected);
			Log.Instance.WriteLine("  Index: " + Index);
			Log.Instance.WriteLine("  DoReconnect: " + DoReconnect);
			Log.Instance.WriteLine("  DoSilentReconnect: " +
                DoSilentReconnect);

			if(IsConnected) {
				Connection_Stop();
			} else if(Index != 1 /* gui request during connection */ &&
                      DoReconnect == false && DoSilentReconnect == false) {
                Connection_Start();
			}
			return false;
		}

        /// <summary>
        /// Puts the "WndMain.InfoID.7" text followed by the UID on the connect button. Asking to
        /// show it with no UID only logs a line.
        /// </summary>
        private void ShowConnectionToolTip(bool Show)
        {
            Log.Instance.WriteLine("ShowConnectionToolTip(" + Show.ToString().ToLower() + ")");
            if (Show) {
                if (String.IsNullOrEmpty(UID)) {
                    Log.Instance.WriteLine("error: UID not set");
                    return;
                }
                if (ToolTipConnection == null) {
                    ToolTipConnection = new ToolTip();
                    ToolTipConnection.BackColor = Color.FromArgb(200, 250, 10);
                    ToolTipConnection.AutoPopDelay = 5000;
                    ToolTipConnection.InitialDelay = 500;
                    ToolTipConnection.ReshowDelay = 500;
                    ToolTipConnection.ShowAlways = true;
                    ToolTipConnection.IsBalloon = true;
                }
                ToolTipConnection.SetToolTip(BtConnect, 
                    Localization.Instance.GetUIDText("WndMain.InfoID.7") +
                    UID);
            }
            else {
                if (ToolTipConnection != null) {
                    ToolTipConnection.Hide(BtConnect);
                    ToolTipConnection.Dispose();
                    ToolTipConnection = null;
                }
            }
        }

		private void OnCoreConnectEvent(Core.CoreEvent e) {
			Log.Instance.WriteLine("OnCoreConnectEvent()");

			if(e.Type == Core.CoreEventType.CONNECTED) {
				
				// Notice about the default admin credentials; it is skipped after a silent
				// reconnect.
				if(Login == Core.AdminLogin && Password == Core.AdminDefaultPassword && DoShowAdminWarning) {
					MessageBoxEx.Show("WndMain.InfoID.9",
									  "Generic.Info", MessageBoxEx.MessageBoxExIcon.Success,
									  "Generic.OK", DialogResult.OK);
				}

				Log.Instance.WriteLine("connected to " + URI);
				BtConnect.SetIndex(2);

				// The low-battery dialog is held off for 8 seconds after connecting.
				ShowAutoParkingAtTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + 8; // seconds
				IsConnected = true;

				// check firmware update
				string FirmwareVersion = Core.Instance.GetFirmwareVersion();
				// The firmware offer is re-armed for each connection.
				HaveProposedFirmwareUpdate = false;
				OnlineUpdate.Instance.SetFirmwareVersion(FirmwareVersion);

				// send motor speed after connection
				if(! String.IsNullOrEmpty(FirmwareVersion)) {
					// Motor speed is sent only when the firmware version parses and is at least
					// 1.0.18.
					System.Version V = GenericTools.GetVersion(FirmwareVersion);
					if(V != null && V >= GenericTools.GetVersion("1.0.18")) {
						Log.Instance.WriteLine("firmware supports motor-speed messages");
						Core.Instance.SendMsg(18, Config.MotorSpeed);
					}
				}

                // update activated mode
				IsActivated = Core.Instance.IsActivated();
				if (IsActivated) {
					IsOff = false;
				}
				Log.Instance.WriteLine("activated status: " + IsActivated.ToString().ToLower());

                // update GUI
                ShowConnectionToolTip(true);
                UpdateGUI();

				// reapply saved audio parameters

				Core.Instance.SetVolume(iVolume100);
				if(Mute && Core.Instance.Mute(1)) {
					Mute = true;
					BtMute.SetIndex(1);
				}
			} else if(e.Type == Core.CoreEventType.CONNECTION_ERROR) {
                // An error resets the connection flags and any pending reconnect. A message box
                // for the error type appears only if no other dialog is open. Afterwards the
                // overlay, media services, tooltip and controls are cleared in every case.
                Log.Instance.WriteLine("connection error: " + e.Uint32);
				BtConnect.SetIndex(0);
				IsConnected = false;
				DoReconnect = false;
				DoSilentReconnect = false;

                // avoid reentrance with modal dialog
                if (ModalDialogShown == false) {
                    ModalDialogShown = true;
                    Core.ConnectionErrorType ErrorType =
                        (Core.ConnectionErrorType)e.Uint32;
                    switch (ErrorType) {
                        case Core.ConnectionErrorType.AUTHENTICATION_FAILURE:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.2",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            // After a failed login, the next timer tick reopens the connect
                            // dialog.
                            DoReconnect = true;
                            break;
                        case Core.ConnectionErrorType.AUTHENTICATION_REFUSED:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.8",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        case Core.ConnectionErrorType.INTERNAL:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.3",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        case Core.ConnectionErrorType.RECIPIENT_NOT_FOUND:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.7",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        case Core.ConnectionErrorType.RECIPIENT_NOT_AVAILABLE:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.4",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        case Core.ConnectionErrorType.CONNECTION_WITH_CB:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.6",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        case Core.ConnectionErrorType.TIMEOUT:
                            Activate();
                            MessageBoxEx.Show("WndMain.ErrorID.5",
                                              "Generic.Error", MessageBoxEx.MessageBoxExIcon.OK,
                                              "Generic.OK", DialogResult.OK);
                            break;
                        default:
                            // Unlisted errors give no message box; a local connection started
                            // with a local URI, the only kind the tick takes, reconnects silently.
                            if (IsLocalConnection && URI.StartsWith("local:")) {
                                DoSilentReconnect = true;
                            }
                            break;
                    }
                    ModalDialogShown = false;
                }

                ScreenOverlay_Hide();
                ResetMultimediaServicesState();
                ShowConnectionToolTip(false);
                UpdateGUI();
			}
		}
		#endregion
		
		#region Local playback
		/// <summary>
		/// Plays asynchronously through winmm; a missing file is logged and nothing plays.
		/// </summary>
		public void PlaySound(string Filename) {
			Log.Instance.WriteLine("playing local sound " + Filename);
			if (!File.Exists(Filename)) {
				Log.Instance.WriteLine("error: file not found: " + Filename);
				return;
			}
			_PlaySound(Filename, 0, SND_FILENAME | SND_ASYNC);
		}
		#endregion

		#region Motion detector
		/// <summary>
		/// The attachment file must exist. The method returns false for a missing file or any
		/// exception, and true once SmtpClient.Send returns.
		/// </summary>
		public bool SendMail(string From, string To, string Subject, string Body,
			string SMTPServer, string Attachment) {

			if (!File.Exists(Attachment)) {
				Log.Instance.WriteLine("error: send mail: attachment not found: " + Attachment);
				return false;
			}

			try {
				MailMessage Mail = new MailMessage();
                Mail.From = new MailAddress(From);
                Mail.To.Add(new MailAddress(To));
                Mail.Attachments.Add(new Attachment(Attachment));
                Mail.Subject = Subject;
                Mail.Body = Body;
                SmtpClient Client = new SmtpClient(SMTPServer);

                Log.Instance.WriteLine("send mail: begin");
                // Disposing the message closes the snapshot it attaches.
                using (Mail)
                using (Client)
                    Client.Send(Mail);
                Log.Instance.WriteLine("send mail: done");

                return true;
            }
			catch (SmtpException ex) {
				Log.Instance.WriteLine("error: send mail");
				Log.Instance.WriteLine(ex.Message);
                return false;
            }
            catch (Exception ex) {
				Log.Instance.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Smoothing per tick: a higher reading is taken at once, while a lower one is blended as
        /// (UpdateRatio*old + (100-UpdateRatio)*new)/100. With UpdateRatio 80, old 50 and new 0,
        /// the result is 40, then 32 on the next tick, so the level decays gradually.
        /// </summary>
        private void OnMotionDetectorTimer(object sender, System.EventArgs e) {
            if (!MotionDetectorEnabled) {
                return;
            }

            if (IsConnected) {
                int NewMotionLevel = Core.Instance.MotionDetectorLevel();
                Log.Instance.WriteLine("motion detector: old = " + MotionLevel +
                                       ", core new = " + NewMotionLevel);
                if (NewMotionLevel > MotionLevel) {
                    MotionLevel = NewMotionLevel;
                }
                else {
                    MotionLevel =
                        (Config.UpdateRatio * MotionLevel +
                            (100 - Config.UpdateRatio) * NewMotionLevel) / 100;
                }

                Log.Instance.WriteLine("motion detector: new = " + MotionLevel);
                MotionLevel_Set(MotionLevel);

                // An alarm fires when the level is above DetectThreshold, no alarm is active, and
                // more than DetectDelay ms have passed since the last one. It takes a snapshot,
                // and depending on config plays alarm.wav and mails the snapshot.
                if (MotionLevel > Config.DetectThreshold) {

                    if (!MotionDetected) {
                        // In milliseconds, the unit DetectDelay is compared in.
                        long CurrentTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

                        if (CurrentTime - LastMotionDetected > Config.DetectDelay) {

                            MotionDetected = true;
                            LastMotionDetected = CurrentTime;

                            Log.Instance.WriteLine("motion detector: event up");

                            // take snapshot
                            string Att =
                                Core.Instance.Snapshot(Config.MediaFolder,
                                    "spykee_vsu");
                            Log.Instance.WriteLine(
                                "snapshot file: " + Att);

                            // play local audio file
                            if (Config.PlaySound) {
                                PlaySound(Core.Instance.ApplicationFolder +
									   @"data\sounds\alarm.wav");
                            }

                            // send mail
                            if (Config.SendMail) {
                                SendMail(
                                    Config.MailFrom,
                                    Config.MailTo,
                                    Config.MailSubject,
                                    Localization.Instance.GetUIDText(
                                        "WndMain.InfoID.11"),
                                    Config.SMTPServer,
                                    Att);
                            }
                        }
                        else {
                            Log.Instance.WriteLine("motion detector: cancel event");
                        }
                    }
                }
                // MotionDetected is cleared only below UndetectThreshold, so levels between the
                // two thresholds neither raise nor clear an alarm.
                if (MotionLevel < Config.UndetectThreshold) {
                    if (MotionDetected) {
                        Log.Instance.WriteLine("motion detector: event down");
                    }
                    MotionDetected = false;
                }
            }
            else {
                // While disconnected, the gauge is drawn at zero.
                MotionLevel_Set(0);
            }
        }

		/// <summary>
		/// Calling with the current state does nothing. Enabling removes the Tick handler before
		/// adding it, so the handler stays attached once however often the detector is toggled;
		/// disabling stops the timer and resets the gauge.
		/// </summary>
		private void EnableMotionDetector(bool Enable) {
			if(Enable == MotionDetectorEnabled) {
				return; // nothing to do
			} else if(!MotionDetectorEnabled) { // activation
				Core.Instance.MotionDetectorEnable(true);

				BtMotionLevel.SetIndex(1);

				MotionDetectorEnabled = true;
				MotionDetectorTimer.Interval = Core.MotionDetectorUpdateInterval;
				MotionDetectorTimer.Tick -= new System.EventHandler(this.OnMotionDetectorTimer);
				MotionDetectorTimer.Tick += new System.EventHandler(this.OnMotionDetectorTimer);
				MotionDetectorTimer.Enabled = true;
			} else { // deactivation
				MotionDetectorTimer.Enabled = false;
				MotionDetectorEnabled = false;
				BtMotionLevel.SetIndex(0);
				MotionLevel_Set(0);
			}
        }

		private bool OnMotionClick(string Name, ref int Index) {
			// invert detection state
			EnableMotionDetector(!MotionDetectorEnabled);
			return false;
		}

        /// <summary>
        /// The image index is Level100 * MotionDetectorWarnImageID / DetectThreshold, clamped to
        /// the list. A level equal to DetectThreshold selects image MotionDetectorWarnImageID, and
        /// half that level selects about half that index.
        /// </summary>
        private void MotionLevel_Set(int Level100) {

			int ImgCount	= ImgListMotionLevel.Count;
			int ImgIndex	= Level100 * Core.MotionDetectorWarnImageID / Config.DetectThreshold;

			if (ImgIndex < 0) {
				ImgIndex = 0;
			}
			if (ImgIndex >= ImgCount) {
				ImgIndex = ImgCount - 1;
			}

			ImgListMotionLevel.SetIndex(ImgIndex);
		}
		#endregion

		#region Sound FX
		/// <summary>
		/// "SOUNDFX" is seven characters long, so Substring(7,1) is the button's digit; SOUNDFX3
		/// plays sound 3 on the robot.
		/// </summary>
		private bool OnSoundFXClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnSoundFXClick(" + Name + ")");
			if(!Name.StartsWith("SOUNDFX")) {
				return true;
			}

			int i = int.Parse(Name.Substring(7,1));
			if (i >= 0 && i <= 7) { // surplus check
				Log.Instance.WriteLine("play sound " + i);
				Core.Instance.PlaySound(i);
			}

			return true;
		}
		#endregion

		#region Mute
		private bool OnMuteClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnMuteClick()");
			if(Mute) {
				if(Core.Instance.Mute(0)) {
					Mute = false;
					Index = 0;
				}
			} else {
				if(Core.Instance.Mute(1)) {
					Mute = true;
					Index = 1;
				}
			}

			return true;
		}
		#endregion

		#region Video FX
		/// <summary>
		/// Every video filter is unregistered first. Turning a button on (Index 0) resets the other
		/// buttons' images and sets Index to 1 only if RegisterVideoFilter succeeds. Turning it off
		/// leaves no filter registered.
		/// </summary>
		private bool OnVideoFXClick(string Name, ref int Index) {
			Log.Instance.WriteLine("OnVideoFXClick(" + Name + ")");
			if(!Name.StartsWith("VIDEOFX")) {
				return true;
			}

			int i = int.Parse(Name.Substring(7,1));
			if (i >= 0 && i <= 7) { // surplus check
				// unregister all 
				Core.Instance.UnregisterAllVideoFilters();

				if(Index == 0) { //change state to on
					SkinButton B = null;

					// change others states to off
					Log.Instance.WriteLine("switch to video fx " + i);
					for(int j = 0 ; j < 8; j++) {
						if(j != i) {
							B = BtVideoFX[j];
							if(B.Index != 0) {
								B.SetIndex(0);
							}
						}
					}

					if(Core.Instance.RegisterVideoFilter(i)) {
						Index = 1;
					}

				} else {
					Log.Instance.WriteLine("disable video fx "  + i);
					Index = 0;
				}

			}

			return true;
		}
		#endregion

        #region Joypad
        private void Joypad_Init() {
            Joypad.EventHandler += new Joypad.JoypadEventHandler(OnJoypadEvent);
        }

        /// <summary>
        /// Each axis maps to -1, 0 or +1 with a dead band between the limits. X below 0x3FFF gives
        /// turn -1 and above 0xBFFE gives +1; Y below 0x3FFF gives forward +1 and above 0xBFFE
        /// gives -1. Speed is whatever the move handler already holds.
        /// </summary>
        private void OnJoypadEvent(uint XPos, uint YPos, uint ZPos, uint ButtonsMask) {
            int speed, forward, turn;

            speed = MoveHandler.Speed;

            turn = 0;
            if (XPos < 0x3FFF) {
                turn = -1;
            }
            else if (XPos > 0xBFFE) {
                turn = +1;
            }
            forward = 0;
            if (YPos < 0x3FFF) {
                forward = +1;
            }
            else if (YPos > 0xBFFE) {
                forward = -1;
            }
            if (!IsActivated) {
                return; // discard event
            }

            Pad.Update(speed, forward, turn);
            MoveHandler.Update(speed, forward, turn);

            // Buttons 0 to 2 toggle LEDs 0 to 2 on each event in which their bit is set.
            if ((ButtonsMask & (1 << 0)) != 0) {
                Leds.SwitchState(0);
            }
            if ((ButtonsMask & (1 << 1)) != 0) {
                Leds.SwitchState(1);
            }
            if ((ButtonsMask & (1 << 2)) != 0) {
                Leds.SwitchState(2);
            }
        }

        /// <summary>
        /// Stops the current polling first, so polling restarts only for the new ID; a negative ID
        /// means no joypad.
        /// </summary>
        private void Joypad_SetID(int ID)
        {
            Joypad.StopHandleEvents();
            if (ID >= 0)
            {
                Log.Instance.WriteLine("using joypad id " + ID);
                Joypad.SetJoypadID(ID);
                Joypad.StartHandleEvents(25);
            }
            else
            {
                Log.Instance.WriteLine("using no joypad");
            }
		}
		#endregion
	}
}

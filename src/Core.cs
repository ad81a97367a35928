/*
 * Wraps a native control library in a single managed object and resolves where the program keeps
 * its files. ConfigFolder finds or builds the per-user configuration folder and must be read
 * before Init, because Init passes the cached folder to the library before registering the event
 * callback. After that, native events come in through _CoreEventHandler, which copies each one
 * into a managed CoreEvent and routes it to one of the public handler fields, falling back to
 * DefaultEventHandler. The remaining public methods mostly forward straight to the native entry
 * points; Move, Snapshot and RecordStart add a little logic of their own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Global
{
	public sealed class Core
	{
		public const int MaxAccounts = 8;
		public const int MaxWirelessFavorite = 8;
		public const int MaxLoginLength = 10;
		public const int MaxPasswordLength = 10;
		public const int MaxSSIDLength = 16;
		public const int MaxUIDLength = 32;
		/// <summary>
		/// Size limits in bytes.
		/// </summary>
		public const int MaxPlaylistFileSize = 8388608; // 8Mo (8*1024*1024 = 8388608)
		public const int MaxSoundFXFileSize = 102400;   // 100Ko (100*1024 = 0102400)
		/// <summary>
		/// Bounds for wireless power in dB, the unit that POWER events carry in Uint32.
		/// </summary>
		public const int MinWirelessPower = -70;
		public const int MaxWirelessPower = -20;
		/// <summary>
		/// The GUI and core file names are joined to the program folder for the base copies and to
		/// the config folder for the user copies in ConfigFolder.
		/// </summary>
		public const string GUIConfigFile = "gui.cfg";
		public const string CoreConfigFile = "core.cfg";
		public const string HistoryFile = "history.cfg";
		public const string PlaylistFile = "playlist.cfg";
		public const string DefaultMediaFolder = "Media";
		public const int MotionDetectorUpdateInterval = 100;
		public const int MotionDetectorWarnImageID = 6;
		public const string AdminLogin = "admin";
		public const string AdminDefaultPassword = "admin";
		/// <summary>
		/// Every DllImport below binds to this library by file name, so the loader has to find it
		/// on the first native call.
		/// </summary>
		private const string CoreLib = "core.dll";
		public enum AutoParkingStatus
		{
			NONE,
			ERROR,
			DONE,
			NOT_FOUND
		};
		public enum LedID
		{
			FLASH,
			LEFT,
			RIGHT
		};
		/// <summary>
		/// Passed to the upload call as a plain int: sound slots are 0 to 7, the snapshot and
		/// record sounds are 16 and 17, MUSIC is 64, and CONFIG and FIRMWARE follow implicitly as
		/// 65 and 66.
		/// </summary>
		public enum FileID
		{
			SOUND_EVENT_0 = 0,
			SOUND_EVENT_1 = 1,
			SOUND_EVENT_2 = 2,
			SOUND_EVENT_3 = 3,
			SOUND_EVENT_4 = 4,
			SOUND_EVENT_5 = 5,
			SOUND_EVENT_6 = 6,
			SOUND_EVENT_7 = 7,
			SOUND_EVENT_SNAPSHOT = SOUND_EVENT_0 + 16,
			SOUND_EVENT_RECORD = SOUND_EVENT_0 + 17,
			MUSIC = 64,
			CONFIG,
			FIRMWARE
		};
		/// <summary>
		/// Numbered from 0 in declaration order; according to the CoreEventType comments, a
		/// CONNECTION_ERROR event carries one of these values in Uint32.
		/// </summary>
		public enum ConnectionErrorType : uint
		{
			INTERNAL,
			TIMEOUT,
			RECIPIENT_NOT_FOUND,
			AUTHENTICATION_FAILURE,
			CONNECTION_CLOSED,
			CONNECTION_WITH_CB,
			RECIPIENT_NOT_AVAILABLE,
			AUTHENTICATION_REFUSED
		};
		/// <summary>
		/// Sub-codes carried in Uint32 of AUTOPARKING events; _CoreEventHandler turns them into log
		/// text and logs any other value as "Unknown".
		/// </summary>
		public enum AutoparkingSubeventType : uint
		{
			NONE,
			BASE_NOT_FOUND,
			CHARGING
		};
		[StructLayout(LayoutKind.Sequential)]
		private struct InternalCoreEvent
		{
			public uint Type;
			public uint Uint32;
			public IntPtr Msg;
		};
		/// <summary>
		/// The values are cast directly from the native Type field, so reordering or inserting
		/// members would change what each native code means.
		/// </summary>
		public enum CoreEventType : uint
		{
			NONE,
			CONNECTED,
			CONFIG,
			WIRELESS_NETWORKS,
			POWER, // (Uint32 = power in dB)
			CONNECTION_ERROR, // (Uint32 = error value) (Msg = error message)
			AUTOPARKING,
			ACTIVATED_CHANGED,
			LOGS, // (Msg = Logs)
			BATTERY_OFF
		};
		/// <summary>
		/// Managed copy handed to the handlers; Msg stays null when the native pointer was zero.
		/// </summary>
		public struct CoreEvent
		{
			public CoreEventType Type;
			public uint Uint32;
			public string Msg;
		};
		public delegate void CoreEventHandler(CoreEvent Event);
		/// <summary>
		/// Routing done in _CoreEventHandler: WIRELESS_NETWORKS, CONFIG, LOGS and AUTOPARKING go to
		/// their own handler when it is set. Any other type, a routed type whose handler is null,
		/// and POWER events all reach DefaultEventHandler.
		/// </summary>
		public CoreEventHandler DefaultEventHandler;
		public CoreEventHandler AutoparkingEventHandler;
		public CoreEventHandler ConfigEventHandler;
		public CoreEventHandler LogsEventHandler;
		public CoreEventHandler WirelessNetworksEventHandler;
		/// <summary>
		/// Written from the native callback on every POWER event and kept as a signed value.
		/// </summary>
		public static int LastPower = 0;
		/// <summary>
		/// Cdecl has to match the calling convention the native side uses for the callback pointer
		/// given to System_Init.
		/// </summary>
		[UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
		private delegate void InternalCoreEventHandler(ref InternalCoreEvent Event);
		//
		[DllImport(CoreLib, EntryPoint = "System_Init")]private static extern void _System_Init(InternalCoreEventHandler Function);
		[DllImport(CoreLib, EntryPoint = "System_SetConfigPath")]private static extern void _System_SetConfigPath(string Path);
		[DllImport(CoreLib, EntryPoint = "System_SetConfigParameter")]private static extern bool _System_SetConfigParameter(string Name, string Value);
		[DllImport(CoreLib, EntryPoint = "Discover_Start")]private static extern bool _Discover_Start();
		[DllImport(CoreLib, EntryPoint = "Discover_Stop")]private static extern void _Discover_Stop();
		[DllImport(CoreLib, EntryPoint = "Discover_GetResultString")]private static extern bool _Discover_GetResultString(StringBuilder Result, int lResult);
		[DllImport(CoreLib, EntryPoint = "Video_SetHandle")]private static extern int _Video_SetHandle(IntPtr Handle);
		[DllImport(CoreLib, EntryPoint = "Video_UnregisterAllFilters")]private static extern int _Video_UnregisterAllFilters();
		[DllImport(CoreLib, EntryPoint = "Video_RegisterFilter")]private static extern int _Video_RegisterFilter(int ID);
		[DllImport(CoreLib, EntryPoint = "Video_EnableMotionDetector")]private static extern void _Video_EnableMotionDetector(int Enabled);
		[DllImport(CoreLib, EntryPoint = "Video_GetMotionLevel")]private static extern int _Video_GetMotionLevel();
		[DllImport(CoreLib, EntryPoint = "Video_Snapshot")]private static extern int _Video_Snapshot(string Filename);
		[DllImport(CoreLib, EntryPoint = "System_SendMsg")]private static extern bool _System_SendMsg(int Type, string String);
		[DllImport(CoreLib, EntryPoint = "System_ChargeStop")]private static extern bool _System_ChargeStop();
		[DllImport(CoreLib, EntryPoint = "System_GetActivatedState")]private static extern bool _System_GetActivatedState();
		[DllImport(CoreLib, EntryPoint = "System_GetFirmwareVersion")]private static extern bool _System_GetFirmwareVersion(StringBuilder Result, int lResult);
		[DllImport(CoreLib, EntryPoint = "System_Start")]private static extern bool _System_Start(string URI, string Login, string Password);
		[DllImport(CoreLib, EntryPoint = "System_Stop")]private static extern bool _System_Stop();
		[DllImport(CoreLib, EntryPoint = "System_IsConnected")]private static extern bool _System_IsConnected();
		[DllImport(CoreLib, EntryPoint = "System_IsLocalConnection")]private static extern bool _System_IsLocalConnection();
		[DllImport(CoreLib, EntryPoint = "System_Move")]private static extern bool _System_Move(int Left, int Right);
		[DllImport(CoreLib, EntryPoint = "System_SetLedState")]private static extern bool _System_SetLedState(int ID, int State);
		[DllImport(CoreLib, EntryPoint = "System_PlaySound")]private static extern bool _System_PlaySound(int ID);
		[DllImport(CoreLib, EntryPoint = "Sound_SetVolume")]private static extern bool _Sound_SetVolume(int Volume);
		[DllImport(CoreLib, EntryPoint = "System_UploadFile")]private static extern bool _System_UploadFile(string LocalFilename, int RemoteFileID);
		[DllImport(CoreLib, EntryPoint = "System_GetUploadPos")]private static extern int _System_GetUploadPos();
		[DllImport(CoreLib, EntryPoint = "System_IsPlaying")]private static extern bool _System_IsPlaying();
		[DllImport(CoreLib, EntryPoint = "System_StopSound")]private static extern bool _System_StopSound();
		[DllImport(CoreLib, EntryPoint = "Sound_Mute")]private static extern bool _Sound_Mute(int DoMute);
		[DllImport(CoreLib, EntryPoint = "AutoParking_Start")]private static extern bool _AutoParking_Start();
		[DllImport(CoreLib, EntryPoint = "AutoParking_Stop")]private static extern bool _AutoParking_Stop();
		[DllImport(CoreLib, EntryPoint = "VoIP_Start")]private static extern bool _VoIP_Start();
		[DllImport(CoreLib, EntryPoint = "VoIP_Stop")]private static extern bool _VoIP_Stop();
		[DllImport(CoreLib, EntryPoint = "Record_Start")]private static extern bool _Record_Start(string Filename);
		/// <summary>
		/// No EntryPoint is given, so this import binds by its own method name.
		/// </summary>
		[DllImport(CoreLib)]private static extern bool Record_Stop();
		[DllImport(CoreLib, EntryPoint = "System_GetConfig")]private static extern bool _System_GetConfig();
		[DllImport(CoreLib, EntryPoint = "System_SetConfig")]private static extern bool _System_SetConfig(string String);
		[DllImport(CoreLib, EntryPoint = "System_GetLogs")]private static extern bool _System_GetLogs();
		[DllImport(CoreLib, EntryPoint = "System_GetWirelessNetworks")]private static extern bool _System_GetWirelessNetworks();
		//
		private string _ApplicationFolder;
		private string _ConfigFolder;
		//
		private static readonly Core LocalInstance = new Core();
		private Core()
		{
		}
		public static Core Instance
		{
			get { return LocalInstance; }
		}
		/// <summary>
		/// Only whether the per-user software registry key exists matters; it is opened read-only
		/// and closed straight away.
		/// </summary>
		private bool IsInstalledApp()
		{
			// Check the software registry key...
			RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\Zentevel\\Spykee", false);
			if(Key == null)
			{
				Log.Instance.WriteLine("software was not installed");
				return false;
			}
			Key.Close();
			//
			Log.Instance.WriteLine("software was installed");
			return true;
		}
		//
		private string GetProgramPath()
		{
			string[] Arguments = System.Environment.GetCommandLineArgs();
			// argv[0] is made absolute first, so the folder part is there even when the program
			// was started with a relative path.
			string ExecutablePath = Path.GetFullPath(Arguments[0]);
			// Returns the folder part of argv[0] without the trailing separator.
			return ExecutablePath.Substring(0, ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar));

		}
		//
		public string ApplicationFolder
		{
			get
			{
				// Cached with a trailing backslash so that callers can append file names directly.
				if(_ApplicationFolder == null) _ApplicationFolder = GetProgramPath() + "\\";
				return _ApplicationFolder;
			}
		}
		//
		public string ConfigFolder
		{
			// On the first read, an installed program gets a config folder under the user's
			// Personal folder, with a Media subfolder. The user copies are seeded from the base
			// files in the program folder and refreshed when a base file is newer. A program that
			// is not installed uses the program folder itself.
			get
			{
				// Check for configuration folder...
				if(_ConfigFolder == null)
				{
					if(IsInstalledApp()){
						// The base files below are in the program folder; the property fills its field.
						_ApplicationFolder = ApplicationFolder;
						_ConfigFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Spykee\\";
						if(!Directory.Exists(_ConfigFolder))
						{
							Directory.CreateDirectory(_ConfigFolder);
						}
						// Check for default media subfolder...
						if(!Directory.Exists(_ConfigFolder + DefaultMediaFolder))
						{
							Directory.CreateDirectory(_ConfigFolder + DefaultMediaFolder);
						}
						// Check for base GUI configuration file...
						if(!File.Exists(_ApplicationFolder + GUIConfigFile))
						{
							Log.Instance.WriteLine("error: base file '" + _ApplicationFolder + GUIConfigFile + "' not found, critical error");
							// The process ends here with exit code 0; nothing after this point
							// runs without both base files.
							System.Environment.Exit(0);
						}
						// Check for base core configuration file...
						if(!File.Exists(_ApplicationFolder + CoreConfigFile))
						{
							Log.Instance.WriteLine("error: base file '" + _ApplicationFolder + CoreConfigFile + "' not found, critical error");
							System.Environment.Exit(0);
						}
						// Check for config file...
						if(!File.Exists(_ConfigFolder + GUIConfigFile))
						{
							Log.Instance.WriteLine("generating config file '" + _ConfigFolder + GUIConfigFile + "' from base file '" + _ApplicationFolder + GUIConfigFile + "'");
							ConfigFile ConfigFile = new ConfigFile();
							ConfigFile.ReadFile(_ApplicationFolder + GUIConfigFile, System.Text.Encoding.UTF8);
							// A new GUI config is the base file with the media folder pointed into
							// the config folder, plus any mail settings that SystemInfo imports.
							// Null values leave the base entries as they are.
							ConfigFile.Set("path", "media-folder", _ConfigFolder + DefaultMediaFolder);
							SystemInfo.EmailInfo EmailInfo = SystemInfo.ImportEmailInfo();
							if(EmailInfo.SMTPServer != null)
							{
								ConfigFile.Set("motion-detector", "smtp-server", EmailInfo.SMTPServer);
							}
							if(EmailInfo.Email != null)
							{
								ConfigFile.Set("motion-detector", "mail-from", EmailInfo.Email);
								ConfigFile.Set("motion-detector", "mail-to", EmailInfo.Email);
								ConfigFile.Set("motion-detector", "mail-subject", "Spykee [Video surveillance]");
							}
							ConfigFile.WriteFile(_ConfigFolder + GUIConfigFile, System.Text.Encoding.UTF8);
						}
						// Check for core config file...
						if(!File.Exists(_ConfigFolder + CoreConfigFile))
						{
							Log.Instance.WriteLine("generating config file '" + _ConfigFolder + CoreConfigFile + "' from base file '" + _ApplicationFolder + CoreConfigFile + "'");
							File.Copy(_ApplicationFolder + CoreConfigFile, _ConfigFolder + CoreConfigFile, true);
						}
						// Update configuration file using the application one if needed...
						bool NeedUpdate = false;
						if(File.GetLastWriteTime(_ConfigFolder + GUIConfigFile) < File.GetLastWriteTime(_ApplicationFolder + GUIConfigFile))
						{
							NeedUpdate = true;
						}
						if(File.GetLastWriteTime(_ConfigFolder + CoreConfigFile) < File.GetLastWriteTime(_ApplicationFolder + CoreConfigFile))
						{
							NeedUpdate = true;
						}
						if(NeedUpdate)
						{
							ConfigFile ConfigFile = new ConfigFile();
							ConfigFile ConfigFileSource = new ConfigFile();
							Log.Instance.WriteLine("updating config file '" + _ConfigFolder + GUIConfigFile + "' from base file '" + _ApplicationFolder + GUIConfigFile + "'");

							Log.Instance.WriteLine("reading file '" + _ApplicationFolder + GUIConfigFile + "'");
							ConfigFile.ReadFile(_ApplicationFolder + GUIConfigFile, System.Text.Encoding.UTF8);
							Log.Instance.WriteLine("reading file '" + _ConfigFolder + GUIConfigFile + "'");
							ConfigFileSource.ReadFile(_ConfigFolder + GUIConfigFile, System.Text.Encoding.UTF8);

							// The GUI config is rebuilt from the base file, and only a non-empty
							// media-folder and language are carried over from the old user copy;
							// every other user setting is replaced.
							string Param = ConfigFileSource.Get("path", "media-folder");
							if(!string.IsNullOrEmpty(Param))
							{
								ConfigFile.Set("path", "media-folder", Param);
							}

							Param = ConfigFileSource.Get("localization", "language");
							if(!string.IsNullOrEmpty(Param))
							{
								ConfigFile.Set("localization", "language", Param);
							}

							Log.Instance.WriteLine("writing file '" + _ConfigFolder + GUIConfigFile + "'");
							ConfigFile.WriteFile(_ConfigFolder + GUIConfigFile, System.Text.Encoding.UTF8);
							ConfigFile.Dump();
						}
						if(NeedUpdate)
						{
							Log.Instance.WriteLine("updating config file '" + _ConfigFolder + CoreConfigFile + "' from base file '" + _ApplicationFolder + CoreConfigFile + "'");
							// The core config is overwritten whole, with no user values kept.
							File.Copy(_ApplicationFolder + CoreConfigFile, _ConfigFolder + CoreConfigFile, true);
						}
					}
					else
					{
						// When the program is not installed, nothing is created or checked and the
						// program folder is used as is.
						_ConfigFolder = GetProgramPath() + "\\";
					}
				}
				return _ConfigFolder;
			}
		}
		//
		public bool IsAppStarted()
		{
			// Returns true when another process, identified by ID, has the fixed name in any
			// letter case; the current process is skipped.
			Process CurrentProcess = Process.GetCurrentProcess();
			Process[] AllProcesses = Process.GetProcesses();
			foreach(Process Process in AllProcesses)
			{
				if(Process.Id != CurrentProcess.Id && Process.ProcessName.ToLower() == "spykee")
				{
					return true;
				}
			}
			return false;
		}
		//
		public void CheckSystemInfo()
		{
			//
			Log.Instance.WriteLine("OSVersion: " + System.Environment.OSVersion.VersionString);
			Log.Instance.WriteLine(".Net version: " + System.Environment.Version.ToString());
			Log.Instance.WriteLine("UserName: " + System.Environment.UserName);
			Log.Instance.WriteLine("MachineName: " + System.Environment.MachineName);
			Log.Instance.WriteLine("CommandLine: " + System.Environment.CommandLine);
			Log.Instance.WriteLine("MyDocuments path: " + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
			Log.Instance.WriteLine("ProgramPath: " + GetProgramPath());
			System.Collections.IDictionary Dictionnary = System.Environment.GetEnvironmentVariables();
			System.Collections.IEnumerator Enumerator = Dictionnary.Keys.GetEnumerator();
			while(Enumerator.MoveNext())
			{
				Log.Instance.WriteLine("EnvironmentVariable[" + Enumerator.Current + "] = " + Dictionnary[Enumerator.Current]);
			}
		}
		//
		private static void _CoreEventHandler(ref InternalCoreEvent IEvent)
		{
			// Static because native code calls it through a delegate; it reaches the handler
			// fields through Instance.
			Log.Instance.WriteLine("processing core event (C# side):");

			// Generate public event structure...
			CoreEvent Event = new CoreEvent();
			bool Forwarded = false;
			Event.Msg = null;
			try
			{
				Event.Type = (CoreEventType) IEvent.Type;
			}
			catch(Exception Exception)
			{
				Log.Instance.Write(Exception);
				return;
			}
			Event.Uint32 = IEvent.Uint32;
			// The text is read as ANSI from the native pointer; a zero pointer leaves Msg null.
			if(IEvent.Msg != IntPtr.Zero)
			{
				Event.Msg = Marshal.PtrToStringAnsi(IEvent.Msg);
			}
			Log.Instance.WriteLine("  Type:   " + Event.Type);
			Log.Instance.WriteLine("  Uint32: " + Event.Uint32);
			Log.Instance.WriteLine("  Msg:    " + Event.Msg);

			// Update local info if required...
			if(Event.Type == CoreEventType.POWER)
			{
				// Uint32 is reinterpreted as signed, so a native value such as 4294967236 becomes
				// -60. Only negative readings also go to the autoparking handler, and Forwarded
				// stays false, so POWER events reach the default handler as well.
				LastPower = (int) Event.Uint32;
				if((LastPower < 0) && (Instance.AutoparkingEventHandler != null))
				{
					Instance.AutoparkingEventHandler(Event);
				}
			}
			else if(Event.Type == CoreEventType.WIRELESS_NETWORKS)
			{
				if(Instance.WirelessNetworksEventHandler != null)
				{
					Instance.WirelessNetworksEventHandler(Event);
					Forwarded = true;
				}
				else
				{
					Log.Instance.WriteLine("not forwarding event, because WirelessNetworksEventHandler is null");
				}
			}
			else if(Event.Type == CoreEventType.CONFIG)
			{
				if(Instance.ConfigEventHandler != null)
				{
					Instance.ConfigEventHandler(Event);
					Forwarded = true;
				}
				else
				{
					Log.Instance.WriteLine("not forwarding event, because ConfigEventHandler is null");
				}
			}
			else if(Event.Type == CoreEventType.LOGS)
			{
				if(Instance.LogsEventHandler != null)
				{
					Instance.LogsEventHandler(Event);
					Forwarded = true;
				}
				else
				{
					Log.Instance.WriteLine("not forwarding event, because LogsEventHandler is null");
				}
			}
			else if(Event.Type == CoreEventType.AUTOPARKING)
			{
				string EventUint32TypeStr = "Unknown";
				switch(Event.Uint32)
				{
					case (uint) AutoparkingSubeventType.NONE:
						EventUint32TypeStr = "NONE";
						break;
					case (uint) AutoparkingSubeventType.BASE_NOT_FOUND:
						EventUint32TypeStr = "BASE_NOT_FOUND";
						break;
					case (uint) AutoparkingSubeventType.CHARGING:
						EventUint32TypeStr = "CHARGING";
						break;
				}
				Log.Instance.WriteLine("Uint32(" + Event.Uint32 + ") => " + EventUint32TypeStr);
				if(Instance.AutoparkingEventHandler != null)
				{
					Instance.AutoparkingEventHandler(Event);
					Forwarded = true;
				}
				else
				{
					Log.Instance.WriteLine("not forwarding event, because AutoparkingEventHandler is null");
				}
			}
			//
			if(!Forwarded)
			{
				if(Instance.DefaultEventHandler != null)
				{
					Instance.DefaultEventHandler(Event);
				}
				else
				{
					Log.Instance.WriteLine("not forwarding event, because DefaultEventHandler is null");
				}
			}

			Log.Instance.WriteLine("core event processed (C# side)");
		}
		//
		private InternalCoreEventHandler _CoreEventHandlerDelegate = new InternalCoreEventHandler(_CoreEventHandler);
		//
		public void Init()
		{
			Log.Instance.WriteLine("Core.Init()");
			Log.Instance.WriteLine("_ConfigFolder = " + _ConfigFolder);
			// Init reads the field, not the property, so the config path is sent only if
			// ConfigFolder was read earlier; otherwise the library gets no path.
			if(_ConfigFolder != null)
			{
				_System_SetConfigPath(_ConfigFolder);
			}
			_System_Init(_CoreEventHandlerDelegate);
		}
		//
		public bool SetConfigParameter(string Name, string Value)
		{
			return _System_SetConfigParameter(Name, Value);
		}
		public bool Discover_Start()
		{
			return _Discover_Start();
		}
		public void Discover_Stop()
		{
			_Discover_Stop();
		}
		public string Discover_GetResult()
		{
			// The buffer capacity is passed as the length limit; a false native result gives null,
			// not an empty string.
			StringBuilder Result = new StringBuilder(1024);
			if(_Discover_GetResultString(Result, Result.Capacity))
			{
				return Result.ToString();
			}
			return null;
		}
		//
		private string GetTimeString(string FieldSeparators)
		{
			// Builds the local time as year, month, day, hour, minute, second and milliseconds,
			// padding each field after the year with zeros. For example, 5 milliseconds becomes
			// "005" and 45 becomes "045".
			string Str = "";

			DateTime Now = System.DateTime.Now;
			char SeparatorDate = '/';
			char SeparatorTime = ' ';
			char SeparatorHM = ':';
			char SeparatorMs = '.';
			// The separators apply only when exactly four characters are given, in the order date,
			// date/time, time and milliseconds; any other length keeps the defaults shown above.
			if(FieldSeparators.Length == 4)
			{
				SeparatorDate = FieldSeparators[0];
				SeparatorTime = FieldSeparators[1];
				SeparatorHM = FieldSeparators[2];
				SeparatorMs = FieldSeparators[3];
			}

			Str += Now.Year;
			Str += SeparatorDate;
			if(Now.Month < 10) Str += "0";
			Str += Now.Month;
			Str += SeparatorDate;
			if(Now.Day < 10) Str += "0";
			Str += Now.Day;
			Str += SeparatorTime;
			if(Now.Hour < 10) Str += "0";
			Str += Now.Hour;
			Str += SeparatorHM;
			if(Now.Minute < 10) Str += "0";
			Str += Now.Minute;
			Str += SeparatorHM;
			if(Now.Second < 10) Str += "0";
			Str += Now.Second;
			Str += SeparatorMs;
			int Ms = Now.Millisecond;
			if(Ms < 100) Str += "0";
			if(Ms < 10) Str += "0";
			Str += Ms;
			return Str;
		}
		//
		public void SetVideoHandle(IntPtr Handle)
		{
			_Video_SetHandle(Handle);
		}
		//
		public void UnregisterAllVideoFilters()
		{
			_Video_UnregisterAllFilters();
		}
		public bool RegisterVideoFilter(int ID)
		{
			if(_Video_RegisterFilter(ID) != 0)
			{
				return true;
			}
			return false;
		}
		public void MotionDetectorEnable(bool Enabled)
		{
			if(Enabled)
			{
				_Video_EnableMotionDetector(1);
			}
			else
			{
				_Video_EnableMotionDetector(0);
			}
		}
		public int MotionDetectorLevel()
		{
			return _Video_GetMotionLevel();
		}
		public string Snapshot(string Folder, string Prefix)
		{
			// With "-_--", the name reads as year-month-day_hour-minute-second-milliseconds, which
			// contains no characters that are invalid in file names. The path is returned whatever
			// the native call reports.
			string Filename = GetTimeString("-_--");

			if(!Folder.EndsWith("\\")) Folder = Folder + "\\";
			Filename = Folder + Prefix + "_" + Filename + ".jpg";

			_Video_Snapshot(Filename);

			return Filename;
		}
		//
		public bool SendMsg(int Type, string String)
		{
			return _System_SendMsg(Type, String);
		}
		//
		public bool ChargeStop()
		{
			return _System_ChargeStop();
		}
		//
		public bool IsActivated()
		{
			return _System_GetActivatedState();
		}
		//
		public string GetFirmwareVersion()
		{
			// The firmware version is read into a buffer of MaxUIDLength (32) characters; a false
			// result gives null.
			StringBuilder Result = new StringBuilder(MaxUIDLength);
			if(_System_GetFirmwareVersion(Result, Result.Capacity))
			{
				return Result.ToString();
			}
			return null;
		}
		//
		public bool CoreStart(string URI, string Login, string Password)
		{
			return _System_Start(URI, Login, Password);
		}
		public void CoreStop()
		{
			_System_Stop();
		}
		public bool IsConnected()
		{
			return _System_IsConnected();
		}
		public bool IsLocalConnection() {
			return _System_IsLocalConnection();
		}
		/// <summary>
		/// The last wheel values that were sent successfully; both start at 0.
		/// </summary>
		private int LastMoveLeft = 0;
		private int LastMoveRight = 0;
		public bool Move(int Left, int Right)
		{
			// Ignore everything that seems to be a query without any change
			if((Left == 0) && (Right == 0) && (Left == LastMoveLeft) && (Right == LastMoveRight))
			{
				return true;
			}
			// Send the query
			bool Ret = _System_Move(Left, Right);
			// Save the query if it succeeded
			if(Ret)
			{
				LastMoveLeft = Left;
				LastMoveRight = Right;
			}
			// Done
			return Ret;
		}
		public bool SetLedState(int ID, int State)
		{
			return _System_SetLedState(ID, State);
		}
		public bool PlaySound(int ID)
		{
			return _System_PlaySound(ID);
		}
		public bool SetVolume(int Volume)
		{
			return _Sound_SetVolume(Volume);
		}
		public bool UploadFile(string LocalFilename, FileID RemoteFileID)
		{
			return _System_UploadFile(LocalFilename, (int) RemoteFileID);
		}
		public int GetUploadPos()
		{
			return _System_GetUploadPos();
		}
		public bool IsPlayingMusic()
		{
			return _System_IsPlaying();
		}
		public bool StopSound()
		{
			return _System_StopSound();
		}
		public bool Mute(int DoMute)
		{
			return _Sound_Mute(DoMute);
		}
		//
		public bool AutoParking_Start()
		{
			return _AutoParking_Start();
		}
		public bool AutoParking_Stop()
		{
			return _AutoParking_Stop();
		}
		//
		public bool VoIP_Start()
		{
			return _VoIP_Start();
		}
		public bool VoIP_Stop()
		{
			return _VoIP_Stop();
		}
		//
		public bool RecordStart(string Folder, string Prefix)
		{
			// Uses the same time-stamped naming as Snapshot, with an .ogm extension; the native
			// start result is returned.
			string Filename = GetTimeString("-_--");

			if(!Folder.EndsWith("\\")) Folder = Folder + "\\";
			Filename = Folder + Prefix + "_" + Filename + ".ogm";

			return _Record_Start(Filename);
		}
		public void RecordStop()
		{
			Record_Stop();
		}
		//
		public bool GetConfig()
		{
			return _System_GetConfig();
		}
		public bool SetConfig(string String)
		{
			return _System_SetConfig(String);
		}
		//
		public bool GetLogs()
		{
			return _System_GetLogs();
		}
		//
		public bool GetWirelessNetworks()
		{
			return _System_GetWirelessNetworks();
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Global.Tests.Harness;

namespace Global.Tests
{
	/// <summary>One test a job of the console, through the program as it runs over the stand-ins.</summary>
	public class JobTests
	{
		static SkinButton Button(string Field) { return Get<SkinButton>(Main, Field); }
		static SkinButton[] Buttons(string Field) { return Get<SkinButton[]>(Main, Field); }
		static void ClickNow(Control Control) { Do(() => Click(Control)); }
		/// <summary>
		/// Backslashes become '/' and there is exactly one trailing '/', so patterns and names
		/// append directly.
		/// </summary>
		static string Media { get { return Get<ConsoleConfig>(Main, "Config").MediaFolder.Replace('\\', '/').TrimEnd('/') + "/"; } }
		static string File(int Bytes, string Extension)
		{
			// Eight random hex characters. The content is all zeros, since only size and extension
			// matter to the console.
			string Name = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").Substring(0, 8) + Extension);
			System.IO.File.WriteAllBytes(Name, new byte[Bytes]);
			return Name;
		}
		static DragEventArgs Drop(params string[] Files)
		{
			return new DragEventArgs(new DataObject(DataFormats.FileDrop, Files), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
		}
		static Process Run(string Program, string Folder, string Home)
		{
			// An .exe runs under mono; anything else, such as the launcher script, runs directly.
			ProcessStartInfo Info = Program.EndsWith(".exe") ? new ProcessStartInfo("mono", Program) : new ProcessStartInfo(Program);
			Info.WorkingDirectory = Folder;
			Info.UseShellExecute = false;
			// A fresh HOME keeps the program's per-user folders and Mono's registry out of the
			// real one. MONO_IOMAP=all lets Windows-style paths resolve.
			Info.EnvironmentVariables["HOME"] = Home;
			Info.EnvironmentVariables["MONO_IOMAP"] = "all";
			return Process.Start(Info);
		}

		[Fact]
		public void Job01StartShowsTheSkinnedWindowAndTheConnectDialogAndASecondCopyExits()
		{
			WndMain Window = Main;
			Disconnect();
			// Disconnect may leave no dialog open; the button opens it.
			if(Find<WndConnect>() == null) Click("BtConnect");
			Assert.Equal(new System.Drawing.Size(800, 600), Do(() => Window.ClientSize));
			Assert.Equal("standard", Get<Skin>(Window, "Skin").Name);
			Assert.Equal("en", Localization.Instance.GetLanguageTag(Localization.Instance.GetUsedID()));
			Assert.Contains("console started", System.IO.File.ReadAllText(Folder + "debug.gui.log"));
			WndConnect Dialog = Find<WndConnect>() ?? Wait<WndConnect>();
			ListBox List = Get<ListBox>(Dialog, "LBDiscovered");
			Until(() => Do(() => List.Items.Count) == 2);
			Assert.Equal(new[] { "desk", "garden (bob)" }, Do(() => List.Items.Cast<string>().ToArray()));

			// the program as started by the README: a second copy finds the first and exits
			string Launcher = Path.GetFullPath(Folder + "../../../../bin/Debug/net48/");
			string Home = Path.Combine(Path.GetTempPath(), "home" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Home);
			// Deleted so the wait below sees this run's start and not an older one.
			System.IO.File.Delete(Launcher + "debug.gui.log");
			Process First = Run(Launcher + "spykee", Launcher, Home);
			try
			{
				Until(() => System.IO.File.Exists(Launcher + "debug.gui.log") && System.IO.File.ReadAllText(Launcher + "debug.gui.log").Contains("console started"), 30000);
				// Same HOME as the first copy, so the second one finds it.
				Process Second = Run(Launcher + "spykee", Launcher, Home);
				Assert.True(Second.WaitForExit(30000));
				Assert.False(First.HasExited);
			}
			finally
			{
				// In finally, so no console is left running after a failed assertion.
				First.Kill();
			}
		}

		[Fact]
		public void Job02ConnectToALocalRobot()
		{
			Disconnect();
			// An empty password, then an unknown login, each give their own message before the
			// right login.
			Connect("admin", "");
			Assert.Contains(Text("WndLogin.ErrorID.1"), Answer());
			Start(() => { WndLogin Login = Find<WndLogin>(); Get<TextBox>(Login, "TBLogin").Text = "bad login"; Call(Login, "BtOK_Click", null, EventArgs.Empty); });
			Assert.Contains(Text("WndLogin.ErrorID.0"), Answer());
			// Cleared here so the first three trace lines are those of the successful login.
			ClearTrace();
			LogIn("admin", "admin");
			// The admin notice comes before the link counts as up.
			Assert.Contains(Text("WndMain.InfoID.9"), Answer());
			Until(() => Do(() => Main.IsConnected));
			Assert.Equal(2, Button("BtConnect").Index);
			Assert.Equal("Connected to desk", Do(() => Get<ToolTip>(Main, "ToolTipConnection").GetToolTip(Button("BtConnect"))));
			Assert.True(Button("BtSnapshot").Enabled && Buttons("BtSoundFX")[0].Enabled);
			// The order holds: start, then a message, then the console's current volume.
			Assert.Equal(new[] { "System_Start local:127.0.0.2 admin", "System_SendMsg 18 70", "Sound_SetVolume " + Get<int>(Main, "iVolume100") }, Trace().Take(3));
			Assert.Contains("admin", History.Instance.GetEntry("WndLogin.Login"));
		}

		static void Remote(string Name)
		{
			if(Do(() => Main.IsConnected)) Disconnect();
			WndConnect Dialog = Find<WndConnect>();
			if(Dialog == null) { Click("BtConnect"); Dialog = Wait<WndConnect>(); }
			// A single Start runs radio, name and connect in order before the message box or login
			// dialog opens.
			Start(() => { Call(Dialog, "RBRemote_Click", null, EventArgs.Empty); Get<TextBox>(Dialog, "TBRemoteName").Text = Name; Call(Dialog, "BtConnect_Click", null, EventArgs.Empty); });
		}

		[Fact]
		public void Job03ConnectToARemoteRobotByNamePortOrAddress()
		{
			Remote("bad name!");
			Assert.Contains(Text("WndConnect.ErrorID.0"), Answer());
			Do(() => Find<WndConnect>().Close());
			ClearTrace();
			// name@port sets a port-forwarding rule before starting by name.
			Remote("desk@9001");
			LogIn("guest", "guest1");
			Until(() => Do(() => Main.IsConnected));
			Assert.False(Main.IsLocalConnection);
			Assert.Equal(new[] { "System_SetConfigParameter port-forwarding-rule=9001", "System_Start remote:desk guest" }, Trace().Take(2));
			Assert.Contains("desk@9001", History.Instance.GetEntry("WndConnect.RemoteName"));
			ClearTrace();
			// address:port connects directly.
			Remote("127.0.0.2:9001");
			LogIn("guest", "guest1");
			Until(() => Do(() => Main.IsConnected));
			Assert.Contains("System_Start direct:127.0.0.2:9001 guest", Trace());
			Disconnect();
		}

		[Fact]
		public void Job04ConnectionErrorsShowTheirMessagesAndAnUnlistedOneReconnectsSilently()
		{
			Disconnect();
			Connect("guest", "wrong");
			Assert.Contains(Text("WndMain.ErrorID.2"), Answer());
			// After the failure the connect dialog is back; it is closed before the next attempt.
			Do(() => Wait<WndConnect>().Close());
			Remote("nobody");
			LogIn("guest", "guest1");
			Assert.Contains(Text("WndMain.ErrorID.7"), Answer());
			// Each live error value is paired with the message it must show.
			foreach(var Error in new[] { Tuple.Create(0, "ErrorID.3"), Tuple.Create(1, "ErrorID.5"), Tuple.Create(5, "ErrorID.6"), Tuple.Create(6, "ErrorID.4"), Tuple.Create(7, "ErrorID.8") })
			{
				SetLive("error", Error.Item1.ToString());
				Connect();
				Assert.Contains(Text("WndMain." + Error.Item2), Answer());
			}
			// -1 clears the error.
			SetLive("error", "-1");
			Connected();
			ClearTrace();
			// An error value with no message listed: the console starts again with no message box.
			SetLive("error", "4");
			UntilTraced("System_Start local:127.0.0.2 guest");
			Assert.Null(Find<Form>(f => f.GetType().Name == "MessageBoxForm"));
			SetLive("error", "-1");
			Until(() => Do(() => Main.IsConnected && Button("BtConnect").Index == 2));
			// a remote link that the core reports local: after an unlisted error the connect button works
			Remote("desk");
			LogIn("guest", "guest1");
			Until(() => Do(() => Main.IsConnected));
			// A remote link marked local, as the core would report it.
			Do(() => Main.IsLocalConnection = true);
			SetLive("error", "4");
			Until(() => !Do(() => Main.IsConnected));
			SetLive("error", "-1");
			// The connect button must still open the dialog after the drop.
			Click("BtConnect");
			WndConnect Dialog = Wait<WndConnect>();
			Do(() => Dialog.Close());
		}

		[Fact]
		public void Job05DisconnectResetsStateAndControls()
		{
			Connected();
			ClearTrace();
			Click("BtConnect");
			Until(() => !Do(() => Main.IsConnected));
			Assert.Contains("System_Stop", Trace());
			Assert.Equal(0, Button("BtConnect").Index);
			Assert.False(Button("BtSnapshot").Enabled);
			Assert.False(Core.Instance.IsConnected());
		}

		[Fact]
		public void Job06PadSendsWheelValuesRepeatedlyAndStopsOnRelease()
		{
			Connected();
			Pad Pad = Get<Pad>(Main, "Pad");
			SkinButton Up = Get<SkinButton>(Pad, "BtUp");
			ClickNow(Up);
			UntilTraced("System_Move 50 50");
			// a disconnect drops the drive: connected again, the robot stands still and the pad shows off
			Disconnect();
			Connected();
			ClearTrace();
			// At a 200 ms repeat, 700 ms gives several repeats if the drive were still held.
			Thread.Sleep(700);
			Assert.DoesNotContain("System_Move 50 50", Trace());
			Assert.Equal(0, Up.Index);
			ClearTrace();
			ClickNow(Up);
			Thread.Sleep(700);
			// The message carries the trace and the handler state to show why repeats are missing.
			Assert.True(Trace().Count(l => l == "System_Move 50 50") >= 3, string.Join(";", Trace()) + " enabled=" + PadMoveHandler.Instance.Enabled);
			ClickNow(Get<SkinButton>(Pad, "BtRight"));
			ClickNow(Get<SkinButton>(Pad, "BtTurbo"));
			ClickNow(Get<SkinButton>(Pad, "BtUp"));
			ClickNow(Get<SkinButton>(Pad, "BtRight"));
			ClickNow(Get<SkinButton>(Pad, "BtTurbo"));
			// Distinct().Skip(1) drops the repeated 50 50 of the earlier press; each button
			// toggles, and the last state is stop.
			Assert.Equal(new[] { "System_Move 50 25", "System_Move 100 50", "System_Move 100 -100", "System_Move 0 0" }, Trace().Distinct().Skip(1).ToArray());
		}

		[Fact]
		public void PadMoveHandlerWheelValues()
		{
			Connected();
			PadMoveHandler Handler = PadMoveHandler.Instance;
			// The first three numbers are Update's arguments, the last two the values it must
			// trace.
			foreach(var Case in new[] { new[] { 1, 1, -1, 25, 50 }, new[] { 2, -1, 1, -100, -50 }, new[] { 1, 0, -1, -50, 50 }, new[] { 2, -1, 0, -100, -100 } })
			{
				ClearTrace();
				Do(() => Handler.Update(Case[0], Case[1], Case[2]));
				// the last line: the 200 ms repeat of the previous values may come in before it
				Assert.Equal("System_Move " + Case[3] + " " + Case[4], Trace().Last());
			}
			// A disabled handler traces a stop whatever it is given.
			Do(() => { Handler.Enabled = false; Handler.Update(1, 1, 0); });
			Assert.Equal("System_Move 0 0", Trace().Last());
			// Enabled again for later tests; 1, 0, 0 leaves the robot still.
			Do(() => { Handler.Enabled = true; Handler.Update(1, 0, 0); });
		}

		/// <summary>
		/// Real X key events for the focused window. The 300 ms pause lets the console handle each
		/// one.
		/// </summary>
		static void Key(string Action, string Key) { Process.Start("xdotool", Action + " " + Key).WaitForExit(); Thread.Sleep(300); }

		[Fact]
		public void Job07KeyboardDrivesWhileFocusedAndFocusLossStops()
		{
			Connected();
			Keyboard Keys = Get<Keyboard>(Main, "Keyboard");
			// Called directly, so the keyboard handler acts as if the window had focus.
			Do(() => Call(Keys, "OnActivated", null, EventArgs.Empty));
			ClearTrace();
			Key("keydown", "Up");
			Key("keydown", "shift");
			Key("keydown", "Left");
			// Focus lost with keys still held: a stop is sent, and the later key-ups add nothing.
			Do(() => Call(Keys, "OnDeactivated", null, EventArgs.Empty));
			Key("keyup", "Left");
			Key("keyup", "shift");
			Key("keyup", "Up");
			Assert.Equal(new[] { "System_Move 50 50", "System_Move 100 100", "System_Move 50 100", "System_Move 0 0" }, Trace().Distinct().ToArray());
			// after a focus loss the pad drives at its normal speed again
			ClearTrace();
			Do(() => Call(Keys, "OnActivated", null, EventArgs.Empty));
			Pad Pad = Get<Pad>(Main, "Pad");
			ClickNow(Get<SkinButton>(Pad, "BtDown"));
			// The second press releases; shift no longer doubles the speed.
			ClickNow(Get<SkinButton>(Pad, "BtDown"));
			Assert.Equal(new[] { "System_Move -50 -50", "System_Move 0 0" }, Trace().Distinct().ToArray());
		}

		[Fact]
		public void Job08JoypadAxesDriveAndButtonsToggleLeds()
		{
			// Written to Mono's registry; both keys are removed in finally.
			const string Settings = @"System\CurrentControlSet\Control\MediaResources\Joystick\joystick\CurrentJoystickSettings";
			const string OEM = @"System\CurrentControlSet\Control\MediaProperties\PrivateProperties\Joystick\OEM\TestPad";
			Connected();
			try
			{
				// A centred pad is chosen first, so the next values read as a change.
				System.IO.File.WriteAllText(Folder + "joypad.cfg", "name = Test pad\nx = 32767\ny = 32767\n");
				Do(() => Call(Main, "Joypad_SetID", 0));
				ClearTrace();
				System.IO.File.WriteAllText(Folder + "joypad.cfg", "x = 65535\ny = 0\n");
				UntilTraced("System_Move 50 25");
				// Read before the button press, so the expected toggle holds for either starting
				// state.
				bool Flash = Get<bool[]>(Get<Leds>(Main, "Leds"), "State")[0];
				System.IO.File.WriteAllText(Folder + "joypad.cfg", "x = 32767\ny = 32767\nbuttons = 1\n");
				UntilTraced("System_SetLedState 0 " + (Flash ? 0 : 1));
				UntilTraced("System_Move 0 0");
				// a settings key without the joypad's OEM name, then an OEM key without its name: listed as unknown
				Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Settings).Close();
				Assert.Equal("Unknown device", ((Joypad.JoypadInfo)new Joypad().GetJoypadList()[0]).Name);
				using(Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Settings)) Key.SetValue("Joystick1OEMName", "TestPad");
				Microsoft.Win32.Registry.LocalMachine.CreateSubKey(OEM).Close();
				Assert.Equal("Unknown device", ((Joypad.JoypadInfo)new Joypad().GetJoypadList()[0]).Name);
			}
			finally
			{
				// DeleteSubKeyTree with false does not throw when the key is missing.
				Do(() => Call(Main, "Joypad_SetID", -1));
				System.IO.File.Delete(Folder + "joypad.cfg");
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(Settings, false);
				Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(OEM, false);
			}
		}

		[Fact]
		public void Job09FunctionKeysPlaySoundsAndToggleLeds()
		{
			Connected();
			Keyboard Keys = Get<Keyboard>(Main, "Keyboard");
			Do(() => Call(Keys, "OnActivated", null, EventArgs.Empty));
			// Focus for the X window, so xdotool's keys reach the console.
			Process.Start("xdotool", "windowfocus " + Do(() => Main.Handle.ToInt64())).WaitForExit();
			bool Left = Get<bool[]>(Get<Leds>(Main, "Leds"), "State")[1];
			ClearTrace();
			Key("key", "F1");
			Key("key", "F8");
			Key("key", "F10");
			// Each line is cut to two words, three for LED lines, so a sound's further arguments
			// are ignored.
			Assert.Equal(new[] { "System_PlaySound 0", "System_PlaySound 7", "System_SetLedState 1 " + (Left ? 0 : 1) }, Trace().Select(l => string.Join(" ", l.Split(' ').Take(2 + (l.StartsWith("System_SetLed") ? 1 : 0)))));
		}

		[Fact]
		public void Job10LedButtonsToggleTheRobotButtonAndAnimation()
		{
			Connected();
			Leds Leds = Get<Leds>(Main, "Leds");
			SkinButton Right = Get<SkinButton>(Leds, "BtLedRight");
			// The starting state is read so both toggles are checked relative to it.
			bool On = Get<bool[]>(Leds, "State")[2];
			ClearTrace();
			ClickNow(Right);
			ClickNow(Right);
			Assert.Equal(new[] { "System_SetLedState 2 " + (On ? 0 : 1), "System_SetLedState 2 " + (On ? 1 : 0) }, Trace());
			ClickNow(Right);
			bool[] State = Get<bool[]>(Leds, "State");
			Assert.Equal(On ? 0 : 1, Right.Index);
			// The animation index holds the LED states as bits: state 2 counts 1, state 1 counts
			// 2, state 0 counts 4. Example: only 0 and 2 on gives 5.
			Assert.Equal((State[2] ? 1 : 0) + (State[1] ? 2 : 0) + (State[0] ? 4 : 0), Get<SkinAnimationList>(Leds, "AnimListLeds").Index);
		}

		[Fact]
		public void Job11SoundEffectsPlayAndDroppedFilesBecomeSounds()
		{
			Connected();
			SkinButton[] Sounds = Buttons("BtSoundFX");
			ClearTrace();
			ClickNow(Sounds[3]);
			// 50000 bytes with .mp3 is accepted; a drop on sound 7 uploads, then a click plays it.
			string Small = File(50000, ".mp3");
			Do(() => Call(Main, "OnSoundFXZDragDrop", Sounds[7], Drop(Small)));
			ClickNow(Sounds[7]);
			Assert.Equal(new[] { "System_PlaySound 3", "System_UploadFile 7 " + Small, "upload done 7 " + Small, "System_PlaySound 7 " + Small }, Trace());
			// Too large, a wrong extension, and two files each give their message. The trace stays
			// at four lines, so nothing was sent.
			foreach(var Refused in new[] { Tuple.Create(new[] { File(102400, ".mp3") }, "WndMain.ErrorID.1"), Tuple.Create(new[] { File(10, ".txt") }, "WndMain.ErrorID.10"), Tuple.Create(new[] { Small, Small }, "WndMain.ErrorID.9") })
			{
				Start(() => Call(Main, "OnSoundFXZDragDrop", Sounds[6], Drop(Refused.Item1)));
				Assert.Contains(Text(Refused.Item2), Answer());
			}
			Assert.Equal(4, Trace().Length);
		}

		[Fact]
		public void Job12OneVideoEffectAtATime()
		{
			Connected();
			SkinButton[] Effects = Buttons("BtVideoFX");
			ClearTrace();
			ClickNow(Effects[2]);
			ClickNow(Effects[5]);
			// Only the last effect stays lit, and every click first unregisters all filters.
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 1, 0, 0 }, Effects.Select(b => b.Index));
			ClickNow(Effects[5]);
			Assert.Equal(0, Effects[5].Index);
			Assert.Equal(new[] { "Video_UnregisterAllFilters", "Video_RegisterFilter 2", "Video_UnregisterAllFilters", "Video_RegisterFilter 5", "Video_UnregisterAllFilters" }, Trace());
		}

		[Fact]
		public void Job13SnapshotWritesAPictureInTheMediaFolder()
		{
			Connected();
			int Before = Directory.GetFiles(Media, "spykee_pic_*.jpg").Length;
			ClearTrace();
			ClickNow(Button("BtSnapshot"));
			string[] Pictures = Directory.GetFiles(Media, "spykee_pic_*.jpg");
			Assert.Equal(Before + 1, Pictures.Length);
			// Names sort by time, so the greatest is the new picture; FF D8 opens every JPEG.
			Assert.Equal(new byte[] { 0xff, 0xd8 }, System.IO.File.ReadAllBytes(Pictures.Max()).Take(2));
			Assert.Equal("System_PlaySound 16", Trace().Last());
		}

		[Fact]
		public void Job14RecordWritesAFileWhileOn()
		{
			Connected();
			ClearTrace();
			ClickNow(Button("BtRecord"));
			Assert.Equal(1, Button("BtRecord").Index);
			// A path relative to the test output folder.
			string Recording = Trace()[0].Substring("Record_Start ".Length);
			Assert.Matches("spykee_rec_.*\\.ogm$", Recording);
			Assert.True(System.IO.File.Exists(Path.Combine(Folder, Recording)));
			ClickNow(Button("BtRecord"));
			Assert.Equal(new[] { "System_PlaySound 17", "Record_Stop", "System_PlaySound 17" }, Trace().Skip(1));
		}

		[Fact]
		public void Job15VoipButtonsFollowEachOtherAndRemoteLinksGetANotice()
		{
			Connected();
			ClearTrace();
			ClickNow(Button("BtVoIP"));
			Assert.Equal(1, Button("BtVoIP2").Index);
			ClickNow(Button("BtVoIP2"));
			Assert.Equal(0, Button("BtVoIP").Index);
			Assert.Equal(new[] { "VoIP_Start", "VoIP_Stop" }, Trace());
			Remote("desk");
			LogIn("guest", "guest1");
			Until(() => Do(() => Main.IsConnected));
			Click("BtVoIP");
			Assert.Contains(Text("WndMain.InfoID.10"), Answer());
			UntilTraced("VoIP_Start");
			Disconnect();
		}

		[Fact]
		public void Job16MuteAndVolumeOnRelease()
		{
			Connected();
			ClearTrace();
			ClickNow(Button("BtMute"));
			Assert.Equal(1, Button("BtMute").Index);
			ClickNow(Button("BtMute"));
			SkinSlider Slider = Get<SkinSlider>(Main, "BtSlider");
			// A drag from x=40 to x=90 sends one volume, on release. Example: track 100 and knob
			// 10 wide give 100*(90-5)/90 = 94, with integer division.
			Do(() => Call(Slider, "OnMouseDown", Slider, new MouseEventArgs(MouseButtons.Left, 1, 40, 5, 0)));
			Do(() => Call(Slider, "OnMouseMove", Slider, new MouseEventArgs(MouseButtons.Left, 0, 90, 5, 0)));
			Do(() => Call(Slider, "OnMouseUp", Slider, new MouseEventArgs(MouseButtons.Left, 1, 90, 5, 0)));
			int Width = Slider.Width - Slider.Button.Width;
			Assert.Equal(new[] { "Sound_Mute 1", "Sound_Mute 0", "Sound_SetVolume " + 100 * (90 - Slider.Button.Width / 2) / Width }, Trace());
		}

		[Fact]
		public void Job17MotionDetectorTakesOneSnapshotAnEvent()
		{
			Connected();
			ClearTrace();
			Click("BtMotionLevel");
			UntilTraced("Video_EnableMotionDetector 1");
			int Before = Directory.GetFiles(Media, "spykee_vsu_*.jpg").Length;
			SetLive("motion", "20");
			// Motion 20 raises the level shown but takes no picture.
			Until(() => Do(() => Get<SkinImageList>(Main, "ImgListMotionLevel").Index) == 4);
			Assert.Equal(Before, Directory.GetFiles(Media, "spykee_vsu_*.jpg").Length);
			SetLive("motion", "60");
			// While motion stays at 60, one picture is taken, not one per poll.
			Thread.Sleep(800);
			Assert.Equal(Before + 1, Directory.GetFiles(Media, "spykee_vsu_*.jpg").Length);
			SetLive("motion", "0");
			Click("BtMotionLevel");
			Until(() => !Do(() => Get<bool>(Main, "MotionDetectorEnabled")));
		}

		[Fact]
		public void Job18BatteryOverlaysAndAutoParking()
		{
			Connected();
			SetLive("battery", "30");
			Until(() => Do(() => Get<SkinImageList>(Main, "ImgListBatteryLevel").Index) == 1);
			SetLive("activated", "0");
			// Deactivated: the overlay is back and the controls are off.
			Until(() => !Do(() => Main.IsActivated || Get<bool>(Main, "ScreenOverlayHidden")));
			Assert.False(Button("BtSnapshot").Enabled);
			SetLive("switched-off", "1");
			Until(() => Do(() => Get<bool>(Main, "IsOff")));
			SetLive("switched-off", "0");
			ClearTrace();
			Do(() => Call(Main, "ImgListScreenOverlay_Click", null, EventArgs.Empty));
			Until(() => Do(() => Main.IsActivated && Get<bool>(Main, "ScreenOverlayHidden")));
			// Reactivating first stops charging.
			Assert.Equal("System_ChargeStop", Trace()[0]);
			SetLive("activated", "1");

			// the base is not found: retry is offered
			SetLive("base-found", "0");
			// Zeroed so the parking window may open at once when the battery drops.
			Do(() => Set(Main, "ShowAutoParkingAtTime", 0L));
			SetLive("battery", "10");
			WndAutoParking Parking = Wait<WndAutoParking>();
			Assert.Equal(Text("WndAutoParking.InfoID.0"), Do(() => Get<Label>(Parking, "LbStatus").Text));
			Do(() => Call(Parking, "BtOK_Click", null, EventArgs.Empty));
			Until(() => Do(() => Get<Button>(Parking, "BtOK").Text) == Text("WndAutoParking.Retry"));
			Assert.Equal(Text("WndAutoParking.InfoID.2"), Do(() => Get<Label>(Parking, "LbStatus").Text));
			// found: the robot docks and charges
			SetLive("base-found", "1");
			Do(() => Call(Parking, "BtOK_Click", null, EventArgs.Empty));
			Until(() => Do(() => Get<bool>(Parking, "Plugged")));
			Assert.Equal(Text("WndAutoParking.InfoID.3"), Do(() => Get<Label>(Parking, "LbStatus").Text));
			Do(() => Call(Parking, "BtOK_Click", null, EventArgs.Empty));
			Until(() => Find<WndAutoParking>() == null);
			// Skip(1) passes over ChargeStop from the reactivation.
			Assert.Equal(new[] { "AutoParking_Start", "auto-parking: base not found", "AutoParking_Start", "auto-parking: base found, charging" }, Trace().Skip(1).Take(4));
			SetLive("battery", "80");
			Do(() => Call(Main, "ImgListScreenOverlay_Click", null, EventArgs.Empty));
			Until(() => Do(() => Main.IsActivated));
			// reactivated, the pad drives at the normal speed again
			SkinButton Up = Get<SkinButton>(Get<Pad>(Main, "Pad"), "BtUp");
			ClearTrace();
			ClickNow(Up);
			UntilTraced("System_Move 50 50");
			ClickNow(Up);
		}

		[Fact]
		public void Job19PlaylistAddsUploadsPlaysAndMovesOn()
		{
			Connected();
			Playlist List = Get<Playlist>(Main, "Playlist");
			SkinListBox Box = Get<SkinListBox>(List, "ListBoxPlaylist");
			string One = File(300000, ".mp3"), Two = File(100000, ".mp3"), Three = File(100000, ".MP3"), Four = File(100000, ".mp3");
			// .txt and 8388608 bytes are refused in one message; the upper-case .MP3 is accepted.
			Start(() => Call(List, "OnDragDrop", Box, Drop(One, File(10, ".txt"), Two, Three, Four, File(8388608, ".mp3"))));
			Assert.Contains(Text("WndMain.ErrorID.0"), Answer());
			// playlist.cfg is UTF-16 and ends with an empty line.
			Assert.Equal(new[] { One, Two, Three, Four, "" }, System.IO.File.ReadAllLines(Folder + "playlist.cfg", Encoding.Unicode));
			ClearTrace();
			Do(() => Box.SelectedIndex = 0);
			ClickNow(Get<SkinButton>(List, "BtPlay"));
			// Next is off while the first track uploads.
			Assert.False(Get<SkinButton>(List, "BtNext").Enabled);
			UntilTraced("upload done 64 " + Two, 10000);
			// The next track is uploaded to the same slot while the current one plays.
			Assert.Equal(new[] { "System_UploadFile 64 " + One, "upload done 64 " + One, "System_PlaySound 64", "System_UploadFile 64 " + Two }, Trace().Take(4));
			Until(() => Trace().Last() == "System_PlaySound 64");
			ClickNow(Get<SkinButton>(List, "BtPlay"));
			// Removing Two and Four leaves One and Three.
			Do(() => { Box.ClearSelected(); Box.SetSelected(1, true); Box.SetSelected(3, true); Call(List, "OnKeyDown", Box, new KeyEventArgs(Keys.Delete)); });
			Assert.Equal(new[] { One, Three, "" }, System.IO.File.ReadAllLines(Folder + "playlist.cfg", Encoding.Unicode));
			ClearTrace();
			Do(() => { Box.ClearSelected(); Box.SetSelected(1, true); Call(List, "OnDoubleClick", Box, EventArgs.Empty); });
			UntilTraced("System_PlaySound 64");
			// From the last item Next goes back to the first.
			ClickNow(Get<SkinButton>(List, "BtNext"));
			Assert.Equal("System_UploadFile 64 " + One, Trace().Last());
			Until(() => Trace().Last() == "System_PlaySound 64");
			ClickNow(Get<SkinButton>(List, "BtPlay"));
			Assert.Equal("System_StopSound", Trace().Last());
		}

		static WndConfig OpenSettings()
		{
			Click("BtConfig");
			return Wait<WndConfig>();
		}

		[Fact]
		public void Job20ConsoleSettingsAreCheckedThenSaved()
		{
			Connected();
			WndConfig Settings = OpenSettings();
			ControlConsoleConfig Console = Get<ControlConsoleConfig>(Settings, "CtrlConsoleConfig");
			Do(() => Get<TextBox>(Console, "TBMediaFolder").Text = "/no/such/folder");
			// A folder that does not exist is refused.
			Start(() => Call(Settings, "BtOK_Click", null, EventArgs.Empty));
			Assert.Contains(Text("WndConfig.ErrorID.0"), Answer());
			string Media = Path.Combine(Path.GetTempPath(), "media" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Media);
			Do(() => { Get<TextBox>(Console, "TBMediaFolder").Text = Media; Get<CheckBox>(Console, "CBSendMail").Checked = true; Get<TextBox>(Console, "TBTo").Text = "nobody"; });
			// Mail on with an address lacking '@' is refused, and the window stays open.
			Start(() => Call(Settings, "BtOK_Click", null, EventArgs.Empty));
			Assert.Contains(Text("WndConfig.ErrorID.2"), Answer());
			Do(() => { Get<TextBox>(Console, "TBTo").Text = "me@example.org"; Get<TextBox>(Console, "TBSubject").Text = "Motion"; Get<TextBox>(Console, "TBSMTPServer").Text = "localhost"; });
			Assert.True(Do(() => Settings.Visible));
			Start(() => Call(Settings, "BtOK_Click", null, EventArgs.Empty));
			Until(() => System.IO.File.ReadAllText(Folder + "gui.cfg").Contains(Media));
			ConsoleConfig Saved = new ConsoleConfig();
			Saved.Load(Folder + "gui.cfg");
			Assert.Equal(Media, Saved.MediaFolder);
			Assert.True(Saved.SendMail);
			Assert.Equal("me@example.org", Saved.MailTo);
			Settings = OpenSettings();
			// Media folder and mail are set back for the later tests.
			Do(() => { Get<TextBox>(Get<ControlConsoleConfig>(Settings, "CtrlConsoleConfig"), "TBMediaFolder").Text = Folder; Get<CheckBox>(Get<ControlConsoleConfig>(Settings, "CtrlConsoleConfig"), "CBSendMail").Checked = false; });
			Start(() => Call(Settings, "BtOK_Click", null, EventArgs.Empty));
			Until(() => Find<WndConfig>() == null);
		}

		static WndConfig OpenRobotSettings()
		{
			// Robot settings need an admin login.
			if(Main.Login != "admin")
			{
				Connect("admin", "admin");
				Assert.Contains(Text("WndMain.InfoID.9"), Answer());
				Until(() => Do(() => Main.IsConnected));
			}
			WndConfig Settings = OpenSettings();
			// The second page appears only once the robot's settings have arrived.
			Until(() => Do(() => Get<ListBox>(Settings, "LBSelect").Items.Count) == 2);
			return Settings;
		}

		[Fact]
		public void Job21RobotSettingsAreShownEditedAndSent()
		{
			WndConfig Settings = OpenRobotSettings();
			ControlRobotConfig Robot = Get<ControlRobotConfig>(Settings, "CtrlRobotConfig");
			Assert.Equal("desk", Do(() => Get<TextBox>(Robot, "TBUID").Text));
			Assert.Equal(new[] { "admin", "guest" }, Do(() => Get<ListBox>(Robot, "LBAccounts").Items.Cast<string>().ToArray()));
			Assert.Contains("Login of admin", Do(() => Get<RichTextBox>(Robot, "RTBLogs").Text));
			// both pages failing their checks: one message, and the robot page stays
			ListBox Pages = Get<ListBox>(Settings, "LBSelect");
			TextBox MediaFolder = Get<TextBox>(Get<ControlConsoleConfig>(Settings, "CtrlConsoleConfig"), "TBMediaFolder");
			string Gone = Path.Combine(Path.GetTempPath(), "media" + Guid.NewGuid().ToString("N")), Kept = Do(() => MediaFolder.Text);
			Directory.CreateDirectory(Gone);
			// The folder exists while page 1 is chosen and is removed after it, so the console
			// check fails only on the later switch.
			Do(() => { MediaFolder.Text = Gone; Pages.SelectedIndex = 1; });
			Directory.Delete(Gone);
			Do(() => Get<TextBox>(Robot, "TBUID").Text = "");
			Start(() => Pages.SelectedIndex = 0);
			Assert.Contains(Text("WndConfig.ErrorID.5"), Answer());
			Assert.Null(Find<Form>(f => f.GetType().Name == "MessageBoxForm"));
			Assert.Equal(1, Do(() => Pages.SelectedIndex));
			Do(() => { MediaFolder.Text = Kept; Get<TextBox>(Robot, "TBUID").Text = "desk"; });
			// a new account: "admin" is refused
			Start(() => Call(Robot, "BtAccountNew_Click", null, EventArgs.Empty));
			WndAccountNew Account = Wait<WndAccountNew>();
			Start(() => { Get<TextBox>(Account, "TBLogin").Text = "admin"; Get<TextBox>(Account, "TBPassword").Text = "x1"; Call(Account, "BtOK_Click", null, EventArgs.Empty); });
			Assert.Contains(Text("WndAccountNew.ErrorID.0"), Answer());
			Start(() => { Get<TextBox>(Account, "TBLogin").Text = "kid"; Call(Account, "BtOK_Click", null, EventArgs.Empty); });
			Until(() => Find<WndAccountNew>() == null);
			// a favourite network from the scanned ones: a bad WEP key is refused
			Start(() => Call(Robot, "BtWirelessNew_Click", null, EventArgs.Empty));
			WndWirelessNew Wireless = Wait<WndWirelessNew>();
			ListBox Seen = Get<ListBox>(Wireless, "LBSeenNetwork");
			Until(() => Do(() => Seen.Items.Count) == 3);
			Assert.Equal(new[] { "home", "office", "cafe" }, Do(() => Seen.Items.Cast<string>().ToArray()));
			// A five-digit key is refused; ten hex digits are accepted.
			Start(() => { Seen.SelectedIndex = 1; Get<TextBox>(Wireless, "TBKey").Text = "12345"; Call(Wireless, "BtOK_Click", null, EventArgs.Empty); });
			Assert.Contains(Text("WndWirelessNew.ErrorID.1"), Answer());
			Start(() => { Get<TextBox>(Wireless, "TBKey").Text = "0123456789"; Call(Wireless, "BtOK_Click", null, EventArgs.Empty); });
			Until(() => Find<WndWirelessNew>() == null);
			// Moving office up puts it first in wireless-fav.
			Do(() => { Get<ListBox>(Robot, "LBFavorites").SelectedIndex = 1; Call(Robot, "BtWirelessUp_Click", null, EventArgs.Empty); });
			ClearTrace();
			Start(() => Call(Settings, "BtOK_Click", null, EventArgs.Empty));
			Until(() => Find<WndConfig>() == null);
			// Every robot setting is sent in one SetConfig line, in this order.
			Assert.Equal("System_SetConfig accounts=admin:admin;guest:guest1;kid:x1&direct-remote=0&uid=desk&remote-uid=desk&remote-password=remote1&port-forwarding=&remote-image-format=QVGA&wireless-fav=infra:office::wep:0123456789;infra:home::wpa:homekey123&default-wifi-channel=6", Trace().Single());
			// the robot keeps them: the new account logs in
			Connect("kid", "x1");
			Until(() => Do(() => Main.IsConnected && Main.Login == "kid"));
		}

		[Fact]
		public void Job22VerifyRemoteCredentialsOnline()
		{
			HttpListener Server = new HttpListener();
			Server.Prefixes.Add("http://127.0.0.1:18788/");
			Server.Start();
			new Thread(() => {
				while(Server.IsListening)
				{
					try
					{
						HttpListenerContext Context = Server.GetContext();
						// OK only for the shipped remote password.
						byte[] Body = Encoding.ASCII.GetBytes(Context.Request.QueryString["password"] == "remote1" ? "OK" : "BAD");
						Context.Response.ContentLength64 = Body.Length;
						Context.Response.OutputStream.Write(Body, 0, Body.Length);
						Context.Response.Close();
					}
					catch { return; }
				}
			}) { IsBackground = true }.Start();
			WndConfig Settings = OpenRobotSettings();
			ControlRobotConfig Robot = Get<ControlRobotConfig>(Settings, "CtrlRobotConfig");
			Get<ConsoleConfig>(Main, "Config").CheckCredentialsURL = "http://127.0.0.1:18788/check?uid=$UID&password=$PASSWORD";
			Start(() => Call(Robot, "BtVerify_Click", null, EventArgs.Empty));
			Assert.Contains(Text("WndConfig.InfoID.0"), Answer());
			Start(() => { Get<TextBox>(Robot, "TBRemotePassword").Text = "wrong"; Call(Robot, "BtVerify_Click", null, EventArgs.Empty); });
			Assert.Contains(Text("WndConfig.ErrorID.10"), Answer());
			Start(() => { Get<TextBox>(Robot, "TBRemotePassword").Text = "remote1"; Call(Robot, "BtVerify_Click", null, EventArgs.Empty); });
			Assert.Contains(Text("WndConfig.InfoID.0"), Answer());
			// With no server the check reports its own error.
			Server.Stop();
			Start(() => Call(Robot, "BtVerify_Click", null, EventArgs.Empty));
			Assert.Contains(Text("WndConfig.ErrorID.9"), Answer());
			Do(() => Settings.Close());
			Until(() => Find<WndConfig>() == null);
		}

		/// <summary>The daily check reads the versions online; the console offers newer software, and newer firmware to admin.</summary>
		[Fact]
		public void Job23NewerVersionsOnlineAreOffered()
		{
			HttpListener Server = new HttpListener();
			Server.Prefixes.Add("http://127.0.0.1:18787/");
			Server.Start();
			// Counted on the listener thread, and read after a 300 ms pause.
			int Requests = 0;
			new Thread(() => {
				while(Server.IsListening)
				{
					try
					{
						HttpListenerContext Context = Server.GetContext();
						Requests++;
						byte[] Body = Encoding.ASCII.GetBytes("# versions\nfirmware-version = 1.0.20\npc-software-version = 1.1.0\n");
						Context.Response.OutputStream.Write(Body, 0, Body.Length);
						Context.Response.Close();
					}
					catch { return; }
				}
			}) { IsBackground = true }.Start();
			OnlineUpdate Update = OnlineUpdate.Instance;
			Connected();
			try
			{
				// on a machine whose calendar is not the Gregorian one, the time is still counted from 1970
				Do(() => {
					System.Globalization.CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
					// th-TH uses the Thai Buddhist calendar, so a time computed through it would
					// be off by centuries; the culture is restored afterwards.
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
					Update.VersionsURL = "http://127.0.0.1:18787/versions";
					// An empty check time forces the check.
					Update.SetLastCheckTime("");
					Update.UpdateLastVersions();
					Thread.CurrentThread.CurrentCulture = Culture;
				});
				Assert.InRange(long.Parse(Update.GetLastCheckTime()), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
				// Answered No, so nothing is downloaded.
				Assert.Contains(Text("WndMain.InfoID.0"), Answer(DialogResult.No));
				Assert.True(Do(() => Update.NewSoftwareAvailable()));
				Until(() => System.IO.File.ReadAllText(Folder + "gui.cfg").Contains("last-check-time = " + Update.GetLastCheckTime()));
				Connect("admin", "admin");
				Assert.Contains(Text("WndMain.InfoID.9"), Answer());
				Assert.Contains(Text("WndMain.InfoID.1"), Answer(DialogResult.No));
				// A second check the same day sends no request, so the count stays 1.
				Do(() => Update.UpdateLastVersions());
				Thread.Sleep(300);
				Assert.Equal(1, Requests);
			}
			finally
			{
				Server.Stop();
				// The read versions are cleared, so later logins are offered nothing.
				Set(Update, "LastFirmwareVersion", null);
				Set(Update, "LastSoftwareVersion", null);
				Disconnect();
			}
		}

		[Fact]
		public void Job24HelpLinkOpensTheHelpPageWithTheLanguage()
		{
			HttpListener Server = new HttpListener();
			Server.Prefixes.Add("http://127.0.0.1:18789/");
			Server.Start();
			string Asked = null;
			// Serves one request, then the thread ends.
			new Thread(() => { try { HttpListenerContext Context = Server.GetContext(); Asked = Context.Request.Url.PathAndQuery; Context.Response.Close(); } catch { } }) { IsBackground = true }.Start();
			Environment.SetEnvironmentVariable("BROWSER", "curl -s");
			Get<ConsoleConfig>(Main, "Config").HelpURL = "http://127.0.0.1:18789/help?lang=$LANGID";
			WndConfig Settings = OpenSettings();
			Do(() => Call(Settings, "LinkHelp_Click", null, EventArgs.Empty));
			Until(() => Asked != null, 10000);
			// The language tag goes in upper case.
			Assert.Equal("/help?lang=EN", Asked);
			Do(() => Settings.Close());
			Server.Stop();
		}

		[Fact]
		public void Job25WindowMovesWithTheMouseAndMinimises()
		{
			Skin Skin = Get<Skin>(Main, "Skin");
			System.Drawing.Point Start = Do(() => Main.Location);
			// The real pointer moves between press and release; the window follows by the same
			// -50, -20.
			Process.Start("xdotool", "mousemove " + (Start.X + 400) + " " + (Start.Y + 580)).WaitForExit();
			Do(() => Call(Skin, "OnMouseDown", Main, new MouseEventArgs(MouseButtons.Left, 1, 400, 580, 0)));
			Process.Start("xdotool", "mousemove " + (Start.X + 350) + " " + (Start.Y + 560)).WaitForExit();
			Thread.Sleep(200);
			Do(() => Call(Skin, "OnMouseUp", Main, new MouseEventArgs(MouseButtons.Left, 1, 400, 580, 0)));
			Assert.Equal(new System.Drawing.Point(Start.X - 50, Start.Y - 20), Do(() => Main.Location));
			ClickNow(Button("BtMinimize"));
			Until(() => Do(() => Main.WindowState) == FormWindowState.Minimized);
			Do(() => { Main.WindowState = FormWindowState.Normal; Main.Location = Start; });
			Assert.False(Main.TopMost);
		}

		[Fact]
		public void Job26InstalledModeMakesAPerUserConfigFolder()
		{
			string Home = Path.Combine(Path.GetTempPath(), "home" + Guid.NewGuid().ToString("N"));
			// the key that Core.IsInstalledApp opens, as Mono keeps it
			string Key = System.Text.RegularExpressions.Regex.Match(System.IO.File.ReadAllText(Folder + "../../../../src/Core.cs"), "CurrentUser.OpenSubKey\\(\"([^\"]+)\"").Groups[1].Value;
			// The key text from the source has doubled backslashes, which become '/'. Mono's
			// registry folders are lower case.
			string KeyFolder = Path.Combine(Home, ".mono/registry/CurrentUser/" + Key.Replace("\\\\", "/").ToLower());
			Directory.CreateDirectory(KeyFolder);
			// An empty values file makes the key exist.
			System.IO.File.WriteAllText(Path.Combine(KeyFolder, "values.xml"), "<values/>");
			Process Program = Run(Folder + "spykee.exe", Folder, Home);
			try
			{
				// Waits for a folder besides .mono that holds at least two files.
				Until(() => Directory.GetDirectories(Home).Length > 1 && Directory.GetFiles(Directory.GetDirectories(Home).First(d => !d.EndsWith(".mono"))).Length >= 2, 30000);
				string User = Directory.GetDirectories(Home).First(d => !d.EndsWith(".mono")) + "/";
				Until(() => System.IO.File.Exists(User + "debug.gui.log") && System.IO.File.ReadAllText(User + "debug.gui.log").Contains("console started"), 30000);
				Assert.True(Directory.Exists(User + "Media"));
				// core.cfg is copied unchanged into the user's folder.
				Assert.Equal(System.IO.File.ReadAllText(Folder + "core.cfg"), System.IO.File.ReadAllText(User + "core.cfg"));
				ConsoleConfig Config = new ConsoleConfig();
				Config.Load(User + "gui.cfg");
				Assert.Equal(User + "Media", Config.MediaFolder.Replace('\\', '/'));
			}
			finally
			{
				Program.Kill();
			}
		}
	}
}

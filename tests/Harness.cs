using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Global.Tests
{
	/// <summary>
	/// Runs the console as the program does, on a UI thread of its own, over the core stand-in; the
	/// tests act on it from their own thread like a user (clicks, dialogs, message boxes) and read the
	/// robot's trace. The program takes its folders from its executable; here that is the test host, so
	/// Core's folders are pointed at the test output, where the build puts the data and stand-ins.
	/// </summary>
	public static class Harness
	{
		public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
		static readonly string Repository = Path.GetFullPath(Folder + "../../../../");
		static WndMain MainWindow;

		public static void Prepare()
		{
			if(MainWindow != null || Get<string>(Core.Instance, "_ConfigFolder") != null) return;
			foreach(string Name in new[] { "robot.trace", "history.cfg", "playlist.cfg", "joypad.cfg" })
				File.Delete(Folder + Name);
			File.Copy(Repository + "core.cfg", Folder + "core.cfg", true);
			ConfigFile Gui = new ConfigFile();
			Gui.ReadFile(Repository + "gui.cfg", System.Text.Encoding.UTF8);
			Gui.Set("online", "last-check-time", TimeTools.GetTime().ToString());
			Gui.WriteFile(Folder + "gui.cfg", System.Text.Encoding.UTF8);
			Set(Core.Instance, "_ApplicationFolder", Folder);
			Set(Core.Instance, "_ConfigFolder", Folder);
		}

		/// <summary>The console, started once and shown; its first tick opens the connect dialog.</summary>
		public static WndMain Main
		{
			get
			{
				if(MainWindow != null) return MainWindow;
				Prepare();
				WndMain Window = null;
				Exception Failure = null;
				Thread Ui = new Thread(() => { try { Window = new WndMain(); Application.Run(Window); } catch(Exception e) { Failure = e; } });
				Ui.SetApartmentState(ApartmentState.STA);
				Ui.IsBackground = true;
				Ui.Start();
				Until(() => Failure != null || (Window != null && Window.IsHandleCreated && Get<SkinButton>(Window, "BtConnect") != null), 20000);
				if(Failure != null) throw new Exception("the console did not start", Failure);
				MainWindow = Window;
				Until(() => Find<WndConnect>() != null);
				return MainWindow;
			}
		}

		public static T Do<T>(Func<T> Action) { return (T)Main.Invoke(Action); }
		public static void Do(Action Action) { Main.Invoke(Action); }
		/// <summary>For what may open a modal dialog: returns at once.</summary>
		public static void Start(Action Action) { Main.BeginInvoke(Action); }

		public static void Until(Func<bool> Condition, int Milliseconds = 6000, [System.Runtime.CompilerServices.CallerMemberName] string Caller = "", [System.Runtime.CompilerServices.CallerLineNumber] int Line = 0)
		{
			DateTime End = DateTime.Now.AddMilliseconds(Milliseconds);
			while(!Condition())
			{
				if(DateTime.Now > End) throw new TimeoutException("condition not met in " + Caller + " line " + Line);
				Thread.Sleep(150);
			}
		}

		public static T Find<T>(Func<T, bool> Match = null) where T : Form
		{
			// read without Invoke: a steady stream of invokes keeps Mono's WinForms timers from firing;
			// a form opened or closed during the read makes it read again
			while(true)
				try { return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (Match == null || Match(f))); }
				catch(InvalidOperationException) { }
		}

		public static T Wait<T>(Func<T, bool> Match = null) where T : Form
		{
			T Found = null;
			Until(() => (Found = Find(Match)) != null);
			return Found;
		}

		/// <summary>Waits for a message box, closes it with the given answer and returns its text.</summary>
		public static string Answer(DialogResult Result = DialogResult.OK)
		{
			Form Box = null;
			Until(() => (Box = Find<Form>(f => f.GetType().Name == "MessageBoxForm")) != null);
			string Text = Do(() => string.Join("|", Box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
				.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(Box))));
			Do(() => { Box.DialogResult = Result; Box.Close(); });
			Until(() => !Box.Visible);
			// polling at once keeps the console's next timer tick from running under Mono; leave it one
			Thread.Sleep(1200);
			return Text;
		}

		public static string Text(string UID) { return Localization.Instance.GetUIDText(UID); }

		/// <summary>A click on a skin button as the mouse gives it (released over the button).</summary>
		public static void Click(Control Button)
		{
			Call(Button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
		}
		public static void Click(string Field) { Start(() => Click(Get<Control>(Main, Field))); }

		public static void Connect(string Login = "guest", string Password = "guest1", string Robot = "desk")
		{
			if(Do(() => Main.IsConnected)) Disconnect();
			WndConnect Dialog = Find<WndConnect>();
			if(Dialog == null)
			{
				Start(() => Click(Get<Control>(Main, "BtConnect")));
				Dialog = Wait<WndConnect>();
			}
			ListBox List = Get<ListBox>(Dialog, "LBDiscovered");
			Until(() => Do(() => List.Items.Cast<string>().Any(s => s.StartsWith(Robot))));
			Start(() => { List.SelectedIndex = List.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(Robot)); Call(Dialog, "BtConnect_Click", null, EventArgs.Empty); });
			LogIn(Login, Password);
		}

		public static void LogIn(string Login, string Password)
		{
			WndLogin Dialog = Wait<WndLogin>();
			Start(() => { Get<TextBox>(Dialog, "TBLogin").Text = Login; Get<TextBox>(Dialog, "TBPassword").Text = Password; Call(Dialog, "BtOK_Click", null, EventArgs.Empty); });
		}

		/// <summary>Connected to desk, activated, no dialog open, live values as shipped.</summary>
		public static void Connected()
		{
			foreach(Form Stray in Do(() => Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible && f.Modal && !(f is WndConnect)).ToArray()).Reverse())
				Do(() => Stray.Close());
			string[] Shipped = File.ReadAllLines(Repository + "core.cfg");
			if(!File.ReadAllLines(Folder + "core.cfg").SequenceEqual(Shipped))
			{
				File.WriteAllLines(Folder + "core.cfg", Shipped);
				Thread.Sleep(150);
			}
			if(!Do(() => Main.IsConnected))
			{
				Connect();
				Until(() => Do(() => Main.IsConnected));
			}
			if(!Do(() => Main.IsActivated))
			{
				Do(() => Call(Main, "ImgListScreenOverlay_Click", null, EventArgs.Empty));
				Until(() => Do(() => Main.IsActivated));
			}
		}

		public static void Disconnect()
		{
			if(!Do(() => Main.IsConnected)) return;
			Start(() => Click(Get<Control>(Main, "BtConnect")));
			Until(() => !Do(() => Main.IsConnected));
			WndConnect Dialog = Find<WndConnect>();
			if(Dialog != null) Do(() => Dialog.Close());
		}

		// the robot's side: its trace and its live values in core.cfg

		public static string[] Trace()
		{
			return File.Exists(Folder + "robot.trace") ? File.ReadAllLines(Folder + "robot.trace") : new string[0];
		}
		public static void ClearTrace() { File.WriteAllText(Folder + "robot.trace", ""); }
		public static void UntilTraced(string Line, int Milliseconds = 6000) { Until(() => Trace().Contains(Line), Milliseconds); }

		/// <summary>Sets a key of the first robot (desk) in core.cfg, as a person edits it.</summary>
		public static void SetLive(string Key, string Value)
		{
			string[] Lines = File.ReadAllLines(Folder + "core.cfg");
			int i = Array.FindIndex(Lines, l => l.StartsWith(Key + " ="));
			Lines[i] = Key + " = " + Value;
			File.WriteAllLines(Folder + "core.cfg", Lines);
			Thread.Sleep(150);
		}

		// reflection on the program's private members

		public static T Get<T>(object Object, string Name)
		{
			return (T)Member(Object.GetType(), Name).GetValue(Object);
		}
		public static void Set(object Object, string Name, object Value)
		{
			Member(Object.GetType(), Name).SetValue(Object, Value);
		}
		static FieldInfo Member(Type Type, string Name)
		{
			for(; Type != null; Type = Type.BaseType)
			{
				FieldInfo Field = Type.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if(Field != null) return Field;
			}
			throw new MissingFieldException(Name);
		}
		public static object Call(object Object, string Name, params object[] Arguments)
		{
			for(Type Type = Object.GetType(); Type != null; Type = Type.BaseType)
			{
				MethodInfo Method = Type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == Name && m.GetParameters().Length == Arguments.Length);
				if(Method != null) return Method.Invoke(Object, Arguments);
			}
			throw new MissingMethodException(Name);
		}
	}
}

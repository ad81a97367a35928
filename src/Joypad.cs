/*
 * Lists the joysticks that the Windows multimedia API (winmm) reports and, once one is picked with
 * SetJoypadID, polls it on a Windows Forms timer. GetJoypadList probes each device index with
 * joyGetPos and looks up a display name through joyGetDevCaps and the registry. StartHandleEvents
 * needs a joypad ID set first; without one it returns before starting the timer. Each tick reads
 * the chosen device and raises the event with the axes and button bits only when the reading
 * differs from the last one stored.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Global {
  public class Joypad {
    // types
    public enum Position : int {
      Min    = 0x0000,
      Middle = 0x7fff,
      Max    = 0xff4c
    };

    // types
    public enum ButtonsMasks : uint { // joypad button mask
      /// <summary>
      /// Each button is one bit of the wButtons value passed to the event, button n being 1 shifted
      /// left by n-1; with buttons 1 and 3 held the mask is 0x5, and (mask &amp; BUTTON3) != 0
      /// tests a single button.
      /// </summary>
      NONE = 0x00000000,
      BUTTON1 = 0x00000001,
      BUTTON2 = 0x00000002,
      BUTTON3 = 0x00000004,
      BUTTON4 = 0x00000008,
      BUTTON5 = 0x00000010,
      BUTTON6 = 0x00000020,
      BUTTON7 = 0x00000040,
      BUTTON8 = 0x00000080,
      BUTTON9 = 0x00000100,
      BUTTON10 = 0x00000200,
      BUTTON11 = 0x00000400,
      BUTTON12 = 0x00000800,
      BUTTON13 = 0x00001000,
      BUTTON14 = 0x00002000,
      BUTTON15 = 0x00004000,
      BUTTON16 = 0x00008000,
      BUTTON17 = 0x00010000,
      BUTTON18 = 0x00020000,
      BUTTON19 = 0x00040000,
      BUTTON20 = 0x00080000,
      BUTTON21 = 0x00100000,
      BUTTON22 = 0x00200000,
      BUTTON23 = 0x00400000,
      BUTTON24 = 0x00800000,
      BUTTON25 = 0x01000000,
      BUTTON26 = 0x02000000,
      BUTTON27 = 0x04000000,
      BUTTON28 = 0x08000000,
      BUTTON29 = 0x10000000,
      BUTTON30 = 0x20000000,
      BUTTON31 = 0x40000000,
      BUTTON32 = 0x80000000,
    };

    // delegate for joypad event
    public delegate void JoypadEventHandler(uint XPos, uint YPos, uint ZPos, uint ButtonsMask);

    // event handler
    public event JoypadEventHandler EventHandler {
      // Synchronized locks the instance while the handler list changes, so adds and removes from
      // different threads do not overwrite each other.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { JoypadEvent += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { JoypadEvent -= value; }
    }
    /// <summary>
    /// Stays null until a handler subscribes; the tick tests it before invoking, so polling with no
    /// subscriber only updates LastJoyInfo.
    /// </summary>
    private JoypadEventHandler JoypadEvent = null;

    // import functions
    [DllImport("winmm.dll")]
    private static extern int joyGetNumDevs();
    /// <summary>
    /// Returns 0 (JOYERR_NOERROR) when the device answers; the probe loop and the tick both treat
    /// any other value as an absent or unreadable device.
    /// </summary>
    [DllImport("winmm.dll")]
    private static extern int joyGetPos(int uJoyID, ref JOYINFO pji);
    /// <summary>
    /// cbjc carries the managed size of JOYCAPS, so the field order and fixed string lengths below
    /// must match the layout winmm fills.
    /// </summary>
    [DllImport("winmm.dll")]
    private static extern int joyGetDevCaps(int uJoyID, ref JOYCAPS pjc, uint cbjc);
  
    // constants
    private const int MAXPNAMELEN = 32;
    private const int MAX_JOYSTICKOEMVXDNAME = 260;

    // structures
    private struct JOYCAPS { 
      // joypad capabilities
      public ushort        wMid; 
      public ushort        wPid; 
      /// <summary>
      /// ByValTStr with SizeConst marshals an inline fixed-length character buffer rather than a
      /// pointer.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAXPNAMELEN)]
      public string        szPname; 
      public uint          wXmin; 
      public uint          wXmax; 
      public uint          wYmin; 
      public uint          wYmax; 
      public uint          wZmin; 
      public uint          wZmax; 
      public uint          wNumButtons; 
      public uint          wPeriodMin; 
      public uint          wPeriodMax; 
      public uint          wRmin; 
      public uint          wRmax; 
      public uint          wUmin; 
      public uint          wUmax; 
      public uint          wVmin; 
      public uint          wVmax; 
      public uint          wCaps; 
      public uint          wMaxAxes; 
      public uint          wNumAxes; 
      public uint          wMaxButtons;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAXPNAMELEN)]
      public string        szRegKey; 
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAX_JOYSTICKOEMVXDNAME)]
      public string	        szOEMVxD; 
    }

    // structure
    private struct JOYINFO {
      // joypad information
      public uint wXpos;
      public uint wYpos;
      public uint wZpos;
      public uint wButtons;
    }

    // structure
    public struct JoypadInfo {
      /// <summary>
      /// ID is the winmm device index to pass to SetJoypadID; Name falls back to "Unknown device"
      /// when no registry name is found.
      /// </summary>
      public int ID;
      public string Name;
    }

    // variables
    private Timer Timer = new Timer();
    /// <summary>
    /// -1 means no device chosen; StartHandleEvents and the tick both return early on it.
    /// </summary>
    private int JoypadID = -1;
    /// <summary>
    /// Starts all zero, so the first successful reading that is not all zero raises the event.
    /// </summary>
    private JOYINFO LastJoyInfo = new JOYINFO();

    // constructor
    public Joypad() {
    }

    /* get joypad list */
    public ArrayList GetJoypadList() {
      // Probes every index below joyGetNumDevs and lists only those where joyGetPos succeeds, so
      // IDs can have gaps; if indices 0 and 2 answer, the list holds IDs 0 and 2.
      JOYINFO ji = new JOYINFO();
      JOYCAPS jc = new JOYCAPS();
      int uMaxJoysticks, j;

      // create joypad list
      ArrayList l = new ArrayList();

      // fill list
      uMaxJoysticks = joyGetNumDevs();
      for (j = 0; j < uMaxJoysticks; j++) {
        if (joyGetPos(j, ref ji) == 0 /* JOYERR_NOERROR */) {
          // create item
          JoypadInfo js = new JoypadInfo();
          js.ID = j;
          js.Name = "Unknown device";

          // get joypad name
          if (joyGetDevCaps(j, ref jc, (uint)Marshal.SizeOf(typeof(JOYCAPS))) == 0 /*JOYERR_NOERROR*/) {
            Log.Instance.WriteLine("joystick(" + j + ") reg key: " + jc.szRegKey);

            // found registry key, try to access it
            string KeyName = "System\\CurrentControlSet\\Control\\MediaResources\\Joystick\\" + jc.szRegKey + "\\CurrentJoystickSettings";

            // get regkey
            RegistryKey BaseKey = Registry.LocalMachine.OpenSubKey(KeyName);
            // The MediaResources key is tried under HKEY_LOCAL_MACHINE first and HKEY_CURRENT_USER
            // second; if both fail the name keeps its default.
            if (BaseKey == null) {
              Log.Instance.WriteLine("error: opening key: HKLocalMachine\\" + KeyName);

              // try direct access
              BaseKey = Registry.CurrentUser.OpenSubKey(KeyName);
              if (BaseKey == null) {
                Log.Instance.WriteLine("error: opening key: HKCurrentUser\\" + KeyName);
              }
            }

            // successfully opened registry key?
            if (BaseKey != null) {
              // access value
              string Value = BaseKey.GetValue("Joystick" + (j + 1) + "OEMName", "").ToString();

              // access parent registry key
              KeyName = "System\\CurrentControlSet\\Control\\MediaProperties\\PrivateProperties\\Joystick\\OEM\\" + Value;
              // The value read above uses the 1-based device number, so index 0 reads
              // Joystick1OEMName; its text selects the OEM subkey whose OEMName value becomes the
              // display name.
              RegistryKey NameKey = Registry.LocalMachine.OpenSubKey(KeyName);
              if (NameKey == null) {
                Log.Instance.WriteLine("error: opening key: " + KeyName);
              }
              else {
                // get joypad name
                js.Name = NameKey.GetValue("OEMName", js.Name).ToString();
                NameKey.Close();
              }
              // Each key is closed only on the path where it was opened.
              BaseKey.Close();
            }
          }

          // add item to list
          l.Add(js);
        }
      }

      // Holds boxed JoypadInfo values, so callers cast each item back to JoypadInfo.
      return l;
    }

    /** handle events **/

    // start event handling procedure
    public void StartHandleEvents(int Interval) {
      // noone registered?
      if (JoypadID == -1)
        return;

      // start timer
      Timer.Interval = Interval;
      Timer.Tick += new System.EventHandler(JoypadTimer_Tick);
      // A Windows Forms timer ticks on the UI thread, so subscribers run there too; Interval is in
      // milliseconds.
      Timer.Start();
    }
    
    // stop event handling procedure
    public void StopHandleEvents() {
      // Stopping leaves LastJoyInfo as it was, so after a restart the event fires only once the
      // state differs from the last reported one.
      Timer.Stop();
    }
    
    /// <summary>
    /// Must be called before StartHandleEvents; changing it while the timer runs makes the next
    /// tick poll the new device but compare against the old device's last state.
    /// </summary>
    public void SetJoypadID(int ID) {
      JoypadID = ID;
    }

    // callback
    private void JoypadTimer_Tick(Object sender, EventArgs e) {
      // Equals on JOYINFO compares all four fields, so any axis move or button change counts as
      // new; a failed read raises nothing and keeps LastJoyInfo unchanged.
      JOYINFO ji = new JOYINFO();

      // check security
      if (sender != Timer)
        return;

      // exit if no sender
      if (JoypadID == -1)
        return;

      // check if joypad state is different than last time?
      if (joyGetPos(JoypadID, ref ji) == 0 && !ji.Equals(LastJoyInfo)) {
        // read position / action
        if (JoypadEvent != null)
          JoypadEvent(ji.wXpos, ji.wYpos, ji.wZpos, ji.wButtons);

        // remember last position
        LastJoyInfo = ji;
      }
    }
  } // Joypad
} // Global

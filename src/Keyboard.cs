using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Global {
  /// <summary>
  /// Turns arrow and Shift states into move commands by polling, and F1–F11 into sound and LED
  /// commands through ProcessCmdKey.
  /// </summary>
  public class Keyboard {
    // keys
    public const int VK_SPACE   = 0x20;
    public const int VK_SHIFT   = 0x10;
    public const int VK_CONTROL = 0x11;
    public const int VK_LEFT    = 0x25;
    public const int VK_RIGHT   = 0x27;
    public const int VK_UP      = 0x26;
    public const int VK_DOWN    = 0x28;

    // handlers
    public delegate void MoveEventHandler(int Speed, int Forward, int Turn);
    public delegate void LedsEventHandler(int ID);
    public delegate void SoundEventHandler(int ID);

    // events
    public event MoveEventHandler MoveCallback {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MoveEvent += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MoveEvent -= value; }
    }
    public event LedsEventHandler LedsCallback {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { LedsEvent += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { LedsEvent -= value; }
    }
    public event SoundEventHandler SoundCallback {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { SoundEvent += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { SoundEvent -= value; }
    }

    // event handlers
    private MoveEventHandler MoveEvent = null;
    private LedsEventHandler LedsEvent = null;
    private SoundEventHandler SoundEvent = null;
    
    // imports
    [DllImport("user32.dll")]
    private static extern short GetAsyncKeyState(int vKey);

    // vars
    private bool bLastLeft;
    private bool bLastRight;
    private bool bLastUp;
    private bool bLastDown;
    private bool bLastSpeed;
    /// <summary>
    /// WinForms timer, so ticks run on the UI thread, the same one that raises Activated and
    /// Deactivate.
    /// </summary>
    private Timer Clock;
    private Form ParentWnd;
    private bool IsActive;


    // constructor
    public Keyboard() {
    }
    
    // called when form has been loaded
    public void Init(Form ParentWnd, int Interval) {
      // store parent form
      this.ParentWnd = ParentWnd;
      
      // register for events
      this.ParentWnd.Activated += new System.EventHandler(OnActivated);
      this.ParentWnd.Deactivate += new System.EventHandler(OnDeactivated);

      // create timer
      Clock = new Timer();
      
      // setup timer
      Clock.Interval = Interval;
      Clock.Tick += new EventHandler(OnKeyboardTick);
      
      // start keyboard handling
      Clock.Start();
    }

    // called when form goes into focus 
    private void OnActivated(System.Object sender, System.EventArgs e) {
      Log.Instance.WriteLine("OnActivated()");
      IsActive = true;
      // Focus gates both keyboard and pad driving, so the robot only takes input from the focused
      // window.
      PadMoveHandler.Instance.Enabled = true;
    }
    
    // called when form goes out of focus
    private void OnDeactivated(System.Object sender, System.EventArgs e) {
      Log.Instance.WriteLine("OnDeactivated()");

      // reset & update keys states
      Reset();

      // mark as inactive
      IsActive = false;
      PadMoveHandler.Instance.Enabled = false;
    }

    // reset all states
    private void Reset() {
      // reset states
      bLastLeft = false;
      bLastRight = false;
      bLastUp = false;
      bLastDown = false;
      bLastSpeed = false;

      // call callback (speed 1 is the normal speed, as in OnKeyboardTick)
      if (MoveEvent != null)
          MoveEvent(1, 0, 0);
    }

    // called when timer does its tick/event
    private void OnKeyboardTick(Object sender, EventArgs e) {
      // don't handle keys when not active
      if (!IsActive)
        return;

      // read current keys states (the high bit is set while a key is down)
      bool bLeft = (GetAsyncKeyState(VK_LEFT) & 0x8000) != 0;
      bool bRight = (GetAsyncKeyState(VK_RIGHT) & 0x8000) != 0;
      bool bUp = (GetAsyncKeyState(VK_UP) & 0x8000) != 0;
      bool bDown = (GetAsyncKeyState(VK_DOWN) & 0x8000) != 0;
      bool bSpeed = (GetAsyncKeyState(VK_SHIFT) & 0x8000) != 0;

      // check if we have conflicting keys states
      if (bLeft && bRight) {
        bLeft = false;
        bRight = false;
      }
      if (bUp && bDown) {
        bUp = false;
        bDown = false;
      }

      // switch state?
      if (bLastLeft != bLeft || bLastRight != bRight || bLastUp != bUp || bLastDown != bDown || bLastSpeed != bSpeed) {
        // Speed 1 is normal and 2 with Shift. Forward and Turn are -1, 0 or 1. Example:
        // Up+Left+Shift gives (2, 1, -1).
        int nSpeed = 1;
        int nForward = 0;
        int nTurn = 0;

        // speed?
        if (bSpeed)
          nSpeed = 2;
  
        // turn?
        if (bLeft)
          nTurn = -1;
        else if (bRight)
          nTurn = 1;

        // move?
        if (bUp)
          nForward = 1;
        else if (bDown)
          nForward = -1;
  
        // call callback
        if (MoveEvent != null)
          MoveEvent(nSpeed, nForward, nTurn);

        // remember new states
        bLastLeft = bLeft;
        bLastRight = bRight;
        bLastUp = bUp;
        bLastDown = bDown;
        bLastSpeed = bSpeed;
      }
    }

    // discard unwanted keys
    public bool ProcessCmdKey(ref Message Msg, Keys KeyData) {
      // Returns true to swallow the key, false to let the form handle it.
      Log.Instance.WriteLine("ProcessCmdKey(): " + KeyData);

      // don't do anything when not active
      if (!IsActive)
        return false;
      
      // discard some keys
      if (KeyData == Keys.Delete)
        return false;

      // handle function keys F1 to F11
      if (KeyData >= Keys.F1 && KeyData <= Keys.F11) {
        Log.Instance.WriteLine("discard Fx key");

        // bit 30 - The previous key state. The value is 1 if the key is down before 
        // the message is sent, or it is 0 if the key is up.
        int key_state = (int)Msg.LParam;
        // Bit 30 of lParam is set on auto-repeat, so holding a key fires only once. Mono sets it on
        // every key press, first one included, so there it tells nothing and is not read.
        if ((key_state & 0x40000000) != 0 && Type.GetType("Mono.Runtime") == null)
          return true;
  
        // left soundboard (buttons F1 up to F8)
        int FID = KeyData - Keys.F1;
        if (FID >= 0 && FID < 8) {
          if (SoundEvent != null)
            SoundEvent(FID);

          return true; // discard message
        }
        
        // leds (buttons F9, F10, F11)
        FID = KeyData - Keys.F9;
        if (FID >= 0 && FID < 3) {
          if (LedsEvent != null)
            LedsEvent(FID);

          return true; // discard message
        }

        return true;
      }
      
      // handle message
      return true;
    }
  } // Keyboard
} // global

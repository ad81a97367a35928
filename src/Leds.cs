using System;
using System.Windows.Forms;

namespace Global {
  /// <summary>
  /// Three LED toggles: 0 flash, 1 left, 2 right. It keeps local on/off state in step with the
  /// buttons, the combined animation and the robot.
  /// </summary>
  public class Leds {
    // structures
    private WndMain WndMain;
    private SkinButton BtLedFlash;
    private SkinButton BtLedLeft;
    private SkinButton BtLedRight;
    private SkinAnimationList AnimListLeds;
    /// <summary>
    /// Local guess at the robot's LED state, indexed by LED ID. Nothing here reads it back from the
    /// robot.
    /// </summary>
    private bool[] State = new bool[3];


    ///////////////////////////////////////////////// CONSTRUCTOR

    public Leds() {
    }
    
    // called when form has been loaded
    public void Init(WndMain ParentWnd, Skin Skin, string LedFlashName, string LedLeftName, string LedRightName, string LedsName) {
      // store parent form
      this.WndMain = ParentWnd;

      // get skin objects
      BtLedFlash = (SkinButton)Skin.RegisterObject(ParentWnd, LedFlashName, Skin.ObjectType.Button, true);
      BtLedLeft = (SkinButton)Skin.RegisterObject(ParentWnd, LedLeftName, Skin.ObjectType.Button, true);
      BtLedRight = (SkinButton)Skin.RegisterObject(ParentWnd, LedRightName, Skin.ObjectType.Button, true);

      // register callbacks
      BtLedFlash.ClickEventHandler = new Skin.ClickEventHandler(OnLedFlashClick);
      BtLedLeft.ClickEventHandler = new Skin.ClickEventHandler(OnLedLeftClick);
      BtLedRight.ClickEventHandler = new Skin.ClickEventHandler(OnLedRightClick);
      
      // get skin objects
      AnimListLeds = (SkinAnimationList)Skin.RegisterObject(ParentWnd, LedsName, Skin.ObjectType.AnimationList, true);
      Skin.RegisterMouseMove_ChildWindow(AnimListLeds);
    }

    // update GUI
    public void UpdateGUI() {
      // online?
      if (WndMain.IsConnected && WndMain.IsActivated) {
        // enable GUI
        BtLedFlash.Enabled = true;
        BtLedLeft.Enabled = true;
        BtLedRight.Enabled = true;
        AnimListLeds.Enabled = true;
      }
      else {
        // disable GUI
        BtLedFlash.Enabled = false;
        BtLedLeft.Enabled = false;
        BtLedRight.Enabled = false;
        AnimListLeds.Enabled = false;
      }
    }

    // callback to switch the FlashLED on/off
    private bool OnLedFlashClick(string Name, ref int Index) {
        // Returns false from the skin click callback. What the skin does with that result depends
        // on the skin code.
        Log.Instance.WriteLine("OnLedFlashClick()");
        SwitchState(0);
        return false;
    }
    // callback to switch the left LED on/off
    private bool OnLedLeftClick(string Name, ref int Index) {
        Log.Instance.WriteLine("OnLedLeftClick()");
        SwitchState(1);
        return false;
    }
    // callback to switch the right LED on/off
    private bool OnLedRightClick(string Name, ref int Index) {
        Log.Instance.WriteLine("OnLedRightClick()");
        SwitchState(2);
        return false;
    }

    // reset all states
    public void Reset() {
      // mark all states for switch
      State[0] = true;
      State[1] = true;
      State[2] = true;

      // reset states
      SwitchState(0);
      SwitchState(1);
      SwitchState(2);
    }

    // switch one led
    public void SwitchState(int LedID) {
      // check id
      if (LedID < 0 || LedID > 2)
        return;

      Log.Instance.WriteLine("switch led id " + LedID);

      // get skinbutton
      SkinButton Led = null;
      switch (LedID) {
      case 0: Led = BtLedFlash; break;
      case 1: Led = BtLedLeft; break;
      case 2: Led = BtLedRight; break;
      }

      // on?
      if (State[LedID]) {
        Log.Instance.WriteLine("led " + LedID + " off");
        State[LedID] = false;
        
        // switch picture
        Led.SetIndex(0);
        
        // send control
        Core.Instance.SetLedState(LedID, 0);
      }
      else {
        Log.Instance.WriteLine("led " + LedID + " on");
        State[LedID] = true;

        // switch picture
        Led.SetIndex(1);
                
        // send control
        Core.Instance.SetLedState(LedID, 1);
      }

      // switch animation
      int NewIndex = 0;
      // Bitmask into the animation list: right = 1, left = 2, flash = 4. Example: flash and right
      // on gives 5. The list needs 8 frames.
      if (State[2]) NewIndex += 1;
      if (State[1]) NewIndex += 2;
      if (State[0]) NewIndex += 4;
      AnimListLeds.SetIndex(NewIndex);
    }
  } // Leds
} // Global

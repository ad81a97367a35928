using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Global {
  /// <summary>
  /// Singleton holding the loaded languages and the control-path-to-UID links. Texts are applied by
  /// matching control paths built from control names.
  /// </summary>
  public sealed class Localization {
    // singleton
    private static readonly Localization LocalInstance = new Localization();

    // structure
    private struct LangToken {
      public string UID;
      public string Text;
    }

    // structure
    private struct LangItem {
      public string Tag;
      public string Name;
      public string Filename;
      public List<LangToken> Tokens;
    }
    
    // structure
    private struct ControlLink {
      public string ControlName;
      public string UID;
    }

    // globals
    private List<ControlLink> Controls = new List<ControlLink>();
    private List<LangItem> Languages = new List<LangItem>();
    /// <summary>
    /// -1 means no language is active. Every text lookup checks for it first, because FindUIDText
    /// indexes Languages with it.
    /// </summary>
    private int CurrentID = -1;

    // locals
    private string Path = "";


    /// constructor (private for singleton)
    private Localization() {}
    
    // access
    public static Localization Instance {
      get { return LocalInstance; }
    }

    // lanuages
    public string GetLanguageTag(int ID) {
      // check valid ID
      if (ID < 0 || ID >= Languages.Count)
        return null;

      // return language tag
      return Languages[ID].Tag;
    }
    public string GetLanguageName(int ID) {
      // check valid ID
      if (ID < 0 || ID >= Languages.Count)
        return null;

      // return language name
      return Languages[ID].Name;
    }

    /// using
    public int GetUsedID() {
      return CurrentID;
    }

    // switch language
    public void Use(int ID) {
      // Still stores an invalid ID. Anything other than -1 that is out of range then makes
      // FindUIDText throw.
      if (ID < 0 || ID >= Languages.Count)
        Log.Instance.WriteLine("using language id " + ID + " (invalid)");
      else
        Log.Instance.WriteLine("using language " + Languages[ID].Tag + " (" + Languages[ID].Name + ")");

      // remember cuurent lang ID
      this.CurrentID = ID;
    }

    /// localization

    // get lang ID from tag
    public int GetLanguageIDFromTag(string Tag) {
      // find tag name
      for (int i = 0; i < Languages.Count; i++) {
        // matched?
        if (Languages[i].Tag == Tag)
          return i;
      }

      // nothing found
      return -1;
    }

    // update a control from its uid
    public void UpdateControlText(Control Control, string UID) {
      // navigate all "lang" sections and match all "controls.uid"
      if (CurrentID != -1) {
        string Text = FindUIDText(UID);
        if (Text == null) {
          Log.Instance.WriteLine("uid " + UID + " not found");
          // Shows "???" for a missing UID so the gap is visible in the UI.
          Control.Text = "???";
          return;
        }

        // update control
        Control.Text = Text;
      }
    }

    // get a uid from its uid
    public string GetUIDText(string UID) {
      // navigate all "lang" sections and match all "controls.uid"
      if (CurrentID != -1) {
        return FindUIDText(UID);
      }
      return null;
    }

    // get a control name path
    private string GetControlUName(Control Control) {
      // get path back
      string ControlName = "";
      // Builds a dot-separated path from the top parent down, e.g. "WndMain.Panel1.BtOk". Links
      // match only when names and nesting are exactly the same.
      for (; Control != null; ) {
        // update path
        if (ControlName == "") {
          // first name
          ControlName = Control.Name;
        }
        else {
          // add path to it
          ControlName = Control.Name + "." + ControlName;
        }

        // get parent
        Control = Control.Parent;
      }

      return ControlName;
    }

    // returns an UID given a control name
    private string FindControlUID(string ControlName) {
      // find UID
      for (int i = 0; i < Controls.Count; i++) {
        // matched?
        if (Controls[i].ControlName == ControlName)
          return Controls[i].UID;
      }
      // Unlinked control gives null, and the caller logs it as not found.
      return null;
    }

    // find a string from its UID
    private string FindUIDText(string UID) {
      // get current language
      LangItem Item = Languages[CurrentID];

      // find UID
      if (Item.Tokens != null) {
        for (int j = 0; j < Item.Tokens.Count; j++) {
          // found?
          if (Item.Tokens[j].UID == UID)
            return Item.Tokens[j].Text;
        }
      }
      return null;
    }

    // update a control
    public void UpdateControlRecursive(Control Parent) {
      // find all controls
      for (int i = 0; i < Parent.Controls.Count; i++) {
        // get control
        Control Control = Parent.Controls[i];
        
        // update parent
        UpdateControlRecursive(Control);
        
        // get control name
        string ControlName = GetControlUName(Control);

        // find UID
        string UID = FindControlUID(ControlName);

        // found it?
        if (UID != null) {
          // update control text
          string Text = FindUIDText(UID);
          if (Text != null)
            Control.Text = Text;
          else
            Log.Instance.WriteLine("warning: linked control " + ControlName + " has no entry for uid " + UID);
        }
        else {
          Log.Instance.WriteLine("warning: control " + ControlName + " not found");
        }
      }
    }

    // update a whole form
    public void Update(Form Wnd) {
      // don't update without an active language
      if (CurrentID == -1) {
        Log.Instance.WriteLine("no language selected");
        return;
      }

      // update from name
      UpdateControlRecursive(Wnd);
    }

    // link a control reference (path) to its UID
    public void LinkControl(Control Control, string UID) {
      // build control reference
      string ControlName = GetControlUName(Control);

      // inform
      Log.Instance.WriteLine("link control " + ControlName + " with uid " + UID);

      // find control already added?
      for (int i = 0; i < Controls.Count; i++) {
        if (Controls[i].ControlName == ControlName) {
          Log.Instance.WriteLine("warning: control " + ControlName + " was previously added");
          return;
        }
      }

      // store into names list
      ControlLink Link;
      Link.ControlName = ControlName;
      Link.UID = UID;
      Controls.Add(Link);
    }

    // dump controls
    public void DumpControls() {
      Log.Instance.WriteLine("*** controls dump ***");
      if (Controls == null) {
        Log.Instance.WriteLine("<empty>");
      }
      else {
        for (int i = 0; i < Controls.Count; i++) {
          ControlLink Link = Controls[i];
          Log.Instance.WriteLine("control[" + i + "]");
          Log.Instance.WriteLine("  name: " + Link.ControlName);
          Log.Instance.WriteLine("  uid: " + Link.UID);
        }
      }
      Log.Instance.WriteLine("*** controls dump ***");
    }

    // dump languages
    public void DumpLanguages() {
      Log.Instance.WriteLine("*** languages dump ***");
      if (Languages == null) {
        Log.Instance.WriteLine("<empty>");
      }
      else {
        for (int i = 0; i < Languages.Count; i++) {
          LangItem Item = Languages[i];
          Log.Instance.WriteLine("lang[" + i + "]");
          Log.Instance.WriteLine("  tag: " + Item.Tag);
          Log.Instance.WriteLine("  name: " + Item.Name);
          Log.Instance.WriteLine("  file: " + Item.Filename);
          if (Item.Tokens != null) {
            Log.Instance.WriteLine("  tokens: " + Item.Tokens.Count);
            for (int j = 0; j < Item.Tokens.Count; j++) {
              LangToken Token = Item.Tokens[j];
              Log.Instance.WriteLine("    " + Token.UID + " = " + Token.Text);
            }
          }
        }
      }
      Log.Instance.WriteLine("*** languages dump ***");
    }

    // reset.. if file is reloaded
    public void Reset() {
      // destroy previous languages; none is active until Use is called again
      Languages = null;
      CurrentID = -1;

      // create a member list
      Languages = new List<LangItem>();
    }

    // load a .lng file
    private bool LoadLanguage(ref LangItem Info, string Filename) {
      ConfigFile File = new ConfigFile();
      
      // open language file
      if (!File.ReadFile(Filename, Encoding.Unicode))
        return false;

      // none?
      if (File.Sections.Count <= 0)
        return false;

      //force not to parse the text file as unicode -> allow one way compatibility with file saved in ANSI mode
      File.ConvertTextualValues();

      // take first attrib.console sections/attributes
      ConfigFile.Section Section = File.Sections[0];

      // create tokens list
      Info.Tokens = new List<LangToken>();


      // read entries
      ConfigFile.Attribute Attribute;
      for (int j = 0; j < Section.Attributes.Count; j++) {
        // get attribute
        Attribute = Section.Attributes[j];

        // create token
        LangToken Token;
        Token.UID = Attribute.Name; // uid
        Token.Text = Attribute.Value; // text

        // store token
        Info.Tokens.Add(Token);
      }

      return true;
    }

    // load a laguage list
    public bool Load(string Filename) {
      ConfigFile File = new ConfigFile();

      // remember path
      Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Filename));

      // load file
      if (!File.ReadFile(Filename, Encoding.Unicode))
        return false;

      // find all sections in the file
      for (int i = 0; i < File.Sections.Count; i++) {
        // get section
        ConfigFile.Section Section = File.Sections[i];

        // only handle "lang" sections
        if (Section.Name != "lang") {
          Log.Instance.WriteLine("skipping not 'lang' section '" + Section.Name + "'");
          continue;
        }
        
        // create language
        LangItem Info = new LangItem();
        ConfigFile.Attribute Attribute;

        // get Tag
        Attribute = Section.Attributes.Find("tag");
        if (Attribute == null) {
          Log.Instance.WriteLine("missing 'tag' attribute");
          continue;
        }
        Info.Tag = Attribute.Value;

        // get Name
        Attribute = Section.Attributes.Find("name");
        if (Attribute == null) {
          Log.Instance.WriteLine("missing 'name' attribute");
          continue;
        }
        Info.Name = Attribute.Value;

        // get Filename
        Attribute = Section.Attributes.Find("file");
        if (Attribute == null) {
          Log.Instance.WriteLine("missing 'file' attribute");
          continue;
        }
        Info.Filename = Attribute.Value;

        // relative paths
        string LangFilepath = Path + "\\" + Info.Filename;

        // check existance of file
        if (!System.IO.File.Exists(LangFilepath)) {
          Log.Instance.WriteLine("file " + LangFilepath + " not found");
          continue;
        }

        // debug
        Log.Instance.WriteLine("loading language from file " + LangFilepath);

        // load the lang file
        if (!LoadLanguage(ref Info, LangFilepath))
          return false;

        // add the structure into languages list
        Languages.Add(Info);
      }

      return true;
    }
  } // Localization
} // Global

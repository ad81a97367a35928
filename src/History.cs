using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Global {
  /// <summary>
  /// Singleton that keeps named lists of typed values with a weight each. Load and Save round-trip
  /// them through a Unicode config file, one section per name.
  /// </summary>
  public sealed class History {
    // singleton
    private static readonly History LocalInstance = new History();

    // entry structure
    private struct HistoryValue {
      public string Value;
      public int Weight;
    }

    // entry structure
    private struct HistoryEntry {
      public string Name;
      public List<HistoryValue> Values;
    }

    // config
    public int DefaultWeight = 5;

    // variables
    private string Filename;
    /// <summary>
    /// Linear lists, so lookups are O(n). Names stay unique because AddEntry always reuses an
    /// existing entry before adding one.
    /// </summary>
    private List<HistoryEntry> Entries = new List<HistoryEntry>();

    // constructor (private for singleton)
    private History() {}

    // access
    public static History Instance {
      get { return LocalInstance; }
    }

    // adds or update an entry
    public void AddEntryAndSave(string Name, string Value) {
      // Saving on every call means each typed value reaches disk at once. It also writes out every
      // value whose weight has decayed to zero or below.
      AddEntry(Name, Value, DefaultWeight); // use default weight
      Save(); // auto-save when adding new entry
    }
    
    // adds or update an entry with default weight
    public void AddEntry(string Name, string Value) {
      AddEntry(Name, Value, DefaultWeight);
    }
    
    // adds or update an entry with weight
    public void AddEntry(string Name, string Value, int Weight) {
      int i;

      // ** see if entry already exists in list

      // find entry in list
      for (i = 0; i < Entries.Count; i++) {
        // After this loop, i is either the index of the matching entry or Entries.Count. The code
        // below depends on that.
        HistoryEntry Entry = Entries[i];
        if (Entry.Name == Name)
          break;
      }

      // no entry found?
      if (i >= Entries.Count) {
        // create and add a new entry
        HistoryEntry Entry;
        Entry.Name = Name;
        Entry.Values = new List<HistoryValue>();
        // Appended at index Entries.Count, so i now points at the new entry and the next line
        // needs no second search.
        Entries.Add(Entry);
      }

      // get entry reference
      HistoryEntry Entry1 = Entries[i];

      // find value
      for (i = 0; i < Entry1.Values.Count; i++) {
        HistoryValue Value1 = Entry1.Values[i];
        if (Value1.Value == Value) {
          // found entry
          // update weight
          Value1.Weight = Weight;
          // HistoryValue is a struct, so the changed copy must be written back into the list, or
          // the weight change is lost.
          Entry1.Values[i] = Value1;
          return;
        }
      }

      // not found?
      if (i >= Entry1.Values.Count) {
        // add value
        HistoryValue Value1;
        Value1.Value = Value;
        Value1.Weight = Weight;
        // Entry1 is a struct copy, but Values is a shared List reference, so this Add reaches the
        // stored entry.
        Entry1.Values.Add(Value1);
      }
    }

    // returns an entry
    public string[] GetEntry(string Name) {
      int i;

      // ** see if entry already exists in list

      // find entry in list
      for (i = 0; i < Entries.Count; i++) {
        HistoryEntry Entry = Entries[i];
        if (Entry.Name == Name)
          break;
      }

      // no entry found?
      if (i >= Entries.Count)
        return null;

      // get entry reference
      HistoryEntry Entry1 = Entries[i];
      HistoryValue Value1;
      // Values come back in stored order, with no sorting by weight. Unknown name gives null, a
      // known but empty entry gives an empty array.
      string[] Values = new string[Entry1.Values.Count];

      // get values names
      for (i = 0; i < Entry1.Values.Count; i++) {
        Value1 = Entry1.Values[i];
        Values[i] = Value1.Value;
      }

      return Values;
    }

    // updates an AutoCompleteStringCollection from history
    public void UpdateAutoComplete(AutoCompleteStringCollection AutoCompleteObj, string Name) {
      // On null, meaning the name is unknown, the collection is left untouched rather than
      // cleared.
      string[] Values = Instance.GetEntry(Name);
      // update autocompletion entries
      if (Values != null) {
        // empty entries
        AutoCompleteObj.Clear();
        // add history values in autocompletion structure
        for (int i = 0; i < Values.Length; i++) {
          string Value = Values[i];
          AutoCompleteObj.Add(Value);
        }
      }
    }

    // load the history file
    public bool Load(string Filename) {
      ConfigFile File = new ConfigFile();

      // store parameter
      this.Filename = Filename;

      Log.Instance.WriteLine("opening history file '" + Filename + "'");
      // Reads as Unicode to match the encoding Save writes with.
      if (!File.ReadFile(Filename, Encoding.Unicode)) {
        Log.Instance.WriteLine("error: opening history file");
        return false;
      }
      
      for (int i = 0; i < File.Sections.Count; i++) {
        ConfigFile.Section Section = File.Sections[i];
        // Skips the nameless section, which holds attributes written before any [name] header.
        if (Section.Name == "")
          continue;
        HistoryEntry Entry;
        int j;

        // create entry
        Entry.Name = Section.Name;
        Entry.Values = new List<HistoryValue>();

        // add all entries
        for (j = 0; j < Section.Attributes.Count; j++) {
          ConfigFile.Attribute Attribute = Section.Attributes[j];
          if (Attribute.Name != "entry")
            continue;
          // Lines must be "weight,value". k >= 1 rejects a missing comma or an empty weight, and
          // the value may itself contain commas. A weight that is not a number makes int.Parse
          // throw out of Load.
          int k = Attribute.Value.IndexOf(',');
          if (k >= 1) {
            HistoryValue Value;

            // Each load lowers the weight by one, e.g. a saved 5 loads as 4. A value not added
            // again drops out once it reaches 0, because Save skips weights <= 0.
            Value.Weight = int.Parse(Attribute.Value.Substring(0, k)) - 1;
            Value.Value = Attribute.Value.Substring(k + 1);
            Entry.Values.Add(Value);
          }
        }

        // add entry to entries
        Entries.Add(Entry);
      }
      return true;
    }

    // save file
    public bool Save() {
      // Save() needs a path remembered by an earlier Load.
      if (Filename == null) {
        Log.Instance.WriteLine("error: cannot save history file: no filename");
        return false;
      }

      return Save(Filename);
    }

    // save file
    public bool Save(string Filename) {
      Log.Instance.WriteLine("saving history file '" + Filename + "'");
      StreamWriter w;
      try {
        w = new StreamWriter(Filename, false, Encoding.Unicode);
      } catch (Exception e) {
        Log.Instance.WriteLine(e.ToString());
        return false;
      }

      // write header (comment)
      DateTime Now = DateTime.Now;
      // Header is a comment line and is not read back as data.
      w.WriteLine("# file written on " + Now.Year + "/" + Now.Month + "/" + Now.Day + " " + Now.Hour + ":" + Now.Minute + ":" + Now.Second);

      // export all entries
      for (int i = 0; i < Entries.Count; i++) {
        HistoryEntry Entry;
        int j;

        // get entry
        Entry = Entries[i];

        // write entry name
        w.WriteLine("[" + Entry.Name + "]");

        // write all entry values
        for (j = 0; j < Entry.Values.Count; j++) {
          HistoryValue Value;

          // get value
          Value = Entry.Values[j];

          // discard unusable values
          if (Value.Weight <= 0)
            continue;

          // write value
          w.WriteLine("entry = " + Value.Weight.ToString() + "," + Value.Value);
        }
      }

      w.WriteLine("");
      // If a write throws before this, the writer is never closed.
      w.Close();
      return true;
    }
  } // History
} // Global

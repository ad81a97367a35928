/*
 * Loads a skin from a sectioned config file into a registry of named, typed UI objects. Each typed
 * section ("button:", "slider:" and so on) is loaded by its own class and stored under its name.
 * Windows then claim these objects with RegisterObject, which looks them up by name and type and
 * attaches them to a form, so Load must succeed first. The class also lets a borderless main
 * window be dragged: a mouse press on the window or a registered child control starts a 10 ms
 * timer that keeps the window at the same offset from the cursor until the button is released.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Global
{
    public class Skin
    {
        public delegate bool ClickEventHandler(String ElementName, ref int Index);
        public delegate bool ImagelistClickEventHandler(ref int State);

        public enum ObjectType                   { None, Background, Button, ImageList, AnimationList, ListBox, Slider };
        public enum MouseEvent                   { MouseDown, MouseUp, MouseMove };
        public delegate void MouseEventHandler               (int iPos, int iRange, int MouseEventType, ref bool CancelEvent);

        public struct SkinInfo
        {
            public string Name;
            public string Filename;
        }

        /// <summary>
        /// One registry entry. Object holds an instance of the class that matches Type, because
        /// Load creates the two together.
        /// </summary>
        private struct SkinObject
        {
            public ObjectType Type;
            public string Name;
            public object Object;
        }

        private string SkinName;
        private string Path;

        /// <summary>
        /// Holds SkinObject entries in the order their sections appear in the file.
        /// </summary>
        private ArrayList Objects = new ArrayList();

        /// <summary>
        /// Offset from the window's top-left corner to the cursor, taken when the mouse button is
        /// pressed.
        /// </summary>
        private int DeltaX, DeltaY;
        private System.Windows.Forms.Timer MoveClock = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Form MainWindow;

        public Skin() 
        {
        }

        /// <summary>
        /// Any exception raised while loading is logged, and null is returned instead of a bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TryLoadBitmap(string Filename)
        {
            try
            {
                // libgdiplus opens the file itself, so the path takes the platform's separator.
                Bitmap bmp = new Bitmap(Filename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
                return bmp;
            }
            catch
            {
                Log.Instance.WriteLine("error: loading bitmap '" + Filename + "'");
            }

            return null;
        }

        /// <summary>
        /// Accepts only a seven-character string starting with '#', read as two hex digits each for
        /// red, green and blue. For example, "#FF8000" gives (255, 128, 0). Null or a string of any
        /// other shape gives Color.Empty.
        /// </summary>
        public static Color GetColorFromHEX(string Hex)
        {
            int r, g, b;

            if (Hex == null)
            {
                return System.Drawing.Color.Empty;
            }

            if (Hex.Length != (1 + 3 * 2) || Hex[0] != '#')
            {
                return System.Drawing.Color.Empty;
            }

            r = Int32.Parse(Hex.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
            g = Int32.Parse(Hex.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
            b = Int32.Parse(Hex.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

            return Color.FromArgb(r, g, b);
        }

        public string Name
        {
            get
            {
                return SkinName;
            }
        }

        /// <summary>
        /// Linear search that must match both type and name, so a button and a slider may share a
        /// name.
        /// </summary>
        private object FindObject(String Name, ObjectType Type)
        {
            int i, nrObj;

            nrObj = Objects.Count;

            for (i = 0; i < nrObj; i++)
            {
                SkinObject so = (SkinObject)Objects[i];

                if (so.Type == Type && so.Name == Name)
                {
                    return so.Object;
                }
            }

            return null;
        }

        /// <summary>
        /// When the object is missing or of an unknown type and ExitOnFailure is set, the process
        /// ends with exit code 0. The Playlist's calls pass true and depend on this to never receive
        /// null.
        /// </summary>
        public object RegisterObject(Form Form, String Name, ObjectType Type, bool ExitOnFailure)
        {
            object obj = RegisterObject(Form, Name, Type);

            if (obj == null && ExitOnFailure)
            {
                Environment.Exit(0);
            }

            return obj;
        }

        /// <summary>
        /// Looks up the object by name and type, casts it to its concrete class and calls Register
        /// to attach it to the form. It returns null when the object does not exist.
        /// </summary>
        public object RegisterObject(Form Form, String Name, ObjectType Type)
        {
            object obj = FindObject(Name, Type);

            if (obj == null)
            {
                Log.Instance.WriteLine("error: object '" + Name + "' not found");
                return null;
            }

            switch (Type)
            {
                case ObjectType.Button:
                    {
                        SkinButton btn = (SkinButton)obj;
                        btn.Register(Form);
                        return btn;
                    }
                case ObjectType.ImageList:
                    {
                        SkinImageList ild = (SkinImageList)obj;
                        ild.Register(Form);
                        return ild;
                    }
                case ObjectType.AnimationList:
                    {
                        SkinAnimationList ald = (SkinAnimationList)obj;
                        ald.Register(Form);
                        return ald;
                    }
                case ObjectType.ListBox:
                    {
                        SkinListBox lbs = (SkinListBox)obj;
                        lbs.Register(Form);
                        return lbs;
                    }
                case ObjectType.Slider:
                    {
                        SkinSlider sbr = (SkinSlider)obj;
                        sbr.Register(Form);
                        return sbr;
                    }
                case ObjectType.Background:
                    {
                        SkinBackground sbg = (SkinBackground)obj;
                        sbg.Register(Form);
                        return sbg;
                    }
            }

            Log.Instance.WriteLine("unknown type " + Type.ToString() + " for object " + Name);
            return null;
        }

        /// <summary>
        /// Returns one entry per top-level .cfg file that can be read and whose unnamed section has
        /// a "name" key, with the file's full path. It returns null instead of an empty list when
        /// the folder is missing, holds no .cfg files or none of them qualify.
        /// </summary>
        public List<SkinInfo> GetSkinInFolder(String Path)
        {
            String[] fnames;
            int i;
            
            Path = Path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            if (Directory.Exists(Path) == false)
            {
                Log.Instance.WriteLine("error: skin folder not found: " + Path);
                return null;
            }

            fnames = Directory.GetFiles(Path, "*.cfg", SearchOption.TopDirectoryOnly);

            if (fnames == null || fnames.Length <= 0)
            {
                return null;
            }

            List<SkinInfo> infos = new List<SkinInfo>();

            for (i = 0; i < fnames.Length; i++)
            {
                ConfigFile desc = new ConfigFile();

                if (desc.ReadFile(fnames[i]) == false)
                {
                    Log.Instance.WriteLine("error: skin file not found: " + fnames[i]);
                    continue;
                }

                SkinInfo info;
                info.Name = desc.Get("", "name");

                if (info.Name == null)
                {
                    Log.Instance.WriteLine("error: skin without name: " + fnames[i]);
                    continue;
                }

                info.Filename = System.IO.Path.GetFullPath(fnames[i]);

                infos.Add(info);
            }

            if (infos.Count <= 0)
            {
                return null;
            }

            return infos;
        }

        /// <summary>
        /// Path is set to the skin file's directory before anything else and passed to every
        /// object's Load, so file names inside the skin are read relative to that directory.
        /// </summary>
        public bool Load(string Filename, Form Parent)
        {
            int i;

            Log.Instance.WriteLine("loading skin file " + Filename);

            Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Filename));

            if (File.Exists(Filename) == false)
            {
                Log.Instance.WriteLine("error: file not found: " + Filename);
                return false;
            }

            ConfigFile desc = new ConfigFile();

            if (desc.ReadFile(Filename) == false)
            {
                Log.Instance.WriteLine("error: opening skin description file " + Filename);
                return false;
            }

            // Sections are handled in file order. The unnamed section supplies the skin name. Each
            // prefixed section creates one object, named by the text after the prefix. The length
            // check after each StartsWith requires that name to be non-empty: 7 characters for
            // "button:", 11 for "background:" and "image-list:", 15 for "animation-list:", 9 for
            // "list-box:" and 7 for "slider:".
            for (i = 0; i < desc.Sections.Count; i++)
            {
                ConfigFile.Section sec = desc.Sections[i];
                string id = sec.Name;

                if (id == "")
                {
                    ConfigFile.Attribute attr = sec.Attributes.Find("name");

                    // Only the name attribute is required. A file with no unnamed section still
                    // loads, and SkinName stays unset.
                    if (attr == null)
                    {
                        Log.Instance.WriteLine("error: missing 'name' in skin description file " + Filename);
                        return false;
                    }

                    SkinName = attr.Value;
                }
                else if (id.StartsWith("button:") && id.Length > 7)
                {
                    string objId = id.Substring(7);

                    // A second declaration of the same type and name aborts the whole load with
                    // false. Objects stored before that point stay in the registry.
                    if (FindObject(objId, ObjectType.Button) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinButton btn = new SkinButton();

                    // A section whose object fails to load is skipped without adding anything.
                    // Load still returns true for the file, and the missing object only shows up
                    // later when RegisterObject cannot find it.
                    if (btn.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.Button;
                        so.Name = objId;
                        so.Object = btn;

                        Objects.Add(so);
                    }
                }
                else if (id.StartsWith("background:") && id.Length > 11)
                {
                    string objId = id.Substring(11);

                    if (FindObject(objId, ObjectType.Background) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinBackground sbg = new SkinBackground();

                    if (sbg.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.Background;
                        so.Name = objId;
                        so.Object = sbg;

                        Objects.Add(so);
                    }
                }
                else if (id.StartsWith("image-list:") && id.Length > 11)
                {
                    string objId = id.Substring(11);

                    if (FindObject(objId, ObjectType.ImageList) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinImageList ild = new SkinImageList();

                    if (ild.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.ImageList;
                        so.Name = objId;
                        so.Object = ild;

                        Objects.Add(so);
                    }
                }
                else if (id.StartsWith("animation-list:") && id.Length > 15)
                {
                    string objId = id.Substring(15);

                    if (FindObject(objId, ObjectType.AnimationList) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinAnimationList ald = new SkinAnimationList();

                    if (ald.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.AnimationList;
                        so.Name = objId;
                        so.Object = ald;

                        Objects.Add(so);
                    }
                }
                else if (id.StartsWith("list-box:") && id.Length > 9)
                {
                    string objId = id.Substring(9);

                    if (FindObject(objId, ObjectType.ListBox) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinListBox lbs = new SkinListBox();

                    if (lbs.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.ListBox;
                        so.Name = objId;
                        so.Object = lbs;

                        Objects.Add(so);
                    }
                }
                else if (id.StartsWith("slider:") && id.Length > 7)
                {
                    string objId = id.Substring(7);

                    if (FindObject(objId, ObjectType.Slider) != null)
                    {
                        Log.Instance.WriteLine("error: multiple declaration of object " + objId);
                        return false;
                    }

                    SkinSlider sbr = new SkinSlider();

                    if (sbr.Load(Path, sec, objId) == true)
                    {
                        SkinObject so = new SkinObject();

                        so.Type = ObjectType.Slider;
                        so.Name = objId;
                        so.Object = sbr;

                        Objects.Add(so);
                    }
                }
                else
                {
                    // An unknown section prefix is only logged and does not fail the load.
                    Log.Instance.WriteLine("warning: invalid element name: " + desc.Sections[i].Name);
                }
            }

            return true;
        }

        /// <summary>
        /// Must be called before RegisterMouseMove_ChildWindow, because OnMouseDown and OnMoveTick
        /// move the window stored here.
        /// </summary>
        public void RegisterMouseMove_MainWindow(Form Window)
        {
            this.MainWindow = Window;

            MoveClock.Interval = 10;
            MoveClock.Tick += new System.EventHandler(OnMoveTick);

            Window.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            Window.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);

            Log.Instance.WriteLine("registered main window " + Window.Name + " for mouse move event");
        }

        /// <summary>
        /// Lets dragging a child control move the main window too. The call is ignored if no main
        /// window has been registered yet.
        /// </summary>
        public void RegisterMouseMove_ChildWindow(Control Control)
        {
            if (MainWindow == null)
            {
                return;
            }

            Control.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            Control.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);

            Log.Instance.WriteLine("registered control " + Control.Name + " for mouse move event");
        }

        private void OnMouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Log.Instance.WriteLine("mouse move event: end");

            MoveClock.Enabled = false;
        }

        private void OnMouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Log.Instance.WriteLine("mouse move event: begin");

            // Example: with the window at (100, 50) and the button pressed at (130, 60), the
            // offset is (30, 10). When the cursor later reaches (200, 90), OnMoveTick places the
            // window at (170, 80), keeping the grabbed point under the cursor.
            DeltaX = System.Windows.Forms.Control.MousePosition.X - MainWindow.Bounds.X;
            DeltaY = System.Windows.Forms.Control.MousePosition.Y - MainWindow.Bounds.Y;

            MoveClock.Enabled = true;
        }
        
        /// <summary>
        /// Runs every 10 ms while the button is held and moves the window to follow the cursor.
        /// OnMouseUp stops it by disabling the timer.
        /// </summary>
        private void OnMoveTick(object sender, System.EventArgs e)
        {
            MainWindow.Location = new System.Drawing.Point(
                    System.Windows.Forms.Control.MousePosition.X - DeltaX,
                    System.Windows.Forms.Control.MousePosition.Y - DeltaY);
        }
    }
}

namespace Global
{
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Animation List Class
public class SkinAnimationList: PictureBox
{	
	bool IsLoaded = false;
	
	public int Index = 0;
	int AnimIndex = 0;
	
	public Bitmap ImageDisabled;
	
	public int PositionX;
	public int PositionY;
	
	Timer AnimClock = new Timer();

	List<AnimationState> AnimationList = new List<AnimationState>();
	
	struct AnimationState
	{
		public List<Bitmap> BmpList;
		public int RefreshDelay;
	};
	
	public Skin.ImagelistClickEventHandler ClickEventHandler;
	
	bool IsEnabled = true;
	public bool Enabled
	{
		get { return IsEnabled; }
		set 
		{
			IsEnabled = value;
			if (!IsEnabled)
			{
				if (ImageDisabled != null)
				{
					AnimClock.Enabled = false;
					this.Image = ImageDisabled;
				}
				else
				{
					Log.Instance.WriteLine("warning: image-disabled not loaded for skin animation list " + this.Name);
				}
				return;
			}
			SetIndex(Index); // restart animation
		}
	}
		
	protected override void OnMouseDown(MouseEventArgs e)
	{
        base.OnMouseDown(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
        base.OnMouseUp(e);
        base.OnClick(e); // this will trigger OnClick without default handler
        if (!IsEnabled) return;
        if (ClickEventHandler != null)
        {
        	int NewIndex = Index;
        	if (ClickEventHandler(ref NewIndex))
        	{
	        	if ((NewIndex % AnimationList.Count) != Index)
	        	{
        			SetIndex(NewIndex);
	        	}
        	}
        }
	}
	
	protected override void OnMouseMove(MouseEventArgs e)
	{
        base.OnMouseMove(e);
	}

	protected override void OnClick(EventArgs e)
	{
		// do nothing, handled in OnMouseUp()
	}
	
	// -------------------------------------------------------------------------
	// Register this skin element to a Form
	// -------------------------------------------------------------------------

	public bool Register(Form Form)
	{
		if (!IsLoaded)
		{
			return false;
		}

		Form.Controls.Add(this);
		return true;
	}
	
	/// <summary>
	/// Create an animation data using a file pattern.
	/// The pattern is composed of a path with a filename that can include
	/// "*" and suffixed by a refresh delay (in milliseconds).
	/// If no refresh delay, pattern is only a path and 1 file.
	/// If no "*" in filename, refresh delay ignored.
	/// Examples:
	/// pattern = "skin\\spykee\\down.png"
	/// pattern = "skin\\spykee\\down.png@25"
	/// pattern = "skin\\spykee\\hello*.png@25"
	/// </summary>
	private bool LoadAnimationFiles(string Pattern, ref AnimationState Animation)
	{
	    int n = Pattern.LastIndexOf('\\');
	    if (n < 0)
	    {
		    Log.Instance.WriteLine("error: invalid pattern: no '\\' char found");
		    return false;
	    }

	    string FolderName = Pattern.Substring(0,n).Trim();
	    string FilePattern = Pattern.Substring(n+1).Trim();
	    int DelayRefresh;

	    // file pattern plus delay
	    List<string> SortList = new List<string>();
	    n = FilePattern.LastIndexOf('@');
	    if (n > 0)
	    {
		    DelayRefresh = int.Parse(FilePattern.Substring(n+1).Trim());
		    FilePattern = FilePattern.Substring(0,n);
		    string[] Filenames = Directory.GetFiles(FolderName, FilePattern, SearchOption.TopDirectoryOnly);
		    if (Filenames == null || Filenames.Length == 0)
		    {
			    Log.Instance.WriteLine("error: no file found using pattern '" + FilePattern + "'");
			    return false;
		    }
		    for (int i=0; i<Filenames.Length; i++)
		    {
			    SortList.Add(Filenames[i]);
		    }
		    SortList.Sort();
	    }
	    else // single file
	    {
		    if (FilePattern.IndexOf('*') >= 0)
		    {
			    Log.Instance.WriteLine("error: invalid pattern: '*' char found but no @ delay given");
			    return false;
		    }
		    DelayRefresh = -1;
		    if (!File.Exists(FolderName + "\\" + FilePattern))
		    {
			    Log.Instance.WriteLine("error: file not found: '" + FolderName + "\\" + FilePattern + "'");
			    return false;
		    }
		    SortList.Add(FolderName + "\\" + FilePattern);
	    }

	    // import bitmap file(s)
	    for (int i=0; i<SortList.Count; i++)
	    {
		    Bitmap NewBitmap = Skin.TryLoadBitmap(SortList[i]);
		    if (NewBitmap == null)
		    {
			    Log.Instance.WriteLine("warning: opening animation frame '" + SortList[i] + "'");
		    }
		    else
		    {
			    Animation.BmpList.Add(NewBitmap);
		    }
	    }
		Animation.RefreshDelay = DelayRefresh;
		return true;
	}

	// -------------------------------------------------------------------------
	// Load skin element description from config file section
	// -------------------------------------------------------------------------

	public bool Load(string FolderName, ConfigFile.Section Section, string Name)
	{
		if (IsLoaded)
		{
			return true;
		}
		this.Name = Name;
		
		for (int i=0; i<Section.Attributes.Count; i++)
		{
			string AttrName = Section.Attributes[i].Name;
			string AttrValue = Section.Attributes[i].Value;
			switch (AttrName)
			{
				case "animation":
					AnimationState Anim = new AnimationState();
					Anim.BmpList = new List<Bitmap>();
					if (!LoadAnimationFiles(FolderName + "\\" + AttrValue, ref Anim))
					{
						Log.Instance.WriteLine("warning: invalid 'animation' attribute for element '" + this.Name + "'");
						continue;
					}
					AnimationList.Add(Anim);
					break;

				case "image-disabled":
					ImageDisabled = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					if (ImageDisabled == null)
					{
						Log.Instance.WriteLine("warning: invalid 'image-disabled' attribute for element '" + this.Name + "'");
						continue;
					}
					break;

				case "position-x":
					PositionX = int.Parse(AttrValue);
					break;
				case "position-y":
					PositionY = int.Parse(AttrValue);
					break;

				default:
					Log.Instance.WriteLine("unknown attribute " + AttrName + " = " + AttrValue);
					break;
			}
		}

		if (AnimationList.Count <= 0)
		{
			Log.Instance.WriteLine("warning: no 'animation' attribute for element '" + this.Name + "', discarding element");
			return false;
		}

        AnimClock.Tick += new EventHandler(this.AnimClock_Tick);
		Index = 0;
		Location = new Point(PositionX, PositionY);
		TabIndex = 0;

		Size = AnimationList[0].BmpList[0].Size;
		IsLoaded = true;

        SetIndex(0); // start timer if any
		return true;
	}
	
	void AnimClock_Tick(object sender, EventArgs e)
	{
   		Image = AnimationList[Index].BmpList[AnimIndex];
   		AnimIndex = (AnimIndex+1) % AnimationList[Index].BmpList.Count;
	}
	
	public void SetIndex(int ID)
	{
		// stop animation if any
		AnimClock.Enabled = false;

		Index = ID % AnimationList.Count;
		AnimIndex %= AnimationList[Index].BmpList.Count;

		// start animation if any
		if (AnimationList[Index].RefreshDelay > 0)
		{
        	AnimClock.Interval = AnimationList[Index].RefreshDelay;
	        AnimClock.Enabled = true;
	    }
	    else
	    {
	       	Image = AnimationList[Index].BmpList[0];
	    }
	}	
}
}

namespace Global
{
using System;
using System.Drawing;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Slider Class
public class SkinSlider: PictureBox
{	
	bool IsLoaded = false;

	public Bitmap Button;
	public int PositionX;
	public int PositionY;
	
	// for async callback from a thread to form
	public event Skin.MouseEventHandler EventHandler;
	
	// flag to true to know if mouse is down or not
	bool MouseIsDown = false;

	// value
	int PosXAbs;
	int PosXRanged;
	int PosYAbs;

	public Bitmap ButtonDisabled;
	
	bool IsEnabled = true;
	public SkinSlider()
	{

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
	// Is slider button enabled ot not.
	// WARNING: do not call "Show/Hide methods of form controls
	// it freeze because the back bowser wait a 'async result'
	/// </summary>
	public bool Enabled
	{
		get { return IsEnabled; }
		set
		{
			IsEnabled = value;
			this.Invalidate(); // schedule a refresh

			if (ButtonDisabled == null)
			{
				Log.Instance.WriteLine("warning: image-disabled not loaded for skin button " + this.Name);
			}
		}
	}
			
	// -------------------------------------------------------------------------
	// Load skin element description from config file section
	// -------------------------------------------------------------------------

	public bool Load(string FolderName, ConfigFile.Section Section, string Name)
	{
		Bitmap Background = null;
		Bitmap ButtonImage = null;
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
				case "position-x":
					PositionX = int.Parse(AttrValue);
					break;
				case "position-y":
					PositionY = int.Parse(AttrValue);
					break;
				case "background":
					Background = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					break;
				case "button":
					ButtonImage = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					break;
				case "button-disabled":
					ButtonDisabled = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					break;

				default:
					Log.Instance.WriteLine("warning: unknown attribute " + AttrName + " = " + AttrValue);
					break;
			}			
		}

		if (Background == null)
		{
			Log.Instance.WriteLine("error: no 'background' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		if (ButtonImage == null)
		{
			Log.Instance.WriteLine("error: no 'button' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		
		this.BackgroundImage = Background;
		Button = ButtonImage;
		Location = new Point(PositionX, PositionY);
		TabIndex = 0;
		
		// define size and cursor
		Size = Background.Size;
		Cursor = Cursors.Hand;
		
		// init position
		PosYAbs = (Height-Button.Height)/2;

		// mode
		SizeMode = PictureBoxSizeMode.StretchImage;
		
		// refresh
		Update(-1);

		// set handler for the button
        	this.MouseUp += new MouseEventHandler(this.OnMouseUp);
        	this.MouseMove += new MouseEventHandler(this.OnMouseMove);
        	this.MouseDown += new MouseEventHandler(this.OnMouseDown);
		
		IsLoaded = true;
		return true;

	}			

	// redraw on resize
	protected override void OnResize(EventArgs e)
	{
        	base.OnResize(e);
        	Invalidate();
	}

	private void OnMouseDown(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		MouseIsDown = true;
		PosXAbs = e.X;
		Update((int)Skin.MouseEvent.MouseDown);
	}

	private void OnMouseMove(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		if (!MouseIsDown) return;
		PosXAbs = e.X;
		Update((int)Skin.MouseEvent.MouseMove);
	}

	private void OnMouseUp(object sender, MouseEventArgs e)
	{
		if (!IsEnabled) return;
		PosXAbs = e.X;
		Update((int)Skin.MouseEvent.MouseUp);
		MouseIsDown = false;
	}

	private void Update(int iMouseEvent)
	{
		int i=0;
		
		// check X range
		// X
		i = PosXAbs;
		if (PosXAbs < Button.Width/2)
		{
			i = Button.Width/2;
		}
		if (PosXAbs >= (Width - Button.Width/2))
		{
			i = Width - Button.Width/2 - 1;
		}

		if (i != PosXRanged || iMouseEvent != (int)Skin.MouseEvent.MouseMove)
		{
			PosXRanged = i;
			
			// call event handler to do what you want
			if (EventHandler != null)
			{
				bool Valid = false;
				int PosX = PosXRanged - Button.Width/2;
				int TotalWidth = Width - Button.Width;
				EventHandler(PosX, TotalWidth, iMouseEvent, ref Valid);
			}

			// refresh button
			Invalidate();
		}
	}

	///<summary>
	///Set button with a percentage relative position
	///If percentage between 0 and 100
	///</summary>
	public void SetPos(int Pos100)
	{
		int r = (Pos100 * (Width-Button.Width))/100 + Button.Width/2;
		
		// check X range
		if (r < Button.Width/2)
		{
			r = Button.Width/2;
		}
		if (r >= (Width - Button.Width/2))
		{
			r = Width - Button.Width/2 - 1;
		}

		// save it
		PosXRanged = r;

		// refresh iamge
		Invalidate();
	}
	
	///<summary>
	/// custom rendering of the slider button
	///</summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		// check if object is defined
		if (!IsLoaded)
		{
			return;
		}
	
		Point Location = new Point(PosXRanged - Button.Width/2, PosYAbs);

		if (!IsEnabled && ButtonDisabled != null)
		{
			// grant width and height to compute zoom
			e.Graphics.DrawImage(ButtonDisabled, Location.X, Location.Y, Button.Width, Button.Height);
		}
		else
		{
			// grant width and height to compute zoom
			e.Graphics.DrawImage(Button, Location.X, Location.Y, Button.Width, Button.Height);
		}
	}
}
}

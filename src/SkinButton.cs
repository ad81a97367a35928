namespace Global
{
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Button Class
public class SkinButton: PictureBox
{	
	bool IsLoaded = false;

	public struct StateImage
	{
		public Bitmap Normal;
		public Bitmap Pressed;
		public Bitmap Rollover;
	};
	public StateImage[] Images;
	public int Index = 0;
	
	public Bitmap ImageDisabled;

	public int PositionX;
	public int PositionY;

	bool IsDown = false;
	bool IsRollovered = false;

	public Skin.ClickEventHandler ClickEventHandler;

	bool IsEnabled = true;
	public SkinButton()
	{
	}

	public void SetIndex(int i)
	{
		if (i >= 0 && i < Images.Length)
		{
			Index = i;
			UpdateBitmap();
		}
	}
	
	public bool Enabled
	{
		get { return IsEnabled; }
		set { IsEnabled =value; UpdateBitmap(); }
	}

	private void UpdateBitmap()
	{
		if (IsEnabled)
		{
			if (IsRollovered)
			{
				if (IsDown)
					this.Image = Images[Index].Pressed;
				else
					this.Image = Images[Index].Rollover;
			}
			else
			{
				if (IsDown)
					this.Image = Images[Index].Pressed;
				else 
					this.Image = Images[Index].Normal;
			}
		}
		else
		{
			if (ImageDisabled != null)
			{
				this.Image = ImageDisabled;
			}
			else
			{
				Log.Instance.WriteLine("warning: image-disabled not loaded for skin button " + this.Name);
			}
		}
	}
	
	protected override void OnMouseEnter(EventArgs e)
	{
		if (!IsEnabled) return;
		IsRollovered = true;
		UpdateBitmap();
        base.OnMouseEnter(e);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		if (!IsEnabled) return;
		IsRollovered = false;
		UpdateBitmap();
        base.OnMouseLeave(e);
	}

	protected override void OnMouseHover(EventArgs e)
	{
        base.OnMouseHover(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
        if (!IsEnabled) return;
		IsDown = true;
		UpdateBitmap();
        base.OnMouseDown(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
        if (!IsEnabled) return;
		IsDown = false;
        base.OnMouseUp(e);
		base.OnClick(e); // will trigger OnClick without default handler

        if (ClickEventHandler != null)
        {
        	int NewIndex = Index;
        	if (ClickEventHandler(this.Name, ref NewIndex))
        	{
	        	if ((NewIndex % Images.Length) != Index)
	        	{
					Index = NewIndex % Images.Length;
	        	}
        		UpdateBitmap();
        	}
        }
	}
	
	protected override void OnMouseMove(MouseEventArgs e)
	{
        if (!IsEnabled) return;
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
	
	// -------------------------------------------------------------------------
	// Load skin element description from config file section
	// -------------------------------------------------------------------------

	public bool Load(string FolderName, ConfigFile.Section Section, string Name)
	{
		ArrayList tmpArray = new ArrayList();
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
				case "image-disabled":
					ImageDisabled = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					if (ImageDisabled == null)
					{
						Log.Instance.WriteLine("warning: invalid 'image-disabled' attribute for element '" + this.Name + "'");
						continue;
					}
					break;
				case "image":
					StateImage ImgSt = new StateImage();

					string[] Imgnames = AttrValue.Split(',');
					if (Imgnames.Length != 3)
					{
						Log.Instance.WriteLine("error: malformed 'image' attribute for element '" + this.Name + "', discarding element");
						return false;
					}

					// 1) "normal"
					ImgSt.Normal = null;
					string File = Imgnames[0].Trim();
					if (File != "")
					{
						ImgSt.Normal = Skin.TryLoadBitmap(FolderName + "\\" + File);
					}
					if (ImgSt.Normal == null)
					{
						Log.Instance.WriteLine("error: invalid 'image:normal' attribute for element '" + this.Name + "', discarding element");
						return false;
					}

					// 2) "pressed"
					File = Imgnames[1].Trim();
					ImgSt.Pressed = null;
					if (File != "")
					{
						ImgSt.Pressed = Skin.TryLoadBitmap(FolderName + "\\" + File);
					}
					if (ImgSt.Pressed == null)
					{
						Log.Instance.WriteLine("warning: invalid 'image:pressed' attribute for element '" + this.Name + "', using 'image:normal' instead");
						ImgSt.Pressed = ImgSt.Normal;
					}

					// 3) "rollover"
					File = Imgnames[2].Trim();
					ImgSt.Rollover = null;
					if (File != "")
					{
						ImgSt.Rollover = Skin.TryLoadBitmap(FolderName + "\\" + File);
					}
					if (ImgSt.Rollover == null)
					{
						Log.Instance.WriteLine("warning: invalid 'image:rollover' attribute for element '" + this.Name + "', using 'image:normal' instead");
						ImgSt.Rollover = ImgSt.Normal;
					}
					tmpArray.Add(ImgSt);
					break;

				default:
					Log.Instance.WriteLine("warning: unknown attribute " + AttrName + " = " + AttrValue);
					break;
			}			
		}

		if (tmpArray.Count <= 0)
		{
			Log.Instance.WriteLine("error: no 'image' attribute for element '" + this.Name + "', discarding element");
			return false;
		}

		int Size = tmpArray.Count;
		Images = new StateImage[Size];
		for (int i=0; i<Size; i++)
		{
			Images[i] = (StateImage)tmpArray[i];
		}
		
		Index = 0;
		Image = Images[Index].Normal;
		Location = new Point(PositionX, PositionY);
		TabIndex = 0;

		// resize picture
		this.Size = Image.Size;
		
		// set cursor
		Cursor = Cursors.Hand;
		IsLoaded = true;
		return true;
	}			
}
}

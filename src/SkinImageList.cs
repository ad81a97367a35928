namespace Global
{
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Imagelist Class
public class SkinImageList: PictureBox
{	
	bool IsLoaded = false;
	
	public Bitmap[] Bmp;
	public int Index = 0;
	public int Count = 0;
	public int PositionX;
	public int PositionY;
	public Bitmap ImageDisabled;

	public Skin.ImagelistClickEventHandler ClickEventHandler;

	bool IsEnabled = true;

	public SkinImageList()
	{
		// Force flickering-free drawing
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
	}
	
	public void SetIndex(int ID)
	{
		Index = ID % Count;
		Image = Bmp[Index];
	}
	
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
					Image = ImageDisabled;
				}
				else
				{
					Log.Instance.WriteLine("warning: image-disabled not loaded for skin button " + this.Name);
				}
			}
			else
			{
				// restore good image
				this.Image = Bmp[Index];
			}
		}
	}
	
	protected override void OnMouseDown(MouseEventArgs e)
	{
        base.OnMouseDown(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
        base.OnMouseUp(e);
		base.OnClick(e); // will trigger OnClick with default handler
        if (!IsEnabled) return;
        if (ClickEventHandler != null)
        {
        	int NewIndex = Index;
        	if (ClickEventHandler(ref NewIndex))
        	{
	        	if ((NewIndex % Bmp.Length) != Index)
	        	{
					Index = NewIndex % Bmp.Length;
	        	}
        		Image = Bmp[Index];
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
				case "image":
					Bitmap AddBmp = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					if (AddBmp == null)
					{
						Log.Instance.WriteLine("warning: invalid 'image' attribute for element '" + this.Name + "'");
						continue;
					}
					tmpArray.Add(AddBmp);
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

		if (tmpArray.Count <= 0)
		{
			Log.Instance.WriteLine("warning: no 'image' attribute for element '" + this.Name + "', discarding element");
			return false;
		}

		int Size = tmpArray.Count;
		Bmp = new Bitmap[Size];
		for (int i=0; i<Size; i++)
		{
			Bmp[i] = (Bitmap)tmpArray[i];
		}
		
		Index = 0;
		Image = Bmp[Index];
		Location = new Point(PositionX, PositionY);
		TabIndex = 0;

		// resize picture
		this.Size = Image.Size;
		Count = Size;
		
		IsLoaded = true;
		return true;
	}			
}
}

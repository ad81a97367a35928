namespace Global
{
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Listbox Class
public class SkinListBox: ListBox
{	
	bool IsLoaded = false;

	public int PositionX;
	public int PositionY;
	
	public SkinListBox()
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
	
	// -------------------------------------------------------------------------
	// Load skin element description from config file section
	// -------------------------------------------------------------------------

	public bool Load(string FolderName, ConfigFile.Section Section, string Name)
	{
		string FontName = "";
		int Width = 0;
		int Height = 0;
		float FontSize = 0.0F;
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
				case "back-color":
					this.BackColor = Skin.GetColorFromHEX(AttrValue);
					break;
				case "fore-color":
					this.ForeColor = Skin.GetColorFromHEX(AttrValue);
					break;
				case "width":
					Width = int.Parse(AttrValue);
					break;
				case "height":
					Height = int.Parse(AttrValue);
					break;
				case "item-height":
					ItemHeight = int.Parse(AttrValue);
					break;
				case "font-name":
					FontName = AttrValue;
					break;
				case "font-size":
					FontSize = float.Parse(AttrValue.Replace(".",","), NumberStyles.Float);
					break;
				default:
					Log.Instance.WriteLine("unknown attribute " + AttrName + " = " + AttrValue);
					break;
			}			
		}

		if (Width == 0)
		{
			Log.Instance.WriteLine("warning: missing 'width' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		if (Height == 0)
		{
			Log.Instance.WriteLine("warning: missing 'height' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		if (FontName == "")
		{
			Log.Instance.WriteLine("warning: missing 'font-name' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		if (FontSize == 0.0F)
		{
			Log.Instance.WriteLine("warning: missing 'font-size' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		this.Font = new Font(FontName, FontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		this.Size = new Size(Width, Height);
		this.Location = new Point(PositionX, PositionY);
		this.TabIndex = 0;
		IsLoaded = true;
		return true;
	}			
}
}

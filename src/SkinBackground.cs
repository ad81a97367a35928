namespace Global
{
using System.Drawing;
using System.Windows.Forms;

// ========================================================
// "Global" Device Skin Background Class
public class SkinBackground
{	
	bool IsLoaded = false;
	
	public string Name;
	public Bitmap BmpBase;
	public Color TransparentColor;
	
	// -------------------------------------------------------------------------
	// Register this skin element to a Form
	// -------------------------------------------------------------------------

	public bool Register(Form Form)
	{
		if (!IsLoaded)
		{
			return false;
		}
		
		Form.BackgroundImage = BmpBase;
		Form.TransparencyKey = TransparentColor;
        Form.ClientSize = BmpBase.Size;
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
				case "image":
					BmpBase = Skin.TryLoadBitmap(FolderName + "\\" + AttrValue);
					break;
					
				case "transparent-color":
					TransparentColor = Skin.GetColorFromHEX(AttrValue);
					break;
					
				default:
					Log.Instance.WriteLine("unknown attribute " + AttrName + " = " + AttrValue);
					break;
			}			
		}

		if (BmpBase == null)
		{
			Log.Instance.WriteLine("warning: missing 'image-base' attribute for element '" + this.Name + "', discarding element");
			return false;
		}
		
		IsLoaded = true;
		return true;
	}
	
}
}

/*
 * Helpers that load icons and bitmaps from files, open a URL, and parse version strings and
 * integers. Failures are logged and come back as null or 0, not as exceptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Global
{
	public class GenericTools
	{
		public static Icon LoadIcon(string Filename)
		{
			try
			{
				Icon Icon = new Icon(Filename);
				return Icon;
			}
			catch(Exception Exception)
			{
				Log.Instance.WriteLine("error: loading icon from file '" + Filename + "'");
				Log.Instance.WriteLine(Exception.Message);
				return null;
			}
		}
		//
		public static Bitmap LoadBitmap(string Filename)
		{
			try
			{
				// Backslashes are converted to the platform separator first; LoadIcon does no such
				// conversion.
				Bitmap Bitmap = new Bitmap(Filename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
				return Bitmap;
			}
			catch(Exception Exception)
			{
				Log.Instance.WriteLine("error: loading bitmap from file '" + Filename + "'");
				Log.Instance.WriteLine(Exception.Message);
				return null;
			}
		}
		//
		public static void OpenURL(string URL)
		{
			// Mono cannot shell-execute a URL; there the desktop's opener takes it.
			if(Type.GetType("Mono.Runtime") != null)
			{
				System.Diagnostics.Process.Start("xdg-open", URL);
			}
			else
			{
				System.Diagnostics.Process.Start(URL);
			}
		}
		//
		public static Version GetVersion(string Version)
		{
			if(string.IsNullOrEmpty(Version))
			{
				return null;
			}
			string[] TabValues = Version.Split('.');
			if(TabValues.Length == 2)
			{
				return new Version(ParseInt(TabValues[0]), ParseInt(TabValues[1]), 0, 0);
			}
			else if(TabValues.Length == 3)
			{
				return new Version(ParseInt(TabValues[0]), ParseInt(TabValues[1]), ParseInt(TabValues[2]), 0);
			}
			else if(TabValues.Length == 4)
			{
				return new Version(ParseInt(TabValues[0]), ParseInt(TabValues[1]), ParseInt(TabValues[2]), ParseInt(TabValues[3]));
			}
			return null;
		}
		//
		public static int ParseInt(string IntStr)
		{
			// Returns 0 for null, empty or unparsable text; parse errors are only logged.
			int Value = 0;
			if(string.IsNullOrEmpty(IntStr))
			{
				return 0;
			}
			try
			{
				Value = Int32.Parse(IntStr);
			}
			catch(Exception Exception)
			{
				Log.Instance.WriteLine(Exception.Message);
			}
			return Value;
		}
	}
}

/*
 * Holds the application's settings as public fields with defaults from Reset, and maps them to and
 * from a UTF-8 file through ConfigFile. Load resets first, then overrides a field only when its
 * key is present and non-empty, so missing or blank keys keep their defaults, and it logs the
 * result through Dump. Save reads the existing file again so that keys it does not manage survive,
 * sets a subset of the fields and writes everything back. Keys such as update-ratio,
 * detect-threshold or default-volume are read by Load but not written by Save.
 */
using System;
using System.Text;

namespace Global
{
	public class ConsoleConfig
	{
		/// <summary>
		/// Fields start at the same defaults that Load falls back to.
		/// </summary>
		public ConsoleConfig()
		{
			Reset();
		}

		public void Reset()
		{
			AlwaysOnTop=false;
			PlaySound=false;
			SendMail=false;

			JoypadID=-1;

			MailFrom="";
			MailTo="";
			// Taken when Reset runs, so it follows the process's current directory at that moment.
			MediaFolder=Environment.CurrentDirectory;
			MailSubject="";
			SMTPServer="";

			UpdateRatio=70;

			DetectThreshold=30;
			UndetectThreshold=10;
			DetectDelay=3000;

			MinBatteryLevel=0;

			Language="en";

			VersionsURL="";
			UpdateURL="";
			SoftwareVersion="";

			CheckCredentialsURL="";

			Skin="standard";

			HelpURL="";

			PortForwardingRule=null;

			ForcedLogin=null;
			ForcedPassword=null;

			Volume=50;

			LastUpdateCheckDate="";
		}

		public void Dump()
		{
			Log.Instance.WriteLine("*** dump config ***");
			Log.Instance.WriteLine("Skin = "+Skin);
			Log.Instance.WriteLine("PortForwardingRule = "+PortForwardingRule);
			Log.Instance.WriteLine("Volume = "+Volume);
			Log.Instance.WriteLine("PlaySound = "+PlaySound);
			Log.Instance.WriteLine("SendMail = "+SendMail);
			Log.Instance.WriteLine("MailFrom = "+MailFrom);
			Log.Instance.WriteLine("MailTo = "+MailTo);
			Log.Instance.WriteLine("MailSubject = "+MailSubject);
			Log.Instance.WriteLine("SMTPServer = "+SMTPServer);
			Log.Instance.WriteLine("UpdateRatio = "+UpdateRatio);
			Log.Instance.WriteLine("DetectThreshold = "+DetectThreshold);
			Log.Instance.WriteLine("UndetectThreshold = "+UndetectThreshold);
			Log.Instance.WriteLine("DetectDelay = "+DetectDelay);
			Log.Instance.WriteLine("MediaFolder = "+MediaFolder);
			Log.Instance.WriteLine("JoypadID = "+JoypadID);
			Log.Instance.WriteLine("MinBatteryLevel = "+MinBatteryLevel);
			Log.Instance.WriteLine("Language = "+Language);
			Log.Instance.WriteLine("VersionsURL = "+VersionsURL);
			Log.Instance.WriteLine("UpdateURL = "+UpdateURL);
			Log.Instance.WriteLine("SoftwareVersion = "+SoftwareVersion);
			Log.Instance.WriteLine("CheckCredentialsURL = "+CheckCredentialsURL);
			Log.Instance.WriteLine("HelpURL = "+HelpURL);
			Log.Instance.WriteLine("AlwaysOnTop = "+AlwaysOnTop);
			Log.Instance.WriteLine("ForcedLogin = "+ForcedLogin);
			// The password is masked: null or empty prints nothing, and any other value prints
			// asterisks.
			Log.Instance.WriteLine("ForcedPassword = "+(String.IsNullOrEmpty(ForcedPassword) ? "" : "********"));
			Log.Instance.WriteLine("MotorSpeed = "+MotorSpeed);
			Log.Instance.WriteLine("LastUpdateCheckDate = "+LastUpdateCheckDate);
			Log.Instance.WriteLine("*** dump config ***");
		}

		public bool Load(string Filename)
		{ 
			ConfigFile ConfigFile=new ConfigFile();
			string Temp=null;

			Log.Instance.WriteLine("reading configuration from file: "+Filename);

			// Resetting first means a failed read leaves every field at its default rather than at
			// values from an earlier Load.
			Reset();

			// Returns false when the file cannot be opened or has a syntax error; numeric keys
			// below go through int.Parse, so a non-numeric or too-large number throws out of Load
			// instead of returning false.
			if (!ConfigFile.ReadFile(Filename,Encoding.UTF8))
			{ 
				Log.Instance.WriteLine("failed to read configuration file "+Filename);
				return false;
			}

			Temp=ConfigFile.Get("motion-detector","play-sound");
			// Only the exact lowercase "yes" turns the flag on; "Yes" or "true" leave it false.
			if (Temp=="yes")
				PlaySound=true;

			Temp=ConfigFile.Get("motion-detector","send-mail");
			if (Temp=="yes")
				SendMail=true;

			Temp=ConfigFile.Get("motion-detector","mail-from");
			if (!String.IsNullOrEmpty(Temp))
				MailFrom=Temp;

			Temp=ConfigFile.Get("motion-detector","mail-to");
			if (!String.IsNullOrEmpty(Temp))
				MailTo=Temp;

			Temp=ConfigFile.Get("motion-detector","mail-subject");
			if (!String.IsNullOrEmpty(Temp))
				MailSubject=Temp;

			Temp=ConfigFile.Get("motion-detector","smtp-server");
			if (!String.IsNullOrEmpty(Temp))
				SMTPServer=Temp;

			Temp=ConfigFile.Get("motion-detector","update-ratio");
			// A missing or empty value keeps the Reset default; "update-ratio = 40" sets 40.
			if (!String.IsNullOrEmpty(Temp))
				UpdateRatio=int.Parse(Temp);

			Temp=ConfigFile.Get("motion-detector","detect-threshold");
			if (!String.IsNullOrEmpty(Temp))
				DetectThreshold=int.Parse(Temp);

			Temp=ConfigFile.Get("motion-detector","undetect-threshold");
			if (!String.IsNullOrEmpty(Temp))
				UndetectThreshold=int.Parse(Temp);

			Temp=ConfigFile.Get("motion-detector","detect-delay");
			if (!String.IsNullOrEmpty(Temp))
				DetectDelay=int.Parse(Temp);

			Temp=ConfigFile.Get("path","media-folder");
			if (!String.IsNullOrEmpty(Temp))
				MediaFolder=Temp;

			Temp=ConfigFile.Get("joypad","joypad-id");
			if (!String.IsNullOrEmpty(Temp))
				JoypadID=int.Parse(Temp);

			Temp=ConfigFile.Get("battery","min-level");
			if (!String.IsNullOrEmpty(Temp))
				MinBatteryLevel=int.Parse(Temp);

			Temp=ConfigFile.Get("localization","language");
			if (!String.IsNullOrEmpty(Temp))
				Language=Temp;

			Temp=ConfigFile.Get("online","versions-url");
			if (!String.IsNullOrEmpty(Temp))
				VersionsURL=Temp;

			Temp=ConfigFile.Get("online","update-url");
			if (!String.IsNullOrEmpty(Temp))
				UpdateURL=Temp;

			Temp=ConfigFile.Get("online","software-version");
			if (!String.IsNullOrEmpty(Temp))
				SoftwareVersion=Temp;

			Temp=ConfigFile.Get("online","check-credentials-url");
			if (!String.IsNullOrEmpty(Temp))
				CheckCredentialsURL=Temp;

			Temp=ConfigFile.Get("online","help-url");
			if (!String.IsNullOrEmpty(Temp))
				HelpURL=Temp;

			LastUpdateCheckDate="";
			Temp=ConfigFile.Get("online","last-check-time");
			if (!String.IsNullOrEmpty(Temp))
				LastUpdateCheckDate=Temp;

			// Keys in section "" are the ones written before any header in the file.
			Temp=ConfigFile.Get("","always-on-top");
			// Only the exact text "1" turns this on.
			if (!String.IsNullOrEmpty(Temp) && (Temp=="1"))
				AlwaysOnTop=true;

			Temp=ConfigFile.Get("","forced-login");
			if (!String.IsNullOrEmpty(Temp))
				ForcedLogin=Temp;

			Temp=ConfigFile.Get("","forced-password");
			if (!String.IsNullOrEmpty(Temp))
				ForcedPassword=Temp;

			// MotorSpeed is empty unless the file sets it; ForcedLogin and ForcedPassword, which
			// Reset clears, stay null when absent.
			MotorSpeed="";
			Temp=ConfigFile.Get("","motor-speed");
			if (!String.IsNullOrEmpty(Temp))
				MotorSpeed=Temp;

			Temp=ConfigFile.Get("","default-volume");
			if (!String.IsNullOrEmpty(Temp))
			{ 
				// Out-of-range volumes are clamped, so 150 becomes 100 and -5 becomes 0; a
				// non-numeric value throws before clamping.
				Volume=int.Parse(Temp);
				if (Volume<0)
					Volume=0;
				if (Volume>100)
					Volume=100;
			}

			Temp=ConfigFile.Get("","skin");
			if (!String.IsNullOrEmpty(Temp))
				Skin=Temp;

			Temp=ConfigFile.Get("","port-forwarding-rule");
			if (!String.IsNullOrEmpty(Temp))
				PortForwardingRule=Temp;

			// Logged only after a successful read.
			Dump();

			return true;
		}

		public void Save(string Filename)
		{ 
			ConfigFile ConfigFile=new ConfigFile();
			Log.Instance.WriteLine("writing configuration to file: "+Filename);

			// Reading first keeps the keys and sections Save does not set; if reading fails,
			// Sections is empty, and the file is rewritten with only the keys set below.
			if (!ConfigFile.ReadFile(Filename,Encoding.UTF8))
			{
				Log.Instance.WriteLine("failed to read configuration file "+Filename);
			}

			ConfigFile.Set("","skin",Skin);

			// Written as "yes" or "no", which Load maps back to the same flag.
			if (PlaySound)
				ConfigFile.Set("motion-detector","play-sound","yes");
			else
				ConfigFile.Set("motion-detector","play-sound","no");

			if (SendMail)
				ConfigFile.Set("motion-detector","send-mail","yes");
			else
				ConfigFile.Set("motion-detector","send-mail","no");

			ConfigFile.Set("motion-detector","mail-from",MailFrom);
			ConfigFile.Set("motion-detector","mail-to",MailTo);
			ConfigFile.Set("motion-detector","mail-subject",MailSubject);
			ConfigFile.Set("motion-detector","smtp-server",SMTPServer);

			ConfigFile.Set("path","media-folder",MediaFolder);

			// Written as decimal text, so the default -1 is saved as "-1" and parsed back by Load.
			ConfigFile.Set("joypad","joypad-id",JoypadID.ToString());

			ConfigFile.Set("localization","language",Language);

			ConfigFile.Set("online","last-check-time",LastUpdateCheckDate);

			// Save returns nothing, so a write failure shows only in the log.
			if (!ConfigFile.WriteFile(Filename,Encoding.UTF8))
			{
				Log.Instance.WriteLine("failed to write configuration file "+Filename);
			}
		}


		public string Skin;

		public string PortForwardingRule;

		/// <summary>
		/// Kept within 0 to 100 by Load.
		/// </summary>
		public int Volume;

		public bool PlaySound;

		public bool SendMail;
		public string MailFrom;
		public string MailTo;
		public string MailSubject;
		public string SMTPServer;

		public int UpdateRatio;
		public int DetectThreshold;
		public int UndetectThreshold;
		public int DetectDelay;

		public string MediaFolder;

		public int JoypadID;

		public int MinBatteryLevel;

		public string Language;

		public string VersionsURL;
		public string UpdateURL;
		public string SoftwareVersion;

		public string CheckCredentialsURL;

		public string HelpURL;

		public bool AlwaysOnTop;
		public string ForcedLogin;
		public string ForcedPassword;
		/// <summary>
		/// Reset does not touch it, so it is null after construction until Load assigns it.
		/// </summary>
		public string MotorSpeed;

		public string LastUpdateCheckDate;
	}
}

using Microsoft.Win32;
using System.Diagnostics;
using System.Text;
using System;

namespace Global
{
	/// <summary>
	/// SystemInfo reads mail account settings of the local mail clients
	/// </summary>
	public class SystemInfo
	{
		public struct EmailInfo
		{
			public string Email;
			public string SMTPServer;
		}

		#region ImportEmailInfo

		/// <summary>
		/// Reads every profile subkey and returns the address and server it finds. A field stays
		/// null when no subkey holds that value.
		/// </summary>
		private static SystemInfo.EmailInfo ImportEmailInfo_Outlook()
		{
			SystemInfo.EmailInfo ei = new SystemInfo.EmailInfo();
			try
			{
				// Read email address
				using(RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles\Outlook\9375CFF0413111d3B88A00104B2A6676", false))
				{
					if(Key != null)
					{
						string[] subkeys = Key.GetSubKeyNames();
						if(subkeys != null)
						{
							// Each subkey overwrites the fields it holds, so the last subkey that
							// has a value wins.
							for(int i = 0; i < subkeys.Length; ++i)
							{
								using(RegistryKey subkey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles\Outlook\9375CFF0413111d3B88A00104B2A6676\" + subkeys[i], false))
								{
									if(subkey != null)
									{
										try
										{
											// GetValueKind throws when a value is absent; each
											// value has its own catch, so a missing Email does not
											// skip SMTP Server.
											switch(subkey.GetValueKind("Email"))
											{
											case RegistryValueKind.String:
												ei.Email = (string)subkey.GetValue("Email");
												break;
											case RegistryValueKind.Binary:
												// Binary values hold UTF-16 text padded with '\0'.
												// TrimEnd(new char[1]) strips that trailing padding.
												ei.Email = (new System.Text.UnicodeEncoding()).GetString((byte[])subkey.GetValue("Email")).TrimEnd(new char[1]);
												break;
											}
										}
										catch(Exception e)
										{
											Debug.Write(e.ToString());
										}
										try
										{
											switch(subkey.GetValueKind("SMTP Server"))
											{
											case RegistryValueKind.String:
												ei.SMTPServer = (string)subkey.GetValue("SMTP Server");
												break;
											case RegistryValueKind.Binary:
												ei.SMTPServer = (new System.Text.UnicodeEncoding()).GetString((byte[])subkey.GetValue("SMTP Server")).TrimEnd(new char[1]);
												break;
											}
										}
										catch(Exception e)
										{
											Debug.Write(e.ToString());
										}
										subkey.Close();
									}
								}
							}
						}
						Key.Close();
					}
				}
			}
			catch(Exception e)
			{
				Debug.Write(e.ToString());
			}
			return ei;
		}

		/// <summary>
		/// Fallback source: reads only the account under 00000001. A value that is absent comes
		/// back null.
		/// </summary>
		private static SystemInfo.EmailInfo ImportEmailInfo_OutlookExpress()
		{
			SystemInfo.EmailInfo ei = new SystemInfo.EmailInfo();
			try
			{
				// Read email address
				using(RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Account Manager\Accounts\00000001", false))
				{
					if(Key != null)
					{
						ei.Email = (string)Key.GetValue("SMTP Email Address");
						ei.SMTPServer = (string)Key.GetValue("SMTP Server");
						Key.Close();
					}
				}
			}
			catch(Exception e)
			{
				Debug.Write(e.ToString());
			}
			return ei;
		}

		/// <summary>
		/// Returns the first source that yields both address and server. Otherwise it returns the
		/// fallback's result, which may be partial or empty.
		/// </summary>
		public static SystemInfo.EmailInfo ImportEmailInfo()
		{
			SystemInfo.EmailInfo ei = ImportEmailInfo_Outlook();
			if(!string.IsNullOrEmpty(ei.Email) && !string.IsNullOrEmpty(ei.SMTPServer))
			{
				return ei;
			}

			ei = ImportEmailInfo_OutlookExpress();
			if(!string.IsNullOrEmpty(ei.Email) && !string.IsNullOrEmpty(ei.SMTPServer))
			{
				return ei;
			}

			return ei;
		}

		#endregion ImportEmailInfo

	}
}

namespace Global
{
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

/// <summary>
/// Summary description for StringTools.
/// </summary>
public class StringTools
{

	static public bool CheckEmail(string Text)
	{
		if (Text == null) return false;
		string Pattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
		return Regex.IsMatch(Text, Pattern);
	}
	
	static public bool CheckIP(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^(25[0-5]|2[0-4][0-9]|[0-1]?[0-9]?[0-9])(\\.(25[0-5]|2[0-4][0-9]|[0-1]?[0-9]?[0-9])){3}$";
		return Regex.IsMatch(Text, Pattern);
	}
	
	static public bool CheckHost(string Text)
	{
		if (Text == null) return false;
		string Pattern = @"^[a-zA-Z]+([a-zA-Z0-9-]*[a-zA-Z0-9]+)?(\.([a-zA-Z]+([a-zA-Z0-9-]*[a-zA-Z0-9]+)?)+)*$";
		return Regex.IsMatch(Text, Pattern);
	}

	// 10  Hex digits (WEP 64-bit) OR
	// 26  Hex digits (WEP 128-bit)
	// A-F 
	// 0-9 */		
	static public bool CheckWEPKey(string Key)
	{
		int len = Key.Length;
		int MinA = Convert.ToInt32('A');
		int Zero = Convert.ToInt32('0');

		if (len != 10 && len != 26)
		{
			return false;
		}
			
		int chr;
		for (int i=0; i<len; i++)
		{
			chr = Convert.ToInt32(Char.ToUpper(Key[i]));
			if (chr < MinA || chr >= MinA + 6)
			{
				if (chr < Zero || chr >= Zero + 10)
				{
					return false;
				}
			}
		}

		return true;
	}

	//*************************************************************** 
	// Check for special chars 
	// (^a-zA-Z0-9_) 
	static public bool CheckLogin(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^[a-zA-Z0-9-_]*$";
		return Regex.IsMatch(Text, Pattern);
	}

	//*************************************************************** 
	// Check for special chars 
	// (^a-zA-Z0-9_.) 
	static public bool CheckPassword(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^[a-zA-Z0-9-_.]*$";
		return Regex.IsMatch(Text, Pattern);
	}

	//*************************************************************** 
	// Check for special chars 
	// (^a-zA-Z0-9) 
	static public bool CheckAlphaNumString(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^[a-zA-Z0-9]*$";
		return Regex.IsMatch(Text, Pattern);
	}

	//*************************************************************** 
	// Check for special chars 
	// (^abc_Ee.) 
	static public bool CheckStringRange(string Text, string AllowedChars, int LengthMin, int LengthMax)
	{
		bool Ret = false;
		
		if (Text == null) return false;
		try
		{
			// length
			if (Text.Length < LengthMin || Text.Length > LengthMax)
			{
				return false;
			}
			
			// chars
			AllowedChars = AllowedChars.Replace("\\", "\\\\");
			AllowedChars = AllowedChars.Replace(".", "\\.");
			AllowedChars = AllowedChars.Replace("$", "\\$");
			AllowedChars = AllowedChars.Replace("^", "\\^");
			AllowedChars = AllowedChars.Replace("{", "\\{");
			AllowedChars = AllowedChars.Replace("[", "\\[");
			AllowedChars = AllowedChars.Replace("(", "\\(");
			AllowedChars = AllowedChars.Replace("|", "\\|");
			AllowedChars = AllowedChars.Replace("]", "\\]");
			AllowedChars = AllowedChars.Replace("*", "\\*");
			AllowedChars = AllowedChars.Replace("+", "\\+");
			AllowedChars = AllowedChars.Replace("?", "\\?");
			AllowedChars = AllowedChars.Replace("\\\\-", "\\-");
			Ret = Regex.IsMatch(Text, "^[" + AllowedChars + "]*$");
		}
		catch (Exception e)
		{
			Log.Instance.Write(e);
		}
		return Ret;
	}

	//*************************************************************** 
	// Check for special chars 
	// (^a-zA-Z0-9_) 
	static public bool CheckSSID(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^[a-zA-Z0-9-_]*$";
		return Regex.IsMatch(Text, Pattern);
	}

	//*************************************************************** 
	// Check for special chars 
	// (^a-zA-Z0-9.@#) 
	static public bool CheckLocalUID(string Text)
	{
		if (Text == null) return false;
		string Pattern = "^[a-zA-Z0-9-_.@#]*$";
		return Regex.IsMatch(Text, Pattern);
	}

	/// <summary>
	/// Return a bool if Text begin with the token. If the token is present
	/// The token is removed from the string an put int Trail
	/// </summary>
	static public bool StartsWithEx(string Text, string Token, out string Trail)
	{
		Trail = null;

		if (Text.StartsWith(Token))
		{
			Trail = Text.Substring(Token.Length);
			return true;
		}

		return false;
	}
}
}

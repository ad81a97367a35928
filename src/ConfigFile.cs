/*
 * Reads and writes a simple INI-style text format as an in-memory list of named sections, each
 * holding an ordered list of name/value attributes. ReadFile and ReadString clear Sections and add
 * an unnamed first section for keys that come before any header. On a syntax error they log the
 * line number, clear Sections and return false. Get, Set and Unset find entries by the first exact
 * name match. WriteFile writes the lists back in their stored order, so an unnamed section written
 * first reads back as the same unnamed section.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;

namespace Global
{
	public class ConfigFile
	{
		/// <summary>
		/// Name/value pair with public mutable fields; Set changes Value in place rather than
		/// replacing the entry.
		/// </summary>
		public class Attribute
		{
			public Attribute(string Name, string Value)
			{
				this.Name = Name;
				this.Value = Value;
			}
			public string Name;
			public string Value;
		};

		/// <summary>
		/// Ordered list of attributes stored in an untyped ArrayList; duplicates are allowed, since
		/// Add never checks for an existing name.
		/// </summary>
		public class AttributeList
		{
			private ArrayList List = new ArrayList();

			public AttributeList()
			{
			}

			public int Count
			{
				get { return List.Count; }
			}

			public void Add(string Name, string Value)
			{
				List.Add(new Attribute(Name,Value));
			}

			/// <summary>
			/// Removes only the first attribute whose name matches exactly and case-sensitively;
			/// later duplicates stay, and an absent name does nothing.
			/// </summary>
			public void Remove(string Name)
			{
				for (int i=0;i<List.Count;i++)
				{
					if (((Attribute)List[i]).Name==Name)
					{
						List.RemoveAt(i);
						break;
					}
				}
			}

			public void Clear()
			{
				List.Clear();
			}

			/// <summary>
			/// Linear search that returns the first exact match, or null when there is none; Get
			/// and Set rely on that null.
			/// </summary>
			public Attribute Find(string Name)
			{
				for (int i=0;i<List.Count;i++)
				{
					if (((Attribute)List[i]).Name==Name)
						return (Attribute)List[i];
				}

				return null;
			}

			/// <summary>
			/// An index outside 0..Count-1 yields null rather than an exception.
			/// </summary>
			public Attribute this[int Index] 
			{ 
				get 
				{ 
					if ((Index<0) || (Index>=List.Count))
						return null;
					return (Attribute)List[Index];
				} 
			} 
		};

		public class Section
		{
			public Section(string Name)
			{
				this.Name = Name;
			}
			public string Name;
			public AttributeList Attributes = new AttributeList();
		};

		/// <summary>
		/// Works like AttributeList but holds sections: a header repeated in a file becomes a
		/// second section with the same name, and Find, and so Get and Set, only reach the first
		/// one.
		/// </summary>
		public class SectionList
		{
			private ArrayList List = new ArrayList();

			public SectionList()
			{
			}

			public int Count
			{
				get { return List.Count; }
			}

			public void Add(string Name)
			{
				List.Add(new Section(Name));
			}

			public void Remove(string Name)
			{
				for (int i=0;i<List.Count;i++)
				{
					if (((Section)List[i]).Name==Name)
					{
						List.RemoveAt(i);
						break;
					}
				}
			}

			public void Clear()
			{
				List.Clear();
			}

			public Section Find(string Name)
			{
				for (int i=0;i<List.Count;i++)
				{
					if (((Section)List[i]).Name==Name)
						return (Section)List[i];
				}

				return null;
			}

			public Section this[int Index] 
			{ 
				get 
				{ 
					if ((Index<0) || (Index>=List.Count))
						return null;
					return (Section)List[Index];
				} 
			} 
		};

		/// <summary>
		/// Sections in file order; after a successful read, index 0 is the unnamed section created
		/// before parsing starts.
		/// </summary>
		public SectionList Sections = new SectionList();
		/// <summary>
		/// Characters that mark a whole line as a comment when one of them comes first after
		/// trimming; a marker later in a line stays part of the value, so "a = b # c" stores "b #
		/// c".
		/// </summary>
		public string CommentCharacters = "#";
		/// <summary>
		/// Only these characters may appear in an attribute name; an empty name passes, because the
		/// check loops over zero characters.
		/// </summary>
		private String AttributeCharset = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_-.";

		public ConfigFile()
		{
		}

		/// <summary>
		/// Logs each section header and its attributes, with the unnamed section shown as "[]".
		/// </summary>
		public void Dump()
		{
			int i;

			for (i=0;i<Sections.Count;i++)
			{ 
				Section Section=Sections[i];
				Log.Instance.WriteLine("["+Section.Name+"]");
				for (int j=0;j<Section.Attributes.Count;j++)
				{
					Attribute Attribute=Section.Attributes[j];
					Log.Instance.WriteLine("  "+Attribute.Name+" = "+Attribute.Value);
				}
			}
		}

		private string ConvertTextualValue(string Value)
		{
			// Turns the two-character sequence backslash followed by n into the platform line
			// break; reading does not do this, so callers must call ConvertTextualValues after
			// loading, and WriteFile does not reverse it.
			Value=Value.Replace("\\n",Environment.NewLine);

			return Value;
		}

		/// <summary>
		/// Applies that conversion in place to every value in every section.
		/// </summary>
		public void ConvertTextualValues()
		{
			int i;

			for (i=0;i<Sections.Count;i++)
			{ 
				Section Section=Sections[i];
				for (int j=0;j<Section.Attributes.Count;j++)
				{
					Attribute Attribute=Section.Attributes[j];
					Attribute.Value=ConvertTextualValue(Attribute.Value);
				}
			}
		}

		public bool WriteFile(string Filename, Encoding Encoding)
		{ 
			StreamWriter Stream;
			Section Section;

			try
			{
				// The writer overwrites any existing file, because append is false; only a failure
				// to open is caught, logged and reported as false.
				Stream=new StreamWriter(Filename,false,Encoding);
			}
			catch (Exception e)
			{ 
				Log.Instance.WriteLine(e.ToString());
				return false;
			}

			// A timestamp comment heads the file using "#", which ReadFile skips as long as
			// CommentCharacters still contains that character.
			Stream.WriteLine("# file written on "+DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			Stream.WriteLine();

			for (int i=0;i<Sections.Count;i++)
			{ 
				Section=Sections[i];
				// The unnamed section gets no header, so its keys land in the unnamed section
				// again when read back, as long as it is written first.
				if (Section.Name!="")
					Stream.WriteLine("["+Section.Name+"]");
				for (int j=0;j<Section.Attributes.Count;j++)
					Stream.WriteLine(Section.Attributes[j].Name+" = "+Section.Attributes[j].Value);
				Stream.WriteLine();
			}

			Stream.Close();

			return true;
		}

		public bool WriteFile(string Filename)
		{
			// With no encoding given, code page 1252 is used.
			return WriteFile(Filename,Encoding.GetEncoding(1252));
		}

		public bool ReadString(string StringIn)
		{ 
			string StringLine;
			int i;
			int Length;
			int Counter;
			int j;
			// Splitting on '\n' alone leaves a '\r' at the end of CRLF lines, which the Trim below
			// removes.
			string[] TempString=StringIn.Split(new Char[] { '\n' });
			
			Sections.Clear();
			// Attributes before the first header go into this unnamed section; j always holds the
			// index of the last section added.
			Sections.Add("");

			j=0;
			Counter=0;
			while (Counter < TempString.Length)
			{
				StringLine=TempString[Counter];
				// Counter is increased before the line is processed, so error messages give
				// 1-based line numbers.
				Counter++;
				if (StringLine==null)
					break;

				// trim the line
				StringLine=StringLine.Trim();
				Length=StringLine.Length;
				if (Length>0)
				{ 
					// try to find comment
					if (CommentCharacters.IndexOf(StringLine[0].ToString())<0)
					{  
						// it's not a comment
						if (StringLine[0]=='[')
						{ 
							// section found
							if (StringLine[Length-1]!=']')
							{
								Log.Instance.WriteLine("error at line "+Counter+": missing section end tag ']'");
								Sections.Clear();
								return false;
							}
							// Inner spaces are trimmed, so "[ net ]" names the section "net"; "[]"
							// yields another unnamed section, while a lone "[" fails the check
							// above because its last character is also '['.
							string TempSectionName=StringLine.Substring(1,Length-2).Trim();
							Sections.Add(TempSectionName);
							j++;
						}
						else
						{
							// attribute found
							i=StringLine.IndexOf("=");
							// A line that is not a comment and has no '=' aborts the whole parse,
							// and everything read so far is discarded.
							if (i<0)
							{
								Log.Instance.WriteLine("error at line "+Counter+": missing '=' tag");
								Sections.Clear();
								return false;
							}

							// trim name and value
							string AttributeName=StringLine.Substring(0,i).Trim();
							// Only the first '=' splits the line, so "url = a=b" gives name "url"
							// and value "a=b".
							string AttributeValue=StringLine.Substring(i+1).Trim();

							// check quotes
							if ((AttributeValue.Length>0) && (AttributeValue[0]=='\"'))
							{
								// A value that is a single double quote is rejected here, while
								// two quotes yield an empty value.
								if (AttributeValue.Length<2)
								{
									Log.Instance.WriteLine("error at line "+Counter+": quote not closed: '"+AttributeValue+"'");
									Sections.Clear();
									return false;
								}

								if (AttributeValue[AttributeValue.Length-1]!='\"')
								{
									Log.Instance.WriteLine("error at line "+Counter+": quote not closed at end of string: '"+AttributeValue+"'");
									Sections.Clear();
									return false;
								}

								// One surrounding pair is stripped, and only when the value both
								// starts and ends with a quote; abc" with no leading quote is kept
								// as it is.
								AttributeValue=AttributeValue.Substring(1,AttributeValue.Length-2);
							}

							for (i=0;i<AttributeName.Length;i++)
							{ 
								if (AttributeCharset.IndexOf(AttributeName[i].ToString())<0)
								{
									Log.Instance.WriteLine("error at line "+Counter+": invalid characters for attribute: '"+AttributeName+"'");
									Sections.Clear();
									return false;
								}
							}

							// A repeated name within a section is appended, not merged.
							Sections[j].Attributes.Add(AttributeName,AttributeValue);
						}
					}
				}
			}

			return true;
		}

		public bool ReadFile(string Filename, Encoding Encoding)
		{ 
			string InputLine;
			StreamReader Stream;
			int Length, LineCounter;
			int i,j;

			// try to open file
			try
			{
				// If the file cannot be opened, the error is logged and false returned with
				// Sections untouched, since clearing happens only after the open succeeds.
				Stream=new StreamReader(Filename,Encoding);
			}
			catch (Exception e)
			{ 
				Log.Instance.WriteLine(e.ToString());
				return false;
			}
			
			// From here the parsing follows ReadString, except that lines come from the reader and
			// each error path also closes the stream.
			Sections.Clear();
			Sections.Add("");

			j=0;
			LineCounter=0;
			while (true)
			{
				// read the next line
				InputLine=Stream.ReadLine();
				// LineCounter is increased before the end-of-file check, which gives 1-based
				// numbers in messages.
				LineCounter++;
				if (InputLine==null)
					break;

				// trim the line
				InputLine=InputLine.Trim();
				Length=InputLine.Length;
				if (Length>0)
				{ 
					// try to find comment
					if (CommentCharacters.IndexOf(InputLine[0].ToString())<0)
					{  
						// it's not a comment
						if (InputLine[0]=='[')
						{ 
							// section found
							if (InputLine[Length-1]!=']')
							{
								Log.Instance.WriteLine("error at line "+LineCounter+": missing section end tag ']'");
								Stream.Close();
								Sections.Clear();
								return false;
							}
							string TempSectionName=InputLine.Substring(1,Length-2).Trim();
							Sections.Add(TempSectionName);
							j++;
						}
						else
						{
							// attribute found
							i=InputLine.IndexOf("=");
							if (i<0)
							{
								Log.Instance.WriteLine("error at line "+LineCounter+": missing '=' tag");
								Stream.Close();
								Sections.Clear();
								return false;
							}

							// trim name and value
							string TempAttributeName=InputLine.Substring(0,i).Trim();
							string TempAttributeValue=InputLine.Substring(i+1).Trim();

							// check quotes
							if ((TempAttributeValue.Length>0) && (TempAttributeValue[0]=='\"'))
							{
								if (TempAttributeValue.Length<2)
								{
									Log.Instance.WriteLine("error at line "+LineCounter+": quote not closed: '"+TempAttributeValue+"'");
									Stream.Close();
									Sections.Clear();
									return false;
								}

								if (TempAttributeValue[TempAttributeValue.Length-1]!='\"')
								{
									Log.Instance.WriteLine("error at line "+LineCounter+": quote not closed at end of string: '"+TempAttributeValue+"'");
									Stream.Close();
									Sections.Clear();
									return false;
								}

								TempAttributeValue=TempAttributeValue.Substring(1,TempAttributeValue.Length-2);
							}

							for (i=0;i<TempAttributeName.Length;i++)
							{ 
								if (AttributeCharset.IndexOf(TempAttributeName[i].ToString())<0)
								{
									Log.Instance.WriteLine("error at line "+LineCounter+": invalid characters for attribute: '"+TempAttributeName+"'");
									Stream.Close();
									Sections.Clear();
									return false;
								}
							}

							Sections[j].Attributes.Add(TempAttributeName,TempAttributeValue);
						}
					}
				}
			}

			Stream.Close();

			return true;
		}

		public bool ReadFile(string Filename)
		{
			return ReadFile(Filename,Encoding.GetEncoding(1252));
		}

		/// <summary>
		/// Returns the value of the first matching attribute in the first matching section, or null
		/// when either is missing; an attribute with an empty value returns the empty string.
		/// </summary>
		public string Get(string SectionName, string AttributeName)
		{
			Section Section=Sections.Find(SectionName);
			if (Section!=null)
			{
				Attribute Attribute=Section.Attributes.Find(AttributeName);
				if (Attribute!=null)
				{
					return Attribute.Value;
				}
			}

			return null;
		}

		/// <summary>
		/// Appends the section when it is missing, then updates the first matching attribute in
		/// place or appends a new one, so the existing order is kept when the file is rewritten.
		/// </summary>
		public void Set(string SectionName, string AttributeName, string AttributeValue)
		{ 
			Section Section=Sections.Find(SectionName);
			if (Section==null)
			{  
				Sections.Add(SectionName);
				// The new section is the last element, since Add appends.
				Section=Sections[Sections.Count-1];
			}

			Attribute Attribute=Section.Attributes.Find(AttributeName);
			if (Attribute==null)
				Section.Attributes.Add(AttributeName,AttributeValue);
			else
				Attribute.Value=AttributeValue;
		}

		/// <summary>
		/// Unset(null, ...) removes every section, Unset(name, null) empties that section but keeps
		/// its header, and otherwise the first attribute with that name is removed; unknown names
		/// are ignored.
		/// </summary>
		public void Unset(string SectionName, string AttributeName)
		{
			if (SectionName==null)
			{ 
				Sections.Clear();
				return;
			}
			
			if (AttributeName==null)
			{ 
				Section Section=Sections.Find(SectionName);
				if (Section!=null)
					Section.Attributes.Clear();
				return;
			}

			Section SectionX=Sections.Find(SectionName);
			if (SectionX!=null)
			{
				SectionX.Attributes.Remove(AttributeName);
			}
		}
	};
}

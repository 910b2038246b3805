using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

namespace plcMonitor
{
	/// <summary>
	/// Encapsulates Ini File operations for a standard Windows ini file. Sections are indicated
	/// with [Sectionname] syntax, and entries with Key=Value pairs.
	/// </summary>
	public class TiniFile
	{
		//Declare Win32 API interface methods:

		//Section is lpAppName, Key is lpKeyName
		[DllImport("KERNEL32.DLL")]
		protected	internal static extern int GetPrivateProfileString(string   lpAppName,
			string lpKeyName,
			string   lpDefault,
			StringBuilder lpReturnedString,
			int nSize,
			string lpFileName);

		//As above, but reads an int rather than a string.
		[DllImport("KERNEL32.DLL")]
		protected internal static extern int GetPrivateProfileInt(string lpAppName,
			string lpKeyName,
			int    iDefault,
			string lpFileName);

		[DllImport("KERNEL32.DLL")]
		protected internal static extern bool WritePrivateProfileString(string lpAppName,
			string lpKeyName,
			string   lpString,
			string lpFileName);

		//Additional Win32 API Declarations
		[DllImport("KERNEL32.DLL")]
		protected internal static extern int GetPrivateProfileSection(string lpAppName,
			byte[]    lpReturnedString,  //multiple item buffer
			int    nSize,
			string    lpFileName);

		[DllImport("KERNEL32.DLL")]
		protected internal static extern bool WritePrivateProfileSection(string lpAppName,
			byte[]    data,
			string    lpFileName);

		[DllImport("KERNEL32.DLL")]
		protected internal static extern int GetPrivateProfileSectionNames(byte[] lpReturnedString,  //multiple item buffer
			int    nSize,
			string    lpFileName);

		//Public interface to ini file object

		//Simple Property to retrieve the path associated with this object:
		public string FileName
		{
			get{return filename;}
		}
		//Private members
		private string	filename = "";
		private bool fileExists;

		//Main constructors, to enforce that object be created with path

		//The only public constructor: one argument, the Path.
		public TiniFile(string FileName)
		{
			filename=FileName;

			// The result is recorded only once at construction; a file created or deleted later
			// does not change it.
			fileExists = this.Open();
		}


		/// <summary>
		/// Read a string value from the ini file, providing the returned value if not found.
		/// </summary>
		/// <param name="section">The INI section to read from</param>
		/// <param name="key">The key </param>
		/// <param name="Default">The value to return, if nothing is found, i.e. the default</param>
		/// <returns>The value found, or the default if the ini has no key/value</returns>
		public string ReadString(string section, string key, string Default)
		{
			// Values longer than 255 characters come back cut short, since one character of the
			// 256 is kept for the terminator.
			StringBuilder sRetVal=new StringBuilder(256);//output var for API call
										   //do actual API read:
			if (GetPrivateProfileString(section, key, 
				Default, sRetVal, sRetVal.Capacity, filename) !=0)
				//if return value is other than 0 (a constant in the windows API meaning not found).
				return sRetVal.ToString();//return the string we read from the file
			else
				return Default;//return the default value, not found.
		}

		/// <summary>
		/// Write a string value
		/// </summary>
		/// <param name="section">The INI section</param>
		/// <param name="key">The name of the value</param>
		/// <param name="sValue">The (string) value to set.</param>
		/// <returns></returns>
		public bool WriteString(string section, string key, string sValue)
		{
			return WritePrivateProfileString(section, 
				key,
				sValue,
				filename);
		}

		/// <summary>
		/// Read a value from the INI file, cast as an int
		/// </summary>
		/// <param name="section">INI Section</param>
		/// <param name="key">Name of the value to retrieve</param>
		/// <param name="Default">Default value to return if nothing is found</param>
		/// <returns>The value read from the file, or the default value</returns>
		public int ReadInteger(string section, string key, int Default)
		{
			// The value is replaced by the API result or the default on every path, so -1 is never
			// returned.
			int result = -1;

			try
			{
				result = GetPrivateProfileInt(section, 
										 key,
										 Default,
										 filename);  
				return result;
			}
			catch
			{
				return Default;
			}
		}
		/// <summary>
		/// Write an int value to an INI file
		/// </summary>
		/// <param name="section">INI Section</param>
		/// <param name="key">Name of the value to set</param>
		/// <param name="Value">int itself</param>
		/// <returns></returns>
		public bool WriteInteger(string section, string key, int Value)
		{
			//Use our string version
			string sValue=Value.ToString();

			//Write out via our own String version
			return WritePrivateProfileString(section,
				key,
				sValue,
				filename);
		}

		//Extension functions over Win32 API

		//Windows allows you to read (and write) an entire section of data 
		//with one function call, (as opposed to one key at a time, using the 
		//above functions)
		//they are implemented here by utilizing the StringCollection type.  Note that this 
		//is not strictly necessary, but collections are convenient to work with.


		//The ReadInisection function returns a StringCollection containing the
		//the lines that are found within an INI section
		private StringCollection GetINISection(string section)
		{
			StringCollection result = new StringCollection();
			// The buffer length passed to the API is one less than the array, so the data always
			// ends with a zero byte inside the array.
			byte[] buffer = new byte[32768];//note that win32 allows 32k max per section
			int bufLen=0;

			bufLen=GetPrivateProfileSection(section,
				buffer,
				buffer.GetUpperBound(0),
				filename);

			if(bufLen > 0)//if no error...
			{
				//parse the returned data into StringCollection
				StringBuilder sb = new StringBuilder();
				// The returned data is a run of zero-terminated strings, so each zero byte closes
				// one entry; consecutive zeros produce no empty entries.
				for(int i = 0; i < bufLen; i++)
				{
					if(buffer[i]!=0)
						sb.Append((char)buffer[i]);
					else
					{
						if(sb.Length > 0)
						{
							result.Add(sb.ToString());
							sb = new StringBuilder();
						}
					}
				}
			}
			return result;
		}

		//The writeinisection function takes a string collection and write it to 
		//the section indicated.
		private bool WriteINISection(string section, StringCollection items)
		{
			// Items longer than the buffer in total, at one byte per character plus one terminator
			// each and a final zero, overrun the 32768-byte array and throw.
			byte[] buffer = new byte[32768];//Max allowed by win32 per section
			int bufPos = 0;

			//Iterate through our StringCollection, filling our buffer
			foreach (string item in items)
			{
				//Copy the formatted bytes to the buffer
				string s=item;
				// Each character is written as one ASCII byte; characters outside ASCII cannot be
				// stored as they are.
				System.Text.Encoding.ASCII.GetBytes(s, 0, s.Length, buffer, bufPos);
				//Increment our position to the next byte to write to.
				bufPos += s.Length;
				//Append null (Chr(0) to buffer
				buffer[bufPos++]=(byte)(0) ;           
			}

			//Append a null (Chr(0)) to the buffer
			buffer[bufPos++]=0;

			//Write the section, and return.
			return WritePrivateProfileSection(section, 
				buffer,
				filename);
		}

		//Output funcs that use StringCollection

		//Retrieve all the sections in an INI file
		public string[] ReadSections()
		{
			StringCollection SectionList = GetSectionNames();
			string[] RetVal = new String[SectionList.Count];
			SectionList.CopyTo(RetVal, 0);
			return RetVal;
		}

		//The GetSectionNames function returns the names of all sections in the INI file

		//Note that StringCollection is 
		//used here
		private StringCollection GetSectionNames()
		{
			StringCollection result = new StringCollection();
			byte[] buffer = new byte[32768];
			int bufLen = 0;

			// Section names come back in the same zero-separated form as section lines and are
			// split the same way.
			bufLen = GetPrivateProfileSectionNames(buffer, 
				buffer.GetUpperBound(0),
				filename);

			if(bufLen > 0)//if call succeeded
			{
				StringBuilder sb=new StringBuilder();
				for(int i = 0; i < bufLen; i++)
				{
					if(buffer[i] != 0)
						sb.Append((char)buffer[i]);
					else
					{
						if(sb.Length > 0)
						{
							result.Add(sb.ToString());
							sb=new StringBuilder();
						}
					}
				}
			}
			return result;
		}
		#region Various readini members
		//The Following write functions all use win32 API natives, and therefore are very simple functions.
		#region API Wrappers

		//Test for the existence of an ini section. a section is only said to exist if it contains one or more values.
		public bool SectionExists(string Section)
		{
			//no special logic sequired, to we can call through to ReadSections
			string[] SectionNames;

			//fetch the list of sections
			SectionNames = this.ReadSections();

			//test for the existence of Section
			foreach(string testname in SectionNames)
			{
				//use a non-case-sensitive compare function
				if(string.Compare(Section, testname, true) == 0)
					return true;
			}

			//no match in section names, return false
			return false;
		}

		#region Read Capabilities
		//Read a boolean value from an INI file.

		public bool ReadBool(string Section, string Ident, bool Default)
		{
			//Default is passed as "T" or "F"
			string SvalDefault;

			// The default is turned into "T" or "F" so that a missing key reads back through the
			// same switch below.
			if(Default)
				SvalDefault="T";
			else
				SvalDefault = "F";
			//From there, simply differentiate on the value we want to find:
			string sValue = ReadString(Section, Ident, SvalDefault);
			//Uppercase our string
			sValue = sValue.ToUpper();
			// Only the first character counts: "1", "T" and "Y" in any case mean true, and "F", as
			// WriteBool writes it, false; any other stored text gives the default, and so does an
			// empty stored value, which ReadString reads as missing.
			switch(sValue[0])
			{
				case '1':
				case 'T':
				case 'Y':
					return true;
				case 'F':
					return false;
			}
			return Default;//not found, return Default.
		}

		//TimeStamp functions seriallizeable datetime structures:

		public DateTime ReadDateTime(string Section, string Ident, DateTime Default)
		{
			//we'll pass the default as a string
			string sDefault = Default.ToString();

			//Retrieve the string that represents the datetime
			string sValue = ReadString(Section, Ident, sDefault);
			 
			try
			{
				//convert back to DateTime (it should know how to do this)
				DateTime dtValue = Convert.ToDateTime(sValue);
				return dtValue;
			}
			catch
			{
				return Default;
			}
		}
		#endregion


		//Now, replicate these functions to add the ability to retrieve an entire section or sections of data
		//API wrapper functions, each work over StringCollection Types, so we then convert to string[]

		//Read Full Section functions

		public string[] ReadSection(string Section)
		{
			StringCollection strings =GetINISection(Section);
			string[] RetVal = new String[strings.Count];
			strings.CopyTo(RetVal, 0);//convert the stringcollection to an array
			return RetVal;
		}

		public string[] ReadSectionValues(string Section)
		{
			//Same as above, until we iterate strings from RetVal
			//replacing each value with just the Value part of the Name=Value pair
			string[] RetVal = this.ReadSection(Section);

			// ReadSection always returns an array, empty when the section has no lines, so this
			// branch is always taken.
			if(RetVal != null)
			{
				for(int i=0; i<RetVal.Length; i++)
				{
					// Each line is expected to be Name=Value; a line without '=' has an empty
					// value, and a value that contains '=' is kept whole.
					string[] NameVal = RetVal[i].Split(new char[] {'='}, 2);
					RetVal[i] = NameVal.Length > 1 ? NameVal[1] : "";
				}   
				return RetVal;
			}

			return null;
		}//end ReadSectionvalues
		#endregion

		#region Write Functions
		//Now, write versions of our functions
		public bool WriteBool(string Section, string Ident, bool value)
		{
			string svalue;

			// Writing "True"/"False" reads back correctly because only the leading 'T' or 'F' is
			// checked.
			if(value)
				svalue = "True";
			else
				svalue = "False";

			return WritePrivateProfileString(Section, 
				Ident,
				svalue,
				filename);
		}

		//Write string formatted datetime
		public bool WriteDateTime(string Section, string Ident, DateTime value)
		{
			//string value for internal storage
			string sValue = value.ToString();

			return WritePrivateProfileString(Section,
				Ident, 
				sValue, 
				filename);
		}
		#endregion

		//Now, deletion methods:

		//To erase all the data in a section:
		//This function set the value of Section to Null effectively deleting (or, "erasing") it

		/// <summary>
		/// Erases a section within the ini
		/// </summary>
		/// <param name="Section">Name of the INI section to erase</param>
		public void EraseSection(string Section)
		{
			//Essentially no-op out the INI section
			WritePrivateProfileString(Section, null, null, this.filename);
		}

		//To delete a key as you may expect, just pass null as value in the WritePrivateProfileString Function
		/// <summary>
		/// Deletes a setting from the .ini file 
		/// </summary>
		/// <param name="Section">The section within the .ini where the settings are located</param>
		/// <param name="Ident">The name of the setting - that is, the variable</param>
		public void DeleteKey(string Section, string Ident)
		{
			//Essentially, no-op the value
			WritePrivateProfileString(Section, Ident, null, filename);
		}

		/// <summary>
		/// returns if a setting already exists  
		/// </summary>
		/// <param name="Section">The section within the .ini where the settings are located</param>
		/// <param name="Ident">The name of the setting - that is, the variable</param>
		public bool ValueExists(string Section, string Ident)
		{
			//Default value MUST be an empty string
			try
			{
				// With an empty default, a key that exists but holds an empty value reads the same
				// as a missing key and is reported as not existing.
				string Value = this.ReadString(Section, Ident, "");
				return (Value != string.Empty) ? true : false;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		/// <summary>
		/// Open initializes everything to correct values, returns False if Unsuccessful
		/// </summary>
		/// <returns>FileExists (boolean)</returns>
		private bool Open()
		{
			return File.Exists(this.filename);
		}
	}//end Class TIniFile

}

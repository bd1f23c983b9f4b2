/*
 * Holds one save slot's name, description, timestamp and payload, and writes them as one line of
 * four fields joined by '|'. Text fields are escaped so the separator and line breaks never appear
 * raw. Unescape reverses Escape, and the index constants give each field's position.
 * ReadOnlySaveData wraps a SaveData reference with getters that fall back to empty values when it
 * is null.
 */
using System;

namespace Push.SaveLoad
{
	/// <summary>
	/// Save data.
	/// </summary>
	public class SaveData
	{
		public SaveData(string name, string desc, DateTime date, string data)
		{
			m_Name = name;
			m_Description = desc;
			m_Date = date;
			m_Data = data;
		}

		public string m_Name;
		public string m_Description;
		public DateTime m_Date;
		public string m_Data;

		internal static readonly char DATA_SEPARATOR = '|';
		// In a field each of ESCAPED_CHARS is written as a backslash and its code in ESCAPE_CODES, so a save stays one line of NUM_DATA fields
		internal static readonly string ESCAPED_CHARS = "\\" + DATA_SEPARATOR + "\n\r";
		internal static readonly string ESCAPE_CODES = "\\snr";
		
		/// <summary>
		/// Fields sit at 0 name, 1 description, 2 date and 3 data, making NUM_DATA 4.
		/// </summary>
		internal static readonly int NAME_INDEX = 0;
		internal static readonly int DESC_INDEX = NAME_INDEX + 1;
		internal static readonly int DATE_INDEX = DESC_INDEX + 1;
		internal static readonly int DATA_INDEX = DATE_INDEX + 1;
		internal static readonly int NUM_DATA = DATA_INDEX + 1;

		public override string ToString()
		{
			// The date is written as its Windows file time, a number with no characters to escape.
			return Escape(m_Name) 
					+ DATA_SEPARATOR
				  	+ Escape(m_Description)
					+ DATA_SEPARATOR
					+ m_Date.ToFileTime()
					+ DATA_SEPARATOR
					+ Escape(m_Data);
		}

		internal static string Escape(string field)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			// Prefixing an empty string turns a null field into an empty one.
			foreach (char c in "" + field)
			{
				int code = ESCAPED_CHARS.IndexOf(c);
				// For example a|b becomes a\sb, and a line break becomes a backslash followed by
				// n.
				if (code >= 0) { result.Append('\\').Append(ESCAPE_CODES[code]); }
				else { result.Append(c); }
			}
			return result.ToString();
		}

		internal static string Unescape(string field)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			for (int i = 0; i < field.Length; i++)
			{
				// A backslash followed by an unknown code, or ending the field, is copied
				// unchanged, so \x stays \x while \s becomes |.
				int code = (field[i] == '\\' && i + 1 < field.Length) ? ESCAPE_CODES.IndexOf(field[i + 1]) : -1;
				if (code >= 0) { result.Append(ESCAPED_CHARS[code]); i++; }
				else { result.Append(field[i]); }
			}
			return result.ToString();
		}

		/// <summary>
		/// Wraps the same instance rather than a copy, so later edits to the SaveData show through.
		/// </summary>
		public static explicit operator ReadOnlySaveData(SaveData sd)
		{
			return new ReadOnlySaveData(sd);
		}
	}

	/// <summary>
	/// Read only save data.
	/// </summary>
	public class ReadOnlySaveData
	{

		private SaveData m_SaveData;

		public string Name
		{
			get 
			{ 
				if (m_SaveData == null) { return ""; } 
				return m_SaveData.m_Name;
			}
		}

		public string Description
		{
			get 
			{ 
				if (m_SaveData == null) { return ""; } 
				return m_SaveData.m_Description;
			}
		}

		public DateTime Date
		{
			get 
			{ 
				// With no data this returns the current time, which differs on every call.
				if (m_SaveData == null) { return DateTime.Now; } 
				return m_SaveData.m_Date;
			}
		}
			
		public string DateUS
		{
			get 
			{ 
				if (m_SaveData != null) 
				{
					DateTime sdDate = m_SaveData.m_Date;
					// Numbers are not zero-padded: month 3 and day 5 give 3/5/ followed by the
					// year.
					return sdDate.Month 
									+ "/" + sdDate.Day
									+ "/" + sdDate.Year;
				}
				 
				return "";
			}
		}

		public string DateEuro
		{
			get 
			{ 
				if (m_SaveData != null) 
				{
					DateTime sdDate = m_SaveData.m_Date;
					return sdDate.Day
									+ "/"+ sdDate.Month
									+ "/"+ sdDate.Year;
				}
				
				return "";
			}
		}

		public string DateCulture
		{
			get 
			{ 
				// Uses the current culture's short date pattern.
				if (m_SaveData != null) { return m_SaveData.m_Date.ToShortDateString(); }

				return "";
			}
		}

		public string Time
		{
			get 
			{ 
				if (m_SaveData == null) { return ""; } 

				return m_SaveData.m_Date.ToShortTimeString();
			}
		}

		public string Data
		{
			get 
			{ 
				if (m_SaveData == null) { return ""; } 
				return m_SaveData.m_Data;
			}
		}

		public ReadOnlySaveData(SaveData sd)
		{
			m_SaveData = sd;
		}
	}
}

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
		
		internal static readonly int NAME_INDEX = 0;
		internal static readonly int DESC_INDEX = NAME_INDEX + 1;
		internal static readonly int DATE_INDEX = DESC_INDEX + 1;
		internal static readonly int DATA_INDEX = DATE_INDEX + 1;
		internal static readonly int NUM_DATA = DATA_INDEX + 1;

		public override string ToString()
		{
			return m_Name 
					+ DATA_SEPARATOR
				  	+ m_Description
					+ DATA_SEPARATOR
					+ m_Date.ToFileTime()
					+ DATA_SEPARATOR
					+ m_Data;
		}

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
					string toRet = sdDate.Month 
									+ "/" + sdDate.Day
									+ "/" + sdDate.Year;

					return toRet;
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
					string toRet = sdDate.Day
									+ "/"+ sdDate.Month
									+ "/"+ sdDate.Year;

					return toRet;
				}
				
				return "";
			}
		}

		public string DateCulture
		{
			get 
			{ 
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

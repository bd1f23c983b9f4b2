using System;
using System.Collections;
using System.IO;
using Logger	= global::Push.Log.Logger;

namespace Push.SaveLoad
{
	/// <summary>
	/// Implementation of the ISaveLoad for Windows, Mac and Linux platforms. Just store/load the file next to the default DATA folder.
	/// </summary>
	public class SaveLoader_PC : ISaveLoader
	{
		//**********************************************
		// Constants
		//**********************************************
		private static readonly string SAVE_DIR			= "Saves";
		private static readonly string SAVE_FILE		= "savegame.psg";

		//**********************************************
		// Variables
		//**********************************************
		private Pada1.Utils.Obfuscator<string, string> m_Obfuscator;
		private string m_SavePath;

		public SaveLoader_PC(ISaveLoadListener listener, Pada1.Utils.Obfuscator<string, string> obfuscator)
			: base(listener)
		{
			if(obfuscator != null)
			{
				m_Obfuscator = obfuscator;
			}
			else
			{
				m_Obfuscator = new Pada1.Utils.Obfuscator<string,string>(global::Pada1.Utils.ObfuscateFunctions.Nothing<string>, global::Pada1.Utils.ObfuscateFunctions.Nothing<string>);
			}
		}

		public override bool Initialize(
			string saveDir		= "",
			string saveIcon		= "",
			string gameName		= "",
			string saveFile		= "",
			int saveSlots		= 1 )
		{
			bool result = base.Initialize(saveSlots: saveSlots);
			//*******************************************
			// DIR Creation
			//*******************************************
			if(saveDir.Length == 0)
			{
				saveDir = SAVE_DIR;
			}

			//*******************************************
			// SAVE FILE (psg - push save game)
			//*******************************************
			if(saveFile.Length == 0)
			{
				saveFile			= SAVE_FILE;
			}
			
			/* The game data path ends with the game folder. We want the root of the game folder */
			m_SavePath = UnityEngine.Application.dataPath;
			m_SavePath = m_SavePath.Substring(0, m_SavePath.LastIndexOf('/'));
			
			/* Now we make sure that we have the saving directory */
			m_SavePath = Path.Combine(m_SavePath, saveDir);
			if(!Directory.Exists(m_SavePath))
			{
				Directory.CreateDirectory(m_SavePath);
			}
			
			/* After that we get the save file path, which we can use later */
			m_SavePath = Path.Combine(m_SavePath, saveFile);
			return result;
		}
		
		#region ISaveLoader overrides 

		public override IEnumerator SaveGame(
			string data
			, string saveName
			, string saveDescription
			, int slot=0)
		{
			m_Error = "";
			if(data.Length > 0 && slot >= 0 && slot < m_SaveSlots.Length)
			{
				/** Write the data to the save slot number **/
				m_SaveSlots[slot] = new SaveData(saveName, saveDescription, DateTime.Now, data);
				
				using (FileStream file = File.Create(m_SavePath))
				{
					if (file != null)
					{
						using (StreamWriter writer = new StreamWriter(file))
						{
							/** Write all the slots, since we can't directly change a direct command (unless we created a complex system,
								which isn't desivable for this simple save game) **/
							for (int i = 0; i < m_SaveSlots.Length; i++)
							{
								string sData = m_Obfuscator.Obfuscate(m_SaveSlots[i] != null ? m_SaveSlots[i].ToString() : "");
								writer.WriteLine(sData);
							}
						}
					}
					else
					{
						m_Error = "Can't create file: " + m_SavePath;
					}
				}
			}
			else
			{
				m_Error = "No data to be saved or invalid slot [" + slot + "]";
			}

			if (m_Error.Length > 0)
			{
                Logger.LogError(m_Error);
			}
            yield return 0; // NEEDED TO WORK WITH SOME SAVE LOAD WEB (that uses WWW).
            m_Listener.OnSaveDataCompleted(m_Error);
		}

		public override IEnumerator LoadGame()
		{
			m_Error = "";
			m_Data = "";
			ClearSaves();
			if(File.Exists(m_SavePath))
			{
				using (FileStream file = File.Open(m_SavePath, FileMode.Open, FileAccess.Read))
				{
					if (file != null)
					{
						using (StreamReader reader = new StreamReader(file))
						{
							int slot = 0;
							while(!reader.EndOfStream)
							{
								string sData = reader.ReadLine();
								sData = m_Obfuscator.DeObfuscate(sData);
								m_Data += sData + "\n";
								
								string[] tmpData = sData.Split(new char[] { SaveData.DATA_SEPARATOR }, SaveData.NUM_DATA);
								AddSaveToSlot(_GenerateSaveData(tmpData), slot, true);
								slot++;
							}
						}
					}
					else
					{
						m_Error = "Can't open file: " + m_SavePath;
					}
				}
			}
			else
			{
				m_Error = "No savegame file found! : " + m_SavePath;
			}

			if (m_Error.Length > 0)
			{
                Logger.LogError(m_Error);
			}
            yield return 0; // NEEDED TO WORK WITH SOME SAVE LOAD WEB (that uses WWW).
            m_Listener.OnLoadDataCompleted(m_Error, m_Data);
		}
		#endregion

		private SaveData _GenerateSaveData(string[] splittedData)
		{
			SaveData result = null;
			if(splittedData.Length == SaveData.NUM_DATA)
			{
				long fileTime = 0;
				if(!long.TryParse(splittedData[SaveData.DATE_INDEX], out fileTime))
				{
					m_Error = "Wrong date format on save :"+m_SavePath+" on save slot : "+splittedData[SaveData.NAME_INDEX];
				}
				result = new SaveData(	 SaveData.Unescape(splittedData[SaveData.NAME_INDEX])
										,SaveData.Unescape(splittedData[SaveData.DESC_INDEX])
										,DateTime.FromFileTime(fileTime)
										,SaveData.Unescape(splittedData[SaveData.DATA_INDEX]));
			}
			return result;
		}
	}
}

using System.Collections;

namespace Push.SaveLoad
{
	/// <summary>
	/// Abscract class that represents a save and load system.<para/>
	/// This isn't an interface per se, since the save system should follow a design pattern. In this case
	/// it follows the Memento with Caretaker, but its only for save/load game.<para/>
	/// This class isn't a MonoBehaviour since it will be created on an as need basis.
	/// </summary>
	public abstract class ISaveLoader 
	{
		protected SaveData[] m_SaveSlots;
		protected ISaveLoadListener m_Listener;

		protected string m_Data = "";
		protected string m_Error = "";
	
		protected ISaveLoader(ISaveLoadListener listerner)
		{
			m_Listener			= listerner;
		}

		/// <summary>
		/// Gets the data related to the slot of save.
		/// </summary>
		public string Data
		{
			get {return m_Data;}
		}

		/// <summary>
		/// Gets the error in case the system has failed (check the initialize and save/load functions).
		/// </summary>
		public string Error
		{
			get {return m_Error;}
		}

		/// <summary>
		/// Gets the number of save slots the system has.
		/// </summary>
		public int SaveSlotsNum 
		{
			get {return m_SaveSlots == null ? 0 : m_SaveSlots.Length;}
		}
		#region SaveLoad

		/// <summary>
		/// Initializes the saving system and and assert via Resources folder.<para/>
		/// 
		/// The save system is related to make an archive in file, for each of the saves.<para/>
		/// NOTE: Files must be in Resources folder as the Save must ability to be packaged and to read files.
		/// </summary>
		/// <param name="saveDir">Save directory relative to resources (e.g. Saves/ will stor it in the Resources/Saves). If empty will just store it on a default path (path depends on the platform and store).</param>
		/// <param name="saveIcon">Image freom Resources folder (also handles ogg, if you want video, should be done in a derived class)</param>
		/// <param name="gameName">Name of the game</param>
		/// <param name="saveFile">Name of the physical data view of the save file. If empty will use default name (also it depends on the save system)</param>
		/// <param name="saveSlots">Amount of save slots</param>
		/// <returns>True if successfull, false if it wasn't possible (the errors and warnings are logged too)</returns>
		public virtual bool Initialize(
			string saveDir		= "",
			string saveIcon		= "",
			string gameName		= "",
			string saveFile		= "",
			int saveSlots		= 1 )
		{
			m_Error = "";
			m_Data	= "";
			
			if(saveSlots<=0)
				return false;

			m_SaveSlots			= new SaveData[saveSlots];
			return true;
		}
		
        /// <summary>
        /// REtrieves the save data of a given slot
        /// </summary>
        /// <param name="slot">Save data slot</param>
        /// <returns>SaveData if the slot number is valid and there are slots, null otherwise</returns>
        public ReadOnlySaveData GetSaveData(int slot)
        {
            if (m_SaveSlots == null || slot < 0 || slot >= m_SaveSlots.Length)
            {
                return null;
            }
            return (ReadOnlySaveData)m_SaveSlots[slot];
        }

        /// <summary>
        /// Retrieves the save data of all slots
        /// </summary>
        /// <returns>A copoy of an array of save datas, if available, null otherwise</returns>
        public ReadOnlySaveData[] GetAllSaveData()
        {
            ReadOnlySaveData[] result = m_SaveSlots != null ? new ReadOnlySaveData[m_SaveSlots.Length] : null;
            for (int i = 0; result != null && i < m_SaveSlots.Length; i++)
			{
                result[i] = (ReadOnlySaveData)m_SaveSlots[i];
			}
            return result;
        }

		/// <summary>
        /// Deletes a specific save data
        /// </summary>
        /// <param name="slot">The save slot number</param>
        public void DeleteSaveData(int slot)
        {
            if (m_SaveSlots != null && slot >= 0 && slot < m_SaveSlots.Length)
            {
                m_SaveSlots[slot] = null;
            }
        }

		/// <summary>
		/// Clears the saves
		/// </summary>
        protected void ClearSaves()
        {
            for (int i = 0; i < m_SaveSlots.Length; i++)
            {
                m_SaveSlots[i] = null;
            }
        }

        /// <summary>
		/// Adds the save to an empty save slot (no overwrite)
		/// </summary>
		/// <param name="save">Save to be added</param>
		/// <returns>the slot number if there was an empty save slot, -1 otherwise</returns>
		protected int AddSaveToEmptySlot(SaveData save)
        {
            int slot = -1;
            for (int i = 0; i < m_SaveSlots.Length && slot < 0; i++)
            {
                if (m_SaveSlots[i] == null)
                {
                    slot = i;
                    m_SaveSlots[i] = save;
                }
            }
            return slot;
        }

		/// <summary>
		/// Adds the save to a specific slot (either by overwriting or not the previous one).
		/// </summary>
		/// <param name="save">Save to be added</param>
		/// <param name="slot">Slot it should be added to</param>
		/// <param name="overwrite">if True it will overwrite the given slot for the save param (no check if free or not), if False it will only save it if the slot number is valid, and the slot is empty</param>
		/// <returns>True if the save was written on the given slot, false otherwise</returns>
		protected bool AddSaveToSlot(SaveData save, int slot, bool overwrite)
        {
            bool result = false;
            if (slot >= 0 && slot < m_SaveSlots.Length)
            {
                if (m_SaveSlots[slot] == null || overwrite)
                {
                    m_SaveSlots[slot] = save;
                    result = true;
                }
            }
            return result;
        }

		/// <summary>
		/// Saves the given data to the saving file.
		/// </summary>
		/// <param name="data">Data to be saved</param>
		/// <param name="saveName">Name of the saving slot</param>
		/// <param name="saveDescription">Description of the saving slot</param>
		/// <param name="slot">Place to save the data on save file</param>
		/// <returns>Saving file</returns>
		public abstract IEnumerator SaveGame(  string		data
											 , string		saveName
											 , string		saveDescription
											 , int			slot=0);


		/// <summary>
		/// Loads the saving file with the given file NAME (not path), and extracts its data.
		/// </summary>
		/// <returns>Returns coroutine</returns>
		public abstract IEnumerator LoadGame();
		#endregion
	}
}

/*
 * Save loader for platforms without saving: it ignores every setting, and its save and load
 * coroutines store nothing and only report back to the listener.
 */
namespace Push.SaveLoad
{
    using System.Collections;

    public class SaveLoader_UnsupportedPlatform : ISaveLoader
    {
        public SaveLoader_UnsupportedPlatform(ISaveLoadListener listener) : base(listener) { }

        public override bool Initialize(string saveDir = "",
                                        string saveIcon = "",
                                        string gameName = "",
                                        string saveFile = "",
                                        int saveSlots = 0)
        {
            // Passes empty values to the base class whatever the caller gave.
            return base.Initialize("", "", "", "", 0);
        }

        /// <summary>
        /// Yields once, then reports the error held by the base class without writing anything.
        /// </summary>
        public override IEnumerator SaveGame(string data, string saveName, string saveDescription, int slot = 0) { yield return 0; m_Listener.OnSaveDataCompleted(m_Error); }
        /// <summary>
        /// Follows the same pattern, passing back whatever m_Data the base class holds.
        /// </summary>
        public override IEnumerator LoadGame() { yield return 0; m_Listener.OnLoadDataCompleted(m_Error, m_Data); }
    }
}

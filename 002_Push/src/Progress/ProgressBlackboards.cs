/*
 * Keeps per-scene progress data as raw byte arrays, keyed first by scene name and then by object
 * name, and turns the whole store into one delimited string and back. Each scene is written as its
 * name, a name separator and its entries. Each entry is a key, a key-value separator and its bytes
 * as comma-separated decimals. Deserialize replaces the entire store.
 */
namespace Push.Progress
{
    using System.Collections.Generic;

    public class ProgressBlackboards
    {
        public void InsertData(string scene, string goName, byte[] data)
        {
            // Creates the scene's table on first use; a repeated object name overwrites its
            // earlier data.
            if (!m_Blackboards.ContainsKey(scene)) { m_Blackboards.Add(scene, new Dictionary<string, byte[]>()); }
            Dictionary<string, byte[]> scnbb = m_Blackboards[scene];
            scnbb[goName] = data;
        }

        public byte[] RetrieveData(string scene, string goName)
        {
            // Stays null when either the scene or the object name is missing.
            byte[] data = null;
            if (m_Blackboards.ContainsKey(scene))
            {
                if (m_Blackboards[scene].ContainsKey(goName))
                {
                    data = m_Blackboards[scene][goName];
                }
            }
            return data;
        }

        public bool ClearBlackboard(string scene)
        {
            bool ok = false;
            if (m_Blackboards.ContainsKey(scene))
            {
                // Empties the scene but keeps its entry.
                m_Blackboards[scene].Clear();
                ok = true;
            }
            return ok;
        }

        public void ClearAll()
        {
            m_Blackboards.Clear();
        }

        /// <summary>
        /// Keys must not contain any of the separators or commas, since nothing is escaped.
        /// Example: scene "A" with "door" holding {1, 2} gives "A¬door@1,2"; a second scene is
        /// appended after ':'.
        /// </summary>
        internal string Serialize(char bbSeparator = ':', char bbNameSeparator = '¬', char keyValueSeparator = '@', char bbEntrySeparator = '#')
        {
            string serialResult = "";
            foreach (var scn in m_Blackboards)
            {
                serialResult = serialResult + scn.Key + bbNameSeparator;
                foreach (var go in scn.Value)
                {
                    serialResult = serialResult + go.Key + keyValueSeparator;
                    serialResult = serialResult + _ByteArrayToString(go.Value) + bbEntrySeparator;
                }
                // Drops the trailing entry separator left by the last entry.
                if (serialResult.Length > 0) { serialResult = serialResult.Remove(serialResult.Length - 1); }
                serialResult = serialResult + bbSeparator;
            }
            if(serialResult.Length > 0) { serialResult = serialResult.Remove(serialResult.Length - 1); }
            return serialResult;
        }

        internal void Deserialize(string data, char bbSeparator = ':', char bbNameSeparator = '¬', char keyValueSeparator = '@', char bbEntrySeparator = '#')
        {
            this.ClearAll();

            // Scene segments that don't split into exactly a name and a body are skipped, as are
            // entries that don't split into exactly a key and a value.
            string[] scenes = data.Split(new char[] { bbSeparator });
            foreach (string x in scenes)
            {
                string[] scnEntry = x.Split(new char[] { bbNameSeparator });
                if(scnEntry.Length == 2)
                {
                    Dictionary<string, byte[]> goDictio = new Dictionary<string, byte[]>();
                    string[] goEntries = scnEntry[1].Split(new char[] { bbEntrySeparator });
                    foreach (string y in goEntries)
                    {
                        string[] goEntry = y.Split(new char[] { keyValueSeparator });
                        if (goEntry.Length == 2)
                        {
                            byte[] goData = _StringToByteArray(goEntry[1]);
                            if(goData != null)
                            {
                                // A repeated object name within one scene makes Add throw
                                // ArgumentException.
                                goDictio.Add(goEntry[0], goData);
                            }
                        }
                    }
                    // A scene name appearing twice in data makes Add throw ArgumentException.
                    m_Blackboards.Add(scnEntry[0], goDictio);
                }
            }
        }

        /// <summary>
        /// Writes each byte as a decimal and joins them with separator: {7, 200} becomes "7,200";
        /// an empty array becomes an empty string.
        /// </summary>
        private string _ByteArrayToString(byte[] data, char separator = ',')
        {
            string result = "";
            for (int i = 0; i < data.Length; i++) 
            { 
                result = result + data[i]; 
                if(i != data.Length - 1) { result = result + separator; }
            }
            return result;
        }

        private byte[] _StringToByteArray(string data, char separator = ',')
        {
            byte[] realData = new byte[0];
            string[] values = data.Split(new char[] { separator });
            // An empty string yields an empty array; otherwise each part is parsed, and a
            // non-numeric part or one above 255 makes Byte.Parse throw.
            if(data.Length > 0)
            {
                realData = new byte[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    realData[i] = System.Byte.Parse(values[i]);
                }
            }
            return realData;
        }

        private Dictionary<string, Dictionary<string, byte[]>> m_Blackboards = new Dictionary<string, Dictionary<string, byte[]>>();
    }
}

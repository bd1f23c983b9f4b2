/*
 * Stores loosely typed values under string keys in one dictionary, with generic getters that cast
 * on the way out. A missing key yields default or null rather than an exception.
 */
namespace Push.Blackboards
{
    using System.Collections.Generic;

    public class SimpleBlackboard
    {
        private Dictionary<string, object> m_ObjectValues = new Dictionary<string, object>();

        /// <summary>
        /// Adds the key or overwrites its value, so a repeated key keeps only the last value.
        /// </summary>
        public void InsertEntry<T>(string key, T value)
        {
            if (m_ObjectValues.ContainsKey(key))
            {
                m_ObjectValues[key] = value;
            }
            else
            {
                m_ObjectValues.Add(key, value);
            }
        }

        public T GetEntry<T>(string key)
        {
            if (!m_ObjectValues.ContainsKey(key)) { return default(T); }
            // Throws InvalidCastException when the stored value is not a T.
            return (T)m_ObjectValues[key];
        }

        public T GetEntry<T>(string key, out bool hasEntry)
        {
            hasEntry = this.HasEntry(key);
            return this.GetEntry<T>(key);
        }

        public object GetEntry(string key)
        {
            if (!m_ObjectValues.ContainsKey(key)) { return null; }
            return m_ObjectValues[key];
        }

        public bool EraseEntry(string key)
        {
            return m_ObjectValues.Remove(key);
        }

        public bool HasEntry(string key)
        {
            return m_ObjectValues.ContainsKey(key);
        }
    }
}

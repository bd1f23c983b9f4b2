/*
 * Wraps Soomla's KeyValueStorage so strings can be stored, read with a fallback, tested and
 * removed by key, with a null read treated as an absent key.
 */
using Soomla;

namespace Assets.GameManaging
{
    /// <summary>
    /// Guarda cadenas por clave en el almacén clave-valor de Soomla
    /// </summary>
    public static class SoomlaPersistenceHelper
    {
        public static void SetString(string key, string value)
        {
            KeyValueStorage.SetValue(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            // Only a null read falls back to defaultValue; any other stored string is returned as
            // it is.
            return KeyValueStorage.GetValue(key) ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            // Agrees with GetString: a key counts as present exactly when its read gives something
            // other than null.
            return KeyValueStorage.GetValue(key) != null;
        }

        public static void DeleteKey(string key)
        {
            KeyValueStorage.DeleteKeyValue(key);
        }
    }
}

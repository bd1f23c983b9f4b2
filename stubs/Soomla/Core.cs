// Stand-in for Soomla Core (settings and key-value storage of the Soomla services, not rebuilt): the settings the game
// sets, and a key-value storage kept as a JSON file under Application.persistentDataPath, read and written on each call.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Soomla
{
    public static class CoreSettings
    {
        public static string SoomlaSecret = "";
    }

    // Rewards given with a social action; the game passes none.
    public abstract class Reward
    {
    }

    public static class KeyValueStorage
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "SoomlaKeyValueStorage.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        // Null for a missing key.
        public static string GetValue(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : null;
        }

        public static void SetValue(string key, string val)
        {
            var values = Read();
            values[key] = val;
            Write(values);
        }

        public static void DeleteKeyValue(string key)
        {
            var values = Read();
            if (values.Remove(key)) Write(values);
        }
    }
}

// Stand-in for the Smart Localization asset (text localisation, not rebuilt): a small working replacement.
// One language file per language, Resources/Localization/<code>.txt under Application.dataPath (read through
// Resources), one text a line in the form `key=text`: the key runs to the first '=', the text to the end of the line,
// "\n" in a text stands for a line break, lines without '=' are skipped. A key's category is any part of the key
// before a '.' ("Game.Hucha.Frases.1" is in "Game" and in "Game.Hucha.Frases"). "en" is loaded on first use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;

        Dictionary<string, string> texts = new Dictionary<string, string>();

        public event System.Action<LanguageManager> OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        // Loads the language's file and tells OnChangeLanguage's listeners; without one the current language stays.
        public void ChangeLanguage(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/" + languageCode);
            if (file == null)
            {
                Debug.LogError("LanguageManager: no language file for '" + languageCode + "'");
                return;
            }
            texts = new Dictionary<string, string>();
            foreach (string line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        // Null for a missing key.
        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }

        public List<string> GetKeysWithinCategory(string category)
        {
            return texts.Keys.Where(key => key.StartsWith(category + ".")).ToList();
        }
    }
}

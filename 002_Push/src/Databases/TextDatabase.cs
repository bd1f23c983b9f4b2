/*
 * Loads localized strings from XML TextAssets into per-language dictionaries keyed by text code,
 * and looks them up for the current language. Init creates an empty common and regular dictionary
 * for each language that DataBases reports, parses every common file into its language's common
 * dictionary, then checks that the common dictionaries agree. LoadLangFile later parses further
 * files into the regular dictionaries. SetLanguage must be called before lookups return anything:
 * it points the two current-language references at one language, and GetRawText tries common texts
 * first, then regular ones. m_Error is shared by Init and LoadLangFile and records whether the
 * latest of them failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Push.Log;
using System.IO;
using System.Xml;

namespace Push.Databases
{
	public class TextDatabase : LocalizableDB
	{
		/// <summary>
		/// Each entry pairs a file with an LCID; an LCID that is not among the languages from
		/// DataBases fails the load rather than creating a new language.
		/// </summary>
		public List<LangFileAsset> m_LangCommonFiles;

		/// <summary>
		/// Language code to (text code to string) for the common files, filled only by Init.
		/// </summary>
		Dictionary<string, Dictionary<string, string>> m_CommonTexts	= new Dictionary<string, Dictionary<string, string>>();
		// Key Lang, Key Text string
		Dictionary<string, Dictionary<string, string>>  m_Texts			= new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// References into m_Texts and m_CommonTexts for the language chosen by SetLanguage; both
		/// stay null until then, so lookups return "".
		/// </summary>
		Dictionary<string, string>						m_CurrentLangTexts;
		Dictionary<string, string>						m_CurrentLangCommonTexts;

		string m_CurrentLang;

		/// <summary>
		/// Set by Init and reset at the start of each LoadLangFile, so ErrorOnLoad reflects only
		/// the most recent load.
		/// </summary>
		bool m_Error = false;

		public string CurrentLang
		{
			get { return m_CurrentLang; }
		}
		public bool ErrorOnLoad
		{
			get { return m_Error; }
		}

        public override bool Init()
        {
            // Dictionary.Add throws on a duplicate key, so a repeated language code, or a second
            // call to Init, throws here.
            string[] languages = DataBases.Singleton.GetLanguages();
			for (int i=0; i < languages.Length; i++)
			{
				m_CommonTexts.Add(languages[i], new Dictionary<string, string>());
				m_Texts.Add(languages[i], new Dictionary<string, string>());
			}

			for (int i=0; i<m_LangCommonFiles.Count; i++)
			{
				if (m_CommonTexts.ContainsKey(m_LangCommonFiles[i].m_LCID))
				{
					// Overwrite is false so several common files for one language merge into it;
					// the |= keeps any earlier failure.
					m_Error |= !_ParseLangFile(m_LangCommonFiles[i].m_LangFile, m_CommonTexts[m_LangCommonFiles[i].m_LCID], false);
				}
				else
				{					
					m_Error = true;
				}
			}

			if (!m_Error)
			{
				// Consistency is only checked when every common file parsed cleanly.
				m_Error |= !_CheckLangConsistency(m_CommonTexts);
			}

			if (!m_Error)
			{
				Logger.Log("TextDatabase: Texts loaded succesfully");
			}

            return !m_Error;
        }

		/// <summary>
		/// Loads the new lang file.
		/// </summary>
		/// <param name="langFile">Lang file.</param>
		/// <param name="lcid">Lcid.</param>
		/// <param name="overwrite">If set to <c>true</c> overwrite all texts before in this file.</param>
		/// <param name="checkConsistency">If set to <c>true</c> check consistency between the language files of the application.</param>
		public bool LoadLangFile(TextAsset langFile, string lcid, bool overwrite = true, bool checkConsistency = true)
		{
			m_Error = false;
			if (m_Texts.ContainsKey(lcid))
			{
				// With overwrite true (the default) the language's earlier regular texts are
				// cleared before this file is parsed.
				m_Error |= !_ParseLangFile(langFile, m_Texts[lcid], overwrite);
			}
			else
			{					
				m_Error = true;
			}
	
			if (checkConsistency)
			{
				// Compares the regular texts of all languages, so loading languages one file at a
				// time can fail this check until each language has its file.
				m_Error |= !_CheckLangConsistency(m_Texts);
			}
	
			if (!m_Error)
			{
				Logger.Log("TextDatabase: Texts from file [" + langFile.name + "] loaded succesfully.");
			}
			else
			{
				Logger.Log("TextDatabase: Texts from file [" + langFile.name + "] failed to be loaded.");
			}
	
			return !m_Error;
		}
		
		public override bool SetLanguage(string language)
		{
			bool ret = false;
			// Both dictionaries were created with the same keys in Init, so checking one is enough
			// to index both.
			if (m_CommonTexts.ContainsKey(language))
			{			
				m_CurrentLang = language;
				m_CurrentLangTexts = m_Texts[language];
				m_CurrentLangCommonTexts = m_CommonTexts[language];
				
				ret = true;
			}
			else
			{
				Logger.LogError("TextDatabase: The language with code [" + language + "] don't exists on the database");
			}
			return ret;
		}

		
		public string GetRawText(string code)
		{
			string ret = "";
			// Common texts win: a code defined in both gives the common value, and a code defined
			// in neither gives "".
			if (m_CurrentLangCommonTexts != null && m_CurrentLangCommonTexts.ContainsKey(code))
			{
				ret = m_CurrentLangCommonTexts[code];
			}
			else if (m_CurrentLangTexts != null && m_CurrentLangTexts.ContainsKey(code))
			{
				ret = m_CurrentLangTexts[code];
			}
			return ret;
		}
		
		public string GetText(string code)
		{
			string ret = GetRawText(code);
			
			// The converter inherited from LocalizableDB, when set, post-processes the raw string.
			if (m_SpecialCommandConverter != null)
			{
				ret = m_SpecialCommandConverter.Process(ret);
			}
			
			return ret;
		}

		#region (private)_methods

		/// <summary>
		/// Parses the lang file and fills the correct Dictionary.
		/// </summary>
		/// <param name="textAsset"></param>
		/// <param name="storeTo"></param>
		/// <param name="overwrite"></param>
		/// <returns>True if everything is OK</returns>
		bool _ParseLangFile(TextAsset textAsset, Dictionary<string, string> storeTo, bool overwrite)
		{
			// Returns false on a missing attribute, a duplicate code or an empty value, but the
			// last two are still stored.
			bool allCorrect = true;

			if (overwrite)
			{
				storeTo.Clear();
			}
			
			StringReader reader = new StringReader(textAsset.text);

			using (XmlTextReader lang	= new XmlTextReader(reader))
			{
				// A null resolver stops the reader from fetching external resources referenced by
				// the XML.
				lang.XmlResolver = null;

				while (lang.Read())
				{
					// Only Text elements found between a Texts start tag and its end tag are read;
					// everything else is skipped.
					if (lang.Name == "Texts")
					{
						while (lang.Read() && !(lang.Name == "Texts" && lang.NodeType == XmlNodeType.EndElement))
						{
							// Read a Text
							if (lang.Name == "Text")
							{
								string code	 = lang.GetAttribute("code");
								string value = lang.GetAttribute("value");
									
								if(code == null || value == null)
								{
									Logger.LogError("TextDabase: There is no code or value defined on line [" + lang.LineNumber + "] on file [" + textAsset.name + "]");
									allCorrect = false;
								}
								else 
								{
									if(storeTo.ContainsKey(code))
									{
										// The later value replaces the earlier one, yet the file
										// is still reported as failed.
										Logger.LogWarning("TextDabase: The text with code [" + code + "] allready exists and will be overwrite");								
										allCorrect = false;
									}
									
									if (value.Length == 0)
									{
										Logger.LogWarning("TextDabase: The text with code [" + code + "] on the file [" + textAsset.name + "] have no string defined... are you sure you want this?");
										allCorrect = false;
									}

									storeTo[code] = value;
								}
							}
						}
					}
				}
			}
			return allCorrect;
		}

		/// <summary>
		/// Checks that all the language files contains the same number of texts.
		/// </summary>
		/// <returns>True if everything is OK</returns>
		bool _CheckLangConsistency(Dictionary<string, Dictionary<string, string>> texts)
		{
			// The first language's count sets numOfCodes and the template; any language with a
			// different count fails, and a larger one becomes the template. Every template code
			// must then exist in every other language. Example: en {a,b}, es {a}: counts 2 and 1
			// differ, en stays the template, and b missing from es gives a second warning.
			bool allCorrect = true;
			if (m_Texts.Count > 0)
			{
				Dictionary<string, string> template = null;
				int numOfCodes = -1;
				foreach (var langTexts in texts.Values)
				{
					if (numOfCodes <= 0)
					{
						numOfCodes = langTexts.Count;
						template = langTexts;
					}
						
					if (numOfCodes != langTexts.Count)
					{
						Logger.LogWarning("TextDabase: No all languages have the same number of codes");
						allCorrect = false;
						
						if (langTexts.Count > numOfCodes)
						{
							template = langTexts;	
						}
					}
				}
					
				foreach (string code in template.Keys)
				{
					foreach (var langTexts in texts.Values)
					{
						if (langTexts != template)
						{
							if (!langTexts.ContainsKey(code))
							{
								Logger.LogWarning("TextDabase: The code [" + code + "] is not defined on all the databases!");
								allCorrect = false;
							}
						}
					}
				}
			}
			return allCorrect;
		}

		#endregion
	}
}

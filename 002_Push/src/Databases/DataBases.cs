/*
 * Singleton component that parses a language-definition XML, collects the DB and LocalizableDB
 * components on its own GameObject, initializes them and applies a default language. Awake fixes
 * the order: parse the definitions, pick a default if none is set, register the databases, Init
 * them, then call SetLanguage. SetLanguage forwards the code to every localizable database.
 * Afterwards callers fetch databases by exact type through GetDB, and they may switch language or
 * install a shared special-command converter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;
using Pada1.Utils;

namespace Push.Databases
{
	/// <summary>
	/// Holds the name and lcid attributes read from one Basics element.
	/// </summary>
	public class LangBasicDefinition
	{
		public string name;
		public string lcid;
	}

    [System.Serializable]
    public class LangFileAsset
    {
        public string m_LCID;
        public TextAsset m_LangFile;
    }
	
	public class DataBases : MonoBehaviour
	{
		public TextAsset m_LangDefinitionsFile = null;
		public string m_DefaultLang = "";
		
		
		private string m_CurrentLang = "";
		public string CurrentLanguage
		{
			get { return m_CurrentLang; }
		}
		
		/// <summary>
		/// Keyed by LCID string, so the language codes given to SetLanguage and GetLangDefinition
		/// are LCIDs.
		/// </summary>
		private Dictionary<string, LangBasicDefinition> m_BasicDefinitions = new Dictionary<string, LangBasicDefinition>();
		private Dictionary<Type, DB> m_DBs = new Dictionary<Type, DB>();
		private Dictionary<Type, LocalizableDB> m_LocalizableDBs = new Dictionary<Type, LocalizableDB>();
		
		private SpecialCommandConverter m_MainCommandConverter = null;
		public SpecialCommandConverter MainCommandConverter
		{
			get{return m_MainCommandConverter;}
		}
		

		private static DataBases m_Instance = null;
		public static DataBases Singleton
		{
			get{return m_Instance;}
		}
		
		
		void Awake()
		{
			if(m_Instance == null)
			{
				m_Instance = this;
			}
			else
			{
				Push.Log.Logger.LogError("[Databases] Someone is trying to create various DataBases ["+name+"]");
                // The duplicate only disables itself; the parsing and setup below still run for
                // it.
                enabled = false;
			}
			
			if(m_LangDefinitionsFile)
			{
				_ParseBasicLangDefinitions(m_LangDefinitionsFile);

				if(m_DefaultLang == "")
				{
					Push.Log.Logger.LogWarning("[Databases] No default lang set. Auto-setting one for safety reasons");
					// With no default set, the first key the dictionary enumerates becomes the
					// default. If no definitions were parsed, m_DefaultLang stays empty, and the
					// SetLanguage call below logs an error and returns false.
					IEnumerator<string> enumerator = m_BasicDefinitions.Keys.GetEnumerator();
					if(enumerator.MoveNext())
					{
						m_DefaultLang = enumerator.Current;
					}
				}
				
				// The keys are each component's concrete runtime type, so Dictionary.Add throws if
				// two components of the same type sit on this object. Because LocalizableDB
				// derives from DB, localizable components land in both dictionaries. They are
				// therefore also initialized here and reached by SetSpecialCommandConverter.
				_SearchDatabases<DB>(m_DBs);
				_SearchDatabases<LocalizableDB>(m_LocalizableDBs);
				// Init runs before SetLanguage, so each database is initialized before it first
				// receives a language.
				_InitializeDatabases();
				
				SetLanguage (m_DefaultLang);
            }
            else
            {
                Push.Log.Logger.LogError("[Databases] No lang definitions found. The databases will not be initialized");
            }
		}

        void _SearchDatabases<T>(Dictionary<Type, T> dbCollection) where T : DB
		{
			T[] comp = gameObject.GetComponents<T>();		

			for(int i = 0; i < comp.Length; ++i)
			{
				dbCollection.Add(comp[i].GetType (), comp[i]);
			}
		}
		
		void _InitializeDatabases()
		{
			foreach(Type dbType in m_DBs.Keys)
			{
				m_DBs[dbType].Init ();
			}
		}
		
		/// <summary>
		/// Matches the exact requested type only, because the keys are concrete types. Asking for a
		/// base type returns null even when a derived database is registered.
		/// </summary>
		public T GetDB<T>() where T : DB
		{
			T ret = null;
			Type dbType = typeof(T);
			
			if(m_LocalizableDBs.ContainsKey (dbType))
			{
                ret = m_LocalizableDBs[dbType] as T;
			}
			else if(m_DBs.ContainsKey (dbType))
			{
                ret = m_DBs[dbType] as T;
			}

			return ret;
		}
		
		/// <summary>
		/// Returns the LCID keys in dictionary enumeration order. The array is sized from the value
		/// count, which equals the key count.
		/// </summary>
		public string[] GetLanguages()
		{
			string[] ret = new string[m_BasicDefinitions.Values.Count];

			int i = 0;
			foreach(string key in m_BasicDefinitions.Keys)
			{
				ret[i] = key;
				++i;
			}
			
			return ret;
		}

		public LangBasicDefinition GetLangDefinition(string language)
		{
			LangBasicDefinition ret = null;

			if(m_BasicDefinitions.ContainsKey (language))
			{
				ret = m_BasicDefinitions[language];
			}
			else
			{
				Log.Logger.LogWarning("[Databases] The language definition with code ["+language+"] don't exists on the database");
			}

			return ret;
		}

		/// <summary>
		/// An unknown code leaves m_CurrentLang and every localizable database unchanged and
		/// returns false.
		/// </summary>
		public bool SetLanguage(string language)
		{
			bool success = false;
			
			if(m_BasicDefinitions.ContainsKey (language))
			{
				m_CurrentLang = language;
				
				foreach(Type dbType in m_LocalizableDBs.Keys)
				{
					m_LocalizableDBs[dbType].SetLanguage (language);
				}
				
				success = true;
			}
			else
			{
				Log.Logger.LogError("[Databases] The language with code ["+language+"] don't exists on the database");
			}
			
			return success;
		}

		/// <summary>
		/// Success turns false on a missing attribute or a repeated LCID, but parsing goes on. A
		/// later definition for the same LCID overwrites the earlier one, and Awake ignores the
		/// returned flag.
		/// </summary>
		private bool _ParseBasicLangDefinitions(TextAsset textAsset)
		{
			bool success = true;
			
			StringReader reader = new StringReader(textAsset.text);
			using(XmlTextReader xmlReader = new XmlTextReader(reader))
			{
				// A null resolver stops XmlTextReader from fetching external DTDs or entities.
				xmlReader.XmlResolver = null;

				string lcid = null;
				
				//PARSE TAGS UNTIL END OF FILE
				while(xmlReader.Read()) 
				{
					//INSIDE PROCESSING TAG
					if(xmlReader.Name == "Basics") 
					{
						// Any node named Basics is handled, and only its name and lcid attributes
						// are read.
						LangBasicDefinition basicDefinition = new LangBasicDefinition();
						basicDefinition.name = xmlReader.GetAttribute("name");
						basicDefinition.lcid = xmlReader.GetAttribute("lcid");
						
						if(basicDefinition.name == null || basicDefinition.lcid == null)
						{
							Log.Logger.LogError("[Databases] There is no name or lcid defined on line ["+xmlReader.LineNumber+"] on file ["+textAsset.name+"]");
							success = false;
						}
						else
						{
							lcid = basicDefinition.lcid;
							
							if(m_BasicDefinitions.ContainsKey (lcid))
							{
								Log.Logger.LogWarning("[Databases] The language with LCID ["+lcid+"] allready exists and will be overwrite");
								success = false;
							}
							
							m_BasicDefinitions[lcid] = basicDefinition;
						}
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Stores scc as the main converter and hands it to each database in m_DBs that has none
		/// yet. Passing force=true replaces existing converters too. For example, with two
		/// databases where one already has a converter, force=false updates only the other.
		/// </summary>
		public void SetSpecialCommandConverter(SpecialCommandConverter scc, bool force = false)
		{
			m_MainCommandConverter = scc;
			
			foreach(Type dbType in m_DBs.Keys)
			{
				if(!m_DBs[dbType].HasSpecialCommandConverter || force)
				{
					m_DBs[dbType].SetSpecialCommandConverter (scc);
				}
			}
		}
	}
}

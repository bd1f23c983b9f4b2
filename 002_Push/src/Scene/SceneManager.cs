/*
 * Tracks scenes loaded as root GameObjects by name, with one of them marked current. Full loads
 * clear the registry and go through Application.LoadLevel. Additive loads first destroy any entry
 * of the same name, then run as a coroutine that reports completion to GameApplication. Roots
 * enter the registry only through AddLoadedLevel, which also makes them current, so UnloadScene,
 * ActivateScene and DeactivateScene see only levels registered that way.
 */
using System.Collections;
using System.Collections.Generic;
using Push.App;
using UnityEngine;

namespace Push.Scene
{
	public class SceneManager
	{
		private GameObject m_CurrentScene = null;
		public GameObject CurrentScene
		{
			get{return m_CurrentScene;}
			set{m_CurrentScene = value;}
		}
		
		public string CurrentSceneName
		{
			get{return (CurrentScene != null) ? CurrentScene.name : "";}
		}
		
		private Dictionary<string, GameObject> m_LoadedLevels = new Dictionary<string, GameObject>();
		private string m_LastSceneLoaded = "";
		public string LastSceneLoaded
		{
			get{return m_LastSceneLoaded;}
		}
		
		
		public void LoadScene(string name, bool async)
		{
			// Clearing drops the references only; the registered objects are not destroyed here.
			m_LoadedLevels.Clear();
			
			_LoadScene(name, async);
		}
		/// <summary>
		/// The same-named root is destroyed at call time. The returned enumerator does the load
		/// only when the caller runs it, for example as a coroutine.
		/// </summary>
		public IEnumerator LoadSceneAdditive(string name, bool async)
		{
			if(m_LoadedLevels.ContainsKey(name))
			{
				_UnloadScene(m_LoadedLevels[name]);
				m_LoadedLevels.Remove(name);
			}
			
			return _LoadSceneAdditive(name, async);
		}
		
		public void UnloadScene(string name)
		{
			if(m_LoadedLevels.ContainsKey(name))
			{
				_UnloadScene(m_LoadedLevels[name]);
				m_LoadedLevels.Remove(name);
				
				if(name == CurrentSceneName)
				{
					//SET THE FIRST LEVEL ON THE CONTAINER AS CURRENT LEVEL AFTER CURRENT ONE UNLOADED
					Dictionary<string, GameObject>.Enumerator enumerator = m_LoadedLevels.GetEnumerator();
					// Picks the first entry in dictionary enumeration order, or null when none
					// remain.
					CurrentScene = (enumerator.MoveNext ()) ? m_LoadedLevels[enumerator.Current.Key] : null; 
				}
			}
			else
			{
				Log.Logger.LogWarning("The level ["+name+"] couldn´t be unloaded because it doesn´t exists");
			}
		}
		
		/// <summary>
		/// m_LastSceneLoaded is updated even when the name is a duplicate and the level is
		/// rejected.
		/// </summary>
		public void AddLoadedLevel(string name, GameObject level)
		{
			m_LastSceneLoaded = name;

			if(!m_LoadedLevels.ContainsKey(name))
			{
				m_LoadedLevels.Add(name, level);
				CurrentScene = level;
			}
			else
			{
				Log.Logger.LogWarning("The level ["+level+"] already exists. Level will not be added!");
			}
		}
		
		public void ActivateScene(string name)
		{
			if(m_LoadedLevels.ContainsKey(name))
			{
				m_LoadedLevels[name].SetActive(true);
			}
			else
			{
				Log.Logger.LogWarning("The scene ["+name+"] doesn´t exist, so it cannot be Activated.");
			}
		}
		
		public void DeactivateScene(string name)
		{
			if(m_LoadedLevels.ContainsKey(name))
			{
				m_LoadedLevels[name].SetActive(false);
			}
			else
			{
				Log.Logger.LogWarning("The scene ["+name+"] doesn´t exist, so it cannot be Deactivated.");
			}
		}
		
		public void DeactivateCurrentScene()
		{
			m_CurrentScene.SetActive(false);
		}
		
		private void _UnloadScene(GameObject go)
		{
			GameObject.Destroy(go);
		}
		
		private void _LoadScene(string name, bool async) 
		{
			Log.Logger.Log("Loading level ["+name+"] async ["+async+"]");
			// Records the name on GameApplication before the load begins.
			GameApplication.Singleton.LevelLoading = name;
			if(async)
			{
				Application.LoadLevelAsync(name);
			}
			else
			{
				Application.LoadLevel(name);
			}
		}

        private IEnumerator _LoadSceneAdditive(string name, bool async)
		{
			Log.Logger.Log("Loading level additive ["+name+"] async ["+async+"]");
			if(async)
			{
				AsyncOperation asyncLoad = Application.LoadLevelAdditiveAsync(name);
				yield return asyncLoad;

				GameApplication.Singleton.OnLevelWasLoaded(name);
			}
			else
			{
				Application.LoadLevelAdditive(name);

				// Reports 0.1 s after the synchronous additive load rather than at once.
				yield return new WaitForSeconds(0.1f);
				
				GameApplication.Singleton.OnLevelWasLoaded(name);
			}
		}
	}
}

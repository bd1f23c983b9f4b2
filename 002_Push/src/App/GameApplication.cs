using UnityEngine;
using System.Collections.Generic;
using Pada1.Utils;
using Push.Sound;
using Push.Inputs;
using Push.Log;
using Push.Config;
using System;
using System.Reflection;
using System.Diagnostics;
using Push.Scene;
using System.Collections;

namespace Push.App
{
    /// <summary>
    /// Game Application Singleton. Creates a pause listener game object in case it does not already exist, and broadcasts
    /// pause message such as GamePause, GameResume.
    /// </summary>
	public class GameApplication : MonoBehaviour
	{
		public bool		m_InputManagerVerbosity;
		public  bool m_PushVerbosity;
		public bool		m_DestroyGameObjectIfAlreadyExisting;

		private static GameObject	m_Player = null;
		private static GameConfig	m_GameConfig = new GameConfig();

		// Used to send pause info
		public  GameObject	m_PauseListener;

		private bool		m_IsTrial;
		private bool		m_TrialInitialized = false;

		// Level loading
		private string		m_NextLevel = "";
		private SceneManager	m_SceneManager;

		private Vector3     m_NextSpawnpoint		= Vector3.zero;
		private Quaternion  m_NextSpawnpointRotation= Quaternion.identity;

		private Queue<AdditiveLoadSettings>	   m_LoadLevelQueue = new Queue<AdditiveLoadSettings>();
		private List<IGameUpdateable>		   m_Updateables    = new List<IGameUpdateable>();

		private struct AdditiveLoadSettings
		{
			public string	m_Name;
			public bool		m_Async;

			public AdditiveLoadSettings(string name, bool async)
			{
				m_Name  = name;
				m_Async = async;
			}
		}

		// Pause
		private float m_PreviousTimeScale;
		private FPSCounter		m_FPSCounter;
		private bool			m_Paused = false;

		private static GameApplication m_Instance = null;

		// Level loading control
		private string m_LevelLoading = "";    // It will contain the level name when it's loading. Otherwise it will be empty.

		public static GameObject Player
		{
			get { return m_Player; }
		}
		public static GameConfig GameConfig
		{
			get { return m_GameConfig; }
		}
		public string LastSceneLoaded
		{
			get { return m_SceneManager.LastSceneLoaded; }
		}
		public string NextLevel
		{
			get { return m_NextLevel; }
		}
		public bool IsTrial
		{
			get { return m_IsTrial; }
		}
		public bool TrialChecked
		{
			get { return m_TrialInitialized; }
		}
		public string LevelLoading
		{
			set { m_LevelLoading = value; }
		}
		public bool GamePaused
		{
			get { return m_Paused; }
		}

		public static GameApplication Singleton
		{
			get { return m_Instance; }
		}

		#region BASE

		private void Awake()
		{
			if (Globals.IsLibLifeTime())
			{
				if (m_Instance == null)
				{
					m_Instance = this;
				}
				else
				{
					Logger.LogWarning("Someone is trying to create multiple GameApplication [" + name + "]");
					if (!m_DestroyGameObjectIfAlreadyExisting)
					{
						enabled = false;
					}
					else
					{
						Destroy(gameObject);

						// Also, for convenience, we check here if the current assigned player is null
						if (m_Player == null)
						{
							m_Player = GameObject.FindWithTag("Player");
						}

						// Let suppose this is correct
						return;
					}
				}

				// PUSH services init
				Logger.Verbosity = m_PushVerbosity;
				InputManager.Singleton.Init(m_InputManagerVerbosity);

				// Level manager init
				m_SceneManager = new SceneManager();

				// Player default assigning
				m_Player = GameObject.FindWithTag("Player");
				if (!m_Player)
				{
					Logger.LogWarning("Player not added to GameApplication at [" + name + "]. It can be added manually using SetPlayer()");
				}

				// General pause initialization
				m_FPSCounter = new FPSCounter(0.5f);
				m_FPSCounter.ConfigureLimits(10f, 30f, 65f);

				// Version
				Assembly assembly = Assembly.GetExecutingAssembly();
				FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
				Logger.Log("Version " + fileInfo.ProductVersion + " [PC]");
				return;
			}
			UnityEngine.Debug.LogError("[PUSH] Please contact the support team. Returned Code [LOOD]");
		}

		/// <summary>
		///	Called by Unity engine
		/// </summary>
		private void Start()
		{
		}

		/// <summary>
		/// Called by Unity engine
		/// </summary>
		private void Update()
		{
			m_FPSCounter.Update(Time.deltaTime, Time.timeScale);

			// If the pause button or Escape is pressed, switch pause
			if (InputManager.Singleton.GetButtonDown(InputCode.PAUSE) ||
			    (InputManager.Singleton.InputAvailable(InputCode.PAUSE) && Input.GetKeyDown(KeyCode.Escape)))
			{
				// this will broadcast pause/resume messages to send to the listener
                _SwitchPause();
			}  

			// Space the updates
			if (m_Updateables.Count > 0)
			{
				_SpreadUpdate(Time.deltaTime);
			}
		}

		/// <summary>
		/// Called by Unity engine
		/// </summary>
		private void LateUpdate()
		{
			// Space late updates
			if (m_Updateables.Count > 0)
			{
				_SpreadLateUpdate(Time.deltaTime);
			}
		}

        #endregion

		#region SCENE_MANAGEMENT

        /// <summary>
        /// Loads a level (.unity in Unity) using a loading screen to fake the loading.
        /// </summary>
        /// <param name="name">The level name</param>
		/// <param name="async">Load a scene asynchronously, showing a LoadingScene with a progress bar</param>
        /// <param name="spawnPoint">Optional. Where we want to spaw this level. If null the default spawn point will be used.</param>
        /// <param name="showLoadingScreen">Show a loading screen during the level load (from a level to another)</param>
        public void LoadScene(string name, bool async, Transform spawnPoint = null, bool showLoadingScreen = true)
		{
			if (m_LevelLoading != "")
			{
				Push.Log.Logger.LogWarning("Level " + m_LevelLoading + " is currently loading, you cannot load a new one during this process.");
				return;
			}

			// Save player spawn point
			if (spawnPoint != null)
			{
				m_NextSpawnpoint = spawnPoint.position;
				m_NextSpawnpointRotation = spawnPoint.rotation;
			}

            if (showLoadingScreen)
            {
                m_NextLevel = name;
                m_SceneManager.LoadScene("LoadingScene", true);
            }
            else
            {
                m_SceneManager.LoadScene(name, async);
            }
		}

		/// <summary>
		/// Loads an additive level (.unity in Unity).
		/// Additive loadings cannot show loading screens.
		/// </summary>
		/// <param name="name">The level name</param>
		/// <param name="async">Load the scene asynchronously, showing a Loading Screen with a progress bar</param>
		public void LoadSceneAdditive(string name, bool async)
		{
			// If there is any level loading, wait until it finishes
			if (m_LevelLoading != "")
			{
				Push.Log.Logger.LogWarning("Level " + name + " will be loaded when all the load petitions was done.");
				m_LoadLevelQueue.Enqueue(new AdditiveLoadSettings(name, async));
				return;
			}
            StartCoroutine(m_SceneManager.LoadSceneAdditive(name, async));
		}

		/// <summary>
		/// Unloads the specified unity scene.
		/// </summary>
		/// <param name="name">The level name</param>
		public void UnloadScene(string name)
		{
			m_SceneManager.UnloadScene(name);
		}

		/// <summary>
		/// If there is any petition in the queue of load scene petitions it process it
		/// </summary>
		private void _ProcessLoadQueuePetitions()
		{
			if (m_LoadLevelQueue.Count > 0)
			{
				AdditiveLoadSettings als = m_LoadLevelQueue.Dequeue();
				LoadSceneAdditive(als.m_Name, als.m_Async);
			}
		}

		/// <summary>
		/// Event called by Unity when any level is loaded.
		/// </summary>
		/// <param name="level"></param>
		void OnLevelWasLoaded(int level)
		{
			OnLevelWasLoaded(m_LevelLoading);
		}

        public void OnLevelWasLoaded(string levelName)
		{
			Logger.Log("Level loaded successfully >> " + levelName);
			GameObject sceneRoot = GameObject.Find(levelName);
			if (sceneRoot)
			{
				m_SceneManager.AddLoadedLevel(levelName, sceneRoot);
			}
			else
			{
				Logger.LogWarning("The last loaded level (" + levelName + ") cannot be found in the scene. Something went wrong. Probably your scene haven't a main GameObject called as the scene!");
			}
			m_LevelLoading = "";

			if (m_LoadLevelQueue.Count > 0)
			{
				_ProcessLoadQueuePetitions();
			}
		}

        #endregion

		#region PLAYER

		/// <summary>
		/// Manually set a player. This is optional, as the GameApplication will try to search an object with the tag "Player".
		/// </summary>
		/// <param name="player">The player GameObject.</param>
		public void SetPlayer(GameObject player = null)
		{
			if (player == null)
			{
				player = GameObject.FindWithTag("Player");
			}
			m_Player = player;
		}

		/// <summary>
		/// Set the player position at the next spawn point. The spawn point should be setted when we request a load scene by one of the methods provided.
		/// </summary>
		public void SetPlayerAtSpawnPosition()
		{
			Player.transform.position = m_NextSpawnpoint;
			Player.transform.rotation = m_NextSpawnpointRotation;
		}

		/// <summary>
		/// Manually set a spawn point. This method will be used when the player dies or the level changes for any reason. 
		/// The method will be called when a level is loaded (via LoadScene() or LoadSceneAdditive()) or when the developer set the spawn manually with this method.
		/// </summary>
		/// <param name="spawnPoint">Spawn point.</param>
		public void SetSpawnPosition(Transform spawnPoint)
		{
			m_NextSpawnpoint = spawnPoint.position;
			m_NextSpawnpointRotation = spawnPoint.rotation;
		}

		#endregion

		#region PAUSE_MGMT

		/// <summary>
		/// Switch from pause to resume and from resume to pause.
		/// </summary>
		/// <param name="broadcast">If true, a broadcast message to the listener will be sent.
		/// In pause, the message "OnGamePause" will be sent and in resume the message "OnGameResume"
		/// </param>
		private void _SwitchPause(bool broadcast = true)
		{
			if (!m_Paused)
				_Pause(broadcast);
			else
				_Resume(broadcast);
		}

		/// <summary>
		/// Real pause. Sets the timeScale to 0, and pause all the sound and broadcast messages. This method won´t pause the alone sounds (sounds not managed by SoundManager)
		/// </summary>
		/// <param name="broadcast"></param>
		private void _Pause(bool broadcast)
		{
			m_PreviousTimeScale = Time.timeScale;
			Time.timeScale = 0;
			SoundManager.Singleton.PauseAllSounds();
			m_Paused = true;
            if (broadcast && m_PauseListener != null)
            {
                m_PauseListener.SendMessage("OnGamePause");
            }
		}

		/// <summary>
		/// Real resume. Sets the timeScale to the previous value, and resume all the sound and broadcast messages. This method won´t resume the alone sounds (sounds not managed by SoundManager)
		/// </summary>
		/// <param name="broadcast"></param>
		private void _Resume(bool broadcast)
		{
			Time.timeScale = m_PreviousTimeScale;
			SoundManager.Singleton.ResumeAllSounds();
			m_Paused = false;

            if (broadcast && m_PauseListener != null)
            {
                m_PauseListener.SendMessage("OnGameResume");
            }
		}

		/// <summary>
		/// Force a pause or resume in case the current state is different to the given.
		/// </summary>
		/// <param name="pause">If true and the current state is resume then it will call to real pause. If false and the current state is pause, the real resume will be called.</param>
		/// <param name="broadcast">Whether broadcast the pause/resume events calling to the event listener</param>
		public void SetPause(bool pause, bool broadcast = true)
		{
			if (m_Paused != pause)
			{
				_SwitchPause(broadcast);
			}
		}

		#endregion

		#region GAME_UPDATEABLES

		/// <summary>
		/// Add an IGameItemUpdateable to a internal list that will be updated by the GameApplication
		/// </summary>
		/// <param name="updateable">The obeject that will recieve the updates</param>
		/// <returns>false if the updateable is already been added (in other case true)</returns>
		public bool GiveMeUpdate(IGameUpdateable updateable)
		{
			bool ret = false;
			if (m_Updateables.Find(delegate(IGameUpdateable u) { return u == updateable; }) == null)
			{
				m_Updateables.Add(updateable);
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Stops a given IGameItemUpdateable to receives more updates from the GameApplication
		/// </summary>
		/// <param name="updateable">The updatebale to be removed from the update list</param>
		/// <returns></returns>
		public bool DontGiveMeMoreUpdate(IGameUpdateable updateable)
		{
			return m_Updateables.Remove(updateable);
		}

		/// <summary>
		/// Used internally by the GameApplication to send updates to the items inside the update list
		/// </summary>
		/// <param name="deltaTime">The time between the last frame</param>
		private void _SpreadUpdate(float deltaTime)
		{
			for (int i = 0; i < m_Updateables.Count; i++)
			{
				m_Updateables[i].GameUpdate(deltaTime);
			}
		}

		/// <summary>
		/// Used internally by the GameApplication to send late updates to the items inside the update list
		/// </summary>
		/// <param name="deltaTime">The time between the last frame</param>
		private void _SpreadLateUpdate(float deltaTime)
		{
			for (int i = 0; i < m_Updateables.Count; i++)
			{
				m_Updateables[i].GameLateUpdate(deltaTime);
			}
		}

		#endregion

        #region PUSH_COMMON_SERVICES

		/// <summary>
		/// Adds a IFPSListener object to the FPS system that manage the global pause.
		/// </summary>
		/// <param name="listener">IFPSListener object that will receive the FPS and FPS scale changes</param>
		/// <returns>True the listener has been added otherwise false</returns>
		public bool AddGameFPSListener(IFPSListener listener)
		{
			return m_FPSCounter.AddListener(listener);
		}

		/// <summary>
		/// Removes a IFPSListener object from the FPS system that manage the global pause.
		/// </summary>
		/// <param name="listener">IFPSListener object that will stop receives the FPE and FPS scale changes</param>
		/// <returns>True the listener has been removed otherwise false</returns>
		public bool RemoveGameFPSListener(IFPSListener listener)
		{
			return m_FPSCounter.RemoveListener(listener);
		}

        #endregion
	}
}

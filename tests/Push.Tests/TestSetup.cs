using System;
using System.Collections.Generic;
using Push.App;
using Push.Cameras;
using Push.Feedback;
using Push.Interaction;
using Push.Lights;
using Push.Sound;
using UnityEngine;
using Xunit;

// The engine loop and Push keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Push.Tests
{
	/// <summary>
	/// The first scene of a game: the persistent "Push" object (GameApplication first, then the managers) with its
	/// inspector fields set before it wakes. Player and main camera, when a test wants them, are built before.
	/// </summary>
	static class PushScene
	{
		public static GameApplication Build(Action<GameObject> inspector = null)
		{
			Application.dataPath = AppContext.BaseDirectory;

			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabs);
			GameObject sourcePrefab = new GameObject("AudioSourcePrefab", typeof(AudioSource), typeof(PlaybackObserver));
			sourcePrefab.transform.SetParent(prefabs.transform);
			sourcePrefab.GetComponent<PlaybackObserver>().enabled = false;

			GameObject push = new GameObject("Push");
			push.SetActive(false);
			GameApplication app = push.AddComponent<GameApplication>();
			app.m_PushVerbosity = true;
			push.AddComponent<SoundManager>().m_CustomAudioSource = sourcePrefab.GetComponent<AudioSource>();
			push.AddComponent<VibrationHelper>();
			push.AddComponent<CameraManager>().m_PlayerSecondaryCameras = new List<GameObject>();
			push.AddComponent<CameraTravel>();
			push.AddComponent<LightManager>();
			push.AddComponent<InteractionManager>();
			UnityEngine.Object.DontDestroyOnLoad(push);
			if (inspector != null)
			{
				inspector(push);
			}
			push.SetActive(true);
			return app;
		}

		/// <summary>
		/// Collects the log while the action runs.
		/// </summary>
		public static List<string> Log(Action action)
		{
			List<string> log = new List<string>();
			Action<LogType, string> add = (type, text) => log.Add(type + ": " + text);
			Debug.Logged += add;
			try { action(); }
			finally { Debug.Logged -= add; }
			return log;
		}
	}
}

using System;
using Push.App;
using Push.Cameras;
using Push.Feedback;
using Push.Interaction;
using Push.Lights;
using Push.Sound;
using UnityEngine;

/// <summary>
/// The first scene of a game: the persistent "Push" object (GameApplication first, then the managers) with its
/// inspector fields set before it wakes. Player and main camera, when a game has them, are built before.
/// </summary>
public static class PushScene
{
	public static GameApplication Build(Action<GameObject> inspector = null)
	{
		Application.dataPath = AppContext.BaseDirectory;

		// Prefabs sit under an inactive holder, outside the live scene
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
		push.AddComponent<CameraManager>();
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
}

// Plays the host's part for the Push library: the first scene's persistent "Push" object, the platform start and the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Push;
using Push.App;
using Push.Cameras;
using Push.Feedback;
using Push.Interaction;
using Push.Lights;
using Push.Sound;

static class Program
{
	static void Main()
	{
		Application.dataPath = AppContext.BaseDirectory;

		// Prefabs sit under an inactive holder, outside the live scene
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject sourcePrefab = new GameObject("AudioSourcePrefab", typeof(AudioSource), typeof(PlaybackObserver));
		sourcePrefab.transform.SetParent(prefabs.transform);
		sourcePrefab.GetComponent<PlaybackObserver>().enabled = false;

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		mainCamera.tag = "MainCamera";

		// The "Push" object as the first scene holds it (inspector fields set before Awake); GameApplication goes first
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
		push.SetActive(true);

		PushInit.Initialize(OperatingSystem.IsMacOS() ? PushPlatform.MACOSX : OperatingSystem.IsWindows() ? PushPlatform.WINDOWS : PushPlatform.OTHER);

		float length = SoundManager.Singleton.PlaySound2D("Sounds/Silence", SoundType.AMBIENT);
		Debug.Log("Playing Silence (" + length + " s)");
		EngineLoop.Run(10);
		app.SetPause(true);
		Debug.Log("Paused: time scale " + Time.timeScale + ", playing " + SoundManager.Singleton.IsAnyPlaying());
		EngineLoop.Run(10);
		app.SetPause(false);
		Debug.Log("Resumed: time scale " + Time.timeScale + ", playing " + SoundManager.Singleton.IsAnyPlaying());
		EngineLoop.RunUntil(() => !SoundManager.Singleton.IsAnyPlaying(), 100);
		Debug.Log("Frame " + Time.frameCount + ": sound over, playing " + SoundManager.Singleton.IsAnyPlaying());
	}
}

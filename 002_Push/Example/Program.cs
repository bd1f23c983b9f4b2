// Plays the host's part for the Push library: the first scene's persistent "Push" object, the platform start and the engine loop.
using System;
using UnityEngine;
using Push;
using Push.App;
using Push.Sound;

static class Program
{
	static void Main()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		GameObject mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		mainCamera.tag = "MainCamera";
		// The player and main camera exist before Build wakes the Push object and its managers.
		GameApplication app = PushScene.Build();

		// Any host that is neither macOS nor Windows becomes OTHER.
		PushInit.Initialize(OperatingSystem.IsMacOS() ? PushPlatform.MACOSX : OperatingSystem.IsWindows() ? PushPlatform.WINDOWS : PushPlatform.OTHER);

		float length = SoundManager.Singleton.PlaySound2D("Sounds/Silence", SoundType.AMBIENT);
		Debug.Log("Playing Silence (" + length + " s)");
		// Ten frames of playback, then the state is logged while paused and again after resuming.
		EngineLoop.Run(10);
		app.SetPause(true);
		Debug.Log("Paused: time scale " + Time.timeScale + ", playing " + SoundManager.Singleton.IsAnyPlaying());
		EngineLoop.Run(10);
		app.SetPause(false);
		Debug.Log("Resumed: time scale " + Time.timeScale + ", playing " + SoundManager.Singleton.IsAnyPlaying());
		// Runs frames until no sound plays, with 100 as the limit passed to RunUntil.
		EngineLoop.RunUntil(() => !SoundManager.Singleton.IsAnyPlaying(), 100);
		Debug.Log("Frame " + Time.frameCount + ": sound over, playing " + SoundManager.Singleton.IsAnyPlaying());
	}
}

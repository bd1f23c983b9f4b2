/*
 * Drives the SoundManager singleton through a freshly built scene, stepped one frame at a time by
 * EngineLoop, and checks its behaviour through assertions. It covers returned clip lengths,
 * per-bus volumes, fades, pausing and stopping by name, external AudioSources, a full source pool
 * and clip cache eviction. Every test resets the loop and rebuilds the scene first, so no playback
 * or cache state carries over from an earlier test.
 */
using System.Collections.Generic;
using Push.Sound;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class SoundTests
	{
		/// <summary>
		/// Pins the dialog bus to 1 so that only the ambient and sfx arguments differ between
		/// tests, and runs one frame after building before the singleton is read.
		/// </summary>
		static SoundManager Start(float ambient = 1f, float sfx = 1f)
		{
			EngineLoop.Reset();
			PushScene.Build();
			EngineLoop.Run(1);
			SoundManager sm = SoundManager.Singleton;
			sm.SetVolume(SoundType.AMBIENT, ambient);
			sm.SetVolume(SoundType.SFX, sfx);
			sm.SetVolume(SoundType.DIALOG, 1f);
			return sm;
		}

		static AudioSource Source(string name)
		{
			return GameObject.Find(name).GetComponent<AudioSource>();
		}

		[Fact]
		public void SoundsPlayAtTheirBusVolumeUntilTheEndAndTheirSourcesComeBack()
		{
			SoundManager sm = Start(0.5f);
			// The returned value is the clip's length, which is 0 when nothing plays. Silence
			// lasts 0.5 s, and here that happens to equal the ambient bus volume checked on the
			// source below.
			Assert.Equal(0.5f, sm.PlaySound2D("Sounds/Silence", SoundType.AMBIENT), 3);
			Assert.Equal(0.1f, sm.PlaySound3D("Sounds/Short", SoundType.SFX, null, new Vector3(1f, 2f, 3f)), 3);
			// A playing sound is found by its bare clip name, which is also the name of its
			// GameObject, as Source("Silence") relies on.
			Assert.True(sm.IsPlaying("Silence"));
			Assert.Equal(0.5f, Source("Silence").volume);
			Assert.Equal(new Vector3(1f, 2f, 3f), Source("Short").transform.position);

			// A bus change reaches sources that are already playing at once, without waiting for a
			// frame.
			sm.SetVolume(SoundType.AMBIENT, 0.25f);
			Assert.Equal(0.25f, Source("Silence").volume);
			// After ten frames the 0.1 s Short has ended, but the 0.5 s Silence has not.
			EngineLoop.Run(10);
			Assert.False(sm.IsPlaying("Short"));
			Assert.True(sm.IsPlaying("Silence"));
			Assert.True(EngineLoop.RunUntil(() => !sm.IsAnyPlaying(), 30));
			// The extra frame lets finished sources be returned to the pool before their clips are
			// checked for null.
			EngineLoop.Run(1);

			foreach (AudioSource source in sm.GetComponentsInChildren<AudioSource>())
			{
				Assert.Null(source.clip);
			}
			Assert.Equal(5, GameObject.FindObjectsOfType<PlaybackObserver>().Length);
		}

		[Fact]
		public void SoundsArePausedResumedAndStoppedByTheNameTheyWerePlayedWithOrAll()
		{
			SoundManager sm = Start();
			// The 0.3 overrides the sfx bus volume of 1, and the check after resuming confirms
			// that this volume survives a pause.
			sm.PlaySound2D("Sounds/Silence", SoundType.SFX, 0.3f, true);
			EngineLoop.Run(2);

			// The sound is paused and stopped by the resource path it was played with, while
			// IsPlaying takes the bare clip name.
			sm.PauseSound("Sounds/Silence");
			EngineLoop.Run(50);
			Assert.False(sm.IsPlaying("Silence"));
			sm.ResumeSound("Sounds/Silence");
			Assert.True(sm.IsPlaying("Silence"));
			Assert.Equal(0.3f, Source("Silence").volume);
			sm.StopSound("Sounds/Silence");
			EngineLoop.Run(1);
			Assert.False(sm.IsAnyPlaying());
			Assert.Null(GameObject.Find("Silence"));

			// StopAllSounds stops sounds on different buses together.
			sm.PlaySound2D("Sounds/Silence", SoundType.SFX, -1f, true);
			sm.PlaySound2D("Sounds/Short", SoundType.DIALOG, -1f, true);
			sm.StopAllSounds();
			EngineLoop.Run(1);
			Assert.False(sm.IsAnyPlaying());
		}

		[Fact]
		public void FadesRampTheVolumeBetweenSilenceAndTheBusVolume()
		{
			SoundManager sm = Start(1f, 0.5f);
			// With the sfx bus at 0.5 and a 0.2 s fade-in, the source starts at 0. After five
			// frames it reaches 0.25, half the ramp, which implies 0.02 s per frame.
			sm.PlaySound2D("Sounds/Silence", SoundType.SFX, -1f, true, 1f, 0f, false, SoundFadeType.FADEIN, 0.2f);
			AudioSource source = Source("Silence");
			Assert.Equal(0f, source.volume);
			EngineLoop.Run(5);
			Assert.Equal(0.25f, source.volume, 3);
			EngineLoop.Run(10);
			Assert.Equal(0.5f, source.volume, 3);

			// The fade-out ramps down from 0.5 in the same way. The sound ends only once the fade
			// is done, after which its clip is cleared.
			sm.StopSound("Silence", false, SoundFadeType.FADEOUT, 0.2f);
			EngineLoop.Run(5);
			Assert.Equal(0.25f, source.volume, 3);
			EngineLoop.Run(10);
			Assert.False(sm.IsAnyPlaying());
			Assert.Null(source.clip);

			// a 3D sound fades in to its own volume
			sm.PlaySound3D("Sounds/Silence", SoundType.SFX, null, null, 0.3f, true, false, SoundFadeType.FADEIN, 0.2f);
			// Fifteen frames (0.3 s) run past the 0.2 s fade, so the volume has settled at the 0.3
			// passed in.
			EngineLoop.Run(15);
			Assert.Equal(0.3f, Source("Silence").volume, 3);
		}
	
		[Fact]
		public void AnExternalSourcePlaysAtItsOwnVolumeTimesTheBusAndPausesWithTheOthers()
		{
			SoundManager sm = Start(0.5f);
			AudioSource radio = new GameObject("Radio").AddComponent<AudioSource>();
			radio.volume = 0.8f;
			sm.AddExternalAudioSource(radio, SoundType.AMBIENT);

			// The radio keeps its own 0.8 scaled by the 0.5 ambient bus, giving 0.4.
			Assert.Equal(0.5f, sm.PlaySoundExternal(radio, "Sounds/Silence"), 3);
			Assert.Equal(0.4f, radio.volume, 3);
			// An external source is looked up by its GameObject's name.
			Assert.True(sm.IsPlayingExternalByName("Radio"));
			sm.PauseAllSounds();
			Assert.False(sm.IsPlayingExternal(radio));
			sm.ResumeAllSounds();
			Assert.True(sm.IsPlayingExternal(radio));
			sm.StopExternalSound(radio);
			EngineLoop.Run(1);
			Assert.False(sm.IsAnyExternalPlaying());
			Assert.False(radio.isPlaying);
			// the cached clip stays loaded
			Assert.Same(sm.GetAudioClip("Silence", false), Resources.Load<AudioClip>("Sounds/Silence"));

			// an overridden volume is the bus volume of the source's own type
			sm.PlaySoundExternal(radio, "Sounds/Silence", false, true);
			// The volume is 0.5 and not 0.4 or 0.2, so the override ignores the radio's current
			// volume.
			Assert.Equal(0.5f, radio.volume, 3);
		}

		[Fact]
		public void UnknownClipsAndAFullPoolPlayNothing()
		{
			SoundManager sm = Start();
			Assert.Equal(0f, sm.PlaySound2D("Sounds/Missing"));
			// Fills every pool slot with a sound, so the next play cannot find a free source.
			for (int i = 0; i < sm.MAX_SOURCES; i++)
			{
				sm.PlaySound2D("Sounds/Silence");
			}
			float length = 1f;
			// length starts at 1, so reading 0 afterwards shows that the call itself returned 0.
			List<string> log = TestLog.Log(() => length = sm.PlaySound3D("Sounds/Short"));

			Assert.Equal(0f, length);
			// The text must match the logged message character for character, including its accent
			// mark.
			Assert.Contains(log, l => l.StartsWith("Error") && l.Contains("hasn´t more free AudioSources"));
			Assert.False(sm.IsPlaying("Short"));
		}

		[Fact]
		public void TheCacheUnloadsTheLeastRecentlyUsedClip()
		{
			EngineLoop.Reset();
			// The cache limit is set to 2 while the scene is being built.
			PushScene.Build(push => push.GetComponent<SoundManager>().MAX_CACHED_CLIPS = 2);
			SoundManager sm = SoundManager.Singleton;
			// Passing true loads the clip, while false only reads the cache and returns null on a
			// miss.
			AudioClip silence = sm.GetAudioClip("Sounds/Silence", true);
			sm.GetAudioClip("Sounds/Short", true);
			// Reading Silence marks it as the most recently used clip, so loading Click evicts
			// Short instead of Silence.
			Assert.Same(silence, sm.GetAudioClip("Silence", false));

			sm.GetAudioClip("Sounds/Click", true);
			Assert.Same(silence, sm.GetAudioClip("Silence", false));
			Assert.Null(sm.GetAudioClip("Short", false));
		}
	}
}

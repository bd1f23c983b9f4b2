using System.Collections.Generic;
using Push.App;
using Push.Sound;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class PauseListener : MonoBehaviour
	{
		public List<string> m_Calls = new List<string>();
		void OnGamePause() { m_Calls.Add("pause"); }
		void OnGameResume() { m_Calls.Add("resume"); }
	}

	public class AppTests
	{
		[Fact]
		public void PauseAndResumeChangeTheTimeScaleTheSoundsAndTellTheListener()
		{
			EngineLoop.Reset();
			PauseListener listener = new GameObject("Listener").AddComponent<PauseListener>();
			GameApplication app = PushScene.Build(push => push.GetComponent<GameApplication>().m_PauseListener = listener.gameObject);
			EngineLoop.Run(2);
			SoundManager.Singleton.PlaySound2D("Sounds/Silence", SoundType.AMBIENT, -1f, true);

			app.SetPause(true);
			EngineLoop.Run(5);
			Assert.True(app.GamePaused);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(SoundManager.Singleton.IsAnyPlaying());

			app.SetPause(false);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(SoundManager.Singleton.IsAnyPlaying());
			Assert.Equal(new[] { "pause", "resume" }, listener.m_Calls);
		}
	}
}

/*
 * Checks the GameApplication of a built Push scene: pausing, the Escape key, per-frame updateables
 * and FPS listeners, and the single-instance rule. PauseListener and Updateable only record what
 * they receive, so tests read the calls back in order.
 */
using System.Collections.Generic;
using Pada1.Utils;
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

	class Updateable : IGameUpdateable, IFPSListener
	{
		/// <summary>
		/// m_FPSScale starts at -1 so a received scale can be told from none.
		/// </summary>
		public int m_Updates, m_LateUpdates, m_FPSScale = -1;
		public float m_FPS;
		public void GameUpdate(float deltaTime) { m_Updates++; }
		public void GameLateUpdate(float deltaTime) { m_LateUpdates++; }
		public void OnFPSChanged(float fps) { m_FPS = fps; }
		public void OnFPSScaleChanged(int fpsScale) { m_FPSScale = fpsScale; }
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
			// A looping ambient sound shows that pause silences sounds and resume brings them back
			// at once.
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
	
		[Fact]
		public void EscapeSwitchesThePauseWhilePauseIsAnAvailableInput()
		{
			EngineLoop.Reset();
			GameApplication app = PushScene.Build();
			EngineLoop.Run(1);

			// Held for two steps, Escape pauses only once; it must be released and pressed again
			// to unpause.
			Input.SetKey(KeyCode.Escape, true);
			EngineLoop.Run(2);
			Assert.True(app.GamePaused);
			Input.SetKey(KeyCode.Escape, false);
			EngineLoop.Run(1);
			Input.SetKey(KeyCode.Escape, true);
			EngineLoop.Run(1);
			Assert.False(app.GamePaused);
		}

		[Fact]
		public void UpdateablesGetUpdatesUntilTheyLeaveAndListenersGetTheFPS()
		{
			EngineLoop.Reset();
			GameApplication app = PushScene.Build();
			Updateable u = new Updateable();
			// A repeated GiveMeUpdate is refused, and after DontGiveMeMoreUpdate five more steps
			// add nothing, leaving exactly 30 of each.
			Assert.True(app.GiveMeUpdate(u));
			Assert.False(app.GiveMeUpdate(u));
			Assert.True(app.AddGameFPSListener(u));
			EngineLoop.Run(30);

			Assert.True(app.DontGiveMeMoreUpdate(u));
			EngineLoop.Run(5);
			Assert.Equal(30, u.m_Updates);
			Assert.Equal(30, u.m_LateUpdates);
			Assert.Equal(50f, u.m_FPS, 3);
			Assert.Equal(2, u.m_FPSScale);
		}
	
		[Fact]
		public void ASecondGameApplicationIsDestroyedWhenAskedAndTheFirstStays()
		{
			EngineLoop.Reset();
			GameApplication app = PushScene.Build();
			GameObject other = new GameObject("Other");
			// Set up while inactive so the destroy flag is set before it wakes; Unity's == then
			// reports the destroyed object as null.
			other.SetActive(false);
			other.AddComponent<GameApplication>().m_DestroyGameObjectIfAlreadyExisting = true;
			other.SetActive(true);
			EngineLoop.Run(1);

			Assert.True(other == null);
			Assert.Same(app, GameApplication.Singleton);
		}
	}
}

/*
 * Checks scene loading through GameApplication, with each scene built by a function registered in
 * EngineLoop.Scenes. A full load goes through LoadingScene, whose LoadingController asks
 * GameApplication to load the level kept in NextLevel. Additive loads are tracked by their root
 * object, an additive load asked during a full load waits for it, and a second full load is
 * refused with a warning. The player is tagged and kept across loads so it can be moved to a spawn
 * point afterwards.
 */
using System.Collections.Generic;
using Push.App;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	/// <summary>
	/// The game's loading-scene controller: once the loading scene is up, it loads the level that GameApplication keeps.
	/// </summary>
	public class LoadingController : MonoBehaviour
	{
		void Start()
		{
			// Second step of a full load: once LoadingScene starts, this loads the level
			// GameApplication kept in NextLevel.
			GameApplication.Singleton.LoadScene(GameApplication.Singleton.NextLevel, true, null, false);
		}
	}

	public class LevelTests
	{
		static GameApplication BuildGame()
		{
			EngineLoop.Reset();
			EngineLoop.Scenes["LoadingScene"] = () => new GameObject("LoadingScene", typeof(LoadingController));
			EngineLoop.Scenes["Level1"] = () => new GameObject("Level1");
			EngineLoop.Scenes["Room"] = () => new GameObject("Room");
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			// Kept across loads so GameApplication.Player still exists in Level1 and can be placed
			// at the spawn.
			UnityEngine.Object.DontDestroyOnLoad(player);
			return PushScene.Build();
		}

		[Fact]
		public void LoadSceneGoesThroughTheLoadingSceneToTheLevelAndPutsThePlayerAtTheSpawnPoint()
		{
			GameApplication app = BuildGame();
			GameObject spawn = new GameObject("Spawn");
			spawn.transform.position = new Vector3(4f, 0f, 2f);
			EngineLoop.Run(1);

			app.LoadScene("Level1", false, spawn.transform);
			// LastSceneLoaded shows LoadingScene first and then Level1, each within five frames.
			Assert.True(EngineLoop.RunUntil(() => app.LastSceneLoaded == "LoadingScene", 5));
			Assert.True(EngineLoop.RunUntil(() => app.LastSceneLoaded == "Level1", 5));
			Assert.Equal("Level1", Application.loadedLevelName);
			// The player moves to the spawn transform given to LoadScene, at (4, 0, 2).
			app.SetPlayerAtSpawnPosition();

			Assert.Equal(new Vector3(4f, 0f, 2f), GameApplication.Player.transform.position);
		}
	
		[Fact]
		public void AdditiveLevelsAreTrackedByTheirRootReloadedAndUnloaded()
		{
			GameApplication app = BuildGame();
			EngineLoop.Run(1);

			app.LoadSceneAdditive("Room", true);
			Assert.True(EngineLoop.RunUntil(() => app.LastSceneLoaded == "Room", 5));
			GameObject room = GameObject.Find("Room");
			// Loading Room again replaces the first root: the old object compares equal to null
			// once Unity has destroyed it, through its overloaded ==.
			app.LoadSceneAdditive("Room", false);
			EngineLoop.Run(10);
			GameObject reloaded = GameObject.Find("Room");
			Assert.True(room == null);
			// Unloading by name destroys the reloaded root while the Push object stays.
			app.UnloadScene("Room");
			EngineLoop.Run(1);

			Assert.True(reloaded == null);
			Assert.NotNull(GameObject.Find("Push"));
		}

		[Fact]
		public void AnAdditiveLoadAskedDuringAFullLoadWaitsForIt()
		{
			GameApplication app = BuildGame();
			EngineLoop.Run(1);

			app.LoadScene("Level1", false, null, false);
			// Asked while Level1 is still loading, the additive load waits, and Room arrives after
			// Level1 is loaded.
			app.LoadSceneAdditive("Room", false);
			Assert.True(EngineLoop.RunUntil(() => app.LastSceneLoaded == "Room", 20));
			Assert.Equal("Level1", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("Level1"));
		}
	
		[Fact]
		public void ALoadAskedWhileALevelIsLoadingIsRefused()
		{
			GameApplication app = BuildGame();
			EngineLoop.Run(1);

			app.LoadScene("Level1", false, null, false);
			// A second full load during a full load is refused with the warning below, and Level1
			// still ends up loaded.
			List<string> log = TestLog.Log(() => app.LoadScene("Room", false, null, false));
			EngineLoop.Run(3);

			Assert.Contains("Warning: [PUSH] Level Level1 is currently loading, you cannot load a new one during this process.", log);
			Assert.Equal("Level1", Application.loadedLevelName);
		}
	}
}

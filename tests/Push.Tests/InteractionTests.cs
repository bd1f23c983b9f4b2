using Push.Interaction;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class InteractionTests
	{
		static Properties NewInteractive(string name, bool interactive)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			Properties properties = go.AddComponent<Properties>();
			properties.m_Interactive = interactive;
			go.SetActive(true);
			return properties;
		}

		[Fact]
		public void InteractiveObjectsAreCandidatesWhileEnabledAndRenderersListen()
		{
			EngineLoop.Reset();
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			PushScene.Build();
			InteractionManager im = InteractionManager.Singleton;
			Properties door = NewInteractive("Door", true);
			Properties wall = NewInteractive("Wall", false);
			InteractionRenderer highlight = new GameObject("Highlight").AddComponent<InteractionRenderer>();
			EngineLoop.Run(1);

			Assert.True(im.IsInteractiveObject(door));
			Assert.False(im.IsInteractiveObject(wall));
			Assert.False(im.RegisterListener(highlight.gameObject));
			door.gameObject.SetActive(false);
			Assert.False(im.IsInteractiveObject(door));
			Assert.True(im.DeregisterListener(highlight.gameObject));
		}
	}
}

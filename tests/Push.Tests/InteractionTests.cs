/*
 * Checks how the InteractionManager picks the nearest interactive object the player can see and
 * how InteractionRenderer listeners highlight it. NewInteractive adds Properties while its object
 * is inactive, so m_Interactive is set before the component wakes. The first test adds a wall and
 * turns the player to move the pick between the door, nothing and the chest, checking material
 * colors as the highlight is put on and taken off. The second checks which objects count as
 * interactive and how listener registration answers.
 */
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
		public void TheNearestInteractiveInViewIsHighlightedUntilItLeavesTheView()
		{
			EngineLoop.Reset();
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			// The callback sets the manager's m_VisibilityLayers while the scene is built, before
			// it runs.
			PushScene.Build(push => push.GetComponent<InteractionManager>().m_VisibilityLayers = 1);
			Properties door = NewInteractive("Door", true);
			door.gameObject.AddComponent<Collider>();
			Material doorMaterial = door.gameObject.AddComponent<Renderer>().material;
			doorMaterial.color = Color.green;
			// The player stands at the origin facing +z, the default for a new transform, so the
			// door at z 2 is ahead and the chest at z -2 behind.
			door.transform.position = new Vector3(0, 0, 2);
			Properties chest = NewInteractive("Chest", true);
			chest.gameObject.AddComponent<Collider>();
			chest.transform.position = new Vector3(0, 0, -2);
			// The chest lists renderers to highlight instead of its own; their green and blue must
			// each come back when the highlight leaves.
			chest.m_RenderersToActivate = new Renderer[] { new GameObject("Lid").AddComponent<Renderer>(), new GameObject("Lock").AddComponent<Renderer>() };
			chest.m_RenderersToActivate[0].material.color = Color.green;
			chest.m_RenderersToActivate[1].material.color = Color.blue;
			// m_Color is the color painted on the picked object's renderers, red here, so a red
			// door material shows the door is picked.
			InteractionRenderer highlight = new GameObject("Highlight").AddComponent<InteractionRenderer>();
			highlight.m_Color = Color.red;
			EngineLoop.Run(15);

			Assert.Equal(door.gameObject, InteractionManager.Singleton.NearInteractive);
			Assert.Equal(Color.red, doorMaterial.color);

			// A wall between the player and the door hides it; the chest behind the player is out of the view cone
			GameObject wall = new GameObject("Wall");
			wall.AddComponent<Collider>();
			// At z 1 the wall sits between player and door, so the door is no longer picked and
			// gets its green back.
			wall.transform.position = new Vector3(0, 0, 1);
			EngineLoop.Run(15);
			Assert.Null(InteractionManager.Singleton.NearInteractive);
			Assert.Equal(Color.green, doorMaterial.color);

			// Facing -z puts the chest in view; its second listed renderer turns red.
			player.transform.forward = new Vector3(0, 0, -1);
			EngineLoop.Run(15);
			Assert.Equal(chest.gameObject, InteractionManager.Singleton.NearInteractive);
			Assert.Equal(Color.red, chest.m_RenderersToActivate[1].material.color);

			// Each renderer of the chest gets its own color back
			player.transform.forward = new Vector3(1, 0, 0);
			EngineLoop.Run(15);
			Assert.Null(InteractionManager.Singleton.NearInteractive);
			Assert.Equal(Color.green, chest.m_RenderersToActivate[0].material.color);
			Assert.Equal(Color.blue, chest.m_RenderersToActivate[1].material.color);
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
			// The highlight is already registered after one frame, so registering it again returns
			// false while deregistering succeeds.
			Assert.False(im.RegisterListener(highlight.gameObject));
			// Deactivating the door removes it from the candidates at once, without another frame.
			door.gameObject.SetActive(false);
			Assert.False(im.IsInteractiveObject(door));
			Assert.True(im.DeregisterListener(highlight.gameObject));
		}
	}
}

/*
 * Checks CameraManager in a built Push scene: switching the current camera by cut or by travel,
 * the player's secondary cameras that go off while another camera is current, and forgetting a
 * destroyed camera. CameraListener logs each callback as a string so whole call orders can be
 * compared, and TravelListener counts TravellingDone.
 */
using System.Collections.Generic;
using Push.Cameras;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class CameraListener : ICamaraListener
	{
		public List<string> m_Calls = new List<string>();
		public void OnCameraActivated(Camera activatedCamera, bool immediatly) { m_Calls.Add("activated " + activatedCamera.name + " " + immediatly); }
		public void OnCameraTravelActivated() { m_Calls.Add("travel"); }
		public void OnCameraTravelDeactivated() { m_Calls.Add("travel done"); }
		public void OnSecondaryCameraActivated(Camera activatedCamera) { m_Calls.Add("secondary " + activatedCamera.name); }
		public void OnSecondaryCameraDeactivated(Camera deactivatedCamera) { m_Calls.Add("secondary off " + deactivatedCamera.name); }
	}

	public class TravelListener : MonoBehaviour
	{
		public int m_Done;
		void TravellingDone() { m_Done++; }
	}

	public class CameraTests
	{
		static Camera NewCamera(string name, Vector3 position)
		{
			GameObject go = new GameObject(name, typeof(Camera), typeof(AudioListener), typeof(UpdateCamera));
			go.transform.position = position;
			return go.GetComponent<Camera>();
		}

		[Fact]
		public void CamerasSwitchByCutAndByTravelAndTellTheirListeners()
		{
			EngineLoop.Reset();
			Camera main = NewCamera("Main Camera", Vector3.zero);
			main.tag = "MainCamera";
			Camera minimap = NewCamera("Minimap", new Vector3(0f, 50f, 0f));
			// Added as a secondary during the build, the minimap is on from the start while the
			// door stays off.
			PushScene.Build(push => push.GetComponent<CameraManager>().m_PlayerSecondaryCameras.Add(minimap.gameObject));
			Camera door = NewCamera("Door", new Vector3(10f, 0f, 0f));
			CameraManager cm = CameraManager.Singleton;
			CameraListener listener = new CameraListener();
			cm.AddListener(listener);
			cm.AddCamera(minimap);
			cm.AddCamera(door);
			EngineLoop.Run(1);
			Assert.True(minimap.enabled);
			Assert.False(door.enabled);

			// With false the switch is a cut: door and its listener come on, main and minimap go
			// off, and the listener hears it as immediate.
			Assert.True(cm.ActivateCamera("Door", false));
			Assert.Same(door, cm.GetCurrentCamera());
			Assert.True(door.enabled && door.GetComponent<AudioListener>().enabled);
			Assert.False(main.enabled || minimap.enabled);

			TravelListener travelListener = new GameObject("Cinematic").AddComponent<TravelListener>();
			// With true the door travels to main over 0.4 s, at x 5, halfway from 10, ten steps
			// in; at the end it is off and back at its own position.
			Assert.True(cm.ActivateCamera("Main Camera", true, travelListener.gameObject, 0.4f));
			EngineLoop.Run(10);
			Assert.Equal(5f, door.transform.position.x, 1);
			Assert.True(door.enabled);
			EngineLoop.Run(10);

			Assert.Equal(1, travelListener.m_Done);
			Assert.True(main.enabled && minimap.enabled);
			Assert.False(door.enabled);
			Assert.Equal(new Vector3(10f, 0f, 0f), door.transform.position);
			Assert.Equal(new[] { "secondary Minimap", "secondary off Minimap", "activated Door True", "travel", "activated Main Camera False", "secondary Minimap", "travel done" }, listener.m_Calls);
		}

		[Fact]
		public void ATravelWithoutCameraTravelActivatesNothing()
		{
			EngineLoop.Reset();
			Camera main = NewCamera("Main Camera", Vector3.zero);
			main.tag = "MainCamera";
			// Without CameraTravel a travel request is refused, as is an unknown name, and nothing
			// changes or is reported.
			PushScene.Build(push => Object.DestroyImmediate(push.GetComponent<CameraTravel>()));
			Camera door = NewCamera("Door", Vector3.one);
			CameraManager cm = CameraManager.Singleton;
			CameraListener listener = new CameraListener();
			cm.AddListener(listener);
			cm.AddCamera(door);

			Assert.False(cm.ActivateCamera("Door", true));
			Assert.False(cm.ActivateCamera("Nowhere", false));
			Assert.Same(main, cm.GetCurrentCamera());
			Assert.Empty(listener.m_Calls);
		}

		[Fact]
		public void SecondaryCamerasWithoutAnAudioListenerTurnOnAndOff()
		{
			EngineLoop.Reset();
			Camera main = NewCamera("Main Camera", Vector3.zero);
			main.tag = "MainCamera";
			// This minimap has no AudioListener, yet it goes off and on with the cuts.
			GameObject minimap = new GameObject("Minimap", typeof(Camera));
			PushScene.Build(push => push.GetComponent<CameraManager>().m_PlayerSecondaryCameras.Add(minimap));
			Camera door = NewCamera("Door", Vector3.one);
			CameraManager cm = CameraManager.Singleton;
			CameraListener listener = new CameraListener();
			cm.AddListener(listener);
			cm.AddCamera(minimap.GetComponent<Camera>());
			cm.AddCamera(door);
			Assert.True(minimap.GetComponent<Camera>().enabled);

			Assert.True(cm.ActivateCamera("Door", false));
			Assert.False(minimap.GetComponent<Camera>().enabled);
			Assert.True(cm.ActivateCamera("Main Camera", false));
			Assert.True(minimap.GetComponent<Camera>().enabled && main.GetComponent<AudioListener>().enabled);
			Assert.Equal(new[] { "secondary Minimap", "secondary off Minimap", "activated Door True", "secondary Minimap", "activated Main Camera True" }, listener.m_Calls);
		}

		[Fact]
		public void ACameraGoneWithItsSceneIsForgottenAndItsNameFreed()
		{
			EngineLoop.Reset();
			Camera main = NewCamera("Main Camera", Vector3.zero);
			main.tag = "MainCamera";
			PushScene.Build();
			CameraManager cm = CameraManager.Singleton;
			Camera screen = NewCamera("Screen", Vector3.one);
			cm.AddCamera(screen);
			cm.ActivateSecondaryCamera("Screen", false);
			// Destroyed while active as a secondary; unloading must log no exception and the name
			// Screen can be registered again.
			Object.Destroy(screen.gameObject);
			EngineLoop.Step();

			System.Collections.Generic.List<string> log = TestLog.Log(() => cm.OnSceneWasUnloaded());
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
			Camera again = NewCamera("Screen", Vector3.one);
			Assert.True(cm.AddCamera(again));
			cm.ActivateSecondaryCamera("Screen", false);
			Assert.True(again.enabled);
		}
	}
}

/*
 * Checks light groups controlled by name through the LightManager singleton, with fades over time.
 * NewGroup makes an object with a LightGroup and two child lights at intensity 2. The tests fade
 * groups off and on, turn one on exclusively, turn a group on or off during a fade, and check that
 * a group whose own object carries a light is deactivated at the end of its fade-out and comes
 * back.
 */
using Push.Lights;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class LightTests
	{
		static Light[] NewGroup(string name)
		{
			GameObject group = new GameObject(name, typeof(LightGroup));
			Light[] lights = new Light[2];
			for (int i = 0; i < lights.Length; i++)
			{
				lights[i] = new GameObject(name + i, typeof(Light)).GetComponent<Light>();
				lights[i].intensity = 2f;
				lights[i].transform.SetParent(group.transform);
			}
			return lights;
		}

		[Fact]
		public void GroupsFadeOffAndOnAndOneCanBeTurnedOnExclusively()
		{
			EngineLoop.Reset();
			PushScene.Build();
			Light[] hall = NewGroup("Hall");
			Light[] kitchen = NewGroup("Kitchen");
			LightManager lm = LightManager.Singleton;
			EngineLoop.Run(3);

			Assert.True(lm.TurnOff("Hall", 0.4f));
			EngineLoop.Run(10);
			// Partway into the 0.4 second fade the first light has dropped from 2 to 1.1; the 3 is
			// the decimal precision of the comparison.
			Assert.Equal(1.1f, hall[0].intensity, 3);
			EngineLoop.Run(11);
			Assert.False(lm.IsOn("Hall"));
			// At the end of the fade-out the group reads as off and its lights are inactive.
			Assert.False(hall[1].gameObject.activeSelf);

			// Turns Hall on and every other group off; after the fade Hall's lights are back at 2
			// and Kitchen is off.
			Assert.True(lm.TurnOnExclusively("Hall", 1f));
			EngineLoop.Run(100);
			Assert.True(lm.IsOn("Hall"));
			Assert.Equal(2f, hall[1].intensity);
			Assert.False(lm.IsOn("Kitchen"));

			lm.TurnAllOff();
			Assert.False(lm.IsOn("Hall") || lm.IsOn("Kitchen"));
			// A name with no group returns false.
			Assert.False(lm.TurnOn("Attic"));
		}

		[Fact]
		public void ATurnDuringAFadeEndsThatFadeAndAGroupWithItsOwnLightComesBack()
		{
			EngineLoop.Reset();
			PushScene.Build();
			Light[] hall = NewGroup("Hall");
			Light[] kitchen = NewGroup("Kitchen");
			GameObject own = NewGroup("Porch")[0].transform.parent.gameObject;
			own.AddComponent<Light>().intensity = 2f;
			LightGroup group = kitchen[0].transform.parent.GetComponent<LightGroup>();
			LightManager lm = LightManager.Singleton;
			EngineLoop.Run(3);

			// immediately, and forced over time
			lm.TurnOff("Hall", 0.4f);
			lm.TurnOff("Kitchen", 0.4f);
			EngineLoop.Run(5);
			// Five frames into both fade-outs, Hall is turned on at once and Kitchen's group over
			// 0.4 seconds with true as the second argument; both end on at intensity 2.
			lm.TurnOn("Hall");
			group.TurnOn(0.4f, true);
			EngineLoop.Run(30);
			Assert.True(lm.IsOn("Hall") && lm.IsOn("Kitchen"));
			Assert.Equal(2f, hall[0].intensity);
			Assert.Equal(2f, kitchen[1].intensity);
			// A fade-in, then after five frames a fade-out with true as second argument; ten
			// frames later Kitchen reads 1.1, the same value seen ten frames into the fade-out
			// from full in the first test.
			group.TurnOn(0.4f);
			EngineLoop.Run(5);
			group.TurnOff(0.4f, true);
			EngineLoop.Run(10);
			Assert.Equal(1.1f, kitchen[0].intensity, 3);

			// a group whose own object carries a light goes inactive at the end of its fade-out
			lm.TurnOff("Porch", 4.01f);
			EngineLoop.Run(250);
			Assert.False(own.activeSelf);
			// Turning Porch on reactivates its own object and brings that light back to 2.
			lm.TurnOn("Porch", 0.4f);
			EngineLoop.Run(30);
			Assert.True(own.activeSelf);
			Assert.True(lm.IsOn("Porch"));
			Assert.Equal(2f, own.GetComponent<Light>().intensity);
		}
	}
}

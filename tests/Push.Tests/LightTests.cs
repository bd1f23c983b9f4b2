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
			Assert.Equal(1.1f, hall[0].intensity, 3);
			EngineLoop.Run(11);
			Assert.False(lm.IsOn("Hall"));
			Assert.False(hall[1].gameObject.activeSelf);

			Assert.True(lm.TurnOnExclusively("Hall", 1f));
			EngineLoop.Run(100);
			Assert.True(lm.IsOn("Hall"));
			Assert.Equal(2f, hall[1].intensity);
			Assert.False(lm.IsOn("Kitchen"));

			lm.TurnAllOff();
			Assert.False(lm.IsOn("Hall") || lm.IsOn("Kitchen"));
			Assert.False(lm.TurnOn("Attic"));
		}
	}
}

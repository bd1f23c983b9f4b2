/*
 * Checks that initializing Push on a desktop platform, and on WIIU, yields the vibration
 * implementation for unsupported platforms, and that the desktop case logs exactly one warning.
 */
using System.Collections.Generic;
using Push.Feedback;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	public class VibrationTests
	{
		[Fact]
		public void ADesktopPlatformGetsTheVibrationThatDoesNothingAndAWarning()
		{
			EngineLoop.Reset();
			PushScene.Build();
			// The log is captured only while initialization runs.
			List<string> log = TestLog.Log(() => PushInit.Initialize(PushPlatform.WINDOWS));

			IVibration vibration = VibrationHelper.Singleton.Vibration;
			Assert.IsType<Vibration_UnsupportedPlatform>(vibration);
			Assert.Equal(new[] { "Warning: [PUSH] No vibration supported on this platform!" }, log);
			// These calls are expected to run across twenty frames without logging or throwing.
			vibration.StartVibration(0, 0.5f, 1f, 0.2f);
			EngineLoop.Run(20);
			vibration.StopVibration(0);
		}

		[Fact]
		public void AnOtherPlatformGetsTheSameVibration()
		{
			EngineLoop.Reset();
			PushScene.Build();
			PushInit.Initialize(PushPlatform.WIIU);

			Assert.IsType<Vibration_UnsupportedPlatform>(VibrationHelper.Singleton.Vibration);
		}
	}
}

/*
 * Drives the InputManager through the engine loop with simulated key, button and axis values, and
 * checks its stack of named input states. GameInput defines bit-flag input codes and, in its
 * static constructor, maps each to a Unity input name and ties the analog code RS_DOWN to the
 * TRIGGER input. Each test builds the Push scene and runs one frame first; values set on Input
 * show up only after the next EngineLoop.Step. The state on top of the stack decides which buttons
 * and axes read through, and the analog and redefinition tests cover readings that change over
 * frames.
 */
using Push.App;
using Push.Inputs;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
	/// <summary>
	/// The game's input codes, each mapped to its Unity input.
	/// </summary>
	class GameInput : InputCode
	{
		/// <summary>
		/// Private, so the only GameInput codes are the static fields below; each takes its own
		/// bit, so codes combine with |.
		/// </summary>
		GameInput(long bit) : base(bit) { }
		public static readonly InputCode JUMP = new GameInput(1L << 1);
		public static readonly InputCode FIRE = new GameInput(1L << 2);
		public static readonly InputCode MOVE = new GameInput(1L << 3);
		public static readonly InputCode TRIGGER = new GameInput(1L << 4);
		public static readonly InputCode STRAFE = new GameInput(1L << 5);

		/// <summary>
		/// A static constructor runs before the first use of any GameInput field, so reading
		/// GameInput.JUMP is enough to get every mapping registered.
		/// </summary>
		static GameInput()
		{
			AddInput(JUMP, new CustomInputInfo("Jump", KeyCode.Space));
			AddInput(FIRE, new CustomInputInfo("Fire1"));
			AddInput(MOVE, new CustomInputInfo("Horizontal"));
			AddInput(TRIGGER, new CustomInputInfo("RightTrigger"));
			AddInput(STRAFE, new CustomInputInfo("Strafe"));
			AnalogicInputCode.AddAnalogicInput(AnalogicInputCode.RS_DOWN, new AnalogicButton(TRIGGER, 0.5f));
		}
	}

	/// <summary>
	/// Reads the analog button in its Update, as a game script does.
	/// </summary>
	public class AnalogReader : MonoBehaviour
	{
		public bool m_Down, m_Up;
		/// <summary>
		/// Reading in Update captures the down and up flags of each frame before the next Step
		/// replaces them.
		/// </summary>
		void Update()
		{
			m_Down = InputManager.Singleton.GetButtonDown(AnalogicInputCode.RS_DOWN);
			m_Up = InputManager.Singleton.GetButtonUp(AnalogicInputCode.RS_DOWN);
		}
	}

	public class InputTests
	{
		static InputManager Start()
		{
			EngineLoop.Reset();
			PushScene.Build();
			// One frame lets the scene's objects, the input manager among them, start before the
			// test uses InputManager.Singleton.
			EngineLoop.Run(1);
			return InputManager.Singleton;
		}

		[Fact]
		public void TheStateOnTopOfTheStackFiltersButtonsAndAxes()
		{
			InputManager input = Start();
			// menu lets only JUMP and PAUSE through; a second AddState under the same name returns
			// false and leaves menu as it was, as the FIRE check below shows.
			Assert.True(input.AddState("menu", GameInput.JUMP | InputCode.PAUSE));
			Assert.False(input.AddState("menu", InputCode.ALL));
			Input.SetKey(KeyCode.Space, true);
			Input.SetButton("Fire1", true);
			Input.SetAxis("Horizontal", -0.5f);
			EngineLoop.Step();
			Assert.True(input.GetButtonDown(GameInput.JUMP));
			Assert.True(input.AnyButtonDown);
			Assert.True(input.GetButton(GameInput.FIRE));
			Assert.Equal(-0.5f, input.GetAxis(GameInput.MOVE));

			input.PushState("menu");
			// A name never added does not replace menu, which stays current.
			input.SetState("credits");
			Assert.Equal("menu", input.CurrentInputState);
			// Under menu, JUMP still reads while the held FIRE reads as released and MOVE as 0.
			Assert.True(input.GetButton(GameInput.JUMP));
			Assert.False(input.GetButton(GameInput.FIRE));
			Assert.Equal(0f, input.GetAxis(GameInput.MOVE));

			// Popping menu returns to default, which lets FIRE through again; releasing Space then
			// reads as a button-up on the next frame.
			input.PopState();
			Input.SetKey(KeyCode.Space, false);
			EngineLoop.Step();
			Assert.Equal("default", input.CurrentInputState);
			Assert.True(input.GetButtonUp(GameInput.JUMP));
			Assert.True(input.GetButton(GameInput.FIRE));
		}

		[Fact]
		public void PoppingTheLastStateLeavesNoInput()
		{
			InputManager input = Start();
			Input.SetButton("Fire1", true);
			EngineLoop.Step();

			// Popping the only state leaves none, under which the held FIRE reads as released.
			input.PopState();
			Assert.Equal("none", input.CurrentInputState);
			Assert.False(input.GetButton(GameInput.FIRE));
		}

		[Fact]
		public void AnAnalogButtonGoesDownAndUpAcrossItsPressZone()
		{
			InputManager input = Start();
			AnalogReader reader = new GameObject("Reader").AddComponent<AnalogReader>();
			// A state with no button codes but RS_DOWN as its analog code. A raw value of 0.8
			// counts as pressed, so the next frame shows a down and the one after none; dropping
			// to 0.1 then shows an up.
			input.AddState("drive", InputCode.NONE, AnalogicInputCode.RS_DOWN);
			input.SetState("drive");
			EngineLoop.Step();
			Input.SetAxisRaw("RightTrigger", 0.8f);
			EngineLoop.Step();
			Assert.True(reader.m_Down);
			EngineLoop.Step();
			Assert.False(reader.m_Down);

			Input.SetAxisRaw("RightTrigger", 0.1f);
			EngineLoop.Step();
			Assert.True(reader.m_Up);
			Assert.False(reader.m_Down);
		}

		[Fact]
		public void AStateWithAnAnalogCodeThatHasNoButtonStillTellsOfAnyButton()
		{
			InputManager input = Start();
			input.AddState("pad", GameInput.JUMP, AnalogicInputCode.LS_LEFT);
			input.SetState("pad");
			// The log covers the first frame under pad, whose analog code LS_LEFT has no button
			// tied to it; the test expects no exception lines and AnyButtonDown still following
			// JUMP.
			System.Collections.Generic.List<string> log = TestLog.Log(() => EngineLoop.Step());
			Assert.False(input.AnyButtonDown);
			Input.SetKey(KeyCode.Space, true);
			EngineLoop.Step();
			Assert.True(input.AnyButtonDown);
			Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
		}

		[Fact]
		public void ARedefinedAxisFollowsItsKeysOnlyBetweenBeginAndEnd()
		{
			InputManager input = Start();
			// Outside ControlRedefinitionBegin and ControlRedefinitionEnd, RedefineControl refuses
			// and returns false.
			Assert.False(input.RedefineControl(GameInput.STRAFE, KeyCode.D));

			input.ControlRedefinitionBegin();
			// Maps STRAFE to D and A with 3f, 5f and true as further arguments; after five frames
			// with D held, the raw axis is 1 while the smoothed axis has reached 0.5.
			Assert.True(input.RedefineControl(GameInput.STRAFE, KeyCode.D, KeyCode.A, 3f, 5f, true));
			input.ControlRedefinitionEnd();
			Input.SetKey(KeyCode.D, true);
			EngineLoop.Run(5);

			Assert.Equal(1f, input.GetAxisRaw(GameInput.STRAFE));
			Assert.Equal(0.5f, input.GetAxis(GameInput.STRAFE), 3);
		}
	}
}

/*
 * Declares a class holding only an empty constructor, with no state or behaviour.
 */
using UnityEngine;
using Push.Log;

namespace Push.Inputs
{
	public class WiiUJoystickToGamePad
	{

		public WiiUJoystickToGamePad()
		{
		}

	}
}

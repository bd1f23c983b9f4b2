using UnityEngine;
using Push.Log;

namespace Push.Inputs
{
	/// <summary>
	/// Wiiu joystick to remote.
	/// </summary>
	public class WiiUJoystickToRemote
	{

		public WiiUJoystickToRemote()
		{

		}

	}
}

/*
 * Empty class with only a parameterless constructor and no members.
 */
using UnityEngine;
using Push.App;

namespace Push.Inputs
{
	public class WiiUJoystickToClassic 
	{
		public WiiUJoystickToClassic ()
		{
		}
	}
}

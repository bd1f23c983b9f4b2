/*
 * Implements IVibration with empty bodies, so starting, stopping or updating vibration does
 * nothing.
 */
using UnityEngine;

namespace Push.Feedback
{
	public class Vibration_UnsupportedPlatform : IVibration
	{
		public void StartVibration(int controllerId, float smallMotor, float bigMotor, float time)
		{
			
		}
		
		public void StopVibration(int controllerId)
		{
			
		}

		public void Update(float deltaTime)
		{
			
		}
	}
	
}

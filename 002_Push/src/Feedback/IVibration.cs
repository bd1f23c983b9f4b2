namespace Push.Feedback
{
	public interface IVibration
	{
	    /// <summary>
	    /// Starts the vibration.
	    /// </summary>
	    /// <param name="controllerId">The controller id.</param>
	    /// <param name="smallMotor">The small motor.</param>
	    /// <param name="bigMotor">The big motor.</param>
	    /// <param name="time">The time.</param>
	    void StartVibration(int controllerId, float smallMotor, float bigMotor, float time = -1f);
		
	    /// <summary>
	    /// Stops the vibration.
	    /// </summary>
	    /// <param name="controllerId">The controller id.</param>
	    void StopVibration(int controllerId);

	    void Update(float deltaTime);
	}
}

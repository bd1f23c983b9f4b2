namespace Push.Difficulty
{
	/// <summary>
	/// This interface is implemented by any class that wants to listen to difficulty change events.
	/// </summary>
	public interface IDifficultyListener
	{
		/// <summary>
		/// Called when [difficulty changed].
		/// </summary>
		/// <param name="difficulty">The difficulty.</param>
		void OnDifficultyChanged(Difficulty difficulty);
	}
}

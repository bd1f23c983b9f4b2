namespace Pada1.Utils
{
	/// <summary>
	/// Replaces the special commands (placeholders) of a text. The game writes its own converter.
	/// </summary>
	public abstract class SpecialCommandConverter
	{
		public abstract string Process(string text);
	}
}

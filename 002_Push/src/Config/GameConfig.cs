namespace Push.Config
{
	/// <summary>
	/// Game settings shared through GameApplication.GameConfig.
	/// </summary>
	public class GameConfig
	{
	}
}

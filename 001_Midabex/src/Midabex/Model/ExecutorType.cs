namespace Midabex.Model
{
	/// <summary>
	/// Tipo de ejecutor de sucesos que crea GameHappeningExecutorConfigurator
	/// </summary>
	public enum ExecutorType
	{
		StrictExecutor,
		RandomExecutor
	}
}

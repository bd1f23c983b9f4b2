namespace Midabex.Happenings
{
	/// <summary>
	/// Tipo de suceso: reto con tiempo, despacho (Business) o suceso de ingenio
	/// </summary>
	public enum GameHappeningType
	{
		Challenge,
		Business,
		Ingenio
	}
}

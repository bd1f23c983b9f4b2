namespace Midabex.Model
{
	/// <summary>
	/// Puntuación de una misión y estrellas conseguidas
	/// </summary>
	public class Score
	{
		public int Puntos;
		public int Estrellas;
	}
}

using System;
using System.Collections.Generic;

namespace Midabex.Happenings
{
	/// <summary>
	/// Resultados de un suceso (de éxito o de fracaso)
	/// </summary>
	[Serializable]
	public class GameHappeningResultList
	{
		public List<GameHappeningResult> list = new List<GameHappeningResult>();
	}
}

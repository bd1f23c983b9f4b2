using System;
using System.Collections.Generic;
using System.Linq;

namespace Midabex.Happenings
{
	/// <summary>
	/// Precondiciones de un suceso: las de suceso previo (HasHappenningSuccess, HasHappeningFailure)
	/// son aristas del grafo de sucesos; las demás se evalúan sobre la simulación.
	/// </summary>
	[Serializable]
	public class GameHappeningPreconditionList
	{
		public List<GameHapenningPrecondition> list = new List<GameHapenningPrecondition>();

		public IEnumerable<GameHapenningPrecondition> GetHasHappeningPrec()
		{
			return list.Where(IsHasHappening);
		}

		public IEnumerable<GameHapenningPrecondition> GetNotHasHappeningPrec()
		{
			return list.Where(p => !IsHasHappening(p));
		}

		private static bool IsHasHappening(GameHapenningPrecondition prec)
		{
			return prec.Tipo == GameHapenningPrecondition.PrecondType.HasHappenningSuccess
			    || prec.Tipo == GameHapenningPrecondition.PrecondType.HasHappeningFailure;
		}
	}
}

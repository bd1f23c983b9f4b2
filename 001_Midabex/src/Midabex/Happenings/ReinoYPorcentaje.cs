/*
 * Pairs a territory with a percentage of faithful, read by preconditions and results.
 */
namespace Midabex.Happenings
{
	using System;
	using Model;

	[Serializable]
	public class ReinoYPorcentaje
	{
		public SimulationModel.TerritoryNames Reino;
		public float PorcentajeFieles;
	}
}

/*
 * Decides whether a happening's precondition holds against the current simulation.
 * EvaluatePrecondition dispatches on the precondition's Tipo to one private check per type, and
 * any type it does not handle yields false. The territory and fidelity checks index
 * simulation.Territories with the enum's integer value and return true when no simulation is
 * given. The policy check instead looks the policy up by a composed name inside one tree.
 */
using Midabex.Model;

namespace Midabex.Happenings
{
	using UnityEngine;
	
	public static class GameHappeningPreconditionHelper
	{
		public static bool EvaluatePrecondition(GameHapenningPrecondition precondition, SimulationModel simulation)
		{
			switch (precondition.Tipo)
			{
				case GameHapenningPrecondition.PrecondType.DoesNotHaveTerritories:
					return EvaluateHasTerritories(false, precondition, simulation);
				case GameHapenningPrecondition.PrecondType.HasTerritories:
					return EvaluateHasTerritories(true, precondition, simulation);
				case GameHapenningPrecondition.PrecondType.MinPercFidelity:
					return EvaluateMinPercFidelity(precondition, simulation);
				case GameHapenningPrecondition.PrecondType.MaxPercFidelity:
					return EvaluateMaxPercFidelity(precondition, simulation);
				case GameHapenningPrecondition.PrecondType.HasPolicy:
					return EvaluateHasPolicy(precondition, simulation);
			}

			return false;
		}
		
		private static bool EvaluateHasPolicy(GameHapenningPrecondition precondition, SimulationModel simulation)
		{
			Policy root = simulation.Policies.Roots[(int) precondition.Tree];
			// The name joins the enum names and the id: Tree Cultura, Subtree Noroeste and Id 3
			// give "Cultura_Noroeste_3". The search covers only the subtree under that tree's
			// root.
			string politica = precondition.Tree + "_" + precondition.Subtree + "_" + precondition.Id;
			Policy policy = root.FindPolicy(politica);
			if (policy == null) {
				GameMgr.Warning ("No existe la política '" + politica + "'");
				return false;
			}
			return policy.Bought;
		}
		
		private static bool EvaluateMaxPercFidelity(GameHapenningPrecondition precondition,
		                                            SimulationModel simulation)
		{
			if (simulation == null) {
				return true;
			}
			
			// Both bounds are inclusive: with a threshold of 40, a territory at exactly 40 passes
			// this check and the minimum check alike.
			return simulation.Territories[(int) precondition.NumFieles.Reino].PorcentajeFieles <=
			       precondition.NumFieles.PorcentajeFieles;
		}

		private static bool EvaluateMinPercFidelity(GameHapenningPrecondition precondition,
		                                            SimulationModel simulation)
		{
			if (simulation == null) {
				return true;
			}
			
			return simulation.Territories[(int) precondition.NumFieles.Reino].PorcentajeFieles >=
			       precondition.NumFieles.PorcentajeFieles;
		}

		private static bool EvaluateHasTerritories(bool deCarlos, GameHapenningPrecondition precondition,
		                                           SimulationModel simulation)
		{
			if (simulation == null) {
				return true;
			}
			
			// Every listed territory must match deCarlos, and an empty list passes.
			var territories = precondition.Territories.list;
			foreach (var territoryName in territories)
			{
				var territory = simulation.Territories[(int) territoryName];
				if (territory.DeCarlos != deCarlos)
				{
					return false;
				}
			}

			return true;
		}
	}
}

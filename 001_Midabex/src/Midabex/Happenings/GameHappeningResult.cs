/*
 * One serializable outcome of a happening: Tipo chooses the effect, and
 * SimulationCommand.GetCommand reads only the fields that effect needs.
 */
namespace Midabex.Happenings
{
	using UI;
	using Model;
	using System;
	using UnityEngine;

	[Serializable]
	public class GameHappeningResult
	{
		public enum GameHappeningResultType
		{
			None = 0,
			FidelityChange = 1,
			AddPolitic = 2,
			RemovePolitic = 3,
			AddTerritory = 4,
            GameOver = 5,
            WinBattleInWar = 6,
            LoseBattleInWar = 7
        }

        public GameHappeningResultType Tipo = GameHappeningResultType.None;

        [TooltipAttribute("Incremento (en porcentaje) del número de fieles")]
        public ReinoYPorcentaje IncrementoFieles;

        /// <summary>
        /// This selects only a tree; AddPolicyCommand and RemovePolicyCommand pick the policy
        /// inside it at random.
        /// </summary>
        public Policies.EnmPolicyTree Politica;
        public SimulationModel.TerritoryNames Territorio;
	}
}

/*
 * Turns the results of a happening into commands that change the simulation. GetCommand maps each
 * GameHappeningResult to a concrete command and wraps several of them in a CompositeCommand;
 * callers then run Execute against a SimulationModel. Policy commands pick their target policy
 * when they are built, from the simulation registered in GameMgr. The other commands hold only
 * territories, values or end causes and act on the model passed to Execute.
 */
namespace Midabex.Model
{
	using Happenings;
	using Util;
	using System.Collections;
	using System.Collections.Generic;
	using UI;

	public abstract class SimulationCommand
	{
		public static SimulationCommand GetCommand (GameHappeningResult action, RetoExecution reto)
		{
			switch (action.Tipo)
			{
				case GameHappeningResult.GameHappeningResultType.AddTerritory:
					return new AddTerritoryCommand (action.Territorio);
				case GameHappeningResult.GameHappeningResultType.FidelityChange:
					// A result aimed at Global is applied to the territory the reto was launched
					// in.
					return new FidelityChangeCommand (action.IncrementoFieles.Reino == SimulationModel.TerritoryNames.Global ? reto.LaunchedIn : action.IncrementoFieles.Reino,
					                                  action.IncrementoFieles.PorcentajeFieles);
				case GameHappeningResult.GameHappeningResultType.AddPolitic:
					return new AddPolicyCommand (action.Politica);
				case GameHappeningResult.GameHappeningResultType.RemovePolitic:
					return new RemovePolicyCommand (action.Politica);
				case GameHappeningResult.GameHappeningResultType.GameOver:
					return new GameOverCommand (SimulationEndEventArgs.EndCause.FailReto, SmartLocalization.LanguageManager.Instance.GetObjetivoFinalizado(reto));
				case GameHappeningResult.GameHappeningResultType.WinBattleInWar:
					return new EndBattleInWarCommand (action.Territorio, true);
				case GameHappeningResult.GameHappeningResultType.LoseBattleInWar:
					return new EndBattleInWarCommand (action.Territorio, false);
				// Unhandled types, None among them, produce no command.
				default:
					return null;
			}
		}

		public static SimulationCommand GetCommand (List<GameHappeningResult> actionList, RetoExecution reto)
		{
			// An empty list gives null, and a single result gives its command unwrapped. Only two
			// or more results build a CompositeCommand, which runs them in list order.
			if (actionList.Count == 0)
			{
				return null;
			}
			if (actionList.Count == 1)
			{
				return GetCommand (actionList [0], reto);
			}
			CompositeCommand command = new CompositeCommand();
			foreach (GameHappeningResult action in actionList)
			{
				command.AddCommand(GetCommand(action, reto));
			}
			return command;
		}

		public abstract void Execute (SimulationModel simulationModel);
	}

	public class CompositeCommand : SimulationCommand, IEnumerable<SimulationCommand>
	{
		private List<SimulationCommand> _commandList;

		public CompositeCommand ()
		{
			_commandList = new List<SimulationCommand>();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		public void AddCommand (SimulationCommand command)
		{
			_commandList.Add (command);
		}

		public override void Execute(SimulationModel simulationModel)
		{
			foreach (SimulationCommand command in _commandList)
			{
				command.Execute(simulationModel);
			}
		}
		
		public IEnumerator<SimulationCommand> GetEnumerator()
		{
			return _commandList.GetEnumerator();
		}

		/// <summary>
		/// Alongside AddCommand, this Add method together with IEnumerable lets the class be filled
		/// with collection initializer syntax.
		/// </summary>
		public void Add (SimulationCommand command)
		{
			_commandList.Add(command);
		}
	}

	public class EndBattleInWarCommand : SimulationCommand
	{
		private readonly SimulationModel.TerritoryNames _territorio;
		private readonly bool _won;

		public EndBattleInWarCommand (SimulationModel.TerritoryNames territorio, bool won)
		{
			_territorio = territorio;
			_won = won;
		}

		public override void Execute (SimulationModel simulationModel)
		{
			simulationModel.BattleFinished (_territorio, _won);
		}
	}

	public class FidelityChangeCommand : SimulationCommand
	{
		private readonly SimulationModel.TerritoryNames _territory;
		private readonly float _fidelityChange;

		public FidelityChangeCommand (SimulationModel.TerritoryNames territory, float fidelityChange)
		{
			_territory = territory;
			_fidelityChange = fidelityChange;
		}
		
		public override void Execute(SimulationModel simulationModel)
		{
			Territory territory = simulationModel.Territories [(int) _territory];
			// The change is scaled by the population, so 0.1 on a population of 5000 passes 500.
			territory.IncrementFieles (_fidelityChange * territory.Poblacion);
		}
	}

	public abstract class PolicyCommand :  SimulationCommand
	{
		protected Policies.EnmPolicyTree _policyTree;
		protected Policy _policy;

		protected PolicyCommand (Policies.EnmPolicyTree policyTree, Policy policy)
		{
			_policyTree = policyTree;
			_policy = policy;
		}

		public Policy GetPolicy ()
		{
			return _policy;
		}
	}

	public class AddPolicyCommand : PolicyCommand
	{
		public AddPolicyCommand(Policies.EnmPolicyTree policyTree)
			:base(policyTree, GetPolicy (policyTree))
		{}

		/// <summary>
		/// Picks uniformly among the tree's available unbought policies when the command is
		/// constructed, so the choice reflects the tree at that moment. Returns null when none is
		/// available.
		/// </summary>
		private static Policy GetPolicy (Policies.EnmPolicyTree policyTree)
		{
			SimulationModel model = GameMgr.Instance.GameModel.Simulation;
			Policy root = model.Policies.Roots[(int) policyTree];
			List<Policy> activableLeaves = root.GetActivableLeaves();
			if (activableLeaves.Count <= 0) return null;
			var indexPolicy = UnityEngine.Random.Range(0, activableLeaves.Count);
			return activableLeaves[indexPolicy];
		}
		
		public override void Execute (SimulationModel simulationModel)
		{
			// A null pick does nothing, and Approve does nothing if the policy was bought in the
			// meantime.
			if (_policy != null)
			{
				_policy.Approve ();
			}
		}
	}

	public class RemovePolicyCommand : PolicyCommand
	{
		public RemovePolicyCommand(Policies.EnmPolicyTree policyTree)
			:base(policyTree, GetPolicy (policyTree))
		{}
		
		/// <summary>
		/// Picks uniformly among bought policies with no bought child, the ones GetState reports as
		/// Derogable, with the root excepted.
		/// </summary>
		private static Policy GetPolicy (Policies.EnmPolicyTree policyTree)
		{
			SimulationModel model = GameMgr.Instance.GameModel.Simulation;
			Policy root = model.Policies.Roots[(int) policyTree];
			List<Policy> activeLeaves = root.GetActiveLeaves();
			if (activeLeaves.Count <= 0) return null;
			var indexPolicy = UnityEngine.Random.Range(0, activeLeaves.Count);
			return activeLeaves[indexPolicy];
		}

		public override void Execute (SimulationModel simulationModel)
		{
			if (_policy != null)
			{
				_policy.Revoke ();
			}
		}
	}

	public class AddTerritoryCommand : SimulationCommand
	{
		private readonly SimulationModel.TerritoryNames _territory;

		public AddTerritoryCommand (SimulationModel.TerritoryNames territory)
		{
			_territory = territory;
		}

		public override void Execute (SimulationModel simulationModel)
		{
			Territory territory = simulationModel.Territories [(int)_territory];
			// Marking the territory as DeCarlos is what the HasTerritories precondition later
			// checks.
			territory.DeCarlos = true;
		}
	}

	public class GameOverCommand : SimulationCommand
	{
		private readonly SimulationEndEventArgs.EndCause _endCause;
		private readonly string _condition;

		public GameOverCommand(SimulationEndEventArgs.EndCause endCause, string condition)
		{
			_endCause = endCause;
			_condition = condition;
		}
		
		
		public override void Execute(SimulationModel simulationModel)
		{
			simulationModel.EndSimulation(_endCause, _condition);
		}
	}
}

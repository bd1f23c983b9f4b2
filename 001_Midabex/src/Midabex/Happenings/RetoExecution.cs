/*
 * Models a timed challenge in progress. The base class tracks remaining time, the deadline date, a
 * finish state and the command produced on finishing, and derived classes add their own goal
 * checks. The constructor computes duration and deadline from TimeManagement. For Global
 * descriptions it also picks a random DeCarlos territory within the fidelity range, then fills the
 * name and text with that territory and a random city. Update counts time down and fails the
 * challenge at zero. Finish records the state, notifies the executor and achievements, builds the
 * command and raises RetoFinishCondition; the fidelity variant succeeds once its target fidelity
 * is reached.
 */
using System;
using System.Collections.Generic;
using Midabex.Model;
using static Midabex.Model.WarManager;
using Midabex.Util;
using UnityEngine;

namespace Midabex.Happenings{
	public abstract class RetoExecution
	{
		public event EventHandler<RetoFinishConditionEventArgs> RetoFinishCondition;

		/// <summary>
		/// A description not launched in Global can always run. A Global one needs at least one
		/// territory passing the same filter the constructor uses to pick one.
		/// </summary>
		public static bool CouldBeExecuted(GameHappeningDescription description, SimulationModel model)
		{
			return description.LaunchedIn != SimulationModel.TerritoryNames.Global ||
			       GetTerritoriosSeleccionables(description.RangoDeFieles.MinFieles, description.RangoDeFieles.MaxFieles, model).Count > 0;
		}
		private static List<SimulationModel.TerritoryNames> GetTerritoriosSeleccionables(float minFieles, float maxFieles, SimulationModel model)
		{
			List<SimulationModel.TerritoryNames> territorios=new List<SimulationModel.TerritoryNames>();
			foreach (Territory territory in model.Territories) {
				// Both bounds are inclusive, and null entries are skipped.
				if (territory != null && territory.DeCarlos && territory.PorcentajeFieles >= minFieles && territory.PorcentajeFieles <= maxFieles) {
					territorios.Add(territory.Name);
				}
			}
			return territorios;
		}

		public enum EnmFinishType{Success,Failure,Running}

		private readonly float _totalTime;
		protected float _secondsRemaining;
		private string _textDescription;
		private string _name;
		protected SimulationModel.TerritoryNames _launchedIn;
		private SimulationCommand _command;

		protected RetoExecution(GameHappeningDescription description, TimeManagement timeManagenent, GameHappeningExecutor executor)
		{
			HappeningName = description.name;
			Description = description;
			Executor = executor;
			// The chained assignment makes total and remaining equal, so GetTimeRemainingPercent
			// starts at 1.
			_totalTime = _secondsRemaining = Description.Duration.GetDurationInSeconds(timeManagenent);
			// The deadline is the current date plus the duration in days, computed separately from
			// the seconds value.
			FinishDate = timeManagenent.GetCurrentDate().AddDays(description.Duration.GetDurationInDays(timeManagenent));
			State = EnmFinishType.Running;

			// Null texts become empty strings before personalisation.
			_textDescription = Description.Description ?? string.Empty;
			_name = Description.HappeningName ?? string.Empty;
			// Must run after Description is assigned, since it reads it.
			EligePartesAleatorias();
		}

		public GameHappeningExecutor Executor         { get; private set; }
		public GameHappeningDescription Description   { get; private set; }
		public DateTime                 FinishDate    { get; private set; }
		public EnmFinishType            State         { get; protected set; }
		public string                   TextDescription{ get { return _textDescription; } }
		public string                   Name          { get { return _name; } }
		public string                   HappeningName { get; private set; }
		public SimulationModel.TerritoryNames LaunchedIn      { get { return _launchedIn; } }

		private void EligePartesAleatorias()
		{
			_launchedIn = Description.LaunchedIn;

			if(_launchedIn == SimulationModel.TerritoryNames.Global){
				List<SimulationModel.TerritoryNames> territorios = GetTerritoriosSeleccionables(Description.RangoDeFieles.MinFieles,
					Description.RangoDeFieles.MaxFieles, GameMgr.Instance.GameModel.Simulation);

				// Random.Range with int arguments excludes the upper bound, so rnd is a valid
				// index when the list is not empty.
				int rnd = UnityEngine.Random.Range(0, territorios.Count);
				_launchedIn = territorios[rnd];
			}
			string city = TerritoryCities.GetRandomCity(_launchedIn);
			_name = RetoHelper.PersonalizaCon(_name, _launchedIn, city);
			_textDescription = RetoHelper.PersonalizaCon(_textDescription, _launchedIn, city);
		}

		public virtual void Update(float time)
		{
			_secondsRemaining -= time;
			// When time runs out the challenge finishes as a failure.
			if (_secondsRemaining <= 0){
				Finish(false);
			}
		}

		/// <summary>
		/// State is set first, so the executor, achievements and event listeners all see the final
		/// state. The command is built before the event, so handlers can fetch it through
		/// GetCommand.
		/// </summary>
		protected void Finish(bool success)
		{
			State = success ? EnmFinishType.Success : EnmFinishType.Failure;
			if(Executor != null){
				Executor.GameHappeningEnded(Description, success);
			}
			if(success){
				AchievementController.Instance.RetoConseguido(Description);
			}
			_command = SimulationCommand.GetCommand(State == EnmFinishType.Success ? Description.SuccessList.list : Description.FailureList.list, this);
			FireRetoFinishCondition(new RetoFinishConditionEventArgs(State));
		}

		public float GetTimeRemainingPercent()
		{
			// For example, 30 of 120 seconds remaining gives 0.25.
			return _secondsRemaining / _totalTime;
		}

		/// <summary>
		/// The base class has no goal progress; subclasses override this.
		/// </summary>
		public virtual float GetObjectivePercent()
		{
			return 0;
		}

		protected void FireRetoFinishCondition(RetoFinishConditionEventArgs args)
		{
			if (RetoFinishCondition != null)RetoFinishCondition(this, args);
		}

		public SimulationCommand GetCommand()
		{
			return _command;
		}

		public class RetoFinishConditionEventArgs : EventArgs
		{
			public readonly EnmFinishType FinishType;

			public RetoFinishConditionEventArgs(EnmFinishType finishType)
			{
				FinishType = finishType;
			}
		}

		/// <summary>
		/// Defaults for executions without payment: not payable and never payable now.
		/// </summary>
		public virtual bool IsPayable()
		{
			return false;
		}

		public virtual bool CanPayNow()
		{
			return false;
		}
	}

	public class RetoFidelizacionExecution : RetoExecution
	{
		private readonly Territory _territory; 
		private readonly float _fidelityObjetivo;

		private float _fidelityPercent;

		public RetoFidelizacionExecution(GameHappeningDescription description, TimeManagement timeManagement,
			GameHappeningExecutor executor)
			: base(description, timeManagement, executor)
		{
			SimulationModel simulationModel = GameMgr.Instance.GameModel.Simulation;
			SimulationModel.TerritoryNames fielesReino = description.Objetivo.FielesAConseguir.Reino;
			// The goal's realm picks the territory, except Global, which falls back to the
			// territory chosen at construction. The enum's numeric value is used as the index into
			// Territories.
			_territory = simulationModel.Territories[(int) (fielesReino == SimulationModel.TerritoryNames.Global ? _launchedIn : fielesReino)];
			_fidelityPercent = GetFidelity();
			_fidelityObjetivo = description.Objetivo.FielesAConseguir.PorcentajeFieles;
		}

		public override void Update(float time)
		{
			base.Update(time);
			_fidelityPercent = GetFidelity();

			// Success is checked only while running, so a challenge the base Update just failed on
			// this tick is not then marked successful.
			if (State == EnmFinishType.Running && _fidelityPercent >= _fidelityObjetivo) {
				Finish(true);
			}
		}

		private float GetFidelity()
		{
			// With no territory, falls back to the simulation's GetPorcentajeFielesDeCarlos.
			return _territory == null ? GameMgr.Instance.GameModel.Simulation.GetPorcentajeFielesDeCarlos() : _territory.PorcentajeFieles;
		}

		public override float GetObjectivePercent()
		{
			// For example, fidelity 30 against a target of 60 gives 0.5, which the info panel
			// shows on its slider.
			return _fidelityPercent / _fidelityObjetivo;
		}
	}
}

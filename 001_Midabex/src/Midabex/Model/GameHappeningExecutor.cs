/*
 * Builds the happening executor chosen in configuration and defines the base contract executors
 * follow. GameHappeningExecutorConfigurator passes its timing, capacity and probability settings
 * to a strict or a random subclass. Subclasses receive date updates and happening endings, react
 * to war start and end, and use FireHappeningHappenedEvent to raise HappeningHappened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Midabex.Happenings;

namespace Midabex.Model
{
	[Serializable]
	public class GameHappeningExecutorConfigurator
	{
		[Tooltip("Tipo de ejecutor")]
		public ExecutorType Tipo;

		public float MinimumTimeBetweenEvents;
		public float MaximumTimeBetweenEvents;
		public int MaxActiveEvents;
		public float ProbabilityOfHappening;

		/// <summary>
		/// The strict executor receives only MaxActiveEvents, while the random one also gets the
		/// time bounds and the probability. An unrecognized type yields null.
		/// </summary>
		public GameHappeningExecutor CreateExecutor(GameHappeningList sucesos, DateTime initialDate)
		{
			switch (Tipo)
			{
			case ExecutorType.StrictExecutor:
					Debug.LogFormat ("Creado strict executor con {0} eventos máximos", MaxActiveEvents);
				return new StrictGameHappeningExecutor(sucesos,initialDate,MaxActiveEvents);
			case ExecutorType.RandomExecutor:
				return new RandomGameHappeningExecutor(sucesos,initialDate,MinimumTimeBetweenEvents,MaximumTimeBetweenEvents,MaxActiveEvents,ProbabilityOfHappening);
			default:
				return null;
			}
		}
	}

	public abstract class GameHappeningExecutor
	{
		protected GameHappeningGraphTracker tracker;

		public abstract void Update(DateTime date, SimulationModel simulationModel);
		public abstract void GameHappeningEnded(GameHappeningDescription suceso, bool success);
		public abstract void AddGameHappenings(GameHappeningList sucesos);

		public event EventHandler<HappeningEventArgs> HappeningHappened;

		protected void FireHappeningHappenedEvent(HappeningEventArgs args)
		{
			if (HappeningHappened != null)
				HappeningHappened(this,args);
		}

		public class HappeningEventArgs : EventArgs
		{
			public GameHappeningDescription Happening;

			public HappeningEventArgs(GameHappeningDescription happening)
			{
				Happening = happening;
			}
		}

		public abstract void OnWarStarted(object sender, WarEventArgs e);
		
		public abstract void OnWarEnded(object sender, WarEventArgs e);

		/// <summary>
		/// Relies on a subclass having created tracker.
		/// </summary>
		public IEnumerable<GameHappeningDescription> GetAllHappenings()
		{
			return tracker.GetAllHappenings();
		}
	}
}

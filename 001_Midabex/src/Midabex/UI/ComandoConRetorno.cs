using Midabex.Util;
using SmartLocalization;

namespace Midabex.UI
{
	using Configuration;
	using UnityEngine;
	using Model;

	public abstract class ComandoConRetorno : ICommand
	{
		protected bool _isReady;
		public bool IsReady()
		{
			return _isReady;
		}

		protected int _timeToBeReady;

		protected abstract int SeedTime { get; }
		public int TimeToBeReady()
		{
			return _timeToBeReady;
		}
		
		/// <summary>
		/// Este método se invoca cuando la simulación evalúa un decreto. Será utilizado para ver si otro decreto está en el tiempo de espera
		/// y, en función de SeedTime, para dar más o menos tiempo.
		/// </summary>
		/// <param name="commandList">La lista de comandos en el momento de la evaluación</param>
		public void PrepareCommand(ICommandList commandList)
		{
			int numberOfSameCommands = 0;
			foreach (ICommand command in commandList.ListaComandos)
			{
				if (command.GetType() == this.GetType())
				{
					numberOfSameCommands++;
				}
			}

			if (numberOfSameCommands != 0)
			{
				_timeToBeReady += SeedTime*numberOfSameCommands;
			}
		}
		public LocalizedString Description { get; set; }
	
		public abstract void Execute (SimulationModel simulationModel);

		public Sprite NormalSprite { get; set; }

		public Sprite DisabledSprite { get; set; }
	}
}

/*
 * Holds the effect settings for a religion choice: the target territory, the chosen religion and
 * the data for an opposing decree. The setters convert between the interface's types and the
 * concrete ones. On each read, Command looks up the decree whose localized name equals
 * PcOposicionName and returns its command.
 */
using Midabex.Util;

namespace Midabex.UI
{
	using Configuration;
	using Model;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class EfectoReligion : IEffect
	{
		private Territory _selectedTerritory;
		public ITerritory Territory
		{
			set
			{
				_selectedTerritory = value as Territory;
				if (_selectedTerritory == null && value != null)
				{
					throw new Exception ("Type of territory not recognized: " + value.GetType ());
				}
			}
			get { return _selectedTerritory; }
		}

		private SimulationModel.EnmReligion _selectedReligion;
		public EndEffectEventArgs.EnumEffectType EffectType
		{
			set
			{
				// The integer must name an EnmReligion member. EnumEffectType copies those
				// integers, so EnumEffectType.Islam passes and the getter casts it back unchanged.
				if(!Enum.IsDefined(typeof(SimulationModel.EnmReligion), (int)value))
					throw new InvalidOperationException("_efectoActualSeleccionado is not defined in SimulationModelMockup.EnmReligion");
				_selectedReligion = (SimulationModel.EnmReligion) value;
			}
			get {return (EndEffectEventArgs.EnumEffectType) _selectedReligion; }
		}

		public List<PolicyBonification> PcBonificationList;
		public string PcOposicionName;
		public float OppositionChance;
		public int OppositionFidelity;
		public LocalizedString OppositionDialog;
		public ICommand Command
		{
			get
			{
				return GameMgr.Instance.GameConfiguration.Decretos.Find (configuration => configuration.LocalizedName()==PcOposicionName)
					.GetCommand();
			}
		}
	}
}

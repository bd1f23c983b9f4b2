/*
 * Holds the effect settings for an estates choice: a territory, an EnmEstamentos value exposed as
 * EnumEffectType, bonuses and opposition data, in the same shape as the economy and religion
 * effects. On every read, Command searches the configured decrees for the one whose localized name
 * equals PcOposicionName.
 */
using Midabex.Util;

namespace Midabex.UI
{
    using Configuration;
    using Model;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class EfectosEstamentos : IEffect
    {
        private Territory _territorioSeleccionado;
        public ITerritory Territory
        {
            set
            {
                // The cast yields null for other ITerritory types, which then throw, while a null
                // value simply clears the territory.
                _territorioSeleccionado = value as Territory;
                if (_territorioSeleccionado == null && value != null)
                {
                    throw new Exception("Type of territory not recognized: " + value.GetType());
                }
            }
            get { return _territorioSeleccionado; }
        }

        private SimulationModel.EnmEstamentos _efectoActualSeleccionado;
        public EndEffectEventArgs.EnumEffectType EffectType
        {
            set
            {
                // Accepts only integers that are EnmEstamentos members, such as
                // EnumEffectType.Clero, whose value is copied from EnmEstamentos.Clero.
                if (!Enum.IsDefined(typeof(SimulationModel.EnmEstamentos), (int)value))
                    throw new InvalidOperationException("_efectoActualSeleccionado is not defined in SimulationModelMockup.EnmEstamentos");
                _efectoActualSeleccionado = (SimulationModel.EnmEstamentos) value;
            }
            get { return (EndEffectEventArgs.EnumEffectType) _efectoActualSeleccionado; }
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
                return GameMgr.Instance.GameConfiguration.Decretos.Find(configuration => configuration.LocalizedName()==PcOposicionName)
                    .GetCommand();
            }
        }
    }
}

/*
 * Holds the effect settings for an economy choice, shaped like the religion and estates effects: a
 * territory, an EnmEconomia value exposed as EnumEffectType, bonuses and opposition data. Command
 * is computed on each read by finding the configured decree whose localized name equals
 * EcOposicionName.
 */
using System;
using System.Collections.Generic;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;

namespace Midabex.UI
{
    public class EfectosEconomia : IEffect
    {
        private Territory _territorioSeleccionado;

        public ITerritory Territory
        {
            set
            {
                // Only the concrete Territory type is accepted: null clears the selection, and any
                // other ITerritory throws.
                _territorioSeleccionado = value as Territory;
                if (_territorioSeleccionado == null && value != null)
                {
                    throw new Exception("Type of territory not recognized: " + value.GetType());
                }
            }
            get { return _territorioSeleccionado; }
        }

        private SimulationModel.EnmEconomia _efectoActualSeleccionado;

        public EndEffectEventArgs.EnumEffectType EffectType
        {
            set
            {
                // The check uses the integer value, so any EnumEffectType member copied from
                // EnmEconomia, such as Maritimo, passes, and the getter returns the same member.
                if (!Enum.IsDefined(typeof(SimulationModel.EnmEconomia), (int) value))
                    throw new InvalidOperationException(
                        "_efectoActualSeleccionado is not defined in SimulationModelMockup.EnmEconomia");
                _efectoActualSeleccionado = (SimulationModel.EnmEconomia) value;
            }
            get { return (EndEffectEventArgs.EnumEffectType) _efectoActualSeleccionado; }
        }

        public List<PolicyBonification> EcBonificationList;

        public string EcOposicionName;

        public float OppositionChance;

        public int OppositionFidelity;

        public LocalizedString OppositionDialog;

        public ICommand Command
        {
            get
            {
                return
                    GameMgr.Instance.GameConfiguration.Decretos.Find(configuration => configuration.LocalizedName() == EcOposicionName)
                        .GetCommand();
            }
        }
    }
}

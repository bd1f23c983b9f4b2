/*
 * Challenge paid with power points. A single payment may cover the whole remaining amount, and any
 * positive balance allows paying.
 */
using System;
using Midabex.Configuration;
using Midabex.Model;
using UnityEngine;

namespace Midabex.Happenings
{
    public class RetoPuntosPoderExecution : RetoPagable
    {
        private readonly SimulationModel _simulation;

        public RetoPuntosPoderExecution(GameHappeningDescription description, TimeManagement timeManagement,
            GameHappeningExecutor executor)
            : base(description, timeManagement, executor)
        {
            _simulation = GameMgr.Instance.GameModel.Simulation;

            // Global challenges add a population term. For example, a population of 2,000,000 with
            // mantissa 1.5 and exponent -5 adds 2e6 × 1.5 × 10^-5 = 30 points, truncated to int.
            if (description.LaunchedIn == SimulationModel.TerritoryNames.Global)
            {
                _target +=
                    (int)
                        (_simulation.GetTerritoryInfo(LaunchedIn).Poblacion*
                         description.Objetivo.MantisaCorrectorPorPoblacion*
                         Math.Pow(10, description.Objetivo.ExpCorrectorPorPoblacion));
            }
        }

        public override int MaxToPay()
        {
            return _target - _paid;
        }

        public override bool CanPayNow()
        {
            return _simulation.PuntosDePoderDisponibles > 0f;
        }
    }
}

using System;
using Midabex.Configuration;
using Midabex.Model;
using UnityEngine;

namespace Midabex.Happenings
{
    /// <summary>
    /// Se va llenando una hucha. Solo puedes llenarla mientras tengas PP.
    /// Cuando se te acaban los plazos que tienes otorgados para llenarla, si el dinero no llega a una cierta cantidad
    /// comienza una tirada de dado en la que a una mayor cantidad tienes más probabilidades de ganar.
    /// </summary>
    public class RetoLlenarHuchaExecution : RetoPagable
    {
        public const int STEP = 1;
        private readonly SimulationModel _simulation;

        public RetoLlenarHuchaExecution(GameHappeningDescription description, TimeManagement timeManagenent,
            GameHappeningExecutor executor)
            : base(description, timeManagenent, executor)
        {
            _simulation = GameMgr.Instance.GameModel.Simulation;
        }

        public override void Pay(int puntos)
        {
            _paid++;
        }

        public override void Update(float time)
        {
            _secondsRemaining -= time;
            if (_secondsRemaining <= 0f)
            {
                Finish(CalculateFinalResult());
            }
        }

        /// <summary>
        ///     Calcula el resultado final (victoria o derrota del reto) basándonos en una tirada de PRNG.
        /// </summary>
        private bool CalculateFinalResult()
        {
            float percentage = (float) _paid / (float) _target;
            float roll = UnityEngine.Random.value;
            GameMgr.Info(String.Format("Pagado / Target = {0} / {1} = {2} > {3} = Dado", _paid, _target, percentage, roll));
            return roll <= percentage;
        }

        public override int MaxToPay()
        {
            return Math.Min(_target - _paid, STEP);
        }

        public override bool CanPayNow()
        {
            return _simulation.PuntosDePoderDisponibles >= MaxToPay() && Paid < Target;
        }
    }
}

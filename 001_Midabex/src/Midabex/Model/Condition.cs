/*
 * Mission conditions: each subclass answers Check() against the current game state and renders a
 * localized description, with the flag picking the success or failure text key. Several read the
 * running simulation through GameMgr.Instance when checked, so they need a live game;
 * TimeCondition uses the TimeManagement it was given. CollapseCondition keeps state: its first
 * Check subscribes to the simulation's power-point change event, and after that it reports true
 * once any reported value has reached the minimum.
 */
using System;
using Midabex.Util;
using Midabex.Happenings;
using System.Linq;
using SmartLocalization;

namespace Midabex.Model
{
    public abstract class Condition
    {
        public abstract bool Check();
        /// <summary>
        /// This is an overload, not an override: a plain ToString() call with no argument resolves
        /// to object.ToString, so pass the flag to get the localized text.
        /// </summary>
        public abstract string ToString(bool successCondition = true);
    }

    public class FidelityCondition : Condition
    {
        /// <summary>
        /// True passes when the percentage is at or above the threshold, false when at or below;
        /// both ends are inclusive.
        /// </summary>
        private readonly bool _greaterThan;
        private readonly Territory _territory;
        private readonly float _fidelity;

        public float Fidelity { get { return _fidelity; } }
        public Territory Territory { get { return _territory; } }

        /// <summary>
        ///   <para>Comprueba si la fidelidad de un territorio o el imperio supera (o es menor) que un valor dado (null para el imperio)</para>
        /// </summary>
        public FidelityCondition(Territory territory, bool greaterThan, float fidelity)
        {
            _greaterThan = greaterThan;
            _territory = territory;
            _fidelity = fidelity;
        }

        public override bool Check()
        {
            float percent;
            if(this.Territory==null)
            {
                // A null territory means the whole empire, measured by the simulation's overall
                // percentage.
                percent = GameMgr.Instance.GameModel.Simulation.GetPorcentajeFielesDeCarlos();
            }else
            {
                percent = this.Territory.PorcentajeFieles;
            }
            // Example: a threshold of 50 and a percentage of exactly 50 passes in both directions.
            return _greaterThan ? percent>=this.Fidelity : percent<=this.Fidelity;
        }

        public override string ToString(bool successCondition = true)
        {
            LanguageManager manager = LanguageManager.Instance;
            string territoryName = this.Territory == null ? manager.GetTextValue("Enum.CondicionesMision.Fidelidad.Imperio") : manager.GetTerritoryName(this.Territory);
            // The localized format receives the territory or empire name as {0}.
            return string.Format(manager.GetTextValue("Enum.CondicionesMision.Fidelidad." + (successCondition ? "SuccessCondition" : "FailureCondition")), territoryName);
        }
    }

    public class TimeCondition : Condition
    {
        private readonly TimeManagement _timeManagement;
        private readonly DateTime _date;

        /// <summary>
        ///   <para>Comprueba si la fecha de TimeManagement ha alcanzado la fecha dada.</para>
        /// </summary>
        public TimeCondition(TimeManagement timeManagement, DateTime date)
        {
            _timeManagement = timeManagement;
            _date = date;
        }

        public override bool Check()
        {
            // Inclusive: the condition is already met on the target date itself.
            return _timeManagement.GetCurrentDate() >= _date;
        }

        public override string ToString(bool successCondition = true)
        {
            // Shows the current date from TimeManagement with a fixed label, whichever flag is
            // passed.
            return LanguageManager.Instance.GetTextValue("Enum.CondicionesMision.Tiempo.Superado") + ": " + _timeManagement.GetCurrentDate().ToShortDateString();
        }
    }

    public class ChallengeCondition : Condition
    {
        private readonly GameHappeningDescription.EnmHappeningPolicy _tipo;
        private readonly int _numero;

        public ChallengeCondition(GameHappeningDescription.EnmHappeningPolicy tipo, int numero)
        {
            _tipo = tipo;
            _numero = numero;
        }

        public override bool Check()
        {
            // The enum value is used as an index into ChallengeInfos, so the enum order must match
            // that array. A target of 0 passes at once.
            return GameMgr.Instance.GameModel.Simulation.RoundInfo.ChallengeInfos[(int)this._tipo].Success >= this._numero;
        }

        public override string ToString(bool successCondition = true)
        {
            LanguageManager manager = LanguageManager.Instance;
            // The format gets the localized challenge type name as {0} and the required count as
            // {1}.
            return string.Format(manager.GetTextValue("Enum.CondicionesMision.Retos." + (successCondition ? "SuccessCondition" : "FailureCondition")), manager.GetTextValue("Enum.HappeningPolicy." + _tipo.ToString()), _numero);
        }
    }

    public class ConquerCondition : Condition
    {
        private readonly Territory _territory;

        /// <summary>
        /// Comprueba si un territorio es de Carlos
        /// </summary>
        public ConquerCondition(Territory territory)
        {
            _territory = territory;
        }

        public override bool Check()
        {
            if(_territory!=null)
            {
                // With a territory only that one is checked; null means every territory must
                // belong to Carlos.
                return _territory.DeCarlos;
            }
            else
            {
                // All on an empty territory collection returns true.
                return GameMgr.Instance.GameModel.Simulation.Territories.All((territory) => { return territory.DeCarlos; });
            }
        }

        public override string ToString(bool successCondition = true)
        {
            LanguageManager manager = LanguageManager.Instance;
            return string.Format(manager.GetTextValue("Enum.CondicionesMision.Conquista." + (successCondition ? "SuccessCondition" : "FailureCondition")), manager.GetTerritoryName(_territory));
        }
    }

    /// <summary>
    /// Condición de colapso: se cumple cuando los puntos de poder totales del periodo caen hasta el mínimo indicado.
    /// </summary>
    public class CollapseCondition : Condition
    {
        private delegate bool BoolMethod();

        /// <summary>
        /// Latched: the handler sets it to true and nothing resets it.
        /// </summary>
        private bool _collapsed;
        private readonly float _minPowerPoints;
        /// <summary>
        /// En la primera comprobación se registra el evento y se devuelve false; a partir de ahí _checkAction apunta a DoCheck.
        /// </summary>
        private BoolMethod _checkAction;

        /// <summary>
        ///   <para>Si el imperio no llega con los puntos de poder mínimos, suspendido</para>
        /// </summary>
        public CollapseCondition(float minPowerPoints)
        {
            _minPowerPoints = minPowerPoints;
            _collapsed = false;
            _checkAction = RegisterEvent;
        }

        public override bool Check()
        {
            return _checkAction();
        }

        private bool RegisterEvent()
        {
            // Subscribing here rather than in the constructor means that building the condition
            // needs no GameMgr, but changes raised before the first Check are never seen.
            GameMgr.Instance.GameModel.Simulation.TotalPowerPointsInPeriodChanged += SimulationOnTotalPowerPointsInPeriodChanged;
            _checkAction = DoCheck;
            return false;
        }

        private bool DoCheck()
        {
            return _collapsed;
        }

        private void SimulationOnTotalPowerPointsInPeriodChanged(float newValue)
        {
            // Inclusive: with a minimum of 100, a reported total of exactly 100 counts as a
            // collapse.
            if (newValue <= _minPowerPoints)
                _collapsed = true;
        }

        public override string ToString(bool successCondition = true)
        {
            return LanguageManager.Instance.GetTextValue("Enum.CondicionesMision.Colapso." + (successCondition ? "SuccessCondition" : "FailureCondition"));
        }
    }

    public class LostEmpireCondition : Condition
    {
        public LostEmpireCondition()
        {
        }

        public override bool Check()
        {
            // Passes when no territory belongs to Carlos; an empty collection also passes.
            return GameMgr.Instance.GameModel.Simulation.Territories.All(territory => !territory.DeCarlos);
        }

        public override string ToString(bool successCondition = true)
        {
            return LanguageManager.Instance.GetTextValue("Enum.CondicionesMision.SinTerritorios." + (successCondition ? "SuccessCondition" : "FailureCondition"));
        }
    }
}

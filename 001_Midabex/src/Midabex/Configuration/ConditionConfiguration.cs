/*
 * Turns designer-set fields for one win or lose condition into a live Condition bound to a given
 * simulation, and lets a serialized list of them be enumerated directly. ConditionType picks which
 * fields count: Fecha or FinDePartida for dates, Territorio, Comparator and Porcentaje for
 * loyalty, Tipo and Cuantos for challenges, Territorio for conquest, PpPerMin for collapse, and
 * none for losing all land.
 */
using Midabex.Happenings;
using Midabex.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Midabex.Configuration
{
    [Serializable]
    public class ConditionConfigurationList : IEnumerable<ConditionConfiguration>
    {
        public List<ConditionConfiguration> List;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        public IEnumerator<ConditionConfiguration> GetEnumerator()
        {
            // Enumerates List itself, so a null List throws here instead of yielding nothing.
            return List.GetEnumerator();
        }
    }

    [Serializable]
    public class ConditionConfiguration
    {
        public enum ConditionTypeEnum { Fecha, Fidelidad, Retos, Conquista, Colapso, SinTierras }
        public enum ComparatorEnum { Greater, Lower }

        public ConditionTypeEnum ConditionType;
        public bool FinDePartida;
        public DateConfiguration Fecha;

        public ComparatorEnum Comparator;
        [Range(0f, 1f), Tooltip("Valor necesario de fidelidad en tanto por 1")]
        public float Porcentaje;
        /// <summary>
        /// Global means no single territory, and GetCondition then passes null to the condition.
        /// </summary>
        public SimulationModel.TerritoryNames Territorio = SimulationModel.TerritoryNames.Global;

        public GameHappeningDescription.EnmHappeningPolicy Tipo;
        public int Cuantos;

        public float PpPerMin;

        public Condition GetCondition(SimulationModel simulation)
        {
            switch (this.ConditionType)
            {
                case ConditionTypeEnum.Fecha:
                    // FinDePartida overrides Fecha: when it is set, the simulation's EndingDate is
                    // used and Fecha is never read.
                    return new TimeCondition(simulation.TimeManagement, this.FinDePartida?
                                                                        simulation.TimeManagement.EndingDate : 
                                                                        this.Fecha.GetDateTime());
                case ConditionTypeEnum.Fidelidad:
                    // The enum value doubles as an index into Territories, so the two orders must
                    // match; for example, a territory whose enum value is 2 reads Territories[2].
                    Territory t = this.Territorio == SimulationModel.TerritoryNames.Global?
                        null : simulation.Territories[(int)this.Territorio];
                    return new FidelityCondition(t, this.Comparator == ComparatorEnum.Greater, this.Porcentaje);
                case ConditionTypeEnum.Retos:
                    return new ChallengeCondition(this.Tipo, this.Cuantos);
                case ConditionTypeEnum.Conquista:
                    Territory tr = this.Territorio == SimulationModel.TerritoryNames.Global ? 
                        null : simulation.Territories[(int)this.Territorio];
                    return new ConquerCondition(tr);
                case ConditionTypeEnum.Colapso:
                    return new CollapseCondition(this.PpPerMin);
                case ConditionTypeEnum.SinTierras:
                    return new LostEmpireCondition();
            }
            // Reached only for values outside the enum, such as an out-of-range integer cast to
            // it.
            return null;
        }
    }
}

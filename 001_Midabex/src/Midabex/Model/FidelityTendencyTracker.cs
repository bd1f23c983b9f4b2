/*
 * Watches successive TotalFieles values of one territory and reports abrupt jumps, sustained
 * growth or decline, and an average rate of change. The owner calls OnNewIncrement once per update
 * with the totals before and after and the elapsed time. That call compares the start value with
 * the end value of the previous call to detect sudden changes. It then updates the direction and
 * running length of the current trend through the TendencyDirection and TendencyTime setters,
 * which raise the events, and records the step in a twenty-slot ring buffer whose running sums
 * VelocidadMediaIncrementoFieles reads.
 */
using System;
using UnityEngine;
using Midabex.Util;
using static Midabex.Model.SimulationModel;

namespace Midabex.Model
{
    public class FidelityTendencyTracker
    {
        #region CONST

        /// <summary>
        /// Size of the ring buffer, so the average rate covers at most the latest twenty calls.
        /// </summary>
        private const int TAM_HISTORICO = 20;

        /// <summary>
        /// A trend is reported only once its accumulated time goes strictly above this, measured in
        /// whatever unit the caller passes as msecs.
        /// </summary>
        public const float TENDENCY_TIME_LIMIT = 8f;

        /// <summary>
        /// Measured in percentage points of Poblacion; a gap of 4 or more in either direction
        /// counts as sudden.
        /// </summary>
        private const int UmbralPorcentajeCambioSubito = 4;

        #endregion
        #region EVENTS
        public event EventHandler<SuddenFidelityChangeArgs> SuddenFidelityChange;
        public event EventHandler<TendencyTimePassedEventArgs> NegativeTendency;
        public event EventHandler<TendencyTimePassedEventArgs> PositiveTendency;

        public event EventHandler<PropertyChangedEventArgs<int>> TendencyDirectionChanged;
        #endregion
        #region ATTRIBUTES

        /// <summary>
        /// Parallel ring buffers: slot i holds the increment and the elapsed time of the same call.
        /// </summary>
        private double[] historicoIncrementos = new double[TAM_HISTORICO];

        private double[] duracionTick = new double[TAM_HISTORICO]; 

        /// <summary>
        /// Running totals that always equal the sums of the two arrays, kept up by subtracting each
        /// slot before it is overwritten.
        /// </summary>
        private double sumaHistoricos;

        private double duracionHistorico; 

        /// <summary>
        /// Slot to overwrite next; after twenty calls this is the oldest entry.
        /// </summary>
        private int nextEntryHistorico;

        // NaN hasta el primer incremento: sin valor previo, ningún cambio supera el umbral de cambio súbito.
        private double ultimoHistorico = double.NaN;

        /// <summary>
        /// Supplies Poblacion for the percentages and Name for the sudden-change event.
        /// </summary>
        private Territory territory;

        #endregion
        #region CONSTRUCTOR

        public FidelityTendencyTracker(Territory territory)
        {
            this.territory = territory;
        }

        #endregion
        #region EVENTS CALLERS

        protected void FireSuddenChangeEvent(double porcentaje)
        {
            if (SuddenFidelityChange != null)
            {
                SuddenFidelityChange(this, new SuddenFidelityChangeArgs(territory.Name, porcentaje));
            }
        }

        protected virtual void FireNegativeTendency(TendencyTimePassedEventArgs args)
        {
            EventHandler<TendencyTimePassedEventArgs> handler = NegativeTendency;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected virtual void FirePositiveTendency(TendencyTimePassedEventArgs e)
        {
            EventHandler<TendencyTimePassedEventArgs> handler = PositiveTendency;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void FireTendencyDirectionChanged(PropertyChangedEventArgs<int> args)
        {
            EventHandler<PropertyChangedEventArgs<int>> handler = TendencyDirectionChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion 
        #region METHODS

        /// <summary>
        /// Método que se llama al actualizar los fieles totales del territorio.
        /// </summary>
        /// <param name="oldValue">Fieles totales antes del incremento</param>
        /// <param name="newValue">Fieles totales tras el incremento</param>
        /// <param name="msecs">Milisegundos transcurridos entre el incremento</param>
        public void OnNewIncrement(float oldValue, float newValue, float msecs)
        {
            //cálculo para cambios bruscos
            double cambioPasado = oldValue - ultimoHistorico;

            // Measures only what changed between calls, because the last call stored its newValue.
            // Example: Poblacion 1000, last newValue 500, oldValue now 550 gives 5, which fires.
            double porcentajeCambio = 100 * cambioPasado / territory.Poblacion;

            if (Mathf.Abs((float)porcentajeCambio) >= UmbralPorcentajeCambioSubito)
            {
                FireSuddenChangeEvent(porcentajeCambio);
            }

            // Stored after the check, so the next call compares its start value with this end
            // value.
            ultimoHistorico = newValue;

            //cálculos para tendencias
            float increment = (newValue - oldValue);//incremento
            // A positive or negative step extends or restarts a trend; a step of exactly zero ends
            // it.
            if (increment > 0)
            {
                UpdatePositiveTendencyTime(msecs);
            }
            else if (increment < 0)
            {
                UpdateNegativeTendencyTime(msecs);
            }
            else
            {
                ResetTendency();
            }

            // Removing the overwritten slot before writing keeps both sums equal to the array
            // totals. In the first twenty calls the slots are still zero, so nothing is removed.
            sumaHistoricos -= historicoIncrementos[nextEntryHistorico];
            duracionHistorico -= duracionTick[nextEntryHistorico];

            sumaHistoricos += (historicoIncrementos[nextEntryHistorico] = increment);
            duracionHistorico += (duracionTick[nextEntryHistorico] = msecs);
            
            // Wraps from 19 back to 0.
            nextEntryHistorico++;
            nextEntryHistorico %= TAM_HISTORICO;
        }

        private void ResetTendency()
        {
            // Direction is cleared first. Setting the time to 0 never exceeds the limit, so no
            // trend event fires.
            TendencyDirection = 0;
            TendencyTime = 0;
        }

        private void UpdateNegativeTendencyTime(float msecs) //msecs
        {
            if (TendencyDirection >= 0)
            {
                // Direction is set before the time so that the TendencyTime setter sees the new
                // sign when it chooses which event to raise. A reversal restarts the count at this
                // call's msecs.
                TendencyDirection = -1;
                TendencyTime = msecs;
            }
            else
            {
                // Same sign as before: times add up, e.g. 3 + 3 + 3 reaches 9 and crosses the
                // limit of 8.
                TendencyTime += msecs;
            }
        }

        private void UpdatePositiveTendencyTime(float msecs)//msecs
        {
            if (TendencyDirection <= 0)
            {
                TendencyDirection = 1;
                TendencyTime = msecs;
            }
            else
            {
                TendencyTime += msecs;
            }
        }

        public double VelocidadMediaIncrementoFieles()
        {
            // Gives the increment per unit of population per unit of time over the buffered calls:
            // sum 40, Poblacion 1000, duration 20 gives 0.002. Before any call both sums are zero,
            // and the double division yields NaN.
            return sumaHistoricos / territory.Poblacion / duracionHistorico;
        }

        #endregion
        #region PROPERTIES

        public float TendencyTime
        {
            get { return _tendencyTime; }
            set
            {
                _tendencyTime = value;
                // This is checked on every assignment. Once past the limit, each further update of
                // the same trend raises the event again, while direction 0 raises nothing.
                if (_tendencyTime > TENDENCY_TIME_LIMIT)
                {
                    if (TendencyDirection < 0)
                    {
                        FireNegativeTendency(new TendencyTimePassedEventArgs(_tendencyTime, TendencyDirection));
                    }
                    else if (TendencyDirection > 0)
                    {
                        FirePositiveTendency(new TendencyTimePassedEventArgs(_tendencyTime, TendencyDirection));
                    }
                }
            }
        }

        public int TendencyDirection
        {
            get { return _tendencyDirection; }
            set
            {
                // Assigning the same value raises nothing, so a continuing trend stays silent
                // here.
                if (_tendencyDirection == value)
                {
                    return;
                }

                int oldValue = _tendencyDirection;
                _tendencyDirection = value;

                FireTendencyDirectionChanged(new PropertyChangedEventArgs<int>("TendencyDirection", oldValue, _tendencyDirection));
            }
        }
        #endregion
        private int _tendencyDirection;
        private float _tendencyTime;

        #region CLASS

        public class SuddenFidelityChangeArgs : EventArgs
        {
            /// <summary>
            /// Territory name and the signed percentage-point change that crossed the threshold.
            /// </summary>
            public readonly TerritoryNames name;
            public readonly double porcentajeCambio;

            public SuddenFidelityChangeArgs(TerritoryNames name, double porcentaje)
            {
                this.name = name;
                this.porcentajeCambio = porcentaje;
            }
        }

        public class TendencyTimePassedEventArgs : EventArgs
        {
            /// <summary>
            /// Accumulated trend time at the moment the event fired and its sign, -1 or 1.
            /// </summary>
            public readonly float TendencyTime;
            public readonly int TendencyDirection;

            public TendencyTimePassedEventArgs(float tendencyTime, int tendencyDirection)
            {
                TendencyTime = tendencyTime;
                TendencyDirection = tendencyDirection;
            }
        }

        #endregion
    }
}

/*
 * Holds the state of one territory: population, fieles total, power points, attributes and the
 * pins it queues. On each update, UpdateIncrements derives the fieles and point rates from global
 * attribute values in the SimulationModel. IncrementTotals then applies those rates for the
 * elapsed tick, together with any change queued through IncrementFieles, and hands the before and
 * after totals to its FidelityTendencyTracker. Power points come only from reaching a new fieles
 * maximum. ComprobarChinchetas and ChinchetaTerminada alternate so that at most one pin is queued
 * at a time, with a random wait between pins.
 */
using Midabex.Util;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static Midabex.Model.Policies;
using static Midabex.Model.SimulationModel;

namespace Midabex.Model
{
    [Serializable]
    public class Territory : ITerritory
    {
        #region CONSTANTS

        /// <summary>
        /// These keys are passed to GetGlobalAttributeValue in UpdateIncrements. The four PENDIENTE
        /// keys give the point slope for each quarter of the population.
        /// </summary>
        public const string COEFICIENTE_FIDELIDAD_ATTRIBUTE_NAME = "coeficiente fidelidad";
        public const string COEFICIENTE_GUERRAS = "coeficiente guerras";
        public const string EXPONENTE_FIELES_ATTRIBUTE_NAME = "exponente fieles";
        public const string PENDIENTE_1 = "pendiente 1";
        public const string PENDIENTE_2 = "pendiente 2";
        public const string PENDIENTE_3 = "pendiente 3";
        public const string PENDIENTE_4 = "pendiente 4";
        private const int MIN_ESPERA_CHINCHETA = 6;                 //tiempos expresados en segundos. No es necesario marcarlo por configuraciones porque
        private const int MAX_ESPERA_CHINCHETA = 12;                //será una de las configuraciones de la plaga.

        #endregion
        #region ATTRIBUTES

        /// <summary>
        /// This limits only the Unity inspector slider; assignments in code, such as in
        /// LoadSaveData, are not checked.
        /// </summary>
        [RangeAttribute(1, 3)]
        public int PoderMilitar = 1;
        public TerritoryNames Name;

        public LocalizedString Description;
        public long Poblacion;
        public bool StartActive;
        public EnmReligion Religion;
        public EnmEstamentos Estamentos;
        public EnmEconomia Economia;
        public float ReligionModifier;
        public float EstamentosModifier;
        public float EconomiaModifier;
        public float PuntosDePoderModifier;

        /// <summary>
        /// Written only through the TotalFieles setter, which clamps it to the range 1 to
        /// Poblacion.
        /// </summary>
        private float _totalFieles;
        /// <summary>
        /// Highest total already paid out in power points; UpdateIncrements pays only for the part
        /// above it.
        /// </summary>
        private float _maxTotalFieles;
        /// <summary>
        /// External change queued by IncrementFieles and by the DeCarlos setter; the next
        /// IncrementTotals adds it and resets it to zero.
        /// </summary>
        private float _currentFielesIncrement;

        public float InitialIncrement;
        public float FielesPerSec;
        public float PuntosPerSec;
        public float PuntosDePoderReservados;
        /// <summary>
        /// ComprobarChinchetas counts this down by each tick, and ChinchetaTerminada resets it to a
        /// whole number from 6 to 11.
        /// </summary>
        public float TiempoEsperaChincheta;

        /// <summary>
        /// Static, so one value is shared by every territory.
        /// </summary>
        public static float ProbabilityChinchetaPersonaje=0.2f;

        public bool _deCarlos;

        public bool EnGuerra;

        /// <summary>
        /// True from the moment a pin is queued until ChinchetaTerminada; while set,
        /// ComprobarChinchetas does nothing.
        /// </summary>
        private bool _chinchetaLanzada;

        //el personaje que añade la plaga en el territorio
        private List<Sprite> _chinchetasPersonaje; 


        private FidelityTendencyTracker _tendencyTracker;

        #endregion
        #region EVENTS
        public event EventHandler<PropertyChangedEventArgs<float>> ExternalFielesIncrement;
        public event EventHandler<PropertyChangedEventArgs<bool>> OwnerChanged;
        #endregion
        #region CONSTRUCTOR

        public Territory(long poblacion, float totalFieles)
        {
            // Poblacion is set first because the TotalFieles setter clamps against it; with the
            // default of 0 the given total would not survive the clamp.
            Poblacion = poblacion;
            TotalFieles = totalFieles;
            // The starting maximum equals the starting value, so only growth beyond it earns power
            // points.
            _maxTotalFieles = totalFieles;
            _tendencyTracker = new FidelityTendencyTracker(this);

            _chinchetasPersonaje = new List<Sprite>();
        }
        
        #endregion
        #region METHODS

        public void LoadSaveData(TerritorySaveData saveData)
        {
            // Poblacion is not in the save data, so this clamp uses the value already set on the
            // territory.
            TotalFieles = saveData.Fidelity;
            _maxTotalFieles = saveData.MaxTotalFidelity;
            Religion = saveData.Religion;
            Estamentos = saveData.SocialClass;
            Economia = saveData.Economy;
            // A changed value also raises OwnerChanged during loading and zeroes InitialIncrement.
            DeCarlos = saveData.DeCarlos;
            // Tras DeCarlos: los fieles guardados ya incluyen el incremento inicial de una conquista.
            _currentFielesIncrement = saveData.CurrentFidelityIncrement;
            EnGuerra = saveData.AtWar;
            PoderMilitar = saveData.MilitaryPower;
            PuntosDePoderReservados = saveData.ReservedPP;
        }

        #endregion
        #region PROPERTIES
        public bool DeCarlos
        {
            get { return _deCarlos; }
            set
            {
                if (_deCarlos == value)
                {
                    return;
                }

                // Built before the assignment so that it carries the old value.
                var args = new PropertyChangedEventArgs<bool>("DeCarlos", _deCarlos, value);
                _deCarlos = value;
                // A change of owner in either direction queues InitialIncrement once. Zeroing it
                // means later changes add nothing. The amount is applied at the next
                // IncrementTotals.
                IncrementFieles(InitialIncrement);
                InitialIncrement = 0;
                OnOwnerChanged(args);
            }
        }

        public float TotalFieles
        {
            get { return _totalFieles; }
            // Example: with Poblacion 1000, a value of 1200 becomes 1000 and a value of 0.3
            // becomes 1.
            private set { _totalFieles = Mathf.Clamp(value, 1f, Poblacion); }
        }

        public float PorcentajeFieles
        {
            // Returns a fraction, not a percent: 250 of 1000 gives 0.25.
            get { return _totalFieles / Poblacion; }
        }

        public FidelityTendencyTracker TendencyTracker
        {
            get { return _tendencyTracker; }
        }

        #endregion
        #region CALCULATION METHODS

        public void UpdateIncrements(float tick, SimulationModel model)
        {
            // A zero tick leaves the previous rates in place and avoids dividing by tick in the
            // points formula.
            if (tick == 0)
            {
                return;
            }

            if (TotalFieles <= 0f)
            {
                FielesPerSec = 0f;
                PuntosPerSec = 0f;
                return;
            }

            // Attribute values are looked up by the enum value names.
            var valReligion = model.GetGlobalAttributeValue(Religion.ToString());
            var valEstamento = model.GetGlobalAttributeValue(Estamentos.ToString());
            var valEconomia = model.GetGlobalAttributeValue(Economia.ToString());
            var valCoefFidelidad =
                model.GetGlobalAttributeValue(COEFICIENTE_FIDELIDAD_ATTRIBUTE_NAME);
            var valExpFieles = model.GetGlobalAttributeValue(EXPONENTE_FIELES_ATTRIBUTE_NAME);
            var valCoefGuerra = model.GetGlobalAttributeValue(COEFICIENTE_GUERRAS);

            int guerras = model.GetActiveWars();

            // Example: attributes plus modifiers summing to 3, 2 wars at coefficient 0.1 giving a
            // factor of 0.8, fidelity coefficient 100, TotalFieles 10000 and exponent 0.5 give
            // 3*0.8*100/100 = 2.4. If wars times the coefficient exceeds 1, the rate turns
            // negative.
            FielesPerSec = ((valReligion + ReligionModifier) + (valEstamento + EstamentosModifier) +
                            (valEconomia + EconomiaModifier))*(1 - guerras*valCoefGuerra)*
                           valCoefFidelidad/Mathf.Pow(TotalFieles, valExpFieles);

            // Points are paid only when the total is above every earlier rewarded maximum.
            if (TotalFieles > _maxTotalFieles)
            {
                var valuesPoints = new float[4];
                valuesPoints[0] = model.GetGlobalAttributeValue(PENDIENTE_1);
                valuesPoints[1] = model.GetGlobalAttributeValue(PENDIENTE_2);
                valuesPoints[2] = model.GetGlobalAttributeValue(PENDIENTE_3);
                valuesPoints[3] = model.GetGlobalAttributeValue(PENDIENTE_4);

                // Picks the slope by quarter of the population. The factor is just under 4, so a
                // full population (fraction 1.0) still maps to index 3. Example: fraction 0.6
                // gives 2.39 and therefore index 2.
                int points = (int)(3.9999999 * TotalFieles / Poblacion);

                // Divided by tick because IncrementTotals multiplies by tick again. Example: a
                // gain of 50 at slope 0.2 with tick 0.5 gives a rate of 20 and a payout of 10.
                PuntosPerSec = (valuesPoints[points] * (TotalFieles - _maxTotalFieles)) / tick; //el incremento es el tipo por el incremento de la fidelidad

                // Raising the maximum stops the same fieles from being rewarded twice.
                _maxTotalFieles = TotalFieles;
            }
            else
            {
                PuntosPerSec = 0f;
            }

            // The modifier is a flat rate added in both branches, but not on the early returns
            // above.
            PuntosPerSec += PuntosDePoderModifier;
        }

        /// <summary>
        /// Añade a los fieles y a los puntos de poder el incremento.
        /// </summary>
        /// <param name="tick">El tiempo que ha transcurrido entre los dos updates.</param>
        public void IncrementTotals(float tick)
        {
            if (tick == 0)
            {
                return;
            }

            // Captured before the change so the tracker gets the clamped totals before and after.
            var oldValue = TotalFieles;

            // Uses the rate from the most recent UpdateIncrements call.
            PuntosDePoderReservados += (PuntosPerSec * tick);
            // The sum goes through the clamping setter, so the total cannot leave the range 1 to
            // Poblacion.
            TotalFieles += (FielesPerSec*tick + _currentFielesIncrement);

            // Only queued changes larger than 1 in absolute size are announced; both the old and
            // new arguments carry that same increment.
            if (Math.Abs(_currentFielesIncrement) > 1)
            {
                FireExternalFielesIncrement(new PropertyChangedEventArgs<float>("ExternalFielesIncrement", _currentFielesIncrement, _currentFielesIncrement));
            }

            _currentFielesIncrement = 0f;

            // The tracker compares oldValue with the total it received last time. Changes made
            // between calls, for example through SetFielesNoIncrement or LoadSaveData, are what it
            // can report as sudden.
            _tendencyTracker.OnNewIncrement(oldValue, TotalFieles, tick);
        }

        public void IncrementFieles(float value)
        {
            // Calls within one tick add up, and negative values subtract.
            _currentFielesIncrement += value;
        }
#endregion
        #region CHINCHETAS Y FIELES RELACIONADOS

        public void SetFielesNoIncrement(float totalFieles)
        {
            TotalFieles = totalFieles;
            // Raising the maximum to the new total means this jump earns no power points in
            // UpdateIncrements.
            _maxTotalFieles = TotalFieles;
        }

        //cálculos para tendencias
        public double VelocidadMediaIncrementoFieles()
        {
            return _tendencyTracker.VelocidadMediaIncrementoFieles();
        }

        public void ComprobarChinchetas(float tick, ChinchetaManager manager)
        {
            //si tiene pp y no ha lanzado la última chincheta en X tiempo, meterle un objeto ViewChincheta en la cola de lanzamiento de chinchetas
            if (_chinchetaLanzada)
            {
                // Waits until ChinchetaTerminada clears the flag.
                return;
            }

            if (TiempoEsperaChincheta > 0)
            {
                // A pin can only be queued on a later call, once the wait is at or below zero, so
                // the wait can run over by up to one tick.
                TiempoEsperaChincheta -= tick;
                return;
            }

            // With less than 1 point, the check repeats on every call with no new wait. The points
            // are not spent here.
            if (PuntosDePoderReservados >= 1)
            {
                manager.EncolarChincheta(this, GetSpriteChinchetaProbability());

                _chinchetaLanzada = true;
            }
        }

        /// <summary>
        /// El juego da a elegir chincheta con valores de religión, economía, estamentos y personaje adecuados a la probabilidad.
        /// </summary>
        /// <returns>Sprite resultante con las probabilidades en cada chincheta</returns>
        private Sprite GetSpriteChinchetaProbability()
        {
            // Reads attribute values from the global game model, not from a model passed in.
            SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;

            var valReligion = simulation.GetGlobalAttributeValue(Religion.ToString()) + ReligionModifier;
            var valEstamento = simulation.GetGlobalAttributeValue(Estamentos.ToString()) + EstamentosModifier;
            var valEconomia = simulation.GetGlobalAttributeValue(Economia.ToString()) + EconomiaModifier;

            var total = valReligion + valEstamento + valEconomia;

            // Character pins take a 0.2 share only if this territory has any.
            var probabilidadPersonaje = _chinchetasPersonaje.Count>0? ProbabilityChinchetaPersonaje:0f;
            
            // Scales the three weights so they sum to 1 minus the character share. Example:
            // weights 2, 1, 1 with the share 0.2 become 0.4, 0.2 and 0.2.
            valReligion = valReligion *(1- probabilidadPersonaje) / total;
            valEstamento = valEstamento *(1- probabilidadPersonaje) / total;
            valEconomia = valEconomia * (1 - probabilidadPersonaje) / total;
            
            // The value is in 0 to 1 and is walked down the weights. Example: 0.7 minus 0.4 and
            // 0.2 leaves 0.1, and minus 0.2 lands below zero on economy; 0.85 falls through to a
            // character pin.
            float rnd = UnityEngine.Random.value;
            rnd -= valReligion;
            if (rnd < 0)
                return ResourcesHelper.GetChinchetaSprite(Religion.ToString());
            
            rnd -= valEstamento;
            if (rnd < 0)
                return ResourcesHelper.GetChinchetaSprite(Estamentos.ToString());

            rnd -= valEconomia;
            // With no character pins, any value left over still resolves to economy.
            if (rnd < 0 || _chinchetasPersonaje.Count==0)
                return ResourcesHelper.GetChinchetaSprite(Economia.ToString());

            return _chinchetasPersonaje[UnityEngine.Random.Range(0, _chinchetasPersonaje.Count)];
        }

        public void ChinchetaTerminada()
        {
            _chinchetaLanzada = false;
            // The int overload excludes the upper bound, so the wait is a whole number from 6 to
            // 11.
            TiempoEsperaChincheta = UnityEngine.Random.Range(MIN_ESPERA_CHINCHETA, MAX_ESPERA_CHINCHETA);
        }

        public void IncrementAttributeModifier(Policies.EnmAttributesList attribute, float modification)
        {
            // Matches by enum name text, so a policy attribute changes a modifier only when its
            // name equals one of this territory's current values; otherwise nothing changes.
            if (attribute.ToString() == Religion.ToString())
            {
                ReligionModifier += modification;
            }
            else if (attribute.ToString() == Estamentos.ToString())
            {
                EstamentosModifier += modification;
            }
            else if (attribute.ToString() == Economia.ToString())
            {
                EconomiaModifier += modification;
            }
        }
        public void DecrementAttributeModifier(Policies.EnmAttributesList attribute, float modification)
        {
            // Reuses the increment path with the sign flipped.
            IncrementAttributeModifier(attribute, -modification);
        }

        protected virtual void FireExternalFielesIncrement(PropertyChangedEventArgs<float> args)
        {
            EventHandler<PropertyChangedEventArgs<float>> handler = ExternalFielesIncrement;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
        public void AddChinchetaPersonaje(Sprite imagenChincheta)
        {
            // Once the list is non-empty, GetSpriteChinchetaProbability gives character pins their
            // share.
            _chinchetasPersonaje.Add(imagenChincheta);
        }

        protected virtual void OnOwnerChanged(PropertyChangedEventArgs<bool> args)
        {
            var handler = OwnerChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        //justTesting
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(Name.ToString())
                .AppendLine(Description)
                .AppendFormat("Población: {0}\n",Poblacion)
                .AppendFormat("Active: {0}\n", StartActive)
                .AppendFormat("Religión: {0} ({1})\n", Religion,ReligionModifier)
                .AppendFormat("Estamentos: {0} ({1})\n", Estamentos,EstamentosModifier)
                .AppendFormat("Economía: {0} ({1})\n", Economia,EconomiaModifier)
                .AppendFormat("PP: {0} ({1})\n", PuntosDePoderReservados,PuntosDePoderModifier)
                .AppendFormat("Fieles: {0}/{1} ({2})\n", _totalFieles, _maxTotalFieles, _currentFielesIncrement)
                .AppendFormat("Creciemiento - F: {0}  PP: {1} PP Reservados: {2}\n", FielesPerSec, PuntosPerSec,PuntosDePoderReservados)
                .AppendFormat("DeCarlos: {0}\n",DeCarlos)
                .AppendFormat("Poder militar: {0}\n", PoderMilitar)
                .AppendFormat("En guerra: {0}\n", EnGuerra)
                ;
            return sb.ToString();
        }

        public static implicit operator TerritorySaveData(Territory territory)
        {
            // Copies the fields that LoadSaveData reads back, plus Name, which LoadSaveData does
            // not read. Poblacion, the modifiers, InitialIncrement and the pin state are not
            // included.
            return new TerritorySaveData
            {
                Name = territory.Name,
                Fidelity = territory.TotalFieles,
                MaxTotalFidelity = territory._maxTotalFieles,
                CurrentFidelityIncrement = territory._currentFielesIncrement,
                Religion = territory.Religion,
                SocialClass = territory.Estamentos,
                Economy = territory.Economia,
                DeCarlos = territory.DeCarlos,
                AtWar = territory.EnGuerra,
                MilitaryPower = territory.PoderMilitar,
                ReservedPP = territory.PuntosDePoderReservados
            };
        }
    }
}

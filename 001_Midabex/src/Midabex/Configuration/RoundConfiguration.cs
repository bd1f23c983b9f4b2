/*
 * Asset type and helper types that configure one mission: its texts, start and end dates, star
 * thresholds, power and war settings, territories, two difficulty entries, policy trees, end
 * conditions and happenings. The scoring methods read the runtime score and passed flag of
 * whichever difficulty entry GetDifficultyConfiguration selects. DateConfiguration converts to and
 * from DateTime and clamps an out-of-range day. TerritoriesList keeps one field per territory and
 * enumerates them by casting successive integers to TerritoryNames. TerritoryConfiguration matches
 * policy attributes against its enum settings by name.
 */
using System;
using System.Collections.Generic;
using Midabex.Happenings;
using Midabex.Model;
using static Midabex.Model.Policies;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;

namespace Midabex.Configuration
{
    /// <summary>
    /// Values are edited on the asset in the inspector; only the difficulty entries carry runtime
    /// state, and GetEstrellas, Superado and GetPuntuacion all read it through
    /// GetDifficultyConfiguration.
    /// </summary>
    public class RoundConfiguration : ScriptableObject
    {
        public enum EnmConfigurationType { Campaign, Free, None }
        
        [Tooltip("Nombre de la misión")]
        public LocalizedString Nombre;
        /// <summary>
        /// HideInInspector hides this field in the inspector, but it is still serialized with the
        /// asset.
        /// </summary>
        [HideInInspector]
        public LocalizedString Description;
        [Tooltip("Lista de objetivos de la partida")]
        public LocalizedString Objetivos;
        [Tooltip("Fecha de inicio de la partida")]
        public DateConfiguration FechaInicial;
        [Tooltip("Fecha de fin de la partida")]
        public DateConfiguration FechaFinal;
        [Tooltip("Imagen del mapa que se mostrará en la selección de misión")]
        public Sprite SpriteMapa;
        [Tooltip("Mostrar la pestaña de tutorial en el menú de campañas")]
        public bool EsTutorial;
        [Tooltip("Tipo de configuración")]
        public EnmConfigurationType ConfigurationType;
        
        public float ConfigurationBonus;
        /// <summary>
        /// GetEstrellas compares the score against this threshold only after the
        /// Puntuacion3Estrellas check has failed.
        /// </summary>
        [Tooltip("Puntuación a la que hay que llegar para conseguir 2 estrellas")]
        public int Puntuacion2Estrellas;
        [Tooltip("Puntuación a la que hay que llegar para conseguir 3 estrellas")]
        public int Puntuacion3Estrellas;

        [Header("Puntos de poder")]
        [Tooltip("Puntos de poder iniciales")]
        public float PoderInicial;
        [Tooltip("Puntos de poder de la reserva al inicio. Sirven para que puedan aparecer popups al principio sin necesidad de acumular puntos de poder por fidelidad")]
        public float ReservaDePoderInicial;
        [Tooltip("Tiempo mínimo en segundos que tarda una batalla en aparecer después de declarar una guerra")]
        public int TiempoEsperaMinimoBatalla;
        [Tooltip("Tiempo mínimo en segundos que tarda una batalla en aparecer después de declarar una guerra")]
        public int TiempoEsperaMaximoBatalla;
        [Tooltip("Duración en segundos de los retos batalla de una guerra")]
        public int DuracionBatallasSegundos;
        [Tooltip("Incremento de la fidelidad de un territorio al ganar una guerra contra él")]
        public float FidelidadPorVictoria;
        [Tooltip("Primer coeficiente c1 de la fórmula del precio de las batallas: c1 * PoderMilitar + c2 + Poblacion * 10^-6")]
        public float CoeficientePMPrecioBatalla;
        [Tooltip("Segundo coeficiente c2 de la fórmula del precio de las batallas: c1 * PoderMilitar + c2 + Poblacion * 10^-6")]
        public float CorrectorIndepPrecioBatalla;
        
        [Tooltip("¿Se pueden perder territorios?")]
        [Header("Territorios")]
        public bool PerderTerritorios;
        [Tooltip("Lista de territorios que se usan en la partida. NO TOCAR LOS NOMBRES")]
        public TerritoriesList Territories;

        [Tooltip("Variables globales que se usan en las formulas")]
        [Header("Variables globales")]
        public DifficultyConfiguration DificultadFacil;
        public DifficultyConfiguration DificultadNormal;
        
        [Tooltip("Árboles de políticas que se usarán en la simulación")]
		public PoliciesConfiguration PoliciesConfiguration;
        
        [Tooltip("Condiciones de éxito de la misión. Se evaluarán cuando se termine el tiempo de misión para comprobar si has ganado o perdido")]
	    [Header("Condiciones de finalización")]
        public ConditionConfigurationList SuccessConditions;
	    [Tooltip("Condiciones de fallo de la misión. Se evaluarán cada tick. Si alguna de ellas se hace cierta significa que la partida termina inmediatamente y que el jugador pierde")]
	    public ConditionConfigurationList FailConditions;

        [Tooltip("Modo de ejecución de los sucesos")]
        [Header("Configuración de sucesos")]
        public GameHappeningExecutorConfigurator HappeningsExecutor;
        
        [Tooltip("Escena que se carga al salir de la campaña")]
        public SceneName NextScene = new SceneName { Name = "Misiones" };
        
        [Tooltip("Bonus a la puntuación por llegar al final de la misión")]
        [Header("Puntuaciones")]
        public float BonusFinalizar = 1;

        [Tooltip("Si no se marca esta casilla no se pueden declarar guerras")]
        [Header("Configuración de la guerra")]
        public bool PermitirGuerras = true;
        [Tooltip("Tanto por 1 de fidelidad que hace que se pierda el territorio")]
        public float FidelidadParaPerder = 0.1f;
        
        [Tooltip("Coste de la revocación de políticas")]
        [Header("Políticas")]
        public int CosteRevocacion = 5;

        [Tooltip("Sucesos disponibles")]
        public GameHappeningList Sucesos = new GameHappeningList();
        
	    /// <summary>
	    /// A mission that is not passed gives 0 stars whatever the score. Otherwise the 3-star
	    /// threshold is tried first, then the 2-star one, and anything below gives 1. With
	    /// thresholds 500 and 800, a passed score of 650 gives 2, 900 gives 3 and 300 gives 1.
	    /// </summary>
	    public int GetEstrellas(EnmDificultad dificultad)
	    {
		    var difficultyConfiguration = GetDifficultyConfiguration(dificultad);
		    return !difficultyConfiguration.Superado
			    ? 0 :
			    difficultyConfiguration.Puntuacion >= Puntuacion3Estrellas
				    ? 3 :
				    difficultyConfiguration.Puntuacion >= Puntuacion2Estrellas
					    ? 2
					    : 1;
	    }

	    public bool Superado(EnmDificultad dificultad)
	    {
	    	var difficultyConfiguration = GetDifficultyConfiguration(dificultad);
	    	return difficultyConfiguration.Superado;
	    }
	    
	    public int GetPuntuacion(EnmDificultad dificultad)
	    {
	    	var difficultyConfiguration = GetDifficultyConfiguration(dificultad);
	    	return difficultyConfiguration.Puntuacion;
	    }

	    /// <summary>
	    /// Only Facil maps to DificultadFacil; Normal and any other value fall back to
	    /// DificultadNormal.
	    /// </summary>
	    public DifficultyConfiguration GetDifficultyConfiguration(EnmDificultad dificultad)
	    {
		    switch (dificultad)
		    {
			    case EnmDificultad.Facil:
				    return DificultadFacil;
			    case EnmDificultad.Normal:
				    return DificultadNormal;
			    default:
				    return DificultadNormal;
		    }
	    }
    }

    /// <summary>
    /// Holds the per-difficulty duration and formula attributes from the asset, plus the score and
    /// passed flag of the current run.
    /// </summary>
    [Serializable]
    public class DifficultyConfiguration
    {
        [Tooltip("Duración de la misión en minutos")]
        public int DuracionMinutos;
        
        /// <summary>
        /// NonSerialized keeps the score and passed flag out of the asset, so they start at 0 and
        /// false whenever the object is created and must be set at runtime.
        /// </summary>
        [NonSerialized]
        public int Puntuacion = 0;
        [NonSerialized]
        public bool Superado = false;
        
        [Tooltip("Atributos usados en las fórmulas de cálculo de fieles y puntos de poder")]
        public FormulaAttributes Atributos;
    }
    
    /// <summary>
    /// Date split into day, month and year for editing, converting implicitly to and from DateTime.
    /// </summary>
    [Serializable]
    public class DateConfiguration
    {
        public int Dia;
        public MonthName Mes;
        public int Anyo;

        /// <summary>
        /// Defaults to day 1 of Enero in year 1.
        /// </summary>
        public DateConfiguration() : this(1, MonthName.Enero, 1)
        {
        }

        public DateConfiguration(int d, MonthName m, int a)
        {
            this.Dia = d;
            this.Mes = m;
            this.Anyo = a;
        }

        /// <summary>
        /// Clamps the day into the range 1 to the month's last day, writing the clamped value back
        /// into Dia with a warning, before building the DateTime. Example: Dia 31 in a 30-day month
        /// becomes 30, and later calls no longer warn.
        /// </summary>
        public DateTime GetDateTime()
        {
            if (Dia < 1)
            {
                Dia = 1;
                Debug.LogWarning("El día es menor que 1. Cambiado a 1");
            }
    
            // The enum's integer value is used as the month number; DateTime.DaysInMonth throws
            // ArgumentOutOfRangeException if it is outside 1 to 12 or if Anyo is outside 1 to
            // 9999.
            var month = (int) Mes;
            var ultimoDia = DateTime.DaysInMonth(Anyo, month);
            if (Dia > ultimoDia)
            {
                Debug.LogWarning("No existe un día " + Dia + " en el mes " + Mes + " de " + Anyo + ". Cambiado a " + ultimoDia);
                Dia = ultimoDia;
            }
            
            return new DateTime(Anyo, month, Dia);
        }

        /// <summary>
        /// Casts the month number straight back to MonthName, the inverse of the cast in
        /// GetDateTime.
        /// </summary>
        public static implicit operator DateConfiguration(DateTime dateTime)
        {
            return new DateConfiguration(dateTime.Day, (MonthName)dateTime.Month, dateTime.Year);
        }

        /// <summary>
        /// Goes through GetDateTime, so converting may clamp and change Dia on the source object; a
        /// null date throws NullReferenceException.
        /// </summary>
        public static implicit operator DateTime(DateConfiguration date)
        {
            return date.GetDateTime();
        }
    }

    /// <summary>
    /// Enumeration and Count follow TerritoryNames and SimulationModel.TERRITORY_COUNT, not the
    /// order of these fields.
    /// </summary>
    [Serializable]
    public class TerritoriesList : IEnumerable<TerritoryConfiguration>
    {
        /// <summary>
        /// Each field starts with Name preset to its own territory, matching the case that returns
        /// it in GetTerritoryConfiguration.
        /// </summary>
        public TerritoryConfiguration Castilla = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Castilla};
        public TerritoryConfiguration Aragón = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Aragon};
        public TerritoryConfiguration Francia = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Francia};
        public TerritoryConfiguration PaísesBajos = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.PaisesBajos};
        public TerritoryConfiguration ImperioAlemán = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.ImperioAleman};
        public TerritoryConfiguration Milán = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Milan};
        public TerritoryConfiguration EstadosPontificios = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.EstadosPontificios};
        public TerritoryConfiguration Nápoles = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Napoles};
        public TerritoryConfiguration Austria = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Austria};
        public TerritoryConfiguration Portugal = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Portugal};
        public TerritoryConfiguration Inglaterra = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Inglaterra};
        public TerritoryConfiguration Polonia = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Polonia};
        public TerritoryConfiguration Hungría = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Hungria};
        public TerritoryConfiguration ImperioOtomano = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.ImperioOtomano};
        public TerritoryConfiguration Túnez = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Tunez};
        public TerritoryConfiguration Argelia = new TerritoryConfiguration {Name = SimulationModel.TerritoryNames.Argelia};

        /// <summary>
        /// Maps a name to its field; any value without a case returns null.
        /// </summary>
        public TerritoryConfiguration GetTerritoryConfiguration(SimulationModel.TerritoryNames name)
        {
            switch (name)
            {
                case SimulationModel.TerritoryNames.Aragon:
                    return Aragón;
                case SimulationModel.TerritoryNames.Argelia:
                    return Argelia;
                case SimulationModel.TerritoryNames.Austria:
                    return Austria;
                case SimulationModel.TerritoryNames.Castilla:
                    return Castilla;
                case SimulationModel.TerritoryNames.EstadosPontificios:
                    return EstadosPontificios;
                case SimulationModel.TerritoryNames.Francia:
                    return Francia;
                case SimulationModel.TerritoryNames.Hungria:
                    return Hungría;
                case SimulationModel.TerritoryNames.ImperioAleman:
                    return ImperioAlemán;
                case SimulationModel.TerritoryNames.ImperioOtomano:
                    return ImperioOtomano;
                case SimulationModel.TerritoryNames.Inglaterra:
                    return Inglaterra;
                case SimulationModel.TerritoryNames.Milan:
                    return Milán;
                case SimulationModel.TerritoryNames.Napoles:
                    return Nápoles;
                case SimulationModel.TerritoryNames.PaisesBajos:
                    return PaísesBajos;
                case SimulationModel.TerritoryNames.Polonia:
                    return Polonia;
                case SimulationModel.TerritoryNames.Portugal:
                    return Portugal;
                case SimulationModel.TerritoryNames.Tunez:
                    return Túnez;
                default:
                    return null;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Count is the shared constant, so territories with Active unchecked are still counted,
        /// and enumeration yields them too.
        /// </summary>
        public int Count { get { return SimulationModel.TERRITORY_COUNT; } }

        public IEnumerator<TerritoryConfiguration> GetEnumerator()
        {
            return new TerritoryEnumerator(this);
        }

        /// <summary>
        /// Walks integer indices from 0 to TERRITORY_COUNT - 1, casting each to TerritoryNames and
        /// fetching its field, so an index that matches no case yields null.
        /// </summary>
        private class TerritoryEnumerator : IEnumerator<TerritoryConfiguration>
        {
            private int _currentElement;
            private TerritoriesList list;

            public TerritoryEnumerator(TerritoriesList list)
            {
                this.list = list;
                // Starts before the first element, as IEnumerator requires; MoveNext must be
                // called before Current is read.
                _currentElement = -1;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public TerritoryConfiguration Current
            {
                // Current is looked up from the index on every read rather than cached.
                get { return list.GetTerritoryConfiguration((SimulationModel.TerritoryNames) _currentElement); }
            }

            public void Dispose() { }

            /// <summary>
            /// Advances first, then checks the bound: with a count of 16 it returns true for
            /// indices 0 to 15 and false once the index reaches 16.
            /// </summary>
            public bool MoveNext()
            {
                _currentElement += 1;
                return _currentElement < SimulationModel.TERRITORY_COUNT;
            }

            public void Reset()
            {
                // Returns to the initial position so the next MoveNext starts again at index 0.
                _currentElement = -1;
            }
        }
    }

    /// <summary>
    /// Starting values for one territory, returned by TerritoriesList by name.
    /// </summary>
    [Serializable]
    public class TerritoryConfiguration
    {
        [Tooltip("Nombre del territorio. NO CAMBIAR")]
        public SimulationModel.TerritoryNames Name;
        [Tooltip("Descripción del territorio")]
        public LocalizedString Description;
        [Tooltip("Población total. Limita el máximo de fieles")]
        public int Poblacion;
        [Tooltip("Cantidad inicial de fieles")]
        public int Fieles;
        [Tooltip("Cantidad de puntos de poder en la reserva del territorio al empezar a jugar")]
        public float PuntosDePoderReservados;
        [Tooltip("Marca esta casilla si el territorio pertenece al imperio de Carlos V desde el principio")]
        public bool DeCarlos;
        [Tooltip("Marca esta casilla si el jugador está en guerra con este territorio al inicio")]
        public bool EnGuerra;
        public SimulationModel.EnmReligion Religion;
        public SimulationModel.EnmEconomia Economia;
        public SimulationModel.EnmEstamentos Estamentos;
        [Tooltip("Si la casilla está activada el territorio es accesible en esta partida. Si no, es como si no existiera. ")]
        public bool Active = true;
        [Tooltip("Poder militar del territorio. Entre 1 y 3")]
        [Range(1,3)]
        public int PoderMilitar = 1;

        /// <summary>
        /// Matches by enum member name: the attribute's name is compared as text with the names of
        /// Religion, Estamentos and Economia, and any equal one gives true. The enums are separate
        /// types, so a match needs identical spelling, and renaming a member in one enum silently
        /// stops it matching.
        /// </summary>
        public bool HasAttribute(Midabex.Model.Policies.EnmAttributesList attribute)
        {
            var attributeStr = attribute.ToString();
            return attributeStr == Religion.ToString()
                     || attributeStr == Estamentos.ToString()
                     || attributeStr == Economia.ToString();
        }
    }

    [Serializable]
    public class FloatAttributeConfiguration
    {
        public string Name;
        public float StartingValue;
    }

    [Serializable]
    public class GameEventConfiguration
    {
        public EventTestClass Test;
        public string Name;
        public GameEventTypeEnm EventType;
        public float ActivationTime;
        [Multiline(4)]
        public string Description;
        public Sprite Image;

        public class EventTestClass
        {
            public string Attribute1;
        }

        public class Subclass : EventTestClass
        {
            public string Attribute2;
        }

        public enum GameEventTypeEnm
        {
            /// <summary>
            /// Explicit values keep the stored integers fixed, since Unity serializes enum fields
            /// by their numeric value.
            /// </summary>
            Evento = 0,
            Despacho = 1,
            PopUp = 2
        }
    }
}

/*
 * Holds the whole state of one round: territories, policies, global attributes, conditions, time,
 * happenings and wars. LoadConfiguration builds it from a round configuration, and LoadSaveData
 * can then restore a saved game on top of it. Each Update advances time, updates the territories
 * owned by Carlos, sums faithful and power points, runs happenings once per simulated day, and
 * checks the fail conditions, raising SimulationShouldEnd when one holds. Wars, several events and
 * the power-point growth are forwarded to helper objects created in LoadConfiguration, so that
 * method must run before those members are used or subscribed to. RecalculateScore turns the final
 * state into points and stars.
 */
using Assets.Scripts.Game.Despachos;
using Midabex.Happenings;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using StringIntDictionary = System.Collections.Generic.Dictionary<string, int>;
namespace Midabex.Model {




	[Serializable]
	public class SimulationModel {



		public enum EnmReligion {
			Catolicos,
			Protestantes,
			Islam
		}



		public enum EnmEstamentos {
			Nobleza,
			Clero,
			Burguesia
		}



		public enum EnmEconomia {
			Maritimo,
			Terrestre,
			Interior
		}



		public enum TerritoryNames {
			Castilla,
			Aragon,

			Francia,
			PaisesBajos,
			ImperioAleman,
			Milan,
			EstadosPontificios,
			Napoles,
			Austria,
			Portugal,
			Inglaterra,
			Polonia,
			Hungria,
			ImperioOtomano,
			Tunez,
			Argelia,
			Global,
		}



		public enum AttributeDomains {
			Religion,
			Economia,
			Estamentos
		}
		[Serializable]
		public class TerritorySet {
			public List<TerritoryNames> list;
		}



		public const string DURACION_MINUTOS_ATTRIBUTE_NAME = "duracion minutos";
		public const string PUNTUACION_ATTRIBUTE_NAME = "puntuacion";
		/// <summary>
		/// Counts the TerritoryNames members minus the last one, Global; with the 17 names listed
		/// this gives 16.
		/// </summary>
		public static readonly int TERRITORY_COUNT = Enum.GetNames(typeof (TerritoryNames)).Length - 1;

		private string _configurationName;

		/// <summary>
		/// A territory is taken from Carlos when its PorcentajeFieles drops below this fraction,
		/// and only if _canLoseTerritories is set; LoadConfiguration overwrites this default.
		/// </summary>
		private float _fidelityPercentForLosing = 0.1f;

		public RoundInfo RoundInfo;

		public int Puntuacion2Estrellas;
		public int Puntuacion3Estrellas;

		// Tiempo
		public TimeManagement TimeManagement;

		public ChinchetaManager ChinchetaManager;

		public DespachosList Despachos;

		// Variables totales
		public float TotalFieles;
		public long TotalPoblacion;
		public float PuntosDePoderDisponibles;
		private PowerPointsGrowthController _powerPointsGrowthController;

		/// <summary>
		/// Indexed by TerritoryNames cast to int, not by load order; see AddTerritory and
		/// GetTerritoryInfo.
		/// </summary>
		public Territory[] Territories;

		private bool _canLoseTerritories;

		public Policies Policies;
		public int DefaultRevokeCost;

		// Condiciones
		public List<Condition> SuccessConditions;
		public List<Condition> FailConditions;

		/// <summary>
		/// GlobalAttributes and GlobalAttributesIdx are kept in step by AddGlobalAttribute: the
		/// index maps each attribute name to its position in the list.
		/// </summary>
		public List<FloatAttribute> GlobalAttributes = new List<FloatAttribute>();
		public StringIntDictionary GlobalAttributesIdx = new StringIntDictionary();

		private GameHappeningExecutor happeningExecutor;
		private WarManager WarManager;
		/// <summary>
		/// A sentinel far in the past, so the first UpdateHappenings call runs unless the
		/// simulation date is that very day.
		/// </summary>
		private DateTime lastHappeningSimDay = new DateTime(1000, 1, 1);

		public float ConfigurationBonus;

		/// <summary>
		///     Formula de Score de momento es un multiplicador global por los fieles
		/// </summary>
		public float MultiplicadorDePuntuacion = 1;

		/// <summary>
		/// Multiplies the score as (1 + FinishBonus) for every end cause other than Time; see
		/// RecalculateScore.
		/// </summary>
		public float FinishBonus = 1;

		private Score _score;

		public event EventHandler<SimulationEndEventArgs> SimulationShouldEnd;

		/// <summary>
		/// This event and the next three subscribe directly on helper objects that only exist after
		/// LoadConfiguration.
		/// </summary>
		public event EventHandler<GameHappeningExecutor.HappeningEventArgs> HappeningHappened {
			add { happeningExecutor.HappeningHappened += value; }
			remove { happeningExecutor.HappeningHappened -= value; }
		}

		public event EventHandler<WarEventArgs> WarEnded {
			add { WarManager.WarEnded += value; }
			remove { WarManager.WarEnded -= value; }
		}

		public event EventHandler<WarEventArgs> WarStarted {
			add { WarManager.WarStarted += value; }
			remove { WarManager.WarStarted -= value; }
		}

		public event Action<float> TotalPowerPointsInPeriodChanged {
			add { _powerPointsGrowthController.TotalPowerPointsInPeriodChanged += value; }
			remove { _powerPointsGrowthController.TotalPowerPointsInPeriodChanged -= value; }
		}


		public Midabex.Configuration.RoundConfiguration.EnmConfigurationType ConfigurationType { get; private set; }

		///     Carga la configuración para el comienzo de la partida.
		public void LoadConfiguration(Midabex.Configuration.RoundConfiguration configuration) {
			_configurationName = configuration.name;
			ConfigurationType = configuration.ConfigurationType;
			// The difficulty read here selects both the analytics data and the difficulty
			// configuration below.
			EnmDificultad difficulty = GameMgr.Instance.Dificultad;
			Assets.Scripts.Analytics.MidabexAnalyticsController.Instance.SendMissionStarted(difficulty, configuration.name );
			PuntosDePoderDisponibles = configuration.PoderInicial;
			FinishBonus = configuration.BonusFinalizar;
			ConfigurationBonus = configuration.ConfigurationBonus;
			Midabex.Configuration.TerritoriesList territoriesConfig = configuration.Territories;

			CreateTerritoriesList(territoriesConfig);

			// Static, so the value is shared by every Territory.
			Territory.ProbabilityChinchetaPersonaje = GameMgr.Instance.GameConfiguration.ProbabilityChinchetaPersonaje;

			Policies = LoadPolicies(configuration);

			// Inicialización atributos apoyo (Intriga, Prestigio, etc.)
			Midabex.Configuration.DifficultyConfiguration difficultyConfiguration = configuration.GetDifficultyConfiguration(difficulty);
			// Without a difficulty configuration the rest of the setup is skipped, leaving time,
			// conditions, happenings, RoundInfo, despachos and wars unset.
			if (difficultyConfiguration == null) {
				GameMgr.Error("No hay atributos de dificultad para la misión " + configuration.name + " en modo " + difficulty);
				return;
			}
			Midabex.Configuration.FormulaAttributes formulaAttributes = difficultyConfiguration.Atributos;
			foreach (Midabex.Configuration.FloatAttributeConfiguration attributeConfiguration in formulaAttributes) {
				AddGlobalAttribute(new FloatAttribute(attributeConfiguration));
			}

			// Tiempo
			TimeManagement = new TimeManagement(configuration.FechaInicial.GetDateTime(), configuration.FechaFinal.GetDateTime(), difficultyConfiguration.DuracionMinutos * 60);

			LoadCondiciones(configuration);

			ChinchetaManager = new ChinchetaManager();

			// Must follow the TimeManagement creation, because the executor is created with the
			// current simulation date.
			LoadHappeningConfiguration(configuration.HappeningsExecutor, configuration.Sucesos);

			RoundInfo = new RoundInfo();

			Puntuacion2Estrellas = configuration.Puntuacion2Estrellas;
			Puntuacion3Estrellas = configuration.Puntuacion3Estrellas;

			Despachos = new DespachosList();

			WarManager = new WarManager(this, configuration.PermitirGuerras, configuration.TiempoEsperaMinimoBatalla,
				configuration.TiempoEsperaMaximoBatalla, configuration.DuracionBatallasSegundos,
				configuration.FidelidadPorVictoria, configuration.CoeficientePMPrecioBatalla, configuration.CorrectorIndepPrecioBatalla);
			// The executor has to exist before these subscriptions, so LoadHappeningConfiguration
			// must run first.
			WarManager.WarStarted += happeningExecutor.OnWarStarted;
			WarManager.WarEnded += happeningExecutor.OnWarEnded;

			// Seleccionar los personajes configurados que tienen territorios en su ámbito y añadir las chinchetas a dichos territorios
			Midabex.Configuration.Periodo.EnumPeriodId epochId = GameMgr.Instance.CurrentEpochData.Id;
			// Runs after the territories, policies and global attributes exist, because each
			// applied modifier receives this whole model.
			foreach (Midabex.Configuration.PersonajeConfiguration personajeConfiguration in GameMgr.Instance.GameConfiguration.Personajes.Usados) {
				Assets.Scripts.Analytics.MidabexAnalyticsController.Instance.SendCharacterUsed(personajeConfiguration.MarketId);

				foreach (Midabex.Configuration.ModifierConfiguration modifier in personajeConfiguration.Modificadores.List) {
					if (modifier.Periodo == Midabex.Configuration.Periodo.EnumPeriodId.Todos || modifier.Periodo == epochId) {
						modifier.Apply(this);
					}
				}

				HashSet<TerritoryNames> territoriesAffected = personajeConfiguration.GetTerritoriesAffected(territoriesConfig, epochId);
				foreach (TerritoryNames territoryName in territoriesAffected) {
					// Each affected name is used as an index into Territories, so it must be a
					// configured territory.
					Territories[(int) territoryName].AddChinchetaPersonaje(personajeConfiguration.ImagenChincheta);
				}
			}

			_powerPointsGrowthController = new PowerPointsGrowthController(10.0f, 6);

			_canLoseTerritories = configuration.PerderTerritorios;
			_fidelityPercentForLosing = configuration.FidelidadParaPerder;
		}

		/// <summary>
		/// Expects LoadConfiguration to have run first, because it writes into the time,
		/// territories, policies, happenings and wars created there.
		/// </summary>
		public void LoadSaveData(SaveData saveData) {
			TimeManagement.CurrentTimeSeconds = saveData.CurrentTimeSeconds;
			TimeManagement.IncrementSeconds(0f);
			PuntosDePoderDisponibles = saveData.AvailablePP;
			ConfigurationBonus = saveData.ConfigurationBonus;

			foreach (var territorySaveData in saveData.Territories) {
				TerritoryNames territoryName = territorySaveData.Name;
				Territory territory = Territories[(int) territoryName];
				territory.LoadSaveData(territorySaveData);
			}

			foreach (var policySaveData in saveData.Policies) {
				Policy policy = Policies.FindPolicy((Policies.EnmPolicyTree) policySaveData.Tree, (Policies.EnmPolicySubtree) policySaveData.Subtree, policySaveData.Id);
				// Only bought policies are saved, and a policy already marked bought by the
				// configuration is not activated a second time.
				if (!policy.Bought) {
					policy.Activate();
				}
			}

			var allHappenings = happeningExecutor.GetAllHappenings();
			// ToDictionary throws on a duplicate key, so happening names must be unique.
			var happeningByName = allHappenings.ToDictionary(happeningDescription => happeningDescription.name);
			foreach (var happeningName in saveData.HappeningSuccess) {
				GameHappeningDescription happening;
				// Saved names with no matching happening are skipped without notice.
				if (happeningByName.TryGetValue(happeningName, out happening)) {
					happeningExecutor.GameHappeningEnded(happening, true);
					RoundInfo.AddSuccess(happening);
				}
			}

			// Failures are replayed to the executor only, so RoundInfo gets back only the saved
			// successes.
			foreach (var happeningName in saveData.HappeningFailure) {
				GameHappeningDescription happening;
				if (happeningByName.TryGetValue(happeningName, out happening)) {
					happeningExecutor.GameHappeningEnded(happening, false);
				}
			}

			foreach (var warSaveData in saveData.War) {
				WarManager.LoadWar(warSaveData);
			}
		}

		/// <summary>
		/// Only bought policies and active wars are written; territories, policies and wars go
		/// through explicit conversions to their save-data types.
		/// </summary>
		public SaveData GenerateSaveData() {
			return new SaveData() {
				RoundConfigurationName = _configurationName,
				Dificultad = GameMgr.Instance.Dificultad,
				EpochId = GameMgr.Instance.CurrentEpochData.Id,

				CurrentTimeSeconds = TimeManagement.CurrentTimeSeconds,
				AvailablePP = PuntosDePoderDisponibles,
				ConfigurationBonus = ConfigurationBonus,

				Territories = Territories.Select(territory => (TerritorySaveData) territory).ToList(),
				Policies = Policies.Where(policy => policy.Bought).Select(policy => (PolicySaveData) policy).ToList(),

				HappeningSuccess = RoundInfo.GetHappeningSuccess().ToList(),
				HappeningFailure = RoundInfo.GetHappeningFailure().ToList(),

				UsedAllies = GameMgr.Instance.GameConfiguration.Personajes.Usados.Select((configuration) => configuration.name).ToList(),
				War = WarManager.GetActiveWarsList().Select(war => (WarSaveData) war).ToList(),
			};
		}

		///     Actualiza el modelo
		public void Update(float tick) {
			TimeManagement.IncrementSeconds(tick);

			// All owned territories update their increments before any territory advances its
			// totals in the second loop.
			foreach (Territory territory in Territories) {
				if (territory.DeCarlos)
					territory.UpdateIncrements(TimeManagement.Delta, this);
			}


			// TotalFieles is rebuilt every tick from the owned territories only.
			TotalFieles = 0;
			float pps = 0;
			foreach (Territory territory in Territories) {
				if (!territory.DeCarlos) continue;

				territory.IncrementTotals(TimeManagement.Delta);
				TotalFieles += territory.TotalFieles;

				territory.ComprobarChinchetas(TimeManagement.Delta, ChinchetaManager);

				// Per-second rate times the tick length, e.g. 2 points per second over a 0.5 s
				// delta adds 1.
				pps += territory.PuntosPerSec * TimeManagement.Delta;
				// A territory lost here has already counted toward this tick's faithful and points
				// and drops out from the next tick.
				if (_canLoseTerritories && territory.PorcentajeFieles < _fidelityPercentForLosing) {
					territory.DeCarlos = false;
				}
			}

			_powerPointsGrowthController.Update(TimeManagement.Delta, pps);
			ChinchetaManager.Update(TimeManagement.Delta);
			// Happenings run once per simulated day, and conditions are checked last, after every
			// other update of the tick.
			UpdateHappenings(TimeManagement.Delta);
			UpdateConditions();
		}

		///     Termina la simulación, lanzado por el comando correspondiente (por ejemplo, esto tendría que llamarlo el botón
		///     Exit).
		public void EndSimulation(SimulationEndEventArgs.EndCause endCause, string condition = null) {
			FireSimulationShouldEnd(new SimulationEndEventArgs(endCause, condition));
		}

		private void FireSimulationShouldEnd(SimulationEndEventArgs args) {
			if (SimulationShouldEnd != null) SimulationShouldEnd(this, args);
		}

		public void ExecuteCommand(SimulationCommand command) {
			// A null command is ignored.
			if (command == null) return;

			command.Execute(this);
		}

		/// <summary>
		/// The ratio of faithful to population over the owned territories, e.g. 300 faithful in
		/// 1000 people gives 0.3; with no owned population it returns 0.
		/// </summary>
		public float GetPorcentajeFielesDeCarlos() {
			float totalCarlosFieles = 0;
			float totalCarlosPoblacion = 0;
			foreach (Territory territory in Territories) {
				if (!territory.DeCarlos) continue;
				totalCarlosFieles += territory.TotalFieles;
				totalCarlosPoblacion += territory.Poblacion;
			}
			if (totalCarlosPoblacion == 0)
				return 0;
			return totalCarlosFieles / totalCarlosPoblacion;
		}

		public void OnRetoFinished(object sender, RetoExecution.RetoFinishConditionEventArgs args) {
			// Sólo si el reto se hizo en éxito nos lo apuntamos
			if (args.FinishType != RetoExecution.EnmFinishType.Success) return;

			// Añadimos si es de clase reto
			RetoExecution reto = (RetoExecution) sender;
			if (reto.Description.HappeningType == GameHappeningType.Challenge)
				RoundInfo.Add(reto);
		}

		public bool CanLoseTerritories { get { return _canLoseTerritories; } }

		public Territory GetTerritoryInfo(TerritoryNames name) {
			int index = (int) name;
			// Returns null for a name whose index lies beyond the array.
			return index < Territories.Length ? Territories[index] : null;
		}

		public void AddTerritory(Territory territory) {
			// Any territory already stored under the same name is replaced.
			Territories[(int) territory.Name] = territory;
		}

		/// <summary>
		///     Crea territorios a partir de una lista de configuración. Carga decarlos, poblacion, fieles y enguerra directamente
		///     de estos
		///     territorios.
		///     Solo la población de los territorios activos al comienzo se suma a la población total.
		/// </summary>
		/// <param name="territoriesConfig">Lista con todos los territorios disponibles.</param>
		private void CreateTerritoriesList(Midabex.Configuration.TerritoriesList territoriesConfig) {
			// Sized by the configured count but filled by name, so each configured name must cast
			// to an index below that count.
			Territories = new Territory[territoriesConfig.Count];

			TotalPoblacion = 0;

			foreach (Midabex.Configuration.TerritoryConfiguration t in territoriesConfig) {
				Territory territory = new Territory(t.Poblacion, t.Fieles) {
					Name = t.Name,
					Description = t.Description,
					StartActive = t.Active,
					Religion = t.Religion,
					Estamentos = t.Estamentos,
					Economia = t.Economia,
					DeCarlos = t.DeCarlos,
					EnGuerra = t.EnGuerra,
					PoderMilitar = t.PoderMilitar,
					PuntosDePoderReservados = t.PuntosDePoderReservados
				};
				AddTerritory(territory);

				if (territory.StartActive) {
					TotalPoblacion += territory.Poblacion;
				}
			}
		}

		public FloatAttribute GetGlobalAttribute(string name) {
			int idx;
			// An unknown name logs a warning and gives null here and 0 in GetGlobalAttributeValue.
			if (GlobalAttributesIdx.TryGetValue(name, out idx)) {
				return GlobalAttributes[idx];
			}
			Debug.LogWarning("Imposible recuperar el atributo global '" + name + "'");
			return null;
		}

		public float GetGlobalAttributeValue(string name) {
			int idx;
			if (GlobalAttributesIdx.TryGetValue(name, out idx)) {
				return GlobalAttributes[idx].Value;
			}
			Debug.LogWarning("Imposible recuperar el atributo global '" + name + "'");
			return 0f;
		}

		public void AddGlobalAttribute(FloatAttribute variable) {
			GlobalAttributes.Add(variable);
			// Names must be unique, because Dictionary.Add throws on a duplicate key.
			GlobalAttributesIdx.Add(variable.Name, GlobalAttributes.Count - 1);
		}

		private Policies LoadPolicies(Midabex.Configuration.RoundConfiguration configuration) {
			DefaultRevokeCost = configuration.CosteRevocacion;
			// The revoke cost is static, so it is shared by every Policy.
			Policy.PolicyRevokeCost = DefaultRevokeCost;

			Policies policies = new Policies();
			Midabex.Configuration.PoliciesConfiguration policiesConfiguration = configuration.PoliciesConfiguration;
			policies.Roots = new Policy[policiesConfiguration.Trees.Length];
			for (int i = 0; i < policiesConfiguration.Trees.Length; i++) {
				// Each tree takes its enum value from its position in the configuration array.
				Policies.EnmPolicyTree tree = (Policies.EnmPolicyTree)i; 
				Midabex.Configuration.PolicyTreeConfiguration treeConfiguration = policiesConfiguration.Trees[i];

				Midabex.Configuration.PolicyList allConfigurations = treeConfiguration.Politicas;
				Dictionary<Midabex.Configuration.PolicyConfiguration, Policy> elements = new Dictionary<Midabex.Configuration.PolicyConfiguration, Policy>();
				// Primero crear todas las políticas
				foreach (Midabex.Configuration.PolicyConfiguration conf in allConfigurations.List) {
					Policy p = new Policy() {
						Name = tree + "_" + conf.Subtree + "_" + conf.Id,
						Tree = tree,
						Subtree = conf.Subtree,
						Id = conf.Id,
						NombreMostrado = conf.NombreMostrado,
						Description = conf.Descripcion,
						Cost = conf.Coste,
						Bought = conf.Comprada,
						DisabledSprite = conf.SpriteDeshabilitada,
						AvailableSprite = conf.SpriteDisponible,
						BoughtSprite = conf.SpriteComprada,
					};
					// Each policy gets newly constructed modifier configurations instead of the
					// list held by the configuration.
					List<Midabex.Configuration.ModifierConfiguration> modifiers = conf.Modifiers.List;
					p.Modifiers = new Midabex.Configuration.ModifierList();
					for (int j = 0; j < modifiers.Count; j++) {
						Midabex.Configuration.ModifierConfiguration modifier = modifiers[j];
						p.Modifiers.List.Add(new Midabex.Configuration.ModifierConfiguration(modifier));
					}

					// Keyed by the configuration object: on a repeat the first Policy is kept and
					// a warning is logged.
					if (elements.ContainsKey(conf)) {
						Debug.LogWarning("El id " + p.Name + " de la política " + p.NombreMostrado + " ya se ha definido antes en " + elements[conf].NombreMostrado);
					} else {
						elements.Add(conf, p);
					}
				}
				// Luego, conectar padres e hijos
				Policy root = null; // Para comprobar que hay una raíz
				// Parents are linked in a second pass, so a parent may be listed after its
				// children.
				foreach (var conf in allConfigurations.List) {
					Policy policy = elements[conf];
					Policy parent;
					if (conf.Parent != null && elements.TryGetValue(conf.Parent, out parent)) {
						policy.Parent = parent;
						parent.Children.Add(policy);
					} else {
						// A policy with no parent, or whose parent is not in this tree, becomes
						// the root; with several such policies the last one wins, and with none
						// the root stays null.
						root = policy;
					}
				}

				policies.Roots[i] = root;
			}

			return policies;
		}

		/// <summary>
		/// Each configured condition is turned into a Condition bound to this model, keeping the
		/// configured order.
		/// </summary>
		private void LoadCondiciones(Midabex.Configuration.RoundConfiguration configuration) {
			SuccessConditions = new List<Condition>();
			List<Midabex.Configuration.ConditionConfiguration> successConditions = configuration.SuccessConditions.List;
			foreach (Midabex.Configuration.ConditionConfiguration s in successConditions) {
				SuccessConditions.Add(s.GetCondition(this));
			}

			FailConditions = new List<Condition>();
			List<Midabex.Configuration.ConditionConfiguration> failConditions = configuration.FailConditions.List;
			foreach (Midabex.Configuration.ConditionConfiguration c in failConditions) {
				FailConditions.Add(c.GetCondition(this));
			}
		}

		private void UpdateConditions() {
			foreach (Condition condition in FailConditions) {
				// Every fail condition that holds raises its own event, so one tick can raise
				// several, followed by a Time ending if the simulation time is also over.
				if (condition.Check()) {
					FireSimulationShouldEnd(
						new SimulationEndEventArgs(SimulationEndEventArgs.EndCause.FailCondition, condition.ToString(false)));
				}
			}
			if (TimeManagement.AboveSimulationTime()) {
				FireSimulationShouldEnd(new SimulationEndEventArgs(SimulationEndEventArgs.EndCause.Time));
			}
		}

		public bool CheckSuccessConditions() {
			// All returns true for an empty list, so a round with no success conditions always
			// passes this check.
			return SuccessConditions.All(condition => condition.Check());
		}

		/// <summary>
		/// Gives the lowest fidelity threshold among the fail FidelityConditions for this
		/// territory, or null if there is none, e.g. thresholds 0.2 and 0.1 give 0.1.
		/// </summary>
		public float? GetMinFidelity(Territory territory) {
			float? min = null;
			foreach (Condition failCondition in FailConditions) {
				FidelityCondition fidelityCondition = failCondition as FidelityCondition;
				if (fidelityCondition == null) continue;
				if (min != null && min <= fidelityCondition.Fidelity) continue;
				if (territory == fidelityCondition.Territory) {
					min = fidelityCondition.Fidelity;
				}
			}
			return min;
		}

		/// <summary>
		/// Gives the highest fidelity threshold among the success FidelityConditions for this
		/// territory, or null if there is none.
		/// </summary>
		public float? GetMaxFidelity(Territory territory) {
			float? max = null;
			foreach (Condition successCondition in SuccessConditions) {
				FidelityCondition fidelityCondition = successCondition as FidelityCondition;
				if (fidelityCondition == null) continue;
				if (max != null && max >= fidelityCondition.Fidelity) continue;
				if (territory == fidelityCondition.Territory) {
					max = fidelityCondition.Fidelity;
				}
			}
			return max;
		}

		private bool LoadHappeningConfiguration(GameHappeningExecutorConfigurator config, GameHappeningList sucesos) {
			// The executor starts from the current simulation date, so TimeManagement must already
			// exist.
			happeningExecutor = config.CreateExecutor(sucesos, TimeManagement.GetCurrentDate());
			return happeningExecutor != null;
		}

		private void UpdateHappenings(float tick) {
			// Compares calendar dates only, so the executor runs at most once per simulated day
			// however many ticks fall in it.
			if(lastHappeningSimDay == TimeManagement.GetCurrentDate().Date) {
				return;
			}
			lastHappeningSimDay = TimeManagement.GetCurrentDate().Date;

			if (happeningExecutor != null) {
				happeningExecutor.Update(lastHappeningSimDay, this);
			}
		}

		public void AddGameHappenings(GameHappeningList sucesos) {
			happeningExecutor.AddGameHappenings(sucesos);
		}

		/// <summary>
		/// These methods and properties forward to WarManager, so they need LoadConfiguration to
		/// have run.
		/// </summary>
		public int WarPrice(SimulationModel.TerritoryNames territoryName) {
			return WarManager.WarPrice(territoryName);
		}

		public int PeacePrice(SimulationModel.TerritoryNames territoryName) {
			return WarManager.PeacePrice(territoryName);
		}

		public bool CanStartWar(TerritoryNames territory, out string failReason) {
			return WarManager.CanStartWar(territory, out failReason);
		}

		public bool CanSignPeace(TerritoryNames territory, out string failReason) {
			return WarManager.CanSignPeace(territory, out failReason);
		}

		public void StartWar(SimulationModel.TerritoryNames territoryName) {
			WarManager.StartWar(territoryName);
		}

		public void SignPeace(SimulationModel.TerritoryNames territoryName) {
			WarManager.SignPeace(territoryName);
		}

		public void BattleFinished(TerritoryNames territorio, bool won) {
			WarManager.BattleFinished(territorio, won);
		}

		public bool InWarWith(TerritoryNames territory) {
			return WarManager.InWarWith(territory);
		}

		public void AddBattleToWar(TerritoryNames territory, RetoExecutionComponent happening) {
			WarManager.AddBattleToWar(territory, happening);
		}

		public int GetActiveWars() {
			return WarManager.GetActiveWars();
		}

		public bool AllowWars { get { return WarManager.AllowWars; } }

		public WarManager.War GetWar(TerritoryNames territory) {
			return WarManager.GetWar(territory);
		}


		///     Recalculamos el score del jugador en base al resultado de la partida
		public void RecalculateScore(SimulationEndEventArgs.EndCause cause, bool won) {
			// Only territories still owned by Carlos count toward both the faithful and the
			// territory count.
			float fielesTotales = 0f;
			int territorios = 0;
			foreach (var territory in Territories) {
				if (territory.DeCarlos) {
					territorios++;
					fielesTotales += territory.TotalFieles;
				}
			}

			// ConfigurationBonus is added outside the division, e.g. bonus 50, multiplier 1, 20000
			// faithful, 4 territories, 2 challenges and a Time ending give 50 + 20000*4*3*1/1000 =
			// 290; any other cause with FinishBonus 1 doubles the product, giving 530.
			int score = Mathf.RoundToInt(ConfigurationBonus + MultiplicadorDePuntuacion  * fielesTotales * territorios  // Territories
			                             * (1 + RoundInfo.GetChallengeSuccess()) /*Challenges Completed*/
			                             * (cause == SimulationEndEventArgs.EndCause.Time ? 1 : 1 + FinishBonus)/*Bonus for completing*/
			                             / 1000f);

			// Integer division: a lost round keeps a fifth, rounded down, so 290 becomes 58.
			if (!won) score = score / 5;
			
			_score = new Score { Puntos = score, Estrellas = GetEstrellas(score) }; 
		}

		public Score GetScore () {
			return _score;
		}

		public int GetEstrellas (int puntuacion) {
			// Never returns fewer than 1 star, e.g. with thresholds 200 and 400, 290 points give
			// 2.
			if (puntuacion >= Puntuacion3Estrellas) return 3;
			return (puntuacion >= Puntuacion2Estrellas) ? 2 : 1;
		}
	}
}

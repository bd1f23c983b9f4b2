/*
 * Tracks the player's wars, at most three at once. Each war is a first-to-N series of battles
 * against one territory. StartWar or LoadWar registers a War, flags the territory EnGuerra and
 * schedules one battle as a timed challenge happening. BattleFinished records each result, then
 * either schedules the next battle or ends the war. SignPeace ends a war early and destroys any
 * battle component linked by AddBattleToWar. WarStarted and WarEnded fire on each change, war
 * music plays while any war is active, and the power-point prices of war, peace and battles are
 * computed here.
 */
namespace Midabex.Model {
using System;
using System.Collections.Generic;
using SmartLocalization;
using Midabex.Happenings;
using Midabex.Configuration;
using Midabex.Audio;

/********************************************************************************/

public class WarEventArgs : EventArgs {
   /// <summary>
   /// The affected war. For WarEnded it has already left the active list, so Won and Lost hold its
   /// final score.
   /// </summary>
   public WarManager.War War;

   public WarEventArgs(WarManager.War war) {
      War = war;
   }
}

/********************************************************************************/

public class WarManager {
   /********************************************************************************/
   [Serializable]
   public class War {
      /// <summary>
      /// Peace covers both a war still in progress and one that ended level, so it does not by
      /// itself mean peace was signed.
      /// </summary>
      public enum WarEndState {
         Won, Lost, Peace
      };

      #region Attributes.
      /// <summary>
      /// Key used by GetWar, RemoveWar and PeacePrice to find the war; only the first active war
      /// for a territory is ever matched.
      /// </summary>
      public SimulationModel.TerritoryNames Territorio;

      /// <summary>
      /// Live challenge component of the battle in progress, kept out of serialization. It is null
      /// until AddBattleToWar links one, including after LoadWar, and SignPeace destroys its
      /// GameObject.
      /// </summary>
      [NonSerialized]
      public RetoExecutionComponent BattleComponent;
      #endregion

      #region Constructors.
      public War(SimulationModel.TerritoryNames territorio, int battles) {
         Territorio = territorio;
         Battles    = battles;
         Won        = 0;
         Lost       = 0;
      }
      #endregion

      #region Properties.
      /// <summary>
      /// Wins or losses either side needs to end the war. With 3, whoever first reaches 3 wins or 3
      /// losses ends it, so at most 5 battles are fought.
      /// </summary>
      public int Battles { get; private set; }
      public int Won     { get; private set; }
      public int Lost    { get; private set; }

      public WarEndState State {
         get {
            // Unfinished wars read as Peace. A level finished war also reads as Peace, which with
            // Battles 0 is the state from the start.
            if (!Finished() || Tie()) {
               return WarEndState.Peace;
            }
            return Winning() ? WarEndState.Won : WarEndState.Lost;
         }
      }
      #endregion

      #region Interface.
      public void BattleWon() {
         Won++;
      }
      public void BattleLost() {
         Lost++;
      }

      public bool Finished() {
         return Won >= Battles || Lost >= Battles;
      }
      public bool Winning() {
         return Won > Lost;
      }
      public bool Losing() {
         return Lost > Won;
      }
      public bool Tie() {
         return Won == Lost;
      }

      /// <summary>
      /// The longest possible series is 2 * Battles - 1 battles, minus those already fought. With
      /// Battles 3, Won 1 and Lost 1: 6 - 1 - 1 - 1 = 3.
      /// </summary>
      public int MaxRemainingBattles() {
         return 2 * Battles - Won - Lost - 1;
      }

      /// <summary>
      /// Only a won war yields a command, which adds the territory and raises its fidelity by the
      /// shared static increment. Lost wars and Peace return null, so callers must handle null.
      /// </summary>
      public SimulationCommand GetCommand() {
         switch(State) {
            case WarEndState.Won:
            return new CompositeCommand {
               new AddTerritoryCommand(Territorio),
               new FidelityChangeCommand(Territorio, _warWonFidelityIncrement)
               };

            default:
            break;
         }
         return null;
      }

      /// <summary>
      /// Rebuilds a saved war with its score. The object initializer can set Won and Lost because
      /// their private setters are accessible inside War. BattleComponent starts null.
      /// </summary>
      public static implicit operator War(WarSaveData warSave) {
         return new War(warSave.Territory, warSave.Batttles) {
                                                                Won  = warSave.Won,
                                                                Lost = warSave.Lost
                                                             };
      }
      #endregion
   }

   #region Constants.
   /// <summary>
   /// Cap checked by CanStartWar; also used as the initial list capacity.
   /// </summary>
   private const int MAX_WARS = 3;
   #endregion

   #region Variables.
   private readonly int _minWaitTime;
   private readonly int _maxWaitTime;
   private readonly int _battleDuration;

   /// <summary>
   /// Static, so every War's GetCommand reads it, and each WarManager constructed overwrites it for
   /// all of them.
   /// </summary>
   private static float _warWonFidelityIncrement;

   private readonly SimulationModel _simulation;
   private readonly bool _allowWars;

   /// <summary>
   /// Active wars in start order, one entry per war until EndWar removes it.
   /// </summary>
   private List<War> _activeWars;

   /// <summary>
   /// Multiplier on the territory's PoderMilitar in CalculateBattlePrice; the next field is the
   /// flat term added to that product.
   /// </summary>
   private readonly float _coeficientePMPrecioBatalla;
   private readonly float _correctorIndepPrecioBatalla;
   #endregion

   #region Constructors.
   /// <summary>
   /// minWaitTime and maxWaitTime bound the random delay before each battle, which CreateBattle
   /// scales to game time. battleDuration is passed to each battle's GameHappeningDuration.
   /// </summary>
   public WarManager(SimulationModel simulation, bool allowWars, int minWaitTime, int maxWaitTime, int battleDuration, float warWonFidelityIncrement, float coeficientePmPrecioBatalla, float correctorIndepPrecioBatalla) {
      _simulation                = simulation;
      _allowWars                 = allowWars;
      _minWaitTime               = minWaitTime;
      _maxWaitTime               = maxWaitTime;
      _battleDuration            = battleDuration;
      _warWonFidelityIncrement   = warWonFidelityIncrement;
      _coeficientePMPrecioBatalla= coeficientePmPrecioBatalla;
      _correctorIndepPrecioBatalla= correctorIndepPrecioBatalla;

      _activeWars = new List<War>(MAX_WARS);
   }
   #endregion

   #region Properties.
   /// <summary>
   /// Only stored and exposed; none of the checks in this class read it.
   /// </summary>
   public bool AllowWars {
      get { return _allowWars; }
   }
   #endregion

   #region Events.
   public event EventHandler<WarEventArgs> WarStarted;
   /// <summary>
   /// Raised by StartWar and LoadWar after the war is registered and its first battle scheduled.
   /// </summary>
   protected void FireWarStartedEvent(WarEventArgs args) {
      if (WarStarted != null) {
         WarStarted(this, args);
      }
   }

   public event EventHandler<WarEventArgs> WarEnded;
   /// <summary>
   /// Public, unlike the start notifier. EndWar raises it only when a war was actually removed.
   /// </summary>
   public void FireWarEndedEvent(WarEventArgs args) {
      if (WarEnded != null) {
         WarEnded(this, args);
      }
   }
   #endregion

   #region Interface.
   /// <summary>
   /// Checks run in order, and the first failure sets a localized reason: too many wars, then the
   /// territory already at war, then too few available power points for WarPrice. Nothing is
   /// charged or changed here, and StartWar does not repeat these checks.
   /// </summary>
   public bool CanStartWar(SimulationModel.TerritoryNames territory, out string failReason) {
      failReason = string.Empty;

      if (_activeWars.Count >= MAX_WARS) {
         failReason = LanguageManager.Instance.GetTextValue("Game.War.Abort.Demasiadas");
         return false;
      }
      // EnGuerra is the per-territory flag that StartWar and LoadWar set and EndWar clears.
      if (_simulation.Territories[(int)territory].EnGuerra) {
         failReason = LanguageManager.Instance.GetTextValue("Game.War.Abort.Existe");
         return false;
      }
      // Compared with WarPrice; for example, PoderMilitar 2 needs at least 10 points.
      if (_simulation.PuntosDePoderDisponibles < WarPrice(territory)) {
         failReason = LanguageManager.Instance.GetTextValue("Game.War.Abort.Puntos");
         return false;
      }
      return true;
   }

   /// <summary>
   /// Peace needs the territory's war flag and enough points for PeacePrice, which grows with
   /// losses and remaining battles.
   /// </summary>
   public bool CanSignPeace(SimulationModel.TerritoryNames territory, out string failReason) {
      failReason = string.Empty;

      if (!_simulation.Territories[(int)territory].EnGuerra) {
         failReason = LanguageManager.Instance.GetTextValue("Game.War.Abort.Peace");
         return false;
      }

      if (_simulation.PuntosDePoderDisponibles < PeacePrice(territory)) {
         failReason = LanguageManager.Instance.GetTextValue("Game.War.Abort.Puntos");
         return false;
      }

      return true;
   }

   /// <summary>
   /// Expects CanStartWar to have passed, since it adds the war without checking the cap or an
   /// existing war.
   /// </summary>
   public void StartWar(SimulationModel.TerritoryNames territoryName) {
      Territory territory = _simulation.Territories[(int)territoryName];

      int battles = 0;
      // Battles needed follow military power: 1 gives 2, 2 gives 2 or 3 with even odds, and 3
      // gives 3. Any other value leaves 0, so Finished() is true at once.
      switch(territory.PoderMilitar) {
         case 1:
            battles = 2;
         break;

         case 2:
            battles = UnityEngine.Random.value < 0.5 ? 2 : 3;
         break;

         case 3:
            battles = 3;
         break;
      }

      War war = new War(territoryName, battles);
      // The war is registered before the battle is scheduled and the event fires, so handlers can
      // find it through GetWar.
      _activeWars.Add(war);

      territory.EnGuerra = true;

      // Only the first battle is scheduled here; BattleFinished schedules each later one.
      var battle = CreateBattle(territoryName);
      var list = new GameHappeningList();
      list.Sucesos.Add(battle);
      _simulation.AddGameHappenings(list);

      // enviar evento
      FireWarStartedEvent(new WarEventArgs(war));

      // A count of 1 means no other war was active, so music starts only with the first of
      // overlapping wars.
      if (_activeWars.Count == 1) {
         // Si es la primera guerra que comienza, activar la música
         DalteVexSoundManager.Instance.StartWarMusic();
      }
   }

   /// <summary>
   /// Restores a saved war with its score and schedules a battle with a fresh delay and price.
   /// BattleComponent stays null until AddBattleToWar.
   /// </summary>
   public void LoadWar(WarSaveData warSave) {
      // Uses the implicit WarSaveData conversion defined in War.
      War war = warSave;
      _activeWars.Add(war);

      Territory territory = _simulation.Territories[(int)warSave.Territory];
      territory.EnGuerra = true;

      var battle = CreateBattle(warSave.Territory);
      var list = new GameHappeningList();
      list.Sucesos.Add(battle);
      _simulation.AddGameHappenings(list);

      // enviar evento
      FireWarStartedEvent(new WarEventArgs(war));

      if (_activeWars.Count == 1) {
         // Si es la primera guerra que comienza, activar la música
         DalteVexSoundManager.Instance.StartWarMusic();
      }

   }

   /// <summary>
   /// Ends the war first, so the WarEnded event, achievement check and music update all run, then
   /// removes the pending battle.
   /// </summary>
   public void SignPeace(SimulationModel.TerritoryNames territoryName) {
      War war = EndWar(territoryName);

      // cancelar la batalla pendiente, si hay
      RetoExecutionComponent batallaPendiente = war.BattleComponent;
      // Unity's overloaded null check also treats an already destroyed component as null, so a
      // battle that is gone is skipped. The whole GameObject is destroyed, not just the component.
      if (batallaPendiente != null && batallaPendiente.gameObject != null) {
         UnityEngine.Object.Destroy(batallaPendiente.gameObject);
      }
   }
   #endregion

   #region Utility methods.
   /// <summary>
   /// Shared by SignPeace and BattleFinished. The territory flag is cleared even when no war is
   /// found.
   /// </summary>
   private War EndWar(SimulationModel.TerritoryNames territoryName) {
      Territory territory = _simulation.Territories[(int)territoryName];
      territory.EnGuerra = false;

      War war = RemoveWar(territoryName);

      // enviar evento
      if (war != null) {
         // Handlers receive a war already removed from the list, so GetWar returns null for it.
         FireWarEndedEvent(new WarEventArgs(war));
      }

      // achievement!
      if (war != null && war.State == War.WarEndState.Won) {
         // Only a finished war with more wins counts; peace signed mid-war reads as Peace here.
         AchievementController.Instance.TerritorioConquistado(territoryName);
      }

      // Stops the music once the last active war ends, mirroring the start check.
      if (_activeWars.Count == 0) {
         // Si era la última guerra que acaba, desactivar la música
         DalteVexSoundManager.Instance.StopWarMusic();
      }
      return war;
   }

   /// <summary>
   /// Removes the first matching war and returns it, or returns null when none matches.
   /// </summary>
   private War RemoveWar(SimulationModel.TerritoryNames territoryName) {
      for (int i = 0; i < _activeWars.Count; i++) {
         if (_activeWars[i].Territorio == territoryName) {
            War war = _activeWars[i];
            _activeWars.RemoveAt(i);
            return war;
         }
      }
      return null;
   }

   /// <summary>
   /// Builds one battle as a challenge happening with a random start delay and a power-point goal
   /// from CalculateBattlePrice. Its success and failure results report a battle won or lost for
   /// this territory.
   /// </summary>
   private GameHappeningDescription CreateBattle(SimulationModel.TerritoryNames territoryName) {
      GameHappeningDescription happening = UnityEngine.ScriptableObject.CreateInstance<GameHappeningDescription>();

      // Información básica de la guerra/Batalla
      happening.HappeningName = new LocalizedString {key = "Game.Battle.Name"};
      happening.HappeningType = GameHappeningType.Challenge;
      happening.Description   = new LocalizedString { key = "Game.Battle.Description" };
      happening.HappeningPolicy = GameHappeningDescription.EnmHappeningPolicy.Batalla;
      happening.AvailableSince = GameMilestone.FIRST_RELEASE;
      happening.IsWar = true;

      // Programación de la Batalla
      TimeManagement tm = _simulation.TimeManagement;
      // Unity's integer Range excludes the maximum, so with 10 and 20 the delay is 10 to 19.
      double delay = UnityEngine.Random.Range(_minWaitTime,_maxWaitTime);
      // The delay is scaled by RealTimeConverter and added to the current game date. With delay 12
      // and converter 3600, the battle cannot begin before 12 game hours from now.
      System.DateTime notBefore = tm.GetCurrentDate() + TimeSpan.FromSeconds(delay * tm.RealTimeConverter);
      happening.NotBefore = notBefore;

      // La guerra no puede ocurrir más tarde del 2015
      happening.NotAfter  = new DateConfiguration(31,MonthName.Diciembre,2015);

      // No hay condiciones previas
      happening.Preconds  = new GameHappeningPreconditionList();

      // Territorio en el que lanzar la batalla
      happening.LaunchedIn = territoryName;

      // Duración de la batalla
      happening.Duration = new GameHappeningDuration(_battleDuration, false);

      // Objetivos del reto (request)
      happening.Objetivo = new GameChallengueGoal {
                              // El único objetivo es LlenarHucha.
                              Objetivo = GameChallengueGoal.GoalType.LlenarHucha,
                              PuntosAConseguir = CalculateBattlePrice(territoryName),
                           };

      // Resultados del reto (request)
      happening.SuccessList.list = new List<GameHappeningResult> {
                                      new GameHappeningResult {
                                         Tipo = GameHappeningResult.GameHappeningResultType.WinBattleInWar,
                                         Territorio = territoryName
                                      },
                                   };

      happening.FailureList.list = new List<GameHappeningResult> {
                                      new GameHappeningResult {
                                         Tipo = GameHappeningResult.GameHappeningResultType.LoseBattleInWar,
                                         Territorio = territoryName
                                      },
                                   };

      return happening;
   }

   /// <summary>
   /// Rounded sum of the coefficient times PoderMilitar, the flat corrector and one point per
   /// million inhabitants. Coefficient 10, PoderMilitar 2, corrector 5 and 3,000,000 people give 20
   /// + 5 + 3 = 28. Reads the territory through the global game model rather than _simulation.
   /// </summary>
   private int CalculateBattlePrice(SimulationModel.TerritoryNames territoryName) {
      SimulationModel simulationModel = GameMgr.Instance.GameModel.Simulation;
      Territory territory = simulationModel.Territories[(int)territoryName];
      return UnityEngine.Mathf.RoundToInt(_coeficientePMPrecioBatalla * territory.PoderMilitar + _correctorIndepPrecioBatalla + territory.Poblacion*0.000001f);
   }

   /// <summary>
   /// Records one battle result, then either schedules the next battle or ends the war. With
   /// Battles 2, a win, a loss and a win bring Won to 2, so the war ends as Won.
   /// </summary>
   public void BattleFinished(SimulationModel.TerritoryNames territorio, bool won) {
      War war = GetWar(territorio);

      // A result for a territory with no active war is only logged.
      if (war == null) {
         GameMgr.Warning("Notificación de fin de batalla para una guerra inexistente contra " + territorio);
         return;
      }

      if (won) {
         war.BattleWon();
      } else {
         war.BattleLost();
      }

      // Each new battle gets its own delay and price; the war's BattleComponent is not cleared
      // here.
      if (!war.Finished()) {
         var battle = CreateBattle(territorio);
         var list = new GameHappeningList();
         list.Sucesos.Add(battle);
         _simulation.AddGameHappenings(list);
      } else {
         EndWar(territorio);
      }
   }

   /// <summary>
   /// Linear scan, short because at most MAX_WARS wars are active; returns the first match or null.
   /// </summary>
   public War GetWar(SimulationModel.TerritoryNames territory) {
      foreach(var war in _activeWars) {
         if (war.Territorio == territory) {
            return war;
         }
      }
      return null;
   }

   public bool InWarWith(SimulationModel.TerritoryNames territory) {
      return GetWar(territory) != null;
   }

   /// <summary>
   /// Links the running challenge to the war so SignPeace can destroy it; ignored when no war is
   /// active for the territory.
   /// </summary>
   public void AddBattleToWar(SimulationModel.TerritoryNames territory, RetoExecutionComponent component) {
      War war = GetWar(territory);
      if (war != null) {
         war.BattleComponent = component;
      }
   }
   #endregion
   #region Calculo de precios
   /// <summary>
   /// Obtiene la cantidad de puntos de poder necesarios para iniciar una guerra
   /// </summary>
   /// <param name="territoryName"></param>
   /// <returns></returns>
   public int WarPrice(SimulationModel.TerritoryNames territoryName) {
      SimulationModel simulationModel = GameMgr.Instance.GameModel.Simulation;
      Territory territory = simulationModel.Territories[(int)territoryName];
      int pm = territory.PoderMilitar;
      float dificultadTerritorio = 5;
      // Power times a fixed difficulty of 5, so PoderMilitar 3 costs 15 points.
      return (int)(pm * dificultadTerritorio);
   }

   /// <summary>
   /// Obtiene la cantidad de puntos de poder necesarios para declarar la paz.
   /// </summary>
   /// <param name="territoryName"></param>
   /// <returns></returns>
   public int PeacePrice(SimulationModel.TerritoryNames territoryName) {
      // With no active war, peace costs nothing.
      War war = GetWar(territoryName);
      if (war == null) {
         return 0;
      }
      // Weights are 2 per win, 10 per loss and 5 per battle still possible. With Battles 3, Won 1
      // and Lost 2, remaining is 6 - 1 - 2 - 1 = 2, so peace costs 2 + 20 + 10 = 32.
      return (2 * war.Won + 10 * war.Lost + 5 * war.MaxRemainingBattles());
   }
   #endregion
   #region Getters compatibilidad
   /// <summary>
   /// Obtiene el número de guerras activas (en guerra).
   /// </summary>
   /// <returns></returns>
   public int GetActiveWars() {
      return _activeWars.Count;
   }

   /// <summary>
   /// Obtiene el Enumerable de guerras.
   /// </summary>
   /// <returns></returns>
   public IEnumerable<War> GetActiveWarsList() {
      // Returns the live list, not a copy. It reflects later starts and ends, and starting or
      // ending a war while enumerating it makes the enumerator throw.
      return _activeWars;
   }
   #endregion
}
}

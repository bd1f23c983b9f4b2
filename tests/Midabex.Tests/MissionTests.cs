/*
 * Exercises a running mission of the first period: the clock, power points and tacks, territory
 * loss and smoke, challenges and dispatches, and the map and statistics screens, plus a few pieces
 * built on their own. StartMission starts on a fresh device, marks the named allies as used, loads
 * Mision1 for P1 in Facil, lets change edit the mission before the game scene loads and raises the
 * time scale to 10. It returns the simulation that the tests then drive. The helpers find objects
 * by name with GameObject.Find, check the GUI manager's current screen, and bound each wait at
 * 3000.
 */
using System;
using System.IO;
using System.Linq;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Territorio = Midabex.Model.SimulationModel.TerritoryNames;

public class MissionTests
{
    // Starts the game on a new device and goes into a mission as the menu sends the player there; change edits the
    // mission's data first, as the designer would in the inspector.
    internal static SimulationModel StartMission(Action<RoundConfiguration> change = null, params string[] aliados)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        GameScene.Register();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        var gameMgr = GameMgr.Instance;
        var personajes = gameMgr.GameConfiguration.Personajes;
        // Each ally is found by asset name; Single throws if no character, or more than one, has
        // that name.
        foreach (var aliado in aliados) personajes.SetUsado(personajes.Personajes.Single(p => p.name == aliado));
        gameMgr.NextMissionConfiguration = Resources.Load<RoundConfiguration>("Mision1");
        // change gets the loaded asset after it is set as the next mission but before the scene
        // loads, so its edits are part of the mission that starts.
        change?.Invoke(gameMgr.NextMissionConfiguration);
        // The period and difficulty are set here directly, since the menu is skipped.
        gameMgr.CurrentEpochData.Id = Periodo.EnumPeriodId.P1;
        gameMgr.Dificultad = EnmDificultad.Facil;
        gameMgr.LoadScene(GameMgr.SCENE_GAME);
        EngineLoop.Run(2);
        // The time scale is raised only after the two frames that load the scene, and it speeds up
        // every wait that follows.
        Time.timeScale = 10;
        return gameMgr.GameModel.Simulation;
    }

    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    internal static void Click(string name) => Find<Button>(name).onClick.Invoke();
    /// <summary>
    /// Current compares the manager's current GUI with the IManagedGUI component on the given
    /// object.
    /// </summary>
    internal static bool Current(GameObject gui) => GUIManager.Instance.CurrentGUI == gui.GetComponent<IManagedGUI>();
    internal static bool RunUntil(Func<bool> cond) => EngineLoop.RunUntil(cond, 3000);

    [Fact]
    public void AMissionRunsItsClockAndTerritoriesAndAPickedTackAddsItsPoints()
    {
        var sim = StartMission();
        // Territories is indexed by the TerritoryNames value cast to int.
        var castilla = sim.Territories[(int)Territorio.Castilla];
        float fieles = castilla.TotalFieles;
        // The mission starts with 10 power points.
        Assert.Equal("10", Find<Text>("PuntosDePoder").text);

        ChinchetaComponent chincheta = null;
        // The assignment inside the condition keeps the first tack found once one appears.
        Assert.True(RunUntil(() => (chincheta = UnityEngine.Object.FindObjectOfType<ChinchetaComponent>()) != null));
        Assert.Same(castilla, chincheta.Territory);
        Assert.Equal(Find<RectTransform>("Castilla").anchoredPosition, ((RectTransform)chincheta.transform).anchoredPosition);
        // The tack's sprite is named Chincheta_ followed by Castilla's Religion, Economia or
        // Estamentos value.
        Assert.Contains(chincheta.ChinchetaImage.sprite.name, new[] { castilla.Religion.ToString(), castilla.Economia.ToString(), castilla.Estamentos.ToString() }.Select(a => "Chincheta_" + a));
        int puntos = chincheta.Puntos;
        Assert.True(puntos >= 1);
        Assert.True(castilla.PuntosDePoderReservados < 1);
        chincheta.GetComponent<Button>().onClick.Invoke();
        // Picking the tack adds its points to the available pool. A 3-point tack gives 13 from the
        // starting 10, and the label shows it one frame later.
        Assert.True(RunUntil(() => sim.PuntosDePoderDisponibles == 10 + puntos));
        EngineLoop.Step();
        Assert.Equal((10 + puntos).ToString(), Find<Text>("PuntosDePoder").text);

        Assert.True(castilla.TotalFieles > fieles);
        Assert.True(sim.TimeManagement.GetCurrentDate() > new DateTime(1517, 1, 1));
        // The time slider shows elapsed seconds over total seconds, compared to 3 decimal places.
        Assert.Equal(sim.TimeManagement.CurrentTimeSeconds / sim.TimeManagement.DurationInSeconds, Find<Slider>("SliderTiempo").value, 3);
        // Castilla's overlay shows its Fidelizado1 sprite, while Aragon's overlay is fully
        // transparent.
        Assert.Equal("Castilla_Fidelizado1", Find<Transform>("Castilla").Find("Background/Overlay").GetComponent<Image>().sprite.name);
        Assert.Equal(0f, Find<Transform>("Aragon").Find("Background/Overlay").GetComponent<Image>().color.a);
    }

    [Fact]
    public void ThePowerPointsLabelWaitsQuietlyForAGame()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU));
        // A PuntosDePoder label created on the menu, where no game is running, must run two frames
        // without logging an exception.
        int errores = 0;
        Action<LogType, string> contar = (type, text) => { if (type == LogType.Exception) errores++; };
        Debug.Logged += contar;
        new GameObject("PuntosDePoder", typeof(Text), typeof(PuntosDePoderController));
        EngineLoop.Run(2);
        Debug.Logged -= contar;
        Assert.Equal(0, errores);
    }

    [Fact]
    public void TheFullHUDBackgroundIsFoundInEitherPlaceOfItsSheet()
    {
        EngineLoop.Reset();
        // A data folder under temp holds the sprite-sheet listing with the two background names,
        // one per line. GetFondoHUD(true) must return FondoHUD_Completo and false must return
        // FondoHUD_Parcial.
        Application.dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
        File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "FondoCaracteristicasPaises_SPRITE.txt"), "FondoHUD_Parcial\nFondoHUD_Completo\n");
        Assert.Equal("FondoHUD_Completo", Midabex.Util.HUDManagerHelper.GetFondoHUD(true).name);
        Assert.Equal("FondoHUD_Parcial", Midabex.Util.HUDManagerHelper.GetFondoHUD(false).name);
    }

    [Fact]
    public void AMissedTackLosesItsPointsAndTheTerritoryLaunchesAnotherLater()
    {
        var sim = StartMission();
        ChinchetaComponent chincheta = null;
        Assert.True(RunUntil(() => (chincheta = UnityEngine.Object.FindObjectOfType<ChinchetaComponent>()) != null));
        float segundos = sim.TimeManagement.CurrentTimeSeconds;
        // Left alone, the tack disappears, the pool stays at 10 and Castilla waits for a while.
        // The next tack comes more than 6 game seconds after the first appeared.
        Assert.True(RunUntil(() => chincheta == null));
        Assert.Equal(10f, sim.PuntosDePoderDisponibles);
        Assert.True(sim.Territories[(int)Territorio.Castilla].TiempoEsperaChincheta > 0);
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<ChinchetaComponent>() != null));
        Assert.True(sim.TimeManagement.CurrentTimeSeconds - segundos > 6);
    }

    [Fact]
    public void TheMapShowsTheChosenTerritoryOrTheEmpireWithTheirStatisticsAndTooltips()
    {
        var sim = StartMission();
        var castilla = sim.Territories[(int)Territorio.Castilla];
        EngineLoop.Step();
        Assert.Equal("Empire", Find<Text>("NombreEstado").text);
        // With no territory chosen, both fidelity sliders show the empire-wide share and no
        // MarcadorMax exists.
        Assert.Equal(sim.GetPorcentajeFielesDeCarlos(), Find<Slider>("Canvas/PanelSliderFidelidad/SliderFidelidad").value, 3);
        Assert.Equal(sim.GetPorcentajeFielesDeCarlos(), Find<Slider>("SliderFidelidadMapa").value, 3);
        Assert.Null(GameObject.Find("MarcadorMax"));
        Click("BotonEstadisticas");
        Assert.True(Current(GameScene.EstadisticasImperio));
        Assert.Equal("Catholics", Find<Text>("CanvasEstadisticasImperio/TrianguloReligion/TextGrande").text);
        Assert.Equal("Win the faith of 60% of Castile.", Find<Text>("CanvasEstadisticasImperio/Objetivos").text);

        // Turning on Castilla's toggle chooses it. The HUD then shows its attributes and its
        // fidelity, and MarcadorMax appears at 0.6, the 60% in Castile's goal.
        Find<Toggle>("Castilla").isOn = true;
        EngineLoop.Step();
        Assert.Equal("Castile", Find<Text>("NombreEstado").text);
        Assert.Equal("Atrib_Catolicos", HUDManager.Instance.ImageReligion.sprite.name);
        Assert.Equal("Militar_2", HUDManager.Instance.IconoMilitar.sprite.name);
        Assert.Equal(castilla.PorcentajeFieles, Find<Slider>("Canvas/PanelSliderFidelidad/SliderFidelidad").value, 3);
        Assert.Equal(0.6f, Find<Slider>("MarcadorMax").value);
        Click("BotonEstadisticas");
        Assert.True(Current(GameScene.Estadisticas));
        Assert.Equal("Castile", Find<Text>("CanvasEstadisticas/Nombre").text);
        Assert.Equal(Mathf.RoundToInt(100 * castilla.PorcentajeFieles) + "%", Find<Text>("CanvasEstadisticas/Fieles").text);

        var puntos = Find<EventTrigger>("PuntosDePoder");
        // The tooltip opens 30 units above the press, at (100, 130) for a press at (100, 100), and
        // is destroyed on release.
        puntos.OnPointerDown(new PointerEventData(null) { position = new Vector2(100, 100) });
        Assert.Equal("Power points", Find<Text>("Canvas/Tooltips/Tooltip/Text").text);
        Assert.Equal(new Vector2(100, 130), ((RectTransform)Find<Transform>("Tooltip")).anchoredPosition);
        puntos.OnPointerUp(new PointerEventData(null));
        Assert.Null(GameObject.Find("Tooltip"));
    }

    [Fact]
    public void AFallingTerritorySmokesAndIsLostUnderItsThreshold()
    {
        // Territories can be lost under 27% fidelity, and the test expects a starting
        // interior-policy value of -10 to drag Castilla below it.
        var sim = StartMission(m =>
        {
            m.PerderTerritorios = true;
            m.FidelidadParaPerder = 0.27f;
            m.DificultadFacil.Atributos.ValorInicialPoliticaInterior.StartingValue = -10;
        });
        var causas = new System.Collections.Generic.List<SimulationEndEventArgs.EndCause>();
        // The end causes are recorded as SimulationShouldEnd fires.
        sim.SimulationShouldEnd += (s, e) => causas.Add(e.Cause);
        var castilla = sim.Territories[(int)Territorio.Castilla];
        var humo = Find<TerritoryAnimationController>("Animation_Castilla");
        Assert.True(RunUntil(() => humo.conHumo));
        Assert.True(Find<TerritoryComponent>("Castilla").Burning);
        Assert.True(humo.GetComponent<Animator>().GetBool("Humo"));
        Assert.True(castilla.DeCarlos);

        // Losing Castilla shows FinalReto, and one frame later a FailCondition end is recorded.
        // The smoke then stops.
        Assert.True(RunUntil(() => !castilla.DeCarlos));
        Assert.True(castilla.PorcentajeFieles < 0.27f);
        Assert.True(Current(GameScene.FinalReto));
        Assert.Equal("Castile is lost", Find<Text>("CanvasFinalReto/Titulo").text);
        EngineLoop.Step();
        Assert.Contains(SimulationEndEventArgs.EndCause.FailCondition, causas);
        Assert.True(RunUntil(() => !humo.conHumo));
    }

    [Fact]
    public void ClosingALostTerritoryAppliesNoEarlierChallengeResultAgain()
    {
        var sim = StartMission(m =>
        {
            m.PerderTerritorios = true;
            m.FidelidadParaPerder = 0.25f;
            m.Territories.Aragón.Fieles = 200000;
        });
        var castilla = sim.Territories[(int)Territorio.Castilla];
        // The first challenge is paid and its result closed before Castilla's external increments
        // are counted, so any increment after that would come from applying the result again.
        Assert.True(RunUntil(() => Current(GameScene.InfoReto)));
        EngineLoop.Step();
        Click("CanvasInfoReto/ButtonSumar");
        Click("CanvasFinalReto/ButtonCerrar");
        EngineLoop.Step();
        int subidas = 0;
        castilla.ExternalFielesIncrement += (s, e) => subidas++;

        // Adding Aragon through a command and losing it shows a second FinalReto. Closing that one
        // must not raise Castilla's faithful.
        sim.ExecuteCommand(new AddTerritoryCommand(Territorio.Aragon));
        Assert.True(RunUntil(() => Current(GameScene.FinalReto)));
        Assert.Equal("Aragon is lost", Find<Text>("CanvasFinalReto/Titulo").text);
        Click("CanvasFinalReto/ButtonCerrar");
        EngineLoop.Run(2);
        Assert.Equal(0, subidas);
    }

    [Fact]
    public void AChallengeIsPaidOnScreenAndItsResultAppliedOnCloseAndADispatchWaitsForItsPolicy()
    {
        var despacho = (Midabex.Happenings.GameHappeningDescription)null;
        var sim = StartMission(m =>
        {
            despacho = Resources.Load<Midabex.Happenings.GameHappeningDescription>("Sucesos/DespachoComercio");
            // The dispatch gets an extra precondition, the Comercio policy with no subtree, so it
            // cannot come until that policy is approved.
            despacho.Preconds.list.Add(new Midabex.Happenings.GameHapenningPrecondition
                { Tipo = Midabex.Happenings.GameHapenningPrecondition.PrecondType.HasPolicy, Tree = Policies.EnmPolicyTree.Comercio, Subtree = Policies.EnmPolicySubtree.Ninguno });
        });
        var castilla = sim.Territories[(int)Territorio.Castilla];
        Assert.True(RunUntil(() => Current(GameScene.InfoReto)));
        // The first challenge arrives on 1 February 1517.
        Assert.Equal(new DateTime(1517, 2, 1), sim.TimeManagement.GetCurrentDate().Date);
        Assert.StartsWith("A new school in ", Find<Text>("CanvasInfoReto/Titulo").text);
        Assert.Equal("Pay 5 power points", Find<Text>("CanvasInfoReto/Objetivo").text);
        EngineLoop.Step();
        Assert.True(Find<Button>("CanvasInfoReto/ButtonSumar").interactable);
        float pp = sim.PuntosDePoderDisponibles;
        Click("CanvasInfoReto/ButtonSumar");
        // Paying takes the 5 points at once and shows the won result, but the result is applied
        // only on close. Castilla's faithful then rise by at least 5% of its population.
        Assert.Equal(pp - 5, sim.PuntosDePoderDisponibles);
        Assert.True(Current(GameScene.FinalReto));
        Assert.Equal("The challenge is won.", Find<Text>("CanvasFinalReto/ContenidoDefault/Global").text);
        Assert.Equal(1, sim.RoundInfo.GetChallengeSuccess());
        float fieles = castilla.TotalFieles;
        Click("CanvasFinalReto/ButtonCerrar");
        Assert.True(Current(GameScene.Canvas));
        EngineLoop.Step();
        Assert.True(castilla.TotalFieles >= fieles + 0.05f * castilla.Poblacion);
        Assert.Equal(0, Find<Transform>("PanelRetos").childCount);

        // Past 1 April 1517 no dispatch has come without the policy; approving Comercio's first
        // policy brings exactly one.
        Assert.True(RunUntil(() => sim.TimeManagement.GetCurrentDate() > new DateTime(1517, 4, 1)));
        Assert.Empty(sim.Despachos);
        sim.Policies.FindPolicy(Policies.EnmPolicyTree.Comercio, Policies.EnmPolicySubtree.Ninguno, 0).Approve();
        Assert.True(RunUntil(() => sim.Despachos.Count == 1));
        Assert.Equal("Suceso.DespachoComercio", sim.Despachos[0].Nombre.key);
    }

    [Fact]
    public void TheRandomExecutorFiresAtItsProbabilityAndAnUnpaidChallengeFailsAtItsDeadline()
    {
        // With probability 1 and at most 1000 between events, the random executor brings a
        // challenge on 1 February 1517. Left unpaid, it ends lost at its deadline.
        var sim = StartMission(m => m.HappeningsExecutor = new GameHappeningExecutorConfigurator
            { Tipo = ExecutorType.RandomExecutor, MaxActiveEvents = 3, MaximumTimeBetweenEvents = 1000, ProbabilityOfHappening = 1 });
        Assert.True(RunUntil(() => Current(GameScene.InfoReto)));
        Assert.Equal(new DateTime(1517, 2, 1), sim.TimeManagement.GetCurrentDate().Date);
        Assert.True(RunUntil(() => Current(GameScene.FinalReto)));
        Assert.Equal("The challenge is lost.", Find<Text>("CanvasFinalReto/ContenidoDefault/Global").text);
        Assert.Equal(0, sim.RoundInfo.GetChallengeSuccess());
    }

    [Fact]
    public void AChallengeWhosePreviousChallengeIsUnsetStillComes()
    {
        // A HasHappenningSuccess precondition with no earlier challenge set must not stop
        // RetoCultura from coming.
        StartMission(m => Resources.Load<GameHappeningDescription>("Sucesos/RetoCultura").Preconds.list.Add(
            new GameHapenningPrecondition { Tipo = GameHapenningPrecondition.PrecondType.HasHappenningSuccess }));
        Assert.True(RunUntil(() => Current(GameScene.InfoReto)));
    }

    [Fact]
    public void AFidelityChallengeWhoseTimeRunsOutAsItsGoalIsMetEndsOnce()
    {
        // The mission runs with an empty happening list, and the challenge execution is built by
        // hand on the simulation's clock.
        var sim = StartMission(m => m.Sucesos = new GameHappeningList());
        var reto = Resources.Load<GameHappeningDescription>("Sucesos/RetoCultura");
        reto.Objetivo = new GameChallengueGoal { Objetivo = GameChallengueGoal.GoalType.ConseguirFieles,
            FielesAConseguir = new ReinoYPorcentaje { Reino = Territorio.Castilla, PorcentajeFieles = 0.1f } };
        var ejecucion = new RetoFidelizacionExecution(reto, sim.TimeManagement, null);
        var fines = new System.Collections.Generic.List<RetoExecution.EnmFinishType>();
        ejecucion.RetoFinishCondition += (s, e) => fines.Add(e.FinishType);
        // The goal is 10% of Castilla, and one Update of 1000 reaches the deadline in a single
        // call. The finish event must fire exactly once, carrying the execution's final state.
        ejecucion.Update(1000f);
        Assert.Equal(ejecucion.State, Assert.Single(fines));
    }

    [Fact]
    public void OnlyFollowersChangedBetweenTicksCountAsASuddenChange()
    {
        var territorio = new Territory(1000, 500);
        var cambios = new System.Collections.Generic.List<double>();
        territorio.TendencyTracker.SuddenFidelityChange += (s, e) => cambios.Add(e.porcentajeCambio);
        // A first tick with no change set reports nothing. Setting the faithful to 700 with
        // SetFielesNoIncrement between ticks then reports a single change of 20.0.
        territorio.IncrementTotals(1f);
        Assert.Empty(cambios);
        territorio.SetFielesNoIncrement(700);
        territorio.IncrementTotals(1f);
        Assert.Equal(new[] { 20.0 }, cambios);
    }

    [Fact]
    public void TheModelsTimeScaleHastensTheClockUntilItEndsTheMissionAtItsDuration()
    {
        var sim = StartMission();
        var causas = new System.Collections.Generic.List<SimulationEndEventArgs.EndCause>();
        sim.SimulationShouldEnd += (s, e) => causas.Add(e.Cause);
        // At a model time scale of 50, the end by time has to arrive within 100 steps.
        GameMgr.Instance.GameModel.TimeScale = 50;
        Assert.True(EngineLoop.RunUntil(() => causas.Count > 0, 100));
        Assert.Equal(SimulationEndEventArgs.EndCause.Time, causas[0]);
        // The end comes on or after 31 December 1520. One step later the time slider is full, its
        // fill is red and AvisoGuerra's alpha is below 1.
        Assert.True(sim.TimeManagement.GetCurrentDate() >= new DateTime(1520, 12, 31));
        EngineLoop.Step();
        Assert.Equal(1f, Find<Slider>("SliderTiempo").value);
        Assert.Equal(Color.red, Find<Image>("Canvas/SliderTiempo/Fill").color);
        Assert.True(Find<Image>("AvisoGuerra").color.a < 1);
    }
}

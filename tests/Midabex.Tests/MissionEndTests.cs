/*
 * Plays a mission of the first period to its end and checks the end screen, the kept record, the
 * reported leaderboard score and the logged analytics event. Start wraps
 * MissionTests.StartMission: it also registers the end-screen and mission-list scenes and collects
 * every Debug message into Log. Analytics picks the analytics lines for one event name out of Log.
 * Finished reads GameFinishController's flag, so RunUntil(Finished) waits for the mission's end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midabex.Configuration;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MissionTests;

public class MissionEndTests
{
    // A mission of the first period in king mode, with the end screen and the mission list to go back to.
    internal static SimulationModel Start(Action<RoundConfiguration> change = null, params string[] aliados)
    {
        // Log is static and shared by the tests. Clearing it, and removing the handler before
        // adding it, keeps a single subscription and only this mission's messages.
        Log.Clear();
        Debug.Logged -= OnLogged;
        Debug.Logged += OnLogged;
        // The two scenes are registered inside the change callback, which StartMission runs before
        // loading the game scene, so they are ready when the mission ends. The caller's change
        // runs after them.
        return StartMission(mision => { EndScreenScene.Register(); MisionesScene.Register(); change?.Invoke(mision); }, aliados);
    }

    static readonly List<string> Log = new List<string>();
    static void OnLogged(LogType type, string text) => Log.Add(text);
    /// <summary>
    /// An analytics line is matched by the text "): event " followed by the event name.
    /// </summary>
    static IEnumerable<string> Analytics(string evento) => Log.Where(l => l.Contains("): event " + evento));

    static bool Finished() => GameFinishController.Instance.GameFinished;

    [Fact]
    public void TimeOverWithTheGoalMetShowsTheVictoryKeepsTheRecordAndTheMissionListShowsIt()
    {
        var sim = Start(null, "Cortes");
        // A time scale of 100 runs the mission to its time limit quickly; with Cortes as ally the
        // test expects the goal met by then.
        Time.timeScale = 100;
        Assert.True(RunUntil(Finished));
        var fin = GameFinishController.Instance.FinPartidaDescription;
        var mision = GameMgr.Instance.NextMissionConfiguration;
        Assert.True(fin.Exito);
        Assert.Equal(sim.GetScore().Puntos, fin.Puntos);
        Assert.True(Current(GameObject.Find(EndScreenScene.FINAL)));
        Assert.Equal("Victory", Find<Text>("Titulo").text);
        Assert.Equal(sim.SuccessConditions.Single().ToString(true), Find<Text>("Objetivos").text);
        Assert.Equal(fin.Puntos + " points", Find<Text>("Puntos").text);
        // Exactly one multiplier line is shown, reading x1.1; no Multiplicador1 exists.
        Assert.Equal("x1.1", Find<Text>("Multiplicador0").text);
        Assert.Null(GameObject.Find("Multiplicador1"));

        // The stars come one after another, as many as the score earns.
        for (int i = 0; i < 5; i++) { EndScreenScene.PlayStars(); EngineLoop.Step(); }
        // A star whose Animator has been disabled has finished playing. Their count must equal the
        // earned stars, and the last earned star shows the on sprite.
        var estrellas = Find<PanelEstrellasController>("PanelEstrellas").Estrellas;
        Assert.Equal(fin.Estrellas, estrellas.Count(e => !e.GetComponent<Animator>().enabled));
        Assert.Equal("estrella_on", estrellas[fin.Estrellas - 1].GetComponent<Image>().sprite.name);

        Assert.Equal(mision.GetEstrellas(EnmDificultad.Facil), fin.Estrellas);
        // The score is reported to the leaderboard Get builds for Facil, P1 and 0.
        Assert.Contains(new KeyValuePair<string, long>(CharlieLeaderboards.Get(EnmDificultad.Facil, Periodo.EnumPeriodId.P1, 0), fin.Puntos), Social.ReportedScores);
        Assert.EndsWith("event MisionFinalizada/Mision1/Facil." + fin.Estrellas + "/" + fin.Puntos, Analytics("MisionFinalizada").Single());
        // After the end, the clock must not advance over 10 more frames, and the end event must
        // not be logged a second time.
        float segundos = sim.TimeManagement.CurrentTimeSeconds;
        EngineLoop.Run(10);
        Assert.Equal(segundos, sim.TimeManagement.CurrentTimeSeconds);
        Assert.Single(Analytics("MisionFinalizada"));

        Click("BotonContinuar");
        Assert.True(RunUntil(() => Application.loadedLevelName == MisionesScene.NAME));
        EngineLoop.Run(2);
        // In the mission list, the played mission's toggle is found by its label, and it shows the
        // new score and the same number of lit stars.
        var toggle = UnityEngine.Object.FindObjectsOfType<ToggleCampanaController>().Single(t => t.MainLabel.text == mision.Nombre);
        Assert.Equal(fin.Puntos.ToString(), toggle.TextPuntos.text);
        Assert.Equal(fin.Estrellas, toggle.PanelLogrosController.Stars.Count(s => s.sprite.name == "estrella_on"));

        // The record outlives the game.
        SaveResumeTests.Restart();
        // After Restart, loading the asset again reads the score stored for Facil.
        Assert.Equal(fin.Puntos, Resources.Load<RoundConfiguration>("Mision1").GetPuntuacion(EnmDificultad.Facil));
    }

    [Fact]
    public void AFailConditionEndsTheMissionOnceInDefeatAndKeepsNoRecord()
    {
        // With territory loss on and the threshold at 0.5, the mission is expected to end in
        // defeat once no territory is left.
        Start(mision => { mision.PerderTerritorios = true; mision.FidelidadParaPerder = 0.5f; });
        Assert.True(RunUntil(Finished));
        var fin = GameFinishController.Instance.FinPartidaDescription;
        Assert.False(fin.Exito);
        Assert.Equal("No lands are left", fin.Explicacion);
        Assert.Equal("Defeat", Find<Text>("Titulo").text);
        Assert.Equal("No lands are left", Find<Text>("Objetivos").text);
        // A missing panel gives null, and Assert.False passes on it through the object's bool
        // conversion, so a defeat shows no multipliers.
        Assert.False(GameObject.Find("PanelMultiplicadores"));
        EngineLoop.Run(10);
        Assert.Single(Analytics("MisionFinalizada"));
        // A defeat neither marks the mission passed for Facil nor reports a score.
        Assert.False(GameMgr.Instance.NextMissionConfiguration.Superado(EnmDificultad.Facil));
        Assert.Empty(Social.ReportedScores);
    }

    [Fact]
    public void AnAllysScoreMultiplierOfAnotherPeriodIsNeitherCountedNorShownAndKeepsItsPeriodWhenJoined()
    {
        ModifierConfiguration multiplicador = null;
        var sim = Start(mision =>
        {
            mision.PerderTerritorios = true;
            mision.FidelidadParaPerder = 0.5f;
            // Single throws unless exactly one character is marked used, here Cortes. Its first
            // modifier is moved to P2.
            multiplicador = GameMgr.Instance.GameConfiguration.Personajes.Usados.Single().Modificadores.List[0];
            multiplicador.Periodo = Periodo.EnumPeriodId.P2;
        }, "Cortes");
        // Because the modifier's period, P2, is not the mission's P1, the score multiplier stays
        // at 1.
        Assert.Equal(1f, sim.MultiplicadorDePuntuacion);
        Assert.True(RunUntil(Finished));
        Assert.False(GameObject.Find("PanelMultiplicadores"));
        // Joining the modifier with itself keeps the period P2.
        Assert.Equal(Periodo.EnumPeriodId.P2, new CompositeModifierConfiguration(multiplicador, multiplicador).Periodo);
    }

    [Fact]
    public void QuittingEndsTheMissionInDefeatWithTheGoalsNotMetAndLeavesNoSave()
    {
        var sim = Start();
        EngineLoop.Run(20);
        // Twenty frames in, quitting ends the mission as a defeat whose explanation is the unmet
        // success condition.
        Click("BotonSalir");
        var fin = GameFinishController.Instance.FinPartidaDescription;
        Assert.False(fin.Exito);
        Assert.Equal(sim.SuccessConditions.Single().ToString(true), fin.Explicacion);
        Assert.Equal("Defeat", Find<Text>("Titulo").text);
        // One step later the game model is gone, and exiting the application afterwards must leave
        // no campaign save.
        EngineLoop.Step();
        Assert.False(GameMgr.Instance.GameModel);
        GameMgr.Instance.ExitApplication();
        Assert.False(SaveGame.ExistsSave(RoundConfiguration.EnmConfigurationType.Campaign));
    }

    [Fact]
    public void ALostChallengeWhoseFailureIsGameOverEndsTheMissionWhenItsResultIsClosed()
    {
        // The mission's happenings are replaced by the single RetoRevuelta challenge, whose
        // failure ends the game.
        Start(mision => mision.Sucesos.Sucesos = new List<Midabex.Happenings.GameHappeningDescription> { Resources.Load<Midabex.Happenings.GameHappeningDescription>("Sucesos/RetoRevuelta") });
        Assert.True(RunUntil(() => Current(GameScene.FinalReto)));
        var contenido = GameScene.FinalReto.GetComponentInChildren<FinalContenidoDefaultController>();
        Assert.Equal("The challenge is lost.", contenido.TextGlobal.text);
        Assert.Equal(" - The empire falls\n", contenido.TextObjetivos.text);
        // The mission is not finished while the challenge's result is on screen; closing it ends
        // the mission with the challenge's explanation.
        Assert.False(Finished());
        Click("ButtonCerrar");
        Assert.True(Finished());
        Assert.Equal("Not paid", GameFinishController.Instance.FinPartidaDescription.Explicacion);
        Assert.True(Current(GameObject.Find(EndScreenScene.FINAL)));
    }

    [Fact]
    public void ALostChestChallengeShowsItsDiceBeforeTheGameOver()
    {
        Start(mision => mision.Sucesos.Sucesos = new List<Midabex.Happenings.GameHappeningDescription> { Resources.Load<Midabex.Happenings.GameHappeningDescription>("Sucesos/RetoCofre") });
        Assert.True(RunUntil(() => Current(GameScene.FinalReto)));
        var cerrar = Find<Button>("ButtonCerrar");
        // The close button stays disabled while the result plays and becomes interactable later;
        // only then are the dice slider and the failure text checked.
        Assert.False(cerrar.interactable);
        Assert.True(RunUntil(() => cerrar.interactable));
        var batalla = GameScene.FinalReto.GetComponentInChildren<FinalContenidoBatallaController>();
        Assert.Equal(0f, batalla.SliderAnimation.GetComponent<Slider>().value);
        Assert.Equal("<color='red'>Failure</color>", batalla.TextoResultado.text);
        Assert.Equal(" - The empire falls\n", batalla.TextoObjetivos.text);
        Click("ButtonCerrar");
        Assert.Equal("Chest not filled", GameFinishController.Instance.FinPartidaDescription.Explicacion);
    }
}

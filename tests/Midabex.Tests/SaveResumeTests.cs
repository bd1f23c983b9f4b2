/*
 * Checks that a game left running is saved on exit and restored at the next start: campaign
 * missions through the menu's confirmation, free rounds through the free-mode screen. Each test
 * plays, records simulation values and calls ExitApplication. It then starts again on the same
 * persistent data path, through Restart or FreeModeTests.StartUp, and compares the values. A save
 * that is resumed, or declined and then replaced by a new mission, is removed, so a later start no
 * longer offers it. One test checks a single territory's followers restored from
 * TerritorySaveData.
 */
using System.Linq;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Store;
using UnityEngine;
using Xunit;
using static MissionTests;
using Territorio = Midabex.Model.SimulationModel.TerritoryNames;

public class SaveResumeTests
{
    const RoundConfiguration.EnmConfigurationType CAMPANA = RoundConfiguration.EnmConfigurationType.Campaign;
    const RoundConfiguration.EnmConfigurationType LIBRE = RoundConfiguration.EnmConfigurationType.Free;

    // The game starts again on the same device, with the menu that offers the saved game, and runs to the menu.
    internal static void Restart()
    {
        // The data path is kept across Reset and put back, so the new run reads the same saved
        // files as the one before.
        string datos = Application.persistentDataPath;
        EngineLoop.Reset();
        Application.persistentDataPath = datos;
        SplashScene.Load();
        // Scene builders are registered after the splash loads; EndScreenScene's entry makes the
        // Game scene get built with its end-of-mission objects.
        SaveGameScene.Register();
        EndScreenScene.Register();
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU));
        // Two more frames let the menu settle on its first GUI, which callers check right away.
        EngineLoop.Run(2);
    }

    [Fact]
    public void AMissionLeftRunningIsOfferedAtTheNextStartAndResumesWhereItWasLeft()
    {
        var sim = MissionEndTests.Start(mision => MidabexStoreController.Instance.giftFirstMissionCharacter(), "Adriano");
        RetoExecutionComponent reto = null;
        // Waits for the first challenge and wins it, so that RetoCultura ends up among the saved
        // successes.
        Assert.True(RunUntil(() => (reto = Object.FindObjectOfType<RetoExecutionComponent>()) != null));
        reto.ShowRetoInfo();
        Click("ButtonSumar");
        Assert.True(RunUntil(() => Current(GameScene.FinalReto)));
        Click("ButtonCerrar");
        sim.Policies.FindPolicy(Policies.EnmPolicyTree.Cultura, Policies.EnmPolicySubtree.Ninguno, 0).Approve();
        sim.StartWar(Territorio.Aragon);
        EngineLoop.Run(20);
        // Values taken after 20 frames of play with a war running and a policy bought; the resumed
        // game must match them exactly.
        float segundos = sim.TimeManagement.CurrentTimeSeconds, puntos = sim.PuntosDePoderDisponibles;
        float fieles = sim.Territories[(int)Territorio.Castilla].TotalFieles;
        int batallas = sim.GetWar(Territorio.Aragon).Battles;
        GameMgr.Instance.ExitApplication();
        Assert.True(SaveGame.ExistsSave(CAMPANA));

        Restart();
        // The menu opens on the confirmation rather than its canvas because a campaign save
        // exists.
        Assert.Equal(SaveGameScene.CONFIRMACION, GUIManager.Instance.CurrentGUIName);
        Click("BotonContinuarPartida");
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME));
        sim = GameMgr.Instance.GameModel.Simulation;
        Assert.Equal(segundos, sim.TimeManagement.CurrentTimeSeconds);
        Assert.Equal(puntos, sim.PuntosDePoderDisponibles);
        Assert.Equal(fieles, sim.Territories[(int)Territorio.Castilla].TotalFieles);
        Assert.True(sim.Policies.FindPolicy(Policies.EnmPolicyTree.Cultura, Policies.EnmPolicySubtree.Ninguno, 0).Bought);
        // The character gifted before the mission is the only one used after loading.
        Assert.Equal("Adriano", GameMgr.Instance.GameConfiguration.Personajes.Usados.Single().name);
        Assert.Equal(batallas, sim.GetWar(Territorio.Aragon).Battles);
        // Continuing consumes the save: it is gone once the game has loaded.
        Assert.False(SaveGame.ExistsSave(CAMPANA));
        // The war's next battle comes after its wait, and the won challenge never again.
        EngineLoop.Run(10);
        Assert.Null(Object.FindObjectOfType<RetoExecutionComponent>());
        RetoExecutionComponent batalla = null;
        // The first challenge to appear after resuming must be the Aragon battle.
        Assert.True(RunUntil(() => (batalla = Object.FindObjectOfType<RetoExecutionComponent>()) != null));
        Assert.Equal(Territorio.Aragon, batalla.RetoExecution.LaunchedIn);
        EngineLoop.Run(300);
        Assert.DoesNotContain(Object.FindObjectsOfType<RetoExecutionComponent>(), r => r.RetoExecution.Description.name == "RetoCultura");

        // Left again, the game still holds the challenge won before.
        GameMgr.Instance.ExitApplication();
        // The new save lists exactly one success, the one carried over from the first session.
        Assert.Equal(new[] { "RetoCultura" }, SaveGame.Load(CAMPANA).HappeningSuccess);
    }

    // A territory conquered before the save resumes with its saved followers; the initial bonus came with the conquest.
    [Fact]
    public void AConqueredTerritoryResumesWithTheFollowersItWasSavedWith()
    {
        var portugal = new Territory(1000, 100) { InitialIncrement = 200 };
        portugal.LoadSaveData(new TerritorySaveData { Fidelity = 400, MaxTotalFidelity = 400, CurrentFidelityIncrement = 10, DeCarlos = true });
        // Worked numbers: saved fidelity 400 plus one second at increment 10 gives 410. The
        // InitialIncrement of 200 ends at 0 and is not added, so the total is 410, not 610.
        portugal.IncrementTotals(1f);
        Assert.Equal(410f, portugal.TotalFieles);
        Assert.Equal(0f, portugal.InitialIncrement);
    }

    [Fact]
    public void AFreeRoundLeftRunningResumesAsAFreeRoundAndIsSavedAsOneAgain()
    {
        FreeModeTests.StartUp();
        // The play button is clicked only once it has become interactable.
        Assert.True(RunUntil(() => Find<UnityEngine.UI.Button>("BotonJugar").interactable));
        Click("BotonJugar");
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME));
        EngineLoop.Run(20);
        var sim = GameMgr.Instance.GameModel.Simulation;
        float segundos = sim.TimeManagement.CurrentTimeSeconds, puntos = sim.PuntosDePoderDisponibles;
        // Every territory's three attributes are kept as tuples, compared element by element after
        // resuming.
        var atributos = sim.Territories.Select(t => (t.Religion, t.Economia, t.Estamentos)).ToList();
        GameMgr.Instance.ExitApplication();
        Assert.True(SaveGame.ExistsSave(LIBRE));

        // Started again on the same data path, so the free save is found.
        FreeModeTests.StartUp(Application.persistentDataPath);
        Click("BotonContinuarLibre");
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME));
        sim = GameMgr.Instance.GameModel.Simulation;
        Assert.Equal(LIBRE, sim.ConfigurationType);
        Assert.Equal(segundos, sim.TimeManagement.CurrentTimeSeconds);
        Assert.Equal(puntos, sim.PuntosDePoderDisponibles);
        Assert.Equal(atributos, sim.Territories.Select(t => (t.Religion, t.Economia, t.Estamentos)));
        Assert.NotSame(Resources.Load<RoundConfiguration>("Mision1"), GameMgr.Instance.NextMissionConfiguration);
        GameMgr.Instance.ExitApplication();
        Assert.True(SaveGame.ExistsSave(LIBRE));
        // Exiting the resumed round writes only the free save; the campaign slot stays empty.
        Assert.False(SaveGame.ExistsSave(CAMPANA));
    }

    [Fact]
    public void AMissionOfALaterPeriodResumesInItsPeriod()
    {
        MissionEndTests.Start();
        // The mission is reloaded as Mision3 in period P2 before playing, so the save holds that
        // period.
        GameMgr.Instance.NextMissionConfiguration = Resources.Load<RoundConfiguration>("Mision3");
        GameMgr.Instance.CurrentEpochData.Id = Periodo.EnumPeriodId.P2;
        GameMgr.Instance.LoadScene(GameMgr.SCENE_GAME);
        EngineLoop.Run(20);
        GameMgr.Instance.ExitApplication();

        Restart();
        Click("BotonContinuarPartida");
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME));
        // The period comes back from the save, and GetNumMision reads 0 after resuming.
        Assert.Equal(Periodo.EnumPeriodId.P2, GameMgr.Instance.CurrentEpochData.Id);
        Assert.Equal(0, GameMgr.Instance.GetNumMision());
    }

    [Fact]
    public void ASavedGameDeclinedIsDroppedByTheNextNewMission()
    {
        MissionEndTests.Start();
        EngineLoop.Run(20);
        GameMgr.Instance.ExitApplication();

        Restart();
        // Declining returns to the menu canvas but keeps the save file.
        Click("BotonCerrarPartida");
        Assert.Equal(MenuScene.CANVAS, GUIManager.Instance.CurrentGUIName);
        Assert.True(SaveGame.ExistsSave(CAMPANA));
        GameMgr.Instance.NextMissionConfiguration = Resources.Load<RoundConfiguration>("Mision2");
        GameMgr.Instance.LoadScene(GameMgr.SCENE_GAME);
        Assert.True(RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME));
        // The new mission starts from time 0 instead of from the save, and starting it deletes the
        // save.
        Assert.Equal(0f, GameMgr.Instance.GameModel.Simulation.TimeManagement.CurrentTimeSeconds);
        Assert.False(SaveGame.ExistsSave(CAMPANA));

        Restart();
        // With no save left, the next start opens straight on the menu canvas.
        Assert.Equal(MenuScene.CANVAS, GUIManager.Instance.CurrentGUIName);
    }
}

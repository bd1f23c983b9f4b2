using System;
using System.IO;
using System.Linq;
using Midabex.Configuration;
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
        foreach (var aliado in aliados) personajes.SetUsado(personajes.Personajes.Single(p => p.name == aliado));
        gameMgr.NextMissionConfiguration = Resources.Load<RoundConfiguration>("Mision1");
        change?.Invoke(gameMgr.NextMissionConfiguration);
        gameMgr.CurrentEpochData.Id = Periodo.EnumPeriodId.P1;
        gameMgr.Dificultad = EnmDificultad.Facil;
        gameMgr.LoadScene(GameMgr.SCENE_GAME);
        EngineLoop.Run(2);
        Time.timeScale = 10;
        return gameMgr.GameModel.Simulation;
    }

    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    internal static void Click(string name) => Find<Button>(name).onClick.Invoke();
    internal static bool Current(GameObject gui) => GUIManager.Instance.CurrentGUI == gui.GetComponent<IManagedGUI>();
    internal static bool RunUntil(Func<bool> cond) => EngineLoop.RunUntil(cond, 3000);

    [Fact]
    public void AMissionRunsItsClockAndTerritoriesAndAPickedTackAddsItsPoints()
    {
        var sim = StartMission();
        var castilla = sim.Territories[(int)Territorio.Castilla];
        float fieles = castilla.TotalFieles;
        Assert.Equal("10", Find<Text>("PuntosDePoder").text);

        ChinchetaComponent chincheta = null;
        Assert.True(RunUntil(() => (chincheta = UnityEngine.Object.FindObjectOfType<ChinchetaComponent>()) != null));
        Assert.Same(castilla, chincheta.Territory);
        Assert.Equal(Find<RectTransform>("Castilla").anchoredPosition, ((RectTransform)chincheta.transform).anchoredPosition);
        Assert.Contains(chincheta.ChinchetaImage.sprite.name, new[] { castilla.Religion.ToString(), castilla.Economia.ToString(), castilla.Estamentos.ToString() }.Select(a => "Chincheta_" + a));
        int puntos = chincheta.Puntos;
        Assert.True(puntos >= 1);
        Assert.True(castilla.PuntosDePoderReservados < 1);
        chincheta.GetComponent<Button>().onClick.Invoke();
        Assert.True(RunUntil(() => sim.PuntosDePoderDisponibles == 10 + puntos));
        EngineLoop.Step();
        Assert.Equal((10 + puntos).ToString(), Find<Text>("PuntosDePoder").text);

        Assert.True(castilla.TotalFieles > fieles);
        Assert.True(sim.TimeManagement.GetCurrentDate() > new DateTime(1517, 1, 1));
        Assert.Equal(sim.TimeManagement.CurrentTimeSeconds / sim.TimeManagement.DurationInSeconds, Find<Slider>("SliderTiempo").value, 3);
        Assert.Equal("Castilla_Fidelizado1", Find<Transform>("Castilla").Find("Background/Overlay").GetComponent<Image>().sprite.name);
        Assert.Equal(0f, Find<Transform>("Aragon").Find("Background/Overlay").GetComponent<Image>().color.a);
    }

    [Fact]
    public void AMissedTackLosesItsPointsAndTheTerritoryLaunchesAnotherLater()
    {
        var sim = StartMission();
        ChinchetaComponent chincheta = null;
        Assert.True(RunUntil(() => (chincheta = UnityEngine.Object.FindObjectOfType<ChinchetaComponent>()) != null));
        float segundos = sim.TimeManagement.CurrentTimeSeconds;
        Assert.True(RunUntil(() => chincheta == null));
        Assert.Equal(10f, sim.PuntosDePoderDisponibles);
        Assert.True(sim.Territories[(int)Territorio.Castilla].TiempoEsperaChincheta > 0);
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<ChinchetaComponent>() != null));
        Assert.True(sim.TimeManagement.CurrentTimeSeconds - segundos > 6);
    }
}

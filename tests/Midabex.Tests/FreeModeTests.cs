/*
 * Tests the free mode: the menu's free-mode panel has FreeModeConfigurationComponent generate a
 * round, keeps its play and generate buttons off while generating, shows a selected territory's
 * attributes in the HUD, and plays the round in the game scene. AssertBalanced holds each
 * generated round to a balance rule across its territories. The second test also checks that
 * generating leaves the campaign asset Mision1 as it was.
 */
using System;
using System.IO;
using System.Linq;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Model.FreeMode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FreeModeTests
{
    // The start-up (on a new device, or again on the one given) up to the menu with its free-mode panel; one frame wakes the panel's buttons.
    internal static void StartUp(string datos = null)
    {
        EngineLoop.Reset();
        // Passing a folder reuses a device's saved data; otherwise a new random folder stands for
        // a new device.
        Application.persistentDataPath = datos ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        MenuScene.Register(FreeModeScene.Build);
        GameScene.Register();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        EngineLoop.Step();
        GUIManager.Instance.SetCurrentGUIName(FreeModeScene.NAME);
        EngineLoop.Step();
    }

    static Button Boton(string name)
    {
        return GameObject.Find(name).GetComponent<Button>();
    }

    static void AssertBalanced(RoundConfiguration round)
    {
        // For each of religion, economy and estates, counts how many territories take each of the
        // values 0, 1 and 2; the spread of these counts may be at most 1.
        var territorios = round.Territories.Cast<TerritoryConfiguration>().ToList();
        foreach (var valores in new Func<TerritoryConfiguration, int>[] { t => (int)t.Religion, t => (int)t.Economia, t => (int)t.Estamentos })
        {
            var cuenta = Enumerable.Range(0, 3).Select(v => territorios.Count(t => valores(t) == v)).ToList();
            // For example, counts of 3, 2 and 2 pass with a spread of 1, while 4, 2 and 1 fail
            // with 3.
            Assert.InRange(cuenta.Max() - cuenta.Min(), 0, 1);
        }
    }

    [Fact]
    public void AGeneratedMissionIsShownAndPlayedAsAFreeRound()
    {
        StartUp();
        var jugar = Boton("BotonJugar");
        // The play button turns on once the first round is generated, waited for with a limit of
        // 200.
        Assert.True(EngineLoop.RunUntil(() => jugar.interactable, 200));

        var ronda = FreeModeConfigurationComponent.Instance.LastConfigurationGenerated;
        Assert.Equal(RoundConfiguration.EnmConfigurationType.Free, ronda.ConfigurationType);
        AssertBalanced(ronda);
        var francia = ronda.Territories.GetTerritoryConfiguration(SimulationModel.TerritoryNames.Francia);

        // Selecting France's toggle activates the HUD, whose attribute sprites are named after
        // France's generated values.
        GameObject.Find("Francia").GetComponent<Toggle>().isOn = true;
        var hud = FreeModeHUDManager.Instance;
        Assert.True(hud.IsHUDActive);
        Assert.Equal("Atrib_" + francia.Religion, hud.ImageReligion.sprite.name);
        Assert.Equal("Atrib_" + francia.Estamentos, hud.ImageEstamentos.sprite.name);
        Assert.Equal("Atrib_" + francia.Economia, hud.ImageEconomia.sprite.name);
        Assert.Equal("Militar_3", hud.IconoMilitar.sprite.name);
        // The fidelity slider must equal 100000 / 15000000 to 6 decimal places.
        Assert.Equal(100000f / 15000000f, hud.SliderFidelity.value, 6);

        jugar.onClick.Invoke();
        EngineLoop.Run(2);
        Assert.Equal(GameMgr.SCENE_GAME, Application.loadedLevelName);
        var simulation = GameMgr.Instance.GameModel.Simulation;
        Assert.Equal(RoundConfiguration.EnmConfigurationType.Free, simulation.ConfigurationType);
        var territorio = simulation.Territories[(int)SimulationModel.TerritoryNames.Francia];
        Assert.Equal(francia.Religion, territorio.Religion);
        Assert.Equal(francia.Economia, territorio.Economia);
        Assert.Equal(francia.Estamentos, territorio.Estamentos);
        // After 100 frames the game clock must read about 2 seconds, so each frame adds about 0.02
        // s of game time.
        EngineLoop.Run(100);
        Assert.InRange(simulation.TimeManagement.CurrentTimeSeconds, 1.9f, 2.1f);
    }

    [Fact]
    public void AnotherMissionKeepsTheButtonsOffWhileItIsGeneratedAndLeavesTheBaseAsItWas()
    {
        StartUp();
        var generador = FreeModeConfigurationComponent.Instance;
        Assert.True(EngineLoop.RunUntil(() => !generador.Generating, 200));
        var primera = generador.LastConfigurationGenerated;
        int avisos = 0;
        generador.NewConfigurationGenerated += (s, e) => avisos++;

        // A round may come out balanced at once; the player presses again until one takes frames.
        int pulsaciones = 0;
        do
        {
            Boton("BotonGenerar").onClick.Invoke();
            pulsaciones++;
            EngineLoop.Step();
        } while (!generador.Generating && pulsaciones < 10);
        Assert.True(generador.Generating);
        Assert.False(Boton("BotonGenerar").interactable);
        Assert.False(Boton("BotonJugar").interactable);

        Assert.True(EngineLoop.RunUntil(() => Boton("BotonGenerar").interactable && Boton("BotonJugar").interactable, 200));
        // Each press raises NewConfigurationGenerated once, including presses that finished at
        // once.
        Assert.Equal(pulsaciones, avisos);
        var segunda = generador.LastConfigurationGenerated;
        Assert.NotSame(primera, segunda);
        // The latest round also becomes the game's next mission.
        Assert.Same(segunda, GameMgr.Instance.NextMissionConfiguration);
        AssertBalanced(segunda);

        // Generating must not write into loaded assets: Mision1 keeps its campaign type and
        // Castile keeps its Catholic, interior and nobility values.
        var castilla = Resources.Load<RoundConfiguration>("Mision1").Territories.GetTerritoryConfiguration(SimulationModel.TerritoryNames.Castilla);
        Assert.Equal(RoundConfiguration.EnmConfigurationType.Campaign, Resources.Load<RoundConfiguration>("Mision1").ConfigurationType);
        Assert.Equal((SimulationModel.EnmReligion.Catolicos, SimulationModel.EnmEconomia.Interior, SimulationModel.EnmEstamentos.Nobleza),
            (castilla.Religion, castilla.Economia, castilla.Estamentos));
    }
}

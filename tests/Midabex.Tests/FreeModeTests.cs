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
    static void StartUp()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        SplashScene.Load();
        FreeModeScene.Register();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
    }

    [Fact]
    public void AGeneratedMissionIsShownAndPlayed()
    {
        Debug.Logged += (t, m) => Console.WriteLine("LOG " + t + " " + m);
        StartUp();
        var jugar = GameObject.Find("BotonJugar").GetComponent<Button>();
        EngineLoop.Step();
        Console.WriteLine("gen " + FreeModeConfigurationComponent.Instance.Generating + " interact " + jugar.interactable);
        Assert.True(EngineLoop.RunUntil(() => jugar.interactable, 200));
        Console.WriteLine("frames " + Time.frameCount);
        var config = FreeModeConfigurationComponent.Instance.LastConfigurationGenerated;
        foreach (var t in config.Territories) Console.WriteLine(t.Name + " " + t.Religion + " " + t.Economia + " " + t.Estamentos);
        GameObject.Find("Francia").GetComponent<Toggle>().isOn = true;
        var hud = FreeModeHUDManager.Instance;
        Console.WriteLine(hud.ImageReligion.sprite?.name + " " + hud.ImageEconomia.sprite?.name + " " + hud.IconoMilitar.sprite?.name + " " + hud.SliderFidelity.value + " " + hud.IsHUDActive);
        jugar.onClick.Invoke();
        EngineLoop.Run(5);
        Console.WriteLine(Application.loadedLevelName + " " + GameMgr.Instance.GameModel.Simulation.ConfigurationType);
        foreach (var t in GameMgr.Instance.GameModel.Simulation.Territories) Console.WriteLine(t.Name + " " + t.Religion + " " + t.Economia + " " + t.Estamentos);
    }
}

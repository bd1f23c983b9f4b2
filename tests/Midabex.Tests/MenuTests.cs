using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Analytics;
using Midabex.Configuration;
using Midabex.Model;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // Starts the game on a new device with the scenes of the menu, the missions, the loading screen and the game, and runs it to the menu.
    static void StartGame()
    {
        EngineLoop.Reset();
        StoreEvents.OnSoomlaStoreInitialized = StoreEvents.OnRestoreTransactionsStarted = delegate { };
        StoreEvents.OnItemPurchased = delegate { };
        StoreEvents.OnMarketPurchaseCancelled = delegate { };
        StoreEvents.OnRestoreTransactionsFinished = delegate { };
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        MenuScene.Register();
        MisionesScene.Register();
        LoadSceneScene.Register();
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = () => new GameObject("GameModel", typeof(GameModel), typeof(LoadNextScene));
        SplashScene.Load();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        EngineLoop.Run(2);
    }

    static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;

    // The player taps a button or a toggle; the game runs a frame.
    static void Click(string name)
    {
        ((IPointerClickHandler)Find(name).GetComponent<Selectable>()).OnPointerClick(new PointerEventData(EventSystem.current));
        EngineLoop.Step();
    }

    [Fact]
    public void MenuScreensSwitchAndADifficultyOpensTheMissions()
    {
        StartGame();
        var gui = GUIManager.Instance;
        Assert.Same(gui, GameMgr.Instance.GUIManager);
        Assert.Equal(MenuScene.CANVAS, gui.CurrentGUIName);
        Assert.True(Find("Fondo").activeSelf);
        Assert.Same(Find("BotonRey"), EventSystem.current.currentSelectedGameObject);

        Click("BotonInfo");
        Assert.Equal(MenuScene.INFO, gui.CurrentGUIName);
        Assert.True(Find(MenuScene.CANVAS).activeSelf);
        var info = Find(MenuScene.INFO).transform;
        Click("BotonPersonajes");
        Assert.False(info.Find("PaginaJuego").gameObject.activeSelf);
        Click("BotonCerrar");
        Assert.False(info.Find("PaginaPersonajes").gameObject.activeSelf);
        Click("BotonVolver");
        Assert.False(info.gameObject.activeSelf);

        for (int i = 0; i < 3; i++) Click("Logo");
        Assert.Equal(MenuScene.DEBUG, gui.CurrentGUIName);
        gui.SetCurrentGUIName(MenuScene.CANVAS);

        EngineLoop.Run(100);
        Assert.True(Find("Fondo").GetComponent<Image>().color.r < 1f);

        var log = new System.Collections.Generic.List<string>();
        Debug.Logged += (type, message) => log.Add(message);
        Click("BotonEmperador");
        EngineLoop.Run(2);
        Assert.Equal(MisionesScene.NAME, Application.loadedLevelName);
        Assert.Equal(EnmDificultad.Normal, GameMgr.Instance.Dificultad);
        Assert.Contains(log, message => message.EndsWith("event ModoEmperador/Normal//0"));
        Assert.Equal("Youth", Find("P1").GetComponentInChildren<Text>().text);
    }
}

/*
 * Drives the main menu, the mission list, the loading screen and the application's animator states
 * through simulated taps and frame steps. StartGame sets up a fresh device, gives the store events
 * empty handlers, registers the scenes and runs to the menu. OpenMissions builds on it: it edits
 * the period and mission data before a difficulty button is pressed, so the mission list shows
 * those edits. Tap sends a pointer click to a button's or toggle's Selectable and steps one frame,
 * so each assertion after a Click sees that click's effect.
 */
using System.IO;
using System.Linq;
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
        // Assigning, rather than adding, replaces any handlers left on these static events, so
        // store callbacks during the run do nothing here.
        StoreEvents.OnSoomlaStoreInitialized = StoreEvents.OnRestoreTransactionsStarted = delegate { };
        StoreEvents.OnItemPurchased = delegate { };
        StoreEvents.OnMarketPurchaseCancelled = delegate { };
        StoreEvents.OnRestoreTransactionsFinished = delegate { };
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        MenuScene.Register();
        MisionesScene.Register();
        LoadSceneScene.Register();
        // The game's scene, with the end screen's continue button.
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = () =>
        {
            GameScene.Build();
            // The bare LoadNextScene named BotonContinuar lets tests call Load on it after a
            // mission, as the end screen's button would.
            new GameObject("BotonContinuar", typeof(LoadNextScene));
        };
        SplashScene.Load();
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        // Two more frames after the menu loads let its screens settle before any test looks for
        // buttons.
        EngineLoop.Run(2);
    }

    /// <summary>
    /// First throws when no Transform has the name, so a missing object fails the test at the
    /// lookup itself.
    /// </summary>
    static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;

    // The player taps a button or a toggle; the game runs a frame.
    static void Click(string name) => Tap(Find(name).transform);

    static void Tap(Transform t)
    {
        ((IPointerClickHandler)t.GetComponent<Selectable>()).OnPointerClick(new PointerEventData(EventSystem.current));
        EngineLoop.Step();
    }

    [Fact]
    public void MenuScreensSwitchAndADifficultyOpensTheMissions()
    {
        StartGame();
        var gui = GUIManager.Instance;
        // The GUIManager singleton is the same object GameMgr holds, so either reference sees the
        // screen switches.
        Assert.Same(gui, GameMgr.Instance.GUIManager);
        Assert.Equal(MenuScene.CANVAS, gui.CurrentGUIName);
        Assert.True(Find("Fondo").activeSelf);
        // The King button starts selected when the menu opens.
        Assert.Same(Find("BotonRey"), EventSystem.current.currentSelectedGameObject);

        Click("BotonInfo");
        Assert.Equal(MenuScene.INFO, gui.CurrentGUIName);
        Assert.True(Find(MenuScene.CANVAS).activeSelf);
        // The info screen is kept as a Transform so its pages can still be reached with
        // Transform.Find while the clicks switch between them.
        var info = Find(MenuScene.INFO).transform;
        Click("BotonPersonajes");
        Assert.False(info.Find("PaginaJuego").gameObject.activeSelf);
        Click("BotonCerrar");
        Assert.False(info.Find("PaginaPersonajes").gameObject.activeSelf);
        Click("BotonVolver");
        Assert.False(info.gameObject.activeSelf);

        EngineLoop.Run(100);
        // After 100 frames the red channel of the background image has dropped below 1.
        Assert.True(Find("Fondo").GetComponent<Image>().color.r < 1f);

        var log = new System.Collections.Generic.List<string>();
        // Every message logged from here on is collected, so the analytics line written when a
        // difficulty is chosen can be matched by its ending.
        Debug.Logged += (type, message) => log.Add(message);
        Click("BotonEmperador");
        EngineLoop.Run(2);
        Assert.Equal(MisionesScene.NAME, Application.loadedLevelName);
        // The Emperor button selects Normal difficulty; OpenMissions relies on the same mapping,
        // with King as Facil.
        Assert.Equal(EnmDificultad.Normal, GameMgr.Instance.Dificultad);
        Assert.Contains(log, message => message.EndsWith("event ModoEmperador/Normal//0"));
        // P1 is the first period tab, and its label is the first period's English name.
        Assert.Equal("Youth", Find("P1").GetComponentInChildren<Text>().text);
    }

    // Runs the game to the missions in the given difficulty, with the last period coming in the next chapter and the
    // first mission passed with the given score (none: not passed).
    static void OpenMissions(string boton, int puntos = 0)
    {
        StartGame();
        var config = GameMgr.Instance.GameConfiguration;
        // The fourth period becomes available only from the milestone after the current one, which
        // leaves its tab, P4, locked as "Coming soon".
        config.Periodos[3].DisponibleDesde = GameMgr.Instance.Milestone + 1;
        if (puntos > 0)
        {
            // The record goes on the difficulty the button selects: BotonRey maps to Facil and any
            // other button to Normal. A mission opened with puntos = 5000 therefore shows 5000 in
            // that mode.
            var record = config.Periodos[0].Misiones.List[0].GetDifficultyConfiguration(boton == "BotonRey" ? EnmDificultad.Facil : EnmDificultad.Normal);
            record.Superado = true;
            record.Puntuacion = puntos;
        }
        Click(boton);
        EngineLoop.Run(2);
    }

    /// <summary>
    /// The shown period's missions are the direct children of Campanas, in list order.
    /// </summary>
    static Transform[] Misiones() => Find("Campanas").transform.Cast<Transform>().ToArray();

    static string Texto(Transform t, string child) => t.Find(child).GetComponent<Text>().text;

    [Fact]
    public void TabsOpenWithTheMilestoneAndTheListShowsEachMissionsProgress()
    {
        OpenMissions("BotonRey", 5000);

        var p4 = Find("P4");
        Assert.Equal("Coming soon", p4.GetComponentInChildren<Text>().text);
        Assert.False(p4.GetComponent<Toggle>().interactable);
        Assert.True(Find("P3").GetComponent<Toggle>().interactable);
        Assert.Equal(Periodo.EnumPeriodId.P1, GameMgr.Instance.CurrentEpochData.Id);

        var misiones = Misiones();
        Assert.Equal(new[] { "The arrival", "The Crown of Aragon" }, misiones.Select(m => Texto(m, "Nombre")));
        Assert.Equal("King", Texto(misiones[0], "Dificultad"));
        Assert.False(Find("PanelDescripcion").transform.parent.Find("PanelEpochGift").gameObject.activeSelf);
        Assert.Equal("5000", Texto(misiones[0], "Puntos"));
        // With 5000 points, every star image of the passed first mission shows the on sprite.
        Assert.All(misiones[0].Find("Logros").GetComponentsInChildren<Image>(), star => Assert.Equal("estrella_on", star.sprite.name));
        // The second mission has no score shown. It is unlocked because the first was passed, and
        // it is the selected one, so the objective text below is its own.
        Assert.False(misiones[1].Find("Puntos").GetComponent<Text>().enabled);
        Assert.False(misiones[1].Find("Candado").gameObject.activeSelf);
        Assert.True(misiones[1].GetComponent<Toggle>().isOn);
        Assert.Equal("Win the faith of 60% of Aragon.", Find("Objetivo").GetComponent<Text>().text);
        Assert.True(Find("BotonEmpezar").GetComponent<Button>().interactable);

        Click("P2");
        Assert.Equal(Periodo.EnumPeriodId.P2, GameMgr.Instance.CurrentEpochData.Id);
        Assert.Equal(new[] { "Naples" }, Misiones().Select(m => Texto(m, "Nombre")));
        Assert.Equal("Win the faith of 50% of Naples.", Find("Objetivo").GetComponent<Text>().text);

        // Starting from P2 opens the loading scene, with the selected mission, Mision3, set as the
        // next mission.
        Click("BotonEmpezar");
        Assert.Equal(GameMgr.SCENE_LOAD, Application.loadedLevelName);
        Assert.Equal("Mision3", GameMgr.Instance.NextMissionConfiguration.name);
    }

    [Fact]
    public void ASecondClickInTimeStartsTheMissionThroughTheLoadingScreen()
    {
        OpenMissions("BotonRey");
        var mision = Misiones()[0];
        // With no record on the first mission, the second is locked and its toggle cannot be
        // selected.
        Assert.True(Misiones()[1].Find("Candado").gameObject.activeSelf);
        Assert.False(Misiones()[1].GetComponent<Toggle>().interactable);

        // The first tap on the mission leaves the list open; a second tap on the same mission
        // straight after it loads the loading scene. The 600 ms of real time pass before the first
        // tap.
        System.Threading.Thread.Sleep(600);
        Tap(mision);
        Assert.Equal(MisionesScene.NAME, Application.loadedLevelName);
        Tap(mision);
        Assert.Equal(GameMgr.SCENE_LOAD, Application.loadedLevelName);
        EngineLoop.Run(30);
        // Either of the two tips is accepted.
        Assert.Contains(Find("Consejo").GetComponent<Text>().text, new[] { "Gathering the court...", "Crossing the sea..." });
        Assert.Equal("Loading..", Find("Cargando").GetComponent<Text>().text);

        // The game scene must load within a bound of 200, and the model it creates is the one
        // GameMgr holds.
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_GAME, 200));
        var model = UnityEngine.Object.FindObjectOfType<GameModel>();
        Assert.Same(model, GameMgr.Instance.GameModel);
        Assert.Equal("Mision1", model.Configuration.name);
        Assert.Equal(Periodo.EnumPeriodId.P1, GameMgr.Instance.CurrentEpochData.Id);

        // Load(false) on the continue button goes back to the mission list, where the mission just
        // played is selected again.
        Find("BotonContinuar").GetComponent<LoadNextScene>().Load(false);
        EngineLoop.Run(2);
        Assert.Equal(MisionesScene.NAME, Application.loadedLevelName);
        Assert.True(Misiones()[0].GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void TheFirstMissionAndTheEpochsStarsGiveTheirCharactersInThePopup()
    {
        // Choosing Emperor with the first mission passed opens the gift popup straight away,
        // showing the first-mission gift character.
        OpenMissions("BotonEmperador", 5000);
        var personajes = GameMgr.Instance.GameConfiguration.Personajes;
        var popup = Find(MisionesScene.GIFT).transform;
        Assert.Equal(MisionesScene.GIFT, GUIManager.Instance.CurrentGUIName);
        Assert.Equal("A gift", Texto(popup, "Titulo"));
        Assert.Equal("Adrian of Utrecht", Texto(popup, "PanelDescripcion/Nombre"));
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.Regalado, personajes.getFirstMissionGift().Estado);

        // After 100 frames the epoch gift has been given as well. The slider reads 3, the two
        // images whose names start with Estrella are red, and the popup now shows the epoch gift.
        EngineLoop.Run(100);
        Assert.Equal(PersonajeConfiguration.EstadoPersonaje.Regalado, personajes.getByPeriodGift(Periodo.EnumPeriodId.P1).Estado);
        Assert.Equal(3f, Find("Slider").GetComponent<Slider>().value);
        var marcas = Find("Estrellas").GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("Estrella")).ToArray();
        Assert.Equal(2, marcas.Length);
        Assert.All(marcas, star => Assert.Equal(Color.red, star.color));
        Assert.Equal("Epoch gift", Texto(popup, "Titulo"));
        Assert.Equal("Isabella of Portugal", Texto(popup, "PanelDescripcion/Nombre"));
    }

    [Fact]
    public void TapsOutsideTheTimeOpenNoDebugCanvasAndItsProxyTakesItAwayWhenGone()
    {
        StartGame();
        var gui = GUIManager.Instance;
        // Two taps and then a 60-frame pause, followed by one more tap, still leave the menu. Only
        // two further quick taps open DEBUG, so taps before the pause do not add to the count that
        // opens it.
        Click("Logo");
        Click("Logo");
        EngineLoop.Run(60);
        Click("Logo");
        Assert.Equal(MenuScene.CANVAS, gui.CurrentGUIName);
        Click("Logo");
        Click("Logo");
        Assert.Equal(MenuScene.DEBUG, gui.CurrentGUIName);

        // Destroying DebugProxy takes the debug screen away one frame later, and after that the
        // manager no longer switches to DEBUG.
        UnityEngine.Object.Destroy(Find("DebugProxy"));
        EngineLoop.Step();
        Assert.Equal(MenuScene.CANVAS, gui.CurrentGUIName);
        gui.SetCurrentGUIName(MenuScene.DEBUG);
        Assert.Equal(MenuScene.CANVAS, gui.CurrentGUIName);
    }

    // The application's animator plays its states: leaving the splash (whose screen, kept under GameMgr, is its first
    // child), the menu, the game.
    [Fact]
    public void TheAppStatesLoadTheirScenes()
    {
        StartGame();
        // The Animator is only passed to the state callbacks; the states are built with new and
        // called directly.
        var animator = GameMgr.Instance.gameObject.AddComponent<Animator>();
        var splash = new GameObject("SplashUI");
        splash.transform.SetParent(GameMgr.Instance.transform);
        splash.transform.SetAsFirstSibling();
        new SplashScreenSubmachine().OnStateMachineExit(animator, 0);
        EngineLoop.Step();
        // Unity's overloaded == makes a destroyed object equal to null, which shows that leaving
        // the splash removed the splash screen object.
        Assert.True(splash == null);

        new MenuState().OnStateEnter(animator, new AnimatorStateInfo(), 0);
        EngineLoop.Step();
        // Entering MenuState goes back through the splash scene first and only then reaches the
        // menu.
        Assert.Equal(GameMgr.SCENE_SPLASH_SCREEN, Application.loadedLevelName);
        Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000));
        // Assert.True on a UnityEngine.Object uses its bool conversion, which is false once it is
        // destroyed, so GameMgr survives the reload.
        Assert.True(GameMgr.Instance);

        // GameState starts the mission set on NextMissionConfiguration, and the model found in the
        // new scene carries that same configuration.
        GameMgr.Instance.NextMissionConfiguration = GameMgr.Instance.GameConfiguration.Periodos[0].Misiones.List[0];
        new GameState().OnStateEnter(animator, new AnimatorStateInfo(), 0);
        EngineLoop.Run(2);
        Assert.Same(GameMgr.Instance.NextMissionConfiguration, UnityEngine.Object.FindObjectOfType<GameModel>().Configuration);
    }
}

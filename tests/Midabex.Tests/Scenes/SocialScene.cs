/*
 * Prepares a fresh game run for the social tests and supplies the Menu and Game scenes as code.
 * StartGame resets the engine loop and the static state earlier runs leave behind, registers Menu
 * and Game as the builders for those scene names, loads the splash and steps until the menu is
 * loaded. Menu and Game create their objects inactive, wire fields and listeners, then activate
 * the roots last so components wake fully wired. PostButton and ActionButton build the two kinds
 * of social buttons, and OnLogged copies analytics hits from the log into Analytics. ContestUrls
 * and Logros are read when a scene is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Assets.Scripts.Social;
using Midabex.Configuration;
using Midabex.Model;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The social, contest and Game Center objects of the "Menu" scene, and the end-of-mission screen of the "Game" scene
/// with its post buttons, as the scenes hold them; the game starts from the splash and these scenes follow.
/// </summary>
public static class SocialScene
{
    /// <summary>
    /// Object names used by Menu and Game when creating the canvases, so GameObject.Find and the
    /// tests can reach them.
    /// </summary>
    public const string MENU = "MenuPrincipal", CONCURSO = "CanvasConcurso", FINAL = "CanvasFinal", CONCURSO_FINAL = "CanvasConcursoFinal";

    // The menu downloader's inspector URLs.
    public static string[] ContestUrls = new string[0];

    // The rule of each achievement of the Game scene's AchievementController, in CharlieAchievement order.
    public static AchievementInfo[] Logros = new AchievementInfo[0];

    // What the analytics tracker logged since the start.
    public static readonly List<string> Analytics = new List<string>();

    /// <summary>
    /// Starts the game on a new device (with the PlayerPrefs given; the menu downloads the contest from the URLs given)
    /// and runs it to the menu. The Soomla Profile stand-in's posts, failing providers and the former runs'
    /// subscriptions are dropped, and Play Games signed out.
    /// </summary>
    public static void StartGame(Dictionary<string, int> prefs = null, params string[] contestUrls)
    {
        EngineLoop.Reset();
        // A new random folder under the temp path gives each run an empty persistent data
        // directory, so no earlier run's saved data is read back.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Null prefs sets nothing; each entry is written with SetInt, so only integer prefs can be
        // seeded.
        foreach (var pref in prefs ?? new Dictionary<string, int>()) PlayerPrefs.SetInt(pref.Key, pref.Value);
        SoomlaProfile.Posts.Clear();
        SoomlaProfile.FailingProviders.Clear();
        // GetFields returns the public fields, and SetValue with a null target works because they
        // are static.
        foreach (var field in typeof(ProfileEvents).GetFields())
        {
            // For each delegate field, an expression tree takes the parameter types of its Invoke
            // and compiles a lambda with an empty body. A one-parameter delegate gets the
            // equivalent of x => { }, so the event drops earlier runs' subscribers yet is not null
            // when raised.
            var parameters = field.FieldType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Empty(), parameters).Compile());
        }
        GameCenterManager.Instance.SignOut();
        Analytics.Clear();
        ContestUrls = contestUrls;
        Logros = new AchievementInfo[0];
        // Removing before adding leaves exactly one OnLogged subscription however many times
        // StartGame runs, since Logged is not reset by the steps above.
        Debug.Logged -= OnLogged;
        Debug.Logged += OnLogged;
        // The builders run when their scene loads, which is when Menu reads ContestUrls and Game
        // reads Logros.
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = Menu;
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = Game;
        SplashScene.Load();
        // A false result means the menu did not load within the 3000 limit; the run then stops
        // with TimeoutException instead of letting the test act on a missing scene.
        if (!EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000)) throw new TimeoutException("No menu");
        // One more step lets the freshly loaded menu run before the test acts.
        EngineLoop.Step();
    }

    static void OnLogged(LogType type, string text)
    {
        // Keeps only lines that begin with Google Analytics and stores the text after the first
        // "): "; for example "Google Analytics (x): event A" is stored as "event A". A matching
        // line without "): " gives IndexOf -1, so Substring(2) keeps it from its third character.
        if (text.StartsWith("Google Analytics")) Analytics.Add(text.Substring(text.IndexOf("): ") + 3));
    }

    /// <summary>
    /// Starts the first mission of the first period in the given mode, as the campaign menu does.
    /// </summary>
    public static void StartMission(EnmDificultad dificultad)
    {
        var gameMgr = GameMgr.Instance;
        // Difficulty, epoch and mission are set on GameMgr before LoadScene, and the two loop runs
        // let the loaded Game scene pick them up.
        gameMgr.Dificultad = dificultad;
        gameMgr.CurrentEpochData = new EpochData { Id = Periodo.EnumPeriodId.P1 };
        gameMgr.NextMissionConfiguration = gameMgr.GameConfiguration.Periodos[0].Misiones.List[0];
        gameMgr.LoadScene(GameMgr.SCENE_GAME);
        EngineLoop.Run(2);
    }

    /// <summary>
    /// Plays the first mission to its end: Castilla, Carlos's only territory, is made fully loyal and the mission time
    /// runs out; the end screen shows up.
    /// </summary>
    public static void PlayMission(EnmDificultad dificultad)
    {
        StartMission(dificultad);
        SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
        Territory castilla = simulation.GetTerritoryInfo(SimulationModel.TerritoryNames.Castilla);
        // Giving SetFielesNoIncrement the full Poblacion makes every inhabitant of the territory
        // loyal.
        castilla.SetFielesNoIncrement(castilla.Poblacion);
        // The Time cause ends the mission as if its clock ran out; the step after it lets the end
        // screen appear.
        simulation.EndSimulation(SimulationEndEventArgs.EndCause.Time);
        EngineLoop.Step();
    }

    /// <summary>
    /// GameObject.Find sees only active objects and returns null otherwise, so a missing or
    /// inactive name throws on GetComponent.
    /// </summary>
    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static void Menu()
    {
        // The GUIManager starts inactive, so it wakes only after GUIS and InitialGUI are set
        // below.
        var guiManager = Inactive("GUIManager").AddComponent<GUIManager>();
        var menu = Child(guiManager.gameObject, MENU, typeof(SimpleManagedGUI));
        var concurso = Child(guiManager.gameObject, CONCURSO, typeof(PopupManagedGUI), typeof(CanvasContestController));
        concurso.GetComponent<PopupManagedGUI>().ActiveCanvases = new[] { menu };
        concurso.GetComponent<CanvasContestController>().TextInfo = Child(concurso, "TextInfo", typeof(Text)).GetComponent<Text>();
        guiManager.GUIS = new IManagedGUI[] { menu.GetComponent<SimpleManagedGUI>(), concurso.GetComponent<PopupManagedGUI>() };
        // InitialGUI takes the first entry, the main menu.
        guiManager.InitialGUI = guiManager.GUIS[0];

        var facebook = PostButton<PostMainMenuButtonComponent>(menu, "ButtonFacebook", SocialDataComponent.SocialProvider.Facebook);
        facebook.Message = Text("Social.Menu.Mensaje");
        facebook.StoryName = Text("Social.Menu.Historia");
        var twitter = PostButton<PostMessageComponent>(menu, "ButtonTwitter", SocialDataComponent.SocialProvider.Twitter);
        twitter.Message = Text("Social.Menu.Mensaje");
        twitter.ConfirmationMessage = Text("Social.Confirmacion");
        // The screenshot button posts to Facebook with the menu message; its other fields keep
        // their defaults.
        PostButton<PostScreenshotComponent>(menu, "ButtonCaptura", SocialDataComponent.SocialProvider.Facebook).Message = Text("Social.Menu.Mensaje");
        var historia = ActionButton<PostStoryActionComponent>(menu, "ButtonHistoria", SocialDataComponent.SocialProvider.Twitter);
        historia.Message = Text("Social.Menu.Mensaje");
        // The tests find this website at Details[3] of the third post, the one this button makes.
        historia.StoryUrl = Constants.APP_WEBSITE;

        var gameCenter = Child(menu, "ButtonGameCenter", typeof(Image), typeof(Button), typeof(ButtonGameCenterController));
        gameCenter.GetComponent<Button>().onClick.AddListener(gameCenter.GetComponent<ButtonGameCenterController>().OnClick);
        Child(Child(menu, "DebugGameCenterState", typeof(DebugGameCenterState)), "Text", typeof(Text));

        // The downloader is a separate root outside the GUI manager; DownloadFinished passes its
        // result to ContestInfoUpdater.
        var concursoDescarga = Inactive("DescargaConcurso", typeof(ContestInfoUpdater));
        var download = concursoDescarga.AddComponent<DownloadComponent>();
        download.Urls = ContestUrls;
        download.DownloadFinished = new BoolStringUnityEvent();
        download.DownloadFinished.AddListener(concursoDescarga.GetComponent<ContestInfoUpdater>().OnContestInfoDownloaded);
        var lifecycle = concursoDescarga.AddComponent<LifecycleEvents>();
        lifecycle.OnAwake = new UnityEvent(); lifecycle.OnStart = new UnityEvent(); lifecycle.OnOnEnable = new UnityEvent();
        lifecycle.OnOnDisable = new UnityEvent(); lifecycle.OnOnDestroy = new UnityEvent();
        // Only OnStart has a listener, so the download begins once the object, activated last
        // below, runs Start.
        lifecycle.OnStart.AddListener(download.StartDownload);

        // Activation comes last, after every field and listener is in place; the GUI manager is
        // activated before the downloader.
        guiManager.gameObject.SetActive(true);
        concursoDescarga.SetActive(true);
    }

    static void Game()
    {
        // GameModel, GUIManager and Partida are made inactive here and activated at the end, in
        // that order.
        var gameModel = Inactive("GameModel").AddComponent<GameModel>();
        var guiManager = Inactive("GUIManager").AddComponent<GUIManager>();
        var hud = Child(guiManager.gameObject, "HUD", typeof(SimpleManagedGUI));
        var final = Child(guiManager.gameObject, FINAL, typeof(SimpleManagedGUI), typeof(CanvasFinalController));
        // The end screen is deactivated on its own, so it stays hidden when the GUI manager is
        // activated.
        final.SetActive(false);
        var canvasFinal = final.GetComponent<CanvasFinalController>();
        canvasFinal.TextTitulo = Child(final, "TextTitulo", typeof(Text)).GetComponent<Text>();
        canvasFinal.TextObjetivos = Child(final, "TextObjetivos", typeof(Text)).GetComponent<Text>();
        canvasFinal.TextPuntos = Child(final, "TextPuntos", typeof(Text)).GetComponent<Text>();
        canvasFinal.PanelEstrellasController = Child(final, "PanelEstrellas", typeof(PanelEstrellasController)).GetComponent<PanelEstrellasController>();
        // Empty arrays rather than null give the stars and multiplier panels no widgets to drive.
        canvasFinal.PanelEstrellasController.Estrellas = new EstrellaController[0];
        canvasFinal.PanelMultiplierController = Child(final, "PanelMultiplier", typeof(PanelMultiplierController)).GetComponent<PanelMultiplierController>();
        canvasFinal.PanelMultiplierController.ImagenesPersonaje = new Image[0];
        canvasFinal.PanelMultiplierController.TextosMultiplicador = new Text[0];
        var concurso = Child(guiManager.gameObject, CONCURSO_FINAL, typeof(PopupManagedGUI), typeof(CanvasContestFinalController));
        // The end-of-mission contest popup is set up the same way as the menu's, with the end
        // screen in ActiveCanvases.
        concurso.GetComponent<PopupManagedGUI>().ActiveCanvases = new[] { final };
        canvasFinal.CanvasContestFinalController = concurso.GetComponent<CanvasContestFinalController>();
        canvasFinal.CanvasContestFinalController.TextInfo = Child(concurso, "TextInfo", typeof(Text)).GetComponent<Text>();
        guiManager.GUIS = new IManagedGUI[] { hud.GetComponent<SimpleManagedGUI>(), final.GetComponent<SimpleManagedGUI>(), concurso.GetComponent<PopupManagedGUI>() };
        guiManager.InitialGUI = guiManager.GUIS[0];

        // Twitter gets the end screenshot and Facebook the end story; both use the end-of-mission
        // message key.
        var captura = ActionButton<EndMissionPostScreenshotComponent>(final, "ButtonTwitterFinal", SocialDataComponent.SocialProvider.Twitter);
        captura.Message = Text("Social.FinMision.Mensaje");
        var historia = ActionButton<EndMissionPostStoryActionComponent>(final, "ButtonFacebookFinal", SocialDataComponent.SocialProvider.Facebook);
        historia.Message = Text("Social.FinMision.Mensaje");
        historia.StoryName = Text("Social.FinMision.Historia");

        var partida = Inactive("Partida", typeof(GameFinishController));
        // AchievementController gets whatever Logros holds when the Game scene is built.
        partida.AddComponent<AchievementController>().Logros = Logros;
        partida.GetComponent<GameFinishController>().CanvasFinalController = canvasFinal;

        gameModel.gameObject.SetActive(true);
        guiManager.gameObject.SetActive(true);
        partida.SetActive(true);
    }

    /// <summary>
    /// Sets only the localization key; the post components get the key, not a resolved text.
    /// </summary>
    static LocalizedString Text(string key) => new LocalizedString { key = key };

    // A button of the "Button" family: it wires its own click.
    static T PostButton<T>(GameObject parent, string name, SocialDataComponent.SocialProvider provider) where T : Component
    {
        // The Button and SocialDataComponent exist before T is added, so T can fetch both from the
        // same object.
        var go = Child(parent, name, typeof(SocialDataComponent));
        go.GetComponent<SocialDataComponent>().Provider = provider;
        // No listener is added here, unlike ActionButton.
        go.AddComponent<Button>();
        return go.AddComponent<T>();
    }

    // A button of the "Action" family: the click calls LoginAndAction, and a SocialButtonEnabler enables it.
    static T ActionButton<T>(GameObject parent, string name, SocialDataComponent.SocialProvider provider) where T : SocialActionComponent
    {
        var go = Child(parent, name, typeof(SocialDataComponent));
        go.GetComponent<SocialDataComponent>().Provider = provider;
        var button = go.AddComponent<Button>();
        // The tests show this enabler turning interactable off without internet and back on when
        // it returns.
        go.AddComponent<SocialButtonEnabler>();
        var action = go.AddComponent<T>();
        // The tests show a click logging in first and then posting, with a warning instead of a
        // post when the login fails.
        button.onClick.AddListener(action.LoginAndAction);
        return action;
    }
}

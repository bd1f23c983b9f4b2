using System;
using System.Linq;
using Assets.Scripts.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The main menu's objects, as the scene holds them: under the GUIManager the background ("Fondo", always shown, fading
/// to black), the menu ("Canvas": the two difficulty buttons that open the missions, the info button and the logo that
/// opens the debug canvas when tapped three times) and the info popup ("CanvasInfo", pages of a SimpleUIMgr); the debug
/// canvas is added by its GUIManagerProxy.
/// </summary>
public static class MenuScene
{
    public const string CANVAS = "Canvas";
    public const string INFO = "CanvasInfo";
    public const string DEBUG = "CanvasDebug";

    // The menu scene with these GUIs and those of other builders.
    public static void Register(params Func<IManagedGUI>[] more)
    {
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = () =>
        {
            new GameObject("EventSystem", typeof(EventSystem));
            var manager = Inactive("GUIManager").AddComponent<GUIManager>();

            var fondo = Inactive("Fondo");
            var startScreen = fondo.AddComponent<StartScreen>();
            startScreen.image = fondo.AddComponent<Image>();

            var canvas = Inactive(CANVAS);
            var menu = canvas.AddComponent<SimpleManagedGUI>();
            var botones = Child(canvas, "Botones", typeof(ToggleButton));
            var rey = Dificultad(botones, "BotonRey", EnmDificultad.Facil, MidabexAnalyticsController.EnmAnalyticsType.ModoRey);
            rey.AddComponent<StartPressed>().button = rey.GetComponent<Button>();
            Dificultad(botones, "BotonEmperador", EnmDificultad.Normal, MidabexAnalyticsController.EnmAnalyticsType.ModoEmperador);
            Boton(canvas, "BotonInfo", () => manager.SetCurrentGUIName(INFO));
            var logo = Child(canvas, "Logo", typeof(Button), typeof(RepetitionEvent)).GetComponent<RepetitionEvent>();
            logo.GetComponent<Button>().onClick.AddListener(logo.Repetition);
            logo.OnRepeat.AddListener(() => manager.SetCurrentGUIName(DEBUG));

            var info = Inactive(INFO);
            var popup = info.AddComponent<PopupManagedGUI>();
            popup.ActiveCanvases = new[] { canvas };
            var paginas = info.AddComponent<SimpleUIMgr>();
            paginas._currentPanel = "PaginaJuego";
            paginas._panelsList.Add(Pagina(info, "PaginaJuego"));
            paginas._panelsList.Add(Pagina(info, "PaginaPersonajes"));
            Boton(info, "BotonPersonajes", () => paginas.ShowPanel("PaginaPersonajes"));
            Boton(info, "BotonVolver", () => manager.SetCurrentGUIName(CANVAS));

            var debug = Inactive(DEBUG);
            var proxy = Inactive("DebugProxy").AddComponent<GUIManagerProxy>();
            proxy.GUIS = new IManagedGUI[] { debug.AddComponent<SimpleManagedGUI>() };

            manager.GUIS = new IManagedGUI[] { fondo.AddComponent<AlwaysShowManagedGUI>(), menu, popup }.Concat(more.Select(gui => gui())).ToArray();
            manager.InitialGUI = menu;
            foreach (var go in new[] { manager.gameObject, fondo, canvas, info, proxy.gameObject }) go.SetActive(true);
        };
    }

    // A difficulty button: sets the difficulty, sends the mode's analytics and loads the missions.
    static GameObject Dificultad(GameObject parent, string name, EnmDificultad dificultad, MidabexAnalyticsController.EnmAnalyticsType tipo)
    {
        var go = Child(parent, name, typeof(Button), typeof(DifficultySetter), typeof(AnalyticsEventSender), typeof(LoadSceneComponent));
        var setter = go.GetComponent<DifficultySetter>();
        setter.Dificultad = dificultad;
        var sender = go.GetComponent<AnalyticsEventSender>();
        sender.Tipo = tipo;
        var load = go.GetComponent<LoadSceneComponent>();
        load.SceneName = MisionesScene.NAME;
        var onClick = go.GetComponent<Button>().onClick;
        onClick.AddListener(setter.SetDificultad);
        onClick.AddListener(sender.Send);
        onClick.AddListener(() => load.LoadScene(false));
        return go;
    }

    // An info page with its texts and the button that closes it.
    static GameObject Pagina(GameObject parent, string name)
    {
        var pagina = Child(parent, name, typeof(InfoController), typeof(CerrarInfo));
        var info = pagina.GetComponent<InfoController>();
        info._title = Child(pagina, "Titulo", typeof(Text)).GetComponent<Text>();
        info._cost = Child(pagina, "Coste", typeof(Text)).GetComponent<Text>();
        info._desc = Child(pagina, "Descripcion", typeof(Text)).GetComponent<Text>();
        Boton(pagina, "BotonCerrar", pagina.GetComponent<CerrarInfo>().CloseInfo);
        return pagina;
    }

    public static Button Boton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        var button = Child(parent, name, typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}

/*
 * Registers and builds the mission-selection scene: a GUIManager, the main canvas holding the
 * CampaignMenuController, and the gift popup. Build creates each panel, gives the panel the menu
 * controller where it needs to call back, and then gives the menu controller the panel. Templates
 * for the mission toggle and the star markers go under a "Prefabs" child that is switched off.
 * Only two GUIs are listed, the canvas being first and initial, and the roots are activated at the
 * end, starting with the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using static MenuScene;
using static ShopScene;

/// <summary>
/// The mission selection's objects, as the scene holds them: under its GUIManager the canvas of the CampaignMenuController
/// (the four period tabs, the mission list filled from the toggle prefab, the mission's description with the start button,
/// the epoch gift's star bar) and the gift popup ("CanvasEpochGift").
/// </summary>
public static class MisionesScene
{
    public const string NAME = "Misiones";
    public const string CANVAS = "Canvas";
    public const string GIFT = "CanvasEpochGift";

    public static void Register()
    {
        // Build is registered under NAME, the same scene name the menu's difficulty buttons load.
        EngineLoop.Scenes[NAME] = Build;
    }

    static void Build()
    {
        var manager = Inactive("GUIManager").AddComponent<GUIManager>();
        var canvas = Inactive(CANVAS);
        var gui = canvas.AddComponent<SimpleManagedGUI>();
        var menu = canvas.AddComponent<CampaignMenuController>();

        var periodos = Child(canvas, "PanelPeriodos", typeof(ToggleGroup), typeof(PanelPeriodosConfigurator));
        // Four period toggles, "P1" to "P4", share one ToggleGroup, so at most one period is on;
        // each reports changes to its TogglePeriodoController and holds the menu controller.
        for (int i = 1; i <= 4; i++)
        {
            var periodo = Child(periodos, "P" + i, typeof(TogglePeriodoController)).GetComponent<TogglePeriodoController>();
            Child(periodo.gameObject, "Label", typeof(Text));
            periodo.CampaignMenuController = menu;
            var toggle = periodo.GetComponent<Toggle>();
            toggle.group = periodos.GetComponent<ToggleGroup>();
            toggle.onValueChanged.AddListener(periodo.OnButtonClick);
        }
        menu.PanelPeriodosConfigurator = periodos.GetComponent<PanelPeriodosConfigurator>();

        var prefabs = Child(canvas, "Prefabs");
        // Switching the holder off keeps the templates built under it out of view; the campaign
        // panel and the star panel receive them as prefabs.
        prefabs.SetActive(false);
        var campanas = Child(canvas, "PanelCampanas", typeof(PanelCampanasController)).GetComponent<PanelCampanasController>();
        campanas.ToggleCampanaPrefab = ToggleCampana(prefabs);
        campanas.CampanasContainer = Child(campanas.gameObject, "Campanas", typeof(ToggleGroup));
        campanas.CampaignMenuController = menu;
        campanas.Scrollbar = Child(campanas.gameObject, "Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();
        menu.PanelCampanasController = campanas;

        var descripcion = Child(canvas, "PanelDescripcion", typeof(PanelDescripcionCampanaController)).GetComponent<PanelDescripcionCampanaController>();
        descripcion.ImageMapa = Child(descripcion.gameObject, "Mapa", typeof(Image)).GetComponent<Image>();
        descripcion.TextObjetivo = Child(descripcion.gameObject, "Objetivo", typeof(Text)).GetComponent<Text>();
        // Boton returns the Button it creates, so the description panel keeps the start button
        // that calls the menu's StartGame.
        descripcion.StartButton = Boton(descripcion.gameObject, "BotonEmpezar", menu.StartGame);
        menu.PanelDescripcionCampanaController = descripcion;

        var regalo = Child(canvas, "PanelEpochGift", typeof(PanelEpochGiftController)).GetComponent<PanelEpochGiftController>();
        var slider = Child(regalo.gameObject, "Slider", typeof(SliderEpochGiftController)).GetComponent<SliderEpochGiftController>();
        slider.GetComponent<SliderAnimation>().AbsoluteSpeed = true;
        slider.ImageGift = Child(slider.gameObject, "Regalo", typeof(Image)).GetComponent<Image>();
        var estrellas = Child(regalo.gameObject, "Estrellas", typeof(PanelEstrellasGiftController)).GetComponent<PanelEstrellasGiftController>();
        // Star markers and separators come from the hidden templates, with red as the active
        // color.
        estrellas.ActiveColor = Color.red;
        estrellas.StarMarkerPrefab = Child(prefabs, "Estrella", typeof(Image));
        estrellas.SeparatorPrefab = Child(prefabs, "Separador", typeof(Image));
        slider.PanelEstrellasGiftController = estrellas;
        regalo.SliderEpochGiftController = slider;
        Boton(regalo.gameObject, "BotonRegalo", menu.ShowEpochGiftPopup);
        menu.PanelEpochGiftController = regalo;

        var popup = Inactive(GIFT);
        // The popup lists the mission canvas in ActiveCanvases; its close button goes back to the
        // GUI named CANVAS.
        popup.AddComponent<PopupManagedGUI>().ActiveCanvases = new[] { canvas };
        var gift = popup.AddComponent<CanvasEpochGiftController>();
        var popupPrefabs = Child(popup, "Prefabs");
        popupPrefabs.SetActive(false);
        // The character description is built under the popup, with its templates under the popup's
        // own switched-off "Prefabs".
        gift.DescripcionPersonaje = Descripcion(popup, popupPrefabs);
        gift.Title = Child(popup, "Titulo", typeof(Text)).GetComponent<Text>();
        gift.Subtitle = Child(popup, "Subtitulo", typeof(Text)).GetComponent<Text>();
        Boton(popup, "BotonCerrar", () => manager.SetCurrentGUIName(CANVAS));
        menu.OnEpochGiftPopup = gift;

        // Only the canvas and the popup are managed here, so the popup's close button has only the
        // canvas to return to.
        manager.GUIS = new IManagedGUI[] { gui, popup.GetComponent<PopupManagedGUI>() };
        manager.InitialGUI = gui;
        foreach (var go in new[] { manager.gameObject, canvas, popup }) go.SetActive(true);
    }

    // A mission of the list: name, difficulty, stars, score and lock; choosing it selects the mission.
    static GameObject ToggleCampana(GameObject prefabs)
    {
        // Builds the mission toggle template under the hidden holder, with name and difficulty
        // texts, the difficulty background, score, lock and three stars named "Estrella1" to
        // "Estrella3" (index i gets i + 1). Its toggle reports both on and off changes to
        // OnButtonClicked.
        var toggle = Child(prefabs, "ToggleCampana", typeof(ToggleCampanaController));
        var campana = toggle.GetComponent<ToggleCampanaController>();
        campana.MainLabel = Child(toggle, "Nombre", typeof(Text)).GetComponent<Text>();
        campana.ImageDificultad = Child(toggle, "FondoDificultad", typeof(Image)).GetComponent<Image>();
        campana.TextDificultad = Child(toggle, "Dificultad", typeof(Text)).GetComponent<Text>();
        campana.PanelLogrosController = Child(toggle, "Logros", typeof(PanelLogrosController)).GetComponent<PanelLogrosController>();
        campana.PanelLogrosController.Stars = new Image[3];
        for (int i = 0; i < 3; i++)
            campana.PanelLogrosController.Stars[i] = Child(campana.PanelLogrosController.gameObject, "Estrella" + (i + 1), typeof(Image)).GetComponent<Image>();
        campana.TextPuntos = Child(toggle, "Puntos", typeof(Text)).GetComponent<Text>();
        campana.ImageLock = Child(toggle, "Candado", typeof(Image)).GetComponent<Image>();
        toggle.GetComponent<Toggle>().onValueChanged.AddListener(campana.OnButtonClicked);
        return toggle;
    }
}

/*
 * Builds the free-mode panel under an inactive root and returns its SimpleManagedGUI, leaving
 * activation to whichever GUIManager lists it. A FreeModeConfigurationComponent on the root gets
 * its base configuration from Resources. The HUD manager is pointed at the images and slider
 * created under "HUD". The buttons call straight into the components built beside them. Only two
 * territories, Castilla and Francia, get map toggles here.
 */
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Model.FreeMode;
using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The free-mode GUI "ModoLibre" in the menu scene, as the scene would hold it: the generator, the map's territory
/// toggles, the territory HUD, the generate and play buttons, the button that continues a saved free round; for the menu's GUIManager (MenuScene.Register).
/// </summary>
public static class FreeModeScene
{
    public const string NAME = "ModoLibre";

    public static IManagedGUI Build()
    {
        var panel = Inactive(NAME);
        var gui = panel.AddComponent<SimpleManagedGUI>();
        var generador = panel.AddComponent<FreeModeConfigurationComponent>();
        // Resources.Load gives null when no RoundConfiguration named "Mision1" exists, leaving the
        // generator without a base.
        generador.ConfiguracionBase = Resources.Load<RoundConfiguration>("Mision1");

        var hud = Child(panel, "HUD");
        var hudManager = hud.AddComponent<FreeModeHUDManager>();
        hudManager.ImageReligion = Child(hud, "Religion", typeof(Image)).GetComponent<Image>();
        hudManager.ImageEstamentos = Child(hud, "Estamentos", typeof(Image)).GetComponent<Image>();
        hudManager.ImageEconomia = Child(hud, "Economia", typeof(Image)).GetComponent<Image>();
        hudManager.IconoMilitar = Child(hud, "Militar", typeof(Image)).GetComponent<Image>();
        hudManager.SliderFidelity = Child(hud, "Fidelidad", typeof(Slider)).GetComponent<Slider>();

        var mapa = Child(panel, "Mapa", typeof(ToggleGroup));
        // Both toggles join the map's ToggleGroup, so choosing one territory switches the other
        // off; each FreeModeTerritoryComponent carries the enum value its object is named after.
        foreach (var territorio in new[] { SimulationModel.TerritoryNames.Castilla, SimulationModel.TerritoryNames.Francia })
        {
            var go = Child(mapa, territorio.ToString(), typeof(Toggle), typeof(FreeModeTerritoryComponent));
            go.GetComponent<Toggle>().group = mapa.GetComponent<ToggleGroup>();
            go.GetComponent<FreeModeTerritoryComponent>().TerritoryName = territorio;
        }

        var generar = Child(panel, "BotonGenerar", typeof(Button), typeof(DeactivateButton), typeof(PlayEffect));
        // Listeners run in the order they were added, so the configuration is generated before the
        // button's sound plays.
        generar.GetComponent<Button>().onClick.AddListener(generador.GenerateConfiguration);
        generar.GetComponent<Button>().onClick.AddListener(generar.GetComponent<PlayEffect>().ButtonNormal);

        var jugar = Child(panel, "BotonJugar", typeof(Button), typeof(PlayButtonActivator), typeof(PlayEffect), typeof(LoadSceneComponent));
        jugar.GetComponent<LoadSceneComponent>().SceneName = GameMgr.SCENE_GAME;
        jugar.GetComponent<Button>().onClick.AddListener(jugar.GetComponent<PlayEffect>().ButtonPlay);
        // The lambda looks up the LoadSceneComponent at click time and loads GameMgr.SCENE_GAME,
        // after the play sound from the previous listener.
        jugar.GetComponent<Button>().onClick.AddListener(() => jugar.GetComponent<LoadSceneComponent>().LoadScene(false));

        var continuar = panel.AddComponent<LoadSaveGameComponent>();
        continuar.ConfigurationType = RoundConfiguration.EnmConfigurationType.Free;
        // The continue button loads the saved round of the Free configuration type set just above.
        MenuScene.Boton(panel, "BotonContinuarLibre", continuar.LoadSaveGame);

        return gui;
    }
}

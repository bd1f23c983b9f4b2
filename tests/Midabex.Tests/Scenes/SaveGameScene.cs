using Midabex.Configuration;
using UnityEngine;
using static MenuScene;
using static ShopScene;

/// <summary>
/// The saved game's offer in the "Menu" scene, on top of the menu's objects (MenuScene), as the scene holds them: the
/// SaveGameChecker of the campaign and its confirmation ("CanvasPartidaGuardada": continue the saved mission or close).
/// </summary>
public static class SaveGameScene
{
    public const string CONFIRMACION = "CanvasPartidaGuardada";

    public static void Register()
    {
        GameObject checker = null;
        MenuScene.Register(() =>
        {
            var confirmacion = Inactive(CONFIRMACION);
            var cargar = confirmacion.AddComponent<LoadSaveGameComponent>();
            cargar.ConfigurationType = RoundConfiguration.EnmConfigurationType.Campaign;
            Boton(confirmacion, "BotonContinuarPartida", cargar.LoadSaveGame);
            Boton(confirmacion, "BotonCerrarPartida", () => GUIManager.Instance.SetCurrentGUIName(CANVAS));
            checker = Inactive("SaveGameChecker");
            var saveGameChecker = checker.AddComponent<SaveGameChecker>();
            saveGameChecker.ConfigurationType = RoundConfiguration.EnmConfigurationType.Campaign;
            return saveGameChecker.SavegameConfirmation = confirmacion.AddComponent<SimpleManagedGUI>();
        });
        var menu = EngineLoop.Scenes[GameMgr.SCENE_MENU];
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = () => { menu(); checker.SetActive(true); };
    }
}

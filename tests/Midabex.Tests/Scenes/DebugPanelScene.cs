using Midabex.Cheats;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The menu's debug GUI "PanelDebug": the cheats panel with its buttons, the debug-build buttons (reset purchases), an
/// iOS-only button and an editor note; for the menu's GUIManager (MenuScene.Register).
/// </summary>
public static class DebugPanelScene
{
    public const string NAME = "PanelDebug";

    public static IManagedGUI Build()
    {
        var panel = Inactive(NAME);
        var trucos = Child(panel, "Trucos", typeof(CheatsController));
        Child(trucos, "FinMision", typeof(Button), typeof(EndMissionCheat)).GetComponent<EndMissionCheat>().estrellas = 3;
        Child(trucos, "Rapido", typeof(Button), typeof(FastForwardCheat)).GetComponent<FastForwardCheat>().timeScale = 4;
        Child(trucos, "Puntos", typeof(Button), typeof(IncPuntosPoderCheat)).GetComponent<IncPuntosPoderCheat>().incremento = 100;
        Child(panel, "SueltoRapido", typeof(Button), typeof(FastForwardCheat));
        Child(Child(panel, "Debug", typeof(OnlyInDebugBuild)), "ReiniciarCompras", typeof(Button), typeof(DebugReiniciarCompras));
        Child(panel, "GameCenter", typeof(Button), typeof(OnlyInIOS));
        Child(panel, "Nota", typeof(CommentComponent));
        return panel.AddComponent<SimpleManagedGUI>();
    }
}

using Midabex.Cheats;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene's debug helpers: the cheats panel with its buttons, the debug-build buttons (reset purchases), an
/// iOS-only button and an editor note.
/// </summary>
public static class DebugPanelScene
{
    public static void Register()
    {
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = () =>
        {
            var trucos = Child(null, "Trucos", typeof(CheatsController));
            Child(trucos, "FinMision", typeof(Button), typeof(EndMissionCheat)).GetComponent<EndMissionCheat>().estrellas = 3;
            Child(trucos, "Rapido", typeof(Button), typeof(FastForwardCheat)).GetComponent<FastForwardCheat>().timeScale = 4;
            Child(trucos, "Puntos", typeof(Button), typeof(IncPuntosPoderCheat)).GetComponent<IncPuntosPoderCheat>().incremento = 100;
            Child(null, "SueltoRapido", typeof(Button), typeof(FastForwardCheat));

            var debug = Child(null, "Debug", typeof(OnlyInDebugBuild));
            Child(debug, "ReiniciarCompras", typeof(Button), typeof(DebugReiniciarCompras));

            Child(null, "GameCenter", typeof(Button), typeof(OnlyInIOS));
            Child(null, "Nota", typeof(CommentComponent));
        };
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
}

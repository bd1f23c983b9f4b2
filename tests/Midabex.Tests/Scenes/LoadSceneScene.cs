using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The loading screen's objects, as the scene holds them: the canvas of the LoadScreenController with the tip and the
/// "Loading" text whose TextAnimator (off in the scene) adds the dots.
/// </summary>
public static class LoadSceneScene
{
    public static void Register()
    {
        EngineLoop.Scenes[GameMgr.SCENE_LOAD] = () =>
        {
            var canvas = Inactive("Canvas");
            var controller = canvas.AddComponent<LoadScreenController>();
            controller.TextConsejo = Child(canvas, "Consejo", typeof(Text)).GetComponent<Text>();
            var cargando = Child(canvas, "Cargando", typeof(TextAnimator));
            cargando.GetComponent<Text>().text = "Loading";
            controller.MessageTextAnimator = cargando.GetComponent<TextAnimator>();
            controller.MessageTextAnimator.TextToAdd = "...";
            controller.MessageTextAnimator.TimeBetweenChars = 0.25f;
            controller.MessageTextAnimator.enabled = false;
            canvas.SetActive(true);
        };
    }
}

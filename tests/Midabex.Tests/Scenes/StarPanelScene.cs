using Midabex.Audio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Menu panel with a star: the panel's ComponentInitializer sets the star up and its LifecycleEvents start the star's
/// animation, as the inspector wires them.
/// </summary>
public static class StarPanelScene
{
    public static void Register()
    {
        EngineLoop.Scenes[GameMgr.SCENE_MENU] = () =>
        {
            var panel = new GameObject("PanelEstrella", typeof(RectTransform));
            panel.SetActive(false);
            var estrella = new GameObject("Estrella", typeof(RectTransform), typeof(Animator), typeof(Image), typeof(EstrellaController));
            estrella.transform.SetParent(panel.transform, false);
            var controller = estrella.GetComponent<EstrellaController>();
            controller.AnimationSound = DalteVexSoundManager.Fx.StarOne;
            var initializer = panel.AddComponent<ComponentInitializer>();
            initializer.Components = new InitializedMonoBehaviour[0];
            initializer.GuiControllers = new GUIController[] { controller };
            var events = panel.AddComponent<LifecycleEvents>();
            events.OnAwake = new UnityEngine.Events.UnityEvent();
            events.OnStart = new UnityEngine.Events.UnityEvent();
            events.OnStart.AddListener(controller.StartAnimation);
            events.OnOnEnable = new UnityEngine.Events.UnityEvent();
            events.OnOnDisable = new UnityEngine.Events.UnityEvent();
            events.OnOnDestroy = new UnityEngine.Events.UnityEvent();
            panel.SetActive(true);
        };
    }
}

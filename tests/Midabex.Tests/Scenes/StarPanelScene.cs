using Midabex.Audio;
using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// A menu GUI "PanelEstrella" with a star: the panel's ComponentInitializer sets the star up and its LifecycleEvents start
/// the star's animation, as the inspector wires them; for the menu's GUIManager (MenuScene.Register).
/// </summary>
public static class StarPanelScene
{
    public const string NAME = "PanelEstrella";

    public static IManagedGUI Build()
    {
        var panel = Inactive(NAME);
        var estrella = Child(panel, "Estrella", typeof(Animator), typeof(Image), typeof(EstrellaController)).GetComponent<EstrellaController>();
        estrella.AnimationSound = DalteVexSoundManager.Fx.StarOne;
        panel.AddComponent<ComponentInitializer>().GuiControllers = new GUIController[] { estrella };
        panel.AddComponent<LifecycleEvents>().OnStart.AddListener(estrella.StartAnimation);
        return panel.AddComponent<SimpleManagedGUI>();
    }
}

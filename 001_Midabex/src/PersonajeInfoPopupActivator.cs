/*
 * Opens the character popup when a character is clicked in the allies panel on this object. Awake
 * checks the popup reference and subscribes to the panel's PersonajeClicked event. The handler
 * fills the popup with that character and the translated "Game.PersonajesInfo" title, hides its
 * subtitle and makes it the current GUI.
 */
using Midabex.Configuration;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;

[RequireComponent(typeof(PanelAliadosController))]
public class PersonajeInfoPopupActivator : MonoBehaviour {

    public CanvasEpochGiftController CanvasEpochGiftController;

    private PanelAliadosController _panelAliadosController;

    void Awake() {
        if (!CanvasEpochGiftController) {
            GameObjectChecker.DestroyComponent(this, "No puedo encontrar CanvasEpochGiftController en " + name + ". ");
        }

        _panelAliadosController = GetComponent<PanelAliadosController>();
        _panelAliadosController.PersonajeClicked += PanelAliadosControllerOnPersonajeClicked;
    }

    void PanelAliadosControllerOnPersonajeClicked(PersonajeConfiguration personaje)
    {
        // Clicks that carry no character are ignored.
        if (personaje == null) {
            return;
        }

        CanvasEpochGiftController.SetPersonaje(personaje);
        CanvasEpochGiftController.SetTitle(LanguageManager.Instance.GetTextValue("Game.PersonajesInfo"));
        CanvasEpochGiftController.ShowSubtitle(false);

        GUIManager.Instance.SetCurrentGUI(CanvasEpochGiftController.gameObject);
    }


}

/*
 * Keeps a shop select button in step with a character's state by polling it every frame. Locked
 * characters and unpurchased gift characters show a locked label and cannot be pressed.
 * Unpurchased buyable ones show their real price. Bought or gifted ones offer select or remove,
 * depending on whether they are in use. SetPersonaje only stores the character, and the next
 * Update applies it. Init must run first, since it looks up the button and the child Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Store;
using SmartLocalization;

[RequireComponent(typeof(Button))]
public class ButtonSeleccionarController : GUIController {
    PersonajeConfiguration _personaje;

    Button _button;
    Text _text;

    #region Unity Overrides

    public override bool Init() {
        _button = GetComponent<Button>();
        var textObj = transform.FindChild("Text");
        _text = textObj.GetComponent<Text>();
        return base.Init() && CheckCampo(_button, "Button") && CheckCampo(_text, "Text");
    }

    void Update() {
        // No character assigned yet: the button stays disabled with the default select label.
        if(_personaje == null) {
            _button.interactable = false;
            if(_text) {
                _text.text= LanguageManager.Instance.GetTextValue("GUI.Tienda.Seleccionar");
            }
            return;
        }
        switch(_personaje.GetEstado()) {
            case PersonajeConfiguration.EstadoPersonaje.Bloqueado: {
                    _button.interactable = false;
                    SetButtonText(LanguageManager.Instance.GetTextValue("GUI.Tienda.Bloqueado"));
                    break;
                }

            case PersonajeConfiguration.EstadoPersonaje.SinComprar: {
                // Gift characters cannot be bought, so while unowned they read as locked instead
                // of showing a price.
                if(_personaje.Tipo==PersonajeConfiguration.TipoPersonaje.RegaloEpoca ||
					_personaje.Tipo==PersonajeConfiguration.TipoPersonaje.RegaloPrimeraMision) {
						_button.interactable = false;
						SetButtonText(LanguageManager.Instance.GetTextValue("GUI.Tienda.Bloqueado"));
					} else {
						_button.interactable = true;
						SetButtonText(_personaje.PrecioReal);
					}
                break;
            }

            case PersonajeConfiguration.EstadoPersonaje.Comprado:
            case PersonajeConfiguration.EstadoPersonaje.Regalado:
            if(_personaje.Usado) {
				_button.interactable = true;
				SetButtonText(LanguageManager.Instance.GetTextValue("GUI.Tienda.Quitar"));
			} else {
				_button.interactable = true;
				SetButtonText(LanguageManager.Instance.GetTextValue("GUI.Tienda.Seleccionar"));
			}
			break;
        }
    }

	
    #endregion

    #region Set methods

    void SetButtonText(string text) {
        if(_text != null) {
            _text.text = text;
        }
    }

    public void SetPersonaje(PersonajeConfiguration personaje) {
        _personaje = personaje;
    }

    #endregion
}

/*
 * Fills a character description panel: name, picture, description text and the advantages
 * container. SetPersonaje ignores a character equal to the current one and otherwise refreshes
 * everything. Null shows an empty name, hides the picture, uses the default description and clears
 * the advantages. Init also initializes the advantages container, so it must run before
 * SetPersonaje.
 */
using Midabex.Util;
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Midabex.Model;
using SmartLocalization;

public class PanelDescripcionPersonajeController : GUIController {
    public Text TextNombre;
    public ContenedorVentajasController ContenedorVentajasController;
    public Image ImagePersonaje;
    public Text TextDescripcion;
    public Sprite SpriteBloqueado;
    PersonajeConfiguration _personaje;
    #region Unity Overrides

    public override bool Init() {
        return base.Init() && CheckCampo(TextNombre, "TextNombre") &&
            CheckCampo(ContenedorVentajasController, "ContenedorVentajasController") &&
            ContenedorVentajasController.Init() &&
            CheckCampo(ImagePersonaje, "ImagePersonaje") &&
            CheckCampo(TextDescripcion, "TextDescripcion") &&
            CheckCampo(SpriteBloqueado, "SpriteBloqueado");
    }

    #endregion

    #region Get - Set Personaje
    public void SetPersonaje(PersonajeConfiguration value) {
        // Because the same character is skipped, the panel is not refreshed if that character's
        // state changes while it stays selected.
        if(_personaje == value) {
            return;
        }
        _personaje = value;
        UpdatePersonajeData();
    }

    #endregion

    #region Actualizar datos de descripción

    void UpdatePersonajeData() {
        if(_personaje==null) {
            TextNombre.text = string.Empty;
            ImagePersonaje.enabled = false;
            TextDescripcion.text = LanguageManager.Instance.GetTextValue("GUI.Tienda.DescripcionDefault");
            ContenedorVentajasController.SetModifiers(null);
            
        }
        else {
             
            TextNombre.text=_personaje.Nombre;
            ImagePersonaje.enabled = true;
            ImagePersonaje.sprite = _personaje.ImagenDescripción;
            var stringMessage = string.Empty;
            // Unpurchased gift characters get an extra localized message before their normal
            // description, separated by a blank line. Other cases add nothing.
            if(_personaje.GetEstado() == PersonajeConfiguration.EstadoPersonaje.SinComprar) {
                if(_personaje.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloEpoca ||
					_personaje.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloPrimeraMision) {
                        stringMessage = LanguageManager.Instance.GetMessageForPersonajeDescription(_personaje) + "\n\n";
                }
            }
            TextDescripcion.text = stringMessage + _personaje.Descripción;
            ContenedorVentajasController.SetModifiers(_personaje.Modificadores);
        }
    }

    #endregion

    // Update is called once per frame
    void Update() {

    }
}

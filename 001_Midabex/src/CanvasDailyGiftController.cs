/*
 * Daily gift canvas that forwards the days played to the days panel and the rewarded character to
 * the description panel.
 */
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;

public class CanvasDailyGiftController : GUIController {

    public PanelDiasController PanelDiasController;
    public PanelDescripcionPersonajeController DescripcionPersonaje;
	// Use this for initialization

#region Unity Overrides

    public override bool Init() {
        // Init also initializes the description panel. Because && short-circuits, it returns false
        // at the first missing reference.
        return base.Init() && CheckCampo(PanelDiasController, "PanelDiasController") &&
            CheckCampo(DescripcionPersonaje, "DescripcionPersonaje")&&
            DescripcionPersonaje.Init();
    }

    #endregion

#region Set personaje
    public void SetPersonaje(PersonajeConfiguration personaje) {
        DescripcionPersonaje.SetPersonaje(personaje);

    }
#endregion

#region Set Dias jugados
    public void SetDiasJugados(int diasJugados) {
        PanelDiasController.SetDiasJugados(diasJugados);
    }
#endregion
}

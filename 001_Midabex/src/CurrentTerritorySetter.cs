/*
 * Switches the GUI to a statistics panel that matches the territory toggle currently on. Awake
 * checks each Inspector reference and calls GameObjectChecker.DestroyComponent for any that is
 * null. SetInformationInStatisticsPanel reads the first active toggle in the group. A toggle
 * without a TerritoryComponent opens the empire panel; one with it first passes its territory to
 * CanvasEstadisticasController and then opens the territory panel.
 */
using UnityEngine;
using System.Linq;
using Midabex.Util;
using UnityEngine.UI;

public class CurrentTerritorySetter : MonoBehaviour
{
    public ToggleGroup TerritoryToggleGroup;
    public CanvasEstadisticasController CanvasEstadisticasController;
    public GUIManager GuiManager;
    public IManagedGUI CanvasEstadisticas;
    public IManagedGUI CanvasEstadisticasImperio;

    void Awake()
    {
		if (TerritoryToggleGroup == null)
		{
		    GameObjectChecker.DestroyComponent(this, "Imposible encontrar el TerritoryToggleGroup de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
		}
        if (CanvasEstadisticasController == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el CanvasEstadisticasController de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
        if (GuiManager == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el GuiManager de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
        if (CanvasEstadisticas == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el CanvasEstadisticas de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
        if (CanvasEstadisticasImperio == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el CanvasEstadisticasImperio de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
    }

    public void SetInformationInStatisticsPanel()
    {
        // With no toggle on, FirstOrDefault gives null and the current GUI is left as it is.
        var toggle = TerritoryToggleGroup.ActiveToggles().FirstOrDefault();
        if (toggle != null)
        {
            var territoryComponent = toggle.GetComponent<TerritoryComponent>();
            if (territoryComponent == null)
            {
                GuiManager.CurrentGUI = CanvasEstadisticasImperio;
            }
            else
            {
                // The territory is handed to the controller before its canvas becomes the current
                // GUI.
                CanvasEstadisticasController.SetTerritory(territoryComponent.Territory);
                GuiManager.CurrentGUI = CanvasEstadisticas;
            }
        }
    }

	void Update () 
    {

	}
}

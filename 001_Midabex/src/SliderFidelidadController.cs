/*
 * Shows a loyalty fraction on the Slider, driven by the active toggle of the ToggleGroup on the
 * object tagged "Mapa". The toggle named "Mapa" shows the overall percentage from the simulation.
 * Any other toggle picks the territory whose enum name matches the toggle's GameObject name.
 */
using Midabex.Model;
using Midabex.Util;

using UnityEngine;
using UnityEngine.UI;

using Error = Midabex.Util.GameObjectChecker.FailAction;

using System;
using System.Collections.Generic;

public class SliderFidelidadController : MonoBehaviour {
    private Slider _slider;
    private ToggleGroup _toggleGroup;

    private SimulationModel _simulation;

    private void Start() {
        // cogemos el slider
        _slider = GetComponent<Slider>();
        if (_slider == null) {
            Debug.LogError("Imposible encontrar el Slider de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
            Destroy(this);
        }

#region Averiguamos el Grupo de Toggles del mapa

        // encontramos el grupo de sliders 
        GameObject goMapa = GameObject.FindGameObjectWithTag("Mapa");
        if (goMapa == null) {
            Debug.LogError("Imposible encontrar el mapa. Asegúrate que tiene la etiqueta 'Mapa'. De momento vamos a borrar este componente, pero va a petar...");
            Destroy(this);
        }

        _toggleGroup = goMapa.GetComponent<ToggleGroup>();
        if (_toggleGroup == null) {
            Debug.LogError("Imposible encontrar el componente ToggleGroup en el GO '" + goMapa.name + "'. Borramos el actual y veremos lo que pasa...");
            Destroy(this);
        }

#endregion

        _simulation = GameMgr.Instance.GameModel.Simulation;
    }

    private void Update() {
        // buscamos el toggle activo
        IEnumerator<Toggle> modos = _toggleGroup.ActiveToggles().GetEnumerator();
        // With no active toggle, the slider keeps its last value.
        if (!modos.MoveNext()) return;

        Toggle modoActivo = modos.Current;

        string modoActivoName = modoActivo.gameObject.name;
        // The comparison is on the GameObject name, so renaming the map toggle changes which
        // branch runs.
        if ( modoActivoName == "Mapa") {
            // estamos en el modo normal, usamos el porcentaje de Carlos y listo
            _slider.value = _simulation.GetPorcentajeFielesDeCarlos();
            return;
        }

        // Enum.Parse throws unless the toggle's name matches a TerritoryNames member exactly. The
        // enum value is then used as the index into Territories, so their order must agree.
        SimulationModel.TerritoryNames territoryName = (SimulationModel.TerritoryNames) Enum.Parse(typeof(SimulationModel.TerritoryNames), modoActivoName);
        Territory territory = _simulation.Territories[(int) territoryName];
        // The slider shows the territory's faithful count divided by its population.
        _slider.value = territory.TotalFieles / territory.Poblacion;
    }


}

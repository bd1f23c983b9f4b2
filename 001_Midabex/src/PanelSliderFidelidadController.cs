/*
 * Drives the loyalty slider. Each frame it shows the selected territory's loyalty percentage, or
 * the overall figure from the simulation when none is selected. It also places the min and max
 * markers from the simulation's bounds for that territory. Init must run before the Territory
 * setter, because the markers read the simulation that Init caches. Init also subscribes to
 * HUDManager's selection event, whose new territory is pushed through the setter.
 */
using Midabex.Model;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;
    
public class PanelSliderFidelidadController : GUIController {

    public Slider SliderFidelidad;
    public Slider MarcadorMin;
    public Slider MarcadorMax;

    
    private ToggleGroup _toggleGroup;
    private SimulationModel _simulation;
    private Territory _territory;
        
    /// <summary>
    /// Init only does its work while this is false; it becomes true only when the base check and
    /// all three slider checks pass.
    /// </summary>
    private bool _initialized = false;
    public Territory Territory {
        get { return _territory; }
        set {
            _territory = value;
            // Setting the territory, null included, moves the min and max markers at once.
            ForceSetTerritory(value);
        }
    }

    void ForceSetTerritory(Territory territory) {
        SetMarcador(MarcadorMin, _simulation.GetMinFidelity(territory));
        SetMarcador(MarcadorMax, _simulation.GetMaxFidelity(territory));
    }

    public override bool Init()
    {
        if (!_initialized) {


            _simulation = GameMgr.Instance.GameModel.Simulation;
            // The && chain stops at the first failed check, so later fields are not checked once
            // one fails.
            _initialized = base.Init()
                           && CheckCampo(SliderFidelidad, "SliderFidelidad")
                           && CheckCampo(MarcadorMin, "MarcadorMin")
                           && CheckCampo(MarcadorMax, "MarcadorMax")

                ;
            if (!_initialized) return false;

            HUDManager.Instance.SelectedTerritoryChanged += OnSelectedTerritoryChanged;
            // Positions the markers for no territory until the first selection event arrives.
            ForceSetTerritory(null);
        }
        return _initialized;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void OnSelectedTerritoryChanged(object sender, PropertyChangedEventArgs<TerritoryComponent> args) {
        // A cleared selection becomes a null Territory, which Update reads as the overall view.
        Territory = args.NewValue == null ? null : args.NewValue.Territory;
    }

    void SetMarcador(Slider marcador, float? fidelity) {
        // A null bound hides the marker instead of placing it; for example a minimum of 0.3 shows
        // the marker at 0.3.
        if (fidelity == null) {
            marcador.gameObject.SetActive(false);
        } else {
            marcador.gameObject.SetActive(true);
            marcador.value = fidelity.Value;
        }
    }

    // Update is called once per frame
    void Update () {
        // Read every frame, so the slider follows loyalty changes without needing an event.
        SliderFidelidad.value = (this.Territory == null)
            ? _simulation.GetPorcentajeFielesDeCarlos() 
            : this.Territory.PorcentajeFieles;
    }
    

}

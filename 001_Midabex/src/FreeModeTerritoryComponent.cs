/*
 * A territory of the free-mode map. When its Toggle is switched on it becomes the territory of
 * FreeModeHUDManager and shows the HUD, as HUDController does for the campaign map.
 */
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class FreeModeTerritoryComponent : MonoBehaviour
{
    [Tooltip("Territorio de la partida generada que representa este botón")]
    public SimulationModel.TerritoryNames TerritoryName;

    private Toggle _toggle;

    private void Start()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool isOn)
    {
        if (!isOn) return;

        var hudManager = FreeModeHUDManager.Instance;
        hudManager.TerritoryComponent = this;
        hudManager.ShowHUD();
    }
}

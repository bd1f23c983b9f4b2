/*
 * Opens the HUD for the territory on this GameObject when its Toggle is turned on. Start fetches
 * the Toggle and TerritoryComponent from the same GameObject. OnToggleClicked ignores the call
 * while the toggle is off; otherwise it sets HUDManager's territory before calling ShowHUD.
 */
using UnityEngine;
using Midabex.Audio;
using Midabex.Model;
using Midabex.Util;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    private Toggle _toggle;
    private TerritoryComponent _territoryComponent;

    public void Start()
    {
        _toggle = GetComponent<Toggle>();
        if (_toggle == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el Toggle de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
        _territoryComponent = GetComponent<TerritoryComponent>();
        if (_territoryComponent == null)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el TerritoryComponent de '" + name + "'. Borrando el componente, pero no te hagas ilusiones... ");
        }
    }

    public void OnToggleClicked()
    {
        if (!_toggle.isOn) return;
     
        var hudManager = HUDManager.Instance;
        hudManager.TerritoryComponent = _territoryComponent;
        hudManager.ShowHUD();
    }
}

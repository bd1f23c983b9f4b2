/*
 * Shows a floating panel for the territory selected on the campaign map: icons for its religion,
 * estates, economy and military strength (the loyalty slider is PanelSliderFidelidadController,
 * which listens to SelectedTerritoryChanged). Assigning TerritoryComponent raises
 * SelectedTerritoryChanged, refills the icons from the live Territory and moves the panel next to
 * the territory. ShowHUD and HideHUD switch the GameObject on and off. The twin of
 * FreeModeHUDManager.
 */
using System;
using Midabex.Audio;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    private static HUDManager _instance;

    public static HUDManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HUDManager>();
            }

            return _instance;
        }
    }

    public Image ImageReligion;
    public Image ImageEstamentos;
    public Image ImageEconomia;
    public Image IconoMilitar;

    private TerritoryComponent _territoryComponent;

    public event EventHandler<PropertyChangedEventArgs<TerritoryComponent>> SelectedTerritoryChanged;

    /// <summary>
    /// Registers only the first instance, then checks all four icon images, passing each unassigned
    /// one to GameObjectChecker.DestroyComponent with a message that names it.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
            _instance = this;

        if (!ImageReligion)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el ImageReligion en " + name + ".");
        }

        if (!ImageEstamentos)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el ImageEstamentos en " + name + ".");
        }

        if (!ImageEconomia)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el ImageEconomia en " + name + ".");
        }

        if (!IconoMilitar)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el IconoMilitar en " + name + ".");
        }
    }

    private void SetTerritory(Territory territory)
    {
        // Religion, estates and economy choose their small sprite by the name of their enum value.
        // Military strength uses a separate sprite lookup.
        ImageReligion.sprite = ResourcesHelper.GetSpriteSmallForAttribute(territory.Religion.ToString());
        ImageEstamentos.sprite = ResourcesHelper.GetSpriteSmallForAttribute(territory.Estamentos.ToString());
        ImageEconomia.sprite = ResourcesHelper.GetSpriteSmallForAttribute(territory.Economia.ToString());
        IconoMilitar.sprite = ResourcesHelper.GetPoderMilitarSprite(territory.PoderMilitar);
    }

    public TerritoryComponent TerritoryComponent
    {
        get { return _territoryComponent; }
        set
        {
            // Assigning the same component again returns early, so no event is raised and the
            // panel is neither refilled nor moved.
            if (_territoryComponent == value)
                return;

            TerritoryComponent oldComponent = _territoryComponent;
            _territoryComponent = value;
            // The event is raised before the null check, so listeners also learn of a deselection,
            // when the new value is null.
            FireSelectedTerritoryChanged(
                new PropertyChangedEventArgs<TerritoryComponent>("SelectedTerritory", oldComponent, value));

            // When the selection is cleared, the method stops here, and the icons and the panel
            // position stay as they were.
            if (_territoryComponent == null)
                return;

            SetTerritory(value.Territory);
            // The panel is moved next to the territory only after the icons have been refilled for
            // it.
            PositionCalculation.SetPosition(transform as RectTransform, value.transform as RectTransform);
        }
    }

    public void ShowHUD()
    {
        // Showing with no territory selected does nothing: no sound plays and the panel stays
        // inactive.
        if (_territoryComponent == null)
        {
            return;
        }

        // The sound plays on every call, even when the panel is already active.
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonKingdomIn);
        gameObject.SetActive(true);
    }

    protected virtual void FireSelectedTerritoryChanged(PropertyChangedEventArgs<TerritoryComponent> e)
    {
        // The handler is copied to a local before the null test, so it is still invoked even if a
        // listener unsubscribes between the test and the call.
        var handler = SelectedTerritoryChanged;
        if (handler != null) handler(this, e);
    }
}

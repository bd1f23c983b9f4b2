/*
 * Shows a floating panel for one territory of the latest generated free-mode round: icons for
 * religion, estates, economy and military strength, and a slider for the share of faithful.
 * Assigning TerritoryComponent raises SelectedTerritoryChanged, refills the panel from the cached
 * RoundConfiguration, and moves the panel next to the territory. ShowHUD and HideHUD switch the
 * GameObject on and off and raise HudVisibilityChanged. The cached round is read in Start and
 * replaced whenever the configuration singleton announces a new one.
 */
using System;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Model.FreeMode;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class FreeModeHUDManager : MonoBehaviour
{
    private static FreeModeHUDManager _instance;

    public static FreeModeHUDManager Instance
    {
        get
        {
            // If this property is read before this component's Awake has registered it, a scene
            // search supplies the instance instead.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FreeModeHUDManager>();
            }

            return _instance;
        }
    }

    public Image ImageReligion;
    public Image ImageEstamentos;
    public Image ImageEconomia;
    public Image IconoMilitar;
    public Slider SliderFidelity;

    private FreeModeTerritoryComponent _territoryComponent;

    private RoundConfiguration _roundConfiguration;

    public event EventHandler HudVisibilityChanged;

    public event EventHandler<PropertyChangedEventArgs<FreeModeTerritoryComponent>> SelectedTerritoryChanged;

    private void Awake()
    {
        // Only the first instance registers itself, and later copies are never returned by
        // Instance.
        if (_instance == null)
            _instance = this;

        // Each missing inspector reference is passed to GameObjectChecker with a message that
        // names the field and this GameObject.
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
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el IconoMilitar en " + name + ".");
        }
        
        if (!SliderFidelity)
        {
            GameObjectChecker.DestroyComponent(this, "Imposible encontrar el SliderFidelity en " + name + ".");
        }
    }

    private void Start()
    {
        FreeModeConfigurationComponent component = FreeModeConfigurationComponent.Instance;
        // The cache can start as null if no round has been generated yet, and SetTerritory then
        // does nothing.
        _roundConfiguration = component.LastConfigurationGenerated;
        // The lambda reads the round from the sender, so the cache always follows the most recent
        // generation.
        component.NewConfigurationGenerated +=
            (sender, args)
                => _roundConfiguration = ((FreeModeConfigurationComponent)sender).LastConfigurationGenerated;
    }

    private void SetReligionAttribute(SimulationModel.EnmReligion religion)
    {
        // The sprite is looked up by the enum member's name as text, and the estates and economy
        // setters below work the same way.
        ImageReligion.sprite = ResourcesHelper.GetSpriteSmallForAttribute(religion.ToString());
    }
    
    private void SetEstamentosAttribute(SimulationModel.EnmEstamentos estamentos)
    {
        ImageEstamentos.sprite = ResourcesHelper.GetSpriteSmallForAttribute(estamentos.ToString());
    }
    
    private void SetEconomiaAttribute(SimulationModel.EnmEconomia economia)
    {
        ImageEconomia.sprite = ResourcesHelper.GetSpriteSmallForAttribute(economia.ToString());
    }

    public void SetPosition(RectTransform targetTransform)
    {
        PositionCalculation.SetPosition(transform as RectTransform, targetTransform);
    }

    private void SetTerritory(SimulationModel.TerritoryNames territoryName)
    {
        // If no round exists yet, the panel keeps whatever it showed before.
        if (_roundConfiguration == null)
        {
            return;
        }

        TerritoryConfiguration territoryConfiguration
            = _roundConfiguration.Territories.GetTerritoryConfiguration(territoryName);

        SetReligionAttribute(territoryConfiguration.Religion);
        SetEstamentosAttribute(territoryConfiguration.Estamentos);
        SetEconomiaAttribute(territoryConfiguration.Economia);

        IconoMilitar.sprite = ResourcesHelper.GetPoderMilitarSprite(territoryConfiguration.PoderMilitar);

        // The float cast makes this real division rather than integer division, so 300 faithful
        // out of 1200 inhabitants gives the slider a value of 0.25.
        SliderFidelity.value =
            (float)territoryConfiguration.Fieles / territoryConfiguration.Poblacion;
    }

    public FreeModeTerritoryComponent TerritoryComponent
    {
        get { return _territoryComponent; }
        set
        {
            // Assigning the territory that is already selected does nothing: no event is raised,
            // nothing is refreshed, and the panel does not move.
            if (_territoryComponent == value)
                return;

            FreeModeTerritoryComponent oldComponent = _territoryComponent;
            _territoryComponent = value;
            // Listeners are notified before the panel is refreshed, and they are also notified
            // when the selection is cleared to null.
            FireSelectedTerritoryChanged(
                new PropertyChangedEventArgs<FreeModeTerritoryComponent>(
                    "SelectedTerritory",
                    oldComponent,
                    value));

            // When the selection is cleared, the panel keeps its old contents and position, and
            // its visibility is left unchanged.
            if (_territoryComponent == null)
                return;

            SetTerritory(value.TerritoryName);
            SetPosition(value.transform as RectTransform);
        }
    }

    public void ShowHUD()
    {
        // Until a territory is selected, ShowHUD plays no sound and raises no event.
        if (_territoryComponent == null)
        {
            return;
        }

        DalteVexSoundManager.Instance
            .PlayFX(DalteVexSoundManager.Fx.ButtonKingdomIn);
        gameObject.SetActive(true);
        FireHudVisibilityChanged();
    }

    public void HideHUD()
    {
        // Hiding has no guard, so it raises the event even when the panel is already hidden, just
        // as ShowHUD does when the panel is already shown.
        gameObject.SetActive(false);
        FireHudVisibilityChanged();
    }

    public bool IsHUDActive
    {
        // activeSelf reports only this object's own flag, so it can be true while an inactive
        // parent keeps the panel invisible.
        get { return gameObject.activeSelf; }
    }

    protected virtual void FireHudVisibilityChanged()
    {
        EventHandler handler = HudVisibilityChanged;
        handler?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void FireSelectedTerritoryChanged(PropertyChangedEventArgs<FreeModeTerritoryComponent> e)
    {
        EventHandler<PropertyChangedEventArgs<FreeModeTerritoryComponent>> handler = SelectedTerritoryChanged;
        handler?.Invoke(this, e);
    }
}

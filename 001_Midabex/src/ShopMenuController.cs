/*
 * Drives the character shop screen: it fills the character list, tracks the selected character and
 * turns the action button into a purchase or a selection. While enabled it keeps a store
 * connection open and listens for purchase results to play a sound, and OnDisable undoes both.
 * When it opens with nothing bought and no nag shown yet, it schedules a nag screen. Toggles call
 * SetCurrentPersonaje, which passes the character to the description panel, the select button and
 * the info link.
 */
using System.Collections.Generic;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Store;
using UnityEngine;
using UnityEngine.UI;

public class ShopMenuController : GUIController
{
    /// <summary>
    /// Info link used when no character is selected or the character's own link is empty.
    /// </summary>
    private const string DEFAULT_URL = "http://info.example/carlos-v/personajes";
    public PanelPersonajesController PanelPersonajesController;
    public PanelDescripcionPersonajeController PanelDescripcionPersonajeController;
    public ButtonSeleccionarController ButtonSeleccionarController;
    public OpenUrlComponent OpenUrlComponent;
    private PersonajeConfiguration _personaje;

    public override bool Init()
    {
        return base.Init() && CheckCampo(PanelDescripcionPersonajeController, "PanelDescripcionPersonajeController")
               && CheckCampo(ButtonSeleccionarController, "ButtonSeleccionarController")
               && CheckCampo(PanelPersonajesController, "PanelPersonajesController")
               && CheckCampo(OpenUrlComponent, "OpenUrlComponent");
    }

	/// <summary>
	/// Unity runs Start once, after the first OnEnable, so the list is built once and not rebuilt
	/// on later re-enables.
	/// </summary>
	private void Start()
	{
        LoadPersonajesList();
    }

    private void OnEnable()
    {
        MidabexStoreController.Instance.ConnectToMarketAsync();
        MidabexStoreController.Instance.OnCharacterPurchased += OnCharacterPurchased;
        MidabexStoreController.Instance.OnCharacterPurchaseCancelled += OnCharacterPurchaseCancelled;

        //Si no he abierto ninguna vez el config o no he comprado aún nada, saltará una pantalla de nag con un offer de oferta 
        if (!MidabexStoreController.Instance.somethingHasBeenBought() && !GameMgr.Instance.StoreNagWindowShown)
        {
            DelayShowNagScreen();
        }
    }

    private void DelayShowNagScreen()
    {
        // Invoke finds the method by its name string, so renaming ShowNagScreen breaks this
        // without a compile error.
        Invoke("ShowNagScreen", 0.5f);
    }

    private void ShowNagScreen()
    {
        var gui = GUIManager.Instance;
        // If NagScreen is not registered yet, the method reschedules itself every half second
        // until it is.
        if (gui.ContainsGUI("NagScreen"))
        {
            gui.CurrentGUIName = "NagScreen";
            //Ya no se mostrará el nag
            GameMgr.Instance.StoreNagWindowShown = true;
        }
        else
        {
            //Reintentar luego
            Invoke("ShowNagScreen", 0.5f);
        }
    }

    private void OnDisable()
    {
        MidabexStoreController.Instance.OnCharacterPurchased -= OnCharacterPurchased;
        MidabexStoreController.Instance.OnCharacterPurchaseCancelled -= OnCharacterPurchaseCancelled;
        MidabexStoreController.Instance.DisconnectFromMarketAsync();
    }

    private void LoadPersonajesList()
    {
        Toggle firstPersonaje = null;

        PanelPersonajesController.Clear();

        List<PersonajeConfiguration> personajeConfigurations = GameMgr.Instance.GameConfiguration.Personajes.Personajes;
        foreach (PersonajeConfiguration personajeConfiguration in personajeConfigurations)
        {
            Toggle toggle = PanelPersonajesController.AddPersonaje(personajeConfiguration);

            //if any, we want the first character to be us
            if (firstPersonaje == null
                && personajeConfiguration.Estado != PersonajeConfiguration.EstadoPersonaje.Bloqueado)
            {
                firstPersonaje = toggle;
            }
        }

        if (firstPersonaje != null)
        {
            firstPersonaje.isOn = true;
        }
    }

    public void SetCurrentPersonaje(PersonajeConfiguration personaje)
    {
        // Selecting the same character again does nothing, so the panels are not refreshed.
        if (_personaje == personaje)
        {
            return;
        }

        _personaje = personaje;
        PanelDescripcionPersonajeController.SetPersonaje(_personaje);
        // Unity's bool conversion also treats a destroyed component as missing.
        if (ButtonSeleccionarController)
        {
            ButtonSeleccionarController.SetPersonaje(_personaje);
        }

        if (_personaje == null || string.IsNullOrEmpty(_personaje.InfoUrl))
        {
            OpenUrlComponent.Url = DEFAULT_URL;
        }
        else
        {
            OpenUrlComponent.Url = _personaje.InfoUrl;
        }
    }

    public void ActivarPersonajeActual()
    {
        if (_personaje == null)
        {
            GameMgr.Warning("Intentando activar un personaje pero no hay ninguno seleccionado");
            return;
        }

        //Si es de tipo SinComprar y se le ve Comprar -> sin comprar
        if (_personaje.IsBuyable()
            && _personaje.Estado == PersonajeConfiguration.EstadoPersonaje.SinComprar)
        {
            GameMgr.Instance.StoreController.buyCharacter(_personaje);
        }

        //Si es de tipo Comprado y se le ve Seleccionar -> ya lo tenemos comprado
        else if (_personaje.Estado == PersonajeConfiguration.EstadoPersonaje.Comprado
                 || _personaje.Estado == PersonajeConfiguration.EstadoPersonaje.Regalado)
        {
            var pl = GameMgr.Instance.GameConfiguration.Personajes;
            pl.ChangeUsado(_personaje);
        }
        else
        {
            GameMgr.Warning("Intentando activar un personaje que no se puede comprar ni seleccionar");
        }
    }

    public void OnCharacterPurchased(PersonajeConfiguration character)
    {
        // Plays a feedback sound only; no character state changes here.
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPay);
    }

    public void OnCharacterPurchaseCancelled(PersonajeConfiguration character)
    {
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonQuit);
    }
}
